/*
 * Gathers helpers for designers and styles: loading images embedded in this assembly, turning null
 * strings into empty ones, and asking whether a control or object has property values worth
 * serializing.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using C1.Win.Command.Localization;

static class ResourceHelper
{
    private static MethodInfo _miShouldSerializeForeColor;
    static ResourceHelper()
    {
        // Looked up once by reflection; if it is not found, the field stays null and
        // ShouldSerializeForeColor returns false.
        _miShouldSerializeForeColor = typeof(Control).GetMethod("ShouldSerializeForeColor", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
    }

    internal static string NullToEmpty(string value)
    {
        return value ?? "";
    }

    internal static Image LoadImage(string slashFilename)
    {
        Assembly myAssembly = Assembly.GetExecutingAssembly();
        // Matching is by case-insensitive suffix, so "Grip.bmp" finds any resource whose full name
        // ends in ".Grip.bmp", and the first match wins.
        string srchName = "." + slashFilename;
        string[] manifestResources = myAssembly.GetManifestResourceNames();
        Stream resFound = null;

        for (int i = 0; i < manifestResources.Length; ++i)
        {
            if (manifestResources[i].EndsWith(srchName, StringComparison.OrdinalIgnoreCase))
            {
                resFound = myAssembly.GetManifestResourceStream(manifestResources[i]);
                break;
            }
        }
        if (resFound == null)
        {
            // A missing resource throws instead of returning null.
            throw new ApplicationException(string.Format(CultureInfo.InvariantCulture, DesignStrings.ResourceNotFoundMessage, srchName));
        }

        // The stream is left open, because Image.FromStream needs it for the image's lifetime.
        return Image.FromStream(resFound);
    }
    internal static bool ShouldSerializeForeColor(Control control)
    {
        return _miShouldSerializeForeColor != null && (bool)_miShouldSerializeForeColor.Invoke(control, null);
    }
    internal static bool ShouldSerializeAnyProperty(object obj)
    {
        foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(obj))
        {
            if (prop.SerializationVisibility != DesignerSerializationVisibility.Hidden)
            {
                if (prop.ShouldSerializeValue(obj))
                    return true;
            }
        }
        return false;
    }
}
