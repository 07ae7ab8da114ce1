/*
 * A control hosting one image button that flips a boolean and copies it into the calculator's
 * RadianGradusFlag. A click toggles the value; SetState sets it from outside. Painting keeps the
 * button sized to the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace calc
{
	/// <summary>
	/// Переключатель радианы/градусы.
	/// </summary>
    internal class RadGradSwitch : Control
    {
            #region поля

            /// <summary>
            /// Kept equal to button.State and to p.RadianGradusFlag after each change; false after
            /// construction.
            /// </summary>
            public bool State; // заявка на возврат состояния для кнопки //

            private ResourceManager res;

            public Bitmap BAllImage;

            public SwitchImageButton button;

            private CalcOPN p;

            public MainForm form;

            #endregion

            #region конструкторы

            public RadGradSwitch(int _X, int _Y, int _W, int _H,
                MainForm _f, 
                string _S, 
                CalcOPN _P, ResourceManager _res)
            {
                form = _f;

                State = false;

                Location = new Point(_X, _Y);
                Width = _W;
                Height = _H;
                p = _P;
                // Gives the calculator flag the same starting value as the switch, so the two
                // agree before any click.
                p.RadianGradusFlag = State;

                res = _res;

                // _S is a resource key; the fetched object is cast to Bitmap and handed to the
                // button.
                BAllImage = (Bitmap)res.GetObject(_S);

                button = new SwitchImageButton(_W, _H, 1, 0, State,BAllImage);
                button.BackColor = BackColor;
                button.Visible = true;
                button.Location = new Point(0, 0);
                button.Click += new EventHandler(Buttons_Click);
                Controls.Add(button);
            }

            #endregion

            private void Buttons_Click(object sender, EventArgs e)
            {
                // The button is flipped first, and its new value is then copied to State and the
                // calculator.
                button.State = !button.State;
                State = button.State;
                p.RadianGradusFlag = State;
                button.Invalidate();
            }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Resizes the button on every paint so it keeps filling the control after a resize.
            button.Size = Size;
            base.OnPaint(e);
            button.Invalidate();
        }

            /// <summary>
            /// установка состояния переключателя
            /// </summary>
            public void SetState(bool _s)
            {
                button.State = _s;
                State = _s;
                p.RadianGradusFlag = State;
                button.Invalidate();
                // Unlike a click, which only redraws the button, this redraws the whole form.
                form.Refresh();
            }
        }
}
