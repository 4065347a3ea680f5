// Written for a gap of the first commit: DockTabMetrics, the metrics of the
// docking guide diamond of one DockingStyle (filled in by DockingStyleMetrics, read by
// DockingGuide.GetHighlightBitmap to blank out the arms of the diamond that are not offered).
using System.Drawing;

namespace C1.Win.Command
{
	/// <summary>
	/// Metrics of the docking guide diamond bitmap of one docking style.
	/// </summary>
	/// <remarks>
	/// The diamond is a cross: a centre square with an arm on each side. The edge width is the length of an arm
	/// (from the bitmap border to the centre square), the edge thickness is the distance from the bitmap border
	/// to the far side of the centre square. The active values give the horizontal bounds, the inactive values
	/// the vertical ones.
	/// </remarks>
	internal class DockTabMetrics
	{
		/// <summary>
		/// Initializes a new instance with the transparent color of the docking guide.
		/// </summary>
		internal DockTabMetrics()
		{
			// The docking guide's key color is the default, and a caller may replace it.
			TransparentColor = DockResources.TransparencyKey;
		}

		/// <summary>Gets or sets the horizontal length of the left and right arms.</summary>
		internal int ActiveEdgeWidth { get; set; }

		/// <summary>Gets or sets the distance from the left border of the bitmap to the right side of the centre square.</summary>
		internal int ActiveEdgeThickness { get; set; }

		/// <summary>Gets or sets the vertical length of the top and bottom arms.</summary>
		internal int InactiveEdgeWidth { get; set; }

		/// <summary>Gets or sets the distance from the top border of the bitmap to the bottom side of the centre square.</summary>
		internal int InactiveEdgeThickness { get; set; }

		/// <summary>Gets or sets the thickness of the focus bar of a tab.</summary>
		internal int FocusBarThickness { get; set; }

		/// <summary>Gets or sets the color of the inner edge of an inactive auto-hidden tab.</summary>
		internal Color AutoHideInactiveInternalEdgeColor { get; set; }

		/// <summary>Gets or sets the margin between the bitmap border and the ends of the arms.</summary>
		internal int OuterMargin { get; set; }

		/// <summary>Gets or sets the color that is keyed out of the docking guide bitmaps.</summary>
		internal Color TransparentColor { get; set; }

		/// <summary>Gets the x coordinate of the left side of the centre square.</summary>
		internal int LeftBounds
		{
			// The centre square is derived from the arm metrics. With ActiveEdgeWidth 20 and
			// ActiveEdgeThickness 36, the square spans x from 20 to 36, 16 pixels wide.
			get { return ActiveEdgeWidth; }
		}

		/// <summary>Gets the y coordinate of the top side of the centre square.</summary>
		internal int TopBounds
		{
			// Vertically it works the same way: with InactiveEdgeWidth 20 and
			// InactiveEdgeThickness 36, the square spans y from 20 to 36.
			get { return InactiveEdgeWidth; }
		}

		/// <summary>Gets the x coordinate of the right side of the centre square.</summary>
		internal int RightBounds
		{
			// This is read straight from the thickness, so changing either active value moves the
			// square's side without any further check.
			get { return ActiveEdgeThickness; }
		}

		/// <summary>Gets the y coordinate of the bottom side of the centre square.</summary>
		internal int BottomBounds
		{
			get { return InactiveEdgeThickness; }
		}
	}
}
