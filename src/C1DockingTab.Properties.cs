using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using C1.Win.Command.Localization;
using C1.Win.Command.Docking.Drawing;
using C1.Win.SuperTooltip;
using C1.Win.Themes.Shared;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents a tab control that provides overlaying pages accessible via tabs.
	/// </summary>
	public partial class C1DockingTab : Control, ISupportInitialize, IC1StyledControl, IDockingHost, IDockingTabHost, IDockingTab, ITabScrollButtons, IFontOwner, IDockingTabStyleSource, ISupportSuperTooltip, IC1ThemeControl, IDockingTabResizable
	{
		#region HotTrack
		/// <summary>
		/// Gets or sets a value indicating whether the control's tabs change in appearance when the mouse passes over them.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1DockingTab.HotTrack")]
		[C1Category("Behavior")]
		public bool HotTrack
		{
			get { return _hotTrack; }
			set 
			{ 
				if (_hotTrack != value)
				{
					_hotTrack = value;
					OnHotTrackChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region AlignTabs
		/// <summary>
		/// Gets or sets the value indicating how tabs are aligned along the side of the page content area.
		/// </summary>
		[DefaultValue(StringAlignment.Near)]
		[C1Description("C1DockingTab.AlignTabs")]
		[C1Category("Appearance")]
		public StringAlignment AlignTabs
		{
			get { return _alignTabs; }
			set 
			{ 
				if (_alignTabs != value)
				{
					_alignTabs = value;
					OnAlignTabsChanged(EventArgs.Empty);
					RefreshLayout(false, false);
				}
			}
		}
		#endregion

		#region Animate
		/// <summary>
		/// Gets or sets a value indicating whether to use animation when showing or hiding the control.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1DockingTab.Animate")]
		[C1Category("Behavior")]
		public bool Animate { get; set; }

		private bool CanAnimate
		{
			get
			{
				// A form with Opacity below 1 never animates, whatever Animate says; with no form,
				// Animate alone decides.
				var form = FindForm();
				if (form != null && form.Opacity < 1)
					return false;

				return Animate;
			}
		}
		#endregion

		#region MultiLine
		/// <summary>
		/// Gets or sets a value indicating whether more than one row of tabs can be displayed.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1DockingTab.MultiLine")]
		[C1Category("Appearance")]
		public bool MultiLine
		{
			get { return _multiLine; }
			set 
			{
				if (_multiLine != value)
				{
					_multiLine = value;
					OnMultiLineChanged(EventArgs.Empty);
					// The first visible tab index is reset because the scroll position no longer
					// matches the new row layout.
					_firstVisible = 0;
					RefreshLayout(false, false);
				}
			}
		}
		internal bool IsMultiRow
		{
			// MaxRowCount 1 forces a single row even when MultiLine is set; any other value,
			// including the default 0, keeps multiple rows.
			get { return MultiLine && (MaxRowCount != 1); }
		}
		#endregion

		#region MaxRowCount
		/// <summary>
		/// The maximum number of tab rows for multi-line docking tab control.
		/// </summary>
		[DefaultValue(0)]
		[C1Description("C1DockingTab.MaxTabRows")]
		[C1Category("Appearance")]
		public int MaxRowCount
		{
			get { return _maxRowCount; }
			set
			{
				if (_maxRowCount != value)
				{
					_maxRowCount = value;
					_firstVisible = 0;
					RefreshLayout(false, false);
				}
			}
		}
		#endregion

		#region Text
		/// <summary>
		/// Gets the text of the currently selected tab (runtime-only).
		/// </summary>
		[Browsable(false)]
		[C1Category("Appearance")]
		[C1Description("C1DockingTab.Text")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string Text
		{
			get
			{
				return base.Text;
			}
			// Assignments are ignored; the text always comes from the base control.
			set
			{
			}
		}
		#endregion

		#region TabCount
		/// <summary>
		/// Gets the number of pages in the control.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1DockingTab.TabCount", "Gets the number of pages in the control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int TabCount
		{
			get
			{
				return _pages.Count;
			}
		}
		#endregion	

		#region RowCount
		/// <summary>
		/// Gets the number of tab rows (runtime-only).
		/// </summary>
		[Browsable(false)]
		[C1Description("C1DockingTab.RowCount")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int RowCount
		{
			get { return _rowCount; }
		}
		#endregion

		#region Indent
		/// <summary>
		/// Gets or sets the indentation of the first tab from the side of the control.
		/// </summary>
		[DefaultValue(5)]
		[C1Description("C1DockingTab.Indent")]
		[C1Category("Appearance")]
		public int Indent
		{
			get { return _indent; }
			set 
			{ 
				if (_indent != value)
				{
					// Allowed range is 0..Width/4 inclusive; for example, a width of 300 allows
					// 0..75. Other values throw, but assigning the current value never throws.
					if (value >= 0 && value <= base.Width / 4)
					{
						_indent = value;
						OnIndentChanged(EventArgs.Empty);
						RefreshLayout(false, false);
					}
					else
						throw new ArgumentOutOfRangeException("value");
				}
			}
		}
		#endregion

		#region ItemSize
		/// <summary>
		/// Gets or sets the size of the tabs (if empty, the size is calculated automatically based on content).
		/// </summary>
		[C1Description("C1DockingTab.ItemSize")]
		[C1Category("Appearance")]
		public Size ItemSize 
		{
			get { return _itemSize; }
			set 
			{
				// Bounds are not checked while initializing, so a size larger than the current
				// control is accepted then. After that each side must lie in 0..control size; for
				// example, a 300x200 control allows widths 0..300 and heights 0..200. An empty
				// size means automatic sizing and is not serialized.
				if (!_initializing)
				{
					if (value.Height < 0 || value.Width < 0 || value.Height > base.Height || value.Width > base.Width)
						throw new ArgumentOutOfRangeException("value");
				}					

				if (_itemSize.Height != value.Height || _itemSize.Width != value.Width)
				{
					_itemSize = value;
					OnItemSizeChanged(EventArgs.Empty);
					RefreshLayout(false, false);
				}
			}
		}
		/// <summary>
		/// This method indicates to a serializer whether the ItemSize property should be persisted.
		/// </summary>
		/// <returns>true if the ItemSize property should be persisted; otherwise, false.</returns>
		protected bool ShouldSerializeItemSize()
		{
			return !_itemSize.IsEmpty;
		}
		/// <summary>
		/// Resets the ItemSize property to the default value.
		/// </summary>
		protected void ResetItemSize()
		{
			_itemSize = Size.Empty;
			OnItemSizeChanged(EventArgs.Empty);
			RefreshLayout(false, false);
		}
		#endregion

		#region ScrollActive
		/// <summary>
		/// Gets the value indicating whether tabs scrolling arrows are currently shown (runtime-only).
		/// </summary>
		[Browsable(false)]
		[C1Description("C1DockingTab.ScrollActive")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ScrollActive
		{
			get { return _scrollActive; }
		}
		#endregion

		#region AutoHiding
		/// <summary>
		/// Gets or sets the value indicating whether the pages of the tab control are in auto-hiding mode.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1DockingTab.AutoHiding")]
		[C1Category("Behavior")]
		public bool AutoHiding
		{
			get { return !_locked; }
			set
			{
				// During initialization the value is only stored in _initAutoHiding for later.
				// Since AutoHiding is !_locked, value == _locked means the requested state differs
				// from the current one. The toggle happens only while docking with at least one
				// page and CanAutoHide set; otherwise the assignment is silently ignored.
				if (_initializing)
					_initAutoHiding = value;
				else if (value == _locked && _docking && TabCount > 0 && _canAutoHide)
					ToggleAutoHide();
			}
		}

		internal bool ParentAllowsFloat
		{
			// False when there is no parent or the parent is not a C1CommandDock.
			get { return Parent != null && Parent is C1CommandDock && ((C1CommandDock)Parent).AllowFloat; }
		}
		#endregion

		#region ShowSingleTab
		/// <summary>
		/// Gets or sets a value indicating whether a tab will be shown when there is only one page in the control.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1DockingTab.ShowSingleTab")]
		[C1Category("Behavior")]
		public bool ShowSingleTab
		{
			get { return _showSingleTab; }
			set 
			{
				if (_showSingleTab != value)
				{
					_showSingleTab = value;
					Refresh();
					OnShowSingleTabChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region CanCloseTabs
		/// <summary>
		/// Gets or sets a value indicating whether individual tab pages can be closed by the end user. If CanCloseTabs is true, a close icon appears either in the caption area (if ShowCaption is true), or in the tabs area otherwise.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1DockingTab.CanCloseTabs")]
		[C1Category("Behavior")]
		public bool CanCloseTabs
		{
			get { return _canCloseTabs; }
			set
			{
				if (_canCloseTabs != value)
				{
					_canCloseTabs = value;
					// Pages are pinned only when tabs can close and either the close box is at its
					// default position or the pages are auto-hiding.
					_pages.SetPagesPinned(_canCloseTabs && (CloseBox == CloseBoxPositionEnum.Default || !_locked));
					RefreshLayout(false, false);

					OnCanCloseTabsChanged(EventArgs.Empty);
				}
			}
		}			
		#endregion

		#region KeepClosedPages
		/// <summary>
		/// Gets or sets a value indicating whether a tab page closed by the end user should be kept in an internal array (used when a previously saved tabs layout is restored). The default is true.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1DockingTab.KeepClosedPages")]
		[C1Category("Behavior")]
		public bool KeepClosedPages { get; set; }
		#endregion

		#region ShowCaption
		/// <summary>
		/// Gets or sets a value indicating whether caption is shown on the pages.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1DockingTab.ShowCaption")]
		[C1Category("Behavior")]
		public bool ShowCaption
		{
			get { return _showCaption; }
			set 
			{
				if (_showCaption != value)
				{
					_showCaption = value;
					_pages.SetCaptionsVisible(_showCaption);
					RefreshLayout(false, false);

					// ShowCaption event
					OnShowCaptionChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region CanAutoHide
		/// <summary>
		/// Gets or sets a value indicating whether the pages can auto-hide (if both CanAutoHide and ShowCaption are true, a pin icon appears in the caption area).
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1DockingTab.CanAutoHide")]
		[C1Category("Behavior")]
		public bool CanAutoHide
		{
			get { return _canAutoHide; }
			set
			{
				if (_canAutoHide != value)
				{
					// When auto-hiding is turned off while pages are auto-hidden, a sliding page
					// that is showing is closed first, and layout is refreshed before the flag
					// changes.
					if (!_locked && !value)
					{
						if (_slide.IsShowing)
							ClearSelection(false, true);
						RefreshLayout();
					}
					_canAutoHide = value;

					// Pin buttons show AutoHide when locked and Hidden when auto-hiding, but only
					// if docking; in every other case they are removed.
					if (_canAutoHide && _docking)
						_pages.SetPageDockMode(_locked ? C1DockingTabPage.PinButtonStyle.AutoHide : C1DockingTabPage.PinButtonStyle.Hidden);
					else
						_pages.SetPageDockMode(C1DockingTabPage.PinButtonStyle.None);

					RefreshLayout(false, false);

					OnCanAutoHideChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region SplitterWidth
		/// <summary>
		/// Gets or sets the width of automatic splitters drawn between pages of the control when page docking is enabled.
		/// </summary>
		[DefaultValue(3)]
		[C1Description("C1DockingTab.SplitterWidth")]
		[C1Category("Appearance")]
		public int SplitterWidth
		{
			get { return _splitterWidth; }
			set 
			{ 
				if (_splitterWidth != value)
				{
					// Allowed range is 1..Width/4 exclusive; for example, a width of 300 allows
					// 1..74. Out-of-range values are ignored silently rather than throwing.
					if (value > 0 && value < base.Width / 4)
					{
						_splitterWidth = value;
						RefreshLayout(false, false);
					}
				}
			}
		}
		#endregion

		#region TextDirection
		/// <summary>
		/// Gets or sets the direction of the text drawn on the tabs.
		/// </summary>
		[DefaultValue(TabTextDirectionEnum.Default)]
		[C1Description("C1DockingTab.TextDirection")]
		[C1Category("Appearance")]
		public TabTextDirectionEnum TextDirection 
		{
			get { return _textDirection; }
			set 
			{ 
				if (_textDirection != value)
				{
					_textDirection = value;
					RefreshLayout(false, false);
				}
			}
		}
		#endregion

		#region Dock
		/// <summary>
		/// Gets or sets the docking of the control in the parent container. Can be specified only for controls not parented in a C1CommandDock.
		/// </summary>
		[DefaultValue(DockStyle.None)]
		[C1Description("C1DockingTab.Dock")]
		public new DockStyle Dock
		{
			get { return base.Dock; }
			set
			{
				if (Dock != value)
				{
					// While docking, the only Dock value allowed is None; anything else throws.
					if (_docking && value != DockStyle.None)
						throw new ArgumentException(Strings.DockingTabDock);
					base.Dock = value;
				}
			}
		}
		#endregion

		#region BorderStyle
		/// <summary>
		/// Indicates the border style for the DockingTab.
		/// </summary>
		[DefaultValue(BorderStyle.FixedSingle)]
		[C1Description("C1DockingTab.BorderStyle")]
		[C1Category("Appearance")]
		public BorderStyle BorderStyle
		{
			get { return _borderStyle; }
			set 
			{ 
				if (_borderStyle != value)
				{
					_borderStyle = value;
					RefreshLayout(false, false);
				}
			}
		}
		#endregion

		#region TabShape
		/// <summary>
		/// Indicates the tab shape.
		/// </summary>
		[DefaultValue((TabShape.Rectangle))]
		[C1Description("C1DockingTab.TabShape")]
		[C1Category("Appearance")]
		[RefreshProperties(RefreshProperties.All)]
		public TabShape TabShape
		{
			get { return _tabShape; }
			set 
			{
				if (_tabShape != value)
				{
					_tabShape = value;
					// A rounded shape with a zero tab radius would look no different from a
					// rectangle, so a radius of 4 is applied when none is set.
					if (_tabShape == Command.TabShape.Rounded && _style.Corners.Tab == 0)
						_style.Corners.Tab = 4;
					RefreshLayout(false, false);
				}
			}
		}

		internal bool ShouldSerializeTabShape()
		{
			// The default shape depends on the tab corner radius: with a nonzero radius Rounded is
			// the default, otherwise Rectangle. ResetTabShape follows the same rule.
			if (_style.Corners.Tab != 0)
				return _tabShape != Command.TabShape.Rounded;
			return _tabShape != Command.TabShape.Rectangle;
		}

		internal void ResetTabShape()
		{
			if (_style.Corners.Tab != 0)
			{
				if (_tabShape != Command.TabShape.Rounded)
				{
					_tabShape = Command.TabShape.Rounded;
					RefreshLayout(false, false);
				}
			}
			else if (_tabShape != Command.TabShape.Rectangle)
			{
				_tabShape = Command.TabShape.Rectangle;
				RefreshLayout(false, false);
			}
		}
		#endregion

		#region TabsCanFocus
		/// <summary>
		/// Gets or sets a value indicating whether tabs can receive focus on mouse click.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1DockingTab.TabsCanFocus")]
		[C1Category("Behavior")]
		public bool TabsCanFocus
		{
			get { return _tabsCanFocus; }
			set 
			{ 
				if (_tabsCanFocus != value)
				{
					_tabsCanFocus = value;
					// If the control holds focus when tabs stop accepting it, focus moves to the
					// selected tab.
					if (!_tabsCanFocus && Focused)
						FocusSelectedTab(true);
				}
			}
		}
		#endregion

		#region AcceptsCtrlTab
		/// <summary>
		/// Gets or sets a value indicating whether the control handles Ctrl-Tab and Ctrl-Shift-Tab keys.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1DockingTab.AcceptsCtrlTab", "Gets or sets a value indicating whether the control handles Ctrl-Tab and Ctrl-Shift-Tab keys.")]
		[C1Category("Behavior")]
		public bool AcceptsCtrlTab
		{
			get { return _acceptsCtrlTab; }
			set 
			{
				_acceptsCtrlTab = value;
			}
		}
		#endregion

		#region CreatorDockingTab
		/// <summary>
		/// Gets the C1DockingTab which automatically created this instance in response to user actions.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1DockingTab.CreatorDockingTab", "Gets the C1DockingTab which automatically created this instance in response to user actions.")]
		public C1DockingTab CreatorDockingTab
		{
			get { return _creator; }
		}
		#endregion

		#region BackColor
		/// <summary>
		/// Gets or sets the background color of the control.
		/// </summary>
		public override Color BackColor
		{
			get
			{
				// Precedence is an explicit color, then the style descriptor's default, then the
				// base color. Assigning Color.Empty resets to the default rather than storing
				// Empty.
				if (!_backColor.IsEmpty)
					return _backColor;
				if (_styleDescriptor != null)
					return _styleDescriptor.DefaultBackColor;
				return base.BackColor;
			}
			set
			{
				if (value.IsEmpty)
				{
					ResetBackColor();
				}
				else if (_backColor != value)
				{
					_backColor = value;
					base.BackColor = value;
					OnBackColorChanged(EventArgs.Empty);
				}
			}
		}

		internal Color GetDefaultBackColor()
		{
			if (_styleDescriptor != null)
				return _styleDescriptor.DefaultBackColor;
			return Control.DefaultBackColor;
		}
		
		/// <summary>
		/// Resets the BackColor property to its default value.
		/// </summary>
		public override void ResetBackColor()
		{
			// Only an explicitly set color is cleared; when none is set, this is a no-op.
			if (!_backColor.IsEmpty)
			{
				_backColor = Color.Empty;
				base.ResetBackColor();
			}
		}

		/// <summary>
		/// This method indicates to a serializer whether the BackColor property should be persisted.
		/// </summary>
		/// <returns>true if the BackColor property should be persisted; otherwise, false.</returns>
		protected bool ShouldSerializeBackColor()
		{
			return !_backColor.IsEmpty;
		}
		#endregion

		#region TabAreaBackColor
		/// <summary>
		/// Gets or sets the background color for the tab area.
		/// </summary>
		[C1Description("C1DockingTab.TabAreaBackColor")]
		[C1Category("Appearance")]
		public Color TabAreaBackColor
		{
			get 
			{
				if (!_tabAreaBackColor.IsEmpty)
					return _tabAreaBackColor;
				return BackColor;
			}			
			set
			{
				// The comparison is against the effective color, so assigning the current
				// BackColor while unset leaves the area tracking BackColor. Changes raise
				// BackColorChanged because there is no separate event.
				if (value != TabAreaBackColor)
				{
					_tabAreaBackColor = value;
					OnBackColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Resets the TabAreaBackColor property to its default value.
		/// </summary>
		public void ResetTabAreaBackColor()
		{
			_tabAreaBackColor = Color.Empty;
			OnBackColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// This method indicates to a serializer whether the TabAreaBackColor property should be persisted.
		/// </summary>
		/// <returns>true if the TabAreaBackColor property should be persisted; otherwise, false.</returns>
		protected internal bool ShouldSerializeTabAreaBackColor()
		{
			return !_tabAreaBackColor.IsEmpty;
		}
		#endregion

		#region Floating
		/// <summary>
		/// Gets the value indicating whether the C1DockingTab is currently floating (runtime-only).
		/// </summary>
		[Browsable(false)]
		[C1Description("C1DockingTab.Floating")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Floating
		{
			get { return _floating; }
		}
		#endregion

		#region UIStrings
		/// <summary>
		/// Gets the array of user interface strings.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1DockingTab.UIStrings")]
		[Localizable(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIStrings UIStrings
		{
			get { return _uistrings; }
		}

		/// <summary>
		/// This method indicates to a serializer whether the UIStrings property should be persisted.
		/// </summary>
		/// <returns>true if the UIStrings property should be persisted; otherwise, false.</returns>
		protected bool ShouldSerializeUIStrings()
		{
			return _uistrings.ShouldSerialize();
		}

		/// <summary>
		/// Resets the UIStrings property to the default value.
		/// </summary>
		protected void ResetUIStrings()
		{
			_uistrings.Reset();
		}
		#endregion

		#region TabAreaBorder
		/// <summary>
		/// Gets or sets the value indicating whether to draw border around the tab area.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Appearance")]
		[C1Description("C1DockingTab.TabAreaBorder")]
		public bool TabAreaBorder
		{
			get { return _tabAreaBorder; }
			set 
			{ 
				if (_tabAreaBorder != value)
				{
					_tabAreaBorder = value;
					RefreshLayout(false, false);
				}
			}
		}
		#endregion

		#region TabsSpacing
		/// <summary>
		/// Gets or sets the distance between tabs (may be negative to overlap tabs).
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1DockingTab.TabsSpacing")]
		public int TabsSpacing
		{
			get
			{
				// c_emptyTabSpacing marks "use the theme default", which is the theme's tab
				// overlap for the current tab height. Assigning a value equal to that default
				// stores the marker, so the spacing keeps following the theme and is not
				// serialized.
				return _tabsSpacing != c_emptyTabSpacing ? _tabsSpacing : DefaultTabsSpacing;
			}
			set
			{
				if (_tabsSpacing != value)
				{
					_tabsSpacing = value == DefaultTabsSpacing ? c_emptyTabSpacing : value;
					RefreshLayout(false, false);
				}
			}
		}

		private bool ShouldSerializeTabsSpacing()
		{
			return _tabsSpacing != c_emptyTabSpacing;
		}

		/// <summary>
		/// Resets the TabsSpacing property to its default value.
		/// </summary>
		private void ResetTabsSpacing()
		{
			_tabsSpacing = c_emptyTabSpacing;
			RefreshLayout(false, false);
		}

		private int DefaultTabsSpacing { get { return (int)_themeRenderer.GetOverlapTab(_tabHeight); } }
		#endregion

		private void SetLastMousePosition(Point position)
		{
			_lastMousePosition = position;
		}

		internal bool CanRenameSelectedTab
		{
			// Image-only tabs cannot be renamed.
			get { return CanRenameTabs && SelectedTab != null && SelectedTab.Enabled && TabLook != ButtonLookFlags.Image; }
		}

		internal bool IsInMasterDock
		{
			get { return MasterDock != null && ((DockingMasterHost)MasterDock).DockedControls.Contains(this); }
			set
			{
				if (MasterDock != null)
				{
					// Adding and removing are guarded by Contains, so the list never holds this
					// tab twice. Nothing happens when there is no master dock.
					bool contained = ((DockingMasterHost)MasterDock).DockedControls.Contains(this);
					if (value && !contained)
						((DockingMasterHost)MasterDock).DockedControls.Add(this);
					else if (!value && contained)
						((DockingMasterHost)MasterDock).DockedControls.Remove(this);
				}
			}
		}

		internal C1CommandDock ParentDock
		{
			get { return CommandDockHost; }
			set { CommandDockHost = value; }
		}

		private bool IsMouseOverTab
		{
			get
			{
				// SelectedTab must not be null. The text area always counts; the whole tab counts
				// only when the tab has no text.
				if (SelectedTab.TextRect.Contains(_lastMousePosition))
					return true;
				return string.IsNullOrEmpty(SelectedTab.Text) && SelectedTab.TabBounds.Contains(_lastMousePosition);
			}
		}

		#region TabAreaSpacing
		/// <summary>
		/// Gets or sets the spacing between the edge of the tab area and the tabs.
		/// </summary>
		[DefaultValue(2)]
		[C1Category("Appearance")]
		[C1Description("C1DockingTab.TabAreaSpacing", "Gets or sets the spacing between the edge of the tab area and the tabs.")]
		public int TabAreaSpacing
		{
			get { return _tabAreaSpacing; }
			set
			{
				if (_tabAreaSpacing != value)
				{
					_tabAreaSpacing = value;
					RefreshLayout(false, false);
				}
			}
		}
		#endregion

		#region SelectedTabBold
		/// <summary>
		/// Gets or sets the value indicating whether to draw selected tab text with bold font.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Appearance")]
		[C1Description("C1DockingTab.SelectedTabBold")]
		public bool SelectedTabBold
		{
			get { return _selectedTabBold; }
			set 
			{
				if (_selectedTabBold != value)
				{
					_selectedTabBold = value;
					RefreshLayout(false, false);
				}
			}
		}
		#endregion

		#region ShowTabList
		/// <summary>
		/// Gets or sets the value indicating whether to show a button with dropdown list of all tabs (ignored in multiline mode).
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("C1DockingTab.ShowTabList")]
		public bool ShowTabList
		{
			get { return _showTabList; }
			set
			{
				if (_showTabList == value)
					return;
				_showTabList = value;
				// Pages are locked whenever the tab list button is shown.
				_pages.SetPagesLocked(_showTabList);
				RefreshLayout(false, false);

				OnShowTabListChanged(EventArgs.Empty);
			}
		}
		#endregion

		#region ShowTabs
		/// <summary>
		/// Gets or sets whether tabs area is displayed.
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Appearance")]
		[C1Description("C1DockingTab.ShowTabs", " Gets or sets whether tabs area is displayed.")]
		public bool ShowTabs
		{
			get { return _showTabs; }
			set
			{
				if (_showTabs == value)
					return;
				_showTabs = value;
				RefreshLayout(false, false);
				OnShowTabsChanged(EventArgs.Empty);
			}
		}
		#endregion

		#region RightToLeftLayout
		/// <summary>
		/// Gets or sets a value indicating whether right-to-left mirror placement is turned on.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("C1DockingTab.RightToLeftLayout", "Gets or sets a value indicating whether right-to-left mirror placement is turned on.")]
		public bool RightToLeftLayout
		{
			get { return _rightToLeftLayout; }
			set
			{
				if (_rightToLeftLayout == value) return;
				_rightToLeftLayout = value;
				RefreshLayout(false, true);
				OnRightToLeftLayoutChanged(EventArgs.Empty);
			}
		}
		#endregion

		#region MinimumSize
		/// <summary>
		/// Gets or sets the size, in pixels, that is specified as the default minimum size for a control.
		/// </summary>
		public override Size MinimumSize
		{
			// While auto-hiding, the stored limits are ignored and the defaults are returned. The
			// stored values are kept and apply again once the tab is locked.
			get { return _locked ? base.MinimumSize : DefaultMinimumSize; }
			set { base.MinimumSize = value; }
		}
		#endregion

		#region MaximumSize
		/// <summary>
		/// Gets or sets the size, in pixels, that is specified as the default maximum size for a control.
		/// </summary>
		public override Size MaximumSize
		{
			get { return _locked ? base.MaximumSize : DefaultMaximumSize; }
			set { base.MaximumSize = value; }
		}
		#endregion

		internal static bool GlobalSuppressFlag
		{
			// Static, so the flag applies to all instances at once.
			get { return DockingActive; }
			set { DockingActive = value; }
		}

		internal bool IsSlideParenting
		{
			get { return _slideParenting; }
		}

		internal bool InDesignMode
		{
			get { return DesignMode; }
		}

		internal bool IsInitializing
		{
			get { return _initializing; }
		}

		internal bool IsDisposing
		{
			get { return _disposing; }
		}

		internal AutoHidePanel SlidePanel
		{
			get { return _slide; }
		}

		internal Font BoldFont
		{
			get { return _boldfont; }
		}

		internal bool DragAll
		{
			get { return _dragAll; }
			set { _dragAll = value; }
		}

		internal Rectangle ActiveSlideButtonBounds
		{
			get { return _activeSlideButton; }
		}

		internal Rectangle TabsAreaBounds
		{
			get { return _tabsArea; }
		}

		internal bool IsDocking
		{
			get { return _docking; }
		}

		internal bool IsHorizontal
		{
			get { return !_vert; }
		}

		internal int SlideSize
		{
			get { return _slideSize; }
			set { _slideSize = value; }
		}

		internal DockingTabPageBase ThemeRenderer
		{
			get { return _themeRenderer; }
		}

		internal bool IsLocked
		{
			get { return _locked; }
		}

		internal bool DummyFlag
		{
			get { return _dummy; }
			set { _dummy = value; }
		}

		internal C1CommandDock MasterDock
		{
			get { return _masterDock; }
			set { _masterDock = value; }
		}

		internal bool RestoredFromXml
		{
			get { return _restoredXml; }
			set
			{
				_restoredXml = value;
				// Leaving the restored state clears the Pending flag on every page.
				if (!value)
					ClearRestoredPageFlags();
			}
		}

		private void ClearRestoredPageFlags()
		{
			foreach (C1DockingTabPage page in _pages)
				page.Pending = false;
		}

		internal C1DockingTab RootCreatorDockingTab
		{
			get
			{
				C1DockingTab root = this;
				// Follows the creator chain up to the tab that has no creator; the chain must not
				// loop.
				while (root.CreatorDockingTab != null)
					root = root.CreatorDockingTab;
				return root;
			}
		}

		internal DockTabMenu TabPageList
		{
			get { return _tabPageList; }
		}

		internal bool IsRightToLeftLayout
		{
			get { return RightToLeft == RightToLeft.Yes && RightToLeftLayout; }
		}

		internal ButtonLayoutEnum EffectiveTabLayout // because buttons do not mirror - this returns the arrangement of text and image as it should be drawn for this concrete rtl/ltr setting and specified layout
		{
			get
			{
				if (TabLayout == ButtonLayoutEnum.TextOnLeft && IsRightToLeftLayout) return ButtonLayoutEnum.TextOnRight;
				if (TabLayout == ButtonLayoutEnum.TextOnRight && IsRightToLeftLayout) return ButtonLayoutEnum.TextOnLeft;
				return TabLayout;
			}
		}

		internal bool IsPageHot(C1DockingTabPage tabPage)
		{
			// A value of -1 in either index means no page. Locked tabs use the hover index, while
			// auto-hiding tabs use the active slide button.
			return (_locked && ((_hotPageIdx >= 0) && (tabPage == TabPages[_hotPageIdx])))
				|| ((!_locked && (_activeSlideButtonIdx >= 0) && (TabPages[_activeSlideButtonIdx] == tabPage)));
		}

		internal bool IsPagePressed(C1DockingTabPage tabPage)
		{
			return this.IsPageHot(tabPage)
				&& _elementPressed;
		}

		internal bool MouseIsDown
		{
			get { return _mouseIsDown; }
		}

		internal void UpdatePageHotTrack(System.Drawing.Point p)
		{
			for (int i = 0; i < _pages.Count; i++)
				if (_pages[i].CanShowCloseBox)
					_pages[i].CloseTabOver = !p.IsEmpty && _pages[i].CloseTabRect.Contains(p);
				else
					_pages[i].CloseTabOver = false;
		}

		private void ActivateHotPage()
		{
			for (int i = 0; i < _pages.Count; i++)
				if (_pages[i].CloseTabOver)
				{
					_pages[i].ClickCloseButton();
					// The click is consumed by the close button, so the pending mouse-down is
					// dropped.
					_mouseWasDown = false;
					break; // only one at a time - due to mouse position
				}
		}

		internal void CloseClosablePages()
		{
			// Close normally removes the page from _pages, so the next page moves into slot i and
			// i must not advance. The index only advances when the page is still at i, for example
			// when closing was cancelled. Without that check the loop would repeat forever on a
			// page that refuses to close. Pending pages are kept whenever this tab is part of the
			// saved layout.
			for (int i = 0; i < _pages.Count; )
			{
				if (_pages[i].Pending && IsLayoutIncluded(this))
				{
					i++;
					continue;
				}

				C1DockingTabPage tabPage = _pages[i];
				Close(tabPage);
				if (_pages.IndexOf(tabPage) == i) // the tab page has not been closed
					i++;
			}
		}

		/// <summary>
		/// Raises the <see cref="AutoHidingChanging" /> event.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs" /> that contains the event data.</param>
		protected virtual void OnAutoHidingChanging(CancelEventArgs e)
		{
			if (AutoHidingChanging != null)
				AutoHidingChanging(this, e);
		}

		#region overrides
		/// <summary>
		/// Must be implemented by a class to provide information about this control instance to accessibility client applications.
		/// </summary>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new DockingTabAccessibleObject(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The static timer owner must not keep referring to a disposed instance.
				if (s_timerOwner == this)
					s_timerOwner = null;

				// Set before teardown so IsDisposing reports true to any code that runs while the
				// members below are released.
				_disposing = true;

				if (_pages != null)
				{
					_pages.PageAddedEvent -= new TabPageEventHandler(OnTabPageAdded);
					_pages.PageRemovedEvent -= new PageRemovedHandler(OnTabPageRemoved);
				}

				if (_closedPages != null)
					_closedPages.Clear();

				if (_imageList != null)
					_imageList.Disposed -= new System.EventHandler(this.ClearImageList);

				if (_tabPageList != null)
				{
					_tabPageList.CloseMenu();
					_tabPageList.Dispose();
					_tabPageList = null;
				}

				if (_slide != null)
				{
					_slide.SizeChanged -= new EventHandler(this.OnSlideResized);
					_slide.Dispose();
					_slide = null;
				}

				if (_styleDescriptor != null)
					_styleDescriptor.Dispose();
				// Cleared so BackColor and GetDefaultBackColor fall back to the base defaults
				// after disposal.
				_styleDescriptor = null;

				DisposeScrollTimer();
				_tabEditTextBox?.Dispose();
				_tabEditCtxMenu?.Dispose();
				if (TabDrawer != null)
					TabDrawer.Dispose();
			}

			base.Dispose(disposing);
		}

		internal bool IsVisibleState
		{
			get
			{
				// Reads the control's own visible state through the non-public Control.GetState,
				// which reflection can fail to find; in that case the public Visible value is used
				// instead.
				System.Reflection.MethodInfo minfo = typeof(System.Windows.Forms.Control).GetMethod("GetState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				if (minfo == null)
					return Visible;
				return (bool)minfo.Invoke(this, new object[] { 2 });
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.VisibleChanged" /> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected override void OnVisibleChanged(System.EventArgs e)
		{
			// When shown, only the selected page is made visible before base handlers run. Hiding
			// clears _invisibleOnTabPageClose, except while a tab page close is updating it.
			bool actual = IsVisibleState;
			if (actual)
				ShowOnlyPage(SelectedTab);
			if (!actual && !_invisibleOnTabPageCloseUpdating)
				_invisibleOnTabPageClose = false;
			
			base.OnVisibleChanged(e);
		}

		#region some needed overrides
		/// <summary>
		/// Gets the default size of the control.
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				return new Size(300, 200);
			}
		}
		/// <summary>
		/// Gets the height and width, in pixels, of the tab's display area.
		/// </summary>
		public override System.Drawing.Rectangle DisplayRectangle
		{
			get
			{
				// The frame is shrunk by the outer corner radius on every side, then the theme
				// adjusts it. Example: a 300x200 frame with Outer 4 gives 292x192 before the theme
				// adjustment. While auto-hiding there is no content area and Rectangle.Empty is
				// returned.
				Rectangle rect = _frameRect;
				int ol = DockingStyle.Corners.Outer;
				if (ol > 0)
				{
					int olin = -ol;
					rect.Inflate(olin, olin);
				}
				if (_locked)
					rect = _themeRenderer.AdjustContentArea(this, rect);
				else
					rect = Rectangle.Empty;
				return rect;
			}
		}

		/// <summary>
		/// Performs layout recalculation and redrawing of control.
		/// </summary>
		public override void Refresh()
		{
			// Recalculates the layout, not just the painting.
			RefreshLayout(true, false);
		}
		#endregion
		#endregion

		#region private methods
		/// <summary>
		/// Moves index to a visible page and returns false with -1 when no page is visible.
		/// Results: index itself if that page is visible; else index+1 if visible; else the last
		/// visible page before index; else the first visible page after it. Example with visibility
		/// [yes, no, no, yes] and index 1: the result is 0.
		/// </summary>
		private bool FindLastVisiblePage(ref int index)
		{
			int actSel = -1;
			for (int i = 0; i < _pages.Count; i++)
			{
				if (_pages[i].TabVisible)
					actSel = i;

				if ((actSel >= index) || (actSel > -1 && i > index))
					break;
			}
			index = actSel;
			return (actSel != -1);
		}
		#endregion
	}
}
