using System;
using System.Drawing;

namespace C1.Win.Command
{
	/// <summary>
	/// Used by <see cref="C1CommandDock.DropDown"/> event.
	/// </summary>
	public class DropDownEventArgs : System.EventArgs
	{
		/// <summary>
		/// The <see cref="C1CommandLink"/> object which invoked the DropDown event.
		/// </summary>
		public readonly C1CommandLink CallerLink;
		/// <summary>
		/// The screen rectangle bounds of the link.
		/// </summary>
		/// <remarks>
		/// This property contains the rectangle the caller drop-down item occupies. This gives
		/// you the option of ignoring the CurrentLinkAlignment property setting and displaying
		/// the pop-up window in a different position.
		/// </remarks>
		public readonly Rectangle LinkRect;
		/// <summary>
		/// Initializes a new instance of the <see cref="DropDownEventArgs"/> class.
		/// </summary>
		/// <param name="callerLink">A reference to the calling <see cref="C1CommandLink"/>.</param>
		/// <param name="linkRect">The screen rectangle bounds of the link.</param>
		public DropDownEventArgs( C1CommandLink callerLink, Rectangle linkRect )
		{
			this.CallerLink = callerLink;
			// LinkRect is in screen coordinates, so a handler can use it directly to place the
			// pop-up elsewhere instead of following the link alignment.
			this.LinkRect = linkRect;
		}
	}
}
