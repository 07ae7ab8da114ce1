using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace calc
{
	/// <summary>
	/// Переключатель страниц: NButtons кнопок в ряд, выбрана одна.
	/// Кнопка k показывает картинку 2k, а выбранная - 2k+1.
	/// </summary>
	internal class Switcher : Control
	{
		public int NButtons;

		public int State; // номер выбранной кнопки //

		private SwitchImageButton[] buttons;

		private MainForm form;

		public Switcher(int _N, int _X, int _Y, int _W, int _H,
			MainForm _f, string _S, ResourceManager _res)
		{
			NButtons = _N;
			form = _f;
			Location = new Point(_X, _Y);
			Width = _W * _N;
			Height = _H;

			Bitmap BAllImage = (Bitmap)_res.GetObject(_S);
			buttons = new SwitchImageButton[_N];
			for (int k = 0; k < _N; ++k)
			{
				buttons[k] = new SwitchImageButton(_W, _H, 2 * k + 1, 2 * k, k == State, BAllImage);
				buttons[k].BackColor = BackColor;
				buttons[k].Location = new Point(k * _W, 0);
				buttons[k].Click += new EventHandler(Buttons_Click);
				Controls.Add(buttons[k]);
			}
		}

		private void Buttons_Click(object sender, EventArgs e)
		{
			SetState(Array.IndexOf(buttons, sender));
		}

		/// <summary>
		/// Выбор кнопки _s; главная форма перерисовывается и показывает нужную страницу.
		/// </summary>
		public void SetState(int _s)
		{
			State = _s;
			for (int k = 0; k < NButtons; ++k)
			{
				buttons[k].State = (k == _s);
				buttons[k].Invalidate();
			}
			form.Refresh();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Кнопки следуют текущему размеру переключателя.
			int w = Width / NButtons;
			for (int k = 0; k < NButtons; ++k)
			{
				buttons[k].Bounds = new Rectangle(k * w, 0, w, Height);
			}
			base.OnPaint(e);
		}
	}
}
