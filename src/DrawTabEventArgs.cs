using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents the event argument passed when the <see cref="C1CommandDock.DrawTab" /> event is raised.
	/// </summary>
	public class DrawTabEventArgs : System.EventArgs
	{
		/// <summary>
		/// The tab which will be painted.
		/// </summary>
		public readonly C1DockingTabPage Page;

		/// <summary>
		/// <see cref="Graphics"/> that will be used for paint.
		/// </summary>
		public readonly Graphics Graphics;

		/// <summary>
		/// <see cref="Rectangle"/> The bounds of the <see cref="Page"/> to be paint rectangle.
		/// </summary>
		public readonly Rectangle Bounds;

		/// <summary>
		/// Indicates you painted the tab completly.
		/// </summary>
		public bool Done;

		/// <summary>
		/// Initializes a new instance of the <see cref="DrawTabEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">Contains graphics which could be used for paint.</param>
		/// <param name="page">The tab which will be painted.</param>
		/// <param name="bounds">The bounds of the tab to be paint rectangle.</param>
		/// <param name="done">Indicates you painted the tab completly.</param>
		public DrawTabEventArgs(Graphics graphics,  C1DockingTabPage page, Rectangle bounds, bool done)
		{
			// The Graphics belongs to the caller, so handlers draw with it without disposing it.
			Graphics = graphics;
			Page = page;
			Bounds = bounds;
			// Done is the only field handlers can change; setting it reports that the tab was
			// painted completely.
			Done = done;
		}
	}
}
