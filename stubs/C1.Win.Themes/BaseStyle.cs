// Stand-in for the maker's C1.Win.Themes.BaseStyle, BaseThemeProvider and StyledPropertyInfo:
// only the members this library calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace C1.Win.Themes
{
	/// <summary>
	/// Describes a styled property; the library passes only empty lists of them.
	/// </summary>
	public class StyledPropertyInfo
	{
	}

	/// <summary>
	/// Creates the styles of a theme.
	/// </summary>
	public abstract class BaseThemeProvider
	{
		/// <summary>
		/// Creates the root style of the theme, filled with its default values.
		/// </summary>
		protected abstract BaseStyle CreateEmptyTheme();

		/// <summary>
		/// Returns a new root style of the theme (see <see cref="CreateEmptyTheme"/>).
		/// </summary>
		public BaseStyle GetEmptyTheme()
		{
			return CreateEmptyTheme();
		}
	}

	/// <summary>
	/// A bag of named style properties. The first value stored for a property is its default value
	/// (the constructors of derived styles set them); later values override it until reset.
	/// </summary>
	public class BaseStyle
	{
		private readonly Dictionary<string, object> _defaults = new Dictionary<string, object>();
		private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		/// <summary>
		/// Initializes a new style.
		/// </summary>
		/// <param name="provider">The theme provider that owns the style, or null.</param>
		/// <param name="name">The name of the style, or null.</param>
		public BaseStyle(BaseThemeProvider provider, string name)
		{
		}

		/// <summary>
		/// Initializes a new style.
		/// </summary>
		/// <param name="provider">The theme provider that owns the style, or null.</param>
		/// <param name="name">The name of the style, or null.</param>
		/// <param name="properties">The styled properties of the style.</param>
		public BaseStyle(BaseThemeProvider provider, string name, StyledPropertyInfo[] properties)
			: this(provider, name)
		{
		}

		/// <summary>
		/// Gets whether every property of the style (and of its nested styles) has its default value.
		/// </summary>
		public bool IsDefault
		{
			get
			{
				foreach (string name in _values.Keys)
				{
					if (!IsDefaultProperty(name))
						return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Resets every property of the style (and of its nested styles) to its default value.
		/// </summary>
		public void Reset()
		{
			foreach (string name in new List<string>(_values.Keys))
				ResetProperty(name);
		}

		/// <summary>
		/// Gets the value of a property; an unset property gives the default of its type.
		/// </summary>
		protected object GetProperty(string name)
		{
			object value;
			if (_values.TryGetValue(name, out value))
				return value;
			PropertyInfo pi = GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return pi != null && pi.PropertyType.IsValueType ? Activator.CreateInstance(pi.PropertyType) : null;
		}

		/// <summary>
		/// Sets the value of a property. The first value set becomes the property's default.
		/// </summary>
		protected void SetProperty(object value, string name)
		{
			if (!_defaults.ContainsKey(name))
				_defaults[name] = value;
			_values[name] = value;
		}

		/// <summary>
		/// Gets whether a property has its default value.
		/// </summary>
		protected bool IsDefaultProperty(string name)
		{
			object value, def;
			if (!_values.TryGetValue(name, out value))
				return true;
			_defaults.TryGetValue(name, out def);
			BaseStyle nested = value as BaseStyle;
			if (nested != null)
				return ReferenceEquals(nested, def) && nested.IsDefault;
			return Equals(value, def);
		}

		/// <summary>
		/// Resets a property to its default value.
		/// </summary>
		protected void ResetProperty(string name)
		{
			object def;
			if (!_defaults.TryGetValue(name, out def))
				return;
			_values[name] = def;
			BaseStyle nested = def as BaseStyle;
			if (nested != null)
				nested.Reset();
		}
	}
}
