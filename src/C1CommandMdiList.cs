using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents a command that expands to the list of available MDI child windows at runtime.
	/// </summary>
	[Localization.C1Description("C1CommandMdiList", "Represents a command that expands to the list of available MDI child windows at runtime."), ToolboxItem(false), DesignTimeVisible(false)]
	public class C1CommandMdiList : C1Command
	{
		private static ClickEventHandler DefaultHandler = new ClickEventHandler(CommandMdiListClickInvoke);
		private static object EventSelect = new object();

		private int _maxItems = 10;
		private bool _listHidden;
		private Pair _lastChild;

		private void _CreateMdiListCommands(C1CommandMenu owner)
		{
			// In the designer the menu is left untouched, so design-time link collections are not
			// altered.
			if (DesignMode)
				return;

			_CleanupMdiList(owner);	

			//
			// find the container
			//
			Form formOwner = _FindMdi();

			if ((object)formOwner == null)
				return;

			
			bool bIsChecked = false;
			int ownIndex = -1;
			for (int i = 0; i < owner.CommandLinks.Count; i++)
			{
				if ((object)owner.CommandLinks[i].Command == (object)this)
				{
					ownIndex = i;
					owner.CommandLinks[i].Invoking += new EventHandler(_OnLinkClick);
					break;
				}
			}
			if (ownIndex == -1)
				return;

			owner.CommandLinks[ownIndex].Text = null;
			//
			// get the items ....
			//
			Form[] childForms = this._GetMdiChildren(formOwner);
            // The command is hidden when no child qualifies.
            Visible = childForms.Length > 0;
			//
			// build up the menu lines...
			//
			for (int i = 0; i < childForms.Length; i++)
			{
				Form childForm = childForms[i];
				//
				// on the last available line, show the active child
				// if it has not been listed yet
				//
				if (i >= this._maxItems - 1 && 
					bIsChecked == false)
				{
					for (int j = (i+1); j < childForms.Length;j++)
					{
						if (childForms[j] == formOwner.ActiveMdiChild)
						{
							childForm = childForms[j];
							break;
						}
					}
				}

				// The first line reuses this command and its existing link at ownIndex. Later
				// lines get new commands that are inserted at ownIndex + i, so they follow it in
				// order.
				C1Command cmd = i == 0 ? this : Owner.CreateCommand();
				string num = (i + 1).ToString();
				// The mnemonic goes before the last digit, so 1 becomes "&1" and 12 becomes "1&2".
				// Items past 9 reuse the keys 0 to 9.
				cmd.Text = num.Insert(num.Length - 1, "&") + "  " + childForm.Text;
				cmd.UserData = new Pair(childForm, this);				
				cmd.Image = Image;
				cmd.Icon = Icon;
				
				if (childForm == formOwner.ActiveMdiChild)
					cmd.Checked = bIsChecked = true;
				else
					cmd.Checked = false;

				if (cmd != this)
				{
					cmd.Click += new ClickEventHandler(this.CommandMdiListInvokeInternal);
					cmd.Virgin = true;
					C1CommandLink link = new C1CommandLink(cmd);
					link.Invoking += new EventHandler(_OnLinkClick);
					owner.CommandLinks.Insert(ownIndex + i, link);
				}

				// With MaxItems 10 and 15 children, this makes 10 child lines plus one "more" line
				// at ownIndex + 10, then the loop stops.
				if (i >= this._maxItems - 1 && (i + 1) < childForms.Length)
				{								
					cmd = new C1Command();
					cmd.Text = Owner.UIStrings[UIStringsEnum.MoreMdiChildren];
					cmd.UserData = new Pair(formOwner, this);	
					cmd.Click += DefaultHandler;
					owner.CommandLinks.Insert(ownIndex + i + 1, new C1CommandLink(cmd));
					break;
				}
			}						
		}

		private Form[] _GetMdiChildren(Form formOwner)
		{
			//
			// get the items ....
			//
			if (this.ListHidden == true)
			{
				return formOwner.MdiChildren;
			}

			Form[] children = formOwner.MdiChildren;

			System.Collections.ArrayList childs = new System.Collections.ArrayList(children.Length);
			foreach (Form child in children)
			{
				if (child.Visible)
					childs.Add(child);
			}

			return (Form[])childs.ToArray(typeof(Form));
		}

		/// <summary>
		/// Each line shares one Click handler, so the link records its Pair here.
		/// CommandMdiListInvokeInternal reads _lastChild to know which child to activate.
		/// </summary>
		private void _OnLinkClick(object sender, EventArgs e)
		{
			C1Command cmd = ((C1CommandLink)sender).Command;
			if (cmd != null)
				_lastChild = cmd.UserData as Pair;
			else
				_lastChild = null;
		}

		private void CommandMdiListInvokeInternal(object sender, ClickEventArgs e)
		{
			if (_lastChild != null && _lastChild.First is Form)
			{
				((Form)_lastChild.First).Activate();
			}
		}

		/// <summary>
		/// This static handler is shared by the "more" line and ShowSelectorWindow. Both pass
		/// context through UserData as Pair(parent form, list command).
		/// </summary>
		private static void CommandMdiListClickInvoke(object sender, ClickEventArgs e)
		{
			Pair pair = ((C1Command)sender).UserData as Pair;			
			C1CommandMdiList mdi = pair.Second as C1CommandMdiList;
			C1SelectMdiChildForm dlg = 
				C1CommandHolder.CreateInstanceByName(mdi.Owner.SelectMdiChildFormClassName, typeof(C1SelectMdiChildForm), Localization.Strings.SelectMdiForm) as C1SelectMdiChildForm;
			Form formOwner = pair.First as Form;
			dlg.ChildForms = mdi._GetMdiChildren(formOwner);		
			
			// Handlers may change the dialog before it is shown. Only an OK result with a selected
			// form activates anything.
			mdi.OnBeforeSelectWindow(new BeforeSelectWindowEventArgs(dlg));

			if (dlg.ShowDialog(formOwner) == DialogResult.OK && 
				dlg.SelectedForm != null)
			{
				dlg.SelectedForm.Activate();
			}
		}
	
		/// <summary>
		/// Creates a new instance of the C1CommandMdiList class.
		/// </summary>
		public C1CommandMdiList()
		{
			// Text is hidden by a read-only property, so the localized fixed text is stored in the
			// base here.
			base.Text = Text;
		}

		/// <summary>
		/// Releases queue of unmanaged resources and cleans up all resources.
		/// </summary>
		/// <param name="disposing">True if Dispose was called, false if Close was called.</param>
		protected override void Dispose(bool disposing) 
		{
			
			base.Dispose (disposing);
		}

		#region events

		/// <summary>
		/// Occurs before the Select Window dialog is shown.
		/// </summary>
		[Localization.C1Description("C1CommandMdiList.BeforeSelectWindow", "Occurs before the Select Window dialog is shown.")]
		public event BeforeSelectWindowEventHandler BeforeSelectWindow
		{
			add { Events.AddHandler(EventSelect, value); }
			remove { Events.RemoveHandler(EventSelect, value); }
		}

		/// <summary>
		/// Called before the Select Window dialog is shown.
		/// </summary>
		/// <param name="e">A BeforeSelectWindowEventArgs that contains the event data.</param>
		protected virtual void OnBeforeSelectWindow(BeforeSelectWindowEventArgs e)
		{
			BeforeSelectWindowEventHandler handler = (BeforeSelectWindowEventHandler)Events[EventSelect];
			if (handler != null)
				handler(this, e);
		}

		#endregion

		#region overrides

		/// <summary>
        /// Fires to evaluate the current Visible property of a C1Command component.
		/// </summary>
		/// <param name="e">A CommandStateQueryEventArgs that contains the event data.</param>
		protected override void OnCommandStateQuery(CommandStateQueryEventArgs e)
		{		
			e.Visible = !IsEmpty();	
			base.OnCommandStateQuery(e);
		}

		/// <summary>
        /// Fires when a new C1CommandLink is added to the CommandLinks collection.
		/// </summary>
		/// <param name="e">A CommandLinkEventArgs that contains the event data (CommandLink).</param>
		protected override void OnCommandLinkAdded(CommandLinkEventArgs e)
		{
			base.OnCommandLinkAdded(e);
			e.CommandLink.BarOwnerChanged += new OwnerChangedHandler(_OwnerChanged);
			// Links are only allowed in a C1CommandMenu. Any other bar throws, but a link with no
			// bar is accepted.
			if (e.CommandLink.Bar is C1CommandMenu)
			{
				((C1CommandMenu)e.CommandLink.Bar).Popup += new EventHandler(_Popup);
				((C1CommandMenu)e.CommandLink.Bar).Closed += new EventHandler(_PopupClosed);
				e.CommandLink.Invoking += new EventHandler(_OnLinkClick);
			}
			else if (e.CommandLink.Bar != null)
			{
				throw new C1CommandException(Localization.Strings.MdiListInSubmenusOnly);
			}
		}

		/// <summary>
        /// Fires when a C1CommandLink is removed from the CommandLinks collection.
		/// </summary>
		/// <param name="e">A CommandLinkEventArgs that contains the event data (CommandLink).</param>
		protected override void OnCommandLinkRemoved(CommandLinkEventArgs e)
		{
			e.CommandLink.BarOwnerChanged -= new OwnerChangedHandler(_OwnerChanged);
			if (e.CommandLink.Bar is C1CommandMenu)
			{
				((C1CommandMenu)e.CommandLink.Bar).Popup -= new EventHandler(_Popup);
				((C1CommandMenu)e.CommandLink.Bar).Closed -= new EventHandler(_PopupClosed);
				e.CommandLink.Invoking -= new EventHandler(_OnLinkClick);
				_CleanupMdiList((C1CommandMenu)e.CommandLink.Bar);
			}
			base.OnCommandLinkRemoved(e);
		}
		#endregion

		#region public members
		/// <summary>
		/// Gets the text of the command.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		new public string Text {
			get { 
				return Localization.Strings.MdiListText;
			}
		}

		/// <summary>
		/// Gets the default text of the command.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string DefaultText {
			get {
				return Text;
			}
		}

		/// <summary>
		/// Sets or returns the maximum number of menu items created.
		/// </summary>
		[Localization.C1Description("C1CommandMdiList.MaxItems", "Sets or returns the maximum number of menu items created."), EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(10)]
		public int MaxItems 
		{
			get { return _maxItems; }
			set 
			{ 
				// Values below 1 throw. With 1, the first line is already the last allowed line.
				if (value < 1)
					throw new ArgumentOutOfRangeException();
				_maxItems = value; 
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether to list hidden windows.
		/// </summary>
		[Localization.C1Description("C1CommandMdiList.ListHidden", "Gets or sets the value indicating whether to list hidden windows."), EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(false)]
		public bool ListHidden 
		{
			get { return _listHidden; } 
			set { _listHidden = value; }
		}
		
		/// <summary>
		/// Invokes the command and activates the MDI child window chosen last.
		/// </summary>
		/// <param name="e">A ClickEventArgs that contains the event data.</param>
		public override void Invoke(ClickEventArgs e)
		{
			base.Invoke(e);

			this.CommandMdiListInvokeInternal(this, e);
		}
	
		/// <summary>
		/// Shows the dialog for selecting an MDI child window.
		/// </summary>
		public void ShowSelectorWindow()
		{
			Form formParent = _FindMdi();
			if (formParent != null)
			{
				// A temporary command carries the same Pair, so the shared static handler can be
				// reused. Nothing happens without an MDI parent form.
				C1Command cmd = new C1Command();
				cmd.UserData = new Pair(formParent, this);
				cmd.Click += DefaultHandler;
				cmd.Virgin = true;
				cmd.Invoke(ClickEventArgs.Empty);
			}
		}
		#endregion

		#region public helpers
		
		/// <summary>
		/// Gets a value indicating whether there are no MDI child windows to list.
		/// </summary>
		/// <returns>True if there is nothing to list, false otherwise.</returns>
		public bool IsEmpty()
		{
			// In the designer the list reports non-empty, which keeps the command visible there.
			if (this.DesignMode)
				return false;

			Form formParent = _FindMdi();

            if (formParent == null)
                return true;

            var children=_GetMdiChildren(formParent);
            return children.Length == 0;
		}
		#endregion
		
		#region private helpers

		private Form _FindMdi()
		{
			// The MDI parent is the owner of the command's Owner, and it must be a Form.
			if (this.Owner == null || !(this.Owner.Owner is Form))
				return null;

			return (Form)this.Owner.Owner;
		}
		
		#endregion

		#region event handlers
		private void _Popup(object sender, System.EventArgs e)
		{
			_CreateMdiListCommands(sender as C1CommandMenu);
		}
		private void _PopupClosed(object sender, System.EventArgs e)
		{
			_CleanupMdiList(sender as C1CommandMenu);
		}

		/// <summary>
		/// When a link moves between bars, popup hooks move with it and generated lines are removed
		/// from the old menu.
		/// </summary>
		private void _OwnerChanged(object sender, BarPairEventArgs e)
		{
			if (e.FirstBar != null && e.FirstBar is C1CommandMenu)
			{
				((C1CommandMenu)e.FirstBar).Popup -= new EventHandler(_Popup);
				((C1CommandMenu)e.FirstBar).Closed -= new EventHandler(_PopupClosed);
				_CleanupMdiList((C1CommandMenu)e.FirstBar);
			}
			if (e.SecondBar != null)
			{
				if (e.SecondBar is C1CommandMenu)
				{
					((C1CommandMenu)e.SecondBar).Popup += new EventHandler(_Popup);
					((C1CommandMenu)e.SecondBar).Closed += new EventHandler(_PopupClosed);
				}
				else
				{
					throw new C1CommandException(Localization.Strings.MdiListInSubmenusOnly);
				}
			}
		}

		private void _CleanupMdiList(C1CommandMenu menu)
		{
			if (DesignMode)
				return;

			// The loop runs backwards so RemoveAt does not shift links still to be checked.
			// Generated lines and the "more" line carry a Pair whose Second is this, which marks
			// them for removal.
			for (int i = menu.CommandLinks.Count - 1; i >= 0; i--)
			{
				C1Command cmd = menu.CommandLinks[i].Command;

				Pair pair = cmd.UserData as Pair;
				if (((menu.CommandLinks[i].Text == "") && (cmd.Text == C1.Win.Command.Localization.Strings.EmptyCommandText)) || ((pair != null) && (pair.Second == this)))
				{
					// This command's own link is kept and never disposed. Only its UserData is
					// reset below.
					if ((object)cmd != (object)this)
					{
						menu.CommandLinks.RemoveAt(i);
						cmd.Dispose();
					}
				}
			}
			// This drops the Pair of the first child set in the last popup, so a stale form is not
			// kept.
			UserData = null;
		}
		#endregion
	}
}
