// Written for a gap of the first commit: UIStrings / UIStringsEnum, the overridable user interface texts of
// C1CommandHolder and C1DockingTab (indexer, AddInOrder, Reset, ShouldSerialize, CollectionChanged).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.Command
{
	/// <summary>
	/// Identifies the user interface strings held by a <see cref="UIStrings"/> collection.
	/// </summary>
	public enum UIStringsEnum
	{
		/// <summary>Text of the "More..." item shown when not all items fit.</summary>
		More,
		/// <summary>Text of the "Toolbar Options" command.</summary>
		CustomizeToolbarOptions,
		/// <summary>Text of the "Add or Remove Buttons" command.</summary>
		CustomizeAddRemoveItems,
		/// <summary>Text of the "Reset Toolbar" command.</summary>
		CustomizeReset,
		/// <summary>Text of the "Customize..." command.</summary>
		CustomizeCustomize,
		/// <summary>Text of the "More Windows..." item of the MDI window list.</summary>
		MoreMdiChildren,
		/// <summary>Tooltip of the close button of a docking tab.</summary>
		DockingTabCloseTooltip,
		/// <summary>Tooltip of the pin button of a docking tab.</summary>
		DockingTabPinTooltip,
		/// <summary>Tooltip of the scroll-next button of a docking tab.</summary>
		DockingTabScrollNextTooltip,
		/// <summary>Tooltip of the scroll-previous button of a docking tab.</summary>
		DockingTabScrollPrevTooltip,
		/// <summary>Tooltip of the tab list button of a docking tab.</summary>
		DockingTabListTooltip,
		/// <summary>Text of the "Show More Buttons" menu item of a navigation bar.</summary>
		NavBarShowButtonsMenuText,
		/// <summary>Text of the "Show Fewer Buttons" menu item of a navigation bar.</summary>
		NavBarHideButtonsMenuText,
		/// <summary>Text of the options menu item of a navigation bar.</summary>
		NavBarOptionsMenuText,
		/// <summary>Label text of the navigation bar options dialog.</summary>
		NavBarOptionsMenuLabelText,
		/// <summary>Move Up button text of the navigation bar options dialog.</summary>
		NavBarOptionsMenuMoveUpButtonText,
		/// <summary>Move Down button text of the navigation bar options dialog.</summary>
		NavBarOptionsMenuMoveDownButtonText,
		/// <summary>Reset button text of the navigation bar options dialog.</summary>
		NavBarOptionsMenuResetButtonText,
		/// <summary>OK button text of the navigation bar options dialog.</summary>
		NavBarOptionsMenuOkButtonText,
		/// <summary>Cancel button text of the navigation bar options dialog.</summary>
		NavBarOptionsMenuCancelButtonText,
		/// <summary>Text of the "Add or Remove Buttons" menu item of a navigation bar.</summary>
		NavBarAddRemoveMenuText,
		/// <summary>Tooltip of the customize button of a navigation bar.</summary>
		NavBarCustomizeButtonsToolTipText,
		/// <summary>Text shown on a collapsed navigation bar.</summary>
		NavBarCollapsedBarText,
		/// <summary>Prompt shown by the customizer before a toolbar is deleted (format, {0} is the toolbar name).</summary>
		CustomizeDeleteToolbarFmt,
		/// <summary>Customizer status text while the layout is saved.</summary>
		CustomizeStatusSaving,
		/// <summary>Customizer status text while the layout is restored.</summary>
		CustomizeStatusRestoring,
		/// <summary>Customizer status text while the layout is reset.</summary>
		CustomizeStatusResetting,
		/// <summary>Caption of the customizer's rename toolbar dialog.</summary>
		CustomizeRenameToolbarDlg,
		/// <summary>Message shown by the customizer when a toolbar name is already used (format, {0} is the name).</summary>
		CustomizeDuplicateToolbarName,
		/// <summary>Customizer status text when an operation is finished.</summary>
		CustomizeStatusDone,
	}

	/// <summary>
	/// Represents the collection of user interface strings that can be overridden by the user.
	/// Each string has a default text (given when it is added) and a description.
	/// </summary>
	[TypeConverter(typeof(UIStrings.UIStringsConverter))]
	public class UIStrings
	{
		#region ** fields

		private readonly List<UIStringsEnum> _order = new List<UIStringsEnum>();
		private readonly Dictionary<UIStringsEnum, Entry> _entries = new Dictionary<UIStringsEnum, Entry>();

		private class Entry
		{
			public string Default;
			public string Value;
			public string Help;
		}
		#endregion

		#region ** public interface

		/// <summary>
		/// Occurs when a string of the collection is changed.
		/// </summary>
		public event EventHandler CollectionChanged;

		/// <summary>
		/// Gets or sets the string identified by the key.
		/// </summary>
		/// <param name="key">The string to get or set.</param>
		/// <returns>The current text, or an empty string if the key has not been added.</returns>
		public string this[UIStringsEnum key]
		{
			get
			{
				Entry e;
				return _entries.TryGetValue(key, out e) ? e.Value : string.Empty;
			}
			set
			{
				Entry e;
				if (!_entries.TryGetValue(key, out e))
				{
					return;
				}
				if (value == null)
				{
					value = e.Default;
				}
				if (e.Value != value)
				{
					e.Value = value;
					OnCollectionChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Adds a string with its default text and description at the end of the collection.
		/// </summary>
		/// <param name="key">The key of the string.</param>
		/// <param name="value">The default text.</param>
		/// <param name="description">The description of the string.</param>
		public void AddInOrder(UIStringsEnum key, string value, string description)
		{
			if (!_entries.ContainsKey(key))
			{
				_order.Add(key);
			}
			Entry e = new Entry();
			e.Default = value ?? string.Empty;
			e.Value = e.Default;
			e.Help = description ?? string.Empty;
			_entries[key] = e;
			OnCollectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Restores the default texts of all strings.
		/// </summary>
		public void Reset()
		{
			bool changed = false;
			foreach (Entry e in _entries.Values)
			{
				if (e.Value != e.Default)
				{
					e.Value = e.Default;
					changed = true;
				}
			}
			if (changed)
			{
				OnCollectionChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets a value indicating whether any string differs from its default text.
		/// </summary>
		/// <returns><b>True</b> if at least one string should be serialized, <b>false</b> otherwise.</returns>
		public bool ShouldSerialize()
		{
			foreach (Entry e in _entries.Values)
			{
				if (e.Value != e.Default)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns a string that represents the collection in the property grid.
		/// </summary>
		public override string ToString()
		{
			return "(UIStrings)";
		}
		#endregion

		/// <summary>
		/// Raises the <see cref="CollectionChanged"/> event.
		/// </summary>
		/// <param name="e">An EventArgs containing event data.</param>
		protected virtual void OnCollectionChanged(EventArgs e)
		{
			if (CollectionChanged != null)
			{
				CollectionChanged(this, e);
			}
		}

		#region ** property grid support

		// shows every string as an editable sub-property, described by its help text
		internal class UIStringsConverter : ExpandableObjectConverter
		{
			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
			{
				UIStrings strings = value as UIStrings;
				if (strings == null)
				{
					return base.GetProperties(context, value, attributes);
				}
				PropertyDescriptor[] props = new PropertyDescriptor[strings._order.Count];
				for (int i = 0; i < props.Length; i++)
				{
					UIStringsEnum key = strings._order[i];
					props[i] = new StringDescriptor(key, strings._entries[key].Help);
				}
				return new PropertyDescriptorCollection(props);
			}

			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
		}

		private class StringDescriptor : PropertyDescriptor
		{
			private readonly UIStringsEnum _key;

			public StringDescriptor(UIStringsEnum key, string help)
				: base(key.ToString(), new Attribute[] { new DescriptionAttribute(help), new LocalizableAttribute(true) })
			{
				_key = key;
			}

			public override Type ComponentType { get { return typeof(UIStrings); } }
			public override bool IsReadOnly { get { return false; } }
			public override Type PropertyType { get { return typeof(string); } }
			public override object GetValue(object component) { return ((UIStrings)component)[_key]; }
			public override void SetValue(object component, object value) { ((UIStrings)component)[_key] = value as string; }

			public override bool CanResetValue(object component)
			{
				return ShouldSerializeValue(component);
			}

			public override void ResetValue(object component)
			{
				UIStrings strings = (UIStrings)component;
				strings[_key] = strings._entries[_key].Default;
			}

			public override bool ShouldSerializeValue(object component)
			{
				UIStrings strings = (UIStrings)component;
				Entry e = strings._entries[_key];
				return e.Value != e.Default;
			}
		}
		#endregion
	}
}
