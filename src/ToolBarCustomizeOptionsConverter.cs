using C1.Win.Command.Localization;

namespace C1.Win.Command
{
	/// <summary>
	/// Provides a type converter to convert C1ToolBar Customize Options values to and from various other representations.
	/// </summary>
	internal class ToolBarCustomizeOptionsConverter : FlagsConverter
	{
		/// <summary>
		/// Initializes a new instance of the ToolBarCustomizeOptionsConverter class.
		/// </summary>
		public ToolBarCustomizeOptionsConverter()
			:
			base(typeof(CustomizeOptionsFlags), s_flagsCustomize)
		{
		}

		/// <summary>
		/// Each row holds the flag, its group, a boolean value, the display text and an image set,
		/// in the column order shown. Only the AllowNone and AllowAll rows have a true value and
		/// carry images. All rows share the same group, and the other rows have null images.
		/// </summary>
		internal static readonly object[,] s_flagsCustomize = new object[,]
		//	FLAGS				GROUP		VALUE		TEXT		IMAGES
		{
            { CustomizeOptionsFlags.AllowNone,
			   CustomizeOptionGroup.CustomizeOptionsImages, true, Strings.CustOptionsFlagsNone, CustomizeOptionImages.NoneImages },
            { CustomizeOptionsFlags.AllowDelete,
			   CustomizeOptionGroup.CustomizeOptionsImages, false, Strings.CustOptionsFlagsDelete, null },
			{ CustomizeOptionsFlags.AllowAddItem,
			   CustomizeOptionGroup.CustomizeOptionsImages, false, Strings.CustOptionsFlagsAddItem, null },
			{ CustomizeOptionsFlags.AllowRemoveItem,
			   CustomizeOptionGroup.CustomizeOptionsImages, false, Strings.CustOptionsFlagsRemoveItem, null },
			{ CustomizeOptionsFlags.AllowToggleCustomizeButton,
			   CustomizeOptionGroup.CustomizeOptionsImages, false, Strings.CustOptionsFlagsCustomize, null },
			{ CustomizeOptionsFlags.HideCustomizeOption,
			   CustomizeOptionGroup.CustomizeOptionsImages, false, Strings.CustOptionsHideCustomizeOption, null },
			{ CustomizeOptionsFlags.AllowAll,
			   CustomizeOptionGroup.CustomizeOptionsImages, true, Strings.CustOptionsFlagsAll, CustomizeOptionImages.AllImages },
		};
	}
}
