/*
 * Presses keypad and page-switcher buttons through their click handlers, then checks the input
 * text, the caret, which controls are visible, and how trigonometric functions read their
 * argument.
 */
using System.Windows.Forms;
using Xunit;

namespace calc.Tests
{
	public class KeypadTests
	{
		[Fact]
		public void KeysInsertAtTheCaretAndEraseAndResetTheInput()
		{
			using (Calculator c = new Calculator())
			{
				c.Key(6);
				c.Key(18);
				c.Key(30);
				c.Key(7);
				c.Key(20);
				Assert.Equal("2+sin(30)", c.Input.Text);
				c.Input.SelectionStart = c.Input.Text.Length;
				c.Key(73);
				c.Key(53);
				c.Key(55);
				Assert.Equal("2+sin(30)\r\nproc(1:)", c.Input.Text);
				// 17 places the caret after the 1 and before the colon: 9 characters, then CRLF,
				// then the 6 characters of proc(1.
				Assert.Equal(17, c.Input.SelectionStart);
				c.Key(26);
				c.Key(51);
				c.Key(1);
				c.Key(1);
				c.Key(1);
				c.Key(1);
				c.Key(1);
				Assert.Equal("2+sin(30):)", c.Input.Text);
				c.Key(50);
				Assert.Equal("", c.Input.Text);
			}
		}

		[Fact]
		public void PageSwitcherShowsTheResultsOrOneKeyPage()
		{
			using (Calculator c = new Calculator())
			{
				c.Form.Show();
				Application.DoEvents();
				Switcher sw = c.Field<Switcher>("sw");
				ImageButton[] keys = c.Field<ImageButton[]>("buttons");
				Assert.True(keys[0].Visible);
				Assert.False(keys[25].Visible);

				Calculator.Click(sw.Controls[0]);
				Assert.Equal(0, sw.State);
				Assert.True(c.Field<TextBox>("Result_textBox").Visible);
				Assert.False(keys[0].Visible);

				// Page 3 shows keys 50 and 74 and hides the results box and key 24; only its own
				// switch button is drawn as selected.
				Calculator.Click(sw.Controls[3]);
				Assert.Equal(3, sw.State);
				Assert.False(c.Field<TextBox>("Result_textBox").Visible);
				Assert.False(keys[24].Visible);
				Assert.True(keys[50].Visible);
				Assert.True(keys[74].Visible);
				Assert.True(((SwitchImageButton)sw.Controls[3]).State);
				Assert.False(((SwitchImageButton)sw.Controls[0]).State);
			}
		}

		[Fact]
		public void RadGradSwitchTurnsTrigonometryFromDegreesToRadiansAndBack()
		{
			using (Calculator c = new Calculator())
			{
				RadGradSwitch rg = c.Field<RadGradSwitch>("rg");
				c.Evaluate("sin(30);asin(1)");
				Assert.Equal("sin(30) = 0.5\r\nasin(1) = 90\r\n", c.Results);

				// One click switches to radians, so sin takes 30 radians and asin(1) returns π/2;
				// a second click returns to degrees.
				Calculator.Click(rg.button);
				c.Evaluate("sin(30);asin(1)");
				Assert.Equal("sin(30) = -0.988031624092862\r\nasin(1) = 1.5707963267949\r\n", c.Results);

				Calculator.Click(rg.button);
				c.Evaluate("cos(60)");
				Assert.Equal("cos(60) = 0.5", c.Intermediate);
			}
		}
	}
}
