/*
 * Hosts one docking tab page (Controls[0]) and shows or hides it over the command dock with
 * AnimateWindow, choosing the slide direction from the dock's DockStyle. A 500 ms timer runs while
 * the panel is shown or after focus leaves it, and polls the mouse. When the pointer is outside
 * both the panel and the owner's active slide button, it calls RequestHide, which asks the owning
 * tab to clear its selection. Hit testing records which edge lies under the splitter strip, so
 * that a mouse press hands resizing to the shared splitter state. Suspend and Resume nest a lock
 * count that stops ResetSize from collapsing the panel, and visible labels are hidden for each
 * animation and then restored.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.Command;

// Container window that slides in and out to show the content of an auto-hidden C1DockingTab.
internal partial class AutoHidePanel : Panel, IAutoHideHost
{
	bool IAutoHideHost.IsAutoHideEnabled
	{
		get { return true; }
	}

	C1CommandDock IAutoHideHost.HostDock
	{
		get { return this.CommandDock; }
	}

	/// <summary>
	/// Nesting depth of Suspend calls; ResetSize does nothing while it is above zero.
	/// </summary>
	private int lockCount;
	private C1DockingTab dockingTab;
	private Timer timer;
	private bool isShowing;
	/// <summary>
	/// Maps each label that HideLabels hid to its previous Visible value, which is always true
	/// given the check in HideLabels, so RestoreLabels can undo it.
	/// </summary>
	private Hashtable hiddenLabels = new Hashtable();
	/// <summary>
	/// Edge under the pointer at the last WM_NCHITTEST, or None; OnMouseDown and OnMouseMove read
	/// it.
	/// </summary>
	private AnchorStyles resizeEdge;
	private Control previousParent;

	public AutoHidePanel(C1DockingTab ownerTab)
	{
		this.SetStyle(ControlStyles.Selectable, false);
		this.TabStop = false;
		this.dockingTab = ownerTab;

		// Starts collapsed; ResetSize returns the panel to this size.
		this.Size = new Size(0, 0);

		this.timer = new Timer();
		this.timer.Interval = 500;
		this.timer.Tick += new EventHandler(this.OnTimerTick);

		// When the owning tab is hidden, the panel is hidden too, forced so that page validation
		// is skipped.
		this.dockingTab.VisibleChanged += new EventHandler(OnDockingTabVisibleChanged);
	}

	private void OnDockingTabVisibleChanged(object sender, EventArgs e)
	{
		if (!this.dockingTab.Visible)
			this.RequestHide(true);
	}

	public C1CommandDock CommandDock
	{
		get { return this.dockingTab.Parent as C1CommandDock; }
	}

	internal C1DockingTabPage GetTabPage()
	{
		return (this.Controls.Count == 0) ? null : this.Controls[0] as C1DockingTabPage;
	}

	/// <summary>
	/// A single SetWindowPos call with SWP_HIDEWINDOW positions and sizes the window but leaves it
	/// hidden. IsShowing reports true only while that call runs.
	/// </summary>
	public void ShowAt(Point displayPoint, Size displaySize)
	{
		this.Visible = true;
		this.isShowing = true;
		Win32.SetWindowPos(Handle, IntPtr.Zero, displayPoint.X, displayPoint.Y, displaySize.Width, displaySize.Height,
			Win32.SWP_HIDEWINDOW);
		this.isShowing = false;
	}

	/// <summary>
	/// Insets the content by 2 pixels and, on the side away from the dock, also by the splitter
	/// width. For example, docked Left with a base of 200x300 and splitter 4: width 200-2-6=192,
	/// height 300-2-2=296, origin (2,2). That leaves 6 pixels on the right for the splitter strip.
	/// </summary>
	public override Rectangle DisplayRectangle
	{
		get
		{
			Rectangle rc = base.DisplayRectangle;
			int splitterWidth = this.dockingTab.SplitterWidth;
			int clientOffset = 2;

			rc.Width -= (clientOffset);
			rc.Height -= (clientOffset);

			switch (this.CommandDock.Dock)
			{
				case DockStyle.Left:
					rc.Y += clientOffset;
					rc.Width -= (splitterWidth + clientOffset);
					rc.X += clientOffset;
					rc.Height -= (clientOffset);
					break;
				case DockStyle.Right:
					rc.Y += clientOffset;
					rc.X += (splitterWidth + clientOffset);
					rc.Width -= (splitterWidth + clientOffset);
					rc.Height -= (clientOffset);
					break;
				case DockStyle.Top:
				// Fill is laid out like Top, with the splitter strip along the bottom.
				case DockStyle.Fill:
					rc.X += clientOffset;
					rc.Y += clientOffset;
					rc.Width -= (clientOffset);
					rc.Height -= (splitterWidth + clientOffset);
					break;
				case DockStyle.Bottom:
					rc.Y += (splitterWidth + clientOffset);
					rc.X += clientOffset;
					rc.Width -= (clientOffset);
					rc.Height -= (splitterWidth + clientOffset);
					break;
			}

			return rc;
		}
	}

	public bool IsShowing
	{
		get { return this.isShowing; }
	}

	/// <summary>
	/// The flags slide the window out from the docked edge, so a Right dock animates right to left
	/// with AW_HOR_NEGATIVE. AnimateWindow blocks for 200 ms, and then the timer starts polling for
	/// auto-hide.
	/// </summary>
	public void SlideIn()
	{
		uint dwFlags = Win32.AW_SLIDE | Win32.AW_ACTIVATE;

		switch (this.CommandDock.Dock)
		{
			case DockStyle.Right:
				dwFlags |= Win32.AW_HOR_NEGATIVE;
				break;
			case DockStyle.Top:
			case DockStyle.Fill:
				dwFlags |= Win32.AW_VER_POSITIVE;
				break;
			case DockStyle.Left:
				dwFlags |= Win32.AW_HOR_POSITIVE;
				break;
			case DockStyle.Bottom:
				dwFlags |= Win32.AW_VER_NEGATIVE;
				break;
		}

		// The map is rebuilt for each animation, so RestoreLabels only touches labels hidden this
		// time.
		this.hiddenLabels.Clear();
		this.HideLabels(this);
		Win32.AnimateWindow(this.Handle, 200, dwFlags);
		this.RestoreLabels(); // restore visibility
		isShowing = true;
		this.Visible = true;
		this.Invalidate(true);
		this.timer.Start();
	}

	/// <summary>
	/// Returns without doing anything when the panel is disposing or detached, because CommandDock
	/// is read from the owner's parent. Each direction is the reverse of SlideIn's.
	/// </summary>
	public void SlideOut()
	{
		if (Disposing || Parent == null || CommandDock == null)
			return;

		timer.Stop();
		uint dwFlags = Win32.AW_SLIDE | Win32.AW_HIDE;

		switch (CommandDock.Dock)
		{
			case DockStyle.Right:
				dwFlags |= Win32.AW_HOR_POSITIVE;
				break;
			case DockStyle.Top:
			case DockStyle.Fill:
				dwFlags |= Win32.AW_VER_NEGATIVE;
				break;
			case DockStyle.Left:
				dwFlags |= Win32.AW_HOR_NEGATIVE;
				break;
			case DockStyle.Bottom:
				dwFlags |= Win32.AW_VER_POSITIVE;
				break;
		}

		this.hiddenLabels.Clear();
		this.HideLabels(this);
		// With the Aero theme active, the hide animation lasts 100 ms and the parent is repainted
		// right after it.
		if (ThemeRenderer.IsThemed && ThemeRenderer.IsAeroThemeActive())
		{
			Win32.AnimateWindow(Handle, 100, dwFlags);
			this.Parent.Refresh();
		}
		else
			Win32.AnimateWindow(this.Handle, 200, dwFlags);
		this.RestoreLabels(); // restore visibility
		isShowing = false;
		this.Visible = false;
	}

	/// <summary>
	/// Both methods skip the animation; only ShowImmediately starts the auto-hide timer.
	/// </summary>
	public void ShowImmediately()
	{
		this.Visible = true;
		isShowing = true;
		this.timer.Start();
	}

	public void HideImmediately()
	{
		this.Visible = false;
		isShowing = false;
	}

	public void ResetSize()
	{
		if (this.lockCount == 0)
			this.Size = Size.Empty;
	}

	public void Suspend()
	{
		this.lockCount++;
	}

	/// <summary>
	/// A Resume that brings the count to zero applies ResetSize. An unbalanced Resume clamps the
	/// count at zero instead of letting it go negative.
	/// </summary>
	public void Resume()
	{
		if (--this.lockCount == 0)
			this.ResetSize();
		else if (this.lockCount < 0)
			this.lockCount = 0;
	}

	protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
	{
		// Ctrl+Tab and Ctrl+Shift+Tab cycle the owner's pages forward and backward, and the
		// keystroke is consumed here.
		bool fwd = (keyData == (Keys.Control | Keys.Tab));
		bool bwd = (keyData == (Keys.Control | Keys.Shift | Keys.Tab));

		if (fwd || bwd)
		{
			this.dockingTab.SelectNextTab(fwd);
			return true;
		}

		return base.ProcessCmdKey(ref msg, keyData);
	}

	/// <summary>
	/// Polling stops while the panel holds focus; OnLeave and OnMouseLeave restart it.
	/// </summary>
	private void OnTimerTick(object sender, EventArgs e)
	{
		if (this.Disposing || this.ContainsFocus || this.IsDisposed)
		{
			this.timer.Stop();
			return;
		}

		// avoid flickering during dragging;
		if (C1DockingTab.GlobalSuppressFlag &&
			Control.MouseButtons == MouseButtons.Left)
			return;

		Point mp = System.Windows.Forms.Control.MousePosition;

		// While RibbonRecursion reports true, the panel stays open for this tick.
		if (this.RibbonRecursion())
			return;

		//hide the popup when mouse is outside
		if (!this.ClientRectangle.Contains(this.PointToClient(mp))
			&& !this.dockingTab.ActiveSlideButtonBounds.Contains(this.dockingTab.PointToClient(mp)))
			this.RequestHide(false);
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);

		Rectangle rc = this.ClientRectangle;
		if (rc.IsEmpty)
			return;

		this.dockingTab.ThemeRenderer.DrawBackground(this.dockingTab, e.Graphics, rc, this.CommandDock.Dock);
	}

	protected override void WndProc(ref Message m)
	{
		if (this.dockingTab == null || this.dockingTab.Parent == null)
		{
			base.WndProc(ref m);
			return;
		}

		// After default processing, the screen point in LParam (low word X, high word Y) is
		// converted to client coordinates. An edge is marked when the point falls in a
		// splitter-wide strip on the side away from the dock. For example, with a Left dock, width
		// 200 and splitter 4, X from 196 to 200 marks Right. The hit-test result returned by base
		// is not changed.
		if (m.Msg == 0x84) // WM_NCHITTEST
		{
			base.WndProc(ref m);

			Point mp = this.PointToClient(new Point((int)m.LParam & 0xFFFF, (int)(uint)m.LParam >> 16));
			Rectangle rc = this.ClientRectangle;
			int ht = this.dockingTab.SplitterWidth;

			this.resizeEdge = AnchorStyles.None;

			switch (this.CommandDock.Dock)
			{
				case DockStyle.Left:
					if (mp.X >= (rc.Right - ht) && mp.X <= rc.Right)
						this.resizeEdge = AnchorStyles.Right;
					break;
				case DockStyle.Top:
				case DockStyle.Fill:
					if (mp.Y >= (rc.Bottom - ht) && mp.Y <= rc.Bottom)
						this.resizeEdge = AnchorStyles.Bottom;
					break;
				case DockStyle.Right:
					if (mp.X >= rc.Left && mp.X <= rc.Left + ht)
						this.resizeEdge = AnchorStyles.Left;
					break;
				case DockStyle.Bottom:
					if (mp.Y >= rc.Top && mp.Y <= rc.Top + ht)
						this.resizeEdge = AnchorStyles.Top;
					break;
			}
		}
		else
			base.WndProc(ref m);
	}

	/// <summary>
	/// Lays the content page out again after each size change and repaints it.
	/// </summary>
	protected override void OnResize(EventArgs e)
	{
		base.OnResize(e);

		if (this.Controls.Count > 0)
		{
			this.PerformLayout(); // size of content grew -> layout content page;
			// size of content grew -> invalidate client rect
			this.Controls[0].Invalidate();
		}
	}

	/// <summary>
	/// Handlers are detached before base.Dispose and the timer is stopped in every case. The timer
	/// is disposed and the owner is detached only when disposing is true.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (this.timer != null)
			this.timer.Tick -= new EventHandler(this.OnTimerTick);

		if (this.Parent != null)
			this.Parent.SizeChanged -= new EventHandler(this.ParentResized);

		base.Dispose(disposing);

		if (this.timer != null)
			this.timer.Stop();

		if (disposing)
		{
			if (this.timer != null)
			{
				this.timer.Dispose();
				this.timer = null;
			}

			if (this.dockingTab != null)
			{
				this.dockingTab.VisibleChanged -= new EventHandler(OnDockingTabVisibleChanged);
				this.dockingTab = null;
			}
		}
	}

	protected override void OnLeave(EventArgs e)
	{
		this.timer.Start();
		base.OnLeave(e);
	}

	/// <summary>
	/// Moves the single SizeChanged subscription from the old parent to the new one, so any resize
	/// of the current parent hides the panel through ParentResized.
	/// </summary>
	protected override void OnParentChanged(EventArgs e)
	{
		base.OnParentChanged(e);

		if (this.previousParent != null)
			this.previousParent.SizeChanged -= new EventHandler(ParentResized);

		if (this.Parent != null)
			this.Parent.SizeChanged += new EventHandler(ParentResized);

		this.previousParent = this.Parent;
	}

	/// <summary>
	/// b true forces the hide. b false first asks the owner to validate its selected page and gives
	/// up if that fails. The hide itself happens in the owner's ClearSelection, and only while the
	/// panel is showing.
	/// </summary>
	internal void RequestHide(bool b)
	{
		if (Disposing || dockingTab == null)
			return;

		if (!b && !this.dockingTab.ValidateSelectedPage())
			return;

		if (this.timer != null)
			this.timer.Stop();

		if (!this.Disposing && this.isShowing)
			this.dockingTab.ClearSelection(true, b);
	}

	private void ParentResized(object sender, EventArgs e)
	{
		this.RequestHide(true);
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);
		// A press on the edge found by the last hit test starts a splitter drag.
		if (this.resizeEdge != AnchorStyles.None)
			this.DoResize();
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);

		switch (this.resizeEdge)
		{
			case AnchorStyles.Left:
			case AnchorStyles.Right:
				Cursor.Current = Cursors.VSplit;
				break;
			case AnchorStyles.Top:
			case AnchorStyles.Bottom:
				Cursor.Current = Cursors.HSplit;
				break;
			default:
				Cursor.Current = this.Cursor;
				break;
		}
	}

	protected override void OnMouseLeave(EventArgs e)
	{
		if (this.ContainsFocus)
			this.timer.Start();

		Cursor.Current = Cursors.Default;
		base.OnMouseLeave(e);
	}

	/// <summary>
	/// Setting the global flag makes OnTimerTick skip hiding while the left button is held during
	/// the drag.
	/// </summary>
	private void DoResize()
	{
		C1DockingTab.GlobalSuppressFlag = true;
		C1DockingTab.CurrentSplitterState.Attach(this, this.dockingTab.SplitterWidth, this.resizeEdge, true);
	}

	/// <summary>
	/// Recurses depth first and skips any page whose TabVisible is false, along with its whole
	/// subtree. A visible label's own children are not visited.
	/// </summary>
	private void HideLabels(Control control)
	{
		if (control is C1DockingTabPage && !((C1DockingTabPage)control).TabVisible)
			return;
		for (int i = 0; i < control.Controls.Count; i++)
		{
			Control child = control.Controls[i];
			if (child is Label && child.Visible)
			{
				hiddenLabels.Add(child, child.Visible);
				child.Visible = false;
			}
			else if (child.Controls.Count > 0)
			{
				this.HideLabels(child);
			}
		}
	}

	private void RestoreLabels()
	{
		foreach (DictionaryEntry entry in hiddenLabels)
			((Control)entry.Key).Visible = (bool)entry.Value;
	}

	/// <summary>
	/// Looks if Contains Focus is performed by a Control that "might" be Ribbon Control.
	/// </summary>
	/// <returns>True if the focus within the nearest container is held by a control
	/// that may be the C1Ribbon control, or if a ribbon is present and nothing else has focus</returns>
	private bool RibbonRecursion()
	{
		//Find the container control wich shure has a list of C1Ribbon controls
		Control topcontainer = this;
		// Walks up to the nearest ancestor that implements IContainerControl. With no such
		// ancestor, the ribbon check reports false.
		do
		{
			topcontainer = topcontainer.Parent;
		}
		while (topcontainer != null && !(topcontainer is IContainerControl));
		if (topcontainer == null)
			return false;

		Control icc = topcontainer;
		bool hasribbon = false;
		bool hasfocus = false;

		// Iterates over a copied array rather than the live collection.
		Control[] ctrls = new Control[icc.Controls.Count];
		icc.Controls.CopyTo(ctrls, 0);

		// Only direct children of that container are examined, matched by a type name that
		// contains "C1Ribbon".
		foreach (Control c in ctrls)
		{
			//See if the control type has "Ribbon" in his name
			if (c.GetType().Name.Contains("C1Ribbon"))
			{
				if (c.ContainsFocus)
					return true;
				hasribbon = true;
			}
			else if (c.ContainsFocus)
				hasfocus = true;
		}

		//Block the popup if we have Ribbon Control (hasribbon) but nothing else has focus (!hasfocus)
		if (hasribbon && !hasfocus)
			return true;

		return false;
	}
}
