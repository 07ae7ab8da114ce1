// Stand-in for DefLib, the maker's licence library, which is not to be had here.
// It accepts no serial number: the program always runs in demo mode, under its 15-day trial.
namespace DefLib
{
	public class Defence
	{
		public bool demo = true;

		public Defence(int product, string licenceFile, string title, string prompt, string label)
		{
		}
	}
}
