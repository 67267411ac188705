/*
 * Shows one database table in a read-only grid and lets the user add, edit, delete, undo, filter,
 * search, print and save its rows through OLE DB. The three constructors all pass into
 * ConstructDataTableForm, which loads the table and its schema into a DataSet, rebuilds that set
 * with views, binds the grid and wires the row events. Add and edit open AddNewForm on the shared
 * main table, while delete and undo act on rows found by primary-key values read from the grid
 * cells. In disconnected mode changes stay in the DataSet until SaveData sends them in one
 * transaction, called either by Save or by auto-save on each row change. In connected mode deletes
 * and edit loads go straight to the database.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using SolraVik.Printing;
using SolraVik.DBUtilities;

namespace SolraVik.Forms.DataForms
{
	/// <summary>
	/// The constructor checks this attribute through LicenseManager.IsValid. A failed check only
	/// appends a notice text to the window title and the print caption.
	/// </summary>
	[LicenseProvider(typeof(SolraVik.Licensing.DorvoZa))]
	public class DataTableForm : SolraVik.Forms.DataForms.DataForm
	{
		/// <summary>
		/// Result of the license check. False adds stringFreeEdition to the window title and the
		/// print caption.
		/// </summary>
		private bool boolValidLicense;

		private System.ComponentModel.Container components;
		/// <summary>
		/// Used only for the initial fill and schema load. Edit, delete and both save methods build
		/// their own adapters on new connections.
		/// </summary>
		private OleDbDataAdapter opAdapter;
		/// <summary>
		/// Holds the main table plus related tables and views. It is replaced during construction
		/// by the set returned from CreateDataSetWithViewsFromDataSet, and SaveData walks every
		/// table in it.
		/// </summary>
		private DataSet opDataSet;
		private string stringPrintingCaption;
		private string opConnectionString; 
		/// <summary>
		/// The table the grid and every row operation use. After construction it points into the
		/// replaced data set, so it and opDataSet must refer to the same set.
		/// </summary>
		private DataTable dataTableMain;
		/// <summary>
		/// True keeps edits in memory until a save. False sends deletes at once and reads a fresh
		/// row from the database before an edit.
		/// </summary>
		private bool boolDisconectedMode;
		/// <summary>
		/// Allowed only together with disconnected mode. When true, each row change or delete calls
		/// SaveData at once.
		/// </summary>
		private bool boolAutoSaveToDatabase;
		/// <summary>
		/// Chooses which row states the grid shows. Several methods compare its text with the
		/// literal item names, so renaming an item changes what they do.
		/// </summary>
		private SolraVik.Controls.MCComboBox mcComboBoxRecordStates;
		private System.Windows.Forms.Button buttonUndo;
		/// <summary>
		/// Filter expressions last applied through ChangeFilter. They are handed to the filter
		/// dialog on each open.
		/// </summary>
		private ArrayList arrayListFilters = new ArrayList();
		private System.Windows.Forms.Button buttonSave;
		/// <summary>
		/// This field and the next two hold the path, type name and method name of an optional
		/// method that SaveData invokes once per table. A null path skips the call.
		/// </summary>
		private string stringPostProcessingAssemblyPath;
		private string stringPostProcessingAssemblyType;
		private string stringPostProcessingAssemblyFunction;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonEdit;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonPrint;
		private System.Windows.Forms.Button buttonFind;
		/// <summary>
		/// Handed unchanged to AddNewForm on add and edit.
		/// </summary>
		private DataTable dataTableVerifyFunctions;
		/// <summary>
		/// Forwarded to AddNewForm on add and edit; this class leaves it null.
		/// </summary>
		private object[,] arrayCalculatedColumns=null;
		private DataTable dataTableContextMenuFunctions;
		private System.Windows.Forms.DataGridView dataGrid1;
		/// <summary>
		/// Forwarded to AddNewForm on add and edit.
		/// </summary>
		private bool boolConfigMode;
		/// <summary>
		/// Passed to DataGridViewPrinter for the print preview.
		/// </summary>
		private bool boolPrintDataGridBackColor=false;
		/// <summary>
		/// When true, SaveData uses key-only insert, update and delete commands from
		/// DataTableUtilities instead of commands built by OleDbCommandBuilder.
		/// </summary>
		private bool boolLastInWinsConcurrencyControl=false;
		/// <summary>
		/// Set on double-click when the form is shown modally, so the caller can read the chosen
		/// row after DialogResult.OK.
		/// </summary>
		public DataRow DialogResultSelectedDataRow;

		/// <summary>
		/// Appended to the title and print caption when the license check fails.
		/// </summary>
		private string stringFreeEdition=" - DataForms.Net Free Edition (c) SolraVik www.solravik.example/net";
		/// <summary>
		/// Characters typed into the grid since the timer last cleared them. The KeyPress handler
		/// uses them as the search text.
		/// </summary>
		private string SearchString;
		/// <summary>
		/// Its tick clears SearchString. The KeyPress handler restarts it with a two-second
		/// interval.
		/// </summary>
		private Timer SearchStringTimer=new Timer();

		/// <summary>
		/// Short form with these settings: disconnected mode with auto-save, changes allowed, and
		/// no post-processing, verify or context-menu tables. It also sets config mode off, grid
		/// back color printed, an 8-point grid font and last-in-wins saves.
		/// </summary>
		public DataTableForm(string paramPrintingCaption,
			string paramConnectionString, 
			string paramTableName)
		{
			ConstructDataTableForm(	paramPrintingCaption,
				paramConnectionString, 
				paramTableName,
				true,
				true,
				true,
				null,
				null,
				null,
				null,
				null,
				false,
				true,
				8.0f,
				true);

		}
		/// <summary>
		/// Same as the full constructor, but it passes no context-menu table.
		/// </summary>
		public DataTableForm(string paramPrintingCaption,
			string paramConnectionString, 
			string paramTableName,
			bool paramDisconectedMode,
			bool paramAutoSaveToDatabase,
			bool paramAllowChanges,
			string paramPostProcessingAssemblyPath,
			string paramPostProcessingAssemblyType,
			string paramPostProcessingAssemblyFunction,
			DataTable paramDataTableVerifyFunctions,
			bool paramConfigMode,
			bool paramPrintDataGridBackColor,
			float paramGridFontSize,
			bool paramLastInWinsConcurrencyControl)
		{
			ConstructDataTableForm(	paramPrintingCaption,
				paramConnectionString, 
				paramTableName,
				paramDisconectedMode,
				paramAutoSaveToDatabase,
				paramAllowChanges,
				paramPostProcessingAssemblyPath,
				paramPostProcessingAssemblyType,
				paramPostProcessingAssemblyFunction,
				paramDataTableVerifyFunctions,
				null,
				paramConfigMode,
				paramPrintDataGridBackColor,
				paramGridFontSize,
				paramLastInWinsConcurrencyControl);
		}
		/// <summary>
		/// Full form: every option is passed through to ConstructDataTableForm unchanged.
		/// </summary>
		public DataTableForm(string paramPrintingCaption,
			string paramConnectionString, 
			string paramTableName,
			bool paramDisconectedMode,
			bool paramAutoSaveToDatabase,
			bool paramAllowChanges,
			string paramPostProcessingAssemblyPath,
			string paramPostProcessingAssemblyType,
			string paramPostProcessingAssemblyFunction,
			DataTable paramDataTableVerifyFunctions,
			DataTable paramDataTableContextMenuFunctions,
			bool paramConfigMode,
			bool paramPrintDataGridBackColor,
			float paramGridFontSize,
			bool paramLastInWinsConcurrencyControl)
		{
			ConstructDataTableForm(
				paramPrintingCaption,
				paramConnectionString, 
				paramTableName,
				paramDisconectedMode,
				paramAutoSaveToDatabase,
				paramAllowChanges,
				paramPostProcessingAssemblyPath,
				paramPostProcessingAssemblyType,
				paramPostProcessingAssemblyFunction,
				paramDataTableVerifyFunctions,
				paramDataTableContextMenuFunctions,
				paramConfigMode,
				paramPrintDataGridBackColor,
				paramGridFontSize,
				paramLastInWinsConcurrencyControl);
		}

		/// <summary>
		/// Shared body of the constructors. It builds the controls, stores the options and sets
		/// localized button texts. Next it rejects an invalid mode pair and hides buttons to match
		/// the modes. Then it loads the table, schema, relations and views over one connection
		/// before wiring the row events. Any exception restores the cursor and propagates, so the
		/// constructor itself fails.
		/// </summary>
		private void ConstructDataTableForm(	string paramPrintingCaption,
												string paramConnectionString, 
												string paramTableName,
												bool paramDisconectedMode,
												bool paramAutoSaveToDatabase,
												bool paramAllowChanges,
												string paramPostProcessingAssemblyPath,
												string paramPostProcessingAssemblyType,
												string paramPostProcessingAssemblyFunction,
												DataTable paramDataTableVerifyFunctions,
												DataTable paramDataTableContextMenuFunctions,
												bool paramConfigMode,
												bool paramPrintDataGridBackColor,
												float paramGridFontSize,
												bool paramLastInWinsConcurrencyControl)
		{			
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				// Each key press in the grid restarts this timer, and its tick clears the search
				// text.
				SearchStringTimer.Tick+=new EventHandler(ResetSearchString);

				// Check the license.
				boolValidLicense=LicenseManager.IsValid(typeof(DataTableForm));

				stringPostProcessingAssemblyPath=paramPostProcessingAssemblyPath;
				stringPostProcessingAssemblyType=paramPostProcessingAssemblyType;
				stringPostProcessingAssemblyFunction=paramPostProcessingAssemblyFunction;

				dataTableVerifyFunctions=paramDataTableVerifyFunctions;
				dataTableContextMenuFunctions=paramDataTableContextMenuFunctions;
				boolConfigMode=paramConfigMode;
				boolPrintDataGridBackColor=paramPrintDataGridBackColor;

				boolLastInWinsConcurrencyControl=paramLastInWinsConcurrencyControl;

				// Set buttons texts.
				buttonDelete.Text=ResourceUtility.GetResourceString("strDelete");
				buttonEdit.Text=ResourceUtility.GetResourceString("strEdit");
				buttonAdd.Text=ResourceUtility.GetResourceString("strAdd");
				buttonUndo.Text=ResourceUtility.GetResourceString("strUndo");
				buttonSave.Text=ResourceUtility.GetResourceString("strSave");
				buttonPrint.Text=ResourceUtility.GetResourceString("strPrint");
				buttonFind.Text=ResourceUtility.GetResourceString("strFilter");

				// Keeps the font family from the designer and changes only its size.
				this.dataGrid1.Font=new Font(this.dataGrid1.Font.FontFamily,paramGridFontSize);

				// Set the wait mouse cursor.
				System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;

				this.stringPrintingCaption=paramPrintingCaption;

				if (!boolValidLicense)
				{
					// The notice goes on the print caption here and on the window title further
					// down.
					this.stringPrintingCaption+=this.stringFreeEdition;
				}

				this.opConnectionString=paramConnectionString;

				this.boolDisconectedMode=paramDisconectedMode;

				this.boolAutoSaveToDatabase=paramAutoSaveToDatabase;

				// Rejected before any connection is opened, so this pair costs no database work.
				// The single & evaluates both sides but gives the same result as &&.
				if (boolDisconectedMode==false & boolAutoSaveToDatabase==true)
				{
					throw new System.ApplicationException("DisconectedMode is false and AutoSave is true. This is not suported.");
				}

				// Connected mode writes deletes at once, so Save, Undo and the row-state selector,
				// which work on pending changes, are hidden.
				if (boolDisconectedMode==false)
				{
					this.buttonSave.Visible=false;
					this.buttonUndo.Visible=false;
					this.mcComboBoxRecordStates.Visible=false;
				}

				// With auto-save on, changes are written as they happen, so the same three
				// controls are hidden.
				if (boolAutoSaveToDatabase==true)
				{
					this.buttonSave.Visible=false;
					this.buttonUndo.Visible=false;
					this.mcComboBoxRecordStates.Visible=false;
				}

				// Read-only use hides Save, Add, Edit and Delete. Undo and the selector stay as
				// the mode checks above left them.
				if(paramAllowChanges==false)
				{
					this.buttonSave.Visible=false;
					this.buttonAdd.Visible=false;
					this.buttonEdit.Visible=false;
					this.buttonDelete.Visible=false;
				}

				OleDbConnection opConnection=new OleDbConnection(paramConnectionString);
				// SELECT * loads every row and column of the table named by the caller.
				this.opAdapter=new OleDbDataAdapter("SELECT * FROM [" + paramTableName + "]",opConnection);
				opAdapter.SelectCommand.CommandTimeout=600; // Seconds
				// Opened here because the schema helpers below take this connection as an
				// argument; Fill on its own would open and close it.
				opConnection.Open();

				this.opDataSet=new DataSet(paramTableName);
				// Fill loads data and column types but no keys, so FillSchema follows.
				this.opAdapter.Fill(this.opDataSet,paramTableName);

				// Add Table Shema Information (eg. Keys)
				this.opAdapter.FillSchema(this.opDataSet,SchemaType.Source); 
				// FillSchema runs on the set and again on the table so the primary key is set.
				// Rows.Find, WhereClause and CreatePrimaryKeyCommand all rely on that key.
				this.dataTableMain=opDataSet.Tables[paramTableName];			
				this.opAdapter.FillSchema(dataTableMain,SchemaType.Source); 

				// Relations are inferred around the main table and then recursively. The flag
				// arguments are passed as SchemaHelper expects them.
				SchemaHelper.InferDataRelations(opConnection,opDataSet,dataTableMain.TableName,true,true,true,true,false,false);
				SchemaHelper.InferDataRelationsRecursion(opConnection,opDataSet,dataTableMain.TableName,true,true,true,true,false,false);

				// Set extended propeties.
				DataTableUtilities.SetPrimaryKeyExtendedProperty(opDataSet);
				DataTableUtilities.SetForeignKeyExtendedProperty(opDataSet);
				DataTableUtilities.SetAllowDBNullProperty(opDataSet,opConnection);
				DataTableUtilities.SetUniqueProperty(opDataSet,opConnection);

				// Add new view tables.				
				opDataSet=DataTableUtilities.CreateDataSetWithViewsFromDataSet(opDataSet, opConnection);

				// Get the view table.
				dataTableMain=opDataSet.Tables[dataTableMain.TableName];

				// Binding to the DataTable makes the grid show its DefaultView, which is the view
				// ChangeFilter filters.
				this.dataGrid1.DataSource=opDataSet.Tables[paramTableName];

				// The same inference and extended properties are applied again, this time to the
				// rebuilt set. The lookup property is set only on this pass, and only on the main
				// table.
				SchemaHelper.InferDataRelations(opConnection,opDataSet,dataTableMain.TableName,true,true,true,true,false,false);
				SchemaHelper.InferDataRelationsRecursion(opConnection,opDataSet,dataTableMain.TableName,true,true,true,true,false,false);

				// Set extended propeties.
				DataTableUtilities.SetPrimaryKeyExtendedProperty(opDataSet);
				DataTableUtilities.SetForeignKeyExtendedProperty(opDataSet);
				DataTableUtilities.SetAllowDBNullProperty(opDataSet,opConnection);
				DataTableUtilities.SetUniqueProperty(opDataSet,opConnection);
				DataTableUtilities.SetLookUpExtendedPropertyForTableView(dataTableMain,opConnection);

				// The window title is the table name, not the printing caption.
				this.Text=dataTableMain.TableName;

				if(boolValidLicense==false)
				{
					this.Text+=stringFreeEdition;
				}

				// The events are wired to the table from the new data set, after all setup, so
				// loading does not trigger saves. Without auto-save changes wait for Save.
				dataTableMain.TableNewRow+=new DataTableNewRowEventHandler(dataTableMain_TableNewRow);
				if (boolAutoSaveToDatabase==true)
				{
					// Deletes are routed to the same handler, which saves when it sees the Deleted
					// state.
					dataTableMain.RowChanged+=new DataRowChangeEventHandler(dataTableMain_RowChanged);
					dataTableMain.RowDeleted+=new DataRowChangeEventHandler(dataTableMain_RowChanged);
				}

				// Closed before the form is shown; every later database call opens its own
				// connection.
				opConnection.Close();


				// Restore the default mouse cursor.
				System.Windows.Forms.Cursor.Current=Cursors.Default;


			}
			catch(System.Exception)
			{
				// A form that could not load is not shown; the caller reports the error.
				System.Windows.Forms.Cursor.Current=Cursors.Default;
				// Rethrown unchanged after the cursor is reset.
				throw;
			}
		}

		/// <summary>
		/// Runs on each change or delete of the main table while auto-save is on, and saves the
		/// whole data set for added, deleted or modified rows. The AcceptChanges inside SaveData
		/// raises this event again with Unchanged rows, and the default case keeps those from
		/// starting another save.
		/// </summary>
		private void dataTableMain_RowChanged(object sender,DataRowChangeEventArgs e)
		{
			switch(e.Row.RowState)
			{
				case DataRowState.Added:
					this.SaveData();
					break;
				case DataRowState.Deleted:
					this.SaveData();
					break;
				case DataRowState.Modified:
					this.SaveData();
					break;
				default:
					break;
			}
		}

		private void dataTableMain_TableNewRow(object sender, DataTableNewRowEventArgs e)
		{
			throw new Exception("The method or operation is not implemented.");
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit dispose. The grid and buttons
			// are disposed with the form's Controls by base.Dispose.
			if(disposing)
			{
				if(components!=null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataTableForm));
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonFind = new System.Windows.Forms.Button();
			this.buttonPrint = new System.Windows.Forms.Button();
			this.buttonSave = new System.Windows.Forms.Button();
			this.mcComboBoxRecordStates = new SolraVik.Controls.MCComboBox();
			this.buttonUndo = new System.Windows.Forms.Button();
			this.dataGrid1 = new System.Windows.Forms.DataGridView();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonDelete
			// 
			this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) )));
			this.buttonDelete.Image = ((System.Drawing.Image)(resources.GetObject("buttonDelete.Image")));
			this.buttonDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonDelete.Location = new System.Drawing.Point(503, 264);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(67, 21);
			this.buttonDelete.TabIndex = 1;
			this.buttonDelete.Text = "&Delete";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonEdit
			// 
			this.buttonEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) )));
			this.buttonEdit.Image = ((System.Drawing.Image)(resources.GetObject("buttonEdit.Image")));
			this.buttonEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonEdit.Location = new System.Drawing.Point(424, 264);
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Size = new System.Drawing.Size(67, 21);
			this.buttonEdit.TabIndex = 2;
			this.buttonEdit.Text = "&Edit";
			this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
			// 
			// buttonAdd
			// 
			this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) )));
			this.buttonAdd.Image = ((System.Drawing.Image)(resources.GetObject("buttonAdd.Image")));
			this.buttonAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonAdd.Location = new System.Drawing.Point(344, 264);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(67, 21);
			this.buttonAdd.TabIndex = 3;
			this.buttonAdd.Text = "&Add";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonFind
			// 
			this.buttonFind.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) )));
			this.buttonFind.Image = ((System.Drawing.Image)(resources.GetObject("buttonFind.Image")));
			this.buttonFind.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonFind.Location = new System.Drawing.Point(503, 14);
			this.buttonFind.Name = "buttonFind";
			this.buttonFind.Size = new System.Drawing.Size(67, 21);
			this.buttonFind.TabIndex = 7;
			this.buttonFind.Text = "&Filter";
			this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
			// 
			// buttonPrint
			// 
			this.buttonPrint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) )));
			this.buttonPrint.Image = ((System.Drawing.Image)(resources.GetObject("buttonPrint.Image")));
			this.buttonPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonPrint.Location = new System.Drawing.Point(8, 264);
			this.buttonPrint.Name = "buttonPrint";
			this.buttonPrint.Size = new System.Drawing.Size(67, 21);
			this.buttonPrint.TabIndex = 6;
			this.buttonPrint.Text = "&Print";
			this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
			// 
			// buttonSave
			// 
			this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) )));
			this.buttonSave.Image = ((System.Drawing.Image)(resources.GetObject("buttonSave.Image")));
			this.buttonSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonSave.Location = new System.Drawing.Point(184, 264);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(67, 21);
			this.buttonSave.TabIndex = 5;
			this.buttonSave.Text = "&Save";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// mcComboBoxRecordStates
			// 
			this.mcComboBoxRecordStates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mcComboBoxRecordStates.Items.AddRange(new object[] {
            "Current",
            "Added",
            "Modified",
            "Deleted"});
			this.mcComboBoxRecordStates.Location = new System.Drawing.Point(8, 14);
			this.mcComboBoxRecordStates.Name = "mcComboBoxRecordStates";
			this.mcComboBoxRecordStates.Size = new System.Drawing.Size(159, 21);
			this.mcComboBoxRecordStates.TabIndex = 8;
			this.mcComboBoxRecordStates.SelectedIndexChanged += new System.EventHandler(this.mcComboBoxRecordStates_SelectedIndexChanged);
			// 
			// buttonUndo
			// 
			this.buttonUndo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) )));
			this.buttonUndo.Image = ((System.Drawing.Image)(resources.GetObject("buttonUndo.Image")));
			this.buttonUndo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonUndo.Location = new System.Drawing.Point(264, 264);
			this.buttonUndo.Name = "buttonUndo";
			this.buttonUndo.Size = new System.Drawing.Size(67, 21);
			this.buttonUndo.TabIndex = 4;
			this.buttonUndo.Text = "&Undo";
			this.buttonUndo.Click += new System.EventHandler(this.buttonUndo_Click);
			// 
			// dataGrid1
			// 
			this.dataGrid1.AllowUserToAddRows = false;
			this.dataGrid1.AllowUserToDeleteRows = false;
			this.dataGrid1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right) )));
			this.dataGrid1.Location = new System.Drawing.Point(7, 49);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.ReadOnly = true;
			this.dataGrid1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGrid1.Size = new System.Drawing.Size(563, 201);
			this.dataGrid1.TabIndex = 0;
			this.dataGrid1.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGrid1_CellMouseDoubleClick);
			this.dataGrid1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(dataGrid1_KeyPress);
			// 
			// DataTableForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
			this.ClientSize = new System.Drawing.Size(576, 298);
			this.Controls.Add(this.buttonUndo);
			this.Controls.Add(this.mcComboBoxRecordStates);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.buttonPrint);
			this.Controls.Add(this.buttonFind);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.buttonEdit);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.dataGrid1);
			this.Name = "DataTableForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "DataTableForm";
			this.Load += new System.EventHandler(this.DataTableForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Opens the add dialog on the shared main table with no row to edit, passing the mode
		/// flags and option tables along. Errors are shown as a message rather than thrown.
		/// </summary>
		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				Form frmAddNew=new AddNewForm(  this.opConnectionString,
												this.dataTableMain.TableName,
												this.dataTableMain,
												this.boolDisconectedMode,
												this.boolAutoSaveToDatabase,
												null,
                                                null,
												this.dataTableVerifyFunctions,
												this.dataTableContextMenuFunctions,
												this.boolConfigMode,
												arrayCalculatedColumns, null,
												this.stringPostProcessingAssemblyPath,
												this.stringPostProcessingAssemblyType,
												this.stringPostProcessingAssemblyFunction);
				frmAddNew.ShowDialog();
			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
				System.Windows.Forms.Cursor.Current=Cursors.Default;
			}
		}

		/// <summary>
		/// Hands this form, the current filter list and the main table to the filter dialog.
		/// ChangeFilter is the public method that applies a filter list to the grid.
		/// </summary>
		private void buttonFind_Click(object sender, System.EventArgs e)
		{
			try
			{
				Form frmFilter=new DataTableFilterForm(this,arrayListFilters,this.dataTableMain);
				frmFilter.ShowDialog();
			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
				System.Windows.Forms.Cursor.Current=Cursors.Default;
			}
		}

		/// <summary>
		/// In disconnected mode it edits the in-memory row whose key matches the grid's current
		/// row. In connected mode it first reads that row fresh from the database, so the dialog
		/// starts from the stored values.
		/// </summary>
		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (this.boolDisconectedMode==true)
				{
                    // Set the wait mouse cursor.
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                    // The cursor is reset before ShowDialog, so the wait cursor does not stay over
                    // the dialog.
                    Form frmAddNew = new AddNewForm(this.opConnectionString,
                                                    this.dataTableMain.TableName,
                                                    this.dataTableMain,
                                                    this.boolDisconectedMode,
                                                    this.boolAutoSaveToDatabase,
                                                    null,
                                                    this.GetCurrentDataRow(),
                                                    this.dataTableVerifyFunctions,
                                                    this.dataTableContextMenuFunctions,
                                                    this.boolConfigMode,
                                                    arrayCalculatedColumns, null,
                                                    this.stringPostProcessingAssemblyPath,
                                                    this.stringPostProcessingAssemblyType,
                                                    this.stringPostProcessingAssemblyFunction);

                    // Restore the default mouse cursor.
                    System.Windows.Forms.Cursor.Current = Cursors.Default;

                    frmAddNew.ShowDialog();
				}
				else
				{
                    // Set the wait mouse cursor.
                    System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;

					// Builds a parameterised SELECT that matches the current grid row by its key
					// values.
					OleDbConnection opConnection=new OleDbConnection(this.opConnectionString);
					OleDbCommand oSelectCommand=CreatePrimaryKeyCommand("SELECT * FROM [" + this.dataTableMain.TableName + "]", GetPrimaryKeyArray(), opConnection);
					OleDbDataAdapter opAdapter=new OleDbDataAdapter(oSelectCommand);
					opConnection.Open();

					// A new table named like the main table receives at most the matching row.
					DataTable opDataTable=new DataTable(this.dataTableMain.TableName);			
					opAdapter.Fill(opDataTable);						

					opConnection.Close();

                    // Rows[0] throws when the row no longer exists in the database, and the catch
                    // shows that message instead of opening the dialog.
                    Form frmAddNew = new AddNewForm(this.opConnectionString,
                                                    this.dataTableMain.TableName,
                                                    this.dataTableMain,
                                                    this.boolDisconectedMode,
                                                    this.boolAutoSaveToDatabase,
                                                    null,
                                                    opDataTable.Rows[0],
                                                    this.dataTableVerifyFunctions,
                                                    this.dataTableContextMenuFunctions,
                                                    this.boolConfigMode,
                                                    arrayCalculatedColumns, null,
                                                    this.stringPostProcessingAssemblyPath,
                                                    this.stringPostProcessingAssemblyType,
                                                    this.stringPostProcessingAssemblyFunction);

                    // Restore the default mouse cursor.
                    System.Windows.Forms.Cursor.Current=Cursors.Default;

                    frmAddNew.ShowDialog();
				}
			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
				System.Windows.Forms.Cursor.Current=Cursors.Default;
			}
		}

		/// <summary>
		/// Previews the grid as displayed, using the printing caption, which may carry the license
		/// notice.
		/// </summary>
		private void buttonPrint_Click(object sender, System.EventArgs e)
		{
			try
			{
				DataGridViewPrinter opPrinter =new DataGridViewPrinter(	dataGrid1,
																		this.dataTableMain,
																		this.stringPrintingCaption,
																		"",
																		this.boolPrintDataGridBackColor);
				opPrinter.PrintPreviewDataGridView();
			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
				System.Windows.Forms.Cursor.Current=Cursors.Default;
			}
		}

		/// <summary>
		/// Finds the in-memory row whose key matches the grid's current row. When no row matches,
		/// it throws and the caller shows the error.
		/// </summary>
		private DataRow GetCurrentDataRow()
		{
			try
			{
				// Set the wait mouse cursor.
				System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;

				// Select with the key filter returns current rows only, so a row marked Deleted
				// cannot be picked. [0] takes the first match, and the key makes it the only one.
				DataRow drReturnValue=(DataRow)dataTableMain.Select(this.WhereClause(GetPrimaryKeyArray()))[0];

				// Restore the default mouse cursor.
				System.Windows.Forms.Cursor.Current=Cursors.Default;

				return drReturnValue;
			}
			catch(System.Exception)
			{
				System.Windows.Forms.Cursor.Current=Cursors.Default;
				throw;
			}
		}

		/// <summary>
		/// Builds a DataTable.Select filter expression, not SQL, from key values given in
		/// key-column order. Text- and date-like types are quoted and numbers are written bare, and
		/// only String and Char double their single quotes. Example: key columns Id (Int32) and
		/// Code (String) with values 7 and ab'c give [Id]=7 AND [Code]='ab''c'.
		/// </summary>
		private string WhereClause(object[] paramArrayPrimaryKey)
		{
			try
			{
				// Set the wait mouse cursor.
				System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;

				string sWhereClause="";

				for(int i=0;i<dataTableMain.PrimaryKey.Length;i++)
				{
					string sPrimaryKeyValue;

					// Chooses quoting by the CLR type name of each key column.
					switch(this.dataTableMain.PrimaryKey[i].DataType.Name.ToString())
					{
						case "DateTime":
							sPrimaryKeyValue="'" + paramArrayPrimaryKey[i].ToString() + "'";
							break;
						case "Boolean":
							sPrimaryKeyValue="'" + paramArrayPrimaryKey[i].ToString() + "'";
							break;
						case "Byte":
							sPrimaryKeyValue="'" + paramArrayPrimaryKey[i].ToString() + "'";
							break;
						case "Char":
							sPrimaryKeyValue="'" + paramArrayPrimaryKey[i].ToString().Replace("'", "''") + "'";
							break;
						case "Decimal":
							sPrimaryKeyValue=paramArrayPrimaryKey[i].ToString();
							break;
						case "Double":
							sPrimaryKeyValue=paramArrayPrimaryKey[i].ToString();
							break;
						case "Int16":
							sPrimaryKeyValue=paramArrayPrimaryKey[i].ToString();
							break;
						case "Int32":
							sPrimaryKeyValue=paramArrayPrimaryKey[i].ToString();
							break;
						case "Int64":
							sPrimaryKeyValue=paramArrayPrimaryKey[i].ToString();
							break;
						case "SByte":
							sPrimaryKeyValue="'" + paramArrayPrimaryKey[i].ToString() + "'";
							break;
						case "Single":
							sPrimaryKeyValue=paramArrayPrimaryKey[i].ToString();
							break;
						case "String":
							sPrimaryKeyValue="'" + paramArrayPrimaryKey[i].ToString().Replace("'", "''") + "'";
							break;
						case "TimeSpan":
							sPrimaryKeyValue="'" + paramArrayPrimaryKey[i].ToString() + "'";
							break;
						case "UInt16":
							sPrimaryKeyValue=paramArrayPrimaryKey[i].ToString();
							break;
						case "UInt32":
							sPrimaryKeyValue=paramArrayPrimaryKey[i].ToString();
							break;
						case "UInt64":
							sPrimaryKeyValue=paramArrayPrimaryKey[i].ToString();
							break;
						// Types not listed above are written unquoted, like numbers.
						default:
							sPrimaryKeyValue=paramArrayPrimaryKey[i].ToString();
							break;
					}

					// Each column adds a term and a trailing " AND ". The text after the loop cuts
					// the last one off.
					sWhereClause=sWhereClause + "[" + this.dataTableMain.PrimaryKey[i].ColumnName.ToString() + "]=" + sPrimaryKeyValue + " AND ";
				}
				// Removes the trailing " AND " of five characters. Without a primary key this
				// throws: no row can be told apart, and the caller shows the error.
				sWhereClause=sWhereClause.Substring(0,sWhereClause.Length-5); // Remove last
				
				// Restore the default mouse cursor.
				System.Windows.Forms.Cursor.Current=Cursors.Default;

				return sWhereClause;
			}
			catch(System.Exception)
			{
				System.Windows.Forms.Cursor.Current=Cursors.Default;
				throw;
			}
		}

		private OleDbCommand CreatePrimaryKeyCommand(string paramCommandStart, object[] paramArrayPrimaryKey, OleDbConnection paramConnection)
		{
			OleDbCommand oCommand=new OleDbCommand();
			oCommand.Connection=paramConnection;
			string sWhereClause="";
			for(int i=0;i<dataTableMain.PrimaryKey.Length;i++)
			{
				// Closing brackets in a column name are doubled so the name stays inside its
				// brackets.
				sWhereClause=sWhereClause + "[" + this.dataTableMain.PrimaryKey[i].ColumnName.Replace("]", "]]") + "]=? AND ";
				oCommand.Parameters.AddWithValue("@p" + i.ToString(), paramArrayPrimaryKey[i]);
			}
			// Cuts off the last " AND " of five characters. With no key columns the string is
			// empty and Substring throws.
			sWhereClause=sWhereClause.Substring(0,sWhereClause.Length-5); // Remove last
			oCommand.CommandText=paramCommandStart + " WHERE " + sWhereClause;
			return oCommand;
		}

		/// <summary>
		/// Reads the key values, in the order of dataTableMain.PrimaryKey, from the row that holds
		/// the grid's current cell. The grid columns must be named like the table columns. On any
		/// error, such as no current cell, it shows the message and returns null, and the callers
		/// receive that null as the key.
		/// </summary>
		private object[] GetPrimaryKeyArray()
		{
			try
			{
				// Set the wait mouse cursor.
				System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;

				System.Collections.ArrayList aPrimaryKey=new ArrayList();
			
				
				foreach(DataColumn column in dataTableMain.PrimaryKey)
				{						
					aPrimaryKey.Add(dataGrid1.CurrentCell.OwningRow.Cells[column.ColumnName].Value);
				}

				// Restore the default mouse cursor.
				System.Windows.Forms.Cursor.Current=Cursors.Default;

				object[] oReturnArray= aPrimaryKey.ToArray(); 	

				return oReturnArray;
			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
				System.Windows.Forms.Cursor.Current=Cursors.Default;
				return null;
			}
		}


		/// <summary>
		/// With rows selected, it collects the key of each one and deletes them all after one
		/// confirmation. With none selected, it asks about the current cell's row. No is the
		/// default button. With auto-save on, SaveDataTable then writes the main table.
		/// </summary>
		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Collections.ArrayList aArrayPrimaryKeys=new ArrayList();
				foreach(DataGridViewRow dataRow in dataGrid1.SelectedRows)
				{
					// Uses the overload that reads keys from a given grid row, not the current
					// one.
					aArrayPrimaryKeys.Add(GetPrimaryKeyArray(dataRow));
				}
				object[] arrayPrimaryKeysOfRows=aArrayPrimaryKeys.ToArray(); 	

				// An empty selection falls back to the current cell's row in the else branch.
				if(arrayPrimaryKeysOfRows.Length >0)
				{
					if (System.Windows.Forms.MessageBox.Show(
						ResourceUtility.GetResourceString("strDoYouWantToDeleteSelectedRows") + " (" + 
						arrayPrimaryKeysOfRows.Length.ToString() + " " + 
						ResourceUtility.GetResourceString("strPcs") + 
						") ?",
						ResourceUtility.GetResourceString("strDeletion"),
						MessageBoxButtons.YesNo,
						System.Windows.Forms.MessageBoxIcon.Question,
						MessageBoxDefaultButton.Button2)== DialogResult.Yes)
					{
						this.DeleteDataGridRows(arrayPrimaryKeysOfRows);

						if (this.boolAutoSaveToDatabase==true)
						{
							this.SaveDataTable(this.dataTableMain.TableName);
						}
					}
				}
				else
				{
					if (System.Windows.Forms.MessageBox.Show(
						ResourceUtility.GetResourceString("strDoYouWantToDeleteSelectedRow"),
						ResourceUtility.GetResourceString("strDeletion"),
						MessageBoxButtons.YesNo,
						System.Windows.Forms.MessageBoxIcon.Question,
						MessageBoxDefaultButton.Button2)== DialogResult.Yes)
					{
						this.DeleteDataGridRow(GetPrimaryKeyArray());

						if (this.boolAutoSaveToDatabase==true)
						{
							this.SaveDataTable(this.dataTableMain.TableName);
						}
					}
				}
			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
				System.Windows.Forms.Cursor.Current=Cursors.Default;
			}
		}

		/// <summary>
		/// Reverts one row to its last accepted values. Select skips deleted rows by default, so
		/// the Deleted branch asks for that state explicitly. RejectChanges on an Added row removes
		/// it from the table; on a Modified or Deleted row it restores the original values.
		/// </summary>
		private void UndoDataGridRow(object[] paramPrimaryKey)
		{
			try
			{
				if(this.boolDisconectedMode==true)
				{
					// Set the wait mouse cursor.
					System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;

					DataRow drRow;
					// Compared with the literal item text of the row-state selector.
					if(this.mcComboBoxRecordStates.Text!="Deleted")
					{
						drRow=dataTableMain.Select(this.WhereClause(paramPrimaryKey))[0];
					}
					else
					{
						drRow=dataTableMain.Select(this.WhereClause(paramPrimaryKey), "", DataViewRowState.Deleted)[0];
					}

					drRow.RejectChanges();

					// Restore the default mouse cursor.
					System.Windows.Forms.Cursor.Current=Cursors.Default;
				}
				else
				{
					// Connected mode has no pending changes to revert.
					System.Windows.Forms.MessageBox.Show("Undo is supported only in disconected mode.");
				}
			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
				System.Windows.Forms.Cursor.Current=Cursors.Default;
			}
		}
		
		/// <summary>
		/// Each element is one key array. A row that fails shows its own message inside
		/// UndoDataGridRow, and the loop moves on to the next row.
		/// </summary>
		private void UndoDataGridRows(object[] paramArrayPrimaryKeysOfRows)
		{
			try
			{
				for(int i=0;i<=paramArrayPrimaryKeysOfRows.Length-1;i++)
				{				
					UndoDataGridRow((object[])paramArrayPrimaryKeysOfRows[i]);
				}
			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
				System.Windows.Forms.Cursor.Current=Cursors.Default;
			}
		}


		/// <summary>
		/// In disconnected mode it marks the in-memory row Deleted, so a later save sends the
		/// delete. In connected mode it deletes the row in the database by key, then removes it
		/// from the table without leaving a Deleted state behind. A key that is not found is
		/// ignored in memory.
		/// </summary>
		private void DeleteDataGridRow(object[] paramPrimaryKey)
		{
			try
			{
				if(this.boolDisconectedMode==true)
				{
					// Set the wait mouse cursor.
					System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;

					// Rows.Find needs the primary key that FillSchema set during construction.
					DataRow drRow=dataTableMain.Rows.Find(paramPrimaryKey);
					if(drRow!=null)
					{
						drRow.Delete();
					}

					// Restore the default mouse cursor.
					System.Windows.Forms.Cursor.Current=Cursors.Default;
				}
				else
				{
					// Set the wait mouse cursor.
					System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;

					OleDbConnection opConnection=new OleDbConnection(this.opConnectionString);
					// The parameterised DELETE targets exactly the rows that match every key
					// column.
					OleDbCommand oDeleteCommand=CreatePrimaryKeyCommand("DELETE FROM [" + this.dataTableMain.TableName + "]", paramPrimaryKey, opConnection);
					opConnection.Open();
					oDeleteCommand.ExecuteNonQuery();
					opConnection.Close();
					// The grid's copy of the row goes too; nothing is left to save.
					DataRow drRow=dataTableMain.Rows.Find(paramPrimaryKey);
					if(drRow!=null)
					{
						dataTableMain.Rows.Remove(drRow);
					}

					// Restore the default mouse cursor.
					System.Windows.Forms.Cursor.Current=Cursors.Default;
				}
			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
				System.Windows.Forms.Cursor.Current=Cursors.Default;
			}

		}
		
		/// <summary>
		/// Deletes each key array in turn. A row that fails reports inside DeleteDataGridRow, and
		/// the loop moves on.
		/// </summary>
		private void DeleteDataGridRows(object[] paramArrayPrimaryKeysOfRows)
		{
			try
			{
				for(int i=0;i<=paramArrayPrimaryKeysOfRows.Length-1;i++)
				{				
					DeleteDataGridRow((object[])paramArrayPrimaryKeysOfRows[i]);
				}
			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
				System.Windows.Forms.Cursor.Current=Cursors.Default;
			}
		}
		
		/// <summary>
		/// Does the same as DeleteDataGridRow for the current cell's row, reading the key itself.
		/// </summary>
		private void DeleteCurrentDataGridRow()
		{
			try
			{
				if(this.boolDisconectedMode==true)
				{
					// Set the wait mouse cursor.
					System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;

					DataRow drRow=dataTableMain.Rows.Find(GetPrimaryKeyArray());
					if(drRow!=null)
					{
						drRow.Delete();
					}

					// Restore the default mouse cursor.
					System.Windows.Forms.Cursor.Current=Cursors.Default;
				}
				else
				{
					// Set the wait mouse cursor.
					System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;

					OleDbConnection opConnection=new OleDbConnection(this.opConnectionString);
					object[] arrayPrimaryKey=this.GetPrimaryKeyArray();
					OleDbCommand oDeleteCommand=CreatePrimaryKeyCommand("DELETE FROM [" + this.dataTableMain.TableName + "]", arrayPrimaryKey, opConnection);
					opConnection.Open();
					oDeleteCommand.ExecuteNonQuery();
					opConnection.Close();
					DataRow drRow=dataTableMain.Rows.Find(arrayPrimaryKey);
					if(drRow!=null)
					{
						dataTableMain.Rows.Remove(drRow);
					}

					// Restore the default mouse cursor.
					System.Windows.Forms.Cursor.Current=Cursors.Default;
				}
			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
				System.Windows.Forms.Cursor.Current=Cursors.Default;
			}
		}

		/// <summary>
		/// Shows the success message only when SaveData returns true. A failed save has already
		/// shown its own message.
		/// </summary>
		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			if (SaveData())
			{
				System.Windows.Forms.MessageBox.Show(ResourceUtility.GetResourceString("strSaveOperationCompletedSuccessfully"));
			}
		}


		/// <summary>
		/// Replaces the grid source with a new DataView of the main table for the chosen state,
		/// with no row filter or sort. The grid then no longer shows the default view that
		/// ChangeFilter filters. Deleted rows in such a view show their original values.
		/// </summary>
		private void mcComboBoxRecordStates_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(this.mcComboBoxRecordStates.Text)
			{
				case "Current":
					this.dataGrid1.DataSource = new DataView(dataTableMain,"","",DataViewRowState.CurrentRows);
					break;
				case "Added":
					this.dataGrid1.DataSource = new DataView(dataTableMain,"","",DataViewRowState.Added);
					break;
				case "Modified":
					this.dataGrid1.DataSource = new DataView(dataTableMain,"","",DataViewRowState.ModifiedCurrent);
					break;
				case "Deleted":
					this.dataGrid1.DataSource = new DataView(dataTableMain,"","",DataViewRowState.Deleted);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Works like the delete button: one confirmation for the selected rows, or the current row
		/// when none are selected. No save follows.
		/// </summary>
		private void buttonUndo_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Collections.ArrayList aArrayPrimaryKeys=new ArrayList();
				foreach(DataGridViewRow dataRow in dataGrid1.SelectedRows)
				{
					aArrayPrimaryKeys.Add(GetPrimaryKeyArray(dataRow));
				}
				object[] arrayPrimaryKeysOfRows=aArrayPrimaryKeys.ToArray(); 	

				if(arrayPrimaryKeysOfRows.Length >0)
				{
					if (System.Windows.Forms.MessageBox.Show(
						ResourceUtility.GetResourceString("strDoYouWantToUndoSelectedRows") + " (" + 
						arrayPrimaryKeysOfRows.Length.ToString() + " " + 
						ResourceUtility.GetResourceString("strPcs") + ") ?",
						ResourceUtility.GetResourceString("strUndo"),
						MessageBoxButtons.YesNo,
						System.Windows.Forms.MessageBoxIcon.Question,
						MessageBoxDefaultButton.Button2)== DialogResult.Yes)

					{
						this.UndoDataGridRows(arrayPrimaryKeysOfRows);
					}
				}
				else
				{
					if (System.Windows.Forms.MessageBox.Show(
						ResourceUtility.GetResourceString("strDoYouWantToUndoSelecteRow"),
						ResourceUtility.GetResourceString("strUndo"),
						MessageBoxButtons.YesNo,
						System.Windows.Forms.MessageBoxIcon.Question,
						MessageBoxDefaultButton.Button2)== DialogResult.Yes)
					{
						this.UndoDataGridRow(GetPrimaryKeyArray());
					}
				}
			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
				System.Windows.Forms.Cursor.Current=Cursors.Default;
			}
		}

		/// <summary>
		/// Maps the selector text to a row state, the same way the selector handler does. Empty or
		/// unknown text gives CurrentRows.
		/// </summary>
		private DataViewRowState GetDataViewRowStateInDataGrid()
		{
			try
			{
				DataViewRowState drState=DataViewRowState.CurrentRows;

				switch(this.mcComboBoxRecordStates.Text)
				{
					case "Current":
						drState=DataViewRowState.CurrentRows;
						break;
					case "Added":
						drState=DataViewRowState.Added;
						break;
					case "Modified":
						drState=DataViewRowState.ModifiedCurrent;
						break;
					case "Deleted":
						drState=DataViewRowState.Deleted;
						break;
					default:
						break;
				}

				return drState;
			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
				System.Windows.Forms.Cursor.Current=Cursors.Default;
				return DataViewRowState.CurrentRows;
			}
		}


		/// <summary>
		/// The adapter calls this in SaveData after each row command. A failed row is appended to
		/// Errors.log in the startup folder with time, state, message and every column value. The
		/// row then gets the error text, is skipped, and is reverted. Deleted rows are written from
		/// Original, since they have no Current version.
		/// </summary>
		protected static void OnRowUpdated (object sender, OleDbRowUpdatedEventArgs args) 
		{
			if(args.Status==UpdateStatus.ErrorsOccurred)
			{
				string sPath=System.Windows.Forms.Application.StartupPath + @"\Errors.log";
				// AppendText creates the file when it is missing. SaveData deletes the file first,
				// so the file exists afterwards only if an error was logged during that save.
				TextWriter wFile = File.AppendText (sPath);
				wFile.WriteLine(System.DateTime.Now.ToLongDateString()+ ' ' + System.DateTime.Now.ToLongTimeString() + " Row skiped. Row state:" + args.Row.RowState.ToString() + " Description:" + args.Errors.Message);
				// Choose the row version to write.
				DataRowVersion rvRowVersion=DataRowVersion.Original;
				switch(args.Row.RowState)
				{
					case DataRowState.Added:
						rvRowVersion=DataRowVersion.Current;
						break;
					case DataRowState.Deleted:
						rvRowVersion=DataRowVersion.Original;
						break;
					case DataRowState.Modified:
						rvRowVersion=DataRowVersion.Current;
						break;
					default:
						break;
				}

				foreach(DataColumn column in args.Row.Table.Columns)
				{
					wFile.Write(column.ColumnName + ":" + args.Row[column.ColumnName,rvRowVersion].ToString() + " ");
				}											
				wFile.WriteLine();
				wFile.Close(); 
			
				args.Row.RowError=args.Errors.Message;
				// SkipCurrentRow lets Update go on with the next row instead of throwing.
				args.Status=UpdateStatus.SkipCurrentRow;
				// An added row is removed from the table by this; a modified or deleted row goes
				// back to its original values.
				args.Row.RejectChanges();
			}
		}

		/// <summary>
		/// Combines all filter strings with AND on the default view and reapplies the row-state
		/// choice. An empty list clears the filter.
		/// </summary>
		public override void ChangeFilter(ArrayList paramFilterStrings)
		{
			try
			{
				// Kept so the filter dialog opens with the same list next time.
				this.arrayListFilters=paramFilterStrings;

				// Make filter
				string sFilter="";
				for(int i=0;i<arrayListFilters.Count;i++)
				{
					// Example: filters a>1 and b='x' give (a>1) and (b='x') once the last five
					// characters, " and ", are cut off.
					sFilter+="(" + arrayListFilters[i].ToString() + ") and ";
				}
				if(sFilter!="")
				{
					sFilter=sFilter.Substring(0,sFilter.Length-5);
				}

				this.dataTableMain.DefaultView.RowFilter=sFilter;

				// Reapplies the selector's row state to the same default view, so both the filter
				// and the state choice hold.
				switch(this.mcComboBoxRecordStates.Text)
				{
					case "Current":
						dataTableMain.DefaultView.RowStateFilter=DataViewRowState.CurrentRows;
						break;
					case "Added":
						dataTableMain.DefaultView.RowStateFilter=DataViewRowState.Added;
						break;
					case "Modified":
						dataTableMain.DefaultView.RowStateFilter=DataViewRowState.ModifiedCurrent;
						break;
					case "Deleted":
						dataTableMain.DefaultView.RowStateFilter=DataViewRowState.Deleted;
						break;
					default:
						break;
				}
				// The grid may show a view of the row-state selector; it shows the default view
				// again, which now holds both choices.
				this.dataGrid1.DataSource=dataTableMain;
			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
                System.Windows.Forms.Cursor.Current=Cursors.Default;
			}

		}

		/// <summary>
		/// Same as GetPrimaryKeyArray, but for a given grid row. Multi-row delete and undo use it.
		/// </summary>
		private object[] GetPrimaryKeyArray(DataGridViewRow paramDataRow)
		{
			try
			{
				// Set the wait mouse cursor.
				System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;

				System.Collections.ArrayList aPrimaryKey=new ArrayList();
			
				
				foreach(DataColumn column in dataTableMain.PrimaryKey)
				{						
					aPrimaryKey.Add(paramDataRow.Cells[column.ColumnName].Value);
				}

				// Restore the default mouse cursor.
				System.Windows.Forms.Cursor.Current=Cursors.Default;

				object[] oReturnArray= aPrimaryKey.ToArray(); 	

				return oReturnArray;
			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
				System.Windows.Forms.Cursor.Current=Cursors.Default;
				return null;
			}
		}

		
		/// <summary>
		/// Acts only when the form is shown as a dialog: it stores the current row and closes with
		/// OK. Non-modal forms ignore double-clicks.
		/// </summary>
		private void dataGrid1_CellMouseDoubleClick(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
		{
			try
			{
				if(this.Modal==true)
				{
					this.DialogResultSelectedDataRow=GetCurrentDataRow();
					this.DialogResult=System.Windows.Forms.DialogResult.OK;
					this.Close();
				}
			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
				System.Windows.Forms.Cursor.Current=Cursors.Default;
			}
		}

		/// <summary>
		/// Type-ahead search: each key restarts the timer, appends the character and moves to the
		/// first row whose value in the current column matches. Text-like types match by prefix
		/// (LIKE 'ab*'), while numbers need equality, so typing 1 then 2 tries = 1, then = 12. When
		/// the selector has set a DataView as source, the cast fails and the empty catch leaves the
		/// grid as it is.
		/// </summary>
		private void dataGrid1_KeyPress(object sender,KeyPressEventArgs e)
		{
			try
			{
				this.SearchStringTimer.Stop();
				// Two seconds of no typing lets the tick clear the search text.
				this.SearchStringTimer.Interval=2000;
				this.SearchStringTimer.Start();

				this.SearchString+=e.KeyChar.ToString();

				int iAktivColumn=dataGrid1.CurrentCell.ColumnIndex;
				DataTable dtLookupTable=(DataTable)dataGrid1.DataSource;
				// The grid column index is used as a table column index, so the grid columns must
				// stay in table order.
				string sColumnNameLookupValue=dtLookupTable.Columns[iAktivColumn].ColumnName;
				string sFilter="";

				switch(dtLookupTable.Columns[iAktivColumn].DataType.Name.ToString())
				{
					case "DateTime":
						sFilter=sColumnNameLookupValue + " like '" + SearchString + "*'";
						break;
					case "Boolean":
						sFilter=sColumnNameLookupValue + " like '" + SearchString + "*'";
						break;
					case "Byte":
						sFilter=sColumnNameLookupValue + " like '" + SearchString + "*'";
						break;
					case "Char":
						sFilter=sColumnNameLookupValue + " like '" + SearchString + "*'";
						break;
					case "Decimal":
						sFilter=sColumnNameLookupValue + " = " + SearchString;
						break;
					case "Double":
						sFilter=sColumnNameLookupValue + " = " + SearchString;
						break;
					case "Int16":
						sFilter=sColumnNameLookupValue + " = " + SearchString;
						break;
					case "Int32":
						sFilter=sColumnNameLookupValue + " = " + SearchString;
						break;
					case "Int64":
						sFilter=sColumnNameLookupValue + " = " + SearchString;
						break;
					case "SByte":
						sFilter=sColumnNameLookupValue + " like '" + SearchString + "*'";
						break;
					case "Single":
						sFilter=sColumnNameLookupValue + " = " + SearchString;
						break;
					case "String":
						sFilter=sColumnNameLookupValue + " like '" + SearchString + "*'";
						break;
					case "TimeSpan":
						sFilter=sColumnNameLookupValue + " like '" + SearchString + "*'";
						break;
					case "UInt16":
						sFilter=sColumnNameLookupValue + " = " + SearchString;
						break;
					case "UInt32":
						sFilter=sColumnNameLookupValue + " = " + SearchString;
						break;
					case "UInt64":
						sFilter=sColumnNameLookupValue + " = " + SearchString;
						break;
					default:
						sFilter=sColumnNameLookupValue + " like '" + SearchString + "*'";
						break;
				}

				// The match comes from the table's default row order. Its value is then searched
				// in the bound list to find the grid position.
				DataRow[] drResults=dtLookupTable.Select(sFilter);
				if(drResults.Length>0)
				{
					// BindingSource.Find returns the position in the source's list, which is the
					// order the grid rows follow.
					BindingSource bsFinder=new BindingSource();
					bsFinder.DataSource=dataGrid1.DataSource;
			
					// Searches by the string form of the matched value and takes the first
					// position that equals it.
					int iFoundIndex=bsFinder.Find(sColumnNameLookupValue,drResults[0][sColumnNameLookupValue].ToString());
					if(iFoundIndex>=0)
					{
						dataGrid1.CurrentCell=dataGrid1[dataGrid1.CurrentCell.ColumnIndex,iFoundIndex];
					}
				} 
			}
			catch(System.Exception)
			{
				System.Windows.Forms.Cursor.Current=Cursors.Default;
			}
		}

		/// <summary>
		/// Timer tick: clears the search text and stops the timer until the next key press.
		/// </summary>
		private void ResetSearchString(object myObject,EventArgs myEventArgs)
		{
			try
			{
				this.SearchString="";
				this.SearchStringTimer.Stop();
			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
				System.Windows.Forms.Cursor.Current=Cursors.Default;
			}
		}

		/// <summary>
		/// Writes one table through a command builder on a new connection, without a transaction.
		/// On an error the message is shown. Rows sent before the failure were already accepted by
		/// the adapter, and the rest stay pending. On success the whole table's changes are
		/// accepted.
		/// </summary>
		private void SaveDataTable(string paramTableName)
		{
			try
			{
				// Set the wait mouse cursor.
				System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;
				
				OleDbConnection opConnection=new OleDbConnection(this.opConnectionString);
				opConnection.Open();

				OleDbDataAdapter opAdapter=new OleDbDataAdapter();
				opAdapter.SelectCommand=new OleDbCommand("SELECT * FROM [" + paramTableName + "]",opConnection);

				// The builder derives insert, update and delete commands from the select, and the
				// brackets quote names in them.
				OleDbCommandBuilder opCommandBuilder=new OleDbCommandBuilder(opAdapter);
				opCommandBuilder.QuotePrefix="[";
				opCommandBuilder.QuoteSuffix="]";

				opAdapter.Update(this.opDataSet,paramTableName);

				// Accept changes
				this.opDataSet.Tables[paramTableName].AcceptChanges();
				opConnection.Close();

				// Restore the default mouse cursor.
				System.Windows.Forms.Cursor.Current=Cursors.Default;
			}
			catch(System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
				System.Windows.Forms.Cursor.Current=Cursors.Default;
			}
		}

		/// <summary>
		/// Sizes columns once to the displayed cells, and only when there are rows; an empty table
		/// keeps the default widths.
		/// </summary>
		private void DataTableForm_Load(object sender, System.EventArgs e)
		{
			if(this.dataTableMain.Rows.Count>0)
			{
				this.dataGrid1.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCellsExceptHeader);
			}
		}

		/// <summary>
		/// Sends pending changes of each data-set table that exists as a base table, all in one
		/// read-committed transaction, and returns true after the commit. Rows that fail are logged
		/// and skipped by OnRowUpdated. Any other exception rejects all changes, rolls back and
		/// returns false. The post-processing method runs on the open transaction, so its work
		/// commits or rolls back with the save.
		/// </summary>
		private bool SaveData()
		{
			OleDbConnection opConnection=new OleDbConnection(this.opConnectionString);
			OleDbDataAdapter opAdapter=new OleDbDataAdapter();
			// Rows are accepted only after the commit, so a rollback leaves none accepted.
			opAdapter.AcceptChangesDuringUpdate=false;
			OleDbTransaction opTransactionAll=null;
			string stringErrorLog;

			try
			{
				opConnection.Open();
				opTransactionAll=opConnection.BeginTransaction(IsolationLevel.ReadCommitted);
				// Set the wait mouse cursor.
				System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;

				// Set the filename for errors
				stringErrorLog=System.Windows.Forms.Application.StartupPath + @"\Errors.log";
				// Clears the previous log. File.Delete does not throw when the file is missing.
				System.IO.File.Delete(stringErrorLog);
			
				int i;

				// Tables are walked from the last to the first.
				for (i = opDataSet.Tables.Count - 1; i >= 0; i--)
				{
					DataTable dt = opDataSet.Tables[i];

					// Lists base tables (type TABLE) so views and tables absent from the database
					// are left out of the update. Those tables still reach post-processing below.
					DataTable dt1 = opConnection.GetOleDbSchemaTable(
						OleDbSchemaGuid.Tables,new object[] {null, null, null, "TABLE"});
				
					// Exact name match, case-insensitive by the DataTable default.
					DataRow[] tableFromDb = dt1.Select("TABLE_NAME='" + dt.TableName + "'");
					if(tableFromDb.Length!=0)
					{
						opAdapter.SelectCommand = new OleDbCommand("SELECT * FROM [" + dt.TableName + "]", opConnection);
						opAdapter.SelectCommand.Transaction=opTransactionAll;
						// Key-only commands are built per table and tied to the same connection
						// and transaction.
						if(this.boolLastInWinsConcurrencyControl==true)
						{
							opAdapter.InsertCommand = DataTableUtilities.CreateInsertCommandWherePrimaryKey(dt.TableName,opTransactionAll);
							opAdapter.InsertCommand.Connection=opConnection;
							opAdapter.InsertCommand.Transaction=opTransactionAll;
							opAdapter.UpdateCommand = DataTableUtilities.CreateUpdateCommandWherePrimaryKey(dt.TableName,opTransactionAll);
							opAdapter.UpdateCommand.Connection=opConnection;
							opAdapter.UpdateCommand.Transaction=opTransactionAll;
							opAdapter.DeleteCommand = DataTableUtilities.CreateDeleteCommandWherePrimaryKey(dt.TableName,opTransactionAll);
							opAdapter.DeleteCommand.Connection=opConnection;
							opAdapter.DeleteCommand.Transaction=opTransactionAll;
                        }
                        else
						{
							// The builder attaches itself to the adapter and derives its commands
							// from the select set just above.
							OleDbCommandBuilder opCommandBuilder=new OleDbCommandBuilder(opAdapter);
							opCommandBuilder.QuotePrefix="[";
							opCommandBuilder.QuoteSuffix="]";
						}
						// Routes row failures to OnRowUpdated, which logs each one and lets Update
						// continue.
						opAdapter.RowUpdated+=new OleDbRowUpdatedEventHandler(OnRowUpdated);
						try
						{
							// With AcceptChangesDuringUpdate false, rows keep their state after
							// Update, which the Select calls below depend on.
							opAdapter.Update(dt);
						}
						catch(System.Exception exp)
						{
							// An error that OnRowUpdated does not handle reverts this table and
							// the main table. It is rethrown as an ApplicationException and
							// reaches the outer catch, which rolls back.
							dt.RejectChanges();
							dataTableMain.RejectChanges();

							throw new System.ApplicationException(exp.Message.ToString());
						}
					}

					// The change sets are captured after Update, so rows that failed and were
					// rejected by OnRowUpdated are not among them. Deleted and modified rows are
					// taken from a copy, so they keep their state and values after the live table
					// accepts its changes.
					DataRow[] rowsAdd = dt.Select(null, null, DataViewRowState.Added);
					// Copy is taken twice, once for each state selected.
					DataRow[] rowsDelete =  dt.Copy().Select(null, null, DataViewRowState.Deleted);
					DataRow[] rowsUpdate =  dt.Copy().Select(null, null, DataViewRowState.ModifiedCurrent);

					if(this.stringPostProcessingAssemblyPath!=null)
					{
						// Loads the assembly from the path and finds a public method by name on
						// the named type. It is invoked with a null target, so it must be static
						// and take three DataRow arrays and the transaction.
						System.Reflection.Assembly assemblyPostProcessing=System.Reflection.Assembly.LoadFrom(this.stringPostProcessingAssemblyPath);
						System.Reflection.MethodInfo methodInfoPostProcessing = assemblyPostProcessing.GetType(this.stringPostProcessingAssemblyType).GetMethod(this.stringPostProcessingAssemblyFunction);
						object [] argumentsForMethodInvocation = new object[4] {rowsAdd,rowsDelete,rowsUpdate,opTransactionAll};
						methodInfoPostProcessing.Invoke(null,argumentsForMethodInvocation);
					}
				}
			
				// Commits every table's changes and the post-processing work together.
				opTransactionAll.Commit();
			
				opConnection.Close();
				// The changes are accepted once they are committed.
				this.opDataSet.AcceptChanges();

				// True only if OnRowUpdated logged a skipped row during this save.
				if(System.IO.File.Exists(stringErrorLog))
				{
					System.Windows.Forms.DialogResult result=System.Windows.Forms.MessageBox.Show("Do you want to view error log.","Some errors ocurred",System.Windows.Forms.MessageBoxButtons.YesNo);
					if(result==System.Windows.Forms.DialogResult.Yes)
					{
						// Opens the log in Notepad and leaves it in place.
						Process processErrors=new Process();	
						processErrors.StartInfo.FileName="notepad.exe";
						processErrors.StartInfo.Arguments=stringErrorLog;
						processErrors.Start();
					}
					else
					{
						// Declining removes the log.
						System.IO.File.Delete(stringErrorLog);
					}
				}

				// Restore the default mouse cursor.
				System.Windows.Forms.Cursor.Current=Cursors.Default;

				return true;
			}
			catch(System.Exception exp)
			{
				// Reset changes to the data set and table, unless the database could not be
				// reached and nothing was sent.
				if(opTransactionAll!=null)
				{
					// Pending changes are dropped only when a transaction was started, which means
					// the connection had opened.
					this.opDataSet.RejectChanges();
					this.dataTableMain.RejectChanges();

					// Rollback Transaction
					opTransactionAll.Rollback();
				}
				// Close does nothing on a connection that failed to open.
				opConnection.Close();
				System.Windows.Forms.MessageBox.Show(exp.Message.ToString());
				System.Windows.Forms.Cursor.Current=Cursors.Default;
				// False keeps the Save button from showing its success message.
				return false;
			}
		}
	}
}
