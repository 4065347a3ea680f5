// Written for the gaps of the first commit (namespace C1.Win.Command.Styles.RadialMenu): the style classes of the
// C1RadialMenu (RadialMenuStyle and its parts), property bags on C1.Win.Themes.BaseStyle like NavigationButtonStyles.
// Colours left Color.Empty in the Hot/Pressed/Disabled states fall back to the Default state when painted.
using System;
using System.ComponentModel;
using System.Drawing;
using C1.Win.Themes;
using C1.Win.Command.Localization;
using C1.Win.Command.Styles.RadialMenu.Base;

namespace C1.Win.Command.Styles.RadialMenu
{
	/// <summary>
	/// The style of the <see cref="C1RadialMenu"/> control.
	/// </summary>
	public class RadialMenuStyle : RadialMenuBaseStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RadialMenuStyle"/> class.
		/// </summary>
		/// <param name="provider">The theme provider.</param>
		internal RadialMenuStyle(BaseThemeProvider provider)
			: base(provider)
		{
		}
	}

	/// <summary>
	/// Styles of the radial menu window (the wheel) in the default and disabled states.
	/// </summary>
	public class RadialMenuWindowStyle : BaseStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RadialMenuWindowStyle"/> class.
		/// </summary>
		public RadialMenuWindowStyle()
			: base(null, (string)null, Array.Empty<StyledPropertyInfo>())
		{
			Default = new RadialMenuWindowStateStyle();
			Disabled = new RadialMenuWindowStateStyle();
		}

		/// <summary>
		/// Gets or sets the style of the window in the default state.
		/// </summary>
		[C1Description("Style.Default", "The style of the window in the default state.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RadialMenuWindowStateStyle Default
		{
			get { return (RadialMenuWindowStateStyle)GetProperty("Default"); }
			set { SetProperty(value, "Default"); }
		}

		/// <summary>
		/// Gets or sets the style of the window in the disabled state.
		/// </summary>
		[C1Description("Style.Disabled", "The style of the window in the disabled state.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RadialMenuWindowStateStyle Disabled
		{
			get { return (RadialMenuWindowStateStyle)GetProperty("Disabled"); }
			set { SetProperty(value, "Disabled"); }
		}
	}

	/// <summary>
	/// Style of the radial menu window in one state.
	/// </summary>
	public class RadialMenuWindowStateStyle : BaseStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RadialMenuWindowStateStyle"/> class.
		/// </summary>
		public RadialMenuWindowStateStyle()
			: base(null, (string)null, Array.Empty<StyledPropertyInfo>())
		{
			BackColor = SystemColors.Control;
			BorderColor = SystemColors.ControlDark;
		}

		/// <summary>
		/// Gets or sets the background color of the wheel.
		/// </summary>
		[C1Description("Style.BackColor", "The background color of the wheel.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BackColor
		{
			get { return (Color)GetProperty("BackColor"); }
			set { SetProperty(value, "BackColor"); }
		}

		/// <summary>
		/// Gets or sets the color of the border of the wheel.
		/// </summary>
		[C1Description("Style.BorderColor", "The color of the border of the wheel.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BorderColor
		{
			get { return (Color)GetProperty("BorderColor"); }
			set { SetProperty(value, "BorderColor"); }
		}
	}

	/// <summary>
	/// Styles of the radial menu items in their different states.
	/// </summary>
	public class RadialMenuItemStyle : BaseStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RadialMenuItemStyle"/> class.
		/// </summary>
		public RadialMenuItemStyle()
			: base(null, (string)null, Array.Empty<StyledPropertyInfo>())
		{
			Default = new RadialMenuItemStateStyle();
			Hot = new RadialMenuItemStateStyle();
			Pressed = new RadialMenuItemStateStyle();
			Disabled = new RadialMenuItemStateStyle();
			Default.Font = SystemFonts.DefaultFont;
			Default.BackColor = SystemColors.ButtonFace;
			Default.ForeColor = SystemColors.MenuText;
			Default.SubmenuArrowColor = SystemColors.MenuHighlight;
			Default.CheckedHighlightColor = SystemColors.MenuHighlight;
			Default.HoveredHighlightColor = SystemColors.Highlight;
			Default.CheckedHighlightWidth = 2;
			Default.HoveredHighlightWidth = 3;
			Default.BorderStyle.Default.BorderColor = SystemColors.ButtonShadow;
			Default.BorderStyle.Expandable.BorderColor = SystemColors.HotTrack;
			Default.BorderStyle.HotExpandable.BorderColor = SystemColors.HotTrack;
			Hot.BackColor = SystemColors.ControlLightLight;
			Pressed.BackColor = SystemColors.ControlLight;
			Disabled.ForeColor = SystemColors.GrayText;
		}

		/// <summary>
		/// Gets or sets the style of the items in the default state.
		/// </summary>
		[C1Description("Style.Default", "The style of the items in the default state.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RadialMenuItemStateStyle Default
		{
			get { return (RadialMenuItemStateStyle)GetProperty("Default"); }
			set { SetProperty(value, "Default"); }
		}

		/// <summary>
		/// Gets or sets the style of the items in the hot state.
		/// </summary>
		[C1Description("Style.Hot", "The style of the items in the hot state.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RadialMenuItemStateStyle Hot
		{
			get { return (RadialMenuItemStateStyle)GetProperty("Hot"); }
			set { SetProperty(value, "Hot"); }
		}

		/// <summary>
		/// Gets or sets the style of the items in the pressed state.
		/// </summary>
		[C1Description("Style.Pressed", "The style of the items in the pressed state.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RadialMenuItemStateStyle Pressed
		{
			get { return (RadialMenuItemStateStyle)GetProperty("Pressed"); }
			set { SetProperty(value, "Pressed"); }
		}

		/// <summary>
		/// Gets or sets the style of the items in the disabled state.
		/// </summary>
		[C1Description("Style.Disabled", "The style of the items in the disabled state.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RadialMenuItemStateStyle Disabled
		{
			get { return (RadialMenuItemStateStyle)GetProperty("Disabled"); }
			set { SetProperty(value, "Disabled"); }
		}
	}

	/// <summary>
	/// Style of the radial menu items in one state.
	/// </summary>
	public class RadialMenuItemStateStyle : BaseStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RadialMenuItemStateStyle"/> class.
		/// </summary>
		public RadialMenuItemStateStyle()
			: base(null, (string)null, Array.Empty<StyledPropertyInfo>())
		{
			BorderStyle = new RadialMenuItemBorderStyles();
			Font = null;
			BackColor = Color.Empty;
			ForeColor = Color.Empty;
			SubmenuArrowColor = Color.Empty;
			CheckedHighlightColor = Color.Empty;
			HoveredHighlightColor = Color.Empty;
			CheckedHighlightWidth = -1;
			HoveredHighlightWidth = -1;
		}

		/// <summary>
		/// Gets or sets the style of the outer border of the item sector.
		/// </summary>
		[C1Description("Style.BorderStyle", "The style of the outer border of the item sector.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RadialMenuItemBorderStyles BorderStyle
		{
			get { return (RadialMenuItemBorderStyles)GetProperty("BorderStyle"); }
			set { SetProperty(value, "BorderStyle"); }
		}

		/// <summary>
		/// Gets or sets the font of the item text.
		/// </summary>
		[C1Description("Style.Font", "The font of the item text.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get { return (Font)GetProperty("Font"); }
			set { SetProperty(value, "Font"); }
		}

		/// <summary>
		/// Gets or sets the background color of the item sector.
		/// </summary>
		[C1Description("Style.BackColor", "The background color of the item sector.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BackColor
		{
			get { return (Color)GetProperty("BackColor"); }
			set { SetProperty(value, "BackColor"); }
		}

		/// <summary>
		/// Gets or sets the color of the item text.
		/// </summary>
		[C1Description("Style.ForeColor", "The color of the item text.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get { return (Color)GetProperty("ForeColor"); }
			set { SetProperty(value, "ForeColor"); }
		}

		/// <summary>
		/// Gets or sets the color of the arrow marking an item with sub-items.
		/// </summary>
		[C1Description("Style.SubmenuArrowColor", "The color of the arrow marking an item with sub-items.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color SubmenuArrowColor
		{
			get { return (Color)GetProperty("SubmenuArrowColor"); }
			set { SetProperty(value, "SubmenuArrowColor"); }
		}

		/// <summary>
		/// Gets or sets the color of the highlight of a checked item.
		/// </summary>
		[C1Description("Style.CheckedHighlightColor", "The color of the highlight of a checked item.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color CheckedHighlightColor
		{
			get { return (Color)GetProperty("CheckedHighlightColor"); }
			set { SetProperty(value, "CheckedHighlightColor"); }
		}

		/// <summary>
		/// Gets or sets the color of the highlight of the item under the mouse.
		/// </summary>
		[C1Description("Style.HoveredHighlightColor", "The color of the highlight of the item under the mouse.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color HoveredHighlightColor
		{
			get { return (Color)GetProperty("HoveredHighlightColor"); }
			set { SetProperty(value, "HoveredHighlightColor"); }
		}

		/// <summary>
		/// Gets or sets the width of the highlight of a checked item.
		/// </summary>
		[C1Description("Style.CheckedHighlightWidth", "The width of the highlight of a checked item.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int CheckedHighlightWidth
		{
			get { return (int)GetProperty("CheckedHighlightWidth"); }
			set { SetProperty(value, "CheckedHighlightWidth"); }
		}

		/// <summary>
		/// Gets or sets the width of the highlight of the item under the mouse.
		/// </summary>
		[C1Description("Style.HoveredHighlightWidth", "The width of the highlight of the item under the mouse.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int HoveredHighlightWidth
		{
			get { return (int)GetProperty("HoveredHighlightWidth"); }
			set { SetProperty(value, "HoveredHighlightWidth"); }
		}
	}

	/// <summary>
	/// Styles of the outer border of an item sector: plain, with sub-items, and with sub-items under the mouse.
	/// </summary>
	public class RadialMenuItemBorderStyles : BaseStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RadialMenuItemBorderStyles"/> class.
		/// </summary>
		public RadialMenuItemBorderStyles()
			: base(null, (string)null, Array.Empty<StyledPropertyInfo>())
		{
			Default = new RadialMenuItemBorderStyle();
			Expandable = new RadialMenuItemBorderStyle();
			HotExpandable = new RadialMenuItemBorderStyle();
		}

		/// <summary>
		/// Gets or sets the border of an item without sub-items.
		/// </summary>
		[C1Description("Style.Default", "The border of an item without sub-items.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RadialMenuItemBorderStyle Default
		{
			get { return (RadialMenuItemBorderStyle)GetProperty("Default"); }
			set { SetProperty(value, "Default"); }
		}

		/// <summary>
		/// Gets or sets the border of an item with sub-items.
		/// </summary>
		[C1Description("Style.Expandable", "The border of an item with sub-items.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RadialMenuItemBorderStyle Expandable
		{
			get { return (RadialMenuItemBorderStyle)GetProperty("Expandable"); }
			set { SetProperty(value, "Expandable"); }
		}

		/// <summary>
		/// Gets or sets the border of an item with sub-items under the mouse.
		/// </summary>
		[C1Description("Style.HotExpandable", "The border of an item with sub-items under the mouse.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RadialMenuItemBorderStyle HotExpandable
		{
			get { return (RadialMenuItemBorderStyle)GetProperty("HotExpandable"); }
			set { SetProperty(value, "HotExpandable"); }
		}
	}

	/// <summary>
	/// Style of the outer border of an item sector.
	/// </summary>
	public class RadialMenuItemBorderStyle : BaseStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RadialMenuItemBorderStyle"/> class.
		/// </summary>
		public RadialMenuItemBorderStyle()
			: base(null, (string)null, Array.Empty<StyledPropertyInfo>())
		{
			BorderColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the color of the border.
		/// </summary>
		[C1Description("Style.BorderColor", "The color of the border.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BorderColor
		{
			get { return (Color)GetProperty("BorderColor"); }
			set { SetProperty(value, "BorderColor"); }
		}
	}

	/// <summary>
	/// Style of the tooltip of the radial menu items.
	/// </summary>
	public class TooltipStyle : BaseStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TooltipStyle"/> class.
		/// </summary>
		public TooltipStyle()
			: base(null, (string)null, Array.Empty<StyledPropertyInfo>())
		{
			PaddingVertical = 4;
			PaddingHorizontal = 4;
			BorderWidth = 1;
			Font = SystemFonts.DefaultFont;
			BackColor = SystemColors.Info;
			ForeColor = SystemColors.InfoText;
			BorderColor = SystemColors.InfoText;
		}

		/// <summary>
		/// Gets or sets the space above and below the tooltip text.
		/// </summary>
		[C1Description("Style.PaddingVertical", "The space above and below the tooltip text.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int PaddingVertical
		{
			get { return (int)GetProperty("PaddingVertical"); }
			set { SetProperty(value, "PaddingVertical"); }
		}

		/// <summary>
		/// Gets or sets the space left and right of the tooltip text.
		/// </summary>
		[C1Description("Style.PaddingHorizontal", "The space left and right of the tooltip text.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int PaddingHorizontal
		{
			get { return (int)GetProperty("PaddingHorizontal"); }
			set { SetProperty(value, "PaddingHorizontal"); }
		}

		/// <summary>
		/// Gets or sets the width of the tooltip border.
		/// </summary>
		[C1Description("Style.BorderWidth", "The width of the tooltip border.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int BorderWidth
		{
			get { return (int)GetProperty("BorderWidth"); }
			set { SetProperty(value, "BorderWidth"); }
		}

		/// <summary>
		/// Gets or sets the font of the tooltip text.
		/// </summary>
		[C1Description("Style.Font", "The font of the tooltip text.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get { return (Font)GetProperty("Font"); }
			set { SetProperty(value, "Font"); }
		}

		/// <summary>
		/// Gets or sets the background color of the tooltip.
		/// </summary>
		[C1Description("Style.BackColor", "The background color of the tooltip.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BackColor
		{
			get { return (Color)GetProperty("BackColor"); }
			set { SetProperty(value, "BackColor"); }
		}

		/// <summary>
		/// Gets or sets the color of the tooltip text.
		/// </summary>
		[C1Description("Style.ForeColor", "The color of the tooltip text.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get { return (Color)GetProperty("ForeColor"); }
			set { SetProperty(value, "ForeColor"); }
		}

		/// <summary>
		/// Gets or sets the color of the tooltip border.
		/// </summary>
		[C1Description("Style.BorderColor", "The color of the tooltip border.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BorderColor
		{
			get { return (Color)GetProperty("BorderColor"); }
			set { SetProperty(value, "BorderColor"); }
		}
	}

	/// <summary>
	/// Style of the navigation (centre) button in one state.
	/// </summary>
	public class NavigationButtonStateStyle : BaseStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NavigationButtonStateStyle"/> class.
		/// </summary>
		public NavigationButtonStateStyle()
			: base(null, (string)null, Array.Empty<StyledPropertyInfo>())
		{
			BackColor = Color.Empty;
			BorderColor = Color.Empty;
			Image = null;
		}

		/// <summary>
		/// Gets or sets the background color of the button.
		/// </summary>
		[C1Description("Style.BackColor", "The background color of the button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BackColor
		{
			get { return (Color)GetProperty("BackColor"); }
			set { SetProperty(value, "BackColor"); }
		}

		/// <summary>
		/// Gets or sets the border color of the button.
		/// </summary>
		[C1Description("Style.BorderColor", "The border color of the button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BorderColor
		{
			get { return (Color)GetProperty("BorderColor"); }
			set { SetProperty(value, "BorderColor"); }
		}

		/// <summary>
		/// Gets or sets the image of the button.
		/// </summary>
		[C1Description("Style.Image", "The image of the button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Image Image
		{
			get { return (Image)GetProperty("Image"); }
			set { SetProperty(value, "Image"); }
		}
	}
}
