// Written for a gap of the first commit: the style classes of
// C1.Win.Command.Docking.Style that DockingTabStyle.cs builds from the "C1Command\C1DockingTab" sheet
// (CaptionStyle, TabsStyle, TabAreaStyle, CornersStyle, BorderColorsStyle, each loaded by a(SettingsBase)),
// with the box and button styles they are made of. Without a theme they hold system colors, so tabs and
// captions paint in the familiar Windows look.
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command.Docking.Drawing;

namespace C1.Win.Command.Docking.Style
{
	#region reading helpers

	/// <summary>
	/// Reads the values a <see cref="SettingsBase"/> does not offer itself (fonts, paddings, brush nodes)
	/// from the theme settings behind it.
	/// </summary>
	internal static class StyleReader
	{
		internal static Font GetFont(SettingsBase settings, string path, Font baseFont)
		{
			ThemeSettings theme = settings as ThemeSettings;
			// Returns null when the settings are not theme settings, or when the path has neither
			// a value nor any child nodes. A null font makes the style fall back to its owner's
			// font.
			if (theme == null || (!theme.HasValue(path) && theme.IsTreeEmpty(path)))
				return null;
			// A null base font is replaced by Control.DefaultFont, so the theme font is always
			// merged onto a real font.
			return theme.GetMergedFont(path, baseFont ?? Control.DefaultFont);
		}

		internal static Padding GetPadding(SettingsBase settings, string path, Padding defaultValue)
		{
			ThemeSettings theme = settings as ThemeSettings;
			// Settings that are not theme settings always yield the given default.
			return theme == null ? defaultValue : theme.GetThickness(path, defaultValue);
		}

		internal static CaptionBrushProvider GetBackground(SettingsBase settings, string path)
		{
			ThemeSettings theme = settings as ThemeSettings;
			// A null provider makes BoxStyle fall back to its solid back color.
			if (theme == null || theme.IsTreeEmpty(path))
				return null;
			return theme.GetNode(path);
		}

		internal static Font OwnerFont(IFontOwner owner)
		{
			Font font = owner != null ? owner.Font : null;
			// Falls back to Control.DefaultFont when there is no owner, or when the owner has no
			// font, so the Font getters of the styles have a fallback instead of a null.
			return font ?? Control.DefaultFont;
		}
	}

	#endregion

	#region box and button styles

	/// <summary>
	/// A box style: background (a color or a theme brush), border color and foreground color.
	/// </summary>
	internal class BoxStyle : IBoxStyle
	{
		private Color _backColor;
		private CaptionBrushProvider _background;

		internal BoxStyle(Color backColor, Color foreColor, Color borderColor)
		{
			_backColor = backColor;
			ForeColor = foreColor;
			BorderColor = borderColor;
		}

		/// <summary>Gets the border color (empty for no border).</summary>
		public Color BorderColor { get; private set; }

		/// <summary>Gets the foreground color.</summary>
		public Color ForeColor { get; private set; }

		/// <summary>Creates the background brush for the given bounds (transparent when the style has no background).</summary>
		public Brush GetBackgroundBrush(Rectangle bounds)
		{
			Brush brush = _background != null ? _background.GetBackgroundBrush(bounds) : null;
			// Every call returns a new brush that the caller disposes. An empty back color still
			// yields a brush, a transparent one, so callers always get something to fill with.
			return brush ?? new SolidBrush(_backColor.IsEmpty ? Color.Transparent : _backColor);
		}

		/// <summary>Reads the style under the given path; missing values keep the current ones.</summary>
		internal virtual void Load(SettingsBase settings, string path)
		{
			// The current values are passed as defaults, so a key missing from the sheet keeps the
			// color set by the constructor or by an earlier load.
			_backColor = settings.GetColor(path + "\\BackColor", _backColor);
			ForeColor = settings.GetColor(path + "\\ForeColor", ForeColor);
			BorderColor = settings.GetColor(path + "\\BorderColor", BorderColor);
			// Unlike the colors, the theme brush is replaced on every load, so a sheet without a
			// Background node clears it.
			_background = StyleReader.GetBackground(settings, path + "\\Background");
		}
	}

	/// <summary>
	/// The box styles of a button in each <see cref="State"/>.
	/// </summary>
	internal class ButtonStyles : IButtonStyles
	{
		private readonly BoxStyle[] _styles;

		/// <summary>
		/// Initializes the styles of a flat button: no background until the mouse is over it.
		/// </summary>
		internal ButtonStyles(Color foreColor, Color disabledForeColor, Color hotBackColor, Color pressedBackColor, Color hotBorderColor)
		{
			// The order must follow the State enumeration: the indexer casts the state to an
			// index, and Load turns the index back into the node name. For example, index 4 reads
			// "...\SelectedHot".
			_styles = new BoxStyle[]
			{
				new BoxStyle(Color.Empty, foreColor, Color.Empty),                     // Normal
				new BoxStyle(hotBackColor, foreColor, hotBorderColor),                 // Hot
				new BoxStyle(pressedBackColor, foreColor, hotBorderColor),             // Pressed
				new BoxStyle(hotBackColor, foreColor, hotBorderColor),                 // Selected
				new BoxStyle(pressedBackColor, foreColor, hotBorderColor),             // SelectedHot
				new BoxStyle(Color.Empty, disabledForeColor, Color.Empty),             // Disabled
			};
		}

		/// <summary>Gets the style of the button in the given state.</summary>
		public IBoxStyle this[State state]
		{
			// A value outside the six states throws IndexOutOfRangeException.
			get { return _styles[(int)state]; }
		}

		internal void Load(SettingsBase settings, string path)
		{
			for (int i = 0; i < _styles.Length; i++)
				_styles[i].Load(settings, path + "\\" + ((State)i).ToString());
		}
	}

	/// <summary>
	/// The style of a tab in one state.
	/// </summary>
	internal class TabStyle : BoxStyle, ITabStyle
	{
		private readonly IFontOwner _fontOwner;
		private Font _font;

		internal TabStyle(IFontOwner fontOwner, Color backColor, Color foreColor, Color borderColor)
			: base(backColor, foreColor, borderColor)
		{
			_fontOwner = fontOwner;
			BorderColor2 = Color.Empty;
			BorderColor3 = Color.Empty;
		}

		/// <summary>Gets the font of the tab text (the owner's font unless the theme sets one).</summary>
		public Font Font
		{
			get { return _font ?? StyleReader.OwnerFont(_fontOwner); }
		}

		/// <summary>Gets the color of the second border line.</summary>
		public Color BorderColor2 { get; private set; }

		/// <summary>Gets the color of the third border line.</summary>
		public Color BorderColor3 { get; private set; }

		/// <summary>Gets the space cut from the tab bounds.</summary>
		public Point TabMargin { get; private set; }

		internal override void Load(SettingsBase settings, string path)
		{
			base.Load(settings, path);
			BorderColor2 = settings.GetColor(path + "\\BorderColor2", BorderColor2);
			BorderColor3 = settings.GetColor(path + "\\BorderColor3", BorderColor3);
			// X and Y are read separately, so a sheet that gives only X keeps the current Y, which
			// is 0 until a theme sets it.
			TabMargin = new Point(settings.GetInt(path + "\\TabMargin\\X", TabMargin.X),
								  settings.GetInt(path + "\\TabMargin\\Y", TabMargin.Y));
			// The theme font is merged onto the owner's font as it is at load time. When the theme
			// gives no font, _font is null and the getter follows the owner's current font.
			_font = StyleReader.GetFont(settings, path + "\\Font", StyleReader.OwnerFont(_fontOwner));
		}
	}

	/// <summary>
	/// The style of a page caption in one state.
	/// </summary>
	internal class CaptionStateStyle : BoxStyle, ICaptionStyle
	{
		private readonly IFontOwner _fontOwner;
		private readonly ButtonStyles _buttons;
		private Font _font;

		internal CaptionStateStyle(IFontOwner fontOwner, Color backColor, Color foreColor, Color disabledForeColor)
			: base(backColor, foreColor, Color.Empty)
		{
			_fontOwner = fontOwner;
			// Caption buttons have no background in the normal state. They get translucent white
			// (alpha 72) when hot and translucent black (alpha 56) when pressed, and never a
			// border by default.
			_buttons = new ButtonStyles(foreColor, disabledForeColor,
				Color.FromArgb(72, 255, 255, 255), Color.FromArgb(56, 0, 0, 0), Color.Empty);
		}

		/// <summary>Gets the font of the caption text (the owner's font unless the theme sets one).</summary>
		public Font Font
		{
			get { return _font ?? StyleReader.OwnerFont(_fontOwner); }
		}

		/// <summary>Gets the styles of the caption buttons.</summary>
		public IButtonStyles Button
		{
			get { return _buttons; }
		}

		/// <summary>Gets the image tiled after the caption text.</summary>
		public Image TrailImage { get; private set; }

		internal override void Load(SettingsBase settings, string path)
		{
			base.Load(settings, path);
			TrailImage = settings.GetImage(path + "\\TrailImage");
			_font = StyleReader.GetFont(settings, path + "\\Font", StyleReader.OwnerFont(_fontOwner));
			// The button states are read under "<state path>\Button\<State>".
			_buttons.Load(settings, path + "\\Button");
		}
	}

	#endregion

	#region CaptionStyle

	/// <summary>
	/// The styles of the page captions (sheet path "&lt;sheet&gt;\&lt;name&gt;\Active|Inactive|Disabled").
	/// </summary>
	internal class CaptionStyle : ICaptionsStyle
	{
		private readonly string _path;
		private readonly IFontOwner _fontOwner;
		private CaptionStateStyle[] _states;

		/// <summary>
		/// Initializes the caption styles with their defaults.
		/// </summary>
		/// <param name="sheet">The path of the sheet in the theme.</param>
		/// <param name="name">The name of the caption node in the sheet.</param>
		/// <param name="fontOwner">The owner whose font the captions use by default.</param>
		internal CaptionStyle(string sheet, string name, IFontOwner fontOwner)
		{
			_path = sheet + "\\" + name;
			_fontOwner = fontOwner;
			Reset();
		}

		/// <summary>Gets the caption style for the given state.</summary>
		public ICaptionStyle this[CaptionState state]
		{
			get { return _states[(int)state]; }
		}

		/// <summary>Gets the space around the caption.</summary>
		public Padding Margin { get; private set; }

		/// <summary>Gets the space between the caption border and its text.</summary>
		public Padding Padding { get; private set; }

		private void Reset()
		{
			// One entry per CaptionState, in enumeration order (Active, Inactive, Disabled),
			// because the indexer and Load cast between the state and the index.
			_states = new CaptionStateStyle[]
			{
				new CaptionStateStyle(_fontOwner, SystemColors.ActiveCaption, SystemColors.ActiveCaptionText, SystemColors.GrayText),
				new CaptionStateStyle(_fontOwner, SystemColors.InactiveCaption, SystemColors.InactiveCaptionText, SystemColors.GrayText),
				new CaptionStateStyle(_fontOwner, SystemColors.Control, SystemColors.GrayText, SystemColors.GrayText),
			};
			Margin = new Padding(2);
			Padding = new Padding(2);
		}

		/// <summary>
		/// Loads the caption styles from the settings.
		/// </summary>
		internal void Load(SettingsBase settings)
		{
			// The states are rebuilt before every load so that values of a previous theme do not
			// survive as defaults. An ICaptionStyle fetched before Load is a detached object
			// afterwards.
			Reset();
			for (int i = 0; i < _states.Length; i++)
				_states[i].Load(settings, _path + "\\" + ((CaptionState)i).ToString());
			Margin = StyleReader.GetPadding(settings, _path + "\\Margin", Margin);
			Padding = StyleReader.GetPadding(settings, _path + "\\Padding", Padding);
		}
	}

	#endregion

	#region TabsStyle

	/// <summary>
	/// The styles of the tabs (sheet path "&lt;sheet&gt;\&lt;name&gt;\Normal|Hot|...").
	/// </summary>
	internal class TabsStyle : ITabsStyle
	{
		private readonly string _path;
		private readonly IFontOwner _fontOwner;
		private TabStyle[] _states;

		/// <summary>
		/// Initializes the tab styles with their defaults.
		/// </summary>
		/// <param name="sheet">The path of the sheet in the theme.</param>
		/// <param name="name">The name of the tabs node in the sheet.</param>
		/// <param name="fontOwner">The owner whose font the tabs use by default.</param>
		internal TabsStyle(string sheet, string name, IFontOwner fontOwner)
		{
			_path = sheet + "\\" + name;
			_fontOwner = fontOwner;
			Reset();
		}

		/// <summary>Gets the tab style for the given state.</summary>
		public ITabStyle this[State state]
		{
			get { return _states[(int)state]; }
		}

		/// <summary>Gets the indent before the first tab (-1: the Indent of the control).</summary>
		public int Spacing { get; private set; }

		/// <summary>Gets the shape of the tabs.</summary>
		public TabShape TabShape { get; private set; }

		/// <summary>Gets the alignment of the tab text.</summary>
		public StringAlignment TextAlignment { get; private set; }

		private void Reset()
		{
			Color border = SystemColors.ControlDark;
			Color text = SystemColors.ControlText;
			_states = new TabStyle[]
			{
				new TabStyle(_fontOwner, SystemColors.ControlLight, text, border),          // Normal
				new TabStyle(_fontOwner, SystemColors.ControlLightLight, text, border),     // Hot
				new TabStyle(_fontOwner, SystemColors.ControlLight, text, border),          // Pressed
				new TabStyle(_fontOwner, SystemColors.Control, text, border),               // Selected
				new TabStyle(_fontOwner, SystemColors.Control, text, border),               // SelectedHot
				new TabStyle(_fontOwner, SystemColors.Control, SystemColors.GrayText, border), // Disabled
			};
			// -1 means the control's Indent is used instead.
			Spacing = -1;
			TabShape = TabShape.Rectangle;
			TextAlignment = StringAlignment.Center;
		}

		/// <summary>
		/// Loads the tab styles from the settings.
		/// </summary>
		internal void Load(SettingsBase settings)
		{
			// Same as CaptionStyle.Load: new state objects, so ITabStyle references fetched
			// earlier no longer take part.
			Reset();
			for (int i = 0; i < _states.Length; i++)
				_states[i].Load(settings, _path + "\\" + ((State)i).ToString());
			Spacing = settings.GetInt(_path + "\\Spacing", Spacing);
			TabShape = settings.ReadValue<TabShape>(_path + "\\TabShape", TabShape);
			TextAlignment = settings.ReadValue<StringAlignment>(_path + "\\TextAlignment", TextAlignment);
		}
	}

	#endregion

	#region TabAreaStyle

	/// <summary>
	/// The style of the tab area and its buttons (close, list, scroll).
	/// </summary>
	internal class TabAreaStyle : ITabAreaStyle
	{
		private readonly string _path;
		private ButtonStyles _buttons;

		/// <summary>
		/// Initializes the tab area style with its defaults.
		/// </summary>
		/// <param name="sheet">The path of the sheet in the theme.</param>
		/// <param name="name">The name of the tab area node in the sheet.</param>
		internal TabAreaStyle(string sheet, string name)
		{
			_path = sheet + "\\" + name;
			Reset();
		}

		/// <summary>Gets the background color of the tab area (empty: the parent's).</summary>
		public Color BackColor { get; private set; }

		/// <summary>Gets the styles of the tab area buttons.</summary>
		public IButtonStyles Button
		{
			get { return _buttons; }
		}

		/// <summary>Gets the distance between tabs.</summary>
		public int TabsSpacing { get; private set; }

		private void Reset()
		{
			Color highlight = SystemColors.Highlight;
			// Tab area buttons use the highlight color at alpha 48 when hot, 96 when pressed, and
			// 128 for the border.
			_buttons = new ButtonStyles(SystemColors.ControlText, SystemColors.GrayText,
				Color.FromArgb(48, highlight), Color.FromArgb(96, highlight), Color.FromArgb(128, highlight));
			BackColor = Color.Empty;
			TabsSpacing = 0;
		}

		/// <summary>
		/// Loads the tab area style from the settings.
		/// </summary>
		internal void Load(SettingsBase settings)
		{
			// Reset makes a new ButtonStyles, so the object returned by Button before Load is no
			// longer updated.
			Reset();
			BackColor = settings.GetColor(_path + "\\BackColor", BackColor);
			TabsSpacing = settings.GetInt(_path + "\\TabsSpacing", TabsSpacing);
			_buttons.Load(settings, _path + "\\Button");
		}
	}

	#endregion

	#region CornersStyle

	/// <summary>
	/// The corner radii of the parts of a docking tab (all square by default).
	/// </summary>
	internal class CornersStyle : ICorners
	{
		private readonly string _path;

		/// <summary>
		/// Initializes square corners.
		/// </summary>
		/// <param name="sheet">The path of the sheet in the theme.</param>
		/// <param name="name">The name of the corners node in the sheet.</param>
		internal CornersStyle(string sheet, string name)
		{
			_path = sheet + "\\" + name;
		}

		/// <summary>Gets the corner radius of buttons.</summary>
		public int Button { get; private set; }

		/// <summary>Gets the corner radius of captions.</summary>
		public int Caption { get; private set; }

		/// <summary>Gets the corner radius of the outer border.</summary>
		public int Outer { get; private set; }

		/// <summary>Gets or sets the corner radius of tabs.</summary>
		public int Tab { get; set; }

		/// <summary>Gets the corner radius of the tabs of unpinned pages.</summary>
		public int Unpinned { get; private set; }

		/// <summary>
		/// Loads the corner radii from the settings.
		/// </summary>
		internal void Load(SettingsBase settings)
		{
			// Each radius falls back to 0, not to its current value, so a load resets a radius
			// missing from the sheet to square. This includes a Tab radius set through the public
			// setter.
			Button = settings.GetInt(_path + "\\Button", 0);
			Caption = settings.GetInt(_path + "\\Caption", 0);
			Outer = settings.GetInt(_path + "\\Outer", 0);
			Tab = settings.GetInt(_path + "\\Tab", 0);
			Unpinned = settings.GetInt(_path + "\\Unpinned", 0);
		}
	}

	#endregion

	#region BorderColorsStyle

	/// <summary>
	/// The border colors of a docking tab for each <see cref="CaptionState"/>.
	/// </summary>
	internal class BorderColorsStyle : IBorderColors
	{
		private readonly string _path;
		/// <summary>
		/// One color per CaptionState, indexed by the cast state value.
		/// </summary>
		private readonly Color[] _colors = new Color[3];

		/// <summary>
		/// Initializes the border colors with the system's dark control color.
		/// </summary>
		/// <param name="sheet">The path of the sheet in the theme.</param>
		/// <param name="name">The name of the border color node in the sheet.</param>
		internal BorderColorsStyle(string sheet, string name)
		{
			_path = sheet + "\\" + name;
			for (int i = 0; i < _colors.Length; i++)
				_colors[i] = SystemColors.ControlDark;
		}

		/// <summary>Gets the border color for the given state.</summary>
		public Color this[CaptionState state]
		{
			get { return _colors[(int)state]; }
		}

		/// <summary>
		/// Loads the border colors from the settings.
		/// </summary>
		internal void Load(SettingsBase settings)
		{
			for (int i = 0; i < _colors.Length; i++)
				_colors[i] = settings.GetColor(_path + "\\" + ((CaptionState)i).ToString(), SystemColors.ControlDark);
		}
	}

	#endregion
}
