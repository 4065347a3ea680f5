/*
 * Exposes user-visible texts for commands, toolbars, docking tabs and navigation panels as static
 * string properties. Every getter passes two arguments to StringsManager.GetString: its own
 * accessor, obtained with MethodInfo.GetCurrentMethod, and an English text written in the code. It
 * returns whatever that call returns. Many texts have a paired ...Hlp property whose text
 * describes the first, and a few exception messages sit in the nested Errors class.
 */
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.Command.Localization
{
  /// <summary>
  /// Localization support for framework strings.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)] // hide from customers 
  public static class Strings
  {
    #region ** fields

    /// <summary>
    /// The resource manager.
    /// </summary>
    private static System.Resources.ResourceManager _resMan;

    #endregion

    #region ** properties

    /// <summary>
    /// Sets the resource manager to be used.
    /// </summary>
    public static System.Resources.ResourceManager ResourceManager
    {
      // Returns whatever was last assigned, or null if nothing has been set.
      get { return _resMan; }
      // No validation: null or a replacement manager is stored as given.
      set { _resMan = value; }
    }

    /// <summary>
    /// Gets the UI culture being used.
    /// </summary>
    public static System.Globalization.CultureInfo UICulture
    {
      // Read on every access, so it follows changes to the current thread's UI culture rather than
      // a value captured once.
      get { return System.Globalization.CultureInfo.CurrentUICulture; }
    }

    #endregion

    #region ** string properties
    /// <summary>
    /// Inside a property getter, MethodInfo.GetCurrentMethod returns the accessor method, here
    /// get_UisMore, so renaming the property changes the method passed to StringsManager.
    /// </summary>
    public static string UisMore
    {
      // The literal is the English text handed over with the accessor; the three trailing periods
      // are part of it.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "More..."); }
    }
    // Description for property: UisMore.
    public static string UisMoreHlp
    {
      // The escaped quotes put literal double quotes around the command name in the returned text.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text of the \"More...\" command."); }
    }
    /// <summary>
    /// Paired with UisCustomizeToolbarOptionsHlp below; such pairs differ only in their text, and
    /// the call pattern is identical.
    /// </summary>
    public static string UisCustomizeToolbarOptions
    {
      // Toolbar Options has no trailing periods, unlike Customize... further down.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Toolbar Options"); }
    }
    // Description for property: UisCustomizeToolbarOptions.
    public static string UisCustomizeToolbarOptionsHlp
    {
      // Most command descriptions follow the pattern Text of the "..." command, with the command's
      // English text in escaped quotes.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text of the \"Toolbar Options\" command."); }
    }
    public static string UisCustomizeAddRemoveItems
    {
      // The ampersand before A is the Windows Forms access-key marker, so when this is used as
      // menu text A is underlined and the ampersand is not displayed.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Add or Remove Buttons"); }
    }
    // Description for property: UisCustomizeAddRemoveItems.
    public static string UisCustomizeAddRemoveItemsHlp
    {
      // This description quotes the command text without its ampersand.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text of the \"Add or Remove Buttons\" command."); }
    }
    public static string UisCustomizeReset
    {
      // Same English text as OptionsFormResetButtonText, but reached through its own accessor.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Reset"); }
    }
    // Description for property: UisCustomizeReset.
    public static string UisCustomizeResetHlp
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text of the \"Reset\" command."); }
    }
    public static string UisCustomizeCustomize
    {
      // The text ends in three periods rather than a single ellipsis character.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Customize..."); }
    }
    // Description for property: UisCustomizeCustomize.
    public static string UisCustomizeCustomizeHlp
    {
      // The quoted name keeps the three periods of the command text.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text of the \"Customize...\" command."); }
    }
    public static string UisMoreMdiChildren
    {
      // W is the access key; the description below repeats the ampersand inside its quoted text.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "More &Windows..."); }
    }
    // Description for property: UisMoreMdiChildren.
    public static string UisMoreMdiChildrenHlp
    {
      // The ampersand is kept inside the quoted name here, unlike in the Add or Remove Buttons
      // description.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text of the \"More &Windows...\" menu item created by C1CommandMdiList."); }
    }
    /// <summary>
    /// Tooltip texts for the docking tab buttons start here; each has an ...Hlp description naming
    /// the button it belongs to.
    /// </summary>
    public static string DockingTabCloseTooltip
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Close"); }
    }
    // Description for property: DockingTabCloseTooltip.
    public static string DockingTabCloseTooltipHlp
    {
      // Descriptions for tooltips say which docking tab button the tooltip is for.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tooltip for the close C1DockingTab button."); }
    }
    public static string DockingTabListTooltip
    {
      // Tab List is the tooltip for the button that lists the tab pages, as its description below
      // states.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tab List"); }
    }
    // Description for property: DockingTabListTooltip.
    public static string DockingTabListTooltipHlp
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tooltip for the tabpage list C1DockingTab button."); }
    }
    public static string DockingTabPinTooltip
    {
      // The pin button's tooltip reads Auto Hide, not Pin.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Auto Hide"); }
    }
    // Description for property: DockingTabPinTooltip.
    public static string DockingTabPinTooltipHlp
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tooltip for the auto hide C1DockingTab button."); }
    }
    public static string DockingTabScrollNextTooltip
    {
      // Scroll Right belongs to the Next button and Scroll Left to the Prev button below.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Scroll Right"); }
    }
    // Description for property: DockingTabScrollNextTooltip.
    public static string DockingTabScrollNextTooltipHlp
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tooltip for the scroll right C1DockingTab button."); }
    }
    public static string DockingTabScrollPrevTooltip
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Scroll Left"); }
    }
    // Description for property: DockingTabScrollPrevTooltip.
    public static string DockingTabScrollPrevTooltipHlp
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tooltip for the scroll left C1DockingTab button."); }
    }
    public static string ShowButtonsMenuText
    {
      // Paired with HideButtonsMenuText; these navigation texts have no ...Hlp companion.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Show additional buttons"); }
    }
    public static string HideButtonsMenuText
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Hide additional buttons"); }
    }
    public static string OptionsMenuText
    {
      // Ends in three periods, like Customize... above.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Navigation panel options..."); }
    }
    public static string OptionsFormLabelText
    {
      // Texts for the options form follow: label, Move Up, Move Down, Reset, OK and Cancel, then
      // the form's caption.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Rearrange Buttons"); }
    }
    public static string OptionsFormMoveUpButtonText
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Move Up"); }
    }
    public static string OptionsFormMoveDownButtonText
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Move Down"); }
    }
    public static string OptionsFormResetButtonText
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Reset"); }
    }
    public static string OptionsFormOkButonText
    {
      // Same English text as DialogOK, but reached through its own accessor.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "OK"); }
    }
    public static string OptionsFormCancelText
    {
      // Same English text as DialogCancel.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cancel"); }
    }
    public static string OptionsFormText
    {
      // Caption of the options form; the menu text above, Navigation panel options..., uses lower
      // case and three periods.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Navigation Panel Options"); }
    }
    public static string AddRemoveMenuText
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add/Remove buttons"); }
    }
    public static string CustomizeButtonsToolTipText
    {
      // A tooltip text with no Hlp pair.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Customize Buttons"); }
    }
    public static string CollapsedBarText
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Folders"); }
    }
    public static string CustConfirmToolbarDeleteFmt
    {
      // Format text with one placeholder: {0} sits inside escaped double quotes after the word
      // toolbar. Formatting it with String.Format and no argument throws FormatException.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Do you really want to delete toolbar \"{0}\"?"); }
    }
    public static string CustRenameToolbarDlg
    {
      // A dialog title with no placeholder, unlike the two texts around it.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Rename toolbar"); }
    }
    public static string CustDuplicateToolbarName
    {
      // {0} opens the sentence, so a name of Main gives Main toolbar name already exists.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "{0} toolbar name already exists"); }
    }
    public static string CustStatusSaving
    {
      // Status texts: Saving, Restoring and Resetting end in three periods, while Done ends in
      // one.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Saving..."); }
    }
    public static string CustStatusRestoring
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Restoring..."); }
    }
    public static string CustStatusResetting
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Resetting..."); }
    }
    public static string CustStatusDone
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Done."); }
    }
    public static string DsgnCustomizerPromptHelp
    {
      // {0} is wrapped in escaped quotes; DsgnCustomizerStatusHelp below has the same shape with
      // the word status.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The \"{0}\" customizer prompt string."); }
    }
    public static string DsgnCustomizerStatusHelp
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The \"{0}\" customizer status string."); }
    }
    public static string BothToolbarAndDockingTab
    {
      // Messages from here on read as rule violations rather than labels.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "A C1CommandDock cannot contain both toolbars and C1DockingTab controls."); }
    }
    public static string DockingTabInvalidTabPageType
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Only objects of the type C1DockingTabPage can be added to the Controls collection of C1DockingTab."); }
    }
    public static string OnlyModifierKeysAllowed
    {
      // Names Control, Shift and Alt as the allowed keys in the message text.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Only modifier keys (Control, Shift or Alt) are allowed."); }
    }
    public static string DockingTabDock
    {
      // Names DockStyle.None in the text and, unlike its neighbours, has no final period.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "C1DockingTab placed on C1CommandDock must have Dock property equal to DockStyle.None"); }
    }
    public static string DockingTabTabPageOnTabPage
    {
      // This message and TabPageNotOnDockingTab are mirrored by OutBarOutPageOnOutPage and
      // OutPageNotOnOutBar further down.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "A C1DockingTabPage cannot be added to a C1DockingTabPage."); }
    }
    public static string TabPageNotOnDockingTab
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "A C1DockingTabPage can be parented only to a C1DockingTab control."); }
    }
    public static string TextForHorzMenuPadding
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "M"); }
    }
    public static string TextForVertMenuPadding
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Mjkl"); }
    }
    public static string DsgnPageNameFmt
    {
      // There is no space before {0}, so 3 gives Page3, whereas DsgnPageTextFmt at the end gives
      // Page 3.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Page{0}"); }
    }
    public static string CommandAndShortcutTooltipFmt
    {
      // Two placeholders: {0}, then {1} in parentheses, so Save and Ctrl+S give Save (Ctrl+S);
      // both arguments are needed when formatting.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "{0} ({1})"); }
    }
    public static string EmptyCommandText
    {
      // Empty command and New Command differ in capitalisation as well as wording.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Empty command"); }
    }
    public static string NewCommandText
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "New Command"); }
    }
    public static string EmptyIsReadOnly
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "C1Command.Empty is readonly. You cannot change properties for the empty command."); }
    }
    public static string NoneInParen
    {
      // The parentheses are part of the returned text.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(none)"); }
    }
    public static string OnlyCommandsInHolder
    {
      // This message, OnlyLinksInLinks and OnlyOutPagesInOutPages share the sentence shape Only
      // objects of type X can be contained in Y.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Only objects of type C1Command can be contained in C1CommandHolder."); }
    }
    public static string CannotSetC1CommandExtender
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "C1Command extender property can be set only on controls with a Click or a default event."); }
    }
    public static string StyleCannotBeCustom
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "C1CommandHolder's VisualStyle property cannot be Custom."); }
    }
    public static string LinkRecursion
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Recursion in menu tree."); }
    }
    public static string OnlyLinksInLinks
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Only objects of type C1CommandLink can be contained in C1VisibleLinks."); }
    }
    public static string MdiListInSubmenusOnly
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "C1CommandMdiList can only be put in a C1CommandMenu."); }
    }
    public static string MdiListText
    {
      // The angle brackets are part of the returned text.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "<MDI Windows List>"); }
    }
    public static string SelectMdiForm
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Select MDI child window form"); }
    }
    public static string NewMenuText
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "New Menu"); }
    }
    public static string MdiWindowListTitle
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Select Window"); }
    }
    public static string DialogOK
    {
      // General dialog buttons, worded the same as the options form buttons above.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "OK"); }
    }
    public static string DialogCancel
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cancel"); }
    }
    public static string C1SideCaptionDisplayName
    {
      // The parentheses are part of the display name, as in C1BorderDisplayName below.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(C1SideCaption)"); }
    }
    public static string OnlyPanelsAllowedMessage
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "C1NavBarPanel is the only control that can be placed on a C1NavBar."); }
    }
    public static string ButtonNotFoundMessage
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Specified button not found in the Buttons collection."); }
    }
    public static string ThemeApplied
    {
      // Lower case and without a final period, unlike most messages here.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "theme applied"); }
    }
    public static string PanelDefaultName
    {
      // Ends with a space that stays in the result, so concatenating 2 gives Panel 2.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Panel "); }
    }
    public static string OnlyOutPagesInOutPages
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Only objects of type C1OutPage can be contained in C1OutPages."); }
    }
    public static string ObjectNotInCollection
    {
      // A general not-found message with no placeholder for the object.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The specified object was not found in the collection."); }
    }
    public static string OutBarOutPageOnOutPage
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "A C1OutPage cannot be added to a C1OutPage."); }
    }
    public static string OutPageNotOnOutBar
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "A C1OutPage can be parented only to a C1OutBar control."); }
    }
    public static string C1BorderDisplayName
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(C1BorderStyle)"); }
    }
    public static string OnlyDockedBarsCustomizable
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Only toolbars placed in a C1CommandDock can be customizable at runtime."); }
    }
    /// <summary>
    /// One description per customization flag, from None through All;
    /// CustOptionsHideCustomizeOption describes a separate option.
    /// </summary>
    public static string CustOptionsFlagsNone
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "No customizations are allowed."); }
    }
    public static string CustOptionsFlagsDelete
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The toolbar can be deleted."); }
    }
    public static string CustOptionsFlagsAddItem
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Items can be added to the toolbar."); }
    }
    public static string CustOptionsFlagsRemoveItem
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Items can be removed from the toolbar."); }
    }
    public static string CustOptionsFlagsCustomize
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Customize button on a toolbar can be enabled or disabled."); }
    }
    public static string CustOptionsFlagsAll
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "All customizations are allowed."); }
    }
    public static string CustOptionsHideCustomizeOption
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Hides Customize menu item from Add and Remove Buttons menu."); }
    }
    public static string ToolbarButtonWidthLessThen16
    {
      // The number shown comes only from {0}; the 16 in the property name does not appear in the
      // text.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Toolbar button width cannot be less than {0}."); }
    }
    public static string DsgnDragLinkTrans
    {
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Move C1CommandLink"); }
    }
    public static string TopicBarNotParent
    {
      // Uses a typographic apostrophe (’) rather than an ASCII one in can’t.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "C1TopicBar can’t be a parent of any child control."); }
    }
    public static string TopicLinkTextFmt
    {
      // One placeholder: 2 gives Link 2.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Link {0}"); }
    }
    public static string DsgnPageTextFmt
    {
      // Has a space before {0}, so 3 gives Page 3.
      get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Page {0}"); }
    }

    /// <summary>
    /// A nested static class: accessors here have Errors as their declaring type, so they stay
    /// distinct from any same-named property of Strings.
    /// </summary>
    public static class Errors
    {
      /// <summary>
      /// Range messages name the property but not the allowed limits.
      /// </summary>
      public static string SectorSpanIsOutOfRange
      {
        get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "SectorSpan is out of range."); }
      }
      public static string SectorCountIsOutOfRange
      {
        // Same shape as SectorSpanIsOutOfRange, naming SectorCount instead.
        get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "SectorCount is out of range."); }
      }
      public static string CannotSetExpandedWhenMenuNotShown
      {
        // Both menu-state messages share the phrase when it is not shown and differ only in the
        // value named.
        get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot set menu expanded value when it is not shown."); }
      }
      public static string CannotSetPosWhenMenuNotShown
      {
        get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot set menu position when it is not shown."); }
      }
      public static string NotRadialMenuItemBase
      {
        get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Not a RadialMenuItemBase."); }
      }
      public static string CannotSetCentralTabMinimumWidth
      {
        // Last message in Errors; new ones follow the same getter pattern with GetCurrentMethod.
        get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot set central tab minimum width."); }
      }
    }

    #endregion
  }
}
