// Tests of docking driven by the real X pointer (Input.Pointer) as Mono's X11 driver hands it to the forms: the page
// dragged out and its guide, the caption drag of a floating window, the splitter; and what the drags and layouts leave.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.Command;
using Xunit;

namespace C1.Win.Command.Tests
{
	public class DockingByMouseTests : FormTest
	{
		private readonly C1DockingTab _left, _right;

		public DockingByMouseTests()
		{
			_left = AddTab(DockStyle.Left, "Solution", "Classes");
			_right = AddTab(DockStyle.Right, "Properties");
			Form.Controls.Add(new Panel { Dock = DockStyle.Fill, BackColor = Color.White });
			// The fill panel was added third. Moving it to index 0 docks it last, so it takes the
			// space left between the two docks.
			Form.Controls.SetChildIndex(Form.Controls[2], 0);
			Show();
		}

		public override void Dispose()
		{
			// Releases the button at a point away from the form, so a test that ended with it held
			// does not leave it down for the next one.
			Input.Pointer(new Point(1279, 1023), false);
			base.Dispose();
		}

		private C1DockingTab AddTab(DockStyle side, params string[] pages)
		{
			// Each tab gets its own dock 220 pixels wide on the given side, with captions shown
			// and tabs movable.
			var dock = new C1CommandDock { Dock = side, Width = 220, DockingStyle = DockingStyle.VS2010 };
			var tab = new C1DockingTab { ShowCaption = true, CanMoveTabs = true };
			foreach (string p in pages)
				tab.TabPages.Add(new C1DockingTabPage { Text = p });
			dock.Controls.Add(tab);
			Form.Controls.Add(dock);
			return tab;
		}

		private static Point Center(Control c, Rectangle r) => c.PointToScreen(Input.Center(r));

		// presses at from, moves to the point in steps; the button stays down
		private static void DragTo(Point from, Point to)
		{
			Input.Pointer(from, true);
			// Moves in four equal steps with integer division. From (0,0) to (100,40) the pointer
			// passes (25,10), (50,20), (75,30) and (100,40).
			for (int i = 1; i <= 4; i++)
				Input.Pointer(new Point(from.X + (to.X - from.X) * i / 4, from.Y + (to.Y - from.Y) * i / 4));
		}

		private static Color ScreenPixel(Point p)
		{
			using (var b = new Bitmap(1, 1))
			{
				using (Graphics g = Graphics.FromImage(b))
					g.CopyFromScreen(p, Point.Empty, new Size(1, 1));
				return b.GetPixel(0, 0);
			}
		}

		[Theory]
		[InlineData(DockingStyle.VS2010)] // the guide's Region shapes it
		[InlineData(DockingStyle.VS2005)] // the guide has no Region: its TransparencyKey shapes it
		public void ADraggedPageFollowsThePointerOverAGuideThatShowsOnlyItsTargetsAndFloatsWhereDropped(DockingStyle style)
		{
			((C1CommandDock)_left.Parent).DockingStyle = ((C1CommandDock)_right.Parent).DockingStyle = style;
			var b = _left.TabPages[1];
			Point drop = Form.PointToScreen(new Point(400, 250));
			DragTo(Center(_left, b.TabBounds), drop);
			var fl = Assert.IsType<FloatingDockForm>(Assert.Single(Form.OwnedForms));
			Assert.True(fl.Bounds.Contains(drop), "the window being dragged is under the pointer: " + fl.Bounds);
			var guide = FloatingDockForm.PrimaryIndicator;
			Assert.True(guide.Visible);
			// Samples the center of the guide's top target, and a point 80 pixels down the guide's
			// middle, which lies between targets.
			Color target = ScreenPixel(Center(guide, guide.TopBounds)), between = ScreenPixel(guide.PointToScreen(new Point(guide.Width / 2, 80)));
			// White is the fill panel's color, so white there means the guide is see-through
			// outside its targets.
			Assert.Equal(Color.White.ToArgb(), between.ToArgb()); // the form shows through the guide between its targets
			Assert.NotEqual(Color.White.ToArgb(), target.ToArgb());
			Assert.NotEqual(guide.TransparencyKey.ToArgb(), target.ToArgb());
			Input.Pointer(drop, false);
			Assert.True(b.Owner.Floating);
			Assert.True(b.Owner.FindForm().Bounds.Contains(drop));
		}

		[Fact]
		public void DraggingAFloatingWindowByItsCaptionDocksItOnTheGuide()
		{
			var b = _left.TabPages[1];
			b.Float(300, 300);
			Gate.Pump();
			Form fl = b.Owner.FindForm();
			// x lies 40 pixels in from the left edge. y is halfway between the outer top and the
			// client top, which is inside the title bar.
			Point caption = new Point(fl.Left + 40, (fl.Top + fl.PointToScreen(Point.Empty).Y) / 2);
			DragTo(caption, Center(_right, _right.ClientRectangle));
			var guide = FloatingDockForm.SecondaryIndicator;
			Assert.True(guide.Visible, "the caption drag shows the guide over the tab");
			// The pointer moves onto the center target before the release, which docks the page as
			// a new tab of the right-hand tab.
			Input.Pointer(Center(guide, guide.CenterBounds));
			Input.Pointer(Center(guide, guide.CenterBounds), false);
			Assert.Same(_right, b.Parent);
			Assert.Equal(new[] { "Properties", "Classes" }, new[] { _right.TabPages[0].Text, _right.TabPages[1].Text });
		}

		[Fact]
		public void DraggingTheSplitterResizesTheDockWithoutAnError()
		{
			Exception error = null;
			System.Threading.ThreadExceptionEventHandler h = (s, e) => error = e.Exception;
			Application.ThreadException += h;
			try
			{
				int width = _left.Parent.Width;
				Point edge = _left.PointToScreen(new Point(_left.Width - 2, 300));
				DragTo(edge, new Point(edge.X + 60, edge.Y));
				Input.Pointer(new Point(edge.X + 60, edge.Y), false);
				Assert.Null(error);
				// Allows two pixels either side of the 60-pixel drag.
				Assert.InRange(_left.Parent.Width - width, 58, 62);
			}
			finally
			{
				Application.ThreadException -= h;
			}
		}

		[Fact]
		public void VerticalTabTextsAreDrawnOnLeftTabsAndOnAnAutoHideStrip()
		{
			_left.Alignment = TabAlignment.Left;
			_right.CanAutoHide = true;
			_right.AutoHiding = true;
			Gate.Pump();
			foreach (C1DockingTab tab in new[] { _left, _right })
				foreach (C1DockingTabPage p in tab.TabPages)
				{
					Rectangle r = tab.RectangleToScreen(p.TabBounds);
					int ink = 0;
					using (var shot = new Bitmap(r.Width, r.Height))
					{
						using (Graphics g = Graphics.FromImage(shot))
							g.CopyFromScreen(r.Location, Point.Empty, r.Size);
						// Skips a 3-pixel margin and counts pixels darker than 0.3 brightness as
						// text. More than 50 counts as drawn text, and a tab taller than wide is a
						// vertical one.
						for (int x = 3; x < r.Width - 3; x++)
							for (int y = 3; y < r.Height - 3; y++)
								if (shot.GetPixel(x, y).GetBrightness() < 0.3f)
									ink++;
					}
					Assert.True(ink > 50 && r.Height > r.Width, p.Text + ": " + ink + " dark pixels in its tab " + r);
				}
		}

		[Fact]
		public void ReturningAFloatingPageKeepsTheLocationsOfItsLabels()
		{
			var b = _left.TabPages[1];
			var label = new Label { Text = "label", AutoSize = true, Location = new Point(150, 40), Anchor = AnchorStyles.Top | AnchorStyles.Right };
			b.Controls.Add(label);
			b.Float(300, 300);
			Gate.Pump();
			Form fl = b.Owner.FindForm();
			fl.Width += 150;
			Gate.Pump();
			// The label is anchored right, so widening the floating form by 150 pixels moved it.
			// The test checks that this moved location survives the return to the dock.
			Point at = label.Location; // it followed the page's right edge
			Input.Post(fl, 0x0203, (IntPtr)1, IntPtr.Zero); // WM_LBUTTONDBLCLK: back to the dock
			Assert.Same(_left, b.Parent);
			Assert.Equal(at, label.Location);
		}

		[Fact]
		public void ALayoutFileThatARefusedRestoreOpenedCanBeSavedOver()
		{
			string file = Path.GetTempFileName();
			try
			{
				File.WriteAllText(file, "not a layout");
				// Text that is not a layout makes RestoreLayout throw InvalidOperationException.
				Assert.IsType<InvalidOperationException>(Gate.Error(() => C1DockingTab.RestoreLayout(Form, file)));
				// Passes when SaveLayout can write the same file after the refused restore.
				C1DockingTab.SaveLayout(Form, file); // a sharing violation while the refused restore's stream stays open
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
