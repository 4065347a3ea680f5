/*
 * Builds the baseline radial-menu theme as a RadialMenuStyle filled from Windows system colors and
 * the default font, so the menu follows the user's color scheme. The window, navigation buttons,
 * tooltip and items each get back, border and fore colors, and item highlights get colors and
 * widths.
 */
using System.Drawing;
using C1.Win.Themes;
using C1.Win.Command;
using C1.Win.Command.Styles.RadialMenu;

internal class RadialMenuThemeProvider : BaseThemeProvider
{
    /// <summary>
    /// Each call builds a new RadialMenuStyle with this provider passed to its constructor.
    /// </summary>
    protected override BaseStyle CreateEmptyTheme()
    {
        RadialMenuStyle style = new RadialMenuStyle(this);

        style.Padding = 2;
        style.Margins = 1;
        style.BorderGapAngle = 1.4;

        style.RadialMenuWindow.Default.BackColor = System.Drawing.SystemColors.Control;
        style.RadialMenuWindow.Default.BorderColor = System.Drawing.SystemColors.ControlDark;
        
        // Disabled makes each color one step darker than Default: Control becomes ControlDark, and
        // ControlDark becomes ControlDarkDark.
        style.RadialMenuWindow.Disabled.BackColor = System.Drawing.SystemColors.ControlDark;
        style.RadialMenuWindow.Disabled.BorderColor = System.Drawing.SystemColors.ControlDarkDark;

        style.NavigationButton.BorderWidth = 1;
        // The collapsed, top and nested modes share the same colors, and only the nested mode gets
        // an image, loaded from an embedded resource; LoadImage throws if that resource is
        // missing.
        style.NavigationButton.Collapsed.Default.BackColor = System.Drawing.SystemColors.ControlDark;
        style.NavigationButton.Collapsed.Default.BorderColor = System.Drawing.SystemColors.ControlDarkDark;

        style.NavigationButton.Top.Default.BackColor = System.Drawing.SystemColors.ControlDark;
        style.NavigationButton.Top.Default.BorderColor = System.Drawing.SystemColors.ControlDarkDark;

        style.NavigationButton.Nested.Default.BackColor = System.Drawing.SystemColors.ControlDark;
        style.NavigationButton.Nested.Default.BorderColor = System.Drawing.SystemColors.ControlDarkDark;
        style.NavigationButton.Nested.Default.Image = ResourceHelper.LoadImage("rm_back0.png");

        style.Tooltip.PaddingVertical  = 4;
        style.Tooltip.PaddingHorizontal = 4;
        style.Tooltip.BorderWidth = 1;
        style.Tooltip.Font = SystemFonts.DefaultFont;
        style.Tooltip.BackColor = SystemColors.Info;
        style.Tooltip.ForeColor = SystemColors.InfoText;
        style.Tooltip.BorderColor = SystemColors.InfoText;

        // Expandable borders use HotTrack in every item state; only the Default state sets the
        // plain border color.
        style.Item.Default.BorderStyle.Default.BorderColor = SystemColors.ButtonShadow;
        style.Item.Default.BorderStyle.Expandable.BorderColor = SystemColors.HotTrack;
        style.Item.Default.BorderStyle.HotExpandable.BorderColor = SystemColors.HotTrack;

        style.Item.Hot.BorderStyle.Expandable.BorderColor = SystemColors.HotTrack;
        style.Item.Hot.BorderStyle.HotExpandable.BorderColor = SystemColors.HotTrack;

        style.Item.Pressed.BorderStyle.Expandable.BorderColor = SystemColors.HotTrack;
        style.Item.Pressed.BorderStyle.HotExpandable.BorderColor = SystemColors.HotTrack;

        style.Item.Disabled.BorderStyle.Expandable.BorderColor = SystemColors.HotTrack;
        style.Item.Disabled.BorderStyle.HotExpandable.BorderColor = SystemColors.HotTrack;

        style.Item.Default.Font = SystemFonts.DefaultFont;
        style.Item.Default.BackColor = SystemColors.ButtonFace;
        style.Item.Default.ForeColor = SystemColors.MenuText;
        style.Item.Default.SubmenuArrowColor = SystemColors.MenuHighlight;
        style.Item.Default.CheckedHighlightColor = SystemColors.MenuHighlight;
        style.Item.Default.HoveredHighlightColor = SystemColors.Highlight;
        style.Item.Default.CheckedHighlightWidth = 2;
        style.Item.Default.HoveredHighlightWidth = 3;

        // Disabled items override only the hover highlight color, setting it to Transparent; the
        // other Disabled values stay as the style created them.
        style.Item.Disabled.HoveredHighlightColor = Color.Transparent;

        return style;
    }
}
