using System;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Win.Command;

internal static class ImageHelper
{
	/// <summary>
	/// A ThemedCommandRenderer is kept only while the control is a themed IThemeHost. Any other
	/// non-standard descriptor is recreated.
	/// </summary>
	public static VisualStyleDescriptor GetStyleDescriptor(IC1StyledControl sc)
	{
		if (sc.StyleDescriptor is ThemedCommandRenderer &&
			sc is IThemeHost &&
			((IThemeHost)sc).IsThemed)
		{
			return sc.StyleDescriptor;
		}
		if (sc.StyleDescriptor is StandardStyleDescriptor)
		{        
			return sc.StyleDescriptor;
		}

		sc.RecreateStyleDescriptor();
		return sc.StyleDescriptor;
	}

	// Adjusts image size to fit the button.
	// Pass in RECT in which image will fit;
	// returns the image (or null if there is nothing to fit), fitRect is modified to the adjusted bounds
	internal static Image FitImage(
		Image image, Color transparent, ref Rectangle fitRect)
	{
		if (fitRect == Rectangle.Empty)
			return null;

		Image img = image;
		if (img == null)
			return null;

		Color clr = Color.Empty;
		if (!transparent.IsEmpty)
			clr = transparent;
		else if (img is Bitmap)
			clr = ((Bitmap)img).GetPixel(0, img.Height - 1);

		// MakeTransparent changes the caller's bitmap itself, since no copy is made.
		if (img != null && img is Bitmap && !img.RawFormat.Equals(ImageFormat.Icon) &&
			clr != Color.Empty && clr != Color.FromArgb(0))
		{
			if (clr.ToArgb() != Color.Transparent.ToArgb())
				((Bitmap)img).MakeTransparent(clr);
		}

		// Enlarging is by whole multiples only, while shrinking keeps the fraction. A 16x16 image
		// in a 40x36 rect scales by 2 to 32x32 at offset (4, 2).
		double dScale = Math.Min(
			(((double)fitRect.Width) / ((double)img.Width)),
			(((double)fitRect.Height) / ((double)img.Height)));
		if (dScale > 1)
			dScale = (int)dScale;
		int width = (int)Math.Min(fitRect.Width, dScale * img.Width);
		int height = (int)Math.Min(fitRect.Height, dScale * img.Height);

		fitRect.Offset((fitRect.Width - width) / 2, (fitRect.Height - height) / 2);
		fitRect.Width = width;
		fitRect.Height = height;
		return img;
	}// FitImage
}
