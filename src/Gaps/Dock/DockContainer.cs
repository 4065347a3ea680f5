// Written for a gap of the first commit: DockContainer, the base of C1CommandDock. It holds the row layout state that
// DockLayoutEngine, ControlPlacementTracker and DockLayoutItem read.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using C1.Win.Command;

/// <summary>
/// The base of <see cref="C1CommandDock"/>: a control docked to an edge of its parent that lays its children
/// (toolbars and docking tabs) out in rows with a <see cref="DockLayoutEngine"/>.
/// </summary>
[ToolboxItem(false)]
public abstract class DockContainer : Control
{
	#region fields

	private DockLayoutEngine _layoutEngine;
	private readonly List<Control> _wrappedControls = new List<Control>();
	private readonly List<Control> _clientControls = new List<Control>();
	private int _layoutNesting;
	private int _contentThickness;
	private bool _fromLocationSet;
	private bool _sizingToContent;
	private Control _placedControl;
	private Point _placedLocation;

	/// <summary>
	/// The docking tab being shown at a new place; while it is set, a layout pass keeps the list of wrapped controls.
	/// </summary>
	internal C1DockingTab tabShowing;

	#endregion

	#region ctor

	/// <summary>
	/// Initializes a new instance of the <see cref="DockContainer"/> class.
	/// </summary>
	protected DockContainer()
	{
		// Double buffering cuts flicker while rows are redrawn, and ResizeRedraw repaints the
		// whole dock on every resize, not only the newly exposed strip.
		SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
	}

	#endregion

	#region properties

	/// <summary>
	/// Gets the layout engine that arranges the children of the dock in rows.
	/// </summary>
	public override LayoutEngine LayoutEngine
	{
		get
		{
			// The engine is made on first use and then kept for the life of the dock. RowLayout
			// casts it, so this getter must keep returning a DockLayoutEngine.
			if (_layoutEngine == null)
				_layoutEngine = new DockLayoutEngine(this);
			return _layoutEngine;
		}
	}

	internal DockLayoutEngine RowLayout
	{
		get { return (DockLayoutEngine)LayoutEngine; }
	}

	/// <summary>
	/// Gets whether the dock is in design mode (DockLayoutEngine reads it).
	/// </summary>
	internal new bool DesignMode
	{
		get { return base.DesignMode; }
	}

	/// <summary>
	/// Gets the children that are neither toolbars nor docking tabs; the layout puts them after the others.
	/// </summary>
	internal List<Control> ClientControls
	{
		get { return _clientControls; }
	}

	/// <summary>
	/// Gets the area the children must fill for the layout to count as packed.
	/// </summary>
	internal Rectangle FitRect
	{
		get { return ClientRectangle; }
	}

	/// <summary>
	/// Gets the controls that lie on a further line of the dock (a tab put back below the first line is added here).
	/// </summary>
	internal List<Control> Forms
	{
		// Forms and WrappedControls return the same list, so a change made through one shows
		// through the other.
		get { return _wrappedControls; }
	}

	/// <summary>
	/// Gets or sets whether a child is being moved out of the dock; no layout pass runs meanwhile.
	/// </summary>
	internal bool IsRemovingControl { get; set; }

	/// <summary>
	/// Gets whether a packed layout seen before is applied again when the same children show again.
	/// </summary>
	internal bool SnapOnRealign
	{
		// A packed layout is applied again only when the dock holds docking tabs.
		get { return HasDockingTabs; }
	}

	#endregion

	#region members used by DockLayoutEngine

	/// <summary>Records the proportional sizes of the docked tabs after the fixed rows were arranged.</summary>
	internal abstract void RecordProportionalSizes();

	/// <summary>Gets the controls that lie on a further line of the dock.</summary>
	internal List<Control> WrappedControls
	{
		get { return _wrappedControls; }
	}

	/// <summary>Gets whether the list of wrapped controls is kept in this layout pass.</summary>
	internal bool KeepsWrappedControls
	{
		get { return tabShowing != null; }
	}

	/// <summary>Gets or sets the thickness of the content found by the last layout pass.</summary>
	internal int ContentThickness
	{
		get { return _contentThickness; }
		set { _contentThickness = value; }
	}

	/// <summary>Gets or sets the size of the dock.</summary>
	internal Size ContentSize
	{
		get { return ClientSize; }
		set
		{
			// The flag lets OnResize tell a size set by the layout from a size set from outside.
			// The finally clears it even if setting ClientSize throws; otherwise later outside
			// resizes would be taken for layout ones.
			_sizingToContent = true;
			try
			{
				ClientSize = value;
			}
			finally
			{
				_sizingToContent = false;
			}
		}
	}

	/// <summary>Gets the docking style of the dock.</summary>
	internal abstract DockingStyle ContainerDockingStyle { get; }

	/// <summary>Gets whether a layout pass must stop early (nested pass, or a child being moved out).</summary>
	internal bool IsLayoutBlocked
	{
		// OnLayout counts up before the layout runs, so the outermost pass sees 1. A pass started
		// from inside it, for example by setting ContentSize, sees 2 and stops.
		get { return _layoutNesting > 1 || IsRemovingControl; }
	}

	/// <summary>Gets whether the dock holds docking tabs.</summary>
	internal bool HasDockingTabs
	{
		get
		{
			// This scans every child on each call, and OnResize calls it on every resize.
			foreach (Control c in Controls)
			{
				if (c is C1DockingTab)
					return true;
			}
			return false;
		}
	}

	/// <summary>Gets or sets the control to place at <see cref="PlacedLocation"/> in the next layout pass.</summary>
	internal Control PlacedControl
	{
		get { return _placedControl; }
		set { _placedControl = value; }
	}

	/// <summary>Gets the location where <see cref="PlacedControl"/> is placed.</summary>
	internal Point PlacedLocation
	{
		get { return _placedLocation; }
	}

	/// <summary>Gets or sets whether the current layout pass comes from a location set on purpose (a reset or a restore).</summary>
	internal bool FromLocationSet
	{
		get { return _fromLocationSet; }
		set { _fromLocationSet = value; }
	}

	/// <summary>Gets or sets the size the dock keeps when it has no content.</summary>
	internal Size EmptySize
	{
		get { return ClientSize; }
		// Unlike ContentSize, this setter does not mark the size as set by the layout. With
		// docking tabs, OnResize therefore takes it as a size from outside.
		set { ClientSize = value; }
	}

	#endregion

	#region implementation

	/// <summary>
	/// Asks for the child to be placed at the location in the next layout pass.
	/// </summary>
	internal void PlaceControl(Control control, Point location)
	{
		_placedControl = control;
		_placedLocation = location;
	}

	/// <summary>
	/// Raises the Layout event and lays the children out in rows.
	/// </summary>
	protected override void OnLayout(LayoutEventArgs levent)
	{
		_layoutNesting++;
		try
		{
			base.OnLayout(levent);
		}
		finally
		{
			_layoutNesting--;
			// The per-pass state is cleared only when the outermost pass ends, so nested passes
			// still see the flags the outer pass set. The finally keeps the count balanced if the
			// layout throws.
			if (_layoutNesting == 0)
			{
				_fromLocationSet = false;
				tabShowing = null;
			}
		}
	}

	/// <summary>
	/// Raises the Resize event. A size set from outside (in code, by a splitter or the form) passes to the docked
	/// tabs: the layout pass that follows lays them out from the dock's size instead of sizing the dock to them.
	/// </summary>
	protected override void OnResize(System.EventArgs e)
	{
		if (!_sizingToContent && HasDockingTabs)
			_fromLocationSet = true;
		base.OnResize(e);
	}

	/// <summary>
	/// Raises the ControlAdded event and notes the client controls.
	/// </summary>
	protected override void OnControlAdded(ControlEventArgs e)
	{
		// Toolbars and docking tabs are laid out by kind and never enter this list. The Contains
		// check keeps a control that is added again from being listed twice.
		if (!(e.Control is C1ToolBar) && !(e.Control is C1DockingTab) && !_clientControls.Contains(e.Control))
			_clientControls.Add(e.Control);
		base.OnControlAdded(e);
	}

	/// <summary>
	/// Raises the ControlRemoved event and forgets the removed control.
	/// </summary>
	protected override void OnControlRemoved(ControlEventArgs e)
	{
		_clientControls.Remove(e.Control);
		_wrappedControls.Remove(e.Control);
		// Clearing these references keeps the next pass from placing, or keeping the wrapped list
		// for, a control that is no longer a child.
		if (_placedControl == e.Control)
			_placedControl = null;
		if (tabShowing == e.Control)
			tabShowing = null;
		base.OnControlRemoved(e);
	}

	#endregion
}
