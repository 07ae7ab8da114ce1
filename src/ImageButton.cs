using System;
using System.Drawing;
using System.Windows.Forms;

namespace calc
{
	/// <summary>
	/// Кнопка клавиатуры. Картинка берется из рисунка "skin": по строке на каждый вид кнопок,
	/// в строке картинки по порядку кнопок, каждая размером FaceWidth x FaceHeight.
	/// </summary>
	internal class ImageButton : Control
	{
		public const int FaceWidth = 48;
		public const int FaceHeight = 26;

		private static ToolTip tip = new ToolTip();

		public int Num; // номер кнопки для MainForm.Buttons_Click //

		private int face; // номер картинки, начиная с 1 //

		private int skin;

		private Bitmap BAllImage;

		public ImageButton(int _Face, int _Skin, Bitmap _BAllImage, int _Num, string _Help)
		{
			face = _Face;
			skin = _Skin;
			BAllImage = _BAllImage;
			Num = _Num;
			tip.SetToolTip(this, _Help);
		}

		/// <summary>
		/// Вид кнопки, начиная с 1; при смене кнопка перерисовывается.
		/// </summary>
		public int Skin
		{
			get
			{
				return skin;
			}
			set
			{
				skin = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle src = new Rectangle((face - 1) * FaceWidth, (skin - 1) * FaceHeight, FaceWidth, FaceHeight);
			e.Graphics.DrawImage(BAllImage, ClientRectangle, src, GraphicsUnit.Pixel);
			base.OnPaint(e);
		}
	}
}
