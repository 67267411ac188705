using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Data;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using SolraVik.Licensing;
using System.Windows.Forms;
using SolraVik.DBUtilities;
using SolraVik.Controls;
using System.Data.OleDb;

namespace SolraVik.Forms.DataForms
{
    /// <summary>
    /// Registers DorvoZa as this type's license provider, although the constructor checks the
    /// license of DataTableForm through LicenseManager.IsValid.
    /// </summary>
    [LicenseProvider( typeof( DorvoZa ) )]
    public class AddNewForm : System.Windows.Forms.Form
    {   
        /// <summary>
        /// Result of LicenseManager.IsValid for DataTableForm, taken once in the constructor. When
        /// it is false, the window title gets stringFreeEdition appended; nothing else in this
        /// class depends on it.
        /// </summary>
        private bool                    boolValidLicense;
        /// <summary>
        /// Suffix appended to the window title when boolValidLicense is false; it is used nowhere
        /// else.
        /// </summary>
        private String                  stringFreeEdition = " - DataForms.Net Free Edition (c) SolraVik www.vendor.example/net";
        private System.ComponentModel.Container components;
        /// <summary>
        /// Connection string for every OleDbConnection this form creates. Each database step opens
        /// and closes its own connection rather than sharing one.
        /// </summary>
        private string                  opConnectionString;
        /// <summary>
        /// The DataSet that owns the edited table, taken from paramTableMain.DataSet. Parent tables
        /// for the combos are looked up in it by name, and SaveData writes all of its tables. The
        /// main table must therefore belong to a DataSet that also holds each parent table its
        /// foreign keys name.
        /// </summary>
        private DataSet                 opDataSet;
        /// <summary>
        /// The table whose row is added or edited. getColumnValues, CheckValues, UpdateDB and
        /// UpdateDataSet all walk its columns by position, so its column order is the order of the
        /// value list.
        /// </summary>
        private System.Data.DataTable   dataTableMain;
        /// <summary>
        /// The row being edited, or null when adding. UpdateDataSet uses its primary key values to
        /// locate the row, and UpdateDB's WHERE clause uses them too. These are the values the form
        /// started with, not the ones the user typed.
        /// </summary>
        private DataRow                 opDataRow;
        /// <summary>
        /// True when opDataRow was supplied. It chooses between update and insert on Accept, and it
        /// suppresses new key generation and the key-control handlers.
        /// </summary>
        private bool                    boolEditMode;
        /// <summary>
        /// When true, Accept writes only into dataTableMain in memory. When false, Accept runs an
        /// UPDATE or INSERT command against the database at once.
        /// </summary>
        private bool                    boolDisconectedMode;
        /// <summary>
        /// When true, SaveData runs after Accept and after a parent row is deleted, pushing every
        /// pending change in opDataSet to the database.
        /// </summary>
        private bool                    boolAutoSaveToDatabase;
        //helper variables for correct SQL building when master table has primary key on multiple columns
        ArrayList arrayListMasterTablePrimaryKeyControls = new ArrayList();
        /// <summary>
        /// Columns that get a label and an editor, in table order. The constructor drops hidden
        /// extra-data columns, non-updatable lookup columns and the later columns of a multi-column
        /// foreign key. Both the grid layout and SetNewPrimaryKeyValue walk this list.
        /// </summary>
        ArrayList arrayListColumnsToShow = new ArrayList();
        private Button buttonConfig;
        /// <summary>
        /// Sizing frame around the control clicked last in config mode. Only one exists at a time,
        /// because each mouse-down removes the previous one.
        /// </summary>
        private RectTracker rectTracker;
        /// <summary>
        /// Optional table of per-column verification methods, found by a single key value of the
        /// form '[T].[C]' (table and column in brackets). CustomVerify invokes the method named in
        /// the matching row.
        /// </summary>
        private DataTable dataTableVerifyFunctions;
        /// <summary>
        /// Optional table of per-column custom methods, keyed like dataTableVerifyFunctions.
        /// ColumnCustomFunction passes the column's control to the method named in the matching
        /// row.
        /// </summary>
        private DataTable dataTableCustomFunctions;
        /// <summary>
        /// Config mode shows the Config button and the rect tracker. It also skips the calculated,
        /// expression, extra-data and custom-function wiring.
        /// </summary>
        private Boolean boolConfigMode;
        /// <summary>
        /// Rows of [table name, column name, method name, object[] of parameter column names]. Only
        /// rows whose first entry equals dataTableMain.TableName are used.
        /// </summary>
        private object[,] arrayCalculatedColumns;
        /// <summary>
        /// Rows of [table name, column name, unused here, object[] of parameter column names]. The
        /// formula itself is the Expression of the DataColumn named in the second entry.
        /// </summary>
        private object[,] arrayExpressionColumns;
        /// <summary>
        /// Assembly file, type name and static method name that SaveData invokes once per table
        /// with that table's added, deleted and modified rows and the open transaction. A null path
        /// turns post-processing off.
        /// </summary>
        private string  stringPostProcessingAssemblyPath;
        private string  stringPostProcessingAssemblyType;
        private string  stringPostProcessingAssemblyFunction;
        /// <summary>
        /// Makes SaveData use DataTableUtilities' primary-key based commands instead of an
        /// OleDbCommandBuilder. ConstructAddNewForm sets it to true, and no other method in this
        /// class assigns it.
        /// </summary>
        private bool    boolLastInWinsConcurrencyControl;
        private Button buttonAccept;
        private Button buttonCancel;
        /// <summary>
        /// Per-column settings supplied by the caller. They cover hidden columns with fixed values,
        /// visible columns with an enabled state or preset value, and value functions fed by other
        /// columns.
        /// </summary>
        private ArrayList arrayDataColumnsExtraData;

        /// <summary>
        /// Shortest form: the window is named after the table and both disconnected mode and
        /// auto-save are on. There is no extra data and no edited row, so the form is in add mode.
        /// The verify, custom, calculated and expression inputs are absent and config mode is off.
        /// </summary>
        public AddNewForm(  String paramConnectionString,
                            DataTable paramTableMain,
                            String paramPostProcessingAssemblyPath,
                            String paramPostProcessingAssemblyType,
                            String paramPostProcessingAssemblyFunction)
        {
            this.ConstructAddNewForm(    paramConnectionString,
                                        paramTableMain.TableName,
                                        paramTableMain,
                                        true,
                                        true,
                                        null,
                                        null,
                                        null,
                                        null,
                                        false,
                                        null,
                                        null,
                                        paramPostProcessingAssemblyPath,
                                        paramPostProcessingAssemblyType,
                                        paramPostProcessingAssemblyFunction);
        }

        /// <summary>
        /// Add mode where the caller chooses disconnected and auto-save behaviour and supplies
        /// per-column extra data; every other option stays off.
        /// </summary>
        public AddNewForm(  String paramConnectionString,
                            DataTable paramTableMain,
                            Boolean paramDisconectedMode,
                            Boolean paramAutoSaveToDatabase,
                            ArrayList paramDataColumnsExtraData,
                            String paramPostProcessingAssemblyPath,
                            String paramPostProcessingAssemblyType,
                            String paramPostProcessingAssemblyFunction)
        {
            this.ConstructAddNewForm(   paramConnectionString,
                                        paramTableMain.TableName,
                                        paramTableMain,
                                        paramDisconectedMode,
                                        paramAutoSaveToDatabase,
                                        paramDataColumnsExtraData,
                                        null,
                                        null,
                                        null,
                                        false,
                                        null,
                                        null,
                                        paramPostProcessingAssemblyPath,
                                        paramPostProcessingAssemblyType,
                                        paramPostProcessingAssemblyFunction);
        }

        /// <summary>
        /// Same as the previous overload, except that a non-null paramDataRow switches the form to
        /// edit mode and preloads the controls from that row.
        /// </summary>
        public AddNewForm(  String paramConnectionString,
                            DataTable paramTableMain,
                            Boolean paramDisconectedMode,
                            Boolean paramAutoSaveToDatabase,
                            ArrayList paramDataColumnsExtraData,
                            DataRow paramDataRow,
                            String paramPostProcessingAssemblyPath,
                            String paramPostProcessingAssemblyType,
                            String paramPostProcessingAssemblyFunction)
        {
            this.ConstructAddNewForm(   paramConnectionString,
                                        paramTableMain.TableName,
                                        paramTableMain,
                                        paramDisconectedMode,
                                        paramAutoSaveToDatabase,
                                        paramDataColumnsExtraData,
                                        paramDataRow,
                                        null,
                                        null,
                                        false,
                                        null,
                                        null,
                                        paramPostProcessingAssemblyPath,
                                        paramPostProcessingAssemblyType,
                                        paramPostProcessingAssemblyFunction);
        }

        /// <summary>
        /// Adds a verification table and the config-mode switch to the previous overload;
        /// calculated and expression columns stay off.
        /// </summary>
        public AddNewForm(  String paramConnectionString,
                            DataTable paramTableMain,
                            Boolean paramDisconectedMode,
                            Boolean paramAutoSaveToDatabase,
                            ArrayList paramDataColumnsExtraData,
                            DataRow paramDataRow,
                            System.Data.DataTable paramDataTableVerifyFunctions,
                            Boolean paramConfigMode,
                            String paramPostProcessingAssemblyPath,
                            String paramPostProcessingAssemblyType,
                            String paramPostProcessingAssemblyFunction)
        {
            this.ConstructAddNewForm(   paramConnectionString,
                                        paramTableMain.TableName,
                                        paramTableMain,
                                        paramDisconectedMode,
                                        paramAutoSaveToDatabase,
                                        paramDataColumnsExtraData,
                                        paramDataRow,
                                        paramDataTableVerifyFunctions,
                                        null,
                                        paramConfigMode,
                                        null,
                                        null,
                                        paramPostProcessingAssemblyPath,
                                        paramPostProcessingAssemblyType,
                                        paramPostProcessingAssemblyFunction);
        }

        /// <summary>
        /// Adds the calculated and expression column arrays. The form is still named after the
        /// table, and custom functions stay off.
        /// </summary>
        public AddNewForm(  String paramConnectionString,
                            DataTable paramTableMain,
                            Boolean paramDisconectedMode,
                            Boolean paramAutoSaveToDatabase,
                            ArrayList paramDataColumnsExtraData,
                            DataRow paramDataRow,
                            System.Data.DataTable paramDataTableVerifyFunctions,
                            Boolean paramConfigMode,
                            object[,] paramCalculatedColumns,
                            object[,] paramExpressionColumns,
                            String paramPostProcessingAssemblyPath,
                            String paramPostProcessingAssemblyType,
                            String paramPostProcessingAssemblyFunction)
        {
            this.ConstructAddNewForm(paramConnectionString,
                                        paramTableMain.TableName,
                                        paramTableMain,
                                        paramDisconectedMode,
                                        paramAutoSaveToDatabase,
                                        paramDataColumnsExtraData,
                                        paramDataRow,
                                        paramDataTableVerifyFunctions,
                                        null,
                                        paramConfigMode,
                                        paramCalculatedColumns,
                                        paramExpressionColumns,
                                        paramPostProcessingAssemblyPath,
                                        paramPostProcessingAssemblyType,
                                        paramPostProcessingAssemblyFunction);
        }

        /// <summary>
        /// Same as the previous overload, except that the form's Name comes from paramFormName
        /// instead of the table name.
        /// </summary>
        public AddNewForm(  String paramConnectionString,
                            String paramFormName, 
                            DataTable paramTableMain,
                            Boolean paramDisconectedMode,
                            Boolean paramAutoSaveToDatabase,
                            ArrayList paramDataColumnsExtraData,
                            DataRow paramDataRow,
                            System.Data.DataTable paramDataTableVerifyFunctions,
                            Boolean paramConfigMode,
                            object[,] paramCalculatedColumns,
                            object[,] paramExpressionColumns,
                            String paramPostProcessingAssemblyPath,
                            String paramPostProcessingAssemblyType,
                            String paramPostProcessingAssemblyFunction)
        {
            this.ConstructAddNewForm(   paramConnectionString,
                                        paramFormName,
                                        paramTableMain,
                                        paramDisconectedMode,
                                        paramAutoSaveToDatabase,
                                        paramDataColumnsExtraData,
                                        paramDataRow,
                                        paramDataTableVerifyFunctions,
                                        null,
                                        paramConfigMode,
                                        paramCalculatedColumns,
                                        paramExpressionColumns,
                                        paramPostProcessingAssemblyPath,
                                        paramPostProcessingAssemblyType,
                                        paramPostProcessingAssemblyFunction);
        }

        /// <summary>
        /// The only public overload that passes a custom function table on. The nested parent forms
        /// opened from the combo buttons are built through this overload's parameter list as well.
        /// </summary>
        public AddNewForm(  String paramConnectionString,
                            String paramFormName,
                            DataTable paramTableMain,
                            Boolean paramDisconectedMode,
                            Boolean paramAutoSaveToDatabase,
                            ArrayList paramDataColumnsExtraData,
                            DataRow paramDataRow,
                            System.Data.DataTable paramDataTableVerifyFunctions,
                            System.Data.DataTable paramDataTableCustomFunctions,
                            Boolean paramConfigMode,
                            object[,] paramCalculatedColumns,
                            object[,] paramExpressionColumns,
                            String paramPostProcessingAssemblyPath,
                            String paramPostProcessingAssemblyType,
                            String paramPostProcessingAssemblyFunction)
        {
            this.ConstructAddNewForm(paramConnectionString,
                                        paramFormName,
                                        paramTableMain,
                                        paramDisconectedMode,
                                        paramAutoSaveToDatabase,
                                        paramDataColumnsExtraData,
                                        paramDataRow,
                                        paramDataTableVerifyFunctions,
                                        paramDataTableCustomFunctions,
                                        paramConfigMode,
                                        paramCalculatedColumns,
                                        paramExpressionColumns,
                                        paramPostProcessingAssemblyPath,
                                        paramPostProcessingAssemblyType,
                                        paramPostProcessingAssemblyFunction);
        }
        
        /// <summary>
        /// Older call form: hidden columns and their values come as two parallel lists.
        /// </summary>
        public AddNewForm(  String paramConnectionString,
                            DataTable paramTableMain,
                            Boolean paramDisconectedMode,
                            ArrayList paramHideColumns,
                            ArrayList paramHideColumnsValues,
                            DataRow paramDataRow,
                            System.Data.DataTable paramDataTableVerifyFunctions,
                            Boolean paramConfigMode,
                            object[,] paramCalculatedColumns,
                            object[,] paramExpressionColumns)
            : this(paramConnectionString, paramTableMain, paramDisconectedMode, false,
                   HiddenColumnsExtraData(paramHideColumns, paramHideColumnsValues), paramDataRow,
                   paramDataTableVerifyFunctions, paramConfigMode, paramCalculatedColumns, paramExpressionColumns,
                   null, null, null)
        {
        }

        /// <summary>
        /// Older call form of the document screens; the DataSet is the table's own and the view is
        /// not needed.
        /// </summary>
        public AddNewForm(  String paramConnectionString,
                            DataSet paramDataSet,
                            DataTable paramTableMain,
                            DataTable paramTableView,
                            Boolean paramDisconectedMode,
                            ArrayList paramHideColumns,
                            ArrayList paramHideColumnsValues,
                            DataRow paramDataRow,
                            System.Data.DataTable paramDataTableVerifyFunctions,
                            Boolean paramConfigMode,
                            object[,] paramCalculatedColumns)
            : this(paramConnectionString, paramTableMain, paramDisconectedMode, paramHideColumns,
                   paramHideColumnsValues, paramDataRow, paramDataTableVerifyFunctions, paramConfigMode,
                   paramCalculatedColumns, null)
        {
        }

        /// <summary>
        /// Converts the older parallel lists into DataColumnExtraData entries marked invisible. A
        /// null column list yields null, meaning no extra data. The value list may be null or
        /// shorter, and the remaining entries then get no Value assigned. Example: columns [A, B]
        /// with values [5] give A = 5 and B with no value, both hidden. getColumnValues later
        /// substitutes the column's DefaultValue for a null Value.
        /// </summary>
        internal static ArrayList HiddenColumnsExtraData(ArrayList paramHideColumns, ArrayList paramHideColumnsValues)
        {
            if (paramHideColumns == null)
            {
                return null;
            }
            ArrayList arrayListExtraData = new ArrayList();
            for (int i = 0; i < paramHideColumns.Count; i++)
            {
                DataColumnExtraData dataColumnExtraData = new DataColumnExtraData();
                dataColumnExtraData.ColumnName = paramHideColumns[i].ToString();
                if (paramHideColumnsValues != null && i < paramHideColumnsValues.Count)
                {
                    dataColumnExtraData.Value = paramHideColumnsValues[i];
                }
                dataColumnExtraData.Visible = false;
                arrayListExtraData.Add(dataColumnExtraData);
            }
            return arrayListExtraData;
        }

        /// <summary>
        /// Shared body of every constructor. It creates the designer buttons, stores the options,
        /// decides which columns get editors, lays those editors out and fills them, then wires key
        /// generation, config mode and the column features. The order matters:
        /// SetNewPrimaryKeyValue, FormConfiguration and the Process methods search this.Controls by
        /// name, so every control must exist before they run.
        /// </summary>
        private void ConstructAddNewForm(   String paramConnectionString,
                                            String paramFormName,
                                            DataTable paramTableMain,
                                            Boolean paramDisconectedMode,
                                            Boolean paramAutoSaveToDatabase,
                                            ArrayList paramDataColumnsExtraData,
                                            DataRow paramDataRow,
                                            DataTable paramDataTableVerifyFunctions,
                                            DataTable paramDataTableCustomFunctions,
                                            Boolean paramConfigMode,
                                            object[,] paramCalculatedColumns,
                                            object[,] paramExpressionColumns,
                                            String paramPostProcessingAssemblyPath,
                                            String paramPostProcessingAssemblyType,
                                            String paramPostProcessingAssemblyFunction)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Replaces the designer's name. Overloads that take no form name pass the table name
            // here.
            this.Name = paramFormName;

            // Checks the license for DataTableForm, not for this type; only the window title
            // depends on the answer.
            boolValidLicense = System.ComponentModel.LicenseManager.IsValid(typeof(DataTableForm));
            // Overwrites the designer's button captions with resource strings.
            buttonAccept.Text = ResourceUtility.GetResourceString("strAccept");
            buttonCancel.Text = ResourceUtility.GetResourceString("strCancel");

            // Wait cursor for the whole build. It is reset at the end of this method, and most
            // catch blocks elsewhere also reset it.
            Cursor.Current  = Cursors.WaitCursor;
            opConnectionString = paramConnectionString;
            // Parent tables for the combos are resolved through this DataSet, so a table that
            // belongs to no DataSet fails at its first foreign key column.
            opDataSet = paramTableMain.DataSet;
            dataTableMain = paramTableMain;
            boolDisconectedMode = paramDisconectedMode;
            boolAutoSaveToDatabase = paramAutoSaveToDatabase;
            arrayDataColumnsExtraData = paramDataColumnsExtraData;
            dataTableVerifyFunctions = paramDataTableVerifyFunctions;
            dataTableCustomFunctions = paramDataTableCustomFunctions;
            boolConfigMode = paramConfigMode;
            arrayCalculatedColumns = paramCalculatedColumns;
            arrayExpressionColumns = paramExpressionColumns;
            stringPostProcessingAssemblyPath = paramPostProcessingAssemblyPath;
            stringPostProcessingAssemblyType = paramPostProcessingAssemblyType;
            stringPostProcessingAssemblyFunction = paramPostProcessingAssemblyFunction;
            // Makes SaveData use DataTableUtilities' primary-key commands for insert, update and
            // delete.
            boolLastInWinsConcurrencyControl = true;
            opDataRow = paramDataRow;
            
            // The form size follows the primary screen: 80% of its width and half its height. The
            // width becomes the basis of every cell width below, while the height is replaced once
            // the number of grid rows is known.
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Width = (int)(Screen.PrimaryScreen.Bounds.Width * 0.8);
            this.Height = Screen.PrimaryScreen.Bounds.Height / 2;

            ToolTip toolTip1 = new ToolTip();
            toolTip1.AutoPopDelay = 5000;
            toolTip1.InitialDelay = 1000;
            toolTip1.ReshowDelay = 500;
            // Force the ToolTip text to be displayed whether or not the form is active.
            toolTip1.ShowAlways = true;

            //add column that will be shown and leave ones that will not be shown
            foreach (DataColumn dataColumn in dataTableMain.Columns)
            {
                // Each column is added first and removed again if any rule below excludes it.
                // ArrayList.Remove ignores an item that is already gone, so several rules may hit
                // the same column safely.
                arrayListColumnsToShow.Add(dataColumn);
                if (arrayDataColumnsExtraData != null)
                {
                    foreach (DataColumnExtraData dataColumnExtraData in arrayDataColumnsExtraData)
                    {
                        // Hidden extra-data columns get no control. Their values come from the
                        // extra data in getColumnValues and InsertDB.
                        if (dataColumn.ColumnName == dataColumnExtraData.ColumnName
                            & dataColumnExtraData.Visible == false)
                        {
                            arrayListColumnsToShow.Remove(dataColumn);
                        }
                    }
                }
                //if can'n update column and is foreign key and have expression ==> not show
                if (dataColumn.ExtendedProperties.Contains("LookUp"))
                {
                    // A lookup column with no expression is shown only when it carries an
                    // Updatable property whose text is not 'False'. Without that property, the
                    // column is dropped.
                    if (dataColumn.ExtendedProperties["LookUp"].ToString() == true.ToString()
                        && dataColumn.Expression == "")
                    {
                        if (dataColumn.ExtendedProperties.Contains("Updatable"))
                        {
                            if (dataColumn.ExtendedProperties["Updatable"].ToString() == false.ToString())
                            {
                                arrayListColumnsToShow.Remove(dataColumn);
                            }
                        }
                        else
                        {
                            arrayListColumnsToShow.Remove(dataColumn);
                        }
                    }
                }

                //show foreign keys only once if we have multiple column foreign key
                foreach (DataColumn dataColumnForeignKeyLoop in dataTableMain.Columns)
                {
                    // For a foreign key spread over several columns, only the first column gets an
                    // editor: any column that shares its RelationName with an earlier column is
                    // removed. Example: columns at ordinals 2 and 3 with the same RelationName
                    // keep only ordinal 2.
                    if (   dataColumnForeignKeyLoop.Ordinal < dataColumn.Ordinal
                        && dataColumnForeignKeyLoop.ExtendedProperties.Contains("RelationName")
                        && dataColumn.ExtendedProperties.Contains("RelationName")
                        && dataColumnForeignKeyLoop.ExtendedProperties["RelationName"].ToString() == dataColumn.ExtendedProperties["RelationName"].ToString()
                        )
                    {
                        arrayListColumnsToShow.Remove(dataColumn);
                    }
                }
            }
            // intYLoopPosition serves as the horizontal (X) coordinate of each cell and
            // intXLoopPosition as the vertical one. intBeginForeachPosition counts the cells
            // placed so far.
            int intBeginForeachPosition = 0;
            int intYLoopPosition = 0;
            int intXLoopPosition = 0;
            int intNumberOfColumn = 0;
            // Cells per grid row: one per ten shown columns, but at least two. Example: 35 columns
            // give 3 per row, while 12 columns give 1, which is raised to 2.
            int intMaxNumberOfColumnsInARow = arrayListColumnsToShow.Count / 10;
            if (intMaxNumberOfColumnsInARow < 2 ) { intMaxNumberOfColumnsInARow = 2; }

            //if we are in view record mode
            if (opDataRow != null)
            {
                // A supplied row means edit mode. The title is a resource string followed by the
                // quoted table name.
                boolEditMode = true;
                this.Text = ResourceUtility.GetResourceString("strEditText") + ": '" + paramTableMain.TableName + "'";
            }
            else
            {
                boolEditMode = false;
                this.Text = ResourceUtility.GetResourceString("strAddText") + ": '" + paramTableMain.TableName + "'";
            }

            if (!boolValidLicense)
            {
                this.Text = this.Text + stringFreeEdition;
            }

            //loop through columns
            foreach (DataColumn dataColumn in arrayListColumnsToShow)
            {
                {
                    //modify coordinates
                    decimal modDecimal = decimal.Remainder(intBeginForeachPosition, intMaxNumberOfColumnsInARow);
                    // Position of this cell within its row: the remainder of the cell count
                    // divided by the cells per row, converted to an int through its text.
                    intNumberOfColumn = Int32.Parse(modDecimal.ToString());

                    // Cell 0 of a row starts at x = 5. The first row sits at y = 12 and each later
                    // row 48 pixels lower, while the other cells step right by a full cell width.
                    // Example with a 1600-pixel form and 2 cells per row: cells at (5,12),
                    // (805,12), (5,60), (805,60).
                    switch (intNumberOfColumn)
                    {
                        case 0:
                            intYLoopPosition = 5;
                            if (intBeginForeachPosition == 0)
                            {
                                intXLoopPosition = 12;
                            }
                            else
                            {
                                intXLoopPosition += 48;
                            }

                            break;
                        default:
                            intYLoopPosition += this.Width / intMaxNumberOfColumnsInARow;
                            break;
                    }
                    intBeginForeachPosition++;

                    //make label
                    Label label = new Label();
                    // Label and editor share the cell: the label takes the top 20 pixels and the
                    // editor sits 20 pixels below it, each 15 pixels narrower than the cell.
                    label.Width = this.Width / intMaxNumberOfColumnsInARow - 15;
                    label.Height = 20;
                    label.Location = new Point(intYLoopPosition, intXLoopPosition);
                    label.Text = dataColumn.ColumnName.ToString();
                    label.Name = "label" + dataColumn.ColumnName.ToString();
                    label.Tag = "Label";
                    // Every shown column must carry a PrimaryKey extended property, because its
                    // text is read without a presence check. Key columns get a tinted label with a
                    // suffix.
                    if (dataColumn.ExtendedProperties["PrimaryKey"].ToString() == true.ToString())
                    {
                        label.BackColor = Color.LightSteelBlue;
                        label.Text = label.Text + " (PrimaryKey)";
                    }
                    // The label is added before its editor. After the three designer buttons,
                    // this.Controls therefore holds label then editor for each column.
                    this.Controls.Add(label);

                    //switch base on data type
                    switch (dataColumn.DataType.Name.ToString())
                    {
                        case "Boolean":
                            {
                                // A check box shows the column name as its own text, so the
                                // separate label is hidden below.
                                MCCheckBox checkBox1 = new MCCheckBox();
                                checkBox1.Width = (this.Width / intMaxNumberOfColumnsInARow) - 15;
                                checkBox1.Location = new System.Drawing.Point(intYLoopPosition, intXLoopPosition + 20);
                                checkBox1.Text = dataColumn.ColumnName.ToString();
                                checkBox1.Name = dataColumn.ColumnName.ToString();
                                checkBox1.Tag = "CheckBox";
                                this.Controls.Add(checkBox1);
                                if (dataColumn.ExtendedProperties["PrimaryKey"].ToString() == true.ToString())
                                {
                                    // The editor just added is the last item in this.Controls, so
                                    // key editors are remembered in creation order.
                                    arrayListMasterTablePrimaryKeyControls.Add(this.Controls[this.Controls.Count - 1]);
                                }
                                foreach (Control itemControl in this.Controls)
                                {
                                    if (itemControl.Name == "label" + dataColumn.ColumnName.ToString())
                                    {
                                        itemControl.Visible = false;
                                    }
                                }
                                if (opDataRow != null)
                                {
                                    // Compares the stored value's text with 'True', ignoring case.
                                    // DBNull and any other text leave the box unchecked.
                                    if (opDataRow[dataColumn.ColumnName].ToString().ToUpper() == "True".ToUpper())
                                    {
                                        checkBox1.Checked = true;
                                    }
                                    else
                                    {
                                        checkBox1.Checked = false;
                                    }
                                }
                            }
                            break;
                        case "DateTime":
                            MCDateTimePicker dateTimePicker = new MCDateTimePicker();
                            // Nullable columns get a check box on the picker. Unchecked means
                            // null, which getColumnValues turns into DBNull and InsertDB into a
                            // null literal.
                            dateTimePicker.ShowCheckBox = dataColumn.AllowDBNull;
                            dateTimePicker.Format = DateTimePickerFormat.Custom;
                            // Shows the current culture's long date and long time patterns, so
                            // both parts of the value can be edited.
                            dateTimePicker.CustomFormat = DateTimeFormatInfo.CurrentInfo.LongDatePattern + " - " + DateTimeFormatInfo.CurrentInfo.LongTimePattern;
                            if (dateTimePicker.ShowCheckBox.ToString() == true.ToString())
                            {
                                dateTimePicker.Checked = false;
                            }
                            // New rows default to today's date at midnight.
                            dateTimePicker.Value = DateTime.Today;
                            dateTimePicker.Width = (this.Width / intMaxNumberOfColumnsInARow) - 15;
                            dateTimePicker.Location = new System.Drawing.Point(intYLoopPosition, intXLoopPosition + 20);
                            dateTimePicker.Name = dataColumn.ColumnName.ToString();
                            dateTimePicker.Tag = "DateTimePicker";
                            this.Controls.Add(dateTimePicker);
                            if (dataColumn.ExtendedProperties["PrimaryKey"].ToString() == true.ToString())
                            {
                                arrayListMasterTablePrimaryKeyControls.Add(this.Controls[this.Controls.Count - 1]);
                            }
                            if (opDataRow != null)
                            {
                                {
                                    // An empty stored value leaves a nullable picker unchecked.
                                    // Any other value is parsed with the current culture and
                                    // checks the box.
                                    if (opDataRow[dataColumn.ColumnName].ToString() == "")
                                    {
                                        if (dateTimePicker.ShowCheckBox.ToString() == true.ToString())
                                        {
                                            dateTimePicker.Checked = false;
                                        }
                                    }
                                    else
                                    {
                                        dateTimePicker.Text = opDataRow[dataColumn.ColumnName].ToString();
                                        dateTimePicker.Value = DateTime.Parse(opDataRow[dataColumn.ColumnName].ToString());
                                        if (dateTimePicker.ShowCheckBox.ToString() == true.ToString())
                                        {
                                            dateTimePicker.Checked = true;
                                        }
                                    }
                                }
                            }
                            break;
                        // All scalar types share one path: a combo when the column is a foreign
                        // key, otherwise a text box. These columns must also carry a ForeignKey
                        // extended property.
                        case "Byte":
                        case "Char":
                        case "Decimal":
                        case "Double":
                        case "Int16":
                        case "Int32":
                        case "Int64":
                        case "SByte":
                        case "Single":
                        case "String":
                        case "TimeSpan":
                        case "UInt16":
                        case "UInt32":
                        case "UInt64":
                        {
                                //if column is dropdown list
                                if (dataColumn.ExtendedProperties["ForeignKey"].ToString() == true.ToString())
                                {
                                    
                                    // The combo lists every column of the parent table named by
                                    // the column's ParentTable property, and that table must exist
                                    // in opDataSet.
                                    MCMultiColumnComboBox comboBox = new MCMultiColumnComboBox();

                                    //take all columns from master table
                                    foreach (DataColumn parentTableItemDataColumn in opDataSet.Tables[dataColumn.ExtendedProperties["ParentTable"].ToString()].Columns)
                                    {
                                        //add column on combo box
                                        comboBox.Columns.Add(new MCMultiColumnComboBox.Column(parentTableItemDataColumn.ColumnName.ToString(), parentTableItemDataColumn.ColumnName.ToString()));
                                    }

                                    comboBox.ShowColumns = true;
                                    comboBox.ShowColumnHeader = true;
                                    // The combo is 75 pixels narrower than a normal editor,
                                    // leaving room for the 20-pixel buttons on its line. The label
                                    // is narrowed to match so the two buttons on the label line do
                                    // not cover it.
                                    comboBox.Width = (this.Width / intMaxNumberOfColumnsInARow) - 75;
                                    label.Width = comboBox.Width;
                                    comboBox.Location = new System.Drawing.Point(intYLoopPosition, intXLoopPosition + 20);
                                    comboBox.Name = dataColumn.ColumnName.ToString();
                                    comboBox.Tag = "ComboBox";
                                    this.Controls.Add(comboBox);
                                    if (dataColumn.ExtendedProperties["PrimaryKey"].ToString() == true.ToString())
                                    {
                                        arrayListMasterTablePrimaryKeyControls.Add(this.Controls[this.Controls.Count - 1]);
                                    }

                                    //make parent buttons
                                    Point thisPoint = comboBox.Location;
                                    // The buttons sit right of the combo. Add is at +0, edit at
                                    // +20 and delete at +40 on the editor line; search is at +40
                                    // and the hidden info button at +20 on the label line.
                                    // Example: a combo at x = 5 that is 725 wide puts add at 730,
                                    // edit at 750 and delete at 770.
                                    CreateAddParentButton(new Point(thisPoint.X + comboBox.Width, intXLoopPosition + 20), comboBox, dataColumn.ExtendedProperties["ParentTable"].ToString(), toolTip1);
                                    thisPoint = comboBox.Location;
                                    CreateEditParentButton(new Point(thisPoint.X + comboBox.Width + 20, intXLoopPosition + 20), comboBox, dataColumn.ExtendedProperties["ParentTable"].ToString(), toolTip1);
                                    thisPoint = comboBox.Location;
                                    CreateDeleteParentButton(new Point(thisPoint.X + comboBox.Width + 40, intXLoopPosition + 20), comboBox, dataColumn.ExtendedProperties["ParentTable"].ToString(), toolTip1);
                                    thisPoint = comboBox.Location;
                                    CreateSearchParentButton(new Point(thisPoint.X + comboBox.Width + 40, intXLoopPosition), comboBox, dataColumn.ExtendedProperties["ParentTable"].ToString(), toolTip1);
                                    thisPoint = comboBox.Location;
                                    CreateInfoParentButton(new Point(thisPoint.X + comboBox.Width + 20, intXLoopPosition), comboBox, dataColumn.ExtendedProperties["ParentTable"].ToString(), toolTip1);
                                    //set title for combobox and his value
                                    SetParentTableData(dataColumn, dataTableMain, comboBox);
                                }
                                else
                                {
                                    //if is not drop down but single text box
                                    MCTextBox textBox = new MCTextBox();
                                    // Numeric types get a numeric text box that starts at '0'.
                                    // SByte, Char, String and TimeSpan columns stay plain text.
                                    if (IsNumericType(dataColumn.DataType))
                                    {
                                        textBox.Numeric = true;
                                        textBox.Text = decimal.Parse("0").ToString();
                                    }
                                    // MaxLength is -1 for columns without a limit, so only bounded
                                    // string columns longer than 100 become multi-line.
                                    if (dataColumn.MaxLength > 100)
                                    {
                                        textBox.Multiline = true;
                                        textBox.ScrollBars = ScrollBars.Both;
                                    }

                                    textBox.Width = (this.Width / intMaxNumberOfColumnsInARow) - 15;
                                    textBox.Location = new System.Drawing.Point(intYLoopPosition, intXLoopPosition + 20);
                                    textBox.Name = dataColumn.ColumnName.ToString();
                                    textBox.Tag = "TextBox";
                                    this.Controls.Add(textBox);
                                    if (dataColumn.ExtendedProperties["PrimaryKey"].ToString() == true.ToString())
                                    {
                                        arrayListMasterTablePrimaryKeyControls.Add(this.Controls[this.Controls.Count - 1]);
                                    }
                                    //push to textbox value becase we are in view mode
                                    if (opDataRow != null)
                                    {
                                        // A null value leaves the text box as it was created,
                                        // which is '0' for numeric columns.
                                        if (opDataRow.IsNull(dataColumn.ColumnName) == false)
                                        {
                                            if (dataColumn.DataType.Equals(typeof(decimal)))
                                            {
                                                // Decimals are shown with at least two and at most
                                                // ten decimal places: 12.5 becomes '12.50' and 0.123
                                                // stays '0.123'. The value is first parsed from its
                                                // text in the current culture.
                                                textBox.Text = decimal.Parse(opDataRow[dataColumn.ColumnName].ToString()).ToString("0.00########");
                                            }
                                            else
                                            {
                                                textBox.Text = opDataRow[dataColumn.ColumnName].ToString();
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                        default:
                            {
                                // Any other column type, for example Byte[] or Guid, aborts
                                // construction with this exception.
                                throw(new ApplicationException(ResourceUtility.GetResourceString("strType") + 
                                        " '" + dataColumn.DataType.Name.ToString() + "' " + ResourceUtility.GetResourceString("strIsNotSupported")));
                            }
                    }                   
                    
                    
                }
            }

            // Only new rows get a generated key. In edit mode, the key controls keep the edited
            // row's values.
            if (!boolEditMode)
            {
                SetNewPrimaryKeyValue();
            }
            // Height grows with the number of grid rows: 50 pixels per row plus 100. Example: 12
            // shown columns at 2 per row give 6 rows and a height of 400; with 13 columns, integer
            // division still gives 6.
            this.Height = (arrayListColumnsToShow.Count / intMaxNumberOfColumnsInARow) * 50 + 100;
            // Accept sits 10 pixels from the right edge and Cancel 10 pixels left of Accept, both
            // 35 pixels above the bottom edge.
            buttonAccept.Location = new Point(this.Width - buttonAccept.Width -10, this.Height - buttonAccept.Height - 35);
            buttonCancel.Location = new Point(this.Width - buttonAccept.Width - 10 - buttonCancel.Width - 10, this.Height - buttonCancel.Height - 35);
            // Index 3 is the first control added after the three designer buttons, which is the
            // label of the first shown column. At least one column must therefore be shown.
            this.Controls[3].Focus();
            // Puts Accept and Cancel after every generated control in the tab order.
            buttonAccept.TabIndex = this.Controls.Count;
            buttonCancel.TabIndex = this.Controls.Count + 1;

            if (!boolEditMode)
            {
                // In add mode, each key editor re-runs key generation whenever its text changes or
                // it loses focus. Combos also react to a new selection.
                for (int i = 0; i < arrayListMasterTablePrimaryKeyControls.Count; i++)
                {
                    Control itemControl = (Control)arrayListMasterTablePrimaryKeyControls[i];
                    itemControl.Leave += new EventHandler(controlPrimaryKey_Leave);
                    itemControl.TextChanged += new EventHandler(controlPrimaryKey_Leave);
                    if (itemControl.GetType() == typeof(MCMultiColumnComboBox))
                    {
                        MCMultiColumnComboBox _itemControl = (MCMultiColumnComboBox)itemControl;
                        _itemControl.SelectedIndexChanged += new EventHandler(controlPrimaryKey_Leave);
                    }
                }
            }

            // Runs after every column control exists, so FormConfigurator.LoadFormConfiguration
            // receives the form with its full set of controls.
            FormConfiguration();

            // Config mode makes the window resizable and shows the Config button. Every other
            // control can then be picked up into a RectTracker with a mouse-down.
            if (paramConfigMode)
            {
                this.FormBorderStyle = FormBorderStyle.Sizable;
                buttonConfig.Visible = true;
                foreach (Control itemControl in this.Controls)
                {
                    if (itemControl.Name != buttonConfig.Name)
                    {
                        itemControl.MouseDown += new MouseEventHandler(control_RectTracker_MouseDown);
                    }
                }
                this.rectTracker = new RectTracker();
            }

            // The calculated, expression, extra-data and custom-function features are wired only
            // outside config mode, and each only when its data was supplied.
            if (!boolConfigMode)
            {
                if (arrayCalculatedColumns != null)
                {
                    ProcessCalculatedColumns();
                }
                if (arrayExpressionColumns != null)
                {
                    ProcessExpressionColumns();
                }
                if (arrayDataColumnsExtraData != null)
                {
                    ProcessColumnsExtraData();
                }
                if (dataTableCustomFunctions != null)
                {
                    ProcessColumnsCustomFunctions();
                }
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Decides whether a text box is numeric. Char, SByte, String and TimeSpan are not listed,
        /// so they count as non-numeric.
        /// </summary>
        private bool IsNumericType(Type typeToCheck)
        {
            switch (typeToCheck.Name.ToString())
            {
                case "Byte":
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
        /// Sets the control's text to a parent table's name. It checks each relation of opDataSet
        /// whose parent is not the main table, and matches when a child column has this column's
        /// name; both comparisons ignore case. When several relations match, the last one in the
        /// collection wins.
        /// </summary>
        private void SetDataSourceForeignKey(Control localControl, DataColumn localDataColumn)
        {
            foreach( DataRelation itemDataRelation in this.opDataSet.Relations)
            {
                if (itemDataRelation.ParentTable.TableName.ToString().ToUpper() != dataTableMain.TableName.ToUpper())
                {
                    foreach (DataColumn itemDataColumn in itemDataRelation.ChildColumns)
                    {
                        if (localDataColumn.ColumnName.ToString().ToUpper() == itemDataColumn.ColumnName.ToString().ToUpper())
                        {
                            localControl.Text = itemDataRelation.ParentTable.TableName.ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on explicit disposal, then lets the base form
            // dispose its controls.
            if( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonAccept = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonConfig = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonAccept
            // 
            this.buttonAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAccept.Location = new System.Drawing.Point(318, 216);
            this.buttonAccept.Name = "buttonAccept";
            this.buttonAccept.Size = new System.Drawing.Size(80, 32);
            this.buttonAccept.TabIndex = 0;
            this.buttonAccept.Tag = "OK";
            this.buttonAccept.Text = "&Prihvati";
            this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(222, 216);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 32);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Tag = "OK";
            this.buttonCancel.Text = "&Odustani";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonConfig
            // 
            this.buttonConfig.Location = new System.Drawing.Point(12, 12);
            this.buttonConfig.Name = "buttonConfig";
            this.buttonConfig.Size = new System.Drawing.Size(56, 24);
            this.buttonConfig.TabIndex = 2;
            this.buttonConfig.Tag = "Config";
            this.buttonConfig.Text = "Config";
            this.buttonConfig.Visible = false;
            this.buttonConfig.Click += new System.EventHandler(this.buttonConfig_Click);
            // 
            // AddNewForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(418, 266);
            this.Controls.Add(this.buttonConfig);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonAccept);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddNewForm";
            this.ShowInTaskbar = false;
            this.Text = "AddNewForm";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Opens a nested add form for the parent table, then rebinds the combo to a fresh copy of
        /// that table. The list gains the new row only when the nested form added it to the
        /// in-memory parent table, as InsertDataSet does in disconnected mode; a row inserted
        /// straight into the database by InsertDB is not reloaded here.
        /// </summary>
        private void buttonAddParentRecord_Click(object sender, EventArgs e)
        {
            try
            {
                Button senderButton = (Button)sender;
                object[] parameteres = (object[])senderButton.Tag;
                MCMultiColumnComboBox mainComboBox = (MCMultiColumnComboBox)parameteres[1];
                DataColumn mainDataColumn = dataTableMain.Columns[mainComboBox.Name];
                DataTable parentTable = opDataSet.Tables[parameteres[0].ToString()];
                int selectedIndex = mainComboBox.SelectedIndex;
                int itemCountBeforeAdd = mainComboBox.Items.Count;
                //if all is ok add new row
                OleDbConnection dbConnection = new OleDbConnection(opConnectionString);
                // Passes the parent table and a new, unopened connection to
                // DataTableUtilities.SetLookUpExtendedPropertyForTableView before the nested form
                // reads that table's extended properties.
                DataTableUtilities.SetLookUpExtendedPropertyForTableView(parentTable, dbConnection);

                // The nested form gets no extra data, no row (so it opens in add mode) and no
                // expression columns. It does inherit this form's modes and its verify, custom and
                // calculated settings.
                AddNewForm newRecordForm = new AddNewForm(opConnectionString, 
                                                        parentTable.TableName, 
                                                        parentTable, 
                                                        boolDisconectedMode, 
                                                        boolAutoSaveToDatabase, 
                                                        null, 
                                                        null, 
                                                        dataTableVerifyFunctions,
                                                        dataTableCustomFunctions,
                                                        boolConfigMode, 
                                                        arrayCalculatedColumns,
                                                        null,
                                                        stringPostProcessingAssemblyPath,
                                                        stringPostProcessingAssemblyType,
                                                        stringPostProcessingAssemblyFunction);
                newRecordForm.ShowDialog();
                mainComboBox.DataSource = CreateDropDownParentTable(opDataSet.Tables[parentTable.TableName]);
                // If the list grew, the new row is assumed to be the last item and is selected.
                // Otherwise the previous selection index is restored.
                if (mainComboBox.Items.Count > itemCountBeforeAdd)
                {
                    mainComboBox.SelectedIndex = mainComboBox.Items.Count - 1;
                }
                else
                {
                    mainComboBox.SelectedIndex = selectedIndex;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Finds the real parent row behind the combo's selected item and opens it in a nested edit
        /// form. Afterwards it rebinds the combo to a new copy and restores the previous index.
        /// </summary>
        private void buttonEditParentRecord_Click(object sender, EventArgs e)
        {
            try
            {
                Button senderButton = (Button)sender;
                object[] parameteres = (object[])senderButton.Tag;
                MCMultiColumnComboBox mainComboBox = (MCMultiColumnComboBox)parameteres[1];
                DataColumn mainDataColumn = dataTableMain.Columns[mainComboBox.Name];
                DataTable parentTable = opDataSet.Tables[parameteres[0].ToString()];
                int selectedIndex = mainComboBox.SelectedIndex;
                DataRowView mainDataRowView = (DataRowView)mainComboBox.SelectedItem;
                {
                    //if unique primary key on parent
                    ArrayList selectedRows = new ArrayList(parentTable.PrimaryKey.Length);
                    foreach( DataColumn itemDataColumn in parentTable.PrimaryKey)
                    {
                        // The selected item is a row of the combo's copy, so its key values are
                        // read as text and used to find the matching row in the real parent table.
                        // With nothing selected, SelectedItem is null; the read throws and the
                        // catch block shows the error.
                        selectedRows.Add(mainDataRowView[itemDataColumn.ColumnName].ToString());
                    }
                    object[] primaryKeyValues = selectedRows.ToArray();
                    DataRow childDataRow = parentTable.Rows.Find(primaryKeyValues);


                    //if all is ok open  parent form
                    OleDbConnection dbConnection = new OleDbConnection(opConnectionString);
                    DataTableUtilities.SetLookUpExtendedPropertyForTableView(parentTable, dbConnection);

                    AddNewForm editRecordForm = new AddNewForm(opConnectionString, 
                                                                 parentTable.TableName, 
                                                                 parentTable, 
                                                                 boolDisconectedMode, 
                                                                 boolAutoSaveToDatabase,
                                                                 null,
                                                                 childDataRow, 
                                                                 dataTableVerifyFunctions,
                                                                 dataTableCustomFunctions,
                                                                 boolConfigMode, 
                                                                 arrayCalculatedColumns,
                                                                 null,
                                                                 stringPostProcessingAssemblyPath,
                                                                 stringPostProcessingAssemblyType,
                                                                 stringPostProcessingAssemblyFunction);
                    editRecordForm.ShowDialog();
                    mainComboBox.DataSource = CreateDropDownParentTable(opDataSet.Tables[parentTable.TableName]);
                    mainComboBox.SelectedIndex = selectedIndex;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Asks for confirmation with No as the default, then deletes the selected parent row in
        /// two places: the combo's copy and the real parent table. Only the real table belongs to
        /// opDataSet, and SaveData writes that deletion to the database when auto-save is on.
        /// </summary>
        private void buttonDeleteParentRecord_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show(ResourceUtility.GetResourceString("strDoYouWantToDeleteSelectedRow"), ResourceUtility.GetResourceString("strDeletion"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)
                            != DialogResult.Yes)
                {
                    return;
                }
                Button senderButton = (Button)sender;
                object[] parameteres = (object[])senderButton.Tag;
                MCMultiColumnComboBox mainComboBox = (MCMultiColumnComboBox)parameteres[1];
                DataColumn mainDataColumn = dataTableMain.Columns[mainComboBox.Name];
                DataTable parentTable = opDataSet.Tables[parameteres[0].ToString()];
                DataRowView mainDataRowView = (DataRowView)mainComboBox.SelectedItem;

                {
                    //if unique primary key on parent
                    ArrayList selectedRows = new ArrayList(parentTable.PrimaryKey.Length);
                    foreach (DataColumn itemDataColumn in parentTable.PrimaryKey)
                    {
                        selectedRows.Add(mainDataRowView[itemDataColumn.ColumnName].ToString());
                    }
                    object[] primaryKeyValues = selectedRows.ToArray();
                    DataRow childDataRow = parentTable.Rows.Find(primaryKeyValues);


                    //delete parent and self, if not autosaving we can easily fix this table leter
                    
                    mainDataRowView.Delete();
                    childDataRow.Delete();
                    if (boolAutoSaveToDatabase)
                    {
                        SaveData();
                    }
                    // Rebinds to a new copy of the parent table, whose default view leaves out the
                    // deleted row.
                    mainComboBox.DataSource = CreateDropDownParentTable(opDataSet.Tables[parentTable.TableName]);

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Opens a browse dialog on the parent table at half the screen size. On OK, it selects the
        /// combo item whose key text equals the chosen row's key values joined without separators,
        /// the same form the combo's PrimaryKey column uses. Example: key values 12 and 3 give
        /// '123'.
        /// </summary>
        private void buttonSearchParentRecord_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Button senderButton = (Button)sender;
                object[] parameteres = (object[])senderButton.Tag;
                MCMultiColumnComboBox mainComboBox = (MCMultiColumnComboBox)parameteres[1];
                DataColumn mainDataColumn = dataTableMain.Columns[mainComboBox.Name];
                DataTable parentTable = opDataSet.Tables[parameteres[0].ToString()];

                DataTableForm dialogBrowseForm = new DataTableForm("",
                                                                opConnectionString,
                                                                parentTable.TableName,
                                                                boolDisconectedMode,
                                                                boolAutoSaveToDatabase,
                                                                true,
                                                                null,
                                                                null,
                                                                null,
                                                                null,
                                                                boolConfigMode,
                                                                true,
                                                                8,
                                                                true);
                dialogBrowseForm.Width = Screen.PrimaryScreen.Bounds.Width / 2;
                dialogBrowseForm.Height = Screen.PrimaryScreen.Bounds.Height / 2;
                dialogBrowseForm.StartPosition = FormStartPosition.CenterScreen;

                // The cursor is reset before the modal dialog opens, so the dialog is shown with
                // the normal cursor.
                Cursor.Current = Cursors.Default;
                if (dialogBrowseForm.ShowDialog() == DialogResult.OK)
                {
                    DataRow selectedRow = dialogBrowseForm.DialogResultSelectedDataRow;

                    String valueString = "";
                    foreach (DataColumn parentColumn in selectedRow.Table.PrimaryKey)
                    {
                        valueString = valueString + selectedRow[parentColumn.ColumnName].ToString();
                    }
                    mainComboBox.SelectedValue = valueString;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Validates the input, writes the row according to the edit/add and connected/disconnected
        /// modes, and closes the form. When validation fails, the form shows a message and stays
        /// open. The auto-save step after the branch runs whether or not the row was written.
        /// </summary>
        private void buttonAccept_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Edit mode updates the existing row and add mode inserts a new one. Disconnected
                // mode changes only dataTableMain; connected mode sends a command straight to the
                // database and leaves dataTableMain as it was.
                if (boolEditMode)
                {
                    if (CheckValues())
                    {
                        if (!boolDisconectedMode)
                        {
                            this.UpdateDB();
                        }
                        else
                        {
                            this.UpdateDataSet();
                        }
                        this.Close();
                    }
                    else
                    {
                        MessageBox.Show(ResourceUtility.GetResourceString("strErrorValidatingInputData"));
                    }
                }
                else
                {
                    if (CheckValues())
                    {
                        if (!boolDisconectedMode)
                        {
                            this.InsertDB();
                        }
                        else
                        {
                            this.InsertDataSet();
                        }
                        this.Close();
                    }
                    else
                    {
                        MessageBox.Show(ResourceUtility.GetResourceString("strErrorValidatingInputData"));
                    }
                }
                
                if (boolAutoSaveToDatabase)
                {
                    SaveData();
                }

                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Checks each editable column's value as read back from the controls: type parse, maximum
        /// length, required value and the optional verify method. It stops at the first failure
        /// with a message and focus on that column's control. It returns true only when every
        /// column passes, and any unexpected exception also gives false.
        /// </summary>
        private Boolean CheckValues()
        {
            Boolean boolReturnValue;
            try
            {
                ArrayList columnValues = new ArrayList();
                // Reads values in view mode when the table has lookup columns, so each combo also
                // contributes its display text after its key values.
                if (DataTableUtilities.CheckIfDataTableHaveLookUpColumns(dataTableMain)) { columnValues = this.getColumnValues(true); }
                else { columnValues = this.getColumnValues(false); }
                // i is the position in columnValues. It advances once per table column, including
                // the lookup and expression columns skipped below, so each check reads the entry
                // at its column's ordinal.
                int i = 0;

                //check data types
                foreach (DataColumn itemDataColumn in dataTableMain.Columns)
                {
                    // Every column must carry a LookUp extended property. Lookup columns and
                    // expression columns are not checked.
                    if (itemDataColumn.ExtendedProperties["LookUp"].ToString() == false.ToString() & itemDataColumn.Expression == "")
                    {
                        switch (itemDataColumn.DataType.Name.ToString())
                        {
                            // Byte.Parse rejects values outside 0 to 255, so '300' fails here with
                            // an overflow message followed by the field message.
                            case "Byte":
                                try
                                {
                                    // DBNull.Value is a singleton, so this reference comparison
                                    // detects a null value. A null is accepted only for a nullable
                                    // column; otherwise the parse of its empty text fails.
                                    if (!(itemDataColumn.AllowDBNull && columnValues[i] == System.DBNull.Value))
                                    {
                                        byte test = byte.Parse(columnValues[i].ToString());
                                    }
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message.ToString());
                                    MessageBox.Show(ResourceUtility.GetResourceString("strErrorFillingField") + "'" + itemDataColumn.ColumnName.ToString() + "'");
                                    SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                                    return false;
                                }
                            // Check boxes yield 'True' or 'False', and Boolean.Parse accepts both.
                            case "Boolean":
                                try
                                {
                                    if (!(itemDataColumn.AllowDBNull && columnValues[i] == System.DBNull.Value))
                                    {
                                        Boolean test = Boolean.Parse(columnValues[i].ToString());
                                    }
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message.ToString());
                                    MessageBox.Show(ResourceUtility.GetResourceString("strErrorFillingField") + "'" + itemDataColumn.ColumnName.ToString() + "'");
                                    SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                                    return false;
                                }
                            // Char.Parse needs exactly one character, so 'ab', or an empty text in
                            // a non-nullable column, fails.
                            case "Char":
                                try
                                {
                                    if (!(itemDataColumn.AllowDBNull && columnValues[i] == System.DBNull.Value))
                                    {
                                        Char test = Char.Parse(columnValues[i].ToString());
                                    }
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message.ToString());
                                    MessageBox.Show(ResourceUtility.GetResourceString("strErrorFillingField") + "'" + itemDataColumn.ColumnName.ToString() + "'");
                                    SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                                    return false;
                                }
                            // Picker values are the DateTime's text in the current culture, so
                            // parsing with that same culture reads them back.
                            case "DateTime":
                                try
                                {
                                    if (itemDataColumn.AllowDBNull)
                                    {
                                        if (!(columnValues[i].Equals(System.DBNull.Value)))
                                        { DateTime test = DateTime.Parse(columnValues[i].ToString()); }
                                    }
                                    else
                                    { DateTime test = DateTime.Parse(columnValues[i].ToString()); }

                                    break;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message.ToString());
                                    MessageBox.Show(ResourceUtility.GetResourceString("strErrorFillingField") + "'" + itemDataColumn.ColumnName.ToString() + "'");
                                    SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                                    return false;
                                }
                            case "Decimal":
                                try
                                {
                                    if (!(itemDataColumn.AllowDBNull && columnValues[i] == System.DBNull.Value))
                                    {
                                        decimal test = decimal.Parse(columnValues[i].ToString());
                                    }
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message.ToString());
                                    MessageBox.Show(ResourceUtility.GetResourceString("strErrorFillingField") + "'" + itemDataColumn.ColumnName.ToString() + "'");
                                    SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                                    return false;
                                }
                            case "Double":
                                try
                                {
                                    if (!(itemDataColumn.AllowDBNull && columnValues[i] == System.DBNull.Value))
                                    {
                                        double test = Double.Parse(columnValues[i].ToString());
                                    }
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message.ToString());
                                    MessageBox.Show(ResourceUtility.GetResourceString("strErrorFillingField") + "'" + itemDataColumn.ColumnName.ToString() + "'");
                                    SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                                    return false;
                                }
                            case "Int16":
                                try
                                {
                                    if (!(itemDataColumn.AllowDBNull && columnValues[i] == System.DBNull.Value))
                                    {
                                        Int16 test = Int16.Parse(columnValues[i].ToString());
                                    }
                                    break;
                                }
                                catch (Exception ex)                                         
                                {
                                    MessageBox.Show(ex.Message.ToString());                  
                                    MessageBox.Show(ResourceUtility.GetResourceString("strErrorFillingField") + "'" + itemDataColumn.ColumnName.ToString() + "'");
                                    SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                                    return false;
                                }
                            case "Int32":
                                try
                                {
                                    if (!(itemDataColumn.AllowDBNull && columnValues[i] == System.DBNull.Value))
                                    {
                                        Int32 test = Int32.Parse(columnValues[i].ToString());
                                    }
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message.ToString());
                                    MessageBox.Show(ResourceUtility.GetResourceString("strErrorFillingField") + "'" + itemDataColumn.ColumnName.ToString() + "'");
                                    SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                                    return false;
                                }
                            case "Int64":
                                try
                                {
                                    if (!(itemDataColumn.AllowDBNull && columnValues[i] == System.DBNull.Value))
                                    {
                                        Int64 test = Int64.Parse(columnValues[i].ToString());
                                    }
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message.ToString());
                                    MessageBox.Show(ResourceUtility.GetResourceString("strErrorFillingField") + "'" + itemDataColumn.ColumnName.ToString() + "'");
                                    SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                                    return false;
                                }
                            case "SByte":
                                try
                                {
                                    if (!(itemDataColumn.AllowDBNull && columnValues[i] == System.DBNull.Value))
                                    {
                                        sbyte test = sbyte.Parse(columnValues[i].ToString());
                                    }
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message.ToString());
                                    MessageBox.Show(ResourceUtility.GetResourceString("strErrorFillingField") + "'" + itemDataColumn.ColumnName.ToString() + "'");
                                    SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                                    return false;
                                }
                            case "Single":
                                try
                                {
                                    if (!(itemDataColumn.AllowDBNull && columnValues[i] == System.DBNull.Value))
                                    {
                                        Single test = Single.Parse(columnValues[i].ToString()); 
                                    }
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message.ToString());
                                    MessageBox.Show(ResourceUtility.GetResourceString("strErrorFillingField") + "'" + itemDataColumn.ColumnName.ToString() + "'");
                                    SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                                    return false;
                                }
                            // String columns pass the type stage unconditionally, except a column
                            // named JMBG (compared ignoring case), whose text must pass CheckJMBG.
                            // An empty value passes when that column is nullable, and DBNull reads
                            // as an empty string here.
                            case "String":
                                try
                                {
                                    //check jmbg
                                    if (itemDataColumn.ColumnName.ToUpper() == "JMBG".ToUpper())
                                    {
                                        String stringJMBG = columnValues[i].ToString();
                                        if (itemDataColumn.AllowDBNull && stringJMBG == "")
                                        { break; }
                                        if (!CheckJMBG(stringJMBG))
                                        {
                                            throw (new ApplicationException("JMBG nije ispravan."));
                                        }
                                    }
                                    else
                                    {
                                        String test = columnValues[i].ToString();
                                    }
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message.ToString());
                                    MessageBox.Show(ResourceUtility.GetResourceString("strErrorFillingField") + "'" + itemDataColumn.ColumnName.ToString() + "'");
                                    SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                                    return false;
                                }
                            // TimeSpan.Parse accepts forms such as '1:30:00'. An empty text fails
                            // unless it is DBNull in a nullable column.
                            case "TimeSpan":
                                try
                                {
                                    if (!(itemDataColumn.AllowDBNull && columnValues[i] == System.DBNull.Value))
                                    {
                                        TimeSpan test = TimeSpan.Parse(columnValues[i].ToString());
                                    }
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message.ToString());
                                    MessageBox.Show(ResourceUtility.GetResourceString("strErrorFillingField") + "'" + itemDataColumn.ColumnName.ToString() + "'");
                                    SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                                    return false;
                                }
                            case "UInt16":
                                try
                                {
                                    if (!(itemDataColumn.AllowDBNull && columnValues[i] == System.DBNull.Value))
                                    {
                                        UInt16 test = UInt16.Parse(columnValues[i].ToString());
                                    }
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message.ToString());
                                    MessageBox.Show(ResourceUtility.GetResourceString("strErrorFillingField") + "'" + itemDataColumn.ColumnName.ToString() + "'");
                                    SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                                    return false;
                                }
                            case "UInt32":
                                try
                                {
                                    if (!(itemDataColumn.AllowDBNull && columnValues[i] == System.DBNull.Value))
                                    {
                                        UInt32 test = UInt32.Parse(columnValues[i].ToString());
                                    }
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message.ToString());
                                    MessageBox.Show(ResourceUtility.GetResourceString("strErrorFillingField") + "'" + itemDataColumn.ColumnName.ToString() + "'");
                                    SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                                    return false;
                                }
                            case "UInt64":
                                try
                                {
                                    if (!(itemDataColumn.AllowDBNull && columnValues[i] == System.DBNull.Value))
                                    {
                                        UInt64 test = UInt64.Parse(columnValues[i].ToString());
                                    }
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message.ToString());
                                    MessageBox.Show(ResourceUtility.GetResourceString("strErrorFillingField") + "'" + itemDataColumn.ColumnName.ToString() + "'");
                                    SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                                    return false;
                                }
                            // A column type outside this list fails validation without a message.
                            default:
                                return false;
                        }

                        //check max length
                        if (itemDataColumn.MaxLength > 0)
                        {
                            if (columnValues[i].ToString().Length > itemDataColumn.MaxLength)
                            {
                                MessageBox.Show(ResourceUtility.GetResourceString("strField") +
                                                                " '" + itemDataColumn.ColumnName.ToString() + "' " +
                                                                ResourceUtility.GetResourceString("strIsLongerThanMaxLength") + 
                                                                " (" + itemDataColumn.MaxLength.ToString() + ")");
                                SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                                return false;
                            }
                        }

                        //check null allowed
                        if (!itemDataColumn.AllowDBNull && columnValues[i].ToString().Length <= 0)
                        {
                            MessageBox.Show(ResourceUtility.GetResourceString("strField") +
                                                        " '" + itemDataColumn.ColumnName.ToString() + "' " +
                                                        ResourceUtility.GetResourceString("strMustBeFilled"));
                            SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                            return false;
                        }

                        //check verify functions
                        if (!CustomVerify(itemDataColumn, columnValues[i].ToString()))
                        {
                            MessageBox.Show(ResourceUtility.GetResourceString("strField") +
                                                        " '" + itemDataColumn.ColumnName.ToString() + "' " +
                                                        ResourceUtility.GetResourceString("strNotCorrectlyFilled"));
                            SetFocusOnColumnControl(itemDataColumn.ColumnName.ToString());
                            return false;
                        }
                    }
                    i++;
                }

                boolReturnValue = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                Cursor.Current = Cursors.Default;
                boolReturnValue = false;
            }
            return boolReturnValue;
        }

        /// <summary>
        /// Checks a 13-digit value. The first twelve digits are weighted 7,6,5,4,3,2,7,6,5,4,3,2
        /// and summed; the sum's remainder by 11 must lie between 2 and 10, and the thirteenth
        /// digit must equal 11 minus that remainder. Remainders 0 and 1 are rejected outright.
        /// Example: thirteen ones sum to 54, remainder 10, control digit 1, so the value passes. A
        /// non-digit makes int.Parse throw, which shows a message and returns false.
        /// </summary>
        private Boolean CheckJMBG(String paramStringJMBG)
        {
            try
            {
                if (paramStringJMBG.Length != 13)
                {
                    return false;
                }
                int intControlPartOfJMBG = 0;
                intControlPartOfJMBG = intControlPartOfJMBG + (7 * int.Parse(paramStringJMBG.Substring(0, 1)));
                intControlPartOfJMBG = intControlPartOfJMBG + (6 * int.Parse(paramStringJMBG.Substring(1, 1)));
                intControlPartOfJMBG = intControlPartOfJMBG + (5 * int.Parse(paramStringJMBG.Substring(2, 1)));
                intControlPartOfJMBG = intControlPartOfJMBG + (4 * int.Parse(paramStringJMBG.Substring(3, 1)));
                intControlPartOfJMBG = intControlPartOfJMBG + (3 * int.Parse(paramStringJMBG.Substring(4, 1)));
                intControlPartOfJMBG = intControlPartOfJMBG + (2 * int.Parse(paramStringJMBG.Substring(5, 1)));
                intControlPartOfJMBG = intControlPartOfJMBG + (7 * int.Parse(paramStringJMBG.Substring(6, 1)));
                intControlPartOfJMBG = intControlPartOfJMBG + (6 * int.Parse(paramStringJMBG.Substring(7, 1)));
                intControlPartOfJMBG = intControlPartOfJMBG + (5 * int.Parse(paramStringJMBG.Substring(8, 1)));
                intControlPartOfJMBG = intControlPartOfJMBG + (4 * int.Parse(paramStringJMBG.Substring(9, 1)));
                intControlPartOfJMBG = intControlPartOfJMBG + (3 * int.Parse(paramStringJMBG.Substring(10, 1)));
                intControlPartOfJMBG = intControlPartOfJMBG + (2 * int.Parse(paramStringJMBG.Substring(11, 1)));
                // Remainder of the weighted sum by 11, computed with integer division: 54 - (54 /
                // 11) * 11 = 54 - 44 = 10.
                int intModSek = intControlPartOfJMBG - ((intControlPartOfJMBG / 11) * 11);
                if (1 < intModSek & intModSek < 11)
                {
                    int intControlDigit = 11 - intModSek;
                    if (intControlDigit == int.Parse(paramStringJMBG.Substring(12, 1)))
                    {
                        return true;
                    }
                    else
                    { return false; }
                }
                else
                { return false; }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// Focuses every control whose Name equals the column name. Labels are named 'label' plus
        /// the column name, so only the editor matches.
        /// </summary>
        private void SetFocusOnColumnControl(String stringControlName)
        {
            foreach (Control itemControl in this.Controls)
            {
                if (itemControl.Name == stringControlName)
                {
                    itemControl.Focus();
                }
            }
        }

        /// <summary>
        /// OLE DB parameters are positional, so the calls must follow the order of the '?'
        /// placeholders in the command text. Nulls are sent as DBNull with a wide-character type,
        /// and String, Char and TimeSpan values as text. Everything else is converted to the column
        /// type with the current culture: '12,5' becomes 12.5 for a Decimal column under a
        /// decimal-comma culture, and 'True' becomes true for a Boolean column.
        /// </summary>
        private void AddCommandParameter(OleDbCommand paramCommand, Type paramDataType, object paramValue)
        {
            if (paramValue == null || paramValue == System.DBNull.Value)
            {
                paramCommand.Parameters.Add("?", OleDbType.VarWChar).Value = System.DBNull.Value;
            }
            else if (paramDataType == typeof(String) || paramDataType == typeof(Char) || paramDataType == typeof(TimeSpan))
            {
                paramCommand.Parameters.AddWithValue("?", paramValue.ToString());
            }
            else
            {
                paramCommand.Parameters.AddWithValue("?", Convert.ChangeType(paramValue, paramDataType, CultureInfo.CurrentCulture));
            }
        }

        /// <summary>
        /// Writes the edited values with one UPDATE. Every non-key column becomes '[col]=?' with
        /// its parameter, in column order, and WhereClause then appends the key placeholders and
        /// their parameters, so parameter order matches placeholder order. Example: columns Id
        /// (key), Name and Price give 'UPDATE [T] SET [Name]=?, [Price]=? WHERE [Id]=?'. Errors are
        /// rethrown as ApplicationException for buttonAccept_Click to show.
        /// </summary>
        private void UpdateDB()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Values are read without view mode, so a combo contributes only its key values.
                ArrayList columnValues = this.getColumnValues(false);
                DataTable tempDataTable = this.dataTableMain;

                OleDbConnection dbConnection = new OleDbConnection(this.opConnectionString);
                OleDbCommand dbLocalCommand = new OleDbCommand("", dbConnection);
                String sqlUpdate = "UPDATE [" + dataTableMain.TableName + "] SET ";
                int i = 0;
                foreach (DataColumn itemDataColumn in tempDataTable.Columns)
                {
                    Boolean boolIsPrimaryKey = false;
                    foreach (DataColumn itemDataColumnPrimaryKey in tempDataTable.PrimaryKey)
                    {
                        if (itemDataColumn.ColumnName.ToString() == itemDataColumnPrimaryKey.ColumnName.ToString())
                        {
                            //we do not need update primry key
                            boolIsPrimaryKey = true;
                        }
                    }
                    if (!boolIsPrimaryKey)
                    {
                        sqlUpdate = sqlUpdate + "[" + itemDataColumn.ColumnName.ToString() + "]" + "=?, ";
                        // The value at position i belongs to column i. Key columns are left out of
                        // the SET list but still use up their position.
                        AddCommandParameter(dbLocalCommand, itemDataColumn.DataType, columnValues[i]);
                    }
                    i++;
                }
                // Removes the ', ' left after the last SET item.
                sqlUpdate = sqlUpdate.Substring(0, sqlUpdate.Length - 2);
                sqlUpdate = sqlUpdate + " " + WhereClause(dbLocalCommand);
                dbLocalCommand.CommandText = sqlUpdate;
                dbConnection.Open();
                dbLocalCommand.ExecuteNonQuery();
                dbConnection.Close();
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                throw (new ApplicationException(ex.Message.ToString()));
            }
        }

        /// <summary>
        /// Writes the values into the in-memory row. The row is found by the key values of
        /// opDataRow, and each non-read-only column then takes the value at its position.
        /// Expression columns are read-only, so they keep their computed values but still use up a
        /// position. Find returns null when no row has those key values, which ends in an exception
        /// rethrown as ApplicationException.
        /// </summary>
        private void UpdateDataSet()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ArrayList arrayListColumnValues = new ArrayList();
                object[] arrayObjectColumnValues;
                if (DataTableUtilities.CheckIfDataTableHaveLookUpColumns(dataTableMain))
                {
                    arrayListColumnValues = this.getColumnValues(true);
                }
                else
                {
                    arrayListColumnValues = this.getColumnValues(false);
                }
                arrayObjectColumnValues = arrayListColumnValues.ToArray();
                ArrayList selectedRows = new ArrayList();
                foreach (DataColumn itemDataColumn in dataTableMain.PrimaryKey)
                {
                    selectedRows.Add(opDataRow[itemDataColumn.ColumnName]);
                }
                object[] primaryKeyValues = selectedRows.ToArray();
                DataRow mainDataRow = dataTableMain.Rows.Find(primaryKeyValues);
                // BeginEdit and EndEdit group the column assignments into one edit, so constraints
                // are checked once, at EndEdit.
                mainDataRow.BeginEdit();
                int i = 0;
                foreach (DataColumn itemDataColumn in mainDataRow.Table.Columns)
                {
                    if (!itemDataColumn.ReadOnly)
                    {
                        // The row converts each assigned value to its column's type, so the text
                        // values read from the controls are accepted.
                        mainDataRow[itemDataColumn] = arrayObjectColumnValues[i];
                    }
                    i++;
                }
                mainDataRow.EndEdit();
                Cursor.Current = Cursors.Default;

            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                throw (new ApplicationException(ex.Message.ToString()));
            }
        }

        /// <summary>
        /// Builds one INSERT from the controls, in this.Controls order, followed by the hidden
        /// extra-data columns. Text boxes and combos become text parameters. Check boxes become a
        /// literal 1 or 0, and date pickers a quoted literal from
        /// StoredProcedureUtilities.ToSQLServerDateString or null, so neither adds a parameter and
        /// parameters still line up with the '?' placeholders.
        /// </summary>
        private void InsertDB()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                OleDbConnection dbConnection = new OleDbConnection(this.opConnectionString);
                OleDbCommand dbLocalCommand = new OleDbCommand("", dbConnection);
                String sqlInsert = "";
                // Each value is emitted with its control's column in the column list, in Controls
                // order; the hidden columns, which have no control, follow.
                String sqlColumns = "";
                foreach (Control itemControl in this.Controls)
                {
                    // Every control in this.Controls needs a non-null Tag here. Labels, the
                    // designer buttons and the parent buttons have Tags that match no case, so the
                    // switch skips them.
                    switch (itemControl.Tag.ToString())
                    {
                        case "TextBox":
                            sqlColumns = sqlColumns + "[" + itemControl.Name + "],";
                            sqlInsert = sqlInsert + "?,";
                            AddCommandParameter(dbLocalCommand, typeof(String), itemControl.Text.ToString());
                            break;
                        case "ComboBox":
                            {
                                ComboBox comboBox = (ComboBox)itemControl;
                                sqlColumns = sqlColumns + "[" + itemControl.Name + "],";
                                sqlInsert = sqlInsert + "?,";
                                // A combo's SelectedValue is its PrimaryKey column: the parent key
                                // values joined as text.
                                AddCommandParameter(dbLocalCommand, typeof(String), comboBox.SelectedValue.ToString());
                                break;
                            }
                        case "CheckBox":
                            {
                                CheckBox checkBox = (CheckBox)itemControl;
                                sqlColumns = sqlColumns + "[" + itemControl.Name + "],";
                                if (checkBox.Checked)
                                {
                                    sqlInsert = sqlInsert + "1,";
                                }
                                else
                                {
                                    sqlInsert = sqlInsert + "0,";
                                }
                                break;
                            }
                        case "DateTimePicker":
                            {
                                DateTimePicker dateTimePicker = (DateTimePicker)itemControl;
                                sqlColumns = sqlColumns + "[" + itemControl.Name + "],";
                                if (dateTimePicker.ShowCheckBox.ToString() == true.ToString())
                                {
                                    if (dateTimePicker.Checked.ToString() == true.ToString())
                                    {
                                        sqlInsert = sqlInsert + "'" + StoredProcedureUtilities.ToSQLServerDateString(dateTimePicker.Value) + "',";
                                    }
                                    else
                                    {
                                        sqlInsert = sqlInsert + "null,";
                                    }
                                }
                                else
                                {
                                    sqlInsert = sqlInsert + "'" + StoredProcedureUtilities.ToSQLServerDateString(dateTimePicker.Value) + "',";
                                }
                                break;
                            }
                    }
                }
                // Hidden extra-data columns have no control. Their values come from the extra data
                // and are typed by the matching column of dataTableMain.
                if (arrayDataColumnsExtraData != null)
                {
                    foreach (DataColumnExtraData dataColumnExtraData in arrayDataColumnsExtraData)
                    {
                        if (!dataColumnExtraData.Visible)
                        {
                            sqlColumns = sqlColumns + "[" + dataColumnExtraData.ColumnName + "],";
                            sqlInsert = sqlInsert + "?,";
                            AddCommandParameter(dbLocalCommand, dataTableMain.Columns[dataColumnExtraData.ColumnName].DataType, dataColumnExtraData.Value);
                        }
                    }
                }
                // Drops the trailing commas before closing the lists.
                sqlInsert = "INSERT INTO [" + dataTableMain.TableName + "] (" + sqlColumns.Substring(0, sqlColumns.Length - 1) + ") VALUES (" + sqlInsert.Substring(0, sqlInsert.Length - 1) + ")";
                dbLocalCommand.CommandText = sqlInsert;
                dbConnection.Open();
                dbLocalCommand.ExecuteNonQuery();
                dbConnection.Close();
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                throw (new ApplicationException(ex.Message.ToString()));
            }
        }

        /// <summary>
        /// Appends a new row built from the values in column order. DataRowCollection.Add converts
        /// each value to its column's type and enforces the table's constraints, so a duplicate key
        /// or an unconvertible text throws; the exception is rethrown as ApplicationException.
        /// </summary>
        private void InsertDataSet()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ArrayList arrayListColumnValues = new ArrayList();
                object[] arrayObjectColumnValues;
                if (DataTableUtilities.CheckIfDataTableHaveLookUpColumns(dataTableMain))
                {
                    arrayListColumnValues = this.getColumnValues(true);
                }
                else
                {
                    arrayListColumnValues = this.getColumnValues(false);
                }
                arrayObjectColumnValues = arrayListColumnValues.ToArray();
                dataTableMain.Rows.Add(arrayObjectColumnValues);
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                throw (new ApplicationException(ex.Message.ToString()));
            }
        }

        /// <summary>
        /// Builds 'WHERE [k1]=? AND [k2]=?' from the table's primary key and adds one parameter per
        /// key column from opDataRow, after the SET parameters already on the command. The trailing
        /// ' AND ' (5 characters) is cut. On an error, it shows the message and returns an empty
        /// string.
        /// </summary>
        private String WhereClause(OleDbCommand paramCommand)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                String returnValue = "WHERE ";
                int i = 0;
                for (int j = 0; j < this.dataTableMain.PrimaryKey.Length; j++)
                {
                    i++;
                    returnValue = returnValue + "[" + this.dataTableMain.PrimaryKey[j].ColumnName.ToString() + "]" + "=? AND ";
                    AddCommandParameter(paramCommand, this.dataTableMain.PrimaryKey[j].DataType, opDataRow[this.dataTableMain.PrimaryKey[j].ColumnName.ToString()]);
                }
                returnValue = returnValue.Substring(0, returnValue.Length - 5);
                Cursor.Current = Cursors.Default;
                return returnValue;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                Cursor.Current = Cursors.Default;
                return "";
            }
        }

        /// <summary>
        /// Reads the form's values for the columns of dataTableMain, in column order. A hidden
        /// extra-data column gives its Value, or the column's DefaultValue when Value is null; any
        /// other column is read from the control of the same name. Text boxes give their text, or
        /// DBNull when empty and the column allows nulls; check boxes give 'True' or 'False';
        /// pickers give the date's text in the current culture, or DBNull when unchecked.
        /// </summary>
        private ArrayList getColumnValues(bool boolViewMode)
        {
            ArrayList returnArrayValues = new ArrayList();
            Boolean boolColumnFoundAsDataColumnExtraData = false;
            foreach (DataColumn item in dataTableMain.Columns)
            {
                boolColumnFoundAsDataColumnExtraData = false;
               //check if is data columnextra data
                if (arrayDataColumnsExtraData != null)
                {
                    foreach (DataColumnExtraData itemDataColumnExtraData in arrayDataColumnsExtraData)
                    {
                        if(item.ColumnName == itemDataColumnExtraData.ColumnName 
                            & !itemDataColumnExtraData.Visible)
                        {
                            //if caller sent data for column add it else add default value
                            if (itemDataColumnExtraData.Value != null)
                            {
                                returnArrayValues.Add(itemDataColumnExtraData.Value);
                            }
                            else
                            {
                                returnArrayValues.Add(item.DefaultValue);
                            }
                            boolColumnFoundAsDataColumnExtraData = true;
                        }
                    }
                }
                // A column with no control and no hidden extra data adds no entry. A combo adds
                // one entry per parent key column and, in view mode, its display text as a further
                // entry, so these entries take the positions of the columns that follow it.
                if(!boolColumnFoundAsDataColumnExtraData)
                {
                    //loop in controls
                    foreach (Control itemControl in this.Controls)
                    {
                        if (item.ColumnName == itemControl.Name)
                        {
                            switch (itemControl.Tag.ToString())
                            {
                                case "TextBox":
                                    if (itemControl.Text.ToString() == "" & item.AllowDBNull == true)
                                    {
                                        returnArrayValues.Add(System.DBNull.Value);
                                    }
                                    else
                                    {
                                        returnArrayValues.Add(itemControl.Text.ToString());
                                    }
                                    break;
                                case "ComboBox":
                                    {
                                        ComboBox comboBox = (ComboBox)itemControl;
                                        DataTable parentTable = opDataSet.Tables[dataTableMain.Columns[comboBox.Name].ExtendedProperties["ParentTable"].ToString()];
                                        // With no item selected, SelectedItem is null and the read
                                        // below throws.
                                        DataRowView dataRowView = (DataRowView)comboBox.SelectedItem;

                                        foreach (DataColumn itemDataColumn in parentTable.PrimaryKey)
                                        {
                                            returnArrayValues.Add(dataRowView[itemDataColumn.ColumnName].ToString());
                                        }

                                        if (boolViewMode) { returnArrayValues.Add(comboBox.Text.ToString()); };
                                    }

                                    break;
                                case "CheckBox":
                                    {
                                        CheckBox checkBox = (CheckBox)itemControl;
                                        returnArrayValues.Add(checkBox.Checked.ToString());
                                    }
                                    break;
                                case "DateTimePicker":
                                    {
                                        DateTimePicker dateTimePicker = (DateTimePicker)itemControl;
                                        if (dateTimePicker.ShowCheckBox.ToString() == true.ToString())
                                        {
                                            if (dateTimePicker.Checked.ToString() == true.ToString())
                                            {
                                                returnArrayValues.Add(dateTimePicker.Value.ToString());
                                            }
                                            else
                                            {
                                                returnArrayValues.Add(System.DBNull.Value);
                                            }
                                        }
                                        else
                                        {
                                            returnArrayValues.Add(dateTimePicker.Value.ToString());
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }    
            return returnArrayValues;
        }

        /// <summary>
        /// Closes the form without writing anything.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The combo's list for a parent table: a copy with the computed "PrimaryKey" column that is
        /// its ValueMember. Every rebind after adding, editing or deleting a parent uses it too, so
        /// the combo keeps selecting by that value.
        /// </summary>
        private static DataTable CreateDropDownParentTable(DataTable parentTable)
        {
            // Builds an expression that converts each parent key column to text and joins them
            // with '+': keys A and B give CONVERT([A], 'System.String') + CONVERT([B],
            // 'System.String'), so the values 12 and 3 read '123'. The last ' + ' (3 characters)
            // is cut, so a parent table without a primary key makes Substring throw.
            String parentPrimaryKeyConcatForeignKeyExpression = "";
            foreach (DataColumn itemDataColumn in parentTable.PrimaryKey)
            {
                parentPrimaryKeyConcatForeignKeyExpression = parentPrimaryKeyConcatForeignKeyExpression + "CONVERT([" + itemDataColumn.ColumnName + "], 'System.String') + ";
            }
            parentPrimaryKeyConcatForeignKeyExpression = parentPrimaryKeyConcatForeignKeyExpression.Substring(0, parentPrimaryKeyConcatForeignKeyExpression.Length - 3);
            // Copying keeps the added expression column out of the real parent table in opDataSet.
            DataTable dropDownParentTable = parentTable.Copy();
            dropDownParentTable.Columns.Add("PrimaryKey", typeof(string), parentPrimaryKeyConcatForeignKeyExpression);
            return dropDownParentTable;
        }

        /// <summary>
        /// Binds the combo to a keyed copy of the parent table and displays the column named by
        /// DataTableUtilities.FirstColumnNameAfterPrimaryKey. In edit mode, it also selects the
        /// item matching the row's foreign key values.
        /// </summary>
        private void SetParentTableData(DataColumn localDataColumn, DataTable myDataTable, MCMultiColumnComboBox comboBox1)
        {
            DataTable parentTable = opDataSet.Tables[localDataColumn.ExtendedProperties["ParentTable"].ToString()];

            OleDbConnection dbConnection = new OleDbConnection(opConnectionString);
            // A connection is opened only to look up the display column's name.
            dbConnection.Open();
            String stringSecondColumnAfterPK = DataTableUtilities.FirstColumnNameAfterPrimaryKey(parentTable.TableName, dbConnection);
            dbConnection.Close();
            DataRelation dataRelation = null;
            bool boolColumnIsInRelation;
            //loop through parent tables relations to find what relation is for sent column
            foreach (DataRelation itemDataRelation in parentTable.ChildRelations)
            {
                // Keeps the parent's child relation whose child table is the main table and whose
                // child columns include this column; when several qualify, the last one wins. In
                // edit mode, a non-null value needs such a relation, because its child columns are
                // read below.
                if (itemDataRelation.ChildTable.TableName == myDataTable.TableName)
                {
                    boolColumnIsInRelation = false;
                    for (int i = 0; i < itemDataRelation.ChildColumns.Length; i++)
                    {
                        if (itemDataRelation.ChildColumns[i].ColumnName == localDataColumn.ColumnName)
                        {
                            boolColumnIsInRelation = true;
                        }
                    }
                    if (boolColumnIsInRelation)
                    {
                        dataRelation = itemDataRelation;
                    }
                }
            }

            DataTable dropDownParentTable = CreateDropDownParentTable(parentTable);

            comboBox1.DataSource = dropDownParentTable;
            comboBox1.DisplayMember = stringSecondColumnAfterPK;
            // SelectedValue is compared with each row's joined key text.
            comboBox1.ValueMember = "PrimaryKey";

            //used in editing mode,show value of master column
            if (opDataRow != null && opDataRow.IsNull(localDataColumn.ColumnName) == false)
            {
                String parentPrimaryKeyConcatForeignKeyValue = "";
                // Joins the edited row's foreign key values as text in the order of the relation's
                // child columns, the same way the combo's PrimaryKey column joins the parent key.
                // Example: values 7 and 'X' give '7X'.
                for (int i = 0; i < dataRelation.ChildColumns.Length; i++)
                {
                    switch (dataRelation.ChildColumns[i].DataType.Name.ToString())
                    {
                        case "String":
                        case "Char":
                            parentPrimaryKeyConcatForeignKeyValue = parentPrimaryKeyConcatForeignKeyValue + opDataRow[dataRelation.ChildColumns[i].ColumnName].ToString();
                            break;
                        default:
                            parentPrimaryKeyConcatForeignKeyValue = parentPrimaryKeyConcatForeignKeyValue + opDataRow[dataRelation.ChildColumns[i].ColumnName].ToString();
                            break;
                    }
                }
                comboBox1.SelectedValue = parentPrimaryKeyConcatForeignKeyValue;
            }
        }

        /// <summary>
        /// Wraps the clicked control in a fresh RectTracker. The control is brought to the front
        /// and releases mouse capture, the previous tracker is removed, and the new one is added on
        /// top and drawn.
        /// </summary>
        private void control_RectTracker_MouseDown(object sender, MouseEventArgs e)
        {
            Control tempControl = (Control)sender;
            tempControl.BringToFront();
            tempControl.Capture = false;
            if (this.Controls.Contains(this.rectTracker))
            {
                this.Controls.Remove(this.rectTracker);
            }
            this.rectTracker = new RectTracker(tempControl);
            this.Controls.Add(this.rectTracker);
            this.rectTracker.BringToFront();
            this.rectTracker.Draw();
        }

        private void FormConfiguration()
        {
            FormConfigurator.LoadFormConfiguration(this);
        }

        /// <summary>
        /// Hands the form as it is now to FormConfigurator.SaveFormConfiguration. Failures are
        /// shown in a message box, not thrown.
        /// </summary>
        private void buttonConfig_Click(object sender, EventArgs e)
        {
            try
            {
                FormConfigurator.SaveFormConfiguration(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                Cursor.Current = Cursors.Default;
            }
        }

        private void controlPrimaryKey_Leave(object sender, EventArgs e)
        {
            try
            {
                //we want set primary key only on controll last, because only on that control we have sure that all values are set
                //so for all others controls that are master column we must check of they are changing the value of last control
                //if so last control must be changed too
                //if last control will be changed by user we will not do anything

                OleDbConnection dbConnection = new OleDbConnection(this.opConnectionString);
                dbConnection.Open();
                Control senderControl = (Control)sender;
                // The handler is attached only to controls in
                // arrayListMasterTablePrimaryKeyControls, so the list always has an entry. Changes
                // made by the last key control itself are ignored. Setting that control's Text
                // below fires its own TextChanged with it as the sender, so the handler does not
                // recurse.
                Control lastMasterColumnControl = (Control)arrayListMasterTablePrimaryKeyControls[arrayListMasterTablePrimaryKeyControls.Count - 1];
                if (senderControl != lastMasterColumnControl && lastMasterColumnControl.Tag.ToString() == "TextBox")
                {
                    // The larger result of GetLastColumnInPrimaryKeyNewIntValue and
                    // GetLastColumnInPrimaryKeyInMemoryNewIntValue wins; both calls receive the
                    // current control values. Example: 8 and 11 give 11.
                    int intNewPrimaryKeyValue = DataTableUtilities.GetLastColumnInPrimaryKeyNewIntValue(dataTableMain, this.getColumnValues(false).ToArray(), dbConnection);
                    int intNewPrimaryKeyValueInMemory = DataTableUtilities.GetLastColumnInPrimaryKeyInMemoryNewIntValue(dataTableMain, this.getColumnValues(false).ToArray(), dbConnection);
                    if (intNewPrimaryKeyValueInMemory > intNewPrimaryKeyValue){ intNewPrimaryKeyValue = intNewPrimaryKeyValueInMemory; }
                    lastMasterColumnControl.Text = intNewPrimaryKeyValue.ToString();
                }
                dbConnection.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs the verify method configured for this column, if any. The row is found by the
        /// single key '[Table].[Column]', so the verify table's primary key must be that one
        /// column. The static method receives the value's text and rejects it by throwing; any
        /// exception, including a missing assembly, type or method, returns false. Having no table,
        /// or no row for the column, returns true.
        /// </summary>
        private Boolean CustomVerify(System.Data.DataColumn paramDataColumn, string paramValue)
        {
            try
            {
                {
                    if (dataTableVerifyFunctions != null)
                    {
                        object[] primaryKeyValues = { "[" + paramDataColumn.Table.TableName + "].[" + paramDataColumn.ColumnName + "]" };
                        DataRow rowToVerify = dataTableVerifyFunctions.Rows.Find(primaryKeyValues);
                        if (rowToVerify != null)
                        {
                            // These locals hide the fields of the same names that SaveData uses.
                            string stringPostProcessingAssemblyPath = rowToVerify["PostProcessingAssemblyPath"].ToString();
                            string stringPostProcessingAssemblyType = rowToVerify["PostProcessingAssemblyType"].ToString();
                            string stringPostProcessingAssemblyFunction = rowToVerify["PostProcessingAssemblyFunction"].ToString();
                            Assembly myAssembly = Assembly.LoadFrom(stringPostProcessingAssemblyPath);
                            MethodInfo methodInfo = (myAssembly.GetType(stringPostProcessingAssemblyType)).GetMethod(stringPostProcessingAssemblyFunction);
                            object[] parameters = { paramValue };
                            //successfull verify will not throw exception, error will throw exception
                            methodInfo.Invoke(null, parameters);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// Invokes the custom method configured for this column and returns its result. The method
        /// receives the column's control, found through the Controls indexer by name, which is null
        /// when the column has no control. Having no table or no matching row gives null, and any
        /// exception gives false as a boxed value.
        /// </summary>
        private object ColumnCustomFunction(System.Data.DataColumn paramDataColumn)
        {
            try
            {
                if (dataTableCustomFunctions != null)
                {
                    object[] primaryKeyValues = { "[" + paramDataColumn.Table.TableName + "].[" + paramDataColumn.ColumnName + "]" };
                    DataRow rowToVerify = dataTableCustomFunctions.Rows.Find(primaryKeyValues);
                    if (rowToVerify != null)
                    {
                        string stringPostProcessingAssemblyPath = rowToVerify["PostProcessingAssemblyPath"].ToString();
                        string stringPostProcessingAssemblyType = rowToVerify["PostProcessingAssemblyType"].ToString();
                        string stringPostProcessingAssemblyFunction = rowToVerify["PostProcessingAssemblyFunction"].ToString();
                        Assembly myAssembly = Assembly.LoadFrom(stringPostProcessingAssemblyPath);
                        MethodInfo methodInfo = (myAssembly.GetType(stringPostProcessingAssemblyType)).GetMethod(stringPostProcessingAssemblyFunction);
                        object[] parameters = { this.Controls[paramDataColumn.ColumnName] };
                        return methodInfo.Invoke(null, parameters);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// For each calculated column of this table, disables its control, colours it green and
        /// attaches ColumnParameterForCalculatedColumn_Leave to each of its parameter controls. A
        /// parameter control used by several calculated columns gets one handler per use, so the
        /// handler runs that many times when the control loses focus.
        /// </summary>
        private void ProcessCalculatedColumns()
        {
            //find all control as i stored it in calculated columns
            //set their background color on green
            foreach (Control itemControl in this.Controls)
            {
                for (int i = 0; i < arrayCalculatedColumns.GetLength(0); i++)
                {
                    if (arrayCalculatedColumns[i, 0].ToString() == dataTableMain.TableName
                        & arrayCalculatedColumns[i, 1].ToString() == itemControl.Name)
                    {
                        itemControl.Enabled = false;
                        itemControl.BackColor = Color.Green;
                        //memorize parameters controls and add change events for them
                        object[] localParametersArray = (object[])arrayCalculatedColumns[i, 3];
                        for (int j = 0; j < localParametersArray.Length; j++)
                        {
                            foreach (Control itemControlParameter in this.Controls)
                            {
                                //we are looking on column control named in array, because we can have multiple columns with same parameter
                                if (localParametersArray[j].ToString() == itemControlParameter.Name)
                                {
                                    itemControlParameter.Leave += new EventHandler(ColumnParameterForCalculatedColumn_Leave);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes every calculated column of this table that lists the control losing focus as
        /// a parameter. The method is found by name on the fixed type name inside the running
        /// executable's assembly. It is called with the parameter controls' raw values in list
        /// order: text for text boxes, SelectedValue for combos, bool for check boxes and DateTime
        /// for pickers. SetControlValue writes its result into the calculated control.
        /// </summary>
        private void ColumnParameterForCalculatedColumn_Leave(object sender, EventArgs e)
        {
            try
            {
                Control senderControl = (Control)sender;
                for (int i = 0; i < arrayCalculatedColumns.GetLength(0); i++)
                {
                    //if this are master control save value
                    if (arrayCalculatedColumns[i, 0].ToString() == dataTableMain.TableName)
                    {
                        //find all parameters
                        object[] localParametersArray = (object[])arrayCalculatedColumns[i, 3];
                        for (int j = 0; j < localParametersArray.Length; j++)
                        {
                            //if this are control for calculation call function
                            if (localParametersArray[j].ToString() == senderControl.Name)
                            {
                                //set parameters
                                string stringAssemblyFunction = arrayCalculatedColumns[i, 2].ToString();
                                Assembly myAssembly = Assembly.LoadFrom(Application.ExecutablePath);
                                MethodInfo functionToRun = (myAssembly.GetType("Lorvaren.LorvarenUtility")).GetMethod(stringAssemblyFunction);
                                //call function
                                {
                                    object[] arrayParameters = new object[localParametersArray.Length];
                                    //fill parameters values dynamically
                                    for (int k = 0; k < localParametersArray.Length; k++)
                                    {
                                        Control tempControl = GetControlByName(localParametersArray[k].ToString());
                                        arrayParameters[k] = GetControlValue(tempControl);
                                    }
                                    Control calculatedControl = GetControlByName(arrayCalculatedColumns[i, 1].ToString());
                                    Object returnObject = functionToRun.Invoke(null, arrayParameters);
                                    SetControlValue(calculatedControl, returnObject);
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Tints each expression column's control and attaches two kinds of handler. The column's
        /// own Leave solves back for the first parameter, and each parameter's TextChanged and
        /// Leave compute the expression forward. arrayControlForCalculate wires a shared parameter
        /// only once, which is enough because each forward run recomputes every expression column
        /// of the table. The named column must have a control, or GetControlByName returns null and
        /// this throws.
        /// </summary>
        private void ProcessExpressionColumns()
        {
            ArrayList arrayControlForCalculate = new ArrayList();

            for (int i = 0; i < arrayExpressionColumns.GetLength(0); i++)
            {
                if (arrayExpressionColumns[i, 0].ToString() == dataTableMain.TableName)
                {
                    Control columnControl = GetControlByName(arrayExpressionColumns[i, 1].ToString());
                    columnControl.BackColor = Color.LightSteelBlue;
                    columnControl.Leave += new EventHandler(ColumnExpressionColumn_Leave);
                    //memorize parameters controls and add change events for them
                    object[] localParametersArray = (object[])arrayExpressionColumns[i, 3];
                    for (int j = 0; j < localParametersArray.Length; j++)
                    {
                        foreach (Control itemControlParameter in this.Controls)
                        {
                            //we are looking on column control named in array, because we can have multiple columns with same parameter
                            if (localParametersArray[j].ToString() == itemControlParameter.Name && !arrayControlForCalculate.Contains(itemControlParameter.Name))
                            {
                                itemControlParameter.TextChanged += new EventHandler(ColumnParameterForExpressionColumn_TextChanged);
                                itemControlParameter.Leave += new EventHandler(ColumnParameterForExpressionColumn_TextChanged);
                                arrayControlForCalculate.Add(itemControlParameter.Name);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forward computation for each expression column of the table. Every parameter name in the
        /// column's Expression is replaced by that control's number in invariant format, negatives
        /// in parentheses, and EquationSolver.SolveEquation receives 'X=' plus the result. Example:
        /// 'Qty*Price' with Qty 3 and Price -2 becomes 'X=3*(-2)'. The replacement is plain text
        /// substitution, so a parameter name must not occur inside another name in the expression.
        /// Any failure, such as an empty text, leaves the controls unchanged and shows no message.
        /// </summary>
        private void ColumnParameterForExpressionColumn_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Control senderControl = (Control)sender;
                for (int i = 0; i < arrayExpressionColumns.GetLength(0); i++)
                {
                    //if this are master control save value
                    if (arrayExpressionColumns[i, 0].ToString() == dataTableMain.TableName)
                    {
                        //find all parameters
                        object[] localParametersArray = (object[])arrayExpressionColumns[i, 3];

                        string stringColumnName = arrayExpressionColumns[i, 1].ToString();
                        DataColumn columnExpression = dataTableMain.Columns[stringColumnName];
                        string stringExpression = columnExpression.Expression;
                        //set column
                        Control calculatedControl = GetControlByName(stringColumnName);
                        for (int j = 0; j < localParametersArray.Length; j++)
                        {
                            //we are looking on column control named in array, because we can have multiple columns with same parameter
                            string tempControlName = localParametersArray[j].ToString();
                            Control tempControl = GetControlByName(tempControlName);
                            // Parsed with the current culture and written invariantly: '2,5' under
                            // a decimal-comma culture becomes '2.5' in the equation.
                            decimal tempDecimal = decimal.Parse(tempControl.Text);
                            if (tempDecimal < 0)
                            {
                                stringExpression = stringExpression.Replace(tempControlName, "(" + tempDecimal.ToString(CultureInfo.InvariantCulture) + ")");
                            }
                            else
                            {
                                stringExpression =stringExpression.Replace(tempControlName, tempDecimal.ToString(CultureInfo.InvariantCulture));
                            }
                        }

                        decimal tempDec = EquationSolver.SolveEquation("X=" + stringExpression);
                        calculatedControl.Text = tempDec.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Backward computation when the user edits the expression column itself. The first
        /// parameter is replaced by X and the others by their numbers, and
        /// EquationSolver.SolveEquation receives 'total=expression'; its result goes into the first
        /// parameter's control. Example: 'Qty*Price' with total 12 and Price 4 gives '12=X*4'.
        /// Writing that control fires its TextChanged handler, which recomputes the expression
        /// columns forward.
        /// </summary>
        private void ColumnExpressionColumn_Leave(object sender, EventArgs e)
        {
            try
            {
                Control senderControl = (Control)sender;
                for (int i = 0; i < arrayExpressionColumns.GetLength(0); i++)
                {
                    //do something only for sender control
                    if (arrayExpressionColumns[i, 0].ToString() == dataTableMain.TableName && arrayExpressionColumns[i, 1].ToString() == senderControl.Name)
                    {
                        {
                            object[] localParametersArray = (object[])arrayExpressionColumns[i, 3];

                            //take first parameter column
                            string stringParameterToSmartChange = localParametersArray[0].ToString();

                            //first parameter becomes the unknown of the equation
                            string stringTempBaseFreeExpression = dataTableMain.Columns[senderControl.Name].Expression.Replace(stringParameterToSmartChange, "X");

                            string stringConvertedToX = stringTempBaseFreeExpression;
                            string stringNoNegative = stringTempBaseFreeExpression;

                            for (int j = 0; j < localParametersArray.Length; j++)
                            {
                                //we are looking on column control named in array, because we can have multiple columns with same parameter
                                string tempControlName = localParametersArray[j].ToString();
                                Control tempControl = GetControlByName(tempControlName);
                                // The loop also parses the first parameter's control, even though
                                // its name is already gone from the expression. That control's
                                // text must still be a number, or the whole step is abandoned
                                // silently.
                                decimal tempDecimal = decimal.Parse(tempControl.Text);
                                stringConvertedToX = stringConvertedToX.Replace(tempControlName, "CAST ('" + tempDecimal.ToString() + "' AS decimal(18,8))");

                                if (tempDecimal < 0)
                                {
                                    stringNoNegative = stringNoNegative.Replace(tempControlName, "(" + tempDecimal.ToString(CultureInfo.InvariantCulture) + ")");
                                }
                                else
                                {
                                    stringNoNegative = stringNoNegative.Replace(tempControlName, tempDecimal.ToString(CultureInfo.InvariantCulture));
                                }
                            }

                            decimal decimalTotal = decimal.Parse(senderControl.Text);
                            //set value as converted
                            stringConvertedToX = stringConvertedToX.Replace(senderControl.Name, "CAST ('" + decimalTotal.ToString() + "' AS decimal(18,8))");

                            string stringEquation = "";
                            if (decimalTotal < 0)
                            {
                                // A negative total is also parenthesized: -6 gives '(-6)=X*4'.
                                stringEquation = "(" + decimalTotal.ToString(CultureInfo.InvariantCulture) + ")=" + stringNoNegative;
                            }
                            else
                            {
                                stringEquation = decimalTotal.ToString(CultureInfo.InvariantCulture) + "=" + stringNoNegative;
                            }

                            decimal tempDec = EquationSolver.SolveEquation(stringEquation);
                            Control columnToSet = GetControlByName(stringParameterToSmartChange);

                            columnToSet.Text = tempDec.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// F1 in a column's control runs that column's custom method and puts the returned text
        /// into the control. A null result leaves the text unchanged.
        /// </summary>
        private void ColumnCustomFunction_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                Control senderControl = (Control)sender;
                if (e.KeyCode == System.Windows.Forms.Keys.F1)
                {
                    object returnValue = ColumnCustomFunction(dataTableMain.Columns[senderControl.Name]);
                    if (returnValue != null)
                    {
                        senderControl.Text = (string)returnValue;
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                Cursor.Current = Cursors.Default;
            }
        }

        //this function do not test for duplicate names
        private Control GetControlByName(String paramControlName)
        {
            // Returns the first control in this.Controls with that Name, or null when none has it.
            foreach (Control item in this.Controls)
            {
                if (item.Name == paramControlName)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// For each shown key column of type Int16, Int32, UInt16 or UInt32 whose editor is a text
        /// box, fills in the larger of the two next values computed by DataTableUtilities. It runs
        /// during construction, after every control exists, because both calls receive the current
        /// control values. Any exception is swallowed, leaving the text box at '0'.
        /// </summary>
        private void SetNewPrimaryKeyValue()
        {
            try
            {
                foreach (DataColumn itemDataColumn in this.arrayListColumnsToShow)
                {
                    if (itemDataColumn.ExtendedProperties["PrimaryKey"].ToString() == true.ToString())
                    {
                        //set value
                        switch (itemDataColumn.DataType.Name.ToString())
                        {
                            case "Int16":
                            case "Int32":
                            case "UInt16":
                            case "UInt32":
                                OleDbConnection dbConnection = new OleDbConnection(this.opConnectionString);
                                dbConnection.Open();
                                int intNewPrimaryKeyValue = DataTableUtilities.GetLastColumnInPrimaryKeyNewIntValue(dataTableMain, this.getColumnValues(false).ToArray(), dbConnection);
                                int intNewPrimaryKeyValueInMemory = DataTableUtilities.GetLastColumnInPrimaryKeyInMemoryNewIntValue(dataTableMain, this.getColumnValues(false).ToArray(), dbConnection);
                                if (intNewPrimaryKeyValueInMemory > intNewPrimaryKeyValue) { intNewPrimaryKeyValue = intNewPrimaryKeyValueInMemory; }
                                if (GetControlByName(itemDataColumn.ColumnName).Tag.ToString() == "TextBox")
                                {
                                    GetControlByName(itemDataColumn.ColumnName).Text = intNewPrimaryKeyValue.ToString();
                                }
                                dbConnection.Close();
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns SQL that converts a column to text. It gives CStr([col]) when 'Jet' occurs in
        /// the provider name after its first character, and CAST([col] AS varchar) otherwise.
        /// </summary>
        private String ColumnToString(OleDbConnection paramOleDbConnection, DataColumn paramDataColumn)
        {
            try
            {
                String tempStringOle;
                if (paramOleDbConnection.Provider.IndexOf("Jet") > 0)
                {
                    tempStringOle = "CStr([" + paramDataColumn.ColumnName + "])";
                }
                else
                {
                    tempStringOle = "CAST([" + paramDataColumn.ColumnName + "] AS varchar)";
                }
                return tempStringOle;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                Cursor.Current = Cursors.Default;
                return "";
            }
        }

        private void ColumnParameterForValueFunction_Leave(object sender, EventArgs e)
        {
            //the value function is chosen by name and by the number of its parameters

            try
            {
                // Handles every extra-data entry whose ValueFunctionParameters list the control
                // losing focus. It loads ValueFunctionPath, builds the arguments, invokes the
                // static method and writes the result into the entry's own column control. A
                // failing invocation is shown and the next entry is still tried. A failure while
                // building the arguments ends the whole loop through the outer catch.
                Control senderControl = (Control)sender;

                if (arrayDataColumnsExtraData != null)
                {
                    foreach (DataColumnExtraData itemDataArrayColumnExtraData in arrayDataColumnsExtraData)
                    {
                        if (itemDataArrayColumnExtraData.ValueFunctionParameters == null)
                        {
                            continue;
                        }

                        //if this are control for calculation call function
                        if (itemDataArrayColumnExtraData.ValueFunctionParameters.Contains(senderControl.Name))
                        {
                            //set parameters

                            Assembly myAssembly = Assembly.LoadFrom(itemDataArrayColumnExtraData.ValueFunctionPath);
                            MethodInfo[] arrayMethodInfo = myAssembly.GetType(itemDataArrayColumnExtraData.ValueFunctionType).GetMethods();
                            // The type's first public method is the fallback. Any later method
                            // with the configured name and parameter count replaces it, so the
                            // last such method wins.
                            MethodInfo localMethodInfo = arrayMethodInfo[0] ;

                            Type[] types = myAssembly.GetTypes();

                            foreach (MethodInfo tempMethodInfo in arrayMethodInfo)
                            {
                                ParameterInfo[] localArrayParameterInfo = tempMethodInfo.GetParameters();
                                if (tempMethodInfo.Name == itemDataArrayColumnExtraData.ValueFunctionFunction
                                    & localArrayParameterInfo.Length == itemDataArrayColumnExtraData.ValueFunctionParameters.Count)
                                {
                                    localMethodInfo = tempMethodInfo;
                                }
                            }

                            object[] parameters = new object[itemDataArrayColumnExtraData.ValueFunctionParameters.Count];
                            int i = 0;
                            foreach (Object objectParameter in itemDataArrayColumnExtraData.ValueFunctionParameters)
                            {
                                // A parameter with no control is treated as a hidden extra-data
                                // column and passes its stored Value unconverted. A control's
                                // value is converted to the chosen method's parameter type: int or
                                // decimal by parsing its text, anything else as text. Example: Qty
                                // (text '3') and hidden Rate (Value 0.2m), for a method taking
                                // (int, decimal), give {3, 0.2m}.
                                Control tempControl = GetControlByName(objectParameter.ToString());
                                if (tempControl == null)
                                {
                                    foreach (DataColumnExtraData itemDataColumnExtraData in arrayDataColumnsExtraData)
                                    {
                                        if (itemDataColumnExtraData.ColumnName == objectParameter.ToString())
                                        {
                                            parameters[i] = itemDataColumnExtraData.Value;
                                        }
                                    }
                                }
                                else
                                {
                                    ParameterInfo[] localArrayParameterInfo = localMethodInfo.GetParameters();
                                    // Type.GetType with the full name resolves core library types
                                    // such as Int32 and Decimal; the switch compares only the
                                    // short name.
                                    Type specificType = System.Type.GetType(localArrayParameterInfo[i].ParameterType.FullName);
                                    switch (specificType.Name)
                                    {
                                        case "Int32":
                                            parameters[i] = int.Parse(GetControlValue(tempControl).ToString());
                                            break;
                                        case "Decimal":
                                            parameters[i] = decimal.Parse(GetControlValue(tempControl).ToString());
                                            break;
                                        default:
                                            parameters[i] = GetControlValue(tempControl).ToString();
                                            break;
                                    }
                                
                                }
                                i++;
                            }
                            try
                            {
                                object returnObject = localMethodInfo.Invoke(null, parameters);
                                SetControlValue(GetControlByName(itemDataArrayColumnExtraData.ColumnName), returnObject);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message.ToString());
                                Cursor.Current = Cursors.Default;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Writes a value into a control according to its Tag. Decimals go into text boxes with two
        /// to ten decimal places (3m gives '3.00'), and other values go in as text. Combos select
        /// by the value's text, while check boxes and pickers parse it. A null value throws on
        /// ToString, which the calling handlers catch; other Tags are ignored.
        /// </summary>
        private void SetControlValue(Control paramControl, Object paramValue)
        {
            switch (paramControl.Tag.ToString())
                {
                    case "TextBox":
                        if (paramValue.GetType().Name == "Decimal")
                        {
                            paramControl.Text = decimal.Parse(paramValue.ToString()).ToString("0.00########");
                        }
                        else
                        {
                            paramControl.Text = paramValue.ToString();
                        }
                        break;
                    case "ComboBox":
                        MCMultiColumnComboBox myComboBox = (MCMultiColumnComboBox)paramControl;
                        myComboBox.SelectedValue = paramValue.ToString();
                        break;
                    case "CheckBox":
                        CheckBox myCheckBox = (CheckBox)paramControl;
                        myCheckBox.Checked = Boolean.Parse(paramValue.ToString());
                        break;
                    case "DateTimePicker":
                        DateTimePicker myDateTimePicker = (DateTimePicker)paramControl;
                        myDateTimePicker.Value = DateTime.Parse(paramValue.ToString());


                        break;
                }
        }

        /// <summary>
        /// Returns a control's raw value by Tag, or null for any other Tag; callers convert it
        /// themselves.
        /// </summary>
        private Object GetControlValue(Control paramControl)
        {
            switch (paramControl.Tag.ToString())
            {
                case "TextBox":
                    return paramControl.Text;
                case "ComboBox":
                    MCMultiColumnComboBox myComboBox = (MCMultiColumnComboBox)paramControl;
                    return myComboBox.SelectedValue;
                case "CheckBox":
                    CheckBox myCheckBox = (CheckBox)paramControl;
                    return myCheckBox.Checked;
                case "DateTimePicker":
                    DateTimePicker myDateTimePicker = (DateTimePicker)paramControl;
                    return myDateTimePicker.Value;
            }
            return null;
        }

        /// <summary>
        /// Applies the visible extra-data entries. It sets each control's Enabled state, preselects
        /// a combo with the entry's Value text (so Value must not be null there), and attaches
        /// ColumnParameterForValueFunction_Leave to every parameter control that exists. Hidden
        /// parameters have no control and are skipped. Every visible entry must name a column that
        /// has a control.
        /// </summary>
        private void ProcessColumnsExtraData()
        {
            foreach (DataColumnExtraData dataColumnExtraData in arrayDataColumnsExtraData)
            {
                if (dataColumnExtraData.Visible)
                { 
                    Control tempControl = GetControlByName(dataColumnExtraData.ColumnName);
                    
                    tempControl.Enabled = dataColumnExtraData.Enabled;
                    if (tempControl.GetType() == typeof(MCMultiColumnComboBox))
                    {
                        ((MCMultiColumnComboBox)tempControl).SelectedValue = dataColumnExtraData.Value.ToString(); 
                        
                        //move primary key to last on form
                        Control primaryControl = GetControlByName(dataTableMain.Columns[dataTableMain.PrimaryKey.Length + 1].ColumnName);
                        // The control named after the column at position PrimaryKey.Length + 1
                        // (the third column for a one-column key) gets tab index 0. Every control
                        // whose tab index was lower than that control's old index moves to Count +
                        // 1.
                        foreach(Control itemControl in this.Controls)
                        {
                            if (itemControl.TabIndex < primaryControl.TabIndex)
                            {
                                itemControl.TabIndex = this.Controls.Count + 1;
                            }
                        }
                        primaryControl.TabIndex = 0;
                    }

                    //so we can fireEvenets
                    if (dataColumnExtraData.ValueFunctionParameters != null)
                    {
                        foreach (String itemControlName in dataColumnExtraData.ValueFunctionParameters)
                        {
                            tempControl = GetControlByName(itemControlName);
                            if (tempControl != null)
                            {
                                tempControl.Leave += new EventHandler(ColumnParameterForValueFunction_Leave);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calls each column's custom method once during construction. The results are discarded,
        /// so only what a method does to the control it receives takes effect.
        /// </summary>
        private void ProcessColumnsCustomFunctions()
        {
            foreach (DataColumn dataColumn in dataTableMain.Columns)
            {
                ColumnCustomFunction(dataColumn);
            }
        }

        /// <summary>
        /// Creates a 20-by-20 button that opens a nested add form for the parent table. Its Tag
        /// holds the parent table name and the combo, which the click handler unpacks. TabStop is
        /// off, so tabbing skips it. Buttons for two combos on the same parent table share one
        /// Name.
        /// </summary>
        private void CreateAddParentButton(Point paramLocation, Control paramMainControl, string paramParentTableName, ToolTip paramToolTip)
        {
            Button addParent = new Button();
            addParent.Width = 20;
            addParent.Height = 20;
            addParent.Location = paramLocation;
            addParent.Name = "buttonAdd" + paramParentTableName;
            object[] paramArray = { paramParentTableName, paramMainControl };
            addParent.Tag = paramArray;
            addParent.Image = global::DataForms.ResourceImages.add_image;
            paramToolTip.SetToolTip((Control)addParent, ResourceUtility.GetResourceString("strAddText") + ": '" + paramParentTableName + "'");
            addParent.TabStop = false;
            addParent.Click += new System.EventHandler(buttonAddParentRecord_Click);
            this.Controls.Add(addParent);
        }

        /// <summary>
        /// Edit counterpart of CreateAddParentButton, wired to buttonEditParentRecord_Click.
        /// </summary>
        private void CreateEditParentButton(Point paramLocation, Control paramMainControl, string paramParentTableName, ToolTip paramToolTip)
        {
            Button editParent = new Button();
            editParent.Width = 20;
            editParent.Height = 20;
            editParent.Location = paramLocation;
            editParent.Name = "buttonEdit" + paramParentTableName;
            object[] paramArray = { paramParentTableName, paramMainControl };
            editParent.Tag = paramArray;
            editParent.Image = global::DataForms.ResourceImages.edit_image;
            paramToolTip.SetToolTip((Control)editParent, ResourceUtility.GetResourceString("strEditText") + ": '" + paramParentTableName + "'");
            editParent.TabStop = false;
            editParent.Click += new System.EventHandler(buttonEditParentRecord_Click);
            this.Controls.Add(editParent);
        }

        /// <summary>
        /// Delete counterpart, wired to buttonDeleteParentRecord_Click, which asks for confirmation
        /// first.
        /// </summary>
        private void CreateDeleteParentButton(Point paramLocation, Control paramMainControl, string paramParentTableName, ToolTip paramToolTip)
        {
            Button deleteParent = new Button();
            deleteParent.Width = 20;
            deleteParent.Height = 20;
            deleteParent.Location = paramLocation;
            deleteParent.Name = "buttonDelete" + paramParentTableName;
            object[] paramArray = { paramParentTableName, paramMainControl };
            deleteParent.Tag = paramArray;
            deleteParent.Image = global::DataForms.ResourceImages.delete_image;
            paramToolTip.SetToolTip((Control)deleteParent, ResourceUtility.GetResourceString("strDeleteText") + ": '" + paramParentTableName + "'");
            deleteParent.TabStop = false;
            deleteParent.Click += new System.EventHandler(buttonDeleteParentRecord_Click);
            this.Controls.Add(deleteParent);
        }

        /// <summary>
        /// Search counterpart, wired to buttonSearchParentRecord_Click.
        /// </summary>
        private void CreateSearchParentButton(Point paramLocation, Control paramMainControl, string paramParentTableName, ToolTip paramToolTip)
        {
            Button searchParent = new Button();
            searchParent.Width = 20;
            searchParent.Height = 20;
            searchParent.Location = paramLocation;
            searchParent.Name = "buttonSearch" + paramParentTableName;
            object[] paramArray = { paramParentTableName, paramMainControl };
            searchParent.Tag = paramArray;
            searchParent.Image = global::DataForms.ResourceImages.search_image;
            paramToolTip.SetToolTip((Control)searchParent, ResourceUtility.GetResourceString("strSearchText") + ": '" + paramParentTableName + "'");
            searchParent.TabStop = false;
            searchParent.Click += new System.EventHandler(buttonSearchParentRecord_Click);
            this.Controls.Add(searchParent);
        }

        /// <summary>
        /// Builds the info button like the others, but hidden and with no Click handler, so it only
        /// occupies its position.
        /// </summary>
        private void CreateInfoParentButton(Point paramLocation, Control paramMainControl, string paramParentTableName, ToolTip paramToolTip)
        {
            Button searchParent = new Button();
            searchParent.Visible = false;
            searchParent.Width = 20;
            searchParent.Height = 20;
            searchParent.Location = paramLocation;
            searchParent.Name = "buttonInfo" + paramParentTableName;
            object[] paramArray = { paramParentTableName, paramMainControl };
            searchParent.Tag = paramArray;
            searchParent.Image = global::DataForms.ResourceImages.info_image;
            paramToolTip.SetToolTip((Control)searchParent, ResourceUtility.GetResourceString("strInfoText") + ": '" + paramParentTableName + "'");
            searchParent.TabStop = false;
            this.Controls.Add(searchParent);
        }

        /// <summary>
        /// Writes every pending change of opDataSet to the database in one ReadCommitted
        /// transaction; it returns true after the commit and false after a rollback. Each table
        /// found among the database's tables is saved with the chosen commands. Failing rows are
        /// logged and skipped by OnRowUpdated instead of aborting the save, and the post-processing
        /// method runs for every table.
        /// </summary>
        private Boolean SaveData()
        {
            OleDbConnection dbConnection = new OleDbConnection(this.opConnectionString);
            OleDbDataAdapter dbDataAdapter = new OleDbDataAdapter();
            // Rows are accepted only after the commit, so a rollback leaves none accepted.
            dbDataAdapter.AcceptChangesDuringUpdate = false;
            OleDbTransaction dbTransaction = null;
            try
            {
                dbConnection.Open();
                dbTransaction = dbConnection.BeginTransaction(IsolationLevel.ReadCommitted);
                Cursor.Current = Cursors.WaitCursor;
                String errorFileName = Application.StartupPath + @"\Errors.log";
                // The log is emptied at the start, so its presence after the commit means
                // OnRowUpdated skipped at least one row during this save.
                File.Delete(errorFileName);
                //loop through all tables
                //not only selected table bacause all other records are in connected state now so they are probably changed
                for (int i = opDataSet.Tables.Count - 1; i >= 0; i--)
                {
                    // Tables are processed from the last index to the first, so the order in which
                    // tables were added to the DataSet decides the order of their writes.
                    DataTable itemDataTable = opDataSet.Tables[i];
                    
                    //make select for database schema
                    DataTable tablesOLEtable = dbConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                    // Only tables present in the database schema are updated; the other tables
                    // still reach the post-processing step below.
                    DataRow[] tablesOLEtableRows = tablesOLEtable.Select("TABLE_NAME='" + itemDataTable.TableName + "'");
                    //start fill adapter for SELECT command
                    if (tablesOLEtableRows.Length > 0)
                    {
                        dbDataAdapter.SelectCommand = new OleDbCommand("SELECT * FROM [" + itemDataTable.TableName + "]", dbConnection);
                        dbDataAdapter.SelectCommand.Transaction = dbTransaction;

                        // One adapter is reused, with its commands replaced for each table.
                        if (boolLastInWinsConcurrencyControl)
                        {
                            dbDataAdapter.InsertCommand = DataTableUtilities.CreateInsertCommandWherePrimaryKey(itemDataTable.TableName, dbTransaction);
                            dbDataAdapter.InsertCommand.Connection = dbConnection;
                            dbDataAdapter.InsertCommand.Transaction = dbTransaction;

                            dbDataAdapter.UpdateCommand = DataTableUtilities.CreateUpdateCommandWherePrimaryKey(itemDataTable.TableName, dbTransaction);
                            dbDataAdapter.UpdateCommand.Connection = dbConnection;
                            dbDataAdapter.UpdateCommand.Transaction = dbTransaction;

                            dbDataAdapter.DeleteCommand = DataTableUtilities.CreateDeleteCommandWherePrimaryKey(itemDataTable.TableName, dbTransaction);
                            dbDataAdapter.DeleteCommand.Connection = dbConnection;
                            dbDataAdapter.DeleteCommand.Transaction = dbTransaction;
                        }
                        else
                        {
                            OleDbCommandBuilder dbOleDbCommandBuilder = new OleDbCommandBuilder(dbDataAdapter);
                            dbOleDbCommandBuilder.QuotePrefix = "[";
                            dbOleDbCommandBuilder.QuoteSuffix = "]";
                        }
                        //data need to be changed in some way
                        dbDataAdapter.RowUpdated += new OleDbRowUpdatedEventHandler(OnRowUpdated);
                    
                        //execute
                        try
                        {
                            // A RowUpdated handler is attached once per table processed, so it may
                            // run several times for one row. After the first run sets
                            // SkipCurrentRow, the status is no longer ErrorsOccurred and the later
                            // runs do nothing.
                            dbDataAdapter.Update(itemDataTable);
                        }
                        //set all values to original | when delete is occured in table parent with child records we can have
                        //in memory constraint that restrict deleting on memory, so now we will reject this changes
                        catch (Exception ex)
                        {
                            // On a failed Update, both this table and dataTableMain revert to
                            // their last accepted values before the error reaches the outer catch.
                            itemDataTable.RejectChanges();
                            dataTableMain.RejectChanges();
                            throw(new ApplicationException(ex.Message.ToString()));
                        }
                    }
                    //seperate tables data
                    // The rows are taken after Update, so rows that failed and were rejected by
                    // OnRowUpdated are not among them. Deleted and modified rows are taken from
                    // copies, which keep them readable after AcceptChanges.
                    DataRow[] tableRowsAdd = itemDataTable.Select(null, null, DataViewRowState.Added);
                    DataRow[] tableRowsDelete = itemDataTable.Copy().Select(null, null, DataViewRowState.Deleted);
                    DataRow[] tableRowsUpdate = itemDataTable.Copy().Select(null, null, DataViewRowState.ModifiedCurrent);
                    // A null assembly path skips post-processing. Otherwise the static method
                    // receives the three row arrays and the transaction, and an exception from it
                    // rolls the whole save back.
                    if(stringPostProcessingAssemblyPath != null)
                    {
                        Assembly myAssembly = Assembly.LoadFrom(stringPostProcessingAssemblyPath);
                        MethodInfo methodInfo = (myAssembly.GetType(stringPostProcessingAssemblyType)).GetMethod(stringPostProcessingAssemblyFunction);
                        object[] parameters = {tableRowsAdd, tableRowsDelete, tableRowsUpdate, dbTransaction};
                        methodInfo.Invoke(null, parameters);
                    }
                }
                dbTransaction.Commit();
                dbConnection.Close();
                //accept data state change in memory once it is committed
                opDataSet.AcceptChanges();

                // Offers to open the log in Notepad; declining deletes the log.
                if (File.Exists(errorFileName))
                {
                    DialogResult dr = MessageBox.Show("Do you want to view error log.", "Some errors ocurred", MessageBoxButtons.YesNo);
                    if (dr == DialogResult.Yes)
                    {
                        Process p = new System.Diagnostics.Process();
                        p.StartInfo.FileName = "notepad.exe";
                        p.StartInfo.Arguments = errorFileName;
                        p.Start();
                    }
                    else
                    {
                        File.Delete(errorFileName);
                    }
                }
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception ex)
            {
                //data in memory are inconsistent with database becase transaction fail;
                //when the database could not be reached nothing was sent and the changes stay
                if (dbTransaction != null)
                {
                    opDataSet.RejectChanges();
                    dataTableMain.RejectChanges();
                    dbTransaction.Rollback();
                }
                dbConnection.Close();
                MessageBox.Show(ex.Message.ToString());
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// Saves one table with an OleDbCommandBuilder. It reads the table's database schema and
        /// narrows the SELECT to columns present both in memory and in the database; the adapter's
        /// generated commands then write the changes before they are accepted. Errors are shown in
        /// a message box, not thrown.
        /// </summary>
        private void SaveDataTable(String paramTableName)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                OleDbConnection dbConnection = new OleDbConnection(this.opConnectionString);
                dbConnection.Open();
                OleDbDataAdapter dbDataAdapter = new OleDbDataAdapter();
                
                //base for update operations
                dbDataAdapter = new OleDbDataAdapter("SELECT * FROM [" + paramTableName + "]", dbConnection);

                //extract schema so we know what fields we have
                DataTable dbTable = new DataTable("paramTableName");                
                dbDataAdapter.FillSchema(dbTable, SchemaType.Source);


                //GET ONLY AVAILABLE COLUMNS FOR UPDTE
                String stringColumnsToQuery = "SELECT ";
                foreach (DataColumn itemDataColumn in opDataSet.Tables[paramTableName].Columns)
                {
                    if (dbTable.Columns.Contains(itemDataColumn.ColumnName))
                    {
                        stringColumnsToQuery = stringColumnsToQuery + itemDataColumn.ColumnName + ", ";
                    }
                }
                //remove last ,_
                stringColumnsToQuery = stringColumnsToQuery.Remove(stringColumnsToQuery.Length - 2);
                stringColumnsToQuery = stringColumnsToQuery + " FROM [" + paramTableName + "]";

                //fille select commands schema
                dbDataAdapter.SelectCommand = new OleDbCommand(stringColumnsToQuery, dbConnection);

                OleDbCommandBuilder dbOleDbCommandBuilder = new OleDbCommandBuilder(dbDataAdapter);
                dbOleDbCommandBuilder.QuotePrefix = "[";
                dbOleDbCommandBuilder.QuoteSuffix = "]";

                //execute
                dbDataAdapter.Update(opDataSet, paramTableName);

                //acceptall
                opDataSet.Tables[paramTableName].AcceptChanges();

                dbConnection.Close();

                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                Cursor.Current = Cursors.Default;
            }
        }
        
        /// <summary>
        /// Logs a failed row to Errors.log with a timestamp, its state, the error and every column
        /// value. It then marks the row with the error, skips it and rejects its changes, so the
        /// rest of the Update continues. Added and modified rows are logged from their current
        /// version and deleted rows from their original version, the only version a deleted row
        /// still has.
        /// </summary>
        protected static void OnRowUpdated(object sender, OleDbRowUpdatedEventArgs args)
        {
            if (args.Status == UpdateStatus.ErrorsOccurred)
            {
                String errorFileName = Application.StartupPath + @"\Errors.log";
                // File.AppendText creates the log when it is missing and appends otherwise.
                TextWriter tw = File.AppendText(errorFileName);
                //wiew text and close
                tw.WriteLine(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + " Row skiped. Row state:" + args.Row.RowState + " Description:" + args.Errors.Message);
                DataRowVersion rowVersion = DataRowVersion.Original;
                switch (args.Row.RowState)
                {
                    case DataRowState.Added:
                        {
                            rowVersion = DataRowVersion.Current;
                            break;
                        }
                    case DataRowState.Deleted:
                        {
                            rowVersion = DataRowVersion.Original;
                            break;
                        }
                    case DataRowState.Modified:
                        {
                            rowVersion = DataRowVersion.Current;
                            break;
                        }
                }
                foreach (DataColumn itemDataColumn in args.Row.Table.Columns)
                {
                    tw.Write(itemDataColumn.ColumnName + ":" + args.Row[itemDataColumn.ColumnName,rowVersion] + " ");
                }
                tw.WriteLine();
                tw.Close();
                //actual fix
                args.Row.RowError = args.Errors.Message;
                args.Status = UpdateStatus.SkipCurrentRow;
                // RejectChanges removes an added row, restores a modified one and undeletes a
                // deleted one.
                args.Row.RejectChanges();
            }
        }




    }
}
