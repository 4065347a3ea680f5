using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win;
using System.Xml.Serialization;

namespace C1.Win.Command
{
	/// <summary>
	/// This object wraps up all the section of the C1DockingTabObject that needs serialization
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1DockingTabReflector
	{		
		#region Members
		/// <summary>
		/// While wrapping a live tab, the scalar properties read from it and their setters are
		/// ignored; after deserialization they return the stored fields. Sizes, locations and
		/// SlideSize are scaled up through DpiScaling on capture and back down on restore.
		/// </summary>
		private C1DockingTab _dockingTab;
		private C1DockingTabPageReflector[] _tabPages;
		private Size _size = Size.Empty;
		private int _slideSize=200;
		private Point _location = Point.Empty;
		private Rectangle _oldBounds = Rectangle.Empty;
		private string _name=string.Empty;
		private int _selectedIndex=-1;
		private bool _autoHiding=false;
		private bool _floating=false;
		private Point _parentLocation = Point.Empty;
		private string _parentName=string.Empty;
		private string _creatorDockingTab=string.Empty;
		private bool _isBand1 = false;
		private string _dockToRestoreTo="";
		#endregion
		
		#region Ctor
		/// <summary>
		/// Constructor
		/// </summary>
		public C1DockingTabReflector() 
		{
		}

		/// <summary>
		/// Constructor with parameters
		/// </summary>
		internal C1DockingTabReflector(C1DockingTab dockingTab, string[] propsTabPages)
		{
			this._dockingTab = dockingTab;
			if (this._dockingTab.TabPages.Count>0) 
			{
				_tabPages = new C1DockingTabPageReflector[this._dockingTab.TabPages.Count];
				int index=0;
				foreach (C1DockingTabPage page in this._dockingTab.TabPages)
				{
					// Unnamed pages get a generated name written onto the page, because ApplyTo
					// finds pages only by name. The suffix is the page position, e.g.
					// RuntimeTabPage_0.
					if (page.Name=="") 
						page.Name = "RuntimeTabPage_" + index.ToString();
					_tabPages[index++] = new C1DockingTabPageReflector(page,propsTabPages);
				}
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Restores the C1DockingTab belonging to this reflector to the passed C1CommandDock
		/// </summary>
		public void Restore(C1CommandDock dock)
		{
			ApplyTo(dock);
		}

		internal void ApplyTo(Control parent) 
		{

			C1DockingTab dockingTab = null;
			parent.SuspendLayout();
			try
			{
				//find the parent and the docking tab
				Control master = MiscHelper.MasterParent(parent);
				bool created = false;
				C1DockingTab src=null;
				Control dt = AllDockingTabs.FindNamedControl(master, Name, typeof(C1DockingTab));
				// A tab with no pages is never created or reparented here; an existing non-dummy
				// tab is only resized and hidden.
				if (_tabPages==null) 
				{
					//only docking tab
					if (dt!=null)
					{
						dockingTab = dt as C1DockingTab;
						if (!dockingTab.DummyFlag)
						{
							if (AutoHiding) dockingTab.Size = DpiScaling.ScaleSizeDown(dockingTab, OldBounds.Size);
							else if (Size.Height>0) 
								if (Size.Width>0)
									dockingTab.Size = DpiScaling.ScaleSizeDown(dockingTab, Size);
							dockingTab.SlideSize = DpiScaling.ScaleIntDown(dockingTab, SlideSize);
							dockingTab.Visible=false;
						}
					}
					// This return still passes through finally, so an autohiding tab found here
					// also gets page 0 selected.
					return;
				}
				// A missing tab is rebuilt only from its creator tab. With no creator name, or no
				// creator found, nothing is restored.
				if (dt==null) 
				{
					//docking tab does not exist (maybe it is a docking tab created the way tabpages of other docking tab where created)
					if (MiscHelper.IsEmptyString(CreatorDockingTab)) return;
					Control src1 = AllDockingTabs.FindNamedControl(master, CreatorDockingTab, typeof(C1DockingTab));
					if (src1==null) return;
					created=true;
					dockingTab = new C1DockingTab(true);
					dockingTab.Name = Name;
					// Marked as dummy so a later call without pages leaves it untouched.
					dockingTab.DummyFlag = true;
					src = src1 as C1DockingTab;
					dockingTab.SetCreator(src);
					dockingTab.CanCloseTabs = src.CanCloseTabs;
				}
				else 
					dockingTab = dt as C1DockingTab;
				dockingTab.BeginUpdate();
				// A floating tab reuses its FloatingDockForm when it has one. Otherwise a new form
				// is created, shown and reported to the docking managers.
				if (Floating && parent is C1CommandDock)
				{
					C1CommandDock dock = (C1CommandDock)parent;

					dockingTab.MasterDock = dock;
					if (dockingTab.Parent is FloatingDockForm)
					{
						dockingTab.Parent.ClientSize = DpiScaling.ScaleSizeDown(dockingTab.Parent, this.Size);
						dockingTab.Parent.Location = DpiScaling.ScalePointDown(dockingTab.Parent, ParentLocation);
					}
					else
					{
						FloatingDockForm dummy = new FloatingDockForm(dockingTab,
							DpiScaling.ScalePointDown(dockingTab, ParentLocation),
							dock,
							true,
							DpiScaling.ScaleSizeDown(dockingTab, this.Size),
							src);
						dummy.ShowFloating(DpiScaling.ScalePointDown(dockingTab, ParentLocation));
						DockingManagerList.GetManagersForControl(dockingTab).NotifyFloatingWindowCreated(new FloatingWindowCreatedEventArgs(dummy));
					}
				}
				else if (dockingTab.Parent!=parent)
				{
					// The tab is reparented to the control saved by name, falling back to parent
					// when that control is not found.
					Control c = AllDockingTabs.FindNamedControl(master, ParentName, typeof(Control));
					dockingTab.Parent = c==null ? parent : c;
				}
				// An autohiding tab takes its size from OldBounds. Otherwise the stored size is
				// used only when both dimensions are positive.
				if (AutoHiding) dockingTab.Size = DpiScaling.ScaleSizeDown(dockingTab, OldBounds.Size);
				else if (Size.Height>0) 
					if (Size.Width>0)
						dockingTab.Size = DpiScaling.ScaleSizeDown(dockingTab, Size);
				dockingTab.Location = DpiScaling.ScalePointDown(dockingTab, Location);
				// A rebuilt tab copies its appearance from the creator tab, after its size and
				// location are set.
				if (created)
				{
					dockingTab.BackgroundImage = src.BackgroundImage;
					dockingTab.Alignment = src.Alignment;
					dockingTab.AlignTabs = src.AlignTabs;
					dockingTab.Animate = src.Animate;
					dockingTab.BackColor = src.BackColor;
					dockingTab.ForeColor = src.ForeColor;
					dockingTab.Font = src.Font;
					dockingTab.TabAreaBackColor = src.TabAreaBackColor;
					dockingTab.BorderStyle = src.BorderStyle;
					dockingTab.ShowCaption = src.ShowCaption;
					dockingTab.CanMoveTabs = src.CanMoveTabs;
					dockingTab.CanCloseTabs = src.CanCloseTabs;
					dockingTab.ShowTabList = src.ShowTabList;
					dockingTab.CanAutoHide = src.CanAutoHide;
					dockingTab.HotTrack = src.HotTrack;
					dockingTab.ItemSize = src.ItemSize;
					dockingTab.Indent = src.Indent;
					dockingTab.MultiLine = src.MultiLine;
					dockingTab.Padding = src.Padding;
					dockingTab.RightToLeft = src.RightToLeft;
					dockingTab.RightToLeftLayout = src.RightToLeftLayout;
					dockingTab.TabSizeMode = src.TabSizeMode;
					dockingTab.SplitterWidth = src.SplitterWidth;
					dockingTab.ShowSingleTab = src.ShowSingleTab;
					dockingTab.ShowToolTips = src.ShowToolTips;
					dockingTab.TabLook = src.TabLook;
					dockingTab.TabLayout = src.TabLayout;
					dockingTab.TabsCanFocus = src.TabsCanFocus;
					dockingTab.SelectedTabBold = src.SelectedTabBold;
					dockingTab.TabAreaBorder = src.TabAreaBorder;
					dockingTab.TabAreaSpacing = src.TabAreaSpacing;
					dockingTab.TabsSpacing = src.TabsSpacing;
					dockingTab.TextDirection = src.TextDirection;
					dockingTab.ImageList = src.ImageList;
					dockingTab.CopyThemeFrom(src);
				}
				foreach (C1DockingTabPageReflector page in DockingTabPages)
				{
					// Pages that are not found are skipped. Found pages are moved into this tab if
					// needed and put back at their stored index.
					Control tabPage = AllDockingTabs.FindNamedControl(master, page.Name, typeof(C1DockingTabPage));
					if (tabPage != null)
					{
						if (tabPage.Parent!=dockingTab)
							dockingTab.Controls.Add(tabPage);
						dockingTab.Controls.SetChildIndex(tabPage, page.ChildIndex);
						((C1DockingTabPage)tabPage).Pending = true;
						((C1DockingTabPage)tabPage).TabVisible=page.TabVisible;
						page.ApplyProperties(tabPage);
					}
				}
				// The tab is only ever shown here; a visible tab is never hidden.
				if (!dockingTab.Visible && dockingTab.HasVisibleTabPages)							   
					dockingTab.Visible=true;
				dockingTab.SelectedIndex=SelectedIndex;
				dockingTab.SlideSize = DpiScaling.ScaleIntDown(dockingTab, SlideSize);
				dockingTab.AutoHiding = AutoHiding;
				dockingTab.RestoredFromXml = true;
				dockingTab.IsInMasterDock = IsBand1;
				if (dockingTab.MasterDock!=null)
					dockingTab.ParentDock = dockingTab.MasterDock.FindDock(DockToRestoreTo);
				dockingTab.EndUpdate();
			}
			finally
			{
				// Layout resumes even when restoring fails, and the autohiding steps run after it.
				parent.ResumeLayout();
				if (dockingTab != null && this.AutoHiding)
				{
					dockingTab.SelectPageSilently(0);
					dockingTab.HideSlideIfVisible();
				}
			}
		}
		#endregion

		#region Public properties
		/// <summary>
		/// The array of C1DockingTabPageReflector objects
		/// </summary>
		[XmlArray(IsNullable=false)]
		public C1DockingTabPageReflector[] DockingTabPages
		{
			get{return _tabPages;}
			set{_tabPages = value;}
		}

		/// <summary>
		/// Name of the DockingTab
		/// </summary>
		public string Name
		{
			get{if (_dockingTab!=null) return _dockingTab.Name;return _name;}
			set{_name=value;}
		}

		/// <summary>
		/// Name of the creator DockingTab
		/// This is used when a DockingTab didn't exist, so the Serializaed DockingTab needs a template 
		/// for the Property of it TabPages
		/// </summary>
		public string CreatorDockingTab
		{
			get{if (_dockingTab!=null && _dockingTab.CreatorDockingTab!=null) return _dockingTab.CreatorDockingTab.Name;return _creatorDockingTab;}
			set{_creatorDockingTab=value;}
		}

		/// <summary>
		/// Size of the DockingTab
		/// </summary>
		public Size Size
		{
			get{if (_dockingTab!=null) return DpiScaling.ScaleSizeUp(_dockingTab, _dockingTab.Size);return _size;}
			set{_size=value;}
		}

		/// <summary>
		/// SlideSize of the DockingTab
		/// </summary>
		public int SlideSize
		{
			get{if (_dockingTab!=null) return DpiScaling.ScaleIntUp(_dockingTab, _dockingTab.SlideSize);return _slideSize;}
			set{_slideSize=value;}
		}

		/// <summary>
		/// OldBounds of the DockingTab
		/// </summary>
		public Rectangle OldBounds
		{
			get{if (_dockingTab!=null) return DpiScaling.ScaleRectUp(_dockingTab, _dockingTab.SavedBounds);return _oldBounds;}
			set{_oldBounds=value;}
		}

		/// <summary>
		/// Location of the DockingTab
		/// </summary>
		public Point Location
		{
			get{if (_dockingTab!=null) return DpiScaling.ScalePointUp(_dockingTab, _dockingTab.Location);return _location;}
			set{_location=value;}
		}

		/// <summary>
		/// Name of the Parent of the DockingTab
		/// </summary>
		public string ParentName
		{
			get{if (_dockingTab!=null && _dockingTab.Parent!=null) return _dockingTab.Parent.Name;return _parentName;}
			set{_parentName=value;}
		}

		/// <summary>
		/// Location of the Parent of the DockingTab
		/// </summary>
		public Point ParentLocation
		{
			// The location is scaled against the parent when the parent is an IDockHost, and
			// against the docking tab otherwise.
			get
			{
				if (_dockingTab!=null && _dockingTab.Parent!=null)
				{
					Control ctrl = _dockingTab.Parent;
					if (ctrl is IDockHost)
						return DpiScaling.ScalePointUp(ctrl, ctrl.Location);
					return DpiScaling.ScalePointUp(_dockingTab, ctrl.Location);
				}
				return _parentLocation;
			}
			set{_parentLocation=value;}
		}

		/// <summary>
		/// Whether the DockingTab is autohiding
		/// </summary>
		public bool AutoHiding
		{
			get{if (_dockingTab!=null) return _dockingTab.AutoHiding;return _autoHiding;}
			set{_autoHiding=value;}
		}

		/// <summary>
		/// Whether the DockingTab is Floating
		/// </summary>
		public bool Floating
		{
			get{if (_dockingTab!=null) return _dockingTab.Floating;return _floating;}
			set{_floating=value;}
		}

		/// <summary>
		/// The SelectedTabPage Index
		/// </summary>
		public int SelectedIndex
		{
			get{if (_dockingTab!=null) return _dockingTab.SelectedIndex;return _selectedIndex;}
			set{_selectedIndex=value;}
		}
		
		/// <summary>
		/// Whether the DockingTab is in the first band
		/// </summary>
		[DefaultValue(false)]
		public bool IsBand1
		{
			get{if (_dockingTab!=null) return _dockingTab.IsInMasterDock;return _isBand1;}
			set{_isBand1=value;}
		}

		/// <summary>
		/// Name of the dock that will be the parent of the DockingTab once it will be restored
		/// This value is empty if there is no such dock
		/// </summary>
		[DefaultValue("")]
		public string DockToRestoreTo
		{
			get{if (_dockingTab!=null && _dockingTab.ParentDock!=null) return _dockingTab.ParentDock.Name;return _dockToRestoreTo;}
			set{_dockToRestoreTo=value;}
		}

		#endregion
	}
}
