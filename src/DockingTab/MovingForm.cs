/*
 * Implements the form a docking tab panel floats in, and the outline window shown while such a
 * panel is dragged. A left press on the caption area, outside the client rectangle, is remembered.
 * Once the mouse moves more than 5 pixels, a second instance is built around the same panel and
 * BeginDrag puts it in drag mode, where each move recomputes an outline over the drop target (a
 * transparent window region or an XOR-drawn frame); visual-style docks use two shared static
 * docking guides for this. On release EndDrag joins the pages into another panel, splits a panel,
 * docks the panel into a command dock, floats it by moving it into this form, or returns it to its
 * original place, and the docking and returning paths then dispose the form. Two timers keep a
 * floating form's visibility in step with focus and replay mouse moves when modifier keys change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Command;

internal sealed partial class FloatingDockForm : Form, IDockHost
{
  #region ** static

  /// <summary>
  /// Docking guides shared by every FloatingDockForm: the primary one attaches to a command dock,
  /// the secondary one to the tab panel under the cursor; both are created on first use by the
  /// properties below.
  /// </summary>
  private static DockingGuide _primaryIndicator;
  private static DockingGuide _secondaryIndicator;
  /// <summary>
  /// Outline style shared by all instances; its setter also picks the outline thickness stored in
  /// _customPenMetrics.
  /// </summary>
  private static OutlineModeEnum _outlineMode = OutlineModeEnum.Transparent;
  /// <summary>
  /// Thickness in pixels of the drag outline; integer halving gives the offsets used around each
  /// edge, so 3 gives a 1-pixel offset and 4 gives 2.
  /// </summary>
  private static int _customPenMetrics = 3;

  internal static DockingGuide PrimaryIndicator
  {
    get { if (_primaryIndicator == null) _primaryIndicator = new DockingGuide(); return _primaryIndicator; }
  }

  internal static DockingGuide SecondaryIndicator
  {
    get { if (_secondaryIndicator == null) _secondaryIndicator = new DockingGuide(); return _secondaryIndicator; }
  }

  internal static OutlineModeEnum OutlineMode
  {
    get { return _outlineMode; }
    set
    {
      _outlineMode = value;
      // Reversible outlines are drawn as 3 one-pixel lines; every other mode uses 4, which
      // GetGripRectangle turns into a 4-pixel-wide region strip (delta 2 on each side).
      if (_outlineMode == OutlineModeEnum.Reversible) _customPenMetrics = 3;
      else _customPenMetrics = 4;
    }
  }

  #endregion

  #region ** constants
  /// <summary>
  /// Time of the last activation, set in OnActivated; FindFloatingTab prefers the most recently
  /// activated floating form when several lie under the cursor. MinValue means the form was never
  /// activated.
  /// </summary>
  private DateTime _enterTime = DateTime.MinValue;
  /// <summary>
  /// Threshold used by DisposeReturnOriginalDockPane: a returned panel is also added to the dock's
  /// Forms list only when it lies farther than this from the dock's leading edge (top for
  /// horizontal docks, left otherwise).
  /// </summary>
  private const int _dockFormTop = 24;

  private const int WM_CANCELMODE = 0x001F;
  private const int WM_CONTEXTMENU = 0x007B;
  private const int WM_NCHITTEST = 0x0084;
  private const int WM_NCLBUTTONDOWN = 0x00A1;
  private const int WM_NCLBUTTONUP = 0x00A2;
  private const int WM_NCLBUTTONDBLCLK = 0x00A3;
  private const int WM_LBUTTONDOWN = 0x0201;
  private const int WM_LBUTTONUP = 0x0202;
  private const int WM_LBUTTONDBLCLK = 0x0203;
  private const int HTCLIENT = 1;
  private const int HTCAPTION = 2;
  private const int HTMINBUTTON = 8;
  private const int HTMAXBUTTON = 9;
  private const int HTCLOSE = 20;
  private const int SW_SHOWNOACTIVATE = 4;
  private const uint SWP_NOSIZE_NOMOVE_NOACTIVATE_SHOWWINDOW = 0x0053;
  #endregion

  /// <summary>
  /// Client point of the pending caption press; OnMouseMove compares the current position with it
  /// to decide when a drag starts.
  /// </summary>
  private Point _lastMouseDownPoint;
  /// <summary>
  /// Latest cursor point of a drag in screen coordinates, already shifted to keep the outline on
  /// screen; null until the first drag move, in which case EndDrag falls back to the point it is
  /// given.
  /// </summary>
  private Point? _mouseScreenPoint;
  /// <summary>
  /// True only while WndProc replays a non-client press as a client press, so OnMouseDown knows the
  /// location it receives is in screen coordinates.
  /// </summary>
  private bool _mouseLeftButtonDownInNcArea;

  /// <summary>
  /// The panel being floated or dragged; its TextChanged is subscribed in both constructors and
  /// released in Dispose.
  /// </summary>
  private readonly C1DockingTab _originalTabPanel;
  /// <summary>
  /// Drop-target panel chosen during the drag; at drop time it receives the dragged pages or is
  /// split.
  /// </summary>
  private C1DockingTab _dockableTabPanel;
  private readonly C1DockingTab _source;

  /// <summary>
  /// Command dock the panel came from or returns to; this form is in its form list until Dispose.
  /// </summary>
  private C1CommandDock _dockableCommandDock;
  /// <summary>
  /// Command dock chosen as the drop target during a default-style drag; null means there is no
  /// dock target.
  /// </summary>
  private C1CommandDock _movedCommandDock;

  /// <summary>
  /// True between BeginDrag and EndDrag; while set, the form acts as the outline and OnResize
  /// leaves the remembered size alone.
  /// </summary>
  private bool _movingForm;
  /// <summary>
  /// Set on the form whose caption press turned into a drag.
  /// </summary>
  private bool _detached;

  /// <summary>
  /// True when the latest move carried the cursor at least as far from the drag start as the
  /// previous move did; WhetherEnterDockableArea retargets the panel's own dock only while this is
  /// false.
  /// </summary>
  private bool _right;
  /// <summary>
  /// Size used for the outline and for the floating form; refreshed on resize except during a drag.
  /// </summary>
  private int _formWidth;
  private int _formHeight;
  /// <summary>
  /// Outermost host of the form: the form holding the dock, the active form, or the outermost
  /// container control above the dock.
  /// </summary>
  private Control _topLevelContainer;
  private bool _mouseLeftButtonDown;
  /// <summary>
  /// Checks visibility every 100 ms in FixTimer_Tick; it starts at once only on forms built by the
  /// second constructor, otherwise when MoveToFloatingTabPageEx floats the panel.
  /// </summary>
  private GuardedTimer _controlCheckTimer;
  /// <summary>
  /// Runs every 50 ms on every instance and replays the last mouse move when the modifier keys
  /// change.
  /// </summary>
  private GuardedTimer _modifierKeysCheckTimer;
  /// <summary>
  /// Position inside the dock that an abandoned float returns the panel to; see
  /// DisposeReturnOriginalDockPane.
  /// </summary>
  private readonly Point _newPoint;
  /// <summary>
  /// Panel that receives the pages when a float is abandoned; null sends the panel back to the
  /// command dock instead.
  /// </summary>
  private readonly C1DockingTab _moveToArea;
  /// <summary>
  /// Last mouse move seen, kept so the modifier-key timer can replay it.
  /// </summary>
  private MouseEventArgs _lastMouseEventArgs;
  /// <summary>
  /// Modifier keys at the last mouse move; a difference at a timer tick triggers a replay.
  /// </summary>
  private Keys _modifierKeys;
  /// <summary>
  /// Corner points of the XOR frame currently on screen in reversible mode; null means nothing is
  /// drawn, so the next draw has nothing to erase.
  /// </summary>
  private Point[] _outlinePoints;
  /// <summary>
  /// Screen point where the drag started; the reference point for the distance test behind _right.
  /// </summary>
  private Point _pointSelf = Point.Empty;
  /// <summary>
  /// Offset of the press inside the dragged panel; subtracting it from the cursor gives the
  /// outline's top-left corner.
  /// </summary>
  private Point _relativeMouseDownPoint = Point.Empty;
  /// <summary>
  /// Cursor position at the previous drag move; starts at (0,0).
  /// </summary>
  private Point _pointMove = Point.Empty;
  /// <summary>
  /// Region currently applied to the window; SetMovingFormRegion compares new regions with it to
  /// skip needless updates.
  /// </summary>
  private Region _region = new Region();
  /// <summary>
  /// True on forms from the first constructor until they float; CreateHandle applies the initial
  /// region only then.
  /// </summary>
  private bool _showinit = true;
  /// <summary>
  /// Copied from the dock's AllowFloat; when false, a drop outside any target returns the panel
  /// instead of floating it.
  /// </summary>
  private bool _allowDock = true;
  /// <summary>
  /// Back colour saved before the translucent blue drag look, restored when the outline ends.
  /// </summary>
  private Color _enteredBackColor = Color.Empty;
  /// <summary>
  /// Reused buffers for outline polygons, 8 points for the tab shape and 4 for a rectangle;
  /// GetMovingFormPoints returns these arrays themselves, so a result is valid only until the next
  /// call.
  /// </summary>
  private readonly Point[] _pt = new Point[8];
  private readonly Point[] _pts = new Point[4];

  // manual scaling support
  private float _xyScaling = -1.0f;

  /// <summary>
  /// Builds a drag outline form that references the panel without taking it in; custom painting is
  /// turned on only for the default docking style. When the return target equals the panel itself,
  /// _moveToArea stays null, so an abandoned drag returns the panel to the command dock rather than
  /// into itself.
  /// </summary>
  public FloatingDockForm(C1DockingTab origi, C1CommandDock dockableContainer, C1DockingTab dockableTabPanel, Point newPoint)
  {
    if (dockableContainer.DockingStyle == DockingStyle.Default)
    {
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      SetStyle(ControlStyles.UserPaint, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
    }

    FormBorderStyle = FormBorderStyle.None;
    base.StartPosition = FormStartPosition.Manual;
    base.ShowInTaskbar = false;
    // Border image used as the default-style outline look; SetMovingFormTransparentBackground
    // clears it for the other styles.
    this.BackgroundImage = DockResources.floatbordori;

    _source = dockableTabPanel;
    _originalTabPanel = origi;
    _originalTabPanel.TextChanged += new EventHandler(MovingForm_TextChanged);
    this.Text = _originalTabPanel.Text;
    this.MinimumSize = new Size(50, 50);

    // A panel that cannot close tabs gets no control box, which removes the caption buttons.
    if (!_originalTabPanel.CanCloseTabs) this.ControlBox = false;

    SetDockableContainer(dockableContainer);

    // The visibility timer stays stopped here; MoveToFloatingTabPageEx starts it when the panel
    // moves into this form.
    InitTimers(false);
    ApplyLegacyOutlineMode();

    _newPoint = newPoint;
    if (dockableTabPanel == origi)
    {
      _moveToArea = null;
      return;
    }
    _moveToArea = dockableTabPanel;
  }

  /// <summary>
  /// Floats the panel at once: turns off auto-hide, moves the panel into this sizable tool window
  /// filling the client area, disposes the previous host if it was a floating or host form, and
  /// places the form at position. _moveToArea becomes moveToArea when given, otherwise the panel
  /// itself unless deferred; DisposeReturnOriginalDockPane reads it later.
  /// </summary>
  public FloatingDockForm(C1DockingTab origi, Point position, C1CommandDock commanDockable, bool deferred = false, Size defaultSize = default(Size), C1DockingTab moveToArea = null)
  {
    // The panel's location in its current parent is kept as the return position.
    _newPoint = origi.Location;
    if (origi.AutoHiding)
    {
      origi.AutoHiding = false;
    }

    this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
    base.StartPosition = FormStartPosition.Manual;
    base.ShowInTaskbar = false;
    this.MinimumSize = new Size(50, 50);

    _originalTabPanel = origi;
    _originalTabPanel.TextChanged += new EventHandler(MovingForm_TextChanged);
    this.Text = _originalTabPanel.Text;

    Control origiparent = _originalTabPanel.Parent;
    // An empty defaultSize keeps the panel's current size as the client size.
    if (defaultSize.IsEmpty)
    {
      _formWidth = _originalTabPanel.Width;
      _formHeight = _originalTabPanel.Height;
    }
    else
    {
      _formWidth = defaultSize.Width;
      _formHeight = defaultSize.Height;
    }

    _originalTabPanel.Dock = DockStyle.None;
    Size formSize = new Size(_formWidth, _formHeight);
    this.ClientSize = formSize;

    this.Controls.Add(_originalTabPanel);
    _originalTabPanel.Dock = DockStyle.Fill;
    // The previous host is disposed only after the panel has left it, because a panel still inside
    // would be disposed as its child.
    MoveToSafePlace(origiparent);

    Bounds = new Rectangle(position, new Size(_formWidth, _formHeight));

    if (!_originalTabPanel.CanCloseTabs) this.ControlBox = false;

    SetDockableContainer(commanDockable);

    InitTimers(true);
    ApplyLegacyOutlineMode();

    // Marks the form as already floating so CreateHandle does not apply an outline region.
    _showinit = false;
    this.MaximizeBox = false;
    if (moveToArea != null)
    {
      _moveToArea = moveToArea;
      return;
    }
    if (!deferred)
    {
      _moveToArea = origi;
    }
  }

  /// <summary>
  /// The dock recorded by SetDockableContainer; null after Dispose or ClearOwnedDock.
  /// </summary>
  public C1CommandDock SourceDock
  {
    get { return _dockableCommandDock; }
  }

  public bool Detached
  {
    get { return _detached; }
  }

  public Form OwnerForm
  {
    get { return _topLevelContainer as Form; }
  }

  public ContainerControl OwnerContainer
  {
    get { return _topLevelContainer as ContainerControl; }
  }

  public Control HostControl
  {
    get { return _topLevelContainer; }
  }

  /// <summary>
  /// True when a hosted panel, directly or inside a hosted command dock, is in a visible state and
  /// has a visible page; FixTimer_Tick hides the form when this is false. Every child of a hosted
  /// command dock is cast to a docking tab.
  /// </summary>
  private bool HasVisibleTabs
  {
    get
    {
      bool visible = false;
      foreach (Control control in this.Controls)
      {
        if (control is C1DockingTab)
        {
          C1DockingTab tab = (C1DockingTab)control;
          visible = visible || tab.IsVisibleState && tab.HasVisibleTabPages;
        }
        if (control is C1CommandDock)
        {
          foreach (Control inner in control.Controls)
          {
            C1DockingTab tab = (C1DockingTab)inner;
            visible = visible || tab.IsVisibleState && tab.HasVisibleTabPages;
          }
        }
      }
      return visible;
    }
  }

  #region Implementation
  internal DateTime ActivatedAt
  {
    get { return _enterTime; }
  }

  /// <summary>
  /// Switches to XOR-drawn outlines for the default docking style when Aero is off on an OS whose
  /// major version is below 6; the mode is static, so this affects every form.
  /// </summary>
  internal void ApplyLegacyOutlineMode()
  {
    if (this.SourceDock.DockingStyle == DockingStyle.Default
        && !ThemeRenderer.IsAeroThemeActive()
        && System.Environment.OSVersion.Version.Major < 6)
    {
      OutlineMode = OutlineModeEnum.Reversible;
    }
  }

  /// <summary>
  /// Floats the panel with the form at the screen origin.
  /// </summary>
  internal void ShowAtOrigin()
  {
    ShowFloating(default(Point));
  }

  /// <summary>
  /// Floats the panel at pos only when an owning container exists and its docking managers accept
  /// NotifyFloating; the border settings carried in e are applied before the move.
  /// </summary>
  internal void ShowFloating(Point pos)
  {
    FloatingEventArgs e = new FloatingEventArgs(_originalTabPanel, null);
    ContainerControl container = OwnerContainer;
    if (container != null && DockingManagerList.GetManagersForContainer(container).NotifyFloating(e))
    {
      ApplyFloatingFormBorder(e);
      MoveToFloatingTabPageEx(pos);
      Show();
    }
  }

  /// <summary>
  /// Both timers are created on every instance; movewindow starts the visibility check at once,
  /// which the second constructor asks for because its panel is already hosted.
  /// </summary>
  private void InitTimers(bool movewindow)
  {
    _controlCheckTimer = new GuardedTimer();
    _controlCheckTimer.Interval = 100;
    _controlCheckTimer.Tick += new System.EventHandler(this.FixTimer_Tick);
    if (movewindow) _controlCheckTimer.Start();

    _modifierKeysCheckTimer = new GuardedTimer();
    _modifierKeysCheckTimer.Interval = 50;
    _modifierKeysCheckTimer.Tick += new System.EventHandler(this.modifierKeysCheckTimer_Tick);
    _modifierKeysCheckTimer.Start();
  }

  /// <summary>
  /// True for the minimize, maximize and close hit-test codes, where a press must not start a drag.
  /// </summary>
  private bool IsCaptionButtonHit(IntPtr hitTest)
  {
    return hitTest == (IntPtr)HTMINBUTTON || hitTest == (IntPtr)HTMAXBUTTON || hitTest == (IntPtr)HTCLOSE;
  }

  /// <summary>
  /// Records the dock and finds the top-level host: the dock's form, or, when the dock or its form
  /// is missing, the active form together with its first command dock. The form is then owned by
  /// that form, which loses its active control, or is made topmost when there is none; finally it
  /// takes AllowFloat and the back colour from the dock and registers with it.
  /// </summary>
  private void SetDockableContainer(C1CommandDock dockableContainer)
  {
    this._dockableCommandDock = dockableContainer;

    if (this._dockableCommandDock != null)
    {
      _topLevelContainer = ((Control)dockableContainer).FindForm();
    }

    if (this._dockableCommandDock == null || _topLevelContainer == null)
    {
      Form form = Form.ActiveForm;
      if (form != null)
      {
        C1Stack res = C1CommandDock.GetControls(form, typeof(C1CommandDock), null);
        if (res.Count > 0)
        {
          this._dockableCommandDock = res[0] as C1CommandDock;
          _topLevelContainer = form;
        }
      }
    }

    Form activeForm = this.OwnerForm;
    if (activeForm != null)
    {
      // An owned form stays above its owner; clearing ActiveControl takes focus off the owner's
      // controls.
      activeForm.AddOwnedForm(this);
      ((ContainerControl)activeForm).ActiveControl = null;
    }
    else
    {
      this.BringToFront();
      this.TopMost = true;
    }
    if (this._dockableCommandDock != null)
    {
      // With no form found, the parent chain is walked to the root: the outermost ContainerControl
      // wins, else the topmost parent.
      if (_topLevelContainer == null)
      {
        ContainerControl last = null;
        for (Control cr = this._dockableCommandDock; cr != null; cr = cr.Parent)
        {
          ContainerControl cont = cr as ContainerControl;
          if (cont != null)
          {
            last = cont;
          }
          _topLevelContainer = cr;
        }
        if (last != null)
        {
          _topLevelContainer = last;
        }
      }

      _allowDock = this._dockableCommandDock.AllowFloat;
      // A form cannot show a transparent back colour, so a transparent or zero-alpha dock colour
      // is replaced by the system control colour.
      if (_dockableCommandDock.BackColor == Color.Transparent ||
        ((_dockableCommandDock.BackColor.ToArgb() == 0) || (_dockableCommandDock.BackColor.A == 0)))
      {
        this.BackColor = SystemColors.Control;
      }
      else
      {
        this.BackColor = _dockableCommandDock.BackColor;
      }

      // Registers the form with the dock; Dispose undoes this with RemoveForm.
      this._dockableCommandDock.AddForm(this);
    }
  }

  /// <summary>
  /// Switches this form into outline mode for a drag started on another form: remembers the panel's
  /// size, places the form where the panel's host sits on screen, records the grab offset from e,
  /// starts the outline and captures the mouse so that moves and the release arrive here.
  /// </summary>
  public void BeginDrag(MouseEventArgs e)
  {
    _movingForm = true;
    if (_originalTabPanel.Parent is FloatingDockForm)
    {
      _formWidth = _originalTabPanel.Parent.Width;
      _formHeight = _originalTabPanel.Parent.Height;
    }
    else
    {
      _formWidth = _originalTabPanel.Width;
      _formHeight = _originalTabPanel.Height;
    }
    Point newLocation = _originalTabPanel.Location;
    if (_originalTabPanel.Parent != null)
    {
      newLocation = _originalTabPanel.Parent.Location;
      // A floating form has no parent, so its Location is already in screen coordinates; other
      // hosts are converted through their parent.
      if (_originalTabPanel.Parent.Parent != null)
      {
        newLocation = _originalTabPanel.Parent.Parent.PointToScreen(newLocation);
      }
    }
    _relativeMouseDownPoint = new Point(e.X, e.Y);
    // A press on the caption lies above the client area and has a negative Y; its magnitude is
    // used so that the offset points into the outline. E.g. Y = -12 becomes 12.
    if (_relativeMouseDownPoint.Y < 0)
      _relativeMouseDownPoint.Y = -_relativeMouseDownPoint.Y;

    // Screen point of the press, computed from the possibly flipped offset; the start point for
    // the distance test in OnMouseMove.
    _pointSelf = _originalTabPanel.PointToScreen(_relativeMouseDownPoint);
    this.Location = new Point(newLocation.X, newLocation.Y);

    BeginOutline();
    Capture = true;
  }

  /// <summary>
  /// Ends a drag; the drop point is the last adjusted cursor point minus the grab offset, which is
  /// the outline's top-left corner. Visual-style docks resolve the drop from the docking guides,
  /// the default style from the targets chosen during the moves; both then raise the dragged
  /// notification. With no drag active it only clears the pending press, so a WM_CANCELMODE after a
  /// mouse up does nothing more.
  /// </summary>
  private void EndDrag(Point screenPoint)
  {
    _mouseLeftButtonDown = false;
    if (_movingForm)
    {
      _movingForm = false;

      Point ptScreen = _mouseScreenPoint.GetValueOrDefault(screenPoint);
      ptScreen.Offset(-_relativeMouseDownPoint.X, -_relativeMouseDownPoint.Y);
      DeHideOutline();
      if (!ThemeRenderer.IsAeroThemeActive())
      {
        Capture = false;
      }
      if (_dockableCommandDock != null && _dockableCommandDock.DockingStyle != DockingStyle.Default)
      {
        MoveToDockableTabPage(ptScreen);
      }
      else
      {
        AlignDockPane(ptScreen);
      }
      SendDraggedEvent();
    }
  }

  public void ShowNoActivate()
  {
    // shows the window without activating it
    C1.Util.Win.Win32.ShowWindow(Handle, SW_SHOWNOACTIVATE);
  }

  /// <summary>
  /// Forgets invalidatedCommandDock in each floating form owned by the active form, so their later
  /// Dispose skips it; forms owned by other forms are not visited.
  /// </summary>
  public static void ClearOwnedDock(C1CommandDock invalidatedCommandDock)
  {
    Form activeForm = Form.ActiveForm;

    if (activeForm != null)
    {
      foreach (Form ownedForm in activeForm.OwnedForms)
      {
        if (ownedForm is FloatingDockForm && ((FloatingDockForm)ownedForm)._dockableCommandDock == invalidatedCommandDock)
        {
          ((FloatingDockForm)ownedForm)._dockableCommandDock = null;
        }
      }
    }
  }

  /// <summary>
  /// Stops and unhooks both timers and the title sync, and unregisters the form from its dock. If
  /// the form still holds controls, the panel is hidden and handed back to its dock unless
  /// DummyFlag is set or the dock is disposed, and Controls is cleared so that base disposal does
  /// not dispose the panel with the form.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing)
    {
      if (_controlCheckTimer != null)
      {
        _controlCheckTimer.Tick -= new System.EventHandler(this.FixTimer_Tick);
        _controlCheckTimer.Stop();
      }
      if (_modifierKeysCheckTimer != null)
      {
        _modifierKeysCheckTimer.Tick -= new System.EventHandler(this.modifierKeysCheckTimer_Tick);
        _modifierKeysCheckTimer.Stop();
      }

      _originalTabPanel.TextChanged -= new EventHandler(MovingForm_TextChanged);
      if (_dockableCommandDock != null)
      {
        _dockableCommandDock.RemoveForm(this);
      }

      if (this.Controls.Count > 0)
      {
        if (!_originalTabPanel.DummyFlag &&
          _dockableCommandDock != null && !_dockableCommandDock.IsDisposed)
        {
          _originalTabPanel.Visible = false;
          _dockableCommandDock.Controls.Add(_originalTabPanel);
        }

        this.Controls.Clear();
        _dockableCommandDock = null;
        _topLevelContainer = null;
      }
    }
    base.Dispose(disposing);
  }

  /// <summary>
  /// Once the handle exists, an outline form that has not floated yet, in the default docking
  /// style, gets its window region from the remembered size.
  /// </summary>
  protected override void CreateHandle()
  {
    base.CreateHandle();

    bool canDock = this._dockableCommandDock != null && this._dockableCommandDock.DockingStyle != DockingStyle.Default;
    if (_showinit && !canDock)
    {
      SetMovingFormRegion(_formWidth, _formHeight, false, false);
    }
  }

  /// <summary>
  /// Records a pending drag only for a left press outside the client rectangle, and only where the
  /// form is borderless or the point lies above the client area (the caption); the drag itself
  /// begins in OnMouseMove.
  /// </summary>
  protected override void OnMouseDown(MouseEventArgs e)
  {
    base.OnMouseDown(e);

    // Presses replayed by WndProc from the non-client area carry screen coordinates and are
    // converted first.
    var loc = _mouseLeftButtonDownInNcArea ? PointToClient(e.Location) : e.Location;

    if (e.Button == MouseButtons.Left)
    {
      if (!this.ClientRectangle.Contains(loc.X, loc.Y))
      {
        if (this.FormBorderStyle == FormBorderStyle.None || loc.Y < 0)
        {
          _mouseLeftButtonDown = true;
          _mouseScreenPoint = _lastMouseDownPoint = loc;
        }
      }
    }
  }

  /// <summary>
  /// True when the two points differ by more than 5 pixels on either axis. E.g. (10,10) and (16,10)
  /// gives true; (10,10) and (15,15) gives false.
  /// </summary>
  static bool IsClick(Point p1, Point p2)
  {
    return Math.Abs(p1.X - p2.X) > 5 || Math.Abs(p1.Y - p2.Y) > 5;
  }

  // adjust screen point and bounds for the screen boundaries
  Point AdjustPointForScreenBoundaries(Point sp, Rectangle bounds, Point sp0)
  {
    // Shifts sp only when bounds lie wholly outside the working area of the screen under sp, by
    // the distance that brings the nearest edge back in. E.g. working-area top 0 and bounds at Y
    // -110 with height 100: the bottom is -10, so sp.Y grows by 110 and the outline's top lands at
    // 0. Partly visible bounds leave sp unchanged.
    Rectangle wa = Screen.FromPoint(sp).WorkingArea;

    if (bounds.Bottom < wa.Top)
    {
      int wtop = wa.Top;
      sp.Y += wtop - bounds.Top;
      bounds.Y = wtop;
    }
    if (bounds.Top > wa.Bottom)
    {
      int wbottom = wa.Bottom - bounds.Height;
      sp.Y += wbottom - bounds.Top;
      bounds.Y = wbottom;
    }
    if (bounds.Left > wa.Right)
    {
      int wright = wa.Right - bounds.Width;
      sp.X += wright - bounds.Left;
      bounds.Y = wright;
    }
    if (bounds.Right < wa.Left)
    {
      int wleft = wa.Left;
      sp.X += wleft - bounds.Left;
      bounds.Y = wleft;
    }

    return sp;
  }

  /// <summary>
  /// Either hands a pending caption press that has moved far enough to a new outline form for the
  /// same panel, or updates the outline during a drag. Default-style docks pick their targets
  /// through WhetherEnterDockableArea; visual-style docks use the guides, the managers' anchor
  /// filter and NotifyQueryAllowDrop.
  /// </summary>
  protected override void OnMouseMove(MouseEventArgs e)
  {
    // Saved so modifierKeysCheckTimer_Tick can replay this move when a modifier changes.
    _lastMouseEventArgs = e;
    _modifierKeys = ModifierKeys;
    base.OnMouseMove(e);

    if (_mouseLeftButtonDown && IsClick(_lastMouseDownPoint, e.Location))
    {
      _mouseLeftButtonDown = false;
      _detached = true;
      // The new form takes over the drag; this form keeps the panel until the drop moves it out,
      // after which MoveToSafePlace disposes this form if it was a floating host.
      FloatingDockForm movingForm = new FloatingDockForm(_originalTabPanel, _dockableCommandDock, _moveToArea, _newPoint);
      movingForm.BeginDrag(e);
      return;
    }

    Point newScreenPoint = PointToScreen(new Point(e.X, e.Y));
    if (_movingForm)
    {
      _mouseScreenPoint = newScreenPoint;

      // Outline rectangle: the cursor minus the grab offset, at the remembered size; it is
      // recomputed after the screen-boundary shift.
      Rectangle rcMoving = new Rectangle(newScreenPoint.X - _relativeMouseDownPoint.X, newScreenPoint.Y - _relativeMouseDownPoint.Y, _formWidth, _formHeight);
      _mouseScreenPoint = AdjustPointForScreenBoundaries(_mouseScreenPoint.Value, rcMoving, _relativeMouseDownPoint);
      rcMoving = new Rectangle(_mouseScreenPoint.Value.X - _relativeMouseDownPoint.X, _mouseScreenPoint.Value.Y - _relativeMouseDownPoint.Y, _formWidth, _formHeight);

      // Squared distances order the same way as real distances, so this is true when the cursor is
      // no closer to the drag start than it was at the previous move.
      _right = ApproximateDistance(newScreenPoint, _pointSelf) >= ApproximateDistance(_pointMove, _pointSelf);
      _pointMove = newScreenPoint;

      if (_dockableCommandDock == null || _dockableCommandDock.DockingStyle == DockingStyle.Default)
      {
        // With no dock, or no target under the cursor, both targets are cleared and the outline
        // simply follows the cursor.
        if (_dockableCommandDock == null || !WhetherEnterDockableArea(newScreenPoint))
        {
          _movedCommandDock = null;
          _dockableTabPanel = null;
          ShowOutline(rcMoving, false);
          return;
        }
      }
      else  // Move visual style form to dockable area
      {
        // Holding the panel's DockPreventModifierKey suppresses docking: the guides are hidden and
        // the outline follows the cursor.
        if ((ModifierKeys & _originalTabPanel.DockPreventModifierKey) != Keys.None)
        {
          PrimaryIndicator.ResetAndHide();
          SecondaryIndicator.ResetAndHide();
          _movedCommandDock = null;
          _dockableTabPanel = null;
          ShowOutline(rcMoving, false);
          return;
        }

        _dockableTabPanel = GetMoveToArea(newScreenPoint);

        // The dock under the cursor, else the panel's own dock; it becomes null when the cursor is
        // outside its parent's client area, and the primary guide is then given null.
        C1CommandDock cc = FindDockableContainer(newScreenPoint);
        if (cc == null) cc = _dockableCommandDock;
        Point mp = cc.Parent.PointToClient(newScreenPoint);
        if (!cc.Parent.ClientRectangle.Contains(mp)) cc = null;

        PrimaryIndicator.AttachToDock(cc);
        SecondaryIndicator.AttachToTab(_dockableTabPanel);
        // Anchors offered by both guides, which the docking managers may narrow; each guide then
        // keeps only those of its own anchors that survive.
        Anchors rrA = PrimaryIndicator.GetAnchors() | SecondaryIndicator.GetAnchors();

        ContainerControl container = OwnerContainer;
        if (container != null)
        {
          rrA = DockingManagerList.GetManagersForContainer(container).NotifyQueryEnabledAnchors(_originalTabPanel, _originalTabPanel.SelectedTab, newScreenPoint, cc, _dockableTabPanel, rrA);
        }
        Anchors rA1 = PrimaryIndicator.GetAnchors() & rrA;
        Anchors rA2 = SecondaryIndicator.GetAnchors() & rrA;

        PrimaryIndicator.SetAnchors(rA1);
        SecondaryIndicator.SetAnchors(rA2);

        // Hot zones are tested in the coordinates of the dock's parent and of the target panel
        // respectively.
        MouseEventArgs ee = new MouseEventArgs(e.Button, e.Clicks, mp.X, mp.Y, e.Delta);
        PrimaryIndicator.UpdateHotZone(ee);

        if (_dockableTabPanel != null)
        {
          mp = _dockableTabPanel.PointToClient(newScreenPoint);
          ee = new MouseEventArgs(e.Button, e.Clicks, mp.X, mp.Y, e.Delta);
          SecondaryIndicator.UpdateHotZone(ee);
        }
        // A hot secondary (panel) zone takes precedence over the primary (dock) zone for both the
        // outline bounds and the dock style.
        Rectangle rect = (SecondaryIndicator.CurrentZone != DockZone.None) ? SecondaryIndicator.GetTargetBounds(_originalTabPanel.Width, _originalTabPanel.Height) : PrimaryIndicator.GetTargetBounds(_originalTabPanel.Width, _originalTabPanel.Height);
        DockStyle ds = (SecondaryIndicator.CurrentZone != DockZone.None) ? SecondaryIndicator.ToDockStyle() : PrimaryIndicator.ToDockStyle();

        if ((SecondaryIndicator.CurrentZone != DockZone.None) || (PrimaryIndicator.CurrentZone != DockZone.None))
        {
          if (DockingManagerList.GetManagersForControl(cc).NotifyQueryAllowDrop(cc, _dockableTabPanel, rect, ds, _originalTabPanel, _originalTabPanel.SelectedTab))
          {
            // The tab-shaped outline is drawn only for TabAll drops.
            bool cache = SecondaryIndicator.CurrentZone != DockZone.None && SecondaryIndicator.CurrentZone == DockZone.TabAll;
            ShowOutline(rect, cache);
            return;
          }
          // a refused drop leaves no anchor hot, so the drop floats as when docking is prevented
          PrimaryIndicator.ResetAndHide();
          SecondaryIndicator.ResetAndHide();
        }
        // No zone was accepted, so the targets are cleared and the drop falls through to floating
        // in MoveToDockableTabPage.
        _movedCommandDock = null;
        _dockableTabPanel = null;
        ShowOutline(rcMoving, false);
      }
    }
  }

  /// <summary>
  /// Ends any drag at the release point and hides both guides.
  /// </summary>
  protected override void OnMouseUp(MouseEventArgs e)
  {
    base.OnMouseUp(e);
    EndDrag(PointToScreen(new Point(e.X, e.Y)));
    PrimaryIndicator.Hide();
    SecondaryIndicator.Hide();
  }

  /// <summary>
  /// Keeps the remembered size in step with user resizing; during a drag the outline's size has to
  /// stay the panel's size.
  /// </summary>
  protected override void OnResize(EventArgs e)
  {
    base.OnResize(e);
    if (_movingForm == false)
    {
      _formWidth = Width;
      _formHeight = Height;
    }
  }

  /// <summary>
  /// The four resize cursors mark a border press in progress, which WndProc leaves to default
  /// non-client handling.
  /// </summary>
  private static bool IsSizingCursor()
  {
    return Cursor.Current == Cursors.SizeNESW || Cursor.Current == Cursors.SizeNS
      || Cursor.Current == Cursors.SizeNWSE || Cursor.Current == Cursors.SizeWE;
  }

  /// <summary>
  /// Reroutes mouse messages so caption presses reach the drag logic here: caption hit tests are
  /// reported as client hits, non-client presses under Aero are replayed as client ones,
  /// double-clicks return the panel home, and WM_CANCELMODE ends the drag.
  /// </summary>
  protected override void WndProc(ref Message m)
  {
    // Compared after processing; any change of window state clears a pending press.
    FormWindowState lastState = WindowState;
    switch (m.Msg)
    {
      case WM_NCLBUTTONDOWN:
        _mouseLeftButtonDownInNcArea = true;
        // Mono sends a press on the caption as WM_NCLBUTTONDOWN even where WM_NCHITTEST answered HTCLIENT: take it as the client press it is
        bool client = m.WParam == (IntPtr)HTCLIENT;
        // Under Aero (unless resizing), or for client hits, the message is first replayed as
        // WM_LBUTTONDOWN so OnMouseDown sees it; the earlier result is kept and the message
        // restored afterwards.
        if (ThemeRenderer.IsAeroThemeActive() && !IsSizingCursor() || client)
        {
          m.Msg = WM_LBUTTONDOWN;
          IntPtr res1 = m.Result;
          base.WndProc(ref m);
          m.Result = res1;
          m.Msg = WM_NCLBUTTONDOWN;
          // A press on a caption button, or on a maximized form, must not start a drag.
          if (WindowState == FormWindowState.Maximized || IsCaptionButtonHit(m.WParam))
          {
            _mouseLeftButtonDown = false;
          }
        }
        // Client hits are not passed on as non-client messages, so no default caption handling
        // follows.
        if (!client)
          base.WndProc(ref m);

        _mouseLeftButtonDownInNcArea = false;
        break;

      case WM_NCLBUTTONUP:
        if (ThemeRenderer.IsAeroThemeActive() && !IsSizingCursor())
        {
          m.Msg = WM_LBUTTONUP;
          base.WndProc(ref m);
          m.Msg = WM_NCLBUTTONUP;
          base.WndProc(ref m);
          if (WindowState == FormWindowState.Maximized || IsCaptionButtonHit(m.WParam))
          {
            _mouseLeftButtonDown = false;
          }
        }
        break;

      case WM_NCLBUTTONDBLCLK:
      case WM_LBUTTONDBLCLK:
        // A double-click on a form that is not maximized returns the panel to its dock; on a
        // maximized form it gets default handling.
        if (WindowState != FormWindowState.Maximized)
        {
          DisposeReturnOriginalDockPane();
        }
        else
        {
          base.WndProc(ref m);
        }
        break;

      case WM_NCHITTEST:
        base.WndProc(ref m);
        // Caption hits are reported as client hits, so presses arrive as client messages instead
        // of starting the system's own window move.
        if (m.Result == (IntPtr)HTCAPTION)
        {
          m.Result = (IntPtr)HTCLIENT;
        }
        break;

      case WM_CONTEXTMENU:
        // A context-menu request aimed at the form itself is swallowed; requests from child
        // windows get default handling.
        if (m.HWnd != m.WParam)
        {
          base.WndProc(ref m);
        }
        break;

      case WM_CANCELMODE:
        // Losing mouse capture ends the drag at the current cursor position.
        EndDrag(Cursor.Position);
        break;

      default:
        base.WndProc(ref m);
        break;
    }

    if (lastState != WindowState) _mouseLeftButtonDown = false;
  }

  /// <summary>
  /// Only closes by the user are intercepted. For a form holding a single panel, the close either
  /// closes or hides the selected page, when the managers request single-tab closing, or closes or
  /// hides every visible page; in both cases it is cancelled and the form stays, for FixTimer_Tick
  /// to hide once no page is visible. Forms holding a command dock close normally.
  /// </summary>
  protected override void OnClosing(CancelEventArgs e)
  {
    _movingForm = false;
    _mouseLeftButtonDown = false;
    if (e is FormClosingEventArgs && ((FormClosingEventArgs)e).CloseReason != CloseReason.UserClosing)
    {
      base.OnClosing(e);
      return;
    }
    if (this.Controls.Count == 1 && this.Controls[0] is C1DockingTab)
    {
      ContainerControl cont = OwnerContainer;
      bool closeSingleTab = cont != null ? DockingManagerList.GetManagersForContainer(cont).AnyCloseSingleTab : false;

      C1DockingTab tabPanel = (C1DockingTab)this.Controls[0];
      if (closeSingleTab && tabPanel.SelectedTab != null && tabPanel.SelectedTab.TabVisible)
      {
        C1DockingTabPage page = tabPanel.SelectedTab;
        if (page.CloseTabBehavior == CloseTabBehavior.Close)
        {
          tabPanel.Close(page);
        }
        else
        {
          page.TabVisible = false;
        }
        e.Cancel = true;
        return;
      }

      // A snapshot list is taken because closing a page changes TabPages during the loop.
      foreach (C1DockingTabPage page in tabPanel.TabPages.Cast<C1DockingTabPage>().Where(x => x.TabVisible).ToList())
      {
        if (page.TabVisible)
        {
          if (page.CloseTabBehavior == CloseTabBehavior.Close)
          {
            tabPanel.Close(page);
          }
          else
          {
            page.TabVisible = false;
          }
        }
      }
      e.Cancel = true;
      return;
    }
    base.OnClosing(e);
  }

  /// <summary>
  /// When the form still hosts a panel that is not the root creator, each of its pages gets a
  /// closed notification and is added to the root creator's closed pages.
  /// </summary>
  protected override void OnClosed(EventArgs e)
  {
    if (_originalTabPanel.Parent == this && _originalTabPanel != _originalTabPanel.RootCreatorDockingTab)
    {
      foreach (C1DockingTabPage page in _originalTabPanel.TabPages)
      {
        _originalTabPanel.OnTabPageClosed(new TabPageEventArgs(page));
        _originalTabPanel.RootCreatorDockingTab.AddClosedPage(page);
      }
    }
    base.OnClosed(e);
  }

  /// <summary>
  /// Tells the container's docking managers that the drag finished, naming the dock the panel came
  /// from.
  /// </summary>
  private void SendDraggedEvent()
  {
    var formContainer = this.OwnerContainer;
    if (formContainer != null)
    {
      DockingManagerList.GetManagersForContainer(formContainer).NotifyDragged(_originalTabPanel, _dockableCommandDock);
    }
  }

  /// <summary>
  /// Maps an edge zone to the side dock on that edge of dock and the two whole-tab zones to its
  /// fill dock; any other zone gives null, which callers replace with the dock itself.
  /// </summary>
  private C1CommandDock GetDockForZone(C1CommandDock dock, DockZone zone)
  {
    if (zone == DockZone.Top)
      return dock.GetSideDock(DockStyle.Top, true);
    if (zone == DockZone.Bottom)
      return dock.GetSideDock(DockStyle.Bottom, true);
    if (zone == DockZone.Left)
      return dock.GetSideDock(DockStyle.Left, true);
    if (zone == DockZone.Right)
      return dock.GetSideDock(DockStyle.Right, true);
    if (zone == DockZone.TabFill || zone == DockZone.TabAll)
      return dock.GetSideDock(DockStyle.Fill, false);
    return null;
  }

  /// <summary>
  /// Applies a visual-style drop, trying in order: join all pages into the target panel (TabAll or
  /// TabFill), split the target panel in half (edge tab zones), dock beside a side of the guide's
  /// command dock, dock beside the target panel's own dock, and otherwise float at screenPoint, or
  /// return home when floating is refused. Most docking branches end by disposing this form.
  /// </summary>
  private void MoveToDockableTabPage(Point screenPoint)
  {
    DockZone tabZone = SecondaryIndicator.CurrentZone;

    // join the tab pages into the target panel
    if ((tabZone == DockZone.TabAll || tabZone == DockZone.TabFill) && _dockableTabPanel != null)
    {
      Control parentContainer = _originalTabPanel.Parent;
      C1CommandDock originalControlCommanDock = _originalTabPanel.MasterDock;

      // Layout and selection events are suspended on both panels while pages move, and resumed
      // afterwards.
      _originalTabPanel.Parent.SuspendLayout();
      _dockableTabPanel.Parent.SuspendLayout();
      _originalTabPanel.SuspendSelectedIndexChanged();
      _dockableTabPanel.SuspendSelectedIndexChanged();
      _dockableTabPanel.BeginUpdate();

      // A hidden target panel in a command dock is shown and moved to the dock's origin, and that
      // dock is remembered as _movedCommandDock.
      if (!_dockableTabPanel.Visible && _dockableTabPanel.Parent is C1CommandDock)
      {
        _movedCommandDock = _dockableTabPanel.Parent as C1CommandDock;
        _dockableTabPanel.Visible = true;
        _movedCommandDock.Move(_dockableTabPanel, new Point(0, 0));
      }

      // A target without an image list takes the source's list, so image indexes stay valid
      // without copying.
      if (_dockableTabPanel.ImageList == null)
      {
        _dockableTabPanel.ImageList = _originalTabPanel.ImageList;
      }

      // Pages are taken from last to first and each is inserted at the old end, which keeps their
      // order. E.g. with 2 pages in the target and A, B, C arriving: C goes to 2, B to 2 (C to 3),
      // A to 2, giving A, B, C at 2 to 4.
      int insertIndex = _dockableTabPanel.TabPages.Count;
      C1DockingTabPage page = _originalTabPanel.SelectedTab;
      _originalTabPanel.BeginUpdate();
      for (int i = _originalTabPanel.TabPages.Count - 1; i >= 0; i--)
      {
        C1DockingTabPage cp = _originalTabPanel.TabPages[i];

        // copy the image so the page does not depend on the old image list
        if (_dockableTabPanel.ImageList != _originalTabPanel.ImageList &&
                cp.ImageIndex >= 0)
        {
          var origImage = _originalTabPanel.ImageList.Images[cp.ImageIndex];
          cp.ImageIndex = -1;
          cp.Image = origImage;
        }

        _originalTabPanel.TabPages.RemoveAt(i);
        _dockableTabPanel.TabPages.Insert(insertIndex, cp);
      }
      _originalTabPanel.EndUpdate();
      _originalTabPanel.Parent.ResumeLayout();
      // The emptied panel is parked, hidden, in its master dock; with no master dock, or with
      // DummyFlag set, it is disposed instead.
      if (originalControlCommanDock != null && !_originalTabPanel.DummyFlag)
      {
        originalControlCommanDock.SuspendLayout();
        originalControlCommanDock.Controls.Add(_originalTabPanel);
        _originalTabPanel.Visible = false;
        originalControlCommanDock.ResumeLayout(true);
      }
      else
      {
        _originalTabPanel.Dispose();
      }
      // Disposes the old host form if the panel was floating.
      MoveToSafePlace(parentContainer);
      _dockableTabPanel.TabPages.SetCaptionsVisible(_dockableTabPanel.ShowCaption);

      _dockableTabPanel.EndUpdate();
      _dockableTabPanel.Parent.ResumeLayout(true);

      // A docking target that is alone in its parent is stretched to the parent's client size.
      if (_dockableTabPanel.IsDocking && _dockableTabPanel.Parent.Controls.Count == 1)
      {
        _dockableTabPanel.Size = _dockableTabPanel.Parent.ClientSize;
      }

      _dockableTabPanel.ResumeSelectedIndexChanged();
      _originalTabPanel.ResumeSelectedIndexChanged();

      if (page != null)
        _dockableTabPanel.SelectedTab = page;

      _dockableTabPanel.Focus();
      _dockableTabPanel.ScrollToSelectedTab();

      // The outline form is no longer needed after the drop.
      Dispose();
      return;
    }

    // split the target panel
    if (tabZone == DockZone.TabTop || tabZone == DockZone.TabBottom || tabZone == DockZone.TabLeft || tabZone == DockZone.TabRight)
    {
      Control targetParent = _dockableTabPanel.Parent;
      Control origiParent = _originalTabPanel.Parent;
      _originalTabPanel.Parent = null;
      targetParent.SuspendLayout();
      _originalTabPanel.Dock = DockStyle.None;
      Rectangle bounds = _dockableTabPanel.Bounds;
      // The target's bounds are halved: the dragged panel takes the half on the drop side and the
      // target keeps the rest. E.g. TabTop with height 201: the panel gets the top 100, and the
      // target moves down 100 and keeps 101.
      if (tabZone == DockZone.TabTop)
      {
        bounds.Height = bounds.Height / 2;
        _originalTabPanel.Bounds = bounds;
        _dockableTabPanel.Top = _dockableTabPanel.Bounds.Y + bounds.Height;
        _dockableTabPanel.Height = _dockableTabPanel.Height - bounds.Height;
      }
      else if (tabZone == DockZone.TabBottom)
      {
        // For TabBottom the target shrinks first and the panel starts at the target's new bottom.
        // E.g. height 200: the target keeps 100 and the panel starts 100 lower.
        bounds.Height = bounds.Height / 2;
        _dockableTabPanel.Height = _dockableTabPanel.Height - bounds.Height;
        bounds.Y = bounds.Y + _dockableTabPanel.Height;
        _originalTabPanel.Bounds = bounds;
      }
      else if (tabZone == DockZone.TabLeft)
      {
        bounds.Width = bounds.Width / 2;
        _originalTabPanel.Bounds = bounds;
        _dockableTabPanel.Left = _dockableTabPanel.Left + bounds.Width;
        _dockableTabPanel.Width = _dockableTabPanel.Width - bounds.Width;
      }
      else if (tabZone == DockZone.TabRight)
      {
        bounds.Width = bounds.Width / 2;
        _dockableTabPanel.Width = _dockableTabPanel.Width - bounds.Width;
        bounds.X = bounds.X + _dockableTabPanel.Width;
        _originalTabPanel.Bounds = bounds;
      }
      // The panel joins the target's parent before captions, pinning and auto-hide are reapplied
      // for its docked state.
      targetParent.Controls.Add(_originalTabPanel);
      _originalTabPanel.TabPages.SetCaptionsVisible(_originalTabPanel.ShowCaption);
      // Pages are pinned only when tabs can close and the close box is in its default position.
      _originalTabPanel.TabPages.SetPagesPinned(_originalTabPanel.CanCloseTabs && _originalTabPanel.CloseBox == CloseBoxPositionEnum.Default);
      // Panels that can auto-hide get the auto-hide pin button.
      if (_originalTabPanel.CanAutoHide) { _originalTabPanel.TabPages.SetPageDockMode(C1DockingTabPage.PinButtonStyle.AutoHide); }
      targetParent.ResumeLayout(true);
      MoveToSafePlace(origiParent);
      Dispose();
      return;
    }

    // dock to a side of the active command dock
    if (PrimaryIndicator.CurrentZone != DockZone.None && PrimaryIndicator.ActiveCommandDock != null)
    {
      C1CommandDock activeDock = PrimaryIndicator.ActiveCommandDock;
      if (activeDock == null)
      {
        activeDock = _dockableCommandDock;
      }
      if (activeDock != null)
      {
        // Falls back to the guide's dock itself when the zone has no side dock.
        C1CommandDock targetDock = GetDockForZone(activeDock, PrimaryIndicator.CurrentZone);
        if (targetDock == null)
        {
          targetDock = activeDock;
        }
        Control origiParent = _originalTabPanel.Parent;
        targetDock.Parent.SuspendLayout();
        targetDock.SuspendLayout();
        _originalTabPanel.SuspendLayout();
        _originalTabPanel.Dock = DockStyle.None;
        Rectangle bounds = PrimaryIndicator.GetTargetBounds(Width, Height);
        // The guide's target bounds are in screen coordinates and are converted into the dock's
        // client space.
        bounds = targetDock.RectangleToClient(bounds);
        targetDock.Controls.Add(_originalTabPanel);
        // Edge docks go to the back and fill docks to the front: WinForms lays out docked controls
        // starting from the back of the z-order, so edge docks claim their edges before the fill
        // dock takes the rest.
        if (targetDock.Dock != DockStyle.Fill)
        {
          targetDock.SendToBack();
        }
        else
        {
          targetDock.BringToFront();
        }
        // Docks outside the primary layer, other than fill docks, are pushed further back so they
        // take the outermost edges.
        foreach (Control control in targetDock.Parent.Controls)
        {
          C1CommandDock dock = control as C1CommandDock;
          if (dock != null && dock.Dock != DockStyle.Fill && dock.Layer != DockLayer.Primary)
          {
            dock.SendToBack();
          }
        }
        // When the target panel has several pages and is narrower than the dock's parent, the new
        // panel is narrowed by CentralTabMinimumSize. E.g. for width 400: Absolute 150 gives 250,
        // never below 0; Percent 25 gives 400 - 100 = 300.
        bool shrink;
        if (_dockableTabPanel != null && _dockableTabPanel.TabCount > 1)
        {
          shrink = _dockableTabPanel.Size.Width < activeDock.Parent.ClientSize.Width;
        }
        else
        {
          shrink = false;
        }
        if (shrink)
        {
          switch (activeDock.CentralTabMinimumSize.WidthType)
          {
            case SizeType.Absolute:
              bounds.Width = Math.Max(bounds.Width - activeDock.CentralTabMinimumSize.Width, 0);
              break;
            case SizeType.Percent:
              bounds.Width -= (int)(bounds.Width * (double)(activeDock.CentralTabMinimumSize.Width / 100d));
              break;
          }
        }
        _originalTabPanel.Bounds = bounds;
        // Menus, ribbons, status bars and outer docks go back to the back so they stay at the
        // form's edges.
        SendBarsToBack(targetDock.Parent);
        _originalTabPanel.TabPages.SetCaptionsVisible(_originalTabPanel.ShowCaption);
        _originalTabPanel.TabPages.SetPagesPinned(_originalTabPanel.CanCloseTabs && _originalTabPanel.CloseBox == CloseBoxPositionEnum.Default);
        if (_originalTabPanel.CanAutoHide) { _originalTabPanel.TabPages.SetPageDockMode(C1DockingTabPage.PinButtonStyle.AutoHide); }
        _originalTabPanel.ResumeLayout();
        // Lets the dock place the panel at its new location.
        targetDock.Move(_originalTabPanel, _originalTabPanel.Location);
        targetDock.ResumeLayout(true);
        targetDock.Parent.ResumeLayout();
        MoveToSafePlace(origiParent);
      }
      _originalTabPanel.Focus();
      Dispose();
      return;
    }

    // dock to a side of the panel under the cursor
    if (PrimaryIndicator.CurrentZone != DockZone.None)
    {
      // With no panel under the cursor there is nothing to dock beside, and the form is left as it
      // is.
      if (_dockableTabPanel == null)
      {
        return;
      }
      // A target panel not held by a command dock cannot be docked beside: the drop is abandoned,
      // focus returns to the panel and this form is disposed.
      C1CommandDock tabDock = _dockableTabPanel.Parent as C1CommandDock;
      if (tabDock == null)
      {
        _originalTabPanel.Focus();
        Dispose();
        return;
      }
      C1CommandDock targetDock = GetDockForZone(tabDock, PrimaryIndicator.CurrentZone);
      if (targetDock == null)
      {
        targetDock = tabDock;
      }
      Control origiParent = _originalTabPanel.Parent;
      targetDock.Parent.SuspendLayout();
      targetDock.SuspendLayout();
      _originalTabPanel.SuspendLayout();
      _originalTabPanel.Dock = DockStyle.None;
      Rectangle bounds = PrimaryIndicator.GetTargetBounds(Width, Height);
      bounds = targetDock.RectangleToClient(bounds);
      targetDock.Controls.Add(_originalTabPanel);
      if (targetDock.Dock != DockStyle.Fill)
      {
        targetDock.SendToBack();
      }
      else
      {
        targetDock.BringToFront();
      }
      _originalTabPanel.Bounds = bounds;
      SendBarsToBack(targetDock.Parent);
      _originalTabPanel.TabPages.SetCaptionsVisible(_originalTabPanel.ShowCaption);
      _originalTabPanel.TabPages.SetPagesPinned(_originalTabPanel.CanCloseTabs && _originalTabPanel.CloseBox == CloseBoxPositionEnum.Default);
      if (_originalTabPanel.CanAutoHide) { _originalTabPanel.TabPages.SetPageDockMode(C1DockingTabPage.PinButtonStyle.AutoHide); }
      _originalTabPanel.ResumeLayout();
      targetDock.Move(_originalTabPanel, _originalTabPanel.Location);
      targetDock.ResumeLayout(true);
      targetDock.Parent.ResumeLayout();
      MoveToSafePlace(origiParent);
      _originalTabPanel.Focus();
      Dispose();
      return;
    }

    // No zone was hot: float at screenPoint when the dock allows floating and the managers accept;
    // otherwise return the panel.
    FloatingEventArgs e = new FloatingEventArgs(_originalTabPanel, null);
    ContainerControl formContainer = this.OwnerContainer;
    if (!_allowDock || formContainer == null || !DockingManagerList.GetManagersForContainer(formContainer).NotifyFloating(e))
    {
      DisposeReturnOriginalDockPane();
      return;
    }
    ApplyFloatingFormBorder(e);
    MoveToFloatingTabPageEx(screenPoint);
  }

  // keeps menus, ribbons, status bars and outer docks at the edges of the form
  private void SendBarsToBack(Control parent)
  {
    List<Control> bars = new List<Control>();
    foreach (Control control in parent.Controls)
    {
      // Menus and ribbons qualify wherever they dock, status bars only when docked at the top or
      // bottom, because && binds tighter than ||.
      bool outerDock = control is C1CommandDock && ((C1CommandDock)control).IsOuterDock;
      string typeName = control.GetType().Name;
      if ((typeName.Contains("Menu") || typeName.Contains("Ribbon") ||
        (control is StatusStrip || typeName.Contains("StatusBar")) && (control.Dock == DockStyle.Top || control.Dock == DockStyle.Bottom)) || outerDock)
      {
        // Outer docks go first in the list and are sent back first; bars sent after them end up
        // behind them, at the outermost edges.
        if (outerDock)
        {
          bars.Insert(0, control);
        }
        else
        {
          bars.Add(control);
        }
      }
    }
    foreach (Control bar in bars)
    {
      bar.SendToBack();
    }
  }

  /// <summary>
  /// Disposes oldParent when it is a floating or host form, which by now no longer holds the panel,
  /// releasing its owned forms from it first; other parents are left alone.
  /// </summary>
  private void MoveToSafePlace(Control oldParent)
  {
    if (oldParent is FloatingDockForm || oldParent is DockHostForm)
    {
      Form form = (Form)oldParent;
      while (form.OwnedForms.Length != 0)
      {
        form.RemoveOwnedForm(form.OwnedForms[0]);
      }
      oldParent.Dispose();
    }
  }

  /// <summary>
  /// Applies a default-style drop using the targets set while moving: into a command dock at the
  /// outline's position, into a target panel by joining pages, or else float or return home.
  /// </summary>
  private void AlignDockPane(Point screenPoint)
  {
    // A target dock holding a single panel with no visible page is treated as a join into that
    // panel instead.
    if (_movedCommandDock != null && _movedCommandDock != _originalTabPanel.Parent && _movedCommandDock.Controls.Count == 1 && _movedCommandDock.Controls[0] is C1DockingTab)
    {
      C1DockingTab tab = (C1DockingTab)_movedCommandDock.Controls[0];
      bool b = true;
      foreach (C1DockingTabPage p in tab.TabPages)
      {
        if (p.TabVisible)
        {
          b = false;
          break;
        }
      }
      if (b)
      {
        _movedCommandDock = null;
        _dockableTabPanel = tab;
      }
    }

    if (_movedCommandDock != null)
    {
      // Mouse in C1CommandDock
      Rectangle rcClient = new Rectangle(_movedCommandDock.PointToClient(this.Location), this.ClientSize);
      if (_movedCommandDock != _originalTabPanel.Parent)
      {
        _originalTabPanel.Dock = DockStyle.None;
        if (rcClient.Left < 0)
          rcClient.X = 0;
        if (rcClient.Top < 0)
          rcClient.Y = 0;
        Control origiParent = _originalTabPanel.Parent;
        _movedCommandDock.SuspendLayout();
        // If the target dock sits inside the panel being moved, it is first re-parented beside the
        // source dock, so the panel is not added into its own descendant.
        if (_movedCommandDock.Parent != null && _movedCommandDock.Parent.Parent != null && _movedCommandDock.Parent.Parent == _originalTabPanel)
        {
          _movedCommandDock.Parent = _dockableCommandDock.Parent;
        }
        _originalTabPanel.Parent = null;
        _originalTabPanel.Bounds = rcClient;
        _movedCommandDock.Controls.Add(_originalTabPanel);
        _movedCommandDock.ResumeLayout(true);
        SendBarsToBack(_movedCommandDock.Parent);

        _originalTabPanel.TabPages.SetCaptionsVisible(_originalTabPanel.ShowCaption);
        _originalTabPanel.TabPages.SetPagesPinned(_originalTabPanel.CanCloseTabs && _originalTabPanel.CloseBox == CloseBoxPositionEnum.Default);
        if (_originalTabPanel.CanAutoHide) { _originalTabPanel.TabPages.SetPageDockMode(C1DockingTabPage.PinButtonStyle.AutoHide); }
        MoveToSafePlace(origiParent);
      }
      else
      {
        // Same dock: only the position changes.
        _movedCommandDock.SuspendLayout();
        _originalTabPanel.Bounds = rcClient;
        _movedCommandDock.Move(_originalTabPanel, rcClient.Location);
        _movedCommandDock.ResumeLayout(true);
      }
      _originalTabPanel.Focus();
      Dispose();
      return;
    }

    if (_dockableTabPanel != null)
    {
      Control parentContainer = _originalTabPanel.Parent;
      C1CommandDock originalControlCommanDock = _originalTabPanel.MasterDock;

      _originalTabPanel.Parent.SuspendLayout();
      _dockableTabPanel.Parent.SuspendLayout();
      _dockableTabPanel.SuspendSelectedIndexChanged();
      _originalTabPanel.SuspendSelectedIndexChanged();

      if (!_dockableTabPanel.Visible && _dockableTabPanel.Parent is C1CommandDock)
      {
        _movedCommandDock = _dockableTabPanel.Parent as C1CommandDock;
        _dockableTabPanel.Visible = true;
        _movedCommandDock.Move(_dockableTabPanel, new Point(0, 0));
      }

      if (_dockableTabPanel.ImageList == null)
      {
        _dockableTabPanel.ImageList = _originalTabPanel.ImageList;
      }

      int insertIndex = _dockableTabPanel.TabPages.Count;
      C1DockingTabPage page = _originalTabPanel.SelectedTab;
      _originalTabPanel.BeginUpdate();

      // Positions of the controls on the pages are saved before the move and restored after it.
      Dictionary<Control, Point> controlPlacementInfo = _originalTabPanel.SavePageLocations();
      for (int i = _originalTabPanel.TabPages.Count - 1; i >= 0; i--)
      {
        C1DockingTabPage cp = _originalTabPanel.TabPages[i];

        // copy the image so the page does not depend on the old image list
        if (_dockableTabPanel.ImageList != _originalTabPanel.ImageList &&
                cp.ImageIndex >= 0)
        {
          var origImage = _originalTabPanel.ImageList.Images[cp.ImageIndex];
          cp.ImageIndex = -1;
          cp.Image = origImage;
        }

        _originalTabPanel.TabPages.RemoveAt(i);

        // A page holding the target panel's master dock would nest the target inside itself, so
        // that dock is taken off the page and the target panel moved into the source dock before
        // the page is inserted.
        if (cp.Controls.Contains(_dockableTabPanel.MasterDock))
        {
          cp.Controls.Remove(_dockableTabPanel.MasterDock);
          _dockableCommandDock.Controls.Add(_dockableTabPanel);
        }

        _dockableTabPanel.TabPages.Insert(insertIndex, cp);
      }
      _originalTabPanel.RestorePageLocations(controlPlacementInfo);
      _originalTabPanel.EndUpdate();
      _originalTabPanel.Parent.ResumeLayout();
      if (originalControlCommanDock != null && !_originalTabPanel.DummyFlag)
      {
        originalControlCommanDock.SuspendLayout();
        originalControlCommanDock.Controls.Add(_originalTabPanel);
        _originalTabPanel.Visible = false;
        originalControlCommanDock.ResumeLayout(true);
      }
      else
      {
        _originalTabPanel.Dispose();
      }
      MoveToSafePlace(parentContainer);
      _dockableTabPanel.TabPages.SetCaptionsVisible(_dockableTabPanel.ShowCaption);

      _dockableTabPanel.EndUpdate();
      _dockableTabPanel.Parent.ResumeLayout(true);

      if (_dockableTabPanel.IsDocking && _dockableTabPanel.Parent.Controls.Count == 1)
      {
        _dockableTabPanel.Size = _dockableTabPanel.Parent.ClientSize;
      }

      _dockableTabPanel.ResumeSelectedIndexChanged();
      _originalTabPanel.ResumeSelectedIndexChanged();

      if (page != null)
        _dockableTabPanel.SelectedTab = page;

      _dockableTabPanel.Focus();
      _dockableTabPanel.ScrollToSelectedTab();

      Dispose();
      return;
    }

    FloatingEventArgs e = new FloatingEventArgs(_originalTabPanel, null);
    var formContainer = this.OwnerContainer;
    if (!_allowDock || formContainer == null || !DockingManagerList.GetManagersForContainer(formContainer).NotifyFloating(e))
    {
      DisposeReturnOriginalDockPane();
      return;
    }
    ApplyFloatingFormBorder(e);
    MoveToFloatingTabPageEx(screenPoint);
  }

  /// <summary>
  /// Changing the border style can change the outer size, so the size is restored afterwards; the
  /// minimize box is always turned off.
  /// </summary>
  internal void ApplyFloatingFormBorder(FloatingEventArgs e)
  {
    var oldSize = this.Size;
    this.FormBorderStyle = e.FormBorderStyle;
    this.MaximizeBox = e.MaximizeBox;
    this.MinimizeBox = false;
    this.Size = oldSize;
  }

  /// <summary>
  /// Moves the panel into this form and shows it, unless it is here already: resets the outline
  /// region, starts the visibility timer, disposes the old host after the move and tells the
  /// managers a floating window exists.
  /// </summary>
  private void MoveToFloatingTabPageEx(Point position)
  {
    SuspendLayout();

    if (_originalTabPanel.Parent != this)
    {
      _showinit = false;

      Control parent = _originalTabPanel.Parent;

      _originalTabPanel.Dock = DockStyle.None;

      if (_controlCheckTimer != null)
      {
        _controlCheckTimer.Start();
      }
      ResetRegion();

      // Coming from another floating form, the remembered size is that form's outer size and is
      // applied as Bounds; from a dock it is the panel's size and becomes the client size.
      if (parent is FloatingDockForm || parent is DockHostForm)
      {
        Bounds = new Rectangle(position, new Size(_formWidth, _formHeight));
      }
      else
      {
        Location = position;
        ClientSize = new Size(_formWidth, _formHeight);
        if (parent != null)
        {
          parent.Focus();
        }
      }

      // When the managers allow diamond anchors, the panel is wrapped in a fill command dock of
      // the same docking style, which the dock searches and HasVisibleTabs look into; otherwise
      // the panel fills the form directly.
      AllowedAnchors useMargins = DockingManagerList.GetManagersForControl(this.SourceDock).MaxAllowedAnchors;
      if (useMargins == AllowedAnchors.DiamondOnly || useMargins == AllowedAnchors.All)
      {
        var cc = new C1CommandDock();
        cc.Dock = DockStyle.Fill;
        cc.DockingStyle = this.SourceDock.DockingStyle;
        cc.Controls.Add(_originalTabPanel);
        Controls.Add(cc);
      }
      else
      {
        Controls.Add(_originalTabPanel);
        _originalTabPanel.Dock = DockStyle.Fill;
      }

      _originalTabPanel.Refresh();

      ShowNoActivate();
      MoveToSafePlace(parent);

      // A panel with no selection gets its first page selected.
      if (_originalTabPanel.SelectedTab == null)
      {
        _originalTabPanel.SelectedIndex = 0;
      }
      _originalTabPanel.Focus();

      ContainerControl form1 = this.OwnerContainer;
      if (form1 != null)
      {
        DockingManagerList.GetManagersForContainer(form1).NotifyFloatingWindowCreated(new FloatingWindowCreatedEventArgs(this));
      }
    }

    ResumeLayout();
  }

  /// <summary>
  /// During a drag the window region is the outline: a filled polygon when drawBorder is set,
  /// otherwise the union of thin strips along each edge, inset by half the pen width. E.g. pen 4
  /// and 300x200: the points start at (2,2) with size 296x196. Outside a drag the region is the
  /// full rectangle.
  /// </summary>
  private void SetMovingFormRegion(int width, int height, bool diamond, bool drawBorder)
  {
    Region region;

    if (_movingForm)
    {
      Point[] ps = GetMovingFormPoints(_customPenMetrics / 2, _customPenMetrics / 2, width - _customPenMetrics, height - _customPenMetrics, diamond);
      region = new Region();
      region.MakeEmpty();
      if (drawBorder)
      {
        GraphicsPath gp = new GraphicsPath();
        gp.AddPolygon(ps);

        region.Union(gp);
      }
      else
      {
        for (int i = 0; i < ps.Length - 1; ++i)
        {
          region.Union(GetGripRectangle(ps[i], ps[i + 1]));
        }
        region.Union(GetGripRectangle(ps[ps.Length - 1], ps[0]));
      }
    }
    else
    {
      region = new Region(new Rectangle(0, 0, width, height));
    }

    // The region is reassigned only when its shape differs from the current one; an equal new
    // region is disposed.
    using (var g = CreateGraphics())
    {
      if (!region.Equals(_region, g))
      {
        _region = region;
        Region = region;
        return;
      }
      region.Dispose();
    }
  }

  /// <summary>
  /// Walks from the dock's form up through the forms that own it to the first form that is not
  /// floating; null when the dock or its form is missing.
  /// </summary>
  private Form FindOwnerForm(C1CommandDock dock)
  {
    Form form = null;
    if (dock != null)
    {
      form = dock.FindForm();
    }
    if (dock == null || form == null)
    {
      return null;
    }
    while (form is FloatingDockForm)
    {
      form = ((FloatingDockForm)form).OwnerForm;
    }
    return form;
  }

  // searches the floating forms owned by the form, preferring the most recently activated one
  private Control FindFloatingTab(Form form, Point screenPoint)
  {
    Control result = null;
    DateTime latest = DateTime.MinValue;
    foreach (Form ownedForm in form.OwnedForms)
    {
      // A floating form's own content counts when its activation is newer than the best so far;
      // otherwise the forms it owns are searched recursively and compared the same way.
      if (ownedForm is FloatingDockForm && ownedForm.Controls.Count >= 1)
      {
        Control found = FindTabInControl(ownedForm, screenPoint);
        if (found != null && ((FloatingDockForm)ownedForm).ActivatedAt > latest)
        {
          result = found;
          latest = ((FloatingDockForm)ownedForm).ActivatedAt;
        }
        else
        {
          found = FindFloatingTab(ownedForm, screenPoint);
          if (found != null && ((FloatingDockForm)ownedForm).ActivatedAt > latest)
          {
            result = found;
            latest = ((FloatingDockForm)ownedForm).ActivatedAt;
          }
        }
      }
    }
    return result;
  }

  /// <summary>
  /// Depth-first search for a command dock under the point: first in form itself, then in each
  /// owned floating form and the forms it owns; the first match is returned.
  /// </summary>
  private C1CommandDock FindFloatingDock(Form form, Point screenPoint)
  {
    Control found = FindDockInControl(form, screenPoint);
    if (found != null)
    {
      return found as C1CommandDock;
    }
    foreach (Form ownedForm in form.OwnedForms)
    {
      if (ownedForm is FloatingDockForm && ownedForm.Controls.Count >= 1)
      {
        found = FindDockInControl(ownedForm, screenPoint);
        if (found != null)
        {
          return found as C1CommandDock;
        }
        found = FindFloatingDock(ownedForm, screenPoint);
        if (found != null)
        {
          return found as C1CommandDock;
        }
      }
    }
    return null;
  }

  /// <summary>
  /// Dock under the cursor in the source dock's owner form or in its floating forms.
  /// </summary>
  private C1CommandDock FindDockableContainer(Point screenPoint)
  {
    Form form = FindOwnerForm(_dockableCommandDock);
    if (form == null)
    {
      return null;
    }
    return FindFloatingDock(form, screenPoint);
  }

  /// <summary>
  /// Floating panels are preferred over panels in the owner form. A hit floating form is placed
  /// directly behind this outline form in z-order, without moving, sizing or activating it, so the
  /// outline stays on top.
  /// </summary>
  private C1DockingTab GetMoveToArea(Point screenPoint)
  {
    Form form = FindOwnerForm(_dockableCommandDock);
    if (form == null)
    {
      return null;
    }
    Control found = FindFloatingTab(form, screenPoint);
    if (found != null)
    {
      Form floatingForm = found.FindForm();
      if (floatingForm != null)
      {
        C1.Util.Win.Win32.SetWindowPos(floatingForm.Handle, Handle, floatingForm.Left, floatingForm.Top, floatingForm.Width, floatingForm.Height, SWP_NOSIZE_NOMOVE_NOACTIVATE_SHOWWINDOW);
      }
      return found as C1DockingTab;
    }
    found = FindTabInControl(form, screenPoint);
    if (found != null)
    {
      return found as C1DockingTab;
    }
    return null;
  }

  /// <summary>
  /// Descends only into the first visible child containing the point (front of the z-order first)
  /// and returns what that branch finds, even null. A panel qualifies when it is not the dragged
  /// one, is floating or docking, and IsLocked is true; a panel that does not qualify is searched
  /// inside. MDI clients are not entered.
  /// </summary>
  private Control FindTabInControl(Control parent, Point screenPoint)
  {
    Point point = parent.PointToClient(screenPoint);
    foreach (Control control in parent.Controls)
    {
      if (control.Visible)
      {
        if (control.Bounds.Contains(point))
        {
          if (control is C1DockingTab)
          {
            C1DockingTab tab = (C1DockingTab)control;
            if (tab != _originalTabPanel)
            {
              if (tab.Floating || tab.IsDocking)
              {
                if (tab.IsLocked)
                {
                  return control;
                }
              }
            }
          }
          if (!(control is MdiClient) && control.Controls.Count > 0)
          {
            return FindTabInControl(control, screenPoint);
          }
        }
      }
    }
    return null;
  }

  /// <summary>
  /// Same descent as FindTabInControl, returning the first command dock hit.
  /// </summary>
  private Control FindDockInControl(Control parent, Point screenPoint)
  {
    Point point = parent.PointToClient(screenPoint);
    foreach (Control control in parent.Controls)
    {
      if (control.Visible)
      {
        if (control.Bounds.Contains(point))
        {
          if (control is C1CommandDock)
          {
            return control;
          }
          if (!(control is MdiClient) && control.Controls.Count > 0)
          {
            return FindDockInControl(control, screenPoint);
          }
        }
      }
    }
    return null;
  }

  /// <summary>
  /// Squared distance, which is enough for comparisons; e.g. points 3 and 4 apart on the two axes
  /// give 25.
  /// </summary>
  private int ApproximateDistance(Point a, Point b)
  {
    return (int)(Math.Pow(a.X - b.X, 2d) + Math.Pow(a.Y - b.Y, 2d));
  }

  /// <summary>
  /// Keeps the form's caption equal to the panel's text.
  /// </summary>
  private void MovingForm_TextChanged(object sender, EventArgs e)
  {
    this.Text = _originalTabPanel.Text;
  }

  /// <summary>
  /// A default Region covers an infinite area, so the whole window shows again after the outline.
  /// </summary>
  private void ResetRegion()
  {
    Region = new Region();
  }

  #region ** Return to the old place

  /// <summary>
  /// Abandons a float and puts the panel back. When _moveToArea is usable (held by a command dock
  /// or another floating form, not by this one), all pages go into it, including those of other
  /// panels hosted here; otherwise the panel is re-docked in the source dock at _newPoint. The form
  /// is disposed after either move.
  /// </summary>
  private void DisposeReturnOriginalDockPane()
  {
    _movedCommandDock = _dockableCommandDock;
    if (_moveToArea == null || _moveToArea.Parent == this || !(_moveToArea.Parent is C1CommandDock) && !(_moveToArea.Parent is FloatingDockForm))
    {
      _dockableTabPanel = null;
    }
    else
    {
      _dockableTabPanel = _moveToArea;
      _movedCommandDock = null;
    }

    if (_movedCommandDock != null)
    {
      // A panel already in that dock is left in place; only this form is hidden and disposed.
      if (_movedCommandDock != _originalTabPanel.Parent)
      {
        _movedCommandDock.SuspendLayout();
        _originalTabPanel.SuspendLayout();
        _originalTabPanel.Dock = DockStyle.None;
        Rectangle rcClient = new Rectangle(_newPoint, this.ClientSize);
        if (rcClient.Left < 0)
          rcClient.X = 0;
        if (rcClient.Top < 0)
          rcClient.Y = 0;

        // The width is capped at the space the dock still has.
        Size size = _movedCommandDock.GetAvailableSize();
        if (rcClient.Width > size.Width) rcClient.Width = size.Width;

        Control parent = _originalTabPanel.Parent;
        _movedCommandDock.Controls.Add(_originalTabPanel);
        if (_movedCommandDock.Horizontal && rcClient.Top > _dockFormTop || (!_movedCommandDock.Horizontal && rcClient.Left > _dockFormTop))
        {
          ((DockContainer)_movedCommandDock).Forms.Add(_originalTabPanel);
        }
        _originalTabPanel.Bounds = rcClient;
        _originalTabPanel.TabPages.SetCaptionsVisible(_originalTabPanel.ShowCaption);
        _originalTabPanel.TabPages.SetPagesPinned(_originalTabPanel.CanCloseTabs && _originalTabPanel.CloseBox == CloseBoxPositionEnum.Default);
        if (_originalTabPanel.CanAutoHide) { _originalTabPanel.TabPages.SetPageDockMode(C1DockingTabPage.PinButtonStyle.AutoHide); }
        _originalTabPanel.ResumeLayout();
        _movedCommandDock.Move(_originalTabPanel, _originalTabPanel.Location);
        _movedCommandDock.ResumeLayout();
        MoveToSafePlace(parent);
      }

      // Hidden before disposal; then focus and a repaint go to the returned panel.
      Hide();
      Dispose();
      _originalTabPanel.Focus();
      _originalTabPanel.Invalidate();
      return;
    }

    if (_dockableTabPanel != null)
    {
      Control parentContainer = _originalTabPanel.Parent;
      C1CommandDock originalControlCommanDock = _originalTabPanel.MasterDock;

      // The panel may have no parent here, so layout is suspended on the parent only when there is
      // one.
      if (_originalTabPanel.Parent != null)
      {
        _originalTabPanel.Parent.SuspendLayout();
      }

      _dockableTabPanel.Parent.SuspendLayout();
      _dockableTabPanel.SuspendSelectedIndexChanged();
      _originalTabPanel.SuspendSelectedIndexChanged();

      if (!_dockableTabPanel.Visible && _dockableTabPanel.Parent is C1CommandDock)
      {
        _movedCommandDock = _dockableTabPanel.Parent as C1CommandDock;
        _dockableTabPanel.Visible = true;
        _movedCommandDock.Move(_dockableTabPanel, new Point(0, 0));
      }

      if (_dockableTabPanel.ImageList == null)
        _dockableTabPanel.ImageList = _originalTabPanel.ImageList;

      int insertIndex = _dockableTabPanel.TabPages.Count;
      C1DockingTabPage page = _originalTabPanel.SelectedTab;
      _originalTabPanel.BeginUpdate();

      // keep the locations of the controls hosted on the pages
      Dictionary<Control, Point> controlPlacementInfo = _originalTabPanel.SavePageLocations();
      for (int i = _originalTabPanel.TabPages.Count - 1; i >= 0; i--)
      {
        C1DockingTabPage cp = _originalTabPanel.TabPages[i];

        // copy the image so the page does not depend on the old image list
        if (_dockableTabPanel.ImageList != _originalTabPanel.ImageList &&
                cp.ImageIndex >= 0)
        {
          var origImage = _originalTabPanel.ImageList.Images[cp.ImageIndex];
          cp.ImageIndex = -1;
          cp.Image = origImage;
        }

        _originalTabPanel.TabPages.RemoveAt(i);
        _dockableTabPanel.TabPages.Insert(insertIndex, cp);
      }
      _originalTabPanel.RestorePageLocations(controlPlacementInfo);

      // move the pages of the other panels hosted in this form as well
      foreach (Control control in this.Controls)
      {
        C1CommandDock container = control as C1CommandDock;
        if (container != null)
        {
          foreach (Control tab in container.Controls)
          {
            C1DockingTab cont = tab as C1DockingTab;
            if (cont != null && cont != _originalTabPanel)
            {
              // Each further panel's pages are appended after those already moved, keeping their
              // order.
              insertIndex = _dockableTabPanel.TabPages.Count;
              Dictionary<Control, Point> anotherCtrlPlInfo = cont.SavePageLocations();
              for (int i = cont.TabPages.Count - 1; i >= 0; i--)
              {
                C1DockingTabPage cp = cont.TabPages[i];
                if (_dockableTabPanel.ImageList != cont.ImageList &&
                        cp.ImageIndex >= 0)
                {
                  var origImage = cont.ImageList.Images[cp.ImageIndex];
                  cp.ImageIndex = -1;
                  cp.Image = origImage;
                }
                cont.TabPages.RemoveAt(i);
                _dockableTabPanel.TabPages.Insert(insertIndex, cp);
              }
              cont.RestorePageLocations(anotherCtrlPlInfo);
            }
          }
        }
      }

      _originalTabPanel.EndUpdate();
      if (_originalTabPanel.Parent != null)
      {
        _originalTabPanel.Parent.ResumeLayout();
      }
      if (originalControlCommanDock != null && !_originalTabPanel.DummyFlag)
      {
        originalControlCommanDock.SuspendLayout();
        originalControlCommanDock.Controls.Add(_originalTabPanel);
        _originalTabPanel.Visible = false;
        originalControlCommanDock.ResumeLayout();
      }
      else
      {
        _originalTabPanel.Dispose();
      }
      MoveToSafePlace(parentContainer);

      _dockableTabPanel.TabPages.SetCaptionsVisible(_dockableTabPanel.ShowCaption);

      _dockableTabPanel.EndUpdate();
      _dockableTabPanel.Parent.ResumeLayout();

      if (_dockableTabPanel.IsDocking && _dockableTabPanel.Parent.Controls.Count == 1)
      {
        _dockableTabPanel.Size = _dockableTabPanel.Parent.ClientSize;
      }

      _dockableTabPanel.ResumeSelectedIndexChanged();
      _originalTabPanel.ResumeSelectedIndexChanged();

      if (page != null)
        _dockableTabPanel.SelectedTab = page;

      _dockableTabPanel.Focus();
      _dockableTabPanel.ScrollToSelectedTab();

      Dispose();
    }
  }
  #endregion

  /// <summary>
  /// Picks a default-style drop target and shows its outline, returning false when docking is
  /// prevented, nothing fits or the managers refuse. A movable panel under the cursor comes first:
  /// the drop joins it when the cursor is over its caption or tab strip (anywhere on a floating
  /// panel) or when it shows no pages, and otherwise EnterTabPanel splits it. Failing that, a
  /// command dock pane under the cursor becomes the target.
  /// </summary>
  private bool WhetherEnterDockableArea(Point screenPoint)
  {
    if ((ModifierKeys & _originalTabPanel.DockPreventModifierKey) != Keys.None) return false;

    C1DockingTab tab = GetMoveToArea(screenPoint);
    if (tab != null && tab.CanMoveTabs)
    {
      int width = tab.Width;
      int height = tab.Height;
      Point origi = tab.Parent.PointToScreen(tab.Location);
      Point tabpoint = tab.PointToClient(screenPoint);

      C1DockingTabPage selectedPage = tab.SelectedTab;
      bool tabPagesArentVisible = true;
      foreach (C1DockingTabPage p in tab.TabPages)
      {
        if (p.TabVisible)
        {
          tabPagesArentVisible = false;
          break;
        }
      }
      bool cursorInTabPage;
      // The cursor counts as on the tabs when it is on the selected page's caption or on the tab
      // strip; a floating panel counts anywhere.
      if ((selectedPage == null || !selectedPage.CaptionRect.Contains(selectedPage.PointToClient(screenPoint))) && !tab.TabsAreaBounds.Contains(tabpoint))
      {
        cursorInTabPage = tab.Floating;
      }
      else
      {
        cursorInTabPage = true;
      }
      if (cursorInTabPage || tabPagesArentVisible)
      {
        _movedCommandDock = null;
        _dockableTabPanel = tab;
        if (!DockingManagerList.GetManagersForControl(tab).NotifyQueryAllowDrop(null, _dockableTabPanel, new Rectangle(origi.X, origi.Y, width, height), DockStyle.Fill, _originalTabPanel, _originalTabPanel.SelectedTab))
        {
          return false;
        }
        // The true flag draws the tab-shaped outline over the whole panel.
        ShowOutline(origi.X, origi.Y, width, height, true);
        return true;
      }
      return EnterTabPanel(tab, screenPoint);
    }
    // Without a source dock, one is looked for in the active form.
    if (_dockableCommandDock == null) this.SetDockableContainer(null);

    if (_dockableCommandDock == null) return false;

    C1CommandDock parts = _dockableCommandDock.FindDockPane(screenPoint, _originalTabPanel) as C1CommandDock;
    // The panel's own dock is a target only while the cursor is heading back toward the drag start
    // (_right false).
    if (parts != null && (parts != _originalTabPanel.Parent || _right == false))
    {
      _movedCommandDock = parts;
      _dockableTabPanel = null;
      C1DockingTab tpInner = null;
      // A visible locked panel in the pane is split instead; a hidden one becomes the join target
      // once the outline is sized.
      if (parts.Controls.Count > 0)
      {
        foreach (Control c in parts.Controls)
        {
          if ((c is C1DockingTab) && ((C1DockingTab)c).IsLocked)
          {
            if (c.Visible)
            {
              return EnterTabPanel((C1DockingTab)c, screenPoint);
            }
            tpInner = c as C1DockingTab;
          }
        }
      }
      // An empty or thin pane is drawn at least as deep as the panel's smaller side. E.g. a
      // 300x200 panel over a horizontal dock 0 high gives an outline 200 high.
      int minSize = Math.Min(_originalTabPanel.Width, _originalTabPanel.Height);
      int width = parts.Width;
      int height = parts.Height;
      if (height == 0 || (_movedCommandDock.Horizontal && _movedCommandDock.Height < minSize))
        height = minSize;
      if (width == 0 || (!_movedCommandDock.Horizontal && _movedCommandDock.Width < minSize))
        width = minSize;
      Point p = _movedCommandDock.Parent.PointToScreen(_movedCommandDock.Location);
      // Bottom and right docks grow inward, so the outline starts above or left of the dock's
      // position by its size.
      if (_movedCommandDock.Dock == DockStyle.Bottom)
        p.Y -= height;
      else if (_movedCommandDock.Dock == DockStyle.Right)
        p.X -= width;
      if (tpInner != null)
      {
        _movedCommandDock = null;
        _dockableTabPanel = tpInner;
      }
      if (!DockingManagerList.GetManagersForControl(parts).NotifyQueryAllowDrop(parts, _dockableTabPanel, new Rectangle(p.X, p.Y, width, height), parts.Dock, _originalTabPanel, _originalTabPanel.SelectedTab))
      {
        return false;
      }
      ShowOutline(p.X, p.Y, width, height, false);
      return true;
    }
    return false;
  }

  /// <summary>
  /// Proposes splitting a panel at its middle: a docking panel in a top or bottom dock is split
  /// left and right, any other panel top and bottom, taking the half that holds the cursor. E.g.
  /// width 300 and cursor at x 200: the width becomes 150 and, as 200 &gt; 150, the right half is
  /// used, starting 150 further right.
  /// </summary>
  private bool EnterTabPanel(C1DockingTab dockableTabPanel, Point screenPoint)
  {
    int width = dockableTabPanel.Width;
    int height = dockableTabPanel.Height;
    Point origi = dockableTabPanel.Parent.PointToScreen(dockableTabPanel.Location);
    Point point = dockableTabPanel.PointToClient(screenPoint);
    DockStyle docking;
    if (dockableTabPanel.IsDocking && (dockableTabPanel.Parent.Dock == DockStyle.Top || dockableTabPanel.Parent.Dock == DockStyle.Bottom))
    {
      //Vertical dividing
      docking = DockStyle.Left;
      width = width / 2;
      if (point.X > width)
      {
        origi.X += width;
        docking = DockStyle.Right;
      }
    }
    else
    {
      //Horizontal dividing
      docking = DockStyle.Top;
      height = height / 2;
      if (point.Y > height)
      {
        docking = DockStyle.Bottom;
        origi.Y += height;
      }
    }
    _movedCommandDock = dockableTabPanel.Parent as C1CommandDock;
    _dockableTabPanel = dockableTabPanel;
    if (!DockingManagerList.GetManagersForControl(dockableTabPanel).NotifyQueryAllowDrop(_movedCommandDock, _dockableTabPanel, new Rectangle(origi.X, origi.Y, width, height), docking, _originalTabPanel, _originalTabPanel.SelectedTab))
    {
      return false;
    }
    ShowOutline(origi.X, origi.Y, width, height, false);
    return true;
  }

  /// <summary>
  /// Lets pressing or releasing a modifier, such as the dock-prevent key, update the outline
  /// without a mouse move.
  /// </summary>
  private void modifierKeysCheckTimer_Tick(object sender, EventArgs e)
  {
    if (_modifierKeys != ModifierKeys && _lastMouseEventArgs != null)
    {
      OnMouseMove(_lastMouseEventArgs);
    }
  }

  /// <summary>
  /// Shows or hides the floating form each tick. With FloatHide Never or Default it is visible
  /// whenever it has visible pages; otherwise only when the host or this form has focus and the
  /// owner is not minimized, when focus is in a floating form owned by the owner, when the active
  /// floating form shares this panel's root creator, or when a parent form outside MDI has focus.
  /// </summary>
  private void FixTimer_Tick(object sender, EventArgs e)
  {
    Form form = this.OwnerForm;
    if (form == null)
      return;

    FloatHide configuredFloatHide = FloatHide.Default;
    if (_dockableCommandDock != null)
      configuredFloatHide = this._dockableCommandDock.FloatHide;

    bool visible;
    if (configuredFloatHide == FloatHide.Never || configuredFloatHide == FloatHide.Default)
      visible = true;
    else
    {
      visible = (HostControl.ContainsFocus || ContainsFocus) && (form == null || form.WindowState != FormWindowState.Minimized);
      if (visible == false && form != null && form.OwnedForms.Length > 0)
      {
        for (int i = 0; i < form.OwnedForms.Length; ++i)
        {
          if (form.OwnedForms[i].ContainsFocus)
          {
            visible = form.OwnedForms[i] is FloatingDockForm;
            break;
          }
        }
      }

      if (!visible)
      {
        FloatingDockForm movingForm = Form.ActiveForm as FloatingDockForm;
        if (movingForm != null && movingForm.ContainsFocus && movingForm._originalTabPanel.RootCreatorDockingTab == _originalTabPanel.RootCreatorDockingTab)
        {
          visible = true;
        }
      }

      if (visible == false && form != null && form.Parent != null && !(form.Parent is MdiClient))
      {
        Form parentForm = form.Parent.FindForm();
        if (parentForm != null)
        {
          visible = parentForm.ContainsFocus;
        }
      }
    }

    // Visibility also requires a visible page in a hosted panel.
    visible = visible && HasVisibleTabs;
    if (this.Visible)
    {
      if (visible == false)
      {
        Hide();
      }
    }
    else if (visible)
    {
      // The form is shown without activation, with its border style set to None only while it is
      // shown.
      var fbs = FormBorderStyle;
      FormBorderStyle = FormBorderStyle.None;
      this.ShowNoActivate();
      FormBorderStyle = fbs;
    }
  }

  protected override void OnActivated(EventArgs e)
  {
    base.OnActivated(e);
    _enterTime = DateTime.Now;
  }

  private void ShowOutline(Rectangle rect, bool atomiccashe)
  {
    ShowOutline(rect.X, rect.Y, rect.Width, rect.Height, atomiccashe);
  }

  /// <summary>
  /// Dispatches to the outline style in use; atomiccashe selects the tab-shaped outline.
  /// </summary>
  private void ShowOutline(int x, int y, int width, int height, bool atomiccashe)
  {
    switch (_outlineMode)
    {
      case OutlineModeEnum.Transparent:
        SetFormTransparentOutline(x, y, width, height, atomiccashe);
        return;
      case OutlineModeEnum.Reversible:
        SetFormRegionReversibleOutline(x, y, width, height, atomiccashe);
        return;
    }
  }

  /// <summary>
  /// Prepares the outline style at the start of a drag.
  /// </summary>
  private void BeginOutline()
  {
    switch (_outlineMode)
    {
      case OutlineModeEnum.Transparent:
        SetMovingFormTransparentBackground();
        return;
      case OutlineModeEnum.Reversible:
        ResetReversibleOutline();
        return;
    }
  }

  /// <summary>
  /// Removes the outline at the end of a drag.
  /// </summary>
  private void DeHideOutline()
  {
    switch (_outlineMode)
    {
      case OutlineModeEnum.Transparent:
        RecoverMovingFormUnTransparentBackground();
        return;
      case OutlineModeEnum.Reversible:
        RemoveFormRegionReversibleOutline();
        return;
    }
  }

  /// <summary>
  /// Transparent mode: a visual-style dock turns the whole form into a 25% opaque blue surface,
  /// while the default style keeps its background image; the form is then shown without activation.
  /// </summary>
  private void SetMovingFormTransparentBackground()
  {
    this.TransparencyKey = DockResources.TransparencyKey;
    this.AllowTransparency = true;

    if (_dockableCommandDock.DockingStyle != DockingStyle.Default)
    {
      this.BackgroundImage = null;
      _enteredBackColor = this.BackColor;
      this.BackColor = Color.Blue;
      this.Opacity = 0.25;
    }

    this.ShowNoActivate();
  }

  /// <summary>
  /// The back colour is restored only if one was saved.
  /// </summary>
  private void RecoverMovingFormUnTransparentBackground()
  {
    this.TransparencyKey = Color.Empty;

    if (_enteredBackColor != Color.Empty) this.BackColor = _enteredBackColor;

    this.AllowTransparency = false;
  }

  /// <summary>
  /// Moves the form to the outline rectangle and cuts its region to the outline: a filled shape for
  /// visual-style docks, a hollow frame for the default style.
  /// </summary>
  private void SetFormTransparentOutline(int x, int y, int width, int height, bool docking)
  {
    this.Bounds = new Rectangle(x, y, width, height);
    bool dockable = this._dockableCommandDock != null && this._dockableCommandDock.DockingStyle != DockingStyle.Default;
    this.SetMovingFormRegion(width, height, docking, dockable);
  }

  private void ResetReversibleOutline()
  {
    _outlinePoints = null;
  }

  /// <summary>
  /// Erases the frame by drawing it again, since a reversible line drawn twice restores the screen.
  /// </summary>
  private void RemoveFormRegionReversibleOutline()
  {
    if (_outlinePoints != null)
    {
      this.DrawReversibleFrameRectangle();
    }
    _outlinePoints = null;
  }

  /// <summary>
  /// The window takes the rectangle while the frame is drawn directly on screen in screen
  /// coordinates; the previous frame is erased first so only one is visible.
  /// </summary>
  private void SetFormRegionReversibleOutline(int x, int y, int width, int height, bool docking)
  {
    this.Bounds = new Rectangle(x, y, width, height);

    if (_outlinePoints != null)
    {
      this.DrawReversibleFrameRectangle();
    }

    _outlinePoints = this.GetMovingFormPoints(x, y, width, height, docking);
    this.DrawReversibleFrameRectangle();
  }

  /// <summary>
  /// Draws a line _customPenMetrics pixels thick as that many one-pixel lines centred on the edge;
  /// e.g. 3 gives lines at offsets -1, 0 and +1. Equal Y values mean a horizontal line, anything
  /// else a vertical one.
  /// </summary>
  private void DrawReversibleLine(Point start, Point end)
  {
    Color grayTextColor = Color.FromArgb(232, 232, 232);

    if (start.Y == end.Y)
    {
      start.Y = end.Y = start.Y - _customPenMetrics / 2;
      for (int i = 0; i < _customPenMetrics; ++i)
      {
        ControlPaint.DrawReversibleLine(start, end, grayTextColor);
        start.Offset(0, 1);
        end.Offset(0, 1);
      }
      return;
    }

    start.X = end.X = start.X - _customPenMetrics / 2;
    for (int i = 0; i < _customPenMetrics; ++i)
    {
      ControlPaint.DrawReversibleLine(start, end, grayTextColor);
      start.Offset(1, 0);
      end.Offset(1, 0);
    }
  }

  private void DrawReversibleFrameRectangle()
  {
    for (int i = 0; i < _outlinePoints.Length - 1; ++i)
    {
      this.DrawReversibleLine(_outlinePoints[i], _outlinePoints[i + 1]);
    }
    this.DrawReversibleLine(_outlinePoints[_outlinePoints.Length - 1], _outlinePoints[0]);
  }

  /// <summary>
  /// Region strip around one outline edge, extended by delta (half the pen width) on every side.
  /// E.g. pen 4 and edge (10,5)-(110,5): rectangle at (8,3), size 104x4.
  /// </summary>
  private static Rectangle GetGripRectangle(Point start, Point end)
  {
    int delta = _customPenMetrics / 2;
    Rectangle rect = Rectangle.Empty;

    if (start.Y == end.Y)
    {
      rect.X = Math.Min(start.X, end.X) - delta;
      rect.Y = start.Y - delta;
      rect.Width = Math.Abs(end.X - start.X) + delta * 2;
      rect.Height = delta * 2;
    }
    else
    {
      rect.X = start.X - delta;
      rect.Y = Math.Min(start.Y, end.Y) - delta;
      rect.Width = delta * 2;
      rect.Height = Math.Abs(end.Y - start.Y) + delta * 2;
    }

    return rect;
  }

  /// <summary>
  /// Returns the outline polygon. With diamond it has 8 points: the rectangle, shortened by the tab
  /// depth of 20, plus a tab 50 long starting 10 in from the corner, on the side where the target
  /// panel's tabs are aligned; this needs _dockableTabPanel to be set. Otherwise it has the 4
  /// corners.
  /// </summary>
  private Point[] GetMovingFormPoints(int left, int top, int width, int height, bool diamond)
  {
    Point[] ps;
    if (diamond)
    {
      ps = _pt;

      int dockNotchDepth = 20;
      int dockNotchHeight = 50;
      int riseDelta = 10;

      switch (_dockableTabPanel.Alignment)
      {
        case TabAlignment.Top:
          ps[0] = new Point(left, top + dockNotchDepth);
          ps[1] = new Point(left + riseDelta, top + dockNotchDepth);
          ps[2] = new Point(left + riseDelta, top);
          ps[3] = new Point(left + riseDelta + dockNotchHeight, top);
          ps[4] = new Point(left + riseDelta + dockNotchHeight, top + dockNotchDepth);
          ps[5] = new Point(left + width, top + dockNotchDepth);
          ps[6] = new Point(left + width, top + height);
          ps[7] = new Point(left, top + height);
          break;

        case TabAlignment.Left:
          ps[0] = new Point(left + dockNotchDepth, top);
          ps[1] = new Point(left + width, top);
          ps[2] = new Point(left + width, top + height);
          ps[3] = new Point(left + dockNotchDepth, top + height);
          ps[4] = new Point(left + dockNotchDepth, top + riseDelta + dockNotchHeight);
          ps[5] = new Point(left, top + riseDelta + dockNotchHeight);
          ps[6] = new Point(left, top + riseDelta);
          ps[7] = new Point(left + dockNotchDepth, top + riseDelta);
          break;

        case TabAlignment.Bottom:
          ps[0] = new Point(left, top);
          ps[1] = new Point(left + width, top);
          ps[2] = new Point(left + width, top + height - dockNotchDepth);
          ps[3] = new Point(left + riseDelta + dockNotchHeight, top + height - dockNotchDepth);
          ps[4] = new Point(left + riseDelta + dockNotchHeight, top + height);
          ps[5] = new Point(left + riseDelta, top + height);
          ps[6] = new Point(left + riseDelta, top + height - dockNotchDepth);
          ps[7] = new Point(left, top + height - dockNotchDepth);
          break;

        case TabAlignment.Right:
          ps[0] = new Point(left, top);
          ps[1] = new Point(left + width - dockNotchDepth, top);
          ps[2] = new Point(left + width - dockNotchDepth, top + riseDelta);
          ps[3] = new Point(left + width, top + riseDelta);
          ps[4] = new Point(left + width, top + riseDelta + dockNotchHeight);
          ps[5] = new Point(left + width - dockNotchDepth, top + riseDelta + dockNotchHeight);
          ps[6] = new Point(left + width - dockNotchDepth, top + height);
          ps[7] = new Point(left, top + height);
          break;
      }
    }
    else
    {
      ps = _pts;
      ps[0] = new Point(left, top);
      ps[1] = new Point(left + width, top);
      ps[2] = new Point(left + width, top + height);
      ps[3] = new Point(left, top + height);
    }
    return ps;
  }
  #endregion

  /// <summary>
  /// Scale factor held for IDockHost; -1 until assigned.
  /// </summary>
  float IDockHost.ScaleFactor
  {
    get { return _xyScaling; }
    set { _xyScaling = value; }
  }

  /// <summary>
  /// Reports each scaling step to DpiScaling before the base scaling runs.
  /// </summary>
  protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
  {
    DpiScaling.UpdateScaleFactor(this, factor);
    base.ScaleControl(factor, specified);
  }
}
