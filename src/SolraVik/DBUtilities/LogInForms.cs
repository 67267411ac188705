/*
 * Two modal login dialogs share one layout: AddField puts a label and an MCTextBox on a 28-pixel
 * row grid, and AddButtons places OK and Cancel below the last row and sizes the form. OK copies
 * the typed values into Settings, builds a connection string, then sets DialogResult to OK, which
 * closes the modal form. Cancel closes the form through its DialogResult alone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SolraVik.Controls;

namespace SolraVik.DBUtilities
{
	/// <summary>
	/// Modal login for the file database: user and password go into Settings, and the file
	/// database's connection string is built again with them.
	/// </summary>
	public class LogInForm : System.Windows.Forms.Form
	{
		protected MCTextBox textBoxUserId;
		protected MCTextBox textBoxPassword;
		protected Button buttonPrihvati;
		protected Button buttonOdustani;

		public LogInForm()
		{
			InitializeComponent();
		}

		/// <summary>One label and text box per field, then OK and Cancel, as in a designer layout.</summary>
		internal static MCTextBox AddField(Form paramForm, string paramLabel, int paramRow)
		{
			Label label = new Label();
			label.Text = paramLabel;
			// Labels sit 3 pixels below their text box so the text lines up; for example, row 1
			// puts the label at y 47 and the box at y 44.
			label.Location = new Point(16, 19 + paramRow * 28);
			label.Size = new Size(90, 20);
			MCTextBox textBox = new MCTextBox();
			textBox.Name = "textBox" + paramLabel.Replace(" ", "");
			textBox.Location = new Point(110, 16 + paramRow * 28);
			textBox.Size = new Size(200, 20);
			paramForm.Controls.Add(label);
			paramForm.Controls.Add(textBox);
			return textBox;
		}

		internal static void AddButtons(Form paramForm, int paramRows, EventHandler paramAccept, out Button paramOk, out Button paramCancel)
		{
			paramOk = new Button();
			paramOk.Name = "buttonPrihvati";
			paramOk.Text = "&OK";
			// With 2 field rows the buttons sit at y 80 (24 + 2*28) and the client area is 116
			// high (60 + 2*28).
			paramOk.Location = new Point(162, 24 + paramRows * 28);
			paramOk.Size = new Size(70, 24);
			paramOk.Click += paramAccept;
			paramCancel = new Button();
			paramCancel.Name = "buttonOdustani";
			paramCancel.Text = "&Cancel";
			paramCancel.DialogResult = DialogResult.Cancel;
			paramCancel.Location = new Point(240, 24 + paramRows * 28);
			paramCancel.Size = new Size(70, 24);
			paramForm.Controls.Add(paramOk);
			paramForm.Controls.Add(paramCancel);
			paramForm.AcceptButton = paramOk;
			paramForm.CancelButton = paramCancel;
			paramForm.ClientSize = new Size(326, 60 + paramRows * 28);
			paramForm.FormBorderStyle = FormBorderStyle.FixedDialog;
			paramForm.MaximizeBox = false;
			paramForm.MinimizeBox = false;
			paramForm.StartPosition = FormStartPosition.CenterScreen;
		}

		private void InitializeComponent()
		{
			this.textBoxUserId = AddField(this, "User", 0);
			this.textBoxPassword = AddField(this, "Password", 1);
			this.textBoxPassword.PasswordChar = '*';
			AddButtons(this, 2, new EventHandler(this.buttonPrihvati_Click), out this.buttonPrihvati, out this.buttonOdustani);
			this.Name = "LogInForm";
			this.Text = "Log in";
		}

		private void buttonPrihvati_Click(object sender, EventArgs e)
		{
			// Both setters must run before setMDBConnectionString, which reads the stored values;
			// the database path is not asked for here and stays whatever Settings already holds.
			Settings.setUserId(this.textBoxUserId.Text);
			Settings.setPassword(this.textBoxPassword.Text);
			Settings.setMDBConnectionString();
			this.DialogResult = DialogResult.OK;
		}
	}

	/// <summary>
	/// Modal login to an SQL server: server, database, user and password go into Settings and the
	/// SQL connection string is built from them. With integrated security no user or password is
	/// asked for.
	/// </summary>
	public class SQLServerLogInForm : System.Windows.Forms.Form
	{
		protected MCTextBox textBoxServer;
		protected MCTextBox textBoxDatabase;
		protected MCTextBox textBoxUserId;
		protected MCTextBox textBoxPassword;
		protected Button buttonPrihvati;
		protected Button buttonOdustani;

		public SQLServerLogInForm(bool paramIntegratedSecurity)
		{
			InitializeComponent();
			// With integrated security the user and password boxes are only disabled, so OK still
			// copies their empty text into Settings.
			this.textBoxUserId.Enabled = !paramIntegratedSecurity;
			this.textBoxPassword.Enabled = !paramIntegratedSecurity;
		}

		private void InitializeComponent()
		{
			this.textBoxServer = LogInForm.AddField(this, "Server", 0);
			this.textBoxDatabase = LogInForm.AddField(this, "Database", 1);
			this.textBoxUserId = LogInForm.AddField(this, "User", 2);
			this.textBoxPassword = LogInForm.AddField(this, "Password", 3);
			this.textBoxPassword.PasswordChar = '*';
			LogInForm.AddButtons(this, 4, new EventHandler(this.buttonPrihvati_Click), out this.buttonPrihvati, out this.buttonOdustani);
			this.Name = "SQLServerLogInForm";
			this.Text = "Log in to SQL Server";
		}

		private void buttonPrihvati_Click(object sender, EventArgs e)
		{
			Settings.setServerName(this.textBoxServer.Text);
			// The database box fills the database path, which setSQLConnectionString uses as the
			// catalog name.
			Settings.setDatabasePath(this.textBoxDatabase.Text);
			Settings.setUserId(this.textBoxUserId.Text);
			Settings.setPassword(this.textBoxPassword.Text);
			Settings.setSQLConnectionString();
			this.DialogResult = DialogResult.OK;
		}
	}
}
