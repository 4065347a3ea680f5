// Written for the gaps of the first commit in C1DockingTab: the raise-event methods of the events that
// C1DockingTab.cs declares, RefreshLayout(bool, bool), the tab layout helpers that the layout
// code of C1DockingTab.TabLayout.cs calls, update/scroll/close/hit-test/proxy members,
// the IAutoHideHost and IDockingTabHost members, and the control overrides (paint, mouse, layout, parenting)
// through which the fields of C1DockingTab.cs come into play.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Command
{
	public partial class C1DockingTab : IAutoHideHost
	{
		private string _mnemonics = string.Empty;
		private bool _closePressed;

		#region Event raisers

		/// <summary>Raises the <see cref="HotTrackChanged"/> event.</summary>
		protected virtual void OnHotTrackChanged(EventArgs e)
		{
			// Hot tracking changes how the tabs paint, so only the tab area is repainted.
			Invalidate(_tabsArea);
			HotTrackChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="AlignTabsChanged"/> event.</summary>
		protected virtual void OnAlignTabsChanged(EventArgs e)
		{
			AlignTabsChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="MultiLineChanged"/> event.</summary>
		protected virtual void OnMultiLineChanged(EventArgs e)
		{
			MultiLineChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="IndentChanged"/> event.</summary>
		protected virtual void OnIndentChanged(EventArgs e)
		{
			IndentChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="ItemSizeChanged"/> event.</summary>
		protected virtual void OnItemSizeChanged(EventArgs e)
		{
			ItemSizeChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="ShowSingleTabChanged"/> event.</summary>
		protected virtual void OnShowSingleTabChanged(EventArgs e)
		{
			ShowSingleTabChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="CanCloseTabsChanged"/> event.</summary>
		protected virtual void OnCanCloseTabsChanged(EventArgs e)
		{
			CanCloseTabsChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="ShowCaptionChanged"/> event.</summary>
		protected virtual void OnShowCaptionChanged(EventArgs e)
		{
			ShowCaptionChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="CanAutoHideChanged"/> event.</summary>
		protected virtual void OnCanAutoHideChanged(EventArgs e)
		{
			CanAutoHideChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="ShowTablistChanged"/> event.</summary>
		protected virtual void OnShowTabListChanged(EventArgs e)
		{
			ShowTablistChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="ShowTabsChanged"/> event.</summary>
		protected virtual void OnShowTabsChanged(EventArgs e)
		{
			ShowTabsChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="RightToLeftLayoutChanged"/> event.</summary>
		protected virtual void OnRightToLeftLayoutChanged(EventArgs e)
		{
			RightToLeftLayoutChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="AlignmentChanged"/> event.</summary>
		protected virtual void OnAlignmentChanged(EventArgs e)
		{
			AlignmentChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="TabLookChanged"/> event.</summary>
		protected virtual void OnTabLookChanged(EventArgs e)
		{
			TabLookChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="TabLayoutChanged"/> event.</summary>
		protected virtual void OnTabLayoutChanged(EventArgs e)
		{
			TabLayoutChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="TabSizeModeChanged"/> event.</summary>
		protected virtual void OnTabSizeModeChanged(EventArgs e)
		{
			TabSizeModeChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="CanMoveTabsChanged"/> event.</summary>
		protected virtual void OnCanMoveTabsChanged(EventArgs e)
		{
			CanMoveTabsChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="PaddingChanged"/> event.</summary>
		protected override void OnPaddingChanged(EventArgs e)
		{
			base.OnPaddingChanged(e);
			PaddingChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="AutoHidingChanged"/> event.</summary>
		protected virtual void OnAutoHidingChanged(EventArgs e)
		{
			AutoHidingChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="SelectedIndexChanging"/> event.
		/// </summary>
		/// <returns>True if a handler cancelled the change.</returns>
		protected virtual bool OnSelectedIndexChanging(SelectedIndexChangingEventArgs e)
		{
			SelectedIndexChanging?.Invoke(this, e);
			// True means a handler set Cancel and the selection must not change.
			return e.Cancel;
		}

		/// <summary>
		/// Raises the <see cref="SelectedIndexChanged"/> event, and <see cref="SelectedTabChanged"/> when the tab changed.
		/// The tab of a page selected out of sight (picked from the tab list, or set in code) is scrolled into the row first.
		/// </summary>
		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			// The tab is scrolled into view before the handlers run, so they see the final tab
			// layout.
			if (IsSelectedIndexHidden())
				ScrollToSelectedTab();
			SelectedIndexChanged?.Invoke(this, e);
			CheckSelectedTabChanged();
		}

		/// <summary>Raises the <see cref="SelectedTabChanged"/> event.</summary>
		protected virtual void OnSelectedTabChanged(EventArgs e)
		{
			SelectedTabChanged?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="AutoCreatedDockingTab"/> event.</summary>
		protected virtual void OnAutoCreatedDockingTab(AutoCreatedDockingTabEventArgs e)
		{
			AutoCreatedDockingTab?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="MeasureTab"/> event.</summary>
		protected virtual void OnMeasureTab(MeasureTabEventArgs e)
		{
			MeasureTab?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="DrawTab"/> event.</summary>
		protected virtual void OnDrawTab(DrawTabEventArgs e)
		{
			DrawTab?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="TabClick"/> event.</summary>
		protected virtual void OnTabClick(EventArgs e)
		{
			TabClick?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="TabPageMoved"/> event.</summary>
		protected virtual void OnTabPageMoved(TabPageMovedEventArgs e)
		{
			TabPageMoved?.Invoke(this, e);
			// Docking managers are told after the control's own handlers.
			DockingManagerList.GetManagersForControl(this).NotifyTabPageMoved(e);
		}

		/// <summary>Raises the <see cref="TabPageClosing"/> event.</summary>
		protected virtual void OnTabPageClosing(TabPageCancelEventArgs e)
		{
			TabPageClosing?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="TabPageClosed"/> event.</summary>
		protected internal virtual void OnTabPageClosed(TabPageEventArgs e)
		{
			TabPageClosed?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="FloatingChanged"/> event.</summary>
		protected virtual void OnFloatingChanged(EventArgs e)
		{
			FloatingChanged?.Invoke(this, e);
		}

		#endregion

		#region Layout

		/// <summary>
		/// Lays the tabs out again and repaints the control.
		/// </summary>
		/// <param name="refreshPages">Also lay out and repaint the pages (their captions and content).</param>
		/// <param name="mirrorChanged">The right-to-left mirroring changed: scrolling restarts from the first tab.</param>
		internal void RefreshLayout(bool refreshPages, bool mirrorChanged)
		{
			// Nothing to lay out before the pages exist, during initialization, or during
			// disposal.
			if (_pages == null || _initializing || _disposing || IsDisposed)
				return;
			// Runs before the update check, so a mirroring change made inside BeginUpdate still
			// restarts from the first tab when the update ends.
			if (mirrorChanged)
				_firstVisible = 0;
			// Inside BeginUpdate or SuspendParentLayout, the layout is done later by EndUpdate or
			// ResumeParentLayout.
			if (_updatingLayout > 0)
				return;
			if (mirrorChanged || refreshPages)
				ResetAllPages();
			PerformLayout();
			// Invalidate(true) also repaints the child controls, which are the pages.
			Invalidate(refreshPages);
		}

		void IDockingTabHost.UpdateLayout()
		{
			RefreshLayout(false, false);
		}

		/// <summary>
		/// Suspends the layout of the tabs until <see cref="EndUpdate"/>.
		/// </summary>
		internal void BeginUpdate()
		{
			// Counted, so calls can nest. Only the outermost EndUpdate lays the tabs out.
			_updatingLayout++;
			SuspendLayout();
		}

		/// <summary>
		/// Resumes the layout of the tabs suspended by <see cref="BeginUpdate"/>, and lays them out.
		/// </summary>
		internal void EndUpdate()
		{
			// Guarded so an extra EndUpdate cannot drive the counter below zero.
			if (_updatingLayout > 0)
				_updatingLayout--;
			// ResumeLayout(false) does not lay out immediately. RefreshLayout then does it once,
			// with the tab layout included.
			ResumeLayout(false);
			if (_updatingLayout == 0)
				RefreshLayout(false, false);
		}

		private void ApplyInitialLayout()
		{
			// Left and Right alignment put the tabs in a vertical row.
			_vert = _alignment == TabAlignment.Left || _alignment == TabAlignment.Right;
			_pages.SetCaptionsVisible(_showCaption);
			_pages.SetPagesPinned(_canCloseTabs && (CloseBox == CloseBoxPositionEnum.Default || !_locked));
			_pages.SetPagesLocked(_showTabList);
			_pages.SetPageDockMode(_canAutoHide && _docking ? C1DockingTabPage.PinButtonStyle.AutoHide : C1DockingTabPage.PinButtonStyle.None);
			RefreshLayout(false, false);
		}

		/// <summary>
		/// Scrolls the tabs back to the first one (after pages are added, removed, shown or hidden).
		/// </summary>
		internal void ResetFirstVisible()
		{
			_firstVisible = 0;
		}

		/// <summary>
		/// Scrolls the tabs so that the tab of the selected page is shown.
		/// </summary>
		internal void ScrollToSelectedTab()
		{
			// Only a pinned, single-row tab scrolls. Multi-row layouts show every tab, and an
			// out-of-range selection is ignored.
			if (_selectedIndex < 0 || _selectedIndex >= _pages.Count || !_locked || IsMultiRow)
				return;
			// A selection before the first shown tab becomes the first shown tab.
			if (_selectedIndex < _firstVisible)
				_firstVisible = _selectedIndex;
			UpdateTabLayout();
			// The loop moves one tab at a time while the selected tab is past the last shown one,
			// or is the last one but cut off. It stops once the selected tab is itself the first,
			// since scrolling further would hide it. The page count bounds the number of steps.
			for (int n = 0; n < _pages.Count && (_selectedIndex > _lastVisible || (_selectedIndex == _lastVisible && _lastNotFit && _selectedIndex > _firstVisible)); n++)
			{
				// Stops early when the row cannot scroll any further.
				if (!CanScrollRight())
					break;
				_firstVisible++;
				UpdateTabLayout();
			}
			Invalidate();
		}

		/// <summary>
		/// Defers the layout of the tabs while the dock sets the bounds of this control (splitter drag).
		/// </summary>
		internal void SuspendParentLayout()
		{
			// Repeated calls add only one count, so a single ResumeParentLayout balances them.
			// OnSizeChanged also reads the flag and skips its own layout meanwhile.
			if (_suspendLayoutParent)
				return;
			_suspendLayoutParent = true;
			_updatingLayout++;
		}

		/// <summary>
		/// Ends <see cref="SuspendParentLayout"/> and lays the tabs out for the new bounds.
		/// </summary>
		internal void ResumeParentLayout()
		{
			if (!_suspendLayoutParent)
				return;
			_suspendLayoutParent = false;
			if (_updatingLayout > 0)
				_updatingLayout--;
			RefreshLayout(false, false);
		}

		/// <summary>
		/// Saves the locations of the labels on all pages (they move while pages change parents).
		/// </summary>
		internal Dictionary<Control, Point> SavePageLocations()
		{
			Dictionary<Control, Point> locations = new Dictionary<Control, Point>();
			foreach (C1DockingTabPage page in _pages)
				if (page != null)
					page.SaveLabelLocations(locations);
			return locations;
		}

		/// <summary>
		/// Restores the locations saved by <see cref="SavePageLocations"/>.
		/// </summary>
		internal void RestorePageLocations(Dictionary<Control, Point> locations)
		{
			// A null dictionary restores nothing.
			if (locations == null)
				return;
			// the callers restore after the pages have moved out to another tab: the saved controls are set directly
			foreach (KeyValuePair<Control, Point> saved in locations)
				saved.Key.Location = saved.Value;
		}

		// collects the mnemonic characters of the tab texts (used by ProcessMnemonic)
		private void Shortcuts()
		{
			string chars = string.Empty;
			foreach (C1DockingTabPage page in _pages)
			{
				string text = page?.Text;
				if (string.IsNullOrEmpty(text))
					continue;
				// The loop stops one character early, so a trailing '&' is ignored. "&&" is a
				// literal ampersand: both characters are skipped. Example: "&File && E&xit" gives
				// "FX".
				for (int i = 0; i < text.Length - 1; i++)
				{
					if (text[i] != '&')
						continue;
					if (text[i + 1] != '&')
						chars += char.ToUpperInvariant(text[i + 1]);
					i++;
				}
			}
			_mnemonics = chars;
		}

		// tells accessibility clients that the tabs were laid out again
		private void AccessInfo()
		{
			UpdateCaption();
			// The clients are notified only once the window handle exists.
			if (IsHandleCreated)
				AccessibilityNotifyClients(AccessibleEvents.Reorder, -1);
		}

		#endregion

		#region Tab layout helpers

		// What is at an edge of a docked docking tab: a splitter on the side facing the client area
		// and between neighbours (the right or bottom one of the pair), a border at the outside of the dock.
		private DockingStyleFlags GetEdgeStyle(AnchorStyles edge)
		{
			Control dock = Parent;
			// A tab that is not docked, or has no parent, has a border on every edge.
			if (!_docking || dock == null)
				return DockingStyleFlags.Border;
			// Between two neighbours only the right or bottom edge carries the splitter, so each
			// shared edge has exactly one splitter.
			if (!IsDockEdge(edge))
				return (edge == AnchorStyles.Right || edge == AnchorStyles.Bottom) ? DockingStyleFlags.Splitter : DockingStyleFlags.Border;
			// On the edge of the dock, only the side facing the client area is a splitter. For
			// example, a dock on the left puts the splitter on the right edge.
			switch (dock.Dock)
			{
				case DockStyle.Left: return edge == AnchorStyles.Right ? DockingStyleFlags.Splitter : DockingStyleFlags.Border;
				case DockStyle.Right: return edge == AnchorStyles.Left ? DockingStyleFlags.Splitter : DockingStyleFlags.Border;
				case DockStyle.Top: return edge == AnchorStyles.Bottom ? DockingStyleFlags.Splitter : DockingStyleFlags.Border;
				case DockStyle.Bottom: return edge == AnchorStyles.Top ? DockingStyleFlags.Splitter : DockingStyleFlags.Border;
				default: return DockingStyleFlags.Border;
			}
		}

		// whether the edge of this docked tab lies on the edge of its dock (the splitter there resizes the dock)
		private bool IsDockEdge(AnchorStyles edge)
		{
			// Requires a parent. The callers only get here for a docked tab.
			Rectangle client = Parent.ClientRectangle;
			Rectangle b = Bounds;
			switch (edge)
			{
				case AnchorStyles.Left: return b.Left <= client.Left;
				case AnchorStyles.Top: return b.Top <= client.Top;
				case AnchorStyles.Right: return b.Right >= client.Right;
				// Bottom, and any other value, compare the bottom edges.
				default: return b.Bottom >= client.Bottom;
			}
		}

		private bool HasTabAreaCloseBox
		{
			// The tab area close box appears only for pinned tabs without page captions and with
			// the default close box position.
			get { return _canCloseTabs && _locked && !_showCaption && CloseBox == CloseBoxPositionEnum.Default; }
		}

		private bool HasTabAreaList
		{
			get { return _showTabList && _locked && !_showCaption && !IsMultiRow; }
		}

		// the space to keep at the end of the tab row: the given end space plus the close and list buttons
		private int ExcludeArrowFromSpace(int space)
		{
			// Each tab area button takes one _scrollW slot. Example: end space 4, _scrollW 16,
			// close and list buttons: 36.
			if (HasTabAreaCloseBox)
				space += _scrollW;
			if (HasTabAreaList)
				space += _scrollW;
			return space;
		}

		// the room left between a tab position and the end of the row, past the end space,
		// the buttons and (single row) the scroll arrows; negative when the position is past it
		private int ExcludeArrowFromSpace(Point offset, int endSpace)
		{
			// A single row also reserves two arrow slots. Example: end space 4, _scrollW 16, both
			// buttons, row end 300, offset 200: 300 - 200 - (4 + 32 + 32) = 32 left.
			int reserve = ExcludeArrowFromSpace(IsMultiRow ? endSpace : endSpace + _scrollW * 2);
			if (IsRightToLeftLayout)
				return (_vert ? offset.Y - _tabsArea.Top : offset.X - _tabsArea.Left) - reserve;
			return (_vert ? _tabsArea.Bottom - offset.Y : _tabsArea.Right - offset.X) - reserve;
		}

		// lengthens (or with a negative delta shortens) a tab along the row
		private void ExpandPageTab(C1DockingTabPage page, int delta)
		{
			Rectangle r = page.TabRect;
			if (_vert)
			{
				// Never shorter than 1. In right-to-left layout the far edge stays fixed and the
				// tab grows toward the row start.
				int h = Math.Max(1, r.Height + delta);
				if (IsRightToLeftLayout)
					r.Y += r.Height - h;
				r.Height = h;
			}
			else
			{
				int w = Math.Max(1, r.Width + delta);
				if (IsRightToLeftLayout)
					r.X += r.Width - w;
				r.Width = w;
			}
			page.TabRect = r;
		}

		// the row end beyond which no tab goes (forward: right/bottom, reverse: left/top)
		private int RowLimit(bool withArrows)
		{
			// The tab area border takes 2 more pixels at the end of the row.
			int end = ThemeRenderer.GetEndSpace(this) + (_tabAreaBorder ? 2 : 0);
			int reserve = ExcludeArrowFromSpace(withArrows ? end + _scrollW * 2 : end);
			if (IsRightToLeftLayout)
				return (_vert ? _tabsArea.Top : _tabsArea.Left) + reserve;
			return (_vert ? _tabsArea.Bottom : _tabsArea.Right) - reserve;
		}

		// widens the tabs from..to so that together they reach the end of their row
		private void FillToEndFitFrameRange(int from, int to, Point rowStart, Point rangeEnd, bool expanded)
		{
			// The range is clamped to the existing pages; tabs that are hidden or have no rect are
			// left out.
			from = Math.Max(from, 0);
			to = Math.Min(to, _pages.Count - 1);
			List<C1DockingTabPage> tabs = new List<C1DockingTabPage>();
			int last = int.MinValue, first = int.MaxValue;
			for (int i = from; i <= to; i++)
			{
				C1DockingTabPage p = _pages[i];
				if (p == null || !p.TabVisible || p.TabRect.IsEmpty)
					continue;
				tabs.Add(p);
				Rectangle r = p.TabRect;
				first = Math.Min(first, _vert ? r.Top : r.Left);
				last = Math.Max(last, _vert ? r.Bottom : r.Right);
			}
			if (tabs.Count == 0)
				return;
			bool reverse = IsRightToLeftLayout;
			// Arrow slots are reserved only for an expanded single row.
			int limit = RowLimit(expanded && !IsMultiRow);
			int extra = reverse ? first - limit : limit - last;
			if (extra <= 0)
				return;
			// Each tab gets extra / count, and the first extra % count tabs get one more. Example:
			// 10 over 3 tabs gives 4, 3, 3.
			int each = extra / tabs.Count, rest = extra % tabs.Count, shift = 0;
			foreach (C1DockingTabPage p in tabs)
			{
				int add = each + (rest-- > 0 ? 1 : 0);
				Rectangle r = p.TabRect;
				if (_vert)
				{
					r.Height += add;
					// shift is the growth of the tabs before this one, so the tabs stay adjacent.
					// In reverse layout they grow and move toward the row start.
					r.Y += reverse ? -(shift + add) : shift;
				}
				else
				{
					r.Width += add;
					r.X += reverse ? -(shift + add) : shift;
				}
				p.TabRect = r;
				shift += add;
			}
		}

		// TabSizeMode.Fit: shrinks the tabs of the single row in proportion so that they end at the row limit
		private void PushWidthToPages(Point offset)
		{
			bool reverse = IsRightToLeftLayout;
			// Starts where the row starts, including the 2 border pixels that RowLimit also
			// counts.
			Point rowStart = RowStartPoint(ThemeRenderer.GetStartOffset(this) + (_tabAreaBorder ? 2 : 0));
			int start = _vert ? rowStart.Y : rowStart.X;
			int limit = RowLimit(false);
			int used = reverse ? start - (_vert ? offset.Y : offset.X) : (_vert ? offset.Y : offset.X) - start;
			int avail = reverse ? start - limit : limit - start;
			// Nothing changes when the tabs already fit or the row has no room.
			if (used <= avail || avail <= 0)
				return;
			int spacing = TabsSpacing;
			int count = 0, tabsLength = 0;
			foreach (C1DockingTabPage p in _pages)
			{
				if (p != null && p.TabVisible && !p.TabRect.IsEmpty)
				{
					count++;
					tabsLength += _vert ? p.TabRect.Height : p.TabRect.Width;
				}
			}
			// The gaps between tabs are taken from the room before scaling.
			int room = avail - spacing * Math.Max(0, count - 1);
			if (count == 0 || tabsLength <= 0 || room <= 0)
				return;
			int pos = start;
			foreach (C1DockingTabPage p in _pages)
			{
				if (p == null || !p.TabVisible || p.TabRect.IsEmpty)
					continue;
				Rectangle r = p.TabRect;
				// Scaled in proportion, computed in long so length times room cannot overflow.
				// Example: tabs of 120 and 80 with 150 room give 90 and 60. Truncation can leave a
				// few pixels unused.
				int len = Math.Max(1, (int)((long)(_vert ? r.Height : r.Width) * room / tabsLength));
				if (_vert)
				{
					r.Height = len;
					r.Y = reverse ? pos - len : pos;
				}
				else
				{
					r.Width = len;
					r.X = reverse ? pos - len : pos;
				}
				p.TabRect = r;
				pos += reverse ? -(len + spacing) : len + spacing;
			}
			// After shrinking, the last tab counts as fitting.
			_lastNotFit = false;
		}

		// AlignTabs Center/Far: moves the single row of tabs to the middle or the end of the row
		private void AlignTabsToFrame()
		{
			int first = int.MaxValue, last = int.MinValue;
			foreach (C1DockingTabPage p in _pages)
			{
				if (p == null || !p.TabVisible || p.TabRect.IsEmpty)
					continue;
				first = Math.Min(first, _vert ? p.TabRect.Top : p.TabRect.Left);
				last = Math.Max(last, _vert ? p.TabRect.Bottom : p.TabRect.Right);
			}
			// With no laid-out visible tab there is nothing to align.
			if (first == int.MaxValue)
				return;
			bool reverse = IsRightToLeftLayout;
			// The free space is measured up to the row limit without arrow slots.
			int free = reverse ? first - RowLimit(false) : RowLimit(false) - last;
			if (free <= 0)
				return;
			// Center moves the tabs by half the free space (41 gives 20), Far by all of it.
			int shift = AlignTabs == StringAlignment.Center ? free / 2 : free;
			if (reverse)
				shift = -shift;
			foreach (C1DockingTabPage p in _pages)
			{
				if (p == null || p.TabRect.IsEmpty)
					continue;
				Rectangle r = p.TabRect;
				if (_vert)
					r.Y += shift;
				else
					r.X += shift;
				p.TabRect = r;
			}
		}

		// Places the image, the text and the close box inside the tab of a page.
		private void SetupTabTouchTargetRect(C1DockingTabPage page)
		{
			if (page == null)
				return;
			Rectangle tab = page.TabRect;
			// A hidden or unplaced tab gets empty image, text and close rects, so painting and hit
			// tests find nothing in it.
			if (tab.IsEmpty || !page.TabVisible)
			{
				page.ImageRect = page.TextRect = page.CloseTabRect = Rectangle.Empty;
				return;
			}
			// Pinned tabs follow the tab alignment. The strip of an auto-hidden tab follows the
			// orientation of its dock.
			bool vertTabs = _locked ? _vert : _dockVert;
			bool rtl = IsRightToLeftLayout;
			// The X padding runs along the text, so it is applied to the height of vertical tabs.
			Rectangle inner = vertTabs
				? Rectangle.Inflate(tab, -_padding.Y, -_padding.X)
				: Rectangle.Inflate(tab, -_padding.X, -_padding.Y);
			page.CloseTabRect = Rectangle.Empty;
			if (_locked && _canCloseTabs && page.CanShowCloseBox)
			{
				// The close box is at most _scrollW - 4 and the tab thickness - 4, and at least 4.
				// Example: _scrollW 16, tab height 20 gives 12.
				int cs = Math.Max(4, Math.Min(_scrollW - 4, (vertTabs ? tab.Width : tab.Height) - 4));
				Rectangle close;
				if (vertTabs)
				{
					// On vertical tabs the close box sits at the bottom end, and the text area
					// ends above it.
					close = new Rectangle(tab.X + (tab.Width - cs) / 2, tab.Bottom - _padding.X / 2 - cs - 2, cs, cs);
					inner.Height = Math.Max(0, close.Top - inner.Top);
				}
				else if (rtl)
				{
					// In right-to-left layout the close box is at the left, and the text area
					// starts after it.
					close = new Rectangle(tab.Left + _padding.X / 2 + 2, tab.Y + (tab.Height - cs) / 2, cs, cs);
					int right = inner.Right;
					inner.X = close.Right + 2;
					inner.Width = Math.Max(0, right - inner.X);
				}
				else
				{
					close = new Rectangle(tab.Right - _padding.X / 2 - cs - 2, tab.Y + (tab.Height - cs) / 2, cs, cs);
					inner.Width = Math.Max(0, close.Left - inner.Left);
				}
				page.CloseTabRect = close;
			}
			// A page without an image always shows text, even with the image-only look.
			bool showImage = page.Image != null && _tabLook != ButtonLookFlags.Text;
			bool showText = _tabLook != ButtonLookFlags.Image || page.Image == null;
			Rectangle img = Rectangle.Empty;
			if (showImage)
			{
				// The image is capped by _maxImage and by the smaller side of the inner box.
				int isz = Math.Min(_maxImage, Math.Min(inner.Width, inner.Height));
				if (!showText)
					img = new Rectangle(inner.X + (inner.Width - isz) / 2, inner.Y + (inner.Height - isz) / 2, isz, isz);
				else
				{
					switch (EffectiveTabLayout)
					{
						case ButtonLayoutEnum.TextOnLeft: // image after the text
							img = vertTabs
								? new Rectangle(inner.X + (inner.Width - isz) / 2, inner.Bottom - isz, isz, isz)
								: new Rectangle(inner.Right - isz, inner.Y + (inner.Height - isz) / 2, isz, isz);
							if (vertTabs) inner.Height -= isz + _padding.X; else inner.Width -= isz + _padding.X;
							break;
						case ButtonLayoutEnum.TextAbove: // image below the text
							img = new Rectangle(inner.X + (inner.Width - isz) / 2, inner.Bottom - isz, isz, isz);
							inner.Height -= isz + _padding.Y;
							break;
						case ButtonLayoutEnum.TextBelow: // image above the text
							img = new Rectangle(inner.X + (inner.Width - isz) / 2, inner.Y, isz, isz);
							inner.Y += isz + _padding.Y;
							inner.Height -= isz + _padding.Y;
							break;
						default: // TextOnRight: image before the text
							img = vertTabs
								? new Rectangle(inner.X + (inner.Width - isz) / 2, inner.Y, isz, isz)
								: new Rectangle(inner.X, inner.Y + (inner.Height - isz) / 2, isz, isz);
							if (vertTabs) { inner.Y += isz + _padding.X; inner.Height -= isz + _padding.X; }
							else { inner.X += isz + _padding.X; inner.Width -= isz + _padding.X; }
							break;
					}
				}
			}
			page.ImageRect = img;
			// The text rect is empty when text is not shown or the box has been squeezed to
			// nothing.
			page.TextRect = showText && inner.Width > 0 && inner.Height > 0 ? inner : Rectangle.Empty;
		}

		// The position of the first tab of the first row; also places the scroll arrows and the
		// close and list buttons at the end of that row.
		private Point OffsetInitializer(int startOffset)
		{
			Point p = RowStartPoint(startOffset);
			LayoutTabAreaButtons(p);
			return p;
		}

		private Point RowStartPoint(int startOffset)
		{
			bool reverse = IsRightToLeftLayout;
			// _tabAreaSpacing is added only for Top and Left alignment, at the top or left edge of
			// the area. For Bottom and Right the row starts at the area's edge.
			switch (_alignment)
			{
				case TabAlignment.Bottom:
					return new Point(reverse ? _tabsArea.Right - startOffset : _tabsArea.Left + startOffset, _tabsArea.Top);
				case TabAlignment.Left:
					return new Point(_tabsArea.Left + _tabAreaSpacing, reverse ? _tabsArea.Bottom - startOffset : _tabsArea.Top + startOffset);
				case TabAlignment.Right:
					return new Point(_tabsArea.Left, reverse ? _tabsArea.Bottom - startOffset : _tabsArea.Top + startOffset);
				default:
					return new Point(reverse ? _tabsArea.Right - startOffset : _tabsArea.Left + startOffset, _tabsArea.Top + _tabAreaSpacing);
			}
		}

		private void LayoutTabAreaButtons(Point rowStart)
		{
			// Rects are cleared first, so buttons that are not shown stay empty; painting and
			// mouse handling test IsEmpty.
			_leftArrowRect = _rightArrowRect = _closeRect = _listRect = Rectangle.Empty;
			if (_tabsArea.IsEmpty || _tabHeight <= 0)
				return;
			// The button is at most _scrollW and the tab height - 2, and at least 4.
			int bs = Math.Max(4, Math.Min(_scrollW, _tabHeight - 2));
			bool reverse = IsRightToLeftLayout;
			int pos = _vert ? (reverse ? _tabsArea.Top : _tabsArea.Bottom) : (reverse ? _tabsArea.Left : _tabsArea.Right);
			// Each call takes the next _scrollW slot from the end of the row and centres the
			// button in it. The close box is outermost, then the list button, then the arrows.
			Func<Rectangle> next = () =>
			{
				pos += reverse ? 0 : -_scrollW;
				Rectangle r = _vert
					? new Rectangle(rowStart.X + (_tabHeight - bs) / 2, pos + (_scrollW - bs) / 2, bs, bs)
					: new Rectangle(pos + (_scrollW - bs) / 2, rowStart.Y + (_tabHeight - bs) / 2, bs, bs);
				pos += reverse ? _scrollW : 0;
				return r;
			};
			if (HasTabAreaCloseBox)
				_closeRect = next();
			if (HasTabAreaList)
				_listRect = next();
			if (!IsMultiRow)
			{
				// allocated from the end of the row: the arrow scrolling forward comes first
				Rectangle a = next(), b = next();
				// In reverse layout the first slot from the end holds the left arrow.
				_leftArrowRect = reverse ? a : b;
				_rightArrowRect = reverse ? b : a;
			}
		}

		// the tabs of an auto-hidden docking tab are longer than the dock: shrink them to the given size
		private void SetContentSize(Size size)
		{
			// Measured along the dock's side.
			int length = _dockVert ? size.Height : size.Width;
			int used = 0, count = 0;
			foreach (C1DockingTabPage p in _pages)
			{
				if (p != null && p.TabVisible && !p.TabRect.IsEmpty)
				{
					used += _dockVert ? p.TabRect.Height : p.TabRect.Width;
					count++;
				}
			}
			// TabPadding is kept at both ends of the strip.
			int room = length - TabPadding * 2;
			if (count == 0 || used <= room || room <= 0)
				return;
			// The tabs are repacked from TabPadding with no gaps, shrunk in proportion. Example:
			// 100 and 60 into 120 give 75 and 45. Each tab's inner rects are placed again.
			int pos = TabPadding;
			foreach (C1DockingTabPage p in _pages)
			{
				if (p == null || !p.TabVisible || p.TabRect.IsEmpty)
					continue;
				Rectangle r = p.TabRect;
				int len = Math.Max(1, (int)((long)(_dockVert ? r.Height : r.Width) * room / used));
				if (_dockVert)
				{
					r.Y = pos;
					r.Height = len;
				}
				else
				{
					r.X = pos;
					r.Width = len;
				}
				p.TabRect = r;
				pos += len;
				SetupTabTouchTargetRect(p);
			}
		}

		#endregion

		#region Selection, closing, floating

		/// <summary>
		/// Returns the index of the page whose tab is at the given client point, or -1.
		/// </summary>
		internal int HitTest(int x, int y)
		{
			// The first match in page order wins; hidden tabs never match.
			for (int i = 0; i < _pages.Count; i++)
			{
				C1DockingTabPage page = _pages[i];
				if (page != null && page.TabVisible && page.TabRect.Contains(x, y))
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Selects the first enabled visible page whose text has <paramref name="key"/> as mnemonic.
		/// </summary>
		internal bool SelectPageByMnemonic(char key)
		{
			if (!Enabled || !Visible)
				return false;
			for (int i = 0; i < _pages.Count; i++)
			{
				C1DockingTabPage page = _pages[i];
				if (page != null && page.TabVisible && page.Enabled && IsMnemonic(key, page.Text))
				{
					if (_selectedIndex != i)
						SetSelectedIndexInternal(i, false, true, true);
					ScrollToSelectedTab();
					// False when a SelectedIndexChanging handler cancelled the change.
					return SelectedTab == page;
				}
			}
			return false;
		}

		/// <summary>
		/// Selects a page without raising the selection events.
		/// </summary>
		internal void SelectPageSilently(int index)
		{
			// The finally block resumes the events even if the selection throws.
			SuspendSelectedIndexChanged();
			try
			{
				SetSelectedIndexInternal(index, true, false, false);
			}
			finally
			{
				ResumeSelectedIndexChanged();
			}
		}

		/// <summary>
		/// Hides the slide of an auto-hidden docking tab at once if it is shown.
		/// </summary>
		internal void HideSlideIfVisible()
		{
			// Only an unpinned tab has a slide to hide.
			if (_slide != null && _slide.IsShowing && !_locked)
				HideSlidePage(false, false);
		}

		// before the control is hidden for a drag, takes the focus away from it so that
		// the form does not move the focus through the hidden pages
		private void UnfocusedVisibleChanged()
		{
			if (!ContainsFocus)
				return;
			Form form = FindForm();
			if (form != null)
				form.ActiveControl = null;
		}

		/// <summary>
		/// Closes a page: raises the closing events (which may cancel), removes the page,
		/// keeps it among the closed pages and raises the closed events.
		/// </summary>
		internal void Close(C1DockingTabPage page)
		{
			// A page that does not belong to this control is ignored.
			if (page == null || !_pages.Contains(page))
				return;
			TabPageCancelEventArgs ce = new TabPageCancelEventArgs(page);
			// The control's event runs first, then the page's. Either can cancel, and nothing is
			// removed until both have passed.
			OnTabPageClosing(ce);
			if (ce.Cancel)
				return;
			CancelEventArgs pe = new CancelEventArgs();
			page.OnClosing(pe);
			if (pe.Cancel)
				return;
			// Removed before the closed events, so their handlers see the page gone.
			// RootCreatorDockingTab keeps it among the closed pages.
			_pages.Remove(page);
			RootCreatorDockingTab.AddClosedPage(page);
			page.OnClosed(EventArgs.Empty);
			OnTabPageClosed(new TabPageEventArgs(page));
			// When the last visible tab is closed, a floating tab hides its form; otherwise
			// HideOnTabPageClose runs.
			if (!HasVisibleTabPages)
			{
				if (_floating && Parent is Form)
					((Form)Parent).Hide();
				else
					HideOnTabPageClose();
			}
		}

		/// <summary>
		/// Creates a docking tab that holds <paramref name="page"/> (torn off this control),
		/// with the settings of this control.
		/// </summary>
		internal C1DockingTab CreateProxy(C1DockingTabPage page)
		{
			C1DockingTab tab = new C1DockingTab(true);
			tab.DummyFlag = true;
			tab.SetCreator(this);
			tab.MasterDock = _masterDock;
			tab.Size = Size;
			tab.BackgroundImage = BackgroundImage;
			tab.Alignment = Alignment;
			tab.AlignTabs = AlignTabs;
			tab.Animate = Animate;
			// Copied only when set explicitly, so otherwise the proxy keeps its own default. The
			// same applies to TabAreaBackColor.
			if (ShouldSerializeBackColor())
				tab.BackColor = BackColor;
			tab.ForeColor = ForeColor;
			tab.Font = Font;
			if (ShouldSerializeTabAreaBackColor())
				tab.TabAreaBackColor = TabAreaBackColor;
			tab.BorderStyle = BorderStyle;
			tab.ShowCaption = ShowCaption;
			tab.CanMoveTabs = CanMoveTabs;
			tab.CanRenameTabs = CanRenameTabs;
			tab.CanCloseTabs = CanCloseTabs;
			tab.CloseBox = CloseBox;
			tab.ShowTabList = ShowTabList;
			tab.CanAutoHide = CanAutoHide;
			tab.HotTrack = HotTrack;
			// These fields are copied directly, without going through their properties.
			tab._itemSize = _itemSize;
			tab._indent = _indent;
			tab.MultiLine = MultiLine;
			tab.Padding = Padding;
			tab.RightToLeft = RightToLeft;
			tab.RightToLeftLayout = RightToLeftLayout;
			tab.TabSizeMode = TabSizeMode;
			tab._splitterWidth = _splitterWidth;
			tab.ShowSingleTab = ShowSingleTab;
			tab.ShowToolTips = ShowToolTips;
			tab.TabLook = TabLook;
			tab.TabLayout = TabLayout;
			tab.TabsCanFocus = TabsCanFocus;
			tab.SelectedTabBold = SelectedTabBold;
			tab.TabAreaBorder = TabAreaBorder;
			tab.TabAreaSpacing = TabAreaSpacing;
			tab._tabsSpacing = _tabsSpacing;
			tab.TextDirection = TextDirection;
			tab.TabShape = TabShape;
			tab.ImageList = ImageList;
			tab.CopyThemeFrom(this);
			if (page != null)
			{
				tab.TabPages.Add(page);
				tab.SelectedIndex = 0;
			}
			// a parent of its own, never shown, until the drop moves the proxy into a dock, a tab or a floating
			// window: FloatingDockForm suspends and resumes the layout of the parent of the tab it moves
			new Control().Controls.Add(tab);
			return tab;
		}

		#endregion

		#region IAutoHideHost

		C1CommandDock IAutoHideHost.HostDock
		{
			// The master dock is kept after the tab leaves the dock, so it is preferred over the
			// current parent.
			get { return _masterDock ?? Parent as C1CommandDock; }
		}

		bool IAutoHideHost.IsAutoHideEnabled
		{
			get { return _canAutoHide && _docking; }
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Creates the collection that keeps <see cref="TabPages"/> in step with the child controls.
		/// </summary>
		protected override Control.ControlCollection CreateControlsInstance()
		{
			return new DockingTabControlCollection(this);
		}

		/// <summary>
		/// Notes whether the control is docked in a C1CommandDock or floating, and lays it out.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// Nothing is done while the tab is being moved into the slide, or before the pages
			// exist.
			if (_slideParenting || _pages == null)
				return;
			bool wasFloating = _floating;
			C1CommandDock dock = Parent as C1CommandDock;
			_docking = dock != null;
			_floating = Parent is FloatingDockForm;
			if (dock != null)
			{
				// Remembered, and not cleared when the tab later leaves the dock.
				_masterDock = dock;
				_dockVert = ((Control)dock).Dock == DockStyle.Left || ((Control)dock).Dock == DockStyle.Right;
			}
			if (!_initializing)
			{
				// Pinned and docked tabs get the auto-hide pin, unpinned ones a hidden pin. Tabs
				// that cannot auto-hide, or are not docked, get none.
				_pages.SetPageDockMode(_canAutoHide && _docking
					? (_locked ? C1DockingTabPage.PinButtonStyle.AutoHide : C1DockingTabPage.PinButtonStyle.Hidden)
					: C1DockingTabPage.PinButtonStyle.None);
				RefreshLayout(false, false);
			}
			// Raised only when the floating state actually changed.
			if (wasFloating != _floating)
				OnFloatingChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Lays out the tabs and sizes the pages to the display rectangle.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			if (_pages == null || _initializing || _disposing || _updatingLayout > 0)
				return;
			UpdateTabLayout();
			Rectangle display = DisplayRectangle;
			foreach (Control c in Controls)
			{
				// Only pages taking part in layout are sized. Bounds are compared first so
				// unchanged pages are not set again.
				if (c is C1DockingTabPage && IsLayoutIncluded(c) && c.Bounds != display)
					c.Bounds = display;
			}
		}

		/// <summary>
		/// Lays the tabs out for the new size.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// During a splitter drag, ResumeParentLayout lays out once at the end instead.
			if (!_suspendLayoutParent)
				RefreshLayout(false, false);
		}

		/// <summary>
		/// Updates the bold font and lays the tabs out for the new font.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			if (_pages == null)
				return;
			_boldfont = new Font(Font, FontStyle.Bold);
			// Text widths change with the font, so the pages are refreshed as well.
			RefreshLayout(true, false);
		}

		/// <summary>
		/// Lays the tabs out again for the new reading order.
		/// </summary>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);
			RefreshLayout(false, true);
		}

		/// <summary>
		/// Repaints the control in its enabled or disabled state.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			Invalidate();
		}

		/// <summary>
		/// Selects the page whose text has the mnemonic <paramref name="charCode"/>.
		/// </summary>
		protected override bool ProcessMnemonic(char charCode)
		{
			// _mnemonics is a quick filter before the pages are walked. Both sides are upper-case
			// invariant, so the match ignores case.
			if (_mnemonics.IndexOf(char.ToUpperInvariant(charCode)) >= 0 && SelectPageByMnemonic(charCode))
			{
				FocusSelectedTab(false);
				return true;
			}
			return base.ProcessMnemonic(charCode);
		}

		/// <summary>
		/// Handles Ctrl+Tab and Ctrl+Shift+Tab (next and previous page).
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (_acceptsCtrlTab && (keyData == (Keys.Control | Keys.Tab) || keyData == (Keys.Control | Keys.Shift | Keys.Tab)))
			{
				// Ctrl+Tab moves forward, Ctrl+Shift+Tab moves back.
				SelectNextTab(keyData == (Keys.Control | Keys.Tab));
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Paints the tab area: background, tabs, scroll arrows, close and list buttons and border.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			TabPageRenderer renderer = _themeRenderer;
			if (renderer == null || _pages == null)
				return;
			Graphics g = e.Graphics;
			// An unpinned tab paints only its strip of tabs, with no tab area, buttons or border.
			if (!_locked)
			{
				if (_masterDock == null)
					return;
				renderer.DrawBackground(this, g, ClientRectangle, ((Control)_masterDock).Dock);
				foreach (C1DockingTabPage page in _pages)
				{
					// Tabs outside the clip rectangle are skipped.
					if (page != null && page.TabVisible && !page.TabRect.IsEmpty && e.ClipRectangle.IntersectsWith(page.TabRect))
						renderer.DrawUnpinnedTab(this, g, page, _pages.IndexOf(page), _selectedIndex, _dockVert); // the last argument tells the renderer the strip is vertical
				}
				return;
			}
			if (!_tabsArea.IsEmpty)
			{
				renderer.FillTabBackground(this, g, ClientRectangle, _tabsArea);
				C1DockingTabPage selected = SelectedTab;
				for (int i = 0; i < _pages.Count; i++)
				{
					C1DockingTabPage page = _pages[i];
					// The selected tab is painted last so that it overlaps its neighbours.
					if (page != null && page != selected)
						PaintTab(g, e.ClipRectangle, page);
				}
				if (selected != null)
				{
					PaintTab(g, e.ClipRectangle, selected);
					if (_tabsShowFocusCues && Focused && !selected.TextRect.IsEmpty)
						renderer.DrawFocusFrame(g, selected.TextRect);
				}
				if (_scrollActive)
				{
					// In right-to-left layout the left arrow scrolls forward, so the checks are
					// swapped.
					bool leftOn = IsRightToLeftLayout ? CanScrollRight() : CanScrollLeft();
					bool rightOn = IsRightToLeftLayout ? CanScrollLeft() : CanScrollRight();
					renderer.DrawScrollButtons(this, g, _leftArrowRect, _rightArrowRect, leftOn, rightOn, true);
				}
				if (!_closeRect.IsEmpty)
					renderer.DrawTabCloseButton(this, g, _closeRect, _hotClose);
				if (!_listRect.IsEmpty)
					renderer.DrawTabListButton(this, g, _listRect, _hotList);
			}
			// The border is drawn after the tabs, over their edges.
			if (_borderStyle != BorderStyle.None && !_frameRect.IsEmpty)
			{
				renderer.DrawTabBorder(this, g, _frameRect);
				if (!_tabsArea.IsEmpty)
					renderer.DrawTabBorderLine(this, g, _frameRect, _tabsArea);
			}
		}

		private void PaintTab(Graphics g, Rectangle clip, C1DockingTabPage page)
		{
			Rectangle r = page.TabRect;
			if (!page.TabVisible || r.IsEmpty || !clip.IntersectsWith(r))
				return;
			DrawTabEventArgs de = new DrawTabEventArgs(g, page, r, false);
			// A DrawTab handler that sets Done takes over the painting of the tab.
			OnDrawTab(de);
			if (!de.Done)
				_themeRenderer.DrawTab(this, g, page, _pages.IndexOf(page), _selectedIndex); // the renderer takes the index of the tab and of the selected tab
		}

		// the edge whose splitter band of a docked, pinned docking tab holds the point
		private AnchorStyles SplitterEdgeAt(Point p)
		{
			// Splitters exist only on docked, pinned tabs outside the designer.
			if (!_docking || !_locked || DesignMode)
				return AnchorStyles.None;
			Rectangle c = ClientRectangle;
			// The edges are tested left, right, top, bottom, so a corner point takes the first
			// matching edge.
			if (p.X < c.Left + _splitterWidth && GetEdgeStyle(AnchorStyles.Left) == DockingStyleFlags.Splitter)
				return AnchorStyles.Left;
			if (p.X >= c.Right - _splitterWidth && GetEdgeStyle(AnchorStyles.Right) == DockingStyleFlags.Splitter)
				return AnchorStyles.Right;
			if (p.Y < c.Top + _splitterWidth && GetEdgeStyle(AnchorStyles.Top) == DockingStyleFlags.Splitter)
				return AnchorStyles.Top;
			if (p.Y >= c.Bottom - _splitterWidth && GetEdgeStyle(AnchorStyles.Bottom) == DockingStyleFlags.Splitter)
				return AnchorStyles.Bottom;
			return AnchorStyles.None;
		}

		/// <summary>
		/// Selects the tab under the mouse, presses a button of the tab area, arms a tab drag or starts a splitter drag.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// The mouse state is recorded for every button, so the move and up handlers always see
			// fresh values.
			_lastMousePosition = e.Location;
			_startDragPoint = e.Location;
			_mouseWasDown = true;
			_mouseIsDown = true;
			_elementPressed = true;
			_oldIndex = -1;
			if (e.Button != MouseButtons.Left || DesignMode)
				return;

			AnchorStyles edge = SplitterEdgeAt(e.Location);
			if (edge != AnchorStyles.None)
			{
				// A docking manager can veto the resize.
				if (!DockingManagerList.GetManagersForControl(this).NotifyResizing(new ResizingEventArgs(this, edge)))
					return;
				GlobalSuppressFlag = true;
				// A splitter on the dock's edge resizes the dock; an inner splitter resizes this
				// tab.
				CurrentSplitterState.Attach(IsDockEdge(edge) ? Parent : this, _splitterWidth, edge, true);
				return;
			}
			if (_scrollActive && (_leftArrowRect.Contains(e.Location) || _rightArrowRect.Contains(e.Location)))
			{
				_isScrollLeft = _leftArrowRect.Contains(e.Location);
				// The repeat timer starts only if the first scroll moved the tabs.
				if (_isScrollLeft ? ScrollTabsLeft() : ScrollTabsRight())
					GetScrollTimer().Start();
				return;
			}
			if (!_closeRect.IsEmpty && _closeRect.Contains(e.Location))
			{
				// The close acts on mouse up, and only if the button is released over it.
				_closePressed = true;
				Invalidate(_closeRect);
				return;
			}
			if (!_listRect.IsEmpty && _listRect.Contains(e.Location))
			{
				_tabPageList.ShowMenu(_listRect);
				return;
			}
			UpdatePageHotTrack(e.Location);
			// A press on a page close box is left to mouse up.
			foreach (C1DockingTabPage p in _pages)
				if (p != null && p.CloseTabOver)
					return; // the page close box is clicked on mouse up

			int idx = HitTest(e.X, e.Y);
			if (idx < 0)
			{
				// A press on the empty tab area arms a drag of the whole docking tab.
				if (_tabsArea.Contains(e.Location) && _docking && _locked && ParentAllowsFloat)
					_dragAll = true;
				return;
			}
			C1DockingTabPage page = _pages[idx];
			if (!_locked)
			{
				// For an unpinned tab the hover timer is stopped. Clicking the tab already shown
				// focuses it; any other tab is selected.
				s_timer.Stop();
				if (_selectedIndex == idx && _slide.IsShowing)
					FocusSelectedTab(false);
				else
					SetSelectedIndexInternal(idx, false, true, true);
				return;
			}
			if (_selectedIndex != idx)
				SetSelectedIndexInternal(idx, false, true, true);
			if (_selectedIndex != idx)
				return; // the change was cancelled
			page.RaiseTabClick();
			OnTabClick(EventArgs.Empty);
			if (_tabsCanFocus)
				page.FocusTab();
			_oldIndex = idx;
			// Only a docked tab in a parent that allows floating can be torn off.
			_dragPage = _docking && ParentAllowsFloat;
			Invalidate(_tabsArea);
		}

		/// <summary>
		/// Tracks the hot tab and buttons, reorders a dragged tab or tears it off.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			SetLastMousePosition(e.Location);
			if (e.Button == MouseButtons.Left && _mouseIsDown)
			{
				DragTab(e);
				return;
			}
			int idx = HitTest(e.X, e.Y);
			if (idx != _hotPageIdx)
			{
				_hotPageIdx = idx;
				_hotPage = idx >= 0 ? _pages[idx] : null;
				// Only hot tracking or the unpinned strip shows the hot tab, so only then is it
				// repainted.
				if (_hotTrack || !_locked)
					Invalidate(_tabsArea.IsEmpty ? ClientRectangle : _tabsArea);
				if (_showToolTips && _hotPage != null && !string.IsNullOrEmpty(_hotPage.ToolTipText))
					TooltipWindow.ShowTooltip(this, _hotPage.TabRect, _hotPage.ToolTipText);
				else if (_showToolTips)
					TooltipWindow.HideTooltip(this);
			}
			if (!_locked)
			{
				// Hovering an unpinned tab schedules its slide, unless that tab is already shown.
				if (idx >= 0 && (idx != _selectedIndex || !_slide.IsShowing) && !DesignMode)
					ScheduleTimer(this, idx);
				return;
			}
			UpdateHotState(e.X, e.Y);
			UpdatePageHotTrack(e.Location);
			AnchorStyles edge = SplitterEdgeAt(e.Location);
			Cursor = edge == AnchorStyles.Left || edge == AnchorStyles.Right ? Cursors.VSplit
				: edge == AnchorStyles.Top || edge == AnchorStyles.Bottom ? Cursors.HSplit : Cursors.Default;
		}

		private void DragTab(MouseEventArgs e)
		{
			// A drag starts beyond half the system drag size on either axis. Example: with a 4 by
			// 4 drag size, more than 2 pixels.
			bool moved = Math.Abs(e.X - _startDragPoint.X) > SystemInformation.DragSize.Width / 2
				|| Math.Abs(e.Y - _startDragPoint.Y) > SystemInformation.DragSize.Height / 2;
			if (!moved || !_locked)
				return;
			// Inside the tab area a drag reorders the tab instead of tearing it off.
			if (_canMoveTabs && _oldIndex >= 0 && _tabsArea.Contains(e.Location))
			{
				int idx = HitTest(e.X, e.Y);
				if (idx >= 0 && idx != _oldIndex)
				{
					C1DockingTabPage page = _pages[_oldIndex];
					int from = _oldIndex;
					_tabPageMoving = true;
					try
					{
						_pages.SetPageIndex(page, idx);
						// The index is set directly, so the move raises no selection events.
						_selectedIndex = _pages.IndexOf(page);
						_oldIndex = _selectedIndex;
						RefreshLayout(false, false);
					}
					finally
					{
						_tabPageMoving = false;
					}
					// Raised after _tabPageMoving has been reset.
					OnTabPageMoved(new TabPageMovedEventArgs(page, from, _selectedIndex));
				}
				return;
			}
			// Leaving the tab area tears off the selected page, or the whole tab when _dragAll is
			// set.
			if ((_dragPage || _dragAll) && _docking && ParentAllowsFloat && !_tabsArea.Contains(e.Location))
			{
				C1DockingTabPage page = SelectedTab;
				if (page != null && !page.CanDrag())
					return;
				// The state is reset first so further moves do not start another drag.
				_mouseIsDown = false;
				_elementPressed = false;
				_oldIndex = -1;
				StartDrag(e);
			}
		}

		/// <summary>
		/// Clicks the pressed close box, stops scrolling and ends a tab drag.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Read before the flags are cleared below.
			bool wasDown = _mouseWasDown;
			_mouseIsDown = false;
			_mouseWasDown = false;
			_elementPressed = false;
			GlobalSuppressFlag = false;
			// Any scroll repeat stops when the button is released.
			DisposeScrollTimer();
			if (_closePressed)
			{
				_closePressed = false;
				Invalidate(_closeRect);
				// Released over the button: Close raises the closing events, which can cancel; any
				// other behavior only hides the tab.
				if (_closeRect.Contains(e.Location) && SelectedTab != null)
				{
					if (SelectedTab.CloseTabBehavior == CloseTabBehavior.Close)
						Close(SelectedTab);
					else
						SelectedTab.TabVisible = false;
				}
			}
			else if (wasDown && e.Button == MouseButtons.Left)
			{
				UpdatePageHotTrack(e.Location);
				// _mouseWasDown is true only for the duration of ActivateHotPage.
				_mouseWasDown = true;
				ActivateHotPage();
				_mouseWasDown = false;
			}
			_dragAll = _dragPage = false;
			_oldIndex = -1;
			Invalidate(_tabsArea);
		}

		/// <summary>
		/// Clears the hot state of tabs and buttons.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			_hotPageIdx = -1;
			_hotPage = null;
			_lastMousePosition = Point.Empty;
			ClearHotState();
			// Point.Empty clears the hot state of the page close boxes.
			UpdatePageHotTrack(Point.Empty);
			Cursor = Cursors.Default;
			Invalidate(_tabsArea);
		}

		/// <summary>
		/// Starts renaming the selected tab when it is double-clicked and renaming is allowed.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (e.Button == MouseButtons.Left && _locked && CanRenameSelectedTab && IsMouseOverTab)
				BeginRenameTab();
		}

		#endregion
	}
}
