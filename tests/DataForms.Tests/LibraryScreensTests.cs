/*
 * Opens the library's other screens directly: the DataGrid table window, the documents viewer, the
 * two master-detail forms, the document form, and AddNewForm on its own. Each screen is shown and
 * then driven through its buttons, grid cells and, where needed, reflection. The tests reuse the
 * DataTableFormTests helpers and Dialogs, and check the outcome both in the bound DataTable and
 * with SQL against the TestDatabase. SaveCallbacks and DocumentCallbacks are handed to the forms
 * as an assembly path, a type name and method names. Their methods record each call in static
 * state, which a test resets before it acts and reads afterwards.
 */
extern alias sysdata;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using sysdata::System.Data;
using SolraVik.Forms.DataForms;
using SolraVik.Forms.Documents;
using Xunit;

namespace DataForms.Tests
{
	/// <summary>The library's screens that no program opens, opened as a caller would.</summary>
	public class LibraryScreensTests
	{
		/// <summary>The DataGrid table window, disconnected, changes kept until Save.</summary>
		private static DataTableFormDataGrid GridWindow(TestDatabase db, string table)
		{
			// True as the fourth argument means disconnected, and false as the fifth turns off
			// autoSave, so changes wait for Save.
			DataTableFormDataGrid form = new DataTableFormDataGrid("Narudzbe", db.ConnectionString, table, true, false, true,
				null, null, null, null, false, true, 8, true);
			form.Show();
			return form;
		}

		private static DataGrid Grid(Form form)
		{
			// This window uses the older DataGrid control, not the DataGridView.
			return (DataGrid)form.Controls["dataGrid1"];
		}

		private static void CurrentRow(Form form, int row)
		{
			// DataGridCell takes the row first and the column second; column 0 is enough to make
			// the row current.
			Grid(form).CurrentCell = new DataGridCell(row, 0);
		}

		[Fact]
		public void DataGridWindowAddsEditsDeletesAndSaves()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (Form form = GridWindow(db, "Klijenti"))
			{
				DataTable clients = (DataTable)Grid(form).DataSource;
				Assert.Equal(3, clients.Rows.Count);

				Dialogs.Run(Dialogs.Button(form, "Add").PerformClick, add =>
				{
					DataTableFormTests.Field(add, "PrezimeIme").Text = "Novak Luka";
					Dialogs.Click("Accept")(add);
				});
				// The row's position in the table is used as a grid row index. This holds only
				// while the view is neither sorted nor filtered.
				CurrentRow(form, clients.Rows.IndexOf(clients.Rows.Find(2)));
				Dialogs.Run(Dialogs.Button(form, "Edit").PerformClick, edit =>
				{
					DataTableFormTests.Field(edit, "Telefon").Text = "095555";
					Dialogs.Click("Accept")(edit);
				});
				// Without autoSave, the add and the edit are still only in memory.
				Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM Klijenti WHERE Sifra=4"));

				List<string> saved = Dialogs.Run(Dialogs.Button(form, "Save").PerformClick);
				Assert.Equal(new[] { "Save operation completed successfully." }, saved);
				Assert.Equal("Novak Luka", db.Scalar("SELECT PrezimeIme FROM Klijenti WHERE Sifra=4"));
				Assert.Equal("095555", db.Scalar("SELECT Telefon FROM Klijenti WHERE Sifra=2"));

				// After Save the position is looked up in DefaultView, the order the grid
				// displays.
				int row = clients.DefaultView.Cast<DataRowView>().ToList().FindIndex(r => (int)r["Sifra"] == 4);
				CurrentRow(form, row);
				// Select marks the row, so the delete prompt counts one row.
				Grid(form).Select(row);
				Assert.Equal(new[] { "Do you want to delete the selected rows (1 pcs) ?" },
					Dialogs.Run(Dialogs.Button(form, "Delete").PerformClick, Dialogs.Click("Yes")));
				// A second Save is needed to write the delete.
				Dialogs.Run(Dialogs.Button(form, "Save").PerformClick);
				Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM Klijenti WHERE Sifra=4"));
			}
		}

		[Fact]
		public void DataGridWindowFiltersFindsByTypingAndPrints()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (Form form = GridWindow(db, "Klijenti"))
			{
				DataTable clients = (DataTable)Grid(form).DataSource;
				form.Controls["mcComboBoxRecordStates"].Text = "Current";
				Dialogs.Run(Dialogs.Button(form, "Filter").PerformClick, filter =>
				{
					filter.Controls["comboBoxColumns"].Text = "Aktivan";
					filter.Controls["comboBoxOperator"].Text = "=";
					filter.Controls["textBoxFind"].Text = "true";
					Dialogs.Click("Add")(filter);
					Dialogs.Click("Accept")(filter);
				});
				// The grid's currency manager counts only the rows the filter lets through: the
				// two active clients.
				Assert.Equal(2, Grid(form).BindingContext[Grid(form).DataSource, ""].Count);
				Dialogs.Run(Dialogs.Button(form, "Filter").PerformClick, filter =>
				{
					((ComboBox)filter.Controls["mcComboBoxFilters"]).SelectedIndex = 1;
					((ListBox)filter.Controls["listBox1"]).Items.Clear();
					Dialogs.Click("Accept")(filter);
				});
				// Clearing the terms shows all three clients again.
				Assert.Equal(3, clients.DefaultView.Count);

				DataGrid grid = Grid(form);
				grid.CurrentCell = new DataGridCell(0, 1);
				// Keystrokes go to the editing TextBox of column 1, because the DataGrid edits
				// cells through that box.
				TextBox cell = ((DataGridTextBoxColumn)grid.TableStyles[0].GridColumnStyles[1]).TextBox;
				MethodInfo keyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
				// A lowercase k still lands on a value beginning with capital K, so this search
				// ignores case.
				keyPress.Invoke(cell, new object[] { new KeyPressEventArgs('k') });
				Assert.Equal("Kovac Maja", grid[grid.CurrentRowIndex, 1]);

				// Print shows a single dialog, and its text is blank once trimmed.
				Assert.Equal(new[] { "" }, Dialogs.Run(Dialogs.Button(form, "Print").PerformClick).Select(t => t.Trim()));
			}
		}

		[Fact]
		public void DataGridWindowSaveHandsOnTheSavedRowsAndAFailedSaveLeavesGridAndDatabaseAlike()
		{
			// The CHECK constraint makes a row named x fail on insert, so a save succeeds only in
			// part.
			using (TestDatabase db = new TestDatabase(@"CREATE TABLE Artikli (Sifra INT PRIMARY KEY, Naziv VARCHAR(30) CHECK (Naziv <> 'x'));
INSERT INTO Artikli VALUES (1, 'Sampon');"))
			using (Form form = new DataTableFormDataGrid("Artikli", db.ConnectionString, "Artikli", true, false, true,
				typeof(SaveCallbacks).Assembly.Location, typeof(SaveCallbacks).FullName, "Saved", null, false, true, 8, true))
			{
				form.Show();
				DataTable items = (DataTable)Grid(form).DataSource;
				// Kept so the finally block can restore the working directory even when an
				// assertion fails.
				string folder = System.Environment.CurrentDirectory;
				try
				{
					// As after a file dialog: the log is still found in the program's folder.
					System.IO.File.Copy(typeof(DataTableFormDataGrid).Assembly.Location, System.IO.Path.Combine(db.Folder, "DataForms.dll"));
					System.Environment.CurrentDirectory = db.Folder;
					items.Rows.Add(2, "Gel");
					// This row breaks the CHECK constraint, while row 2 is valid.
					items.Rows.Add(3, "x");
					// Added is static, so it is cleared before this save.
					SaveCallbacks.Added.Clear();
					// The failed row leads to the question about the error log, answered No, and
					// the save then still reports success.
					Assert.Equal(new[] { "Do you want to view error log.", "Save operation completed successfully." },
						Dialogs.Run(Dialogs.Button(form, "Save").PerformClick, Dialogs.Click("No")));
				}
				finally
				{
					System.Environment.CurrentDirectory = folder;
				}
				// The callback received only the row that was inserted.
				Assert.Equal(new[] { 2 }, SaveCallbacks.Added);
				Assert.Equal(2L, db.Scalar("SELECT COUNT(*) FROM Artikli"));

				items.Rows.Find(1)["Naziv"] = "Krema";
				// From here the callback throws. Since it is invoked by reflection, its exception
				// arrives wrapped, and the wrapper's message is what the user sees.
				SaveCallbacks.Fail = true;
				try
				{
					Assert.Equal(new[] { "Exception has been thrown by the target of an invocation." },
						Dialogs.Run(Dialogs.Button(form, "Save").PerformClick));
				}
				finally
				{
					// Reset in finally, so a failed assertion cannot make later saves throw.
					SaveCallbacks.Fail = false;
				}
				Assert.Equal("Sampon", db.Scalar("SELECT Naziv FROM Artikli WHERE Sifra=1"));
				// The failed save leaves both the database and the in-memory row at the old value.
				Assert.Equal("Sampon", items.Rows.Find(1)["Naziv"]);

				items.Rows.Find(1)["Naziv"] = "Krema";
				// With the database folder gone, the next save fails with a single message.
				System.IO.Directory.Delete(db.Folder, true);
				Assert.Single(Dialogs.Run(Dialogs.Button(form, "Save").PerformClick));
				// The change stays pending after the failure and is not lost.
				Assert.Equal(DataRowState.Modified, items.Rows.Find(1).RowState);
			}
		}

		[Fact]
		public void ConnectedDataGridWindowOnATableNameWithASpaceEditsAndDeletes()
		{
			using (TestDatabase db = new TestDatabase(@"CREATE TABLE [Stavke Racuna] (Sifra INT PRIMARY KEY, Naziv VARCHAR(30) NOT NULL);
INSERT INTO [Stavke Racuna] VALUES (1, 'prva'), (2, 'druga');"))
			using (Form form = new DataTableFormDataGrid("Racun", db.ConnectionString, "Stavke Racuna", false, false, true,
				null, null, null, null, false, true, 8, true))
			{
				form.Show();
				DataTable items = (DataTable)Grid(form).DataSource;
				// The connected window writes edits and deletes at once, with no Save.
				CurrentRow(form, items.Rows.IndexOf(items.Rows.Find(2)));
				Dialogs.Run(Dialogs.Button(form, "Edit").PerformClick, edit =>
				{
					DataTableFormTests.Field(edit, "Naziv").Text = "izmijenjena";
					Dialogs.Click("Accept")(edit);
				});
				Assert.Equal("izmijenjena", db.Scalar("SELECT Naziv FROM [Stavke Racuna] WHERE Sifra=2"));

				CurrentRow(form, items.Rows.IndexOf(items.Rows.Find(1)));
				Dialogs.Run(Dialogs.Button(form, "Delete").PerformClick, Dialogs.Click("Yes"));
				Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM [Stavke Racuna] WHERE Sifra=1"));
				// In connected mode the deleted row leaves the in-memory table altogether.
				Assert.Null(items.Rows.Find(1));
			}
		}

		internal static DataTable Load(TestDatabase db, string table)
		{
			DataTable loaded = new DataTable(table);
			// The adapter opens and closes the connection itself.
			OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT * FROM " + table, new OleDbConnection(db.ConnectionString));
			adapter.Fill(loaded);
			// FillSchema with SchemaType.Source brings in the primary key, which Rows.Find needs.
			adapter.FillSchema(loaded, SchemaType.Source);
			return loaded;
		}

		[Fact]
		public void DocumentsViewerSearchesPrintsAndOpensAndDeletesThroughTheCallbacks()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Shop))
			{
				// The viewer works on this in-memory table, so its filter and its delete marks
				// show up here.
				DataTable orders = Load(db, "Narudzbe");
				DocumentCallbacks.Calls.Clear();
				// Open and Delete are method names in DocumentCallbacks. The first three booleans
				// come back as the allow flags in the Open call.
				using (Form viewer = new DocumentsViewer("Trgovina", orders, typeof(DocumentCallbacks).Assembly.Location,
					typeof(DocumentCallbacks).FullName, "Open", "Delete", true, false, true, false, true, 8))
				{
					viewer.Show();
					viewer.Controls["comboBoxPolja"].Text = "Opis";
					viewer.Controls["comboBoxOperator"].Text = "like";
					viewer.Controls["textBoxTrazi"].Text = "tre%";
					Dialogs.Button(viewer, "Traži").PerformClick();
					// The like term leaves exactly one order in the shared DefaultView.
					Assert.Equal("treca", Assert.Single(orders.DefaultView.Cast<DataRowView>())["Opis"]);
					// The filter is cleared so that grid row 1 means the second order again.
					orders.DefaultView.RowFilter = "";

					Assert.Single(Dialogs.Run(Dialogs.Button(viewer, "Ispis").PerformClick));

					DataGrid grid = Grid(viewer);
					grid.CurrentCell = new DataGridCell(1, 3);
					Dialogs.Button(viewer, "Otvori").PerformClick();
					// The key holds both parts of the composite Klijent, Broj key. The flags are
					// the first three booleans given to the constructor.
					Assert.Equal("Open 1,2 True,False,True", Assert.Single(DocumentCallbacks.Calls));

					grid.Select(1);
					Dialogs.Run(Dialogs.Button(viewer, "Briši").PerformClick, Dialogs.Click("Yes"));
					Assert.Equal("Delete 1,2", DocumentCallbacks.Calls[1]);
					// Delete marks the row Deleted rather than removing it, so the row is only
					// found through the Deleted row state.
					Assert.Equal(DataRowState.Deleted, orders.Select(null, null, DataViewRowState.Deleted).Single().RowState);
				}
			}
		}
	}

	/// <summary>The master-detail screens on the shop's clients and their orders.</summary>
	public class MasterDetailTests
	{
		private static int Shown(DataGrid grid)
		{
			// Counts the rows the detail filter lets through; it needs the grid's DataSource to be
			// a DataTable.
			return ((DataTable)grid.DataSource).DefaultView.Count;
		}

		[Fact]
		public void TwoGridShowsTheSelectedMastersDetailAndAddsOpensDeletesAndPrintsIt()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Shop))
			using (Form form = new SolraVik.Forms.MasterDetail.MasterDetailTwoGrid("Trgovina", db.ConnectionString, "Klijenti", "Narudzbe",
				null, false, null, null, null, null, true, true, true, false))
			{
				form.Show();
				DataGrid masters = (DataGrid)form.Controls["dataGrid1"];
				DataGrid details = (DataGrid)form.Controls["dataGrid2"];
				// At start the first master is current, and it has two orders.
				Assert.Equal(2, Shown(details));
				details.CurrentCell = new DataGridCell(1, 1);
				Dialogs.Run(Dialogs.Button(form, "Otvori").PerformClick, edit =>
				{
					DataTableFormTests.Field(edit, "Opis").Text = "izmijenjena";
					Dialogs.Click("Accept")(edit);
				});
				Assert.Equal("izmijenjena", db.Scalar("SELECT Opis FROM Narudzbe WHERE Klijent=1 AND Broj=2"));
				// The edit must leave Datum at its stored value while changing Opis.
				Assert.Equal(new System.DateTime(2026, 2, 6, 11, 0, 0), System.Convert.ToDateTime(db.Scalar("SELECT Datum FROM Narudzbe WHERE Klijent=1 AND Broj=2")));
				Assert.Equal("izmijenjena", details[1, 2]);

				// Making master row 1 current narrows the details to that client's single order.
				masters.CurrentCell = new DataGridCell(1, 0);
				Assert.Equal(1, Shown(details));
				Dialogs.Run(Dialogs.Button(form, "Dodaj").PerformClick, add =>
				{
					DataTableFormTests.Field(add, "Opis").Text = "nova";
					Dialogs.Click("Accept")(add);
				});
				// The new detail takes the current master's key for Klijent and the next free Broj
				// for it.
				Assert.Equal("nova", db.Scalar("SELECT Opis FROM Narudzbe WHERE Klijent=2 AND Broj=2"));
				Assert.Equal(2, Shown(details));

				Assert.Single(Dialogs.Run(Dialogs.Button(form, "Ispis").PerformClick));

				details.CurrentCell = new DataGridCell(1, 1);
				Dialogs.Run(Dialogs.Button(form, "Briši").PerformClick, Dialogs.Click("Yes"));
				Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM Narudzbe WHERE Klijent=2 AND Broj=2"));
				Assert.Equal(1, Shown(details));
			}
		}

		[Fact]
		public void OneGridNavigatesToTheMastersDetailAndAddsOpensDeletesAndPrintsIt()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Shop))
			using (Form form = new SolraVik.Forms.MasterDetail.MasterDetailOneGrid("Trgovina", db.ConnectionString, "Klijenti", "Narudzbe",
				null, false, null, null, null, null, true, true, true, false))
			{
				form.Show();
				DataGrid grid = (DataGrid)form.Controls["dataGrid1"];
				// The single grid first goes to the master table, then through the relation named
				// after both tables into the chosen client's orders.
				grid.NavigateTo(0, "Klijenti");
				grid.CurrentCell = new DataGridCell(1, 0);
				grid.NavigateTo(1, "KlijentiNarudzbe");
				Assert.Equal(1, grid.BindingContext[grid.DataSource, grid.DataMember].Count);
				Assert.Equal("treca", grid[0, 2]);

				Dialogs.Run(Dialogs.Button(form, "Dodaj").PerformClick, add =>
				{
					DataTableFormTests.Field(add, "Opis").Text = "nova";
					Dialogs.Click("Accept")(add);
				});
				Assert.Equal("nova", db.Scalar("SELECT Opis FROM Narudzbe WHERE Klijent=2 AND Broj=2"));
				Assert.Equal(2, grid.BindingContext[grid.DataSource, grid.DataMember].Count);

				grid.CurrentCell = new DataGridCell(0, 1);
				Dialogs.Run(Dialogs.Button(form, "Otvori").PerformClick, edit =>
				{
					DataTableFormTests.Field(edit, "Opis").Text = "izmijenjena";
					Dialogs.Click("Accept")(edit);
				});
				Assert.Equal("izmijenjena", db.Scalar("SELECT Opis FROM Narudzbe WHERE Klijent=2 AND Broj=1"));

				Assert.Single(Dialogs.Run(Dialogs.Button(form, "Ispis").PerformClick));

				grid.Select(0);
				grid.Select(1);
				// The confirmation counts both selected rows.
				Assert.Equal(new[] { "Želite li obrisati selektirane zapise (2 kom) ?" },
					Dialogs.Run(Dialogs.Button(form, "Briši").PerformClick, Dialogs.Click("Yes")));
				Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM Narudzbe WHERE Klijent=2"));
			}
		}

		/// <summary>The master text that Ispis prints above the lines in edit mode.</summary>
		private static string MasterText(Form form)
		{
			string text = null;
			// Run closes any dialog the private method opens, so the method cannot block the test.
			Dialogs.Run(() => text = (string)form.GetType().GetMethod("GetMasterDataRowString", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null));
			return text;
		}

		[Fact]
		public void OneGridMasterTextNamesNoOtherMasterWhenItsKeyCannotBeRead()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Shop))
			using (Form form = new SolraVik.Forms.MasterDetail.MasterDetailOneGrid("Trgovina", db.ConnectionString, "Klijenti", "Narudzbe",
				null, false, LibraryScreensTests.Load(db, "Klijenti").Rows.Find(2), null, null, null, true, true, true, false))
			{
				form.Show();
				// Without navigating to any detail, the text stays empty rather than naming
				// another client.
				Assert.Equal("", MasterText(form));
			}
		}

		[Fact]
		public void PrintHeaderNamesTheMasterPrintedInBothForms()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Shop))
			{
				DataRow first = LibraryScreensTests.Load(db, "Klijenti").Rows.Find(1);
				using (Form form = new SolraVik.Forms.MasterDetail.MasterDetailTwoGrid("Trgovina", db.ConnectionString, "Klijenti", "Narudzbe",
					null, false, first, null, null, null, true, true, true, false))
				{
					form.Show();
					((DataGrid)form.Controls["dataGrid1"]).CurrentCell = new DataGridCell(1, 0);
					Assert.Contains("PrezimeIme:Babic Ivo;", MasterText(form));
					// Both clients stay listed as masters.
					Assert.Equal(2, Shown((DataGrid)form.Controls["dataGrid1"]));
				}
				using (Form form = new SolraVik.Forms.MasterDetail.MasterDetailOneGrid("Trgovina", db.ConnectionString, "Klijenti", "Narudzbe",
					null, false, first, null, null, null, true, true, true, false))
				{
					form.Show();
					DataGrid grid = (DataGrid)form.Controls["dataGrid1"];
					grid.NavigateTo(0, "Klijenti");
					grid.NavigateTo(0, "KlijentiNarudzbe");
					Assert.Contains("PrezimeIme:Horvat Ana;", MasterText(form));
					// Back in the master table, selecting row 1 and going down again switches the
					// text to that client.
					grid.NavigateBack();
					grid.CurrentCell = new DataGridCell(1, 0);
					grid.NavigateTo(1, "KlijentiNarudzbe");
					Assert.Contains("PrezimeIme:Babic Ivo;", MasterText(form));
				}
			}
			// A master with a foreign key of its own: its lookup column is named as the two-grid form names it.
			using (TestDatabase db = new TestDatabase(@"
CREATE TABLE Gradovi (Sifra INT PRIMARY KEY, Naziv VARCHAR(30) NOT NULL);
CREATE TABLE Klijenti (Sifra INT PRIMARY KEY, PrezimeIme VARCHAR(50) NOT NULL, Grad INT NOT NULL REFERENCES Gradovi(Sifra));
CREATE TABLE Narudzbe (Klijent INT NOT NULL REFERENCES Klijenti(Sifra), Broj INT NOT NULL, Opis VARCHAR(30), PRIMARY KEY (Klijent, Broj));
INSERT INTO Gradovi VALUES (1,'Split'),(2,'Zadar');
INSERT INTO Klijenti VALUES (1,'Horvat Ana',1),(2,'Babic Ivo',2);
INSERT INTO Narudzbe VALUES (1,1,'prva'),(2,1,'druga');"))
			using (Form form = new SolraVik.Forms.MasterDetail.MasterDetailOneGrid("Trgovina", db.ConnectionString, "Klijenti", "Narudzbe",
				null, false, LibraryScreensTests.Load(db, "Klijenti").Rows.Find(2), null, null, null, true, true, true, false))
			{
				form.Show();
				DataGrid grid = (DataGrid)form.Controls["dataGrid1"];
				grid.NavigateTo(0, "Klijenti");
				grid.CurrentCell = new DataGridCell(1, 0);
				grid.NavigateTo(1, "KlijentiNarudzbe");
				// Every master column is written as name, colon, value and a semicolon with a
				// space. The generated lookup column follows the parent's foreign key.
				Assert.Equal("Sifra:2; PrezimeIme:Babic Ivo; Grad:2; Naziv_GradoviKlijenti:Zadar; ", MasterText(form));
			}
		}

		[Fact]
		public void TwoGridDisconnectedKeepsTheNewDetailInMemory()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Shop))
			using (Form form = new SolraVik.Forms.MasterDetail.MasterDetailTwoGrid("Trgovina", db.ConnectionString, "Klijenti", "Narudzbe",
				null, true, null, null, null, null, true, true, true, false))
			{
				form.Show();
				Dialogs.Run(Dialogs.Button(form, "Dodaj").PerformClick, add =>
				{
					DataTableFormTests.Field(add, "Opis").Text = "nova";
					Dialogs.Click("Accept")(add);
				});
				// A third detail row is shown, while the database has none.
				Assert.Equal(3, Shown((DataGrid)form.Controls["dataGrid2"]));
				Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM Narudzbe WHERE Opis='nova'"));
			}
		}
	}

	/// <summary>The document form: its header from the master's schema and its lines below.</summary>
	public class DocumentTests
	{
		private static Document Open(TestDatabase db, bool disconnected, DataRow document)
		{
			// The document is either new (null row) or stored; Post is the posting method in
			// DocumentCallbacks.
			Document form = new Document("Trgovina", db.ConnectionString, "Dokumenti", null, disconnected, document,
				typeof(DocumentCallbacks).Assembly.Location, typeof(DocumentCallbacks).FullName, "Post", true, true, true, false, false, 8);
			form.Show();
			return form;
		}

		private static void AddLine(Form form, string quantity)
		{
			Dialogs.Run(Dialogs.Button(form, "Dodaj").PerformClick, add =>
			{
				DataTableFormTests.Field(add, "Kolicina").Text = quantity;
				Dialogs.Click("Accept")(add);
			});
		}

		[Fact]
		public void NewDocumentKeepsItsLinesAndAParentInMemoryAndHandsThemToThePosting()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Documents))
			using (Document form = Open(db, true, null))
			{
				DataGrid grid = (DataGrid)form.Controls["dataGrid1"];
				DataTable view = (DataTable)grid.DataSource;
				// Two documents exist, so the new one proposes number 3.
				Assert.Equal("3", form.Controls["Broj"].Text);
				AddLine(form, "3");
				AddLine(form, "4");
				Assert.Equal(2, view.DefaultView.Count);

				grid.CurrentCell = new DataGridCell(1, 1);
				Dialogs.Run(Dialogs.Button(form, "Otvori").PerformClick, edit =>
				{
					DataTableFormTests.Field(edit, "Kolicina").Text = "5";
					((ComboBox)DataTableFormTests.Field(edit, "Artikl")).SelectedValue = "1";
					Dialogs.Click("Accept")(edit);
				});
				// The lines have the composite key Broj and RedniBroj, so Find takes both values.
				Assert.Equal(5m, view.Rows.Find(new object[] { 3, 2 })["Kolicina"]);
				// Changing Artikl also refreshes the line's lookup column with the item's name.
				Assert.Equal(new object[] { "Gel", "Sampon" }, view.Select().Select(r => r["Naziv_ArtikliStavke"]));

				grid.CurrentCell = new DataGridCell(0, 1);
				Dialogs.Run(Dialogs.Button(form, "Briši").PerformClick, Dialogs.Click("Yes"));
				Assert.Equal(1, view.DefaultView.Count);

				ComboBox partner = (ComboBox)form.Controls["Partner"];
				Dialogs.Run(Dialogs.Button(form, "...").PerformClick, add =>
				{
					DataTableFormTests.Field(add, "Naziv").Text = "Novi partner";
					Dialogs.Click("Accept")(add);
				});
				// The partner added through the button joins the combo's own table.
				Assert.Contains("Novi partner", ((DataTable)partner.DataSource).Rows.Cast<DataRow>().Select(r => r["Naziv"]));

				DocumentCallbacks.Calls.Clear();
				Dialogs.Button(form, "Proknjiži").PerformClick();
				// Post gets edit mode False, the header's first value, and only the current lines:
				// the deleted first line is absent.
				Assert.Equal("Post False 3 3/2/5", Assert.Single(DocumentCallbacks.Calls));
				// Posting hides the form.
				Assert.False(form.Visible);
				// A disconnected document writes no lines itself.
				Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM Stavke WHERE Broj=3"));
			}
		}

		[Fact]
		public void StoredDocumentConnectedSavesAndDeletesItsOwnLines()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Documents))
			{
				DataTable documents = LibraryScreensTests.Load(db, "Dokumenti");
				using (Document form = Open(db, false, documents.Rows.Find(1)))
				{
					DataGrid grid = (DataGrid)form.Controls["dataGrid1"];
					Assert.Equal(2, ((DataTable)grid.DataSource).DefaultView.Count);
					AddLine(form, "7");
					// In connected mode the new line is stored at once as RedniBroj 3.
					Assert.Equal(7m, System.Convert.ToDecimal(db.Scalar("SELECT Kolicina FROM Stavke WHERE Broj=1 AND RedniBroj=3")));
					Assert.Equal(3, ((DataTable)grid.DataSource).DefaultView.Count);

					grid.CurrentCell = new DataGridCell(0, 1);
					Dialogs.Run(Dialogs.Button(form, "Briši").PerformClick, Dialogs.Click("Yes"));
					Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM Stavke WHERE Broj=1 AND RedniBroj=1"));
					Assert.Equal(2, ((DataTable)grid.DataSource).DefaultView.Count);
					// Deleting touches only this document's lines.
					Assert.Equal(1L, db.Scalar("SELECT COUNT(*) FROM Stavke WHERE Broj=2"));
				}
			}
		}

		[Fact]
		public void StoredDocumentOpensOnItsPartnerWhenThePartnerTableHoldsOneRow()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Documents + "DELETE FROM Stavke WHERE Broj=2; DELETE FROM Dokumenti WHERE Broj=2; DELETE FROM Partneri WHERE Sifra=2;"))
			using (Document form = Open(db, true, LibraryScreensTests.Load(db, "Dokumenti").Rows.Find(1)))
			{
				// With one partner row left, the stored document opens on it.
				Assert.Equal("1", ((ComboBox)form.Controls["Partner"]).SelectedValue);

				// The private connection is read before Dispose, to check afterwards that
				// disposing closed it.
				OleDbConnection connection = Dialogs.Field<OleDbConnection>(form, "connectionDokument");
				form.Dispose();
				Assert.Equal(ConnectionState.Closed, connection.State);
			}
		}

		[Fact]
		public void StoredDocumentKeepsItsNumberWhenAnotherKeyFieldIsLeft()
		{
			using (TestDatabase db = new TestDatabase(@"CREATE TABLE Racuni (Godina INT NOT NULL, Broj INT NOT NULL, Napomena VARCHAR(30), PRIMARY KEY (Godina, Broj));
CREATE TABLE RacuniStavke (Godina INT NOT NULL, Broj INT NOT NULL, RedniBroj INT NOT NULL, Kolicina DECIMAL(10,2),
  PRIMARY KEY (Godina, Broj, RedniBroj), FOREIGN KEY (Godina, Broj) REFERENCES Racuni(Godina, Broj));
INSERT INTO Racuni VALUES (2026, 1, 'prvi'), (2026, 2, 'drugi');"))
			{
				DataRow bill = LibraryScreensTests.Load(db, "Racuni").Rows.Find(new object[] { 2026, 1 });
				using (Document form = new Document("Trgovina", db.ConnectionString, "Racuni", null, true, bill,
					typeof(DocumentCallbacks).Assembly.Location, typeof(DocumentCallbacks).FullName, "Post", true, true, true, false, false, 8))
				{
					form.Show();
					// OnLeave is protected, so it is called by reflection inside Run, which closes
					// any dialog it raises.
					Dialogs.Run(() => typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.Controls["Godina"], new object[] { System.EventArgs.Empty }));
					// Leaving Godina must not replace the stored document's number.
					Assert.Equal("1", form.Controls["Broj"].Text);
				}
			}
		}

		[Fact]
		public void NewDocumentConnectedSavesItsHeaderBeforeItsFirstLine()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Documents))
			using (Document form = Open(db, false, null))
			{
				Dialogs.Run(Dialogs.Button(form, "Dodaj").PerformClick, add =>
				{
					DataTableFormTests.Field(add, "Kolicina").Text = "3";
					// The inner Run closes whatever dialogs Accept raises while the header is
					// saved first.
					Dialogs.Run(() => Dialogs.Click("Accept")(add));
				});
				// The header row is in the database before its first line.
				Assert.Equal(1L, db.Scalar("SELECT COUNT(*) FROM Dokumenti WHERE Broj=3"));
				Assert.Equal(3m, System.Convert.ToDecimal(db.Scalar("SELECT Kolicina FROM Stavke WHERE Broj=3 AND RedniBroj=1")));
				Assert.Equal(1, ((DataTable)((DataGrid)form.Controls["dataGrid1"]).DataSource).DefaultView.Count);
			}
		}

		[Fact]
		public void DocumentThatCannotBeBuiltLeavesNoConnectionOpen()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Documents + "DELETE FROM Stavke; DELETE FROM Dokumenti; DELETE FROM Partneri;"))
			{
				// With no partners and no documents, building the form fails.
				Assert.ThrowsAny<System.Exception>(() => Open(db, true, null));
				// The commands' own handles on the file go with the garbage; an open connection stays.
				System.GC.Collect();
				System.GC.WaitForPendingFinalizers();
				// Each entry in /proc/self/fd is a symbolic link to a file this process holds
				// open.
				Assert.DoesNotContain(db.FileName, System.IO.Directory.GetFiles("/proc/self/fd").Select(fd => new Mono.Unix.UnixSymbolicLinkInfo(fd).ContentsPath));
			}
		}

		[Fact]
		public void NewDocumentWithoutItsNumberShowsNoOtherDocumentsLines()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Documents))
			using (Document form = Open(db, false, null))
			{
				// With the number cleared, Accept on the new line is refused, and the add form is
				// then closed.
				form.Controls["Broj"].Text = "";
				Dialogs.Run(Dialogs.Button(form, "Dodaj").PerformClick, add =>
				{
					Dialogs.Run(() => Dialogs.Click("Accept")(add));
					add.Close();
				});
				// The grid must not fall back to lines of any stored document.
				Assert.Empty(((DataTable)((DataGrid)form.Controls["dataGrid1"]).DataSource).DefaultView);
			}
		}
	}

	/// <summary>AddNewForm given the expression columns that DataTableUtilities.SetExpressionColumns finds.</summary>
	public class ExpressionColumnTests
	{
		[Fact]
		public void EditingAnOperandOrTheTotalSolvesTheOther()
		{
			using (TestDatabase db = new TestDatabase(@"CREATE TABLE Stavke (Sifra INT PRIMARY KEY, Naziv VARCHAR(30), FakturnaCijena DECIMAL(10,2), Kolicina DECIMAL(10,2));"))
			{
				DataTable items = SolraVik.DBUtilities.DataSetUtilities.CreateDataSetWithTables(new[] { "Stavke" }, db.ConnectionString).Tables["Stavke"];
				// Row 0, column 3 of the returned array holds the names of the two operands of the
				// first expression column.
				object[,] expressions = SolraVik.DBUtilities.DataTableUtilities.SetExpressionColumns(items);
				Assert.Equal(new object[] { "FakturnaCijena", "Kolicina" }, (object[])expressions[0, 3]);

				using (AddNewForm add = new AddNewForm(db.ConnectionString, "Stavke", items, true, false, null, null, null, null, false, null, expressions, null, null, null))
				{
					add.Show();
					Control price = DataTableFormTests.Field(add, "FakturnaCijena");
					Control quantity = DataTableFormTests.Field(add, "Kolicina");
					Control total = DataTableFormTests.Field(add, "FakturnaVrijednost");
					price.Text = "12.5";
					quantity.Text = "4";
					// 12.5 times 4 gives 50.
					Assert.Equal(50m, decimal.Parse(total.Text));

					total.Text = "100";
					// Leaving the total solves for price while the quantity is kept: 100 / 4 = 25.
					typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(total, new object[] { System.EventArgs.Empty });
					Assert.Equal(25m, decimal.Parse(price.Text));

					System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
					// The hr-HR culture takes a comma as the decimal separator. The test reads the
					// total under the same culture and restores the old one in finally.
					System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("hr-HR");
					try
					{
						price.Text = "2,5";
						// 2.5 times 4 gives 10.
						Assert.Equal(10m, decimal.Parse(total.Text));
					}
					finally
					{
						System.Threading.Thread.CurrentThread.CurrentCulture = culture;
					}
				}
			}
		}
	}

	/// <summary>AddNewForm as a master-detail caller opens it, with the master key in hidden columns.</summary>
	public class HiddenColumnTests
	{
		[Fact]
		public void ConnectedAddWritesTheHiddenColumnsValue()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Shop))
			{
				DataTable orders = SolraVik.DBUtilities.DataSetUtilities.CreateDataSetWithTables(new[] { "Narudzbe" }, db.ConnectionString).Tables["Narudzbe"];
				// The master key goes in as a hidden column whose value is fixed at 2.
				System.Collections.ArrayList hidden = new System.Collections.ArrayList { new DataColumnExtraData { ColumnName = "Klijent", Value = 2, Visible = false } };
				using (AddNewForm add = new AddNewForm(db.ConnectionString, "Narudzbe", orders, false, false, hidden, null, null, null, false, null, null, null, null, null))
				{
					add.Show();
					DataTableFormTests.Field(add, "Broj").Text = "5";
					DataTableFormTests.Field(add, "Opis").Text = "nova";
					DataTableFormTests.Field(add, "Iznos").Text = "1.5";
					// A valid connected Accept opens no dialog.
					Assert.Equal(new string[0], Dialogs.Run(() => Dialogs.Click("Accept")(add)));
				}
				Assert.Equal("nova", db.Scalar("SELECT Opis FROM Narudzbe WHERE Klijent=2 AND Broj=5"));
			}
		}
	}

	/// <summary>The post-processing method a table window names: it notes the keys of the added rows.</summary>
	public static class SaveCallbacks
	{
		public static readonly List<int> Added = new List<int>();
		public static bool Fail;

		/// <summary>
		/// This signature is the one the window calls by reflection with the added, deleted and
		/// modified rows and the open transaction.
		/// </summary>
		public static void Saved(DataRow[] added, DataRow[] deleted, DataRow[] modified, OleDbTransaction transaction)
		{
			if (Fail)
			{
				// Throwing here makes the window roll the save back.
				throw new System.InvalidOperationException("posting failed");
			}
			// The Sifra values are unboxed as int, so the column must hold Int32.
			Added.AddRange(added.Select(row => (int)row["Sifra"]));
		}
	}

	/// <summary>The open and delete methods a caller of DocumentsViewer names, found by reflection.</summary>
	public static class DocumentCallbacks
	{
		public static readonly List<string> Calls = new List<string>();

		/// <summary>
		/// The configMode and printBackColor parameters are part of the expected signature but are
		/// not recorded.
		/// </summary>
		public static void Open(object[] key, Form mdiParent, bool allowAdd, bool allowEdit, bool allowDelete, bool configMode, bool printBackColor)
		{
			Calls.Add("Open " + string.Join(",", key) + " " + allowAdd + "," + allowEdit + "," + allowDelete);
		}

		public static void Delete(object[] key)
		{
			Calls.Add("Delete " + string.Join(",", key));
		}

		public static void Post(bool editMode, DataTable master, object[] values, DataTable lines)
		{
			// Only current rows are joined, so lines deleted in memory stay out of the record.
			Calls.Add("Post " + editMode + " " + values[0] + " " + string.Join(";", lines.Select(null, null, DataViewRowState.CurrentRows)
				.Select(line => line["Broj"] + "/" + line["RedniBroj"] + "/" + line["Kolicina"])));
		}
	}
}
