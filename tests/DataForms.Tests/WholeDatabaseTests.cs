/*
 * Opens the master-detail window over all five Salon tables and drives it as a user does. It
 * follows grid links, searches, adds, edits, deletes and saves rows, and uses a field's context
 * menu. Window builds the DataSet and passes it with the disconnected flag. By default changes
 * stay in the DataSet until Snimi saves them, while the connected variant writes to the file at
 * once. Show selects a table link and a row by Sifra, and the checks read the window's opDataSet
 * field or query the file with Scalar.
 */
extern alias sysdata;
extern alias demo;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using sysdata::System.Data;
using SolraVik.DBUtilities;
using SolraVik.Forms.MasterDetail;
using Xunit;

namespace DataForms.Tests
{
	/// <summary>The whole-database window as the programs open it: every table, disconnected.</summary>
	public class WholeDatabaseTests
	{
		/// <summary>
		/// The fourth constructor argument is the disconnected flag and the tenth is the
		/// context-menu functions; the keyless test passes the same remaining values.
		/// </summary>
		private static MasterDetailDataSet Window(TestDatabase db, DataTable contextMenuFunctions = null, bool disconnected = true)
		{
			DataSet tables = DataSetUtilities.CreateDataSetWithTables(new[] { "Klijenti", "Narudzbe", "Privitci", "Stilisti", "Termini" }, db.ConnectionString);
			MasterDetailDataSet window = new MasterDetailDataSet("DataForms.Net Demo", db.ConnectionString, tables, disconnected, true, true, true, true,
				null, contextMenuFunctions, false, true, 8, null, null, null, null);
			// The window is shown before it is returned, because callers use its grid's binding
			// context right away.
			window.Show();
			return window;
		}

		private static DataGrid Grid(Form window)
		{
			return (DataGrid)window.Controls["dataGrid1"];
		}

		private static string[] Fields(Form window)
		{
			return ((ComboBox)window.Controls["comboBoxPolja"]).Items.Cast<string>().ToArray();
		}

		private static DataTable Table(Form window, string name)
		{
			return Dialogs.Field<DataSet>(window, "opDataSet").Tables[name];
		}

		/// <summary>Clicks the table's link at the top of the grid, then makes the row with this Sifra current.</summary>
		private static void Show(Form window, string table, int sifra)
		{
			DataGrid grid = Grid(window);
			// Row 0 of the top level holds one link for each table, named after that table.
			grid.NavigateTo(0, table);
			CurrencyManager rows = (CurrencyManager)window.BindingContext[grid.DataSource, grid.DataMember];
			// The loop does not stop at a match, so with duplicate Sifra values the last one
			// becomes current, and with no match the position stays where the grid put it.
			for (int i = 0; i < rows.Count; i++)
			{
				// The cast needs Sifra to be an int column, which every Salon table has.
				if ((int)((DataRowView)rows.List[i])["Sifra"] == sifra)
				{
					rows.Position = i;
				}
			}
		}

		[Fact]
		public void NavigatesToChildRowsAndBackAndTheFieldListFollows()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (Form window = Window(db))
			{
				DataGrid grid = Grid(window);
				Show(window, "Klijenti", 1);
				Assert.Equal(new[] { "Sifra", "PrezimeIme", "Telefon", "Aktivan" }, Fields(window));

				// KlijentiNarudzbe leads from Klijenti to Narudzbe; Klijent 1 has only order 1,
				// whose Napomena is sisanje.
				grid.NavigateTo(grid.CurrentRowIndex, "KlijentiNarudzbe");
				CurrencyManager orders = (CurrencyManager)window.BindingContext[grid.DataSource, grid.DataMember];
				Assert.Equal(1, orders.Count);
				Assert.Equal("sisanje", ((DataRowView)orders.Current)["Napomena"]);
				Assert.Contains("Napomena", Fields(window));

				// Going back restores the parent's field list.
				grid.NavigateBack();
				Assert.Equal(new[] { "Sifra", "PrezimeIme", "Telefon", "Aktivan" }, Fields(window));
			}
		}

		[Fact]
		public void SearchFiltersTheTableShown()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (Form window = Window(db))
			{
				Show(window, "Klijenti", 1);
				window.Controls["comboBoxPolja"].Text = "PrezimeIme";
				window.Controls["comboBoxOperator"].Text = "like";
				// Of Horvat Ana, Babic Ivo and Kovac Maja, only the last matches K%.
				window.Controls["textBoxTrazi"].Text = "K%";
				Assert.Empty(Dialogs.Run(Dialogs.Button(window, "Traži").PerformClick));

				DataGrid grid = Grid(window);
				CurrencyManager rows = (CurrencyManager)window.BindingContext[grid.DataSource, grid.DataMember];
				Assert.Equal(1, rows.Count);
				Assert.Equal("Kovac Maja", ((DataRowView)rows.Current)["PrezimeIme"]);
				// The chosen field stays selected after the search.
				Assert.Equal("PrezimeIme", window.Controls["comboBoxPolja"].Text);
			}
		}

		[Fact]
		public void AddPutsTheNewRowInTheDataSet()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (Form window = Window(db))
			{
				Show(window, "Klijenti", 1);
				Dialogs.Run(Dialogs.Button(window, "Dodaj").PerformClick, add =>
				{
					DataTableFormTests.Field(add, "PrezimeIme").Text = "Novak Luka";
					Dialogs.Click("Accept")(add);
				});

				// The new row is found under Sifra 4, one past the largest existing 3, and exists
				// only as Added in memory, since the file has no such row yet.
				Assert.Equal(DataRowState.Added, Table(window, "Klijenti").Rows.Find(4).RowState);
				Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM Klijenti WHERE Sifra=4"));
			}
		}

		[Fact]
		public void ConnectedAddWritesTheRowAndTheGridShowsIt()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (Form window = Window(db, null, false))
			{
				Show(window, "Narudzbe", 1);
				// The first collected text is the add form's own, and any message after it fails
				// the test.
				Assert.Empty(Dialogs.Run(Dialogs.Button(window, "Dodaj").PerformClick, add =>
				{
					DataTableFormTests.Field(add, "Napomena").Text = "nova";
					Dialogs.Click("Accept")(add);
				}).Skip(1));

				// In connected mode the row reaches the file at once, and the window's DataSet
				// also holds all four Narudzbe rows.
				Assert.Equal("nova", db.Scalar("SELECT Napomena FROM Narudzbe WHERE Sifra=4"));
				DataTable orders = Table(window, "Narudzbe");
				Assert.Equal(4, orders.Rows.Count);
				Assert.Equal("nova", orders.Rows.Find(4)["Napomena"]);
			}
		}

		[Fact]
		public void OpenEditsTheCurrentRow()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (Form window = Window(db))
			{
				Show(window, "Klijenti", 2);
				Dialogs.Run(Dialogs.Button(window, "Otvori").PerformClick, edit =>
				{
					// The edit form opens on the current row, Sifra 2.
					Assert.Equal("Babic Ivo", DataTableFormTests.Field(edit, "PrezimeIme").Text);
					DataTableFormTests.Field(edit, "Telefon").Text = "095555";
					Dialogs.Click("Accept")(edit);
				});

				Assert.Equal("095555", Table(window, "Klijenti").Rows.Find(2)["Telefon"]);
			}
		}

		[Fact]
		public void OpenOnATableWithoutAKeyShowsTheErrorAndOpensNoForm()
		{
			// Biljeske has no primary key, unlike every Salon table.
			using (TestDatabase db = new TestDatabase(@"CREATE TABLE Biljeske (Naziv VARCHAR(30));
INSERT INTO Biljeske VALUES ('prva'), ('druga');"))
			using (Form window = new MasterDetailDataSet("DataForms.Net Demo", db.ConnectionString,
				DataSetUtilities.CreateDataSetWithTables(new[] { "Biljeske" }, db.ConnectionString), true, true, true, true, true,
				null, null, false, true, 8, null, null, null, null))
			{
				window.Show();
				Grid(window).NavigateTo(0, "Biljeske");
				((CurrencyManager)window.BindingContext[Grid(window).DataSource, Grid(window).DataMember]).Position = 1;
				System.Collections.Generic.List<string> shown = Dialogs.Run(Dialogs.Button(window, "Otvori").PerformClick);

				// The single text shown is not the title of an edit form.
				Assert.DoesNotContain(shown, text => text.StartsWith("Edit"));
				Assert.Single(shown);
			}
		}

		[Fact]
		public void DeleteRemovesTheSelectedRows()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (Form window = Window(db))
			{
				Show(window, "Stilisti", 2);
				DataGrid grid = Grid(window);
				// Delete acts on selected rows, so the current row is selected first, and the
				// prompt counts them (1 kom).
				grid.Select(grid.CurrentRowIndex);
				Assert.Equal(new[] { "Želite li obrisati selektirane zapise (1 kom) ?" },
					Dialogs.Run(Dialogs.Button(window, "Briši").PerformClick, Dialogs.Click("Yes")));

				// In disconnected mode the row is only marked Deleted in the DataSet, and Select
				// with DataViewRowState.Deleted finds exactly that one row.
				Assert.Equal(DataRowState.Deleted, Table(window, "Stilisti").Select(null, null, DataViewRowState.Deleted).Single().RowState);
			}
		}

		[Fact]
		public void SaveWritesTheChangesOfTheTableShown()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (Form window = Window(db))
			{
				Show(window, "Klijenti", 2);
				DataTable clients = Table(window, "Klijenti");
				// The test makes two modified rows and one added row, all written by a single
				// Snimi click.
				clients.Rows.Find(2)["Telefon"] = "095555";
				clients.Rows.Find(3)["Aktivan"] = true;
				clients.Rows.Add(4, "Novak Luka", null, true);

				Assert.Equal(new[] { "Podaci u tabeli 'Klijenti' su uspješno snimljeni u bazu podataka." },
					Dialogs.Run(Dialogs.Button(window, "Snimi").PerformClick));

				Assert.Equal("095555", db.Scalar("SELECT Telefon FROM Klijenti WHERE Sifra=2"));
				// Aktivan is a BIT column, so the check compares it with 1 and the count comes
				// back as a long.
				Assert.Equal(1L, db.Scalar("SELECT COUNT(*) FROM Klijenti WHERE Sifra=3 AND Aktivan=1"));
				Assert.Equal("Novak Luka", db.Scalar("SELECT PrezimeIme FROM Klijenti WHERE Sifra=4"));
			}
		}

		[Fact]
		public void AttachmentPathHasTheContextMenuThatChoosesAndStartsTheFile()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			{
				DataTable functions = demo::DataFormsDemo.AppUtility.GetDataTableContextMenuFunctions();
				// The program names its own file, DataFormsDemo.exe, as the functions' assembly.
				functions.Rows[0]["PostProcessingAssemblyPath"] = typeof(demo::DataFormsDemo.AppUtility).Assembly.Location;
				string attachment = Path.Combine(db.Folder, "attachment.sh");
				string started = Path.Combine(db.Folder, "started");
				// The attachment is a shell script that creates the started file, so running it
				// leaves visible proof.
				File.WriteAllText(attachment, "#!/bin/sh\ntouch '" + started + "'\n");
				// Without the execute bit the file could not be started.
				System.Diagnostics.Process.Start("chmod", "+x " + attachment).WaitForExit();

				using (Form window = Window(db, functions))
				{
					Show(window, "Privitci", 1);
					Dialogs.Run(Dialogs.Button(window, "Otvori").PerformClick, edit =>
					{
						Control path = DataTableFormTests.Field(edit, "Path");
						MenuItem[] items = path.ContextMenu.MenuItems.Cast<MenuItem>().ToArray();
						Assert.Equal(new[] { "&Izaberi privitak", "&Otvori privitak" }, items.Select(m => m.Text));

						// A right click opens the menu on the field; its own modal loop is left out.
						typeof(ContextMenu).GetField("src_control", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
							.SetValue(path.ContextMenu, path);
						// The first item opens a file dialog, which is answered with the script,
						// and writes the chosen path into the field.
						Dialogs.Run(items[0].PerformClick, Dialogs.ChooseFile(attachment));
						Assert.Equal(attachment, path.Text);

						items[1].PerformClick();
						// Starting the file is asynchronous, so the loop waits up to 50 times 100
						// ms, about five seconds.
						for (int i = 0; i < 50 && !File.Exists(started); i++)
						{
							Thread.Sleep(100);
						}
						// Closing the edit form ends the modal run.
						edit.Close();
					});
				}
				Assert.True(File.Exists(started));
			}
		}
	}
}
