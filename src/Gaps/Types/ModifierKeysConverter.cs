// Written for a gap of the first commit: the type converter of C1DockingTab.DockPreventModifierKey (its TypeConverter attribute),
// a Keys value that may hold only the modifier keys.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.Command
{
	/// <summary>
	/// Converts a combination of modifier keys to and from its text, and lists the combinations.
	/// </summary>
	public class ModifierKeysConverter : KeysConverter
	{
		private static readonly Keys[] s_values = new Keys[]
		{
			Keys.None, Keys.Shift, Keys.Control, Keys.Alt,
			Keys.Shift | Keys.Control, Keys.Shift | Keys.Alt, Keys.Control | Keys.Alt,
			Keys.Shift | Keys.Control | Keys.Alt
		};

		/// <summary>
		/// Returns the combinations of the Shift, Control and Alt keys.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(s_values);
		}

		/// <summary>
		/// Returns true: only the listed combinations are valid.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}
	}
}
