using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using C1.Win.Command.Docking.Style;
using C1.Win.Command.Docking.Drawing;
using C1.Win.Command.Localization;
using System.Xml.Serialization;
using C1.Win.SuperTooltip;
using C1.Win.Themes.Shared;

namespace C1.Win.Command
{
	public partial class C1DockingTab : Control, ISupportInitialize, IC1StyledControl, IAutoHideHost, IDockTabSettings, IDockingTab, ITabScrollButtons, IFontOwner, IDockHost, ISupportSuperTooltip, IC1ThemeControl, IThemeHost
	{
		/// <summary>
		/// Keeps the tab page list in step with Controls. Pages are hidden before a control is
		/// added and shown after, and detached and reattached around removal.
		/// </summary>
		private class DockingTabControlCollection : Control.ControlCollection
		{
			private readonly C1DockingTab owner;

			public DockingTabControlCollection(C1DockingTab owner)
				: base(owner) { this.owner = owner; }

			public override void Add(Control value)
			{
				try
				{
					owner.TabPages.HidePage(value, owner._slideParenting);
					base.Add(value);
					owner.TabPages.ShowPage(value, owner._slideParenting);
				}
				catch
				{
					// Any failure of the add, not only a wrong page type, shows the message and is
					// swallowed in design mode; at run time it is rethrown.
					if (owner.InDesignMode)
						MessageBox.Show(Strings.DockingTabInvalidTabPageType);
					else
						throw;
				}
			}

			public override void Remove(Control value)
			{
				// The index is taken before base.Remove, since afterwards IndexOf would return -1.
				int idx = IndexOf(value);
				owner.TabPages.DetachPage(value, idx, owner._slideParenting);
				base.Remove(value);
				owner.TabPages.ReattachPage(value, idx, owner._slideParenting);
			}
		}

		/// <summary>
		/// A row of tabs as an inclusive index range, so FirstTab == LastTab is a one-tab row.
		/// </summary>
		private class TabRow
		{
			public readonly int LastTab;
			public readonly int FirstTab;

			public TabRow(int first, int last)
			{
				FirstTab = first;
				LastTab = last;
			}
		}

		#region Properties..

		private void CheckSelectedTabChanged()
		{
			// Raises SelectedTabChanged only when the tab differs from the last one reported, so
			// repeated calls are harmless.
			if (SelectedTab != _lastSelectedTab)
			{
				_lastSelectedTab = SelectedTab;
				OnSelectedTabChanged(new EventArgs());
			}
		}

		internal void InvalidateTabArea()
		{
			Invalidate(_tabsArea);
		}
		#endregion

		float IDockHost.ScaleFactor
		{
			get { return _scaleFactor; }
			set { _scaleFactor = value; }
		}

		/// <summary>
		/// Scales the control and updates its DPI dependent settings.
		/// </summary>
		/// <param name="factor">The scaling factor.</param>
		/// <param name="specified">The bounds of the control to use when defining its size and position.</param>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			// The DPI factor is recorded before base scaling, so any layout that scaling triggers
			// sees the new factor.
			DpiScaling.UpdateScaleFactor(this, factor);
			base.ScaleControl(factor, specified);
		}

		#region IStyledControl Members

		void IC1StyledControl.RecreateStyleDescriptor()
		{
			// The old descriptor is disposed before it is replaced. Invalidate(true) repaints
			// child pages too.
			if (_styleDescriptor != null)
				_styleDescriptor.Dispose();
			_styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);
			_styleDescriptor.Reset();
			Invalidate(true);
		}

		Font IC1StyledControl.Font
		{
			get
			{
				return Font;
			}
		}

		Color IC1StyledControl.ForeColor
		{
			get
			{
				return ForeColor;
			}
		}

		Color IC1StyledControl.BackColor
		{
			get
			{
				return BackColor;
			}
		}

		/// <summary>
		/// The highlight colors are the plain foreground and background colors; this control keeps
		/// no separate highlight colors.
		/// </summary>
		Color IC1StyledControl.ForeHiColor
		{
			get
			{
				return ForeColor;
			}
		}

		Color IC1StyledControl.BackHiColor
		{
			get
			{
				return BackColor;
			}
		}

		VisualStyleDescriptor IC1StyledControl.StyleDescriptor
		{
			get { return _styleDescriptor; }
		}

		void IC1StyledControl.StyleDescriptorChanged()
		{
			UpdateTabLayout();
			Invalidate();
		}

		Control IC1StyledControl.Control
		{
			get { return this; }
		}

		private void ResetThemeColors()
		{
			ResetBackColor();
			ResetForeColor();
			// Color.Empty marks the tab area color as unset.
			_tabAreaBackColor = Color.Empty;
			BackgroundImage = null;
		}
		#endregion

		#region ITabStyle Members

		void IDockTabSettings.OnStyleChanged()
		{
			ResetAllPages();
			UpdateTabLayout();
			Invalidate();
			CheckSelectedTabChanged();
		}

		#endregion
		#region IDockingTab Members
		bool IDockingTab.HasBackgroundImage
		{
			get
			{
				return BackgroundImage != null;
			}
		}

		bool IDockingTab.RightToLeft
		{
			get
			{
				return RightToLeft == RightToLeft.Yes;
			}
		}

		ITabScrollButtons IDockingTab.ScrollButtons
		{
			get
			{
				return this;
			}
		}

		internal IDockingTabStyle DockingStyle
		{
			get
			{
				return _style;
			}
		}

		internal ImageCache TabDrawer
		{
			get
			{
				// Each read returns a new ImageCache; callers never share one.
				return new ImageCache();
			}
		}

		private void ResetAllPages()
		{
			foreach (C1DockingTabPage page in TabPages)
			{
				page.RefreshLayout();
			}
		}

		IDockingTabStyle IDockingTab.Style
		{
			get
			{
				return DockingStyle;
			}
		}

		IDockingTabPage IDockingTab.HotPage
		{
			get
			{
				return _hotPage;
			}
		}

		bool IDockingTab.ElementPressed
		{
			get
			{
				return _elementPressed;
			}
		}

		bool ITabScrollButtons.PrevEnabled
		{
			get
			{
				return CanScrollLeft();
			}
		}

		bool ITabScrollButtons.NextEnabled
		{
			get
			{
				return CanScrollRight();
			}
		}
		#endregion

		#region Global Stuff

		/// <summary>
		/// A control inside any excluded control is left out of layout save and restore.
		/// </summary>
		internal static bool IsLayoutIncluded(Control c)
		{
			foreach (Control exclude in s_layoutExclude)
			{
				if (exclude.Contains(c))
					return false;
			}
			return true;
		}

		/// <summary>
		/// One static timer serves every instance. For the same owner and tab, a running timer is
		/// left alone so its delay is not extended. Any other target stops it, retargets it and
		/// starts a fresh delay.
		/// </summary>
		private static void ScheduleTimer(C1DockingTab owner, int index)
		{
			if (s_timerIndex == index && s_timerOwner == owner)
			{
				if (!s_timer.Enabled)
					s_timer.Start();
			}
			else
			{
				s_timer.Stop();
				s_timerOwner = owner;
				s_timerIndex = index;
				s_timer.Start();
			}
		}

		/// <summary>
		/// The target is cleared before acting, so a later schedule starts clean. The tab is
		/// selected only if the cursor is still over that same tab when the delay ends, and a
		/// disposing owner is skipped.
		/// </summary>
		private static void OnTimerTick(object sender, EventArgs e)
		{
			s_timer.Stop();
			C1DockingTab owner = s_timerOwner;
			int index = s_timerIndex;
			s_timerOwner = null;
			s_timerIndex = -1;
			if (owner != null && !owner.IsDisposing)
			{
				Point pos = owner.PointToClient(Cursor.Position);
				if (owner.HitTest(pos.X, pos.Y) == index)
					owner.SetSelectedIndexInternal(index, false, true, true, true);
			}
		}

		#endregion

		#region Layout

		/// <summary>
		/// Saves the layout of all C1DockingTab controls on the specific form.
		/// </summary>
		/// <param name="form">The form that holds the controls of which layout is to be saved</param>
		/// <param name="stream">Stream into which to save</param>
		/// <param name="pageProperties">Page properties to save</param>
		public static void SaveLayout(Form form, Stream stream, params string[] pageProperties)
		{
			// The DPI update and the snapshot share the DpiScaling lock, so the captured sizes
			// belong to one DPI. Writing the XML happens outside the lock.
			XmlSerializer serializer = XmlSerializer.FromTypes(new Type[] { typeof(AllDockingTabs) })[0];
			TextWriter tw = new StreamWriter(stream);
			AllDockingTabs all;
			lock (DpiScaling.syncRoot)
			{
				DpiScaling.UpdateDpi(form);
				all = new AllDockingTabs(form, pageProperties);
			}
			serializer.Serialize(tw, all);
		}

		/// <summary>
		/// Saves the layout of all C1DockingTab controls on the specific form.
		/// </summary>
		/// <param name="form">The form that holds the controls of which layout is to be saved</param>
		/// <param name="filename">Layout file name</param>
		/// <param name="pageProperties">Page properties to save</param>
		public static void SaveLayout(Form form, string filename, params string[] pageProperties)
		{
			// FileMode.Create overwrites an existing file; FileShare.Read lets others read it
			// while it is written.
			using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Read))
				SaveLayout(form, fs, pageProperties);
		}

		/// <summary>
		/// Restores the layout of all C1DockingTab controls on the specific form.
		/// </summary>
		/// <param name="form">The form that holds the controls of which layout is to be restored</param>
		/// <param name="stream">Stream from which to restore</param>
		public static void RestoreLayout(Form form, Stream stream)
		{
			// Order matters: flags are cleared, the XML is applied, and then any tab whose flag is
			// still false is treated as absent from the layout and is hidden or disposed.
			ClearTabFlags(form);
			XmlSerializer serializer = XmlSerializer.FromTypes(new Type[] { typeof(AllDockingTabs) })[0];
			AllDockingTabs all;
			lock (DpiScaling.syncRoot)
			{
				DpiScaling.UpdateDpi(form);
				all = (AllDockingTabs)serializer.Deserialize(stream);
			}
			all.Restore(form);
			DisposeUnusedTabs(form);
		}

		/// <summary>
		/// Restores the layout of all C1DockingTab controls on the specific form.
		/// </summary>
		/// <param name="form">The form that holds the controls of which layout is to be restored</param>
		/// <param name="filename">Layout file name</param>
		public static void RestoreLayout(Form form, string filename)
		{
			using (FileStream fs = new FileStream(filename, FileMode.Open))
				RestoreLayout(form, fs);
		}

		/// <summary>
		/// Recursion stops at C1DockingTab and MdiClient. A floating form with exactly one control
		/// is expected to hold a C1DockingTab; otherwise the cast throws.
		/// </summary>
		private static void ClearTabFlags(Control c)
		{
			foreach (Control ctl in c.Controls)
			{
				if (ctl is C1DockingTab)
					((C1DockingTab)ctl).RestoredFromXml = false;
				else if (!(ctl is MdiClient) && ctl.Controls.Count > 0)
					ClearTabFlags(ctl);
			}

			if (c is Form)
			{
				foreach (Form fw in ((Form)c).OwnedForms)
				{
					if (fw is FloatingDockForm && ((Control)fw).Controls.Count == 1)
					{
						((C1DockingTab)((Control)fw).Controls[0]).RestoredFromXml = false;
					}
				}
			}
		}

		private static void DisposeUnusedTabs(Control c)
		{
			// Iterates backwards because disposing a tab removes it from Controls while the loop
			// runs.
			for (int i = c.Controls.Count - 1; i >= 0; i--)
			{
				Control ctl = c.Controls[i];
				C1DockingTab child = ctl as C1DockingTab;
				// Only tabs parented by a C1CommandDock take part. An unrestored tab with
				// DummyFlag is disposed and other unrestored tabs are hidden; closable pages are
				// closed in every non-disposed case.
				if (child != null && child.Parent is C1CommandDock)
				{
					if (!child.RestoredFromXml && IsLayoutIncluded(child))
					{
						if (child.DummyFlag)
						{
							child.Dispose();
						}
						else
						{
							child.Visible = false;
							child.CloseClosablePages();
						}
					}
					else
					{
						child.CloseClosablePages();
					}
				}
				else if (!(ctl is MdiClient) && ctl.Controls.Count > 0)
				{
					if (IsLayoutIncluded(ctl))
						DisposeUnusedTabs(ctl);
				}
			}

			if (c is Form)
			{
				// Floating forms are also scanned backwards. An empty one is disposed, and one
				// whose first control is not a C1DockingTab throws.
				for (int i = ((Form)c).OwnedForms.Length - 1; i >= 0; i--)
				{
					Form fw = ((Form)c).OwnedForms[i];
					if (fw is FloatingDockForm)
					{
						if (((Control)fw).Controls.Count == 0)
						{
							fw.Dispose();
						}
						else
						{
							C1DockingTab child = ((Control)fw).Controls[0] as C1DockingTab;
							if (child == null)
								throw new InvalidOperationException();
							// Form and tab are disposed together only for an unrestored dummy tab
							// that is included in the layout.
							if (!child.RestoredFromXml && child.DummyFlag && IsLayoutIncluded(child))
							{
								child.Dispose();
								fw.Dispose();
							}
						}
					}
				}
			}
		}

		internal static bool ProcessMnemonicInActiveForm(char key)
		{
			// A floating form routes the mnemonic to its owner form. The first tab, in search
			// order, with a matching page gets focus and ends the search.
			Form form = Form.ActiveForm;
			if (form is FloatingDockForm || form is FloatingCaptionForm)
				form = form.Owner;
			if (form != null)
			{
				C1Stack stack = C1CommandDock.GetControlsRecursive(form, typeof(C1DockingTab), null);
				if (stack.Count > 0)
				{
					foreach (C1DockingTab dock in stack)
					{
						// try to find tab containing item starting with pressed char
						if (dock.SelectPageByMnemonic(key))
						{
							dock.Focus();
							dock.SelectedTab.Focus();
							return true;
						}
					}
				}
			}
			return false;
		}

		#endregion

		#region Floating
		/// <summary>
		/// Creates a floating window from a specific tabpage of this control or create new tabcontrol if there is only one tabpage in the tabcontrol.
		/// </summary>
		/// <param name="tabPage">C1DockingTabPage object</param>
		public void Float(C1DockingTabPage tabPage)
		{
			// default floating point is left-top boundary + 10px inset
			Point startPoint = tabPage.PointToScreen(new Point(10, 10));
			Float(tabPage, startPoint);
		}
		/// <summary>
		/// Creates a floating window from a specific tabpage of this control or create new tabcontrol if there is only one tabpage in the tabcontrol.
		/// </summary>
		/// <param name="tabPage">C1DockingTabPage object</param>
		/// <param name="position">Point object - the position of the floating window is to be created</param>
		public void Float(C1DockingTabPage tabPage, Point position)
		{
			// The page must sit in an IAutoHideHost that has a host dock, or nothing happens. A
			// parent that is not an IAutoHideHost throws on the cast.
			if (tabPage == null)
				return;
			if (tabPage.Parent == null || ((IAutoHideHost)tabPage.Parent).HostDock == null)
				return;
			C1CommandDock dock = ((IAutoHideHost)tabPage.Parent).HostDock;

			// There are three cases. With several tabs, the page is removed and floated inside a
			// proxy from CreateProxy. A single tab that is not floating floats the whole control.
			// An already floating control just moves its form. A false from NotifyFloating cancels
			// the first two.
			if (TabCount > 1 && TabPages.Contains(tabPage))
			{
				FloatingEventArgs e = new FloatingEventArgs(null, tabPage);
				if (DockingManagerList.GetManagersForControl(this).NotifyFloating(e))
				{
					TabPages.Remove(tabPage);
					FloatingDockForm frm = new FloatingDockForm(this.CreateProxy(tabPage), position,
						dock, false, Size.Empty, this);
					frm.SetFloatingFormValues(e);
					frm.ShowNoActivate();
					DockingManagerList.GetManagersForControl(dock).NotifyFloatingWindowCreated(new FloatingWindowCreatedEventArgs(frm));
					return;
				}
			}
			else if (!Floating && TabCount == 1 && TabPages.Contains(tabPage))
			{
				FloatingEventArgs e = new FloatingEventArgs(this, tabPage);
				if (DockingManagerList.GetManagersForControl(this).NotifyFloating(e))
				{
					FloatingDockForm frm = new FloatingDockForm(this, position, dock, false, Size.Empty, null);
					frm.SetFloatingFormValues(e);
					frm.ShowNoActivate();
					DockingManagerList.GetManagersForControl(dock).NotifyFloatingWindowCreated(new FloatingWindowCreatedEventArgs(frm));
					return;
				}
			}
			else if (Floating && Parent is FloatingDockForm)
			{
				FloatingDockForm frm = (FloatingDockForm)Parent;
				frm.Location = position;
				if (!frm.Visible)
					frm.ShowNoActivate();
			}
		}
		/// <summary>
		/// Creates a floating window from a specific tabpage of this control at the specified screen coordinates.
		/// </summary>
		/// <param name="tabPage">C1DockingTabPage object</param>
		/// <param name="x">The horizontal screen coordinate of the floating window.</param>
		/// <param name="y">The vertical screen coordinate of the floating window.</param>
		public void Float(C1DockingTabPage tabPage, int x, int y)
		{
			Float(tabPage, new Point(x, y));
		}

		#endregion

		#region Logic... 

		internal int LastVisibleIndex
		{
			get
			{
				return _lastVisible;
			}
		}

		/// <summary>
		/// Gets indexes of row and column of the item of the tab strip on a specific
		/// index location.
		/// </summary>
		/// <param name="tabIdx">The index location of the item of the tab strip.</param>
		/// <param name="row">The index of the row of the item in the specific location.</param>
		/// <param name="col">The index of the column of the item in the specific location.</param>
		public void GetTabRowCol(int tabIdx, out int row, out int col)
		{
			// Without locked rows every tab counts as row 0, with the column equal to the index.
			// Example: locked rows 0–2 and 3–5 with tabIdx 4 give row 1, col 1. No rows or an
			// out-of-range index give -1, -1.
			row = col = -1;

			if (_rows.Count == 0 ||
				tabIdx < 0 || tabIdx >= _pages.Count)
				return;

			if (!_locked)
			{
				row = 0;
				col = tabIdx;
				return;
			}

			for (int i = 0; i < _rows.Count; i++)
			{
				TabRow row1 = _rows[i];

				if (tabIdx >= row1.FirstTab && tabIdx <= row1.LastTab)
				{
					row = i;
					col = tabIdx - row1.FirstTab;
					return;
				}
			}
		}

		/// <summary>
		/// Exchanges the tabs of row prevRow with those of the last row, or of row 1 for Right or
		/// Bottom alignment. Row numbers are 1-based here, hence the -1 indexing. Only the cross
		/// coordinate moves: X for vertical tabs, Y otherwise.
		/// </summary>
		private void SwapRowPositions(int prevRow)
		{
			if (_pages.Count == 0)
				return;

			int row = _rowCount;
			if (_alignment == TabAlignment.Right || _alignment == TabAlignment.Bottom)
				row = 1;

			if (prevRow == row)
				return;

			TabRow rw = _rows[prevRow - 1];
			if (rw == null)
				throw new InvalidOperationException();
			int tab1 = rw.FirstTab;
			int tab2 = rw.LastTab;

			Rectangle pos;
			// Both rows' positions are read before either loop writes, so the swap never uses an
			// overwritten value. Example: row 2 at Y=20 and row 3 at Y=40 end up at Y=40 and Y=20.
			int fp1 = _vert ? _pages[tab1].TabRect.X : _pages[tab1].TabRect.Y;
			
			TabRow rw2 = _rows[row - 1];
			if (rw2 == null)
				throw new InvalidOperationException();
			int tab3 = rw2.FirstTab;
			int tab4 = rw2.LastTab;

			int fp2 = _vert ? _pages[tab3].TabRect.X : _pages[tab3].TabRect.Y;

			for (int i = tab1; i <= tab2; i++)
			{
				pos = _pages[i].TabRect;
				if (_vert)
					pos.X = fp2;
				else
					pos.Y = fp2;
				_pages[i].TabRect = pos;
				_pages[i].Row = row;
			}

			for (int i = tab3; i <= tab4; i++)
			{
				pos = _pages[i].TabRect;
				if (_vert)
					pos.X = fp1;
				else
					pos.Y = fp1;
				_pages[i].TabRect = pos;
				_pages[i].Row = prevRow;
			}
		}

		#endregion

		#region Tab Tooltips

		/// <summary>
		/// Occurs when the <see cref="ShowToolTips"/> property is changed.
		/// </summary>
		[C1Description("C1DockingTab.ShowToolTipsChanged", "Occurs when the ShowToolTips property is changed.")]
		public event EventHandler ShowToolTipsChanged;
		/// <summary>
		/// Raises the <see cref="ShowToolTipsChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.
		/// </param>
		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if (ShowToolTipsChanged != null)
				ShowToolTipsChanged(this, e);
		}

		private void UpdateHotState(int x, int y)
		{
			// Each area repaints and shows its tooltip only when its hot state changes, not on
			// every mouse move.
			if (!_closeRect.IsEmpty)
			{
				bool hotClose = _closeRect.Contains(x, y);
				if (hotClose != _hotClose)
				{
					_hotClose = hotClose;
					Invalidate(_closeRect); // to update the image
					if (_hotClose)
					{
						string tip = GetUIString(UIStringsEnum.DockingTabCloseTooltip);
						TooltipWindow.ShowTooltip(this, _closeRect, tip);
					}
				}
			}
			if (!_listRect.IsEmpty)
			{
				bool hotList = _listRect.Contains(x, y);
				if (hotList != _hotList)
				{
					_hotList = hotList;
					Invalidate(_listRect); // to update the image
					if (_hotList)
					{
						string tip = GetUIString(UIStringsEnum.DockingTabListTooltip);
						TooltipWindow.ShowTooltip(this, _listRect, tip);
					}
				}
			}
			if (_scrollActive)
			{
				bool hotLeft = _leftArrowRect.Contains(x, y);
				// An arrow counts as hot only if scrolling that way is possible. In a
				// right-to-left layout, the left arrow scrolls right and the right arrow scrolls
				// left.
				if (hotLeft)
					hotLeft = IsRightToLeftLayout ? CanScrollRight() : CanScrollLeft();

				if (hotLeft != _hotLeftArrow)
				{
					_hotLeftArrow = hotLeft;
					Invalidate(_leftArrowRect); // to update the image
					if (_hotLeftArrow)
					{
						string tip = GetUIString(UIStringsEnum.DockingTabScrollPrevTooltip);
						TooltipWindow.ShowTooltip(this, _leftArrowRect, tip);
					}
				}

				bool hotRight = _rightArrowRect.Contains(x, y);
				if (hotRight)
					hotRight = IsRightToLeftLayout ? CanScrollLeft() : CanScrollRight();

				if (hotRight != _hotRightArrow)
				{
					_hotRightArrow = hotRight;
					Invalidate(_rightArrowRect); // to update the image
					if (_hotRightArrow)
					{
						string tip = GetUIString(UIStringsEnum.DockingTabScrollNextTooltip);
						TooltipWindow.ShowTooltip(this, _rightArrowRect, tip);
					}
				}
			}
			// The tooltip hides only when no element is hot.
			if (!_hotClose && !_hotRightArrow && !_hotLeftArrow && !_hotList)
				TooltipWindow.HideTooltip(this);
		}

		private void ClearHotState()
		{
			_hotLeftArrow =
			_hotRightArrow =
			_hotClose =
			_hotList = false;
			if (!_closeRect.IsEmpty)
				Invalidate(_closeRect);
			if (!_listRect.IsEmpty)
				Invalidate(_listRect);
			if (_scrollActive)
			{
				Invalidate(_leftArrowRect);
				Invalidate(_rightArrowRect);
			}
			TooltipWindow.HideTooltip(this);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the tool tip is shown when the mouse
		/// passes over the tab.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DockingTab.ShowToolTips", "Gets or sets a value indicating whether the tool tip is shown when the mouse passes over the tab.")]
		[DefaultValue(false)]
		public bool ShowToolTips
		{
			get { return _showToolTips; }
			set
			{
				if (value != _showToolTips)
				{
					_showToolTips = value;
					OnShowToolTipsChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region ISupportSuperTooltip implemetantion
		/// <summary>
		/// Gets or sets an external instance of C1SuperTooltipBase class used to display tooltips.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("SuperTooltip", "The external instance of C1SuperTooltip class used to display tooltips.")]
		[DefaultValue(null)]
		public C1SuperTooltipBase SuperTooltip
		{
			get { return _superTooltip; }
			set 
			{
				if (_superTooltip != value)
				{
					// A visible tooltip from the old provider is hidden before the switch, so it
					// is not left on screen.
					if (_superTooltip != null && _superTooltip.Active)
						_superTooltip.Hide();
					_superTooltip = value;
				}
			}
		}

		#endregion

		#region IC1ThemeControl implementation

		internal bool UseThemes
		{
			get { return _useThemes; }
		}

		bool IThemeHost.IsThemed
		{
			get { return _useThemes; }
		}

		ThemeSettings IThemeHost.ThemeValues
		{
			get { return _themeProxy; }
		}

		/// <summary>
		/// Called when the control theme is changed.
		/// </summary>
		/// <param name="theme">The name of new theme to be applied on the control.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// A null theme restores the focus cue setting saved when a theme was applied, and a
			// fresh DockingTabStyle drops the themed style values.
			if (theme == null)
			{
				ClearThemeState();
				_themeRenderer = new TabPageRenderer(this);
				TabsShowFocusCues = _savedShowFocusCues;
				ResetBackColor();
				_style = new DockingTabStyle(this);
				TabShape = TabShape.Rectangle;
			}
			else
			{
				// store theme proxy
				_themeProxy = new ThemeSettings(theme);
				// apply style
				_style.LoadStyle(_themeProxy);
				_useThemes = true;
				_themeRenderer = new TabPageRenderer(this);
				// optionally apply font theme
				ApplyThemedFont();
				// specific values
				if (_style.BackColor != Color.Transparent)
					BackColor = _style.BackColor;
				TabShape = TabShape.Rectangle;
				// Any nonzero Corners.Tab switches the tabs to rounded.
				if (_style.Corners.Tab != 0)
					TabShape = TabShape.Rounded;
				if (TabSizeMode == TabSizeModeEnum.Default)
					TabSizeMode = DockingStyle.SizeMode;
				ItemSize = DockingStyle.Size;
				if (DockingStyle.BorderColor[CaptionState.Active] != Color.Empty)
					BorderStyle = BorderStyle.FixedSingle;
				// An explicitly set spacing and a non-default TabSizeMode win over the theme.
				if (!ShouldSerializeTabsSpacing())
					TabsSpacing = DockingStyle.TabArea.TabsSpacing;
				// The current focus cue setting is saved before the theme overrides it, so a later
				// null theme can restore it.
				_savedShowFocusCues = TabsShowFocusCues;
				TabsShowFocusCues = _themeProxy.GetBool("C1Command\\C1DockingTab\\Tabs\\ShowFocusCues", false);
				HotTrack = true;
			}
			((IC1StyledControl)this).RecreateStyleDescriptor();
			this.Invalidate();
		}

		internal void CopyThemeFrom(C1DockingTab original)
		{
			// Does nothing when the source is unthemed.
			if (original.UseThemes)
			{
				_themeProxy = original._themeProxy;
				_useThemes = original._useThemes;
				_themeRenderer = new TabPageRenderer(this);
				_style.LoadStyle(_themeProxy);
				// optionally apply font theme
				ApplyThemedFont();
				// specific values
				Color c = _themeProxy.GetColor("C1Command\\C1DockingTab\\BackColor", BackColor);
				if (c != Color.Transparent)
					BackColor = c;
				TabAreaSpacing = _themeProxy.GetInt("C1Command\\C1DockingTab\\Tabs\\TabArea\\Spacing", TabAreaSpacing);
				TabsSpacing = _themeProxy.GetInt("C1Command\\C1DockingTab\\Tabs\\Spacing", TabsSpacing);
				TabAreaBorder = _themeProxy.GetBool("C1Command\\C1DockingTab\\Tabs\\TabArea\\Border", false);
				HotTrack = original.HotTrack;
				((IC1StyledControl)this).RecreateStyleDescriptor();
				this.Invalidate();
			}
		}

		private void ClearThemeState()
		{
			// Only a font equal to the themed one is reset, so a font set by the user survives
			// leaving the theme.
			if (Font.Equals(_themedFont))
			{
				ResetFont();
				_themedFont = null;
			}
			_themeProxy = null;
			_themeRenderer = null;
			_useThemes = false;
		}

		private void ApplyThemedFont()
		{
			// The previous themed font is kept so that a font still equal to it counts as not
			// user-set. A theme without a font resets the font to its default.
			Font prevThemedFont = _themedFont;
			_themedFont = _themeProxy.GetFont(_fontPath, null);
			
			// Apply specified font from theme if control uses default font setting (by designer or in internal code)
			if (Font.Equals(prevThemedFont) || !ShouldSerializeThemedFont())
			{
				if (_themedFont == null)
					ResetFont();
				else
					Font = _themedFont;
			}
		}

		private bool ShouldSerializeThemedFont()
		{
			// The ShouldSerializeFont lookup is cached after the first call. If no such method
			// exists, the font is treated as set, and the theme leaves it alone.
			if (_shouldSerializeFont == null)
				_shouldSerializeFont = GetType().GetMethod("ShouldSerializeFont", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
			if (_shouldSerializeFont == null)
				return true;
			return (bool)_shouldSerializeFont.Invoke(this, null);
		}
		#endregion

		/// <summary>
		/// Helper class used to copy extender provider tooltips between controls.
		/// </summary>
		private class ToolTipCopier
		{
			/// <summary>
			/// Copies extender tooltips by reflection. The target of the source's HandleCreated or
			/// MouseEnter handler is probed for public SetToolTip(Control, string) and
			/// GetToolTip(Control); a component with both gets the source's text set on the target.
			/// </summary>
			private static MethodInfo FindToolTipMethod(Component c, string name, Type[] paramTypes)
			{
				return c.GetType().GetMethod(name,
					BindingFlags.Public | BindingFlags.Instance,
					null, paramTypes, null);
			}

			private static string GetToolTipText(Component c, MethodInfo mi, Control ctrl)
			{
				return (string)mi.Invoke(c, new object[] { ctrl });
			}

			private static void SetToolTipText(Component c, MethodInfo mi, Control ctrl, string toolTip)
			{
				mi.Invoke(c, new object[] { ctrl, toolTip });
			}

			internal static void CopyToolTip(Control source, Control target)
			{
				foreach (EventDescriptor ed in TypeDescriptor.GetEvents(source))
				{
					if (ed.DisplayName == "HandleCreated" || ed.DisplayName == "MouseEnter")
					{
						EventHandlerEntry d = EventHandlerEntry.Create(source, ed);
						if (d != null)
						{
							// For a multicast handler, Target is the last subscriber's target, so
							// other subscribers are not probed. A static handler has no target and
							// is skipped.
							Component c1 = (Component)d.Handler.Target;
							if (c1 != null)
							{
								// discover the tooltip extender at run-time
								MethodInfo miSet = FindToolTipMethod(c1, "SetToolTip",
									new Type[] { typeof(Control), typeof(string) });
								MethodInfo miGet = FindToolTipMethod(c1, "GetToolTip",
									new Type[] { typeof(Control) });

								if (miSet != null && miGet != null)
								{
									string toolTip = GetToolTipText(c1, miGet, source);

									// set the extender provider tool tip for the control
									SetToolTipText(c1, miSet, target, toolTip);
								}
							}
						}
					}
				}
			}

			private class EventHandlerEntry
			{
				// the delegate object 
				private Delegate handler;
				// the event descriptor object 
				private EventDescriptor eventDescriptor;

				/// <summary>
				/// Constructor
				/// </summary>
				/// <param name="eventDescNew"></param>
				/// <param name="eventDelegateNew"></param>
				internal EventHandlerEntry(EventDescriptor eventDescNew, Delegate eventDelegateNew)
				{
					eventDescriptor = eventDescNew;
					handler = eventDelegateNew;
				}

				/// <summary>
				/// The delegate object (getter/setter)
				/// </summary>
				public Delegate Handler
				{
					set { handler = value; }
					get { return handler; }
				}

				private static BindingFlags AllBindingFlags
				{
					get
					{
						return BindingFlags.IgnoreCase |
							BindingFlags.Instance |
							BindingFlags.Static |
							BindingFlags.Public |
							BindingFlags.NonPublic;
					}
				}

				private static MethodInfo FindEventsGetter(Type type)
				{
					// Walks up the base types until a get_Events getter is found, such as
					// Component's protected Events list.
					MethodInfo mi = type.GetMethod("get_Events", AllBindingFlags);
					if (mi == null & type.BaseType != null)
						mi = FindEventsGetter(type.BaseType);
					return mi;
				}

				private static EventHandlerList GetEventHandlerList(object instance)
				{
					MethodInfo mi = FindEventsGetter(instance.GetType());
					if (mi == null)
						return null;
					return (EventHandlerList)mi.Invoke(instance, new object[] { });
				}

				private static FieldInfo FindEventField(Type type, string eventName)
				{
					// Looks for a key field named "Event" plus the event name, for example
					// "EventMouseEnter", searching base types too.
					FieldInfo ei = type.GetField("Event" + eventName, AllBindingFlags);
					if (ei == null & type.BaseType != null)
						ei = FindEventField(type.BaseType, eventName);
					return ei;
				}

				private static object GetEventFieldValue(object instance, string eventName)
				{
					FieldInfo ei = FindEventField(instance.GetType(), eventName);
					if (ei == null)
						return null;
					return ei.GetValue(instance);
				}

				/// <summary>
				/// Returns null when the handler list, the key field or a subscribed handler is
				/// missing.
				/// </summary>
				public static EventHandlerEntry Create(object instance, EventDescriptor eventDesc)
				{
					EventHandlerList ehl = GetEventHandlerList(instance);
					if (ehl == null)
						return null;
					object eventKey = GetEventFieldValue(instance, eventDesc.Name);
					if (eventKey == null)
						return null;
					Delegate temp = ehl[eventKey];
					if (temp == null)
						return null;
					return new EventHandlerEntry(eventDesc, temp);
				}
			}
		}
	}
}
