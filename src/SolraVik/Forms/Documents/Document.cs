/*
 * Builds a master-detail entry form for one document. The constructor loads the header table's
 * schema and its related tables through SchemaHelper and DataTableUtilities. It then lays out one
 * labelled input per header column and fills a grid with a joined view of the document's lines,
 * filtered by the header key. The key is read back from the generated controls, which are tracked
 * in a list and recognised by their Tag strings, so those controls must exist before any line
 * query runs. The buttons open AddNewForm to add or edit a line, delete selected lines, print the
 * grid, and pass a copy of the data set to a method loaded by reflection. In disconnected mode
 * changes stay in the data set and the view is merged from it; otherwise added and deleted lines
 * go to the database and the grid is reloaded.
 */
namespace SolraVik.Forms.Documents
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.OleDb;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Globalization;
	using System.Reflection;
	using System.Windows.Forms;

	using SolraVik.Printing;
	using SolraVik.Controls;

	using SolraVik.DBUtilities;
	using SolraVik.Forms.DataForms;

	/// <summary>
	/// InitializeComponent adds the seven designer controls to Controls first. The generated labels
	/// and inputs therefore follow from index 7 on, in creation order, and code that takes
	/// Controls[Count - 1] relies on that order.
	/// </summary>
	public class Document : System.Windows.Forms.Form
	{
		/// <summary>
		/// Built by CreateDataGridTableStyle with the view table's name as its MappingName; that
		/// name is also how the grid's TableStyles finds it.
		/// </summary>
		protected System.Windows.Forms.DataGridTableStyle TheDataGridTableStyle;
		protected System.Windows.Forms.DataGrid dataGrid1;
		/// <summary>
		/// Designer buttons. The constructor sets the visibility of the add, open and delete
		/// buttons from its three detail flags.
		/// </summary>
		protected System.Windows.Forms.Button buttonZatvori;
		protected System.Windows.Forms.Button buttonProknjizi;
		protected System.Windows.Forms.Button buttonDodaj;
		protected System.Windows.Forms.Button buttonOtvori;
		protected System.Windows.Forms.Button buttonBrisi;
		protected System.Windows.Forms.Button buttonIspis;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Passed unchanged to DataGridPrinter as the company text of a printout.
		/// </summary>
		private string stringPodaciFirme = null;

		/// <summary>
		/// Used for short-lived connections (grid reload, delete, parent lookups) and passed on to
		/// AddNewForm, apart from the form's own open connection.
		/// </summary>
		private string opConnectionString = null;
		/// <summary>
		/// Opened in the constructor and kept open for the form's life; schema inference, key
		/// numbering and header lookups run on it. Dispose closes it, and so does the constructor's
		/// catch when building fails.
		/// </summary>
		private OleDbConnection connectionDokument = null;
		/// <summary>
		/// Reassigned for each load, so it carries no state from one query to the next.
		/// </summary>
		private OleDbDataAdapter opAdapter = null;
		/// <summary>
		/// Named after the header table. It holds the header, the detail, the parent tables added
		/// by inference, the detail view and, after a print in edit mode, the header view.
		/// </summary>
		private DataSet dataSetDokument;
		/// <summary>
		/// For a new document this is an empty table with the database schema. In edit mode it is
		/// the passed row's own table, not a copy.
		/// </summary>
		public DataTable dataTableMaster = null;
			/// <summary>
			/// The input controls of the header key columns, in column order; the last entry is the
			/// field that receives the generated next number.
			/// </summary>
			private ArrayList arrayListMasterTablePrimaryKeyControls = null;
		/// <summary>
		/// The table of the header's first child relation. It is cleared in the constructor and
		/// refilled with this document's lines only in edit mode.
		/// </summary>
		private DataTable dataTableDetail = null;
		/// <summary>
		/// Joined copy of the detail lines that the grid shows. Its primary key is set to the
		/// detail key's column names, so detail key values can find its rows.
		/// </summary>
		private DataTable dataTableDetailView = null;
		/// <summary>
		/// Detail column names left out of the view's join and passed to AddNewForm as hidden
		/// columns with their default values; never null after construction.
		/// </summary>
		private ArrayList arrayListHideDetailTableColumns = null;
		/// <summary>
		/// Null for a new document; otherwise the stored header row whose values fill the inputs.
		/// </summary>
		private DataRow dataRowMaster = null;
		private bool boolEditMode = false;
		/// <summary>
		/// When true, line edits stay in the data set; when false, they are written to the database
		/// and the grid is reloaded.
		/// </summary>
		private bool boolDisconectedMode = false;
		/// <summary>
		/// Path, type name and method name of the static method that buttonProknjizi_Click loads
		/// and calls with four arguments.
		/// </summary>
		private string stringPostProcessingAssemblyPath = null;
		private string stringPostProcessingAssemblyType = null;
		private string stringPostProcessingAssemblyFunction = null;
		/// <summary>
		/// Only forwarded to AddNewForm.
		/// </summary>
		private bool boolConfigMode = false;
		/// <summary>
		/// Only forwarded to DataGridPrinter.
		/// </summary>
		private bool boolPrintDataGridBackColor = false;

		#region Constructors And Destructors

		/// <summary>
		/// The steps run in a fixed order: schema and relations first, then one control per header
		/// column, then the key number and the new header row, then the detail and view fills. The
		/// detail filter reads the key from the controls built in the loop, so it can only come
		/// after it.
		/// </summary>
		public Document(string paramPodaciFirme, string paramConnectionString, string paramTableName,
			ArrayList paramHideDetailTableColumns, bool paramDisconectedMode, DataRow paramDataRow, string paramPostProcessingAssemblyPath, string paramPostProcessingAssemblyType, string paramPostProcessingAssemblyFunction,
			bool paramDocumentDetailTableAllowAdd, bool paramDocumentDetailTableAllowEdit, bool paramDocumentDetailTableAllowDelete,
			bool paramConfigMode, bool paramPrintDataGridBackColor,
			float paramGridFontSize)
		{
			//
			// Required for Windows Form Designer support
			//

			components = null;

			// Created before anything else, so the hidden-column list is never null even when the
			// caller passes null.
			arrayListMasterTablePrimaryKeyControls = new ArrayList();
			arrayListHideDetailTableColumns = new ArrayList();
			this.stringPostProcessingAssemblyPath = paramPostProcessingAssemblyPath;
			this.stringPostProcessingAssemblyType = paramPostProcessingAssemblyType;
			this.stringPostProcessingAssemblyFunction = paramPostProcessingAssemblyFunction;
			this.boolConfigMode = paramConfigMode;
			this.boolPrintDataGridBackColor = paramPrintDataGridBackColor;

			// Creates the grid and buttons; the font lines below need dataGrid1 to exist.
			InitializeComponent();

			// Keeps the designer's font family and applies the given size to the cells, caption
			// and headers alike.
			this.dataGrid1.Font = new Font(this.dataGrid1.Font.FontFamily, paramGridFontSize);
			this.dataGrid1.CaptionFont = this.dataGrid1.Font;
			this.dataGrid1.HeaderFont = this.dataGrid1.Font;

			Cursor.Current = Cursors.WaitCursor;

			if(!object.Equals(null, paramHideDetailTableColumns))
			{
				this.arrayListHideDetailTableColumns = paramHideDetailTableColumns;
			}

			// The title set here lasts only through construction; near the end it is replaced by
			// the header table's name.
			this.dataRowMaster = paramDataRow;
			if(!object.Equals(null, this.dataRowMaster))
			{
				this.boolEditMode = true;
				this.Text = "Izmjena";
			}
			else
			{
				this.boolEditMode = false;
				this.Text = "Upis";
			}

			this.buttonDodaj.Visible = paramDocumentDetailTableAllowAdd;
			this.buttonOtvori.Visible = paramDocumentDetailTableAllowEdit;
			this.buttonBrisi.Visible = paramDocumentDetailTableAllowDelete;

			stringPodaciFirme = paramPodaciFirme;
			this.opConnectionString = paramConnectionString;
			this.boolDisconectedMode = paramDisconectedMode;

			// Opened before the try, so a failed Open leaves nothing to close.
			connectionDokument = new OleDbConnection(opConnectionString);
			connectionDokument.Open();
			// A form that cannot be built is never disposed, so its connection is closed here.
			try
			{

				dataSetDokument = new DataSet(paramTableName);

				if(!boolEditMode)
				{
					dataTableMaster = new DataTable(paramTableName);
					// FillSchema with SchemaType.Source reads the table's columns and key from the
					// database without loading any rows.
					opAdapter = new OleDbDataAdapter("SELECT * FROM "+paramTableName,connectionDokument);
					opAdapter.FillSchema(dataTableMaster,SchemaType.Source);
				}
				else
				{
					// Edit mode uses the table the passed row belongs to, with its rows.
					dataTableMaster = dataRowMaster.Table;
				}
				dataSetDokument.Tables.Add(dataTableMaster);
				// Adds the header's related tables and relations to the data set. The detail is
				// then taken from ChildRelations[0], so a header with no child relation throws
				// IndexOutOfRangeException here, and the catch closes the connection and rethrows.
				SchemaHelper.InferDataRelations(this.connectionDokument, this.dataSetDokument, dataTableMaster.TableName, true, false, true, true, true, false);
				this.dataTableDetail = this.dataTableMaster.ChildRelations[0].ChildTable;
				dataTableDetail.Clear();
				// A second pass from the detail table, then a recursive pass, brings in the
				// detail's parent tables. The view's join and MergeDetailIntoView read their
				// lookup text from those tables.
				SchemaHelper.InferDataRelations(connectionDokument, dataSetDokument, dataTableDetail.TableName, true, false, true, true, false, false);
				SchemaHelper.InferDataRelationsRecursion(this.connectionDokument, this.dataSetDokument, this.dataTableDetail.TableName, true, false, true, true, false, false);
				// These set the PrimaryKey, ForeignKey, ParentTable, default and lookup properties
				// that the layout loop reads with ToString. They must run before the loop, or
				// reading a missing property would throw on null.
				DataTableUtilities.SetPrimaryKeyExtendedProperty(this.dataSetDokument);
				DataTableUtilities.SetForeignKeyExtendedProperty(this.dataSetDokument);
				DataTableUtilities.SetAllowDBNullProperty(this.dataSetDokument, this.connectionDokument);
				DataTableUtilities.SetDefaultValueProperty(dataSetDokument,connectionDokument);
				DataTableUtilities.SetLookUpExtendedPropertyForDataSet(dataSetDokument,connectionDokument);

				this.StartPosition = FormStartPosition.CenterScreen;

				// Delays are in milliseconds; the tooltip labels the "..." buttons made for
				// foreign key columns.
				ToolTip toolTip1 = new ToolTip();
				toolTip1.AutoPopDelay = 5000;
				toolTip1.InitialDelay = 1000;
				toolTip1.ReshowDelay = 500;
				toolTip1.ShowAlways = true;
				int LeftPos = 0;
				int TopPos = 0;
				int columnsCounterTotal = 0;
				int columnsCounterOfColumnsPerRow = 0;
				// Anouncement: "4" means that we "hardcode", we always have 4 columns
				int maxColumnsPerRow = dataTableMaster.Columns.Count / 10;
				maxColumnsPerRow = 4;

				// Lays the header columns out four to a row. For the fifth column (index 4) the
				// remainder is 0, so LeftPos is 5 and TopPos is 12 + 48 = 60. The sixth then sits
				// at 5 + Width / 4 on the same row.
				foreach(DataColumn CurrentDataColumn in dataTableMaster.Columns)
				{
					// Decimal.Remainder of the running index by 4, parsed back to int, gives the
					// cell in the row, 0 to 3.
					decimal remainder = System.Decimal.Remainder(columnsCounterTotal,maxColumnsPerRow);
					columnsCounterOfColumnsPerRow = int.Parse(remainder.ToString());

					switch(columnsCounterOfColumnsPerRow)
					{
						case 0 :
							LeftPos = 5;
							if(columnsCounterTotal == 0)
							{
								TopPos = 12;
							}
							else
							{
								// Each new row is 48 pixels lower: 20 for the label and the rest
								// for the input drawn 20 below it.
								TopPos = TopPos + 48;
							}
							break;
				 
						default:
							// Width is the whole form's width, so each cell is a quarter of it
							// wide.
							LeftPos = LeftPos + this.Width / maxColumnsPerRow;
							break;
					}

					// Incremented only after the position is chosen, so the first column uses
					// index 0 and lands at (5, 12).
					columnsCounterTotal++;


					Label tempLabel1 = new Label();
					tempLabel1.Width = this.Width / maxColumnsPerRow - 15;
					tempLabel1.Height = 20;
					tempLabel1.Location = new Point(LeftPos,TopPos);
					tempLabel1.Text = CurrentDataColumn.ColumnName.ToString();
					// The "label" prefix keeps the label's name apart from the input, which is
					// named by the column alone. Tag "Label" makes getMasterColumnValues skip it.
					tempLabel1.Name = "label"+CurrentDataColumn.ColumnName.ToString();
					tempLabel1.Tag = "Label";

	                // The property is compared as text with true.ToString(), that is "True", so
	                // any other value counts as not a key.
	                bool dataColumnExtendedPropertyPrimaryKeBoolValue = CurrentDataColumn.ExtendedProperties["PrimaryKey"].ToString() == true.ToString();

					if(dataColumnExtendedPropertyPrimaryKeBoolValue)
					{
						tempLabel1.BackColor = Color.LightSteelBlue;
						tempLabel1.Text += " (PrimaryKey)";
					}

					// This column's label is hidden here and its text box further down, but the
					// text box still gives its value to the header row.
					if(CurrentDataColumn.ColumnName == "RbrDokumenta")
					{
						tempLabel1.Visible = false;
					}

					// The label is added before its input. That is why Controls[Count - 1] refers
					// to the new input when the key list is filled in the check box, date and text
					// box cases.
					this.Controls.Add(tempLabel1);

					// The CLR type name picks the kind of input. Any type not listed throws
					// ApplicationException, which the catch passes on after closing the
					// connection.
					switch(CurrentDataColumn.DataType.Name.ToString())
					{
						case "Boolean":
							MCCheckBox tempCheckBox1 = new MCCheckBox();
							tempCheckBox1.Width = this.Width / maxColumnsPerRow - 15;
							tempCheckBox1.Location = new Point(LeftPos,TopPos+20);
							tempCheckBox1.Text = CurrentDataColumn.ColumnName.ToString();
							tempCheckBox1.Name = CurrentDataColumn.ColumnName.ToString();
							tempCheckBox1.Tag = "CheckBox";
							this.Controls.Add(tempCheckBox1);
							dataColumnExtendedPropertyPrimaryKeBoolValue = CurrentDataColumn.ExtendedProperties["PrimaryKey"].ToString() == true.ToString();
							if(dataColumnExtendedPropertyPrimaryKeBoolValue)
							{
								arrayListMasterTablePrimaryKeyControls.Add(this.Controls[this.Controls.Count - 1]);
							}
							if(!object.Equals(null, dataRowMaster))
							{
								// Compared in upper case with "TRUE", so a DBNull (empty text)
								// leaves the box unchecked.
								if((dataRowMaster[CurrentDataColumn.ColumnName].ToString().ToUpper() == "True".ToUpper()))
								{
									tempCheckBox1.Checked = true;
								}
								else
								{
									tempCheckBox1.Checked = false;
								}
							}
							break;
						case "DateTime":
							// The stored value is set as text; getMasterColumnValues reads it back
							// as Value.ToShortDateString() in the current culture.
							MCDateTimePicker tempDateTimePicker1 = new MCDateTimePicker();
							tempDateTimePicker1.Width = this.Width / maxColumnsPerRow - 15;
							tempDateTimePicker1.Location = new Point(LeftPos,TopPos+20);
							tempDateTimePicker1.Name = CurrentDataColumn.ColumnName.ToString();
							tempDateTimePicker1.Tag = "DateTimePicker";
							this.Controls.Add(tempDateTimePicker1);
							dataColumnExtendedPropertyPrimaryKeBoolValue = CurrentDataColumn.ExtendedProperties["PrimaryKey"].ToString() == true.ToString();
							if(dataColumnExtendedPropertyPrimaryKeBoolValue)
							{
								arrayListMasterTablePrimaryKeyControls.Add(this.Controls[this.Controls.Count - 1]);
							}
							if(!object.Equals(null, dataRowMaster))
							{
								tempDateTimePicker1.Text = dataRowMaster[CurrentDataColumn.ColumnName].ToString();
							}
							break;
						case "Decimal" :
	                    case "Double" :
	                    case "Int16" :
	                    case "Int32" :
	                    case "Int64" :
	                    case "SByte" :
	                    case "Single" :
	                    case "String" :
	                    case "TimeSpan" :
	                    case "UInt16" :
	                    case "UInt32" :
	                    case "UInt64" :
	                    case "Byte" :
	                    case "Char" :

							// The same variable is reused here to hold the ForeignKey flag; it is
							// set back to the PrimaryKey flag further down.
							dataColumnExtendedPropertyPrimaryKeBoolValue = CurrentDataColumn.ExtendedProperties["ForeignKey"].ToString() == true.ToString();
							if(dataColumnExtendedPropertyPrimaryKeBoolValue)
							{
								// Each data source given to this combo in this case is later
								// replaced; the one it keeps is the copy of the parent table set
								// below.
								MCComboBox tempComboBox1 = new MCComboBox();
								tempComboBox1.DataSource = dataSetDokument.Tables[CurrentDataColumn.ExtendedProperties["ParentTable"].ToString()];
								tempComboBox1.DisplayMember = "Naziv";
								tempComboBox1.ValueMember = "Sifra";
								// Forty pixels less than the other inputs leaves room for the
								// 25-pixel button placed right after the combo.
								tempComboBox1.Width = this.Width / maxColumnsPerRow - 40;
								tempComboBox1.Location = new Point(LeftPos,TopPos+20);
								tempComboBox1.Name = CurrentDataColumn.ColumnName.ToString();
								tempComboBox1.Tag = "ComboBox";
								this.Controls.Add(tempComboBox1);

								dataColumnExtendedPropertyPrimaryKeBoolValue = CurrentDataColumn.ExtendedProperties["PrimaryKey"].ToString() == true.ToString();
								if(dataColumnExtendedPropertyPrimaryKeBoolValue)
								{
									// Taken before the "..." button is added, so Controls[Count -
									// 1] is still the combo here.
									arrayListMasterTablePrimaryKeyControls.Add(this.Controls[this.Controls.Count - 1]);
								}

								Button tempButton = new Button();
								tempButton.Width = 25;
								tempButton.Location = new Point(tempComboBox1.Location.X + tempComboBox1.Width,TopPos+20);
								tempButton.Name = "button" + CurrentDataColumn.ExtendedProperties["ParentTable"].ToString();
								// The handler reads this pair by position: [0] the parent table
								// name, [1] the combo it refreshes.
								object[] tempArrayOfControlsForButtonEvent = {CurrentDataColumn.ExtendedProperties["ParentTable"].ToString(),tempComboBox1};
								tempButton.Tag = tempArrayOfControlsForButtonEvent;
								tempButton.Text = "...";
								toolTip1.SetToolTip(tempButton,
									"Dodaj: '" +
									CurrentDataColumn.ExtendedProperties["ParentTable"].ToString() +
									"'");
								// Kept out of the tab order so tabbing moves between the inputs
								// only.
								tempButton.TabStop = false;
								tempButton.Click += new EventHandler(this.buttonAddNewParentRecord_Click);
								this.Controls.Add(tempButton);

								// Queries the parent table on its own connection and preselects
								// the stored key in edit mode.
								SetParentTableData(CurrentDataColumn,dataTableMaster,tempComboBox1);

								// A copy, so combos for the same parent table do not share one
								// table and its current position.
								DataTable tempDataTable1 = dataSetDokument.Tables[CurrentDataColumn.ExtendedProperties["ParentTable"].ToString()].Copy();

								bool tempBoolFoundTempDataTable1 =  false;
								foreach(Control tempCntrl2 in this.Controls)
								{
									if(tempCntrl2.Tag.ToString() == "ComboBox")
									{
										ComboBox tempComboBox2 = (ComboBox)tempCntrl2;
										if(tempComboBox2.DataSource == tempDataTable1)
										{
											tempBoolFoundTempDataTable1 = true;
										}
									}
								}
								if(tempBoolFoundTempDataTable1)
								{
									tempComboBox1.DataSource = tempDataTable1.Copy();
								}
								else
								{
									tempComboBox1.DataSource = tempDataTable1;
								}

								// Anouncement - Umjesto kolone 0 (PrimaryKey) koristim prvu nakon PrimaryKey.
								tempComboBox1.DisplayMember = tempDataTable1.Columns[tempDataTable1.PrimaryKey.Length].ColumnName.ToString();

								// The lookup value is a computed string column that joins the key
								// columns' texts. For a key of Sifra and Godina the expression is
								// "Convert(Sifra, 'System.String')+Convert(Godina, 'System.String')",
								// so numbers are joined as text, as the stored key is. The same column
								// name, PrimaryKey, is used by SetParentTableData and the add-parent
								// handler.
								if(!tempDataTable1.Columns.Contains("PrimaryKey"))
								{
									string stringPrimaryKeyVariable = "";
									foreach(DataColumn LocalDataColumn in tempDataTable1.PrimaryKey)
									{
										stringPrimaryKeyVariable += "Convert(" + LocalDataColumn.ColumnName + ", 'System.String')+";
									}
									// Drops the trailing "+". If the parent table had no key
									// columns, the string would be empty and Remove(-1, 1) would
									// throw ArgumentOutOfRangeException.
									stringPrimaryKeyVariable = stringPrimaryKeyVariable.Remove(stringPrimaryKeyVariable.Length - 1,1);
									tempDataTable1.Columns.Add("PrimaryKey",typeof(string),stringPrimaryKeyVariable);
								}

								// With the computed column as ValueMember, SelectedValue is the
								// key as joined text, for example "7" for Sifra 7.
								tempComboBox1.ValueMember = "PrimaryKey";

								// Define what relation to use for combo box insert/select from relations
								string tableNameParentTable = CurrentDataColumn.ExtendedProperties["ParentTable"].ToString();
								// Looks for the parent's relation to the header whose first child
								// column is this column; if several match, the last one is kept.
								DataRelation tempDataRelation1 = null;
								foreach (DataRelation tempDataRelation2 in dataSetDokument.Tables[tableNameParentTable].ChildRelations )
								{
									if(tempDataRelation2.ChildTable == dataTableMaster)
									{
										bool tempRelationFound = false;
										for(int counterCol = 0; counterCol < tempDataRelation2.ChildColumns.Length; counterCol++)
										{
											if(tempDataRelation2.ChildColumns[0].ColumnName == CurrentDataColumn.ColumnName) //ovdje uzimam prvu kolonu koja bi trebala biti ona ista koja i dolazi s UIInfoTable.TableChildRelations[counterChildRelations].ChildColumns.Length ovisno koliko ih ima, ali cisto zbog citljivosti neka ostane ispod
											{
												tempRelationFound = true;
											}
										}
										if(tempRelationFound)
										{
											tempDataRelation1 = tempDataRelation2;
										}
									}
								}

								// Joins the text of the row's child key columns in order. For
								// Sifra 7 and Godina 3 this gives "73", which is the form the
								// computed PrimaryKey column holds.
								string stringToSelectForDataBindingOfComboBox = "";
								if((dataRowMaster != null) && !(dataRowMaster.IsNull(CurrentDataColumn.ColumnName)))
								{
									for(int counterChildColumns = 0; counterChildColumns < tempDataRelation1.ChildColumns.Length; counterChildColumns++)
									{
										switch(tempDataRelation1.ChildColumns[counterChildColumns].DataType.Name.ToString())
										{
											case "Char" :
	                                        case "String" :
												stringToSelectForDataBindingOfComboBox += dataRowMaster[tempDataRelation1.ChildColumns[counterChildColumns].ColumnName].ToString();
												break;
											default :
												stringToSelectForDataBindingOfComboBox += dataRowMaster[tempDataRelation1.ChildColumns[counterChildColumns].ColumnName].ToString();
												break;
										}
										tempComboBox1.SelectedValue = stringToSelectForDataBindingOfComboBox;
									}
								}

								// A new document preselects the parent's first row, by position:
								// column 1 as text and column 0 as value. An empty parent table
								// makes Rows[0] throw.
								if(object.Equals(null,dataRowMaster))
								{
									tempComboBox1.SelectedText = dataSetDokument.Tables[CurrentDataColumn.ExtendedProperties["ParentTable"].ToString()].Rows[0][1].ToString();
									tempComboBox1.SelectedValue = dataSetDokument.Tables[CurrentDataColumn.ExtendedProperties["ParentTable"].ToString()].Rows[0][0].ToString();
								}
								else
								{
									if(!dataRowMaster.IsNull(CurrentDataColumn.ColumnName))
									{
										// GET THE ExtendedPropertyNaziv CURRENT FIELD
										OleDbCommand dbcommand1 = new OleDbCommand("SELECT " 
											+ dataSetDokument.Tables[CurrentDataColumn.ExtendedProperties["ParentTable"].ToString()].Columns[1].ColumnName
											+ " FROM " + CurrentDataColumn.ExtendedProperties["ParentTable"].ToString()
											+ " WHERE Sifra=?", connectionDokument);
										// OleDb parameters are positional, so the name only labels
										// the single ? placeholder.
										dbcommand1.Parameters.AddWithValue("Sifra", dataRowMaster[CurrentDataColumn.ColumnName]);

										// If no parent row has this Sifra, ExecuteScalar returns
										// null and the combo's text is set to null.
										tempComboBox1.SelectedText = (string)dbcommand1.ExecuteScalar();
										// Mono: the combo's values are the text column PrimaryKey and an
										// int finds no item there, so the stored key is given as the text
										// that column joins, built above.
										tempComboBox1.SelectedValue = stringToSelectForDataBindingOfComboBox;
									}
								}
							}
							else
							{
								MCTextBox tempTextBox1 = new MCTextBox();

								// Byte, SByte, Char, String and TimeSpan fall outside
								// IsNumericType and get a plain text box.
								if(IsNumericType(CurrentDataColumn.DataType))
								{
									tempTextBox1.Numeric = true;
								}

								tempTextBox1.Width = this.Width / maxColumnsPerRow - 15;
								tempTextBox1.Location = new Point(LeftPos,TopPos+20);
								tempTextBox1.Name = CurrentDataColumn.ColumnName.ToString();
								tempTextBox1.Tag = "TextBox";
								// Starts with the column's default; a DBNull default shows as
								// empty text. Edit mode overwrites it with the stored value below.
								tempTextBox1.Text = CurrentDataColumn.DefaultValue.ToString();
								if(CurrentDataColumn.ColumnName == "RbrDokumenta")
								{
									tempTextBox1.Visible = false;
								}
								this.Controls.Add(tempTextBox1);

								dataColumnExtendedPropertyPrimaryKeBoolValue = CurrentDataColumn.ExtendedProperties["PrimaryKey"].ToString() == true.ToString();
								if(dataColumnExtendedPropertyPrimaryKeBoolValue)
								{
									arrayListMasterTablePrimaryKeyControls.Add(this.Controls[this.Controls.Count - 1]);
								}
								if(!object.Equals(null, dataRowMaster))
								{
									tempTextBox1.Text = dataRowMaster[CurrentDataColumn.ColumnName].ToString();
								}
							}
							break;
						default:
							throw new ApplicationException("Tip " + CurrentDataColumn.DataType.Name.ToString() + " nije bio očekivan.");
					}

					if(!boolEditMode)
					{
						// For a new document, the last key column's input gets the next integer
						// from DataTableUtilities, computed from the values of the inputs built so
						// far. A header with no key makes PrimaryKey[-1] throw.
						if(CurrentDataColumn == dataTableMaster.PrimaryKey[dataTableMaster.PrimaryKey.Length - 1])
						{
							this.Controls[this.Controls.Count - 1].Text = DataTableUtilities.GetLastColumnInPrimaryKeyNewIntValue(dataTableMaster,getMasterColumnValues().ToArray(),connectionDokument).ToString();
						}
					}
					else
					{
						// In edit mode an integer key column's last control is set again from the
						// stored row, so the document keeps its number.
						dataColumnExtendedPropertyPrimaryKeBoolValue = CurrentDataColumn.ExtendedProperties["PrimaryKey"].ToString() == true.ToString();
						if(dataColumnExtendedPropertyPrimaryKeBoolValue)
						{
							switch(CurrentDataColumn.DataType.Name.ToString())
							{
								case "Int16" :
	                            case "Int32" :
	                            case "UInt16" :
	                            case "UInt32" :
									this.Controls[this.Controls.Count - 1].Text = dataRowMaster[CurrentDataColumn.ColumnName].ToString();
									break;
								default :
									break;
							}
						}
					}
				}

				// One string per tagged input, in control order, which follows the header's column
				// order; a new document adds them by position as its header row.
				ArrayList arrayListOfMasterTable = getMasterColumnValues();
				object[] arrayOfMasterTable = arrayListOfMasterTable.ToArray();
				if(!boolEditMode)
				{
					dataTableMaster.Rows.Add(arrayOfMasterTable);
				}


				// setting tababindex for buttons and datagrid
				this.Controls[7].Focus();
				// Numbers beyond the count of controls put the buttons and the grid after every
				// generated input in the tab order.
				this.buttonProknjizi.TabIndex = this.Controls.Count;
				this.buttonZatvori.TabIndex = this.Controls.Count + 1;
				this.buttonDodaj.TabIndex = this.Controls.Count + 2;
				this.buttonOtvori.TabIndex = this.Controls.Count + 3;
				this.buttonBrisi.TabIndex = this.Controls.Count + 4;
				this.dataGrid1.TabIndex = this.Controls.Count + 5;

				//if edit mode, populate the detail table here
				if(this.boolEditMode)
				{
	                // Loads only this document's lines, filtered by the key now in the inputs and
	                // ordered by the detail key.
	                string tempSQLString = "SELECT * FROM " + dataTableDetail.TableName + " " + WhereClauseDetail(false) +
	                DataTableUtilities.GetOrderByPrimaryKey(dataTableDetail);
					this.opAdapter = new OleDbDataAdapter(tempSQLString,connectionDokument);
					this.opAdapter.Fill(dataSetDokument,dataTableDetail.TableName);
					dataTableDetail = dataSetDokument.Tables[dataTableDetail.TableName];
				}

				// The grid's view is a separate table named detail name plus "View".
				this.opAdapter = new OleDbDataAdapter(GetDetailViewSelect(),connectionDokument);
				this.opAdapter.Fill(dataSetDokument,dataTableDetail.TableName + "View");
				this.dataTableDetailView = dataSetDokument.Tables[dataTableDetail.TableName + "View"];

				// Adds the view's computed columns after the fill, so they see its filled schema.
				DataTableUtilities.CreateComputedColumns(this.dataTableDetailView);

				// Maps each detail key column to the view column of the same name. Rows.Find on
				// the view then takes the same key values as the detail table.
				DataColumn[] tempArrayDataColumnsPrimaryKeyForView = new DataColumn[dataTableDetail.PrimaryKey.Length];
				int tempCounter2 = 0;
				foreach (DataColumn tempDataColumn2 in dataTableDetail.PrimaryKey)
				{
					tempArrayDataColumnsPrimaryKeyForView[tempCounter2] = this.dataTableDetailView.Columns[tempDataColumn2.ColumnName];
					tempCounter2++;
				}
				this.dataTableDetailView.PrimaryKey = tempArrayDataColumnsPrimaryKeyForView;

				dataGrid1.DataSource = this.dataTableDetailView;
				CreateDataGridTableStyle();
				dataGrid1.CaptionText = dataTableDetail.TableName.ToString();
				this.Text = dataTableMaster.TableName;

				// Added after the data source is set; the style applies through its MappingName,
				// the view's table name.
				dataGrid1.TableStyles.Add(TheDataGridTableStyle);

				// Every key input recomputes the document number when focus leaves it; see
				// controlPrimaryKey_Leave.
				for(int counterControls = 0; counterControls < arrayListMasterTablePrimaryKeyControls.Count; counterControls++)
				{
					Control tempControl1 = (Control)arrayListMasterTablePrimaryKeyControls[counterControls];
					tempControl1.Leave += new System.EventHandler(this.controlPrimaryKey_Leave);
				}

				Cursor.Current = Cursors.Default;
			}
			catch
			{
				connectionDokument.Close();
				throw;
			}
		}

		#endregion

		/// <summary>
		/// Returns one string per tagged input in Controls order: the text of a text box, the
		/// combo's SelectedValue (the joined key text), "True" or "False" for a check box, and the
		/// short date of a picker. Labels, buttons and the grid carry other Tags and fall to the
		/// default. A combo with no selection makes SelectedValue.ToString() throw.
		/// </summary>
		private ArrayList getMasterColumnValues()
		{
			ArrayList tempArrayListMasterColumnValues = new ArrayList();
			foreach(Control tempControl1 in this.Controls)
			{
				switch(tempControl1.Tag.ToString())
				{
					case "TextBox" :
						tempArrayListMasterColumnValues.Add(tempControl1.Text.ToString());
						break;
					case "ComboBox" :
						ComboBox tempComboBox1 = (ComboBox)tempControl1;
						tempArrayListMasterColumnValues.Add(tempComboBox1.SelectedValue.ToString());
						break;
					case "CheckBox" :
						CheckBox tempCheckBox1 = (CheckBox)tempControl1;
						tempArrayListMasterColumnValues.Add(tempCheckBox1.Checked.ToString());
						break;
					case "DateTimePicker" :
						DateTimePicker tempDateTimePicker1 = (DateTimePicker)tempControl1;
						tempArrayListMasterColumnValues.Add(tempDateTimePicker1.Value.ToShortDateString());
						break;
					default :
						break;
				}
			}
			return tempArrayListMasterColumnValues;
		}

		/// <summary>
		/// Converts the value to the column's type, then writes it in the invariant culture. A
		/// value of 1234.5 therefore becomes "1234.5" in SQL even where the current culture uses a
		/// decimal comma. An empty string throws FormatException in ChangeType.
		/// </summary>
		private static string FormatNumericLiteral(object value, System.Type numericType)
		{
			return Convert.ToString(Convert.ChangeType(value, numericType), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Only decides whether a text box gets Numeric; Byte and SByte are not in the list.
		/// </summary>
		private bool IsNumericType(System.Type typeToCheck)
		{
			switch(typeToCheck.Name.ToString())
			{
				case "Decimal" :
				case "Double" :
				case "Int16" :
				case "Int32" :
				case "Int64" :
				case "Single" :
				case "UInt16" :
				case "UInt32" :
				case "UInt64" :
					return true;
				default :
					return false;
			}
		}

		/// <summary>
		/// Copies the grid's colours, fonts and sizes into a new style, then adds one column style
		/// per view column. Decimal and Double show as "0.00", so 3.456 appears as 3.46. A detail
		/// key column that is a foreign key to the header gets width 0, since it repeats the
		/// header's key.
		/// </summary>
		private void CreateDataGridTableStyle()
		{
			TheDataGridTableStyle = new DataGridTableStyle();
			TheDataGridTableStyle.MappingName = dataTableDetailView.TableName;
			TheDataGridTableStyle.AllowSorting = dataGrid1.AllowSorting;
			TheDataGridTableStyle.AlternatingBackColor = dataGrid1.AlternatingBackColor;
			TheDataGridTableStyle.BackColor = dataGrid1.BackColor;
			TheDataGridTableStyle.ColumnHeadersVisible = dataGrid1.ColumnHeadersVisible;
			TheDataGridTableStyle.ForeColor = dataGrid1.ForeColor;
			TheDataGridTableStyle.GridLineColor = dataGrid1.GridLineColor;
			TheDataGridTableStyle.GridLineStyle = dataGrid1.GridLineStyle;
			TheDataGridTableStyle.HeaderBackColor = dataGrid1.HeaderBackColor;
			TheDataGridTableStyle.HeaderFont = dataGrid1.HeaderFont;
			TheDataGridTableStyle.HeaderForeColor = dataGrid1.HeaderForeColor;
			TheDataGridTableStyle.LinkColor = dataGrid1.LinkColor;
			TheDataGridTableStyle.PreferredColumnWidth = dataGrid1.PreferredColumnWidth;
			TheDataGridTableStyle.PreferredRowHeight = dataGrid1.PreferredRowHeight;
			TheDataGridTableStyle.ReadOnly = dataGrid1.ReadOnly;
			TheDataGridTableStyle.RowHeadersVisible = dataGrid1.RowHeadersVisible;
			TheDataGridTableStyle.RowHeaderWidth = dataGrid1.RowHeaderWidth;
			TheDataGridTableStyle.SelectionBackColor = dataGrid1.SelectionBackColor;
			TheDataGridTableStyle.SelectionForeColor = dataGrid1.SelectionForeColor;
			TheDataGridTableStyle.Site = dataGrid1.Site;

			foreach(DataColumn CurrentDataColumn in dataTableDetailView.Columns)
			{
				// Boolean columns get a check box column; every other type gets a text column.
				if(CurrentDataColumn.DataType != typeof(bool))
				{
					DataGridTextBoxColumn tempTextBoxColumn = new DataGridTextBoxColumn();
					switch(CurrentDataColumn.DataType.Name.ToString())
					{
						case "Decimal" :
						case "Double" :
							tempTextBoxColumn.Alignment = HorizontalAlignment.Right;
							tempTextBoxColumn.Format = "0.00";
							break;
						default :
							break;
					}
					tempTextBoxColumn.MappingName = CurrentDataColumn.ColumnName;
					tempTextBoxColumn.HeaderText = CurrentDataColumn.ColumnName;
					foreach(DataColumn tempPrimaryKeyColumn in dataTableDetail.PrimaryKey)
					{
						if(CurrentDataColumn.ColumnName == tempPrimaryKeyColumn.ColumnName)
						{
							if((tempPrimaryKeyColumn.ExtendedProperties["ForeignKey"].ToString() == true.ToString()) &&
								(tempPrimaryKeyColumn.ExtendedProperties["ParentTable"].ToString() == dataTableMaster.TableName))
							{
								tempTextBoxColumn.Width = 0;
							}
						}
					}
					TheDataGridTableStyle.GridColumnStyles.Add(tempTextBoxColumn);
				}
				else
				{
					DataGridBoolColumn tempBoolColumn = new DataGridBoolColumn();
					tempBoolColumn.MappingName = CurrentDataColumn.ColumnName;
					tempBoolColumn.HeaderText = CurrentDataColumn.ColumnName;
					TheDataGridTableStyle.GridColumnStyles.Add(tempBoolColumn);
				}
			}
		}

		/// <summary>
		/// The query of the grid's view: a join of the detail with its lookup tables, filtered by the
		/// master key on the form and without the hidden columns.
		/// </summary>
		private string GetDetailViewSelect()
		{
			return DataTableUtilities.GetSQLJoinStringForTablesInDataSet(dataSetDokument,dataTableDetail.TableName,dataTableMaster.TableName,this.arrayListHideDetailTableColumns.ToArray()) +
				" " + WhereClauseDetail(false) + DataTableUtilities.GetOrderByPrimaryKey(dataTableDetail);
		}

		/// <summary>
		/// Reloads this document's lines and the view that the grid shows, on its own connection.
		/// </summary>
		private void RefreshDataGrid()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				// A separate connection, so the reload does not depend on the form's open one; it
				// is closed after both fills.
				OleDbConnection tempConnection = new OleDbConnection(opConnectionString);
				this.opAdapter = new OleDbDataAdapter("SELECT * FROM " + dataTableDetail.TableName.ToString() + " " + WhereClauseDetail(false),tempConnection);
				tempConnection.Open();
				// Mono's DataGrid fails on the changes of the table it shows while that is cleared and
				// refilled, so the grid lets go of it meanwhile.
				dataGrid1.DataSource = null;
				// The detail rows are cleared before the fill, so the table holds only what the
				// query returns and not earlier rows as well.
				dataSetDokument.Tables[dataTableDetail.TableName.ToString()].Rows.Clear();
				this.opAdapter.Fill(dataSetDokument,dataTableDetail.TableName.ToString());
				// The view is refilled the same way and then handed back to the grid.
				this.dataTableDetailView.Rows.Clear();
				new OleDbDataAdapter(GetDetailViewSelect(),tempConnection).Fill(this.dataTableDetailView);
				dataGrid1.DataSource = this.dataTableDetailView;
				tempConnection.Close();

				Cursor.Current = Cursors.Default;
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// The form's own connection, open since the form was made, is let go with it.
				if(connectionDokument != null)
				{
					connectionDokument.Close();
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Document));
            this.dataGrid1 = new System.Windows.Forms.DataGrid();
            this.buttonZatvori = new System.Windows.Forms.Button();
            this.buttonProknjizi = new System.Windows.Forms.Button();
            this.buttonDodaj = new System.Windows.Forms.Button();
            this.buttonOtvori = new System.Windows.Forms.Button();
            this.buttonBrisi = new System.Windows.Forms.Button();
            this.buttonIspis = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGrid1
            // 
            this.dataGrid1.AlternatingBackColor = System.Drawing.Color.LightGray;
            this.dataGrid1.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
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
            this.dataGrid1.Location = new System.Drawing.Point(16, 112);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.ParentRowsBackColor = System.Drawing.Color.DarkGray;
            this.dataGrid1.ParentRowsForeColor = System.Drawing.Color.Black;
            this.dataGrid1.ReadOnly = true;
            this.dataGrid1.SelectionBackColor = System.Drawing.Color.CadetBlue;
            this.dataGrid1.SelectionForeColor = System.Drawing.Color.White;
            this.dataGrid1.Size = new System.Drawing.Size(536, 153);
            this.dataGrid1.TabIndex = 5;
            this.dataGrid1.Tag = "DataGrid1";
            // 
            // buttonZatvori
            // 
            this.buttonZatvori.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buttonZatvori.Image = ((System.Drawing.Image)(resources.GetObject("buttonZatvori.Image")));
            this.buttonZatvori.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonZatvori.Location = new System.Drawing.Point(408, 280);
            this.buttonZatvori.Name = "buttonZatvori";
            this.buttonZatvori.Size = new System.Drawing.Size(67, 21);
            this.buttonZatvori.TabIndex = 6;
            this.buttonZatvori.Tag = "Zatvori";
            this.buttonZatvori.Text = "&Zatvori";
            this.buttonZatvori.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonZatvori.Click += new System.EventHandler(this.buttonZatvori_Click);
            // 
            // buttonProknjizi
            // 
            this.buttonProknjizi.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buttonProknjizi.Image = ((System.Drawing.Image)(resources.GetObject("buttonProknjizi.Image")));
            this.buttonProknjizi.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonProknjizi.Location = new System.Drawing.Point(488, 280);
            this.buttonProknjizi.Name = "buttonProknjizi";
            this.buttonProknjizi.Size = new System.Drawing.Size(67, 21);
            this.buttonProknjizi.TabIndex = 7;
            this.buttonProknjizi.Tag = "Proknjiži";
            this.buttonProknjizi.Text = "&Proknjiži";
            this.buttonProknjizi.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonProknjizi.Click += new System.EventHandler(this.buttonProknjizi_Click);
            // 
            // buttonDodaj
            // 
            this.buttonDodaj.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buttonDodaj.Image = ((System.Drawing.Image)(resources.GetObject("buttonDodaj.Image")));
            this.buttonDodaj.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonDodaj.Location = new System.Drawing.Point(304, 280);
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
            this.buttonOtvori.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buttonOtvori.Image = ((System.Drawing.Image)(resources.GetObject("buttonOtvori.Image")));
            this.buttonOtvori.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonOtvori.Location = new System.Drawing.Point(224, 280);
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
            this.buttonBrisi.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buttonBrisi.Image = ((System.Drawing.Image)(resources.GetObject("buttonBrisi.Image")));
            this.buttonBrisi.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonBrisi.Location = new System.Drawing.Point(144, 280);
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
            this.buttonIspis.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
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
            // Document
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 318);
            this.Controls.Add(this.buttonIspis);
            this.Controls.Add(this.buttonBrisi);
            this.Controls.Add(this.buttonOtvori);
            this.Controls.Add(this.buttonDodaj);
            this.Controls.Add(this.buttonProknjizi);
            this.Controls.Add(this.buttonZatvori);
            this.Controls.Add(this.dataGrid1);
            this.Name = "Document";
            this.Text = "Dokument";
            this.Load += new System.EventHandler(this.Dokument_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The button's Tag gives the parent table and its combo. The parent table in this form's
		/// data set is edited through AddNewForm, and afterwards the combo is rebound to a fresh
		/// copy of that table, so whatever the dialog left in it is listed.
		/// </summary>
		private void buttonAddNewParentRecord_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Get appropriate input and ouput "controls" needed to do job
				Button tempInputButton = (Button)sender;
				object[] tempInputArrayOfOPObjectPassedFromButton = (object[])tempInputButton.Tag;
				MCComboBox tempInputComboBox = (MCComboBox)tempInputArrayOfOPObjectPassedFromButton[1];

				// The combo is named after its header column, so the name finds the column.
				DataColumn tempInputDataColumn = dataTableMaster.Columns[tempInputComboBox.Name];
				DataTable tempInputDataTable = dataSetDokument.Tables[tempInputArrayOfOPObjectPassedFromButton[0].ToString()];

				OleDbConnection localTempInputConnection = new OleDbConnection(opConnectionString);
                // This connection is not opened here; only its connection string reaches
                // AddNewForm.
                DataTableUtilities.SetLookUpExtendedPropertyForTableView(tempInputDataTable, localTempInputConnection);

				// Forma za unos u ComboBox
                Form tempFormAddNew1 = new SolraVik.Forms.DataForms.AddNewForm(localTempInputConnection.ConnectionString, dataSetDokument,tempInputDataTable,null,boolDisconectedMode,null,null,null,null,this.boolConfigMode,null);
                tempFormAddNew1.ShowDialog();
	
				// Update comboBox
				DataTable tempComboBoxTable = tempInputDataTable.Copy();
				// Recreates the computed key column that the combo's ValueMember refers to; the
				// copy only has it if the source table does.
				if(!tempComboBoxTable.Columns.Contains("PrimaryKey"))
				{
					string stringPrimaryKeyVariable = "";
					foreach(DataColumn LocalDataColumn in tempComboBoxTable.PrimaryKey)
					{
						stringPrimaryKeyVariable += "Convert(" + LocalDataColumn.ColumnName + ", 'System.String')+";
					}
					stringPrimaryKeyVariable = stringPrimaryKeyVariable.Remove(stringPrimaryKeyVariable.Length - 1,1);
					tempComboBoxTable.Columns.Add("PrimaryKey",typeof(string),stringPrimaryKeyVariable);
				}
				tempInputComboBox.DataSource = tempComboBoxTable;

			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				Cursor.Current = Cursors.Default;
			}
		}

		private void buttonZatvori_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.Close();
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Returns the header key values from the inputs, followed by the current grid row's cells
		/// for the remaining detail key positions. Grid column i is read for key position i. With a
		/// header key (Sifra) and a detail key (Sifra, Rbr), the result is [Sifra from the input,
		/// cell (row, 1)]. It returns null after showing any error.
		/// </summary>
		private object[] GetPrimaryKeyArray()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				ArrayList tempArrayList1 = new ArrayList();
				for(int counter1 = 0;counter1 < GetMasterPrimaryKeyArray().Length; counter1++)
				{
					tempArrayList1.Add(GetMasterPrimaryKeyArray()[counter1]);
				}

				DataGridCell tempDataGridCell1 = new DataGridCell();
				tempDataGridCell1.RowNumber = dataGrid1.CurrentRowIndex;
				// Starts after the header key values, so only the detail's own key columns come
				// from the grid.
				for(int counter1 = tempArrayList1.Count; counter1 < dataSetDokument.Tables[dataTableDetail.TableName].PrimaryKey.Length; counter1++)
				{
					tempDataGridCell1.ColumnNumber = counter1; // the number of the column to select

					tempArrayList1.Add(dataGrid1[tempDataGridCell1]);
				}

				Cursor.Current = Cursors.Default;
				return tempArrayList1.ToArray();
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				Cursor.Current = Cursors.Default;
				return null;
			}
		}

		/// <summary>
		/// Returns the values of the header key inputs in column order: the text of plain inputs
		/// and the SelectedValue of combos. It returns null after showing any error.
		/// </summary>
		private object[] GetMasterPrimaryKeyArray()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				ArrayList tempArrayList1 = new ArrayList();
				int counter1 = 0;
				foreach(Control tempControl1 in arrayListMasterTablePrimaryKeyControls)
				{
					if(tempControl1.Tag != "ComboBox")
					{
						tempArrayList1.Add(tempControl1.Text);
					}
					else
					{
						ComboBox tempComboBox1 = (ComboBox)tempControl1;
						tempArrayList1.Add(tempComboBox1.SelectedValue);
					}
					counter1++;
				}

				Cursor.Current = Cursors.Default;
				return tempArrayList1.ToArray();
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				Cursor.Current = Cursors.Default;
				return null;
			}
		}
		
		/// <summary>
		/// Fills a header view, named after the header plus "View", with the header's join and its
		/// own key filter. It turns the first row into "Column:value; " pairs, for example
		/// "Sifra:7; Naziv:X; ", for the print header. If there is no row, the message is shown and
		/// an empty string is returned.
		/// </summary>
		private string GetMasterDataRowString()
		{
            string tempReturnDataRow = "";
            try
			{
				Cursor.Current = Cursors.WaitCursor;

				tempReturnDataRow = "";
                object[] arrayOfDoNotShowColumns = new object[] { };

				this.opAdapter = new OleDbDataAdapter(DataTableUtilities.GetSQLJoinStringForTablesInDataSet(dataSetDokument,dataTableMaster.TableName,dataTableDetail.TableName, arrayOfDoNotShowColumns) +
					" " + WhereClauseDetail(true),connectionDokument);
				this.opAdapter.Fill(dataSetDokument,dataTableMaster.TableName + "View");
				foreach(DataColumn CurrentDataCol in dataSetDokument.Tables[dataTableMaster.TableName + "View"].Columns)
				{
					tempReturnDataRow = tempReturnDataRow +
						CurrentDataCol.ColumnName +
						":" +
						dataSetDokument.Tables[dataTableMaster.TableName + "View"].Rows[0][CurrentDataCol.ColumnName].ToString() +
						"; ";
				}
				
				Cursor.Current = Cursors.Default;
				return tempReturnDataRow;
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				Cursor.Current = Cursors.Default;
				return "";
			}
		}

		/// <summary>
		/// Builds "[column]=value" for each detail key column, joined with " AND ", and cuts the
		/// last five characters, the trailing " AND ". For a key of Sifra (Int32) and Oznaka
		/// (String) with values 7 and O'K, it gives "[Sifra]=7 AND [Oznaka]='O''K'". Text values
		/// are quoted, with each quote doubled.
		/// </summary>
		private string WhereClause(object[] paramArrayPrimaryKey)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
			
				string tempWhereClause = "";
				for(int counter = 0; counter < dataTableDetail.PrimaryKey.Length; counter++)
				{
					string stringKeyValue = "";

					switch(dataTableDetail.PrimaryKey[counter].DataType.Name.ToString())
					{
						case "DateTime" :
						case "Byte" :
						case "Char" :
						case "SByte" :
						case "String" :
						case "TimeSpan" :
							stringKeyValue = "'" + paramArrayPrimaryKey[counter].ToString().Replace("'", "''") + "'";
							break;
						case "Boolean":
							stringKeyValue = "'" + paramArrayPrimaryKey[counter].ToString().Replace("'", "''") + "'";
							break;
						case "Decimal" :
						case "Double" :
						case "Int16" :
						case "Int32" :
						case "Int64" :
						case "Single" :
						case "UInt16" :
						case "UInt32" :
						case "UInt64" :
							stringKeyValue = FormatNumericLiteral(paramArrayPrimaryKey[counter], dataTableDetail.PrimaryKey[counter].DataType);
							break;
						default :
							stringKeyValue = paramArrayPrimaryKey[counter].ToString();
							break;
					}

					tempWhereClause = tempWhereClause +
						"[" +
						dataTableDetail.PrimaryKey[counter].ColumnName.ToString() + "]=" +
						stringKeyValue +
						" AND ";
				}
				tempWhereClause = tempWhereClause.Substring(0,tempWhereClause.Length - 5);

				Cursor.Current = Cursors.Default;
				return tempWhereClause;
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				Cursor.Current = Cursors.Default;
				return "";
			}
		}

		private string WhereClauseOfCurrentRow()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				string tempWhereClause = "";

				for(int counter1 = 0;counter1 < dataTableDetailView.PrimaryKey.Length;counter1++) 
				{
					DataGridCell tempDataGridCell1 = new DataGridCell();
					tempDataGridCell1.RowNumber = this.dataGrid1.CurrentCell.RowNumber;

					int counter2 = 0;
					foreach(DataGridColumnStyle tempDataGridColumnStyle in dataGrid1.TableStyles[dataTableDetailView.TableName].GridColumnStyles)
					{
						if (tempDataGridColumnStyle.MappingName == dataTableDetailView.PrimaryKey[counter1].ColumnName)
						{
							tempDataGridCell1.ColumnNumber = counter2;
						}
						counter2++;
					}

					string stringKeyValue = "";

					switch(dataTableDetailView.PrimaryKey[counter1].DataType.Name.ToString())
					{
						case "DateTime" :
						case "Byte" :
						case "Char" :
						case "SByte" :
						case "String" :
						case "TimeSpan" :
							stringKeyValue = "'" + dataGrid1[tempDataGridCell1].ToString().Replace("'", "''") + "'";
							break;
						case "Boolean":
							stringKeyValue = "'" + dataGrid1[tempDataGridCell1].ToString().Replace("'", "''") + "'";
							break;
						case "Decimal" :
						case "Double" :
						case "Int16" :
						case "Int32" :
						case "Int64" :
						case "Single" :
						case "UInt16" :
						case "UInt32" :
						case "UInt64" :
							stringKeyValue = FormatNumericLiteral(dataGrid1[tempDataGridCell1], dataTableDetailView.PrimaryKey[counter1].DataType);
							break;
						default :
							stringKeyValue = dataGrid1[tempDataGridCell1].ToString();
							break;
					}

					tempWhereClause = tempWhereClause +
						"[" +
						dataTableDetailView.PrimaryKey[counter1].ColumnName.ToString() + "]=" +
						stringKeyValue +
						" AND ";
				}

				tempWhereClause = tempWhereClause.Substring(0,tempWhereClause.Length - 5);
				Cursor.Current = Cursors.Default;
				return tempWhereClause;
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				Cursor.Current = Cursors.Default;
				return "";
			}
		}

		/// <summary>
		/// Filters on the header key qualified by a table name: the detail table when the argument
		/// is false, the header table when it is true. For a detail table D and a key Sifra of 7 it
		/// gives "WHERE D.Sifra=7". The detail must have columns of the same names as the header
		/// key.
		/// </summary>
		private string WhereClauseDetail(bool paramBoolMasterTable)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				object[] tempMasterPrimaryKey = this.GetMasterPrimaryKeyArray();
				string tempWhereClause = "WHERE ";
				int counter = 0;
				foreach(DataColumn tempDataColumn in dataTableMaster.PrimaryKey)
				{
					string stringKeyValue = "";

					switch(tempDataColumn.DataType.Name.ToString())
					{
						case "DateTime" :
						case "Byte" :
						case "Char" :
						case "SByte" :
						case "String" :
						case "TimeSpan" :
							stringKeyValue = "'" + Convert.ToString(tempMasterPrimaryKey[counter]).Replace("'", "''") + "'";
							break;
						case "Boolean":
							stringKeyValue = "'" + Convert.ToString(tempMasterPrimaryKey[counter]).Replace("'", "''") + "'";
							break;
						case "Decimal" :
						case "Double" :
						case "Int16" :
						case "Int32" :
						case "Int64" :
						case "Single" :
						case "UInt16" :
						case "UInt32" :
						case "UInt64" :
							stringKeyValue = FormatNumericLiteral(tempMasterPrimaryKey[counter], tempDataColumn.DataType);
							break;
						default :
							stringKeyValue = tempMasterPrimaryKey[counter].ToString();
							break;
					}

					if(!paramBoolMasterTable)
					{
						tempWhereClause = tempWhereClause +
							dataTableDetail.TableName + "." +
							tempDataColumn.ColumnName.ToString() + "=" +
							stringKeyValue +
							" AND ";
					}
					else
					{
						tempWhereClause = tempWhereClause +
							dataTableMaster.TableName + "." +
							tempDataColumn.ColumnName.ToString() + "=" +
							stringKeyValue +
							" AND ";
					}

					counter++;
				}
				// Removes the trailing " AND " (5 characters); the clause always keeps its "WHERE
				// ".
				tempWhereClause = tempWhereClause.Substring(0,tempWhereClause.Length - 5);

				Cursor.Current = Cursors.Default;
				return tempWhereClause;
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				Cursor.Current = Cursors.Default;
				// A key that cannot be read, such as an empty number, names no document, so no
				// line is selected; an empty clause would select the lines of all documents.
				return "WHERE 1=0";
			}
		}
		
		private void buttonDodaj_Click(object sender, System.EventArgs e)
		{
			try
			{
				// In connected mode the line form saves the data set from its last table to its first,
				// this header, so a new document's header is written first: its lines refer to it.
				if(!boolDisconectedMode && !boolEditMode)
				{
					OleDbDataAdapter adapterMaster = new OleDbDataAdapter("SELECT * FROM [" + dataTableMaster.TableName + "]",connectionDokument);
					// The command builder creates the insert command for Update. After the first
					// save the header row is unchanged, so later clicks write nothing more for it.
					new OleDbCommandBuilder(adapterMaster);
					adapterMaster.Update(dataTableMaster);
				}
				// The hidden column names and their values are passed as one set, paired by
				// position.
				Form formAddNew1 = new SolraVik.Forms.DataForms.AddNewForm(this.opConnectionString,this.dataTableDetail.TableName,this.dataTableDetail,true,!boolDisconectedMode,SolraVik.Forms.DataForms.AddNewForm.HiddenColumnsExtraData(this.GetDoNotShowColumns(),this.GetDoNotShowColumnsValues()),null,null,this.boolConfigMode,null,null,null,null,null);
                formAddNew1.ShowDialog();

				// In connected mode the form saved the new line, and both are reloaded. In
				// disconnected mode it stays in the data set, and the view takes it from there.
				if(!boolDisconectedMode)
				{
					this.RefreshDataGrid();
				}
				else
				{
					this.MergeDetailIntoView();
				}
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// The first N detail columns, where N is the header key's length, are hidden, on the rule
		/// that the detail begins with the header key. Then come the detail columns listed to be
		/// hidden, in the detail's column order.
		/// </summary>
		private ArrayList GetDoNotShowColumns()
		{
			ArrayList tempArrayListDoNotShowColumns = new ArrayList();
			for(int counter = 0;counter < dataTableMaster.PrimaryKey.Length;counter++)
			{
				tempArrayListDoNotShowColumns.Add(dataTableDetail.Columns[counter].ColumnName);
			}
			foreach(DataColumn CurrentDataColumn in dataTableDetail.Columns)
			{
				if(this.arrayListHideDetailTableColumns.Contains(CurrentDataColumn.ColumnName))
				{
					tempArrayListDoNotShowColumns.Add(CurrentDataColumn.ColumnName);
				}
			}
			return tempArrayListDoNotShowColumns;
		}

		/// <summary>
		/// Values pair with GetDoNotShowColumns by position. The master key comes from the key
		/// fields of this document and the hidden columns take their defaults.
		/// </summary>
		private ArrayList GetDoNotShowColumnsValues()
		{
			// Read once, so each of the header key's values pairs with one of the first N names
			// from GetDoNotShowColumns.
			ArrayList tempArrayListDoNotShowColumnsValues = new ArrayList();
			object[] arrayMasterPrimaryKey = GetMasterPrimaryKeyArray();
			for(int counter = 0;counter < dataTableMaster.PrimaryKey.Length;counter++)
			{
				tempArrayListDoNotShowColumnsValues.Add(arrayMasterPrimaryKey[counter]);
			}
			foreach(DataColumn CurrentDataColumn in dataTableDetail.Columns)
			{
				if(this.arrayListHideDetailTableColumns.Contains(CurrentDataColumn.ColumnName))
				{
					tempArrayListDoNotShowColumnsValues.Add(CurrentDataColumn.DefaultValue);
				}
			}
			return tempArrayListDoNotShowColumnsValues;
		}

		/// <summary>
		/// The view the grid shows takes the lines added or changed in the detail table, and each
		/// line's parent text in the view's lookup columns, which the detail table does not have.
		/// Mono's DataGrid fails on the changes of the table it shows, so it lets go of it meanwhile.
		/// </summary>
		private void MergeDetailIntoView()
		{
			dataGrid1.DataSource = null;
			// Rows are matched by primary key. With preserveChanges false, the detail's values
			// overwrite the view's, and with MissingSchemaAction.Ignore, detail columns the view
			// lacks are dropped.
			dataTableDetailView.Merge(dataTableDetail, false, MissingSchemaAction.Ignore);
			foreach(DataRelation tempDataRelation in dataTableDetail.ParentRelations)
			{
				// The lookup column is named as the view's join names it: the parent's first
				// column after its key, then "_" and the relation.
				int tempLookUpOrdinal = tempDataRelation.ParentTable.PrimaryKey.Length;
				string tempLookUpColumnName = tempDataRelation.ParentTable.Columns[tempLookUpOrdinal].ColumnName + "_" + tempDataRelation.RelationName;
				if(dataTableDetailView.Columns.Contains(tempLookUpColumnName))
				{
					// Select() returns only rows that are not deleted, so deleted lines get no
					// lookup text.
					foreach(DataRow tempDataRow in dataTableDetail.Select())
					{
						// The detail row's key finds the matching view row, and the parent row's
						// value at the lookup position fills that row's lookup column.
						dataTableDetailView.Rows.Find(DataTableUtilities.GetPrimaryKeyArrayFromDataRow(tempDataRow))[tempLookUpColumnName] = tempDataRow.GetParentRow(tempDataRelation)[tempLookUpOrdinal];
					}
				}
			}
			dataGrid1.DataSource = dataTableDetailView;
		}

		private void buttonOtvori_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				// The current grid row's key finds the detail row that AddNewForm edits.
				// Afterwards the view is merged in both modes.
				Form tempAddNewForm = new SolraVik.Forms.DataForms.AddNewForm(opConnectionString,dataTableDetail.TableName,dataTableDetail,true,!boolDisconectedMode,SolraVik.Forms.DataForms.AddNewForm.HiddenColumnsExtraData(GetDoNotShowColumns(),GetDoNotShowColumnsValues()),dataTableDetail.Rows.Find(this.GetPrimaryKeyArray()),null,this.boolConfigMode,null,null,null,null,null);
				Cursor.Current = Cursors.Default;
				tempAddNewForm.ShowDialog();
				this.MergeDetailIntoView();
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				Cursor.Current = Cursors.Default;
			}
		}

		private void buttonBrisi_Click(object sender, System.EventArgs e)
		{
			// Two managers, one per table, are moved together. GetPrimaryKeyArray reads the grid's
			// current row, so each selected row must become current before its key is read.
			CurrencyManager LocalCurrencyManager1 = (CurrencyManager)this.BindingContext[dataTableDetail];
			CurrencyManager LocalCurrencyManager2 = (CurrencyManager)this.BindingContext[this.dataTableDetailView];

			ArrayList ListArrayPrimaryKeys = new ArrayList();
			for(int currentDataGridRow = 0;currentDataGridRow <= LocalCurrencyManager2.Count - 1;currentDataGridRow++)
			{
				if(this.dataGrid1.IsSelected(currentDataGridRow))
				{
					LocalCurrencyManager1.Position = currentDataGridRow;
					LocalCurrencyManager2.Position = currentDataGridRow;
					ListArrayPrimaryKeys.Add(this.GetPrimaryKeyArray());
				}
			}
			object[] ArrayPrimaryKeys = ListArrayPrimaryKeys.ToArray();
			// With grid rows selected, their keys are deleted together after one confirmation.
			// Otherwise only the current row is offered. In both dialogs the second button is the
			// default.
			if(ArrayPrimaryKeys.Length > 0)
			{
				if(MessageBox.Show("Želite li obrisati selektirane zapise (" + ArrayPrimaryKeys.Length.ToString() + " kom) ?","Brisanje redaka",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					this.DeleteDataGridRows(ArrayPrimaryKeys);
				}
			}
			else
			{
				if(MessageBox.Show("Želite li obrisati izabrani zapis ?","Brisanje redaka",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					this.DeleteDataGridRow(this.GetPrimaryKeyArray());
				}
			}
		}

		private void DeleteDataGridRow(object[] paramPrimaryKey)
		{
			try
			{
				// In disconnected mode the line is marked deleted in both the detail table and the
				// view, found by the same key values; a key that matches no row is passed over.
				if(boolDisconectedMode)
				{
					Cursor.Current = Cursors.WaitCursor;
					DataRow LocalDataRowDetail = dataTableDetail.Rows.Find(paramPrimaryKey);
					if(((DataRow)LocalDataRowDetail) != null)
					{
						LocalDataRowDetail.Delete();
					}
					DataRow LocalDataRowDetailView = dataTableDetailView.Rows.Find(paramPrimaryKey);
					if(((DataRow)LocalDataRowDetailView) != null)
					{
						LocalDataRowDetailView.Delete();
					}
					Cursor.Current = Cursors.Default;
				}
				else
				{
					Cursor.Current = Cursors.WaitCursor;

					OleDbConnection tempConnection = new OleDbConnection(opConnectionString);
					// If WhereClause fails it returns an empty string, and the command ends in a
					// bare WHERE and fails instead of deleting every row.
					String tempSQLString = "DELETE FROM " + dataTableDetail.TableName + " WHERE " + this.WhereClause(paramPrimaryKey);
					OleDbCommand tempDBCommand = new OleDbCommand(tempSQLString,tempConnection);
					tempConnection.Open();
					tempDBCommand.ExecuteNonQuery();
					tempConnection.Close();

					Cursor.Current = Cursors.Default;
					// Reloads both tables after each single delete.
					this.RefreshDataGrid();
				}
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				Cursor.Current = Cursors.Default;
			}
		}

		private void DeleteDataGridRows(object[] paramArrayPrimaryKeysOfRowsToDelete)
		{
			try
			{
				// Each key is deleted in turn, so in connected mode the grid reloads once per row.
				for(int Counter1 = 0; Counter1 <= paramArrayPrimaryKeysOfRowsToDelete.Length - 1; Counter1++)
				{
					this.DeleteDataGridRow((object[])paramArrayPrimaryKeysOfRowsToDelete[Counter1]);
				}
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				Cursor.Current = Cursors.Default;
			}
		}

		private void buttonProknjizi_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				ArrayList tempArrayListMasterColValues = getMasterColumnValues();
				object[] tempArrayMasterColValues = tempArrayListMasterColValues.ToArray();
               
				// Post Processing Action
                DataSet dsPostProcessingAssembly = this.dataSetDokument.Copy();

				Assembly tempAssemblyPostProcessingAssembly = Assembly.LoadFrom(stringPostProcessingAssemblyPath);
				System.Type tempTypePostProcessingAssembly = tempAssemblyPostProcessingAssembly.GetType(this.stringPostProcessingAssemblyType);
				MethodInfo tempMethodInfoPostProcessingAssembly = tempTypePostProcessingAssembly.GetMethod(this.stringPostProcessingAssemblyFunction);
                // Arguments in order: the edit flag, the header table copy, the header values as
                // strings in input order, and the detail table copy. Invoke with null requires a
                // static method.
                object[] parameters = new object[4] { this.boolEditMode, dsPostProcessingAssembly.Tables[dataTableMaster.TableName], tempArrayMasterColValues, dsPostProcessingAssembly.Tables[dataTableDetail.TableName] };
				// An exception thrown inside the method arrives wrapped in
				// TargetInvocationException, and only the wrapper's message is shown.
				tempMethodInfoPostProcessingAssembly.Invoke(null,parameters);
				// The form closes only when the call returned without an exception.
				this.Close();
				Cursor.Current = Cursors.Default;
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				Cursor.Current = Cursors.Default;
			}
		}

		private void Dokument_Load(object sender, System.EventArgs e)
		{
			// Runs after construction, so it moves the form to the screen's top-left and replaces
			// the centring set in the constructor.
			this.Location = new Point(0,0);
		}

		private void buttonIspis_Click(object sender, System.EventArgs e)
		{
			// Only a stored document prints its header line; a new document prints the grid with
			// empty header text.
			string tempDataRowString = "";
			if(boolEditMode)
			{
				tempDataRowString = this.GetMasterDataRowString();
			}
            DataGridPrinter tempDataGridPrinter1 = new DataGridPrinter(dataGrid1, dataTableDetailView, stringPodaciFirme, tempDataRowString, boolPrintDataGridBackColor);
            tempDataGridPrinter1.PrintPreviewDataGrid();
		}




		/// <summary>
		/// On a new document, leaving any key field other than the last recomputes the last key
		/// field's next integer from the current header values. This is done only when that last
		/// field is a text box; a stored document keeps its number.
		/// </summary>
		private void controlPrimaryKey_Leave(object sender, System.EventArgs e)
		{
			try
			{
				Control tempControl1 = (Control)sender;
				Control tempControl2 = (Control)arrayListMasterTablePrimaryKeyControls[arrayListMasterTablePrimaryKeyControls.Count-1];
				// Only a text box is overwritten; a last key field that is a combo or another
				// input keeps its value.
				if(!boolEditMode && (tempControl1 != tempControl2) && (tempControl2.Tag.ToString() == "TextBox"))
				{
					tempControl2.Text = DataTableUtilities.GetLastColumnInPrimaryKeyNewIntValue(dataTableMaster,getMasterColumnValues().ToArray(),connectionDokument).ToString();
				}
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message.ToString());
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Fills the combo from its own query on the parent table. For a one-column key Sifra it
		/// reads "SELECT Sifra AS PrimaryKey, &lt;first column after the key&gt;, Sifra FROM
		/// &lt;parent&gt; ORDER BY &lt;that column&gt;". In edit mode it selects the stored key as
		/// joined text.
		/// </summary>
		private void SetParentTableData(DataColumn localDataColumn, DataTable myDataTable, MCComboBox comboBox1)
		{
			OleDbConnection localTempConnection1 = new OleDbConnection(opConnectionString);
			string tableNameParentTable = localDataColumn.ExtendedProperties["ParentTable"].ToString();

			string stringDefaultDataRowDisplayMemberField = DataTableUtilities.FirstColumnNameAfterPrimaryKey(tableNameParentTable,localTempConnection1);

			// Define what relation to use for combo box insert/select from relations
			DataRelation tempDataRelation1 = null;
			foreach (DataRelation tempDataRelation2 in dataSetDokument.Tables[tableNameParentTable].ChildRelations )
			{
				if(tempDataRelation2.ChildTable.TableName == myDataTable.TableName)
				{
					bool tempRelationFound = false;
					for(int counterCol = 0; counterCol < tempDataRelation2.ChildColumns.Length; counterCol++)
					{
						// Anouncement Beware: radi samo za jednu kolonu, ne radi za vise - u tom slucaju bi trebalo prosiriti
						if(tempDataRelation2.ChildColumns[0].ColumnName == localDataColumn.ColumnName) //ovdje uzimam prvu kolonu koja bi trebala biti ona ista koja i dolazi s UIInfoTable.TableChildRelations[counterChildRelations].ChildColumns.Length ovisno koliko ih ima, ali cisto zbog citljivosti neka ostane ispod
						{
							tempRelationFound = true;
						}
					}
					if(tempRelationFound)
					{
						tempDataRelation1 = tempDataRelation2;
					}
				}
			}

			// NOTE PRIMARY KEY SHOULD BE UNIQUE FOR EVERY RECORD - THAT IF WE TAKE PRIMARY KEY PLUS FIRST COLUMN NEXT TO THE PRIMARY KEY, RECORD SHOULD BE UNIQUE. THUS WE GOT DESCRIPTION OF RECORD CONCATENATED. WE WILL END UP WITH HAVING ACTUALY THE SAME VALUE IN MORE COMBO ITEMS.
			string selectStringForComboBOx = "SELECT ";
			string tempStringPrimaryKeyColumns = "";
			// The first key column starts the PrimaryKey expression and each further one is joined
			// with " + "; every key column is also selected on its own.
			for(int counterPrimaryKeyColumn = 0; counterPrimaryKeyColumn < tempDataRelation1.ParentColumns.Length; counterPrimaryKeyColumn++)
			{
				if(counterPrimaryKeyColumn == 0)
				{
					selectStringForComboBOx += tempDataRelation1.ParentColumns[counterPrimaryKeyColumn].ColumnName;
					tempStringPrimaryKeyColumns = tempStringPrimaryKeyColumns + tempDataRelation1.ParentColumns[counterPrimaryKeyColumn].ColumnName + ", ";
				}
				else
				{
					selectStringForComboBOx += " + " + tempDataRelation1.ParentColumns[counterPrimaryKeyColumn].ColumnName;
					tempStringPrimaryKeyColumns = tempStringPrimaryKeyColumns + tempDataRelation1.ParentColumns[counterPrimaryKeyColumn].ColumnName + ", ";
				}
			}
			// Removes the trailing ", " from the list of key columns.
			tempStringPrimaryKeyColumns = tempStringPrimaryKeyColumns.Remove(tempStringPrimaryKeyColumns.Length-2,2);
			selectStringForComboBOx += " AS PrimaryKey";
			selectStringForComboBOx += ", " + stringDefaultDataRowDisplayMemberField;
			selectStringForComboBOx += ", " + tempStringPrimaryKeyColumns;
			selectStringForComboBOx += " FROM " + tableNameParentTable;
            selectStringForComboBOx += " ORDER BY " + DataTableUtilities.FirstColumnNameAfterPrimaryKey(localDataColumn.ExtendedProperties["ParentTable"].ToString(), localTempConnection1);

			OleDbDataAdapter adapterAdapterSelectComboBox = new OleDbDataAdapter(selectStringForComboBOx,localTempConnection1);
			DataTable tableForComboBox = new DataTable();
			localTempConnection1.Open();
			adapterAdapterSelectComboBox.Fill(tableForComboBox);
			localTempConnection1.Close();
			comboBox1.DataSource = tableForComboBox;
			// Anouncement - Umjesto kolone 0 (PrimaryKey) koristim prvu nakon PrimaryKey.
			comboBox1.DisplayMember = dataSetDokument.Tables[localDataColumn.ExtendedProperties["ParentTable"].ToString()].Columns[dataSetDokument.Tables[localDataColumn.ExtendedProperties["ParentTable"].ToString()].PrimaryKey.Length].ColumnName.ToString();
			comboBox1.ValueMember = "PrimaryKey";


			if((dataRowMaster != null) && !(dataRowMaster.IsNull(localDataColumn.ColumnName)))
			{
				string stringToSelectForDataBindingOfComboBox = "";
				for(int counterChildColumns = 0; counterChildColumns < tempDataRelation1.ChildColumns.Length; counterChildColumns++)
				{
					switch(tempDataRelation1.ChildColumns[counterChildColumns].DataType.Name.ToString())
					{
						case "Char" :
                        case "String" :
							stringToSelectForDataBindingOfComboBox += dataRowMaster[tempDataRelation1.ChildColumns[counterChildColumns].ColumnName].ToString();
							break;
						default :
							stringToSelectForDataBindingOfComboBox += dataRowMaster[tempDataRelation1.ChildColumns[counterChildColumns].ColumnName].ToString();
							break;
					}
					comboBox1.SelectedValue = stringToSelectForDataBindingOfComboBox;
				}
			}

			// The connection is already closed after the fill; closing it again has no effect.
			localTempConnection1.Close();
		}
	}
}
