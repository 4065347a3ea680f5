// Stand-in for the maker's C1.Framework.DrawUtil: only the members this library calls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Framework
{
	/// <summary>
	/// Paths of rounded rectangles.
	/// </summary>
	public static class DrawUtil
	{
		/// <summary>
		/// Creates the outline of a rectangle whose corners are rounded with the given radii.
		/// </summary>
		public static GraphicsPath CreateRoundedRect(Rectangle r, Corners corners)
		{
			GraphicsPath gp = new GraphicsPath();
			AddRoundedRect(gp, r, corners);
			return gp;
		}

		/// <summary>
		/// Creates the outline of a rectangle with all corners rounded by <paramref name="corners"/>;
		/// when <paramref name="forPen"/> is true the rectangle is shrunk by one pixel so a pen stays inside it.
		/// </summary>
		public static GraphicsPath CreatePath(int corners, bool forPen, Rectangle r)
		{
			if (forPen)
			{
				r.Width -= 1;
				r.Height -= 1;
			}
			return CreateRoundedRect(r, corners);
		}

		/// <summary>
		/// Creates a ring-shaped path (for FillPath) covering a border of <paramref name="width"/> pixels
		/// along the inside of the rounded rectangle <paramref name="r"/>.
		/// </summary>
		public static GraphicsPath CreateBorderPath(int corners, bool forPen, Rectangle r, int width)
		{
			GraphicsPath gp = CreatePath(corners, forPen, r);
			Rectangle inner = r;
			if (forPen)
			{
				inner.Width -= 1;
				inner.Height -= 1;
			}
			inner.Inflate(-width, -width);
			if (inner.Width > 0 && inner.Height > 0)
				AddRoundedRect(gp, inner, Math.Max(0, corners - width));
			gp.FillMode = FillMode.Alternate;
			return gp;
		}

		private static void AddRoundedRect(GraphicsPath gp, Rectangle r, Corners c)
		{
			int max = Math.Min(r.Width, r.Height) / 2;
			int lt = Clamp(c.LeftTop, max), rt = Clamp(c.RightTop, max), lb = Clamp(c.LeftBottom, max), rb = Clamp(c.RightBottom, max);
			gp.StartFigure();
			if (lt > 0)
				gp.AddArc(r.Left, r.Top, 2 * lt, 2 * lt, 180, 90);
			else
				gp.AddLine(r.Left, r.Top, r.Left, r.Top);
			if (rt > 0)
				gp.AddArc(r.Right - 2 * rt, r.Top, 2 * rt, 2 * rt, 270, 90);
			else
				gp.AddLine(r.Right, r.Top, r.Right, r.Top);
			if (rb > 0)
				gp.AddArc(r.Right - 2 * rb, r.Bottom - 2 * rb, 2 * rb, 2 * rb, 0, 90);
			else
				gp.AddLine(r.Right, r.Bottom, r.Right, r.Bottom);
			if (lb > 0)
				gp.AddArc(r.Left, r.Bottom - 2 * lb, 2 * lb, 2 * lb, 90, 90);
			else
				gp.AddLine(r.Left, r.Bottom, r.Left, r.Bottom);
			gp.CloseFigure();
		}

		private static int Clamp(int v, int max)
		{
			return v < 0 ? 0 : (v > max ? max : v);
		}
	}
}
