// Written for a gap of the first commit: DockResources, the images, string formats and small drawing helpers
// that the docking tabs and their pages, the tab renderer, FloatingDockForm and SplitterOverlay read. The images are
// drawn in code: small glyph bitmaps (black on transparent, so ImageStore.GetImage can tint them) and patterns.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace C1.Win.Command
{
	/// <summary>
	/// Images, string formats and drawing helpers shared by the docking tab, its pages and its renderers.
	/// </summary>
	internal static class DockResources
	{
		#region glyph pictures

		// '#' is a glyph pixel, any other character is transparent. The bottom-left pixel stays transparent:
		// ImageStore.GetImage takes it as the background when it tints the glyph.
		private static readonly string[] s_pinOn =
		{
			"..#####..",
			"..#..##..",
			"..#..##..",
			"..#..##..",
			"..#..##..",
			".#######.",
			"....#....",
			"....#....",
			"....#....",
			".........",
		};

		private static readonly string[] s_close =
		{
			"..........",
			".##....##.",
			"..##..##..",
			"...####...",
			"....##....",
			"...####...",
			"..##..##..",
			".##....##.",
			"..........",
		};

		private static readonly string[] s_list =
		{
			".......",
			"#######",
			".#####.",
			"..###..",
			"...#...",
			".......",
		};

		private static Image s_pinOnImage;
		private static Image s_pinOffImage;
		private static Image s_closeImage;
		private static Image s_listImage;
		private static Image s_gripCenter;
		private static Image s_floatBorder;

		private static Bitmap MakeGlyph(string[] rows)
		{
			Bitmap bmp = new Bitmap(rows[0].Length, rows.Length, PixelFormat.Format32bppArgb);
			Color ink = Color.FromArgb(255, 0, 0, 0);
			Color clear = Color.FromArgb(0, 0, 0, 0);
			for (int y = 0; y < rows.Length; y++)
				for (int x = 0; x < rows[y].Length; x++)
					bmp.SetPixel(x, y, rows[y][x] == '#' ? ink : clear);
			return bmp;
		}

		#endregion

		#region images

		/// <summary>
		/// Gets the glyph of the pin button of a pinned (docked) page: an upright pin.
		/// </summary>
		internal static Image PinOnImage
		{
			get
			{
				if (s_pinOnImage == null)
					s_pinOnImage = MakeGlyph(s_pinOn);
				return s_pinOnImage;
			}
		}

		/// <summary>
		/// Gets the glyph of the pin button of an unpinned (auto-hidden) page: a pin lying on its side.
		/// </summary>
		internal static Image PinOffImage
		{
			get
			{
				if (s_pinOffImage == null)
				{
					Bitmap bmp = MakeGlyph(s_pinOn);
					bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
					s_pinOffImage = bmp;
				}
				return s_pinOffImage;
			}
		}

		/// <summary>
		/// Gets the glyph of the close buttons: a cross.
		/// </summary>
		internal static Image CloseImage
		{
			get
			{
				if (s_closeImage == null)
					s_closeImage = MakeGlyph(s_close);
				return s_closeImage;
			}
		}

		/// <summary>
		/// Gets the glyph of the tab list buttons: a downward arrow.
		/// </summary>
		internal static Image ListImage
		{
			get
			{
				if (s_listImage == null)
					s_listImage = MakeGlyph(s_list);
				return s_listImage;
			}
		}

		/// <summary>
		/// Gets the tile painted over a splitter while it is dragged: a dark half-tone pattern.
		/// </summary>
		internal static Image GripCenter
		{
			get
			{
				if (s_gripCenter == null)
				{
					Bitmap bmp = new Bitmap(2, 2, PixelFormat.Format32bppArgb);
					Color dark = SystemColors.ControlDarkDark;
					bmp.SetPixel(0, 0, dark);
					bmp.SetPixel(1, 1, dark);
					bmp.SetPixel(1, 0, Color.FromArgb(0, 0, 0, 0));
					bmp.SetPixel(0, 1, Color.FromArgb(0, 0, 0, 0));
					s_gripCenter = bmp;
				}
				return s_gripCenter;
			}
		}

		/// <summary>
		/// Gets the tile of the border of a floating docking form.
		/// </summary>
		internal static Image floatbordori
		{
			get
			{
				if (s_floatBorder == null)
				{
					Bitmap bmp = new Bitmap(8, 8, PixelFormat.Format32bppArgb);
					using (Graphics g = Graphics.FromImage(bmp))
						g.Clear(SystemColors.ControlDark);
					s_floatBorder = bmp;
				}
				return s_floatBorder;
			}
		}

		/// <summary>
		/// Gets the color that stands for transparent areas of the moving and docking guide forms.
		/// </summary>
		internal static Color TransparencyKey
		{
			get { return Color.FromArgb(255, 0, 255); }
		}

		#endregion

		#region string formats
		// Each getter returns a new StringFormat: the callers change Alignment and Trimming of what they get.

		private static StringFormat MakeFormat(StringAlignment alignment, bool vertical)
		{
			StringFormat format = new StringFormat(StringFormat.GenericDefault);
			format.Alignment = alignment;
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;
			format.FormatFlags |= StringFormatFlags.NoWrap;
			if (vertical)
				format.FormatFlags |= StringFormatFlags.DirectionVertical;
			return format;
		}

		/// <summary>
		/// Gets a new format for horizontal tab text: one line, centered vertically, ellipsis when trimmed.
		/// </summary>
		internal static StringFormat GenericDefaultStringFormat
		{
			get { return MakeFormat(StringAlignment.Center, false); }
		}

		/// <summary>
		/// Gets a new format for vertical tab text.
		/// </summary>
		internal static StringFormat VerticalTextStringFormat
		{
			get { return MakeFormat(StringAlignment.Center, true); }
		}

		/// <summary>
		/// Gets a new typographic format, for measuring text tightly.
		/// </summary>
		internal static StringFormat TypographicFormat
		{
			get
			{
				StringFormat format = new StringFormat(StringFormat.GenericTypographic);
				format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
				return format;
			}
		}

		/// <summary>
		/// Gets a new format for text aligned to the near side and centered vertically.
		/// </summary>
		internal static StringFormat CenteredNearTextFormat
		{
			get { return MakeFormat(StringAlignment.Near, false); }
		}

		/// <summary>
		/// Gets a new format for text aligned to the far side and centered vertically (right-to-left captions).
		/// </summary>
		internal static StringFormat CenteredFarTextFormat
		{
			get { return MakeFormat(StringAlignment.Far, false); }
		}

		/// <summary>
		/// Gets a new format for horizontal text centered both ways.
		/// </summary>
		internal static StringFormat CenteredHorizontalTextFormat
		{
			get { return MakeFormat(StringAlignment.Center, false); }
		}

		/// <summary>
		/// Gets a new format for vertical text centered both ways.
		/// </summary>
		internal static StringFormat CenteredVerticalTextFormat
		{
			get { return MakeFormat(StringAlignment.Center, true); }
		}

		#endregion

		#region helpers

		/// <summary>
		/// Draws an image in the given bounds, stretched to them or at its own size and centered
		/// (scaled down if it does not fit).
		/// </summary>
		/// <param name="g">The graphics to draw on.</param>
		/// <param name="image">The image; nothing is drawn when it is null.</param>
		/// <param name="bounds">The bounds to draw in.</param>
		/// <param name="stretch">true to stretch the image to the bounds.</param>
		internal static void DrawImage(Graphics g, Image image, Rectangle bounds, bool stretch)
		{
			if (image == null || bounds.Width <= 0 || bounds.Height <= 0)
				return;

			Rectangle dest = bounds;
			if (!stretch)
			{
				int w = image.Width;
				int h = image.Height;
				if (w > bounds.Width || h > bounds.Height)
				{
					float scale = Math.Min((float)bounds.Width / w, (float)bounds.Height / h);
					w = Math.Max(1, (int)(w * scale));
					h = Math.Max(1, (int)(h * scale));
				}
				dest = new Rectangle(bounds.X + (bounds.Width - w) / 2, bounds.Y + (bounds.Height - h) / 2, w, h);
			}
			g.DrawImage(image, dest, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Draws a text as <see cref="Graphics.DrawString(string, Font, Brush, RectangleF, StringFormat)"/> does. A format
		/// with <see cref="StringFormatFlags.DirectionVertical"/> is drawn as horizontal text turned a quarter clockwise
		/// (libgdiplus under Mono mis-draws that flag; the rotated transform draws the same everywhere).
		/// </summary>
		/// <param name="g">The graphics to draw on.</param>
		/// <param name="text">The text.</param>
		/// <param name="font">The font.</param>
		/// <param name="brush">The brush of the text.</param>
		/// <param name="bounds">The rectangle to draw in.</param>
		/// <param name="format">The format of the text.</param>
		internal static void DrawString(Graphics g, string text, Font font, Brush brush, Rectangle bounds, StringFormat format)
		{
			if ((format.FormatFlags & StringFormatFlags.DirectionVertical) == 0)
			{
				g.DrawString(text, font, brush, bounds, format);
				return;
			}
			using (StringFormat horizontal = (StringFormat)format.Clone())
			{
				horizontal.FormatFlags &= ~StringFormatFlags.DirectionVertical;
				System.Drawing.Drawing2D.GraphicsState state = g.Save();
				// turned about the top right corner: the text runs down from there, the rectangle's height is its length
				g.TranslateTransform(bounds.Right, bounds.Top);
				g.RotateTransform(90f);
				g.DrawString(text, font, brush, new RectangleF(0, 0, bounds.Height, bounds.Width), horizontal);
				g.Restore(state);
			}
		}

		/// <summary>
		/// Returns the text to draw on a tab: one line, without surrounding white space.
		/// </summary>
		/// <param name="text">The text of the page.</param>
		/// <param name="format">The format the text is drawn with.</param>
		internal static string TrimTabText(string text, StringFormat format)
		{
			if (string.IsNullOrEmpty(text))
				return string.Empty;
			if (format != null && (format.FormatFlags & StringFormatFlags.NoWrap) != 0)
				text = text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
			return text.Trim();
		}

		/// <summary>
		/// Returns the part of the given bounds where the tabs of the control are shown.
		/// </summary>
		/// <param name="control">The docking tab.</param>
		/// <param name="bounds">The bounds to clip.</param>
		internal static Rectangle GetTabsViewRect(C1DockingTab control, Rectangle bounds)
		{
			Rectangle tabs = control.TabsAreaBounds;
			if (tabs.IsEmpty)
				return Rectangle.Empty;
			return Rectangle.Intersect(bounds, tabs);
		}

		/// <summary>
		/// Returns the corners of an arrow pointing up that fills the given bounds.
		/// </summary>
		internal static Point[] ScrollArrowTopPoints(Rectangle r)
		{
			return new Point[]
			{
				new Point(r.Left, r.Bottom - 1),
				new Point(r.Right - 1, r.Bottom - 1),
				new Point(r.Left + (r.Width - 1) / 2, r.Top)
			};
		}

		/// <summary>
		/// Returns the corners of an arrow pointing down that fills the given bounds.
		/// </summary>
		internal static Point[] ScrollArrowBottomPoints(Rectangle r)
		{
			return new Point[]
			{
				new Point(r.Left, r.Top),
				new Point(r.Right - 1, r.Top),
				new Point(r.Left + (r.Width - 1) / 2, r.Bottom - 1)
			};
		}

		/// <summary>
		/// Returns the corners of an arrow pointing left that fills the given bounds.
		/// </summary>
		internal static Point[] ScrollArrowLeftPoints(Rectangle r)
		{
			return new Point[]
			{
				new Point(r.Right - 1, r.Top),
				new Point(r.Right - 1, r.Bottom - 1),
				new Point(r.Left, r.Top + (r.Height - 1) / 2)
			};
		}

		/// <summary>
		/// Returns the corners of an arrow pointing right that fills the given bounds.
		/// </summary>
		internal static Point[] ScrollArrowRightPoints(Rectangle r)
		{
			return new Point[]
			{
				new Point(r.Left, r.Top),
				new Point(r.Left, r.Bottom - 1),
				new Point(r.Right - 1, r.Top + (r.Height - 1) / 2)
			};
		}

		#endregion
	}
}
