using System;
using System.Windows.Forms;

namespace calc
{
	static class Program
	{
		/// <summary>
		/// Точка входа: запускает главное окно калькулятора.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new MainForm());
		}
	}
}
