using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;

namespace C1.Win.Command
{
	/// <summary>
	/// Provides a type converter for flag type properties.
	/// </summary>
	internal class FlagsConverter : EnumConverter
	{
		object[,] _valueInfo;
		TypeConverter.StandardValuesCollection _standardValues;

		/// <summary>
		/// Initializes a new instance of the <see cref="FlagsConverter"/> class for the given type.
		/// </summary>
		/// <param name="type">A <see cref="Type"/> that represents the Enum type.</param>
		public FlagsConverter(Type type) : base(type)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FlagsConverter"/> class for the given type and value information.
		/// </summary>
		/// <param name="type">A <see cref="Type"/> that represents the enum type.</param>
		/// <param name="valueInfo">An object array that holds valid value information.</param>
		public FlagsConverter(Type type, object[,] valueInfo) : base(type)
		{
			_valueInfo = valueInfo;
		}

		internal static string CalcHashKey(object instance, PropertyDescriptor pd)
		{
			// Invariant culture keeps the number the same under any culture, so hash 42 and
			// property "Style" always give "42Style".
			return instance.GetHashCode().ToString(CultureInfo.InvariantCulture) + pd.Name;
		}

		internal static CustomizeValidator NewUpdateValidator(IPropertyOwner instance, string propertyName)
		{
			// Only properties carrying FlagsAttribute are searched, and the name must match
			// exactly in case.
			PropertyDescriptor pd = TypeDescriptor.GetProperties(instance, new Attribute[] {new FlagsAttribute()}, false).Find(propertyName, false);
			if (pd != null)
				return new EnumPropertyList(instance, pd);

			throw new Exception(string.Format(CultureInfo.InvariantCulture, "Property {0} is not found in the control.", propertyName));
		}

		/// <summary>
		/// Gets a value indicating whether the object's properties should be displayed as a subordinate property.
		/// </summary>
		/// <param name="context">A  <see cref="ITypeDescriptorContext"/>  that provides contextual information about a component.</param>
		/// <returns>
		///     true if the object's properties should be displayed as a subordinate property; otherwise, false.
		/// </returns>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				// Without value information every flag gets its own sub-property, so they are
				// always shown.
				if (_valueInfo == null)
					return true;


				for (int i = 0, len = _valueInfo.GetLength(0); i < len; i++)
				{
					// Column 0 holds the enum member and column 1 its CustomizeOptionGroup, which
					// this cast requires.
					CustomizeOptionGroup usage = (CustomizeOptionGroup)_valueInfo[i,1];
					if (usage == CustomizeOptionGroup.Both || usage == CustomizeOptionGroup.Flags)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns a collection of properties for the type of array specified by the value parameter.
		/// </summary>
		/// <param name="context">A <see cref="ITypeDescriptorContext"/> that provides contextual information about a component.</param>
		/// <param name="value">An <see cref="object"/> that specifies the type of array for which to get properties.</param>
		/// <param name="attributes">An array of type <see cref="Attribute"/> that is used as a filter.</param>
		/// <returns>A <see cref="PropertyDescriptorCollection"/> with the properties that are exposed for this method.</returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Object value, Attribute[] attributes)
		{
			if (context != null)
			{
				object instance = context.Instance;
				// An object[] instance means several components are selected, and they get no
				// sub-properties.
				if (instance != null && !(instance is object[]))
				{
					PropertyDescriptor propDesc = context.PropertyDescriptor;
					if (propDesc.Attributes.Contains(attributes))
					{
						IPropertyOwner owner = instance as IPropertyOwner;
						if (owner != null)
						{
							EnumPropertyList addIn = owner.GetUpdateValidator(propDesc.Name) as EnumPropertyList;
							if (addIn != null)
							{
								// Sorting runs once per EnumPropertyList, and isSorted is set even
								// without _valueInfo so the check is not repeated.
								if (!addIn.isSorted)
								{
									if (_valueInfo != null)
									{
										addIn.table = _valueInfo;
										addIn.SortProperties();
									}
									addIn.isSorted = true;
								}
								return addIn.properties;
							}
						}
					}
				}
			}
			return PropertyDescriptorCollection.Empty;
		}

		/// <summary>
		/// Gets a value indicating whether the list of selectable values should be displayed as a subordinate property.
		/// </summary>
		/// <param name="context">A  <see cref="ITypeDescriptorContext"/>  that provides contextual information about a component.</param>
		/// <returns>
		///     true if the list of standard values should be displayed as a subordinate property; otherwise, false.
		/// </returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if (context != null && _valueInfo != null)
			{
				for (int i = 0, len = _valueInfo.GetLength(0); i < len; i++)
				{
					CustomizeOptionGroup usage = (CustomizeOptionGroup)_valueInfo[i,1];
					if (usage == CustomizeOptionGroup.Both || usage == CustomizeOptionGroup.SelectedValue)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Indicates whether the list of selectable values should be displayed exclusively.
		///	If set to true, the user must select one of the provided values. 
		///	If set to false, the list of values is a subordinate property.
		/// </summary>
		/// <param name="context">A <see cref="ITypeDescriptorContext"/> that provides contextual information about a component.</param>
		/// <returns>false</returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}

		/// <summary>
		/// Returns a collection of standard values for the data type this type converter is designed for.
		/// </summary>
		/// <param name="context">A <see cref="ITypeDescriptorContext"/> that provides contextual information about a component.</param>
		/// <returns>An array of objects that holds the valid values. If StandardValuesSupported is false, this method returns null.</returns>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// The result is cached on the first call that has a context and _valueInfo, and that
			// cached list is then returned for every later context.
			if (_standardValues == null && context != null && _valueInfo != null)
			{
				Array members = Enum.GetValues(context.PropertyDescriptor.PropertyType);
				int len = members.Length;
				ArrayList standardValues = new ArrayList(len);
				int[] posInfo = new int[len];
				int flagInfoLen = _valueInfo.GetLength(0);
				for (int i = 0; i < len; i++)
				{
					object member = members.GetValue(i);
					for (int j = 0; j < flagInfoLen; j++)
					{
						if (member.Equals(_valueInfo[j,0]))
						{
							CustomizeOptionGroup usage = (CustomizeOptionGroup)_valueInfo[j,1];
							if (usage == CustomizeOptionGroup.Both || usage == CustomizeOptionGroup.SelectedValue)
							{
								// posInfo records the _valueInfo row of each kept member and is
								// sized to all members, since at most one entry is added per
								// member.
								posInfo[standardValues.Count] = j;
								standardValues.Add(member);
								break;
							}
							// Only the first row whose column 0 equals the member counts, even
							// when that row's group excludes it from the list.
							break;
						}
					}
				}
				
				//sort standardValues
				len = standardValues.Count;
				// Each swap moves a value and its _valueInfo row index together, so standardValues
				// and posInfo stay paired while the list is put in _valueInfo row order.
				for (int dist = len>>1; dist > 0; dist--)
				{
					int j = 0;
					for (int i = dist; i < len; i++, j++)
					{
						if (posInfo[j] > posInfo[i])
						{
							object memberBackup = standardValues[j];
							int posInfoBackup = posInfo[j];
							standardValues[j] = standardValues[i];
							posInfo[j] = posInfo[i];
							standardValues[i] = memberBackup;
							posInfo[i] = posInfoBackup;
						}
					}
				}

				_standardValues = new TypeConverter.StandardValuesCollection(standardValues);
			}
			return _standardValues;
		}
	}
}
