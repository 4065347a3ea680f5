// Stand-in for the maker's C1.Win.Themes.Shared.IC1ThemeControl: only the members this library implements.
namespace C1.Win.Themes.Shared
{
	/// <summary>
	/// A control that can take a theme.
	/// </summary>
	public interface IC1ThemeControl
	{
		/// <summary>
		/// Called when the theme of the control changes; null removes the theme.
		/// </summary>
		void ThemeChanged(object theme);
	}
}
