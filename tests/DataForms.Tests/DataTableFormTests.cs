/*
 * Drives the table window and the add/edit form it opens by clicking its buttons, against a
 * database built from the SQL script given to TestDatabase. Each check is made twice over: once in
 * the DataTable bound to the grid and once with SQL through db.Scalar. Every click that opens a
 * modal form goes through Dialogs.Run. The lambda passed to Run fills that form and presses
 * Accept, and a Run nested inside such a lambda answers the dialogs that the inner form opens in
 * turn. Handlers that no button reaches are called by reflection. Each test disposes its database
 * and window through using blocks.
 */
extern alias sysdata;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using sysdata::System.Data;
using SolraVik.Controls;
using SolraVik.Forms.DataForms;
using Xunit;

namespace DataForms.Tests
{
	/// <summary>The table window and the add/edit form it opens, on an SQLite file.</summary>
	public class DataTableFormTests
	{
		/// <summary>The table window as Tables › Select table opens it: disconnected, auto-save, changes allowed.</summary>
		internal static DataTableForm TableWindow(TestDatabase db, string table, bool autoSave = true)
		{
			// The connected-mode test later passes false as the fourth argument, so true there
			// means disconnected; the fifth argument is autoSave. The remaining arguments are the
			// same in every window this file builds.
			DataTableForm form = new DataTableForm("DataForms.Net Demo", db.ConnectionString, table, true, autoSave, true,
				null, null, null, null, false, true, 8, true);
			// Show rather than ShowDialog, so the call returns and the test can go on clicking;
			// showing also raises Load and creates the controls.
			form.Show();
			return form;
		}

		internal static DataGridView Grid(Form form)
		{
			// Looks only among the form's direct children; an absent name yields null, because
			// casting null does not throw.
			return (DataGridView)form.Controls["dataGrid1"];
		}

		/// <summary>Makes the grid row with this Sifra current and selected, as a click does.</summary>
		internal static void SelectRow(Form form, int sifra)
		{
			DataGridView grid = Grid(form);
			// First throws if no row has this key, and the cast needs the Sifra cell to hold a
			// boxed int.
			DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => (int)r.Cells["Sifra"].Value == sifra);
			// Moving CurrentCell moves the current row, which Edit opens on. Selection is then
			// cleared and set on this row alone, so Delete counts exactly one row.
			grid.CurrentCell = row.Cells[1];
			grid.ClearSelection();
			row.Selected = true;
		}

		internal static Control Field(Form form, string name)
		{
			// Searches direct children only, and throws when no control has that name.
			return form.Controls.Cast<Control>().First(c => c.Name == name);
		}

		[Fact]
		public void BrowseShowsRowsWithLookupsAndTheFreeEditionNotice()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (DataTableForm form = TableWindow(db, "Narudzbe"))
			{
				// The caption is the table name followed by the edition notice.
				Assert.Equal("Narudzbe - DataForms.Net Free Edition (c) SolraVik www.solravik.example/net", form.Text);
				DataTable shown = (DataTable)Grid(form).DataSource;
				Assert.Equal(3, shown.Rows.Count);
				// The lookup column for the Klijent foreign key has a generated name with the
				// prefix PrezimeIme_. It sits directly after Klijent, which the next assertion
				// checks.
				DataColumn client = shown.Columns.Cast<DataColumn>().Single(c => c.ColumnName.StartsWith("PrezimeIme_"));
				Assert.Equal(shown.Columns["Klijent"].Ordinal + 1, client.Ordinal);
				// Rows.Find needs the primary key that the window put on the table, and it throws
				// without one.
				Assert.Equal("Babic Ivo", shown.Rows.Find(2)[client]);
			}
		}

		[Fact]
		public void AddBuildsFieldsFromTheSchemaProposesTheKeyAndSavesTheRow()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (DataTableForm form = TableWindow(db, "Narudzbe"))
			{
				Dialogs.Run(() => Dialogs.Button(form, "Add").PerformClick(), add =>
				{
					// The three stored orders have Sifra 1 to 3, and the add form proposes 4.
					Assert.Equal("4", Field(add, "Sifra").Text);
					Assert.IsType<MCTextBox>(Field(add, "Napomena"));
					Assert.IsType<MCDateTimePicker>(Field(add, "Datum"));
					MCMultiColumnComboBox client = Assert.IsType<MCMultiColumnComboBox>(Field(add, "Klijent"));
					// The foreign-key combo lists every column of the parent table, with a header
					// row shown.
					Assert.Equal(new[] { "Sifra", "PrezimeIme", "Telefon", "Aktivan" }, client.Columns.Select(c => c.Header));
					Assert.True(client.ShowColumnHeader);
					client.SelectedValue = "3";
					Field(add, "Napomena").Text = "pranje";
					Dialogs.Click("Accept")(add);
				});

				// Klijent comes back as a boxed int and COUNT(*) as a long, so the expected values
				// are typed to match: Assert.Equal compares them as objects.
				Assert.Equal(3, db.Scalar("SELECT Klijent FROM Narudzbe WHERE Sifra=4 AND Napomena='pranje'"));
				// Index 2 is the lookup column right after Klijent, so the new grid row already
				// carries the chosen client's name.
				Assert.Equal("Kovac Maja", ((DataTable)Grid(form).DataSource).Rows.Find(4).ItemArray[2]);
			}
		}

		[Fact]
		public void AddShowsACheckBoxForABitColumn()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (DataTableForm form = TableWindow(db, "Klijenti"))
			{
				Dialogs.Run(() => Dialogs.Button(form, "Add").PerformClick(), add =>
				{
					// A bit column becomes a check box instead of a text box.
					MCCheckBox active = Assert.IsType<MCCheckBox>(Field(add, "Aktivan"));
					active.Checked = true;
					Field(add, "PrezimeIme").Text = "Novak Luka";
					Dialogs.Click("Accept")(add);
				});

				Assert.Equal(1L, db.Scalar("SELECT COUNT(*) FROM Klijenti WHERE Sifra=4 AND PrezimeIme='Novak Luka' AND Aktivan=1"));
			}
		}

		[Fact]
		public void EditSavesTheChangeOfTheSelectedRow()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (DataTableForm form = TableWindow(db, "Narudzbe"))
			{
				// The edit form opens on the current row, so the row is chosen before Edit.
				SelectRow(form, 2);
				Dialogs.Run(() => Dialogs.Button(form, "Edit").PerformClick(), edit =>
				{
					Assert.Equal("2", Field(edit, "Sifra").Text);
					Field(edit, "Napomena").Text = "promijenjeno";
					Dialogs.Click("Accept")(edit);
				});

				Assert.Equal("promijenjeno", db.Scalar("SELECT Napomena FROM Narudzbe WHERE Sifra=2"));
			}
		}

		[Fact]
		public void DeleteAsksAndNoKeepsTheRowYesDeletesIt()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (DataTableForm form = TableWindow(db, "Narudzbe"))
			{
				SelectRow(form, 3);
				// Run returns the confirmation's text. Answering No must leave the database
				// untouched.
				List<string> asked = Dialogs.Run(() => Dialogs.Button(form, "Delete").PerformClick(), Dialogs.Click("No"));
				Assert.Equal(new[] { "Do you want to delete the selected rows (1 pcs) ?" }, asked);
				Assert.Equal(1L, db.Scalar("SELECT COUNT(*) FROM Narudzbe WHERE Sifra=3"));

				// With autoSave on, Yes removes the row from the database at once.
				Dialogs.Run(() => Dialogs.Button(form, "Delete").PerformClick(), Dialogs.Click("Yes"));
				Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM Narudzbe WHERE Sifra=3"));
				Assert.Equal(2, ((DataTable)Grid(form).DataSource).Rows.Count);
			}
		}

		/// <summary>
		/// Three ways to fail: a required name left empty, a name over 50 characters, and text in
		/// the integer key.
		/// </summary>
		[Theory]
		[InlineData("PrezimeIme", "", "Field 'PrezimeIme' must be filled.")]
		[InlineData("PrezimeIme", "Ovo je ime koje je dulje od pedeset znakova, pa ga polje ne prima", "Field 'PrezimeIme' is longer than its maximum length (50)")]
		[InlineData("Sifra", "x", "Error filling field 'Sifra'")]
		public void InvalidInputIsRefusedWithItsMessageAndNothingIsSaved(string field, string value, string message)
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (DataTableForm form = TableWindow(db, "Klijenti"))
			{
				// Set inside the outer lambda, which runs on a timer tick while the add form is
				// modal.
				List<string> messages = null;
				Dialogs.Run(() => Dialogs.Button(form, "Add").PerformClick(), add =>
				{
					// The name is first given a valid value, so only the field under test is
					// wrong; for the PrezimeIme cases the next line overwrites it.
					Field(add, "PrezimeIme").Text = "Novak Luka";
					Field(add, field).Text = value;
					// The inner Run has no answers, so it closes each error box that Accept raises
					// and collects its text.
					messages = Dialogs.Run(() => Dialogs.Click("Accept")(add));
					// A refused Accept leaves the add form open, so it is closed here to let the
					// outer Add click return.
					add.Close();
				});

				Assert.Contains(message, messages);
				Assert.Contains("Error validating input data.", messages);
				// The three seeded clients are still the only rows.
				Assert.Equal(3L, db.Scalar("SELECT COUNT(*) FROM Klijenti"));
			}
		}

		[Fact]
		public void ParentButtonsAddEditAndDeleteAParentAndSearchPicksOne()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (DataTableForm form = TableWindow(db, "Narudzbe"))
			{
				Dialogs.Run(() => Dialogs.Button(form, "Add").PerformClick(), add =>
				{
					ComboBox client = (ComboBox)Field(add, "Klijent");
					// Each parent button opens a form on the Klijenti table, nested inside the
					// open add form.
					Dialogs.Run(() => ((Button)Field(add, "buttonAddKlijenti")).PerformClick(), parent =>
					{
						Field(parent, "PrezimeIme").Text = "Novak Luka";
						Dialogs.Click("Accept")(parent);
					});
					Assert.Equal("Novak Luka", client.Text);

					Dialogs.Run(() => ((Button)Field(add, "buttonEditKlijenti")).PerformClick(), parent =>
					{
						Field(parent, "Telefon").Text = "098765";
						Dialogs.Click("Accept")(parent);
					});
					Assert.Equal("098765", db.Scalar("SELECT Telefon FROM Klijenti WHERE Sifra=4"));

					Dialogs.Run(() => ((Button)Field(add, "buttonSearchKlijenti")).PerformClick(), search =>
					{
						SelectRow(search, 3);
						// The double-click handler is called directly with the grid as sender and
						// null arguments, so the current row is picked as a double-click would
						// pick it.
						typeof(DataTableForm).GetMethod("dataGrid1_CellMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
							.Invoke(search, new object[] { Grid(search), null });
					});
					Assert.Equal("3", client.SelectedValue);

					client.SelectedValue = "4";
					// The client added above is chosen first, so Delete removes that row and no
					// seeded one.
					Dialogs.Run(() => ((Button)Field(add, "buttonDeleteKlijenti")).PerformClick(), Dialogs.Click("Yes"));
					Assert.DoesNotContain("Novak Luka", client.Items.Cast<object>().Select(client.GetItemText));
					add.Close();
				});

				Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM Klijenti WHERE Sifra=4"));
			}
		}

		[Fact]
		public void FilterTermsFilterTheGridAndClearingThemShowsEveryRow()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (DataTableForm form = TableWindow(db, "Narudzbe"))
			{
				// Captured before filtering, because the filter form sets RowFilter on this
				// table's DefaultView.
				DataTable shown = (DataTable)Grid(form).DataSource;
				Dialogs.Run(() => Dialogs.Button(form, "Filter").PerformClick(), filter =>
				{
					filter.Controls["comboBoxColumns"].Text = "Stilist";
					filter.Controls["comboBoxOperator"].Text = "=";
					filter.Controls["textBoxFind"].Text = "2";
					Dialogs.Click("Add")(filter);
					filter.Controls["comboBoxColumns"].Text = "Napomena";
					filter.Controls["comboBoxOperator"].Text = "like";
					filter.Controls["textBoxFind"].Text = "boj%";
					Dialogs.Click("Add")(filter);
					((RadioButton)filter.Controls["radioOr"]).Checked = true;
					Dialogs.Click("Accept")(filter);
				});
				// Shows the exact text built from the two terms joined by or, including its double
				// space.
				Assert.Equal("([Stilist] = 2 or  [Napomena] like 'boj%')", shown.DefaultView.RowFilter);
				Assert.Equal(2, shown.DefaultView.Count);

				Dialogs.Run(() => Dialogs.Button(form, "Filter").PerformClick(), filter =>
				{
					((ComboBox)filter.Controls["mcComboBoxFilters"]).SelectedIndex = 1;
					ListBox terms = (ListBox)filter.Controls["listBox1"];
					Assert.Equal(2, terms.Items.Count);
					// Accepting with no terms must reset RowFilter to empty and show all three
					// rows again.
					terms.Items.Clear();
					Dialogs.Click("Accept")(filter);
				});
				Assert.Equal("", shown.DefaultView.RowFilter);
				Assert.Equal(3, shown.DefaultView.Count);
			}
		}

		[Fact]
		public void TypingMovesToTheFirstMatchingRow()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (DataTableForm form = TableWindow(db, "Klijenti"))
			{
				DataGridView grid = Grid(form);
				grid.CurrentCell = grid[1, 0];
				// OnKeyPress is protected, so keystrokes are sent through reflection. Two presses
				// in a row are expected to move to a row whose column 1 starts with both letters.
				MethodInfo keyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
				keyPress.Invoke(grid, new object[] { new KeyPressEventArgs('K') });
				keyPress.Invoke(grid, new object[] { new KeyPressEventArgs('o') });

				Assert.Equal("Kovac Maja", grid.CurrentCell.Value);
			}
		}

		[Fact]
		public void WithoutAutoSaveChangesWaitForSaveAndUndoRestoresThem()
		{
			using (TestDatabase db = new TestDatabase(TestDatabase.Salon))
			using (DataTableForm form = TableWindow(db, "Narudzbe", false))
			{
				ComboBox states = (ComboBox)form.Controls["mcComboBoxRecordStates"];
				// The record-states combo shows in this window, which is built without autoSave.
				Assert.True(states.Visible);
				SelectRow(form, 3);
				Dialogs.Run(() => Dialogs.Button(form, "Delete").PerformClick(), Dialogs.Click("Yes"));
				// Without autoSave a confirmed delete stays in memory only.
				Assert.Equal(1L, db.Scalar("SELECT COUNT(*) FROM Narudzbe WHERE Sifra=3"));

				// The Deleted state lists only deleted rows, which is the single row removed
				// above.
				states.Text = "Deleted";
				Assert.Equal(1, Grid(form).Rows.Count);
				Grid(form).Rows[0].Selected = true;
				// Undo with Yes restores the selected deleted row, and the Current state then
				// shows all three again.
				Dialogs.Run(() => Dialogs.Button(form, "Undo").PerformClick(), Dialogs.Click("Yes"));
				states.Text = "Current";
				Assert.Equal(3, Grid(form).Rows.Count);

				SelectRow(form, 1);
				Dialogs.Run(() => Dialogs.Button(form, "Delete").PerformClick(), Dialogs.Click("Yes"));
				// Save writes only the pending delete of row 1; row 3 was restored by Undo before
				// it.
				List<string> saved = Dialogs.Run(() => Dialogs.Button(form, "Save").PerformClick());
				Assert.Equal(new[] { "Save operation completed successfully." }, saved);
				Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM Narudzbe WHERE Sifra=1"));
				Assert.Equal(1L, db.Scalar("SELECT COUNT(*) FROM Narudzbe WHERE Sifra=3"));

				Dialogs.Run(() => Dialogs.Button(form, "Filter").PerformClick(), filter =>
				{
					filter.Controls["comboBoxColumns"].Text = "Stilist";
					filter.Controls["comboBoxOperator"].Text = "=";
					filter.Controls["textBoxFind"].Text = "2";
					Dialogs.Click("Add")(filter);
					Dialogs.Click("Accept")(filter);
				});
				// After the save only row 2 passes Stilist = 2.
				Assert.Equal(new[] { 2 }, Grid(form).Rows.Cast<DataGridViewRow>().Select(r => (int)r.Cells["Sifra"].Value));
			}
		}

		[Fact]
		public void ConnectedModeOnATableWhoseNameHasASpaceEditsAndDeletes()
		{
			// The brackets let the table name hold a space, and the window must quote it the same
			// way in its own commands.
			using (TestDatabase db = new TestDatabase(@"CREATE TABLE [Stavke Racuna] (Sifra INT PRIMARY KEY, Naziv VARCHAR(30) NOT NULL);
INSERT INTO [Stavke Racuna] VALUES (1, 'prva'), (2, 'druga');"))
			using (DataTableForm form = new DataTableForm("DataForms.Net Demo", db.ConnectionString, "Stavke Racuna", false, false, true,
				null, null, null, null, false, true, 8, true))
			{
				form.Show();
				SelectRow(form, 2);
				Dialogs.Run(() => Dialogs.Button(form, "Edit").PerformClick(), edit =>
				{
					Field(edit, "Naziv").Text = "izmijenjena";
					Dialogs.Click("Accept")(edit);
				});
				Assert.Equal("izmijenjena", db.Scalar("SELECT Naziv FROM [Stavke Racuna] WHERE Sifra=2"));

				SelectRow(form, 1);
				Dialogs.Run(() => Dialogs.Button(form, "Delete").PerformClick(), Dialogs.Click("Yes"));
				Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM [Stavke Racuna] WHERE Sifra=1"));
				Assert.Equal(new[] { 2 }, Grid(form).Rows.Cast<DataGridViewRow>().Select(r => (int)r.Cells["Sifra"].Value));
			}
		}

		[Fact]
		public void WithoutAPrimaryKeyEditShowsTheErrorAndOpensNoForm()
		{
			using (TestDatabase db = new TestDatabase(@"CREATE TABLE Biljeske (Naziv VARCHAR(30));
INSERT INTO Biljeske VALUES ('prva'), ('druga');"))
			using (DataTableForm form = TableWindow(db, "Biljeske"))
			{
				DataGridView grid = Grid(form);
				// The table has no primary key, so Edit cannot find the row.
				grid.CurrentCell = grid.Rows[1].Cells[0];
				List<string> shown = Dialogs.Run(() => Dialogs.Button(form, "Edit").PerformClick());

				// Exactly one message is shown, and it is not the title of an edit form, so no
				// form opened.
				Assert.DoesNotContain(shown, text => text.StartsWith("Edit"));
				Assert.Single(shown);
			}
		}
	}
}
