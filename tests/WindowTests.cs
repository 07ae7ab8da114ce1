/*
 * These tests drive the calculator's window through the Calculator helper, which gives access to
 * the form, to private fields and menu items by name, and to forms the program opens via
 * Calculator.Answer. Each test that uses Calculator builds it in a using block. Tests that change
 * the registry, temporary files or PATH put the old state back in a finally block. TrialRun runs
 * the program inside a separate AppDomain and reports which window appeared first.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace calc.Tests
{
	public class TrialRun : MarshalByRefObject
	{
		/// <summary>Runs the program; gives the caption of the first window it shows.</summary>
		public string Start()
		{
			// The handler keeps the first form it gets and closes it, which ends the message loop
			// so that Application.Run returns.
			Form shown = null;
			Calculator.Answer<Form>(delegate(Form f)
			{
				shown = f;
				f.Close();
			});
			Application.Run(new MainForm());
			// The main window gives "MainForm". Any other window gives its caption, so a trial
			// message box yields "Error".
			return (shown is MainForm) ? "MainForm" : shown.Text;
		}
	}

	public class WindowTests
	{
		[Fact]
		public void StartShowsTheDigitsPageAndBothSwitchersAtTheBottomOfTheWindow()
		{
			using (Calculator c = new Calculator())
			{
				c.Form.Show();
				Application.DoEvents();
				ImageButton[] keys = c.Field<ImageButton[]>("buttons");
				// There are 75 keys. Index 24 is visible and index 25 is hidden on the starting
				// page.
				Assert.Equal(75, keys.Length);
				Assert.True(keys[24].Visible);
				Assert.False(keys[25].Visible);
				Assert.NotNull(c.Form.Icon);
				Size client = c.Form.ClientSize;
				// At the starting size the switcher is 192 by 26 at the bottom left, and the
				// radian/gradian switch is 48 by 26 at the bottom right.
				Assert.Equal(new Rectangle(0, client.Height - 26, 192, 26), c.Field<Switcher>("sw").Bounds);
				Assert.Equal(new Rectangle(client.Width - 48, client.Height - 26, 48, 26), c.Field<RadGradSwitch>("rg").Bounds);
			}
		}

		/// <summary>
		/// A value of -16 puts the trial start 16 days back, and 1 puts it one day ahead.
		/// </summary>
		[Theory]
		[InlineData(-16)]
		[InlineData(1)]
		public void PastTheTrialOrBeforeItsStartTheProgramShowsTheMessageAndEnds(int days)
		{
			RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\CYVEVEX\\KenCalcLight");
			object start = key.GetValue("Trial");
			// The start is stored as a Windows file time, which is a long.
			key.SetValue("Trial", DateTime.Now.AddDays(days).ToFileTime());
			key.Flush();
			try
			{
				// A domain of its own, so that the program's message loop is on the thread that
				// started its windows, as in Program.Main.
				AppDomain domain = AppDomain.CreateDomain("trial", null, AppDomain.CurrentDomain.SetupInformation);
				TrialRun run = (TrialRun)domain.CreateInstanceAndUnwrap(typeof(TrialRun).Assembly.FullName, typeof(TrialRun).FullName);
				Assert.Equal("Error", run.Start());
				AppDomain.Unload(domain);
			}
			finally
			{
				// If the value was absent before the test, it is deleted rather than written back.
				if (start == null)
				{
					key.DeleteValue("Trial");
				}
				else
				{
					key.SetValue("Trial", start);
				}
			}
		}

		[Fact]
		public void LayoutFollowsTheWindowSize()
		{
			using (Calculator c = new Calculator())
			{
				c.Form.Show();
				c.Form.ClientSize = new Size(480, 536);
				Application.DoEvents();
				// At 480 by 536 every size doubles: the switcher row is 52 tall at y = 536 - 52 =
				// 484.
				Assert.Equal(new Rectangle(0, 484, 384, 52), c.Field<Switcher>("sw").Bounds);
				Assert.Equal(new Rectangle(384, 484, 96, 52), c.Field<RadGradSwitch>("rg").Bounds);
				Assert.Equal(new Size(96, 52), c.Field<RadGradSwitch>("rg").button.Size);
				Assert.Equal(new Rectangle(0, 108, 480, 375), c.Field<Panel>("panel1").Bounds);
				// Each key is 480 / 5 = 96 wide and 375 / 5 = 75 tall.
				Assert.Equal(new Size(96, 75), c.Field<ImageButton[]>("buttons")[0].Size);
			}
		}

		/// <summary>Types the name into the file dialog's name box, which shows the program's default.</summary>
		static void TypeFileName(Control dialog, string name)
		{
			// The search recurses because the name box can sit deep in the dialog. Every control
			// showing "Project 1" is changed.
			foreach (Control box in dialog.Controls)
			{
				if (box.Text == "Project 1")
				{
					box.Text = name;
				}
				TypeFileName(box, name);
			}
		}

		[Fact]
		public void ProgramIsSavedClearedAndLoadedAgain()
		{
			string dir = Path.Combine(Path.GetTempPath(), "calc-programs");
			string file = Path.Combine(dir, "Project 1.clc");
			Directory.CreateDirectory(dir);
			File.Delete(file);
			try
			{
				using (Calculator c = new Calculator())
				{
					c.Field<FileDialog>("saveFileDialog1").InitialDirectory = dir;
					c.Field<FileDialog>("openFileDialog1").InitialDirectory = dir;
					c.Input.Text = "a=2;\r\na*3;";
					// Accepting the save dialog keeps the default name, so the file lands at
					// Project 1.clc in dir.
					Calculator.Answer<Form>(delegate(Form f)
					{
						((IButtonControl)f.AcceptButton).PerformClick();
					});
					c.Menu("menuItemSaveToFile");
					Assert.True(File.Exists(file));
					c.Menu("menuItemNew");
					Assert.Equal("", c.Input.Text);
					Calculator.Answer<Form>(delegate(Form f)
					{
						TypeFileName(f, "Project 1.clc");
						((IButtonControl)f.AcceptButton).PerformClick();
					});
					c.Menu("menuItemLoadFromFile");
					Assert.Equal("a=2;\r\na*3;", c.Input.Text);
				}
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void ContextMenuCutsCopiesPastesAndCancels()
		{
			using (Calculator c = new Calculator())
			{
				c.Input.Text = "12345";
				c.Input.Select(1, 2);
				c.Menu("menuItemCopy");
				// Copy takes "23". Pasting it at position 5 gives "1234523".
				c.Input.Select(5, 0);
				c.Menu("menuItemPaste");
				Assert.Equal("1234523", c.Input.Text);
				c.Input.Select(0, 3);
				c.Menu("menuItemCut");
				Assert.Equal("4523", c.Input.Text);
				// Cancel undoes the cut and restores the text from before it.
				c.Menu("menuItemCancel");
				Assert.Equal("1234523", c.Input.Text);
			}
		}

		static void WaitForLines(string file, int n)
		{
			// The loop polls up to 50 times at 100 ms, about five seconds. On timeout it returns
			// quietly, and the asserts that follow report the failure.
			for (int i = 0; i < 50 && (!File.Exists(file) || File.ReadAllLines(file).Length < n); i++)
			{
				Thread.Sleep(100);
			}
		}

		[Fact]
		public void HelpOpensThePageOfTheLanguageBesideTheProgram()
		{
			string dir = Path.Combine(Path.GetTempPath(), "calc-help-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string opened = Path.Combine(dir, "opened");
			// A fake IExplore.exe shell script appends its first argument to "opened". Prepending
			// dir to PATH makes the program launch this script instead.
			File.WriteAllText(Path.Combine(dir, "IExplore.exe"), "#!/bin/sh\necho \"$1\" >> " + opened + "\n");
			System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(dir, "IExplore.exe")).WaitForExit();
			string path = Environment.GetEnvironmentVariable("PATH");
			Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
			try
			{
				using (Calculator c = new Calculator())
				{
					c.Menu("menuItem6");
					WaitForLines(opened, 1);
					// Setting language 0 should make the second help request open the other page,
					// indexr.html rather than indexe.html.
					c.SetField("language", 0);
					c.Menu("menuItem6");
					WaitForLines(opened, 2);
				}
				string[] pages = File.ReadAllLines(opened);
				Assert.Equal("indexe.html", Path.GetFileName(pages[0]));
				Assert.Equal("indexr.html", Path.GetFileName(pages[1]));
				Assert.True(File.Exists(pages[0]));
				Assert.True(File.Exists(pages[1]));
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
				Directory.Delete(dir, true);
			}
		}
	}
}
