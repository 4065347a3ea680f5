/*
 * Reads typed theme values (fonts, colors, ints, bools, paddings, images, enums and style info)
 * from a per-instance SettingsTree, after translating each requested path through a table of
 * renamed settings. Every getter first calls MapPath, which turns an older path into its current
 * one and passes any other path through unchanged. The rename table is static, built on first use
 * and shared by every ThemeSettings instance. The tree is created once per instance from the owner
 * given to the constructor. The Tree property returns that tree directly, so lookups made on it
 * skip the path translation.
 */
#nullable disable
using System.Collections.Generic;
using C1.Win.Command;
using System.Drawing;
using System.Windows.Forms;
using System;

internal partial class ThemeSettings : SettingsBase
{
    /// <summary>
    /// Shared rename table from older setting paths to current ones; it stays null until
    /// RenamedPropertiesMap first fills it, and is then reused by all instances.
    /// </summary>
    private static Dictionary<string, string> _renamedPropertiesMap;
    /// <summary>
    /// The instance's settings tree; every getter reads from it only after MapPath has translated
    /// the path.
    /// </summary>
    private readonly SettingsTree _ruleSet;

    /// <summary>
    /// Contains the current ruleset.
    /// </summary>
    public SettingsTree Tree
    {
        // Returns the raw tree, so callers that query it directly must pass already-translated
        // paths, because MapPath is not applied here.
        get
        {
            return _ruleSet;
        }
    }

    /// <summary>
    /// The owner is handed straight to the SettingsTree and kept nowhere else in this class.
    /// </summary>
    internal ThemeSettings(object owner)
    {
        _ruleSet = new SettingsTree(owner);
    }

    /// <summary>
    /// Lazily creates the rename table on first access; later accesses return the same instance
    /// without rebuilding it.
    /// </summary>
    private static Dictionary<string, string> RenamedPropertiesMap
    {
        get
        {
            if (_renamedPropertiesMap == null)
            {
                // The field is assigned before InitMap fills it, so the empty dictionary is stored
                // first and then populated in place.
                _renamedPropertiesMap = new Dictionary<string, string>();
                InitMap(_renamedPropertiesMap);
            }
            return _renamedPropertiesMap;
        }
    }

    /// <summary>
    /// Checks if the path points to a value that exist in the rule set.
    /// </summary>
    /// <param name="path">The path of the value in the xml tree.</param>
    /// <returns>true/false whether the path points to a value.</returns>
    public bool HasValue(string path)
    {
        // Both HasValue and IsTreeEmpty test the translated path, so an older path is answered by
        // the node it was renamed to.
        string mappedPath = MapPath(path);
        return _ruleSet.HasValue(mappedPath);
    }

    /// <summary>
    /// Checks if the path points to an empty subtree in the rule set.
    /// </summary>
    /// <param name="path">The path to the subtree.</param>
    /// <returns>true/false whether the subtree is empty.</returns>
    public bool IsTreeEmpty(string path)
    {
        // A path that is neither a table key nor has a renamed \Border prefix is checked exactly
        // as given.
        string mappedPath = MapPath(path);
        return _ruleSet.IsTreeEmpty(mappedPath);
    }

    /// <summary>
    /// Gets the <see cref="System.Drawing.Font"/> located at the given path if any, the default otherwise.
    /// </summary>
    /// <param name="path">The path to the <see cref="System.Drawing.Font"/>.</param>
    /// <returns>The <see cref="System.Drawing.Font"/> located at the given path if any, the default otherwise.</returns>
    public Font GetFont(string path)
    {
        // No default is passed, so what comes back for a missing font is decided by the tree's own
        // one-argument GetFont.
        string mappedPath = MapPath(path);
        return _ruleSet.GetFont(mappedPath);
    }

    /// <summary>
    /// Gets the merged <see cref="System.Drawing.Font"/> with the default given as a parameter.
    /// </summary>
    /// <param name="path">The path to the <see cref="System.Drawing.Font"/>.</param>
    /// <param name="defaultFont">The default <see cref="System.Drawing.Font"/>.</param>
    /// <returns>The <see cref="System.Drawing.Font"/> located at the given path (merged to the defaultFont) if any, the default otherwise.</returns>
    public Font GetMergedFont(string path, Font defaultFont)
    {
        // Only the path is translated; defaultFont goes to the tree unchanged as the base that the
        // stored font is merged onto.
        string mappedPath = MapPath(path);
        return _ruleSet.GetMergedFont(mappedPath, defaultFont);
    }

    /// <summary>
    /// Gets the <see cref="System.Drawing.Font"/> located at the given path if any, the default otherwise.
    /// </summary>
    /// <param name="path">The path to the <see cref="System.Drawing.Font"/>.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <returns>The <see cref="System.Drawing.Font"/> located at the given path if any, the default otherwise.</returns>
    public Font GetFont(string path, Font defaultValue)
    {
        // The caller's defaultValue is forwarded untouched and used by the tree when nothing is
        // found at the translated path.
        string mappedPath = MapPath(path);
        return _ruleSet.GetFont(mappedPath, defaultValue);
    }

    /// <summary>
    /// Gets the color located at the given path if any, the default otherwise.
    /// </summary>
    /// <param name="path">The path to the color.</param>
    /// <returns>The color located at the given path if any, the default otherwise.</returns>
    public Color GetColor(string path)
    {
        // With no default given, the result for a missing color is whatever the tree's
        // one-argument GetColor yields.
        string mappedPath = MapPath(path);
        return _ruleSet.GetColor(mappedPath);
    }

    /// <summary>
    /// Gets the color located at the given path if any, the default otherwise.
    /// </summary>
    /// <param name="path">The path to the color.</param>
    /// <param name="defaultValue">The default color.</param>
    /// <returns>The color located at the given path if any, the default otherwise.</returns>
    public Color GetColor(string path, Color defaultValue)
    {
        // The default color is passed through as is; only the path lookup is remapped.
        string mappedPath = MapPath(path);
        return _ruleSet.GetColor(mappedPath, defaultValue);
    }

    /// <summary>
    /// Gets the int located at the given path if any, the default otherwise.
    /// </summary>
    /// <param name="path">The path to the int.</param>
    /// <returns>The int located at the given path if any, the default otherwise.</returns>
    public int GetInt(string path)
    {
        // The fallback for a missing int is left to the tree's one-argument GetInt.
        string mappedPath = MapPath(path);
        return _ruleSet.GetInt(mappedPath);
    }

    /// <summary>
    /// Gets the int located at the given path if any, the default otherwise.
    /// </summary>
    /// <param name="path">The path to the int.</param>
    /// <param name="defaultValue">The default int.</param>
    /// <returns>The int located at the given path if any, the default otherwise.</returns>
    public int GetInt(string path, int defaultValue)
    {
        // Translates the path and lets the tree fall back to the supplied defaultValue.
        string mappedPath = MapPath(path);
        return _ruleSet.GetInt(mappedPath, defaultValue);
    }

    /// <summary>
    /// Gets the value located at the given path if any, the default otherwise.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="path">The path to the value.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <returns>The value located at the given path if any, the default otherwise.</returns>
    public T GetValue<T>(string path, T defaultValue)
    {
        string mappedPath = MapPath(path);
        // The generic read is delegated to the tree's GetEnum<T> with the translated path and the
        // caller's default.
        return _ruleSet.GetEnum<T>(mappedPath, defaultValue);
    }

    /// <summary>
    /// Builds a CaptionBrushProvider for the node at the translated path by passing the whole tree
    /// and that path to ButtonThemeData.GetStyleInfo.
    /// </summary>
    public CaptionBrushProvider GetNode(string path)
    {
        string mappedPath = MapPath(path);
        return ButtonThemeData.GetStyleInfo(_ruleSet, mappedPath);
    }

    /// <summary>
    /// Gets the bool value located at the given path if any, the default otherwise.
    /// </summary>
    /// <param name="path">The path to the bool value.</param>
    /// <param name="defaultValue">The default bool value.</param>
    /// <returns>The bool value located at the given path if any, the default otherwise.</returns>
    public bool GetBool(string path, bool defaultValue)
    {
        // Translates the path, then reads the bool from the tree with the caller's default as
        // fallback.
        string mappedPath = MapPath(path);
        return _ruleSet.GetBool(mappedPath, defaultValue);
    }

    /// <summary>
    /// Gets the <see cref="System.Windows.Forms.Padding"/> located at the given path if any, the default otherwise.
    /// </summary>
    /// <param name="path">The path of the value in the xml tree.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <returns>The <see cref="System.Windows.Forms.Padding"/> located at the given path if any, the default otherwise.</returns>
    public Padding GetThickness(string path, Padding defaultValue)
    {
        // The Padding is read by the tree's GetThickness at the translated path, with defaultValue
        // as fallback.
        string mappedPath = MapPath(path);
        return _ruleSet.GetThickness(mappedPath, defaultValue);
    }

    /// <summary>
    /// Gets the image value located at the given path if any, the default otherwise.
    /// </summary>
    /// <param name="path">The path to the image value.</param>
    /// <returns>The image value located at the given path if any, the default otherwise.</returns>
    public Image GetImage(string path)
    {
        string mappedPath = MapPath(path);
        // A null default is passed, so a missing image comes back as whatever the tree returns for
        // that null default.
        return _ruleSet.GetImage(mappedPath, null);
    }

    /// <summary>
    /// Fills the table with older-path to current-path pairs. Keys must stay unique because
    /// Dictionary.Add throws on a duplicate key, while several keys may share one target. Lookups
    /// are case-sensitive and exact, so every backslash and segment of a key must match the
    /// incoming path.
    /// </summary>
    private static void InitMap(Dictionary<string, string> renamedPropertiesMap)
    {
        // Keys are verbatim strings, so each backslash is a literal path separator in both the key
        // and the target.
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Bar\Corners", @"C1Command\C1ToolBar\Bar\Corners");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Bar\MinButtonSize", @"C1Command\C1ToolBar\Bar\MinButtonSize");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Bar\Border", @"C1Command\C1ToolBar\Bar\Border");

        // The target may be shallower than the key: the TopDownColors segment is dropped, so the
        // background now sits directly under Bar.
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Bar\TopDownColors\Background", @"C1Command\C1ToolBar\Bar\Background");
        // A ToolBar menu-area key maps to the container's back color rather than to a Bar path.
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Menu\MainArea", @"C1Command\C1ToolBar\Container\BackColor");

        // Arrow colors for button states are stored under Bar\Arrow, not under Button, in the
        // current layout.
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Normal\Arrow", @"C1Command\C1ToolBar\Bar\Arrow\Default\Color");
        // Normal outer and inner borders become the bar's separator color and separator shadow
        // color.
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Normal\OuterBorder", @"C1Command\C1ToolBar\Bar\SeparatorColor");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Normal\InnerBorder", @"C1Command\C1ToolBar\Bar\SeparatorShadowColor");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Normal\ArrowShadow", @"C1Command\C1ToolBar\Bar\Arrow\Default\ShadowColor");
        // From here on, each button state's Text, Background, Corners and Border keys map to the
        // matching ForeColor, Background, Corners and Border under Button\<state>.
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Normal\Text", @"C1Command\C1ToolBar\Button\Default\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Normal\TopDownColors\Background", @"C1Command\C1ToolBar\Button\Default\Background");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Normal\Corners", @"C1Command\C1ToolBar\Button\Default\Corners");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Normal\Padding", @"C1Command\C1ToolBar\Button\Default\Padding");
        // Because this key ends in \Border, MapPath also rewrites deeper paths below it, for
        // example ...\Internal\Buttons\Normal\Border\X to ...\Button\Default\Border\X.
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Normal\Border", @"C1Command\C1ToolBar\Button\Default\Border");

        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Hot\Text", @"C1Command\C1ToolBar\Button\Hot\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Hot\TopDownColors\Background", @"C1Command\C1ToolBar\Button\Hot\Background");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Hot\Corners", @"C1Command\C1ToolBar\Button\Hot\Corners");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Hot\Border", @"C1Command\C1ToolBar\Button\Hot\Border");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Hot\Arrow", @"C1Command\C1ToolBar\Bar\Arrow\Hot\Color");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Hot\ArrowShadow", @"C1Command\C1ToolBar\Bar\Arrow\Hot\ShadowColor");

        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Pressed\Arrow", @"C1Command\C1ToolBar\Bar\Arrow\Pressed\Color");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Pressed\ArrowShadow", @"C1Command\C1ToolBar\Bar\Arrow\Pressed\ShadowColor");


        // This entry maps the path to itself, so an exact lookup of it returns the same string.
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Bar\SeparatorColor", @"C1Command\C1ToolBar\Bar\SeparatorColor");
        // With the Normal entry above, three keys (Normal, Hot and Pressed OuterBorder) all
        // resolve to the single Bar\SeparatorColor target.
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Hot\OuterBorder", @"C1Command\C1ToolBar\Bar\SeparatorColor");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Pressed\OuterBorder", @"C1Command\C1ToolBar\Bar\SeparatorColor");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Pressed\Text", @"C1Command\C1ToolBar\Button\Pressed\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Pressed\TopDownColors\Background", @"C1Command\C1ToolBar\Button\Pressed\Background");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Pressed\Corners", @"C1Command\C1ToolBar\Button\Pressed\Corners");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Pressed\Border", @"C1Command\C1ToolBar\Button\Pressed\Border");

        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Checked\Text", @"C1Command\C1ToolBar\Button\Checked\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Checked\TopDownColors\Background", @"C1Command\C1ToolBar\Button\Checked\Background");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Checked\Corners", @"C1Command\C1ToolBar\Button\Checked\Corners");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Checked\Border", @"C1Command\C1ToolBar\Button\Checked\Border");

        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\HotChecked\Text", @"C1Command\C1ToolBar\Button\HotChecked\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\HotChecked\TopDownColors\Background", @"C1Command\C1ToolBar\Button\HotChecked\Background");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\HotChecked\Corners", @"C1Command\C1ToolBar\Button\HotChecked\Corners");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\HotChecked\Border", @"C1Command\C1ToolBar\Button\HotChecked\Border");

        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Disabled\Text", @"C1Command\C1ToolBar\Button\Disabled\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Disabled\TopDownColors\Background", @"C1Command\C1ToolBar\Button\Disabled\Background");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Disabled\Corners", @"C1Command\C1ToolBar\Button\Disabled\Corners");
        renamedPropertiesMap.Add(@"C1Command\C1ToolBar\Internal\Buttons\Disabled\Border", @"C1Command\C1ToolBar\Button\Disabled\Border");

        // MainArea and MainArea\Padding are separate keys; the exact lookup in MapPath tells them
        // apart. A different child of MainArea is not remapped, because substitution only handles
        // \Border\ prefixes.
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Menu\MainArea", @"C1Command\C1MainMenu\Bar\BackColor");
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Menu\MainArea\Padding", @"C1Command\C1MainMenu\Bar\Padding");
        // The main menu's default item fore color comes from Menu\MainText; there is no
        // Buttons\Normal\Text key for C1MainMenu.
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Menu\MainText", @"C1Command\C1MainMenu\Item\Default\ForeColor");

        // Normal is the only C1MainMenu button state with a Padding entry.
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\Normal\Padding", @"C1Command\C1MainMenu\Item\Default\Padding");

        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\Hot\Text", @"C1Command\C1MainMenu\Item\Hot\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\Hot\TopDownColors\Background", @"C1Command\C1MainMenu\Item\Hot\Background");
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\Hot\Corners", @"C1Command\C1MainMenu\Item\Hot\Corners");
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\Hot\Border", @"C1Command\C1MainMenu\Item\Hot\Border");

        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\Pressed\Text", @"C1Command\C1MainMenu\Item\Pressed\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\Pressed\TopDownColors\Background", @"C1Command\C1MainMenu\Item\Pressed\Background");
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\Pressed\Corners", @"C1Command\C1MainMenu\Item\Pressed\Corners");
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\Pressed\Border", @"C1Command\C1MainMenu\Item\Pressed\Border");

        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\Checked\Text", @"C1Command\C1MainMenu\Item\Checked\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\Checked\TopDownColors\Background", @"C1Command\C1MainMenu\Item\Checked\Background");
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\Checked\Corners", @"C1Command\C1MainMenu\Item\Checked\Corners");
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\Checked\Border", @"C1Command\C1MainMenu\Item\Checked\Border");

        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\HotChecked\Text", @"C1Command\C1MainMenu\Item\HotChecked\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\HotChecked\TopDownColors\Background", @"C1Command\C1MainMenu\Item\HotChecked\Background");
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\HotChecked\Corners", @"C1Command\C1MainMenu\Item\HotChecked\Corners");
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\HotChecked\Border", @"C1Command\C1MainMenu\Item\HotChecked\Border");

        // Disabled C1MainMenu items have no Background key, so an older disabled-background path
        // passes through unchanged.
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\Disabled\Text", @"C1Command\C1MainMenu\Item\Disabled\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\Disabled\Corners", @"C1Command\C1MainMenu\Item\Disabled\Corners");
        renamedPropertiesMap.Add(@"C1Command\C1MainMenu\Internal\Buttons\Disabled\Border", @"C1Command\C1MainMenu\Item\Disabled\Border");

        // This key also ends in \Border, so a path such as ...\Internal\Menu\Border\X is rewritten
        // to ...\Bar\BorderColor\X.
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Menu\Border", @"C1Command\C1CommandMenu\Bar\BorderColor");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Menu\ImageBarArea", @"C1Command\C1CommandMenu\Bar\ImageBarColor");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Menu\Separator", @"C1Command\C1CommandMenu\Bar\SeparatorColor");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Menu\ShowVerticalSeparator", @"C1Command\C1CommandMenu\Bar\ShowVerticalSeparator");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Menu\Corners", @"C1Command\C1CommandMenu\Bar\Corners");

        // The check-box parts of a menu item are grouped under Item\Check as border, back and fore
        // colors.
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Menu\CheckBorder", @"C1Command\C1CommandMenu\Item\Check\BorderColor");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Menu\CheckArea", @"C1Command\C1CommandMenu\Item\Check\BackColor");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Menu\CheckMark", @"C1Command\C1CommandMenu\Item\Check\ForeColor");

        // ItemArea here and MainArea below both resolve to Bar\BackColor, so either older key
        // reads the same value.
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Menu\ItemArea", @"C1Command\C1CommandMenu\Bar\BackColor");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Menu\SubmenuArrow", @"C1Command\C1CommandMenu\Item\SubMenuArrowColor");

        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Menu\MainArea", @"C1Command\C1CommandMenu\Bar\BackColor");
        // MainText and Buttons\Normal\Text both resolve to Item\Default\ForeColor.
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Menu\MainText", @"C1Command\C1CommandMenu\Item\Default\ForeColor");

        // This Padding key has no state segment, unlike the other C1CommandMenu button keys, and
        // maps to the default item padding.
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Padding", @"C1Command\C1CommandMenu\Item\Default\Padding");

        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Normal\Text", @"C1Command\C1CommandMenu\Item\Default\ForeColor");
        // The normal outer border shares Bar\BorderColor with the Menu\Border key above.
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Normal\OuterBorder", @"C1Command\C1CommandMenu\Bar\BorderColor");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Normal\Corners", @"C1Command\C1CommandMenu\Item\Default\Corners");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Normal\Border", @"C1Command\C1CommandMenu\Item\Default\Border");

        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Hot\Text", @"C1Command\C1CommandMenu\Item\Hot\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Hot\TopDownColors\Background", @"C1Command\C1CommandMenu\Item\Hot\Background");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Hot\Corners", @"C1Command\C1CommandMenu\Item\Hot\Corners");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Hot\Border", @"C1Command\C1CommandMenu\Item\Hot\Border");

        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Pressed\Text", @"C1Command\C1CommandMenu\Item\Pressed\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Pressed\TopDownColors\Background", @"C1Command\C1CommandMenu\Item\Pressed\Background");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Pressed\Corners", @"C1Command\C1CommandMenu\Item\Pressed\Corners");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Pressed\Border", @"C1Command\C1CommandMenu\Item\Pressed\Border");

        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Checked\Text", @"C1Command\C1CommandMenu\Item\Checked\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Checked\TopDownColors\Background", @"C1Command\C1CommandMenu\Item\Checked\Background");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Checked\Corners", @"C1Command\C1CommandMenu\Item\Checked\Corners");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Checked\Border", @"C1Command\C1CommandMenu\Item\Checked\Border");

        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\HotChecked\Text", @"C1Command\C1CommandMenu\Item\HotChecked\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\HotChecked\TopDownColors\Background", @"C1Command\C1CommandMenu\Item\HotChecked\Background");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\HotChecked\Corners", @"C1Command\C1CommandMenu\Item\HotChecked\Corners");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\HotChecked\Border", @"C1Command\C1CommandMenu\Item\HotChecked\Border");

        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Disabled\Text", @"C1Command\C1CommandMenu\Item\Disabled\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Disabled\TopDownColors\Background", @"C1Command\C1CommandMenu\Item\Disabled\Background");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Disabled\Corners", @"C1Command\C1CommandMenu\Item\Disabled\Corners");
        renamedPropertiesMap.Add(@"C1Command\C1CommandMenu\Internal\Buttons\Disabled\Border", @"C1Command\C1CommandMenu\Item\Disabled\Border");

        // Older C1DockingTab menu keys resolve into C1CommandMenu targets, so menu reads for
        // docking tabs and command menus land on the same settings.
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Menu\Border", @"C1Command\C1CommandMenu\Bar\BorderColor");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Menu\ImageBarArea", @"C1Command\C1CommandMenu\Bar\ImageBarColor");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Menu\Separator", @"C1Command\C1CommandMenu\Bar\SeparatorColor");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Menu\CheckBorder", @"C1Command\C1CommandMenu\Item\Check\BorderColor");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Menu\CheckArea", @"C1Command\C1CommandMenu\Item\Check\BackColor");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Menu\CheckMark", @"C1Command\C1CommandMenu\Item\Check\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Menu\ItemArea", @"C1Command\C1CommandMenu\Bar\BackColor");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Menu\SubmenuArrow", @"C1Command\C1CommandMenu\Item\SubMenuArrowColor");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Menu\MainArea", @"C1Command\C1CommandMenu\Bar\BackColor");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Menu\MainText", @"C1Command\C1CommandMenu\Item\Default\ForeColor");

        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Buttons\Normal\OuterBorder", @"C1Command\C1CommandMenu\Bar\BorderColor");
        // For docking tabs the Normal button state maps to the Unpinned tab style, and HotChecked
        // below maps to UnpinnedSelected.
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Buttons\Normal\TopDownColors\Background", @"C1Command\C1DockingTab\Tabs\Unpinned\Background");
        // SelBorderColors is one segment, not \Border\, so these keys are found only by exact
        // lookup; BackColor and BackColor2 become BorderColor and BorderColor2.
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Buttons\Normal\SelBorderColors\BackColor", @"C1Command\C1DockingTab\Tabs\Unpinned\BorderColor");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Buttons\Normal\SelBorderColors\BackColor2", @"C1Command\C1DockingTab\Tabs\Unpinned\BorderColor2");

        // The hot tab background is read from the command-menu item's hot background, not from a
        // C1DockingTab path.
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Buttons\Hot\TopDownColors\Background", @"C1Command\C1CommandMenu\Item\Hot\Background");

        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Buttons\HotChecked\TopDownColors\Background", @"C1Command\C1DockingTab\Tabs\UnpinnedSelected\Background");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Buttons\HotChecked\SelBorderColors\BackColor", @"C1Command\C1DockingTab\Tabs\UnpinnedSelected\BorderColor");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Buttons\HotChecked\SelBorderColors\BackColor2", @"C1Command\C1DockingTab\Tabs\UnpinnedSelected\BorderColor2");

        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Buttons\Pressed\Text", @"C1Command\C1CommandMenu\Item\Pressed\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Buttons\Pressed\TopDownColors\Background", @"C1Command\C1CommandMenu\Item\Pressed\Background");
        // Checked\Text here and TabForeSelColor below both resolve to Tabs\Selected\ForeColor;
        // likewise Checked background and TabSelColors\Background share Tabs\Selected\Background.
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Buttons\Checked\Text", @"C1Command\C1DockingTab\Tabs\Selected\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\Buttons\Checked\TopDownColors\Background", @"C1Command\C1DockingTab\Tabs\Selected\Background");

        // These keys repeat C1DockingTab inside Internal, and the full path must match exactly for
        // the rename to apply.
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\C1DockingTab\Tabs\TabAreaBackColor", @"C1Command\C1DockingTab\Tabs\TabArea\BackColor");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\C1DockingTab\Tabs\TabForeSelColor", @"C1Command\C1DockingTab\Tabs\Selected\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\C1DockingTab\Tabs\TabForeColor", @"C1Command\C1DockingTab\Tabs\Default\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\C1DockingTab\Tabs\TabBorderSelColor", @"C1Command\C1DockingTab\Tabs\Selected\BorderColor");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\C1DockingTab\Tabs\TabBorderHiColor", @"C1Command\C1DockingTab\Tabs\TabArea\BorderColor");
        renamedPropertiesMap.Add(@"C1Command\C1DockingTab\Internal\C1DockingTab\Tabs\TabSelColors\Background", @"C1Command\C1DockingTab\Tabs\Selected\Background");

        // C1OutBar button states map to its page-title styles, except Checked, which is read from
        // the ToolBar's Button\Checked settings.
        renamedPropertiesMap.Add(@"C1Command\C1OutBar\Internal\C1NavBar\BorderColor", @"C1Command\C1OutBar\BorderColor");
        renamedPropertiesMap.Add(@"C1Command\C1OutBar\Internal\Buttons\Normal\Text", @"C1Command\C1OutBar\Page\Title\Default\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1OutBar\Internal\Buttons\Normal\TopDownColors\Background", @"C1Command\C1OutBar\Page\Title\Default\Background");
        renamedPropertiesMap.Add(@"C1Command\C1OutBar\Internal\Buttons\Hot\Text", @"C1Command\C1OutBar\Page\Title\Hot\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1OutBar\Internal\Buttons\Hot\TopDownColors\Background", @"C1Command\C1OutBar\Page\Title\Hot\Background");
        renamedPropertiesMap.Add(@"C1Command\C1OutBar\Internal\Buttons\Pressed\Text", @"C1Command\C1OutBar\Page\Title\Pressed\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1OutBar\Internal\Buttons\Pressed\TopDownColors\Background", @"C1Command\C1OutBar\Page\Title\Pressed\Background");
        // C1OutBar's checked title therefore follows any change to the ToolBar's checked-button
        // colors.
        renamedPropertiesMap.Add(@"C1Command\C1OutBar\Internal\Buttons\Checked\Text", @"C1Command\C1ToolBar\Button\Checked\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1OutBar\Internal\Buttons\Checked\TopDownColors\Background", @"C1Command\C1ToolBar\Button\Checked\Background");
        renamedPropertiesMap.Add(@"C1Command\C1OutBar\Internal\Buttons\Disabled\Text", @"C1Command\C1OutBar\Page\Title\Disabled\ForeColor");
        renamedPropertiesMap.Add(@"C1Command\C1OutBar\Internal\Buttons\Disabled\TopDownColors\Background", @"C1Command\C1OutBar\Page\Title\Disabled\Background");
    }

    /// <summary>
    /// Rewrites path when the part up to and including its last occurrence of substitute, minus
    /// substitute's final character, is a table key; the remainder from that character on is kept.
    /// Returns true and updates path only on success; on any miss path is left as it was. The
    /// substitute is expected to end in a separator so the kept remainder starts with it.
    /// </summary>
    private static bool TrySubstitute(string substitute, ref string path)
    {
        // Ordinal search for the last occurrence; if that prefix is not a key, earlier occurrences
        // in the same path are not tried.
        int idx = path.LastIndexOf(substitute, System.StringComparison.Ordinal);
        // No occurrence gives -1, so the path falls through to the unchanged false result.
        if (idx > -1)
        {
            // Moves idx onto the trailing separator. Example: for "A\Border\Color" and "\Border\"
            // (length 8), LastIndexOf gives 1, so idx = 1 + 8 - 1 = 8.
            idx = idx + substitute.Length - 1;
            // Remove(8) keeps characters 0 to 7, giving the candidate key "A\Border".
            string tmp = path.Remove(idx);
            // Substring(8) keeps the separator and the rest, giving "\Color", which is appended to
            // the new prefix.
            string last = path.Substring(idx);

            // The prefix must match a key exactly; prefixes of keys that do not end in the
            // substitute text are never found this way.
            if (RenamedPropertiesMap.ContainsKey(tmp))
            {
                // Continuing the example, if "A\Border" maps to "B\BorderColor", path becomes
                // "B\BorderColor\Color".
                path = RenamedPropertiesMap[tmp] + last;
                return true;
            }
        }

        // Reached when the text is absent or the prefix is not a key, and path keeps its original
        // value.
        return false;
    }

    /// <summary>
    /// Translates an older setting path to its current form. An exact key wins and its target is
    /// returned as is, with no second lookup on the target. Otherwise, only a renamed prefix ending
    /// in \Border is rewritten. Any other path, including one already in the current form, is
    /// returned unchanged. A null path makes ContainsKey throw ArgumentNullException.
    /// </summary>
    private static string MapPath(string path)
    {
        // Exact match is checked first, so a key that itself contains \Border\ is translated whole
        // rather than through its prefix.
        if (RenamedPropertiesMap.ContainsKey(path))
        {
            return RenamedPropertiesMap[path];
        }

        // The bool result is not needed: path is either rewritten or untouched. Example:
        // "C1Command\C1ToolBar\Internal\Buttons\Hot\Border\Color" becomes
        // "C1Command\C1ToolBar\Button\Hot\Border\Color", while
        // "C1Command\C1ToolBar\Button\Hot\Border\Color" stays the same because its prefix is not a
        // key.
        TrySubstitute(@"\Border\", ref path);
        return path;
    }
}
