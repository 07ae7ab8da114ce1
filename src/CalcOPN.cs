namespace calc
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
    using System.Globalization;

    /// <summary>
    /// Калькулятор обратной польской нотации с переменными.
    /// В переменные можно занести значения. Размерность регистров и стека задается программно. 
    /// Вычисления осуществляются с двойной точностью.
    /// </summary>
	internal class CalcOPN
	{
		//Составляющие в процессе компиляции.
		public const uint ComStart	 = (uint)('z' + 1);
		public const uint ComEnd	 = (uint)('|' + 1);

		public const uint PRCL			= 0;//return RCL
		public const uint PEqual		= 1;//return Equal;//('=')
		public const uint PPlusMinus	= 3;//('+','-')
		public const uint PMulDiv		= 4;//('*','/')
		public const uint PuPlusMinus	= 5;//('+','-')
		public const uint PFun			= 6;//(sin,cos,tg,ctg,arcsin,arccos,          arctg,arcctg,ln,lg,exp,sqrt,sqr,proc)
		public const uint PBr			= 7;//('(',')')
		public const uint PSTO			= 0;//return STO;
		public const uint PStopPause	= 8;//return Pause;//(';')

		public const uint LB		= 36;
		public const uint RB		= 37;
		public const uint Equal		= 38;
		public const uint Pause		= 39;
		public const uint Comma		= 40;
		
		//Ошибки компиляции
		public const uint Number_Error       = 5;
		public const uint Error_Trans        = 6;
		public const uint Unknown_Function   = 7;
		public const uint LB_Absent          = 8;
		public const uint RB_Absent          = 9;
		public const uint Variable_Error     =10;
		public const uint Sintax_Error       =11;
		public const uint Argument_Error     =12;
		
		public string[,] Error_Text = new string[2, 13]
			{
				{
					"Все нормально",
					"Неизвестная команда",
					"Выход за границы массива регистров памяти ",
					"Выход за границы стека.",
					"Результат не определен",
					"Ошибка в числе",
					"Ошибка трансляции",
					"Неизвестная функция",
					"Отсутствует левая скобка",
					"Отсутствует правая скобка",
					"Ошибка переменной",
					"Синтаксическая ошибка",
					"Ошибка аргументов в функции"
				},
				{
					"All is normal",
					"The unknown command",
					"Exit for borders of a file of the registers of memory",
					"Exit for borders of the stack.",
					"The result is not determined",
					"Mistake among",
					"Mistake of compilation",
					"Unknown function",
					"There is no left bracket",
					"There is no right bracket",
					"Mistake variable",
					"Syntactic mistake",
					"Mistake of arguments in function"
				}
			};

		//Для результата работы программы.
		public double			Result;
		public string			in_s;
		public string			Error_Str;
		public int				SP_Er_Str;

		//Волшебные токены.
		public uint[]	Token;
		public uint		SP_Token;
		
		//Регистры.
		public uint		SP_Reg;
		public string[] Var;
		public uint[]	Var_Index;
		public uint		SP_Var;

		//Для компиляции.
		uint OldToken;
		public uint		SP_Compile;
		public uint		error;
		public uint		SP_er;
		
		//Массив регистров и прoграмма.
		public double[]	Reg;
		public uint[]	Prog;
		
		/************  СТЕК И БЕГУЩИЙ УКАЗАТЕЛЬ ПРОГРАММНЫХ КОМАНД  *********/
        /// <summary>
        /// Стек вычислений.
        /// </summary>
		public Stack<double> stack;//здесь хранятся промежуточные результаты вычислений.
        /// <summary>
        /// Бегущий указатель.
        /// </summary>
		public uint SP;

		//Признак конца программы.
        public bool Program_End;

		//Углы в радианах (true) или в градусах (false).
		public bool RadianGradusFlag;

        /***************************************
         * Коды оперативных процессов
         * 
         * ***********************************/
		public const uint ProgN	= 512;
		public const uint RegN	= 100;
		public const uint MaskReg=0x0fffffff;
		//Команды открытого процессора
		public const uint STO	=0xf0000000;
		public const uint RCL	=0xe0000000;
		public const uint Stop  =0x00000000;
		public const uint Nop   =0x00000001;
		public const uint Pi    =0x00000002;
		public const uint Plus  =0x00000003;//сложение
		public const uint Minus =0x00000004;//вычитание
		public const uint Mul   =0x00000005;//умножение
		public const uint Div   =0x00000006;//деление
		public const uint uPlus =0x00000007;//унарный плюс
		public const uint uMinus=0x00000008;//унарный минус
		public const uint Pow   =0x00000009;//возведение в степень
		public const uint Sqr   =0x0000000a;//квадрат
		public const uint Sqrt  =0x0000000b;//квадратный корень
		public const uint Swap  =0x0000000c;//помеять местами два верхних значения в стеке
		public const uint Dup   =0x0000000d;//продублировать значение на вершине в стеке
		public const uint Exp   =0x0000000e;//функция exp()
		public const uint Ln    =0x0000000f;//функция ln() натуральный логарифм
		public const uint Ext    =0x00000010;//функция ext()
		public const uint Log10 =0x00000011;//функция log10() десятичный логарифм
		public const uint Sin   =0x00000012;//функция sin()
		public const uint Cos   =0x00000013;//функция cos()
		public const uint Tan   =0x00000014;//функция tan()
		public const uint Ctg   =0x00000015;//функция ctg()
		public const uint ASin  =0x00000016;//функция asin()
		public const uint ACos  =0x00000017;//функция acos()
		public const uint ATan  =0x00000018;//функция atan()
		public const uint ACtg  =0x00000019;//функция actg()
		public const uint Abs   =0x0000001a;//функция abs() модуль
		public const uint Proc  =0x0000001b;//процент
		public const uint FvaPre=0x0000001c;//Будущая стоимость аннуитета пренумерандо
		public const uint PvaPre=0x0000001d;//Текущая стоимость аннуитета пренумерандо
		public const uint FvaPost=0x0000001e;//Будущая стоимость аннуитета постнумерандо
		public const uint PvaPost=0x0000001f;//Текущая стоимость аннуитета постнумерандо
		public const uint CProc = 0x00000020;//сложный процент
		public const uint OProc = 0x00000021;//простой процент
		public const uint MProc = 0x00000022;//номинальный процент
		public const uint PVC   = 0x00000023;//текущая стоимость капитала
		public const uint OpEndOPN =0x00000023;
		public const char SeparatorArgumentInFunction= ':';//Разделитель аргументов в функциях
		//Коды ошибок
		public const uint OK              =0;
		public const uint Unknown_Command =1;
		public const uint Reg_Out         =2;
		public const uint Stack_Empty     =3;
		public const uint Result_Infinity =4;
		public const uint OldTokenSeparator=0;
		public const uint OldTokenNumber=1;
		public const uint OldTokenFunction=2;
		public const uint OldTokenVar=3;
		public const uint OldTokenOp=4;
		public const uint OldTokenRB=5;
		public const uint OldTokenEq=6;

		/*************************************************************/

		public double Eval(string _in_s)
		{
			in_s=_in_s;
			//Компилируем
			error=0;
			StrToToken();
			//Восстанавливаем ошибочное выражение
			if(error!=0)
			{
				// Error_Str holds the input up to and including the character where the error was
				// found.
				Error_Str=in_s.Substring(0,SP_Er_Str+1);
				return Result;
			}

			Compile();
			//Восстанавливаем ошибочное выражение
			if(error!=0)
			{
				Error_Str=in_s.Substring(0,SP_Er_Str+1);
				return Result;
			}
			Work();
			return Result;
		}

        /// <summary>
        /// Скобки.
        /// </summary>
		private bool CheckBrackets()
		{
			int LB=0;//(
			int RB=0;//)
			int d=0;
			int End=in_s.Length;
			bool ret=false;

			//Считаем количество скобок.
			foreach(char c in in_s)
			{
				if(c=='(')
				{
					LB++;
				}
				if(c==')')
				{
					RB++;
				}
			}
			// ( ) ) или ) ( ( 
			d=LB-RB;
			if(d>0)
			{
				error=RB_Absent;
				SP_Er_Str=End-1;
				ret=true;
			}
			if(d<0)
			{
				error=LB_Absent;
				SP_Er_Str=End-1;
				ret=true;
			}
			return ret;
		}
		
		/*************** Идентификаторы лексем *********************************/
		
        /// <summary>
        /// IsTokenComment.
        /// </summary>
		private bool IsTokenComment(string _s,int _i,out int _j)
		{
			bool ret=false;
			int End=_s.Length;
			int i=_i;
			int j=0;
			_j=0;

			if(_s[i]=='{')
			{
				ret=true;
				while(_s[i]!='}')
				{
					i++;
					j++;
					if(i==End)
					{
						break;
					}
				}
			}
			_j=j;
			return ret;
		}
		
        /// <summary>
        /// IsTokenLetter(letter or not).
        /// </summary>
		private bool IsTokenLetter(uint c)
		{
			bool ret=false;
			if((c>='a'    && c<='z')    ||  //английские буквы.
				(c>='а'   && c<='я'))	    //русские буквы.
			{
				ret=true;
			}
			return ret;
		}
		/*******************   VARIABLE    ****************************/
		//Парсинг имени переменной.
        /// <summary>
        /// IsTokenVariable(parsing name variable).
        /// </summary>
		private bool IsTokenVariable(string _s,int _i,out int _j,out string _sv)
		{
			uint c;
			int i;
			bool ret=false;//true - найдено, false - нет.
			int End=_s.Length;
			_sv="";

			_j=0;
			c=_s[_i];
			if(IsTokenLetter(c))
			{
				for(i=_i+1;i<End;i++)
				{
					c=_s[i];
					//Пока цифры, английские или русские буквы.
					//Только то, что не входит в русские и английские буквы 
					//и цифры. Выходим из цикла.
					if(!((c>='0' && c<='9') || IsTokenLetter(c)))
					{
						break;
					}
				}
				_j=i-_i;
				try
				{	
					c=_s[i];//Попробовать остальные.
				}
				catch(IndexOutOfRangeException)
				{
					c=0;//Имя в конце строки.
				}
				//Если есть скобка, то это не переменная.
				if(c=='(')
				{
					return ret;
				}
				_sv=_s.Substring(_i,_j);
				ret=true;
			}
			return ret;
		}
		
		/*******************   FUNCTION    ****************************/
		//Парсинг и проверка имени функции.
        //Если имя функции, то true.
		private bool IsTokenFunction(string _s,int _i,out int _j,out string _sf)
		{
			uint c;
			int i;
			bool ret=false;
			int End=_s.Length;
			_sf="";
			_j=0;
			c=_s[_i];
			if(!(c>='a'  && c<='z'))
			{
				return ret;
			}
			
			for(i=_i+1;i<End;i++)
			{
				c=_s[i];
				_j=i-_i;
				//Пока цифры или английские буквы.
				//Только то, что не входит в английские буквы 
				//и цифры. Выходим из цикла.
				if((c<'0'  ||  c>'9')  &&  (c<'a'  || c>'z'))
				{
					break;
				}
			}
			try
			{	
				c=_s[i];//Попробовать остальные.
			}
			catch(IndexOutOfRangeException)
			{
				c=0;//Имя в конце строки: скобки нет.
			}
			
			// A name counts as a function only when it is followed directly by '('. The variable
			// check uses the same test to reject names that are followed by it.
			if(c!='(')
			{
				return ret;
			}
			_sf=_s.Substring(_i,_j);
			ret=true;
			return ret;
		}

		/*******************   NUMBER    ****************************/
		//Парсинг и проверка числа.
        //Если число, то true.
		private bool IsTokenNumber(string _s,int _i,out int _j,out double _rn)
		{
			uint c,d;
			int i;
			bool ret=false;
			int End=_s.Length;
			_rn=0;
			_j=0;
			c=_s[_i];
			if(c<'0'  || c>'9')
			{
				return ret;
			}
			
			for(i=_i;i<End;i++)//Начинаем считывать с первой цифры и далее.
			{
				c=_s[i];
				//Пока цифры или десятичный сепаратор (или точка).
				//Только то, что не входит в число. Выходим из цикла.
				//Поддерживается форма +1,2e+12 например!
				if((c<'0'  ||  c>'9')  &&  
					(c!=NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0])
					&& c!='e')
				{
					break;
				}
				//Если вдруг дошли до порядка.
				if(c=='e')
				{
					try
					{	
						d=_s[i+1];//Попробовать знак порядка.
					}
					catch(IndexOutOfRangeException)
					{
						error=Error_Trans;
						return ret;
					}
					if(d=='-' || d=='+')
					{
						// Skips an exponent sign so that "e-3" stays inside the number instead of
						// ending it.
						i=i+1;//Поскипать.
					}
				}
			}
			_j=i-_i;
			string s=_s.Substring(_i,_j);
			try
			{
				_rn=Convert.ToDouble(s);
				ret=true;
			}
			catch(FormatException)
			{
				error=Number_Error;
				ret=false;
			}
			return ret;
		}
		
        /// <summary>
        /// Разбитие строки на токены. Преобразование строковых данных в массив токенов.
        /// </summary>
		public void StrToToken()
		{
			try
			{
				Var			= new string[RegN];
				Var_Index	= new uint[RegN];
				Token		= new uint[ProgN];
				Reg			= new double[RegN];
				Prog		= new uint[ProgN];
			}
			catch
			{
				MessageBox.Show("Calc: Out memory !","Error !",
						MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk,
						MessageBoxDefaultButton.Button1);
				Application.Exit();
			}
			
			Stack<int> Functions=new Stack<int>();
			Stack<int> StackBrackets=new Stack<int>();

			int iBr				= 0;
			// Input is lowercased first, so names and function names are matched
			// case-insensitively.
			string  s			= in_s.ToLower();
			int		End			= s.Length;
			
			// Counts brackets only, not their order, so ")(" passes here. The error position
			// points at the end of the input.
			CheckBrackets();
			//Ошибка со скобками
			if(error!=0)
			{
				return;
			}
			
			uint c				= 0;
			OldToken			= OldTokenSeparator;
			int j				= 0;
			double rn			= 0;
			string sf			= "";
			string sv			= "";
			
			Error_Str			= "";
			SP_Token			= 0;
			SP_Reg				= 0;
			SP_Var				= 0;
			SP_Er_Str			= 0;
			uint SP_Reg_Old		= 0;
			try
			{	
				for(int i=0;i<End;i++)
				{
					c=s[i];
					//Проверка на комментарии.
					if(IsTokenComment(s,i,out j))
					{
						// Skips the whole comment from '{' to '}'. The loop's i++ then steps past
						// the closing brace.
						i=i+j;
						continue;
					}

					//если это цифра (если первым символом в выражении есть десятичная
					//точка перед которой нет цифры это ошибка)
					if(IsTokenNumber(s,i,out j,out rn) || error!=0)
					{
						if(error!=0)
						{
							SP_Er_Str=i+j-1;
							return;
						}
						if(OldToken!=OldTokenOp && 
							OldToken!=OldTokenSeparator &&
							OldToken!=OldTokenEq)
						{
							error=Sintax_Error;//2+4-+4
							SP_Er_Str=i;
							return;
						}
						// Every numeric literal gets its own register, so a long expression uses
						// up registers as well as tokens.
						Reg[SP_Reg]=rn;
						Token[SP_Token++]=RCL|SP_Reg;
						SP_Reg++;
						// j is the length of the number text, so i ends on its last character and
						// the loop's i++ moves to the next one.
						i=i+j-1;
						OldToken=OldTokenNumber;
						continue;
					}

					//Если это функция.
					if(IsTokenFunction(s,i,out j,out sf))
					{
						// The paren depth of the enclosing level is saved and reset, so the ')'
						// that brings depth back to zero is known to close this function's
						// argument list.
						Functions.Push(iBr);
						iBr=0;
						if(OldToken!=OldTokenOp && 
							OldToken!=OldTokenSeparator && 
							OldToken!=OldTokenEq)
						{
							error=Sintax_Error;//2+sin(1)cos(1)
							SP_Er_Str=i;
							return;
						}
						i=i+j-1;//j=i-_i
						OldToken=OldTokenFunction;//предыдущая функция.
						switch(sf)
						{
							case "sin":
							{
									StackBrackets.Push(1);//была одна ф-я.
									Token[SP_Token++]=Sin;
									break;
							}
							case "cos":
							{
									StackBrackets.Push(1);
									Token[SP_Token++]=Cos;
									break;
							}
							case "tan":
							{
									StackBrackets.Push(1);
									Token[SP_Token++]=Tan;
									break;
							}
							case "ctg":
							{
									StackBrackets.Push(1);
									Token[SP_Token++]=Ctg;
									break;
							}
							case "asin":
							{
									StackBrackets.Push(1);
									Token[SP_Token++]=ASin;
									break;
							}
							case "acos":
							{
									StackBrackets.Push(1);
									Token[SP_Token++]=ACos;
									break;
							}
							case "atan":
							{
									StackBrackets.Push(1);
									Token[SP_Token++]=ATan;
									break;
							}
							case "actg":
							{
									StackBrackets.Push(1);
									Token[SP_Token++]=ACtg;
									break;
							}
							case "exp":
							{
									StackBrackets.Push(1);
									Token[SP_Token++]=Exp;
									break;
							}
							case "ext":
							{
									StackBrackets.Push(1);
									Token[SP_Token++]=Ext;
									break;
							}
							case "ln":
							{
									StackBrackets.Push(1);
									Token[SP_Token++]=Ln;
									break;
							}
							case "log10":
							{
									StackBrackets.Push(1);
									Token[SP_Token++]=Log10;
									break;
							}
							case "sqrt":
							{
									StackBrackets.Push(1);
									Token[SP_Token++]=Sqrt;
									break;
							}
							case "sqr":
							{
									StackBrackets.Push(1);
									Token[SP_Token++]=Sqr;
									break;
							}
							case "abs":
							{
									StackBrackets.Push(1);
									Token[SP_Token++]=Abs;
									break;
							}
							case "proc":
							{
									// The number pushed is how many arguments the function takes.
									// Each ':' subtracts one and the closing ')' subtracts the
									// last one, which must reach exactly zero. Example: proc(a:b)
									// pushes 2, ':' makes it 1, ')' makes it 0.
									StackBrackets.Push(2);
									Token[SP_Token++]=Proc;
									break;
							}
							case "fvapre":
							{
									StackBrackets.Push(3);
									Token[SP_Token++]=FvaPre;
									break;
							}
							case "pvapre":
							{//Текущая стоимость аннуитета пренумерандо.
									StackBrackets.Push(3);
									Token[SP_Token++]=PvaPre;
									break;
							}
							case "fvapost":
							{
									StackBrackets.Push(3);
									Token[SP_Token++]=FvaPost;
									break;
							}
							case "pvapost":
							{//Текущая стоимость аннуитета постнумерандо .
									StackBrackets.Push(3);
									Token[SP_Token++]=PvaPost;
									break;
							}
							case "cproc":
							{//Сложный процент
									StackBrackets.Push(3);
									Token[SP_Token++]=CProc;
									break;
							}
							case "oproc":
							{//Простой процент
									StackBrackets.Push(4);
									Token[SP_Token++]=OProc;
									break;
							}
							case "mproc":
							{//Номинальный процент
									StackBrackets.Push(4);
									Token[SP_Token++]=MProc;
									break;
							}
							case "pvc":
							{
									StackBrackets.Push(3);
									Token[SP_Token++]=PVC;
									break;
							}
							default:
							{
								error=Unknown_Function;
								SP_Er_Str=i;
								return;
							}
						}//switch fun
						continue;
					}

					//Проверка на переменную
					if(IsTokenVariable(s,i,out j,out sv))
					{
						SP_Reg_Old=SP_Reg;
						if(OldToken!=OldTokenOp && 
							OldToken!=OldTokenSeparator &&
							OldToken!=OldTokenEq)
						{
							error=Sintax_Error;//2+a1(a2)
							SP_Er_Str=i;
							return;
						}
						OldToken=OldTokenVar;
						
						i=i+j-1;
						try
						{
							// The look-ahead reads the character right after the name to tell an
							// assignment ("a=") from a load.
							c=s[i+1];//Проверка приставки после переменной.
						}
						catch(IndexOutOfRangeException)
						{
							c=0;//Переменная в конце строки: загрузка.
						}
						if(c=='=')
						{
							//Занесение имени и регистра переменной.
							//Если есть такая переменная, то замена ей регистра.
							//Иначе добавить новую переменную.
							bool b=false;
							// Looks the name up in every slot. Empty slots are null and never
							// match a parsed name, so only names already assigned are found.
							for(int k=0;k<RegN;k++)
							{//Проверка всех регистров.
								if(sv==Var[k])
								{
									SP_Reg_Old=Var_Index[k];
									b=true;//Есть такая переменная, надо заменить регистр.
									break;
								}
							}
							//Если есть такая переменная в таблице, все заменить.
							if(b)
							{
								continue;
							}
							//Занесение новой переменной, ее имени и регистра.
							Var[SP_Var]=sv;
							continue;
						}
						else//загрузка проверяемой переменной
						{
						    bool b=false;
							for(int k=0;k<RegN;k++)
							{//Проверка всех регистров.
								if(sv==Var[k])
								{
									Token[SP_Token++]=RCL|Var_Index[k];
									b=true;
									break;
								}
							}
							//Если нет переменной в таблице.
							if(b)
							{
								continue;
							}
							error=Variable_Error;
							SP_Er_Str=i;
							return;
						}
					}//var
					
					//Проверим остальное.

					switch(c)
					{
						case '\n':
						{
							break;
						}
						case '\r':
						{
							break;
						}
						case ' ':
						{
							break;
						}
						case ':':
						{//для использования в функциях ф-ций.
							try
							{
								int Arg=StackBrackets.Pop();
								Arg--;
								// A ':' that would use up the last argument slot means too many
								// arguments. A ':' outside any function empties the stack and also
								// gives an argument error.
								if(Arg<=0)
								{
									error=Argument_Error;//для процентов число аргументов не равно 2.
									SP_Er_Str=i;
									return;
								}
								StackBrackets.Push(Arg);
							}
							catch(InvalidOperationException)
							{
								error=Argument_Error;
								SP_Er_Str=i;
								return;
							}
							Token[SP_Token++]=Comma;
							OldToken=OldTokenSeparator;
							break;
						}
						case ';':
						{
							if(OldToken==OldTokenEq)
							{
								error=Sintax_Error;//a1=;
								SP_Er_Str=i;
								return;
							}
							Token[SP_Token++]=Pause;
							OldToken=OldTokenSeparator;
							break;
						}
						case '(':
						{
							if(OldToken==OldTokenNumber)
							{
								error=Sintax_Error;//2+4(
								SP_Er_Str=i;
								return;
							}
							iBr++;
							Token[SP_Token++]=LB;
							OldToken=OldTokenSeparator;
							break;
						}
						case ')':
						{
							iBr--;
							// Depth zero means this ')' closes a function call. Its saved outer
							// depth is restored and the remaining argument count must be zero.
							// Plain brackets with no function make the pops throw, and that
							// exception is ignored.
							if(iBr==0)
							{
								try
								{
									iBr=Functions.Pop();
									int Arg=StackBrackets.Pop();
									Arg--;
									if(Arg!=0)
									{
										error=Argument_Error;
										SP_Er_Str=i;
										return;
									}
								}
								catch(InvalidOperationException)
								{
								}
							}
							Token[SP_Token++]=RB;
							OldToken=OldTokenRB;
							break;
						}
						case '=':
						{
							// Stores into SP_Reg_Old. That is an existing variable's register if
							// the name was found, otherwise the next free register. When they are
							// equal, the new name's register is bound and SP_Reg moves past it.
							Token[SP_Token++]=STO|SP_Reg_Old;
							if(SP_Reg==SP_Reg_Old)
							{//был занесен новый регистр, 
							//добавить новую переменную.
								Var_Index[SP_Var]=SP_Reg;
								SP_Reg++;
								SP_Var++;
							}
							OldToken=OldTokenEq;
							break;
						}
						case '+':
						{
							if(OldToken==OldTokenOp)
							{
								error=Sintax_Error;//2+-+4
								SP_Er_Str=i;
								return;
							}
							OldToken=OldTokenOp;
							if(SP_Token==0)//это первый символ в программе.
							{
								Token[SP_Token++]=uPlus;
								break;
							}
							if(SP_Token>=1)
							{
								c=Token[SP_Token-1];
							}
							
							// A sign counts as unary after '(' (LB), after any RCL or STO token
							// (c>=STO covers both), after Pause or after Comma. Otherwise it
							// counts as binary. Variable and number loads are RCL tokens, which
							// are below STO, so they give a binary sign.
							if( c==LB || c>=STO || c==Pause || c==Comma)
							{
								Token[SP_Token++]=uPlus;
							}
							else
							{
								Token[SP_Token++]=Plus;
							}
							break;
						}
						case '-':
						{
							if(OldToken==OldTokenOp)
							{
								error=Sintax_Error;//2+-+4
								SP_Er_Str=i;
								return;
							}
							OldToken=OldTokenOp;
							if(SP_Token==0)//это первый символ в программе.
							{
								Token[SP_Token++]=uMinus;
								break;
							}
							if(SP_Token>=1)
							{
								c=Token[SP_Token-1];
							}
							if( c==LB || c>=STO || c==Pause || c==Comma)
							{
								Token[SP_Token++]=uMinus;
								break;
							}
							else
							{
								Token[SP_Token++]=Minus;//infix
							}
							break;
						}
						case '*':
						{
							if(OldToken==OldTokenOp)
							{
								error=Sintax_Error;//2+-+4
								SP_Er_Str=i;
								return;
							}
							Token[SP_Token++]=Mul;
							OldToken=OldTokenOp;
							break;
						}
						case '/':
						{
							if(OldToken==OldTokenOp)
							{
								error=Sintax_Error;//2+-+4
								SP_Er_Str=i;
								return;
							}
							Token[SP_Token++]=Div;
							OldToken=OldTokenOp;
							break;
						}
						case '^':
						{
							if(OldToken==OldTokenOp)
							{
								error=Sintax_Error;//2+-+4
								SP_Er_Str=i;
								return;
							}
							Token[SP_Token++]=Pow;
							OldToken=OldTokenOp;
							break;
						}
						default:
						{
							OldToken=OldTokenOp;
							error=Unknown_Command;
							SP_Er_Str=i;
							return;
						}
					}//switch
				}//for
			}
			catch(IndexOutOfRangeException)
			{
				MessageBox.Show("Calc: Out memory !","Error !",
						MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk,
						MessageBoxDefaultButton.Button1);
				error=Sintax_Error;
				return;
			}
			error=OK;
		}

        /// <summary>
        /// Приоритетность операций.
        /// </summary>
		public uint PrioryOp(uint c)
		{
			if(c==STO)
			{
				return PSTO;//0
			}
			
			if(c==RCL)
			{
				return PRCL;
			}
			
			if(c==Plus || c==Minus)
			{
				return PPlusMinus;//3
			}
			if(c==Mul || c==Div)
			{
				return PMulDiv;//4
			}
			if(c==uPlus || c==uMinus)
			{
				return PuPlusMinus;//5
			}
			// Everything above uMinus and below Equal counts as a function, including LB (36) and
			// RB (37), Pow and the finance codes. LB and RB never reach here because Compile
			// handles them before asking for a priority.
			if(c>uMinus && c<Equal)//Pow,sin.............
			{
				return PFun;//6
			}
			if(c==Pause || c==Stop)
			{
				return PStopPause;//8
			}
			return PEqual;//1
		}
		
        /// <summary>
        /// Компиляция, транспонирование, перевод на польскую нотацию.
        /// </summary>
		public void Compile()
		{
			Stack<uint> StackOp=new Stack<uint>();

			SP_Compile=0;
			if(error!=0)
			{
				return;
			}

			uint c;//Рабочий токен.
			uint e;							//Op из стека.
			uint pc;//приоритет рабочего токена.
			
			//Цикл по всем tokenам польской нотации.
			for(int i=0;i<SP_Token;i++)
			{
				c=Token[i];
				// Register loads are RCL ORed with a register index in the low 28 bits (MaskReg).
				// Any value from RCL up to, but not including, STO is a load; values at or above
				// STO are stores.
				if(c>=RCL && c<STO)
				{
					Prog[SP_Compile++]=c;
				}
				else if(c==Pause)
				{
					bool b1=true;
					while(b1)
					{
						try
						{
							e=StackOp.Pop();
							Prog[SP_Compile++]=e;
						}
						catch(InvalidOperationException)
						{//Если стек пуст.
							b1=false;
						}
					}
					Prog[SP_Compile++]=c;
				}
				else if(c==LB)
				{
					StackOp.Push(c);
				}
				else if(c==Comma)
				{//Только для процедур.
					bool b2=true;
					while(b2)
					{
						try
						{
							e=StackOp.Peek();
							if(e==LB || e==Comma)
							{
								break;
							}
							e=StackOp.Pop();
							Prog[SP_Compile++]=e;
						}
						catch(InvalidOperationException)
						{
							b2=false;
						}
					}
				}
				else if(c==RB)
				{
					bool b3=true;
					while(b3)
					{
						try
						{
							e=StackOp.Pop();
							if(e==LB)
							{
								break;
							}
							Prog[SP_Compile++]=e;
						}
						catch(InvalidOperationException)
						{//Отсутствует левая скобка.
							b3=false;
						}
					}
				}
				else//операторы
				{
					//Префиксные (унарный знак, функция, '=') ничего не выталкивают: левого операнда у них нет.
					bool b4=(c<=Div || c==Pow);
					while(b4)
					{
						try
						{
							e=StackOp.Peek();
							if(e==LB)
							{
								break;
							}
							
							uint pe=PrioryOp(e);
							//старший в текущий момент будет ниже.
							pc=PrioryOp(c);
							// Operators of equal or higher priority already on the stack are
							// emitted first, so equal priorities group left to right. Example:
							// 2-3-4 emits 2 3 - 4 -, which gives -5.
							if(pc<=pe)
							{
								e=StackOp.Pop();
								Prog[SP_Compile++]=e;
							}
							else
							{
								b4=false;
							}
						}
						catch(InvalidOperationException)
						{//Если стек пуст exit.
							b4=false;
						}
					}
					StackOp.Push(c);
				}
			}//for
			
			//оператор компиляции закончен. Выдать
			//оставшиеся значения стека.
			bool b5=true;
			while(b5)
			{
				try
				{
					e=StackOp.Pop();
					Prog[SP_Compile++]=e;
				}
				catch(InvalidOperationException)
				{
					b5=false;
				}
			}
			Prog[SP_Compile++]=Stop;
		}

		/***************************************************/
        /// <summary>
        /// Процедуры перевода радиан в градус.
        /// </summary>
		public double RadianToGradus(double f)
		{
			return f*180.0/Math.PI;
		}

        /// <summary>
        /// Процедуры перевода градус в радиан.
        /// </summary>
		public double GradusToRadian(double f)
		{
			return f*Math.PI/180.0;
		}

		public double ConvertAngles(double f)
		{
			// A false RadianGradusFlag means degrees, and inputs are converted to radians. The
			// constructor sets it to true, which means radians.
			if(!RadianGradusFlag)
			{
				return GradusToRadian(f);
			}
			return f;
		}
		//Для ф-ций ArcSin и др.
		public double ConvertToAngles(double f)
		{
			if(!RadianGradusFlag)
			{
				return RadianToGradus(f);
			}
			return f;
		}
		/***************************************************/

		public void OPN_Clear()
		{
			SP			= 0;
			error		= 0;
			Result		= 0;
			Program_End = false;
		}

		public uint SetError(uint _er,uint _SP)
		{
			error	= _er;
			SP_er	= _SP;
			return error;
		}

		public CalcOPN()
		{
			in_s		= "";
			Error_Str	= "";
			stack		= new Stack<double>();
			RadianGradusFlag=true;
		}

		/************  ВЫПОЛНЕНИЕ ПРОГРАММЫ *******************************/
		public uint Work()
		{
			OPN_Clear();
			return Continue();
		}

		//Продолжение работы программы с отладкой.
		public uint Continue()
		{
			double	a=0.0;
			double	b=0.0;
			double	r=0.0;
			uint	c;
			
			stack.Clear();
			error=0;
			//Цикл выполняется до кода Stop.
			//Есть останов Stop в конце польской строки.
			//Это коды операций.
			while((c=Prog[SP])!=0)
			{//Проверка на конец программного оператора.
				if(c==Proc)
				{
					try
					{
						b=stack.Pop();
						a=stack.Pop();
					}
					catch(InvalidOperationException)
					{//Если стек пуст
						return(SetError(Stack_Empty,SP));
					}//Вычисление процента
					// The result is a as a percentage of b. Example: proc(50:200) gives 50*100/200
					// = 25.
					r=a*100.0/b;
					stack.Push(r);
					SP++;
					continue;
				}
				
				if(c==FvaPre)
				{//Будущая стоимость аннуитета пренумерандо.
					//s(pl)=R*[(1+i)^n-1]/i*(1+i)
					double d,b2,a3;
					try
					{
						d=stack.Pop();	//Количество выплат
						b2=stack.Pop()/100.0;//ставка сложного процента
						a3=stack.Pop();	//Величина периодической выплаты аннуитета, ренты R.
					}
					catch(InvalidOperationException)
					{//Если стек пуст
						return(SetError(Stack_Empty,SP));
					}//fvaPre

					// The rate argument is in percent and is divided by 100. Example:
					// fvapre(100:10:2) gives 100*(1.21-1)/0.1*1.1 = 231.
					r=a3*(Math.Pow(1+b2,d)-1)/b2*(1+b2);
					stack.Push(r);
					SP++;
					continue;
				}
				
				if(c==PvaPre)
				{//Текущая стоимость аннуитета пренумерандо.
					//A(pl)=R*(1+i)*{1-(1+i)^(-n)}/i
					double d,b2,a3;
					try
					{
						d	= stack.Pop();	//Количество выплат
						b2	= stack.Pop()/100.0;//ставка сложного процента
						a3	= stack.Pop();	//Величина периодической выплаты аннуитета, ренты R.
					}
					catch(InvalidOperationException)
					{//Если стек пуст
						return(SetError(Stack_Empty,SP));
					}
					
					r=0;
					{
						// Sums R/(1+i)^k for k from 1 to n, so a fractional n rounds up to the
						// next whole number of payments. Multiplying by (1+i) moves each payment
						// one period earlier. Example: pvapre(100:10:2) gives 1.1*(90.909+82.645)
						// = 190.91.
						for(int i=1;i<=d;i++)
						{
							r=r+a3/Math.Pow(1+b2,i);
						}
					}
					r=(1+b2)*r;
					stack.Push(r);
					SP++;
					continue;
				}
				
				if(c==FvaPost)
				{//Будущая стоимость аннуитета постнумерандо.
					//S=R*[(1+i)^n-1]/i
					double d,b2,a3;
					try
					{
						d	= stack.Pop();	//Количество выплат
						b2	= stack.Pop()/100.0;//ставка сложного процента
						a3	= stack.Pop();	//Величина периодической выплаты аннуитета, ренты R.
					}
					catch(InvalidOperationException)
					{//Если стек пуст
						return(SetError(Stack_Empty,SP));
					}//fvaPost

					r	= a3*(Math.Pow(1+b2,d)-1)/b2;
					stack.Push(r);
					SP++;
					continue;
				}
				
				if(c==PvaPost)
				{//Текущая стоимость аннуитета постнумерандо.
					//A=R*[1-(1+i)^(-n)]/i
					double d,b2,a3;
					try
					{
						d	= stack.Pop();	//Количество выплат
						b2	= stack.Pop()/100.0;//ставка сложного процента
						a3	= stack.Pop();	//Величина периодической выплаты аннуитета, ренты R.
					}
					catch(InvalidOperationException)
					{//Если стек пуст
						return(SetError(Stack_Empty,SP));
					}
					
					r=0;
					{
						for(int i=1;i<=d;i++)
						{
							r=r+a3/Math.Pow(1+b2,i);
						}
					}
					stack.Push(r);
					SP++;
					continue;
				}
				
				if(c==CProc)
				{//Сложный процент
					//S=P*(1+i)^n - конец текущего периода, P - текущий период.
					double d,b2,a3;
					try
					{
						d	= stack.Pop();	//Количество периодов
						b2	= stack.Pop()/100.0;//ставка сложного процента
						a3	= stack.Pop();	//Начальная сумма.
					}
					catch(InvalidOperationException)
					{//Если стек пуст
						return(SetError(Stack_Empty,SP));
					}
					
					r				= a3*Math.Pow(1+b2,d);
					stack.Push(r);
					SP++;
					continue;
				}
				if(c==OProc)
				{//Простой процент
					//S=P*(l+i*t/T)
					double d,d1,b2,a3;
					try
					{
						d	= stack.Pop();	//Количество дней в году T
						b2	= stack.Pop()/100.0;//процентная ставка
						d1	= stack.Pop();	//Количество дней t
						a3	= stack.Pop();	//Начальная сумма.
					}
					catch(InvalidOperationException)
					{//Если стек пуст
						return(SetError(Stack_Empty,SP));
					}
					
					// Arguments in order: sum, days t, rate in percent, days in the year T.
					// Example: oproc(1000:90:10:360) gives 1000*(1+0.1*90/360) = 1025.
					r				= a3*(1+b2*d1/d);
					stack.Push(r);
					SP++;
					continue;
				}
				if(c==MProc)
				{//Номинальный процент
					//S=P*(l+j/m)^(m*n)
					double d,d1,b2,a3;
					try
					{
						// Arguments in order: sum, rate in percent, compoundings per year m, years
						// n. Example: mproc(1000:12:12:1) gives 1000*1.01^12 = 1126.83.
						d	= stack.Pop();	//Количество периодов
						d1	= stack.Pop();	//Количество начислений в году.
						b2	= stack.Pop()/100.0;//Текущая процентная ставка.
						a3	= stack.Pop();	//Начальная сумма.
					}
					catch(InvalidOperationException)
					{//Если стек пуст
						return(SetError(Stack_Empty,SP));
					}
					
					r				= a3*Math.Pow(1+b2/d1,d1*d);
					stack.Push(r);
					SP++;
					continue;
				}

				if(c==PVC)
				{//Определение текущей стоимости капитала.
					//P=S/(1+i)^n
					double d,b2,a3;
					try
					{
						d	= stack.Pop();	//Количество периодов n
						b2	= stack.Pop()/100.0;//Текущая процентная ставка.
						a3	= stack.Pop();	//Конечный капитал.
					}
					catch(InvalidOperationException)
					{//Если стек пуст
						return(SetError(Stack_Empty,SP));
					}
					
					// Discounts the final sum back n periods. Example: pvc(1210:10:2) gives
					// 1210/1.21 = 1000.
					r				= a3/Math.Pow(1+b2,d);
					stack.Push(r);
					SP++;
					continue;
				}
			
				if(c>=RCL && c<STO)
				{//регистр памяти
					uint d = c & MaskReg;//маска регистра
					if(d>=RegN)
					{//если регистров не хватило
						return(SetError(Reg_Out,SP));
					}
					
					a = Reg[d];
					stack.Push(a);
					SP++;
					continue;
				}

				if(c>=STO)
				{
					uint d	=c & MaskReg;
					if(d>=RegN)
					{
						return(SetError(Reg_Out,SP));
					}
					
					//после '=' - занесение в регистр, значение остается в стеке.
					try
					{
						// A store leaves the value on the stack, so "a=2+3" still has 5 as a
						// result and chained assignments work.
						a=stack.Peek();
					}
					catch(InvalidOperationException )
					{//Если стек пуст
						return(SetError(Stack_Empty,SP));
					}
					Reg[d]=a;
					SP++;
					continue;
				}
				
				switch(c)
				{
					case Plus:
					case Minus:
					case Mul:
					case Div:
					case Pow:
					{//Взять два первых значения стека
						//последовательно.
						//и выполнить над ними
						//операцию и положить результат
						//в стек до следующей операции
						try	
						{
							// The top of the stack is the right operand, so a - b and a / b keep
							// their written order.
							b	= stack.Pop();
							a	= stack.Pop();
						}
						catch(InvalidOperationException)
						{//Если стек пуст
							return(SetError(Stack_Empty,SP));
						}
						switch(c)
						{
							case Plus:
							{
								r= a + b;
								break;
							}
							case Minus:
							{
								r= a - b;
								break;
							}
							case Mul:
							{
								r= a * b;
								break;
							}
							case Div:
							{
								r= a / b;
								break;
							}
							case Pow:
							{
								r= Math.Pow(a, b);
								break;
							}
						}
						stack.Push(r);
						break;
					}
					
					case Dup:
					case uMinus:
					case Sqr:
					case Sqrt:
					case Exp:
					case Ln:
					case Ext:
					case Log10:
					
					case Sin:
					case Cos:
					case Tan:
					case Ctg:
					case ASin:
					case ACos:
					case ATan:
					case ACtg:
					case Abs:
					{
						try
						{
							a=stack.Pop();
						}
						catch(InvalidOperationException )
						{//Если стек пуст
							return(SetError(Stack_Empty,SP));
						}
						switch(c)
						{
							case Dup:
							{
								stack.Push(a);
								stack.Push(a);
								break;
							}
							
							case uMinus:
							{
								stack.Push(-a);
								break;
							}
							case Sqr:
							{
								stack.Push(a*a);
								break;
							}
							case Sqrt:
							{//Извлечение квадратного корня.
								stack.Push(Math.Sqrt(a));
								break;
							}
							case Exp:
							{//Экспонента e^x
								stack.Push(Math.Exp(a));
								break;
							}
							case Ln:
							{//Натуральный логарифм
								stack.Push(Math.Log(a));
								break;
							}
							case Ext:
							{//10^x
								stack.Push(Math.Pow(10,a));
								break;
							}
							case Log10:
							{//Десятичный логарифм
								stack.Push(Math.Log10(a));
								break;
							}
							case Sin:
							{//Синус
								stack.Push(Math.Sin(ConvertAngles(a)));
								break;
							}
							case Cos:
							{//Косинус
								stack.Push(Math.Cos(ConvertAngles(a)));
								break;
							}
							case Tan:
							{//Тангенс
								stack.Push(Math.Tan(ConvertAngles(a)));
								break;
							}
							case Ctg:
							{//Катангенс
								stack.Push(1/Math.Tan(ConvertAngles(a)));
								break;
							}
							
							case ASin:
							{//арксинус
								stack.Push(ConvertToAngles(Math.Asin(a)));
								break;
							}
							case ACos:
							{//арккосинус
								stack.Push(ConvertToAngles(Math.Acos(a)));
								break;
							}
							case ATan:
							{//арктангенс
								stack.Push(ConvertToAngles(Math.Atan(a)));
								break;
							}
							case ACtg:
							{
								stack.Push(ConvertToAngles(Math.Atan(1.0/a)));
								break;
							}
							case Abs:
							{//Модуль
								stack.Push(Math.Abs(a));
								break;
							}
						}
						break;//break единичного оператора.
					}
							//Перебрасывает два верхних значения в стеке.	
					case Swap:
					{
						try
						{
							b	= stack.Pop();
							a	= stack.Pop();
						}
						catch(InvalidOperationException)
						{//Если стек пуст
							return(SetError(Stack_Empty,SP));
						}
						stack.Push(b);
						stack.Push(a);
						break;
					}

					case Pi:
					{
						stack.Push(Math.PI);
						break;
					}
					//пауза в программе.
					case Pause:
					{
						break;
					}
					case Nop:
					{//Нет операции в программе.
						break;
					}
					case uPlus:
					{//Унарный плюс ничего не меняет.
						break;
					}
					default:
					{
						return(SetError(Unknown_Command,SP));
					}
				}
				SP++;
				// A Pause opcode stops this run after advancing SP, so a later Continue call
				// resumes at the next statement. Continue clears the stack first, so values do not
				// carry across a pause except through registers.
				if(c==Pause)
				{//Пауза...
					break;
				}
			}
			
			// Reaching Stop ends the program, and in that case Result is not set from the stack;
			// Result keeps the 0 written by OPN_Clear. Only a Pause break reaches the pop below
			// and sets Result.
			if(c==0)
			{//конец оператора
				Program_End=true;
				return(SetError(OK,SP));
			}
			
			try
			{
				b=stack.Pop();
			}
			catch(InvalidOperationException )
			{//Если стек пуст
				return(SetError(Stack_Empty,SP));
			}
			
			Result=b;
			return(SetError(OK,SP));
		}
	
	}
}
