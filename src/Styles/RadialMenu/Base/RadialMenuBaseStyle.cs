using C1.Win.Command.Localization;

namespace C1.Win.Command.Styles.RadialMenu.Base
{
	/// <summary>
	/// The root of the  <see cref="C1RadialMenu"/> control style.
	/// </summary>
	public class RadialMenuBaseStyle : C1.Win.Themes.BaseStyle
	{

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="RadialMenuBaseStyle"/> class.
		/// </summary>
		protected RadialMenuBaseStyle()
			: this(null)
		{	}
		/// <summary>
		/// Initializes a new instance of the <see cref="RadialMenuBaseStyle"/> class.
		/// </summary>
		/// <param name="provider">The theme provider.</param>
		internal RadialMenuBaseStyle(C1.Win.Themes.BaseThemeProvider provider)
			: base(provider, null)
		{
			// The defaults go through the property setters. The sub-style objects are created here
			// because the ShouldSerialize and Reset methods for them call members on the returned
			// object.
			Padding = 2;
			Margins = 1;
			// This must be a double literal. The getter unboxes with a (double) cast, so a boxed
			// int stored under this key would throw InvalidCastException.
			BorderGapAngle = 1.4;
			RadialMenuWindow = new RadialMenuWindowStyle();
			NavigationButton = new NavigationButtonStyles();
			Tooltip = new TooltipStyle();
			Item = new RadialMenuItemStyle();
		}
		#endregion // Constructor

		#region public properties

		/// <summary>
		/// Gets or sets the thickness of the padding between the element edges
		/// and its content.
		/// </summary>
		[C1Description("Style.Padding", "The thickness of the padding between the element edges and its content.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public int Padding
		{
			// The key string must match in the getter, setter, ShouldSerializePadding and
			// ResetPadding, or they would read and write different entries. The cast unboxes, so
			// the stored value must be exactly an int.
			get { return (int)GetProperty("Padding"); }
			set { SetProperty(value, "Padding"); }
		}

		/// <exclude/>
		protected bool ShouldSerializePadding()
		{
			// The designer finds ShouldSerializeX and ResetX by name through System.ComponentModel
			// reflection. Renaming the property without renaming these would silently break
			// serialization and reset.
			return !IsDefaultProperty("Padding");
		}
		/// <exclude/>
		protected void ResetPadding()
		{
			ResetProperty("Padding");
		}

		/// <summary>
		/// Gets or sets the thickness of the margins around the element.
		/// </summary>
		[C1Description("Style.Margins", "The thickness of the margins around the element.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public int Margins
		{
			get { return (int)GetProperty("Margins"); }
			set { SetProperty(value, "Margins"); }
		}

		/// <exclude/>
		protected bool ShouldSerializeMargins()
		{
			return !IsDefaultProperty("Margins");
		}
		/// <exclude/>
		protected void ResetMargins()
		{
			ResetProperty("Margins");
		}

		/// <summary>
		/// Gets or sets the angle for border gaps for elements.
		/// </summary>
		[C1Description("Style.BorderGapAngle", "The angle for border gaps for elements.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public double BorderGapAngle
		{
			// The stored value must be a boxed double; values written through this setter always
			// are.
			get { return (double)GetProperty("BorderGapAngle"); }
			set { SetProperty(value, "BorderGapAngle"); }
		}

		/// <exclude/>
		protected bool ShouldSerializeBorderGapAngle()
		{
			return !IsDefaultProperty("BorderGapAngle");
		}
		/// <exclude/>
		protected void ResetBorderGapAngle()
		{
			ResetProperty("BorderGapAngle");
		}

		/// <summary>
		/// The style containing display attributes that determine the general appearance of 
		/// the <seealso cref="C1RadialMenu"/> window.
		/// </summary>
		[C1Description("Style.RadialMenuWindow", "The style containing display attributes that determine the general appearance of the C1RadialMenu window.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public RadialMenuWindowStyle RadialMenuWindow
		{
			// Content visibility makes the designer serialize this object's members, not a new
			// reference. Serialization therefore depends on the nested style's own default state.
			get { return (RadialMenuWindowStyle)GetProperty("RadialMenuWindow"); }
			set { SetProperty(value, "RadialMenuWindow"); }
		}

		/// <exclude/>
		protected bool ShouldSerializeRadialMenuWindow()
		{
			// This checks the nested style's contents rather than comparing the reference against
			// a default object.
			return !this.RadialMenuWindow.IsDefault;
		}
		/// <exclude/>
		protected void ResetRadialMenuWindow()
		{
			// The existing instance is reset in place, not replaced, so references already held to
			// it stay current.
			this.RadialMenuWindow.Reset();
		}

		/// <summary>
		/// The style containing display attributes that determine the general appearance of 
		/// the central button of the <seealso cref="C1RadialMenu"/> element.
		/// </summary>
		[C1Description("Style.NavigationButtonStyle", "The style containing display attributes that determine the general appearance of the central button of the C1RadialMenu element.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public NavigationButtonStyles NavigationButton
		{
			get { return (NavigationButtonStyles)GetProperty("NavigationButton"); }
			set { SetProperty(value, "NavigationButton"); }
		}

		/// <exclude/>
		protected bool ShouldSerializeNavigationButton()
		{
			return !this.NavigationButton.IsDefault;
		}
		/// <exclude/>
		protected void ResetNavigationButton()
		{
			this.NavigationButton.Reset();
		}

		/// <summary>
		/// The style containing display attributes that determine the general appearance of 
		/// the tooltip of the <seealso cref="C1RadialMenu"/> element.
		/// </summary>
		[C1Description("Style.NavigationButtonStyle", "The style containing display attributes that determine the general appearance of the tooltip of the C1RadialMenu element.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public TooltipStyle Tooltip
		{
			get { return (TooltipStyle)GetProperty("Tooltip"); }
			set { SetProperty(value, "Tooltip"); }
		}

		/// <exclude/>
		protected bool ShouldSerializeTooltip()
		{
			return !this.Tooltip.IsDefault;
		}
		/// <exclude/>
		protected void ResetTooltip()
		{
			this.Tooltip.Reset();
		}

		/// <summary>
		/// The style containing display attributes that determine the general appearance of 
		/// the <seealso cref="C1RadialMenu"/> control menu-items.
		/// </summary>
		[C1Description("Style.Items", "The style containing display attributes that determine the general appearance of the C1RadialMenu control menu-items.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public RadialMenuItemStyle Item
		{
			get { return (RadialMenuItemStyle)GetProperty("Item"); }
			set { SetProperty(value, "Item"); }
		}

		/// <exclude/>
		protected bool ShouldSerializeItem()
		{
			return !this.Item.IsDefault;
		}
		/// <exclude/>
		protected void ResetItem()
		{
			this.Item.Reset();
		}
		#endregion
	}
}
