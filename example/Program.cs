// A short WinForms program that shows the library: a command holder with commands, a main menu,
// a toolbar in a command dock, a context menu, a docking tab with pages and a radial menu.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command;

namespace C1CommandExample
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}

	internal class MainForm : Form
	{
		private readonly TextBox _log = new TextBox { Multiline = true, Dock = DockStyle.Fill, ReadOnly = true };

		public MainForm()
		{
			Text = "C1.Win.Command example";
			ClientSize = new Size(900, 600);

			C1CommandHolder holder = C1CommandHolder.CreateCommandHolder(this);
			C1Command newCmd = Command(holder, "&New", Shortcut.CtrlN);
			C1Command openCmd = Command(holder, "&Open", Shortcut.CtrlO);
			C1Command boldCmd = Command(holder, "&Bold", Shortcut.CtrlB);
			boldCmd.CheckAutoToggle = true;
			C1Command exitCmd = Command(holder, "E&xit", Shortcut.None);
			exitCmd.Click += delegate { Close(); };

			// the main menu with its File and Format menus
			C1CommandMenu fileMenu = new C1CommandMenu { Text = "&File" };
			holder.Commands.Add(fileMenu);
			fileMenu.CommandLinks.AddRange(new[] { new C1CommandLink(newCmd), new C1CommandLink(openCmd), new C1CommandLink(exitCmd) { Delimiter = true } });
			C1CommandMenu formatMenu = new C1CommandMenu { Text = "F&ormat" };
			holder.Commands.Add(formatMenu);
			formatMenu.CommandLinks.Add(new C1CommandLink(boldCmd));
			C1MainMenu mainMenu = new C1MainMenu { Dock = DockStyle.Top };
			mainMenu.CommandLinks.AddRange(new[] { new C1CommandLink(fileMenu), new C1CommandLink(formatMenu) });

			// a toolbar in a command dock at the top, its buttons showing their text (the commands have no images)
			C1CommandDock dock = new C1CommandDock { Dock = DockStyle.Top };
			C1ToolBar toolBar = new C1ToolBar { Text = "Standard", CommandHolder = holder, ButtonLookHorz = ButtonLookFlags.Text };
			toolBar.CommandLinks.AddRange(new[] { new C1CommandLink(newCmd), new C1CommandLink(openCmd), new C1CommandLink(boldCmd) });
			dock.Controls.Add(toolBar);

			// a docking tab with two pages, docked on the left in its own dock
			C1CommandDock leftDock = new C1CommandDock { Dock = DockStyle.Left, Width = 220 };
			C1DockingTab dockingTab = new C1DockingTab { Width = 220, CanAutoHide = true, CanCloseTabs = true };
			C1DockingTabPage explorer = new C1DockingTabPage { Text = "Explorer" };
			explorer.Controls.Add(new TreeView { Dock = DockStyle.Fill });
			C1DockingTabPage properties = new C1DockingTabPage { Text = "Properties" };
			properties.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = toolBar });
			dockingTab.TabPages.Add(explorer);
			dockingTab.TabPages.Add(properties);
			leftDock.Controls.Add(dockingTab);

			// a context menu on the log, and a radial menu on its middle button
			C1ContextMenu contextMenu = new C1ContextMenu();
			holder.Commands.Add(contextMenu);
			contextMenu.CommandLinks.AddRange(new[] { new C1CommandLink(newCmd), new C1CommandLink(openCmd) });
			holder.SetC1ContextMenu(_log, contextMenu);

			C1RadialMenu radialMenu = new C1RadialMenu();
			radialMenu.Items.Add(new RadialMenuCommandItem { Command = newCmd });
			radialMenu.Items.Add(new RadialMenuCommandItem { Command = openCmd });
			radialMenu.Items.Add(new RadialMenuCommandItem { Command = boldCmd });
			_log.MouseUp += delegate (object sender, MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Middle)
					radialMenu.ShowMenu(this, PointToClient(_log.PointToScreen(e.Location)));
			};

			Controls.Add(_log);
			Controls.Add(leftDock);
			Controls.Add(dock);
			Controls.Add(mainMenu);
		}

		private C1Command Command(C1CommandHolder holder, string text, Shortcut shortcut)
		{
			C1Command command = holder.CreateCommand();
			command.Text = text;
			command.Shortcut = shortcut;
			command.Click += delegate (object sender, ClickEventArgs e) { _log.AppendText(command.Text.Replace("&", "") + Environment.NewLine); };
			return command;
		}
	}
}
