/*
 * Finds the accessible object that stands for a bar, and moves between command links when an
 * accessibility client navigates. GetBarAccessibleObject tries three sources in turn: the bar's
 * control, then its popup menu form, then the parent of the single link that opens a menu.
 * NavigateLink turns a navigation direction into a target link and returns that link's accessible
 * object. The target is a submenu child, a visible neighbour or an entry in the bar's full link
 * list.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.Command
{
	internal static class AccessibilityHelper
    {
        public static AccessibleObject GetBarAccessibleObject(IBarInternal bar)
        {
            if (bar == null)
                return null;

            if (((IC1StyledControl)bar).Control != null)
                return ((IC1StyledControl)bar).Control.AccessibilityObject;

            if (bar.MenuForm != null)
                return bar.MenuForm.AccessibilityObject;

            // A menu with neither a control nor a popup form falls back to the parent of the one
            // link that opens it. With zero or several opening links there is no single parent, so
            // the method returns null.
            if (bar is C1CommandMenu)
            {
                C1CommandMenu menu = (C1CommandMenu)bar;
                if (menu.LinkedCommandLinks.Count == 1)
                    return ((C1CommandLink)menu.LinkedCommandLinks[0]).AccessibilityObject.Parent;
            }

            return null;
        }

        public static AccessibleObject NavigateLink(C1CommandLink link, AccessibleNavigation navdir)
        {
            if (link == null)
                return null;

            IBarInternal bar = link.Bar;
            if (bar == null || bar.CommandLinks.Count == 0)
                return null;

            C1CommandMenu menu = link.Command as C1CommandMenu;
            C1CommandLink nlink = null;
            int index;
            // Down and FirstChild both go to the submenu's first link. Left and Right step through
            // the bar's VisibleLinks. Next and Previous use positions in the full CommandLinks
            // list, which may differ from VisibleLinks. Up has no target.
            switch(navdir)
            {
                case AccessibleNavigation.Down:
                    if (menu != null && menu.CommandLinks.Count > 0)
                        nlink = menu.CommandLinks[0];
                    break;
                case AccessibleNavigation.FirstChild:
                    if (menu != null && menu.CommandLinks.Count > 0)
                        nlink = menu.CommandLinks[0];
                    break;
                case AccessibleNavigation.LastChild:
                    if (menu != null && menu.CommandLinks.Count > 0)
                        nlink = menu.CommandLinks[menu.CommandLinks.Count - 1];
                    break;
                case AccessibleNavigation.Left:
                    nlink = bar.VisibleLinks.Prev(link);
                    break;
                case AccessibleNavigation.Next:
                    // For a link at index 2 of 3 there is no Next, because 2 + 1 < 3 fails. A link
                    // missing from the list gets index -1, which also yields null.
                    index = bar.CommandLinks.IndexOf(link);
                    if (index >= 0 && index + 1 < bar.CommandLinks.Count)
                        nlink = bar.CommandLinks[index + 1];
                    break;
                case AccessibleNavigation.Previous:
                    index = bar.CommandLinks.IndexOf(link);
                    // The test index > 0 rules out both the first link and a link that IndexOf did
                    // not find (-1).
                    if (index > 0)
						nlink = bar.CommandLinks[index - 1];
                    break;
                case AccessibleNavigation.Right:
                    nlink = bar.VisibleLinks.Next(link);
                    break;
                case AccessibleNavigation.Up:
                    break;
            }

            if (nlink != null)
                return nlink.AccessibilityObject;

            return null;
        }
    }
}
