/*
 * Combo box that highlights itself while focused and moves focus by keyboard: Enter paints a fixed
 * highlight color and selects the text, Leave sets the system ActiveCaptionText color, and KeyDown
 * turns Return into Tab and Escape into Shift+Tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace SolraVik.Controls
{
	/// <summary>
	/// Summary description for MCComboBox.
	/// </summary>
	public class MCComboBox : System.Windows.Forms.ComboBox
	{
		private System.ComponentModel.Container components=null;

		public MCComboBox()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if(components!=null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent() 
		{
			this.KeyDown+=new KeyEventHandler(MCComboBox_KeyDown);
			this.Leave+=new EventHandler(MCComboBox_Leave);
			this.Enter+=new EventHandler(MCComboBox_Enter);
		}
		#endregion


		#region General Behavior
		private void MCComboBox_Enter(object sender, EventArgs e) 
		{
			this.BackColor=System.Drawing.Color.FromArgb(255,255,192);
			// Selecting all the text means the first key typed replaces the current entry instead
			// of adding to it.
			this.SelectAll();
		}

		private void MCComboBox_Leave(object sender, EventArgs e) 
		{
			this.BackColor=System.Drawing.SystemColors.ActiveCaptionText;
		}

		private void MCComboBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) 
		{			
			if( e.KeyCode==System.Windows.Forms.Keys.Return )
				System.Windows.Forms.SendKeys.Send("{TAB}");

			if( e.KeyCode==System.Windows.Forms.Keys.Escape )
				System.Windows.Forms.SendKeys.Send("+{TAB}");
		}

		#endregion

	}
}
