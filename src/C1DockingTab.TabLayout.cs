/*
 * Works out where the tab strip and page frame go, and where each tab sits inside the strip.
 * CalculateFrameRects splits the client area into _frameRect and _tabsArea. LayoutTabsForward and
 * LayoutTabsReverse then place each page's tab in one or more rows, running toward the far end or
 * back toward the start, and fill _rows, _firstVisible, _lastVisible, _visiblePageCount,
 * _lastNotFit and _scrollActive. The layouts read each page's existing TabRect.Size, so tab sizes
 * (ComputeTabSize builds one from text, image and padding) must be stored first. A layout returns
 * early while _tabsArea is empty, and it calls CalculateFrameRects again when the row count
 * changes. LayoutDockedTabs is the simpler layout used while docked.
 */
#nullable disable
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command.Docking.Drawing;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents a tab control that provides overlaying pages accessible via tabs.
	/// </summary>
    public partial class C1DockingTab
    {
        #region Task
        /// <summary>
        /// Starts from the client rectangle and, when docked, trims _splitterWidth from each edge
        /// whose style is None or Splitter. If tabs are shown, it then cuts a strip from the
        /// aligned side. Example: client 200x100, not docked, Top, _tabHeight 20, _rowCount 2,
        /// _tabAreaSpacing 4 gives space 44, frame (0,44,200,56) and tabs (0,0,200,44).
        /// </summary>
        private void CalculateFrameRects()
        {
            Rectangle r = ClientRectangle;
            Rectangle rect = Rectangle.Empty;

            //if this item is docked then it should size tabs only excluding splitter area
            if (_docking) {
                // Left and Top trims move the origin and shrink the size. Right and Bottom trims
                // only shrink the size.
                if (GetEdgeStyle(AnchorStyles.Left) == DockingStyleFlags.None || GetEdgeStyle(AnchorStyles.Left) == DockingStyleFlags.Splitter)
                {
                    r.X += _splitterWidth;
                    r.Width -= _splitterWidth;
                }
                if (GetEdgeStyle(AnchorStyles.Top) == DockingStyleFlags.None || GetEdgeStyle(AnchorStyles.Top) == DockingStyleFlags.Splitter)
                {
                    r.Y += _splitterWidth;
                    r.Height -= _splitterWidth;
                }
                if (GetEdgeStyle(AnchorStyles.Right) == DockingStyleFlags.None || GetEdgeStyle(AnchorStyles.Right) == DockingStyleFlags.Splitter)
                {
                    r.Width -= _splitterWidth;
                }
                if (GetEdgeStyle(AnchorStyles.Bottom) == DockingStyleFlags.None || GetEdgeStyle(AnchorStyles.Bottom) == DockingStyleFlags.Splitter)
                {
                    r.Height -= _splitterWidth;
                }
            }

            // With exactly one visible page, the strip appears only when _showSingleTab is set or
            // the control is not locked. When the test fails, _tabsArea stays Rectangle.Empty, the
            // frame keeps all of r, and both layout methods then return at once.
            if (ShowTabs && _tabHeight > 0 && _pages.Count > 0 && (_pages.VisibleCount > 1 || (_showSingleTab || _locked == false)))
            {
                // The strip is as thick as all rows plus spacing, so a change in _rowCount needs
                // this method to run again.
                int space = _tabHeight * _rowCount + _tabAreaSpacing;

                rect = new Rectangle(r.X, r.Y, space, space);

                // Top and Left move the frame past the strip. Bottom and Right keep the frame
                // origin and put the strip just after the shrunken frame, for example Bottom with
                // r height 100 and space 44 gives strip Y 56.
                switch (_alignment)
                {
                    case TabAlignment.Top:
                        r.Height -= space;
                        r.Y = r.Y + space;
                        rect.Width = r.Width;
                        break;
                    case TabAlignment.Bottom:
                        r.Height -= space;
                        rect.Y = r.Bottom;
                        rect.Width = r.Width;
                        break;
                    case TabAlignment.Left:
                        r.Width -= space;
                        r.X = r.X + space;
                        rect.Height = r.Height;
                        break;
                    case TabAlignment.Right:
                        r.Width -= space;
                        rect.X = r.Right;
                        rect.Height = r.Height;
                        break;
                }
            }
            // The layout methods read both results, and _tabsArea serves as their origin and
            // length limit.
            _frameRect = r;
            _tabsArea = rect;
        }
        #endregion

        #region PerformLayoutTab
        /// <summary>
        /// Places tabs from the start of the strip toward its end (downward when _vert). When a tab
        /// would pass the end, minus a reserved space r, multi-row mode opens a new row if
        /// MaxRowCount allows one. Otherwise the tab is cut to the space left, or the layout stops
        /// at the page before it. Single-row Fit mode never overflows here, because
        /// PushWidthToPages sizes those tabs afterward.
        /// </summary>
        private void LayoutTabsForward()
        {
            // Returns without touching any tab rectangles, so they keep their values from the
            // previous layout.
            if (_tabsArea.Width == 0 || _tabsArea.Height == 0)
                return;

            // Single-row or scrolled layouts reserve room for the scroll buttons at once. A
            // multi-row layout from the first page first reserves only hl, and it restarts with
            // everExpanded set once rows run out.
            bool everExpanded = !IsMultiRow || _firstVisible > 0;
            // Reached again when rows run out on the first pass, or when recomputing the frame
            // moved _tabsArea.
            restart:
            int borderWidth = (_tabAreaBorder ? 2 : 0);
            int hc = ThemeRenderer.GetStartOffset(this) + borderWidth;
            int hl = ThemeRenderer.GetEndSpace(this) + borderWidth;
            int chsp = TabsSpacing;

            Point offset = OffsetInitializer(hc);
            Point rowStart = offset;
            int currentRow = 1;
            int selectedRow = 1;
            _visiblePageCount = 0;
            // Starts by assuming every page fits. The overflow branches lower it.
            _lastVisible = _pages.Count - 1;
            // Resets scrolling when pages were removed and _firstVisible now points past the end.
            if (_firstVisible > _pages.Count - 1)
                _firstVisible = 0;
            _lastNotFit = false;
            _rows.Clear();
            var firstInRow = 0;
            // Tabs scrolled off before _firstVisible get empty rectangles.
            for (int i = 0; i < _firstVisible; i++)
                _pages[i].TabRect = Rectangle.Empty;
            for (int i = _firstVisible; i < _pages.Count; i++)
            {
                C1DockingTabPage page = _pages[i];
                if (page == null)
                    continue;
                if (!page.TabVisible)
                {
                    page.TabRect = Rectangle.Empty;
                    continue;
                }
                Size sz = page.TabRect.Size;
                // A page with an empty stored size takes no space and is not counted.
                if (!sz.IsEmpty)
                {
                    // The end reserve is hl for the last page when not scrolled, or on the first
                    // multi-row pass. Otherwise it is two scroll-button widths, and the value is
                    // then passed through ExcludeArrowFromSpace.
                    int r = (i == _pages.Count - 1 && _firstVisible == 0) || !everExpanded ? hl : _scrollW * 2;
                    r = ExcludeArrowFromSpace(r);
                    // Example, horizontal: strip width 300, r 40, offset.X 220, tab width 60 gives
                    // 280 > 260, so the tab overflows.
                    if ((_vert ? (offset.Y + sz.Height > _tabsArea.Height - r) : (offset.X + sz.Width > _tabsArea.Width - r)) && (IsMultiRow || _sizeMode != TabSizeModeEnum.Fit))
                    {
                        if (IsMultiRow)
                        {
                            // Example, MaxRowCount 3: a break is allowed while _rows holds 0 or 1
                            // finished rows, which gives three rows at most. A value of 0 or less
                            // means unlimited.
                            if (MaxRowCount <= 0 || _rows.Count < MaxRowCount - 1)
                            {
                                // With unlimited rows, FillToEnd stretches each finished row at
                                // the break. With limited rows, the rows are stretched after the
                                // loop.
                                if (MaxRowCount <= 0 && _sizeMode == TabSizeModeEnum.FillToEnd) {
                                    FillToEndFitFrameRange(firstInRow, i - 1, rowStart, offset, false);
                                }
                                // The next row goes back to the row start, shifted across the
                                // strip by one _tabHeight per row already used.
                                offset = rowStart;
                                if (_vert)
                                    offset.X = offset.X + _tabHeight * currentRow;
                                else
                                    offset.Y = offset.Y + _tabHeight * currentRow;
                                // The row holds page indices firstInRow..i-1, including any hidden
                                // or empty-sized pages between them.
                                TabRow range = new(firstInRow, i - 1);
                                _rows.Add(range);
                                // A row holding a single tab may still run past the end. The
                                // negative difference from that tab's far corner is handed to
                                // ExpandPageTab.
                                if (firstInRow == i - 1)
                                {
                                    var page1 = _pages[firstInRow];
                                    if (page1 != null)
                                    {
                                        var r12 = page1.TabRect;
                                        var newOffset =
                                            ExcludeArrowFromSpace(new Point(r12.Right, r12.Bottom), hl);
                                        if (newOffset < 0)
                                            ExpandPageTab(page1, newOffset);
                                    }
                                }
                                firstInRow = i;
                                currentRow++;
                                // Places the current page as the first tab of the new row.
                                goto moveOn;
                            }

                            // Rows ran out on the first pass, so the layout runs again with the
                            // scroll-button space reserved.
                            if (!everExpanded)
                            {
                                everExpanded = true;
                                goto restart;
                            }
                            // When the space left (diff) is larger than the tab's smaller side, or
                            // this is page 0 and diff exceeds r, the tab is cut to diff and ends
                            // the layout.
                            int diff = ExcludeArrowFromSpace(offset, hl);
                            if (diff > Math.Min(sz.Height, sz.Width) || (i == 0 && diff > r))
                            {
                                if (_vert)
                                    sz.Height = diff;
                                else
                                    sz.Width = diff;
                                page.TabRect = new Rectangle(offset, sz);

                                if (!_vert)
                                    offset.X = offset.X + sz.Width;
                                else
                                    offset.Y = offset.Y + sz.Height;
                                _visiblePageCount++;
                                _lastVisible = i;
                                // Flags that the last page is shown only in part while earlier
                                // pages are scrolled off.
                                if (i == _pages.Count - 1 && _firstVisible < i)
                                    _lastNotFit = true;
                                break;
                            }
                            // The tab does not fit. If the previous page lies past the last
                            // recorded row, it becomes the last visible page, and a negative diff
                            // is passed to ExpandPageTab for it.
                            int expIndex = i - 1;
                            if (_rows.Count > 0 && _rows[_rows.Count - 1].LastTab < expIndex)
                            {
                                _lastVisible = expIndex;
                                if (diff >= 0)
                                    break;
                                var pageToExpand = _pages[_lastVisible];
                                if (pageToExpand != null)
                                    ExpandPageTab(pageToExpand, diff);
                            }
                            break;
                        }
                        else
                        {
                            // Single row outside Fit mode: the same cut-or-stop rule, except that
                            // a tab that cannot be cut ends the layout at the page before it.
                            int diff = ExcludeArrowFromSpace(offset, hl);
                            if (diff > Math.Min(sz.Height, sz.Width) || (i == 0 && diff > r))
                            {
                                if (_vert)
                                    sz.Height = diff;
                                else
                                    sz.Width = diff;
                                page.TabRect = new Rectangle(offset, sz);
                                _visiblePageCount++;
                                _lastVisible = i;
                                if (i == _pages.Count - 1 && _firstVisible < i)
                                    _lastNotFit = true;
                            }
                            else
                                _lastVisible = i - 1;
                            break;
                        }
                    }

                    // A placed tab is counted, gets its location and row number, and moves the
                    // offset by its size plus TabsSpacing. selectedRow remembers the selected
                    // page's row for SwapRowPositions.
                    moveOn:
                    _visiblePageCount++;
                    page.SetTabLocation(offset);
                    page.Row = currentRow;
                    if (i == _selectedIndex)
                        selectedRow = currentRow;
                    int cks = page.TabVisible ? chsp : 0;
                    if (!_vert)
                        offset.X = offset.X + sz.Width + cks;
                    else
                        offset.Y = offset.Y + sz.Height + cks;
                }
            }

            // Stretches each recorded row, limited to the visible range, toward the end. It
            // measures from the far corner of the row's last tab.
            if (IsMultiRow && MaxRowCount > 1 && _sizeMode == TabSizeModeEnum.FillToEnd) {
                foreach (TabRow range in _rows) {
                    if (range.LastTab >= 0) {
                        var r1 = _pages[range.LastTab].TabRect;
                        var rangeEnd = _vert ? new Point(r1.Right, r1.Bottom) : new Point(r1.Right, r1.Top);
                        var from = Math.Max(_firstVisible, range.FirstTab);
                        var to = Math.Min(_lastVisible, range.LastTab);
                        FillToEndFitFrameRange(from, to, rowStart, rangeEnd, everExpanded);
                    }
                }
            }

            // Pages past the last visible one are cleared.
            for (int j = _lastVisible + 1; j < _pages.Count; j++)
                _pages[j].TabRect = Rectangle.Empty;
            // Scrolling is active only with more than one page and with room to scroll in either
            // direction.
            _scrollActive = _pages.Count > 1 && (CanScrollLeft() || CanScrollRight());
            // The final row always runs to the last page index, even when no break happened.
            var lastRow = new TabRow(firstInRow, _pages.Count - 1);
            _rows.Add(lastRow);
            // A new row count changes the strip thickness, so the frame is recomputed. In
            // multi-row mode the layout restarts if that moved the strip origin, as it does for
            // Bottom or Right alignment.
            bool diff1 = _rowCount != currentRow;
            _rowCount = currentRow;
            var tabsAreaLocation = _tabsArea.Location;
            if (diff1)
                CalculateFrameRects();
            if (IsMultiRow)
            {
                if (!tabsAreaLocation.Equals(_tabsArea.Location))
                    goto restart;
                if (_sizeMode == TabSizeModeEnum.FillToEnd)
                {
                    FillToEndFitFrameRange(firstInRow, _pages.Count - 1, rowStart, offset, everExpanded);
                }
                // Passes the selected page's row to SwapRowPositions after all rows are placed.
                SwapRowPositions(selectedRow);
            }
            else
            {
                // Single row: Fit spreads the tabs with PushWidthToPages when more than one is
                // visible. FillToEnd stretches all pages only when not scrolling.
                if (_sizeMode == TabSizeModeEnum.Fit && _visiblePageCount > 1)
                    PushWidthToPages(offset);
                else if (!_scrollActive && _sizeMode == TabSizeModeEnum.FillToEnd)
                    FillToEndFitFrameRange(0, _pages.Count - 1, rowStart, offset, false);
            }

            // Alignment other than Near applies only to a single non-scrolling row outside
            // FillToEnd.
            if (!IsMultiRow && !_scrollActive && _sizeMode != TabSizeModeEnum.FillToEnd && AlignTabs != StringAlignment.Near)
                AlignTabsToFrame();

            // Touch targets are refreshed for every page, hidden ones included.
            for (int i = 0; i < _pages.Count; i++)
                SetupTabTouchTargetRect(_pages[i]);
        }

        /// <summary>
        /// Mirrors LayoutTabsForward with the offset moving toward the strip start. A tab overflows
        /// when its near edge would pass the reserve r, and the offset is stepped back by each
        /// tab's size before placing it.
        /// </summary>
        private void LayoutTabsReverse()
        {
            // Returns only when _tabsArea equals Rectangle.Empty.
            if (_tabsArea.IsEmpty)
                return;
            bool everExpanded = !IsMultiRow || _firstVisible > 0;
            restart:
            int borderWidth = (_tabAreaBorder ? 2 : 0);
            int hc = ThemeRenderer.GetStartOffset(this) + borderWidth;
            int hl = ThemeRenderer.GetEndSpace(this) + borderWidth;
            int chsp = TabsSpacing;
            Point offset = OffsetInitializer(hc);
            Point rowStart = offset;
            int currentRow = 1;
            int selectedRow = 1;
            _visiblePageCount = 0;
            _lastVisible = _pages.Count - 1;
            if (_firstVisible > _pages.Count - 1)
                _firstVisible = 0;
            _lastNotFit = false;
            _rows.Clear();
            int firstInRow = 0;
            for (int i = 0; i < _firstVisible; i++)
                _pages[i].TabRect = Rectangle.Empty;
            for (int i = _firstVisible; i < _pages.Count; i++)
            {
                C1DockingTabPage page = _pages[i];
                if (page == null)
                    continue;
                Size sz = page.TabRect.Size;
                if (!sz.IsEmpty)
                {
                    int r = (i == _pages.Count - 1 && _firstVisible == 0) || !everExpanded ? hl : _scrollW * 2;
                    r = ExcludeArrowFromSpace(r);
                    // Example, horizontal: offset.X 100, tab width 70, r 40 gives 30 < 40, so the
                    // tab overflows.
                    if ((_vert ? (offset.Y - sz.Height < r) : (offset.X - sz.Width < r)) && (IsMultiRow || _sizeMode != TabSizeModeEnum.Fit))
                    {
                        if (IsMultiRow)
                        {
                            if (MaxRowCount <= 0 || _rows.Count < MaxRowCount - 1)
                            {
                                if (MaxRowCount <= 0 && _sizeMode == TabSizeModeEnum.FillToEnd) {
                                    FillToEndFitFrameRange(firstInRow, i - 1, rowStart, offset, false);
                                }
                                offset = rowStart;
                                if (!_vert)
                                    offset.Y = offset.Y + _tabHeight * currentRow;
                                else
                                    offset.X = offset.X + _tabHeight * currentRow;
                                TabRow range = new(firstInRow, i - 1);
                                _rows.Add(range);
                                if (firstInRow == i - 1)
                                {
                                    var page1 = _pages[firstInRow];
                                    if (page1 != null)
                                    {
                                        // Measures from the tab's Location, which is its far end
                                        // when laying out backward.
                                        var newOffset = ExcludeArrowFromSpace(page1.TabRect.Location, hl);
                                        if (newOffset < 0)
                                            ExpandPageTab(page1, newOffset);
                                    }
                                }
                                firstInRow = i;
                                currentRow++;
                                goto moveOn;
                            }

                            if (!everExpanded)
                            {
                                everExpanded = true;
                                goto restart;
                            }
                            int diff = ExcludeArrowFromSpace(offset, hl);
                            if (diff > Math.Min(sz.Height, sz.Width) || (i == 0 && diff > r))
                            {
                                // A cut tab is moved so that its trailing edge stays at the
                                // current offset.
                                if (!_vert)
                                {
                                    sz.Width = diff;
                                    offset.X = offset.X - sz.Width;
                                }
                                else
                                {
                                    sz.Height = diff;
                                    offset.Y = offset.Y - sz.Height;
                                }

                                page.TabRect = new Rectangle(offset.X, offset.Y, sz.Width, sz.Height);
                                _visiblePageCount++;
                                _lastVisible = i;
                                if (i == _pages.Count - 1 && _firstVisible < i)
                                    _lastNotFit = true;
                                break;
                            }
                            int expIndex = i - 1;
                            // Same test as in LayoutTabsForward, but it also takes the case where
                            // the last recorded row ends exactly at the previous page.
                            if (_rows.Count > 0 && _rows[_rows.Count - 1].LastTab <= expIndex)
                            {
                                _lastVisible = expIndex;
                                if (diff >= 0)
                                    break;
                                var pageToExpand = _pages[_lastVisible];
                                if (pageToExpand != null)
                                    ExpandPageTab(pageToExpand, diff);
                            }
                            break;
                        }
                        else
                        {
                            int diff = ExcludeArrowFromSpace(offset, hl);
                            if (diff > Math.Min(sz.Height, sz.Width) || (i == 0 && diff > r))
                            {
                                if (!_vert)
                                {
                                    sz.Width = diff;
                                    _pages[i].TabRect = new Rectangle(offset.X - sz.Width, offset.Y, sz.Width, sz.Height);
                                }
                                else
                                {
                                    sz.Height = diff;
                                    page.TabRect = new Rectangle(offset.X, offset.Y - sz.Height, sz.Width, sz.Height);
                                }
                                _visiblePageCount++;
                                _lastVisible = i;
                                if (i == _pages.Count - 1 && _firstVisible < i)
                                    _lastNotFit = true;
                            }
                            else
                                _lastVisible = i - 1;
                            break;
                        }
                    }

                    // The offset steps back by the tab size first, so it becomes the tab's own
                    // location. Spacing is subtracted afterward.
                    moveOn:
                    _visiblePageCount++;
                    if (!_vert)
                        offset.X -= sz.Width;
                    else
                        offset.Y -= sz.Height;
                    page.SetTabLocation(offset);
                    page.Row = currentRow;
                    if (i == _selectedIndex)
                        selectedRow = currentRow;
                    if (!_vert)
                        offset.X = offset.X - chsp;
                    else
                        offset.Y = offset.Y - chsp;
                }
            }
            if (IsMultiRow && MaxRowCount > 1 && _sizeMode == TabSizeModeEnum.FillToEnd) {
                foreach (TabRow range in _rows) {
                    if (range.LastTab >= 0) {
                        var r1 = _pages[range.LastTab].TabRect;
                        // Uses the left corner of the row's last tab, which is its far end in this
                        // direction.
                        var rangeEnd = _vert ? new Point(r1.Left, r1.Top) : new Point(r1.Left, r1.Bottom);
                        var from = Math.Max(_firstVisible, range.FirstTab);
                        var to = Math.Min(_lastVisible, range.LastTab);
                        FillToEndFitFrameRange(from, to, rowStart, rangeEnd, everExpanded);
                    }
                }
            }

            for (int i = _lastVisible + 1; i < _pages.Count; i++)
                _pages[i].TabRect = Rectangle.Empty;
            _scrollActive = _pages.Count > 1 && (CanScrollLeft() || CanScrollRight());
            var lastRow = new TabRow(firstInRow, _pages.Count - 1);
            _rows.Add(lastRow);
            bool diff1 = _rowCount != currentRow;
            _rowCount = currentRow;
            var tabsAreaLocation = _tabsArea.Location;
            if (diff1)
                CalculateFrameRects();
            if (IsMultiRow)
            {
                if (!tabsAreaLocation.Equals(_tabsArea.Location))
                    goto restart;
                if (_sizeMode == TabSizeModeEnum.FillToEnd)
                {
                    FillToEndFitFrameRange(firstInRow, _pages.Count - 1, rowStart, offset, everExpanded);
                }
                SwapRowPositions(selectedRow);
            }
            else
            {
                if (_sizeMode == TabSizeModeEnum.Fit && _visiblePageCount > 1)
                    PushWidthToPages(offset);
                else if (!_scrollActive && _sizeMode == TabSizeModeEnum.FillToEnd)
                    FillToEndFitFrameRange(0, _pages.Count - 1, rowStart, offset, false);
            }
            if (!IsMultiRow && !_scrollActive && _sizeMode != TabSizeModeEnum.FillToEnd && AlignTabs != StringAlignment.Near)
                AlignTabsToFrame();

            for (int i = 0; i < _pages.Count; i++)
                SetupTabTouchTargetRect(_pages[i]);
        }

        /// <summary>
        /// Padding of 2 px that LayoutDockedTabs uses as the inset from the control edges.
        /// </summary>
        internal int TabPadding => 2;

        /// <summary>
        /// While docked with pages, lays the visible, sized tabs end to end from an inset chosen by
        /// the master dock's side. It then sizes the control around the last such tab and limits
        /// the length to the master dock's content length.
        /// </summary>
        private void LayoutDockedTabs()
        {
            if (!_docking || TabCount == 0)
                return;
            Size content = _masterDock.GetContentSize();
            int contentLength = _dockVert ? content.Height : content.Width;
            Point offset = Point.Empty;
            // Left insets only Y, Bottom and Right inset both axes, and Top and Fill inset only X.
            // Any other Dock value starts at Point.Empty.
            switch (((Control)_masterDock).Dock)
            {
                case System.Windows.Forms.DockStyle.Left:
                    offset = new Point(0, TabPadding);
                    break;
                case System.Windows.Forms.DockStyle.Bottom:
                case System.Windows.Forms.DockStyle.Right:
                    offset = new Point(TabPadding, TabPadding);
                    break;
                case System.Windows.Forms.DockStyle.Top:
                case System.Windows.Forms.DockStyle.Fill:
                    offset = new Point(TabPadding, 0);
                    break;
            }
            C1DockingTabPage lastInContent = null;
            for (int i = 0; i < TabCount; i++)
            {
                Size size = _pages[i].TabRect.Size;
                if (!size.IsEmpty && _pages[i].TabVisible)
                {
                    lastInContent = _pages[i];
                    _pages[i].SetTabLocation(offset);
                    if (!_dockVert)
                        offset.X = offset.X + size.Width;
                    else
                        offset.Y = offset.Y + size.Height;
                }
                // Runs for every page, including ones that were not placed.
                SetupTabTouchTargetRect(_pages[i]);
            }
            if (lastInContent != null)
            {
                // The extent is the last tab's far corner plus padding. Right leaves out the width
                // padding and Bottom leaves out the height padding.
                Size rest = Size.Empty;
                switch (((Control)_masterDock).Dock)
                {
                    case System.Windows.Forms.DockStyle.Top:
                    case System.Windows.Forms.DockStyle.Left:
                    case System.Windows.Forms.DockStyle.Fill:
                        rest = new Size(lastInContent.TabRect.Right + TabPadding, lastInContent.TabRect.Bottom + TabPadding);
                        break;
                    case System.Windows.Forms.DockStyle.Right:
                        rest = new Size(lastInContent.TabRect.Right, lastInContent.TabRect.Bottom + TabPadding);
                        break;
                    case System.Windows.Forms.DockStyle.Bottom:
                        rest = new Size(lastInContent.TabRect.Right + TabPadding, lastInContent.TabRect.Bottom);
                        break;
                }
                // Example: content width 300 and extent width 340 clamp the width to 300, which is
                // passed to SetContentSize.
                if (_dockVert ? rest.Height > contentLength : rest.Width > contentLength)
                {
                    if (_dockVert)
                        rest.Height = contentLength;
                    else
                        rest.Width = contentLength;
                    SetContentSize(rest);
                }
                // Resizes only when the size really changed.
                if (rest.Width != base.Width || rest.Height != base.Height)
                    base.Size = rest;
            }
        }

        /// <summary>
        /// Treats null text as empty and lets text wrap at 1024 px. It uses the bold font for every
        /// tab when _selectedTabBold is set, so a measured width does not depend on which tab is
        /// selected. Adds 1 before rounding, for example 45.3 becomes 46.
        /// </summary>
        internal Size MeasureTextSize(string s, Graphics g, StringFormat f)
        {
            if (s == null)
                s = "";
            Font f2 = _selectedTabBold ? _boldfont : Font;
            SizeF size = g.MeasureString(s, f2, 1024, f);
            return new Size((int)Math.Round(size.Width + 1), (int)Math.Round(size.Height + 1));
        }

        /// <summary>
        /// Copies the selected page's CaptionText to the control Text. A negative index falls back
        /// to page 0, a single page always wins, and with no pages the text is empty.
        /// </summary>
        private void UpdateCaption()
        {
            // keep label inline with the selected tab for the sake of
            // accessibility apps
            string text = string.Empty;
            int i = _selectedIndex >= 0 ? _selectedIndex : 0;
            if (_pages.Count == 1)
                text = _pages[0].CaptionText;
            else if (i < _pages.Count)
                text = _pages[i].CaptionText;
            base.Text = text;
        }

        /// <summary>
        /// Builds a tab size from measured text, a square image slot of _maxImage (any image uses
        /// the same slot), padding, close-box room and overrides. A hidden page gets Size.Empty,
        /// which the layouts skip.
        /// </summary>
        private Size ComputeTabSize(Graphics g, C1DockingTabPage p)
        {
            Size size = Size.Empty;
            if (!p.TabVisible)
                return size;
            StringFormat f = GetTabStringFormat();
            Size size1 = MeasureTextSize(p.Text, g, f);
            Size size3 = p.Image != null ? new Size(_maxImage, _maxImage) : Size.Empty;
            // The tab is flipped by _vert when locked and by _dockVert otherwise. Unflipped text
            // counts as horizontal for Horizontal or None. Flipped text counts only for an
            // explicit Horizontal.
            var flipped = (_locked && _vert) || (!_locked && _dockVert);
            var isTextHorz = (!flipped && (_textDirection == TabTextDirectionEnum.Horizontal || _textDirection == TabTextDirectionEnum.None)) ||
                         (flipped && _textDirection == TabTextDirectionEnum.Horizontal);
            switch (_tabLook)
            {
                case ButtonLookFlags.Default:
                case ButtonLookFlags.TextAndImage:
                    // The gap between text and image applies only when there is an image. Example,
                    // text first and horizontal: text 50x15, image slot 16, padding (4,3) gives
                    // 50+4+16+8 = 78 by max(15,16)+6 = 22.
                    int padding = size3.IsEmpty ? 0 : _padding.X;
                    bool textFirst = EffectiveTabLayout == ButtonLayoutEnum.TextOnLeft || EffectiveTabLayout == ButtonLayoutEnum.TextOnRight;
                    if (textFirst && isTextHorz)//text first, text is horizontal
                        size = new Size(size1.Width + padding + size3.Width + _padding.X * 2, Math.Max(size1.Height, size3.Height) + _padding.Y * 2);
                    else if (!textFirst && isTextHorz)//image first, text horizontal
                        size = new Size(Math.Max(size1.Width, size3.Width) + _padding.X * 2, size1.Height + padding + size3.Height + _padding.Y * 2);
                    else if (textFirst)//text first, text is not horizontal
                        size = new Size(Math.Max(size1.Width, size3.Width) + _padding.Y * 2, size1.Height + padding + size3.Height + _padding.X * 2);
                    else//image first, text is not horizontal
                        size = new Size(size1.Width + padding + size3.Width + _padding.Y * 2, Math.Max(size1.Height, size3.Height) + _padding.X * 2);
                    break;
                // The image-only size ignores whether p has an image. Padding axes swap when
                // flipped.
                case ButtonLookFlags.Image:
                    if (flipped)
                        size = new Size(_maxImage + _padding.Y * 2, _maxImage + _padding.X * 2);
                    else
                        size = new Size(_maxImage + _padding.X * 2, _maxImage + _padding.Y * 2);
                    break;
                // Vertical text swaps the padding axes so that _padding.X still runs along the
                // text.
                case ButtonLookFlags.Text:
                    if (isTextHorz)
                        size = new Size(size1.Width + _padding.X * 2, size1.Height + _padding.Y * 2);
                    else
                        size = new Size(size1.Width + _padding.Y * 2, size1.Height + _padding.X * 2);
                    break;
            }
            // Adds one _scrollW along the strip for a shown close box, but only when locked and
            // tabs can close.
            if ((CloseBox == CloseBoxPositionEnum.ActivePage && p.IsSelected) || (CloseBox == CloseBoxPositionEnum.AllPages))
                if (CanCloseTabs && _locked)
                {
                    if (flipped)
                        size.Height += _scrollW;
                    else
                        size.Width += _scrollW;
                }
            // A positive _itemSize.Width replaces the length along the strip, close-box room
            // included.
            if (_itemSize.Width > 0)
            {
                if (flipped)
                    size.Height = _itemSize.Width;
                else
                    size.Width = _itemSize.Width;
            }
            // In User size mode while locked, the MeasureTab handler gets the current length and
            // its returned Width becomes the new one.
            if (_sizeMode == TabSizeModeEnum.User && _locked)
            {
                MeasureTabEventArgs e = new MeasureTabEventArgs(g, p, flipped ? size.Height : size.Width);
                OnMeasureTab(e);
                if (flipped)
                    size.Height = e.Width;
                else
                    size.Width = e.Width;
            }
            return size;
        }
        #endregion
    }
}
