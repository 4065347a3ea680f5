/*
 * Accessible object for a popup menu. It uses the three-argument base constructor, so the control
 * hosting the popup and the bar whose links it lists can be separate objects, and it reports the
 * MenuPopup role.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Point = System.Drawing.Point;
using Font = System.Drawing.Font;

namespace C1.Win.Command
{
    internal class MenuAccessibleObject : BarAccessibleObject
    {
        public MenuAccessibleObject(Control owner, IBarInternal bar)
            : base(owner, bar, "Menu")
        {
        }

        public override string Description
        {
            get { return "Menu"; }
        }

        public override string Help
        {
            get { return "Menu"; }
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.MenuPopup; }
        }
    }
}
