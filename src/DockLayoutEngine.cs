using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using C1.Win.Command;

/// <summary>
/// Lays out the dock's controls in rows (or columns when vertical) and reports whether the dock's
/// content size changed.
/// </summary>
internal class DockLayoutEngine : LayoutEngine
{
    private readonly C1Stack _sections = new C1Stack();
    private readonly DockContainer _commandDock;
    private readonly List<DockLayoutItem> _commandDockControls = new List<DockLayoutItem>();
    private readonly ControlPlacementTracker _controlFinder;
    private bool _insertion;

    #region ** constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="DockLayoutEngine"/> class.
    /// </summary>
    /// <param name="commandDock">The command dock.</param>
    public DockLayoutEngine(DockContainer commandDock)
    {
        _commandDock = commandDock;
        _controlFinder = new ControlPlacementTracker(commandDock);
    }

    #endregion

    #region ** properties

    /// <summary>
    /// Gets a value indicating whether the command dock are splitted horizontally.
    /// </summary>
    internal bool IsHorizontal
    {
        get
        {
            if (Dock == DockStyle.Top || Dock == DockStyle.Bottom || Dock == DockStyle.Fill)
                return true;

            if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                return false;

            // With no dock side, a square or wider content area counts as horizontal.
            return DockWidth >= DockHeight;
        }
    }

    private bool AutoSize => _commandDock.AutoSize;

    private Rectangle ClientBounds => _commandDock.ClientRectangle;

    private Size DockSize
    {
        get => _commandDock.ContentSize;
        set => _commandDock.ContentSize = value;
    }

    private Control.ControlCollection Controls => _commandDock.Controls;

    private bool DesignMode => _commandDock.DesignMode;

    private DockStyle Dock
    {
        get => _commandDock.Dock;
        set => _commandDock.Dock = value;
    }

    private DockingStyle DockingStyle => _commandDock.ContainerDockingStyle;

    private int DockHeight => DockSize.Height;

    private bool FromLocationSet => _commandDock.FromLocationSet;

    private bool DockedOrFloating => FromLocationSet || _insertion;

    private Size FixedSize
    {
        get => _commandDock.EmptySize;
        set => _commandDock.EmptySize = value;
    }

    private int DockWidth => DockSize.Width;

    #endregion

    #region ** public methods

    /// <summary>
    /// Initializes the layout for an object that is performing auto-layout.
    /// </summary>
    /// <param name="child">The object.</param>
    /// <param name="specified">The component boundaries.</param>
    public override void InitLayout(object child, BoundsSpecified specified)
    {
        // A size-only bounds change on anything but a docking tab counts as an insertion. It makes
        // DockedOrFloating true until the end of the next Layout call, which resets it.
        _insertion = ((specified & BoundsSpecified.Size) != 0
                      && (specified & BoundsSpecified.Location) == 0
                      && !(child is C1DockingTab));

        base.InitLayout(child, specified);
    }

    /// <summary>
    /// Measure new bounds for C1CommandDock, positions all command dock managed controls and collects their new bounds.
    /// </summary>
    /// <param name="container"></param>
    /// <param name="layoutEventArgs"></param>
    /// <returns></returns>
    public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
    {
        if (DockedOrFloating)
        {
            // Rows are not arranged while the client area is empty.
            if (ClientBounds.Height > 0 && ClientBounds.Width > 0)
                ArrangeRows();
        }

        Control excludeControl = _commandDock.PlacedControl;
        Point excludeLocation = _commandDock.PlacedLocation;

        // When nothing was placed explicitly and the dock is neither docked nor floating, the
        // finder proposes the control to exclude. A null result gives Point.Empty.
        if (excludeControl == null && DockedOrFloating == false)
        {
            excludeControl = DoNewControlFinder();
            excludeLocation = (excludeControl == null) ? Point.Empty : excludeControl.Location;
        }

        // The excluded control is kept out of the first collection and placed separately by
        // DoControlsCollection at excludeLocation. Clearing PlacedControl afterwards means a
        // placed control is used for one pass only.
        bool autoSizeChanged = PerformLayoutPass(excludeControl, excludeLocation);
        _commandDock.PlacedControl = null;
        _commandDock.ContentThickness = GetDockSize();
        base.Layout(container, layoutEventArgs);

        _insertion = false;

        return autoSizeChanged;
    }

    /// <summary>
    /// Get Point dock space after control passed as parameter.
    /// </summary>
    /// <param name="control"></param>
    /// <returns></returns>
    public Point GetInsertionPoint(Control control)
    {
        Rectangle lastRect = Rectangle.Empty;

        // Each non-fixed row with items overwrites lastRect, so the last such row wins. A row
        // whose last item is the given control is skipped.
        foreach (DockRow section in this._sections)
        {
            if (section.Kind != DockItemKind.Fixed)
            {
                if (section.Items.Count > 0)
                {
                    DockLayoutItem c = section.Items[section.Items.Count - 1];
                    if (c.TargetControl != control) lastRect = c.Bounds;
                }
            }
        }

        if (lastRect.IsEmpty)
            return new Point(0, 0);

        if (IsHorizontal)
            return new Point(lastRect.Right, lastRect.Top);

        return new Point(lastRect.Left, lastRect.Bottom);
    }

    /// <summary>
    /// Gets new rectangle to place control with constant size. 
    /// </summary>
    /// <param name="constantSize">Size of constant size.</param>
    /// <returns></returns>
    public Rectangle FindFreeRectangle(Size constantSize)
    {
        Point? foundPoint = null;
        Size thisDockSize = DockSize;

        if (IsHorizontal)
        {
            foreach (DockRow section in _sections)
            {
                // Every row is assumed to have at least one item. The search tries, in order: the
                // gap before the first item, the gaps right after each item, and the space after
                // the last item.
                if (section.Items[0].Bounds.Left >= constantSize.Width)
                {
                    foundPoint = new Point(0, section.RowStart);
                    break;
                }

                int count;
                for (count = 0; count < section.Items.Count - 1; count++)
                {
                    Rectangle curRect = section.Items[count].Bounds;
                    Rectangle rect1 = new Rectangle(
                        curRect.Right,
                        curRect.Top,
                        constantSize.Width,
                        constantSize.Height);

                    Rectangle rect2 = section.Items[count + 1].Bounds;

                    if (!rect2.IntersectsWith(rect1))
                    {
                        foundPoint = rect1.Location;
                        break;
                    }
                }

                if (foundPoint != null) break;

                int pos = section.Items[section.Items.Count - 1].Bounds.Right;
                // For example, with a dock width of 500, a last item ending at 380 and a requested
                // width of 100, 380 <= 400, so the rectangle goes at (380, RowStart).
                if (pos <= thisDockSize.Width - constantSize.Width)
                {
                    foundPoint = new Point(pos, section.RowStart);
                    break;
                }
            }
        }
        else
        {
            foreach (DockRow section in _sections)
            {
                if (section.Items[0].Bounds.Top >= constantSize.Height)
                {
                    foundPoint = new Point(section.RowStart, 0);
                    break;
                }

                int count;
                for (count = 0; count < section.Items.Count - 1; count++)
                {
                    Rectangle curRect = section.Items[count].Bounds;
                    Rectangle rect1 = new Rectangle(
                        curRect.Left,
                        curRect.Bottom,
                        constantSize.Width,
                        constantSize.Height);

                    Rectangle rect2 = section.Items[count + 1].Bounds;

                    if (!rect2.IntersectsWith(rect1))
                    {
                        foundPoint = rect1.Location;
                        break;
                    }
                }

                if (foundPoint != null) break;

                int pos = section.Items[section.Items.Count - 1].Bounds.Bottom;
                if (pos <= thisDockSize.Height - constantSize.Height)
                {
                    foundPoint = new Point(section.RowStart, pos);
                    break;
                }
            }
        }

        // With AutoSize, a place that fits nowhere opens a new row after the last one. Without
        // AutoSize, Rectangle.Empty is returned.
        if (foundPoint == null && AutoSize && _sections.Count > 0)
            foundPoint = IsHorizontal
                ? new Point(0, ((DockRow)_sections[_sections.Count - 1]).RowEnd)
                : new Point(((DockRow)_sections[_sections.Count - 1]).RowEnd, 0);

        if (foundPoint != null)
            return new Rectangle(foundPoint.Value, constantSize);

        return Rectangle.Empty;
    }

    /// <summary>
    /// Calculates the new layout.
    /// </summary>
    internal void ArrangeRows()
    {
        // Minimized forms and minimized MDI parents skip the layout, so sizes are not computed
        // from a collapsed client area.
        Form form = _commandDock.FindForm();
        if (form != null && form.WindowState == FormWindowState.Minimized)
            return;

        if (form != null && form.MdiParent != null && form.MdiParent.WindowState == FormWindowState.Minimized)
            return;

        if (_sections.Count > 0)
        {
            // The fixed row is the last row for Left, Top and Fill docks and the first row for the
            // others.
            DockRow section = _sections[0] as DockRow;
            if (_commandDock.Dock == DockStyle.Left
                || _commandDock.Dock == DockStyle.Top
                || _commandDock.Dock == DockStyle.Fill
                )
            {
                section = _sections[_sections.Count - 1] as DockRow;
            }

            if (section is { Kind: DockItemKind.Fixed })
            {
                bool saved = _commandDock.AutoSize;
                _commandDock.AutoSize = false;

                List<Control> ctrl = new();
                {
                    foreach (Control control in _commandDock.Controls)
                    {
                        if (control is C1DockingTab tab && tab.AutoHiding == false)
                            ctrl.Add(tab);
                    }
                }
                {
                    // Remove all controls that take place on the command dock already
                    foreach (DockRow section1 in _sections)
                    {
                        foreach (DockLayoutItem control in section1.Items)
                            if (ctrl.Contains(control.TargetControl))
                                ctrl.Remove(control.TargetControl);
                    }
                }

                // When new tabs arrive, existing items are reset to their controls' current bounds
                // and lose priority before the newcomers are appended.
                if (ctrl.Count > 0)
                {
                    foreach (DockLayoutItem i in section.Items)
                    {
                        i.Bounds = i.TargetControl.Bounds;
                        i.IsPriority = false;
                    }
                }

                foreach (Control control in ctrl)
                {
                    DockLayoutItem i = new DockLayoutItem(control, control.Bounds, false);
                    section.Items.Add(i);
                }

                section.SetDockSize(DockSize);

                // fillColPosition is the far edge the fixed row extends to. For Right and Bottom
                // docks this is the client edge minus the space used by the non-fill rows.
                int fillColPosition = section.RowStart;
                switch (_commandDock.Dock)
                {
                    case DockStyle.Left:
                        fillColPosition = ClientBounds.Right;
                        break;
                    case DockStyle.Top:
                    case DockStyle.Fill:
                        fillColPosition = ClientBounds.Bottom;
                        break;
                    case DockStyle.Right:
                        fillColPosition = ClientBounds.Right - GetDockNonFillSize();
                        break;
                    case DockStyle.Bottom:
                        fillColPosition = ClientBounds.Bottom - GetDockNonFillSize();
                        break;
                }

                // In a Fill dock, RowEnd is left unchanged and the layout is applied only when the
                // far edge lies beyond the row start.
                if (Dock == DockStyle.Fill)
                {
                    if (fillColPosition > section.RowStart)
                    {
                        section.ApplyThickness();
                        section.ApplyLayout();
                    }
                }
                else
                {
                    section.RowEnd = fillColPosition;
                    section.ApplyThickness();
                    section.ApplyLayout();
                }

                _commandDock.AutoSize = saved;
                _commandDock.RecordProportionalSizes();
            }
        }

        foreach (DockRow section in _sections)
        {
            if (section.Kind == DockItemKind.Fill)
            {
                foreach (DockLayoutItem i in section.Items)
                {
                    if (i.TargetControl is C1DockingTab c)
                    {
                        // A tab showing a stale layout has its selection cleared instead of being
                        // laid out.
                        if (c.SlidePanel.IsShowingStaleLayout == false)
                            c.PerformLayout();
                        else
                            c.ClearSelection(false, true);
                    }
                }
            }
        }

        // The rows must be sorted before SetRowsLocations, because stacking follows list order.
        _sections.Sort();

        SetRowsLocations();    // relative top\left of row/column

        foreach (DockRow row in _sections)
            row.ApplyLayout();

        _controlFinder.SnapshotLayout();
    }

    private void CollectWrappedFillControls()
    {
        if (_commandDock.KeepsWrappedControls)
            return;

        // Wrapped controls are tracked only when every item is fixed. Any fill or kind-0 item
        // leaves the existing list untouched.
        foreach (DockLayoutItem i in this._commandDockControls)
        {
            if (i.DockKind == DockItemKind.Fill || i.DockKind == 0)
                return;
        }

        _commandDock.WrappedControls.Clear();
        if (_commandDockControls.Count < 2)
            return;

        // A fixed item whose leading edge lies beyond the first item's counts as wrapped. For
        // example, with the first item's top at 0 in a horizontal dock, an item at top 28 is
        // added. This relies on _commandDockControls having been sorted.
        int firstPosition = IsHorizontal ? _commandDockControls[0].Bounds.Top : _commandDockControls[0].Bounds.Left;
        foreach (DockLayoutItem i in this._commandDockControls)
        {
            if (i.DockKind == DockItemKind.Fixed)
            {
                if ((IsHorizontal && i.Bounds.Top > firstPosition) ||
                    (!IsHorizontal && i.Bounds.Left > firstPosition))
                {
                    _commandDock.WrappedControls.Add(i.TargetControl);
                }
            }
        }
    }

    /// <summary>
    /// Checks if bounds of command dock were changed.
    /// </summary>
    /// <param name="addedControl">Control that was docked or undocked from command dock.</param>
    /// <param name="addedControlLocation">Location of added\removed control.</param>
    /// <returns>TRUE if bounds were changed, otherwise FALSE.</returns>
    internal bool PerformLayoutPass(Control addedControl, Point addedControlLocation)
    {
        DoNewControlCollection(addedControl);

        // When the visible controls tile the client area exactly, their current bounds are kept.
        // Rows are rebuilt from them and no size change is reported.
        if (!_commandDock.DesignMode && ControlsFillClientArea())
        {
            _controlFinder.SnapshotLayout();
            DoNewControlCollection(null);
            CollectWrappedFillControls();
            DoControlsCollection(null, Point.Empty);
            SetRowsLocations();
            SetRowLocations();

            return false;
        }

        if (_commandDock.IsLayoutBlocked)
        {
            return false;
        }

        Form form = _commandDock.FindForm();
        if (form != null && form.WindowState == FormWindowState.Minimized)
            return false;

        if (form != null && form.MdiParent != null && form.MdiParent.WindowState == FormWindowState.Minimized)
            return false;

        DoControlsCollection(addedControl, addedControlLocation);      // Collect all controls and divide them on sections.

        SetRowsLocations();
        int newDockWidth = 0;
        bool recalculateDockSize = false;

        bool anchorDock = false; // Anchor position

        if (Dock == DockStyle.Fill)
        {
            ScaleRowsToClientSize();
        }

        foreach (DockRow row in _sections)
        {
            SetRowSizes(row);
            newDockWidth = Math.Max(newDockWidth, row.RowEnd);

            if (row.RowStart > 0 && row.Kind == DockItemKind.Fill)
                anchorDock = true;
        }

        // The anchor case never applies to a Fill dock.
        anchorDock = anchorDock && !(Dock == DockStyle.Fill);

        // The dock thickness is adjusted only when no location was set, there are no docking tabs,
        // or a fill row starts past zero on a non-Fill dock.
        if (!FromLocationSet || !_commandDock.HasDockingTabs || anchorDock)
        {
            if (IsHorizontal)
            {
                if (newDockWidth == 0 && DesignMode)  // Set default height in the designer
                    newDockWidth = DockHeight;

                if (AutoSize)
                {
                    if (newDockWidth != DockHeight)
                    {
                        // In the designer the dock only grows, because the current size is the
                        // floor. At run time the floor is 0, so any positive content size is
                        // applied. For example, with a design height of 100 and content of 60,
                        // nothing changes and false is returned; at run time the height becomes
                        // 60.
                        int designHeight = DesignMode ? DockHeight : 0;
                        recalculateDockSize = newDockWidth > designHeight || newDockWidth == 0;

                        // A Fill dock with no docking tabs and the default docking style falls
                        // back to Top before the size is applied.
                        if (!_commandDock.HasDockingTabs && Dock == DockStyle.Fill && DockingStyle == DockingStyle.Default)
                            Dock = DockStyle.Top;

                        if (Dock != DockStyle.Fill)
                        {
                            if (newDockWidth > designHeight)
                            {
                                this.DockSize = new Size(DockWidth, newDockWidth);
                            }
                            else if (newDockWidth == 0)
                            {
                                FixedSize = new Size(FixedSize.Width, newDockWidth);
                            }
                        }
                    }
                }
            }

            else
            {
                if (newDockWidth == 0 && DesignMode)  // Set default width in the designer
                    newDockWidth = DockWidth;

                if (AutoSize)
                {
                    if (newDockWidth != DockWidth)
                    {
                        int designWidth = DesignMode ? DockWidth : 0;
                        recalculateDockSize = newDockWidth > designWidth || newDockWidth == 0;

                        if (newDockWidth > designWidth)
                        {
                            this.DockSize = new Size(newDockWidth, DockHeight);
                        }
                        else if (newDockWidth == 0 && Dock != DockStyle.Fill)
                        {
                            FixedSize = new Size(newDockWidth, FixedSize.Height);
                        }
                    }
                }
            }
        }

        DoNewControlCollection(null);
        _controlFinder.SnapshotLayout();
        CollectWrappedFillControls();
        return recalculateDockSize;
    }

    /// <summary>
    /// Gets the splitter width of the first docking tab in a fixed row.
    /// </summary>
    internal int GetSplitterWidth()
    {
        foreach (DockRow row in _sections)
        {
            // Only the first item of the first fixed row with items is checked there. If that item
            // is not a docking tab, the search moves on to later fixed rows, and 0 is returned
            // when none matches.
            if (row.Kind == DockItemKind.Fixed && row.Items.Count > 0)
            {
                if (row.Items[0].TargetControl is C1DockingTab c)
                {
                    return c.SplitterWidth;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Moves the controls that share the location of the passed tab.
    /// </summary>
    /// <param name="toolBar">The tool bar.</param>
    internal void UpdateTabAlignment(Control toolBar)
    {
        // Only the given control becomes the priority item; all others lose priority.
        foreach (DockLayoutItem i in _commandDockControls)
            i.IsPriority = (i.TargetControl == toolBar);

        if (toolBar is C1DockingTab && DockingStyle == DockingStyle.Default)
        {
            foreach (Control control in Controls)
            {
                if (control != toolBar)
                {
                    Point p = control.Location;
                    // A control at the same location as the tab is pushed past it along the dock
                    // axis and shrunk by the tab's extent. For example, with a tab at (0,0) 50
                    // wide and a control at (0,0) 200 wide, the control moves to (50,0) and
                    // becomes 150 wide. The later edge checks use these updated bounds.
                    if (p.Equals(toolBar.Location))
                    {
                        switch (Dock)
                        {
                            case DockStyle.Top:
                            case DockStyle.Bottom:
                                control.Location = new Point(control.Left + toolBar.Width,
                                                             control.Top);
                                control.Size = new Size(control.Width - toolBar.Width,
                                                        control.Height);

                                break;

                            case DockStyle.Left:
                            case DockStyle.Right:
                                control.Location = new Point(control.Left,
                                                             control.Top + toolBar.Height);
                                control.Size = new Size(control.Width,
                                                        control.Height - toolBar.Height);

                                break;
                        }
                    }

                    // In Top and Bottom docks, a control sharing the tab's right edge and top is
                    // narrowed by the tab's width.
                    if (control.Bounds.Right.Equals(toolBar.Bounds.Right))
                    {
                        if (control.Bounds.Top.Equals(toolBar.Bounds.Top))
                        {
                            switch (Dock)
                            {
                                case DockStyle.Top:
                                case DockStyle.Bottom:
                                    control.Size = new Size(control.Width - toolBar.Width,
                                                            control.Height);

                                    break;
                            }
                        }
                    }

                    if (control.Bounds.Bottom.Equals(toolBar.Bounds.Bottom))
                    {
                        if (control.Bounds.Left.Equals(toolBar.Bounds.Left))
                        {
                            switch (Dock)
                            {
                                case DockStyle.Left:
                                case DockStyle.Right:
                                    control.Size = new Size(control.Width,
                                                            control.Height - toolBar.Height);

                                    break;
                            }
                        }
                    }
                }

            }

        }
    }
    #endregion

    #region ** private methods

    private void ScaleRowsToClientSize()
    {
        int clientSize;

        if (!IsHorizontal)
        {
            clientSize = ClientBounds.Width;
        }
        else
        {
            clientSize = ClientBounds.Height;
        }

        int sectionWidth = 0;

        foreach (DockRow section in _sections)
        {
            sectionWidth = Math.Max(sectionWidth, section.RowEnd);
        }

        if (sectionWidth != clientSize)
        {
            // Scales every row end by client size over the widest row end, then restacks. For
            // example, with a client size of 300 and a widest row end of 200, the factor is 1.5
            // and a row ending at 100 ends at 150. The result is truncated to int.
            float kof = (float)clientSize / (float)sectionWidth;

            foreach (DockRow section in _sections)
                section.RowEnd = (int)((float)section.RowEnd * kof);

            SetRowsLocations();
        }

        _sections.Sort();
    }

    private void SetRowSizes(DockRow row)
    {
        // In a Fill dock, the last row is stretched to the client bottom before it is sized.
        if ((object)row == _sections[_sections.Count - 1] && Dock == DockStyle.Fill)
            row.RowEnd = ClientBounds.Bottom;

        // Thickness is applied before fitting the length, and items are arranged before
        // ApplyLayout writes the bounds.
        if (row.Kind == DockItemKind.Fixed)
            row.ApplyThickness();

        if (row.Kind == DockItemKind.Fixed || row.Kind == DockItemKind.Fill)
        {
            row.FitToLength();
        }

        if (row.Kind == DockItemKind.Fixed)
        {
            row.ArrangeItems();
        }

        row.ApplyLayout();
    }

    /// <summary>
    /// Sets relative left\top of rows/columns.
    /// </summary>
    private void SetRowsLocations()
    {
        int top = 0;

        foreach (DockRow row in _sections)
        {
            // Stacks the rows back to back from 0, each one starting where the previous one ends.
            // For example, a first row at RowStart 5 is moved by -5, and the next row is moved so
            // it starts at the first row's RowEnd.
            int height = top - row.RowStart;
            row.MoveBy(height); // Move row on height pixels
            top = row.RowEnd;
        }
    }

    private void SetRowLocations()
    {
        foreach (DockRow row in _sections)
            row.ArrangeItems();
    }

    /// <summary>
    /// Collects command dock controls.
    /// </summary>
    /// <param name="addedControl"></param>
    /// <param name="addedControlLocation"></param>
    private void DoControlsCollection(Control addedControl, Point addedControlLocation)
    {
        // The order of insertion decides row order and priority. Kind 0 items come first, then
        // fill items, then a non-fixed added control, then fixed items, and a fixed added control
        // goes last.
        _sections.Clear();

        foreach (DockLayoutItem i in _commandDockControls)
        {
            if (i.DockKind == 0)
                SetControlToRow(i);
        }

        foreach (DockLayoutItem i in _commandDockControls)    // Sort controls in rows and columns
        {
            if (i.DockKind == DockItemKind.Fill)
                SetControlToColumn(i);
        }

        DockLayoutItem addedControlObject = null;
        // Add control which is removed.

        if (addedControl != null && IsControlVisible(addedControl))
        {
            if (addedControl is C1ToolBar)
            {
                addedControlObject = new DockLayoutItem(addedControl, new Rectangle(addedControlLocation, ((C1ToolBar)addedControl).GetHorizontalSize()), true);
            }
            else
            {
                addedControlObject = new DockLayoutItem(addedControl, new Rectangle(addedControlLocation, addedControl.Size), true);
            }

            if (addedControlObject.DockKind != DockItemKind.Fixed)
            {
                if ((addedControl is C1MainMenu) && addedControlObject.Bounds.Y == 0)
                {
                    addedControlObject.Bounds.Offset(0, -1);
                }

                if (addedControlObject.DockKind == DockItemKind.Fill)
                    SetControlToColumn(addedControlObject);

                if (addedControlObject.DockKind == 0)
                    SetControlToRow(addedControlObject);
            }
        }

        foreach (DockLayoutItem i in _commandDockControls)
        {
            if (i.DockKind == DockItemKind.Fixed)
                InsertControlToSection(i);
        }

        if (addedControlObject != null && addedControlObject.DockKind == DockItemKind.Fixed)
            AddControlToSection(addedControlObject, false);

        _sections.Sort();
    }

    private void SetControlToColumn(DockLayoutItem addedControl)
    {
        bool success = false;

        // The item goes into the first row of the same kind that accepts it, and a new row is made
        // only if none does.
        foreach (DockRow row in _sections)
        {
            if (row.Kind == addedControl.DockKind)
            {
                success = row.AddItem(addedControl);
            }

            if (success)
                break;
        }

        if (!success)
        {
            DockRow row = new DockRow(Dock, DockSize);
            _sections.Add(row);
            row.AddItem(addedControl);
        }
    }

    private void AddControlToSection(DockLayoutItem addedControl, bool asNew)
    {
        bool success = false;
        // asNew forces a new row without trying the existing ones.
        if (!asNew)
        {
            foreach (DockRow row in _sections)
            {
                if (row.Kind == addedControl.DockKind)
                {
                    success = row.AddItem(addedControl);
                }

                if (success)
                    break;
            }
        }
        if (!success)
        {
            DockRow row = new DockRow(Dock, DockSize);
            _sections.Add(row);
            row.AddItem(addedControl);
        }
    }

    private void SetControlToRow(DockLayoutItem addedControl)
    {
        bool success = false;

        foreach (DockRow row in _sections)
        {
            if (row.Kind == addedControl.DockKind)
            {
                success = row.AddItem(addedControl);
            }

            if (success)
                break;
        }

        if (!success)
        {
            DockRow row = new DockRow(Dock, DockSize);
            _sections.Add(row);
            row.AddItem(addedControl);
        }
    }

    private void InsertControlToSection(DockLayoutItem addedControl)
    {
        bool success = false;

        foreach (DockRow row in _sections)
        {
            if (row.Kind == addedControl.DockKind)
            {
                // Fixed items use AddFixedItem rather than AddItem.
                success = row.AddFixedItem(addedControl);
            }

            if (success)
                break;
        }

        if (!success)
        {
            DockRow row = new DockRow(Dock, DockSize);
            _sections.Add(row);
            row.AddFixedItem(addedControl);
        }
    }

    private int GetDockNonFillSize()
    {
        int fillSpace = 0;

        // This is the span from the second row's start to the last row's end, and 0 with fewer
        // than two rows. For example, if the second row starts at 40 and the last ends at 120, the
        // result is 80.
        if (_sections.Count > 1)
            fillSpace = ((DockRow)_sections[_sections.Count - 1]).RowEnd - ((DockRow)_sections[1]).RowStart;

        return fillSpace;
    }

    private bool IsPercentSizedControl(Control control)
    {
        if (control == null || !(control.Parent is C1CommandDock))
            return false;

        return ((C1CommandDock)control.Parent).ProportionalSizes.ContainsKey(control);
    }

    private Size GetPercentDockSize(Control element)
    {
        bool foundHide = _commandDock.WrappedControls.Contains(element);

        int tabCap = GetPercentDockTabCount(foundHide);

        // The stored proportion is used only for a proportional control that has at least one
        // other locked tab in the same group, wrapped or not wrapped. Otherwise its own size is
        // kept.
        if (IsPercentSizedControl(element) == false || tabCap < 2) return element.Bounds.Size;

        float kof = ((C1CommandDock)element.Parent).ProportionalSizes[element];

        //calculate size for controls with percentile docking
        if (IsHorizontal)
            return new Size((int)((float)ClientBounds.Width * kof / (float)tabCap - 1), element.Bounds.Height);

        return new Size(element.Bounds.Width, (int)((float)ClientBounds.Height * kof / (float)tabCap));

    }

    private int GetPercentDockTabCount(bool ahiding)
    {
        int count = 0;

        foreach (Control ctrl in Controls)
        {
            if (ctrl is C1DockingTab tab)
                if (tab.IsLocked && (ahiding == _commandDock.WrappedControls.Contains(ctrl)))
                {
                    ++count;
                }
        }

        return count;
    }

    private bool ControlsPercentDock()
    {
        // True when any docking tab is updating its bounds and has a stored proportion; this turns
        // on proportional sizing in DoNewControlCollection.
        return Controls.OfType<C1DockingTab>().Any(tab => tab.IsBoundsUpdating && IsPercentSizedControl(tab));
    }

    private bool CheckControlPercentDock(Control element)
    {
        return (element is C1DockingTab tab && tab.IsLocked);
    }

    private void DoNewControlCollection(Control addedControl)
    {
        _commandDockControls.Clear();

        // While docked or floating, the given control is not excluded.
        if (DockedOrFloating)  // Do not collect the removed control
            addedControl = null;

        bool needPercentCalc = ControlsPercentDock();

        for (int pos = 0; pos < Controls.Count; pos++)
        {
            Control control = Controls[pos];

            if (!IsControlVisible(control) || control == addedControl)
                continue;

            Rectangle rect = control.Bounds;
            Size percentsize = Size.Empty;

            if (needPercentCalc && CheckControlPercentDock(control))
            {
                Size recsize = GetPercentDockSize(control);
                // OriginalSize keeps the size before the proportional resize; it stays Size.Empty
                // for other controls.
                percentsize = rect.Size;
                rect.Size = recsize;
            }

            // Outside the designer, docked or floating toolbars are measured at BarLocation with
            // their horizontal size. The height is never smaller than the bar's current height.
            if (control is C1ToolBar && DockedOrFloating && !DesignMode)
            {
                C1ToolBar bar = control as C1ToolBar;
                Size toolbarSize = bar.GetHorizontalSize();
                if (bar.Size.Height > toolbarSize.Height)
                    toolbarSize = bar.Size;

                rect = new Rectangle(bar.BarLocation, toolbarSize);
            }

            // When no control is being added, the last control in the collection is marked if it
            // is a toolbar.
            bool isLast = (control == addedControl) || (control is C1ToolBar && pos == Controls.Count - 1 && addedControl == null);

            _commandDockControls.Add(new DockLayoutItem(control, rect, isLast) { OriginalSize = percentsize });
        }
        // Sorting fixes the order used by row building and by the wrapped-control check.
        _commandDockControls.Sort();
    }

    /// <summary>
    /// Gets a value indicating whether or not to DoControlsCollection for this control in DoNewControlCollection
    /// </summary>
    /// <param name="control">the control to check</param>
    protected virtual bool IsControlVisible(Control control)
    {
        if (control == null)
            throw new ArgumentNullException(nameof(control));

        // A hidden control still counts as visible while its form is not shown, so a layout run
        // before the form appears includes it.
        if (control.Visible)
            return true;
        Form form = control.FindForm();
        if (form != null)
        {
            if (!form.Visible)
                return true;
        }

        return control.Visible;
    }

    private Control DoNewControlFinder()
    {
        return _controlFinder.PlaceNextControl();
    }

    private bool ControlsFillClientArea()
    {
        // The area comes from DockSize, while containment is checked against ClientBounds. The
        // result is true only if every visible control lies inside, none overlap, and the areas
        // sum exactly. For example, two 100x50 controls in a 100x100 dock give 10000 = 10000. With
        // no visible controls, the result is true only when DockSize has zero area.
        int clientArea = DockSize.Height * DockSize.Width; // Client area.

        bool intersect = false;
        int summArea = 0;

        for (int pos = 0; pos < Controls.Count; pos++)
        {
            Control control = Controls[pos];
            if (IsControlVisible(control) == false) continue;

            if (!ClientBounds.Contains(control.Bounds))
                return false;

            summArea += (control.Bounds.Width * control.Bounds.Height);

            for (int pos2 = pos + 1; pos2 < Controls.Count; pos2++)
            {
                if (IsControlVisible(Controls[pos2]))
                    intersect = intersect || control.Bounds.IntersectsWith(Controls[pos2].Bounds);
            }

            if (intersect)
                break;
        }

        return !intersect && (summArea == clientArea);
    }

    private int GetDockSize()
    {
        int size = 0;

        foreach (DockRow row in _sections)
        {
            // For Left, Top and Fill docks, this is the RowEnd of the last non-fixed row before
            // the first fixed one. For other docks, it is the span from the first non-fixed row to
            // the end of the last row. With no rows, it is 0.
            if (Dock == DockStyle.Left || Dock == DockStyle.Top || Dock == DockStyle.Fill)
            {
                if (row.Kind == DockItemKind.Fixed) break;
                size = row.RowEnd;
            }
            else
            {
                if (row.Kind == DockItemKind.Fixed) continue;
                size = ((DockRow)_sections[_sections.Count - 1]).RowEnd - row.RowStart;
                break;
            }
        }

        return size;
    }
    #endregion
}
