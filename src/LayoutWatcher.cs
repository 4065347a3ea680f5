/*
 * Subscribes a LayoutWatcher to a control's Layout event at most once per control, keeping each
 * one in a static dictionary keyed by the control.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.Command
{
  internal class LayoutWatcher
  {
    private static Dictionary<Control, LayoutWatcher> watchers = new Dictionary<Control, LayoutWatcher>();

    private LayoutWatcher(Control control)
    {
      if (control == null)
        throw new ArgumentNullException();
      control.Layout += new LayoutEventHandler(this.OnControlLayout);
    }

    internal static void Attach(Control control)
    {
      // A null control throws here, since Dictionary rejects null keys.
      if (LayoutWatcher.watchers.ContainsKey(control))
        return;
      LayoutWatcher.watchers.Add(control, new LayoutWatcher(control));
    }

    private void OnControlLayout(object sender, LayoutEventArgs e)
    {
    }
  }
}
