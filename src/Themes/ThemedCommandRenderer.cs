/*
 * Builds a menu and toolbar renderer whose colors come from a ThemeSettings store, layered over
 * the Office 2007 defaults it inherits. The constructor turns the control's type into a key prefix
 * and takes the store from the control when the control is an IThemeHost. The overridden fill
 * methods first let the base class fill its tables, then replace each entry with the themed value
 * found under that prefix, keeping the current value where the store gives it as the fallback. The
 * default color properties work the same way on each read, with the base property as the fallback.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Util.Win;
using C1.Win.Command;
using static C1.Win.Command.VsdOffice2007;

internal class ThemedCommandRenderer : Office2007Style
{
    /// <summary>
    /// Source of every themed value; it is set only in the constructor and only for IThemeHost
    /// controls, and every override below reads through it, so they all require such a control.
    /// </summary>
    private ThemeSettings themeProxy;
    /// <summary>
    /// Key prefix "C1Command\\&lt;name&gt;\\", built once in the constructor.
    /// </summary>
    private string control_path;
    /// <summary>
    /// control_path plus "Internal\\"; all lookups in this class are made under this prefix.
    /// </summary>
    private string style_path;
    /// <summary>
    /// Lazily created bar color set returned by BarColors; it stays null until that property is
    /// first read.
    /// </summary>
    private BtnColors btnColors;

    /// <summary>
    /// Asks the theme data for a brush that fills rect; only linear gradients are altered, and any
    /// other brush type is returned as created.
    /// </summary>
    internal static Brush GetWrappedBrush(ButtonThemeData data, Rectangle rect)
    {
        Brush result = data.CreateBrush(rect);

        // TileFlipXY mirrors the gradient beyond its rectangle, so areas larger than rect continue
        // smoothly instead of restarting the gradient with a hard edge.
        if (result is LinearGradientBrush)
        {
            ((LinearGradientBrush)result).WrapMode = WrapMode.TileFlipXY;
        }

        return result;
    }

    private void SetThemeProxy(ThemeSettings a)
    {
        themeProxy = a;
    }

    /// <summary>
    /// Always true, whatever the store holds.
    /// </summary>
    internal override bool UseThemeColors
    {
        get
        {
            return true;
        }
    }

    public ThemedCommandRenderer(IC1StyledControl control) : base(control)
    {
        // By default the key segment is the runtime type name, so a control type not matched below
        // gets its own prefix, such as "C1Command\\MyBar\\".
        string name = control.GetType().Name;
        // Checks run in this order and the first match wins; a type derived from one of these four
        // controls maps to that control's name. Example: a subclass of C1ToolBar gets style_path
        // "C1Command\\C1ToolBar\\Internal\\", the same as a plain C1ToolBar.
        if (control is C1CommandMenu)
        {
            name = "C1CommandMenu";
        }
        else if (control is C1MainMenu)
        {
            name = "C1MainMenu";
        }
        else if (control is C1ToolBar)
        {
            name = "C1ToolBar";
        }
        else if (control is C1DockingTab)
        {
            name = "C1DockingTab";
        }

        control_path = "C1Command\\" + name + "\\";
        style_path = control_path + "Internal\\";

        // Without IThemeHost the store stays unset, and the overrides that read through it cannot
        // be used.
        if (control is IThemeHost)
        {
            SetThemeProxy(((IThemeHost)control).ThemeValues);
        }
    }

    /// <summary>
    /// Takes the table filled by the base class and overrides the bar colors, then the Normal, Hot,
    /// HotChecked, Pressed, Disabled and Checked button states, each under "Bar\\" or
    /// "Buttons\\&lt;State&gt;\\". Each state reads the same set of keys.
    /// </summary>
    protected override void FillBtnColorTable(Dictionary<TOOLBAR, BtnColors> BtnColors)
    {
        // Runs first so that every entry exists, and so that every GetColor call below can pass
        // the base value as its fallback.
        base.FillBtnColorTable(BtnColors);

        // The bar entry comes from the BarColors property, which is not part of the BtnColors
        // dictionary passed in.
        var colors = BarColors;
        colors.Background = themeProxy.GetColor(style_path + "Bar\\Background", colors.Background);
        colors.OuterBorder = themeProxy.GetColor(style_path + "Bar\\OuterBorder", colors.OuterBorder);
        colors.InnerBorder = themeProxy.GetColor(style_path + "Bar\\InnerBorder", colors.InnerBorder);
        colors.Arrow = themeProxy.GetColor(style_path + "Bar\\Arrow", colors.Arrow);
        colors.ArrowShadow = themeProxy.GetColor(style_path + "Bar\\ArrowShadow", colors.ArrowShadow);
        colors.Text = themeProxy.GetColor(style_path + "Bar\\Text", colors.Text);

        // Each gradient array is replaced with a fresh two-element array before it is read. The
        // fallback passed for BackColor1 and BackColor2 is therefore default(Color), which is
        // Color.Empty, not the base renderer's gradient, so a missing key leaves that end empty.
        colors.TopDownColors = new Color[2];
        colors.TopDownColors[0] = themeProxy.GetColor(style_path +
            "Bar\\TopDownColors\\BackColor1", colors.TopDownColors[0]);
        // With two elements, Length - 1 is index 1, the second end of the gradient.
        colors.TopDownColors[colors.TopDownColors.Length - 1] = themeProxy.GetColor(style_path +
            "Bar\\TopDownColors\\BackColor2", colors.TopDownColors[colors.TopDownColors.Length - 1]);
        colors.SelBorderColors = new Color[2];
        colors.SelBorderColors[0] = themeProxy.GetColor(style_path +
            "Bar\\SelBorderColors\\BackColor1", colors.SelBorderColors[0]);
        colors.SelBorderColors[colors.SelBorderColors.Length - 1] = themeProxy.GetColor(style_path +
            "Bar\\SelBorderColors\\BackColor2", colors.SelBorderColors[colors.SelBorderColors.Length - 1]);
        colors.LightTopDownColors = new Color[2];
        colors.LightTopDownColors[0] = themeProxy.GetColor(style_path +
            "Bar\\LightTopDownColors\\BackColor1", colors.LightTopDownColors[0]);
        colors.LightTopDownColors[colors.LightTopDownColors.Length - 1] = themeProxy.GetColor(style_path +
            "Bar\\LightTopDownColors\\BackColor2",
            colors.LightTopDownColors[colors.LightTopDownColors.Length - 1]);
        // Two stops at 0 and 1 pair one-to-one with the two-color arrays above. This replaces any
        // longer position list, such as the four stops BarColors is created with.
        colors.TopDownPositions = new[] { 0f, 1f };

        // For the bar, the background tree is replaced only when the store has a non-empty node
        // there; otherwise the existing ThemeData tree is kept.
        if (!themeProxy.IsTreeEmpty(style_path + "Bar\\TopDownColors\\Background"))
        {
            colors.ThemeData.TreeStructure = themeProxy.GetNode(style_path + "Bar\\TopDownColors\\Background");
        }

        // The border is loaded from its subtree only when that subtree has content.
        if (!themeProxy.IsTreeEmpty(style_path + "Bar\\Border"))
        {
            colors.Border.LoadTheme(themeProxy, style_path + "Bar\\Border");
        }

        // Corners is applied only when the key exists, since GetInt is called here without a
        // fallback.
        if (themeProxy.HasValue(style_path + "Bar\\Corners"))
        {
            colors.ThemedCorners = themeProxy.GetInt(style_path + "Bar\\Corners");
        }

        // normal buttons
        colors = BtnColors[TOOLBAR.TS_NORMAL];
        // Normal state: the same keys as the bar, read under "Buttons\\Normal\\".
        colors.Background = themeProxy.GetColor(style_path + "Buttons\\Normal\\Background", colors.Background);
        colors.OuterBorder = themeProxy.GetColor(style_path +
            "Buttons\\Normal\\OuterBorder", colors.OuterBorder);
        colors.InnerBorder = themeProxy.GetColor(style_path +
            "Buttons\\Normal\\InnerBorder", colors.InnerBorder);
        colors.Arrow = themeProxy.GetColor(style_path + "Buttons\\Normal\\Arrow", colors.Arrow);
        colors.ArrowShadow = themeProxy.GetColor(style_path +
            "Buttons\\Normal\\ArrowShadow", colors.ArrowShadow);
        colors.Text = themeProxy.GetColor(style_path + "Buttons\\Normal\\Text", colors.Text);

        colors.TopDownColors = new Color[2];
        colors.TopDownColors[0] = themeProxy.GetColor(style_path +
            "Buttons\\Normal\\TopDownColors\\BackColor1", colors.TopDownColors[0]);
        colors.TopDownColors[colors.TopDownColors.Length - 1] = themeProxy.GetColor(style_path +
            "Buttons\\Normal\\TopDownColors\\BackColor2",
            colors.TopDownColors[colors.TopDownColors.Length - 1]);
        colors.SelBorderColors = new Color[2];
        colors.SelBorderColors[0] = themeProxy.GetColor(style_path +
            "Buttons\\Normal\\SelBorderColors\\BackColor1", colors.SelBorderColors[0]);
        colors.SelBorderColors[colors.SelBorderColors.Length - 1] = themeProxy.GetColor(style_path +
            "Buttons\\Normal\\SelBorderColors\\BackColor2", colors.SelBorderColors[colors.SelBorderColors.Length - 1]);
        colors.LightTopDownColors = new Color[2];
        colors.LightTopDownColors[0] = themeProxy.GetColor(style_path +
            "Buttons\\Normal\\LightTopDownColors\\BackColor1", colors.LightTopDownColors[0]);
        colors.LightTopDownColors[colors.LightTopDownColors.Length - 1] = themeProxy.GetColor(style_path +
            "Buttons\\Normal\\LightTopDownColors\\BackColor2",
            colors.LightTopDownColors[colors.LightTopDownColors.Length - 1]);
        colors.TopDownPositions = new[] { 0f, 1f };

        // Unlike the bar, the button states assign the background node without an emptiness check,
        // so whatever GetNode returns replaces the tree.
        colors.ThemeData.TreeStructure = themeProxy.GetNode(style_path +
            "Buttons\\Normal\\TopDownColors\\Background");

        if (!themeProxy.IsTreeEmpty(style_path + "Buttons\\Normal\\Border"))
        {
            colors.Border.LoadTheme(themeProxy, style_path + "Buttons\\Normal\\Border");
        }

        if (themeProxy.HasValue(style_path + "Buttons\\Normal\\Corners"))
        {
            colors.ThemedCorners = themeProxy.GetInt(style_path + "Buttons\\Normal\\Corners");
        }

        // hot buttons
        colors = BtnColors[TOOLBAR.TS_HOT];
        // Hot state, read under "Buttons\\Hot\\".
        colors.Background = themeProxy.GetColor(style_path + "Buttons\\Hot\\Background", colors.Background);
        colors.OuterBorder = themeProxy.GetColor(style_path +
            "Buttons\\Hot\\OuterBorder", colors.OuterBorder);
        colors.InnerBorder = themeProxy.GetColor(style_path +
            "Buttons\\Hot\\InnerBorder", colors.InnerBorder);
        colors.Arrow = themeProxy.GetColor(style_path + "Buttons\\Hot\\Arrow", colors.Arrow);
        colors.ArrowShadow = themeProxy.GetColor(style_path +
            "Buttons\\Hot\\ArrowShadow", colors.ArrowShadow);
        colors.Text = themeProxy.GetColor(style_path + "Buttons\\Hot\\Text", colors.Text);

        colors.TopDownColors = new Color[2];
        colors.TopDownColors[0] = themeProxy.GetColor(style_path +
            "Buttons\\Hot\\TopDownColors\\BackColor1", colors.TopDownColors[0]);
        colors.TopDownColors[colors.TopDownColors.Length - 1] = themeProxy.GetColor(style_path +
            "Buttons\\Hot\\TopDownColors\\BackColor2",
            colors.TopDownColors[colors.TopDownColors.Length - 1]);
        colors.SelBorderColors = new Color[2];
        colors.SelBorderColors[0] = themeProxy.GetColor(style_path +
            "Buttons\\Hot\\SelBorderColors\\BackColor1", colors.SelBorderColors[0]);
        colors.SelBorderColors[colors.SelBorderColors.Length - 1] = themeProxy.GetColor(style_path +
            "Buttons\\Hot\\SelBorderColors\\BackColor2", colors.SelBorderColors[colors.SelBorderColors.Length - 1]);
        colors.LightTopDownColors = new Color[2];
        colors.LightTopDownColors[0] = themeProxy.GetColor(style_path +
            "Buttons\\Hot\\LightTopDownColors\\BackColor1", colors.LightTopDownColors[0]);
        colors.LightTopDownColors[colors.LightTopDownColors.Length - 1] = themeProxy.GetColor(style_path +
            "Buttons\\Hot\\LightTopDownColors\\BackColor2",
            colors.LightTopDownColors[colors.LightTopDownColors.Length - 1]);
        colors.TopDownPositions = new[] { 0f, 1f };

        colors.ThemeData.TreeStructure = themeProxy.GetNode(style_path +
            "Buttons\\Hot\\TopDownColors\\Background");

        // For this state the border is loaded without first checking IsTreeEmpty.
        colors.Border.LoadTheme(themeProxy, style_path + "Buttons\\Hot\\Border");
        if (themeProxy.HasValue(style_path + "Buttons\\Hot\\Corners"))
        {
            colors.ThemedCorners = themeProxy.GetInt(style_path + "Buttons\\Hot\\Corners");
        }

        //HotChecked
        colors = BtnColors[TOOLBAR.TS_HOTCHECKED];
        // HotChecked state, read under "Buttons\\HotChecked\\".
        colors.Background = themeProxy.GetColor(style_path +
            "Buttons\\HotChecked\\Background", colors.Background);
        colors.OuterBorder = themeProxy.GetColor(style_path +
            "Buttons\\HotChecked\\OuterBorder", colors.OuterBorder);
        colors.InnerBorder = themeProxy.GetColor(style_path +
            "Buttons\\HotChecked\\InnerBorder", colors.InnerBorder);
        colors.Arrow = themeProxy.GetColor(style_path + "Buttons\\HotChecked\\Arrow", colors.Arrow);
        colors.ArrowShadow = themeProxy.GetColor(style_path +
            "Buttons\\HotChecked\\ArrowShadow", colors.ArrowShadow);
        colors.Text = themeProxy.GetColor(style_path + "Buttons\\HotChecked\\Text", colors.Text);

        colors.TopDownColors = new Color[2];
        colors.TopDownColors[0] = themeProxy.GetColor(style_path +
            "Buttons\\HotChecked\\TopDownColors\\BackColor1", colors.TopDownColors[0]);
        colors.TopDownColors[colors.TopDownColors.Length - 1] = themeProxy.GetColor(style_path +
            "Buttons\\HotChecked\\TopDownColors\\BackColor2",
            colors.TopDownColors[colors.TopDownColors.Length - 1]);
        colors.SelBorderColors = new Color[2];
        colors.SelBorderColors[0] = themeProxy.GetColor(style_path +
            "Buttons\\HotChecked\\SelBorderColors\\BackColor1", colors.SelBorderColors[0]);
        colors.SelBorderColors[colors.SelBorderColors.Length - 1] = themeProxy.GetColor(style_path +
            "Buttons\\HotChecked\\SelBorderColors\\BackColor2",
            colors.SelBorderColors[colors.SelBorderColors.Length - 1]);
        colors.LightTopDownColors = new Color[2];
        colors.LightTopDownColors[0] = themeProxy.GetColor(style_path +
            "Buttons\\HotChecked\\LightTopDownColors\\BackColor1", colors.LightTopDownColors[0]);
        colors.LightTopDownColors[colors.LightTopDownColors.Length - 1] = themeProxy.GetColor(style_path +
            "Buttons\\HotChecked\\LightTopDownColors\\BackColor2",
            colors.LightTopDownColors[colors.LightTopDownColors.Length - 1]);
        colors.TopDownPositions = new[] { 0f, 1f };

        colors.ThemeData.TreeStructure = themeProxy.GetNode(style_path +
            "Buttons\\Hot\\TopDownColors\\Background");
        if (!themeProxy.IsTreeEmpty(style_path + "Buttons\\HotChecked\\Border"))
        {
            colors.Border.LoadTheme(themeProxy, style_path + "Buttons\\HotChecked\\Border");
        }

        if (themeProxy.HasValue(style_path + "Buttons\\HotChecked\\Corners"))
        {
            colors.ThemedCorners = themeProxy.GetInt(style_path +
                "Buttons\\HotChecked\\Corners");
        }

        // pressed buttons
        colors = BtnColors[TOOLBAR.TS_PRESSED];
        // Pressed state, read under "Buttons\\Pressed\\".
        colors.Background = themeProxy.GetColor(style_path + "Buttons\\Pressed\\Background", colors.Background);
        colors.OuterBorder = themeProxy.GetColor(style_path +
            "Buttons\\Pressed\\OuterBorder", colors.OuterBorder);
        colors.InnerBorder = themeProxy.GetColor(style_path +
            "Buttons\\Pressed\\InnerBorder", colors.InnerBorder);
        colors.Arrow = themeProxy.GetColor(style_path + "Buttons\\Pressed\\Arrow", colors.Arrow);
        colors.ArrowShadow = themeProxy.GetColor(style_path +
            "Buttons\\Pressed\\ArrowShadow", colors.ArrowShadow);
        colors.Text = themeProxy.GetColor(style_path + "Buttons\\Pressed\\Text", colors.Text);

        colors.TopDownColors = new Color[2];
        colors.TopDownColors[0] = themeProxy.GetColor(style_path +
            "Buttons\\Pressed\\TopDownColors\\BackColor1", colors.TopDownColors[0]);
        colors.TopDownColors[colors.TopDownColors.Length - 1] = themeProxy.GetColor(style_path +
            "Buttons\\Pressed\\TopDownColors\\BackColor2",
            colors.TopDownColors[colors.TopDownColors.Length - 1]);
        colors.SelBorderColors = new Color[2];
        colors.SelBorderColors[0] = themeProxy.GetColor(style_path +
            "Buttons\\Pressed\\SelBorderColors\\BackColor1", colors.SelBorderColors[0]);
        colors.SelBorderColors[colors.SelBorderColors.Length - 1] = themeProxy.GetColor(style_path +
            "Buttons\\Pressed\\SelBorderColors\\BackColor2",
            colors.SelBorderColors[colors.SelBorderColors.Length - 1]);
        colors.LightTopDownColors = new Color[2];
        colors.LightTopDownColors[0] = themeProxy.GetColor(style_path +
            "Buttons\\Pressed\\LightTopDownColors\\BackColor1", colors.LightTopDownColors[0]);
        colors.LightTopDownColors[colors.LightTopDownColors.Length - 1] = themeProxy.GetColor(style_path +
            "Buttons\\Pressed\\LightTopDownColors\\BackColor2",
            colors.LightTopDownColors[colors.LightTopDownColors.Length - 1]);
        colors.TopDownPositions = new[] { 0f, 1f };

        colors.ThemeData.TreeStructure = themeProxy.GetNode(style_path +
            "Buttons\\Pressed\\TopDownColors\\Background");
        if (!themeProxy.IsTreeEmpty(style_path + "Buttons\\Pressed\\Border"))
        {
            colors.Border.LoadTheme(themeProxy, style_path + "Buttons\\Pressed\\Border");
        }

        if (themeProxy.HasValue(style_path + "Buttons\\Pressed\\Corners"))
        {
            colors.ThemedCorners = themeProxy.GetInt(style_path + "Buttons\\Pressed\\Corners");
        }
        // Disabled state, read under "Buttons\\Disabled\\".
        colors = BtnColors[TOOLBAR.TS_DISABLED];
        colors.Background = themeProxy.GetColor(style_path +
            "Buttons\\Disabled\\Background", colors.Background);
        colors.OuterBorder = themeProxy.GetColor(style_path +
            "Buttons\\Disabled\\OuterBorder", colors.OuterBorder);
        colors.InnerBorder = themeProxy.GetColor(style_path +
            "Buttons\\Disabled\\InnerBorder", colors.InnerBorder);
        colors.Arrow = themeProxy.GetColor(style_path + "Buttons\\Disabled\\Arrow", colors.Arrow);
        colors.ArrowShadow = themeProxy.GetColor(style_path +
            "Buttons\\Disabled\\ArrowShadow", colors.ArrowShadow);
        colors.Text = themeProxy.GetColor(style_path + "Buttons\\Disabled\\Text", colors.Text);

        colors.TopDownColors = new Color[2];
        colors.TopDownColors[0] = themeProxy.GetColor(style_path +
            "Buttons\\Disabled\\TopDownColors\\BackColor1", colors.TopDownColors[0]);
        colors.TopDownColors[colors.TopDownColors.Length - 1] = themeProxy.GetColor(style_path +
            "Buttons\\Disabled\\TopDownColors\\BackColor2",
            colors.TopDownColors[colors.TopDownColors.Length - 1]);
        colors.SelBorderColors = new Color[2];
        colors.SelBorderColors[0] = themeProxy.GetColor(style_path +
            "Buttons\\Disabled\\SelBorderColors\\BackColor1", colors.SelBorderColors[0]);
        colors.SelBorderColors[colors.SelBorderColors.Length - 1] = themeProxy.GetColor(style_path +
            "Buttons\\Disabled\\SelBorderColors\\BackColor2",
            colors.SelBorderColors[colors.SelBorderColors.Length - 1]);
        colors.LightTopDownColors = new Color[2];
        colors.LightTopDownColors[0] = themeProxy.GetColor(style_path +
            "Buttons\\Disabled\\LightTopDownColors\\BackColor1", colors.LightTopDownColors[0]);
        colors.LightTopDownColors[colors.LightTopDownColors.Length - 1] = themeProxy.GetColor(style_path +
            "Buttons\\Disabled\\LightTopDownColors\\BackColor2",
            colors.LightTopDownColors[colors.LightTopDownColors.Length - 1]);
        colors.TopDownPositions = new[] { 0f, 1f };

        colors.ThemeData.TreeStructure = themeProxy.GetNode(style_path +
            "Buttons\\Disabled\\TopDownColors\\Background");

        if (!themeProxy.IsTreeEmpty(style_path + "Buttons\\Disabled\\Border"))
        {
            colors.Border.LoadTheme(themeProxy, style_path + "Buttons\\Disabled\\Border");
        }

        if (themeProxy.HasValue(style_path + "Buttons\\Disabled\\Corners"))
        {
            colors.ThemedCorners = themeProxy.GetInt(style_path + "Buttons\\Disabled\\Corners");
        }

        // Checked state, read under "Buttons\\Checked\\", the last one filled.
        colors = BtnColors[TOOLBAR.TS_CHECKED];
        colors.Background = themeProxy.GetColor(style_path +
            "Buttons\\Checked\\Background", colors.Background);
        colors.OuterBorder = themeProxy.GetColor(style_path +
            "Buttons\\Checked\\OuterBorder", colors.OuterBorder);
        colors.InnerBorder = themeProxy.GetColor(style_path +
            "Buttons\\Checked\\InnerBorder", colors.InnerBorder);
        colors.Arrow = themeProxy.GetColor(style_path + "Buttons\\Checked\\Arrow", colors.Arrow);
        colors.ArrowShadow = themeProxy.GetColor(style_path +
            "Buttons\\Checked\\ArrowShadow", colors.ArrowShadow);
        colors.Text = themeProxy.GetColor(style_path + "Buttons\\Checked\\Text", colors.Text);

        colors.TopDownColors = new Color[2];
        colors.TopDownColors[0] = themeProxy.GetColor(style_path +
            "Buttons\\Checked\\TopDownColors\\BackColor1", colors.TopDownColors[0]);
        colors.TopDownColors[colors.TopDownColors.Length - 1] = themeProxy.GetColor(style_path +
            "Buttons\\Checked\\TopDownColors\\BackColor2",
            colors.TopDownColors[colors.TopDownColors.Length - 1]);
        colors.SelBorderColors = new Color[2];
        colors.SelBorderColors[0] = themeProxy.GetColor(style_path +
            "Buttons\\Checked\\SelBorderColors\\BackColor1", colors.SelBorderColors[0]);
        colors.SelBorderColors[colors.SelBorderColors.Length - 1] = themeProxy.GetColor(style_path +
            "Buttons\\Checked\\SelBorderColors\\BackColor2",
            colors.SelBorderColors[colors.SelBorderColors.Length - 1]);
        colors.LightTopDownColors = new Color[2];
        colors.LightTopDownColors[0] = themeProxy.GetColor(style_path +
            "Buttons\\Checked\\LightTopDownColors\\BackColor1", colors.LightTopDownColors[0]);
        colors.LightTopDownColors[colors.LightTopDownColors.Length - 1] = themeProxy.GetColor(style_path +
            "Buttons\\Checked\\LightTopDownColors\\BackColor2",
            colors.LightTopDownColors[colors.LightTopDownColors.Length - 1]);
        colors.TopDownPositions = new[] { 0f, 1f };

        colors.ThemeData.TreeStructure = themeProxy.GetNode(style_path +
            "Buttons\\Checked\\TopDownColors\\Background");
        if (!themeProxy.IsTreeEmpty(style_path + "Buttons\\Checked\\Border"))
        {
            colors.Border.LoadTheme(themeProxy, style_path + "Buttons\\Checked\\Border");
        }
        if (themeProxy.HasValue(style_path + "Buttons\\Checked\\Corners"))
        {
            colors.ThemedCorners = themeProxy.GetInt(style_path + "Buttons\\Checked\\Corners");
        }
    }

    /// <summary>
    /// Starts from the base menu colors and overrides each with the value under "Menu\\", passing
    /// the current value as the fallback.
    /// </summary>
    protected override MenuColors FillMenuColorTable()
    {
        MenuColors rv = base.FillMenuColorTable();

        //menu colors
        rv.Border = themeProxy.GetColor(style_path + "Menu\\Border", rv.Border);
        rv.ImageBarArea = themeProxy.GetColor(style_path +
            "Menu\\ImageBarArea", rv.ImageBarArea);
        rv.Separator = themeProxy.GetColor(style_path + "Menu\\Separator", rv.Separator);
        rv.CheckBorder = themeProxy.GetColor(style_path + "Menu\\CheckBorder", rv.CheckBorder);
        rv.CheckArea = themeProxy.GetColor(style_path + "Menu\\CheckArea", rv.CheckArea);
        rv.CheckMark = themeProxy.GetColor(style_path + "Menu\\CheckMark", rv.CheckMark);
        rv.ItemArea = themeProxy.GetColor(style_path + "Menu\\ItemArea", rv.ItemArea);
        rv.ItemText = themeProxy.GetColor(style_path + "Menu\\ItemText", rv.ItemText);
        rv.SubmenuArrow = themeProxy.GetColor(style_path + "Menu\\SubmenuArrow", rv.SubmenuArrow);
        rv.CaptionArea = themeProxy.GetColor(style_path + "Menu\\CaptionArea", rv.CaptionArea);
        rv.MainArea = themeProxy.GetColor(style_path + "Menu\\MainArea", rv.MainArea);
        rv.MainText = themeProxy.GetColor(style_path + "Menu\\MainText", rv.MainText);

        // As with the button gradients, the new two-element arrays make the fallback Color.Empty
        // for any missing BackColor1 or BackColor2.
        rv.SelItemBorder = new Color[2];
        rv.SelItemBorder[0] = themeProxy.GetColor(style_path +
            "Menu\\SelItemBorder\\BackColor1", rv.SelItemBorder[0]);
        rv.SelItemBorder[rv.SelItemBorder.Length - 1] = themeProxy.GetColor(style_path +
            "Menu\\SelItemBorder\\BackColor2", rv.SelItemBorder[rv.SelItemBorder.Length - 1]);
        rv.SelItemColors = new Color[2];
        rv.SelItemColors[0] = themeProxy.GetColor(style_path +
            "Menu\\SelItemColors\\BackColor1", rv.SelItemColors[0]);
        rv.SelItemColors[rv.SelItemColors.Length - 1] = themeProxy.GetColor(style_path +
            "Menu\\SelItemColors\\BackColor2", rv.SelItemColors[rv.SelItemColors.Length - 1]);
        // Two stops match the two SelItemColors entries.
        rv.SelItemPositions = new[] { 0f, 1f };

        return rv;
    }

    /// <summary>
    /// Created on first read and cached, so later reads return the same instance, including what
    /// FillBtnColorTable assigned to it.
    /// </summary>
    public override BtnColors BarColors
    {
        get
        {
            if (btnColors == null)
            {
                // Takes five single colors, then two four-color arrays. The final array gives the
                // four positions, 0 to 1, for those four-color arrays.
                btnColors = new BtnColors(SolidColor(0x6593cf), SolidColor(0xd8e6f6), SolidColor(0x567db1), SolidColor(0xeaf2f9), SolidColor(0x15428b), new[]
                   { SolidColor(0x8e8165), SolidColor(0x8e8165), SolidColor(0x8e8165),
                  SolidColor(0xd4c5ad) }, new[]
                   { SolidColor(0xf5b06d), SolidColor(0xe89352), SolidColor(0xe17b2f),
                  SolidColor(0xfccf64) }, new[] { 0f, .38f, .42f, 1f }
                );
            }
            return btnColors;
        }
    }

    /// <summary>
    /// Each of these color properties reads "Common\\&lt;PropertyName&gt;" from the store on every
    /// access, with the base property as the fallback. None of them caches its result.
    /// </summary>
    public override Color DefaultBackColor
    {
        get
        {
            return themeProxy.GetColor(style_path + "Common\\DefaultBackColor", base.DefaultBackColor);
        }
    }

    public override Color DefaultBackHiColor
    {
        get
        {
            return themeProxy.GetColor(style_path + "Common\\DefaultBackHiColor", base.DefaultBackHiColor);
        }
    }

    public override Color DefaultForeColor
    {
        get
        {
            return themeProxy.GetColor(style_path + "Common\\DefaultForeColor", base.DefaultForeColor);
        }
    }

    public override Color DefaultForeHiColor
    {
        get
        {
            return themeProxy.GetColor(style_path + "Common\\DefaultForeHiColor", base.DefaultForeHiColor);
        }
    }

    public override Color ForeDisColor
    {
        get
        {
            return themeProxy.GetColor(style_path + "Common\\ForeDisColor", base.ForeDisColor);
        }
    }

    public override Color NavBackColor
    {
        get
        {
            return themeProxy.GetColor(style_path + "Common\\NavBackColor", base.NavBackColor);
        }
    }
}
