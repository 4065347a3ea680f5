// Written for a gap of the first commit: C1CustomizerForm, the toolbar customization dialog opened by
// C1CommandHolder.Customize() (through ToolBarCustomizer; created by class name, CustomizerFormClassName).
// "Toolbars" page: show/hide, create, rename, delete toolbars, reset/save/restore the layout.
// "Commands" page: the commands of a category on a toolbar in customize mode, to be dragged onto the toolbars
// (CommandLinkDragger in LinkDragDropHelper.cs drops the original command, kept in UserData by CopyCommands).
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
	/// <summary>
	/// The toolbar customization dialog.
	/// </summary>
	/// <remarks>
	/// Derive from this class and set <see cref="C1CommandHolder.CustomizerFormClassName"/> to provide a custom UI.
	/// </remarks>
	public class C1CustomizerForm : Form
	{
		#region ** fields

		/// <summary>The pages of the dialog.</summary>
		protected TabControl m_tabs;
		/// <summary>The list of toolbars; checked toolbars are visible.</summary>
		protected CheckedListBox m_toolbarList;
		/// <summary>Creates a toolbar.</summary>
		protected Button m_btnNew;
		/// <summary>Renames the selected toolbar.</summary>
		protected Button m_btnRename;
		/// <summary>Deletes the selected toolbar.</summary>
		protected Button m_btnDelete;
		/// <summary>Resets the layout to the default one.</summary>
		protected Button m_btnReset;
		/// <summary>Saves the layout in the application settings.</summary>
		protected Button m_btnSave;
		/// <summary>Restores the layout saved in the application settings.</summary>
		protected Button m_btnRestore;
		/// <summary>The list of command categories.</summary>
		protected ListBox m_categoryList;
		/// <summary>Shows the status of the last operation.</summary>
		protected Label m_status;
		/// <summary>Closes the dialog.</summary>
		protected Button m_btnClose;

		/// <summary>
		/// Scrollable, bordered host of the commands bar; AutoScroll lets it scroll when the bar is
		/// made taller than the panel in OnCategorySelected.
		/// </summary>
		private Panel _commandsPanel;
		/// <summary>
		/// Drop-down-menu-style toolbar in customize mode that shows links to the copied commands
		/// of the selected category; it is created in CompleteInit, so OnCategorySelected must not
		/// run before then.
		/// </summary>
		private C1ToolBar _commandsBar;
		/// <summary>
		/// Holder of the command copies. The dialog creates it, owns it and disposes of it in
		/// OnClosed.
		/// </summary>
		private C1CommandHolder _commandsHolder;
		/// <summary>
		/// Null until CompleteInit and set back to null in OnClosed. OnToolbarSelected checks for
		/// null because the list can raise selection events before initialization.
		/// </summary>
		private ToolBarCustomizer _customizer;
		private Form _ownerForm;
		/// <summary>
		/// True while FillToolbars rebuilds the toolbar list. It makes the selection and check
		/// handlers ignore events raised by Items.Clear, Items.Add and SelectedIndex, so rebuilding
		/// never changes toolbar visibility.
		/// </summary>
		private bool _filling;
		#endregion

		#region ** ctor

		/// <summary>
		/// Initializes a new instance of the C1CustomizerForm class.
		/// </summary>
		public C1CustomizerForm()
		{
			m_tabs = new TabControl();
			m_tabs.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
			m_tabs.Location = new Point(8, 8);
			m_tabs.Size = new Size(364, 290);

			// toolbars page
			TabPage toolbarsPage = new TabPage("Toolbars");
			toolbarsPage.Size = new Size(356, 264);
			m_toolbarList = new CheckedListBox();
			m_toolbarList.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
			m_toolbarList.Location = new Point(6, 6);
			m_toolbarList.Size = new Size(250, 250);
			m_toolbarList.IntegralHeight = false;
			m_toolbarList.CheckOnClick = true;
			// ItemCheck is raised before the check state changes, which lets OnToolbarItemCheck
			// undo a change the customizer refuses.
			m_toolbarList.ItemCheck += new ItemCheckEventHandler(OnToolbarItemCheck);
			m_toolbarList.SelectedIndexChanged += new EventHandler(OnToolbarSelected);
			toolbarsPage.Controls.Add(m_toolbarList);
			// The row argument sets each button's vertical slot; see AddButton for the spacing.
			m_btnNew = AddButton(toolbarsPage, "&New...", 0, new EventHandler(OnNewClick));
			m_btnRename = AddButton(toolbarsPage, "Rena&me...", 1, new EventHandler(OnRenameClick));
			m_btnDelete = AddButton(toolbarsPage, "&Delete", 2, new EventHandler(OnDeleteClick));
			m_btnReset = AddButton(toolbarsPage, "&Reset", 3, new EventHandler(OnResetClick));
			m_btnSave = AddButton(toolbarsPage, "&Save", 4, new EventHandler(OnSaveClick));
			m_btnRestore = AddButton(toolbarsPage, "Res&tore", 5, new EventHandler(OnRestoreClick));
			m_tabs.TabPages.Add(toolbarsPage);

			// commands page
			TabPage commandsPage = new TabPage("Commands");
			commandsPage.Size = new Size(356, 264);
			Label categories = new Label();
			categories.AutoSize = true;
			categories.Location = new Point(6, 6);
			categories.Text = "Cate&gories:";
			m_categoryList = new ListBox();
			m_categoryList.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom;
			m_categoryList.Location = new Point(6, 24);
			m_categoryList.Size = new Size(130, 206);
			m_categoryList.IntegralHeight = false;
			m_categoryList.SelectedIndexChanged += new EventHandler(OnCategorySelected);
			Label commands = new Label();
			commands.AutoSize = true;
			commands.Location = new Point(142, 6);
			commands.Text = "Comman&ds:";
			_commandsPanel = new Panel();
			_commandsPanel.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
			_commandsPanel.Location = new Point(142, 24);
			_commandsPanel.Size = new Size(208, 206);
			_commandsPanel.AutoScroll = true;
			_commandsPanel.BorderStyle = BorderStyle.FixedSingle;
			Label hint = new Label();
			hint.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			hint.Location = new Point(6, 234);
			hint.Size = new Size(344, 24);
			hint.Text = "Drag a command out of this dialog box to a toolbar.";
			commandsPage.Controls.Add(categories);
			commandsPage.Controls.Add(m_categoryList);
			commandsPage.Controls.Add(commands);
			commandsPage.Controls.Add(_commandsPanel);
			commandsPage.Controls.Add(hint);
			m_tabs.TabPages.Add(commandsPage);

			m_status = new Label();
			m_status.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			m_status.Location = new Point(8, 310);
			m_status.Size = new Size(280, 20);

			m_btnClose = new Button();
			m_btnClose.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
			// DialogResult plus CancelButton lets Escape close a modal dialog. The Click handler
			// also calls Close, because a button's DialogResult does not close a form shown
			// modelessly.
			m_btnClose.DialogResult = DialogResult.Cancel;
			m_btnClose.Location = new Point(297, 306);
			m_btnClose.Size = new Size(75, 23);
			m_btnClose.Text = "Close";
			m_btnClose.Click += new EventHandler(OnCloseClick);

			CancelButton = m_btnClose;
			ClientSize = new Size(380, 338);
			Controls.Add(m_tabs);
			Controls.Add(m_status);
			Controls.Add(m_btnClose);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			MinimumSize = new Size(320, 300);
			Name = "C1CustomizerForm";
			ShowInTaskbar = false;
			// Manual placement, because CompleteInit computes Location itself to centre the dialog
			// on the customized form.
			StartPosition = FormStartPosition.Manual;
			// The title reuses the localized customize text with its ellipsis and its '&'
			// access-key marker removed, so a text like "&Abc..." becomes "Abc".
			Text = Strings.UisCustomizeCustomize.Replace("...", string.Empty).Replace("&", string.Empty);
		}

		private static Button AddButton(TabPage page, string text, int row, EventHandler click)
		{
			Button b = new Button();
			b.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			// Rows are 29 px apart (a 23 px button plus a 6 px gap). Rows after 2 (Reset, Save,
			// Restore) get 12 px more to set them apart as a group. Example: row 2 is at y = 6 +
			// 58 = 64, and row 3 is at y = 6 + 87 + 12 = 105.
			b.Location = new Point(264, 6 + row * 29 + (row > 2 ? 12 : 0));
			b.Size = new Size(84, 23);
			b.Text = text;
			b.Click += click;
			page.Controls.Add(b);
			return b;
		}
		#endregion

		#region ** properties

		/// <summary>
		/// Gets the form whose toolbars are customized.
		/// </summary>
		public Form OwnerForm
		{
			get { return _ownerForm; }
		}
		#endregion

		#region ** initialization

		// called by ToolBarCustomizer.ShowCustomizer before the dialog is shown
		internal void CompleteInit(ToolBarCustomizer customizer)
		{
			_customizer = customizer;
			_ownerForm = customizer.ParentForm;
			if (_ownerForm != null)
			{
				// For an MDI child, the MDI parent becomes the owner, so the dialog stays above
				// the top-level window.
				Owner = _ownerForm.IsMdiChild ? _ownerForm.MdiParent : _ownerForm;
				Rectangle r = _ownerForm.Bounds;
				// Centres the dialog on the owner's bounds. Math.Max clamps each offset at 0, so a
				// dialog larger than the owner lines up with its top-left corner. Example: owner
				// width 800 and dialog width 400 give x = Left + 200; owner width 300 gives x =
				// Left.
				Location = new Point(r.Left + Math.Max(0, (r.Width - Width) / 2), r.Top + Math.Max(0, (r.Height - Height) / 2));
			}

			// the commands page shows copies of the holder's commands (UserData = original command)
			_commandsHolder = new C1CommandHolder(true);
			_customizer.CopyCommands(_commandsHolder);
			_commandsBar = new C1ToolBar(true);
			_commandsBar.ToolBarStyle = ToolBarStyleEnum.DropDownMenu;
			_commandsBar.AutoSize = false;
			_commandsBar.CustomizeButton = false;
			_commandsBar.Location = Point.Empty;
			((IBarInternal)_commandsBar).SetHolderAndMasterForm(_commandsHolder, this);
			_commandsPanel.Controls.Add(_commandsBar);
			((IBarInternal)_commandsBar).CustomizeMode = true;

			// Must come after the commands bar exists: setting SelectedIndex on the category list
			// raises OnCategorySelected, which fills that bar.
			FillToolbars();
			m_categoryList.Items.Clear();
			for (int i = 0; i < _customizer.CategoryCount; i++)
			{
				m_categoryList.Items.Add(_customizer.GetCategory(i));
			}
			if (m_categoryList.Items.Count > 0)
			{
				m_categoryList.SelectedIndex = 0;
			}
			// New needs a dock to put toolbars in, and Save and Restore need a layout key. The
			// buttons are disabled otherwise.
			m_btnNew.Enabled = _customizer.HasDock;
			m_btnSave.Enabled = m_btnRestore.Enabled = _customizer.HasLayoutKey;
			// CustomizationStarted is raised only once the dialog is fully set up; OnClosed raises
			// the matching CustomizationFinished.
			_customizer.Holder.OnCustomizationStarted(EventArgs.Empty);
		}

		private void FillToolbars()
		{
			_filling = true;
			// The previous selection is kept and clamped to the new range. Example: index 4 with 4
			// items left becomes 3, and no selection (-1) becomes 0.
			int selected = m_toolbarList.SelectedIndex;
			m_toolbarList.Items.Clear();
			for (int i = 0; i < _customizer.ToolBarCount; i++)
			{
				C1ToolBar tb = _customizer.GetToolBar(i);
				m_toolbarList.Items.Add(tb.Text, tb.Visible);
			}
			if (m_toolbarList.Items.Count > 0)
			{
				m_toolbarList.SelectedIndex = Math.Max(0, Math.Min(selected, m_toolbarList.Items.Count - 1));
			}
			_filling = false;
			// Called explicitly after clearing _filling, because the selection events raised
			// during the fill were ignored and the Rename/Delete state must still be updated.
			OnToolbarSelected(this, EventArgs.Empty);
		}

		private UIStrings UIStrings
		{
			get { return _customizer.UiStrings; }
		}

		private void SetStatus(UIStringsEnum status)
		{
			// Refresh paints the label at once, so the "working" status shows before the
			// synchronous operation blocks the UI thread.
			m_status.Text = UIStrings[status];
			m_status.Refresh();
		}
		#endregion

		#region ** toolbars page

		// toolbars created in the customizer (ToolBarCustomizer.NewToolBarName) can be renamed and deleted
		private static bool IsUserToolBar(C1ToolBar tb)
		{
			// Only toolbars whose Name starts with "_cust_" count as created in the customizer;
			// only these can be renamed or deleted.
			return tb != null && tb.Name != null && tb.Name.StartsWith("_cust_");
		}

		private void OnToolbarSelected(object sender, EventArgs e)
		{
			if (_filling || _customizer == null)
			{
				return;
			}
			C1ToolBar tb = _customizer.GetToolBar(m_toolbarList.SelectedIndex);
			m_btnRename.Enabled = m_btnDelete.Enabled = IsUserToolBar(tb);
		}

		private void OnToolbarItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (_filling)
			{
				return;
			}
			// When SetToolBarVisible returns false, the check is restored so the list keeps
			// matching the toolbar's real visibility.
			if (!_customizer.SetToolBarVisible(e.Index, e.NewValue == CheckState.Checked))
			{
				e.NewValue = e.CurrentValue;
			}
		}

		private string AskToolbarName(string caption, string name)
		{
			C1NewToolbarForm dlg = _customizer.CreateNewToolBarForm();
			try
			{
				if (caption != null)
				{
					dlg.Text = caption;
				}
				dlg.ToolbarName = name;
				// The name dialog is shown again after each duplicate until the user enters a
				// unique name or cancels. On cancel the result is null, which callers treat as
				// nothing to do. Keeping the current name (an unchanged rename) is accepted.
				while (dlg.ShowDialog(this) == DialogResult.OK)
				{
					string newName = dlg.ToolbarName;
					if (newName == name || !HasToolbarText(newName))
					{
						return newName;
					}
					MessageBox.Show(this, string.Format(UIStrings[UIStringsEnum.CustomizeDuplicateToolbarName], newName), Text);
				}
				return null;
			}
			finally
			{
				// A form shown with ShowDialog is not disposed of when it closes, so it is
				// disposed of here.
				dlg.Dispose();
			}
		}

		/// <summary>
		/// Uses string ==, so the comparison is ordinal and case-sensitive: "Tools" and "tools"
		/// count as different names.
		/// </summary>
		private bool HasToolbarText(string text)
		{
			for (int i = 0; i < _customizer.ToolBarCount; i++)
			{
				if (_customizer.GetToolBar(i).Text == text)
				{
					return true;
				}
			}
			return false;
		}

		private void OnNewClick(object sender, EventArgs e)
		{
			string name = AskToolbarName(null, string.Empty);
			if (string.IsNullOrEmpty(name))
			{
				return;
			}
			_customizer.AddToolBar(name, Color.Empty, Color.Empty, null);
			// AddToolBar appends, so the new toolbar is read back at the last index, and the last
			// list item is selected after the refill.
			C1ToolBar tb = _customizer.GetToolBar(_customizer.ToolBarCount - 1);
			_customizer.Holder.OnCustomizeToolBarAdded(new CustomizeToolBarEventArgs(tb));
			FillToolbars();
			m_toolbarList.SelectedIndex = m_toolbarList.Items.Count - 1;
		}

		private void OnRenameClick(object sender, EventArgs e)
		{
			int index = m_toolbarList.SelectedIndex;
			C1ToolBar tb = _customizer.GetToolBar(index);
			if (tb == null)
			{
				return;
			}
			string name = AskToolbarName(UIStrings[UIStringsEnum.CustomizeRenameToolbarDlg], tb.Text);
			if (!string.IsNullOrEmpty(name))
			{
				_customizer.RenameToolBar(index, name);
				FillToolbars();
			}
		}

		private void OnDeleteClick(object sender, EventArgs e)
		{
			int index = m_toolbarList.SelectedIndex;
			C1ToolBar tb = _customizer.GetToolBar(index);
			if (tb == null)
			{
				return;
			}
			string prompt = string.Format(UIStrings[UIStringsEnum.CustomizeDeleteToolbarFmt], tb.Text);
			// Deletion takes place only after a Yes in the confirmation box.
			if (MessageBox.Show(this, prompt, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				_customizer.RemoveToolBar(index);
				FillToolbars();
			}
		}

		private void OnResetClick(object sender, EventArgs e)
		{
			SetStatus(UIStringsEnum.CustomizeStatusResetting);
			_customizer.ResetLayout();
			// After the layout changes, customize mode is set again, as Restore also does, before
			// the list is rebuilt from the current toolbars.
			_customizer.SetCustomizeMode(true);
			FillToolbars();
			SetStatus(UIStringsEnum.CustomizeStatusDone);
		}

		private void OnSaveClick(object sender, EventArgs e)
		{
			SetStatus(UIStringsEnum.CustomizeStatusSaving);
			// Saving the layout goes through NotifyCustomizeStart, and restoring it goes through
			// NotifyCustomizeEnd.
			_customizer.NotifyCustomizeStart();
			SetStatus(UIStringsEnum.CustomizeStatusDone);
		}

		private void OnRestoreClick(object sender, EventArgs e)
		{
			SetStatus(UIStringsEnum.CustomizeStatusRestoring);
			_customizer.NotifyCustomizeEnd();
			_customizer.SetCustomizeMode(true);
			FillToolbars();
			SetStatus(UIStringsEnum.CustomizeStatusDone);
		}
		#endregion

		#region ** commands page

		private void OnCategorySelected(object sender, EventArgs e)
		{
			// If no category is selected, the category is null, and the loop then picks only
			// commands whose Category is null.
			string category = m_categoryList.SelectedItem as string;
			C1CommandLinks links = _commandsBar.CommandLinks;
			// BeginUpdate and EndUpdate batch the clear and the adds.
			links.BeginUpdate();
			links.Clear();
			foreach (C1Command cmd in _commandsHolder.Commands)
			{
				if (cmd.Category == category)
				{
					links.Add(new C1CommandLink(cmd));
				}
			}
			links.EndUpdate();
			// Each row gets at least the menu height, or the font height plus 8. The bar is at
			// least as tall as the panel, and taller when the links need it, so the panel scrolls.
			// Example: 10 links at 20 px give 208, which exceeds a 206 px panel. The width leaves
			// room for the vertical scrollbar.
			int itemHeight = Math.Max(SystemInformation.MenuHeight, Font.Height + 8);
			_commandsBar.Size = new Size(_commandsPanel.ClientSize.Width - SystemInformation.VerticalScrollBarWidth,
				Math.Max(_commandsPanel.ClientSize.Height, links.Count * itemHeight + 8));
		}
		#endregion

		#region ** closing

		private void OnCloseClick(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Ends the customize mode of the toolbars when the dialog is closed.
		/// </summary>
		/// <param name="e">An EventArgs containing event data.</param>
		protected override void OnClosed(EventArgs e)
		{
			// The base class runs first, then customization ends.
			base.OnClosed(e);
			if (_customizer != null)
			{
				// Ends customize mode on the real toolbars, clears the shared
				// ToolBarLayoutAddIn.openCustomizeMenu and raises CustomizationFinished. Setting
				// _customizer to null keeps a second close from repeating this.
				_customizer.SetCustomizeMode(false);
				ToolBarLayoutAddIn.openCustomizeMenu = null;
				_customizer.Holder.OnCustomizationFinished(EventArgs.Empty);
				_customizer = null;
			}
			if (_commandsHolder != null)
			{
				// The dialog owns the copy holder, so it disposes of it here.
				_commandsHolder.Dispose();
				_commandsHolder = null;
			}
		}
		#endregion
	}
}
