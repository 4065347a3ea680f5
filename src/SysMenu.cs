using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

/// <summary>
/// Holds one system bitmap whose glyph color is replaced with the requested color each time it is
/// drawn.
/// </summary>
internal class SysImageBitmap
{
    internal enum SysImageKind
    {
        Check = 0,
        Submenu = 1,
        SubmenuLeft = 2,
        Down = 3,
        Up = 4
    }

    Bitmap _img;

    internal SysImageBitmap(SysImageKind kind)
    {
        // Kinds share bitmaps: SubmenuLeft and Up reuse the Submenu and Down images and are
        // rotated below. A value outside the enum leaves the id at zero.
        IntPtr bmp = IntPtr.Zero;

        switch (kind)
        {
            case SysImageKind.Check:
                bmp = new IntPtr(32760);
                break;

            case SysImageKind.Submenu:
            case SysImageKind.SubmenuLeft:
                bmp = new IntPtr(32739);
                break;

            case SysImageKind.Down:
            case SysImageKind.Up:
                bmp = new IntPtr(32738);
                break;
        }
        
        // The id is passed as the name with no module handle. The GDI handle is deleted once the
        // managed bitmap exists; without that, each glyph would leak a handle.
        IntPtr hbmp = C1.Util.Win.Win32.LoadBitmap(IntPtr.Zero, bmp);
        _img = Image.FromHbitmap(hbmp);
        C1.Util.Win.Win32.DeleteObject(hbmp);

        // The bottom-left pixel is taken as the background. The glyph color must be recorded
        // before MakeTransparent, which would otherwise change that comparison.
        Color c = _img.GetPixel(0, _img.Height - 1);
        CheckAndAdjustBackColor(c);
        _img.MakeTransparent(c);

        // A 180-degree turn makes the shared Submenu and Down images point the opposite way.
        if (kind == SysImageKind.Up || kind == SysImageKind.SubmenuLeft)
        {
            _img.RotateFlip(RotateFlipType.Rotate180FlipNone);
        }
    }

    internal void Draw(Graphics g, Color c, Rectangle r)
    {
        using (ImageAttributes attributes = new ImageAttributes())
        {
            ColorMap[] map = new ColorMap[1];
            map[0] = new ColorMap();
            // Only pixels exactly equal to the recorded glyph color become c; any other shade
            // keeps its own color.
            map[0].OldColor = _newBackColor;
            map[0].NewColor = c;
            attributes.SetRemapTable(map);
            g.DrawImage(_img, AdjustRectangle(r), 0, 0, _img.Width, _img.Height, GraphicsUnit.Pixel, attributes);
        }
    }

    /// <summary>
    /// Stays black when every pixel equals the background color.
    /// </summary>
    private Color _newBackColor = Color.Black; // default

    /// <summary>
    /// Scans column by column (x outer, y inner), so the pixel recorded is the topmost one in the
    /// leftmost column that differs from the background.
    /// </summary>
    private void CheckAndAdjustBackColor(Color c)
    {
        // the first pixel that differs from the back color is the color to be remapped
        for (int i = 0; i < _img.Width; i++)
        {
            for (int j = 0; j < _img.Height; j++)
            {
                _newBackColor = _img.GetPixel(i, j);
                if (_newBackColor != c)
                {
                    return;
                }
            }
        }
    }

    // adjust rectangle such that image is not distorted
    private Rectangle AdjustRectangle(Rectangle r)
    {
        // Fits both sides but never enlarges. For an 8x8 image in a 16x16 rectangle, min(2,2)=2 is
        // capped to 1, so the glyph stays 8x8 and is offset by (4,4). In a 4x8 rectangle the scale
        // is 0.5, giving 4x4 offset by (0,2).
        double dWidth = Math.Min(((double)r.Width) / ((double)_img.Width), ((double)r.Height) / ((double)_img.Height));
        if (dWidth > 1)
        {
            dWidth = 1;
        }

        int width = (int)Math.Min(r.Width, dWidth * _img.Width);
        int height = (int)Math.Min(r.Height, dWidth * _img.Height);
        
        r.Offset((r.Width - width) / 2, (r.Height - height) / 2);
        r.Width = width;
        r.Height = height;
        return r;
    }

    /// <summary>
    /// The size of the loaded bitmap, not of the scaled drawing.
    /// </summary>
    public int Width { get { return _img.Width; } }
}

namespace C1.Win.Command
{
    /// <summary>
    /// Draws some pre-defined system glyphs (like submenu arrows).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SysImages
    {
        SysImageBitmap _checkmark;
        SysImageBitmap _arrow;
        SysImageBitmap _leftArrow;
        SysImageBitmap _downArrow;
        SysImageBitmap _upArrow;

        /// <summary>
        /// SysImages constructor.
        /// </summary>
        public SysImages()
        {
            // Each instance loads all five system bitmaps at construction.
            _checkmark = new SysImageBitmap(SysImageBitmap.SysImageKind.Check);
            _arrow = new SysImageBitmap(SysImageBitmap.SysImageKind.Submenu);
            _leftArrow = new SysImageBitmap(SysImageBitmap.SysImageKind.SubmenuLeft);
            _downArrow = new SysImageBitmap(SysImageBitmap.SysImageKind.Down);
            _upArrow = new SysImageBitmap(SysImageBitmap.SysImageKind.Up);
        }

        /// <summary>
        /// Draws the check mark.
        /// </summary>
        /// <param name="g">Graphics to draw upon.</param>
        /// <param name="c">Color in which to draw.</param>
        /// <param name="r">Rectangle where to draw (image will be scaled accordingly).</param>
        public void DrawCheckMark(Graphics g, Color c, Rectangle r)
        {
            _checkmark.Draw(g, c, r);
        }

        /// <summary>
        /// Draws the submenu arrow.
        /// </summary>
        /// <param name="g">Graphics to draw upon.</param>
        /// <param name="c">Color in which to draw.</param>
        /// <param name="r">Rectangle where to draw (image will be scaled accordingly).</param>
        public void DrawSubmenuArrow(Graphics g, Color c, Rectangle r)
        {
            _arrow.Draw(g, c, r);
        }

        /// <summary>
        /// Draws the submenu left arrow.
        /// </summary>
        /// <param name="g">Graphics to draw upon.</param>
        /// <param name="c">Color in which to draw.</param>
        /// <param name="r">Rectangle where to draw (image will be scaled accordingly).</param>
        public void DrawSubmenuArrowLeft(Graphics g, Color c, Rectangle r)
        {
            _leftArrow.Draw(g, c, r);
        }

        /// <summary>
        /// Draws the down-arrow glyph.
        /// </summary>
        /// <param name="g">Graphics to draw upon.</param>
        /// <param name="c">Color in which to draw.</param>
        /// <param name="r">Rectangle where to draw (image will be scaled accordingly).</param>
        public void DrawDownArrow(Graphics g, Color c, Rectangle r)
        {
            _downArrow.Draw(g, c, r);
        }

        /// <summary>
        /// Draws the up-arrow glyph.
        /// </summary>
        /// <param name="g">Graphics to draw upon.</param>
        /// <param name="c">Color in which to draw.</param>
        /// <param name="r">Rectangle where to draw (image will be scaled accordingly).</param>
        public void DrawUpArrow(Graphics g, Color c, Rectangle r)
        {
            _upArrow.Draw(g, c, r);
        }

        /// <summary>
        /// Gets the down arrow width.
        /// </summary>
        public int DownArrowWidth
        {
            get
            {
                return _downArrow.Width;
            }
        }
    }
}
