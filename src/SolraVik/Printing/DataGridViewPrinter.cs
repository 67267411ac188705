/*
 * Prints or previews a bound DataGridView together with the DataTable behind it, split into as
 * many pages as the rows need, and totals some decimal columns. The constructors store the grid,
 * table, header texts and colour flag, pick the page orientation and compute page metrics;
 * PrintDataGridView or PrintPreviewDataGridView then let the PrintDocument raise PrintPage once
 * per page. Each page draws a header, as many rows as fit and a page number, carrying RowCount,
 * initialRowCount, CellPositionY and PageNumber from page to page, while totals build up in each
 * DataColumn's ExtendedProperties["SUM"]. After the last page a totals line is drawn and the
 * counters are reset so the next run starts again from the first row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;

namespace SolraVik.Printing
{
	/// <summary>
	/// LicenseManager.IsValid in both constructors checks against the provider named here; a false
	/// result only changes the first header line.
	/// </summary>
	[LicenseProvider(typeof(SolraVik.Licensing.DorvoZa))]
	public class DataGridViewPrinter
	{
        /// <summary>
        /// Suffix appended to the first header line when the license check fails.
        /// </summary>
        string stringFreeEdition = " - DataGridViewPrinter.Net Free Edition (c) SolraVik www.vendor.example/net";
        /// <summary>
        /// Uses the caller's PrintDocument, so that document's page settings decide the orientation
        /// and page size computed below.
        /// </summary>
        public DataGridViewPrinter(DataGridView aGrid, PrintDocument aPrintDocument, 

                                    DataTable aTable, string paramHeader1Text, 
                                    string paramHeader2Text, bool paramBackColor)
		{
			try
			{
				//  Validacija licence
                bool boolUsedFree = ! LicenseManager.IsValid(typeof(DataGridViewPrinter));


				// The page handler is attached to this document, so every Print or preview of it
				// runs ThePrintDocument_PrintPage.
				ThePrintDocument=aPrintDocument;
				ThePrintDialog=new PrintDialog();
				ThePrintPreviewDialog = new PrintPreviewDialog();
				// Event odgovoran za stampanje strane
				ThePrintDocument.PrintPage+=new PrintPageEventHandler(ThePrintDocument_PrintPage);
				// Zoom 1 opens the preview at 100%.
				ThePrintPreviewDialog.PrintPreviewControl.Zoom=1;
				ThePrintPreviewDialog.StartPosition=FormStartPosition.CenterScreen;

				TheDataGridView=aGrid;
				TheTable=aTable;
                stringHeader1Text = paramHeader1Text;
                if (boolUsedFree) { stringHeader1Text += stringFreeEdition; }
                stringHeader2Text = paramHeader2Text;
                boolBackColor = paramBackColor;

				// Order matters: GetDimensions reads the Landscape flag that
				// DecideIfLandscapeIsRequired may set, and swaps width and height accordingly.
				DecideIfLandscapeIsRequired();
				GetDimensions();
			}
			catch (Exception Ex)
			{
                // A failure is only shown in a message box; the object still exists, with fields
                // set only up to the step that failed.
                MessageBox.Show(Ex.Message.ToString());
                Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Same setup as the other constructor, but it creates its own PrintDocument with default
		/// settings.
		/// </summary>
		public DataGridViewPrinter(DataGridView aGrid, 

                                    DataTable aTable, string paramHeader1Text, 
                                    string paramHeader2Text, bool paramBackColor)
		{
			try
			{
				//  Validacija licence
				bool boolUsedFree = !LicenseManager.IsValid(typeof(DataGridViewPrinter));

				ThePrintDocument=new PrintDocument();
				ThePrintDialog = new PrintDialog();
				ThePrintPreviewDialog=new PrintPreviewDialog();
				// Dogadjaj odgovoran za stampanje
				ThePrintDocument.PrintPage+=new PrintPageEventHandler(ThePrintDocument_PrintPage);
				ThePrintPreviewDialog.PrintPreviewControl.Zoom=1;
				ThePrintPreviewDialog.StartPosition=FormStartPosition.CenterScreen;

				TheDataGridView=aGrid;
				TheTable=aTable;
				stringHeader1Text=paramHeader1Text;
                if (boolUsedFree) { stringHeader1Text += stringFreeEdition; }
				stringHeader2Text=paramHeader2Text;
				boolBackColor=paramBackColor;

				DecideIfLandscapeIsRequired();
				GetDimensions();
			}
			catch (Exception Ex)
			{
                MessageBox.Show(Ex.Message.ToString());
                Cursor.Current = Cursors.Default;
			}
		}
	 
		//	Crtanje header-a - kod kojim se kreira zaglavlje grida
		//======================================================================
		private void DrawHeader(Graphics g)
		{
			// Draws three text lines inside the top margin, 60, 40 and 20 units above TopMargin:
			// the parent row, header 1 and header 2. Below them come a band with the grid's Name
			// at TopMargin and the column caption row under that band. A TopMargin below 60 puts
			// the first line above the page edge.
			try
			{
				// Crta Parent row, above the two header lines
                g.DrawString(GetParentDataRowString(), TheDataGridView.ColumnHeadersDefaultCellStyle.Font, new SolidBrush(TheDataGridView.ColumnHeadersDefaultCellStyle.ForeColor), this.LeftMargin, this.TopMargin - 60, new StringFormat());

				// Crta prvi header redak teksta 
                g.DrawString(stringHeader1Text, TheDataGridView.ColumnHeadersDefaultCellStyle.Font, new SolidBrush(TheDataGridView.ColumnHeadersDefaultCellStyle.ForeColor), this.LeftMargin, this.TopMargin - 40, new StringFormat());

				// Crta drugi header redak teksta
                g.DrawString(stringHeader2Text, TheDataGridView.ColumnHeadersDefaultCellStyle.Font, new SolidBrush(TheDataGridView.ColumnHeadersDefaultCellStyle.ForeColor), this.LeftMargin, this.TopMargin - 20, new StringFormat());

				// Iscrtava boju za header reda grida
				g.FillRectangle(new SolidBrush(TheDataGridView.ColumnHeadersDefaultCellStyle.BackColor), this.LeftMargin,this.TopMargin, this.PageWidth - this.LeftMargin - this.RightMargin, this.HeaderHeight);

				//  Crta tekst naslova grida
				g.DrawString(TheDataGridView.Name, TheDataGridView.ColumnHeadersDefaultCellStyle.Font, new SolidBrush(TheDataGridView.ColumnHeadersDefaultCellStyle.ForeColor), this.LeftMargin, this.TopMargin, new StringFormat());

				SolidBrush  ForeBrush=new SolidBrush(TheDataGridView.ColumnHeadersDefaultCellStyle.ForeColor);
				// Despite its name, this brush holds the header BackColor and fills the caption
				// row.
				SolidBrush	HeaderForeBrush=new SolidBrush(TheDataGridView.ColumnHeadersDefaultCellStyle.BackColor); 
                Pen TheLinePen = new Pen(TheDataGridView.GridColor, 1);
                
				// treba za odredjivanje sirine stupaca
				StringFormat CellFormat = new StringFormat();
				CellFormat.Trimming=StringTrimming.EllipsisCharacter;
				CellFormat.FormatFlags=StringFormatFlags.NoWrap | StringFormatFlags.LineLimit; 

				// Only a starting value; the loop replaces it with each grid column's width.
				int columnwidth = this.PageWidth / TheTable.Columns.Count;
				int columncount=this.RowCount; 
				int left=this.LeftMargin;

                RectangleF r = new RectangleF(0, 0, 0, 0);
                RectangleF rect = new RectangleF(0, 0, 0, 0);

                rect.X = LeftMargin;
                // columncount was just set to RowCount, so the offset term is zero and the caption
                // row always sits at TopMargin + HeaderHeight; with TopMargin 100 and a 10 pt font
                // that is Y 120, height 20.
                rect.Y = this.TopMargin + this.HeaderHeight + ((this.RowCount - columncount) * (TheDataGridView.Font.SizeInPoints + 10));
                rect.Height = (TheDataGridView.Font.SizeInPoints + 10);
                rect.Width = this.PageWidth - this.LeftMargin - this.RightMargin;
                
                    g.FillRectangle(HeaderForeBrush, rect);

				// Walks table columns by index and reads the grid column at the same index, so
				// both collections must list columns in the same order.
				for (int j=0; j < TheTable.Columns.Count; j++)
				{
					columnwidth = TheDataGridView.Columns[j].Width;

					// Zero-width grid columns draw nothing and do not move the left edge.
					if (columnwidth>0)
					{
						// The enum's name text is compared with "Left", "Right" and "Center"; when
						// none matches, CellFormat keeps the alignment it already had.
						string alignment = TheDataGridView.Columns[j].DefaultCellStyle.Alignment.ToString();
						//  Alignment
						switch(alignment) 
						{
							case "Left":CellFormat.Alignment = StringAlignment.Near; break;
							case "Right":CellFormat.Alignment = StringAlignment.Far;break;
							case "Center":CellFormat.Alignment = StringAlignment.Center;break;
						}

                        String columnText = TheTable.Columns[j].ToString();
                        RectangleF r2 = new RectangleF(left, this.TopMargin + this.HeaderHeight + ((this.RowCount - columncount) * (TheDataGridView.Font.SizeInPoints + 10)), columnwidth, TheDataGridView.ColumnHeadersDefaultCellStyle.Font.SizeInPoints + 10);

                        r = r2;
                        // A caption that would cross the right margin is skipped, but left still
                        // advances, so every later caption is skipped too.
                        if (left +  columnwidth <= this.PageWidth - this.RightMargin)
                        {
                        g.DrawString(columnText,TheDataGridView.ColumnHeadersDefaultCellStyle.Font, ForeBrush, r2, CellFormat);
                        }
						left += columnwidth;
					}

					// r holds the last caption rectangle, so each pass draws the same full-width
					// line under the caption row.
					if (TheDataGridView.BorderStyle != BorderStyle.None)
					{
                        g.DrawLine(TheLinePen, this.LeftMargin, r.Bottom, this.PageWidth - this.RightMargin, r.Bottom);  
					}
				}
			}
			catch (Exception Ex)
			{
                MessageBox.Show(Ex.Message.ToString());
                Cursor.Current = Cursors.Default;
			}
		}
	 
		//	footer
		//===========================================================
		private void DrawFooter(Graphics g, int PageNumber)
		{
			
			// Centres the page number in a band that starts one third of FooterHeight above the
			// bottom margin and is two thirds of FooterHeight tall. With FooterHeight 60,
			// PageHeight 1100 and BottomMargin 100, the band runs from Y 980 to 1020.
			try
			{
				// Crta donji desni dio stranice
				StringFormat CellFormat = new StringFormat();
				CellFormat.Trimming=StringTrimming.EllipsisCharacter;
				CellFormat.FormatFlags=StringFormatFlags.NoWrap | StringFormatFlags.LineLimit; 
				CellFormat.Alignment = StringAlignment.Center;

                RectangleF CellBounds = new RectangleF(this.LeftMargin, this.PageHeight - this.BottomMargin - (this.FooterHeight / 3 * 1), this.PageWidth - this.LeftMargin - this.RightMargin, (this.FooterHeight / 3 * 2));

				// Potpis ISPOD TABLICE NEMA

				// Broj stranice
				g.DrawString (PageNumber.ToString(),TheDataGridView.Font,Brushes.Black,CellBounds, CellFormat);
			}
			catch (Exception Ex)
			{
                MessageBox.Show(Ex.Message.ToString());
                Cursor.Current = Cursors.Default;
			}
		}

        //  Crta sumarni redak - originalno u mojoj verziji GridPrinter-a nije planiran, zato sam ga dodao
        //==========================================================================================
        private void DrawReportFooter(Graphics g)
        {
            // Runs only on the last page, after DrawRows has left CellPositionY just below the
            // last printed row. It draws a red line there and writes the column totals under it.
            try
            {
                // Crta donji desni dio stranice
                StringFormat CellFormat = new StringFormat();
                CellFormat.Trimming = StringTrimming.EllipsisCharacter;
                CellFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;
                CellFormat.Alignment = StringAlignment.Center;

                // The totals line sits under the last row, where the red line is drawn.
                RectangleF CellBounds = new RectangleF(this.LeftMargin, this.CellPositionY, this.PageWidth - this.LeftMargin - this.RightMargin, (this.FooterHeight / 3 * 2));

               
                // crta crvenu liniju
                g.DrawLine(Pens.Red, CellBounds.X, this.CellPositionY, CellBounds.X + CellBounds.Width,this.CellPositionY);

                
                //  Crtanje "sumarnog retka"
                int left = this.LeftMargin;
                {

                    SolidBrush ForeBrush = new SolidBrush(TheDataGridView.DefaultCellStyle.ForeColor);
                    SolidBrush BackBrush = new SolidBrush(TheDataGridView.DefaultCellStyle.BackColor);

                    int columnwidth;
                    foreach (DataColumn myColumn in TheTable.Columns)
                    {
                        columnwidth = TheDataGridView.Columns[myColumn.ColumnName].Width;

                        if (columnwidth > 0)
                        {
                            string alignment = TheDataGridView.Columns[myColumn.ColumnName].DefaultCellStyle.Alignment.ToString();
                            //  Alignment
                            switch (alignment)
                            {
                                case "Left": CellFormat.Alignment = StringAlignment.Near; break;
                                case "Right": CellFormat.Alignment = StringAlignment.Far; break;
                                case "Center": CellFormat.Alignment = StringAlignment.Center; break;
                            }

                            RectangleF CellCounterBounds = new RectangleF(left, this.CellPositionY, columnwidth, (TheDataGridView.Font.SizeInPoints + 10));

                            if ( left + columnwidth <= this.PageWidth - this.RightMargin)
                            {
                                // Only decimal columns whose SUM was filled by DrawRows since page
                                // 1 are printed, with two decimals, so a total of 1234.5 shows as
                                // "1234.50".
                                if (myColumn.DataType == typeof(System.Decimal) & (myColumn.ExtendedProperties["SUM"] != null))
                                {
                                    // print sum za decimal
                                    g.DrawString(Decimal.Parse(myColumn.ExtendedProperties["SUM"].ToString()).ToString("0.00"), TheDataGridView.Font, ForeBrush, CellCounterBounds, CellFormat);
                                }
                            }
                            // Moves to the next column whether or not this one fit within the
                            // right margin.
                            left += columnwidth;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message.ToString());
                Cursor.Current = Cursors.Default;
            }

        }

		//  Ovdje stvarno pisemo red tabele
		//==========================================================================================
		private bool DrawRows(System.Drawing.Graphics g)
		{
			// Returns true when the page is full and rows remain, and false when every row is
			// printed or an error occurs. bottom holds the lower edge of the last drawn cell for
			// the vertical lines, and lines collects each row's lower edge.
			int bottom=this.TopMargin;
			ArrayList lines=new ArrayList();

			try
			{
            SolidBrush ForeBrush = new SolidBrush(TheDataGridView.DefaultCellStyle.ForeColor);


			//  redak / cell transparent - default
			SolidBrush cellBackBrush = new SolidBrush(Color.Transparent); 
            SolidBrush cellAlternatingBackBrush = new SolidBrush(Color.Transparent); 

			// Without the colour flag both row brushes stay transparent, so row bands get no
			// visible fill.
			if (boolBackColor==true)
			{
				// redak / cell boja - ako je eksplicitno odabrana
				cellBackBrush = new SolidBrush(TheDataGridView.DefaultCellStyle.BackColor);
				cellAlternatingBackBrush = new SolidBrush(TheDataGridView.AlternatingRowsDefaultCellStyle.BackColor); 
			}

			Pen TheLinePen=new Pen(TheDataGridView.GridColor,1);

			StringFormat CellFormat = new StringFormat();
			CellFormat.Trimming=StringTrimming.EllipsisCharacter;
			int columnwidth = this.PageWidth / TheTable.Columns.Count;

            
            // Marks the first row of this page; RowCount carries on from where the previous page
            // stopped.
            initialRowCount = this.RowCount;

            RectangleF r = new RectangleF(0, 0, 0, 0);
			// The grid's CurrencyManager bounds the loop by its Count, and setting its Position
			// below moves the grid's current row to each row in turn.
			CurrencyManager cm = (CurrencyManager)TheDataGridView.BindingContext[TheDataGridView.DataSource,TheDataGridView.DataMember];
            
            // The offset term is one row, which puts the first data row under the caption row:
            // TopMargin 100 and HeaderHeight 20 give Y 140.
            CellPositionY = this.TopMargin + this.HeaderHeight + ((this.RowCount - initialRowCount + 1) * (TheDataGridView.Font.SizeInPoints + 10));

            // Stampamo sve redove u aktivnom DataGrid-u koji se mogu utrpati (spadaju na stranicu koju pripremamo)
            for (int i = initialRowCount; i < cm.Count; i++)
			{
                // Simulacija listanja reda po red u Data Grid-u - ponovo odredjujemo aktivni red:
				cm.Position = i;

                // trazimo trenutni red u aktivnoj tabeli (u trenutnom data Grid-u)
                DataRow currentRow = TheTable.Rows.Find(GetPrimaryKeyArray());

                // currentRow is the table row whose primary key matches the key values read from
                // the grid after the move to row i, so the table needs a primary key for
                // Rows.Find.
                int left = this.LeftMargin;


                // Boja i ostali formatting reda 

                RectangleF rect = new RectangleF(0, 0, 0, 0);
                rect.X = LeftMargin;
                rect.Y = CellPositionY;
                // RowCount equals i all through the loop, because both start at initialRowCount
                // and advance together, so this is grid row i's height.
                rect.Height = TheDataGridView.Rows[RowCount].Height;
                rect.Width = this.PageWidth - this.LeftMargin - this.RightMargin;

                // Lower edge of each row band, kept for DrawHorizontalLines.
                lines.Add(rect.Bottom);
                   
                // Parity comes from the row index across the whole table, so the alternating
                // colours continue from one page to the next.
                if ((i % 2) == 0) 
                {
                    //If we're printing an even numbered row, then use the back-color for the brush 
                    g.FillRectangle(cellBackBrush, rect);
                }
                else
                {
                    //If we're printing an odd number row, then use the alternating row brush 
                    g.FillRectangle(cellAlternatingBackBrush, rect);
                }

                // Stvarno ispisivanje svih celija reda sa trenutnog Data Grid rn
                CellPositionX = this.LeftMargin;
                foreach (DataColumn myColumn in TheTable.Columns)
                {
                    // Each cell's rectangle uses the grid cell's own size; the text below is drawn
                    // into this rectangle.
                    RectangleF r2 = new RectangleF(CellPositionX, CellPositionY, TheDataGridView.Rows[RowCount].Cells[myColumn.ColumnName].Size.Width, TheDataGridView.Rows[RowCount].Cells[myColumn.ColumnName].Size.Height);
                    // The cell's own style colour is painted over the row band.
                    SolidBrush myCellBackBrush = new SolidBrush(TheDataGridView.Rows[RowCount].Cells[myColumn.ColumnName].Style.BackColor);

                    // Formatiranje cell-a u redu
                    {
                        g.FillRectangle(myCellBackBrush, r2);
                    }
                    // CellPositionX advances for every column, while left advances only for
                    // columns with a width.
                    CellPositionX = CellPositionX + TheDataGridView.Columns[myColumn.ColumnName].Width;

                    columnwidth = TheDataGridView.Columns[myColumn.ColumnName].Width;


                    if (columnwidth > 0)
                    {
                        // Alignment comes from the cell's own Style; when no case matches, the
                        // previous alignment is kept.
                        string alignment = TheDataGridView.Rows[RowCount].Cells[myColumn.ColumnName].Style.Alignment.ToString();
                        //  Alignment
                        switch (alignment)
                        {
                            case "Left": CellFormat.Alignment = StringAlignment.Near; break;
                            case "Right": CellFormat.Alignment = StringAlignment.Far; break;
                            case "Center": CellFormat.Alignment = StringAlignment.Center; break;
                        }

                        // Formatting cell-a
                        RectangleF CellBounds = new RectangleF(left, this.TopMargin + this.HeaderHeight + ((this.RowCount - initialRowCount + 1) * TheDataGridView.Rows[RowCount].Height), columnwidth, TheDataGridView.Rows[RowCount].Height);

                        // Stvarno ispisivanje cell-a
                        if (left +  columnwidth <= this.PageWidth - this.RightMargin)
                        {
                            // Non-null decimals use the grid column's DefaultCellStyle.Format; the
                            // cast requires that grid column to be a DataGridViewTextBoxColumn.
                            if (myColumn.DataType == typeof(System.Decimal) && !currentRow.IsNull(myColumn))
                            {
                                DataGridViewTextBoxColumn column = (DataGridViewTextBoxColumn)TheDataGridView.Columns[myColumn.ColumnName];
                                g.DrawString(Decimal.Parse(currentRow[myColumn.ColumnName].ToString()).ToString(column.DefaultCellStyle.Format), TheDataGridView.Font, ForeBrush, r2, CellFormat);

                                // raculamo suma takvih kolona
                                if (myColumn.ColumnName.IndexOf("Vrijednost") >= 0 || myColumn.ColumnName.IndexOf("Ukupno") >= 0 || myColumn.ColumnName.IndexOf("Iznos") >= 0 || myColumn.ColumnName.IndexOf("Placeno") >= 0 || (myColumn.ColumnName.IndexOf("Dug") >= 0 & myColumn.ColumnName.IndexOf("Stanje") == -1))
                                {
                                    // A running total is kept only for decimal columns whose name
                                    // contains Vrijednost, Ukupno, Iznos or Placeno, or contains
                                    // Dug but not Stanje. SUM starts at 0 with the first value:
                                    // 12.50 and then 7.25 leave it at 19.75. Null cells and cells
                                    // beyond the right margin are never added.
                                    if (myColumn.ExtendedProperties["SUM"] == null) 
                                        myColumn.ExtendedProperties["SUM"] = 0;
                                            
                                    // The total and the cell value are both parsed from their
                                    // string form before they are added.
                                    myColumn.ExtendedProperties["SUM"] = Decimal.Parse(myColumn.ExtendedProperties["SUM"].ToString()) + Decimal.Parse(currentRow[myColumn.ColumnName].ToString());        
                                }
                            }
                            else if (myColumn.DataType == typeof(System.DateTime) && !currentRow.IsNull(myColumn))
                            {
                                // A DateTime whose time is exactly 00:00 prints as a short date
                                // only; any other time prints in full through ToString.
                                string myDate;
                                // ne prikazuj vrijeme ukoliko je 00:00
                                if (DateTime.Parse(currentRow[myColumn.ColumnName].ToString()).TimeOfDay == new TimeSpan(0))
                                {
                                    myDate = DateTime.Parse(currentRow[myColumn.ColumnName].ToString()).ToShortDateString();
                                }
                                else
                                {
                                    myDate = (string)currentRow[myColumn.ColumnName].ToString();
                                }
                                g.DrawString(myDate, TheDataGridView.Font, ForeBrush, r2, CellFormat);
                            }
                            else
                            {
                                g.DrawString(currentRow[myColumn.ColumnName].ToString(), TheDataGridView.Font, ForeBrush, r2, CellFormat);
                            }
                            // Updated only for cells that were drawn, so the vertical lines stop
                            // at the last visible cell.
                            bottom = (int)r2.Bottom;
                        }
                        left += columnwidth;
                    }
                }
    
				// Moves the drawing cursor down by this row's height and points RowCount at the
				// next row.
				CellPositionY=CellPositionY + TheDataGridView.Rows[RowCount].Height;  
				RowCount++;

                // ako je trenutni row DataGrid-a out of page difference između pozicije za novi red i visine stranice koju imamo (oduzmi footer i margin da ga ne diramo) - Y+...= treba biti dovoljno prostora za footer stranice
                // sa ovim imamo mogućnost više-stranica-izvještaja - printanja grida koji pokrivaju više stranica ispisa
				if(CellPositionY > PageHeight - (FooterHeight + BottomMargin)) 
				{
                    // The limit is checked after a row is drawn, so the row that crosses it is
                    // still printed. With PageHeight 1100, FooterHeight 60 and BottomMargin 100,
                    // the break comes once CellPositionY passes 940. Grid lines are finished
                    // before returning, and the next page resumes at RowCount.
                    DrawHorizontalLines(g, lines);
                    DrawVerticalGridLines(g, TheLinePen, columnwidth, bottom);

					{
						return true;	
					}
				}
			}
            // Every remaining row fit on this page, so the grid lines are finished and false ends
            // the document.
            DrawHorizontalLines(g, lines);
            DrawVerticalGridLines(g, TheLinePen, columnwidth, bottom);

			return false;
			}
			catch (Exception Ex)
			{
                // Returning false on error stops further pages for this run.
                MessageBox.Show(Ex.Message.ToString());
				return false;
			}
		}
	 
		//  Sastavi "hijerarhijsko stablo" DataGrid-a (Nadi parent row)
		//=============================================
		private string GetParentDataRowString()
		{
			// Builds "Name:Value; " for every column of the parent row, for example "Id:5; Code:A;
			// ", or an empty string when there is no parent row.
			try
			{
				string myTextString="";
				DataRow myRow = null;

				myRow = GetDataMemberParentDataRow();

				if(myRow!=null)
				{
					foreach(DataColumn myColumn in myRow.Table.Columns)
					{
						myTextString=myTextString + myColumn.ColumnName + ":" + myRow[myColumn.ColumnName].ToString() + "; ";
					}
				}
				return myTextString;
			}
			catch (Exception Ex)
			{
                MessageBox.Show(Ex.Message.ToString());
                Cursor.Current = Cursors.Default;
				// Returns null on error instead of the empty string.
				return null;
			}
		}


		//  Nadi DataTable parent tabele prvi niz koji predstvlja primarni kljuc
		//=========================
		private DataRow GetDataMemberParentDataRow()
		{
			// Looks for a parent relation only when DataMember has the form "Parent.Relation"; the
			// text before the first dot, such as "Master" in "Master.Detail", must equal the
			// relation's parent table name.
			try
			{
				DataTable myMasterDataTable = null;

				foreach(DataRelation myRelation in TheTable.ParentRelations )
				{
					int pos = TheDataGridView.DataMember.IndexOf(".");
					if (pos >= 0 && TheDataGridView.DataMember.Substring(0,pos) == myRelation.ParentTable.TableName)
					{
						myMasterDataTable = myRelation.ParentTable;
						// With no key values there is no current row to follow, so there is no
						// parent.
						if(GetPrimaryKeyArray()==null)
							return null;

						DataRow myCurrentRow = TheTable.Rows.Find(GetPrimaryKeyArray());
						// Copies the current row's child-column values in relation order.
						// Rows.Find then searches the master table's primary key, so the
						// relation's parent columns must be that key in the same order; no match
						// gives null.
						object[] parentKeys=new object[myRelation.ChildColumns.Length];

						int i =0;
						foreach(DataColumn myColumn in myRelation. ChildColumns)
						{
							parentKeys[i] = myCurrentRow[myColumn.ColumnName];
							i++;
						}

						return myMasterDataTable.Rows.Find(parentKeys);
					}
				}
				return null;
			}
			catch (Exception Ex)
			{
                MessageBox.Show(Ex.Message.ToString());
                Cursor.Current = Cursors.Default;
				return null;
			}
		}

		//
		//	Get Primary Key Array
		//=========================
		private object[] GetPrimaryKeyArray()
		{
			// Reads the current row's key values from the grid, not the table. For each primary
			// key column in order, it moves the grid's CurrentCell to the column bound to it in
			// the current row and takes that cell's value. The grid's current cell changes as a
			// side effect, and a table without a primary key yields an empty array.
			try 
			{
                // The wait cursor is set back to default once all keys are read.
                System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.WaitCursor;
 
				// Kreiramo kolekciju tipa Array
				ArrayList keys=new ArrayList();
				 
				//  Tipicno je da ce enum biti 1, jel..

                for (int i = 0; i < TheTable.PrimaryKey.Length; i++)
				{
					//  Sad moramo iscitati state grida u startu na split sekonda?!!!
					{
						int columnCount = 0;
						foreach (DataGridViewColumn myColumn in TheDataGridView.Columns)
						{
							if (myColumn.DataPropertyName==TheTable.PrimaryKey[i].ColumnName)
							{
                                // When no grid column binds this key, CurrentCell stays where it
                                // was and that cell's value is added instead; when several bind
                                // it, the last one wins.
                                TheDataGridView.CurrentCell = TheDataGridView.Rows[TheDataGridView.CurrentCell.RowIndex].Cells[columnCount];
							}
							columnCount++;
						}	
					}
                    keys.Add(TheDataGridView.CurrentCell.Value);
				}
				Cursor.Current = Cursors.Default;


				// "Zatvaramo" kolekciju u polje
				object[] theKeyArray = keys.ToArray();
				return theKeyArray;
			}
			catch (Exception Ex)
			{
                MessageBox.Show(Ex.Message.ToString());
                Cursor.Current = Cursors.Default;
				return null;
			}
		}

		//
		//	 Draw Horizontal row lines
		//======================================================
		private void DrawHorizontalLines(System.Drawing.Graphics g, System.Collections.ArrayList lines)
		{
			// Draws a full-width line at each stored row bottom, or nothing when the grid has no
			// border; each entry is a boxed float and is unboxed with a float cast.
			try
			{
				Pen myPen = new Pen(TheDataGridView.GridColor,1);
				if (TheDataGridView.BorderStyle==BorderStyle.None)
					return;

				for (int i = 0; i < lines.Count; ++i)
				{
                    g.DrawLine(myPen, LeftMargin, ((float)lines[i]), PageWidth - RightMargin, (float)lines[i]);
				}
			}
			catch (Exception Ex)
			{
                MessageBox.Show(Ex.Message.ToString());
                Cursor.Current = Cursors.Default;
			}
		}

		//
		//	Draw Vertical lines GridLines
		//=================================================
		private void DrawVerticalGridLines(System.Drawing.Graphics g, Pen TheLinePen, int columnwidth, int bottom)
		{
			// The columnwidth argument is replaced inside the loop. A line is drawn at the right
			// edge of each grid column, from the top of the caption row down to bottom; a
			// zero-width column repeats the previous line.
			try
			{
			if (TheDataGridView.BorderStyle==BorderStyle.None)
				return;

			float left = this.LeftMargin;

            //  Za svaki column grida
			for (int i=0; i < TheTable.Columns.Count; ++i)
			{
				columnwidth = TheDataGridView.Columns[i].Width;
				g.DrawLine(TheLinePen,left+columnwidth,this.TopMargin + this.HeaderHeight,left+columnwidth,bottom);
				left += columnwidth;
			}
			}
			catch (Exception Ex)
			{
                MessageBox.Show(Ex.Message.ToString());
                Cursor.Current = Cursors.Default;
			}

		}

		//
		//	Draw Entire dataGridView
		//=================================================
		private bool DrawDataGridView(System.Drawing.Graphics g)
		{
			// Draws the header, then the rows, then the page number, and passes on whether
			// DrawRows still has rows left.
			try
			{
				DrawHeader(g);
				// True=ima jos redaka za ispis, false nema
				bool bContinue=DrawRows(g);
				DrawFooter(g,this.PageNumber);

				return bContinue;
			}
			catch(Exception Ex)
			{
                MessageBox.Show(Ex.Message.ToString());
				return false;
			}
		}

		//
		//	Preview Print 
		//=================================================
		public bool PrintPreviewDataGridView()
		{
			// Sizes the preview to three quarters of the primary screen's working area at its
			// top-left corner, so a 1920×1040 area gives 1440×780.
			try
			{
				ThePrintPreviewDialog.AutoScrollMargin= new System.Drawing.Size(0,0);
				ThePrintPreviewDialog.AutoScrollMinSize= new System.Drawing.Size(0,0);
				ThePrintPreviewDialog.Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Top;
				ThePrintPreviewDialog.Left = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Left;
                ThePrintPreviewDialog.Width = (3 * System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / 4);
                ThePrintPreviewDialog.Height = (3 * System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height / 4);
				ThePrintPreviewDialog.Document=ThePrintDocument;
				ThePrintPreviewDialog.Enabled=true;
				ThePrintPreviewDialog.Name="printPreviewDialog";
				ThePrintPreviewDialog.Opacity=1;
				ThePrintPreviewDialog.TransparencyKey=System.Drawing.Color.Empty;
				ThePrintPreviewDialog.Visible=false;
				// Prikaz PrintPreview dijaloga
				ThePrintPreviewDialog.ShowDialog();
				// Reached only after the modal preview closes; the preview itself raised PrintPage
				// for every page.
				return true;

			}
			catch (Exception Ex)
			{
                MessageBox.Show(Ex.Message.ToString());
                Cursor.Current = Cursors.Default;
				return false;
			}
		}
	 
		//
		//	Print
		//=================================================
		public bool PrintDataGridView()
		{
			try
			{
				// Prints only when the user confirms the dialog, yet still returns true when the
				// user cancels.
				ThePrintDialog.Document=ThePrintDocument;
				if (ThePrintDialog.ShowDialog()==DialogResult.OK)
					ThePrintDocument.Print();	
				return true;
			}
			catch (Exception Ex)
			{
                MessageBox.Show(Ex.Message.ToString());
                Cursor.Current = Cursors.Default;
				return false;
			}
		}
		
		//
		//	Print document method
		//=================================================
		private void ThePrintDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			// On page 1 every column's SUM is reset to null. Remove comes first because Add on a
			// Hashtable-based collection throws when the key already exists. Totals therefore
			// restart for each preview or print run.
			try
			{
                if (PageNumber == 1)
                {
                    foreach (DataColumn myColumn in TheTable.Columns)
                    {
                        myColumn.ExtendedProperties.Remove ("SUM");
                        myColumn.ExtendedProperties.Add("SUM", null);
                    }
                }

				Graphics g = e.Graphics;
				bool isThereStillTableToPrint = DrawDataGridView(g);
                
                
				// More rows remain, so the document asks for another page and the page number
				// advances.
				if (isThereStillTableToPrint==true)
				{
					e.HasMorePages=true; 
					this.PageNumber++;
				}
				else
				{
                    // On the last page the totals are drawn at CellPositionY. RowCount and
                    // PageNumber are then reset, so a later print or preview starts from the first
                    // row.
                    DrawReportFooter(g); 
                    this.RowCount=0;
                    this.PageNumber=1;
				}
			}
			catch(Exception Ex)
			{
                MessageBox.Show(Ex.Message.ToString());
                Cursor.Current = Cursors.Default;
			}
		}
	 
		//
		//  Kupljenje podataka o data grid table style
		//===============================================
		private void GetDataGridTableStyle()
		{
		}

		//
		//  Ukoliko tabela ne stane na uspravnu stranicu (Columni grida idu desno), okreni stranicu (Landscape)
		//===============================================
		private void DecideIfLandscapeIsRequired()
		{
			// Adds the left margin and the width of every visible grid column, and turns the page
			// to landscape when that sum plus the right margin is wider than the paper. Margins of
			// 100, paper 850 wide and columns of 300, 250 and 250 give 1000 > 850, so landscape is
			// set.
			try
			{
				float TotalColumnWidth = this.ThePrintDocument.DefaultPageSettings.Margins.Left;

				for (int j=0; j < TheTable.Columns.Count; j++)
				{
					int columnwidth = TheDataGridView.Columns[j].Width;

					if (columnwidth>0)
					{
						TotalColumnWidth+=columnwidth;
						// Once landscape is set, no more checks run, and the orientation is never
						// switched back to portrait here.
						if (!this.ThePrintDocument.DefaultPageSettings.Landscape)
						{
							if (TotalColumnWidth + ThePrintDocument.DefaultPageSettings.Margins.Right >
								ThePrintDocument.DefaultPageSettings.PaperSize.Width )
							{
								this.ThePrintDocument.DefaultPageSettings.Landscape=true;
							}
						}
					}
				}
			}
			catch (Exception Ex)
			{
                MessageBox.Show(Ex.Message.ToString());
                Cursor.Current = Cursors.Default;
			}
		}

		//  Vrati dimenzije aktualne stranice grida - koliko stane teksta na stranicu Y greb
		//===============================================
		private void GetDimensions()
		{
			// Takes the page size from PaperSize, swapping width and height in landscape, and
			// copies the four margins from the document's default page settings.
			try
			{
                        if (!ThePrintDocument.DefaultPageSettings.Landscape)
                        {
                            PageWidth = ThePrintDocument.DefaultPageSettings.PaperSize.Width;
                            PageHeight = ThePrintDocument.DefaultPageSettings.PaperSize.Height;
                        }
                        else
                        {
                            PageWidth = ThePrintDocument.DefaultPageSettings.PaperSize.Height;
                            PageHeight = ThePrintDocument.DefaultPageSettings.PaperSize.Width;

                        }
                        TopMargin = this.ThePrintDocument.DefaultPageSettings.Margins.Top;
                        BottomMargin = this.ThePrintDocument.DefaultPageSettings.Margins.Bottom;
                        LeftMargin = this.ThePrintDocument.DefaultPageSettings.Margins.Left;
                        RightMargin = this.ThePrintDocument.DefaultPageSettings.Margins.Right;

                        // Header and row height are font size plus 10 and the footer is three such
                        // rows, so a 10 pt font gives 20 and 60.
                        HeaderHeight = (TheDataGridView.Font.SizeInPoints + 10);
                        FooterHeight = (TheDataGridView.Font.SizeInPoints + 10) * 3;

                        CellPositionX = LeftMargin;
                        // At construction RowCount and initialRowCount are both 0, so the cursor
                        // starts one row below the header.
                        CellPositionY = TopMargin + HeaderHeight + ((RowCount - initialRowCount + 1) * (TheDataGridView.Font.SizeInPoints + 10));
			}
			catch (Exception Ex)
			{
                MessageBox.Show(Ex.Message.ToString());
                Cursor.Current = Cursors.Default;
			}

		}
	 
		// Member Variables
		private const int kVerticalCellLeeway = 10;
		private bool boolValidLicense;
		/// <summary>
		/// Starts at 1, grows by one per extra page, and returns to 1 after the last page.
		/// </summary>
		private		int		PageNumber			= 1;
		/// <summary>
		/// Index of the next row to print; it survives between pages and is reset after the last
		/// page.
		/// </summary>
		private		int		RowCount			=0;
        /// <summary>
        /// Index of the first row on the page being drawn.
        /// </summary>
        private		int		initialRowCount;
		private		float	CellPositionX;
		/// <summary>
		/// Vertical drawing cursor: DrawRows moves it down row by row and DrawReportFooter draws
		/// the totals line at its final value.
		/// </summary>
		private		float	CellPositionY;
		/// <summary>
		/// Page size and margins, filled by GetDimensions in the units of the page settings.
		/// </summary>
		private		int		PageWidth			=0;
		private		int		PageHeight			=0;
		private		int		TopMargin			=0;
		private		int		BottomMargin		=0;
		private		int		LeftMargin			=0;
		private		int		RightMargin			=0;
		/// <summary>
		/// Height of the title band and of one caption row.
		/// </summary>
		private		float	HeaderHeight		=0;
		private		float	FooterHeight		=0;

		/// <summary>
		/// Header lines drawn above the grid; the first may carry the license suffix.
		/// </summary>
		private		string	stringHeader1Text="";
		private		string	stringHeader2Text="";

        
        // dodal za print preview
		private	PrintDocument ThePrintDocument;
        /// <summary>
        /// Shown by PrintPreviewDataGridView for this printer's document.
        /// </summary>
        private PrintPreviewDialog ThePrintPreviewDialog;
		private	PrintDialog ThePrintDialog;

        // Column print tabele u Grid-u
        private DataTable TheTable;
        /// <summary>
        /// Source of column widths, styles, fonts and the current row; its column order must match
        /// TheTable's.
        /// </summary>
        private DataGridView TheDataGridView;
		// Da li se treba printati boja grida
		private		bool	boolBackColor;
		// Stil koji je pridjeljen View-u na formi
		private System.Windows.Forms.DataGridTableStyle TheDataGridTableStyle;
	}
}
