/*
 * Builds a copy of the Windows system menu for the active MDI child of a C1MainMenu. It has two
 * parts: a drop-down of seven commands linked at the front of the main menu, and a small toolbar
 * of minimize, restore and close buttons aligned to the menu's right edge. Attach creates the
 * commands on first use and reads their captions from the native system menus. It then shows the
 * link and toolbar according to the active child's ControlBox settings and positions the toolbar.
 * Detach undoes this unless a child is still maximized. The inited_ flag is the shared state that
 * Attach, Detach, UpdatePosition and the properties check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.Command;

internal class MdiSysMenuManager
{
	/// <summary>
	/// True only when all seven commands found their item in a native system menu; while false,
	/// each re-Attach probes the native menus again for missing captions.
	/// </summary>
	bool useOwnSystemMenu;
	MdiSysMenuCommand maximizeCommand;
	MdiSysMenuCommand restoreCommand;
	MdiSysMenuCommand minimizeCommand;
	MdiSysMenuCommand closeCommand;
	MdiSysMenuCommand moveCommand;
	MdiSysMenuCommand sizeCommand;
	MdiSysMenuCommand nextCommand;
	
	C1CommandMenu sysMenu;
	/// <summary>
	/// Largest toolbar width seen so far; UpdatePosition never lets it shrink.
	/// </summary>
	int sysMenuWidth;
	C1ToolBar sysMenuToolBar;

	/// <summary>
	/// Link inserted at index 0 of the main menu; it holds sysMenu as its command only while
	/// attached and shows only the image.
	/// </summary>
	private C1CommandLink cm;
	private C1MainMenu mm;
	public MdiSysMenuManager(C1MainMenu mainMenu)
	{
		this.mm = mainMenu;
	}
	
	/// <summary>
	/// Gets value indicating that the system menu has been attached.
	/// </summary>
	public bool IsAttached
	{
		get { return this.inited_ ; }
	}

	public int ToolBarWidth
	{
		get
		{
			// Reports 0 whenever the menu is not attached or the toolbar has not been built.
			return (this.inited_ && this.sysMenuToolBar != null) ? this.sysMenuToolBar.Width : 0 ;
		}
	}

	public C1CommandLink MenuLink
	{
		get { return cm; }
	}

	/// <summary>
	/// Can be called repeatedly: the setup block runs once per attach, but the icon and toolbar
	/// position are refreshed on every call.
	/// </summary>
	public void Attach()
	{
		if (!this.inited_)
		{
			// The first call builds everything; after a Detach the commands are reused, and
			// captions are reloaded only if some command was missing last time.
			if (this.sysMenu == null)
				this.InitSysMenuCommands();
			else if( ! this.useOwnSystemMenu)
				this.UpdateSysMenuCommands();

			this.cm.Command = this.sysMenu;

			// initialization
			Form masterForm = ((IBarInternal)this.mm).MasterForm;
			if (masterForm != null)
			{
				masterForm.SuspendLayout();
				Form activeChild = ((IBarInternal)this.mm).MasterForm.ActiveMdiChild;
				if (activeChild != null)
				{
					// MaximizeBox controls restore because restore is what leaves the maximized
					// state.
					minimizeCommand.Enabled = activeChild.MinimizeBox;
					restoreCommand.Enabled = activeChild.MaximizeBox;
					
					// Visibility needs both a native item and the child's ControlBox, so a child
					// without a ControlBox shows no buttons and gets no menu link.
					minimizeCommand.Visible = minimizeCommand.IsAvailable 
						&& activeChild.ControlBox;
					
					restoreCommand.Visible = restoreCommand.IsAvailable 
						&& activeChild.ControlBox;

					closeCommand.Visible = closeCommand.IsAvailable 
						&& activeChild.ControlBox;

					// add the system menu link to the main menu
					if (activeChild.ControlBox)
					{
						mm.CommandLinks.Insert(0, cm) ;
					}

					// The toolbar is added only when at least one of its three buttons is visible.
					if (this.minimizeCommand.Visible || 
						this.restoreCommand.Visible ||
						this.closeCommand.Visible)
					{
						mm.Controls.Add(this.sysMenuToolBar);
					}
				}
				masterForm.ResumeLayout();					
			}
			// The flag is set even when there is no master form or active child and nothing was
			// inserted.
			this.inited_ = true;
		}
		// Refreshed each call so a change of active child changes the icon.
		this.sysMenu.Icon = this.GetSysMenuIcon();
		this.UpdatePosition();
	}

	public void Detach()
	{
		if (!this.inited_)
			return;

		// While any child of the MDI container is maximized, Detach does nothing and the menu
		// stays attached.
		if (this.HasMaximizedMdiChildren(((IBarInternal)this.mm).MasterForm))
			return;

		this.inited_ = false;

		mm.SuspendLayout();
		mm.CommandLinks.Remove(cm);
		// Attach reassigns the command, so the link is reused across attach cycles.
		cm.Command = null;
		this.mm.Controls.Remove(this.sysMenuToolBar);
		mm.ResumeLayout();
	}

	/// <summary>
	/// Right-aligns the toolbar in the master form's client area with a one-pixel margin, 2 pixels
	/// from the top. For example, client width 800 and sysMenuWidth 60 give Left 739. A menu 24
	/// high with a 20-high toolbar gives Top min(2, 4) = 2; an 18-high menu gives min(2, -2) = -2,
	/// which is clamped to 0.
	/// </summary>
	public void UpdatePosition()
	{
		if (!this.inited_)
			return;

		Form masterForm = ((IBarInternal)this.mm).MasterForm;
		if (masterForm == null)
			return;

		// adjust toolbar width 
		if (sysMenuWidth < this.sysMenuToolBar.Width)
			sysMenuWidth = this.sysMenuToolBar.Width; 

		// final arrange 
		this.sysMenuToolBar.Left = masterForm.ClientSize.Width - this.sysMenuWidth - 1;
		this.sysMenuToolBar.Top = Math.Min(2, mm.Height - this.sysMenuToolBar.Height);
		if (this.sysMenuToolBar.Top < 0)
			this.sysMenuToolBar.Top = 0 ;

		// The width is set back to the stored maximum, so a toolbar that shrank keeps its earlier
		// width and left edge.
		this.sysMenuToolBar.Width = sysMenuWidth; 
	}// UpdatePosition

	internal bool HasToolBar
	{
		get {
			return this.sysMenuToolBar != null;
		}
	}

	/// <summary>
	/// Checks if the form is an MDI container with maximized child forms.
	/// </summary>
	private bool HasMaximizedMdiChildren(Form form)
	{
		// Returns false unless the form is an MDI container with an active child; after that any
		// maximized child counts, not only the active one.
		if (form == null || !form.IsMdiContainer)
			return false;
		if (form.ActiveMdiChild == null)
			return false;
		foreach ( Form f in form.MdiChildren )
		{
			if (f.WindowState == FormWindowState.Maximized)
				return true;
		}

		return false;
	}
	
	/// <summary>
	/// Gets the system menu handles of the master form and of its active MDI child.
	/// </summary>
	private void GetSysMenus(out IntPtr formSysMenu, out IntPtr maximizedChildSysMenu)
	{
		// A handle stays IntPtr.Zero when its form is absent, and CheckHandle skips zero handles.
		formSysMenu = IntPtr.Zero;
		maximizedChildSysMenu = IntPtr.Zero;
		Form masterForm = ((IBarInternal)this.mm).MasterForm;
		if(masterForm != null)
		{
			formSysMenu = Win32.GetSystemMenu(masterForm.Handle, false);
			// Despite its name, this handle is read from the active child whatever its window
			// state.
			if (masterForm.ActiveMdiChild != null )
				maximizedChildSysMenu = Win32.GetSystemMenu(masterForm.ActiveMdiChild.Handle, false);
		}
	}


	private void UpdateSysMenuCommands(IntPtr formSysMenu, IntPtr childSysMenu)
	{
		
	}// UpdateSysMenuCommands

	internal void SyncToolBarColor()
	{
		// Copies the main menu's current BackColor; later changes are not followed unless this is
		// called again.
		this.sysMenuToolBar.BackColor = this.mm.BackColor;
	}
	
	internal void ApplyStyle()
	{            
	}

	/// <summary>
	/// Each constructor probes the native menus and registers its command in the main menu's
	/// holder. Link order gives the menu Restore, Move, Size, Minimize, Maximize, Close, Next.
	/// </summary>
	private void InitSysMenuCommands()
	{
		IntPtr formSysMenu, maximizedChildSysMenu;
		this.GetSysMenus(out formSysMenu, out maximizedChildSysMenu);

		C1CommandHolder holder = ((IBarInternal)this.mm).CommandHolder;
		sysMenu = holder.CreateCommand(typeof(C1CommandMenu)) as C1CommandMenu;
		sysMenu.HideNonRecentLinks = false;
		sysMenu.Name = "_popSysMenu";
		sysMenu.Icon = this.GetSysMenuIcon();

		this.sysMenu.CommandLinks.BeginUpdate();
		
		// The last two arguments are loadImage and enabled: Move, Size and Next carry no image and
		// show text only, and Maximize starts disabled.
		restoreCommand = new MdiSysMenuCommand(formSysMenu, maximizedChildSysMenu, holder, 
			MdiSysMenuCommand.ScRestore, "Restore", Shortcut.None, true, true);

		sysMenu.CommandLinks.Add(new C1CommandLink(restoreCommand));

		moveCommand = new MdiSysMenuCommand(formSysMenu, maximizedChildSysMenu, holder,
			MdiSysMenuCommand.ScMove, "Move", Shortcut.None, false, false);

		int index = sysMenu.CommandLinks.Add(new C1CommandLink(moveCommand));
		sysMenu.CommandLinks[index].ButtonLook = ButtonLookFlags.Text;

		sizeCommand = new MdiSysMenuCommand(formSysMenu, maximizedChildSysMenu, holder,
			MdiSysMenuCommand.ScSize, "Size", Shortcut.None, false, false);
		
		index = sysMenu.CommandLinks.Add(new C1CommandLink(sizeCommand));
		sysMenu.CommandLinks[index].ButtonLook = ButtonLookFlags.Text;

		minimizeCommand = new MdiSysMenuCommand(formSysMenu, maximizedChildSysMenu, holder,
			MdiSysMenuCommand.ScMinimize, "Minimize", Shortcut.None, true, true);

		this.sysMenu.CommandLinks.Add(new C1CommandLink(minimizeCommand));

		maximizeCommand = new MdiSysMenuCommand(formSysMenu, maximizedChildSysMenu, holder,
			MdiSysMenuCommand.ScMaximize, "Maximize", Shortcut.None, true, false);
		
		this.sysMenu.CommandLinks.Add(new C1CommandLink(maximizeCommand));

		closeCommand = new MdiSysMenuCommand(formSysMenu, maximizedChildSysMenu, holder,
			MdiSysMenuCommand.ScClose, "Close", Shortcut.AltF4, true, true);
			
		index = this.sysMenu.CommandLinks.Add(new C1CommandLink(closeCommand));
		this.sysMenu.CommandLinks[index].Delimiter = true;

		nextCommand = new MdiSysMenuCommand(formSysMenu, maximizedChildSysMenu, holder,
			MdiSysMenuCommand.ScNextWindow, "Next", Shortcut.AltF6, false, true) ;
		index = this.sysMenu.CommandLinks.Add(new C1CommandLink(nextCommand));
		this.sysMenu.CommandLinks[index].ButtonLook = ButtonLookFlags.Text;

		// end
		this.sysMenu.CommandLinks.EndUpdate();
		this.UpdateSysMenuCommands(formSysMenu, maximizedChildSysMenu);

		this.cm = new C1CommandLink();
		this.cm.ButtonLook = ButtonLookFlags.Image;
		
		// The toolbar shares the main menu's command holder and form, so its buttons resolve the
		// same commands.
		this.sysMenuToolBar = new C1ToolBar(true);
		((IBarInternal)this.sysMenuToolBar).SetHolderAndMasterForm(this.mm.CommandHolder, this.mm.FindForm());
		this.sysMenuToolBar.Name = "_barMDISys";
		
		this.SyncToolBarColor();
		this.ApplyStyle();
					
		this.sysMenuToolBar.Border.Width = 0;
		this.sysMenuToolBar.Text = "MDISysMenu";
		this.sysMenuToolBar.ButtonLookHorz = ButtonLookFlags.Image;
		
		this.sysMenuToolBar.CommandLinks.BeginUpdate();
		// These links point to the same command objects as the drop-down, so the Enabled and
		// Visible settings made in Attach apply to both.
		this.sysMenuToolBar.CommandLinks.Add(new C1CommandLink(this.minimizeCommand));
		this.sysMenuToolBar.CommandLinks.Add(new C1CommandLink(this.restoreCommand));
		this.sysMenuToolBar.CommandLinks.Add(new C1CommandLink(this.closeCommand));
		this.sysMenuToolBar.CommandLinks.EndUpdate();
		this.sysMenuToolBar.MinButtonSize = 18;
		// Computed from the probes already done by the seven constructors.
		this.useOwnSystemMenu = this.maximizeCommand.IsAvailable &&
			this.restoreCommand.IsAvailable &&
			this.minimizeCommand.IsAvailable &&
			this.closeCommand.IsAvailable &&
			this.moveCommand.IsAvailable &&
			this.nextCommand.IsAvailable &&
			this.sizeCommand.IsAvailable;
	}// InitSysMenuCommands

	/// <summary>
	/// Re-probes the native menus for commands not yet found. Because &amp;= on bool does not
	/// short-circuit, all seven LoadMenuText calls run, so each one updates its caption and
	/// visibility even after an earlier one fails.
	/// </summary>
	private void UpdateSysMenuCommands()
	{
		IntPtr formSysMenu, maximizedChildSysMenu;
		this.GetSysMenus(out formSysMenu, out maximizedChildSysMenu);
		bool useOwnSysMenu = restoreCommand.LoadMenuText(formSysMenu, maximizedChildSysMenu);
		useOwnSysMenu &= minimizeCommand.LoadMenuText(formSysMenu, maximizedChildSysMenu);
		useOwnSysMenu &= maximizeCommand.LoadMenuText(formSysMenu, maximizedChildSysMenu);
		useOwnSysMenu &= closeCommand.LoadMenuText(formSysMenu, maximizedChildSysMenu);
		useOwnSysMenu &= moveCommand.LoadMenuText(formSysMenu, maximizedChildSysMenu);
		useOwnSysMenu &= nextCommand.LoadMenuText(formSysMenu, maximizedChildSysMenu);
		useOwnSysMenu &= sizeCommand.LoadMenuText(formSysMenu, maximizedChildSysMenu);
		this.UpdateSysMenuCommands(formSysMenu, maximizedChildSysMenu);
		this.useOwnSystemMenu = useOwnSysMenu;
	}// UpdateSysMenuCommands

	/// <summary>
	/// Prefers the active child's icon, then the master form's, and otherwise returns null.
	/// </summary>
	private Icon GetSysMenuIcon()
	{
		Form masterForm = ((IBarInternal)this.mm).MasterForm;
		if(masterForm != null)
		{
			Form activeChild = masterForm.ActiveMdiChild;
			if(activeChild != null && activeChild.Icon != null)
				return activeChild.Icon;
			else if(masterForm.Icon != null)
				return masterForm.Icon;
		}

		return null;
	}

	// data members
	private bool inited_;
}

/// <summary>
/// Command that mirrors one system-menu item by its SC_ id. It takes its caption from a native
/// system menu and acts on the active MDI child when clicked.
/// </summary>
internal class MdiSysMenuCommand : C1Command
{
	/// <summary>
	/// Windows WM_SYSCOMMAND message and SC_ command identifiers; the ids also locate items in
	/// native system menus.
	/// </summary>
	internal const int WmSysCommand = 0x0112;
	internal const int ScSize = 0xF000;
	internal const int ScMove = 0xF010;
	internal const int ScMinimize = 0xF020;
	internal const int ScMaximize = 0xF030;
	internal const int ScNextWindow = 0xF040;
	internal const int ScClose = 0xF060;
	internal const int ScRestore = 0xF120;

	public MdiSysMenuCommand(IntPtr hWnd, IntPtr maximizedChildWnd, 
		C1CommandHolder holder, int id, string text, Shortcut shortCut, bool loadImage, bool enabled)
	{
		// The English text is the fallback caption and builds both the Name and the resource name,
		// e.g. "Close" gives "cmdClose" and "C1.Win.Command.Resources.Close.bmp".
		this.id = id;
		this.text = text;
		this.Name = "cmd" + this.text;
		this.Category = "MDISysMenu";
		// Probing may replace Text with the native, localized caption.
		this.CheckMenuItem(hWnd, maximizedChildWnd);
		this.Enabled = enabled;
		this.Shortcut = shortCut;			
		
		if (loadImage)
		{
			System.Reflection.Assembly a = System.Reflection.Assembly.GetAssembly(typeof(C1.Win.Command.C1Command));
			// The bitmap comes from the assembly that holds C1Command, and its magenta pixels are
			// made transparent.
			this.Image = new Bitmap(a.GetManifestResourceStream("C1.Win.Command.Resources." + this.text + ".bmp"));
			((Bitmap)this.Image).MakeTransparent(Color.Magenta);
		}
				
		this.Click += new ClickEventHandler(HandleClick);
		holder.Commands.Add(this);
	}
	#region IsAvailable

	/// <summary>
	/// Once an item is found it stays found, and later calls only report true. Otherwise the
	/// caption reverts to the English text, and the command is visible only when the UI language is
	/// English.
	/// </summary>
	public bool LoadMenuText(IntPtr hWnd, IntPtr maximizedChildWnd)
	{
		if (!this.foundInAvailableSysMenu)
		{
			this.CheckMenuItem(hWnd, maximizedChildWnd);
			if (!this.foundInAvailableSysMenu)
				this.Text = this.text;
			this.Visible = this.foundInAvailableSysMenu || System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en";
		}
		return this.foundInAvailableSysMenu;
	}
	#endregion

	public bool IsAvailable
	{
		get { return this.foundInAvailableSysMenu; }
	}

	#region Private methods

	/// <summary>
	/// The form's menu is tried first; the child's menu is read only when the form lacks the item,
	/// so the form's caption wins.
	/// </summary>
	private void CheckMenuItem(IntPtr hWnd, IntPtr maximizedChildWnd)
	{
		this.CheckHandle(hWnd);
		if (!this.foundInAvailableSysMenu)
			this.CheckHandle(maximizedChildWnd);
	}// CheckMenuItem

	private void CheckHandle(IntPtr hWnd)
	{
		if (hWnd == IntPtr.Zero)
			return;
		System.Text.StringBuilder sb = new System.Text.StringBuilder(128);
		// A zero result is taken as item absent and leaves the command unfound.
		if( Win32.GetMenuString(hWnd, (uint)this.id, sb, 128, 0) == 0)
			return;
		
		this.foundInAvailableSysMenu = true;
		string cmdCaption = sb.ToString();
		// Native captions may carry shortcut text after a tab, e.g. "&Close\tCtrl+F4" becomes
		// "&Close"; a caption that begins with a tab is kept whole.
		int n = cmdCaption.IndexOf('\t');	// we don't need short cuts
		if(n > 0)
			cmdCaption = cmdCaption.Substring(0, n);
		this.Text = cmdCaption;
	}

	/// <summary>
	/// System menu command click handler, which applies the command to the active MDI child.
	/// </summary>
	private void HandleClick(Object sender, ClickEventArgs e)
	{
		Form masterForm = ((IBarInternal)this.Owner.MainMenu).MasterForm ;
		if (masterForm == null)
			return;
		Form activeChild = masterForm.ActiveMdiChild;
		if ( activeChild == null)

			return;

		// Maximize, Move and Size fall to default and do nothing here.
		switch(this.id)
		{
			case ScMinimize:
				activeChild.WindowState = FormWindowState.Minimized;
				return;
			case ScRestore:
				activeChild.WindowState = FormWindowState.Normal;
				return;
			// After closing the child, detaches the main menu's MDI helper.
			case ScClose:
				activeChild.Close();
				if (this.Owner.MainMenu != null)
				{
					this.Owner.MainMenu.MdiHelperInternal.Detach();
				}
				return;
			// Next breaks out of the switch to send WM_SYSCOMMAND with SC_NEXTWINDOW, letting
			// Windows activate the following MDI child.
			case ScNextWindow:
				break;
			default:
				return;
		}// switch(command number)
		Win32.SendMessage(activeChild.Handle, WmSysCommand,
				ScNextWindow, 0 );
	}// HandleClick
	#endregion
	private int id;
	private string text = string.Empty;
	/// <summary>
	/// Set only by CheckHandle and never reset.
	/// </summary>
	private bool foundInAvailableSysMenu = false;

}// class MdiSysMenuCommand
