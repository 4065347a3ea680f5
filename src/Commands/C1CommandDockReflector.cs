using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win;
using System.Xml.Serialization;

namespace C1.Win.Command
{
	/// <summary>
	/// This object wraps all the the docking objects inside a C1CommandDock for serialization purposes
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1CommandDockReflector
	{
		#region Members
		/// <summary>
		/// While wrapping a live dock, the scalar properties read from it and their setters are
		/// ignored; after deserialization they return the stored fields.
		/// </summary>
		private C1CommandDock _dock;
		private int _id;
		private string _name;
		private Size _size = Size.Empty;
		private int _backColor;
		private C1DockingTabReflector[] _dockingTabs;
		private C1DockingTabReflector[] _dragDockingTabs;
		#endregion
		
		#region Ctor
		/// <summary>
		/// Constructor
		/// </summary>
		public C1CommandDockReflector() 
		{
		}

		/// <summary>
		/// Constructor with parameters
		/// </summary>
		internal C1CommandDockReflector(C1CommandDock dock, string[] propsTabPages)
		{
			this._dock = dock;
			C1Stack dockingTabs = C1CommandDock.GetDockingTabsRecursive((Control)this._dock, typeof(C1DockingTab), typeof(C1CommandDock));
			//get only the docking tabs that are at the top level in the tree
			for (int cnt=0; cnt<dockingTabs.Count; )
				if (!C1DockingTab.IsLayoutIncluded((Control)dockingTabs[cnt]))
					dockingTabs.RemoveAt(cnt);
				else
					cnt++;
			if (dockingTabs.Count >0) 
			{
				_dockingTabs = new C1DockingTabReflector[dockingTabs.Count];
				int index=0;
				foreach (C1DockingTab dt in dockingTabs)
				{
					if (dt.Name=="") 
						dt.Name = "RuntimeDockingTab_" + index.ToString();
					_dockingTabs[index++] = new C1DockingTabReflector(dt,propsTabPages);
				}
			}
			// The array has one slot per floating form, but only forms whose first control is a
			// C1DockingTab fill a slot. The trailing slots stay null, and Restore skips them.
			if (this._dock.FloatingForms.Count >0) 
			{
				_dragDockingTabs = new C1DockingTabReflector[this._dock.FloatingForms.Count];
				int index=0;
				foreach (FloatingDockForm c in this._dock.FloatingForms)
				{
					if (c.Controls.Count>0 && c.Controls[0] is C1DockingTab)
						_dragDockingTabs[index++] = new C1DockingTabReflector(c.Controls[0] as C1DockingTab, propsTabPages);
				}
			}
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Dock ID
		/// </summary>
		public int Id
		{
			get{if (_dock!=null) return _dock.Id;return _id;}
			set{_id=value;}
		}

		/// <summary>
		/// Name of the dock
		/// </summary>
		public string Name
		{
			get{if (_dock!=null) return _dock.Name;return _name;}
			set{_name=value;}
		}

		/// <summary>
		/// Size of the dock
		/// </summary>
		public Size Size
		{
			// Scaled up through DpiScaling on capture and back down on restore.
			get{if (_dock!=null) return DpiScaling.ScaleSizeUp(_dock, _dock.Size);return _size;}
			set{_size=value;}
		}

		/// <summary>
		/// BackColor of the dock
		/// </summary>
		public int BackColor
		{
			// Kept as an ARGB int so the color is written as a plain number.
			get{if (_dock!=null) return _dock.BackColor.ToArgb();return _backColor;}
			set{_backColor=value;}
		}
		/// <summary>
		/// The array of C1DockingTabReflector objects
		/// </summary>
		[XmlArray(IsNullable=false)]
		public C1DockingTabReflector[] DockingTabs
		{
			get{return _dockingTabs;}
			set{_dockingTabs = value;}
		}

		/// <summary>
		/// The array of docking tabs being dragged
		/// </summary>
		[XmlArray(IsNullable=false)]
		public C1DockingTabReflector[] DragDockingTabs
		{
			get{return _dragDockingTabs;}
			set{_dragDockingTabs = value;}
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Restores the layout on the given C1CommandDock
		/// </summary>
		public void Restore(C1CommandDock dock)
		{
			// This is applied even when there is nothing else to restore. A value never set leaves
			// ARGB 0, a fully transparent color.
			dock.BackColor = Color.FromArgb(_backColor);
			if (_dockingTabs==null && _dragDockingTabs==null) return;
			dock.SuspendLayout();
			if (_dockingTabs!=null)
			{
				foreach (C1DockingTabReflector tab in DockingTabs)
				{
					if (tab!=null)
					{
						tab.Restore(dock);
					}
				}
			}

			// Size.Empty or any non-positive dimension means no stored size, so the dock keeps its
			// current size.
			if (_size.Height>0 && _size.Width>0)
				dock.Size = DpiScaling.ScaleSizeDown(dock, _size);

			if (_dragDockingTabs!=null)
			{
				foreach (C1DockingTabReflector tab in DragDockingTabs)
				{
					if (tab!=null)
					{
						tab.Restore(dock);
					}
				}
			}
			// Docked tabs are applied a second time, after the size and floating tabs are set, so
			// their layout is the one applied last.
			if (_dockingTabs!=null)
			{
				foreach (C1DockingTabReflector tab in DockingTabs)
				{
					if (tab!=null)
					{
						tab.Restore(dock);
					}
				}
			}
			((DockContainer)dock).tabShowing = null;
			dock.ResumeLayout();
		}
		#endregion
	}
}
