/*
 * A toolbar link that opens a customization menu: either an options menu holding an add/remove
 * submenu, or the submenu itself, as chosen by ShowOptionsMenu. The submenu is rebuilt on every
 * popup. The customizer is initialized with the toolbar's holder and copies commands into a
 * private holder, whose command XML fills the menu with check entries marking which commands the
 * toolbar already links. Toggling an entry inserts or removes the matching toolbar link. Popup
 * handlers also re-resolve the toolbar's holder and move the UI strings subscription to it, so
 * menu captions follow string changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.Command
{
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    internal class ToolBarCustomizeLink : C1CommandLink
    {
        internal Form HostForm;
        /// <summary>
        /// _holder is re-resolved from the toolbar on every popup, while _originalHolder keeps the
        /// holder found at construction.
        /// </summary>
        private C1CommandHolder _holder;
        private C1CommandHolder _originalHolder;
        private C1ToolBar _toolBar;
        private C1CommandMenu _addRemoveMenu;
        private C1CommandMenu _optionsMenu;
        private C1CommandLink _addRemoveLink;
        private C1CommandLink _resetLink;
        private C1CommandLink _customizeLink;
        /// <summary>
        /// This private holder owns both menus and the reset and customize commands created here,
        /// kept apart from the toolbar's own holder.
        /// </summary>
        private C1CommandHolder _customizeHolder = new C1CommandHolder(true);
        private ToolBarCustomizer _customizer = new ToolBarCustomizer();
        private bool _showOptionsMenu = true;

        public ToolBarCustomizeLink(C1ToolBar toolBar)
        {
            _toolBar = toolBar;
            ButtonLook = ButtonLookFlags.Text;
            CreateMenus();
            _addRemoveMenu.ApplyStyleDescriptor(((IC1StyledControl)toolBar).StyleDescriptor);
            _optionsMenu.ApplyStyleDescriptor(((IC1StyledControl)toolBar).StyleDescriptor);
            // One empty link gives the submenu an entry before its first popup;
            // BuildAddRemoveItems clears it with all other links.
            C1CommandLink placeholder = new C1CommandLink();
            _addRemoveMenu.CommandLinks.Add(placeholder);
        }

        private void CreateMenus()
        {
            // The holder may be null here. In that case the captions stay unset and no strings
            // handler is attached until a popup finds a holder.
            _originalHolder = _holder = C1CommandHolder.GetHolder(_toolBar);
            _addRemoveMenu = new C1CommandMenu();
            _addRemoveMenu.Popup += new EventHandler(OnAddRemovePopup);
            _addRemoveMenu.HideNonRecentLinks = false;
            _addRemoveMenu.SeparateCheckBar = true;
            _customizeHolder.Commands.Add(_addRemoveMenu);
            _addRemoveLink = new C1CommandLink(_addRemoveMenu);
            _addRemoveLink.ButtonLook = ButtonLookFlags.Text;
            _optionsMenu = new C1CommandMenu();
            _optionsMenu.HideNonRecentLinks = false;
            // The options menu's first entry is the link that opens the add/remove submenu.
            _optionsMenu.CommandLinks.Add(_addRemoveLink);
            _optionsMenu.Popup += new EventHandler(OnOptionsPopup);
            _optionsMenu.ServiceFlag = CommandRole.OptionsMenu;
            _customizeHolder.Commands.Add(_optionsMenu);
            if (_holder != null)
            {
                _optionsMenu.Text = _holder.UIStrings[UIStringsEnum.CustomizeToolbarOptions];
                _addRemoveMenu.Text = _holder.UIStrings[UIStringsEnum.CustomizeAddRemoveItems];
                _holder.UIStrings.CollectionChanged += new EventHandler(OnUIStringsChanged);
            }
        }

        private void OnUIStringsChanged(object sender, EventArgs e)
        {
            UIStrings strings = (UIStrings)sender;
            _optionsMenu.Text = strings[UIStringsEnum.CustomizeToolbarOptions];
            _addRemoveMenu.Text = strings[UIStringsEnum.CustomizeAddRemoveItems];
            // The reset and customize links exist only after the submenu has been built at least
            // once, hence the null checks.
            if (_resetLink != null)
                _resetLink.Command.Text = strings[UIStringsEnum.CustomizeReset];
            if (_customizeLink != null)
                _customizeLink.Command.Text = strings[UIStringsEnum.CustomizeCustomize];
        }

        public bool ShowOptionsMenu
        {
            get
            {
                return _showOptionsMenu;
            }
            set
            {
                _showOptionsMenu = value;
                // The flag takes effect only through this setter, which points the link's command
                // at one of the two menus.
                if (_showOptionsMenu)
                {
                    Command = _optionsMenu;
                    return;
                }
                Command = _addRemoveMenu;
            }
        }

        public C1ToolBar ToolBar
        {
            get
            {
                return _toolBar;
            }
        }

        private C1CommandHolder CustomizeHolder
        {
            get
            {
                // When the current holder has no commands, the customizer is shown for the holder
                // found at construction.
                if (_holder.Commands.Count <= 0)
                    return _originalHolder;
                return _holder;
            }
        }

        /// <summary>
        /// Matches on either the link's command name or its cached command name. Null entries are
        /// skipped and the first match wins.
        /// </summary>
        private static C1CommandLink FindLink(string name, C1CommandLinks links)
        {
            foreach (C1CommandLink link in links)
            {
                if (link != null)
                {
                    if (link.Command.Name == name)
                        return link;
                    if (link.CachedCommand != null && link.CachedCommand.Name == name)
                        return link;
                }
            }
            return null;
        }

        private void BuildAddRemoveItems()
        {
            // The update bracket groups the whole rebuild. ClearAll discards the placeholder and
            // the previous reset and customize links.
            _addRemoveMenu.CommandLinks.BeginUpdate();
            _addRemoveMenu.CommandLinks.ClearAll();
            _customizeHolder.DefaultLayoutText = _holder.DefaultLayoutText;
            _customizeHolder.CommandXml.FillAddRemoveMenu(_addRemoveMenu, _toolBar.Text, _toolBar.Name);
            foreach (C1CommandLink link in _addRemoveMenu.CommandLinks)
            {
                if (link.Command != C1Command.Empty)
                {
                    // Checked is assigned before the handler is attached, so setting the initial
                    // state does not add or remove toolbar links. Only later toggles, which
                    // CheckAutoToggle makes a click produce, reach OnItemCheckedChanged.
                    link.Command.CheckAutoToggle = true;
                    link.Command.Checked = FindLink(link.Command.Name, _toolBar.CommandLinks) != null;
                    link.Command.CheckedChanged += new CheckedChangedEventHandler(OnItemCheckedChanged);
                    // Entries stay listed but are disabled when that bit of CustomizeOptions is
                    // clear.
                    link.Command.Enabled = ((int)_toolBar.CustomizeOptions & 4) > 0;
                    link.Command.ServiceFlag = CommandRole.CustomizeItem;
                    link.ButtonLook = ButtonLookFlags.TextAndImage;
                }
            }

            C1Command resetCommand = _customizeHolder.CreateCommand();
            resetCommand.Text = _holder.UIStrings[UIStringsEnum.CustomizeReset];
            resetCommand.Click += new ClickEventHandler(OnResetClick);
            _resetLink = new C1CommandLink(resetCommand);
            // The reset entry gets a separator only when item entries sit above it.
            _resetLink.Delimiter = _addRemoveMenu.CommandLinks.Count > 0;
            _resetLink.ButtonLook = ButtonLookFlags.Text;
            _addRemoveMenu.CommandLinks.Add(_resetLink);

            // The customize entry is added only when HideCustomizeOption is not set.
            if ((_toolBar.CustomizeOptions & CustomizeOptionsFlags.HideCustomizeOption) == 0)
            {
                C1Command customizeCommand = _customizeHolder.CreateCommand();
                customizeCommand.Text = _holder.UIStrings[UIStringsEnum.CustomizeCustomize];
                customizeCommand.Click += new ClickEventHandler(OnCustomizeClick);
                _customizeLink = new C1CommandLink(customizeCommand);
                _customizeLink.Delimiter = true;
                _customizeLink.ButtonLook = ButtonLookFlags.Text;
                _addRemoveMenu.CommandLinks.Add(_customizeLink);
            }
            _addRemoveMenu.CommandLinks.EndUpdate();
        }

        private void OnItemCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // sender is the menu entry's command; the command to place on the toolbar is taken
            // from its UserData.
            C1Command command = ((C1Command)sender).UserData as C1Command;
            if (e.NewValue)
            {
                // The link comes from the current holder's default layout first, then from the
                // command owner's layout, and finally a plain new link.
                C1CommandLink link = _holder.CommandXml.CreateDefaultLink(_toolBar.Text, _toolBar.Name, command);
                if (link == null)
                    link = command.Owner?.CommandXml.CreateDefaultLink(_toolBar.Text, _toolBar.Name, command) ?? new C1CommandLink(command);

                // The index counts checked entries up to the sender. If the sender already reads
                // as checked, with A checked, B unchecked and C as the sender, index ends at 1 and
                // the link is inserted at position 1, after A's link.
                int index = -1;
                foreach (C1CommandLink item in _addRemoveMenu.CommandLinks)
                {
                    if (item.Command != C1Command.Empty && item.Command.Checked)
                        index++;
                    if (item.Command == sender)
                        break;
                }

                if (index >= 0)
                    _toolBar.CommandLinks.Insert(index, link);
                else
                    _toolBar.CommandLinks.Add(link);
                // The link is attached to its nested control only after it is inside the toolbar's
                // collection.
                link.AttachNestedControl();
            }
            else
            {
                C1CommandLink existing = FindLink(command.Name, _toolBar.CommandLinks);
                if (existing != null)
                    _toolBar.CommandLinks.Remove(existing);
            }

            // After each toggle, tabbing is disabled in the open popup. That popup is this link's
            // own menu form when it has one, otherwise the parent menu's form.
            IBarInternal bar = Command as IBarInternal;
            if (bar != null)
            {
                if (bar.MenuForm != null)
                {
                    ((MenuPopup)bar.MenuForm).DisableTab();
                    return;
                }
                if (bar.ParentBar is C1CommandMenu)
                    ((MenuPopup)bar.ParentBar.MenuForm).DisableTab();
            }
        }

        private void OnResetClick(object sender, ClickEventArgs e)
        {
            // The reset looks up the layout to restore by the toolbar's Text.
            _holder.ResetToolbar(_toolBar.Text);
        }

        private void OnCustomizeClick(object sender, ClickEventArgs e)
        {
            // Records which link opened the customizer before showing it.
            ToolBarLayoutAddIn.openCustomizeMenu = this;
            _customizer.ShowCustomizer(CustomizeHolder);
        }

        private void OnAddRemovePopup(object sender, EventArgs e)
        {
            // The holder must be refreshed before the rebuild, because PrepareAddRemoveMenu and
            // BuildAddRemoveItems read _holder.
            OnOptionsPopup(sender, e);
            PrepareAddRemoveMenu();
        }

        private void PrepareAddRemoveMenu()
        {
            _customizer.Initialize(_holder);
            _customizer.CopyCommands(_customizeHolder, _originalHolder);
            BuildAddRemoveItems();
        }

        private void OnOptionsPopup(object sender, EventArgs e)
        {
            // The handler is removed from a previous holder, and removed then re-added on the
            // current one, so repeated popups never register it twice.
            C1CommandHolder previous = _holder;
            _holder = C1CommandHolder.GetHolder(_toolBar);
            if (previous != null && previous != _holder)
                previous.UIStrings.CollectionChanged -= new EventHandler(OnUIStringsChanged);
            if (_holder != null)
            {
                // Sharing the image list lets the add/remove entries show the toolbar's images.
                _customizeHolder.ImageList = _holder.ImageList;
                _holder.UIStrings.CollectionChanged -= new EventHandler(OnUIStringsChanged);
                _holder.UIStrings.CollectionChanged += new EventHandler(OnUIStringsChanged);
            }
            // The toolbar's theme is applied to the submenu on each popup.
            if (_toolBar != null)
                _addRemoveMenu.ThemeChanged(_toolBar.Theme);
        }
    }
}
