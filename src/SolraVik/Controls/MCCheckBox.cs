/*
 * Checkbox that turns light yellow while it has focus and resets to the system control colour when
 * it loses focus. It also sends Tab for the Return key and Shift+Tab for Escape, so a user can
 * move through a form from the keyboard.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace SolraVik.Controls
{
	/// <summary>
	/// Summary description for MCCheckBox.
	/// </summary>
	public class MCCheckBox : System.Windows.Forms.CheckBox
	{
		private System.ComponentModel.Container components=null;

		public MCCheckBox()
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
			this.Enter+=new EventHandler(MCCheckBox_Enter);
			this.KeyDown+=new KeyEventHandler(MCCheckBox_KeyDown);
			this.Leave+=new EventHandler(MCCheckBox_Leave);
		}
		#endregion


		#region General Behavior
		private void MCCheckBox_Enter(object sender, EventArgs e) 
		{
			this.BackColor=System.Drawing.Color.FromArgb(255,255,192);
		}

		private void MCCheckBox_Leave(object sender, EventArgs e) 
		{
			this.BackColor=System.Drawing.SystemColors.Control;
		}

		private void MCCheckBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) 
		{
			// SendKeys moves focus along the form's tab order, and the KeyDown event itself is not
			// marked as handled.
			if( e.KeyCode==System.Windows.Forms.Keys.Return )
				System.Windows.Forms.SendKeys.Send("{TAB}");

			if( e.KeyCode==System.Windows.Forms.Keys.Escape )
				System.Windows.Forms.SendKeys.Send("+{TAB}");
		}

		#endregion

	}
}
