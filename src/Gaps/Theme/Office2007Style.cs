// Written for a gap of the first commit: Office2007Style, the Office 2007 (blue)
// color tables of buttons and menus that CommandBarRenderer paints with. ThemedCommandRenderer starts from them
// and replaces what the theme gives.

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.Command
{
	/// <summary>
	/// The Office 2007 visual style: button colors for each toolbar state and the menu colors.
	/// </summary>
	internal class Office2007Style : VsdOffice2007
	{
		private BtnColors _barColors;

		/// <summary>
		/// Initializes a new instance of the <see cref="Office2007Style"/> class.
		/// </summary>
		/// <param name="bar">The control the style is used for.</param>
		public Office2007Style(IC1StyledControl bar) : base(bar)
		{
		}

		/// <summary>
		/// Gets the colors of the bar itself: its top-down background and separators.
		/// </summary>
		public override BtnColors BarColors
		{
			get
			{
				if (_barColors == null)
				{
					_barColors = new BtnColors(SolidColor(0x9ebbe5), SolidColor(0xffffff), SolidColor(0x567db1), SolidColor(0xeaf2f9), SolidColor(0x15428b),
						new Color[] { SolidColor(0x6593cf), SolidColor(0x6593cf) },
						new Color[] { SolidColor(0xe3efff), SolidColor(0xd6e8ff), SolidColor(0xc4ddff), SolidColor(0xadd1ff) },
						new float[] { 0f, .4f, .4f, 1f });
					_barColors.Background = SolidColor(0xbfdbff);
				}
				return _barColors;
			}
		}

		/// <summary>
		/// Fills the button colors of every toolbar state.
		/// </summary>
		protected override void FillBtnColorTable(Dictionary<TOOLBAR, BtnColors> btnColorTable)
		{
			Color text = SolidColor(0x15428b);
			Color arrow = SolidColor(0x567db1);
			Color arrowShadow = SolidColor(0xeaf2f9);

			// normal buttons show the bar through them; their borders are the bar separators
			btnColorTable[TOOLBAR.TS_NORMAL] = Make(SolidColor(0x9ebbe5), SolidColor(0xffffff), arrow, arrowShadow, text,
				new Color[] { Color.Transparent, Color.Transparent }, new Color[] { Color.Transparent, Color.Transparent }, new float[] { 0f, 1f },
				Color.Transparent);

			btnColorTable[TOOLBAR.TS_HOT] = Make(SolidColor(0xdbce99), SolidColor(0xfffce2), arrow, arrowShadow, text,
				new Color[] { SolidColor(0xdbce99), SolidColor(0xdbce99), SolidColor(0xdbce99), SolidColor(0xe9d8a6) },
				new Color[] { SolidColor(0xfffcdb), SolidColor(0xffe794), SolidColor(0xffd755), SolidColor(0xffe697) },
				new float[] { 0f, .4f, .4f, 1f },
				SolidColor(0xdbce99));

			btnColorTable[TOOLBAR.TS_PRESSED] = Make(SolidColor(0x8e8165), SolidColor(0xd4c5ad), arrow, arrowShadow, text,
				new Color[] { SolidColor(0x8e8165), SolidColor(0x8e8165), SolidColor(0x8e8165), SolidColor(0xd4c5ad) },
				new Color[] { SolidColor(0xf5b06d), SolidColor(0xe89352), SolidColor(0xe17b2f), SolidColor(0xfccf64) },
				new float[] { 0f, .38f, .42f, 1f },
				SolidColor(0x8e8165));

			btnColorTable[TOOLBAR.TS_CHECKED] = Make(SolidColor(0xc2a964), SolidColor(0xfff4d0), arrow, arrowShadow, text,
				new Color[] { SolidColor(0xc2a964), SolidColor(0xc2a964), SolidColor(0xc2a964), SolidColor(0xe0cf98) },
				new Color[] { SolidColor(0xfcd9a6), SolidColor(0xfbc78a), SolidColor(0xf9b65f), SolidColor(0xfde7a0) },
				new float[] { 0f, .4f, .4f, 1f },
				SolidColor(0xc2a964));

			btnColorTable[TOOLBAR.TS_HOTCHECKED] = Make(SolidColor(0x8e8165), SolidColor(0xd4c5ad), arrow, arrowShadow, text,
				new Color[] { SolidColor(0x8e8165), SolidColor(0x8e8165), SolidColor(0x8e8165), SolidColor(0xd4c5ad) },
				new Color[] { SolidColor(0xf8c288), SolidColor(0xf3a45f), SolidColor(0xee8c3b), SolidColor(0xfcd77a) },
				new float[] { 0f, .4f, .4f, 1f },
				SolidColor(0x8e8165));

			btnColorTable[TOOLBAR.TS_DISABLED] = Make(SolidColor(0x9ebbe5), SolidColor(0xffffff), SolidColor(0xa0a0a0), arrowShadow, SolidColor(0x8d8d8d),
				new Color[] { Color.Transparent, Color.Transparent }, new Color[] { Color.Transparent, Color.Transparent }, new float[] { 0f, 1f },
				Color.Transparent);
		}

		/// <summary>
		/// Returns the menu colors.
		/// </summary>
		protected override MenuColors FillMenuColorTable()
		{
			return new MenuColors(
				SolidColor(0x868686),	// border
				SolidColor(0xe9eef4),	// image bar area
				SolidColor(0xc5c5c5),	// separator
				SolidColor(0xf2953f),	// check border
				SolidColor(0xffe28c),	// check area
				SolidColor(0x15428b),	// check mark
				SolidColor(0xfafafa),	// item area
				SolidColor(0x000000),	// item text
				SolidColor(0x000000),	// submenu arrow
				SolidColor(0xdde7f5),	// caption area
				SolidColor(0xbfdbff),	// main area (main menu bar)
				SolidColor(0x15428b),	// main text
				new Color[] { SolidColor(0xdbce99), SolidColor(0xdbce99) },
				new Color[] { SolidColor(0xfff9e0), SolidColor(0xffe9a8) },
				new float[] { 0f, 1f });
		}

		/// <summary>
		/// Creates the colors of one button state; a visible border color gives a one pixel border.
		/// </summary>
		internal static BtnColors Make(Color outerBorder, Color innerBorder, Color arrow, Color arrowShadow, Color text,
			Color[] selBorderColors, Color[] topDownColors, float[] topDownPositions, Color border)
		{
			BtnColors colors = new BtnColors(outerBorder, innerBorder, arrow, arrowShadow, text, selBorderColors, topDownColors, topDownPositions);
			colors.Background = topDownColors[0];
			colors.Border.Color = border;
			colors.Border.Thickness = border.A == 0 ? Padding.Empty : new Padding(1);
			return colors;
		}
	}
}
