using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Command
{

	/// <summary>
	/// Describes parameters for <see cref="C1CommandHolder.MeasureLink"/> event.
	/// MeasureLink event occurs when link being measured. <para/>
	/// MeasureLinkEventArgs represents all parameters that will be passed in MeasureLink event.
	/// </summary>
	public class MeasureLinkEventArgs : System.EventArgs
	{
#pragma warning disable 1591
		/// <summary>
		/// Link for measuring
		/// </summary>
		public C1CommandLink Link { get; internal set; }

		/// <summary>
		/// Contains information about the graphics used to measure the link.
		/// </summary>
		public Graphics Graphics { get; internal set; }

		/// <summary>
		/// link width
		/// </summary>
		public int Width { get; set; }

		/// <summary>
		/// link height
		/// </summary>
		public int Height { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="MeasureLinkEventArgs"/> class.
		/// </summary>
		/// <param name="graphics"> <see cref="Graphics"/> the <see cref="Control"/> provides.</param>
		/// <param name="link">Sets the Link object.</param>
		/// <param name="width">Sets value of the Width.</param>
		/// <param name="height">Sets value of the Height</param>
		public MeasureLinkEventArgs(System.Drawing.Graphics graphics, C1CommandLink link, int width, int height)
		{
			// Link and Graphics have internal setters, so outside handlers can only read them;
			// Width and Height start at the caller's measurement and handlers may overwrite them.
			Graphics = graphics;
			Link = link;
			Width = width;
			Height = height;
		}
#pragma warning restore 1591
	}
}
