/*
 * Drives the parser through the main window. Text is typed, then the evaluate key or the Calculate
 * menu runs it, and the tests compare the result log with the intermediate line, which holds the
 * last statement with its value or the last error message.
 */
using Xunit;

namespace calc.Tests
{
	public class EvaluatorTests
	{
		[Fact]
		public void EvaluateKeyShowsEachStatementAndTheLastInTheIntermediateLine()
		{
			using (Calculator c = new Calculator())
			{
				c.Evaluate("2+3*4");
				// The evaluate key appends a semicolon to the input, and each logged statement
				// ends with CRLF.
				Assert.Equal("2+3*4;", c.Input.Text);
				Assert.Equal("2+3*4 = 14\r\n", c.Results);
				Assert.Equal("2+3*4 = 14", c.Intermediate);
			}
		}

		[Fact]
		public void CalculateMenuRunsTheInputAsItStands()
		{
			using (Calculator c = new Calculator())
			{
				// The semicolons inside the braces do not end a statement: {b;a}b+a is logged as
				// one entry worth 6+2 = 8. Unlike the evaluate key, the menu leaves the input text
				// unchanged.
				c.Input.Text = "a=2;\r\nb=a*3;{b;a}b+a;M=5;M*2;";
				c.Menu("menuItemCalculate");
				Assert.Equal("a=2 = 2\r\nb=a*3 = 6\r\n{b;a}b+a = 8\r\nM=5 = 5\r\nM*2 = 10\r\n", c.Results);
				Assert.Equal("M*2 = 10", c.Intermediate);
				Assert.Equal("a=2;\r\nb=a*3;{b;a}b+a;M=5;M*2;", c.Input.Text);

				// An unterminated tail that ends in a name is listed as it stands.
				c.Input.Text = "a=2;a";
				c.Menu("menuItemCalculate");
				Assert.Equal("a=2 = 2\r\na", c.Results);
			}
		}

		[Theory]
		[InlineData("2+3*4-10/4", "11.5")]
		[InlineData("2-3-4", "-5")]
		[InlineData("-2^2", "-4")]
		[InlineData("2^sqrt(16)", "16")]
		[InlineData("-3*(+2)", "-6")]
		[InlineData("(2+3)*((4-1)*2)", "30")]
		[InlineData("1.5e2+2.5E-1", "150.25")]
		public void ArithmeticFollowsPrioritiesSignsAndBrackets(string text, string result)
		{
			using (Calculator c = new Calculator())
			{
				c.Evaluate(text);
				Assert.Equal(text + " = " + result, c.Intermediate);
			}
		}

		[Theory]
		[InlineData("sqr(3)", "9")]
		[InlineData("sqrt(16)", "4")]
		[InlineData("exp(0)", "1")]
		[InlineData("ln(1)", "0")]
		[InlineData("ext(2)", "100")]
		[InlineData("log10(1000)", "3")]
		[InlineData("abs(-2)", "2")]
		[InlineData("proc(50:200)", "25")]
		[InlineData("fvapre(100:10:2)", "231")]
		[InlineData("pvapre(100:10:2)", "190.909090909091")]
		[InlineData("fvapost(100:10:2)", "210")]
		[InlineData("pvapost(100:10:2)", "173.553719008264")]
		[InlineData("cproc(1000:10:2)", "1210")]
		[InlineData("oproc(1000:90:10:360)", "1025")]
		[InlineData("mproc(1000:12:12:1)", "1126.82503013197")]
		[InlineData("pvc(1210:10:2)", "1000")]
		public void FunctionsTakeTheirArgumentsInOrder(string text, string result)
		{
			using (Calculator c = new Calculator())
			{
				c.Evaluate(text);
				Assert.Equal(text + " = " + result, c.Intermediate);
			}
		}

		/// <summary>
		/// Each case shows the text up to the token where parsing stopped, then the message. An
		/// unclosed bracket echoes the whole text with its added semicolon. proc(1) fails only at
		/// its closing bracket, while an extra argument stops at the second colon.
		/// </summary>
		[Theory]
		[InlineData("2+(3", "2+(3;", "There is no right bracket")]
		[InlineData("2+3)", "2+3);", "There is no left bracket")]
		[InlineData("foo(2)", "foo", "Unknown function")]
		[InlineData("2+*3", "2+*", "Syntactic mistake")]
		[InlineData("2(3)", "2(", "Syntactic mistake")]
		[InlineData("x+1", "x", "Mistake variable")]
		[InlineData("proc(1:2:3)", "proc(1:2:", "Mistake of arguments in function")]
		[InlineData("proc(1)", "proc(1)", "Mistake of arguments in function")]
		[InlineData("1+1.2.3", "1+1.2.3", "Mistake among")]
		[InlineData("2#3", "2#", "The unknown command")]
		public void ErrorShowsTheTextUpToTheFaultAndTheMessage(string text, string shown, string message)
		{
			using (Calculator c = new Calculator())
			{
				c.Evaluate(text);
				Assert.Equal(shown + "\r\n" + message + "\r\n", c.Results);
				Assert.Equal(message, c.Intermediate);
			}
		}

		[Fact]
		public void StatementWithoutSemicolonStillAssigns()
		{
			CalcOPN p = new CalcOPN();
			p.Eval("a=2+3");
			Assert.Equal(0u, p.error);
			Assert.Equal(5, p.Reg[p.Var_Index[0]]);
		}

		[Fact]
		public void EvaluateKeyStopsOnAnErrorInALaterStatement()
		{
			using (Calculator c = new Calculator())
			{
				// Evaluation stops at the failing statement, so the log holds only the echoed text
				// and the message, without the result of 1+1.
				c.Evaluate("1+1;2+(3");
				Assert.Equal("1+1;2+(3;\r\nThere is no right bracket\r\n", c.Results);
			}
		}
	}
}
