// Written for a gap of the first commit: the interfaces of
// C1.Win.Command.Docking.Drawing through which the tab page renderer (Office365TabPageRenderer.cs)
// sees a docking tab and its pages, and the caption state enumeration.
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command.Docking.Style;

namespace C1.Win.Command.Docking.Drawing
{
	/// <summary>
	/// The state of the caption of a docking tab page.
	/// </summary>
	public enum CaptionState
	{
		/// <summary>The page holds the input focus.</summary>
		Active,
		/// <summary>The page does not hold the input focus.</summary>
		Inactive,
		/// <summary>The page is disabled.</summary>
		Disabled
	}

	/// <summary>
	/// A docking tab as its renderer sees it.
	/// </summary>
	public interface IDockingTab
	{
		/// <summary>Gets the page whose tab is under the mouse, or null.</summary>
		IDockingTabPage HotPage { get; }
		/// <summary>Gets the style the tabs and captions are drawn with.</summary>
		IDockingTabStyle Style { get; }
		/// <summary>Gets the state of the tab scroll buttons.</summary>
		ITabScrollButtons ScrollButtons { get; }
		/// <summary>Gets whether the mouse button is held down on an element of the tab.</summary>
		bool ElementPressed { get; }
		/// <summary>Gets whether the control has a background image.</summary>
		bool HasBackgroundImage { get; }
		/// <summary>Gets whether the control lays out from right to left.</summary>
		bool RightToLeft { get; }
		/// <summary>Gets the side of the control the tabs are on.</summary>
		TabAlignment Alignment { get; }
		/// <summary>Gets whether the control is enabled.</summary>
		bool Enabled { get; }
		/// <summary>Gets the direction of the text on the tabs.</summary>
		TabTextDirectionEnum TextDirection { get; }
	}

	/// <summary>
	/// The state of the buttons that scroll the tabs.
	/// </summary>
	public interface ITabScrollButtons
	{
		/// <summary>Gets whether the tabs can scroll to the next tab.</summary>
		bool NextEnabled { get; }
		/// <summary>Gets whether the tabs can scroll to the previous tab.</summary>
		bool PrevEnabled { get; }
	}

	/// <summary>
	/// An object whose font the tab and caption styles use when the theme sets none.
	/// </summary>
	public interface IFontOwner
	{
		/// <summary>Gets the font of the owner.</summary>
		Font Font { get; }
	}

	/// <summary>
	/// A docking tab page as its renderer sees it.
	/// </summary>
	public interface IDockingTabPage
	{
		/// <summary>Gets the bounds of the caption.</summary>
		Rectangle CaptionRect { get; }
		/// <summary>Gets the bounds of the caption text.</summary>
		Rectangle CaptionTextRect { get; }
		/// <summary>Gets the bounds of the pin button on the caption.</summary>
		Rectangle PinRect { get; }
		/// <summary>Gets the bounds of the tab.</summary>
		Rectangle TabRect { get; }
		/// <summary>Gets whether the page is enabled.</summary>
		bool Enabled { get; }
		/// <summary>Gets whether the mouse is over the tab.</summary>
		bool HotTab { get; }
		/// <summary>Gets whether the tab is pressed.</summary>
		bool PressedTab { get; }
		/// <summary>Gets whether the page is the selected one.</summary>
		bool Selected { get; }
		/// <summary>Gets the text of the caption.</summary>
		string CaptionText { get; }
	}

	/// <summary>
	/// Draws the parts of a docking tab page: background, caption and caption buttons.
	/// </summary>
	public interface IDockingTabPageRenderer
	{
		/// <summary>Draws the background of a page; returns true if it did, false to let the page paint it.</summary>
		bool DrawPageBackground(C1DockingTabPage page, Graphics g, Rectangle bounds);
		/// <summary>Draws the caption of a page.</summary>
		void DrawTabCaption(C1DockingTab control, Graphics g, C1DockingTabPage page, bool createTextRegion);
		/// <summary>Draws the pin button on the caption of a page.</summary>
		void DrawPinButton(C1DockingTab control, Graphics g, C1DockingTabPage page, bool pinOn, bool visible, bool hot, bool pressed);
		/// <summary>Draws the close button on the caption of a page.</summary>
		void DrawCloseButtonOnCaption(C1DockingTab control, Graphics g, C1DockingTabPage page, bool visible, bool hot, bool pressed);
		/// <summary>Draws the tab list button on the caption of a page.</summary>
		void DrawListButtonOnCaption(C1DockingTab control, Graphics g, C1DockingTabPage page, bool visible, bool hot, bool pressed);
	}
}
