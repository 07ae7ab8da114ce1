using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace calc.Tests
{
	public class SettingsTests
	{
		static string Config
		{
			get { return Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "calc.cfg"); }
		}

		static void ChooseLanguage(Calculator c, string name)
		{
			Calculator.Answer<LanguageForm>(delegate(LanguageForm f)
			{
				foreach (Control r in f.Controls)
				{
					if (r.Text == name)
					{
						((RadioButton)r).Checked = true;
					}
				}
				((Button)f.AcceptButton).PerformClick();
			});
			c.Menu("menuItemLanguage");
		}

		[Fact]
		public void LanguageSwitchReachesMenusAndErrorMessages()
		{
			using (Calculator c = new Calculator())
			{
				c.Form.Show();
				ChooseLanguage(c, "Русский");
				Assert.Equal("Программа", c.Field<MenuItem>("menuProgramm").Text);
				Assert.Equal("Вычислить", c.Field<MenuItem>("menuItemCalculate").Text);
				c.Evaluate("2+(3");
				Assert.Equal("Отсутствует правая скобка", c.Intermediate);

				ChooseLanguage(c, "English");
				Assert.Equal("File", c.Field<MenuItem>("menuProgramm").Text);
				c.Evaluate("x");
				Assert.Equal("Mistake variable", c.Intermediate);
			}
		}

		[Fact]
		public void FontsColoursAndLanguageSurviveARestart()
		{
			try
			{
				using (Calculator c = new Calculator())
				{
					c.Form.Show();
					Calculator.Answer<FormulOptionCalcForm>(delegate(FormulOptionCalcForm f)
					{
						f.iFont = new Font(FontFamily.GenericMonospace, 12, FontStyle.Italic);
						f.brescolor = Color.Yellow;
						f.buttonOk.PerformClick();
					});
					c.Menu("menuItem1");
					Assert.Equal(FontStyle.Italic, c.Input.Font.Style);
					// Language is set to 0 directly, without the dialog, so the restarted window
					// must show the Russian menus.
					c.SetField("language", 0);
					// calc.cfg is expected to exist once the form has closed.
					c.Form.Close();
				}
				Assert.True(File.Exists(Config));
				using (Calculator c = new Calculator())
				{
					Assert.Equal(FontStyle.Italic, c.Input.Font.Style);
					Assert.Equal(12, (int)c.Input.Font.Size);
					// The result font was never changed, so its Bold style is what the restarted
					// window reads back.
					Assert.Equal(FontStyle.Bold, c.Field<TextBox>("Result_textBox").Font.Style);
					Assert.Equal(Color.Yellow.ToArgb(), c.Field<TextBox>("Result_textBox").BackColor.ToArgb());
					Assert.Equal("Программа", c.Field<MenuItem>("menuProgramm").Text);
				}
			}
			finally
			{
				// Deleting the file keeps the saved settings from reaching other tests.
				File.Delete(Config);
			}
		}

		[Fact]
		public void AboutShowsTitleCopyrightAndDemoMode()
		{
			using (Calculator c = new Calculator())
			{
				string[] lines = null;
				Calculator.Answer<AboutForm>(delegate(AboutForm f)
				{
					lines = new string[] { f.label1.Text, f.label2.Text, f.label3.Text };
					f.Close();
				});
				c.Menu("menuItem4");
				Assert.Equal(new string[] { "The financial calculator V1.1L", "Copyright (C) Кеnion 2007", "Demo mode" }, lines);
			}
		}
	}
}
