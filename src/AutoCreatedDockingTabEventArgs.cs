using System;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents the arguments of the <see cref="C1CommandDock.AutoCreatedDockingTab"/> event.
	/// </summary>
	public class AutoCreatedDockingTabEventArgs : EventArgs
	{
		/// <summary>
		/// Gets <see cref="C1DockingTab"/> object associated with the event.
		/// </summary>
		public readonly C1DockingTab NewDockingTab;

		/// <summary>
		/// Initializes a new instance of the <see cref="AutoCreatedDockingTabEventArgs" /> class.
		/// </summary>
		/// <param name="newDockingTab">The newly created <see cref="C1DockingTab"/>.</param>
		public AutoCreatedDockingTabEventArgs( C1DockingTab newDockingTab )
		{
			// The field is readonly, so a handler can configure the new docking tab through it but
			// cannot swap in another instance.
			NewDockingTab = newDockingTab;
		}
	}
}
