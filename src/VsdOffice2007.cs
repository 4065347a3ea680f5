/*
 * Supplies Office-style colors for command bars, menus and pages by state, on top of the base
 * descriptor's brush and pen caches. Subclasses fill a table of button colors keyed by TOOLBAR
 * state, and build one MenuColors set. The base Reset and CopyFrom methods call InternalReset,
 * which refills the button table, so lookups only work after one of them has run. The page
 * overrides map "Default" page colors to the TS_NORMAL entry and "Special" ones to the TS_CHECKED
 * entry. MenuColor is built on first read and then kept, even across resets.
 */
using C1.Util.Win;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace C1.Win.Command
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class VsdOffice2007 : VisualStyleDescriptor
	{
		public VsdOffice2007(IC1StyledControl bar) : base(bar)
		{

		}

		private MenuColors menu;

		/// <summary>
		/// This dictionary is not cleared before each refill, so FillBtnColorTable must overwrite
		/// entries through the indexer; calling Add for a key already present throws
		/// ArgumentException on the second reset.
		/// </summary>
		private Dictionary<C1.Util.Win.TOOLBAR, VsdOffice2007.BtnColors> BtnColorTable = new Dictionary<C1.Util.Win.TOOLBAR, VsdOffice2007.BtnColors>();

		protected abstract void FillBtnColorTable(Dictionary<C1.Util.Win.TOOLBAR, VsdOffice2007.BtnColors> btnColorTable);

		protected abstract MenuColors FillMenuColorTable();

		internal virtual bool UseThemeColors
		{
			get
			{
				return false;
			}
		}


		private Dictionary<C1.Util.Win.TOOLBAR, VsdOffice2007.BtnColors> PageColorTable = new Dictionary<C1.Util.Win.TOOLBAR, VsdOffice2007.BtnColors>();

		/// <summary>
		/// Runs the base step first so that backImageInImageBar is current before the subclass
		/// rebuilds its colors.
		/// </summary>
		protected override void InternalReset()
		{
			base.InternalReset();
			FillBtnColorTable(BtnColorTable);
		}

		/// <summary>
		/// The Dictionary indexer throws KeyNotFoundException for a state the subclass did not
		/// fill, or if no reset has run yet.
		/// </summary>
		public VsdOffice2007.BtnColors GetBtnColors(C1.Util.Win.TOOLBAR btnState)
		{
			return BtnColorTable[btnState];
		}

		public VsdOffice2007.BtnColors GetPageColors(C1.Util.Win.TOOLBAR btnState)
		{
			return PageColorTable[btnState];
		}

		public MenuColors MenuColor
		{
			get
			{
				// Built once and never reset, so later changes to the owner's colors are not
				// reflected in menu colors.
				if (menu == null)
				{
					menu = FillMenuColorTable();
				}
				return menu;
			}
		}

		/// <summary>
		/// Color.FromArgb(int) takes alpha from the high byte, so a plain 0xRRGGBB value would be
		/// fully transparent; re-wrapping with 255 makes it opaque. For example, 0x336699 becomes
		/// A=255, R=0x33, G=0x66, B=0x99.
		/// </summary>
		internal protected Color SolidColor(int rgb)
		{
			return Color.FromArgb(255, Color.FromArgb(rgb));
		}

		public virtual BtnColors BarColors
		{
			get
			{
				return GetBtnColors(TOOLBAR.TS_NORMAL);
			}
		}

		// page colors
		public override Color DefaultPageCaptionForeColor
		{
			get
			{
				return GetBtnColors(TOOLBAR.TS_NORMAL).Text;
			}
		}

		public override Color SpecialPageCaptionForeColor
		{
			get
			{
				return GetBtnColors(TOOLBAR.TS_CHECKED).Text;
			}
		}

		public override Color DefaultPageBackColor
		{
			get
			{
				return DefaultBackColor;
			}
		}

		public override Color SpecialPageBackColor
		{
			get
			{
				return DefaultBackColor;
			}
		}

		public override Color DefaultPageArrowColor
		{
			get
			{
				return GetBtnColors(TOOLBAR.TS_NORMAL).Text;
			}
		}

		public override Color DefaultPageArrowColorHot
		{
			get
			{
				return GetBtnColors(TOOLBAR.TS_NORMAL).Text;
			}
		}

		public override Color DefaultPageArrowColorPressed
		{
			get
			{
				return GetBtnColors(TOOLBAR.TS_NORMAL).Text;
			}
		}

		public override Color SpecialPageArrowColor
		{
			get
			{
				return GetBtnColors(TOOLBAR.TS_CHECKED).Text;
			}
		}

		public override Color SpecialPageArrowColorHot
		{
			get
			{
				return GetBtnColors(TOOLBAR.TS_CHECKED).Text;
			}
		}

		public override Color SpecialPageArrowColorPressed
		{
			get
			{
				return GetBtnColors(TOOLBAR.TS_CHECKED).Text;
			}
		}

		public class BtnColors
		{
			public Color Background;
			public Color OuterBorder;
			public Color InnerBorder;
			public Color Arrow;
			public Color ArrowShadow;
			public Color Text;

			/// <summary>
			/// TopDownColors and TopDownPositions feed a ColorBlend in the base CreateTopDownBrush.
			/// GDI+ needs both arrays to have the same length, with positions starting at 0 and
			/// ending at 1.
			/// </summary>
			public Color[] TopDownColors;
			public Color[] SelBorderColors;
			public float[] TopDownPositions;
			public Color[] LightTopDownColors;

			public int ThemedCorners;
			public VsdOffice2007.BtnColors.ThemedBorder Border;

			/// <summary>
			/// Background is not set here, so it stays Color.Empty until a caller assigns it. A
			/// null topDownColors throws on the Clone call.
			/// </summary>
			public BtnColors(Color outerBorder, Color innerBorder, Color arrow, Color arrowShadow, Color text, Color[] selBorderColors, Color[] topDownColors, float[] topDownPositions)
			{
				OuterBorder = outerBorder;
				InnerBorder = innerBorder;
				Arrow = arrow;
				ArrowShadow = arrowShadow;
				Text = text;

				SelBorderColors = selBorderColors;
				TopDownColors = topDownColors;
				TopDownPositions = topDownPositions;
				// Clone gives a separate array, so lightening these entries leaves TopDownColors
				// unchanged.
				LightTopDownColors = topDownColors.Clone() as Color[];
				for (int i = 0; i < LightTopDownColors.Length; i++)
				{
					LightTopDownColors[i] = ControlPaint.LightLight(LightTopDownColors[i]);
				}

				// A fresh ButtonThemeData is created here. The base CreateTopDownBrush uses a
				// themed brush only when its Source is set, and otherwise falls back to the
				// gradient.
				m_back = new ButtonThemeData();

				ThemedCorners = 0;
				Border = new VsdOffice2007.BtnColors.ThemedBorder();
			}

			public class ThemedBorder
			{
				internal ThemedBorder()
				{
					BorderEdges = new ThemedBorder.ThemedBorderEdges();
					Color = Color.Transparent;
				}

				public Color Color
				{
					get;
					set;
				}

				public System.Windows.Forms.Padding Thickness
				{
					get;
					set;
				}

				public ThemedBorder.ThemedBorderEdges BorderEdges
				{
					get;
					set;
				}

				/// <summary>
				/// Color is replaced only when the key exists, so it otherwise keeps Transparent or
				/// its last loaded value. Thickness is reassigned on every call.
				/// </summary>
				internal void LoadTheme(ThemeSettings settings, string text)
				{
					if (settings.HasValue(text + "\\Color"))
					{
						this.Color = settings.GetColor(text + "\\Color");
					}

					Thickness = ThemeExtensions.GetThickness(settings, text + "\\Thickness");
					BorderEdges.LoadThemeSettings(settings, text + "\\BorderEdges");
				}

				public class ThemedBorderEdges
				{
					internal ThemedBorderEdges()
					{
						Left = Color.Empty;
						Right = Color.Empty;
						Top = Color.Empty;
						Bottom = Color.Empty;
					}
					/// <summary>
					/// Each edge is overwritten only when its key exists, so a missing edge keeps
					/// its previous value, which is Color.Empty after construction.
					/// </summary>
					internal void LoadThemeSettings(ThemeSettings settings, string text)
					{
						if (settings.HasValue(text + "\\Left"))
						{
							Left = settings.GetColor(text + "\\Left");
						}

						if (settings.HasValue(text + "\\Right"))
						{
							Right = settings.GetColor(text + "\\Right");
						}

						if (settings.HasValue(text + "\\Top"))
						{
							Top = settings.GetColor(text + "\\Top");
						}

						if (settings.HasValue(text + "\\Bottom"))
						{
							Bottom = settings.GetColor(text + "\\Bottom");
						}
					}

					public Color Left
					{
						get;
						set;
					}

					public Color Top
					{
						get;
						set;
					}

					public Color Right
					{
						get;
						set;
					}

					public Color Bottom
					{
						get;
						set;
					}

					public bool IsEmpty
					{
						get
						{
							// Color equality also compares known-color identity. As a result, a
							// zero-alpha color not created as Color.Transparent counts as a
							// non-empty edge.
							return (Left.IsEmpty || Left == Color.Transparent)
								&& (Right.IsEmpty || Right == Color.Transparent)
								&& (Top.IsEmpty || Top == Color.Transparent)
								&& (Bottom.IsEmpty || Bottom == Color.Transparent);
						}
					}
				}
			}

			public bool HasThemedBorder
			{
				get
				{
					return !(Border.Thickness.All == -1);
				}
			}

			private ButtonThemeData m_back;

			internal ButtonThemeData ThemeData
			{
				get
				{
					return m_back;
				}
				set
				{
					m_back = value;
				}
			}
		}

		/// <summary>
		/// Holds plain menu color fields. SelItemColors and SelItemPositions are parallel arrays,
		/// used like TopDownColors and TopDownPositions.
		/// </summary>
		public class MenuColors
		{
			public Color Border;
			public Color ImageBarArea;
			public Color Separator;
			public Color CheckBorder;
			public Color CheckArea;
			public Color CheckMark;
			public Color ItemArea;
			public Color ItemText;
			public Color SubmenuArrow;
			public Color CaptionArea;
			public Color MainArea;
			public Color MainText;
			public Color[] SelItemBorder;
			public Color[] SelItemColors;
			public float[] SelItemPositions;

			public MenuColors(Color border, Color imageBarArea, Color separator, Color checkBorder, Color checkArea, Color checkMark, Color itemArea, Color itemText, Color submenuArrow, Color captionArea, Color mainArea, Color mainText, Color[] selBorder, Color[] selColors, float[] selPositions)
			{
				Border = border;
				ImageBarArea = imageBarArea;
				Separator = separator;
				CheckBorder = checkBorder;
				CheckArea = checkArea;
				CheckMark = checkMark;
				ItemArea = itemArea;
				ItemText = itemText;
				SubmenuArrow = submenuArrow;
				CaptionArea = captionArea;
				MainArea = mainArea;
				MainText = mainText;

				SelItemBorder = selBorder;
				SelItemColors = selColors;
				SelItemPositions = selPositions;
			}
		}
	}
}
