/*
 * Accessible object for one command link, shown as a menu item. Its name, keyboard shortcut and
 * description are derived from the link's text and tooltip. The parent is resolved through
 * AccessibilityHelper from the link's bar, and navigation goes through
 * AccessibilityHelper.NavigateLink. Children exist only when the link's command is a submenu, in
 * which case they are that submenu's links. NotifyStateChanged lets the parent raise a focus event
 * when the link turns hot.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Command
{
    internal class CommandLinkAccessibleObject : AccessibleObject
    {
        private C1CommandLink _link;

        public CommandLinkAccessibleObject(C1CommandLink link)
        {
            _link = link;
        }

        private string _name
        {
            get
            {
                // Mnemonic markers are removed: "&File" becomes "File", and every '&' is dropped,
                // so "A&&B" becomes "AB".
                return _link.Text.Replace("&", string.Empty);
            }
        }

        /// <summary>
        /// Acts only in the Hot case: the parent control accessible object raises a Focus event for
        /// this link. Nothing happens when the link has no host control or the parent is not a
        /// control accessible object.
        /// </summary>
        public void NotifyStateChanged(ItemStateEnum state)
        {
            if (_link.HostControl == null)
                return;

            switch (_link.State)
            {
                case ItemStateEnum.Hot:
                    Control.ControlAccessibleObject parent = this.Parent as Control.ControlAccessibleObject;
                    if (parent != null)
                    {
                        // The child id is the link's position in the bar's full CommandLinks list.
                        int child = _link.Bar.CommandLinks.IndexOf(_link);
                        parent.NotifyClients(AccessibleEvents.Focus, child);
                    }
                    break;

            }
        }

        #region Base overrides

        public override Rectangle Bounds
        {
            get
            {
                Control owner = _link.HostControl;
                if (owner == null)
                    return Rectangle.Empty;

                // Link bounds are relative to the host control and are converted to screen
                // coordinates here. A link without a host reports an empty rectangle.
                return owner.RectangleToScreen(_link.Bounds);
            }
        }

        public override string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // The raw value is written to the link text, so any '&' in it acts as a mnemonic
                // again and is stripped on the next read.
                _link.Text = value;
            }
        }

        public override string DefaultAction
        {
            get
            {
                return "Press";
            }
        }

        public override string Description
        {
            get
            {
                // The tooltip takes precedence over the name. For example, a toolbar link "&Save"
                // without a tooltip yields "Toolbar item Save". A bar of any other type leaves the
                // prefix empty, giving " item Save".
                string text = string.IsNullOrEmpty(_link.ToolTipText) ? _name : _link.ToolTipText;
                string prefix = string.Empty;

                if (_link.Bar is C1MainMenu)
                    prefix = "Main menu";
                else if (_link.Bar is C1CommandMenu)
                    prefix = "Menu";
                else if (_link.Bar is C1ToolBar)
                    prefix = "Toolbar";

                return string.Format("{0} item {1}", prefix, text);
            }
        }


        public override string Help
        {
            get
            {
                return Description;
            }
        }

        public override string KeyboardShortcut
        {
            get
            {
                // Only the first '&' counts: "Save &As" gives "ALT+A". Text with no '&', or with
                // '&' as its last character, gives an empty string.
                int i = _link.Text.IndexOf('&');
                if (i >= 0 && i + 1 < _link.Text.Length)
                {
                    char c = _link.Text[i + 1];
                    return string.Format("ALT+{0}", c);
                }

                return string.Empty;
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
                // Falls back to the base Parent when the bar has no control, no menu form and no
                // single opening link.
                AccessibleObject parent = AccessibilityHelper.GetBarAccessibleObject(_link.Bar);
                if (parent != null)
                    return parent;

                return base.Parent;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.MenuItem;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                // Focusable is always set. Hot and Pressed both add Focused; states not listed
                // here report Focusable alone.
                AccessibleStates state = AccessibleStates.Focusable;

                switch (_link.State)
                {
                    case ItemStateEnum.Dragged:
                        state |= AccessibleStates.Busy;
                        break;
                    case ItemStateEnum.Hot:
                        state |= AccessibleStates.Focused | AccessibleStates.HotTracked;
                        break;
                    case ItemStateEnum.Open:
                        state |= AccessibleStates.Expanded;
                        break;
                    case ItemStateEnum.Pressed:
                        state |= AccessibleStates.Focused | AccessibleStates.Pressed;
                        break;
                }

                return state;
            }
        }

        public override void DoDefaultAction()
        {
            // The default action invokes the link through the bar's add-in as if triggered by a
            // key press.
            _link.Bar.BarAddIn.InvokeCommandLink(_link, BarAddIn.InvokedBy.KeyDown);
        }

        public override AccessibleObject GetChild(int index)
        {
            C1CommandMenu menu = _link.Command as C1CommandMenu;
            // A link whose command is not a menu has no children, and an out-of-range index
            // returns null instead of throwing.
            if (menu == null || index < 0 || index >= menu.CommandLinks.Count)
                return null;

            return menu.CommandLinks[index].AccessibilityObject;
        }

        public override int GetChildCount()
        {
            C1CommandMenu menu = _link.Command as C1CommandMenu;
            if (menu == null)
                return 0;

            return menu.CommandLinks.Count;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            // The link's own bounds are tested first, then the submenu's links at the screen
            // point. This override never falls back to the base hit test, so it returns null
            // instead.
            if (this.Bounds.Contains(x, y))
                return this;

            C1CommandMenu menu = _link.Command as C1CommandMenu;
            if (menu == null)
                return null;

            C1CommandLink link = ((IBarInternal)menu).BarAddIn.CommandLinkAtScreenPoint(x, y);
            if (link != null)
                return link.AccessibilityObject;

            return null;
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            return AccessibilityHelper.NavigateLink(_link, navdir);
        }
        #endregion Base overrides



    }
}
