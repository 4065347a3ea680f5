// Tests of the MDI window list, the MDI system buttons and the window selector, menu merging of MDI children.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Command;
using Xunit;

namespace C1.Win.Command.Tests
{
	/// <summary>
	/// Every test starts from an MDI container whose main menu has one top link, the Window menu,
	/// holding a single MDI list command. The helpers add children, open that menu and answer the
	/// selector dialog.
	/// </summary>
	public class MdiTests : FormTest
	{
		private readonly C1CommandHolder _holder;
		private readonly C1MainMenu _menu;
		private readonly C1CommandMenu _window;
		private readonly C1CommandMdiList _list;

		/// <summary>
		/// Both commands go into the holder before any links to them are made. The Window link must
		/// stay at index 0 of the main menu: OpenWindowMenu clicks it there, and the merge test
		/// sets its MergeOrder there.
		/// </summary>
		public MdiTests()
		{
			Form.IsMdiContainer = true;
			_holder = C1CommandHolder.CreateCommandHolder(Form);
			_window = new C1CommandMenu { Text = "&Window" };
			_holder.Commands.Add(_window);
			_list = new C1CommandMdiList();
			_holder.Commands.Add(_list);
			_window.CommandLinks.Add(new C1CommandLink(_list));
			_menu = new C1MainMenu();
			_menu.CommandLinks.Add(new C1CommandLink(_window));
			Form.Controls.Add(_menu);
		}

		/// <summary>
		/// The parent is shown before the children. Each child's Show makes it the active one, so
		/// the last child, Doc n, ends up active. The pump lets activation settle before the caller
		/// asserts.
		/// </summary>
		private Form[] Children(int n)
		{
			Show();
			var forms = new Form[n];
			for (int i = 0; i < n; i++)
			{
				forms[i] = new Form { Text = "Doc" + (i + 1), MdiParent = Form };
				forms[i].Show();
			}
			Gate.Pump();
			return forms;
		}


		/// <summary>
		/// The drop-down is a separate form read through IBarInternal. Item clicks must target it,
		/// because the expanded links are laid out there.
		/// </summary>
		private Form OpenWindowMenu()
		{
			Input.Click(_menu, Input.Mid(_menu.CommandLinks[0]));
			Form popup = ((IBarInternal)_window).MenuForm;
			Assert.True(popup != null && popup.Visible);
			return popup;
		}

		[Fact]
		public void MdiListListsChildrenAndActivatesTheChosenOne()
		{
			// Doc3 is active, being the last one shown.
			Form[] docs = Children(3);
			Assert.Same(docs[2], Form.ActiveMdiChild);
			Form popup = OpenWindowMenu();
			// The list expands into one link per child, in the order they were created. Each text
			// is "&n" plus two spaces plus the child's text.
			Assert.Equal("&1  Doc1,&2  Doc2,&3  Doc3", Texts(_window.CommandLinks));
			Input.Click(popup, Input.Mid(_window.CommandLinks[0]));
			Assert.Same(docs[0], Form.ActiveMdiChild);
		}

		[Fact]
		public void MdiListSkipsHiddenChildrenUnlessListHiddenAndStaysOutOfToolBars()
		{
			Form[] docs = Children(3);
			// Hiding Doc2 drops it from the list. The numbers stay consecutive, so Doc3 gets &2.
			docs[1].Hide();
			Gate.Pump();
			Form popup = OpenWindowMenu();
			Assert.Equal("&1  Doc1,&2  Doc3", Texts(_window.CommandLinks));
			Input.Click(popup, Input.Mid(_window.CommandLinks[0]));
			Assert.Single(_window.CommandLinks.Cast<C1CommandLink>()); // the list is taken out when the menu closes
			// With ListHidden set, the hidden child is listed again in its place.
			_list.ListHidden = true;
			OpenWindowMenu();
			Assert.Equal("&1  Doc1,&2  Doc2,&3  Doc3", Texts(_window.CommandLinks));

			var bar = new C1ToolBar();
			Form.Controls.Add(bar);
			Exception refused = null;
			// The exception is caught rather than allowed to fail the test, so the assertion can
			// check its type.
			try { bar.CommandLinks.Add(new C1CommandLink(_list)); }
			catch (Exception e) { refused = e; }
			Assert.IsType<C1CommandException>(refused);
		}

		// Answers the selector dialog as a user would: picks the window at the index, or cancels (-1).
		private void AnswerSelector(int index, Action<string[]> seen)
		{
			// The handler is attached to Shown, so the answer comes only once the dialog is up.
			// Each call adds another handler; the tests call it once.
			_list.BeforeSelectWindow += delegate (object s, BeforeSelectWindowEventArgs e)
			{
				var dlg = (C1SelectMdiChildForm)e.SelectWindowForm;
				dlg.Shown += delegate
				{
					// Collects the texts the dialog lists, before any choice is made.
					seen(dlg.WindowsList.Items.Cast<object>().Select(o => o.ToString()).ToArray());
					if (index < 0)
						dlg.ButtonCancel.PerformClick();
					else
					{
						dlg.WindowsList.SelectedIndex = index;
						dlg.ButtonOk.PerformClick();
					}
				};
			};
		}

		[Fact]
		public void MoreWindowsOpensSelectorAndChosenWindowIsActivated()
		{
			// With four children and at most two items, the menu asserted below shows Doc1, the
			// active Doc4 and a third link, "More &Windows...".
			_list.MaxItems = 2;
			Form[] docs = Children(4);
			string[] listed = null;
			AnswerSelector(1, s => listed = s);
			Form popup = OpenWindowMenu();
			Assert.Equal("&1  Doc1,&2  Doc4,More &Windows...", Texts(_window.CommandLinks));
			// The third link opens the selector. It lists all four children by their plain text,
			// and index 1 picks Doc2.
			Input.Click(popup, Input.Mid(_window.CommandLinks[2]));
			Assert.Equal(new[] { "Doc1", "Doc2", "Doc3", "Doc4" }, listed);
			Assert.Same(docs[1], Form.ActiveMdiChild);
		}

		[Fact]
		public void ShowSelectorWindowInCodeAndCancelKeepsActiveChild()
		{
			Form[] docs = Children(2);
			string[] listed = null;
			AnswerSelector(-1, s => listed = s);
			// Opened from code; the dialog still lists both children. Cancelling leaves Doc2, the
			// last shown, active.
			_list.ShowSelectorWindow();
			Assert.Equal(new[] { "Doc1", "Doc2" }, listed);
			Assert.Same(docs[1], Form.ActiveMdiChild);
		}

		private C1ToolBar SysButtons()
		{
			// Null when the main menu holds no toolbar with that text. The tests use this to check
			// that the buttons are gone.
			return _menu.Controls.OfType<C1ToolBar>().FirstOrDefault(t => t.Text == "MDISysMenu");
		}

		// Clicks the system button of the maximized child that runs the named command, through the message queue as a
		// real click comes (Mono focuses the control that a WM_LBUTTONDOWN reaches when it can be selected).
		private void ClickSysButton(string name)
		{
			C1ToolBar bar = SysButtons();
			Assert.True(bar != null && bar.Visible);
			// The command names are "cmd" followed by the button name, such as cmdRestore. A zero
			// width would mean the button had not been laid out.
			C1CommandLink link = bar.CommandLinks.Cast<C1CommandLink>().Single(l => l.Command.Name == "cmd" + name);
			Assert.True(link.Bounds.Width > 0);
			Point p = Input.Mid(link);
			Input.Move(bar, p);
			// lParam holds y in the high word and x in the low word. For the point (30, 8) it is 8
			// << 16 | 30 = 524318. wParam 1 marks the left button as down.
			Input.Post(bar, 0x201, (IntPtr)1, (IntPtr)(p.Y << 16 | p.X)); // WM_LBUTTONDOWN
			Input.Post(bar, 0x202, IntPtr.Zero, (IntPtr)(p.Y << 16 | p.X)); // WM_LBUTTONUP
		}

		[Fact]
		public void MaximizedChildShowsSystemButtonsThatActOnIt()
		{
			Form[] docs = Children(2);
			docs[1].WindowState = FormWindowState.Maximized;
			Gate.Pump();
			// Maximizing a child puts the system menu link at index 0 of the parent's main menu.
			Assert.Equal("_popSysMenu", _menu.CommandLinks[0].Command.Name);
			ClickSysButton("Restore");
			Assert.Equal(FormWindowState.Normal, docs[1].WindowState);
			Assert.Same(docs[1], Form.ActiveMdiChild);
			Assert.Null(SysButtons());
			Assert.NotEqual("_popSysMenu", _menu.CommandLinks[0].Command?.Name);

			docs[1].WindowState = FormWindowState.Maximized;
			Gate.Pump();
			ClickSysButton("Minimize");
			Assert.Equal(FormWindowState.Minimized, docs[1].WindowState);

			docs[1].WindowState = FormWindowState.Maximized;
			// Activate makes docs[1] the active child again, so the buttons act on it.
			docs[1].Activate();
			Gate.Pump();
			ClickSysButton("Close");
			// Closing the maximized child activates the other one, which comes up maximized.
			// Closing that one too removes the buttons and the system menu link.
			Assert.True(docs[1].IsDisposed);
			// the next child comes up maximized: the buttons now act on it
			Assert.Same(docs[0], Form.ActiveMdiChild);
			Assert.Equal(FormWindowState.Maximized, docs[0].WindowState);
			ClickSysButton("Close");
			Assert.True(docs[0].IsDisposed);
			Assert.Null(SysButtons());
			Assert.Empty(_menu.CommandLinks.Cast<C1CommandLink>().Where(l => l.Command?.Name == "_popSysMenu"));
		}

		private static string Texts(C1CommandLinks links)
		{
			// The texts are joined by commas with no spaces, so expected strings are written as
			// "a,b,c".
			return string.Join(",", links.Cast<C1CommandLink>().Select(l => l.Command.Text));
		}

		// Shows an MDI child whose holder has a main menu of the given menus (text, merge type, merge order, item).
		private Form MenuChild(string text, params Tuple<string, MenuMerge, int, string>[] menus)
		{
			// Each child gets its own holder and main menu. A tuple gives the menu text, merge
			// type, merge order and one item text, or null for an empty menu.
			var doc = new Form { Text = text, MdiParent = Form };
			C1CommandHolder ch = C1CommandHolder.CreateCommandHolder(doc);
			var mm = new C1MainMenu();
			foreach (var m in menus)
			{
				var menu = new C1CommandMenu { Text = m.Item1 };
				ch.Commands.Add(menu);
				if (m.Item4 != null)
					menu.CommandLinks.Add(new C1CommandLink(new C1Command { Text = m.Item4 }));
				mm.CommandLinks.Add(new C1CommandLink(menu) { MergeType = m.Item2, MergeOrder = m.Item3 });
			}
			doc.Controls.Add(mm);
			doc.Show();
			Gate.Pump();
			Assert.Same(doc, Form.ActiveMdiChild);
			// The child's own main menu is hidden while its menus are merged into the parent's.
			Assert.False(mm.Visible);
			return doc;
		}

		[Fact]
		public void ActiveChildMenuMergesIntoParentMenuAndUnmergesOnClose()
		{
			// parent: File (MergeItems, order 0) holding Open, Window (order 10), Help (Replace, order 20)
			var file = new C1CommandMenu { Text = "&File" };
			var help = new C1CommandMenu { Text = "&Help" };
			_holder.Commands.Add(file);
			_holder.Commands.Add(help);
			file.CommandLinks.Add(new C1CommandLink(new C1Command { Text = "&Open" }));
			// Set while index 0 is still the Window link; after the Insert below, index 0 is File.
			_menu.CommandLinks[0].MergeOrder = 10;
			_menu.CommandLinks.Insert(0, new C1CommandLink(file) { MergeType = MenuMerge.MergeItems });
			_menu.CommandLinks.Add(new C1CommandLink(help) { MergeType = MenuMerge.Replace, MergeOrder = 20 });
			Show();

			// File (MergeItems, order 0) adds Save to the parent's File after Open. Edit (Add,
			// order 5) goes between File (0) and Window (10).
			Form doc1 = MenuChild("Doc1", Tuple.Create("&File", MenuMerge.MergeItems, 0, "&Save"), Tuple.Create("&Edit", MenuMerge.Add, 5, (string)null));
			Assert.Equal("&File,&Edit,&Window,&Help", Texts(_menu.CommandLinks));
			Assert.Equal("&Open,&Save", Texts(((C1CommandMenu)_menu.CommandLinks[0].Command).CommandLinks));

			// another child becomes active: the first one's menu goes, the new one's comes in
			Form doc2 = MenuChild("Doc2", Tuple.Create("&About", MenuMerge.Replace, 20, (string)null));
			// About (Replace, order 20) takes Help's place, and Doc1's Edit leaves with Doc1's
			// activation. The File command object stays the same.
			Assert.Equal("&File,&Window,&About", Texts(_menu.CommandLinks));
			Assert.Same(file, _menu.CommandLinks[0].Command);

			// When Doc2 closes, Doc1 is active again and its merge comes back.
			doc2.Close();
			Gate.Pump();
			Assert.Same(doc1, Form.ActiveMdiChild);
			Assert.Equal("&File,&Edit,&Window,&Help", Texts(_menu.CommandLinks));

			// With no children left, the parent's own menu returns, and File holds only Open
			// again.
			doc1.Close();
			Gate.Pump();
			Assert.Equal("&File,&Window,&Help", Texts(_menu.CommandLinks));
			Assert.Equal("&Open", Texts(file.CommandLinks));
			Assert.Same(file, _menu.CommandLinks[0].Command);
		}
	}
}
