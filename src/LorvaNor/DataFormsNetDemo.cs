/*
 * An MDI shell for browsing a database: menus point the shared Settings at an MDB file or, through
 * LorvaNorUtility.LogIn, at a server database, and later menus open child windows that read
 * Settings.getConnectionString() when they are created. A table can be picked in a modal
 * IzborOsnovniPodaci dialog, which lists the database's tables and opens a DataTableForm child.
 * Another menu loads every table into a master-detail window, and a hidden test menu runs a
 * generated pivot query. The ConfigMode menu check is read as each child is built and passed to
 * it, and InputDialogs holds static values that a login form sets while it is shown.
 */
namespace LorvaNor
{
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

using SolraVik.Forms.Documents;
using SolraVik.Forms.DataForms;
using SolraVik.DBUtilities;
using AboutBox = SolraVik.Forms.AboutBox;

/// <summary>
/// Main MDI container; every child form it opens is sized to its client area less 4 pixels in each
/// direction and placed at the origin.
/// </summary>
public class DataFormsDemo : System.Windows.Forms.Form
{
	#region Components

    private System.Windows.Forms.MainMenu mainMenu1;
	private System.Windows.Forms.MenuItem menuExit;
	private System.Windows.Forms.MenuItem menuSelectTable;
    private System.Windows.Forms.MenuItem menuAbout;
	private System.Windows.Forms.MenuItem menuArrange;
	private System.Windows.Forms.MenuItem menuTileHorizontally;
    private System.Windows.Forms.MenuItem menuTileVertically;
    private System.Windows.Forms.MenuItem menuDatabaseSeparator;
	private System.Windows.Forms.MenuItem menuBazeOtvori;
	private System.Windows.Forms.MenuItem menuBaze;
	private System.Windows.Forms.MenuItem menuOsnovniPodaci;
	private System.Windows.Forms.MenuItem menuProzori;
	private System.Windows.Forms.MenuItem menuPomoc;
	private System.Windows.Forms.MenuItem menuZatvori;
	private System.Windows.Forms.MenuItem menuHelpSeparator;
    private System.Windows.Forms.MenuItem menuConfigMode;
    private System.Windows.Forms.MenuItem menuWholeDatabase;
    private System.Windows.Forms.MenuItem menuOpenSQL;
    private System.Windows.Forms.MenuItem menuTest;
	
    /// <summary>
    /// Stays null unless the designer adds components; Dispose checks for that before disposing it.
    /// </summary>
    private System.ComponentModel.Container components = null;
	#endregion

    private string appKorisnickoIme = "";


	public DataFormsDemo()
	{
        try
        {
            InitializeComponent();
		}
		catch (Exception exc)
        {
            // A failure while building the menus is reported, not rethrown, so the window may
            // still open with its menu incomplete.
            MessageBox.Show(exc.Message.ToString());
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
	}

	#region Dispose
	
    /// <summary>
    /// Standard dispose pattern: managed components are released only when called from Dispose(),
    /// not from the finalizer.
    /// </summary>
    protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}
	#endregion
	
    #region Windows Form Designer generated code
	
    /// <summary>
    /// Menu Index values fix the order within each parent menu, and the Window menu has MdiList set
    /// so open child windows are listed under it; Closing is wired to the exit confirmation.
    /// </summary>
    private void InitializeComponent()
	{
		System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DataFormsDemo));
		this.mainMenu1 = new System.Windows.Forms.MainMenu();
		this.menuBaze = new System.Windows.Forms.MenuItem();
		this.menuBazeOtvori = new System.Windows.Forms.MenuItem();
		this.menuOpenSQL = new System.Windows.Forms.MenuItem();
		this.menuZatvori = new System.Windows.Forms.MenuItem();
		this.menuDatabaseSeparator = new System.Windows.Forms.MenuItem();
		this.menuExit = new System.Windows.Forms.MenuItem();
		this.menuOsnovniPodaci = new System.Windows.Forms.MenuItem();
		this.menuSelectTable = new System.Windows.Forms.MenuItem();
		this.menuWholeDatabase = new System.Windows.Forms.MenuItem();
		this.menuTest = new System.Windows.Forms.MenuItem();
		this.menuProzori = new System.Windows.Forms.MenuItem();
		this.menuArrange = new System.Windows.Forms.MenuItem();
		this.menuTileHorizontally = new System.Windows.Forms.MenuItem();
		this.menuTileVertically = new System.Windows.Forms.MenuItem();
		this.menuPomoc = new System.Windows.Forms.MenuItem();
		this.menuConfigMode = new System.Windows.Forms.MenuItem();
		this.menuHelpSeparator = new System.Windows.Forms.MenuItem();
		this.menuAbout = new System.Windows.Forms.MenuItem();
		// 
		// mainMenu1
		// 
		this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				  this.menuBaze,
																				  this.menuOsnovniPodaci,
																				  this.menuProzori,
																				  this.menuPomoc});
		// 
		// menuBaze
		// 
		this.menuBaze.Index = 0;
		this.menuBaze.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				 this.menuBazeOtvori,
																				 this.menuOpenSQL,
																				 this.menuZatvori,
																				 this.menuDatabaseSeparator,
																				 this.menuExit});
		this.menuBaze.Text = "&Database";
		// 
		// menuBazeOtvori
		// 
		this.menuBazeOtvori.Index = 0;
		this.menuBazeOtvori.Text = "Open &MDB";
		this.menuBazeOtvori.Click += new System.EventHandler(this.menuBazeOtvori_Click);
		// 
		// menuOpenSQL
		// 
		this.menuOpenSQL.Index = 1;
		this.menuOpenSQL.Text = "Open &SQL";
		this.menuOpenSQL.Click += new System.EventHandler(this.menuOpenSQL_Click);
		// 
		// menuZatvori
		// 
		this.menuZatvori.Index = 2;
		this.menuZatvori.Text = "&Close";
		this.menuZatvori.Click += new System.EventHandler(this.menuZatvori_Click);
		// 
		// menuDatabaseSeparator
		// 
		this.menuDatabaseSeparator.Index = 3;
		this.menuDatabaseSeparator.Text = "-";
		// 
		// menuExit
		// 
		this.menuExit.Index = 4;
		this.menuExit.Text = "&Exit";
		this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
		// 
		// menuOsnovniPodaci
		// 
		this.menuOsnovniPodaci.Index = 1;
		this.menuOsnovniPodaci.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.menuSelectTable,
																						   this.menuWholeDatabase,
																						   this.menuTest});
		this.menuOsnovniPodaci.Text = "&Tables";
		// 
		// menuSelectTable
		// 
		this.menuSelectTable.Index = 0;
		this.menuSelectTable.Text = "&Select table";
		this.menuSelectTable.Click += new System.EventHandler(this.menuSelectTable_Click);
		// 
		// menuWholeDatabase
		// 
		this.menuWholeDatabase.Index = 1;
		this.menuWholeDatabase.Text = "Whole database";
		this.menuWholeDatabase.Click += new System.EventHandler(this.menuWholeDatabase_Click);
		// 
		// menuTest
		// 
		this.menuTest.Index = 2;
		this.menuTest.Text = "test";
		this.menuTest.Visible = false;
		this.menuTest.Click += new System.EventHandler(this.menuTest_Click);
		// 
		// menuProzori
		// 
		this.menuProzori.Index = 2;
		this.menuProzori.MdiList = true;
		this.menuProzori.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuArrange,
																					 this.menuTileHorizontally,
																					 this.menuTileVertically});
		this.menuProzori.Text = "&Window";
		// 
		// menuArrange
		// 
		this.menuArrange.Index = 0;
		this.menuArrange.Text = "Arrange";
		this.menuArrange.Click += new System.EventHandler(this.menuArrange_Click);
		// 
		// menuTileHorizontally
		// 
		this.menuTileHorizontally.Index = 1;
		this.menuTileHorizontally.Text = "Tile horizontally";
		this.menuTileHorizontally.Click += new System.EventHandler(this.menuTileHorizontally_Click);
		// 
		// menuTileVertically
		// 
		this.menuTileVertically.Index = 2;
		this.menuTileVertically.Text = "Tile vertically";
		this.menuTileVertically.Click += new System.EventHandler(this.menuTileVertically_Click);
		// 
		// menuPomoc
		// 
		this.menuPomoc.Index = 3;
		this.menuPomoc.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				  this.menuConfigMode,
																				  this.menuHelpSeparator,
																				  this.menuAbout});
		this.menuPomoc.Text = "&Help";
		// 
		// menuConfigMode
		// 
		this.menuConfigMode.Index = 0;
		this.menuConfigMode.Text = "ConfigMode";
		this.menuConfigMode.Click += new System.EventHandler(this.menuConfigMode_Click);
		// 
		// menuHelpSeparator
		// 
		this.menuHelpSeparator.Index = 1;
		this.menuHelpSeparator.Text = "-";
		// 
		// menuAbout
		// 
		this.menuAbout.Index = 2;
		this.menuAbout.Text = "About";
		this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
		// 
		// DataFormsDemo
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.ClientSize = new System.Drawing.Size(616, 169);
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.IsMdiContainer = true;
		this.Menu = this.mainMenu1;
		this.Name = "DataFormsDemo";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "DataForms.Net Demo";
		this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
		this.Closing += new System.ComponentModel.CancelEventHandler(this.LorvaNor_Closing);

	}
	#endregion

	#region Main

	/// <summary>
	/// Windows Forms and its common dialogs such as OpenFileDialog need a single-threaded apartment
	/// on the UI thread.
	/// </summary>
	[STAThread]
	
    static void Main() 
	{
		Application.Run(new DataFormsDemo());
	}
	#endregion

	private void menuSelectTable_Click(object sender, System.EventArgs e)
	{
		try
		{
			// The dialog's constructor opens a connection and reads the table list, so the wait
			// cursor covers that work; it is reset before ShowDialog so the modal dialog shows the
			// normal cursor.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            Form formIzborOsnovniPodaci = new IzborOsnovniPodaci(this, menuConfigMode.Checked);
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            // Modal: this call returns only after the dialog closes, including when its Select
            // button has already opened a child table window.
            formIzborOsnovniPodaci.ShowDialog();

		} 
		catch(Exception exc)
        {
            MessageBox.Show(exc.Message.ToString());
            // Any step may throw after the wait cursor was set, so each handler's catch shows the
            // message and restores the default cursor.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
	}

	private void menuExit_Click(object sender, System.EventArgs e)
	{
        try
        {
            Application.Exit();
        }
        catch(Exception exc)
        {
            MessageBox.Show(exc.Message.ToString());
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
	}

	private void menuArrange_Click(object sender, System.EventArgs e)
	{
        try
        {
            // Cascade layout of the open MDI children.
            this.LayoutMdi(MdiLayout.Cascade);
        }
        catch(Exception exc)
        {
            MessageBox.Show(exc.Message.ToString());
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
	}

	private void menuTileHorizontally_Click(object sender, System.EventArgs e)
	{
        try
        {
            this.LayoutMdi(MdiLayout.TileHorizontal);
        }
        catch(Exception exc)
        {
            MessageBox.Show(exc.Message.ToString());
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
	}

	private void menuTileVertically_Click(object sender, System.EventArgs e)
	{
        try
        {
            this.LayoutMdi(MdiLayout.TileVertical);
        }
        catch(Exception exc)
        {
            MessageBox.Show(exc.Message.ToString());
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
	}
	// Open Database
	private void menuBazeOtvori_Click(object sender, System.EventArgs e)
	{
        try
        {
            OpenFileDialog openDialog = new OpenFileDialog();

            openDialog.InitialDirectory = Application.StartupPath;
            // Filter entries come in description|pattern pairs, here two: MDB files and all files.
            openDialog.Filter = "mdb datoteke (*.mdb)|*.mdb|Sve datoteke (*.*)|*.*";

            // On Cancel nothing changes, so the current database and title stay as they were.
            if (DialogResult.OK == openDialog.ShowDialog(this))
            { 
                Settings.setDatabasePath(openDialog.FileName); 
                Settings.setMDBConnectionString();
                // The title reads the path back from Settings rather than from the dialog.
                this.Text="DataForms.Net Demo - database: " + Settings.getDatabasePath();
            }
        }
        catch(Exception exc)
        {
            MessageBox.Show(exc.Message.ToString());
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
    }

	// Close Database
	private void menuZatvori_Click(object sender, System.EventArgs e)
	{
        try
        {
            // All four settings are blanked first and only then are both connection strings
            // rebuilt, so neither keeps the previous server or file.
            Settings.setServerName("");
            Settings.setUserId("");
            Settings.setPassword("");
            Settings.setDatabasePath("");
            this.Text = "DataForms.Net Demo";
            appKorisnickoIme = "";
            Settings.setMDBConnectionString();
            Settings.setSQLConnectionString();
		} 
		catch(Exception exc)
        {
            MessageBox.Show(exc.Message.ToString());
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
	}

	/// <summary>
	/// Builds a summary of goods receipts with a value per receipt and shows it in a
	/// DocumentsViewer child.
	/// </summary>
	private void menuPrimke_Click(object sender, System.EventArgs e)
	{
        try
        {
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			OleDbConnection oleDbConnection = new OleDbConnection(Settings.getConnectionString());
			oleDbConnection.Open();

			OleDbDataAdapter oleDbDataAdapter = new OleDbDataAdapter("SELECT * FROM StavkePrimki", oleDbConnection);

			DataTable dataTableStavkePrimki = new DataTable("StavkePrimki");
			// SchemaType.Source with no Fill loads only the column definitions of StavkePrimki,
			// enough to test which price columns exist.
			oleDbDataAdapter.FillSchema(dataTableStavkePrimki, SchemaType.Source);

			// With both columns present each line counts as quantity times the invoice price less
			// its percent discount, e.g. Kolicina 2, FakturnaCijena 100, RabatPosto 10 gives
			// 2*(100*(1-10/100)) = 180; otherwise Kolicina*NabavnaCijena is summed. The LEFT JOIN
			// keeps receipts with no lines, whose sum is then null, while the INNER JOIN drops
			// receipts whose supplier code has no Partneri row.
			if (dataTableStavkePrimki.Columns.Contains("FakturnaCijena") & dataTableStavkePrimki.Columns.Contains("RabatPosto"))
			{
				oleDbDataAdapter = new OleDbDataAdapter(
					"SELECT Primke.Broj, Primke.Datum, Primke.Dobavljac, Partneri.Naziv AS DobavljacNaziv, Primke.Opis, SUM(Kolicina*(FakturnaCijena*(1-RabatPosto/100))) AS NabavnaVrijednost  FROM (Primke INNER JOIN Partneri  ON Primke.Dobavljac=Partneri.Sifra)  LEFT JOIN StavkePrimki  ON Primke.Broj=StavkePrimki.Broj  GROUP BY Primke.Broj, Primke.Datum, Primke.Dobavljac, Partneri.Naziv, Primke.Opis",
					oleDbConnection);
			}
			else
			{
				oleDbDataAdapter = new OleDbDataAdapter(
					"SELECT Primke.Broj, Primke.Datum, Primke.Dobavljac, Partneri.Naziv AS DobavljacNaziv, Primke.Opis, SUM(Kolicina*NabavnaCijena) AS NabavnaVrijednost  FROM (Primke INNER JOIN Partneri  ON Primke.Dobavljac=Partneri.Sifra)  LEFT JOIN StavkePrimki  ON Primke.Broj=StavkePrimki.Broj  GROUP BY Primke.Broj, Primke.Datum, Primke.Dobavljac, Partneri.Naziv, Primke.Opis",
					oleDbConnection);
			}

			DataTable dataTablePrimke = new DataTable("Primke");
			oleDbDataAdapter.Fill(dataTablePrimke);
			oleDbDataAdapter.FillSchema(dataTablePrimke, SchemaType.Source);

			// Rows are grouped by Primke.Broj, so Broj is set as the table's key.
			DataColumn[] arrayDataColumnPrimaryKey = new DataColumn[1];
			arrayDataColumnPrimaryKey[0] = dataTablePrimke.Columns["Broj"];
			dataTablePrimke.PrimaryKey = arrayDataColumnPrimaryKey;

            // The type "LorvaNor.LorvaNorUtility" and the methods "OtvaranjePrimke" and
            // "BrisanjePrimke" are passed by name as strings, so renaming them is not caught by
            // the compiler and only shows up when the viewer uses them.
            System.Windows.Forms.Form formDocumentsViewer = new DocumentsViewer(
                LorvaNorUtility.GetPodaciFirme(),
                dataTablePrimke,
                Application.ExecutablePath,
                "LorvaNor.LorvaNorUtility",
                "OtvaranjePrimke",
                "BrisanjePrimke",
                true, true, true, 
                menuConfigMode.Checked, true, 
                LorvaNorUtility.GetGridFontSize());

            formDocumentsViewer.MdiParent = this;
            formDocumentsViewer.Location = new System.Drawing.Point(0, 0);
            formDocumentsViewer.Width = this.ClientSize.Width - 4;
            formDocumentsViewer.Height = this.ClientSize.Height - 4;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            formDocumentsViewer.Show();
        }
        catch(Exception exc)
        {
            MessageBox.Show(exc.Message.ToString());
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
	}

	#region Open Database
	/// <summary>
	/// Settings are reset to null (not the empty strings Close uses) before LogIn runs, so a failed
	/// or abandoned login leaves no earlier connection details behind.
	/// </summary>
	private void menuOpenSQL_Click(object sender, System.EventArgs e)
	{
		try
		{
			Settings.setServerName(null);
			Settings.setUserId(null);
			Settings.setPassword(null);
			Settings.setDatabasePath(null);

			this.Text = "DataForms.Net Demo";
			appKorisnickoIme = null;

            LorvaNorUtility.LogIn();

            // Runs only if LogIn returned without throwing, and shows whatever server and database
            // Settings then holds.
            this.Text = "DataForms.Net Demo - server: " + Settings.getServerName() + ", database: " + Settings.getDatabasePath();
		}
		catch (Exception exc)
		{
			MessageBox.Show(exc.Message.ToString());
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}
	}
	#endregion

	/// <summary>
	/// Toggles the check; child forms receive the value when they are created, so windows already
	/// open keep the mode they were opened with.
	/// </summary>
	private void menuConfigMode_Click(object sender, System.EventArgs e)
	{
		if (!this.menuConfigMode.Checked)
		{
			this.menuConfigMode.Checked = true;
		}
		else
		{
			this.menuConfigMode.Checked = false;
		}
	}


	#region Informacije o programu (znakovlje)


	private void menuAbout_Click(object sender, System.EventArgs e)
	{
		try
		{
            System.Windows.Forms.Form formAbout = new AboutBox.frmAbout();

            // Controls[3] is chosen by position in the About form's control collection; if that
            // order changes, a different control gets the text or the index fails and the catch
            // reports it. The text reads as ProductName + ", v. " + ProductVersion.
            formAbout.Controls[3].Text = 
                Application.ProductName + ", v. " + Application.ProductVersion;
            
            formAbout.ShowDialog();

		}
		catch(Exception exc)
		{
			MessageBox.Show(exc.Message.ToString());
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}
	}


	#endregion Informacije o programu (znakovlje)

	private void menuWholeDatabase_Click(object sender, System.EventArgs e)
	{
        try
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            OleDbConnection oleDbConnection = new System.Data.OleDb.OleDbConnection(Settings.getConnectionString());
            OleDbDataAdapter oleDbDataAdapter = new System.Data.OleDb.OleDbDataAdapter();

            oleDbConnection.Open();

            // The restriction array is catalog, schema, table name, table type; only "TABLE" is
            // given, so views and system tables are left out.
            DataTable dataTableTablesList = oleDbConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables,
                new object[] {null, null, null, "TABLE"});
		
            // The connection is only needed for the schema read; the DataSet is filled from the
            // connection string on its own.
            oleDbConnection.Close();
            
            // One slot per schema row, filled in row order; an empty database gives a zero-length
            // array.
            string[] arrayStringTables = new string[dataTableTablesList.Rows.Count];

            int intArrayStringTablesCount = 0;

            foreach (System.Data.DataRow dataRowCurrent in dataTableTablesList.Rows)
            {
                arrayStringTables[intArrayStringTablesCount] = dataRowCurrent["TABLE_NAME"].ToString();
                intArrayStringTablesCount++;
            }

            DataSet dataSetTables = DataSetUtilities.CreateDataSetWithTables(
                arrayStringTables,
                Settings.getConnectionString());

            string stringConnectionString = Settings.getConnectionString();

            System.Windows.Forms.Form formDataSetTables = new SolraVik.Forms.MasterDetail.MasterDetailDataSet(
                this.Text,
                stringConnectionString,
                dataSetTables,
                true, true, true, true, false, null, null,
                menuConfigMode.Checked, true, 
                8, null, null, null, null);

            // Same placement and sizing as the other child windows.
            formDataSetTables.MdiParent = this;
            formDataSetTables.Location = new System.Drawing.Point(0, 0);
            formDataSetTables.Width = this.ClientSize.Width - 4;
            formDataSetTables.Height = this.ClientSize.Height - 4;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            formDataSetTables.Show();
        }
        catch(Exception exc)
        {
            MessageBox.Show(exc.Message.ToString());
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
	}

    /// <summary>
    /// Hidden menu item: loads four fixed tables, builds pivot SQL from their columns with
    /// PivotTable.GetSQLPivot and shows the result.
    /// </summary>
    private void menuTest_Click(object sender, System.EventArgs e)
    {
        try
        {

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // If any of these tables is missing, Tables["..."] returns null and the next column
            // lookup throws, which the catch reports.
            string[] arrayStringKomponenteReport = {"Narudzbe", "Klijenti", "Termini", "Stilisti"};

            DataSet dataSetKomponenteReport = DataSetUtilities.CreateDataSetWithTables(arrayStringKomponenteReport,
                Settings.getConnectionString());

            DataColumn[] arrayDataColumn = new DataColumn[2];

            arrayDataColumn[0] = dataSetKomponenteReport.Tables["Termini"].Columns["Sifra"];
            arrayDataColumn[1] = dataSetKomponenteReport.Tables["Termini"].Columns["VrijemeOdDo"];

            // Stilisti.Sifra, the two Termini columns and Klijenti.PrezimeIme are passed to
            // GetSQLPivot, and the SQL text it returns is run as is below.
            string stringSQL = PivotTable.GetSQLPivot(
                dataSetKomponenteReport,
                dataSetKomponenteReport.Tables["Stilisti"].Columns["Sifra"],
                arrayDataColumn,
                dataSetKomponenteReport.Tables["Klijenti"].Columns["PrezimeIme"]
                );

            #region Dohvat podataka za report
                                        
            OleDbConnection oleDbConnection = new OleDbConnection(
				Settings.getConnectionString()); 
			
            oleDbConnection.Open(); 

            OleDbDataAdapter oleDbDataAdapter = new OleDbDataAdapter(stringSQL, oleDbConnection);

            DataTable dataTablePivot = new DataTable("PIVOT");

            oleDbDataAdapter.Fill(dataTablePivot);

            oleDbConnection.Close();

            #endregion Dohvat podataka za report

            // The type and method name arguments are null here, and 8 is passed where the receipts
            // view passes LorvaNorUtility.GetGridFontSize().
            System.Windows.Forms.Form formTableViewer = new DocumentsViewer(
                "DataForms.Net Demo",
                dataTablePivot,
                null, null, null, null,
                false, false, false, false,
                true, 8);

            formTableViewer.MdiParent = this;
            formTableViewer.Location = new System.Drawing.Point(0, 0);
            formTableViewer.Width = this.ClientSize.Width - 4;
            formTableViewer.Height = this.ClientSize.Height - 4;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            formTableViewer.Show();

        }
        catch(Exception exc)
        {
            MessageBox.Show(exc.Message.ToString());
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
    }

    private void LorvaNor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // Button2 (No) is the default, so pressing Enter keeps the application open.
        if (MessageBox.Show(
            "Do you want to exit ?", 
            "Exit", 
            MessageBoxButtons.YesNo, 
            MessageBoxIcon.Question, 
            MessageBoxDefaultButton.Button2) 
            == DialogResult.No)
        {
            // Cancelling the event stops the main window from closing.
            e.Cancel = true;
            return;
        }
    }
}

/// <summary>
/// Static holders for values a login form reports back while it is shown modally.
/// </summary>
public struct InputDialogs
{
	private static string stringKorisnickoIme; 
	private static string stringZaporka;
	private static int intPrimaryKey;

	/// <summary>
	/// Clears the stored name, shows LogInForm modally and returns whatever SetKorisnickoIme stored
	/// meanwhile, or an empty string if it was never called.
	/// </summary>
	public static string GetKorisnickoIme()
	{
		stringKorisnickoIme = "";

		Form inputDialogForm = new LogInForm();

		inputDialogForm.ShowDialog();

		return stringKorisnickoIme;
	}
	public static void SetKorisnickoIme(string paramKorisnickoIme)
	{
		stringKorisnickoIme = paramKorisnickoIme;
	}

	public static void SetIntPrimaryKey(int paramIntPrimaryKey)
	{
		intPrimaryKey = paramIntPrimaryKey;
	}
}

/// <summary>
/// Modal dialog listing the current database's tables; Select opens the chosen one as a
/// DataTableForm child of the MDI form passed in.
/// </summary>
public class IzborOsnovniPodaci : System.Windows.Forms.Form
{
    protected System.Windows.Forms.Button buttonPrihvati;
    protected System.Windows.Forms.Button buttonOdustani;
    private SolraVik.Controls.MCComboBox mcComboBoxOsnovniPodaci;

    private Form formMDIForm;
    private bool boolConfigMode;


    private System.ComponentModel.Container components = null;
	
    /// <summary>
    /// Opens a connection in the constructor, so Settings must already hold a usable connection
    /// string; if it does not, Open throws to the caller before the dialog is shown.
    /// </summary>
    public IzborOsnovniPodaci(Form paramMDIForm, bool paramConfigMode)
    {
        InitializeComponent();

        this.formMDIForm = paramMDIForm;
        this.boolConfigMode = paramConfigMode;

        #region za ovaj dialog - popunjavanje comboBoxa sa nazivima tabela baze
            
        OleDbConnection oleDbConnection = new OleDbConnection(Settings.getConnectionString()); 
			
        OleDbDataAdapter oleDbDataAdapter = new OleDbDataAdapter();

        oleDbConnection.Open(); 

        #region Dohvat liste svih tabela baze

        // Same table-only schema query as the whole-database menu; the connection closes right
        // after it.
        DataTable dataTableTablesList = oleDbConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables,
            new object[] {null, null, null, "TABLE"});

        oleDbConnection.Close();
        #endregion Dohvat liste svih tabela baze

        // The schema rows are bound as they are, with TABLE_NAME as both the shown text and the
        // value.
        this.mcComboBoxOsnovniPodaci.DataSource = dataTableTablesList;

        this.mcComboBoxOsnovniPodaci.DisplayMember = "TABLE_NAME";
        this.mcComboBoxOsnovniPodaci.ValueMember = "TABLE_NAME";
        #endregion za ovaj dialog - popunjavanje comboBoxa sa nazivima tabela baze
    }

	#region Dispose
	
    protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}
	#endregion
	
    #region Windows Form Designer generated code
	
    private void InitializeComponent()
	{
            this.mcComboBoxOsnovniPodaci = new SolraVik.Controls.MCComboBox();
            this.buttonPrihvati = new System.Windows.Forms.Button();
            this.buttonOdustani = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mcComboBoxOsnovniPodaci
            // 
            this.mcComboBoxOsnovniPodaci.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mcComboBoxOsnovniPodaci.Location = new System.Drawing.Point(16, 16);
            this.mcComboBoxOsnovniPodaci.Name = "mcComboBoxOsnovniPodaci";
            this.mcComboBoxOsnovniPodaci.Size = new System.Drawing.Size(368, 21);
            this.mcComboBoxOsnovniPodaci.TabIndex = 0;
            this.mcComboBoxOsnovniPodaci.Text = "mcComboBoxOsnovniPodaci";
            // 
            // buttonPrihvati
            // 
            this.buttonPrihvati.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPrihvati.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonPrihvati.Location = new System.Drawing.Point(320, 64);
            this.buttonPrihvati.Name = "buttonPrihvati";
            this.buttonPrihvati.Size = new System.Drawing.Size(67, 21);
            this.buttonPrihvati.TabIndex = 1;
            this.buttonPrihvati.Tag = "Select";
            this.buttonPrihvati.Text = "&Select";
            this.buttonPrihvati.Click += new System.EventHandler(this.buttonPrihvati_Click);
            // 
            // buttonOdustani
            // 
            this.buttonOdustani.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOdustani.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonOdustani.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonOdustani.Location = new System.Drawing.Point(240, 64);
            this.buttonOdustani.Name = "buttonOdustani";
            this.buttonOdustani.Size = new System.Drawing.Size(67, 21);
            this.buttonOdustani.TabIndex = 2;
            this.buttonOdustani.Tag = "Cancel";
            this.buttonOdustani.Text = "&Cancel";
            this.buttonOdustani.Click += new System.EventHandler(this.buttonOdustani_Click);
            // 
            // IzborOsnovniPodaci
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonOdustani;
            this.ClientSize = new System.Drawing.Size(400, 104);
            this.Controls.Add(this.buttonOdustani);
            this.Controls.Add(this.buttonPrihvati);
            this.Controls.Add(this.mcComboBoxOsnovniPodaci);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IzborOsnovniPodaci";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Database Table";
            this.ResumeLayout(false);
    }
	#endregion

    /// <summary>
    /// Opens the table whose name is in the combo box text as a DataTableForm under the MDI form
    /// given to the constructor.
    /// </summary>
    private void buttonPrihvati_Click(object sender, System.EventArgs e)
    {
        try
        {
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            string stringConnectionString = Settings.getConnectionString();

            #region kreiranje nove forme DataTableForm

			// Uses the config mode captured when this dialog was created.
			System.Windows.Forms.Form formDataTable = new DataTableForm(
                "DataForms.Net Demo",
                stringConnectionString,
                this.mcComboBoxOsnovniPodaci.Text,
                true, true, true,
                null, null, null, null, 
                boolConfigMode, 
                true, 8, true);

            // Parent and size come from the MDI form given to the constructor, not from this
            // dialog.
            formDataTable.MdiParent = this.formMDIForm;
            formDataTable.Location = new System.Drawing.Point(0, 0);
            formDataTable.Width = this.formMDIForm.ClientSize.Width - 4;
            formDataTable.Height = this.formMDIForm.ClientSize.Height - 4;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            // Closing ends the modal ShowDialog; the new child is parented to the MDI form, not
            // this dialog, so it stays after the dialog is gone.
            this.Close();

            formDataTable.Show();

            #endregion kreiranje nove forme DataTableForm
        } 
		catch(Exception exc)
        {
            MessageBox.Show(exc.Message.ToString());
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
    }
	
    /// <summary>
    /// Escape triggers this same button, as it is the form's CancelButton.
    /// </summary>
    private void buttonOdustani_Click(object sender, System.EventArgs e)
    {
        try
        {
            this.Close();
		} 
		catch(Exception exc)
        {
            MessageBox.Show(exc.Message.ToString());
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
    }
}
}
