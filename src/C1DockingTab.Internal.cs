/*
 * Internal behaviour of the docking tab control. It validates child controls before focus moves,
 * switches between the locked layout and the auto-hide sliding panel, starts drags into a
 * FloatingDockForm, scrolls the tab strip, and renames tabs in place with a small popup editor.
 * Selection changes go through SetSelectedIndexInternal, which shows the selected page directly
 * when _locked is set and slides it in or out otherwise. The _updatingLayout counter and the
 * _sliding flag guard re-entry: layout and slide work is skipped while either is active.
 * _firstVisible and _lastVisible mark the scrolled range of the tab strip.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using C1.Win.Command.Localization;
using System.Reflection;

using C1.Win.SuperTooltip;

namespace C1.Win.Command
{
	#region C1DockingTab
	/// <summary>
	/// The <b>C1DockingTab</b> control contains tabbed panes that can dock in a number of areas in an application.
	/// <para>
	/// Users can move the panes around among themselves or even outside the application window as <b>ToolWindows</b>.
	/// </para>
	/// </summary>
	public partial class C1DockingTab : System.Windows.Forms.Control, ISupportInitialize, IC1StyledControl, IAutoHideHost, IDockTabSettings, Docking.Drawing.IDockingTab, Docking.Drawing.ITabScrollButtons, Docking.Drawing.IFontOwner, IDockHost, C1.Win.SuperTooltip.ISupportSuperTooltip
		, C1.Win.Themes.Shared.IC1ThemeControl
		, IThemeHost
	{
		#region Static
		/// <summary>
		/// Walks the control tree depth-first and calls Control's non-public NotifyValidating on
		/// each child through reflection. The first control whose call returns true gets focus, and
		/// the walk stops with false. If reflection cannot find the method, no control is checked
		/// and the result is true.
		/// </summary>
		internal static bool ValidateChildControls(Control.ControlCollection c)
		{
			System.Reflection.MethodInfo mi = typeof(Control).GetMethod("NotifyValidating", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			if (mi != null)
				foreach (Control ctrl in c)
				{
					if ((bool)mi.Invoke(ctrl, null))
					{
						ctrl.Focus();
						return false;
					}
					if (!ValidateChildControls(ctrl.Controls))
						return false;
				}
			return true;
		}

		/// <summary>
		/// Recursive: true when ctrl or any control below it currently has focus.
		/// </summary>
		private bool HasFocusedDescendant(Control ctrl)
		{
			if (ctrl.Focused)
				return true;

			foreach (Control c in ctrl.Controls)
			{
				if (this.HasFocusedDescendant(c))
					return true;
			}
			return false;
		}
		#endregion
		/// <summary>
		/// With no selection (SelectedIndex below zero), or when focus lies outside the selected
		/// page, the result is true. Otherwise the page's CanTakeFocus decides.
		/// </summary>
		internal bool ValidateSelectedPage()
		{
			bool cancel = true;
			if (this.SelectedIndex >= 0)
			{
				C1DockingTabPage page = this._pages[this.SelectedIndex];

				if (HasFocusedDescendant(page))
					cancel = page.CanTakeFocus();
			}
			return cancel;
		}

		/// <summary>
		/// Returns the control to its saved dock, then lays it out in locked mode. While
		/// _updatingLayout is above zero, UpdateTabLayout returns without work, so measuring waits
		/// until the bounds and the master dock layout are reset.
		/// </summary>
		internal void RefreshLayout()
		{
			this.RestoreToOriginalDock();

			_updatingLayout++;
			((Control)_masterDock).SuspendLayout();
			// _locked is set before SetPagesPinned, so !_locked is false here and the pinned value
			// reduces to _canCloseTabs && CloseBox == Default.
			this._locked = true;
			this._pages.SetPagesPinned(_canCloseTabs && (CloseBox == CloseBoxPositionEnum.Default || !this._locked));
			this.IsBoundsUpdating = true;

			// Reapplies the bounds stored in SavedBounds; IsBoundsUpdating stays raised until the
			// master dock has resumed layout.
			this.Bounds = this.SavedBounds;
			_masterDock.ResetLayout();

			_updatingLayout--;
			((Control)_masterDock).ResumeLayout();
			this.IsBoundsUpdating = false;

			// Done last so that only the selected page is left visible after the layout reset.
			this.ShowOnlyPage(this.SelectedTab);
		}

		/// <summary>
		/// Scans the grandparent's children from last to first for a non-empty C1CommandDock that
		/// supports auto-hiding and is docked on the same side as the parent, or on Top when the
		/// parent is Fill or None. Reaching the parent itself ends the scan with null, so only
		/// controls after the parent in the collection can be chosen.
		/// </summary>
		internal Control FindDockTarget()
		{
			if (this.Parent == null || this.Parent.Parent == null)
				return null;

			Control ctrl = this.Parent.Parent;
			for (int i = ctrl.Controls.Count - 1; i >= 0; i--)
			{
				Control c = ctrl.Controls[i];
				if (c == this.Parent)
					return null;

				if (c.Controls.Count > 0 && c is C1CommandDock && ((C1CommandDock)c).SupportAutoHiding)
				{
					if (c.Dock == this.Parent.Dock || (c.Dock == DockStyle.Top && (this.Parent.Dock == DockStyle.Fill || this.Parent.Dock == DockStyle.None)))
						return c;
				}
			}
			return null;
		}

		/// <summary>
		/// Undoes MoveToAdjacentDock by re-adding this control to the dock recorded in ParentDock,
		/// then clears the record.
		/// </summary>
		private void RestoreToOriginalDock()
		{
			if (this.ParentDock != null)
			{
				this.ParentDock.Controls.Add(this);
				this.ParentDock = null;
			}
		}

		/// <summary>
		/// When a target is found, the current C1CommandDock is recorded in ParentDock and this
		/// control moves into the target. IsRemovingControl is raised on the old dock only for the
		/// duration of the move. With no target, ParentDock is cleared so RestoreToOriginalDock
		/// does nothing.
		/// </summary>
		private void MoveToAdjacentDock()
		{
			Control newParent = this.FindDockTarget();

			if (newParent != null && newParent != this.Parent && this.Parent is C1CommandDock)
			{
				DockContainer dock = (DockContainer)(object)this.Parent;
				dock.IsRemovingControl = true;

				this.ParentDock = (C1CommandDock)this.Parent;
				newParent.Controls.Add(this);

				dock.IsRemovingControl = false;
			}
			else
				this.ParentDock = null;
		}

		/// <summary>
		/// Enters the unlocked (auto-hide) mode: it moves to an adjacent dock, notifies the parent
		/// dock, clears _locked, hides the pin buttons and recomputes the tab layout with the
		/// master dock's layout suspended.
		/// </summary>
		internal void ActivateDocking()
		{
			this.MoveToAdjacentDock();

			((Control)_masterDock)?.SuspendLayout();

			this.NotifyDockParent();

			this._locked = false;
			// With _locked false, the pinned value reduces to _canCloseTabs whatever CloseBox is.
			this._pages.SetPagesPinned(_canCloseTabs && (CloseBox == CloseBoxPositionEnum.Default || !this._locked));

			C1CommandDock mpnl = this.Parent as C1CommandDock;

			// The slide later opens to this size. For example, a vertical dock with this control
			// 200 pixels wide gives a slide 200 pixels wide.
			if (mpnl != null && !mpnl.Horizontal)
				this._slideSize = this.Width;
			else
				this._slideSize = this.Height;

			this._pages.SetPageDockMode(C1DockingTabPage.PinButtonStyle.Hidden);
			this.UpdateTabLayout();

			if (_masterDock != null)
			{
				this.Location = _masterDock.GetInitLocation(this);
				((Control)_masterDock).ResumeLayout();
			}
		}

		/// <summary>
		/// Raises AutoHidingChanging first. A cancel only resets the pin button style to match the
		/// current mode. Otherwise, when the slide is showing or the control is unlocked, it goes
		/// back to the locked layout; when it is locked, it enters auto-hide.
		/// </summary>
		internal void ToggleAutoHide()
		{
			System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
			OnAutoHidingChanging(e);

			if (e.Cancel)
			{
				if (this._slide.IsShowing || !this._locked)
					_pages.SetPageDockMode(C1DockingTabPage.PinButtonStyle.Hidden);
				else
					_pages.SetPageDockMode(C1DockingTabPage.PinButtonStyle.AutoHide);
				return;
			}

			int index = this.SelectedIndex;
			if (this._slide.IsShowing || !this._locked)
			{
				// The slide is suspended and the selection cleared before RefreshLayout. The
				// previous index is then restored, or 0 when nothing was selected.
				_slide.Suspend();
				this.SetSelectedIndexInternal(-1, true, false, false);

				this.RefreshLayout();

				_pages.SetPageDockMode(C1DockingTabPage.PinButtonStyle.AutoHide);
				if (index < 0)
					index = 0;

				this.SetSelectedIndexInternal(index, true, false, false);
				_slide.Resume();

				this.FocusSelectedTab(false);
			}
			else
			{
				this.ActivateDocking();
				// Reselects the page under the new mode, then clears the selection with cancelable
				// and select set. In unlocked mode this hides the slide page, animated when
				// CanAnimate allows.
				this.SetSelectedIndexInternal(index, true, false, false);

				this.SetSelectedIndexInternal(-1, false, true, true);
			}

			OnAutoHidingChanged(EventArgs.Empty);
		}

		private void NotifyDockParent()
		{
			(this.Parent as C1CommandDock)?.NotifyDockingTabChanged();
		}

		/// <summary>
		/// Also written by OnSlideResized, so RefreshLayout restores the size the slide had.
		/// </summary>
		internal Rectangle SavedBounds
		{
			get { return _oldBounds; }
			set { _oldBounds = value; }
		}

		/// <summary>
		/// The page flag is read before ResetDragState clears it. A page-only drag becomes a
		/// whole-control drag when the control is floating or _dummy with a single page.
		/// </summary>
		internal void StartDrag(MouseEventArgs e)
		{
			bool stardDragingPage = _dragPage;

			if (stardDragingPage && _floating && _pages.Count == 1)
				stardDragingPage = false;
			if (_dummy && _pages.Count == 1)
				stardDragingPage = false;

			this.ResetDragState();
			this.UnfocusedVisibleChanged();

			if (stardDragingPage)
			{
				C1DockingTabPage page = this.SelectedTab;
				if (page != null && page.Enabled)
				{
					Dictionary<Control, Point> parents = new Dictionary<Control, Point>();
					// Label locations are saved before the page is removed and restored after
					// BeginDrag, so the page keeps its layout once the drag starts.
					page.SaveLabelLocations(parents);
					_pages.Remove(page);

					// When the removal leaves no visible tab and the control is not floating, it
					// hides itself and repaints its former parent.
					if (!this.HasVisibleTabPages && !_floating)
					{
						Control tmp = this.Parent;
						this.Visible = false;
						tmp.Refresh();
					}

					FloatingDockForm dw = new FloatingDockForm(this.CreateProxy(page), _masterDock, this, Location);
					dw.BeginDrag(e);

					page.RestoreLabelLocations(parents);
				}
			}
			else
			{
				FloatingDockForm dw = new FloatingDockForm(this, _masterDock, this, Location);
				dw.BeginDrag(e);
			}
		}

		/// <summary>
		/// Clears both drag flags, moves the control to (0,0) when its bounds lie wholly outside
		/// the parent's client area, and selects index 0 (forced) when nothing is selected.
		/// </summary>
		internal void ResetDragState()
		{
			this._dragAll = false;
			this._dragPage = false;
			if (this.Parent != null)
			{
				if (!this.Parent.ClientRectangle.IntersectsWith(this.Bounds))
				{
					this.Location = new System.Drawing.Point(0, 0);
				}
			}
			if (this.SelectedTab == null)
				this.SetSelectedIndexInternal(0, true, false, true);
		}

		/// <summary>
		/// Follows the CreatorDockingTab chain to its root, stores the root as _creator, and raises
		/// the root's AutoCreatedDockingTab event for this control.
		/// </summary>
		internal void SetCreator(C1DockingTab newone)
		{
			for (; newone.CreatorDockingTab != null; newone = newone.CreatorDockingTab)
				;

			this._creator = newone; // to prevent when complex docking.

			newone.OnAutoCreatedDockingTab(new AutoCreatedDockingTabEventArgs(this));
		}

		internal bool HasVisibleTabPages
		{
			get
			{
				foreach (C1DockingTabPage page in TabPages)
				{
					if (page.TabVisible)
						return true;
				}

				return false;
			}
		}

		internal void ShowOnlyPage(C1DockingTabPage page)
		{
			this.SuspendLayout();

			// Making the page visible is followed by reapplying the child index it had before, so
			// its z-order is kept.
			if (page != null && !page.Visible && this.Controls.Contains(page))
			{
				int index = this.Controls.GetChildIndex(page);
				page.Visible = true;
				this.Controls.SetChildIndex(page, index);
			}

			// Every child is cast to C1DockingTabPage. When a page being hidden holds focus, focus
			// moves to the new page before the hide.
			foreach (C1DockingTabPage p in this.Controls)
			{
				if (p != page && p.Visible)
				{
					if (p.ContainsFocus)
					{
						if (page != null)
							page.Focus();
					}
					p.Visible = false; // causes Leave event when hidden page has focus.
				}
			}

			this.ResumeLayout();
		}

		/// <summary>
		/// Clears the selection; v is passed as the force flag and dangerousItemIncluded as the
		/// cancelable flag.
		/// </summary>
		internal void ClearSelection(bool dangerousItemIncluded, bool v)
		{
			SetSelectedIndexInternal(-1, v, dangerousItemIncluded, true);
		}

		internal bool CanScrollLeft()
		{
			return _firstVisible > 0;
		}

		internal bool CanScrollRight()
		{
			// Right scrolling needs a laid-out last tab that is either not the final page or
			// flagged by _lastNotFit as only partly shown.
			return _lastVisible >= 0 && (_lastVisible < _pages.Count - 1 || _lastNotFit);
		}

		/// <summary>
		/// In Default mode the orientation follows _vert when locked and _dockVert when
		/// auto-hiding. Values not listed give null.
		/// </summary>
		internal System.Drawing.StringFormat GetTabStringFormat()
		{
			System.Drawing.StringFormat flags = null;
			switch (_textDirection)
			{
				case TabTextDirectionEnum.Default:
					if (_locked)
					{
						flags = _vert ? DockResources.VerticalTextStringFormat :
							DockResources.GenericDefaultStringFormat;
					}
					else
					{
						flags = _dockVert ? DockResources.VerticalTextStringFormat :
							DockResources.GenericDefaultStringFormat;
					}
					break;
				case TabTextDirectionEnum.Horizontal:
					flags = DockResources.GenericDefaultStringFormat;
					break;
				case TabTextDirectionEnum.VerticalLeft:
				case TabTextDirectionEnum.VerticalRight:
					flags = DockResources.VerticalTextStringFormat;
					break;
			}
			return flags;
		}

		/// <summary>
		/// Steps cyclically from SelectedIndex for at most TabCount steps and stops at the first
		/// visible, enabled page. For example, with 4 tabs, index 3 selected and forward set, the
		/// next candidate is 0.
		/// </summary>
		internal void SelectNextTab(bool forward)
		{
			int newindex = SelectedIndex;
			bool tmp = false;
			for (int i = 0; i < TabCount && !tmp; i++)
			{
				newindex = this.GetAdjacentTabIndex(newindex, forward);
				if (newindex >= 0 && _pages[newindex].TabVisible && _pages[newindex].Enabled)
					tmp = true;
			}

			if (tmp && newindex != SelectedIndex && newindex != -1)
			{
				// When focus was inside the old page but not on the page itself,
				// FocusSelectedTab(true) moves focus into the new page's controls instead of onto
				// the page.
				bool focrCntent = this.SelectedTab != null && this.SelectedTab.ContainsFocus;
				bool hasFocus = focrCntent && this.SelectedTab.Focused;

				SelectedIndex = newindex;
				ScrollToSelectedTab();

				if (this.SelectedTab != null)
				{
					this.FocusSelectedTab(focrCntent && !hasFocus);
				}
			}
		}

		/// <summary>
		/// defStr holds the built-in localized default for the five tooltip ids; other ids get an
		/// empty default. An entry equal to its default is treated as unchanged and looked up
		/// through C1CommandHolder. An empty result then falls back to the default.
		/// </summary>
		internal string GetUIString(UIStringsEnum id)
		{
			string prevStr = this.UIStrings[id];
			string defStr = string.Empty;

			switch (id)
			{
				case UIStringsEnum.DockingTabCloseTooltip:
					defStr = C1.Win.Command.Localization.Strings.DockingTabCloseTooltip;
					break;
				case UIStringsEnum.DockingTabPinTooltip:
					defStr = C1.Win.Command.Localization.Strings.DockingTabPinTooltip;
					break;
				case UIStringsEnum.DockingTabScrollNextTooltip:
					defStr = C1.Win.Command.Localization.Strings.DockingTabScrollNextTooltip;
					break;
				case UIStringsEnum.DockingTabScrollPrevTooltip:
					defStr = C1.Win.Command.Localization.Strings.DockingTabScrollPrevTooltip;
					break;
				case UIStringsEnum.DockingTabListTooltip:
					defStr = C1.Win.Command.Localization.Strings.DockingTabListTooltip;
					break;
			}

			if (prevStr == defStr)
				prevStr = C1CommandHolder.GetUIString(id, this);

			if (prevStr == string.Empty)
				prevStr = defStr;

			return prevStr;
		}

		/// <summary>
		/// Returns the first closed page with a matching Name, or null when none is found or no
		/// page has been recorded.
		/// </summary>
		internal C1DockingTabPage FindClosedPage(string name)
		{
			if (_closedPages != null)
			{
				foreach (object p in _closedPages)
				{
					if (((C1DockingTabPage)p).Name == name)
						return ((C1DockingTabPage)p);
				}
			}

			return null;
		}

		internal void RemoveClosedPage(C1DockingTabPage page)
		{
			if (_closedPages != null && _closedPages.Contains(page))
				_closedPages.Remove(page);
		}

		/// <summary>
		/// Records closed pages only when KeepClosedPages is set; the list is created on first use.
		/// </summary>
		internal void AddClosedPage(C1DockingTabPage page)
		{
			if (!KeepClosedPages)
				return;

			if (_closedPages == null)
				_closedPages = new ArrayList();
			_closedPages.Add(page);
		}

		/// <summary>
		/// Each tick scrolls one tab in the direction set by _isScrollLeft. The timer is disposed
		/// as soon as no further scroll is possible.
		/// </summary>
		private void OnScrollTimerTick(object sender, EventArgs e)
		{
			bool scroll = _isScrollLeft ? this.ScrollTabsLeft() : this.ScrollTabsRight();

			if (!scroll)
				this.DisposeScrollTimer();
		}

		/// <summary>
		/// In right-to-left layout the visual left is the forward direction, so the two directions
		/// are swapped.
		/// </summary>
		internal bool ScrollTabsLeft()
		{
			if (IsRightToLeftLayout)
				return this.ScrollForwardOneTab();
			else
				return this.ScrollBackOneTab();
		}

		internal bool ScrollTabsRight()
		{
			if (IsRightToLeftLayout)
				return this.ScrollBackOneTab();
			else
				return this.ScrollForwardOneTab();
		}

		/// <summary>
		/// ClampFirstVisible runs before the step so that it starts from a visible, in-range tab.
		/// For example, with _firstVisible 2, tab 2 hidden and tab 3 visible, the clamp gives 3 and
		/// the step gives 2.
		/// </summary>
		internal bool ScrollBackOneTab()
		{
			if (this.CanScrollLeft())
			{
				this.ClampFirstVisible();
				_firstVisible--;
				this.ClearHotState();

				this.Refresh();
				return true;
			}

			return false;
		}

		internal bool ScrollForwardOneTab()
		{
			if (this.CanScrollRight())
			{
				this.ClampFirstVisible();
				_firstVisible++;
				this.ClearHotState();

				this.Refresh();
				return true;
			}

			return false;
		}

		/// <summary>
		/// True only when both scroll bounds are set and the selected index lies outside the range
		/// from _firstVisible to _lastVisible.
		/// </summary>
		private bool IsSelectedIndexHidden()
		{
			if (_lastVisible >= 0 && _firstVisible >= 0)
			{
				if (_selectedIndex > _lastVisible || _selectedIndex < _firstVisible)
				{
					if (_selectedIndex != _lastVisible)
					{
						if (_selectedIndex != _firstVisible)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Detaches the removed page. Unless the control is disposing, it also resets scrolling,
		/// adjusts the selection and refreshes the layout.
		/// </summary>
		private void OnTabPageRemoved(object sender, TabPageIndexEventArgs e)
		{
			C1DockingTabPage page = e.TabPage;

			page.ReleaseActiveControl();
			page.OwnerPages = null;

			if (!this.IsDisposing)
			{
				this.ResetFirstVisible();

				if (TabPages.Count == 0)
					SelectedIndex = -1;
				else if (_selectedIndex > 0 && _selectedIndex >= e.Index)
					SelectedIndex = Math.Min(SelectedIndex - 1, TabPages.Count - 1);

				this.RefreshLayout(!AutoHiding, false);
			}
		}

		private void OnTabPageAdded(object sender, TabPageEventArgs e)
		{
			// Copies the control's caption, close, pin and list settings onto the new page. The
			// pin button is shown only when auto-hide is possible and the control is docking.
			C1DockingTabPage page = e.TabPage;

			page.OwnerPages = (C1DockingTabPages)sender;
			page.CaptionVisible = this.ShowCaption;
			page.CloseButtonCaption = this.CanCloseTabs && this.CloseBox == CloseBoxPositionEnum.Default;
			if (CanAutoHide && this.IsDocking)
				page.PinButton = C1DockingTabPage.PinButtonStyle.AutoHide;
			else
				page.PinButton = C1DockingTabPage.PinButtonStyle.None;
			page.ListButton = this.ShowTabList;

			if (!this.IsInitializing)
			{
				this.ResetFirstVisible();

				// A control with no visible tab hides itself and marks _isAutoHidden, so a later
				// visible page shows it again.
				if (!HasVisibleTabPages)
				{
					if (this.Visible)
					{
						_isAutoHidden = true;
						Visible = false;
					}
				}
				else
				{
					if (_isAutoHidden)
						Visible = true;

					// In locked mode, the first page added to an empty selection becomes selected.
					if (this.IsLocked && this.SelectedTab == null)
						SelectedTab = page;

					this.RefreshLayout(false, false);
				}

				if (HasVisibleTabPages && !this.Floating && !Visible)
				{
					RestoreAfterTabPageClose();
				}
			}
		}

		/// <summary>
		/// Skips hidden tabs forward, then limits the value to the range 0 to Count-1. With no
		/// pages the result is -1.
		/// </summary>
		private void ClampFirstVisible()
		{
			while (_firstVisible >= 0 && _firstVisible < _pages.Count && !_pages[_firstVisible].TabVisible)
				_firstVisible++;

			if (_firstVisible < 0)
				_firstVisible = 0;
			if (_firstVisible >= _pages.Count)
				_firstVisible = _pages.Count - 1;
		}

		#region Renaming
		/// <summary>
		/// The editor is a borderless ToolStripTextBox hosted in a ContextMenuStrip with all
		/// margins removed. Its handlers resize it as text changes, commit on close, and close on
		/// Enter or Tab.
		/// </summary>
		private void CreateTabEditor()
		{
			_tabEditTextBox = new ToolStripTextBox() { BorderStyle = BorderStyle.None };

			// use context menu to eliminate flickering
			_tabEditCtxMenu = new ContextMenuStrip();

			_tabEditCtxMenu.Items.Add(_tabEditTextBox);
			_tabEditCtxMenu.ShowCheckMargin = false;
			_tabEditCtxMenu.ShowImageMargin = false;
			_tabEditCtxMenu.AutoSize = false;
			_tabEditCtxMenu.Padding = new Padding(0);
			_tabEditCtxMenu.Margin = new Padding(0);
			_tabEditCtxMenu.DropShadowEnabled = false;
			_tabEditCtxMenu.ShowItemToolTips = false;
			_tabEditCtxMenu.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;

			_tabEditTextBox.TextChanged += new EventHandler(OnTabEditTextChanged);
			_tabEditCtxMenu.Closing += new ToolStripDropDownClosingEventHandler(OnTabEditClosing);
			_tabEditTextBox.KeyDown += new KeyEventHandler(OnTabEditKeyDown);
		}

		/// <summary>
		/// Remembers the page in _renamingTab, creates the editor on first use, loads the tab's
		/// text and font, sizes it, and shows it at the tab's top-left corner in screen coordinates
		/// with all text selected.
		/// </summary>
		internal void BeginRenameTab()
		{
			if (this.SelectedTab != null)
			{
				_renamingTab = this.SelectedTab;
				if (this._tabEditCtxMenu == null)
					this.CreateTabEditor();

				string text = this.SelectedTab.Text;
				_tabEditTextBox.Text = text;
				_tabEditTextBox.Font = this.Font;

				this.SizeTabEditor();

				this._tabEditCtxMenu?.Show(this.PointToScreen(_renamingTab.TabBounds.Location));
				_tabEditTextBox.SelectAll();

				_tabEditTextBox.Focus();
			}
		}

		private void OnTabEditKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyValue == 13 || e.KeyValue == 9) // return or tab key
			{
				e.SuppressKeyPress = true;
				// Close() without arguments does not use the Keyboard close reason, so Enter and
				// Tab commit the text.
				_tabEditCtxMenu.Close();
				e.Handled = true;
			}
		}

		private void OnTabEditClosing(object sender, ToolStripDropDownClosingEventArgs e)
		{
			// Only a close with reason Keyboard, as from Escape, discards the edit; any other
			// close writes the text to the tab.
			if (e.CloseReason != ToolStripDropDownCloseReason.Keyboard && _renamingTab != null)
				_renamingTab.Text = _tabEditTextBox.Text;

			_renamingTab = null;
		}

		/// <summary>
		/// Adds 6 pixels to the measured text width, then makes the popup at least the tab's size.
		/// For example, text of 40×15 on a 60×20 tab gives a 46×15 box and a 60×25 popup.
		/// </summary>
		private void SizeTabEditor()
		{
			System.Drawing.Size preferredSize = System.Windows.Forms.TextRenderer.MeasureText(this._tabEditTextBox.Text, this.Font);

			// Empty text can measure zero height, so the font height is used instead.
			if (preferredSize.Height == 0)
				preferredSize.Height = this.Font.Height;

			preferredSize.Width = preferredSize.Width + 6;

			_tabEditTextBox.Padding = new Padding(0);
			_tabEditTextBox.AutoSize = false;
			if (_tabEditTextBox.TextBox != null)
				_tabEditTextBox.TextBox.ClientSize = preferredSize;

			_tabEditCtxMenu.Size = new Size(Math.Max(preferredSize.Width + 10, _renamingTab.TabBounds.Width), Math.Max(preferredSize.Height + 10, _renamingTab.TabBounds.Height));

			if (_tabEditCtxMenu.Location != this.PointToScreen(_renamingTab.TabBounds.Location))
				_tabEditCtxMenu.Location = this.PointToScreen(_renamingTab.TabBounds.Location);
		}

		private void OnTabEditTextChanged(object sender, EventArgs e)
		{
			SizeTabEditor();
		}
		#endregion

		/// <summary>
		/// Brackets the Visible change in HideOnTabPageClose.
		/// </summary>
		private void BeginInvisibleUpdate()
		{
			_invisibleOnTabPageCloseUpdating = true;
		}

		private void EndInvisibleUpdate()
		{
			_invisibleOnTabPageCloseUpdating = false;
		}

		/// <summary>
		/// Sets _invisibleOnTabPageClose so that RestoreAfterTabPageClose shows the control again
		/// later. RestoreAfterTabPageClose does nothing unless this hide happened first.
		/// </summary>
		internal void HideOnTabPageClose()
		{
			if (this.Visible)
			{
				_invisibleOnTabPageClose = true;
				this.BeginInvisibleUpdate();
				this.Visible = false;
				this.EndInvisibleUpdate();
			}
		}

		internal void RestoreAfterTabPageClose()
		{
			if (_invisibleOnTabPageClose)
			{
				_invisibleOnTabPageClose = false;
				this.Visible = true;
			}
		}

		/// <summary>
		/// Created on first use with the tick handler attached; DisposeScrollTimer detaches the
		/// handler before disposing.
		/// </summary>
		private AdaptiveTimer GetScrollTimer()
		{
			if (_scrollTimer == null)
			{
				_scrollTimer = new AdaptiveTimer();
				_scrollTimer.Tick += new EventHandler(OnScrollTimerTick);
			}

			return _scrollTimer;
		}

		private void DisposeScrollTimer()
		{
			if (_scrollTimer != null)
			{
				_scrollTimer.Tick -= new EventHandler(OnScrollTimerTick);
				_scrollTimer.Dispose();
				_scrollTimer = null;
			}
		}

		/// <summary>
		/// During initialization the index is only stored in _initActive. A non-forced request for
		/// the current index, or any request while sliding, is ignored. The index is first moved to
		/// a visible tab, and a disabled target is rejected when subpagecheck is set.
		/// </summary>
		private void SetSelectedIndexInternal(int newindex, bool force, bool cancelable, bool select, bool subpagecheck = true)
		{
			if (_initializing)
			{
				_initActive = newindex;
				return;
			}

			if (!force && newindex == _selectedIndex)
				return;

			if (_sliding)
				return;

			// correct new index.
			newindex = this.FindVisibleTabIndex(newindex);

			if (subpagecheck && newindex >= 0 && !_pages[newindex].Enabled)
				return;

			bool call = select && !(newindex == _selectedIndex);
			// The changing event is raised only when select is set, the index really changes and
			// events are not suspended. A true result stops the change unless force is set.
			if (call && !_suspendSelectedIndexChanged && OnSelectedIndexChanging(new SelectedIndexChangingEventArgs(newindex, !force)))
			{
				if (!force)
					return;
			}

			_selectedIndex = newindex;

			C1DockingTabPage selectedTab = _selectedIndex != -1 ? _pages[_selectedIndex] : null;

			// For Invoking AccessibleEvents.Focus event.
			(AccessibilityObject as Control.ControlAccessibleObject)?.NotifyClients
				(AccessibleEvents.Focus, _selectedIndex);

			// Locked mode shows the page directly, with _updatingLayout raised so that
			// ShowOnlyPage does not trigger UpdateTabLayout. Unlocked mode stops the shared timer
			// and slides the page in or out.
			if (_locked)
			{
				_updatingLayout++;
				this.ShowOnlyPage(selectedTab);
				_updatingLayout--;
				this.RefreshLayout(false, false);
			}
			else
			{
				// Sliding...
				s_timer.Stop();

				Invalidate();

				// Without animation support, the slide always shows or hides immediately.
				if (!CanAnimate)
					cancelable = false;

				if (_selectedIndex != -1)
				{
					this.ShowSlidePage(cancelable);
				}
				else
				{
					this.HideSlidePage(cancelable, false);
				}
			}

			// When no event is raised, _lastSelectedTab is updated directly.
			if (call && !_suspendSelectedIndexChanged)
			{
				OnSelectedIndexChanged(EventArgs.Empty);
			}
			else
				_lastSelectedTab = this.SelectedTab;

			UpdateCaption();
		}

		internal void SuspendSelectedIndexChanged()
		{
			_suspendSelectedIndexChanged = true;
		}

		internal void ResumeSelectedIndexChanged()
		{
			_suspendSelectedIndexChanged = false;
		}

		/// <summary>
		/// Does nothing when a slide is already in progress or not showing. _sliding blocks
		/// re-entry and is cleared in finally.
		/// </summary>
		private void HideSlidePage(bool enableSlideAnimation, bool unFocus)
		{
			Form form = null;
			if (_sliding || !_slide.IsShowing)
				return;

			_sliding = true;
			try
			{
				// apply oversetted font.
				if (!object.Equals(_slide.Font, this.Font))
					_slide.Font = this.Font;

				_activeSlideButton = Rectangle.Empty;
				_activeSlideButtonIdx = -1;

				// Saves the slide's current size back so the next ShowSlidePage reuses a size the
				// user changed.
				_slideSize = !_masterDock.Horizontal ? _slide.Width : _slide.Height;

				if (enableSlideAnimation)
					_slide.SlideOut();
				else
					_slide.HideImmediately();

				// remove TabPage control from the parent control
				((Control)_masterDock).SuspendLayout();
				// Moves the page back under this control, hidden. When the form's ActiveControl
				// was the page, it is set to this control during the reparent and then back to the
				// page.
				C1DockingTabPage currtab = _slide.GetTabPage();
				if (currtab != null)
				{
					if (unFocus && currtab.ContainsFocus)
					{
						// important to prevent OnActiveControlChanged for MasterDock.
						form = this.FindForm();
						if (form != null)
							((ContainerControl)form).ActiveControl = null;
					}

					currtab.Visible = false;
					_slideParenting = true;
					bool restoreFocus = false;
					if (currtab.ContainsFocus)
					{
						// important to prevent OnActiveControlChanged for MasterDock.
						form = this.FindForm();
						if (form != null && form.ActiveControl == currtab)
						{
							((ContainerControl)form).ActiveControl = this;
							restoreFocus = true;
						}
					}

					currtab.Parent = this;
					if (restoreFocus)
						((ContainerControl)form).ActiveControl = currtab;
					_slideParenting = false;
				}

				_slide.ResetSize();

				((Control)_masterDock).ResumeLayout();
			}
			finally
			{
				_sliding = false;
			}
		}

		/// <summary>
		/// Needs the parent to be a C1CommandDock inside a form that is not minimized. It returns
		/// early when the selected page is already on the slide, and hides any other showing slide
		/// first.
		/// </summary>
		private void ShowSlidePage(bool enableSlideAnimation)
		{
			if (_sliding) // for network mode
				return;

			C1CommandDock dock = this.Parent as C1CommandDock;
			Form frm = dock?.FindForm();
			if (frm == null || frm.WindowState == FormWindowState.Minimized)
				return;

			C1DockingTabPage currtab = this.TabPages[_selectedIndex];

			if (_slide.IsShowing && _slide.Controls.Count == 0)
				_slide.HideImmediately();

			if (_slide.IsShowing)
			{
				if (_slide.Controls[0] == currtab)
					return;

				this.HideSlidePage(enableSlideAnimation, true);
			}

			this.FindActiveSlide(frm)?.RequestHide(false);

			_sliding = true;
			try
			{
				// size.
				if (!object.Equals(_slide.Font, currtab.Font))
					_slide.Font = currtab.Font;

				_activeSlideButton = currtab.TabRect;
				_activeSlideButtonIdx = _selectedIndex;

				Size size = Size.Empty;
				Point location = Point.Empty;

				// The slide sits against this control on the side facing the form's interior and
				// spans the dock's length. For example, with a Right dock, this control's screen
				// left at 900 and _slideSize 250, the slide's left edge is at 650.
				Rectangle dockablePanelRect = dock.RectangleToScreen(this.Bounds);
				Rectangle parentRectScreen = dock.Parent.RectangleToScreen(dock.Bounds);
				switch (dock.Dock)
				{
					case DockStyle.Left:
						size = new Size(_slideSize, dock.Height);
						location = new Point(dockablePanelRect.Right, parentRectScreen.Top);
						break;
					case DockStyle.Top:
					case DockStyle.Fill:
						size = new Size(dock.Width, _slideSize);
						location = new Point(parentRectScreen.Left, dockablePanelRect.Bottom);
						break;
					case DockStyle.Right:
						size = new Size(_slideSize, dock.Height);
						location = new Point(dockablePanelRect.Left - _slideSize, parentRectScreen.Top);
						break;
					case DockStyle.Bottom:
						size = new Size(dock.Width, _slideSize);
						location = new Point(parentRectScreen.Left, dockablePanelRect.Top - _slideSize);
						break;
				}

				// The slide is parented to the dock's parent, so the screen point is converted to
				// that control's client coordinates.
				location = dock.Parent.PointToClient(location);
				if (_slide.Parent != dock.Parent)
					_slide.Parent = dock.Parent;
				_slide.ShowAt(location, size);
				_slide.Size = size;

				_slide.BackColor = this.BackColor;

				// _slideParenting is set while the page is reparented into the slide.
				_slideParenting = true;
				_slide.Controls.Add(currtab);
				_slideParenting = false;
				currtab.Visible = true;
				currtab.PinButton = C1DockingTabPage.PinButtonStyle.Hidden;

				if (enableSlideAnimation)
					_slide.SlideIn();
				else
					_slide.ShowImmediately();
			}
			finally
			{
				_sliding = false;
			}
		}

		/// <summary>
		/// Depth-first search, skipping MdiClient subtrees, for the first AutoHidePanel that is
		/// showing.
		/// </summary>
		private AutoHidePanel FindActiveSlide(Control ctrl)
		{
			AutoHidePanel master = null;
			foreach (Control c in ctrl.Controls)
			{
				if (c is AutoHidePanel && ((AutoHidePanel)c).IsShowing)
					return ((AutoHidePanel)c);
				else if (!(c is MdiClient) && c.Controls.Count > 0)
					master = this.FindActiveSlide(c);

				if (master != null)
					return master;
			}

			return null;
		}

		private void ClearImageList(object sender, EventArgs e)
		{
			_imageList = null;
		}

		internal bool IsBoundsUpdating
		{
			get { return _boundsUpdating; }
			set { _boundsUpdating = value; }
		}

		/// <summary>
		/// Keeps SavedBounds in step with the slide size only when the master dock holds a single
		/// control.
		/// </summary>
		private void OnSlideResized(object sender, EventArgs e)
		{
			if (!_slide.Size.IsEmpty && ((Control)_masterDock).Controls.Count == 1)
				this._oldBounds.Size = _slide.Size;
		}

		/// <summary>
		/// Clamps idx to the range -1 to Count-1 and returns -1 as is. Otherwise it searches
		/// forward from idx to the end, then backward from idx-1. For example, with 5 pages where
		/// only tabs 0 and 1 are visible, idx 3 checks 3, 4, 2 and 1 and returns 1.
		/// </summary>
		private int FindVisibleTabIndex(int idx)
		{
			int start = Math.Min(idx, _pages.Count - 1);
			for (int i = 0; i < _pages.Count; i++)
			{
				if (idx < -1)
				{
					idx = -1;
				}
				else if (idx >= _pages.Count)
				{
					idx = _pages.Count - 1;
				}

				if (idx == -1)
					return idx;

				if (_pages[idx].TabVisible)
					return idx;

				if (idx >= start && idx + 1 < _pages.Count)
					idx++;
				else if (idx >= start)
					idx = start - 1;
				else
					idx--;
			}

			return -1;
		}

		internal void FocusSelectedTab(bool selectLastControl)
		{
			C1DockingTabPage ctrl = this.SelectedTab;

			if (ctrl == null)
				return;

			// When asked, or when the page cannot take focus itself, focus moves to the next
			// tab-stop control starting from the page. If none is found, the page itself is
			// focused.
			if (selectLastControl || !_tabsCanFocus || !ctrl.TabStop)
			{
				if (this.SelectNextControl(ctrl, true, true, true, true))
					return;
			}

			ctrl.Focus();
		}

		/// <summary>
		/// Wraps around at both ends: forward from TabCount-1 gives 0, and back from 0 gives
		/// TabCount-1.
		/// </summary>
		private int GetAdjacentTabIndex(int currindex, bool forward)
		{
			if (forward)
			{
				if (++currindex >= this.TabCount)
					currindex = 0;
			}
			else if (--currindex < 0)
				currindex = this.TabCount - 1;
			return currindex;
		}

		/// <summary>
		/// Skipped during initialization, nested layout or disposal; the counter is raised to block
		/// re-entry. Tabs are measured first, then the frame rectangles are computed and the tabs
		/// placed. Locked mode places them in the direction set by right-to-left layout.
		/// </summary>
		private void UpdateTabLayout()
		{
			if (_initializing || _updatingLayout > 0 || _disposing)
				return;
			_updatingLayout++;

			using (Graphics g = this.CreateGraphics())
			{
				this.MeasureTabs(g);

				this.CalculateFrameRects();

				if (_locked)
				{
					if (IsRightToLeftLayout)
						this.LayoutTabsReverse();
					else
						this.LayoutTabsForward();
				}
				else
				{
					this.LayoutDockedTabs();
				}

				this.Shortcuts();
				this.AccessInfo();
			}

			_updatingLayout--;
		}

		private void MeasureTabs(Graphics g)
		{
			// _maxImage starts from the image list width or s_maxImage. It then grows to the
			// largest page image extent across the tab: width for vertical tabs and height for
			// horizontal ones.
			_tabHeight = 0;
			if (_imageList != null)
				this._maxImage = _imageList.ImageSize.Width;
			else
				this._maxImage = s_maxImage;

			bool vert = _locked ? _vert : _dockVert;

			foreach (C1DockingTabPage page in _pages)
			{
				Size imgSize = new Size(_maxImage, _maxImage);
				if (page.Image != null)
					imgSize = page.Image.Size;
				if (vert)
				{
					if (imgSize.Width > _maxImage)
						_maxImage = imgSize.Width;
				}
				else
				{
					if (imgSize.Height > _maxImage)
						_maxImage = imgSize.Height;
				}
			}

			foreach (C1DockingTabPage page in _pages)
			{
				Size tabSize = this.ComputeTabSize(g, page);
				page.TabRect = new Rectangle(0, 0, tabSize.Width, tabSize.Height);
				int tmp = vert ? tabSize.Width : tabSize.Height;
				if (tmp > _tabHeight)
					_tabHeight = tmp;
			}

			// A positive _itemSize.Height overrides the measured tab thickness.
			if (_itemSize.Height > 0)
				_tabHeight = _itemSize.Height;

			// Theme margins are added along the tab's length. For example, a horizontal tab
			// measured 80 wide with margins (4,6) becomes 90 wide and _tabHeight high.
			Point m = ThemeRenderer.GetTabMargins(_tabHeight);
			foreach (C1DockingTabPage page in _pages)
			{
				if (vert)
					page.TabRect = new Rectangle(0, 0, _tabHeight, page.TabRect.Height + m.X + m.Y);
				else
					page.TabRect = new Rectangle(0, 0, page.TabRect.Width + m.X + m.Y, _tabHeight);
			}
		}
	}
	#endregion
}
