using System;
using System.Drawing;
using System.Windows.Forms;

namespace calc
{
	/// <summary>
	/// Кнопка с двумя картинками: одна для State = true, другая для State = false.
	/// Картинки лежат в рисунке рядом, по номерам с 0. Сама кнопка состояние не меняет.
	/// </summary>
	internal class SwitchImageButton : Control
	{
		public bool State;

		private int faceTrue;

		private int faceFalse;

		private Bitmap BAllImage;

		public SwitchImageButton(int _W, int _H, int _FaceTrue, int _FaceFalse, bool _State, Bitmap _BAllImage)
		{
			Width = _W;
			Height = _H;
			faceTrue = _FaceTrue;
			faceFalse = _FaceFalse;
			State = _State;
			BAllImage = _BAllImage;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			int face = State ? faceTrue : faceFalse;
			Rectangle src = new Rectangle(face * ImageButton.FaceWidth, 0, ImageButton.FaceWidth, ImageButton.FaceHeight);
			e.Graphics.DrawImage(BAllImage, ClientRectangle, src, GraphicsUnit.Pixel);
			base.OnPaint(e);
		}
	}
}
