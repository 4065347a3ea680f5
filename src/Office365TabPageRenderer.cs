/*
 * Renders the tabs, tab area, captions and small buttons of a docking tab control. Colors, fonts,
 * corner radii and margins come from the docking tab's style, unless the control or page sets its
 * own value. Most draw calls follow the same order: resolve a visual state for the page through
 * the Get*Style helpers, build a brush from that state's style, pass the shape to the shared
 * BoxRenderer, then paint the image, text and buttons on top. DrawTab picks one of three tab
 * looks: sloping tabs outlined by a custom GraphicsPath, Office365 tabs with separators between
 * unhighlighted neighbours, or plain themed boxes. The only state held is the docking tab and the
 * box renderer, both set once in the constructor.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.Command;
using C1.Win.Command.Docking.Drawing;
using C1.Win.Command.Docking.Style;
using DrawUtil = C1.Framework.DrawUtil;
using ImageStore = C1.Win.Command.ImageStore;

/// <summary>
/// Page renderer for a docking tab; every style, alignment and enabled lookup goes through the
/// docking tab given to the constructor.
/// </summary>
internal class TabPageRenderer : DockingTabPageBase, IDockingTabPageRenderer
{
    /// <summary>
    /// Draws themed boxes and dividers; created once in the constructor and reused by every draw
    /// call.
    /// </summary>
    private readonly BoxRenderer _boxRenderer;
    /// <summary>
    /// Source of Style, Alignment, RightToLeft, Enabled, HotPage and pressed state; never null
    /// after construction.
    /// </summary>
    private readonly IDockingTab _dockingTab;

    public TabPageRenderer(IDockingTab dockingTab)
    {
        // Rejecting null here lets every later member use _dockingTab without its own null check.
        if (dockingTab == null) throw new ArgumentNullException("dockingTab");

        _dockingTab = dockingTab;
        _boxRenderer = new BoxRenderer();
    }

    /// <summary>
    /// Read from the docking tab on each access, so a style change shows on the next paint without
    /// rebuilding the renderer.
    /// </summary>
    public C1.Win.Command.Docking.Style.IDockingTabStyle Style
    {
        get { return _dockingTab.Style; }
    }

    public IDockingTab DockingTab
    {
        get { return _dockingTab; }
    }

    /// <summary>
    /// The renderer serves as its own page renderer.
    /// </summary>
    public IDockingTabPageRenderer PageRenderer
    {
        get { return this; }
    }

    /// <summary>
    /// A style spacing of -1 means "not set", so the control's Indent is used; any other value,
    /// including 0, is returned as is.
    /// </summary>
    public int GetTabSpacing(C1DockingTab control)
    {
        int indent = this.Style.Tab.Spacing;
        if (indent == -1)
            indent = control.Indent;
        return indent;
    }

    /// <summary>
    /// Same rule as GetTabSpacing: a style spacing of -1 falls back to control.Indent.
    /// </summary>
    public int GetTabIndentSpacing(C1DockingTab control)
    {
        int indent = this.Style.Tab.Spacing;
        if (indent == -1)
            indent = control.Indent;
        return indent;
    }

    /// <summary>
    /// Sloping tabs are shifted by half their height along the strip, e.g. height 24 gives (12, 0);
    /// other shapes get (0, 0). This reads the control's TabShape, not the style's.
    /// </summary>
    public Point GetSlopingTabOffset(int height)
    {
        if (((C1DockingTab)DockingTab).TabShape == TabShape.Sloping)
            return new Point(height / 2, 0);
        return new Point();
    }

    /// <summary>
    /// Sloping tabs overlap their neighbours through a negative spacing of half the width capped at
    /// 15: width 20 gives -10, width 50 gives -15. Other shapes use the style's TabsSpacing.
    /// </summary>
    public int GetTabsSpacingOffset(int width)
    {
        if (((C1DockingTab)DockingTab).TabShape == TabShape.Sloping)
            return -Math.Min(15, width / 2);
        return Style.TabArea.TabsSpacing;
    }

    /// <summary>
    /// Sloping tabs draw their own curved outline, so their box corner radius is 0.
    /// </summary>
    public int GetCornerRadius(C1DockingTab control)
    {
        if (control.TabShape == TabShape.Sloping)
            return 0;
        return Style.Corners.Tab;
    }

    /// <summary>
    /// Color order: TabAreaBackColor when set on the control, else the style's tab-area color. If
    /// that is empty, the parent's BackColor is used when TabAreaBackColor still equals the default
    /// and a parent exists. Otherwise a lighter shade of the control's BackColor is used.
    /// </summary>
    public Color GetTabAreaColor(C1DockingTab control)
    {
        Color backColor = control.ShouldSerializeTabAreaBackColor() ? control.TabAreaBackColor : Style.TabArea.BackColor;

        if (!backColor.IsEmpty) return backColor;

        if (control.TabAreaBackColor == control.GetDefaultBackColor() && control.Parent != null)
            return control.Parent.BackColor;

        return ControlPaint.Light(control.BackColor);
    }

    /// <summary>
    /// The layout of the tabs view is left to DockResources.
    /// </summary>
    public Rectangle GetTabBounds(C1DockingTab control, Rectangle bounds)
    {
        return DockResources.GetTabsViewRect(control, bounds);
    }

    /// <summary>
    /// Paints nothing and returns false for every page.
    /// </summary>
    public bool DrawPageBackground(C1DockingTabPage page,
        Graphics g,
        Rectangle bounds)
    {
      return false;
    }

    /// <summary>
    /// Caption painting is layered: background, then text, then the trail image. All three use one
    /// caption state so their colors match. createTextRegion is not read.
    /// </summary>
    public void DrawTabCaption(C1DockingTab control,
                               Graphics g,
                               C1DockingTabPage page,
                               bool createTextRegion)
    {
        CaptionState state = page.GetCaptionState();

        this.DrawCaptionBackground(g, page, state);
        this.DrawCaptionText(g, page, state);
        this.DrawCaptionTrail(g, page, state);
    }

    /// <summary>
    /// The button box comes from the caption state's button styles, with priority disabled, then
    /// pressed, then hot. The glyph is the DockingStyle's pin image tinted through the control's
    /// TabDrawer cache. When that image is null, the built-in pin image is recolored to the caption
    /// fore color. visible is not read.
    /// </summary>
    public void DrawPinButton(C1DockingTab control,
                              Graphics g,
                              C1DockingTabPage page,
                              bool pinOn,
                              bool visible,
                              bool hot,
                              bool pressed)
    {
        CaptionState state = page.GetCaptionState();
        ICaptionStyle captionStyle = this.GetCaptionStyle(page, state);
        IBoxStyle box = this.GetButtonStyle(captionStyle.Button, page.Enabled, hot, pressed);

        // The brush is made per call, so it is disposed as soon as the box is drawn.
        using (Brush background = box.GetBackgroundBrush(page.PinRect))
            _boxRenderer.DrawThemedBox(g, page.PinRect, background, box.BorderColor, Style.Corners.Button, true);

        Image defaultImage = pinOn ? DockResources.PinOnImage : DockResources.PinOffImage;
        Image image = pinOn ? control.DockingStyle.PinOnImage : control.DockingStyle.PinOffImage;

        this.DrawImageColored(page, g, page.PinRect, defaultImage, image, control.TabDrawer);
    }

    /// <summary>
    /// Same sequence as DrawPinButton, placed in CloseCaptionRect with the close image; visible is
    /// not read.
    /// </summary>
    public void DrawCloseButtonOnCaption(C1DockingTab control,
                                         Graphics g,
                                         C1DockingTabPage page,
                                         bool visible,
                                         bool hot,
                                         bool pressed)
    {
        CaptionState state = page.GetCaptionState();
        ICaptionStyle captionStyle = this.GetCaptionStyle(page, state);

        IBoxStyle box = this.GetButtonStyle(captionStyle.Button, page.Enabled, hot, pressed);
        using (Brush background = box.GetBackgroundBrush(page.CloseCaptionRect))
            _boxRenderer.DrawThemedBox(g, page.CloseCaptionRect, background, box.BorderColor, Style.Corners.Button, true);

        this.DrawImageColored(page, g, page.CloseCaptionRect, DockResources.CloseImage, control.DockingStyle.CloseImage, control.TabDrawer);
    }

    /// <summary>
    /// Same sequence as DrawPinButton, placed in ListRect with the list image; visible is not read.
    /// </summary>
    public void DrawListButtonOnCaption(C1DockingTab control,
                                           Graphics g,
                                           C1DockingTabPage page,
                                           bool visible,
                                           bool hot,
                                           bool pressed)
    {
        CaptionState state = page.GetCaptionState();
        ICaptionStyle captionStyle = this.GetCaptionStyle(page, state);

        IBoxStyle box = this.GetButtonStyle(captionStyle.Button, page.Enabled, hot, pressed);
        using (Brush background = box.GetBackgroundBrush(page.ListRect))
            _boxRenderer.DrawThemedBox(g, page.ListRect, background, box.BorderColor, Style.Corners.Button, true);

        this.DrawImageColored(page, g, page.ListRect, DockResources.ListImage, control.DockingStyle.ListImage, control.TabDrawer);
    }

    /// <summary>
    /// Fills the path DrawUtil.CreateBorderPath returns for radius cornersOuter and width 1, so a
    /// rounded outline is painted as a filled shape rather than stroked.
    /// </summary>
    public void FillCornerBorder(Graphics g, Rectangle rect, Color color, int cornersOuter)
    {
        // The border path is built from this copy of rect.
        Rectangle borderRect = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
        using (var borderPath = DrawUtil.CreateBorderPath(cornersOuter, false, borderRect, 1))
        using (var b = new SolidBrush(color))
            g.FillPath(b, borderPath);
    }

    /// <summary>
    /// Works in two phases. With rounded outer corners and no background image, the tab-area color
    /// is painted only outside the rounded outline, so the corner cut-outs blend with the
    /// surrounding area. The border is then drawn unless BorderStyle is None.
    /// </summary>
    public void DrawTabBorder(C1DockingTab control, Graphics g, Rectangle rect)
    {
        int cornersOuter = control.DockingStyle.Corners.Outer;
        if (cornersOuter != 0 && !this.DockingTab.HasBackgroundImage)
        {
            // The region starts as the whole rect and loses the rounded shape, leaving only the
            // corner slivers to be painted.
            Region clip = new Region(rect);
            using (var tabPath = DrawUtil.CreatePath(cornersOuter, false, rect))
                clip.Exclude(tabPath);

            // The old clip is kept and restored below; without the restore, later painting on g
            // would be limited to the corners.
            Region oldClip = g.Clip;
            g.Clip = clip;
            Color backColor = this.GetTabAreaColor(control);
            if (!backColor.IsEmpty && backColor != Color.Transparent)
            {
                using (var b = new SolidBrush(backColor))
                    g.FillRectangle(b, rect);

            }

            g.Clip = oldClip;
        }

        //draw a border (for straight only)
        if (control.BorderStyle == BorderStyle.None)
            return;

        C1DockingTabPage page = control.SelectedTab;
        // With no selected tab, the Disabled border color is used.
        CaptionState state = (page == null) ? CaptionState.Disabled : page.GetCaptionState();
        Color borderColor = Style.BorderColor[state];

        // With rounded outer corners the border is a filled rounded path, and the per-side logic
        // below is skipped.
        if (cornersOuter != 0)
        {
            if (borderColor != Color.Empty)
                this.FillCornerBorder(g, rect, borderColor, cornersOuter);
            return;
        }

        ButtonBorderStyle top, right, bottom, left;
        // With no tab strip shown (no visible tabs, or one with ShowSingleTab false), FixedSingle
        // draws all four sides and other styles draw only bottom and left.
        int tabCount = control.TabPages.VisibleCount;
        if (tabCount == 0 || (tabCount == 1 && control.ShowSingleTab == false))
        {
            if (control.BorderStyle == BorderStyle.FixedSingle)
            {
                const ButtonBorderStyle styleSolid = ButtonBorderStyle.Solid;
                left = styleSolid;
                bottom = styleSolid;
                right = styleSolid;
                top = styleSolid;
            }
            else
            {
                top = right = ButtonBorderStyle.None;
                bottom = left = ButtonBorderStyle.Solid;
            }
        }
        else if (control.BorderStyle == BorderStyle.FixedSingle)
        {
            // With tabs shown, FixedSingle leaves out one side chosen by alignment: top for Left,
            // right for Top, bottom for Right, left for Bottom.
            top = (control.Alignment == TabAlignment.Left) ? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
            right = (control.Alignment == TabAlignment.Top) ? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
            bottom = (control.Alignment == TabAlignment.Right) ? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
            left = (control.Alignment == TabAlignment.Bottom) ? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
        }
        else
        {
            // Other border styles never draw top or right, and also drop bottom for Right
            // alignment and left for Bottom alignment.
            top = right = ButtonBorderStyle.None;
            bottom = (control.Alignment == TabAlignment.Right) ? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
            left = (control.Alignment == TabAlignment.Bottom) ? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
        }

        // Fallback to the normal control border
        if (borderColor != Color.Empty)
        {
            // Each side is 1 pixel wide in the same color; sides set to None are left out.
            ControlPaint.DrawBorder(
                g,
                rect,
                borderColor, 1, top,
                borderColor, 1, right,
                borderColor, 1, bottom,
                borderColor, 1, left
            );
        }
    }

    /// <summary>
    /// The box is styled as hot when selected and never as pressed, while the glyph is tinted as
    /// pressed when selected and the mouse is down. Callers here pass the page's CloseTabOver flag
    /// as selected, so the button lights up on hover. drawBorders is not read.
    /// </summary>
    public void DrawTabCloseButton(C1DockingTab control, Graphics g, Rectangle rect, bool selected, bool drawBorders = true)
    {
        IBoxStyle box = GetButtonStyle(Style.TabArea.Button, this.DockingTab.Enabled, selected, false);

        // The brush is disposed after the box is drawn; the null-conditional call allows a style
        // that returns no brush.
        Brush background = box.GetBackgroundBrush(rect);
        _boxRenderer.DrawThemedBox(g, rect, background, box.BorderColor, Style.Corners.Button, true);
        background?.Dispose();

        DrawImageColored(g, rect, DockResources.CloseImage, control.DockingStyle.CloseImage, selected, selected && control.MouseIsDown, control.TabDrawer);
    }

    /// <summary>
    /// Unlike the close button, the box itself takes the pressed style while selected and the mouse
    /// is down.
    /// </summary>
    public void DrawTabListButton(C1DockingTab control, Graphics g, Rectangle rect, bool selected)
    {

        IBoxStyle box = GetButtonStyle(Style.TabArea.Button, this.DockingTab.Enabled, selected, selected && control.MouseIsDown);

        Brush background = box.GetBackgroundBrush(rect);
        _boxRenderer.DrawThemedBox(g, rect, background, box.BorderColor, Style.Corners.Button, true);
        background?.Dispose();

        DrawImageColored(g, rect, DockResources.ListImage, control.DockingStyle.ListImage, selected, selected && control.MouseIsDown, control.TabDrawer);
    }

    /// <summary>
    /// The left rect gets the previous arrow and the right rect the next arrow. drawBorders is
    /// passed on as the arrow's visible argument, which picks the scroll direction used for
    /// filling.
    /// </summary>
    public void DrawScrollButtons(C1DockingTab control, Graphics g,
                                  Rectangle leftRectTabControl, Rectangle rightRectTabControl,
                                  bool leftVisible, bool rightVisible, bool drawBorders)
    {
        DrawPreviousButton(control, g, leftRectTabControl, leftVisible, drawBorders);
        DrawNextButton(control, g, rightRectTabControl, rightVisible, drawBorders);
    }

    /// <summary>
    /// Draws the background first, using the master dock's Dock side for orientation, then the icon
    /// and label wherever their rects are not empty. hasCloseBtn is passed to the label as its vtab
    /// flag, which selects the vertical text format. top is not read.
    /// </summary>
    public void DrawUnpinnedTab(C1DockingTab control,
                                Graphics g,
                                C1DockingTabPage page,
                                int left,
                                int top,
                                bool hasCloseBtn)
    {
        // A page whose tab is hidden draws nothing.
        if (!page.TabVisible) return;

        //draw background
        this.DrawPageInCaption(g, page, ((Control)control.MasterDock).Dock);

        if (!page.ImageRect.IsEmpty)
            this.DrawTabIcon(control, g, page, page.ImageRect);

        if (!page.TextRect.IsEmpty)
            this.DrawUnpinnedTabLabel(control, g, page, page.TextRect, left, hasCloseBtn);
    }

    /// <summary>
    /// A TabShape set explicitly on the control wins over the style's TabShape when choosing the
    /// drawing path.
    /// </summary>
    public void DrawTab(C1DockingTab control, Graphics g, C1DockingTabPage page, int left, int top)
    {
        TabShape tabShape = control.ShouldSerializeTabShape() ? control.TabShape : Style.Tab.TabShape;

        if (tabShape == TabShape.Sloping)
        {
            DrawSlopingTab(control, g, page, left, top);
            return;
        }

        if (tabShape == TabShape.Office365)
        {
            DrawOffice365Tab(control, g, page, left, top);
            return;
        }

        // Only the first character is measured. Text is drawn only when TextRect is at least that
        // wide, so a tab too narrow for one letter shows no text at all. For example, a first
        // letter 11 px wide and an 8 px TextRect means no text is drawn.
        StringFormat format = control.GetTabStringFormat();
        Size fontSize = new Size();

        if (!string.IsNullOrEmpty(page.Text))
            fontSize = control.MeasureTextSize(page.Text.Substring(0, 1), g, format);

        // Paint order is box, image, text, close button, so each later layer covers the earlier
        // ones.
        DrawTabBorder(g, page);

        if (!page.ImageRect.IsEmpty)
            this.DrawTabImage(control, g, page, page.ImageRect, left, top);

        if (!page.TextRect.IsEmpty && page.Text != null)
        {
            if (page.TextRect.Width >= fontSize.Width)
                this.DrawTabText(control, g, page, page.TextRect);
        }

        // The close button is drawn last so it sits on top of the text.
        if (!page.CloseTabRect.IsEmpty && page.CanShowCloseBox)
            this.DrawTabCloseButton(control, g, page.CloseTabRect, page.CloseTabOver, page.IsSelected);
    }

    /// <summary>
    /// Only selected or hot tabs get a box, drawn without the edge. Every other tab gets a
    /// separator, unless it is the last tab or the next tab is hot or selected, because that
    /// neighbour's box already marks the boundary. left is used as the page's index.
    /// </summary>
    public void DrawOffice365Tab(C1DockingTab control, Graphics g, C1DockingTabPage page, int left, int top)
    {
        StringFormat format = control.GetTabStringFormat();
        Size fontSize = new Size();

        if (!string.IsNullOrEmpty(page.Text))
            fontSize = control.MeasureTextSize(page.Text.Substring(0, 1), g, format);

        if (page.IsSelected || page.IsHot)
            DrawTabBorder(g, page, false);
        //Draw Separator
        else if (control.TabPages.Count != left + 1)
        {
            if (!(control.TabPages[left + 1].IsHot || control.TabPages[left + 1].IsSelected))
                DrawSeperator(g, page);
        }

        if (!page.ImageRect.IsEmpty)
            this.DrawTabImage(control, g, page, page.ImageRect, left, top);

        if (!page.TextRect.IsEmpty && page.Text != null)
        {
            if (page.TextRect.Width >= fontSize.Width)
                this.DrawTabText(control, g, page, page.TextRect);
        }

        if (!page.CloseTabRect.IsEmpty && page.CanShowCloseBox)
            this.DrawTabCloseButton(control, g, page.CloseTabRect, page.CloseTabOver, page.IsSelected);
    }
    /// <summary>
    /// Uses the same margin-shrunk bounds as DrawTabBorder, then has BoxRenderer draw a divider
    /// oriented by the docking tab's alignment and right-to-left setting.
    /// </summary>
    private void DrawSeperator(Graphics g, C1DockingTabPage page)
    {
        var tabStyle = this.GetTabStyle(page);
        Color borderColor = tabStyle.BorderColor;

        // The caption border color is used only for selected pages; an unselected page with an
        // empty border color passes Color.Empty to the divider.
        if (borderColor == Color.Empty && page.IsSelected)
            borderColor = this.Style.BorderColor[page.GetCaptionState()];

        Rectangle bounds = page.TabRect;
        Point tabRectMargin = tabStyle.TabMargin;
        // Margin X applies along the strip and Y across it. Left shifts right by Y and down by X,
        // Top shifts by (X, Y), and Right and Bottom only shrink. For example, margin (2, 3), Top
        // alignment and rect (0, 0, 80, 24) give (2, 3, 78, 21).
        if (tabRectMargin != Point.Empty)
            switch (page.Owner.Alignment)
            {
                case TabAlignment.Left:
                    bounds = new Rectangle(bounds.X + tabRectMargin.Y, bounds.Y + tabRectMargin.X, bounds.Width - tabRectMargin.Y, bounds.Height - tabRectMargin.X);
                    break;
                case TabAlignment.Right:
                    bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width - tabRectMargin.Y, bounds.Height - tabRectMargin.X);
                    break;
                case TabAlignment.Bottom:
                    bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width - tabRectMargin.X, bounds.Height - tabRectMargin.Y);
                    break;
                default:
                    bounds = new Rectangle(bounds.X + tabRectMargin.X, bounds.Y + tabRectMargin.Y, bounds.Width - tabRectMargin.X, bounds.Height - tabRectMargin.Y);
                    break;
            }
        _boxRenderer.DrawThemedDivider(g, bounds, borderColor, this.DockingTab.Alignment, this.DockingTab.RightToLeft);
    }

    /// <summary>
    /// The tab whose index left equals SelectedIndex gets the enlarged selected shape; the rest get
    /// the plain shape. Image, text and close button are drawn afterwards on both.
    /// </summary>
    public void DrawSlopingTab(C1DockingTab control,
                               Graphics g,
                               C1DockingTabPage page,
                               int left,
                               int top)
    {
        StringFormat format = control.GetTabStringFormat();
        Size fontSize = new Size();

        if (!string.IsNullOrEmpty(page.Text))
            fontSize = control.MeasureTextSize(page.Text.Substring(0, 1), g, format);

        if (left == control.SelectedIndex)
            DrawSelectedTabShape(control, g, page, left == top);
        else
            DrawUnselectedTabShape(control, g, page, left, top);

        if (!page.ImageRect.IsEmpty)
            this.DrawTabImage(control, g, page, page.ImageRect, left, top);

        if (!page.TextRect.IsEmpty && page.Text != null)
        {
            if (page.TextRect.Width >= fontSize.Width)
                this.DrawTabText(control, g, page, page.TextRect);
        }

        if (!page.CloseTabRect.IsEmpty && page.CanShowCloseBox)
            this.DrawTabCloseButton(control, g, page.CloseTabRect, page.CloseTabOver, page.IsSelected);
    }

    /// <summary>
    /// Enlarges the rect toward the page area: 2 px for Top and Left, or 1 px for Bottom and Right
    /// with the origin moved back 1 px, so the selected tab joins the content. isSelected is not
    /// read.
    /// </summary>
    protected void DrawSelectedTabShape(C1DockingTab control, Graphics g, C1DockingTabPage page, bool isSelected)
    {
        var tabStyle = this.GetTabStyle(page);
        Color borderColor = tabStyle.BorderColor;

        if (borderColor == Color.Empty && page.IsSelected)
            borderColor = this.Style.BorderColor[page.GetCaptionState()];

        Brush background = this.GetBackgroundBrush(page, tabStyle);

        Rectangle rc = page.TabRect;
        int tabShapeParam;
        switch (control.Alignment)
        {
            case TabAlignment.Top:
                rc.Height += 2;
                break;

            case TabAlignment.Left:
                rc.Width += 2;
                break;

            case TabAlignment.Bottom:
                rc.Height += 1;
                rc.Y -= 1;
                break;

            case TabAlignment.Right:
                rc.Width += 1;
                rc.X -= 1;
                break;
        }

        // tabShapeParam is the tab's thickness across the strip; CreatePageHorizontalPath uses it
        // as the upper bound for the slope width.
        tabShapeParam = (control.Alignment == TabAlignment.Top || control.Alignment == TabAlignment.Bottom)
                            ? rc.Height
                            : rc.Width;
        var path = CreatePageHorizontalPath(control, rc, tabShapeParam);
        g.FillPath(background, path);

        // The outline is stroked with a half-pixel pen over the fill.
        using (var pen = new Pen(borderColor, 0.5f))
            g.DrawPath(pen, path);
    }

    /// <summary>
    /// Same as DrawSelectedTabShape but the rect is not enlarged. left and top are not read.
    /// </summary>
    protected void DrawUnselectedTabShape(C1DockingTab control, Graphics g, C1DockingTabPage page, int left, int top)
    {
        var tabStyle = this.GetTabStyle(page);
        Color borderColor = tabStyle.BorderColor;

        if (borderColor == Color.Empty && page.IsSelected)
            borderColor = this.Style.BorderColor[page.GetCaptionState()];

        Brush background = this.GetBackgroundBrush(page, tabStyle);

        Rectangle rc = page.TabRect;

        int tabShapeParam = (control.Alignment == TabAlignment.Top ||
                             control.Alignment == TabAlignment.Bottom)
                                ? rc.Height
                                : rc.Width;

        tabShapeParam += 2;

        var path = CreatePageHorizontalPath(control, rc, tabShapeParam);
        g.FillPath(background, path);

        using (var pen = new Pen(borderColor, 0.5f))
            g.DrawPath(pen, path);
    }

    /// <summary>
    /// Builds an open three-sided outline. From the strip-side base, a straight slope rises and a
    /// small Bezier rounds it into the outer edge. The outer edge runs to a 6 px quarter arc at the
    /// far corner, and the far side returns to the base. FillPath closes it along the base.
    /// </summary>
    private GraphicsPath CreatePageHorizontalPath(C1DockingTab control, Rectangle bounds, int height)
    {
        Point topLeft = new Point(bounds.Left, bounds.Top);
        Point bottomLeft = new Point(bounds.Left, bounds.Bottom);
        Point topRight = new Point(bounds.Right, bounds.Top);
        Point bottomRight = new Point(bounds.Right, bounds.Bottom);

        // hor is the tab's length along the strip and ver its thickness across it.
        int hor = (control.Alignment == TabAlignment.Top || control.Alignment == TabAlignment.Bottom)
                      ? bounds.Width
                      : bounds.Height;

        // The slope width is clamped to a third of the length, then to half the thickness. For a
        // Top tab 90x24 with height 24: hor / 3 = 30 keeps 24, then ver = 12 cuts it to 12.
        if (height > hor / 3)
            height = hor / 3;

        int ver = (control.Alignment == TabAlignment.Top || control.Alignment == TabAlignment.Bottom)
                      ? bounds.Height
                      : bounds.Width;

        ver /= 2;
        if (height > ver) height = ver;

        // indentShape is the inset where the Bezier meets the straight lines; beziercircleBias is
        // the diameter of the far-corner arc.
        int indentShape = 2;
        int beziercircleBias = 6;

        GraphicsPath path = new GraphicsPath();

        switch (control.Alignment)
        {
            case TabAlignment.Top:
                {
                    int xLeft1 = bottomLeft.X;
                    int yLeft1 = bottomLeft.Y;
                    // xLeft2 holds a y level, 2 px below the top. Tracing rect (0, 0, 90, 24) with
                    // height 12: xLeft = min(0 + 22 / 2, 0 + 12 - 2) = 10. The path is line
                    // (0,24)-(10,2), Bezier to (14,0), line to (84,0), arc in (84,0,6,6) ending at
                    // (90,3), and line down to (90,24).
                    int xLeft2 = topLeft.Y + indentShape;
                    int xLeft = Math.Min(xLeft1 + (yLeft1 - xLeft2) / 2, topLeft.X + height - indentShape);
                    int yLeft = xLeft2;

                    int xRight = topRight.X -beziercircleBias;
                    int yRight = topRight.Y;

                    path.AddLine(xLeft1, yLeft1, xLeft, yLeft);
                    path.AddBezier(xLeft, yLeft, topLeft.X + height - indentShape/2, topLeft.Y + indentShape/2, topLeft.X + height, topLeft.Y + indentShape/4, topLeft.X + height + indentShape, topLeft.Y);
                    path.AddLine(topLeft.X + height + indentShape, topLeft.Y, xRight, yRight);
                    path.AddArc(new Rectangle(xRight , yRight, beziercircleBias, beziercircleBias), 270, 90);
                    path.AddLine(topRight.X , topRight.Y + beziercircleBias/2, bottomRight.X, bottomRight.Y);
                    break;
                }
            // The same construction turned for a strip on the left: it starts at bottom-right,
            // slopes toward the bottom-left end, runs up the left edge to an arc at the top-left
            // corner, and ends along the top.
            case TabAlignment.Left:
                {
                    int xTop1 = bottomRight.X;
                    int yTop1 = bottomRight.Y;
                    int xTop2 = bottomLeft.X + indentShape;
                    int yTop = Math.Max(yTop1 + (xTop2 - xTop1) / 2, bottomLeft.Y - height + indentShape);

                    int xRight = topLeft.X;
                    int yRight = topLeft.Y + beziercircleBias / 2;

                    path.AddLine(xTop1, yTop1, xTop2, yTop);
                    path.AddBezier(xTop2, yTop, bottomLeft.X + indentShape/2, bottomLeft.Y - height + indentShape/2, bottomLeft.X + indentShape/4, bottomLeft.Y - height, bottomLeft.X, bottomLeft.Y - height - indentShape);
                    path.AddLine(bottomLeft.X, bottomLeft.Y - height - indentShape, xRight, yRight);
                    path.AddArc(new Rectangle(xRight, topLeft.Y, beziercircleBias, beziercircleBias), 180, 90);
                    path.AddLine(topLeft.X+beziercircleBias/2, topLeft.Y, topRight.X, topRight.Y);
                    break;
                }
            // Top points are moved down 1 px. The path starts at top-right, goes down to an arc at
            // bottom-right, runs along the bottom, curves through the Bezier and slopes up to
            // top-left.
            case TabAlignment.Bottom:
                {
                    topLeft.Y += 1;
                    topRight.Y += 1;

                    path.AddLine(topRight.X, topRight.Y, bottomRight.X, bottomRight.Y - beziercircleBias / 2);
                    path.AddArc(new Rectangle(bottomRight.X - beziercircleBias, bottomRight.Y - beziercircleBias, beziercircleBias, beziercircleBias), 0, 90);
                    path.AddLine(bottomRight.X - beziercircleBias / 2, bottomRight.Y, bottomLeft.X + height + indentShape, bottomLeft.Y);

                    int yLn1 = bottomLeft.Y - indentShape;
                    int xLn1 = topLeft.X;
                    int yLn2 = topLeft.Y;

                    int xLn = Math.Min(xLn1 - (yLn2 - yLn1) / 2, bottomLeft.X + height - indentShape);
                    int yLn = yLn1;

                    path.AddBezier(bottomLeft.X + height + indentShape, bottomLeft.Y, bottomLeft.X + height, bottomLeft.Y - indentShape/4, bottomLeft.X + height -indentShape/2, bottomLeft.Y - indentShape/2, xLn, yLn);
                    path.AddLine(xLn, yLn, xLn1, yLn2);

                    break;
                }
            // Left points are moved right 1 px. The slope sits at the top-right end, the right
            // edge runs down to an arc at bottom-right, and the path ends along the bottom.
            case TabAlignment.Right:
                {
                    topLeft.X += 1;
                    bottomLeft.X += 1;

                    int xTl1 = topLeft.X;
                    int yTl1 = topLeft.Y;
                    int xTl2 = topRight.X - indentShape;
                    int yTl = Math.Min(yTl1 + (xTl2 - xTl1) / 2, topRight.Y + height - indentShape);

                    path.AddLine(xTl1, yTl1, xTl2, yTl);
                    path.AddBezier(xTl2, yTl, topRight.X - indentShape/2, topRight.Y + height - indentShape/2, topRight.X - indentShape/4, topRight.Y + height, topRight.X, topRight.Y + height + indentShape);
                    path.AddLine(topRight.X, topRight.Y + height + indentShape, bottomRight.X, bottomRight.Y - beziercircleBias/2);
                    path.AddArc(new Rectangle(bottomRight.X - beziercircleBias, bottomRight.Y - beziercircleBias, beziercircleBias, beziercircleBias), 0, 90);
                    path.AddLine(bottomRight.X - beziercircleBias/2, bottomRight.Y, bottomLeft.X, bottomLeft.Y);
                    break;
                }
        }

        return path;
    }

    /// <summary>
    /// dock is not read; the border is the same as for DrawTabBorder.
    /// </summary>
    public void DrawTabBorderForDock(C1DockingTab control,
                                     Graphics g,
                                     Rectangle clientRect,
                                     DockStyle dock)
    {
        this.DrawTabBorder(control, g, clientRect);
    }

    public void DrawFocusFrame(Graphics g, Rectangle rect)
    {
        ControlPaint.DrawFocusRectangle(g, rect);
    }

    /// <summary>
    /// Draws the one line between the tabs strip and the page, on the strip's side. With rounded
    /// outer corners, each end is shortened by the radius and the Right and Bottom lines move in 1
    /// px. For example, radius 4, Top alignment and client (0, 30, 200, 100) give (4,30)-(196,30).
    /// </summary>
    public void DrawTabBorderLine(C1DockingTab control, Graphics g, Rectangle clientRect, Rectangle tabsViewRect)
    {
        C1DockingTabPage page = control.SelectedTab;
        CaptionState state = (page == null) ? CaptionState.Disabled : page.GetCaptionState();
        Color borderColor = Style.BorderColor[state];
        if (borderColor == Color.Empty)
            return;

        Point start, end;
        int cornersOuter = control.DockingStyle.Corners.Outer;
        int offset = cornersOuter > 0 ? 1 : 0;
        switch (control.Alignment)
        {
            case TabAlignment.Left:
                start = new Point(clientRect.Left, clientRect.Top + cornersOuter);
                end = new Point(clientRect.Left, clientRect.Bottom - cornersOuter);
                break;
            case TabAlignment.Right:
                start = new Point(clientRect.Right - offset, clientRect.Top + cornersOuter);
                end = new Point(clientRect.Right - offset, clientRect.Bottom - cornersOuter);
                break;
            case TabAlignment.Top:
                start = new Point(clientRect.Left + cornersOuter, clientRect.Top);
                end = new Point(clientRect.Right - cornersOuter, clientRect.Top);
                break;
            default:
                start = new Point(clientRect.Left + cornersOuter, clientRect.Bottom - offset);
                end = new Point(clientRect.Right - cornersOuter, clientRect.Bottom - offset);
                break;
        }

        using (var pen = new Pen(borderColor))
            g.DrawLine(pen, start, end);
    }

    /// <summary>
    /// Fills only the tabs view rect. It is skipped when the docking tab has a background image, so
    /// the image shows through, and also for empty or transparent colors.
    /// </summary>
    public void FillTabBackground(C1DockingTab control, Graphics g, Rectangle clientRect, Rectangle dockingViewRect)
    {
        if (!this.DockingTab.HasBackgroundImage)
        {
            Color backColor = this.GetTabAreaColor(control);
            if (!backColor.IsEmpty && backColor != Color.Transparent)
            {
                using (var b = new SolidBrush(backColor))
                    g.FillRectangle(b, dockingViewRect);
            }
        }
    }

    /// <summary>
    /// The box border is left out when the style's TabShape is Office365. visible is used as the
    /// hot flag, and pressed also needs the mouse down.
    /// </summary>
    public void DrawPreviousButton(C1DockingTab control,
                                   Graphics g,
                                   Rectangle rect,
                                   bool visible,
                                   bool drawBorders)
    {
        IBoxStyle box = GetButtonStyle(Style.TabArea.Button, this.DockingTab.Enabled, visible, visible && control.MouseIsDown);
        Brush background = box.GetBackgroundBrush(rect);

        bool needDrawBorder = (Style.Tab.TabShape != TabShape.Office365);

        _boxRenderer.DrawThemedBox(g, rect, background, box.BorderColor, Style.Corners.Button, needDrawBorder);
        background?.Dispose();

        using (var fore = new SolidBrush(box.ForeColor))
        using (var pen = new Pen(fore))
            DrawScrollArrow(control, g, rect, pen, fore, drawBorders);
    }

    /// <summary>
    /// Mirror of DrawPreviousButton, drawing the next-direction arrow.
    /// </summary>
    public void DrawNextButton(C1DockingTab control,
                               Graphics g,
                               Rectangle rect,
                               bool visible,
                               bool drawBorders)
    {
        IBoxStyle box = GetButtonStyle(Style.TabArea.Button, this.DockingTab.Enabled, visible, visible && control.MouseIsDown);
        Brush background = box.GetBackgroundBrush(rect);

        bool needDrawBorder = (Style.Tab.TabShape != TabShape.Office365);

        _boxRenderer.DrawThemedBox(g, rect, background, box.BorderColor, Style.Corners.Button, needDrawBorder);
        background?.Dispose();

        using (var fore = new SolidBrush(box.ForeColor))
        using (var pen = new Pen(fore))
            DrawScrollArrowReversed(control, g, rect, pen, fore, drawBorders);
    }

    /// <summary>
    /// Vertical strips get a 9x5 up-pointing triangle and horizontal strips a 5x9 left-pointing
    /// one, centered in rect. The triangle is filled when scrolling in the tested direction is
    /// possible and outlined otherwise. For horizontal strips, visible selects whether
    /// CanScrollRight or CanScrollLeft is tested.
    /// </summary>
    internal static void DrawScrollArrow(C1DockingTab control, Graphics g, Rectangle rect, Pen pen, Brush br, bool visible)
    {
        Point[] ptLeft;
        Rectangle leftRectTriangle;
        if (!control.IsHorizontal)
        {
            // Centering example: a 17x17 rect at (0,0) gives the triangle box (4, 6, 9, 5), from
            // (17 - 9) / 2 and (17 - 5) / 2.
            leftRectTriangle = new Rectangle(rect.Left + (rect.Width - 9) / 2, rect.Top + (rect.Height - 5) / 2, 9, 5);
            ptLeft = DockResources.ScrollArrowTopPoints(leftRectTriangle);

            if (control.CanScrollLeft())
                g.FillPolygon(br, DockResources.ScrollArrowTopPoints(leftRectTriangle));
            else
                g.DrawPolygon(pen, DockResources.ScrollArrowTopPoints(leftRectTriangle));
        }
        else
        {
            leftRectTriangle = new Rectangle(rect.Left + (rect.Width - 5) / 2, rect.Top + (rect.Height - 9) / 2, 5, 9);
            ptLeft = DockResources.ScrollArrowLeftPoints(leftRectTriangle);
            if (visible)
            {
                if (control.CanScrollRight())
                    g.FillPolygon(br, ptLeft);
                else
                    g.DrawPolygon(pen, ptLeft);

            }
            else
            {
                if (control.CanScrollLeft())
                    g.FillPolygon(br, ptLeft);
                else
                    g.DrawPolygon(pen, ptLeft);
            }

        }

        g.DrawPolygon(pen, ptLeft);

        if (visible)
        {
            if (control.CanScrollRight())
                g.FillPolygon(br, ptLeft);
        }
        else
        {
            if (control.CanScrollLeft())
                g.FillPolygon(br, ptLeft);
        }
    }

    /// <summary>
    /// Mirror of DrawScrollArrow: down- and right-pointing triangles, with the roles of
    /// CanScrollLeft and CanScrollRight swapped.
    /// </summary>
    internal static void DrawScrollArrowReversed(C1DockingTab control, Graphics g, Rectangle rect, Pen pen, Brush br, bool visible)
    {
        Point[] ptRight;
        Rectangle rightRectTriangle;
        if (!control.IsHorizontal)
        {
            rightRectTriangle = new Rectangle(rect.Left + (rect.Width - 9) / 2, rect.Top + (rect.Height - 5) / 2, 9, 5);
            ptRight = DockResources.ScrollArrowBottomPoints(rightRectTriangle);
            if (control.CanScrollRight())
                g.FillPolygon(br, DockResources.ScrollArrowBottomPoints(rightRectTriangle));
            else
                g.DrawPolygon(pen, DockResources.ScrollArrowBottomPoints(rightRectTriangle));
        }
        else
        {
            rightRectTriangle = new Rectangle(rect.Left + (rect.Width - 5) / 2, rect.Top + (rect.Height - 9) / 2, 5, 9);
            ptRight = DockResources.ScrollArrowRightPoints(rightRectTriangle);

            if (visible)
            {
                if (control.CanScrollLeft())
                    g.FillPolygon(br, ptRight);
                else
                    g.DrawPolygon(pen, ptRight);
            }
            else
            {
                if (control.CanScrollRight())
                    g.FillPolygon(br, ptRight);
                else
                    g.DrawPolygon(pen, ptRight);
            }
        }

        g.DrawPolygon(pen, ptRight);

        if (visible)
        {
            if (control.CanScrollLeft())
                g.FillPolygon(br, ptRight);
        }
        else
        {
            if (control.CanScrollRight())
                g.FillPolygon(br, ptRight);
        }
    }

    #region Draw Images / Text / Pins

    /// <summary>
    /// Draws the caption text.
    /// </summary>
    private void DrawCaptionText(Graphics g,
                                 IDockingTabPage page,
                                 CaptionState state)
    {
        // Right-to-left picks DockResources' Far format and otherwise its Near format; font and
        // color come from the caption style for this state.
        var textRect = page.CaptionTextRect;

        var stringFormat = (this.DockingTab.RightToLeft ? DockResources.CenteredFarTextFormat : DockResources.CenteredNearTextFormat);
        var captionStyle = this.DockingTab.Style.Caption[state];

        using (var textBrush = new SolidBrush(captionStyle.ForeColor))
            g.DrawString(page.CaptionText, captionStyle.Font, textBrush, textRect, stringFormat);
    }

    private void DrawCaptionTrail(Graphics g,
                                  C1DockingTabPage page,
                                  CaptionState state)
    {
        // Skipped for an empty trail rect or no trail image. A rect taller than the image is cut
        // to the image height and centered: height 20 with an 8 px image gives an offset of 6 and
        // height 8.
        var trailRect = page.CaptionTrailRect;
        var trailImage = this.DockingTab.Style.Caption[state].TrailImage;

        if (trailRect.Height <= 0 || trailRect.Width <= 0 || trailImage == null)
            return;

        var trailSize = trailImage.Size;
        if (trailRect.Height > trailSize.Height)
        {
            int yOffset = (trailRect.Height - trailSize.Height) / 2;
            trailRect = new Rectangle(trailRect.Left, trailRect.Top + yOffset,
                                      trailRect.Width, trailSize.Height);
        }

        // The tile is painted into an offscreen bitmap from (0,0), so the pattern starts at the
        // trail's own corner. A TextureBrush used directly on g would tile from the graphics
        // origin.
        using (var trailBitmap = new Bitmap(trailRect.Width, trailRect.Height))
        using (var trailGraphics = Graphics.FromImage(trailBitmap))
        using (var trailBrush = new TextureBrush(trailImage, WrapMode.Tile))
        {
            trailGraphics.FillRectangle(trailBrush, new Rectangle(new Point(), trailRect.Size));
            g.DrawImage(trailBitmap, trailRect);
        }
    }

    /// <summary>
    /// The ImageList's transparent color is used only when the page uses ImageIndex and the control
    /// has an ImageList. FitImage can change imageBounds through ref, and nothing is drawn when it
    /// returns null or empty bounds.
    /// </summary>
    protected virtual void DrawTabImage(C1DockingTab control, Graphics g, C1DockingTabPage tabPage, Rectangle bounds, int left, int top)
    {
        Rectangle imageBounds = bounds;
        Color transparentColor = tabPage.ImageIndex >= 0 && control.ImageList != null ? control.ImageList.TransparentColor : Color.Empty;
        Image image = ImageHelper.FitImage(tabPage.Image, transparentColor, ref imageBounds);

        if (image != null && !imageBounds.IsEmpty)
            g.DrawImage(image, imageBounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
    }

    /// <summary>
    /// vtab picks the vertical format, and Alignment is set on every call from the unpinned style,
    /// replacing whatever the format held. i is not read.
    /// </summary>
    protected virtual void DrawUnpinnedTabLabel(C1DockingTab control, Graphics g, C1DockingTabPage tabPage, Rectangle bounds, int i, bool vtab)
    {
        if (bounds.IsEmpty) return;

        StringFormat format = vtab ? DockResources.CenteredVerticalTextFormat : DockResources.CenteredHorizontalTextFormat;
        format.Alignment = Style.Unpinned.TextAlignment;

        string text = tabPage.Text;
        Font font = control.Font;
        using (SolidBrush brush = new SolidBrush(this.GetUnpinnedTabStyle(tabPage).ForeColor))
            DrawString(g, text, font, brush, bounds, format);
    }

    /// <summary>
    /// Glyph for tab-area buttons, colored by the tab-area button style for the hot and pressed
    /// flags, with enabled always true. A custom image is tinted through the cache; otherwise the
    /// default image is recolored by ImageStore, which can change imageBounds through ref.
    /// </summary>
    private void DrawImageColored(Graphics g, Rectangle imageBounds, Image defaultImage, Image image, bool isHot, bool isPressed, ImageCache imageCache)
    {
        var box = GetButtonStyle(Style.TabArea.Button, true, isHot, isPressed);
        if (image == null)
        {
            DockResources.DrawImage(g, ImageStore.GetImage(defaultImage, Color.Transparent, box.ForeColor, ref imageBounds), imageBounds, false);
            return;
        }

        DockResources.DrawImage(g, imageCache.GetTintedImage(image, box.ForeColor, true), imageBounds, false);
    }

    /// <summary>
    /// Glyph for caption buttons, colored by the caption style's fore color for the page's caption
    /// state rather than by a button style.
    /// </summary>
    private void DrawImageColored(C1DockingTabPage page, Graphics g, Rectangle imageBounds, Image defaultImage, Image image, ImageCache imageCache)
    {
        var captionState = page.GetCaptionState();
        var foreColor = GetCaptionStyle(page, captionState).ForeColor;

        if (image == null)
        {
            DockResources.DrawImage(g, ImageStore.GetImage(defaultImage, Color.Transparent, foreColor, ref imageBounds), imageBounds, false);
            return;
        }

        DockResources.DrawImage(g, imageCache.GetTintedImage(image, foreColor, true), imageBounds, false);

    }

    #endregion

    #region Draw Borders

    /// <summary>
    /// Border color falls back to the caption border only for selected pages. The rect is shrunk by
    /// the style margin as in DrawSeperator. With rounded outer corners, Right and Bottom tabs move
    /// 1 px toward the page, matching the 1 px inset of DrawTabBorderLine. edge is passed through
    /// to the box renderer.
    /// </summary>
    private void DrawTabBorder(Graphics g, C1DockingTabPage page, bool edge = true)
    {
        ITabStyle style = GetTabStyle(page);
        Color borderColor = style.BorderColor;

        if (borderColor == Color.Empty && page.IsSelected)
            borderColor = this.Style.BorderColor[page.GetCaptionState()];

        var background = this.GetBackgroundBrush(page, style);

        var rect = page.TabRect;
        var tabRectMargin = style.TabMargin;
        if (tabRectMargin != Point.Empty)
            switch (page.Owner.Alignment)
            {
                case TabAlignment.Left:
                    rect = new Rectangle(rect.X + tabRectMargin.Y, rect.Y + tabRectMargin.X, rect.Width - tabRectMargin.Y, rect.Height - tabRectMargin.X);
                    break;
                case TabAlignment.Right:
                    rect = new Rectangle(rect.X, rect.Y, rect.Width - tabRectMargin.Y, rect.Height - tabRectMargin.X);
                    break;
                case TabAlignment.Bottom:
                    rect = new Rectangle(rect.X, rect.Y, rect.Width - tabRectMargin.X, rect.Height - tabRectMargin.Y);
                    break;
                default:
                    rect = new Rectangle(rect.X + tabRectMargin.X, rect.Y + tabRectMargin.Y, rect.Width - tabRectMargin.X, rect.Height - tabRectMargin.Y);
                    break;
            } // if margin


        // Reads the style's TabShape, so an Office365 style suppresses the box border even when
        // the control sets another shape.
        bool needDrawBorder = (Style.Tab.TabShape != TabShape.Office365);

        if (page.Owner.DockingStyle.Corners.Outer > 0)
            switch (page.Owner.Alignment)
            {
                case TabAlignment.Right:
                    rect.X -= 1;
                    break;
                case TabAlignment.Bottom:
                    rect.Y -= 1;
                    break;
            }

        _boxRenderer.DrawThemedBox(g, rect,
            background, borderColor,
            style.BorderColor2,
            style.BorderColor3,
            GetCornerRadius(page.Owner),
            this.DockingTab.Alignment, edge, needDrawBorder);

        // The brush from GetBackgroundBrush is disposed here after drawing.
        background?.Dispose();
    }

    /// <summary>
    /// Only when the style is Office365 and the page is selected is the rect stretched toward the
    /// docked edge, with the dock side also giving the alignment passed to the box renderer. For
    /// example, Right dock with rect (5, 0, 20, 60) becomes (0, 0, 25, 60); Bottom sets Y to 0 and
    /// adds 2 to the height.
    /// </summary>
    private void DrawPageInCaption(Graphics g,
                                   IDockingTabPage page,
                                   DockStyle dock)
    {
        var tabStyle = this.GetUnpinnedTabStyle(page);
        Rectangle rect = page.TabRect;

        bool needDrawBorder = (Style.Tab.TabShape != TabShape.Office365);
        bool selected = page.Selected && !needDrawBorder;
        Rectangle rectTmp = rect;
        var background = tabStyle.GetBackgroundBrush(rect);

        TabAlignment za;
        switch (dock)
        {
            case DockStyle.Top:
                za = TabAlignment.Top;
                rectTmp.Height += 2;
                break;
            case DockStyle.Right:
                za = TabAlignment.Right;
                rectTmp.Width += rectTmp.X;
                rectTmp.X = 0;
                break;
            case DockStyle.Left:
                za = TabAlignment.Left;
                rectTmp.Width += 2;
                break;
            default: // Bottom
                za = TabAlignment.Bottom;
                rectTmp.Height += 2;
                rectTmp.Y = 0;
                break;
        }
        if (selected) rect = rectTmp;

        _boxRenderer.DrawThemedBox(g, rect,
            background, tabStyle.BorderColor,
            tabStyle.BorderColor2,
            tabStyle.BorderColor3,
            Style.Corners.Unpinned, za, selected, true);

        background?.Dispose();
    }

    /// <summary>
    /// The caption box always uses Top alignment, no secondary border colors and the
    /// Corners.Caption radius; the using block disposes the brush.
    /// </summary>
    private void DrawCaptionBackground(Graphics g,
                                       IDockingTabPage page,
                                       CaptionState state)
    {
        var captionStyle = GetCaptionStyle(page, state);

        using (var background = captionStyle.GetBackgroundBrush(page.CaptionRect))
            _boxRenderer.DrawThemedBox(g, page.CaptionRect,
                background, captionStyle.BorderColor,
                Color.Empty,
                Color.Empty,
                Style.Corners.Caption,
                TabAlignment.Top, false, true);
    }
    #endregion //Draw Borders

    #region Tab Content

    /// <summary>
    /// Same image fitting as DrawTabImage but private and not virtual; used for unpinned tabs.
    /// </summary>
    private void DrawTabIcon(C1DockingTab control, Graphics g, C1DockingTabPage tabPage, Rectangle bounds)
    {
        Rectangle imageBounds = bounds;
        Color transparentColor = tabPage.ImageIndex >= 0 && control.ImageList != null ? control.ImageList.TransparentColor : Color.Empty;
        Image image = ImageHelper.FitImage(tabPage.Image, transparentColor, ref imageBounds);

        if (image != null && !imageBounds.IsEmpty)
            g.DrawImage(image, imageBounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
    }

    /// <summary>
    /// Text alignment comes from the control when set there explicitly, otherwise from the style.
    /// Text is rotated for VerticalLeft, or for Auto with Left alignment, because &amp;&amp; binds
    /// tighter than ||. The bold font is used when the page is selected and SelectedTabBold is on.
    /// </summary>
    private void DrawTabText(C1DockingTab control, Graphics g, C1DockingTabPage tabPage, Rectangle bounds)
    {
        if (bounds.IsEmpty) return;

        StringFormat format = control.GetTabStringFormat();
        // This changes the format object returned by GetTabStringFormat.
        format.Alignment = control.ShouldSerializeTabTextAlignment() ? control.TabTextAlignment : Style.Tab.TextAlignment;

        string text = DockResources.TrimTabText(tabPage.Text, format);
        bool rotate = this.DockingTab.TextDirection == TabTextDirectionEnum.VerticalLeft || this.DockingTab.TextDirection == TabTextDirectionEnum.Auto && this.DockingTab.Alignment == TabAlignment.Left;

        ITabStyle tabStyle = this.GetTabStyle(tabPage);
        Font font = tabStyle.Font;
        if (tabPage.IsSelected && control.SelectedTabBold)
            font = control.BoldFont;

        GraphicsContainer container = null;
        // The graphics are centered on bounds and turned 180 degrees, and bounds are restated
        // around that centre. For example, (10, 20, 20, 80) becomes centre (20, 60) and bounds
        // (-10, -40, 20, 80). The EndContainer below undoes this and must stay paired with it.
        if (rotate)
        {
            container = this.GetContainerForText(g, bounds);
            bounds = new Rectangle(-bounds.Width / 2, -bounds.Height / 2, bounds.Width, bounds.Height);
        }

        using (SolidBrush brush = new SolidBrush(this.GetTabForeColor(tabPage, tabStyle)))
            this.DrawString(g, text, font, brush, bounds, format);

        if (rotate)
            g.EndContainer(container);
    }

    /// <summary>
    /// A selected page with a non-default selected color uses it; otherwise a non-default
    /// TabForeColor is used; otherwise the style's ForeColor. For example, a selected page with the
    /// default selected color but a custom TabForeColor gets the TabForeColor.
    /// </summary>
    private Color GetTabForeColor(C1DockingTabPage tabPage, ITabStyle tabStyle = null)
    {
        if (tabStyle == null)
            tabStyle = this.GetTabStyle(tabPage);

        Color newColor = Color.Empty;
        if (!tabPage.IsTabForeColorDefault)
            newColor = tabPage.TabForeColor;

        if (tabPage.IsSelected && !tabPage.IsTabForeColorSelectedDefault)
            newColor = tabPage.TabForeColorSelected;

        if (newColor != Color.Empty) return newColor;

        return tabStyle.ForeColor;
    }

    /// <summary>
    /// The caller must pass the returned container to EndContainer to undo the translation and
    /// rotation.
    /// </summary>
    private GraphicsContainer GetContainerForText(Graphics g, Rectangle bounds)
    {
        int centerX = bounds.X + bounds.Width / 2;
        int centerY = bounds.Y + bounds.Height / 2;

        GraphicsContainer container = g.BeginContainer();
        g.TranslateTransform(centerX, centerY);
        g.RotateTransform(180f);

        return container;
    }

    /// <summary>
    /// Only vertical text is changed. It measures how many characters fit, and if some are cut and
    /// more than 3 fit, the last fitting one becomes an ellipsis and trimming is turned off. For
    /// example, 10 characters with 6 fitting gives 5 characters plus "…". The Trimming set here
    /// stays on the passed format.
    /// </summary>
    private void DrawString(
        Graphics g, string s,
        Font font, Brush brush,
        Rectangle layoutRectangle,
        StringFormat format)
    {
        if ((format.FormatFlags & StringFormatFlags.DirectionVertical) != 0)
        {
            format.Trimming = StringTrimming.Character;

            int charactersFitted;
            int linesFilled;
            g.MeasureString(s, font, (SizeF)layoutRectangle.Size, format,
                            out charactersFitted, out linesFilled);
            string ellipsis = "…";
            if (charactersFitted < s.Length && charactersFitted > 3)
            {
                s = s.Substring(0, charactersFitted - 1) + ellipsis;
                format.Trimming = StringTrimming.None;
            }
        }
        DockResources.DrawString(g, s, font, brush, layoutRectangle, format);
    }

    #endregion

    #region Helpers

    /// <summary>
    /// When the page's color for its state equals page.BackColor, it counts as not customized and
    /// the style's brush sized to TabRect is used; otherwise a solid brush of the page's color is
    /// returned. DrawTabBorder disposes the brush it gets.
    /// </summary>
    private Brush GetBackgroundBrush(C1DockingTabPage page, ITabStyle style = null)
    {
        if (style == null)
            style = this.GetTabStyle(page);

        Color backColor = page.IsSelected ? page.TabBackColorSelected : page.TabBackColor;
        if (page.BackColor == backColor)
            return style.GetBackgroundBrush(page.TabRect);
        else
            return new SolidBrush(backColor);
    }

    /// <summary>
    /// The first match wins, in this order: disabled, pressed, selected and hot, selected, hot,
    /// normal. So a pressed selected tab uses Pressed.
    /// </summary>
    internal ITabStyle GetTabStyle(IDockingTabPage page)
    {
        if (!page.Enabled) return Style.Tab[State.Disabled];
        if (page.PressedTab) return Style.Tab[State.Pressed];
        if (page.Selected && page.HotTab) return Style.Tab[State.SelectedHot];
        if (page.Selected) return Style.Tab[State.Selected];
        if (page.HotTab) return Style.Tab[State.Hot];

        return Style.Tab[State.Normal];
    }
    /// <summary>
    /// Same order as GetTabStyle, but pressed comes from the docking tab's ElementPressed for any
    /// enabled page, and hot means the page is the docking tab's HotPage.
    /// </summary>
    internal ITabStyle GetUnpinnedTabStyle(IDockingTabPage page)
    {
        if (!page.Enabled) return Style.Unpinned[State.Disabled];
        if (this.DockingTab.ElementPressed) return Style.Unpinned[State.Pressed];
        if (this.DockingTab.HotPage == page && page.Selected) return Style.Unpinned[State.SelectedHot];
        if (page.Selected) return Style.Unpinned[State.Selected];
        if (this.DockingTab.HotPage == page) return Style.Unpinned[State.Hot];

        return Style.Unpinned[State.Normal];
    }
    /// <summary>
    /// page is not read; the style depends only on the caption state.
    /// </summary>
    internal ICaptionStyle GetCaptionStyle(IDockingTabPage page, CaptionState state)
    {
        return Style.Caption[state];
    }
    /// <summary>
    /// Button style taken from the caption style of the given state, with the page's Enabled flag
    /// deciding the disabled case.
    /// </summary>
    internal IBoxStyle GetCaptionButtonStyle(IDockingTabPage page, CaptionState state, bool hot, bool pressed)
    {
        var captionButStyle = Style.Caption[state];
        return GetButtonStyle(captionButStyle.Button, page.Enabled, hot, pressed);
    }

    #endregion

    #region Painting Helper Methods
    /// <summary>
    /// Picks a state by priority: disabled, then pressed, then hot, then normal. Buttons never use
    /// the Selected states. For example, enabled, hot and pressed together give Pressed.
    /// </summary>
    private IBoxStyle GetButtonStyle(IButtonStyles buts, bool enabled, bool hot, bool pressed)
    {
        State state = State.Normal;

        if (!enabled) state = State.Disabled;
        else if (pressed) state = State.Pressed;
        else if (hot) state = State.Hot;

        return buts[state];
    }
    #endregion

}
