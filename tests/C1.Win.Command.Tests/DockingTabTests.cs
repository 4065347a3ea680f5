/*
 * Exercises C1DockingTab on a shown form through the FormTest base. Each test builds a tab with
 * MakeTab and drives it with the Input helpers, which call the protected mouse and key handlers
 * and then pump the message loop. It then asserts on the tab geometry, selection, events and
 * pixels that result. A property changed in code is followed by Gate.Pump so that pending layout
 * and painting run before any bounds are read. The pixel test counts pixels unlike a sampled
 * colour with Marks and compares colours with a tolerance through Differs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command;
using Xunit;
using static C1.Win.Command.Tests.Input;

namespace C1.Win.Command.Tests
{
	public class DockingTabTests : FormTest
	{
		/// <summary>
		/// Places a 400 by 300 tab at (10, 10) and adds the given number of pages, titled from
		/// texts in order and "Page i" beyond them. MakeTab(3, "A") gives "A", "Page 1" and "Page
		/// 2". It shows the form last, so TabBounds are laid out before the caller reads them.
		/// </summary>
		private C1DockingTab MakeTab(int pages, params string[] texts)
		{
			var tab = new C1DockingTab { Bounds = new Rectangle(10, 10, 400, 300) };
			Form.Controls.Add(tab);
			for (int i = 0; i < pages; i++)
				tab.TabPages.Add(new C1DockingTabPage { Text = i < texts.Length ? texts[i] : "Page " + i });
			// Show pumps the message loop, so the layout has run before the tab is returned.
			Show();
			return tab;
		}

		[Fact]
		public void PagesAddedInCodeOrByTheDesignerShowAsTabsAndClickOrIndexSelects()
		{
			var tab = MakeTab(1);
			// Adding through Controls, as the designer does, must also put the page into TabPages;
			// after the pump its tab must lie to the right of the first.
			tab.Controls.Add(new C1DockingTabPage { Text = "Designer" });
			Gate.Pump();
			Assert.Equal(2, tab.TabPages.Count);
			Assert.Equal("Designer", tab.TabPages[1].Text);
			Assert.False(tab.TabPages[1].TabBounds.IsEmpty);
			Assert.True(tab.TabPages[1].TabBounds.Left >= tab.TabPages[0].TabBounds.Right);

			var log = new List<string>();
			bool cancel = true;
			// Every request is logged and cancelled while cancel is true, so the first click
			// leaves the selection at 0.
			tab.SelectedIndexChanging += (s, e) => { log.Add("changing " + e.NewIndex); e.Cancel = cancel; };
			tab.SelectedIndexChanged += (s, e) => log.Add("changed " + tab.SelectedIndex);
			Input.Click(tab, Center(tab.TabPages[1].TabBounds));
			Assert.Equal(0, tab.SelectedIndex);
			Assert.True(tab.TabPages[0].Visible);
			cancel = false;
			Input.Click(tab, Center(tab.TabPages[1].TabBounds));
			Assert.Equal(1, tab.SelectedIndex);
			Assert.True(tab.TabPages[1].Visible);
			Assert.False(tab.TabPages[0].Visible);
			tab.SelectedIndex = 0;
			// The cancelled click logs only "changing 1", and the allowed click logs "changing 1"
			// then "changed 1". Setting SelectedIndex in code raises the same pair for 0.
			Assert.Equal(new[] { "changing 1", "changing 1", "changed 1", "changing 0", "changed 0" }, log);

			// an index on a hidden last tab selects the nearest visible tab
			tab.TabPages.Add(new C1DockingTabPage());
			// With pages 1 and 2 hidden, page 0 is the only visible tab left, so asking for 2 must
			// give 0.
			tab.TabPages[1].TabVisible = tab.TabPages[2].TabVisible = false;
			tab.SelectedIndex = 2;
			Assert.Equal(0, tab.SelectedIndex);
		}

		[Fact]
		public void RemovingAPageKeepsTheSelectedPageSelected()
		{
			// Page 3 is selected, and each removal shifts it down one index, so the test compares
			// the page object rather than an index.
			var tab = MakeTab(4);
			tab.SelectedIndex = 3;
			C1DockingTabPage selected = tab.SelectedTab;
			tab.TabPages.RemoveAt(1);
			Assert.Same(selected, tab.SelectedTab);
			tab.Controls.Remove(tab.TabPages[0]); // as the designer removes a page
			Assert.Same(selected, tab.SelectedTab);
		}

		[Theory]
		[InlineData(TabAlignment.Top)]
		[InlineData(TabAlignment.Bottom)]
		[InlineData(TabAlignment.Left)]
		[InlineData(TabAlignment.Right)]
		public void TabsLineUpOnTheSideOfTheAlignmentAndThePageFillsTheRest(TabAlignment alignment)
		{
			var tab = MakeTab(3);
			tab.Alignment = alignment;
			// The pump after changing Alignment lets the layout run again before the bounds are
			// read.
			Gate.Pump();
			Rectangle page = tab.TabPages[0].Bounds, t0 = tab.TabPages[0].TabBounds, t1 = tab.TabPages[1].TabBounds;
			// The page must take exactly DisplayRectangle and must not overlap the first tab.
			Assert.Equal(tab.DisplayRectangle, page);
			Assert.False(page.IntersectsWith(t0));
			// For each side, the first tab lies wholly outside the page on that side, and the
			// second follows it along the row: to the right for Top and Bottom, below it for Left
			// and Right.
			switch (alignment)
			{
				case TabAlignment.Top: Assert.True(t0.Bottom <= page.Top && t1.Left >= t0.Right); break;
				case TabAlignment.Bottom: Assert.True(t0.Top >= page.Bottom && t1.Left >= t0.Right); break;
				case TabAlignment.Left: Assert.True(t0.Right <= page.Left && t1.Top >= t0.Bottom); break;
				default: Assert.True(t0.Left >= page.Right && t1.Top >= t0.Bottom); break;
			}
		}

		[Fact]
		public void TabSizeModeAndAlignTabsPlaceTheTabsAlongTheRow()
		{
			// The texts differ in length, so under the default size mode the second tab is wider.
			// free is the space left after the last tab, and later checks measure against a
			// quarter of it.
			var tab = MakeTab(3, "A", "Much longer text", "B");
			Rectangle area = tab.TabsAreaBounds;
			Assert.True(tab.TabPages[1].TabBounds.Width > tab.TabPages[0].TabBounds.Width);
			int free = area.Right - tab.TabPages[2].TabBounds.Right;

			tab.AlignTabs = StringAlignment.Center;
			Gate.Pump();
			int left = tab.TabPages[0].TabBounds.Left - area.Left, right = area.Right - tab.TabPages[2].TabBounds.Right;
			// With centred tabs, the left gap must exceed a quarter of free and the two gaps must
			// differ by less than that. With free = 200, gaps of 90 and 110 pass while 20 and 180
			// fail; the message shows both gaps.
			Assert.True(left > free / 4 && Math.Abs(left - right) < free / 4, left + " " + right);

			tab.AlignTabs = StringAlignment.Near;
			// FillToEnd stretches the row, so the last tab must end within a quarter of free of
			// the area's right edge.
			tab.TabSizeMode = TabSizeModeEnum.FillToEnd;
			Gate.Pump();
			Assert.True(area.Right - tab.TabPages[2].TabBounds.Right < free / 4);

			for (int i = 3; i < 12; i++)
				tab.TabPages.Add(new C1DockingTabPage { Text = "Another page " + i });
			// Twelve pages overflow the row; Fit must shrink them so that no scrolling is needed
			// and the last tab still has bounds inside the area.
			tab.TabSizeMode = TabSizeModeEnum.Fit;
			Gate.Pump();
			Assert.False(tab.ScrollActive);
			Assert.True(tab.TabPages[11].TabBounds.Right <= area.Right && !tab.TabPages[11].TabBounds.IsEmpty);
		}

		[Fact]
		public void MultiLineWrapsTheTabsIntoRows()
		{
			var tab = MakeTab(12);
			// Twelve default pages overflow the 400-pixel row, so scrolling is on before MultiLine
			// is set.
			Assert.True(tab.ScrollActive);
			tab.MultiLine = true;
			Gate.Pump();
			Assert.False(tab.ScrollActive);
			Assert.True(tab.RowCount > 1);
			Assert.True(tab.TabPages[11].TabBounds.Right <= tab.Width);
			Assert.NotEqual(tab.TabPages[0].TabBounds.Top, tab.TabPages[11].TabBounds.Top);
			// The page must start below the lower of the two sampled tab rows.
			Assert.True(tab.TabPages[0].Top >= Math.Max(tab.TabPages[0].TabBounds.Bottom, tab.TabPages[11].TabBounds.Bottom));
		}

		[Fact]
		public void ScrollButtonsScrollTheTabsOfALongRow()
		{
			var tab = MakeTab(12);
			Assert.True(tab.ScrollActive);
			Rectangle area = tab.TabsAreaBounds;
			int y = tab.TabPages[0].TabBounds.Top + tab.TabPages[0].TabBounds.Height / 2;
			int x0 = tab.TabPages[1].TabBounds.Left;
			// The test takes the forward button as the rightmost scroll-bar-wide strip of the tab
			// area and the back button as the strip to its left, both at the middle of the tab
			// row.
			var forward = new Point(area.Right - SystemInformation.VerticalScrollBarWidth / 2 - 1, y);
			var back = new Point(forward.X - SystemInformation.VerticalScrollBarWidth, y);
			Input.Click(tab, forward);
			Assert.True(tab.TabPages[1].TabBounds.Left < x0);
			// One step forward scrolls page 0 away: either it has no bounds or it ends at most two
			// pixels into the area.
			Assert.True(tab.TabPages[0].TabBounds.IsEmpty || tab.TabPages[0].TabBounds.Right <= area.Left + 2);
			Input.Click(tab, back);
			// One step back must restore the exact starting position.
			Assert.Equal(x0, tab.TabPages[1].TabBounds.Left);
		}

		[Fact]
		public void ShowSingleTabAndShowCaptionShowOrHideTheTabAndTheCaption()
		{
			var tab = MakeTab(1);
			Assert.False(tab.TabPages[0].TabBounds.IsEmpty);
			int top = tab.TabPages[0].Top;
			// With ShowSingleTab off, a lone page has no tab row and moves up. Adding a second
			// page brings the row back and returns the page to its first top.
			tab.ShowSingleTab = false;
			Gate.Pump();
			Assert.True(tab.TabPages[0].Top < top);
			tab.TabPages.Add(new C1DockingTabPage { Text = "Two" });
			Gate.Pump();
			Assert.Equal(top, tab.TabPages[0].Top);

			int clientTop = tab.TabPages[0].DisplayRectangle.Top;
			tab.ShowCaption = true;
			Gate.Pump();
			Assert.True(tab.TabPages[0].CaptionHeight > 0);
			// The caption takes room inside the page, so the page's client area must start at
			// least CaptionHeight below where it did.
			Assert.True(tab.TabPages[0].DisplayRectangle.Top >= clientTop + tab.TabPages[0].CaptionHeight);
		}

		[Fact]
		public void TheCloseBoxClosesAPageAndAKeptClosedPageComesBackWithTheLayout()
		{
			var tab = MakeTab(3);
			for (int i = 0; i < 3; i++)
				tab.TabPages[i].Name = "page" + i;
			tab.CanCloseTabs = true;
			tab.CloseBox = CloseBoxPositionEnum.AllPages;
			tab.KeepClosedPages = true;
			Gate.Pump();
			var layout = new System.IO.MemoryStream();
			// The layout is saved while all three pages are present, so restoring it must bring
			// back the page that the close box removes.
			C1DockingTab.SaveLayout(Form, layout);

			C1DockingTabPage page = tab.TabPages[1];
			var log = new List<string>();
			bool cancel = true;
			tab.TabPageClosing += (s, e) => { log.Add("closing " + e.TabPage.Text); e.Cancel = cancel; };
			tab.TabPageClosed += (s, e) => log.Add("closed " + e.TabPage.Text);
			Assert.False(page.CloseTabRect.IsEmpty);
			// TabPageClosing cancels this first click, so three pages remain. The second click
			// logs closing again, then closed, and detaches the page.
			Input.Click(tab, Center(page.CloseTabRect));
			Assert.Equal(3, tab.TabPages.Count);
			cancel = false;
			Input.Click(tab, Center(page.CloseTabRect));
			Assert.Equal(new[] { "closing Page 1", "closing Page 1", "closed Page 1" }, log);
			Assert.Equal(2, tab.TabPages.Count);
			Assert.Null(page.Parent);

			layout.Position = 0;
			C1DockingTab.RestoreLayout(Form, layout);
			Assert.Equal(3, tab.TabPages.Count);
			// With KeepClosedPages on, RestoreLayout puts the same page object back at index 1
			// rather than a new one.
			Assert.Same(page, tab.TabPages[1]);
		}

		[Fact]
		public void DoubleClickRenamesTheTabWhenAllowed()
		{
			var tab = MakeTab(2);
			Point at = Center(tab.TabPages[0].TabBounds);
			// A single click precedes each double click, in the order the two clicks of a double
			// click arrive.
			Input.Click(tab, at);
			Input.DoubleClick(tab, at);
			// The editor is read from the private field _tabEditTextBox through reflection; it
			// stays null while renaming is not allowed.
			var field = typeof(C1DockingTab).GetField("_tabEditTextBox", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			Assert.Null(field.GetValue(tab)); // the tab editor was never shown

			tab.CanRenameTabs = true;
			Input.Click(tab, at);
			Input.DoubleClick(tab, at);
			// Once renaming is allowed, the editor shows the current text. Enter commits the typed
			// text to the page and hides the editor's owner strip.
			var editor = (ToolStripTextBox)field.GetValue(tab);
			Assert.True(editor.Owner.Visible);
			Assert.Equal("Page 0", editor.Text);
			editor.Text = "Renamed";
			Input.Key(editor.TextBox, Keys.Enter);
			Assert.Equal("Renamed", tab.TabPages[0].Text);
			Assert.False(editor.Owner.Visible);
		}

		[Fact]
		public void DraggingATabAlongTheRowMovesThePage()
		{
			var tab = MakeTab(3);
			tab.CanMoveTabs = true;
			C1DockingTabPage page = tab.TabPages[0];
			var moves = new List<string>();
			tab.TabPageMoved += (s, e) => moves.Add(e.OldIndex + ">" + e.NewIndex);
			// A docking manager on the form receives its own TabPageMoved, which must report the
			// page and the final index 2.
			var mgr = new C1DockingManager { ParentContainer = Form };
			TabPageMovedEventArgs moved = null;
			mgr.TabPageMoved += (s, e) => moved = e;
			Point from = Center(page.TabBounds), to = Center(tab.TabPages[2].TabBounds);
			Input.Move(tab, from);
			Input.Down(tab, from);
			// The halfway step passes page 1, so the tab's event fires "0>1" before "1>2" once the
			// pointer reaches the last tab.
			Input.Drag(tab, new Point((from.X + to.X) / 2, from.Y));
			Input.Drag(tab, to);
			Input.Up(tab, to);
			Assert.Same(page, tab.TabPages[2]);
			Assert.Same(page, tab.SelectedTab);
			Assert.Equal("0>1", moves[0]);
			Assert.Equal("1>2", moves[moves.Count - 1]);
			Assert.Same(page, moved.TabPage);
			Assert.Equal(2, moved.NewIndex);
			Assert.True(page.TabBounds.Left > tab.TabPages[1].TabBounds.Left);
		}

		[Fact]
		public void TheTabListButtonDropsDownThePagesAndSelectsOne()
		{
			var tab = MakeTab(12);
			tab.ShowTabList = true;
			Gate.Pump();
			Rectangle area = tab.TabsAreaBounds;
			// With ShowTabList on, the test takes the list button as the rightmost scroll-bar-wide
			// strip of the tab area, at the height of the tabs.
			var list = new Point(area.Right - SystemInformation.VerticalScrollBarWidth / 2 - 1, Center(tab.TabPages[0].TabBounds).Y);
			Input.Click(tab, list);
			// The open menu is taken from the top of the command stack, and its popup form from
			// IBarInternal.MenuForm.
			var menu = (C1ContextMenu)C1CommandStack.CurrentStack.Top;
			Form popup = ((IBarInternal)menu).MenuForm;
			Assert.True(popup.Visible);
			Assert.Equal(12, menu.CommandLinks.Count);
			Assert.Equal("Page 11", menu.CommandLinks[11].Text);
			Rectangle r = menu.CommandLinks[11].Bounds;
			Input.Click(popup, Center(r));
			// Choosing the last entry selects page 11, closes the popup and scrolls that tab into
			// view inside the area.
			Assert.Equal(11, tab.SelectedIndex);
			Assert.False(popup.Visible);
			Assert.False(tab.TabPages[11].TabBounds.IsEmpty);
			Assert.True(tab.TabPages[11].TabBounds.Right <= area.Right);
		}

		[Fact]
		public void AccessibleObjectsNameTheTabs()
		{
			var tab = MakeTab(2, "&First", "Second");
			AccessibleObject acc = tab.AccessibilityObject;
			Assert.Equal(AccessibleRole.PageTabList, acc.Role);
			Assert.Equal(4, acc.GetChildCount());
			// The page text "&First" gives the accessible name "First", without the ampersand.
			Assert.Equal("First", acc.GetChild(0).Name);
			Assert.Equal(AccessibleRole.PageTab, acc.GetChild(1).Role);
			// HitTest and Bounds work in screen coordinates, so the tab bounds are converted with
			// PointToScreen and RectangleToScreen.
			Point at = tab.PointToScreen(Center(tab.TabPages[1].TabBounds));
			Assert.Equal("Second", acc.HitTest(at.X, at.Y).Name);
			Assert.Equal(tab.RectangleToScreen(tab.TabPages[1].TabBounds), acc.GetChild(1).Bounds);
			acc.GetChild(1).DoDefaultAction();
			Assert.Equal(1, tab.SelectedIndex);
		}

		// the pixels of a rectangle that differ from a colour
		private static int Marks(Bitmap bmp, Rectangle r, Color from)
		{
			// Compares exact ARGB values, column by column; a 50 by 10 rectangle reads 500 pixels.
			int n = 0;
			for (int x = r.Left; x < r.Right; x++)
				for (int y = r.Top; y < r.Bottom; y++)
					if (bmp.GetPixel(x, y).ToArgb() != from.ToArgb())
						n++;
			return n;
		}

		private static bool Differs(Color a, Color b)
		{
			// Adds the absolute red, green and blue differences, ignoring alpha, and compares the
			// sum with 24. (100,100,100) against (110,110,110) sums to 30 and differs, while a
			// step of 5 in each channel sums to 15 and does not.
			return Math.Abs(a.R - b.R) + Math.Abs(a.G - b.G) + Math.Abs(a.B - b.B) > 24;
		}

		[Theory]
		[InlineData(TabShape.Rectangle)]
		[InlineData(TabShape.Rounded)]
		[InlineData(TabShape.Sloping)]
		[InlineData(TabShape.Office365)]
		public void RendererDrawsTabsAndCaptionInTheStyle(TabShape shape)
		{
			var tab = MakeTab(3);
			tab.TabShape = shape;
			tab.ShowCaption = true;
			Gate.Pump();
			var bmp = new Bitmap(tab.Width, tab.Height);
			tab.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
			Color area = ((TabPageRenderer)tab.ThemeRenderer).GetTabAreaColor(tab);
			Rectangle t1 = tab.TabPages[1].TabBounds, text = tab.TabPages[1].TextRect;
			// The pixel 10 to the right of the last tab, 3 below the row's top, must be exactly
			// the renderer's tab-area colour.
			Assert.Equal(area.ToArgb(), bmp.GetPixel(tab.TabPages[2].TabBounds.Right + 10, t1.Top + 3).ToArgb());
			// The pixel just inside the text rectangle's top-left corner is taken as the
			// background; more than 20 pixels must differ from it.
			Assert.True(Marks(bmp, text, bmp.GetPixel(text.Left, text.Top + 1)) > 20, "tab text");
			// the outline of an unselected tab: none in Office 365, its corner cut off by rounding or sloping
			bool outline = Differs(bmp.GetPixel(t1.Left + t1.Width / 2, t1.Top), area);
			bool corner = Differs(bmp.GetPixel(t1.Right - 1, t1.Top), area);
			// Only Office365 leaves the top-middle of an unselected tab undrawn, and only
			// Rectangle draws the top-right corner pixel.
			Assert.Equal(shape != TabShape.Office365, outline);
			Assert.Equal(shape == TabShape.Rectangle, corner);

			C1DockingTabPage page = tab.TabPages[0];
			var pb = new Bitmap(page.Width, page.Height);
			// The page is drawn to its own bitmap, so the caption coordinates used here are
			// relative to the page.
			page.DrawToBitmap(pb, new Rectangle(Point.Empty, pb.Size));
			Rectangle caption = page.CaptionRect;
			Assert.True(caption.Height > 0 && caption.Bottom <= page.DisplayRectangle.Top);
			// The sample three pixels in from the caption's right edge is taken as the caption
			// band. It must differ from BackColor, and the caption text must mark more than 20
			// pixels against it.
			Color band = pb.GetPixel(caption.Right - 3, caption.Top + caption.Height / 2);
			Assert.NotEqual(page.BackColor.ToArgb(), band.ToArgb());
			Assert.True(Marks(pb, page.CaptionTextRect, band) > 20, "caption text");
		}
	}
}
