using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolraVik.Forms.AboutBox
{
	/// <summary>
	/// The About box. Callers write the product name and version into Controls[3], the label
	/// under the title and copyright.
	/// </summary>
	public class frmAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelCopyright;
		private System.Windows.Forms.Label labelVersion;

		public frmAbout()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.buttonOK = new System.Windows.Forms.Button();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelCopyright = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(232, 104);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 24);
			this.buttonOK.Text = "&OK";
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
			this.labelTitle.Location = new System.Drawing.Point(16, 16);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(288, 20);
			this.labelTitle.Text = "DataForms.Net";
			// 
			// labelCopyright
			// 
			this.labelCopyright.Location = new System.Drawing.Point(16, 40);
			this.labelCopyright.Name = "labelCopyright";
			this.labelCopyright.Size = new System.Drawing.Size(288, 20);
			this.labelCopyright.Text = "Copyright (c) SolraVik";
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(16, 68);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(288, 20);
			// 
			// frmAbout
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(320, 140);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.labelCopyright);
			this.Controls.Add(this.labelVersion);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAbout";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
		}
	}
}
