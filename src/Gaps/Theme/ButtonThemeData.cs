// Written for a gap of the first commit: ButtonThemeData, the themed background
// of a button state (VsdOffice2007.BtnColors.ThemeData) or of a menu side caption (C1CommandMenu).

using System.Drawing;

namespace C1.Win.Command
{
	/// <summary>
	/// The background a theme gives to a button or caption.
	/// </summary>
	internal class ButtonThemeData
	{
		/// <summary>
		/// Gets or sets the background painter of the element (the side caption of a menu).
		/// </summary>
		public CaptionBrushProvider Background { get; set; }

		/// <summary>
		/// Gets or sets the background read from the theme's style tree for a button state.
		/// </summary>
		public CaptionBrushProvider TreeStructure { get; set; }

		/// <summary>
		/// Gets the painter the themed brush comes from, or null when the theme gives no background.
		/// </summary>
		public CaptionBrushProvider Source
		{
			get { return TreeStructure ?? Background; }
		}

		/// <summary>
		/// Creates the brush that fills the given bounds with the themed background, or null when there is none.
		/// </summary>
		/// <param name="bounds">The area to fill.</param>
		public Brush CreateBrush(Rectangle bounds)
		{
			CaptionBrushProvider source = Source;
			return source == null ? null : source.GetBackgroundBrush(bounds);
		}

		/// <summary>
		/// Reads the background located at the given path: a color (solid), or a node with BackColor
		/// (solid) or BackColor1, BackColor2, ... (a gradient) and an optional Angle in degrees
		/// (90, top to bottom, by default). Returns null when the theme gives no background there.
		/// </summary>
		/// <param name="tree">The rule set of the theme.</param>
		/// <param name="path">The path of the background.</param>
		public static CaptionBrushProvider GetStyleInfo(SettingsTree tree, string path)
		{
			if (tree == null || tree.IsTreeEmpty(path))
			{
				return null;
			}
			object node = tree.Find(path);
			if (node is CaptionBrushProvider)
			{
				return (CaptionBrushProvider)node;
			}
			Color color = SettingsTree.ConvertValue(node, Color.Empty);
			if (color.IsEmpty)
			{
				color = tree.GetColor(path + "\\BackColor");
			}
			if (!color.IsEmpty)
			{
				return new CaptionBrushProvider(color);
			}

			int count = 0;
			while (tree.HasValue(path + "\\BackColor" + (count + 1)))
			{
				count++;
			}
			if (count == 0)
			{
				return null;
			}
			Color[] colors = new Color[count];
			for (int n = 0; n < count; n++)
			{
				colors[n] = tree.GetColor(path + "\\BackColor" + (n + 1));
			}
			return new CaptionBrushProvider(colors, null, tree.GetEnum(path + "\\Angle", 90f));
		}
	}
}
