using System;
using System.Drawing;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents the event argument passed when the <see cref="C1CommandDock.MeasureFloatingCaption"/> event is raised.
	/// </summary>
	public class MeasureFloatingCaptionEventArgs : EventArgs
	{
		/// <summary>
		/// The <see cref="Graphics"/> responsible for the drawing, for example to measure strings. 
		/// </summary>
		public readonly Graphics Graphics;
		/// <summary>
		/// The caption panel height, calculated by the control.
		/// </summary>
		public int Height;

		/// <summary>
		/// Initializes a new instance of the <see cref="MeasureFloatingCaptionEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">For example <see cref="Graphics"/> to measure the text of the panel.</param>
		/// <param name="height">The caption panel height is calculated by the control.</param>
		public MeasureFloatingCaptionEventArgs(Graphics graphics, int height)
		{
			// Height starts as the height the control calculated and is writable, so a handler can
			// keep it or replace it, for example after measuring text with Graphics.
			Height = height;
			Graphics = graphics;
		}
	}
}
