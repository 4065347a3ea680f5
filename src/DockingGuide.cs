using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Util.Win;
using C1.Win.Command;
using Properties = C1.Win.Command.Properties;

internal class DockingGuide : Form
{
    /// <summary>
    /// Builds the hidden guide window. No dock or tab is attached yet, so _style falls back to
    /// VS2005 and the first UpdateRegion gives the window an unrestricted region.
    /// </summary>
    public DockingGuide()
    {
        // User painting with double buffering, so the bitmaps and hot highlights redraw without
        // flicker while the mouse moves.
        this.SetStyle(
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.OptimizedDoubleBuffer |
            ControlStyles.UserPaint, true);

        // Manual placement lets the SetBounds call in ShowOver put the window exactly over the
        // target's client area.
        StartPosition = FormStartPosition.Manual;
        ShowInTaskbar = false;
        // BackColor and TransparencyKey are the same color, so every pixel OnPaint leaves
        // untouched, and every bitmap pixel of that color, shows through. GetBitmapPath uses the
        // same key to find the opaque parts of a bitmap.
        BackColor = Color.FromArgb(255, 0, 255);
        TransparencyKey = Color.FromArgb(255, 0, 255);
        FormBorderStyle = FormBorderStyle.None;
        // Keeps the guide above the windows being docked while a drag is in progress.
        TopMost = true;
        UpdateRegion();
    }
    #region Properties

    /// <summary>
    /// Edge arrows are offered in two cases. When only a dock site inside a floating form is
    /// attached, the dock's AutoDockLeft flag must be set, its docking manager must allow all
    /// anchors, and the floating form must not be detached. Otherwise the flag of the attached dock
    /// decides, and with no target the result is false. The other three CanDock properties apply
    /// the same rule to their own edge.
    /// </summary>
    public bool CanDockLeft
    {
        get
        {
            if (_dock == null && _dockSite != null)
            {
                // The attach methods set _dockSite only for a dock whose parent is a
                // FloatingDockForm, so this cast matches the form that hosts the dock.
                FloatingDockForm host = _dockSite.Parent as FloatingDockForm;
                AllowedAnchors allowed = DockingManagerList.GetManagersForControl(_dockSite).MaxAllowedAnchors;
                return _dockSite.AutoDockLeft && allowed == AllowedAnchors.All && !host.Detached;
            }
            return (_dock != null && _dock.AutoDockLeft);
        }
    }
    public bool CanDockRight
    {
        get
        {
            if (_dock == null && _dockSite != null)
            {
                FloatingDockForm host = _dockSite.Parent as FloatingDockForm;
                AllowedAnchors allowed = DockingManagerList.GetManagersForControl(_dockSite).MaxAllowedAnchors;
                return _dockSite.AutoDockRight && allowed == AllowedAnchors.All && !host.Detached;
            }
            return (_dock != null && _dock.AutoDockRight);
        }
    }
    public bool CanDockBottom
    {
        get
        {
            if (_dock == null && _dockSite != null)
            {
                FloatingDockForm host = _dockSite.Parent as FloatingDockForm;
                AllowedAnchors allowed = DockingManagerList.GetManagersForControl(_dockSite).MaxAllowedAnchors;
                return _dockSite.AutoDockBottom && allowed == AllowedAnchors.All && !host.Detached;
            }
            return (_dock != null && _dock.AutoDockBottom);
        }
    }
    public bool CanDockTop
    {
        get
        {
            if (_dock == null && _dockSite != null)
            {
                FloatingDockForm host = _dockSite.Parent as FloatingDockForm;
                AllowedAnchors allowed = DockingManagerList.GetManagersForControl(_dockSite).MaxAllowedAnchors;
                return _dockSite.AutoDockTop && allowed == AllowedAnchors.All && !host.Detached;
            }
            return (_dock != null && _dock.AutoDockTop);
        }
    }

    /// <summary>
    /// True only for a tab attached through AttachToTab whose tab control is not floating.
    /// </summary>
    public bool IsTabDocked
    {
        get { return _tabParent != null && !_tabParent.Floating; }
    }
    /// <summary>
    /// &amp;&amp; binds tighter than ||. The result is true either for a fill-docked dock with no
    /// tab attached, or for an attached tab that is floating.
    /// </summary>
    public bool IsFloatingDock
    {
        get { return _tabParent == null && _dock != null && _dock.Dock == DockStyle.Fill || _tabParent != null && _tabParent.Floating; }
    }
    /// <summary>
    /// Returns the area the center diamond is centered on. For a tab this is its own client
    /// rectangle, which matches the window because ShowOver(tab) covers exactly that area. For a
    /// dock it is the dock's Bounds in its parent's coordinates, which are the guide's client
    /// coordinates once ShowOver(dock.Parent) has run.
    /// </summary>
    public Rectangle HostBounds
    {
        get
        {
            if (_tabParent != null)
                return _tabParent.ClientRectangle;
            else
                return _dock.Bounds;
        }
    }
    /// <summary>
    /// Centers the center bitmap in HostBounds using integer division. For example, a 400×300 host
    /// and an 88×88 bitmap give a rectangle at (156, 106).
    /// </summary>
    public Rectangle CenterBounds
    {
        get
        {
            int width = _ctrBitmap.Width;
            int height = _ctrBitmap.Height;
            int top = HostBounds.Top + (HostBounds.Height - height) / 2;
            return new Rectangle(HostBounds.Left + (HostBounds.Width - width) / 2, top, width, height);
        }
    }
    /// <summary>
    /// Builds a new Region on each read, so the caller owns it.
    /// </summary>
    public Region HostRegion
    {
        get { return new Region(HostBounds); }
    }
    /// <summary>
    /// Places the left arrow 20 pixels (the value of EdgeMargin) in from the left edge of the guide
    /// window, centered vertically. The other edge arrows follow the same scheme.
    /// </summary>
    public Rectangle LeftBounds
    {
        get
        {
            int width = _leftBitmap.Width;
            int height = _leftBitmap.Height;
            int left = 20;
            int top = (ClientRectangle.Height - height) / 2;
            return new Rectangle(left, top, width, height);
        }
    }
    /// <summary>
    /// Right-aligns the arrow 20 pixels from the right edge. For example, a 500-pixel-wide client
    /// area and a 32-pixel bitmap give left = 500 − 32 − 20 = 448.
    /// </summary>
    public Rectangle RightBounds
    {
        get
        {
            int width = _rightBitmap.Width;
            int height = _rightBitmap.Height;
            int left = ClientRectangle.Width - width - 20;
            int top = (ClientRectangle.Height - height) / 2;
            return new Rectangle(left, top, width, height);
        }
    }
    public Rectangle TopBounds
    {
        get
        {
            int width = _upBitmap.Width;
            int height = _upBitmap.Height;
            int left = ClientRectangle.Left + (ClientRectangle.Width - width) / 2;
            int top = 20;
            return new Rectangle(left, top, width, height);
        }
    }
    public Rectangle BottomBounds
    {
        get
        {
            int width = _downBitmap.Width;
            int height = _downBitmap.Height;
            int left = ClientRectangle.Left + (ClientRectangle.Width - width) / 2;
            int top = ClientRectangle.Height - height - 20;
            return new Rectangle(left, top, width, height);
        }
    }
    /// <summary>
    /// The diamond arrow rectangles sit inside CenterBounds. OnPaint uses them to draw hot overlays
    /// and outlines, and HitTestZone uses them to tell the four tab-split zones apart from the
    /// center.
    /// </summary>
    public Rectangle DiamondTopBounds
    {
        get
        {
            int width = _upBitmap.Width;
            int height = _upBitmap.Height;
            int left = CenterBounds.Left + (_ctrBitmap.Width - _leftBitmap.Width) / 2;
            int top = CenterBounds.Top;
            return new Rectangle(left, top, width, height);
        }
    }
    public Rectangle DiamondBottomBounds
    {
        get
        {
            int width = _downBitmap.Width;
            int height = _downBitmap.Height;
            int left = CenterBounds.Left + (_ctrBitmap.Width - _downBitmap.Width) / 2;
            int top = CenterBounds.Top + (_ctrBitmap.Height - _downBitmap.Height);
            return new Rectangle(left, top, width, height);
        }
    }
    public Rectangle DiamondLeftBounds
    {
        get
        {
            int width = _leftBitmap.Width;
            int height = _leftBitmap.Height;
            int left = CenterBounds.Left;
            int top = CenterBounds.Top + (_ctrBitmap.Height - _leftBitmap.Height) / 2;
            return new Rectangle(left, top, width, height);
        }
    }
    /// <summary>
    /// Aligned to the right edge of CenterBounds and centered vertically within the center bitmap's
    /// height.
    /// </summary>
    public Rectangle DiamondRightBounds
    {
        get
        {
            int width = _rightBitmap.Width;
            int height = _rightBitmap.Height;
            int left = CenterBounds.Right - width;
            int top = CenterBounds.Top + (_ctrBitmap.Height - height) / 2;
            return new Rectangle(left, top, width, height);
        }
    }
    /// <summary>
    /// Centers the hot center bitmap inside the center bitmap. OnPaint reads this only in Image
    /// mode, and VS2008 is the one style whose _ctrHotBitmap is not null.
    /// </summary>
    public Rectangle DiamondCenterBounds
    {
        get
        {
            int width, height, top;
            if (_cHBitmap != null)
            {
                width = _ctrHotBitmap.Width;
                height = _ctrHotBitmap.Height;
                top = CenterBounds.Top + (_ctrBitmap.Height - height) / 2;
                return new Rectangle(CenterBounds.Left + (_ctrBitmap.Width - width) / 2, top, width, height);
            }
            else
            {
                int left3 = CenterBounds.Left + 3;
                int width3 = CenterBounds.Width / 3 - 3;
                int height3 = CenterBounds.Height / 3 - 3;
                int top3 = DiamondCenterBounds.Top;
                int top2 = top3 + CenterBounds.Height / 3;
                return new Rectangle(left3, top2, width3, height3);
            }
        }
    }
    /// <summary>
    /// Moves each DiamondOutline point, which is relative to the center bitmap's top-left corner,
    /// into guide client coordinates by adding CenterBounds' origin.
    /// </summary>
    public Point[] DiamondPolygon
    {
        get
        {
            int offsetX = CenterBounds.Left;
            int offsetY = CenterBounds.Top;
            Size sizeOffset = new Size(offsetX, offsetY);
            Point[] points = new Point[DiamondOutline.Length];
            for (int i = 0; i < DiamondOutline.Length; i++)
            {
                points[i] = Point.Add(DiamondOutline[i], sizeOffset);
            }
            return points;
        }
    }
    /// <summary>
    /// Returns a new GraphicsPath on each read, built from DiamondPolygon. HitTestZone uses it to
    /// test whether a point lies inside the diamond.
    /// </summary>
    public GraphicsPath DiamondPath
    {
        get
        {
            GraphicsPath gp = new GraphicsPath();
            gp.AddPolygon(DiamondPolygon);
            return gp;
        }
    }
    #endregion

    /// <summary>
    /// Moves a side dock to the highest child index below any trailing run of top- or bottom-docked
    /// menu, ribbon or status bars and fixed C1CommandDocks. WinForms lays out docked children from
    /// the highest index down, so those bars keep the outermost edge and the dock comes next.
    /// </summary>
    private void ArrangeDockOrder(Control control)
    {
        // A null control or one without a parent is ignored. This lets GetTargetBounds pass the
        // result of GetSideDock without checking it.
        if (control == null || control.Parent == null)
            return;
        int index = control.Parent.Controls.GetChildIndex(control);
        // Walks down from the last child and stops at the first child that is neither a bar nor a
        // fixed dock. If every child down to the control itself qualifies, the loop ends at index
        // − 1.
        int i = control.Parent.Controls.Count - 1;
        for (; i >= index; i--)
        {
            Control child = control.Parent.Controls[i];
            bool fixedDock = child is C1CommandDock && ((C1CommandDock)child).IsFixedDock;
            string typeName = child.GetType().Name;
            // Bars are recognized by type name, or by being a StatusStrip, and count only when
            // docked Top or Bottom.
            bool bar = (typeName.Contains("Menu") || typeName.Contains("Ribbon") || child is StatusStrip || typeName.Contains("StatusBar"))
                && (child.Dock == DockStyle.Top || child.Dock == DockStyle.Bottom);
            if (!(bar | fixedDock))
                break;
        }
        control.Parent.Controls.SetChildIndex(control, i);
    }

    /// <summary>
    /// Maps the current hot zone to a DockStyle. Both tab fill zones give Fill, each edge zone and
    /// its tab-split twin give the same side, and None or any other zone gives DockStyle.None.
    /// </summary>
    internal DockStyle ToDockStyle()
    {
        DockStyle style = DockStyle.None;
        switch (CurrentZone)
        {
            case DockZone.TabFill:
            case DockZone.TabAll:
                style = DockStyle.Fill;
                break;
            case DockZone.Left:
            case DockZone.TabLeft:
                style = DockStyle.Left;
                break;
            case DockZone.Right:
            case DockZone.TabRight:
                style = DockStyle.Right;
                break;
            case DockZone.Top:
            case DockZone.TabTop:
                style = DockStyle.Top;
                break;
            case DockZone.Bottom:
            case DockZone.TabBottom:
                style = DockStyle.Bottom;
                break;
        }
        return style;
    }

    /// <summary>
    /// Computes the screen rectangle previewing where a dragged window of the given width and
    /// height would land in the current zone. With no hot zone the result is Rectangle.Empty.
    /// </summary>
    public Rectangle GetTargetBounds(int width, int height)
    {
        Rectangle bounds = Rectangle.Empty;
        // Edge zones first find the space to split. Without a dock this is the guide's own screen
        // bounds. With a dock it is the parent's client area, trimmed to the outer edges of the
        // side docks and then converted to screen coordinates.
        if (CurrentZone == DockZone.Left || CurrentZone == DockZone.Right || CurrentZone == DockZone.Top || CurrentZone == DockZone.Bottom)
        {
            if (_dock == null)
            {
                bounds = Bounds;
            }
            else
            {
                Control parent = _dock.Parent;
                bounds = parent.ClientRectangle;
                // Each side dock is reordered by ArrangeDockOrder before its edge is read. When no
                // side dock exists, that edge stays at the parent's client edge.
                C1CommandDock side = _dock.GetSideDock(DockStyle.Left, true);
                ArrangeDockOrder(side);
                if (side != null)
                    bounds.X = side.Left;
                side = _dock.GetSideDock(DockStyle.Right, true);
                ArrangeDockOrder(side);
                if (side != null)
                    bounds.Width = side.Right - bounds.X;
                side = _dock.GetSideDock(DockStyle.Top, true);
                ArrangeDockOrder(side);
                if (side != null)
                    bounds.Y = side.Top;
                side = _dock.GetSideDock(DockStyle.Bottom, true);
                ArrangeDockOrder(side);
                if (side != null)
                    bounds.Height = side.Bottom - bounds.Y;
                bounds = parent.RectangleToScreen(bounds);
            }
        }
        // Tab-split zones take one half of the tab's screen rectangle and read _tabParent, so they
        // rely on AttachToTab having set it. Edge zones limit the requested size to half the
        // available span.
        switch (CurrentZone)
        {
            case DockZone.TabFill:
            case DockZone.TabAll:
                if (_tabParent != null)
                    bounds = _tabParent.RectangleToScreen(_tabParent.ClientRectangle);
                else
                    bounds = _dock.RectangleToScreen(_dock.ClientRectangle);
                break;
            case DockZone.TabLeft:
                bounds = _tabParent.RectangleToScreen(_tabParent.ClientRectangle);
                // For example, a 600-pixel-wide tab at screen x 100 gives TabLeft (100, width
                // 300), and TabRight gives (400, width 300).
                bounds.Width = bounds.Width / 2;
                break;
            case DockZone.TabRight:
                bounds = _tabParent.RectangleToScreen(_tabParent.ClientRectangle);
                bounds.Width = bounds.Width / 2;
                bounds.X = bounds.X + bounds.Width;
                break;
            case DockZone.TabTop:
                bounds = _tabParent.RectangleToScreen(_tabParent.ClientRectangle);
                bounds.Height = bounds.Height / 2;
                break;
            case DockZone.TabBottom:
                bounds = _tabParent.RectangleToScreen(_tabParent.ClientRectangle);
                bounds.Height = bounds.Height / 2;
                bounds.Y = bounds.Y + bounds.Height;
                break;
            case DockZone.Left:
                // For example, an 800-pixel span with a requested width of 300 gives 300, while a
                // requested width of 500 is cut to 400.
                bounds.Width = Math.Min(bounds.Width / 2, width);
                break;
            case DockZone.Right:
                int rightWidth = Math.Min(bounds.Width / 2, width);
                bounds.X = bounds.Right - rightWidth;
                bounds.Width = rightWidth;
                break;
            case DockZone.Top:
                // A span with no height, such as an empty parent, falls back to the requested
                // height rather than zero.
                if (bounds.Height > 0)
                    bounds.Height = Math.Min(bounds.Height / 2, height);
                else
                    bounds.Height = height;
                break;
            case DockZone.Bottom:
                // Takes the smaller of half the span and the requested height, then aligns that
                // height to the span's bottom edge.
                int bottomHeight = Math.Min(bounds.Height / 2, height);
                bounds.Y = bounds.Bottom - bottomHeight;
                bounds.Height = bottomHeight;
                break;
        }
        return bounds;
    }

    /// <summary>
    /// Covers the parent's client area in screen coordinates. Opacity is set even when parent is
    /// null, but in that case the window is neither shown nor moved.
    /// </summary>
    public void ShowOver(Control parent)
    {
        this.Opacity = this._opacity;
        if (parent == null)
            return;
        Rectangle r = parent.ClientRectangle;
        Point pt = parent.PointToScreen(r.Location);
        // The window is shown without activation before it is sized. The synchronous Refresh then
        // paints it at its new bounds.
        PrepareShow();
        SetBounds(pt.X, pt.Y, r.Width, r.Height);
        Refresh();
    }

    /// <summary>
    /// Hook for derived guides to change how the window is made visible before it is positioned.
    /// </summary>
    protected virtual void PrepareShow()
    {
        ShowNoActivate();
    }

    /// <summary>
    /// Shows the window with the Win32 SW_SHOWNOACTIVATE command, so the window the user is
    /// dragging keeps activation.
    /// </summary>
    public void ShowNoActivate()
    {
        Win32.ShowWindow(this.Handle, Win32.SW_SHOWNOACTIVATE);
    }

    public void NotifyTabChanged(C1DockingTab tabParent)
    {

    }

    /// <summary>
    /// On every hide, drops the attached targets and the hot zone, then invalidates so the next
    /// show does not repaint an old highlight. The anchors set through SetAnchors are kept.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);

        if (!Visible)
        {
            _dock = null;
            _tabParent = null;
            _dockSite = null;
            _finalStyle = DockZone.None;
            Invalidate();
        }
    }

    /// <summary>
    /// Clears the targets before hiding. If the form was visible, OnVisibleChanged then also clears
    /// the hot zone. If it was already hidden, no VisibleChanged event fires and _finalStyle keeps
    /// its value.
    /// </summary>
    internal void ResetAndHide()
    {
        _dock = null;
        _tabParent = null;
        _dockSite = null;
        Hide();
    }
    /// <summary>
    /// Returns the tab's parent as a dock site when the tab's parent's parent is a
    /// FloatingDockForm, and null otherwise. It reads _tabParent, so the caller must set _tabParent
    /// to tab first, as AttachToTab does.
    /// </summary>
    private C1CommandDock GetDockSite(C1DockingTab tab)
    {
        if (tab.Parent != null && _tabParent.Parent.Parent is FloatingDockForm)
            return tab.Parent as C1CommandDock;
        else
            return null;
    }
    /// <summary>
    /// Attaches the guide to a tab control, or hides the guide when tab is null.
    /// </summary>
    internal void AttachToTab(C1DockingTab tab)
    {
        _dock = null;
        _dockSite = null;

        if (tab == null)
        {
            Hide();
            _tabParent = null;
            _dockSite = null;
            return;
        }
        else
        {
            _tabParent = tab;
            // _tabParent must already be set here because GetDockSite reads it.
            _dockSite = GetDockSite(tab);
        }

        // UpdateRegion depends on _style, the CanDock properties and IsTabDocked, all of which
        // read the fields just set.
        UpdateRegion();
        ShowOver(tab);

        // For a tab inside a floating form, the guide is moved a second time so that it covers the
        // whole floating form rather than only the tab.
        if (_dockSite != null)
            ShowOver(_dockSite.Parent);
    }
    /// <summary>
    /// Attaches the guide to a dock, or hides the guide when dock is null. A dock directly inside a
    /// FloatingDockForm is kept as _dockSite, with _dock left null, so the CanDock properties take
    /// their floating-form branch.
    /// </summary>
    internal void AttachToDock(C1CommandDock dock)
    {
        _tabParent = null;
        _dock = dock;
        _dockSite = null;

        if (_dock != null && _dock.Parent is FloatingDockForm)
        {
            _dock = null;
            _dockSite = dock;
        }

        // Both branches reshape the window and cover the dock's parent.
        if (_dock != null)
        {
            UpdateRegion();
            ShowOver(dock.Parent);
        }
        else if (_dockSite != null)
        {
            UpdateRegion();
            ShowOver(dock.Parent);
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Collects the anchors the current target supports, starting with the edge arrows from the
    /// CanDock properties. The diamond part is chosen in the following order: center only, then
    /// center plus left and right, then center plus top and bottom, then all diamond anchors.
    /// </summary>
    internal Anchors GetAnchors()
    {
        Anchors anchors = Anchors.None;
        if (CanDockLeft) anchors |= Anchors.Left;
        if (CanDockTop) anchors |= Anchors.Top;
        if (CanDockRight) anchors |= Anchors.Right;
        if (CanDockBottom) anchors |= Anchors.Bottom;

        // The side and vertical conditions both require a tab that can move tabs. When both hold,
        // neither middle branch matches and the DiamondAll branch is taken.
        if (ctrEnabled)
            anchors |= Anchors.DiamondCenter;
        else if (diamondSidesEnabled && !diamondVertEnabled)
            anchors |= Anchors.DiamondCenter | Anchors.DiamondLeft | Anchors.DiamondRight;
        else if (diamondVertEnabled && !diamondSidesEnabled)
            anchors |= Anchors.DiamondCenter | Anchors.DiamondTop | Anchors.DiamondBottom;
        else if (diamondAllEnabled)
            anchors |= Anchors.DiamondAll;

        return anchors;
    }

    /// <summary>
    /// Stores the anchor mask that HitTestZone, UpdateRegion and OnPaint consult. Until this is
    /// called the mask is Anchors.All.
    /// </summary>
    internal void SetAnchors(Anchors anchors)
    {
        _allowedDiamondAnchors = anchors;
    }

    /// <summary>
    /// True when any bit of the given flags is allowed. HasAnchor(A | B) therefore means "A or B".
    /// </summary>
    internal bool HasAnchor(Anchors anchors)
    {
        return (_allowedDiamondAnchors & anchors) > 0;
    }

    internal bool HasDiamondAnchor()
    {
        return (_allowedDiamondAnchors & Anchors.DiamondAll) > 0;
    }

    /// <summary>
    /// All diamond anchors require an attached tab that allows tabs to be moved.
    /// </summary>
    bool diamondAllEnabled
    {
        get { return _tabParent != null && _tabParent.CanMoveTabs; }
    }
    /// <summary>
    /// True for a movable tab whose parent holds only that tab, is docked Left or Right, or has a
    /// docking manager allowing all anchors.
    /// </summary>
    bool diamondVertEnabled
    {
        get
        {
            bool canAddVert = _tabParent != null &&
                (DockingManagerList.GetManagersForControl(_tabParent).MaxAllowedAnchors == AllowedAnchors.All);

            if (_tabParent != null && _tabParent.CanMoveTabs)
                return _tabParent.Parent.Controls.Count == 1 ||
                    _tabParent.Parent.Dock == DockStyle.Right || _tabParent.Parent.Dock == DockStyle.Left || canAddVert;

            return false;
        }
    }
    /// <summary>
    /// Same test as diamondVertEnabled, except that the docks accepted are Top or Bottom.
    /// </summary>
    bool diamondSidesEnabled
    {
        get
        {
            bool canAddVert = _tabParent != null &&
                (DockingManagerList.GetManagersForControl(_tabParent).MaxAllowedAnchors == AllowedAnchors.All);


            if (_tabParent != null && _tabParent.CanMoveTabs)
                return _tabParent.Parent.Controls.Count == 1 ||
                    _tabParent.Parent.Dock == DockStyle.Top || _tabParent.Parent.Dock == DockStyle.Bottom || canAddVert;

            return false;
        }
    }
    /// <summary>
    /// &amp;&amp; binds tighter than ||. Center-only applies either to an empty fill-docked dock
    /// with no tab attached, or to a floating tab.
    /// </summary>
    bool ctrEnabled
    {
        get
        {
            return _tabParent == null && _dock != null &&
                _dock.Dock == DockStyle.Fill && GetDockedControlsCount(_dock) == 0 || _tabParent != null
                && _tabParent.Floating;
        }
    }

    /// <summary>
    /// Counts only visible child controls, so hidden children do not stop a fill dock from counting
    /// as empty.
    /// </summary>
    int GetDockedControlsCount(Control ctr)
    {
        int count = 0;
        foreach (Control c in ctr.Controls)
            if (c.Visible)
                count++;
        return count;
    }

    /// <summary>
    /// Maps a point in guide client coordinates to a dock zone. The tests run in order and the
    /// first match wins, so a point on a diamond arrow gives that arrow's zone rather than the
    /// center.
    /// </summary>
    internal DockZone HitTestZone(Point p)
    {
        DockZone style;

        // When the center is the only allowed diamond anchor, the whole diamond means TabAll. For
        // example, allowing DiamondCenter | DiamondTop makes the masked value differ from
        // DiamondCenter, so the point goes through the arrow tests instead.
        if ((_allowedDiamondAnchors & Anchors.DiamondAll)
            == Anchors.DiamondCenter && DiamondPath.IsVisible(p))
        {
            style = DockZone.TabAll;
        }
        else if (HasAnchor(Anchors.DiamondTop) && DiamondTopBounds.Contains(p))
        {
            style = DockZone.TabTop;
        }
        else if (HasAnchor(Anchors.DiamondBottom) && DiamondBottomBounds.Contains(p))
        {
            style = DockZone.TabBottom;
        }
        else if (HasAnchor(Anchors.DiamondLeft) && DiamondLeftBounds.Contains(p))
        {
            style = DockZone.TabLeft;
        }
        else if (HasAnchor(Anchors.DiamondRight) && DiamondRightBounds.Contains(p))
        {
            style = DockZone.TabRight;
        }
        else if (HasAnchor(Anchors.DiamondCenter) && DiamondPath.IsVisible(p))
        {
            style = DockZone.TabFill;
        }
        else if (HasAnchor(Anchors.Left) && LeftBounds.Contains(p))
        {
            // The edge arrows are tested only after every diamond zone.
            style = DockZone.Left;
        }
        else if (HasAnchor(Anchors.Right) && RightBounds.Contains(p))
        {
            style = DockZone.Right;
        }
        else if (HasAnchor(Anchors.Bottom) && BottomBounds.Contains(p))
        {
            style = DockZone.Bottom;
        }
        else if (HasAnchor(Anchors.Top) && TopBounds.Contains(p))
        {
            style = DockZone.Top;
        }
        else
        {
            style = DockZone.None;
        }

        // A tab placed directly in a floating form cannot be split, so any diamond arrow zone
        // collapses to TabFill.
        if (_tabParent != null && _tabParent.Parent is FloatingDockForm)
        {
            if (style == DockZone.TabBottom || style == DockZone.TabTop || style == DockZone.TabLeft || style == DockZone.TabRight)
            {
                style = DockZone.TabFill;
            }
        }
        return style;
    }

    /// <summary>
    /// Re-hit-tests the mouse position and records it as the current zone. When the zone changes,
    /// it invalidates just the union of the old and new zone rectangles.
    /// </summary>
    internal void UpdateHotZone(MouseEventArgs e)
    {
        DockZone filalStyleOld = _finalStyle;
        Point eventArgsLocation = new Point(e.X, e.Y);
        _finalStyle = HitTestZone(eventArgsLocation);
        if (_finalStyle != filalStyleOld)
        {
            Region region = new Region();
            region.MakeEmpty(); // only the two zones are repainted (Mono can't clip an infinite region to the guide's shape)
            GetRegion(region, filalStyleOld);
            GetRegion(region, _finalStyle);
            Invalidate(region);
        }
    }
    /// <summary>
    /// Reshapes the window so that only the opaque pixels of the visible guide bitmaps remain part
    /// of it. Each shape is moved to the same position OnPaint draws its bitmap at.
    /// </summary>
    private void UpdateRegion()
    {
        // The VS2005 style keeps an unrestricted region and relies on the transparency key alone.
        // This also covers the case with no target, where _style falls back to VS2005.
        if (_style == DockingStyle.VS2005)
        {
            Region = new Region();
            return;
        }
        Region newRegion = new Region();
        newRegion.MakeEmpty();

        if (HasDiamondAnchor())
        {

            // The diamond is added only when a diamond anchor is allowed and the target is
            // floating or tab-docked, which are the same cases in which OnPaint draws it.
            if (IsFloatingDock || IsTabDocked)
            {
                GraphicsPath gp = GetBitmapPath(_ctrBitmap);
                Matrix trans = new Matrix();
                trans.Translate(CenterBounds.Left, CenterBounds.Top);
                gp.Transform(trans);
                newRegion.Union(gp);
            }
        }

        // An edge arrow is included only when its anchor is allowed and the target can dock on
        // that edge, matching the tests in OnPaint.
        if (HasAnchor(Anchors.Left) && CanDockLeft)
        {
            GraphicsPath gp = GetBitmapPath(_leftBitmap);
            Matrix trans = new Matrix();
            trans.Translate(LeftBounds.Left, LeftBounds.Top);
            gp.Transform(trans);
            newRegion.Union(gp);
        }
        if (HasAnchor(Anchors.Top) && CanDockTop)
        {
            GraphicsPath gp = GetBitmapPath(_upBitmap);
            Matrix trans = new Matrix();
            trans.Translate(TopBounds.Left, TopBounds.Top);
            gp.Transform(trans);
            newRegion.Union(gp);
        }
        if (HasAnchor(Anchors.Right) && CanDockRight)
        {
            GraphicsPath gp = GetBitmapPath(_rightBitmap);
            Matrix trans = new Matrix();
            trans.Translate(RightBounds.Left, RightBounds.Top);
            gp.Transform(trans);
            newRegion.Union(gp);
        }
        if (HasAnchor(Anchors.Bottom) && CanDockBottom)
        {
            GraphicsPath gp = GetBitmapPath(_downBitmap);
            Matrix trans = new Matrix();
            trans.Translate(BottomBounds.Left, BottomBounds.Top);
            gp.Transform(trans);
            newRegion.Union(gp);
        }
        Region = newRegion;
    }

    /// <summary>
    /// Adds a zone's screen area to region. Every diamond zone adds the whole CenterBounds, because
    /// its highlight can fall anywhere inside the diamond. DockZone.None adds nothing.
    /// </summary>
    private void GetRegion(Region region, DockZone type)
    {
        switch (type)
        {
            case DockZone.Left:
                region.Union(LeftBounds);
                break;
            case DockZone.Right:
                region.Union(RightBounds);
                break;
            case DockZone.Top:
                region.Union(TopBounds);
                break;
            case DockZone.Bottom:
                region.Union(BottomBounds);
                break;
            case DockZone.TabTop:
            case DockZone.TabBottom:
            case DockZone.TabLeft:
            case DockZone.TabRight:
            case DockZone.TabFill:
            case DockZone.TabAll:
                region.Union(CenterBounds);
                break;
        }
    }



    /// <summary>
    /// Returns the center bitmap with the arms of disallowed diamond anchors erased, for styles
    /// listed in DockingStyleMetrics. Non-blended styles, and styles without metrics, get the plain
    /// center bitmap. The arms erased depend on _allowedDiamondAnchors through HasAnchor, not on
    /// the anchors argument.
    /// </summary>
    internal Bitmap GetHighlightBitmap(Anchors anchors)
    {

        if (_bmpStyle == BlendKind.Standard)
            return _ctrBitmap;

        //create new bitmap
        if (_bmpStyle == BlendKind.Blended || (anchors & Anchors.DiamondAll) != Anchors.DiamondAll)
        {
            if (DockingStyleMetrics.MetricsByStyle.ContainsKey(_style))
            {
                DockTabMetrics rec = DockingStyleMetrics.MetricsByStyle[_style];
                // Draws on a clone so the shared resource bitmap is left unchanged. OnPaint
                // disposes the clone after use.
                Bitmap newBitmap = (Bitmap)_ctrBitmap.Clone();
                Graphics gr = Graphics.FromImage(newBitmap);
                // SourceCopy replaces pixels outright, so the transparent color is written exactly
                // instead of being blended with the arrow underneath.
                gr.CompositingMode = CompositingMode.SourceCopy;

                // The metrics' LeftBounds, RightBounds, TopBounds and BottomBounds mark out the
                // middle square of the diamond. OuterMargin marks the start of each arm, and each
                // fill covers one arm or the middle square.
                if (!HasAnchor(Anchors.DiamondCenter))
                {
                    using (SolidBrush br = new SolidBrush(rec.TransparentColor))
                    {
                        gr.FillRectangle(br, new Rectangle(rec.LeftBounds, rec.TopBounds,
                            rec.RightBounds - rec.LeftBounds, rec.BottomBounds - rec.TopBounds));
                    }
                }
                if (!HasAnchor(Anchors.DiamondTop))
                {
                    using (SolidBrush br = new SolidBrush(rec.TransparentColor))
                    {
                        gr.FillRectangle(br, new Rectangle(rec.LeftBounds, rec.OuterMargin,
                            rec.RightBounds - rec.LeftBounds, rec.TopBounds - rec.OuterMargin));
                    }
                }
                if (!HasAnchor(Anchors.DiamondLeft))
                {
                    using (SolidBrush br = new SolidBrush(rec.TransparentColor))
                    {
                        gr.FillRectangle(br, new Rectangle(rec.OuterMargin, rec.TopBounds,
                            rec.LeftBounds - rec.OuterMargin, rec.BottomBounds - rec.TopBounds));
                    }
                }
                if (!HasAnchor(Anchors.DiamondRight))
                {
                    using (SolidBrush br = new SolidBrush(rec.TransparentColor))
                    {
                        gr.FillRectangle(br, new Rectangle(rec.RightBounds, rec.TopBounds,
                            newBitmap.Width - rec.RightBounds - rec.OuterMargin, rec.BottomBounds - rec.TopBounds));
                    }
                }
                if (!HasAnchor(Anchors.DiamondBottom))
                {
                    using (SolidBrush br = new SolidBrush(rec.TransparentColor))
                    {
                        gr.FillRectangle(br, new Rectangle(rec.LeftBounds, rec.BottomBounds,
                            rec.RightBounds - rec.LeftBounds, newBitmap.Height - rec.BottomBounds - rec.OuterMargin));
                    }
                }

                gr.Dispose();
                return newBitmap;
            }
        }
        return _ctrBitmap;
    }
    /// <summary>
    /// Sets the bitmap's resolution to the device DPI before DrawImage, so the image is drawn at
    /// its pixel size rather than scaled. The bitmap object itself is changed.
    /// </summary>
    void DrawBitmap(Graphics e, Bitmap bitmap, Point point)
    {
        if (bitmap.VerticalResolution != e.DpiY || bitmap.HorizontalResolution != e.DpiX)
        {
            bitmap.SetResolution(e.DpiX, e.DpiY);
        }
        e.DrawImage(bitmap, point);
    }
    /// <summary>
    /// Paints each allowed edge arrow and the diamond, skipping any part that lies outside the clip
    /// rectangle. The hot zone is then overlaid, either as a hot bitmap in Image mode or as a blue
    /// outline in Outline mode. In mode None no hot feedback is drawn.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;

        g.SmoothingMode = SmoothingMode.None;

        if (HasAnchor(Anchors.Left) && CanDockLeft)
        {
            // Skipping rectangles outside the clip lets the small invalidations from UpdateHotZone
            // repaint only the zones that changed.
            if (e.ClipRectangle.IntersectsWith(LeftBounds))
            {
                this.DrawBitmap(g, _leftBitmap, LeftBounds.Location);
                if (_finalStyle == DockZone.Left)
                {
                    if (_mode == GuideRender.Image)
                    {
                        this.DrawBitmap(g, _leftHotBitmap, LeftBounds.Location);
                    }
                    else if (_mode == GuideRender.Outline)
                    {
                        // The rectangle is one pixel smaller than the bounds so that the 1-pixel
                        // pen stays inside the arrow.
                        GraphicsPath gp = new GraphicsPath();
                        gp.AddRectangle(new Rectangle(LeftBounds.Location,
                            new Size(LeftBounds.Width - 1, LeftBounds.Height - 1)));
                        g.DrawPath(new Pen(Color.Blue), gp);
                    }
                }

            }
        }
        if (HasAnchor(Anchors.Right) && CanDockRight)
        {
            if (e.ClipRectangle.IntersectsWith(RightBounds))
            {
                this.DrawBitmap(g, _rightBitmap, RightBounds.Location);
                if (_finalStyle == DockZone.Right)
                {

                    if (_mode == GuideRender.Image)
                    {
                        this.DrawBitmap(g, _rightHotBitmap, RightBounds.Location);
                    }
                    else if (_mode == GuideRender.Outline)
                    {
                        GraphicsPath gp = new GraphicsPath();
                        gp.AddRectangle(new Rectangle(RightBounds.Location,
                            new Size(RightBounds.Width - 1, LeftBounds.Height - 1)));
                        g.DrawPath(new Pen(Color.Blue), gp);
                    }

                }

            }
        }
        if (HasAnchor(Anchors.Top) && CanDockTop)
        {
            if (e.ClipRectangle.IntersectsWith(TopBounds))
            {
                this.DrawBitmap(g, _upBitmap, TopBounds.Location);
                if (_finalStyle == DockZone.Top)
                {
                    {
                        if (_mode == GuideRender.Image)
                        {
                            this.DrawBitmap(g, _upHotBitmap, TopBounds.Location);
                        }
                        else if (_mode == GuideRender.Outline)
                        {
                            GraphicsPath gp = new GraphicsPath();
                            gp.AddRectangle(new Rectangle(TopBounds.Location,
                                new Size(TopBounds.Width - 1, TopBounds.Height - 1)));
                            g.DrawPath(new Pen(Color.Blue), gp);
                        }
                    }
                }
            }
        }
        if (HasAnchor(Anchors.Bottom) && CanDockBottom)
        {
            if (e.ClipRectangle.IntersectsWith(BottomBounds))
            {
                this.DrawBitmap(g, _downBitmap, BottomBounds.Location);

                if (_finalStyle == DockZone.Bottom)
                {
                    if (_mode == GuideRender.Image)
                    {
                        this.DrawBitmap(g, _downHotBitmap, BottomBounds.Location);
                    }
                    else if (_mode == GuideRender.Outline)
                    {
                        GraphicsPath gp = new GraphicsPath();
                        gp.AddRectangle(new Rectangle(BottomBounds.Location,
                            new Size(BottomBounds.Width - 1, BottomBounds.Height - 1)));
                        g.DrawPath(new Pen(Color.Blue), gp);
                    }

                }
            }
        }
        if (HasDiamondAnchor())
        {
            // Fetched once for the whole diamond. The result may be a new clone that is disposed
            // at the end of this block.
            Bitmap dbp = GetHighlightBitmap(_allowedDiamondAnchors);

            // A floating target draws the center-only or erased bitmap directly.
            if (HasAnchor(Anchors.DiamondCenter) && (IsFloatingDock))
            {
                if (e.ClipRectangle.IntersectsWith(CenterBounds))
                {
                    this.DrawBitmap(g, dbp, CenterBounds.Location);
                }
            }
            if (HasDiamondAnchor() && IsTabDocked)
            {

                if (e.ClipRectangle.IntersectsWith(CenterBounds))
                {
                    // When GetHighlightBitmap returns the plain center bitmap, a tab-docked target
                    // uses the horizontal-only or vertical-only variant, matching the anchor
                    // choice in GetAnchors.
                    Bitmap dockingBitmap = _ctrBitmap;
                    if (diamondSidesEnabled && !diamondVertEnabled)
                    {
                        dockingBitmap = _cHBitmap;

                    }
                    else if (!diamondSidesEnabled && diamondVertEnabled)
                    {
                        dockingBitmap = _cSBitmap;
                    }

                    if (dbp == _ctrBitmap)
                        dbp = dockingBitmap;

                    this.DrawBitmap(g, dbp, CenterBounds.Location);


                }
            }
            if (IsTabDocked || IsFloatingDock)
            {

                if (e.ClipRectangle.IntersectsWith(CenterBounds))
                {
                    if (_finalStyle == DockZone.TabBottom)
                    {
                        if (_mode == GuideRender.Image)
                        {
                            this.DrawBitmap(g, _downHotBitmap, DiamondBottomBounds.Location);
                        }
                        else if (_mode == GuideRender.Outline)
                        {
                            // Outline mode draws three sides of the arrow rectangle. The open side
                            // faces the diamond's center and stops ArrowInset (8) pixels short of
                            // the inner edge. For example, a rectangle whose top is at y = 100
                            // starts its lines at y = 108.
                            GraphicsPath gp = new GraphicsPath();
                            Rectangle r = DiamondBottomBounds;
                            gp.AddLines(new Point[]{ 
                        new Point(r.Left, r.Top+ArrowInset), 
                        new Point(r.Left, r.Bottom), 
                        new Point(r.Right, r.Bottom), 
                        new Point(r.Right, r.Top+ArrowInset)
                    });
                            g.DrawPath(new Pen(Color.Blue), gp);
                        }
                    }
                    if (_finalStyle == DockZone.TabTop)
                    {
                        if (_mode == GuideRender.Image)
                        {
                            this.DrawBitmap(g, _upHotBitmap, DiamondTopBounds.Location);
                        }
                        else if (_mode == GuideRender.Outline)
                        {
                            GraphicsPath gp = new GraphicsPath();
                            Rectangle r = DiamondTopBounds;
                            gp.AddLines(new Point[]{ 
                        new Point(r.Left, r.Bottom-ArrowInset), 
                        new Point(r.Left, r.Top), 
                        new Point(r.Right, r.Top), 
                        new Point(r.Right, r.Bottom-ArrowInset)
                    });
                            g.DrawPath(new Pen(Color.Blue), gp);
                        }

                    }
                    if (_finalStyle == DockZone.TabLeft)
                    {
                        if (_mode == GuideRender.Image)
                        {
                            this.DrawBitmap(g, _leftHotBitmap, DiamondLeftBounds.Location);
                        }
                        else if (_mode == GuideRender.Outline)
                        {
                            GraphicsPath gp = new GraphicsPath();
                            Rectangle r = DiamondLeftBounds;
                            gp.AddLines(new Point[]{ 
                        new Point(r.Right-ArrowInset, r.Top), 
                        new Point(r.Left, r.Top), 
                        new Point(r.Left, r.Bottom), 
                        new Point(r.Right - ArrowInset, r.Bottom)
                    });
                            g.DrawPath(new Pen(Color.Blue), gp);
                        }

                    }
                    if (_finalStyle == DockZone.TabRight)
                    {
                        if (_mode == GuideRender.Image)
                        {
                            this.DrawBitmap(g, _rightHotBitmap, DiamondRightBounds.Location);
                        }
                        else if (_mode == GuideRender.Outline)
                        {
                            GraphicsPath gp = new GraphicsPath();
                            Rectangle r = DiamondRightBounds;
                            gp.AddLines(new Point[]{ 
                        new Point(r.Left+ArrowInset, r.Top), 
                        new Point(r.Right, r.Top), 
                        new Point(r.Right, r.Bottom), 
                        new Point(r.Left + ArrowInset, r.Bottom)
                    });
                            g.DrawPath(new Pen(Color.Blue), gp);
                        }

                    }
                    // In Outline mode, the center hot zone draws only the four segments between
                    // points 0–1, 2–3, 4–5 and 6–7 of DiamondPolygon.
                    Pen p = new Pen(Color.Blue);
                    Point[] points = DiamondPolygon;

                    if (_finalStyle == DockZone.TabFill
                        || _finalStyle == DockZone.TabAll)
                    {
                        if (_mode == GuideRender.Image)
                        {
                            this.DrawBitmap(g, _ctrHotBitmap, DiamondCenterBounds.Location);
                        }
                        else if (_mode == GuideRender.Outline)
                        {
                            g.DrawLine(p, points[0], points[1]);
                            g.DrawLine(p, points[2], points[3]);
                            g.DrawLine(p, points[4], points[5]);
                            g.DrawLine(p, points[6], points[7]);
                        }
                    }
                    // Disposes dbp only when it is a different object from _ctrBitmap.
                    if (dbp != _ctrBitmap)
                    {
                        dbp.Dispose();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds a path from the bitmap's pixels that differ from TransparencyKey, one 1-pixel-high
    /// rectangle per horizontal run. For example, a row T A A T B gives rectangles at x = 1 (width
    /// 2) and x = 4 (width 1).
    /// </summary>
    GraphicsPath GetBitmapPath(Bitmap bitmap)
    {
        GraphicsPath gp = new GraphicsPath();
        Color tc = TransparencyKey;

        int x1 = 0, x2 = 0;
        for (int y = 0; y < bitmap.Height; y++)
        {
            x1 = 0;
            for (int x = 0; x < bitmap.Width; x++)
            {
                // Pixel colors are compared as full ARGB values, so a pixel matching the key's RGB
                // but with a different alpha counts as opaque.
                if (bitmap.GetPixel(x, y) != tc)
                {
                    x1 = x;
                    for (x2 = x1; x2 < bitmap.Width; x2++)
                        if (bitmap.GetPixel(x2, y) == tc)
                            break;
                    gp.AddRectangle(new Rectangle(x1, y, x2 - x1, 1));
                    // Continues the scan after the run. The loop's x++ then skips x2, which is
                    // either transparent or past the row's end.
                    x = x2;
                }
            }
        }
        return gp;
    }

    #region members
    /// <summary>
    /// Corners of the diamond's octagon, relative to the center bitmap's top-left corner.
    /// DiamondPolygon shifts them into place, and OnPaint indexes them in pairs.
    /// </summary>
    internal static Point[] DiamondOutline = new Point[]
    {
    new Point(58,23),
    new Point(64,29),
    new Point(64,57),
    new Point(57,64),
    new Point(29,64),
    new Point(23,58),
    new Point(23,28),
    new Point(28,23)
    };

    /// <summary>
    /// A dock the guide is attached to outside a floating form. It is null when a tab or a floating
    /// dock site is attached.
    /// </summary>
    private C1CommandDock _dock;
    private C1DockingTab _tabParent;
    /// <summary>
    /// A dock inside a FloatingDockForm, set by AttachToDock or derived from a tab by GetDockSite.
    /// </summary>
    private C1CommandDock _dockSite;
    /// <summary>
    /// The mask set through SetAnchors that filters hit testing, the window shape and painting.
    /// </summary>
    Anchors _allowedDiamondAnchors = Anchors.All;
    #region Bitmaps

    /// <summary>
    /// The dock's style, or the style of the tab's host dock, or VS2005 when neither is attached.
    /// The bitmap, mode, opacity and blending properties all read this on each access.
    /// </summary>
    private DockingStyle _style
    {
        get
        {
            if (_dock != null)
                return _dock.DockingStyle;
            else if (_tabParent != null)
                return ((IAutoHideHost)_tabParent).HostDock.DockingStyle;
            else
                return DockingStyle.VS2005;
        }
    }
    /// <summary>
    /// The full center diamond for the current style. Its size fixes CenterBounds, and its corners
    /// are the origin of DiamondOutline.
    /// </summary>
    private Bitmap _ctrBitmap
    {
        get
        {
            Bitmap retBmp;
            switch (_style)
            {
                case DockingStyle.VS2008:
                    retBmp = Properties.Resources.vs2008docking_center;
                    break;
                case DockingStyle.VS2010:
                    retBmp = Properties.Resources.vs2010docking_center;
                    break;
                default:
                    retBmp = Properties.Resources.vs2005docking_center;
                    break;
            }
            return retBmp;
        }
    }
    private Bitmap _ctrDiamondBitmap
    {
        get
        {
            Bitmap retBmp;
            switch (_style)
            {
                case DockingStyle.VS2008:
                    retBmp = Properties.Resources.vs2008docking_onlycenter;
                    break;
                case DockingStyle.VS2010:
                    retBmp = Properties.Resources.vs2010docking_onlycenter;
                    break;
                default:
                    retBmp = Properties.Resources.vs2005docking_onlycenter;
                    break;
            }
            return retBmp;
        }
    }
    /// <summary>
    /// The diamond variant with only horizontal arms, which OnPaint uses for a tab-docked target
    /// that can split only sideways. _cSBitmap is the vertical-only counterpart.
    /// </summary>
    private Bitmap _cHBitmap
    {
        get
        {
            Bitmap retBmp;
            switch (_style)
            {
                case DockingStyle.VS2008:
                    retBmp = Properties.Resources.vs2005docking_center_horz;
                    break;
                case DockingStyle.VS2010:
                    retBmp = Properties.Resources.vs2010docking_center_horz;
                    break;
                default:
                    retBmp = Properties.Resources.vs2005docking_center_horz;
                    break;
            }
            return retBmp;
        }
    }
    private Bitmap _cSBitmap
    {
        get
        {
            Bitmap retBmp;
            switch (_style)
            {
                case DockingStyle.VS2008:
                    retBmp = Properties.Resources.vs2005docking_center_vert;
                    break;
                case DockingStyle.VS2010:
                    retBmp = Properties.Resources.vs2010docking_center_vert;
                    break;
                default:
                    retBmp = Properties.Resources.vs2005docking_center_vert;
                    break;
            }
            return retBmp;
        }
    }
    private Bitmap _leftBitmap
    {
        get
        {
            Bitmap retBmp;
            switch (_style)
            {
                case DockingStyle.VS2008:
                    retBmp = Properties.Resources.vs2008docking_left;
                    break;
                case DockingStyle.VS2010:
                    retBmp = Properties.Resources.vs2010docking_left;
                    break;
                default:
                    retBmp = Properties.Resources.vs2005docking_left;
                    break;
            }
            return retBmp;
        }
    }
    /// <summary>
    /// Hot overlays exist only for VS2008 and are null for other styles. OnPaint draws them only in
    /// Image mode, which _mode gives for VS2008 alone.
    /// </summary>
    private Bitmap _leftHotBitmap
    {
        get
        {
            Bitmap retBmp;
            if (_style == DockingStyle.VS2008)
                retBmp = Properties.Resources.vs2008docking_left_hot;
            else
                retBmp = null;
            return retBmp;
        }
    }
    private Bitmap _upBitmap
    {
        get
        {
            Bitmap retBmp;
            switch (_style)
            {
                case DockingStyle.VS2008:
                    retBmp = Properties.Resources.vs2008docking_up;
                    break;
                case DockingStyle.VS2010:
                    retBmp = Properties.Resources.vs2010docking_up;
                    break;
                default:
                    retBmp = Properties.Resources.vs2005docking_up;
                    break;
            }
            return retBmp;
        }
    }
    private Bitmap _upHotBitmap
    {
        get
        {
            Bitmap retBmp;
            if (_style == DockingStyle.VS2008)
                retBmp = Properties.Resources.vs2008docking_up_hot;
            else
                retBmp = null;
            return retBmp;
        }
    }
    private Bitmap _rightBitmap
    {
        get
        {
            Bitmap retBmp;
            switch (_style)
            {
                case DockingStyle.VS2008:
                    retBmp = Properties.Resources.vs2008docking_right;
                    break;
                case DockingStyle.VS2010:
                    retBmp = Properties.Resources.vs2010docking_right;
                    break;
                default:
                    retBmp = Properties.Resources.vs2005docking_right;
                    break;
            }
            return retBmp;
        }
    }
    private Bitmap _rightHotBitmap
    {
        get
        {
            Bitmap retBmp;
            if (_style == DockingStyle.VS2008)
                retBmp = Properties.Resources.vs2008docking_right_hot;
            else
                retBmp = null;
            return retBmp;
        }
    }
    private Bitmap _downBitmap
    {
        get
        {
            Bitmap retBmp;
            switch (_style)
            {
                case DockingStyle.VS2008:
                    retBmp = Properties.Resources.vs2008docking_down;
                    break;
                case DockingStyle.VS2010:
                    retBmp = Properties.Resources.vs2010docking_down;
                    break;
                default:
                    retBmp = Properties.Resources.vs2005docking_down;
                    break;
            }
            return retBmp;
        }
    }
    private Bitmap _downHotBitmap
    {
        get
        {
            Bitmap retBmp;
            if (_style == DockingStyle.VS2008)
                retBmp = Properties.Resources.vs2008docking_down_hot;
            else
                retBmp = null;
            return retBmp;
        }
    }
    private Bitmap _ctrHotBitmap
    {
        get
        {
            Bitmap retBmp;
            if (_style == DockingStyle.VS2008)
                retBmp = Properties.Resources.vs2008docking_center_hot;
            else
                retBmp = null;
            return retBmp;
        }
    }

    /// <summary>
    /// VS2005 draws blue outlines, VS2008 draws hot bitmaps, and every other style shows no hot
    /// feedback.
    /// </summary>
    private GuideRender _mode
    {
        get
        {
            if (_style == DockingStyle.VS2005)
                return GuideRender.Outline;
            else if (_style == DockingStyle.VS2008)
                return GuideRender.Image;
            else
                return GuideRender.None;
        }
    }

    /// <summary>
    /// Blended styles make GetHighlightBitmap erase disallowed arms. Standard styles always draw
    /// the full center bitmap.
    /// </summary>
    private BlendKind _bmpStyle
    {
        get
        {
            if (_style == DockingStyle.VS2005 ||
                    _style == DockingStyle.VS2010 ||
                    _style == DockingStyle.VS2012)
                return BlendKind.Blended;
            return BlendKind.Standard;
        }
    }
    #endregion
    /// <summary>
    /// Window opacity applied by ShowOver: fully opaque for VS2005, 0.8 for VS2008 and 0.65 for
    /// other styles.
    /// </summary>
    private double _opacity
    {
        get
        {
            if (_style == DockingStyle.VS2005)
                return 1.00;
            else if (_style == DockingStyle.VS2008)
                return 0.8;
            else
                return 0.65;
        }
    }
    /// <summary>
    /// The zone last found by UpdateHotZone. Hiding the form resets it to None.
    /// </summary>
    DockZone _finalStyle = DockZone.None;
    public DockZone CurrentZone
    {
        get { return _finalStyle; }
    }
    internal const int EdgeMargin = 20;
    /// <summary>
    /// Number of pixels by which the open end of a diamond arrow's outline stops short of its inner
    /// edge.
    /// </summary>
    internal const int ArrowInset = 8;
    #endregion

    /// <summary>
    /// The attached dock. This is null for tab targets and for docks inside a floating form, which
    /// are held as _dockSite instead.
    /// </summary>
    public C1CommandDock ActiveCommandDock
    {
        get { return _dock; }
    }

    /// <summary>
    /// How the hot zone is shown: not at all, as a blue outline, or as a hot bitmap overlay.
    /// </summary>
    private enum GuideRender
    {
        None = 0,
        Outline = 1,
        Image = 2,
    }

    /// <summary>
    /// Whether the center bitmap is drawn as it is (Standard) or with disallowed arms erased
    /// (Blended).
    /// </summary>
    private enum BlendKind
    {
        Standard = 0,
        Blended = 1,
    }
}
