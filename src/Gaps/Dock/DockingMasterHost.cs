// Written for a gap of the first commit: DockingMasterHost, the view of a C1CommandDock as the master dock of
// docking tabs (C1DockingTab.IsInMasterDock reads and edits the list through it).
using System.Collections;

namespace C1.Win.Command
{
	/// <summary>
	/// A dock that is the master dock of docking tabs: it keeps the list of the tabs that lie in its first band.
	/// </summary>
	internal interface DockingMasterHost
	{
		/// <summary>
		/// Gets the docking tabs that belong to the first band of this dock.
		/// </summary>
		IList DockedControls { get; }
	}
}
