using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace SolraVik.Controls
{
	/// <summary>
	/// Summary description for MCDateTimePicker.
	/// </summary>
	public class MCDateTimePicker : System.Windows.Forms.DateTimePicker
	{
		private System.ComponentModel.Container components=null;

		public MCDateTimePicker()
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
			this.Enter+=new EventHandler(MCDateTimePicker_Enter);
			this.KeyDown+=new KeyEventHandler(MCDateTimePicker_KeyDown);
			this.Leave+=new EventHandler(MCDateTimePicker_Leave);
		}
		#endregion


		#region General Behavior
		/// <summary>
		/// Focus turns the background pale yellow; Leave sets ActiveCaptionText whatever colour the
		/// picker had before.
		/// </summary>
		private void MCDateTimePicker_Enter(object sender, EventArgs e) 
		{
			this.BackColor=System.Drawing.Color.FromArgb(255,255,192);
		}

		private void MCDateTimePicker_Leave(object sender, EventArgs e) 
		{
			this.BackColor=System.Drawing.SystemColors.ActiveCaptionText;
		}

		/// <summary>
		/// Return goes to the next control and Escape to the previous one, using the form's tab
		/// order.
		/// </summary>
		private void MCDateTimePicker_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) 
		{
			if( e.KeyCode==System.Windows.Forms.Keys.Return )
				System.Windows.Forms.SendKeys.Send("{TAB}");

			if( e.KeyCode==System.Windows.Forms.Keys.Escape )
				System.Windows.Forms.SendKeys.Send("+{TAB}");
		}

		#endregion

		/// <summary>
		/// A text given to the picker is read as a date in the current culture. Mono's picker
		/// would only read its own display format and throw on the text of a stored date.
		/// </summary>
		public override string Text
		{
			get { return base.Text; }
			set { this.Value = DateTime.Parse(value); }
		}

	}
}
