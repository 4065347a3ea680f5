/*
 * Models a menu command that owns a list of command links and shows them as a popup bar. Most
 * appearance and behavior properties resolve in layers: the menu's own value first, then the bar
 * of the link that opened it, then the owning command holder, then a style-descriptor or system
 * default. Popup work such as opening, closing, hit-testing and invalidation is passed to a
 * MenuCommandAddIn built when the menu is constructed, and the explicit bar interface members
 * mostly forward to it. ThemeChanged reads theme keys into font, side caption, padding and
 * separator settings, then walks into every submenu, and the style descriptor is rebuilt whenever
 * the theme or holder changes. The shared C1CommandStack.CurrentStack is read to find the root
 * bar's master form, to redraw an open menu in design mode, and to close open popups on disposal.
 */
namespace C1.Win.Command {

  /// <summary>
  /// The menu is both a command (it inherits C1Command) and a bar (IBarInternal, IC1CommandBar), so
  /// the same object appears as an item in its parent's links and paints its own popup of links.
  /// </summary>
  [System.ComponentModel.Designer("C1.Win.Command.Design.C1CommandMenuDesigner")]
  [System.ComponentModel.DesignerCategory("Component")]
  [System.ComponentModel.DesignTimeVisible(false)]
  [System.ComponentModel.ToolboxItem(false)]
  [C1.Win.Command.Localization.C1Description("C1CommandMenu", "Represents a command with a submenu (collection of command links).")]
  public class C1CommandMenu : C1.Win.Command.C1Command, C1.Win.Command.IBarInternal, C1.Win.Command.IC1CommandBar, C1.Win.Command.IC1StyledControl, C1.Win.SuperTooltip.ISupportSuperTooltip, C1.Win.Themes.Shared.IC1ThemeControl, IThemeHost {
    /// <summary>
    /// Both constructors finish with InitializeMenu, so every instance gets its own add-in, link
    /// collections and side caption.
    /// </summary>
    public C1CommandMenu() {
      InitializeMenu();
    }

    /// <summary>
    /// base(source) handles the command-level copy, while InitializeMenu still creates new helper
    /// objects here rather than taking the source menu's instances.
    /// </summary>
    internal C1CommandMenu(C1CommandMenu source) : base(source) {
      InitializeMenu();
    }

    /// <summary>
    /// The add-in and link collections are created before the style descriptor because
    /// RecreateStyleDescriptor reaches the link collection, and the color getters read the
    /// descriptor it creates.
    /// </summary>
    private void InitializeMenu() {
      this.addIn = new MenuCommandAddIn(this);
      this.visibleLinks = new C1VisibleLinks(this);
      this.commandLinks = new C1CommandLinks(this);
      // The side caption is given this menu in its bar role so it can refer back to the bar it is
      // drawn on.
      this.sideCaption = new C1SideCaption((IBarInternal)this);
      ((IC1StyledControl)this).RecreateStyleDescriptor();
    }

    /// <summary>
    /// Hidden from designer serialization because the value is computed from the links on every
    /// read and is never stored.
    /// </summary>
    [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public override bool IsParent {
      // Returns true at the first visible link whose command is not an empty MDI list; with links
      // [hidden A, visible empty MDI list, visible B] the loop skips the first two and returns
      // true at B, while an empty collection or only empty MDI lists gives false.
      get {
        foreach (C1CommandLink link in CommandLinks) {
          if (link.Visible) {
            C1CommandMdiList mdiList = link.Command as C1CommandMdiList;
            if (mdiList != null && mdiList.IsEmpty()) {
              continue;
            }
            return true;
          }
        }
        return false;
      }
    }

    public override void Invoke(ClickEventArgs e) {
      base.Invoke(e);
    }

    /// <summary>
    /// Each event keeps its handlers in a private delegate field through custom add/remove
    /// accessors; the matching protected On... method or explicit interface member invokes that
    /// field.
    /// </summary>
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.Popup", "Occurs before the command's submenu is displayed.")]
    public event System.EventHandler Popup {
      add { this.popupHandler += value; }
      remove { this.popupHandler -= value; }
    }
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.Closed", "Occurs after the command's submenu is closed.")]
    public event System.EventHandler Closed {
      add { this.closedHandler += value; }
      remove { this.closedHandler -= value; }
    }
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.LargeMenuDisplayChanged", "Event fired when the LargeMenuDisplay property of menu is changed.")]
    public event System.EventHandler LargeMenuDisplayChanged {
      add { this.largeMenuDisplayChangedHandler += value; }
      remove { this.largeMenuDisplayChangedHandler -= value; }
    }
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.FontChanged", "Event fired when the Font property of menu is changed.")]
    public event System.EventHandler FontChanged {
      add { this.fontChangedHandler += value; }
      remove { this.fontChangedHandler -= value; }
    }
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.WidthChanged", "Event fired when the Width property of menu is changed.")]
    public event System.EventHandler WidthChanged {
      add { this.widthChangedHandler += value; }
      remove { this.widthChangedHandler -= value; }
    }
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.SideCaptionChanged", "Event fired when the SideCaption property of menu is changed.")]
    public event System.EventHandler SideCaptionChanged {
      add { this.sideCaptionChangedHandler += value; }
      remove { this.sideCaptionChangedHandler -= value; }
    }
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.ShowToolTipsChanged", "Event fired when the ShowToolTips property of menu is changed.")]
    public event System.EventHandler ShowToolTipsChanged {
      add { this.showToolTipsChangedHandler += value; }
      remove { this.showToolTipsChangedHandler -= value; }
    }
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.BackColorChanged", "Occurs when the value of the BackColor property changes.")]
    public event System.EventHandler BackColorChanged {
      add { this.backColorChangedHandler += value; }
      remove { this.backColorChangedHandler -= value; }
    }
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.ForeColorChanged", "Occurs when the value of the ForeColor property changes.")]
    public event System.EventHandler ForeColorChanged {
      add { this.foreColorChangedHandler += value; }
      remove { this.foreColorChangedHandler -= value; }
    }
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")]
    public event System.EventHandler BackHiColorChanged {
      add { this.backHiColorChangedHandler += value; }
      remove { this.backHiColorChangedHandler -= value; }
    }
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")]
    public event System.EventHandler ForeHiColorChanged {
      add { this.foreHiColorChangedHandler += value; }
      remove { this.foreHiColorChangedHandler -= value; }
    }
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.BackgroundImageChanged", "Occurs when the value of the BackgroundImage property changes.")]
    public event System.EventHandler BackgroundImageChanged {
      add { this.backgroundImageChangedHandler += value; }
      remove { this.backgroundImageChangedHandler -= value; }
    }
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.HideNonRecentLinksChanged", "Occurs when the value of the HideNonRecentLinks property changes.")]
    public event System.EventHandler HideNonRecentLinksChanged {
      add { this.hideNonRecentLinksChangedHandler += value; }
      remove { this.hideNonRecentLinksChangedHandler -= value; }
    }
    /// <summary>
    /// MeasureLink, DrawLink, DrawBar and LayoutLink are raised through the IBarInternal On...
    /// members, which pass on the caller's sender instead of this menu.
    /// </summary>
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.MeasureLink", "Occurs when an owner drawn link needs to be measured.")]
    public event MeasureLinkEventHandler MeasureLink {
      add { this.measureLinkHandler += value; }
      remove { this.measureLinkHandler -= value; }
    }
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.DrawLink", "Occurs when an owner drawn link needs to be drawn.")]
    public event DrawLinkEventHandler DrawLink {
      add { this.drawLinkHandler += value; }
      remove { this.drawLinkHandler -= value; }
    }
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.DrawBar", "Occurs when an owner drawn menu or toolbar needs to be drawn.")]
    public event DrawBarEventHandler DrawBar {
      add { this.drawBarHandler += value; }
      remove { this.drawBarHandler -= value; }
    }
    /// <summary>
    /// When no handler is attached here, the change is passed up to the parent bar instead, so the
    /// handler on an outer menu also sees changes in its submenus.
    /// </summary>
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.CurrentLinkChanged", "Occurs when the current command link changes.")]
    public event CommandLinkEventHandler CurrentLinkChanged {
      add { this.currentLinkChangedHandler += value; }
      remove { this.currentLinkChangedHandler -= value; }
    }
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.LayoutLink", "Occurs when an owner drawn link needs to layout its text, image and control within the link bounds.")]
    public event LayoutLinkEventHandler LayoutLink {
      add { this.layoutLinkHandler += value; }
      remove { this.layoutLinkHandler -= value; }
    }
    [C1.Win.Command.Localization.C1Category("Behavior")]
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item.")]
    [System.ComponentModel.Editor(typeof(BoolRefEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [System.ComponentModel.TypeConverterAttribute(typeof(CustomBoolConverter))]
    public bool ShowToolTips {
      // An explicit value wins; otherwise the parent link's bar decides, and a detached menu
      // follows the owner's ShowMenuTooltips, so a menu with neither parent nor owner reports
      // false.
      get {
        if (this.showToolTips.HasValue) {
          return this.showToolTips.Value;
        }
        if (this.parentLink?.Bar != null) {
          return this.parentLink.Bar.ShowToolTips;
        }
        return Owner != null && Owner.ShowMenuTooltips;
      }
      set {
        // Assigning stores an explicit value even when it matches what was inherited, which makes
        // ShouldSerializeShowToolTips true from then on.
        if (this.showToolTips != value || HasNoToolTipsOverride()) {
          this.showToolTips = value;
          OnShowToolTipsChanged(System.EventArgs.Empty);
          // The event is raised first; the getter then returns the value just stored, and turning
          // tooltips off hides any tooltip that is currently visible.
          if (!ShowToolTips) {
            HideSuperTooltip();
          }
        }
      }
    }
    [C1.Win.Command.Localization.C1Category("Behavior")]
    [C1.Win.Command.Localization.C1Description("SuperTooltip", "The external instance of C1SuperTooltip class used to display tooltips.")]
    public C1.Win.SuperTooltip.C1SuperTooltipBase SuperTooltip
    {
      // Resolution order is own instance, then the parent link's bar, then the owner; the result
      // is null only when all three are missing.
      get
      {
        C1.Win.SuperTooltip.C1SuperTooltipBase result = this.superTooltip;
        if (result == null) {
          result = this.parentLink?.Bar?.SuperTooltip;
          if (result == null) {
            C1.Win.Command.C1CommandHolder owner = this.Owner;
            if (owner == null) {
              return null;
            }
            result = owner.SuperTooltip;
          }
        }
        return result;
      }
      set
      {
        // HideSuperTooltip reads the SuperTooltip getter before the field changes, so it hides a
        // tip shown by the old instance, whether own or inherited, before the new one takes over.
        if (this.superTooltip != value) {
          HideSuperTooltip();
          this.superTooltip = value;
        }
      }
    }

    [C1.Win.Command.Localization.C1Category("Appearance")]
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.HideFirstDelimiter", "Gets or sets a value indicating whether the control should hide the first delimiter.")]
    [System.ComponentModel.DefaultValue(false)]
    public bool HideFirstDelimiter {
      get { return this.hideFirstDelimiter; }
      set { this.hideFirstDelimiter = value; }
    }
    [C1.Win.Command.Localization.C1Category("Appearance")]
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.ShowVerticalSeparator", "A value indicating whether the control should show vertical separator line between C1CommandLink's image or check icon and text.")]
    [System.ComponentModel.DefaultValue(true)]
    public bool ShowVerticalSeparator {
      get { return this.showVerticalSeparator; }
      // The equality check ends the recursion: a submenu that already has the value returns at
      // once instead of walking its own links again.
      set {
        if (this.showVerticalSeparator == value) {
          return;
        }
        this.showVerticalSeparator = value;
        // Each link's VerticalSeparator flag and each submenu are updated, so the setting spreads
        // down the whole menu tree.
        foreach (C1CommandLink link in this.commandLinks) {
          link.VerticalSeparator = this.showVerticalSeparator;
          C1CommandMenu subMenu = link.Command as C1CommandMenu;
          if (subMenu != null) {
            subMenu.ShowVerticalSeparator = this.showVerticalSeparator;
          }
        }
      }
    }
    [C1.Win.Command.Localization.C1Category("Appearance")]
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.BackColor", "Gets or sets the base background color of the menu.")]
    [System.ComponentModel.Browsable(true)]
    public System.Drawing.Color BackColor {
      // Color.Empty in the field means not set; the getter then falls back to the style
      // descriptor's default, or to the system color if no descriptor exists yet. The other three
      // color properties resolve the same way.
      get {
        if (!m_backColor.IsEmpty) {
          return m_backColor;
        }
        if (this.styleDescriptor != null) {
          return this.styleDescriptor.DefaultBackColor;
        }
        return System.Drawing.SystemColors.Control;
      }
      // Only a real change raises BackColorChanged; setting Color.Empty again returns the menu to
      // the inherited color.
      set {
        if (m_backColor != value) {
          m_backColor = value;
          OnBackColorChanged(System.EventArgs.Empty);
        }
      }
    }
    [C1.Win.Command.Localization.C1Category("Appearance")]
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.ForeColor", "Gets or sets the text color of the menu.")]
    [System.ComponentModel.Browsable(true)]
    public System.Drawing.Color ForeColor {
      get {
        if (!m_foreColor.IsEmpty) {
          return m_foreColor;
        }
        if (this.styleDescriptor != null) {
          return this.styleDescriptor.DefaultForeColor;
        }
        return System.Drawing.SystemColors.ControlText;
      }
      set {
        if (m_foreColor != value) {
          m_foreColor = value;
          OnForeColorChanged(System.EventArgs.Empty);
        }
      }
    }
    /// <summary>
    /// Clearing the field makes the getter fall back to the descriptor default again, and the event
    /// is raised even if nothing was set before.
    /// </summary>
    public void ResetForeColor() {
      m_foreColor = System.Drawing.Color.Empty;
      OnForeColorChanged(System.EventArgs.Empty);
    }
    [C1.Win.Command.Localization.C1Category("Appearance")]
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.BackHiColor", "Gets or sets the base background color of the highlighted item.")]
    [System.ComponentModel.Browsable(true)]
    public System.Drawing.Color BackHiColor {
      get {
        if (!m_backHiColor.IsEmpty) {
          return m_backHiColor;
        }
        if (this.styleDescriptor != null) {
          return this.styleDescriptor.DefaultBackHiColor;
        }
        return System.Drawing.SystemColors.Highlight;
      }
      set {
        if (m_backHiColor != value) {
          m_backHiColor = value;
          OnBackHiColorChanged(System.EventArgs.Empty);
        }
      }
    }
    [C1.Win.Command.Localization.C1Category("Appearance")]
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.ForeHiColor", "Gets or sets the text color of the highlighted item.")]
    [System.ComponentModel.Browsable(true)]
    public System.Drawing.Color ForeHiColor {
      get {
        if (!m_foreHiColor.IsEmpty) {
          return m_foreHiColor;
        }
        if (this.styleDescriptor != null) {
          return this.styleDescriptor.DefaultForeHiColor;
        }
        return System.Drawing.SystemColors.HighlightText;
      }
      set {
        if (m_foreHiColor != value) {
          m_foreHiColor = value;
          OnForeHiColorChanged(System.EventArgs.Empty);
        }
      }
    }
    /// <summary>
    /// Clears the override so ForeHiColor falls back to the descriptor default or to HighlightText.
    /// </summary>
    public void ResetForeHiColor() {
      m_foreHiColor = System.Drawing.Color.Empty;
    }
    [C1.Win.Command.Localization.C1Category("Appearance")]
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.BackgroundImage", "Gets or sets the background image displayed in the menu.")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue((string)null)]
    public System.Drawing.Image BackgroundImage {
      get { return m_backgroundImage; }
      // Compares image references, so assigning a different Image object with the same pixels
      // still counts as a change.
      set {
        if (m_backgroundImage != value) {
          m_backgroundImage = value;
          OnBackgroundImageChanged(System.EventArgs.Empty);
        }
      }
    }
    [C1.Win.Command.Localization.C1Category("Appearance")]
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.BackgroundImageLayout", "Gets or sets the background image layout in the menu.")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue(System.Windows.Forms.ImageLayout.Tile)]
    public System.Windows.Forms.ImageLayout BackgroundImageLayout {
      get { return m_imageLayout; }
      // Shares BackgroundImageChanged with BackgroundImage, and the event is raised on every
      // assignment, including one with the value already in place.
      set {
        m_imageLayout = value;
        OnBackgroundImageChanged(System.EventArgs.Empty);
      }
    }
    [C1.Win.Command.Localization.C1Category("Appearance")]
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.Width", "Gets or sets the minimum width of the menu.")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
    [System.ComponentModel.DefaultValue(0)]
    public int Width {
      get { return this.width; }
      // The bars are refreshed before WidthChanged fires, so handlers see the new layout.
      // Layout-affecting setters call RefreshBars(true), while LargeMenuDisplay and
      // HideNonRecentLinks pass false.
      set {
        if (this.width != value) {
          this.width = value;
          RefreshBars(true);
          OnWidthChanged(System.EventArgs.Empty);
        }
      }
    }
    [C1.Win.Command.Localization.C1Category("Appearance")]
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.ImageBarWidth", "Gets or sets the width of the image/checkbox bar in the menu. If set to 0, the width is calculated automatically.")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
    [System.ComponentModel.DefaultValue(0)]
    public int ImageBarWidth {
      get { return this.imageBarWidth; }
      // Changes only refresh the bars; this property has no change event.
      set {
        if (this.imageBarWidth != value) {
          this.imageBarWidth = value;
          RefreshBars(true);
        }
      }
    }
    [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public override string DefaultText {
      get { return C1.Win.Command.Localization.Strings.NewMenuText; }
    }
    [C1.Win.Command.Localization.C1Category("Behavior")]
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.LargeMenuDisplay", "Determines the way large menus (when all items cannot fit in one column) are displayed.")]
    [System.ComponentModel.DefaultValue(C1.Win.Command.LargeMenuDisplayEnum.Wrap)]
    public C1.Win.Command.LargeMenuDisplayEnum LargeMenuDisplay {
      get { return this.largeMenuDisplay; }
      // The refresh runs before the change event, in the same order as Width.
      set {
        if (this.largeMenuDisplay != value) {
          this.largeMenuDisplay = value;
          RefreshBars(false);
          OnLargeMenuDisplayChanged(System.EventArgs.Empty);
        }
      }
    }
    [C1.Win.Command.Localization.C1Category("Behavior")]
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.HideNonRecentLinks", "Gets or sets the value indicating whether to hide rarely used menu items")]
    [System.ComponentModel.DefaultValue(true)]
    public bool HideNonRecentLinks {
      get { return this.hideNonRecentLinks; }
      // SetParentLink can also overwrite this field from the parent bar directly, without
      // refreshing or raising this event.
      set {
        if (this.hideNonRecentLinks == value) {
          return;
        }
        this.hideNonRecentLinks = value;
        RefreshBars(false);
        OnHideNonRecentLinksChanged(System.EventArgs.Empty);
      }
    }
    [C1.Win.Command.Localization.C1Category("Appearance")]
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.Font", "Gets or sets the font of menu.")]
    public virtual System.Drawing.Font Font {
      // Resolution is own font, then the parent bar's font, then the system menu font; the last
      // two steps are the same as DefaultFont.
      get {
        if (this.font != null) {
          return this.font;
        }
        IBarInternal parentBar = ((IBarInternal)this).ParentBar;
        if (parentBar != null && ((IC1StyledControl)parentBar).Font != null) {
          return ((IC1StyledControl)parentBar).Font;
        }
        return System.Windows.Forms.SystemInformation.MenuFont;
      }
      // A null value clears an explicit font. A value equal to DefaultFont also clears it, so the
      // menu follows its parent again; for example, setting the parent bar's font on a menu that
      // had Arial stored drops Arial.
      set {
        if (value == null && this.font != null) {
          this.font = null;
          OnFontChanged(System.EventArgs.Empty);
          return;
        }
        if (this.font != null && value != null && value.Equals(DefaultFont)) {
          this.font = null;
          OnFontChanged(System.EventArgs.Empty);
          return;
        }
        // A font is stored only when it differs from both DefaultFont and the current field, so a
        // stored font never equals the default at the moment it is set, and null, default or
        // same-font assignments on an unset menu do nothing.
        if (value != null && !value.Equals(DefaultFont) && !value.Equals(this.font)) {
          this.font = value;
          OnFontChanged(System.EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Unlike the setter, this always raises FontChanged, which also refreshes the bars.
    /// </summary>
    public virtual void ResetFont() {
      this.font = null;
      OnFontChanged(System.EventArgs.Empty);
    }
    [C1.Win.Command.Localization.C1Category("Behavior")]
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.CommandLinks", "Gets the collection of commandlinks.")]
    [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
    public C1.Win.Command.C1CommandLinks CommandLinks {
      get { return this.commandLinks; }
    }
    [C1.Win.Command.Localization.C1Category("Behavior")]
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.SeparateCheckBar", "Gets or sets the value indicating whether to show check marks instead of images or in a separate bar.")]
    [System.ComponentModel.DefaultValue(false)]
    public bool SeparateCheckBar {
      get { return this.separateCheckBar; }
      // Switching the check bar mode changes the layout, so the bars are refreshed with the same
      // argument as Width.
      set {
        if (this.separateCheckBar != value) {
          this.separateCheckBar = value;
          RefreshBars(true);
        }
      }
    }
    [C1.Win.Command.Localization.C1Category("Appearance")]
    [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.SideCaption", "Allows to specify a caption (text and/or image) to be shown alongside the left edge of the menu.")]
    [System.ComponentModel.Editor(typeof(System.Drawing.Design.UITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public C1.Win.Command.C1SideCaption SideCaption {
      get { return this.sideCaption; }
      // Compares references: replacing the C1SideCaption object refreshes the bars through
      // OnSideCaptionChanged, but changing properties on the same object does not raise this
      // event.
      set {
        if (this.sideCaption != value) {
          this.sideCaption = value;
          OnSideCaptionChanged(System.EventArgs.Empty);
        }
      }
    }
    /// <summary>
    /// Resets the appearance of the current side caption object instead of replacing it, so no
    /// SideCaptionChanged is raised here.
    /// </summary>
    public void ResetSideCaption() {
      this.sideCaption.ResetAppearance();
    }
    [C1.Win.Command.Localization.C1Category("Behavior")]
    [C1.Win.Command.Localization.C1Description("C1CommandMenu.CloseOnItemClick", "Gets or sets the value indicating whether to close the menu when an item is clicked.")]
    [System.ComponentModel.DefaultValue(true)]
    public bool CloseOnItemClick {
      get { return this.closeOnItemClick; }
      set { this.closeOnItemClick = value; }
    }
    [System.ComponentModel.DefaultValue(System.Windows.Forms.RightToLeft.No)]
    public virtual System.Windows.Forms.RightToLeft RightToLeft {
      get { return this.rightToLeft; }
      // Every assignment refreshes the bars. ShortcutFormat also reads this value, and
      // SetParentLink overwrites the field from the parent bar.
      set {
        this.rightToLeft = value;
        RefreshBars(true);
      }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void ThemeChanged(object theme) {
      if (theme == null) {
        this.themeSettings = null;
        // Removal only undoes theme settings when a theme was applied, so a repeated null call
        // changes only themeSettings and the descriptor.
        if (this.isThemed) {
          this.isThemed = false;
          // The font is reset only if the current font is still the one the theme set, so a font
          // chosen after theming stays in place.
          if (Font.Equals(this.themeFont)) {
            ResetFont();
            SideCaption.Font = Font;
            this.themeFont = null;
          }
          SideCaption.Painter = null;
          SideCaption.Font = null;
          SideCaption.ForeColor = System.Drawing.Color.Empty;
          // Links whose padding still equals the theme's button padding go back to Padding.Empty,
          // while links with their own padding are left alone.
          ReplaceLinkPadding(ButtonPadding, System.Windows.Forms.Padding.Empty);
          ButtonPadding = System.Windows.Forms.Padding.Empty;
          ShowVerticalSeparator = true;
        }
      } else {
        // Font keys come from the theme when present. If the new theme has no font but the
        // previous theme's font is still in use, that font is reset so the menu does not keep a
        // stale theme font.
        this.themeSettings = new ThemeSettings(theme);
        this.isThemed = true;
        if (this.themeSettings.HasValue("C1Command\\C1CommandMenu\\Font")) {
          // themeFont is recorded even if the Font setter ignores the value because it equals
          // DefaultFont, so a later removal compares against this font.
          Font = this.themeFont = this.themeSettings.GetFont("C1Command\\C1CommandMenu\\Font");
        } else if (Font.Equals(this.themeFont)) {
          ResetFont();
          this.themeFont = null;
        }
        // The side caption uses its own theme font when one is given; otherwise it follows the
        // menu font that was just resolved.
        if (this.themeSettings.HasValue("C1Command\\C1CommandMenu\\Bar\\SideCaption\\Font")) {
          SideCaption.Font = this.themeSettings.GetFont("C1Command\\C1CommandMenu\\Bar\\SideCaption\\Font");
        } else {
          SideCaption.Font = Font;
        }
        if (this.themeSettings.HasValue("C1Command\\C1CommandMenu\\Bar\\SideCaption\\ForeColor")) {
          SideCaption.ForeColor = this.themeSettings.GetColor("C1Command\\C1CommandMenu\\Bar\\SideCaption\\ForeColor");
        }
        // The side caption background node is read whether or not the key exists and becomes the
        // caption's painter.
        ButtonThemeData buttonTheme = new ButtonThemeData();
        buttonTheme.Background = this.themeSettings.GetNode("C1Command\\C1CommandMenu\\Bar\\SideCaption\\Background");
        SideCaption.Painter = buttonTheme.Background;
        if (this.themeSettings.HasValue("C1Command\\C1CommandMenu\\Internal\\Menu\\Corners")) {
          Corners = this.themeSettings.GetInt("C1Command\\C1CommandMenu\\Internal\\Menu\\Corners");
        }
        // The old padding is captured before ButtonPadding changes so ReplaceLinkPadding can find
        // links still carrying it; with old padding 2 on every side and a new theme value of 4,
        // links at 2 move to 4 and links with other padding keep theirs.
        System.Windows.Forms.Padding oldPadding = ButtonPadding;
        if (this.themeSettings.HasValue("C1Command\\C1CommandMenu\\Internal\\Buttons\\Padding")) {
          ButtonPadding = this.themeSettings.GetThickness("C1Command\\C1CommandMenu\\Internal\\Buttons\\Padding", ButtonPadding);
        } else {
          // A theme without a padding key sets the button padding back to empty instead of keeping
          // the previous theme's value.
          ButtonPadding = System.Windows.Forms.Padding.Empty;
        }
        ReplaceLinkPadding(oldPadding, ButtonPadding);
        // The separator defaults to shown when the theme does not specify it, and the setter also
        // pushes the value into submenus before they receive their own ThemeChanged call.
        bool showSeparator = true;
        if (this.themeSettings.HasValue("C1Command\\C1CommandMenu\\Internal\\Menu\\ShowVerticalSeparator")) {
          showSeparator = this.themeSettings.GetBool("C1Command\\C1CommandMenu\\Internal\\Menu\\ShowVerticalSeparator", true);
        }
        ShowVerticalSeparator = showSeparator;
      }
      ((IC1StyledControl)this).RecreateStyleDescriptor();
      // Each submenu gets the same theme object, so it reads the same keys, and its own
      // ThemeChanged can overwrite the separator value passed down by the setter above.
      for (int i = CommandLinks.Count - 1; i >= 0; i--) {
        C1CommandLink link = CommandLinks[i];
        C1CommandMenu subMenu = link.Command as C1CommandMenu;
        if (subMenu != null) {
          subMenu.ThemeChanged(theme);
        }
      }
    }
    
    
    /// <summary>
    /// Corner value read from the theme; only ThemeChanged sets it in this class.
    /// </summary>
    internal int Corners {
      get { return corners; }
      set { corners = value; }
    }
    private int corners;
    
    
    /// <summary>
    /// Padding the current theme gives to links, kept so the next theme change or removal can
    /// recognize links still using it.
    /// </summary>
    internal System.Windows.Forms.Padding ButtonPadding {
      get { return buttonPadding; }
      set { buttonPadding = value; }
    }
    private System.Windows.Forms.Padding buttonPadding;
    /// <summary>
    /// Links currently laid out for display, kept apart from the full CommandLinks collection and
    /// exposed through VisibleLinks and VisibleLinkList.
    /// </summary>
    private C1VisibleLinks visibleLinks;
    private C1CommandLinks commandLinks;
    private System.Windows.Forms.RightToLeft rightToLeft;
    /// <summary>
    /// Replaced by RecreateStyleDescriptor; the color getters and ApplyStyleDescriptor handle a
    /// null descriptor, while SetParentLink uses it directly.
    /// </summary>
    private VisualStyleDescriptor styleDescriptor;
    private bool hideFirstDelimiter;
    private bool showVerticalSeparator = true;
    private bool hideNonRecentLinks = true;
    private int width;
    protected System.Drawing.Image m_backgroundImage;
    /// <summary>
    /// Link that opened this menu, set by SetParentLink; the ParentBar and TopBar chains and the
    /// inherited settings all start from it.
    /// </summary>
    private C1CommandLink parentLink;
    private MenuCommandAddIn addIn;
    /// <summary>
    /// Color fields hold Color.Empty until set, which the getters and ShouldSerialize methods read
    /// as not set.
    /// </summary>
    protected System.Drawing.Color m_foreColor = System.Drawing.Color.Empty;
    protected System.Drawing.Color m_backColor = System.Drawing.Color.Empty;
    protected System.Drawing.Color m_foreHiColor = System.Drawing.Color.Empty;
    protected System.Drawing.Color m_backHiColor = System.Drawing.Color.Empty;
    /// <summary>
    /// Read by MasterForm only when it holds a Form.
    /// </summary>
    protected System.Windows.Forms.Control m_masterForm;
    protected System.Windows.Forms.ImageLayout m_imageLayout = System.Windows.Forms.ImageLayout.Tile;
    private System.Drawing.Font font;
    private LargeMenuDisplayEnum largeMenuDisplay;
    /// <summary>
    /// Null means inherit from the parent bar or owner; true or false is an explicit override that
    /// the designer serializes.
    /// </summary>
    private System.Nullable<bool> showToolTips;
    private bool separateCheckBar;
    private int imageBarWidth;
    private C1SideCaption sideCaption;
    private bool closeOnItemClick = true;
    private System.EventHandler popupHandler;
    private System.EventHandler closedHandler;
    private System.EventHandler largeMenuDisplayChangedHandler;
    private System.EventHandler fontChangedHandler;
    private System.EventHandler widthChangedHandler;
    private System.EventHandler sideCaptionChangedHandler;
    private System.EventHandler showToolTipsChangedHandler;
    private System.EventHandler backColorChangedHandler;
    private System.EventHandler foreColorChangedHandler;
    private System.EventHandler backHiColorChangedHandler;
    private System.EventHandler foreHiColorChangedHandler;
    private System.EventHandler backgroundImageChangedHandler;
    private System.EventHandler hideNonRecentLinksChangedHandler;
    private MeasureLinkEventHandler measureLinkHandler;
    private DrawLinkEventHandler drawLinkHandler;
    private DrawBarEventHandler drawBarHandler;
    private CommandLinkEventHandler currentLinkChangedHandler;
    private LayoutLinkEventHandler layoutLinkHandler;
    private C1.Win.SuperTooltip.C1SuperTooltipBase superTooltip;
    /// <summary>
    /// isThemed decides whether a null theme has anything to undo, and themeFont remembers the
    /// theme's font so it can be told apart from a font set later.
    /// </summary>
    private bool isThemed;
    private ThemeSettings themeSettings;
    private System.Drawing.Font themeFont;

    /// <summary>
    /// Three labels in the order inherit, false, true, matching the three states of a nullable
    /// bool.
    /// </summary>
    internal static readonly string[] ValueOptions = new string[] { "Parent's value", "False", "True" };

    /// <summary>
    /// Disposes the style descriptor, and if this menu is on the current popup stack, pops down all
    /// open popups so none is left showing for a disposed menu.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (this.styleDescriptor != null) {
          this.styleDescriptor.Dispose();
        }
        if (C1CommandStack.CurrentStack.Contains(this)) {
          BarAddIn.PopDownAll(false);
        }
      }
      base.Dispose(disposing);
    }
    /// <summary>
    /// Values are copied through the source's getters, so the copy receives resolved values: a
    /// color the source only inherited becomes an explicit color here. SideCaption is assigned by
    /// reference, so both menus share one caption object.
    /// </summary>
    protected internal override void AssignFrom(C1.Win.Command.C1Command cmd) {
      base.AssignFrom(cmd);
      C1CommandMenu menu = cmd as C1CommandMenu;
      if (menu != null) {
        BackColor = menu.BackColor;
        BackgroundImage = menu.BackgroundImage;
        BackgroundImageLayout = menu.BackgroundImageLayout;
        BackHiColor = menu.BackHiColor;
        CloseOnItemClick = menu.CloseOnItemClick;
        Font = menu.Font;
        ForeColor = menu.ForeColor;
        ForeHiColor = menu.ForeHiColor;
        HideNonRecentLinks = menu.HideNonRecentLinks;
        ImageBarWidth = menu.ImageBarWidth;
        LargeMenuDisplay = menu.LargeMenuDisplay;
        SeparateCheckBar = menu.SeparateCheckBar;
        SideCaption = menu.SideCaption;
        Width = menu.Width;
        ShowVerticalSeparator = menu.ShowVerticalSeparator;
      }
    }
    /// <summary>
    /// Creates a descriptor first if none exists, because CopyFrom needs one to copy into.
    /// </summary>
    internal void ApplyStyleDescriptor(VisualStyleDescriptor descriptor) {
      if (this.styleDescriptor == null) {
        ((IC1StyledControl)this).RecreateStyleDescriptor();
      }
      this.styleDescriptor.CopyFrom(descriptor);
    }
    /// <summary>
    /// Same behavior as the IBarInternal OnLayoutLink member, but callable from inside the assembly
    /// without casting to the interface.
    /// </summary>
    internal void RaiseLayoutLink(object sender, LayoutLinkEventArgs e) {
      if (this.layoutLinkHandler != null) {
        this.layoutLinkHandler(sender, e);
      }
    }
    /// <summary>
    /// Attaching to a link copies the parent bar's style while keeping this menu's own color, image
    /// and layout overrides, and takes the parent bar's HideNonRecentLinks and RightToLeft directly
    /// into the fields, without events or refresh.
    /// </summary>
    internal void SetParentLink(C1.Win.Command.C1CommandLink link) {
      this.parentLink = link;
      if (this.parentLink != null) {
        if (this.parentLink.Bar != null) {
          this.styleDescriptor.CopyFromWithOverrides(((IC1StyledControl)this.parentLink.Bar).StyleDescriptor, m_backColor, m_foreColor, m_backHiColor, m_foreHiColor, m_imageLayout, m_backgroundImage);
        }
        if (this.parentLink.Bar != null) {
          // Only an unset font is taken from the parent bar, so an explicit font on this menu
          // survives reparenting.
          if (this.font == null) {
            Font = ((IC1StyledControl)this.parentLink.Bar).Font;
          }
          this.hideNonRecentLinks = this.parentLink.Bar.HideNonRecentLinks;
          this.rightToLeft = this.parentLink.Bar.RightToLeft;
        }
      }
    }
    /// <summary>
    /// Internal entry points that let other classes raise Popup and Closed through the overridable
    /// On... methods.
    /// </summary>
    internal void RaisePopup() {
      OnPopup(System.EventArgs.Empty);
    }
    internal void RaiseClosed() {
      OnClosed(System.EventArgs.Empty);
    }
    /// <summary>
    /// Reapplies this menu's own color, image and layout overrides onto its current descriptor,
    /// doing nothing when none exists.
    /// </summary>
    internal void RefreshStyle() {
      if (this.styleDescriptor != null) {
        this.styleDescriptor.CopyFromWithOverrides(this.styleDescriptor, m_backColor, m_foreColor, m_backHiColor, m_foreHiColor, m_imageLayout, m_backgroundImage);
      }
    }
    /// <summary>
    /// The On... methods are virtual; an override must call the base method for attached handlers
    /// to run.
    /// </summary>
    protected virtual void OnPopup(System.EventArgs e) {
      if (this.popupHandler != null) {
        this.popupHandler(this, e);
      }
    }
    protected virtual void OnClosed(System.EventArgs e) {
      if (this.closedHandler != null) {
        this.closedHandler(this, e);
      }
    }
    protected virtual void OnLargeMenuDisplayChanged(System.EventArgs e) {
      if (this.largeMenuDisplayChangedHandler != null) {
        this.largeMenuDisplayChangedHandler(this, e);
      }
    }
    protected virtual void OnFontChanged(System.EventArgs e) {
      // Links are marked unused and the bars refreshed before handlers run, the same preparation
      // RecreateStyleDescriptor does, so handlers see the layout for the new font.
      CommandLinks.SetAllUsed(false);
      RefreshBars(true);
      if (this.fontChangedHandler != null) {
        this.fontChangedHandler(this, e);
      }
    }
    protected virtual void OnWidthChanged(System.EventArgs e) {
      if (this.widthChangedHandler != null) {
        this.widthChangedHandler(this, e);
      }
    }
    protected virtual void OnBackColorChanged(System.EventArgs e) {
      if (this.backColorChangedHandler != null) {
        this.backColorChangedHandler(this, e);
      }
    }
    protected virtual void OnForeColorChanged(System.EventArgs e) {
      if (this.foreColorChangedHandler != null) {
        this.foreColorChangedHandler(this, e);
      }
    }
    protected virtual void OnBackHiColorChanged(System.EventArgs e) {
      if (this.backHiColorChangedHandler != null) {
        this.backHiColorChangedHandler(this, e);
      }
    }
    protected virtual void OnForeHiColorChanged(System.EventArgs e) {
      if (this.foreHiColorChangedHandler != null) {
        this.foreHiColorChangedHandler(this, e);
      }
    }
    protected virtual void OnBackgroundImageChanged(System.EventArgs e) {
      if (this.backgroundImageChangedHandler != null) {
        this.backgroundImageChangedHandler(this, e);
      }
    }
    protected virtual void OnShowToolTipsChanged(System.EventArgs e) {
      if (this.showToolTipsChangedHandler != null) {
        this.showToolTipsChangedHandler(this, e);
      }
    }
    protected virtual void OnHideNonRecentLinksChanged(System.EventArgs e) {
      if (this.hideNonRecentLinksChangedHandler != null) {
        this.hideNonRecentLinksChangedHandler(this, e);
      }
    }
    protected virtual void OnSideCaptionChanged(System.EventArgs e) {
      // The bars are refreshed first because the side caption takes space along the menu's edge.
      RefreshBars(true);
      if (this.sideCaptionChangedHandler != null) {
        this.sideCaptionChangedHandler(this, e);
      }
    }
    C1.Win.Command.C1VisibleLinks C1.Win.Command.IBarInternal.VisibleLinks {
      get { return this.visibleLinks; }
    }
    /// <summary>
    /// A menu has no overflow list, so this is always null.
    /// </summary>
    C1.Win.Command.C1VisibleLinks C1.Win.Command.IBarInternal.MoreLinks {
      get { return null; }
    }
    /// <summary>
    /// A menu has no extension to clear, so this does nothing.
    /// </summary>
    void C1.Win.Command.IBarInternal.ClearExtension() {
    }
    /// <summary>
    /// The menu itself is not a control; its on-screen presence is the add-in's popup form, given
    /// by MenuForm.
    /// </summary>
    System.Windows.Forms.Control C1.Win.Command.IC1StyledControl.Control {
      get { return null; }
    }
    bool C1.Win.Command.IC1CommandBar.BarLikeMenu {
      get { return true; }
    }
    C1.Win.Command.C1CommandHolder C1.Win.Command.IBarInternal.CommandHolder {
      get { return Owner; }
    }
    /// <summary>
    /// The styled-control members forward to the public getters, so renderers get the fully
    /// resolved values, including inherited and default ones.
    /// </summary>
    System.Drawing.Font C1.Win.Command.IC1StyledControl.Font {
      get { return Font; }
    }
    System.Drawing.Color C1.Win.Command.IC1StyledControl.ForeColor {
      get { return ForeColor; }
    }
    System.Drawing.Color C1.Win.Command.IC1StyledControl.BackColor {
      get { return BackColor; }
    }
    System.Drawing.Color C1.Win.Command.IC1StyledControl.ForeHiColor {
      get { return ForeHiColor; }
    }
    System.Drawing.Color C1.Win.Command.IC1StyledControl.BackHiColor {
      get { return BackHiColor; }
    }
    System.ComponentModel.ISite C1.Win.Command.IBarInternal.Site {
      get { return Site; }
    }
    void C1.Win.Command.IBarInternal.Refresh() {
      // Only in design mode and only while this menu is open on the current stack: the menu is
      // closed and reopened so edits show right away. Outside that case nothing happens.
      if (DesignMode && C1CommandStack.CurrentStack.Contains(this)) {
        // Child popups are closed first; if no popup form exists the menu is just popped down.
        this.addIn.PopDownAllChildren();
        if (((IBarInternal)this).MenuForm == null) {
          this.addIn.OnPopDown(false);
          return;
        }
        // Parent link, parent bar, highlighted link and bounds are saved before OnPopDown so the
        // menu can be reopened in the same place with the same highlight.
        C1CommandLink savedParentLink = this.parentLink;
        IBarInternal parentBar = ((IBarInternal)this).ParentBar;
        C1CommandLink currentLink = this.addIn.CurrentCL;
        System.Drawing.Rectangle bounds = this.addIn.Bounds;
        this.addIn.OnPopDown(false);
        // A menu left with no links stays closed after the pop-down.
        if (CommandLinks.Count > 0) {
          if (parentBar != null) {
            // The parent bar's current link is set back to the link that opened this menu, and the
            // menu reopens from it only if that link is not null.
            parentBar.BarAddIn.CurrentCL = savedParentLink;
            if (parentBar.BarAddIn.CurrentCL != null) {
              this.addIn.OnPopUp(parentBar, parentBar.BarAddIn.CurrentCL);
            }
          } else {
            // A top-level menu has no parent link, so a temporary zero-size link at the old
            // top-left corner, moved down one pixel, serves as the anchor; bounds at (100, 200)
            // give an anchor at (100, 201).
            C1CommandLink anchorLink = new C1CommandLink();
            bounds.Y += 1;
            anchorLink.SetBounds(new System.Drawing.Rectangle(bounds.Location, System.Drawing.Size.Empty));
            this.addIn.OnPopUp(null, anchorLink);
          }
          this.addIn.CurrentCL = currentLink;
        }
      }
    }
    void C1.Win.Command.IBarInternal.Invalidate() {
      this.addIn.Invalidate();
    }
    void C1.Win.Command.IBarInternal.Invalidate(System.Drawing.Rectangle rect) {
      this.addIn.Invalidate(rect);
    }
    void C1.Win.Command.IBarInternal.PopUp(C1.Win.Command.IBarInternal parentBar, C1.Win.Command.C1CommandLink link) {
      // A null link is ignored, because the popup needs a link to position against.
      if (this.addIn != null && link != null) {
        this.addIn.OnPopUp(parentBar, link);
      }
    }
    void C1.Win.Command.IBarInternal.PopDown(bool flag) {
      if (this.addIn != null) {
        this.addIn.OnPopDown(flag);
      }
    }
    System.Windows.Forms.Form C1.Win.Command.IBarInternal.MasterForm {
      // An own master form wins; otherwise the root bar's master form is used, unless this menu is
      // the root, which would make the property ask itself again.
      get {
        System.Windows.Forms.Form masterForm = m_masterForm as System.Windows.Forms.Form;
        if (masterForm != null) {
          return masterForm;
        }
        if (C1CommandStack.CurrentStack.RootBar != null && C1CommandStack.CurrentStack.RootBar != this) {
          return C1CommandStack.CurrentStack.RootBar.MasterForm;
        }
        return null;
      }
      set {
        m_masterForm = value;
      }
    }
    System.Windows.Forms.Control C1.Win.Command.IBarInternal.MasterParent {
      get {
        // Starts from MasterForm, which already defers to the root bar, and asks the root bar's
        // MasterParent if that is still null.
        System.Windows.Forms.Control masterParent = ((IBarInternal)this).MasterForm;
        if (masterParent == null && C1CommandStack.CurrentStack.RootBar != null && C1CommandStack.CurrentStack.RootBar != this) {
          masterParent = C1CommandStack.CurrentStack.RootBar.MasterParent;
        }
        return masterParent;
      }
    }
    /// <summary>
    /// The descriptor is rebuilt first, then the master form is stored through the MasterForm
    /// setter.
    /// </summary>
    void C1.Win.Command.IBarInternal.SetHolderAndMasterForm(C1.Win.Command.C1CommandHolder holder, System.Windows.Forms.Form masterForm) {
      ((IC1StyledControl)this).RecreateStyleDescriptor();
      ((IBarInternal)this).MasterForm = masterForm;
    }
    /// <summary>
    /// Both members return the add-in's popup form, which can be null, as ContainsScreenPoint
    /// checks.
    /// </summary>
    System.Windows.Forms.Form C1.Win.Command.IBarInternal.MenuForm {
      get { return this.addIn.MenuPopup; }
    }
    System.Windows.Forms.IContainerControl C1.Win.Command.IBarInternal.ActivationMaster {
      get { return this.addIn.MenuPopup; }
    }
    bool C1.Win.Command.IBarInternal.FilterAccessKeys {
      get { return true; }
    }
    bool C1.Win.Command.IBarInternal.ContainsScreenPoint(System.Drawing.Point screenPoint) {
      System.Windows.Forms.Control hitControl;
      return ((IBarInternal)this).ContainsScreenPoint(screenPoint, out hitControl);
    }
    bool C1.Win.Command.IBarInternal.ContainsScreenPoint(System.Drawing.Point screenPoint, out System.Windows.Forms.Control hitControl) {
      hitControl = null;
      // Returns false without a live popup, while it is closing, or when its handle belongs to
      // another thread, because the checks below touch the window.
      if (this.addIn.MenuPopup == null || this.addIn.MenuPopup.IsClosing || this.addIn.MenuPopup.InvokeRequired) {
        return false;
      }
      C1.Util.Win.Win32.POINT point;
      point.x = screenPoint.X;
      point.y = screenPoint.Y;
      // WindowFromPoint returns the topmost window under the point, which is a child window when
      // one is hosted there, so a miss on the popup handle falls through to checking each child
      // control.
      bool contains = C1.Util.Win.Win32.WindowFromPoint(point) == this.addIn.MenuPopup.Handle;
      if (!contains) {
        // Each child's bounds are tested in its own client coordinates; the first hit is reported
        // through hitControl and stops the loop.
        foreach (System.Windows.Forms.Control control in this.addIn.MenuPopup.Controls) {
          contains = control.ClientRectangle.Contains(control.PointToClient(screenPoint));
          if (contains) {
            hitControl = control;
            break;
          }
        }
      }
      return contains;
    }
    C1.Win.Command.VisualStyleDescriptor C1.Win.Command.IC1StyledControl.StyleDescriptor {
      get { return this.styleDescriptor; }
    }
    /// <summary>
    /// A changed descriptor only needs a repaint of the popup, not a new layout.
    /// </summary>
    void C1.Win.Command.IC1StyledControl.StyleDescriptorChanged() {
      this.addIn.Invalidate();
    }
    C1.Win.Command.BarAddIn C1.Win.Command.IBarInternal.BarAddIn {
      get { return this.addIn; }
    }
    C1.Win.Command.IBarInternal C1.Win.Command.IBarInternal.ParentBar {
      get {
        // A menu with no parent link is a root and has no parent bar.
        if (this.parentLink == null) {
          return null;
        }
        return this.parentLink.Bar;
      }
    }
    C1.Win.Command.C1CommandLink C1.Win.Command.IBarInternal.ParentLink {
      get { return this.parentLink; }
    }
    C1.Win.Command.IBarInternal C1.Win.Command.IBarInternal.TopBar {
      get {
        // Walks parent bars up to the one with none; for a sub-submenu opened from a submenu of a
        // menu, that returns the outermost menu, or this menu when it is a root.
        IBarInternal bar = this;
        while (bar.ParentBar != null) {
          bar = bar.ParentBar;
        }
        return bar;
      }
    }
    void C1.Win.Command.IBarInternal.QueryCommandsStatus() {
      // Asks the command of every link to update its state, which helps show current enabled or
      // checked states when the menu opens.
      foreach (C1CommandLink link in CommandLinks) {
        if (link != null) {
          link.Command.StateQuery();
        }
      }
    }
    bool C1.Win.Command.IBarInternal.DesignMode {
      get { return DesignMode; }
    }
    bool C1.Win.Command.IBarInternal.CustomizeMode {
      get { return this.addIn.CustMode; }
      // The setter calls Refresh right away, which in design mode closes and reopens an open menu
      // in the new mode.
      set {
        this.addIn.CustMode = value;
        ((IBarInternal)this).Refresh();
      }
    }
    bool C1.Win.Command.IBarInternal.AllowDragDrop {
      // Drag and drop of links is allowed exactly when customize mode is on.
      get { return this.addIn.CustMode; }
    }
    void C1.Win.Command.IBarInternal.OnMeasureLink(object sender, MeasureLinkEventArgs e) {
      if (this.measureLinkHandler != null) {
        this.measureLinkHandler(sender, e);
      }
    }
    void C1.Win.Command.IBarInternal.OnDrawLink(object sender, DrawLinkEventArgs e) {
      if (this.drawLinkHandler != null) {
        this.drawLinkHandler(sender, e);
      }
    }
    void C1.Win.Command.IBarInternal.OnDrawBar(object sender, DrawBarEventArgs e) {
      if (this.drawBarHandler != null) {
        this.drawBarHandler(sender, e);
      }
    }
    void C1.Win.Command.IBarInternal.OnLayoutLink(object sender, LayoutLinkEventArgs e) {
      if (this.layoutLinkHandler != null) {
        this.layoutLinkHandler(sender, e);
      }
    }
    void C1.Win.Command.IC1StyledControl.RecreateStyleDescriptor() {
      ((IBarInternal)this).CommandLinks.SetAllUsed(false);
      if (this.styleDescriptor != null) {
        this.styleDescriptor.Dispose();
      }
      // The new descriptor is reset to its defaults; explicit colors stay in the m_ fields, which
      // the getters check before the descriptor.
      this.styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);
      this.styleDescriptor.Reset();
    }
    bool C1.Win.Command.IC1CommandBar.Horizontal {
      get { return this.addIn.Horizontal; }
    }
    bool C1.Win.Command.IC1CommandBar.BarIsParked {
      get { return this.addIn.BarIsParked; }
    }
    int C1.Win.Command.IC1CommandBar.DefaultItemSize {
      get { return this.addIn.ItemSize; }
    }
    System.Drawing.StringFormat C1.Win.Command.IC1CommandBar.TextFormat {
      get { return this.addIn.TextFormat; }
    }
    System.Drawing.StringFormat C1.Win.Command.IC1CommandBar.ShortcutFormat {
      // Only RightToLeft.No uses the left-to-right shortcut format; Yes and Inherit both use the
      // right-to-left one.
      get {
        if (RightToLeft == System.Windows.Forms.RightToLeft.No) {
          return BarAddIn.s_menuShortcutFormat;
        }
        return BarAddIn.s_menuShortcutFormatR;
      }
    }
    int C1.Win.Command.IC1CommandBar.PaddingH {
      get { return this.addIn.PaddingH; }
    }
    int C1.Win.Command.IC1CommandBar.PaddingV {
      get { return this.addIn.PaddingV; }
    }
    C1.Win.Command.CommandBarRenderer C1.Win.Command.IC1CommandBar.Renderer {
      // A new renderer is created on every read, so no renderer state carries over between
      // callers.
      get { return new CommandBarRenderer(); }
    }
    void C1.Win.Command.IBarInternal.OnCurrentLinkChanged(C1.Win.Command.CommandLinkEventArgs e) {
      // A handler here consumes the change; only when none is attached is it passed to the parent
      // bar, whose own handler receives that bar as sender.
      if (this.currentLinkChangedHandler != null) {
        this.currentLinkChangedHandler(this, e);
        return;
      }
      IBarInternal parentBar = ((IBarInternal)this).ParentBar;
      if (parentBar != null) {
        parentBar.OnCurrentLinkChanged(e);
      }
    }
    internal void RaiseSideCaptionChanged() {
      OnSideCaptionChanged(System.EventArgs.Empty);
    }
    /// <summary>
    /// Returns ShowToolTips to inheriting without raising ShowToolTipsChanged.
    /// </summary>
    internal void ClearShowToolTips() {
      this.showToolTips = default(System.Nullable<bool>);
    }
    internal bool HasNoToolTipsOverride() {
      return !this.showToolTips.HasValue;
    }
    /// <summary>
    /// The ShouldSerialize methods make the designer persist only explicit values, not inherited or
    /// default ones.
    /// </summary>
    protected bool ShouldSerializeShowToolTips() {
      return this.showToolTips.HasValue;
    }
    protected bool ShouldSerializeSuperTooltip() {
      return this.superTooltip != null;
    }
    internal void ClearSuperTooltip() {
      this.superTooltip = null;
    }
    private void HideSuperTooltip() {
      C1.Win.SuperTooltip.C1SuperTooltipBase tooltip = this.SuperTooltip;
      if (tooltip != null && tooltip.Active) {
        tooltip.Hide();
      }
    }
    /// <summary>
    /// Clearing the field lets BackColor fall back to the descriptor default, and BackColorChanged
    /// is raised.
    /// </summary>
    protected void ResetBackColor() {
      m_backColor = System.Drawing.Color.Empty;
      OnBackColorChanged(System.EventArgs.Empty);
    }
    protected bool ShouldSerializeBackColor() {
      return !m_backColor.IsEmpty;
    }
    protected bool ShouldSerializeForeColor() {
      return !m_foreColor.IsEmpty;
    }
    /// <summary>
    /// Clears the override so BackHiColor falls back to the descriptor default or Highlight.
    /// </summary>
    protected void ResetBackHiColor() {
      m_backHiColor = System.Drawing.Color.Empty;
    }
    protected bool ShouldSerializeBackHiColor() {
      return !m_backHiColor.IsEmpty;
    }
    protected bool ShouldSerializeForeHiColor() {
      return !m_foreHiColor.IsEmpty;
    }
    /// <summary>
    /// A font equal to the current DefaultFont is not written, since the menu would resolve to the
    /// same font without it.
    /// </summary>
    protected bool ShouldSerializeFont() {
      return this.font != null && !this.font.Equals(DefaultFont);
    }
    /// <summary>
    /// An empty side caption is not serialized.
    /// </summary>
    protected bool ShouldSerializeSideCaption() {
      return !this.sideCaption.IsEmpty();
    }
    internal System.Drawing.Font DefaultFont {
      // Matches the fallback part of the Font getter, so assigning this font to Font clears an
      // explicit override.
      get {
        IBarInternal parentBar = ((IBarInternal)this).ParentBar;
        if (parentBar != null && ((IC1StyledControl)parentBar).Font != null) {
          return ((IC1StyledControl)parentBar).Font;
        }
        return System.Windows.Forms.SystemInformation.MenuFont;
      }
    }
    /// <summary>
    /// Only links whose padding equals oldPadding exactly are changed, which keeps padding set on
    /// individual links.
    /// </summary>
    private void ReplaceLinkPadding(System.Windows.Forms.Padding oldPadding, System.Windows.Forms.Padding newPadding) {
      foreach (C1CommandLink link in this.commandLinks) {
        if (link.Padding == oldPadding) {
          link.Padding = newPadding;
        }
      }
    }
    /// <summary>
    /// Internal access to the visible links without casting to IBarInternal.
    /// </summary>
    internal C1.Win.Command.C1VisibleLinks VisibleLinkList {
      get { return this.visibleLinks; }
    }
    /// <summary>
    /// IThemeHost exposes whether a theme is applied and the settings read from it, which are null
    /// after a null theme.
    /// </summary>
    bool IThemeHost.IsThemed {
      get { return this.isThemed; }
    }
    ThemeSettings IThemeHost.ThemeValues {
      get { return this.themeSettings; }
    }
  }
}
