using System;

namespace C1.Win.Command
{
	/// <summary>
	/// Used by the <see cref="C1CommandDock.LinkDoubleClick"/> and <see cref="C1CommandDock.LinkClick"/> events.
	/// </summary>
	/// <remarks>
	/// These events occur when a link is double clicked or single clicked.
	/// </remarks>
	public class CommandLinkEventArgs : EventArgs
	{
		/// <summary>
		/// References a <see cref="C1CommandLink"/> that was clicked.
		/// </summary>
		public C1CommandLink CommandLink;

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandLinkEventArgs"/> class.
		/// </summary>
		/// <param name="commandLink">The link in question.</param>
		public CommandLinkEventArgs( C1CommandLink commandLink )
		{
			// Unlike most argument fields here, CommandLink is not readonly, so a handler can
			// reassign it and others sharing this instance see that.
			CommandLink = commandLink;
		}
	}
}
