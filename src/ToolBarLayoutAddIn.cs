/*
 * Lays out, paints and handles mouse input for one toolbar, wrapping its links into rows or
 * columns and moving whatever does not fit into a "more" drop-down menu. OnLayout picks the area
 * to fill and calls ComputeSize, which sets the orientation and runs HorizontalCalcSize or
 * VerticalCalcSize. Those fill m_toolbarLines with one entry per row and m_layoutLinks with the
 * placed links, then record the overflow index. SetPositionBounds then stretches links to their
 * row thickness and publishes m_layoutLinks as the bar's visible links, while CreateMoreBt fills
 * the more menu with clones of the overflowing links. The shared _updatingLayout counter makes
 * nested OnLayout calls do nothing and suppresses painting mid-layout. The static s_moving flag
 * tracks a toolbar being dragged by its grip.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command;
using C1.Win.Command.Localization;

#region Class ToolBarLayoutAddIn

/// <summary>
/// Holds per-toolbar layout state; s_moving and openCustomizeMenu are static, so a single value is
/// shared by every toolbar using this add-in.
/// </summary>
internal class ToolBarLayoutAddIn : BarAddIn
{
    #region Field

    /// <summary>
    /// One laid-out row, or one column when vertical: Height is its thickness and Count the number
    /// of displayable links placed in it. SetPositionBounds consumes Count links per entry, in
    /// order.
    /// </summary>
    internal class RowInfo
    {
        public int Height;
        public int Count;

        public RowInfo()
        {
        }
    }

    /// <summary>
    /// True between a mouse down on the grip and the matching mouse up; one flag for all instances.
    /// </summary>
    static bool s_moving = false;
    /// <summary>
    /// While this is non-null, OnMouseDown ignores clicks on ordinary links outside customization
    /// mode.
    /// </summary>
    internal static ToolBarCustomizeLink openCustomizeMenu = null;

    /// <summary>
    /// Fallback for ButtonSize values outside the MinButtonSize..MAX_IMAGE_SIZE range.
    /// </summary>
    const int DEF_IMAGE_SIZE = 24;
    internal const int MinButtonSize = 16;
    const int MAX_IMAGE_SIZE = 200;
    const int DRAG_W = 3;
    const int SEPARATOR_HEIGHT = 1;
    const int SEPARATOR_WIDTH = 0;
    const char NEW_LINE_CHAR = '\n';

    static char[] m_newLineChars = new char[] {'\n'};

    C1ToolBar m_toolBar;
    /// <summary>
    /// Square item size, kept equal to m_imageSize by the ButtonSize setter.
    /// </summary>
    System.Drawing.Size m_itemSize;
    /// <summary>
    /// Zero means links keep their measured width; a positive value fixes the width, or caps it
    /// when WrapText is on.
    /// </summary>
    int m_buttonWidth;
    /// <summary>
    /// Set in OnParentChanged when the parent is a FloatingCaptionForm.
    /// </summary>
    bool m_isFloat;
    bool m_fixedLayout;
    int m_imageSize;
    bool m_mouseDown;
    bool m_pressedInside;
    /// <summary>
    /// Link whose command is the "more" menu; created lazily by CreateMoreBt and placed where the
    /// first link that does not fit would go.
    /// </summary>
    C1CommandLink m_moreBt;
    /// <summary>
    /// True when the last layout pass replaced trailing links with m_moreBt.
    /// </summary>
    bool m_overflow;
    bool m_lastHorizontal;
    bool m_relayoutPending;
    /// <summary>
    /// Customize button link; created only when CustomizeButton is on. It sits after the last link,
    /// or inside the more menu on overflow.
    /// </summary>
    ToolBarCustomizeLink m_dropButton;
    /// <summary>
    /// Links before this index are skipped by the layout passes and get empty bounds in
    /// SetPositionBounds.
    /// </summary>
    int m_firstVisibleIndex;
    /// <summary>
    /// Last link index that received a slot; SetPositionBounds sizes only links between
    /// m_firstVisibleIndex and this index.
    /// </summary>
    int m_lastFittingIndex;
    StringFormat m_stringFormat;
    object m_theme;
    /// <summary>
    /// Parent DPI divided by 96: at 144 DPI it is 1.5, so a 24 px minimum row height becomes 36
    /// (main menus excepted).
    /// </summary>
    double m_dpiFactor = 1;

    /// <summary>
    /// Width of the drag grip; reset from the renderer in CalcPadding, or to zero outside ToolBar
    /// style.
    /// </summary>
    int m_chevronGap = 4;

    Point m_mousePos = Point.Empty;
    bool m_horizontal = true;
    Cursor m_normalCursor=Cursors.Default;
    /// <summary>
    /// Grip rectangle; empty when the toolbar is not movable. A left mouse down inside it starts a
    /// toolbar drag.
    /// </summary>
    Rectangle m_sizingRc=Rectangle.Empty;
    /// <summary>
    /// Area covered by the last layout pass, from its starting point; the right-to-left mirroring
    /// measures offsets from its width.
    /// </summary>
    Rectangle m_layoutBounds = Rectangle.Empty;

    Point m_dragPoint=Point.Empty;
    /// <summary>
    /// -1 means no overflow; otherwise the index of the first link moved into the more menu.
    /// </summary>
    int m_overflowIndex = -1;
    /// <summary>
    /// Starts at -2, a value layout never produces, so the first OnLayout always counts as a
    /// change. It is set back to -2 on parent changes, modified links or customization mode to
    /// force a full relayout.
    /// </summary>
    int m_lastOverflowIndex = -2;
    /// <summary>
    /// Size from the previous pass, used to detect a resize for toolbars that neither auto-size nor
    /// dock.
    /// </summary>
    Size m_lastSize=Size.Empty;

    ArrayList m_toolbarLines = new ArrayList();//ArrayList of RowInfo
    /// <summary>
    /// Links in placement order for the current pass, possibly ending with m_moreBt or
    /// m_dropButton; becomes the bar's visible links.
    /// </summary>
    ArrayList m_layoutLinks = new ArrayList();
    /// <summary>
    /// When false and not floating, ComputeSize lays out nothing and returns Size.Empty.
    /// </summary>
    bool m_dockable = true;
    bool m_allLinksFit = true;
    #endregion

    #region Ctor
    /// <summary>
    /// Starts with 24 px square items and no overflow; the toolbar reference is the bar cast to
    /// C1ToolBar.
    /// </summary>
    public ToolBarLayoutAddIn(IBarInternal bar):base(bar)
    {
        m_toolBar = bar as C1ToolBar;
        m_imageSize = DEF_IMAGE_SIZE;
        m_itemSize = new System.Drawing.Size(DEF_IMAGE_SIZE,DEF_IMAGE_SIZE);
        m_overflow = false;
    }
    #endregion

    #region Properties

    public bool IsFloating
    {
        get
        {
            return m_isFloat;
        }
    }

    public bool FixedLayout
    {
        get
        {
            return m_fixedLayout;
        }
        set
        {
            m_fixedLayout = value;
        }
    }

    public int ButtonSize
    {
        get
        {
            return m_imageSize;
        }
        // Out-of-range values fall back to the default rather than clamping: 8 becomes 24, 32
        // stays 32. The item size always follows the result.
        set
        {
            if(value >= MinButtonSize && value <= MAX_IMAGE_SIZE)
            {
                m_imageSize = value;
            }
            else
                m_imageSize = DEF_IMAGE_SIZE;

            m_itemSize.Height = m_imageSize;
            m_itemSize.Width = m_imageSize;
        }
    }

    public int ButtonWidth
    {
        get 
        {
            return m_buttonWidth;
        }
        // Widths of 16 or more are kept. In design mode a width of 1..15 throws. Anything else
        // (zero, negatives, or 1..15 at run time) resets to 0, meaning natural widths.
        set
        {
            if(value >= MinButtonSize)
            {
                m_buttonWidth = value;
            }
            else if (_bar.DesignMode && value > 0)
            {
                throw new C1CommandException(string.Format(Strings.ToolbarButtonWidthLessThen16, MinButtonSize.ToString()));
            }
            else
            {
                m_buttonWidth = 0;
            }
        }
    }

    public override bool CustMode
    {
        get
        {
            return base.CustMode;
        }
        set
        {
            base.CustMode = value;
            // Dropping new items onto the toolbar is allowed only in customization mode with the
            // AllowAddItem option set.
            m_toolBar.AllowDrop  = base.CustMode && (m_toolBar.CustomizeOptions & CustomizeOptionsFlags.AllowAddItem) > 0;
        }
    }

    public bool RelayoutPending
    {
        get
        {
            return m_relayoutPending;
        }
        set
        {
            m_relayoutPending = value;
        }
    }

    /// <summary>
    /// Null until CreateMoreBt has created the more button.
    /// </summary>
    public C1VisibleLinks MoreVisibleLinks
    {
        get
        {
            if (m_moreBt != null)
                return (m_moreBt.Command as C1CommandMenu).VisibleLinkList;

            return null;
        }
    }

    public int FirstLinkIndex
    {
        get
        {
            return m_firstVisibleIndex;
        }
        set
        {
            // Clamps to 0..Count-1 and relayouts only on a real change; with 5 links, 9 becomes 4,
            // and with no links any value becomes 0.
            int newValue = value;
            if (newValue >= _bar.CommandLinks.Count)
                newValue = _bar.CommandLinks.Count-1;
            if (newValue < 0)
                newValue = 0;
            if (m_firstVisibleIndex != newValue)
            {
                m_firstVisibleIndex = newValue;
                OnLayout();
            }
        }
    }

    public bool AllLinksFit
    {
        get { return m_allLinksFit; }
    }
    #endregion

    #region Public and internal methods

    /// <summary>
    /// Layout is suspended while the popup menus take the theme, so ResumeLayoutEx runs a single
    /// OnLayout afterwards. The stored theme is re-applied on every OnPopUp.
    /// </summary>
    public void ApplyTheme(object theme)
    {
        SuspendLayoutEx();

        if (m_moreBt != null && m_moreBt.Command != null && m_moreBt.Command is C1CommandMenu)
        {
            ((C1CommandMenu)m_moreBt.Command).ThemeChanged(theme);
        }

        if (m_dropButton != null && m_dropButton.Command != null && m_dropButton.Command is C1CommandMenu)
        {
            ((C1CommandMenu)m_dropButton.Command).ThemeChanged(theme);
        }

        m_theme = theme;

        ResumeLayoutEx();
    }

    public void RefreshStyle()
    {
        if (m_moreBt != null)
        {
            ((IC1StyledControl)m_moreBt.Command).StyleDescriptorChanged();
        }

        if (m_dropButton != null)
        {
            ((IC1StyledControl)m_dropButton.Command).StyleDescriptorChanged();
        }
    }

    public void SetDockable(bool dockable)
    {
        // Repeated calls with the same value do nothing.
        if (m_dockable == dockable)
            return;

        m_dockable = dockable;

        // A floating toolbar only switches its window's auto-hide and is shown again without
        // activation.
        if (m_isFloat)
        {
            FloatingCaptionForm win = m_toolBar.Parent as FloatingCaptionForm;
            if (win != null)
            {
                win.SetAutoHide(dockable);
                win.ShowWithoutActivate();
            }
        }
        else
        {
            // Docked: relayout first, since ComputeSize depends on m_dockable. When docking is
            // turned back on, the dock re-places the toolbar at its current screen position.
            OnLayout();
            if (dockable && m_toolBar.Parent is C1CommandDock)
            {
                Point point = m_toolBar.Parent.PointToScreen(m_toolBar.Location);
                (m_toolBar.Parent as C1CommandDock).DockOrFloatChild(m_toolBar, point);
            }
        }
    }

    public override StringFormat TextFormat
    {
        get
        {
            // Drop-down menu style shares the common submenu format; otherwise a clone of the
            // toolbar format is cached and updated on each read.
            if (m_toolBar.ToolBarStyle == ToolBarStyleEnum.DropDownMenu)
                return BarAddIn.s_subMenuFormat;

            if(m_stringFormat==null)
                m_stringFormat = BarAddIn.s_toolBarFormat.Clone() as StringFormat;
            switch(m_toolBar.ButtonAlign)
            {
                case StringAlignment.Near:
                    m_stringFormat.Alignment = StringAlignment.Near;
                    break;
                case StringAlignment.Center:
                default:
                    m_stringFormat.Alignment = StringAlignment.Center;
                    break;
                case StringAlignment.Far:
                    m_stringFormat.Alignment = StringAlignment.Far;
                    break;
            }
            // Text may wrap only when WrapText is on and a fixed button width gives it a width to
            // wrap against.
            if (m_toolBar.WrapText && m_toolBar.ButtonWidth>0)
            {
                m_stringFormat.FormatFlags = 0;
            }
            else
            {
                m_stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            }

            return m_stringFormat;
        }
    }

    /// <summary>
    /// In ToolBar style padding scales with the image size: for 24 px, _paddingH is 3 and _paddingV
    /// is 24/16 = 1, never below 1. Other styles use the base padding and no grip gap.
    /// </summary>
    public override void CalcPadding(System.Drawing.Graphics g)
    {
        if(m_toolBar.ToolBarStyle == ToolBarStyleEnum.ToolBar)
        {
            _paddingH = m_imageSize/8;
            _paddingV = m_imageSize/16;
            if(_paddingV==0)
                _paddingV = 1;

            m_chevronGap = ((IC1CommandBar)_bar).Renderer.GetDragWidth();

            _itemSize = m_imageSize;
        }
        else
        {
            base.CalcPadding(g);
            m_chevronGap = 0;
        }
    }

    public override bool Horizontal
    {
        get
        {
            return m_horizontal;
        }
        set
        {
            m_horizontal = value;
        }
    }

    public override void OnInitLayout()
    {
        CreateCustomizeLink();
        UpdateCursor();
    }

    /// <summary>
    /// The SizeAll cursor is set while hovering the grip, so it is never recorded as the cursor to
    /// restore.
    /// </summary>
    public void UpdateCursor()
    {
        if (m_toolBar.Cursor != Cursors.SizeAll)
            m_normalCursor = m_toolBar.Cursor;
    }

    public override void OnLayout()
    {
        // Without a parent the toolbar shows every link unchanged, with no sizing or overflow.
        if(m_toolBar.Parent == null)
        {
            // free floating
            _bar.VisibleLinks.ClearBase();
            _bar.VisibleLinks.AddRange(_bar.CommandLinks);
            return;
        }

        m_dpiFactor = m_toolBar.Parent.GetDpi() / 96.0;
        // Skipped while there is no command holder or it is deserializing, except in design mode.
        if (_bar.CommandHolder == null || _bar.CommandHolder.AddInDeserializing)
        {
            if (!_bar.DesignMode)
                return;
        }

        // Links are being batch-updated; layout waits until they are resumed.
        if (m_toolBar.CommandLinks._suspended > 0)
            return;

        // Only the outermost call lays out; calls made from inside ComputeSize, ResetLinks and
        // others see a positive counter and return.
        if (_updatingLayout == 0)
        {
            _updatingLayout++;
            CreateCustomizeLink();

            // rc is available screen size
            Rectangle rc = new Rectangle(0, 0, 2048, 2048);
            if(m_toolBar.AutoSize)
            {
                if(!_bar.DesignMode)
                {
                    if (m_toolBar.Parent is FloatingCaptionForm)
                    {
                        // Floating: the window's inner bounds limit the layout.
                        rc = ((FloatingCaptionForm)m_toolBar.Parent).InnerBounds();
                    }
                    else
                    {
                        rc = m_toolBar.Parent.ClientRectangle;
                        switch (m_toolBar.Parent.Dock)
                        {
                            case DockStyle.Top:
                            case DockStyle.Bottom:
                                rc.Height = m_toolBar.Parent.ClientRectangle.Height;
                                break;
                            case DockStyle.Left:
                            case DockStyle.Right:
                                rc.Width = m_toolBar.Parent.ClientRectangle.Width;
                                break;
                        }
                    }

                    // Only the part of the parent below the toolbar's top is available.
                    if(m_toolBar.Top < rc.Height)
                        rc.Height -=m_toolBar.Top;
                }

                // An empty parent area falls back to the default area, and so does a popup parent.
                if(rc.Width <= 0 || rc.Height <= 0)
                    rc = new Rectangle(0, 0, 2048, 2048);

                if (m_toolBar.Parent is MenuPopup)
                    rc = new Rectangle(0, 0, 2048, 2048);

                // A floating window no larger than one button has not been sized yet, so the full
                // default area is used.
                if (m_toolBar.Parent is FloatingCaptionForm && rc.Width <= m_imageSize && rc.Height <= m_imageSize)
                {
                    // first time
                    rc = new Rectangle(0, 0, 2048, 2048);
                }
            }
            else
            {
                // Without auto-size the toolbar fills its own client area and overflows within it.
                rc = m_toolBar.ClientRectangle;
            }

            if((_bar.CommandLinks.HasModifiedFlag()) || CustMode)
                m_lastOverflowIndex = -2;

            if(rc.Width > 0)
            {
                // This first pass only measures, to decide below whether anything changed.
                Size newSize = ComputeSize(rc);

                bool resize = false;
                // Auto-sized or docked toolbars compare against their actual size; free fixed-size
                // ones against the size from the previous pass.
                if (this.m_toolBar.AutoSize || m_toolBar.Dock!=DockStyle.None)
                {
                    resize = m_toolBar.Size != newSize;
                }
                else
                {
                    resize = m_lastSize != newSize;
                }
                bool sizeChanged = (m_lastOverflowIndex != m_overflowIndex || m_lastHorizontal != m_horizontal) || resize;

                if(sizeChanged)
                {
                    // On a change the more menu is emptied, measurements are dropped and layout
                    // runs again. The more menu is then refilled from the new overflow index.
                    ResetLinks();

                    m_toolBar.CommandLinks.ResetMeasureCache(true);
                    newSize = ComputeSize(rc);

                    if(m_overflowIndex >= 0)
                        CreateMoreBt(m_overflowIndex);
                    m_toolBar.CommandLinks.ResetMeasureCache(true);
                }

                // With no relayout pending, positioning runs whenever no toolbar is being dragged;
                // during a drag, or with a pending relayout, it runs only on a real change.
                if(!m_relayoutPending)
                    sizeChanged = !s_moving || sizeChanged;
                m_lastOverflowIndex = m_overflowIndex;
                m_lastHorizontal = m_horizontal;
                m_lastSize = newSize;

                if (sizeChanged)
                {
                    SetPositionBounds(true);

                    // Only auto-sized toolbars take the full new size; docked top or bottom
                    // toolbars with Wrap take only the new height and keep their width.
                    if (resize && this.m_toolBar.AutoSize)
                    {
                        this.m_toolBar.Size = newSize;
                    }
                    else if (resize)
                    {
                        if (m_toolBar.Dock == DockStyle.Top || m_toolBar.Dock == DockStyle.Bottom)
                        {
                            if (m_toolBar.Wrap)
                            {
                                m_toolBar.Size = new Size(m_toolBar.Size.Width, newSize.Height);
                            }
                        }
                    }

                    _bar.Invalidate();
                }
            }
            m_relayoutPending = false;
            _updatingLayout--;
        }
    }

    public override void OnPopUp(IBarInternal sender, C1CommandLink link)
    {
        ApplyTheme(m_theme);
        base.OnPopUp(sender, link);
        // Pushing the bar onto the command stack lets OnMouseMove keep tracking hover while its
        // menus are open.
        C1CommandStack.CurrentStack.Push(_bar);
    }

    public override void OnPopDown(bool disposed)
    {
        // Order matters: pop this bar off the command stack before clearing the current item and
        // before the base class closes.
        TimerStop();

        C1CommandStack stk = C1CommandStack.CurrentStack;
        stk.Pop();
        SetCurrentItem(null);
        base.OnPopDown(disposed);

    }

    public override Point ScreenPointToClient(int x, int y)
    {
        return m_toolBar.PointToClient(new Point(x,y));
    }

    public override void OnParentChanged(EventArgs e)
    {
        // Re-evaluated on each reparent, because docking and floating move the toolbar between a
        // dock and a FloatingCaptionForm.
        C1ToolBar tb = _bar as C1ToolBar;
        m_isFloat = tb.Parent is FloatingCaptionForm;
        m_lastOverflowIndex = -2;
        OnLayout();

        // A reparent in the middle of a grip drag ends that drag. If the mouse is still captured,
        // a new drag starts 2 px inside the grip so the drag continues under the new parent.
        if (s_moving)
            MyToolBarMouseUp();

        if (tb.Capture)
        {
            MyToolBarMouseDown(m_sizingRc.Left + 2, m_sizingRc.Top + 2);
        }
        else
        {
            base.OnParentChanged(e);
        }
    }

    public override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        // Nothing is drawn while layout is running or links are suspended, since bounds may be
        // half updated.
        if (_updatingLayout > 0 || e.ClipRectangle.IsEmpty || m_toolBar.CommandLinks._suspended > 0)
            return;

        if (e.ClipRectangle.IntersectsWith(m_toolBar.ClientRectangle))
        {
            // Overall drawing of toolbar
            bool done = false;
            // A DrawBar handler may draw the background itself by setting Done; otherwise the
            // renderer fills it. The border is drawn either way.
            DrawBarEventArgs de = new DrawBarEventArgs(e.Graphics, m_toolBar.ClientRectangle, null, done);
            _bar.OnDrawBar(_bar, de);
            done = de.Done;

            if (!done)
            {
                ((IC1CommandBar)_bar).Renderer.FillToolBarRegion(m_toolBar, m_toolBar.ClientRectangle, e.Graphics);
            }

            m_toolBar.Border.Draw(m_toolBar.ClientRectangle, e.Graphics);

            // drag mark
            if(!m_sizingRc.IsEmpty)
            {
                ((IC1CommandBar)_bar).Renderer.DrawToolBarDragger((C1ToolBar)_bar, e.Graphics, this.m_sizingRc);
            }

        }

        foreach (C1CommandLink l in _bar.VisibleLinks)
        {
            if (l == null || !l.Command.Visible)
                continue;

            if (e.ClipRectangle.IntersectsWith(l.Bounds))
            {
                // Current link: Open if its submenu is open. Otherwise Pressed while the mouse is
                // held down over it in ToolBar style, unless it is an inactive container control,
                // and Selected when not pressed. Every other link is Normal.
                if (l == CurrentCL)
                {
                    if(l.IsSubmenuOpen)
                    {
                        l.SetState(ItemStateEnum.Open);
                    }
                    else if (l.State != ItemStateEnum.Open)
                    {
                        bool inactiveContainer = l.Command is C1CommandControl && !((C1CommandControl)l.Command).CommandActive;
                        l.SetState(m_pressedInside && !inactiveContainer && m_toolBar.ToolBarStyle==ToolBarStyleEnum.ToolBar ? ItemStateEnum.Pressed : ItemStateEnum.Selected);
                    }
                }
                else
                {
                    l.SetState(ItemStateEnum.Normal);
                    l.OverArrow = false;
                }

                // drag
                if (l.CanDragDrop)
                    l.SetState(ItemStateEnum.Dragged);

                DrawItem(l, e.Graphics);
            }
        }
    }

    public override Rectangle Bounds
    {
        get
        {
            return m_toolBar.Bounds;
        }
    }

    /// <summary>
    /// Returns the first visible link with a visible command whose bounds contain the point; null
    /// over gaps and over the grip.
    /// </summary>
    public override C1CommandLink CommandLinkAtPoint(Int32 x, Int32 y)
    {
        foreach (C1CommandLink link in _bar.VisibleLinks)
        {
            if (!link.Command.Visible)
                continue;

            if (link.Bounds.Contains(x, y))
                return link;
        }
        return null;
    }

    public override void OnMouseMove(MouseEventArgs e)
    {
        // Synthetic moves are ignored, and so are moves while the current link has keyboard focus.
        if (!IsRealMouseMove())
            return;
        if (CurrentLinkHasInputFocus)
            return;

        // While dragging the toolbar, the drag continues only with the left button held; any other
        // button state ends it.
        if(s_moving)
        {
            if(e.Button== MouseButtons.Left)
                MyToolBarMouseMove(e);
            else
                MyToolBarMouseUp();
            return;
        }

        bool resetCursor = false;

        C1CommandLink cl = CommandLinkAtPoint(e.X, e.Y);
        bool oldFlag = false;
        if (cl != null)
        {
            oldFlag = cl.OverArrow;
            // The arrow flag is refreshed on every move, and the link is redrawn below only if it
            // changed.
            cl.OverArrow = cl.IsOverArrow(e.X, e.Y);
        }
        if (!m_mouseDown)
        {
            // Hover is tracked only when the bar's parent, or the form holding it, has focus and
            // no menu is open, or when this bar is already on the command stack.
            bool isMouseOverBar = _bar.MasterParent!=null && _bar.MasterParent.ContainsFocus;
            if (!isMouseOverBar && !_bar.DesignMode && _bar.MasterParent!=null && _bar.MasterParent.Parent !=null)
            {
                Form frm = _bar.MasterParent.Parent.FindForm();
                isMouseOverBar = frm!=null && frm.ContainsFocus;
            }
            if ((isMouseOverBar && C1CommandStack.CurrentStack.IsEmpty) || C1CommandStack.CurrentStack.Contains(_bar))
            {
                // record hover
                SetCurrentItem(cl != null && cl.Enabled ? cl : null);
                ShowTooltipWindow(cl, true);

                // The grip shows a move cursor only when no link is under the mouse.
                if (CurrentCL == null && m_sizingRc.Contains(e.X, e.Y))
                {
                    if (m_toolBar.Cursor != Cursors.SizeAll)
                        m_normalCursor = m_toolBar.Cursor;
                    m_toolBar.Cursor = Cursors.SizeAll;
                    resetCursor = true;
                }
            }
        }
        else
        {
            // With the button held, m_pressedInside flips as the pointer leaves or re-enters the
            // pressed link, and only that link is redrawn.
            if (CurrentCL != null)
            {
                if (m_pressedInside != (cl == CurrentCL))
                {
                    m_pressedInside = cl == CurrentCL;
                    _bar.Invalidate(CurrentCL.Bounds);
                }
            }
            else
                m_mouseDown = m_pressedInside = false;
        }

        if(cl !=null)
        {
            if(oldFlag != cl.OverArrow)
                _bar.Invalidate(cl.Bounds);
        }

        // The cursor set for the grip is undone as soon as the pointer leaves it.
        if (!resetCursor && m_toolBar.Cursor != Cursors.Default)
            m_toolBar.Cursor = m_normalCursor;
    }

    public override void OnMouseDown(MouseEventArgs e)
    {
        // Any link drag left over from a previous press is ended first.
        DragFinishClear();

        s_mouseDownOpenedMenu = false;

        // Read before PopDownAllChildren closes menus, so a second click on a menu button whose
        // drop-down was open is treated as a normal click instead of reopening it.
        bool downInDropdown = IsDropDown;
        PopDownAllChildren();
        C1CommandLink cl = CommandLinkAtPoint(e.X, e.Y);
        SetCurrentItem(cl != null && cl.Enabled ? cl : null);


        if (cl == null)
        {
            // A grip drag starts only for an undocked toolbar on a left press inside the grip,
            // with at most this bar on the command stack and no drag already running.
            if (m_toolBar.Dock == DockStyle.None 
                && m_sizingRc.Contains(e.X, e.Y) 
                && e.Button == MouseButtons.Left
                && C1CommandStack.CurrentStack.Count <= 1
                && !s_moving)
                MyToolBarMouseDown(e.X, e.Y);
            return;
        }

        // In customization mode a left press starts dragging the link; nothing is invoked.
        if (CustMode)
        {
            if (e.Button == MouseButtons.Left)
                DragLinkBegin(cl, e.X, e.Y);
            return;
        }

        if(openCustomizeMenu!=null)
            return;

        if (!cl.Command.Enabled)
            return;

        // show command link context
        if (e.Button == MouseButtons.Right)
        {
            if (cl.Command.C1ContextMenu != null)
                cl.Command.C1ContextMenu.ShowContextMenu(m_toolBar, new Point(e.X, e.Y));
            return;
        }

        bool bDD = true;
        if (cl != null && cl.Command is C1CommandMenu && cl.Bar is C1ToolBar)
        {
            bDD &= !downInDropdown;
        }

        bool bNormalClick = true;
        if (cl.HasDropDownArrow(_bar) && bDD)
        {
            // The more button opens on a click anywhere on it; other links open their drop-down
            // only when the click is over their arrow.
            bool inDD = (cl == this.m_moreBt);
            if(!inDD)
            {
                inDD = cl.IsOverArrow(e.X, e.Y);
            }
            if (inDD)
            {
                ParkOnBar();
                InvokeCommandLink(cl, InvokedBy.ToolBarDropDownMouseDown);
                bNormalClick = false;
            }
        }

        // Plain clicks only capture the mouse and show the pressed state; the command is invoked
        // on mouse up.
        if (bNormalClick)
        {
            m_mouseDown = m_pressedInside = true;
            _bar.Invalidate(cl.Bounds);
            m_toolBar.Capture = true;
        }
    }

    public override void OnMouseUp(MouseEventArgs e)
    {
        if(s_moving)
        {
            MyToolBarMouseUp();
            return;
        }

        // The command runs only if the button is released over the same link that was pressed;
        // releasing elsewhere cancels the click.
        if(m_mouseDown)
        {
            m_mouseDown = m_pressedInside = false;

            C1CommandLink cl = CommandLinkAtPoint(e.X, e.Y);
            if (cl != null && cl == CurrentCL)
            {
                InvokeCommandLink(CurrentCL, InvokedBy.ToolBarItemMouseUp);
            }
            else
            {
                SetCurrentItem(null);
                if (cl != null)
                {
                    _bar.Invalidate(cl.Bounds);
                }

            }
        }

        // Needed for mouse over forms that need to be activated (such as browsers).
        // If this is not reset and an open menu is closed by clicking on such a form, the next form
        // does not become active.
        s_mouseDownOpenedMenu = false;
        s_lastMousePos = Point.Empty;
    }


    public override void DrawItem(C1CommandLink l, Graphics g)
    {
        l.Draw(g, _bar);
    }
    public override void NavigateKeyDown()
    {
        base.NavigateKeyDown();
    }

    public override void NavigateKeyUp()
    {
        base.NavigateKeyUp();
    }

    /// <summary>
    /// Text may use 1024 px unless a fixed ButtonWidth applies; then padding on both sides is
    /// removed, plus the image width when text sits beside the image. With width 80, PaddingH 3 and
    /// ItemSize 24, text on the right gets 80 - 6 - 24 = 50 px.
    /// </summary>
    public override System.Drawing.Size MeasureText(System.String s, System.Drawing.Graphics g)
    {
        int cw = 1024;
        if(m_toolBar.ButtonWidth>0)
        {
            cw = m_toolBar.ButtonWidth;
            ButtonLayoutEnum btLayout = ButtonLayoutEnum.TextOnRight;
            if (m_toolBar.ToolBarStyle != ToolBarStyleEnum.DropDownMenu)
            {
                btLayout = m_toolBar.ButtonLayoutCurrent;
            }
            cw -= PaddingH * 2;

            if (btLayout == ButtonLayoutEnum.TextOnLeft || btLayout == ButtonLayoutEnum.TextOnRight)
                cw -= ItemSize;
        }
        SizeF size = g.MeasureString(s, ((IC1StyledControl)_bar).Font, cw, TextFormat);
        // When no room is left for text, the result is zero width at image height.
        if (cw <= PaddingH * 2)
            return new Size(0, m_imageSize);

        return new Size((int)Math.Round(size.Width), (int)Math.Round(size.Height));
    }
    private void SuspendLayoutEx()
    {
        _updatingLayout++;
    }

    /// <summary>
    /// Always calls OnLayout, which does work only once the counter is back at zero.
    /// </summary>
    private void ResumeLayoutEx()
    {
        _updatingLayout--;
        OnLayout();
    }

    private void CreateCustomizeLink()
    {
        // The customize link is created once, the first time CustomizeButton is seen on.
        if (m_dropButton == null && m_toolBar.CustomizeButton)
        {
            m_dropButton = new ToolBarCustomizeLink(_bar as C1ToolBar);
        }

        if (m_toolBar.CustomizeButton && !m_overflow && !_bar.VisibleLinks.Contains(this.m_dropButton))
        {
            m_dropButton.ShowOptionsMenu = true;
        }
    }

    /// <summary>
    /// Raises the layout counter so layout triggered from inside does nothing. CreateMoreBt(-1)
    /// only makes sure the more button exists without filling it.
    /// </summary>
    internal Size ComputeSize(Rectangle input)
    {
        _updatingLayout++;
        Size newSize;
        if (m_dockable || m_isFloat)
        {
            CreateMoreBt(-1);

            _bar.QueryCommandsStatus();

            // Orientation: a toolbar that does not auto-size uses its own Horizontal setting. An
            // auto-sized one follows its dock's orientation, or its Dock side (Left and Right give
            // vertical). A floating one is always horizontal.
            if (!m_toolBar.AutoSize)
                m_horizontal = m_toolBar.Horizontal;
            else if (!m_isFloat)
            {
                C1CommandDock dock = m_toolBar.Parent as C1CommandDock;
                if (dock != null)
                {
                    m_horizontal = dock.Horizontal;
                }
                else
                {
                    switch(m_toolBar.Dock)
                    {
                        case DockStyle.Left:
                        case DockStyle.Right:
                            {
                                m_horizontal = false;
                                break;
                            }
                        case DockStyle.Top:
                        case DockStyle.Bottom:
                            {
                                m_horizontal = true;
                                break;
                            }
                    }
                }

            }
            else
                m_horizontal = true;

            if (m_horizontal)
            {
                newSize = HorizontalCalcSize(input);
            }
            else
            {
                newSize = VerticalCalcSize(input);
            }
            // Links are sized to their rows here but the visible list is left as it is; OnLayout
            // publishes it later.
            SetPositionBounds(false);
        }
        else
        {
            newSize = Size.Empty;
        }
        _updatingLayout--;
        return newSize;
    }

    /// <summary>
    /// Estimates size without placing links. With allLinks false only the first displayable link is
    /// measured, and the rest are represented by one extension arrow. Horizontally, links 30 and 40
    /// wide plus a movable grip gap of 4 give 30 + 40 + 4 + 1 = 75, with height the tallest link,
    /// at least the image size, plus both border widths.
    /// </summary>
    internal Size CalculateSize(bool allLinks)
    {
        int lineLength = 0;
        int maxLinkLen = 0;
        int extArrowWidth = ((IC1CommandBar)_bar).Renderer.GetExtArrowWidth();
        int btCount = 0;
        int frameWidth = ((IC1CommandBar)_bar).Renderer.GetToolbarPadding();
        bool showAll = false;
        if (m_horizontal)
        {
            maxLinkLen = m_imageSize;
            for (int i = 0; i < m_toolBar.CommandLinks.Count; i++)
            {
                C1CommandLink link = m_toolBar.CommandLinks[i];
                if (C1CommandLink.IsDisplayable(link))
                {
                    btCount++;
                    if (allLinks || btCount == 1)
                    {
                        lineLength += link.MeasuredSize.Width;
                        maxLinkLen = Math.Max(maxLinkLen, link.MeasuredSize.Height);
                    }
                    else
                    {
                        showAll = true;
                    }
                }
            }

            if (m_toolBar.Border.IsFrameOff())
                maxLinkLen += frameWidth * 2;
            else
                maxLinkLen += m_toolBar.Border.Width * 2;

            if(m_toolBar.EffectiveMovable)
                lineLength += m_chevronGap + 1;

            if (m_toolBar.CustomizeButton || showAll)
            {
                lineLength += extArrowWidth;
            }
        }
        else
        {
            lineLength = m_imageSize;
            for (int i = 0; i < m_toolBar.CommandLinks.Count; i++)
            {
                C1CommandLink link = m_toolBar.CommandLinks[i];
                if (C1CommandLink.IsDisplayable(link))
                {
                    btCount++;
                    if (allLinks || btCount == 1)
                    {
                        maxLinkLen += link.MeasuredSize.Height;
                        lineLength = Math.Max(lineLength, link.MeasuredSize.Width);
                    }
                    else
                    {
                        showAll = true;
                    }
                }
            }

            if (m_toolBar.Border.IsFrameOff())
                lineLength += frameWidth * 2;
            else
                lineLength += m_toolBar.Border.Width * 2;

            if (m_toolBar.EffectiveMovable)
                maxLinkLen += m_chevronGap;

            if (m_toolBar.CustomizeButton || showAll)
            {
                maxLinkLen += extArrowWidth;
            }
        }

        return new Size(lineLength, maxLinkLen);
    }

    /// <summary>
    /// Clears the visible list and the more menu only when a more button exists; link states are
    /// reset only if the menu held links.
    /// </summary>
    internal void ResetLinks()
    {
        _updatingLayout++;
        m_toolBar.CommandLinks.BeginUpdate();
        // reset menu
        if (m_moreBt != null)
        {
            _bar.VisibleLinks.ClearBase();
            C1CommandMenu menu = m_moreBt.Command as C1CommandMenu;
            if (menu != null && menu.CommandLinks.Count > 0)
            {
                menu.CommandLinks.ClearAll();
                m_toolBar.CommandLinks.ResetLinkStates();
            }
            if (m_toolBar.CustomizeButton && m_dropButton != null)
            {
                // With the menu emptied, the customize button returns to showing its options menu
                // on the toolbar.
                m_dropButton.ShowOptionsMenu = true;
            }
        }
        m_toolBar.CommandLinks.EndUpdate();
        _updatingLayout--;
    }

    private void CreateMoreBt(int start)
    {
        _updatingLayout++;
        C1CommandMenu cm = null;
        // The more menu is built once and keeps its text in step with UIStrings through the event
        // handler below.
        if (m_moreBt == null)
        {
            m_moreBt = new C1CommandLink();
            cm = new C1CommandMenu();
            cm.HideNonRecentLinks = false;
            if (_bar.CommandHolder != null)
            {
                cm.Text = _bar.CommandHolder.UIStrings[UIStringsEnum.More];
                _bar.CommandHolder.UIStrings.CollectionChanged += new EventHandler(UIStrings_CollectionChanged);
            }
            cm.ApplyStyleDescriptor(((IC1StyledControl)_bar).StyleDescriptor);
            ((C1Command)cm).ServiceFlag = CommandRole.MoreMenu;
            cm.LargeMenuDisplay = LargeMenuDisplayEnum.Scroll;
            m_moreBt.Command = cm;
        }
        else
            cm = m_moreBt.Command as C1CommandMenu;
        // Filled only when asked with an index and empty, so repeated calls never duplicate
        // entries; ResetLinks empties it before a refill.
        if (start >= 0 && cm.CommandLinks.Count == 0)
        {
            cm.CloseOnItemClick = m_toolBar.CloseMoreOnItemClick;
            cm.CommandLinks.BeginUpdate();
            // add more bar links
            C1CommandLink link;
            for (int i = start; i < m_toolBar.CommandLinks.Count; i++)
            {
                // Clones every link from the overflow index to the end, displayable or not, so
                // menu items are separate from the toolbar's links.
                link = m_toolBar.CommandLinks[i].Clone(true);
                cm.CommandLinks.Add(link);
            }
            // add Customize Button
            if (m_toolBar.CustomizeButton)
            {
                // The customize button moves into the menu as its last entry, without its own
                // options menu.
                this.m_dropButton.ShowOptionsMenu = false;
                cm.CommandLinks.Add(this.m_dropButton);
            }
            cm.CommandLinks.EndUpdate();
        }

        _updatingLayout--;
    }

    private void UIStrings_CollectionChanged(object sender, EventArgs ex)
    {
        if (m_moreBt != null)
        {
            m_moreBt.Command.Text = ((UIStrings)sender)[UIStringsEnum.More];
        }
    }

    private void MyToolBarMouseDown(int x, int y)
    {
        // The grab point is kept in toolbar coordinates so the same spot stays under the cursor
        // while moving.
        s_moving = true;
        m_dragPoint = new Point(x, y);
        m_toolBar.Capture = true;
        if (m_toolBar.Parent is C1CommandDock)
        {
            (m_toolBar.Parent as C1CommandDock).AddTempPlace(m_toolBar);
        }
    }

    private void MyToolBarMouseMove(MouseEventArgs e)
    {
        // Losing capture, for example to another window, ends the drag.
        if (!m_toolBar.Capture)
        {
            MyToolBarMouseUp();
            return;
        }

        if (m_toolBar.Parent is C1CommandDock)
        {
            // Screen position of the toolbar's origin: a grab at (5,8) with the mouse at client
            // (105,58) gives client (100,50), then converted to screen. The dock is only asked to
            // move it when X or Y exceeds 5.
            Point start = m_toolBar.PointToScreen(new Point(e.X - m_dragPoint.X, e.Y - m_dragPoint.Y));
            if (start.X > 5 || start.Y > 5)
                (m_toolBar.Parent as C1CommandDock).DockOrFloatChild(m_toolBar, start);

            FloatingCaptionForm wnd = m_toolBar.FindForm() as FloatingCaptionForm;
            if (wnd != null)
                wnd.BeginMove();
            if (m_toolBar.Cursor != Cursors.SizeAll)
                m_toolBar.Cursor = Cursors.SizeAll;
        }
    }

    private void MyToolBarMouseUp()
    {
        m_toolBar.Capture = false;
        m_dragPoint = Point.Empty;
        if (s_moving && m_toolBar.Parent is C1CommandDock)
        {
            Point screenPos = Control.MousePosition;

            // The mouse position relative to the parent minus its position relative to the toolbar
            // is the toolbar's location in the parent: (200,10) minus (20,4) anchors it at
            // (180,6).
            Point pos = m_toolBar.Parent.PointToClient(screenPos);
            Point pos1 = m_toolBar.PointToClient(screenPos);
            screenPos = new Point(pos.X - pos1.X, pos.Y - pos1.Y);

            m_toolBar.LayoutAnchor = new Nullable<Point>(screenPos);
            // The other toolbars' current locations are frozen as their anchors before the dock
            // finishes.
            OnOtherReLocate(m_toolBar);

            (m_toolBar.Parent as C1CommandDock).OnEndDock(m_toolBar);
        }
        s_moving = false;
        if (m_toolBar.Parent != null)
        {
            // A toolbar dropped entirely outside its parent's client area is moved back to the
            // origin.
            if (!m_toolBar.Parent.ClientRectangle.IntersectsWith(m_toolBar.Bounds))
            {
                m_toolBar.Location = new Point(0, 0);
            }
        }
    }

    void OnOtherReLocate(C1ToolBar bar)
    {
        // Only horizontal toolbars pin their neighbours.
        if (!Horizontal)
            return;
        foreach (Control c in bar.Parent.Controls)
        {
            if (c is C1ToolBar && c != bar)
            {
                C1ToolBar c1tb = (C1ToolBar)c;
                c1tb.LayoutAnchor = new Nullable<Point>(new Point(c1tb.Location.X, c1tb.Location.Y));
            }
        }
    }

    public override void DragLinkBegin(C1CommandLink cl, int x, int y)
    {
        base.DragLinkBegin(cl, x, y);

        // The more and customize buttons are never dragged; other links only in design mode or
        // with AllowRemoveItem.
        if (cl == this.m_moreBt || cl == this.m_dropButton)
            return;

        if (_bar.DesignMode ||
            (m_toolBar.CustomizeOptions & CustomizeOptionsFlags.AllowRemoveItem) > 0)
        {
            CommandLinkDragger.Begin(cl);
        }
    }

    private void DragFinishClear()
    {
        CommandLinkDragger.EndDrag();
        m_dragPoint = Point.Empty;
    }

    private void NoteLine(int lineHeight, int count)
    {
        RowInfo lineInfo = new RowInfo();
        lineInfo.Height = lineHeight;
        lineInfo.Count = count;
        m_toolbarLines.Add(lineInfo);
    }

    /// <summary>
    /// Always measures as a horizontal layout, whatever the current orientation, and guards the
    /// counter like ComputeSize.
    /// </summary>
    internal Size MeasureSize(Rectangle input)
    {
        _updatingLayout++;

        Size sz = HorizontalCalcSize(input);

        _updatingLayout--;
        return sz;
    }

    internal bool IsOverflowing()
    {
        return m_overflow;
    }

    /// <summary>
    /// If no Graphics can be created, the current size is returned and layout state is left
    /// untouched.
    /// </summary>
    private Size HorizontalCalcSize(Rectangle input)
    {
        Graphics g = null;
        try
        {
            g = m_toolBar.CreateGraphics();
        }
        catch
        {
            return m_toolBar.Size;
        }
        CalcPadding(g);
        int extArrowWidth = ((IC1CommandBar)_bar).Renderer.GetExtArrowWidth();

        // The area shrinks by the border, and by the renderer padding on each side when the frame
        // is off.
        input = m_toolBar.Border.InnerBounds(input);
        int frameWidth = ((IC1CommandBar)_bar).Renderer.GetToolbarPadding();
        if (m_toolBar.Border.IsFrameOff())
        {
            input.Inflate(-frameWidth, -frameWidth);
        }

        Point start = new Point(input.X, input.Y);
        Point oldStart = start;


        // A movable toolbar gets its grip at the left, 3 px below the top; links start 1 px past
        // it.
        if (m_toolBar.EffectiveMovable)
        {
            m_sizingRc.X = start.X;
            m_sizingRc.Y = start.Y + 3;
            m_sizingRc.Width = m_chevronGap;
            start.X = this.m_sizingRc.Right + 1;
        }
        else
        {
            m_sizingRc = Rectangle.Empty;
        }
        m_toolbarLines.Clear();
        // Every row is at least the image size tall, scaled by DPI except for main menus.
        int iBtHeight = m_imageSize;
        if (!(_bar is C1MainMenu))
            iBtHeight = (int)(m_dpiFactor * iBtHeight);
        Size bounds = new Size(iBtHeight, iBtHeight);
        int iTh = iBtHeight;
        // Room kept after the last link for the customize button, if there is one.
        int endOffV = m_toolBar.CustomizeButton ? extArrowWidth : 0;
        int nCount = 0;

        m_overflow = false;
        m_allLinksFit = true;
        m_lastFittingIndex = m_toolBar.CommandLinks.Count - 1;
        m_overflowIndex = -1;
        m_layoutLinks.Clear();
        bool considerNewColumn = m_fixedLayout || m_isFloat;
        bool first = true;

        for (int i = m_firstVisibleIndex; i < m_toolBar.CommandLinks.Count; i++)
        {
            C1CommandLink l = m_toolBar.CommandLinks[i];
            // Each link reserves room for an extension arrow after it, so the more button can
            // still fit; the last link reserves only the customize button.
            int endOffH = i == m_toolBar.CommandLinks.Count - 1 ? endOffV : extArrowWidth;
            if (C1CommandLink.IsDisplayable(l))
            {
                Size lSz = l.Measure(g, _bar);
                if (this.m_buttonWidth > 0)
                {
                    // A fixed ButtonWidth replaces the measured width, or with WrapText only caps
                    // it.
                    if (!m_toolBar.WrapText)
                    {
                        lSz.Width = this.m_buttonWidth;
                    }
                    else if (lSz.Width > this.m_buttonWidth)
                    {
                        lSz.Width = this.m_buttonWidth;
                    }
                }

                if (i < m_toolBar.CommandLinks.Count - 1)
                {
                    // Free-standing toolbars that do not auto-size, including floating ones,
                    // reserve nothing after links other than the last.
                    if (m_toolBar.AutoSize == false || m_isFloat)
                    {
                        if (m_toolBar.Dock == DockStyle.None)
                            endOffH = 0;
                    }
                }

                // Parsed as (NewColumn break, never on the first placed link, in fixed or floating
                // layouts) or (link plus reserve passing the right edge). With the edge at 200 and
                // start at 50, a 120 px link with a 13 px reserve ends at 183 and fits; the next
                // 40 px link reaches 223 and breaks.
                bool start2Newline = considerNewColumn && l.NewColumn && !first || start.X + lSz.Width + endOffH > input.Right;
                first = false;
                if (start2Newline)
                {
                    if (!considerNewColumn || i > 0)
                    {
                        // Auto-sized or docked fixed/floating layouts wrap to a new row and record
                        // the finished one; every other break is an overflow.
                        if (considerNewColumn && (m_toolBar.AutoSize || m_toolBar.Dock != DockStyle.None))
                        {
                            start.X = input.X;
                            start.Y += iTh;
                            NoteLine(iTh, nCount);
                            iTh = 0;
                            nCount = 0;
                        }
                        else
                        {
                            // Overflow: a free toolbar that does not auto-size just stops.
                            // Otherwise m_moreBt takes this link's place, extension-arrow wide and
                            // as tall as the current row.
                            m_allLinksFit = false;
                            m_lastFittingIndex = i - 1;
                            l.SetBounds(Rectangle.Empty);
                            if (!m_toolBar.AutoSize && m_toolBar.Dock == DockStyle.None)
                                break;

                            m_overflow = true;
                            m_overflowIndex = i;
                            l = m_moreBt;
                            lSz.Width = extArrowWidth;
                            lSz.Height = iTh;
                        }
                    }
                }

                // The row height grows to the tallest link in the row.
                iTh = Math.Max(iTh, lSz.Height);
                l.SetBounds(new Rectangle(start, lSz));
                m_layoutLinks.Add(l);

                nCount++;

                start.X += lSz.Width;
            }

            if (m_overflow)
                endOffV = 0;
            // The end reserve counts toward the width only after the last link, and drops to zero
            // once overflowed; overflow also ends the loop.
            endOffH = i < m_toolBar.CommandLinks.Count - 1 ? 0 : endOffV;
            bounds.Width = Math.Max(bounds.Width, start.X + endOffH);
            bounds.Height = Math.Max(bounds.Height, start.Y + iTh);
            if (m_overflow)
                break;
        }
        // The last row is recorded here, since rows are noted only when a new one starts.
        NoteLine(iTh, nCount);

        if (m_toolBar.EffectiveMovable && this.m_toolbarLines.Count > 0)
        {
            // The grip spans the first row minus 3 px at the top and bottom.
            this.m_sizingRc.Height = ((RowInfo)this.m_toolbarLines[0]).Height - 6;
        }

        // On overflow the customize button lives inside the more menu, so it is placed on the
        // toolbar only when everything fits.
        if (m_toolBar.CustomizeButton && !m_overflow)
        {
            m_dropButton.SetBounds(new Rectangle(start, new Size(extArrowWidth, iTh)));
            m_layoutLinks.Add(m_dropButton);
        }

        g.Dispose();

        // Layout bounds exclude the frame; the returned size adds the frame, plus the renderer
        // padding when the frame is off.
        this.m_layoutBounds = new Rectangle(oldStart, bounds);
        bounds = m_toolBar.Border.CalcFrameSize(bounds);

        if (m_toolBar.Border.IsFrameOff())
        {
            bounds.Width += frameWidth;
            bounds.Height += frameWidth;
        }

        return bounds;
    }

    /// <summary>
    /// Mirror of the horizontal pass, stacking links top to bottom in a single column. If no
    /// Graphics can be created, the current size is returned.
    /// </summary>
    private Size VerticalCalcSize(Rectangle input)
    {
        Graphics g = null;
        try
        {
            g = m_toolBar.CreateGraphics();
        }
        catch
        {
            return m_toolBar.Size;
        }
        CalcPadding(g);
        int extArrowWidth = ((IC1CommandBar)_bar).Renderer.GetExtArrowWidth();

        input = m_toolBar.Border.InnerBounds(input);
        int frameWidth = ((IC1CommandBar)_bar).Renderer.GetToolbarPadding();
        if (m_toolBar.Border.IsFrameOff())
        {
            input.Inflate(-frameWidth, -frameWidth);
        }
        Point start = new Point(input.X, input.Y);
        // The grip sits at the top, 3 px in from the left, and links start right below it.
        if (m_toolBar.EffectiveMovable)
        {
            m_sizingRc.X = start.X + 3;
            m_sizingRc.Y = start.Y;
            m_sizingRc.Height = m_chevronGap;
            start.Y = this.m_sizingRc.Bottom;
        }
        else
        {
            m_sizingRc = Rectangle.Empty;
        }
        Point oldStart = start;

        m_toolbarLines.Clear();

        int iBtHeight = m_imageSize;
        if (!(_bar is C1MainMenu))
            iBtHeight = (int)(m_dpiFactor * iBtHeight);
        Size bounds = new Size(iBtHeight, iBtHeight);

        int iTth = iBtHeight;
        int endOffV = m_toolBar.CustomizeButton ? extArrowWidth : 0;
        int nCount = 0;

        m_overflow = false;
        m_overflowIndex = -1;
        m_allLinksFit = true;
        m_lastFittingIndex = m_toolBar.CommandLinks.Count - 1;
        m_layoutLinks.Clear();

        for (int i = m_firstVisibleIndex; i < m_toolBar.CommandLinks.Count; i++)
        {
            C1CommandLink cl = m_toolBar.CommandLinks[i];
            int endOffH = i == m_toolBar.CommandLinks.Count - 1 ? endOffV : extArrowWidth;
            if (C1CommandLink.IsDisplayable(cl))
            {
                Size lSz = cl.Measure(g, _bar);
                // Fixed layouts never reserve room after a link; neither do free toolbars that do
                // not auto-size, except on the last link.
                if (m_fixedLayout || i < m_toolBar.CommandLinks.Count - 1 && !m_toolBar.AutoSize && m_toolBar.Dock == DockStyle.None)
                    endOffH = 0;
                bool start2Newline;
                // Auto-sized or docked toolbars break when the link plus reserve passes the
                // bottom. Others break when less than 10 px remain. The link at index 0 never
                // breaks.
                if (m_toolBar.AutoSize || m_toolBar.Dock != DockStyle.None)
                {
                    start2Newline = start.Y + lSz.Height + endOffH > input.Bottom && i > 0;
                }
                else
                {
                    start2Newline = start.Y + 10 > input.Bottom && i > 0;

                }
                if (start2Newline)
                {
                    m_allLinksFit = false;
                    m_lastFittingIndex = i - 1;
                    cl.SetBounds(Rectangle.Empty);
                    // Toolbars that do not auto-size stop if free or fixed; otherwise m_moreBt
                    // takes the slot, extension-arrow tall and column wide, 1 px lower.
                    if (!m_toolBar.AutoSize && (m_toolBar.Dock == DockStyle.None || m_fixedLayout))
                    {
                        break;
                    }

                    m_overflow = true;
                    cl = m_moreBt;
                    m_overflowIndex = i;
                    lSz.Height = extArrowWidth;
                    lSz.Width = iTth;
                    start.Y += 1;
                }
                else if (!m_toolBar.AutoSize && start.Y + lSz.Height > input.Bottom && i == this.m_toolBar.CommandLinks.Count - 1)
                {
                    m_allLinksFit = false;
                }

                iTth = Math.Max(iTth, lSz.Width);
                // Without auto-size every link takes the full inner width minus 2, whatever its
                // measured width.
                if (!this.m_toolBar.AutoSize)
                    iTth = input.Width - 2;
                lSz.Width = iTth;
                cl.SetBounds(new Rectangle(start, lSz));
                m_layoutLinks.Add(cl);

                start.Y = start.Y + cl.Bounds.Height;
                nCount++;
            }
            else
            {
                // Hidden links get empty bounds so the extent checks below ignore them.
                cl.SetBounds(Rectangle.Empty);
            }

            bounds.Width = Math.Max(bounds.Width, cl.Bounds.Right);
            bounds.Height = Math.Max(bounds.Height, cl.Bounds.Bottom);
            if (m_overflow)
                break;
        }
        // The single column is recorded with the width actually used.
        if (this.m_toolBar.AutoSize)
        {
            NoteLine(iTth, nCount);
        }
        else
        {
            NoteLine((input.Width) - 2, nCount);
        }

        if (m_toolBar.EffectiveMovable)
        {
            // The grip spans the column minus 3 px on each side.
            this.m_sizingRc.Width = iTth - 6;
        }

        if (m_toolBar.CustomizeButton && !m_overflow)
        {
            m_dropButton.SetBounds(new Rectangle(start, new Size(iTth, extArrowWidth)));
            m_layoutLinks.Add(m_dropButton);
            bounds.Height = Math.Max(bounds.Height, this.m_dropButton.Bounds.Bottom);
        }
        g.Dispose();


        this.m_layoutBounds = new Rectangle(oldStart, bounds);
        bounds = m_toolBar.Border.CalcFrameSize(bounds);
        if (m_toolBar.Border.IsFrameOff())
        {
            bounds.Width += frameWidth;
            bounds.Height += frameWidth;
        }

        return bounds;
    }

    /// <summary>
    /// Walks the same links as the layout pass, stretching each to its row thickness: height when
    /// horizontal, width when vertical. With rows {30 high, 3 links} and {24 high, 2 links}, the
    /// first three links in range get height 30 and the next two 24.
    /// </summary>
    private void SetPositionBounds(bool visibleMore)
    {
        // Nothing to do before any layout pass has recorded rows.
        if (m_toolbarLines.Count == 0)
            return;

        _updatingLayout++;

        int cur = 0;
        int curLine = 0;
        RowInfo toolbarLine = (RowInfo)m_toolbarLines[curLine];
        int len = toolbarLine.Height;
        for (int i = 0; i < m_toolBar.CommandLinks.Count; i++)
        {
            C1CommandLink link = m_toolBar.CommandLinks[i];
            if (!C1CommandLink.IsDisplayable(link))
                continue;

            if (i >= m_firstVisibleIndex && i <= m_lastFittingIndex)
            {
                // The overflowing link ends the walk. When the more button is shown, that link's
                // nested control is also hidden first.
                if (m_overflow && i == m_overflowIndex)
                {
                    if (!visibleMore)
                        break;

                    link.PositionNestedControl(Rectangle.Empty);
                    break;
                }

                // Moves to the next row once this row's Count is used up; the last row absorbs any
                // remaining links.
                if (cur >= toolbarLine.Count && curLine < m_toolbarLines.Count - 1)
                {
                    cur = 0;
                    curLine++;
                    toolbarLine = (RowInfo)this.m_toolbarLines[curLine];
                    len = toolbarLine.Height;
                }
                Size z;
                if (m_horizontal)
                {
                    z = new Size(link.Bounds.Width, len);
                }
                else
                {

                    z = new Size(len, link.Bounds.Height);
                }
                link.SetSize(z.Width, z.Height);
                cur++;
            }
            else
            {
                // Links outside the shown range get empty bounds; their nested controls are hidden
                // only when publishing.
                link.SetBounds(Rectangle.Empty);
                if (visibleMore)
                    link.PositionNestedControl(Rectangle.Empty);
            }
        }
        if(this.m_horizontal && _bar.RightToLeft != RightToLeft.No)
        {
            ResetControlPositionForRightToLeftForToolbar();
        }

        // The visible list is replaced only if it differs, and each link then lays out and
        // positions its nested control at its new bounds.
        if (visibleMore && !_bar.VisibleLinks.SameLinksAs(m_layoutLinks))
        {
            _bar.VisibleLinks.ClearBase();
            _bar.VisibleLinks.AddRange(m_layoutLinks);
            for (int i = 0; i < _bar.VisibleLinks.Count; i++)
            {
                C1CommandLink link = _bar.VisibleLinks[i];
                link.Layout(m_toolBar);
                link.PositionNestedControl(link.Bounds);
            }
        }

        _updatingLayout--;
    }

    /// <summary>
    /// Mirrors a horizontal layout row by row: each row restarts at the layout width minus the grip
    /// width, and links are placed leftward. With width 300, grip 4 and links 40 and 60, the grip
    /// moves to x 296 and the links to 256 and 196.
    /// </summary>
    private void ResetControlPositionForRightToLeftForToolbar()
    {
        if(this.m_layoutBounds.Width == 0 || this.m_horizontal == false)
        {
            return;
        }
        int offset = this.m_layoutBounds.Width - this.m_sizingRc.Width;
        if (!this.m_sizingRc.IsEmpty)
        {
            this.m_sizingRc.X = offset;
        }
        int Y = -1;
        for (int X = 0; X < m_layoutLinks.Count; X++)
        {
            C1CommandLink link = m_layoutLinks[X] as C1CommandLink;
            // A larger Y marks the start of a new row, so the offset goes back to the right edge.
            if (link.Bounds.Y > Y)
            {
                Y = link.Bounds.Y;
                offset = this.m_layoutBounds.Width - this.m_sizingRc.Width;
            }
            offset -= link.Bounds.Width;
            link.SetLocation(offset, link.Bounds.Y);
        }
    }
    #endregion
}
#endregion
