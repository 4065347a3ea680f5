using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;

///  <summary>
/// 	Image manager with color processing.
///  </summary>
///  <remarks>
///  	Maintains image and images that changed foreground color.
///  </remarks>
internal class ImageCache : IDisposable
{
	/// <summary>
	/// Tinted images keyed "{image hash}_{colour}_{white}". The cache owns them and disposes them
	/// in ReleaseImagesFor, ClearCache and Dispose.
	/// </summary>
	private Dictionary<string, Image> _models;
	/// <summary>
	/// Shared by all instances through LoadImage. ClearCache and Dispose leave it untouched.
	/// </summary>
	private static Dictionary<string, Image> s_cache = new Dictionary<string, Image>();
	private const uint _colorMaskAlpha = 0xff000000;

	/// <summary>
	/// Initializes a new instance of the ImageCache class.
	/// </summary>
	public ImageCache()
	{
		_models = new Dictionary<string, Image>();
	}

	/// <summary>
	/// Returns a new image that has changed to foreground color.
	/// </summary>
	/// <param name="image">Source image</param>
	/// <param name="color">Color converted</param>
	/// <param name="white">Convert white color when true</param>
	/// <returns>New image</returns>
	public Image GetTintedImage(Image image, Color color, bool white = false)
	{
		if (image == null || color == Color.Transparent)
			return null;

		var colorString = ToString(color, "");
		// For example "12345_Red_False". The same image object, colour and flag return the same
		// cached Image, which callers must not dispose.
		var name = $"{image.GetHashCode()}_{colorString}_{white}";
		if (_models.ContainsKey(name))
		{
			return _models[name];
		}

		// create new image and save it
		var image_new = CreateTintedImage(image, color, white);
		_models.Add(name, image_new);
		return image_new;
	}

	/// <summary>
	/// Returns a new image that has changed to foreground color.
	/// </summary>
	/// <param name="image">Source image</param>
	/// <param name="color">Color converted</param>
	/// <param name="white">Convert white color when true</param>
	/// <returns>New image</returns>
	public static Image CreateTintedImage(Image image, Color color, bool white = false)
	{
		if (image == null || color == Color.Transparent)
			return null;

		// This result is not cached, so the caller owns it.
		var imageData = GetImageData(image, image.Width, image.Height, white);
		// Only RGB is passed on, so it can be OR-ed with each pixel's alpha. For example Color.Red
		// 0xFFFF0000 gives 0xFF0000.
		int rgb = color.ToArgb() & 0xffffff;

		var image_new = GetImageWithForeColor(imageData, rgb, image.Size);
		return image_new;
	}

	public static Image LoadImage(string name)
	{
		if (s_cache.ContainsKey(name))
			return s_cache[name];
		using (var stream = GetResourceStream(name))
		{
			// the image keeps reading its stream, so it gets a copy that stays open
			var memory = new MemoryStream();
			stream.CopyTo(memory);
			var image = Image.FromStream(memory);
			return s_cache[name] = image;
		}
	}

	public static Stream GetResourceStream(string name)
	{
		var item = GetElementName(name);
		return Assembly.GetExecutingAssembly().GetManifestResourceStream(item);
	}

	/// <summary>
	/// Clears changed images
	/// </summary>
	public void ReleaseImagesFor(Image image)
	{
		if (_models != null)
		{
			var itemName = string.Format("{0}_", image.GetHashCode().ToString());
			// ToArray snapshots the keys, since removing entries while enumerating Keys would
			// throw.
			var removeItems = _models.Keys.Where(x => x.Contains(itemName)).ToArray();
			foreach (var item in removeItems)
			{
				_models[item].Dispose();
				_models.Remove(item);
			}
		}
	}

	/// <summary>
	/// Free up resources after an image has changed
	/// </summary>
	public void ClearCache()
	{
		if (_models != null)
		{
			foreach (var model in _models)
			{
				model.Value.Dispose();
			}
			_models.Clear();
		}
	}

	/// <summary>
	/// Get a clone of image like statue.
	/// </summary>
	private static int[] GetImageData(Image clone, int imageWidth, int imageHeight, bool white)
	{
		// A 32bpp ARGB copy gives one int per pixel whatever the source format. Its rows are
		// unpadded, so length ints cover the whole image.
		int length = imageWidth * imageHeight;
		// create result buffer.
		var imageData = new Int32[length];

		// clone a image with 32bpprgb.
		Bitmap bitmap = new Bitmap(imageWidth, imageHeight, PixelFormat.Format32bppArgb);
		using (Graphics g = Graphics.FromImage(bitmap))
		{
			g.DrawImage(clone, 0, 0, imageWidth, imageHeight);
		}

		// extract a clone image data.
		BitmapData bitmapData =
			bitmap.LockBits(new Rectangle(0, 0, imageWidth, imageHeight), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
		Marshal.Copy(bitmapData.Scan0, imageData, 0, length);
		bitmap.UnlockBits(bitmapData);
		bitmap.Dispose();

		// With white set, the source alpha is kept unchanged.
		if (white == false)
		{
			for (int i = 0; i < length; i++)
			{
				// Alpha becomes 255 minus red. Opaque black 0xFF000000 turns into 0xFFFFFF00
				// (opaque), and opaque white turns into 0 (clear). A pixel of 0 stays 0.
				imageData[i] = (imageData[i] == 0) ? imageData[i] : unchecked((int)~imageData[i]) << 8;
			}
		}

		return imageData;
	}

	/// <summary>
	/// Create a new image that changed from image-array.
	/// </summary>
	private static Image GetImageWithForeColor(int[] imageData, int foreColor, Size imageSize)
	{
		int length = imageSize.Width * imageSize.Height;

		// change alpha-channel in order to have font color.
		for (int i = 0; i < length; i++)
		{
			// Keeps the alpha and replaces RGB. For example alpha 0x7F with 0x0000FF gives
			// 0x7F0000FF.
			imageData[i] = (imageData[i] & unchecked((int)(_colorMaskAlpha))) | foreColor;
		}

		// create now-image.
		Bitmap newImage =
			new Bitmap(imageSize.Width, imageSize.Height, PixelFormat.Format32bppArgb);
		BitmapData bitmapData =
			newImage.LockBits(new Rectangle(0, 0, imageSize.Width, imageSize.Height),
			ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
		Marshal.Copy(imageData, 0, bitmapData.Scan0, length);
		newImage.UnlockBits(bitmapData);
		return newImage;
	}

	private static string GetElementName(string resname)
	{
		Assembly asmb = Assembly.GetExecutingAssembly();

		// The dot makes "Grip.bmp" match "X.Grip.bmp" but not "BigGrip.bmp". The first
		// case-insensitive match wins.
		resname = "." + resname;
		string[] arr0 = asmb.GetManifestResourceNames();
		var sz = string.Empty;
		for (int i = 0; i < arr0.Length; i++)
		{
			sz = arr0[i];
			if (sz.EndsWith(resname, StringComparison.OrdinalIgnoreCase) == true)
			{
				return sz;
			}
		}
		return string.Empty;
	}

	private static void SplitImage(Image image, Image[] images)
	{
		if (image != null)
		{
			Bitmap newImage = null;
			int numImages = images.Length;
			int height = image.Height;
			// images must not be empty. Leftover columns are dropped, so 50 pixels in 3 frames
			// gives 16 each. The frames are 24bpp, without alpha.
			int width = image.Width / numImages;
			for (int j = 0; j < numImages; j++)
			{
				newImage = new Bitmap(width, height, PixelFormat.Format24bppRgb);
				Graphics g = Graphics.FromImage(newImage);
				g.DrawImage(image, new Rectangle(0, 0, width, height), j * width, 0, width, height, GraphicsUnit.Pixel);
				g.Dispose();
				images[j] = newImage;
			}
		}
	}

	/// <summary>
	/// Return the string representing Color structure
	/// </summary>
	/// <param name="color"></param>
	/// <param name="defaultString"></param>
	/// <returns></returns>
	private static string ToString(Color color, string defaultString)
	{
		string str = string.Empty;
		if (string.IsNullOrEmpty(defaultString))
		{
			defaultString = string.Empty;
		}

		if (color.IsEmpty)
		{
			return defaultString;
		}
		if (color.IsNamedColor)
		{
			return color.Name;
		}
		if (color.A == 255)
		{
			str = string.Format("{0}; {1}; {2}", color.R, color.G, color.B);
		}
		else
		{
			str = string.Format("{0}; {1}; {2}; {3}", color.A, color.R, color.G, color.B);
		}

		return str;
	}

	#region ** IDisposable interface

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			ClearCache();
			_models = null;
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	#endregion
}
