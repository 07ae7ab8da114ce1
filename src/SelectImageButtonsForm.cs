/*
 * Shows a clickable sample strip for each button look, cut from the shared bitmap, and frames the
 * current one; a click stores that look's number in Skin and closes the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace calc
{
	/// <summary>
	/// Выбор вида кнопок: по строке рисунка "skin" на каждый вид, текущий вид в рамке.
	/// Нажатие на строку выбирает вид и закрывает окно.
	/// </summary>
	public class SelectImageButtonsForm : System.Windows.Forms.Form
	{
		public int Skin;
		public System.Windows.Forms.Label label1;

		public SelectImageButtonsForm(int _Skin, int _NSkin, Bitmap _BAllImage)
		{
			InitializeComponent();
			Skin = _Skin;
			for(int s = 1; s <= _NSkin; ++s)
			{
				// Образец вида: первые пять кнопок его строки.
				PictureBox pb = new PictureBox();
				// For s = 2 this cuts x 0, y 26, 240 by 26 pixels, stretched into 224 by 32.
				pb.Image = _BAllImage.Clone(new Rectangle(0, (s - 1) * ImageButton.FaceHeight,
					5 * ImageButton.FaceWidth, ImageButton.FaceHeight), _BAllImage.PixelFormat);
				pb.SizeMode = PictureBoxSizeMode.StretchImage;
				pb.BorderStyle = (s == Skin) ? BorderStyle.Fixed3D : BorderStyle.None;
				pb.Bounds = new Rectangle(8, 32 + (s - 1) * 36, 224, 32);
				pb.Tag = s;
				pb.Click += new System.EventHandler(this.Skin_Click);
				Controls.Add(pb);
			}
			// With three looks the size is 240 by 148, leaving 12 pixels below the last strip.
			ClientSize = new Size(240, 40 + _NSkin * 36);
		}

		private void Skin_Click(object sender, System.EventArgs e)
		{
			// Tag holds the look number s that the loop set.
			Skin = (int)((Control)sender).Tag;
			Close();
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Size = new System.Drawing.Size(224, 20);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		}
	}
}
