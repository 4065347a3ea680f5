// Written for a gap of the first commit: StandardStyleDescriptor, the style of a bar
// that has no theme (VisualStyleDescriptor.CreateStyleDescriptor). Its colors come from the bar's own
// BackColor, ForeColor, BackHiColor and ForeHiColor and from the system colors. It is an Office2007Style
// because CommandBarRenderer paints every bar through the Office 2007 color tables.

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.Command
{
	/// <summary>
	/// The standard (not themed) visual style of a bar, made from the bar's colors and the system colors.
	/// </summary>
	internal class StandardStyleDescriptor : Office2007Style
	{
		private BtnColors _barColors;

		/// <summary>
		/// Initializes a new instance of the <see cref="StandardStyleDescriptor"/> class.
		/// </summary>
		/// <param name="bar">The control the style is used for.</param>
		public StandardStyleDescriptor(IC1StyledControl bar) : base(bar)
		{
		}

		/// <summary>
		/// Gets the colors of the bar itself: a solid background in the bar's back color.
		/// </summary>
		public override BtnColors BarColors
		{
			get
			{
				if (_barColors == null)
				{
					_barColors = Solid(SystemColors.ControlDark, SystemColors.ControlLightLight, ForeColor, BackColor, Color.Transparent);
				}
				return _barColors;
			}
		}

		/// <summary>
		/// Refreshes the color tables from the bar's current colors.
		/// </summary>
		protected override void InternalReset()
		{
			_barColors = null;
			base.InternalReset();
		}

		/// <summary>
		/// Fills the button colors of every toolbar state from the bar's colors.
		/// </summary>
		protected override void FillBtnColorTable(Dictionary<TOOLBAR, BtnColors> btnColorTable)
		{
			Color back = BackColor;
			Color hi = BackHiColor;
			Color pressed = ControlPaint.Dark(hi, 0.1f);
			Color checkedBack = BlendColors(hi, back, 0.7f);

			btnColorTable[TOOLBAR.TS_NORMAL] = Solid(SystemColors.ControlDark, SystemColors.ControlLightLight, ForeColor, back, Color.Transparent);
			btnColorTable[TOOLBAR.TS_HOT] = Solid(hi, hi, ForeHiColor, hi, hi);
			btnColorTable[TOOLBAR.TS_PRESSED] = Solid(pressed, pressed, ForeHiColor, pressed, pressed);
			btnColorTable[TOOLBAR.TS_CHECKED] = Solid(hi, hi, ForeColor, checkedBack, hi);
			btnColorTable[TOOLBAR.TS_HOTCHECKED] = Solid(pressed, pressed, ForeHiColor, hi, pressed);
			btnColorTable[TOOLBAR.TS_DISABLED] = Solid(SystemColors.ControlDark, SystemColors.ControlLightLight, ForeDisColor, back, Color.Transparent);
		}

		/// <summary>
		/// Returns the menu colors made from the bar's colors.
		/// </summary>
		protected override MenuColors FillMenuColorTable()
		{
			Color hi = BackHiColor;
			return new MenuColors(
				SystemColors.ControlDark,			// border
				BackColor,							// image bar area
				SystemColors.ControlDark,			// separator
				hi,									// check border
				BlendColors(hi, BackColor, 0.7f),	// check area
				ForeColor,							// check mark
				BackColor,							// item area
				ForeColor,							// item text
				ForeColor,							// submenu arrow
				SystemColors.ControlLight,			// caption area
				BackColor,							// main area (main menu bar)
				ForeColor,							// main text
				new Color[] { hi, hi },
				new Color[] { hi, hi },
				new float[] { 0f, 1f });
		}

		// One button state with a solid background; arrows are drawn in the text color.
		private BtnColors Solid(Color outerBorder, Color innerBorder, Color text, Color back, Color border)
		{
			return Make(outerBorder, innerBorder, text, Color.Transparent, text,
				new Color[] { outerBorder, outerBorder }, new Color[] { back, back }, new float[] { 0f, 1f }, border);
		}
	}
}
