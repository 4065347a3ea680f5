// Written for the gaps of the first commit: the small interfaces of the docking tab layer
// (IAutoHideHost, IDockingHost, IDockTabSettings, IDockingTabHost, IDockingTabResizable,
// IDockingTabStyleSource, ILocationLock, and the global IDockHost used by DpiAwareness).
using System.Drawing;

/// <summary>
/// A docking window that keeps its own DPI scale factor (FloatingDockForm, C1DockingTab).
/// </summary>
internal interface IDockHost
{
	/// <summary>
	/// Gets or sets the scale factor applied to the window (negative when not yet scaled).
	/// </summary>
	float ScaleFactor { get; set; }
}

namespace C1.Win.Command
{
	/// <summary>
	/// A container of docking tab pages that can auto-hide (C1DockingTab, AutoHidePanel).
	/// </summary>
	internal interface IAutoHideHost
	{
		/// <summary>
		/// Gets the C1CommandDock the host belongs to.
		/// </summary>
		C1CommandDock HostDock { get; }

		/// <summary>
		/// Gets a value indicating whether the host's pages can auto-hide.
		/// </summary>
		bool IsAutoHideEnabled { get; }
	}

	/// <summary>
	/// A control docked in a C1CommandDock.
	/// </summary>
	internal interface IDockingHost
	{
		/// <summary>
		/// Gets the C1CommandDock that owns the control.
		/// </summary>
		C1CommandDock DockHostOwner { get; }

		/// <summary>
		/// Gets a value indicating whether the control is locked in its dock.
		/// </summary>
		bool DockLocked { get; }
	}

	/// <summary>
	/// Receives notice that the docking tab style has changed.
	/// </summary>
	internal interface IDockTabSettings
	{
		/// <summary>
		/// Called after the style of the docking tab has changed.
		/// </summary>
		void OnStyleChanged();
	}

	/// <summary>
	/// The owner of a paged controls collection, told to lay out again when its pages change.
	/// </summary>
	internal interface IDockingTabHost
	{
		/// <summary>
		/// Lays out the tabs again.
		/// </summary>
		void UpdateLayout();
	}

	/// <summary>
	/// Marks a docking tab that can be resized by its splitters.
	/// </summary>
	internal interface IDockingTabResizable
	{
	}

	/// <summary>
	/// Marks a control that supplies a docking tab style.
	/// </summary>
	internal interface IDockingTabStyleSource
	{
	}

	/// <summary>
	/// A control whose location can be held while its container lays out.
	/// </summary>
	internal interface ILocationLock
	{
		/// <summary>
		/// Holds the current location.
		/// </summary>
		void LockLocation();

		/// <summary>
		/// Releases the location.
		/// </summary>
		void UnlockLocation();

		/// <summary>
		/// Moves the control to <paramref name="p"/>.
		/// </summary>
		void SetLocation(Point p);
	}
}
