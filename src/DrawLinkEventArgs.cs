using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.Command
{
	/// <summary>
	/// Used by the <see cref="C1CommandHolder.DrawLink"/> event.
	/// </summary>
	public class DrawLinkEventArgs : EventArgs
	{
		/// <summary>
		/// The graphics used to draw the link on the <see cref="C1CommandDock"/> object.
		/// </summary>
		public readonly Graphics Graphics;
		/// <summary>
		/// The link being drawn.
		/// </summary>
		public readonly C1CommandLink Link;
		/// <summary>
		/// The bounds of the link.
		/// </summary>
		public readonly Rectangle Bounds;
		/// <summary>
		/// Sets whether the drawing done by this event is complete.
		/// </summary>
		/// <remarks>
		/// if this property is true, UI Demo will not draw this link. If this property is false,
		/// the BarRenderer drawing code will run after this event are complete. False is the
		/// default value.
		/// </remarks>
		public bool Done;

		/// <summary>
		/// Initializes a new instance of the <see cref="DrawLinkEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">Graphics used to draw the link.</param>
		/// <param name="link">A reference to the link being drawn.</param>
		/// <param name="bounds">The bounds of the link to be drawn.</param>
		/// <param name="done">Whether the drawing of the link is complete.</param>
		public DrawLinkEventArgs( Graphics graphics, C1CommandLink link,
			Rectangle bounds, bool done )
		{
			// Graphics, link and bounds are readonly and supplied by the caller; only Done is
			// writable.
			Graphics = graphics;
			Link = link;
			Bounds = bounds;
			// Per the remarks, true suppresses the default drawing of this link and false lets the
			// built-in drawing run after the handlers; false is the documented default.
			Done = done;
		}
	}
}
