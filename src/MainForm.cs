/*
 * Main window of a pocket calculator. The user builds a program of ';'-separated expressions in
 * Input_textBox, either by typing or through three pages of 25 image buttons. The CalcOPN instance
 * evaluates it one statement at a time, and Calc_Output writes each statement and its result
 * below. The constructor must keep its order: options load before fonts, the switchers are created
 * before the buttons because LoadButtons sets the page switcher's state, and ChangeLanguage runs
 * last because it repaints that switcher. Settings round-trip through a binary calc.cfg beside the
 * executable and are saved on closing. In demo mode a trial start time is kept in the registry.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using Microsoft.Win32;
using System.Resources;
using Microsoft.WindowsCE.Forms;
using DefLib;

namespace calc
{
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// True when Defence reports demo mode. In that case the trial window is checked at startup
		/// and BeginTime is written back to the registry on closing.
		/// </summary>
		Boolean demo;
		/// <summary>
		/// Start of the trial window, read from the registry, or the launch time when no value is
		/// stored. EndTime is this plus 15 days.
		/// </summary>
		private DateTime BeginTime;
		private DateTime EndTime;
		/// <summary>
		/// Launch time, taken once in the constructor. It serves both as the registry default and
		/// as the value checked against the trial window.
		/// </summary>
		private DateTime CurrTime;
		/// <summary>
		/// Evaluator shared with RadGradSwitch. Eval and Continue advance it, and its error, Result
		/// and Program_End are read after each step.
		/// </summary>
		CalcOPN p;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.TextBox Input_textBox;
		private System.Windows.Forms.MenuItem menuProgramm;
		private System.Windows.Forms.MenuItem menuItemLoadFromFile;
		private System.Windows.Forms.MenuItem menuItemSaveToFile;
		private System.Windows.Forms.MenuItem menuOptions;
		private System.Windows.Forms.MenuItem menuItemCalculate;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItemNew;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItemCut;
		private System.Windows.Forms.MenuItem menuItemCopy;
		private System.Windows.Forms.MenuItem menuItemPaste;
		private System.Windows.Forms.MenuItem menuItemCancel;
		private System.Windows.Forms.MenuItem menuItemLanguage;
		private System.Windows.Forms.TextBox prom_textBox;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItemExit;
		/// <summary>
		/// Full path of calc.cfg in the executable's directory, set by GetCurrentDir.
		/// </summary>
		private string AppCFG;
		private string AppDir;
		/// <summary>
		/// Private copy and paste buffer for the context menu, separate from the system clipboard.
		/// </summary>
		string buffer = "";
		/// <summary>
		/// Single-level undo: the whole input text and caret position taken before the last cut or
		/// paste.
		/// </summary>
		string cancelbuffer = "";
		int cancelsel;
		/// <summary>
		/// Scan cursor shared by the calculate handlers and Calc_Output. start is where the next
		/// statement begins in the input text, and stop is the last scanned character. A stop of -1
		/// marks that the end of the text was reached.
		/// </summary>
		int start, stop;
		private System.Drawing.Font iFont;
		private System.Drawing.Font rFont;
		/// <summary>
		/// Font family, style and size for the input and result boxes, as read from or written to
		/// the options file. NewFonts builds the Font objects from them.
		/// </summary>
		string iFam, rFam;
		FontStyle iSt, rSt;
		int iSize, rSize;
		/// <summary>
		/// Row index into LangText (0 holds the Russian texts, 1 the English ones); it also selects
		/// the help page. LoadOptions may overwrite this default.
		/// </summary>
		int language = 1;
		public Color fincolor, frescolor, bincolor, brescolor;
		/// <summary>
		/// Help text per image button: 75 entries in three blocks of 25, one block per page, in the
		/// order LoadButtons numbers the buttons. It needs at least NButtons entries.
		/// </summary>
		public string[] HelpText = new string[]
			{
				"Сброс",
				"Стереть один символ",
				"Результат из переменной M",
				"Присвоить переменной M значение",
				"Оператор присвоения значения переменной",
				"Цифра 1",
				"Цифра 2",
				"Цифра 3",
				"Оператор скобка (",
				"Оператор скобка )",
				"Цифра 4",
				"Цифра 5",
				"Цифра 6",
				"Оператор вычитания",
				"Оператор деления",
				"Цифра 7",
				"Цифра 8",
				"Цифра 9",
				"Оператор сложения",
				"Оператор умножения",
				"Цифра 0",
				"Десятичная точка",
				"Порядок числа",
				"Новая строка",
				"Конец выражения",

				"Сброс",
				"Стереть один символ",
				"Результат из переменной M",
				"Присвоить переменной M значение",
				"Оператор присвоения значения переменной",
				"Функция синус",
				"Функция косинус",
				"Функция тангенс",
				"Функция котангенс",
				"Функция 10 в степени",
				"Функция арксинус",
				"Функция арккосинус",
				"Функция арктангенс",
				"Функция арккотангенс",
				"Функция десятичный логарифм",
				"Оператор возведения в степень",
				"Запятая, разделитель аргументов в функциях",
				"Функция квадратный корень",
				"Функция экспонента",
				"Функция натуральный логарифм",
				"Начало комментария до конца строки",
				"Константа Пи",
				"Пробел",
				"Новая строка",
				"Конец выражения",

				"Сброс",
				"Стереть один символ",
				"Функция вычисления приведенной стоимости",
				"Функция вычисления процентов",
				"Функция вычисления сложных процентов",
				"Цифра 1",
				"Цифра 2",
				"Цифра 3",
				"Будущая стоимость аннуитета(пренумерандо)",
				"Текущая стоимость аннуитета(пренумерандо)",
				"Цифра 4",
				"Цифра 5",
				"Цифра 6",
				"Будущая стоимость аннуитета(постнумерандо)",
				"Текущая стоимость аннуитета(постнумерандо)",
				"Цифра 7",
				"Цифра 8",
				"Цифра 9",
				"Функция вычисления однократного внутригодового начисления процентов",
				"Функция вычисления мнократного внутригодового начисления процентов",
				"Цифра 0",
				"Десятичная точка",
				"Порядок",
				"Новая строка",
				"Конец выражения"
			};
		private System.Windows.Forms.TextBox Result_textBox;
		private System.Windows.Forms.Panel panel1;
		private HardwareButton hardwareButton1;
		private HardwareButton hardwareButton2;
		private HardwareButton hardwareButton3;
		private HardwareButton hardwareButton4;
		System.Resources.ResourceManager res;
		public Bitmap BAllImage;
		/// <summary>
		/// Button look chosen in the skin dialog, passed to every ImageButton and saved in the
		/// options file.
		/// </summary>
		private int Skin = 1;
		private int NSkin = 1;
		/// <summary>
		/// Grid cell size, computed in OnPaint from panel1's size divided by the button counts.
		/// </summary>
		int deltaX;
		int deltaY;
		/// <summary>
		/// Layout of the button pad: NPage pages of NButX columns by NButY rows, which gives 75
		/// buttons with these values.
		/// </summary>
		int NPage = 3;
		int NButX = 5;
		int NButY = 5;
		int dX;
		int dY;

		int NButtons;
		ImageButton[] buttons;

		float dKW; //коэффициенты пересчета координат разрешения
		float dKH;
		/// <summary>
		/// Size of one switcher button after scaling, set by ResizedSwitchers.
		/// </summary>
		int dW;
		int dH;

		/// <summary>
		/// Scales the design size of a switcher button, 48x26 on a 240x268 client area, to the
		/// current client area. For example, a 480x536 client gives dKW = dKH = 2, so dW = 96 and
		/// dH = 52. The int casts truncate.
		/// </summary>
		private void ResizedSwitchers()
		{
			dKW = (float)this.ClientSize.Width / 240;
			dKH = (float)this.ClientSize.Height / 268;
			dW = (int)(48*dKW);
			dH = (int)(26*dKH);
		}

		Switcher sw;
		RadGradSwitch rg;

		/// <summary>
		/// Creates the page switcher at the bottom-left and the RadGradSwitch at the bottom-right,
		/// each dW by dH, and adds them to the form. It needs res and p to exist already, since
		/// both are handed to the new controls, and it must run before LoadButtons, which sets the
		/// switcher's state.
		/// </summary>
		private void LoadSwithers()
		{
			ResizedSwitchers();
			sw = new Switcher(4, 0, this.ClientSize.Height - dH, dW, dH, this, "pages", res);
			sw.Visible = true;
			this.Controls.Add(sw);

			rg = new RadGradSwitch(this.ClientSize.Width - dW, this.ClientSize.Height - dH, dW, dH, this, "rad_grad", p, res);
			rg.Visible = true;
			this.Controls.Add(rg);
		}

		/// <summary>
		/// Stores the given time as a FILETIME tick count in a LocalMachine registry value.
		/// CreateSubKey opens the key, or creates it if it is absent.
		/// </summary>
		private void SaveTrialToReg(DateTime time)
		{
			long IntTime;
			IntTime = time.ToFileTime();
			RegistryKey KenKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\CYVEVEX\\KenCalcLight");
			KenKey.SetValue("Trial", IntTime);

		}

		/// <summary>
		/// Reads the stored trial start. When no value exists, the supplied current time is the
		/// default, so a first run starts the window now. A NullReferenceException also falls back
		/// to the current time.
		/// </summary>
		private DateTime LoadTrialFromReg(DateTime currtime)
		{
			DateTime time;

			try {
				long CurrIntTime;
				CurrIntTime = currtime.ToFileTime();
				RegistryKey KenKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\CYVEVEX\\KenCalcLight");
				long IntTime = Convert.ToInt64(KenKey.GetValue("Trial", CurrIntTime));
				time = DateTime.FromFileTime(IntTime);
			}
			catch (NullReferenceException) {
				time = currtime;
			}
			return time;
		}

		private void GetCurrentDir()
		{
			// Directory of the executing module; calc.cfg and the help pages are looked up there.
			AppDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
			AppCFG = Path.Combine(AppDir, "calc.cfg");
		}

		/// <summary>
		/// Loads calc.cfg; if it cannot be read, falls back to a 9pt regular monospace input font,
		/// a 10pt bold sans-serif result font, and black text on one fixed background. It then
		/// builds both fonts and applies them to the three text boxes, with prom_textBox sharing
		/// the result styling.
		/// </summary>
		private void NewFonts()
		{
			GetCurrentDir();
			if(!LoadOptions(AppCFG))
			{
				iFam = FontFamily.GenericMonospace.Name;
				rFam = FontFamily.GenericSansSerif.Name;

				iSt = FontStyle.Regular;
				rSt = FontStyle.Bold;
				iSize = 9;
				rSize = 10;

				fincolor = frescolor = Color.Black;
				// Alpha 255 makes the 24-bit value fully opaque.
				bincolor = brescolor = Color.FromArgb(255, Color.FromArgb(0xD6FFE9));
			}

			iFont = new Font(iFam, iSize, iSt);
			rFont = new Font(rFam, rSize, rSt);

			Input_textBox.Font = iFont;
			Input_textBox.ForeColor = fincolor;
			Input_textBox.BackColor = bincolor;

			Result_textBox.Font = rFont;
			Result_textBox.ForeColor = frescolor;
			Result_textBox.BackColor = brescolor;

			prom_textBox.Font = rFont;
			prom_textBox.ForeColor = frescolor;
			prom_textBox.BackColor = brescolor;
		}

		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			SystemSettings.ScreenOrientation = ScreenOrientation.Angle0;
			res = new System.Resources.ResourceManager(typeof(MyResource));
			p = new CalcOPN();

			// Captured before anything else, so one instant is used both as the registry default
			// and for the trial check.
			CurrTime = DateTime.Now;
			NewFonts();
			BeginTime = LoadTrialFromReg(CurrTime);
			// Order matters: LoadSwithers needs res and p, LoadButtons calls sw.SetState, and
			// ChangeLanguage repaints sw using the language loaded by NewFonts.
			LoadSwithers();
			LoadButtons();
			ChangeLanguage();

			// Defence gets its prompt texts from LangText entries 37 to 39 in the current
			// language. Its demo flag decides whether the trial window applies.
			Defence defen = new Defence(300508, "kencalcl.lic", LangText[language, 37], LangText[language, 38], LangText[language, 39]);

			demo = defen.demo;
			EndTime = BeginTime.AddDays(15);

			if(demo)
			{
				// Outside the range from BeginTime to BeginTime plus 15 days, the app shows entry
				// 36 and exits. The lower bound also catches a clock set before the stored start.
				if(CurrTime > EndTime || CurrTime < BeginTime)
				{
					MessageBox.Show(LangText[language, 36], LangText[language, 30], MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					Application.Exit();
				}
			}
		}

		/// <summary>
		/// Prints the next statement of s, starting at start, by scanning to the first ';' not
		/// inside a {} comment. With s = "2+3;4*5" and start 0, it stops at index 3, prints "2+3 =
		/// " plus p.Result, and moves start to 4. The next call finds no ';', appends the raw tail
		/// "4*5", and sets stop to -1. On an error, the result box is replaced rather than appended
		/// to.
		/// </summary>
		void Calc_Output(string s)
		{
			int len = s.Length;
			string res;
			Boolean skip = false;
			int pos;

			for (pos = start; pos < len; ++pos)
			{
				// Braces toggle skipping without nesting, so "a{;}b;" ends at the second ';'.
				if (s[pos] == '{') skip = true;
				if (s[pos] == '}') skip = false;
				stop = pos;
				if (!skip && s[pos] == ';') break;
			}

			// No terminating ';' remains. The pos != 0 check skips the append when the text is
			// empty.
			if(pos == len)
			{
				if(pos != 0)
 					Result_textBox.Text = Result_textBox.Text + s.Substring(start, stop - start + 1);
				stop = -1;
			}

			if(stop != -1)
			{
				// Excludes the ';' itself; start then points just past it for the next call.
				res = s.Substring(start, stop - start);
				res = res.Trim();
				start = stop + 1;
				// p.error comes from the Eval or Continue call made just before; 0 means success.
				if (p.error == 0)
				{
 					Result_textBox.Text = Result_textBox.Text + res + " = " + p.Result + "\r\n";
					prom_textBox.Text = res + " = " + p.Result;
				}
				else
				{
					// Error messages are looked up by language row and error code.
					Result_textBox.Text = p.Error_Str + "\r\n" + p.Error_Text[language,p.error] + "\r\n";
					prom_textBox.Text = p.Error_Text[language,p.error];
				}				
			}
			Input_textBox.Focus();
		}

		/// <summary>
		/// Evaluates the whole input from scratch. It resets the scan cursor and the outputs, then
		/// pairs each Eval or Continue call with one Calc_Output call. Every evaluated statement is
		/// printed in order until p reports the end of the program or an error.
		/// </summary>
		void menuItemCalculate_Click(object sender, System.EventArgs e)
		{
			start = 0; stop = 0;
			Result_textBox.Text = "";
			prom_textBox.Text = "";
			p.Eval(Input_textBox.Text);
			Calc_Output(Input_textBox.Text);
			while (!(p.Program_End || p.error != 0))
			{
				p.Continue();
				Calc_Output(Input_textBox.Text);
			}
			Input_textBox.ScrollToCaret();
			prom_textBox.SelectionStart = prom_textBox.Text.Length;
			prom_textBox.ScrollToCaret();
		}
	
		/// <summary>
		/// Reads a file holding one BinaryWriter length-prefixed string, the format
		/// menuItemSaveToFile_Click writes, and replaces the input with it; earlier results are
		/// cleared. Only IOException is caught, and it is reported with entry 29.
		/// </summary>
		private void menuItemLoadFromFile_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.Filter = LangText[language, 31];
			openFileDialog1.FileName = LangText[language, 32];
		
			if(DialogResult.OK == openFileDialog1.ShowDialog())
			{
				FileStream fsr = null;
				try
				{
					fsr = new FileStream(openFileDialog1.FileName, FileMode.Open, FileAccess.Read);
					BinaryReader br = new BinaryReader(fsr);
					br.BaseStream.Position = 0;
					Input_textBox.Text = br.ReadString();
					Result_textBox.Text = "";
					prom_textBox.Text = "";
					br.Close(); fsr.Close();
				}
				catch (IOException)
				{
					if(fsr != null) fsr.Close();
					MessageBox.Show(LangText[language, 29], LangText[language, 30], MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
			}
		}

		/// <summary>
		/// Writes the whole input as a single length-prefixed string. FileMode.Create overwrites
		/// any existing file.
		/// </summary>
		private void menuItemSaveToFile_Click(object sender, System.EventArgs e)
		{
			saveFileDialog1.Filter = LangText[language, 31];
			saveFileDialog1.FileName = LangText[language, 32];

			if(DialogResult.OK == saveFileDialog1.ShowDialog())
			{
				try 
				{
					FileStream fsw = new FileStream(saveFileDialog1.FileName, FileMode.Create, FileAccess.Write);
					BinaryWriter bw = new BinaryWriter (fsw);
					bw.Write(Input_textBox.Text);
					bw.Close(); fsw.Close();
				}
				catch (IOException)
				{
					MessageBox.Show(LangText[language, 33], LangText[language, 30], MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
			}
		}

		/// <summary>
		/// Maps the file codes 2, 4 and 8 to Bold, Italic and Underline, and any other value to
		/// Regular. These codes are not the FontStyle enum values (Bold is 1 in the enum), so this
		/// method and SaveFontStyle must change together.
		/// </summary>
		private void LoadFontStyle(BinaryReader br, out FontStyle s)
		{
			Int32 st = br.ReadInt32();
			s = FontStyle.Regular;
			switch(st)
			{
				case 2: s = FontStyle.Bold; break;
				case 4: s = FontStyle.Italic; break;
				case 8: s = FontStyle.Underline; break;
			}
		}

		/// <summary>
		/// Reads calc.cfg in a fixed order that must match SaveOptions: two family strings, two
		/// style codes, two Int32 sizes, four ARGB colors (input fore, result fore, input back,
		/// result back), then Skin and language. Returns false when the file is missing or too
		/// short, since both throw IOException subtypes; the caller then applies defaults. Fields
		/// read before the failure keep their new values.
		/// </summary>
		Boolean LoadOptions(String fname)
		{
			FileStream fsr = null;
			try 
			{
				fsr = new FileStream(fname, FileMode.Open, FileAccess.Read);
				BinaryReader br = new BinaryReader(fsr);
				br.BaseStream.Position = 0;

				iFam = br.ReadString();
				rFam = br.ReadString();
				LoadFontStyle(br, out iSt);
				LoadFontStyle(br, out rSt);
				iSize = br.ReadInt32();
				rSize = br.ReadInt32();

				fincolor = Color.FromArgb(br.ReadInt32());
				frescolor = Color.FromArgb(br.ReadInt32());
				bincolor = Color.FromArgb(br.ReadInt32());
				brescolor = Color.FromArgb(br.ReadInt32());
				Skin = br.ReadInt32();
				language = br.ReadInt32();
				br.Close(); fsr.Close();
				return true;
			}
			catch (IOException)
			{
				if(fsr != null) fsr.Close();
				return false;
			}
		}

		/// <summary>
		/// Writes the code LoadFontStyle expects: 0 for Regular, 2 for Bold, 4 for Italic, 8 for
		/// Underline.
		/// </summary>
		private void SaveFontStyle(BinaryWriter bw, FontStyle s)
		{
			switch(s)
			{
				case FontStyle.Regular: bw.Write(0); break;
				case FontStyle.Bold: bw.Write(2); break;
				case FontStyle.Italic: bw.Write(4); break;
				case FontStyle.Underline: bw.Write(8); break;
			}
		}

		/// <summary>
		/// Refreshes the stored family, style and size fields from the live fonts, then writes them
		/// in the LoadOptions layout. Sizes are cast to int, so a 9.5pt font is saved as 9. A write
		/// failure is reported with entry 35.
		/// </summary>
		void SaveOptions(String fname)
		{
			try 
			{
				FileStream fsw = new FileStream(fname, FileMode.Create, FileAccess.Write);
				BinaryWriter bw = new BinaryWriter (fsw);

				iFam = iFont.Name;
				rFam = rFont.Name;

				iSt = iFont.Style;
				rSt = rFont.Style;
				iSize = (int)iFont.Size;
				rSize = (int)rFont.Size;

				bw.Write(iFam);
				bw.Write(rFam);
				SaveFontStyle(bw, iSt);
				SaveFontStyle(bw, rSt);
				bw.Write(iSize);
				bw.Write(rSize);
				bw.Write(fincolor.ToArgb());
				bw.Write(frescolor.ToArgb());
				bw.Write(bincolor.ToArgb());
				bw.Write(brescolor.ToArgb());
				bw.Write(Skin);
				bw.Write(language);

				bw.Close(); fsw.Close();
			}
			catch (IOException)
			{
				MessageBox.Show(LangText[language, 35], LangText[language, 30], MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Clears all three boxes; the undo snapshot is left as it was.
		/// </summary>
		private void menuItemNew_Click(object sender, System.EventArgs e)
		{
			Input_textBox.Text = "";
			Result_textBox.Text = "";
			prom_textBox.Text = "";
		}

		/// <summary>
		/// Saves the options on every close. In demo mode it also writes BeginTime back, so the
		/// trial window survives restarts; on a first run this is when the start is first stored.
		/// </summary>
		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SaveOptions(AppCFG);
			if(demo)
			{
				SaveTrialToReg(BeginTime);
			}
		}

		/// <summary>
		/// Opens the font and color dialog with the current settings and labels from LangText. On
		/// OK, its fonts and colors are copied back into the fields and all three boxes, with
		/// prom_textBox following the result settings. Cancel changes nothing.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			FormulOptionCalcForm fForm = new FormulOptionCalcForm(iFont, rFont, fincolor, bincolor, frescolor, brescolor);
			fForm.Text = LangText[language, 28];
			fForm.language = language;
			fForm.button1.Text = LangText[language, 7];
			fForm.button4.Text = LangText[language, 7];
			fForm.button2.Text = LangText[language, 17];
			fForm.button5.Text = LangText[language, 17];
			fForm.button3.Text = LangText[language, 18];
			fForm.button6.Text = LangText[language, 18];
			fForm.textBox1.Text = LangText[language, 19];
			fForm.textBox2.Text = LangText[language, 20];
			fForm.buttonOk.Text = LangText[language, 21];
			fForm.buttonCancel.Text = LangText[language, 22];

			if(fForm.ShowDialog() == DialogResult.OK)
			{
				Input_textBox.Font = iFont = fForm.iFont;
				Input_textBox.ForeColor = fincolor = fForm.fincolor;
				Input_textBox.BackColor = bincolor = fForm.bincolor;
				Result_textBox.Font = rFont = fForm.rFont;
				Result_textBox.ForeColor = frescolor = fForm.frescolor;
				Result_textBox.BackColor = brescolor = fForm.brescolor;
				prom_textBox.Font = fForm.rFont;
				prom_textBox.ForeColor = fForm.frescolor;
				prom_textBox.BackColor = fForm.brescolor;
			}
			fForm.Close();
			fForm.Dispose();
		}

		/// <summary>
		/// Skin is taken back from the dialog whichever way it was closed, then pushed to every
		/// ImageButton. The menu item is disabled in InitializeComponent.
		/// </summary>
		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			SelectImageButtonsForm beForm = new SelectImageButtonsForm(Skin, NSkin, BAllImage);
			beForm.Text = LangText[language, 28];
			beForm.label1.Text = LangText[language, 27];
			beForm.ShowDialog();
			Skin = beForm.Skin;
			for(int i = 0; i < NButtons; i++)
			{
				buttons[i].Skin = Skin;
			}
			beForm.Close();
			beForm.Dispose();
		}

		/// <summary>
		/// label3 shows entry 41 in demo mode and entry 40 otherwise.
		/// </summary>
		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			AboutForm about = new AboutForm();
			about.Text = LangText[language, 28];
			about.label1.Text = LangText[language, 15];
			about.label2.Text = LangText[language, 16];
			if(demo)
			{
				about.label3.Text = LangText[language, 41];
			}
			else
			{
				about.label3.Text = LangText[language, 40];
			}
			about.ShowDialog();
			about.Close();
			about.Dispose();		
		}

		/// <summary>
		/// Opens the help page for the current language from the executable's directory through
		/// IExplore.exe. Language values other than 0 or 1 open nothing.
		/// </summary>
		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			switch(language)
			{
				case 0:
				{
					ProcessStartInfo IE = new ProcessStartInfo("IExplore.exe", Path.Combine(AppDir, "indexr.html"));
					Process.Start(IE);
					break;
				}
				case 1:
				{
					ProcessStartInfo IE = new ProcessStartInfo("IExplore.exe", Path.Combine(AppDir, "indexe.html"));
					Process.Start(IE);
					break;
				}
			}
		}

		/// <summary>
		/// Removes the selection after saving the full text and the caret into the undo snapshot.
		/// The local start hides the statement cursor field of the same name.
		/// </summary>
		private void menuItemCut_Click(object sender, System.EventArgs e)
		{
			int start = Input_textBox.SelectionStart;
			int len = Input_textBox.SelectionLength;
			cancelbuffer = Input_textBox.Text;
			cancelsel = start;
			Input_textBox.Text = Input_textBox.Text.Remove(start, len);
			Input_textBox.SelectionStart = start;
		}

		/// <summary>
		/// With no selection, buffer becomes empty, and Paste then does nothing.
		/// </summary>
		private void menuItemCopy_Click(object sender, System.EventArgs e)
		{
			int start = Input_textBox.SelectionStart;
			int len = Input_textBox.SelectionLength;
			buffer = Input_textBox.Text.Substring(start, len);
		}

		/// <summary>
		/// Inserts buffer at the caret without replacing any selection and puts the caret after it.
		/// The undo snapshot is taken only when something is inserted.
		/// </summary>
		private void menuItemPaste_Click(object sender, System.EventArgs e)
		{
			int start = Input_textBox.SelectionStart;
			int len = buffer.Length;
			if(len != 0)
			{
				cancelbuffer = Input_textBox.Text;
				cancelsel = start;
				Input_textBox.Text = Input_textBox.Text.Insert(start, buffer);
				Input_textBox.SelectionStart = start + len;
			}
		}

		/// <summary>
		/// Restores the last snapshot. Calling it twice restores the same text again, not an older
		/// one.
		/// </summary>
		private void menuItemCancel_Click(object sender, System.EventArgs e)
		{
			Input_textBox.Text = cancelbuffer;
			Input_textBox.SelectionStart = cancelsel;
		}

		/// <summary>
		/// Relabels the title and menu items from the current LangText row and repaints. sw must
		/// already exist.
		/// </summary>
		private void ChangeLanguage()
		{
			this.Text = LangText[language, 28];
			menuProgramm.Text = LangText[language, 0];
			menuItemLoadFromFile.Text = LangText[language, 1];	
			menuItemSaveToFile.Text = LangText[language, 2];
			menuItemNew.Text = LangText[language, 3];
			menuItem6.Text = LangText[language, 4];
			menuItem4.Text = LangText[language, 5];
			menuOptions.Text = LangText[language, 6];
			menuItem1.Text = LangText[language, 7];
			menuItem3.Text = LangText[language, 8];
			menuItemExit.Text = LangText[language, 42];
			menuItemLanguage.Text = LangText[language, 9];
			menuItemCalculate.Text = LangText[language, 10];
			sw.Invalidate();
			this.Invalidate();
		}

		/// <summary>
		/// Two rows of 43 texts, indexed [language, entry]. Both rows must keep the same entry
		/// order, because the code refers to entries by number: 28 is the title, 30 the error
		/// caption, 36 the trial-ended message.
		/// </summary>
		public static string[,] LangText = new string[,]
			{
				{
					"Программа",
					"Загрузить программу",
					"Сохранить программу",
					"Новая программа",
					"Помощь",
					"О программе",
					"Настройки",
					"Шрифт",
					"Кнопки",
					"Язык",
					"Вычислить",
					"Инд.",
					"Числ.",
					"Опер.",
					"Ред.и $",
					"Финансовый калькулятор V1.1L",
					"Copyright (C) Кенион 2007",
					"Цвет букв",
					"Цвет фона",
					"Ввод",
					"Вывод",
					"Да",
					"Отмена",
					"Стиль",
					"Размер",
					"Пример",
					"Выбор языка :",
					"Выбор вида кнопок:",
					"KenCalcLight",
					"Calc: Не возможно загрузить программу !",
					"Ошибка",
					"Файлы калькулятора|*.clc|Все файлы|*.*",
					"проект 1",
					"Calc: Не возможно записать программу !",
					"Calc: Не возможно загрузить настройки !",
					"Calc: Не возможно записать настройки !",
					"Calc: Пробный период закончился !",
					"Контроль",
					"Ввод серийного номера",
					"Серийный номер:",
					"Стандартный режим",
					"Демо режим",
					"Выход"
				},
				{
					"File",
					"Load file",
					"Save file",
					"New file",
					"Help",
					"About",
					"Settings",
					"Font",
					"Buttons",
					"Language",
					"To calculate",
					"Ind.",
					"Num.",
					"Oper.",
					"Ed. $",
					"The financial calculator V1.1L",
					"Copyright (C) Кеnion 2007",
					"Fore. color",
					"Back. color",
					"Input",
					"Output",
					"OK",
					"Cancel",
					"Style",
					"Size",
					"Sample",
					"Choice of language:",
					"Choice of buttons:",
					"KenCalcLight",
					"Calc: it is not possible to load the program!",
					"Error",
					"Files of the calculator |*.clc|All files |*. *",
					"Project 1",
					"Calc: it is not possible to write down the program !",
					"Calc: it is not possible to load settings !",
					"Calc: it is not possible to write settings !",
					"Calc: the trial period was finished !",
					"Security",
					"Input serial number",
					"Serial number:",
					"Standard mode",
					"Demo mode",
					"Exit"			
				}
			};

		/// <summary>
		/// The dialog's language is applied however the dialog closes; SaveOptions writes it on
		/// closing.
		/// </summary>
		private void menuItemLanguage_Click(object sender, System.EventArgs e)
		{
			LanguageForm langForm = new LanguageForm(language);
			langForm.Text = LangText[language, 28];
			langForm.label1.Text = LangText[language, 26];
			langForm.ShowDialog();
			language = langForm.language;
			langForm.Close();
			langForm.Dispose();
			ChangeLanguage();
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Recomputes the scale factors and places the switchers along the bottom edge. The null
		/// checks let it run before LoadSwithers has created them. panel1 is then sized to end one
		/// pixel above the switcher row, and Result_textBox fills it less two pixels.
		/// </summary>
		private void MainForm_Resize(object sender, System.EventArgs e)
		{
			ResizedSwitchers();
			if(sw != null)
			{
				sw.Width = dW * sw.NButtons;
				sw.Height = dH;				
				sw.Location = new Point(0, this.ClientSize.Height - dH);
				sw.Invalidate();
			}
			if(rg != null)
			{
				rg.Width = dW;
				rg.Height = dH;				
				rg.Location = new Point(this.ClientSize.Width - dW, this.ClientSize.Height - dH);
				rg.Invalidate();
				panel1.Height = this.ClientSize.Height - rg.Height - 1 - panel1.Location.Y;
				Result_textBox.Height = panel1.Height - 2;
			}
			panel1.Location = new Point(0, prom_textBox.Location.Y + prom_textBox.Height + 2);
			// Width scales from the 240-pixel design width.
			panel1.Width = (int)(240 * dKW);
			panel1.Invalidate();
			Result_textBox.Width = panel1.Width;
			Result_textBox.Location = new Point(0, 1);
			Result_textBox.Invalidate();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuProgramm = new System.Windows.Forms.MenuItem();
			this.menuItemLoadFromFile = new System.Windows.Forms.MenuItem();
			this.menuItemSaveToFile = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemNew = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuOptions = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemLanguage = new System.Windows.Forms.MenuItem();
			this.menuItemCalculate = new System.Windows.Forms.MenuItem();
			this.Input_textBox = new System.Windows.Forms.TextBox();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItemCut = new System.Windows.Forms.MenuItem();
			this.menuItemCopy = new System.Windows.Forms.MenuItem();
			this.menuItemPaste = new System.Windows.Forms.MenuItem();
			this.menuItemCancel = new System.Windows.Forms.MenuItem();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.panel1 = new System.Windows.Forms.Panel();
			this.Result_textBox = new System.Windows.Forms.TextBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.prom_textBox = new System.Windows.Forms.TextBox();
			this.hardwareButton1 = new Microsoft.WindowsCE.Forms.HardwareButton();
			this.hardwareButton2 = new Microsoft.WindowsCE.Forms.HardwareButton();
			this.hardwareButton3 = new Microsoft.WindowsCE.Forms.HardwareButton();
			this.hardwareButton4 = new Microsoft.WindowsCE.Forms.HardwareButton();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuProgramm);
			this.mainMenu1.MenuItems.Add(this.menuOptions);
			this.mainMenu1.MenuItems.Add(this.menuItemCalculate);
			// 
			// menuProgramm
			// 
			this.menuProgramm.MenuItems.Add(this.menuItemLoadFromFile);
			this.menuProgramm.MenuItems.Add(this.menuItemSaveToFile);
			this.menuProgramm.MenuItems.Add(this.menuItem2);
			this.menuProgramm.MenuItems.Add(this.menuItemNew);
			this.menuProgramm.MenuItems.Add(this.menuItem5);
			this.menuProgramm.MenuItems.Add(this.menuItem6);
			this.menuProgramm.MenuItems.Add(this.menuItem4);
			this.menuProgramm.MenuItems.Add(this.menuItem7);
			this.menuProgramm.MenuItems.Add(this.menuItemExit);
			this.menuProgramm.Text = "Программа";
			// 
			// menuItemLoadFromFile
			// 
			this.menuItemLoadFromFile.Text = "Загрузить программу";
			this.menuItemLoadFromFile.Click += new System.EventHandler(this.menuItemLoadFromFile_Click);
			// 
			// menuItemSaveToFile
			// 
			this.menuItemSaveToFile.Text = "Сохранить программу";
			this.menuItemSaveToFile.Click += new System.EventHandler(this.menuItemSaveToFile_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "-";
			// 
			// menuItemNew
			// 
			this.menuItemNew.Text = "Новая программа";
			this.menuItemNew.Click += new System.EventHandler(this.menuItemNew_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Text = "-";
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "Помощь";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "О программе";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Text = "-";
			// 
			// menuItemExit
			// 
			this.menuItemExit.Text = "Выход";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuOptions
			// 
			this.menuOptions.MenuItems.Add(this.menuItem1);
			this.menuOptions.MenuItems.Add(this.menuItem3);
			this.menuOptions.MenuItems.Add(this.menuItemLanguage);
			this.menuOptions.Text = "Настройки";
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Шрифт";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Enabled = false;
			this.menuItem3.Text = "Кнопки";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItemLanguage
			// 
			this.menuItemLanguage.Text = "Язык";
			this.menuItemLanguage.Click += new System.EventHandler(this.menuItemLanguage_Click);
			// 
			// menuItemCalculate
			// 
			this.menuItemCalculate.Text = "Вычислить";
			this.menuItemCalculate.Click += new System.EventHandler(this.menuItemCalculate_Click);
			// 
			// Input_textBox
			// 
			this.Input_textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.Input_textBox.BackColor = System.Drawing.Color.White;
			this.Input_textBox.ContextMenu = this.contextMenu1;
			this.Input_textBox.Location = new System.Drawing.Point(0, 0);
			this.Input_textBox.Multiline = true;
			this.Input_textBox.Name = "Input_textBox";
			this.Input_textBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.Input_textBox.Size = new System.Drawing.Size(240, 70);
			this.Input_textBox.TabIndex = 0;
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.Add(this.menuItemCut);
			this.contextMenu1.MenuItems.Add(this.menuItemCopy);
			this.contextMenu1.MenuItems.Add(this.menuItemPaste);
			this.contextMenu1.MenuItems.Add(this.menuItemCancel);
			// 
			// menuItemCut
			// 
			this.menuItemCut.Text = "Вырезать";
			this.menuItemCut.Click += new System.EventHandler(this.menuItemCut_Click);
			// 
			// menuItemCopy
			// 
			this.menuItemCopy.Text = "Копировать";
			this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
			// 
			// menuItemPaste
			// 
			this.menuItemPaste.Text = "Вставить";
			this.menuItemPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
			// 
			// menuItemCancel
			// 
			this.menuItemCancel.Text = "Отмена";
			this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileName = "openFileDialog1";
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.FileName = "saveFileDialog1";
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.Result_textBox);
			this.panel1.Location = new System.Drawing.Point(0, 108);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(240, 134);
			// 
			// Result_textBox
			// 
			this.Result_textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.Result_textBox.BackColor = System.Drawing.Color.White;
			this.Result_textBox.Location = new System.Drawing.Point(0, 1);
			this.Result_textBox.Multiline = true;
			this.Result_textBox.Name = "Result_textBox";
			this.Result_textBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.Result_textBox.Size = new System.Drawing.Size(240, 132);
			this.Result_textBox.TabIndex = 1;
			// 
			// panel2
			// 
			this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel2.Controls.Add(this.prom_textBox);
			this.panel2.Controls.Add(this.Input_textBox);
			this.panel2.Location = new System.Drawing.Point(0, 1);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(240, 108);
			// 
			// prom_textBox
			// 
			this.prom_textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.prom_textBox.BackColor = System.Drawing.Color.White;
			this.prom_textBox.Location = new System.Drawing.Point(0, 70);
			this.prom_textBox.Multiline = true;
			this.prom_textBox.Name = "prom_textBox";
			this.prom_textBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.prom_textBox.Size = new System.Drawing.Size(240, 36);
			this.prom_textBox.TabIndex = 1;
			// 
			// hardwareButton1
			// 
			this.hardwareButton1.AssociatedControl = this;
			this.hardwareButton1.HardwareKey = Microsoft.WindowsCE.Forms.HardwareKeys.ApplicationKey1;
			// 
			// hardwareButton2
			// 
			this.hardwareButton2.AssociatedControl = this;
			this.hardwareButton2.HardwareKey = Microsoft.WindowsCE.Forms.HardwareKeys.ApplicationKey2;
			// 
			// hardwareButton3
			// 
			this.hardwareButton3.AssociatedControl = this;
			this.hardwareButton3.HardwareKey = Microsoft.WindowsCE.Forms.HardwareKeys.ApplicationKey3;
			// 
			// hardwareButton4
			// 
			this.hardwareButton4.AssociatedControl = this;
			this.hardwareButton4.HardwareKey = Microsoft.WindowsCE.Forms.HardwareKeys.ApplicationKey4;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(120)), ((System.Byte)(180)), ((System.Byte)(240)));
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.Text = "CyvevexCalc";
			this.Resize += new System.EventHandler(this.MainForm_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Lays out the pad on every paint. The cell size is panel1's size divided by 5 columns and
		/// 5 rows, and i = k*25 + j*5 + h places page k, row j, column h; for example, page 1, row
		/// 3, column 2 is button 42. Only page k with sw.State - 1 == k is visible, so State 0
		/// hides all buttons and shows Result_textBox instead.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			int i;
			sw.Invalidate();
			rg.Invalidate();
			panel1.Invalidate();

			deltaX = panel1.Width/NButX;
			deltaY = panel1.Height/NButY;
			dX = deltaX;
			dY = deltaY;


			Result_textBox.Visible = (sw.State == 0);

			for (int k=0; k<NPage; ++k)
				for (int j = 0; j < NButY; ++j)
					for (int h = 0; h < NButX; ++h) 
					{
						i = (k * NButX * NButY)+(h + j * NButX);
						buttons[i].Location = new Point(h * deltaX, j * deltaY + 2);
						buttons[i].Size = new Size(dX, dY);
						buttons[i].Visible = ((sw.State-1) == k);
						buttons[i].Invalidate();
					}

			base.OnPaint(e);
		}

		/// <summary>
		/// Creates all NPage*NButX*NButY buttons from the "skin" resource bitmap with the same
		/// index formula as OnPaint. Each is parented to panel1 with its TabIndex set to its page
		/// number and its help text taken from HelpText at the same index. It ends with switcher
		/// state 1, which OnPaint maps to the first page.
		/// </summary>
		private void LoadButtons()
		{
			BAllImage = (Bitmap)res.GetObject("skin");
			panel1.BackColor = this.BackColor;
			panel2.BackColor = this.BackColor;
			NButtons = NPage * NButX * NButY;
			buttons = new ImageButton[NButtons];
			int i;
			for (int k=0; k<NPage; ++k)
				for (int j = 0; j < NButY; ++j)
					for (int h = 0; h < NButX; ++h) 
					{
						i = (k * NButX * NButY)+(h + j * NButX);
						buttons[i] = new ImageButton(i+1, Skin, BAllImage, i, HelpText[i]);
						buttons[i].BackColor = this.BackColor;
						buttons[i].TabIndex = k;
						buttons[i].Click += new EventHandler(Buttons_Click);
						panel1.Controls.Add(buttons[i]);
					}
			sw.SetState(1);
		}

		/// <summary>
		/// Edits Input_textBox at the caret according to the button number. The cases follow
		/// HelpText order, so 0, 25 and 50 are the reset keys on the three pages, and 1, 26 and 51
		/// the backspace keys. Function keys insert a template and leave the caret where the first
		/// argument goes: "sin()" inserted at caret 10 leaves the caret at 14, between the
		/// parentheses.
		/// </summary>
		private void Buttons_Click(object sender, EventArgs e)
		{
			string str;
			int n = ((ImageButton) sender).Num;
			int len = Input_textBox.SelectionStart;
			switch(n)
			{
				case 4:
				case 29:  Input_textBox.Text = Input_textBox.Text.Insert(len, "="); Input_textBox.SelectionStart = len + 1; break;
				case 3:
				case 28:  Input_textBox.Text = Input_textBox.Text.Insert(len, "M="); Input_textBox.SelectionStart = len + 2; break;
				case 2:
				case 27:  Input_textBox.Text = Input_textBox.Text.Insert(len, "M"); Input_textBox.SelectionStart = len + 1; break;
				case 20:
				case 70:   Input_textBox.Text = Input_textBox.Text.Insert(len, "0"); Input_textBox.SelectionStart = len + 1; break;
				case 5: 
				case 55:   Input_textBox.Text = Input_textBox.Text.Insert(len, "1"); Input_textBox.SelectionStart = len + 1; break;
				case 6:
				case 56:   Input_textBox.Text = Input_textBox.Text.Insert(len, "2"); Input_textBox.SelectionStart = len + 1; break;
				case 7:
				case 57:   Input_textBox.Text = Input_textBox.Text.Insert(len, "3"); Input_textBox.SelectionStart = len + 1; break;
				case 10:
				case 60:   Input_textBox.Text = Input_textBox.Text.Insert(len, "4"); Input_textBox.SelectionStart = len + 1; break;
				case 11:
				case 61:   Input_textBox.Text = Input_textBox.Text.Insert(len, "5"); Input_textBox.SelectionStart = len + 1; break;
				case 12:
				case 62:   Input_textBox.Text = Input_textBox.Text.Insert(len, "6"); Input_textBox.SelectionStart = len + 1; break;
				case 15:
				case 65:   Input_textBox.Text = Input_textBox.Text.Insert(len, "7"); Input_textBox.SelectionStart = len + 1; break;
				case 16:
				case 66:   Input_textBox.Text = Input_textBox.Text.Insert(len, "8"); Input_textBox.SelectionStart = len + 1; break;
				case 17:
				case 67:   Input_textBox.Text = Input_textBox.Text.Insert(len, "9"); Input_textBox.SelectionStart = len + 1; break;
				case 21:
				// Inserts the current culture's decimal separator, matching how Math.PI is
				// formatted below.
				case 71:   Input_textBox.Text = Input_textBox.Text.Insert(len, NumberFormatInfo.CurrentInfo.NumberDecimalSeparator); Input_textBox.SelectionStart = len + 1; break;
				case 22:
				case 72:   Input_textBox.Text = Input_textBox.Text.Insert(len, "E"); Input_textBox.SelectionStart = len + 1; break;
			    // Pi is formatted with the current culture, and the caret moves past however many
			    // characters that produces.
			    case 46:   str = String.Format("{0}", Math.PI);
						   Input_textBox.Text = Input_textBox.Text.Insert(len, str);
						   Input_textBox.SelectionStart = len+str.Length;
						   break;
				case 1: 
				case 26: 
				// Backspace does nothing at the start of the text. If the character before the
				// caret is '\n', the "\r\n" pair is removed together, so no lone '\r' is left.
				case 51:   if((Input_textBox.Text.Length > 0) && (len != 0))
						   {
							   str = Input_textBox.Text.Substring(len-1, 1);
							   if(str == "\n")
							   {
								   len -= 2;
								   Input_textBox.Text = Input_textBox.Text.Remove(len, 2);
								   Input_textBox.SelectionStart = len;
							   }
							   else
							   {
								   Input_textBox.Text = Input_textBox.Text.Remove(len - 1, 1);
								   Input_textBox.SelectionStart = len - 1;
							   }
						   }
						   break;
				case 0:
				case 25:  
				// Reset clears the input and the intermediate line but leaves Result_textBox as it
				// is.
				case 50:   Input_textBox.Text = ""; Input_textBox.SelectionStart = 0; prom_textBox.Text = "";break;
				case 18:   Input_textBox.Text = Input_textBox.Text.Insert(len, "+"); Input_textBox.SelectionStart = len + 1; break;
				case 13:   Input_textBox.Text = Input_textBox.Text.Insert(len, "-"); Input_textBox.SelectionStart = len + 1; break;
				case 19:   Input_textBox.Text = Input_textBox.Text.Insert(len, "*"); Input_textBox.SelectionStart = len + 1; break;
				case 14:   Input_textBox.Text = Input_textBox.Text.Insert(len, "/"); Input_textBox.SelectionStart = len + 1; break;
				case 43:   Input_textBox.Text = Input_textBox.Text.Insert(len, "exp()"); Input_textBox.SelectionStart = len + 4; break;
				case 44:   Input_textBox.Text = Input_textBox.Text.Insert(len, "ln()"); Input_textBox.SelectionStart = len + 3; break;
				case 34:   Input_textBox.Text = Input_textBox.Text.Insert(len, "ext()"); Input_textBox.SelectionStart = len + 4; break;
				case 39:   Input_textBox.Text = Input_textBox.Text.Insert(len, "log10()"); Input_textBox.SelectionStart = len + 6; break;
				case 30:   Input_textBox.Text = Input_textBox.Text.Insert(len, "sin()"); Input_textBox.SelectionStart = len + 4; break;
				case 31:   Input_textBox.Text = Input_textBox.Text.Insert(len, "cos()"); Input_textBox.SelectionStart = len + 4; break;
				case 32:   Input_textBox.Text = Input_textBox.Text.Insert(len, "tan()"); Input_textBox.SelectionStart = len + 4; break;
				case 33:   Input_textBox.Text = Input_textBox.Text.Insert(len, "ctg()"); Input_textBox.SelectionStart = len + 4; break;
				case 40:   Input_textBox.Text = Input_textBox.Text.Insert(len, "^"); Input_textBox.SelectionStart = len + 1; break;
				case 35:   Input_textBox.Text = Input_textBox.Text.Insert(len, "asin()"); Input_textBox.SelectionStart = len + 5; break;
				case 36:   Input_textBox.Text = Input_textBox.Text.Insert(len, "acos()"); Input_textBox.SelectionStart = len + 5; break;
				case 37:   Input_textBox.Text = Input_textBox.Text.Insert(len, "atan()"); Input_textBox.SelectionStart = len + 5; break;
				case 38:   Input_textBox.Text = Input_textBox.Text.Insert(len, "actg()"); Input_textBox.SelectionStart = len + 5; break;
				case 42:   Input_textBox.Text = Input_textBox.Text.Insert(len, "sqrt()"); Input_textBox.SelectionStart = len + 5; break;
				case 8:    Input_textBox.Text = Input_textBox.Text.Insert(len, "("); Input_textBox.SelectionStart = len + 1; break;
				case 9:    Input_textBox.Text = Input_textBox.Text.Insert(len, ")"); Input_textBox.SelectionStart = len + 1; break;
				// Financial templates separate arguments with ':'. The caret lands right after
				// '(', so "proc(:)" advances it by 5.
				case 53:   Input_textBox.Text = Input_textBox.Text.Insert(len, "proc(:)"); Input_textBox.SelectionStart = len + 5; break;
				case 58:   Input_textBox.Text = Input_textBox.Text.Insert(len, "fvapre(::)"); Input_textBox.SelectionStart = len + 7; break;
				case 59:   Input_textBox.Text = Input_textBox.Text.Insert(len, "pvapre(::)"); Input_textBox.SelectionStart = len + 7; break;
				case 63:   Input_textBox.Text = Input_textBox.Text.Insert(len, "fvapost(::)"); Input_textBox.SelectionStart = len + 8; break;
				case 64:   Input_textBox.Text = Input_textBox.Text.Insert(len, "pvapost(::)"); Input_textBox.SelectionStart = len + 8; break;
				case 54:   Input_textBox.Text = Input_textBox.Text.Insert(len, "cproc(::)"); Input_textBox.SelectionStart = len + 6; break;
				case 68:   Input_textBox.Text = Input_textBox.Text.Insert(len, "oproc(:::)"); Input_textBox.SelectionStart = len + 6; break;
				case 69:   Input_textBox.Text = Input_textBox.Text.Insert(len, "mproc(:::)"); Input_textBox.SelectionStart = len + 6; break;
				case 52:   Input_textBox.Text = Input_textBox.Text.Insert(len, "pvc(::)"); Input_textBox.SelectionStart = len + 4; break;
				case 41:   Input_textBox.Text = Input_textBox.Text.Insert(len, ":"); Input_textBox.SelectionStart = len + 1; break;
				case 24:
				case 49:
				// End of expression: inserts ';' at the caret and re-evaluates the whole input as
				// the Calculate menu does, printing every statement again from the top.
				case 74:   Input_textBox.Text = Input_textBox.Text.Insert(len, ";"); Input_textBox.SelectionStart = len + 1; start = 0; stop = 0; Result_textBox.Text = "";
						   prom_textBox.Text = "";
						   p.Eval(Input_textBox.Text);
						   Calc_Output(Input_textBox.Text);
						   while(!(p.Program_End || p.error != 0))
						   {
							   p.Continue();
							   Calc_Output(Input_textBox.Text);
							   if(p.error != 0)
								   break;
						   }
						   break;
				case 144:   Input_textBox.Text = Input_textBox.Text.Insert(len, "="); Input_textBox.SelectionStart = len + 1; break;
				case 47: Input_textBox.Text = Input_textBox.Text.Insert(len, " "); Input_textBox.SelectionStart = len + 1; break;
				// Comment template. The caret sits between the braces, which Calc_Output skips
				// when looking for ';'.
				case 45: Input_textBox.Text = Input_textBox.Text.Insert(len, "{}"); Input_textBox.SelectionStart = len + 1; break;
				case 23:
				case 48:
				// Inserts the "\r\n" pair, which backspace removes as one unit.
				case 73:   Input_textBox.Text = Input_textBox.Text.Insert(len, "\r\n"); Input_textBox.SelectionStart = len + 2; break;
			}
			// Common tail for every key: keeps the input caret visible and scrolls prom_textBox to
			// its end.
			Input_textBox.ScrollToCaret();
			prom_textBox.SelectionStart = prom_textBox.Text.Length;
			prom_textBox.ScrollToCaret();
		}
	}
}
