// Written for a gap of the first commit: BarAddIn, the base of MenuCommandAddIn (AddIn.cs), MainMenuAddIn (BarMenu.cs)
// and ToolBarLayoutAddIn. For one bar (IBarInternal) it tracks the current link, hit-tests the links as the
// subclasses lay them out, hot-tracks and invokes them with the mouse, navigates them with the keyboard,
// pops bars up and down through C1CommandStack, runs the hover timer and shows tooltips (TooltipWindow).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace C1.Win.Command
{
	/// <summary>
	/// Base class of the add-ins that lay out, paint and drive the command links of a bar.
	/// <para>The default implementations of the virtual members are those of a plain bar
	/// that shows its links in one row (or column).</para>
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class BarAddIn
	{
		#region InvokedBy

		/// <summary>
		/// Tells <see cref="InvokeCommandLink"/> what invoked the link.
		/// </summary>
		public enum InvokedBy
		{
			/// <summary>The keyboard (Enter, arrows, mnemonic) or accessibility.</summary>
			KeyDown,
			/// <summary>A mouse click.</summary>
			MouseDown,
			/// <summary>Code, or hovering over a submenu link.</summary>
			Programmatically,
			/// <summary>A mouse press on the drop-down arrow of a toolbar button.</summary>
			ToolBarDropDownMouseDown,
			/// <summary>The mouse release on a toolbar button.</summary>
			ToolBarItemMouseUp
		}

		#endregion

		#region Fields and Initialization

		/// <summary>The bar this add-in serves.</summary>
		protected IBarInternal _bar;
		/// <summary>Size of the image cell of an item.</summary>
		protected int _itemSize = 22;
		/// <summary>Horizontal padding of the items.</summary>
		protected int _paddingH = 4;
		/// <summary>Vertical padding of the items.</summary>
		protected int _paddingV = 2;
		/// <summary>Greater than zero while the layout is being updated.</summary>
		protected int _updatingLayout;
		/// <summary>True while bars are being popped up and the active window changes.</summary>
		protected bool _changingActiveState;
		/// <summary>The current (hot or selected) link.</summary>
		protected C1CommandLink _currentCommandLink;

		/// <summary>Last mouse position seen by <see cref="IsRealMouseMove"/>.</summary>
		protected static Point s_lastMousePos = Point.Empty;
		/// <summary>True when the last mouse press opened a submenu.</summary>
		protected static bool s_mouseDownOpenedMenu;

		internal static readonly StringFormat s_menuShortcutFormat;
		internal static readonly StringFormat s_menuShortcutFormatR;
		internal static readonly StringFormat s_mainMenuFormat;
		internal static readonly StringFormat s_toolBarFormat;
		internal static readonly StringFormat s_subMenuFormat;
		internal static readonly StringFormat s_subMenuFormatR;

		private static Point s_mouseDownPos = Point.Empty;
		private static GuardedTimer s_timer;
		private static BarAddIn s_timerAddIn;
		private static C1CommandLink s_timerLink;

		private bool _custMode;
		private bool _horizontal = true;
		private bool _parked;
		private IBarInternal _popupParentBar;
		private C1CommandLink _popupParentLink;
		private C1CommandLink _pressedLink;

		static BarAddIn()
		{
			s_subMenuFormat = CreateFormat(StringAlignment.Near, false);
			s_subMenuFormatR = CreateFormat(StringAlignment.Near, true);
			s_menuShortcutFormat = CreateFormat(StringAlignment.Far, false);
			s_menuShortcutFormatR = CreateFormat(StringAlignment.Far, true);
			s_mainMenuFormat = CreateFormat(StringAlignment.Center, false);
			s_toolBarFormat = CreateFormat(StringAlignment.Center, false);
		}

		private static StringFormat CreateFormat(StringAlignment alignment, bool rightToLeft)
		{
			StringFormat sf = (StringFormat)StringFormat.GenericDefault.Clone();
			sf.Alignment = alignment;
			sf.LineAlignment = StringAlignment.Center;
			sf.HotkeyPrefix = HotkeyPrefix.Show;
			sf.Trimming = StringTrimming.None;
			sf.FormatFlags = StringFormatFlags.NoWrap;
			if (rightToLeft)
				sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			return sf;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="bar">The bar this add-in serves.</param>
		protected BarAddIn(IBarInternal bar)
		{
			_bar = bar;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the bar this add-in serves.
		/// </summary>
		public IBarInternal Bar
		{
			get { return _bar; }
		}

		/// <summary>
		/// Gets or sets the current (hot or selected) link without opening or closing any submenu.
		/// </summary>
		public C1CommandLink CurrentCL
		{
			get { return _currentCommandLink; }
			set { ChangeCurrent(value); }
		}

		/// <summary>
		/// Gets the size of the image cell of an item.
		/// </summary>
		public int ItemSize
		{
			get { return _itemSize; }
		}

		/// <summary>
		/// Gets the horizontal padding of the items.
		/// </summary>
		public int PaddingH
		{
			get { return _paddingH; }
		}

		/// <summary>
		/// Gets the vertical padding of the items.
		/// </summary>
		public int PaddingV
		{
			get { return _paddingV; }
		}

		/// <summary>
		/// Gets whether the bar is on the command stack with the keyboard (menu navigation mode).
		/// </summary>
		public bool BarIsParked
		{
			get { return _parked && C1CommandStack.CurrentStack.Contains(_bar); }
		}

		/// <summary>
		/// Gets whether the command of the current link (a nested control) has the input focus.
		/// </summary>
		public bool CurrentLinkHasInputFocus
		{
			get
			{
				C1CommandLink cl = _currentCommandLink;
				return cl != null && cl.Command != null && cl.Command.HasInputFocus;
			}
		}

		/// <summary>
		/// Gets whether the bar is popping bars up and the active window changes.
		/// </summary>
		public bool ChangingActiveState
		{
			get { return _changingActiveState; }
		}

		/// <summary>
		/// Gets whether the current link has its submenu dropped down.
		/// </summary>
		public bool IsDropDown
		{
			get { return _currentCommandLink != null && _currentCommandLink.IsSubmenuOpen; }
		}

		/// <summary>
		/// Gets whether the customizer form is open.
		/// </summary>
		public static bool IsCustomizerOpen
		{
			get
			{
				foreach (Form f in Application.OpenForms)
				{
					if (f is C1CustomizerForm && f.Visible)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Gets the format of the link texts.
		/// </summary>
		public virtual StringFormat TextFormat
		{
			get
			{
				if (!Horizontal)
					return _bar.RightToLeft == RightToLeft.Yes ? s_subMenuFormatR : s_subMenuFormat;
				return s_toolBarFormat;
			}
		}

		/// <summary>
		/// Gets or sets whether the bar is being customized (links are dragged instead of invoked).
		/// </summary>
		public virtual bool CustMode
		{
			get { return _custMode; }
			set
			{
				if (_custMode == value)
					return;
				_custMode = value;
				TooltipWindow.HideTooltip(_bar);
				ChangeCurrent(null);
			}
		}

		/// <summary>
		/// Gets or sets whether the links are laid out horizontally.
		/// </summary>
		public virtual bool Horizontal
		{
			get { return _horizontal; }
			set { _horizontal = value; }
		}

		/// <summary>
		/// Gets the bounds of the bar (the candidate drop area while dragging links).
		/// </summary>
		public virtual Rectangle Bounds
		{
			get
			{
				Control c = HostControl;
				if (c == null)
					return Rectangle.Empty;
				return c.Parent != null ? c.Bounds : c.RectangleToScreen(c.ClientRectangle);
			}
		}

		private Control HostControl
		{
			get
			{
				Control c = ((IC1StyledControl)_bar).Control;
				return c != null ? c : _bar.MenuForm;
			}
		}

		#endregion

		#region Layout and painting

		/// <summary>
		/// Computes the item size and paddings from the font of the bar.
		/// </summary>
		public virtual void CalcPadding(Graphics g)
		{
			Font font = ((IC1StyledControl)_bar).Font;
			int fh = font != null ? font.Height : Control.DefaultFont.Height;
			_paddingV = Math.Max(2, fh / 5);
			_paddingH = Math.Max(4, fh / 2);
			_itemSize = Math.Max(22, fh + 2 * _paddingV + 2);
		}

		/// <summary>
		/// Called once before the first layout.
		/// </summary>
		public virtual void OnInitLayout()
		{
			OnLayout();
		}

		/// <summary>
		/// Lays the displayable links out in one row (or column) and shows them.
		/// </summary>
		public virtual void OnLayout()
		{
			Control c = ((IC1StyledControl)_bar).Control;
			if (c == null || _updatingLayout > 0 || _bar.CommandLinks._suspended > 0)
				return;

			_updatingLayout++;
			try
			{
				using (Graphics g = c.CreateGraphics())
				{
					CalcPadding(g);
					_bar.QueryCommandsStatus();
					ArrayList shown = new ArrayList();
					Point pt = Point.Empty;
					foreach (C1CommandLink cl in _bar.CommandLinks)
					{
						if (!C1CommandLink.IsDisplayable(cl))
						{
							if (cl != null)
								cl.SetBounds(Rectangle.Empty);
							continue;
						}
						Size sz = cl.Measure(g, _bar);
						cl.SetBounds(new Rectangle(pt, sz));
						if (Horizontal)
							pt.X += sz.Width;
						else
							pt.Y += sz.Height;
						shown.Add(cl);
					}
					if (!_bar.VisibleLinks.SameLinksAs(shown))
					{
						_bar.VisibleLinks.ClearBase();
						_bar.VisibleLinks.AddRange(shown);
					}
					foreach (C1CommandLink cl in shown)
					{
						cl.Layout(_bar);
						cl.PositionNestedControl(cl.Bounds);
					}
				}
			}
			finally
			{
				_updatingLayout--;
			}
			_bar.Invalidate();
		}

		/// <summary>
		/// Paints the links that intersect the clip rectangle.
		/// </summary>
		public virtual void OnPaint(PaintEventArgs e)
		{
			if (_updatingLayout > 0)
				return;

			foreach (C1CommandLink cl in _bar.VisibleLinks)
			{
				if (cl == null || cl.Command == null || !cl.Command.Visible || !e.ClipRectangle.IntersectsWith(cl.Bounds))
					continue;

				if (cl == _currentCommandLink)
					cl.SetState(cl.IsSubmenuOpen ? ItemStateEnum.Open : ItemStateEnum.Hot);
				else
					cl.SetState(ItemStateEnum.Normal);
				if (cl.CanDragDrop)
					cl.SetState(ItemStateEnum.Dragged);
				DrawItem(cl, e.Graphics);
			}
		}

		/// <summary>
		/// Draws a command link.
		/// </summary>
		public virtual void DrawItem(C1CommandLink cl, Graphics g)
		{
			cl.Draw(g, _bar);
		}

		/// <summary>
		/// Measures a text in the font and format of the bar.
		/// </summary>
		public virtual Size MeasureText(string s, Graphics g)
		{
			Font font = ((IC1StyledControl)_bar).Font;
			SizeF size = g.MeasureString(s, font, PointF.Empty, TextFormat);
			// GDI+ pads the text of a GenericDefault format by 1/6 em on each side (the links' layout counts on it);
			// Mono's libgdiplus measures without it
			if (s_monoGdiPlus && !string.IsNullOrEmpty(s))
				size.Width += font.SizeInPoints * g.DpiX / 72f / 3f;
			return new Size((int)Math.Round(size.Width), (int)Math.Round(size.Height));
		}

		private static readonly bool s_monoGdiPlus = Type.GetType("Mono.Runtime") != null;

		/// <summary>
		/// Called when the parent of the bar control changes: closes what the bar popped up.
		/// </summary>
		public virtual void OnParentChanged(EventArgs e)
		{
			if (C1CommandStack.CurrentStack.Contains(_bar))
				PopDownAll(false);
			else
				PopDownAllChildren();
			ChangeCurrent(null);
		}

		#endregion

		#region Hit testing

		/// <summary>
		/// Converts screen coordinates to the client coordinates of the bar.
		/// </summary>
		public virtual Point ScreenPointToClient(int x, int y)
		{
			Control c = HostControl;
			return c != null ? c.PointToClient(new Point(x, y)) : Point.Empty;
		}

		/// <summary>
		/// Returns the shown link at the given client point, or null.
		/// </summary>
		public virtual C1CommandLink CommandLinkAtPoint(int x, int y)
		{
			foreach (C1CommandLink cl in _bar.VisibleLinks)
			{
				if (cl != null && cl.Command != null && cl.Command.Visible && cl.Bounds.Contains(x, y))
					return cl;
			}
			return null;
		}

		/// <summary>
		/// Returns the shown link at the given client point, or null.
		/// </summary>
		public C1CommandLink CommandLinkAtPoint(Point p)
		{
			return CommandLinkAtPoint(p.X, p.Y);
		}

		/// <summary>
		/// Returns the shown link at the given screen point, or null.
		/// </summary>
		public C1CommandLink CommandLinkAtScreenPoint(int x, int y)
		{
			if (HostControl == null)
				return null;
			Point p = ScreenPointToClient(x, y);
			return CommandLinkAtPoint(p.X, p.Y);
		}

		/// <summary>
		/// Returns the shown link at the given screen point, or null.
		/// </summary>
		public C1CommandLink CommandLinkAtScreenPoint(Point p)
		{
			return CommandLinkAtScreenPoint(p.X, p.Y);
		}

		#endregion

		#region Current link

		/// <summary>
		/// Makes the link current (hot). When a submenu of this horizontal bar is dropped down,
		/// the submenu of the new link drops down instead, as in a menu bar.
		/// </summary>
		public void SetCurrentItem(C1CommandLink cl)
		{
			if (cl == _currentCommandLink)
				return;

			bool followDropDown = cl != null && Horizontal && IsDropDown;
			ChangeCurrent(cl);

			if (followDropDown)
			{
				PopDownAllChildren();
				if (cl.Enabled && IsSubmenuLink(cl))
					InvokeCommandLink(cl, InvokedBy.Programmatically);
			}
		}

		private void ChangeCurrent(C1CommandLink cl)
		{
			C1CommandLink old = _currentCommandLink;
			if (old == cl)
				return;

			_currentCommandLink = cl;
			if (old != null)
			{
				if (!old.IsSubmenuOpen)
					old.SetState(ItemStateEnum.Normal);
				_bar.Invalidate(old.Bounds);
			}
			if (cl != null)
				_bar.Invalidate(cl.Bounds);
			_bar.OnCurrentLinkChanged(new CommandLinkEventArgs(cl));
		}

		private static bool IsSubmenuLink(C1CommandLink cl)
		{
			return cl != null && cl.Command is C1CommandMenu && cl.Command.IsParent;
		}

		#endregion

		#region Invoking

		/// <summary>
		/// Invokes a link: drops down its submenu, or runs its command (closing the open bars first).
		/// </summary>
		/// <param name="link">The link to invoke.</param>
		/// <param name="invokedBy">What invoked the link.</param>
		public void InvokeCommandLink(C1CommandLink link, InvokedBy invokedBy)
		{
			if (link == null || link.Command == null || !link.Enabled)
				return;

			TimerStop();
			C1Command cmd = link.Command;
			link.OnInvoke(EventArgs.Empty);

			C1CommandMenu submenu = cmd as C1CommandMenu;
			if (submenu != null && cmd.IsParent && !(invokedBy == InvokedBy.ToolBarItemMouseUp && cmd.DropDown))
			{
				OpenSubmenu(link, submenu, invokedBy);
				return;
			}

			// a nested control that is not a command just takes the focus
			C1CommandControl ctl = cmd as C1CommandControl;
			if (ctl != null && !ctl.CommandActive)
			{
				cmd.Invoke(new ClickEventArgs(ClickSourceEnum.External, link, C1CommandStack.CurrentStack.ContextInfo));
				return;
			}

			ContextInfo context = C1CommandStack.CurrentStack.ContextInfo;
			C1CommandMenu ownerMenu = _bar as C1CommandMenu;
			bool keepOpen = ownerMenu != null && !ownerMenu.CloseOnItemClick;

			link.RegisterClick();
			TooltipWindow.HideTooltip(_bar);
			if (keepOpen)
			{
				PopDownAllChildren();
				_bar.Invalidate(link.Bounds);
			}
			else
			{
				PopDownAll(invokedBy == InvokedBy.KeyDown);
			}

			cmd.Invoke(new ClickEventArgs(ClickSourceEnum.External, link, context));
		}

		private void OpenSubmenu(C1CommandLink link, C1CommandMenu submenu, InvokedBy invokedBy)
		{
			IBarInternal child = submenu;
			if (link.IsSubmenuOpen)
			{
				if (invokedBy == InvokedBy.KeyDown)
					SelectFirst(child);
				return;
			}

			// the bar itself goes on the stack before its submenu
			if (!C1CommandStack.CurrentStack.Contains(_bar))
				ParkOnBar();
			PopDownAllChildren();
			ChangeCurrent(link);

			bool old = _changingActiveState;
			_changingActiveState = true;
			try
			{
				submenu.RaisePopup();
				child.PopUp(_bar, link);
			}
			finally
			{
				_changingActiveState = old;
			}

			if (invokedBy == InvokedBy.KeyDown)
				SelectFirst(child);
			if (invokedBy == InvokedBy.MouseDown || invokedBy == InvokedBy.ToolBarDropDownMouseDown)
			{
				s_mouseDownOpenedMenu = true;
				s_mouseDownPos = Control.MousePosition;
			}
			_bar.Invalidate(link.Bounds);
		}

		private static void SelectFirst(IBarInternal bar)
		{
			if (bar.BarAddIn != null && bar.VisibleLinks.Count > 0)
				bar.BarAddIn.SetCurrentItem(bar.VisibleLinks.First());
		}

		#endregion

		#region Popping up and down

		/// <summary>
		/// Called when the bar pops up from a link of a parent bar (both may be null).
		/// </summary>
		public virtual void OnPopUp(IBarInternal parentBar, C1CommandLink cl)
		{
			_popupParentBar = parentBar;
			_popupParentLink = cl;
			_pressedLink = null;
			if (parentBar != null)
			{
				TooltipWindow.HideTooltip(parentBar);
				if (cl != null && parentBar.BarAddIn != null)
				{
					parentBar.BarAddIn.ChangeCurrent(cl);
					cl.SetState(ItemStateEnum.Open);
					parentBar.Invalidate(cl.Bounds);
				}
			}
		}

		/// <summary>
		/// Called when the bar is closed; the subclasses take it off the command stack first.
		/// </summary>
		public virtual void OnPopDown(bool restoreActive)
		{
			_parked = false;
			_pressedLink = null;
			if (s_timerAddIn == this)
				TimerStop();
			TooltipWindow.HideTooltip(_bar);

			IBarInternal parentBar = _popupParentBar;
			C1CommandLink parentLink = _popupParentLink;
			_popupParentBar = null;
			_popupParentLink = null;
			if (parentBar != null && parentLink != null)
			{
				bool current = parentBar.BarAddIn != null && parentBar.BarAddIn.CurrentCL == parentLink;
				parentLink.SetState(current ? ItemStateEnum.Hot : ItemStateEnum.Normal);
				parentBar.Invalidate(parentLink.Bounds);
			}

			// give the focus back to the form when a nested control of the bar had it
			Form form = _bar.MasterForm;
			Control c = HostControl;
			if (restoreActive && form != null && c != null && c.ContainsFocus && form.CanFocus)
				form.Focus();
		}

		/// <summary>
		/// Puts the bar on the command stack (if it is not there yet) and gives it the keyboard.
		/// </summary>
		public void ParkOnBar()
		{
			C1CommandStack stk = C1CommandStack.CurrentStack;
			if (!stk.Contains(_bar))
			{
				bool old = _changingActiveState;
				_changingActiveState = true;
				try
				{
					_bar.PopUp(null, null);
				}
				finally
				{
					_changingActiveState = old;
				}
			}
			_parked = stk.Contains(_bar);
			if (_currentCommandLink != null)
				_bar.Invalidate(_currentCommandLink.Bounds);
		}

		/// <summary>
		/// Closes the topmost bar of the command stack, when it is this bar or was popped up from it.
		/// </summary>
		public void PopDownOne(bool restoreActive)
		{
			C1CommandStack stk = C1CommandStack.CurrentStack;
			if (stk.IsEmpty)
				return;
			if (stk.Contains(_bar) || IsChildOf(stk.Top, _bar))
				PopDownTop(restoreActive);
		}

		/// <summary>
		/// Closes every bar popped up from this bar, keeping this one.
		/// </summary>
		public void PopDownAllChildren()
		{
			C1CommandStack stk = C1CommandStack.CurrentStack;
			for (int guard = stk.Count; guard > 0 && !stk.IsEmpty; guard--)
			{
				IBarInternal top = stk.Top;
				if (top == _bar || (!stk.Contains(_bar) && !IsChildOf(top, _bar)))
					break;
				PopDownTop(false);
			}
			if (_currentCommandLink != null)
				_bar.Invalidate(_currentCommandLink.Bounds);
		}

		/// <summary>
		/// Closes every open bar (menus, parked main menu or toolbar).
		/// </summary>
		public static void PopDownAll(bool restoreActive)
		{
			TimerStop();
			C1CommandStack stk = C1CommandStack.CurrentStack;
			for (int guard = stk.Count; guard > 0 && !stk.IsEmpty; guard--)
				PopDownTop(restoreActive);
			TooltipWindow.HideTooltip(null);
		}

		private static void PopDownTop(bool restoreActive)
		{
			C1CommandStack stk = C1CommandStack.CurrentStack;
			IBarInternal top = stk.Top;
			int count = stk.Count;
			if (top != null)
				top.PopDown(restoreActive);
			// a bar that could not close itself still leaves the stack
			if (!stk.IsEmpty && stk.Count == count && stk.Top == top)
				stk.Pop();
		}

		private static bool IsChildOf(IBarInternal bar, IBarInternal parent)
		{
			for (IBarInternal b = bar != null ? bar.ParentBar : null; b != null; b = b.ParentBar)
			{
				if (b == parent)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Gets whether the command of a link on any open bar has the input focus.
		/// </summary>
		public static bool AnyBarHasInputFocus()
		{
			foreach (IBarInternal bar in C1CommandStack.CurrentStack)
			{
				if (bar.BarAddIn != null && bar.BarAddIn.CurrentLinkHasInputFocus)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Finds the command holder of a control or of its nearest ancestor.
		/// </summary>
		public static C1CommandHolder ProvideHolder(Control control)
		{
			for (Control c = control; c != null; c = c.Parent)
			{
				C1CommandHolder ch = C1CommandHolder.CommandHolderByForm(c);
				if (ch != null)
					return ch;
			}
			return null;
		}

		#endregion

		#region Mouse

		/// <summary>
		/// Gets whether the mouse really moved since the last call (and not a window appeared under it).
		/// </summary>
		public static bool IsRealMouseMove()
		{
			Point p = Control.MousePosition;
			if (p == s_lastMousePos)
				return false;
			s_lastMousePos = p;
			return true;
		}

		/// <summary>
		/// Called when the mouse enters the bar: a popup entered from its parent keeps the parent's link current.
		/// </summary>
		public virtual void OnMouseEnter(EventArgs e)
		{
			if (s_timerAddIn != null && s_timerAddIn != this)
				TimerStop();

			IBarInternal parent = _bar.ParentBar;
			C1CommandLink parentLink = _bar.ParentLink;
			if (parent != null && parentLink != null && parent.BarAddIn != null && parent.BarAddIn.CurrentCL != parentLink)
				parent.BarAddIn.ChangeCurrent(parentLink);
		}

		/// <summary>
		/// Hot-tracks the link under the mouse.
		/// </summary>
		public virtual void OnMouseMove(MouseEventArgs e)
		{
			if (!IsRealMouseMove() || CurrentLinkHasInputFocus)
				return;

			C1CommandStack stk = C1CommandStack.CurrentStack;
			if (stk.IsEmpty || stk.Contains(_bar))
			{
				C1CommandLink cl = CommandLinkAtPoint(e.X, e.Y);
				if (cl != null || !BarIsParked)
					SetCurrentItem(cl != null && cl.Enabled ? cl : null);
				ShowTooltipWindow(cl, Horizontal);
			}
		}

		/// <summary>
		/// Shows the tooltip of the current link when the mouse rests.
		/// </summary>
		public virtual void OnMouseHover(EventArgs e)
		{
			if (_currentCommandLink != null && !CustMode)
				ShowTooltipWindow(_currentCommandLink, Horizontal);
		}

		/// <summary>
		/// Drops down a submenu at once; other links are invoked when the mouse is released.
		/// In customize mode starts dragging the link.
		/// </summary>
		public virtual void OnMouseDown(MouseEventArgs e)
		{
			s_mouseDownOpenedMenu = false;
			_pressedLink = null;
			C1CommandLink cl = CommandLinkAtPoint(e.X, e.Y);

			if (CustMode)
			{
				if (cl != null && e.Button == MouseButtons.Left)
					DragLinkBegin(cl, e.X, e.Y);
				return;
			}
			if (cl == null || !cl.Enabled)
				return;

			TooltipWindow.HideTooltip(_bar);
			if (e.Button == MouseButtons.Right)
			{
				Control host = HostControl;
				if (cl.Command.C1ContextMenu != null && host != null)
					cl.Command.C1ContextMenu.ShowContextMenu(host, new Point(e.X, e.Y));
				return;
			}
			if (e.Button != MouseButtons.Left)
				return;

			if (IsSubmenuLink(cl))
			{
				if (cl.IsSubmenuOpen)
				{
					// a click on the open link of a menu bar closes the menus
					if (Horizontal)
						PopDownAll(false);
					return;
				}
				PopDownAllChildren();
				SetCurrentItem(cl);
				ParkOnBar();
				InvokeCommandLink(cl, InvokedBy.MouseDown);
			}
			else
			{
				SetCurrentItem(cl);
				_pressedLink = cl;
			}
		}

		/// <summary>
		/// Invokes the link released on when it was pressed there, or when the mouse was dragged
		/// onto it from the link that opened this bar.
		/// </summary>
		public virtual void OnMouseUp(MouseEventArgs e)
		{
			bool opened = s_mouseDownOpenedMenu;
			s_mouseDownOpenedMenu = false;
			C1CommandLink pressed = _pressedLink;
			_pressedLink = null;

			if (CustMode || e.Button != MouseButtons.Left)
				return;

			C1CommandLink cl = CommandLinkAtPoint(e.X, e.Y);
			if (cl == null || !cl.Enabled || IsSubmenuLink(cl))
				return;

			bool draggedOnto = opened && Control.MousePosition != s_mouseDownPos;
			if (cl == pressed || draggedOnto)
				InvokeCommandLink(cl, InvokedBy.MouseDown);
		}

		/// <summary>
		/// Scrolls through the links of a vertical bar with the keyboard navigation.
		/// </summary>
		public virtual void OnMouseWheel(MouseEventArgs e)
		{
			if (Horizontal || e.Delta == 0 || !C1CommandStack.CurrentStack.Contains(_bar))
				return;

			int steps = Math.Max(1, Math.Abs(e.Delta) / 120);
			for (int n = 0; n < steps; n++)
			{
				if (e.Delta < 0)
					NavigateKeyDown();
				else
					NavigateKeyUp();
			}
		}

		/// <summary>
		/// Removes the hot state when the mouse leaves, unless the link keeps a submenu or the keyboard.
		/// </summary>
		public virtual void OnMouseLeave(EventArgs e)
		{
			if (s_timerAddIn == this)
				TimerStop();
			TooltipWindow.HideTooltip(_bar);

			C1CommandLink cl = _currentCommandLink;
			if (cl != null && !cl.IsSubmenuOpen && !CurrentLinkHasInputFocus && (!BarIsParked || !Horizontal))
				ChangeCurrent(null);
		}

		#endregion

		#region Drag and drop

		/// <summary>
		/// Prepares the bar for dragging one of its links.
		/// </summary>
		public virtual void DragLinkBegin(C1CommandLink cl, int x, int y)
		{
			TimerStop();
			TooltipWindow.HideTooltip(_bar);
			PopDownAllChildren();
			_pressedLink = null;
		}

		#endregion

		#region Keyboard navigation

		private C1CommandLink NextLink(bool forward)
		{
			C1VisibleLinks links = _bar.VisibleLinks;
			bool skipDisabled = _bar.CommandHolder != null && _bar.CommandHolder.SkipDisabledMenuItems;
			bool any = false;
			foreach (C1CommandLink cl in links)
			{
				if (cl != null && !cl.IsSeparator && (cl.Enabled || !skipDisabled))
				{
					any = true;
					break;
				}
			}
			if (!any)
				return null;
			return forward ? links.Next(_currentCommandLink) : links.Prev(_currentCommandLink);
		}

		private void MoveAcross(bool forward)
		{
			bool reopen = IsDropDown;
			C1CommandLink next = NextLink(forward);
			if (next == null)
				return;
			PopDownAllChildren();
			ChangeCurrent(next);
			if (reopen && next.Enabled && IsSubmenuLink(next))
				InvokeCommandLink(next, InvokedBy.KeyDown);
		}

		private void MoveAlong(bool forward)
		{
			C1CommandLink next = NextLink(forward);
			if (next != null)
				SetCurrentItem(next);
		}

		private void OpenCurrent()
		{
			C1CommandLink cl = _currentCommandLink;
			if (cl != null && cl.Enabled && IsSubmenuLink(cl))
				InvokeCommandLink(cl, InvokedBy.KeyDown);
		}

		// the horizontal bar at the root of the chain of popped up bars, if any
		private IBarInternal RootHorizontalBar()
		{
			IBarInternal root = _bar;
			while (root.ParentBar != null)
				root = root.ParentBar;
			if (root != _bar && root.BarAddIn != null && root.BarAddIn.Horizontal && C1CommandStack.CurrentStack.Contains(root))
				return root;
			return null;
		}

		private void NavigateSide(bool forward)
		{
			if (Horizontal)
			{
				MoveAcross(forward);
				return;
			}

			IBarInternal root = RootHorizontalBar();
			C1CommandLink cl = _currentCommandLink;
			if (forward)
			{
				if (cl != null && cl.Enabled && IsSubmenuLink(cl))
					InvokeCommandLink(cl, InvokedBy.KeyDown);
				else if (root != null)
					root.BarAddIn.MoveAcross(true);
				return;
			}

			IBarInternal parent = _bar.ParentBar;
			if (parent != null && parent.BarAddIn != null && !parent.BarAddIn.Horizontal)
				PopDownOne(false);
			else if (root != null)
				root.BarAddIn.MoveAcross(false);
		}

		/// <summary>
		/// Down arrow: next link of a vertical bar, or drops down the submenu of a horizontal one.
		/// </summary>
		public virtual void NavigateKeyDown()
		{
			if (Horizontal)
				OpenCurrent();
			else
				MoveAlong(true);
		}

		/// <summary>
		/// Up arrow: previous link of a vertical bar, or drops down the submenu of a horizontal one.
		/// </summary>
		public virtual void NavigateKeyUp()
		{
			if (Horizontal)
				OpenCurrent();
			else
				MoveAlong(false);
		}

		/// <summary>
		/// Right arrow.
		/// </summary>
		public void NavigateKeyRight()
		{
			NavigateSide(_bar.RightToLeft != RightToLeft.Yes);
		}

		/// <summary>
		/// Left arrow.
		/// </summary>
		public void NavigateKeyLeft()
		{
			NavigateSide(_bar.RightToLeft == RightToLeft.Yes);
		}

		/// <summary>
		/// Home: first link.
		/// </summary>
		public void NavigateKeyHome()
		{
			if (_bar.VisibleLinks.Count > 0)
				SetCurrentItem(_bar.VisibleLinks.First());
		}

		/// <summary>
		/// End: last link.
		/// </summary>
		public void NavigateKeyEnd()
		{
			if (_bar.VisibleLinks.Count > 0)
				SetCurrentItem(_bar.VisibleLinks.Last());
		}

		/// <summary>
		/// Tab: next link.
		/// </summary>
		public void NavigateKeyTab()
		{
			if (Horizontal)
				MoveAcross(true);
			else
				MoveAlong(true);
		}

		/// <summary>
		/// Shift+Tab: previous link.
		/// </summary>
		public void NavigateKeyShiftTab()
		{
			if (Horizontal)
				MoveAcross(false);
			else
				MoveAlong(false);
		}

		/// <summary>
		/// Enter: invokes the current link.
		/// </summary>
		public void NavigateKeyEnter()
		{
			C1CommandLink cl = _currentCommandLink;
			if (cl != null && cl.Enabled)
				InvokeCommandLink(cl, InvokedBy.KeyDown);
			else if (cl == null && Horizontal)
				PopDownAll(true);
		}

		/// <summary>
		/// A mnemonic character: invokes the only link with that access key, or moves to the next
		/// of several. Returns whether a link has it.
		/// </summary>
		public bool NavigateChar(char c)
		{
			if (c == '\0' || CustMode)
				return false;

			char key = char.ToUpperInvariant(c);
			ICollection source = _bar.VisibleLinks.Count > 0 ? (ICollection)_bar.VisibleLinks : _bar.CommandLinks;
			ArrayList matches = new ArrayList();
			foreach (C1CommandLink cl in source)
			{
				if (C1CommandLink.IsDisplayable(cl) && cl.Command != null && cl.Command.Visible && char.ToUpperInvariant(GetMnemonic(cl.Text)) == key)
					matches.Add(cl);
			}
			if (matches.Count == 0)
				return false;

			if (matches.Count == 1)
			{
				C1CommandLink cl = (C1CommandLink)matches[0];
				SetCurrentItem(cl);
				if (cl.Enabled)
					InvokeCommandLink(cl, InvokedBy.KeyDown);
			}
			else
			{
				int pos = matches.IndexOf(_currentCommandLink);
				SetCurrentItem((C1CommandLink)matches[(pos + 1) % matches.Count]);
			}
			return true;
		}

		private static char GetMnemonic(string text)
		{
			if (text == null)
				return '\0';
			for (int n = 0; n < text.Length - 1; n++)
			{
				if (text[n] != '&')
					continue;
				if (text[n + 1] != '&')
					return text[n + 1];
				n++;
			}
			return '\0';
		}

		#endregion

		#region Hover timer and tooltips

		/// <summary>
		/// Starts the hover timer: when the mouse stays on the link, its submenu drops down
		/// (and the submenus of other links close).
		/// </summary>
		public void TimerStart(BarAddIn addIn, C1CommandLink link)
		{
			if (s_timer == null)
			{
				s_timer = new GuardedTimer();
				s_timer.Tick += new EventHandler(Timer_Tick);
			}
			if (s_timer.Enabled && s_timerAddIn == addIn && s_timerLink == link)
				return;

			s_timer.Stop();
			s_timerAddIn = addIn;
			s_timerLink = link;
			if (addIn == null || link == null)
				return;
			s_timer.Interval = Math.Max(1, SystemInformation.MenuShowDelay);
			s_timer.Start();
		}

		/// <summary>
		/// Stops the hover timer.
		/// </summary>
		public static void TimerStop()
		{
			if (s_timer != null)
				s_timer.Stop();
			s_timerAddIn = null;
			s_timerLink = null;
		}

		private static void Timer_Tick(object sender, EventArgs e)
		{
			BarAddIn addIn = s_timerAddIn;
			C1CommandLink link = s_timerLink;
			TimerStop();

			if (addIn == null || link == null || addIn.CustMode || addIn._currentCommandLink != link)
				return;
			if (!C1CommandStack.CurrentStack.Contains(addIn._bar) || link.IsSubmenuOpen)
				return;

			addIn.PopDownAllChildren();
			if (link.Enabled && IsSubmenuLink(link))
				addIn.InvokeCommandLink(link, InvokedBy.Programmatically);
		}

		/// <summary>
		/// Shows the tooltip of a link (hides it for null).
		/// </summary>
		/// <param name="cl">The link under the mouse.</param>
		/// <param name="useText">Show the text of the link when it has no tooltip text (toolbars, menu bars).</param>
		public void ShowTooltipWindow(C1CommandLink cl, bool useText)
		{
			if (cl == null || cl.Command == null || CustMode || !_bar.ShowToolTips || cl.IsSubmenuOpen)
			{
				TooltipWindow.HideTooltip(_bar);
				return;
			}

			string text = cl.ToolTipText;
			if (string.IsNullOrEmpty(text) && useText && cl.Command.ShowTextAsToolTip)
				text = cl.Text.Replace("&&", "\u0001").Replace("&", string.Empty).Replace("\u0001", "&");
			TooltipWindow.ShowTooltip(_bar, cl, text);
		}

		#endregion
	}
}
