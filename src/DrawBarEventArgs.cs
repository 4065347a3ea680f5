using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents the event argument passed when the <see cref="C1CommandDock.DrawBar" /> event is raised.
	/// </summary>
	public class DrawBarEventArgs : EventArgs
	{
		/// <summary>
		/// Gets <see cref="System.Drawing.Graphics"/> graphics which can be used for drawing.
		/// </summary>
		public readonly Graphics Graphics;
		/// <summary>
		/// Gets the bounds of the bar to be painted.
		/// </summary>
		public readonly Rectangle Bounds;
		/// <summary>
		/// Gets the <see cref="System.Drawing.Drawing2D.GraphicsPath"/> of the bar to be painted. This path
		/// could be changed to change the view of the bar.
		/// </summary>
		public readonly GraphicsPath Path;
		/// <summary>
		/// Indicates whether the bar should be painted by default or you paint the bar completely.
		/// </summary>
		public bool Done;

		/// <summary>
		/// Initializes a new instance of the <see cref="DrawBarEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">Graphics etc.</param>
		/// <param name="bounds">The bounds of the bar to be paint.</param>
		/// <param name="path">GraphicsPath path for the bounds.</param>
		/// <param name="done">The value indicates whether the bar should be painted by default or you paint the bar completely.</param>
		public DrawBarEventArgs( Graphics graphics, Rectangle bounds, GraphicsPath path, bool done )
		{
			Graphics = graphics;
			// The Path reference is readonly, but per its summary the path object itself may be
			// changed to alter the bar's outline.
			Path = path;
			Bounds = bounds;
			// Done starts at the caller's value; setting it reports that the handler painted the
			// bar completely.
			Done = done;
		}
	}
}
