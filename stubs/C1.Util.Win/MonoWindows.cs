// Stand-in helper for the maker's C1.Util.Win.Win32 off Windows: the managed side of the Win32 stand-in.
// Emulates the few window/GDI calls the library makes (device contexts, bitmap selection, layered windows,
// WindowFromPoint) with WinForms and System.Drawing. Plain NativeWindow handles (the layered popups) have no
// Control under Mono, and Mono's XplatUI cannot show them, so they are mapped through X11 directly.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Util.Win
{
	internal static class MonoWindows
	{
		private sealed class DC
		{
			internal IntPtr Selected;
		}

		private sealed class RawWindow
		{
			internal Rectangle Bounds;
			internal bool Visible;
			internal Bitmap Image;
		}

		private static readonly Dictionary<IntPtr, DC> s_dcs = new Dictionary<IntPtr, DC>();
		private static readonly Dictionary<IntPtr, RawWindow> s_raw = new Dictionary<IntPtr, RawWindow>();
		private static long s_nextDC = 0x7DC00000;
		private static bool s_filterAdded;

		#region controls
		internal static Control ControlFromHandle(IntPtr h)
		{
			try
			{
				return Control.FromHandle(h);
			}
			catch (InvalidCastException)
			{
				return null; // Mono: the handle belongs to a plain NativeWindow
			}
		}

		internal static int ScreenDpi()
		{
			try
			{
				using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
					return (int)Math.Round(g.DpiX);
			}
			catch (Exception)
			{
				return 96;
			}
		}

		internal static IntPtr WindowFromPoint(Point pt)
		{
			foreach (KeyValuePair<IntPtr, RawWindow> w in s_raw)
			{
				if (w.Value.Visible && w.Value.Bounds.Contains(pt) && !Transparent(w.Value, pt))
					return w.Key;
			}
			List<Form> forms = new List<Form>();
			foreach (Form f in Application.OpenForms)
				forms.Add(f);
			forms.Reverse(); // the latest opened first
			forms.Sort((a, b) => b.TopMost.CompareTo(a.TopMost)); // stable enough: top-most forms first
			foreach (Form f in forms)
			{
				if (!f.Visible || !f.IsHandleCreated || !f.Bounds.Contains(pt))
					continue;
				Control c = f;
				for (;;)
				{
					Control child = c.GetChildAtPoint(c.PointToClient(pt), GetChildAtPointSkip.Invisible);
					if (child == null || !child.IsHandleCreated)
						break;
					c = child;
				}
				return c.Handle;
			}
			return IntPtr.Zero;
		}

		// As Windows hit-tests a layered window: where its picture is fully transparent the point is not in it.
		private static bool Transparent(RawWindow w, Point pt)
		{
			return w.Image != null && w.Image.GetPixel(pt.X - w.Bounds.X, pt.Y - w.Bounds.Y).A == 0;
		}

		internal static Color SysColor(int index)
		{
			KnownColor[] map =
			{
				KnownColor.ScrollBar, KnownColor.Desktop, KnownColor.ActiveCaption, KnownColor.InactiveCaption,
				KnownColor.Menu, KnownColor.Window, KnownColor.WindowFrame, KnownColor.MenuText, KnownColor.WindowText,
				KnownColor.ActiveCaptionText, KnownColor.ActiveBorder, KnownColor.InactiveBorder, KnownColor.AppWorkspace,
				KnownColor.Highlight, KnownColor.HighlightText, KnownColor.Control, KnownColor.ControlDark,
				KnownColor.GrayText, KnownColor.ControlText, KnownColor.InactiveCaptionText, KnownColor.ControlLightLight,
				KnownColor.ControlDarkDark, KnownColor.ControlLight, KnownColor.InfoText, KnownColor.Info,
				KnownColor.Control, KnownColor.HotTrack, KnownColor.GradientActiveCaption,
				KnownColor.GradientInactiveCaption, KnownColor.MenuHighlight, KnownColor.MenuBar,
			};
			return Color.FromKnownColor(index >= 0 && index < map.Length ? map[index] : KnownColor.Control);
		}
		#endregion

		#region device contexts and bitmaps
		internal static IntPtr NewDC()
		{
			IntPtr h = new IntPtr(s_nextDC++);
			s_dcs[h] = new DC();
			return h;
		}

		internal static bool FreeDC(IntPtr h)
		{
			return s_dcs.Remove(h);
		}

		internal static IntPtr SelectObject(IntPtr hdc, IntPtr obj)
		{
			DC dc;
			if (!s_dcs.TryGetValue(hdc, out dc))
				return IntPtr.Zero;
			IntPtr old = dc.Selected;
			dc.Selected = obj;
			return old;
		}

		// Under Mono, Bitmap.GetHbitmap returns a GDI+ image copy; freeing it is GdipDisposeImage.
		[DllImport("gdiplus")]
		private static extern int GdipDisposeImage(IntPtr image);

		internal static bool DeleteBitmap(IntPtr h)
		{
			if (h == IntPtr.Zero)
				return false;
			try
			{
				return GdipDisposeImage(h) == 0;
			}
			catch (Exception)
			{
				return false;
			}
		}

		internal static IntPtr LoadOemBitmap(int id)
		{
			using (Bitmap b = new Bitmap(16, 16))
			{
				using (Graphics g = Graphics.FromImage(b))
				{
					g.Clear(Color.White);
					switch (id)
					{
						case 32760: // OBM_CHECK
							g.DrawLines(Pens.Black, new[] { new Point(4, 8), new Point(6, 10), new Point(11, 5) });
							g.DrawLines(Pens.Black, new[] { new Point(4, 9), new Point(6, 11), new Point(11, 6) });
							break;
						case 32739: // OBM_MNARROW
							g.FillPolygon(Brushes.Black, new[] { new Point(6, 4), new Point(10, 8), new Point(6, 12) });
							break;
						default: // OBM_COMBO and the rest: a down arrow
							g.FillPolygon(Brushes.Black, new[] { new Point(4, 6), new Point(12, 6), new Point(8, 10) });
							break;
					}
				}
				return b.GetHbitmap();
			}
		}
		#endregion

		#region raw (NativeWindow) windows
		private static readonly Assembly s_swf = typeof(Control).Assembly;

		[DllImport("libX11")]
		private static extern int XMapWindow(IntPtr display, IntPtr window);
		[DllImport("libX11")]
		private static extern int XUnmapWindow(IntPtr display, IntPtr window);
		[DllImport("libX11")]
		private static extern int XRaiseWindow(IntPtr display, IntPtr window);
		[DllImport("libX11")]
		private static extern int XFlush(IntPtr display);
		[DllImport("libX11")]
		private static extern IntPtr XCreateBitmapFromData(IntPtr display, IntPtr drawable, byte[] data, int width, int height);
		[DllImport("libX11")]
		private static extern int XFreePixmap(IntPtr display, IntPtr pixmap);
		[DllImport("libXext.so.6")]
		private static extern void XShapeCombineMask(IntPtr display, IntPtr window, int kind, int x, int y, IntPtr mask, int op);
		[DllImport("libX11")]
		private static extern IntPtr XDefaultRootWindow(IntPtr display);
		[DllImport("libX11")]
		private static extern int XReparentWindow(IntPtr display, IntPtr window, IntPtr parent, int x, int y);
		[DllImport("libX11")]
		private static extern int XSelectInput(IntPtr display, IntPtr window, IntPtr mask);

		/// <summary>
		/// Fits a raw window to how Windows treats it. A WS_POPUP window given a parent is a top-level window that
		/// the parent only owns, placed in screen coordinates; Mono's X11 driver makes it an X child of the parent,
		/// so it is moved to the root window. And the window asks X for no enter events: Mono's loop takes an enter
		/// that follows a released pointer grab (the window shown under the pointer from a MouseUp, while the control
		/// still has the capture) to be a control's and fails on a plain NativeWindow; Windows sends none anyway.
		/// </summary>
		private static void Adopt(object hwnd, IntPtr display)
		{
			const int WS_POPUP = unchecked((int)0x80000000), WS_CHILD = 0x40000000, EnterWindowMask = 0x10;
			Type type = hwnd.GetType();
			int style = Convert.ToInt32(type.GetField("initial_style", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(hwnd));
			IntPtr whole = GetHwndWindow(hwnd, "WholeWindow");
			if ((style & (WS_POPUP | WS_CHILD)) == WS_POPUP && type.GetProperty("Parent", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(hwnd, null) != null)
			{
				SetHwndProperty(hwnd, "Parent", null);
				XReparentWindow(display, whole, XDefaultRootWindow(display), (int)type.GetField("x", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(hwnd),
					(int)type.GetField("y", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(hwnd));
			}
			Type attributesType = s_swf.GetType("System.Windows.Forms.XWindowAttributes");
			MethodInfo get = s_swf.GetType("System.Windows.Forms.XplatUIX11").GetMethod("XGetWindowAttributes", BindingFlags.Static | BindingFlags.NonPublic);
			foreach (IntPtr window in new[] { whole, GetHwndWindow(hwnd, "ClientWindow") })
			{
				object[] args = { display, window, Activator.CreateInstance(attributesType) };
				get.Invoke(null, args);
				long mask = ((IntPtr)attributesType.GetField("your_event_mask", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(args[2])).ToInt64();
				XSelectInput(display, window, new IntPtr(mask & ~EnterWindowMask));
			}
		}

		// X has no per-pixel alpha here: the window takes the shape of the picture's visible pixels, so what lies
		// under its transparent parts shows through (and nothing of an earlier picture stays there).
		private static void ShapeToImage(IntPtr h, Bitmap image)
		{
			IntPtr display;
			object hwnd = Hwnd(h, out display);
			if (hwnd == null)
				return;
			int stride = (image.Width + 7) / 8;
			byte[] bits = new byte[stride * image.Height];
			System.Drawing.Imaging.BitmapData data = image.LockBits(new Rectangle(Point.Empty, image.Size),
				System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			int[] row = new int[image.Width];
			for (int y = 0; y < image.Height; y++)
			{
				Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
				for (int x = 0; x < row.Length; x++)
				{
					if ((row[x] >> 24) != 0)
						bits[y * stride + x / 8] |= (byte)(1 << (x % 8));
				}
			}
			image.UnlockBits(data);
			try
			{
				IntPtr whole = GetHwndWindow(hwnd, "WholeWindow");
				IntPtr mask = XCreateBitmapFromData(display, whole, bits, image.Width, image.Height);
				XShapeCombineMask(display, whole, 0, 0, 0, mask, 0); // ShapeBounding, ShapeSet
				XFreePixmap(display, mask);
			}
			catch (DllNotFoundException)
			{
				// without the shape extension the window stays rectangular
			}
		}

		private static object Hwnd(IntPtr h, out IntPtr display)
		{
			display = IntPtr.Zero;
			Type hwndType = s_swf.GetType("System.Windows.Forms.Hwnd");
			Type x11 = s_swf.GetType("System.Windows.Forms.XplatUIX11");
			if (hwndType == null || x11 == null)
				return null;
			FieldInfo df = x11.GetField("DisplayHandle", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			display = df != null ? (IntPtr)df.GetValue(null) : IntPtr.Zero;
			if (display == IntPtr.Zero)
				return null;
			return hwndType.GetMethod("ObjectFromHandle", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, new object[] { h });
		}

		private static void SetHwndProperty(object hwnd, string name, object value)
		{
			hwnd.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(hwnd, value, null);
		}

		private static IntPtr GetHwndWindow(object hwnd, string name)
		{
			return (IntPtr)hwnd.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(hwnd, null);
		}

		private static RawWindow Raw(IntPtr h)
		{
			RawWindow w;
			if (!s_raw.TryGetValue(h, out w))
			{
				w = new RawWindow();
				s_raw[h] = w;
			}
			return w;
		}

		internal static bool SetRawVisible(IntPtr h, bool visible)
		{
			RawWindow w;
			bool was = s_raw.TryGetValue(h, out w) && w.Visible;
			IntPtr display;
			object hwnd = Hwnd(h, out display);
			if (hwnd != null)
			{
				IntPtr whole = GetHwndWindow(hwnd, "WholeWindow");
				IntPtr client = GetHwndWindow(hwnd, "ClientWindow");
				if (visible)
				{
					Adopt(hwnd, display);
					if (w == null || w.Image == null)
					{
						// a layered window shows nothing (and takes no pointer) until it is given its first picture
						try
						{
							XShapeCombineRectangles(display, whole, 0, 0, 0, new XRectangle[0], 0, 0, 0); // ShapeBounding, no rectangles, ShapeSet
						}
						catch (DllNotFoundException)
						{
							// without the shape extension the window stays rectangular
						}
					}
					XMapWindow(display, whole);
					if (client != whole)
						XMapWindow(display, client);
					XRaiseWindow(display, whole);
				}
				else
				{
					XUnmapWindow(display, whole);
				}
				SetHwndProperty(hwnd, "Mapped", visible);
				SetHwndProperty(hwnd, "Visible", visible);
				XFlush(display);
			}
			if (visible)
			{
				Raw(h).Visible = true;
				Paint(h);
			}
			else
			{
				// The library hides a layered window only right before NativeWindow.DestroyHandle, which in Mono's
				// XplatUIX11.DestroyWindow casts the window to a Control's and throws for a plain NativeWindow.
				// Unlisting the handle from NativeWindow's table makes that lookup give null, so the destroy works.
				FieldInfo table = typeof(NativeWindow).GetField("window_collection", BindingFlags.Static | BindingFlags.NonPublic);
				System.Collections.Hashtable windows = table != null ? table.GetValue(null) as System.Collections.Hashtable : null;
				if (windows != null)
				{
					lock (windows)
						windows.Remove(h);
				}
				if (w != null)
				{
					if (w.Image != null)
						w.Image.Dispose();
					s_raw.Remove(h);
				}
			}
			return was;
		}

		internal static void SetRawBounds(IntPtr h, Rectangle r)
		{
			IntPtr display;
			object hwnd = Hwnd(h, out display);
			if (hwnd != null)
				Adopt(hwnd, display);
			Type xplatui = s_swf.GetType("System.Windows.Forms.XplatUI");
			MethodInfo mi = xplatui == null ? null : xplatui.GetMethod("SetWindowPos", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public,
				null, new[] { typeof(IntPtr), typeof(int), typeof(int), typeof(int), typeof(int) }, null);
			if (mi != null)
				mi.Invoke(null, new object[] { h, r.X, r.Y, r.Width, r.Height });
			Raw(h).Bounds = r;
		}

		internal static bool UpdateLayered(IntPtr hwnd, Rectangle bounds, IntPtr hdcSrc, Point src)
		{
			DC dc;
			if (!s_dcs.TryGetValue(hdcSrc, out dc) || dc.Selected == IntPtr.Zero)
				return false;
			Bitmap image;
			using (Image full = Image.FromHbitmap(dc.Selected))
				image = ((Bitmap)full).Clone(new Rectangle(src, bounds.Size), System.Drawing.Imaging.PixelFormat.Format32bppArgb);

			Control c = ControlFromHandle(hwnd);
			if (c != null)
			{
				Image old = c.BackgroundImage;
				c.Bounds = bounds;
				c.BackgroundImage = image;
				if (old != null)
					old.Dispose();
				c.Invalidate();
				return true;
			}
			RawWindow w = Raw(hwnd);
			if (w.Image != null)
				w.Image.Dispose();
			w.Image = image;
			if (w.Bounds != bounds)
				SetRawBounds(hwnd, bounds);
			ShapeToImage(hwnd, image);
			if (!s_filterAdded)
			{
				Application.AddMessageFilter(new RepaintFilter());
				s_filterAdded = true;
			}
			Paint(hwnd);
			return true;
		}

		private static void Paint(IntPtr h)
		{
			RawWindow w;
			if (!s_raw.TryGetValue(h, out w) || !w.Visible || w.Image == null)
				return;
			try
			{
				using (Graphics g = Graphics.FromHwnd(h))
					g.DrawImage(w.Image, 0, 0, w.Image.Width, w.Image.Height);
			}
			catch (Exception)
			{
				// the window went away meanwhile
			}
		}

		/// <summary>Repaints a layered window's last bitmap when X asks the window to repaint.</summary>
		private sealed class RepaintFilter : IMessageFilter
		{
			public bool PreFilterMessage(ref Message m)
			{
				if (m.Msg == 0x000F && s_raw.ContainsKey(m.HWnd)) // WM_PAINT
					Paint(m.HWnd);
				return false;
			}
		}
		#endregion

		#region window shapes
		private static readonly HashSet<Control> s_shaped = new HashSet<Control>();

		[StructLayout(LayoutKind.Sequential)]
		private struct XRectangle
		{
			internal short X, Y;
			internal ushort Width, Height;
		}

		[DllImport("libXext.so.6")]
		private static extern void XShapeCombineRectangles(IntPtr display, IntPtr window, int kind, int x, int y, XRectangle[] rects, int count, int op, int ordering);

		/// <summary>
		/// Windows gives a window the shape of its Region and makes a form's TransparencyKey colour see-through; Mono's X11
		/// driver only clips the painting to the Region and ignores the key, so the window stays a solid rectangle. A control
		/// shown through ShowWindow takes the shape of its Region (of what it paints off the key, if it has no Region) from
		/// then on.
		/// </summary>
		internal static void FollowRegion(Control c)
		{
			if (s_shaped.Add(c))
			{
				c.RegionChanged += (s, e) => ShapeToRegion((Control)s);
				c.Resize += (s, e) => ShapeToRegion((Control)s);
				c.Disposed += (s, e) => s_shaped.Remove((Control)s);
			}
			ShapeToRegion(c);
		}

		private static void ShapeToRegion(Control c)
		{
			IntPtr display = IntPtr.Zero;
			object hwnd = c.IsHandleCreated ? Hwnd(c.Handle, out display) : null;
			if (hwnd == null)
				return;
			IntPtr whole = GetHwndWindow(hwnd, "WholeWindow");
			Region region = c.Region;
			try
			{
				bool infinite;
				using (Graphics g = c.CreateGraphics())
					infinite = region == null || region.IsInfinite(g);
				Form form = c as Form;
				if (infinite && form != null && !form.TransparencyKey.IsEmpty && c.Width > 0 && c.Height > 0)
				{
					using (Bitmap image = new Bitmap(c.Width, c.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
					{
						c.DrawToBitmap(image, new Rectangle(Point.Empty, c.Size));
						image.MakeTransparent(form.TransparencyKey);
						ShapeToImage(c.Handle, image);
					}
				}
				else if (infinite)
				{
					XShapeCombineMask(display, whole, 0, 0, 0, IntPtr.Zero, 0); // no shape: the whole rectangle
				}
				else
				{
					RectangleF[] scans;
					using (Region inside = region.Clone())
					{
						inside.Intersect(new Rectangle(Point.Empty, c.Size)); // nothing outside the window counts
						scans = inside.GetRegionScans(new System.Drawing.Drawing2D.Matrix());
					}
					XRectangle[] rects = new XRectangle[scans.Length];
					for (int i = 0; i < scans.Length; i++)
					{
						Rectangle r = Rectangle.Round(scans[i]);
						rects[i] = new XRectangle { X = (short)r.X, Y = (short)r.Y, Width = (ushort)r.Width, Height = (ushort)r.Height };
					}
					XShapeCombineRectangles(display, whole, 0, 0, 0, rects, rects.Length, 0, 0); // ShapeBounding, ShapeSet, Unsorted
				}
				XFlush(display);
			}
			catch (DllNotFoundException)
			{
				// without the shape extension the window stays rectangular
			}
		}
		#endregion
	}
}
