// Written for a gap of the first commit: the part of ThemeSettings that implements
// SettingsBase.

using C1.Win.Command;

internal partial class ThemeSettings
{
	/// <summary>
	/// Reads a value through the renamed-path map, as <see cref="GetValue{T}"/> does.
	/// </summary>
	internal override T ReadValue<T>(string path, T defaultValue)
	{
		// Reads through SettingsBase and direct GetValue reads give the same result.
		return GetValue(path, defaultValue);
	}
}
