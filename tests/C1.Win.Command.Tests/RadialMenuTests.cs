using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace C1.Win.Command.Tests
{
	/// <summary>
	/// The radial menu: a wheel shown at a point of a form, driven by the window messages a real pointer makes.
	/// </summary>
	public class RadialMenuTests : FormTest
	{
		private const int WM_MOUSEMOVE = 0x200, WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202, WM_RBUTTONDOWN = 0x204, WM_RBUTTONUP = 0x205;
		private readonly C1RadialMenu _menu;
		private Point _centre; // the wheel's centre on the screen

		public RadialMenuTests()
		{
			_menu = new C1RadialMenu(); // after the base class has passed the licence gate
			Form.Location = new Point(60, 40); // not at the screen's origin: the wheel is asked for in the form's coordinates
		}

		public override void Dispose()
		{
			_menu.Dispose();
			base.Dispose();
		}

		private void ShowAt(Point p)
		{
			Show();
			_menu.ShowMenu(Form, p);
			Gate.Pump();
			_centre = Form.PointToScreen(p);
		}

		private NativeWindow Popup
		{
			// Reads the private _window field. It is null whenever the wheel is not shown.
			get { return (NativeWindow)typeof(C1RadialMenu).GetField("_window", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_menu); }
		}

		// Screen point in the middle of a sector of an eight-sector wheel (sector 0 at the top, clockwise).
		private Point Sector(int sector, int radius = 70)
		{
			// Sector 0 sits at -90 degrees, straight up, because screen y grows downward. Each
			// sector is 45 degrees, so sector 2 lies at 0 degrees, at (centre.X + 70, centre.Y).
			double a = (-90 + sector * 45) * Math.PI / 180;
			return new Point(_centre.X + (int)Math.Round(Math.Cos(a) * radius), _centre.Y + (int)Math.Round(Math.Sin(a) * radius));
		}

		// Hands the popup the messages a real pointer makes: it moves there, then presses and releases the left button.
		private void Click(Point screen)
		{
			NativeWindow w = Popup;
			Cursor.Position = screen;
			Send(w, WM_MOUSEMOVE);
			Send(w, WM_LBUTTONDOWN);
			Send(w, WM_LBUTTONUP);
		}

		private static void Send(NativeWindow w, int msg)
		{
			// WndProc is called directly, so the popup handles the message before Send returns.
			// The message carries no coordinates, which is why Click sets Cursor.Position before
			// sending.
			Message m = Message.Create(w.Handle, msg, IntPtr.Zero, IntPtr.Zero);
			object[] args = { m };
			typeof(NativeWindow).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(w, args);
			Gate.Pump(2);
		}

		[Fact]
		public void ShownMenuPaintsItemsInSectorsAndClickRunsTheItemAndItsCommand()
		{
			var item = new RadialMenuItem { Text = "Red", BackColor = Color.Red };
			var command = new C1Command();
			var commandItem = new RadialMenuCommandItem { Command = command, Sector = 2 };
			_menu.Items.Add(item);
			_menu.Items.Add(commandItem);
			int clicks = 0, commandClicks = 0;
			item.Click += (s, e) => clicks++;
			command.Click += (s, e) => commandClicks++;

			ShowAt(new Point(300, 250));
			Assert.NotNull(Popup);
			// A point 50 from the centre still falls on the item's fill in sector 0.
			Assert.Equal(Color.Red.ToArgb(), Pixel(Sector(0, 50)).ToArgb());

			Click(Sector(0));
			Assert.Equal(1, clicks);
			Assert.Null(Popup);

			_menu.ShowMenu(Form, new Point(300, 250));
			Gate.Pump();
			Click(Sector(2));
			Assert.Equal(1, commandClicks);
			// The command item runs its command and leaves the plain item's handler untouched.
			Assert.Equal(1, clicks);
		}

		[Fact]
		public void SubItemsOpenAndTheCentreGoesBackUpAndAClickOutsideDismisses()
		{
			var parent = new RadialMenuItem { Text = "More" };
			var child = new RadialMenuItem { Text = "Child" };
			parent.Items.Add(child);
			_menu.Items.Add(parent);
			string events = "";
			bool cancel = true;
			_menu.ItemOpening += (s, e) => { events += "Opening "; e.Cancel = cancel; };
			_menu.ItemOpened += (s, e) => events += "Opened ";
			_menu.ItemClosing += (s, e) => events += "Closing ";
			_menu.ItemClosed += (s, e) => events += "Closed ";
			int childClicks = 0;
			child.Click += (s, e) => childClicks++;

			ShowAt(new Point(300, 250));
			Click(Sector(0)); // cancelled: the top level stays
			cancel = false;
			Click(Sector(0));
			// The cancelled attempt raises Opening without Opened, and the top level stays.
			Assert.Equal("Opening Opening Opened ", events);
			Click(Sector(0)); // now the child
			Assert.Equal(1, childClicks);

			_menu.ShowMenu(Form, new Point(300, 250));
			Gate.Pump();
			Click(Sector(0));
			events = "";
			// Clicking the centre while a sub level is open goes back one level. The wheel stays
			// shown.
			Click(_centre);
			Assert.Equal("Closing Closed ", events);
			Assert.NotNull(Popup);
			Click(Sector(0)); // back at the top: the parent opens again
			Assert.Equal("Closing Closed Opening Opened ", events);

			// a real click on the form just beside the wheel, in a corner of its square window: it goes through the message loop
			Rectangle square = (Rectangle)Popup.GetType().GetProperty("Bounds", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Popup, null);
			Input.PostClick(Form, Form.PointToClient(new Point(square.X + 3, square.Y + 3)));
			Assert.Null(Popup);
		}

		[Fact]
		public void GroupItemsCheckAndUncheckAndTheProgramChangesTheTooltip()
		{
			var a = new RadialMenuItem { Text = "A", GroupName = "g", ToolTip = "T" };
			var b = new RadialMenuItem { Text = "B", GroupName = "g" };
			_menu.Items.Add(a);
			_menu.Items.Add(b);
			string events = "";
			_menu.ItemCheck += (s, e) => events += "Check " + e.Item.Text + " ";
			_menu.ItemUncheck += (s, e) => events += "Uncheck " + e.Item.Text + " ";
			_menu.CustomTooltipDisplaying += (s, e) => e.ToolTip = e.Item == a ? "A much longer tooltip" : e.ToolTip;
			_menu.Style.Tooltip.BackColor = Color.Lime;

			ShowAt(new Point(300, 250));
			Cursor.Position = Sector(0);
			Send(Popup, WM_MOUSEMOVE);
			// A point 50 left of the centre and 116 below it, where the tooltip shows its lime
			// background.
			Point tip = new Point(_centre.X - 50, _centre.Y + 116);
			Assert.Equal(Color.Lime.ToArgb(), Pixel(tip).ToArgb());
			Cursor.Position = Sector(1); // an item without a tooltip: the old one goes away
			Send(Popup, WM_MOUSEMOVE);
			Assert.Equal(Form.BackColor.ToArgb(), Pixel(tip).ToArgb());

			Click(Sector(0));
			Assert.True(a.Checked);
			_menu.ShowMenu(Form, new Point(300, 250));
			Gate.Pump();
			Click(Sector(1));
			Assert.True(b.Checked);
			Assert.False(a.Checked);
			// Checking B unchecks A because both share the group "g".
			Assert.Equal("Check A Uncheck A Check B ", events);
		}

		[Fact]
		public void WheelShownFromAMouseUpUnderThePointerLeavesTheLoopRunning()
		{
			_menu.Items.Add(new RadialMenuItem { Text = "Red", BackColor = Color.Red });
			Point at = new Point(300, 250);
			Form.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right) _menu.ShowMenu(Form, e.Location); };
			Show();
			Cursor.Position = Form.PointToScreen(at);
			Gate.Pump();

			// a right-click as the X server reports it: the control has the pointer grabbed from the press until after MouseUp
			IntPtr xy = (IntPtr)(at.X | at.Y << 16);
			Exception error = Gate.Error(() =>
			{
				Input.Post(Form, WM_RBUTTONDOWN, (IntPtr)2, xy);
				Input.Post(Form, WM_RBUTTONUP, IntPtr.Zero, xy);
				Gate.Pump();
			});
			Assert.Null(error);
			Assert.NotNull(Popup);
		}

		[Fact]
		public void MnemonicAmpersandOfATextIsNotDrawn()
		{
			var item = new RadialMenuItem { Text = "New", BackColor = Color.White };
			_menu.Items.Add(item);
			ShowAt(new Point(300, 250));
			// A 44 by 28 box about 80 above the centre, where the top sector's text is drawn.
			Rectangle plain = Ink(new Rectangle(_centre.X - 22, _centre.Y - 80, 44, 28));
			_menu.HideMenu();
			item.Text = "&New";
			ShowAt(new Point(300, 250));
			Rectangle mnemonic = Ink(new Rectangle(_centre.X - 22, _centre.Y - 80, 44, 28));
			Assert.False(plain.IsEmpty);
			// The ampersand is not drawn, so the text's left and right edges match within a pixel.
			Assert.True(Math.Abs(plain.Left - mnemonic.Left) <= 1 && Math.Abs(plain.Right - mnemonic.Right) <= 1, plain + " vs " + mnemonic);
		}

		// The box around the dark pixels (the text) of a part of the screen.
		private static Rectangle Ink(Rectangle screen)
		{
			Rectangle ink = Rectangle.Empty;
			using (var shot = new Bitmap(screen.Width, screen.Height))
			{
				using (Graphics g = Graphics.FromImage(shot))
					g.CopyFromScreen(screen.Location, Point.Empty, screen.Size);
				for (int y = 0; y < shot.Height; y++)
					for (int x = 0; x < shot.Width; x++)
					{
						Color c = shot.GetPixel(x, y);
						// A pixel counts as dark when R + G + B is below 300. White sums to 765
						// and black to 0.
						if (c.R + c.G + c.B < 300)
							ink = ink.IsEmpty ? new Rectangle(x, y, 1, 1) : Rectangle.Union(ink, new Rectangle(x, y, 1, 1));
					}
			}
			return ink;
		}

		private static Color Pixel(Point screen)
		{
			using (var shot = new Bitmap(1, 1))
			{
				using (Graphics g = Graphics.FromImage(shot))
					g.CopyFromScreen(screen, Point.Empty, new Size(1, 1));
				return shot.GetPixel(0, 0);
			}
		}
	}
}
