/*
 * Attribute subclasses that tie design-time descriptions and categories to the DesignStrings
 * resource type. Each passes a resource key and fallback text to the base attribute.
 */
using System;
using System.ComponentModel;

namespace C1.Win.Command.Localization
{
	/// <exclude/>
	[AttributeUsage(AttributeTargets.All)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		public C1DescriptionAttribute(string key, string description) : base(typeof(DesignStrings), key, description)
		{
		}
		/// <summary>
		/// The key-only form uses an empty fallback description.
		/// </summary>
		public C1DescriptionAttribute(string key) : this(key, string.Empty) { }
	}

	/// <exclude/>
	[AttributeUsage(AttributeTargets.All)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		/// <summary>
		/// This form passes the category name alone, with no separate key.
		/// </summary>
		public C1CategoryAttribute(string categoryName) : base(typeof(DesignStrings), categoryName)
		{
		}

		public C1CategoryAttribute(string key, string categoryName) : base(typeof(DesignStrings), key, categoryName)
		{
		}
	}
}
