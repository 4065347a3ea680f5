/*
 * Provides a designer dropdown editor and a string converter for a C1CommandMenu tooltip flag that
 * shows three states: the first ValueOptions entry for "no override", then false and true. The
 * editor lists ValueOptions, preselects the entry for the current state, and applies only a
 * changed pick. The converter shows the first option while no override exists and turns that
 * option back into false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace C1.Win.Command
{
	#region Editos and Converters

	internal class BoolRefEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider == null || context == null)
				return value;
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc != null && context.Instance is C1CommandMenu)
			{
				C1CommandMenu cmd = (C1CommandMenu)context.Instance;
				bool bValue = (bool)value;
				using (ListBox myList = new ListBox())
				{
					myList.Items.AddRange(C1CommandMenu.ValueOptions);
					// Maps state to list position, assuming ValueOptions holds no-override, false,
					// true in that order. For example, with an override set and value true the
					// index is 2.
					int iIndex = myList.SelectedIndex = cmd.HasNoToolTipsOverride() ? 0 : bValue ? 2 : 1;
					myList.BorderStyle = BorderStyle.None;
					myList.Click += delegate(object sender, EventArgs e)
					{
						edSvc.CloseDropDown();
					};
					myList.Enter += delegate(object sender, EventArgs e)
					{
						myList.Height = myList.PreferredHeight;
					};
					edSvc.DropDownControl(myList);
					// Closing the dropdown without changing the pick returns the incoming value
					// untouched.
					if (iIndex != myList.SelectedIndex)
					{
						if (myList.SelectedIndex == 0)
							cmd.ClearShowToolTips();
						else
							cmd.ShowToolTips = myList.SelectedIndex == 2;
						// Tells the designer the component changed so the edit is recorded.
						context.OnComponentChanged();
						return cmd.ShowToolTips;
					}
				}
			}
			return value;
		}

		public override bool IsDropDownResizable
		{
			get
			{
				return false;
			}
		}
	}

	internal class CustomBoolConverter : EnumConverter
	{
		public CustomBoolConverter(Type type) : base(type)
		{
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			return destType == typeof(string);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,	object value, Type destType)
		{
			if (context == null || context.Instance == null)
				return "error";
			
			if (((C1CommandMenu)context.Instance).HasNoToolTipsOverride())
				return C1CommandMenu.ValueOptions[0];
			else
				return value.ToString();
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
		{
			return  srcType == typeof(string);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// Any other text goes to bool.Parse, so it must read as true or false.
			if (C1CommandMenu.ValueOptions[0] == (string)value)
				return false;
			else
				return bool.Parse((string)value);
		}
	}
	#endregion
}
