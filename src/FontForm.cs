/*
 * Lets the user pick a font family, one style and a whole-point size, and shows each change on a
 * sample box. The constructor sets the initial selections before it hooks the change handlers, so
 * those first assignments do not rebuild the font. After that, Font_Changed builds a new Font from
 * the three controls on every change and stores it in SelFont, which the caller reads after an OK
 * result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace calc
{
	/// <summary>
	/// Выбор шрифта: семейство, один стиль из Regular, Bold, Italic, Underline и размер
	/// в целых пунктах. Сочетаний стилей нет: их не умеет записать MainForm.SaveFontStyle.
	/// </summary>
	public class FontForm : System.Windows.Forms.Form
	{
		public Font SelFont;
		private static FontStyle[] Styles = new FontStyle[]
			{
				FontStyle.Regular, FontStyle.Bold, FontStyle.Italic, FontStyle.Underline
			};
		private System.Windows.Forms.ComboBox comboFamily;
		private System.Windows.Forms.Label labelStyle;
		private System.Windows.Forms.ComboBox comboStyle;
		private System.Windows.Forms.Label labelSize;
		private System.Windows.Forms.NumericUpDown numericSize;
		private System.Windows.Forms.Label labelSample;
		private System.Windows.Forms.TextBox textSample;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;

		public FontForm(Font _Font, int language)
		{
			InitializeComponent();
			labelStyle.Text = MainForm.LangText[language, 23];
			labelSize.Text = MainForm.LangText[language, 24];
			labelSample.Text = MainForm.LangText[language, 25];
			buttonOk.Text = MainForm.LangText[language, 21];
			buttonCancel.Text = MainForm.LangText[language, 22];
			textSample.Text = MainForm.LangText[language, 25] + " 0123456789";

			foreach(FontFamily ff in FontFamily.Families)
			{
				comboFamily.Items.Add(ff.Name);
			}
			foreach(FontStyle st in Styles)
			{
				comboStyle.Items.Add(st.ToString());
			}
			SelFont = _Font;
			comboFamily.SelectedIndex = comboFamily.Items.IndexOf(_Font.Name);
			// A style that is not in Styles, such as Bold combined with Italic, gives IndexOf -1,
			// so the list falls back to Regular.
			comboStyle.SelectedIndex = Math.Max(0, Array.IndexOf(Styles, _Font.Style));
			// The size is truncated to whole points, so 10.5 becomes 10; it must lie within
			// numericSize's range of 1 to 72, or setting Value throws.
			numericSize.Value = (int)_Font.Size;
			textSample.Font = SelFont;

			comboFamily.SelectedIndexChanged += new System.EventHandler(this.Font_Changed);
			comboStyle.SelectedIndexChanged += new System.EventHandler(this.Font_Changed);
			numericSize.ValueChanged += new System.EventHandler(this.Font_Changed);
		}

		private void Font_Changed(object sender, System.EventArgs e)
		{
			// A font whose name is not among the installed families leaves SelectedIndex at -1, so
			// the current font's name is kept.
			string family = (comboFamily.SelectedIndex < 0) ? SelFont.Name : (string)comboFamily.SelectedItem;
			SelFont = new Font(family, (float)numericSize.Value, Styles[comboStyle.SelectedIndex]);
			textSample.Font = SelFont;
		}

		private void InitializeComponent()
		{
			this.comboFamily = new System.Windows.Forms.ComboBox();
			this.labelStyle = new System.Windows.Forms.Label();
			this.comboStyle = new System.Windows.Forms.ComboBox();
			this.labelSize = new System.Windows.Forms.Label();
			this.numericSize = new System.Windows.Forms.NumericUpDown();
			this.labelSample = new System.Windows.Forms.Label();
			this.textSample = new System.Windows.Forms.TextBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.comboFamily.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboFamily.Location = new System.Drawing.Point(6, 6);
			this.comboFamily.Size = new System.Drawing.Size(228, 22);
			this.labelStyle.Location = new System.Drawing.Point(6, 38);
			this.labelStyle.Size = new System.Drawing.Size(70, 20);
			this.comboStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboStyle.Location = new System.Drawing.Point(80, 36);
			this.comboStyle.Size = new System.Drawing.Size(154, 22);
			this.labelSize.Location = new System.Drawing.Point(6, 68);
			this.labelSize.Size = new System.Drawing.Size(70, 20);
			this.numericSize.Location = new System.Drawing.Point(80, 66);
			this.numericSize.Minimum = 1;
			this.numericSize.Maximum = 72;
			this.numericSize.Size = new System.Drawing.Size(70, 22);
			this.labelSample.Location = new System.Drawing.Point(6, 98);
			this.labelSample.Size = new System.Drawing.Size(228, 20);
			this.textSample.Location = new System.Drawing.Point(6, 120);
			this.textSample.Multiline = true;
			this.textSample.Size = new System.Drawing.Size(228, 106);
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Location = new System.Drawing.Point(40, 236);
			this.buttonOk.Size = new System.Drawing.Size(76, 26);
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(124, 236);
			this.buttonCancel.Size = new System.Drawing.Size(76, 26);
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.comboFamily);
			this.Controls.Add(this.labelStyle);
			this.Controls.Add(this.comboStyle);
			this.Controls.Add(this.labelSize);
			this.Controls.Add(this.numericSize);
			this.Controls.Add(this.labelSample);
			this.Controls.Add(this.textSample);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		}
	}
}
