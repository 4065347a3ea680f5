namespace C1.Win.Command
{
	/// <summary>
	/// Used by the <see cref="C1CommandDock.TabPageClosed"/> and
	/// <see cref="C1CommandDock.TabPageClosing"/> events.
	/// </summary>
	public class TabPageEventArgs
	{
		/// <summary>
		/// References a <see cref="C1DockingTabPage"/> in question.
		/// </summary>
		public readonly C1DockingTabPage TabPage;
		/// <summary>
		/// Initializes a new instance of the <see cref="TabPageEventArgs"/> class.
		/// </summary>
		/// <param name="tabPage">The <see cref="C1DockingTabPage"/> in question.</param>
		public TabPageEventArgs( C1DockingTabPage tabPage )
		{
			// This class does not derive from EventArgs, so it cannot be passed where an EventArgs
			// is required.
			TabPage = tabPage;
		}
	}
}
