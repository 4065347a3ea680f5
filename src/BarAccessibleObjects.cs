/*
 * Accessible objects for bars. They expose a bar's visible command links as children and report
 * focus from the global command stack. Child count, child lookup and hit testing delegate to the
 * bar's VisibleLinks and its BarAddIn, while FirstChild and LastChild navigation use the full
 * CommandLinks list. The main menu and toolbar subclasses only fix the name, description, help
 * text and role.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.Command
{
    internal abstract class BarAccessibleObject : Control.ControlAccessibleObject
    {
        /// <summary>
        /// This is the bar whose links are exposed. The two-argument constructor sets it from the
        /// owner; the three-argument one accepts a bar that is a separate object from the owner
        /// control.
        /// </summary>
        private IBarInternal _bar;

        public BarAccessibleObject(Control owner, string name)
            : base(owner)
        {
            this.Name = name;
            // This constructor requires the owner control to implement IBarInternal; otherwise the
            // cast throws InvalidCastException.
            _bar = (IBarInternal)owner;
        }

        public BarAccessibleObject(Control owner, IBarInternal bar, string name)
            : base(owner)
        {
            this.Name = name;
            _bar = bar;
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.MenuBar;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                AccessibleStates state = base.State;
                // The bar reports Focused and HotTracked only while its owner control is the top
                // of the current command stack.
                if (C1CommandStack.CurrentStack.Top == this.Owner)
                    state |= AccessibleStates.Focused | AccessibleStates.HotTracked;

                return state;
            }
        }

        public override string Value
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public override int GetChildCount()
        {
            return _bar.VisibleLinks.Count;
        }

        public override AccessibleObject GetChild(int index)
        {
            // The index refers to VisibleLinks, matching GetChildCount, so children are numbered
            // in visible order.
            return _bar.VisibleLinks[index].AccessibilityObject;
        }

        /// <summary>
        /// Returns null when the owner is not on the command stack at all. It returns this object
        /// when the owner is on top, and otherwise the accessible object of the link the owner's
        /// BarAddIn marks as current.
        /// </summary>
        public override AccessibleObject GetFocused()
        {
            if (!C1CommandStack.CurrentStack.Contains(this.Owner))
                return null;

            if (C1CommandStack.CurrentStack.Top == this.Owner)
                return this;

            C1CommandLink link = ((IBarInternal)this.Owner).BarAddIn.CurrentCL;
            if (link != null)
                return link.AccessibilityObject;

            return null;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            // x and y are screen coordinates. A point over no link falls back to the control's
            // default hit test.
            C1CommandLink l = _bar.BarAddIn.CommandLinkAtScreenPoint(x, y);
            if (l != null)
                return l.AccessibilityObject;

            return base.HitTest(x, y);
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            C1CommandLink l = null;
            switch (navdir)
            {
                // These two cases read CommandLinks rather than VisibleLinks, so their result can
                // differ from GetChild(0) or the last visible child. Every other direction goes to
                // the base implementation.
                case AccessibleNavigation.FirstChild:
                    if (_bar.CommandLinks.Count > 0)
                        l = _bar.CommandLinks[0];
                    break;

                case AccessibleNavigation.LastChild:
                    if (_bar.CommandLinks.Count > 0)
                        l = _bar.CommandLinks[_bar.CommandLinks.Count - 1];
                    break;
            }
            
            if (l != null)
                return l.AccessibilityObject;

            return base.Navigate(navdir);
        }
    }

    internal class MainMenuAccessibleObject : BarAccessibleObject
    {
        public MainMenuAccessibleObject(C1MainMenu menu)
            : base(menu, "Menu Bar")
        {
        }

        public override string Description
        {
            get { return "Menu Bar"; }
        }

        public override string Help
        {
            get { return "Menu Bar"; }
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.MenuBar; }
        }
    }

    /// <summary>
    /// Same as the main menu variant except for its strings and the ToolBar role, which replaces
    /// the base MenuBar role.
    /// </summary>
    internal class ToolBarAccessibleObject : BarAccessibleObject
    {
        public ToolBarAccessibleObject(C1ToolBar toolbar)
            : base(toolbar, "Tool Bar")
        {
        }

        public override string Description
        {
            get { return "Tool Bar"; }
        }

        public override string Help
        {
            get { return "Tool Bar"; }
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.ToolBar; }
        }
    }

}
