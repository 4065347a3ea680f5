// Tests of docking: dragging pages and docking tabs out (floating) and onto the docking guide, the docking manager's events,
// Float in code, auto-hide with the pin and the slide, the splitters between docked tabs and at the dock's edge, proportional
// resizing, and saving/restoring the layout.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.Command;
using Xunit;
using static C1.Win.Command.Tests.Input;

namespace C1.Win.Command.Tests
{
	/// <summary>
	/// Each test gets a fresh form from FormTest, and any open menus and the form are disposed
	/// after it.
	/// </summary>
	public class DockingTests : FormTest
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so the cursor is parked again before every
		/// one.
		/// </summary>
		public DockingTests()
		{
			// Xvfb's pointer is parked in a corner no window reaches: it sends no moves of its own to the floating form
			Cursor.Position = new Point(1279, 1023);
		}

		/// <summary>
		/// Builds a 200 by 150 dock on the given side holding one auto-hiding tab with one page per
		/// text, in order. The form is not shown, so callers call Show after any further setup.
		/// </summary>
		private C1CommandDock AddDock(DockStyle side, params string[] pages)
		{
			var dock = new C1CommandDock { Dock = side, Width = 200, Height = 150 };
			var tab = new C1DockingTab { CanAutoHide = true };
			foreach (string p in pages)
				tab.TabPages.Add(new C1DockingTabPage { Text = p });
			dock.Controls.Add(tab);
			Form.Controls.Add(dock);
			return dock;
		}

		/// <summary>
		/// Takes the dock's first control, where AddDock puts the tab; once the tab floats away the
		/// dock is empty and this index fails.
		/// </summary>
		private C1DockingTab TabOf(C1CommandDock dock) => (C1DockingTab)dock.Controls[0];

		// presses on a point of the control, drags out of it; the floating form that follows the pointer is handed back
		private FloatingDockForm StartDrag(Control c, Point p)
		{
			Input.Down(c, p);
			// The drag moves 250 pixels down and right with the button held, out of the source.
			// The test then expects exactly one owned form, the floating one.
			Drag(c, new Point(p.X + 250, p.Y + 250));
			Assert.Single(Form.OwnedForms);
			return (FloatingDockForm)Form.OwnedForms[0];
		}

		private static void DropAt(FloatingDockForm fl, Point screen)
		{
			// The floating form moves with the drag, so the screen point is converted through it
			// at each step.
			Drag(fl, fl.PointToClient(screen));
			Input.Up(fl, fl.PointToClient(screen));
		}

		[Fact]
		public void DraggingACaptionOutOfItsDockFloatsTheDockingTab()
		{
			var left = AddDock(DockStyle.Left, "A");
			var tab = TabOf(left);
			tab.ShowCaption = true;
			var mgr = new C1DockingManager { ParentContainer = Form };
			string log = "";
			mgr.Dragging += (s, e) => log += "Dragging;";
			mgr.Floating += (s, e) => log += "Floating;";
			mgr.Dragged += (s, e) => log += "Dragged;";
			Show();
			var page = tab.TabPages[0];
			// Dragging by the caption moves the whole tab: after the drop the floating form is its
			// parent and the dock has no controls. The manager reports Dragging, Floating, Dragged
			// in that order.
			var fl = StartDrag(page, Center(page.CaptionRect));
			DropAt(fl, Form.PointToScreen(new Point(500, 300)));
			Assert.Equal("Dragging;Floating;Dragged;", log);
			Assert.True(tab.Floating);
			Assert.Same(fl, tab.Parent);
			Assert.True(fl.Visible);
			Assert.Empty(left.Controls);
		}

		[Fact]
		public void DroppingOnTheGuideDocksThePageAsATabOrAtTheSideAnchor()
		{
			var left = AddDock(DockStyle.Left, "A", "B");
			var right = AddDock(DockStyle.Right, "C");
			// With the VS2010 style on both docks, the drag must show both the primary and the
			// secondary guide.
			left.DockingStyle = right.DockingStyle = DockingStyle.VS2010;
			var tab = TabOf(left);
			var rtab = TabOf(right);
			rtab.CanMoveTabs = true;
			Show();
			var b = tab.TabPages[1];
			var fl = StartDrag(tab, Center(b.TabRect));
			Drag(fl, fl.PointToClient(rtab.PointToScreen(Center(rtab.ClientRectangle))));
			var guide = FloatingDockForm.SecondaryIndicator;
			Assert.True(guide.Visible && FloatingDockForm.PrimaryIndicator.Visible);
			// Dropping on the secondary guide's centre disposes the floating form and appends B to
			// the right tab after C.
			DropAt(fl, rtab.PointToScreen(Center(guide.CenterBounds)));
			Assert.True(fl.IsDisposed);
			Assert.Same(rtab, b.Parent);
			Assert.Equal(new[] { "A" }, Names(tab));
			Assert.Equal(new[] { "C", "B" }, Names(rtab));

			fl = StartDrag(rtab, Center(b.TabRect));
			Drag(fl, fl.PointToClient(Form.PointToScreen(new Point(400, 300))));
			DropAt(fl, Form.PointToScreen(Center(FloatingDockForm.PrimaryIndicator.BottomBounds)));
			// The page sits in a tab inside the new dock, so b.Parent.Parent is that dock, which
			// must sit at the bottom of the form.
			var bottom = (C1CommandDock)b.Parent.Parent;
			Assert.Equal(DockStyle.Bottom, bottom.Dock);
			Assert.Equal(new[] { "C" }, Names(rtab));
			Assert.False(FloatingDockForm.PrimaryIndicator.Visible);
		}

		[Fact]
		public void TheManagersAnswersDecideWhereADropGoes()
		{
			var left = AddDock(DockStyle.Left, "A", "B", "D");
			var right = AddDock(DockStyle.Right, "C");
			left.DockingStyle = right.DockingStyle = DockingStyle.VS2010;
			var tab = TabOf(left);
			var rtab = TabOf(right);
			rtab.CanMoveTabs = true;
			var mgr = new C1DockingManager { ParentContainer = Form };
			bool cancelFloat = true;
			AllowDropEventArgs allow = null;
			// Clears every diamond bit from the enabled anchors, so the secondary guide offers no
			// zone.
			mgr.QueryEnabledAnchors += (s, e) => e.Anchors &= ~Anchors.DiamondAll;
			// Keeps the last query and refuses only bottom drops.
			mgr.QueryAllowDrop += (s, e) => { allow = e; e.Cancel = e.TargetDockStyle == DockStyle.Bottom; };
			mgr.Floating += (s, e) => e.Cancel = cancelFloat;
			Show();
			var b = tab.TabPages[1];

			// the centre anchor is disabled, the bottom anchor refused, floating cancelled: the page goes back
			var fl = StartDrag(tab, Center(b.TabRect));
			DropAt(fl, rtab.PointToScreen(Center(rtab.ClientRectangle)));
			Assert.Equal(DockZone.None, FloatingDockForm.SecondaryIndicator.CurrentZone);
			fl = StartDrag(tab, Center(b.TabRect));
			// The refused bottom drop, with floating cancelled, sends B back to its tab and leaves
			// no floating form.
			DropAt(fl, Form.PointToScreen(Center(FloatingDockForm.PrimaryIndicator.BottomBounds)));
			Assert.NotNull(allow);
			Assert.Equal(DockStyle.Bottom, allow.TargetDockStyle);
			Assert.Same(tab, b.Parent);
			Assert.Equal(new[] { "A", "D", "B" }, Names(tab)); // it comes back as the last page
			Assert.Equal(new[] { "C" }, Names(rtab));
			Assert.Empty(Form.OwnedForms);

			// floating allowed: the refused anchor floats the page
			cancelFloat = false;
			fl = StartDrag(tab, Center(b.TabRect));
			// Once floating is allowed, the same refused drop floats B, and B's owner reports
			// Floating.
			DropAt(fl, Form.PointToScreen(Center(FloatingDockForm.PrimaryIndicator.BottomBounds)));
			Assert.True(b.Owner.Floating);
			Assert.Equal(new[] { "A", "D" }, Names(tab));
		}

		[Fact]
		public void FloatInCodeFloatsAPageOrTheWholeTabWithTheManagersWindowOptions()
		{
			var left = AddDock(DockStyle.Left, "A", "B");
			var tab = TabOf(left);
			var mgr = new C1DockingManager { ParentContainer = Form };
			// Options set on the manager apply to the floating window it creates, and
			// FloatingWindowCreated hands that window back.
			mgr.FloatingWindowOptions.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			Form created = null;
			mgr.FloatingWindowCreated += (s, e) => created = e.Form;
			Show();
			var b = tab.TabPages[1];
			b.Float(300, 200);
			var fl = Assert.IsType<FloatingDockForm>(created);
			Assert.True(fl.Visible);
			Assert.Equal(new Point(300, 200), fl.Location);
			Assert.Equal(FormBorderStyle.FixedToolWindow, fl.FormBorderStyle);
			Assert.True(b.Owner.Floating);
			Assert.Equal(new[] { "A" }, Names(tab));

			created = null;
			// Floating the last remaining page floats the whole tab: the new window becomes the
			// tab's parent and the dock empties.
			tab.TabPages[0].Float();
			Assert.Same(created, tab.Parent);
			Assert.True(tab.Floating);
			Assert.Empty(left.Controls);
		}

		/// <summary>
		/// Pumps one round at a time until ms milliseconds of wall-clock time pass, so that timers
		/// can fire; Wait(700) gives the slide timer room to run.
		/// </summary>
		private static void Wait(int ms)
		{
			var end = DateTime.Now.AddMilliseconds(ms);
			while (DateTime.Now < end)
				Gate.Pump(1);
		}

		[Fact]
		public void ThePinAutoHidesTheTabHoveringItsTabSlidesItOutAndPinningDocksItBack()
		{
			var left = AddDock(DockStyle.Left, "A", "B");
			var tab = TabOf(left);
			tab.ShowCaption = true;
			Show();
			int width = left.Width;
			var a = tab.TabPages[0];
			var b = tab.TabPages[1];
			// The pin on page A auto-hides the whole tab: the dock narrows to a strip under 30
			// pixels, and B is not yet on a slide panel.
			Input.Click(a, Center(a.PinRect));
			Assert.True(tab.AutoHiding);
			Assert.True(left.Width < 30, "the dock shrinks to a strip of tabs at the form's edge");
			Assert.IsNotType<AutoHidePanel>(b.Parent);

			// hovering: the pointer rests on the tab, the slide timer reads where it is
			Cursor.Position = tab.PointToScreen(Center(b.TabRect));
			Input.Move(tab, Center(b.TabRect));
			Wait(700);
			var slide = Assert.IsType<AutoHidePanel>(b.Parent);
			Assert.True(slide.Visible);
			// The slide opens at the dock's right edge and is wider than the dock's original 200
			// pixels.
			Assert.Equal(left.Right, slide.Left);
			Assert.True(slide.Width > 200);

			Input.Move(b, Center(b.PinRect));
			// B's pin on the slide docks the tab back. The panel hides, the dock regains its
			// earlier width, and the tab fills its client area.
			Input.Click(b, Center(b.PinRect));
			Assert.False(tab.AutoHiding);
			Assert.Same(tab, b.Parent);
			Assert.False(slide.Visible);
			Assert.Equal(width, left.Width);
			Assert.Equal(left.ClientSize, tab.Size);
		}

		// presses on the splitter at the bottom edge of the tab and drags it by dy
		private static void Split(C1DockingTab tab, int dy)
		{
			// Presses two pixels above the tab's bottom edge. If a splitter drag starts, its
			// overlay takes the move and release at vertical offset dy; otherwise the press is
			// released where it began.
			Input.Down(tab, new Point(100, tab.Height - 2));
			var overlay = C1DockingTab.CurrentSplitterState;
			if (overlay.Active)
			{
				Input.Move(overlay, new Point(0, dy));
				Input.Up(overlay, new Point(0, dy));
			}
			else
				Input.Up(tab, new Point(100, tab.Height - 2));
		}

		[Fact]
		public void TheSplitterBetweenDockedTabsResizesThemUnlessTheManagerCancels()
		{
			var left = AddDock(DockStyle.Left, "A");
			var t2 = new C1DockingTab();
			t2.TabPages.Add(new C1DockingTabPage { Text = "B" });
			// The two tabs are stacked in one left dock, with the splitter at t1's bottom.
			left.Controls.Add(t2);
			var mgr = new C1DockingManager { ParentContainer = Form };
			string log = "";
			bool cancelResizing = true, cancelResize = false;
			mgr.Resizing += (s, e) => { log += "Resizing " + e.Side + ";"; e.Cancel = cancelResizing; };
			mgr.Resize += (s, e) => { log += "Resize " + e.NewSize.Height + ";"; e.Cancel = cancelResize; };
			Show();
			var t1 = TabOf(left);
			int h1 = t1.Height, h2 = t2.Height;
			Split(t1, -100);
			// With Resizing cancelled, no splitter drag starts, and only "Resizing Bottom" is
			// logged.
			Assert.False(C1DockingTab.CurrentSplitterState.Active);
			cancelResizing = false;
			cancelResize = true;
			// Resizing is allowed but Resize is cancelled: the drag proposes h1 - 100, yet t1
			// keeps h1.
			Split(t1, -100);
			Assert.Equal(h1, t1.Height);
			cancelResize = false;
			Split(t1, -100);
			// Three Resizing entries, one per Split, and a Resize only for the two that passed
			// Resizing. With h1 = 300 each Resize entry reads "Resize 200".
			Assert.Equal($"Resizing Bottom;Resizing Bottom;Resize {h1 - 100};Resizing Bottom;Resize {h1 - 100};", log);
			// The 100 pixels move between the tabs: t1 loses them, t2 gains them, and the two stay
			// adjacent.
			Assert.Equal(h1 - 100, t1.Height);
			Assert.Equal(h2 + 100, t2.Height);
			Assert.Equal(t1.Bottom, t2.Top);
		}

		[Fact]
		public void TheSplitterOnTheDocksInnerEdgeResizesTheDockAndItsTab()
		{
			var left = AddDock(DockStyle.Left, "A");
			var mgr = new C1DockingManager { ParentContainer = Form };
			ResizeEventArgs resize = null;
			mgr.Resize += (s, e) => resize = e;
			Show();
			var tab = TabOf(left);
			int width = left.Width;
			// Pressing two pixels inside the tab's right edge grabs the dock's inner splitter, and
			// the overlay takes a 60-pixel move to the right.
			Input.Down(tab, new Point(tab.Width - 2, 100));
			var overlay = C1DockingTab.CurrentSplitterState;
			Input.Move(overlay, new Point(60, 0));
			Input.Up(overlay, new Point(60, 0));
			Assert.Same(left, resize.Control);
			left.PerformLayout(); // the next layout keeps the width: the tab took it
			Assert.Equal(width + 60, left.Width);
			Assert.Equal(left.ClientSize, tab.Size);
		}

		[Fact]
		public void ProportionalResizingKeepsTheDocksShareOfTheForm()
		{
			var left = AddDock(DockStyle.Left, "A");
			var bottom = AddDock(DockStyle.Bottom, "B");
			Show();
			Size client = Form.ClientSize;
			int w = left.Width, h = bottom.Height;
			// The manager is created after the form is shown, so the sizes read above are the
			// baseline.
			new C1DockingManager { ParentContainer = Form, ResizingMode = ResizingMode.Proportional };
			Form.Size = new Size(1000, 700);
			Gate.Pump();
			// One pixel of rounding is allowed. A 200-pixel dock on a 784-wide client grown to 984
			// expects 200 * 984 / 784 = 251 in integer division, so 250 to 252 pass.
			Assert.InRange(left.Width - w * Form.ClientSize.Width / client.Width, -1, 1);
			Assert.InRange(bottom.Height - h * Form.ClientSize.Height / client.Height, -1, 1);
			Assert.Equal(left.ClientSize, TabOf(left).Size);
			Assert.Equal(bottom.ClientSize, TabOf(bottom).Size);
		}

		// the same named docks, tabs and pages on a form
		private static void Build(Form form)
		{
			foreach (var side in new[] { DockStyle.Left, DockStyle.Right })
			{
				string n = side.ToString();
				// Names follow the side, giving "LeftDock", "LeftTab" and pages "Left0" to
				// "Left2"; each page's text equals its name, so Names can compare by text.
				var dock = new C1CommandDock { Name = n + "Dock", Dock = side };
				var tab = new C1DockingTab { Name = n + "Tab", CanAutoHide = true };
				for (int i = 0; i < 3; i++)
					tab.TabPages.Add(new C1DockingTabPage { Name = n + i, Text = n + i });
				dock.Controls.Add(tab);
				form.Controls.Add(dock);
			}
		}

		/// <summary>
		/// Searches the whole control tree and takes the first match; a missing name fails on the
		/// index.
		/// </summary>
		private static C1DockingTab Find(Form f, string name) => (C1DockingTab)f.Controls.Find(name, true)[0];

		[Fact]
		public void RestoreLayoutBringsBackDockingFloatingAutoHideSizesAndSelectedPages()
		{
			Build(Form);
			Show();
			var left = Find(Form, "LeftTab");
			// Left1 floats, so Left2 moves to index 1 and becomes the selected page.
			left.TabPages[1].Float(400, 100);
			var fl = Form.OwnedForms[0];
			fl.Size = new Size(350, 250);
			left.SelectedIndex = 1;
			Find(Form, "RightTab").AutoHiding = true;
			left.TabPages[0].TabBackColor = Color.Red;
			left.TabPages[1].TabForeColor = Color.FromArgb(10, 20, 30);
			var stream = new MemoryStream();
			// The two extra property names ask the layout to carry TabBackColor and TabForeColor
			// as well.
			C1DockingTab.SaveLayout(Form, stream, "TabBackColor", "TabForeColor");
			using (var other = new Form { Width = 800, Height = 600 })
			{
				Build(other);
				other.Show();
				// The stream is rewound because writing the layout left its position at the end.
				stream.Position = 0;
				C1DockingTab.RestoreLayout(other, stream);
				Gate.Pump();
				var l2 = Find(other, "LeftTab");
				Assert.Equal(new[] { "Left0", "Left2" }, Names(l2));
				Assert.Equal("Left2", l2.SelectedTab.Name);
				Assert.Equal(Color.Red, l2.TabPages[0].TabBackColor);
				Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), l2.TabPages[1].TabForeColor.ToArgb());
				Assert.True(Find(other, "RightTab").AutoHiding);
				var fl2 = Assert.IsType<FloatingDockForm>(Assert.Single(other.OwnedForms));
				// The floating window's bounds must come back exactly, including the 350 by 250
				// size set above.
				Assert.Equal(fl.Bounds, fl2.Bounds);
				var t = (C1DockingTab)fl2.Controls[0];
				Assert.True(t.Floating);
				Assert.Equal(new[] { "Left1" }, Names(t));
			}
		}

		[Fact]
		public void RestoreLayoutPassesOverWhatTheFormDoesNotHave()
		{
			Build(Form);
			Show();
			Find(Form, "LeftTab").TabPages[2].Float(400, 100);
			var stream = new MemoryStream();
			C1DockingTab.SaveLayout(Form, stream);
			using (var other = new Form { Width = 800, Height = 600 })
			{
				Build(other);
				var l2 = Find(other, "LeftTab");
				// The target form lacks page Left2 and the whole right dock, both of which the
				// saved layout records.
				l2.TabPages[2].Dispose();
				Find(other, "RightTab").Parent.Dispose();
				other.Show();
				stream.Position = 0;
				C1DockingTab.RestoreLayout(other, stream);
				Gate.Pump();
				// The floating window is checked only after a further 300 ms of pumping.
				Wait(300);
				// the missing docks and pages are passed over; the window of the missing floating page has nothing to show and hides
				Assert.Equal(new[] { "Left0", "Left1" }, Names(l2));
				Assert.True(l2.Visible);
				var fl = Assert.IsType<FloatingDockForm>(Assert.Single(other.OwnedForms));
				Assert.Empty(((C1DockingTab)fl.Controls[0]).TabPages);
				Assert.False(fl.Visible);
			}
		}

		/// <summary>
		/// Returns the page texts in TabPages order; the tests compare whole arrays, so the order
		/// matters.
		/// </summary>
		private static string[] Names(C1DockingTab t)
		{
			var r = new string[t.TabPages.Count];
			for (int i = 0; i < r.Length; i++)
				r[i] = t.TabPages[i].Text;
			return r;
		}
	}
}
