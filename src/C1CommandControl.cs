/*
 * Hosts an arbitrary Windows Forms control inside a menu or toolbar link and keeps the bar's focus
 * state in step with it. Setting Control hooks the control's focus, mouse and tab-stop events
 * (only outside design mode). When exactly one link uses the command, the control is also nested
 * into that link. Focus arriving in the control makes its link current and parks on the bar.
 * Losing focus pops all bars down, unless another hosted control on the same bar still holds
 * focus. The control's own TabStop is saved and then forced to false, and _setControlFromCommand
 * keeps that forced change from being saved as the control's own value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.Command.Localization;

namespace C1.Win.Command
{
	#region C1CommandControl
	/// <summary>
	/// Represents a command that supports arbitrary controls in a menu or toolbar.
	/// </summary>	
	[DesignTimeVisible(false),
	ToolboxItem(false)]
	[C1Description("C1CommandControl", "Represents a command that supports arbitrary controls in a menu or toolbar.")]
	public class C1CommandControl : C1Command
	{
		#region Local Members
		private Control _control = null;
		/// <summary>
		/// Set by GotFocus, cleared by LostFocus and OnBarPopDown; read by HasInputFocus and
		/// ControlHasFocus.
		/// </summary>
		private bool _hasFocus = false;
		private bool _commandActive = false;
		private HotFrameEnum _hotFrame = HotFrameEnum.Full;
		/// <summary>
		/// The control's TabStop as it was before the command forced it to false; exposed through
		/// SavedTabStop.
		/// </summary>
		private bool _tabStop = true;
		private bool _acceptsReturn = false;
		/// <summary>
		/// True while the command itself changes the control, so Control_TabStopChanged ignores
		/// TabStop changes the command makes.
		/// </summary>
		private bool _setControlFromCommand = false;
		#endregion
		#region Constructor and destructor
		/// <summary>
		/// Initializes a new instance of the Command attached to the specified control class.
		/// </summary>
		public C1CommandControl():base()
		{
		}
		#endregion
		#region Misc
		#region Helper methods
		/// <summary>
		/// Null when the command has zero or several links, so every link-dependent step in this
		/// class is skipped for a shared command.
		/// </summary>
		private C1CommandLink CommandCL
		{
			get
			{
				if(LinkedCommandLinks.Count == 1)
					return LinkedCommandLinks[0] as C1CommandLink;
				return null;
			}
		}
		#endregion
		#endregion
		#region Events
		/// <summary>
		/// Event fired when the Control property of command is changed.
		/// </summary>
		[C1Description("C1CommandControl.ControlChanged", "Event fired when the Control property of command is changed.")]
		public event EventHandler ControlChanged;


		/// <summary>
		/// Event fired when the CommandActive property of command is changed.
		/// </summary>
		[C1Description("C1CommandControl.CommandActiveChanged", "Event fired when the CommandActive property of command is changed.")]
		public event EventHandler CommandActiveChanged;
		#endregion
		#region Control Property
		/// <summary>
		/// Gets or sets the arbitrary control attached to the command.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1CommandControl.Control", "Gets or sets the arbitrary control attached to the command."),
		EditorBrowsable(EditorBrowsableState.Always),
		DefaultValue(null)
		]
		public Control Control
		{
			get { return _control; }
			set 
			{ 
				// Raised for the whole setter; the finally block clears it even when CheckNonEmpty
				// or attaching throws.
				_setControlFromCommand = true;
				try
				{
					CheckNonEmpty();
					Virgin = false;
					// Assigning the control already held does nothing: no refresh and no
					// ControlChanged.
					if(_control != value)
					{
						Control oldControl = _control;

						if(_control != null)
						{
							// Detaching first unhooks the old control's handlers and nulls
							// _control before the new control is assigned.
							DetachFromControl();
						}

						if(value != null)
						{
							AttachToControl(value);

							// store originals tabstop property of _control
							_tabStop = _control.TabStop;

							// When the link's check passes, the control is nested into it.
							// Otherwise a message is shown and the new control is detached. The
							// previous control, if any, is then reattached and nested again; with
							// no previous control, Control ends up null.
							if(CommandCL != null)
							{
								if(CommandCL.HasParentingCycle())
									CommandCL.AttachNestedControl();
								else
								{
									MessageBox.Show ("A circular control reference has been made. A control can not be owned by or parented to itself.");
									DetachFromControl();
									// reset the control
									if(oldControl != null)
									{
										AttachToControl(oldControl);
										CommandCL.AttachNestedControl();
									}
								}
							}
						}
						// Runs for every changed value, including the reverted case above.
						RefreshBars(true);
						OnControlChanged(EventArgs.Empty);
					}
				}
				finally
				{
					_setControlFromCommand = false;
				}
			}
		}
		#endregion
		#region SavedTabStop
		internal bool SavedTabStop {get{return _tabStop;}}
		#endregion
		#region Properties
		#region Enable
		/// <summary>
		/// Gets or sets the value indicating whether the command link can be clicked.
		/// </summary>
		public override bool Enabled 
		{
			get { return base.Enabled; }
			set
			{
				// The hosted control is enabled or disabled together with the command, before the
				// base state changes.
				if (_control!= null)
				{
					_control.Enabled = value;
				}
				base.Enabled = value;
			}
		}
		#endregion
		#region CommandActive
		/// <summary>
		/// Gets or sets the value indicating whether the command link can be clicked.
		/// </summary>
		[C1Category("Behavior"),
		C1Description("C1CommandControl.CommandActive", "Gets or sets the value indicating whether the command link can be clicked."),
		EditorBrowsable(EditorBrowsableState.Always),
		DefaultValue(false)]
		public bool CommandActive 
		{
			get { return _commandActive; }
			set
			{
				// CommandActiveChanged fires only when the value actually changes.
				if (_commandActive != value)
				{
					SetBoolean(ref _commandActive, value);
					OnCommandActiveChanged(EventArgs.Empty);
				}
			}
		}
		#endregion
		#region AcceptsReturn
		/// <summary>
		/// Gets or sets the value indicating whether the embedded control receives the Return key.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1CommandControl.AcceptsReturn", "Gets or sets the value indicating whether the embedded control receives the Return key."),
		EditorBrowsable(EditorBrowsableState.Always),
		DefaultValue(false)
		]
		public bool AcceptsReturn
		{
			get { return _acceptsReturn; }
			set { SetBoolean(ref _acceptsReturn, value); }
		}
		#endregion
		#region HotFrame
		/// <summary>
		/// Gets or sets the value indicating how the hot frame around the link is drawn.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1CommandControl.HotFrame", "Gets or sets the value indicating how the hot frame around the link is drawn."),
		EditorBrowsable(EditorBrowsableState.Always),
		DefaultValue(HotFrameEnum.Full)
		]
		public HotFrameEnum HotFrame
		{
			get { return _hotFrame; }
			set 
			{
				// No equality check, so every assignment refreshes the bars.
				_hotFrame = value;
				RefreshBars(false);
			}
		}
		#endregion
		#endregion
		#region Invoke
		/// <summary>
		/// Invokes the command link to perform its action.  
		/// </summary>
		/// <param name="e">Command click event arguments.</param>
		public override void Invoke(ClickEventArgs e)
		{
			// With a control present and CommandActive false, clicking the link only moves focus
			// into the control. The base action runs when there is no control or when
			// CommandActive is true.
			if(_control != null && !_commandActive)
				_control.Focus();
			else
				base.Invoke (e);
		}
		#endregion
		#region AttachToControl
		private void AttachToControl(Control control)
		{
			_control = control;
			// Handlers are hooked only at run time. DetachFromControl makes the same DesignMode
			// check, so it removes exactly what was added here.
			if(!DesignMode)
			{
				_control.GotFocus += new EventHandler(this.Control_GotFocus);
				_control.LostFocus += new EventHandler(this.Control_LostFocus);
				_control.Enter += new EventHandler(this.Control_Enter);
				_control.Leave += new EventHandler(this.Control_Leave);
				_control.MouseEnter += new EventHandler(this.Control_MouseEnter);
				_control.TabStopChanged += new EventHandler(this.Control_TabStopChanged);
				_control.HandleCreated += new EventHandler(this.Control_HandleCreated);
			}
		}
		#endregion
		#region DetachFromControl
		private void DetachFromControl()
		{
			if(!DesignMode)
			{
				_control.GotFocus -= new EventHandler(this.Control_GotFocus);
				_control.LostFocus -= new EventHandler(this.Control_LostFocus);
				_control.Enter -= new EventHandler(this.Control_Enter);
				_control.Leave -= new EventHandler(this.Control_Leave);
				_control.MouseEnter -= new EventHandler(this.Control_MouseEnter);
				_control.TabStopChanged -= new EventHandler(this.Control_TabStopChanged);
				_control.HandleCreated -= new EventHandler(this.Control_HandleCreated);
			}

			// Cleared in both modes, so Control reads null after any detach.
			_control = null;
		}
		#endregion
		#region DropControl
		/// <summary>
		/// Detaches the control from the command.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void DropControl()
		{
			// Unlike the Control setter, this neither refreshes the bars nor raises
			// ControlChanged.
			if (_control != null)
				DetachFromControl();
		}
		#endregion
		#region Virtual Methods
		#region HasInputFocus
		/// <summary>
		/// Called to determine if this item has input focus.
		/// </summary>
		protected internal override bool HasInputFocus
		{
			get 
			{
				// False whenever no control is attached, even if the flag was left set.
				return _control != null && _hasFocus == true; 
			}
		}
		#endregion
		#region OnBarPopDown
		/// <summary>
		/// OnBarPopDown.
		/// </summary>
		protected internal override void OnBarPopDown()
		{
			// Closing the bar clears the focus flag without moving focus out of the control.
			_hasFocus = false;
		}
		#endregion
		#region LinkReceiveFocus
		/// <summary>
		/// a command link has received input focus.
		/// </summary>
		protected internal override void LinkReceiveFocus(C1CommandLink cl)
		{
			base.LinkReceiveFocus (cl);
			// The control is focused only when this command has exactly one link.
			if(CommandCL == null) return;
			if(_control != null)
				_control.Focus();
		}
		#endregion
		#region AddCommandLink
		/// <summary>
		/// Add a command link to this command.
		/// </summary>
		protected internal override void AddCommandLink(C1CommandLink cl)
		{
			// Before a new link is added, the link at Top of LinkedCommandLinks has its Command
			// cleared. At design time this happens only if that link points to a different
			// command; at run time it always happens.
			if(this.LinkedCommandLinks.Count >= 1)
			{
				C1CommandLink link = (C1CommandLink)this.LinkedCommandLinks.Top;
				// set the owning command link's command to null
				if(DesignMode)
				{
					if(link.Command != (this))
						link.Command = null;
				}
				else
					link.Command = null;
			}

			base.AddCommandLink (cl);
			// The new link nests the control. A link still showing the default text takes the
			// command's Text, but only when a control is attached.
			cl.AttachNestedControl();
			if(_control != null)
				if(cl.Text == C1CommandLink.DefaultText)
					cl.Text = this.Text;
		}
		#endregion
		#region RemoveCommandLink
		/// <summary>
		/// Remove a command link to this command.
		/// </summary>
		protected internal override void RemoveCommandLink(C1CommandLink cl)
		{
			// The nested control is detached from the link before the base removes the link.
			if(cl.HasNestedControl())
				cl.DetachNestedControl(true);
			base.RemoveCommandLink (cl);
		}

		#endregion
		#endregion
		#region Control Events
		#region Control_GotFocus
		private void Control_GotFocus(object sender, EventArgs e)
		{
			GotFocus();
		}
		#endregion
		#region Control_LostFocus
		private void Control_LostFocus(object sender, EventArgs e)
		{
			LostFocus();
		}
		#endregion
		#region Control_Enter
		private void Control_Enter(object sender, EventArgs e)
		{
			GotFocus();
		}
		#endregion
		#region Control_Leave
		private void Control_Leave(object sender, EventArgs e)
		{
			LostFocus();
		}
		#endregion
		#region Control_MouseEnter
		private void Control_MouseEnter(object sender, EventArgs e)
		{
			C1CommandLink cl = CommandCL;
			
			// The link becomes current on hover only if it sits on a bar that is not parked, is
			// not already current, and no bar holds input focus. This keeps the mouse from
			// stealing the current item during keyboard navigation.
			if(cl != null && cl.Bar != null && !((IC1CommandBar)cl.Bar).BarIsParked
				&& cl.Bar.BarAddIn.CurrentCL != cl 
				&& !BarAddIn.AnyBarHasInputFocus())
			{
				cl.Bar.BarAddIn.SetCurrentItem(cl);
			}
		}
		#endregion
		#region Control_TabStopChanged
		private void Control_TabStopChanged(object sender, EventArgs e)
		{
			// A TabStop change made from outside is saved and then undone. For example, if the
			// application sets TabStop = true, _tabStop becomes true and the control's TabStop
			// goes back to false. The flag is raised around that assignment so the resulting
			// change event is ignored.
			if(!_setControlFromCommand)
			{
				_tabStop = _control.TabStop;
				_setControlFromCommand = true;
				_control.TabStop = false;
				_setControlFromCommand = false;
			}
		}
		#endregion
		#region Control_HandleCreated
		private void Control_HandleCreated(object sender, EventArgs e)
		{
			// Saves and forces off TabStop again each time a handle is created. The flag is
			// cleared afterwards unconditionally, even when this runs inside the Control setter.
			_setControlFromCommand = true;
			_tabStop = _control.TabStop;
			_control.TabStop = false;
			_setControlFromCommand = false;
		}
		#endregion
		#region GotFocus
		/// <summary>
		/// Both GotFocus and Enter land here: open child menus are closed, the link becomes
		/// current, and the bar is parked.
		/// </summary>
		private void GotFocus()
		{
			_hasFocus = true;
			C1CommandLink cl = CommandCL;
			if(cl != null && cl.Bar != null)
			{
				cl.Bar.BarAddIn.PopDownAllChildren();
				cl.Bar.BarAddIn.SetCurrentItem(cl);
				cl.Bar.BarAddIn.ParkOnBar();
			}

		}
		#endregion
		#region LostFocus
		private void LostFocus()
		{
			_hasFocus = false;
			// Pop-down is skipped in three cases: the command stack is switching active state,
			// focus moved into a child of the control, or another hosted control on the same bar
			// now has focus.
			if( !C1CommandStack.CurrentStack.ChangingActiveState && _control != null && !_control.ContainsFocus)
			{
				if (!(PopDownForControlContainsFocus()))
				{
					BarAddIn.PopDownAll(true);
				}
			}
		}
		#endregion

		#region PopDownForControlContainsFocus
		private bool PopDownForControlContainsFocus()
		{
			C1CommandLink cl = CommandCL;
			if(cl != null && cl.Bar != null)
			{
				// Checks every link on this link's bar whose command is a C1CommandControl with an
				// attached control.
				foreach(object o in cl.Bar.CommandLinks)
				{
					C1CommandControl cmdControl = ((C1CommandLink)o).Command as C1CommandControl;
					if(cmdControl != null && cmdControl.Control != null)
						if(cmdControl.Control.ContainsFocus)
							return true;
				}
			}
			return false;
		}
		#endregion
		#endregion
		#region ControlHasFocus
		/// <summary>
		/// Raw flag; unlike HasInputFocus, it does not check that a control is attached.
		/// </summary>
		internal bool ControlHasFocus
		{
			get
			{
				return _hasFocus;
			}
		}
		#endregion
		#region OnControlChanged
		private void OnControlChanged(EventArgs e)
		{
			if (ControlChanged != null)
				ControlChanged(this, e);
		}
		#endregion
		#region OnCommandActiveChanged
		private void OnCommandActiveChanged(EventArgs e)
		{
			if (CommandActiveChanged != null)
				CommandActiveChanged(this, e);
		}
		#endregion
	}
	#endregion
}
