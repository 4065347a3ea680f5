/*
 * Builds a drop-down list of a C1DockingTab's visible pages. A command holder owned by the tab
 * creates one context menu, and each ShowMenu regenerates one command per visible page, each
 * carrying its page in UserData. Clicking a command validates the current page, then selects the
 * page that command carries. Dispose releases the holder and the menu and drops the tab reference,
 * so no other member can be called afterwards.
 */
#nullable disable
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Command
{
  internal class DockTabMenu : IDisposable
  {
    private C1DockingTab owner;
    private C1CommandHolder commandHolder;
    private C1ContextMenu contextMenu;

    public void Dispose()
    {
      if (this.commandHolder != null)
        this.commandHolder.Dispose();
      if (this.contextMenu != null)
        this.contextMenu.Dispose();
      this.commandHolder = (C1CommandHolder) null;
      this.contextMenu = (C1ContextMenu) null;
      this.owner = (C1DockingTab) null;
    }

    public DockTabMenu(C1DockingTab owner)
    {
      this.owner = owner;
      this.CreateMenu();
    }

    private void CreateMenu()
    {
      this.commandHolder = new C1CommandHolder(true);
      this.commandHolder.Owner = (Control) this.owner;
      this.contextMenu = this.commandHolder.CreateCommand(typeof (C1ContextMenu)) as C1ContextMenu;
    }

    public void CloseMenu() => this.contextMenu.CloseContextMenu();

    public void ShowMenu(Rectangle bounds)
    {
      // If this menu is already on top of the command stack it is open, so a second request is
      // ignored rather than rebuilt.
      if (C1CommandStack.CurrentStack.Top == this.contextMenu)
        return;
      MessageHandler.Install();
      this.RebuildItems();
      // The menu drops from the bottom edge of bounds, anchored at the right corner in
      // right-to-left layout and at the left corner otherwise.
      if (this.owner.IsRightToLeftLayout)
        this.contextMenu.ShowContextMenu((Control) this.owner, new Point(bounds.Right, bounds.Bottom));
      else
        this.contextMenu.ShowContextMenu((Control) this.owner, new Point(bounds.Left, bounds.Bottom));
    }

    public void RebuildItems()
    {
      this.contextMenu.CommandLinks.ClearAll();
      this.contextMenu.RightToLeft = this.owner.RightToLeft;
      // Commands from an earlier showing are found by their page UserData and removed; walking
      // backwards keeps RemoveAt from shifting indices not yet visited.
      for (int index = this.commandHolder.Commands.Count - 1; index >= 0; --index)
      {
        if (this.commandHolder.Commands[index].UserData is C1DockingTabPage)
        {
          this.commandHolder.Commands[index].UserData = (object) null;
          this.commandHolder.Commands.RemoveAt(index);
        }
      }
      for (int index = 0; index < this.owner.TabCount; ++index)
      {
        if (this.owner.TabPages[index].TabVisible)
          this.contextMenu.CommandLinks.Add(new C1CommandLink(this.CreateTabCommand(this.owner.TabPages[index])));
      }
    }

    private C1Command CreateTabCommand(C1DockingTabPage tabPage)
    {
      C1Command c1Command = this.commandHolder.CreateCommand();
      c1Command.UserData = (object) tabPage;
      c1Command.Text = tabPage.CaptionText;
      c1Command.Checked = tabPage.Owner != null && tabPage.Owner.SelectedTab == tabPage;
      c1Command.Enabled = tabPage.Enabled;
      c1Command.Click += new ClickEventHandler(this.OnTabCommandClick);
      return c1Command;
    }

    private void OnTabCommandClick(object sender, ClickEventArgs e)
    {
      if (!this.owner.ValidateSelectedPage())
        return;
      this.owner.SelectedTab = ((C1Command) sender).UserData as C1DockingTabPage;
    }
  }
}
