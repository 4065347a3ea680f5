/*
 * Accessible object for one tab header of a docking tab control. It is identified only by the
 * control and a page index, so every property re-reads the page at that index on each call. The
 * default action selects the page by index. Previous and Next build new objects for the
 * neighbouring index, while FirstChild and LastChild step into the page's own accessible object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.Command
{
	internal class TabPageAccessibleObject : AccessibleObject
    {
        private C1DockingTab _tab;
        /// <summary>
        /// The index is fixed at construction, so if pages are later inserted or removed, this
        /// object refers to whichever page then holds that index.
        /// </summary>
        private int _index = -1;

        public TabPageAccessibleObject(C1DockingTab tab, int index)
        {
            _tab = tab;
            _index = index;
        }

		private C1DockingTabPage _page
        {
            get
            {
                return _tab.TabPages[_index];
            }
        }

        private string _name
        {
            get
            {
                return _page.Text.Replace("&", string.Empty);
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                Rectangle r = _page.TabBounds;
                // TabBounds are client coordinates of the tab control and are converted to screen
                // coordinates.
                return _tab.RectangleToScreen(r);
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
                return "Page tab";
            }
        }

        public override string Help
        {
            get
            {
                return "Page tab";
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
                _page.Text = value;
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
                return _tab.AccessibilityObject;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.PageTab;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                AccessibleStates state = AccessibleStates.Selectable | AccessibleStates.Focusable;
                // Every header is selectable and focusable; only the selected page adds Focused
                // and Selected.
                if (_page.IsSelected)
                    state |= AccessibleStates.Focused | AccessibleStates.Selected;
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

        public override void DoDefaultAction()
        {
            // Selecting by index raises whatever selection handling the tab control does on a
            // SelectedIndex change.
            _tab.SelectedIndex = _index;
        }

        public override int GetChildCount()
        {
            // A header has no children of its own. The page content is reached through Navigate
            // and through the second half of the tab list's children.
            return 0;
        }

        public override AccessibleObject GetChild(int index)
        {
            return null;
        }

        public override AccessibleObject GetFocused()
        {
            return this;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            if (Bounds.Contains(x, y))
                return this;

            return base.HitTest(x, y);
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            switch (navdir)
            {
                case AccessibleNavigation.FirstChild:
                case AccessibleNavigation.LastChild:
                    return _page.AccessibilityObject;

                case AccessibleNavigation.Previous:
                    // Index 0 has no Previous. With 4 pages, index 3 has no Next because 3 < 3
                    // fails, and both cases fall to the base navigation.
                    if (_index > 0)
                        return new TabPageAccessibleObject(_tab, _index - 1);
                    break;
                case AccessibleNavigation.Next:
                    if (_index < _tab.TabPages.Count - 1)
                        return new TabPageAccessibleObject(_tab, _index + 1);
                    break;
            }

            return base.Navigate(navdir);
        }
        
    }
}
