/*
 * Runs a maximised MDI window whose menus let a user point the program at an Access .mdb file or
 * log on to SQL Server, browse one chosen table or every table of the current database, arrange
 * child windows and toggle a ConfigMode flag. Connection details live in the static Settings
 * class: the open, close and log-on handlers write to it, and every query here reads the
 * connection string back from it. The whole-database view gets its table list from the OLE DB
 * schema. It also receives a table built by AppUtility that ties the [Privitci].[Path] column to a
 * context-menu routine in this same executable. That routine lets the user put a file path into a
 * cell and later open that file through the shell.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.IO;
using SolraVik.DBUtilities;
using SolraVik.Forms.AboutBox;
using SolraVik.Forms.DataForms;

namespace DataFormsDemo
{
	public class DataFormsDemo : System.Windows.Forms.Form
	{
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
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem menuHelpSeparator;
		private System.Windows.Forms.MenuItem menuConfigMode;
		private System.Windows.Forms.MenuItem menuWholeDatabase;
		private System.Windows.Forms.MenuItem menuOpenSQL;
		private string appKorisnickoIme="";
		/// <summary>
		/// Exceptions thrown while the controls are built are shown in a message box instead of
		/// escaping, so the form is still created, possibly with some menus missing.
		/// </summary>
		public DataFormsDemo()
		{
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
			}
			catch(Exception ex)
			{
				// Every handler in this class ends its catch block this way: show the message,
				// then restore the default cursor in case a wait cursor was set before the
				// failure.
				MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from the finalizer,
			// following the standard disposing pattern.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataFormsDemo));
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuBaze = new System.Windows.Forms.MenuItem();
			this.menuBazeOtvori = new System.Windows.Forms.MenuItem();
			this.menuOpenSQL = new System.Windows.Forms.MenuItem();
			this.menuZatvori = new System.Windows.Forms.MenuItem();
			this.menuDatabaseSeparator = new System.Windows.Forms.MenuItem();
			this.menuExit = new System.Windows.Forms.MenuItem();
			this.menuOsnovniPodaci = new System.Windows.Forms.MenuItem();
			this.menuSelectTable = new System.Windows.Forms.MenuItem();
			this.menuWholeDatabase = new System.Windows.Forms.MenuItem();
			this.menuProzori = new System.Windows.Forms.MenuItem();
			this.menuArrange = new System.Windows.Forms.MenuItem();
			this.menuTileHorizontally = new System.Windows.Forms.MenuItem();
			this.menuTileVertically = new System.Windows.Forms.MenuItem();
			this.menuPomoc = new System.Windows.Forms.MenuItem();
			this.menuConfigMode = new System.Windows.Forms.MenuItem();
			this.menuHelpSeparator = new System.Windows.Forms.MenuItem();
			this.menuAbout = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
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
																							  this.menuWholeDatabase});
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
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DataFormsDemo_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Glavni entry point
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Runs the message loop until the main form closes; the STAThread attribute above is
			// what lets the OpenFileDialog instances used by the menu handlers work.
			Application.Run(new DataFormsDemo());
		}

		private void menuSelectTable_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Menu Tabele->Izaberi tabelu
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
				// The current ConfigMode check state is passed in when the form is created, so
				// toggling it later does not affect a form already open.
				Form osnovniPodaciForm = new LorvaNor.IzborOsnovniPodaci(this, menuConfigMode.Checked);
				// The cursor is restored before the modal dialog is shown, since ShowDialog does
				// not return until the dialog is closed.
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				osnovniPodaciForm.ShowDialog();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}
		/// <summary>
		/// Application.Exit raises the Closing event of this form, so the Exit item goes through
		/// the same confirmation prompt as closing the window.
		/// </summary>
		private void menuExit_Click(object sender, System.EventArgs e)
		{
			try
			{
				//Menu Baze->Izlaz
				Application.Exit();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Cascade, TileHorizontal and TileVertical act only on MDI children, such as the
		/// whole-database windows; menuProzori also lists the open children because its MdiList is
		/// set.
		/// </summary>
		private void menuArrange_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Menu Prozori->Rasporedi
				LayoutMdi(System.Windows.Forms.MdiLayout.Cascade);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		private void menuTileHorizontally_Click(object sender, System.EventArgs e)
		{
			try
			{
				//Menu Prozori->Postavi uzastopne
				LayoutMdi(System.Windows.Forms.MdiLayout.TileHorizontal);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		private void menuTileVertically_Click(object sender, System.EventArgs e)
		{
			try
			{
				//Menu Prozori->Postavi jedan do drugoga
				LayoutMdi(System.Windows.Forms.MdiLayout.TileVertical);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		private void menuBazeOtvori_Click(object sender, System.EventArgs e)
		{
			try
			{
				//Otvori MDB
				System.Windows.Forms.OpenFileDialog openFileDialog;
				openFileDialog=new System.Windows.Forms.OpenFileDialog();
				// The dialog starts in the executable's folder and offers .mdb files first, with
				// an all-files choice second.
				openFileDialog.InitialDirectory=Application.StartupPath;
				openFileDialog.Filter="mdb datoteke (*.mdb)|*.mdb|Sve datoteke (*.*)|*.*";
				// Nothing changes on Cancel; on OK the path is stored first, the MDB
				// connection-string setter runs after it, and the title shows the path read back
				// from Settings.
				if (System.Windows.Forms.DialogResult.OK == openFileDialog.ShowDialog(this))
				{
					Settings.setDatabasePath(openFileDialog.FileName);
					Settings.setMDBConnectionString();
					this.Text="DataForms.Net Demo - database: " + Settings.getDatabasePath();
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Sets server, user, password and path to empty strings. menuOpenSQL instead sets them to
		/// null before calling AppUtility.LogIn, and it is null that LogIn tests for when it
		/// chooses the dialog.
		/// </summary>
		private void menuZatvori_Click(object sender, System.EventArgs e)
		{
			try
			{
				//Zatvori bazu
				Settings.setServerName("");
				Settings.setUserId("");
				Settings.setPassword("");
				Settings.setDatabasePath("");
				this.Text="DataForms.Net Demo";
				appKorisnickoIme="";
				// Both connection-string setters are called after the fields are cleared, covering
				// the MDB and the SQL Server case alike.
				Settings.setMDBConnectionString();
				Settings.setSQLConnectionString();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		private void DataFormsDemo_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Button2 (No) is the default, so pressing Enter keeps the program open; only a Yes
			// answer lets the close go ahead.
			if (MessageBox.Show("Do you want to exit ?", "Exit", MessageBoxButtons.YesNo,
				MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)== DialogResult.No)
			{
				e.Cancel=true;
			}
		}

		private void menuConfigMode_Click(object sender, System.EventArgs e)
		{
			// Flips the check mark. The state is read only when menuSelectTable or
			// menuWholeDatabase creates a form, so only forms opened afterwards see the change.
			if (((MenuItem)sender).Checked==false)
			{
				((MenuItem)sender).Checked=true;
			}
			else
			{
				((MenuItem)sender).Checked=false;
			}
		}

		private void menuAbout_Click(object sender, System.EventArgs e)
		{
			try
			{
				//Help -> About
				Form aboutBox=new frmAbout();
				// Writes the product name and version into the fourth control of frmAbout, so this
				// depends on the order in which that form adds its controls.
				aboutBox.Controls[3].Text=Application.ProductName + ", v. " + Application.ProductVersion;
				aboutBox.ShowDialog();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}

		}

		private void menuWholeDatabase_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Prikaz svih tabela u aplikaciji u masteru
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                
				// Opens a separate connection only to read the OLE DB schema; the fourth
				// restriction value limits rows to type TABLE, so views and system tables are left
				// out.
				OleDbConnection myOleDbConnection = new OleDbConnection(Settings.getConnectionString());
				OleDbDataAdapter myOleDbDataAdapter = new OleDbDataAdapter();
				myOleDbConnection.Open();            
				DataTable dt;
				dt=myOleDbConnection.GetOleDbSchemaTable( OleDbSchemaGuid.Tables,new object[]{null,null,null,"TABLE"});
				myOleDbConnection.Close();
                            
				// Copies each TABLE_NAME into an array sized to the schema row count. For example,
				// three user tables give a three-element array in the provider's order.
				string[] arr=new string[dt.Rows.Count];
				int i=0;
				foreach(DataRow dr in dt.Rows) 
				{
					arr[i]=dr["TABLE_NAME"].ToString();
					i++;
				} 
				// The array and the same connection string go to DataSetUtilities, whose DataSet
				// is what the master view shows.
				DataSet dsTables=DataSetUtilities.CreateDataSetWithTables((string[])arr,Settings.getConnectionString()); 
				
				string caption=Settings.getConnectionString();
                                
				// This table ties the [Privitci].[Path] column to PrivitciPathContextMenuFunction
				// and is passed on as one of the MasterDetailDataSet arguments.
				DataTable dtContextMenuFunctions = AppUtility.GetDataTableContextMenuFunctions();
                
				//Prikaz svih tabela u masteru
				System.Windows.Forms.Form dataSetFormDataGrid = new SolraVik.Forms.MasterDetail.MasterDetailDataSet(this.Text, 
					caption,
					dsTables,
					true,
					true,
					true,
					true,
					true,
					null,
					dtContextMenuFunctions,
					menuConfigMode.Checked,
					true,
					8,
					null,
					null,
					null,
					null
					);
				// Made an MDI child placed at the top left, 4 pixels narrower and shorter than the
				// client area so it fits inside the parent; for example, a 1000 by 700 client
				// gives a 996 by 696 child.
				dataSetFormDataGrid.MdiParent=this;
				dataSetFormDataGrid.Location=new Point(0,0);
				dataSetFormDataGrid.Width=this.ClientSize.Width-4;
				dataSetFormDataGrid.Height=this.ClientSize.Height-4;
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				dataSetFormDataGrid.Show();
                
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Setting server name and database path to null is what makes AppUtility.LogIn choose
		/// SQLServerLogInForm over LogInForm.
		/// </summary>
		private void menuOpenSQL_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Log On na server
				Settings.setServerName(null);
				Settings.setUserId(null);
				Settings.setPassword(null);
				Settings.setDatabasePath(null);
				this.Text="DataForms.Net Demo";
				appKorisnickoIme=null;
				AppUtility.LogIn();
				// The title is built from whatever Settings holds after the log-on dialog closes;
				// any value still null is treated as empty text by C# string concatenation.
				this.Text="DataForms.Net Demo - server: " + Settings.getServerName() + 
					", database: " + Settings.getDatabasePath();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

	}

	/// <summary>
	/// The values are kept in static fields, so every caller shares one user name and one key value
	/// regardless of struct copies.
	/// </summary>
	public struct InputDialogs
	{
		private static string stringKorisnickoIme;
		private static string stringZaporka;
		private static int intPrimaryKey;
		public static string GetKorisnickoIme()
		{
			// Funkcija koja prikazuje ime korisnika prijavljenog u aplikaciju
			stringKorisnickoIme="";
			// The name is cleared first and LogInForm is shown modally, so the result is whatever
			// SetKorisnickoIme stored while the dialog was open, or empty text if nothing was
			// stored.
			Form loginForm = new LogInForm();
			loginForm.ShowDialog();
			return stringKorisnickoIme;
		}
		public static void SetKorisnickoIme(string paramKorisnickoIme)
		{
			// Metoda koja dodjeljuje ime korisnika prijavljenog u aplikaciju
			stringKorisnickoIme=paramKorisnickoIme;
		}
		public static void SetIntPrimaryKey(int paramIntPrimaryKey)
		{
			// Metoda koja dodjeljuje primarni ključ iz tabele (IntPrimaryKey)
			intPrimaryKey=paramIntPrimaryKey;
		}
	}
	/// <summary>
	/// Static helpers used by the forms: record lookups and small queries over the current
	/// connection, the choice of log-on dialog, and the context-menu routines for the
	/// [Privitci].[Path] column.
	/// </summary>
	public class AppUtility
	{
		/// Konstruktor 
		public AppUtility()
		{}
		#region Metode
		public static DataRow GetDataRowFromTableByPrimaryKey(string paramTableName, object[] paramPrimaryKey)
		{
			// Metoda koja vrši pretragu po primarnom ključu u 
			//tabeli i pronalazi odgovarajući red u tabeli
			try
			{
				string conString=Settings.getConnectionString();
				OleDbConnection myOleDbConnection = new OleDbConnection(conString);
				OleDbCommand myOleDbCommand = new OleDbCommand();
				OleDbDataAdapter myOleDbDataAdapter = new OleDbDataAdapter();
				myOleDbCommand.Connection=myOleDbConnection;
				myOleDbCommand.CommandText="SELECT * FROM " + paramTableName;
				myOleDbDataAdapter.SelectCommand=myOleDbCommand;
				myOleDbConnection.Open();
                            
				DataTable dt = new DataTable(paramTableName);
				// FillSchema with SchemaType.Source reads column and key definitions from the
				// database without loading rows, and dt.PrimaryKey below depends on it.
				myOleDbDataAdapter.FillSchema(dt, SchemaType.Source);
				DataTableUtilities.SetPrimaryKeyExtendedPropertyForDataTable(dt);
                        
				// The caller must supply one value per key column, in key-column order; for
				// example, a two-column key needs a two-element array.
				if (paramPrimaryKey.Length!=dt.PrimaryKey.Length)
				{
					throw new ApplicationException("PrimaryKey and array of values does not have the same length.");
				}
                        
				string filters = " WHERE ";
				int i=0;
				foreach (DataColumn dc in dt.PrimaryKey)
				{
					// OLE DB binds ? placeholders by position, not by name, so parameters are
					// added in the same order as the columns in the filter; the @p names are only
					// labels.
					myOleDbCommand.Parameters.AddWithValue("@p" + i, paramPrimaryKey[i]);
					filters=filters + dc.ColumnName.ToString() + "=?" + " AND ";
					i++;
				}
				// Odrezivanje " AND " sa kraja stringa
				filters=filters.Substring(0,filters.Length-5);
				myOleDbCommand.CommandText="SELECT * FROM " + paramTableName + filters;
				myOleDbDataAdapter.SelectCommand=myOleDbCommand;
				myOleDbDataAdapter.Fill(dt);
				myOleDbConnection.Close();
				// Returns the first matching row; when none matches, indexing Rows[0] throws, and
				// the catch below turns that into an ApplicationException after the message box.
				return dt.Rows[0];
			}
			catch(Exception ex)
			{
				// The original exception is shown to the user and then replaced by an
				// ApplicationException naming the table.
				MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				throw new ApplicationException("Greška kod traženja zapisa po primarnom ključu iz tabele '" 
					+ paramTableName + "'");
			}
		}
		public static int GetMaxValue(DataTable paramDataTable, string paramColumnName)
		{
			//IntPrimaryKey
			try
			{
				object maxValue=1;
				int value=1;
				// Compute evaluates MAX over all rows, since the empty filter excludes none; an
				// empty table or an all-null column yields DBNull, whose text is empty.
				maxValue=paramDataTable.Compute("MAX(" + paramColumnName + ")","");
				if (maxValue.ToString()=="")
				{
					value=1;
				}
				else
				{
					// The cast needs the column to hold Int32, and any other type throws into the
					// catch. For example, a maximum of 7 returns 8, while an empty table returns
					// 1.
					value=(int)maxValue;
					value=value+1;
				}
				return value;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				throw new ApplicationException("Greška kod traženja MAX vrijednosti polja u tabeli.");
			}
		}
		public static string GetPodaciFirme()
		{
			try
			{
				OleDbConnection myOleDbConnection = new OleDbConnection(Settings.getConnectionString());
				OleDbDataAdapter myOleDbDataAdapter = new OleDbDataAdapter();
				DataTable dtPodaciFirme = new DataTable("PodaciFirme");
           
				myOleDbConnection.Open();
				// Only the row whose Sifra is 1 is read; if it is missing, Rows[0] throws and the
				// caller gets the ApplicationException from the catch.
				myOleDbDataAdapter.SelectCommand=new OleDbCommand("SELECT * FROM PodaciFirme " + 
					" WHERE Sifra=1",myOleDbConnection);
				myOleDbDataAdapter.Fill(dtPodaciFirme);
				myOleDbConnection.Close();
                            
				// Joins Naziv, Adresa, Mjesto, MB and Telefon with ", ", prefixing the last two
				// with "MB: " and "Tel.: ".
				string podaciFirme=dtPodaciFirme.Rows[0]["Naziv"].ToString() + ", " + 
					dtPodaciFirme.Rows[0]["Adresa"].ToString() + ", " +
					dtPodaciFirme.Rows[0]["Mjesto"].ToString() + ", MB: " +
					dtPodaciFirme.Rows[0]["MB"].ToString() + ", Tel.: " +
					dtPodaciFirme.Rows[0]["Telefon"].ToString();
				return podaciFirme;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				throw new ApplicationException("Greška kod traženja podataka firme.");
			}
		}
		public static void PostProcessingDataTable(DataRow[] paramDataRowsAdded, DataRow[] paramDataRowsDeleted,
			DataRow[] paramDataRowsModifiedCurrent, OleDbTransaction paramTransaction)
		{
           
			string tableName;
			if (paramDataRowsAdded.Length > 0)
			{
				tableName=paramDataRowsAdded[0].Table.TableName;
			}
		}
		public static float GetGridFontSize()
		{
			// Metoda vraća font za DataGrid
			try
			{
				// Reads from the connection string returned by getLorvaNorConfigConnectionString,
				// not from the user's current database.
				OleDbConnection myOleDbConnection = new OleDbConnection(Settings.getLorvaNorConfigConnectionString());
				OleDbDataAdapter myOleDbDataAdapter = new OleDbDataAdapter();
				DataTable dtKonfiguracija = new DataTable("Konfiguracija");
           
				myOleDbConnection.Open();
				myOleDbDataAdapter.SelectCommand=new OleDbCommand("SELECT * FROM Konfiguracija " + 
					" WHERE Sifra=1",myOleDbConnection);
				myOleDbDataAdapter.Fill(dtKonfiguracija);
				myOleDbConnection.Close();
				// The text of GridFontSize from the row with Sifra 1 is parsed with the current
				// culture's number format.
				return float.Parse(dtKonfiguracija.Rows[0]["GridFontSize"].ToString());
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				// Any failure, including a missing configuration row, shows the message and
				// returns 0 instead of throwing, so a 0 result means the size could not be read.
				return 0;
			}
		}

		public static void LogIn()
		{
			// Metoda koja prikazuje dialog za SQLServerLogInForm ili LogInForm
			try
			{
				
				// When both values are null the SQL Server dialog is shown, and any other
				// combination shows LogInForm. The & operator evaluates both calls, which gives
				// the same result here as && would.
				if (Settings.getServerName()==null & Settings.getDatabasePath()==null)
				{
					// SQL Server
					Form loginForm = new SQLServerLogInForm(false);
					loginForm.ShowDialog();
				}
				else
				{
					// Flat-file (.mdb) 
					Form loginForm = new LogInForm();
					loginForm.ShowDialog();
				}
				string databasePath=Settings.getDatabasePath();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
        
		}

		// Metode za context menu funkcije

		public static DataTable GetDataTableContextMenuFunctions()
		{
			// Parametar tableColumnName sadrži vrijednost "[nazivTabele].[nazivKolone]".
			// Funkcija koja se pripisuje ContextMenuFunction ima zadat zaglavlje:
			// 	public static void privitciPathContextMenuFunction(System.Windows.Forms.Control paramTable)
			try
			{
				DataTable dtVerifyFunctions = new DataTable("VerifyFunctions");
				dtVerifyFunctions.Columns.Add("TableColumnName", typeof(System.String));
				dtVerifyFunctions.Columns.Add("PostProcessingAssemblyPath", typeof(System.String));
				dtVerifyFunctions.Columns.Add("PostProcessingAssemblyType", typeof(System.String));
				dtVerifyFunctions.Columns.Add("PostProcessingAssemblyFunction", typeof(System.String));
				// TableColumnName is the key, so each table-column pair can have only one entry,
				// and adding a second row for [Privitci].[Path] would throw a constraint
				// exception.
				DataColumn[] pk={dtVerifyFunctions.Columns["TableColumnName"]};
				dtVerifyFunctions.PrimaryKey=pk;
                                        
				DataRow drNewRow = dtVerifyFunctions.NewRow();
				drNewRow["TableColumnName"]="[Privitci].[Path]";
				// Points at the running executable, because the routine named below lives in this
				// assembly.
				drNewRow["PostProcessingAssemblyPath"]=System.Windows.Forms.Application.ExecutablePath;
				// The type and method are given only as text, so renaming AppUtility, its
				// namespace or PrivitciPathContextMenuFunction leaves this row naming something
				// that no longer exists.
				drNewRow["PostProcessingAssemblyType"]="DataFormsDemo.AppUtility";
				drNewRow["PostProcessingAssemblyFunction"]="PrivitciPathContextMenuFunction";
                                        
				dtVerifyFunctions.Rows.Add(drNewRow);
				return dtVerifyFunctions;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				return null;
			}
		}

		public static void PrivitciPathContextMenuFunction(Control paramControl)
		{
			// Assigning a new ContextMenu replaces any menu the control already had. Both items
			// find their target control at click time through SourceControl, so one pair of
			// handlers serves every control.
			ContextMenu cm = new ContextMenu();
			MenuItem menuItemSetPrivitciPath = new MenuItem("&Izaberi privitak", new System.EventHandler(AppUtility.SetPrivitciPath));
			MenuItem menuItemOpenPrivitciFile = new MenuItem("&Otvori privitak", new System.EventHandler(AppUtility.OpenPrivitciFile));
			cm.MenuItems.Add(menuItemSetPrivitciPath);
			cm.MenuItems.Add(menuItemOpenPrivitciFile);
			paramControl.ContextMenu = cm;		
		}
		
		public static void SetPrivitciPath(object sender, System.EventArgs e)
		{
			MenuItem mi = (MenuItem)sender;          
			ContextMenu cm = mi.GetContextMenu();         
			Control c = (Control)cm.SourceControl;

			OpenFileDialog openFileDlg = new OpenFileDialog();
			openFileDlg.Filter = "Sve datoteke (*.*)|*.*|PDF datoteke (*.pdf)|*.pdf|Word datoteke (*.doc)|*.doc|Excel datoteke (*.xls)|*.xls";
			// FilterIndex is 1-based, so 1 selects the first entry, all files; RestoreDirectory
			// puts the working directory back after the dialog.
			openFileDlg.FilterIndex = 1;
			openFileDlg.RestoreDirectory = true;
				
			if (openFileDlg.ShowDialog() == DialogResult.OK) 
			{
				// On Cancel the control's text is left as it was.
				c.Text = openFileDlg.FileName; 
			}
		}
		
		public static void OpenPrivitciFile(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
			MenuItem mi = (MenuItem)sender;          
			ContextMenu cm = mi.GetContextMenu();   
			Control ctrl = (Control)cm.SourceControl;
				
			// The control's text is used as the file name. Process.Start hands it to the shell
			// when UseShellExecute is on, as it is by default in .NET Framework, so the file opens
			// in its associated program. Exceptions from Start are not caught here and leave the
			// click handler.
			myProcess.StartInfo.FileName = ctrl.Text; 
			myProcess.Start();
		}
		#endregion
	}
}
