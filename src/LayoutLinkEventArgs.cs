using System;
using System.Drawing;

namespace C1.Win.Command
{
	/// <summary>
	/// Used by <see cref="C1CommandDock.LayoutLink"/> event.
	/// </summary>
	public class LayoutLinkEventArgs : EventArgs
	{
		/// <summary>
		/// Link being displayed
		/// </summary>
		public readonly C1CommandLink Link;
		/// <summary>
		/// The current bounds of the link
		/// </summary>
		public readonly Rectangle Bounds;
		/// <summary>
		/// Rectangle containing text.
		/// </summary>
		public Rectangle TextRect;
		/// <summary>
		/// Rectangle containing image.
		/// </summary>
		public Rectangle ImageRect;
		/// <summary>
		/// The Location where the link control being created for this link if link type CommandControl.
		/// </summary>
		public Point ControlLocation;
		/// <summary>
		/// Initializes a new instance of the <see cref="LayoutLinkEventArgs"/> class.
		/// </summary>
		/// <param name="link">Link being displayed.</param>
		/// <param name="bounds">The current bounds of the link.</param>
		/// <param name="textrect">The current rectangle containing text.</param>
		/// <param name="imagerect">The current rectangle containing image.</param>
		/// <param name="controllocation">The Location where the link control being created for this link.</param>
		public LayoutLinkEventArgs(C1CommandLink link, Rectangle bounds,
			Rectangle textrect, Rectangle imagerect, Point controllocation)
		{
			Link = link;
			Bounds = bounds;
			// TextRect, ImageRect and ControlLocation are writable and start at the caller's
			// computed layout, so a handler changes only what it needs; Link and Bounds stay
			// readonly. ControlLocation applies to links that host a control.
			TextRect = textrect;
			ImageRect = imagerect;
			ControlLocation = controllocation;
		}
	}
}
