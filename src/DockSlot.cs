/*
 * Immutable pair of an index and a DockStyle, set only in the constructor.
 */
#nullable disable
using System.Windows.Forms;

namespace C1.Win.Command
{
  internal class DockSlot
  {
    private int index = 0;
    private DockStyle dock = DockStyle.Left;

    public DockSlot(int index, DockStyle dock)
    {
      this.index = index;
      this.dock = dock;
    }

    public int Index => this.index;

    public DockStyle Dock => this.dock;

    /// <summary>
    /// True for Top, Bottom and Fill; Left, Right and None give false.
    /// </summary>
    public bool SpansWidth
    {
      get
      {
        return this.dock == DockStyle.Top || this.dock == DockStyle.Bottom || this.dock == DockStyle.Fill;
      }
    }
  }
}
