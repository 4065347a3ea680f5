// Written for the gaps of the first commit: the enumerations that the library's
// files use and that the first commit did not hold. Values and names come from their callers.
using System;
using System.ComponentModel;

namespace C1.Win.Command
{
	/// <summary>
	/// Specifies which docking guide anchors may be shown while a docking tab is dragged.
	/// </summary>
	public enum AllowedAnchors
	{
		/// <summary>All anchors, the outer ones and the diamond.</summary>
		All,
		/// <summary>Only the anchors of the central diamond.</summary>
		DiamondOnly,
		/// <summary>Only the centre anchor of the diamond.</summary>
		CenterCenterOnly
	}

	/// <summary>
	/// The docking guide anchors.
	/// </summary>
	[Flags]
	public enum Anchors
	{
		/// <summary>No anchor.</summary>
		None = 0,
		/// <summary>The outer left anchor.</summary>
		Left = 0x1,
		/// <summary>The outer top anchor.</summary>
		Top = 0x2,
		/// <summary>The outer right anchor.</summary>
		Right = 0x4,
		/// <summary>The outer bottom anchor.</summary>
		Bottom = 0x8,
		/// <summary>The left anchor of the diamond.</summary>
		DiamondLeft = 0x10,
		/// <summary>The top anchor of the diamond.</summary>
		DiamondTop = 0x20,
		/// <summary>The right anchor of the diamond.</summary>
		DiamondRight = 0x40,
		/// <summary>The bottom anchor of the diamond.</summary>
		DiamondBottom = 0x80,
		/// <summary>The centre anchor of the diamond.</summary>
		DiamondCenter = 0x100,
		/// <summary>All the anchors of the diamond.</summary>
		DiamondAll = DiamondLeft | DiamondTop | DiamondRight | DiamondBottom | DiamondCenter,
		/// <summary>All the anchors.</summary>
		All = Left | Top | Right | Bottom | DiamondAll
	}

	/// <summary>
	/// The kind of arrow drawn on a command link.
	/// </summary>
	public enum ArrowState
	{
		/// <summary>No arrow.</summary>
		None,
		/// <summary>A submenu arrow.</summary>
		Normal,
		/// <summary>A drop-down arrow.</summary>
		DropDown,
		/// <summary>A drop-down arrow on a gradient background.</summary>
		Gradient
	}

	/// <summary>
	/// The style of a <see cref="C1Border"/>.
	/// </summary>
	public enum BorderStyleEnum
	{
		/// <summary>No border.</summary>
		None,
		/// <summary>A flat line.</summary>
		Flat,
		/// <summary>A groove.</summary>
		Groove,
		/// <summary>A sunken border.</summary>
		Inset,
		/// <summary>A raised border.</summary>
		Outset,
		/// <summary>A ridge.</summary>
		Ridge
	}

	/// <summary>
	/// Where the text of a toolbar button stands against its image.
	/// </summary>
	public enum ButtonLayoutEnum
	{
		/// <summary>The text is on the right of the image.</summary>
		TextOnRight,
		/// <summary>The text is on the left of the image.</summary>
		TextOnLeft,
		/// <summary>The text is above the image.</summary>
		TextAbove,
		/// <summary>The text is below the image.</summary>
		TextBelow
	}

	/// <summary>
	/// What a toolbar button shows.
	/// </summary>
	[Flags]
	public enum ButtonLookFlags
	{
		/// <summary>The default look of the bar.</summary>
		Default = 0,
		/// <summary>The text.</summary>
		Text = 0x1,
		/// <summary>The image.</summary>
		Image = 0x2,
		/// <summary>The text and the image.</summary>
		TextAndImage = Text | Image,
		/// <summary>The control of a <see cref="C1CommandControl"/>.</summary>
		Control = 0x4
	}

	/// <summary>
	/// Whether menus are animated.
	/// </summary>
	public enum C1AnimationEnum
	{
		/// <summary>As the system settings say.</summary>
		System,
		/// <summary>Animated.</summary>
		On,
		/// <summary>Not animated.</summary>
		Off
	}

	/// <summary>
	/// What caused a command's click.
	/// </summary>
	public enum ClickSourceEnum
	{
		/// <summary>The source is unknown.</summary>
		None,
		/// <summary>A click on a link, or a call in code.</summary>
		External,
		/// <summary>The command's shortcut.</summary>
		Shortcut
	}

	/// <summary>
	/// Where the close box of a docking tab is shown.
	/// </summary>
	public enum CloseBoxPositionEnum
	{
		/// <summary>On the caption, or on the tab area.</summary>
		Default,
		/// <summary>On the tab of the selected page.</summary>
		ActivePage,
		/// <summary>On the tab of every page.</summary>
		AllPages,
		/// <summary>On the tab under the mouse and on the selected tab.</summary>
		Mouseover
	}

	/// <summary>
	/// What the close box does to a page.
	/// </summary>
	public enum CloseTabBehavior
	{
		/// <summary>The page is removed.</summary>
		Close,
		/// <summary>The page is hidden.</summary>
		Hide
	}

	/// <summary>
	/// The role of a command that the library creates for its own use.
	/// </summary>
	public enum CommandRole
	{
		/// <summary>A user's command.</summary>
		None,
		/// <summary>A service command of the library.</summary>
		Service,
		/// <summary>An item of the "Add or Remove Buttons" menu.</summary>
		CustomizeItem,
		/// <summary>The "more" button of a toolbar that doesn't fit.</summary>
		MoreMenu,
		/// <summary>The options (customize) button of a toolbar.</summary>
		OptionsMenu
	}

	/// <summary>
	/// What a user may customize in a toolbar.
	/// </summary>
	[Flags]
	[TypeConverter(typeof(ToolBarCustomizeOptionsConverter))]
	public enum CustomizeOptionsFlags
	{
		/// <summary>No customization is allowed.</summary>
		AllowNone = 0,
		/// <summary>The toolbar can be deleted (hidden) in the customizer.</summary>
		AllowDelete = 0x1,
		/// <summary>Items can be added to the toolbar.</summary>
		AllowAddItem = 0x2,
		/// <summary>Items can be removed from the toolbar.</summary>
		AllowRemoveItem = 0x4,
		/// <summary>The customize button of the toolbar can be turned on and off.</summary>
		AllowToggleCustomizeButton = 0x8,
		/// <summary>The "Customize..." item is hidden in the "Add or Remove Buttons" menu.</summary>
		HideCustomizeOption = 0x10,
		/// <summary>All customizations are allowed.</summary>
		AllowAll = AllowDelete | AllowAddItem | AllowRemoveItem | AllowToggleCustomizeButton
	}

	/// <summary>
	/// How an item takes part in the dock layout.
	/// </summary>
	public enum DockItemKind
	{
		/// <summary>An item that moves in its row.</summary>
		Normal,
		/// <summary>An item that keeps its place.</summary>
		Fixed,
		/// <summary>An item that fills the rest of its row.</summary>
		Fill
	}

	/// <summary>
	/// The zone of the docking guide under the mouse.
	/// </summary>
	public enum DockZone
	{
		/// <summary>No zone.</summary>
		None,
		/// <summary>The left edge.</summary>
		Left,
		/// <summary>The top edge.</summary>
		Top,
		/// <summary>The right edge.</summary>
		Right,
		/// <summary>The bottom edge.</summary>
		Bottom,
		/// <summary>The centre.</summary>
		Center,
		/// <summary>The whole area.</summary>
		Fill,
		/// <summary>All the tab zones.</summary>
		TabAll,
		/// <summary>Left of a docking tab.</summary>
		TabLeft,
		/// <summary>Above a docking tab.</summary>
		TabTop,
		/// <summary>Right of a docking tab.</summary>
		TabRight,
		/// <summary>Below a docking tab.</summary>
		TabBottom,
		/// <summary>Into a docking tab as a page.</summary>
		TabFill
	}

	/// <summary>
	/// The look of docking operations (guides, splitters, captions).
	/// </summary>
	public enum DockingStyle
	{
		/// <summary>The default look.</summary>
		Default,
		/// <summary>Visual Studio 2005.</summary>
		VS2005,
		/// <summary>Visual Studio 2008.</summary>
		VS2008,
		/// <summary>Visual Studio 2010.</summary>
		VS2010,
		/// <summary>Visual Studio 2012.</summary>
		VS2012
	}

	/// <summary>
	/// What is drawn at an edge of a docked docking tab.
	/// </summary>
	[Flags]
	public enum DockingStyleFlags
	{
		/// <summary>Nothing.</summary>
		None = 0,
		/// <summary>A border.</summary>
		Border = 0x1,
		/// <summary>A splitter.</summary>
		Splitter = 0x2
	}

	/// <summary>
	/// Whether floating windows hide when the application is deactivated.
	/// </summary>
	public enum FloatHide
	{
		/// <summary>As the owner says.</summary>
		Default,
		/// <summary>Never hidden.</summary>
		Never,
		/// <summary>Always hidden.</summary>
		Always
	}

	/// <summary>
	/// How a hot command control is framed.
	/// </summary>
	public enum HotFrameEnum
	{
		/// <summary>No frame.</summary>
		None,
		/// <summary>A frame around the control.</summary>
		Control,
		/// <summary>A frame around the whole link.</summary>
		Full
	}

	/// <summary>
	/// The state of a radial menu item.
	/// </summary>
	public enum ItemState
	{
		/// <summary>Normal.</summary>
		Normal,
		/// <summary>Under the mouse.</summary>
		Hot,
		/// <summary>Pressed.</summary>
		Pressed,
		/// <summary>Disabled.</summary>
		Disabled
	}

	/// <summary>
	/// The state of a command link on a bar.
	/// </summary>
	public enum ItemStateEnum
	{
		/// <summary>No particular state (the same as <see cref="Normal"/>).</summary>
		Default = 0,
		/// <summary>Normal.</summary>
		Normal = 0,
		/// <summary>Under the mouse.</summary>
		Hot,
		/// <summary>Pressed.</summary>
		Pressed,
		/// <summary>Its submenu is open.</summary>
		Open,
		/// <summary>Selected: the hot link of a toolbar (the same as <see cref="Hot"/>).</summary>
		Selected = Hot,
		/// <summary>It has the keyboard focus: the current link of a main menu (the same as <see cref="Hot"/>).</summary>
		Focused = Hot,
		/// <summary>It is being dragged.</summary>
		Dragged = Open + 1,
		/// <summary>The current link of a main menu whose submenu is open (the same as <see cref="Open"/>).</summary>
		Dragged_Focused = Open
	}

	/// <summary>
	/// How a menu taller than the screen is shown.
	/// </summary>
	public enum LargeMenuDisplayEnum
	{
		/// <summary>Scroll arrows at its top and bottom.</summary>
		Scroll,
		/// <summary>Several columns.</summary>
		Wrap
	}

	/// <summary>
	/// How the outline of a dragged docking tab is drawn.
	/// </summary>
	public enum OutlineModeEnum
	{
		/// <summary>A semi-transparent window.</summary>
		Transparent,
		/// <summary>A reversible frame.</summary>
		Reversible
	}

	/// <summary>
	/// How docked docking tabs share the space when one is resized.
	/// </summary>
	public enum ResizingMode
	{
		/// <summary>Only the neighbour changes size.</summary>
		Default,
		/// <summary>The others keep their proportions.</summary>
		Proportional
	}

	/// <summary>
	/// The shape of the tabs of a docking tab.
	/// </summary>
	public enum TabShape
	{
		/// <summary>Rectangular tabs.</summary>
		Rectangle,
		/// <summary>Tabs with rounded corners.</summary>
		Rounded,
		/// <summary>Tabs with a sloping side.</summary>
		Sloping,
		/// <summary>Flat Office 365 tabs.</summary>
		Office365
	}

	/// <summary>
	/// How the tabs of a docking tab are sized.
	/// </summary>
	public enum TabSizeModeEnum
	{
		/// <summary>Each tab is as wide as its text and image.</summary>
		Default,
		/// <summary>The tabs shrink to fit the width of the control.</summary>
		Fit,
		/// <summary>The tabs are widened to fill the width of the control.</summary>
		FillToEnd,
		/// <summary>The tabs are sized in the MeasureTab event.</summary>
		User
	}

	/// <summary>
	/// The direction of the text on tabs.
	/// </summary>
	public enum TabTextDirectionEnum
	{
		/// <summary>As the alignment of the tabs says.</summary>
		Default,
		/// <summary>Chosen from the alignment of the tabs.</summary>
		Auto,
		/// <summary>Horizontal.</summary>
		Horizontal,
		/// <summary>Vertical, read from the bottom up.</summary>
		VerticalLeft,
		/// <summary>Vertical, read from the top down.</summary>
		VerticalRight,
		/// <summary>No direction of its own: the same as <see cref="Default"/>.</summary>
		None = Default
	}

	/// <summary>
	/// The look of a toolbar.
	/// </summary>
	public enum ToolBarStyleEnum
	{
		/// <summary>The default look: a toolbar (the same as <see cref="ToolBar"/>).</summary>
		Default = 0,
		/// <summary>A toolbar.</summary>
		ToolBar = 0,
		/// <summary>A drop-down menu.</summary>
		DropDownMenu
	}
}

/// <summary>
/// The layer of a control in a <see cref="C1.Win.Command.C1CommandDock"/>.
/// </summary>
public enum DockLayer
{
	/// <summary>The first layer.</summary>
	Primary,
	/// <summary>The second layer.</summary>
	Secondary
}

/// <summary>
/// How a value of a flags enumeration shows in a <see cref="C1.Win.Command.FlagsConverter"/> list.
/// </summary>
public enum CustomizeOptionGroup
{
	/// <summary>As a flag and as a selected value.</summary>
	Both,
	/// <summary>As a flag only.</summary>
	Flags,
	/// <summary>As a selected value only.</summary>
	SelectedValue,
	/// <summary>With the images of the customize options.</summary>
	CustomizeOptionsImages,
	/// <summary>Not shown.</summary>
	Hidden,
	/// <summary>Left out.</summary>
	Excluded
}

/// <summary>
/// The image of a value in an <see cref="EnumPropertyList"/>.
/// </summary>
public enum CustomizeOptionImages
{
	/// <summary>The default image.</summary>
	Default,
	/// <summary>The image of the default value.</summary>
	UseDefault,
	/// <summary>No image.</summary>
	None,
	/// <summary>The images of no option.</summary>
	NoneImages,
	/// <summary>The images of all options.</summary>
	AllImages
}
