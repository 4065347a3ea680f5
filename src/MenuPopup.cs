using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel;
using C1.Util.Win;


namespace C1.Win.Command
{
	/// <summary>
	/// MenuPopup
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class MenuPopup : Form
	{
		#region Fields

		/// <summary>
		/// A brush used to paint the shadow of MenuPopup.
		/// </summary>
		private static readonly Brush _shadowBrush = SystemBrushes.ControlDarkDark;
		/// <summary>
		/// This is read once per process. A layered shadow also needs a color depth of at least 16
		/// bits.
		/// </summary>
		private static bool _supportsLayeredWindow = OSFeature.Feature.IsPresent(OSFeature.LayeredWindows);

		/// <summary>
		/// Alpha 25 keeps each shadow layer faint. ShadowWindow stacks several layers so the edge
		/// nearest the menu is darkest.
		/// </summary>
		internal Color ShadowColor = Color.FromArgb(25, 0, 0, 16);

		private bool _isVert;
		private Rectangle _screenRect = Rectangle.Empty;

		/// <summary>
		/// The BarAddIn for the MenuPopup.
		/// </summary>
		[CLSCompliant(false)]
		protected BarAddIn _barAddIn;

		/// <summary>
		/// The C1CommandLink that opened this MenuPopup.
		/// </summary>
		[CLSCompliant(false)]
		protected C1CommandLink _parentCommandLink;

		/// <summary>
		/// The MasterForm. Manage MenuPopup as a seconardaly window..
		/// </summary>
		[CLSCompliant(false)]
		protected Form _masterForm;

		/// <summary>
		/// The width of the border around the edge of the window.It is 4. 
		/// </summary>
		[CLSCompliant(false)]
		protected const int _width = 4;

		[CLSCompliant(false)]
		protected Rectangle _tabOuter;

		[CLSCompliant(false)]
		protected Rectangle _tabInner;

		[CLSCompliant(false)]
		protected Rectangle _dropOuter;

		[CLSCompliant(false)]
		protected Rectangle _dropInner;

		/// <summary>
		/// The shape of the Form
		/// </summary>
		[CLSCompliant(false)]
		protected GraphicsPath _outlinePath;

		/// <summary>
		/// The region of shadow.
		/// </summary>
		private Region _shadowRegion;

		/// <summary>
		/// TabPosition of the MenuPopup.
		/// </summary>
		[CLSCompliant(false)]
		protected TabDirEnum _tabDir;

		[CLSCompliant(false)]
		protected bool _drawShadow = true;
		private bool _withTab = true;

		/// <summary>
		/// Indicate if the window is closing..
		/// </summary>
		private bool _isClosing;
		private bool _isFading;
		private int _animType;
		private bool _shown;

		private Region _windowRegion;
		internal const int BorderWidth = 4;
		internal const int ShadowWidth = 3;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the MenuPopup class.
		/// </summary>
		/// <param name="barAddIn">The BarAddIn for the MenuPopup.</param>
		/// <param name="cl">The C1CommandLink that opened this MenuPopup.</param>
		/// <param name="screenPt">Dropdown position.</param>
		public MenuPopup(BarAddIn barAddIn, C1CommandLink cl, Point screenPt)
		{

			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			// Animation settings are taken only from an unsited holder, so design-time menus never
			// animate.
			C1CommandHolder site = C1CommandHolder.FindActiveHolder();

			if(site != null)
			{
				if(site.Site == null)
				{
					_isFading = site.UseMenuAnimation;
					_animType = site.MenuAnimationFlags;
				}
			}

			BackgroundImage = ((IC1StyledControl)barAddIn.Bar).StyleDescriptor.BackImage;
			BackgroundImageLayout = ((IC1StyledControl)barAddIn.Bar).StyleDescriptor.BackImageLayout;

			base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			_barAddIn = barAddIn;
			_parentCommandLink = cl;

			// Owner and font are taken only when the command stack has a root bar.
			if(C1CommandStack.CurrentStack.RootBar != null)
			{
				_masterForm = _barAddIn.Bar.MasterForm;
				Owner = _masterForm;
				Font = ((IC1StyledControl)barAddIn.Bar).Font;
			}

			ClientSize = new Size(6, 6);

			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;

			// TransparencyKey makes every pixel left in this color see-through, so only the
			// painted outline shows.
			BackColor = System.Drawing.Color.FromArgb(158, 175, 161); // #9EAFA1
			TransparencyKey = BackColor;

			// Initialize must run before ArrangeMenu, which positions the popup relative to the
			// rectangle it returns.
			_screenRect = Initialize(screenPt);
			ArrangeMenu();
		}

		/// <summary>
		/// Gets whether the window is being closed.
		/// </summary>
		public bool IsClosing
		{
			get { return _isClosing; }
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets whether the shadow of the MenuPopup should be drawn.
		/// </summary>
		protected virtual bool DrawShadow
		{
			get { return _drawShadow; }
		}

		private bool UseLayeredShadow
		{
			get
			{
				// Requires OS support for layered windows and at least 16 bits per pixel.
				return _supportsLayeredWindow && !(((IC1StyledControl)_barAddIn.Bar).StyleDescriptor.BitsPerPixel < 16);
			}
		}

		/// <summary>
		/// Gets or sets whether the MenuPopup is connected to its parent item by a tab.
		/// </summary>
		public bool WithTab
		{
			get { return _withTab; }
			set { _withTab = value; }
		}

		internal Region OutlineRegion
		{
			get { return _windowRegion; }
			set { _windowRegion = value; }
		}

		#endregion Properties

		#region Methods

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			// No accessibility object is created while closing.
			if(_isClosing)
			{
				return null;
			}
			return new MenuAccessibleObject(this, _barAddIn.Bar);
		}

		/// <summary>
		/// Show the MenuPopup.
		/// </summary>
		public void Show()
		{
			const uint SWP_NOACTIVATE = 0x0010;
			const uint SWP_SHOWWINDOW = 0x0040;
			const int AW_VER_POSITIVE = 0x0004;

			// Animated path: the window is placed and shown without activation, then animated for
			// 50 ms with the configured flags plus a downward slide.
			if(_isFading)
			{
				// set up the window animation... 
				C1.Util.Win.Win32.SetWindowPos(this.Handle, IntPtr.Zero, this.Location.X, this.Location.Y, this.Size.Width, this.Size.Height, SWP_NOACTIVATE | SWP_SHOWWINDOW);
				uint flag = (uint)(_animType | AW_VER_POSITIVE);
				C1.Util.Win.Win32.AnimateWindow(this.Handle, 50, flag);
				this.Visible = true;
				this.Invalidate(true);
			}
			else
			{
				if(!C1.Win.Design.DesignUtil.IsInDesignMode())
				{
					// Puts the popup in the topmost band without activating it. This is skipped in
					// design mode.
					C1.Util.Win.Win32.SetWindowPos(this.Handle, new IntPtr(-1), this.Left, this.Top, this.Width, this.Height, SWP_NOACTIVATE);
				}
				C1.Util.Win.Win32.ShowWindow(this.Handle, 4); // SW_SHOWNOACTIVATE 
			}
			// _shown enables the custom shadow on later paints.
			OnInternalShow();
		}

		protected virtual void OnInternalShow()
		{ 
			_shown = true;
		}

		protected virtual bool ShowTab
		{
			get 
			{
				bool show = ((IC1CommandBar)_barAddIn.Bar).Renderer.HasMenuTab();
				if(!show)
				{
					return false;
				}
				// A tab is shown only for menus dropped from a main menu or toolbar.
				return (_barAddIn.Bar.ParentBar is C1MainMenu || _barAddIn.Bar.ParentBar is C1ToolBar);
			}
		}

		/// <summary>
		/// Enables setting additional creation control values in sub class.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;

				try
				{
					OperatingSystem os = Environment.OSVersion;
					// WS_EX_NOACTIVATE is added only on NT with a major version above 4; other
					// systems get WS_EX_TOPMOST alone. If reading the version throws, the base
					// styles are returned.
					if(os.Platform == PlatformID.Win32NT)
					{
						if(os.Version.Major > 4)
						{
							cp.ExStyle |= 8 | 0x08000000;	// WS_EX_TOPMOST| WS_EX_NOACTIVATE
						}
						else
						{
							cp.ExStyle |= 8;
						}
					}
					else
					{
						cp.ExStyle |= 8;
					}
				}
				catch
				{
				}

				return cp;
			}
		}

		#region Memu Borders

		/// <summary>
		/// Gets X and Y displacement for the submenu.
		/// </summary>
		public Point ItemsOffset
		{
			get
			{
				// Half the border width is added to the drop area's origin. _dropInner at (0,19)
				// gives (2,21).
				return new Point(_dropInner.X + _width / 2,
					_dropInner.Y + _width / 2);
			}
		}

		/// <summary>
		/// Does not create the handle while the window is being closed.
		/// </summary>
		protected override void CreateHandle()
		{
			// Creating a handle during close would bring back a window that is being torn down.
			if(_isClosing)
			{
				return;
			}

			base.CreateHandle();
			// ArrangeMenu builds the region only when a handle exists, so a handle created later
			// gets its region here.
			UpdateRegion();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			_isClosing = true;
			base.OnClosing (e);
		}

		protected override void OnClosed(EventArgs e)
		{
			_barAddIn.Bar.VisibleLinks.EnterEditMode(true);

			if(_parentCommandLink != null && _parentCommandLink.Command is C1CommandMenu)
			{
				((C1CommandMenu)_parentCommandLink.Command).RaiseClosed();
			}

			if(_parentCommandLink != null  
				&& (_parentCommandLink.Bar is C1MainMenu || _parentCommandLink.Bar is C1ToolBar)) 
			{
				// The parent link is repainted so it drops its open look.
				_parentCommandLink.Bar.Invalidate(_parentCommandLink.Bounds);
			}

			base.OnClosed (e);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}

		protected override void WndProc(ref Message m)
		{
			const int WM_ACTIVATE = 0x6;
			const int WM_ERASEBKGND = 0x14;
			const int WM_MOUSEACTIVATE = 0x0021;  // WINUSER.H
			const int WM_NCACTIVATE = 0x86;
			const int WM_NCLBUTTONDOWN = 0xA1;

			switch(m.Msg)
			{
				case WM_ACTIVATE:
					if(_masterForm != null)
					{
						// When the WParam test passes, the master form, or its MDI parent, is sent
						// WM_NCACTIVATE with 1 so its caption stays drawn as active.
						if(((uint)m.WParam & 0x1111u) != 0u)
						{
							if(_masterForm.IsMdiChild && _masterForm.MdiParent != null)
							{
								C1.Util.Win.Win32.SendMessage(_masterForm.MdiParent.Handle, 
									WM_NCACTIVATE, 1, 0);
							}
							else
							{
								C1.Util.Win.Win32.SendMessage(_masterForm.Handle, 
									WM_NCACTIVATE, 1, 0);
							}
						}
						else
						{
							// Otherwise an MDI child's parent is sent WM_NCLBUTTONDOWN, and the
							// message skips the base handler.
							if(_masterForm.IsMdiChild && _masterForm.MdiParent != null)
							{
								C1.Util.Win.Win32.SendMessage(_masterForm.MdiParent.Handle, 
									WM_NCLBUTTONDOWN, 1, 0);
								return;
							}
						}
					}

					base.WndProc(ref m);
					break;

				case WM_MOUSEACTIVATE:
					// Clicks never activate the popup.
					m.Result = (IntPtr) 3; //MA_NOACTIVATE; 
					break;

				// Erase is skipped because OnPaint fills the outline itself.
				case WM_ERASEBKGND:
					break;

				default:
					base.WndProc (ref m);
					break;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			bool cancel = false;
			// A handler setting Done takes over the background fill; border, items and shadow are
			// still drawn.
			DrawBarEventArgs ev = new DrawBarEventArgs(e.Graphics, Rectangle.Empty, _outlinePath, cancel);
			// start painting event handling
			_barAddIn.Bar.OnDrawBar(_barAddIn.Bar, ev);
			cancel = ev.Done;

			// end painting event handling
			
			if(!cancel)
			{
				((IC1CommandBar)(object)_barAddIn.Bar).Renderer.FillMenuBarRegion((C1CommandMenu)_barAddIn.Bar, e.Graphics, _outlinePath);
			}
			base.OnPaint (e);
			// With a tab, the parent link is drawn inside the popup. The transform maps its
			// parent-bar client position to popup client coordinates and is then undone.
			if(_tabInner.Size != Size.Empty)
			{
				Point ptOrg = _parentCommandLink.Bounds.Location;
				Point ptDst = PointToClient(((IC1StyledControl)(_barAddIn.Bar.ParentBar)).Control.PointToScreen(ptOrg));
				e.Graphics.TranslateTransform(ptDst.X - ptOrg.X, ptDst.Y - ptOrg.Y);
				// This leaves the parent link in the Open state.
				_parentCommandLink.SetState(ItemStateEnum.Open);
				_barAddIn.Bar.ParentBar.BarAddIn.DrawItem(_parentCommandLink, e.Graphics);
				e.Graphics.TranslateTransform(ptOrg.X - ptDst.X, ptOrg.Y - ptDst.Y);
			}

			((IC1CommandBar)(object)_barAddIn.Bar).Renderer.DrawMenuBarBorder((C1CommandMenu)_barAddIn.Bar, e.Graphics, _dropInner, _outlinePath);

			// draws voice recognition symbols, tooltips etc.
			_barAddIn.OnPaint(e);

			// draw custom shadow		
			if(((IC1CommandBar)(object)_barAddIn.Bar).Renderer.HasMenuShadow() && _shown)
			{
				// The shadow is painted only after the first Show.
				PaintShadow(e.Graphics);
			}

		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);

			// if transitioning between menus, then ignore Deactivate event.
			if(!C1CommandStack.CurrentStack.ChangingActiveState && !C1CommandStack.CurrentStack.IsEmpty)
			{
				// close popup if mouse cursor is not over any popup menu.
				Point pt = Cursor.Position;
				// If the cursor is over any bar on the stack, deactivation is ignored; otherwise
				// every menu closes.
				foreach (IBarInternal bar in C1CommandStack.CurrentStack)
				{
					if(bar.ContainsScreenPoint(pt))
					{
						return;
					}
				}

				BarAddIn.PopDownAll(true);
			}

		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			e.Handled = false;
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			_barAddIn.OnMouseEnter(e);
			base.OnMouseEnter (e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			_barAddIn.OnMouseMove(e);
			base.OnMouseMove (e);
		}

		protected override void OnMouseHover(EventArgs e)
		{
			_barAddIn.OnMouseHover(e);
			base.OnMouseHover (e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Mouse down and up are not forwarded in design mode.
			if(!this.DesignMode)
			{
				_barAddIn.OnMouseDown(e);
				base.OnMouseDown(e);
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			_barAddIn.OnMouseWheel(e);
			base.OnMouseWheel (e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if(!this.DesignMode)
			{
				_barAddIn.OnMouseUp(e);
				base.OnMouseUp(e);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			_barAddIn.OnMouseLeave(e);
			base.OnMouseLeave (e);
		}
		#region Methods of Memu Borders

		/// <summary>
		/// Calculates the size and the position of the popup.
		/// </summary>
		internal void ArrangeMenu()
		{
			// get the popup form the popup sizing...
			Rectangle rec = Rectangle.Empty;
			using(Graphics g = Graphics.FromHwnd(IntPtr.Zero))
			{
				rec.Size = ((MenuCommandAddIn)(object)_barAddIn).CalcRequiredSize(g, _isVert, _screenRect);
			}

			// adjust for border
			if(rec.Height > 0)
			{
				// The border width is added to both dimensions, but only when the content has
				// height.
				rec.Width += _width;
				rec.Height += _width;
			}

			// work on the actual popup stuff
			Rectangle recScreen = Screen.GetWorkingArea(_screenRect.Location);

			Point offset = Point.Empty;
			bool hasTab = ((IC1CommandBar)(object)_barAddIn.Bar).Renderer.HasMenuTab();
			// normal menu
			if(_isVert)
			{
				// With a tab, the menu overlaps the item by one pixel; without one it leaves a
				// one-pixel gap. Under other parents the menu opens below if it fits, else above,
				// without checking room above.
				int os = hasTab ? -1 : 1;
				// menu attached to MainMenu is inside of the window, so popup menu
				//  is okay to be over the screen real estate this time...
				if(_barAddIn.Bar.ParentBar is C1MainMenu || _barAddIn.Bar.ParentBar is C1ToolBar)
				{
					if (_isVert)
					{
						// VERTICAL MENU POSITIONING
						bool putMenuOnTop = true;
						// The menu opens below the item unless it would cross the working-area
						// bottom while fitting above. If it fits neither way, it opens below.
						if (_screenRect.Bottom + rec.Height > recScreen.Bottom)
							putMenuOnTop = false;

						if (!putMenuOnTop && _screenRect.Top - rec.Height < recScreen.Top)
							putMenuOnTop = true;

						if (putMenuOnTop)
							offset.Y = _screenRect.Height + os;
						else
							offset.Y = -rec.Height - os;
					}
				}
				else
				{
					// help menus, system menus, etc... do not overlap the form..
					if (_screenRect.Bottom + rec.Height <= recScreen.Bottom)
						offset.Y = _screenRect.Height + os;
					else
						offset.Y = -rec.Height - os;
				}

				// Right-to-left menus align their right edge with the item, clamped to the working
				// area's left edge.
				if (_barAddIn.Bar.RightToLeft == RightToLeft.No)
				{
					// Shifted left only as far as needed. With a working-area right of 1600, item
					// left 1500 and width 200: min(0, 1600-1500-200-4) = -104.
					offset.X = Math.Min(0, recScreen.Right - _screenRect.Left - rec.Width - _width);
				}
				else
				{
					// fix for this scenario: window is maximized... the monitor has resolution 1600x1200... menu is right to left
					// position is _screenRect.Left - rec.Width + _screenRect.Width... if this is negative, the menu will be off
					// of the screen
					if (_screenRect.Left - rec.Width + _screenRect.Width < recScreen.Left)
						offset.X = recScreen.Left - _screenRect.Left;
					else
						offset.X = -rec.Width + _screenRect.Width;
				}
			}
				// HORIZONTAL MENU POSITIONING
			else
			{
				// Submenus open to the right, or to the left for right-to-left when room allows,
				// and flip otherwise. Vertically they shift up only to stay on screen: bottom
				// 1200, item top 1100, height 150 gives min(0, 1200-1100-150-4) = -54.
				if (_barAddIn.Bar.RightToLeft == RightToLeft.No)
				{
					// Overlaps the item by one pixel, or flips to the left.
					if (_screenRect.Right + rec.Width <= recScreen.Right)
						offset.X = _screenRect.Width - 1;
					else
						offset.X = -rec.Width + 1;
				}
				else
				{
					// right to left has to be on the work area
					if (recScreen.Left + rec.Width < _screenRect.Left)
						offset.X = -rec.Width + 1;
					else
						offset.X = _screenRect.Width - 1;
				}

				// VERTICAL this is making sure the menu cannot go off the bottom of the screen...
				offset.Y = Math.Min(0, recScreen.Bottom - _screenRect.Top - rec.Height - _width);

				// without a tab, a child menu overlaps the parent menu...
				if (!hasTab)
				{
					// Without a tab, a child menu overlaps its parent by the border width unless
					// it flipped.
					if (	(_barAddIn.Bar.ParentBar is C1CommandMenu)				// this is non-toplevel menu
						&&	(_screenRect.Right + rec.Width <= recScreen.Right ))	// the menu will fit on screen, not flipping hirizontally
						offset.X -= _width;
				}
			}

			rec.Location = _screenRect.Location;
			rec.X += offset.X;
			rec.Y += offset.Y;

			Rectangle newBounds = Rectangle.Empty;
			// With a tab, the bounds cover both the item and the menu, and the tab and drop
			// rectangles are relative to that union. Item (100,20,50,20) with offset (0,19) gives
			// _tabInner (0,0,50,20) and _dropInner at (0,19).
			if (ShowTab && WithTab)
			{
				newBounds.X = Math.Min(_screenRect.X, rec.X);
				newBounds.Y = Math.Min(_screenRect.Y, rec.Y);
				newBounds.Width = Math.Max(_screenRect.Right, rec.Right) - newBounds.X;
				newBounds.Height = Math.Max(_screenRect.Bottom, rec.Bottom) - newBounds.Y;

				_tabInner = Rectangle.Empty;
				_tabInner.Size = _screenRect.Size;
				_tabInner.X = Math.Max(0, -offset.X);
				_tabInner.Y = Math.Max(0, -offset.Y);
 
				_dropInner = new Rectangle(_tabInner.Location, rec.Size);
				_dropInner.X += offset.X;
				_dropInner.Y += offset.Y;

				// if our screen position is close to the edge of the screen,
				// then move the menu to be against the window edge. this is
				// to prevent MenuAdd's from opening up with large gaps between
				// the window edge and the menu.
				// this should however be before screen boundary check since
				// this can change the window location.
				if (_screenRect.X < 2 && recScreen.X == 0)
				{
					_dropInner.X += (2 - _screenRect.X);
                    newBounds.Width += (2 - _screenRect.X);
				}

				// The tab side follows the side of the item the menu lies on.
				if (_isVert)
				{
					_tabDir = (offset.Y >= 0 ? TabDirEnum.TabOnTop : TabDirEnum.TabOnBottom);
				}
				else
				{
					_tabDir = (offset.X >= 0 ? TabDirEnum.TabOnLeft : TabDirEnum.TabOnRight);
				}
			}
			else
			{
				newBounds = rec;

				_tabInner = Rectangle.Empty;
				_dropInner = new Rectangle(Point.Empty, rec.Size);

				_tabDir = TabDirEnum.None;
			}

			_tabOuter = _tabInner;
			_dropOuter = _dropInner;

			// Without a layered shadow, the bounds grow by the border width to make room for the
			// in-form shadow.
			if(!UseLayeredShadow && DrawShadow)
			{
				newBounds.Width += _width;
				newBounds.Height += _width;
			}

			// Any change of bounds re-arms the shadow.
			if(!Bounds.Equals(newBounds))
			{
				_drawShadow = true;
			}

			UpdateOutlinePath();
			if(IsHandleCreated)
			{
				// Without a handle, the region is built later in CreateHandle.
				UpdateRegion();
			}

			// recalc the bounds, and position the popup (lots of menus).
			Bounds = newBounds;
		}

		/// <summary>
		/// Removes the tab that connects the popup to its parent item.
		/// </summary>
		internal void DisableTab()
		{
			// The shadow is re-armed because the outline changes.
			_drawShadow = true;
			OnSizeChanged(EventArgs.Empty);

			WithTab = false;
			_tabInner = Rectangle.Empty;
			_tabDir = TabDirEnum.None;

			_tabOuter = _tabInner;

			UpdateOutlinePath();
			UpdateRegion();
			Invalidate();
		}

		/// <summary>
		/// Determine the position of the window.
		/// </summary>
		/// <param name="screenPt"></param>
		/// <returns>postion of the window.</returns>
		private Rectangle Initialize(Point screenPt)
		{
			Rectangle rec = Rectangle.Empty;

			// if parent menu is vertical, then submenu goes horizontal
			if (_barAddIn.Bar.ParentBar != null)
				_isVert = _barAddIn.Bar.ParentBar.BarAddIn.Horizontal;
			else
				_isVert = true;

            Rectangle rc = _parentCommandLink != null ? _parentCommandLink.Bounds : Rectangle.Empty;
            if (_parentCommandLink != null && _parentCommandLink.Delimiter)
            {
                // The delimiter width is trimmed from the item's left edge when vertical, or from
                // its top edge otherwise.
                int w = ((IC1CommandBar)(object)_barAddIn.Bar).Renderer.GetDelimiterWidth(_barAddIn.Bar);

                if (_isVert)
                {
                    rc.X += w;
                    rc.Width -= w;
                }
                else
                {
                    rc.Y += w;
                    rc.Height -= w;
                }            
            }


			if(_barAddIn.Bar.ParentBar is C1MainMenu)
			{
				rec.Size = new Size(rc.Width, rc.Height - 1); // we steal one pixel at the bottom of the menu.
				rec.Location = ((Control)_barAddIn.Bar.ParentBar).PointToScreen(rc.Location);
			}
			else if(_barAddIn.Bar.ParentBar is C1ToolBar)
			{
				// For a vertical menu the height loses one pixel; for a horizontal one the width
				// loses one and the height gains one.
				rec.Size = new Size(rc.Width - (!_isVert ? 1 : 0), rc.Height - (_isVert ? 1 : -1)); // we steal one pixel at the bottom of the menu.
				rec.Location = ((Control)_barAddIn.Bar.ParentBar).PointToScreen(rc.Location);
			}
			else if(_barAddIn.Bar.ParentBar != null && _barAddIn.Bar.ParentBar.MenuForm != null)
			{
				rec = _barAddIn.Bar.ParentBar.MenuForm.RectangleToScreen(rc);
				// Items of a parent popup widen by 2 pixels on each side.
				rec.Inflate(2, 0);
			}
			else
			{
				rec.Size = Size.Empty;
				// With no parent bar, the rectangle is empty and sits at the link's location if
				// there is a link, else at screenPt.
				rec.Location = _parentCommandLink != null ? rc.Location : screenPt;
			}

			return rec;
		}

		/// <summary>
		/// Cut a area of shodow.
		/// </summary>
		/// <param name="a"></param>
		/// <returns>The area of shodow.</returns>
		private static Region CutShadow(Region a)
		{
			// Shifting by 3 and intersecting, then shifting the overlap by 3 and excluding the
			// shape, leaves a band along the right and bottom. For 100x100 at the origin this is 3
			// pixels wide, starting at 6.
			Region region = a.Clone();

			Region br = region.Clone();
			br.Translate(_width-1, _width-1);

			region.Intersect(br);
			br.Dispose();

			// add 'border size' of the shadow into the graphics...
			region.Translate(_width-1, _width-1);
			region.Exclude(a);

			return region;
		}

		private void UpdateRegion()
		{
			Region dst;
			// Positive corner flags round only the drop area; the tab stays rectangular.
			int round = (_barAddIn.Bar as C1CommandMenu).Corners;
			if(round > 0)
			{
				// make round region
				dst = new Region(C1.Framework.DrawUtil.CreateRoundedRect(_dropOuter, (C1.Framework.Corners)round));
			}
			else
			{
				dst = new Region(_dropOuter);
			}

			dst.Union(_tabOuter);

			if(!UseLayeredShadow && DrawShadow)
			{
				_shadowRegion = CutShadow(dst);
				dst.Union(_shadowRegion);
			}

			// ShadowWindow also reads this region.
			OutlineRegion = dst;
		}

		private void PaintShadow(Graphics gx)
		{
			if(DrawShadow)
			{
				if(UseLayeredShadow)
				{
					int round = (_barAddIn.Bar as C1CommandMenu).Corners;
					ShadowWindow.Attach(this, round);
					// The flag is cleared so later paints don't attach more windows until the
					// bounds change.
					_drawShadow = false;
				}
				else
					TogetherDraw(gx);

			}
		}

		private void TogetherDraw(Graphics gx)
		{
			gx.FillRegion(_shadowBrush, _shadowRegion);
		}
	
		private void UpdateOutlinePath()
		{
			_outlinePath = new GraphicsPath();
			Point[] pts = null;
			switch (_tabDir)
			{
				case TabDirEnum.None:
				{
					// Corners are inset by 1 on the right and bottom so the path lies on the last
					// pixel.
					pts = new Point[4];
					pts[0] = _dropInner.Location;
					pts[1] = pts[0];
					pts[1].X += _dropInner.Width - 1;
					pts[2] = pts[1];
					pts[2].Y += _dropInner.Height - 1;
					pts[3] = pts[2];
					pts[3].X = pts[0].X;
				}
					break;

				// Tab cases trace the tab and the drop area as one outline.
				case TabDirEnum.TabOnTop:
				{
					pts = new Point[8];
					pts[0] = _tabInner.Location;
					pts[1] = new Point(_tabInner.Right - 1, _tabInner.Y);
					pts[2] = new Point(_tabInner.Right - 1, _dropInner.Y);
					pts[3] = new Point(_dropInner.Right - 1, _dropInner.Y);
					pts[4] = new Point(_dropInner.Right - 1, _dropInner.Bottom - 1);
					pts[5] = new Point(_dropInner.X, _dropInner.Bottom - 1);
					pts[6] = _dropInner.Location;
					pts[7] = new Point(_tabInner.X, _tabInner.Bottom - 1);
				}
					break;

				case TabDirEnum.TabOnBottom:
				{
					pts = new Point[8];
					pts[0] = new Point(_tabInner.X, _dropInner.Bottom - 1);
					pts[1] = new Point(_dropInner.X, _dropInner.Bottom - 1);
					pts[2] = _dropInner.Location;
					pts[3] = new Point(_dropInner.Right - 1, _dropInner.Y);
					pts[4] = new Point(_dropInner.Right - 1, _dropInner.Bottom - 1);
					pts[5] = new Point(_tabInner.Right - 1, _dropInner.Bottom - 1);
					pts[6] = new Point(_tabInner.Right - 1, _tabInner.Bottom - 1);
					pts[7] = new Point(_tabInner.X, _tabInner.Bottom - 1);
				}
					break;

				case TabDirEnum.TabOnLeft:
				{
					pts = new Point[8];
					pts[0] = _tabInner.Location;
					pts[1] = new Point(_dropInner.X, _tabInner.Y);
					pts[2] = _dropInner.Location;
					pts[3] = new Point(_dropInner.Right - 1, _dropInner.Y);
					pts[4] = new Point(_dropInner.Right - 1, _dropInner.Bottom - 1);
					pts[5] = new Point(_dropInner.X, _dropInner.Bottom - 1);
					pts[6] = new Point(_dropInner.X, _tabInner.Bottom - 1);
					pts[7] = new Point(_tabInner.X, _tabInner.Bottom - 1);
				}
					break;

				case TabDirEnum.TabOnRight:
				{
					pts = new Point[8];
					pts[0] = new Point(_dropInner.Right - 1, _tabInner.Y);
					pts[1] = new Point(_tabInner.Right - 1, _tabInner.Y);
					pts[2] = new Point(_tabInner.Right - 1, _tabInner.Bottom - 1);
					pts[3] = new Point(_dropInner.Right - 1, _tabInner.Bottom - 1);
					pts[4] = new Point(_dropInner.Right - 1, _dropInner.Bottom - 1);
					pts[5] = new Point(_dropInner.X, _dropInner.Bottom - 1);
					pts[6] = _dropInner.Location;
					pts[7] = new Point(_dropInner.Right - 1, _dropInner.Y);
				}
					break;

				default:
					return;
			}

			// make round region
			int round = (_barAddIn.Bar as C1CommandMenu).Corners;
			if(pts.Length == 4 && round > 0)
			{
				_outlinePath = C1.Framework.DrawUtil.CreateRoundedRect(
					new Rectangle(pts[0].X, pts[0].Y, pts[2].X ,pts[2].Y),
					(C1.Framework.Corners)round);
			}
			else
			{
				_outlinePath.AddLines(pts);
			}
			
			// The figure is closed so fill and border include the closing edge.
			_outlinePath.CloseFigure();
		}
    #endregion Methods of Memu Borders

    #endregion Memu Borders

    #endregion Methods

    #region NestedEnums

    /// <summary>
    /// Position of the menu tab.
    /// </summary>
    protected enum TabDirEnum
		{
			/// <summary>None (Default)</summary>
			None = 0,
			/// <summary>Menu tab is on top</summary>
			TabOnTop = 1,
			/// <summary>Menu tab is on bottom</summary>
			TabOnBottom = 2,
			/// <summary>Menu tab is on left</summary>
			TabOnLeft = 3, 
			/// <summary>Menu tab is on right</summary>
			TabOnRight = 4,
		} // end of enum TabDirEnum
		#endregion NestedEnums


	} // end of class MenuPopup

} // end of namespace C1.Win.Command


// layered window that renders the drop shadow of a MenuPopup.
internal class ShadowWindow : NativeWindow
{
	private Form _popup;
	private Rectangle _location = Rectangle.Empty;
	private int _rounded;

	/// <summary>
	/// The instance is not stored; it tears itself down on the popup's Closed or SizeChanged.
	/// </summary>
	public static void Attach(Form ctl, int rounded)
	{
		new ShadowWindow(ctl, rounded);
	}

	/// <summary>
	/// Attaches a layered shadow window to a given form
	/// </summary>
	/// <param name="popup"></param>
	/// <param name="rounded"></param>
	private ShadowWindow(Form popup, int rounded)
	{
		const int WS_POPUP = unchecked((int)0x80000000);
		const int WS_EX_TOPMOST = 0x00000008;
		const int WS_EX_TOOLWINDOW = 0x00000080;
		const int WS_EX_LAYERED = 0x00080000;
		const int WS_EX_NOACTIVATE = 0x08000000;

		_rounded = rounded;
		_popup = popup;
		_popup.Closed += new EventHandler(OnResized);
		_popup.SizeChanged += new EventHandler(OnResized);

		// The shadow window spans from one pixel above-left to three past right and bottom. A
		// popup at (100,50), 200x300, gives (99,49), 204x304.
		_location = new Rectangle(_popup.Left - 1, _popup.Top - 1, _popup.Width + 4, _popup.Height + 4);

		CreateParams cr = new CreateParams();
		cr.Parent = _popup.Handle;
		cr.X = _location.X;
		cr.Y = _location.Y;
		cr.Width = _location.Width;
		cr.Height = _location.Height;
		cr.Style = WS_POPUP;
		cr.ExStyle = WS_EX_NOACTIVATE | WS_EX_LAYERED | WS_EX_TOOLWINDOW | WS_EX_TOPMOST;
		cr.Caption = string.Empty;

		CreateHandle(cr);
		C1.Util.Win.Win32.ShowWindow(Handle, 4);
		Render();
	}

	private void OnResized(object sender, EventArgs e)
	{

		// A resize or close destroys the shadow; the next PaintShadow after a bounds change
		// attaches a new one.
		_popup.Closed -= new EventHandler(OnResized);
		_popup.SizeChanged -= new EventHandler(OnResized);

		_popup = null;
		C1.Util.Win.Win32.ShowWindow(Handle, 0);
		DestroyHandle();
	}

	private Region CutShadow(int width)
	{
		Region region = ((C1.Win.Command.MenuPopup)_popup).OutlineRegion.Clone();

		Region br = region.Clone();
		// The overlap uses the fixed ShadowWidth, and each layer then shifts by its own width.
		br.Translate(C1.Win.Command.MenuPopup.ShadowWidth, C1.Win.Command.MenuPopup.ShadowWidth);

		region.Intersect(br);
		br.Dispose();

		// add 'border size' of the shadow into the graphics...
		region.Translate(width, width);
		region.Exclude(((C1.Win.Command.MenuPopup)_popup).OutlineRegion);

		return region;
	}

	private void Render()
	{
		const byte AC_SRC_OVER = 0;
		const byte AC_SRC_ALPHA = 1;

		Bitmap bitmap = new Bitmap(_location.Width, _location.Height, PixelFormat.Format32bppArgb);
		Graphics gx = Graphics.FromImage(bitmap);
		SolidBrush border = new SolidBrush(((C1.Win.Command.MenuPopup)_popup).ShadowColor);
		// Five layers with offsets 4 down to 0. Layer 0 lies inside the outline and is excluded.
		// The faint layers overlap, so pixels nearest the outline are darkest.
		for(int i=4; i>=0; --i)
		{
			Region region = this.CutShadow(i);
			gx.FillRegion(border, region);
			region.Dispose();
		}
		border.Dispose();

		IntPtr screenDc = C1.Util.Win.Win32.GetDC(IntPtr.Zero);
		IntPtr memDc = C1.Util.Win.Win32.CreateCompatibleDC(screenDc);
		IntPtr hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
		IntPtr hOld = C1.Util.Win.Win32.SelectObject(memDc, hBitmap);

		C1.Util.Win.Win32.SIZE size = new C1.Util.Win.Win32.SIZE();
		size.cx = _location.Width;
		size.cy = _location.Height;

		C1.Util.Win.Win32.POINT origin = new C1.Util.Win.Win32.POINT();
		origin.x = _location.Left;
		origin.y = _location.Top;

		C1.Util.Win.Win32.POINT pt = new C1.Util.Win.Win32.POINT();
		pt.x = 0;
		pt.y = 0;

		C1.Util.Win.Win32.BLENDFUNCTION bf = new C1.Util.Win.Win32.BLENDFUNCTION();
		bf.BlendOp = AC_SRC_OVER;
		bf.BlendFlags = 0;
		bf.SourceConstantAlpha = 255;
		bf.AlphaFormat = AC_SRC_ALPHA;

		C1.Util.Win.Win32.UpdateLayeredWindow(Handle, screenDc, ref origin, ref size, memDc, ref pt, 0, ref bf, 0x00000002);
		C1.Util.Win.Win32.SelectObject(memDc, hOld);
		C1.Util.Win.Win32.ReleaseDC(IntPtr.Zero, screenDc);
		C1.Util.Win.Win32.DeleteObject(hBitmap);
		C1.Util.Win.Win32.DeleteDC(memDc);

		bitmap.Dispose();
		gx.Dispose();
	}

	protected override void WndProc(ref Message m)
	{
		const int WM_ERASEBKGND = 0x14;
		const int WM_MOUSEACTIVATE = 0x0021;  // WINUSER.H
		switch(m.Msg)
		{
			case WM_MOUSEACTIVATE:
				m.Result = (IntPtr)4; //MA_NOACTIVATEANDEAT;
				break;

			case WM_ERASEBKGND:
				break;

			default:
				base.WndProc (ref m);
				break;
		}
	}
}//end of class ShadowWindow
