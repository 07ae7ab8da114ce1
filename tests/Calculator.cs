using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace calc.Tests
{
	/// <summary>
	/// The main window as the program builds it, driven through its own keys and menus.
	/// </summary>
	class Calculator : IDisposable
	{
		public readonly MainForm Form = new MainForm();

		public T Field<T>(string name)
		{
			return (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Form);
		}

		public void SetField(string name, object value)
		{
			typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(Form, value);
		}

		public TextBox Input { get { return Field<TextBox>("Input_textBox"); } }
		public string Results { get { return Field<TextBox>("Result_textBox").Text; } }
		public string Intermediate { get { return Field<TextBox>("prom_textBox").Text; } }

		/// <summary>Presses key n, as a click on it does.</summary>
		public void Key(int n)
		{
			Click(Field<ImageButton[]>("buttons")[n]);
		}

		public static void Click(Control c)
		{
			typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
		}

		/// <summary>Types the text, leaves the caret at its end and presses the evaluate key.</summary>
		public void Evaluate(string text)
		{
			Input.Text = text;
			Input.SelectionStart = text.Length;
			Key(24);
		}

		public void Menu(string name)
		{
			Field<MenuItem>(name).PerformClick();
		}

		/// <summary>Acts on the next dialog of type T as soon as it shows.</summary>
		public static void Answer<T>(Action<T> act) where T : Form
		{
			EventHandler idle = null;
			idle = delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					T dialog = f as T;
					if (dialog != null && dialog.Visible)
					{
						Application.Idle -= idle;
						act(dialog);
						return;
					}
				}
			};
			Application.Idle += idle;
		}

		public void Dispose()
		{
			Form.Dispose();
		}
	}
}
