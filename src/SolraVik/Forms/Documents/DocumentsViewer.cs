/*
 * Shows a DataTable in a read-only grid where the user can filter rows by column, operator and
 * value, print the grid, and open or delete rows through static methods of an add-in assembly
 * loaded by path on each click. The constructor stores the settings, builds a column style from
 * the table's columns and fills the filter lists. The open and delete handlers read the current
 * row's primary key values from the grid through GetPrimaryKeyArray and pass them to the add-in. A
 * deletion calls the add-in first and then marks the matching local row deleted.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Reflection;
using SolraVik.Printing;

namespace SolraVik.Forms.Documents
{
	public class DocumentsViewer : System.Windows.Forms.Form
	{
		/// <summary>
		/// Passed to DataGridPrinter as its third argument when printing.
		/// </summary>
		private string stringPodaciFirme;

		/// <summary>
		/// Grid data source, filter target, source of the primary key columns, and the table rows
		/// are found in and deleted from.
		/// </summary>
		private System.Data.DataTable localDataTable;

		/// <summary>
		/// Path, type name and the two method names of the add-in; these are resolved again on
		/// every open or delete.
		/// </summary>
		private string stringPostProcessingAssemblyPath;

		private string stringPostProcessingAssemblyType;

		private string stringPostProcessingAssemblyOpenFunction;

		private string stringPostProcessingAssemblyDeleteFunction;

		/// <summary>
		/// Forwarded unchanged to the add-in's open method; the back-colour flag also goes to the
		/// printer.
		/// </summary>
		private bool boolDocumentDetailTableAllowAdd;

		private bool boolDocumentDetailTableAllowEdit;

		private bool boolDocumentDetailTableAllowDelete;
		
		private bool boolConfigMode;

		private bool boolPrintDataGridBackColor;

		/// <summary>
		/// Built by CreateDataGridTableStyle; GetPrimaryKeyArray finds it again by the table name.
		/// </summary>
		protected System.Windows.Forms.DataGridTableStyle TheDataGridTableStyle;

		protected System.Windows.Forms.DataGrid dataGrid1;

		protected System.Windows.Forms.Button buttonIspis;
		protected System.Windows.Forms.Button buttonTrazi;
		protected System.Windows.Forms.Button buttonOtvori;
		protected System.Windows.Forms.Button buttonBrisi;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		public System.ComponentModel.Container components = null;
		protected SolraVik.Controls.MCComboBox comboBoxPolja;
		protected SolraVik.Controls.MCComboBox comboBoxOperator;
		protected SolraVik.Controls.MCTextBox textBoxTrazi;

		/// <summary>
		/// The steps must run in this order: InitializeComponent creates dataGrid1, and the font
		/// must be set before CreateDataGridTableStyle copies the grid's HeaderFont into the style.
		/// </summary>
		public DocumentsViewer(
			string paramPodaciFirme, 
			System.Data.DataTable paramDataTable, 
			string paramPostProcessingAssemblyPath, 
			string paramPostProcessingAssemblyType, 
			string paramPostProcessingAssemblyOpenFunction, 
			string paramPostProcessingAssemblyDeleteFunction, 
			bool paramDocumentDetailTableAllowAdd, 
			bool paramDocumentDetailTableAllowEdit, 
			bool paramDocumentDetailTableAllowDelete, 
			bool paramConfigMode, 
			bool paramPrintDataGridBackColor, 
			float paramGridFontSize)
		{
			this.stringPostProcessingAssemblyPath = paramPostProcessingAssemblyPath;
			this.stringPostProcessingAssemblyType = paramPostProcessingAssemblyType;
			this.stringPostProcessingAssemblyOpenFunction = paramPostProcessingAssemblyOpenFunction;
			this.stringPostProcessingAssemblyDeleteFunction = paramPostProcessingAssemblyDeleteFunction;
			this.boolDocumentDetailTableAllowAdd = paramDocumentDetailTableAllowAdd;
			this.boolDocumentDetailTableAllowEdit = paramDocumentDetailTableAllowEdit;
			this.boolDocumentDetailTableAllowDelete = paramDocumentDetailTableAllowDelete;
			this.boolConfigMode = paramConfigMode;
			this.boolPrintDataGridBackColor = paramPrintDataGridBackColor;

			InitializeComponent();

			// Keeps the designer's font family and changes only the size; for example, 10 gives a
			// 10-point font for cells, caption and headers alike.
			this.dataGrid1.Font = new System.Drawing.Font(this.dataGrid1.Font.FontFamily, paramGridFontSize);
			this.dataGrid1.CaptionFont = this.dataGrid1.Font;
			this.dataGrid1.HeaderFont = this.dataGrid1.Font;

			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			this.stringPodaciFirme = paramPodaciFirme;

			this.localDataTable = paramDataTable;
			
			this.dataGrid1.DataSource = this.localDataTable;

			CreateDataGridTableStyle();

			this.dataGrid1.CaptionText = localDataTable.TableName;
			this.Text = localDataTable.TableName;
			// The mapping name must equal the table name for the grid to apply this style to its
			// data source.
			this.TheDataGridTableStyle.MappingName = localDataTable.TableName;

			this.dataGrid1.TableStyles.Add(TheDataGridTableStyle);

			// One entry per column, in table order; the chosen text becomes the bracketed column
			// name in the row filter.
			for(int i = 0; i <= (localDataTable.Columns.Count - 1); i = i + 1)
			{	
				this.comboBoxPolja.Items.Add(localDataTable.Columns[i].ColumnName.ToString());
			}

			// These strings are inserted verbatim into the DataView filter expression.
			comboBoxOperator.Items.Add("like");
			comboBoxOperator.Items.Add("=");
			comboBoxOperator.Items.Add("<");
			comboBoxOperator.Items.Add("<=");
			comboBoxOperator.Items.Add(">");
			comboBoxOperator.Items.Add(">=");
			comboBoxOperator.Items.Add("<>");

			Cursor.Current = System.Windows.Forms.Cursors.Default;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Copies the grid's appearance onto a new table style, so rows keep the designer's
		/// colours, header font and read-only setting once the style takes effect, then adds one
		/// text column per DataColumn.
		/// </summary>
		private void CreateDataGridTableStyle()
		{
			this.TheDataGridTableStyle = new System.Windows.Forms.DataGridTableStyle();

			this.TheDataGridTableStyle.AllowSorting = this.dataGrid1.AllowSorting;
			this.TheDataGridTableStyle.AlternatingBackColor = this.dataGrid1.AlternatingBackColor;
			this.TheDataGridTableStyle.BackColor = this.dataGrid1.BackColor;
			this.TheDataGridTableStyle.ColumnHeadersVisible = this.dataGrid1.ColumnHeadersVisible;
			this.TheDataGridTableStyle.ForeColor = this.dataGrid1.ForeColor;
			this.TheDataGridTableStyle.GridLineColor = this.dataGrid1.GridLineColor;
			this.TheDataGridTableStyle.GridLineStyle = this.dataGrid1.GridLineStyle;
			this.TheDataGridTableStyle.HeaderBackColor = this.dataGrid1.HeaderBackColor;
			this.TheDataGridTableStyle.HeaderFont = this.dataGrid1.HeaderFont;
			this.TheDataGridTableStyle.HeaderForeColor = this.dataGrid1.HeaderForeColor;
			this.TheDataGridTableStyle.LinkColor = this.dataGrid1.LinkColor;
			this.TheDataGridTableStyle.PreferredColumnWidth = this.dataGrid1.PreferredColumnWidth;
			this.TheDataGridTableStyle.PreferredRowHeight = this.dataGrid1.PreferredRowHeight;
			this.TheDataGridTableStyle.ReadOnly = this.dataGrid1.ReadOnly;
			this.TheDataGridTableStyle.RowHeadersVisible = this.dataGrid1.RowHeadersVisible;
			this.TheDataGridTableStyle.RowHeaderWidth = this.dataGrid1.RowHeaderWidth;
			this.TheDataGridTableStyle.SelectionBackColor = this.dataGrid1.SelectionBackColor;
			this.TheDataGridTableStyle.SelectionForeColor = this.dataGrid1.SelectionForeColor;
			this.TheDataGridTableStyle.Site = this.dataGrid1.Site;

			foreach (DataColumn dataColumn in this.localDataTable.Columns)
			{
				System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn = new DataGridTextBoxColumn();

				// Decimal and Double columns are right-aligned with two decimals, so 3.14159 shows
				// as 3.14; every other type keeps the default alignment and format.
				switch (dataColumn.DataType.Name.ToString())
				{
					case "Decimal":
						dataGridTextBoxColumn.Alignment = HorizontalAlignment.Right;
						dataGridTextBoxColumn.Format = "0.00";
						break;
					case "Double":
						dataGridTextBoxColumn.Alignment = HorizontalAlignment.Right;
						dataGridTextBoxColumn.Format = "0.00";
						break;
				} 

				// Mapping by column name is what GetPrimaryKeyArray later matches key columns
				// against.
				dataGridTextBoxColumn.MappingName = dataColumn.ColumnName;
				dataGridTextBoxColumn.HeaderText = dataColumn.ColumnName;

				this.TheDataGridTableStyle.GridColumnStyles.Add(dataGridTextBoxColumn);
			}
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DocumentsViewer));
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.comboBoxPolja = new SolraVik.Controls.MCComboBox();
			this.comboBoxOperator = new SolraVik.Controls.MCComboBox();
			this.textBoxTrazi = new SolraVik.Controls.MCTextBox();
			this.buttonTrazi = new System.Windows.Forms.Button();
			this.buttonIspis = new System.Windows.Forms.Button();
			this.buttonOtvori = new System.Windows.Forms.Button();
			this.buttonBrisi = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid1
			// 
			this.dataGrid1.AlternatingBackColor = System.Drawing.Color.LightGray;
			this.dataGrid1.Anchor = ((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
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
			this.dataGrid1.Size = new System.Drawing.Size(723, 201);
			this.dataGrid1.TabIndex = 0;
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
			this.buttonTrazi.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonTrazi.Image = ((System.Drawing.Image)(resources.GetObject("buttonTrazi.Image")));
			this.buttonTrazi.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonTrazi.Location = new System.Drawing.Point(664, 16);
			this.buttonTrazi.Name = "buttonTrazi";
			this.buttonTrazi.Size = new System.Drawing.Size(67, 21);
			this.buttonTrazi.TabIndex = 7;
			this.buttonTrazi.Text = "&Traži";
			this.buttonTrazi.Click += new System.EventHandler(this.buttonTrazi_Click);
			// 
			// buttonIspis
			// 
			this.buttonIspis.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.buttonIspis.Image = ((System.Drawing.Image)(resources.GetObject("buttonIspis.Image")));
			this.buttonIspis.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonIspis.Location = new System.Drawing.Point(7, 263);
			this.buttonIspis.Name = "buttonIspis";
			this.buttonIspis.Size = new System.Drawing.Size(67, 21);
			this.buttonIspis.TabIndex = 8;
			this.buttonIspis.Text = "&Ispis";
			this.buttonIspis.Click += new System.EventHandler(this.buttonIspis_Click);
			// 
			// buttonOtvori
			// 
			this.buttonOtvori.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonOtvori.Image = ((System.Drawing.Image)(resources.GetObject("buttonOtvori.Image")));
			this.buttonOtvori.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonOtvori.Location = new System.Drawing.Point(664, 264);
			this.buttonOtvori.Name = "buttonOtvori";
			this.buttonOtvori.Size = new System.Drawing.Size(67, 21);
			this.buttonOtvori.TabIndex = 10;
			this.buttonOtvori.Tag = "Otvori";
			this.buttonOtvori.Text = "&Otvori";
			this.buttonOtvori.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonOtvori.Click += new System.EventHandler(this.buttonOtvori_Click);
			// 
			// buttonBrisi
			// 
			this.buttonBrisi.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonBrisi.Image = ((System.Drawing.Image)(resources.GetObject("buttonBrisi.Image")));
			this.buttonBrisi.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonBrisi.Location = new System.Drawing.Point(584, 264);
			this.buttonBrisi.Name = "buttonBrisi";
			this.buttonBrisi.Size = new System.Drawing.Size(67, 21);
			this.buttonBrisi.TabIndex = 11;
			this.buttonBrisi.Tag = "Briši";
			this.buttonBrisi.Text = "&Briši";
			this.buttonBrisi.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonBrisi.Click += new System.EventHandler(this.buttonBrisi_Click);
			// 
			// DocumentsViewer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(736, 298);
			this.Controls.Add(this.buttonBrisi);
			this.Controls.Add(this.buttonOtvori);
			this.Controls.Add(this.buttonIspis);
			this.Controls.Add(this.buttonTrazi);
			this.Controls.Add(this.textBoxTrazi);
			this.Controls.Add(this.comboBoxOperator);
			this.Controls.Add(this.comboBoxPolja);
			this.Controls.Add(this.dataGrid1);
			this.Name = "DocumentsViewer";
			this.Text = "Pregled";
			this.Load += new System.EventHandler(this.DocumentsViewer_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Builds a filter such as "[Iznos] &gt; '100'" from the three inputs; a value O'Neil
		/// becomes 'O''Neil' because single quotes are doubled. With like, the value matches only
		/// as typed unless it contains % or * wildcards.
		/// </summary>
		private void buttonTrazi_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.localDataTable.DefaultView.RowFilter = "[" + this.comboBoxPolja.Text + "] " + this.comboBoxOperator.Text + " '" + this.textBoxTrazi.Text.Replace("'", "''") + "'";
				this.localDataTable.DefaultView.RowStateFilter = DataViewRowState.CurrentRows | DataViewRowState.ModifiedCurrent;
			}
			catch (Exception ex)
			{
				// A bad expression, such as one with no column chosen, is reported here and the
				// previous filter stays in place.
				System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}	
		}

		private void buttonIspis_Click(object sender, System.EventArgs e)
		{
			// The empty string is passed as the printer's fourth argument.
			SolraVik.Printing.DataGridPrinter dataGridPrinter = new DataGridPrinter(this.dataGrid1,this.localDataTable,this.stringPodaciFirme,"",this.boolPrintDataGridBackColor);
			dataGridPrinter.PrintPreviewDataGrid();
		}

		private void DocumentsViewer_Load(object sender, System.EventArgs e)
		{
			// Places the window at the top-left corner of its container each time it loads.
			this.Location = new Point(0, 0);
		}

		/// <summary>
		/// For each primary key column, in PrimaryKey order, finds that column's index among the
		/// style's column styles and reads the grid cell at the current row. For example, key
		/// (Godina, Broj) at style positions 0 and 2 with current row 5 returns the values of cells
		/// [5,0] and [5,2]. A table without a primary key yields an empty array.
		/// </summary>
		private object[] GetPrimaryKeyArray()
		{
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				ArrayList arrayListPrimaryKeyValues = new ArrayList();

				for (int i = 0; i <= (this.localDataTable.PrimaryKey.Length - 1); i = i + 1) 
				{
					System.Windows.Forms.DataGridCell cell = new System.Windows.Forms.DataGridCell();

					cell.RowNumber = dataGrid1.CurrentCell.RowNumber;

					int columnNumber = 0;

					foreach (System.Windows.Forms.DataGridColumnStyle columnStyle in this.dataGrid1.TableStyles[this.localDataTable.TableName].GridColumnStyles)
					{
						if (columnStyle.MappingName == this.localDataTable.PrimaryKey[i].ColumnName)
						{
							cell.ColumnNumber = columnNumber;
						}
						columnNumber = columnNumber + 1;
					}
				 
					arrayListPrimaryKeyValues.Add(dataGrid1[cell]);
				} 

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

				return arrayListPrimaryKeyValues.ToArray();
			}
			catch (Exception)
			{
				// The cursor is reset before the exception is rethrown.
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

				// On failure the caller shows the error and calls no add-in.
				throw;
			}
		}

		private void buttonOtvori_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The open method is invoked with a null target, so it must be static and accept
				// these seven arguments in this order: key values, MDI parent, then the five
				// flags.
				Assembly assemblyLoaded = Assembly.LoadFrom(this.stringPostProcessingAssemblyPath);
				MethodInfo methodInfoFind = assemblyLoaded.GetType(this.stringPostProcessingAssemblyType).GetMethod(this.stringPostProcessingAssemblyOpenFunction);
				object[] parameters = new object[] { this.GetPrimaryKeyArray(), this.MdiParent, this.boolDocumentDetailTableAllowAdd, this.boolDocumentDetailTableAllowEdit, this.boolDocumentDetailTableAllowDelete, this.boolConfigMode, this.boolPrintDataGridBackColor };
				methodInfoFind.Invoke(null, parameters);
			}
			catch (Exception ex)
			{
				// Load, lookup, key-reading or add-in errors all end here as a message box.
				System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Each element is one key array from GetPrimaryKeyArray. The first failure stops the loop,
		/// and rows deleted before it stay deleted.
		/// </summary>
		private void DeleteDocuments(object[] paramArrayPrimaryKeysOfRowsToDelete)
		{
			try
			{
				for (int i = 0; i <= (paramArrayPrimaryKeysOfRowsToDelete.Length - 1); i = i + 1) 
				{
					this.DeleteDocument((object[]) paramArrayPrimaryKeysOfRowsToDelete[i]);
				} 
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}	
		}

		/// <summary>
		/// The add-in's static delete method runs first; only if it returns without an exception is
		/// the local row found by its key values and marked deleted. On an exception the wait
		/// cursor stays set until the caller's catch resets it.
		/// </summary>
		private void DeleteDocument(object[] paramPrimaryKeyArray)
		{
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			Assembly assemblyLoaded = Assembly.LoadFrom(this.stringPostProcessingAssemblyPath);
			MethodInfo methodInfoDelete = assemblyLoaded.GetType(this.stringPostProcessingAssemblyType).GetMethod(this.stringPostProcessingAssemblyDeleteFunction);
			object[] parameters = new object[] { paramPrimaryKeyArray } ;
			methodInfoDelete.Invoke(null, parameters);

			// Find takes the values in PrimaryKey order, which is the order GetPrimaryKeyArray
			// produces.
			System.Data.DataRow localDataRow = localDataTable.Rows.Find(paramPrimaryKeyArray);
			if (localDataRow != null)
				localDataRow.Delete();

			Cursor.Current = System.Windows.Forms.Cursors.Default;
		}

		private void buttonBrisi_Click(object sender, System.EventArgs e)
		{
			try
			{

				
				// Count and positions follow the table's default view, so only rows that pass the
				// current filter are checked.
				System.Windows.Forms.CurrencyManager currencyManagerTekuciObrazac = (System.Windows.Forms.CurrencyManager) this.BindingContext[this.localDataTable];

				System.Collections.ArrayList arrayListSelektiraniPK = new System.Collections.ArrayList();

				for (int i = 0; i <= (currencyManagerTekuciObrazac.Count - 1); i = i + 1) 
				{
					if (this.dataGrid1.IsSelected(i))
					{
						// Moving the position makes that row current, which is the row
						// GetPrimaryKeyArray reads.
						currencyManagerTekuciObrazac.Position = i;
						
						arrayListSelektiraniPK.Add(this.GetPrimaryKeyArray());
					}
				} 
				// All keys are collected before anything is deleted, so row indices do not shift
				// during the scan; for example, rows 1 and 3 selected give two key arrays and the
				// prompt shows 2.
				object[] nizSelektiraniPK = arrayListSelektiraniPK.ToArray();

				if (nizSelektiraniPK.Length > 0)
				{	
					// The second button (No) is the default, so pressing Enter cancels the
					// deletion.
					if (System.Windows.Forms.MessageBox.Show("Želite li obrisati selektirane zapise (" + nizSelektiraniPK.Length.ToString() + " kom) ?", 
						"Brisanje redaka", 
						System.Windows.Forms.MessageBoxButtons.YesNo, 
						System.Windows.Forms.MessageBoxIcon.Question, 
						System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
					{
						this.DeleteDocuments(nizSelektiraniPK);
					}
				} else
				{
					// With no rows selected, the row holding the current cell is the one deleted.
					if (System.Windows.Forms.MessageBox.Show("Želite li obrisati izabrani zapis ?", 
						"Brisanje redaka", 
						System.Windows.Forms.MessageBoxButtons.YesNo, 
						System.Windows.Forms.MessageBoxIcon.Question, 
						System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
					{
						this.DeleteDocument(this.GetPrimaryKeyArray());
					}
				}
		
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}	
		}


	}
}
