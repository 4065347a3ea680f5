// Written for a gap of the first commit: DockingTabPageBase, the base of the
// docking tab renderer TabPageRenderer (Office365TabPageRenderer.cs). C1DockingTab.ThemeRenderer hands it out:
// the layout code asks it for tab margins, offsets and overlaps, the auto-hide panel for its background, and the
// pages for their renderer.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command.Docking.Style;

namespace C1.Win.Command.Docking.Drawing
{
	/// <summary>
	/// The base of docking tab renderers: the tab metrics the layout uses and the auto-hide panel background.
	/// </summary>
	internal abstract class DockingTabPageBase
	{
		#region properties

		/// <summary>
		/// Gets the renderer that draws the pages (this renderer, when it draws pages).
		/// </summary>
		internal IDockingTabPageRenderer TabPageRenderer
		{
			get { return this as IDockingTabPageRenderer; }
		}

		// The docking tab this renderer draws, when the renderer is the tab page renderer.
		private C1DockingTab Owner
		{
			get
			{
				global::TabPageRenderer renderer = this as global::TabPageRenderer;
				return renderer != null ? renderer.DockingTab as C1DockingTab : null;
			}
		}

		#endregion

		#region layout metrics

		/// <summary>
		/// Returns the space before the first tab: the Spacing of the tab style, or the Indent of the control
		/// when the style leaves it (-1).
		/// </summary>
		/// <param name="control">The docking tab.</param>
		internal int GetStartOffset(C1DockingTab control)
		{
			int spacing = control.DockingStyle.Tab.Spacing;
			return spacing >= 0 ? spacing : control.Indent;
		}

		/// <summary>
		/// Returns the space kept free after the last tab, so the last tab stays clear of a rounded outer border.
		/// </summary>
		/// <param name="control">The docking tab.</param>
		internal int GetEndSpace(C1DockingTab control)
		{
			return Math.Max(2, control.DockingStyle.Corners.Outer);
		}

		/// <summary>
		/// Returns the room added before (X) and after (Y) the content of a tab for its shape:
		/// a sloping tab needs half its height for the slope, a rounded one room for its corners.
		/// </summary>
		/// <param name="tabHeight">The height of the tabs.</param>
		internal Point GetTabMargins(int tabHeight)
		{
			C1DockingTab owner = Owner;
			if (owner == null)
				return Point.Empty;
			switch (owner.TabShape)
			{
				case TabShape.Sloping:
					return new Point(tabHeight / 2, 3);
				case TabShape.Rounded:
					int r = owner.DockingStyle.Corners.Tab / 2;
					return new Point(r, r);
				default:
					return Point.Empty;
			}
		}

		/// <summary>
		/// Returns the default distance between tabs: negative for sloping tabs, which overlap by their slope,
		/// otherwise the TabsSpacing of the tab area style.
		/// </summary>
		/// <param name="tabHeight">The height of the tabs.</param>
		internal float GetOverlapTab(int tabHeight)
		{
			C1DockingTab owner = Owner;
			if (owner == null)
				return 0f;
			if (owner.TabShape == TabShape.Sloping)
				return -Math.Min(15f, tabHeight / 2f);
			return owner.DockingStyle.TabArea.TabsSpacing;
		}

		/// <summary>
		/// Returns the content area of the pages: the frame without the border line the renderer draws.
		/// </summary>
		/// <param name="control">The docking tab.</param>
		/// <param name="rect">The frame of the pages.</param>
		internal Rectangle AdjustContentArea(C1DockingTab control, Rectangle rect)
		{
			if (control.BorderStyle == BorderStyle.None || rect.Width < 2 || rect.Height < 2)
				return rect;
			rect.Inflate(-1, -1);
			return rect;
		}

		#endregion

		#region drawing

		/// <summary>
		/// Draws the background of the panel an auto-hidden page slides out in: the page color and a border on
		/// the sides that do not touch the edge the panel is docked to.
		/// </summary>
		/// <param name="control">The docking tab shown in the panel.</param>
		/// <param name="g">The graphics to draw on.</param>
		/// <param name="bounds">The client area of the panel.</param>
		/// <param name="dock">The edge the panel is docked to.</param>
		internal void DrawBackground(C1DockingTab control, Graphics g, Rectangle bounds, DockStyle dock)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;

			using (SolidBrush back = new SolidBrush(control.BackColor))
				g.FillRectangle(back, bounds);

			Color border = control.DockingStyle.BorderColor[control.Enabled ? CaptionState.Inactive : CaptionState.Disabled];
			if (border.IsEmpty || border.A == 0)
				return;

			ButtonBorderStyle solid = ButtonBorderStyle.Solid;
			ButtonBorderStyle none = ButtonBorderStyle.None;
			ControlPaint.DrawBorder(g, bounds,
				border, 1, dock == DockStyle.Left ? none : solid,
				border, 1, dock == DockStyle.Top ? none : solid,
				border, 1, dock == DockStyle.Right ? none : solid,
				border, 1, dock == DockStyle.Bottom ? none : solid);
		}

		#endregion
	}
}
