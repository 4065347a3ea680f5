// Stand-in for the maker's C1.Win.Localization (StringsManager, C1DescriptionAttribute, C1CategoryAttribute):
// only the members this library calls. Strings come from the static ResourceManager (and UICulture) property of the
// string class named by the caller when one is set there, otherwise the default text passed in is used.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace C1.Win.Localization
{
	/// <summary>
	/// Looks up localized strings.
	/// </summary>
	public static class StringsManager
	{
		/// <summary>
		/// Returns the localized text for the string property whose getter is <paramref name="method"/>
		/// (the key is the property name), or <paramref name="defaultValue"/>.
		/// </summary>
		public static string GetString(MethodBase method, string defaultValue)
		{
			if (method == null)
				return defaultValue;
			string key = method.Name.StartsWith("get_", StringComparison.Ordinal) ? method.Name.Substring(4) : method.Name;
			return Lookup(method.DeclaringType, key) ?? defaultValue;
		}

		/// <summary>
		/// Looks <paramref name="key"/> up in the ResourceManager of <paramref name="stringsType"/>; null if there is none.
		/// </summary>
		internal static string Lookup(Type stringsType, string key)
		{
			if (stringsType == null || key == null)
				return null;
			const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			PropertyInfo rmp = stringsType.GetProperty("ResourceManager", flags);
			ResourceManager rm = rmp != null ? rmp.GetValue(null, null) as ResourceManager : null;
			if (rm == null)
				return null;
			PropertyInfo cp = stringsType.GetProperty("UICulture", flags);
			CultureInfo culture = (cp != null ? cp.GetValue(null, null) as CultureInfo : null) ?? CultureInfo.CurrentUICulture;
			try
			{
				return rm.GetString(key, culture);
			}
			catch (MissingManifestResourceException)
			{
				return null;
			}
		}
	}

	/// <summary>
	/// A description looked up by key in a strings class, with a default text.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class C1DescriptionAttribute : DescriptionAttribute
	{
		private readonly Type _stringsType;
		private readonly string _key;
		private bool _localized;

		public C1DescriptionAttribute(Type stringsType, string key, string description)
			: base(description)
		{
			_stringsType = stringsType;
			_key = key;
		}

		/// <summary>
		/// Gets the localized description, or the default text.
		/// </summary>
		public override string Description
		{
			get
			{
				if (!_localized)
				{
					_localized = true;
					string s = StringsManager.Lookup(_stringsType, _key);
					if (s != null)
						DescriptionValue = s;
				}
				return base.Description;
			}
		}
	}

	/// <summary>
	/// A category looked up by key in a strings class, with a default name.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class C1CategoryAttribute : CategoryAttribute
	{
		private readonly Type _stringsType;
		private readonly string _key;

		public C1CategoryAttribute(Type stringsType, string category)
			: this(stringsType, category, category)
		{
		}

		public C1CategoryAttribute(Type stringsType, string key, string category)
			: base(category)
		{
			_stringsType = stringsType;
			_key = key;
		}

		/// <summary>
		/// Gets the localized category name; null keeps the default name.
		/// </summary>
		protected override string GetLocalizedString(string value)
		{
			return StringsManager.Lookup(_stringsType, _key) ?? base.GetLocalizedString(value);
		}
	}
}
