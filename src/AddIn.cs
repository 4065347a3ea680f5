using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.ComponentModel;
using System.Drawing;             
using System.Windows.Forms;

namespace C1.Win.Command
{
	/// <summary>
	/// Specialized AddIn for the MenuBar and Menu.
	/// <para>AddIns are responsible for displaying and laying out 
	/// command links, and listening to mouse movements.</para>
	/// <para>Some AddIns don't actually display command links, but rather display
	/// entire bars. For example, the <see cref="MenuAddIn"/> doesn't display
	/// any command links, but triggers a popup, which is a <see cref="MenuPopup"/>.</para>
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class MenuCommandAddIn : BarAddIn
	{
		#region Fields and Initialization

		/// <summary>
		/// The <see cref="MenuPopup"/> associated with this
		/// <see cref="MenuCommandAddIn"/> when there is a menu popup
		/// displayed, and <b>null</b> otherwise.
		/// <para>This member is rarely used during BarAddIn construction, but may be valid
		/// thereafter. Use with caution.</para>
		/// </summary>
		[System.CLSCompliant(false)]
		protected MenuPopup _popup;

		private C1CommandLink _scrollUpCL;
		private C1CommandLink _scrollDownCL;
		/// <summary>
		/// Inclusive range of link indices shown between the scroll arrows.
		/// </summary>
		private int _minVisid;
		private int _maxVisid;
		private bool _showUpArrow;
		private bool _showDownArrow;

		/// <summary>
		/// Font of the last layout. A different bar font at popup time invalidates the cached link
		/// sizes.
		/// </summary>
		private Font _cashFont;
		private bool _SortByRecent;
		private Size _cashSize = Size.Empty;
		private ArrayList _ColComnand = new ArrayList();
		private ArrayList _colVisibleLinksComnand = new ArrayList();
		private ArrayList _colLinks = new ArrayList();
		private C1Command _UpArrowCommand = new C1Command();
		private C1Command _DownArrowCommand = new C1Command();
		private int _ScrollArrowHeight = 12;
		/// <summary>
		/// 100 means recent-only mode is off.
		/// </summary>
		private int _RecentLinksThreshold = 100;
		private bool _UseRecentLinks = true;
		private System.Collections.IComparer _compByCount = new RankedLinkComparer();
		private System.Collections.IComparer _compByID = new IndexOrderComparer();
		private int _workAreaHeight;
		private GuardedTimer _hoverTimer;
		private C1CommandLink _hoverLink;
		private IBarInternal _hoverBar;
		private int __CaptionWidth;

		/// <summary>
		/// Twice the horizontal padding.
		/// </summary>
		private int PaddingTwice
		{
			get { return _paddingH * 2; }
		}

		/// <summary>
		/// Size of a single item.
		/// </summary>
		private int ItemSizePlusIndent
		{
			get { return _itemSize; }
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="bar"><see cref="BarInternal"/> to which this <see cref="MenuCommandAddIn"/> belongs.</param>
		public MenuCommandAddIn(IBarInternal bar) : base(bar)
		{
			// Setup scroll command links.
			_InitScrollArrows();
			//
			_hoverTimer = new GuardedTimer();
			C1CommandHolder holder = C1CommandHolder.GetHolder(bar);
			if (holder != null) _hoverTimer.Interval = holder.ShowNonRecentLinksHoverDelay * 1000;
			else _hoverTimer.Interval = 3000;
			_hoverTimer.Tick += new System.EventHandler(ShowNonRecentLinks);
		}
		#endregion

		#region Operations

		/// <summary>
		/// Returns corresponding MenuPopup field of this instance.
		/// </summary>
		public MenuPopup MenuPopup
		{
			get { return _popup; }
		}

		#region Rendering

		/// <summary>
		/// Perfoms a Control.Invalidate() on the HWND of the popup.
		/// </summary>
		public void Invalidate()
		{
			if (_popup != null)
				_popup.Invalidate();
		}

		/// <summary>
		/// Perfoms a Control.Invalidate(r) on the HWND of the popup.
		/// </summary>
		/// <param name="r">Invalidation rectangle.</param>
		public void Invalidate(Rectangle r)
		{
			if (_popup != null)
				_popup.Invalidate(r, false);
		}
		#endregion

		/// <summary>
		/// Returns a suitable <see cref="StringFormat"/> usable for the text of
		/// command links.
		/// <para>The reading direction is taken from the bar.</para>
		/// </summary>
		public override StringFormat TextFormat
		{
			get
			{
				if (_bar.RightToLeft == RightToLeft.No)
					return s_subMenuFormat;
				else
					return s_subMenuFormatR;
			}
		}

		/// <summary>
		/// Overrides BarAddIn.CustMode, which takes from the peer bar.
		/// </summary>
		public override bool CustMode
		{
			get { return base.CustMode; }
			set { base.CustMode = value; }
		}

		/// <summary>
		/// Calc padding values and set layout properties before Layout Items method.
		/// </summary>
		public override void CalcPadding(Graphics g)
		{
			// Get RecentLinksThreshold.
			C1CommandHolder peerBar = C1CommandHolder.GetHolder(_bar);
			if (peerBar != null)
			{
				_RecentLinksThreshold = peerBar.RecentLinksThreshold;

				// Once the holder's RecentLinksRunCount exceeds s_runCount, the threshold is
				// forced to 100, which turns recent-only mode off here and in ShowNonRecentLinks.
				if (peerBar.RecentLinksRunCount > C1CommandHolder.s_runCount)
					_RecentLinksThreshold = 100;

				// Get show non-recent links mode.
				_UseRecentLinks = peerBar.ShowNonRecentLinks;
			}

			base.CalcPadding(g);
		}

		/// <summary>
		/// Called once before LayoutItems.
		/// </summary>
		public override void OnInitLayout()
		{
		}

		/// <summary>
		/// Gets or sets a value indicating whether this add-in lays out
		/// links horizontally or vertically.
		/// </summary>
		public override bool Horizontal
		{
			get { return false; }
			set { }
		}

		/// <summary>
		/// Called on layout; does nothing for menus.
		/// </summary>
		public override void OnLayout()
		{
		}

		/// <summary>
		/// Handle the Keyboard: Down/Right Arrow.
		/// </summary>
		public override void NavigateKeyDown()
		{
			if (!_showUpArrow)
			{
				base.NavigateKeyDown();
				return;
			}

			// In scroll mode VisibleLinks[0] is the up arrow and the last entry is the down arrow,
			// so Count - 2 is the last real item. Moving down from it scrolls by one and selects
			// the newly shown last link.
			if (_bar.VisibleLinks.IndexOf(CurrentCL) == (_bar.VisibleLinks.Count - 2)
				&& _maxVisid < (_bar.CommandLinks.Count - 1))
			{
				_ScrollMenuTo(_maxVisid + 1);
				SetCurrentItem(_bar.CommandLinks[_maxVisid]);
			}
			else
				base.NavigateKeyDown();
		}

		/// <summary>
		/// Handle the Keyboard: Up Arrow.
		/// </summary>
		public override void NavigateKeyUp()
		{
			if (!_showUpArrow)
			{
				base.NavigateKeyUp();
				return;
			}

			// Index 1 is the first real item after the up arrow. Moving up from it scrolls back
			// one link when links are hidden above.
			if (_bar.VisibleLinks.IndexOf(CurrentCL) == 1 && _minVisid > 0)
			{
				_ScrollMenuTo(_minVisid - 1);
				SetCurrentItem(_bar.CommandLinks[_minVisid]);
			}
			else
				base.NavigateKeyUp();
		}

		/// <summary>
		/// Layout the items of the peer bar and
		/// Assign the Location property of each command link 
		/// based on the given maximum size received from LayoutSize.
		/// </summary>
		public Size LayoutItems(Graphics g)
		{
			// LayoutItems measures nothing. It places links inside the size cached by the last
			// _LayoutItems or _LayoutItemsWithScrollArrows, so CalcRequiredSize must have run
			// first.
			Size siz = _cashSize;

			// _updatingLayout is a nesting counter. While it is above zero, layout returns the
			// cached size and OnPaint draws nothing. Every increment below is matched by the
			// decrement before returning; the empty-columns return happens before the increment,
			// so it leaves the counter unchanged.
			if (_updatingLayout > 0) return siz;
			_cashFont = ((IC1StyledControl)_bar).Font;
			_bar.QueryCommandsStatus();

			Point loc = _popup != null ? _popup.ItemsOffset : new Point(0, 0);

			// Need to paint Caption first ??
			if (__CaptionWidth > 0)
			{
				C1CommandMenu mnu = (C1CommandMenu)_bar;
				if (_bar.RightToLeft == RightToLeft.No)
				{
					// Left to right, the caption takes the left strip and items shift right. Right
					// to left, it sits at the right edge and items keep their X.
					mnu.SideCaption.LayoutParts(new Rectangle(loc.X, loc.Y, __CaptionWidth, siz.Height));
					loc.X += __CaptionWidth;
				}
				else
					mnu.SideCaption.LayoutParts(new Rectangle(loc.X + siz.Width - __CaptionWidth, loc.Y, __CaptionWidth, siz.Height));
			}

			C1CommandMenu menu = (C1CommandMenu)Bar;
			if (menu.LargeMenuDisplay == LargeMenuDisplayEnum.Wrap && !_SortByRecent)
			{
				if (_ColComnand.Count == 0) return siz;

				_updatingLayout++;

				int cols = 0;
				int colid = 0;
				int startY = loc.Y;
				ColumnInfo col = (ColumnInfo)_ColComnand[colid];
				// A single column stretches to the full width minus the caption; with several
				// columns each uses its own measured width.
				int colWidth = _ColComnand.Count == 1 ? (siz.Width - __CaptionWidth) : col.Width;

				for (int i = 0; i < _colVisibleLinksComnand.Count; i++)
				{
					C1CommandLink cl = (C1CommandLink)_colVisibleLinksComnand[i];
					cl.VerticalSeparator = menu.ShowVerticalSeparator;

					if (C1CommandLink.IsDisplayable(cl))
					{
						// Must stay in step with _LayoutItems: the same cloned list and the same
						// IsDisplayable filter, so each column's ItemCount matches the links
						// placed in it. When the count for the current column is reached, move
						// right by that column's width and go back to the top.
						if (cols >= col.ItemCount)
						{
							loc.X += col.Width;
							loc.Y = startY;
							cols = 0;
							colid++;
							col = (ColumnInfo)_ColComnand[colid];
							colWidth = col.Width;
						}

						cl.SetLocation(loc.X, loc.Y);
						cl.SetSize(colWidth, cl.Bounds.Height);

						loc.Y += cl.Bounds.Height;
						cols++;
					}
					else if (cl != null)
					{
						// hidden links should not affect next command links positions
						cl.SetBounds(Rectangle.Empty);
						cl.Layout(_bar);
						cl.PositionNestedControl(cl.Bounds);
					}
				}
			}
			else
			{
				_updatingLayout++;
				if (_showUpArrow)
				{
					_scrollUpCL.SetLocation(loc.X, loc.Y);
					_scrollUpCL.SetSize(siz.Width - __CaptionWidth, _ScrollArrowHeight);
					loc.Y += _ScrollArrowHeight;
				}

				// _colLinks holds the up arrow at index 0 and the down arrow at the end whenever
				// the matching flag is set. They are skipped here and placed separately with the
				// fixed arrow height.
				int start = _showUpArrow ? 1 : 0;
				int end = _showDownArrow ? _colLinks.Count - 1 : _colLinks.Count;
				for (int i = start; i < end; ++i)
				{
					C1CommandLink cl = (C1CommandLink)_colLinks[i];
					cl.SetLocation(loc.X, loc.Y);
					cl.SetSize(siz.Width - __CaptionWidth, cl.Bounds.Height);
					loc.Y += cl.Bounds.Height;
				}

				if (_showDownArrow)
				{
					_scrollDownCL.SetLocation(loc.X, loc.Y);
					_scrollDownCL.SetSize(siz.Width - __CaptionWidth, _ScrollArrowHeight);
					loc.Y += _ScrollArrowHeight;
				}
			}

			// VisibleLinks is rebuilt only when the set of links changed. The arrow commands are
			// re-queried so their Enabled state follows the new visible range.
			if (!_bar.VisibleLinks.SameLinksAs(_colLinks))
			{
				_bar.VisibleLinks.ClearBase();
				_bar.VisibleLinks.AddRange(_colLinks);
				_scrollUpCL.Command.StateQuery();
				_scrollDownCL.Command.StateQuery();
				for (int i = 0; i < _bar.VisibleLinks.Count; ++i)
				{
					C1CommandLink cl = _bar.VisibleLinks[i];
					cl.Layout(_bar);
					cl.PositionNestedControl(cl.Bounds);
				}
			}

			_updatingLayout--;

			return siz;
		}

		/// <summary>
		/// Gets the required size in order to display all command links with
		/// constraints to the current screen working area.
		/// </summary>
		public Size CalcRequiredSize(Graphics g, bool tabVert, Rectangle tabBounds)
		{
			_bar.QueryCommandsStatus();
			CalcPadding(g);

			Rectangle wa = Screen.GetWorkingArea(Point.Empty);

			// use work area from host if available
			C1CommandHolder holder = C1CommandHolder.GetHolder(_bar);
			if (holder != null) wa = holder.ScreenRect;

			if (tabVert)
			{
				// With a vertical tab, use the larger free span above or below the tab. Example:
				// work area 0..1000 and tab 300..330 give 300 above and 670 below, so the height
				// becomes 670.
				if (tabBounds.Top - wa.Top > wa.Bottom - tabBounds.Bottom)
					wa.Height = tabBounds.Top - wa.Top;
				else
					wa.Height = wa.Bottom - tabBounds.Bottom;
			}

			_workAreaHeight = wa.Height;

			// layout links
			Size fitSize = Size.Empty;

			// Recent-only mode applies only at run time, with a threshold below 100, when the bar
			// hides non-recent links and the holder is not yet showing them.
			_SortByRecent = !_bar.DesignMode && _RecentLinksThreshold < 100 && _bar.HideNonRecentLinks && !_UseRecentLinks;

			if (((C1CommandMenu)Bar).LargeMenuDisplay == LargeMenuDisplayEnum.Wrap && !_SortByRecent)
				fitSize = _LayoutItems(g, wa.Height);
			else
				fitSize = _LayoutItemsWithScrollArrows(g, wa.Height);

			return fitSize;
		}

		private int _AddColomn(int cw, int c)
		{
			ColumnInfo col = new ColumnInfo();
			// Example: widest item 120, _itemSize 22 and _paddingH 4 give a column width of 138.
			cw += ItemSizePlusIndent - _paddingH;	// additional padding
			col.Width = cw;				// width
			col.ItemCount = c;			// items in column
			_ColComnand.Add(col);
			return cw;
		}

		private Size _LayoutItems(Graphics g, int maxHeight)
		{
			_updatingLayout++;

			Size mrect = Size.Empty;

			_ColComnand.Clear();	// array of columns
			_minVisid = 0;			// minId   - visible command link index of begin
			_maxVisid = 0;			// maxId   - visible command link index of end
			int cmdcount = _bar.CommandLinks.Count;
			_maxVisid = cmdcount - 1;

			_showUpArrow = _showDownArrow = false;

			// Rows per column are capped one short of what fits, then spread evenly across the
			// columns needed. Example: maxHeight 600, _itemSize 20 gives 29 rows; 40 links need
			// ceil(40/29) = 2 columns, so maxrows drops to ceil(40/2) = 20 and both columns get 20
			// items.
			int maxrows = maxHeight / _itemSize - 1;
			int maxcols = (int) Math.Ceiling(((double) cmdcount) / ((double) maxrows));
			maxrows = Math.Min(maxrows, (int) Math.Ceiling(((double) cmdcount) / ((double) maxcols)));

			int rows = 0;
			int cols = 0;
			int colw = 0;
			int colh = 0;
			_colLinks.Clear();			// links after trim
			_colVisibleLinksComnand.Clear();

			_colVisibleLinksComnand = (ArrayList) _bar.CommandLinks.Clone();
			bool newcol = true;

			for (int j = 0; j < cmdcount; ++j)
			{
				C1CommandLink cl = (C1CommandLink) _colVisibleLinksComnand[j];

				if (C1CommandLink.IsDisplayable(cl))
				{
					Size itemSiz = cl.Measure(g, _bar);

					// A new column starts when the next item would overflow the height, when the
					// row cap is reached, or when the link asks for NewColumn. The newcol flag
					// keeps a NewColumn link at the very start from producing an empty first
					// column.
					if ((colh + itemSiz.Height > maxHeight) || (rows >= maxrows) || (cl.NewColumn && !newcol))
					{
						mrect.Width += _AddColomn(colw, rows);
						mrect.Height = Math.Max(colh, mrect.Height);
						colw = 0;
						colh = 0;
						rows = 0;
						++cols;
					}

					newcol = false;

					colh += itemSiz.Height;

					cl.SetSize(itemSiz.Width, itemSiz.Height);
					_colLinks.Add(cl);
					int indent = itemSiz.Width;

					if (cl.Command.Shortcut != Shortcut.None && cl.Command.ShowShortcut)
					{
						Size shortSiz = MeasureText(ShortcutHelper.GetShortcutDisplayText(cl.Command), g);
						indent += shortSiz.Width + PaddingTwice;
					}
					rows++;
					colw = Math.Max(colw, indent);
				}
			}

			// The last column is always added, so after _LayoutItems there is at least one column,
			// even one with zero items.
			mrect.Width += _AddColomn(colw, rows);
			mrect.Height = Math.Max(colh, mrect.Height);

			C1CommandMenu menu = (C1CommandMenu)_bar;
			int maxWidth = menu.Width;
			if (maxWidth > 0)
			{
				// The menu's Width acts as a minimum, and only for a single column.
				if (mrect.Width < maxWidth && _ColComnand.Count == 1)
					mrect.Width = maxWidth;
			}

			__CaptionWidth = 0;
			if (!menu.SideCaption.IsEmpty())
			{
				int sizW = ItemSize;

				int barStripW = menu.ImageBarWidth;
				if (barStripW > 0)
					sizW = barStripW;

				int w = (menu.SideCaption.Width > 0) ? menu.SideCaption.Width : sizW;

				mrect.Width += w;
				__CaptionWidth = w;
			}

			_cashSize = mrect;

			_updatingLayout--;
			return mrect;
		}

		private Size _LayoutItemsWithScrollArrows(Graphics g, int maxHeight)
		{
			_updatingLayout++;

			Size mrect = Size.Empty;

			_maxVisid = _bar.CommandLinks.Count - 1;
			_colLinks.Clear();			// links after trim
			_colVisibleLinksComnand.Clear();
			_colVisibleLinksComnand = (ArrayList) _bar.CommandLinks.Clone();

			if (_SortByRecent) _colVisibleLinksComnand.Sort(_compByCount);

			for (int j = 0; j < _colVisibleLinksComnand.Count; ++j)
			{
				C1CommandLink cl = (C1CommandLink) _colVisibleLinksComnand[j];
				if (C1CommandLink.IsDisplayable(cl))
				{
					Size itemSiz = cl.Measure(g, _bar);

					if (_IsVisible(j))
					{
						// Stop adding links once the next one would leave less than three arrow
						// heights free, leaving room for both arrows plus one more. Example:
						// maxHeight 600 and arrow height 12 allow item heights up to 564.
						if (mrect.Height + itemSiz.Height + _ScrollArrowHeight * 3 > maxHeight)
						{
							_maxVisid = j - 1;
							_showUpArrow = true;
							_showDownArrow = true;
							break;
						}

						// In recent-links mode the list is sorted by rank, so the first link below
						// the threshold ends the visible set and a down arrow is shown in place of
						// the rest. The Count == 0 test keeps at least one link even when none
						// reaches the threshold.
						if (!_SortByRecent || cl.Percent >= _RecentLinksThreshold || _colLinks.Count == 0)
						{
							cl.SetSize(itemSiz.Width, itemSiz.Height);
							_colLinks.Add(cl);
							mrect.Height += itemSiz.Height;
						}
						else  // _SortByRecent == true
						{
							// hide all other
							_minVisid = 0;
							_maxVisid = j - 1;
							_showDownArrow = true;
							break;
						}
					}

					int indent = itemSiz.Width;
					if (cl.Command.Shortcut != Shortcut.None && cl.Command.ShowShortcut)
					{
						Size shortSiz = MeasureText(ShortcutHelper.GetShortcutDisplayText(cl.Command), g);
						indent += shortSiz.Width + PaddingTwice;
					}

					mrect.Width = Math.Max(mrect.Width, indent);
				}
			}

			// restore the original order in the popup
			if (_SortByRecent) _colLinks.Sort(_compByID);

			// Arrows are added only when part of the list is hidden, at the top or at the bottom.
			if (_minVisid > 0 || _maxVisid < _bar.CommandLinks.Count - 1)
			{
				if (_showUpArrow)
				{
					_colLinks.Insert(0, _scrollUpCL);
					mrect.Height += _ScrollArrowHeight;
				}
				if (_showDownArrow)
				{
					_colLinks.Add(_scrollDownCL);
					mrect.Height += _ScrollArrowHeight;
				}
			}

			mrect.Width += ItemSizePlusIndent - _paddingH;

			C1CommandMenu menu = (C1CommandMenu)_bar;
			int maxWidth = menu.Width;
			if (maxWidth > 0)
			{
				// Here the menu's Width is a minimum regardless of content.
				if (mrect.Width < maxWidth)
					mrect.Width = maxWidth;
			}

			// Calc the Width of Caption.
			__CaptionWidth = 0;
			if (!menu.SideCaption.IsEmpty())
			{
				int sizW = ItemSize;

				int barStripW = menu.ImageBarWidth;
				if (barStripW > 0)
					sizW = barStripW;

				int w = (menu.SideCaption.Width > 0) ? menu.SideCaption.Width : sizW;

				mrect.Width += w;
				__CaptionWidth = w;
			}

			_cashSize = mrect;

			_updatingLayout--;
			return mrect;
		}

		private void DoLayout()
		{
			CommandLinkDragger.EndDrag();
		}

		/// <summary>
		/// Is the link at the given index within the visible range?
		/// </summary>
		/// <param name="index">Index of the command link.</param>
		/// <returns>True if it is visible, otherwise False.</returns>
		private bool _IsVisible(int index)
		{
			return (index >= _minVisid && index <= _maxVisid);
		}


		/// <summary>
		/// Layout the command links' popup as compact bar as possible (no additional padding, empty separators, etc.).
		/// </summary>
		///
		public override void OnPopUp(
			IBarInternal parentBar,	// @param parentBar:  containing bar, or null if none (i.e.: parentCL is a top-level link)
			C1CommandLink cl)		// @param      parent command link to pop up this bar
		{
			// The previous flag value is restored at the end, so nested pop-ups do not clear it
			// for the caller.
			bool oldChangingActiveState = _changingActiveState;
			_changingActiveState = true;

			base.OnPopUp(parentBar, cl);
			// Release the parent's mouse capture so mouse input reaches the new popup.
			if (parentBar != null
				&& ((IC1StyledControl)parentBar).Control != null)
				((IC1StyledControl)parentBar).Control.Capture = false;

			// 137672
			((C1CommandMenu)_bar).SetParentLink(cl);

			// Matched by the Pop in OnPopDown.
			C1CommandStack.CurrentStack.Push(_bar);

			_StartTooltipTimer(parentBar, cl);

			// Every popup opens scrolled to the top with no arrows; the layout decides whether
			// they are needed.
			_minVisid = 0;
			_maxVisid = 0;
			_showUpArrow = false;
			_showDownArrow = false;

			if (_popup == null)
			{
				// 35298 - make sure pressed state is current
				base.Bar.CommandLinks.QueryCommandStates();

				// create a popup with its origin being the same as the parent link
				if (!_bar.DesignMode)
					_popup = new MenuPopup(this, cl, Point.Empty);

				if (_popup != null)
				{
					// Links are measured on a screen Graphics, disposed once layout is done.
					// Cached link sizes are dropped when the bar font differs from the one used
					// last time.
					Graphics g = Graphics.FromHwnd(IntPtr.Zero);

					// 47291 double command not sent
					base.Bar.VisibleLinks.ForgetShownLinks();

					// Layout visible command links
					if (_cashFont == null || !_cashFont.Equals(((IC1StyledControl)base.Bar).Font))
						base.Bar.CommandLinks.InvalidateLinks(false);

					LayoutItems(g);

					g.Dispose();

					// Show popup
					_popup.Show();

					// Keep popup synced with peer form position
					if (_bar.MasterForm != null && _bar.MasterForm.WindowState != FormWindowState.Minimized)
					{
						if (_bar.MasterForm.IsMdiChild && _bar.MasterForm.MdiParent != null)
							_bar.MasterForm.MdiParent.Activate();
						else
							_bar.MasterForm.Activate();
					}
				}
			}

			ParkOnBar();
			_changingActiveState = oldChangingActiveState;
		}

		/// <summary>
		/// Closes a popup and sets the bar pop-down to not being popped up.
		/// </summary>
		public override void OnPopDown(bool restoreActive)
		{
			// Called from another thread, this returns without closing anything.
			if (_popup != null && ((Control)_popup).InvokeRequired)
			{
				return;
			}
			TimerStop();

			C1CommandStack.CurrentStack.Pop();

			// Hosted controls are detached before Close so they are not torn down with the popup
			// form.
			if (_popup != null)
			{
				// unparent children
				foreach (Control c in _popup.Controls)
					c.Parent = null;

				// close and hide popup
				_popup.Close();
			}

			// Clearing VisibleLinks makes the next layout's SameLinksAs test fail, so the list is
			// rebuilt for the next popup.
			base.Bar.VisibleLinks.ClearBase();
			_popup = null;

			if (_bar.MasterForm != null && _bar.MasterForm.IsMdiChild)
			{
				_bar.MasterForm.Activate();
			}
			// 137672
			((C1CommandMenu)_bar).SetParentLink(null);
			
			_currentCommandLink = null;
			base.OnPopDown(restoreActive);
		}

		/// <summary>
		/// Paints the background of the popup and all command links that
		/// intersect ClipRectangle.
		/// </summary>
		public override void OnPaint(PaintEventArgs e)
		{
			if (_updatingLayout > 0) return;

			// need to paint Caption first
			if (__CaptionWidth > 0)
				((C1CommandMenu)_bar).SideCaption.DrawCaption(e.Graphics);

			foreach (C1CommandLink cl in _bar.VisibleLinks)
			{
				if (cl != null && cl.Command.Visible)
				{
					if (e.ClipRectangle.IntersectsWith(cl.Bounds))
					{
						// The Dragged state overrides Hot.
						cl.SetState(cl == CurrentCL ? ItemStateEnum.Hot : ItemStateEnum.Default);
						if (cl.CanDragDrop)
							cl.SetState(ItemStateEnum.Dragged);
						DrawItem(cl, e.Graphics);
					}
				}
			}
		}

		/// <summary>
		/// Processes mouse movements that occur within the popup.
		/// <para>Ignores movements that result from programmatic changes to the cursor
		/// position.</para>
		/// </summary>
		public override void OnMouseMove(MouseEventArgs e)
		{
			// return if the mouse wasn't actually moved
			if (!IsRealMouseMove()) return;

			// A link whose hosted control has input focus keeps the highlight.
			if (CurrentLinkHasInputFocus) return;

			// Tracking happens only while the master parent has focus or a menu is on the stack.
			if ((_bar.MasterParent != null && _bar.MasterParent.ContainsFocus) || !C1CommandStack.CurrentStack.IsEmpty)
			{
				// find current item
				C1CommandLink cl = CommandLinkAtPoint(e.X, e.Y);
				if (cl != null && cl.Enabled)
				{
					// update current item
					SetCurrentItem(cl);

					// start tooltip timer
					TimerStart(this, _currentCommandLink);
				}
				else
					SetCurrentItem(null);

				ShowTooltipWindow(cl, false);
			}
		}
		#endregion

		#region Drag and Drop

		/// <summary>
		/// Prepare to drag the given command link around.
		/// If the BarInternal is in design mode then this just starts the
		/// dragging operation.
		/// </summary>
		public override void DragLinkBegin(C1CommandLink cl, int x, int y)
		{
			base.DragLinkBegin(cl, x, y);

			// Scroll arrows never start a design-time drag.
			if (cl == _scrollUpCL || cl == _scrollDownCL)
			{
				return;
			}

			if (_bar.DesignMode)
			{
				CommandLinkDragger.Begin(cl);
			}
		}

		/// <summary>
		/// Converts screen coordinates to client coordinates
		/// in the menu form.
		/// If the menu form is null then Point.Empty is returned.
		/// </summary>
		public override Point ScreenPointToClient(int x, int y)
		{
			if (_bar.MenuForm != null)
				return _bar.MenuForm.PointToClient(new Point(x, y));

			return Point.Empty;
		}

		/// <summary>
		/// Gets the bounds of the candidate drop area.
		/// <para>e.g.: the <see cref="MenuForm"/> for this <see cref="MenuCommandAddIn"/> will become a
		/// candidate for drop only when a drag is in progress, so only then will Bounds apply.</para>
		/// </summary>
		public override Rectangle Bounds
		{
			get
			{
				return _bar.MenuForm.Bounds;
			}
		}

		/// <summary>
		/// Returns the <see cref="C1CommandLink"/> at the given location or 
		/// null if none.
		/// </summary>
		public override C1CommandLink CommandLinkAtPoint(int x, int y)
		{
			foreach (C1CommandLink cl in _bar.VisibleLinks)
			{
				if (cl.Command.Visible && cl.Bounds.Contains(x, y))
					return cl;
			}
			return null;
		}

		/// <summary>
		/// Draws a command link in the appropriate style.
		/// </summary>
		/// <param name="cl">Client link.</param>
		/// <param name="g">Graphics.</param>
		public override void DrawItem(C1CommandLink cl, Graphics g)
		{
			cl.DrawClassic(g, _bar, (cl == _scrollDownCL));
		}
		#endregion

		/// <summary>
		/// Get the recalculate and refresh menu.
		/// </summary>
		public void RecalcRefresh()
		{
			// Any exception is swallowed, including the one thrown when no popup is shown.
			try
			{
				PopDownAllChildren();
				_popup.ArrangeMenu();
				using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
					LayoutItems(g);

				Invalidate();
			}
			catch
			{
				// intentionally ignore...
			}
		}

		#region Scroll arrows

		private void _InitScrollArrows()
		{
			_UpArrowCommand.Click += _ScrollUpArrowClick;
			_UpArrowCommand.CommandStateQuery += _ScrollUpArrowStateQuery;

			_DownArrowCommand.Click += _ScrollDownArrowClick;
			_DownArrowCommand.CommandStateQuery += _ScrollDownArrowStateQuery;

			_scrollUpCL = new C1CommandLink(_UpArrowCommand);
			_scrollDownCL = new C1CommandLink(_DownArrowCommand);

			_UpArrowCommand.ServiceFlag = CommandRole.Service;
			_DownArrowCommand.ServiceFlag = CommandRole.Service;
		}

		private void _ScrollUpArrowClick(object sender, ClickEventArgs e)
		{
			_ScrollMenuTo(_minVisid - 1);
		}

		private void _ScrollDownArrowClick(object sender, ClickEventArgs e)
		{
			// With no up arrow, the down arrow is not a scroll button. It switches the holder to
			// show non-recent links and rebuilds the menu.
			if (_showUpArrow)
			{
				_ScrollMenuTo(_maxVisid + 1);
			}
			else
			{
				C1CommandHolder holder = C1CommandHolder.GetHolder(_bar);
				holder.ShowNonRecentLinks = true;
				_bar.CommandLinks.InvalidateLinks(false);
				RecalcRefresh();
			}
		}

		private void _ScrollMenuTo(int scrollto)
		{
			// Scrolling up sets the first visible index directly. Scrolling down shifts it by the
			// overshoot, and the layout then recomputes the last visible index. Example: range
			// 0..14 with a target of 15 gives a first index of 1. A target already in range does
			// nothing.
			if (scrollto < _minVisid)
			{
				// scroll up
				_minVisid = scrollto;
			}
			else if (scrollto > _maxVisid)
			{
				// scroll down
				_minVisid += scrollto - _maxVisid;
			}
			else
				return;
			RecalcRefresh();
		}

		/// <summary>
		/// Scrolls the menu by the given number of lines.
		/// </summary>
		/// <param name="cl">Scroll arrow link that was used.</param>
		/// <param name="lines">Number of lines to scroll.</param>
		public void ScrollMenu(C1CommandLink cl, int lines)
		{
			if (cl == _scrollUpCL)
				_ScrollMenuTo(Math.Max(_minVisid - lines, 0));
			else if (_showUpArrow)
				_ScrollMenuTo(Math.Min(_maxVisid + lines, _bar.CommandLinks.Count - 1));
			else
			{
				C1CommandHolder holder = C1CommandHolder.GetHolder(_bar);
				holder.ShowNonRecentLinks = true;
				_bar.CommandLinks.InvalidateLinks(false);
				RecalcRefresh();
			}
		}

		private void _ScrollUpArrowStateQuery(object sender, CommandStateQueryEventArgs e)
		{
			// Enabled only while links are hidden above.
			e.Enabled = _minVisid > 0;
		}

		private void _ScrollDownArrowStateQuery(object sender, CommandStateQueryEventArgs e)
		{
			// Enabled only while links are hidden below.
			e.Enabled = _maxVisid < (_bar.CommandLinks.Count - 1);
		}

		#endregion

		#region Context help

		private void _StartTooltipTimer(IBarInternal bar, C1CommandLink c)
		{
			// reset tooltip
			_StopTooltipTimer();

			// get show non-recent links delay
			C1CommandHolder h = C1CommandHolder.GetHolder(bar);
			// The delay is held in seconds. A missing holder or a delay of zero falls back to 3000
			// ms.
			if (h != null && h.ShowNonRecentLinksHoverDelay > 0)
				_hoverTimer.Interval = h.ShowNonRecentLinksHoverDelay * 1000;
			else
				_hoverTimer.Interval = 3000;

			// remember link we're waiting for
			if (bar != null && c != null)
			{
				// The timer runs only for a link inside a parent bar.
				_hoverLink = c;
				_hoverBar = bar;
				_hoverTimer.Start();
			}
		}

		private void _StopTooltipTimer()
		{
			_hoverTimer.Stop();
			_hoverLink = null;
			_hoverBar = null;
		}

		private void ShowNonRecentLinks(object sender, EventArgs e)
		{
			_hoverTimer.Stop();

			// sanity
			try
			{
				if (_RecentLinksThreshold < 100 &&
					_hoverLink != null && _hoverBar != null)
				{
					// Non-recent links are revealed only if the mouse is still over the same link
					// when the timer fires.
					if (_hoverBar.BarAddIn.CommandLinkAtScreenPoint(Control.MousePosition) == _hoverLink)
					{
						if (_hoverLink.Command.Owner != null) _hoverLink.Command.Owner.ShowNonRecentLinks = true;
						_hoverBar.CommandLinks.InvalidateLinks(false);
						RecalcRefresh();
					}
				}
			}
			catch
			{ }

			// remove remembered link
			_hoverLink = null;
			_hoverBar = null;
		}

		#endregion

		/// <summary>
		/// Width and item count of one column in wrap layout, built by _AddColomn.
		/// </summary>
		internal class ColumnInfo
		{
			public int Width; // width
			public int ItemCount; // item count
		}
	}
}

internal class TooltipWindow : System.Windows.Forms.Form
{
	delegate void ThreadCallback();

	private bool _shown;

	private const int MaxTooltipLineWidth = 250;
	private const int HiddenTime = 500;
	private const int ReshowTime = 100;
	private const int ShowTime = 5000;

	private static string s_text = string.Empty;
	private static StringFormat s_format;
	private static GuardedTimer s_timer;
	private static TooltipWindow s_instance;
	private static object s_owner;
	private static object s_lock;

	static TooltipWindow()
	{
		s_timer = new GuardedTimer();
		// s_timer must exist before s_instance, because the instance constructor sets the timer's
		// interval and subscribes to its Tick.
		s_instance = new TooltipWindow();
		s_owner = null;
		s_lock = new object();
		// Settings are applied to a clone, never to GenericDefault itself.
		s_format = StringFormat.GenericDefault.Clone() as StringFormat;
		s_format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
		s_format.Trimming = StringTrimming.None;
		s_format.Alignment = StringAlignment.Near;
		s_format.LineAlignment = StringAlignment.Center;
	}

	public TooltipWindow()
	{
		SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		SetStyle(ControlStyles.UserPaint, true);
		SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

		this.Size = Size.Empty;
		FormBorderStyle = FormBorderStyle.None;
		StartPosition = FormStartPosition.Manual;
		ShowInTaskbar = false;

		try
		{
			C1.Util.Win.Win32.NONCLIENTMETRICS ncm;
			ncm = new C1.Util.Win.Win32.NONCLIENTMETRICS();
			ncm.cbSize = (uint)Marshal.SizeOf(ncm);
			if (C1.Util.Win.Win32.SystemParametersInfo(41u, 0u, ref ncm, 0u))
			{
				// Uses the system status-bar font, falling back to the default control font if the
				// query fails or throws.
				this.Font = Font.FromLogFont(ncm.lfStatusFont);
			}
			else
			{
				this.Font = Control.DefaultFont;
			}
		}
		catch
		{
			this.Font = Control.DefaultFont;
		}

		this.BackColor = SystemColors.Info;
		this.ForeColor = SystemColors.InfoText;

		this.Size = Size.Empty;

		s_timer.Enabled = false;
		s_timer.Interval = 500;
		s_timer.Tick += new EventHandler(_LTick);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			s_timer.Tick -= new EventHandler(_LTick);
		}

		base.Dispose(disposing);
	}

	public static void ShowTooltip(C1.Win.SuperTooltip.ISupportSuperTooltip component, object owner, string text)
	{
		// Repeated calls for the same owner do nothing, so mouse moves over one link do not
		// restart the tooltip.
		if (CurrentOwner == owner)
			return;

		// use SuperTooltip if available
		if (component != null && component.SuperTooltip != null)
		{
			// SuperTooltip needs a host control to position against. Without one, the built-in
			// tooltip window is used.
			Control host = GetHostControl(component);
			if (host != null)
			{
				Point pt = _QCursorPoint();
				component.SuperTooltip.Show(text, host, host.PointToClient(pt));
				CurrentOwner = owner;
				return;
			}
		}

		// Empty text or a lone "-" hides any current tooltip instead of showing one.
		if (text != null && text.Length > 0 && text != "-")
		{
			_ShowTooltip(text);
			CurrentOwner = owner;
		}
		else
		{
			HideTooltip(null);
		}
	}

	public static void HideTooltip(C1.Win.SuperTooltip.ISupportSuperTooltip component)
	{
		if (component != null && component.SuperTooltip != null)
		{
			component.SuperTooltip.Hide();
		}
		else
		{
			_HideTooltip();
		}

		CurrentOwner = null;
	}

	public static object CurrentOwner
	{
		get { return s_owner; }
		set { s_owner = value; }
	}

	static void _ShowTooltip(string text)
	{
		// If a tooltip is already up, hide it and show the new text after 100 ms; otherwise wait
		// the normal 500 ms.
		s_timer.Enabled = false;
		if (s_instance != null && s_instance._shown)
		{
			_HideTooltip();
			s_timer.Interval = 100;
		}
		else
		{
			s_timer.Interval = 500;
		}
		s_text = text;
		_NTooltipShowing();
		s_timer.Enabled = true;
	}

	static void _HideTooltip()
	{
		s_timer.Enabled = false;
		s_timer.Interval = 500;
		if (s_instance != null && s_instance._shown)
		{
			s_instance._HTooltip();
		}
	}

	static void _NTooltipShowing()
	{
	}

	void _TTooltip()
	{
		// Window calls must run on the thread that owns the window, so off-thread calls are
		// re-sent through Invoke.
		if (InvokeRequired)
		{
			Invoke(new ThreadCallback(this._TTooltip));
			return;
		}

		this._HControlRect(s_text);
		this._CTooltipLocation();

		// Placed with HWND_TOPMOST so it stays above other windows.
		C1.Util.Win.Win32.SetWindowPos(Handle, new IntPtr((int)C1.Util.Win.Win32.SWP_HWND.HWND_TOPMOST),
			Left, Top,
			Width, Height,
			593u);

		this.Invalidate(ClientRectangle);

		_shown = true;
	}

	void _HTooltip()
	{
		if (InvokeRequired)
		{
			Invoke(new ThreadCallback(this._HTooltip));
			return;
		}

		C1.Util.Win.Win32.SetWindowPos(s_instance.Handle, IntPtr.Zero,
			Left, Top,
			Width, Height,
			151u);

		s_instance._shown = false;
	}

	protected override CreateParams CreateParams
	{
		get
		{
			CreateParams cp = base.CreateParams;
			cp.ClassName = "tooltips_class32";
			cp.Style = 0x00000001;
			cp.ClassStyle = cp.ClassStyle | 0x00000800;	// CS_SAVEBITS
			cp.ExStyle = 0;
			return cp;
		}
	}

	protected override void WndProc(ref Message m)
	{
		// Hit tests report transparent, so the mouse acts on the window underneath and never on
		// the tooltip.
		if (m.Msg == 132) // WM_NCHITTEST
		{
			m.Result = new IntPtr(-1); // HTTRANSPARENT
		}
		else
		{
			base.WndProc(ref m);
		}
	}

	void _HControlRect(string text)
	{
		Graphics g = this.CreateGraphics();
		SizeF size = g.MeasureString(s_text, this.Font, 250, s_format); // MAX_TOOLTIP_LINE_W
		g.Dispose();

		// Two pixels of border and indent on each side. Example: a measured 120.4 x 15.6 becomes
		// 124 x 20.
		Size newSize = new Size((int)Math.Round(size.Width) + 2 * 2, (int)Math.Round(size.Height) + 2 * 2); // + 2 * BORDER + 2 * INDENT
		if (newSize != this.Size)
		{
			this.Size = newSize;
		}
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);

		Rectangle rect = e.ClipRectangle;

		// Shrink by one pixel so DrawRectangle's right and bottom edges fall inside the rectangle.
		rect.Width -= 1;
		rect.Height -= 1;
		e.Graphics.DrawRectangle(Pens.Black, rect);

		rect.Offset(2, 0); // 2 = INDENT

		using (SolidBrush brush = new SolidBrush(this.ForeColor))
		{
			e.Graphics.DrawString(s_text, this.Font, brush, rect, s_format);
		}
	}

	private void _LTick(object sender, EventArgs e)
	{
		s_timer.Enabled = false;

		// The first tick shows the tooltip and rearms the timer for 5000 ms. The second tick hides
		// it and leaves the timer stopped.
		if (!_shown)
		{
			this._TTooltip();
			s_timer.Interval = 5000; // STANDARD_TOOLTIP_WINDOW_TIME
			s_timer.Enabled = true;
		}
		else
		{
			this._HTooltip();
			s_timer.Interval = 500; // STANDARD_TOOLTIP_HIDDENTIME
		}
	}

	void _CTooltipLocation()
	{
		Point cursor = _QCursorPoint();
		Rectangle area = Screen.GetWorkingArea(cursor);
		Rectangle rect = new Rectangle(cursor, this.Size);

		// Pull the window back inside the working area of the screen under the cursor.
		if (rect.Top + this.Height > area.Bottom)
			rect.Location = new Point(rect.Left, area.Bottom - this.Height);

		if (rect.Left + this.Width > area.Right)
			rect.Location = new Point(area.Right - this.Width, rect.Top);

		if (rect.Left < area.Left)
			rect.Location = new Point(area.Left, rect.Top);

		if (rect.Bottom < area.Top)
			rect.Location = new Point(rect.Left, area.Top);

		this.Location = rect.Location;
	}

	private static Point _QCursorPoint()
	{
		Point pt = Cursor.Position;

		System.Windows.Forms.Cursor cursor = System.Windows.Forms.Cursor.Current;
		
		// Drop the tooltip two thirds of a cursor height below the hot spot. Example: a 32-pixel
		// cursor gives 21 pixels. A zero cursor size falls back to the system cursor size.
		if (cursor != null)
			pt.Y += (cursor.Size.Height > 0 ? cursor.Size.Height : SystemInformation.CursorSize.Height) * 2 / 3; // Mono's cursors have no size

		return pt;
	}

	private static Control GetHostControl(C1.Win.SuperTooltip.ISupportSuperTooltip component)
	{
		Control control = component as Control;
		if (control != null)
			return control;

		C1.Win.Command.IBarInternal bar = component as C1.Win.Command.IBarInternal;
		if (bar != null)
		{
			// Walk up the parent bars and return the first one that is a Control. The component
			// itself was already tested by the cast above.
			while (bar.ParentBar != null)
			{
				bar = bar.ParentBar;

				control = bar as Control;
				if (control != null)
					return control;
			}
		}

		return null;
	}
}

namespace C1.Win.Command
{
	/// <summary>
	/// The ContextInfo structure is used to store context information about
	/// the context from which a menu action was taken.
	/// </summary>
	public class ContextInfo
	{
		/// <summary>
		/// Source of ContextMenu command if any.
		/// </summary>
		public readonly Control Source;
		/// <summary>Position during ContextMenu command if any.</summary>
		public readonly Point Location;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="source">Source of ContextMenu command invocation if any.</param>
		/// <param name="location">Mouse position corresponding to the widget over which
		/// the ContextMenu originated (in client coordinates).</param>
		public ContextInfo(Control source, Point location)
		{
			Source = source;
			Location = location;
		}
	}

	/// <summary>
	/// Contains data for an C1Command Click event.
	/// </summary>
	public class ClickEventArgs : EventArgs
	{
		/// <summary>
		/// The source of the click action (toolbar select, menu select, keyboard).
		/// </summary>
		public readonly ClickSourceEnum ClickSource;
		/// <summary>
		/// Link which recieved a click.
		/// </summary>
		public readonly C1CommandLink CallerLink;
		/// <summary>
		/// The concerned Widget and location if specifically known
		/// </summary>
		public readonly ContextInfo ContextInfo;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="clickSource"><see cref="ClickSource"/></param>
		/// <param name="callerLink"><see cref="CallerLink"/></param>
		/// <param name="contextInfo"><see cref="ContextInfo"/></param>
		public ClickEventArgs(ClickSourceEnum clickSource, C1CommandLink callerLink, ContextInfo contextInfo)
		{
			ClickSource = clickSource;
			CallerLink = callerLink;
			this.ContextInfo = contextInfo;
		}

		/// <summary>
		/// Fields are read-only, so one shared empty instance is enough.
		/// </summary>
		public static readonly ClickEventArgs Empty = new ClickEventArgs(ClickSourceEnum.None, null, null);
	}

	/// <summary>
	/// Contains data for an C1Command.Click event.
	/// </summary>
	public class CommandClickEventArgs : ClickEventArgs
	{
		/// <summary>
		/// Click command.
		/// </summary>
		public readonly C1Command Command;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="command"><see cref="Command"/></param>
		/// <param name="clickSource"><see cref="ClickEventArgs.ClickSource"/></param>
		/// <param name="callerLink"><see cref="ClickEventArgs.CallerLink"/></param>
		/// <param name="contextInfo"><see cref="ClickEventArgs.ContextInfo"/></param>
		public CommandClickEventArgs(C1Command command, ClickSourceEnum clickSource, C1CommandLink callerLink, ContextInfo contextInfo) : base(clickSource, callerLink, contextInfo)
		{
			Command = command;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="command"><see cref="Command"/></param>
		/// <param name="e"><see cref="ClickEventArgs"/></param>
		public CommandClickEventArgs(C1Command command, ClickEventArgs e) : this(command, e.ClickSource, e.CallerLink, e.ContextInfo)
		{
		}

		public new static readonly CommandClickEventArgs Empty = new CommandClickEventArgs(null, ClickSourceEnum.None, null, null);
	}
}
