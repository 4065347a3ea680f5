using System;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents the event argument passed when the <see cref="C1DockingTabPageCollection.TabPageMoved" /> event is raised.
	/// </summary>
	public class TabPageMovedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Gets the old index of the moved <see cref="C1DockingTabPage"/>.
		/// </summary>
		public readonly int OldIndex;

		/// <summary>
		/// Gets the new index of the moved <see cref="C1DockingTabPage"/>.
		/// </summary>
		public readonly int NewIndex;

		/// <summary>
		/// Gets <see cref="C1DockingTabPage"/> that was moved.
		/// </summary>
		public readonly C1DockingTabPage TabPage;

		/// <summary>
		/// Initializes a new instance of the <see cref="TabPageMovedEventArgs" /> class.
		/// </summary>
		/// <param name="tabPage">The docking tab page in question.</param>
		/// <param name="oldIndex">The old index in the C1DockingTabPageCollection.</param>
		/// <param name="newIndex">The new index in the C1DockingTabPageCollection.</param>
		public TabPageMovedEventArgs( C1DockingTabPage tabPage, int oldIndex, int newIndex )
		{
			// Both indices are positions in the page collection and are stored unchecked; a page
			// moved from first to third place gives OldIndex 0 and NewIndex 2.
			OldIndex = oldIndex;
			NewIndex = newIndex;
			TabPage = tabPage;
		}
	}
}
