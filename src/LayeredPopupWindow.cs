/*
 * Base class for a borderless popup drawn as a per-pixel-alpha layered window. The constructor
 * creates the window and shows it without activating it. Redraw has the subclass paint into a
 * 32-bit ARGB bitmap and pushes that bitmap to the screen. WndProc turns raw mouse messages into
 * the abstract mouse callbacks. When TopMost is set, a mouse press outside the popup, or the owner
 * deactivating, losing focus, resizing or moving, dismisses it. Otherwise the popup only follows
 * owner moves. Dismiss raises a cancellable Closing, unhooks everything, destroys the handle and
 * then raises Dismissed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using C1.Util.Win;

internal abstract class LayeredPopupWindow : NativeWindow
{
	private Form _form;
	/// <summary>
	/// Backs TopMost. It switches on both the topmost extended style and click-outside dismissal.
	/// </summary>
	private bool _clickHook;
	private Rectangle _rectangle;
	/// <summary>
	/// The owner's last known location, used as the baseline for measuring how far the owner moved.
	/// </summary>
	private Point _location = new Point(0, 0);

	public EventHandler Dismissed;
	public CancelEventHandler Closing;
	private static MessageFilter _messageFilter = new MessageFilter();

	/// <summary>
	/// True while a leave-tracking request is pending, so TrackMouseEvent is called once per entry
	/// rather than on every move.
	/// </summary>
	private bool _hovered;

	//Form property
	public Form OwnerForm
	{
		get
		{
			return _form;
		}
		private set
		{
			_form = value;
		}
	}
	public bool TopMost
	{
		get
		{
			return _clickHook;
		}
		set
		{
			_clickHook = value;
		}
	}
	protected Rectangle Bounds
	{
		get
		{
			return _rectangle;
		}
		set
		{
			_rectangle = value;
		}
	}
	private Point OwnerLocation
	{
		get
		{
			return _location;
		}
		set
		{
			_location = value;
		}
	}

	protected abstract void OnMoved(int x, int y);
	protected abstract void OnPaint(System.Drawing.Graphics g, object sender = null);
	protected abstract void OnMouseDown(System.Windows.Forms.MouseEventArgs e);
	protected abstract void OnMouseUp(System.Windows.Forms.MouseEventArgs e);
	protected abstract void OnMouseMove(System.Windows.Forms.MouseEventArgs e);

	protected abstract void OnMouseLeave(EventArgs e);

	public LayeredPopupWindow(Form ownerForm, Rectangle formRect, bool clickHook)
	{
		this.TopMost = clickHook;
		this.OwnerForm = ownerForm;

		// Subscribed before the handle exists. Dismiss removes this subscription.
		MessageFilter.MessageFiltered += OnPreFilterMessage;

		this.Bounds = formRect;
		CreateParams cp = new CreateParams();
		cp.Caption = string.Empty; // Mono's X11 driver cannot create a window with a null caption
		if (this.OwnerForm != null)
		{
			// With WS_POPUP, this handle becomes the popup's owner. The owner's location is
			// recorded as the move-tracking baseline.
			cp.Parent = this.OwnerForm.Handle;
			OwnerLocation = this.OwnerForm.Location;
		}

		// RegisterEvents does nothing when there is no owner form.
		RegisterEvents();

		cp.X = Bounds.X;
		cp.Y = Bounds.Y;
		cp.Width = Bounds.Width;
		cp.Height = Bounds.Height;
		cp.Style = unchecked((int)0x80000000); // WS_POPUP
		// WS_EX_LAYERED is required for the UpdateLayeredWindow call in Redraw. WS_EX_NOACTIVATE
		// keeps activation on the owner, and WS_EX_TOOLWINDOW keeps the popup off the taskbar.
		cp.ExStyle = (int)Win32.tagWindowStylesEx.WS_EX_LAYERED |
					(int)Win32.tagWindowStylesEx.WS_EX_NOACTIVATE |
					(this.TopMost ? 0x00000008 : 0) | // WS_EX_TOPMOST
					(int)Win32.tagWindowStylesEx.WS_EX_TOOLWINDOW;
		CreateHandle(cp);
		// The window is shown without activation, but its content appears only after Redraw.
		Win32.ShowWindow(this.Handle, Win32.SW_SHOWNOACTIVATE);
	}

	public void Dismiss()
	{
		System.ComponentModel.CancelEventArgs ce = new System.ComponentModel.CancelEventArgs(false);
		
		if (Closing != null)
		{
			Closing(this, ce);
		}

		// A handler that sets Cancel leaves the popup open with every hook still attached.
		if (ce.Cancel) return;

		MessageFilter.MessageFiltered -= OnPreFilterMessage;

		// This must run before OwnerForm is cleared, because unsubscribing needs the form.
		UnRegisterEvents();

		this.OwnerForm = null;
		Win32.ShowWindow(this.Handle, Win32.SW_HIDE);
		DestroyHandle();

		if (Dismissed != null)
		{
			Dismissed(this, EventArgs.Empty);
		}
	}

	private void OnPreFilterMessage(object sender, MessageFilter.MessageEventArgs e)
	{
		// The filter only observes messages. It never stops a message from reaching its target.
		e.Handled = false;

		if (!this.TopMost)
		{
			//when the hook(msg) is not enabled, do not process messages
			return;
		}
		Win32.POINT pp;
		switch (e.WindowMessage.Msg)
		{
			case 0x00A1: // WM_NCLBUTTONDOWN
			case 0x00A4: // WM_NCRBUTTONDOWN
			case 0x00A7: // WM_NCMBUTTONDOWN
			case 0x0201: // WM_LBUTTONDOWN
			case 0x0204: // WM_RBUTTONDOWN
			case 0x0207: // WM_MBUTTONDOWN
				{
					// Uses the cursor's screen position, so client-area and non-client-area
					// presses are tested the same way.
					pp.x = Cursor.Position.X;
					pp.y = Cursor.Position.Y;
					IntPtr wnd = Win32.WindowFromPoint(pp);
					// A press on this popup keeps it open. A press on any other window seen by the
					// application's message loop, including the owner, dismisses it.
					if (Handle != wnd)
					{
						this.Dismiss();
					}
					break;
				}
		}
	}

	private void RegisterEvents()
	{
		//Hook the form closed event
		if (this.OwnerForm == null)
		{
			return;
		}
		OwnerForm.Closed += OnFormClosed;
		OwnerForm.SizeChanged += OnOwnerSizeChanged;
		OwnerForm.LocationChanged += OnOwnerLocationChanged;
		OwnerForm.Deactivate += OnOwnerFormDeactivated;
		OwnerForm.LostFocus += OnOwnerFormLostFocus;

		// When the owner is hosted inside another form, that form's deactivation is watched as
		// well.
		if (OwnerForm.ParentForm != null)
			OwnerForm.ParentForm.Deactivate += OnOwnerFormDeactivated;
	}

	private void UnRegisterEvents()
	{
		if (this.OwnerForm == null) return;
		OwnerForm.Closed -= OnFormClosed;
		OwnerForm.SizeChanged -= OnOwnerSizeChanged;
		OwnerForm.LocationChanged -= OnOwnerLocationChanged;
		OwnerForm.Deactivate -= OnOwnerFormDeactivated;
		OwnerForm.LostFocus -= OnOwnerFormLostFocus;

		if (OwnerForm.ParentForm != null)
			OwnerForm.ParentForm.Deactivate -= OnOwnerFormDeactivated;
	}

	private void OnOwnerFormLostFocus(object sender, EventArgs e)
	{
		HandleOwnerFormChange(PopupTrigger.LostFocus);
	}

	private void OnOwnerFormDeactivated(object sender, EventArgs e)
	{
		HandleOwnerFormChange(PopupTrigger.Deactivated);
	}
	private void OnOwnerLocationChanged(object sender, EventArgs e)
	{
		HandleOwnerFormChange(PopupTrigger.LocationChanged);
	}
	private void OnOwnerSizeChanged(object sender, EventArgs e)
	{
		HandleOwnerFormChange(PopupTrigger.SizeChanged);
	}
	private void OnFormClosed(object sender, EventArgs e)
	{
		HandleOwnerFormChange(PopupTrigger.OwnerClosed);
	}

	/// <summary>
	/// Handles the change of the owner form.
	/// </summary>
	/// <param name="fc"></param>
	private void HandleOwnerFormChange(PopupTrigger fc)
	{
		// OwnerClosed always dismisses. The other triggers dismiss only when TopMost is set. A
		// popup that is not topmost ignores focus, activation and size changes, and follows owner
		// moves instead.
		switch (fc)
		{
			case PopupTrigger.OwnerClosed:
				{
					Dismiss();
					break;
				}
			case PopupTrigger.Deactivated:
			case PopupTrigger.LostFocus:
			case PopupTrigger.SizeChanged:
				{
					if (TopMost)
					{
						Dismiss();
					}
					break;
				}
			case PopupTrigger.LocationChanged:
				{
					if (TopMost)
					{
						Dismiss();
					}
					else
					{
						UpdateOwnerFormLocation();
					}
					break;
				}
		}
	}

	private void UpdateOwnerFormLocation()
	{
		if (OwnerForm == null)
		{
			return;
		}
		// Example: with the owner recorded at (100,50) and now at (130,40), this calls
		// Move(30,-10) and updates the baseline to (130,40).
		int x = this.OwnerForm.Location.X - OwnerLocation.X;
		int y = this.OwnerForm.Location.Y - OwnerLocation.Y;
		OwnerLocation = this.OwnerForm.Location;
		Move(x, y);
	}

	public void Move(int x, int y)
	{
		Rectangle r = Bounds;
		// Bounds is in screen coordinates. The window is repositioned by Redraw through
		// UpdateLayeredWindow, not by moving the handle directly.
		r.Offset(x, y);
		Bounds = r;

		Redraw();

		// Subclasses receive the offset, not the new position.
		OnMoved(x, y);
	}

	/// <summary>
	/// Update the popup window, and repaint it
	/// </summary>
	public void Redraw(object sender = null)
	{
		// A fresh bitmap is created for every redraw. A zero width or height makes the Bitmap
		// constructor throw.
		Bitmap b = new Bitmap(Bounds.Width, Bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
		Graphics g = System.Drawing.Graphics.FromImage(b);
		g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
		OnPaint(g, sender);

		IntPtr screenDC = Win32.GetDC(IntPtr.Zero);
		IntPtr memDC = Win32.CreateCompatibleDC(screenDC);
		// Passing a fully transparent background keeps the bitmap's per-pixel alpha in the GDI
		// bitmap.
		IntPtr hBitmap = b.GetHbitmap(Color.FromArgb(0));
		// The previous object is kept so it can be selected back before the bitmap is deleted.
		IntPtr oldBitmap = Win32.SelectObject(memDC, hBitmap);

		Win32.SIZE size;
		size.cx = Bounds.Width;
		size.cy = Bounds.Height;
		Win32.POINT pointDst;
		pointDst.x = Bounds.Left;
		pointDst.y = Bounds.Top;
		Win32.POINT pointSrc;
		pointSrc.x = 00;
		pointSrc.y = 00;
		Win32.BLENDFUNCTION blend = default(Win32.BLENDFUNCTION);
		blend.BlendOp = Win32.AC_SRC_OVER;
		blend.BlendFlags = 0x00;
		// With a constant alpha of 255, transparency comes only from the per-pixel alpha.
		blend.SourceConstantAlpha = 255;
		blend.AlphaFormat = Win32.AC_SRC_ALPHA;
		// Sets the window's position, size and pixels in a single call.
		Win32.UpdateLayeredWindow(this.Handle, 
			screenDC, 
			ref pointDst, 
			ref size, 
			memDC, 
			ref pointSrc, 
			0,
			ref blend, Win32.ULW_ALPHA);
		// The bitmap is deselected before DeleteObject, because GDI cannot delete a bitmap while
		// it is selected into a DC.
		Win32.SelectObject(memDC, oldBitmap);
		Win32.ReleaseDC(IntPtr.Zero, screenDC);

		Win32.DeleteObject(hBitmap);
		Win32.DeleteDC(memDC);
		b.Dispose();
		g.Dispose();
	}

	/// <summary>
	/// Receive the WM_...
	/// </summary>
	/// <param name="m"></param>
	protected override void WndProc(ref Message m)
	{
		switch (m.Msg)
		{
			// Clicking the popup therefore never takes activation away from the owner.
			case unchecked((int)Win32.WM_MOUSEACTIVATE):
				{
					//MA_NOACTIVATE
					m.Result = (System.IntPtr)Win32.MA_NOACTIVATE;
					return;
				}
			case unchecked((int)Win32.WM_MOUSEMOVE):
				{
					if (!_hovered)
					{
						Win32.TRACKMOUSEEVENT tme = new Win32.TRACKMOUSEEVENT();
						tme.cbSize = Marshal.SizeOf(typeof(Win32.TRACKMOUSEEVENT));
						tme.dwFlags = (uint)Win32.TrackerEventFlags.TME_LEAVE;
						tme.hwndTrack = this.Handle;
						tme.dwHoverTime = 300;
						Win32.TrackMouseEvent(ref tme);
						_hovered = true;
					}
					// The coordinates are the cursor's screen position, not client coordinates, so
					// subclasses compare them against Bounds.
					OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, Cursor.Position.X, Cursor.Position.Y, 0));
					break;
				}
			case unchecked((int)Win32.WM_MOUSELEAVE):
				{
					// Reset so that the next move re-arms leave tracking.
					_hovered = false;
					OnMouseLeave(System.EventArgs.Empty);
					break;
				}
			case unchecked((int)Win32.WM_LBUTTONUP):
				{
					OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, Cursor.Position.X, Cursor.Position.Y, 0));
					m.Result = (System.IntPtr)IntPtr.Zero;
					break;
				}
			// Only the left button is forwarded. Other button messages go to the default handling.
			case unchecked((int)Win32.WM_LBUTTONDOWN):
				{
					OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, Cursor.Position.X, Cursor.Position.Y, 0));
					break;
				}
			// Swallowed: the layered content comes from UpdateLayeredWindow, so there is no
			// background to erase.
			case unchecked((int)Win32.WM_ERASEBKGND):
				{
					break;
				}
			default:
				{
					base.WndProc(ref m);
					break;
				}
		}
	}
	/// <summary>
	/// A single process-wide filter. Its static constructor registers _instance with Application,
	/// and each popup subscribes to the static MessageFiltered event.
	/// </summary>
	private class MessageFilter : IMessageFilter
	{
		static MessageFilter _instance = new MessageFilter();
		public static EventHandler<MessageEventArgs> MessageFiltered;

		public bool PreFilterMessage(ref Message m)
		{
			try
			{
				if (MessageFiltered != null)
				{
					MessageEventArgs e = new MessageEventArgs();
					e.WindowMessage = m;
					e.Handled = false;
					MessageFiltered(this, e);
					// Returns whatever the last handler left in Handled. The popup handler always
					// leaves it false.
					return e.Handled;
				}
				return false;
			}
			catch (Exception e)
			{
				// A handler exception goes to the application's thread-exception handling instead
				// of escaping the message pump, and the message still passes through.
				Application.OnThreadException(e);
				return false;
			}
		}

		static MessageFilter()
		{
			Application.AddMessageFilter(_instance);
		}

		public class MessageEventArgs : EventArgs
		{
			private Message _message;
			private bool _handled;
			public Message WindowMessage
			{
				get
				{
					return _message;
				}
				set
				{
					_message = value;
				}
			}
			public bool Handled
			{
				get
				{
					return _handled;
				}
				set
				{
					_handled = value;
				}
			}
		}
	}

	/// <summary>
	/// The owner-form changes that HandleOwnerFormChange reacts to.
	/// </summary>
	enum PopupTrigger
	{
		OwnerClosed,
		Deactivated,
		LostFocus,
		SizeChanged,
		LocationChanged
	}
}
