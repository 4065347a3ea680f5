/*
 * Tests the command holder created on the test form in the constructor. Each test builds commands
 * with Cmd, which log their clicks into _ran. It then adds controls, shows the form and drives it
 * with posted window messages or direct calls. Finally it checks the log, the link collections or
 * the holder's layout string. Shortcuts, MDI fallback, binding to controls, menu merging, layouts,
 * UI strings and idle state queries are covered in turn.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Command;
using Xunit;

namespace C1.Win.Command.Tests
{
	public class CommandTests : FormTest
	{
		private readonly C1CommandHolder _holder;
		/// <summary>
		/// Click log: each run appends the command's text and a semicolon, so "Open;Bold;" shows
		/// both what ran and in what order.
		/// </summary>
		private string _ran = "";

		public CommandTests()
		{
			// A form takes only one holder, and a second CreateCommandHolder on it throws
			// C1CommandException, as a later test checks.
			_holder = C1CommandHolder.CreateCommandHolder(Form);
		}

		/// <summary>
		/// Names each command "cmd" plus its text, so "Save" gives "cmdSave", which is the name the
		/// layout strings refer to.
		/// </summary>
		private C1Command Cmd(string text)
		{
			C1Command c = _holder.CreateCommand();
			c.Text = text;
			c.Name = "cmd" + text;
			c.Click += delegate { _ran += text + ";"; };
			return c;
		}

		// Posts a WM_KEYDOWN into the message queue as the keyboard would (Mono's XplatUI), then runs the loop.
		private static void PostKey(Control c, Keys key)
		{
			// wParam carries the virtual key and lParam is zero, so the message has no repeat
			// count or scan code.
			Input.Post(c, 0x100, (IntPtr)(int)key, IntPtr.Zero);
		}

		[Fact]
		public void ShortcutKeyReachingTheFormRunsItsCommand()
		{
			C1Command find = Cmd("Find");
			find.Shortcut = Shortcut.F3;
			var box = new TextBox();
			Form.Controls.Add(box);
			Show();
			box.Focus();
			Assert.Same(find, _holder.FindCommand(Shortcut.F3));
			PostKey(box, Keys.F3);
			Assert.Equal("Find;", _ran);
			// Reassigning the shortcut drops the F3 mapping. From here F3 runs nothing and only F4
			// adds a second "Find;".
			find.Shortcut = Shortcut.F4;
			Assert.Null(_holder.FindCommand(Shortcut.F3));
			PostKey(box, Keys.F3);
			PostKey(box, Keys.F4);
			Assert.Equal("Find;Find;", _ran);
		}

		[Fact]
		public void ShortcutInAnMdiChildFallsBackToTheParentsHolder()
		{
			Form.IsMdiContainer = true;
			Cmd("Parent").Shortcut = Shortcut.F6;
			var child = new Form { MdiParent = Form };
			// The child gets its own holder, whose F6 command shadows the parent's while its
			// shortcut is set.
			C1Command own = C1CommandHolder.CreateCommandHolder(child).CreateCommand();
			own.Shortcut = Shortcut.F6;
			own.Click += delegate { _ran += "Child;"; };
			var box = new TextBox();
			child.Controls.Add(box);
			Show();
			child.Show();
			// Pumps so the child is shown and active before its text box takes focus.
			Gate.Pump();
			box.Focus();
			PostKey(box, Keys.F6);
			// With the child's shortcut cleared, F6 falls through to the parent's holder, so the
			// log ends "Child;Parent;".
			own.Shortcut = Shortcut.None;
			PostKey(box, Keys.F6);
			Assert.Equal("Child;Parent;", _ran);
		}

		[Fact]
		public void HolderIsFoundByFormAndBindsCommandsAndContextMenusToControls()
		{
			Assert.Same(_holder, C1CommandHolder.CommandHolderByForm(Form));
			Assert.IsType<C1CommandException>(Gate.Error(() => C1CommandHolder.CreateCommandHolder(Form)));
			using (var other = new Form())
				Assert.Null(C1CommandHolder.CommandHolderByForm(other));

			C1Command save = Cmd("Save");
			var button = new Button();
			var box = new TextBox { Top = 40 };
			Form.Controls.Add(button);
			Form.Controls.Add(box);
			Show();
			// Only controls can be bound: a plain object makes SetC1Command throw
			// C1CommandException and SetC1ContextMenu throw ArgumentException.
			Assert.IsType<C1CommandException>(Gate.Error(() => _holder.SetC1Command(new object(), save)));
			Assert.IsType<ArgumentException>(Gate.Error(() => _holder.SetC1ContextMenu(new object(), new C1ContextMenu())));
			_holder.SetC1Command(button, save);
			Assert.Same(save, _holder.GetC1Command(button));
			// The bound button follows the command's Enabled state both ways.
			save.Enabled = false;
			Assert.False(button.Enabled);
			save.Enabled = true;
			Assert.True(button.Enabled);
			button.PerformClick();
			Assert.Equal("Save;", _ran);
			// Binding null unbinds the command, so the next click leaves the log unchanged.
			_holder.SetC1Command(button, null);
			button.PerformClick();
			Assert.Equal("Save;", _ran);

			var menu = new C1ContextMenu();
			// The context menu is added to the holder's Commands before it is linked and bound.
			_holder.Commands.Add(menu);
			menu.CommandLinks.Add(new C1CommandLink(save));
			_holder.SetC1ContextMenu(box, menu);
			Assert.Same(menu, _holder.GetC1ContextMenu(box));
			// lParam packs the client point (5,5) as y in the high word and x in the low word.
			Input.Post(box, 0x205, IntPtr.Zero, (IntPtr)((5 << 16) | 5)); // WM_RBUTTONUP
			Form popup = ((IBarInternal)menu).MenuForm;
			Assert.NotNull(popup);
			Assert.True(popup.Visible);

			// WM_CONTEXTMENU carries a screen point: the menu opens there
			BarAddIn.PopDownAll(false);
			// A point 20 pixels across and 5 down in the box, turned into screen coordinates,
			// since WM_CONTEXTMENU carries screen coordinates.
			Point at = box.PointToScreen(new Point(20, 5));
			// wParam is the box's handle. A screen point of (130,245) would pack as (245<<16)|130.
			Input.Post(box, 0x7B, box.Handle, (IntPtr)((at.Y << 16) | at.X));
			popup = ((IBarInternal)menu).MenuForm;
			Assert.True(popup.Visible);
			// Allows up to 7 pixels of offset between the popup's corner and the point.
			Assert.True(Math.Abs(popup.Left - at.X) < 8 && Math.Abs(popup.Top - at.Y) < 8, popup.Location + " at " + at);
		}

		/// <summary>
		/// Creates a submenu holding the given commands and adds a link to it into the target
		/// links, carrying the merge type and order.
		/// </summary>
		private C1CommandMenu Menu(string text, MenuMerge type, int order, C1CommandLinks into, params C1Command[] cmds)
		{
			var m = new C1CommandMenu { Text = text };
			_holder.Commands.Add(m);
			foreach (C1Command c in cmds)
				m.CommandLinks.Add(new C1CommandLink(c));
			into.Add(new C1CommandLink(m) { MergeType = type, MergeOrder = order });
			return m;
		}

		private static string Texts(C1CommandLinks links)
		{
			string s = "";
			foreach (C1CommandLink l in links)
				s += l.Command.Text + (l.Command is C1CommandMenu ? "(" + Texts(((C1CommandMenu)l.Command).CommandLinks) + ")" : "") + " ";
			return s.Trim();
		}

		[Fact]
		public void MergedLinksFollowMergeTypeAndOrderAndUnmergeBringsBackTheOriginals()
		{
			var main = new C1MainMenu();
			var child = new C1MainMenu();
			Form.Controls.Add(main);
			Form.Controls.Add(child);
			Menu("File", MenuMerge.MergeItems, 0, main.CommandLinks, Cmd("New"));
			Menu("Window", MenuMerge.Add, 20, main.CommandLinks, Cmd("Tile"));
			Menu("Help", MenuMerge.Replace, 30, main.CommandLinks, Cmd("About"));
			Menu("File", MenuMerge.MergeItems, 0, child.CommandLinks, Cmd("Print"));
			Menu("Edit", MenuMerge.Add, 10, child.CommandLinks, Cmd("Copy"));
			Menu("Help2", MenuMerge.Replace, 30, child.CommandLinks, Cmd("Index"));
			Show();
			string original = Texts(main.CommandLinks);
			Assert.Equal("File(New) Window(Tile) Help(About)", original);

			// The child's File has the same text and MergeItems, so its items join the main File.
			// Edit (Add, order 10) goes in before Window (20). Help2 replaces Help, since both use
			// Replace with order 30.
			_holder.MergeCommandLinks(main.CommandLinks, main.CommandLinks, child.CommandLinks);
			Assert.Equal("File(New Print) Edit(Copy) Window(Tile) Help2(Index)", Texts(main.CommandLinks));
			Assert.Equal("File(Print) Edit(Copy) Help2(Index)", Texts(child.CommandLinks));
			Gate.Pump();
			// After a pump the main bar shows exactly the four merged top-level menus.
			Assert.Equal(4, ((IBarInternal)main).VisibleLinks.Count);

			_holder.UnmergeCommandLinks(main.CommandLinks);
			Assert.Equal(original, Texts(main.CommandLinks));
		}

		[Fact]
		public void LayoutIsSavedLoadedAndResetToTheDefaultLinks()
		{
			var dock = new C1CommandDock { Dock = DockStyle.Top };
			Form.Controls.Add(dock);
			var tb = new C1ToolBar { Text = "Std", Name = "Std", CommandHolder = _holder };
			tb.CommandLinks.Add(new C1CommandLink(Cmd("New")));
			tb.CommandLinks.Add(new C1CommandLink(Cmd("Open")));
			tb.CommandLinks.Add(new C1CommandLink(Cmd("Save")));
			dock.Controls.Add(tb);
			Show();
			// Records the default links that LayoutReset and ResetToolbar later return to.
			_holder.SaveDefaultLayout();
			string all = Texts(tb.CommandLinks);

			tb.CommandLinks.RemoveAt(1);
			Gate.Pump();
			Assert.Equal("New Save", Texts(tb.CommandLinks));
			string two = _holder.Layout;
			// The layout string names commands by their Name, so the removed Open is absent and
			// Save is present.
			Assert.True(two.Contains("cmdSave") && !two.Contains("cmdOpen"), two);

			_holder.LayoutReset();
			Assert.Equal(all, Texts(tb.CommandLinks));
			_holder.Layout = two;
			Assert.Equal("New Save", Texts(tb.CommandLinks));
			// after a reset the same layout string applies again
			_holder.LayoutReset();
			_holder.Layout = two;
			Assert.Equal("New Save", Texts(tb.CommandLinks));
			// Key under which LayoutSaveInAppConfig stores the layout and LayoutLoadFromAppConfig
			// reads it back.
			_holder.LayoutKeyName = "CommandTestsLayout";
			_holder.LayoutSaveInAppConfig();
			// Restores the default links of the toolbar named "Std" only.
			_holder.ResetToolbar("Std");
			Assert.Equal(all, Texts(tb.CommandLinks));
			_holder.LayoutLoadFromAppConfig();
			Assert.Equal("New Save", Texts(tb.CommandLinks));
			Gate.Pump();
			Assert.Equal(2, ((IBarInternal)tb).VisibleLinks.Count);
		}

		[Fact]
		public void ToolbarsOfTheUserAreCreatedByALayoutAndRemovedByLayoutReset()
		{
			var dock = new C1CommandDock { Dock = DockStyle.Top, Name = "top" };
			Form.Controls.Add(dock);
			var tb = new C1ToolBar { Text = "Std", Name = "Std", CommandHolder = _holder };
			tb.CommandLinks.Add(new C1CommandLink(Cmd("New")));
			dock.Controls.Add(tb);
			Cmd("Open");
			Show();
			_holder.SaveDefaultLayout();
			// Splices a user toolbar element in before the closing tag. Its dock attribute matches
			// the dock's Name "top", and its link refers to cmdOpen.
			_holder.Layout = _holder.Layout.Replace("</C1CommandHolderLayout>",
				"<ToolBar name=\"_cust_1\" text=\"Mine\" visible=\"True\" dock=\"top\" x=\"0\" y=\"30\"><Link command=\"cmdOpen\" /></ToolBar></C1CommandHolderLayout>");
			C1ToolBar mine = dock.Controls.OfType<C1ToolBar>().FirstOrDefault(t => t.Text == "Mine");
			Assert.NotNull(mine);
			Assert.Equal("Open", Texts(mine.CommandLinks));
			Assert.True(_holder.Layout.Contains("_cust_1"));
			// LayoutReset removes toolbars created only by a layout, not just their links.
			_holder.LayoutReset();
			Assert.False(dock.Controls.Contains(mine));
			Assert.Equal("New", Texts(tb.CommandLinks));
		}

		[Fact]
		public void UIStringsOverridesChangeTheTextsOfTheToolbarOptionsMenu()
		{
			var dock = new C1CommandDock { Dock = DockStyle.Top };
			Form.Controls.Add(dock);
			var tb = new C1ToolBar { Text = "Std", Name = "Std", CommandHolder = _holder, CustomizeButton = true };
			tb.CommandLinks.Add(new C1CommandLink(Cmd("New")));
			dock.Controls.Add(tb);
			Show();
			// Keeps the default text so it can be compared after UIStrings.Reset.
			string defaultText = _holder.UIStrings[UIStringsEnum.CustomizeAddRemoveItems];
			_holder.UIStrings[UIStringsEnum.CustomizeAddRemoveItems] = "Pick buttons";

			C1CommandLink drop = null;
			foreach (C1CommandLink l in ((IBarInternal)tb).VisibleLinks)
				if (l is ToolBarCustomizeLink)
					drop = l;
			// The options drop-down appears as a ToolBarCustomizeLink among the visible links
			// because CustomizeButton is set.
			Assert.NotNull(drop);
			Input.Click(tb, Input.Mid(drop));
			var options = (C1CommandMenu)drop.Command;
			Assert.True(((IBarInternal)options).MenuForm != null && ((IBarInternal)options).MenuForm.Visible);
			// The options menu's first item takes the overridden text.
			Assert.Equal("Pick buttons", options.CommandLinks[0].Command.Text);
			_holder.UIStrings.Reset();
			Assert.Equal(defaultText, options.CommandLinks[0].Command.Text);
		}

		[Fact]
		public void CommandRunsFromLinkClickAndPerformClickAndStateQueryUpdatesOnIdle()
		{
			string clicked = "";
			// The holder-wide CommandClick fires for every command run, alongside each command's
			// own Click.
			_holder.CommandClick += (s, e) => clicked += e.Command.Text + ";";
			C1Command open = Cmd("Open"), bold = Cmd("Bold");
			Assert.Same(_holder, open.Owner);
			// Cmd adds its command to the holder, so two calls give a count of two.
			Assert.Equal(2, _holder.Commands.Count);
			var tb = new C1ToolBar { CommandHolder = _holder };
			tb.CommandLinks.Add(new C1CommandLink(open));
			tb.CommandLinks.Add(new C1CommandLink(bold));
			Form.Controls.Add(tb);
			Show();
			Input.Click(tb, Input.Mid(tb.CommandLinks[0]));
			bold.PerformClick();
			Assert.Equal("Open;Bold;", _ran);
			Assert.Equal("Open;Bold;", clicked);

			bold.CommandStateQuery += (s, e) => { e.Checked = true; e.Enabled = false; };
			open.CommandStateQuery += (s, e) => e.Visible = false;
			// State queries run on idle, so the loop pumps for up to three seconds until the
			// Checked state shows up.
			var until = DateTime.Now.AddSeconds(3);
			while (!bold.Checked && DateTime.Now < until)
			{
				Gate.Pump(1);
				System.Threading.Thread.Sleep(20);
			}
			Assert.True(bold.Checked);
			Assert.False(bold.Enabled);
			Assert.False(open.Visible);
			Gate.Pump();
			// A command that its query makes invisible drops its link from the toolbar's visible
			// links.
			Assert.False(((IBarInternal)tb).VisibleLinks.Contains(tb.CommandLinks[0]));
			bold.PerformClick();
			// Bold is now disabled, so PerformClick runs nothing and the log is unchanged.
			Assert.Equal("Open;Bold;", _ran);
		}
	}
}
