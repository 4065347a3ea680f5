using System.Drawing;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents the event argument passed when the <see cref="C1CommandDock.DrawFloatingCaption" /> event is raised.
	/// </summary>
	public class DrawFloatingCaptionEventArgs : System.EventArgs
	{
		/// <summary>
		/// <see cref="System.Drawing.Graphics"/> to paint the panel.
		/// </summary>
		public readonly System.Drawing.Graphics Graphics;

		/// <summary>
		/// Gets the bounds of the caption panel.
		/// </summary>
		public readonly Rectangle Bounds;

		/// <summary>
		/// Indicates that the user drew the caption panel completely.
		/// </summary>
		public bool Done;

		/// <summary>
		/// Initializes a new instance of the <see cref="DrawFloatingCaptionEventArgs" /> class.
		/// </summary>
		/// <param name="graphics">System.Drawing.Graphics to paint the panel.</param>
		/// <param name="bounds">The caption panel <see cref="Rectangle"/> of the parent C1DockingTab.</param>
		/// <param name="done">The value indicates you drew the caption panel completely.</param>
		public DrawFloatingCaptionEventArgs(Graphics graphics, Rectangle bounds, bool done)
		{
			Graphics = graphics;
			Bounds = bounds;
			// Done is the only writable field; a handler sets it to report that it drew the whole
			// caption panel. Bounds is a readonly Rectangle struct and cannot be adjusted.
			Done = done;
		}
	}
}
