/*
 * List box with the same focus highlight and key navigation as the other controls here: Enter
 * paints a fixed highlight color, Leave sets the system ActiveCaptionText color rather than the
 * color it had before, and KeyDown sends Tab for Return and Shift+Tab for Escape.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace SolraVik.Controls
{
	/// <summary>
	/// Summary description for MCListBox.
	/// </summary>
	public class MCListBox : System.Windows.Forms.ListBox
	{
		private System.ComponentModel.Container components=null;

		public MCListBox()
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
            			this.KeyDown+=new KeyEventHandler(MCListBox_KeyDown);
			this.Leave+=new EventHandler(MCListBox_Leave);
			this.Enter+=new EventHandler(MCListBox_Enter);
		}
		#endregion


		#region General Behavior
		private void MCListBox_Enter(object sender, EventArgs e) 
		{
			this.BackColor=System.Drawing.Color.FromArgb(255,255,192);
		}

		private void MCListBox_Leave(object sender, EventArgs e) 
		{
			this.BackColor=System.Drawing.SystemColors.ActiveCaptionText;
		}

		private void MCListBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) 
		{			
			// Up and Down are left to the list box itself, so only Return and Escape move focus.
			if( e.KeyCode==System.Windows.Forms.Keys.Return )
				System.Windows.Forms.SendKeys.Send("{TAB}");

			if( e.KeyCode==System.Windows.Forms.Keys.Escape )
				System.Windows.Forms.SendKeys.Send("+{TAB}");
		}

		#endregion

	}
}
