/*
 * Borderless form placed manually by its Location and kept out of the taskbar.
 */
#nullable disable
using System.Windows.Forms;

namespace C1.Win.Command
{
  internal class DockHostForm : Form
  {
    public DockHostForm()
    {
      this.FormBorderStyle = FormBorderStyle.None;
      this.StartPosition = FormStartPosition.Manual;
      this.ShowInTaskbar = false;
    }
  }
}
