/*
 * Turns one enum-typed property into a collection of FlagPropertyDescriptor children, one per enum
 * value, each with a filtered copy of the parent's attributes and a default taken from its
 * DefaultValueAttribute. SortProperties then applies a table that can hide values, bracket their
 * names, set descriptions and image fallbacks, and reorder them, so table must be assigned before
 * that call. The instance is passed to each child as its CustomizeValidator, where ignoreNext and
 * ignoredValue let one expected value be rejected once.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

/// <summary>
/// Exposes the values of an enumeration property as a list of separate property descriptors.
/// </summary>
internal class EnumPropertyList : CustomizeValidator
{
    internal bool isSorted;
    internal PropertyDescriptorCollection properties;
    /// <summary>
    /// Row layout: column 0 holds an enum value, 1 a CustomizeOptionGroup, 2 a bool that brackets
    /// the name, 3 the description, and an optional column 4 a CustomizeOptionImages value.
    /// </summary>
    internal object[,] table;
    /// <summary>
    /// One-shot flag: UpdateValidValue clears it on every call, whether the value matched or not.
    /// </summary>
    internal bool ignoreNext;
    internal object ignoredValue;
    private PropertyDescriptor _property;
    private object _component;

    internal EnumPropertyList(object component, PropertyDescriptor property)
    {
        _property = property;
        _component = component;
        object defaultValue = null;
        Type enumType = property.PropertyType;
        ArrayList attributeList = new ArrayList();
        foreach (Attribute attribute in property.Attributes)
        {
            if (attribute is BrowsableAttribute || attribute is CategoryAttribute || attribute is CLSCompliantAttribute || attribute is MergablePropertyAttribute)
            {
                attributeList.Add(attribute);
            }
            else if (attribute is DefaultValueAttribute)
            {
                DefaultValueAttribute defaultAttribute = (DefaultValueAttribute)attribute;
                // A default of another type, such as an int, is ignored, and the children get
                // null.
                if (defaultAttribute.Value != null && defaultAttribute.Value.GetType() == enumType)
                {
                    defaultValue = defaultAttribute.Value;
                }
            }
        }
        attributeList.Add(new RefreshPropertiesAttribute(RefreshProperties.Repaint));
        Attribute[] attributes = new Attribute[attributeList.Count];
        attributeList.CopyTo(attributes, 0);
        // GetNames and GetValues use the same order, so names[i] labels values.GetValue(i).
        string[] names = Enum.GetNames(enumType);
        Array values = Enum.GetValues(enumType);
        PropertyDescriptor[] descriptors = new PropertyDescriptor[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            descriptors[i] = new FlagPropertyDescriptor(component, property, names[i], values.GetValue(i), defaultValue, attributes, this);
        }
        properties = new PropertyDescriptorCollection(descriptors);
    }

    internal void SortProperties()
    {
        int count = properties.Count;
        ArrayList visible = new ArrayList(count);
        bool[] bracketed = new bool[count];
        int[] order = new int[count];
        int rows = table.GetLength(0);
        for (int i = 0; i < properties.Count; i++)
        {
            bool include = true;
            int index = visible.Count;
            // Values without a table row sort after every row, in enum order; for example, the
            // third value gets 1002. If this value is excluded, the next value reuses this slot.
            order[index] = 1000 + i;
            bracketed[index] = false;
            FlagPropertyDescriptor descriptor = (FlagPropertyDescriptor)properties[i];
            for (int row = 0; row < rows; row++)
            {
                if (descriptor.flagValue.Equals(table[row, 0]))
                {
                    CustomizeOptionGroup group = (CustomizeOptionGroup)table[row, 1];
                    if (group == CustomizeOptionGroup.Hidden || group == CustomizeOptionGroup.Excluded)
                    {
                        include = false;
                        break;
                    }
                    // The row index is the sort key, so table order sets display order; only the
                    // first matching row is applied.
                    order[index] = row;
                    if ((bool)table[row, 2])
                    {
                        bracketed[index] = true;
                        descriptor.displayName = string.Format(CultureInfo.InvariantCulture, "({0})", descriptor.propertyName);
                    }
                    descriptor.description = (string)table[row, 3];
                    // The fallback is the value of the first row marked Default; with no such row,
                    // fallbackValue is not set.
                    if (GetImageOption(row) == CustomizeOptionImages.UseDefault)
                    {
                        for (int other = 0; other < rows; other++)
                        {
                            if (GetImageOption(other) == CustomizeOptionImages.Default)
                            {
                                descriptor.fallbackValue = table[other, 0];
                                break;
                            }
                        }
                    }
                    break;
                }
            }
            if (include)
            {
                visible.Add(descriptor);
            }
        }

        count = visible.Count;
        PropertyDescriptor[] descriptors = new PropertyDescriptor[count];
        visible.CopyTo(descriptors);
        string[] names = new string[count];
        for (int i = 0; i < count; i++)
        {
            names[i] = descriptors[i].Name;
        }
        // The gap shrinks by one down to 1, and the last pass is a plain insertion sort, so the
        // result is fully ordered: bracketed entries first, then by ascending key. Example: A at
        // row 2, bracketed B at row 0 and unlisted C as the third enum value end up as B, A, C.
        for (int gap = count >> 1; gap > 0; gap--)
        {
            for (int start = gap; start < count; start++)
            {
                for (int right = start, left = start - gap; left >= 0 && (!bracketed[left] && bracketed[right] || bracketed[left] == bracketed[right] && order[left] > order[right]); right = left, left -= gap)
                {
                    bool tempBracketed = bracketed[left];
                    int tempOrder = order[left];
                    string tempName = names[left];
                    bracketed[left] = bracketed[right];
                    order[left] = order[right];
                    names[left] = names[right];
                    bracketed[right] = tempBracketed;
                    order[right] = tempOrder;
                    names[right] = tempName;
                }
            }
        }
        // Only names was permuted; Sort(names) orders the descriptors by it, and the result
        // replaces properties.
        properties = new PropertyDescriptorCollection(descriptors).Sort(names);
    }

    bool CustomizeValidator.UpdateValidValue(object oldValue, object newValue)
    {
        bool result = true;
        // Rejects a change to the same reference, or to the value that a pending ignoreNext names;
        // anything else is accepted.
        if (newValue == oldValue || ignoreNext && newValue.Equals(ignoredValue))
        {
            result = false;
        }
        ignoreNext = false;
        return result;
    }

    private CustomizeOptionImages GetImageOption(int row)
    {
        // A table with no column 4, or a null cell there, means None.
        if (table.GetLength(1) <= 4 || table[row, 4] == null)
        {
            return CustomizeOptionImages.None;
        }
        return (CustomizeOptionImages)table[row, 4];
    }
}
