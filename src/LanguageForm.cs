/*
 * Lets the user choose language 0 or 1, starting from the one passed in; the caller reads language
 * after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace calc
{
	/// <summary>
	/// Выбор языка: 0 - русский, 1 - английский (строки MainForm.LangText).
	/// </summary>
	public class LanguageForm : System.Windows.Forms.Form
	{
		public int language;
		public System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.Button buttonOk;

		public LanguageForm(int _language)
		{
			InitializeComponent();
			language = _language;
			radioButton1.Checked = (language == 0);
			radioButton2.Checked = (language == 1);
			buttonOk.Text = MainForm.LangText[language, 21];
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			// Only the OK button updates language; closing the window any other way leaves the
			// value that was passed in.
			language = radioButton1.Checked ? 0 : 1;
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.buttonOk = new System.Windows.Forms.Button();
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Size = new System.Drawing.Size(224, 20);
			this.radioButton1.Location = new System.Drawing.Point(16, 36);
			this.radioButton1.Size = new System.Drawing.Size(200, 22);
			this.radioButton1.Text = "Русский";
			this.radioButton2.Location = new System.Drawing.Point(16, 62);
			this.radioButton2.Size = new System.Drawing.Size(200, 22);
			this.radioButton2.Text = "English";
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Location = new System.Drawing.Point(82, 96);
			this.buttonOk.Size = new System.Drawing.Size(76, 26);
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			this.AcceptButton = this.buttonOk;
			this.ClientSize = new System.Drawing.Size(240, 130);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.radioButton1);
			this.Controls.Add(this.radioButton2);
			this.Controls.Add(this.buttonOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		}
	}
}
