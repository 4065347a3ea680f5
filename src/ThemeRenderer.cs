/*
 * Wraps the native UxTheme API to query and draw visual-style parts. Static members report whether
 * theming is on and which theme is current. Instance methods open one theme handle per CLASSES
 * value the first time it is used, keep it in a hashtable, and close all handles on Dispose. The
 * Graphics-based methods borrow a device context from a Graphics object, draw or measure through
 * the cached handle, and release the context in a finally block; they return early or give an
 * empty result when the static isThemed flag is false.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using C1.Util.Win;
using w = C1.Util.Win.Win32;

internal class ThemeRenderer : IDisposable
{
	/// <summary>
	/// Computed once in the static constructor; it is false if the feature check throws.
	/// </summary>
	private static bool isThemed;

	/// <summary>
	/// Reused by each Graphics-based method, and it holds a live device context only between that
	/// call's GetHdc and ReleaseHdc.
	/// </summary>
	private nint m_graphics = IntPtr.Zero;

	/// <summary>
	/// Maps CLASSES values to open theme handles. Boxed enum keys compare by value, and the handles
	/// stay open until Dispose.
	/// </summary>
	private Hashtable themes = new Hashtable();

	[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
	internal static extern bool IsThemeActive();

	[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
	internal static extern bool IsAppThemed();

	/// <summary>
	/// Each output buffer has its own capacity argument; passing null with a size of 0 skips that
	/// output.
	/// </summary>
	[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
	public static extern int GetCurrentThemeName(System.Text.StringBuilder themeFileName, int dwMaxNameChars, System.Text.StringBuilder colorBuff, int dwMaxColorChars, System.Text.StringBuilder sizeBuff, int dwMaxSizeChars);

	[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
	internal static extern nint OpenThemeData(nint hWnd, string classes);

	[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
	internal static extern nint CloseThemeData(nint hTheme);

	[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
	internal static extern bool IsThemePartDefined(nint hTheme, int iPartId, int iStateId);

	/// <summary>
	/// The result comes back as nint, and the wrappers below do not examine it.
	/// </summary>
	[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
	internal static extern nint DrawThemeBackground(nint hTheme, nint hdc, int partId, int stateId, ref w.RECT pRect, ref w.RECT pClipRect);

	[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
	internal static extern nint DrawThemeParentBackground(nint hWnd, nint hdc, ref w.RECT pRect);

	[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
	internal static extern bool IsThemeBackgroundPartiallyTransparent(nint hTheme, int iPartId, int iStateId);

	[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
	internal static extern nint GetThemePartSize(nint hTheme, nint hdc, int iPartId, int iStateId, nint prc, int eSize, ref w.SIZE psz);

	[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
	internal static extern int DrawThemeText
	(
		nint hTheme,
		nint hdc,
		int iPartId,
		int iStateId,
		string text,
		int iCharCount,
		int dwTextFlags,
		int dwTextFlags2,
		ref w.RECT pRect
		);

	[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
	internal static extern bool DrawThemeEdge(nint hTheme, nint hdc, int iPartId, int iStateId, ref w.RECT pDestRect, uint uEdge, uint uFlags, ref w.RECT pContentRect);

	[DllImport("UxTheme.dll", CharSet = CharSet.Unicode)]
	internal static extern int GetThemeBackgroundContentRect(nint hTheme, nint hdc, int iPartId, int iStateId, ref w.RECT pBoundingRect, ref w.RECT pContentRect);

	[DllImport("UxTheme.dll")]
	internal static extern int GetThemeColor(nint hTheme, int iPartId, int iStateId, int iPropId, ref int pColor);

	[DllImport("UxTheme.dll")]
	internal static extern int GetThemeBackgroundRegion(nint hTheme, nint hdc, int iPartId, int iStateId, ref w.RECT pRect, ref nint pRegion);

	/// <summary>
	/// The feature check is wrapped because any failure there means the application is treated as
	/// unthemed.
	/// </summary>
	static ThemeRenderer()
	{
		try
		{
			isThemed = OSFeature.Feature.IsPresent(OSFeature.Themes);
		}
		catch
		{
			isThemed = false;
		}
	}

	/// <summary>
	/// An explicit implementation, so callers must go through IDisposable, for example with using.
	/// It closes each cached handle and empties the table, so later GetTheme calls reopen the
	/// handles.
	/// </summary>
	void IDisposable.Dispose()
	{
		foreach (DictionaryEntry entry in themes)
		{
			CloseThemeData((nint)entry.Value);
		}
		themes.Clear();
	}

	internal static bool IsThemed
	{
		get
		{
			try
			{
				// Requires OS support, application theming and an active theme; a native call that
				// throws, such as when the DLL is missing, gives false.
				return isThemed && IsAppThemed() && IsThemeActive();
			}
			catch
			{
				return false;
			}
		}
	}

	internal static string CurrentThemeName
	{
		get
		{
			if (IsThemed)
			{
				var stb = new StringBuilder(512);
				// Only the second output, the colour-scheme buffer, is filled; the file-name and
				// size outputs are skipped with null and 0.
				GetCurrentThemeName(null, 0, stb, stb.Capacity, null, 0);
				return stb.ToString();
			}
			return string.Empty;
		}
	}

	internal static bool IsAeroThemeActive()
	{
		try
		{
			if (IsThemed)
			{
				StringBuilder stb = new StringBuilder(512);
				// Reads the theme file path and keeps only the file name, which is compared
				// case-insensitively with "aero.msstyles". Any exception gives false.
				GetCurrentThemeName(stb, stb.Capacity, null, 0, null, 0);
				string themeName = System.IO.Path.GetFileName(stb.ToString());
				if (string.Equals("aero.msstyles", themeName, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
		}
		catch { }
		return false;
	}

	private nint GetTheme(CLASSES classes)
	{
		// A cache hit returns the stored handle without reopening it.
		if (themes.ContainsKey(classes))
		{
			return (nint)themes[classes];
		}

		// Opens with no window handle and uses the enum member's name as the class list. Whatever
		// value comes back is stored, so an open is not retried until Dispose clears the table.
		nint theme = OpenThemeData(IntPtr.Zero, classes.ToString());
		themes.Add(classes, theme);
		return theme;
	}

	internal bool IsPartDefined(CLASSES classes, int iPartId, int iStateId)
	{
		return IsThemePartDefined(GetTheme(classes), iPartId, iStateId);
	}

	internal Rectangle GetBackgroundContentRect(CLASSES classes, nint hdc, int iPartId, int iStateId, Rectangle boundingRect)
	{
		var theme = GetTheme(classes);
		w.RECT brect = new w.RECT(boundingRect);
		w.RECT crect = new w.RECT();
		// The return code is not checked, so the caller gets whatever crect holds after the call.
		GetThemeBackgroundContentRect(theme, hdc, iPartId, iStateId, ref brect, ref crect);
		return crect.ToRectangle();
	}

	internal void DrawBackground(CLASSES classes, nint hdc, int iPartId, int iStateId, Rectangle pRect)
	{
		var theme = GetTheme(classes);
		w.RECT rect = new w.RECT(pRect);
		// The same rectangle is passed as both bounds and clip, so drawing stays inside pRect.
		DrawThemeBackground(theme, hdc, iPartId, iStateId, ref rect, ref rect);
	}

	internal void DrawBackgroundClipped(CLASSES classes, nint hdc, int iPartId, int iStateId, Rectangle pRect, Rectangle pClipRect)
	{
		var theme = GetTheme(classes);
		w.RECT rect = new w.RECT(pRect);
		w.RECT clip = new w.RECT(pClipRect);
		DrawThemeBackground(theme, hdc, iPartId, iStateId, ref rect, ref clip);
	}

	internal void DrawText(CLASSES classes, nint hdc, int iPartId, int iStateId, string pszText, int dwTextFlags, Rectangle pRect)
	{
		var theme = GetTheme(classes);
		w.RECT rect = new w.RECT(pRect);
		// The whole string is drawn, because its full length is passed as the character count.
		DrawThemeText(theme, hdc, iPartId, iStateId, pszText, pszText.Length, dwTextFlags, 0, ref rect);
	}

	internal static void DrawParentBackground(nint hwnd, nint hdc, Rectangle pRect)
	{
		w.RECT rect = new w.RECT(pRect);
		DrawThemeParentBackground(hwnd, hdc, ref rect);
	}

	internal Size GetPartSize(Graphics graphics, int iPartId, int iStateId, CLASSES classes)
	{
		// Only the OS-support flag from the static constructor is tested here, not IsThemed.
		if (!isThemed)
		{
			return Size.Empty;
		}
		// The Graphics object cannot be used for drawing until ReleaseHdc runs, which is why the
		// release is in finally.
		m_graphics = graphics.GetHdc();
		Size size = Size.Empty;
		try
		{
			var theme = GetTheme(classes);
			w.SIZE rect;
			// The struct's fields must be assigned before it can be passed by ref.
			rect.cx = 0;
			rect.cy = 0;
			GetThemePartSize(theme, m_graphics, iPartId, iStateId, IntPtr.Zero, 1, ref rect);
			size = new Size(rect.cx, rect.cy);
		}
		finally
		{
			graphics.ReleaseHdc(m_graphics);
		}
		return size;
	}

	internal void DrawGraphicsBackground(Graphics graphics, Rectangle pRect, int iPartId, int iStateId, CLASSES classes)
	{
		if (!isThemed)
		{
			return;
		}
		m_graphics = graphics.GetHdc();
		try
		{
			DrawBackground(classes, m_graphics, iPartId, iStateId, pRect);
		}
		finally
		{
			graphics.ReleaseHdc(m_graphics);
		}
	}

	internal void DrawGraphicsBackgroundClipped(Graphics graphics, Rectangle pRect, Rectangle pClipRect, int iPartId, int iStateId, CLASSES classes)
	{
		if (!isThemed)
		{
			return;
		}
		this.m_graphics = graphics.GetHdc();
		try
		{
			DrawBackgroundClipped(classes, m_graphics, iPartId, iStateId, pRect, pClipRect);
		}
		finally
		{
			graphics.ReleaseHdc(this.m_graphics);
		}
	}

	internal bool IsBackgroundPartiallyTransparent(int iPartId, int iStateId, CLASSES classes)
	{
		if (!isThemed)
		{
			return false;
		}
		return IsThemeBackgroundPartiallyTransparent(GetTheme(classes), iPartId, iStateId);
	}

	internal void DrawGraphicsEdge(Graphics graphics, Rectangle rectDestination, int iPartId, int iStateId, uint uEdge, uint uFlags, CLASSES classes)
	{
		if (!isThemed)
		{
			return;
		}
		m_graphics = graphics.GetHdc();
		try
		{
			var theme = GetTheme(classes);
			w.RECT rect = new w.RECT(rectDestination);
			// The same RECT serves as both destination and content rectangle.
			DrawThemeEdge(theme, m_graphics, iPartId, iStateId, ref rect, uEdge, uFlags, ref rect);
		}
		finally
		{
			graphics.ReleaseHdc(m_graphics);
		}
	}

	internal static Color GetSystemColor(int color)
	{
		int r = (int)w.GetSysColor(color);
		// FromWin32 reads the int as 0x00BBGGRR; for example 0x0000FF gives red.
		return ColorTranslator.FromWin32(r);
	}

	internal Color GetPartColor(int iPartId, int iStateId, int iPropId, CLASSES classes)
	{
		int color = 0;
		// The return code is ignored; if the call fails, color stays 0 and the result is black.
		GetThemeColor(GetTheme(classes), iPartId, iStateId, iPropId, ref color);

		return ColorTranslator.FromWin32(color);
	}

	private static int Rgb(int alpha, int R, int G, int B)
	{
		// Packs the values as ARGB; for example Rgb(255, 1, 2, 3) gives 0xFF010203, which is
		// negative as an int because alpha fills the sign bit.
		return (R << 16) | (G << 8) | (B) | (alpha << 24);
	}
}
