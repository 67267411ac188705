using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SolraVik.Controls
{
	/// <summary>
	/// An MCComboBox whose drop-down shows the listed columns of each bound row side by side, with
	/// the column headers in a first line when ShowColumnHeader is set.
	/// </summary>
	public class MCMultiColumnComboBox : MCComboBox
	{
		public class Column
		{
			public string Name;
			public string Header;

			public Column(string paramName, string paramHeader)
			{
				Name=paramName;
				Header=paramHeader;
			}
		}

		private List<Column> listColumns=new List<Column>();
		private bool boolShowColumns;
		private bool boolShowColumnHeader;
		private const int intColumnWidth=120;

		public MCMultiColumnComboBox()
		{
			this.DrawMode=DrawMode.OwnerDrawVariable;
			this.MeasureItem+=new MeasureItemEventHandler(MCMultiColumnComboBox_MeasureItem);
			this.DrawItem+=new DrawItemEventHandler(MCMultiColumnComboBox_DrawItem);
		}

		public List<Column> Columns
		{
			get { return listColumns; }
		}

		public bool ShowColumns
		{
			get { return boolShowColumns; }
			set { boolShowColumns=value; }
		}

		public bool ShowColumnHeader
		{
			get { return boolShowColumnHeader; }
			set { boolShowColumnHeader=value; }
		}

		/// <summary>
		/// Sizes the drop-down for the bound rows. A list that needs no scroll bar is made ItemHeight
		/// times the item count high, so ItemHeight shares the header line and the list border among
		/// the items.
		/// </summary>
		protected override void OnDataSourceChanged(EventArgs e)
		{
			base.OnDataSourceChanged(e);
			if(boolShowColumns && this.DataManager!=null)
			{
				this.DropDownWidth=Math.Max(this.Width, listColumns.Count*intColumnWidth);
				int intLine=this.Font.Height+2;
				int intCount=Math.Max(this.DataManager.Count, 1);
				this.ItemHeight=(boolShowColumnHeader && intCount<=this.MaxDropDownItems) ? ((intCount+1)*intLine+2+intCount-1)/intCount : intLine;
			}
		}

		/// <summary>
		/// The first item is twice as high when the header is shown, so the header line sits above it.
		/// </summary>
		private void MCMultiColumnComboBox_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			e.ItemHeight=this.Font.Height+2;
			if(boolShowColumns && boolShowColumnHeader && e.Index==0)
				e.ItemHeight*=2;
		}

		private void MCMultiColumnComboBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			if(e.Index<0)
				return;
			object item=this.Items[e.Index];
			Rectangle bounds=e.Bounds;
			// The edit part and a plain combo show only the display text.
			if(!boolShowColumns || listColumns.Count==0 || (e.State & DrawItemState.ComboBoxEdit)!=0)
			{
				e.DrawBackground();
				TextRenderer.DrawText(e.Graphics, this.GetItemText(item), e.Font, bounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
				return;
			}
			int intLineHeight=this.Font.Height+2;
			if(boolShowColumnHeader && e.Index==0 && bounds.Height>=2*intLineHeight)
			{
				Rectangle header=new Rectangle(bounds.X, bounds.Y, bounds.Width, intLineHeight);
				e.Graphics.FillRectangle(SystemBrushes.Control, header);
				DrawColumns(e.Graphics, header, e.Font, SystemColors.ControlText, true, null);
				bounds=new Rectangle(bounds.X, bounds.Y+intLineHeight, bounds.Width, bounds.Height-intLineHeight);
			}
			bool boolSelected=(e.State & DrawItemState.Selected)!=0;
			using(Brush brush=new SolidBrush(boolSelected ? SystemColors.Highlight : e.BackColor))
				e.Graphics.FillRectangle(brush, bounds);
			DrawColumns(e.Graphics, bounds, e.Font, boolSelected ? SystemColors.HighlightText : e.ForeColor, false, item);
		}

		private void DrawColumns(Graphics paramGraphics, Rectangle paramBounds, Font paramFont, Color paramColor, bool paramHeader, object paramItem)
		{
			int intWidth=Math.Max(paramBounds.Width/listColumns.Count, 1);
			for(int i=0; i<listColumns.Count; i++)
			{
				Column column=listColumns[i];
				string text=paramHeader ? column.Header : Convert.ToString(this.FilterItemOnProperty(paramItem, column.Name));
				Rectangle cell=new Rectangle(paramBounds.X+i*intWidth, paramBounds.Y, intWidth, paramBounds.Height);
				TextRenderer.DrawText(paramGraphics, text, paramFont, cell, paramColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
				if(i>0)
					paramGraphics.DrawLine(SystemPens.ControlDark, cell.X, cell.Y, cell.X, cell.Bottom-1);
			}
		}
	}
}
