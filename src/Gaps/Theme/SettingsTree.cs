// Written for a gap of the first commit: SettingsTree, the rule set of a theme.
// ThemeSettings reads every theme value through it by a backslash-separated path (C1Command\C1ToolBar\...).

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Themes.Shared;

namespace C1.Win.Command
{
	/// <summary>
	/// The values of a theme, read by path. Each path segment names a child of the previous node:
	/// an entry of a dictionary (whose key may hold several segments, so a flat path-to-value dictionary
	/// is a theme too) or a public property of a style object. A missing node gives the default value.
	/// </summary>
	internal class SettingsTree
	{
		private readonly object _theme;

		/// <summary>
		/// Initializes a new instance of the <see cref="SettingsTree"/> class.
		/// </summary>
		/// <param name="theme">The theme whose values are read.</param>
		internal SettingsTree(object theme)
		{
			_theme = theme;
		}

		#region value access

		/// <summary>
		/// Checks if the path points to a value that exists in the rule set.
		/// </summary>
		public bool HasValue(string path)
		{
			return !IsEmptyNode(Find(path));
		}

		/// <summary>
		/// Checks if the path points to a missing or empty subtree.
		/// </summary>
		public bool IsTreeEmpty(string path)
		{
			return IsEmptyNode(Find(path));
		}

		/// <summary>
		/// Gets the bool value located at the given path if any, the default otherwise.
		/// </summary>
		public bool GetBool(string path, bool defaultValue)
		{
			return GetEnum(path, defaultValue);
		}

		/// <summary>
		/// Gets the color located at the given path if any, <see cref="Color.Empty"/> otherwise.
		/// </summary>
		public Color GetColor(string path)
		{
			return GetColor(path, Color.Empty);
		}

		/// <summary>
		/// Gets the color located at the given path if any, the default otherwise.
		/// </summary>
		public Color GetColor(string path, Color defaultValue)
		{
			return GetEnum(path, defaultValue);
		}

		/// <summary>
		/// Gets the int located at the given path if any, 0 otherwise.
		/// </summary>
		public int GetInt(string path)
		{
			return GetInt(path, 0);
		}

		/// <summary>
		/// Gets the int located at the given path if any, the default otherwise.
		/// </summary>
		public int GetInt(string path, int defaultValue)
		{
			return GetEnum(path, defaultValue);
		}

		/// <summary>
		/// Gets the value located at the given path converted to <typeparamref name="T"/>
		/// (an enum value may be given by its name), the default otherwise.
		/// </summary>
		public T GetEnum<T>(string path, T defaultValue)
		{
			return ConvertValue(Find(path), defaultValue);
		}

		/// <summary>
		/// Gets the font located at the given path if any, null otherwise.
		/// </summary>
		public Font GetFont(string path)
		{
			return GetFont(path, null);
		}

		/// <summary>
		/// Gets the font located at the given path if any, the default otherwise.
		/// </summary>
		public Font GetFont(string path, Font defaultValue)
		{
			object node = Find(path);
			if (node is Font || node is string)
			{
				return ConvertValue(node, defaultValue);
			}
			return defaultValue == null ? null : MergeFont(path, defaultValue);
		}

		/// <summary>
		/// Gets the font located at the given path; the parts of the font that the theme does not give
		/// (family name, size, style) are taken from <paramref name="defaultFont"/>.
		/// </summary>
		public Font GetMergedFont(string path, Font defaultFont)
		{
			object node = Find(path);
			if (node is Font || node is string)
			{
				return ConvertValue(node, defaultFont);
			}
			return defaultFont == null ? null : MergeFont(path, defaultFont);
		}

		/// <summary>
		/// Gets the thickness located at the given path: a <see cref="Padding"/>, a number for all sides,
		/// a "left, top, right, bottom" string or a node with Left, Top, Right and Bottom values.
		/// The sides the theme does not give come from the default.
		/// </summary>
		public Padding GetThickness(string path, Padding defaultValue)
		{
			object node = Find(path);
			if (node == null || node is Padding || node is string || node is IConvertible)
			{
				return ConvertValue(node, defaultValue);
			}
			return new Padding(
				GetInt(path + "\\Left", defaultValue.Left),
				GetInt(path + "\\Top", defaultValue.Top),
				GetInt(path + "\\Right", defaultValue.Right),
				GetInt(path + "\\Bottom", defaultValue.Bottom));
		}

		/// <summary>
		/// Gets the image located at the given path (an image, its bytes or its bytes in base64) if any,
		/// the default otherwise.
		/// </summary>
		public Image GetImage(string path, Image defaultValue)
		{
			object node = Find(path);
			if (node is Image)
			{
				return (Image)node;
			}
			byte[] bytes = node as byte[];
			if (node is string)
			{
				try
				{
					bytes = Convert.FromBase64String((string)node);
				}
				catch (FormatException)
				{
					return defaultValue;
				}
			}
			if (bytes == null)
			{
				return defaultValue;
			}
			try
			{
				return Image.FromStream(new MemoryStream(bytes));
			}
			catch (ArgumentException)
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Applies the theme of this rule set to a control that can take a theme.
		/// </summary>
		/// <param name="target">The control, for example a context menu shown for a themed bar.</param>
		public void ApplyThemeToObject(object target)
		{
			IC1ThemeControl control = target as IC1ThemeControl;
			if (control != null)
			{
				control.ThemeChanged(_theme);
			}
		}

		#endregion

		#region tree walking

		/// <summary>
		/// Finds the node located at the given path, null if there is none.
		/// </summary>
		internal object Find(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return _theme;
			}
			string[] segments = path.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
			object node = _theme;
			int n = 0;
			while (n < segments.Length && node != null)
			{
				IDictionary dict = node as IDictionary;
				int next = n + 1;
				if (dict != null)
				{
					// a dictionary key may hold several segments of the path: take the longest that is there
					object child = null;
					for (next = segments.Length; next > n; next--)
					{
						child = Lookup(dict, string.Join("\\", segments, n, next - n));
						if (child != null)
						{
							break;
						}
					}
					if (child == null)
					{
						// or the path names a subtree of longer keys
						child = SubTree(dict, string.Join("\\", segments, n, segments.Length - n));
						next = segments.Length;
					}
					node = child;
				}
				else
				{
					node = Child(node, segments[n]);
				}
				n = next;
			}
			return node;
		}

		// the public property of a style object named by a path segment
		private static object Child(object node, string name)
		{
			if (node is string || node.GetType().IsPrimitive || node is Color || node is Font || node is Image)
			{
				return null;
			}
			PropertyInfo pi = node.GetType().GetProperty(name,
				BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			if (pi == null || !pi.CanRead || pi.GetIndexParameters().Length > 0)
			{
				return null;
			}
			return pi.GetValue(node, null);
		}

		private static object Lookup(IDictionary dict, string key)
		{
			if (dict.Contains(key))
			{
				return dict[key];
			}
			foreach (DictionaryEntry e in dict)
			{
				if (e.Key is string && string.Equals((string)e.Key, key, StringComparison.OrdinalIgnoreCase))
				{
					return e.Value;
				}
			}
			return null;
		}

		// the entries whose keys start with the given path, keyed by the rest of their path; null if none
		private static IDictionary SubTree(IDictionary dict, string path)
		{
			string prefix = path + "\\";
			Hashtable sub = null;
			foreach (DictionaryEntry e in dict)
			{
				string key = e.Key as string;
				if (key != null && key.Length > prefix.Length && key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
				{
					if (sub == null)
					{
						sub = new Hashtable(StringComparer.OrdinalIgnoreCase);
					}
					sub[key.Substring(prefix.Length)] = e.Value;
				}
			}
			return sub;
		}

		private static bool IsEmptyNode(object node)
		{
			if (node == null)
			{
				return true;
			}
			if (node is string)
			{
				return ((string)node).Length == 0;
			}
			IDictionary dict = node as IDictionary;
			if (dict != null)
			{
				foreach (DictionaryEntry e in dict)
				{
					if (!IsEmptyNode(e.Value))
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}

		#endregion

		#region conversion

		private Font MergeFont(string path, Font defaultFont)
		{
			string family = GetEnum<string>(path + "\\Name", null) ?? GetEnum<string>(path + "\\FontFamily", null);
			float size = GetEnum(path + "\\Size", defaultFont.Size);
			FontStyle style = GetEnum(path + "\\Style", defaultFont.Style);
			style = MergeStyle(path + "\\Bold", style, FontStyle.Bold);
			style = MergeStyle(path + "\\Italic", style, FontStyle.Italic);
			style = MergeStyle(path + "\\Underline", style, FontStyle.Underline);
			style = MergeStyle(path + "\\Strikeout", style, FontStyle.Strikeout);
			if (family == null && size == defaultFont.Size && style == defaultFont.Style)
			{
				return defaultFont;
			}
			try
			{
				return new Font(family ?? defaultFont.FontFamily.Name, size, style, defaultFont.Unit);
			}
			catch (ArgumentException)
			{
				return defaultFont;
			}
		}

		private FontStyle MergeStyle(string path, FontStyle style, FontStyle flag)
		{
			if (!HasValue(path))
			{
				return style;
			}
			return GetBool(path, false) ? style | flag : style & ~flag;
		}

		/// <summary>
		/// Converts a theme value to <typeparamref name="T"/>; gives the default when it cannot.
		/// </summary>
		internal static T ConvertValue<T>(object value, T defaultValue)
		{
			if (value == null)
			{
				return defaultValue;
			}
			if (value is T)
			{
				return (T)value;
			}
			Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			try
			{
				string s = value as string;
				if (s != null)
				{
					if (type.IsEnum)
					{
						return (T)Enum.Parse(type, s, true);
					}
					if (type == typeof(Color))
					{
						return (T)(object)ColorTranslator.FromHtml(s.Trim());
					}
					TypeConverter tc = TypeDescriptor.GetConverter(type);
					if (tc.CanConvertFrom(typeof(string)))
					{
						return (T)tc.ConvertFromInvariantString(s);
					}
				}
				else if (type.IsEnum && value is IConvertible)
				{
					return (T)Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
				}
				else if (type == typeof(Color) && value is int)
				{
					return (T)(object)Color.FromArgb((int)value);
				}
				else if (type == typeof(Padding) && value is int)
				{
					return (T)(object)new Padding((int)value);
				}
				else if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
				{
					return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
				}
			}
			catch (Exception)
			{
				// type converters report a malformed value with a plain Exception
			}
			return defaultValue;
		}

		#endregion
	}
}
