/*
 * Text box that highlights itself while focused, moves focus by keyboard and can limit typing to
 * numbers. Enter saves the current background, paints a highlight and selects all text, and Leave
 * restores the saved color. In numeric mode KeyDown decides whether the key is allowed and stores
 * that in a flag. KeyPress fires after KeyDown for the same key, reads that flag to drop the
 * character, and swaps a typed comma for a period.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace SolraVik.Controls
{
	/// <summary>
	/// Summary description for MCTextBox.
	/// </summary>
	public class MCTextBox : System.Windows.Forms.TextBox
	{
        private System.ComponentModel.Container components = null;
        private bool boolNonNumericInput;
		private bool boolNumeric=false;
        
        /// <summary>
        /// Turning numeric mode on also right-aligns the text and turns comma conversion on.
        /// Turning it off leaves the alignment as it is and turns conversion off, so set
        /// ConvertCommaToDot after Numeric to override it.
        /// </summary>
        public bool Numeric
		{
			get
			{
				return boolNumeric;
			}
			set
			{
				boolNumeric=value;
                ConvertCommaToDot = value;
				if(value)
				{
					TextAlign=HorizontalAlignment.Right;
				}
			}
		}

        public bool ConvertCommaToDot
        {
            get
            {
                return boolConvertCommaToDot;
            }
            set
            {
                boolConvertCommaToDot = value;
            }
        }
        private bool boolConvertCommaToDot = true;

		/// <summary>
		/// Holds the background saved on Enter so that Leave can restore it; its starting value is
		/// used only if Leave runs before any Enter.
		/// </summary>
		private System.Drawing.Color colorPrevious = System.Drawing.SystemColors.ActiveCaptionText;

		public MCTextBox()
		{	
			InitializeComponent();
		}

		private void MCTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// In a multiline box Return and the arrow keys are left to the text box itself, so
			// they move focus only in single-line mode.
			if (!this.Multiline)
            {
                #region Navigation
 				if(e.KeyCode==System.Windows.Forms.Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Down)
                    System.Windows.Forms.SendKeys.Send("{TAB}");

				if( e.KeyCode==System.Windows.Forms.Keys.Up )
                    System.Windows.Forms.SendKeys.Send("+{TAB}");
                #endregion
            }

            if( e.KeyCode==System.Windows.Forms.Keys.Escape )
                System.Windows.Forms.SendKeys.Send("+{TAB}");

            #region Only Numeric
            // D0-D9 are the top-row digits and NumPad0-NumPad9 the keypad digits; Backspace,
            // comma, period, decimal, and both minus keys also pass. Any other key sets the flag
            // so KeyPress drops its character.
            if (boolNumeric)
            {
                // Reset on every key so that one rejected key does not block the keys after it.
                boolNonNumericInput = false;
                if ((e.KeyCode < Keys.D0) || (e.KeyCode > Keys.D9))
                {
                    if ((e.KeyCode < Keys.NumPad0) || (e.KeyCode > Keys.NumPad9))
                    {

                        if (e.KeyCode != Keys.Back && e.KeyCode != Keys.Oemcomma && e.KeyCode != Keys.OemPeriod && e.KeyCode != Keys.Decimal &&
                            e.KeyCode != Keys.OemMinus && e.KeyCode != Keys.Subtract)
                        {
                            boolNonNumericInput = true;
                        }
                    }
                }
                // With Shift the top-row keys type their symbols, which are no numbers either.
                if (e.Shift)
                {
                    boolNonNumericInput = true;
                }
            }
            #endregion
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

		#region Component Designer generated code
		private void InitializeComponent() 
		{
			this.KeyDown += new KeyEventHandler(this.MCTextBox_KeyDown);
			this.KeyPress += new KeyPressEventHandler(this.MCTextBox_KeyPress);
			this.Leave += new EventHandler(this.MCTextBox_Leave);
			this.Enter += new EventHandler(this.MCTextBox_Enter);
		}
		#endregion

		private void MCTextBox_Enter(object sender, EventArgs e) 
		{
			colorPrevious=this.BackColor;
			this.BackColor=System.Drawing.Color.FromArgb(255,255,192);
			this.SelectAll();
		}

		private void MCTextBox_Leave(object sender, EventArgs e) 
		{
			this.BackColor=colorPrevious;
		}
    
		private void MCTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
		    if( boolNumeric)
			{
				if(boolConvertCommaToDot && e.KeyChar==',')
				{
					e.Handled=true;
					// The comma is dropped and a period is typed in its place; the period passes
					// the numeric check, so typing 3,5 leaves 3.5 in the box.
					System.Windows.Forms.SendKeys.Send("{.}");
				}

                if (boolNonNumericInput)
                {
                    e.Handled = true;
                }
			}
        }
    }
}
