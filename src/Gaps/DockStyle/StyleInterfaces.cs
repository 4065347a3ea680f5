// Written for a gap of the first commit: the interfaces of
// C1.Win.Command.Docking.Style that DockingTabStyle.cs implements and Office365TabPageRenderer.cs reads,
// and the element state enumeration.
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command.Docking.Drawing;

namespace C1.Win.Command.Docking.Style
{
	/// <summary>
	/// The state of a tab or button of a docking tab.
	/// </summary>
	public enum State
	{
		/// <summary>The element is in its normal state.</summary>
		Normal,
		/// <summary>The mouse is over the element.</summary>
		Hot,
		/// <summary>The element is pressed.</summary>
		Pressed,
		/// <summary>The element is selected.</summary>
		Selected,
		/// <summary>The element is selected and the mouse is over it.</summary>
		SelectedHot,
		/// <summary>The element is disabled.</summary>
		Disabled
	}

	/// <summary>
	/// The whole style of a docking tab: tabs, captions, tab area, corners and borders.
	/// </summary>
	public interface IDockingTabStyle
	{
		/// <summary>Gets how the tabs are sized.</summary>
		TabSizeModeEnum SizeMode { get; }
		/// <summary>Gets the size of the tabs (empty sizes mean automatic).</summary>
		Size Size { get; }
		/// <summary>Gets the image of the pin button when pinned, or null for the default.</summary>
		Image PinOnImage { get; }
		/// <summary>Gets the image of the pin button when unpinned, or null for the default.</summary>
		Image PinOffImage { get; }
		/// <summary>Gets the image of the close button, or null for the default.</summary>
		Image CloseImage { get; }
		/// <summary>Gets the image of the tab list button, or null for the default.</summary>
		Image ListImage { get; }
		/// <summary>Gets the styles of the page captions.</summary>
		ICaptionsStyle Caption { get; }
		/// <summary>Gets the styles of the tabs.</summary>
		ITabsStyle Tab { get; }
		/// <summary>Gets the styles of the tabs of unpinned (auto-hidden) pages.</summary>
		ITabsStyle Unpinned { get; }
		/// <summary>Gets the style of the tab area.</summary>
		ITabAreaStyle TabArea { get; }
		/// <summary>Gets the corner radii.</summary>
		ICorners Corners { get; }
		/// <summary>Gets the border colors.</summary>
		IBorderColors BorderColor { get; }
	}

	/// <summary>
	/// A box drawn with a background, a border and a foreground color.
	/// </summary>
	public interface IBoxStyle
	{
		/// <summary>Gets the border color (empty for no border).</summary>
		Color BorderColor { get; }
		/// <summary>Gets the foreground (text and glyph) color.</summary>
		Color ForeColor { get; }
		/// <summary>Creates the brush that fills the background of the given bounds; the caller disposes it.</summary>
		Brush GetBackgroundBrush(Rectangle bounds);
	}

	/// <summary>
	/// The box styles of a button, one for each <see cref="State"/>.
	/// </summary>
	public interface IButtonStyles
	{
		/// <summary>Gets the style of the button in the given state.</summary>
		IBoxStyle this[State state] { get; }
	}

	/// <summary>
	/// The styles of the page captions, one for each <see cref="CaptionState"/>.
	/// </summary>
	public interface ICaptionsStyle
	{
		/// <summary>Gets the caption style for the given state.</summary>
		ICaptionStyle this[CaptionState state] { get; }
		/// <summary>Gets the space around the caption.</summary>
		Padding Margin { get; }
		/// <summary>Gets the space between the caption border and its text.</summary>
		Padding Padding { get; }
	}

	/// <summary>
	/// The style of a page caption in one state.
	/// </summary>
	public interface ICaptionStyle : IBoxStyle
	{
		/// <summary>Gets the font of the caption text.</summary>
		Font Font { get; }
		/// <summary>Gets the styles of the caption buttons.</summary>
		IButtonStyles Button { get; }
		/// <summary>Gets the image tiled after the caption text, or null.</summary>
		Image TrailImage { get; }
	}

	/// <summary>
	/// The styles of the tabs, one for each <see cref="State"/>.
	/// </summary>
	public interface ITabsStyle
	{
		/// <summary>Gets the tab style for the given state.</summary>
		ITabStyle this[State state] { get; }
		/// <summary>Gets the indent before the first tab (-1 to use the Indent of the control).</summary>
		int Spacing { get; }
		/// <summary>Gets the shape of the tabs.</summary>
		TabShape TabShape { get; }
		/// <summary>Gets the alignment of the tab text.</summary>
		StringAlignment TextAlignment { get; }
	}

	/// <summary>
	/// The style of a tab in one state.
	/// </summary>
	public interface ITabStyle : IBoxStyle
	{
		/// <summary>Gets the font of the tab text.</summary>
		Font Font { get; }
		/// <summary>Gets the color of the second (inner) border line, or empty.</summary>
		Color BorderColor2 { get; }
		/// <summary>Gets the color of the third (innermost) border line, or empty.</summary>
		Color BorderColor3 { get; }
		/// <summary>Gets the space cut from the tab bounds: X along the tab row, Y across it.</summary>
		Point TabMargin { get; }
	}

	/// <summary>
	/// The style of the area that holds the tabs.
	/// </summary>
	public interface ITabAreaStyle
	{
		/// <summary>Gets the background color of the tab area (empty to use the parent's).</summary>
		Color BackColor { get; }
		/// <summary>Gets the styles of the close, list and scroll buttons of the tab area.</summary>
		IButtonStyles Button { get; }
		/// <summary>Gets the distance between tabs.</summary>
		int TabsSpacing { get; }
	}

	/// <summary>
	/// The corner radii of the parts of a docking tab.
	/// </summary>
	public interface ICorners
	{
		/// <summary>Gets the corner radius of buttons.</summary>
		int Button { get; }
		/// <summary>Gets the corner radius of captions.</summary>
		int Caption { get; }
		/// <summary>Gets the corner radius of the outer border.</summary>
		int Outer { get; }
		/// <summary>Gets or sets the corner radius of tabs.</summary>
		int Tab { get; set; }
		/// <summary>Gets the corner radius of the tabs of unpinned pages.</summary>
		int Unpinned { get; }
	}

	/// <summary>
	/// The border colors of a docking tab, one for each <see cref="CaptionState"/>.
	/// </summary>
	public interface IBorderColors
	{
		/// <summary>Gets the border color for the given state.</summary>
		Color this[CaptionState state] { get; }
	}
}
