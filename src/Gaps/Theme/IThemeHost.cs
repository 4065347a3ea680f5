// Written for a gap of the first commit: IThemeHost, a control that can carry a C1 theme.
// Callers that used the other names (ThemeSettings, IsMainMenu, bz) now read ThemeValues and IsThemed.

namespace C1.Win.Command
{
	/// <summary>
	/// A control that takes its colors, fonts and metrics from a theme.
	/// </summary>
	internal interface IThemeHost
	{
		/// <summary>
		/// Gets whether a theme is applied to the control.
		/// </summary>
		bool IsThemed { get; }

		/// <summary>
		/// Gets the values of the applied theme, or null when no theme is applied.
		/// </summary>
		ThemeSettings ThemeValues { get; }
	}
}
