// Written for a gap of the first commit: C1CommandDock, the docking container of toolbars and docking tabs.
// Members, names and behaviour are worked out from its callers (MovingForm, DockingGuide, DockLayoutEngine,
// ToolBarLayoutAddIn, DX, the reflectors, FloatingCaptionForm/FloatingCaptionRegistry, C1DockingTab and others).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
	/// <summary>
	/// A container docked to an edge of a form that holds toolbars (<see cref="C1ToolBar"/>) or docking tabs
	/// (<see cref="C1DockingTab"/>) in rows. It sizes itself to its content, lets the toolbars be moved within it,
	/// floated and docked again, and lets docking tabs be dragged to other docks or floated.
	/// </summary>
	[ToolboxItem(true)]
	[DesignerCategory("Form")]
	[C1Description("C1CommandDock", "A container that holds toolbars or docking tabs docked to an edge of a form.")]
	public class C1CommandDock : DockContainer, DockingMasterHost
	{
		#region fields

		// floating toolbars and the docks they come from
		private static readonly FloatingCaptionRegistry s_floatingToolBars = new FloatingCaptionRegistry();

		// how far (in pixels) from a dock a dragged item still docks into it
		private const int SnapMargin = 8;

		private readonly ArrayList _floatingForms = new ArrayList();
		private readonly ArrayList _dockedControls = new ArrayList();
		private readonly Dictionary<Control, float> _percentSizes = new Dictionary<Control, float>();
		private readonly CentralTabMinimumSize _centralTabMinimumSize = new CentralTabMinimumSize();
		private bool _autoSize = true;
		private bool _allowFloat = true;
		private bool _autoDockLeft = true;
		private bool _autoDockTop = true;
		private bool _autoDockRight = true;
		private bool _autoDockBottom = true;
		private bool _autoLayout;
		private bool _autoCreated;
		private DockLayer _layer = DockLayer.Primary;
		private DockingStyle _dockingStyle = DockingStyle.Default;
		private FloatHide _floatHide = FloatHide.Default;
		/// <summary>
		/// 0 means no number has been given yet (see Id).
		/// </summary>
		private int _id;
		/// <summary>
		/// The toolbar being dragged, or null when there is none.
		/// </summary>
		private Control _tempPlace;
		private Point _tempLocation;

		#endregion

		#region ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1CommandDock"/> class.
		/// </summary>
		public C1CommandDock()
		{
			LicenseValidator.Validate(typeof(C1CommandDock), this);
			base.Dock = DockStyle.Top;
		}

		#endregion

		#region public properties

		/// <summary>
		/// Gets or sets whether the dock sizes itself to fit its content.
		/// </summary>
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(true)]
		[C1Category("Layout")]
		[C1Description("C1CommandDock.AutoSize", "Indicates whether the dock sizes itself to fit its content.")]
		public override bool AutoSize
		{
			get { return _autoSize; }
			set { _autoSize = value; }
		}

		/// <summary>
		/// Gets or sets whether the docking tabs of this dock can float.
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("C1CommandDock.AllowFloat", "Indicates whether the docking tabs of this dock can float.")]
		public bool AllowFloat
		{
			get { return _allowFloat; }
			set { _allowFloat = value; }
		}

		/// <summary>
		/// Gets or sets whether docking tabs can be docked to the left edge of the form (a dock is created if needed).
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("C1CommandDock.AutoDockLeft", "Indicates whether docking tabs can be docked to the left edge of the form.")]
		public bool AutoDockLeft
		{
			get { return _autoDockLeft; }
			set { _autoDockLeft = value; }
		}

		/// <summary>
		/// Gets or sets whether docking tabs can be docked to the top edge of the form (a dock is created if needed).
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("C1CommandDock.AutoDockTop", "Indicates whether docking tabs can be docked to the top edge of the form.")]
		public bool AutoDockTop
		{
			get { return _autoDockTop; }
			set { _autoDockTop = value; }
		}

		/// <summary>
		/// Gets or sets whether docking tabs can be docked to the right edge of the form (a dock is created if needed).
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("C1CommandDock.AutoDockRight", "Indicates whether docking tabs can be docked to the right edge of the form.")]
		public bool AutoDockRight
		{
			get { return _autoDockRight; }
			set { _autoDockRight = value; }
		}

		/// <summary>
		/// Gets or sets whether docking tabs can be docked to the bottom edge of the form (a dock is created if needed).
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("C1CommandDock.AutoDockBottom", "Indicates whether docking tabs can be docked to the bottom edge of the form.")]
		public bool AutoDockBottom
		{
			get { return _autoDockBottom; }
			set { _autoDockBottom = value; }
		}

		/// <summary>
		/// Gets or sets whether the Dock and Anchor properties of the children are kept (otherwise they are reset).
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Layout")]
		[C1Description("C1CommandDock.AutoLayout", "Indicates whether the Dock and Anchor properties of the contained controls are kept.")]
		public bool AutoLayout
		{
			get { return _autoLayout; }
			set
			{
				// The layout runs only when the value really changes.
				if (_autoLayout != value)
				{
					_autoLayout = value;
					PerformLayout();
				}
			}
		}

		/// <summary>
		/// Gets the minimum size kept for the central tab when a tab is docked beside it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[C1Category("Layout")]
		[C1Description("C1CommandDock.CentralTabMinimumSize", "The minimum size kept for the central tab when a tab is docked beside it.")]
		public CentralTabMinimumSize CentralTabMinimumSize
		{
			get { return _centralTabMinimumSize; }
		}

		/// <summary>
		/// Gets or sets the layer of the dock: docks of the secondary layer stay at the outer edges of the form.
		/// </summary>
		[DefaultValue(DockLayer.Primary)]
		[C1Category("Layout")]
		[C1Description("C1CommandDock.Layer", "The layer of the dock; docks of the secondary layer stay at the outer edges of the form.")]
		public DockLayer Layer
		{
			get { return _layer; }
			set { _layer = value; }
		}

		/// <summary>
		/// Gets or sets the look of docking operations (guides, splitters, captions).
		/// </summary>
		[DefaultValue(DockingStyle.Default)]
		[C1Category("Appearance")]
		[C1Description("C1CommandDock.DockingStyle", "The look of docking operations (guides, splitters, captions).")]
		public DockingStyle DockingStyle
		{
			get { return _dockingStyle; }
			set
			{
				if (_dockingStyle != value)
				{
					_dockingStyle = value;
					// Only docking tabs are laid out again here. Invalidate(true) then repaints
					// every child.
					foreach (Control c in Controls)
					{
						if (c is C1DockingTab)
							c.PerformLayout();
					}
					Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the floating windows of the dock hide when the form is not active.
		/// </summary>
		[DefaultValue(FloatHide.Default)]
		[C1Category("Behavior")]
		[C1Description("C1CommandDock.FloatHide", "Indicates whether the floating windows of the dock hide when the form is not active.")]
		public FloatHide FloatHide
		{
			get { return _floatHide; }
			set { _floatHide = value; }
		}

		#endregion

		#region internal properties

		/// <summary>
		/// Gets whether the dock was created on demand (by docking a tab to an edge of the form).
		/// </summary>
		internal bool AutoCreated
		{
			get { return _autoCreated; }
		}

		/// <summary>
		/// Gets the floating windows (<see cref="FloatingDockForm"/>) of the docking tabs of this dock.
		/// </summary>
		internal IList FloatingForms
		{
			get { return _floatingForms; }
		}

		/// <summary>
		/// Gets whether the dock lays its rows out horizontally (docked top, bottom or fill).
		/// </summary>
		internal bool Horizontal
		{
			get
			{
				switch (Dock)
				{
					case DockStyle.Left:
					case DockStyle.Right:
						return false;
					case DockStyle.Top:
					case DockStyle.Bottom:
					case DockStyle.Fill:
						return true;
					default:
						// For a dock not docked to an edge, the shape decides the direction, and a
						// square counts as horizontal.
						return Width >= Height;
				}
			}
		}

		/// <summary>
		/// Gets the number that tells this dock from the other docks of its form (saved with the layout).
		/// </summary>
		internal int Id
		{
			get
			{
				if (_id == 0)
				{
					Form form = GetOwnerForm();
					// Without a form the id is not stored, so it is worked out again once the dock
					// is on a form.
					if (form == null)
						return 0;
					int max = 0;
					foreach (C1CommandDock dock in GetDockingTabsRecursive(form, typeof(C1CommandDock), null))
					{
						if (dock != this)
							max = Math.Max(max, dock._id);
					}
					// The number is one more than the highest number already given on the form.
					// With other docks at 1 and 3, this dock gets 4. Docks not yet asked still
					// hold 0 and do not count.
					_id = max + 1;
				}
				return _id;
			}
		}

		/// <summary>
		/// Gets whether the dock lies in the outer band of the form (the secondary layer).
		/// </summary>
		internal bool IsBand1
		{
			// A filling dock is never in the outer band, whatever its layer.
			get { return _layer == DockLayer.Secondary && Dock != DockStyle.Fill; }
		}

		/// <summary>
		/// Gets whether the dock stays at the edge of the form like menus and status bars: an outer dock that
		/// was placed on purpose and not created on demand.
		/// </summary>
		internal bool IsFixedDock
		{
			get { return IsOuterDock && !_autoCreated; }
		}

		/// <summary>
		/// Gets whether the dock belongs at the outer edge of the form: it holds toolbars, or lies in the outer band.
		/// </summary>
		internal bool IsOuterDock
		{
			// A filling dock is never outer, even when it holds toolbars.
			get { return Dock != DockStyle.Fill && (IsBand1 || HasToolBars); }
		}

		/// <summary>
		/// Gets whether auto-hidden docking tabs can move to this dock (it holds no toolbars).
		/// </summary>
		internal bool SupportAutoHiding
		{
			get { return !HasToolBars; }
		}

		/// <summary>
		/// Gets the proportional sizes of the docked tabs (1 is the average size of the tabs of a line).
		/// </summary>
		internal Dictionary<Control, float> ProportionalSizes
		{
			get { return _percentSizes; }
		}

		internal override DockingStyle ContainerDockingStyle
		{
			get { return _dockingStyle; }
		}

		IList DockingMasterHost.DockedControls
		{
			get { return _dockedControls; }
		}

		private bool HasToolBars
		{
			get
			{
				foreach (Control c in Controls)
				{
					if (c is C1ToolBar)
						return true;
				}
				return false;
			}
		}

		#endregion

		#region floating forms

		/// <summary>
		/// Adds a floating window of a docking tab of this dock.
		/// </summary>
		internal void AddForm(FloatingDockForm form)
		{
			if (form != null && !_floatingForms.Contains(form))
				_floatingForms.Add(form);
		}

		/// <summary>
		/// Removes a floating window of a docking tab of this dock.
		/// </summary>
		internal void RemoveForm(FloatingDockForm form)
		{
			_floatingForms.Remove(form);
		}

		/// <summary>
		/// Gets the toolbars of this dock that float.
		/// </summary>
		internal C1Stack GetFloatingControls()
		{
			return s_floatingToolBars.GetDockedChildren(this);
		}

		/// <summary>
		/// Gets the floating toolbars of the form.
		/// </summary>
		internal static C1Stack GetFloatingToolBars(Form form)
		{
			return form == null ? new C1Stack() : s_floatingToolBars.GetFormChildren(form);
		}

		#endregion

		#region moving, docking and floating of children

		/// <summary>
		/// Moves a child of the dock to the location (in client coordinates); the other children make room.
		/// </summary>
		internal new void Move(Control control, Point location)
		{
			if (control == null || control.Parent != this)
				return;

			if (control is C1ToolBar)
				((C1ToolBar)control).LayoutAnchor = location;
			else if (control is C1DockingTab)
				tabShowing = (C1DockingTab)control;

			PlaceControl(control, location);
			PerformLayout(control, "Location");
		}

		/// <summary>
		/// Notes the place of a toolbar when the user starts dragging it.
		/// </summary>
		internal void AddTempPlace(Control bar)
		{
			_tempPlace = bar;
			_tempLocation = bar.Location;
		}

		/// <summary>
		/// Places a toolbar where the user dropped it; if it was dropped outside the dock it goes back to its place.
		/// </summary>
		internal void OnEndDock(Control bar)
		{
			if (bar == null || bar.Parent != this)
				return;

			C1ToolBar toolBar = bar as C1ToolBar;
			// The anchor holds the place last asked for, which the layout may have moved the bar
			// away from. Location is used when there is no anchor.
			Point location = (toolBar != null && toolBar.LayoutAnchor.HasValue) ? toolBar.LayoutAnchor.Value : bar.Location;
			// A drop that misses the client area returns the bar to the place noted by
			// AddTempPlace, but only for the bar that was noted.
			if (bar == _tempPlace && !ClientRectangle.IntersectsWith(new Rectangle(location, bar.Size)))
				location = _tempLocation;
			// The noted place is used once, so a later drop cannot return the bar to an old
			// position.
			_tempPlace = null;

			Move(bar, location);
		}

		/// <summary>
		/// Docks the child (a toolbar of this dock, docked or floating) into the dock under the screen point,
		/// or floats it there if no dock is under the point.
		/// </summary>
		internal void DockOrFloatChild(Control child, Point screenPoint)
		{
			if (child == null)
				return;

			Form owner = GetOwnerForm();
			C1CommandDock target = FindToolBarDock(owner, screenPoint, child);
			if (target != null)
			{
				Point location = target.PointToClient(screenPoint);
				// Only the position along the dock is clamped to 0. Across the dock the point may
				// lie in the snap margin outside the bounds.
				if (target.Horizontal)
					location.X = Math.Max(0, location.X);
				else
					location.Y = Math.Max(0, location.Y);

				// The child is added to the target before its caption window closes. Closing a
				// shown form disposes the controls still inside it, so the other order would
				// dispose the toolbar.
				if (child.Parent != target)
				{
					FloatingCaptionForm caption = child.Parent as FloatingCaptionForm;
					target.Controls.Add(child);
					if (caption != null)
					{
						caption.EndDrag();
						s_floatingToolBars.Unregister(caption);
						caption.Close();
					}
				}
				target.Move(child, location);
				return;
			}

			// A toolbar that is already floating stays in its window when it is not over a dock.
			// No second caption window is made.
			if (child.Parent is FloatingCaptionForm || owner == null || !_allowFloat)
				return;
			C1ToolBar toolBar = child as C1ToolBar;
			if (toolBar != null && !toolBar.Movable)
				return;

			FloatingCaptionForm form = new FloatingCaptionForm(owner, screenPoint, this);
			s_floatingToolBars.Register(this, form);
			form.Controls.Add(child);
			form.ShowWithoutActivate();
			// The window is made visible in case showing it without activation left it hidden.
			if (!form.Visible)
				form.Visible = true;
		}

		/// <summary>
		/// Gets the bounds for a new toolbar of the given size: a free place in a row, or a new row.
		/// </summary>
		internal Rectangle AdjustBoundsToBeAdded(Size size)
		{
			Rectangle bounds = RowLayout.FindFreeRectangle(size);
			if (bounds.IsEmpty)
				bounds = new Rectangle(Horizontal ? new Point(0, ContentThickness) : new Point(ContentThickness, 0), size);
			return bounds;
		}

		/// <summary>
		/// Lays the toolbars out again from their current places (after a toolbar was added or rendered anew).
		/// </summary>
		internal void RearrangeRenderedToolBars()
		{
			foreach (Control c in Controls)
			{
				C1ToolBar toolBar = c as C1ToolBar;
				// The anchors are set to the current places, so the new layout starts from where
				// the bars are now.
				if (toolBar != null)
					toolBar.LayoutAnchor = toolBar.Location;
			}
			PerformLayout();
			Invalidate(true);
		}

		#endregion

		#region docking tabs

		/// <summary>
		/// Lays the dock out anew and sizes it to its children again (after a tab got its bounds back from auto-hide).
		/// </summary>
		internal void ResetLayout()
		{
			FromLocationSet = false;
			PerformLayout();
		}

		/// <summary>
		/// Lays the dock out again after a docking tab changed its auto-hide state.
		/// </summary>
		internal void NotifyDockingTabChanged()
		{
			RecordProportionalSizes();
			PerformLayout();
		}

		/// <summary>
		/// Gets the place for a docking tab that comes (back) into the dock: after the last movable item.
		/// </summary>
		internal Point GetInitLocation(C1DockingTab tab)
		{
			return RowLayout.GetInsertionPoint(tab);
		}

		/// <summary>
		/// Gets the size of the content of the dock: its length along the edge, and the thickness of its rows.
		/// </summary>
		internal Size GetContentSize()
		{
			Size client = ClientSize;
			return Horizontal ? new Size(client.Width, ContentThickness) : new Size(ContentThickness, client.Height);
		}

		/// <summary>
		/// Gets the size a new docking tab can take in the dock.
		/// </summary>
		internal Size GetAvailableSize()
		{
			Size size = ClientSize;
			if (Parent != null)
			{
				Size parent = Parent.ClientSize;
				// A new tab may take up to half of the parent across the edge, even when the dock
				// is thinner. An empty dock in a parent 600 high offers 300.
				if (Horizontal)
					size.Height = Math.Max(size.Height, parent.Height / 2);
				else
					size.Width = Math.Max(size.Width, parent.Width / 2);
			}
			return size;
		}

		/// <summary>
		/// Gets the smallest size a docked tab can be resized to (a caption and a tab strip).
		/// </summary>
		internal Size GetMinSize()
		{
			// With a caption height of 18 and a font height of 13, the minimum is max(36, 39) = 39
			// in both directions.
			int min = Math.Max(SystemInformation.ToolWindowCaptionHeight * 2, Font.Height * 3);
			return new Size(min, min);
		}

		/// <summary>
		/// Gets the dock docked to the given edge beside this dock (in the same parent); if there is none and
		/// <paramref name="create"/> is true, creates one when docking to that edge is allowed.
		/// </summary>
		internal C1CommandDock GetSideDock(DockStyle side, bool create)
		{
			Control parent = Parent;
			if (parent == null)
				return null;

			// the innermost dock of that edge (the one with the lowest child index is docked last)
			foreach (Control c in parent.Controls)
			{
				C1CommandDock dock = c as C1CommandDock;
				// Docks of toolbars are passed over, because they do not support auto-hidden tabs.
				if (dock != null && dock.Dock == side && dock.SupportAutoHiding)
					return dock;
			}

			// Fill and None are never created. CanAutoDock also refuses them.
			if (!create || side == DockStyle.Fill || side == DockStyle.None || !CanAutoDock(side))
				return null;

			C1CommandDock created = new C1CommandDock();
			// A dock made on demand is never fixed (see IsFixedDock). It takes the docking
			// settings of this dock and starts empty so that it grows from its content.
			created._autoCreated = true;
			created.Dock = side;
			created._dockingStyle = _dockingStyle;
			created._allowFloat = _allowFloat;
			created._floatHide = _floatHide;
			created._autoDockLeft = _autoDockLeft;
			created._autoDockTop = _autoDockTop;
			created._autoDockRight = _autoDockRight;
			created._autoDockBottom = _autoDockBottom;
			created.BackColor = BackColor;
			created.Size = Size.Empty;
			parent.Controls.Add(created);
			PlaceInsideBars(created);
			return created;
		}

		/// <summary>
		/// Gets the dock under the screen point (on the form of this dock) that can take the dragged docking tab.
		/// </summary>
		internal Control FindDockPane(Point screenPoint, C1DockingTab draggedTab)
		{
			Form form = GetOwnerForm();
			if (form == null)
				return null;

			foreach (C1CommandDock dock in GetDockingTabsRecursive(form, typeof(C1CommandDock), null))
			{
				if (!dock.Visible || !dock.SupportAutoHiding || dock.Parent == null)
					continue;
				// A dock whose only child is the dragged tab is skipped, so the tab is not dropped
				// back into the dock it alone fills.
				if (draggedTab != null && dock.Controls.Count == 1 && dock.Controls[0] == draggedTab)
					continue;
				// Bounds are widened only across the edge, by SnapMargin. A dock of zero height at
				// y = 100 still takes points from y = 92 to y = 108.
				Rectangle bounds = dock.Parent.RectangleToScreen(dock.Bounds);
				if (dock.Horizontal)
					bounds.Inflate(0, SnapMargin);
				else
					bounds.Inflate(SnapMargin, 0);
				if (bounds.Contains(screenPoint))
					return dock;
			}
			return null;
		}

		/// <summary>
		/// Gets the dock of the same form with the given name (the dock a docking tab goes back to).
		/// </summary>
		internal C1CommandDock FindDock(string name)
		{
			return SearchForDock(name);
		}

		/// <summary>
		/// Gets the dock of the form with the given id and name.
		/// </summary>
		internal C1CommandDock SearchForDock(int id, string name)
		{
			Form form = GetOwnerForm();
			if (form == null)
				return null;
			foreach (C1CommandDock dock in GetDockingTabsRecursive(form, typeof(C1CommandDock), null))
			{
				if (dock.Id == id && dock.Name == name)
					return dock;
			}
			return null;
		}

		/// <summary>
		/// Gets the dock of the form with the given name.
		/// </summary>
		internal C1CommandDock SearchForDock(string name)
		{
			Form form = GetOwnerForm();
			if (form == null || MiscHelper.IsEmptyString(name))
				return null;
			foreach (C1CommandDock dock in GetDockingTabsRecursive(form, typeof(C1CommandDock), null))
			{
				if (dock.Name == name)
					return dock;
			}
			return null;
		}

		/// <summary>
		/// Records the proportional sizes of the docked tabs of each line after the fixed rows were arranged.
		/// </summary>
		internal override void RecordProportionalSizes()
		{
			_percentSizes.Clear();
			int clientLength = Horizontal ? ClientSize.Width : ClientSize.Height;
			// The table is cleared before this check, so a dock with no length keeps no sizes at
			// all. Dividing by zero would give infinite values instead.
			if (clientLength <= 0)
				return;

			// Pass 0 takes the locked tabs of the first line and pass 1 the wrapped ones, so each
			// line is scaled by its own tab count.
			for (int pass = 0; pass < 2; pass++)
			{
				bool wrapped = pass == 1;
				List<Control> tabs = new List<Control>();
				foreach (Control c in Controls)
				{
					C1DockingTab tab = c as C1DockingTab;
					if (tab != null && tab.IsLocked && WrappedControls.Contains(tab) == wrapped)
						tabs.Add(tab);
				}
				foreach (Control tab in tabs)
				{
					int length = Horizontal ? tab.Width : tab.Height;
					// Each line is measured against the average tab of that line. With a client
					// length of 600 and three tabs, a tab 200 long gets 200 * 3 / 600 = 1.0, and
					// one 300 long gets 1.5.
					_percentSizes[tab] = (float)length * tabs.Count / clientLength;
				}
			}
		}

		#endregion

		#region static helpers

		/// <summary>
		/// Gets the outermost controls of the type under the parent (not looking into controls of the stop type).
		/// </summary>
		internal static C1Stack GetControls(Control parent, Type type, Type stopType)
		{
			C1Stack result = new C1Stack();
			if (parent != null)
				Collect(parent, type, stopType, true, result);
			return result;
		}

		/// <summary>
		/// Gets all the controls of the type under the parent, and in the floating windows the form owns.
		/// </summary>
		internal static C1Stack GetControlsRecursive(Control parent, Type type, Type stopType)
		{
			C1Stack result = new C1Stack();
			if (parent == null)
				return result;
			Collect(parent, type, stopType, false, result);
			Form form = parent as Form;
			if (form != null)
			{
				foreach (Form owned in form.OwnedForms)
				{
					// Only the floating windows of docks and toolbars among the owned forms are
					// searched.
					if (owned is FloatingDockForm || owned is FloatingCaptionForm)
						Collect(owned, type, stopType, false, result);
				}
			}
			return result;
		}

		/// <summary>
		/// Gets all the controls of the type under the parent (not looking into controls of the stop type).
		/// </summary>
		internal static C1Stack GetDockingTabsRecursive(Control parent, Type type, Type stopType)
		{
			C1Stack result = new C1Stack();
			if (parent != null)
				Collect(parent, type, stopType, false, result);
			return result;
		}

		/// <summary>
		/// Gets the docks under the owner that can take a new toolbar (no docking tabs, not filling),
		/// the best one last.
		/// </summary>
		internal static C1Stack GetSafeDock(Control owner, Type type, Type stopType)
		{
			C1Stack result = new C1Stack();
			if (owner == null)
				return result;

			ArrayList candidates = new ArrayList();
			foreach (Control c in GetControls(owner, type, stopType))
			{
				C1CommandDock dock = c as C1CommandDock;
				if (dock != null && dock.Parent != null && !dock.HasDockingTabs && dock.Dock != DockStyle.Fill)
					candidates.Add(new CommandDockOrder(dock));
			}
			candidates.Sort();
			foreach (CommandDockOrder order in candidates)
				result.Push(order.dock);
			return result;
		}

		/// <summary>
		/// Applies the current look and feel to the toolbars, docking tabs and docks under the owner.
		/// </summary>
		internal static void UpdateLookAndFeel(Control owner)
		{
			if (owner == null)
				return;
			foreach (Control c in owner.Controls)
			{
				C1CommandDock dock = c as C1CommandDock;
				if (dock != null)
				{
					// Floating toolbars lie outside the control tree of the form, so they are
					// reached through the registry.
					foreach (Control floating in dock.GetFloatingControls())
						Refresh(floating);
				}
				if (c is C1ToolBar || c is C1DockingTab || dock != null)
					Refresh(c);
				// Child forms inside an MdiClient are not visited.
				if (!(c is MdiClient) && c.Controls.Count > 0)
					UpdateLookAndFeel(c);
			}
		}

		private static void Refresh(Control c)
		{
			c.PerformLayout();
			c.Invalidate(true);
		}

		private static void Collect(Control parent, Type type, Type stopType, bool outermostOnly, C1Stack result)
		{
			foreach (Control c in parent.Controls)
			{
				bool match = type.IsInstanceOfType(c);
				if (match)
					result.Push(c);
				// Nothing inside an MdiClient or a stop-type control is searched, though the stop
				// control itself is still collected if it matches. With outermostOnly, matches
				// nested inside a match are skipped.
				if ((match && outermostOnly) || c is MdiClient || (stopType != null && stopType.IsInstanceOfType(c)))
					continue;
				if (c.Controls.Count > 0)
					Collect(c, type, stopType, outermostOnly, result);
			}
		}

		#endregion

		#region implementation

		/// <summary>
		/// The dock's children: a dock holds either toolbars or docking tabs, so a control of the other kind is
		/// refused before it is added.
		/// </summary>
		private class CommandDockControlCollection : Control.ControlCollection
		{
			private readonly C1CommandDock owner;

			public CommandDockControlCollection(C1CommandDock owner)
				: base(owner) { this.owner = owner; }

			public override void Add(Control value)
			{
				// The check runs before base.Add, so a dock never holds toolbars and docking tabs
				// together. Adding the wrong kind throws InvalidOperationException.
				if ((value is C1DockingTab && owner.HasToolBars) || (value is C1ToolBar && owner.HasDockingTabs))
					throw new InvalidOperationException(Strings.BothToolbarAndDockingTab);
				base.Add(value);
			}
		}

		/// <summary>
		/// Creates the collection that refuses a toolbar in a dock of docking tabs and a docking tab in a dock
		/// of toolbars.
		/// </summary>
		protected override Control.ControlCollection CreateControlsInstance()
		{
			return new CommandDockControlCollection(this);
		}

		/// <summary>
		/// Raises the ControlAdded event: a docking tab takes this dock as its master dock.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			C1DockingTab tab = e.Control as C1DockingTab;
			if (tab != null)
			{
				// The dock places its tabs itself, so any Dock setting of the tab is cleared.
				if (tab.Dock != DockStyle.None)
					tab.Dock = DockStyle.None;
				// A tab that already has a master dock keeps it when it moves here.
				if (tab.MasterDock == null)
					tab.MasterDock = this;
			}
			base.OnControlAdded(e);
		}

		/// <summary>
		/// Raises the ControlRemoved event and forgets the removed control.
		/// </summary>
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			// Entries for the removed control are dropped so that no reference to it stays in the
			// dock.
			_percentSizes.Remove(e.Control);
			if (_tempPlace == e.Control)
				_tempPlace = null;
			base.OnControlRemoved(e);
		}

		/// <summary>
		/// Raises the DockChanged event and lays the rows out in the new direction.
		/// </summary>
		protected override void OnDockChanged(EventArgs e)
		{
			base.OnDockChanged(e);
			PerformLayout();
		}

		/// <summary>
		/// Releases the resources used by the dock.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The floating registry is static and outlives the dock, so this dock's entries
				// are removed here.
				FloatingDockForm.ClearOwnedDock(this);
				s_floatingToolBars.ClearDock(this);
				_floatingForms.Clear();
				_dockedControls.Clear();
				_percentSizes.Clear();
			}
			base.Dispose(disposing);
		}

		// the form the dock belongs to (the owner form when the dock lies in a floating window)
		private Form GetOwnerForm()
		{
			Form form = FindForm();
			// The owner chain is followed from floating windows up to the main form. It stops at a
			// window with no owner or one that owns itself.
			while (form != null)
			{
				Form owner = null;
				if (form is FloatingDockForm)
					owner = ((FloatingDockForm)form).OwnerForm;
				else if (form is FloatingCaptionForm)
					owner = ((FloatingCaptionForm)form).OwnerForm;
				if (owner == null || owner == form)
					break;
				form = owner;
			}
			return form;
		}

		private bool CanAutoDock(DockStyle side)
		{
			switch (side)
			{
				case DockStyle.Left:
					return _autoDockLeft;
				case DockStyle.Top:
					return _autoDockTop;
				case DockStyle.Right:
					return _autoDockRight;
				case DockStyle.Bottom:
					return _autoDockBottom;
				default:
					return false;
			}
		}

		// the dock under the screen point that can take the toolbar: this dock first, then the others of the form
		private C1CommandDock FindToolBarDock(Form form, Point screenPoint, Control child)
		{
			if (AcceptsToolBarAt(this, screenPoint, child))
				return this;
			if (form == null)
				return null;
			foreach (C1CommandDock dock in GetDockingTabsRecursive(form, typeof(C1CommandDock), null))
			{
				if (dock != this && AcceptsToolBarAt(dock, screenPoint, child))
					return dock;
			}
			return null;
		}

		private static bool AcceptsToolBarAt(C1CommandDock dock, Point screenPoint, Control child)
		{
			if (!dock.Visible || dock.HasDockingTabs || dock.Parent == null || dock.Dock == DockStyle.Fill)
				return false;
			Rectangle bounds = dock.Parent.RectangleToScreen(dock.Bounds);
			if (dock.Horizontal)
				bounds.Inflate(0, Math.Max(SnapMargin, child.Height));
			else
				bounds.Inflate(Math.Max(SnapMargin, child.Width), 0);
			return bounds.Contains(screenPoint);
		}

		// keeps menus, ribbons, status bars and outer docks outside a dock created on demand
		private static void PlaceInsideBars(C1CommandDock dock)
		{
			Control.ControlCollection controls = dock.Parent.Controls;
			// A control added last has the highest child index, and high indexes are docked first.
			// The new dock is moved below the run of bars and outer docks at the top of the list,
			// so it is laid out inside them.
			int target = controls.GetChildIndex(dock);
			for (int j = controls.Count - 1; j >= 0; j--)
			{
				Control c = controls[j];
				if (c == dock)
					continue;
				string typeName = c.GetType().Name;
				// Menus, ribbons and status bars are known only by their type name, and they count
				// only when docked to the top or bottom.
				bool bar = (typeName.Contains("Menu") || typeName.Contains("Ribbon") || c is StatusStrip || typeName.Contains("StatusBar"))
					&& (c.Dock == DockStyle.Top || c.Dock == DockStyle.Bottom);
				bool outer = c is C1CommandDock && ((C1CommandDock)c).IsOuterDock;
				// The walk stops at the first other control, so only an unbroken run of bars at
				// the highest indexes is passed.
				if (!bar && !outer)
					break;
				target = j;
			}
			controls.SetChildIndex(dock, target);
		}

		#endregion
	}
}
