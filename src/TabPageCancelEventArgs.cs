using System.ComponentModel;

namespace C1.Win.Command
{
	/// <summary>
	/// Used by the <see cref="C1CommandDock.TabPageClosing "/> event.
	/// </summary>
	public class TabPageCancelEventArgs : CancelEventArgs
	{
		/// <summary>
		/// References a <see cref="C1DockingTabPage"/> in question.
		/// </summary>
		public readonly C1DockingTabPage TabPage;
		/// <summary>
		/// Initializes a new instance of the <see cref="TabPageCancelEventArgs"/> class.
		/// </summary>
		/// <param name="tabPage">The <see cref="C1DockingTabPage"/> in question.</param>
		public TabPageCancelEventArgs( C1DockingTabPage tabPage ) : base( false )
		{
			// Cancel starts false through base(false), so the page closes unless a handler sets
			// Cancel to true.
			TabPage = tabPage;
		}
	} 
}
