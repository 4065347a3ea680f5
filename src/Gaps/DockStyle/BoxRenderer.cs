// Written for a gap of the first commit: BoxRenderer, which draws the boxes
// (tabs, captions, buttons) and tab dividers of the docking tab renderer (Office365TabPageRenderer.cs) with GDI+.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.Command.Docking.Drawing
{
	/// <summary>
	/// Draws boxes with optionally rounded corners and up to three border lines, and tab dividers.
	/// </summary>
	internal class BoxRenderer
	{
		#region public methods

		/// <summary>
		/// Draws a closed box: the background and, if asked, one border line.
		/// </summary>
		/// <param name="g">The graphics to draw on.</param>
		/// <param name="rect">The bounds of the box.</param>
		/// <param name="background">The brush that fills the box, or null for no fill.</param>
		/// <param name="borderColor">The border color (empty for no border).</param>
		/// <param name="corners">The corner radius.</param>
		/// <param name="drawBorder">false to fill the box only.</param>
		public void DrawThemedBox(Graphics g, Rectangle rect, Brush background, Color borderColor, int corners, bool drawBorder)
		{
			DrawThemedBox(g, rect, background, borderColor, Color.Empty, Color.Empty, corners, TabAlignment.Top, false, drawBorder);
		}

		/// <summary>
		/// Draws a box: the background and, if asked, up to three nested border lines.
		/// </summary>
		/// <param name="g">The graphics to draw on.</param>
		/// <param name="rect">The bounds of the box.</param>
		/// <param name="background">The brush that fills the box, or null for no fill.</param>
		/// <param name="borderColor">The outer border color (empty for none).</param>
		/// <param name="borderColor2">The color of the border line inside the outer one (empty for none).</param>
		/// <param name="borderColor3">The color of the innermost border line (empty for none).</param>
		/// <param name="corners">The corner radius.</param>
		/// <param name="alignment">The side of the content the box (a tab) is on.</param>
		/// <param name="openEdge">true to leave the side that faces the content open and its corners square,
		/// so a tab joins its page.</param>
		/// <param name="drawBorder">false to fill the box only.</param>
		public void DrawThemedBox(Graphics g, Rectangle rect, Brush background,
			Color borderColor, Color borderColor2, Color borderColor3,
			int corners, TabAlignment alignment, bool openEdge, bool drawBorder)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
				return;

			int radius = Math.Max(0, Math.Min(corners, Math.Min(rect.Width, rect.Height) / 2));
			SmoothingMode oldMode = g.SmoothingMode;
			if (radius > 0)
				g.SmoothingMode = SmoothingMode.AntiAlias;
			try
			{
				if (background != null)
				{
					if (radius == 0)
						g.FillRectangle(background, rect);
					else
						using (GraphicsPath fill = CreateOutline(rect, radius, alignment, openEdge, false))
							g.FillPath(background, fill);
				}

				if (!drawBorder)
					return;

				Color[] colors = { borderColor, borderColor2, borderColor3 };
				for (int i = 0; i < colors.Length; i++)
				{
					if (colors[i].IsEmpty || colors[i].A == 0)
						continue;
					Rectangle line = Inset(rect, i, alignment, openEdge);
					if (line.Width <= 1 || line.Height <= 1)
						break;
					line.Width -= 1;
					line.Height -= 1;
					using (GraphicsPath path = CreateOutline(line, Math.Max(0, radius - i), alignment, openEdge, openEdge))
					using (Pen pen = new Pen(colors[i]))
						g.DrawPath(pen, path);
				}
			}
			finally
			{
				g.SmoothingMode = oldMode;
			}
		}

		/// <summary>
		/// Draws the divider line at the trailing end of a tab.
		/// </summary>
		/// <param name="g">The graphics to draw on.</param>
		/// <param name="bounds">The bounds of the tab.</param>
		/// <param name="color">The line color (empty for none).</param>
		/// <param name="alignment">The side of the content the tabs are on.</param>
		/// <param name="rightToLeft">true when the tabs run from right to left.</param>
		public void DrawThemedDivider(Graphics g, Rectangle bounds, Color color, TabAlignment alignment, bool rightToLeft)
		{
			if (color.IsEmpty || color.A == 0 || bounds.Width <= 0 || bounds.Height <= 0)
				return;

			using (Pen pen = new Pen(color))
			{
				if (alignment == TabAlignment.Top || alignment == TabAlignment.Bottom)
				{
					int x = rightToLeft ? bounds.Left : bounds.Right - 1;
					int gap = bounds.Height / 4;
					g.DrawLine(pen, x, bounds.Top + gap, x, bounds.Bottom - 1 - gap);
				}
				else
				{
					int y = bounds.Bottom - 1;
					int gap = bounds.Width / 4;
					g.DrawLine(pen, bounds.Left + gap, y, bounds.Right - 1 - gap, y);
				}
			}
		}

		#endregion

		#region implementation

		// The side of the box that faces the content: 0 top, 1 right, 2 bottom, 3 left.
		private static int ContentSide(TabAlignment alignment)
		{
			switch (alignment)
			{
				case TabAlignment.Bottom: return 0;
				case TabAlignment.Left: return 1;
				case TabAlignment.Right: return 3;
				default: return 2;
			}
		}

		// Shrinks the box by n pixels, except on its open side.
		private static Rectangle Inset(Rectangle rect, int n, TabAlignment alignment, bool openEdge)
		{
			if (n == 0)
				return rect;
			Rectangle r = Rectangle.Inflate(rect, -n, -n);
			if (openEdge)
			{
				switch (ContentSide(alignment))
				{
					case 0: r.Y -= n; r.Height += n; break;
					case 1: r.Width += n; break;
					case 2: r.Height += n; break;
					default: r.X -= n; r.Width += n; break;
				}
			}
			return r;
		}

		// Builds the outline of the box clockwise. Corner k ends side k (0 top-right, 1 bottom-right,
		// 2 bottom-left, 3 top-left). With an open edge the corners of the content side stay square, and
		// an open figure leaves that side out.
		private static GraphicsPath CreateOutline(Rectangle r, int radius, TabAlignment alignment, bool openEdge, bool openFigure)
		{
			int open = openEdge ? ContentSide(alignment) : -1;
			GraphicsPath path = new GraphicsPath();
			int start = openFigure ? open : 0;
			for (int n = 0; n < 4; n++)
			{
				int k = (start + n) % 4;
				bool square = radius == 0 || k == open || (open >= 0 && k == (open + 3) % 4);
				AddCorner(path, r, k, square ? 0 : radius);
			}
			if (!openFigure)
				path.CloseFigure();
			return path;
		}

		private static void AddCorner(GraphicsPath path, Rectangle r, int corner, int radius)
		{
			int d = radius * 2;
			switch (corner)
			{
				case 0:
					if (radius == 0) path.AddLine(r.Right, r.Top, r.Right, r.Top);
					else path.AddArc(r.Right - d, r.Top, d, d, 270, 90);
					break;
				case 1:
					if (radius == 0) path.AddLine(r.Right, r.Bottom, r.Right, r.Bottom);
					else path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
					break;
				case 2:
					if (radius == 0) path.AddLine(r.Left, r.Bottom, r.Left, r.Bottom);
					else path.AddArc(r.Left, r.Bottom - d, d, d, 90, 90);
					break;
				default:
					if (radius == 0) path.AddLine(r.Left, r.Top, r.Left, r.Top);
					else path.AddArc(r.Left, r.Top, d, d, 180, 90);
					break;
			}
		}

		#endregion
	}
}
