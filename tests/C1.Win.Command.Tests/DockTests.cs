// Tests of the toolbar dock: rows, dragging toolbars by their grip (within the dock, floating, docking back),
// the options drop-down of a toolbar, and the customizer.
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace C1.Win.Command.Tests
{
	public class DockTests : FormTest
	{
		private readonly C1CommandHolder _holder;
		private readonly C1CommandDock _dock;

		public DockTests()
		{
			_holder = C1CommandHolder.CreateCommandHolder(Form);
			_dock = new C1CommandDock { Dock = DockStyle.Top };
			Form.Controls.Add(_dock);
		}

		private C1ToolBar AddToolBar(string text, params string[] commands)
		{
			C1ToolBar tb = new C1ToolBar { CommandHolder = _holder, Text = text };
			foreach (string name in commands)
			{
				// The Name joins toolbar text and command text, so two toolbars may hold commands
				// with the same text.
				C1Command cmd = new C1Command { Text = name, Name = text + name };
				_holder.Commands.Add(cmd);
				tb.CommandLinks.Add(new C1CommandLink(cmd));
			}
			_dock.Controls.Add(tb);
			return tb;
		}

		// drags the control from the grab point: the pointer goes to each screen point (a real drag moves it)
		// and the control holding the capture (the toolbar, or the floating form that takes the drag over) gets
		// the mouse events there in its own coordinates
		private static void Drag(Control c, Point grab, params Point[] screenPoints)
		{
			// The pointer goes to the grab point first and the loop is pumped, so the press
			// happens where the pointer is.
			Cursor.Position = c.PointToScreen(grab);
			Gate.Pump(2);
			Input.Down(c, grab);
			foreach (Point p in screenPoints)
			{
				Cursor.Position = p;
				// The captor is looked up at every step because a toolbar pulled off the dock
				// hands the capture to its floating form mid-drag.
				Control to = Captor(c);
				Input.Call(to, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, to.PointToClient(p).X, to.PointToClient(p).Y, 0));
			}
			Control last = Captor(c);
			// The button is released only where capture remains; a drop back onto the dock can
			// leave no captor.
			if (last.Capture)
				Input.Up(last, last.PointToClient(screenPoints[screenPoints.Length - 1]));
		}

		private static Control Captor(Control c)
		{
			// FindForm is not called on a disposed control; the control itself is returned then.
			Form f = c.IsDisposed ? null : c.FindForm();
			return !c.Capture && f != null && f.Capture ? f : c;
		}

		// the texts of the links (only the checked ones if asked)
		private static string Texts(C1CommandLinks links, bool checkedOnly)
		{
			string s = "";
			foreach (C1CommandLink l in links)
				if (!checkedOnly || l.Command.Checked)
					s += l.Command.Text + ";";
			return s;
		}



		[Fact]
		public void ToolBarsLieInRowsAndMoveByTheGripWithinTheDockOffItAndBack()
		{
			C1ToolBar a = AddToolBar("A", "One", "Two");
			C1ToolBar b = AddToolBar("B", "Three");
			Show();
			// Both toolbars share one row without overlapping, and the dock is one toolbar high.
			Assert.Equal(a.Top, b.Top);
			Assert.False(a.Bounds.IntersectsWith(b.Bounds), a.Bounds + " " + b.Bounds);
			Assert.Equal(a.Height, _dock.Height);

			// within the dock: the first toolbar goes to a second row
			C1ToolBar first = a.Left < b.Left ? a : b, second = first == a ? b : a;
			// The target lies half a toolbar height plus 2 px below the row, which makes a second
			// row.
			Drag(first, new Point(3, first.Height / 2), _dock.PointToScreen(new Point(first.Left + 3, first.Bottom + first.Height / 2 + 2)));
			Assert.Same(_dock, first.Parent);
			Assert.True(first.Top >= second.Bottom, first.Bounds + " " + second.Bounds);
			Assert.Equal(2 * a.Height, _dock.Height);

			// off the dock: it floats in a caption form owned by the form
			Drag(first, new Point(3, first.Height / 2), Form.PointToScreen(new Point(300, 300)));
			FloatingCaptionForm caption = Assert.IsType<FloatingCaptionForm>(first.Parent);
			Assert.True(caption.Visible);
			Assert.True(caption.Bounds.Contains(Form.PointToScreen(new Point(300, 300))), caption.Bounds.ToString());
			Assert.Equal(a.Height, _dock.Height);

			// back onto the dock edge, by the caption of the floating form
			Drag(caption, new Point(10, 5), _dock.PointToScreen(new Point(200, 2)));
			Assert.Same(_dock, first.Parent);
			Assert.True(caption.IsDisposed || !caption.Visible);
			Assert.Equal(second.Top, first.Top);
			// Docked back, it joins the other toolbar's row to its right, and the dock shrinks to
			// one row again.
			Assert.True(first.Left >= second.Right, first.Bounds + " " + second.Bounds);
			Assert.Equal(second.Height, _dock.Height);
		}

		// clicks the options button of the toolbar, then "Add or Remove Buttons" in its drop-down
		private static void OpenAddRemove(C1ToolBar tb, out C1CommandMenu items, out Form sub)
		{
			C1CommandLink drop = null;
			foreach (C1CommandLink l in ((IBarInternal)tb).VisibleLinks)
				if (l is ToolBarCustomizeLink)
					drop = l;
			Input.Click(tb, Input.Mid(drop));
			C1CommandMenu options = (C1CommandMenu)drop.Command;
			Form popup = ((IBarInternal)options).MenuForm;
			Assert.True(popup != null && popup.Visible);
			C1CommandLink addRemove = options.CommandLinks[0];
			Assert.Equal("&Add or Remove Buttons", addRemove.Command.Text);
			Input.Click(popup, Input.Mid(addRemove));
			items = (C1CommandMenu)addRemove.Command;
			sub = ((IBarInternal)items).MenuForm;
			Assert.True(sub != null && sub.Visible);
		}

		private static C1CustomizerForm Customizer()
		{
			foreach (Form f in Application.OpenForms)
				if (f is C1CustomizerForm)
					return (C1CustomizerForm)f;
			return null;
		}

		[Fact]
		public void OptionsButtonHidesALinkAndResetToolbarBringsItBack()
		{
			C1ToolBar tb = AddToolBar("Standard", "One", "Two");
			Show();
			tb.CustomizeButton = true;
			Gate.Pump();
			OpenAddRemove(tb, out C1CommandMenu items, out Form sub);
			Assert.Equal("One;Two;", Texts(items.CommandLinks, true));

			// unchecking "Two" takes it off the toolbar
			Input.Click(sub, Input.Mid(items.CommandLinks[1]));
			Assert.Equal("One;", Texts(tb.CommandLinks, false));

			// the menu shows it unchecked; "Reset Toolbar" brings it back
			OpenAddRemove(tb, out items, out sub);
			Assert.Equal("One;", Texts(items.CommandLinks, true));
			// The entries are One, Two, then Reset at index 2.
			Assert.Equal(_holder.UIStrings[UIStringsEnum.CustomizeReset], items.CommandLinks[2].Command.Text);
			Input.Click(sub, Input.Mid(items.CommandLinks[2]));
			Assert.Equal("One;Two;", Texts(tb.CommandLinks, false));
			// A non-zero width shows the restored link was laid out again, not only put back in
			// the list.
			Assert.True(tb.CommandLinks[1].Bounds.Width > 0);
		}

		/// <summary>
		/// Searches depth first and returns the first match, or null if there is none.
		/// </summary>
		private static T Find<T>(Control parent, System.Func<T, bool> match) where T : Control
		{
			foreach (Control c in parent.Controls)
			{
				T t = c as T;
				if (t != null && match(t))
					return t;
				t = Find(c, match);
				if (t != null)
					return t;
			}
			return null;
		}

		[Fact]
		public void CustomizerHidesAndShowsToolBarsAndCreatesANamedOneKeptInTheLayout()
		{
			C1ToolBar tb = AddToolBar("Standard", "One");
			Show();
			string before = _holder.Layout;
			_holder.Customize();
			Gate.Pump();
			C1CustomizerForm customizer = Customizer();
			Assert.True(customizer != null && customizer.Visible);
			CheckedListBox list = Find<CheckedListBox>(customizer, x => true);
			Assert.Equal("Standard", list.Items[0]);
			Assert.True(list.GetItemChecked(0));
			list.SetItemChecked(0, false);
			Gate.Pump();
			Assert.False(tb.Visible);
			list.SetItemChecked(0, true);
			Assert.True(tb.Visible);

			// "New..." asks for the name and puts the toolbar into the dock
			Timer answer = new Timer { Interval = 50 };
			answer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					if (f is C1NewToolbarForm && f.Visible)
					{
						answer.Stop();
						Find<TextBox>(f, x => true).Text = "Mine";
						((C1NewToolbarForm)f).AcceptButton.PerformClick();
						return;
					}
				}
			};
			answer.Start();
			Find<Button>(customizer, x => x.Text == "&New...").PerformClick();
			answer.Dispose();
			Gate.Pump();
			C1ToolBar mine = Find<C1ToolBar>(_dock, x => x.Text == "Mine");
			Assert.NotNull(mine);
			Assert.True(mine.Visible);
			Assert.Equal("Standard;Mine;", string.Join("", System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<string>(list.Items), x => x + ";")));
			// Hiding Standard after adding Mine makes the saved layout differ from before.
			list.SetItemChecked(0, false);
			customizer.Close();
			Gate.Pump();
			string after = _holder.Layout;
			Assert.True(after.Contains("text=\"Mine\" visible=\"True\""), after);

			// the layout brings the state back
			_holder.Layout = before;
			Assert.True(tb.Visible);
			// The later layout hides Standard again and keeps Mine, so the dock holds exactly the
			// two toolbars.
			_holder.Layout = after;
			Assert.False(tb.Visible);
			Assert.Equal(2, _dock.Controls.Count);
			Assert.True(mine.Visible && mine.Parent == _dock);
		}

		[Fact]
		public void CustomizeOptionsLimitTheOptionsMenuAndTheCustomizer()
		{
			C1ToolBar tb = AddToolBar("Standard", "One", "Two");
			// With only these flags the items show disabled, and clicking one leaves the toolbar
			// unchanged.
			tb.CustomizeOptions = CustomizeOptionsFlags.AllowAddItem | CustomizeOptionsFlags.HideCustomizeOption;
			Show();
			tb.CustomizeButton = true;
			Gate.Pump();
			OpenAddRemove(tb, out C1CommandMenu items, out Form sub);
			Assert.Equal("One;Two;Reset;", Texts(items.CommandLinks, false));
			Assert.False(items.CommandLinks[0].Command.Enabled);
			Input.Click(sub, Input.Mid(items.CommandLinks[0]));
			Assert.Equal("One;Two;", Texts(tb.CommandLinks, false));
			BarAddIn.PopDownAll(false);

			// the customizer does not hide a toolbar that may not be deleted
			_holder.Customize();
			Gate.Pump();
			CheckedListBox list = Find<CheckedListBox>(Customizer(), x => true);
			// A toolbar that may not be deleted snaps its check back on.
			list.SetItemChecked(0, false);
			Assert.True(list.GetItemChecked(0));
			Assert.True(tb.Visible);
			Customizer().Close();
		}


		[Fact]
		public void CommandDraggedFromTheCustomizersCommandsPageLandsWhereItIsDropped()
		{
			C1ToolBar tb = AddToolBar("Standard", "One", "Two");
			_holder.Commands.Add(new C1Command { Text = "Print", Name = "StandardPrint" });
			// One category puts all three commands on one bar of the commands page, with Print at
			// index 2.
			foreach (C1Command c in _holder.Commands)
				c.Category = "File";
			Show();
			_holder.Customize();
			Gate.Pump();
			C1CustomizerForm customizer = Customizer();
			TabControl tabs = Find<TabControl>(customizer, x => true);
			// the controls of both pages lie on their page, where the user sees and clicks them
			foreach (TabPage page in tabs.TabPages)
				foreach (Control c in page.Controls)
					Assert.True(page.ClientRectangle.Contains(c.Bounds), c.Text + " " + c.Bounds + " on " + page.ClientSize);
			tabs.SelectedIndex = 1;
			Gate.Pump();
			C1ToolBar commands = Find<C1ToolBar>(customizer, x => x != tb);
			C1CommandLink print = commands.CommandLinks[2];
			Assert.Equal("Print", print.Command.Text);

			// press on Print, move onto Two and release: while the button is held, the X server sends the pointer
			// events to the commands bar, and Mono hands them to the dragger that holds the capture in the bar's
			// coordinates
			Point down = commands.PointToScreen(Input.Mid(print));
			Cursor.Position = down;
			Input.Down(commands, Input.Mid(print));
			// The dragger control is read from a private static field so mouse messages can be
			// posted to it directly.
			Control dragger = (Control)typeof(CommandLinkDragger).GetField("_ldd", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
			Point onTwo = tb.PointToScreen(Input.Mid(tb.CommandLinks[1]));
			// The pointer passes the press point and a point 8 px on before reaching Two, as a
			// real drag moves through points between.
			foreach (Point screen in new[] { down, new Point(down.X + 8, down.Y), onTwo })
			{
				Cursor.Position = screen;
				Point p = commands.PointToClient(screen);
				// 0x200 is WM_MOUSEMOVE with wParam 1 for the left button held. x is masked to 16
				// bits so a negative x, e.g. -3 as 0xFFFD, does not spill into the y word.
				Input.Post(dragger, 0x200, (System.IntPtr)1, (System.IntPtr)((p.Y << 16) | (p.X & 0xFFFF)));
			}
			Point up = commands.PointToClient(onTwo);
			// 0x202 is WM_LBUTTONUP at the drop point, in the bar's coordinates.
			Input.Post(dragger, 0x202, System.IntPtr.Zero, (System.IntPtr)((up.Y << 16) | (up.X & 0xFFFF)));
			Assert.Equal("One;Print;Two;", Texts(tb.CommandLinks, false));
			// The dragged command is copied; the commands bar still holds all three.
			Assert.Equal(3, commands.CommandLinks.Count);
			customizer.Close();
		}

		[Fact]
		public void DockHoldsEitherToolBarsOrDockingTabs()
		{
			AddToolBar("Standard", "One");
			C1DockingTab refused = new C1DockingTab();
			Assert.IsType<System.InvalidOperationException>(Gate.Error(() => _dock.Controls.Add(refused)));
			// the refused tab is not left in the dock, which still takes toolbars
			Assert.False(_dock.Controls.Contains(refused));
			AddToolBar("Edit", "Two");
			C1CommandDock tabs = new C1CommandDock { Dock = DockStyle.Left };
			tabs.Controls.Add(new C1DockingTab());
			// A dock holding a docking tab refuses toolbars.
			Assert.IsType<System.InvalidOperationException>(Gate.Error(() => tabs.Controls.Add(new C1ToolBar())));
			// This dock is never added to the form, so it is disposed here.
			tabs.Dispose();
		}
	}
}
