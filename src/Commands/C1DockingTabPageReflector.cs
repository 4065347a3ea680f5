using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace C1.Win.Command
{
	/// <summary>
	/// This object wraps up all the section of the C1DockingTabPage that needs serialization
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1DockingTabPageReflector
	{
		#region Members
		/// <summary>
		/// While wrapping a live page, the properties read from it; after deserialization they
		/// return the stored fields. Reading ChildIndex from a live page requires the page to have
		/// a parent.
		/// </summary>
		private C1DockingTabPage _tabPage;
		private int _childIndex;
		private string _name=string.Empty; 
		private bool _tabVisible=true;
		#endregion

		#region Ctor
		/// <summary>
		/// Constructor
		/// </summary>
		public C1DockingTabPageReflector() 
		{
		}

		/// <summary>
		/// Constructor with parameters
		/// </summary>
		internal C1DockingTabPageReflector(C1DockingTabPage tabPage, string[] propsTabPages)
		{
			this._tabPage = tabPage;
			CaptureProperties(propsTabPages);
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Name of the TabPage
		/// </summary>
		public string Name
		{
			get{if (_tabPage != null) return _tabPage.Name;return _name;}
			set{_name=value;}
		}

		/// <summary>
		/// Visibility of the tab
		/// </summary>
		public bool TabVisible
		{
			get{if (_tabPage != null) return _tabPage.TabVisible;return _tabVisible;}
			set{_tabVisible=value;}
		}

		/// <summary>
		/// Z-Order of the TabPage
		/// </summary>
		public int ChildIndex
		{
			get{if (_tabPage!=null) return _tabPage.Parent.Controls.GetChildIndex(_tabPage);return _childIndex;}
			set{_childIndex=value;}
		}

		/// <summary>
		/// List of properties and their values to Serialize
		/// </summary>
		public SerializableProperty[] Properties {get;set;}
		#endregion

		#region Public methods
		/// <summary>
		/// Each named public property is read by reflection. Unknown names, null values and
		/// unsupported types are skipped, but a property of unsupported declared type is still
		/// taken when its value is a string. Colors are saved as their known name or as a decimal
		/// ARGB: Red stays "Red", while an unnamed opaque red becomes "-65536". Numbers are
		/// formatted with the current culture.
		/// </summary>
		internal void CaptureProperties(string[] propsTabPages)
		{
			if (propsTabPages==null) return;
			Type obj = _tabPage.GetType();
			List<SerializableProperty> saved = new List<SerializableProperty>();
			foreach (string p in propsTabPages)
			{
				PropertyInfo prop = obj.GetProperty(p);
				if (prop != null) 
				{
					object value = prop.GetValue(_tabPage, null);
					if (value != null && (IsSupportedType(prop.PropertyType) || value is string))
						saved.Add(new SerializableProperty(p, value is Color color ? (color.IsKnownColor ? color.Name : color.ToArgb().ToString()) : value.ToString()));
				}
			}
			// When nothing is captured, Properties stays null rather than becoming an empty array.
			if (saved.Count>0)
				Properties = saved.ToArray();
		}

		/// <summary>
		/// Values are converted according to the target property type, and a value that fails to
		/// parse leaves the property unchanged. An enum name must match a defined name exactly, so
		/// a combined flags value such as "A, B" falls through to the last branch. That branch
		/// assigns the raw string and swallows the exception if the type rejects it.
		/// </summary>
		internal void ApplyProperties(Control parent)
		{
			if (parent!=null && Properties!=null) 
			{
				Type obj = parent.GetType();
				foreach (SerializableProperty sp in Properties)
				{
					if (sp.Name!=null) 
					{
						PropertyInfo prop = obj.GetProperty(sp.Name);
						if (prop != null) 
						{
							if (prop.PropertyType==typeof(string)) 
								prop.SetValue(parent,sp.Value,null);
							else if (prop.PropertyType==typeof(int)) 
							{
								int num;
								if (int.TryParse(sp.Value, out num))
									prop.SetValue(parent,num,null);
							}
							else if (prop.PropertyType==typeof(bool)) 
							{
								bool bl;
								if (bool.TryParse(sp.Value, out bl))
									prop.SetValue(parent,bl,null);
							}
							else if (prop.PropertyType==typeof(Color)) 
							{
								// The numeric form is tried first because captured unnamed colors
								// are decimal ARGB strings.
								int argb;
								if (int.TryParse(sp.Value, out argb))
									prop.SetValue(parent,Color.FromArgb(argb),null);
								else if (!Color.FromName(sp.Value).IsEmpty)
									prop.SetValue(parent,Color.FromName(sp.Value),null);
							}
							else if (prop.PropertyType.IsEnum && Enum.IsDefined(prop.PropertyType,sp.Value))
								prop.SetValue(parent,Enum.Parse(prop.PropertyType,sp.Value,false),null);
							else if (prop.PropertyType==typeof(float)) 
							{
								float flt;
								if (float.TryParse(sp.Value, out flt))
									prop.SetValue(parent,flt,null);
							}
							else if (prop.PropertyType==typeof(double)) 
							{
								double dbl;
								if (double.TryParse(sp.Value, out dbl))
									prop.SetValue(parent,dbl,null);
							}
							else if (prop.PropertyType==typeof(decimal)) 
							{
								decimal dcm;
								if (decimal.TryParse(sp.Value, out dcm))
									prop.SetValue(parent,dcm,null);
							}
							else 
							{
								//try to write the value as string
								try {prop.SetValue(parent,sp.Value,null);}
								catch (Exception) {}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// This must match the conversions in ApplyProperties, or captured values cannot be applied
		/// back.
		/// </summary>
		private bool IsSupportedType(Type type) 
		{
			return ((type.IsEnum || type==typeof(string) || type==typeof(int) || type==typeof(bool) || type==typeof(Color)
				|| type==typeof(float) || type==typeof(double) || type==typeof(decimal)));
		}
		#endregion

		#region SerializableProperty
		/// <summary>
		/// Strucure that contains the name of a serializable property and its value
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public struct SerializableProperty
		{
			/// <summary>
			/// Name of the property
			/// </summary>
			public string Name;
			/// <summary>
			/// Value of the property
			/// </summary>
			public string Value;

			/// <summary>
			/// Contructor
			/// </summary>
			/// <param name="name">Name of the property</param>
			/// <param name="value">Value of the property</param>
			public SerializableProperty(string name, string value) 
			{
				Name = name;
				Value = value;
			}
		}
		#endregion
	}
}
