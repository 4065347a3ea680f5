namespace C1.Win.Command.Localization
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Localizable strings.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        static System.Resources.ResourceManager resourceMan;
        static System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Gets or sets the resource manager to get strings from.
        /// </summary>
        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                return resourceMan;
            }
            set
            {
                resourceMan = value;
            }
        }

        /// <summary>
        /// Gets or sets the culture info to get strings for.
        /// </summary>
		public static global::System.Globalization.CultureInfo UICulture
        {
            get
            {
				if (resourceCulture == null)
                    resourceCulture = global::System.Globalization.CultureInfo.CurrentUICulture;
                return resourceCulture;
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Link to Command.
        /// </summary>
        public static string NewCommandFormCaption
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Link to Command");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Command properties:.
        /// </summary>
        public static string CommandPropertiesLabel
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Command properties");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Create a new command:.
        /// </summary>
        public static string NewCommandLabel
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Create a new command");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Link to existing command:.
        /// </summary>
        public static string ExistingCommandLabel
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Link to existing command");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Standard command:.
        /// </summary>
        public static string StandardCommandLabel
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Standard command");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Text:.
        /// </summary>
        public static string TextLabel
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text:");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Name:.
        /// </summary>
        public static string NameLabel
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Name:");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Only one C1CommandHolder can be created on a form..
        /// </summary>
        public static string OnlyOneHolderOnForm
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Only one C1CommandHolder can be created on a form.");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Only one C1MainMenu can be created on a form..
        /// </summary>
        public static string OnlyOneMainMenuOnForm
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Only one C1MainMenu can be created on a form.");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Please note: Dock and Anchor properties of controls contained in a C1CommandDock are ignored at runtime..
        /// </summary>
        public static string InvalidChildDockAnchor
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Please note: Dock and Anchor properties of controls contained in a C1CommandDock are ignored" +
                        " at runtime.");
            }
        }

        public static string DsgnWinXpLookWarning
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "You have selected WindowsXP look and feel. Please note that it is supported only when" +
                        " running under Windows XP operating system. On other operating systems the defau" +
                        "lt OfficeXP look and feel will be used.");
            }
        }

        public static string DsgnDockingTabWarning
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Please note: If you want to enable the docking and floating features of C1DockingTab, " +
                        "you should put a C1CommandDock control on your form, and place the C1DockingTab i" +
                        "nside it.");
            }
        }

        public static string DsgnMakeCmdHandlerTrans
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Make command handler");
            }
        }

        public static string DsgnNoBarDesigner
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Could not get command bar designer.");
            }
        }

        public static string DsgnNoIDesignerHost
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Could not get IDesignerHost service.");
            }
        }

        public static string DsgnNoIComponentChangeService
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Could not get IComponentChangeService service.");
            }
        }

        public static string DsgnInsertCmdFmt
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Insert {0}");
            }
        }

        public static string DsgnErrorBoxCaption
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Error");
            }
        }

        public static string DsgnCantChangeName
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Could not change component name.");
            }
        }

        public static string DsgnVerbEdit
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Edit...");
            }
        }

        public static string DsgnVerbInsert
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Insert Item...");
            }
        }

        public static string DsgnVerbAppend
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Append Item...");
            }
        }

        public static string DsgnVerbAddChild
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add &Child Item...");
            }
        }

        public static string DsgnVerbLinkProps
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Link Properties");
            }
        }

        public static string DsgnVerbCmdProps
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "C&ommand Properties");
            }
        }

        public static string DsgnVerbMenuProps
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Menu Properties");
            }
        }

        public static string DsgnVerbTbarProps
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&ToolBar Properties");
            }
        }

        public static string DsgnVerbAbout
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}");
            }
        }

        public static string DsgnVerbAdd
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Add Item...");
            }
        }

        public static string DsgnVerbEditMenu
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Menu");
            }
        }

        public static string DsgnVerbAddTbar
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add Page with &ToolBar");
            }
        }

        public static string DsgnVerbAddPage
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add &Page");
            }
        }

        public static string DsgnVerbAddLink
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add &Link");
            }
        }

        public static string DsgnVerbRemovePage
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Remove Page");
            }
        }

        public static string DsgnVerbRemoveLink
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Remove Link");
            }
        }

        public static string DsgnVerbAddEmptyPage
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add &Empty Page");
            }
        }

        public static string DsgnAddEmptyPageTrans
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add Empty Page");
            }
        }

        public static string DsgnRemovePageTrans
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Remove Page");
            }
        }

        public static string DsgnAddTbarTrans
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add Toolbar");
            }
        }

        public static string DsgnDropTbarTrans
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Drop C1ToolBar");
            }
        }

        public static string DsgnAddCtrlTrans
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add control");
            }
        }

        public static string DsgnRemoveCtrlTrans
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Remove control");
            }
        }

        public static string DsgnMoveCtrlTrans
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move control");
            }
        }

        public static string DsgnTopicTrans
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Change topicbar");
            }
        }

        public static string DsgnAllVisualStyleDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The visual style of the component");
            }
        }

        public static string DsgnHolderEditCommandsDisp
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Commands");
            }
        }

        public static string DsgnHolderEditCommandsDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit the collection of commands");
            }
        }

        public static string DsgnHolderImageListDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The image list for command images");
            }
        }

        public static string DsgnHolderTransparentColorDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The transparent color for images not in image list");
            }
        }

        public static string DsgnHolderVisualStyleDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The visual style applied to all C1Command components");
            }
        }

        public static string DsgnHolderImageListName
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "ImageList");
            }
        }

        public static string DsgnHolderTransparentColorName
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "ImageTransparentColor");
            }
        }

        public static string DsgnHolderVisualStyleName
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "VisualStyle");
            }
        }

        public static string DsgnTabHolderImageListDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The image list used to provide images shown on the tabs");
            }
        }

        public static string DsgnTabAlignmentDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The area of the control (top, bottom, left or right) where the tabs are aligned");
            }
        }

        public static string DsgnTabTabLayoutDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The layout of text and images on the tabs");
            }
        }

        public static string DsgnTabTabLookDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The look of the tabs (whether to show text, image or both)");
            }
        }

        public static string DsgnTabTabSizeModeDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tabs sizing mode");
            }
        }

        public static string DsgnTabTabStyleDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The tabs style");
            }
        }

        public static string DsgnTabMultiLineDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value indicating whether more than one row of tabs can be displayed");
            }
        }

        public static string DsgnTabIndentDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The indentation of the first tab from the side of the control");
            }
        }

        public static string DsgnTabPaddingDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The amount of space around images and text shown on the tabs");
            }
        }

        public static string DsgnTabTabAreaBackColorDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The background color for the tabs area");
            }
        }

        public static string DsgnTabShowCaptionDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value indicating whether captions are shown on the tabs");
            }
        }

        public static string DsgnTabCanAutoHideDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value indicating whether tab pages can auto-hide (if both CanAutoHide and ShowCapti" +
                        "on are true, a pin icon appears in the caption area)");
            }
        }

        public static string DsgnTabCanCloseTabsDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value indicating whether individual tab pages can be closed by the end user");
            }
        }

        public static string DsgnTabCanMoveTabsDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value indicating whether the end user can rearrange tabs by dragging them around at" +
                        " runtime");
            }
        }

        public static string DsgnTabShowTabListDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value indicating whether to show a button with dropdown list of all tabs (not avai" +
                        "lable in multiline mode)");
            }
        }

        public static string DsgnTabAnimateDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value indicating whether to use animation when showing or hiding the pages");
            }
        }

        public static string DsgnTabPgTextDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The text shown on the tab");
            }
        }

        public static string DsgnTabPgCaptionTextDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The page caption text (if not specified, defaults to the value of the Text property" +
                        ")");
            }
        }

        public static string DsgnTabPgTabBackColorDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The tab background color");
            }
        }

        public static string DsgnTabPgTabBackColorSelectedDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The tab background color when the tab is selected");
            }
        }

        public static string DsgnTabPgTabForeColorSelectedDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The tab text color when the tab is selected");
            }
        }

        public static string DsgnOutImageListDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The image list used to provide images shown on the pages\' title bars");
            }
        }

        public static string DsgnOutLookAndFeelDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The look and feel style of this outbar");
            }
        }

        public static string DsgnOutPageLayoutDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The layout of text and image on the pages\' title bars");
            }
        }

        public static string DsgnOutAlignDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The alignment of text and image on the pages\' title bars");
            }
        }

        public static string DsgnOutPageTitleHeightDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The height of the pages\' title bars");
            }
        }

        public static string DsgnOutShowScrollButtonsDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value indicating whether buttons for scrolling toolbar links are visible");
            }
        }

        public static string DsgnOutAnimateDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value indicating whether to use animation when showing or hiding the pages");
            }
        }

        public static string DsgnRbarEditLinksDisp
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit command links");
            }
        }

        public static string DsgnRbarEditLinksDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit the collection of command links");
            }
        }

        public static string DsgnRbarBackColorDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The items\' background color");
            }
        }

        public static string DsgnRbarBackHiColorDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The highlighted items\' background color");
            }
        }

        public static string DsgnRbarForeColorDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The items\' text color");
            }
        }

        public static string DsgnRbarForeHiColorDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The highlighted items\' text color");
            }
        }

        public static string DsgnTbarMinButtonSizeDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The minimum toolbar button width or height");
            }
        }

        public static string DsgnTbarButtonLookHorzDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The default button look when the toolbar is horizontal");
            }
        }

        public static string DsgnTbarButtonLookVertDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The default button look when the toolbar is vertical");
            }
        }

        public static string DsgnTbarCustomizeButtonDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value indicating whether to show the customize button");
            }
        }

        public static string DsgnTbarWrapDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value indicating whether to wrap the toolbar or show a \"More...\" button if all it" +
                        "ems do not fit on a single line");
            }
        }

        public static string DsgnMmenuWrapDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value indicating whether to wrap the menu or show a \"More...\" menu item if all it" +
                        "ems do not fit on a single line");
            }
        }

        public static string DsgnOutPgTextDesc
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The text shown on the page title bar");
            }
        }

        public static string DsgnShowInvisibleItems
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether to show invisible items at design time.");
            }
        }

        public static string DsgnWarnWarning
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Warning");
            }
        }

        public static string DsgnWarnDontShowAgain
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Don\'t show this message again.");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to Edit Buttons....
        /// </summary>
        public static string ButtonsActionText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Buttons...");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Mail.
        /// </summary>
        public static string MailButtonText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Mail");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Calendar.
        /// </summary>
        public static string CalendarButtonText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Calendar");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Contacts.
        /// </summary>
        public static string ContactsButtonText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Contacts");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Tasks.
        /// </summary>
        public static string TasksButtonText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tasks");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Notes.
        /// </summary>
        public static string NotesButtonText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Notes");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Folder.
        /// </summary>
        public static string FolderButtonText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Folder");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Shortcut.
        /// </summary>
        public static string ShortcutButtonText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Shortcut");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Journal.
        /// </summary>
        public static string JournalButtonText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Journal");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to "{0}" Tasks.
        /// </summary>
        public static string PanelActionsHeaderText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "\"{0}\" Tasks");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to PanelActions.
        /// </summary>
        public static string PanelActionsCategoryName 
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "PanelActions");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to Add section header.
        /// </summary>
        public static string CreateSectionHeaderActionText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add section header");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to Add horizontal rule.
        /// </summary>
        public static string CreateHorizontalRuleActionText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add horizontal rule");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to Add docked panel.
        /// </summary>
        public static string CreateDockedPanelActionText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add docked panel");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to "{0}" Button Properties.
        /// </summary>
        public static string ButtonActionsHeaderText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "\"{0}\" Button Properties");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to ButtonActions.
        /// </summary>
        public static string ButtonActionsCategoryName
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "ButtonActions");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to Image.
        /// </summary>
        public static string ButtonImageActionText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Image");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to Small Image.
        /// </summary>
        public static string ButtonSmallImageActionText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Small Image");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to Text.
        /// </summary>
        public static string ButtonTextActionText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to Visible Button.
        /// </summary>
        public static string ButtonVisibleActionText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Visible Button");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to Resource not found: "{0}".
        /// </summary>
        public static string ResourceNotFoundMessage
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Resource not found: \"{0}\".");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to &Categorized.
        /// </summary>
        public static string CategorizedMenuItemText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Categorized");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to &Alphabetic.
        /// </summary>
        public static string AlphabeticMenuItemText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Alphabetic");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to &Description.
        /// </summary>
        public static string DescriptionMenuItemText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Description");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to VisualStyle.
        /// </summary>
        public static string VisualStyle
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "VisualStyle");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to &Reset Value.
        /// </summary>
        public static string ResetValueMenuItemText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Reset Value");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to Command Link.
        /// </summary>
        public static string NewLinkText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Command Link");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to Index to insert at is out of range..
        /// </summary>
        public static string InsertIndexOutOfRange
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Index to insert at is out of range.");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to Cannot create custom painter: {0}.
        /// </summary>
        public static string CannotCreatePainter
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot create custom painter: {0}");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to Cannot create custom colors: {0}.
        /// </summary>
        public static string CannotCreateColors
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot create custom colors: {0}");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to C1Command.
        /// </summary>
        public static string DsgnC1CommandCaption
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1Command");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to OutlookButtons.
        /// </summary>
        public static string OutlookButtonsCategoryName
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "OutlookButtons");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to New button.
        /// </summary>
        public static string CustomButtonText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "New button");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Enable Smart Designer.
        /// </summary>
        public static string EnableSmartDesigner
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Enable Smart Designer");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Add page.
        /// </summary>
        public static string AddPage
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add page");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Add topic page.
        /// </summary>
        public static string AddTopicPageTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add topic page");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit pages.
        /// </summary>
        public static string EditPages
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit pages");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit the collection of topic pages.
        /// </summary>
        public static string EditTopicPagesTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit the collection of topic pages");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Add topic link.
        /// </summary>
        public static string AddTopicLink
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add topic link");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit topic bar appearance and layout.
        /// </summary>
        public static string EditTopicBarAppearanceLayoutTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit topic bar appearance and layout");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit miscellaneous topic bar properties.
        /// </summary>
        public static string EditTopicBarMiscTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit miscellaneous topic bar properties");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Add tab page.
        /// </summary>
        public static string AddTabPageTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add tab page");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit the collection of tab pages.
        /// </summary>
        public static string EditTabPagesTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit the collection of tab pages");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit tabs area properties.
        /// </summary>
        public static string EditTabAreaTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit tabs area properties");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit docking tab appearance.
        /// </summary>
        public static string EditTabAppearanceTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit docking tab appearance");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit docking tab behavior.
        /// </summary>
        public static string EditTabBehaviorTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit docking tab behavior");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit tab page properties.
        /// </summary>
        public static string EditTabPageTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit tab page properties");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Add new command link/command.
        /// </summary>
        public static string AddCmdLinkTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add new command link/command");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit command links.
        /// </summary>
        public static string AddCmdLinksTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit command links");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit main menu appearance.
        /// </summary>
        public static string EditMainMenuAppearanceTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit main menu appearance");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit miscellaneous main menu properties.
        /// </summary>
        public static string EditMainMenuMiscTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit miscellaneous main menu properties");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Add button and corresponding panel.
        /// </summary>
        public static string AddNavButtonTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add button and corresponding panel");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Add button:.
        /// </summary>
        public static string AddNavButtonActionText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add button:");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Add page with toolbar.
        /// </summary>
        public static string AddOutPageToolbarTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add page with toolbar");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Add blank page.
        /// </summary>
        public static string AddOutPageBlankTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add blank page");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit outbar appearance and layout.
        /// </summary>
        public static string EditOutBarAppearanceLayoutTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit outbar appearance and layout");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit miscellaneous outbar properties.
        /// </summary>
        public static string EditOutBarMiscTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit miscellaneous outbar properties");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit the collection of outbar pages.
        /// </summary>
        public static string EditOutPagesTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit the collection of outbar pages");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit toolbar appearance.
        /// </summary>
        public static string EditToolBarAppearanceTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit toolbar appearance");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit toolbar layout.
        /// </summary>
        public static string EditToolBarLayoutTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit toolbar layout");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit miscellaneous toolbar properties.
        /// </summary>
        public static string EditToolBarMiscTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit miscellaneous toolbar properties");
            }
        }

        public static string ChangeCmdLinkTextTrans
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Change C1CommandLink text");
            }
        }

        public static string EditCmdPropsTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit command properties");
            }
        }

        public static string EditMenuAppearanceTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit menu appearance");
            }
        }

        public static string EditMenuSideCaptionTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit side caption properties");
            }
        }

        public static string InsertCmdLinkTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Insert command link");
            }
        }

        public static string DeleteCmdLinkTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delete command link");
            }
        }

        public static string EditCmdLinkPropsTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit command link");
            }
        }

        public static string ChangeLinkedCmdTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Change linked command");
            }
        }

        public static string EditNavBtnPropsTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit button properties");
            }
        }

        public static string EditOutPagePropsTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit outbar page properties");
            }
        }

        public static string ClickToEditText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Click to edit text");
            }
        }

        public static string ClickToSwitchPage
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Click to switch to this page");
            }
        }

        public static string EditTopicLinkAppearanceTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit topic link appearance");
            }
        }

        public static string DeleteTopicLinkTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delete topic link");
            }
        }

        public static string EditTopicPageAppearanceTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit topic page appearance");
            }
        }

        public static string DeleteTopicPageTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delete topic page");
            }
        }

        public static string EditNavBarAppearanceLayoutTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit navigation bar appearance and layout");
            }
        }

        public static string EditNavBarMiscTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit miscellaneous navigation bar properties");
            }
        }

        public static string AddNavBarOutlookBtnTip
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add a predefined outlook style button");
            }
        }

        public static string NavBarButtonPropsCaptionFmt
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1NavBarButton {0} - Properties");
            }
        }

        public static string TopicLinkPropsCaptionFmt
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1TopicLink {0} - Properties");
            }
        }

        public static string TopicPagePropsCaptionFmt
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1TopicPage {0} - Properties");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to &amp;File.
        /// </summary>
        public static string StandardCommandItemFile
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&File");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to &amp;New.
        /// </summary>
        public static string StandardCommandItemNew
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&New");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to &amp;Open.
        /// </summary>
        public static string StandardCommandItemOpen
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Open");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to &amp;Close.
        /// </summary>
        public static string StandardCommandItemClose
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Close");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to &amp;Save.
        /// </summary>
        public static string StandardCommandItemSave
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Save");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Save &amp;as....
        /// </summary>
        public static string StandardCommandItemSaveAs
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save &as...");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Save all.
        /// </summary>
        public static string StandardCommandItemSaveAll
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save all");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to &amp;Print....
        /// </summary>
        public static string StandardCommandItemPrint
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Print...");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to E&amp;xit.
        /// </summary>
        public static string StandardCommandItemExit
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "E&xit");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to &amp;Edit.
        /// </summary>
        public static string StandardCommandItemEdit
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Edit");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Cu&amp;t.
        /// </summary>
        public static string StandardCommandItemCut
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cu&t");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to &amp;Copy.
        /// </summary>
        public static string StandardCommandItemCopy
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Copy");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to &amp;Paste.
        /// </summary>
        public static string StandardCommandItemPaste
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Paste");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Select all.
        /// </summary>
        public static string StandardCommandItemSelectAll
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Select all");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to &amp;Undo.
        /// </summary>
        public static string StandardCommandItemUndo
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Undo");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to &amp;Delete.
        /// </summary>
        public static string StandardCommandItemDelete
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Delete");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Search.
        /// </summary>
        public static string StandardCommandItemSearch
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Search");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Find.
        /// </summary>
        public static string StandardCommandItemFind
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Find");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to FindNext.
        /// </summary>
        public static string StandardCommandItemFindNext
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "FindNext");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Replace.
        /// </summary>
        public static string StandardCommandItemReplace
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Replace");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Go to....
        /// </summary>
        public static string StandardCommandItemGoTo
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Go to...");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Format.
        /// </summary>
        public static string StandardCommandItemFormat
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Format");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Bold.
        /// </summary>
        public static string StandardCommandItemBold
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Bold");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Italic.
        /// </summary>
        public static string StandardCommandItemItalic
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Italic");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Underline.
        /// </summary>
        public static string StandardCommandItemUnderline
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Underline");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to StrikeOut.
        /// </summary>
        public static string StandardCommandItemStrikeOut
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "StrikeOut");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Align left.
        /// </summary>
        public static string StandardCommandItemAlignLeft
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Align left");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Align Center.
        /// </summary>
        public static string StandardCommandItemAlignCenter
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Align Center");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Align Right.
        /// </summary>
        public static string StandardCommandItemAlignRight
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Align Right");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Align Full.
        /// </summary>
        public static string StandardCommandItemAlignFull
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Align Full");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Window.
        /// </summary>
        public static string StandardCommandItemWindow
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Window");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Close window.
        /// </summary>
        public static string StandardCommandItemCloseWindow
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Close window");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Cascade.
        /// </summary>
        public static string StandardCommandItemCascade
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cascade");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Tile Horizontal.
        /// </summary>
        public static string StandardCommandItemTileHorz
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tile Horizontal");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Tile Vertical.
        /// </summary>
        public static string StandardCommandItemTileVert
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tile Vertical");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Minimize All.
        /// </summary>
        public static string StandardCommandItemMinimizeAll
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimize All");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Arrange.
        /// </summary>
        public static string StandardCommandItemArrange
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Arrange");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to &amp;Help.
        /// </summary>
        public static string StandardCommandItemHelp
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Help");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Contents.
        /// </summary>
        public static string StandardCommandItemContents
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Contents");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Topic Search.
        /// </summary>
        public static string StandardCommandItemTopicSearch
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Topic Search");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Register.
        /// </summary>
        public static string StandardCommandItemRegister
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Register");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Home page.
        /// </summary>
        public static string StandardCommandItemHomePage
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Home page");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to &amp;About.
        /// </summary>
        public static string StandardCommandItemAbout
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&About");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Dataset.
        /// </summary>
        public static string StandardCommandItemDataSet
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Dataset");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to First.
        /// </summary>
        public static string StandardCommandItemFirst
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "First");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Prior.
        /// </summary>
        public static string StandardCommandItemPrior
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Prior");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Next.
        /// </summary>
        public static string StandardCommandItemNext
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Next");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Last.
        /// </summary>
        public static string StandardCommandItemLast
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Last");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Insert.
        /// </summary>
        public static string StandardCommandItemInsert
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Insert");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Delete.
        /// </summary>
        public static string StandardCommandItemDelete2
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delete");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit.
        /// </summary>
        public static string StandardCommandItemEdit2
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Post.
        /// </summary>
        public static string StandardCommandItemPost
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Post");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Cancel.
        /// </summary>
        public static string StandardCommandItemCancel
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cancel");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Refresh.
        /// </summary>
        public static string StandardCommandItemRefresh
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Refresh");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Open the main menu.
        /// </summary>
        public static string MainFloatieOpenButtonToolTipText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open the main menu");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Close the main menu.
        /// </summary>
        public static string MainFloatieCloseButtonToolTipText
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Close the main menu");
            }
        }

        /// <summary>
        /// Localization of strings related to floaties
        /// </summary>
        public static class Floaties
        {
            /// <summary>
            /// Looks up a localized string similar to Foreground color.
            /// </summary>
            public static string ForeColorToolTip
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Foreground color");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to Foreground highlight color.
            /// </summary>
            public static string ForeHiColorToolTip
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Foreground highlight color");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to Background color.
            /// </summary>
            public static string BackColorToolTip
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Background color");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to Background highlight color.
            /// </summary>
            public static string BackHiColorToolTip
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Background highlight color");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to Background image layout.
            /// </summary>
            public static string BackgroundImageLayoutToolTip
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Background image layout");
                }
            }

            /// <summary>
            /// Looks up a localized string similar to Background image.
            /// </summary>
            public static string BackgroundImageToolTip
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Background image");
                }
            }

            public static class CommandLinkProperties
            {
                /// <summary>
                /// Looks up a localized string similar to Indicates whether this item is owner drawn .
                /// </summary>
                public static string OwnerDrawToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether this item is owner drawn");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether a delimiter should be drawn before this item.
                /// </summary>
                public static string DelimiterToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether a delimiter should be drawn before this item");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether this link should start a new column in the menu.
                /// </summary>
                public static string NewColumnToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether this link should start a new column in the menu");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether the item is always considered to be recently used (not hidden when hiding non-recent links is on).
                /// </summary>
                public static string AlwaysRecentToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether the item is always considered to be recently used (not hidden when h" +
                                "iding non-recent links is on)");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The command link text (if set, overrides the text of the linked command).
                /// </summary>
                public static string TextToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The command link text (if set, overrides the text of the linked command)");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The tooltip text (if set, overrides the tooltip of the linked command).
                /// </summary>
                public static string ToolTipTextToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The tooltip text (if set, overrides the tooltip of the linked command)");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Determines whether to show text, image, or both, in the command link.
                /// </summary>
                public static string ButtonLookToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Determines whether to show text, image, or both, in the command link");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Determines the behavior of this command link when the menu containing it is merged with another menu.
                /// </summary>
                public static string MergeTypeToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Determines the behavior of this command link when the menu containing it is merge" +
                                "d with another menu");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Determines the relative position of this command link when the menu containing it is merged with another menu.
                /// </summary>
                public static string MergeOrderToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Determines the relative position of this command link when the menu containing it i" +
                                "s merged with another menu");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The command linked to this command link.
                /// </summary>
                public static string CommandToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The command linked to this command link");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether this item shows up as default (bold) in a dropdown or context menu.
                /// </summary>
                public static string DefaultItemToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether this item shows up as default (bold) in a dropdown or context m" +
                                "enu");
                    }
                }
            }

            public static class CommandMenuAppearance
            {
                /// <summary>
                /// Looks up a localized string similar to The width of the image/checkbox bar in the menu. If set to 0, the width is calculated automatically.
                /// </summary>
                public static string ImageBarWidth
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The width of the image/checkbox bar in the menu. If set to 0, the width is calcula" +
                                "ted automatically");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Determines the way large menus (when all items cannot fit in one column) are displayed.
                /// </summary>
                public static string LargeMenuDisplayToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Determines the way large menus (when all items cannot fit in one column) are displa" +
                                "yed");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Menu font.
                /// </summary>
                public static string FontToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Menu font");
                    }
                }
            }

            public static class CommandProperties
            {
                /// <summary>
                /// Looks up a localized string similar to Indicates whether the value of the Checked property is toggled automatically when this command is invoked .
                /// </summary>
                public static string CheckAutoToggleToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether the value of the Checked property is toggled automatically when " +
                                "this command is invoked");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The command image.
                /// </summary>
                public static string ImageToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The command image");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The command category (must be specified for the command to appear in the customization dialog's "Commands" tab).
                /// </summary>
                public static string CategoryToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The command category (must be specified for the command to appear in the customizat" +
                                "ion dialog\'s \"Commands\" tab)");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The index of the command image in the command holder's image list.
                /// </summary>
                public static string ImageIndexToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The index of the command image in the command holder\'s image list");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The command icon.
                /// </summary>
                public static string IconToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The command icon");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The C1ContextMenu component associated with this command.
                /// </summary>
                public static string ContextMenuToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The C1ContextMenu component associated with this command");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The keyboard shortcut associated with this command.
                /// </summary>
                public static string ShortcutToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The keyboard shortcut associated with this command");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The command text.
                /// </summary>
                public static string TextToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The command text");
                    }
                }
            }

            public static class DockingTabAppearance
            {
                /// <summary>
                /// Looks up a localized string similar to The width of the automatic splitter appearing between the pages when page docking is enabled.
                /// </summary>
                public static string SplitterWidthToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The width of the automatic splitter appearing between the pages when page docking" +
                                " is enabled");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Determines the style of the border around the control.
                /// </summary>
                public static string BorderStyleToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Determines the style of the border around the control");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The background color of the tab area.
                /// </summary>
                public static string TabAreaBackColorToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The background color of the tab area");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The image list used to provide images shown on the tabs.
                /// </summary>
                public static string ImageListToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The image list used to provide images shown on the tabs");
                    }
                }
            }

            public static class DockingTabTabArea
            {
                /// <summary>
                /// Looks up a localized string similar to The indentation of the first tab from the side of the control.
                /// </summary>
                public static string IndentToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The indentation of the first tab from the side of the control");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The distance between tabs (may be negative to overlap tabs).
                /// </summary>
                public static string TabsSpacingToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The distance between tabs (may be negative to overlap tabs)");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The distance between the edge of the tab area and the tabs.
                /// </summary>
                public static string TabAreaSpacingToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The distance between the edge of the tab area and the tabs");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The look of the tabs (whether they show text, image or both).
                /// </summary>
                public static string TabLookToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The look of the tabs (whether they show text, image or both)");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The layout of text and image on the tabs.
                /// </summary>
                public static string TabLayoutToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The layout of text and image on the tabs");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Determines the mode of sizing the tabs.
                /// </summary>
                public static string TabSizeModeToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Determines the mode of sizing the tabs");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Determines how tabs are aligned along the side of the page content area.
                /// </summary>
                public static string AlignTabsToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Determines how tabs are aligned along the side of the page content area");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Determines the direction of the text drawn on the tabs.
                /// </summary>
                public static string TextDirectionToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Determines the direction of the text drawn on the tabs");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The size of the tabs (zero value auto-sizes the tabs).
                /// </summary>
                public static string TabSizeToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The size of the tabs (zero value auto-sizes the tabs)");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The side of the control (top, bottom, left or right) along which the tabs are aligned.
                /// </summary>
                public static string AlignmentToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The side of the control (top, bottom, left or right) along which the tabs are alig" +
                                "ned");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to The padding around text/images on the tabs.
                /// </summary>
                public static string TabPaddingToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The padding around text/images on the tabs");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether more than one row of tabs can be displayed.
                /// </summary>
                public static string MultiLineToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether more than one row of tabs can be displayed");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Determines the look and feel of the tab control.
                /// </summary>
                public static string TabStyleToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Determines the look and feel of the tab control");
                    }
                }
            }

            public static class MainMenuAppearance
            {
                /// <summary>
                /// Looks up a localized string similar to Main menu font.
                /// </summary>
                public static string FontToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Main menu font");
                    }
                }
                /// <summary>
                /// Looks up a localized string similar to Show background image in image bar.
                /// </summary>
                public static string BackImageInImageBarToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show background image in image bar");
                    }
                }
            }

            public static class MainMenuMisc
            {
                /// <summary>
                /// Looks up a localized string similar to Indicates whether to use wait cursor.
                /// </summary>
                public static string UseWaitCursorToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether to use wait cursor");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to MainMenu cursor.
                /// </summary>
                public static string CursorToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "MainMenu cursor");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether the mainmenu is visible.
                /// </summary>
                public static string VisibleToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether the mainmenu is visible");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether the mainmenu is enabled.
                /// </summary>
                public static string EnabledToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether the mainmenu is enabled");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Minimum height of the mainmenu.
                /// </summary>
                public static string MinimumSizeHeightToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimum height of the mainmenu");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Maximum width of the mainmenu.
                /// </summary>
                public static string MaximumSizeWidthToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximum width of the mainmenu");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Minimum width of the mainmenu.
                /// </summary>
                public static string MinimumSizeWidthToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimum width of the mainmenu");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Maximum height of the mainmenu.
                /// </summary>
                public static string MaximumSizeHeightToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximum height of the mainmenu");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Minimum size of the mainmenu.
                /// </summary>
                public static string MinimumSizeLabelToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimum size of the mainmenu");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Maximum size of the mainmenu.
                /// </summary>
                public static string MaximumSizeLabelToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximum size of the mainmenu");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether to show invisible items in the designer.
                /// </summary>
                public static string ShowInvisibleItemsToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether to show invisible items in the designer");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether the mainmenu is locked.
                /// </summary>
                public static string LockedToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether the mainmenu is locked");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether to generate member for the mainmenu.
                /// </summary>
                public static string GenerateMemberToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether to generate member for the mainmenu");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Bottom margin.
                /// </summary>
                public static string MarginBottomToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Bottom margin");
                    }
                }
            }

            public static class TabPageProperties
            {
                /// <summary>
                /// Looks up a localized string similar to Text shown on the tab.
                /// </summary>
                public static string TextToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text shown on the tab");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Text in the page caption area (leave blank to show tab text).
                /// </summary>
                public static string CaptionTextToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text in the page caption area (leave blank to show tab text)");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Tab tooltip.
                /// </summary>
                public static string ToolTipTextToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tab tooltip");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Tab image.
                /// </summary>
                public static string ImageToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tab image");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Tab background color.
                /// </summary>
                public static string TabBackColorToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tab background color");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Tab background color when this page is selected.
                /// </summary>
                public static string TabBackColorSelectedToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tab background color when this page is selected");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Tab text color when this page is selected.
                /// </summary>
                public static string TabForeColorSelectedToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tab text color when this page is selected");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Index of the tab image in the tab control's ImageList.
                /// </summary>
                public static string ImageIndexToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Index of the tab image in the tab control\'s ImageList");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Tab page font.
                /// </summary>
                public static string FontToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tab page font");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Tab text color when this page is not selected.
                /// </summary>
                public static string TabForeColorToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tab text color when this page is not selected");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Tab page background color.
                /// </summary>
                public static string BackColorToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tab page background color");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Tab page text color.
                /// </summary>
                public static string ForeColorToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tab page text color");
                    }
                }
            }


            public static class ToolBarAppearance
            {
                /// <summary>
                /// Looks up a localized string similar to Border dark color.
                /// </summary>
                public static string DarkColorToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Border dark color");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Border light color.
                /// </summary>
                public static string LightColorToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Border light color");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Border width.
                /// </summary>
                public static string BorderWidthToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Border width");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Border style.
                /// </summary>
                public static string BorderStyleToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Border style");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Bottom border edge visibility.
                /// </summary>
                public static string BorderBottomEdgeToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Bottom border edge visibility");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Right border edge visibility.
                /// </summary>
                public static string BorderRightEdgeToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Right border edge visibility");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Top border edge visibility.
                /// </summary>
                public static string BorderTopEdgeToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Top border edge visibility");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Left border edge visibility.
                /// </summary>
                public static string BorderLeftEdgeToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Left border edge visibility");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Border edges visibility.
                /// </summary>
                public static string EdgesLabelToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Border edges visibility");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Toolbar text (shows as form caption when toolbar is floating).
                /// </summary>
                public static string TextToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Toolbar text (shows as form caption when toolbar is floating)");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Toolbar font.
                /// </summary>
                public static string FontToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Toolbar font");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Show background image in image bar when toolbar's style is DropDownMenu.
                /// </summary>
                public static string BackImageInImageBarToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show background image in image bar when toolbar\'s style is DropDownMenu");
                    }
                }
            }

            public static class ToolBarLayout
            {
                /// <summary>
                /// Looks up a localized string similar to Minimum button size (width for horizontal orientation, height for vertical).
                /// </summary>
                public static string MinButtonSizeToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimum button size (width for horizontal orientation, height for vertical)");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Button width (height for vertical orientation); enter 0 for auto-sizing.
                /// </summary>
                public static string ButtonWidthToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Button width (height for vertical orientation); enter 0 for auto-sizing");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Toolbar style (regular or menu-like).
                /// </summary>
                public static string ToolBarStyleToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Toolbar style (regular or menu-like)");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether to wrap button text if it does not fit.
                /// </summary>
                public static string WrapTextToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether to wrap button text if it does not fit");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Enforce specified look on all buttons in vertical orientation.
                /// </summary>
                public static string ButtonLookEnforceVertToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Enforce specified look on all buttons in vertical orientation");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Enforce specified look on all buttons in horizontal orientation.
                /// </summary>
                public static string ButtonLookEnforceHorzToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Enforce specified look on all buttons in horizontal orientation");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Button look for vertical toolbar orientation.
                /// </summary>
                public static string ButtonLookVertToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Button look for vertical toolbar orientation");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Layout of image and text in buttons for vertical toolbar orientation.
                /// </summary>
                public static string ButtonLayoutVertToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Layout of image and text in buttons for vertical toolbar orientation");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Button look for horizontal toolbar orientation.
                /// </summary>
                public static string ButtonLookHorzToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Button look for horizontal toolbar orientation");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Layout of image and text in buttons for horizontal toolbar orientation.
                /// </summary>
                public static string ButtonLayoutHorzToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Layout of image and text in buttons for horizontal toolbar orientation");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether to wrap the toolbar when some items do not fit in a single line, or show a "More..." button .
                /// </summary>
                public static string WrapToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether to wrap the toolbar when some items do not fit in a single line," +
                                " or show a \"More...\" button");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether the end user can move the toolbar (used only if the toolbar isplaced in a C1CommandDock).
                /// </summary>
                public static string MovableToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether the end user can move the toolbar (used only if the toolbar isp" +
                                "laced in a C1CommandDock)");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Toolbar orientation (regular style toolbar only).
                /// </summary>
                public static string HorizontalToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Toolbar orientation (regular style toolbar only)");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Button alignment.
                /// </summary>
                public static string ButtonAlignToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Button alignment");
                    }
                }
            }

            public static class ToolBarMisc
            {
                /// <summary>
                /// Looks up a localized string similar to Indicates whether the menu closes when some items do not fit on the toolbar..
                /// </summary>
                public static string CloseMoreOnItemClickToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether the menu closes when some items do not fit on the toolbar.");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether to show button tooltips.
                /// </summary>
                public static string ShowToolTipsToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether to show button tooltips");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether to use wait cursor.
                /// </summary>
                public static string UseWaitCursorToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether to use wait cursor");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether the toolbar adjusts its size to accommodate all buttons.
                /// </summary>
                public static string AutoSizeToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether the toolbar adjusts its size to accommodate all buttons");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Toolbar docking.
                /// </summary>
                public static string DockToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Toolbar docking");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Toolbar cursor.
                /// </summary>
                public static string CursorToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Toolbar cursor");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether the toolbar is visible.
                /// </summary>
                public static string VisibleToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether the toolbar is visible");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether the toolbar is enabled.
                /// </summary>
                public static string EnabledToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether the toolbar is enabled");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Minimum height of the toolbar.
                /// </summary>
                public static string MinimumSizeHeightToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimum height of the toolbar");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Maximum width of the toolbar.
                /// </summary>
                public static string MaximumSizeWidthToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximum width of the toolbar");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Minimum width of the toolbar.
                /// </summary>
                public static string MinimumSizeWidthToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimum width of the toolbar");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Maximum height of the toolbar.
                /// </summary>
                public static string MaximumSizeHeightToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximum height of the toolbar");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Minimum size of the toolbar.
                /// </summary>
                public static string MinimumSizeLabelToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimum size of the toolbar");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Maximum size of the toolbar.
                /// </summary>
                public static string MaximumSizeLabelToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximum size of the toolbar");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether to show invisible items in the designer.
                /// </summary>
                public static string ShowInvisibleItemsToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether to show invisible items in the designer");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether the toolbar is locked.
                /// </summary>
                public static string LockedToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether the toolbar is locked");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Indicates whether to generate member for the toolbar.
                /// </summary>
                public static string GenerateMemberToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether to generate member for the toolbar");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Bottom margin.
                /// </summary>
                public static string MarginBottomToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Bottom margin");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Right margin.
                /// </summary>
                public static string MarginRightToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Right margin");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Top margin.
                /// </summary>
                public static string MarginTopToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Top margin");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to All margins.
                /// </summary>
                public static string MarginAllToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "All margins");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Left margin.
                /// </summary>
                public static string MarginLeftToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Left margin");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Show customize button (available only if the toolbar is inside a C1CommandDock).
                /// </summary>
                public static string CustomizeButtonToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show customize button (available only if the toolbar is inside a C1CommandDock)");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Available customization options.
                /// </summary>
                public static string CustomizeOptionsToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Available customization options");
                    }
                }

                /// <summary>
                /// Looks up a localized string similar to Margins.
                /// </summary>
                public static string MarginsLabelToolTip
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Margins");
                    }
                }
            }
        }
    }
}
