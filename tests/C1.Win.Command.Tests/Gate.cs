using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Command;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace C1.Win.Command.Tests
{
	/// <summary>
	/// The tests begin behind the licence check: the first licensed control of the process is refused,
	/// the check remembers that, and the controls made after it work.
	/// </summary>
	internal static class Gate
	{
		/// <summary>
		/// The exception from the first control made, or null if it threw none.
		/// </summary>
		internal static readonly Exception FirstRefusal;

		/// <summary>
		/// Runs once, before Gate is first used, so the first control of the process is made here
		/// and not in a test.
		/// </summary>
		static Gate()
		{
			try
			{
				// Disposed at once; only its construction matters.
				new C1ToolBar().Dispose();
			}
			catch (Exception e)
			{
				FirstRefusal = e;
			}
		}

		internal static void Pass()
		{
			// Reading the field forces the static constructor to run. KeepAlive keeps the read
			// from being dropped.
			GC.KeepAlive(FirstRefusal);
		}

		/// <summary>The exception that an action throws, or null.</summary>
		internal static Exception Error(Action a)
		{
			try { a(); } catch (Exception e) { return e; }
			return null;
		}

		/// <summary>
		/// Each DoEvents handles what is queued. Further passes handle messages posted while
		/// handling earlier ones.
		/// </summary>
		internal static void Pump(int times = 5)
		{
			for (int i = 0; i < times; i++)
				Application.DoEvents();
		}
	}

	/// <summary>
	/// Mouse and keyboard input as WinForms hands it to a control (Xvfb gives no real pointer to the tests).
	/// </summary>
	internal static class Input
	{
		/// <summary>Calls a protected On... method of the control, then runs the loop.</summary>
		internal static void Call(Control c, string method, object arg)
		{
			// Found on Control by the argument's exact type. Invoke dispatches virtually, so the
			// control's overrides run.
			typeof(Control).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
				null, new[] { arg.GetType() }, null).Invoke(c, new[] { arg });
		}

		internal static void Move(Control c, System.Drawing.Point p)
		{
			Call(c, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
			Gate.Pump(2);
		}

		internal static void Down(Control c, System.Drawing.Point p, MouseButtons b = MouseButtons.Left)
		{
			Call(c, "OnMouseDown", new MouseEventArgs(b, 1, p.X, p.Y, 0));
			Gate.Pump(2);
		}

		internal static void Up(Control c, System.Drawing.Point p, MouseButtons b = MouseButtons.Left)
		{
			Call(c, "OnMouseUp", new MouseEventArgs(b, 1, p.X, p.Y, 0));
			Gate.Pump(2);
		}

		/// <summary>Moves onto a point, presses and releases the button there.</summary>
		internal static void Click(Control c, System.Drawing.Point p, MouseButtons b = MouseButtons.Left)
		{
			Move(c, p);
			Down(c, p, b);
			Up(c, p, b);
		}

		/// <summary>Moves onto a point with the left button held (a drag), then runs the loop.</summary>
		internal static void Drag(Control c, System.Drawing.Point p)
		{
			// The left button in the args makes the move a drag.
			Call(c, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, p.X, p.Y, 0));
			Gate.Pump(2);
		}

		/// <summary>The second click of a double click on a point.</summary>
		internal static void DoubleClick(Control c, System.Drawing.Point p)
		{
			Call(c, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, p.X, p.Y, 0));
			Gate.Pump(2);
		}

		/// <summary>The middle of a rectangle.</summary>
		internal static System.Drawing.Point Center(System.Drawing.Rectangle r)
		{
			return new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2);
		}

		/// <summary>The middle of a link on its bar.</summary>
		internal static System.Drawing.Point Mid(C1CommandLink l)
		{
			return Center(l.Bounds);
		}

		/// <summary>Posts a message into the message queue as the X server would (Mono's XplatUI), then runs the loop.</summary>
		internal static void Post(Control c, int message, IntPtr wParam, IntPtr lParam)
		{
			Type x = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
			Type msg = typeof(Form).Assembly.GetType("System.Windows.Forms.Msg");
			x.GetMethod("PostMessage", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public,
				null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null)
				.Invoke(null, new object[] { c.Handle, Enum.ToObject(msg, message), wParam, lParam });
			Gate.Pump(3);
		}

		/// <summary>A left click as X delivers it: the pointer moves onto the point of the control, then the button's
		/// messages go through the message loop and its filters.</summary>
		internal static void PostClick(Control c, System.Drawing.Point p)
		{
			Cursor.Position = c.PointToScreen(p);
			// y goes in the high word and x in the low 16 bits: (30, 12) packs to 0x000C001E.
			IntPtr at = (IntPtr)((p.Y << 16) | (p.X & 0xFFFF));
			Post(c, 0x201, (IntPtr)1, at); // WM_LBUTTONDOWN, MK_LBUTTON
			Post(c, 0x202, IntPtr.Zero, at); // WM_LBUTTONUP
		}

		[System.Runtime.InteropServices.DllImport("libXtst.so.6")]
		private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
		[System.Runtime.InteropServices.DllImport("libXtst.so.6")]
		private static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, ulong delay);
		[System.Runtime.InteropServices.DllImport("libX11")]
		private static extern int XFlush(IntPtr display);

		/// <summary>
		/// The real X pointer (the XTest extension, as xdotool drives it): moves to a screen point and, if asked, presses
		/// or releases the left button there, then runs the loop, so that Mono's X11 driver makes the messages it makes
		/// for a user's mouse.
		/// </summary>
		internal static void Pointer(System.Drawing.Point screen, bool? press = null)
		{
			// Mono's X11 driver keeps its display in a private static field.
			IntPtr d = (IntPtr)typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11")
				.GetField("DisplayHandle", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
			XTestFakeMotionEvent(d, -1, screen.X, screen.Y, 0);
			if (press.HasValue)
				XTestFakeButtonEvent(d, 1, press.Value, 0);
			XFlush(d);
			// Ten 10 ms sleeps give the server time to deliver the events before DoEvents reads
			// them.
			for (int i = 0; i < 10; i++)
			{
				System.Threading.Thread.Sleep(10);
				Application.DoEvents();
			}
		}

		/// <summary>Hands a key to the control as a WM_KEYDOWN through its PreProcessMessage, then its key events.</summary>
		internal static void Key(Control c, Keys key)
		{
			// Only the key code goes into wParam; the modifier bits are masked off.
			Message m = Message.Create(c.Handle, 0x100, (IntPtr)(int)(key & Keys.KeyCode), IntPtr.Zero);
			// OnKeyDown runs only if PreProcessMessage did not handle the key.
			if (!c.PreProcessMessage(ref m))
				Call(c, "OnKeyDown", new KeyEventArgs(key));
			Gate.Pump(2);
		}
	}

	/// <summary>
	/// Base of the tests that show a form.
	/// </summary>
	public abstract class FormTest : IDisposable
	{
		protected readonly Form Form;

		protected FormTest()
		{
			// Makes sure the first refusal has happened before the test makes any control.
			Gate.Pass();
			// Placed at the screen's origin, away from the corner where the pointer is parked.
			Form = new Form { Width = 800, Height = 600, StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(0, 0) };
		}

		protected void Show()
		{
			Form.Show();
			Gate.Pump();
		}

		public virtual void Dispose()
		{
			BarAddIn.PopDownAll(false); // a menu a test leaves open does not reach the next
			Form.Dispose();
			// Lets the messages from the disposal run before the next test.
			Gate.Pump(2);
		}
	}

	public class LicenceTests
	{
		[Fact]
		public void FirstLicensedControlIsRefusedAndTheRefusalIsRemembered()
		{
			// The static constructor caught a LicenseException, and a control made after it throws
			// nothing.
			Assert.IsType<LicenseException>(Gate.FirstRefusal);
			Assert.Null(Gate.Error(() => new C1ToolBar().Dispose()));
		}
	}
}
