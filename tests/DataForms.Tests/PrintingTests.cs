/*
 * Renders the two grid printers into preview pages, and prints through the print dialog to a file
 * that the test then reads. Each printer test loads sixty-three Narudzbe rows so that the output
 * needs more than one page. It then reads back the column total and the header text that the
 * printer leaves behind. Render swaps in a PreviewPrintController, so the caller's PrintDocument
 * renders into memory rather than to a device.
 */
extern alias sysdata;
using System;
using System.Data.OleDb;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using sysdata::System.Data;
using SolraVik.Printing;
using Xunit;

namespace DataForms.Tests
{
	/// <summary>
	/// The two printers, rendering pages through a caller-owned PrintDocument into preview pages, and
	/// printing to the printer stand-in (stubs/printer.sh, started by stubs/env.sh).
	/// </summary>
	public class PrintingTests
	{
		/// <summary>The shop's orders (one without a date) and sixty more, enough for two pages.</summary>
		private static TestDatabase ManyOrders()
		{
			TestDatabase db = new TestDatabase(TestDatabase.Shop);
			// Broj runs from 10 to 69, clear of the existing composite keys (1,1) and (1,2), and
			// each row adds 1 to Iznos.
			for (int i = 10; i < 70; i++)
			{
				db.Execute("INSERT INTO Narudzbe VALUES (1, " + i + ", 'stavka', '2026-03-01T00:00:00', 1)");
			}
			return db;
		}

		private static int Render(PrintDocument document)
		{
			PreviewPrintController preview = new PreviewPrintController();
			document.PrintController = preview;
			// No dialog may appear while printing, and the page count is the number of preview
			// pages collected.
			Assert.Empty(Dialogs.Run(document.Print));
			return preview.GetPreviewPageInfo().Length;
		}

		[Fact]
		public void DataGridViewPrinterPrintsEveryRowOnPagesWithTheNoticeAndTheTotal()
		{
			using (TestDatabase db = ManyOrders())
			using (Form form = DataTableFormTests.TableWindow(db, "Narudzbe"))
			{
				DataGridView grid = DataTableFormTests.Grid(form);
				DataTable table = (DataTable)grid.DataSource;
				grid.CurrentCell = grid["Opis", 0];
				PrintDocument document = new PrintDocument();
				DataGridViewPrinter printer = new DataGridViewPrinter(grid, document, table, "Narudzbe", "", true);

				Assert.True(Render(document) > 1);
				// The printer leaves the column sum in ExtendedProperties: 12.50 + 7.25 + 3 from
				// the shop rows plus sixty rows of 1 gives 82.75.
				Assert.Equal(82.75m, table.Columns["Iznos"].ExtendedProperties["SUM"]);
				Assert.EndsWith("DataGridViewPrinter.Net Free Edition (c) SolraVik www.vendor.example/net", Dialogs.Field<string>(printer, "stringHeader1Text"));
			}
		}

		[Fact]
		public void DataGridPrinterPrintsAGridWithoutTableStyle()
		{
			using (TestDatabase db = ManyOrders())
			using (Form form = new Form())
			{
				DataTable table = new DataTable("Narudzbe");
				// FillSchema after Fill adds the key and column schema, which Fill alone leaves
				// out.
				OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT * FROM Narudzbe", new OleDbConnection(db.ConnectionString));
				adapter.Fill(table);
				adapter.FillSchema(table, SchemaType.Source);
				DataGrid grid = new DataGrid();
				grid.DataSource = table;
				form.Controls.Add(grid);
				form.Show();
				// Column 2 is Opis, the same cell that the other printer test makes current.
				grid.CurrentCell = new DataGridCell(0, 2);
				PrintDocument document = new PrintDocument();
				DataGridPrinter printer = new DataGridPrinter(grid, document, table, "Narudzbe", "", true);

				Assert.True(Render(document) > 1);
				Assert.Equal(82.75m, table.Columns["Iznos"].ExtendedProperties["SUM"]);
				Assert.EndsWith("DataGridPrinter.Net Free Edition (c) SolraVik www.solravik.example/net", Dialogs.Field<string>(printer, "stringHeader1Text"));
			}
		}

		[Fact]
		public void PrintGoesThroughThePrintDialogToThePrinter()
		{
			string printout = Path.Combine(Path.GetDirectoryName(Environment.GetEnvironmentVariable("CUPS_SERVER")), "out", "printout.prn");
			// A printout left from an earlier run would satisfy the wait below, so it is removed
			// first.
			File.Delete(printout);
			using (TestDatabase db = new TestDatabase(TestDatabase.Shop))
			using (Form form = DataTableFormTests.TableWindow(db, "Narudzbe"))
			{
				DataGridView grid = DataTableFormTests.Grid(form);
				DataGridViewPrinter printer = new DataGridViewPrinter(grid, (DataTable)grid.DataSource, "Narudzbe", "", true);

				Assert.Equal(new[] { "Print" }, Dialogs.Run(() => printer.PrintDataGridView(), Dialogs.Click("OK")));

				// The job reaches the file asynchronously, so the loop polls up to 100 times at
				// 100 ms, about ten seconds, until the file exists and is non-empty.
				for (int i = 0; i < 100 && (!File.Exists(printout) || new FileInfo(printout).Length == 0); i++)
				{
					Thread.Sleep(100);
				}
				// A PostScript job starts with %!PS.
				Assert.StartsWith("%!PS", File.ReadAllText(printout));
			}
		}
	}
}
