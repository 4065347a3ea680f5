/*
 * Defines a string-carrying attribute and static helpers that read values from a ThemeSettings
 * store by backslash-separated path.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// Attribute that holds one string in Value; the parameterless constructor leaves it null.
/// </summary>
internal class ThemeValueAttribute : System.Attribute
{
	private string strValue;
	internal ThemeValueAttribute()
	{
	}

	internal ThemeValueAttribute(string value)
	{
		this.Value = value;
	}

	public string Value
	{
		get
		{
			return this.strValue;
		}

		internal set
		{
			this.strValue = value;
		}
	}
}

internal static class ThemeExtensions
{
	internal static bool HasThemeValue(ThemeSettings themeProxy, string path)
	{
		return themeProxy.HasValue(path);
	}

	/// <summary>
	/// Reads four integers under path, for example "X\\Margin\\Left", "\\Top", "\\Right" and
	/// "\\Bottom", with 0 for any that is absent.
	/// </summary>
	internal static Padding GetThickness(ThemeSettings themeProxy, string path)
	{
		int left = themeProxy.GetInt(path + "\\Left", 0);
		int top = themeProxy.GetInt(path + "\\Top", 0);
		int right = themeProxy.GetInt(path + "\\Right", 0);
		int bottom = themeProxy.GetInt(path + "\\Bottom", 0);
		return new Padding(left, top, right, bottom);
	}

	internal static bool ContainsThemeValue(ThemeSettings themeProxy, string path)
	{
		return themeProxy.HasValue(path);
	}
}
