/*
 * Prints or previews the rows of a Windows Forms DataGrid's table through a PrintDocument. Each
 * page holds caption lines, a column-heading band, data rows with optional alternating fills and
 * grid lines, and a centred page number. A constructor stores the grid, table and header texts,
 * then resolves a table style, switches to landscape when the column widths don't fit, and caches
 * page size and margins, in that order because each step reads the one before. The PrintPage
 * handler draws one page per call, while RowCount and PageNumber carry the position between calls
 * and are reset after the last page. Decimal columns with matching names are summed into a SUM
 * extended property, which the last page prints as a totals row.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;

namespace SolraVik.Printing{
    #region DataGridPrinter class members
    /// <summary>
    ///     Summary description for DataGridPrinter.
    /// </summary>
    [System.ComponentModel.LicenseProvider(typeof(SolraVik.Licensing.DorvoZa))]
    public class DataGridPrinter{
        #region Members

        // base margin  for vertical header
        private const int kVerticalCellLeeway = 10;

        private bool    boolValidLicense = false;
        /// <summary>
        /// The document whose PrintPage event drives all drawing; its DefaultPageSettings supply
        /// orientation, paper size and margins for the whole layout.
        /// </summary>
        private PrintDocument  ThePrintDocument;
        private PrintPreviewDialog    ThePrintPreviewDialog; 
        private PrintDialog    ThePrintDialog; 

        /// <summary>
        /// Table whose columns and rows are printed; rows are located in it with Rows.Find, so it
        /// needs a primary key whose columns also appear in the table style.
        /// </summary>
        private DataTable    TheTable; 
        private DataGrid    TheDataGrid; 
        /// <summary>
        /// When false, both the normal and the alternating row fill use a transparent brush, so
        /// rows print with no background colour.
        /// </summary>
        private bool    boolBackColor;
        /// <summary>
        /// Supplies every column width, alignment and colour used in drawing; it is either the
        /// grid's own style mapped to the table's name or one built from the grid's settings.
        /// </summary>
        private DataGridTableStyle    TheDataGridTableStyle; 
        /// <summary>
        /// First header line, drawn 40 units above the top margin; the constructor appends the
        /// edition notice to it when the license check fails.
        /// </summary>
        private string    stringHeader1Text="";
        private string    stringHeader2Text="";
                
        private string    stringFreeEdition = " - DataGridPrinter.Net Free Edition (c) SolraVik www.solravik.example/net";
        /// <summary>
        /// One-based page counter shared across PrintPage calls; it also scales the cumulative
        /// page-full test in DrawRows and goes back to 1 after the last page.
        /// </summary>
        private int     PageNumber = 1;
        /// <summary>
        /// Index in the grid's binding list of the next row to print; it persists across pages so
        /// each page resumes where the previous one stopped, and is zeroed after the last page.
        /// </summary>
        private int     RowCount;
        /// <summary>
        /// Value of RowCount when the current page began, so RowCount minus this value gives a
        /// row's slot on the page.
        /// </summary>
        private int     initialRowCount;

        /// <summary>
        /// Page size in the printed orientation, in the page settings' units; GetDimensions swaps
        /// the paper's width and height in landscape.
        /// </summary>
        private int     PageWidth; 
        private int     PageHeight; 
        private int     TopMargin; 
        private int     BottomMargin; 
        private int     LeftMargin; 
        private int     RightMargin; 

        /// <summary>
        /// Height of the caption band and of every row slot: the grid font's point size plus the
        /// leeway, for example 8.25 + 10 = 18.25.
        /// </summary>
        private float     HeaderHeight; 
        /// <summary>
        /// Three row heights reserved at the bottom of the page; DrawFooter and the page-full test
        /// both use it.
        /// </summary>
        private float     FooterHeight; 
        #endregion

        #region Class Constructors
        /// <summary>
        /// Main class constructor
        /// </summary>
        /// <param name="aGrid"></param>
        /// <param name="aTable"></param>
        public DataGridPrinter(
            System.Windows.Forms.DataGrid aGrid, 
            PrintDocument aPrintDocument, 
            DataTable aTable,
            string paramHeader1Text,
            string paramHeader2Text,
            bool paramBackColor)
        {
            // Any exception is shown in a message box and swallowed, so construction never throws;
            // later calls then work with whatever fields were set before the failure.
            try
            { 
                // Checks the license through the LicenseProvider attribute on the class; a failed
                // check appends the edition notice to the first header line below.
                bool boolValidLicense=System.ComponentModel.LicenseManager.IsValid(typeof(DataGridPrinter));


                #region Initialize datagrid printing support
                // The caller's document is used as is: its page settings may be switched to
                // landscape below, and each construction adds one more PrintPage handler to it.
                ThePrintDocument = aPrintDocument;
                ThePrintDialog = new PrintDialog(); 
                ThePrintPreviewDialog = new PrintPreviewDialog();

                // PrintPage runs once per page for both Print and preview; the handler sets
                // HasMorePages to ask for another page.
                ThePrintDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.ThePrintDocument_PrintPage);
                // Zoom 1 shows the preview at full size rather than fitted to the window.
                ThePrintPreviewDialog.PrintPreviewControl.Zoom = 1; 
                ThePrintPreviewDialog.StartPosition = FormStartPosition.CenterScreen;


                #endregion



                TheDataGrid = aGrid; 
                TheTable = aTable;
                this.stringHeader1Text=paramHeader1Text;
                if(!boolValidLicense) this.stringHeader1Text=this.stringHeader1Text + this.stringFreeEdition;
                this.stringHeader2Text=paramHeader2Text;
                this.boolBackColor = paramBackColor;

                // The order of these three calls matters: the landscape test reads column widths
                // from the table style, and GetDimensions reads the orientation that test may have
                // set.
                GetDataGridTableStyle();

                DecideIfLandscapeIsRequired(); 

                GetDimensions(); 
            }
            catch (Exception e) 
            { 
                MessageBox.Show(e.Message.ToString());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }


        }
        /// <summary>
        /// Constructor without parameter aPrintDocument
        /// </summary>
        /// <param name="aGrid"></param>
        /// <param name="aTable"></param>
        public DataGridPrinter(
            System.Windows.Forms.DataGrid aGrid, 
            DataTable aTable, 
            string paramHeader1Text,
            string paramHeader2Text,
            bool paramBackColor)
        {
            try
            { 
                // Same steps as the other constructor, except that a new PrintDocument is created,
                // so the default printer's page settings apply.
                bool boolValidLicense=System.ComponentModel.LicenseManager.IsValid(typeof(DataGridPrinter));


                #region Initialize datagrid printing support
                ThePrintDocument = new PrintDocument();
                ThePrintDialog = new PrintDialog(); 
                ThePrintPreviewDialog = new PrintPreviewDialog(); 

                ThePrintDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.ThePrintDocument_PrintPage);
                ThePrintPreviewDialog.PrintPreviewControl.Zoom = 1; 
                ThePrintPreviewDialog.StartPosition = FormStartPosition.CenterScreen;


                #endregion



                TheDataGrid = aGrid; 
                TheTable = aTable;
                this.stringHeader1Text=paramHeader1Text;
                if(!boolValidLicense) this.stringHeader1Text=this.stringHeader1Text + this.stringFreeEdition;
                this.stringHeader2Text=paramHeader2Text;
                this.boolBackColor = paramBackColor;

                // As above, style, then orientation, then dimensions, since each step reads the
                // result of the one before.
                GetDataGridTableStyle();

                DecideIfLandscapeIsRequired(); 

                GetDimensions(); 
            }
            catch (Exception e) 
            { 
                MessageBox.Show(e.Message.ToString());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }


        } //public DataGridPrinter(DataGrid aGrid, DataTable aTable)
        #endregion

        #region Support Methods
        #region Drawing Support Methods
        /// <summary>
        /// Draws the column headings
        /// </summary>
        /// <param name="g"></param>
        private void DrawHeader(System.Drawing.Graphics g)
        {
            try
            {
                #region Header line colors
                // All header lines sit above the top margin: the parent-row text is 60 units up,
                // the first header line 40 and the second 20.
                g.DrawString(this.GetParentDataRowString(), TheDataGrid.CaptionFont,
                    new SolidBrush(TheDataGrid.CaptionForeColor),
                    this.LeftMargin,
                    TopMargin - 60,
                    new StringFormat());
                // Below the parent-row text, the first header line and then the second are drawn
                // in the caption font and colour.
                g.DrawString(this.stringHeader1Text, TheDataGrid.CaptionFont,
                    new SolidBrush(TheDataGrid.CaptionForeColor),
                    this.LeftMargin,
                    TopMargin - 40, 
                    new StringFormat());
                g.DrawString(this.stringHeader2Text, TheDataGrid.CaptionFont,
                    new SolidBrush(TheDataGrid.CaptionForeColor),
                    this.LeftMargin,
                    TopMargin - 20, 
                    new StringFormat());
                // Caption band: filled across the full width between the margins at the top
                // margin, one HeaderHeight tall, with the grid caption text drawn over it.
                g.FillRectangle(new SolidBrush(TheDataGrid.CaptionBackColor),
                    LeftMargin, 
                    TopMargin, 
                    PageWidth -  LeftMargin - RightMargin, 
                    HeaderHeight);
                g.DrawString(TheDataGrid.CaptionText,
                    TheDataGrid.CaptionFont,
                    new SolidBrush(TheDataGrid.CaptionForeColor),
                    LeftMargin,
                    TopMargin, 
                    new StringFormat());

                // Heading colours come from the table style, so a built style carries the grid's
                // own header colours.
                SolidBrush TheHeaderForeBrush=new SolidBrush(TheDataGridTableStyle.HeaderForeColor);
                SolidBrush TheHeaderBackBrush=new SolidBrush(TheDataGridTableStyle.HeaderBackColor);
                Pen TheLinePen = new Pen(TheDataGridTableStyle.GridLineColor, 1);

                
                // NoWrap and LineLimit keep each heading on one line, and text too long for its
                // column ends in an ellipsis.
                StringFormat format = new StringFormat(); 
                format.Trimming = StringTrimming.EllipsisCharacter; 
                format.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit; 
                
                // This even split is only a starting value; the loop replaces it with each column
                // style's own width.
                int columnwidth = PageWidth/TheTable.Columns.Count; 
                // rowCountOnPage equals RowCount, so the offset term below is always zero and the
                // heading band sits directly under the caption band, at TopMargin + HeaderHeight.
                int rowCountOnPage = RowCount; 
                float leftMargin = LeftMargin;
                #endregion
                #region Draw single cells
                RectangleF TheHeaderRectangle = new RectangleF(0, 0, 0, 0); 
                RectangleF TheRowRectangle = new RectangleF(0, 0, 0, 0); 
                    
                TheRowRectangle.X = (float)LeftMargin; 
                // The heading band is the row slot directly under the caption band, i.e. slot 0 of
                // the page.
                TheRowRectangle.Y = (float)TopMargin + HeaderHeight + ((RowCount - rowCountOnPage) * (TheDataGrid.Font.SizeInPoints + kVerticalCellLeeway));
                TheRowRectangle.Height = TheDataGrid.Font.SizeInPoints + kVerticalCellLeeway; 
                TheRowRectangle.Width = (float)PageWidth - LeftMargin - RightMargin; 

                g.FillRectangle(TheHeaderBackBrush, TheRowRectangle);

                // Columns are addressed by position in both the table and the style collection, so
                // the style's column order must match the table's column order.
                for (int nCurrentColumn = 0; nCurrentColumn < TheTable.Columns.Count; nCurrentColumn++)
                {
                    columnwidth = TheDataGridTableStyle.GridColumnStyles[nCurrentColumn].Width;
                    // Columns of width zero draw no heading and take no horizontal space.
                    if (columnwidth>0)
                    {
                        // The names match HorizontalAlignment values; the three cases cover that
                        // enum, so the format's alignment is set for every visible column.
                        switch(TheDataGridTableStyle.GridColumnStyles[nCurrentColumn].Alignment.ToString())
                        {
                            case "Left":
                                format.Alignment = StringAlignment.Near;
                                break;
                            case "Right":
                                format.Alignment = StringAlignment.Far;
                                break;
                            case "Center":
                                format.Alignment = StringAlignment.Center;
                                break;
                        }
                        

                        // Heading text comes from the data column itself, not from the column
                        // style's HeaderText.
                        string strValue = TheTable.Columns[nCurrentColumn].ToString(); 

                        TheHeaderRectangle = new RectangleF(
                            leftMargin, 
                            (float)(TopMargin + HeaderHeight + ((RowCount - rowCountOnPage) * (TheDataGrid.Font.SizeInPoints + kVerticalCellLeeway))), 
                            columnwidth, 
                            TheDataGrid.HeaderFont.SizeInPoints + kVerticalCellLeeway); 
                        // A column that would cross the right margin is not drawn, but leftMargin
                        // still advances, so every later column is skipped too; with page width
                        // 850 and right margin 100, a column starting at 700 with width 100 ends
                        // at 800, past 750, and is left out.
                        if( leftMargin + columnwidth <= PageWidth - RightMargin){
                            g.DrawString(strValue, TheDataGrid.HeaderFont, TheHeaderForeBrush, TheHeaderRectangle, format);
                        }
                        leftMargin += columnwidth; 
                    }
                    // The rule under the heading band spans the printable width at the bottom of
                    // the latest heading rectangle, and is drawn on each column pass at that same
                    // height.
                    if(TheDataGrid.GridLineStyle != DataGridLineStyle.None)
                    {
                        g.DrawLine(TheLinePen,
                            LeftMargin, 
                            TheHeaderRectangle.Bottom, 
                            PageWidth - RightMargin, 
                            TheHeaderRectangle.Bottom); 
                    }
                }
                #endregion
            }
            #region Catch Exception
            catch (Exception e) 
            { 
                MessageBox.Show(e.Message.ToString());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            #endregion

        } //private void DrawHeader(System.Drawing.Graphics g)
        /// <summary>
        /// Draws the footer
        /// </summary>
        /// <param name="g"></param>
        private void DrawFooter(System.Drawing.Graphics g, int PageNumber)
        {
            try
            {
                #region Footer string format
                // Same single-line, ellipsis-trimmed format as the headings, centred for the page
                // number.
                StringFormat format = new StringFormat(); 
                format.Trimming = StringTrimming.EllipsisCharacter; 
                format.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit; 
                format.Alignment = StringAlignment.Center;
                #endregion

                #region Draw page counter
                // With FooterHeight 60 the rectangle starts 20 units above the bottom margin line
                // and is 40 tall, so the centred number sits across that line.
                RectangleF TheFooterRectangle = new RectangleF(
                    (float)LeftMargin, 
                    (float)(PageHeight - BottomMargin - FooterHeight/3*1), 
                    PageWidth - LeftMargin - RightMargin, 
                    FooterHeight/3*2); 
                // The page number is always black in the grid's body font.
                g.DrawString(PageNumber.ToString(), TheDataGrid.Font, Brushes.Black, TheFooterRectangle, format);
                #endregion
            }
                #region Catch Exception
            catch (Exception e) 
            { 
                MessageBox.Show(e.Message.ToString());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            #endregion
        } //private void DrawFooter(System.Drawing.Graphics g, int PageNumber)
        /// <summary>
        /// Draws the footer line and filled columns
        /// </summary>
        /// <param name="g"></param>
        private void DrawReportFooter(System.Drawing.Graphics g)
        {
            // Called only after the rows of the last page, to draw a red rule and the column
            // totals below the final row.
            try
            {
                #region Footer string format
                StringFormat format = new StringFormat(); 
                format.Trimming = StringTrimming.EllipsisCharacter; 
                format.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit; 
                format.Alignment = StringAlignment.Center;
                #endregion

                #region Draw footer line
                // Uses the slot just below the last printed row: with initialRowCount 40 and
                // RowCount 45 after five rows, rows fill slots 1 to 5 and the rule sits at the top
                // of slot 6.
                RectangleF TheFooterLineRectangle = new RectangleF(
                    (float)LeftMargin, 
                    (float)TopMargin + HeaderHeight + ((RowCount - initialRowCount + 1) * (TheDataGrid.Font.SizeInPoints + kVerticalCellLeeway)), 
                    PageWidth - LeftMargin - RightMargin, 
                    FooterHeight/3*2); 
                    
                g.DrawLine(Pens.Red, TheFooterLineRectangle.X, TheFooterLineRectangle.Y, TheFooterLineRectangle.X+TheFooterLineRectangle.Width, TheFooterLineRectangle.Y);
                SolidBrush TheForeBrush=new SolidBrush(TheDataGridTableStyle.ForeColor);
                SolidBrush TheBackBrush=new SolidBrush(TheDataGridTableStyle.BackColor);

                int leftMargin = LeftMargin;

                int columnwidth = 0; 

                // Columns are looked up by name here, so each table column needs a column style
                // with the same mapping name.
                foreach (DataColumn TheDataColumn in TheTable.Columns)
                {
                    columnwidth = TheDataGridTableStyle.GridColumnStyles[TheDataColumn.ColumnName].Width;
                    if(columnwidth > 0)
                    {
                        switch(TheDataGridTableStyle.GridColumnStyles[TheDataColumn.ColumnName].Alignment.ToString())
                        {
                            case "Left":
                                format.Alignment = StringAlignment.Near;
                                break;
                            case "Right":
                                format.Alignment = StringAlignment.Far;
                                break;
                            case "Center":
                                format.Alignment = StringAlignment.Center;
                                break;
                        }

                        RectangleF TheLastRowRectangle = new RectangleF(
                            leftMargin, 
                            (float)TopMargin + HeaderHeight + ((RowCount - initialRowCount + 1) * (TheDataGrid.Font.SizeInPoints + kVerticalCellLeeway)), 
                            columnwidth, 
                            TheDataGrid.Font.SizeInPoints + kVerticalCellLeeway); 

                        // The same right-margin rule as the rows, so totals line up under the
                        // printed columns only.
                        if(leftMargin + columnwidth <= PageWidth - RightMargin) 
                        {
                            // Only decimal columns with an accumulated total print; SUM stays null
                            // for every other column after the page-one reset, so those cells stay
                            // blank.
                            if((TheDataColumn.DataType==typeof(decimal))&(TheDataColumn.ExtendedProperties["SUM"]!=null))
                            {
                                // The total is parsed back from its stored text and always printed
                                // with two decimals, whatever format the column uses for its
                                // cells.
                                g.DrawString(
                                    decimal.Parse(TheDataColumn.ExtendedProperties["SUM"].ToString()).ToString("0.00"), 
                                    TheDataGrid.Font, 
                                    TheForeBrush, 
                                    TheLastRowRectangle, 
                                    format);
                            }
                        }
                        leftMargin += columnwidth; 
                    }
                }

                #endregion
            }
                #region Catch Exception
            catch (Exception e) 
            { 
                MessageBox.Show(e.Message.ToString());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            #endregion
        } //private void DrawReportFooter(System.Drawing.Graphics g)
        /// <summary>
        /// Draws the single rows
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        private bool DrawRows(System.Drawing.Graphics g)
        {
            // Bottom edge for the vertical grid lines; it moves down each time a cell is actually
            // drawn.
            int nTopOffset = TopMargin;
            // Collects the bottom of each row slot as a boxed float, for the horizontal rules
            // drawn once the page is done.
            ArrayList TheHorizontalLines = new ArrayList(); 
            // Becomes true only when the page fills before the rows run out, which tells the
            // caller another page is needed.
            bool bContinue=false;

            // Set up the print form for drawing
            try
            { 
                // Set up brushes, pens and formats
                SolidBrush    TheForeBrush = new SolidBrush(TheDataGridTableStyle.ForeColor); 
                // Rows get transparent fills unless background colours were requested.
                SolidBrush TheBackBrush=new SolidBrush(Color.Transparent);
                SolidBrush TheAlternateBackBrush=new SolidBrush(Color.Transparent);
                if(boolBackColor)
                {
                    TheBackBrush = new SolidBrush(TheDataGridTableStyle.BackColor);
                    TheAlternateBackBrush = new SolidBrush(TheDataGridTableStyle.AlternatingBackColor); 
                }
                Pen TheLinePen = new Pen(TheDataGridTableStyle.GridLineColor, 1); 
                StringFormat format = new StringFormat(); 
                format.Trimming = StringTrimming.EllipsisCharacter; 
                format.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit; 

                int columnwidth = PageWidth/TheTable.Columns.Count; 
                // Remembers the first row of this page, so row slots count from 1 under the
                // heading band.
                initialRowCount = RowCount; 

                // Some positioning declarations
                RectangleF TheRowRectangle = new RectangleF(0, 0, 0, 0); 

                // BindingContext used to set which row you want to draw
                CurrencyManager TheBindingContext = (CurrencyManager)TheDataGrid.BindingContext[TheDataGrid.DataSource, TheDataGrid.DataMember];

                // Keep drawing the rows until the page is full or no rows are left
                for(int nCurrentRow=initialRowCount;
                    nCurrentRow < TheBindingContext.Count;
                    nCurrentRow++)
                {
                    // Moving the binding position makes the grid's current row follow it, and
                    // GetPrimaryKeyArray reads the key values from that current row; Rows.Find
                    // then maps them back to the DataRow, so rows print in the binding list's
                    // order.
                    TheBindingContext.Position = nCurrentRow; 
                    // Find searches the table's primary key, and the key array is built in
                    // PrimaryKey column order to match.
                    DataRow TheCurrentDataRow = TheTable.Rows.Find(this.GetPrimaryKeyArray()); 
                    
                    int leftMargin = LeftMargin; 

                    // Decide which color you are going to draw
                    TheRowRectangle.X = LeftMargin; 
                    // Slot number is RowCount - initialRowCount + 1 because slot 0 is the heading
                    // band; for the first row of a page with top margin 100 and height 18.25, Y =
                    // 100 + 18.25 + 18.25 = 136.5.
                    TheRowRectangle.Y = (float)TopMargin + HeaderHeight + ((RowCount - initialRowCount + 1) * (TheDataGrid.Font.SizeInPoints + kVerticalCellLeeway));
                    TheRowRectangle.Height = TheDataGrid.Font.SizeInPoints + kVerticalCellLeeway; 
                    TheRowRectangle.Width = PageWidth - LeftMargin - RightMargin; 

                    // Each row's bottom edge is kept for one horizontal rule under it.
                    TheHorizontalLines.Add(TheRowRectangle.Bottom); 

                    // Parity uses the absolute row index, so the stripe pattern continues unbroken
                    // across page breaks.
                    if(nCurrentRow % 2 == 0){
                        g.FillRectangle(TheBackBrush, TheRowRectangle);
                    }else{
                        g.FillRectangle(TheAlternateBackBrush, TheRowRectangle);
                    }

                    #region Draw single cells
                    // Cells are drawn for table columns, with widths and alignment taken from the
                    // style entry of the same name.
                    foreach (DataColumn TheDataColumn in TheTable.Columns)
                    {
                        columnwidth = TheDataGridTableStyle.GridColumnStyles[TheDataColumn.ColumnName].Width; 

                        // Zero-width columns print nothing and take no space.
                        if(columnwidth > 0)
                        {
                            switch(TheDataGridTableStyle.GridColumnStyles[TheDataColumn.ColumnName].Alignment.ToString())
                            {
                                case "Left":
                                    format.Alignment = StringAlignment.Near;
                                    break;
                                case "Right":
                                    format.Alignment = StringAlignment.Far;
                                    break;
                                case "Center":
                                    format.Alignment = StringAlignment.Center;
                                    break;
                            }

                            RectangleF TheCellRectangle = new RectangleF(
                                leftMargin, 
                                (float)TopMargin + HeaderHeight + ((RowCount - initialRowCount + 1) * (TheDataGrid.Font.SizeInPoints + kVerticalCellLeeway)), 
                                columnwidth, 
                                TheDataGrid.Font.SizeInPoints + kVerticalCellLeeway); 

                            if(leftMargin + columnwidth <= PageWidth - RightMargin) 
                            {
                                // Non-null decimals are formatted with the column style's Format
                                // string, which needs the style to be a DataGridTextBoxColumn; the
                                // built style always is.
                                if(TheDataColumn.DataType==typeof(decimal) && !TheCurrentDataRow.IsNull(TheDataColumn))
                                {
                                    DataGridTextBoxColumn TheTextBoxColumnStyle=((DataGridTextBoxColumn)TheDataGridTableStyle.GridColumnStyles[TheDataColumn.ColumnName]);
                                    
                                    g.DrawString(
                                        decimal.Parse(TheCurrentDataRow[TheDataColumn.ColumnName].ToString()).ToString(TheTextBoxColumnStyle.Format), 
                                        TheDataGrid.Font, 
                                        TheForeBrush, 
                                        TheCellRectangle, 
                                        format);


                                    // A running total is kept only for columns whose name contains
                                    // any of the first five fragments and none of the last one;
                                    // IndexOf here is case-sensitive.
                                    if(((0 <= TheDataColumn.ColumnName.IndexOf("Vrijednost"))||
                                        (0 <= TheDataColumn.ColumnName.IndexOf("Ukupno"))||
                                        (0 <= TheDataColumn.ColumnName.IndexOf("Iznos"))||
                                        (0 <= TheDataColumn.ColumnName.IndexOf("Placeno"))||
                                        (0 <= TheDataColumn.ColumnName.IndexOf("Dug")))&(0 > TheDataColumn.ColumnName.IndexOf("Stanje")))
                                    {


                                        // The reset on page one leaves SUM null, so the first row
                                        // added starts the total from 0.
                                        if(TheDataColumn.ExtendedProperties["SUM"] == null)
                                          TheDataColumn.ExtendedProperties["SUM"]=0;
                                        // The total is stored as a decimal and reparsed through
                                        // its text each time; for example 0 + 12.50 gives 12.50,
                                        // and adding 7.25 gives 19.75.
                                        TheDataColumn.ExtendedProperties["SUM"]=
                                            (decimal.Parse(TheDataColumn.ExtendedProperties["SUM"].ToString())+
                                             decimal.Parse(TheCurrentDataRow[TheDataColumn.ColumnName].ToString()));
                                    }

                                }
                                else if(TheDataColumn.DataType==typeof(DateTime) && !TheCurrentDataRow.IsNull(TheDataColumn))
                                {
                                    string strDateTime;
                                    // Values at exactly midnight print as the short date only; any
                                    // other time prints the full default date and time text.
                                    if(DateTime.Parse(TheCurrentDataRow[TheDataColumn.ColumnName].ToString()).TimeOfDay==new System.TimeSpan())
                                        strDateTime=DateTime.Parse(TheCurrentDataRow[TheDataColumn.ColumnName].ToString()).ToShortDateString();
                                    else
                                        strDateTime=TheCurrentDataRow[TheDataColumn.ColumnName].ToString();
                                    g.DrawString(strDateTime, TheDataGrid.Font, TheForeBrush, TheCellRectangle, format);
                                }
                                else
                                {
                                    // Everything else, including null decimals and dates, prints
                                    // its ToString text, and a DBNull value gives an empty string.
                                    g.DrawString(
                                        TheCurrentDataRow[TheDataColumn.ColumnName].ToString(), 
                                        TheDataGrid.Font, TheForeBrush, TheCellRectangle, format);
                                }

                                // Only drawn cells move the bottom edge, so columns skipped at the
                                // right margin don't affect the vertical lines.
                                nTopOffset = (int)TheCellRectangle.Bottom; 
                            }
                            leftMargin += columnwidth; 

                            
                        }
                    }
                    #endregion

                    // RowCount advances after the row is drawn, so it always names the next row to
                    // print.
                    RowCount++;

                    // Draw lines and stop when the page is full
                    if(RowCount * (TheDataGrid.Font.SizeInPoints + kVerticalCellLeeway) > 
                        (PageHeight - (TopMargin + HeaderHeight + FooterHeight+BottomMargin))*PageNumber)
                    {
                        // Grid lines are drawn after the cells so they lie over the row fills.
                        DrawHorizontalLines(g, TheHorizontalLines); 
                        DrawVerticalGridLines(g, TheLinePen, columnwidth, nTopOffset); 
                        bContinue=true;
                        break;
                    }
                }
                // When the rows run out, the lines are drawn here and false is returned, which
                // tells the caller this is the last page.
                if(!bContinue)
                {
                    DrawHorizontalLines(g, TheHorizontalLines); 
                    DrawVerticalGridLines(g, TheLinePen, columnwidth, nTopOffset); 
                }
            } 
            catch (Exception e) { MessageBox.Show(e.Message.ToString());return false; }
            return bContinue;
        }
        /// <summary>
        /// Summary description for GetParentDataRowString.
        /// </summary>
        private string GetParentDataRowString()
        {
            try
            {
                // Builds "name:value; " pairs for every column of the parent row, or returns an
                // empty string when no parent row is found.
                string TheParentString="";
                // The parent is looked up from the grid's current row, which during DrawHeader is
                // wherever the binding position last stood.
                DataRow TheDataMemberParentDataRow=GetDataMemberParentDataRow();
                if(TheDataMemberParentDataRow!=null)
                {
                    foreach(DataColumn TheDataColumn in TheDataMemberParentDataRow.Table.Columns)
                    {
                        TheParentString=TheParentString + TheDataColumn.ColumnName + ":" + 
                            TheDataMemberParentDataRow[TheDataColumn.ColumnName].ToString() + "; ";
                    }
                }
                return TheParentString;
            }
            catch (Exception e) 
            { 
                MessageBox.Show(e.Message.ToString());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return null;
            }

        } //private void GetParentDataRowString()
        /// <summary>
        /// Summary description for GetDataMemberParentDataRow.
        /// </summary>
        private DataRow GetDataMemberParentDataRow()
        {
            try
            {
                #region Declarations
                DataTable TheParentDataTable;
                //Find position of parent name in datamember
                string TheTableName=TheDataGrid.DataMember;
                // For a DataMember such as "A.B", the text before the first dot is compared with
                // each parent relation's parent table name; without a dot the position is -1, no
                // relation matches, and null is returned.
                int TheParentDataMemberPosition=TheTableName.IndexOf(".");
                #endregion
                #region Find parent datatable relation
                foreach (DataRelation TheDataRelation in TheTable.ParentRelations)
                {
                    if((0 <= TheParentDataMemberPosition)&&(TheDataGrid.DataMember.Substring(0,TheParentDataMemberPosition) == TheDataRelation.ParentTable.TableName))
                    {
                        TheParentDataTable=TheDataRelation.ParentTable;
                        // Without readable key values for the current row, no parent row can be
                        // looked up.
                        if(this.GetPrimaryKeyArray()==null) return null;
                        DataRow TheCurrentDataRow=TheTable.Rows.Find(this.GetPrimaryKeyArray());
                        // The child columns' values from the current row form the lookup key;
                        // Rows.Find on the parent table searches its primary key, so the
                        // relation's parent columns must be that key, in the same order.
                        object[] TheRelationParentObjectArray=new object[TheDataRelation.ChildColumns.Length];
    
                        #region Move from child relation foreign key to parent relation primary key 
                        int nCurrent=0;
                        foreach (DataColumn TheRelationChildColumn in TheDataRelation.ChildColumns)
                        {
                            TheRelationParentObjectArray[nCurrent]=TheCurrentDataRow[TheRelationChildColumn.ColumnName];
                            nCurrent++;
                        }
                        // Returns the first matching relation's parent row, or null when Find has
                        // no match.
                        return TheParentDataTable.Rows.Find(TheRelationParentObjectArray);
                        #endregion
                    }
                }
                return null;
                #endregion
            }
            catch (Exception e) 
            { 
                MessageBox.Show(e.Message.ToString());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return null;
            }

        } //private void GetDataMemberParentDataRow()
        /// <summary>
        /// Summary description for GetPrimaryKeyArray.
        /// </summary>
        private object[] GetPrimaryKeyArray()
        {
            try
            {
                // Shows the wait cursor while key values are read, and restores the default cursor
                // afterwards.
                Cursor.Current=Cursors.WaitCursor;
                ArrayList ThePrimaryKeyValues = new ArrayList(); //table primary key actual values

                for (int nPrimaryIndex = 0; nPrimaryIndex < TheTable.PrimaryKey.Length; nPrimaryIndex++)
                {
                    DataGridCell TheTempGridCell=new DataGridCell();
                    // Every key column is read from the grid's current row.
                    TheTempGridCell.RowNumber = TheDataGrid.CurrentCell.RowNumber;

                    //find table column number
                    int nCurrent=0;
                    // Columns are counted in the resolved table style, the grid's own or the one
                    // built like it. If no style matches a key column, ColumnNumber stays 0.
                    foreach (DataGridColumnStyle TheTempDataGridColumnStyle in TheDataGridTableStyle.GridColumnStyles)
                    {
                        // Finds the key column's position among the style's columns by mapping
                        // name.
                        if(TheTempDataGridColumnStyle.MappingName == TheTable.PrimaryKey[nPrimaryIndex].ColumnName)
                        {
                            TheTempGridCell.ColumnNumber=nCurrent;
                        }
                        nCurrent++;
                    }

                    // The DataGrid indexer returns the value shown in that cell, which becomes one
                    // key part.
                    ThePrimaryKeyValues.Add(TheDataGrid[TheTempGridCell]);
                }        
                Cursor.Current=Cursors.Default;

                // The array follows PrimaryKey order, as Rows.Find expects.
                object[] TheObjectArray=ThePrimaryKeyValues.ToArray();

                return TheObjectArray;
                
            }
            catch (Exception e) 
            { 
                MessageBox.Show(e.Message.ToString());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return null;
            }
        } //private void GetPrimaryKeyArray()
        /// <summary>
        /// Draws horizontal lines on PageWidth
        /// </summary>
        /// <param name="g"></param>
        /// <param name="lines"></param>
        private void DrawHorizontalLines(System.Drawing.Graphics g, ArrayList lines)
        { 
            try
            {
                Pen TheLinePen = new Pen(TheDataGridTableStyle.GridLineColor, 1); 

                // With no grid lines in the grid's style, no rules are drawn.
                if (TheDataGrid.GridLineStyle == DataGridLineStyle.None)
                    return;

                for (int nCurrent = 0; nCurrent < lines.Count; nCurrent++)
                {
                    // Each rule runs from the left to the right margin at the recorded row bottom;
                    // the stored values are floats, so the unboxing cast matches.
                    g.DrawLine(TheLinePen,
                        LeftMargin, 
                        (float)lines[nCurrent], 
                        PageWidth - RightMargin, 
                        (float)lines[nCurrent]);
                }
            }
            catch (Exception e) 
            { 
                MessageBox.Show(e.Message.ToString());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }

        } //private void DrawHorizontalLines(System.Drawing.Graphics g, ArrayList lines)
        /// <summary>
        /// Draws vertical lines
        /// </summary>
        /// <param name="g"></param>
        /// <param name="TheLinePen"></param>
        /// <param name="columnwidth"></param>
        /// <param name="bottom"></param>
        private void DrawVerticalGridLines(System.Drawing.Graphics g, Pen TheLinePen, int columnwidth, int bottom)
        {
            try
            {
                // Vertical lines follow the same grid-line setting as the horizontal rules.
                if (TheDataGrid.GridLineStyle == DataGridLineStyle.None)
                    return;

                float leftMargin = LeftMargin; 

                // Columns are taken by position, so the style's order must match the table's; each
                // line is drawn at a column's right edge, from the top of the heading band down to
                // the bottom edge passed in.
                for (int nCurrent = 0; nCurrent < TheTable.Columns.Count; nCurrent++)
                {
                    // The width passed in is replaced by each style's own width; a zero-width
                    // column puts its line on the same x as the previous one.
                    columnwidth = TheDataGridTableStyle.GridColumnStyles[nCurrent].Width; 
                    g.DrawLine(TheLinePen, 
                        leftMargin + columnwidth, 
                        TopMargin + HeaderHeight, 
                        leftMargin + columnwidth, 
                        (float)bottom); 
                    leftMargin += columnwidth; 
                }
            }
            catch (Exception e) 
            { 
                MessageBox.Show(e.Message.ToString());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        } //private void DrawVerticalGridLines(System.Drawing.Graphics g, Pen TheLinePen, int columnwidth, int bottom)
        /// <summary>
        /// Draws the actual datagrid
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        private bool DrawDataGrid(System.Drawing.Graphics g)
        {
            try
            {
                // Each page is drawn as header, rows, then page number; DrawRows advances RowCount
                // and reports whether more rows remain.
                DrawHeader(g); 
                bool bContinue=DrawRows(g); 
                // The page number comes from the shared counter, which the PrintPage handler
                // increments only after this page is drawn.
                DrawFooter(g, PageNumber); 
                return bContinue; 
            }
                #region Catch Exception
            catch (Exception e) 
            { 
                MessageBox.Show(e.Message.ToString());
                return false;
            }
            #endregion
        } //private bool DrawDataGrid(System.Drawing.Graphics g)
        #endregion

        #region Print Preview and Print
        /// <summary>
        /// Prepares document for print preview
        /// </summary>
        /// <returns></returns>
        public bool PrintPreviewDataGrid()
        {
            try
            {
                #region Setup PrintPreviewDialog window
                ThePrintPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
                ThePrintPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
                // Places the preview at the top-left of the primary screen's working area, at
                // three quarters of its width and height.
                ThePrintPreviewDialog.Top = ((System.Int32)(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Top));
                ThePrintPreviewDialog.Left = ((System.Int32)(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Left));
                ThePrintPreviewDialog.Width = ((System.Int32)(3 * System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / 4));
                ThePrintPreviewDialog.Height = ((System.Int32)(3 * System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height / 4));
                ThePrintPreviewDialog.Document = this.ThePrintDocument;
                ThePrintPreviewDialog.Enabled = true;
                ThePrintPreviewDialog.Name = "printPreviewDialog";
                ThePrintPreviewDialog.Opacity = 1;
                ThePrintPreviewDialog.TransparencyKey = System.Drawing.Color.Empty;
                ThePrintPreviewDialog.Visible = false; 
                // ShowDialog blocks while the preview renders every page through the PrintPage
                // handler; the last page resets the counters, so a later print starts again at
                // page one.
                ThePrintPreviewDialog.ShowDialog(); 
                #endregion

                // Returns true once the preview window closes, and false only when an exception is
                // caught.
                return true; 
            }
            #region Catch Exception
            catch (Exception e) 
            {
                MessageBox.Show(e.Message.ToString());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return false; 
            }
            #endregion
        } // public bool PrintPreviewDataGrid()
        /// <summary>
        /// Prepares document for print
        /// </summary>
        /// <returns></returns>
        public bool PrintDataGrid()
        {
            try
            {
                ThePrintDialog.Document = this.ThePrintDocument;
                // Printing starts only when the user confirms the dialog; the method returns true
                // whether or not anything was printed.
                if(ThePrintDialog.ShowDialog()==DialogResult.OK)
                    ThePrintDocument.Print(); 

                return true; 

            }
            #region Catch Exception
            catch (Exception e) 
            { 
                MessageBox.Show(e.Message.ToString());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return false; 
            }
            #endregion
        } //public bool PrintDataGrid()

        private void ThePrintDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            try
            {
                #region Initial Sum resetting
                // Totals are cleared at the start of each pass, since each pass begins with
                // PageNumber 1.
                if(PageNumber==1)
                {
                    foreach(DataColumn TheDataColumn in TheTable.Columns)
                    {
                        // Remove comes first because Add throws for a key that already exists; the
                        // null value marks a column with no total yet.
                        TheDataColumn.ExtendedProperties.Remove("SUM");
                        TheDataColumn.ExtendedProperties.Add("SUM",null);
                    }
                }
                #endregion

                #region PrintPage event
                
                Graphics g = e.Graphics;
                {
                    // Draws this page and learns whether rows remain beyond it.
                    bool bContinue = DrawDataGrid(g); 
                    if (bContinue) 
                    { 
                        // Asking for another page makes the document call this handler again, and
                        // PageNumber moves on for the footer and the page-full test.
                        e.HasMorePages = true;
                        PageNumber++; 
                    } 
                    else 
                    {
                        // On the last page the totals row is drawn below the final row, then the
                        // counters return to their start values for the next print or preview.
                        DrawReportFooter(g); 
                        RowCount = 0;
                        PageNumber = 1;
                    }
                    
                }
                #endregion
            }
            #region Catch Exception
            catch (Exception ex) 
            { 
                MessageBox.Show(ex.Message.ToString());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            #endregion
        } //private void ThePrintDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)

        #endregion

        #region Preparation methods
        /// <summary>
        /// Gets the passed-on DataGrid's TableStyle (default or set)
        /// </summary>
        private void GetDataGridTableStyle()
        {
            try
            {
                // Retrieve the DataGrid's TableStyle
                bool bTableStyleFound = false; 
                // A style matches when its MappingName equals the table's name; the grid's own
                // style then supplies widths, alignment and colours.
                foreach (DataGridTableStyle TheTableStyle in TheDataGrid.TableStyles)
                {
                    if (TheTableStyle.MappingName == TheTable.TableName)
                    {
                        bTableStyleFound = true;
                        TheDataGridTableStyle = TheDataGrid.TableStyles[TheTable.TableName];
                    }
                }

                // The built style copies the grid's colours and settings and gets one text-box
                // column per table column, in table order, each PreferredColumnWidth wide.
                if(!bTableStyleFound)
                {
                    // table does not have a tablestyle, so build one based off the visual grid as it is
                    TheDataGridTableStyle = new DataGridTableStyle();
                    TheDataGridTableStyle.MappingName = TheTable.TableName;
                    TheDataGridTableStyle.AlternatingBackColor = TheDataGrid.AlternatingBackColor;
                    TheDataGridTableStyle.BackColor = TheDataGrid.BackColor;
                    TheDataGridTableStyle.ColumnHeadersVisible = TheDataGrid.ColumnHeadersVisible;
                    TheDataGridTableStyle.ForeColor = TheDataGrid.ForeColor;
                    TheDataGridTableStyle.GridLineColor = TheDataGrid.GridLineColor;
                    TheDataGridTableStyle.GridLineStyle = TheDataGrid.GridLineStyle;
                    TheDataGridTableStyle.HeaderBackColor = TheDataGrid.HeaderBackColor;
                    TheDataGridTableStyle.HeaderFont = TheDataGrid.HeaderFont;
                    TheDataGridTableStyle.HeaderForeColor = TheDataGrid.HeaderForeColor;
                    TheDataGridTableStyle.LinkColor = TheDataGrid.LinkColor;
                    TheDataGridTableStyle.PreferredColumnWidth = TheDataGrid.PreferredColumnWidth;
                    TheDataGridTableStyle.PreferredRowHeight = TheDataGrid.PreferredRowHeight;
                    TheDataGridTableStyle.ReadOnly = TheDataGrid.ReadOnly;
                    TheDataGridTableStyle.RowHeadersVisible = TheDataGrid.RowHeadersVisible;
                    TheDataGridTableStyle.RowHeaderWidth = TheDataGrid.RowHeaderWidth;
                    TheDataGridTableStyle.SelectionBackColor = TheDataGrid.SelectionBackColor;
                    TheDataGridTableStyle.SelectionForeColor = TheDataGrid.SelectionForeColor;


                    // Now, add the columns from the TheDataGrid
                    DataGridColumnStyle TheDataGridColumnStyle;

                    foreach(DataColumn TheDataColumn in TheTable.Columns)
                    {
                        // Text-box columns let DrawRows read a Format string for decimal values.
                        TheDataGridColumnStyle = new DataGridTextBoxColumn();
                        TheDataGridColumnStyle.MappingName = TheDataColumn.ColumnName;
                        TheDataGridColumnStyle.HeaderText = TheDataColumn.ColumnName;
                        TheDataGridColumnStyle.Width = TheDataGrid.PreferredColumnWidth;
                        TheDataGridTableStyle.GridColumnStyles.Add(TheDataGridColumnStyle);
                        TheDataGridColumnStyle.Dispose();
                    }

                } // } if(!bTableStyleFound)
            } //try
            #region Catch Exception
            catch (Exception e) 
            { 
                MessageBox.Show(e.Message.ToString());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            #endregion

        } //private void GetDataGridTableStyle()
        /// <summary>
        /// Decides if landscape printing is required
        /// </summary>
        private void DecideIfLandscapeIsRequired()
        {
            try
            {
                // Adds column widths onto the left margin; with margins of 100, paper width 850
                // and widths 200, 300 and 300, the total grows to 900, and 900 + 100 is more than
                // 850, so landscape is chosen.
                float columntotalwidth = ThePrintDocument.DefaultPageSettings.Margins.Left; 

                for(int i = 0; i < TheTable.Columns.Count; i++)
                {
                    int columnwidth = TheDataGridTableStyle.GridColumnStyles[i].Width; 
                    // Only visible columns count toward the width.
                    if (columnwidth>0)
                    {
                        columntotalwidth += columnwidth;
                        // The test only ever switches portrait to landscape, never back; once
                        // landscape is set the first operand is false.
                        if((!ThePrintDocument.DefaultPageSettings.Landscape) &
                            (columntotalwidth + ThePrintDocument.DefaultPageSettings.Margins.Right > 
                            ThePrintDocument.DefaultPageSettings.PaperSize.Width))
                        {
                            ThePrintDocument.DefaultPageSettings.Landscape = true; 
                        }
                    }
                }
            } 
            #region Catch Exception
            catch (Exception e) 
            { 
                MessageBox.Show(e.Message.ToString());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            #endregion

        } //private void DecideIfLandscapeIsRequired()
        /// <summary>
        /// Gets dimensions of printable page area
        /// </summary>
        private void GetDimensions()
        {
            try
            {
                #region Get DataGrid PrinterPageSettings
                // PaperSize holds the paper's width and height in portrait, so GetDimensions swaps
                // them when landscape was chosen.
                if(!ThePrintDocument.DefaultPageSettings.Landscape)
                {
                    PageWidth = ThePrintDocument.DefaultPageSettings.PaperSize.Width; 
                    PageHeight = ThePrintDocument.DefaultPageSettings.PaperSize.Height; 
                }
                else
                {
                    // if landscape was set, switch page dimensions
                    PageWidth = ThePrintDocument.DefaultPageSettings.PaperSize.Height; 
                    PageHeight = ThePrintDocument.DefaultPageSettings.PaperSize.Width; 
                }
                // Margins are read as they are set and do not change with orientation.
                TopMargin = ThePrintDocument.DefaultPageSettings.Margins.Top; 
                BottomMargin = ThePrintDocument.DefaultPageSettings.Margins.Bottom; 
                LeftMargin = ThePrintDocument.DefaultPageSettings.Margins.Left; 
                RightMargin = ThePrintDocument.DefaultPageSettings.Margins.Right; 
                // The caption band and every row use the same height, taken from the grid's body
                // font.
                HeaderHeight = TheDataGrid.Font.SizeInPoints + kVerticalCellLeeway; 
                // The footer reserves three row heights, which the page-full test takes from the
                // usable page height.
                FooterHeight = (TheDataGrid.Font.SizeInPoints + kVerticalCellLeeway) * 3;
                #endregion
            }
            #region Catch Exception
            catch (Exception e) 
            { 
                MessageBox.Show(e.Message.ToString());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            #endregion
        } //private void GetDimensions()
        #endregion


        #endregion
    } //public class DataGridPrinter
    #endregion
}
