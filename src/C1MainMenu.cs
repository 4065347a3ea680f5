namespace C1.Win.Command
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using System.ComponentModel;
  using System.ComponentModel.Design;

  using C1.Win.Command.Localization;
  using C1.Win.Themes.Shared;

  /// <summary>
  /// Creates main menu of a form.
  /// </summary>
  [Designer("C1.Win.Command.Design.C1MainMenuDesigner")]
  [ToolboxItem(true)]
  [ToolboxBitmap(typeof(C1MainMenu),"C1MainMenu.png")]
  [C1Description("C1MainMenu", "Creates main menu of a form.")]
  [DesignerCategory("Form")]
  public class C1MainMenu : Control, IBarInternal, IC1CommandBar, IC1StyledControl, C1.Win.SuperTooltip.ISupportSuperTooltip, IC1ThemeControl, IThemeHost
  {
    #region Class Fields

    // owner or holder:
    private C1CommandHolder             _commandHolder = null;
    // visible and more links:
    private C1VisibleLinks              _visibleLinks = null;
    // command links:
    private C1CommandLinks              _commandLinks = null;
    // style descriptor:
    private VisualStyleDescriptor       _styleDescriptor = null;
    // addin:
    private MainMenuAddIn               _barAddIn = null;
    // owner form:
    private Control                     _form = null;
    // foreground highlight color:
    private Color                       _foreHiColor = Color.Empty;
    // background highlight color:
    private Color                       _backHiColor = Color.Empty;
    // own font
    private bool                        _ownFont = false;
    // merges filter
    private bool                        _canMerge = true;
    // MDI merge class
    private MdiSysMenuManager           _mdi;
    // image bar under image
    private bool                        _backImageInImageBar;
    // do not show first separators:
    private bool                        _hideFirstDelimiter;
    // show tooltip flag
    private Nullable<bool>              _showToolTips = null;
    // filter access keys flag
    private bool                        _filterAccessKeys = true;

    // super tooltip:
    private C1.Win.SuperTooltip.C1SuperTooltipBase _superTooltip = null;

    private bool	  				_closeMoreOnItemClick=true;

    #region Events

    private EventHandler                _wrapChangedEvent = null;
    private EventHandler                _showToolTipsChangedEvent = null;
    private EventHandler                _canMergeChangedEvent = null;
    private EventHandler                _backHiColorChangedEvent = null;
    private EventHandler                _foreHiColorChangedEvent = null;

    // A command in the collection has been invoked.
    private CommandLinkEventHandler     _currentLinkChangedEvent = null;
    // Measure link event:
    private MeasureLinkEventHandler     _measureLinkEvent = null;
    // Draw link event:
    private DrawLinkEventHandler        _drawLinkEvent = null;
    // Draw bar event:
    private DrawBarEventHandler         _drawBarEvent = null;
    // Layout link event:
    private LayoutLinkEventHandler      _layoutLinkEvent = null;

    #endregion

    #region Themes
    private bool                        _useThemes; // false
    private ThemeSettings               _themeProxy;
    private Font                       	_themedFont;
    private Padding                     _itemsPadding = Padding.Empty;
    #endregion

    #endregion

    #region Class Constructor, destructor.
    /// <summary>
    /// Initializes a new instance of the C1MainMenu class.
    /// </summary>
    public C1MainMenu()
    {
      LicenseValidator.Validate(typeof(C1MainMenu), this);
      Init();
    }

	/// <summary>
	/// Runs Init without the license check. The parameter only distinguishes the signature and is
	/// never read.
	/// </summary>
	internal C1MainMenu(bool dummy)
	{
		Init();
	}

    /// <summary>
    /// Initialize the C1MainMenu object and set initial values.
    /// </summary>
    private void Init()
    {
      DoubleBuffered = true;
      _barAddIn = new MainMenuAddIn(this);
      _visibleLinks = new C1VisibleLinks(this);
      // _commandLinks must exist before the style descriptor is created, because
      // RecreateStyleDescriptor calls SetAllUsed on it.
      _commandLinks = new C1CommandLinks(this);
      ((IC1StyledControl)this).RecreateStyleDescriptor();
      SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      // Dock and TabStop are written through base because this class's own setters ignore every
      // value.
      base.Dock = DockStyle.Top;
      base.TabStop = false;
    }

    /// <summary>
    /// Clean up any resources that are being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (_styleDescriptor != null)
          _styleDescriptor.Dispose();
        _styleDescriptor = null;
      }

      // Unhooks the form's Resize and Layout handlers so the form no longer calls into this menu.
      DetachFormEvents();

      // If this menu is part of the current command stack, all open popups are closed before the
      // control goes away.
      if (C1CommandStack.CurrentStack.Contains(this))
        BarAddIn.PopDownAll(false);

      base.Dispose (disposing);
    }

    private void AttachFormEvents()
    {
      // Precondition: _form is not null. Every caller checks this first.
      _form.Resize += new EventHandler(OnFormResize);
      _form.Layout += new LayoutEventHandler(OnFormLayout);
    }

    private void DetachFormEvents()
    {
      // This always clears _form, so callers must assign the new form after calling it, never
      // before. Removal with new delegate instances works because delegates compare equal by
      // target and method.
      if (null != _form)
      {
        _form.Resize -= new EventHandler(OnFormResize);
        _form.Layout -= new LayoutEventHandler(OnFormLayout);
      }

      _form = null;
    }
    #endregion

    #region Accessors
    /// <summary>
    /// Creates a new accessibility object for the control.
    /// </summary>
    protected override AccessibleObject CreateAccessibilityInstance()
    {
      return new MainMenuAccessibleObject(this);
    }

    /// <summary>
    /// Gets or sets if access keys should be filtered.
    /// </summary>
    [Browsable(false)]
    [DefaultValue(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool FilterAccessKeys
	{
		get { return _filterAccessKeys; }
		set { _filterAccessKeys = value; }
	}
    C1VisibleLinks IBarInternal.VisibleLinks
    {
      get { return _visibleLinks; }
    }
    C1VisibleLinks IBarInternal.MoreLinks
    {
      get { return _barAddIn.MoreMenuLinks; }
    }
    void IBarInternal.ClearExtension()
    {
      _barAddIn.ResetMoreMenu();
    }
    Control IC1StyledControl.Control
    {
      get{ return this; }
    }
    bool IC1CommandBar.BarLikeMenu
    {
      get { return false; }
    }
    C1CommandHolder IBarInternal.CommandHolder
    {
      get { return _commandHolder; }
    }

    Font IC1StyledControl.Font
    {
      get { return this.Font; }
    }
    Color IC1StyledControl.ForeColor
    {
      get { return ForeColor; }
    }
    Color IC1StyledControl.BackColor
    {
      get { return BackColor; }
    }
    Color IC1StyledControl.BackHiColor
    {
      get { return BackHiColor; }
    }
    Color IC1StyledControl.ForeHiColor
    {
      get { return ForeHiColor; }
    }

    ISite IBarInternal.Site
    {
		get { return Site; }
    }
    void IBarInternal.Refresh()
    {
      // check holder:
      if ((_commandHolder == null) && (!DesignMode)) return;

      // At run time no layout happens until a holder is assigned; the designer lays out even
      // without one. Any exception from layout or invalidation is swallowed, so this call never
      // throws to its caller.
      try
      {
        _barAddIn.OnLayout();
        Invalidate();
      }
      catch
      {
      }
    }
    void IBarInternal.Invalidate()
    {
      Invalidate();
    }
    void IBarInternal.Invalidate(Rectangle rc)
    {
      Invalidate(rc);
    }
    void IBarInternal.PopUp(IBarInternal from, C1CommandLink link)
    {
      if (null != _barAddIn)
        _barAddIn.OnPopUp(from, link);
    }
    void IBarInternal.PopDown(bool everything)
    {
      if (null != _barAddIn)
        _barAddIn.OnPopDown(everything);
    }
    Form IBarInternal.MasterForm
    {
      get
      {
        // The form is looked up again when none is cached or the cached one was disposed, and the
        // handlers move to whatever is found. Returns null when the cached master is a control
        // that is not a Form.
        if ((_form == null) || (_form.IsDisposed))
        {
          DetachFormEvents();

          _form = this.FindForm();

          if (_form != null)
            AttachFormEvents();
        }
        return _form as Form;
      }
      set
      {
        // Assigning the same form does nothing. Otherwise the handlers are detached first, because
        // DetachFormEvents clears _form.
        if (_form != value)
        {
          DetachFormEvents();

          _form = value;
          if (_form != null)
            AttachFormEvents();
        }
      }
    }
    Control IBarInternal.MasterParent
    {
      // Returns the cached master without the lookup MasterForm performs. It may be a non-Form
      // control found through MiscHelper.MasterParent.
      get { return _form; }
    }
    void IBarInternal.SetHolderAndMasterForm(C1CommandHolder ch, Form masterForm)
    {
      this.CommandHolder = ch;
      ((IBarInternal)this).MasterForm = masterForm;
    }
    Form IBarInternal.MenuForm
    {
      get
      {
        return null;
      }
    }
    IContainerControl IBarInternal.ActivationMaster
    {
      get
      {
        // The search starts at Parent and returns the nearest ancestor implementing
        // IContainerControl, or null when there is none.
        Control c = this.Parent;
        while (null != c)
        {
          if (c is IContainerControl)
            return c as IContainerControl;

          c = c.Parent;
        }
        return null;
      }
    }
    bool IBarInternal.ContainsScreenPoint(Point point)
    {
      return ClientRectangle.Contains(this.PointToClient(point));
    }
    bool IBarInternal.ContainsScreenPoint(Point scrPoint, out Control hitWin)
    {
      bool result;
      Point hitPoint = this.PointToClient(scrPoint);

      result = ClientRectangle.Contains(hitPoint);
      // hitWin stays null when the point is outside the menu or lies on no child. The first child
      // in Controls order that contains the point wins, each tested in its own client coordinates.
      hitWin = null;

      if (result)
      {
        foreach (Control c in Controls)
          if (c.ClientRectangle.Contains(c.PointToClient(scrPoint)))
          {
            hitWin = c;
            break;
          }
      }
      return result;
    }
    VisualStyleDescriptor IC1StyledControl.StyleDescriptor
    {
      get { return _styleDescriptor; }
    }
    void IC1StyledControl.StyleDescriptorChanged()
    {
      Invalidate();
    }
    BarAddIn IBarInternal.BarAddIn
    {
      get
      {
        return _barAddIn;
      }
    }
    IBarInternal IBarInternal.ParentBar
    {
      get
      {
        return null;
      }
    }
    IBarInternal IBarInternal.TopBar
    {
      get
      {
        return this as IBarInternal;
      }
    }
    C1CommandLink IBarInternal.ParentLink
    {
      get
      {
        return null;
      }
    }
    void IBarInternal.QueryCommandsStatus()
    {
      // Null entries in the collection are skipped.
      foreach ( C1CommandLink cl in this.CommandLinks )
        if ( cl != null )
          cl.Command.StateQuery();
    }
    bool IBarInternal.DesignMode
    {
      get
      {
        return DesignMode;
      }
    }
    bool IBarInternal.CustomizeMode
    {
      get { return _barAddIn.CustMode; }
      set
      {
        _barAddIn.CustMode = value;
        // This is Control.Refresh. The explicit IBarInternal.Refresh is reachable only through the
        // interface, so the add-in layout is not rerun here.
        Refresh();
      }
    }
    bool IBarInternal.AllowDragDrop
    {
      // Drag and drop is allowed exactly while customize mode is on.
      get { return _barAddIn.CustMode;  }
    }
    void IBarInternal.OnMeasureLink(object sender, MeasureLinkEventArgs e)
    {
      if ( _measureLinkEvent != null )
        _measureLinkEvent(sender, e );
    }
    void IBarInternal.OnDrawLink(object sender, DrawLinkEventArgs e)
    {
      if ( _drawLinkEvent != null )
        this._drawLinkEvent(sender, e );
    }
    void IBarInternal.OnDrawBar(object sender, DrawBarEventArgs e)
    {
      if ( _drawBarEvent != null )
        _drawBarEvent(sender, e );
    }
    void IBarInternal.OnLayoutLink(object sender, LayoutLinkEventArgs e)
    {
      if ( _layoutLinkEvent != null )
        _layoutLinkEvent(sender, e );
    }
    bool IBarInternal.HideNonRecentLinks
    {
      // Always false for this menu; the setter ignores every value.
      get { return false; }
      set { }
    }
    void IC1StyledControl.RecreateStyleDescriptor()
    {
      ((IBarInternal)this).CommandLinks.SetAllUsed(false);

      // Every link's used flag is cleared before the descriptor is replaced. The old descriptor is
      // disposed, so the menu holds only one at a time.
      if (_styleDescriptor != null)
        _styleDescriptor.Dispose();
      _styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);

      // force override properties
      _styleDescriptor.Reset();
    }
    bool IC1CommandBar.Horizontal
    {
      get { return _barAddIn.Horizontal; }
    }
    bool IC1CommandBar.BarIsParked
    {
      get { return _barAddIn.BarIsParked; }
    }
    int IC1CommandBar.DefaultItemSize
    {
      get
      {
        return _barAddIn.ItemSize;
      }
    }
    CommandBarRenderer IC1CommandBar.Renderer
    {
      get
      {
        // Every read creates a new CommandBarRenderer; nothing is cached.
        return new CommandBarRenderer();
      }
    }
    StringFormat IC1CommandBar.TextFormat
    {
		get { return _barAddIn.TextFormat; }
    }
    StringFormat IC1CommandBar.ShortcutFormat
    {
		get 
		{ 
			// Right-to-left menus use the mirrored shortcut format.
			return (this.RightToLeft == RightToLeft.No) 
				? BarAddIn.s_menuShortcutFormat 
				: BarAddIn.s_menuShortcutFormatR;
		}
	}
	int IC1CommandBar.PaddingH
	{
		get { return _barAddIn.PaddingH; }
	}
	int IC1CommandBar.PaddingV
	{
		get { return _barAddIn.PaddingV; }
	}
    void IBarInternal.OnCurrentLinkChanged(CommandLinkEventArgs e)
    {
      if ( null != _currentLinkChangedEvent )
        _currentLinkChangedEvent(this, e);
    }
    #endregion
    #region Behavior

    /// <summary>
    /// Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over a menu item.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("C1MainMenu.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item.")]
    public bool ShowToolTips
    {
      get
      {
        // Three-state value: an explicit setting wins; otherwise the holder's ShowMenuTooltips is
        // inherited; without a holder the result is false.
        if (_showToolTips != null)
          return _showToolTips == true;

          if (_commandHolder == null)
              return false;

          return _commandHolder.ShowMenuTooltips;
      }
      set
      {
        // The nullable comparison is true while the value is still inherited. Example: the holder
        // shows tooltips and true is assigned; the value becomes explicit, the event is raised,
        // and ShouldSerializeShowToolTips turns true.
        if (_showToolTips != value)
        {
          _showToolTips = value;
          OnShowToolTipsChanged(EventArgs.Empty);
          // hide the tooltip:
          if (!ShowToolTips)
            CancelSuperTooltip();
        }
      }
    }
    internal void ResetShowToolTips()
    {
      // Returns to inheriting from the holder without raising ShowToolTipsChanged.
      _showToolTips = null;
    }
    /// <summary>
    /// Indicates whether the <see cref="ShowToolTips"/> has been changed from its default value.
    /// </summary>
    /// <returns>true if the ShowToolTips property has been changed from its default value; otherwise, false. The default is false.</returns>
    protected bool ShouldSerializeShowToolTips()
    {
      return _showToolTips != null;
    }

    #endregion

    #region SuperTooltip for the C1CommandLinks in this C1MainMenu object:

    /// <summary>
    /// Gets the external instance of the <see cref="C1.Win.SuperTooltip.C1SuperTooltip"/> class used to display tooltips.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("SuperTooltip", "The external instance of C1SuperTooltip class used to display tooltips.")]
    public C1.Win.SuperTooltip.C1SuperTooltipBase SuperTooltip
    {
      get
      {
        C1.Win.SuperTooltip.C1SuperTooltipBase result = this._superTooltip;

        // The menu's own tooltip wins; otherwise the holder's is used, or null without a holder.
        if (result == null)
        {
          if (_commandHolder == null)
            return null;
          result = _commandHolder.SuperTooltip;
        }
        return result;
      }
      set
      {
        if (this._superTooltip != value)
        {
          // Hides any tooltip shown through the current value, which may be the holder's, before
          // the field changes. CancelSuperTooltip resolves through this property, so the order
          // matters.
          CancelSuperTooltip();
          this._superTooltip = value;
        }
      }
    }
    internal void ClearSuperTooltip()
    {
      // Drops the own instance without hiding it; the getter then falls back to the holder's
      // tooltip.
      this._superTooltip = null;
    }
    /// <summary>
    /// Gets a value indicating whether the <see cref="SuperTooltip"/> should be persisted.
    /// </summary>
    /// <returns>true if the <see cref="SuperTooltip"/> property should be persisted; otherwise, false.</returns>
    protected bool ShouldSerializeSuperTooltip()
    {
      return this._superTooltip != null;
    }

    private void CancelSuperTooltip()
    {
      C1.Win.SuperTooltip.C1SuperTooltipBase supTooltip = this.SuperTooltip;
      if (supTooltip != null && supTooltip.Active)
        supTooltip.Hide();
    }

    #endregion

    #region Events wraps

    /// <summary>
    /// Occurs when the value of the <see cref="Wrap"/> property changes.
    /// </summary>
    [C1Description("C1MainMenu.WrapChanged", "Occurs when the value of the Wrap property changes.")]
    public event EventHandler WrapChanged
    {
      add { _wrapChangedEvent += value; }
      remove { _wrapChangedEvent -= value; }
    }

    /// <summary>
    /// Occurs when the value of the <see cref="ShowToolTips"/> property changes.
    /// </summary>
    [C1Description("C1MainMenu.ShowToolTipsChanged", "Occurs when the value of the ShowToolTips property changes.")]
    public event EventHandler ShowToolTipsChanged
    {
      add { _showToolTipsChangedEvent += value; }
      remove { _showToolTipsChangedEvent -= value; }
    }

    /// <summary>
    /// Occurs when the value of the <see cref="CanMerge"/> property changes.
    /// </summary>
    [C1Description("C1MainMenu.CanMergeChanged", "Occurs when the value of the CanMerge property changes.")]
    public event EventHandler CanMergeChanged
    {
      add { _canMergeChangedEvent += value; }
      remove { _canMergeChangedEvent -= value; }
    }

    /// <summary>
    /// Occurs when the value of the <see cref="BackHiColor"/> property changes.
    /// </summary>
    [C1Description("C1MainMenu.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")]
    public event EventHandler BackHiColorChanged
    {
      add { _backHiColorChangedEvent += value; }
      remove { _backHiColorChangedEvent -= value; }
    }

    /// <summary>
    /// Occurs when the value of the <see cref="ForeHiColor"/> property changes.
    /// </summary>
    [C1Description("C1MainMenu.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")]
    public event EventHandler ForeHiColorChanged
    {
      add { _foreHiColorChangedEvent += value; }
      remove { _foreHiColorChangedEvent -= value; }
    }

    /// <summary>
    /// Occurs when the current command link changes.
    /// </summary>
    [C1Description("C1MainMenu.CurrentLinkChanged", "Occurs when the current command link changes.")]
    public event CommandLinkEventHandler CurrentLinkChanged
    {
      add { _currentLinkChangedEvent += value; }
      remove { _currentLinkChangedEvent -= value; }
    }
    #endregion

    #region Owner draw
    /// <summary>
    /// Occurs when it is necessary to measure the owner-drawn link.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("C1MainMenu.MeasureLink", "Occurs when it is necessary to measure the owner-drawn link.")]
    public event MeasureLinkEventHandler MeasureLink
    {
      add { _measureLinkEvent = Delegate.Combine(_measureLinkEvent, value) as MeasureLinkEventHandler; }
      remove { _measureLinkEvent = Delegate.Remove(_measureLinkEvent, value) as MeasureLinkEventHandler; }
    }
    /// <summary>
    /// Occurs when the owner-drawn C1CommandLink should be redrawn.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("C1MainMenu.DrawLink", "Occurs when the owner-drawn C1CommandLink should be redrawn.")]
    public event DrawLinkEventHandler DrawLink
    {
      add { _drawLinkEvent = Delegate.Combine(_drawLinkEvent, value) as DrawLinkEventHandler; }
      remove { _drawLinkEvent = Delegate.Remove(_drawLinkEvent, value) as DrawLinkEventHandler; }
    }
    /// <summary>
    /// Occurs when the owner-drawn menu should be redrawn.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("C1MainMenu.DrawBar", "Occurs when the owner-drawn menu should be redrawn.")]
    public event DrawBarEventHandler DrawBar
    {
      add { _drawBarEvent = Delegate.Combine(_drawBarEvent, value) as DrawBarEventHandler; }
      remove { _drawBarEvent = Delegate.Remove(_drawBarEvent, value) as DrawBarEventHandler; }
    }
    /// <summary>
    /// Occurs when an OwnerDraw command link needs to layout its text, image and control within the link bounds.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("C1MainMenu.LayoutLink", "Occurs when an OwnerDraw command link needs to layout its text, image and control within the link bounds.")]
    public event LayoutLinkEventHandler LayoutLink
    {
      add { _layoutLinkEvent = Delegate.Combine(_layoutLinkEvent, value) as LayoutLinkEventHandler; }
      remove { _layoutLinkEvent = Delegate.Remove(_layoutLinkEvent, value) as LayoutLinkEventHandler; }
    }
    #endregion

    #region Event handling

    private void OnFormLayout(object sender, LayoutEventArgs e)
    {
      Control p = sender as Control;

      // Moving the menu to the last index of the parent's Controls collection makes WinForms dock
      // it first, since docking goes from the highest index down. The menu therefore stays above
      // every other control docked to the top. This is repeated on every form layout because
      // controls added later are appended after it.
      if (p.Controls.Contains(this))
        p.Controls.SetChildIndex(this, p.Controls.Count-1);

      _barAddIn.LayoutValid = true;
      _barAddIn.OnLayout();
    }

    /// <summary>
    /// The MDI manager is repositioned before the add-in lays out again.
    /// </summary>
    private void OnFormResize(object sender, EventArgs e)
    {
      if (_mdi != null)
        _mdi.UpdatePosition();

      _barAddIn.LayoutValid = true;
      _barAddIn.OnLayout();
    }

    #endregion

    #region Protected methods
    /// <summary>
    /// Raises the <see cref="WrapChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data. </param>
    protected virtual void OnWrapChanged(EventArgs e)
    {
      if ( _wrapChangedEvent != null )
        _wrapChangedEvent(this, e);
    }

    /// <summary>
    /// Raises the <see cref="CanMergeChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data. </param>
    protected virtual void OnCanMergeChanged(EventArgs e)
    {
      if ( _canMergeChangedEvent != null )
        _canMergeChangedEvent(this, e);
    }

    /// <summary>
    /// Raises the <see cref="BackHiColorChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data. </param>
    protected virtual void OnBackHiColorChanged(EventArgs e)
    {
      if ( _backHiColorChangedEvent != null )
        _backHiColorChangedEvent(this, e);
    }

    /// <summary>
    /// Raises the <see cref="ForeHiColorChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data. </param>
    protected virtual void OnForeHiColorChanged(EventArgs e)
    {
      if ( _foreHiColorChangedEvent != null )
        _foreHiColorChangedEvent(this, e);
    }

    /// <summary>
    /// Raises the <see cref="Control.ParentChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnParentChanged(EventArgs e)
    {
      // A holder is obtained from the new parent only when none is assigned yet, so an explicitly
      // assigned holder is kept.
      if ((Parent != null) && (CommandHolder == null))
        CommandHolder = BarAddIn.ProvideHolder(Parent);

      DetachFormEvents();
      _form = this.FindForm();

      // When the menu is not on a Form, the master comes from MiscHelper.MasterParent instead.
      if (_form == null)
        _form = MiscHelper.MasterParent(this);

      if (_form != null)
      {
        AttachFormEvents();
        // The style reset and the registration with the holder happen only when a master was
        // found.
        if (_styleDescriptor != null)
          _styleDescriptor.Reset();
        if (_commandHolder != null)
          _commandHolder.SetMainMenu(this);
      }

      base.OnParentChanged (e);
    }
    /// <summary>
    /// Raises the <see cref="Control.Paint" /> event.
    /// </summary>
    /// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data. </param>
    protected override void OnPaint(PaintEventArgs e)
    {
      _barAddIn.OnPaint(e);
      base.OnPaint (e);
    }

    /// <summary>
    /// Raises the <see cref="Control.Resize"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnResize(EventArgs e)
    {
      _barAddIn.LayoutValid = true;
      _barAddIn.OnLayout();
      Invalidate();
      base.OnResize (e);
    }
    /// <summary>
    /// Raises the <see cref="Control.LocationChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnLocationChanged(EventArgs e)
    {
      _barAddIn.OnLayout();
      base.OnLocationChanged (e);
    }
    /// <summary>
    /// Raises the <see cref="Control.SystemColorsChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnSystemColorsChanged(EventArgs e)
    {
      _styleDescriptor.Reset();
      _barAddIn.NotifyStyleChanged();
      base.OnSystemColorsChanged (e);
    }

    /// <summary>
    /// Our additional initialize code.
    /// Make sure we are attached to the form while in the layout code.
    /// </summary>
    protected override void InitLayout()
    {
      // The form is attached before the add-in's own layout initialisation and before the base
      // call.
      DetachFormEvents();
      _form = this.FindForm();
      if (_form == null)
        _form = MiscHelper.MasterParent(this);
      if (_form != null)
        AttachFormEvents();

      _barAddIn.OnInitLayout();

      base.InitLayout();
    }
    /// <summary>
    /// Raises the <see cref="Control.Layout"/> event.
    /// </summary>
    /// <param name="e">A <see cref="LayoutEventArgs"/> that contains the event data.</param>
    protected override void OnLayout(LayoutEventArgs e)
    {
      _barAddIn.LayoutValid = true;
      _barAddIn.OnLayout();
      base.OnLayout(e);
    }
    /// <summary>
    /// Raises the <see cref="Control.MouseEnter" /> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data. </param>
    protected override void OnMouseEnter(EventArgs e)
    {
      // In the designer neither the add-in nor the base handler runs, so mouse events are not
      // raised at design time. The same holds for the other mouse overrides below.
      if (!DesignMode)
      {
        _barAddIn.OnMouseEnter(e);
        base.OnMouseEnter (e);
      }
    }
    /// <summary>
    /// Raises the <see cref="Control.MouseMove" /> event.
    /// </summary>
    /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data. </param>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      if (!DesignMode)
      {
        _barAddIn.OnMouseMove(e);
        base.OnMouseMove (e);
      }
    }
    /// <summary>
    /// Raises the <see cref="Control.MouseHover" /> event.
    /// </summary>
    /// <param name="e">A <see cref="EventArgs"/> that contains the event data. </param>
    protected override void OnMouseHover(EventArgs e)
    {
      if (!DesignMode)
      {
        _barAddIn.OnMouseHover(e);
        base.OnMouseHover (e);
      }
    }
    /// <summary>
    /// Raises the <see cref="Control.MouseDown" /> event.
    /// </summary>
    /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data. </param>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      if (!DesignMode)
      {
        _barAddIn.OnMouseDown(e);
        base.OnMouseDown (e);
      }
    }
    /// <summary>
    /// Raises the <see cref="Control.MouseUp" /> event.
    /// </summary>
    /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data. </param>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      if (!DesignMode)
      {
        _barAddIn.OnMouseUp(e);
        base.OnMouseUp (e);
      }
    }
    /// <summary>
    /// Raises the <see cref="Control.MouseWheel" /> event.
    /// </summary>
    /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data. </param>
    protected override void OnMouseWheel(MouseEventArgs e)
    {
      if (!DesignMode)
      {
        _barAddIn.OnMouseWheel(e);
        base.OnMouseWheel(e);
      }
    }
    /// <summary>
    /// Raises the <see cref="Control.MouseLeave" /> event.
    /// </summary>
    /// <param name="e">A <see cref="EventArgs"/> that contains the event data. </param>
    protected override void OnMouseLeave(EventArgs e)
    {
      if (!DesignMode)
      {
        _barAddIn.OnMouseLeave(e);
        base.OnMouseLeave (e);
      }
    }
    /// <summary>
    /// Raises the <see cref="Control.BackgroundImageChanged" /> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnBackgroundImageChanged(EventArgs e)
    {
      base.OnBackgroundImageChanged(e);
    }
    /// <summary>
    /// Raises the <see cref="Control.BackgroundImageLayoutChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnBackgroundImageLayoutChanged(EventArgs e)
    {
      _styleDescriptor.Reset();
      base.OnBackgroundImageLayoutChanged(e);
    }
    /// <summary>
    /// Raises the <see cref="Control.BackColorChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnBackColorChanged(EventArgs e)
    {
      // The base call runs first. The null check covers colour changes made before a descriptor
      // exists.
      base.OnBackColorChanged(e);
      if (_styleDescriptor != null)
        _styleDescriptor.Reset();
    }
    /// <summary>
    /// Raises the <see cref="Control.ForeColorChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnForeColorChanged(EventArgs e)
    {
      base.OnForeColorChanged(e);
    }

    /// <summary>
    /// Raises the <see cref="ShowToolTipsChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data. </param>
    protected virtual void OnShowToolTipsChanged(EventArgs e)
    {
      if (_showToolTipsChangedEvent != null)
        _showToolTipsChangedEvent(this, e);
    }

    /// <summary>
    /// Raises the <see cref="Control.RightToLeftChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnRightToLeftChanged(EventArgs e)
    {
      _barAddIn.OnLayout();
      Invalidate();
      base.OnRightToLeftChanged(e);
    }
    /// <summary>
    /// Raises the <see cref="Control.PaddingChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnPaddingChanged(EventArgs e)
    {
        base.OnPaddingChanged(e);
		Invalidate();
    }
    internal void RaiseKeyDown(KeyEventArgs e)
    {
      // These call the base Control handlers directly, so KeyDown, KeyUp, KeyPress and
      // PreviewKeyDown subscribers of this menu are raised by other classes through it.
      base.OnKeyDown (e);
    }
    internal void RaiseKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp (e);
    }
    internal void RaiseKeyPress(KeyPressEventArgs e)
    {
      base.OnKeyPress (e);
    }
    internal void RaisePreviewKeyDown(PreviewKeyDownEventArgs e)
    {
      base.OnPreviewKeyDown (e);
    }
    #endregion

    /// <summary>
    /// Gets docking style of the C1MainMenu.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public new DockStyle Dock
    {
	    get
	    {
            // Always reports Top; the setter ignores every value. TabStop and TabIndex below are
            // fixed the same way.
            return DockStyle.Top;
	    }
	    set
      {
      }
    }

    /// <summary>
    /// Gets or sets whether the C1MainMenu participates in TAB key navigation.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(false)]
    public new bool TabStop
    {
	    get
	    {
		    return false;
	    }
	    set
      {
      }
    }

    /// <summary>
    /// Gets or sets the tab order of the C1MainMenu control within its container.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(0)]
    public new int TabIndex
    {
	    get
	    {
		    return 0;
	    }
	    set
      {
      }
    }

    #region Appearance

    /// <summary>
    /// Gets or sets a value indicating whether the C1MainMenu should hide the first delimiter.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("C1MainMenu.HideFirstDelimiter", "Gets or sets a value indicating whether the control should hide the first delimiter.")]
    [DefaultValue(false)]
    public bool HideFirstDelimiter
    {
      get { return _hideFirstDelimiter; }
      set { _hideFirstDelimiter = value; }
    }
    #endregion
    #region Appearance and layout options

    /// <summary>
    /// Gets or sets the background color of the highlighted item.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("C1MainMenu.BackHiColor", "Gets or sets the background color of the highlighted item.")]
    [Browsable(true)]
    public Color BackHiColor
    {
      get
      {
        // Color.Empty means unset. The fallback is the descriptor's default, and then the system
        // highlight colour when no descriptor exists. Assigning Color.Empty returns to this
        // fallback.
        if (!_backHiColor.IsEmpty)
          return _backHiColor;
        else if (this._styleDescriptor != null)
          return this._styleDescriptor.DefaultBackHiColor;
        return SystemColors.Highlight;
      }
      set
      {
        if (_backHiColor != value)
        {
          _backHiColor = value;
          OnBackHiColorChanged(EventArgs.Empty);
          if (_mdi != null)
            _mdi.ApplyStyle();
        }
      }
    }
    /// <summary>
    /// Resets the <see cref="BackHiColor"/> property to its default value.
    /// </summary>
    protected void ResetBackHiColor()
    {
      _backHiColor = Color.Empty;
    }
    /// <summary>
    /// Indicates whether the <see cref="BackHiColor"/> has been changed from its default value.
    /// </summary>
    /// <returns>true if the BackHiColor property has been changed from its default value; otherwise, false. The default is false.</returns>
    protected bool ShouldSerializeBackHiColor()
    {
      return !_backHiColor.IsEmpty;
    }

    /// <summary>
    /// Gets or sets the text color of the highlighted item.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("C1MainMenu.ForeHiColor", "Gets or sets the text color of the highlighted item.")]
    [Browsable(true)]
    public Color ForeHiColor
    {
      get
      {
        if (!_foreHiColor.IsEmpty)
          return _foreHiColor;
        else if (this._styleDescriptor != null)
          return this._styleDescriptor.DefaultForeHiColor;
        return SystemColors.HighlightText;
      }
      set
      {
        if (_foreHiColor != value)
        {
          _foreHiColor = value;
          OnForeHiColorChanged(EventArgs.Empty);
        }
      }
    }
    /// <summary>
    /// Resets the <see cref="ForeHiColor"/> property to its default value.
    /// </summary>
    protected void ResetForeHiColor()
    {
      _foreHiColor = Color.Empty;
    }
    /// <summary>
    /// Indicates whether the <see cref="ForeHiColor"/> has been changed from its default value.
    /// </summary>
    /// <returns>true if the ForeHiColor property has been changed from its default value; otherwise, false. The default is false.</returns>
    protected bool ShouldSerializeForeHiColor()
    {
      return !_foreHiColor.IsEmpty;
    }

    /// <summary>
    /// The C1CommandHolder the C1CommandLink belongs to.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public C1CommandHolder CommandHolder
    {
      get{ return _commandHolder; }
      set
      {
        if (value != _commandHolder)
        {
          // A holder associated with the current one does not replace it.
          if (_commandHolder != null && value != null)
            if (_commandHolder.IsAssociatedWith(value))
              return;

          // The style descriptor is rebuilt whenever the holder really changes.
          _commandHolder = value;

          ((IC1StyledControl)this).RecreateStyleDescriptor();
        }
      }
    }

    internal C1VisibleLinks VisibleLinksInternal { get { return _visibleLinks; } }

    /// <summary>
    /// Gets the collection of commandlinks.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("C1MainMenu.CommandLinks", "Gets the collection of commandlinks.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public C1CommandLinks CommandLinks
    {
      get{ return _commandLinks; }
    }

    /// <summary>
    /// Gets or sets the value indicating whether to show background image in the image bar of dropdown menus.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("C1MainMenu.BackImageInImageBar", "Gets or sets the value indicating whether to show background image in the image bar of dropdown menus.")]
    [DefaultValue(false)]
    public bool BackImageInImageBar
    {
      get { return _backImageInImageBar; }
      set
      {
        _backImageInImageBar = value;
        _styleDescriptor.Reset();
      }
    }
    /// <summary>
    /// Gets or sets the value indicating whether to wrap the menu or show a
    /// "More" button if not all items fit on a single line.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("C1MainMenu.Wrap", "Gets or sets the value indicating whether to wrap the menu or show a \"More...\" button if not all items fit on a single line.")]
    [DefaultValue(true)]
    public bool Wrap
    {
      get { return _barAddIn.WrapLinks; }
      set
      {
        // Assigning the current value does nothing. Layout and invalidation happen before
        // WrapChanged is raised, so handlers see the new arrangement.
        if (_barAddIn.WrapLinks != value)
        {
          _barAddIn.WrapLinks = value;
          _barAddIn.OnLayout();
          Invalidate();
          OnWrapChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the value indicating whether to merge MDI child
    /// menu with MDI parent menu.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("C1MainMenu.CanMerge", "Gets or sets the value indicating whether to merge MDI child menu with MDI parent menu.")]
    [DefaultValue(true)]
    public bool CanMerge
    {
      get { return _canMerge; }
      set
      {
        if (_canMerge != value)
        {
          _canMerge = value;
          OnCanMergeChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the font applied to the C1MainMenu,
    /// menu items and its submenus. The font applied to the C1CommandLink.
    /// If the Font property is null, the ambient value of the property is used.
    /// </summary>
    public override Font Font
    {
      get
      {
        // Without an own font the system menu font is returned, not the ambient font.
        if (_ownFont)
          return base.Font;

        return SystemInformation.MenuFont;
      }
      set
      {
        base.Font = value;
        // Assigning null clears the own-font flag, so the getter returns
        // SystemInformation.MenuFont again.
        _ownFont = value != null;

        // Every link's used flag is cleared and the bar is laid out again for the new font.
        CommandLinks.SetAllUsed(false);
        _barAddIn.OnLayout();
      }
    }

    /// <summary>
    /// Resets the Font property to its default values.
    /// </summary>
    public override void ResetFont()
    {
      base.ResetFont();
      // The flag is cleared after the base reset so that the getter falls back to the menu font.
      _ownFont = false;
    }

    /// <summary>
    /// Returns a value indicating whether the <see cref="Font"/>
    /// has been changed from its default value.
    /// </summary>
    protected bool ShouldSerializeFont()
    {
      return(_ownFont);
    }

    private Color _backColor = Color.Empty;
    /// <summary>
    /// Returns (Gets/Sets) the background color for the C1MainMenu.
    /// </summary>
    public new Color BackColor
    {
      get
      {
        // Same fallback as BackHiColor, ending in the system menu colour. The value is stored both
        // here and in base.BackColor.
        if (!_backColor.IsEmpty)
          return _backColor;
        else if (this._styleDescriptor != null)
          return this._styleDescriptor.DefaultBackColor;
        return SystemColors.Menu;
      }
      set
      {
        // Assigning Color.Empty clears the override, and the getter falls back again.
        _backColor = value;
        base.BackColor = value;

        if (_mdi != null)
          _mdi.SyncToolBarColor();
      }
    }
    /// <summary>
    /// Resets the BackColor property to its default values.
    /// </summary>
    public override void ResetBackColor()
    {
      _backColor = Color.Empty;
      base.ResetBackColor ();
      _styleDescriptor.Reset();
    }
    /// <summary>
    /// Returns a value indicating whether the <see cref="BackColor"/>
    /// has been changed from its default value.
    /// </summary>
    protected bool ShouldSerializeBackColor()
    {
      return (!_backColor.IsEmpty);
    }

    /// <summary>
    /// Gets or sets the value indicating whether the menu that is automatically created when
    /// some items do not fit on the mainmenu closes when an item on that menu is clicked.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("C1MainMenu.CloseMoreOnItemClick", "Gets or sets the value indicating whether the menu that is automatically created when some items do not fit on the mainmenu closes when an item on that menu is clicked.")]
    [DefaultValue(true)]
    public bool CloseMoreOnItemClick
    {
      get {return _closeMoreOnItemClick; }
      set {_closeMoreOnItemClick = value;    }
    }

    #endregion

    /// <summary>
    /// Gets or sets the text for this control.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Bindable(BindableSupport.No)]
    public override string Text
    {
      get { return base.Text; }
      set { base.Text = value; }
    }

    /// <summary>
    /// Occurs when the <see cref="Text"/> property value changes.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public new event EventHandler TextChanged
    {
      add { base.TextChanged += value; }
      remove { base.TextChanged -= value; }
    }

    #region MDI menus merging:
    internal void EnsureMdi()
    {
      // The manager is created at most once and kept for the menu's lifetime.
      if (_mdi == null)
        _mdi = new MdiSysMenuManager(this);
    }
    internal MdiSysMenuManager MdiHelperInternal { get { return _mdi; } }

    internal void UpdateMdi()
    {
      // Repositions only when a manager exists, has a toolbar and is attached.
      if ((_mdi == null) || (!_mdi.HasToolBar) || (!_mdi.IsAttached))
        return;

        _mdi.UpdatePosition();
    }

    /// <summary>
    /// Returns 0 when no MDI manager exists.
    /// </summary>
    internal int MdiWindowCount { get { return _mdi == null ? 0 : _mdi.ToolBarWidth; } }
    #endregion
    #region Theme Handling

    bool IThemeHost.IsThemed
    {
        get { return _useThemes; }
    }
    ThemeSettings IThemeHost.ThemeValues
    {
        get { return _themeProxy; }
    }

    /// <include file='Doc/C1MainMenu.xml' path='doc/member[@name="ThemeChanged"]/*' />
    [EditorBrowsable(EditorBrowsableState.Never)]
	public void ThemeChanged(object theme)
    {
        // A null theme removes the current one. Any other value is wrapped in ThemeSettings and
        // read by key path.
        if (theme == null)
            UnApplyTheme();
        else
        {
            _themeProxy = new ThemeSettings(theme);
            _useThemes = true;
            // A theme font is remembered in _themedFont so it can be told apart from a font chosen
            // by the user. Assigning Font here also sets the own-font flag, so the themed font is
            // serialized like any explicit font.
            if (_themeProxy.HasValue("C1Command\\C1MainMenu\\Font") == true)
                this.Font = _themedFont = _themeProxy.GetFont("C1Command\\C1MainMenu\\Font");
            else if (this.Font.Equals(_themedFont))
            {
                this.ResetFont();
                _themedFont = null;
            }

			// When the theme gives no padding, Padding is forced back to Empty, so a Padding set
			// before the theme was applied does not survive.
			if (_themeProxy.HasValue("C1Command\\C1MainMenu\\Internal\\Menu\\MainArea\\Padding") == true)
                this.Padding = _themeProxy.GetThickness("C1Command\\C1MainMenu\\Internal\\Menu\\MainArea\\Padding", Padding.Empty);
			else
				this.Padding = Padding.Empty;
			
			// The previous items padding must be captured before _itemsPadding is overwritten.
			// ApplyItemsPadding recognises themed links only by that old value, so a link whose
			// padding was set by hand keeps its own value across theme switches.
			Padding prevPad = _itemsPadding;
            if(_themeProxy.HasValue("C1Command\\C1MainMenu\\Internal\\Buttons\\Normal\\Padding") == true)
                _itemsPadding = _themeProxy.GetThickness("C1Command\\C1MainMenu\\Internal\\Buttons\\Normal\\Padding", Padding.Empty);
			else
				_itemsPadding = Padding.Empty;
			ApplyItemsPadding(prevPad, _itemsPadding);
        }

        ((IC1StyledControl)this).RecreateStyleDescriptor();
        // This runs for both a null and a non-null theme, after the style descriptor has been
        // rebuilt from the new font and padding. Only links whose command is a C1CommandMenu
        // receive the theme. A null theme is passed on too, so those menus drop their theme as
        // well.
        for (int i = this.CommandLinks.Count - 1; i >= 0; i--)
        {
            C1CommandLink link = this.CommandLinks[i];
            if( link.Command != null && link.Command is C1CommandMenu )
                ((C1CommandMenu)link.Command).ThemeChanged(theme);
        }

        this.Invalidate();
    }

    private void UnApplyTheme()
    {
        if (this.Font.Equals(_themedFont))
        {
            this.ResetFont();
            _themedFont = null;
        }
        _themeProxy = null;

		this.Padding = Padding.Empty;
		// This must run before _itemsPadding is cleared, because the current themed value is what
		// identifies the links to restore.
		ApplyItemsPadding(_itemsPadding, Padding.Empty);
		_itemsPadding = Padding.Empty;

        // From here IsThemed reports false and ThemeValues returns null.
        _useThemes = false;
    }
    /// <summary>
    /// Replaces padding only on links whose padding equals oldPadding exactly. Example: with old
    /// (2,2,2,2) and new (4,4,4,4), a link at (2,2,2,2) becomes (4,4,4,4), while a link at
    /// (0,3,0,3) is left alone. When oldPadding is Empty, every link still at Empty receives
    /// newPadding.
    /// </summary>
    private void ApplyItemsPadding(Padding oldPadding, Padding newPadding)
    {
	    foreach (C1CommandLink link in _commandLinks)
		    if (link.Padding == oldPadding)
			    link.Padding = newPadding;
    }
    #endregion
  }
}
