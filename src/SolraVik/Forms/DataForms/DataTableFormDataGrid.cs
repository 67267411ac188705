/*
 * Shows one database table in an editable Windows Forms DataGrid that is loaded through OLE DB
 * into a DataSet. At load, helper utilities add related tables, views and key, null and unique
 * metadata to that DataSet. Every constructor calls ConstructDataTableForm, which loads the data,
 * binds the grid and builds a table style with one column style per table column. The row actions
 * (add, edit, delete, undo, print, double-click pick) read the key of the grid's current row, then
 * find the matching row in dataTableMain or in the database. Changes are written in one of two
 * ways: disconnected mode keeps them in the DataSet until Save sends every table through one
 * transaction, and connected mode deletes directly with parameterized commands.
 */
namespace SolraVik.Forms.DataForms
{
    using System;
    using System.Drawing;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.IO;
    using System.Data;
    using System.Data.OleDb;
    using System.Diagnostics;
    using System.Reflection;
    using SolraVik.Licensing;
    using SolraVik.DBUtilities;
    using SolraVik.Printing;

        /// <summary>
        /// A form over one table. ChangeFilter overrides the DataForm member, and
        /// DataTableFilterForm receives this form so that filter lists can be applied through it.
        /// Most handlers catch their own exceptions, show the message and reset the cursor, so a
        /// failing action leaves the form open.
        /// </summary>
        [LicenseProvider(typeof(DorvoZa))]
        public class DataTableFormDataGrid : SolraVik.Forms.DataForms.DataForm
        {
            #region Member Variables

            private bool boolValidLicense;
            private System.ComponentModel.Container components;
            private System.Windows.Forms.DataGrid dataGrid1;
            /// <summary>
            /// The adapter that filled opDataSet at load. buttonEdit_Click declares a local
            /// variable with the same name, which hides this field inside that method.
            /// </summary>
            private System.Data.OleDb.OleDbDataAdapter opAdapter;
            /// <summary>
            /// Holds the main table along with any related tables and views added during
            /// construction. During construction this field is replaced by the DataSet that
            /// CreateDataSetWithViewsFromDataSet returns. buttonSave_Click writes back every table
            /// in this set, not only the main one.
            /// </summary>
            private System.Data.DataSet opDataSet;
            /// <summary>
            /// The title handed to DataGridPrinter. When the licence check fails, stringFreeEdition
            /// is appended to it.
            /// </summary>
            private string stringPrintingCaption;
            /// <summary>
            /// Later operations do not keep a connection open between calls. Each one opens and
            /// closes its own connection, built from this string.
            /// </summary>
            private string opConnectionString;
        /// <summary>
        /// The table bound to the grid, whose primary key drives every row lookup. It must always
        /// refer to the table inside the current opDataSet. This is why it is fetched again by name
        /// after that set is replaced.
        /// </summary>
        private System.Data.DataTable dataTableMain;

            /// <summary>
            /// When true, edits and deletes stay in the DataSet until they are saved. When false,
            /// deletes go straight to the database, and Edit fetches a fresh copy of the row from
            /// the database.
            /// </summary>
            private bool boolDisconectedMode;
            /// <summary>
            /// Valid only together with disconnected mode, which the constructor enforces. After a
            /// confirmed delete, it makes buttonDelete_Click call SaveDataTable at once.
            /// </summary>
            private bool boolAutoSaveToDatabase;

            /// <summary>
            /// When the path is not null, buttonSave_Click loads this assembly once for each table
            /// it saves. It finds the type and method by these names and calls the method as a
            /// static method with the row arrays and the open transaction.
            /// </summary>
            private string stringPostProcessingAssemblyPath;
            private string stringPostProcessingAssemblyType;
            private string stringPostProcessingAssemblyFunction;
            /// <summary>
            /// Not read by this form. This table and the context-menu table below are passed on as
            /// they are to each AddNewForm the form opens.
            /// </summary>
            private System.Data.DataTable dataTableVerifyFunctions;
            private System.Data.DataTable dataTableContextMenuFunctions;

            private bool boolConfigMode;
            /// <summary>
            /// Passed to DataGridPrinter to control whether the grid's back colours appear on the
            /// printout.
            /// </summary>
            private bool boolPrintDataGridBackColor;

            /// <summary>
            /// Appended to the window title and the print caption when the licence check in
            /// ConstructDataTableForm fails.
            /// </summary>
            private string stringFreeEdition = " - DataForms.Net Free Edition (c) SolraVik www.vendor.example/net";
            /// <summary>
            /// Chooses how buttonSave_Click builds the adapter commands. True uses the
            /// ...WherePrimaryKey helpers from DataTableUtilities, and false lets an
            /// OleDbCommandBuilder generate the commands.
            /// </summary>
            private bool boolLastInWinsConcurrencyControl;

            private System.Windows.Forms.Button buttonUndo;
            private System.Windows.Forms.Button buttonSave;
            private System.Windows.Forms.Button buttonAdd;
            private System.Windows.Forms.Button buttonEdit;
            private System.Windows.Forms.Button buttonDelete;
            private System.Windows.Forms.Button buttonPrint;
            private System.Windows.Forms.Button buttonFind;
            /// <summary>
            /// Its item texts are Current, Added, Modified and Deleted. Several methods switch on
            /// its Text, so renaming an item changes their behaviour without any error: for
            /// example, GetDataViewRowStateInDataGrid falls back to CurrentRows.
            /// </summary>
            private SolraVik.Controls.MCComboBox mcComboBoxRecordStates;
            private object[,] arrayCalculatedColumns;
            /// <summary>
            /// Set by a double-click just before the form closes with DialogResult.OK. A caller
            /// that opened the form with ShowDialog reads the picked row from this field.
            /// </summary>
            public System.Data.DataRow DialogResultSelectedDataRow;
            /// <summary>
            /// The filter strings applied most recently. buttonFind_Click hands them to the filter
            /// form so it starts from the current list, and ChangeFilter replaces the list.
            /// </summary>
            private ArrayList arrayListFilters = new ArrayList();
            /// <summary>
            /// The characters typed so far for jump-to-row search. The search starts over when more
            /// than two seconds pass between keys.
            /// </summary>
            private string stringSearch = "";
            /// <summary>
            /// Starts at DateTime.MinValue, so the gap before the very first key is always more
            /// than two seconds, and that key starts a new search text.
            /// </summary>
            private DateTime dateTimeLastSearchKey;
        #endregion

            /// <summary>
            /// Short form with these defaults: disconnected mode, auto-save on, changes allowed, no
            /// post-processing assembly, no verify or context-menu tables, config mode off, back
            /// colours printed, 8-point grid font, and the primary-key save commands.
            /// </summary>
            public DataTableFormDataGrid(
                    string paramPrintingCaption,
                    string paramConnectionString,
                    string paramTableName)
            {
                ConstructDataTableForm(paramPrintingCaption, paramConnectionString, paramTableName, true, true, true, null, null, null, null, null, false, true, 8.0f, true);

            }

            /// <summary>
            /// Same as the full constructor, except that null is passed for the context-menu table.
            /// </summary>
            public DataTableFormDataGrid(string paramPrintingCaption,
                string paramConnectionString,
                string paramTableName,
                bool paramDisconectedMode,
                bool paramAutoSaveToDatabase,
                bool paramAllowChanges,
                string paramPostProcessingAssemblyPath,
                string paramPostProcessingAssemblyType,
                string paramPostProcessingAssemblyFunction,
                System.Data.DataTable paramDataTableVerifyFunctions,
                bool paramConfigMode, bool paramPrintDataGridBackColor, float paramGridFontSize, bool paramLastInWinsConcurrencyControl)
            {
                ConstructDataTableForm(paramPrintingCaption, paramConnectionString, paramTableName, paramDisconectedMode, paramAutoSaveToDatabase, paramAllowChanges, paramPostProcessingAssemblyPath, paramPostProcessingAssemblyType, paramPostProcessingAssemblyFunction, paramDataTableVerifyFunctions, null, paramConfigMode, paramPrintDataGridBackColor, paramGridFontSize, paramLastInWinsConcurrencyControl);
            }

            public DataTableFormDataGrid(string paramPrintingCaption,
                                   string paramConnectionString,
                                   string paramTableName,
                                   bool paramDisconectedMode,
                                   bool paramAutoSaveToDatabase,
                                   bool paramAllowChanges,
                                   string paramPostProcessingAssemblyPath,
                                   string paramPostProcessingAssemblyType,
                                   string paramPostProcessingAssemblyFunction,
                                   System.Data.DataTable paramDataTableVerifyFunctions,
                                   System.Data.DataTable paramDataTableContextMenuFunctions,
                                   bool paramConfigMode, bool paramPrintDataGridBackColor, float paramGridFontSize, bool paramLastInWinsConcurrencyControl)
            {
                ConstructDataTableForm(paramPrintingCaption, paramConnectionString, paramTableName, paramDisconectedMode, paramAutoSaveToDatabase, paramAllowChanges, paramPostProcessingAssemblyPath, paramPostProcessingAssemblyType, paramPostProcessingAssemblyFunction, paramDataTableVerifyFunctions, paramDataTableContextMenuFunctions, paramConfigMode, paramPrintDataGridBackColor, paramGridFontSize, paramLastInWinsConcurrencyControl);
            }


            /// <summary>
            /// Shared body of the constructors. It sets up the controls, hides buttons according to
            /// the mode flags, loads the table and its schema, binds the grid and adds the table
            /// style. Any exception is rethrown to the caller after the cursor is reset.
            /// </summary>
            private void ConstructDataTableForm(string paramPrintingCaption,
                                   string paramConnectionString,
                                   string paramTableName,
                                   bool paramDisconectedMode,
                                   bool paramAutoSaveToDatabase,
                                   bool paramAllowChanges,
                                   string paramPostProcessingAssemblyPath,
                                   string paramPostProcessingAssemblyType,
                                   string paramPostProcessingAssemblyFunction,
                                   System.Data.DataTable paramDataTableVerifyFunctions,
                                   System.Data.DataTable paramDataTableContextMenuFunctions,
                                   bool paramConfigMode, bool paramPrintDataGridBackColor, float paramGridFontSize, bool paramLastInWinsConcurrencyControl)
            {

                  try
                  {  
                        // Must run first, because the buttons and the grid are created here and
                        // are used by every step that follows.
                        InitializeComponent();

                        // The result only changes the caption text. The form works the same
                        // whether or not the licence check passes.
                        bool validLicense = (System.ComponentModel.LicenseManager.IsValid(typeof(DataTableForm)));

                        this.stringPostProcessingAssemblyPath = paramPostProcessingAssemblyPath;
                        this.stringPostProcessingAssemblyType = paramPostProcessingAssemblyType;
                        this.stringPostProcessingAssemblyFunction = paramPostProcessingAssemblyFunction;
                        this.dataTableVerifyFunctions = paramDataTableVerifyFunctions;
                        this.dataTableContextMenuFunctions = paramDataTableContextMenuFunctions;

                        this.boolConfigMode = paramConfigMode;
                        this.boolPrintDataGridBackColor = paramPrintDataGridBackColor;
                        this.boolLastInWinsConcurrencyControl = paramLastInWinsConcurrencyControl;

                        // Resource strings replace the texts set by the designer, so the buttons
                        // follow the current UI culture.
                        this.buttonDelete.Text = ResourceUtility.GetResourceString("strDelete");
                        this.buttonEdit.Text = ResourceUtility.GetResourceString("strEdit");
                        this.buttonAdd.Text = ResourceUtility.GetResourceString("strAdd");
                        this.buttonUndo.Text = ResourceUtility.GetResourceString("strUndo");
                        this.buttonSave.Text = ResourceUtility.GetResourceString("strSave");
                        this.buttonPrint.Text = ResourceUtility.GetResourceString("strPrint");
                        this.buttonFind.Text = ResourceUtility.GetResourceString("strFilter");

                        // Creates a new font of the same family at the requested size, used by the
                        // cells, caption and headers alike. This must happen before
                        // CreateDataGridTableStyle runs, because that method copies HeaderFont
                        // into the style.
                        this.dataGrid1.Font = new System.Drawing.Font(this.dataGrid1.Font.FontFamily, paramGridFontSize);
                        this.dataGrid1.CaptionFont = this.dataGrid1.Font;
                        this.dataGrid1.HeaderFont = this.dataGrid1.Font;

                        // The wait cursor is reset either at the end of the try block or in the
                        // catch block.
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        stringPrintingCaption = paramPrintingCaption;
                        if (!validLicense)
                        {
                              stringPrintingCaption += stringFreeEdition;
                        }

                        opConnectionString = paramConnectionString;

                        boolDisconectedMode = paramDisconectedMode;
                        boolAutoSaveToDatabase = paramAutoSaveToDatabase;

                        // Auto-save writes changes from the DataSet. Without disconnected mode
                        // there are no such pending changes, so this combination is refused before
                        // any database work starts.
                        if ((!boolDisconectedMode) & (boolAutoSaveToDatabase))
                              throw new System.ApplicationException("DisconectedMode is false and AutoSave is true. This is not suported.");

                        // Save and Undo apply only to pending changes that the user saves by hand.
                        // They are hidden in connected mode, and also when auto-save saves each
                        // change at once. For example, the short constructor hides both because
                        // auto-save is on.
                        if (!boolDisconectedMode)
                        {
                              this.buttonSave.Visible = false;
                              this.buttonUndo.Visible = false;
                        }

                        if (boolAutoSaveToDatabase)
                        {
                              this.buttonSave.Visible = false;
                              this.buttonUndo.Visible = false;
                        }

                        // A read-only form hides every button that changes data. Filter and Print
                        // stay available.
                        if (!paramAllowChanges)
                        {
                              this.buttonSave.Visible = false;
                              this.buttonAdd.Visible = false;
                              this.buttonEdit.Visible = false;
                              this.buttonDelete.Visible = false;
                        }

                        //Db utilities

                        System.Data.OleDb.OleDbConnection opConnection = new System.Data.OleDb.OleDbConnection(paramConnectionString);

                        // Loads every row and column of the table. The timeout of 600 seconds lets
                        // slow loads of large tables finish.
                        opAdapter = new System.Data.OleDb.OleDbDataAdapter("SELECT * FROM [" + paramTableName + "]", opConnection);
                        opAdapter.SelectCommand.CommandTimeout = 600;
                        // The connection is opened here so that it stays open across Fill,
                        // FillSchema and the schema helpers. Otherwise the adapter would open and
                        // close it around each of its own calls.
                        opConnection.Open();

                        opDataSet = new System.Data.DataSet(paramTableName);

                        // FillSchema with SchemaType.Source adds the primary key and column
                        // constraints. Rows.Find, WhereClause and CreatePrimaryKeyCommand all
                        // depend on that key; when the table has no key, PrimaryKey stays empty.
                        opAdapter.Fill(opDataSet, paramTableName);
                        opAdapter.FillSchema(opDataSet, System.Data.SchemaType.Source);

                        dataTableMain = opDataSet.Tables[paramTableName];
                        opAdapter.FillSchema(dataTableMain, System.Data.SchemaType.Source); ;

                        // These calls add related tables and relations to opDataSet. They also
                        // record key, foreign-key, null and unique information on its columns, all
                        // read through the open connection.
                        SolraVik.DBUtilities.SchemaHelper.InferDataRelations(opConnection, opDataSet, dataTableMain.TableName, true, true, true, true, false, false);
                        SolraVik.DBUtilities.SchemaHelper.InferDataRelationsRecursion(opConnection, opDataSet, dataTableMain.TableName, true, true, true, true, false, false);
                        SolraVik.DBUtilities.DataTableUtilities.SetPrimaryKeyExtendedProperty(opDataSet);
                        SolraVik.DBUtilities.DataTableUtilities.SetForeignKeyExtendedProperty(opDataSet);
                        SolraVik.DBUtilities.DataTableUtilities.SetAllowDBNullProperty(opDataSet, opConnection);
                        SolraVik.DBUtilities.DataTableUtilities.SetUniqueProperty(opDataSet, opConnection);

                        // The DataSet is replaced here. The old dataTableMain belongs to the
                        // discarded set, so it is looked up again by name in the new one.
                        opDataSet = SolraVik.DBUtilities.DataTableUtilities.CreateDataSetWithViewsFromDataSet(opDataSet, opConnection);
                        dataTableMain = opDataSet.Tables[dataTableMain.TableName];


                        // The grid is bound to the table itself, so it shows the table's default
                        // view. ChangeFilter later sets that view's filters.
                        dataGrid1.DataSource = opDataSet.Tables[paramTableName];

                        // The same relation and property steps run again on the new DataSet, so
                        // its tables carry this information too.
                        SolraVik.DBUtilities.SchemaHelper.InferDataRelations(opConnection, opDataSet, dataTableMain.TableName, true, true, true, true, false, false);
                        SolraVik.DBUtilities.SchemaHelper.InferDataRelationsRecursion(opConnection, opDataSet, dataTableMain.TableName, true, true, true, true, false, false);
                        SolraVik.DBUtilities.DataTableUtilities.SetPrimaryKeyExtendedProperty(opDataSet);
                        SolraVik.DBUtilities.DataTableUtilities.SetForeignKeyExtendedProperty(opDataSet);
                        SolraVik.DBUtilities.DataTableUtilities.SetAllowDBNullProperty(opDataSet, opConnection);
                        SolraVik.DBUtilities.DataTableUtilities.SetUniqueProperty(opDataSet, opConnection);

                        DataTableUtilities.SetLookUpExtendedPropertyForTableView(dataTableMain, opConnection);

                        //Creating new form
                        dataGrid1.CaptionText = dataTableMain.TableName;
                        this.Text = dataTableMain.TableName;
                        if(!validLicense)
                            this.Text = this.Text + stringFreeEdition;


                        // The style's MappingName is the table name, which lets the grid apply it
                        // to the bound table. Other methods also look up TableStyles[table name]
                        // to map key columns to grid column positions.
                        dataGrid1.TableStyles.Add(CreateDataGridTableStyle());

                        // Closed only on success. If an exception is thrown, the local connection
                        // is not closed before the exception is rethrown.
                        opConnection.Close();
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                  }
                  catch (System.Exception)
                  {
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                      // A form that could not load is not shown; the caller reports the error.
                      throw;
                  }
            }

            /// <summary>
            /// Disposes the designer's component container when it exists, then lets the base form
            /// dispose its controls.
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

            /// <summary>
            /// Builds a style that copies the grid's look and adds one column style per DataColumn,
            /// in table order. GetPrimaryKeyArray and the key search count positions in this same
            /// collection. On an exception, the message is shown and an empty style with no columns
            /// is returned.
            /// </summary>
            private DataGridTableStyle CreateDataGridTableStyle()
            {
                try
                {
                    //Creating DataGridTableStyle

                    DataGridTableStyle dg = new DataGridTableStyle();

                    // Must equal the table name. Otherwise the grid ignores the style and falls
                    // back to its default columns.
                    dg.MappingName = dataTableMain.TableName;

                    dg.AllowSorting = dataGrid1.AllowSorting;
                    dg.AlternatingBackColor = dataGrid1.AlternatingBackColor;
                    dg.BackColor = dataGrid1.BackColor;
                    dg.ColumnHeadersVisible = dataGrid1.ColumnHeadersVisible;
                    dg.ForeColor = dataGrid1.ForeColor;
                    dg.GridLineColor = dataGrid1.GridLineColor;
                    dg.GridLineStyle = dataGrid1.GridLineStyle;
                    dg.HeaderBackColor = dataGrid1.HeaderBackColor;
                    dg.HeaderFont = dataGrid1.HeaderFont;
                    dg.HeaderForeColor = dataGrid1.HeaderForeColor;
                    dg.LinkColor = dataGrid1.LinkColor;
                    dg.PreferredColumnWidth = dataGrid1.PreferredColumnWidth;
                    dg.PreferredRowHeight = dataGrid1.PreferredRowHeight;
                    dg.ReadOnly = dataGrid1.ReadOnly;
                    dg.RowHeadersVisible = dataGrid1.RowHeadersVisible;
                    dg.RowHeaderWidth = dataGrid1.RowHeaderWidth;
                    dg.SelectionBackColor = dataGrid1.SelectionBackColor;
                    dg.SelectionForeColor = dataGrid1.SelectionForeColor;
                    dg.Site = dataGrid1.Site;


                    //Creating columns
                    foreach (System.Data.DataColumn col in dataTableMain.Columns)
                    {
                        // Boolean columns get a check-box column. Every other type gets a text-box
                        // column, which is formatted according to its type.
                        if (col.DataType != typeof(bool))
                        {
                            System.Windows.Forms.DataGridTextBoxColumn colStyle = new System.Windows.Forms.DataGridTextBoxColumn();

                            // Switches on the CLR type name. Decimal, Double and Single are
                            // right-aligned with the format "0.00########": at least two decimals
                            // and up to ten. For example, 3.5 shows as 3.50, 2 as 2.00, and
                            // 1.23456 as 1.23456. Int16 and Int32 are only right-aligned, and any
                            // type not listed keeps the default alignment.
                            switch (col.DataType.Name.ToString())
                            {
                                case "Byte"    : break;
                                case "Char"    : break;
                                case "DateTime": break;
                                case "Decimal" :
                                {
                                    colStyle.Alignment = HorizontalAlignment.Right;
                                    colStyle.Format = "0.00########";
                                    break;
                                }
                                case "Double":
                                {
                                    colStyle.Alignment = HorizontalAlignment.Right;
                                    colStyle.Format = "0.00########";
                                    break;
                                }
                                case "Int16"   :
                                {
                                    colStyle.Alignment = HorizontalAlignment.Right;
                                    break;
                                }
                                case "Int32"   :
                                {
                                    colStyle.Alignment = HorizontalAlignment.Right;
                                    break;
                                }
                                case "Single":
                                {
                                    colStyle.Alignment = HorizontalAlignment.Right;
                                    colStyle.Format = "0.00########";
                                    break;
                                }
                                case "SByte": break;
                                case "String": break;
                                case "TimeSpan":break;
                                default: break;
                            }
                            // The header shows the raw column name, with no caption lookup.
                            colStyle.MappingName = col.ColumnName;
                            colStyle.HeaderText = col.ColumnName;
                            // A click on a cell puts the keys into the cell's text box, so typing
                            // there searches too.
                            colStyle.TextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dataGrid1_KeyPress);
                            dg.GridColumnStyles.Add(colStyle);
                        }
                        else
                        {
                            // Check-box columns do not get the text-box KeyPress hook, so keys are
                            // passed to the search only from text cells or from the grid itself.
                            DataGridBoolColumn colStyle = new DataGridBoolColumn();
                            colStyle.MappingName = col.ColumnName;
                            colStyle.HeaderText = col.ColumnName;

                            dg.GridColumnStyles.Add(colStyle);

                        }
                    }

                    return dg;
                }
                catch(System.Exception exc)
                {
           		      MessageBox.Show(exc.Message.ToString());
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                      return new DataGridTableStyle();
                }

            }


            #region Windows Form Designer generated code
            /// <summary>
            /// Required method for Designer support - do not modify
            /// the contents of this method with the code editor.
            /// </summary>
            private void InitializeComponent()
            {
                  System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataTableForm));
                  this.dataGrid1 = new System.Windows.Forms.DataGrid();
                  this.buttonDelete = new System.Windows.Forms.Button();
                  this.buttonEdit = new System.Windows.Forms.Button();
                  this.buttonAdd = new System.Windows.Forms.Button();
                  this.buttonFind = new System.Windows.Forms.Button();
                  this.buttonPrint = new System.Windows.Forms.Button();
                  this.buttonSave = new System.Windows.Forms.Button();
                  this.mcComboBoxRecordStates = new SolraVik.Controls.MCComboBox();
                  this.buttonUndo = new System.Windows.Forms.Button();
                  ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
                  this.SuspendLayout();
		      this.dataGrid1.AlternatingBackColor = System.Drawing.Color.LightGray;
		      this.dataGrid1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		      this.dataGrid1.BackColor = System.Drawing.Color.Gainsboro;
		      this.dataGrid1.BackgroundColor = System.Drawing.Color.Silver;
		      this.dataGrid1.BorderStyle = System.Windows.Forms.BorderStyle.None;
       		  this.dataGrid1.CaptionBackColor = System.Drawing.Color.LightSteelBlue;
		      this.dataGrid1.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
		      this.dataGrid1.CaptionForeColor = System.Drawing.Color.MidnightBlue;
        	  this.dataGrid1.DataMember = "";
        	  this.dataGrid1.FlatMode = true;
        	  this.dataGrid1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
        	  this.dataGrid1.ForeColor = System.Drawing.Color.Black;
        	  this.dataGrid1.GridLineColor = System.Drawing.Color.DimGray;
        	  this.dataGrid1.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
        	  this.dataGrid1.HeaderBackColor = System.Drawing.Color.MidnightBlue;
        	  this.dataGrid1.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
        	  this.dataGrid1.HeaderForeColor = System.Drawing.Color.White;
        	  this.dataGrid1.LinkColor = System.Drawing.Color.MidnightBlue;
        	  this.dataGrid1.Location = new System.Drawing.Point(7, 49);
        	  this.dataGrid1.Name = "dataGrid1";
        	  this.dataGrid1.ParentRowsBackColor = System.Drawing.Color.DarkGray;
        	  this.dataGrid1.ParentRowsForeColor = System.Drawing.Color.Black;
        	  this.dataGrid1.ReadOnly = true;
        	  this.dataGrid1.SelectionBackColor = System.Drawing.Color.CadetBlue;
        	  this.dataGrid1.SelectionForeColor = System.Drawing.Color.White;
        	  this.dataGrid1.Size = new System.Drawing.Size(563, 201);
        	  this.dataGrid1.TabIndex = 0;
		      this.dataGrid1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.dataGrid1_MouseDoubleClick);
        	  this.dataGrid1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dataGrid1_KeyPress);
        	  this.buttonDelete.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		      this.buttonDelete.Image = ((System.Drawing.Image)(resources.GetObject("buttonDelete.Image")));
		      this.buttonDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		      this.buttonDelete.Location = new System.Drawing.Point(503, 264);
        	  this.buttonDelete.Name = "buttonDelete";
        	  this.buttonDelete.Size = new System.Drawing.Size(67, 21);
        	  this.buttonDelete.TabIndex = 1;
        	  this.buttonDelete.Text = "&Delete";
		      this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
		      this.buttonEdit.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		      this.buttonEdit.Image = ((System.Drawing.Image)(resources.GetObject("buttonEdit.Image")));
		      this.buttonEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		      this.buttonEdit.Location = new System.Drawing.Point(424, 264);
        	  this.buttonEdit.Name = "buttonEdit";
        	  this.buttonEdit.Size = new System.Drawing.Size(67, 21);
        	  this.buttonEdit.TabIndex = 2;
        	  this.buttonEdit.Text = "&Edit";
		      this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
		      this.buttonAdd.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		      this.buttonAdd.Image = ((System.Drawing.Image)(resources.GetObject("buttonAdd.Image")));
		      this.buttonAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		      this.buttonAdd.Location = new System.Drawing.Point(344, 264);
        	  this.buttonAdd.Name = "buttonAdd";
        	  this.buttonAdd.Size = new System.Drawing.Size(67, 21);
        	  this.buttonAdd.TabIndex = 3;
        	  this.buttonAdd.Text = "&Add";
		      this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
		      this.buttonFind.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
		      this.buttonFind.Image = ((System.Drawing.Image)(resources.GetObject("buttonFind.Image")));
		      this.buttonFind.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		      this.buttonFind.Location = new System.Drawing.Point(503, 14);
        	  this.buttonFind.Name = "buttonFind";
        	  this.buttonFind.Size = new System.Drawing.Size(67, 21);
        	  this.buttonFind.TabIndex = 7;
        	  this.buttonFind.Text = "&Filter";
		      this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
		      this.buttonPrint.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
		      this.buttonPrint.Image = ((System.Drawing.Image)(resources.GetObject("buttonPrint.Image")));
		      this.buttonPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		      this.buttonPrint.Location = new System.Drawing.Point(8, 264);
        	  this.buttonPrint.Name = "buttonPrint";
        	  this.buttonPrint.Size = new System.Drawing.Size(67, 21);
        	  this.buttonPrint.TabIndex = 8;
        	  this.buttonPrint.Text = "&Print";
		      this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
		      this.buttonSave.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		      this.buttonSave.Image = ((System.Drawing.Image)(resources.GetObject("buttonSave.Image")));
		      this.buttonSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		      this.buttonSave.Location = new System.Drawing.Point(184, 264);
        	  this.buttonSave.Name = "buttonSave";
        	  this.buttonSave.Size = new System.Drawing.Size(67, 21);
        	  this.buttonSave.TabIndex = 9;
        	  this.buttonSave.Text = "&Save";
		      this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
		      this.mcComboBoxRecordStates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		      this.mcComboBoxRecordStates.Items.AddRange(new object[] {
			   "Current",
			   "Added",
			   "Modified",
			   "Deleted"});
		      this.mcComboBoxRecordStates.Location = new System.Drawing.Point(8, 14);
        	  this.mcComboBoxRecordStates.Name = "mcComboBoxRecordStates";
        	  this.mcComboBoxRecordStates.Size = new System.Drawing.Size(159, 21);
        	  this.mcComboBoxRecordStates.TabIndex = 10;
		      this.mcComboBoxRecordStates.SelectedIndexChanged += new System.EventHandler(this.mcComboBoxRecordStates_SelectedIndexChanged);
		      this.buttonUndo.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		      this.buttonUndo.Image = ((System.Drawing.Image)(resources.GetObject("buttonUndo.Image")));
		      this.buttonUndo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		      this.buttonUndo.Location = new System.Drawing.Point(264, 264);
        	  this.buttonUndo.Name = "buttonUndo";
        	  this.buttonUndo.Size = new System.Drawing.Size(67, 21);
        	  this.buttonUndo.TabIndex = 12;
        	  this.buttonUndo.Text = "&Undo";
		      this.buttonUndo.Click += new System.EventHandler(this.buttonUndo_Click);
		      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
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
                  this.StartPosition = FormStartPosition.Manual;
		      this.Text = "DataTableForm";
                  ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
                  this.ResumeLayout(false);

            }
            #endregion


            /// <summary>
            /// Opens AddNewForm modally for a new record. The argument where Edit passes the row to
            /// change is null here.
            /// </summary>
            private void buttonAdd_Click(object sender, System.EventArgs e)
            {
                  try
                  {
			    AddNewForm frm = new AddNewForm(opConnectionString, dataTableMain.TableName, dataTableMain, boolDisconectedMode, boolAutoSaveToDatabase,
                                           null, null, dataTableVerifyFunctions, dataTableContextMenuFunctions, boolConfigMode, this.arrayCalculatedColumns, null,
                                           this.stringPostProcessingAssemblyPath, this.stringPostProcessingAssemblyType, this.stringPostProcessingAssemblyFunction);
			    frm.ShowDialog();
		      }
		      catch (System.Exception exc)
		      {
   			      MessageBox.Show(exc.Message.ToString());
   			      Cursor.Current = Cursors.Default;
		      }
            }

            /// <summary>
            /// The filter form receives this form, the current filter list and the table.
            /// ChangeFilter below is the method that applies a new list of filter strings.
            /// </summary>
            private void buttonFind_Click(object sender, System.EventArgs e)
            {
                  try
                  {
                        Form frmFilter = new DataTableFilterForm(this, arrayListFilters, dataTableMain);
                        frmFilter.ShowDialog();
                  }
                  catch (System.Exception exc)
                  {
                        MessageBox.Show(exc.Message.ToString());
                        Cursor.Current = Cursors.Default;
                  }
            }

            /// <summary>
            /// Disconnected mode edits the local row found by key. Connected mode first fetches
            /// that row again from the database, so the edit starts from the stored values rather
            /// than those loaded at startup.
            /// </summary>
            private void buttonEdit_Click(object sender, System.EventArgs e)
            {
			  try
			  {
				  if (boolDisconectedMode)
				  {
					  Cursor.Current = Cursors.WaitCursor;
					  AddNewForm frm = new AddNewForm(opConnectionString, dataTableMain.TableName, dataTableMain, boolDisconectedMode, boolAutoSaveToDatabase, null,
                                                     GetCurrentDataRow(), dataTableVerifyFunctions, dataTableContextMenuFunctions, boolConfigMode, this.arrayCalculatedColumns, null,
                                                     this.stringPostProcessingAssemblyPath, this.stringPostProcessingAssemblyType, this.stringPostProcessingAssemblyFunction);
					  Cursor.Current = Cursors.Default;
					  frm.ShowDialog();
				  }
				  else
				  {
					  Cursor.Current = Cursors.WaitCursor;
					  // Reads the key values from the grid. CreatePrimaryKeyCommand passes them as
					  // parameters, and they fill a new table that holds only the matching row.
					  System.Data.OleDb.OleDbConnection opConnection = new System.Data.OleDb.OleDbConnection(opConnectionString);
					  System.Data.OleDb.OleDbDataAdapter opAdapter =
						  new System.Data.OleDb.OleDbDataAdapter(CreatePrimaryKeyCommand("SELECT * FROM [" + dataTableMain.TableName + "]",
						  GetPrimaryKeyArray(), opConnection));
					  opConnection.Open();
					  System.Data.DataTable dataTable = new System.Data.DataTable(dataTableMain.TableName);
					  // If another user has deleted the row, the table comes back empty. Rows[0]
					  // then throws, and the catch block shows the message.
					  opAdapter.Fill(dataTable);
					  opConnection.Close();

					  AddNewForm frm = new AddNewForm(opConnectionString, dataTableMain.TableName, dataTableMain, boolDisconectedMode, boolAutoSaveToDatabase, null,
						  dataTable.Rows[0], dataTableVerifyFunctions, dataTableContextMenuFunctions, boolConfigMode, this.arrayCalculatedColumns, null,
                          this.stringPostProcessingAssemblyPath, this.stringPostProcessingAssemblyType, this.stringPostProcessingAssemblyFunction);
					  Cursor.Current = Cursors.Default;
					  frm.ShowDialog();
				  }
			  }
			  catch (System.Exception exc)
			  {
				  MessageBox.Show(exc.Message.ToString());
				  Cursor.Current = Cursors.Default;
			  }
            }

            /// <summary>
            /// Opens a print preview of the grid's current contents using the caption prepared in
            /// the constructor.
            /// </summary>
            private void buttonPrint_Click(object sender, System.EventArgs e)
            {
                  try
                  {
                        SolraVik.Printing.DataGridPrinter dataGridPrinter = new SolraVik.Printing.DataGridPrinter(dataGrid1, dataTableMain, stringPrintingCaption, "",
                                                                                                                  this.boolPrintDataGridBackColor);
                        dataGridPrinter.PrintPreviewDataGrid();
                  }
                  catch (System.Exception exc)
                  {
           		      MessageBox.Show(exc.Message.ToString());
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                  }
            }

            /// <summary>
            /// Finds the local row that matches the key in the grid's current row. If nothing
            /// matches, indexing [0] throws and the caller shows the error.
            /// </summary>
            private System.Data.DataRow GetCurrentDataRow()
            {
                  try
                  {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                        // Select with only a filter expression searches current rows. A row listed
                        // in the Deleted view is therefore not found here, and the [0] indexing
                        // throws.
                        System.Data.DataRow dataRow = dataTableMain.Select(WhereClause(GetPrimaryKeyArray()))[0];

                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        return dataRow;
                  }
                  catch (System.Exception)
                  {
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                      throw;
                  }
            }


            private System.Data.OleDb.OleDbCommand CreatePrimaryKeyCommand(string paramCommandText, object[] paramArrayPrimaryKey, System.Data.OleDb.OleDbConnection paramConnection)
            {
                  System.Data.OleDb.OleDbCommand opCommand = new System.Data.OleDb.OleDbCommand();
                  opCommand.Connection = paramConnection;
                  string strWhereClause = "";
                  for (int i = 0; i < dataTableMain.PrimaryKey.Length; i++)
                  {
                        if (i > 0)
                              strWhereClause += " AND ";
                        // A closing bracket inside a column name is doubled so that the bracketed
                        // name stays intact.
                        strWhereClause += "[" + dataTableMain.PrimaryKey[i].ColumnName.Replace("]", "]]") + "]=?";
                        opCommand.Parameters.AddWithValue("@p" + i.ToString(), paramArrayPrimaryKey[i]);
                  }
                  opCommand.CommandText = paramCommandText + " WHERE " + strWhereClause;
                  return opCommand;
            }

            /// <summary>
            /// Builds a DataTable.Select filter expression, not SQL, from key values given in
            /// PrimaryKey order. For a key Id (Int32) = 7 and Code (String) = O'Brien, the result
            /// is "[Id]=7 AND [Code]='O''Brien'". Numbers are written unquoted. Strings and chars
            /// get their single quotes doubled. Dates and the other quoted types use their ToString
            /// text as it is.
            /// </summary>
            string WhereClause(object[] paramArrayPrimaryKey)
            {
                  try
                  {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        
                        string strWhereClause = "";

                        for (int i = 0; i < dataTableMain.PrimaryKey.Length; i++)
                        {
                              string tmpValue;

                              switch (dataTableMain.PrimaryKey[i].DataType.Name.ToString())
                              {
                                    case "DateTime":
                                    {
                                          tmpValue = "'" + paramArrayPrimaryKey[i].ToString() + "'";
                                          break;
                                    }
                                    case "Byte":
                                    {
                                          tmpValue = "'" + paramArrayPrimaryKey[i].ToString() + "'";
                                          break;
                                    }
                                    case "Char":
                                    {
                                          tmpValue = "'" + paramArrayPrimaryKey[i].ToString().Replace("'", "''") + "'";
                                          break;
                                    }
                                    case "Boolean":
                                    {
                                          tmpValue = "'" + paramArrayPrimaryKey[i].ToString() + "'";
                                          break;
                                    }
                                    case "Decimal":
                                    {
                                          tmpValue = paramArrayPrimaryKey[i].ToString();
                                          break;
                                    }
                                    case "Double":
                                    {
                                          tmpValue = paramArrayPrimaryKey[i].ToString();
                                          break;
                                    }
                                    case "Int16":
                                    {
                                          tmpValue = paramArrayPrimaryKey[i].ToString();
                                          break;
                                    }
                                    case "Int32":
                                    {
                                          tmpValue = paramArrayPrimaryKey[i].ToString();
                                          break;
                                    }
                                    case "Int64":
                                    {
                                          tmpValue = paramArrayPrimaryKey[i].ToString();
                                          break;
                                    }
                                    case "Single":
                                    {
                                          tmpValue = paramArrayPrimaryKey[i].ToString();
                                          break;
                                    }
                                    case "SByte":
                                    {
                                          tmpValue = "'" + paramArrayPrimaryKey[i].ToString() + "'";
                                          break;
                                    }
                                    case "String":
                                    {
                                          tmpValue = "'" + paramArrayPrimaryKey[i].ToString().Replace("'", "''") + "'";
                                          break;
                                    }
                                    case "TimeSpan":
                                    {
                                          tmpValue = "'" + paramArrayPrimaryKey[i].ToString() + "'";
                                          break;
                                    }
                                    case "UInt16":
                                    {
                                          tmpValue = paramArrayPrimaryKey[i].ToString();
                                          break;
                                    }
                                    case "UInt32":
                                    {
                                          tmpValue = paramArrayPrimaryKey[i].ToString();
                                          break;
                                    }
                                    case "UInt64":
                                    {
                                          tmpValue = paramArrayPrimaryKey[i].ToString();
                                          break;
                                    }
                                    default:
                                    {
                                          tmpValue = paramArrayPrimaryKey[i].ToString();
                                          break;
                                    }
                              }

                              strWhereClause += 
                                          "[" + 
                                          dataTableMain.PrimaryKey[i].ColumnName.ToString() + 
                                          "]" + 
                                          "=" + 
                                          tmpValue + 
                                          " AND ";
                        }

                        // Removes the trailing " AND " (5 characters). If the table has no primary
                        // key, the string is empty and Substring throws: no row can be told apart,
                        // and the caller shows the error.
                        strWhereClause = strWhereClause.Substring(0, strWhereClause.Length - 5);

                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        return strWhereClause;
                  }
                  catch (System.Exception)
                  {
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                      throw;
                  }
            }

            string WhereClauseOfCurrentRow()
            {
                  try
                  {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        
                        string strWhereClause = "";

                        for (int i = 0; i < dataTableMain.PrimaryKey.Length; i++)
                        {
                              System.Windows.Forms.DataGridCell dataGridCell = new DataGridCell();
                              dataGridCell.RowNumber = dataGrid1.CurrentCell.RowNumber;
                              int x = 0;
                              foreach (DataGridColumnStyle colStyle in dataGrid1.TableStyles[dataTableMain.TableName].GridColumnStyles)
                              {
                                    if (colStyle.MappingName == dataTableMain.PrimaryKey[i].ColumnName)
                                          dataGridCell.ColumnNumber = x;
                                    x++;
                              }

                              string tmpValue;
                              switch (dataTableMain.PrimaryKey[i].DataType.Name.ToString())
                              {
                                    case "DateTime":
                                    {
                                          tmpValue = "'" + dataGrid1[dataGridCell].ToString() + "'";
                                          break;
                                    }
                                    case "Byte":
                                    {
                                          tmpValue = "'" + dataGrid1[dataGridCell].ToString() + "'";
                                          break;
                                    }
                                    case "Char":
                                    {
                                          tmpValue = "'" + dataGrid1[dataGridCell].ToString() + "'";
                                          break;
                                    }
                                    case "Boolean":
                                    {
                                          tmpValue = "'" + dataGrid1[dataGridCell].ToString() + "'";
                                          break;
                                    }
                                    case "Decimal":
                                    {
                                          tmpValue = dataGrid1[dataGridCell].ToString();
                                          break;
                                    }
                                    case "Double":
                                    {
                                          tmpValue = dataGrid1[dataGridCell].ToString();
                                          break;
                                    }
                                    case "Int16":
                                    {
                                          tmpValue = dataGrid1[dataGridCell].ToString();
                                          break;
                                    }
                                    case "Int32":
                                    {
                                          tmpValue = dataGrid1[dataGridCell].ToString();
                                          break;
                                    }
                                    case "Int64":
                                    {
                                          tmpValue = dataGrid1[dataGridCell].ToString();
                                          break;
                                    }
                                    case "Single":
                                    {
                                          tmpValue = dataGrid1[dataGridCell].ToString();
                                          break;
                                    }
                                    case "SByte":
                                    {
                                          tmpValue = "'" + dataGrid1[dataGridCell].ToString() + "'";
                                          break;
                                    }
                                    case "String":
                                    {
                                          tmpValue = "'" + dataGrid1[dataGridCell].ToString() + "'";
                                          break;
                                    }
                                    case "TimeSpan":
                                    {
                                          tmpValue = "'" + dataGrid1[dataGridCell].ToString() + "'";
                                          break;
                                    }
                                    case "UInt16":
                                    {
                                          tmpValue = dataGrid1[dataGridCell].ToString();
                                          break;
                                    }
                                    case "UInt32":
                                    {
                                          tmpValue = dataGrid1[dataGridCell].ToString();
                                          break;
                                    }
                                    case "UInt64":
                                    {
                                          tmpValue = dataGrid1[dataGridCell].ToString();
                                          break;
                                    }
                                    default:
                                    {
                                          tmpValue = dataGrid1[dataGridCell].ToString();
                                          break;
                                    }
                              }

                              strWhereClause += 
                                                "[" + 
                                                dataTableMain.PrimaryKey[i].ColumnName.ToString() + 
                                                "]" + 
                                                "=" + 
                                                tmpValue + 
                                                " AND ";
                        }

                        strWhereClause = strWhereClause.Substring(0, strWhereClause.Length - 5);

                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        return strWhereClause;
                  }
                  catch (System.Exception exc)
                  {
           		      MessageBox.Show(exc.Message.ToString());
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                      return "";
                  }
            }

            /// <summary>
            /// Reads the key of the grid's current row. For each primary key column, it finds that
            /// column's position in the table style and reads the cell at the current row. The
            /// values come back in PrimaryKey order, which is the order Rows.Find, WhereClause and
            /// CreatePrimaryKeyCommand expect. On an error, it shows the message and returns null.
            /// </summary>
            object [] GetPrimaryKeyArray()
            {
                  try
                  {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                        System.Collections.ArrayList arrayListPrimaryKeys = new ArrayList();

                        for (int i = 0; i < dataTableMain.PrimaryKey.Length; i++)
                        {
                              System.Windows.Forms.DataGridCell dataGridCell = new DataGridCell();
                              // Example: with a single key column CustomerId as the first style
                              // column and row 4 current, the result is { dataGrid1[4, 0] }.
                              dataGridCell.RowNumber = dataGrid1.CurrentCell.RowNumber;
                              int x = 0;
                              // If no column style matches a key column, ColumnNumber stays at its
                              // default of 0, and the value is read from the first column.
                              foreach (DataGridColumnStyle colStyle in dataGrid1.TableStyles[dataTableMain.TableName].GridColumnStyles)
                              {
                                    if (colStyle.MappingName == dataTableMain.PrimaryKey[i].ColumnName)
                                          dataGridCell.ColumnNumber = x;
                                    x++;
                              }

                              arrayListPrimaryKeys.Add(dataGrid1[dataGridCell]);
                        }

                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                        object [] objectArray = arrayListPrimaryKeys.ToArray();

                        return objectArray;
                  }
                  catch (System.Exception exc)
                  {
           		      MessageBox.Show(exc.Message.ToString());
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                      return null;
                  }
            }

            /// <summary>
            /// Collects the keys of all selected rows first and deletes them afterwards, so that
            /// deletions do not shift the row indexes still being checked. When no row is selected,
            /// it offers to delete the current row instead. Both questions default to No.
            /// </summary>
            private void buttonDelete_Click(object sender, System.EventArgs e)
            {
                  try
                  {
                        System.Windows.Forms.CurrencyManager myCurrencyManager;
                        // Select returns the rows that match the default view's RowFilter and the
                        // row state chosen in the combo. Its Count gives the number of row indexes
                        // to test with IsSelected.
                        myCurrencyManager = (System.Windows.Forms.CurrencyManager)
                                                   this.BindingContext[
                                                   dataTableMain.Select(dataTableMain.DefaultView.RowFilter, "", 
                                                   GetDataViewRowStateInDataGrid())];

                        System.Collections.ArrayList listOfObjectsArray = new ArrayList();

                        for (int i = 0; i <= myCurrencyManager.Count - 1; i++)
                        {
                              if (dataGrid1.IsSelected(i))
                              {
                                    // Moving the current cell to row i is what makes
                                    // GetPrimaryKeyArray read that row's key.
                                    dataGrid1.CurrentCell = new DataGridCell(i, dataGrid1.CurrentCell.ColumnNumber);
                                    myCurrencyManager.Position = i;
                                    listOfObjectsArray.Add(GetPrimaryKeyArray());
                              }
                        }

                        object[] objectArray = listOfObjectsArray.ToArray();

                        if (objectArray.Length > 0)
                        {
                              if (MessageBox.Show(   
                                    ResourceUtility.GetResourceString("strDoYouWantToDeleteSelectedRows") + 
                                    " (" + objectArray.Length.ToString() + " " + 
                                    ResourceUtility.GetResourceString("strPcs") + ") ?", 
                                    ResourceUtility.GetResourceString("strDeletion"), 
                                    System.Windows.Forms.MessageBoxButtons.YesNo,
                                    System.Windows.Forms.MessageBoxIcon.Question, 
                                    System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
                              {
                                    // In disconnected mode with auto-save on, the deletes are
                                    // marked in the DataSet first and then written together by
                                    // SaveDataTable.
                                    DeleteDataGridRows(objectArray);
                                    if (boolAutoSaveToDatabase)
                                          this.SaveDataTable(dataTableMain.TableName);
                              }
                        }
				        else
				        {
				              if (MessageBox.Show( 
                                          ResourceUtility.GetResourceString("strDoYouWantToDeleteSelectedRow"), 
                                          ResourceUtility.GetResourceString("strDeletion"), 
                                          System.Windows.Forms.MessageBoxButtons.YesNo,
                                          System.Windows.Forms.MessageBoxIcon.Question, 
                                          System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
                              {
                                    DeleteDataGridRow(GetPrimaryKeyArray());
                                    if (boolAutoSaveToDatabase)
                                          this.SaveDataTable(dataTableMain.TableName);
                              }
                        }
                  }
                  catch (System.Exception exc)
                  {
           		      MessageBox.Show(exc.Message.ToString());
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                  }
            }

            /// <summary>
            /// Reverts one row found by key. RejectChanges restores the original values of a
            /// modified row, restores a deleted row, and removes an added row from the table. In
            /// connected mode there are no pending changes, so only a message is shown.
            /// </summary>
            private void UndoDataGridRow(object[] paramPrimaryKey)
            {
                  try
                  {
                        if (boolDisconectedMode)
                        {
                              System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                              System.Data.DataRow dataRow;

                              // When the Deleted view is shown, the row state must be passed to
                              // Select, because a filter-only Select skips deleted rows.
                              if (this.mcComboBoxRecordStates.Text != "Deleted")
                                    dataRow = this.dataTableMain.Select(WhereClause(paramPrimaryKey))[0];
                              else
                                    dataRow = this.dataTableMain.Select(WhereClause(paramPrimaryKey), "", DataViewRowState.Deleted)[0];
                              dataRow.RejectChanges();

                              System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        }
                        else
                        {
                              //Undo je podržan samo u Disconected modu!"
                              MessageBox.Show("Undo is supported only in disconected mode.");
                        }
                  }
                  catch (System.Exception exc)
                  {
           		      MessageBox.Show(exc.Message.ToString());
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                  }

            }

            /// <summary>
            /// Each element is a key array produced by GetPrimaryKeyArray. Each row is handled on
            /// its own, so a failure shows a message for that row without stopping the others.
            /// </summary>
            private void UndoDataGridRows(object[] paramArrayPrimaryKeysOfRows)
            {
                  try
                  {
                        for (int i = 0; i <= paramArrayPrimaryKeysOfRows.Length - 1; i++)
                        {
                              this.UndoDataGridRow((object[])paramArrayPrimaryKeysOfRows[i]);
                        }
                  }
                  catch (System.Exception exc)
                  {
           		      MessageBox.Show(exc.Message.ToString());
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                  }
            }

            /// <summary>
            /// In disconnected mode, the row is found by key and Delete marks it as Deleted; an
            /// added row is removed instead. A key that matches no row changes nothing. In
            /// connected mode, a parameterized DELETE runs at once against the database.
            /// </summary>
            private void DeleteDataGridRow(object[] paramPrimaryKey)
            {
                  try
                  {
                        if (boolDisconectedMode)
                        {
                              System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                              System.Data.DataRow dataRow = dataTableMain.Rows.Find(paramPrimaryKey);
                              if (dataRow != null)
                                    dataRow.Delete();
                              System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        }
                        else
                        {
                              System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                              System.Data.OleDb.OleDbConnection opConnection = 
                                                               new System.Data.OleDb.OleDbConnection(opConnectionString);

                              //Direktno brišemo slog u tabeli
                              string strDELETE = "DELETE FROM [" + dataTableMain.TableName + "]";

                              System.Data.OleDb.OleDbCommand opCommand = CreatePrimaryKeyCommand(strDELETE, paramPrimaryKey, opConnection);


                              opConnection.Open();
                              opCommand.ExecuteNonQuery();
                              opConnection.Close();
                              // The grid's copy of the row goes too; nothing is left to save.
                              System.Data.DataRow dataRow = dataTableMain.Rows.Find(paramPrimaryKey);
                              if (dataRow != null)
                                    dataTableMain.Rows.Remove(dataRow);

                              System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        }
                  }
                  catch (System.Exception exc)
                  {
           		      MessageBox.Show(exc.Message.ToString());
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                  }
            }

            /// <summary>
            /// Deletes each key in turn. In connected mode, each delete opens its own connection
            /// and is not part of a shared transaction.
            /// </summary>
            private void DeleteDataGridRows(object[] paramArrayPrimaryKeysOfRows)
            {
                  try
                  {
                        for (int i = 0; i <= paramArrayPrimaryKeysOfRows.Length - 1; i++)
                        {
                              this.DeleteDataGridRow((object[])paramArrayPrimaryKeysOfRows[i]);
                        }
                  }
                  catch (System.Exception exc)
                  {
           		      MessageBox.Show(exc.Message.ToString());
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                  }
            }

            private void DeleteCurrentDataGridRow()
            {
                  try
                  {
                        if (boolDisconectedMode)
                        {
                              System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                              System.Data.DataRow dataRow = dataTableMain.Rows.Find(GetPrimaryKeyArray());
                              if (dataRow != null)
                                    dataRow.Delete();
                              System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        }
                        else
                        {
                              System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                              System.Data.OleDb.OleDbConnection opConnection = 
                                                   new System.Data.OleDb.OleDbConnection(opConnectionString);

                              //Direktno brišemo slog u tabeli
                              string strDELETE = "DELETE FROM [" 
                                                 + dataTableMain.TableName + "]";

                              object[] arrayPrimaryKey = this.GetPrimaryKeyArray();
                              System.Data.OleDb.OleDbCommand opCommand = 
                                                           this.CreatePrimaryKeyCommand(strDELETE, arrayPrimaryKey, opConnection);


                              opConnection.Open();
                              opCommand.ExecuteNonQuery();
                              opConnection.Close();
                              System.Data.DataRow dataRow = dataTableMain.Rows.Find(arrayPrimaryKey);
                              if (dataRow != null)
                                    dataTableMain.Rows.Remove(dataRow);

                              System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        }
                  }
                  catch (System.Exception exc)
                  {
           		      MessageBox.Show(exc.Message.ToString());
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                  }
            }

            /// <summary>
            /// Saves every table in opDataSet inside one ReadCommitted transaction, then commits
            /// and accepts all changes. Rows that fail are logged and skipped by OnRowUpdated, so
            /// the other rows still commit. Any other exception rolls back the whole transaction.
            /// </summary>
            private void buttonSave_Click(object sender, System.EventArgs e)
            {
                  //1. Pokretanje transakcije
                  //2. Azuriranje adaptera od strane manipulirajucih tablica unutar dataseta
                  //3. Potvrdvanje transakcije ako uspije!

                  OleDbConnection opConnection = new OleDbConnection(opConnectionString);
                  OleDbDataAdapter opDataAdapter = new OleDbDataAdapter();
                  // Rows are accepted only after the commit, so a rollback leaves none accepted.
                  opDataAdapter.AcceptChangesDuringUpdate = false;
                  OleDbTransaction  opTransaction = null;

                  try
                  {
                        opConnection.Open();
                        opTransaction = opConnection.BeginTransaction(IsolationLevel.ReadCommitted);
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                        // Walks the tables from the last index to the first. One adapter is reused
                        // for every table, and its commands are replaced on each pass.
                        for (int i = opDataSet.Tables.Count - 1; i >= 0; i--)
                        {
                              System.Data.DataTable tableToSave = opDataSet.Tables[i];

                              //Provjerami postoji li tablica u izvornoj bazi
                              DataTable atblTabele =  opConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables,new object[4]{null,null,null,"TABLE"});
                              DataRow [] arowTabele = atblTabele.Select("TABLE_NAME='" + tableToSave.TableName + "'");
                              if(arowTabele.Length == 0)
                              {
                              }
                              else
                              {
                                    // Every command is tied to the transaction. A command outside
                                    // it would be refused while the transaction is open.
                                    opDataAdapter.SelectCommand = new OleDbCommand("SELECT * FROM [" + tableToSave.TableName + "]", opConnection);

                                    opDataAdapter.SelectCommand.Transaction = opTransaction;

                                    // True uses the commands built by the DataTableUtilities
                                    // helpers, each given the shared connection and transaction.
                                    if (this.boolLastInWinsConcurrencyControl)
                                    {
                                          opDataAdapter.InsertCommand = 
                                              SolraVik.DBUtilities.DataTableUtilities.CreateInsertCommandWherePrimaryKey(tableToSave.TableName,
                                              opTransaction);
                                          opDataAdapter.InsertCommand.Connection = opConnection;
                                          opDataAdapter.InsertCommand.Transaction = opTransaction;

                                          opDataAdapter.UpdateCommand = DataTableUtilities.CreateUpdateCommandWherePrimaryKey(tableToSave.TableName,
                                                                                                                              opTransaction);
                                          opDataAdapter.UpdateCommand.Connection = opConnection;
                                          opDataAdapter.UpdateCommand.Transaction = opTransaction;

                                          opDataAdapter.DeleteCommand = 
                                              SolraVik.DBUtilities.DataTableUtilities.CreateDeleteCommandWherePrimaryKey(tableToSave.TableName, 
                                              opTransaction);
                                          opDataAdapter.DeleteCommand.Connection = opConnection;
                                          opDataAdapter.DeleteCommand.Transaction = opTransaction;
                                    }
                                    else
                                    {
                                          // The builder generates the insert, update and delete
                                          // commands from the SELECT when Update runs. For updates
                                          // and deletes it needs a primary key or unique column in
                                          // the result. The brackets quote table and column names.
                                          OleDbCommandBuilder opBuilder = new OleDbCommandBuilder(opDataAdapter);
                                          opBuilder.QuotePrefix = "[";	//" to [
                                          opBuilder.QuoteSuffix = "]";	//" to ]
                                    }

                                    opDataAdapter.RowUpdated += new OleDbRowUpdatedEventHandler(OnRowUpdated);

				                try
                                    {
                                          // An exception that is not handled by skipping a row
                                          // rejects this table's changes and those of the main
                                          // table. It is then rethrown as an ApplicationException,
                                          // which the outer catch turns into a rollback.
                                          opDataAdapter.Update(tableToSave);
                                    }
                                    catch (System.Exception exc)
                                    {
                                          tableToSave.RejectChanges();
                                          this.dataTableMain.RejectChanges();
                                          throw new System.ApplicationException( exc.Message.ToString());
                                    }
                              }

                              // The rows are taken after the update: a row that failed was rejected
                              // by OnRowUpdated and is no longer added, deleted or modified. Added
                              // rows come from the live table; the deleted and modified rows come
                              // from copies of the table, which keep them and their values
                              // readable after AcceptChanges, when deleted rows become detached.
                              System.Data.DataRow[] added    = tableToSave.Select(null, null, DataViewRowState.Added);
                              System.Data.DataRow[] deleted  = tableToSave.Copy().Select(null, null, DataViewRowState.Deleted);
                              System.Data.DataRow[] modified = tableToSave.Copy().Select(null, null, DataViewRowState.ModifiedCurrent);

                              // The method must be public and static and must take the added,
                              // deleted and modified DataRow arrays plus the OleDbTransaction.
                              // That way, its own commands can run in the same transaction. If it
                              // throws, the exception arrives wrapped in a
                              // TargetInvocationException and the save rolls back.
                              if (stringPostProcessingAssemblyPath != null)
                              {
                                    Assembly asm = Assembly.LoadFrom(stringPostProcessingAssemblyPath);
                                    MethodInfo mi = asm.GetType(stringPostProcessingAssemblyType).GetMethod(stringPostProcessingAssemblyFunction);
                                    object[] args = {added, deleted, modified, opTransaction };
                                    mi.Invoke(null, args);
                              }
                        }

                        opTransaction.Commit();
                        opConnection.Close();
                        // The changes are accepted once they are committed.
                        opDataSet.AcceptChanges();

                        // OnRowUpdated appends to the same file in the startup folder.
                        string logName = System.Windows.Forms.Application.StartupPath + "\\Errors.log";
                        // A log that exists after the commit means OnRowUpdated skipped rows
                        // during this save or during an earlier one. The user can open it in
                        // Notepad.
                        if (File.Exists(logName))
                        {
                              DialogResult dialogResult = System.Windows.Forms.MessageBox.Show("Do you want to view error log."
                                                                                                , "Some errors ocurred"
                                                                                                , MessageBoxButtons.YesNo);
                              if (dialogResult == DialogResult.Yes)
      			       {
                                   Process nwProcess = new Process();
                                   nwProcess.StartInfo.FileName = "notepad.exe";
                                   nwProcess.StartInfo.Arguments = logName;
                                   nwProcess.Start();
                              }
                        }

                        Cursor.Current = Cursors.Default;
                        System.Windows.Forms.MessageBox.Show(ResourceUtility.GetResourceString("strSaveOperationCompletedSuccessfully"));

                        // The log is deleted after the success message, so the next successful
                        // save does not report the same entries again.
                        File.Delete(logName);
                  }
                  catch (System.Exception exc)
                  {
                        // Undoes every pending change in the DataSet, including edits the user has
                        // not tried to save yet. This is not limited to the failed table. When the
                        // database could not be reached, nothing was sent and the changes stay.
                        if (opTransaction != null)
                        {
                              opDataSet.RejectChanges();
                              this.dataTableMain.RejectChanges();
                              opTransaction.Rollback();
                        }
                        // Runs on both paths. When Open failed, opTransaction is still null, so
                        // nothing is rejected or rolled back.
                        opConnection.Close();
           		      MessageBox.Show(exc.Message.ToString());
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                  }

            }

            /// <summary>
            /// Each choice binds a new view with the matching row-state filter. A filter set
            /// through ChangeFilter on the default view is not carried into it; the next
            /// ChangeFilter shows the default view with both again.
            /// </summary>
            private void mcComboBoxRecordStates_SelectedIndexChanged(object sender, System.EventArgs e)
            {
                  switch (this.mcComboBoxRecordStates.Text)
                  {
                        case "Current":
                        {
                              // Each view has an empty filter and sort, so only the row state
                              // narrows what the grid shows.
                              this.dataGrid1.DataSource = new DataView(this.dataTableMain, "", "", DataViewRowState.CurrentRows);
                              break;
                        }

                        case "Added":
                        {
                              this.dataGrid1.DataSource = new DataView(this.dataTableMain, "", "", DataViewRowState.Added);
                              break;
                        }

                        case "Modified":
                        {
                              this.dataGrid1.DataSource = new DataView(this.dataTableMain, "", "", DataViewRowState.ModifiedCurrent);
                              break;
                        }

                        case "Deleted":
                        {
                              this.dataGrid1.DataSource = new DataView(this.dataTableMain, "", "", DataViewRowState.Deleted);
                              break;
                        }
                  }
            }

            /// <summary>
            /// Uses the same selection pattern as Delete. Here, however, the row count comes from
            /// every row in the chosen state, without the default view's RowFilter. With no
            /// selection, it offers to undo the current row. Both questions default to No.
            /// </summary>
            private void buttonUndo_Click(object sender, System.EventArgs e)
            {
                  try
                  {
                        System.Windows.Forms.CurrencyManager currencyManager;
                        currencyManager = (System.Windows.Forms.CurrencyManager)
                                                        this.BindingContext[
                                                        this.dataTableMain.Select("", "",
                                                        this.GetDataViewRowStateInDataGrid())];

                        System.Collections.ArrayList listOfObjectsArray = new ArrayList();

                        for (int i = 0; i <= currencyManager.Count - 1; i++)
                        {
                              if (this.dataGrid1.IsSelected(i))
                              {
                                    this.dataGrid1.CurrentCell = new DataGridCell(i, this.dataGrid1.CurrentCell.ColumnNumber);
                                    currencyManager.Position = i;
                                    listOfObjectsArray.Add(this.GetPrimaryKeyArray());
                              }
                        }

                        object[] objectArray = listOfObjectsArray.ToArray();

                        if (objectArray.Length > 0)
                        {
                              if (MessageBox.Show(ResourceUtility.GetResourceString("strDoYouWantToUndoSelectedRows") 
                                                + " (" + objectArray.Length.ToString() + " " 
                                                + ResourceUtility.GetResourceString("strPcs") + ") ?"
                                  , ResourceUtility.GetResourceString("strUndo")
                                  , System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question
                                  , System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
                              {
                                    this.UndoDataGridRows(objectArray);
                              }
                        }
                        else
                        {
                              if (MessageBox.Show(
                                    ResourceUtility.GetResourceString("strDoYouWantToUndoSelecteRow")
                                    , ResourceUtility.GetResourceString("strUndo")
                                    , MessageBoxButtons.YesNo
                                    , MessageBoxIcon.Question 
                                    , MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                              {
                                    this.UndoDataGridRow(this.GetPrimaryKeyArray());
                              }
                        }
                  }
                  catch (System.Exception exc)
                  {
           		      MessageBox.Show(exc.Message.ToString());
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                  }
            }

            /// <summary>
            /// Maps the combo text to a row state. Empty text, as before any choice is made, and
            /// unknown text both give CurrentRows, which matches the grid's first binding to the
            /// whole table.
            /// </summary>
            private System.Data.DataViewRowState GetDataViewRowStateInDataGrid()
            {
                  try
                  {
                        System.Data.DataViewRowState myDataViewRowState = System.Data.DataViewRowState.CurrentRows;

                        switch (this.mcComboBoxRecordStates.Text)
                        {
                              case "Current":
                              {
                                    myDataViewRowState = System.Data.DataViewRowState.CurrentRows;
                                    break;
                              }

                              case "Added":
                              {
                                    myDataViewRowState = System.Data.DataViewRowState.Added;
                                    break;
                              }

                              case "Modified":
                              {
                                    myDataViewRowState = System.Data.DataViewRowState.ModifiedCurrent;
                                    break;
                              }

                              case "Deleted":
                              {
                                    myDataViewRowState = System.Data.DataViewRowState.Deleted;
                                    break;
                              }
                        }

                        return myDataViewRowState;
                  }
                  catch (System.Exception exc)
                  {
           		      MessageBox.Show(exc.Message.ToString());
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        return System.Data.DataViewRowState.CurrentRows;
                  }
            }

            /// <summary>
            /// Handles each row of an adapter update. A row that failed is logged to Errors.log in
            /// the startup folder, marked with its error, skipped and reverted. The update then
            /// goes on with the next row instead of throwing, and the failed change is dropped from
            /// the DataSet.
            /// </summary>
            protected static void OnRowUpdated(Object sender, OleDbRowUpdatedEventArgs args)
            {
                  if (args.Status == UpdateStatus.ErrorsOccurred)
                  {
                        TextWriter tw = File.AppendText(System.Windows.Forms.Application.StartupPath + "\\Errors.log");

                        tw.WriteLine( 
                                    System.DateTime.Now.ToLongDateString() + " " +
                                    System.DateTime.Now.ToLongTimeString() + " " + 
                                    " Row skiped. Row state:" + args.Row.RowState.ToString() + " Description:" + args.Errors.Message);

                        // Deleted rows have no Current version, so their Original values are
                        // logged. Added and modified rows log their Current values.
                        DataRowVersion dataRowVersion = DataRowVersion.Original;

                        switch (args.Row.RowState)
                        {
                              case DataRowState.Added:
                              {
                                    dataRowVersion = DataRowVersion.Current;
                                    break;
                              }
                              case DataRowState.Deleted:
                              {
                                    dataRowVersion = DataRowVersion.Original;
                                    break;
                              }
                              case DataRowState.Modified:
                              {
                                    dataRowVersion = DataRowVersion.Current;
                                    break;
                              }
                        }

                        foreach (System.Data.DataColumn col in args.Row.Table.Columns)
                        {
                              // Writes one name:value pair per column on a single line, for
                              // example "Id:7 Name:Ann ".
                              tw.Write(col.ColumnName + ":" + args.Row[col.ColumnName, dataRowVersion] + " ");
                        }
                        tw.WriteLine();

                        tw.Close();

                        args.Row.RowError = args.Errors.Message;
                        // SkipCurrentRow makes Update continue with the next row. RejectChanges
                        // then removes an added row, restores a modified row, and brings back a
                        // deleted row.
                        args.Status = UpdateStatus.SkipCurrentRow;
                        args.Row.RejectChanges();
                  }
            }

            /// <summary>
            /// Joins the filter strings with "and", wrapping each in parentheses. For example,
            /// ["Price &gt; 10", "Name LIKE 'A%'"] becomes "(Price &gt; 10) and (Name LIKE 'A%')".
            /// The result is set as the default view's RowFilter, and the RowStateFilter is set
            /// from the combo. Unknown combo text leaves the row state filter as it was.
            /// </summary>
            public override void ChangeFilter(ArrayList paramFilterStrings)
            {
                  try
                  {
                        this.arrayListFilters = paramFilterStrings;
                        string filterString = "";
                        for (int i = 0; i < paramFilterStrings.Count; i++)
                        {
                              filterString += "(" + paramFilterStrings[i].ToString() + ") and ";
                        }

                        // An empty list clears the filter.
                        if (filterString != "")
                        {
                              // Removes the trailing " and ", which is five characters.
                              filterString = filterString.Substring(0, filterString.Length - 5);
                        }
                        dataTableMain.DefaultView.RowFilter = filterString;

                        switch (this.mcComboBoxRecordStates.Text)
                        {
                              case "Current":
                              {
                                    dataTableMain.DefaultView.RowStateFilter = DataViewRowState.CurrentRows;
                                    break;
                              }
                              case "Added":
                              {
                                    dataTableMain.DefaultView.RowStateFilter = DataViewRowState.Added;
                                    break;
                              }
                              case "Modified":
                              {
                                    dataTableMain.DefaultView.RowStateFilter = DataViewRowState.ModifiedCurrent;
                                    break;
                              }
                              case "Deleted":
                              {
                                    dataTableMain.DefaultView.RowStateFilter = DataViewRowState.Deleted;
                                    break;
                              }
                        }
                        // The grid may show a view of the row-state combo; it shows the default
                        // view again, which now holds both choices.
                        dataGrid1.DataSource = dataTableMain;
                  }
                  catch (System.Exception exc)
                  {
           		      MessageBox.Show(exc.Message.ToString());
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                  }
            }


            /// <summary>
            /// Stores the row for the caller, sets the OK result and closes the form. If no row
            /// matches the current key, the message is shown and the form stays open.
            /// </summary>
            private void dataGrid1_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
            {
                  try
                  {
                    this.DialogResultSelectedDataRow = this.GetCurrentDataRow();
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                  }
                  catch (System.Exception exc)
                  {
           		      MessageBox.Show(exc.Message.ToString());
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                  }
            }

            /// <summary>
            /// Jump-to-row search, as in DataTableForm: the characters typed within two seconds of
            /// each other make the search text. The first row whose value in the current column
            /// starts with it, or for a number equals it, becomes current.
            /// </summary>
            private void dataGrid1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
            {
                  try
                  {
                        // Example: typing A and then n within two seconds searches for "An". After
                        // a pause of three seconds, typing B starts a new search for "B".
                        if (DateTime.Now - dateTimeLastSearchKey > TimeSpan.FromSeconds(2))
                        {
                              stringSearch = "";
                        }
                        dateTimeLastSearchKey = DateTime.Now;
                        stringSearch += e.KeyChar.ToString();

                        // The search walks the rows in the order the grid shows them, through the
                        // same currency manager. Filters and row-state views are therefore
                        // respected.
                        CurrencyManager currencyManager = (CurrencyManager)this.BindingContext[dataGrid1.DataSource, dataGrid1.DataMember];
                        // The column being searched is the one under the current cell, mapped
                        // through its position in the table style.
                        DataColumn column = dataTableMain.Columns[dataGrid1.TableStyles[dataTableMain.TableName].GridColumnStyles[dataGrid1.CurrentCell.ColumnNumber].MappingName];
                        // Any type other than string, DateTime or bool counts as numeric. Numeric
                        // values must equal the search text exactly: typing 1 matches the value 1
                        // but not 12, and typing 12 then moves to 12.
                        bool boolNumeric = column.DataType != typeof(string) && column.DataType != typeof(DateTime) && column.DataType != typeof(bool);
                        for (int i = 0; i < currencyManager.Count; i++)
                        {
                              string value = ((DataRowView)currencyManager.List[i])[column.ColumnName].ToString();
                              // Text, dates and booleans match by prefix, ignoring case under the
                              // current culture.
                              if (boolNumeric ? value == stringSearch : value.StartsWith(stringSearch, StringComparison.CurrentCultureIgnoreCase))
                              {
                                    currencyManager.Position = i;
                                    break;
                              }
                        }
                  }
                  catch (System.Exception)
                  {
                        // Search errors, such as a key pressed with no current cell, are ignored
                        // without a message.
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                  }
            }


            /// <summary>
            /// Writes the pending changes of one table using OleDbCommandBuilder commands, with no
            /// transaction and no RowUpdated handler. A failing row therefore stops the update, and
            /// the catch block shows the message. Rows already sent before the failure stay
            /// written.
            /// </summary>
            private void SaveDataTable(string paramTableName)
            {
                  try
                  {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        System.Data.OleDb.OleDbConnection opConnection = 
                                                         new System.Data.OleDb.OleDbConnection(opConnectionString);
                        opConnection.Open();

                        System.Data.OleDb.OleDbDataAdapter opAdapter = new System.Data.OleDb.OleDbDataAdapter();
                        opAdapter.SelectCommand = 
                                    new System.Data.OleDb.OleDbCommand("SELECT * FROM [" + paramTableName + "]", opConnection);

                        System.Data.OleDb.OleDbCommandBuilder opBuilder = 
                                                         new System.Data.OleDb.OleDbCommandBuilder(opAdapter);
                        opBuilder.QuotePrefix = "[";	//" to [
                        opBuilder.QuoteSuffix = "]";	//" to ]

                        opAdapter.Update(opDataSet, paramTableName);
                        // Accepts any changes in the table that the update did not accept itself,
                        // so that nothing stays pending after the save.
                        opDataSet.Tables[paramTableName].AcceptChanges();

                        opConnection.Close();
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                  }
                  catch (System.Exception exc)
                  {
           		      MessageBox.Show(exc.Message.ToString());
           		      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                  }
            }


        }

      }
