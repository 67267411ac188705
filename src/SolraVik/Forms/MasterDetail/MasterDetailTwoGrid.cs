/*
 * Loads a master table and one named child table from an OLE DB source into a DataSet. It shows
 * joined views of both in two read-only DataGrids and lets the user add, edit, delete and print
 * the child rows of the selected master row. The constructor builds the whole model once: it fills
 * the base tables with schema and inferred relations, then fills a "View" table for each side from
 * a join query and copies each base primary key onto its view by column name, so the same key
 * finds a row in either table. Moving in the master grid fires a position handler that filters the
 * detail view's DefaultView to that master's rows. Add, edit and delete work on the base detail
 * table, then either reload from the database (connected mode) or merge the base table into the
 * view (disconnected mode).
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;
using SolraVik.Forms.DataForms;
using SolraVik.DBUtilities;
using SolraVik.Printing;

namespace SolraVik.Forms.MasterDetail
{ 
	public class MasterDetailTwoGrid : System.Windows.Forms.Form
	{
        /// <summary>
        /// Not used by this form itself; all three settings are handed unchanged to each AddNewForm
        /// this form opens.
        /// </summary>
        private string stringPostProcessingAssemblyPath;
        private string stringPostProcessingAssemblyType;
        private string stringPostProcessingAssemblyFunction;
        /// <summary>
        /// Passed unchanged to DataGridPrinter when printing.
        /// </summary>
        private string stringPodaciFirme;

        /// <summary>
        /// Names of detail columns that are passed to the join builder for the detail view and
        /// passed as hidden to AddNewForm. It starts as an empty list, so a null constructor
        /// argument leaves it empty rather than null.
        /// </summary>
        private ArrayList arrayListHideDetailTableColumns = new ArrayList();
        

        /// <summary>
        /// Used to open fresh connections for refreshes and connected deletes, and passed to every
        /// AddNewForm.
        /// </summary>
        private string opConnectionString;
        /// <summary>
        /// Opened in the constructor and used again by GetMasterDataRowString without being
        /// reopened. RefreshDataGrid and connected deletes open their own connections from
        /// opConnectionString instead.
        /// </summary>
        private OleDbConnection connectionMasterDetail;
        /// <summary>
        /// Shared by several methods; each assigns a new adapter before filling, so none depends on
        /// what another left here.
        /// </summary>
        private OleDbDataAdapter opAdapter;
        private DataSet dataSetMasterDetail;
        /// <summary>
        /// Only its null-ness is used: a row passed in means edit mode.
        /// </summary>
        private DataRow dataRowMaster;

        /// <summary>
        /// boolEditMode decides whether printing includes the selected master row; boolConfigMode
        /// is only passed to AddNewForm.
        /// </summary>
        private bool boolEditMode, boolConfigMode;
        /// <summary>
        /// When true, deletes only mark rows in memory and additions are merged into the view. When
        /// false, deletes run a SQL DELETE and the grid is reloaded from the database.
        /// </summary>
        private bool boolDisconectedMode;
        /// <summary>
        /// Tracks the row selected in dataGrid1; its Current row supplies the master key for
        /// filtering, adding, editing and printing.
        /// </summary>
        private CurrencyManager currencyManagerMasterViewMain;
        protected System.Windows.Forms.DataGrid dataGrid2;
        protected System.Windows.Forms.DataGrid dataGrid1;
        protected System.Windows.Forms.DataGridTableStyle TheDataGridTableStyle;
        protected System.Windows.Forms.Button buttonDodaj;
        protected System.Windows.Forms.Button buttonOtvori;
        protected System.Windows.Forms.Button buttonBrisi;
        protected System.Windows.Forms.Button buttonIspis;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Base master table filled with SELECT * plus its source schema, so its PrimaryKey is set.
        /// That key fixes the order of master key values everywhere in this form.
        /// </summary>
        public DataTable dataTableMaster;
        /// <summary>
        /// Master-side join result shown in dataGrid1, stored in the dataset as the master name
        /// plus "View".
        /// </summary>
        private DataTable dataTableMasterView;
        /// <summary>
        /// Base detail table, found among the master's child relations. It holds the rows
        /// AddNewForm edits and the rows Rows.Find looks up by full key.
        /// </summary>
        private DataTable dataTableDetail;
        /// <summary>
        /// Detail-side join result shown in dataGrid2 and filtered to the selected master row.
        /// </summary>
        private DataTable dataTableDetailView;
        /// <summary>
        /// The detail view's join SQL, kept so RefreshDataGrid can refill the view with exactly the
        /// same columns.
        /// </summary>
        private string stringDetailViewSelect;

        /// <summary>
        /// A non-null paramDataRow only switches the form to edit mode; its values are not read
        /// here. The three Allow flags only set button visibility. The detail table must appear as
        /// a child relation of the master after inference; otherwise dataTableDetail stays null and
        /// the Clear call below throws.
        /// </summary>
        public MasterDetailTwoGrid(string paramPodaciFirme, string paramConnectionString, string paramMasterTableName, string paramDetailTableName, ArrayList paramHideDetailTableColumns, bool paramDisconectedMode, DataRow paramDataRow, string paramPostProcessingAssemblyPath, string paramPostProcessingAssemblyType, string paramPostProcessingAssemblyFunction, bool paramDocumentDetailTableAllowAdd, bool paramDocumentDetailTableAllowEdit, bool paramDocumentDetailTableAllowDelete, bool paramConfigMode)
		{    
            this.stringPostProcessingAssemblyPath = paramPostProcessingAssemblyPath;
			this.stringPostProcessingAssemblyType = paramPostProcessingAssemblyType;
			this.stringPostProcessingAssemblyFunction = paramPostProcessingAssemblyFunction;
            this.boolConfigMode = paramConfigMode;

			InitializeComponent();
            
            Cursor.Current = Cursors.WaitCursor;

            if (!object.Equals(null, paramHideDetailTableColumns))
            {
                this.arrayListHideDetailTableColumns = paramHideDetailTableColumns;
            }
            dataRowMaster = paramDataRow;
            
            if (!object.Equals(null, dataRowMaster))
            {
                this.boolEditMode = true;
                this.Text = "Izmjena";
            }
            else
            {
                this.boolEditMode = false;
                this.Text = "Upis";
            }

            buttonDodaj.Visible = paramDocumentDetailTableAllowAdd;
            buttonOtvori.Visible = paramDocumentDetailTableAllowEdit;
            buttonBrisi.Visible = paramDocumentDetailTableAllowDelete;

            this.stringPodaciFirme = paramPodaciFirme;
            this.opConnectionString = paramConnectionString;
            this.boolDisconectedMode = paramDisconectedMode;

            // This connection stays open after the constructor, because GetMasterDataRowString
            // uses it later as is.
            connectionMasterDetail = new OleDbConnection(this.opConnectionString);
            connectionMasterDetail.Open();
            dataSetMasterDetail = new DataSet(paramMasterTableName);
            dataTableMaster = new DataTable(paramMasterTableName);

            opAdapter = new OleDbDataAdapter("SELECT * FROM " + paramMasterTableName, connectionMasterDetail);
            // FillSchema runs after Fill and adds the source key information, which sets
            // dataTableMaster.PrimaryKey. The key-copy loops and all key lookups below depend on
            // it.
            opAdapter.Fill(dataTableMaster);
            opAdapter.FillSchema(dataTableMaster, SchemaType.Source);            

            dataSetMasterDetail.Tables.Add(dataTableMaster);
            // The master table must be in the dataset before inference, since its ChildRelations
            // are read right after.
            SchemaHelper.InferDataRelations(connectionMasterDetail, dataSetMasterDetail, dataTableMaster.TableName, true, false, true, true, true, true);

            // If several child relations match the name, the last one wins; if none matches,
            // dataTableDetail stays null.
            foreach (DataRelation drel in dataTableMaster.ChildRelations)
            {
                if ( drel.ChildTable.TableName == paramDetailTableName )
                {
                    dataTableDetail = drel.ChildTable;
                }
            }
            // Any detail rows already present are dropped; RefreshDataGrid loads the table again
            // further down.
            dataTableDetail.Clear();
            SchemaHelper.InferDataRelations(connectionMasterDetail, dataSetMasterDetail, dataTableDetail.TableName, true, false, true, true, false, false);
            
            // These annotations run before CreateDataGridTableStyle, which reads the ForeignKey
            // and ParentTable extended properties of the detail key columns.
            DataTableUtilities.SetPrimaryKeyExtendedProperty(dataSetMasterDetail);
            DataTableUtilities.SetForeignKeyExtendedProperty(dataSetMasterDetail);
            DataTableUtilities.SetAllowDBNullProperty(dataSetMasterDetail, connectionMasterDetail);
            DataTableUtilities.SetDefaultValueProperty(dataSetMasterDetail, connectionMasterDetail);
            DataTableUtilities.SetLookUpExtendedPropertyForDataSet(dataSetMasterDetail, connectionMasterDetail);

            // Forma se prikaze na sredini ekrana
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            
            // Master tablica - dohvat naziva kolona za widgets...            

            object[] dataRowValues = getMasterColumnValues().ToArray();

            // Controls[5] is buttonDodaj, the sixth control InitializeComponent adds (after
            // dataGrid1, dataGrid2, Ispis, Brisi and Otvori), so the Add button gets focus.
            Control c = this.Controls[5];
            c.Focus();

            // Controls.Count is 6 here, so the tab order becomes Dodaj 6, Otvori 7, Brisi 8 and
            // dataGrid1 9, followed by the designer's buttonIspis 11 and dataGrid2 12.
            buttonDodaj.TabIndex = this.Controls.Count;
            buttonOtvori.TabIndex = this.Controls.Count + 1;
            buttonBrisi.TabIndex = this.Controls.Count + 2;
            dataGrid1.TabIndex = this.Controls.Count + 3;
            

            // Detail tablica
            object[] arrayListMasterColumnsToHide = {};

            // The master view joins master to detail with no hidden columns; the helper builds its
            // ORDER BY from the master key.
            opAdapter = new OleDbDataAdapter(
                DataTableUtilities.GetSQLJoinStringForTablesInDataSet(dataSetMasterDetail, dataTableMaster.TableName, dataTableDetail.TableName, arrayListMasterColumnsToHide) + " " + DataTableUtilities.GetOrderByPrimaryKey(dataTableMaster), 
                this.connectionMasterDetail);
            
            // Fill with a table name creates a new table of that name in the dataset, which is
            // then fetched back by the same name.
            opAdapter.Fill(dataSetMasterDetail, dataTableMaster.TableName + "View");            
            dataTableMasterView = dataSetMasterDetail.Tables[dataTableMaster.TableName + "View"];
            DataTableUtilities.CreateComputedColumns(dataTableMasterView);

            // The view gets the base master key, matched by column name and kept in key order. For
            // example, a master key (Id) makes the view's own Id column its key.
            DataColumn[] dcMasterKeys = new DataColumn[dataTableMaster.PrimaryKey.Length];
            int ii = 0;
            foreach (DataColumn dcMaster in dataTableMaster.PrimaryKey)
            {
                dcMasterKeys[ii] = dataTableMasterView.Columns[dcMaster.ColumnName];
                ii++;
            }
            dataTableMasterView.PrimaryKey = dcMasterKeys;

            dataGrid1.DataSource = dataTableMasterView;
            dataGrid1.CaptionText = dataTableMaster.TableName.ToString();            
            // BindingContext hands back the same manager dataGrid1 uses for this table, so its
            // position follows the user's selection in the grid.
            this.currencyManagerMasterViewMain = (CurrencyManager)BindingContext[dataTableMasterView];
            currencyManagerMasterViewMain.PositionChanged += new EventHandler(this.currencyManagerMasterViewMain_PositionChanged);

            // Unlike the master view, the detail view's join receives the configured hidden
            // columns.
            object[] arrayListDetailColumnsToHide = this.arrayListHideDetailTableColumns.ToArray();
            opAdapter = new OleDbDataAdapter(
                DataTableUtilities.GetSQLJoinStringForTablesInDataSet(dataSetMasterDetail, dataTableDetail.TableName, dataTableMaster.TableName, arrayListDetailColumnsToHide) + " " + DataTableUtilities.GetOrderByPrimaryKey(dataTableDetail),
                this.connectionMasterDetail);

            opAdapter.Fill(dataSetMasterDetail, dataTableDetail.TableName + "View");
            // Saved now because the adapter field is reassigned by later methods.
            stringDetailViewSelect = opAdapter.SelectCommand.CommandText;
            dataTableDetailView = dataSetMasterDetail.Tables[dataTableDetail.TableName + "View"];
            DataTableUtilities.CreateComputedColumns(dataTableDetailView);

            // DeleteDataGridRow calls Rows.Find on the view with a base-table key, which works
            // only because this copy keeps the base key's columns and order.
            DataColumn[] dcKeys = new DataColumn[dataTableDetail.PrimaryKey.Length];
            int i = 0;
            foreach (DataColumn dc in dataTableDetail.PrimaryKey)
            {
                dcKeys[i] = dataTableDetailView.Columns[dc.ColumnName];
                i++;
            }
            dataTableDetailView.PrimaryKey = dcKeys;
            // RefreshDataGrid needs dataTableDetailView and stringDetailViewSelect, so it can only
            // run from here on. It also binds dataGrid2 to the view.
            RefreshDataGrid();
            // The handler was attached after the manager already sat on its first row, so it is
            // called once here to apply the first filter.
            currencyManagerMasterViewMain_PositionChanged(currencyManagerMasterViewMain, EventArgs.Empty);

            dataGrid2.DataSource = dataTableDetailView;
            dataGrid2.CaptionText = dataTableDetail.TableName.ToString();

            // The style is built from the filled view's columns and mapped to the view's table
            // name, which is how dataGrid2 picks it up.
            CreateDataGridTableStyle();
            dataGrid2.TableStyles.Add(TheDataGridTableStyle);

            // Replaces the "Izmjena"/"Upis" title set earlier; boolEditMode keeps its value.
            this.Text = dataTableMaster.TableName + " - " + dataTableDetail.TableName;

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Adds one string per direct child control according to its Tag: the text, the selected
        /// value, the checked state or the short date. Controls with any other Tag add nothing, and
        /// a control with a null Tag throws. None of the six controls InitializeComponent adds
        /// carries one of these four tags.
        /// </summary>
        private ArrayList getMasterColumnValues()
        {
            ArrayList list = new ArrayList();
            foreach (Control c in this.Controls)
            {
                switch (c.Tag.ToString())
                {
                    case "TextBox":
                        list.Add(c.Text.ToString());
                        break;
                    case "ComboBox":
                        ComboBox combo = (ComboBox)c;
                        list.Add(combo.SelectedValue.ToString());
                        break;
                    case "CheckBox":
                        CheckBox check = (CheckBox)c;
                        list.Add(check.Checked.ToString());
                        break;
                    case "DateTimePicker":
                        DateTimePicker picker = (DateTimePicker)c;
                        list.Add(picker.Value.ToShortDateString());
                        break; 
                }
            }
            return list;
        }

        #region CreateDataGridTableStyle, IsNumericType, RefreshDataGrid

        /// <summary>
        /// Compares Type.Name only, so just the nine listed numeric names return true; Byte, SByte
        /// and all others return false.
        /// </summary>
        private bool IsNumericType(Type typeToCheck) 
        {
            // Enter the .NET Framework types that you wish to check.
            switch (typeToCheck.Name.ToString())
            {
                case "Decimal":
                case "Double":
                case "Int16":
                case "Int32":
                case "Int64":
                case "Single":
                case "UInt16":
                case "UInt32":
                case "UInt64":
                    return true;
            }

            return false;
        }


        /// <summary>
        /// Copies dataGrid1's look into a style for the detail view, then adds one column style per
        /// view column in view order. Grid column positions therefore match the view's column
        /// order, which GetPrimaryKeyArray relies on.
        /// </summary>
        private void CreateDataGridTableStyle()
        {
            this.TheDataGridTableStyle = new DataGridTableStyle();

            this.TheDataGridTableStyle.MappingName = dataTableDetailView.TableName;
            this.TheDataGridTableStyle.AllowSorting = dataGrid1.AllowSorting;
            this.TheDataGridTableStyle.AlternatingBackColor = dataGrid1.AlternatingBackColor;
            this.TheDataGridTableStyle.BackColor = dataGrid1.BackColor;
            this.TheDataGridTableStyle.ColumnHeadersVisible = dataGrid1.ColumnHeadersVisible;
            this.TheDataGridTableStyle.ForeColor = dataGrid1.ForeColor;
            this.TheDataGridTableStyle.GridLineColor = dataGrid1.GridLineColor;
            this.TheDataGridTableStyle.GridLineStyle = dataGrid1.GridLineStyle;
            this.TheDataGridTableStyle.HeaderBackColor = dataGrid1.HeaderBackColor;
            this.TheDataGridTableStyle.HeaderFont = dataGrid1.HeaderFont;
            this.TheDataGridTableStyle.HeaderForeColor = dataGrid1.HeaderForeColor;
            this.TheDataGridTableStyle.LinkColor = dataGrid1.LinkColor;
            this.TheDataGridTableStyle.PreferredColumnWidth = dataGrid1.PreferredColumnWidth;
            this.TheDataGridTableStyle.PreferredRowHeight = dataGrid1.PreferredRowHeight;
            this.TheDataGridTableStyle.ReadOnly = dataGrid1.ReadOnly;
            this.TheDataGridTableStyle.RowHeadersVisible = dataGrid1.RowHeadersVisible;
            this.TheDataGridTableStyle.RowHeaderWidth = dataGrid1.RowHeaderWidth;
            this.TheDataGridTableStyle.SelectionBackColor = dataGrid1.SelectionBackColor;
            this.TheDataGridTableStyle.SelectionForeColor = dataGrid1.SelectionForeColor;
            this.TheDataGridTableStyle.Site = dataGrid1.Site;
            

            DataGridTextBoxColumn boundColumnText;
            DataGridBoolColumn boundColumnBool;
            foreach (DataColumn dc in dataTableDetailView.Columns)
            {
                // Boolean columns get a check-box column; every other type gets a text column.
                if (dc.DataType != System.Type.GetType("System.Boolean") )
                {
                    boundColumnText = new DataGridTextBoxColumn();
                
                    switch (dc.DataType.Name.ToString())
                    {
                        // Decimal and Double values are right-aligned with two decimals, so 3.5
                        // shows as 3.50 and 2.456 as 2.46.
                        case "Decimal":
                        case "Double":
                            boundColumnText.Alignment = HorizontalAlignment.Right;
                            boundColumnText.Format = "0.00";
                            break;
                    }
                

                    boundColumnText.MappingName = dc.ColumnName;
                    boundColumnText.HeaderText = dc.ColumnName;

                    // A view column that is part of the detail key and is marked as a foreign key
                    // to the master table gets width 0, since it only repeats the selected
                    // master's key. The column stays in the style, so later columns keep their
                    // positions.
                    foreach (DataColumn dcPK in dataTableDetail.PrimaryKey)
                    {
                        if (dc.ColumnName == dcPK.ColumnName)
                        {
                            if (dcPK.ExtendedProperties["ForeignKey"].ToString() == true.ToString() && dcPK.ExtendedProperties["ParentTable"].ToString() == dataTableMaster.TableName)
                            {
                                boundColumnText.Width = 0;
                            }
                        }
                    }
                
                    TheDataGridTableStyle.GridColumnStyles.Add(boundColumnText);
                }
                else
                {
                    boundColumnBool = new DataGridBoolColumn();
                    boundColumnBool.MappingName = dc.ColumnName;
                    boundColumnBool.HeaderText = dc.ColumnName;
                    TheDataGridTableStyle.GridColumnStyles.Add(boundColumnBool);
                }
 
            }
        }
        
        /// <summary>
        /// Reloads the base detail table and the view the grid shows, on its own connection, which
        /// is opened and closed here. The rows are cleared first so rows deleted in the database do not stay
        /// behind in memory.
        /// </summary>
        private void RefreshDataGrid()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                OleDbConnection connectionMasterDetailRefresh = new OleDbConnection(this.opConnectionString);
                opAdapter = new OleDbDataAdapter("SELECT * FROM " + dataTableDetail.TableName.ToString(), connectionMasterDetailRefresh);
                connectionMasterDetailRefresh.Open();

                // This is dataTableDetail itself; Fill with its name refills the existing table
                // rather than creating a new one.
                dataSetMasterDetail.Tables[dataTableDetail.TableName.ToString()].Rows.Clear();
                opAdapter.Fill(dataSetMasterDetail, dataTableDetail.TableName.ToString());
                // Mono's DataGrid keeps its old rows when the table it shows is cleared and
                // refilled, so the grid lets go of the view meanwhile.
                dataGrid2.DataSource = null;
                dataTableDetailView.Rows.Clear();
                // Clearing and refilling the view leaves its DefaultView.RowFilter untouched, so
                // the current master filter still applies after a reload.
                new OleDbDataAdapter(stringDetailViewSelect, connectionMasterDetailRefresh).Fill(dataTableDetailView);
                dataGrid2.DataSource = dataTableDetailView;

                connectionMasterDetailRefresh.Close();

                Cursor.Current = Cursors.Default;
            }
            catch (Exception exception)
            {
                // Errors are shown here and not rethrown, so the calling code carries on.
                System.Windows.Forms.MessageBox.Show(exception.Message.ToString());
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion CreateDataGridTableStyle, IsNumericType, RefreshDataGrid

        #region Dispose

        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MasterDetailTwoGrid));
            this.buttonDodaj = new System.Windows.Forms.Button();
            this.buttonOtvori = new System.Windows.Forms.Button();
            this.buttonBrisi = new System.Windows.Forms.Button();
            this.buttonIspis = new System.Windows.Forms.Button();
            this.dataGrid2 = new System.Windows.Forms.DataGrid();
            this.dataGrid1 = new System.Windows.Forms.DataGrid();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonDodaj
            // 
            this.buttonDodaj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDodaj.Image = ((System.Drawing.Image)(resources.GetObject("buttonDodaj.Image")));
            this.buttonDodaj.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonDodaj.Location = new System.Drawing.Point(488, 280);
            this.buttonDodaj.Name = "buttonDodaj";
            this.buttonDodaj.Size = new System.Drawing.Size(67, 21);
            this.buttonDodaj.TabIndex = 8;
            this.buttonDodaj.Tag = "Dodaj";
            this.buttonDodaj.Text = "&Dodaj";
            this.buttonDodaj.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonDodaj.Click += new System.EventHandler(this.buttonDodaj_Click);
            // 
            // buttonOtvori
            // 
            this.buttonOtvori.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOtvori.Image = ((System.Drawing.Image)(resources.GetObject("buttonOtvori.Image")));
            this.buttonOtvori.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonOtvori.Location = new System.Drawing.Point(408, 280);
            this.buttonOtvori.Name = "buttonOtvori";
            this.buttonOtvori.Size = new System.Drawing.Size(67, 21);
            this.buttonOtvori.TabIndex = 9;
            this.buttonOtvori.Tag = "Otvori";
            this.buttonOtvori.Text = "&Otvori";
            this.buttonOtvori.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonOtvori.Click += new System.EventHandler(this.buttonOtvori_Click);
            // 
            // buttonBrisi
            // 
            this.buttonBrisi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrisi.Image = ((System.Drawing.Image)(resources.GetObject("buttonBrisi.Image")));
            this.buttonBrisi.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonBrisi.Location = new System.Drawing.Point(328, 280);
            this.buttonBrisi.Name = "buttonBrisi";
            this.buttonBrisi.Size = new System.Drawing.Size(67, 21);
            this.buttonBrisi.TabIndex = 10;
            this.buttonBrisi.Tag = "Briši";
            this.buttonBrisi.Text = "&Briši";
            this.buttonBrisi.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonBrisi.Click += new System.EventHandler(this.buttonBrisi_Click);
            // 
            // buttonIspis
            // 
            this.buttonIspis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonIspis.Image = ((System.Drawing.Image)(resources.GetObject("buttonIspis.Image")));
            this.buttonIspis.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonIspis.Location = new System.Drawing.Point(16, 280);
            this.buttonIspis.Name = "buttonIspis";
            this.buttonIspis.Size = new System.Drawing.Size(67, 21);
            this.buttonIspis.TabIndex = 11;
            this.buttonIspis.Tag = "Ispis";
            this.buttonIspis.Text = "&Ispis";
            this.buttonIspis.Click += new System.EventHandler(this.buttonIspis_Click);
            // 
            // dataGrid2
            // 
            this.dataGrid2.AlternatingBackColor = System.Drawing.Color.LightGray;
            this.dataGrid2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGrid2.BackColor = System.Drawing.Color.Gainsboro;
            this.dataGrid2.BackgroundColor = System.Drawing.Color.Silver;
            this.dataGrid2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGrid2.CaptionBackColor = System.Drawing.Color.LightSteelBlue;
            this.dataGrid2.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.dataGrid2.CaptionForeColor = System.Drawing.Color.MidnightBlue;
            this.dataGrid2.DataMember = "";
            this.dataGrid2.FlatMode = true;
            this.dataGrid2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.dataGrid2.ForeColor = System.Drawing.Color.Black;
            this.dataGrid2.GridLineColor = System.Drawing.Color.DimGray;
            this.dataGrid2.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.dataGrid2.HeaderBackColor = System.Drawing.Color.MidnightBlue;
            this.dataGrid2.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.dataGrid2.HeaderForeColor = System.Drawing.Color.White;
            this.dataGrid2.LinkColor = System.Drawing.Color.MidnightBlue;
            this.dataGrid2.Location = new System.Drawing.Point(288, 16);
            this.dataGrid2.Name = "dataGrid2";
            this.dataGrid2.ParentRowsBackColor = System.Drawing.Color.DarkGray;
            this.dataGrid2.ParentRowsForeColor = System.Drawing.Color.Black;
            this.dataGrid2.ReadOnly = true;
            this.dataGrid2.SelectionBackColor = System.Drawing.Color.CadetBlue;
            this.dataGrid2.SelectionForeColor = System.Drawing.Color.White;
            this.dataGrid2.Size = new System.Drawing.Size(264, 248);
            this.dataGrid2.TabIndex = 12;
            this.dataGrid2.Tag = "DataGrid1";
            // 
            // dataGrid1
            // 
            this.dataGrid1.AlternatingBackColor = System.Drawing.Color.LightGray;
            this.dataGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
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
            this.dataGrid1.Location = new System.Drawing.Point(16, 16);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.ParentRowsBackColor = System.Drawing.Color.DarkGray;
            this.dataGrid1.ParentRowsForeColor = System.Drawing.Color.Black;
            this.dataGrid1.ReadOnly = true;
            this.dataGrid1.SelectionBackColor = System.Drawing.Color.CadetBlue;
            this.dataGrid1.SelectionForeColor = System.Drawing.Color.White;
            this.dataGrid1.Size = new System.Drawing.Size(264, 248);
            this.dataGrid1.TabIndex = 13;
            this.dataGrid1.Tag = "DataGrid1";
            // 
            // MasterDetailTwoGrid
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 318);
            this.Controls.Add(this.dataGrid1);
            this.Controls.Add(this.dataGrid2);
            this.Controls.Add(this.buttonIspis);
            this.Controls.Add(this.buttonBrisi);
            this.Controls.Add(this.buttonOtvori);
            this.Controls.Add(this.buttonDodaj);
            this.Name = "MasterDetailTwoGrid";
            this.Text = "MasterDetail";
            this.Load += new System.EventHandler(this.MasterDetailTwoGrid_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        #region GetPrimaryKey i GetMasterPrimaryKey i GetMasterDataRowString

        /// <summary>
        /// Builds a full detail key. The master key values come first, taken from the selected
        /// master row. The remaining detail key columns are read from the current row of dataGrid2 by
        /// column position. Example: with one master key column and three detail key columns, grid
        /// columns 1 and 2 of the current row supply the last two values. Returns null after
        /// showing the error.
        /// </summary>
        private object[] GetPrimaryKeyArray()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                ArrayList primaryKeyList = new ArrayList();

                int i;
                // GetMasterPrimaryKeyArray is evaluated again on each pass. If it returns null,
                // reading Length throws and the catch returns null.
                for ( i = 0; i < GetMasterPrimaryKeyArray().Length; i++)
                {
                    primaryKeyList.Add(this.GetMasterPrimaryKeyArray()[i]);
                }
                
                DataGridCell dataGridCell = new DataGridCell();
                // Reads dataGrid2's current row, which buttonBrisi_Click moves to each selected
                // row before calling.
                dataGridCell.RowNumber = dataGrid2.CurrentRowIndex;

                // Grid column z is taken as the z-th key column, so the detail key columns must
                // come first in the view, in key order.
                for ( int z = primaryKeyList.Count; z < dataSetMasterDetail.Tables[dataTableDetail.TableName].PrimaryKey.Length; z++)
                {
                    dataGridCell.ColumnNumber = z;
                    primaryKeyList.Add(dataGrid2[dataGridCell]);
                }

                Cursor.Current = Cursors.Default;
                return primaryKeyList.ToArray();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message.ToString());
                Cursor.Current = Cursors.Default;
                return null;
            }
        }

        /// <summary>
        /// The key of the master row selected in dataGrid1, in key order. With no master row the
        /// cast fails and null is returned.
        /// </summary>
        private object[] GetMasterPrimaryKeyArray()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                ArrayList primaryKeyList = new ArrayList();

                // Current is a DataRowView of the master view; values are read by the base master
                // key's column names, which the view shares.
                DataRowView dataRowViewMaster = (DataRowView)currencyManagerMasterViewMain.Current;
                foreach (DataColumn dcMaster in dataSetMasterDetail.Tables[dataTableMaster.TableName].PrimaryKey)
                {
                    primaryKeyList.Add(dataRowViewMaster[dcMaster.ColumnName]);
                }

                Cursor.Current = Cursors.Default;
                return primaryKeyList.ToArray();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message.ToString());
                Cursor.Current = Cursors.Default;
                return null;
            }
        }
        
        /// <summary>
        /// Returns the selected master row as "Column:value; " pairs, for example "Id:7; Naziv:A; ".
        /// The query fills a table of its own, so Rows[0] is the row it selected. On error it
        /// returns an empty string.
        /// </summary>
        private string GetMasterDataRowString()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                string sMasterDataRow = "";

                object[] arrayListMasterColumnsToHide = {};

                OleDbCommand commandMasterDataRow = new OleDbCommand();
                commandMasterDataRow.Connection = this.connectionMasterDetail;
                // WhereClauseDetail adds the master key parameters to this same command while
                // building the text, so they line up with its ? marks in key order.
                commandMasterDataRow.CommandText = DataTableUtilities.GetSQLJoinStringForTablesInDataSet(dataSetMasterDetail, dataTableMaster.TableName, dataTableDetail.TableName, arrayListMasterColumnsToHide) + " " + WhereClauseDetail(true, commandMasterDataRow);
                opAdapter = new OleDbDataAdapter(commandMasterDataRow);
                
                DataTable dataTableMasterDataRow = new DataTable();
                opAdapter.Fill(dataTableMasterDataRow);

                foreach (DataColumn dcMaster in dataTableMasterDataRow.Columns)
                {
                    sMasterDataRow = sMasterDataRow + dcMaster.ColumnName + ":" + dataTableMasterDataRow.Rows[0][dcMaster.ColumnName].ToString() + "; ";
                }

                Cursor.Current = Cursors.Default;
                return sMasterDataRow;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message.ToString());
                Cursor.Current = Cursors.Default;
                return "";
            }

        }

        #endregion GetPrimaryKey i GetMasterPrimaryKey i GetMasterDataRowString

        #region WhereClause, WhereClauseOfCurrentRow, WhereClauseDetail

        private string WhereClause(object [] paramArrayPrimaryKey, OleDbCommand paramCommand)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                string stringWhereClause = "";
                object fieldValue;
                for (int i = 0; i < dataTableDetail.PrimaryKey.Length; i++)
                {
                    switch (dataTableDetail.PrimaryKey[i].DataType.Name.ToString())
                    {
                        case "DateTime":
                        case "Byte":
                        case "Char":
                        case "SByte":
                        case "String":
                        case "TimeSpan":
                            // Text-like, date and Boolean keys are sent as strings.
                            fieldValue = paramArrayPrimaryKey[i].ToString();
                            break;
                        case "Boolean":
                            fieldValue = paramArrayPrimaryKey[i].ToString();
                            break;
                        case "Decimal":
                        case "Double":
                        case "Int16":
                        case "Int32":
                        case "Int64":
                        case "Single":
                        case "UInt16":
                        case "UInt32":
                        case "UInt64":
                            // Numeric keys are converted to the column type, so a string "7" for
                            // an Int32 column becomes the integer 7.
                            fieldValue = Convert.ChangeType(paramArrayPrimaryKey[i], dataTableDetail.PrimaryKey[i].DataType);
                            break;
                        default:
                            fieldValue = paramArrayPrimaryKey[i];
                            break;
                    }

                    paramCommand.Parameters.AddWithValue("@p" + i.ToString(), fieldValue);
                    stringWhereClause = stringWhereClause + '[' + dataTableDetail.PrimaryKey[i].ColumnName.ToString() + ']' + "=?" + " AND ";

                }
                // Cuts the trailing " AND " (5 characters). With an empty key Substring gets a
                // negative length and throws, so "" is returned.
                stringWhereClause = stringWhereClause.Substring(0, stringWhereClause.Length - 5);

                Cursor.Current = Cursors.Default;
                return stringWhereClause;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message.ToString());
                Cursor.Current = Cursors.Default;
                return "";
            }
        }

        private string WhereClauseOfCurrentRow()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                string stringWhereClause = "";
                string fieldValue;
                for (int i = 0; i < dataTableDetailView.PrimaryKey.Length; i++)
                {
                    // Mention the DataType of each column used in the Condition Expression
                    // i.e., whether it should be 'MyColumn = 1' or 'MyColumn = '1''
                    // To take correct DataGridCell
                    DataGridCell dgCell = new DataGridCell();
                    dgCell.RowNumber = dataGrid1.CurrentCell.RowNumber;
                    
                    int iCounter = 0;
                    foreach (DataGridColumnStyle columnStyle in dataGrid1.TableStyles[dataTableDetailView.TableName].GridColumnStyles)
                    {
                        if (columnStyle.MappingName == dataTableDetailView.PrimaryKey[i].ColumnName)
                        {
                            dgCell.ColumnNumber = iCounter;
                        }
                        iCounter += 1;
                    }
                    
                    switch (dataTableDetailView.PrimaryKey[i].DataType.Name.ToString())
                    {
                        case "DateTime":
                        case "Byte":
                        case "Char":
                        case "SByte":
                        case "String":
                        case "TimeSpan":
                            fieldValue = '\'' + dataGrid1[dgCell].ToString() + '\'';
                            break;
                        case "Boolean":
                            fieldValue = '\'' + dataGrid1[dgCell].ToString() + '\'';
                            break;
                        case "Decimal":
                        case "Double":
                        case "Int16":
                        case "Int32":
                        case "Int64":
                        case "Single":
                        case "UInt16":
                        case "UInt32":
                        case "UInt64":
                            fieldValue = dataGrid1[dgCell].ToString();
                            break;
                        default:
                            fieldValue = dataGrid1[dgCell].ToString();
                            break;
                    }
             
                    stringWhereClause = stringWhereClause + '[' + dataTableDetailView.PrimaryKey[i].ColumnName.ToString() + ']' + "=" + fieldValue + " AND ";

                }
                stringWhereClause = stringWhereClause.Substring(0, stringWhereClause.Length - 5);

                Cursor.Current = Cursors.Default;
                return stringWhereClause;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message.ToString());
                Cursor.Current = Cursors.Default;
                return "";
            }
        }
                        
        /// <summary>
        /// Builds a WHERE over the master key columns and adds one parameter per column to
        /// paramCommand in the same order. Each column is qualified with the master table's name
        /// when paramBoolMasterTable is true, otherwise with the detail table's name. For example,
        /// master key Id on master table Dok gives "WHERE Dok.Id=?".
        /// </summary>
        private string WhereClauseDetail(bool paramBoolMasterTable, OleDbCommand paramCommand)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // The master key values come from the selected master row. If that call returns
                // null, the indexing below throws and "" is returned.
                object[] arrayPrimaryKeys = GetMasterPrimaryKeyArray();

                string stringWhereClause = "WHERE ";

                // Ova logika se ne bi trebala mijenjati... jer se nemože WhereClause pravit preko CounterControls
                // jer postoje subform Controls koje nejsu Jedan na Više sa Dokumentima
                int z = 0;
                object fieldValue;
                foreach (DataColumn prKey in dataTableMaster.PrimaryKey)
                {
                    switch (prKey.DataType.Name.ToString())
                    {
                        case "DateTime":
                        case "Byte":
                        case "Char":
                        case "SByte":
                        case "String":
                        case "TimeSpan":
                            fieldValue = Convert.ToString(arrayPrimaryKeys[z]);
                            break;
                        case "Boolean":
                            fieldValue = Convert.ToString(arrayPrimaryKeys[z]);
                            break;
                        case "Decimal":
                        case "Double":
                        case "Int16":
                        case "Int32":
                        case "Int64":
                        case "Single":
                        case "UInt16":
                        case "UInt32":
                        case "UInt64":
                            // Numeric keys are converted to the master column's type; other known
                            // types are sent as strings, and unknown types are passed as they are.
                            fieldValue = Convert.ChangeType(arrayPrimaryKeys[z], prKey.DataType);
                            break;
                        default:
                            fieldValue = arrayPrimaryKeys[z];
                            break;
                    }

                    paramCommand.Parameters.AddWithValue("@p" + z.ToString(), fieldValue);

                    // With detail table Stavke and the same key this gives "Stavke.Id=?", which
                    // relies on the detail table having a column of that name.
                    if (!paramBoolMasterTable)
                    {
                        stringWhereClause = stringWhereClause + dataTableDetail.TableName + "." + prKey.ColumnName.ToString() + "=?" + " AND ";
                    }
                    else
                    {
                        stringWhereClause = stringWhereClause + dataTableMaster.TableName + "." + prKey.ColumnName.ToString() + "=?" + " AND ";
                    }
                    z++;


                }
                stringWhereClause = stringWhereClause.Substring(0, stringWhereClause.Length - 5);

                Cursor.Current = Cursors.Default;
                return stringWhereClause;
            }
            catch (Exception)
            {
                // Without the master key no row is selected: the caller shows the error.
                Cursor.Current = Cursors.Default;
                // Rethrowing lets GetMasterDataRowString show the message and return "".
                throw;
            }

        }

        #endregion WhereClause, WhereClauseOfCurrentRow, WhereClauseDetail

        #region buttonDodaj_Click  i ArrayList ColumnHiding & ColumnValues

        /// <summary>
        /// The form adds the row to the detail table, and in connected mode also saves it, after
        /// which the grid is reloaded. In disconnected mode the new row stays in memory; the view
        /// the grid shows takes it from the detail table.
        /// </summary>
        private void buttonDodaj_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The hidden-column names and values are paired by index: first the master key
                // columns with the selected master's key, then the configured hidden columns with
                // their defaults.
                Form forma = new AddNewForm(this.opConnectionString, dataTableDetail.TableName, dataTableDetail, true, !this.boolDisconectedMode, AddNewForm.HiddenColumnsExtraData(GetDoNotShowColumns(), GetDoNotShowColumnsValues()), (DataRow)null, (DataTable)null, this.boolConfigMode, (object[,])null, (object[,])null, this.stringPostProcessingAssemblyPath, this.stringPostProcessingAssemblyType, this.stringPostProcessingAssemblyFunction);
                forma.ShowDialog();

                // Only connected mode reloads from the database; otherwise the new row exists only
                // in dataTableDetail until merged into the view.
                if (!this.boolDisconectedMode)
                {
                    RefreshDataGrid();
                }
                else
                {
                    MergeDetailIntoView();
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message.ToString());
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Takes the first N detail columns by position, N being the master key's column count, on
        /// the assumption that they hold the master key. It then adds every detail column named in
        /// the hidden list, in table order. Example: master key (Id), detail columns DokId, Rb,
        /// Artikl and hidden list [Artikl] give [DokId, Artikl]. A hidden column that is also among
        /// the first N appears twice.
        /// </summary>
        private ArrayList GetDoNotShowColumns()
        {
            ArrayList arrayListDoNotShowColumnsHeaderText = new ArrayList();

            for (int i = 0; i < dataTableMaster.PrimaryKey.Length; i++)
            {
                arrayListDoNotShowColumnsHeaderText.Add(dataTableDetail.Columns[i].ColumnName);
            }

            foreach (DataColumn dtDocHide in dataTableDetail.Columns)
            {
                if (arrayListHideDetailTableColumns.Contains(dtDocHide.ColumnName))
                {
                    arrayListDoNotShowColumnsHeaderText.Add(dtDocHide.ColumnName);
                }
            }

            return arrayListDoNotShowColumnsHeaderText;
        }

        /// <summary>
        /// Must produce values in the same order as GetDoNotShowColumns, since the two lists are
        /// paired by index. The key values come from the selected master row, and hidden
        /// columns get their column default.
        /// </summary>
        private ArrayList GetDoNotShowColumnsValues()
        {
            ArrayList arrayListDoNotShowColumnsHeaderValue = new ArrayList();

            // With no master row selected this is null and the indexing below throws to the
            // caller.
            object[] arrayMasterPrimaryKey = GetMasterPrimaryKeyArray();
            for (int i = 0; i < dataTableMaster.PrimaryKey.Length; i++)
            {
                arrayListDoNotShowColumnsHeaderValue.Add(arrayMasterPrimaryKey[i]);
            }

            foreach (DataColumn dtDocHide in dataTableDetail.Columns)
            {
                if (arrayListHideDetailTableColumns.Contains(dtDocHide.ColumnName))
                {
                    arrayListDoNotShowColumnsHeaderValue.Add(dtDocHide.DefaultValue);
                }
            }

            return arrayListDoNotShowColumnsHeaderValue;
        }

        #endregion buttonDodaj_Click

        /// <summary>
        /// The view the grid shows takes the lines added or changed in the detail table. Mono's
        /// DataGrid fails on the changes of the table it shows, so it lets go of it meanwhile.
        /// </summary>
        private void MergeDetailIntoView()
        {
            dataGrid2.DataSource = null;
            // Rows are matched by the view's primary key, copied from the detail key in the
            // constructor. With preserveChanges false the detail table's values win, and detail
            // columns the view lacks are ignored.
            dataTableDetailView.Merge(dataTableDetail, false, MissingSchemaAction.Ignore);
            dataGrid2.DataSource = dataTableDetailView;
        }

        #region buttonOtvori_Click

        /// <summary>
        /// Opens the selected detail row's base-table row in AddNewForm. The result is merged into
        /// the view afterwards in both modes, whereas buttonDodaj_Click reloads in connected mode.
        /// If Rows.Find finds no row, null is passed as the row.
        /// </summary>
        private void buttonOtvori_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                Form forma = new AddNewForm(this.opConnectionString, dataTableDetail.TableName, dataTableDetail, true, !this.boolDisconectedMode, AddNewForm.HiddenColumnsExtraData(GetDoNotShowColumns(), GetDoNotShowColumnsValues()), dataTableDetail.Rows.Find(GetPrimaryKeyArray()), (DataTable)null, this.boolConfigMode, (object[,])null, (object[,])null, this.stringPostProcessingAssemblyPath, this.stringPostProcessingAssemblyType, this.stringPostProcessingAssemblyFunction);

                // The wait cursor is reset before the modal dialog, since ShowDialog blocks until
                // the dialog closes.
                Cursor.Current = Cursors.Default;
                forma.ShowDialog();
                MergeDetailIntoView();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message.ToString());
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion buttonOtvori_Click

        #region buttonBrisi_Click, DeleteDataGridRow i DeleteDataGridRows

        /// <summary>
        /// Walks the rows selected in dataGrid2. Both currency managers are moved to each selected
        /// position so that GetPrimaryKeyArray reads that row. If nothing is selected, only the
        /// current row is offered for deletion.
        /// </summary>
        private void buttonBrisi_Click(object sender, EventArgs e)
        {
            // Both managers come from the form's BindingContext; the view's manager is the one
            // dataGrid2 uses, so moving it moves the grid's current row.
            CurrencyManager currencyManagerDetail = (CurrencyManager)this.BindingContext[dataTableDetail];
            CurrencyManager currencyManagerDetailView = (CurrencyManager)this.BindingContext[dataTableDetailView];

            ArrayList pkList = new ArrayList();

            // Indexes run over the view's rows as the grid shows them, filtered to the current
            // master, so the i-th grid row is manager position i.
            for ( int i = 0; i <= currencyManagerDetailView.Count - 1; i++)
            {
                if (dataGrid2.IsSelected(i))
                {
                    currencyManagerDetail.Position = i;
                    currencyManagerDetailView.Position = i;

                    // Each entry is the object[] key of one selected row, or null if reading it
                    // failed.
                    pkList.Add(this.GetPrimaryKeyArray());
                }
            }
            object[] objPkList = pkList.ToArray();

            if (objPkList.Length > 0)
            {
                // The prompt shows the count, for example "(3 kom)" for three selected rows; No is
                // the default button.
                if (MessageBox.Show("Želite li obrisati selektirane zapise (" + objPkList.Length.ToString() + " kom) ?", "Brisanje redaka", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    DeleteDataGridRows(objPkList);
                }
            }
            else 
            {
                if (MessageBox.Show("Želite li obrisati izabrani zapis ?", "Brisanje redaka", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    DeleteDataGridRow(this.GetPrimaryKeyArray());
                }
            }
        }

        /// <summary>
        /// Deletes one detail row by its full key. In disconnected mode the row is marked deleted
        /// in both the base detail table and the view, each found by the same key, and nothing
        /// reaches the database here; a row missing from either table is skipped. In connected mode
        /// a parameterized DELETE runs on a fresh connection and the grid is reloaded.
        /// </summary>
        private void DeleteDataGridRow(Object[] paramPrimaryKey)
        {
            try
            {
                if (boolDisconectedMode)
                {
                    // Disconected Mode odnosno update-a se DataSet pa se posebnom naredbom
                    // šalje na update u DB
                    Cursor.Current = Cursors.WaitCursor;

                    DataRow dataRow = dataTableDetail.Rows.Find(paramPrimaryKey);
                    if (dataRow != null)
                    {
                        // Deleting a row added since the last AcceptChanges removes it at once;
                        // any other row stays in the table with state Deleted.
                        dataRow.Delete();
                    }

                    DataRow dataRowDataTableMasterView = dataTableDetailView.Rows.Find(paramPrimaryKey);
                    if (dataRowDataTableMasterView != null)
                    {
                        dataRowDataTableMasterView.Delete();
                    }
                    
                    Cursor.Current = Cursors.Default;
                }
                else
                {
                    // Real-Time Mode odnosno izbrisani zapis se u realnom
                    // vremenu odmah uklanja sa datasourca...

                    Cursor.Current = Cursors.WaitCursor;
                    OleDbConnection conn = new OleDbConnection(opConnectionString);
                    OleDbCommand command = new OleDbCommand();
                    command.Connection = conn;
                    // WhereClause adds the key parameters to this command while it builds the
                    // text, so the command is complete before it runs.
                    string sqlDelete = ("DELETE FROM " + dataTableDetail.TableName + " WHERE " + this.WhereClause(paramPrimaryKey, command));
                    command.CommandText = sqlDelete;
                    conn.Open();

                    command.ExecuteNonQuery();
                    conn.Close();

                    Cursor.Current = Cursors.Default;
                    this.RefreshDataGrid();
                }

            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message.ToString());
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// DeleteDataGridRow catches its own errors, so one failing key shows a message and the
        /// loop goes on with the next.
        /// </summary>
        private void DeleteDataGridRows(Object[] paramArrayPrimaryKeysOfRowsToDelete)
        {
            try
            {
                for (int i = 0; i <= paramArrayPrimaryKeysOfRowsToDelete.Length - 1; i++)
                {
                    this.DeleteDataGridRow((Object[])paramArrayPrimaryKeysOfRowsToDelete[i]);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message.ToString());
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion buttonBrisi_Click, DeleteDataGridRow i DeleteDataGridRows

        #region buttonIspis_Click

        /// <summary>
        /// The constructor asked for CenterScreen; this handler then moves the form to the screen's
        /// top-left corner.
        /// </summary>
        private void MasterDetailTwoGrid_Load(object sender, System.EventArgs e)
		{
            this.Location = new Point(0, 0);
		}

        /// <summary>
        /// In edit mode the selected master row is read back from the database as text for the
        /// printout; in add mode an empty string is passed. The printer gets dataGrid2 together
        /// with the filtered detail view.
        /// </summary>
        private void buttonIspis_Click(object sender, System.EventArgs e)
        {
            string stringMasterDataRow = "";
            if (this.boolEditMode)
            {
                stringMasterDataRow = this.GetMasterDataRowString();
            }

            DataGridPrinter dgPrinter = new DataGridPrinter(this.dataGrid2, this.dataTableDetailView, stringPodaciFirme, stringMasterDataRow, true);
            dgPrinter.PrintPreviewDataGrid();
        }

        #endregion buttonIspis_Click

        /// <summary>
        /// Shows in dataGrid2 only the detail rows of the master row selected in dataGrid1. The
        /// first detail columns hold the master key, as GetDoNotShowColumns assumes.
        /// </summary>
        private void currencyManagerMasterViewMain_PositionChanged(object sender, EventArgs e)
        {
            // With no master rows the filter is left as it is, which at start means no filter at
            // all.
            if (currencyManagerMasterViewMain.Count == 0)
            {
                return;
            }
            ArrayList arrayListMasterColumns = GetDoNotShowColumns();
            object[] arrayMasterPrimaryKey = GetMasterPrimaryKeyArray();
            string stringRowFilter = "";
            for (int i = 0; i < arrayMasterPrimaryKey.Length; i++)
            {
                // Both sides are compared as strings, so key types need not match. For example,
                // key 7 on column DokId gives "Convert([DokId], 'System.String') = '7' AND ".
                // Single quotes are doubled, so O'Neil becomes 'O''Neil'.
                stringRowFilter = stringRowFilter + "Convert([" + arrayListMasterColumns[i] + "], 'System.String') = '" + Convert.ToString(arrayMasterPrimaryKey[i]).Replace("'", "''") + "' AND ";
            }
            // The trailing " AND " is cut off. The filter lives on the view's DefaultView, which
            // RefreshDataGrid leaves in place.
            dataTableDetailView.DefaultView.RowFilter = stringRowFilter.Substring(0, stringRowFilter.Length - 5);
        }
    }
}
