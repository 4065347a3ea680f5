using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;

namespace C1.Win.Command
{
    /// <summary>
    /// This class provides access to images used by the designers, loaded from the assembly's embedded resources.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class ImageStore
    {
        public static readonly Image ArrowUp = ResourceHelper.LoadImage("ArrowUp.bmp");

        public static readonly Image ArrowDown = ResourceHelper.LoadImage("ArrowDown.bmp");

        public static readonly Image Blank = ResourceHelper.LoadImage("Blank.bmp");

        public static readonly Image BlankSmall = ResourceHelper.LoadImage("BlankSmall.bmp");

        public static readonly Image NewPage = ResourceHelper.LoadImage("NewPage.png");

        public static readonly Image EditPages = ResourceHelper.LoadImage("EditPages.png");

        public static readonly Image TabArea = ResourceHelper.LoadImage("TabArea.png");

        public static readonly Image AppearanceProp = ResourceHelper.LoadImage("AppearanceProp.png");

        public static readonly Image BehaviorProp = ResourceHelper.LoadImage("BehaviorProp.png");

        public static readonly Image ColorProp = ResourceHelper.LoadImage("ColorProp.png");

        public static readonly Image Props = ResourceHelper.LoadImage("Props.png");

        public static readonly Image NewToolBar = ResourceHelper.LoadImage("NewToolBar.png");

        public static readonly Image LinkProp = ResourceHelper.LoadImage("LinkProp.png");

        public static readonly Image CommandProp = ResourceHelper.LoadImage("CommandProp.png");

        public static readonly Image Delete = ResourceHelper.LoadImage("Delete.png");

        public static readonly Image Layout = ResourceHelper.LoadImage("Layout.png");

        public static readonly Image NewLink = ResourceHelper.LoadImage("NewLink.png");

        public static readonly Image LinkCommand = ResourceHelper.LoadImage("LinkCommand.png");

        public static readonly Image EditLinks = ResourceHelper.LoadImage("EditLinks.png");

        public static readonly Image DelLink = ResourceHelper.LoadImage("DelLink.png");

        public static readonly Image MenuAppearance = ResourceHelper.LoadImage("MenuAppearance.png");

        public static readonly Image MenuProps = ResourceHelper.LoadImage("MenuProps.png");

        public static readonly Image MenuSideBarProps = ResourceHelper.LoadImage("MenuSideBarProps.png");

        public static readonly Image NewNavSectionHdr = ResourceHelper.LoadImage("NewNavSectionHdr.png");

        public static readonly Image NewNavHorzRule = ResourceHelper.LoadImage("NewNavHorzRule.png");

        public static readonly Image NewNavPanel = ResourceHelper.LoadImage("NewNavPanel.png");

        public static readonly Image TransparentGrip = ResourceHelper.LoadImage("Grip.bmp");

        // <summary>Grip.bmp, rotated 270 degrees</summary>
        public static readonly Image TransparentGripHorz = ResourceHelper.LoadImage("Grip.bmp");

        public static readonly Image TransparentMoreSmall = ResourceHelper.LoadImage("MoreSmall.png");

        public static readonly Image CollapseLeft = ResourceHelper.LoadImage("CollapseLeft.bmp");

        public static readonly Image CollapseRight = ResourceHelper.LoadImage("CollapseRight.bmp");

        public static readonly Image CollapseTop = ResourceHelper.LoadImage("CollapseTop.bmp");

        public static readonly Image CollapseBottom = ResourceHelper.LoadImage("CollapseBottom.bmp");

        public static readonly Image CollapseLeft2010 = ResourceHelper.LoadImage("CollapseLeft2010.bmp");

        public static readonly Image CollapseRight2010 = ResourceHelper.LoadImage("CollapseRight2010.bmp");

        public static readonly Image CollapseTop2010 = ResourceHelper.LoadImage("CollapseTop2010.bmp");

        public static readonly Image CollapseBottom2010 = ResourceHelper.LoadImage("CollapseBottom2010.bmp");

        // <summary>Close button for documents on document windows, tooltip etc.</summary>
        public static readonly Image Close = ResourceHelper.LoadImage("Close.bmp");

        #region - Implementation

        /// <summary>
        /// This dictionary is used to map a collection of transparent colors to potential Bitmap instances
        /// containing the colors of before mentioned keys.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<string, Image> _transparentTable;

        /// <summary>
        /// The field is ThreadStatic, so each thread builds its own table here. An initializer on
        /// the field would run on one thread only.
        /// </summary>
        private static Dictionary<string, Image> TransparentTable
        {
            get
            {
                if (_transparentTable == null)
                {
                    _transparentTable = new Dictionary<string, Image>();
                }

                return _transparentTable;
            }
        }

        static ImageStore()
        {
            // Field initializers run before this body, so the image is already loaded. RotateFlip
            // changes that Image object itself, so it must not be the same instance as
            // TransparentGrip.
            TransparentGripHorz.RotateFlip(RotateFlipType.Rotate270FlipNone);
        }

        /// <summary>
        /// Apply transparent color to image copy and takes image part to rectangle.
        /// </summary>
        /// <param name="image">Source image (may be null).</param>
        /// <param name="rect">Rectangle image will be puted to (and with which width and height will
        /// be changed to equals with). </param>
        /// <param name="transparentColor">Transparent color (to be applied).</param>
        /// <returns>Resulting image.</returns>
        private static Image MakeTransparentCopy(Image image, Color transparentColor, ref Rectangle rect)
        {
            if (rect == Rectangle.Empty)
            {
                return null;
            }

            // The work is done on a clone, so the source image is left unchanged.
            Image retImg = (Image)image.Clone();
            if (retImg == null)
            {
                return null;
            }

            Color transColor = Color.Empty;
            if (!transparentColor.IsEmpty)
            {
                transColor = transparentColor;
            }
            else if (retImg is Bitmap)
            {
                // Without an explicit colour, the bottom-left pixel is taken as the transparent
                // one.
                transColor = ((Bitmap)retImg).GetPixel(0, retImg.Height - 1);
            }

            // Icons, transparent black and Color.Transparent are not passed to MakeTransparent.
            if (retImg is Bitmap && !retImg.RawFormat.Equals(ImageFormat.Icon) &&
                transColor != Color.Empty && transColor != Color.FromArgb(0) && 
                transColor != Color.Transparent)
            {
                ((Bitmap)retImg).MakeTransparent(transColor);
            }

            FitRectangle(retImg, ref rect);

            return retImg;
        }

        /// <summary>
        /// Shrinks the rectangle to the size of the image where it is larger, keeping it centred.
        /// </summary>
        /// <param name="image">The image to be drawn in the rectangle.</param>
        /// <param name="rect">Rectangle image will be puted to.</param>
        private static void FitRectangle(Image image, ref Rectangle rect)
        {
            // Only shrinks, never scales. A 16x16 image in a 20x20 rect gives 16x16 at offset (2,
            // 2), and in a 10x20 rect it gives 10x16 at offset (0, 2).
            int newRectWidth = Math.Min(rect.Width, image.Width);
            int newRectHeight = Math.Min(rect.Height, image.Height);
            rect.Offset((rect.Width - newRectWidth) / 2, (rect.Height - newRectHeight) / 2);
            rect.Width = newRectWidth;
            rect.Height = newRectHeight;
        }

        /// <summary>
        /// Apply transparent color and foreground color to image copy and takes image part to rectangle.
        /// </summary>
        /// <param name="image">Source image.</param>
        /// <param name="transparentColor">Transparent color (to be applied).</param>
        /// <param name="foreColor">Color of pixels not equal transparent color (to be applied).</param>
        /// <param name="rect">Rectangle image will be puted to (and with which width and height will
        /// be changed to equals with).</param>
        /// <returns>Resulting image.</returns>
        private static Image MakeTransparentCopy(
                                                 Image image,
                                                 Color transparentColor,
                                                 Color foreColor,
                                                 ref Rectangle rect)
        {
            if (rect == Rectangle.Empty)
            {
                return null;
            }
            Image retImg = MakeTransparentCopy(image, transparentColor, ref rect);
            // An empty or transparent foreColor, or a non-bitmap image, leaves the copy
            // uncoloured.
            if (retImg == null || foreColor == Color.Empty || foreColor == Color.Transparent ||
                !(retImg is Bitmap))
            {
                return retImg;
            }

            // Setup Foreground color: Changing all non-transparent color to ForeColor.
            Bitmap bitmap = (Bitmap)retImg;
            // The colour kept is whatever the bottom-left pixel holds after MakeTransparent, not
            // transparentColor. Every other pixel becomes foreColor.
            Color transColor = bitmap.GetPixel(0, bitmap.Height - 1);
            // This per-pixel loop runs once per key and thread, since GetImage caches its result.
            for (int i = 0; i < bitmap.Width; i++)
            {
                for (int j = 0; j < bitmap.Height; j++)
                {
                    if (bitmap.GetPixel(i, j) != transColor)
                    {
                        bitmap.SetPixel(i, j, foreColor);
                    }
                }
            }
            return retImg;
        }

        #endregion

        /// <summary>
        /// Gets an image from ImageStore object.
        /// </summary>
        /// <param name="image">Input image.</param>
        /// <param name="transparentColor">Transparent color of resulting image.</param>
        /// <param name="foreColor">Color of pixels not equal transparent color (to be applied).</param>
        /// <param name="rect">Rectangle image will be puted to (and with which width and height will
        /// be changed to equals with).</param>
        public static Image GetImage(Image image, Color transparentColor, Color foreColor, ref Rectangle rect)
        {
            // The key holds the image's hash and both colours, e.g. "12345:Color [Red]:Color
            // [Black]", but not rect. The image is made for the first rect, and later calls only
            // refit the rect to it.
            var key = $"{image.GetHashCode()}:{transparentColor.ToString()}:{foreColor.ToString()}";
            Image retImg = null;
            if (!TransparentTable.ContainsKey(key))
            {
                retImg = MakeTransparentCopy(image, transparentColor, foreColor, ref rect);
                // A null result is stored too. Once an empty rect has produced null, the same key
                // returns null for any later rect. Cached images are shared and never disposed, so
                // callers must not dispose them.
                TransparentTable.Add(key, retImg);
            }
            else
            {
                retImg = TransparentTable[key];
                if (retImg != null)
                {
                    FitRectangle(retImg, ref rect);
                }
            }
            return retImg;
        }
    }
}
