/*
 * Draws Office 2007 style command bar visuals: toolbar buttons, menu items, separators, drop-down
 * and submenu arrows, grips, check marks and bar backgrounds. Each drawing method fetches an
 * Office2007Style for the link's bar through ImageHelper.GetStyleDescriptor. Most then turn the
 * link's item state into a TOOLBAR value with GetToolBarState and fetch that state's BtnColors.
 * When the style's UseThemeColors is set, fills are gradient brushes outlined with rounded corners
 * by DrawThemedBorder. Otherwise the private color helpers pick colors customized on the bar or
 * style, falling back to the style's MenuColor palette. GetRendererFor binds an instance to a
 * styled control, which FillDockRegion needs before it draws anything.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using C1.Framework;
using C1.Util.Win;

namespace C1.Win.Command
{
    /// <summary>
    /// CommandBarRenderer is responsible for drawing C1CommandLink's
    /// in the Office 2007 visual style.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class CommandBarRenderer
    {
        /// <summary>
        /// One static instance shared by every renderer and returned by the SysImages property; the
        /// down-arrow and submenu-arrow drawing goes through it.
        /// </summary>
        private static SysImages s_sysImages = new SysImages();

        /// <summary>
        /// Set only by GetRendererFor and cleared by ResetControlBar. FillDockRegion reads it and
        /// draws nothing while it is null.
        /// </summary>
        private IC1StyledControl m_controlBar = null;
        /// <summary>
        /// Used for insert marks in both orientations despite its name. It is the stock Pens.Red
        /// pen owned by the framework, so it must not be disposed or have its properties changed.
        /// </summary>
        private static Pen insertHoritzontalPen = Pens.Red;

        /// <summary>
        /// Fills rect with br and outlines it according to border. A plain rectangle is used when
        /// there is no corner radius, all four Padding sides are equal (Padding.All is -1 when they
        /// differ) and no per-edge colors are set. Any other case goes down the anti-aliased path:
        /// a rounded outline inset by one pixel, filled, then each side stroked in its own color.
        /// </summary>
        internal static void DrawThemedBorder(Graphics g, Rectangle rect, System.Drawing.Brush br, VsdOffice2007.BtnColors.ThemedBorder border, int cornersize)
        {
            // Saved so the anti-aliasing switched on for the rounded path can be undone before
            // returning.
            SmoothingMode old = g.SmoothingMode;
            Rectangle r = rect;

            if(cornersize == 0 && border.Thickness.All != -1 && border.BorderEdges.IsEmpty)
            {
                if (br != null && !rect.IsEmpty)
                {
                    g.FillRectangle(br, r);
                }
                // A visible border shrinks the outline by one pixel because DrawRectangle draws
                // one pixel past Width and Height. A 10x10 rect at 0,0 then outlines pixels 0
                // through 9 and stays inside the filled area.
                if(!border.Color.IsEmpty && border.Color != Color.Transparent)
                {
                    r.Height -= 1;
                    r.Width -= 1;
                }

                // Thickness.All is known not to be -1 here, so this draws a uniform pen of that
                // width, and skips the outline when thickness is zero.
                if(!border.Color.IsEmpty && border.Thickness.All > 0)
                {
                    Pen pn = new Pen(border.Color, border.Thickness.All);
                    g.DrawRectangle(pn, r);
                }
                // The smoothing mode was never changed on this path, so there is nothing to
                // restore.
                return;
            }

            // The rounded outline sits one pixel inside rect on every side.
            r.Inflate(-1, -1);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // The figure runs clockwise: top edge, top-right arc, right edge, bottom-right arc,
            // bottom edge, bottom-left arc, left edge, top-left arc. Each arc lies in a square of
            // side 2*cornersize. The right and bottom edges are pulled in by their own thickness
            // so the stroke stays inside the rectangle. The path is used only for the fill; the
            // edges are stroked separately below so each side can take its own color.
            GraphicsPath path = new GraphicsPath();

            // Example: r is (1,1,18,18) after the inset, so Right is 19; with cornersize 3 and
            // right thickness 1 the top line runs from x=4 to x=15. The following arc box starts
            // at x=12 and is 6 wide, so it ends at x=18, where the right edge is drawn.
            path.AddLine(r.Left + cornersize, r.Top, r.Right - cornersize - border.Thickness.Right, r.Top);
            if (cornersize > 0)
            {
                path.AddArc(r.Right - cornersize * 2 - border.Thickness.Right, r.Top, cornersize * 2, cornersize * 2, 270, 90);
            }

            path.AddLine(r.Right - border.Thickness.Right, r.Top + cornersize, r.Right - border.Thickness.Right, r.Bottom - border.Thickness.Bottom - cornersize);
            if (cornersize > 0)
            {
                path.AddArc(r.Right - cornersize * 2 - border.Thickness.Right, r.Bottom - border.Thickness.Bottom - cornersize * 2, cornersize * 2, cornersize * 2, 0, 90);
            }

            path.AddLine(r.Right - border.Thickness.Right - cornersize, r.Bottom - border.Thickness.Bottom, r.Left + border.Thickness.Left + cornersize, r.Bottom - border.Thickness.Bottom);
            if (cornersize > 0)
            {
                path.AddArc(r.Left, r.Bottom - border.Thickness.Bottom - cornersize * 2, cornersize * 2, cornersize * 2, 90, 90);
            }

            // GraphicsPath joins the end of the previous arc to the start of this segment within
            // the same figure, so the fill region stays closed even though the left edge is added
            // top to bottom.
            path.AddLine(r.Left, r.Top + cornersize, r.Left, r.Bottom - border.Thickness.Bottom - cornersize);
            if (cornersize > 0)
            {
                path.AddArc(r.Left, r.Top, cornersize * 2, cornersize * 2, 180, 90);
            }

            // Closes the outline from the end of the top-left arc back to the start of the top
            // edge.
            path.CloseFigure();
            g.FillPath(br, path);

            // Each side's color defaults to border.Color and is replaced by the matching
            // BorderEdges color when that color is set.
            Color top = border.Color;
            if(border.BorderEdges.Top != Color.Empty)
            {
                top = border.BorderEdges.Top;
            }
            Color right = border.Color;
            if (border.BorderEdges.Right != Color.Empty)
            {
                right = border.BorderEdges.Right;
            }
            Color bottom = border.Color;
            if (border.BorderEdges.Bottom != Color.Empty)
            {
                bottom = border.BorderEdges.Bottom;
            }
            Color left = border.Color;
            if (border.BorderEdges.Left != Color.Empty)
            {
                left = border.BorderEdges.Left;
            }

            #region Borders
            // A side is stroked only if its thickness is positive. Each side also draws the corner
            // arc that follows it clockwise, in the color of the next side: the top side draws the
            // top-right arc in the right color, and so on round to the left side drawing the
            // top-left arc in the top color.
            if(border.Thickness.Top > 0)
            {                
                g.DrawLine(new Pen(top, border.Thickness.Top), r.Left + cornersize, r.Top, r.Right - cornersize - border.Thickness.Right, r.Top);
                if (cornersize > 0)
                {
                    g.DrawArc(new Pen(right, border.Thickness.Top), r.Right - cornersize * 2 - border.Thickness.Right, r.Top, cornersize * 2, cornersize * 2, 270, 90);
                }
            }
            if (border.Thickness.Right > 0)
            {
                g.DrawLine(new Pen(right, border.Thickness.Right), r.Right - border.Thickness.Right, r.Top + cornersize, r.Right - border.Thickness.Right, r.Bottom - border.Thickness.Bottom - cornersize);
                if (cornersize > 0)
                {
                    g.DrawArc(new Pen(bottom, border.Thickness.Top), r.Right - cornersize * 2 - border.Thickness.Right, r.Bottom - border.Thickness.Bottom - cornersize * 2, cornersize * 2, cornersize * 2, 0, 90);
                }
            }
            if(border.Thickness.Bottom > 0)
            {
                g.DrawLine(new Pen(bottom, border.Thickness.Bottom), r.Right - border.Thickness.Right - cornersize, r.Bottom - border.Thickness.Bottom, r.Left + border.Thickness.Left + cornersize, r.Bottom - border.Thickness.Bottom);
                if (cornersize > 0)
                {
                    g.DrawArc(new Pen(left, border.Thickness.Top), r.Left, r.Bottom - border.Thickness.Bottom - cornersize * 2, cornersize * 2, cornersize * 2, 90, 90);
                }
            }
            if(border.Thickness.Left > 0)
            {
                g.DrawLine(new Pen(left, border.Thickness.Bottom), r.Left, r.Top + cornersize, r.Left, r.Bottom - border.Thickness.Bottom - cornersize);
                if (cornersize > 0)
                {
                    g.DrawArc(new Pen(top, border.Thickness.Left), r.Left, r.Top, cornersize * 2, cornersize * 2, 180, 90);
                }
            }
            #endregion

            // Restores the caller's smoothing mode so later drawing on g is not anti-aliased by
            // this method.
            g.SmoothingMode = old;
        }

        /// <summary>
        /// Gets SysImeages object witch performs drawing system images.
        /// </summary>
        public static SysImages SysImages
        {
            // Always the same shared instance, never null.
            get { return s_sysImages; }
        } // SysImages

        /// <summary>
        /// Gets CommandBarRenderer instance responsible for a specified
        /// Control and its contents.
        /// </summary>
        /// <param name="c">The Control to get renderer for.</param>
        /// <returns>A CommandBarRenderer instance or null if the specified Control
        /// or any of its parent does not support commands.
        /// </returns>
		public static CommandBarRenderer GetRendererFor(Control c)
        {
			// A renderer is produced only when the control's top-level parent form has a
			// C1CommandHolder; every other case falls through to null.
			Control md = MiscHelper.MasterParent(c);
			if (md != null)
			{
				C1CommandHolder ch = C1CommandHolder.CommandHolderByForm(md);
				if (ch != null)
				{
                    // The styled control is chosen in order: c's parent when it is a command bar;
                    // else the holder's main menu; else the first child of c implementing
                    // IC1StyledControl. If none qualifies, bar stays null and a renderer is still
                    // returned, on which FillDockRegion then draws nothing.
                    IC1StyledControl bar = null;
                    if (c.Parent is IC1CommandBar)
                    {
                        bar = (IC1CommandBar)c.Parent;
                    }
                    else if (ch.MainMenu != null)
                    {
                        bar = ch.MainMenu;
                    }
                    else if(bar == null || c.Controls.IndexOf((Control)bar) < 0)
                    {
                        foreach(Control child in c.Controls)
                        {
                            if(child is IC1StyledControl)
                            {
                                bar = (IC1StyledControl)child;
                                break;
                            }
                        }
                    }
                    // A new renderer is built on each call; nothing is cached, so each caller
                    // holds its own ControlBar binding.
                    return new CommandBarRenderer() { m_controlBar = bar };
                }
            }
            return null;
        } // GetRendererFor

        internal void ResetControlBar()
        {
            // After this call FillDockRegion returns without drawing until a new renderer is
            // obtained.
            this.m_controlBar = null;
        }


        /// <summary>
        /// Gets IC1StyledControl associated with this CommandBarRenderer.
        /// </summary>
        public IC1StyledControl ControlBar
        {
            get
            {
                return m_controlBar;
            }
        }

        /// <summary>
        /// Gets the width of the arrow region.
        /// </summary>
        public int GetArrowWidth()
        {
            // Taken from the shared SysImages object, so it matches the arrows drawn by
            // DrawCommandDropDownArrow.
            return SysImages.DownArrowWidth;
        } // GetArrowWidth

        /// <summary>
        /// Draws image for Menu Up/Down buttons.
        /// </summary>
        /// <param name="cl">C1CommandLink which caused the drawing.</param>
        /// <param name="r">The rectangle bounds.</param>
        /// <param name="g">The graphics used to draw.</param>
        /// <param name="down">True if this is the lower button.</param>
        public void DrawMenuUpDown(C1CommandLink cl, Rectangle r, Graphics g, bool down)
        {
            // Draws two stacked chevrons centered horizontally in r, pointing down when down is
            // true and up otherwise. The pen uses ForeDisColor for a disabled link, ForeHiColor
            // when hot and ForeColor otherwise.
            VisualStyleDescriptor vsd = ImageHelper.GetStyleDescriptor(cl.CommandBar);
            bool hot = cl.State == ItemStateEnum.Hot;
            Pen pen = vsd.CreatePen(
                cl.Enabled ? (hot ? vsd.ForeHiColor : vsd.ForeColor) : vsd.ForeDisColor);
            Point[] points = new Point[3];
            // Half-width and vertical spacing of each chevron. Example for r at (0,0) 20 wide,
            // pointing down: (7,3),(10,6),(13,3), then the copy at (7,6),(10,9),(13,6).
            int dw = 3;
            if (down)
            {
                points[0].X = r.X + r.Width / 2 - dw;
                points[0].Y = r.Y + dw;
                points[1].X = points[0].X + dw;
                points[1].Y = points[0].Y + dw;
                points[2].X = points[1].X + dw;
                points[2].Y = points[0].Y;
                g.DrawLines(pen, points);
                // The second chevron is drawn by shifting the world transform down by dw; the
                // opposite shift right after leaves g's transform as it was for later drawing.
                g.TranslateTransform(0, dw);
                g.DrawLines(pen, points);
                g.TranslateTransform(0, -dw);
            }
            else
            {
                points[0].X = r.X + r.Width / 2 - dw;
                // The up chevron starts lower (Y + 2*dw) and rises to its tip. Example for r at
                // (0,0) 20 wide: (7,6),(10,3),(13,6), then the copy at (7,9),(10,6),(13,9).
                points[0].Y = r.Y + dw * 2;
                points[1].X = points[0].X + dw;
                points[1].Y = points[0].Y - dw;
                points[2].X = points[1].X + dw;
                points[2].Y = points[0].Y;
                g.DrawLines(pen, points);
                g.TranslateTransform(0, dw);
                g.DrawLines(pen, points);
                g.TranslateTransform(0, -dw);
            }
        } // DrawMenuUpDown

        /// <summary>
        /// Draws insert marks for drag and drop operations.
        /// </summary>
        /// <param name="g">The Graphics used to draw.</param>
        /// <param name="r">The rectangle bounds.</param>
        /// <param name="horz">True if the toolbar is horizontal.</param>
        public void DrawInsertLine(Graphics g, Rectangle r, bool horz)
        {
            // On a horizontal toolbar the mark is a vertical bar at r.X spanning r's height; on a
            // vertical one it is a horizontal bar along r.Y. An outline 1 wide covers two pixels,
            // X and X+1.
            if (horz)
            {
                g.DrawRectangle(insertHoritzontalPen, r.X, r.Y, 1, r.Height);
            }
            else
            {
                g.DrawRectangle(insertHoritzontalPen, r.X, r.Y, r.Width, 1);
            }
        } // DrawInsertLine

        /// <summary>
        /// Adjusts picture rectangle bounds to account for image size.
        /// </summary>
        /// <param name="r">The initial rectangle.</param>
        /// <param name="pictureSize">The image size.</param>
        protected Rectangle PreparePictureRect(Rectangle r, Size pictureSize)
        {
            // An empty rectangle is returned unchanged, and DrawCommandIcon treats that as nothing
            // to draw.
            if (r.IsEmpty)
                return r;
            // A one-pixel margin is kept around the picture.
            r.Inflate(-1, -1);
            // Scale fits both dimensions. Enlargement is rounded down to a whole factor so small
            // images are scaled by 2x or 3x, while shrinking keeps the fractional factor. Example:
            // r 24x24 becomes 22x22; a 16x16 picture gives 1.375, rounded to 1, so it is drawn
            // 16x16 and offset by (3,3) to center it.
            double scale = Math.Min(
                (double)r.Width / (double)pictureSize.Width,
                (double)r.Height / (double)pictureSize.Height);
            if (scale > 1.0)
                scale = (int)scale;
            // The Min against r guards against rounding past the available size. A 32x32 picture
            // in 22x22 scales by 0.6875 to exactly 22x22.
            int width = (int)Math.Min(r.Width, scale * pictureSize.Width);
            int height = (int)Math.Min(r.Height, scale * pictureSize.Height);
            r.Offset((r.Width - width) / 2, (r.Height - height) / 2);
            r.Width = width;
            r.Height = height;
            return r;
        } // PreparePictureRect

        /// <summary>
        /// Draws C1CommandLink's icon in the specified rectangle.
        /// </summary>
        /// <param name="cl">C1CommandLink which caused the drawing.</param>
        /// <param name="g">The Graphics used to draw.</param>
        /// <param name="r">The rectangle bounds.</param>
        /// <param name="pressed">True if the command is in the pressed state.</param>
        /// <returns>True if this method drew the picture, false if the draw
        /// operation was not handled.</returns>
        protected bool DrawCommandIcon(C1CommandLink cl, Graphics g, Rectangle r, bool pressed)
        {
            // An empty rectangle counts as handled, so DrawCommandPicture draws nothing at all for
            // it.
            if (r.IsEmpty)
            {
                return true;
            }

            // Returning false when the command has an Image but no Icon lets DrawCommandPicture
            // draw the image instead. With neither, the icon of C1Command.Empty is drawn.
            Icon icon = cl.Command.Icon;
            if (icon == null)
            {
                if (cl.Command.Image != null)
                {
                    return false;
                }
                icon = C1Command.Empty.Icon;
            }

            r = PreparePictureRect(r, icon.Size);

            // The pressed look is a one-pixel shift right and down.
            if (pressed)
            {
                r.Offset(1, 1);
            }
            DrawIcon(g, icon, r, cl.Enabled);
            return true;
        } // DrawCommandIcon

        /// <summary>
        /// Gets caption text with 'leading' space removed.
        /// </summary>
        /// <param name="cl">C1CommandLink which caused the operation.</param>
        protected string CaptionText(C1CommandLink cl)
        {
            // Drops the first and last characters and trims what remains, so " Tools " yields
            // "Tools". The text must have at least two characters or Substring throws.
            string text = cl.Text;
            return text.Substring(1, text.Length - 2).Trim();
        } // CaptionText

        /// <summary>
        /// Adjusts C1CommandLink's caption text as it should be depending on the parent C1CommandBar's
        /// HotKeyPrefix being set or not.
        /// </summary>
        /// <param name="cl">C1CommandLink whose caption needs to be adjusted.</param>
        /// <returns>C1CommandLink caption corrected if necessary.</returns>
        public string PrepareText(C1CommandLink cl)
        {
            // Links not yet on a bar keep their text as is.
            if (cl.Bar == null)
            {
                return cl.Text;
            }

            // The bar's StringFormat decides whether '&' marks are shown as underlines; only in
            // the Show mode is the text changed.
            StringFormat format = ((IC1CommandBar)cl.Bar).TextFormat;
            String s = cl.Text;
            if (s == null || s.Length == 0)
                return s;
            if (s.IndexOf('&') < 0)
                return s;
            if (format.HotkeyPrefix == System.Drawing.Text.HotkeyPrefix.Show)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder(s);
                // Scans right to left, keeping only the last single '&' and deleting earlier ones,
                // so StringFormat underlines one mnemonic. A doubled "&&" is skipped as a pair and
                // stays as an escaped literal ampersand. Example: "&Save &As" keeps the '&' before
                // "As" and removes the first one, giving "Save &As".
                int pos = sb.Length - 1;
                bool first = true;
                while (pos >= 0)
                {
                    if (sb[pos] == '&')
                    {
                        // Stepping back two positions keeps both characters of an escaped pair and
                        // never treats them as the mnemonic.
                        if (pos > 0 && sb[pos - 1] == '&')
                        {
                            pos -= 2;
                            continue;
                        }
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            sb.Remove(pos, 1);
                        }
                        pos--;
                        continue;
                    }
                    pos--;
                }
                // Other HotkeyPrefix modes return the text unchanged and leave '&' handling to
                // StringFormat.
                s = sb.ToString();
            }
            return s;
        } // PrepareText

        /// <summary>
        /// Draws icon, either enabled or disabled.
        /// </summary>
        /// <param name="g">The Graphics used to draw.</param>
        /// <param name="icon">The Icon to draw.</param>
        /// <param name="r">The rectangle bounds.</param>
        /// <param name="enabled">True to draw the Icon in enabled state.</param>
        protected static void DrawIcon(Graphics g, Icon icon, Rectangle r, bool enabled)
        {
            // Enabled icons are drawn stretched to r. Disabled ones are converted to a temporary
            // bitmap, drawn through the gray matrix and then disposed.
            if (enabled)
            {
                g.DrawIcon(icon, r);
                return;
            }
            using (Bitmap bmp = icon.ToBitmap())
            {
                DrawDisabledImage(g, r, bmp);
            }
        } // DrawIcon

        /// <summary>
        /// ColorMatrix rows are input R, G, B, A and the constant; columns are outputs. Every
        /// output color channel becomes 0.5*(R+G+B), giving gray: pure red (1,0,0) maps to 0.5
        /// gray, while white sums to 1.5 and clamps to 1. Alpha is scaled by 0.4, so opaque 255
        /// becomes about 102.
        /// </summary>
        static float[][] grayScaleMatrix = 
            {
                new float[] {0.5f, 0.5f, 0.5f, 0, 0},
                new float[] {0.5f, 0.5f, 0.5f, 0, 0},
                new float[] {0.5f, 0.5f, 0.5f, 0, 0},
                new float[] {0,    0,    0,    0.4f, 0},
                new float[] {0,    0,    0,    0, 1}
            };

        /// <summary>
        /// Draws disabled version of specified Image.
        /// </summary>
        /// <param name="g">The Graphics used to draw.</param>
        /// <param name="r">The rectangle bounds.</param>
        /// <param name="im">The Image to draw a disabled version of.</param>
        protected internal static void DrawDisabledImage(Graphics g, Rectangle r, Image im)
        {
            // Draws the whole source image, measured in pixels, scaled into r using the gray
            // matrix.
            System.Drawing.Imaging.ImageAttributes ia =
                new System.Drawing.Imaging.ImageAttributes();
            ia.SetColorMatrix(
                new System.Drawing.Imaging.ColorMatrix(grayScaleMatrix));
			g.DrawImage(im, r, 0, 0, im.Width, im.Height, GraphicsUnit.Pixel, ia);
            // The attributes are disposed only after DrawImage has used them.
            ia.Dispose();
        } // DrawDisabledImage

        /// <summary>
        /// Determines the ThemedToolBar state for a specified C1CommandLink.
        /// </summary>
        /// <param name="a">The C1CommandLink to determine the state for.</param>
        /// <returns>A ThemedToolBar.TOOLBAR value.</returns>
        private static C1.Util.Win.TOOLBAR GetToolBarState(C1CommandLink a)
        {
            // Order matters. A Normal item whose command is checked is CHECKED. A Pressed or Open
            // item, or a command flagged Pressed, is PRESSED. A Hot item is HOTCHECKED when
            // checked and HOT otherwise. Any other state, such as Dragged, stays NORMAL unless the
            // command is pressed. A disabled link becomes DISABLED whatever was chosen before.
            C1.Util.Win.TOOLBAR state = C1.Util.Win.TOOLBAR.TS_NORMAL;
            if ((a.State == ItemStateEnum.Normal) && a.Command.Checked)
            {
                state = C1.Util.Win.TOOLBAR.TS_CHECKED;
            }
            else if ((a.State == ItemStateEnum.Pressed) || a.Command.Pressed)
            {
                state = C1.Util.Win.TOOLBAR.TS_PRESSED;
            }
            else if (a.State == ItemStateEnum.Open)
            {
                state = C1.Util.Win.TOOLBAR.TS_PRESSED;
            }
            else if (a.State == ItemStateEnum.Hot)
            {
                state = a.Command.Checked ? TOOLBAR.TS_HOTCHECKED : C1.Util.Win.TOOLBAR.TS_HOT;
            }
            if (!a.Enabled)
            {
                state = C1.Util.Win.TOOLBAR.TS_DISABLED;
            }
            return state;
        } // GetToolBarState

		#region Measurements

        /// <summary>
        /// Gets the height of the C1CommandLink item.
        /// </summary>
        /// <param name="bar">The C1CommandBar which caused the operation.</param>
        /// <param name="textHeight">The height of drawn text.</param>
		public int GetItemSize(IC1CommandBar bar, int textHeight)
		{
            // Main menu items are the text height plus the menu's vertical padding plus 4; text 15
            // with padding 2 top and 2 bottom gives 23. Every other bar uses text plus 10, but
            // never less than the system menu height.
            if (bar as C1MainMenu != null)
            {
                return textHeight + ((C1MainMenu)bar).Padding.Vertical + 4;
            }
			return Math.Max(textHeight + 10, SystemInformation.MenuHeight);
		} // GetItemSize

        /// <summary>
        /// Gets the width of dragger region.
        /// </summary>
		public int GetDragWidth()
		{
			// Fixed grip width in pixels, not scaled for DPI.
			return 7;
		} // GetDragWidth

        /// <summary>
        /// Gets the height of delimiter between the commands.
        /// </summary>
        /// <param name="bar">The C1CommandBar which caused the operation.</param>
		public int GetDelimiterWidth(IC1CommandBar bar)
		{
			// These 6 and 3 pixel separator sizes are the same values DrawMenuItemRegion and
			// DrawCommandDelimiter use, so changing one means changing all three.
			if (bar is C1ToolBar)
			{
				return 6;
			}
			return 3;
		} // GetDelimiterWidth

        /// <summary>
        /// Gets the padding between the toolbar items.
        /// </summary>
		public int GetToolbarPadding()
		{
			return 1;
		} // GetToolbarPadding

        /// <summary>
        /// Gets the width of extension arrow.
        /// </summary>
        public int GetExtArrowWidth()
        {
            // 12 pixels at 96 DPI, scaled linearly and truncated; at 144 DPI this gives 18.
            return (int)((double)12 * new Control().GetDpi() / 96.0);
        } // GetExtArrowWidth

        /// <summary>
        /// Determines whether the Menu Tab is to be drawn.
        /// </summary>
        public bool HasMenuTab()
        {
            // This style never draws a menu tab.
            return false;
        }

        /// <summary>
        /// Determines whether the Menu Drop Shadows are to be drawn.
        /// </summary>
        public bool HasMenuShadow()
        {
            // Menus in this style always get drop shadows.
            return true;
        } // HasMenuShadow

        /// <summary>
        /// Indicates whether the renderer needs to be called on a change of a system theme.
        /// </summary>
        public bool DependsOnThemes()
        {
            // Always false: theme changes never call back into this renderer.
            return false;
        } // DependsOnThemes

		#endregion

		#region Drawing

        /// <summary>
        /// Returns a rectangle describing offset due to tool region.
        /// </summary>
        /// <param name="cl">C1CommandLink for which the rectangle shold be obtained.</param>
        /// <param name="avail">The initial rectangle.</param>
        public Rectangle GetOutOffset(C1CommandLink cl, Rectangle avail)
        {
            // Shrinks across the bar's thickness only. Horizontal bars lose height, vertical bars
            // lose width: 2 pixels per side on a C1ToolBar and 1 on other bars. Example: avail
            // (0,0,30,24) on a horizontal toolbar gives (0,2,30,20).
            Rectangle r = avail;
            IC1CommandBar bar = cl.CommandBar;
            if (bar.Horizontal)
            {
                if (bar is C1ToolBar)
                {
                    r = new Rectangle(avail.Left, avail.Top + 2, avail.Width, avail.Height - 4);
                }
                else
                {
                    r = new Rectangle(avail.Left, avail.Top + 1, avail.Width, avail.Height - 2);
                }
            }
            else
            {
                if (bar is C1ToolBar)
                {
                    r = new Rectangle(avail.Left + 2, avail.Top, avail.Width - 4, avail.Height);
                }
                else
                {
                    r = new Rectangle(avail.Left + 1, avail.Top, avail.Width - 2, avail.Height);
                }
            }
            return r;
        } // GetOutOffset

        /// <summary>
        /// Draws C1CommandLink's image in the specified rectangle.
        /// </summary>
        /// <param name="cl">C1CommandLink which caused the drawing.</param>
        /// <param name="g">The Graphics used to draw.</param>
        /// <param name="r">The rectangle bounds.</param>
        public void DrawCommandPicture(C1CommandLink cl, Graphics g, Rectangle r)
        {
            // Icons take priority; the image path runs only when DrawCommandIcon reports that the
            // command has an Image and no Icon.
            if (r.IsEmpty || DrawCommandIcon(cl, g, r, false))
            {
                return;
            }

            Rectangle pictr = r;
            // FitImage receives the rect by ref and may resize it to the fitted picture bounds,
            // which the draw calls below then use.
            pictr.Inflate(-1, -1);
            Image picture = ImageHelper.FitImage(cl.Command.Image, cl.Command.GetTransparentColor(), ref pictr);
            if (cl.Enabled)
            {
                g.DrawImage(picture, pictr, 0, 0, picture.Width, picture.Height, GraphicsUnit.Pixel);
                return;
            }
            DrawDisabledImage(g, pictr, picture);
        } // DrawCommandPicture

        /// <summary>
        /// Draws C1CommandLink's text in the specified rectangle.
        /// </summary>
        /// <param name="commandLink">C1CommandLink which caused the drawing.</param>
        /// <param name="g">The Graphics used to draw.</param>
        /// <param name="r">The rectangle bounds.</param>
		public void DrawCommandText(C1CommandLink commandLink, Graphics g, Rectangle r)
		{
			// The text color depends on the bar kind (command menu, main menu, menu-like bar or
			// toolbar), the link's TOOLBAR state and whether the style uses theme colors.
			IC1CommandBar bar = commandLink.CommandBar;
			bool barLikeMenu = bar.BarLikeMenu;
            bool cmdMenu = bar is C1CommandMenu;
            bool mnuMenu = bar is C1MainMenu;
			Font font = bar.Font;
			// The default item of a menu-like bar is emphasized with a bold font, or underlined if
			// the bar font is already bold.
			if (barLikeMenu && commandLink.DefaultItem)
			{
				if (!bar.Font.Bold)
				{
					font = new Font(bar.Font, FontStyle.Bold);
				}
				else if (!bar.Font.Underline)
				{
					font = new Font(bar.Font, FontStyle.Underline);
				}
			}

			Office2007Style vsd = ImageHelper.GetStyleDescriptor(commandLink.CommandBar) as Office2007Style;

			C1.Util.Win.TOOLBAR state = GetToolBarState(commandLink);
			VsdOffice2007.BtnColors btn = vsd.GetBtnColors(state);

			string sText = PrepareText(commandLink);
			Color cl = Color.Empty;

			// Theme colors: an idle main-menu item uses MenuColor.MainText, every other case uses
			// the state's button text color.
			if(vsd.UseThemeColors)
			{
                if (mnuMenu && state == C1.Util.Win.TOOLBAR.TS_NORMAL)
                {
                    cl = vsd.MenuColor.MainText;
                }
                else
                {
                    cl = btn.Text;
                }
			}
			else
			{
                // Without theme colors, command menus use GetTextColorMenu falling back to the
                // state text color. Main menus and plain toolbars use GetTextColorMain, which
                // returns Empty unless a highlight color is customized.
                if (cmdMenu)
                {
                    cl = GetTextColorMenu(commandLink, vsd, btn.Text);
                }
                else if (mnuMenu)
                {
                    cl = GetTextColorMain(commandLink, vsd, Color.Empty);
                }
                else if (barLikeMenu)
                {
                    cl = btn.Text;
                }
                else
                {
                    cl = GetTextColorMain(commandLink, vsd, Color.Empty);
                }

                // An empty result falls back to the style's ForeColor when it was customized, else
                // to the state's button text color.
                if (cl.IsEmpty)
                {
                    cl = vsd.ForeColor != vsd.DefaultForeColor ? vsd.ForeColor : btn.Text;
                }
            }

			var br = vsd.CreateForeBrush(cl);
			g.DrawString(sText, font, br, r, bar.TextFormat);

			// Shortcut text goes in the same rectangle with the bar's ShortcutFormat and only on
			// menu-like bars, when the command has a shortcut and ShowShortcut is set.
			if (barLikeMenu && commandLink.Command.Shortcut != Shortcut.None && commandLink.Command.ShowShortcut)
			{
				g.DrawString(ShortcutHelper.GetShortcutDisplayText(commandLink.Command), font, br, r, bar.ShortcutFormat);
			}
		} // DrawCommandText

        /// <summary>
        /// Draws text of the caption in the specified rectangle.
        /// </summary>
        /// <param name="cl">C1CommandLink which caused the drawing.</param>
        /// <param name="g">The Graphics used to draw.</param>
        /// <param name="r">The rectangle bounds.</param>
        public void DrawCaptionText(C1CommandLink cl, Graphics g, Rectangle r)
        {
			// Fills the caption band with the menu's caption-area color, then draws the link text
			// without its first and last characters (see CaptionText).
			IC1CommandBar bar = cl.CommandBar;

			Office2007Style vsd = ImageHelper.GetStyleDescriptor(cl.CommandBar) as Office2007Style;

			Brush brush = null;

			brush = vsd.CreateBrush(vsd.MenuColor.CaptionArea);
			g.FillRectangle(brush, r);

			brush = vsd.CreateForeBrush(vsd.MenuColor.ItemText);
			g.DrawString(CaptionText(cl), bar.Font, brush, r, BarAddIn.s_toolBarFormat);
        } // DrawCaptionText


        /// <summary>
        /// Draws the workspace for C1CommandLink surface. Currently determines state and calls
        /// specific drawing methods.
        /// </summary>
        /// <param name="commandLink">C1CommandLink which caused the drawing.</param>
        /// <param name="g">The Graphics used to draw.</param>
        /// <param name="r">The rectangle bounds.</param>
        /// <param name="arrowr">Coordinates of the drop down arrow.</param>
        public void DrawCommandRegion(C1CommandLink commandLink, Graphics g, Rectangle r, Rectangle arrowr)
        {
            // A zero-width or zero-height area draws nothing.
            if (r.Width == 0 || r.Height == 0)
            {
                return;
            }

            Office2007Style vsd = ImageHelper.GetStyleDescriptor(commandLink.CommandBar) as Office2007Style;

            C1.Util.Win.TOOLBAR ss2003 = GetToolBarState(commandLink);

            // With theme colors the hot-checked state uses the hot palette.
            if(vsd.UseThemeColors && ss2003 == C1.Util.Win.TOOLBAR.TS_HOTCHECKED)
            {
                ss2003 = C1.Util.Win.TOOLBAR.TS_HOT;
            }

            VsdOffice2007.BtnColors colors2007 = vsd.GetBtnColors(ss2003);

            Brush brush = null;

			Color colMenuBack = Color.Empty;
			Brush brsMenuBack = null;

			bool hasBorder;
			bool hasThemedBorder;

			// Theme path: Gradient arrows fall through to the split drawing below; None and Normal
			// draw one themed shape and return; any other ArrowState draws nothing.
			if(vsd.UseThemeColors)
			{
				Rectangle rNorm = r;
				brush = vsd.CreateTopDownBrush(colors2007, rNorm, false);

				switch (commandLink.ArrowState)
				{
					case ArrowState.Gradient:
						break;

					case ArrowState.None:
					case ArrowState.Normal:
						CommandBarRenderer.DrawThemedBorder(g, r, brush, colors2007.Border, colors2007.ThemedCorners);
						return;

					default:
						return;
				}

                // A pressed C1CommandMenu on a parked bar is drawn with a transparent border. The
                // color is put back right after so the change affects only this draw of the
                // BtnColors object.
                Color old = colors2007.Border.Color;
                if (commandLink.Command is C1CommandMenu && commandLink.CommandBar.BarIsParked && ss2003 == C1.Util.Win.TOOLBAR.TS_PRESSED)
                {
                    colors2007.Border.Color = Color.Transparent;
                }
                CommandBarRenderer.DrawThemedBorder(g, r, brush, colors2007.Border, colors2007.ThemedCorners);
                if (commandLink.Command is C1CommandMenu && commandLink.CommandBar.BarIsParked && ss2003 == C1.Util.Win.TOOLBAR.TS_PRESSED)
                {
                    colors2007.Border.Color = old;
                }



                // The button part is r minus the arrow width. With right-to-left layout the arrow
                // sits on the left, so the button part starts after it.
                Rectangle buttonArea = r;
                buttonArea.Width -= arrowr.Width;
                if (commandLink.Bar.RightToLeft == RightToLeft.Yes)
                {
                    buttonArea.X += arrowr.Width;
                }

                // The half under the mouse gets the state brush, inset by the border thickness so
                // the themed border stays visible, and the other half gets the lighter gradient.
                // Example: hovering the arrow leaves the arrow hot and the button lighter. States
                // other than HOT keep what DrawThemedBorder drew.
                if(commandLink.OverArrow && ss2003 == C1.Util.Win.TOOLBAR.TS_HOT)
                {
                    g.FillRectangle(brush, new Rectangle(
                        arrowr.X + colors2007.Border.Thickness.Left, 
                        arrowr.Y + colors2007.Border.Thickness.Top, 
                        arrowr.Width - colors2007.Border.Thickness.Left - colors2007.Border.Thickness.Right, 
                        arrowr.Height - colors2007.Border.Thickness.Top - colors2007.Border.Thickness.Bottom)
                        );
                    brush = vsd.CreateBrush(colors2007.LightTopDownColors, colors2007.TopDownPositions, r, false);
                    g.FillRectangle(brush, buttonArea);
                }
                else if(!commandLink.OverArrow && ss2003 == C1.Util.Win.TOOLBAR.TS_HOT)
                {
                    g.FillRectangle(brush, new Rectangle(
                        buttonArea.X + colors2007.Border.Thickness.Left,
                        buttonArea.Y + colors2007.Border.Thickness.Top,
                        buttonArea.Width - colors2007.Border.Thickness.Left - colors2007.Border.Thickness.Right,
                        buttonArea.Height - colors2007.Border.Thickness.Top - colors2007.Border.Thickness.Bottom)
                        );
                    brush = vsd.CreateBrush(colors2007.LightTopDownColors, colors2007.TopDownPositions, r, false);
                    g.FillRectangle(brush, arrowr);
                }

                return;
            }

			// Iitialize the values...
			colMenuBack = Color.Empty;
			brsMenuBack = null;

			// Classic path. A border appears for any state but Normal or Disabled; the themed
			// border flag also covers dragged and checked items.
			hasBorder = (ss2003 != C1.Util.Win.TOOLBAR.TS_NORMAL && ss2003 != C1.Util.Win.TOOLBAR.TS_DISABLED);
			hasThemedBorder = hasBorder ||
				commandLink.State == ItemStateEnum.Dragged ||
				commandLink.Command.Checked;

			// Here is a "Hack" for the MainMenu to be painted correctly...
			if (commandLink.Bar is C1MainMenu && (ss2003 == C1.Util.Win.TOOLBAR.TS_NORMAL))
			{
                if (vsd.BackColor != vsd.DefaultBackColor)
                {
                    brush = vsd.CreateBrush(vsd.BackColor);
                }
                else
                {
                    brush = vsd.CreateBrush(vsd.MenuColor.MainArea);
                }
			}
			else
			{
                Rectangle rNorm = r;
                brush = vsd.CreateTopDownBrush(colors2007, rNorm, false);
			}

			// This is for the "hot", "pressed" and "checked" states...
			if (ss2003 == C1.Util.Win.TOOLBAR.TS_HOT || ss2003 == C1.Util.Win.TOOLBAR.TS_PRESSED ||
				ss2003 == C1.Util.Win.TOOLBAR.TS_CHECKED || ss2003 == C1.Util.Win.TOOLBAR.TS_HOTCHECKED)
			{
				// Highlighted states use the customized highlight color when one is set, otherwise
				// colMenuBack stays Empty. Idle items take a customized BackColor.
				colMenuBack = GetCMBackColor(commandLink, vsd, colMenuBack);
			}
			else if (vsd.BackColor != vsd.DefaultBackColor)
			{
				colMenuBack = vsd.BackColor;
			}

			if (hasThemedBorder)
			{
				// The fill shrinks one pixel so the border drawn last surrounds it.
				r.Inflate(-1, -1);
			}

			// A custom color replaces both the fill brush and the brush passed to the border;
			// otherwise the border call gets the state's top-down gradient.
			if (!colMenuBack.IsEmpty)
			{
				brush = vsd.CreateBrush(colMenuBack);
				brsMenuBack = vsd.CreateBrush(colMenuBack, colMenuBack, r, false);
			}
			else
			{
				brsMenuBack = vsd.CreateBrush(colors2007.TopDownColors, colors2007.TopDownPositions, r, false);
			}

			// None and Normal fill the whole area. Gradient splits button and arrow as in the
			// theme path. Other ArrowState values fill nothing here.
			switch (commandLink.ArrowState)
			{
				case ArrowState.None:
				case ArrowState.Normal:
					g.FillRectangle(brush, r);
					break;

				case ArrowState.Gradient:
					{
						Rectangle buttonRect = r;
						buttonRect.Width -= arrowr.Width;
						if (commandLink.Bar.RightToLeft == RightToLeft.Yes)
						{
							buttonRect.X += arrowr.Width;
						}

						// Widening the button part by one pixel when bordered closes the seam
						// between button and arrow fills.
						if (hasThemedBorder)
						{
							buttonRect.Width += 1;
						}

						if (commandLink.OverArrow && ss2003 == C1.Util.Win.TOOLBAR.TS_HOT)
						{
							g.FillRectangle(brush, arrowr);
							brush = vsd.CreateBrush(colors2007.LightTopDownColors,
								colors2007.TopDownPositions,
								r, false);
							g.FillRectangle(brush, buttonRect);
						}
						else if (!commandLink.OverArrow && ss2003 == C1.Util.Win.TOOLBAR.TS_HOT)
						{
							g.FillRectangle(brush, buttonRect);
							brush = vsd.CreateBrush(colors2007.LightTopDownColors,
								colors2007.TopDownPositions,
								r, false);
							g.FillRectangle(brush, arrowr);
						}
						else
						{
							g.FillRectangle(brush, r);
						}
					}
					break;
			}

			// Only bordered items get this call, with square corners. DrawThemedBorder fills r
			// with brsMenuBack before outlining it.
			if (hasThemedBorder)
			{
				CommandBarRenderer.DrawThemedBorder(g, r, brsMenuBack, colors2007.Border, 0);
			}
        } // DrawCommandRegion

        /// <summary>
        /// Draws command background (region) for the menus.
        /// </summary>
        /// <param name="commandLink">C1CommandLink which caused the drawing.</param>
        /// <param name="g">The Graphics used to draw.</param>
        /// <param name="r">The rectangle bounds.</param>
        /// <param name="barSize">Default size of the main section of the command.</param>
        public void DrawMenuItemRegion(C1CommandLink commandLink, Graphics g, Rectangle r, int barSize)
        {
            // Paints a menu item: the image-bar strip, an optional vertical separator, the
            // highlight for hot or open items (or any item under theme colors), and the check box
            // background when the command is pressed.
            Office2007Style vsd = ImageHelper.GetStyleDescriptor(commandLink.CommandBar) as Office2007Style;
            Brush brush = null;

            // The image-bar strip is barSize wide on the left of the item, or on the right for
            // right-to-left menus, and spans the item's height.
            Rectangle barRect = new Rectangle(commandLink.Bounds.X, commandLink.Bounds.Y, barSize, commandLink.Bounds.Height);

            if (commandLink.Bar.RightToLeft == RightToLeft.Yes)
            {
                barRect = new Rectangle(
                    commandLink.Bounds.Right - barSize,
                    commandLink.Bounds.Y, barSize,
                    commandLink.Bounds.Height);
            }

            // A link carrying a horizontal delimiter starts its strip below the separator band, 6
            // pixels on a C1ToolBar and 3 otherwise.
            if (commandLink.Delimiter && !commandLink.VerticalSeparator)
            {
                int delimW = commandLink.CommandBar as C1ToolBar != null ? 6 : 3;
                barRect.Y += delimW;
                barRect.Height -= delimW;
            }

            // Back color for the image bar area
            if (!commandLink.IsRecent && vsd.BackImage == null)
            {
                brush = vsd.CreateBrush(ControlPaint.LightLight(GetBackColor(commandLink.Bar as C1CommandMenu, vsd, ItemStateEnum.Normal)));
            }
            else if (vsd.BackImage != null && vsd.BackImageInImageBar)
            {
                brush = vsd.CreateBrush(GetBackColor(commandLink.Bar as C1CommandMenu, vsd, ItemStateEnum.Normal));
            }
            else
            {
                brush = vsd.CreateForeBrush(GetBackColor(commandLink.Bar as C1CommandMenu, vsd, ItemStateEnum.Normal));
            }

            // Rounded corners
            C1CommandMenu cm = commandLink.Bar as C1CommandMenu;
            // When the menu has corner rounding and no side caption, only the first and last shown
            // links get a rounded strip corner, with the menu's Corners radius; other links use a
            // Corners with no rounding.
            if (cm != null && !cm.SideCaption.Visible && cm.Corners > 0)
            {
                Corners corn = new Corners();
                if (commandLink.ShownLinks[0] == commandLink)
                {
                    corn = new Corners(cm.Corners, 0, 0, 0);
                }
                else if (commandLink.ShownLinks[commandLink.ShownLinks.Count - 1] == commandLink)
                {
                    corn = new Corners(0, 0, cm.Corners, 0);
                }
                GraphicsPath gp = DrawUtil.CreateRoundedRect(barRect, corn);
                g.FillPath(brush, gp);
            }
            else
            {
                // filling...
                g.FillRectangle(brush, barRect);
            }

            // The separator line goes on the strip edge that faces the item text: right in
            // left-to-right menus, left otherwise.
            if (commandLink.VerticalSeparator)
            {
                Rectangle sepR = barRect;
                if (commandLink.Bar.RightToLeft == RightToLeft.No)
                {
                    sepR.Width += 1;
                    BorderPainter.DrawRightLine(g, sepR, vsd.CreatePen(vsd.MenuColor.Separator));
                }
                else
                {
                    BorderPainter.DrawLeftLine(g, sepR, vsd.CreatePen(vsd.MenuColor.Separator));
                }
            }

            // Highlighting is drawn for hot or open items, and for every item when theme colors
            // are on, since the themed state palette then decides the look.
            if (commandLink.State == ItemStateEnum.Hot || commandLink.State == ItemStateEnum.Open || vsd.UseThemeColors)
            {
                if (commandLink.Enabled)
                {
                    if (!vsd.UseThemeColors)
                    {
                        // Menu item selection
                        C1CommandMenu bar = commandLink.Bar as C1CommandMenu;
                        // A customized BackHiColor on the menu gives a flat highlight; otherwise
                        // the selection gradient is used. The fill is inset one pixel and then
                        // framed by the side and bottom lines and the rounded border on the full
                        // rect.
                        if (bar != null && bar.BackHiColor != vsd.DefaultBackHiColor)
                            brush = vsd.CreateBrush(bar.BackHiColor);
                        else
                            brush = vsd.CreateBrush(
                                vsd.MenuColor.SelItemColors,
                                vsd.MenuColor.SelItemPositions,
                                barRect,
                                false);
                        r.Inflate(-1, -1);
                        g.FillRectangle(brush, r);
                        BorderPainter.DrawSidesAndBottom(
                            g,
                            r,
                            vsd.CreatePen(vsd.MenuColor.SelItemColors[0]));
                        r.Inflate(1, 1);
                        brush = vsd.CreateBrush(
                            vsd.MenuColor.SelItemBorder,
                            vsd.MenuColor.SelItemPositions,
                            barRect,
                            false);
                        using (Pen pen = new Pen(brush))
                        {
                            BorderPainter.DrawRoundedFrame(
                                g,
                                r,
                                pen,
                                vsd.MenuColor.SelItemBorder[0],
                                true);
                        }
                    }
                    else
                    {
                        // Theme colors: the state palette (hot-checked treated as hot) is drawn as
                        // a rounded themed shape over the whole item.
                        C1.Util.Win.TOOLBAR ss2003 = GetToolBarState(commandLink);

                        if(vsd.UseThemeColors && ss2003 == C1.Util.Win.TOOLBAR.TS_HOTCHECKED)
                        {
                            ss2003 = C1.Util.Win.TOOLBAR.TS_HOT;
                        }

                        VsdOffice2007.BtnColors colors2007 = vsd.GetBtnColors(ss2003);

                        Rectangle rNorm = r;
                        brush = vsd.CreateTopDownBrush(colors2007, rNorm, false);
                        CommandBarRenderer.DrawThemedBorder(g, r, brush, colors2007.Border, colors2007.ThemedCorners);
                    }
                }
                else // for the Disabled implementation...
                {
                    // Disabled items under classic colors get the selection frame without a fill.
                    if (!vsd.UseThemeColors)
                    {
                        r.Inflate(-1, -1);
                        BorderPainter.DrawSidesAndBottom(g, r, vsd.CreatePen(vsd.MenuColor.SelItemColors[0]));
                        r.Inflate(1, 1);
                        brush = vsd.CreateBrush(
                            vsd.MenuColor.SelItemBorder,
                            vsd.MenuColor.SelItemPositions,
                            barRect,
                            false);
                        using (Pen pen = new Pen(brush))
                        {
                            BorderPainter.DrawRoundedFrame(
                                g,
                                r,
                                pen,
                                vsd.MenuColor.SelItemBorder[0],
                                true);
                        }
                    }
                    else
                    {
                        // A disabled hot item under theme colors gets only an outline, drawn with
                        // a transparent brush. If the hot border has zero thickness it is drawn 1
                        // pixel thick, and gray if transparent. Thickness and color are restored
                        // to 0 and the saved color right after.
                        if (commandLink.State == ItemStateEnum.Hot)
                        {
                            VsdOffice2007.BtnColors colors2007 = vsd.GetBtnColors(C1.Util.Win.TOOLBAR.TS_HOT);
                            brush = Brushes.Transparent;

                            if(colors2007.Border.Thickness.All == 0)
                            {
                                colors2007.Border.Thickness = new Padding(1);
                                var value = colors2007.Border.Color;
                                if(colors2007.Border.Color == System.Drawing.Color.Transparent)
                                    colors2007.Border.Color = System.Drawing.Color.Gray;
                                DrawThemedBorder(g, r, brush, colors2007.Border, colors2007.ThemedCorners);
                                colors2007.Border.Thickness = new Padding(0);
                                colors2007.Border.Color = value;
                            }
                            else DrawThemedBorder(g, r, brush, colors2007.Border, colors2007.ThemedCorners);
                        }
                    }
                }
            }

            // A pressed command gets its check box background: filled with the menu's check-area
            // color, rounded by the state palette's corner radius, then outlined one pixel larger
            // with MenuColor.CheckBorder.
            if (commandLink.Command.Pressed)
            {
                r = commandLink.CheckRect;
                C1CommandMenu cm1 = commandLink.Bar as C1CommandMenu;
                if (cm1 != null)
                {
                    brush = vsd.CreateForeBrush(GetCMBackColor(cm1, vsd, commandLink.State));
                }
                else
                {
                    brush = vsd.CreateForeBrush(vsd.MenuColor.CheckArea);
                }
                r.Inflate(-1, -1);
                C1.Util.Win.TOOLBAR ss2003 = GetToolBarState(commandLink);

                if(vsd.UseThemeColors && ss2003 == C1.Util.Win.TOOLBAR.TS_HOTCHECKED)
                {
                    ss2003 = C1.Util.Win.TOOLBAR.TS_HOT;
                }

                VsdOffice2007.BtnColors colors2007 = vsd.GetBtnColors(ss2003);
                if (colors2007.ThemedCorners > 0)
                {
                    System.Drawing.Drawing2D.GraphicsPath gp = DrawUtil.CreateRoundedRect(r, colors2007.ThemedCorners);
                    g.FillPath(brush, gp);
                }
                else
                {
                    g.FillRectangle(brush, r);
                }
                

                r.Inflate(1, 1);
                Pen pen = vsd.CreatePen(vsd.MenuColor.CheckBorder);
                System.Drawing.Drawing2D.GraphicsPath gp1 = DrawUtil.CreateRoundedRect(r, colors2007.ThemedCorners);
                g.DrawPath(pen, gp1);
            }
        } // DrawMenuItemRegion

        /// <summary>
        /// Draws delimiter element in the C1CommandLink collection (for main bar).
        /// </summary>
        /// <param name="commandLink">The <see cref="C1.Win.Command.C1CommandLink"/> which caused the drawing.</param>
        /// <param name="g">The Graphics used to draw.</param>
		public void DrawCommandDelimiter(C1CommandLink commandLink, Graphics g)
		{
			// The delimiter band is 6 pixels thick on a C1ToolBar and 3 elsewhere, cut from the
			// link bounds along the bar's flow direction.
			int sep = commandLink.CommandBar is C1ToolBar ? 6 : 3;
			Rectangle sepr = commandLink.Bounds;
			Office2007Style vsd = ImageHelper.GetStyleDescriptor(commandLink.CommandBar) as Office2007Style;

			// Setting the delimiter bounds
			if (commandLink.CommandBar.Horizontal)
			{
				sepr = new Rectangle(sepr.X, sepr.Y, sep, sepr.Height);
			}
			else
			{
				sepr = new Rectangle(sepr.X, sepr.Y, sepr.Width, sep);
			}
			Pen pen1 = vsd.CreatePen(vsd.MenuColor.Separator);
			Brush parentBr = null;
			// filling...
			bool rToL = commandLink.Bar.RightToLeft != RightToLeft.No;
			C1CommandMenu cmBar = commandLink.CommandBar as C1CommandMenu;
			if (cmBar != null)
			{
				// In command menus defIS is the image-bar width, doubled when the check bar is
				// drawn separately.
				bool downSep = cmBar.SeparateCheckBar;
				int defIS = commandLink.CommandBar.DefaultItemSize;
				if (downSep)
					defIS *= 2;

				Rectangle imageRect = new Rectangle(sepr.X, sepr.Y, defIS, sep);

				// In design mode a hot separator gets the selection gradient so it can be picked.
				if (commandLink.IsSeparator && commandLink.State == ItemStateEnum.Hot && commandLink.Bar.DesignMode)
				{
					parentBr = vsd.CreateBrush(vsd.MenuColor.SelItemColors, vsd.MenuColor.SelItemPositions, imageRect, false);
					g.FillRectangle(parentBr, commandLink.Bounds);
				}
				else
				{
					parentBr = vsd.CreateForeBrush(GetBackColor(cmBar, vsd, commandLink.State));

					// Links marked VerticalSeparator continue the image-bar strip through the
					// separator. The remaining 3-pixel band beside it is painted with the item
					// background.
					if (commandLink.VerticalSeparator)
					{
						g.FillRectangle(parentBr, imageRect);
					}

					parentBr = vsd.CreateBrush(GetCMItemBackColor(cmBar, vsd));
					g.FillRectangle(
						parentBr,
						sepr.X + (rToL ? 0 : defIS),
						sepr.Y,
						sepr.Width - defIS + 1,
						3);
				}

				// The line runs one pixel below the band's top. Example with DefaultItemSize 24,
				// PaddingH 2 and bounds at X=0, 150 wide: a vertical-separator link in a
				// left-to-right menu draws from 26 to 150; other links start a quarter item size
				// in, giving 6 to 148.
				sepr.Width -= commandLink.CommandBar.PaddingH;
				if (commandLink.VerticalSeparator)
				{
					if (!rToL)
					{
						sepr.X += defIS + commandLink.CommandBar.PaddingH;
					}
					sepr.Width -= defIS;
				}
				else
				{
					sepr.X += commandLink.CommandBar.DefaultItemSize / 4;
					sepr.Width -= commandLink.CommandBar.DefaultItemSize / 4;
				}
				g.DrawLine(pen1, sepr.X, sepr.Y + 1, sepr.Right, sepr.Y + 1);
				return;
			}

			if (commandLink.IsSeparator && commandLink.State == ItemStateEnum.Hot && commandLink.Bar.DesignMode)
			{
				parentBr = vsd.CreateBrush(vsd.MenuColor.SelItemColors, vsd.MenuColor.SelItemPositions, sepr, false);
				g.FillRectangle(parentBr, commandLink.Bounds);
			}

			// Toolbars and main menus get a two-tone etched line: the outer border color, then the
			// inner border color one pixel right and down, each inset from both ends.
			VsdOffice2007.BtnColors btn = vsd.GetBtnColors(C1.Util.Win.TOOLBAR.TS_NORMAL);
			pen1 = vsd.CreatePen(btn.OuterBorder);
			Pen pen2 = vsd.CreatePen(btn.InnerBorder);

			// Drawing the delimiter...
			if (commandLink.CommandBar.Horizontal)
			{
				g.DrawLine(pen1, sepr.X + 2, sepr.Y + 4, sepr.X + 2, sepr.Bottom - 4);
				g.DrawLine(pen2, sepr.X + 3, sepr.Y + 5, sepr.X + 3, sepr.Bottom - 3);
			}
			else
			{
				g.DrawLine(pen1, sepr.X + 4, sepr.Y + 2, sepr.Right - 4, sepr.Y + 2);
				g.DrawLine(pen2, sepr.X + 5, sepr.Y + 3, sepr.Right - 3, sepr.Y + 3);
			}
        } // DrawCommandDelimiter

        /// <summary>
        /// Draws Drop Down Arrow for the C1CommandLink object.
        /// </summary>
        /// <param name="cl">C1CommandLink creasing the drawing.</param>
        /// <param name="g">The Graphics used to draw.</param>
        /// <param name="r">Rectangle bounds.</param>
        /// <param name="sep">True if there is a separator before the arrow.</param>
        public void DrawCommandDropDownArrow(C1CommandLink cl, Graphics g, Rectangle r, bool sep)
        {
            // The separator line, when requested, runs along the arrow's edge next to the button,
            // inset by one pixel at top and bottom; right-to-left layout moves it to the right
            // edge.
            Office2007Style vsd = ImageHelper.GetStyleDescriptor(cl.CommandBar) as Office2007Style;
            C1.Util.Win.TOOLBAR ss2003 = GetToolBarState(cl);
            VsdOffice2007.BtnColors btn = vsd.GetBtnColors(ss2003);

            if (sep)
            {
                if (cl.Bar.RightToLeft == RightToLeft.No)
                {
                    g.DrawLine(
                        vsd.CreatePen(btn.OuterBorder),
                        r.X,
                        r.Y + 1,
                        r.X,
                        r.Bottom - 2);
                }
                else
                {
                    g.DrawLine(
                        vsd.CreatePen(btn.OuterBorder),
                        r.Right,
                        r.Y + 1,
                        r.Right,
                        r.Bottom - 2);
                }
            }

            // The shadow arrow is drawn one pixel lower first, then the arrow itself on top at the
            // original position.
            r.Offset(0, 1);
            SysImages.DrawDownArrow(g, btn.ArrowShadow, r);
            r.Offset(0, -1);
            SysImages.DrawDownArrow(g, btn.Arrow, r);
        } // DrawCommandDropDownArrow

		/// <summary>
		/// Draws submenu arrow.
		/// </summary>
		/// <param name="cl">C1CommandLink for which the method is called.</param>
		/// <param name="g">Graphics used to paint.</param>
		/// <param name="r">Arrow rectangle.</param>
		public void DrawSubMenuArrow(C1CommandLink cl, Graphics g, Rectangle r)
		{
            Office2007Style vsd = ImageHelper.GetStyleDescriptor(cl.CommandBar) as Office2007Style;
			// Right-to-left menus get the left-pointing arrow so it points toward where the
			// submenu opens.
			if (cl.Bar.RightToLeft == RightToLeft.No)
			{
				SysImages.DrawSubmenuArrow(g, vsd.MenuColor.SubmenuArrow, r);
			}
			else
			{
				SysImages.DrawSubmenuArrowLeft(g, vsd.MenuColor.SubmenuArrow, r);
			}
		} // DrawSubMenuArrow

        /// <summary>
        /// Draws movable toolbar dragger.
        /// </summary>
        /// <param name="bar">C1ToolBar for which the method is called.</param>
        /// <param name="g">Graphics used to paint.</param>
        /// <param name="r">Dragger rectangle.</param>
        public void DrawToolBarDragger(C1ToolBar bar, Graphics g, Rectangle r)
        {
            // Grip dots are 2x2, spaced 4 pixels along the bar's length, with the inner-border
            // colored square one pixel right and down behind the outer-border colored one.
            bool horz = bar.Horizontal;
            Rectangle er = r;
            Point pt = new Point(r.X + 3, r.Y + 4);
            if (horz)
            {
                // Shortening er by 4 at the far end stops dots near the edge. Example: horizontal
                // r (0,0,7,24) leaves er 20 tall, giving dots at y=4, 8, 12 and 16.
                er.Height -= 4;
            }
            else
            {
                pt = new Point(r.X + 4, r.Y + 3);
                er.Width -= 4;
            }
            int dx = horz ? 0 : 4;
            int dy = horz ? 4 : 0;

            Office2007Style vsd = ImageHelper.GetStyleDescriptor(bar) as Office2007Style;
            VsdOffice2007.BtnColors btn = vsd.GetBtnColors(C1.Util.Win.TOOLBAR.TS_NORMAL);
            Brush brush = vsd.CreateForeBrush(btn.InnerBorder);
            Brush brush1 = vsd.CreateForeBrush(btn.OuterBorder);
            // Contains excludes the right and bottom edges, so the loop ends at the first point
            // outside er.
            while (er.Contains(pt))
            {
                g.FillRectangle(brush, new Rectangle(pt.X + 1, pt.Y + 1, 2, 2));
                g.FillRectangle(brush1, new Rectangle(pt.X, pt.Y, 2, 2));
                pt.Offset(dx, dy);
            }
        } // DrawToolBarDragger

        /// <summary>
        /// Draws check mark.
        /// </summary>
        /// <param name="commandLink">C1CommandLink which requested the drawing.</param>
        /// <param name="g">The Graphics used to draw.</param>
        /// <param name="r">The rectangle bounds.</param>
		public void DrawCheckMark(C1CommandLink commandLink, Graphics g, Rectangle r)
		{
			Office2007Style vsd = ImageHelper.GetStyleDescriptor(commandLink.CommandBar) as Office2007Style;
			Point[] points = new Point[3];
			// The check mark is three points scaled to r, computed before r is inset. Example for
			// a 16x16 r at the origin: d1=2, d2=2, wdt=8, giving points (5,8), (7,10), (11,6).
			int d1 = r.Width / 6;
			int d2 = r.Width / 8;
			int wdt = r.Width / 2;

			// Just to made it - middled
			points[1].X = r.Left + r.Width / 2 - r.Width / 10;
			points[1].Y = r.Top + wdt + d1;
			points[0].X = points[1].X - d1;
			points[0].Y = points[1].Y - d1;
			points[2].X = points[0].X + d1 * 2 + d2;
			points[2].Y = points[1].Y - d1 - d2;

            Brush brush = null;
            C1CommandMenu cm = commandLink.Bar as C1CommandMenu;
            // The box uses the menu's check-area color, or its customized back colors (see
            // GetCMBackColor), and is rounded with the state palette's corner radius.
            if (cm != null)
            {
                brush = vsd.CreateForeBrush(GetCMBackColor(cm, vsd, commandLink.State));
            }
            else
            {
                brush = vsd.CreateForeBrush(vsd.MenuColor.CheckArea);
            }
			r.Inflate(-1, -1);

			C1.Util.Win.TOOLBAR ss2003 = GetToolBarState(commandLink);

			if(vsd.UseThemeColors && ss2003 == C1.Util.Win.TOOLBAR.TS_HOTCHECKED)
			{
				ss2003 = C1.Util.Win.TOOLBAR.TS_HOT;
			}

			VsdOffice2007.BtnColors colors2007 = vsd.GetBtnColors(ss2003);
			if (colors2007.ThemedCorners > 0)
			{
				System.Drawing.Drawing2D.GraphicsPath gp = DrawUtil.CreateRoundedRect(r, colors2007.ThemedCorners);
				g.FillPath(brush, gp);
			}
			else
			{
				g.FillRectangle(brush, r); 
			}


            // The mark is a 2-pixel pen in the menu text color for the link's state, falling back
            // to MenuColor.CheckMark.
            g.DrawLines(vsd.CreatePen(
				GetTextColorMenu(commandLink, vsd, vsd.MenuColor.CheckMark), 2f)
				, points);
		} // DrawCheckMark

        /// <summary>
        /// Draws movable toolbar item.
        /// </summary>
        /// <param name="cl">The <see cref="C1.Win.Command.C1CommandLink"/> which caused the drawing.</param>
        /// <param name="g">The Graphics used to draw.</param>
        /// <param name="r">The rectangle bounds.</param>
        public void DrawToolBarExtension(C1CommandLink cl, Graphics g, Rectangle r)
        {
            // The whole rectangle is passed as both the button area and the arrow area, then the
            // extension glyph is drawn on top.
            DrawCommandRegion(cl, g, r, r);
            DrawBarExtension(cl, g, r, false);
        } // DrawToolBarExtension

        /// <summary>
        /// Draws keyboard navigadion indicator for movable toolbar item.
        /// </summary>
        /// <param name="cl">The <see cref="C1.Win.Command.C1CommandLink"/> which caused the drawing.</param>
        /// <param name="g">The Graphics used to draw.</param>
        /// <param name="r">The rectangle bounds.</param>
        protected void DrawBarExtension(C1CommandLink cl, Graphics g, Rectangle r, bool hi)
        {
            // Draws the glyph pixel by pixel; each arrow-colored line has a shadow twin one pixel
            // to the right and below. A tall rect gets a bar and a down arrow at the bottom; a
            // wide rect gets the same shape on its right side. ToolBarCustomizeLink gets only that
            // part; other links also get a pair of chevrons, mirrored for right-to-left in the
            // tall case.
            Office2007Style vsd = ImageHelper.GetStyleDescriptor(cl.CommandBar) as Office2007Style;
            C1.Util.Win.TOOLBAR ss2003 = GetToolBarState(cl);
            VsdOffice2007.BtnColors btn = vsd.GetBtnColors(ss2003);

            Pen arrow = vsd.CreatePen(btn.Arrow);
            Pen shadow = vsd.CreatePen(btn.ArrowShadow);
            if (r.Height > r.Width)
            {
                g.DrawLine(shadow, r.X + 4, r.Bottom - 9, r.X + 8, r.Bottom - 9);  //  |--
                g.DrawLine(arrow, r.X + 3, r.Bottom - 10, r.X + 7, r.Bottom - 10); // ###

                g.DrawLine(shadow, r.X + 4, r.Bottom - 6, r.X + 8, r.Bottom - 6);  //  /
                g.DrawLine(shadow, r.X + 5, r.Bottom - 5, r.X + 7, r.Bottom - 5);
                g.DrawLine(shadow, r.X + 6, r.Bottom - 5, r.X + 6, r.Bottom - 4);
                g.DrawLine(arrow, r.X + 3, r.Bottom - 7, r.X + 7, r.Bottom - 7);   // ###
                g.DrawLine(arrow, r.X + 4, r.Bottom - 6, r.X + 6, r.Bottom - 6);
                g.DrawLine(arrow, r.X + 5, r.Bottom - 6, r.X + 5, r.Bottom - 5);

                if (!(cl is ToolBarCustomizeLink))
                {
                    if (cl.Bar.RightToLeft == RightToLeft.No)
                    {
                        g.DrawLine(shadow, r.X + 3, r.Y + 6, r.X + 3, r.Y + 8); //  //  |
                        g.DrawLine(shadow, r.X + 3, r.Y + 7, r.X + 4, r.Y + 7); //  //
                        g.DrawLine(arrow, r.X + 2, r.Y + 5, r.X + 2, r.Y + 7);  // ##
                        g.DrawLine(arrow, r.X + 2, r.Y + 6, r.X + 3, r.Y + 6);  // ##

                        g.DrawLine(shadow, r.X + 7, r.Y + 6, r.X + 7, r.Y + 8); //  //  |
                        g.DrawLine(shadow, r.X + 7, r.Y + 7, r.X + 8, r.Y + 7); //  //
                        g.DrawLine(arrow, r.X + 6, r.Y + 5, r.X + 6, r.Y + 7);  // ##
                        g.DrawLine(arrow, r.X + 6, r.Y + 6, r.X + 7, r.Y + 6);  // ##
                    }
                    else
                    {
                        g.DrawLine(shadow, r.X + 4, r.Y + 6, r.X + 4, r.Y + 8); //  //  |
                        g.DrawLine(shadow, r.X + 3, r.Y + 7, r.X + 4, r.Y + 7); //  //
                        g.DrawLine(arrow, r.X + 3, r.Y + 5, r.X + 3, r.Y + 7);  // ##
                        g.DrawLine(arrow, r.X + 2, r.Y + 6, r.X + 3, r.Y + 6);  // ##

                        g.DrawLine(shadow, r.X + 8, r.Y + 6, r.X + 8, r.Y + 8); //  //  |
                        g.DrawLine(shadow, r.X + 7, r.Y + 7, r.X + 8, r.Y + 7); //  //
                        g.DrawLine(arrow, r.X + 7, r.Y + 5, r.X + 7, r.Y + 7);  // ##
                        g.DrawLine(arrow, r.X + 6, r.Y + 6, r.X + 7, r.Y + 6);  // ##
                    }
                }
            }
            else
            {
                g.DrawLine(shadow, r.Right - 9, r.Y + 4, r.Right - 9, r.Y + 8); //  | |
                g.DrawLine(arrow, r.Right - 10, r.Y + 3, r.Right - 10, r.Y + 7);// ## ##
                g.DrawLine(shadow, r.Right - 6, r.Y + 4, r.Right - 6, r.Y + 8); //    |

                g.DrawLine(shadow, r.Right - 5, r.Y + 5, r.Right - 5, r.Y + 7); // //
                g.DrawLine(shadow, r.Right - 5, r.Y + 6, r.Right - 4, r.Y + 6); // //
                g.DrawLine(arrow, r.Right - 7, r.Y + 3, r.Right - 7, r.Y + 7);  // ## ##
                g.DrawLine(arrow, r.Right - 6, r.Y + 4, r.Right - 6, r.Y + 6);  // #
                g.DrawLine(arrow, r.Right - 6, r.Y + 5, r.Right - 5, r.Y + 5);  // #

                if (!(cl is ToolBarCustomizeLink))
                {
                    g.DrawLine(shadow, r.X + 6, r.Y + 3, r.X + 8, r.Y + 3);//   |
                    g.DrawLine(shadow, r.X + 7, r.Y + 3, r.X + 7, r.Y + 4);//   |
                    g.DrawLine(arrow, r.X + 5, r.Y + 2, r.X + 7, r.Y + 2);//####
                    g.DrawLine(arrow, r.X + 6, r.Y + 2, r.X + 6, r.Y + 3);//####

                    g.DrawLine(shadow, r.X + 6, r.Y + 7, r.X + 8, r.Y + 7);//   |
                    g.DrawLine(shadow, r.X + 7, r.Y + 7, r.X + 7, r.Y + 8);//   |
                    g.DrawLine(arrow, r.X + 5, r.Y + 6, r.X + 7, r.Y + 6);//####
                    g.DrawLine(arrow, r.X + 6, r.Y + 6, r.X + 6, r.Y + 7);//####
                }
            }
        } // DrawBarExtension

        /// <summary>
        /// Gets border color for the parent bar.
        /// </summary>
        /// <param name="bar">The parent bar.</param>
        /// <returns>Proper border color.</returns>
        public Color GetBorderColor(C1CommandMenu bar)
        {
            // A transparent menu border falls back to the style's BackColor.
            Office2007Style vsd = ImageHelper.GetStyleDescriptor(bar) as Office2007Style;
            return vsd.MenuColor.Border == Color.Transparent ? vsd.BackColor : vsd.MenuColor.Border;
        } // GetBorderColor

        /// <summary>
        /// Draws border and the graphic path.
        /// </summary>
        /// <param name="bar">The parent bar.</param>
        /// <param name="r">Region bounds.</param>
        /// <param name="g">The graphic to draw on.</param>
        /// <param name="path">The graphic path.</param>
        public void DrawMenuBarBorder(C1CommandMenu bar, Graphics g, Rectangle r, GraphicsPath path)
        {
            // The border color is chosen as in GetBorderColor. Rounded frames are shrunk one pixel
            // so the path stays inside r; the caller's path is stroked afterwards with the same
            // pen.
            Office2007Style vsd = ImageHelper.GetStyleDescriptor(bar) as Office2007Style;
            Pen p = vsd.CreatePen(
                vsd.MenuColor.Border == Color.Transparent ? vsd.BackColor : vsd.MenuColor.Border);
            if (bar.Corners > 0)
            {
                GraphicsPath gp = DrawUtil.CreateRoundedRect(new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1), bar.Corners);
                g.DrawPath(p, gp);
            }
            else
            {
                g.DrawRectangle(p, r);
            }
            g.DrawPath(p, path);
        } // DrawMenuBarBorder

        /// <summary>
        /// Fills the whole dock area.
        /// </summary>
        /// <param name="c">The <see cref="c"/> to use for filling.</param>
        /// <param name="r">The <see cref="r"/> to use for filling.</param>
        /// <param name="g">The <see cref="g"/> to use for filling.</param>
        public void FillDockRegion(System.Windows.Forms.Control c, Rectangle r, Graphics g)
        {
			// Draws only when this renderer was bound to a styled control whose descriptor is an
			// Office2007Style.
			if (this.ControlBar == null || !(this.ControlBar.StyleDescriptor is Office2007Style))
				return;

			Office2007Style vsd = ImageHelper.GetStyleDescriptor(ControlBar) as Office2007Style;
            // The main-area fill also needs the bar's control to exist and c to have a nonzero
            // size.
            if (ControlBar.Control != null && c.Width > 0 && c.Height > 0)
            {
                Brush brush = vsd.CreateBrush(vsd.MenuColor.MainArea);
                g.FillRectangle(brush, r);
            }
        } // FillDockRegion

        /// <summary>
        /// Always false; this style never reports a solid background.
        /// </summary>
        public bool SolidBackgound
        {
            get {return false;}
        }

        /// <summary>
        /// Fills the ToolBar region.
        /// </summary>
        /// <param name="bar">The C1ToolBar control to fill region on.</param>
        /// <param name="r">The <see cref="r"/> to use for filling.</param>
        /// <param name="g">The <see cref="g"/> to use for filling.</param>
        public void FillToolBarRegion(C1ToolBar bar, Rectangle r, Graphics g)
        {
            // Drop-down-menu toolbars are drawn like a menu: item-area fill inset one pixel, then
            // a rounded frame in the menu border color, and nothing else.
            Office2007Style vsd = ImageHelper.GetStyleDescriptor(bar) as Office2007Style;

            // for the DropDownMenu ToolBars...
            if (bar.ToolBarStyle == ToolBarStyleEnum.DropDownMenu)
            {
                r.Inflate(-1, -1);
                Brush brush = vsd.CreateBrush(vsd.MenuColor.ItemArea);
                g.FillRectangle(brush, r);
                r.Inflate(1, 1);
                Color borderColor = vsd.MenuColor.Border;
                BorderPainter.DrawRoundedFrame(g, r, vsd.CreatePen(borderColor), borderColor, true);
                return;
            }

            VsdOffice2007.BtnColors btn = vsd.BarColors;
            Brush brush2 = null;

            // Auto-sized toolbars get the bar gradient, others a flat main-area fill. A customized
            // style BackColor overrides both before the themed outline is drawn with the bar
            // palette.
            if (bar.AutoSize)
            {
                brush2 = vsd.CreateTopDownBrush(btn, r, false);
            }
            else
            {
                brush2 = vsd.CreateBrush(vsd.MenuColor.MainArea);
            }

			// Added to change the BackColors from the VisualStyle...
			if (vsd.BackColor != vsd.DefaultBackColor)
			{
				brush2 = vsd.CreateBrush(vsd.BackColor);
			}

            CommandBarRenderer.DrawThemedBorder(g, r, brush2, btn.Border, btn.ThemedCorners);
        } // FillToolBarRegion

        /// <summary>
        /// Fills the Main Menu region.
        /// </summary>
        /// <param name="bar">The C1MainMenu control to fill region on.</param>
        /// <param name="r">The <see cref="r"/> to use for filling.</param>
        /// <param name="g">The <see cref="g"/> to use for filling.</param>
        public void FillMainMenuRegion(C1MainMenu bar, Rectangle r, Graphics g)
        {
			// A customized style BackColor wins; otherwise the menu main-area color is used.
			Office2007Style vsd = ImageHelper.GetStyleDescriptor(bar) as Office2007Style;
			Brush br = null;
			if (vsd.BackColor != vsd.DefaultBackColor)
			{
				br = vsd.CreateBrush(vsd.BackColor);
			}
			else
			{
				br = vsd.CreateBrush(vsd.MenuColor.MainArea);
			}
			g.FillRectangle(br, r);
        } // FillMainMenuRegion

        /// <summary>
        /// Fills the MenuBar region.
        /// </summary>
        /// <param name="bar">The C1CommandMenu control to fill region on.</param>
        /// <param name="g">The <see cref="g"/> to use for filling.</param>
        /// <param name="path">The graphic path to fill the region in.</param>
        public void FillMenuBarRegion(C1CommandMenu bar, Graphics g, GraphicsPath path)
        {
            // Fills the caller's menu outline with the menu's own BackColor when customized,
            // otherwise the style's item-area color.
            Office2007Style vsd = ImageHelper.GetStyleDescriptor(bar) as Office2007Style;
            Brush brush = vsd.CreateBrush(GetCMItemBackColor(bar, vsd));
            g.FillPath(brush, path);
        } // FillMenuBarRegion

        #endregion

        #region Privates

		// Allows to get correct back color of a highlighted, pressed or opened command item
		private Color GetCMBackColor(C1CommandLink a, VisualStyleDescriptor b, Color? c = null)
		{
			// The customized highlight applies only when BackHiColor differs from both
			// SystemColors.Highlight and the style default: hot items take it as is, pressed or
			// open items take it 10% darker. Otherwise a non-null c wins, so passing Color.Empty
			// returns Empty rather than BackColor.
			if (b.BackHiColor != SystemColors.Highlight && b.BackHiColor != b.DefaultBackHiColor)
			{
				if (a.State == ItemStateEnum.Hot)
				{
					return b.BackHiColor;
				}
				if (a.State == ItemStateEnum.Pressed || a.State == ItemStateEnum.Open)
				{
					return ControlPaint.Dark(b.BackHiColor, 0.1f);
				}
			}
			if (c != null)
			{
				return (Color)c;
			}
			return b.BackColor;
		}

		// Allows to get correct text color of command item for the main menu / command menu / context menu
		private Color GetTextColorMain(C1CommandLink a, VisualStyleDescriptor b, Color? c = null)
		{
			// A customized ForeHiColor (not Highlight and not the default) applies only to enabled
			// hot, open or pressed items. Otherwise c is returned when given, which
			// DrawCommandText passes as Color.Empty so that its own fallback applies.
			if (a.Enabled && (a.State == ItemStateEnum.Hot 
				|| a.State == ItemStateEnum.Open
				|| a.State == ItemStateEnum.Pressed))
			{
				if (b.ForeHiColor != SystemColors.Highlight && b.ForeHiColor != b.DefaultForeHiColor)
				{
					return b.ForeHiColor;
				}
			}

			if(c != null)
			{
				return (Color)c;
			}
			return b.ForeColor;
		}

		// Allows to get correct text color of command item for the command menu
		private Color GetTextColorMenu(C1CommandLink a, VisualStyleDescriptor b, Color? c = null)
		{
			// Disabled items always use ForeDisColor. Enabled ones use the bar's own customized
			// ForeColor when Normal, or its ForeHiColor when hot, open or pressed, then c, then
			// the style ForeColor. The bar must implement IC1StyledControl or the casts throw.
			if (!a.Enabled)
			{
                return b.ForeDisColor;
			}
			switch (a.State)
			{
				case ItemStateEnum.Normal:
					if (((IC1StyledControl)a.Bar).ForeColor != b.DefaultForeColor)
					{
						return ((IC1StyledControl)a.Bar).ForeColor;
					}
					break;

				case ItemStateEnum.Hot:
				case ItemStateEnum.Open:
				case ItemStateEnum.Pressed:
					if (((IC1StyledControl)a.Bar).ForeHiColor != SystemColors.Highlight && ((IC1StyledControl)a.Bar).ForeHiColor != b.DefaultForeHiColor)
					{
						return ((IC1StyledControl)a.Bar).ForeHiColor;
					}
					break;
			}
			if(c != null)
			{
				return (Color)c;
			}
			return b.ForeColor;
		}

		/// <summary>
		/// A null menu is accepted and yields the style's item-area color.
		/// </summary>
		private Color GetCMItemBackColor(C1CommandMenu a, Office2007Style b)
		{
			if (a != null && a.BackColor != b.DefaultBackColor)
			{
				return a.BackColor;
			}
			return b.MenuColor.ItemArea;
		}

        /// <summary>
        /// Picks the image-bar color: the menu's customized BackHiColor for hot items, else its
        /// customized BackColor, else MenuColor.ImageBarArea, which is also the result for a null
        /// menu.
        /// </summary>
        private Color GetBackColor(C1CommandMenu a, Office2007Style b, ItemStateEnum c)
        {
            if (a == null)
            {
                return b.MenuColor.ImageBarArea;
            }
            if (c == ItemStateEnum.Hot && a.BackHiColor != b.DefaultBackHiColor)
            {
                return a.BackHiColor;
            }
            else
                if (a.BackColor != b.DefaultBackColor)
            {
                return a.BackColor;
            }
            return b.MenuColor.ImageBarArea;
        }

        /// <summary>
        /// Same choice as GetBackColor, except that a menu with no customized colors falls back to
        /// MenuColor.CheckArea instead of the image-bar color.
        /// </summary>
        private Color GetCMBackColor(C1CommandMenu a, Office2007Style b, ItemStateEnum c)
        {
            if (a == null)
            {
                return b.MenuColor.ImageBarArea;
            }
            if (c == ItemStateEnum.Hot && a.BackHiColor != b.DefaultBackHiColor)
            {
                return a.BackHiColor;
            }
            if (a.BackColor != b.DefaultBackColor)
            {
                return a.BackColor;
            }
            return b.MenuColor.CheckArea;
        }

        #endregion
    }
}
