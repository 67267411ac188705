/*
 * Drives the two programs' MDI main windows through their menus, as a user would, and checks
 * titles, child windows and dialogs. MainWindow builds either program from its extern alias, and
 * Menu clicks an item by its visible text. OpenFile sets the database through Settings directly,
 * so tests can skip the file dialog. Dialogs.Run executes an action while answering each dialog
 * that appears, and the tests compare the texts it returns. Settings is called statically, so each
 * test points it at its own TestDatabase before opening tables.
 */
extern alias sysdata;
extern alias demo;
extern alias lorvanor;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using sysdata::System.Data;
using SolraVik.DBUtilities;
using SolraVik.Forms.MasterDetail;
using Xunit;

namespace DataForms.Tests
{
	/// <summary>The two programs' main windows, driven through their menus.</summary>
	public class ProgramsTests
	{
		/// <summary>
		/// Each theory runs once for each program name in this list.
		/// </summary>
		public static IEnumerable<object[]> Programs
		{
			get { return new[] { new object[] { "DataFormsDemo" }, new object[] { "LorvaNor" } }; }
		}

		internal static Form MainWindow(string program)
		{
			// Any name other than LorvaNor builds the demo program's window.
			Form main = program == "LorvaNor" ? (Form)new lorvanor::LorvaNor.DataFormsDemo() : new demo::DataFormsDemo.DataFormsDemo();
			main.WindowState = FormWindowState.Normal;
			main.Size = new System.Drawing.Size(1000, 700);
			return main;
		}

		/// <summary>Clicks the menu item at the given path of texts, as a user does.</summary>
		internal static void Menu(Form main, string menu, string item)
		{
			// Single fails the test if no item, or more than one, carries the text, including its
			// & accelerator.
			MenuItem parent = main.Menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == menu);
			parent.MenuItems.Cast<MenuItem>().Single(m => m.Text == item).PerformClick();
		}

		/// <summary>Opens the database file through Settings, as Open MDB does after its file dialog.</summary>
		internal static void OpenFile(TestDatabase db)
		{
			// setMDBConnectionString takes no argument, so it is called only after the path has
			// been set.
			Settings.setDatabasePath(db.FileName);
			Settings.setMDBConnectionString();
		}

		[Theory, MemberData(nameof(Programs))]
		public void StartsWithItsMenus(string program)
		{
			using (Form main = MainWindow(program))
			{
				Assert.True(main.IsMdiContainer);
				Assert.Equal(new[] { "&Database", "&Tables", "&Window", "&Help" }, main.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
			}
		}

		[Theory, MemberData(nameof(Programs))]
		public void OpenSqlLogsInAndSelectTableOpensTheChosenTable(string program)
		{
			// The file is named Salon.db so that the folder typed as server and Salon typed as
			// database lead to this file.
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon, "Salon.db"))
			using (Form main = MainWindow(program))
			{
				main.Show();
				Dialogs.Run(() => Menu(main, "&Database", "Open &SQL"), login =>
				{
					login.Controls["textBoxServer"].Text = db.Folder;
					login.Controls["textBoxDatabase"].Text = "Salon";
					login.Controls["textBoxUser"].Text = "sa";
					Dialogs.Click("OK")(login);
				});
				Assert.Equal("DataForms.Net Demo - server: " + db.Folder + ", database: Salon", main.Text);

				List<string> tables = null;
				Dialogs.Run(() => Menu(main, "&Tables", "&Select table"), dialog =>
				{
					ComboBox combo = (ComboBox)dialog.Controls["mcComboBoxOsnovniPodaci"];
					// GetItemText gives each item's displayed text, which is what the user picks
					// from.
					tables = combo.Items.Cast<object>().Select(combo.GetItemText).ToList();
					combo.SelectedIndex = tables.IndexOf("Klijenti");
					Dialogs.Click("Select")(dialog);
				});

				// The tables come sorted by name, not in the order the Salon script creates them
				// (Klijenti, Stilisti, Termini, Narudzbe, Privitci).
				Assert.Equal(new[] { "Klijenti", "Narudzbe", "Privitci", "Stilisti", "Termini" }, tables);
				// Exactly one child window opens, and its title starts with the chosen table.
				Assert.StartsWith("Klijenti - DataForms.Net Free Edition", Assert.Single(main.MdiChildren).Text);
			}
		}

		[Fact]
		public void SelectTableThatCannotLoadShowsTheErrorOnceAndOpensNothing()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (Form main = MainWindow("LorvaNor"))
			{
				main.Show();
				OpenFile(db);
				List<string> messages = null;
				Dialogs.Run(() => Menu(main, "&Tables", "&Select table"), dialog =>
				{
					ComboBox combo = (ComboBox)dialog.Controls["mcComboBoxOsnovniPodaci"];
					combo.SelectedIndex = combo.Items.Cast<object>().Select(combo.GetItemText).ToList().IndexOf("Klijenti");
					// Deleting the folder after the table is chosen but before Select makes the
					// load fail; TestDatabase.Dispose later tolerates the missing folder.
					System.IO.Directory.Delete(db.Folder, true);
					// A nested Run collects only what appears during Select, and the dialog is
					// then closed by hand to end the outer run.
					messages = Dialogs.Run(() => Dialogs.Click("Select")(dialog));
					dialog.Close();
				});

				// The failure yields one message, not one per failing step, and no child window.
				Assert.Single(messages);
				Assert.Empty(main.MdiChildren);
			}
		}

		[Theory, MemberData(nameof(Programs))]
		public void OpenMdbNamesTheChosenFileInTheTitle(string program)
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (Form main = MainWindow(program))
			{
				main.Show();
				Dialogs.Run(() => Menu(main, "&Database", "Open &MDB"), Dialogs.ChooseFile(db.FileName));

				Assert.Equal("DataForms.Net Demo - database: " + db.FileName, main.Text);
				// StartsWith is used because the connection string may continue after the file
				// name.
				Assert.StartsWith("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + db.FileName, Settings.getConnectionString());
			}
		}

		[Fact]
		public void SelectTableCancelOpensNothing()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (Form main = MainWindow("DataFormsDemo"))
			{
				main.Show();
				OpenFile(db);
				Dialogs.Run(() => Menu(main, "&Tables", "&Select table"), Dialogs.Click("Cancel"));
				Assert.Empty(main.MdiChildren);
			}
		}

		[Theory, MemberData(nameof(Programs))]
		public void CloseResetsTheTitleAndSelectTableThenShowsTheError(string program)
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (Form main = MainWindow(program))
			{
				main.Show();
				OpenFile(db);
				// OpenFile bypasses the menu that sets the title, so the title is set by hand to
				// show that Close resets it.
				main.Text = "DataForms.Net Demo - database: " + db.FileName;
				Menu(main, "&Database", "&Close");
				Assert.Equal("DataForms.Net Demo", main.Text);

				List<string> messages = Dialogs.Run(() => Menu(main, "&Tables", "&Select table"));

				// With no database open, Select table reports the missing file once, and the main
				// window stays up.
				Assert.Contains("Could not find file", Assert.Single(messages));
				Assert.Empty(main.MdiChildren);
				Assert.True(main.Visible);
			}
		}

		[Theory, MemberData(nameof(Programs))]
		public void ExitAndClosingAskAndNoKeepsTheWindowOpen(string program)
		{
			using (Form main = MainWindow(program))
			{
				main.Show();
				List<string> asked = Dialogs.Run(() => Menu(main, "&Database", "&Exit"), Dialogs.Click("No"));
				Assert.Equal(new[] { "Do you want to exit ?" }, asked);
				Assert.True(main.Visible);

				// Closing the window asks the same question as Exit, and only Yes lets it close
				// and be disposed.
				Dialogs.Run(main.Close, Dialogs.Click("No"));
				Assert.True(main.Visible);

				Dialogs.Run(main.Close, Dialogs.Click("Yes"));
				Assert.True(main.IsDisposed);
			}
		}

		[Theory, MemberData(nameof(Programs))]
		public void WholeDatabaseOpensAllTablesInsideTheMainWindow(string program)
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (Form main = MainWindow(program))
			{
				main.Show();
				OpenFile(db);
				Assert.Empty(Dialogs.Run(() => Menu(main, "&Tables", "Whole database")));

				// The whole-database window is a MasterDetailDataSet holding all five Salon
				// tables, and Narudzbe has its three rows.
				MasterDetailDataSet window = Assert.IsType<MasterDetailDataSet>(Assert.Single(main.MdiChildren));
				DataSet tables = Dialogs.Field<DataSet>(window, "opDataSet");
				Assert.Equal(5, tables.Tables.Count);
				Assert.Equal(3, tables.Tables["Narudzbe"].Rows.Count);
			}
		}

		[Fact]
		public void WindowMenuArrangesTheChildren()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (Form main = MainWindow("DataFormsDemo"))
			{
				main.Show();
				OpenFile(db);
				// The menu is used twice to get two children whose positions can be compared.
				Menu(main, "&Tables", "Whole database");
				Menu(main, "&Tables", "Whole database");
				Form[] children = main.MdiChildren;

				// Vertical tiling puts the children side by side (same Top), horizontal tiling
				// stacks them (same Left), and Arrange moves both coordinates apart.
				Menu(main, "&Window", "Tile vertically");
				Assert.Equal(children[0].Top, children[1].Top);
				Assert.NotEqual(children[0].Left, children[1].Left);

				Menu(main, "&Window", "Tile horizontally");
				Assert.Equal(children[0].Left, children[1].Left);
				Assert.NotEqual(children[0].Top, children[1].Top);

				Menu(main, "&Window", "Arrange");
				Assert.NotEqual(children[0].Left, children[1].Left);
				Assert.NotEqual(children[0].Top, children[1].Top);
			}
		}

		[Theory, MemberData(nameof(Programs))]
		public void ConfigModeTogglesAndAboutShowsTheVersion(string program)
		{
			using (Form main = MainWindow(program))
			{
				MenuItem configMode = Dialogs.Field<MenuItem>(main, "menuConfigMode");
				// Each click flips the Checked state.
				Menu(main, "&Help", "ConfigMode");
				Assert.True(configMode.Checked);
				Menu(main, "&Help", "ConfigMode");
				Assert.False(configMode.Checked);

				string version = null;
				Dialogs.Run(() => Menu(main, "&Help", "About"), about =>
				{
					// The version label is found by its index among the About form's controls, so
					// reordering those controls breaks this read.
					version = about.Controls[3].Text;
					Dialogs.Click("OK")(about);
				});
				Assert.Equal(program + ", v. 1.0.0", version);
			}
		}

		[Fact]
		public void HiddenTestItemShowsThePivotOfTheBookings()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (Form main = MainWindow("LorvaNor"))
			{
				main.Show();
				OpenFile(db);
				Assert.Empty(Dialogs.Run(() => Menu(main, "&Tables", "test")));

				// The pivot has a row for each Termini entry and a column for each Stilisti Sifra,
				// and each cell holds the PrezimeIme of the Klijent booked there.
				DataTable pivot = Dialogs.Field<DataTable>(Assert.Single(main.MdiChildren), "localDataTable");
				Assert.Equal(new[] { "Sifra", "VrijemeOdDo", "1", "2" }, pivot.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
				// Traced from the Salon Narudzbe rows: row 1 puts Klijent 1 at Termin 1 with
				// Stilist 1, row 2 puts Klijent 2 at Termin 1 with Stilist 2, and row 3 puts
				// Klijent 3 at Termin 2 with Stilist 1; Termin 3 has no rows, so both of its cells
				// are DBNull.
				Assert.Equal(new object[] { 1, "09:00-10:00", "Horvat Ana", "Babic Ivo" }, pivot.Rows[0].ItemArray);
				Assert.Equal(new object[] { 2, "10:00-11:00", "Kovac Maja", System.DBNull.Value }, pivot.Rows[1].ItemArray);
				Assert.Equal(new object[] { 3, "11:00-12:00", System.DBNull.Value, System.DBNull.Value }, pivot.Rows[2].ItemArray);
			}
		}
	}
}
