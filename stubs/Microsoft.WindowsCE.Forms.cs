// Stand-in for Microsoft.WindowsCE.Forms, the handheld's own library, which is not to be had here.
// It only holds the values MainForm gives it: there are no hardware keys and no screen rotation
// on this machine.
using System.ComponentModel;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
	public enum HardwareKeys
	{
		None,
		ApplicationKey1,
		ApplicationKey2,
		ApplicationKey3,
		ApplicationKey4
	}

	public class HardwareButton : Component
	{
		public Control AssociatedControl { get; set; }
		public HardwareKeys HardwareKey { get; set; }
	}

	public static class SystemSettings
	{
		public static ScreenOrientation ScreenOrientation { get; set; }
	}
}
