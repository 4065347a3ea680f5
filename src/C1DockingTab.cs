using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Threading;
using C1.Win.Command;
using C1.Win.Command.Localization;
using C1.Win.Command.Docking.Drawing;
using C1.Win.SuperTooltip;
using System.Security;
using System.Reflection;
using C1.Win.Themes.Shared;

#if EXPDOC
using C1.Win.Command.Docking;
#endif

#pragma warning disable 1591
#pragma warning disable 1573
#pragma warning disable 0672

namespace C1.Win.Command
{
    /// <summary>
    /// Represents a tab control that provides overlaying pages accessible via tabs.
    /// </summary>
	[ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1DockingTab), "C1DockingTab.png")]
	[C1Description("C1DockingTab", "Represents a tab control that provides overlaying pages accessible via tabs.")]
	[Designer("C1.Win.Command.Design.C1DockingTabDesigner")]
	[DesignerCategory("Form")]
	public partial class C1DockingTab : Control, ISupportInitialize, IC1StyledControl, IDockingHost, IDockingTabHost,
		IDockingTab, ITabScrollButtons, IFontOwner, IDockingTabStyleSource, ISupportSuperTooltip, IC1ThemeControl, IDockingTabResizable
    {
		#region Fields

		static readonly GuardedTimer s_timer = new GuardedTimer() { Interval = 500 };
		static C1DockingTab s_timerOwner;
		static int s_timerIndex = -1;
		static readonly Hashtable s_tabsSplitterTable = new Hashtable();
		static readonly int s_maxImage = 16;
		const int c_emptyTabSpacing = 1000;

		private StringAlignment? _tabTextAlignment;
		private C1DockingTabPages _pages;
		private int _selectedIndex = -1;
		private int _initActive = -1;
		private int _splitterWidth = 3;
		private bool _initializing;
		private bool _slideParenting;
		private bool _disposing;
		private Rectangle _deadSpace = Rectangle.Empty;
		private int _updatingLayout;
		private ImageList _imageList;
		private int _tabHeight;
		private bool _vert;
		private bool _canMoveTabs;
		private bool _hotTrack;
		private int _hotPageIdx = -1;
		private bool _rightToLeftLayout;
		private Point _padding = new Point(6, 3);
		private int _maxImage;
		private TabAlignment _alignment;
		private Rectangle _frameRect = Rectangle.Empty;
		private Rectangle _tabsArea = Rectangle.Empty;
		private Rectangle _leftArrowRect = Rectangle.Empty;
		private Rectangle _rightArrowRect = Rectangle.Empty;
		private Rectangle _closeRect = Rectangle.Empty;
		private Rectangle _listRect = Rectangle.Empty;
		private int _indent = 5;
		private TabSizeModeEnum _sizeMode;
		private bool _multiLine;
		private int _maxRowCount;
		private readonly int _scrollW = SystemInformation.VerticalScrollBarWidth;
		private bool _scrollActive;
		private int _rowCount = 1;
		private Size _itemSize = Size.Empty;
		private int _firstVisible;
		private int _lastVisible;
		private int _visiblePageCount;
		private bool _lastNotFit;
		private bool _hotLeftArrow;
		private bool _hotRightArrow;
		private bool _hotClose;
		private bool _hotList;
		private bool _initAutoHiding;
		private ButtonLookFlags _tabLook;
		private ButtonLayoutEnum _tabLayout;
		private bool _dragAll;
		private bool _dragPage;
		private bool _floating;
		private bool _docking;
		private C1CommandDock _masterDock;
		private bool _locked = true;
		private bool _dockVert;
		private AutoHidePanel _slide;
		private int _slideSize = 200;
		private Rectangle _oldBounds = Rectangle.Empty;
		private Rectangle _activeSlideButton = Rectangle.Empty;
		private int _activeSlideButtonIdx = -1;
		private Point _startDragPoint = Point.Empty;
		private StringAlignment _alignTabs;
		private C1DockingTab _creator;
		private readonly UIStrings _uistrings = new UIStrings();
		private DockTabMenu _tabPageList;
		private bool _showSingleTab = true;
		private bool _canCloseTabs;
		private bool _showCaption;
		private bool _showTabList;
		private bool _showTabs = true;
		private bool _canAutoHide;
		private bool _tabsCanFocus = true;
		private bool _dummy;
		private bool _acceptsCtrlTab = true;
		private bool _tabAreaBorder;
		private int _tabsSpacing = c_emptyTabSpacing;
		private int _tabAreaSpacing = 2;
		private bool _selectedTabBold;
		private Font _boldfont;
		private BorderStyle _borderStyle = BorderStyle.FixedSingle;
		private VisualStyleDescriptor _styleDescriptor;
		private TabShape _tabShape;
		private AnchorStyles _direction;
		private TabTextDirectionEnum _textDirection;
		private Color _backColor = Color.Empty;
		private Color _tabAreaBackColor = Color.Empty;
		private bool _sliding;
		private bool _restoredXml;
		private ArrayList _closedPages;
		private Keys _dockPreventModifierKey;
		private bool _invisibleOnTabPageClose;
		private bool _invisibleOnTabPageCloseUpdating;
		private bool _tabsShowFocusCues;
		private Point _lastMousePosition = Point.Empty;
		private TabPageRenderer _themeRenderer;
		private DockingTabStyle _style;
		private bool _elementPressed;
		private C1DockingTabPage _hotPage;
		private bool _mouseWasDown;
		private bool _mouseIsDown;
		private bool? _canDrag;
		private int _oldIndex = -1;
		private bool _tabPageMoving;
		private bool _isScrollLeft;
		private AdaptiveTimer _scrollTimer;
		private bool _isAutoHidden;
		private CloseBoxPositionEnum _closeBox;
		private C1CommandDock CommandDockHost;
		private static bool DockingActive;
		private bool _suspendLayoutParent;
		private ContextMenuStrip _tabEditCtxMenu;
		private ToolStripTextBox _tabEditTextBox;
		private C1DockingTabPage _renamingTab;
		private bool _suspendSelectedIndexChanged;
		private bool _boundsUpdating;
		private object _lastSelectedTab;
		private float _scaleFactor = -1f;
		private readonly List<TabRow> _rows = new List<TabRow>();
		private bool _showToolTips;
		private C1SuperTooltipBase _superTooltip;
		private MethodInfo _shouldSerializeFont;
		private const string _fontPath = "C1Command\\C1DockingTab\\Font";
		private bool _useThemes;
		private ThemeSettings _themeProxy;
		private bool _savedShowFocusCues;
		private Font _themedFont;

		#endregion

		#region Construction and initialization

		static C1DockingTab()
		{
			s_timer.Tick += new EventHandler(OnTimerTick);
		}

		public C1DockingTab()
		{
			LicenseValidator.Validate(typeof(C1DockingTab), this);
			InitializeControl();
		}

		internal C1DockingTab(bool internalUse)
		{
			InitializeControl();
		}

		private void InitializeControl()
		{
			_initializing = true;
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ContainerControl, true);
			base.TabStop = false;
			_pages = new C1DockingTabPages(this);
			_slide = new AutoHidePanel(this);
			_slide.SizeChanged += new EventHandler(OnSlideResized);
			_tabPageList = new DockTabMenu(this);
			_boldfont = new Font(Font, FontStyle.Bold);
			_themeRenderer = new TabPageRenderer(this);
			((IC1StyledControl)this).RecreateStyleDescriptor();
			InitializeUIStrings();
			_initializing = false;
			Animate = true;
			_style = new DockingTabStyle(this);
			KeepClosedPages = true;
			_pages.PageAddedEvent += new TabPageEventHandler(OnTabPageAdded);
			_pages.PageRemovedEvent += new PageRemovedHandler(OnTabPageRemoved);
		}

		private void InitializeUIStrings()
		{
			_uistrings.AddInOrder(UIStringsEnum.DockingTabCloseTooltip, Strings.DockingTabCloseTooltip, Strings.DockingTabCloseTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabPinTooltip, Strings.DockingTabPinTooltip, Strings.DockingTabPinTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabScrollNextTooltip, Strings.DockingTabScrollNextTooltip, Strings.DockingTabScrollNextTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabScrollPrevTooltip, Strings.DockingTabScrollPrevTooltip, Strings.DockingTabScrollPrevTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabListTooltip, Strings.DockingTabListTooltip, Strings.DockingTabListTooltipHlp);
		}

		void ISupportInitialize.BeginInit()
		{
			_initializing = true;
			_updatingLayout++;
		}

		void ISupportInitialize.EndInit()
		{
			_initializing = false;
			_updatingLayout--;
			ApplyInitialLayout();
			if (_initActive < 0)
				_initActive = 0;
			SetSelectedIndexInternal(_initActive, true, false, false, false);
			_initActive = -1;
			if (_scrollActive)
				ScrollToSelectedTab();
			AutoHiding = _initAutoHiding;
		}

		#endregion

		#region Internal members

		bool IDockingHost.DockLocked
		{
			get { return IsDocking; }
		}

		C1CommandDock IDockingHost.DockHostOwner
		{
			get { return MasterDock; }
		}

		internal static SplitterOverlay CurrentSplitterState
		{
			get
			{
				int threadId = Thread.CurrentThread.ManagedThreadId;
				if (s_tabsSplitterTable.ContainsKey(threadId))
					return (SplitterOverlay)s_tabsSplitterTable[threadId];
				SplitterOverlay splitter = new SplitterOverlay();
				s_tabsSplitterTable.Add(threadId, splitter);
				return splitter;
			}
		}

		#endregion

        #region Public members

		#region Publicly Exposed Events

		/// <summary>Occurs when the page header of DockingTab is clicked.</summary>
		[C1Description("C1DockingTab.TabClick", "Occurs when the page header of DockingTab is clicked.")]
		public event EventHandler TabClick;

		/// <summary>Event fires when the AutoHiding property is about to change. Allows to cancel the change.</summary>
		[C1Description("C1DockingTab.AutoHidingChanging", "Event fires when the AutoHiding property is about to change. Allows to cancel the change.")]
		public event CancelEventHandler AutoHidingChanging;

        internal event EventHandler TabsRefreshed;

		/// <summary>Fired when a new C1DockingTab is automatically created in response to user actions (e.g. tearing off a tab and dropping it elsewhere).</summary>
		[C1Description("C1DockingTab.AutoCreatedDockingTab", "Fired when a new C1DockingTab is automatically created in response to user actions (e.g. tearing off a tab and dropping it elsewhere).")]
		public event AutoCreatedDockingTabHandler AutoCreatedDockingTab;

		/// <summary>Occurs when the Alignment property is changed.</summary>
		[C1Description("C1DockingTab.AlignmentChanged", "Occurs when the Alignment property is changed.")]
		public event EventHandler AlignmentChanged;
		/// <summary>Occurs when the AutoHiding property is changed.</summary>
		[C1Description("C1DockingTab.AutoHidingChanged", "Occurs when the AutoHiding property is changed.")]
		public event EventHandler AutoHidingChanged;
		/// <summary>Occurs when the CanAutoHide property is changed.</summary>
		[C1Description("C1DockingTab.CanAutoHideChanged", "Occurs when the CanAutoHide property is changed.")]
		public event EventHandler CanAutoHideChanged;
		/// <summary>Occurs when the CanCloseTabs property is changed.</summary>
		[C1Description("C1DockingTab.CanCloseTabsChanged", "Occurs when the CanCloseTabs property is changed.")]
		public event EventHandler CanCloseTabsChanged;
		/// <summary>Occurs when the ShowTabs property is changed.</summary>
		[C1Category("Property Changed")]
		[C1Description("C1DockingTab.ShowTabsChanged", "Occurs when the ShowTabs property is changed.")]
		public event EventHandler ShowTabsChanged;
		/// <summary>Occurs when the ShowTabList property is changed.</summary>
		[C1Description("C1DockingTab.ShowTablistChanged", "Occurs when the ShowTabList property is changed.")]
		public event EventHandler ShowTablistChanged;
		/// <summary>Occurs when the CanMoveTabs property is changed.</summary>
		[C1Description("C1DockingTab.CanMoveTabsChanged", "Occurs when the CanMoveTabs property is changed.")]
		public event EventHandler CanMoveTabsChanged;
		/// <summary>Allows to override the standard drawing of the tabs with custom drawing.</summary>
		[C1Description("C1DockingTab.DrawTab", "Allows to override the standard drawing of the tabs with custom drawing.")]
		public event DrawTabEventHandler DrawTab;
		/// <summary>Occurs when the HotTrack property is changed.</summary>
		[C1Description("C1DockingTab.HotTrackChanged", "Occurs when the HotTrack property is changed.")]
		public event EventHandler HotTrackChanged;
		/// <summary>Occurs when the Indent property is changed.</summary>
		[C1Description("C1DockingTab.IndentChanged", "Occurs when the Indent property is changed.")]
		public event EventHandler IndentChanged;
		/// <summary>Occurs when the ItemSize property is changed.</summary>
		[C1Description("C1DockingTab.ItemSizeChanged", "Occurs when the ItemSize property is changed.")]
		public event EventHandler ItemSizeChanged;
		/// <summary>Allows to arbitrarily change the size of the tabs.</summary>
		[C1Description("C1DockingTab.MeasureTab", "Allows to arbitrarily change the size of the tabs.")]
		public event MeasureTabEventHandler MeasureTab;
		/// <summary>Occurs when the MultiLine property is changed.</summary>
		[C1Description("C1DockingTab.MultiLineChanged", "Occurs when the MultiLine property is changed.")]
		public event EventHandler MultiLineChanged;
		/// <summary>Occurs when the Padding property is changed.</summary>
		[C1Description("C1DockingTab.PaddingChanged", "Occurs when the Padding property is changed.")]
		public event EventHandler PaddingChanged;
		/// <summary>Event fired when the index of the currently selected page is about to change. Allows to cancel the change. </summary>
		[C1Description("C1DockingTab.SelectedIndexChanging", "Event fired when the index of the currently selected page is about to change. Allows to cancel the change.")]
		public event SelectedIndexChangingEventHandler SelectedIndexChanging;
		/// <summary>Occurs when the SelectedIndex property is changed.</summary>
		[C1Description("C1DockingTab.SelectedIndexChanged", "Occurs when the SelectedIndex property is changed.")]
		public event EventHandler SelectedIndexChanged;
		/// <summary>Event fired when the SelectedTab is changed.</summary>
		[C1Description("C1DockingTab.SelectedTabChanged", "Event fired when the SelectedTab is changed.")]
		public event EventHandler SelectedTabChanged;
		/// <summary>Occurs when the ShowSingleTab property is changed.</summary>
		[C1Description("C1DockingTab.ShowSingleTabChanged", "Occurs when the ShowSingleTab property is changed.")]
		public event EventHandler ShowSingleTabChanged;
		/// <summary>Occurs when the ShowCaption property is changed.</summary>
		[C1Description("C1DockingTab.ShowCaptionChanged", "Occurs when the ShowCaption property is changed.")]
		public event EventHandler ShowCaptionChanged;
		/// <summary>Occurs when the TabLook property is changed.</summary>
		[C1Description("C1DockingTab.TabLookChanged", "Occurs when the TabLook property is changed.")]
		public event EventHandler TabLookChanged;
		/// <summary>Occurs when the TabLayout property is changed.</summary>
		[C1Description("C1DockingTab.TabLayoutChanged", "Occurs when the TabLayout property is changed.")]
		public event EventHandler TabLayoutChanged;
		/// <summary>Event fired when the currently selected page is about to be closed by the user. Allows to cancel closing the page.</summary>
		[C1Description("C1DockingTab.TabPageClosing", "Event fired when the currently selected page is about to be closed by the user. Allows to cancel closing the page.")]
		public event TabPageCancelEventHandler TabPageClosing;
		/// <summary>Event fired after a page has been closed.</summary>
		[C1Description("C1DockingTab.TabPageClosed", "Event fired after a page has been closed.")]
		public event TabPageEventHandler TabPageClosed;
		/// <summary>Occurs when the TabSizeMode property is changed.</summary>
		[C1Description("C1DockingTab.TabSizeModeChanged", "Occurs when the TabSizeMode property is changed.")]
		public event EventHandler TabSizeModeChanged;
		/// <summary>Occurs when the AlignTabs property is changed.</summary>
		[C1Description("C1DockingTab.AlignTabsChanged", "Occurs when the AlignTabs property is changed.")]
		public event EventHandler AlignTabsChanged;
		/// <summary>Occurs when the TabStyle property is changed.</summary>
		[C1Description("C1DockingTab.TabStyleChanged", "Occurs when the TabStyle property is changed.")]
		public event EventHandler TabStyleChanged;
		/// <summary>Occurs when the Floating property is changed.</summary>
		[C1Description("C1DockingTab.FloatingChanged", "Occurs when the Floating property is changed.")]
		public event EventHandler FloatingChanged;
		/// <summary>Occurs when the RightToLeftLayout property is changed.</summary>
		[C1Description("C1DockingTab.RightToLeftLayoutChanged", "Occurs when the RightToLeftLayout property is changed.")]
		public event EventHandler RightToLeftLayoutChanged;
		/// <summary>Occurs when the tab is moved by the user</summary>
		[C1Category("Behavior")]
		[C1Description("C1DockingTab.TabPageMoved", "Occurs when the tab is moved by the user")]
		public event TabPageMovedEventHandler TabPageMoved;

		#endregion

		#region Public Static Properties

		static readonly List<Control> s_layoutExclude = new List<Control>();

		/// <summary>
		/// Gets a collection of controls that are excluded from performing a layout.
		/// The collection contains Controls that are placed on C1DockingTabPages.
		/// It can be used when these controls are not resized properly. 
		/// To exclude a Control from performing a layout you need to add the Control to this collection
		/// before your it is placed on the C1DockingTabPage.
		/// </summary>
		public static List<Control> LayoutExclude
		{
			get { return s_layoutExclude; }
		}

		#endregion // Public properties

		#region Public Properties

		/// <summary>
		/// Gets or sets a value that specifies the alignment of a text shown on the tab.
		/// </summary>
		[System.ComponentModel.Localizable(true)]
		[C1Category("Appearance")]
		[C1Description("C1DockingTab.TabTextAlignment", "Gets or sets a value that specifies the alignment of a text shown on the tab.")]
		public StringAlignment TabTextAlignment
        {
			get { return _tabTextAlignment ?? StringAlignment.Near; }
			set
			{
				if (_tabTextAlignment == value)
					return;

				_tabTextAlignment = value;
				RefreshLayout(false, false);
			}
		}

		internal bool ShouldSerializeTabTextAlignment()
		{
			return _tabTextAlignment.HasValue;
		}

		internal void ResetTabTextAlignment()
		{
			if (_tabTextAlignment.HasValue)
			{
				_tabTextAlignment = null;
				RefreshLayout(false, false);
			}
		}
        
        /// <summary> 
        /// Gets or sets a value indicating if tabs should display focus rectangles.
        /// </summary>
        [C1Description("C1DockingTab.TabsShowFocusCues", "Gets or sets a value indicating whether tabs should display focus rectangles.")]
        [C1Category("Appearance")]
        [DefaultValue(false)]
        public bool TabsShowFocusCues
        {
            get
            {
                return _tabsShowFocusCues;
            }
            set
            {
                if (_tabsShowFocusCues == value)
                    return;
                _tabsShowFocusCues = value;
                Invalidate(_tabsArea);
            }
        }

		/// <summary>
		/// Gets or sets position of close box.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1DockingTab.CloseBox", "Gets or sets position of close box.")]
		[DefaultValue(CloseBoxPositionEnum.Default)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public CloseBoxPositionEnum CloseBox
		{
			get { return _closeBox; }
			set
			{
				if (_closeBox != value)
				{
					_closeBox = value;
					_pages.SetPagesPinned(_canCloseTabs && ((CloseBox == CloseBoxPositionEnum.Default) || (!_locked)));
					PerformLayout();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets modifier key which, if pressed, will prevent the floating control from docking when it is moved around at runtime.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DockingTab.DockPreventModifierKey", "Gets or sets modifier key which, if pressed, will prevent the floating control from docking when it is moved around at runtime.")]
		[DefaultValue(Keys.None)]
		[TypeConverter(typeof(ModifierKeysConverter))]
		public Keys DockPreventModifierKey
		{
			get { return _dockPreventModifierKey; }
			set
			{
				if ((value & ~(Keys.Shift | Keys.Control | Keys.Alt)) != 0)
					throw new ArgumentException(Strings.OnlyModifierKeysAllowed);
				_dockPreventModifierKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the mode used to draw window outline while moving the window.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DockingTab.OutlineMode", "Gets or sets the mode used to draw window outline while moving the window.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public static OutlineModeEnum OutlineMode
		{
			get { return FloatingDockForm.OutlineMode; }
			set { FloatingDockForm.OutlineMode = value; }
		}

		/// <summary>
		/// This property does not apply for this control.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(false)]
		public new bool TabStop
		{
			get { return false; }
			set { }
		}

		/// <summary>
		/// Gets the collection of tab pages in this control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DockingTab.TabPages", "Gets the collection of tab pages in this control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1DockingTabPages TabPages
		{
			get { return _pages; }
		}

        /// <summary>
        /// Gets or sets the currently selected page.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1DockingTab.SelectedTab", "Gets or sets the currently selected page.")]
		[Browsable(false)]
		public C1DockingTabPage SelectedTab
		{
			get { return (_selectedIndex < 0 || _selectedIndex >= _pages.Count) ? null : _pages[_selectedIndex]; }
			set { SelectedIndex = _pages.IndexOf(value); }
		}

	    /// <summary>
		/// Gets or sets the index of the currently selected page.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DockingTab.SelectedIndex", "Gets or sets the index of the currently selected page.")]
		public int SelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				if (_selectedIndex != value)
					SetSelectedIndexInternal(value, false, true, true, false);
			}
		}

		protected void ResetSelectedIndex()
		{
			SelectedIndex = 0;
		}

		protected bool ShouldSerializeSelectedIndex()
		{
			return SelectedIndex > 0;
		}

		/// <summary>
		/// Gets or sets the image list used to provide images to show on the control's tabs.
		/// </summary>
		[C1Description("C1DockingTab.ImageList", "Gets or sets the image list used to provide images to show on the control`s tabs.")]
		[C1Category("Appearance")]
		[DefaultValue(null)]
		public ImageList ImageList
		{
			get { return _imageList; }
			set
			{
				if (_imageList == value)
					return;
				EventHandler handler = new EventHandler(ClearImageList);
				if (_imageList != null)
					_imageList.Disposed -= handler;
				_imageList = value;
				if (_imageList != null)
					_imageList.Disposed += handler;
				RefreshLayout(false, false);
			}
		}

		/// <summary>
		/// Gets or sets the look of the tabs (whether to show text, image or both).
		/// </summary>
		[C1Category("Appearance")]
		[DefaultValue(ButtonLookFlags.Default)]
		[C1Description("C1DockingTab.TabLook", "Gets or sets the look of the tabs (whether to show text, image or both).")]
		public ButtonLookFlags TabLook
		{
			get { return _tabLook; }
			set
			{
				if (_tabLook != value)
				{
					_tabLook = value;
					OnTabLookChanged(EventArgs.Empty);
					RefreshLayout(false, false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the layout of text and images on the tabs.
		/// </summary>
		[C1Category("Appearance")]
		[DefaultValue(ButtonLayoutEnum.TextOnRight)]
		[C1Description("C1DockingTab.TabLayout", "Gets or sets the layout of text and images on the tabs.")]
		public ButtonLayoutEnum TabLayout
		{
			get { return _tabLayout; }
			set
			{
				if (_tabLayout != value)
				{
					_tabLayout = value;
					OnTabLayoutChanged(EventArgs.Empty);
					RefreshLayout(false, false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the amount of space around images and text shown on the tabs.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1DockingTab.Padding", "Gets or sets the amount of space around images and text shown on the tabs.")]
		public new Point Padding
		{
			get { return _padding; }
			set
			{
				if (_padding != value)
				{
					_padding = value;
					OnPaddingChanged(EventArgs.Empty);
					RefreshLayout(false, false);
				}
			}
		}

		protected bool ShouldSerializePadding()
		{
			return _padding.X != 6 || _padding.Y != 3;
		}

		protected void ResetPadding()
		{
			_padding = new Point(6, 3);
			OnPaddingChanged(EventArgs.Empty);
			RefreshLayout(false, false);
		}

		/// <summary>
		/// Gets or sets the area of the control (top, bottom, left or right) where the tabs are aligned.
		/// </summary>
		[C1Description("C1DockingTab.Alignment", "Gets or sets the area of the control (top, bottom, left or right) where the tabs are aligned.")]
		[C1Category("Appearance")]
		[DefaultValue(TabAlignment.Top)]
		public TabAlignment Alignment
		{
			get { return _alignment; }
			set
			{
				if (_alignment != value)
				{
					_alignment = value;
					_vert = _alignment == TabAlignment.Left || _alignment == TabAlignment.Right;
					OnAlignmentChanged(EventArgs.Empty);
					RefreshLayout(false, false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the way in which the tabs are sized.
		/// </summary>
		[C1Description("C1DockingTab.TabSizeMode", "Gets or sets the way in which the tabs are sized.")]
		[C1Category("Appearance")]
		[DefaultValue(TabSizeModeEnum.Default)]
		public TabSizeModeEnum TabSizeMode
		{
			get { return _sizeMode; }
			set
			{
				if (_sizeMode != value)
				{
					_sizeMode = value;
					_firstVisible = 0;
					OnTabSizeModeChanged(EventArgs.Empty);
					RefreshLayout(false, false);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the end user can rearrange tabs by dragging them around at runtime.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DockingTab.CanMoveTabs", "Gets or sets a value indicating whether the end user can rearrange tabs by dragging them around at runtime.")]
		[DefaultValue(false)]
		public bool CanMoveTabs
		{
			get { return _canMoveTabs; }
			set
			{
				if (_canMoveTabs != value)
				{
					_canMoveTabs = value;
					OnCanMoveTabsChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the end user can rename tabs by double clicking on the tab's text.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DockingTab.CanRenameTabs", "Gets or sets a value indicating whether the end user can rename tabs by double clicking on the tab's text.")]
		[DefaultValue(false)]
		public bool CanRenameTabs { get; set; }
		#endregion
        #endregion        
    }
}
