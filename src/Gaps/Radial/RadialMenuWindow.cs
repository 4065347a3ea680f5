// Written for a gap of the first commit: the popup window of C1RadialMenu (ShowMenu makes it), a LayeredPopupWindow that shows
// one level of a C1RadialMenu as a wheel of sectors around the navigation button, and handles the mouse:
// a sector click runs the item (or opens its sub-items), the centre goes back up or closes the menu.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Command;
using C1.Win.Command.Styles.RadialMenu;

/// <summary>
/// Shows one level of a radial menu as a wheel of sectors around a round navigation button, and
/// turns mouse input into navigation and item activation. The constructor sizes the window from the
/// wheel radius, side room and a tooltip strip, then ShowLevel lays out slots for the root. Mouse
/// move, down and up all go through HitTest, which maps a point to a slot index, Centre or -1. A
/// press and release on the same target lead to Activate, which runs or opens an item, or to
/// GoBack. The fields _level, _slots, _sectors, _hot, _pressed and _tooltip are shared by these
/// paths: ShowLevel resets them, and each change ends in Refresh, which repaints through OnPaint
/// and PaintWheel.
/// </summary>
internal class RadialMenuWindow : LayeredPopupWindow
{
	private const int OuterRadius = 110;	// radius of the wheel
	private const int InnerRadius = 28;		// radius of the navigation button
	private const int Rim = 5;				// width of the item border ring at the outer edge
	private const int SideSpace = 70;		// room left and right of the wheel for the tooltip
	/// <summary>
	/// Centre is -2 so it differs both from -1 (nothing hit) and from any slot index of 0 or more;
	/// _hot and _pressed hold these same three kinds of value.
	/// </summary>
	private const int Centre = -2;			// hit-test result for the navigation button

	private readonly C1RadialMenu _menu;
	private readonly IMenuItem _root;
	/// <summary>
	/// Equals _root at the top level, which is how GoBack and PaintNavigationButton tell the top
	/// level from a nested one.
	/// </summary>
	private IMenuItem _level;
	/// <summary>
	/// One entry per non-null item placed on the current level; _hot, _pressed and HitTest results
	/// are indexes into this list, not sector numbers.
	/// </summary>
	private readonly List<Slot> _slots = new List<Slot>();
	/// <summary>
	/// After ShowLevel this is at least 1, so every 360 / _sectors division stays finite.
	/// </summary>
	private int _sectors;
	private int _hot = -1;
	private int _pressed = -1;
	private string _tooltip;

	/// <summary>
	/// Start is the first sector the item takes and Span the count of consecutive sectors, clipped
	/// so Start + Span never exceeds _sectors.
	/// </summary>
	private struct Slot
	{
		public IMenuItem Item;
		public int Start;
		public int Span;
	}

	/// <summary>
	/// The base call needs the bounds before any field is set, so WindowBounds is static and takes
	/// the menu as an argument.
	/// </summary>
	public RadialMenuWindow(C1RadialMenu menu, IMenuItem root, Form owner, Point centre)
		: base(owner, WindowBounds(menu, centre), true)
	{
		_menu = menu;
		_root = root;
		ShowLevel(root);
	}

	private static Rectangle WindowBounds(C1RadialMenu menu, Point centre)
	{
		TooltipStyle ts = menu.Style.Tooltip;
		// Height of the strip under the wheel; e.g. font height 13, padding 4 and border 1 give 13
		// + 2 * 5 + 4 = 27 px.
		int tipHeight = (ts.Font ?? SystemFonts.DefaultFont).Height + 2 * (ts.PaddingVertical + ts.BorderWidth) + 4;
		int half = OuterRadius + 2;
		// The window is SideSpace wider on each side and tipHeight taller than the wheel; e.g.
		// centre (500, 400) and half 112 give x 318, y 288, width 364, height 224 plus tipHeight.
		return new Rectangle(centre.X - half - SideSpace, centre.Y - half, 2 * (half + SideSpace), 2 * half + tipHeight);
	}

	private Point WheelCentre
	{
		// In window coordinates: horizontally centred, and 2 px plus the radius from the top,
		// matching what WindowBounds reserved.
		get { return new Point(Bounds.Width / 2, OuterRadius + 2); }
	}

	/// <summary>
	/// Repaints the window (after a change of the items or of their state).
	/// </summary>
	public void Refresh()
	{
		// Without a native handle there is nothing to redraw, so the call does nothing.
		if (Handle == IntPtr.Zero)
		{
			return;
		}
		Redraw();
	}

	#region Levels

	// Lays out the sub-items of the item as slots of the wheel and shows them.
	private void ShowLevel(IMenuItem level)
	{
		_level = level;
		// Hot, pressed and tooltip refer to indexes of the old slot list, so they are cleared
		// before the slots are rebuilt.
		_hot = _pressed = -1;
		_tooltip = null;
		_slots.Clear();
		// The level's own count wins, then the menu's, else one sector per child; e.g. 5 children
		// and no counts give 5 sectors of 72 degrees.
		_sectors = level.SectorCount > 0 ? level.SectorCount : _menu.SectorCount > 0 ? _menu.SectorCount : Math.Max(1, level.ChildCount);

		var items = new List<IMenuItem>();
		bool any = false;
		// The level is asked which item sits at each sector; a spanning item skips its extra
		// sectors, so an item of span 2 at sector 3 makes the next query sector 5, while nulls
		// stay in the list as empty sectors.
		for (int i = 0; i < _sectors; i++)
		{
			IMenuItem item = level.GetSectorItem(i, _sectors);
			any |= item != null;
			items.Add(item);
			if (item != null)
			{
				i += Math.Max(1, item.SectorSpan) - 1;
			}
		}
		if (!any)
		{
			// items without sector placement (commands of a C1CommandMenu) follow one another
			items.Clear();
			for (int i = 0; i < level.ChildCount; i++)
			{
				items.Add(level.GetChild(i));
			}
		}
		// Position advances by each entry's span (1 for an empty sector), and entries past the
		// last sector are dropped; e.g. 6 sectors with spans 2, 2, 3 give slots at 0 (2), 2 (2)
		// and 4 (2, clipped from 3).
		int position = 0;
		foreach (IMenuItem item in items)
		{
			if (position >= _sectors)
			{
				break;
			}
			int span = item == null ? 1 : Math.Max(1, item.SectorSpan);
			if (item != null)
			{
				// GoBack relies on ParentNode to return to this level once the item has been
				// opened.
				item.ParentNode = level;
				_slots.Add(new Slot { Item = item, Start = position, Span = Math.Min(span, _sectors - position) });
			}
			position += span;
		}
		Refresh();
	}

	private void Open(IMenuItem item)
	{
		// A handler can cancel the opening through e.Cancel; the current level then stays and
		// Opened is not raised, otherwise Opened follows only after the new level is shown.
		var e = new CancelEventArgs();
		item.NotifyOpening(e);
		if (e.Cancel)
		{
			return;
		}
		ShowLevel(item);
		item.NotifyOpened();
	}

	// The navigation button: back to the parent level, or closes the menu at the top level.
	private void GoBack()
	{
		// At the top level the button closes the menu without raising Closing or Closed on the
		// root.
		if (_level == _root)
		{
			Dismiss();
			return;
		}
		var e = new CancelEventArgs();
		_level.NotifyClosing(e);
		if (e.Cancel)
		{
			return;
		}
		// The closed level is kept before ShowLevel replaces _level, and Closed is raised only
		// after the parent is shown; a null ParentNode falls back to the root.
		IMenuItem closed = _level;
		ShowLevel(closed.ParentNode ?? _root);
		closed.NotifyClosed();
	}

	private void Activate(IMenuItem item)
	{
		// A disabled item ignores the click entirely: nothing opens and the menu stays.
		if (!item.Enabled)
		{
			return;
		}
		// An item with children opens as a new level instead of being clicked, and the menu stays
		// open.
		if (item.ChildCount > 0)
		{
			Open(item);
			return;
		}
		// checkable items of a group work as radio buttons (a command item's check belongs to its command)
		var b = item.AsObject as RadialMenuItemBase;
		// Only an unchecked item with a group name clears the checked items of the same group
		// among the current level's children; clicking an already checked group item leaves it
		// checked.
		if (b != null && b.IsCheckable && !b.Checked && !string.IsNullOrEmpty(b.GroupName) && !(b is RadialMenuCommandItem))
		{
			for (int i = 0; i < _level.ChildCount; i++)
			{
				var other = _level.GetChild(i)?.AsObject as RadialMenuItemBase;
				if (other != null && other != b && other.Checked && other.GroupName == b.GroupName)
				{
					other.Checked = false;
				}
			}
			b.Checked = true;
		}
		// The menu is dismissed before InvokeClick, so click handlers run with the menu already
		// closed.
		Dismiss();
		item.InvokeClick();
	}

	#endregion

	#region Mouse

	// Index of the slot under the screen point, Centre for the navigation button, -1 outside the wheel.
	private int HitTest(Point screen)
	{
		// The point is moved into wheel coordinates by subtracting the window origin and the wheel
		// centre.
		Point c = WheelCentre;
		double dx = screen.X - Bounds.X - c.X;
		double dy = screen.Y - Bounds.Y - c.Y;
		double distance = Math.Sqrt(dx * dx + dy * dy);
		if (distance <= InnerRadius)
		{
			return Centre;
		}
		if (distance > OuterRadius)
		{
			return -1;
		}
		double sweep = 360.0 / _sectors;
		// Subtracting StartAngle(0) makes sector 0 begin at 0; e.g. with 4 sectors StartAngle(0)
		// is -135, so a point straight up (-90) gives 45, sector 0, and one straight right (0)
		// gives 135, sector 1.
		double angle = Math.Atan2(dy, dx) * 180 / Math.PI - StartAngle(0);
		// The double modulo brings negative angles into 0 to 360 before the division by the sweep.
		int sector = (int)(((angle % 360) + 360) % 360 / sweep);
		// A sector that no slot covers is empty and returns -1, the same as outside the wheel.
		for (int i = 0; i < _slots.Count; i++)
		{
			if (sector >= _slots[i].Start && sector < _slots[i].Start + _slots[i].Span)
			{
				return i;
			}
		}
		return -1;
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		SetHot(HitTest(e.Location));
	}

	protected override void OnMouseLeave(EventArgs e)
	{
		SetHot(-1);
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		int hit = HitTest(e.Location);
		// Empty sectors also give -1, so a press on one dismisses the menu as well.
		if (hit == -1)
		{
			// a click on the transparent part of the window is a click outside the menu
			Dismiss();
			return;
		}
		// With the menu disabled, presses on the wheel do nothing, though a press outside still
		// dismisses.
		if (!_menu.Enabled)
		{
			return;
		}
		// _pressed can be Centre; only real slots carry a Pressed flag on their item.
		_pressed = hit;
		if (hit >= 0)
		{
			_slots[hit].Item.Pressed = true;
		}
		Refresh();
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		// A release acts only on the target that was pressed; moving off before releasing just
		// repaints, and the Pressed flag is cleared first in every case.
		int pressed = _pressed;
		_pressed = -1;
		if (pressed >= 0)
		{
			_slots[pressed].Item.Pressed = false;
		}
		if (pressed == -1 || HitTest(e.Location) != pressed)
		{
			Refresh();
		}
		else if (pressed == Centre)
		{
			GoBack();
		}
		else
		{
			Activate(_slots[pressed].Item);
		}
	}

	private void SetHot(int hot)
	{
		// Moves within the same target return here, so the tooltip event is raised once per entry
		// into a slot.
		if (hot == _hot)
		{
			return;
		}
		_hot = hot;
		_tooltip = null;
		if (hot >= 0)
		{
			IMenuItem item = _slots[hot].Item;
			// A handler of CustomTooltipDisplaying on the root can replace the item's tooltip
			// text; the result is what PaintTooltip draws.
			var e = new CustomTooltipDisplayingEventArgs(item.AsObject, item.ToolTip);
			((RadialMenuRootItem)_root).RaiseCustomTooltipDisplaying(e);
			_tooltip = e.ToolTip;
		}
		Refresh();
	}

	protected override void OnMoved(int x, int y)
	{
		// Move has already repainted the window at its new place
	}

	// Mono's X11 driver takes a window it destroys for a control's window and fails on a plain
	// NativeWindow: there, let go of the handle first, then destroy the window.
	public override void DestroyHandle()
	{
		if (Type.GetType("Mono.Runtime") == null)
		{
			base.DestroyHandle();
			return;
		}
		IntPtr handle = Handle;
		ReleaseHandle();
		// XplatUI is internal to System.Windows.Forms, so its DestroyWindow is reached by
		// reflection with non-public binding flags.
		typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI")
			.GetMethod("DestroyWindow", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			.Invoke(null, new object[] { handle });
	}

	#endregion

	#region Painting

	private double StartAngle(int sector)
	{
		double sweep = 360.0 / _sectors;
		// Sector 0 is centred straight up (GDI+ angles run clockwise); with 8 sectors of 45
		// degrees, sector 0 spans -112.5 to -67.5 and sector 2 starts at -22.5.
		return -90 - sweep / 2 + sector * sweep;
	}

	protected override void OnPaint(Graphics g, object sender = null)
	{
		g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
		PaintWheel(g);
	}

	private void PaintWheel(Graphics g)
	{
		RadialMenuStyle style = _menu.Style;
		Point c = WheelCentre;
		// A disabled menu or a disabled level paints the wheel and every slot in the disabled
		// state.
		bool enabled = _menu.Enabled && _level.Enabled;

		// the wheel
		RadialMenuWindowStateStyle ws = enabled ? style.RadialMenuWindow.Default : style.RadialMenuWindow.Disabled;
		var wheel = new Rectangle(c.X - OuterRadius, c.Y - OuterRadius, 2 * OuterRadius, 2 * OuterRadius);
		using (var brush = new SolidBrush(Pick(ws.BackColor, style.RadialMenuWindow.Default.BackColor, SystemColors.Control)))
		{
			g.FillEllipse(brush, wheel);
		}
		using (var pen = new Pen(Pick(ws.BorderColor, style.RadialMenuWindow.Default.BorderColor, SystemColors.ControlDark)))
		{
			g.DrawEllipse(pen, wheel);
		}

		for (int i = 0; i < _slots.Count; i++)
		{
			PaintSlot(g, style, _slots[i], enabled ? StateOf(i) : ItemState.Disabled);
		}
		PaintNavigationButton(g, style, c, enabled);
		PaintTooltip(g, style);
	}

	/// <summary>
	/// Disabled wins over pressed, and pressed over hot.
	/// </summary>
	private ItemState StateOf(int index)
	{
		if (!_slots[index].Item.Enabled)
		{
			return ItemState.Disabled;
		}
		if (index == _pressed)
		{
			return ItemState.Pressed;
		}
		return index == _hot ? ItemState.Hot : ItemState.Normal;
	}

	private static RadialMenuItemStateStyle StateStyle(RadialMenuItemStyle style, ItemState state)
	{
		switch (state)
		{
			case ItemState.Hot: return style.Hot;
			case ItemState.Pressed: return style.Pressed;
			case ItemState.Disabled: return style.Disabled;
			default: return style.Default;
		}
	}

	/// <summary>
	/// Returns the first non-empty colour of the three; Color.Empty marks an unset state colour, so
	/// the Default state and then a system colour take over.
	/// </summary>
	private static Color Pick(Color value, Color fallback, Color last)
	{
		return !value.IsEmpty ? value : !fallback.IsEmpty ? fallback : last;
	}

	private void PaintSlot(Graphics g, RadialMenuStyle style, Slot slot, ItemState state)
	{
		IMenuItem item = slot.Item;
		RadialMenuItemStateStyle d = style.Item.Default;
		RadialMenuItemStateStyle s = StateStyle(style.Item, state);
		Point c = WheelCentre;
		double gap = style.BorderGapAngle;
		// Each slot is shrunk by BorderGapAngle, half at each end; e.g. 4 sectors and a gap of 2
		// make slot 0 start at -134 and sweep 88 degrees.
		float start = (float)(StartAngle(slot.Start) + gap / 2);
		float sweep = (float)(360.0 / _sectors * slot.Span - gap);
		// Margins pull the outer edge in and Padding pushes the inner edge away from the
		// navigation button.
		int outer = OuterRadius - style.Margins;
		int inner = InnerRadius + style.Padding;
		bool expandable = item.ChildCount > 0;
		var custom = item.AsObject as RadialMenuItem;

		// sector background
		Color back = Pick(s.BackColor, d.BackColor, SystemColors.ButtonFace);
		// An item's own BackColor replaces the style only in the normal state, so hot, pressed and
		// disabled slots keep the style colours.
		if (state == ItemState.Normal && custom != null && !custom.BackColor.IsEmpty)
		{
			back = custom.BackColor;
		}
		using (GraphicsPath path = SectorPath(c, inner, outer, start, sweep))
		using (var brush = new SolidBrush(back))
		{
			g.FillPath(brush, path);
		}

		// border ring at the outer edge: plain, expandable, or expandable under the mouse
		RadialMenuItemBorderStyle bs = !expandable ? s.BorderStyle.Default : state == ItemState.Hot ? s.BorderStyle.HotExpandable : s.BorderStyle.Expandable;
		// An item's own colour, if set, replaces the style border; its HotExpandable colour is
		// used only for a hovered item with children.
		RadialMenuItemBorderStyle bd = !expandable ? d.BorderStyle.Default : state == ItemState.Hot ? d.BorderStyle.HotExpandable : d.BorderStyle.Expandable;
		Color border = Pick(bs.BorderColor, bd.BorderColor, SystemColors.ButtonShadow);
		if (custom != null)
		{
			Color own = expandable && state == ItemState.Hot ? custom.HotExpandableBorderColor : custom.BorderColor;
			border = own.IsEmpty ? border : own;
		}
		using (GraphicsPath path = SectorPath(c, outer - Rim, outer, start, sweep))
		using (var brush = new SolidBrush(border))
		{
			g.FillPath(brush, path);
		}
		if (expandable)
		{
			// The arrow is centred in the ring at the slot's middle angle.
			PaintArrow(g, c, outer - Rim / 2f, start + sweep / 2, Pick(s.SubmenuArrowColor, d.SubmenuArrowColor, SystemColors.MenuHighlight));
		}

		// checked highlight inside the ring, hovered highlight over it
		if (item.Checked)
		{
			Color check = custom != null && !custom.CheckColor.IsEmpty ? custom.CheckColor : Pick(s.CheckedHighlightColor, d.CheckedHighlightColor, SystemColors.MenuHighlight);
			// A width of -1 means unset, so the Default state's width applies; PaintArc draws
			// nothing for a width of 0 or a transparent colour.
			PaintArc(g, c, outer - Rim - 2, start, sweep, check, s.CheckedHighlightWidth >= 0 ? s.CheckedHighlightWidth : d.CheckedHighlightWidth);
		}
		if (state == ItemState.Hot || state == ItemState.Pressed)
		{
			Color hover = custom != null && !custom.HighlightColor.IsEmpty ? custom.HighlightColor : Pick(s.HoveredHighlightColor, d.HoveredHighlightColor, SystemColors.Highlight);
			PaintArc(g, c, outer, start, sweep, hover, s.HoveredHighlightWidth >= 0 ? s.HoveredHighlightWidth : d.HoveredHighlightWidth);
		}

		// image and text in the middle of the sector
		double middle = (start + sweep / 2) * Math.PI / 180;
		// The content centre lies halfway between the inner edge and the ring; e.g. inner 28,
		// outer 110 and Rim 5 give a radius of 66.5.
		float radius = (inner + outer - Rim) / 2f;
		var centre = new PointF(c.X + (float)(Math.Cos(middle) * radius), c.Y + (float)(Math.Sin(middle) * radius));
		Font font = s.Font ?? d.Font ?? SystemFonts.DefaultFont;
		Color fore = Pick(s.ForeColor, d.ForeColor, SystemColors.MenuText);
		if (state == ItemState.Disabled)
		{
			// Disabled text uses the disabled state's own colour or GrayText, never the Default
			// state's colour.
			fore = Pick(s.ForeColor, SystemColors.GrayText, SystemColors.GrayText);
		}
		Image image = item.Image;
		string text = item.Text;
		float textHeight = string.IsNullOrEmpty(text) ? 0 : font.GetHeight(g);
		// The image is drawn square, at most 24 px, and image plus text are centred together
		// around the content centre.
		float imageSize = image == null ? 0 : Math.Min(24, Math.Max(image.Width, image.Height));
		float top = centre.Y - (imageSize + textHeight) / 2;
		if (image != null)
		{
			var r = new RectangleF(centre.X - imageSize / 2, top, imageSize, imageSize);
			if (state == ItemState.Disabled)
			{
				// Matrix33 scales alpha to 40%, so a disabled image is drawn faded.
				var gray = new ColorMatrix { Matrix33 = 0.4f };
				using (var attributes = new ImageAttributes())
				{
					attributes.SetColorMatrix(gray);
					g.DrawImage(image, Rectangle.Round(r), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
				}
			}
			else
			{
				g.DrawImage(image, r);
			}
		}
		if (textHeight > 0)
		{
			// The text width is the arc length at the content radius minus 4, at least 40; e.g.
			// radius 66.5 and 88 degrees give about 98 px.
			float width = Math.Max(40, (float)(2 * Math.PI * radius * sweep / 360) - 4);
			var r = new RectangleF(centre.X - width / 2, top + imageSize, width, textHeight);
			using (var brush = new SolidBrush(fore))
			using (var format = new StringFormat { Alignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap, HotkeyPrefix = HotkeyPrefix.Show })
			{
				g.DrawString(text, font, brush, r, format);
			}
		}
	}

	private static GraphicsPath SectorPath(Point c, float inner, float outer, float start, float sweep)
	{
		var path = new GraphicsPath();
		path.AddArc(c.X - outer, c.Y - outer, 2 * outer, 2 * outer, start, sweep);
		// The inner arc runs backwards so both arcs join end to end into one closed band.
		path.AddArc(c.X - inner, c.Y - inner, 2 * inner, 2 * inner, start + sweep, -sweep);
		path.CloseFigure();
		return path;
	}

	private static void PaintArc(Graphics g, Point c, float radius, float start, float sweep, Color color, int width)
	{
		if (width <= 0 || color.A == 0)
		{
			return;
		}
		// Pulling the radius in by half the pen width keeps the stroke inside it; e.g. radius 105
		// and width 3 draw at 103.5, covering 102 to 105.
		float r = radius - width / 2f;
		using (var pen = new Pen(color, width))
		{
			g.DrawArc(pen, c.X - r, c.Y - r, 2 * r, 2 * r, start, sweep);
		}
	}

	// A small triangle on the outer ring pointing outwards.
	private static void PaintArrow(Graphics g, Point c, float radius, float angle, Color color)
	{
		double a = angle * Math.PI / 180;
		// Turns 4.5 px of arc length into degrees, so the base is about 9 px wide at any radius.
		double side = 4.5 * 180 / (Math.PI * radius); // half the base, in degrees
		PointF At(double deg, float r) => new PointF(c.X + (float)(Math.Cos(deg) * r), c.Y + (float)(Math.Sin(deg) * r));
		double rad = side * Math.PI / 180;
		using (var brush = new SolidBrush(color))
		{
			// The base sits 3 px inside the radius and the tip 3 px outside it.
			g.FillPolygon(brush, new[] { At(a - rad, radius - 3), At(a + rad, radius - 3), At(a, radius + 3) });
		}
	}

	private void PaintNavigationButton(Graphics g, RadialMenuStyle style, Point c, bool enabled)
	{
		NavigationButtonStyle nb = _level == _root ? style.NavigationButton.Top : style.NavigationButton.Nested;
		NavigationButtonStateStyle state = !enabled ? nb.Disabled : _pressed == Centre ? nb.Pressed : _hot == Centre ? nb.Hot : nb.Default;
		Color back = Pick(state.BackColor, nb.Default.BackColor, SystemColors.ControlDark);
		// A hot or pressed state without its own back colour lightens or darkens the default
		// colour instead.
		if (state == nb.Hot && state.BackColor.IsEmpty)
		{
			back = ControlPaint.Light(back);
		}
		else if (state == nb.Pressed && state.BackColor.IsEmpty)
		{
			back = ControlPaint.Dark(back, 0.1f);
		}
		var r = new Rectangle(c.X - InnerRadius, c.Y - InnerRadius, 2 * InnerRadius, 2 * InnerRadius);
		using (var brush = new SolidBrush(back))
		{
			g.FillEllipse(brush, r);
		}
		int borderWidth = style.NavigationButton.BorderWidth;
		if (borderWidth > 0)
		{
			using (var pen = new Pen(Pick(state.BorderColor, nb.Default.BorderColor, SystemColors.ControlDarkDark), borderWidth))
			{
				g.DrawEllipse(pen, r);
			}
		}

		// the menu image at the top level, the back arrow in a submenu
		Image image = (_level == _root ? _root.Image : null) ?? state.Image ?? nb.Default.Image;
		if (image != null)
		{
			// The image is looked up from the root at the top level, then the state, then the
			// Default state, and is drawn square at no more than InnerRadius.
			int size = Math.Min(InnerRadius, Math.Max(image.Width, image.Height));
			g.DrawImage(image, c.X - size / 2, c.Y - size / 2, size, size);
		}
		else if (_level != _root)
		{
			// Without any image, a submenu gets a back arrow drawn with lines.
			using (var pen = new Pen(SystemColors.ControlLightLight, 3) { StartCap = LineCap.Round, EndCap = LineCap.Round })
			{
				g.DrawLines(pen, new[] { new Point(c.X + 2, c.Y - 8), new Point(c.X - 6, c.Y), new Point(c.X + 2, c.Y + 8) });
				g.DrawLine(pen, c.X - 5, c.Y, c.X + 9, c.Y);
			}
		}
	}

	private void PaintTooltip(Graphics g, RadialMenuStyle style)
	{
		if (string.IsNullOrEmpty(_tooltip))
		{
			return;
		}
		TooltipStyle ts = style.Tooltip;
		Font font = ts.Font ?? SystemFonts.DefaultFont;
		SizeF size = g.MeasureString(_tooltip, font);
		// The width is capped to the window, and longer text is trimmed with an ellipsis.
		float width = Math.Min(Bounds.Width - 2, size.Width + 2 * (ts.PaddingHorizontal + ts.BorderWidth));
		float height = size.Height + 2 * (ts.PaddingVertical + ts.BorderWidth);
		// The tooltip starts at y 226, 4 px below the wheel's bottom at 222, in the strip
		// WindowBounds reserved.
		var r = new RectangleF((Bounds.Width - width) / 2, 2 * OuterRadius + 6, width, height);
		using (var brush = new SolidBrush(ts.BackColor))
		{
			g.FillRectangle(brush, r);
		}
		if (ts.BorderWidth > 0)
		{
			// Inset alignment keeps the border inside the rectangle.
			using (var pen = new Pen(ts.BorderColor, ts.BorderWidth) { Alignment = PenAlignment.Inset })
			{
				g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
			}
		}
		using (var brush = new SolidBrush(ts.ForeColor))
		using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
		{
			g.DrawString(_tooltip, font, brush, r, format);
		}
	}

	#endregion
}
