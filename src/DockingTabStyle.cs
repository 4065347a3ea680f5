using System;
using System.ComponentModel;
using System.Drawing;
using C1.Win.Command;
using C1.Win.Command.Docking.Drawing;
using C1.Win.Command.Docking.Style;

/// <summary>
/// Holds the docking tab appearance read from one settings sheet; each sub-style reads its own
/// section under sheetName.
/// </summary>
internal sealed class DockingTabStyle : IDockingTabStyle
{
    #region ** fields

    /// <summary>
    /// Prefix of every settings key this class reads, and the text ToString returns.
    /// </summary>
    private const string sheetName = "C1Command\\C1DockingTab";
    private readonly CaptionStyle _captionStyle;
    private readonly TabsStyle _tabsStyle;
    private readonly TabsStyle _unpinnedStyle;
    private readonly TabAreaStyle _tabAreasStyle;
    private readonly CornersStyle _cornersStyle;
    private readonly BorderColorsStyle _borderColorStyle;

    #endregion

    #region ** constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="DockingTabStyle"/> class.
    /// </summary>
    /// <param name="fontOwner">Localizable image and font data.</param>
    public DockingTabStyle(IFontOwner fontOwner)
    {
        _captionStyle = new CaptionStyle(sheetName, "Caption", fontOwner);
        _tabsStyle = new TabsStyle(sheetName, "Tabs", fontOwner);
        _unpinnedStyle = new TabsStyle(sheetName, "Unpinned", fontOwner);
        _tabAreasStyle = new TabAreaStyle(sheetName, "Tabs\\TabArea");
        _cornersStyle = new CornersStyle(sheetName, "Corner");
        _borderColorStyle = new BorderColorsStyle(sheetName, "BorderColor");
        // These match the fallbacks LoadStyle uses, so a missing key leaves the same values as a
        // fresh instance.
        SizeMode = TabSizeModeEnum.Fit;
        this.BackColor = SystemColors.Control;
    }
    #endregion

    #region ** properties

    /// <summary>
    /// Defines size for the tab and tabs.
    /// </summary>
    public TabSizeModeEnum SizeMode { get; set; }

    /// <summary>
    /// Gets size of any tab.
    /// </summary>
    public Size Size { get; set; }

    /// <summary>
    /// Gets Image for the pin on button.
    /// </summary>
    public Image PinOnImage { get; set; }

    /// <summary>
    /// Gets Image for the pin off button.
    /// </summary>
    public Image PinOffImage { get; set; }

    /// <summary>
    /// Gets Image for the close button.
    /// </summary>
    public Image CloseImage { get; set; }

    /// <summary>
    /// Gets Image for the list button.
    /// </summary>
    public Image ListImage { get; set; }

    /// <summary>
    /// Gets the style of the tabs.
    /// </summary>
    public ITabsStyle Tab
    {
        get { return _tabsStyle; }
    }

    /// <summary>
    /// Gets the style of the unpinned tabs.
    /// </summary>
    public ITabsStyle Unpinned
    {
        get { return _unpinnedStyle; }
    }

    /// <summary>
    /// Gets the style of the caption.
    /// </summary>
    public ICaptionsStyle Caption
    {
        get { return _captionStyle; }
    }

    /// <summary>
    /// Gets the style that defines tab area location and size.
    /// </summary>
    public ITabAreaStyle TabArea
    {
        get { return _tabAreasStyle; }
    }

    /// <summary>
    /// Background color for the tab area.
    /// </summary>
    public Color BackColor { get; set; }

    /// <summary>
    /// Colors of corners.
    /// </summary>
    public ICorners Corners
    {
        get
        {
            return _cornersStyle;
        }
    }

    /// <summary>
    /// Border Colors of tab.
    /// </summary>
    public IBorderColors BorderColor
    {
        get
        {
            return _borderColorStyle;
        }
    }
    #endregion

    #region ** internal methods

    /// <summary>
    /// Overwrites every property from settings. A missing SizeMode falls back to Fit, a missing
    /// BackColor to SystemColors.Control, and each missing size dimension to 0.
    /// </summary>
    internal void LoadStyle(SettingsBase settings)
    {
        _captionStyle.Load(settings);
        _tabsStyle.Load(settings);
        _unpinnedStyle.Load(settings);
        _tabAreasStyle.Load(settings);

        // Get options - one by one
        PinOnImage = settings.GetImage("C1Command\\C1DockingTab\\PinOnImage");
        // These keys spell sheetName out literally, so renaming the sheet means changing them as
        // well as the formatted keys below.
        PinOffImage = settings.GetImage("C1Command\\C1DockingTab\\PinOffImage");
        CloseImage = settings.GetImage("C1Command\\C1DockingTab\\CloseImage");
        ListImage = settings.GetImage("C1Command\\C1DockingTab\\ListImage");
        this.BackColor = settings.GetColor("C1Command\\C1DockingTab\\BackColor", SystemColors.Control);

        // Sizing
        SizeMode = settings.ReadValue<TabSizeModeEnum>(string.Format("{0}\\SizeMode", sheetName), TabSizeModeEnum.Fit);
        // Width and Height default independently, so a sheet with only a width of 80 yields
        // Size(80, 0).
        this.Size = new Size(settings.GetInt(string.Format("{0}\\Size\\Width", sheetName), 0),
                           settings.GetInt(string.Format("{0}\\Size\\Height", sheetName), 0));

        _borderColorStyle.Load(settings);
        _cornersStyle.Load(settings);
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        return sheetName;
    }
    #endregion
}
