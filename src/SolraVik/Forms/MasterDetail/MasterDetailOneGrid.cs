/*
 * Shows one master record's detail rows in a single DataGrid and lets the user add, open, delete
 * and print them. The constructor opens a connection and reads the master table. It infers
 * relations, rebuilds the master table from a join query, takes the detail table from the master's
 * child relations by name, and binds the grid to the whole DataSet. The grid's DataMember ties the
 * parts together: GetMasterPrimaryKeyArray finds the master row from the part before its last dot,
 * the detail style is attached only while the member resolves to the detail table, and the key
 * builders read cells by column position. Connected deletes and reloads open their own connections
 * from the stored string, while the long-lived connection serves schema work and the print header
 * query. opAdapter is replaced by whichever of these ran last, and in disconnected mode deletes
 * stay in the DataTable with no reload.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

using SolraVik.DBUtilities;
using SolraVik.Printing;

namespace SolraVik.Forms.MasterDetail
{
	/// <summary>
	/// Summary description for MasterDetail.
	/// </summary>
	public class MasterDetailOneGrid : System.Windows.Forms.Form
	{
		#region "Data"
			/// <summary>
			/// Style for the detail table only; CreateDataGridTableStyle replaces it each time, and
			/// the grid holds it in TableStyles only while the detail table is shown.
			/// </summary>
			protected System.Windows.Forms.DataGridTableStyle TheDataGridTableStyle;

			/// <summary>
			/// Passed unchanged to the DataGridPrinter.
			/// </summary>
			private string stringPodaciFirme;
			/// <summary>
			/// Besides the open connectionMasterDetail, connected deletes and RefreshDataGrid each
			/// open a new connection from this string.
			/// </summary>
			private string opConnectionString;

			//Instance of your current connection object you are using.
			private System.Data.OleDb.OleDbConnection
			connectionMasterDetail;

			/// <summary>
			/// Shared adapter: the constructor, RefreshDataGrid and GetMasterDataRowString each
			/// assign a new one before use, so none depends on an adapter left by another.
			/// </summary>
			private System.Data.OleDb.OleDbDataAdapter opAdapter;

			//Instantiation of your DataSet object.
			private DataSet dataSetMasterDetail;
			/// <summary>
			/// After the constructor this is the table filled from the join query, not the first
			/// plain read; both carry the same name.
			/// </summary>
			public DataTable dataTableMaster;
			/// <summary>
			/// Set from the master table's child relations by name; if no child relation leads to a
			/// table with the detail name it stays null and the constructor throws at its next use.
			/// </summary>
			private DataTable dataTableDetail;
			//The join query built over the master table as read from the database, before the
			//refill from it adds the lookup columns; the print header selects through it too.
			private string stringMasterJoinSQL;
			//Instantiation of a DataRow object.
			private DataRow dataRowMaster;

			//Holds value to determin if the current state of this form
			//is MODIFY or ADD.
			private bool boolEditMode;

			//Holds value to determin if the current state of this form
			//MODE DISCONECTED.
			private bool boolDisconectedMode;

			/// <summary>
			/// These post-processing values, like stringPostProcessingAssemblyFunction and
			/// boolConfigMode, are only forwarded to AddNewForm.
			/// </summary>
			string stringPostProcessingAssemblyPath;
			string stringPostProcessingAssemblyType;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Bound to the whole DataSet; its DataMember tells which table or relation path is
		/// showing, and several methods parse or compare it.
		/// </summary>
		protected System.Windows.Forms.DataGrid dataGrid1;
		protected System.Windows.Forms.Button buttonDodaj;
		protected System.Windows.Forms.Button buttonOtvori;
		protected System.Windows.Forms.Button buttonBrisi;
		protected System.Windows.Forms.Button buttonIspis;

		/// <summary>
		/// Names of detail columns hidden in the add and open dialogs; stays empty when the
		/// constructor gets null, so the Contains checks need no null test.
		/// </summary>
		ArrayList arrayListHideDetailTableColumns = new ArrayList();

		string stringPostProcessingAssemblyFunction;

		bool boolConfigMode;

		#endregion

		/// <summary>
		/// paramDataRow only decides edit mode, and the three Allow flags only show or hide the
		/// matching buttons. The work runs in a fixed order: plain read, relation inference, join
		/// rebuild, detail lookup, property setup, computed columns, style and binding.
		/// </summary>
		public MasterDetailOneGrid(string paramPodaciFirme, string paramConnectionString, string paramMasterTableName, string paramDetailTableName, ArrayList paramHideDetailTableColumns, bool paramDisconectedMode, DataRow paramDataRow, string paramPostProcessingAssemblyPath, string paramPostProcessingAssemblyType, string paramPostProcessingAssemblyFunction, bool paramDocumentDetailTableAllowAdd, bool paramDocumentDetailTableAllowEdit, bool paramDocumentDetailTableAllowDelete, bool paramConfigMode)
		{

			stringPostProcessingAssemblyPath = paramPostProcessingAssemblyPath;
			stringPostProcessingAssemblyType = paramPostProcessingAssemblyType;
			stringPostProcessingAssemblyFunction = paramPostProcessingAssemblyFunction;

			boolConfigMode = paramConfigMode;

			// Creates the buttons and the grid, so it must come before any line below that touches
			// them.
			InitializeComponent();

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			if (!object.Equals(null, paramHideDetailTableColumns))
			{
				arrayListHideDetailTableColumns = paramHideDetailTableColumns;
			}

			dataRowMaster = paramDataRow;

			// Edit mode only decides whether printing adds a master header; the title set here is
			// replaced once the grid is bound.
			if(!object.Equals(null, dataRowMaster))
			{
				boolEditMode = true;
				this.Text = "Izmjena";
			}
			else
			{
				boolEditMode = false;
				this.Text = "Upis";
			}

			this.buttonDodaj.Visible = paramDocumentDetailTableAllowAdd; 
			this.buttonOtvori.Visible = paramDocumentDetailTableAllowEdit; 
			this.buttonBrisi.Visible = paramDocumentDetailTableAllowDelete;

			stringPodaciFirme = paramPodaciFirme;
			opConnectionString = paramConnectionString;

			boolDisconectedMode = paramDisconectedMode;

			// This connection stays open after the constructor; GetMasterDataRowString runs its
			// query on it later.
			connectionMasterDetail = new System.Data.OleDb.OleDbConnection(opConnectionString);
			connectionMasterDetail.Open();

			dataSetMasterDetail = new DataSet(paramMasterTableName);
			dataTableMaster = new DataTable(paramMasterTableName);

			// The first read is a plain SELECT of the master table so relations and key properties
			// can be inferred from its real columns before the join is built.
			opAdapter = new OleDbDataAdapter("SELECT * FROM " + paramMasterTableName, connectionMasterDetail);
			opAdapter.Fill(dataTableMaster);
			// FillSchema with SchemaType.Source adds the database's primary key to the table just
			// filled.
			opAdapter.FillSchema(dataTableMaster, System.Data.SchemaType.Source);
			dataSetMasterDetail.Tables.Add(dataTableMaster);
			SchemaHelper.InferDataRelations(connectionMasterDetail, dataSetMasterDetail, dataTableMaster.TableName, true, false, true, true, true, true);
			SolraVik.DBUtilities.DataTableUtilities.SetPrimaryKeyExtendedProperty(dataSetMasterDetail);
			SolraVik.DBUtilities.DataTableUtilities.SetForeignKeyExtendedProperty(dataSetMasterDetail);
			SolraVik.DBUtilities.DataTableUtilities.SetAllowDBNullProperty(dataSetMasterDetail, connectionMasterDetail);
			SolraVik.DBUtilities.DataTableUtilities.SetDefaultValueProperty(dataSetMasterDetail, connectionMasterDetail);
					
			// An empty order list: the ordering is added from the master primary key on the
			// adapter below.
			object[] objectArrayToOrderByColumns = new object[0];
			stringMasterJoinSQL = SolraVik.DBUtilities.DataTableUtilities.GetSQLJoinStringForTablesInDataSet(dataSetMasterDetail, paramMasterTableName, paramDetailTableName, objectArrayToOrderByColumns);
			// The join SQL is kept in stringMasterJoinSQL without ORDER BY; only this adapter
			// appends it.
			opAdapter = new OleDbDataAdapter(stringMasterJoinSQL + " " + SolraVik.DBUtilities.DataTableUtilities.GetOrderByPrimaryKey(dataTableMaster), connectionMasterDetail);

			// The master table leaves the DataSet so it can be refilled from the join query; the
			// relations and key properties inferred for the plain table would otherwise stay on
			// it. A table still in a relation or a foreign key cannot leave, so those go first.
			foreach(DataRelation opDataRelation in new ArrayList(dataSetMasterDetail.Relations))
			{
				// The loop walks a copy of Relations, since removing from the collection being
				// enumerated would throw; a relation counts if either end is the master.
				if(opDataRelation.ParentTable == dataTableMaster || opDataRelation.ChildTable == dataTableMaster)
				{
					// The child key constraint is taken before its relation goes, then removed
					// from whichever table owns it.
					ForeignKeyConstraint opForeignKeyConstraint = opDataRelation.ChildKeyConstraint;
					dataSetMasterDetail.Relations.Remove(opDataRelation);
					opForeignKeyConstraint.Table.Constraints.Remove(opForeignKeyConstraint);
				}
			}
			dataSetMasterDetail.Tables.Remove(dataTableMaster);

			//	mora se re-inicijalizirati dataTableMaster zbog prethodnih
			//	izmjena PrimaryKey-a
			dataTableMaster.Dispose();
			// Dispose leaves TableName readable, so the new table gets the same name and the
			// DataSet, relation and caption code keep finding it by that name.
			dataTableMaster = new DataTable(dataTableMaster.TableName);

			// Fills the new DataTable from the join query ordered by the master primary key.
			// FillSchema then adds the key and column schema from the join's source tables.
			opAdapter.Fill(dataTableMaster);
			opAdapter.FillSchema(dataTableMaster, System.Data.SchemaType.Source);
			dataSetMasterDetail.Tables.Add(dataTableMaster);

			// Relations are inferred again, now for the join-filled master table; the detail table
			// is looked up among the child relations present afterwards.
			SchemaHelper.InferDataRelations(connectionMasterDetail, dataSetMasterDetail, dataTableMaster.TableName, true, true, false, false, true, true);

			// Only a child relation of the master can supply the detail table, so the detail must
			// be linked to the master by the inference above.
			foreach(DataRelation opDataRelation in dataTableMaster.ChildRelations)
			{
				if(opDataRelation.ChildTable.TableName == paramDetailTableName)
				{
					dataTableDetail = opDataRelation.ChildTable;
				}
			}

			// Inference now runs around the detail table as well, before the property setters
			// below go over every table in the DataSet.
			SchemaHelper.InferDataRelations(connectionMasterDetail, dataSetMasterDetail, dataTableDetail.TableName, true, true, true, true, false, false);

			// These rerun over the whole DataSet once both tables are in place;
			// CreateDataGridTableStyle later reads the ForeignKey and ParentTable extended
			// properties of detail key columns.
			SolraVik.DBUtilities.DataTableUtilities.SetPrimaryKeyExtendedProperty(dataSetMasterDetail);
			SolraVik.DBUtilities.DataTableUtilities.SetForeignKeyExtendedProperty(dataSetMasterDetail);
			SolraVik.DBUtilities.DataTableUtilities.SetAllowDBNullProperty(dataSetMasterDetail, connectionMasterDetail);
			SolraVik.DBUtilities.DataTableUtilities.SetDefaultValueProperty(dataSetMasterDetail, connectionMasterDetail);
			SolraVik.DBUtilities.DataTableUtilities.SetLookUpExtendedPropertyForDataSet(dataSetMasterDetail, connectionMasterDetail);

			StartPosition = FormStartPosition.CenterScreen; 

			
			ArrayList arrayListMasterColumnValues = getMasterColumnValues();
			object[] arrayMasterColumnValues = arrayListMasterColumnValues.ToArray();

			// Controls holds dataGrid1, buttonIspis, buttonBrisi, buttonOtvori and buttonDodaj in
			// the order InitializeComponent added them, so index 4 is buttonDodaj.
			this.Controls[4].Focus();



			//DataGrid
			this.buttonDodaj.TabIndex = Controls.Count;
			// With five controls the count is 5, so buttonDodaj gets 5, buttonOtvori 6,
			// buttonBrisi 7 and the grid 8, all ahead of buttonIspis, which keeps 11.
			this.buttonOtvori.TabIndex = Controls.Count+1;
			this.buttonBrisi.TabIndex = Controls.Count+2;
			this.dataGrid1.TabIndex = Controls.Count+3;


			// Create Computed Columns
			SolraVik.DBUtilities.DataTableUtilities.CreateComputedColumns(dataTableMaster);
			// Both tables get computed columns before the style is built, since the style makes
			// one grid column for each detail column present at that time.
			SolraVik.DBUtilities.DataTableUtilities.CreateComputedColumns(dataTableDetail);
		
			//
			//DataGrid code
			//
			this.dataGrid1.DataSource = dataSetMasterDetail;
			this.dataGrid1.CaptionText = dataTableMaster.TableName + " - " + dataTableDetail.TableName;
			// The style is built now but not added; dataGrid1_DataSourceChanged adds it once the
			// grid shows the detail table. The handler is attached after DataSource is set, so
			// this first binding does not run it.
			this.CreateDataGridTableStyle();
			this.Text = dataTableMaster.TableName + " - " + dataTableDetail.TableName;
			this.dataGrid1.DataSourceChanged += new System.EventHandler(this.dataGrid1_DataSourceChanged);
			//
			//END DataGrid
			//

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

		}
		
		/// <summary>
		/// Gives one string per control by its Tag: text, selected value, checked state or short
		/// date. Controls with other tags add nothing; this form's controls carry the tags Dodaj,
		/// Otvori, Briši, Ispis and DataGrid1, so the list comes back empty.
		/// </summary>
		private ArrayList getMasterColumnValues()
		{
			ArrayList arrayListMasterColumnValues = new ArrayList();

			foreach(Control ctrl in this.Controls)
			{
				switch(ctrl.Tag.ToString())
				{
					case "TextBox" :
						arrayListMasterColumnValues.Add(ctrl.Text.ToString());
						break;
					case "ComboBox" :
						ComboBox cb = (ComboBox) ctrl;
						arrayListMasterColumnValues.Add(cb.SelectedValue.ToString());
						break;
					case "CheckBox" :
						CheckBox ch = (CheckBox) ctrl;
						arrayListMasterColumnValues.Add(ch.Checked.ToString());
						break;
					case "DateTimePicker" :
						DateTimePicker dtp = (DateTimePicker) ctrl;
						arrayListMasterColumnValues.Add(dtp.Value.ToShortDateString());
						break;
				}
			}

			return arrayListMasterColumnValues;
		}

		private bool IsNumericType(Type typeToCheck)
		{
			//Uses reflection to check the
			//type of the value passed to it.
			string strTypeToCheck = typeToCheck.Name.ToString();

			switch(strTypeToCheck)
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
				default:
					return false;
			}
		}

		/// <summary>
		/// Copies the grid's look onto a new style mapped to the detail table and makes one column
		/// style per detail column in column order, so grid column numbers equal detail column
		/// indexes, which GetPrimaryKeyArray relies on.
		/// </summary>
		private void CreateDataGridTableStyle()
		{
			TheDataGridTableStyle = new System.Windows.Forms.DataGridTableStyle();
			TheDataGridTableStyle.MappingName = dataTableDetail.TableName;
			TheDataGridTableStyle.AllowSorting = this.dataGrid1.AllowSorting;
			TheDataGridTableStyle.AlternatingBackColor = this.dataGrid1.AlternatingBackColor;
			TheDataGridTableStyle.BackColor = this.dataGrid1.BackColor;
			TheDataGridTableStyle.ColumnHeadersVisible = this.dataGrid1.ColumnHeadersVisible;
			TheDataGridTableStyle.ForeColor = this.dataGrid1.ForeColor;
			TheDataGridTableStyle.GridLineColor = this.dataGrid1.GridLineColor;
			TheDataGridTableStyle.GridLineStyle = this.dataGrid1.GridLineStyle;
			TheDataGridTableStyle.HeaderBackColor = this.dataGrid1.HeaderBackColor;
			TheDataGridTableStyle.HeaderFont = this.dataGrid1.HeaderFont;
			TheDataGridTableStyle.HeaderForeColor = this.dataGrid1.HeaderForeColor;
			TheDataGridTableStyle.LinkColor = this.dataGrid1.LinkColor;
			TheDataGridTableStyle.PreferredColumnWidth = this.dataGrid1.PreferredColumnWidth;
			TheDataGridTableStyle.PreferredRowHeight = this.dataGrid1.PreferredRowHeight;
			TheDataGridTableStyle.ReadOnly = this.dataGrid1.ReadOnly;
			TheDataGridTableStyle.RowHeadersVisible = this.dataGrid1.RowHeadersVisible;
			TheDataGridTableStyle.RowHeaderWidth = this.dataGrid1.RowHeaderWidth;
			TheDataGridTableStyle.SelectionBackColor = this.dataGrid1.SelectionBackColor;
			TheDataGridTableStyle.SelectionForeColor = this.dataGrid1.SelectionForeColor;
			TheDataGridTableStyle.Site = this.dataGrid1.Site;

			foreach(DataColumn dataColumn in dataTableDetail.Columns)
			{
				// Boolean columns get a check box column; every other type gets a text box column.
				if(dataColumn.DataType != typeof(bool))
				{
					System.Windows.Forms.DataGridTextBoxColumn DataGridTextBoxColumn = new System.Windows.Forms.DataGridTextBoxColumn();
					{
						string strTypeToCheck = dataColumn.DataType.Name.ToString();
						switch(strTypeToCheck)
						{
							// Decimal and Double values are right aligned with two decimals, so
							// 3.5 shows as 3.50.
							case "Decimal":
							case "Double":
								DataGridTextBoxColumn.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
								DataGridTextBoxColumn.Format = "0.00";
								break;
						}
					}
					DataGridTextBoxColumn.MappingName = dataColumn.ColumnName;
					DataGridTextBoxColumn.HeaderText = dataColumn.ColumnName;
					foreach(DataColumn dataPrimaryKeyColumn in dataTableDetail.PrimaryKey)
					{
						if(dataColumn.ColumnName == dataPrimaryKeyColumn.ColumnName)
						{
							// A detail key column that is a foreign key to the master gets width
							// 0: it stays in the style, keeping column positions, but is not
							// visible. The flag is compared as a string, so it must read "True".
							// For a detail key (MasterId, Line) whose MasterId points at the
							// master, only Line shows.
							if(dataPrimaryKeyColumn.ExtendedProperties["ForeignKey"].ToString() == true.ToString() && dataPrimaryKeyColumn.ExtendedProperties["ParentTable"].ToString() == dataTableMaster.TableName)
							{
								DataGridTextBoxColumn.Width = 0;
							}
						}
					}
					TheDataGridTableStyle.GridColumnStyles.Add(DataGridTextBoxColumn);
				}
				else
				{
					System.Windows.Forms.DataGridBoolColumn dataGridBoolColumn = new System.Windows.Forms.DataGridBoolColumn();
					dataGridBoolColumn.MappingName = dataColumn.ColumnName;
					dataGridBoolColumn.HeaderText = dataColumn.ColumnName;
					TheDataGridTableStyle.GridColumnStyles.Add(dataGridBoolColumn);
				}
			}
		}

		/// <summary>
		/// Reloads the whole detail table with SELECT * on a new connection; the grid, shown
		/// through the relation, then lists only the current master's rows. Filling by table name
		/// reuses dataTableDetail, so its relations and style mapping stay. Errors are shown in a
		/// message box and the cursor is reset.
		/// </summary>
		private void RefreshDataGrid()
		{
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				OleDbConnection connection1 = new OleDbConnection(opConnectionString);
				opAdapter = new OleDbDataAdapter("SELECT * FROM " + dataTableDetail.TableName.ToString(), connection1);
				connection1.Open();
				// Mono's DataGrid fails on the changes of the table it shows while that is cleared
				// and refilled, so the grid lets go of it meanwhile and then shows it again.
				string stringDataMember = this.dataGrid1.DataMember;
				this.dataGrid1.SetDataBinding(dataSetMasterDetail, "");
				dataSetMasterDetail.Tables[dataTableDetail.TableName.ToString()].Rows.Clear();
				opAdapter.Fill(dataSetMasterDetail, dataTableDetail.TableName.ToString());
				connection1.Close();
				// The DataMember saved before is put back, so the user stays on the same relation
				// path.
				this.dataGrid1.SetDataBinding(dataSetMasterDetail, stringDataMember);
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is released here; the form's controls go through
			// base.Dispose.
			if( disposing )
			{
				if(components!= null)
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MasterDetailOneGrid));
			this.buttonDodaj = new System.Windows.Forms.Button();
			this.buttonOtvori = new System.Windows.Forms.Button();
			this.buttonBrisi = new System.Windows.Forms.Button();
			this.buttonIspis = new System.Windows.Forms.Button();
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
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
			// dataGrid1
			// 
			this.dataGrid1.AlternatingBackColor = System.Drawing.Color.LightGray;
			this.dataGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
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
			this.dataGrid1.Size = new System.Drawing.Size(536, 248);
			this.dataGrid1.TabIndex = 13;
			this.dataGrid1.Tag = "DataGrid1";
			// 
			// MasterDetail
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(568, 318);
			this.Controls.Add(this.dataGrid1);
			this.Controls.Add(this.buttonIspis);
			this.Controls.Add(this.buttonBrisi);
			this.Controls.Add(this.buttonOtvori);
			this.Controls.Add(this.buttonDodaj);
			this.Name = "MasterDetail";
			this.Text = "MasterDetail";
			this.Load += new System.EventHandler(this.MasterDetailOneGrid_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region "Functions"
		/// <summary>
		/// Builds the full detail key of the grid's current row: first the master key values, then
		/// one grid cell for each remaining key column, read at the same position as that key
		/// column. So the detail key must start with the master key columns. Example: master key
		/// (Id), detail key (Id, Line): the list starts as [Id value] and i = 1 reads cell column
		/// 1. On error it shows the message and returns null.
		/// </summary>
		private object[] GetPrimaryKeyArray()
		{
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				ArrayList arrayListPrimaryKeyArray = new ArrayList();

				for(int i = 0; i < this.GetMasterPrimaryKeyArray().Length; i++)
				{
					arrayListPrimaryKeyArray.Add(this.GetMasterPrimaryKeyArray()[i]);
				}

				// CurrentRowIndex is the row the grid points to; buttonBrisi_Click moves it before
				// each call to read the selected rows.
				System.Windows.Forms.DataGridCell DataGridCell = new System.Windows.Forms.DataGridCell();
				DataGridCell.RowNumber = this.dataGrid1.CurrentRowIndex;
				for(int i = arrayListPrimaryKeyArray.Count; i < dataSetMasterDetail.Tables[dataTableDetail.TableName].PrimaryKey.Length; i++)
				{
					DataGridCell.ColumnNumber = i;
					arrayListPrimaryKeyArray.Add(this.dataGrid1[DataGridCell]);
				}
				
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return arrayListPrimaryKeyArray.ToArray();
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return null;
			}
		}

		/// <summary>
		/// Reads the master key values from the master row the grid came from, in key order. With
		/// no master row the cast fails and null is returned.
		/// </summary>
		private object[] GetMasterPrimaryKeyArray()
		{
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				ArrayList arrayListPrimaryKeyArray = new ArrayList();

				// A DataMember such as "Master.Rel" is cut at its last dot to "Master", whose
				// currency manager's Current is the master row. With no dot LastIndexOf gives -1,
				// Substring throws, and null comes back after the message.
				string stringDataMember = this.dataGrid1.DataMember;
				DataRowView dataRowViewMaster = (DataRowView) ((CurrencyManager) this.BindingContext[dataSetMasterDetail, stringDataMember.Substring(0, stringDataMember.LastIndexOf('.'))]).Current;
				foreach(DataColumn dataColumn in dataSetMasterDetail.Tables[dataTableMaster.TableName].PrimaryKey)
				{
					arrayListPrimaryKeyArray.Add(dataRowViewMaster[dataColumn.ColumnName]);
				}

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

				return arrayListPrimaryKeyArray.ToArray();
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return null;
			}
		}

		/// <summary>
		/// Builds the print header text from the join query filtered to the current master:
		/// "Column:value; " for each column of the first row, e.g. "Id:5; Name:A; ". If no row
		/// comes back, Rows[0] throws and an empty string is returned after the message.
		/// </summary>
		private string GetMasterDataRowString()
		{
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				string stringReturnValue = "";
				OleDbCommand commandMasterDataRow = new OleDbCommand();
				commandMasterDataRow.Connection = connectionMasterDetail;
				// WhereClauseDetail with true qualifies the key columns by the master table name
				// and adds the matching parameters to this command.
				commandMasterDataRow.CommandText = stringMasterJoinSQL + " " + this.WhereClauseDetail(true, commandMasterDataRow);
				opAdapter = new OleDbDataAdapter(commandMasterDataRow);
				// Each call fills a table of its own, so it holds only the master selected now.
				DataTable dataTableMasterDataRow = new DataTable();
				opAdapter.Fill(dataTableMasterDataRow);
				foreach(DataColumn dataColumn in dataTableMasterDataRow.Columns)
				{
					stringReturnValue = stringReturnValue + dataColumn.ColumnName + ":" + dataTableMasterDataRow.Rows[0][dataColumn.ColumnName].ToString() + "; ";
				}
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return stringReturnValue;
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return "";
			}
		}
		
		/// <summary>
		/// Builds "[A]=? AND [B]=?" for the detail primary key and adds one parameter per column in
		/// the same order; OleDb binds ? markers by position, so both orders must match. The
		/// trailing " AND " is five characters, which the Substring cuts. The key array must follow
		/// detail key order and be at least as long as the key.
		/// </summary>
		private string WhereClause(object[] paramArrayPrimaryKey, OleDbCommand paramCommand)
		{
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				string stringWhereClause = "";
				for(int i = 0; i < dataTableDetail.PrimaryKey.Length; i++)
				{
					paramCommand.Parameters.AddWithValue("@p" + i.ToString(), paramArrayPrimaryKey[i]);
					stringWhereClause = stringWhereClause + "[" + dataTableDetail.PrimaryKey[i].ColumnName.ToString() + "]=? AND ";
				}
				
				stringWhereClause = stringWhereClause.Substring(0, stringWhereClause.Length - 5);
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return stringWhereClause;
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return "";
			}
		}
		
		private string WhereClauseOfCurrentRow()
		{
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				string stringWhereClause = "";
				for(int i = 0; i < dataTableDetail.PrimaryKey.Length; i++)
				{
					System.Windows.Forms.DataGridCell DataGridCell = new System.Windows.Forms.DataGridCell();
					DataGridCell.RowNumber = this.dataGrid1.CurrentCell.RowNumber;
					int j = 0;
					foreach(System.Windows.Forms.DataGridColumnStyle DataGridColumnStyle in this.dataGrid1.TableStyles[dataTableDetail.TableName].GridColumnStyles)
					{
						if(DataGridColumnStyle.MappingName == dataTableDetail.PrimaryKey[i].ColumnName)
						{
							DataGridCell.ColumnNumber = j;
						}
						j++;
					}
					string primaryKeyDataType = dataTableDetail.PrimaryKey[i].DataType.Name.ToString();
					string primaryKeyValue;
					switch(primaryKeyDataType)
					{
						case "DateTime":
						case "Byte":
						case "Char":
						case "SByte":
						case "String":
						case "TimeSpan":
							primaryKeyValue = "'" + this.dataGrid1[DataGridCell].ToString() + "'";
							break;
						case "Boolean":
							primaryKeyValue = "'" + this.dataGrid1[DataGridCell].ToString() + "'";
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
							primaryKeyValue = this.dataGrid1[DataGridCell].ToString();
							break;
						default:
							primaryKeyValue = this.dataGrid1[DataGridCell].ToString();
							break;
					}
					stringWhereClause = stringWhereClause + "[" + dataTableDetail.PrimaryKey[i].ColumnName.ToString() + "]=" + primaryKeyValue + " AND ";
				}
				stringWhereClause = stringWhereClause.Substring(0, stringWhereClause.Length - 5);
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return stringWhereClause;
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return "";
			}
		}

		/// <summary>
		/// Builds "WHERE T.A=? AND T.B=?" over the master key columns, T being the detail table
		/// name when paramBoolMasterTable is false and the master name when true, and adds the
		/// current master's key values as positional parameters in the same order. Example: master
		/// key (Id), table Master, true: "WHERE Master.Id=?".
		/// </summary>
		private string WhereClauseDetail(bool paramBoolMasterTable, OleDbCommand paramCommand)
		{
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				object[] objectArrayMasterTablePRimaryKeyValues = this.GetMasterPrimaryKeyArray();

				string stringWhereClause = "WHERE ";
				int i = 0;
				foreach(DataColumn dataColumn in dataTableMaster.PrimaryKey)
				{
					paramCommand.Parameters.AddWithValue("@p" + i.ToString(), objectArrayMasterTablePRimaryKeyValues[i]);
					if(paramBoolMasterTable == false)
					{
						stringWhereClause = stringWhereClause + dataTableDetail.TableName + "." + dataColumn.ColumnName.ToString() + "=? AND ";
					}
					else
					{
						stringWhereClause = stringWhereClause + dataTableMaster.TableName + "." + dataColumn.ColumnName.ToString() + "=? AND ";
					}
					i++;
				}
				stringWhereClause = stringWhereClause.Substring(0, stringWhereClause.Length - 5);
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return stringWhereClause;
			}
			catch(Exception)
			{
				// Without the master key no row is selected: the caller shows the error.
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				throw;
			}
		}
		#endregion
		
		#region "Events"
			/// <summary>
			/// Opens AddNewForm with no row for a new detail row; the master key columns and hidden
			/// columns are handed over with their values. Only in connected mode is the grid
			/// reloaded after the dialog closes.
			/// </summary>
			private void buttonDodaj_Click(object sender, System.EventArgs e)
			{
				try
				{
					SolraVik.Forms.DataForms.AddNewForm openFormDataInput = new SolraVik.Forms.DataForms.AddNewForm(opConnectionString, dataTableDetail.TableName, dataTableDetail, true, !boolDisconectedMode, SolraVik.Forms.DataForms.AddNewForm.HiddenColumnsExtraData(GetDoNotShowColumns(), GetDoNotShowColumnsValues()), null, null, boolConfigMode, null, null, stringPostProcessingAssemblyPath, stringPostProcessingAssemblyType, stringPostProcessingAssemblyFunction);

					openFormDataInput.ShowDialog();

					if(!boolDisconectedMode)
					{
						this.RefreshDataGrid();
					}
				}
				catch(Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				}
			}

			/// <summary>
			/// The first N detail columns are taken by position, N being the master key length, so
			/// the detail table is expected to start with the master key columns. Hidden names
			/// follow in detail column order; GetDoNotShowColumnsValues walks the same order, so
			/// names and values pair by index.
			/// </summary>
			private ArrayList GetDoNotShowColumns()
			{
				ArrayList arrayListNotShow = new ArrayList();

				for(int i = 0; i < dataTableMaster.PrimaryKey.Length; i++)
				{
					arrayListNotShow.Add(dataTableDetail.Columns[i].ColumnName);
				}

				foreach(DataColumn dataColumn in dataTableDetail.Columns)
				{
					if(arrayListHideDetailTableColumns.Contains(dataColumn.ColumnName))
					{
						arrayListNotShow.Add(dataColumn.ColumnName);
					}
				}
				
				return arrayListNotShow;
			}
		
			/// <summary>
			/// For each master key column the current master's value, then each hidden column's
			/// DefaultValue, in the same order as GetDoNotShowColumns. If the master key read
			/// fails, the null array makes the loop throw into the caller's catch.
			/// </summary>
			private ArrayList GetDoNotShowColumnsValues()
			{
				ArrayList arrayListDontShowValues = new ArrayList();

				// Values come from the master row the grid came from.
				object[] arrayMasterPrimaryKey = this.GetMasterPrimaryKeyArray();
				for(int i = 0; i < dataTableMaster.PrimaryKey.Length; i++)
				{
					arrayListDontShowValues.Add(arrayMasterPrimaryKey[i]);
				}

				foreach(DataColumn dataColumn in dataTableDetail.Columns)
				{
					if(arrayListHideDetailTableColumns.Contains(dataColumn.ColumnName))
					{
						arrayListDontShowValues.Add(dataColumn.DefaultValue);
					}
				}

				return arrayListDontShowValues;
			}

			/// <summary>
			/// Finds the detail row by the full key from GetPrimaryKeyArray and opens AddNewForm on
			/// it; Rows.Find needs dataTableDetail's primary key and the values in key order.
			/// </summary>
			private void buttonOtvori_Click(object sender, System.EventArgs e)
			{
				try
				{
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
					SolraVik.Forms.DataForms.AddNewForm openFormDataInput = new SolraVik.Forms.DataForms.AddNewForm(opConnectionString, dataTableDetail.TableName, dataTableDetail, true, !boolDisconectedMode, SolraVik.Forms.DataForms.AddNewForm.HiddenColumnsExtraData(GetDoNotShowColumns(), GetDoNotShowColumnsValues()), dataTableDetail.Rows.Find(this.GetPrimaryKeyArray()), null, boolConfigMode, null, null, stringPostProcessingAssemblyPath, stringPostProcessingAssemblyType, stringPostProcessingAssemblyFunction);
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					openFormDataInput.ShowDialog();
				}
				catch(Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				}
			}

			private void buttonBrisi_Click(object sender, System.EventArgs e)
			{
				// Two currency managers: one on dataTableDetail itself and one on the list the
				// grid shows. Moving both to each selected index i makes the grid's current row i,
				// so GetPrimaryKeyArray reads that row's key.
				CurrencyManager cmMasterDetail = (CurrencyManager) this.BindingContext[this.dataTableDetail];
				CurrencyManager cmMasterDetailViewCurrentRow = (CurrencyManager) this.BindingContext[this.dataGrid1.DataSource, this.dataGrid1.DataMember];
				ArrayList arrayListPrimaryKeysOfRowsToDelete = new ArrayList();
				for(int i=0; i<=cmMasterDetailViewCurrentRow.Count-1; i++)
				{
					if(this.dataGrid1.IsSelected(i) == true)
					{
						cmMasterDetail.Position = i;
						cmMasterDetailViewCurrentRow.Position = i;
						arrayListPrimaryKeysOfRowsToDelete.Add(this.GetPrimaryKeyArray());
					}
				}
				object[] objectArrayPrimaryKeysOfRowsToDelete = arrayListPrimaryKeysOfRowsToDelete.ToArray();

				// With rows selected, one question shows their count, for three rows "3 kom", and
				// all are deleted; with none, the current row is deleted. Button2 makes No the
				// default answer.
				if(objectArrayPrimaryKeysOfRowsToDelete.Length > 0)
				{
					if(System.Windows.Forms.MessageBox.Show("Želite li obrisati selektirane zapise (" + objectArrayPrimaryKeysOfRowsToDelete.Length.ToString() + " kom) ?", "Brisanje redaka", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
					{
						this.DeleteDataGridRows(objectArrayPrimaryKeysOfRowsToDelete);
					}
				}
				else
				{
					if(System.Windows.Forms.MessageBox.Show("Želite li obrisati izabrani zapis ?", "Brisanje redaka", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
					{
						this.DeleteDataGridRow(this.GetPrimaryKeyArray());
					}
				}
			}

			/// <summary>
			/// In disconnected mode the row is deleted in dataTableDetail only, leaving the
			/// database untouched; otherwise a parameterized DELETE runs on a new connection and
			/// the whole detail table is reloaded.
			/// </summary>
			private void DeleteDataGridRow(object[] paramPrimaryKey)
			{
				try
				{
					if(boolDisconectedMode)
					{
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
						DataRow dr2 = dataTableDetail.Rows.Find(paramPrimaryKey);
						if(dr2 != null)
						{
							dr2.Delete();
						}

						DataRow dr = dataTableDetail.Rows.Find(paramPrimaryKey);
						if(dr != null)
						{
							dr.Delete();
						}
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					}
					else
					{
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
						OleDbConnection connection = new OleDbConnection(
							opConnectionString);
						OleDbCommand command = new OleDbCommand();
						command.Connection = connection;
						// WhereClause adds the key values as parameters to this command while
						// building the WHERE text, before the command runs.
						string sqlDelete = "DELETE FROM " + dataTableDetail.TableName + " WHERE " + this.WhereClause(paramPrimaryKey, command);
						command.CommandText = sqlDelete;
						connection.Open();
						command.ExecuteNonQuery();
						connection.Close();
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
						this.RefreshDataGrid();
					}
				}
				catch(Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				}
			}

			/// <summary>
			/// Deletes one key at a time. DeleteDataGridRow catches its own errors, so a failing
			/// row shows a message and the loop goes on; in connected mode each row causes its own
			/// reload.
			/// </summary>
			private void DeleteDataGridRows(object[] paramArrayPrimaryKeysOfRowsToDelete)
			{
				try
				{
					for(int i=0; i<=paramArrayPrimaryKeysOfRowsToDelete.Length - 1; i++)
					{
						this.DeleteDataGridRow((object[]) paramArrayPrimaryKeysOfRowsToDelete[i]);
					}
				}
				catch(Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				}
			}

			/// <summary>
			/// Mono's DataGrid fails when it navigates into a table whose style is already in
			/// TableStyles, so the detail table's style is there only while the grid shows it, made
			/// anew each time (Mono makes new columns for a style that was bound before).
			/// </summary>
			private void dataGrid1_DataSourceChanged(object sender, System.EventArgs e)
			{
				this.dataGrid1.TableStyles.Clear();
				// The list behind the grid's current member is a DataView; the style goes in only
				// when its table is dataTableDetail, e.g. after navigating from a master row
				// through the relation. At the top of the DataSet the member is empty and no style
				// is added.
				if(this.dataGrid1.DataMember != "" && ((DataView) ((CurrencyManager) this.BindingContext[this.dataGrid1.DataSource, this.dataGrid1.DataMember]).List).Table == dataTableDetail)
				{
					this.CreateDataGridTableStyle();
					this.dataGrid1.TableStyles.Add(TheDataGridTableStyle);
				}
			}

			private void MasterDetailOneGrid_Load(object sender, System.EventArgs e)
			{
				// Load runs after the constructor, so this top-left position replaces the
				// CenterScreen start position set there.
				this.Location = new System.Drawing.Point(0,0);
			}

			private void buttonIspis_Click(object sender, System.EventArgs e)
			{
				string stringDataInfo = "";
				// Only in edit mode does the printout get the master row as header text; otherwise
				// the header info stays empty.
				if(boolEditMode)
				{
					stringDataInfo = this.GetMasterDataRowString();
				}
				DataGridPrinter shpDataGridPrinter = new DataGridPrinter(this.dataGrid1, dataTableDetail, this.stringPodaciFirme, stringDataInfo, true);
				shpDataGridPrinter.PrintPreviewDataGrid();
			}

		#endregion
	}
}
