// Replacement for the Haxe C# runtime: cs.Boot, the start-up of a Haxe program (numbers read and written with the invariant culture).
namespace cs
{
	public static class Boot
	{
		public static void init()
		{
			System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		}
	}
}
