/*
 * Exercises the command bars end to end on the shared test form: main menus, context menus,
 * toolbars, tooltips, accessibility objects and the side caption. Each test builds commands
 * through one holder and puts links to them on bars. It then shows the form and drives it with
 * clicks, posted messages or messages handed to the application's filters. Each command's Click
 * appends its plain text to _ran, so the assertions compare that log of runs in order, together
 * with which popup forms are visible and whether the command stack is empty.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Command;
using Xunit;

namespace C1.Win.Command.Tests
{
	public class BarsTests : FormTest
	{
		/// <summary>
		/// Holder created on the test form; every command, menu and hosted control made in a test
		/// is added to it.
		/// </summary>
		private readonly C1CommandHolder _holder;
		/// <summary>
		/// Log of the commands run, in order; Cmd's handler appends to it and the tests compare it
		/// whole.
		/// </summary>
		private string _ran = "";

		public BarsTests()
		{
			_holder = C1CommandHolder.CreateCommandHolder(Form);
			// Parks the pointer before a test starts; the tests that need hovering set
			// Cursor.Position themselves.
			Cursor.Position = new Point(1270, 1020); // the pointer of the screen away from the forms
		}

		private C1Command Cmd(string text)
		{
			C1Command c = _holder.CreateCommand();
			c.Text = text;
			// The mnemonic ampersands are dropped, so a command made as "&Save" logs "Save;" each
			// time it runs.
			c.Click += delegate { _ran += text.Replace("&", "") + ";"; };
			return c;
		}

		private C1CommandMenu Menu(string text, params C1Command[] cmds)
		{
			// A menu is itself a command in the holder, so it can be linked from a main menu, a
			// toolbar or another menu as a submenu.
			var m = new C1CommandMenu { Text = text };
			_holder.Commands.Add(m);
			foreach (C1Command c in cmds)
				m.CommandLinks.Add(new C1CommandLink(c));
			return m;
		}


		// Hands a message to the application's message filters, as Application.Run's loop does.
		private static bool Filter(Control c, int msg, Keys key, int lParam = 0)
		{
			// The key goes in wParam and lParam carries any extra data. For WM_RBUTTONUP that is
			// the point, x in the low word and y in the high word.
			Message m = Message.Create(c.Handle, msg, (IntPtr)(int)key, (IntPtr)lParam);
			// True when a filter handled the message; the tests assert this to check that the bars
			// took a key or click.
			bool done = Application.FilterMessage(ref m);
			// Pumps so that popups opened by the message are shown before the caller asserts.
			Gate.Pump(2);
			return done;
		}

		// Waits as the pointer rests until the tooltip shows (within a second).
		private static bool TooltipShows()
		{
			// Twenty rounds of 50 ms give the one-second wait, pumping each time so the tooltip
			// timer can fire.
			for (int i = 0; i < 20; i++)
			{
				System.Threading.Thread.Sleep(50);
				Gate.Pump();
			}
			return Application.OpenForms.Cast<Form>().Any(f => f is TooltipWindow && f.Visible);
		}

		/// <summary>
		/// Win32 message ids for key down, key up, system key down (Alt held) and right button up.
		/// </summary>
		private const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_SYSKEYDOWN = 0x104, WM_RBUTTONUP = 0x205;

		[Fact]
		public void MainMenuDropsItsMenuAndClickRunsCommand()
		{
			C1CommandMenu recent = Menu("&Recent", Cmd("&Doc"));
			C1CommandMenu file = Menu("&File", Cmd("&Open"), Cmd("&Save"), recent);
			var mm = new C1MainMenu();
			mm.CommandLinks.Add(new C1CommandLink(file));
			Form.Controls.Add(mm);
			Show();
			C1CommandLink top = mm.CommandLinks[0];
			// The top link has been laid out by the time the form is shown, so clicking its middle
			// hits it.
			Assert.True(top.Bounds.Width > 0 && top.Bounds.Height > 0);
			Input.Click(mm, Input.Mid(top));
			Form popup = ((IBarInternal)file).MenuForm;
			Assert.NotNull(popup);
			Assert.True(popup.Visible);
			// Link 1 of File is Save; clicking it runs the command and closes the menu.
			Input.Click(popup, Input.Mid(file.CommandLinks[1]));
			Assert.Equal("Save;", _ran);
			Assert.False(popup.Visible);

			// Alt+F drops the menu, Down moves, Enter runs; Esc closes
			Assert.True(Filter(Form, WM_SYSKEYDOWN, Keys.F));
			popup = ((IBarInternal)file).MenuForm;
			Assert.True(popup != null && popup.Visible);
			// The keyboard-dropped menu starts on its first item, Open, so one Down selects Save,
			// which Enter runs.
			Filter(Form, WM_KEYDOWN, Keys.Down);
			Filter(Form, WM_KEYDOWN, Keys.Enter);
			Assert.Equal("Save;Save;", _ran);

			// a nested submenu opens from its link; its item runs
			Filter(Form, WM_SYSKEYDOWN, Keys.F);
			popup = ((IBarInternal)file).MenuForm;
			// Link 2 of File is the Recent submenu; clicking it opens that menu and leaves File
			// open.
			Input.Click(popup, Input.Mid(file.CommandLinks[2]));
			Form sub = ((IBarInternal)recent).MenuForm;
			Assert.True(sub != null && sub.Visible && popup.Visible);
			// Escape closes only the innermost menu; Right then reopens the submenu from its
			// selected link.
			Filter(Form, WM_KEYDOWN, Keys.Escape);
			Assert.False(sub.Visible);
			Assert.True(popup.Visible);
			Filter(Form, WM_KEYDOWN, Keys.Right);
			sub = ((IBarInternal)recent).MenuForm;
			Assert.True(sub.Visible);
			Input.Click(sub, Input.Mid(recent.CommandLinks[0]));
			Assert.Equal("Save;Save;Doc;", _ran);
			// Running an item of a submenu closes the whole chain of menus.
			Assert.False(popup.Visible || sub.Visible);
		}
	
		[Fact]
		public void F10OrALoneAltEntersTheMainMenuAsMonoSendsThemAndAMnemonicDropsItsMenu()
		{
			C1CommandMenu file = Menu("&File", Cmd("&Open"));
			C1CommandMenu edit = Menu("&Edit", Cmd("&Copy"));
			var mm = new C1MainMenu();
			mm.CommandLinks.Add(new C1CommandLink(file));
			mm.CommandLinks.Add(new C1CommandLink(edit));
			Form.Controls.Add(mm);
			Show();

			// Mono's X11 driver sends F10 as WM_KEYDOWN/WM_KEYUP and the lone Alt's release as WM_KEYUP
			Action<int, Keys> post = (msg, key) => Input.Post(Form, msg, (IntPtr)(int)key, IntPtr.Zero);
			// Input.Post delivers the keys as the window's own messages; with no filter involved,
			// the bar must react to them there.
			post(WM_KEYDOWN, Keys.F10);
			post(WM_KEYUP, Keys.F10);
			// A non-empty command stack means the main menu is in keyboard mode.
			Assert.False(C1CommandStack.CurrentStack.IsEmpty);
			post(WM_KEYDOWN, Keys.Escape);
			Assert.True(C1CommandStack.CurrentStack.IsEmpty);
			post(WM_KEYDOWN, Keys.F10);
			post(WM_KEYUP, Keys.F10);
			post(WM_KEYDOWN, Keys.F10); // a second F10 leaves the menu again
			Assert.True(C1CommandStack.CurrentStack.IsEmpty);

			post(WM_KEYDOWN, Keys.F10);
			post(WM_KEYUP, Keys.F10);
			// In menu mode a plain mnemonic key, with no Alt, drops the matching menu.
			post(WM_KEYDOWN, Keys.E);
			Form popup = ((IBarInternal)edit).MenuForm;
			Assert.True(popup != null && popup.Visible);
			// Closes every popup and leaves menu mode before the lone-Alt case.
			BarAddIn.PopDownAll(false);

			// Keys.Menu is the Alt key; pressing and releasing it alone enters the menu like F10.
			post(WM_SYSKEYDOWN, Keys.Menu);
			post(WM_KEYUP, Keys.Menu);
			post(WM_KEYDOWN, Keys.E);
			popup = ((IBarInternal)edit).MenuForm;
			Assert.True(popup != null && popup.Visible);
		}
	
		[Fact]
		public void ContextMenuOpensOnRightClickAndInCode()
		{
			var cm = new C1ContextMenu();
			_holder.Commands.Add(cm);
			cm.CommandLinks.Add(new C1CommandLink(Cmd("&Copy")));
			var box = new TextBox { Location = new Point(20, 40) };
			Form.Controls.Add(box);
			// Ties the context menu to the text box, so a right click on the box opens it.
			_holder.SetC1ContextMenu(box, cm);
			Show();

			// the right button released on the box, as the message loop hands it on
			Assert.True(Filter(box, WM_RBUTTONUP, Keys.None, (5 << 16) | 10));
			Form popup = ((IBarInternal)cm).MenuForm;
			Assert.True(popup != null && popup.Visible);
			Assert.Same(box, cm.SourceControl);
			// The point packed into lParam, (5 << 16) | 10, is x 10 and y 5 on the box; the popup
			// must open within 4 pixels of it on screen.
			Point at = box.PointToScreen(new Point(10, 5));
			Assert.True(Math.Abs(popup.Left - at.X) <= 4 && Math.Abs(popup.Top - at.Y) <= 4, popup.Location + " vs " + at);
			Filter(box, WM_KEYDOWN, Keys.Escape);
			Assert.False(popup.Visible);

			// Opens the menu from code at a point of the form; the pump lets the popup appear.
			cm.ShowContextMenu(Form, new Point(100, 100));
			Gate.Pump();
			popup = ((IBarInternal)cm).MenuForm;
			Assert.True(popup.Visible);
			Input.Click(popup, Input.Mid(cm.CommandLinks[0]));
			Assert.Equal("Copy;", _ran);
			Assert.False(popup.Visible);
		}
	
		[Fact]
		public void ToolBarShowsButtonsRunsCommandsAndLaysOutBothWays()
		{
			var img = new Bitmap(16, 16);
			C1Command text = Cmd("&New"), image = Cmd("Img"), both = Cmd("Both"), bold = Cmd("Bold");
			image.Image = both.Image = img;
			// A checked command with auto-toggle unchecks itself when clicked, which the assertion
			// after the clicks checks.
			bold.CheckAutoToggle = true;
			bold.Checked = true;
			C1CommandMenu more = Menu("More", Cmd("&Item"));
			// DropDown makes a split button: its arrow drops the menu, while its body runs the
			// menu's own Click.
			more.DropDown = true;
			more.Click += delegate { _ran += "More;"; };
			var box = new TextBox();
			// Hosts a TextBox as a link of the toolbar; after layout the box is a child of the
			// toolbar and lies inside its link.
			var host = new C1CommandControl { Control = box };
			_holder.Commands.Add(host);
			var tb = new C1ToolBar { CommandHolder = _holder, Location = new Point(0, 0) };
			tb.CommandLinks.AddRange(new[] { new C1CommandLink(text) { ButtonLook = ButtonLookFlags.Text },
				new C1CommandLink(image) { ButtonLook = ButtonLookFlags.Image }, new C1CommandLink(both) { ButtonLook = ButtonLookFlags.TextAndImage },
				new C1CommandLink(bold), new C1CommandLink(more), new C1CommandLink(host) });
			Form.Controls.Add(tb);
			Show();
			C1CommandLinks l = tb.CommandLinks;
			// The look decides which parts get space: Text leaves the image rect empty, Image
			// leaves the text rect empty, TextAndImage fills both.
			Assert.True(l[0].TextRect.Width > 0 && l[0].ImageRect.Width == 0, "text " + l[0].TextRect + l[0].ImageRect);
			Assert.True(l[1].TextRect.Width == 0 && l[1].ImageRect.Width > 0, "image " + l[1].TextRect + l[1].ImageRect);
			Assert.True(l[2].TextRect.Width > 0 && l[2].ImageRect.Width > 0, "both " + l[2].TextRect + l[2].ImageRect);
			// Horizontal layout: each link starts at or after the previous one's right edge, on
			// the first link's top.
			for (int i = 1; i < l.Count; i++)
				Assert.True(l[i].Bounds.Left >= l[i - 1].Bounds.Right && l[i].Bounds.Top == l[0].Bounds.Top, i + ": " + l[i].Bounds);
			Assert.Same(tb, box.Parent);
			Assert.True(box.Visible && l[5].Bounds.Contains(box.Bounds), box.Bounds + " in " + l[5].Bounds);

			Input.Click(tb, Input.Mid(l[0]));
			Input.Click(tb, Input.Mid(l[3]));
			Assert.Equal("New;Bold;", _ran);
			Assert.False(bold.Checked);

			// the arrow of the drop-down button drops its menu; the button itself runs the menu's command
			Rectangle arrow = l[4].ArrowRect;
			Assert.True(arrow.Width > 0);
			Input.Click(tb, new Point(arrow.X + arrow.Width / 2, arrow.Y + arrow.Height / 2));
			Form popup = ((IBarInternal)more).MenuForm;
			Assert.True(popup != null && popup.Visible);
			Input.Click(popup, Input.Mid(more.CommandLinks[0]));
			Assert.Equal("New;Bold;Item;", _ran);
			// Clicks 3 pixels in from the left edge of the split button, away from its arrow, so
			// the menu's command runs instead of the drop.
			Input.Click(tb, new Point(l[4].Bounds.X + 3, l[4].Bounds.Y + l[4].Bounds.Height / 2));
			Assert.Equal("New;Bold;Item;More;", _ran);

			// Turning the bar vertical stacks the links on a shared left edge and makes the bar
			// taller than wide.
			tb.Horizontal = false;
			Gate.Pump();
			for (int i = 1; i < l.Count; i++)
				Assert.True(l[i].Bounds.Top >= l[i - 1].Bounds.Bottom && l[i].Bounds.Left == l[0].Bounds.Left, i + ": " + l[i].Bounds);
			Assert.True(tb.Height > tb.Width);
		}
	
		[Fact]
		public void LinkTooltipShowsAndAccessibleObjectsNameAndRunLinks()
		{
			C1CommandMenu file = Menu("&File", Cmd("&Open"));
			var mm = new C1MainMenu();
			mm.CommandLinks.Add(new C1CommandLink(file));
			var tb = new C1ToolBar { CommandHolder = _holder, Location = new Point(0, 40) };
			var save = new C1CommandLink(Cmd("&Save")) { ToolTipText = "Save the file" };
			tb.CommandLinks.Add(save);
			Form.Controls.Add(tb);
			Form.Controls.Add(mm);
			Show();

			// the pointer rests on the button: its tooltip shows after the delay
			Cursor.Position = tb.PointToScreen(Input.Mid(save));
			Input.Move(tb, Input.Mid(save));
			Assert.True(TooltipShows());
			Assert.Same(save, TooltipWindow.CurrentOwner);

			AccessibleObject bar = tb.AccessibilityObject;
			// The bar's accessibility object has one child per link, named by the command text
			// without the ampersand.
			Assert.Equal(1, bar.GetChildCount());
			AccessibleObject item = bar.GetChild(0);
			Assert.Equal("Save", item.Name);
			Assert.Equal(AccessibleRole.MenuItem, item.Role);
			item.DoDefaultAction();
			Assert.Equal("Save;", _ran);

			AccessibleObject top = mm.AccessibilityObject.GetChild(0);
			Assert.Equal("File", top.Name);
			Assert.Equal(AccessibleRole.MenuBar, mm.AccessibilityObject.Role);
			Assert.Equal(1, top.GetChildCount());
			// The default action of a main-menu item drops its menu, and the default action of
			// that menu's child runs the command.
			top.DoDefaultAction();
			Assert.True(((IBarInternal)file).MenuForm.Visible);
			top.GetChild(0).DoDefaultAction();
			Assert.Equal("Save;Open;", _ran);
		}
	
		[Fact]
		public void TooltipLeavesTheFocusInTheTextBoxAndTheNextButtonHotTracks()
		{
			var tb = new C1ToolBar { CommandHolder = _holder, Location = new Point(0, 40) };
			C1CommandLink save = new C1CommandLink(Cmd("&Save")) { ToolTipText = "Save" }, open = new C1CommandLink(Cmd("&Open"));
			tb.CommandLinks.AddRange(new[] { save, open });
			var box = new TextBox { Location = new Point(0, 100) };
			Form.Controls.Add(tb);
			Form.Controls.Add(box);
			Show();
			box.Focus();
			Action<C1CommandLink> hover = l => { Cursor.Position = tb.PointToScreen(Input.Mid(l)); Input.Move(tb, Input.Mid(l)); };

			// Hovering Open first makes the pointer reach Save from another button.
			hover(open); // the pointer comes onto Save from another button
			hover(save);
			Assert.True(TooltipShows());
			// Showing the tooltip does not take the focus from the text box.
			Assert.True(box.Focused);
			hover(open);
			// After the tooltip, moving onto the next button still hot-tracks it.
			Assert.NotEqual(ItemStateEnum.Normal, open.State);
		}

		[Fact]
		public void MenuKeepsOpenForDisabledItemsAndWhenAskedAndClosesOnItsLink()
		{
			C1Command off = Cmd("&Off");
			off.Enabled = false;
			C1CommandMenu file = Menu("&File", off, Cmd("&On"));
			var mm = new C1MainMenu();
			mm.CommandLinks.Add(new C1CommandLink(file));
			Form.Controls.Add(mm);
			Show();

			// Alt with a key no link uses is not taken by the bar, and no menu form is made.
			Assert.False(Filter(Form, WM_SYSKEYDOWN, Keys.Q)); // no link has Q
			Assert.Null(((IBarInternal)file).MenuForm);
			Input.Click(mm, Input.Mid(mm.CommandLinks[0]));
			Form popup = ((IBarInternal)file).MenuForm;
			// Clicking a disabled item runs nothing and keeps the menu open.
			Input.PostClick(popup, Input.Mid(file.CommandLinks[0]));
			Assert.Equal("", _ran);
			Assert.True(popup.Visible);

			// With CloseOnItemClick off, the menu stays open after an item runs.
			file.CloseOnItemClick = false;
			Input.PostClick(popup, Input.Mid(file.CommandLinks[1]));
			Assert.Equal("On;", _ran);
			Assert.True(popup.Visible);

			// Clicking the open menu's own link closes it and leaves menu mode.
			Input.Click(mm, Input.Mid(mm.CommandLinks[0]));
			Assert.False(popup.Visible);
			Assert.True(C1CommandStack.CurrentStack.IsEmpty);
		}

		[Fact]
		public void MenuDroppedByKeyUnderTheRestingPointerIsMovedFromItsFirstItem()
		{
			C1CommandMenu file = Menu("&File", Cmd("&New"), Cmd("&Open"), Cmd("&Save"));
			var mm = new C1MainMenu();
			mm.CommandLinks.Add(new C1CommandLink(file));
			Form.Controls.Add(mm);
			Show();
			Filter(Form, WM_SYSKEYDOWN, Keys.F);
			Form popup = ((IBarInternal)file).MenuForm;
			// Records where Save appears in the dropped menu; the two Escapes then back out of the
			// menu before the pointer is placed there.
			Point save = popup.PointToScreen(Input.Mid(file.CommandLinks[2]));
			Filter(Form, WM_KEYDOWN, Keys.Escape);
			Filter(Form, WM_KEYDOWN, Keys.Escape);

			// the pointer rests where Save will be; the menu (and its shadow) appear under it without a move
			Cursor.Position = save;
			Gate.Pump();
			Filter(Form, WM_SYSKEYDOWN, Keys.F);
			// Although the pointer rests on Save, the key-dropped menu starts on its first item,
			// so Down reaches Open, which Enter runs.
			Filter(Form, WM_KEYDOWN, Keys.Down);
			Filter(Form, WM_KEYDOWN, Keys.Enter);
			Assert.Equal("Open;", _ran);
		}

		[Fact]
		public void SideCaptionDrawsItsWholeTextAlongTheStrip()
		{
			var menu = new C1CommandMenu();
			menu.SideCaption.Text = "Editing";
			menu.SideCaption.ForeColor = Color.White;
			menu.SideCaption.BarGradientBegin = menu.SideCaption.BarGradientEnd = Color.Navy;
			// Lays the caption out in a 24 by 120 strip, the same size as the bitmap drawn into.
			menu.SideCaption.LayoutParts(new Rectangle(0, 0, 24, 120));
			// top starts at the bottom and bottom at the top, so the first light pixel sets both.
			int light = 0, top = 120, bottom = 0;
			using (var shot = new Bitmap(24, 120))
			{
				using (Graphics g = Graphics.FromImage(shot))
					menu.SideCaption.DrawCaption(g);
				for (int x = 0; x < 24; x++)
					for (int y = 0; y < 120; y++)
						if (shot.GetPixel(x, y).GetBrightness() > 0.7f)
						{
							light++;
							top = Math.Min(top, y);
							bottom = Math.Max(bottom, y);
						}
			}
			// the text runs up the strip: light pixels over the length of "Editing", not a few letters
			Assert.True(light > 60 && bottom - top > 30, light + " light pixels from y " + top + " to " + bottom);
		}
	}
}
