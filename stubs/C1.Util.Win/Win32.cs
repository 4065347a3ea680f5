// Stand-in for the maker's C1.Util.Win.Win32: only the members this library calls.
// On Windows (Win32NT) each method calls the real user32/gdi32/shcore function; elsewhere (Mono on X11, where most
// user32/gdi32 entry points are missing) it does the same work through WinForms/System.Drawing (see MonoWindows.cs).
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace C1.Util.Win
{
	/// <summary>
	/// Win32 constants, structures and functions used by the library.
	/// </summary>
	public static class Win32
	{
		#region constants
		public const int WM_KEYDOWN = 0x0100;
		public const int WM_KEYUP = 0x0101;
		public const int WM_SYSKEYDOWN = 0x0104;
		public const int WM_SYSKEYUP = 0x0105;
		public const int WM_MOUSEMOVE = 0x0200;
		public const int WM_LBUTTONDOWN = 0x0201;
		public const int WM_LBUTTONUP = 0x0202;
		public const int WM_RBUTTONDOWN = 0x0204;
		public const int WM_RBUTTONUP = 0x0205;
		public const int WM_MBUTTONDOWN = 0x0207;
		public const int WM_NCLBUTTONDOWN = 0x00A1;
		public const int WM_NCRBUTTONDOWN = 0x00A4;
		public const int WM_NCRBUTTONUP = 0x00A5;
		public const int WM_NCMBUTTONDOWN = 0x00A7;
		public const int WM_MOUSELEAVE = 0x02A3;
		public const int WM_MOUSEACTIVATE = 0x0021;
		public const int WM_CONTEXTMENU = 0x007B;
		public const int WM_ERASEBKGND = 0x0014;
		public const int EM_POSFROMCHAR = 0x00D6;
		public const int MA_NOACTIVATE = 3;
		public const int SW_HIDE = 0;
		public const int SW_SHOWNOACTIVATE = 4;
		public const uint SWP_HIDEWINDOW = 0x0080;
		public const uint AW_HOR_POSITIVE = 0x00000001;
		public const uint AW_HOR_NEGATIVE = 0x00000002;
		public const uint AW_VER_POSITIVE = 0x00000004;
		public const uint AW_VER_NEGATIVE = 0x00000008;
		public const uint AW_HIDE = 0x00010000;
		public const uint AW_ACTIVATE = 0x00020000;
		public const uint AW_SLIDE = 0x00040000;
		public const uint ULW_ALPHA = 0x00000002;
		public const byte AC_SRC_OVER = 0x00;
		public const byte AC_SRC_ALPHA = 0x01;

		private const uint SWP_NOSIZE = 0x0001;
		private const uint SWP_NOMOVE = 0x0002;
		private const uint SWP_NOZORDER = 0x0004;
		private const uint SWP_NOACTIVATE = 0x0010;
		private const uint SWP_SHOWWINDOW = 0x0040;
		private const uint SPI_GETNONCLIENTMETRICS = 0x0029;
		#endregion

		#region structures and enums
		/// <summary>Win32 RECT.</summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;

			public RECT(Rectangle r)
			{
				left = r.Left;
				top = r.Top;
				right = r.Right;
				bottom = r.Bottom;
			}

			public Rectangle ToRectangle()
			{
				return Rectangle.FromLTRB(left, top, right, bottom);
			}
		}

		/// <summary>Win32 POINT.</summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct POINT
		{
			public int x;
			public int y;
		}

		/// <summary>Win32 SIZE.</summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct SIZE
		{
			public int cx;
			public int cy;
		}

		/// <summary>Win32 BLENDFUNCTION.</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct BLENDFUNCTION
		{
			public byte BlendOp;
			public byte BlendFlags;
			public byte SourceConstantAlpha;
			public byte AlphaFormat;
		}

		/// <summary>Win32 LOGFONTW (the font fields of NONCLIENTMETRICS).</summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct LOGFONT
		{
			public int lfHeight;
			public int lfWidth;
			public int lfEscapement;
			public int lfOrientation;
			public int lfWeight;
			public byte lfItalic;
			public byte lfUnderline;
			public byte lfStrikeOut;
			public byte lfCharSet;
			public byte lfOutPrecision;
			public byte lfClipPrecision;
			public byte lfQuality;
			public byte lfPitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string lfFaceName;
		}

		/// <summary>Win32 NONCLIENTMETRICSW.</summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct NONCLIENTMETRICS
		{
			public uint cbSize;
			public int iBorderWidth;
			public int iScrollWidth;
			public int iScrollHeight;
			public int iCaptionWidth;
			public int iCaptionHeight;
			public LOGFONT lfCaptionFont;
			public int iSmCaptionWidth;
			public int iSmCaptionHeight;
			public LOGFONT lfSmCaptionFont;
			public int iMenuWidth;
			public int iMenuHeight;
			public LOGFONT lfMenuFont;
			public LOGFONT lfStatusFont;
			public LOGFONT lfMessageFont;
		}

		/// <summary>Win32 TRACKMOUSEEVENT.</summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct TRACKMOUSEEVENT
		{
			public int cbSize;
			public uint dwFlags;
			public IntPtr hwndTrack;
			public uint dwHoverTime;
		}

		/// <summary>Extended window styles.</summary>
		public enum tagWindowStylesEx
		{
			WS_EX_TOOLWINDOW = 0x00000080,
			WS_EX_LAYERED = 0x00080000,
			WS_EX_NOACTIVATE = 0x08000000,
		}

		/// <summary>TrackMouseEvent flags.</summary>
		public enum TrackerEventFlags : uint
		{
			TME_LEAVE = 0x00000002,
		}

		/// <summary>GetDpiForMonitor DPI kinds.</summary>
		public enum MONITOR_DPI_TYPE
		{
			MDT_EFFECTIVE_DPI = 0,
		}

		/// <summary>Special hWndInsertAfter values of SetWindowPos.</summary>
		public enum SWP_HWND
		{
			HWND_TOP = 0,
			HWND_TOPMOST = -1,
			HWND_NOTOPMOST = -2,
		}
		#endregion

		internal static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

		#region windows
		public static bool ShowWindow(IntPtr hWnd, int nCmdShow)
		{
			if (IsWindows)
				return Native.ShowWindow(hWnd, nCmdShow);
			// Off Windows, every nCmdShow other than SW_HIDE just makes the control visible, with
			// none of Win32's minimize, maximize or activation handling. As in Win32, it returns
			// whether the window was visible before.
			Control c = MonoWindows.ControlFromHandle(hWnd);
			if (c == null)
				return MonoWindows.SetRawVisible(hWnd, nCmdShow != SW_HIDE);
			bool was = c.Visible;
			c.Visible = nCmdShow != SW_HIDE;
			if (c.Visible)
				MonoWindows.FollowRegion(c);
			return was;
		}

		public static bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags)
		{
			if (IsWindows)
				return Native.SetWindowPos(hWnd, hWndInsertAfter, X, Y, cx, cy, uFlags);
			Control c = MonoWindows.ControlFromHandle(hWnd);
			if (c == null)
			{
				// A window with no Control keeps its bounds unless both position and size are
				// given, whereas Win32 would still apply the part the flags allow.
				if ((uFlags & (SWP_NOMOVE | SWP_NOSIZE)) == 0)
					MonoWindows.SetRawBounds(hWnd, new Rectangle(X, Y, cx, cy));
				if ((uFlags & (SWP_SHOWWINDOW | SWP_HIDEWINDOW)) != 0)
					MonoWindows.SetRawVisible(hWnd, (uFlags & SWP_SHOWWINDOW) != 0);
				return true;
			}
			if ((uFlags & SWP_NOMOVE) == 0 && (uFlags & SWP_NOSIZE) == 0)
				c.Bounds = new Rectangle(X, Y, cx, cy);
			else if ((uFlags & SWP_NOMOVE) == 0)
				c.Location = new Point(X, Y);
			else if ((uFlags & SWP_NOSIZE) == 0)
				c.Size = new Size(cx, cy);
			if ((uFlags & SWP_NOZORDER) == 0)
			{
				Form f = c as Form;
				// Only HWND_TOPMOST, HWND_NOTOPMOST and a zero handle (HWND_TOP) are followed. A
				// real window handle, after which Win32 would place this window, is ignored here.
				if (hWndInsertAfter == new IntPtr((int)SWP_HWND.HWND_TOPMOST) && f != null)
					f.TopMost = true;
				else if (hWndInsertAfter == new IntPtr((int)SWP_HWND.HWND_NOTOPMOST) && f != null)
					f.TopMost = false;
				else if (hWndInsertAfter == IntPtr.Zero)
					c.BringToFront();
			}
			if ((uFlags & SWP_SHOWWINDOW) != 0)
			{
				// Mono's Form focuses itself when it is shown, and X11 gives the focus to no disabled window: with
				// SWP_NOACTIVATE the window is disabled at the X level while it is shown, so the focus stays where it was.
				MethodInfo enable = (uFlags & SWP_NOACTIVATE) == 0 ? null : typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI")
					.GetMethod("EnableWindow", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(bool) }, null);
				if (enable != null)
					enable.Invoke(null, new object[] { hWnd, false });
				c.Visible = true;
				if (enable != null)
					enable.Invoke(null, new object[] { hWnd, c.Enabled });
			}
			else if ((uFlags & SWP_HIDEWINDOW) != 0)
				c.Visible = false;
			return true;
		}

		public static bool AnimateWindow(IntPtr hWnd, int dwTime, uint dwFlags)
		{
			if (IsWindows)
				return Native.AnimateWindow(hWnd, dwTime, dwFlags);
			// no animation: show or hide at once
			ShowWindow(hWnd, (dwFlags & AW_HIDE) != 0 ? SW_HIDE : SW_SHOWNOACTIVATE);
			return true;
		}

		public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
		{
			if (!IsWindows && msg == EM_POSFROMCHAR)
			{
				TextBoxBase tb = MonoWindows.ControlFromHandle(hWnd) as TextBoxBase;
				if (tb == null)
					return new IntPtr(-1);
				// As in Win32, x goes in the low word and y in the high word, so a point (5, 20)
				// gives 0x00140005. A handle with no text box gives -1.
				Point p = tb.GetPositionFromCharIndex(wParam);
				return new IntPtr((p.X & 0xFFFF) | ((p.Y & 0xFFFF) << 16));
			}
			try
			{
				// SendMessageA is one of the user32 entry points Mono provides
				return Native.SendMessageA(hWnd, msg, new IntPtr(wParam), new IntPtr(lParam));
			}
			catch (Exception ex) when (!IsWindows && (ex is EntryPointNotFoundException || ex is DllNotFoundException))
			{
				return IntPtr.Zero;
			}
		}

		public static IntPtr GetActiveWindow()
		{
			if (IsWindows)
				return Native.GetActiveWindow();
			Form f = Form.ActiveForm;
			return f != null ? f.Handle : IntPtr.Zero;
		}

		public static IntPtr WindowFromPoint(POINT pt)
		{
			if (IsWindows)
				return Native.WindowFromPoint(pt);
			return MonoWindows.WindowFromPoint(new Point(pt.x, pt.y));
		}

		public static bool TrackMouseEvent(ref TRACKMOUSEEVENT tme)
		{
			if (IsWindows)
				return Native.TrackMouseEvent(ref tme);
			return true; // X11 reports WM_MOUSELEAVE on every LeaveNotify anyway
		}

		public static IntPtr MonitorFromWindow(IntPtr hwnd, uint dwFlags)
		{
			if (IsWindows)
				return Native.MonitorFromWindow(hwnd, dwFlags);
			return new IntPtr(1); // one screen handle: only passed on to GetDpiForMonitor
		}

		public static int GetDpiForMonitor(IntPtr hmonitor, MONITOR_DPI_TYPE dpiType, ref int dpiX, ref int dpiY)
		{
			if (IsWindows)
			{
				uint x, y;
				int hr = Native.GetDpiForMonitor(hmonitor, dpiType, out x, out y);
				dpiX = (int)x;
				dpiY = (int)y;
				return hr;
			}
			// Off Windows, the monitor handle and dpiType are ignored. Both axes get the screen's
			// horizontal DPI (96 when it cannot be read), and the result is always 0.
			dpiX = dpiY = MonoWindows.ScreenDpi();
			return 0;
		}

		public static bool SystemParametersInfo(uint uiAction, uint uiParam, ref NONCLIENTMETRICS pvParam, uint fWinIni)
		{
			if (IsWindows)
				return Native.SystemParametersInfo(uiAction, uiParam, ref pvParam, fWinIni);
			// Unlike Win32, cbSize is neither checked nor written, and any action other than
			// SPI_GETNONCLIENTMETRICS just returns false.
			if (uiAction != SPI_GETNONCLIENTMETRICS)
				return false;
			// X11 has no non-client metrics: the sizes and fonts WinForms gives for them
			pvParam.iBorderWidth = SystemInformation.BorderMultiplierFactor;
			pvParam.iScrollWidth = SystemInformation.VerticalScrollBarWidth;
			pvParam.iScrollHeight = SystemInformation.HorizontalScrollBarHeight;
			pvParam.iCaptionWidth = SystemInformation.CaptionButtonSize.Width;
			pvParam.iCaptionHeight = SystemInformation.CaptionButtonSize.Height;
			pvParam.lfCaptionFont = LogFont(SystemFonts.CaptionFont);
			pvParam.iSmCaptionWidth = SystemInformation.ToolWindowCaptionButtonSize.Width;
			pvParam.iSmCaptionHeight = SystemInformation.ToolWindowCaptionButtonSize.Height;
			pvParam.lfSmCaptionFont = LogFont(SystemFonts.SmallCaptionFont);
			pvParam.iMenuWidth = SystemInformation.MenuButtonSize.Width;
			pvParam.iMenuHeight = SystemInformation.MenuButtonSize.Height;
			pvParam.lfMenuFont = LogFont(SystemFonts.MenuFont);
			pvParam.lfStatusFont = LogFont(SystemFonts.StatusFont);
			pvParam.lfMessageFont = LogFont(SystemFonts.MessageBoxFont);
			return true;
		}

		// Mono's Font.ToLogFont writes the face name as ANSI bytes, so the LOGFONTW is filled here.
		private static LOGFONT LogFont(Font font)
		{
			LOGFONT lf = new LOGFONT();
			// lfHeight is negative, giving the character height in pixels: a 9-point font at 96
			// DPI gives -(9 * 96 / 72) = -12. The width, escapement and precision fields stay 0.
			lf.lfHeight = -(int)Math.Round(font.SizeInPoints * MonoWindows.ScreenDpi() / 72f);
			lf.lfWeight = font.Bold ? 700 : 400;
			lf.lfItalic = (byte)(font.Italic ? 1 : 0);
			lf.lfUnderline = (byte)(font.Underline ? 1 : 0);
			lf.lfStrikeOut = (byte)(font.Strikeout ? 1 : 0);
			lf.lfCharSet = font.GdiCharSet;
			lf.lfFaceName = font.Name;
			return lf;
		}
		#endregion

		#region keyboard
		public static short GetKeyState(int nVirtKey)
		{
			if (IsWindows)
				return Native.GetKeyState(nVirtKey);
			bool down;
			switch ((Keys)nVirtKey)
			{
				case Keys.ShiftKey:
				case Keys.LShiftKey:
				case Keys.RShiftKey:
					down = (Control.ModifierKeys & Keys.Shift) != 0;
					break;
				case Keys.ControlKey:
				case Keys.LControlKey:
				case Keys.RControlKey:
					down = (Control.ModifierKeys & Keys.Control) != 0;
					break;
				case Keys.Menu:
				case Keys.LMenu:
				case Keys.RMenu:
					down = (Control.ModifierKeys & Keys.Alt) != 0;
					break;
				case Keys.LButton:
					down = (Control.MouseButtons & MouseButtons.Left) != 0;
					break;
				case Keys.RButton:
					down = (Control.MouseButtons & MouseButtons.Right) != 0;
					break;
				case Keys.MButton:
					down = (Control.MouseButtons & MouseButtons.Middle) != 0;
					break;
				default:
					down = false;
					break;
			}
			// Only the pressed (high) bit is ever set. Win32's toggle bit 0 for keys such as Caps
			// Lock is always 0, and unlisted keys read as up.
			return down ? unchecked((short)0x8000) : (short)0;
		}

		public static IntPtr GetKeyboardLayout(IntPtr idThread)
		{
			if (IsWindows)
				return Native.GetKeyboardLayout((uint)idThread.ToInt64());
			return IntPtr.Zero;
		}

		public static int ToUnicodeEx(uint wVirtKey, uint wScanCode, byte[] lpKeyState, StringBuilder pwszBuff, int cchBuff, uint wFlags, IntPtr dwhkl)
		{
			if (IsWindows)
				return Native.ToUnicodeEx(wVirtKey, wScanCode, lpKeyState, pwszBuff, cchBuff, wFlags, dwhkl);
			// Off Windows, only letters, unshifted top-row digits, keypad digits and space give a
			// character. Scan code, flags, layout and Caps Lock are ignored, and the character is
			// appended to pwszBuff rather than written at its start. Shift comes from
			// lpKeyState[0x10], so Keys.A gives 'A' when that byte's high bit is set.
			Keys k = (Keys)wVirtKey;
			bool shift = lpKeyState != null && lpKeyState.Length > 0x10 && (lpKeyState[0x10] & 0x80) != 0;
			char ch;
			if (k >= Keys.A && k <= Keys.Z)
				ch = (char)((shift ? 'A' : 'a') + (k - Keys.A));
			else if (k >= Keys.D0 && k <= Keys.D9 && !shift)
				ch = (char)('0' + (k - Keys.D0));
			else if (k >= Keys.NumPad0 && k <= Keys.NumPad9)
				ch = (char)('0' + (k - Keys.NumPad0));
			else if (k == Keys.Space)
				ch = ' ';
			else
				return 0;
			pwszBuff.Append(ch);
			return 1;
		}
		#endregion

		#region menus
		public static IntPtr GetMenu(IntPtr hWnd)
		{
			if (IsWindows)
				return Native.GetMenu(hWnd);
			Form f = MonoWindows.ControlFromHandle(hWnd) as Form;
			return f != null && f.Menu != null ? f.Menu.Handle : IntPtr.Zero;
		}

		public static bool SetMenu(IntPtr hWnd, IntPtr hMenu)
		{
			if (IsWindows)
				return Native.SetMenu(hWnd, hMenu);
			Form f = MonoWindows.ControlFromHandle(hWnd) as Form;
			if (f == null)
				return false;
			// A non-zero hMenu is ignored, yet the call still reports success.
			if (hMenu == IntPtr.Zero)
				f.Menu = null;
			return true;
		}

		public static bool DestroyMenu(IntPtr hMenu)
		{
			// Off Windows, nothing is destroyed and the call always returns true.
			return IsWindows ? Native.DestroyMenu(hMenu) : true;
		}

		public static IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert)
		{
			if (IsWindows)
				return Native.GetSystemMenu(hWnd, bRevert);
			// X11 windows have no system menu: a form with a control box stands for its own window menu
			Form f = MonoWindows.ControlFromHandle(hWnd) as Form;
			return f != null && f.ControlBox ? hWnd : IntPtr.Zero;
		}

		public static int GetMenuString(IntPtr hMenu, uint uIDItem, StringBuilder lpString, int nMaxCount, uint uFlag)
		{
			if (IsWindows)
				return Native.GetMenuString(hMenu, uIDItem, lpString, nMaxCount, uFlag);
			// the window menu of a form (see GetSystemMenu): the items Windows puts there, by SC_ command id
			Form f = MonoWindows.ControlFromHandle(hMenu) as Form;
			string text = null;
			switch (f == null ? 0 : uIDItem)
			{
				case 0xF120: text = "&Restore"; break;
				case 0xF010: text = "&Move"; break;
				case 0xF000: text = "&Size"; break;
				case 0xF020: text = "Mi&nimize"; break;
				case 0xF030: text = "Ma&ximize"; break;
				case 0xF060: text = f.IsMdiChild ? "&Close\tCtrl+F4" : "&Close\tAlt+F4"; break;
				case 0xF040: text = f.IsMdiChild ? "Nex&t\tCtrl+F6" : null; break;
			}
			if (text == null)
				return 0;
			lpString.Length = 0;
			lpString.Append(text, 0, Math.Min(text.Length, nMaxCount - 1));
			return lpString.Length;
		}
		#endregion

		#region GDI
		public static IntPtr GetDC(IntPtr hWnd)
		{
			// Off Windows, hWnd is ignored. The new handle only records a selected bitmap for
			// UpdateLayeredWindow and cannot be drawn on.
			return IsWindows ? Native.GetDC(hWnd) : MonoWindows.NewDC();
		}

		public static int ReleaseDC(IntPtr hWnd, IntPtr hDC)
		{
			return IsWindows ? Native.ReleaseDC(hWnd, hDC) : (MonoWindows.FreeDC(hDC) ? 1 : 0);
		}

		public static IntPtr CreateCompatibleDC(IntPtr hDC)
		{
			return IsWindows ? Native.CreateCompatibleDC(hDC) : MonoWindows.NewDC();
		}

		public static IntPtr CreateIC(string lpszDriver, string lpszDevice, IntPtr lpszOutput, IntPtr lpInitData)
		{
			return IsWindows ? Native.CreateIC(lpszDriver, lpszDevice, lpszOutput, lpInitData) : MonoWindows.NewDC();
		}

		public static bool DeleteDC(IntPtr hDC)
		{
			return IsWindows ? Native.DeleteDC(hDC) : MonoWindows.FreeDC(hDC);
		}

		public static IntPtr SelectObject(IntPtr hDC, IntPtr hObject)
		{
			return IsWindows ? Native.SelectObject(hDC, hObject) : MonoWindows.SelectObject(hDC, hObject);
		}

		public static bool DeleteObject(IntPtr hObject)
		{
			return IsWindows ? Native.DeleteObject(hObject) : MonoWindows.DeleteBitmap(hObject);
		}

		public static int GetDeviceCaps(IntPtr hdc, int nIndex)
		{
			if (IsWindows)
				return Native.GetDeviceCaps(hdc, nIndex);
			switch (nIndex)
			{
				case 12: // BITSPIXEL
					return Screen.PrimaryScreen.BitsPerPixel;
				case 88: // LOGPIXELSX
				case 90: // LOGPIXELSY
					return MonoWindows.ScreenDpi();
				default:
					return 0;
			}
		}

		public static bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref POINT pptDst, ref SIZE psize, IntPtr hdcSrc, ref POINT pptSrc, int crKey, ref BLENDFUNCTION pblend, uint dwFlags)
		{
			if (IsWindows)
				return Native.UpdateLayeredWindow(hwnd, hdcDst, ref pptDst, ref psize, hdcSrc, ref pptSrc, crKey, ref pblend, dwFlags);
			// Off Windows, hdcDst, crKey, the blend function and dwFlags are ignored.
			return MonoWindows.UpdateLayered(hwnd, new Rectangle(pptDst.x, pptDst.y, psize.cx, psize.cy), hdcSrc, new Point(pptSrc.x, pptSrc.y));
		}

		public static IntPtr LoadBitmap(IntPtr hInstance, IntPtr lpBitmapName)
		{
			return IsWindows ? Native.LoadBitmap(hInstance, lpBitmapName) : MonoWindows.LoadOemBitmap(lpBitmapName.ToInt32());
		}

		public static uint GetSysColor(int nIndex)
		{
			if (IsWindows)
				return Native.GetSysColor(nIndex);
			return (uint)ColorTranslator.ToWin32(MonoWindows.SysColor(nIndex));
		}
		#endregion

		/// <summary>The real Win32 functions (called on Windows only).</summary>
		private static class Native
		{
			[DllImport("user32.dll")] internal static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
			[DllImport("user32.dll")] internal static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);
			[DllImport("user32.dll")] internal static extern bool AnimateWindow(IntPtr hWnd, int dwTime, uint dwFlags);
			[DllImport("user32.dll")] internal static extern IntPtr SendMessageA(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
			[DllImport("user32.dll")] internal static extern IntPtr GetActiveWindow();
			[DllImport("user32.dll")] internal static extern IntPtr WindowFromPoint(POINT pt);
			[DllImport("user32.dll")] internal static extern bool TrackMouseEvent(ref TRACKMOUSEEVENT tme);
			[DllImport("user32.dll")] internal static extern IntPtr MonitorFromWindow(IntPtr hwnd, uint dwFlags);
			[DllImport("shcore.dll")] internal static extern int GetDpiForMonitor(IntPtr hmonitor, MONITOR_DPI_TYPE dpiType, out uint dpiX, out uint dpiY);
			[DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "SystemParametersInfoW")] internal static extern bool SystemParametersInfo(uint uiAction, uint uiParam, ref NONCLIENTMETRICS pvParam, uint fWinIni);
			[DllImport("user32.dll")] internal static extern short GetKeyState(int nVirtKey);
			[DllImport("user32.dll")] internal static extern IntPtr GetKeyboardLayout(uint idThread);
			[DllImport("user32.dll", CharSet = CharSet.Unicode)] internal static extern int ToUnicodeEx(uint wVirtKey, uint wScanCode, byte[] lpKeyState, StringBuilder pwszBuff, int cchBuff, uint wFlags, IntPtr dwhkl);
			[DllImport("user32.dll")] internal static extern IntPtr GetMenu(IntPtr hWnd);
			[DllImport("user32.dll")] internal static extern bool SetMenu(IntPtr hWnd, IntPtr hMenu);
			[DllImport("user32.dll")] internal static extern bool DestroyMenu(IntPtr hMenu);
			[DllImport("user32.dll")] internal static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
			[DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetMenuStringW")] internal static extern int GetMenuString(IntPtr hMenu, uint uIDItem, StringBuilder lpString, int nMaxCount, uint uFlag);
			[DllImport("user32.dll")] internal static extern IntPtr GetDC(IntPtr hWnd);
			[DllImport("user32.dll")] internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
			[DllImport("gdi32.dll")] internal static extern IntPtr CreateCompatibleDC(IntPtr hDC);
			[DllImport("gdi32.dll", CharSet = CharSet.Unicode, EntryPoint = "CreateICW")] internal static extern IntPtr CreateIC(string lpszDriver, string lpszDevice, IntPtr lpszOutput, IntPtr lpInitData);
			[DllImport("gdi32.dll")] internal static extern bool DeleteDC(IntPtr hDC);
			[DllImport("gdi32.dll")] internal static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);
			[DllImport("gdi32.dll")] internal static extern bool DeleteObject(IntPtr hObject);
			[DllImport("gdi32.dll")] internal static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
			[DllImport("user32.dll")] internal static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref POINT pptDst, ref SIZE psize, IntPtr hdcSrc, ref POINT pptSrc, int crKey, ref BLENDFUNCTION pblend, uint dwFlags);
			[DllImport("user32.dll", EntryPoint = "LoadBitmapW")] internal static extern IntPtr LoadBitmap(IntPtr hInstance, IntPtr lpBitmapName);
			[DllImport("user32.dll")] internal static extern uint GetSysColor(int nIndex);
		}
	}
}
