/*
 * Provides a transparent grip that lets the user drag one edge of a docked control to resize it.
 * Attach lays the grip over the chosen edge of the target and maps its bounds into the form's (or
 * nearest container's) coordinates. It then works out the area the grip may move within via
 * GetDragArea and captures the mouse. OnMouseMove slides the grip along a single axis and clamps
 * it to that area. On mouse up, Detach records the grip's final screen rectangle in _parentRect
 * and removes it, and UpdateSizeOfControl turns that rectangle into new bounds for the target and
 * for the neighbor sharing the dragged edge, once the docking managers accept the resize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace C1.Win.Command
{
	// encapsulates a splitter user control
	internal class SplitterOverlay : Control
	{
		/// <summary>
		/// Thresholds passed to TestParentSizeAndPosition: a neighboring C1CommandDock is only
		/// resized when its width exceeds 50 (Left/Right grips) or its height exceeds 30
		/// (Top/Bottom grips).
		/// </summary>
		private const int MIN_CONTROL_WIDTH = 50;
		private const int MIN_CONTROL_HEIGHT = 30;

		// private data member
		private Control _control;
		/// <summary>
		/// True for Top/Bottom grips, which move vertically; false for Left/Right grips, which move
		/// horizontally. OnMouseMove zeroes the other axis accordingly.
		/// </summary>
		private bool _sizeWidth;
		/// <summary>
		/// Edge of the target the grip sits on; selects the branch taken in GetDragArea and
		/// UpdateSizeOfControl.
		/// </summary>
		private AnchorStyles _anchor;
		private int _gripWidth = 3;
		/// <summary>
		/// Screen rectangle of the grip, captured by Detach while it still has a parent;
		/// Rectangle.Empty tells UpdateSizeOfControl there is nothing to apply.
		/// </summary>
		private Rectangle _parentRect = Rectangle.Empty;
		/// <summary>
		/// Bounds, in the grip parent's client coordinates, that OnMouseMove clamps the grip's
		/// location to; set by GetDragArea during Attach.
		/// </summary>
		private Rectangle _sizableBoundaryRect = Rectangle.Empty;
		private bool _sizableBoundary = true;
		/// <summary>
		/// Mirrors the last value written to Active; Attach, Detach and OnMouseMove test it to know
		/// whether the grip is attached.
		/// </summary>
		private bool _controlWithinContainer = true;
		

		// constructor
		public SplitterOverlay()
		{
			// Double-buffered user painting with a transparent back color lets the grip draw only
			// its background image over the controls beneath it; being unselectable, it never
			// takes focus from them.
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.SetStyle(ControlStyles.Selectable, false);
			// Starts empty and hidden; setting Active false also clears _controlWithinContainer,
			// so the first Attach does not call Detach.
			this.Bounds = Rectangle.Empty;
			this.BackColor = Color.Transparent;
			this.BackgroundImage = DockResources.GripCenter;
			this.Active = false;
		}

		/// <summary>
		/// Shows or hides the grip and records the attached state in one step; the constructor,
		/// Attach and Detach all go through it.
		/// </summary>
		public bool Active
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
				_controlWithinContainer = value;
			}
		}

		internal bool Shown
		{
			get
			{
				return _controlWithinContainer;
			}
		}
				

		/// <summary>
		/// Places the grip over one edge of anchor and starts a drag. gripWidth is the grip's
		/// thickness across that edge; passing showResizeCursor false keeps the default cursor over
		/// the grip.
		/// </summary>
		public void Attach(Control anchor, int gripWidth, AnchorStyles position, bool showResizeCursor = true)
		{
			// Re-attaching while already attached first removes the grip from its current parent.
			if (_controlWithinContainer)
			{
				Detach();
			}

			Form parentForm = anchor.FindForm();

			_control = anchor;
			_gripWidth = gripWidth;
			_anchor = position;

			Rectangle bounds = anchor.ClientRectangle;

			Cursor cursorStyle = Cursors.Default;

			// Example: a client rectangle of (0,0,200,300) with gripWidth 3 gives (0,0,3,300) for
			// Left, (197,0,3,300) for Right, (0,0,200,3) for Top and (0,297,200,3) for Bottom.
			switch (position)
			{
				case AnchorStyles.Left:  // Vertical split bar on LHS of control
					bounds = new Rectangle(bounds.X, bounds.Y, _gripWidth, bounds.Height);
					cursorStyle = Cursors.VSplit;
					_sizeWidth = false;
					break;

				case AnchorStyles.Right:    // Vertical split bar on RHS of control
					bounds = new Rectangle(bounds.Right - _gripWidth, bounds.Y, _gripWidth, bounds.Height);
					cursorStyle = Cursors.VSplit;
					_sizeWidth = false;
					break;

				case AnchorStyles.Top:   // Horizontal split bar on top of control
					bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, gripWidth);
					cursorStyle = Cursors.HSplit;
					_sizeWidth = true;
					break;

				case AnchorStyles.Bottom:  // Horizontal split bar on bottom of control
					bounds = new Rectangle(bounds.X, bounds.Bottom - _gripWidth, bounds.Width, _gripWidth);
					cursorStyle = Cursors.HSplit;
					_sizeWidth = true;
					break;

				// Top|Bottom, like any unlisted value, leaves the grip covering the whole client
				// rectangle with the default cursor and keeps _sizeWidth from the previous attach.
				case AnchorStyles.Top | AnchorStyles.Bottom:
					break;
			}

			if (showResizeCursor)
			{
				Cursor = cursorStyle;
			}

			// Map co-ordinates into sharing parent's co-ordinate space
			for (Control parent = anchor; parent != parentForm && parent != null; parent = parent.Parent)
			{
				// Adds the offset of the anchor and of each ancestor below the form, turning the
				// anchor's client coordinates into the form's; with no form the loop runs up to
				// the topmost ancestor.
				bounds.Offset(parent.Left, parent.Top);
			}

			// Add this control to the parent form or, if there is none,
			// to the nearest container ancestor
			if (parentForm != null)
			{
				parentForm.Controls.Add(this);
			}
			else
			{
				// Without a form, the grip joins the nearest ContainerControl ancestor; if there
				// is none it is left without a parent.
				ContainerControl parentContainer = null;

				for (Control parent = anchor.Parent; parent != null; parent = parent.Parent)
				{
					ContainerControl c = parent as ContainerControl;
					if (c != null)
					{
						parentContainer = c;
						break;
					}
				}

				if (parentContainer != null)
				{
					parentContainer.Controls.Add(this);
				}
			}

			// The grip must have a parent before GetDragArea and CalculateTabBounds run, since
			// both map rectangles through Parent; BringToFront puts it above the siblings it
			// overlays.
			Bounds = bounds;
			Active = true;
			BringToFront();

			_sizableBoundaryRect = GetDragArea();
			_sizableBoundary = CalculateTabBounds();
			// Capturing the mouse routes later move and up messages to the grip even when the
			// pointer leaves its thin bounds.
			Capture = true;
		}

		/// <summary>
		/// Excludes the same full-span bands as GetDragArea for the unlocked children of a dock
		/// target, and returns false in every path, so Attach leaves _sizableBoundary false.
		/// </summary>
		internal bool CalculateTabBounds()
		{
			var outRect = Rectangle.Empty;
			// Converts the target parent's client area to screen coordinates and then into the
			// grip parent's client coordinates, the space every rectangle in the region uses.
			var parentClientRect = _control.Parent.ClientRectangle;
			parentClientRect = _control.Parent.RectangleToScreen(parentClientRect);
			parentClientRect = Parent.RectangleToClient(parentClientRect);

			var region = new Region(parentClientRect);

			if (_control is C1CommandDock)
			{
				var dockParent = _control as C1CommandDock;

				foreach (Control child in dockParent.Controls)
				{

					var tab = child as C1DockingTab;
					// Locked tabs are skipped here; GetDragArea instead excludes a minimum-size
					// strip for them.
					if (tab != null && tab.IsLocked)
						continue;

					Rectangle r = child.Bounds;
					r = dockParent.RectangleToScreen(r);
					r = Parent.RectangleToClient(r);
					if (dockParent.Horizontal)
					{
						r = new Rectangle(parentClientRect.Left, r.Top,
							parentClientRect.Width, r.Height);
					}
					else
					{
						r = new Rectangle(r.Left, parentClientRect.Top,
							r.Width, parentClientRect.Height);
					}
					region.Exclude(r);
				}
			}

			using (var g = Parent.CreateGraphics())
			{
				var rect = region.GetBounds(g);
				outRect = new Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);

				if (_control is C1DockingTab)
				{
					foreach (Control child in _control.Parent.Controls)
					{
						if (child is C1DockingTab && child != _control)
						{
							switch (_anchor)
							{
								case AnchorStyles.None:
									break;
								case AnchorStyles.Left:
									if (child.Bounds.Right == _control.Bounds.Left && outRect.Width > 20)
									{
										outRect.Width -= 10;
									}
									break;
								case AnchorStyles.Right:
									if (child.Bounds.Left == _control.Bounds.Right && outRect.Width > 20)
									{
										outRect.Width -= 10;
										outRect.X += 10;
									}
									break;
								case AnchorStyles.Top:
									if (child.Bounds.Bottom == _control.Bounds.Top && outRect.Height > 20)
									{
										outRect.Height -= 10;
									}
									break;
								case AnchorStyles.Bottom:
									if (child.Bounds.Top == _control.Bounds.Bottom && outRect.Width > 20)
									{
										outRect.Height -= 10;
										outRect.Y += 10;
									}
									break;
							}							
						}
					}
				}
			}
			// With _sizableBoundary false, the clamps in OnMouseMove that test it do not apply.
			return false;
		}

		/// <summary>
		/// Returns the box, in the grip parent's coordinates, within which the grip may move. It
		/// starts from the target parent's whole client area and excludes strips that would shrink
		/// a child below its minimum size. Region.GetBounds then yields the bounding box of what
		/// remains, truncated to integers.
		/// </summary>
		internal Rectangle GetDragArea()
		{
			var outRect = Rectangle.Empty;
			var parentClientRect = _control.Parent.ClientRectangle;
			parentClientRect = _control.Parent.RectangleToScreen(parentClientRect);
			parentClientRect = Parent.RectangleToClient(parentClientRect);

			var region = new Region(parentClientRect);

			if (_control is C1CommandDock)
			{
				var dockParent = _control as C1CommandDock;

				foreach (Control child in dockParent.Controls)
				{
					var tab = child as C1DockingTab;
					// Each unlocked child of a dock target removes a band across the whole parent
					// over its own extent: full width for a horizontal dock, full height
					// otherwise.
					if (tab == null || !tab.IsLocked)
					{
						var r = child.Bounds;
						r = dockParent.RectangleToScreen(r);
						r = Parent.RectangleToClient(r);
						if (dockParent.Horizontal)
						{
							r = new Rectangle(parentClientRect.Left, r.Top, parentClientRect.Width, r.Height);
						}
						else
						{
							r = new Rectangle(r.Left, parentClientRect.Top, r.Width, parentClientRect.Height);
						}
						region.Exclude(r);
					}

					// A locked tab removes the strip from the dock's outer edge to its minimum
					// extent. For a top dock with parent top 0, a tab at r.Top 20 and minimum
					// height 40, rows 0 through 59 are excluded.
					if (tab != null && tab.IsLocked)
					{
						var r = child.Bounds;
						r = dockParent.RectangleToScreen(r);
						r = Parent.RectangleToClient(r);

						if (dockParent.Dock == DockStyle.Top)
						{
							Size sizeDock = dockParent.GetMinSize();
							int minHeight = Math.Min(sizeDock.Height, child.Height);
							region.Exclude(new Rectangle(parentClientRect.Left,
								parentClientRect.Top, parentClientRect.Width,
								r.Top - parentClientRect.Top + minHeight));
						}
						else if (dockParent.Dock == DockStyle.Bottom)
						{
							int bottomEdge = (dockParent.Top + child.Bottom);
							Size sizeDock = dockParent.GetMinSize();
							int topEdge = bottomEdge - Math.Min(sizeDock.Height, child.Height);
							region.Exclude(new Rectangle(parentClientRect.Left,
								topEdge, parentClientRect.Width,
								parentClientRect.Height - topEdge));
						}
						else if (dockParent.Dock == DockStyle.Left)
						{
							var leftEdge = child.Left;
							Size sizeDock = dockParent.GetMinSize();
							int rightEdge = leftEdge + Math.Min(sizeDock.Width, child.Width);
							region.Exclude(new Rectangle(parentClientRect.Left,
								parentClientRect.Top,
								rightEdge - parentClientRect.Left, parentClientRect.Height));
						}
						else if (dockParent.Dock == DockStyle.Right)
						{
							int rightEdge = dockParent.Left + child.Right;
							Size sizeDock = dockParent.GetMinSize();
							int leftEdge = rightEdge - Math.Min(sizeDock.Width, child.Width);
							region.Exclude(new Rectangle(leftEdge, parentClientRect.Top,
								parentClientRect.Width - leftEdge, parentClientRect.Height));
						}
					}
				}
			}
			else if (_control is C1DockingTab && _control.Parent is C1CommandDock)
			{
				// For a tab inside a dock, each sibling sharing the dragged edge, the tab itself
				// included, limits the grip so that side keeps the smaller of its current size and
				// the dock's minimum size.
				var tab = (C1DockingTab)_control;
				var dockParent = (C1CommandDock)_control.Parent;

				foreach (Control child in tab.Parent.Controls)
				{
					Rectangle childClientRect = dockParent.RectangleToScreen(child.Bounds);
					childClientRect = Parent.RectangleToClient(childClientRect);

					// A sibling ending at the tab's top (Top grip) or bottom (Bottom grip)
					// excludes everything from the parent's top to that sibling's top plus its
					// minimum height.
					if ((_anchor == AnchorStyles.Top
						&& child.Bottom == tab.Top) ||
						(_anchor == AnchorStyles.Bottom
						&& child.Bottom == tab.Bottom))
					{
						int oldHeight = childClientRect.Height;
						int minHeight = Math.Min(oldHeight, dockParent.GetMinSize().Height);

						region.Exclude(new Rectangle(parentClientRect.Left,
							parentClientRect.Top, parentClientRect.Width,
							child.Top + minHeight));
					}

					// A sibling starting at the tab's top or bottom excludes everything from its
					// bottom minus its minimum height to the parent's bottom, keeping at least
					// that height for it.
					if ((_anchor == AnchorStyles.Top
						&& child.Top == tab.Top) ||
						(_anchor == AnchorStyles.Bottom
						&& child.Top == tab.Bottom))
					{
						int oldHeight = childClientRect.Height;
						int minHeight = Math.Min(oldHeight, dockParent.GetMinSize().Height);

						region.Exclude(new Rectangle(parentClientRect.Left,
							childClientRect.Bottom - minHeight,
							parentClientRect.Width,
							parentClientRect.Bottom - childClientRect.Bottom + minHeight));
					}

					// The width cases mirror the height cases above for Left and Right grips.
					if ((_anchor == AnchorStyles.Left
						&& child.Right == tab.Left) ||
						(_anchor == AnchorStyles.Right
						&& child.Right == tab.Right))
					{
						int oldWidth = childClientRect.Width;
						int minWidth = Math.Min(oldWidth, dockParent.GetMinSize().Width);

						region.Exclude(new Rectangle(parentClientRect.Left,
							parentClientRect.Top, child.Left + minWidth, parentClientRect.Height));
					}

					if ((_anchor == AnchorStyles.Left
						&& child.Left == tab.Left) ||
						(_anchor == AnchorStyles.Right
						&& child.Left == tab.Right))
					{
						int oldWidth = childClientRect.Width;
						int minWidth = Math.Min(oldWidth, dockParent.GetMinSize().Width);

						region.Exclude(new Rectangle(childClientRect.Right - minWidth,
							parentClientRect.Top, parentClientRect.Right - childClientRect.Right + minWidth,
							parentClientRect.Height));
					}
				}
			}

			using (var g = Parent.CreateGraphics())
			{
				var rect = region.GetBounds(g);
				outRect = new Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
			}

			return outRect;
		}

		/// <summary>
		/// Ends a drag. The grip's screen rectangle is saved before Parent is cleared, because the
		/// conversion needs the parent; when not attached, _parentRect is reset to empty so a later
		/// UpdateSizeOfControl does nothing.
		/// </summary>
		internal void Detach()
		{
			if (_controlWithinContainer)
			{
				_parentRect = Parent.RectangleToScreen(Bounds);
				Capture = false;
				Active = false;
				Parent = null;
				Cursor.Current = Cursor;
			}
			else
			{
				_parentRect = Rectangle.Empty;
			}
		}

		/// <summary>
		/// Minimum size used when splitting a span between target and neighbor. It is 10 for any
		/// control except a C1CommandDock, which gets 0 unless it has a positive width and a single
		/// C1DockingTab child holding at least one tab.
		/// </summary>
		private int GetMinSize(Control control)
		{
			int minSize = 10;

			if (control is C1CommandDock)
			{
				var dockControl = (C1CommandDock)control;

				minSize = 0;
				if (control.Width > 0 
					&& dockControl.Controls.Count == 1
					&& dockControl.Controls[0] is C1DockingTab)
				{
					C1DockingTab tab = (C1DockingTab)dockControl.Controls[0];
					if (tab.TabCount > 0)
					{
						minSize = 10;
					}
				}
			}

			return minSize;
		}

		/// <summary>
		/// True for anything but a C1CommandDock; a dock qualifies only when leftTop, its current
		/// width or height, exceeds rightBottom.
		/// </summary>
		private bool TestParentSizeAndPosition(Control control, int leftTop, int rightBottom)
		{
			return (!(control is C1CommandDock) || (leftTop > rightBottom));
		}

		/// <summary>
		/// True when the target is an AutoHidePanel; OnMouseMove uses it only to add buffer / 2 to
		/// clamped positions.
		/// </summary>
		internal bool IsTargetDockTab
		{
			get
			{
				return _control is AutoHidePanel;
			}
		}

		// change the size of the control being resized by this grip control
		private void UpdateSizeOfControl()
		{
			// Empty when Detach ran without the grip attached; nothing is resized then.
			if (_parentRect == Rectangle.Empty)
				return;

			var controlRect = _control.Bounds;

			// Starts as the dropped grip's rectangle in the target parent's coordinates and ends
			// as the target's new bounds.
			Rectangle parentClientRect = _control.Parent.RectangleToClient(_parentRect);

			Control nextControlInFocus = null;
			var nextControlRect = Rectangle.Empty;
			Rectangle nextControlNewRect = Rectangle.Empty;  // used for resizing dock and tab
			
			// Each branch finds a C1DockingTab or C1CommandDock sibling touching the dragged edge
			// and splits the combined span of target and neighbor at the grip; with no such
			// neighbor, the target alone is moved to the grip's edge.
			switch (_anchor)
			{
				case AnchorStyles.Left:  // Vertical split bar on LHS of control
					foreach (Control child in _control.Parent.Controls)
                    {
						if (child == _control)
						{
							continue;
						}

						if (!(child is C1DockingTab) && !(child is C1CommandDock))
						{
							continue;
						}

						if (child.Bounds.Right != _control.Bounds.Left)
						{
							continue;
						}

						if (!TestParentSizeAndPosition(child, child.Bounds.Width, MIN_CONTROL_WIDTH))
						{
							continue;
						}

						// Only the first matching sibling is used; later ones on the same edge are
						// ignored.
						if (nextControlInFocus == null)
						{
							nextControlInFocus = child;
							nextControlRect = child.Bounds;
							// The combined span starts at the neighbor's left and covers both
							// widths; its height comes from the grip rectangle.
							nextControlNewRect =
									new Rectangle(nextControlRect.X,
									nextControlRect.Top,
									nextControlRect.Width + controlRect.Width,
									parentClientRect.Height);
						}
                    }

					if (nextControlInFocus != null)
					{
						// adjustment becomes the neighbor's new width: the grip's distance from
						// the neighbor's left, at least the neighbor's minimum and at most the
						// span minus the target's minimum. Example: neighbor at 0 with width 100,
						// target at 100 with width 200, grip dropped at 150: span 300, adjustment
						// 150, so the target becomes X 150, width 150 and the neighbor width 150.
						int adjustment = Math.Max(parentClientRect.Left -
							nextControlRect.Left, GetMinSize(nextControlInFocus));
						adjustment = Math.Min(nextControlNewRect.Width - GetMinSize(_control), adjustment);

						parentClientRect = new Rectangle(nextControlNewRect.X + adjustment, nextControlNewRect.Y, nextControlNewRect.Width - adjustment, nextControlNewRect.Height);

						// The neighbor takes the span's height only when docked the same way as
						// the target; otherwise it keeps its own height.
						int nextControlHeight = (nextControlInFocus.Dock == _control.Dock)
							? nextControlNewRect.Height : nextControlInFocus.Height;
						nextControlRect = new Rectangle(nextControlNewRect.X, nextControlNewRect.Y, adjustment, nextControlHeight);
					}
					else
					{
						// No neighbor: the target's left edge moves to the grip while its right
						// edge stays; target right 300 and grip left 180 give X 180, width 120.
						parentClientRect = new Rectangle(parentClientRect.Left,
							parentClientRect.Top, controlRect.Right - parentClientRect.Left,
							parentClientRect.Height);
					}
					break;

				case AnchorStyles.Right:      // Vertical split bar on RHS of control
					foreach (Control child in _control.Parent.Controls)
					{
						if (child == _control)
						{
							continue;
						}

						if (!(child is C1DockingTab) && !(child is C1CommandDock))
						{
							continue;
						}

						if (child.Bounds.Left != _control.Bounds.Right)
						{
							continue;
						}

						if (!TestParentSizeAndPosition(child, child.Bounds.Width, MIN_CONTROL_WIDTH))
						{
							continue;
						}

						if (nextControlInFocus == null)
						{
							nextControlInFocus = child;
							nextControlRect = child.Bounds;
							nextControlNewRect = new Rectangle(controlRect.Left, controlRect.Top,
								nextControlRect.Width + controlRect.Width, parentClientRect.Height);
						}
					}

					if (nextControlInFocus != null)
					{
						// Here adjustment is the neighbor's new width, measured from the grip's
						// far side to the span's right end. Example: target at 0 with width 200,
						// neighbor width 100, gripWidth 3 and grip dropped at 247 give 300 - 247 -
						// 3 = 50, so the target becomes width 250 and the neighbor starts at 250
						// with width 50.
						int adjustment = Math.Max(nextControlNewRect.Right - parentClientRect.Left -
							_gripWidth, GetMinSize(nextControlInFocus));
						adjustment = Math.Min(nextControlNewRect.Width - GetMinSize(_control), adjustment);

						parentClientRect = new Rectangle(nextControlNewRect.X, nextControlNewRect.Y,
							nextControlNewRect.Width - adjustment, nextControlNewRect.Height);

						int nextControlHeight = (nextControlInFocus.Dock == _control.Dock)
							? nextControlNewRect.Height : nextControlInFocus.Height;

						nextControlRect = new Rectangle(parentClientRect.Right, nextControlNewRect.Y, 
							adjustment, nextControlHeight);
					}
					else
					{
						// No neighbor: the target keeps its left edge and extends to the grip's
						// right edge.
						parentClientRect = new Rectangle(controlRect.Left, parentClientRect.Top,
							parentClientRect.Right - controlRect.Left, parentClientRect.Height);
					}
					break;

				case AnchorStyles.Top:        // Horizontal split bar on top of control

					foreach (Control child in _control.Parent.Controls)
					{
						if (child == _control)
						{
							continue;
						}

						if ((!(child is C1DockingTab)) && (!(child is C1CommandDock)))
						{
							continue;
						}

						if (child.Bounds.Bottom != _control.Bounds.Top)
						{
							continue;
						}

						if (!TestParentSizeAndPosition(child, child.Bounds.Height, MIN_CONTROL_HEIGHT))
						{
							continue;
						}

						if (nextControlInFocus == null)
						{
							nextControlInFocus = child;
							nextControlRect = child.Bounds;
							nextControlNewRect =
								new Rectangle(controlRect.X, nextControlRect.Top,
								parentClientRect.Width, nextControlRect.Height + controlRect.Height);
						}
					}

					if (nextControlInFocus != null)
					{
						// Vertical counterpart of the Left case: adjustment is the height of the
						// neighbor above, and the target's top moves down by it from the span's
						// top.
						int adjustment = Math.Max(parentClientRect.Top -
							nextControlRect.Top, GetMinSize(nextControlInFocus));
						adjustment = Math.Min(nextControlNewRect.Height - GetMinSize(_control), adjustment);

						parentClientRect = new Rectangle(nextControlNewRect.X, nextControlNewRect.Y + adjustment, nextControlNewRect.Width, nextControlNewRect.Height - adjustment);

						int nextControlWidth = (nextControlInFocus.Dock == _control.Dock)
							? nextControlNewRect.Width : nextControlInFocus.Width;
						nextControlRect = new Rectangle(nextControlNewRect.X, nextControlNewRect.Top, 
							nextControlWidth, adjustment);
					}
					else
					{
						// No neighbor: the target's top moves to the grip while its bottom stays.
						parentClientRect = new Rectangle(parentClientRect.Left, parentClientRect.Top,
							parentClientRect.Width, controlRect.Bottom - parentClientRect.Top);
					}
					break;

				case AnchorStyles.Bottom:      // Horizontal split bar on bottom of control
					foreach (Control child in _control.Parent.Controls)
					{
						if (child == _control)
						{
							continue;
						}

						if (!(child is C1DockingTab) && !(child is C1CommandDock))
						{
							continue;
						}

						if (child.Bounds.Top != _control.Bounds.Bottom)
						{
							continue;
						}

						if (!TestParentSizeAndPosition(child, child.Bounds.Height, MIN_CONTROL_HEIGHT))
						{
							continue;
						}

						if (nextControlInFocus == null)
						{
							nextControlInFocus = child;
							nextControlRect = child.Bounds;
							nextControlNewRect = new Rectangle(controlRect.X, controlRect.Top,
								parentClientRect.Width, nextControlRect.Height + controlRect.Height);
						}
					}

					if (nextControlInFocus != null)
					{
						// Vertical counterpart of the Right case: the neighbor below gets
						// adjustment as its height and starts at the target's new bottom.
						int adjustment = Math.Max(nextControlNewRect.Bottom - parentClientRect.Top -
							_gripWidth, GetMinSize(nextControlInFocus));
						adjustment = Math.Min(nextControlNewRect.Height - GetMinSize(_control), adjustment);

						parentClientRect = new Rectangle(nextControlNewRect.Left, nextControlNewRect.Top,
							nextControlNewRect.Width, nextControlNewRect.Height - adjustment);
						
						int nextControlWidth = (nextControlInFocus.Dock == _control.Dock)
							? nextControlNewRect.Width : nextControlInFocus.Width;
						nextControlRect = new Rectangle(nextControlNewRect.Left, parentClientRect.Bottom,
							nextControlWidth, adjustment); 
					}
					else
					{
						// No neighbor: the target keeps its top and extends to the grip's bottom.
						parentClientRect = new Rectangle(parentClientRect.Left, controlRect.Top,
							parentClientRect.Width, parentClientRect.Bottom - controlRect.Top);
					}
					break;

				// Top|Bottom leaves parentClientRect as the grip rectangle, with no neighbor.
				case AnchorStyles.Top | AnchorStyles.Bottom:  // invalid case
					break;
			}

			// The docking managers for the target can veto the resize; a false result leaves every
			// bound unchanged.
			if (!DockingManagerList.GetManagersForControl(_control)
				.NotifyResize(new ResizeEventArgs(_control, _anchor, parentClientRect.Size, nextControlInFocus)))
			{
				return;
			}

			// Layout is suspended on the shared parent and on each tab's parent while the bounds
			// change, then resumed in reverse order, so layout does not run between the two
			// assignments.
			_control.Parent.SuspendLayout();

			if (_control is C1DockingTab)
			{
				((C1DockingTab)_control).SuspendParentLayout();
			}

			_control.Bounds = parentClientRect;

			if (nextControlInFocus != null)
			{
				if (nextControlInFocus is C1DockingTab)
				{
					((C1DockingTab)nextControlInFocus).SuspendParentLayout();
				}

				nextControlInFocus.Bounds = nextControlRect;

				if (nextControlInFocus is C1DockingTab)
				{
					((C1DockingTab)nextControlInFocus).ResumeParentLayout();
				}
			}

			if (_control is C1DockingTab)
			{
				((C1DockingTab)_control).ResumeParentLayout();
			}

			_control.Parent.ResumeLayout();
		}

		// override methods - mouse actions
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!_controlWithinContainer)
				return;	// a move that Mono still delivers after Detach()
			var pt = new Point(e.X, e.Y);

			// The axis the grip must not move along is zeroed in its own coordinates, so after
			// mapping to the parent it equals the grip's current Left or Top; a vertical grip at
			// Left 200 with the mouse at (1,57) maps to (201, Top).
			if (_sizeWidth)
			{
				pt.X = 0;
				Cursor.Current = Cursors.HSplit;
			}
			else
			{
				pt.Y = 0;
				Cursor.Current = Cursors.VSplit;
			}

			pt = Parent.PointToClient(PointToScreen(pt));

			const int BOUNDARY_SIZE = 0;

			int buffer = 0;     // no extra width

			// With buffer and BOUNDARY_SIZE both 0, the position is clamped to the drag area. For
			// Top 100 and Bottom 400, a Y of 50 becomes 100 and 450 becomes 400, or 400 minus the
			// grip height when _sizableBoundary is set.
			if (_sizeWidth)
			{
				if (pt.Y < _sizableBoundaryRect.Top + BOUNDARY_SIZE && _sizableBoundary)
				{
					pt.Y = _sizableBoundaryRect.Top + ((IsTargetDockTab) ? buffer / 2 : 0);
				}
				else if (pt.Y < _sizableBoundaryRect.Top + buffer)
				{
					pt.Y = _sizableBoundaryRect.Top + (buffer);
				}
				else if (pt.Y > _sizableBoundaryRect.Bottom - BOUNDARY_SIZE && _sizableBoundary)
				{
					pt.Y = _sizableBoundaryRect.Bottom - Height - ((IsTargetDockTab) ? buffer / 2 : 0);
				}
				else if (pt.Y > _sizableBoundaryRect.Bottom - buffer)
				{
					pt.Y = _sizableBoundaryRect.Bottom - buffer;     // restricted interval
				}
			}
			else
			{
				if (pt.X < _sizableBoundaryRect.Left + BOUNDARY_SIZE && _sizableBoundary)
				{
					pt.X = _sizableBoundaryRect.Left + ((IsTargetDockTab) ? buffer / 2 : 0);
				}
				else if (pt.X < _sizableBoundaryRect.Left + buffer)
				{
					pt.X = _sizableBoundaryRect.Left + buffer;
				}
				else if (pt.X > _sizableBoundaryRect.Right - BOUNDARY_SIZE && _sizableBoundary)
				{
					pt.X = _sizableBoundaryRect.Right - Width - ((IsTargetDockTab) ? buffer / 2 : 0);
				}
				else if (pt.X > _sizableBoundaryRect.Right - buffer)
				{
					pt.X = _sizableBoundaryRect.Right - buffer;     // restricted interval
				}
			}

			// Dragging only repositions the grip; the target is resized once, on mouse up.
			Location = pt;

			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Detach must run first: it records the grip's final screen rectangle, which
			// UpdateSizeOfControl reads, and releases the capture.
			this.Detach();
			UpdateSizeOfControl();	// Update the parent control size as per the movement of the grip control
			base.OnMouseUp(e);
		}
	}
}
