using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents the event argument passed when the <see cref="C1CommandDock.MeasureTab" /> event is raised.
	/// </summary>
	public class MeasureTabEventArgs : System.EventArgs
	{

		/// <summary>
		/// Contains C1DockingTabPage page which will be measured.
		/// </summary>
		public readonly C1DockingTabPage Page;

		/// <summary>
		/// <see cref="Graphics"/> for C1DockingTab.
		/// </summary>
		public readonly Graphics Graphics;
		/// <summary>
		/// Gets or sets width of the C1DockingTabPage tab.
		/// </summary>
		public int Width;


		/// <summary>
		/// Initializes a new instance of the <see cref="MeasureTabEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">The <see cref="Graphics"/> of the <see cref="C1DockingTab"/>.</param>
		/// <param name="page">The <see cref="C1DockingTabPage"/> page as caller of the <see cref="C1CommandDock.MeasureTab" />.</param>
		/// <param name="width">Gets or sets width of the C1DockingTabPage tab.</param>
		public MeasureTabEventArgs(Graphics graphics, C1DockingTabPage page, int width)
		{
			Graphics = graphics;
			Page = page;
			// Width is the only writable field; it starts at the caller's measured width and a
			// handler may replace it, for instance after measuring the page text.
			Width = width;
		}
	}
}
