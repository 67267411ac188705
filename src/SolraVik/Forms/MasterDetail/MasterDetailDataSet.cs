using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Resources;
using SolraVik.Controls;
using SolraVik.Printing;
using SolraVik.DBUtilities;
using SolraVik.Forms.DataForms;


namespace SolraVik.Forms.MasterDetail
{
	/// <summary>
	/// Grid window over a whole DataSet. In disconnected mode edits and deletes stay in the DataSet
	/// until Snimi writes them. Otherwise every change goes straight to the database and the
	/// current table is reloaded.
	/// </summary>
	public class MasterDetailDataSet : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.DataGrid dataGrid1;
		protected System.Windows.Forms.Button buttonOtvori;
		protected System.Windows.Forms.Button buttonDodaj;
		protected System.Windows.Forms.Button buttonIspis;
		protected System.Windows.Forms.Button buttonTrazi;
		protected SolraVik.Controls.MCComboBox comboBoxPolja;
		protected SolraVik.Controls.MCComboBox comboBoxOperator;
		protected SolraVik.Controls.MCTextBox textBoxTrazi;
		protected System.Windows.Forms.Button buttonBrisi;
		protected System.Windows.Forms.Button buttonSnimi;
		private System.Data.OleDb.OleDbDataAdapter opAdapter;
		private DataSet opDataSet;
		private string stringPodaciFirme;
		private string opConnectionString;
		private bool boolDisconectedMode;
		private DataTable dataTableVerifyFunctions;
		private DataTable dataTableContextMenuFunctions;
		private bool boolConfigMode;
		private bool boolPrintDataGridBackColor;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// paramDataSet is shown as is, not copied, so callers see every change made here. A false
		/// Allow flag only hides the matching button; the handlers still work when called.
		/// </summary>
		public MasterDetailDataSet(string paramPodaciFirme, string localConnectionString, DataSet paramDataSet, bool paramDisconectedMode, bool paramAllowAddNew, bool paramAllowEdit, bool paramAllowDelete)
			: this(paramPodaciFirme, localConnectionString, paramDataSet, paramDisconectedMode, paramAllowAddNew, paramAllowEdit, paramAllowDelete, false, null, null, true, true, 8F, null, null, null, null)
		{
		}

		/// <summary>
		/// The programs' whole-database window. The caption heads the printout; verify functions,
		/// context-menu functions and config mode go to the AddNewForm that Dodaj and Otvori open.
		/// Auto-save, post-processing and calculated columns of this call form are not used here.
		/// </summary>
		public MasterDetailDataSet(string paramPodaciFirme, string localConnectionString, DataSet paramDataSet, bool paramDisconectedMode, bool paramAllowAddNew, bool paramAllowEdit, bool paramAllowDelete, bool paramAutoSaveToDatabase, DataTable paramDataTableVerifyFunctions, DataTable paramDataTableContextMenuFunctions, bool paramConfigMode, bool paramPrintDataGridBackColor, float paramGridFontSize, string paramPostProcessingAssemblyPath, string paramPostProcessingAssemblyType, string paramPostProcessingAssemblyFunction, object[,] paramCalculatedColumns)
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			this.dataTableVerifyFunctions = paramDataTableVerifyFunctions;
			this.dataTableContextMenuFunctions = paramDataTableContextMenuFunctions;
			this.boolConfigMode = paramConfigMode;
			this.boolPrintDataGridBackColor = paramPrintDataGridBackColor;
			// The style of the table shown is made empty and takes the grid's fonts.
			this.dataGrid1.Font = new Font(this.dataGrid1.Font.FontFamily, paramGridFontSize);
			this.dataGrid1.HeaderFont = this.dataGrid1.Font;

			//kursor cekanja
			Cursor.Current = Cursors.WaitCursor;

			//inicijalizacija privtnih varijabli
			this.stringPodaciFirme = paramPodaciFirme;
			this.opConnectionString = localConnectionString;
			this.boolDisconectedMode = paramDisconectedMode;

			//skrivanje GUMBA
			if (this.boolDisconectedMode == false) this.buttonSnimi.Visible = false;
			if (paramAllowAddNew == false) this.buttonDodaj.Visible = false;
			if (paramAllowEdit == false) this.buttonOtvori.Visible = false;
			if (paramAllowDelete == false) this.buttonBrisi.Visible = false;
			if (paramAllowAddNew == false && paramAllowEdit == false && paramAllowDelete == false) this.buttonSnimi.Visible = false; //u slucaju da nitko nema prava za bilo koji unos/update/brisanje podataka ne prikazuje se gumb 'Snimi'

			//kreiranje OdbConnection objekta koji ce sluziti za komunikaciju s bazom podataka
			OleDbConnection oleDbConnection = new OleDbConnection(localConnectionString);

			//dohvacanje seta podataka koji ce se prikazati na formi
			this.opDataSet = paramDataSet;
			
			//postavljanje izvora podataka na grid
			this.dataGrid1.DataSource = this.opDataSet;

			// The style of the table shown is made each time the grid shows a table (see
			// dataGrid1_DataSourceChanged).
			this.dataGrid1.DataSourceChanged += new System.EventHandler(this.dataGrid1_DataSourceChanged);
			
			// naslov forme i grida je DataSet.DataSetName
			this.dataGrid1.CaptionText = paramDataSet.DataSetName;
			// DataSetName is also the window title, so it should be readable text.
			this.Text = paramDataSet.DataSetName;

			//kursor kao sto je bio
			Cursor.Current = Cursors.Default;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		/// <summary>
		/// Builds one DataGridTableStyle per table. A custom style replaces the grid's own look, so
		/// every visual setting is copied from dataGrid1. Without this, nested tables would show
		/// default colours and widths.
		/// </summary>
		private void CreateDataGridTableStyle(DataTable paramDataTable)
		{
			/*
				Method creates DataGridTableStyle in datagrid for given DataTable from DataSet(from Form);
			*/
			//datatable
			DataGridTableStyle dtgTableStyle = new DataGridTableStyle();
			dtgTableStyle.MappingName = paramDataTable.TableName;
			dtgTableStyle.AllowSorting = this.dataGrid1.AllowSorting;
			dtgTableStyle.AlternatingBackColor = this.dataGrid1.AlternatingBackColor;
			dtgTableStyle.BackColor = this.dataGrid1.BackColor;
			dtgTableStyle.ColumnHeadersVisible = this.dataGrid1.ColumnHeadersVisible;
			dtgTableStyle.ForeColor = this.dataGrid1.ForeColor;
			dtgTableStyle.GridLineColor = this.dataGrid1.GridLineColor;
			dtgTableStyle.GridLineStyle = this.dataGrid1.GridLineStyle;
			dtgTableStyle.HeaderBackColor = this.dataGrid1.HeaderBackColor;
			dtgTableStyle.HeaderFont = this.dataGrid1.HeaderFont;
			dtgTableStyle.HeaderForeColor = this.dataGrid1.HeaderForeColor;
			dtgTableStyle.LinkColor = this.dataGrid1.LinkColor;
			dtgTableStyle.PreferredColumnWidth = this.dataGrid1.PreferredColumnWidth;
			dtgTableStyle.PreferredRowHeight = this.dataGrid1.PreferredRowHeight;
			// Copying ReadOnly keeps every table non-editable in the grid, as dataGrid1 is set up
			// that way. Edits go through AddNewForm instead.
			dtgTableStyle.ReadOnly = this.dataGrid1.ReadOnly;
			dtgTableStyle.RowHeadersVisible = this.dataGrid1.RowHeadersVisible;
			dtgTableStyle.RowHeaderWidth = this.dataGrid1.RowHeaderWidth;
			dtgTableStyle.SelectionBackColor = this.dataGrid1.SelectionBackColor;
			dtgTableStyle.SelectionForeColor = this.dataGrid1.SelectionForeColor;
			dtgTableStyle.Site = this.dataGrid1.Site;
			
			//za svaki DataColumn datatable-a kreira se odgovarajuci DataGridColumn u DataGridTableStyle
			//kolona se u gridu prikazuje kao TextBox ukoliko je tipa textual (string, integer, float, double, decimal, dateTime)
			//kolona se u gridu prikazuje kao CheckBox ukoliko je tipa logical (boolean)
			foreach (DataColumn dataColumn in paramDataTable.Columns)
			{
				//ako je DataType od columun-a boolean onda ce checkbox, ako je textualni onda textbox
				if (dataColumn.DataType != System.Type.GetType("System.Boolean"))
				{
					DataGridTextBoxColumn dtgTextColumnStyle = new DataGridTextBoxColumn();
					switch (dataColumn.DataType.Name.ToString())
					{
						// Decimal and Double are right aligned with two decimals, e.g. 3.456 shows
						// as "3.46" and 12 as "12.00". All other non-boolean types use the default
						// text column.
						case "Decimal":
							dtgTextColumnStyle.Alignment = System.Windows.Forms.HorizontalAlignment.Right; //int, real, decimal, double
							dtgTextColumnStyle.Format = "0.00";
							break;
						case "Double":
							dtgTextColumnStyle.Alignment = System.Windows.Forms.HorizontalAlignment.Right; //int, real, decimal, double
							dtgTextColumnStyle.Format = "0.00";
							break;
					}
					// MappingName must equal the DataColumn name exactly or the column is not
					// bound. The header simply repeats that name.
					dtgTextColumnStyle.MappingName = dataColumn.ColumnName;
					dtgTextColumnStyle.HeaderText = dataColumn.ColumnName;
					dtgTableStyle.GridColumnStyles.Add(dtgTextColumnStyle);
				}
				else
				{
					// Boolean columns get a checkbox style. A null value shows the checkbox's null
					// state.
					DataGridBoolColumn dtgCheckBoxColumnStyle = new DataGridBoolColumn();
					dtgCheckBoxColumnStyle.MappingName = dataColumn.ColumnName;
					dtgCheckBoxColumnStyle.HeaderText = dataColumn.ColumnName;
					dtgTableStyle.GridColumnStyles.Add(dtgCheckBoxColumnStyle);
				}
			}
			//kreiranì DataGridTableStyle se dodaje u DataGrid
			this.dataGrid1.TableStyles.Add(dtgTableStyle);
		}

		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MasterDetailDataSet));
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.buttonBrisi = new System.Windows.Forms.Button();
			this.buttonOtvori = new System.Windows.Forms.Button();
			this.buttonDodaj = new System.Windows.Forms.Button();
			this.comboBoxPolja = new SolraVik.Controls.MCComboBox();
			this.comboBoxOperator = new SolraVik.Controls.MCComboBox();
			this.textBoxTrazi = new SolraVik.Controls.MCTextBox();
			this.buttonTrazi = new System.Windows.Forms.Button();
			this.buttonIspis = new System.Windows.Forms.Button();
			this.buttonSnimi = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid1
			// 
			this.dataGrid1.AlternatingBackColor = System.Drawing.Color.LightGray;
			this.dataGrid1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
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
			this.dataGrid1.Size = new System.Drawing.Size(480, 201);
			this.dataGrid1.TabIndex = 0;
			this.dataGrid1.Navigate += new System.Windows.Forms.NavigateEventHandler(this.dataGrid1_Navigate);
			// 
			// buttonBrisi
			// 
			this.buttonBrisi.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonBrisi.Image = ((System.Drawing.Image)(resources.GetObject("buttonBrisi.Image")));
			this.buttonBrisi.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonBrisi.Location = new System.Drawing.Point(420, 264);
			this.buttonBrisi.Name = "buttonBrisi";
			this.buttonBrisi.Size = new System.Drawing.Size(67, 21);
			this.buttonBrisi.TabIndex = 1;
			this.buttonBrisi.Text = "&Briši";
			this.buttonBrisi.Click += new System.EventHandler(this.buttonBrisi_Click);
			// 
			// buttonOtvori
			// 
			this.buttonOtvori.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonOtvori.Image = ((System.Drawing.Image)(resources.GetObject("buttonOtvori.Image")));
			this.buttonOtvori.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonOtvori.Location = new System.Drawing.Point(340, 264);
			this.buttonOtvori.Name = "buttonOtvori";
			this.buttonOtvori.Size = new System.Drawing.Size(67, 21);
			this.buttonOtvori.TabIndex = 2;
			this.buttonOtvori.Text = "&Otvori";
			this.buttonOtvori.Click += new System.EventHandler(this.buttonOtvori_Click);
			// 
			// buttonDodaj
			// 
			this.buttonDodaj.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonDodaj.Image = ((System.Drawing.Image)(resources.GetObject("buttonDodaj.Image")));
			this.buttonDodaj.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonDodaj.Location = new System.Drawing.Point(260, 264);
			this.buttonDodaj.Name = "buttonDodaj";
			this.buttonDodaj.Size = new System.Drawing.Size(67, 21);
			this.buttonDodaj.TabIndex = 3;
			this.buttonDodaj.Text = "&Dodaj";
			this.buttonDodaj.Click += new System.EventHandler(this.buttonDodaj_Click);
			// 
			// comboBoxPolja
			// 
			this.comboBoxPolja.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPolja.Location = new System.Drawing.Point(7, 14);
			this.comboBoxPolja.Name = "comboBoxPolja";
			this.comboBoxPolja.Size = new System.Drawing.Size(160, 21);
			this.comboBoxPolja.TabIndex = 4;
			// 
			// comboBoxOperator
			// 
			this.comboBoxOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxOperator.Location = new System.Drawing.Point(173, 14);
			this.comboBoxOperator.Name = "comboBoxOperator";
			this.comboBoxOperator.Size = new System.Drawing.Size(87, 21);
			this.comboBoxOperator.TabIndex = 5;
			// 
			// textBoxTrazi
			// 
			this.textBoxTrazi.Location = new System.Drawing.Point(267, 14);
			this.textBoxTrazi.Name = "textBoxTrazi";
			this.textBoxTrazi.Numeric = false;
			this.textBoxTrazi.Size = new System.Drawing.Size(93, 20);
			this.textBoxTrazi.TabIndex = 6;
			this.textBoxTrazi.Text = "";
			// 
			// buttonTrazi
			// 
			this.buttonTrazi.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonTrazi.Image = ((System.Drawing.Image)(resources.GetObject("buttonTrazi.Image")));
			this.buttonTrazi.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonTrazi.Location = new System.Drawing.Point(420, 14);
			this.buttonTrazi.Name = "buttonTrazi";
			this.buttonTrazi.Size = new System.Drawing.Size(67, 21);
			this.buttonTrazi.TabIndex = 7;
			this.buttonTrazi.Text = "&Traži";
			this.buttonTrazi.Click += new System.EventHandler(this.buttonTrazi_Click);
			// 
			// buttonIspis
			// 
			this.buttonIspis.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.buttonIspis.Image = ((System.Drawing.Image)(resources.GetObject("buttonIspis.Image")));
			this.buttonIspis.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonIspis.Location = new System.Drawing.Point(7, 263);
			this.buttonIspis.Name = "buttonIspis";
			this.buttonIspis.Size = new System.Drawing.Size(67, 21);
			this.buttonIspis.TabIndex = 8;
			this.buttonIspis.Text = "&Ispis";
			this.buttonIspis.Click += new System.EventHandler(this.buttonIspis_Click);
			// 
			// buttonSnimi
			// 
			this.buttonSnimi.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonSnimi.Image = ((System.Drawing.Image)(resources.GetObject("buttonSnimi.Image")));
			this.buttonSnimi.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonSnimi.Location = new System.Drawing.Point(176, 264);
			this.buttonSnimi.Name = "buttonSnimi";
			this.buttonSnimi.Size = new System.Drawing.Size(67, 21);
			this.buttonSnimi.TabIndex = 9;
			this.buttonSnimi.Text = "&Snimi";
			this.buttonSnimi.Click += new System.EventHandler(this.buttonSnimi_Click);
			// 
			// MasterDetailDataSet
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(493, 298);
			this.Controls.Add(this.buttonSnimi);
			this.Controls.Add(this.buttonIspis);
			this.Controls.Add(this.buttonTrazi);
			this.Controls.Add(this.textBoxTrazi);
			this.Controls.Add(this.comboBoxOperator);
			this.Controls.Add(this.comboBoxPolja);
			this.Controls.Add(this.buttonDodaj);
			this.Controls.Add(this.buttonOtvori);
			this.Controls.Add(this.buttonBrisi);
			this.Controls.Add(this.dataGrid1);
			this.Name = "DataSetViewer";
			this.Text = "DataSetViewer";
			this.Load += new System.EventHandler(this.Pregled_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Opens AddNewForm for insert only, with no existing row passed. In connected mode the
		/// grid is reloaded afterwards so the new record appears.
		/// </summary>
		private void buttonDodaj_Click(object sender, System.EventArgs e)
		{
			try
			{
				//ponovna inicijalizacija forme za dodavanje novog zapisa, ali bez predavanja (jpk.DataTable) argumenta, 
				//tako da forma za unos nece raditi ni update (cijelog zapisa) niti delete, nego samo insert
				Form addNewForm = new  SolraVik.Forms.DataForms.AddNewForm(this.opConnectionString, this.GetDataMemberTableName(), this.opDataSet.Tables[this.GetDataMemberTableName()], this.boolDisconectedMode, false, null, null, this.dataTableVerifyFunctions, this.dataTableContextMenuFunctions, this.boolConfigMode, null, null, null, null, null);
				// ShowDialog blocks, so the refresh below runs only after the form closes.
				addNewForm.ShowDialog();

				//osvjezavanje
				if (this.boolDisconectedMode == false) this.RefreshDataGrid();
			}
			catch (Exception err)  //hvatanje i ispisivanje pogreski i upozorenja
			{
				MessageBox.Show(err.Message.ToString());
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Filters the current table with a RowFilter expression. Example: field "Naziv", operator
		/// "like", text "A%" gives "[Naziv] like 'A%'". The value is always quoted, so numeric
		/// columns are compared against a string literal.
		/// </summary>
		private void buttonTrazi_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A fresh DataViewManager is built on each search, so the previous filter is
				// dropped and not combined with the new one.
				DataViewManager Pregled = new DataViewManager(this.opDataSet);
				DataViewSetting dataViewSetting = Pregled.DataViewSettings[this.GetDataMemberTableName()];
				dataViewSetting.RowFilter = "[" + this.comboBoxPolja.Text + "] " + this.comboBoxOperator.Text + " '" + this.textBoxTrazi.Text.Replace("'", "''") + "'";
				Pregled.DataViewSettings[this.GetDataMemberTableName()].RowStateFilter = DataViewRowState.CurrentRows | DataViewRowState.ModifiedCurrent;
				
				//workaround za sakrivanje detailsview tabele
				string tempDataMember = this.dataGrid1.DataMember;
				// Rebinding the grid raises Navigate, which clears and refills both combo boxes.
				// The chosen field and operator are saved here and restored below.
				string tempPolja = this.comboBoxPolja.Text;
				string tempOperator = this.comboBoxOperator.Text;

				// Rebinding to the view manager with an empty member and then navigating back to
				// the saved DataMember reopens the same child table, now filtered. Mono starts the
				// DataMember of a table under the DataSet with a dot, which NavigateTo adds itself.
				this.dataGrid1.SetDataBinding(Pregled, "");
				this.dataGrid1.NavigateTo(0, tempDataMember.TrimStart('.'));

				//vracanje u prvobitno stanje, nakon prikaza odabranog datamembera u gridu
				this.comboBoxPolja.Text = tempPolja;
				this.comboBoxOperator.Text = tempOperator;
			}
			catch (Exception err)  //hvatanje i ispisivanje pogreski i upozorenja
			{
				MessageBox.Show(err.Message.ToString());
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Opens the current row for editing. In disconnected mode the form gets the in-memory row.
		/// In connected mode the row is first re-read from the database by its key, so the form
		/// sees the stored values.
		/// </summary>
		private void buttonOtvori_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (this.boolDisconectedMode)
				{
					//kursor cekanja
					Cursor.Current = Cursors.WaitCursor;

					//ponovna inicijalizacija forme za edit zapisa, ali bez predavanja (jpk.String) argumenta, tako da forma za unos nece raditi ni insert niti update zapisa 
					//(nego samo select, te ako se da updateati referentne vrijednosti zapisa, te delete zapisa) - a ovdje moznda nema potrebe uopce za pozivanjem te forme
					Form addNewForm = new  SolraVik.Forms.DataForms.AddNewForm(this.opConnectionString, this.GetDataMemberTableName(), this.opDataSet.Tables[this.GetDataMemberTableName()], this.boolDisconectedMode, false, null, GetCurrentDataRow(), this.dataTableVerifyFunctions, this.dataTableContextMenuFunctions, this.boolConfigMode, null, null, null, null, null);
					
					//kursor kao sto je bio
					Cursor.Current = Cursors.Default;
					
					addNewForm.ShowDialog();
				}
				else
				{
					//kurzor cekanja
					Cursor.Current = Cursors.WaitCursor;

					//kreiranje nove OdbcConnection
					OleDbConnection oleDbConnection = new OleDbConnection(opConnectionString);
					
					//kreiranje OdbcDataAdaptera za select samo odredenog retka iz tabele
					OleDbCommand tempSelectCommand = new OleDbCommand();
					tempSelectCommand.Connection = oleDbConnection;
					// Key values go in as OLE DB parameters. The WHERE text and the Parameters
					// collection are built together in one call, so their order matches.
					tempSelectCommand.CommandText = "SELECT * FROM " + this.opDataSet.Tables[this.GetDataMemberTableName()].TableName + " WHERE " + this.ParameterWhereClause(tempSelectCommand, this.GetPrimaryKeyArray());
					OleDbDataAdapter tempAdapter = new OleDbDataAdapter(tempSelectCommand);
					oleDbConnection.Open();
					DataTable tempDataTable = new DataTable(this.opDataSet.Tables[this.GetDataMemberTableName()].TableName);
					tempAdapter.Fill(tempDataTable);
					oleDbConnection.Close();
					
					//ponovna inicijalizacija forme za edit zapisa, ali bez predavanja (jpk.String) argumenta, tako da forma za unos nece raditi ni insert niti update zapisa 
					//(nego samo select, te ako se da updateati referentne vrijednosti zapisa, te delete zapisa)
					Form addNewForm = new  SolraVik.Forms.DataForms.AddNewForm(this.opConnectionString, this.GetDataMemberTableName(), this.opDataSet.Tables[this.GetDataMemberTableName()], this.boolDisconectedMode, false, null, tempDataTable.Rows[0], this.dataTableVerifyFunctions, this.dataTableContextMenuFunctions, this.boolConfigMode, null, null, null, null, null);
					
					//kursor kao sto je bio
					Cursor.Current = Cursors.Default;
					
					addNewForm.ShowDialog();

					//osvjezavanje
					if (this.boolDisconectedMode == false) this.RefreshDataGrid();
				}
			}
			catch (Exception err)  //hvatanje i ispisivanje pogreski i upozorenja
			{
				MessageBox.Show(err.Message.ToString());
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Clears the current table's rows, then runs the join query built from the DataSet
		/// relations, ordered by primary key, into that table again.
		/// </summary>
		private void RefreshDataGrid()
		{
			try
			{
				//kursor cekanja
				Cursor.Current = Cursors.WaitCursor;

				//----------------------------------------------------------------
				//1. BRISANJE PODATAKA IZ TABELE KOJA SE AZURIRA
				this.opDataSet.Tables[this.GetDataMemberTableName()].Rows.Clear(); //brisanje sadrzaja table koji se azurira, zato da se ne bi ponovo procitali novi zapisi zvodjenjem query-ja forme za add
				
				//kreiranje new OleDbConnection
				OleDbConnection oleDbConnection = new OleDbConnection(this.opConnectionString);

				//--------------------------------------------------------------
				//popunavanje podacima koji se azuriraju - osvjezavanje podataka, mozda nece stici join-ani podaci, pa se radi nova inicijalizacija DS-a, za kompletne redove
				// The table's lookup columns are left out of the select list; the join brings them
				// from the parent tables again.
				ArrayList arrayListLookUpColumns = new ArrayList();
				foreach (DataColumn dataColumn in this.opDataSet.Tables[this.GetDataMemberTableName()].Columns)
				{
					if (dataColumn.ExtendedProperties["LookUp"] != null && dataColumn.ExtendedProperties["LookUp"].ToString() == true.ToString())
					{
						arrayListLookUpColumns.Add(dataColumn.ColumnName);
					}
				}
				object[] arrayExcludedTableNames = arrayListLookUpColumns.ToArray();
				string tempJoinString = SolraVik.DBUtilities.DataTableUtilities.GetSQLJoinStringForTablesInDataSet(this.opDataSet, this.opDataSet.Tables[this.GetDataMemberTableName()].TableName, null, arrayExcludedTableNames);
				string tempOrderString = SolraVik.DBUtilities.DataTableUtilities.GetOrderByPrimaryKey(this.opDataSet.Tables[this.GetDataMemberTableName()]);
				this.opAdapter = new OleDbDataAdapter(tempJoinString + tempOrderString, oleDbConnection);
				this.opAdapter.Fill(this.opDataSet, this.opDataSet.Tables[this.GetDataMemberTableName()].TableName);

				//3. AZURIRANJE DataGrida - postavljanje izvora podataka na grid, sa novim podacima
				this.dataGrid1.DataSource = this.opDataSet;
				
				//kursor kao sto je bio
				Cursor.Current = Cursors.Default;
			}
			catch (Exception err)  //hvatanje i ispisivanje pogreski i upozorenja
			{
				MessageBox.Show(err.Message.ToString());
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Print preview of the grid with the current table. stringPodaciFirme is passed as header
		/// text.
		/// </summary>
		private void buttonIspis_Click(object sender, System.EventArgs e)
		{
			SolraVik.Printing.DataGridPrinter Pregled = new SolraVik.Printing.DataGridPrinter(this.dataGrid1, this.opDataSet.Tables[this.GetDataMemberTableName()], this.stringPodaciFirme, "", this.boolPrintDataGridBackColor);
			Pregled.PrintPreviewDataGrid();
		}

		/// <summary>
		/// Finds the selected grid row in the DataTable by its key values. Throws, and the caller
		/// shows the error, when nothing matches or the key cannot be read.
		/// </summary>
		private DataRow GetCurrentDataRow()
		{
			try
			{
				//kurzor cekanja
				Cursor.Current = Cursors.WaitCursor;

				//popunjavanje vrijednosti u kontrole (drop-downove) i selektiranje aktualnog indeksa u njima
				DataRow returnDataRow = (DataRow)this.opDataSet.Tables[this.GetDataMemberTableName()].Select(this.WhereClause(this.GetPrimaryKeyArray()))[0];

				//kursor kao sto je bio
				Cursor.Current = Cursors.Default;

				return returnDataRow;
			}
			catch (Exception)  //pogresku ispisuje pozivatelj
			{
				Cursor.Current = Cursors.Default;
				throw;
			}
		}
		
		/// <summary>
		/// Builds a literal WHERE text for DataTable.Select from key values, e.g. keys Id=5 and
		/// Sifra="O'K" give "[Id]=5 AND [Sifra]='O''K'". Text-like types are quoted with doubled
		/// apostrophes; numbers go in as ToString().
		/// </summary>
		private string WhereClause(object[] paramArrayPrimaryKey)
		{
			/*
				Method goes through the PrimaryKey(s) collection of a DataTable for a given argument by the user, and builds a string which can be used in building of a query, like this:
				"SELECT * FROM MyTable WHERE WhereClause()"
			*/
			try
			{
				//kursor cekanja
				Cursor.Current = Cursors.WaitCursor;

				string returnString = "";
				string tempString;
				
				// paramArrayPrimaryKey must hold one value per key column, in PrimaryKey order.
				for (int pk = 0; pk < this.opDataSet.Tables[this.GetDataMemberTableName()].PrimaryKey.Length ; pk++)
				{
					switch (this.opDataSet.Tables[this.GetDataMemberTableName()].PrimaryKey[pk].DataType.Name.ToString())
					{
						case "DateTime" : //System.DateTime
							tempString = "'" + paramArrayPrimaryKey[pk].ToString().Replace("'", "''") + "'";
							break;
						case "Byte" : //System.Byte
							tempString = "'" + paramArrayPrimaryKey[pk].ToString().Replace("'", "''") + "'";
							break;
						case "Char" : //System.Char
							tempString = "'" + paramArrayPrimaryKey[pk].ToString().Replace("'", "''") + "'";
							break;
						case "SByte" : //System.SByte
							tempString = "'" + paramArrayPrimaryKey[pk].ToString().Replace("'", "''") + "'";
							break;
						case "String" : //System.String
							tempString = "'" + paramArrayPrimaryKey[pk].ToString().Replace("'", "''") + "'";
							break;
						case "TimeSpan" : //System.TimeSpan
							tempString = "'" + paramArrayPrimaryKey[pk].ToString().Replace("'", "''") + "'";
							break;
						case "Boolean" : //System.Boolean
							tempString = "'" + paramArrayPrimaryKey[pk].ToString().Replace("'", "''") + "'";
							break; 
						case "Decimal" : //System.Decimal
							tempString = paramArrayPrimaryKey[pk].ToString();
							break;
						case "Double" : //System.Double
							tempString = paramArrayPrimaryKey[pk].ToString();
							break;
						case "Int16" : //System.Int16
							tempString = paramArrayPrimaryKey[pk].ToString();
							break;
						case "Int32" : //System.Int32
							tempString = paramArrayPrimaryKey[pk].ToString();
							break;
						case "Int64" : //System.Int64
							tempString = paramArrayPrimaryKey[pk].ToString();
							break;
						case "Single" : //System.Single
							tempString = paramArrayPrimaryKey[pk].ToString();
							break;
						case "UInt16" : //System.UInt16
							tempString = paramArrayPrimaryKey[pk].ToString();
							break;
						case "UInt32" : //System.UInt32
							tempString = paramArrayPrimaryKey[pk].ToString();
							break;
						case "UInt64" : //System.UInt64
							tempString = paramArrayPrimaryKey[pk].ToString();
							break;
						default :
							tempString = paramArrayPrimaryKey[pk].ToString();
							break;
					}

					returnString = returnString + "[" + this.opDataSet.Tables[this.GetDataMemberTableName()].PrimaryKey[pk].ColumnName.ToString() + "]" + "=" + tempString + " AND ";
				}
				// Cuts the trailing " AND " (5 characters). With no key columns the string is
				// empty and Substring throws: no row can be told apart, and the caller shows the
				// error.
				returnString = returnString.Substring(0, returnString.Length - 5);

				//kursor kao sto je bio
				Cursor.Current = Cursors.Default;

				return returnString;
			}
			catch (Exception)  //pogresku ispisuje pozivatelj
			{
				Cursor.Current = Cursors.Default;
				throw;
			}
		}
		private string ParameterWhereClause(OleDbCommand paramCommand, object[] paramArrayPrimaryKey)
		{
			DataColumn[] primaryKey = this.opDataSet.Tables[this.GetDataMemberTableName()].PrimaryKey;
			string returnString = "";
			for (int pk = 0; pk < primaryKey.Length; pk++)
			{
				if (pk > 0) returnString = returnString + " AND ";
				returnString = returnString + "[" + primaryKey[pk].ColumnName + "]=?";
				paramCommand.Parameters.AddWithValue("@p" + pk.ToString(), paramArrayPrimaryKey[pk]);
			}
			return returnString;
		}
		/// <summary>
		/// Like WhereClause, but reads the key values straight from the grid's current row. The
		/// values are not escaped.
		/// </summary>
		private string WhereClauseOfCurrentRow()
		{
			/*
				Method goes through the PrimaryKey(s) collection of a DataTable for a given argument by the user, and builds a string which can be used in building of a query, like this:
				"SELECT * FROM MyTable WHERE WhereClause()"
			*/
			try
			{
				//kurzor cekanja
				Cursor.Current = Cursors.WaitCursor;

				string returnString = "";
				System.Windows.Forms.DataGridCell tempDataGridCell;
				string tempString;
				int tempGridColumnNumberCount;
				
				for (int pk = 0; pk < this.opDataSet.Tables[this.GetDataMemberTableName()].PrimaryKey.Length ; pk++)
				{
					tempDataGridCell = new DataGridCell();
					tempDataGridCell.RowNumber = this.dataGrid1.CurrentCell.RowNumber;

					//brojac koji vraca mjesto kolone u DataGridu, pri cemu datagrid ima column chooser koji vrti kolone po potrebi, sto predstavlja problem u broju kolone za rad s grid cell-ima
					tempGridColumnNumberCount = 0;
					// Grid column numbers follow the table style's column order, not the
					// DataTable's. So the key column is found by walking the style. If no style
					// column matches, ColumnNumber stays 0.
					foreach (DataGridColumnStyle dataGridColumn in this.dataGrid1.TableStyles[this.opDataSet.Tables[this.GetDataMemberTableName()].TableName].GridColumnStyles)
					{
						if (dataGridColumn.MappingName == this.opDataSet.Tables[this.GetDataMemberTableName()].PrimaryKey[pk].ColumnName)
						{
							tempDataGridCell.ColumnNumber = tempGridColumnNumberCount;
						}
						tempGridColumnNumberCount ++;
					}
					
					switch (this.opDataSet.Tables[this.GetDataMemberTableName()].PrimaryKey[pk].DataType.Name.ToString())
					{
						case "DateTime" : //System.DateTime
							tempString = "'" + this.dataGrid1[tempDataGridCell].ToString() + "'";
							break;
						case "Byte" : //System.Byte
							tempString = "'" + this.dataGrid1[tempDataGridCell].ToString() + "'";
							break;
						case "Char" : //System.Char
							tempString = "'" + this.dataGrid1[tempDataGridCell].ToString() + "'";
							break;
						case "SByte" : //System.SByte
							tempString = "'" + this.dataGrid1[tempDataGridCell].ToString() + "'";
							break;
						case "String" : //System.String
							tempString = "'" + this.dataGrid1[tempDataGridCell].ToString() + "'";
							break;
						case "TimeSpan" : //System.TimeSpan
							tempString = "'" + this.dataGrid1[tempDataGridCell].ToString() + "'";
							break;
						case "Boolean" : //System.Boolean
							tempString = "'" + this.dataGrid1[tempDataGridCell].ToString() + "'";
							break; 
						case "Decimal" : //System.Decimal
							tempString = this.dataGrid1[tempDataGridCell].ToString();
							break;
						case "Double" : //System.Double
							tempString = this.dataGrid1[tempDataGridCell].ToString();
							break;
						case "Int16" : //System.Int16
							tempString = this.dataGrid1[tempDataGridCell].ToString();
							break;
						case "Int32" : //System.Int32
							tempString = this.dataGrid1[tempDataGridCell].ToString();
							break;
						case "Int64" : //System.Int64
							tempString = this.dataGrid1[tempDataGridCell].ToString();
							break;
						case "Single" : //System.Single
							tempString = this.dataGrid1[tempDataGridCell].ToString();
							break;
						case "UInt16" : //System.UInt16
							tempString = this.dataGrid1[tempDataGridCell].ToString();
							break;
						case "UInt32" : //System.UInt32
							tempString = this.dataGrid1[tempDataGridCell].ToString();
							break;
						case "UInt64" : //System.UInt64
							tempString = this.dataGrid1[tempDataGridCell].ToString();
							break;
						default :
							tempString = this.dataGrid1[tempDataGridCell].ToString();
							break;
					}

					returnString = returnString + "[" + this.opDataSet.Tables[this.GetDataMemberTableName()].PrimaryKey[pk].ColumnName.ToString() + "]" + "=" + tempString + " AND ";
				}
				returnString = returnString.Substring(0, returnString.Length - 5);

				//kursor kao sto je bio
				Cursor.Current = Cursors.Default;

				return returnString;
			}
			catch (Exception err)  //hvatanje i ispisivanje pogreski i upozorenja
			{
				MessageBox.Show(err.Message.ToString());
				Cursor.Current = Cursors.Default;
				return "";
			}
		}
		
		/// <summary>
		/// Returns the current grid row's key values in PrimaryKey order, for Rows.Find and the
		/// WHERE builders. Returns null after showing the error. With no primary key the array is
		/// empty.
		/// </summary>
		private object[] GetPrimaryKeyArray()
		{
			/*
				Method goes through the PrimaryKey(s) collection of a DataTable and returns an Array of primaryKey values of the currently selected grid row from the user 
			*/
			try
			{
				//kurzor cekanja
				Cursor.Current = Cursors.WaitCursor;

				ArrayList primaryKeyValues = new ArrayList();
				DataGridCell tempDataGridCell;
				int tempGridColumnNumberCount;

				for (int pk=0; pk < this.opDataSet.Tables[this.GetDataMemberTableName()].PrimaryKey.Length; pk++)
				{
					//iniciijalizacija celije na temelju trenutnog reda
					tempDataGridCell = new DataGridCell();
					// CurrentCell follows the CurrencyManager position. buttonBrisi moves that
					// position before each call to read other rows.
					tempDataGridCell.RowNumber = this.dataGrid1.CurrentCell.RowNumber;

					//brojac koji vraca mjesto kolone u DataGridu, pri cemu datagrid ima column chooser koji vrti kolone po potrebi, sto predstavlja problem u broju kolone za rad s grid cell-ima
					tempGridColumnNumberCount = 0;
					foreach (DataGridColumnStyle dataGridColumn in this.dataGrid1.TableStyles[this.opDataSet.Tables[this.GetDataMemberTableName()].TableName].GridColumnStyles)
					{
						if (dataGridColumn.MappingName == this.opDataSet.Tables[this.GetDataMemberTableName()].PrimaryKey[pk].ColumnName)
						{
							tempDataGridCell.ColumnNumber = tempGridColumnNumberCount;
						}
						tempGridColumnNumberCount ++;
					}

					primaryKeyValues.Add(this.dataGrid1[tempDataGridCell]);
				}

				//kursor kao sto je bio
				Cursor.Current = Cursors.Default;

				return primaryKeyValues.ToArray();
			}
			catch (Exception err)  //hvatanje i ispisivanje pogreski i upozorenja
			{
				MessageBox.Show(err.Message.ToString());
				//kurzor kao sto je bio
				Cursor.Current = Cursors.Default;
				return null;
			}
		}
		

		/// <summary>
		/// Collects the keys of all selected rows before deleting any. Deleting or refreshing
		/// shifts row positions, so indexes taken afterwards would point at other rows.
		/// </summary>
		private void buttonBrisi_Click(object sender, System.EventArgs e)
		{
			CurrencyManager myCurrencyManager = (CurrencyManager) this.BindingContext[this.dataGrid1.DataSource,this.dataGrid1.DataMember];
			ArrayList arrayList = new System.Collections.ArrayList();

			for (int i=0;i <= myCurrencyManager.Count-1 ; i++)
			{
				if (this.dataGrid1.IsSelected (i))
				{
					// Moving the position makes the selected row current, because
					// GetPrimaryKeyArray only reads the current row.
					myCurrencyManager.Position = i;
					arrayList.Add(this.GetPrimaryKeyArray());
				}
			}
			
			if (arrayList.ToArray().Length > 0)
			{
				// The default button is No, so pressing Enter does not delete.
				if (MessageBox.Show("Želite li obrisati selektirane zapise (" + arrayList.ToArray().Length.ToString() + " kom) ?", "Brisanje redaka", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)==DialogResult.Yes)
				{
					this.DeleteDataGridRows((object[])arrayList.ToArray());
				}
			}
			else MessageBox.Show("Nema selektiranih zapisa za brisanje.");
		}
		
		/// <summary>
		/// Each element is one key array from GetPrimaryKeyArray. Disconnected mode only marks rows
		/// Deleted; Snimi removes them from the database. Connected mode runs one DELETE per row
		/// and reloads the table after each. An error stops the loop, leaving the earlier rows
		/// already deleted.
		/// </summary>
		private void DeleteDataGridRows(object[] paramArrayPrimaryKeysOfRowsToDelete)
		{
			try
			{
				for (int i = 0; i <= paramArrayPrimaryKeysOfRowsToDelete.Length-1; i++)
				{
					if (this.boolDisconectedMode)
					{
						//kursor cekanja
						Cursor.Current = Cursors.WaitCursor;
				
						DataRow dataRowToDelete = this.opDataSet.Tables[this.GetDataMemberTableName()].Rows.Find((object[])paramArrayPrimaryKeysOfRowsToDelete[i]);
						// A key with no matching row, e.g. one already removed, is skipped without
						// error.
						if (dataRowToDelete != null) dataRowToDelete.Delete();
				
						//kursor kao sto je bio
						Cursor.Current = Cursors.Default;
					}
					else
					{
						//kursor cekanja
						Cursor.Current = Cursors.WaitCursor;

						//kreiranje OleDbConnection za spajanje na bazu
						OleDbConnection oleDbConnection = new OleDbConnection(this.opConnectionString);
						
						//kreiranje stringa za query (DELETE) i OleDbCommand-a za query (DELETE)
						OleDbCommand myOleDbCommand = new OleDbCommand();
						myOleDbCommand.Connection = oleDbConnection;
						string tempDeleteQuery = "DELETE FROM " + this.opDataSet.Tables[this.GetDataMemberTableName()].TableName + " WHERE " + this.ParameterWhereClause(myOleDbCommand, (object[])paramArrayPrimaryKeysOfRowsToDelete[i]);
						myOleDbCommand.CommandText = tempDeleteQuery;
						
						//pozivanje Delete query-ja
						oleDbConnection.Open();
						myOleDbCommand.ExecuteNonQuery();
						oleDbConnection.Close();
				
						//kursor kao sto je bio
						Cursor.Current = Cursors.Default;
				
						//osvjezavanje
						this.RefreshDataGrid();
					}
				}
			}
			catch (Exception err)  //hvatanje i ispisivanje pogreski i upozorenja
			{
				MessageBox.Show(err.Message.ToString());
				Cursor.Current = Cursors.Default;
			}
		}
		/// <summary>
		/// Same as DeleteDataGridRows for the current row only.
		/// </summary>
		private void DeleteCurrentDataGridRow()
		{
			try
			{
				if (this.boolDisconectedMode)
				{
					//kursor cekanja
					Cursor.Current = Cursors.WaitCursor;
						
					DataRow dataRowToDelete = this.opDataSet.Tables[this.GetDataMemberTableName()].Rows.Find(this.GetPrimaryKeyArray());
					if (dataRowToDelete != null) dataRowToDelete.Delete();
						
					//kursor kao sto je bio
					Cursor.Current = Cursors.Default;
				}
				else
				{
					//kursor cekanja
					Cursor.Current = Cursors.WaitCursor;

					//kreiranje OleDbConnection za spajanje na bazu
					OleDbConnection oleDbConnection = new OleDbConnection(this.opConnectionString);
						
					//kreiranje stringa za query (DELETE) i OleDbCommand-a za query (DELETE)
					OleDbCommand myOleDbCommand = new OleDbCommand();
					myOleDbCommand.Connection = oleDbConnection;
					string tempDeleteQuery = "DELETE FROM " + this.opDataSet.Tables[this.GetDataMemberTableName()].TableName + " WHERE " + this.ParameterWhereClause(myOleDbCommand, this.GetPrimaryKeyArray());
					myOleDbCommand.CommandText = tempDeleteQuery;
						
					//pozivanje Delete query-ja
					oleDbConnection.Open();
					myOleDbCommand.ExecuteNonQuery();
					oleDbConnection.Close();
				
					//kursor kao sto je bio
					Cursor.Current = Cursors.Default;
				
					//osvjezavanje
					this.RefreshDataGrid();
				}
			}
			catch (Exception err)  //hvatanje i ispisivanje pogreski i upozorenja
			{
				MessageBox.Show(err.Message.ToString());
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Writes the current table's pending changes, including rows marked Deleted, to the
		/// database table of the same name. OleDbCommandBuilder derives INSERT/UPDATE/DELETE from
		/// SELECT *, which needs a primary key or unique column in the database table.
		/// </summary>
		private void buttonSnimi_Click(object sender, System.EventArgs e)
		{
			//Update to DataSource
			try
			{
				//kurzor cekanja
				Cursor.Current = Cursors.WaitCursor;

				OleDbConnection oleDbConnection = new OleDbConnection(opConnectionString);
				oleDbConnection.Open();
				
				OleDbDataAdapter oleDbDataAdapter = new OleDbDataAdapter();
				oleDbDataAdapter.SelectCommand = new OleDbCommand("SELECT * FROM [" + this.opDataSet.Tables[this.GetDataMemberTableName()].TableName + "]", oleDbConnection);

				OleDbCommandBuilder oleDbCommandBuilder = new OleDbCommandBuilder(oleDbDataAdapter);
				// Rows are matched by DataTable name, so the DataSet table must be named exactly
				// like the database table.
				oleDbDataAdapter.Update(this.opDataSet, this.opDataSet.Tables[this.GetDataMemberTableName()].TableName);
				
				//zatvaranje konekcije
				oleDbConnection.Close();
				
				//kursor kao sto je bio
				Cursor.Current = Cursors.Default;
				
				MessageBox.Show ("Podaci u tabeli '" + this.opDataSet.Tables[this.GetDataMemberTableName()].TableName + "' su uspješno snimljeni u bazu podataka.");
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message.ToString());
				Cursor.Current = Cursors.Default;
			}
		}
		

		/// <summary>
		/// DataMember can be a relation path such as "Masters.Trading". EndsWith picks the table at
		/// its end, and the first table in Tables order that matches wins. Returns "" when nothing
		/// matches, e.g. for an empty DataMember.
		/// </summary>
		private string GetDataMemberTableName()
		{
			foreach (DataTable dataTable in this.opDataSet.Tables)
			{
				if (this.dataGrid1.DataMember.EndsWith(dataTable.TableName))
				{
					return dataTable.TableName;
				}
			}
			return "";
		}
		/// <summary>
		/// Formats the parent row as "Col:value; Col:value; ", or "" when there is none.
		/// </summary>
		private string GetParentDataRowString()
		{
			string parentDataRow = "";
			DataRow parentRow = this.GetDataMemberParentDataRow();

			if (parentRow != null)
			{
				foreach (DataColumn columnInParentRow in parentRow.Table.Columns)
				{
					parentDataRow = parentDataRow + columnInParentRow.ColumnName + ":" + parentRow[columnInParentRow.ColumnName.ToString()].ToString() + "; ";
				}
			}
			return parentDataRow;
		}
		/// <summary>
		/// For a child view like "Masters.Trading", finds the parent row of the current child row.
		/// It uses the relation whose parent table is the first path segment and looks it up by the
		/// relation's child column values. Returns null otherwise.
		/// </summary>
		private DataRow GetDataMemberParentDataRow()
		{
			if (this.dataGrid1.DataMember != "")
			{
				//iteriranje kroz sve relacije u "DataMemberu"
				foreach (DataRelation dataRelation in this.opDataSet.Tables[this.GetDataMemberTableName()].ParentRelations)
				{
					//iteriranje kroz datamember koji moze biti oblika "Masters.Trading" (u ovom primjeru "Masters" + "Trading")
					int positionOfChar = dataGrid1.DataMember.IndexOf(".");
					
					//u slucaju da se pojavljuje "." u DataMemberu i relacija s ParentTable je iz DataMembera, onda ....
					if (positionOfChar >= 0 && this.dataGrid1.DataMember.Substring(0, positionOfChar) == dataRelation.ParentTable.TableName)
					{
						DataTable parentTable =  dataRelation.ParentTable;

						if (this.GetPrimaryKeyArray() != null)
						{
							DataRow tempDataRow = this.opDataSet.Tables[this.GetDataMemberTableName()].Rows.Find(this.GetPrimaryKeyArray());
							object[] tempArray = new object[dataRelation.ChildColumns.Length];
					
							int tempCount = 0;
							foreach (DataColumn dataColumn in dataRelation.ChildColumns)
							{
								tempArray[tempCount] = tempDataRow[dataColumn.ColumnName];
								tempCount ++;
							}
							// Find uses the parent table's primary key, so the relation's child
							// columns must line up with that key in order.
							return parentTable.Rows.Find(tempArray);
						}
						else return null;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Opens the window at the top-left corner of the screen.
		/// </summary>
		private void Pregled_Load(object sender, System.EventArgs e)
		{
			this.Location = new Point(0, 0);
		}

		/// <summary>
		/// Only the table shown has a style in TableStyles, made when the grid shows it: Mono's
		/// DataGrid fails when it navigates into a table whose style is already there, and it drops
		/// the links to child rows of a style that comes with its own columns, so the style is added
		/// empty and the grid makes the columns. Mono raises no Navigate event either, so the field
		/// and operator lists are refilled here.
		/// </summary>
		private void dataGrid1_DataSourceChanged(object sender, System.EventArgs e)
		{
			this.dataGrid1.TableStyles.Clear();
			if (this.GetDataMemberTableName() != "")
			{
				DataGridTableStyle dtgTableStyle = new DataGridTableStyle();
				dtgTableStyle.MappingName = this.GetDataMemberTableName();
				this.dataGrid1.TableStyles.Add(dtgTableStyle);
			}
			this.dataGrid1_Navigate(sender, null);
		}

		/// <summary>
		/// Refills the field and operator lists for the table now shown. An empty DataMember, the
		/// top-level table list, leaves them unchanged.
		/// </summary>
		private void dataGrid1_Navigate(object sender, NavigateEventArgs ne)
		{
			if (this.dataGrid1.DataMember != "")
			{
				string tempTableName = this.GetDataMemberTableName();
						
				//kompletno resetiranje comboBoxeva za polja i operator
				this.comboBoxPolja.Items.Clear();
				this.comboBoxOperator.Items.Clear();

				//popunjavanje comboBoxa za polja sa selektiranom datatablom
				for (int i = 0; i < this.opDataSet.Tables[tempTableName].Columns.Count; i ++)
				{
					this.comboBoxPolja.Items.Add(this.opDataSet.Tables[tempTableName].Columns[i].ColumnName.ToString());
				}

				//popunjavanje comboBoxa za operatore
				this.comboBoxOperator.Items.Add("like");
				this.comboBoxOperator.Items.Add("=");
				this.comboBoxOperator.Items.Add("<");
				this.comboBoxOperator.Items.Add("<=");
				this.comboBoxOperator.Items.Add(">");
				this.comboBoxOperator.Items.Add(">=");
				this.comboBoxOperator.Items.Add("<>");
			}
		}
	}
}
