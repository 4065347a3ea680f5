// Stand-in for the maker's C1.Util.Win.TOOLBAR and C1.Util.Win.CLASSES: only what this library uses.
namespace C1.Util.Win
{
	/// <summary>Toolbar button states (the TP_BUTTON states of the visual styles TOOLBAR class).</summary>
	public enum TOOLBAR
	{
		TS_NORMAL = 1,
		TS_HOT = 2,
		TS_PRESSED = 3,
		TS_DISABLED = 4,
		TS_CHECKED = 5,
		TS_HOTCHECKED = 6,
	}

	/// <summary>Visual style class names; the library only passes it along (its name goes to OpenThemeData).</summary>
	public enum CLASSES
	{
	}
}
