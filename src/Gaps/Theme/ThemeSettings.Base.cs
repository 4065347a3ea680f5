// Written for a gap of the first commit: the part of ThemeSettings that implements
// SettingsBase, and the theme it was read from (C1ContextMenu applies it to the menu it shows).

using C1.Win.Command;

internal partial class ThemeSettings
{
	/// <summary>
	/// Reads a value through the renamed-path map, as <see cref="GetValue{T}"/> does.
	/// </summary>
	internal override T i<T>(string path, T defaultValue)
	{
		return GetValue(path, defaultValue);
	}

	/// <summary>
	/// Gets the rule set these settings were read from; it applies the theme to other objects.
	/// </summary>
	internal SettingsTree d
	{
		get { return Tree; }
	}
}
