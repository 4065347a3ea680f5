/*
 * Draws one-pixel borders with a GDI+ pen inside a rectangle, taking Right - 1 and Bottom - 1 as
 * the last pixel column and row. It can draw a frame with its four corner pixels left out, three
 * sides with the top left open, or any single edge.
 */
using System.Drawing;

internal static class BorderPainter
{
	public static void DrawRoundedFrame(Graphics dc, Rectangle bounds, Pen pen, Color overColor, bool drawAlpha = true)
	{
		// The frame's edges skip the corner pixels. When a colour other than Transparent or Empty
		// is given, a half-alpha (128) pixel of that colour goes one step diagonally inside each
		// corner. For example, bounds (0,0,10,10) get dots at (1,1), (8,1), (8,8) and (1,8), and
		// each edge spans pixels 1 to 8.
		if (drawAlpha && overColor != Color.Transparent && overColor != Color.Empty)
		{
			using (Bitmap bmp = new Bitmap(1, 1))
			{
				bmp.SetPixel(0, 0, Color.FromArgb(128, overColor));
				dc.DrawImageUnscaled(bmp, bounds.Left + 1, bounds.Top + 1, 1, 1);
				dc.DrawImageUnscaled(bmp, bounds.Right - 2, bounds.Top + 1, 1, 1);
				dc.DrawImageUnscaled(bmp, bounds.Right - 2, bounds.Bottom - 2, 1, 1);
				dc.DrawImageUnscaled(bmp, bounds.Left + 1, bounds.Bottom - 2, 1, 1);
			}
		}
		dc.DrawLine(pen, bounds.Left + 1, bounds.Top, bounds.Right - 2, bounds.Top);
		dc.DrawLine(pen, bounds.Right - 1, bounds.Top + 1, bounds.Right - 1, bounds.Bottom - 2);
		dc.DrawLine(pen, bounds.Left + 1, bounds.Bottom - 1, bounds.Right - 2, bounds.Bottom - 1);
		dc.DrawLine(pen, bounds.Left, bounds.Top + 1, bounds.Left, bounds.Bottom - 2);

	}

	public static void DrawSidesAndBottom(Graphics dc, Rectangle bounds, Pen pen)
	{
		// The left and right sides start at Top, so the top row stays open.
		dc.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 1);
		dc.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
		dc.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
	}
	public static void DrawTopLine(Graphics dc, Rectangle bounds, Pen pen)
	{
		dc.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
	}

	public static void DrawBottomLine(Graphics dc, Rectangle bounds, Pen pen)
	{
		dc.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
	}

	public static void DrawLeftLine(Graphics dc, Rectangle bounds, Pen pen)
	{
		dc.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 1);
	}

	public static void DrawRightLine(Graphics dc, Rectangle bounds, Pen pen)
	{
		dc.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
	}
}
