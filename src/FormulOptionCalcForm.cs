/*
 * Edits two fonts and four colours for the input and result boxes, keeping working copies in
 * public fields that the caller reads back after the dialog closes with OK. Each of the six
 * buttons opens a font or colour dialog for one value. It keeps the old value on cancel, then
 * calls ShowSamples, so both sample boxes always reflect every current value. The language field,
 * 1 by default, picks the captions of the font dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace calc
{
	/// <summary>
	/// Настройка шрифтов и цветов ввода и вывода.
	/// </summary>
	public class FormulOptionCalcForm : System.Windows.Forms.Form
	{
		public Font iFont;
		public Font rFont;
		/// <summary>
		/// ShowSamples applies fincolor and bincolor as the input's text and background colours,
		/// and frescolor and brescolor as the result's.
		/// </summary>
		public Color fincolor, bincolor, frescolor, brescolor;
		public int language = 1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		public System.Windows.Forms.Button button1;
		public System.Windows.Forms.Button button2;
		public System.Windows.Forms.Button button3;
		public System.Windows.Forms.Button button4;
		public System.Windows.Forms.Button button5;
		public System.Windows.Forms.Button button6;
		public System.Windows.Forms.TextBox textBox1;
		public System.Windows.Forms.TextBox textBox2;
		public System.Windows.Forms.Button buttonOk;
		public System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.ColorDialog colorDialog1;

		public FormulOptionCalcForm(Font _iFont, Font _rFont, Color _fincolor, Color _bincolor, Color _frescolor, Color _brescolor)
		{
			InitializeComponent();
			iFont = _iFont;
			rFont = _rFont;
			fincolor = _fincolor;
			bincolor = _bincolor;
			frescolor = _frescolor;
			brescolor = _brescolor;
			ShowSamples();
		}

		/// <summary>
		/// Примеры ввода и вывода следуют каждому изменению.
		/// </summary>
		private void ShowSamples()
		{
			textBox1.Font = iFont;
			textBox1.ForeColor = fincolor;
			textBox1.BackColor = bincolor;
			textBox2.Font = rFont;
			textBox2.ForeColor = frescolor;
			textBox2.BackColor = brescolor;
		}

		private Font SelectFont(Font f)
		{
			FontForm fontForm = new FontForm(f, language);
			fontForm.Text = Text;
			if(fontForm.ShowDialog() == DialogResult.OK)
			{
				f = fontForm.SelFont;
			}
			fontForm.Dispose();
			return f;
		}

		private Color SelectColor(Color c)
		{
			// One colour dialog serves all four colours, so it is preset each time; it opens on
			// the current value and leaves it unchanged on Cancel.
			colorDialog1.Color = c;
			if(colorDialog1.ShowDialog() == DialogResult.OK)
			{
				c = colorDialog1.Color;
			}
			return c;
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			iFont = SelectFont(iFont);
			ShowSamples();
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			fincolor = SelectColor(fincolor);
			ShowSamples();
		}

		private void button3_Click(object sender, System.EventArgs e)
		{
			bincolor = SelectColor(bincolor);
			ShowSamples();
		}

		private void button4_Click(object sender, System.EventArgs e)
		{
			rFont = SelectFont(rFont);
			ShowSamples();
		}

		private void button5_Click(object sender, System.EventArgs e)
		{
			frescolor = SelectColor(frescolor);
			ShowSamples();
		}

		private void button6_Click(object sender, System.EventArgs e)
		{
			brescolor = SelectColor(brescolor);
			ShowSamples();
		}

		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.button4 = new System.Windows.Forms.Button();
			this.button5 = new System.Windows.Forms.Button();
			this.button6 = new System.Windows.Forms.Button();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			// 
			// groupBox1: шрифт, цвет букв и цвет фона ввода
			// 
			this.groupBox1.Controls.Add(this.button1);
			this.groupBox1.Controls.Add(this.button2);
			this.groupBox1.Controls.Add(this.button3);
			this.groupBox1.Controls.Add(this.textBox1);
			this.groupBox1.Location = new System.Drawing.Point(4, 2);
			this.groupBox1.Size = new System.Drawing.Size(232, 112);
			this.button1.Location = new System.Drawing.Point(6, 14);
			this.button1.Size = new System.Drawing.Size(70, 26);
			this.button1.Click += new System.EventHandler(this.button1_Click);
			this.button2.Location = new System.Drawing.Point(81, 14);
			this.button2.Size = new System.Drawing.Size(70, 26);
			this.button2.Click += new System.EventHandler(this.button2_Click);
			this.button3.Location = new System.Drawing.Point(156, 14);
			this.button3.Size = new System.Drawing.Size(70, 26);
			this.button3.Click += new System.EventHandler(this.button3_Click);
			this.textBox1.Location = new System.Drawing.Point(6, 46);
			this.textBox1.Multiline = true;
			this.textBox1.Size = new System.Drawing.Size(220, 60);
			// 
			// groupBox2: то же для вывода
			// 
			this.groupBox2.Controls.Add(this.button4);
			this.groupBox2.Controls.Add(this.button5);
			this.groupBox2.Controls.Add(this.button6);
			this.groupBox2.Controls.Add(this.textBox2);
			this.groupBox2.Location = new System.Drawing.Point(4, 116);
			this.groupBox2.Size = new System.Drawing.Size(232, 112);
			this.button4.Location = new System.Drawing.Point(6, 14);
			this.button4.Size = new System.Drawing.Size(70, 26);
			this.button4.Click += new System.EventHandler(this.button4_Click);
			this.button5.Location = new System.Drawing.Point(81, 14);
			this.button5.Size = new System.Drawing.Size(70, 26);
			this.button5.Click += new System.EventHandler(this.button5_Click);
			this.button6.Location = new System.Drawing.Point(156, 14);
			this.button6.Size = new System.Drawing.Size(70, 26);
			this.button6.Click += new System.EventHandler(this.button6_Click);
			this.textBox2.Location = new System.Drawing.Point(6, 46);
			this.textBox2.Multiline = true;
			this.textBox2.Size = new System.Drawing.Size(220, 60);
			// 
			// buttonOk, buttonCancel
			// 
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Location = new System.Drawing.Point(40, 236);
			this.buttonOk.Size = new System.Drawing.Size(76, 26);
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(124, 236);
			this.buttonCancel.Size = new System.Drawing.Size(76, 26);
			// 
			// FormulOptionCalcForm
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		}
	}
}
