/*
 * Keeps a two-way map between command docks and their floating caption forms: dockChildren maps
 * each dock to a stack of forms and childDocks maps each form back to its dock, and every method
 * keeps both in step. Lookups return new stacks holding each form's first control.
 */
#nullable disable
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.Command
{
  internal class FloatingCaptionRegistry
  {
    private Hashtable dockChildren = new Hashtable();
    private Hashtable childDocks = new Hashtable();

    public void Register(C1CommandDock dock, FloatingCaptionForm child)
    {
      // Removing any earlier entry first keeps each form under at most one dock and keeps the
      // Hashtable Add below from throwing on a repeated key.
      this.Unregister(child);
      C1Stack c1Stack = this.dockChildren[(object) dock] as C1Stack;
      if (c1Stack == null)
      {
        c1Stack = new C1Stack();
        this.dockChildren.Add((object) dock, (object) c1Stack);
      }
      c1Stack.Push((object) child);
      this.childDocks.Add((object) child, (object) dock);
    }

    public void Unregister(FloatingCaptionForm child)
    {
      if (!(this.childDocks[(object) child] is C1CommandDock key))
        return;
      (this.dockChildren[(object) key] as C1Stack).Remove((object) child);
      this.childDocks.Remove((object) child);
    }

    public void ClearDock(C1CommandDock dock)
    {
      if (!(this.dockChildren[(object) dock] is C1Stack c1Stack))
        return;
      // The reverse links are removed first, then the stack is cleared and the dock entry dropped.
      for (int index = c1Stack.Count - 1; index >= 0; --index)
        this.childDocks.Remove((object) (FloatingCaptionForm) c1Stack[index]);
      c1Stack.Clear();
      this.dockChildren.Remove((object) dock);
    }

    public C1Stack GetDockedChildren(C1CommandDock dock)
    {
      C1Stack c1Stack1 = new C1Stack();
      if (!(this.dockChildren[(object) dock] is C1Stack c1Stack2))
        return c1Stack1;
      foreach (FloatingCaptionForm captionForm in c1Stack2)
      {
        // Forms with no child control are skipped.
        if (captionForm.Controls.Count > 0)
          c1Stack1.Push((object) captionForm.Controls[0]);
      }
      return c1Stack1;
    }

    public C1Stack GetFormChildren(Form form)
    {
      C1Stack c1Stack = new C1Stack();
      foreach (FloatingCaptionForm key in (IEnumerable) this.childDocks.Keys)
      {
        if (key.OwnerForm == form && key.Controls.Count > 0)
          c1Stack.Push((object) key.Controls[0]);
      }
      return c1Stack;
    }
  }
}
