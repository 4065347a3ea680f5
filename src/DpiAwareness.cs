/*
 * Converts pixel values between a 96-DPI basis and the actual scaling of a control. Each
 * Scale*Up/Scale*Down extension follows the same path. A null control or an empty value comes back
 * unchanged. An IDockHost with a positive ScaleFactor is scaled by that factor. Otherwise the
 * value is multiplied by the ratio between the control's DPI and 96. Private helpers scale each
 * int part and truncate it toward zero. A static cached monitor DPI is read only for a null
 * control.
 */
using C1.Util.Win;
using System;
using System.Drawing;
using System.Windows.Forms;

internal static class DpiScaling
{
	/// <summary>
	/// Reference DPI for unscaled values; a control at this DPI gets its values back unchanged.
	/// </summary>
	private static readonly int BaseDpi = 96;
	/// <summary>
	/// Mean of the last measured horizontal and vertical DPI; 0 means nothing has been measured
	/// yet.
	/// </summary>
	private static int lastMonitorDpi = 0;
	internal static readonly object syncRoot = new object();

	/// <summary>
	/// Reads the effective DPI of the monitor holding the control's window and caches the mean of
	/// its two axes, one writer at a time under syncRoot. If that query throws, it reads the DPI
	/// from an information context created for the control's screen, then deletes that context.
	/// </summary>
	internal static void UpdateDpi(Control control)
	{
		if (control == null)
		{
			return;
		}

		lock (syncRoot)
		{
			int dpiX = 0;
			int dpiY = 0;

			try
			{
				Win32.GetDpiForMonitor(Win32.MonitorFromWindow(control.Handle, 2), Win32.MONITOR_DPI_TYPE.MDT_EFFECTIVE_DPI, ref dpiX, ref dpiY);
			}
			catch (Exception)
			{
				Screen scr = Screen.FromControl(control);
				IntPtr dc = Win32.CreateIC("DISPLAY", scr.DeviceName, IntPtr.Zero, IntPtr.Zero);
				dpiX = Win32.GetDeviceCaps(dc, 88);
				dpiY = Win32.GetDeviceCaps(dc, 90);
				Win32.DeleteDC(dc);
			}
			finally
			{
				// This runs even when a query fails, so the cache holds the mean of whatever axes
				// were read; for example, 120 and 96 give 108.
				lastMonitorDpi = (dpiX + dpiY) / 2;
			}
		}
	}

	/// <summary>
	/// The control's own DPI wins; the cached monitor value is used only when no control is given.
	/// </summary>
	internal static int GetDpi(this Control control)
	{
		if (control != null)
		{
			return DeviceDpiOf(control);
		}

		if (lastMonitorDpi == 0)
		{
			UpdateDpi(control);
		}

		return lastMonitorDpi;
	}

	// Control.DeviceDpi came with .NET Framework 4.7; Mono's WinForms lacks it, and there the screen's DPI stands in.
	private static readonly System.Reflection.PropertyInfo s_deviceDpi = typeof(Control).GetProperty("DeviceDpi");

	/// <summary>
	/// When DeviceDpi exists it is read through reflection; otherwise the horizontal DPI of a
	/// Graphics created for the null window handle is used.
	/// </summary>
	private static int DeviceDpiOf(Control control)
	{
		if (s_deviceDpi != null)
			return (int)s_deviceDpi.GetValue(control, null);
		using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
			return (int)g.DpiX;
	}

	/// <summary>
	/// Folds a new ratio into the host's accumulated ScaleFactor by multiplying it by the mean of
	/// the width and height ratios. For example, a stored 1.25 and a ratio of (1.2, 1.2) give 1.5.
	/// A ratio of exactly 1 on both axes leaves the host untouched. A negative stored factor is
	/// first reset to 1.
	/// </summary>
	internal static void UpdateScaleFactor(this IDockHost cs, SizeF scaleFactor)
	{
		if (cs == null)
		{
			return;
		}

		if (scaleFactor.Width == 1f && scaleFactor.Height == 1f)
		{
			return;
		}

		if (cs.ScaleFactor < 0)
		{
			cs.ScaleFactor = 1f;
		}

		float scaleFactorPercent = (cs.ScaleFactor *= (scaleFactor.Width + scaleFactor.Height) / 2);

		// Snaps to the nearest multiple of 0.25 only when within 0.00001 of it. This removes float
		// drift such as 1.5000001 but leaves a real 1.3 as it is.
		float scalePercentRouder = (float)Math.Round(scaleFactorPercent * 4f) * 0.25f;
		if (Math.Abs(scalePercentRouder - scaleFactorPercent) < 0.00001f)
		{
			scaleFactorPercent = scalePercentRouder;
		}

		// The stored factor is kept at 1 or more, so a result of 0.8 is stored as 1.
		if (scaleFactorPercent < 1f)
		{
			scaleFactorPercent = 1f;
		}

		cs.ScaleFactor = scaleFactorPercent;
	}

	/// <summary>
	/// For an IDockHost with ScaleFactor 1.5, the value is multiplied by 1/1.5, so 30 gives 20. On
	/// the DPI path, a control at 144 DPI turns 10 into 15.
	/// </summary>
	internal static int ScaleIntUp(this Control control, int orgValue)
	{
		if (orgValue == 0 || control == null)
		{
			return orgValue;
		}

		IDockHost csControl;

		csControl = control as IDockHost;

		// A zero or negative ScaleFactor counts as unset and falls through to the DPI path.
		if (csControl != null && csControl.ScaleFactor > 0)
		{
			return csControl.ScaleFactor == 1f ? orgValue : ScalePercentInt(orgValue, 1f, csControl.ScaleFactor);
		}

		int currentDpi = DpiScaling.GetDpi(control);

		if (currentDpi != BaseDpi)
		{
			return ScaleFromDpiToDpi(orgValue, BaseDpi, currentDpi);
		}

		return orgValue;
	}
	
    /// <summary>
    /// The host path multiplies by ScaleFactor, so 20 at 1.5 gives 30. The DPI path multiplies by
    /// 96/currentDpi, so 15 at 144 DPI gives 10.
    /// </summary>
    internal static int ScaleIntDown(this Control control, int orgValue)
	{
		if (orgValue == 0 || control == null)
		{
			return orgValue;
		}

		IDockHost csControl;

		csControl = control as IDockHost;

		if (csControl != null && csControl.ScaleFactor > 0)
		{
			return csControl.ScaleFactor == 1f ? orgValue : ScalePercentInt(orgValue, csControl.ScaleFactor);
		}

		int currentDpi = DpiScaling.GetDpi(control);

		if (currentDpi != BaseDpi)
		{
			return ScaleFromDpiToDpi(orgValue, currentDpi, BaseDpi);
		}

		return orgValue;
	}

	internal static Point ScalePointUp(this Control control, Point orgValue)
	{
		// Point.IsEmpty is true only for (0,0), so a point with one zero coordinate is still
		// scaled.
		if (orgValue.IsEmpty || control == null)
		{
			return orgValue;
		}

		IDockHost csControl;

		csControl = control as IDockHost;

		if (csControl != null && csControl.ScaleFactor > 0)
		{
			return csControl.ScaleFactor == 1f ? orgValue : ScalePercentPoint(orgValue, 1f, csControl.ScaleFactor);
		}

		int currentDpi = DpiScaling.GetDpi(control);

		if (currentDpi != BaseDpi)
		{
			return ScaleFromDpiToDpi(orgValue, BaseDpi, currentDpi);
		}

		return orgValue;
	}

    internal static Point ScalePointDown(this Control control, Point orgValue)
	{
		if (orgValue.IsEmpty || control == null)
		{
			return orgValue;
		}

		IDockHost csControl;

		csControl = control as IDockHost;

		if (csControl != null && csControl.ScaleFactor > 0)
		{
			return csControl.ScaleFactor == 1f ? orgValue : ScalePercentPoint(orgValue, csControl.ScaleFactor);
		}

		int currentDpi = DpiScaling.GetDpi(control);

		if (currentDpi != BaseDpi)
		{
			return ScaleFromDpiToDpi(orgValue, currentDpi, BaseDpi);
		}

		return orgValue;
	}

	internal static Size ScaleSizeUp(this Control control, Size orgValue)
	{
		if (orgValue.IsEmpty || control == null)
		{
			return orgValue;
		}

		IDockHost csControl;

		csControl = control as IDockHost;

		if (csControl != null && csControl.ScaleFactor > 0)
		{
			return csControl.ScaleFactor == 1f ? orgValue : ScalePercentSize(orgValue, 1f, csControl.ScaleFactor);
		}

		int currentDpi = DpiScaling.GetDpi(control);

		if (currentDpi != BaseDpi)
		{
			return ScaleFromDpiToDpi(orgValue, BaseDpi, currentDpi);
		}

		return orgValue;
	}
	
    internal static Size ScaleSizeDown(this Control control, Size orgValue)
	{
		if (orgValue.IsEmpty || control == null)
		{
			return orgValue;
		}

		IDockHost csControl;

		csControl = control as IDockHost;

		if (csControl != null && csControl.ScaleFactor > 0)
		{
			return csControl.ScaleFactor == 1f ? orgValue : ScalePercentSize(orgValue, csControl.ScaleFactor);
		}

		int currentDpi = DpiScaling.GetDpi(control);

		if (currentDpi != BaseDpi)
		{
			return ScaleFromDpiToDpi(orgValue, currentDpi, BaseDpi);
		}

		return orgValue;
	}

	/// <summary>
	/// Location and size are scaled separately, so the right edge is the scaled X plus the scaled
	/// width. It can differ by a pixel from scaling the edge itself.
	/// </summary>
	internal static Rectangle ScaleRectUp(this Control control, Rectangle orgValue)
	{
		if (orgValue.IsEmpty || control == null)
		{
			return orgValue;
		}

		IDockHost csControl;

		csControl = control as IDockHost;

		if (csControl != null && csControl.ScaleFactor > 0)
		{
			return csControl.ScaleFactor == 1f ? orgValue : ScalePercentRectangle(orgValue, 1f, csControl.ScaleFactor);
		}

		int currentDpi = DpiScaling.GetDpi(control);

		if (currentDpi != BaseDpi)
		{
			return ScaleFromDpiToDpi(orgValue, BaseDpi, currentDpi);
		}

		return orgValue;
	}
	
    internal static Rectangle ScaleRectDown(this Control control, Rectangle orgValue)
	{
		if (orgValue.IsEmpty || control == null)
		{
			return orgValue;
		}

		IDockHost csControl;

		csControl = control as IDockHost;

		if (csControl != null && csControl.ScaleFactor > 0)
		{
			return csControl.ScaleFactor == 1f ? orgValue : ScalePercentRectangle(orgValue, csControl.ScaleFactor);
		}

		int currentDpi = DpiScaling.GetDpi(control);

		if (currentDpi != BaseDpi)
		{
			return ScaleFromDpiToDpi(orgValue, currentDpi, BaseDpi);
		}

		return orgValue;
	}

	internal static Padding ScalePaddingUp(this Control control, Padding orgValue)
	{
		// Padding.All is -1 when the sides differ, so only a uniform zero padding returns early.
		if (orgValue.All == 0 || control == null)
		{
			return orgValue;
		}

		IDockHost csControl;

		csControl = control as IDockHost;

		if (csControl != null && csControl.ScaleFactor > 0)
		{
			return csControl.ScaleFactor == 1f ? orgValue : ScalePercentPadding(orgValue, 1f, csControl.ScaleFactor);
		}

		int currentDpi = DpiScaling.GetDpi(control);

		if (currentDpi != BaseDpi)
		{
			return ScaleFromDpiToDpi(orgValue, BaseDpi, currentDpi);
		}

		return orgValue;
	}
	
    internal static Padding ScalePaddingDown(this Control control, Padding orgValue)
	{
		if (orgValue.All == 0 || control == null)
		{
			return orgValue;
		}

		IDockHost csControl;

		csControl = control as IDockHost;

		if (csControl != null && csControl.ScaleFactor > 0)
		{
			return csControl.ScaleFactor == 1f ? orgValue : ScalePercentPadding(orgValue, csControl.ScaleFactor);
		}

		int currentDpi = DpiScaling.GetDpi(control);

		if (currentDpi != BaseDpi)
		{
			return ScaleFromDpiToDpi(orgValue, currentDpi, BaseDpi);
		}

		return orgValue;
	}

	/// <summary>
	/// Reduces to one multiplier, pixelFactor / scaleFactorPercent; the Up methods pass 1 here to
	/// get the reciprocal of the host factor.
	/// </summary>
	private static int ScalePercentInt(int orgValue, float pixelFactor, float scaleFactorPercent)
	{
		return ScalePercentInt(orgValue, pixelFactor / scaleFactorPercent);
	}

	private static int ScalePercentInt(int orgValue, float pixelFactor)
	{
		// The cast truncates toward zero: 7 * 1.25 = 8.75 gives 8, and -8.75 gives -8.
		return (int)(orgValue * pixelFactor);
	}

	private static Point ScalePercentPoint(Point orgValue, float pixelFactor, float scaleFactorPercent)
	{
		return ScalePercentPoint(orgValue, pixelFactor / scaleFactorPercent);
	}

	private static Point ScalePercentPoint(Point orgValue, float pixelFactor)
	{
		return new Point(ScalePercentInt(orgValue.X, pixelFactor), ScalePercentInt(orgValue.Y, pixelFactor));
	}

	private static Size ScalePercentSize(Size orgValue, float pixelFactor, float scaleFactorPercent)
	{
		return ScalePercentSize(orgValue, pixelFactor / scaleFactorPercent);
	}

	private static Size ScalePercentSize(Size orgValue, float pixelFactor)
	{
		return new Size(ScalePercentInt(orgValue.Width, pixelFactor), ScalePercentInt(orgValue.Height, pixelFactor));
	}

	private static Rectangle ScalePercentRectangle(Rectangle orgValue, float pixelFactor, float scaleFactorPercent)
	{
		return ScalePercentRectangle(orgValue, pixelFactor / scaleFactorPercent);
	}

	private static Rectangle ScalePercentRectangle(Rectangle orgValue, float pixelFactor)
	{
		return new Rectangle(ScalePercentPoint(orgValue.Location, pixelFactor), ScalePercentSize(orgValue.Size, pixelFactor));
	}

	private static Padding ScalePercentPadding(Padding orgValue, float pixelFactor, float scaleFactorPercent)
	{
		return ScalePercentPadding(orgValue, pixelFactor / scaleFactorPercent);
	}

	private static Padding ScalePercentPadding(Padding orgValue, float pixelFactor)
	{
		return new Padding(ScalePercentInt(orgValue.Left, pixelFactor),
			ScalePercentInt(orgValue.Top, pixelFactor),
			ScalePercentInt(orgValue.Right, pixelFactor),
			ScalePercentInt(orgValue.Bottom, pixelFactor));
	}

	/// <summary>
	/// Multiplies by currentDpi / orgDpi in double and truncates, so 7 going from 96 to 120 DPI
	/// gives 8. The Down methods pass the two DPIs swapped.
	/// </summary>
	private static int ScaleFromDpiToDpi(int orgValue, int orgDpi, int currentDpi)
	{
		return (int)(orgValue * ((double)currentDpi / (double)orgDpi));
	}

	private static Point ScaleFromDpiToDpi(Point orgValue, int orgDpi, int currentDpi)
	{
		return new Point(ScaleFromDpiToDpi(orgValue.X, orgDpi, currentDpi), ScaleFromDpiToDpi(orgValue.Y, orgDpi, currentDpi));
	}

	private static Size ScaleFromDpiToDpi(Size orgValue, int orgDpi, int currentDpi)
	{
		return new Size(ScaleFromDpiToDpi(orgValue.Width, orgDpi, currentDpi), ScaleFromDpiToDpi(orgValue.Height, orgDpi, currentDpi));
	}

	private static Rectangle ScaleFromDpiToDpi(Rectangle orgValue, int orgDpi, int currentDpi)
	{
		return new Rectangle(ScaleFromDpiToDpi(orgValue.Location, orgDpi, currentDpi),
			ScaleFromDpiToDpi(orgValue.Size, orgDpi, currentDpi));
	}

	private static Padding ScaleFromDpiToDpi(Padding orgValue, int orgDpi, int currentDpi)
	{
		return new Padding(ScaleFromDpiToDpi(orgValue.Left, orgDpi, currentDpi),
			ScaleFromDpiToDpi(orgValue.Top, orgDpi, currentDpi),
			ScaleFromDpiToDpi(orgValue.Right, orgDpi, currentDpi),
			ScaleFromDpiToDpi(orgValue.Bottom, orgDpi, currentDpi));
	}
}
