/*
 * Builds row filter strings for a data table: the user picks a column, an operator and a value,
 * and each Add puts one term in the list box. Accept joins the terms with the chosen and/or joiner
 * and appends, replaces or removes an entry in the filter list. It then passes the whole list to
 * the owning form's ChangeFilter and closes. Choosing a saved filter in the bottom combo box
 * splits it back into terms for editing. The filter list is the combo box's data source, so the
 * combo's selected index doubles as the list index.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using SolraVik.Controls;
using SolraVik.DBUtilities;

namespace SolraVik.Forms.DataForms
{
	/// <summary>
	/// Dialog for building row filter expressions in DataTable.Select syntax and storing them in a
	/// list handed back to the owning form.
	/// </summary>
	public class DataTableFilterForm : System.Windows.Forms.Form
	{
		private SolraVik.Controls.MCTextBox textBoxFind;
		private SolraVik.Controls.MCComboBox comboBoxOperator;
		private SolraVik.Controls.MCComboBox comboBoxColumns;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonAccept;
		/// <summary>
		/// Bound as the data source of mcComboBoxFilters in the constructor, so positions here
		/// match the combo's SelectedIndex.
		/// </summary>
		private ArrayList arrayListFilters = new System.Collections.ArrayList();
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.RadioButton radioAnd;
		private System.Windows.Forms.RadioButton radioOr;
		private SolraVik.Controls.MCComboBox mcComboBoxFilters;
		
		private DataForm myDataTableForm;
		private DataTable myDataTable;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Both the filter list and the table are dereferenced straight away, so neither may be
		/// null.
		/// </summary>
		public DataTableFilterForm(DataForm paramDataTableForm, System.Collections.ArrayList paramFilterStrings, DataTable dataTableMain)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The wait cursor covers filling the combo boxes and is reset once they are filled.
			System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.WaitCursor;
			// Index 0 is always the placeholder, so saved filter indices shift by one while the
			// dialog is open.
			arrayListFilters.Add(ResourceUtility.GetResourceString("strNewFilter"));
			// GetRange copies the caller's list, so edits stay local until Accept.
			arrayListFilters.AddRange(paramFilterStrings.GetRange(0, paramFilterStrings.Count));
			mcComboBoxFilters.DataSource=arrayListFilters;
			buttonAdd.Text = ResourceUtility.GetResourceString("strAdd");
			buttonDelete.Text = ResourceUtility.GetResourceString("strDelete");
			buttonAccept.Text = ResourceUtility.GetResourceString("strAccept");
			
			myDataTableForm=paramDataTableForm;
			myDataTable=dataTableMain;
  
			// Column names are listed in table order; the column combo is a drop-down list, so Add
			// only ever sees one of these names or an empty text when nothing is picked.
			for(int int32Index=0; int32Index < dataTableMain.Columns.Count; int32Index++)
			{
				comboBoxColumns.Items.Add(dataTableMain.Columns[int32Index].ColumnName.ToString());
			}
	   
			// Each operator is written verbatim between the bracketed column and the value in
			// buttonAdd_Click.
			comboBoxOperator.Items.Add("like");
			comboBoxOperator.Items.Add("=");
			comboBoxOperator.Items.Add("<");
			comboBoxOperator.Items.Add("<=");
			comboBoxOperator.Items.Add(">");
			comboBoxOperator.Items.Add(">=");
			comboBoxOperator.Items.Add("<>");

			System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.Default;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataTableFilterForm));
			this.textBoxFind = new SolraVik.Controls.MCTextBox();
			this.comboBoxOperator = new SolraVik.Controls.MCComboBox();
			this.comboBoxColumns = new SolraVik.Controls.MCComboBox();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonAccept = new System.Windows.Forms.Button();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.radioAnd = new System.Windows.Forms.RadioButton();
			this.radioOr = new System.Windows.Forms.RadioButton();
			this.mcComboBoxFilters = new SolraVik.Controls.MCComboBox();
			this.SuspendLayout();
			// 
			// textBoxFind
			// 
			this.textBoxFind.ConvertCommaToDot = false;
			this.textBoxFind.Location = new System.Drawing.Point(271, 13);
			this.textBoxFind.Name = "textBoxFind";
			this.textBoxFind.Numeric = false;
			this.textBoxFind.Size = new System.Drawing.Size(93, 20);
			this.textBoxFind.TabIndex = 2;
			// 
			// comboBoxOperator
			// 
			this.comboBoxOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxOperator.Location = new System.Drawing.Point(178, 12);
			this.comboBoxOperator.Name = "comboBoxOperator";
			this.comboBoxOperator.Size = new System.Drawing.Size(87, 21);
			this.comboBoxOperator.TabIndex = 1;
			// 
			// comboBoxColumns
			// 
			this.comboBoxColumns.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxColumns.Location = new System.Drawing.Point(12, 12);
			this.comboBoxColumns.Name = "comboBoxColumns";
			this.comboBoxColumns.Size = new System.Drawing.Size(160, 21);
			this.comboBoxColumns.TabIndex = 0;
			// 
			// buttonAdd
			// 
			this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonAdd.Image = ((System.Drawing.Image)(resources.GetObject("buttonAdd.Image")));
			this.buttonAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonAdd.Location = new System.Drawing.Point(578, 13);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(67, 21);
			this.buttonAdd.TabIndex = 3;
			this.buttonAdd.Text = "&Add";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDelete.Image = ((System.Drawing.Image)(resources.GetObject("buttonDelete.Image")));
			this.buttonDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonDelete.Location = new System.Drawing.Point(651, 13);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(67, 21);
			this.buttonDelete.TabIndex = 4;
			this.buttonDelete.Text = "&Delete";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonAccept
			// 
			this.buttonAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonAccept.Image = ((System.Drawing.Image)(resources.GetObject("buttonAccept.Image")));
			this.buttonAccept.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonAccept.Location = new System.Drawing.Point(651, 247);
			this.buttonAccept.Name = "buttonAccept";
			this.buttonAccept.Size = new System.Drawing.Size(67, 21);
			this.buttonAccept.TabIndex = 5;
			this.buttonAccept.Text = "&Accept";
			this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
			// 
			// listBox1
			// 
			this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listBox1.FormattingEnabled = true;
			this.listBox1.Location = new System.Drawing.Point(12, 39);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(706, 199);
			this.listBox1.TabIndex = 6;
			// 
			// radioAnd
			// 
			this.radioAnd.AutoSize = true;
			this.radioAnd.Checked = true;
			this.radioAnd.Location = new System.Drawing.Point(379, 12);
			this.radioAnd.Name = "radioAnd";
			this.radioAnd.Size = new System.Drawing.Size(43, 17);
			this.radioAnd.TabIndex = 7;
			this.radioAnd.TabStop = true;
			this.radioAnd.Text = "and";
			this.radioAnd.UseVisualStyleBackColor = true;
			// 
			// radioOr
			// 
			this.radioOr.AutoSize = true;
			this.radioOr.Location = new System.Drawing.Point(428, 12);
			this.radioOr.Name = "radioOr";
			this.radioOr.Size = new System.Drawing.Size(34, 17);
			this.radioOr.TabIndex = 8;
			this.radioOr.Text = "or";
			this.radioOr.UseVisualStyleBackColor = true;
			// 
			// mcComboBoxFilters
			// 
			this.mcComboBoxFilters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mcComboBoxFilters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mcComboBoxFilters.Location = new System.Drawing.Point(12, 248);
			this.mcComboBoxFilters.Name = "mcComboBoxFilters";
			this.mcComboBoxFilters.Size = new System.Drawing.Size(633, 21);
			this.mcComboBoxFilters.TabIndex = 9;
			this.mcComboBoxFilters.SelectedIndexChanged += new System.EventHandler(this.mcComboBoxFilters_SelectedIndexChanged);
			// 
			// DataTableFilterForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(730, 280);
			this.Controls.Add(this.mcComboBoxFilters);
			this.Controls.Add(this.radioOr);
			this.Controls.Add(this.radioAnd);
			this.Controls.Add(this.listBox1);
			this.Controls.Add(this.buttonAccept);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.textBoxFind);
			this.Controls.Add(this.comboBoxOperator);
			this.Controls.Add(this.comboBoxColumns);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "DataTableFilterForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "DataTableFilterForm";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				// An unknown or empty column name throws here and is reported by the catch.
				string stringColumnDataType = myDataTable.Columns[comboBoxColumns.Text].DataType.Name.ToString();
				// DataType.Name is the short type name, such as Int32; any name not listed here,
				// for example String or DateTime, takes the quoted branch.
				switch(stringColumnDataType)        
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
						// Numeric columns take the value unquoted, e.g. [Qty] > 5.
						listBox1.Items.Add("["+comboBoxColumns.Text+"] "+comboBoxOperator.Text+" "+textBoxFind.Text);
					break;
					default:
						// Other types are quoted and single quotes doubled, e.g. O'Neil becomes
						// 'O''Neil'.
						listBox1.Items.Add("["+comboBoxColumns.Text+"] "+comboBoxOperator.Text+" '"+textBoxFind.Text.Replace("'", "''")+"'");
					break;        
				}		
				textBoxFind.Focus();

			}
			catch(System.Exception exception)
			{
				// Errors are shown in a message box and the dialog stays open with its current
				// terms.
				MessageBox.Show(exception.Message.ToString());
				Cursor.Current=Cursors.Default;
			}
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Removes the first item whose text equals the selection, so with duplicate terms
				// the earliest copy goes.
				listBox1.Items.Remove(listBox1.Text);
			}
			catch(System.Exception exception)
			{
				MessageBox.Show(exception.Message.ToString());
				Cursor.Current=Cursors.Default;
			}
		}

		private void buttonAccept_Click(object sender, System.EventArgs e)
		{
			try
			{
				string stringFilter="";

				// Terms are joined in list order, and the one radio choice applies to every join,
				// so a filter is all and or all or.
				for(int int32Index=0; int32Index < listBox1.Items.Count; int32Index++)
				{
					if(radioAnd.Checked)
					{
						// Each term is followed by a five-character joiner; " or  " is padded to
						// five so one trim fits both.
						stringFilter=stringFilter+listBox1.Items[int32Index].ToString() + " and ";
					}
					else
					{
						stringFilter=stringFilter+listBox1.Items[int32Index].ToString() + " or  ";
					}
				}

				// With no terms the filter stays empty and is not trimmed.
				if(stringFilter!="")
				{
					// Drops the trailing joiner, e.g. "[A] = 1 and " becomes "[A] = 1".
					stringFilter=stringFilter.Substring(0, stringFilter.Length-5);
				}

				// An empty filter built from the placeholder is still appended.
				if(mcComboBoxFilters.Text==ResourceUtility.GetResourceString("strNewFilter"))
				{
					arrayListFilters.Add(stringFilter);
				}
				else
					if(stringFilter!="")
					{
						// SelectedIndex counts the placeholder at 0, which is also at 0 in
						// arrayListFilters; e.g. saved filters A and B sit at 1 and 2, so picking
						// B overwrites index 2.
						arrayListFilters[mcComboBoxFilters.SelectedIndex] = stringFilter;
					}
					else
					{
						// An emptied saved filter is removed from the list.
						arrayListFilters.RemoveAt(mcComboBoxFilters.SelectedIndex);
					}
				// Removes the placeholder before handing the list back.
				arrayListFilters.Remove(ResourceUtility.GetResourceString("strNewFilter"));
				// The owning form gets the dialog's own list, and Close runs only if ChangeFilter
				// returns without throwing.
				myDataTableForm.ChangeFilter(arrayListFilters);
				this.Close();
			}
			catch(System.Exception exception)
			{
				MessageBox.Show(exception.Message.ToString());
				Cursor.Current=Cursors.Default;
			}
		}

		/// <summary>
		/// Splits the selected filter back into terms at the five-character joiners so they can be
		/// edited.
		/// </summary>
		private void mcComboBoxFilters_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			listBox1.Items.Clear();
			// The placeholder leaves the list box empty for a new filter.
			if(mcComboBoxFilters.Text==ResourceUtility.GetResourceString("strNewFilter"))
			{
				return;
			}
			string stringFilters=mcComboBoxFilters.Text;

			if(stringFilters!="")
			{

				string stringFindParameter;
				int int32StartIndex=0;

				int int32IndexAnd=0;
				int int32IndexOr=0;							
				int int32CurrentIndex=0;

				// Trace for "[A] = 1 and [B] = 2": " and " is found at 7, so "[A] = 1" is added
				// and the start moves to 12; the next search finds nothing, so "[B] = 2" is added
				// from 12 and the loop ends.
				while(int32CurrentIndex!=-1)
				{
					stringFindParameter=" and ";
					// Joiners inside quoted values are matched as well and split the term.
					int32IndexAnd=stringFilters.IndexOf(stringFindParameter, int32CurrentIndex)  ;
					stringFindParameter=" or  ";
					int32IndexOr=stringFilters.IndexOf(stringFindParameter, int32CurrentIndex);
					int32CurrentIndex=int32IndexAnd;

					// Picks whichever joiner comes first; or wins only if it is found and and is
					// missing or later.
					if(int32IndexOr!=-1&(int32CurrentIndex==-1|int32IndexOr<int32CurrentIndex))
					{
						int32CurrentIndex=int32IndexOr;
					}	
					else
					{
						int32CurrentIndex=int32IndexAnd;
					}

					if(int32CurrentIndex!=-1)
					{
						listBox1.Items.Add(stringFilters.Substring(int32StartIndex,int32CurrentIndex-int32StartIndex));
						// Steps past the joiner; both are five characters long.
						int32CurrentIndex=int32CurrentIndex+stringFindParameter.Length;
						int32StartIndex=int32CurrentIndex;
					}
					else
					{
						listBox1.Items.Add(stringFilters.Substring(int32StartIndex));  
					}
				}	
			}
		}
	}
}
