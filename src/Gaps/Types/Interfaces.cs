// Written for the gaps of the first commit: the small interfaces through which the flags editors
// (FlagsConverter, EnumPropertyList) validate a flags property of the control that owns it.

/// <summary>
/// Decides whether a new value of a flags property is taken.
/// </summary>
internal interface CustomizeValidator
{
	/// <summary>
	/// Returns true when <paramref name="newValue"/> is to replace <paramref name="oldValue"/>.
	/// </summary>
	bool UpdateValidValue(object oldValue, object newValue);
}

namespace C1.Win.Command
{
	/// <summary>
	/// A control whose flags properties are validated by a <see cref="CustomizeValidator"/>.
	/// </summary>
	internal interface IPropertyOwner
	{
		/// <summary>
		/// Gets the validator of the named property.
		/// </summary>
		CustomizeValidator GetUpdateValidator(string propertyName);
	}
}
