/*
 * Checks how the toolbar, the main menu with its drop-down and the docking tab paint their states,
 * by drawing each control to a bitmap and comparing pixel colours rather than whole images. The
 * constructor builds three commands that cover the cases: New with a picture, Bold checked, and
 * Exit disabled. It also builds a File menu over them. Links() gives each bar its own fresh links
 * to the same commands. The pointer is parked off the form first, and MoveTo is used when a hot
 * state is wanted, so no link turns hot by accident.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command;
using Xunit;

namespace C1.Win.Command.Tests
{
	/// <summary>
	/// Xunit builds a new instance for every test, so each test gets its own holder, commands and
	/// form.
	/// </summary>
	public class StyleTests : FormTest
	{
		private C1CommandHolder _holder;
		/// <summary>
		/// New carries the picture, Bold is checked and Exit is disabled; the tests rely on these
		/// three states.
		/// </summary>
		private C1Command _new, _bold, _exit;
		private C1CommandMenu _file;

		public StyleTests()
		{
			Cursor.Position = new Point(1000, 900);	// the pointer away from the form
			_holder = C1CommandHolder.CreateCommandHolder(Form);
			_new = Cmd("New");
			// A 16×16 picture whose lime square the tests look for inside the link's image
			// rectangle.
			_new.Image = Picture();
			_bold = Cmd("Bold");
			_bold.Checked = true;
			_exit = Cmd("Exit");
			_exit.Enabled = false;
			_file = new C1CommandMenu { Text = "File" };
			_holder.Commands.Add(_file);
			// The File menu gets its own set of links; the toolbar tests add another set from
			// Links().
			_file.CommandLinks.AddRange(Links());
		}

		private C1Command Cmd(string text)
		{
			C1Command c = _holder.CreateCommand();
			c.Text = text;
			return c;
		}

		/// <summary>
		/// Each call builds new link objects. The third link, to the disabled Exit, has Delimiter
		/// set, so a separator is drawn before it.
		/// </summary>
		private C1CommandLink[] Links()
		{
			return new[] { new C1CommandLink(_new), new C1CommandLink(_bold), new C1CommandLink(_exit) { Delimiter = true } };
		}

		// a green square on a white ground (the bottom left pixel is the transparent colour)
		private static Bitmap Picture()
		{
			// White ground with a 10×10 lime square at (3,3). A white pixel found inside the image
			// rectangle would mean the transparent colour was painted.
			Bitmap b = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(b))
			{
				g.Clear(Color.White);
				g.FillRectangle(Brushes.Lime, 3, 3, 10, 10);
			}
			return b;
		}

		/// <summary>
		/// DrawToBitmap renders the control itself, so windows lying over it on screen do not
		/// change the result. The caller disposes the bitmap.
		/// </summary>
		private static Bitmap Paint(Control c)
		{
			Bitmap bmp = new Bitmap(c.Width, c.Height);
			c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
			return bmp;
		}


		// the colour of a pixel, the darkest pixel of a rectangle
		private static Color At(Bitmap b, int x, int y) { return b.GetPixel(x, y); }

		/// <summary>
		/// Returns the smallest R+G+B sum in the rectangle, 0 for black up to 765 for white; an
		/// empty rectangle gives 765. A bound of 3 * 60 = 180 means some pixel averages under 60
		/// per channel.
		/// </summary>
		private static int Darkest(Bitmap b, Rectangle r)
		{
			int min = 255 * 3;
			for (int x = r.Left; x < r.Right; x++)
				for (int y = r.Top; y < r.Bottom; y++)
				{
					Color c = b.GetPixel(x, y);
					min = Math.Min(min, c.R + c.G + c.B);
				}
			return min;
		}

		/// <summary>
		/// Compares by ToArgb, so a named colour and an equal unnamed one match.
		/// </summary>
		private static bool Has(Bitmap b, Rectangle r, Color color)
		{
			for (int x = r.Left; x < r.Right; x++)
				for (int y = r.Top; y < r.Bottom; y++)
					if (b.GetPixel(x, y).ToArgb() == color.ToArgb())
						return true;
			return false;
		}

		// the bars take a mouse move only when the pointer really moved: move the pointer there, arriving from the side
		private static void MoveTo(Control c, Point p)
		{
			// Two steps: first one pixel to the left, then the target. This way the bar sees a
			// move that really changed the position.
			foreach (Point q in new[] { new Point(p.X - 1, p.Y), p })
			{
				Cursor.Position = c.PointToScreen(q);
				Input.Move(c, q);
			}
		}

		/// <summary>
		/// The first visible MenuPopup among the application's open forms, or null when no
		/// drop-down is open.
		/// </summary>
		private static MenuPopup OpenPopup()
		{
			foreach (Form f in Application.OpenForms)
				if (f is MenuPopup && f.Visible)
					return (MenuPopup)f;
			return null;
		}

		[Fact]
		public void ToolBarPaintsHotPressedCheckedDisabledLinksImagesAndSeparators()
		{
			C1ToolBar bar = new C1ToolBar { CommandHolder = _holder, ButtonLookHorz = ButtonLookFlags.TextAndImage };
			bar.CommandLinks.AddRange(Links());
			Form.Controls.Add(bar);
			Show();
			C1CommandLink newLink = bar.CommandLinks[0], boldLink = bar.CommandLinks[1], exitLink = bar.CommandLinks[2];
			// A point just inside the New link's top left corner, where the link's background
			// shows rather than its text or image.
			Point p = new Point(newLink.Bounds.X + 3, newLink.Bounds.Y + 4);
			Color normal, hot, pressed;
			using (Bitmap b = Paint(bar))
			{
				normal = At(b, p.X, p.Y);
				Assert.True(Has(b, newLink.ImageRect, Color.Lime));
				Assert.False(Has(b, newLink.ImageRect, Color.White));	// the corner colour is transparent
				// the checked link: a frame around a lighter fill than the bar
				int y = Input.Mid(boldLink).Y, x = boldLink.Bounds.X;
				// Walks right from the Bold link's left edge, along its middle row, until the
				// colour differs from the bar's. That pixel is the frame, and three pixels further
				// in lies the fill.
				while (At(b, x, y) == normal)
					x++;
				Assert.NotEqual(At(b, x, y), At(b, x + 3, y));
				Assert.NotEqual(normal, At(b, x + 3, y));
				// the separator before the delimited link is a line across the bar
				Assert.True(Darkest(b, new Rectangle(exitLink.Bounds.X, y, 4, 1)) < normal.R + normal.G + normal.B - 3 * 30);
				// disabled text is grey, enabled text black
				Assert.True(Darkest(b, exitLink.TextRect) > 3 * 100);
				Assert.True(Darkest(b, boldLink.TextRect) < 3 * 60);
			}
			// the X server may take the hot state away with a pointer event of its own: move again then
			hot = normal;
			// At most three tries, stopping as soon as the sampled pixel shows a colour other than
			// the normal one.
			for (int i = 0; i < 3 && hot == normal; i++)
			{
				MoveTo(bar, Input.Mid(newLink));
				using (Bitmap b = Paint(bar))
					hot = At(b, p.X, p.Y);
			}
			// hot colours set by the application show on the hot link at the next paint
			bar.BackHiColor = Color.Red;
			bar.ForeHiColor = Color.Yellow;
			using (Bitmap b = Paint(bar))
			{
				Assert.Equal(Color.Red.ToArgb(), At(b, newLink.Bounds.X + 2, newLink.Bounds.Y + 3).ToArgb());	// the frame too
				Assert.True(Has(b, newLink.TextRect, Color.Yellow));
			}
			// The pressed colour is sampled between the press and the release, then the button is
			// let go so no press is left over.
			Input.Down(bar, Input.Mid(newLink));
			using (Bitmap b = Paint(bar))
				pressed = At(b, p.X, p.Y);
			Input.Up(bar, Input.Mid(newLink));
			Assert.NotEqual(normal, hot);
			Assert.NotEqual(hot, pressed);
			Assert.NotEqual(normal, pressed);
		}

		[Fact]
		public void ToolBarInDropDownMenuStylePaintsItsLinks()
		{
			// The same links in drop-down menu style must still show the picture and the dark
			// enabled text.
			C1ToolBar bar = new C1ToolBar { CommandHolder = _holder, ToolBarStyle = ToolBarStyleEnum.DropDownMenu };
			bar.CommandLinks.AddRange(Links());
			Form.Controls.Add(bar);
			Show();
			using (Bitmap b = Paint(bar))
			{
				Assert.True(Has(b, bar.CommandLinks[0].ImageRect, Color.Lime));
				Assert.True(Darkest(b, bar.CommandLinks[1].TextRect) < 3 * 60);
			}
		}

		[Fact]
		public void MainMenuAndDropDownPaintHotCheckedDisabledLinksImagesAndSeparators()
		{
			C1MainMenu menu = new C1MainMenu { Dock = DockStyle.Top };
			menu.CommandLinks.Add(new C1CommandLink(_file));
			Form.Controls.Add(menu);
			Show();
			C1CommandLink fileLink = menu.CommandLinks[0];
			Point p = new Point(fileLink.Bounds.X + 2, fileLink.Bounds.Y + 3);
			Color normal, hot;
			using (Bitmap b = Paint(menu))
				normal = At(b, p.X, p.Y);
			MoveTo(menu, Input.Mid(fileLink));
			using (Bitmap b = Paint(menu))
				hot = At(b, p.X, p.Y);
			Assert.NotEqual(normal, hot);

			// Clicking the File link opens its drop-down, which OpenPopup then finds among the
			// open forms.
			Input.Click(menu, Input.Mid(fileLink));
			MenuPopup popup = OpenPopup();
			Assert.NotNull(popup);
			C1CommandLink newLink = _file.CommandLinks[0], boldLink = _file.CommandLinks[1], exitLink = _file.CommandLinks[2];
			Color item;
			using (Bitmap b = Paint(popup))
			{
				// Just right of New's text on its middle row: the plain item background, used as
				// the reference below and after the hover.
				item = At(b, newLink.TextRect.Right + 2, Input.Mid(newLink).Y);
				Assert.True(Has(b, newLink.ImageRect, Color.Lime));
				// the checked link: its check box filled apart from the image bar, with a dark mark
				Rectangle check = boldLink.CheckRect;
				// The same x inside Exit's unchecked check box shows the image bar. Bold's check
				// box must differ from it.
				Assert.NotEqual(At(b, check.X + 2, exitLink.CheckRect.Y + 2), At(b, check.X + 2, check.Y + 2));
				Assert.True(Darkest(b, check) < 3 * 60);
				// the separator above the delimited link, the disabled text
				Assert.NotEqual(item, At(b, exitLink.TextRect.X, exitLink.Bounds.Y + 1));
				Assert.True(Darkest(b, exitLink.TextRect) > 3 * 100);
				Assert.True(Darkest(b, boldLink.TextRect) < 3 * 60);
				// the text of every link has room in the drop-down
				using (Graphics g = popup.CreateGraphics())
					foreach (C1CommandLink l in _file.CommandLinks)
						Assert.True(l.TextRect.Width >= g.MeasureString(l.Text, _file.Font).Width, l.Text);
			}
			MoveTo(popup, Input.Mid(newLink));
			using (Bitmap b = Paint(popup))
				Assert.NotEqual(item, At(b, newLink.TextRect.Right + 2, Input.Mid(newLink).Y));
		}

		[Fact]
		public void DockingTabPaintsTheSelectedTabApartFromTheOthers()
		{
			C1DockingTab tab = new C1DockingTab { Size = new Size(300, 200) };
			tab.TabPages.Add(new C1DockingTabPage { Text = "Explorer" });
			tab.TabPages.Add(new C1DockingTabPage { Text = "Properties" });
			Form.Controls.Add(tab);
			Show();
			Rectangle first = tab.TabPages[0].TabBounds, second = tab.TabPages[1].TabBounds;
			Color selected, other;
			using (Bitmap b = Paint(tab))
			{
				selected = At(b, first.X + 3, first.Y + 3);
				other = At(b, second.X + 3, second.Y + 3);
				Assert.NotEqual(selected, other);
			}
			// After the selection moves, the two tabs must swap exactly the colours sampled
			// before.
			tab.SelectedIndex = 1;
			Gate.Pump();
			using (Bitmap b = Paint(tab))
			{
				Assert.Equal(other, At(b, first.X + 3, first.Y + 3));
				Assert.Equal(selected, At(b, second.X + 3, second.Y + 3));
			}
		}

		/// <summary>
		/// Takes pairs of a path and a colour. Each path gets two keys ending in 1 and 2 with the
		/// same colour, so any gradient between them is flat. Example: ("Bar", Color.Yellow) on
		/// "C1ToolBar" gives C1Command\C1ToolBar\Internal\Bar\TopDownColors\BackColor1 and
		/// …BackColor2, both yellow.
		/// </summary>
		private static object Theme(string bar, params object[] pathsAndColors)
		{
			// a theme: its values by path, as SettingsTree reads them
			System.Collections.Hashtable theme = new System.Collections.Hashtable();
			for (int i = 0; i < pathsAndColors.Length; i += 2)
			{
				string path = "C1Command\\" + bar + "\\Internal\\" + pathsAndColors[i] + "\\TopDownColors\\BackColor";
				theme[path + "1"] = theme[path + "2"] = pathsAndColors[i + 1];
			}
			return theme;
		}

		[Fact]
		public void ThemeSetOnABarPaintsItInTheThemesColoursUntilCleared()
		{
			C1ToolBar bar = new C1ToolBar { CommandHolder = _holder };
			bar.CommandLinks.AddRange(Links());
			Form.Controls.Add(bar);
			Show();
			C1CommandLink newLink = bar.CommandLinks[0], boldLink = bar.CommandLinks[1];
			// Three samples on row 6: near the right end of the last link (expected yellow), at
			// the left of New (hot, expected red) and inside Bold (checked, expected blue).
			Point back = new Point(bar.CommandLinks[2].Bounds.Right - 2, 6), hot = new Point(newLink.Bounds.X + 2, 6), check = new Point(boldLink.Bounds.X + 4, 6);
			Color standardBack, standardCheck;
			using (Bitmap b = Paint(bar))
			{
				standardBack = At(b, back.X, back.Y);
				standardCheck = At(b, check.X, check.Y);
			}
			// ThemeChanged is called through the interface, as a theme would apply it.
			C1.Win.Themes.Shared.IC1ThemeControl themed = bar;
			themed.ThemeChanged(Theme("C1ToolBar", "Bar", Color.Yellow, "Buttons\\Hot", Color.Red, "Buttons\\Checked", Color.Blue));
			Assert.IsType<ThemedCommandRenderer>(((IC1StyledControl)bar).StyleDescriptor);
			MoveTo(bar, Input.Mid(newLink));
			using (Bitmap b = Paint(bar))
			{
				Assert.Equal(Color.Yellow.ToArgb(), At(b, back.X, back.Y).ToArgb());
				Assert.Equal(Color.Red.ToArgb(), At(b, hot.X, hot.Y).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), At(b, check.X, check.Y).ToArgb());
			}
			// Clearing the theme must bring back the exact colours sampled before it was set.
			themed.ThemeChanged(null);
			Assert.IsType<StandardStyleDescriptor>(((IC1StyledControl)bar).StyleDescriptor);
			using (Bitmap b = Paint(bar))
			{
				Assert.Equal(standardBack, At(b, back.X, back.Y));
				Assert.Equal(standardCheck, At(b, check.X, check.Y));
			}
		}

		[Fact]
		public void BorderSettingsOfABarChangeItsFrame()
		{
			// Five points on the four edges, plus x = 2 on the left, must be red, while x = 3 is
			// not. That checks a 3-pixel flat frame in the dark colour.
			C1ToolBar bar = new C1ToolBar { CommandHolder = _holder };
			bar.CommandLinks.AddRange(Links());
			Form.Controls.Add(bar);
			Show();
			Rectangle before = bar.CommandLinks[0].Bounds;
			bar.Border.Style = BorderStyleEnum.Flat;
			bar.Border.DarkColor = Color.Red;
			bar.Border.Width = 3;
			Gate.Pump();
			int red = Color.Red.ToArgb();
			using (Bitmap b = Paint(bar))
			{
				foreach (Point p in new[] { new Point(0, bar.Height / 2), new Point(2, bar.Height / 2), new Point(bar.Width / 2, 0), new Point(bar.Width - 1, bar.Height / 2), new Point(bar.Width / 2, bar.Height - 1) })
					Assert.Equal(red, At(b, p.X, p.Y).ToArgb());
				Assert.NotEqual(red, At(b, 3, bar.Height / 2).ToArgb());
			}
			// the links move inside the frame
			Assert.Equal(before.Location + new Size(2, 2), bar.CommandLinks[0].Bounds.Location);
			// With the left edge off, the left column loses the red while the right edge keeps it.
			bar.Border.LeftEdge = false;
			Gate.Pump();
			using (Bitmap b = Paint(bar))
			{
				Assert.NotEqual(red, At(b, 0, bar.Height / 2).ToArgb());
				Assert.Equal(red, At(b, bar.Width - 1, bar.Height / 2).ToArgb());
			}
		}
	}
}
