/*
 * Shows one flag of an enum-valued property as a boolean sub-property. Reads and writes go to the
 * wrapped descriptor pd on the instance fixed at construction; the component argument the
 * overrides receive is ignored. A zero flag means the whole value is zero, and any other flag
 * means all of its bits are set. An optional on-value drives reset and serialization. Every write
 * records the prior value on the owning EnumPropertyList.
 */
using System;
using System.ComponentModel;
using System.Globalization;

internal class FlagPropertyDescriptor : PropertyDescriptor
{
	#region Fields
	private object instance;
	private PropertyDescriptor pd;
	internal string propertyName;
	internal string displayName;
	internal string description;
	internal object flagValue;
	internal object fallbackValue;
	private long longFlagValue;
	private bool hasOnValue;
	private long longOnValue;
	private EnumPropertyList propertyList;
	#endregion

	#region Constructors
	internal FlagPropertyDescriptor(object instance, PropertyDescriptor pd, string name, object flagValue, object onValue, Attribute[] attribute, EnumPropertyList propertyList)
		: base(name,attribute)
	{		
		this.instance = instance;
		this.pd= pd;
		this.propertyName = name;
		this.flagValue = flagValue;
		longFlagValue = Convert.ToInt64(flagValue,CultureInfo.InvariantCulture);
		this.propertyList = propertyList;

		if (onValue != null)
		{
			longOnValue = Convert.ToInt64(onValue,CultureInfo.InvariantCulture);
			hasOnValue = true;
		}
	}
	#endregion

	#region instance methods

	#region private methods
	private long GetLongValue(Object value)
	{
		// Null and DBNull count as 0, so an unset property reads as no flags set.
		return value != null&&value != DBNull.Value ? Convert.ToInt64(value,CultureInfo.InvariantCulture):0;
	}
    #endregion

	#region PropertyDescriptor overrides
    public override Type ComponentType
    {
        get 
        {
            return pd.ComponentType;
        }
    }

	public override string Description
	{
		get
		{
			return description;
		}
	}

	public override bool DesignTimeOnly
    {
        get
        {
			return pd.DesignTimeOnly;
        }
    }
	
	public override string DisplayName
	{
		get
		{
			if (displayName == null)
				return this.propertyName;
			return displayName;
		}
	}

	public override string Name
	{
		get
		{
            return this.propertyName;
		}
	}

	public override bool IsReadOnly
    {
        get 
        {
			// Uses the read-only state that the instance type's converter reports for the
			// browsable property of the same name, and falls back to pd's own.
			TypeConverter tc = TypeDescriptor.GetConverter(instance.GetType());
			if (tc != null && tc.GetPropertiesSupported(null))
			{
				PropertyDescriptor pi = tc.GetProperties(null, instance,new Attribute[] {new BrowsableAttribute(true)}).Find(pd.Name, false);
				if (pi != null)
					return pi.IsReadOnly;
			}
			return pd.IsReadOnly;
        }
    }
	
	public override Type PropertyType
	{
		get
		{
			return typeof(bool);
		}
	}


	/// <summary>
	/// True when the flag's state differs from its state in the on-value. For example, flag 4,
	/// on-value 6 and current value 1 give true. A multi-bit flag that is only partly set matches
	/// neither clause and gives false.
	/// </summary>
	private bool ShowResetValue()
	{
		long currentLongValue = GetLongValue(pd.GetValue(instance));
		if (longFlagValue == 0)
			return (currentLongValue != 0 && longOnValue == 0) || (currentLongValue == 0 && longOnValue != 0);
		
		return ((currentLongValue & longFlagValue) == 0 && (longOnValue & longFlagValue) == longFlagValue) ||
				((currentLongValue & longFlagValue) == longFlagValue && (longOnValue & longFlagValue) == 0);
	}

	public override bool CanResetValue(Object obj)
	{
		bool canReset = pd.CanResetValue(instance);
		if (canReset && hasOnValue)
			return ShowResetValue();
		return canReset;
	}
	
	public override Object GetValue(Object obj)
	{
		long currentLongValue = GetLongValue(pd.GetValue(instance));
		if (longFlagValue != 0)
			return (currentLongValue & longFlagValue) == longFlagValue;
		return currentLongValue == 0;
	}

	/// <summary>
	/// ignoreNext is cleared before the write. After the write returns, the pre-write value goes
	/// into ignoredValue and ignoreNext is set. Parsing the numeric string yields an enum value
	/// even for a combination without a named member.
	/// </summary>
	private void SetFlagValue(long newLongValue, object currentValue)
	{
		propertyList.ignoreNext = false;
		pd.SetValue(instance, Enum.Parse(pd.PropertyType, newLongValue.ToString(CultureInfo.InvariantCulture)));
		propertyList.ignoredValue = currentValue;
		propertyList.ignoreNext = true;
	}

	public override void ResetValue(Object obj)
	{
		if (hasOnValue)
		{
			object currentValue = pd.GetValue(instance);
			// A zero flag restores the whole on-value. Any other flag has its bits flipped: set
			// when all are clear, cleared otherwise.
			if (longFlagValue == 0)
				SetFlagValue(longOnValue, currentValue);
			else
			{
				long currentLongValue = GetLongValue(currentValue);
				if ((currentLongValue & longFlagValue) == 0)
					currentLongValue = currentLongValue | longFlagValue;
				else
					currentLongValue = currentLongValue & ~longFlagValue;
				SetFlagValue(currentLongValue, currentValue);
			}
			return;
		}
		pd.ResetValue(instance);
	}

	public override void SetValue(Object obj, Object value)
	{
		object currentValue = pd.GetValue(instance);
		long prevLongValue = GetLongValue(currentValue);
		long newLongValue = prevLongValue;
		if (longFlagValue != 0)
		{
			if ((bool)value)
				newLongValue = newLongValue | longFlagValue;
			else
				newLongValue = newLongValue & ~longFlagValue;
		}
		else
		{
			// For a zero flag, true clears the whole value. False applies fallbackValue when one
			// is present and otherwise leaves the value as it is.
			if ((bool)value)
				newLongValue = 0;
			else if (fallbackValue != null)
				newLongValue = GetLongValue(fallbackValue);
		}
		// No write happens, and no ignore state is recorded, when the value would not change.
		if (newLongValue != prevLongValue)
			SetFlagValue(newLongValue, currentValue);
	}
	public override bool ShouldSerializeValue(Object obj)
	{
		bool shouldSerializeValue = pd.ShouldSerializeValue(instance);
		if (shouldSerializeValue && hasOnValue)
			return ShowResetValue();
		return shouldSerializeValue;
	}
    #endregion
	#endregion
}
