/*
 * Drags a command link to another bar or to a new place in its own bar, at design time and at run
 * time. Begin creates one static dragger, an invisible control that captures the mouse. The first
 * mouse move only records a start point, and the drag begins once the pointer moves 4 or more
 * pixels on an axis. Later moves track the bar and link under the pointer, repaint the highlight
 * and open a hovered menu after a delay. Mouse up inserts the link at the drop point or removes it
 * from its toolbar.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command;
using C1.Win.Command.Localization;

internal class CommandLinkDragger : System.Windows.Forms.Control
{
	private IBarInternal _hoverBar;
	private IBarInternal _dragBar;
	private C1CommandLink _dragLink;
	private C1CommandLink _dropLink;
	private bool _dragging;
	private Cursor _cursorHover;
	private Cursor _cursorDrag;
	private Point _start = Point.Empty;

	private Control _dragControl;
	private IDesignerHost _host;
	private C1MainMenu _mainMenu;
	private ArrayList _bars;
	private DesignerTransaction _transaction;
	private IComponentChangeService _changeService;
	private bool _designTime;
	private GuardedTimer _timeMenu;
	C1CommandLink _menuDropLink;

	static CommandLinkDragger _ldd;

	/// <summary>
	/// When the command's UserData holds a C1Command, a new link for that command is dragged
	/// instead of the clicked one, while _dragBar still comes from the clicked link's bar.
	/// </summary>
	public CommandLinkDragger(C1CommandLink link)
	{
		_dragLink = link;
		_dragBar = link.Bar;
		if (_dragLink.Command.UserData is C1Command)
		{
			C1CommandLink tempLink = new C1CommandLink((C1Command)_dragLink.Command.UserData);
			_dragLink = tempLink;
		}
		_timeMenu = new GuardedTimer();
		_timeMenu.Interval = 300;
		_timeMenu.Tick += new EventHandler(TimeMenu_Tick);
		Init();
		Capture = true;
	}

	private void Init()
	{
		System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetAssembly(typeof(C1Command));
		_cursorHover = new Cursor(myAssembly.GetManifestResourceStream("C1.Win.Command.Resources.DragBtn1.cur"));
		_cursorDrag  = new Cursor(myAssembly.GetManifestResourceStream("C1.Win.Command.Resources.DragBtn2.cur"));
		_bars = new ArrayList();
	}

	/// <summary>
	/// Any drag in progress ends first, so at most one dragger exists at a time.
	/// </summary>
	internal static void Begin(C1CommandLink link)
	{
		if (_ldd != null)
			EndDrag();
		_ldd = new CommandLinkDragger(link);
	}
	internal static void EndDrag()
	{
		if (_ldd != null)
		{
			_ldd.Dispose();
			_ldd = null;
		}
	}
	internal static bool IsActive
	{
		get {return _ldd != null && _ldd.IsDragActive;}
	}
	/// <summary>
	/// The dragged link itself is never reported as the hover target.
	/// </summary>
	internal static bool IsHoverLink(C1CommandLink link)
	{
		return IsActive && _ldd.HoverLink == link && _ldd.DragLink != link;
	}
	internal static bool IsDraggedLink(C1CommandLink link)
	{
		return IsActive && _ldd.DragLink == link;
	}

	/// <summary>
	/// Invalidates the old drop link's area on the hovered bar so its highlight is repainted away.
	/// </summary>
	internal void ClearHover()
	{
		if (_dragging)
		{
			if (_dragBar != null && _hoverBar != null && _dropLink != null)
			{
				Rectangle r = _dropLink.Bounds;
				_dropLink = null;
				if (r != Rectangle.Empty)
					_hoverBar.Invalidate(r);
			}
		}
	}

	/// <summary>
	/// Design time is decided by whether the bar's site offers an IDesignerHost. Candidate target
	/// bars are the toolbars and menus collected from the command holder, the holder's
	/// C1CommandMenu commands and the main menu. While the customizer is open, toolbars whose
	/// parent is neither a C1CommandDock nor a FloatingCaptionForm are removed from the candidates.
	/// </summary>
	internal void BeginDrag()
	{
		_dragging = true;
		Capture = true;
		_hoverBar = _dragBar;
		if (_hoverBar.Site != null) 
		{
			_host = _hoverBar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (_host != null)
			{
				_changeService = _hoverBar.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
				_designTime = true;
			}
		}
		_hoverBar.BarAddIn.PopDownAllChildren();
		_dragControl = _hoverBar.MasterForm;
		if (_dragControl is C1CustomizerForm)
			_dragControl = ((C1CustomizerForm)_dragControl).OwnerForm;
		C1CommandHolder holder = null;
		if (_designTime)
			holder = C1CommandHolder.GetHolder(_hoverBar);
		else
			holder = C1CommandHolder.CommandHolderByForm(_dragControl);
		_mainMenu = C1CommandHolder.CollectMenusAndToolBars(holder, _bars);
		if (C1.Win.Command.BarAddIn.IsCustomizerOpen)
		{
			for (int i = _bars.Count - 1; i >= 0; i--)
			{
				C1ToolBar bar = _bars[i] as C1ToolBar;
				if (bar != null && !(bar.Parent is C1CommandDock) && !(bar.Parent is FloatingCaptionForm))
					_bars.Remove(bar);
			}
		}
		if (holder != null)
		{
			for (int j = 0; j < holder.Commands.Count; j++)
			{
				if (holder.Commands[j] is C1CommandMenu)
					_bars.Add(holder.Commands[j]);
			}
		}
		if (_mainMenu != null)
			_bars.Add(_mainMenu);
		// Starting with the dragged link as the drop link lets a later move invalidate its area
		// once the pointer leaves it.
		_dropLink = _dragLink;
		Cursor = _cursorHover;
		
	}

	internal C1CommandLink DragLink { get { return _dragLink; } }
	internal C1CommandLink HoverLink { get { return _dropLink; } }
	internal bool IsDragActive { get { return _dragging; } }

	protected override void OnMouseUp(MouseEventArgs e)
	{
		if (_dragging)
		{
			// The transaction opens before any change, so the whole drop commits as one unit. Each
			// touched component is announced as changing before the edit and as changed after it.
			if (_designTime) 
				_transaction = _host.CreateTransaction(Strings.DsgnDragLinkTrans);

			_dragging = false;

			Point p = Control.MousePosition;

			_hoverBar = FindBarFromScreenPoint(p);

			if (_hoverBar != null && IsDropAllowed(_hoverBar))
			{
				MakeSurePropertyValueHasChanged((Component)_hoverBar);
				if (_dragBar != _hoverBar)
					MakeSurePropertyValueHasChanged((Component)_dragBar);
				MakeSurePropertyValueHasChanged(_dragLink);
				if (_dragLink.HasNestedControl() && _dragLink.Command is C1CommandControl)
				{
					MakeSurePropertyValueHasChanged(((C1CommandControl)_dragLink.Command));
					MakeSurePropertyValueHasChanged(((C1CommandControl)_dragLink.Command).Control);
				}
				p = _hoverBar.BarAddIn.ScreenPointToClient(p.X, p.Y);
				DropLinkAtPoint(p.X, p.Y);
				if (_dragLink.HasNestedControl() && _dragLink.Command is C1CommandControl)
				{
					NotifyChange(((C1CommandControl)_dragLink.Command).Control);
					NotifyChange((C1CommandControl)_dragLink.Command);
				}
				NotifyChange(_dragLink);
				if (_dragBar != _hoverBar)
					NotifyChange((Component)_dragBar);
				NotifyChange((Component)_hoverBar);
			}
			else if (_dragBar is C1ToolBar)
			{
				MakeSurePropertyValueHasChanged((Component)_dragBar);
				MakeSurePropertyValueHasChanged(_dragLink);
				ClearHover();
				if (C1.Win.Command.BarAddIn.IsCustomizerOpen && _dragBar.CustomizeMode)
				{
					_dragBar.CommandHolder.OnCustomizeLinkRemoved(new CustomizeLinkEventArgs(((C1ToolBar)_dragBar), _dragLink));
				}
				_dragBar.CommandLinks.Remove(_dragLink);
				_dragLink.Dispose();
				NotifyChange(_dragLink);
				NotifyChange(((IC1StyledControl)_dragBar).Control);
			}
			if (_designTime)
				_transaction.Commit();
		}
		Capture = false;
		base.OnMouseUp (e);
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		Point p = Control.MousePosition;

		if (!_dragging)
		{
			if (_start.IsEmpty)
			{
				_start = p;
				return; //Spurious MouseMove caused by displaying context menus.
			}
			else if (Math.Abs(p.X - _start.X) < 4 && Math.Abs(p.Y - _start.Y) < 4)
				return;

			BeginDrag();
		}

		IBarInternal findBar = FindBarFromScreenPoint(p);
		C1CommandLink findLink = null;
		if (findBar != null)
		{
			p = findBar.BarAddIn.ScreenPointToClient(p.X, p.Y);
			findLink = findBar.BarAddIn.CommandLinkAtPoint(p);
			// Hovering a menu link starts a 300 ms timer and skips the highlight update for that
			// move. Later moves over the same link keep the timer running, while moving elsewhere
			// stops it.
			if (findLink != null && findLink.Command is C1CommandMenu && !_timeMenu.Enabled)
			{
				_menuDropLink = findLink;
				_timeMenu.Start();
				return;
			}
		}
		if (_menuDropLink != findLink || findLink == null)
		{
			if (_timeMenu.Enabled)
				_timeMenu.Stop();
			_menuDropLink = null;
		}

		if (IsDropAllowed(findBar))
		{
			Cursor = _cursorHover;
			Rectangle oldDrawAt = Rectangle.Empty;

			if (_dropLink != null)
				oldDrawAt = _dropLink.Bounds;

			// Both the old and the new link areas are invalidated, so only the current target
			// shows the highlight.
			if (_dropLink != findLink)
			{
				_dropLink = findLink;
				if (oldDrawAt != Rectangle.Empty)
					_hoverBar.Invalidate(oldDrawAt);

				_hoverBar = findBar;

				if (_dropLink != null)
					_hoverBar.Invalidate(_dropLink.Bounds);
			}
		}
		else
		{
			Cursor = _cursorDrag;

			Rectangle oldDrawAt = Rectangle.Empty;

			if (_dropLink != null)
				oldDrawAt = _dropLink.Bounds;

			_dropLink = null;

			if (oldDrawAt != Rectangle.Empty)
				_hoverBar.Invalidate(oldDrawAt);

			_hoverBar = null;
		}
	}

	void TimeMenu_Tick(object sender, EventArgs e)
	{
		_timeMenu.Stop();
		C1CommandLink temp = _menuDropLink;
		_menuDropLink = null;
		// The menu opens only if the pending link is still the drop link when the timer fires.
		if (temp == _dropLink)
		{
			temp.Bar.BarAddIn.ParkOnBar();
			temp.Bar.BarAddIn.InvokeCommandLink(temp, BarAddIn.InvokedBy.MouseDown);
		}
	}

	/// <summary>
	/// Returns the first bar in collection order that contains the point and whose control, or its
	/// menu form when it has no control, is visible.
	/// </summary>
	private IBarInternal FindBarFromScreenPoint(Point p)
	{
		foreach (IBarInternal bar in _bars)
		{
			if (bar.ContainsScreenPoint(p))
			{
				Control ctrl = ((IC1StyledControl)bar).Control == null ? bar.MenuForm : ((IC1StyledControl)bar).Control;
				if (ctrl.Visible)
					return bar;
			}
		}

		return null;
	}

	private void DropLinkAtPoint(int x, int y)
	{
		C1CommandLink link = _hoverBar.BarAddIn.CommandLinkAtPoint(x, y);
		ClearHover();
		if (link == _dragLink)
			return;
		if (!C1CommandLink.CanAttachCommand(_dragLink, _dragLink.Command, _hoverBar))
			return;
		 if (C1.Win.Command.BarAddIn.IsCustomizerOpen && _dragBar.CustomizeMode)
		{
			_dragBar.CommandHolder.OnCustomizeLinkRemoved(new CustomizeLinkEventArgs((C1ToolBar)_dragBar, _dragLink));
		}
		// pos is -1 when the point is over no link. Within the same bar it is passed to BeforeTo
		// as is; on another bar the link is appended.
		int pos = _hoverBar.CommandLinks.IndexOf(link);
		if (_dragBar == _hoverBar)
			_dragBar.CommandLinks.BeforeTo(_dragLink, pos);
		else if (pos >= 0)
			_hoverBar.CommandLinks.Insert(pos, _dragLink);
		else
			_hoverBar.CommandLinks.Add(_dragLink);
		_dragLink.Bar.BarAddIn.CurrentCL = _dragLink;

		if (C1.Win.Command.BarAddIn.IsCustomizerOpen && _hoverBar.CustomizeMode)
		{
			_hoverBar.CommandHolder.OnCustomizeLinkAdded(new CustomizeLinkEventArgs((C1ToolBar)_hoverBar, _dragLink));
		}
	}

	/// <summary>
	/// Exceptions from OnComponentChanging are shown in a message box instead of propagating, so
	/// the drop goes on.
	/// </summary>
	private void MakeSurePropertyValueHasChanged(Component toolBar)
	{
		if (_designTime == true && toolBar != null)
		{
			try
			{
				_changeService.OnComponentChanging(toolBar, null);
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message);
			}
		}
	}

	private void NotifyChange(Component toolBar)
	{
		if (_designTime == true && toolBar != null)
			_changeService.OnComponentChanged(toolBar, null, null, null);
	}

	/// <summary>
	/// At design time any bar with AllowDragDrop accepts drops. At run time a toolbar must also be
	/// Movable or Floating, while other bar kinds accept.
	/// </summary>
	private bool IsDropAllowed(IBarInternal findBar)
	{
		if (findBar == null)
			return false;

		if (!findBar.AllowDragDrop)
			return false;

		if (_designTime)
			return  true;

		if (!(findBar is C1ToolBar))
			return true;

		return ((C1ToolBar)findBar).Movable || ((C1ToolBar)findBar).Floating;
	}
}
