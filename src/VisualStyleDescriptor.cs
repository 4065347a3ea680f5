using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.Command
{
	/// <summary>
	/// Defines the color and behavior settings used to display all C1CommandMenu and C1ToolBar style items.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class VisualStyleDescriptor : IDisposable
	{
		/// <summary>
		/// Creates an appropriate object based on the current style(visual style) of the system operating.
		/// </summary>
		/// <param name="bar">Implements the IC1StyledControl interface associated with the Style property.</param>
		/// <returns>Assigned visual style descriptor for the control.</returns>
		public static VisualStyleDescriptor CreateStyleDescriptor(IC1StyledControl bar)
		{
			if (bar is IThemeHost themeHost && themeHost.IsThemed)
			{
				return new ThemedCommandRenderer(bar);
			}
			else
			{
				return new StandardStyleDescriptor(bar);
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		///   Releases the unmanaged resources used by the VisualStyleDescriptor and
		///   optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">
		///   true to release both managed and unmanaged resources; false to release
		///   only unmanaged resources.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			// Brushes and pens are managed GDI+ wrappers, so they are released only on the
			// disposing path.
			if (disposing)
			{
				ClearBrushes();
				ClearPens();
			}
		}

		/// <summary>
		/// The result is always opaque, because the alpha of both inputs is dropped. Ratio 0 gives
		/// a and 1 gives b. For example, a.R 100, b.R 200 and ratio 0.25 give dr 25 and R 125. The
		/// fraction is truncated toward zero, and ratios outside 0 to 1 extrapolate before
		/// clamping.
		/// </summary>
		internal static Color BlendColors(Color a, Color b, float ratio)
		{
			int dr = (int)((b.R - a.R) * ratio);
			int dg = (int)((b.G - a.G) * ratio);
			int db = (int)((b.B - a.B) * ratio);
			return Color.FromArgb
			(
				ClampInt(a.R + dr),
				ClampInt(a.G + dg),
				ClampInt(a.B + db)
			);
		}

		/// <summary>
		/// Keeps an extrapolated channel inside 0 to 255.
		/// </summary>
		private static int ClampInt(int color)
		{
			return Math.Max(Math.Min(color, 255), 0);
		}

		private const int BITSPIXEL = 12;

		/// <summary>
		/// Reads the screen's color depth through a screen device context. The result is 4 if the
		/// call throws, and the context is released only when it was obtained.
		/// </summary>
		private static int GetBitsPerPixel()
		{
			int bpp = 4;
			IntPtr hdc = IntPtr.Zero;
			try
			{
				hdc = Win32.GetDC(IntPtr.Zero);
				bpp = Win32.GetDeviceCaps(hdc, BITSPIXEL);
			}
			catch
			{
				bpp = 4;
			}
			finally
			{
				if (hdc != IntPtr.Zero)
				{
					Win32.ReleaseDC(IntPtr.Zero, hdc);
				}
			}
			return bpp;
		}

		private int bitsPerPixel = 4;

		private Color backColor = SystemColors.Control;
		private Color foreColor = SystemColors.ControlText;
		private Color backHiColor = SystemColors.Highlight;
		private Color foreHiColor = SystemColors.HighlightText;
		private Image backImage;
		private ImageLayout backImageLayout = ImageLayout.Tile;

		private Hashtable brushes = new();
		private Hashtable pens = new();

		private TextureBrush textureBrush;

		private Font topicLinkFont = new("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)(204));
		private Font pageCaptionFont = new(System.Windows.Forms.Control.DefaultFont, FontStyle.Bold);

		/// <summary>
		/// Creates a new instance of the VisualStyleDescriptor class.
		/// </summary>
		/// <param name="bar">Implements the IC1StyledControl interface associated with the Style property.</param>
		public VisualStyleDescriptor(IC1StyledControl bar)
		{
			styledControl = bar;
			// Read once here and never refreshed, so a later display mode change is not seen.
			bitsPerPixel = GetBitsPerPixel();
		}

		#region Pulic properties

		/// <summary>
		/// Gets the default BackColor property for the control.
		/// </summary>
		public Color BackColor
		{
			get
			{
				return backColor;
			}
		}

		/// <summary>
		/// Gets the custom background color for the control.
		/// </summary>
		public virtual Color NavBackColor
		{
			get
			{
				return BackColor;
			}
		}

		/// <summary>
		/// Gets the default ForeColor property for the control.
		/// </summary>
		public Color ForeColor
		{
			get
			{
				return foreColor;
			}
		}

		/// <summary>
		/// Gets the highlight background color used to indicate the selected state of a menu item.
		/// </summary>
		public Color BackHiColor
		{
			get
			{
				return backHiColor;
			}
		}

		/// <summary>
		/// Gets the highlight foreground color used to display the text of a menu item in its selected state.
		/// </summary>
		public Color ForeHiColor
		{
			get
			{
				return foreHiColor;
			}
		}

		/// <summary>
		/// Gets the custom foreground color for a menu item in its disabled state.
		/// </summary>
		public virtual Color ForeDisColor
		{
			get
			{
				return SystemColors.GrayText;
			}
		}

		/// <summary>
		/// Gets the default value for the BackColor property for the control.
		/// </summary>
		public virtual Color DefaultBackColor
		{
			get
			{
				return SystemColors.Control;
			}
		}

		/// <summary>
		/// Gets the default highlight background color.
		/// </summary>
		public virtual Color DefaultBackHiColor
		{
			get
			{
				return SystemColors.Highlight;
			}
		}

		/// <summary>
		/// Gets the default value for the ForeColor property for the control.
		/// </summary>
		public virtual Color DefaultForeColor
		{
			get
			{
				return SystemColors.ControlText;
			}
		}

		/// <summary>
		/// Gets the default highlight foreground color.
		/// </summary>
		public virtual Color DefaultForeHiColor
		{
			get
			{
				return SystemColors.HighlightText;
			}
		}

		/// <summary>
		/// Gets the default normal text color for the TopicLink.
		/// </summary>
		public virtual Color DefaultTopicLinkTextColor
		{
			get
			{
				return SystemColors.WindowText;
			}
		}

		/// <summary>
		/// Gets the default hot track text color for the TopicLink.
		/// </summary>
		public virtual Color DefaultTopicLinkTextColorHot
		{
			get
			{
				return SystemColors.WindowText;
			}
		}

		/// <summary>
		/// Gets the default disabled text color for the TopicLink.
		/// </summary>
		public virtual Color DefaultTopicLinkTextColorDisabled
		{
			get
			{
				return SystemColors.GrayText;
			}
		}

		/// <summary>
		/// Gets the default font for the TopicLink.
		/// </summary>
		public virtual Font DefaultTopicLinkTextFont
		{
			get
			{
				return topicLinkFont;
			}
		}

		/// <summary>
		/// Gets the default hot track font for the TopicLink.
		/// </summary>
		public virtual Font DefaultTopicLinkTextFontHot
		{
			// Each read allocates a new Font that this class neither caches nor disposes.
			get
			{
				return new Font(topicLinkFont, FontStyle.Underline);
			}
		}

		/// <summary>
		/// Gets the default foreground color for the caption of a C1CommandPage.
		/// </summary>
		public virtual Color DefaultPageCaptionForeColor
		{
			get
			{
				return SystemColors.ControlText;
			}
		}

		/// <summary>
		/// Gets the text color for the S1CommandPage. with a CommandLink control.
		/// </summary>
		public virtual Color SpecialPageCaptionForeColor
		{
			get
			{
				return SystemColors.ActiveCaptionText;
			}
		}

		public virtual Color DefaultPageCaptionForeColorHot
		{
			get
			{
				return SystemColors.ControlText;
			}
		}

		public virtual Color SpecialPageCaptionForeColorHot
		{
			get
			{
				return SystemColors.ActiveCaptionText;
			}
		}

		public virtual Color DefaultPageCaptionForeColorPressed
		{
			get
			{
				return SystemColors.ControlText;
			}
		}

		public virtual Color SpecialPageCaptionForeColorPressed
		{
			get
			{
				return SystemColors.ActiveCaptionText;
			}
		}

		public virtual Font DefaultPageCaptionFont
		{
			get
			{
				return pageCaptionFont;
			}
		}

		public virtual Font SpecialPageCaptionFont
		{
			get
			{
				return pageCaptionFont;
			}
		}

		public virtual Font DefaultPageCaptionFontHot
		{
			get
			{
				return pageCaptionFont;
			}
		}

		public virtual Font SpecialPageCaptionFontHot
		{
			get
			{
				return pageCaptionFont;
			}
		}

		public virtual Font DefaultPageCaptionFontPressed
		{
			get
			{
				return pageCaptionFont;
			}
		}

		public virtual Font SpecialPageCaptionFontPressed
		{
			get
			{
				return pageCaptionFont;
			}
		}

		public virtual Color DefaultPageCaptionBackColor
		{
			get
			{
				// System brushes are solid brushes, so the cast only reads their color.
				return ((SolidBrush)SystemBrushes.InactiveBorder).Color;
			}
		}

		public virtual Color SpecialPageCaptionBackColor
		{
			get
			{
				return ((SolidBrush)SystemBrushes.ActiveCaption).Color;
			}
		}

		public virtual Color DefaultPageCaptionBackColorHot
		{
			get
			{
				return ((SolidBrush)SystemBrushes.InactiveBorder).Color;
			}
		}

		public virtual Color SpecialPageCaptionBackColorHot
		{
			get
			{
				return ((SolidBrush)SystemBrushes.ActiveCaption).Color;
			}
		}

		public virtual Color DefaultPageCaptionBackColorPressed
		{
			get
			{
				return ((SolidBrush)SystemBrushes.InactiveBorder).Color;
			}
		}

		public virtual Color SpecialPageCaptionBackColorPressed
		{
			get
			{
				return ((SolidBrush)SystemBrushes.ActiveCaption).Color;
			}
		}

		public virtual Color DefaultPageBackColor
		{
			get
			{
				return ((SolidBrush)SystemBrushes.Window).Color;
			}
		}

		public virtual Color SpecialPageBackColor
		{
			get
			{
				return ((SolidBrush)SystemBrushes.Window).Color;
			}
		}

		public virtual Color DefaultPageArrowColor
		{
			get
			{
				return SystemColors.ControlText;
			}
		}

		public virtual Color SpecialPageArrowColor
		{
			get
			{
				return SystemColors.ActiveCaptionText;
			}
		}

		public virtual Color DefaultPageArrowColorHot
		{
			get
			{
				return SystemColors.ControlText;
			}
		}

		public virtual Color SpecialPageArrowColorHot
		{
			get
			{
				return SystemColors.ActiveCaptionText;
			}
		}

		public virtual Color DefaultPageArrowColorPressed
		{
			get
			{
				return SystemColors.ControlText;
			}
		}

		public virtual Color SpecialPageArrowColorPressed
		{
			get
			{
				return SystemColors.ActiveCaptionText;
			}
		}

		public virtual Color DefaultPageBorderColor
		{
			get
			{
				return SystemPens.InactiveBorder.Color;
			}
		}

		public virtual Color SpecialPageBorderColor
		{
			get
			{
				return SystemPens.ActiveCaption.Color;
			}
		}

		/// <summary>
		/// Gets value representing the number of bits from a single pixel.
		/// </summary>
		public int BitsPerPixel
		{
			get
			{
				return bitsPerPixel;
			}
		}

		/// <summary>
		/// Indicates wether the control displays an image as its background.
		/// </summary>
		public Image BackImage
		{
			get
			{
				return backImage;
			}
		}

		/// <summary>
		/// Indicates the layout of the image displayed in the background of the control.
		/// </summary>
		public ImageLayout BackImageLayout
		{
			get
			{
				return backImageLayout;
			}
		}

		/// <summary>
		/// Indicates wether background image is used for image bars also.
		/// </summary>
		public bool BackImageInImageBar
		{
			get
			{
				// Main menus and toolbars report the live setting of the control. Another command
				// menu uses the cached field set by CopyFrom, and any other owner gives false.
				if (styledControl == null)
				{
					return false;
				}
				else if (styledControl is C1MainMenu)
				{
					return ((C1MainMenu)styledControl).BackImageInImageBar;
				}
				else if (styledControl is C1ToolBar)
				{
					return ((C1ToolBar)styledControl).BackImageInImageBar;
				}
				else
				{
					return (styledControl is C1CommandMenu) && backImageInImageBar;
				}
			}
		}

		#endregion

		#region Methods
		
		/// <summary>
		/// Creates brush instance using specified colors.
		/// </summary>
		/// <param name="color1">The first color.</param>
		/// <param name="color2">The second color.</param>
		/// <param name="r">The rectangle bound the brush.</param>
		/// <param name="gradHorz">A value that indicates gradient orientation.</param>
		/// <returns>An instance of the Brush class that represents the specified colors.</returns>
		public Brush CreateBrush(Color color1, Color color2, Rectangle r, bool gradHorz)
		{
			// When a background image is set, the shared system transparent brush is returned so
			// the image shows through. Callers must not dispose it.
			if (BackImage == null)
			{
				// Colors are compared by ToArgb, so a named color and an equal unnamed one count
				// as the same. That case, an empty second color or an empty rectangle all give a
				// cached solid brush.
				if (color2.IsEmpty
					|| r.IsEmpty || color1.ToArgb() == color2.ToArgb())
				{
					return CreateForeBrush(color1);
				}
				else
				{
					return internal_CreateGradBrush(color1, color2, r, gradHorz);
				}
			}
			return Brushes.Transparent;
		}

		public Brush CreateTopDownBrush(VsdOffice2007.BtnColors btnColors, Rectangle r, bool gradHorz)
		{
			// A zero-size rectangle returns a new, uncached brush owned by the caller. Otherwise
			// the theme brush is tried first, and the top-down gradient is used only when no theme
			// brush is produced.
			if (r.Height == 0 || r.Width == 0)
			{
				return new SolidBrush(Color.Transparent);
			}

			Brush brush = null;
			if (btnColors.ThemeData != null && btnColors.ThemeData.Source != null)
			{
				brush = ThemedCommandRenderer.GetWrappedBrush(btnColors.ThemeData, r);
			}
			if (brush == null)
			{
				brush = CreateBrush(btnColors.TopDownColors, btnColors.TopDownPositions, r, gradHorz);
			}
			return brush;
		}

		/// <summary>
		/// The colors always go through the two-stop blend at positions 0 and 1. Unlike
		/// CreateBrush, equal colors still produce a gradient brush.
		/// </summary>
		public Brush CreateBrush2(Color c1, Color c2, Rectangle r, bool gradHorz)
		{
			return internal_CreateGradBrush(new Color[] { c1, c2 }, new float[] { 0f, 1f }, r, gradHorz);
		}

		public Brush CreateBrush(Color[] c, float[] koef, Rectangle r, bool gradHorz)
		{
			return internal_CreateGradBrush(c, koef, r, gradHorz);
		}

		/// <summary>
		/// Creates brush instance using specified colors for the text drawing.
		/// </summary>
		/// <param name="color1">The first color.</param>
		/// <param name="color2">The second color.</param>
		/// <param name="r">The rectangle bound the brush.</param>
		/// <param name="gradHorz">A value that indicates gradient orientation.</param>
		/// <returns>An instance of the Brush class that represents the specified colors.</returns>
		public Brush CreateForeBrush(Color color1, Color color2, Rectangle r, bool gradHorz)
		{
			if (color2.IsEmpty
				|| r.IsEmpty || color1.ToArgb() == color2.ToArgb())
			{
				return CreateForeBrush(color1);
			}
			else
			{
				return internal_CreateGradBrush(color1, color2, r, gradHorz);
			}
		}

		/// <summary>
		/// Creates brush instance using specified colors for the background drawing.
		/// </summary>
		/// <param name="color1">The color.</param>
		/// <returns>An instance of the Brush class that represents the specified color.</returns>
		public Brush CreateBrush(Color color1)
		{
			// The empty second color forces the cached solid brush, or the transparent brush when
			// a background image is set.
			return CreateBrush(color1, Color.Empty, Rectangle.Empty, false);
		}

		/// <summary>
		/// Creates brush instance using specified colors for the text drawing.
		/// </summary>
		/// <param name="color1">The color.</param>
		/// <returns>An instance of the Brush class that represents the specified color.</returns>
		public Brush CreateForeBrush(Color color1)
		{
			return internal_CreateSolidBrush(color1);
		}

		/// <summary>
		/// Creates pen instance using specified color.
		/// </summary>
		/// <param name="color1">The color.</param>
		/// <returns>An instance of the Pen class that represents the specified colors.</returns>
		public Pen CreatePen(Color color1)
		{
			return internal_CreatePen(color1, 1.0f);
		}

		/// <summary>
		/// Creates pen instance using specified color.
		/// </summary>
		/// <param name="color1">The color.</param>
		/// <param name="w">Pen width.</param>
		/// <returns>An instance of the Pen class that represents the specified colors.</returns>
		public Pen CreatePen(Color color1, float w)
		{
			return internal_CreatePen(color1, w);
		}

		/// <summary>
		/// Resets all visual style descriptor settings to its default colors to 
		/// the system colors, background image to the none and layout to the normal.
		/// </summary>
		public void Reset()
		{
			// set colors of the owner;
			ResetBackColor();
			ResetForeColor();
			ResetBackHiColor();
			ResetForeHiColor();

			// set images of the owner;
			ResetBackgroundImage();

			// clear cached brushes
			ClearBrushes();
			ClearPens();

			InternalReset();
			if (styledControl != null)
			{
				styledControl.StyleDescriptorChanged();
			}
		}

		/// <summary>
		/// The image is copied by reference, so both descriptors share one Image. Brushes and pens
		/// are not copied; they are recreated on demand after the clear.
		/// </summary>
		internal void CopyFrom(VisualStyleDescriptor vsd)
		{
			backColor = vsd.backColor;
			foreColor = vsd.foreColor;
			backHiColor = vsd.backHiColor;
			foreHiColor = vsd.foreHiColor;
			backImage = vsd.backImage;
			backImageLayout = vsd.backImageLayout;
			backImageInImageBar = vsd.backImageInImageBar;

			ClearBrushes();
			ClearPens();

			InternalReset();
			if (styledControl != null)
			{
				styledControl.StyleDescriptorChanged();
			}
		}

		/// <summary>
		/// An empty override color takes the source descriptor's color. The image and layout are
		/// inherited only when no override image and no override back color are given. For example,
		/// a back color with a null image leaves backImage null, so the color is not hidden by the
		/// source's image.
		/// </summary>
		internal void CopyFromWithOverrides(VisualStyleDescriptor descriptor, Color _backColor, Color _foreColor, Color _backHiColor, Color _foreHiColor, ImageLayout _layout, Image _backImage)
		{
			backColor = _backColor.IsEmpty ? descriptor.backColor : _backColor;
			foreColor = _foreColor.IsEmpty ? descriptor.foreColor : _foreColor;
			backHiColor = _backHiColor.IsEmpty ? descriptor.backHiColor : _backHiColor;
			foreHiColor = _foreHiColor.IsEmpty ? descriptor.foreHiColor : _foreHiColor;
			backImage = (_backImage == null && _backColor.IsEmpty) ? descriptor.backImage : _backImage;
			backImageLayout = (_backImage == null && _backColor.IsEmpty) ? descriptor.backImageLayout : _layout;
			backImageInImageBar = descriptor.backImageInImageBar;

			ClearBrushes();
			ClearPens();

			InternalReset();
			if (styledControl != null)
			{
				styledControl.StyleDescriptorChanged();
			}
		}

		private void ResetBackColor()
		{
			backColor = DefaultBackColor;

			if (styledControl != null)
			{
				// The first non-transparent color up the parent chain wins. When the whole chain
				// is transparent, the owner's own BackColor is used, which may itself be
				// transparent.
				Control container = FindVisualStyleBackgroundContainer(styledControl.Control);
				if (container != null)
				{
					// A command bar's BackColor is read through the interface, which may differ
					// from Control.BackColor.
					if (container is IC1CommandBar)
					{
						backColor = ((IC1CommandBar)container).BackColor;
					}
					else
					{
						backColor = container.BackColor;
					}
				}
				else
				{
					backColor = styledControl.BackColor;
				}
			}
		}

		private void ResetForeColor()
		{
			// The system default applies only when there is no owner.
			foreColor = SystemColors.ControlText;
			if (styledControl != null)
			{
				foreColor = styledControl.ForeColor;
			}
		}

		private void ResetBackHiColor()
		{
			backHiColor = DefaultBackHiColor;
			if (styledControl != null)
			{
				backHiColor = styledControl.BackHiColor;
			}
		}

		private void ResetForeHiColor()
		{
			foreHiColor = DefaultForeHiColor;
			if (styledControl != null)
			{
				foreHiColor = styledControl.ForeHiColor;
			}
		}

		private void ResetBackgroundImage()
		{
			// When no container is found, the image is cleared but the layout keeps its previous
			// value.
			backImage = null;
			if (styledControl != null)
			{
				Control container = FindVisualStyleBackgroundContainer(styledControl.Control);
				if (container != null)
				{
					backImage = container.BackgroundImage;
					backImageLayout = container.BackgroundImageLayout;
				}
			}
		}

		/// <summary>
		/// Creates brush instance if it is necessary and add it to the brushtable.
		/// </summary>
		/// <param name="color1">The color.</param>
		/// <param name="w">Pen width.</param>
		/// <returns>Created Pen instance.</returns>
		private Pen internal_CreatePen(Color color1, float w)
		{
			// Pens are shared from the cache and disposed only by ClearPens, so callers must not
			// dispose them. The key combines the color and width hashes.
			int hashcode = color1.GetHashCode() ^ w.GetHashCode();
			Pen p = pens[hashcode] as Pen;

			if (p == null)
			{
				p = new Pen(color1, w);
				pens.Add(hashcode, p);
			}
			return p;
		}

		/// <summary>
		/// Creates brush instance if it is necessary and add it to the brushtable.
		/// </summary>
		/// <param name="color1">The color.</param>
		/// <returns>Created SolidBrush instance.</returns>
		private Brush internal_CreateSolidBrush(Color color1)
		{
			// The solid-brush key is an int and the gradient keys are tuples, so they never match
			// each other in the shared brushes table.
			int hashcode = color1.GetHashCode();
			Brush br = brushes[hashcode] as Brush;

			if (br == null)
			{
				br = new SolidBrush(color1);
				brushes.Add(hashcode, br);
			}
			return br;
		}

		/// <summary>
		/// Creates brush instance if it is necessary and add it to the brushtable.
		/// </summary>
		/// <param name="color1">The first color.</param>
		/// <param name="color2">The second color.</param>
		/// <param name="r">The rectangle to bound the brush.</param>
		/// <param name="gradHorz">The gradient horisontal sign.</param>
		/// <returns>Created LinearGradientBrush instance.</returns>
		private Brush internal_CreateGradBrush(Color color1, Color color2, Rectangle r, bool gradHorz)
		{
			// The tuple key compares by value, and the rectangle is part of it. Every distinct
			// size adds another brush that stays until ClearBrushes.
			object hashcode = (color1, color2, r, gradHorz);
			Brush br = brushes[hashcode] as Brush;

			if (br == null)
			{
				br = new LinearGradientBrush(r, color1, color2,
					gradHorz ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical);
				brushes.Add(hashcode, br);
			}
			return br;
		}

		/// <summary>
		/// Creates brush instance if it is necessary and add it to the brushtable.
		/// </summary>
		/// <param name="color1">The colors.</param>
		/// <param name="koef">The color positions.</param>
		/// <param name="r">The rectangle to bound the brush.</param>
		/// <param name="gradHorz">The gradient horisontal sign.</param>
		/// <returns>Created LinearGradientBrush instance.</returns>
		private Brush internal_CreateGradBrush(Color[] color1, float[] koef, Rectangle r, bool gradHorz)
		{
			// Arrays compare by reference, so the colors and positions are joined into strings to
			// give a key that matches equal contents. Two calls with equal arrays, rectangle and
			// orientation share one cached brush.
			object hashcode = (string.Join(";", color1), string.Join(";", koef), r, gradHorz);
			LinearGradientBrush br = brushes[hashcode] as LinearGradientBrush;
			ColorBlend colorblend;

			if (br == null)
			{
				// A gradient brush cannot take a zero-width or zero-height rectangle. This path
				// returns a new solid brush of the first color, or white for an empty array. That
				// brush is not cached, so the cache never disposes it.
				if (r.Height == 0 || r.Width == 0)
				{
					if (color1.Length == 0)
					{
						return new SolidBrush(Color.White);
					}
					else
					{
						return new SolidBrush(color1[0]);
					}
				}
				colorblend = new ColorBlend(color1.Length);
				colorblend.Colors = color1;
				colorblend.Positions = koef;
				// The Color.Empty end colors are replaced by InterpolationColors. The positions
				// must match the colors in count and run from 0 to 1, or GDI+ rejects the blend.
				// An angle of 0 gives a horizontal gradient and 90 a vertical one.
				br = new LinearGradientBrush(r, Color.Empty, Color.Empty,
					gradHorz ? 0.0f : 90.0f);
				br.InterpolationColors = colorblend;
				brushes.Add(hashcode, br);
			}
			return br;
		}

		/// <summary>
		/// Clears inner brushes cache.
		/// 'Dispose' method always use this method.
		/// </summary>
		internal void ClearBrushes()
		{
			// Assumes every cached value is a Brush. The texture brush is owned here as well and
			// is released with the cache.
			foreach (DictionaryEntry d in brushes)
			{
				((Brush)d.Value).Dispose();
			}
			brushes.Clear();
			if (textureBrush != null)
			{
				textureBrush.Dispose();
			}
			textureBrush = null;
		}

		/// <summary>
		/// Clears inner pens cache.
		/// 'Dispose' method always use this method.
		/// </summary>
		internal void ClearPens()
		{
			foreach (DictionaryEntry d in pens)
			{
				((Pen)d.Value).Dispose();
			}
			pens.Clear();
		}

		/// <summary>
		/// Recursively finds parent control with BackColor different from Color.Transparent
		/// </summary>
		/// <param name="control">Control to find parent for.</param>
		private Control FindVisualStyleBackgroundContainer(Control control)
		{
			// Walks up the parent chain, one call per nesting level. Returns null when the control
			// and all its parents are transparent.
			if (control != null)
			{
				if (control is IC1CommandBar)
				{
					if (!((IC1CommandBar)control).BackColor.Equals(Color.Transparent))
					{
						return control;
					}
				}

				if (!control.BackColor.Equals(Color.Transparent))
				{
					return control;
				}

				if (control.Parent != null)
				{
					return FindVisualStyleBackgroundContainer(control.Parent);
				}
			}
			return null;
		}

		/// <summary>
		/// Refreshes settings that depend on the owner control.
		/// </summary>
		protected virtual void InternalReset()
		{
			// Any other owner keeps the field value last set by CopyFrom.
			if (styledControl is C1MainMenu)
			{
				backImageInImageBar = ((C1MainMenu)styledControl).BackImageInImageBar;
			}
			if (styledControl is C1ToolBar)
			{
				backImageInImageBar = ((C1ToolBar)styledControl).BackImageInImageBar;
			}
		}

		/// <summary>
		/// Gets or sets the control that owns this descriptor.
		/// </summary>
		protected IC1StyledControl Bar
		{
			get
			{
				return styledControl;
			}
			set
			{
				styledControl = value;
			}
		}
		#endregion

		IC1StyledControl styledControl;
		bool backImageInImageBar;

		/// <summary>
		/// Implements the interface for converting instance of the VisualStyleDescriptor class to another representation.
		/// </summary>
		public class VisualStyleDescriptorConverter : TypeConverter
		{
			/// <summary>
			/// Specifies the text displayed in the Property Grid.
			/// </summary>
			protected string Text
			{
				get
				{
					return "(VisualStyleDescriptor)";
				}
			}

			/// <summary>
			/// Returns whether this class supports properties.
			/// </summary>
			/// <param name="context">Provides contextual information about the selection in object inspector.</param>
			/// <returns>true.</returns>
			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			/// <summary>
			/// Converts the given value object to the specified type.
			/// </summary>
			/// <param name="context">Provides contextual information about the selection in object inspector.</param>
			/// <param name="culture">A CultureInfo to indicate current acculture.</param>
			/// <param name="value">The Object to convert.</param>
			/// <param name="type">The Type to convert the value parameter to.</param>
			/// <returns>Converted object.</returns>
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
			{
				// Only conversion to a string is customized, and it shows the same fixed text for
				// every value.
				if (type == typeof(string))
				{
					return Text;
				}

				return base.ConvertTo(context, culture, value, type);
			}
		}
	}
}
