using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.Command
{
	#region FloatingWindowCreatedEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1.Win.Command.C1DockingTab.FloatingWindowCreated"/> event.
	/// </summary>
	public class FloatingWindowCreatedEventArgs : EventArgs
	{
		private readonly Form _form;
	
		/// <summary>
		/// The constructor is internal, so only this assembly raises FloatingWindowCreated with a
		/// form. Handlers receive that form read-only.
		/// </summary>
		internal FloatingWindowCreatedEventArgs(Form form)
		{
			_form = form;
		}

		/// <summary>
		/// Gets the form hosting the floating DockingTab.
		/// </summary>
		public Form Form
		{
			get { return _form; }
		}
	}

	#endregion

	#region FloatingEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1.Win.Command.C1DockingTab.Floating"/> event.
	/// </summary>
	public class FloatingEventArgs : CancelEventArgs
	{
		private const FormBorderStyle DefaultFormBorderStyle = FormBorderStyle.SizableToolWindow;
		private const System.Boolean DefaultMaximizeBox = false;

		private readonly C1DockingTab _dockingTab;
		private readonly C1DockingTabPage _dockingTabPage;

		internal FloatingEventArgs(C1DockingTab dockingTab, C1DockingTabPage dockingTabPage)
		{
			_dockingTab = dockingTab;
			_dockingTabPage = dockingTabPage;
			// The defaults are applied here so that a Floating handler starts from a sizable tool
			// window without a maximize box. The handler changes the floating form's chrome only
			// by overriding these values.
			this.FormBorderStyle = DefaultFormBorderStyle;
			this.MaximizeBox = DefaultMaximizeBox;
		}

		/// <summary>
		/// Gets the docking tab control that is being floated at design time.
		/// </summary>
		public C1DockingTab DockingTab
		{
			get { return _dockingTab; }
		}

		/// <summary>
		/// Gets the docking tab page that is being floated at design time.
		/// </summary>
		public C1DockingTabPage DockingTabPage
		{
			get
			{
				// An explicitly supplied page wins. Otherwise a tab with exactly one page yields
				// that page and any other count yields the selected tab. The result is null only
				// when neither a page nor a tab was given.
				if (_dockingTabPage != null)
					return _dockingTabPage;

				if (_dockingTab != null)
				{
					if (_dockingTab.TabPages.Count == 1)
						return _dockingTab.TabPages[0];
					else
						return _dockingTab.SelectedTab;
				}

				return null;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="P:FormBorderStyle"/> of the <see cref="P:Form"/>.
		/// </summary>
		public FormBorderStyle FormBorderStyle { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="P:MaximizeBox"/> property of the <see cref="P:Form"/>.
		/// </summary>
		public bool MaximizeBox { get; set; }
	}

	#endregion

	#region DraggedEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1.Win.Command.C1DockingTab.Dragged"/> event.
	/// </summary>
	public class DraggedEventArgs : EventArgs
	{
		/// <summary>
		/// The properties are get-only and set once here, so handlers of Dragged see a fixed
		/// snapshot of the move.
		/// </summary>
		internal DraggedEventArgs(C1DockingTab dockingTab, C1CommandDock sourceDock)
		{
			this.DockingTab = dockingTab;
			this.SourceDock = sourceDock;
			// The destination is read from the tab's parent at construction time, so these args
			// must be created after the drop has reparented the tab. It is null when that parent
			// is not a C1CommandDock. A null dockingTab throws here.
			this.DestinationDock = dockingTab.Parent as C1CommandDock;
		}

		/// <summary>
		/// Gets the docking tab control that heas been dragged.
		/// </summary>
		public C1DockingTab DockingTab { get; }

		/// <summary>
		/// Gets the source docking container control before the dragging operation took place.
		/// </summary>
		public C1CommandDock SourceDock { get; }

		/// <summary>
		/// Gets the destination docking container control after the dropping has been done.
		/// </summary>
		public C1CommandDock DestinationDock { get; }
	}

	#endregion

	#region ResizingEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1.Win.Command.C1DockingTab.Resizing"/> event.
	/// </summary>
	public class ResizingEventArgs : CancelEventArgs
	{
		/// <summary>
		/// The setters are private, so a Resizing handler can only cancel through Cancel. It cannot
		/// redirect the control or the side being resized.
		/// </summary>
		internal ResizingEventArgs(C1DockingTab dockingTab, AnchorStyles side)
		{
			this.Control = dockingTab;
			this.Side = side;
		}

		/// <summary>
		/// Gets the docking tab bar control being resized.
		/// </summary>
		public C1DockingTab Control { get; private set; }

		/// <summary>
		/// Gets the side that is resizing.
		/// </summary>
		public AnchorStyles Side { get; private set; }
	}

	#endregion

	#region ResizeEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1.Win.Command.C1DockingTab.Resize"/> event.
	/// </summary>
	public class ResizeEventArgs : CancelEventArgs
	{
		/// <summary>
		/// The control and the neighbor are typed as Control rather than C1DockingTab, so handlers
		/// must cast before using docking-tab members.
		/// </summary>
		internal ResizeEventArgs(Control ctrl, AnchorStyles side, Size newSize, Control neighbor)
		{
			this.Control = ctrl;
			this.Side = side;
			this.NewSize = newSize;
			this.Neighbor = neighbor;
		}

		/// <summary>
		/// Gets the docking tab bar control being resized.
		/// </summary>
		public Control Control { get; private set; }

		/// <summary>
		/// Gets the side that is resizing.
		/// </summary>
		public AnchorStyles Side { get; private set; }

		/// <summary>
		/// Gets the new size of the docking tab bar control.
		/// </summary>
		public Size NewSize { get; private set; }

		/// <summary>
		/// Gets the neighboring docking tab bar control.
		/// </summary>
		public Control Neighbor { get; private set; }
	}

	#endregion

	#region AllowDropEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1.Win.Command.C1DockingTab.AllowDrop"/> event.
	/// </summary>
	public class AllowDropEventArgs : CancelEventArgs
	{
		private readonly C1CommandDock _targetCommandDock;
		private readonly C1DockingTab _targetDockingTab;
		/// <summary>
		/// Rectangle is a value type, so the bounds are a copy fixed at construction. Later layout
		/// changes do not update them.
		/// </summary>
		private readonly Rectangle _targetBounds;
		private readonly C1DockingTab _sourceDockingTab;
		private readonly C1DockingTabPage _sourceDockingTabPage;
		private DockStyle _targetDockStyle;

		/// <summary>
		/// AllowDrop derives from CancelEventArgs, so a handler decides whether the drop happens
		/// through Cancel. The target and source members only describe the candidate drop.
		/// </summary>
		internal AllowDropEventArgs(C1CommandDock targetCommandDock, C1DockingTab targetDockingTab, Rectangle targetBounds, DockStyle targetDockStyle, C1DockingTab sourceDockingTab, C1DockingTabPage sourceDockingTabPage)
		{
			_targetCommandDock = targetCommandDock;
			_targetDockingTab = targetDockingTab;
			_targetBounds = targetBounds;
			_targetDockStyle = targetDockStyle;
			_sourceDockingTab = sourceDockingTab;
			_sourceDockingTabPage = sourceDockingTabPage;
		}

		/// <summary>
		/// Gets the source <see cref="T:C1.Win.Command.C1DockingTab"/> being dragged.
		/// </summary>
		public C1DockingTab SourceDockingTab
		{
			get
			{
				return _sourceDockingTab;
			}
		}

		/// <summary>
		/// Gets the source <see cref="T:C1.Win.Command.C1DockingTabPage"/> being dragged.
		/// </summary>
		public C1DockingTabPage SourceDockingTabPage
		{
			get
			{
				return _sourceDockingTabPage;
			}
		}

		/// <summary>
		/// Gets the target <see cref="T:C1.Win.Command.C1CommandDock"/> on which you can drop the source.
		/// </summary>
		public C1CommandDock TagretCommandDock
		{
			get
			{
				return _targetCommandDock;
			}
		}

		/// <summary>
		/// Gets the target <see cref="T:C1.Win.Command.C1DockingTab"/> on which you can drop the source.
		/// </summary>
		public C1DockingTab TagretDockingTab
		{
			get
			{
				return _targetDockingTab;
			}
		}

		/// <summary>
		/// Gets the bounding rectangle of the target <see cref="T:C1.Win.Command.C1DockingTab"/>.
		/// </summary>
		public Rectangle TagretBounds
		{
			get
			{
				return _targetBounds;
			}
		}

		/// <summary>
		/// Gets the docking container where the source <see cref="T:C1.Win.Command.C1DockingTab"/> will be docked, if you set the (AllowDrop) value to true. The default is docked in its current storage container.
		/// </summary>
		public DockStyle TargetDockStyle
		{
			get { return _targetDockStyle; }
		}
	}

	#endregion

	#region DockingAnchorsEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1.Win.Command.C1DockingTab.DockingAnchors"/> event.
	/// </summary>
	public class DockingAnchorsEventArgs : EventArgs
	{
		private readonly C1DockingTab _sourceDockingTab;
		private readonly C1DockingTabPage _sourceDockingTabPage;
		/// <summary>
		/// Point is a value type, so the cursor position is a copy fixed when the args are created.
		/// </summary>
		private readonly Point _screenPoint;
		private readonly C1CommandDock _commandDockUnderCursor;
		private readonly C1DockingTab _dockingTabUnderCursor;

		internal DockingAnchorsEventArgs(C1DockingTab sourceDockingTab, C1DockingTabPage sourceDockingTabPage, Point screenPoint, C1CommandDock commandDockUnderCursor, C1DockingTab dockingTabUnderCursor, Anchors targetAnchors)
		{
			// Anchors starts at the caller's target style and is the only settable member. A
			// DockingAnchors handler can replace it to change which anchors are shown.
			this.Anchors = targetAnchors;
			_sourceDockingTab = sourceDockingTab;
			_sourceDockingTabPage = sourceDockingTabPage;
			_screenPoint = screenPoint;
			_commandDockUnderCursor = commandDockUnderCursor;
			_dockingTabUnderCursor = dockingTabUnderCursor;
		}

		/// <summary>
		/// Gets or sets the <see cref="C1.Win.Command.Anchors"/> type that specifies the style of docking anchors.
		/// </summary>
		public Anchors Anchors { get; set; }

		/// <summary>
		/// Gets the source <see cref="T:C1.Win.Command.C1DockingTab"/> being dragged.
		/// </summary>
		public C1DockingTab SourceDockingTab
		{
			get
			{
				return _sourceDockingTab;
			}
		}

		/// <summary>
		/// Gets the source <see cref="T:C1.Win.Command.C1DockingTabPage"/> being dragged.
		/// </summary>
		public C1DockingTabPage SourceDockingTabPage
		{
			get
			{
				return _sourceDockingTabPage;
			}
		}

		/// <summary>
		/// Gets the <see cref="T:System.Drawing.Point"/> where the cursor is located in screen coordinates.
		/// </summary>
		public Point ScreenPoint
		{
			get
			{
				return _screenPoint;
			}
		}

		/// <summary>
		/// Gets the <see cref="T:C1.Win.Command.C1CommandDock"/> control the cursor is on.
		/// </summary>
		public C1CommandDock CommandDockUnderCursor
		{
			get
			{
				return _commandDockUnderCursor;
			}
		}

		/// <summary>
		/// Gets the <see cref="T:C1.Win.Command.C1DockingTab"/> control that is connected to the cursor.
		/// </summary>
		public C1DockingTab DockingTabUnderCursor
		{
			get
			{
				return _dockingTabUnderCursor;
			}
		}
	}

	#endregion
}
