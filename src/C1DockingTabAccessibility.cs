/*
 * Presents a docking tab control as a page tab list. Its children come in two halves: first one
 * tab-header object per page, then each page's own control accessible object. A header object is
 * built fresh from the control and an index on every request and keeps nothing else, so repeated
 * calls return distinct objects for the same header.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Command
{
	internal class DockingTabAccessibleObject : Control.ControlAccessibleObject
    {
        private C1DockingTab _tab;

        public DockingTabAccessibleObject(C1DockingTab tab)
            : base(tab)
        {
            _tab = tab;
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.PageTabList;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                return base.State;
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
            // The count is two per page. For example, 3 pages give 6 children: indices 0–2 are
            // headers and 3–5 are page contents.
            return _tab.TabPages.Count * 2;
        }

        public override AccessibleObject GetChild(int index)
        {
            int count = _tab.TabPages.Count;
            if (index < count)
                return new TabPageAccessibleObject(_tab, index);

            // Indices past the headers map back to pages. With 3 pages, index 4 becomes 1 and
            // returns the control object of page 1.
            index -= count;
            return _tab.TabPages[index].AccessibilityObject;
        }

        /// <summary>
        /// Focus goes to the selected page's control object, or to the tab list itself when no tab
        /// is selected.
        /// </summary>
        public override AccessibleObject GetFocused()
        {
            if (_tab.SelectedTab != null)
                return _tab.SelectedTab.AccessibilityObject;

            return this;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            Point p = _tab.PointToClient(new Point(x, y));
            // Page controls are tested first. Tab headers are checked only when the point lies
            // outside every visible, non-transparent child control.
            Control c = _tab.GetChildAtPoint(p, GetChildAtPointSkip.Invisible | GetChildAtPointSkip.Transparent);
            if (c != null)
                return c.AccessibilityObject;

            for (int i = 0; i < _tab.TabPages.Count; i++)
                if (_tab.TabPages[i].TabBounds.Contains(p))
                    return new TabPageAccessibleObject(_tab, i);

            return base.HitTest(x, y);
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            // The value -1 means no target. Other directions, and an empty page list, fall through
            // to the base navigation.
            int index = -1;
            switch (navdir)
            {
                case AccessibleNavigation.FirstChild:
                    if (_tab.TabPages.Count > 0)
                        index = 0;
                    break;
                case AccessibleNavigation.LastChild:
                    if (_tab.TabPages.Count > 0)
                        index = _tab.TabPages.Count - 1;
                    break;
            }
            
            if (index != -1)
                return new TabPageAccessibleObject(_tab, index);

            return base.Navigate(navdir);
        }
    }
}
