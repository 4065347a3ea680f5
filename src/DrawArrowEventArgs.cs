using System.Drawing;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents the event argument passed when the <see cref="C1CommandDock.DrawArrow" /> event is raised.
	/// </summary>
	public class DrawArrowEventArgs : System.EventArgs
	{
		/// <summary>
		/// Graphics for the current C1DockingTabPage which contains all tabs to be paint.
		/// </summary>
		public readonly Graphics Graphics;

		/// <summary>
		/// The arrow scroll button of C1DockingTab <see cref="Rectangle"/>.
		/// </summary>
		public readonly Rectangle Bounds;

		/// <summary>
		/// Indicates the state of scroll button(enabled, disabled)
		/// </summary>
		public readonly bool Enabled;

		/// <summary>
		/// Indicates the state of scroll button(pressed, depressed)
		/// </summary>
		public readonly bool Pressed;

		/// <summary>
		/// Indicates if it is a "up" arrow or "down" scroll button.
		/// </summary>
		public readonly bool Up;

		/// <summary>
		/// Indicates you painted the arrow button itself.
		/// </summary>
		public bool Done;

		/// <summary>
		/// Initializes a new instance of the <see cref="DrawArrowEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">Graphics back buffer for the current DockingTab.</param>
		/// <param name="bounds">The arrow scroll button of C1DockingTab <see cref="Rectangle"/>.</param>
		/// <param name="enabled">Indicates the state of scroll button.</param>
		/// <param name="pressed">Indicates the state of scroll button.</param>
		/// <param name="up">Indicates if it is a "up" arrow or "down" scroll button.</param>
		/// <param name="done">Indicates you painted the arrow button itself.</param>
		public DrawArrowEventArgs(Graphics graphics, Rectangle bounds, bool enabled, bool pressed, bool up, bool done)
		{
			// The Graphics belongs to the caller and, per the parameter doc, is the tab's back
			// buffer, so handlers draw into it without disposing it.
			Graphics = graphics;
			Bounds = bounds;
			// Done is the only writable field; it starts at the caller's value and a handler sets
			// it to report that it painted the arrow button itself.
			Done = done;
			Enabled = enabled;
			Pressed = pressed;
			Up = up;
		}
	}
}
