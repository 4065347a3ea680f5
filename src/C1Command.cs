/*
 * A command component that keeps its display state (text, image, shortcut, checked, pressed,
 * enabled, visible) and pushes changes to the command links that show it. Most property setters
 * reject changes on the shared Empty instance through CheckNonEmpty and clear the _virgin flag.
 * They then ask linked links to re-measure or repaint through RefreshBars or InvalidateBars and
 * raise a change event. Each event raiser first forwards to the merge command passed to the
 * internal constructor, then calls its own handlers unless the owning holder is being torn down.
 * Invoke is the click path, and StateQuery lets handlers adjust state in one round.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;

using C1.Win.Command.Localization;

namespace C1.Win.Command
{
	/// <summary>
	/// Executable command without a submenu. Base class for all commands.
	/// </summary>
	[C1Description("C1Command",
		"Executable command without a submenu. Base class for all commands.")]
	[DefaultEvent("Click")]
	[TypeConverter(typeof(C1Command.TypeConverter))]
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	[Designer("C1.Win.Command.Design.C1CommandDesigner")]
	[DesignerCategory("Component")]
	public class C1Command : Component
	{
		public C1Command()
		{
		}

		/// <summary>
		/// Used for merged commands: every On... raiser in this class calls the same raiser on
		/// mergeCommand before firing this command's own handlers, so the merge command's
		/// subscribers see each event first.
		/// </summary>
		internal C1Command(C1Command mergeCommand)
		{
			_mergeCommand = mergeCommand;
		}

		/// <summary>
		/// Builds the shared Empty instance. Its fields are written directly because Empty is
		/// assigned first, so any property setter would reach CheckNonEmpty, find this == Empty and
		/// throw. The result is disabled, carries the localized EmptyCommandText and an icon read
		/// from an embedded resource stream.
		/// </summary>
		static C1Command()
		{
			Empty = new C1Command();
			Empty._enabled = false;
			Empty._text = Strings.EmptyCommandText;

			Assembly assembly = Assembly.GetAssembly(typeof(C1Command));
			Empty._icon  = new Icon(assembly.GetManifestResourceStream(
				"C1.Win.Command.Resources.Empty.ico"));

			new ShortcutHelper();
		}

		#region fields
		readonly C1Command _mergeCommand;
		public static readonly C1Command Empty;

		string _text = string.Empty;
		string _name = string.Empty;
		string _toolTipText = string.Empty;
		string _category = string.Empty;
		/// <summary>
		/// Starts true and is cleared by most setters and by SetBoolean, so it stays true only
		/// while none of those setters has run. Name, C1ContextMenu and ImageTransparentColor do
		/// not clear it.
		/// </summary>
		bool _virgin = true;
		bool _visible = true;
		bool _enabled = true;
		bool _checked = false;
		bool _pressed = false;
		bool _dropDown = false;
		bool _checkAutoToggle = false;
		bool _showShortcut = true;
		bool _showTextAsToolTip = true;
		Shortcut _shortcut = Shortcut.None;
		string _shortcutText = string.Empty;
		Icon _icon = null;
		/// <summary>
		/// -1 means no image-list index. Icon, Image and ImageIndex exclude each other: assigning a
		/// non-null icon or image, or an index other than -1, clears the other two.
		/// </summary>
		int _imageIndex = -1;
		Image _image = null;
		Color _imageTransparentColor = Color.Empty;
		object _userData = null;
		C1CommandHolder _owner = null;
		/// <summary>
		/// The links currently showing this command. AddCommandLink keeps it free of duplicates;
		/// RefreshBars, InvalidateBars and the context-menu check walk it.
		/// </summary>
		C1Stack _linkedCommandLinks = new C1Stack();
		#region private services
		CommandRole _serviceFlag;
		#endregion
		#region context menu
		C1ContextMenu _contextMenu;

		ClickEventHandler _clickEvent;
		EventHandler _selectEvent;
		CheckedChangedEventHandler _checkedChangedEvent;
		EventHandler _pressedChangedEvent;
		CommandStateQueryEventHandler _commandStateQueryEvent;
		CommandLinkEventHandler _commandLinkAddedEvent;
		CommandLinkEventHandler _commandLinkRemovedEvent;
		EventHandler _textChangedEvent;
		EventHandler _imageChangedEvent;
		EventHandler _enabledChangedEvent;
		EventHandler _visibleChangedEvent;
		EventHandler _categoryChangedEvent;
		EventHandler _toolTipChangedEvent;
		EventHandler _showShortcutChangedEvent;
		EventHandler _showTextAsToolTipChangedEvent;
		DropDownEventHandler _dropDownClickedEvent;
		#endregion
		#endregion

		#region protected

		/// <summary>
		/// On disposal each link is popped and has its Command set to null until the stack is
		/// empty, and the owner reference is dropped; the finalizer path only calls the base.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				while(_linkedCommandLinks.Count > 0)
				{
					C1CommandLink cl = _linkedCommandLinks.Pop() as C1CommandLink;
					cl.Command = null;
				}
				_linkedCommandLinks.Clear();
				_owner = null;
			}
			base.Dispose(disposing);
		}
		#region internal services
		/// <summary>
		/// Outside design mode a command with no name gets one built from the owner's command
		/// count, e.g. an owner holding 3 commands gives "runcmd_3". A null holder just clears the
		/// owner.
		/// </summary>
		internal void AttachOwner(C1CommandHolder h)
		{
			_owner = h;			
			if(!DesignMode && _name == string.Empty && _owner != null)
                _name = "runcmd_" + (_owner.Commands.Count).ToString();
		}
		
		/// <summary>
		/// CommandLinkAdded is raised only when the link was not already in the stack, so adding
		/// the same link twice fires the event once.
		/// </summary>
		protected internal virtual void AddCommandLink(C1CommandLink cl)
		{
			if(!_linkedCommandLinks.Contains(cl))
			{
				_linkedCommandLinks.Push(cl);
				OnCommandLinkAdded(new CommandLinkEventArgs(cl));
			}
		}

		/// <summary>
		/// Mirror of AddCommandLink: an unknown link is ignored and raises no CommandLinkRemoved
		/// event.
		/// </summary>
		protected internal virtual void RemoveCommandLink(C1CommandLink cl)
		{
			if(_linkedCommandLinks.Contains(cl))
			{
				_linkedCommandLinks.Remove(cl);
				OnCommandLinkRemoved(new CommandLinkEventArgs(cl));
			}
		}

		/// <summary>
		/// Uses the Image getter, so an image resolved from the owner's ImageList also counts.
		/// </summary>
		internal bool HasImageOrIcon
		{
			get
			{
				return Image != null || Icon != null;
			}
		}
		#endregion

		#endregion

		#region public
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Virgin
		{
			get{return _virgin;}
			set{_virgin = value;}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1Stack LinkedCommandLinks
		{
			get{return _linkedCommandLinks;}
		}

		#region private services
		internal CommandRole ServiceFlag
		{
			get{return _serviceFlag;}
			set{_serviceFlag = value;}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsCommandEmpty
		{
			// True for the shared Empty and for any command that is disabled with the placeholder
			// text, e.g. one that copied Empty through AssignFrom, which sets Text to
			// EmptyCommandText and Enabled to false.
			get{return this == Empty || (!_enabled && _text == Strings.EmptyCommandText);}
		}
		#endregion

		#region non-branded properties

		#region new
		/// <summary>
		/// Unlike most setters this one neither calls CheckNonEmpty nor clears _virgin; it only
		/// stores the color and re-measures the links.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Command.ImageTransparentColor",
			 "Gets or sets the color to treat as transparent in a image.")]
		public Color ImageTransparentColor
		{
			get{ return _imageTransparentColor; }
			set{
				if(value == _imageTransparentColor) return;
				_imageTransparentColor = value;
				RefreshBars(true); 
		    }
		}

		/// <summary>
		/// Picks the color in a fixed order: an explicit color; for an own Bitmap, its bottom-left
		/// pixel (height 16 samples pixel 0,15); for an image-list index, the owner's color;
		/// otherwise Transparent. It reads _image, not Image, so a list image never takes the
		/// bitmap branch.
		/// </summary>
		internal Color GetTransparentColor()
		{
			if (_imageTransparentColor != Color.Empty)
				return _imageTransparentColor;
			
			// custom bitmap
			if (_image is Bitmap)
				return ((Bitmap)_image).GetPixel(0, _image.Height - 1);

			if (_imageIndex >= 0 && _owner != null )
				return _owner.ImageTransparentColor ;

			return Color.Transparent;
		}

		/// <summary>
		/// Designer serialization pair: the color is written only when it differs from Color.Empty,
		/// and reset assigns Color.Empty through the setter.
		/// </summary>
		protected bool ShouldSerializeImageTransparentColor()
		{
			return _imageTransparentColor != Color.Empty;
		}

		protected void ResetImageTransparentColor()
		{
			ImageTransparentColor = Color.Empty;
		}
		
		#endregion
		[Browsable(false)]
		[C1Description("C1Command.Owner",
			 "C1CommandHolder containing this command.")]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1CommandHolder Owner{get{return _owner;}}

		[C1Description("C1Command.DefaultText",
			 "Default text for new items of this type.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)] 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public virtual string DefaultText{get{return Strings.NewCommandText;}}

		[C1Category("Appearance")]
		[C1Description("C1Command.Text",
			 "Gets or sets the text of the command.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text{
			get{return _text;}
			// Null is stored as an empty string. Layout is refreshed before TextChanged fires, so
			// handlers run after the links were told to re-measure.
			set{
			    CheckNonEmpty();
				_virgin = false;
				if(_text != value)
				{
					_text = value == null ? string.Empty : value;
					RefreshBars(true);
					OnTextChanged(EventArgs.Empty);
				}
		    }
	    }

		[C1Description("C1Command.Name",
			 "Gets or sets the name of the command.")]
		[Browsable(false)]
		[DefaultValue("")]
		public string Name{
			// When sited, the site's name wins and overwrites the stored field on every read; a
			// null site name becomes an empty string.
			get{
				if (Site != null)
					_name = Site.Name;

				if(_name == null)
					_name= string.Empty;

				return _name;
			}
			// Spaces are replaced by underscores before the name is stored and pushed to the site,
			// e.g. "Save As" becomes "Save_As".
			set{
			    CheckNonEmpty();
				if(_name != value)
				{
					_name = value == null ? string.Empty : value;
					_name = _name.Replace(" ", "_"); 
					if (Site != null)
						Site.Name = _name;
				}
		    }
	    }

		[C1Category("Appearance")]
		[C1Description("C1Command.ToolTipText",
			 "Gets or sets the tool tip text.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue("")]
		[Localizable(true)]
		public string ToolTipText{
			get{return _toolTipText;}
			// Null becomes an empty string; only ToolTipChanged is raised, and the links are not
			// refreshed.
			set{
			    CheckNonEmpty();
				_virgin = false;
				if(_toolTipText != value)
				{
					_toolTipText = value == null ? string.Empty : value;
					OnToolTipChanged(EventArgs.Empty);
				}				
			}
		}

		[C1Category("Behavior")]
		[C1Description("C1Command.Category",
			 "Gets or sets the command category.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue("")]
		[Localizable(true)]
		public string Category
		{
			// The setter stores null as given, so this getter maps it to an empty string for
			// callers.
			get
			{
				if (_category != null)
					return _category;
				else
					return string.Empty;
			}
			set
			{
			    CheckNonEmpty();
				_virgin = false;
				if (_category != value)
				{
					_category = value;
					OnCategoryChanged(EventArgs.Empty);
				}
			}
		}

        [C1Category("Behavior")]
		[C1Description("C1Command.Visible",
			 "Gets or sets the command visibility.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(true)]
		public bool Visible
		{
			get{return _visible;}
			// SetBoolean does the Empty check, clears _virgin and refreshes the links without
			// re-measuring; VisibleChanged is raised only on a real change.
			set{
			    if(_visible != value)
			    {
				    SetBoolean(ref _visible, value);
				    OnVisibleChanged(EventArgs.Empty);
			    }
            }
	    }
        
        [C1Category("Behavior")]
		[C1Description("C1Command.Enabled",
			 "Gets or sets whether the command is enabled.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(true)]
		public virtual bool Enabled{
			get{return _enabled;}
			// Enabled and checked state only need a repaint of the link areas, so InvalidateBars
			// is used instead of a layout refresh, after the event.
			set{
			    CheckNonEmpty();
				_virgin = false;
				if(_enabled != value)
				{
				    _enabled = value;
				    OnEnabledChanged(EventArgs.Empty);
				    InvalidateBars();
                }
		    }
	    }

		[C1Category("Behavior")]
		[C1Description("C1Command.Checked",
			 "Gets or sets whether the command is checked.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(false)]
		public bool Checked
		{
			get{return _checked;}
			// The event carries the new value; Invoke also flips this property when
			// CheckAutoToggle is set.
			set{
			    CheckNonEmpty();
				_virgin = false;
				if(_checked != value)
				{
				    _checked = value;
				    OnCheckedChanged(new CheckedChangedEventArgs(_checked));
				    InvalidateBars();
			    }
            }
        }

		[C1Category("Behavior")]
		[C1Description("C1Command.Pressed",
			 "Gets or sets whether the command is pressed.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(false)]
		public bool Pressed
		{
			get{return _pressed;}
			set{
			    CheckNonEmpty();
				_virgin = false;
				if(_pressed != value)
				{
				    _pressed = value;
				    OnPressedChanged(EventArgs.Empty);
				    InvalidateBars();
				}
		    }
	    }

		[C1Category("Behavior")]
		[C1Description("C1Command.DropDown",
			 "Gets or sets whether the command has a drop down arrow when it is in a toolbar.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(false)]
		public bool DropDown{
			get{return _dropDown;}
			// No change event exists for this property. After SetBoolean, links are re-measured
			// unconditionally, also when the value did not change.
			set{
			    CheckNonEmpty();
				_virgin = false;
				SetBoolean(ref _dropDown, value);
				RefreshBars(true);
			}
		}

		[C1Category("Behavior")]
		[C1Description("C1Command.CheckAutoToggle",
			 "If true, the Checked property value is toggled automatically when this command is invoked.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(false)]
		public bool CheckAutoToggle{
			get{return _checkAutoToggle;}
			// Read by Invoke, which toggles Checked before raising Click.
			set{
			    CheckNonEmpty();
				_virgin = false;
				_checkAutoToggle = value;
			}
		}

		[C1Category("Behavior")]
		[C1Description("C1Command.Shortcut",
			 "Gets or sets the keyboard shortcut associated with the command.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(Shortcut.None)]
		[Localizable(true)]
		[TypeConverter(typeof(EnumConverter))]
		public Shortcut Shortcut{
			get{return _shortcut;}
			// The owner is handed the previous shortcut together with this command after the links
			// were refreshed; without an owner only the field and the layout change.
			set{
			    CheckNonEmpty();
				_virgin = false;
				if(_shortcut != value)
				{
					Shortcut oldShortcut = _shortcut;
				    _shortcut = value;
					RefreshBars(true);
					if (_owner != null)
						_owner.ReplaceShortcut(this, oldShortcut);
			    }
            }
        }

		[C1Category("Behavior")]
		[C1Description("C1Command.ShortcutText",
			 "Gets or sets the shortcut text associated with the command.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Localizable(true)]
		public string ShortcutText{
			get{return _shortcutText;}
			// This setter has no Empty check and no null handling, so a null value is stored as
			// is.
			set{ 
				_virgin = false;
				if(_shortcutText != value)
				{
				    _shortcutText = value; 
				    RefreshBars(true);
                }
		    }
	    }

		[C1Category("Behavior")]
		[C1Description("C1Command.ShowShortcut",
			 "Indicates whether the shortcut for this command will be shown.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(true)]
		public bool ShowShortcut{
			get{return _showShortcut;}
			set{ 
			    CheckNonEmpty();
				_virgin = false;
				if (_showShortcut != value)
				{
					SetBoolean(ref _showShortcut, value);
					OnShowShortcutChanged(EventArgs.Empty);
				}
		    }
	    }

		[C1Category("Behavior")]
		[C1Description("C1Command.ShowTextAsToolTip",
			 "Indicates whether this command's text will be shown as tooltip.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(true)]
		public bool ShowTextAsToolTip{
			get{return _showTextAsToolTip;}
			set{
			    CheckNonEmpty();
				_virgin = false;
				if (_showTextAsToolTip != value)
				{
					SetBoolean(ref _showTextAsToolTip, value);
					OnShowTextAsToolTipChanged(EventArgs.Empty);
				}
		    }
	    }

		[C1Category("Appearance")]
		[C1Description("C1Command.Icon",
			 "Gets or sets the command icon.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[RefreshProperties(RefreshProperties.All)]
		public Icon Icon{
			get{return _icon;}
			// Assigning null clears only the icon and leaves any image or index in place; any real
			// change re-measures and raises ImageChanged.
			set
			{
			    CheckNonEmpty();
				_virgin = false;
				if(_icon != value)
				{
				    _icon = value;
					if (_icon != null)
					{
						_image = null;
						_imageIndex = -1;
					}
				    RefreshBars(true);
				    OnImageChanged(EventArgs.Empty);
			    }
			}
		}

		protected bool ShouldSerializeIcon()
		{
			return _icon != null;
		}

		protected void ResetIcon()
		{
			Icon = null;
		}

		[C1Category("Appearance")]
		[C1Description("C1Command.ImageIndex",
			 "Gets or sets the index of the command image (in C1CommandHolder.ImageList).")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(-1)]
		[RefreshProperties(RefreshProperties.All)]
		public int ImageIndex{
			get{return _imageIndex;}
			set{
			    CheckNonEmpty();
				_virgin = false;
				if(_imageIndex != value)
				{
				    _imageIndex = value;
					if (_imageIndex != -1)
					{
						_icon = null;
						_image = null;
					}
				    RefreshBars(true);
				    OnImageChanged(EventArgs.Empty);
			    }
            }
        }

		[C1Category("Appearance")]
		[C1Description("C1Command.Image",
			 "Gets or sets the command image.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[RefreshProperties(RefreshProperties.All)] 
		public Image Image
		{
			get
			{
				if(_image != null)
					return _image;				
				
				if(Owner != null && Owner.ImageList != null &&
					_imageIndex >= 0 && _imageIndex < Owner.ImageList.Images.Count)
					return Owner.ImageList.Images[_imageIndex];
				
				return null;
			}
			set
			{
			    CheckNonEmpty();
				_virgin = false;
				if(_image != value)
				{
				    _image = value;
					if (_image != null)
					{
						_icon = null;
						_imageIndex = -1;
					}
				    RefreshBars(true);
				    OnImageChanged(EventArgs.Empty);
			    }
			}
		}

		protected bool ShouldSerializeImage()
		{
			return _image != null;
		}

		protected void ResetImage()
		{
			Image = null;
		}

		[C1Category("Behavior")]
		[C1Description("C1Command.UserData",
			 "Arbitrary data that can be associated with the command.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(null)]
		[TypeConverter(typeof(StringConverter))]
		public object UserData{
			get{return _userData;}
			set
			{
			    CheckNonEmpty();
				_virgin = false;
				_userData = value;
			}
		}
		#endregion
		
		#region read-only properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public virtual bool IsParent{get{return false;}}

		/// <summary>
		/// Only the first '&amp;' is checked: "&amp;File" gives 'F', while "Save &amp;&amp; Exit"
		/// and "File&amp;" give '\0' without searching further.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public char Mnemonic
		{
			get
			{
				int i = Text.IndexOf('&');
				if (i >= 0 && i+1 < Text.Length && Text[i+1] != '&')
					return Text[i+1];
				return '\0';
			}
		}
		#endregion

		#region context menu property
		[C1Category("Behavior")]
		[C1Description("C1Command.C1ContextMenu",
			 "Gets or sets the C1ContextMenu component associated with this command.")]		 
		public C1ContextMenu C1ContextMenu
		{
			get{return _contextMenu;}
			// No Empty check here. A non-null menu is accepted only if every linked link accepts
			// it with its current bar; if any link refuses, the assignment is silently dropped and
			// the old menu stays.
			set
			{
				if(_contextMenu == value) return;

				if(value != null)
				{					
					foreach(C1CommandLink cl in _linkedCommandLinks)
						if(!C1CommandLink.CanAttachCommand(cl, value, cl.Bar)) return;
				}

				_contextMenu = value;
			}
		}

		protected bool ShouldSerializeC1ContextMenu()
		{
			return _contextMenu != null;
		}

		/// <summary>
		/// Bypasses the setter, so reset never runs the per-link attach check.
		/// </summary>
		protected void ResetC1ContextMenu()
		{
			_contextMenu = null;
		}
		#endregion

		#endregion // public

		#region methods

		/// <summary>
		/// A disabled command does nothing. The toggle happens before OnClick so Click handlers see
		/// the new Checked value; the owner hears about the click only after this command's own
		/// handlers ran.
		/// </summary>
		public virtual void Invoke(ClickEventArgs e)
		{
			if(!Enabled) return;
			if(_checkAutoToggle)
				Checked = !Checked;
			OnClick(e);
			if(_owner != null)
				_owner.RaiseCommandClick(new CommandClickEventArgs(this, e));
		}

		/// <summary>
		/// Uses the shared empty click arguments, so it goes through the same Enabled check and
		/// auto-toggle as a user click.
		/// </summary>
		public void PerformClick()
		{
			Invoke(ClickEventArgs.Empty);
		}

		public void PerformSelect()
		{
			OnSelect(EventArgs.Empty);
		}

		/// <summary>
		/// Runs only when this command has its own CommandStateQuery handlers. Current state is
		/// snapshotted into the arguments and the event is raised. Each returned value is applied
		/// only if that property still equals the snapshot: a handler that sets Enabled to false
		/// directly while leaving e.Enabled true keeps the command disabled.
		/// </summary>
		public void StateQuery()
		{
			if(_commandStateQueryEvent != null)
			{
				CommandStateQueryEventArgs e = new C1.Win.Command.CommandStateQueryEventArgs();
				bool visible = e.Visible = Visible;
				bool enabled = e.Enabled = Enabled;
				bool check = e.Checked = Checked;
				bool press = e.Pressed = Pressed;
				OnCommandStateQuery(e);
				if(Visible == visible)
					Visible = e.Visible;
				if(Enabled == enabled)
				    Enabled = e.Enabled;
				if(Checked == check)
					Checked = e.Checked;
				if(Pressed == press)
					Pressed = e.Pressed;
			}
		}
		#endregion

		#region events

		/// <summary>
		/// Events are kept in explicit delegate fields combined and removed by hand so that the
		/// On... raisers can test and invoke them directly.
		/// </summary>
		[C1Description("C1Command.Click",
			 "Event fired when the command is invoked by the user.")] 
		public event ClickEventHandler Click
		{
			add
			{
				_clickEvent = (ClickEventHandler) Delegate.Combine(_clickEvent, value);
			}
			remove
			{
				_clickEvent = (ClickEventHandler) Delegate.Remove(_clickEvent, value);
			}
		} 

		[C1Description("C1Command.Select",
			 "Event fired when the command is selected by the user.")] 
		public event EventHandler Select
		{
			add
			{
				_selectEvent = (EventHandler) Delegate.Combine(_selectEvent, value);
			}
			remove
			{
				_selectEvent = (EventHandler) Delegate.Remove(_selectEvent, value);
			}
		} 

		[C1Description("C1Command.CheckedChanged",
			 "Event fired when the Checked property has changed.")]
		public event CheckedChangedEventHandler CheckedChanged
		{
			add
			{
				_checkedChangedEvent = (CheckedChangedEventHandler) 
					Delegate.Combine(_checkedChangedEvent, value);
			}
			remove
			{
				_checkedChangedEvent = (CheckedChangedEventHandler) 
					Delegate.Remove(_checkedChangedEvent, value);
			}
		}

		[C1Description("C1Command.PressedChanged",
			 "Event fired when the Pressed property has changed.")]
		public event EventHandler PressedChanged
		{
			add
			{
				_pressedChangedEvent = (EventHandler) 
					Delegate.Combine(_pressedChangedEvent, value);
			}
			remove
			{
				_pressedChangedEvent = (EventHandler) 
					Delegate.Remove(_pressedChangedEvent, value);
			}
		}

		[C1Description("C1Command.CommandStateQuery",
			 "Event fired when the command state has to be verified.")]
		public event CommandStateQueryEventHandler CommandStateQuery
		{
			add
			{
				_commandStateQueryEvent = (CommandStateQueryEventHandler) 
					Delegate.Combine(_commandStateQueryEvent, value);
			}
			remove
			{
				_commandStateQueryEvent = (CommandStateQueryEventHandler) 
					Delegate.Remove(_commandStateQueryEvent, value);
			}
		}

		[C1Description("C1Command.CommandLinkAdded",
			 "Event fired after a command link was linked to this command.")]
		public event CommandLinkEventHandler CommandLinkAdded
		{
			add
			{
				_commandLinkAddedEvent = (CommandLinkEventHandler) 
					Delegate.Combine(_commandLinkAddedEvent, value);
			}
			remove
			{
				_commandLinkAddedEvent = (CommandLinkEventHandler) 
					Delegate.Remove(_commandLinkAddedEvent, value);
			}
		}

		[C1Description("C1Command.CommandLinkRemoved",
			 "Event fired after a command link was unlinked from this command.")]
		public event CommandLinkEventHandler CommandLinkRemoved
		{
			add
			{
				_commandLinkRemovedEvent = (CommandLinkEventHandler) 
					Delegate.Combine(_commandLinkRemovedEvent, value);
			}
			remove
			{
				_commandLinkRemovedEvent = (CommandLinkEventHandler) 
					Delegate.Remove(_commandLinkRemovedEvent, value);
			}
		}

		[C1Description("C1Command.TextChanged",
			 "Event fired when the Text property of command is changed.")]
		public event EventHandler TextChanged
		{
			add
			{
				_textChangedEvent = (EventHandler) 
					Delegate.Combine(_textChangedEvent, value);
			}
			remove
			{
				_textChangedEvent = (EventHandler) 
					Delegate.Remove(_textChangedEvent, value);
			}
		}

		[C1Description("C1Command.ImageChanged",
			 "Event fired when the Image or ImageIndex or Icon property of command is changed.")]
		public event EventHandler ImageChanged
		{
			add
			{
				_imageChangedEvent = (EventHandler) 
					Delegate.Combine(_imageChangedEvent, value);
			}
			remove
			{
				_imageChangedEvent = (EventHandler) 
					Delegate.Remove(_imageChangedEvent, value);
			}
		}

		[C1Description("C1Command.EnabledChanged",
			 "Event fired when the Enabled property of command is changed.")]
		public event EventHandler EnabledChanged
		{
			add
			{
				_enabledChangedEvent = (EventHandler) 
					Delegate.Combine(_enabledChangedEvent, value);
			}
			remove
			{
				_enabledChangedEvent = (EventHandler) 
					Delegate.Remove(_enabledChangedEvent, value);
			}
		}

        [C1Description("C1Command.VisibleChanged",
			 "Event fired when the Visible property of command is changed.")]
		public event EventHandler VisibleChanged
		{
			add
			{
				_visibleChangedEvent = (EventHandler) 
					Delegate.Combine(_visibleChangedEvent, value);
			}
			remove
			{
				_visibleChangedEvent = (EventHandler) 
					Delegate.Remove(_visibleChangedEvent, value);
			}
		}

		[C1Description("C1Command.CategoryChanged",
			 "Event fired when the Category property of command is changed.")]
		public event EventHandler CategoryChanged
		{
			add
			{
				_categoryChangedEvent = (EventHandler) 
					Delegate.Combine(_categoryChangedEvent, value);
			}
			remove
			{
				_categoryChangedEvent = (EventHandler) 
					Delegate.Remove(_categoryChangedEvent, value);
			}
		}

		[C1Description("C1Command.ToolTipChanged",
			 "Event fired when the ToolTip property of command is changed.")]
		public event EventHandler ToolTipChanged
		{
			add
			{
				_toolTipChangedEvent = (EventHandler) 
					Delegate.Combine(_toolTipChangedEvent, value);
			}
			remove
			{
				_toolTipChangedEvent = (EventHandler) 
					Delegate.Remove(_toolTipChangedEvent, value);
			}
		}

		[C1Description("C1Command.ShowShortcutChanged",
			 "Event fired when the ShowShortcut property of command is changed.")]
		public event EventHandler ShowShortcutChanged
		{
			add
			{
				_showShortcutChangedEvent = (EventHandler) 
					Delegate.Combine(_showShortcutChangedEvent, value);
			}
			remove
			{
				_showShortcutChangedEvent = (EventHandler) 
					Delegate.Remove(_showShortcutChangedEvent, value);
			}
		}

		[C1Description("C1Command.ShowTextAsToolTipChanged",
			 "Event fired when the ShowTextAsToolTip property of command is changed.")]
		public event EventHandler ShowTextAsToolTipChanged
		{
			add
			{
				_showTextAsToolTipChangedEvent = (EventHandler) 
					Delegate.Combine(_showTextAsToolTipChangedEvent, value);
			}
			remove
			{
				_showTextAsToolTipChangedEvent = (EventHandler) 
					Delegate.Remove(_showTextAsToolTipChangedEvent, value);
			}
		}

		[C1Description("C1Command.DropDownClicked",
			 "Event fired when the drop down arrow is clicked on the toolbar button.")]
		public event DropDownEventHandler DropDownClicked
		{
			add
			{
				_dropDownClickedEvent = (DropDownEventHandler)
					Delegate.Combine(_dropDownClickedEvent, value);
			}
			remove
			{
				_dropDownClickedEvent = (DropDownEventHandler)
					Delegate.Remove(_dropDownClickedEvent, value);
			}
		}
		#endregion

		#region private event raisers
		/// <summary>
		/// Merge command first, then own handlers; own handlers are skipped while IsDisposing is
		/// true. Every raiser below follows this same order.
		/// </summary>
		protected virtual void OnClick(ClickEventArgs e)
		{
			if (_mergeCommand != null)
				_mergeCommand.OnClick(e);
			if (!IsDisposing && _clickEvent != null)
				_clickEvent(this, e);
		}

		protected virtual void OnSelect(EventArgs e)
		{
			if (_mergeCommand != null)
				_mergeCommand.OnSelect(e);
			if(!IsDisposing && _selectEvent != null)
				_selectEvent(this, e);
		}

		protected virtual void OnTextChanged(EventArgs e)
		{
			if (_mergeCommand != null)
				_mergeCommand.OnTextChanged(e);
			if(!IsDisposing && _textChangedEvent != null)
				_textChangedEvent(this, e);
		}

		protected virtual void OnImageChanged(EventArgs e)
		{
			if (_mergeCommand != null)
				_mergeCommand.OnImageChanged(e);
			if(!IsDisposing && _imageChangedEvent != null)
				_imageChangedEvent(this, e);
		}

		protected virtual void OnEnabledChanged(EventArgs e)
		{
			if (_mergeCommand != null)
				_mergeCommand.OnEnabledChanged(e);
			if(!IsDisposing && _enabledChangedEvent != null)
				_enabledChangedEvent(this, e);
		}

        protected virtual void OnVisibleChanged(EventArgs e)
		{
			if (_mergeCommand != null)
				_mergeCommand.OnVisibleChanged(e);
			if(!IsDisposing && _visibleChangedEvent != null)
				_visibleChangedEvent(this, e);
		}

		protected virtual void OnCategoryChanged(EventArgs e)
		{
			if (_mergeCommand != null)
				_mergeCommand.OnCategoryChanged(e);
			if(!IsDisposing && _categoryChangedEvent != null)
				_categoryChangedEvent(this, e);
		}

		protected virtual void OnToolTipChanged(EventArgs e)
		{
			if (_mergeCommand != null)
				_mergeCommand.OnToolTipChanged(e);
			if(!IsDisposing && _toolTipChangedEvent != null)
				_toolTipChangedEvent(this, e);
		}

		protected virtual void OnShowShortcutChanged(EventArgs e)
		{
			if (_mergeCommand != null)
				_mergeCommand.OnShowShortcutChanged(e);
			if(!IsDisposing && _showShortcutChangedEvent != null)
				_showShortcutChangedEvent(this, e);
		}

		protected virtual void OnShowTextAsToolTipChanged(EventArgs e)
		{
			if (_mergeCommand != null)
				_mergeCommand.OnShowTextAsToolTipChanged(e);
			if(!IsDisposing && _showTextAsToolTipChangedEvent != null)
				_showTextAsToolTipChangedEvent(this, e);
		}

		protected virtual void OnCheckedChanged(CheckedChangedEventArgs e)
		{
			if (_mergeCommand != null)
				_mergeCommand.OnCheckedChanged(e);
			if(!IsDisposing && _checkedChangedEvent != null)
				_checkedChangedEvent(this, e);
		}

		protected virtual void OnPressedChanged(EventArgs e)
		{
			if (_mergeCommand != null)
				_mergeCommand.OnPressedChanged(e);
			if(!IsDisposing && _pressedChangedEvent != null)
				_pressedChangedEvent(this, e);
		}

		protected virtual void OnCommandStateQuery(CommandStateQueryEventArgs e)
		{
			if (_mergeCommand != null)
				_mergeCommand.OnCommandStateQuery(e);
			if(!IsDisposing && _commandStateQueryEvent != null)
				_commandStateQueryEvent(this, e);
		}

		protected virtual void OnCommandLinkAdded(CommandLinkEventArgs e)
		{
			if (_mergeCommand != null)
				_mergeCommand.OnCommandLinkAdded(e);
			if(!IsDisposing && _commandLinkAddedEvent != null)
				_commandLinkAddedEvent(this, e);
		}

		protected virtual void OnCommandLinkRemoved(CommandLinkEventArgs e)
		{
			if (_mergeCommand != null)
				_mergeCommand.OnCommandLinkRemoved(e);
			if(!IsDisposing && _commandLinkRemovedEvent != null)
				_commandLinkRemovedEvent(this, e);
		}

		/// <summary>
		/// Raised from outside the class when a toolbar drop-down arrow is clicked, with the same
		/// merge-then-own order.
		/// </summary>
		protected internal virtual void OnDropDown(DropDownEventArgs e)
		{
			if (_mergeCommand != null)
				_mergeCommand.OnDropDown(e);
			if(!IsDisposing && _dropDownClickedEvent != null)
				_dropDownClickedEvent(this, e);
		}
		#endregion

		#region private methods
		/// <summary>
		/// Hooks for subclasses; the base command has no input focus and ignores pop-down and focus
		/// notices.
		/// </summary>
		protected internal virtual bool HasInputFocus { get{return false;}}

		protected internal virtual void OnBarPopDown(){}
		protected internal virtual void LinkReceiveFocus(C1CommandLink cl){}

		/// <summary>
		/// With measure false nothing happens in design mode, and nothing happens at all while the
		/// owner is initializing. When measuring, links on bars other than C1CommandMenu have
		/// Measured cleared; every link's layout is invalidated either way.
		/// </summary>
		protected internal void RefreshBars(bool measure)
		{
			if(!measure && DesignMode) return;

			if(_owner != null && _owner.IsInitializing) return;
			
			for(int i=0; i<_linkedCommandLinks.Count; i++)
			{
				C1CommandLink cl = _linkedCommandLinks[i] as C1CommandLink;
				if(measure && !(cl.Bar is C1CommandMenu))
					cl.Measured = false;
				cl.InvalidateLayout();
			}
		}

		/// <summary>
		/// Repaints only each link's bounds on its bar, skips links without a bar and is suppressed
		/// while the owner initializes.
		/// </summary>
		protected internal void InvalidateBars()
		{
			if(_owner != null && _owner.IsInitializing) return;

			foreach(C1CommandLink cl in _linkedCommandLinks)
				if(cl.Bar != null) cl.Bar.Invalidate(cl.Bounds);
		}

		/// <summary>
		/// Guard used by the setters so the shared Empty instance stays unchanged; any attempt
		/// throws C1CommandException with the localized EmptyIsReadOnly message.
		/// </summary>
		protected void CheckNonEmpty()
		{
			if(this == Empty)
				throw new C1CommandException(Strings.EmptyIsReadOnly);
		}

		/// <summary>
		/// Copies through the public setters, so each change raises its events and refreshes links,
		/// and copying onto Empty throws at the first assignment. Because image, index and icon
		/// clear each other, the order of those three lines decides which one survives.
		/// </summary>
		protected internal virtual void AssignFrom(C1Command cmd)
		{
			Text = cmd.Text;
			ImageIndex = cmd.ImageIndex;
			Image = cmd.Image;
			Icon = cmd.Icon;
			Category = cmd.Category;
			Checked = cmd.Checked;
			CheckAutoToggle = cmd.CheckAutoToggle;
			C1ContextMenu = cmd.C1ContextMenu;
			DropDown = cmd.DropDown;
			Enabled = cmd.Enabled;
			Pressed = cmd.Pressed;
			Shortcut = cmd.Shortcut;
			ShowShortcut = cmd.ShowShortcut;
			ShortcutText = cmd.ShortcutText;
			ShowTextAsToolTip = cmd.ShowTextAsToolTip;
			ToolTipText = cmd.ToolTipText;
			UserData = cmd.UserData;
			Visible = cmd.Visible;
		}

		/// <summary>
		/// Returns true only when the value changed and no owner is initializing; an unchanged
		/// value returns false after the Empty check and clearing _virgin.
		/// </summary>
		protected bool SetBoolean(ref bool oldValue, bool newValue)
		{
			CheckNonEmpty();
			_virgin = false;
			if(oldValue != newValue)
			{
				oldValue = newValue;
				RefreshBars(false);
				return _owner == null || !_owner.IsInitializing;
			}
			return false;
		}

		/// <summary>
		/// False whenever there is no owner or the owner is initializing; otherwise true once the
		/// holder or the holder's own Owner has been disposed.
		/// </summary>
		bool IsDisposing{get{return _owner != null && !_owner.IsInitializing && 
			(_owner.IsDisposed || (_owner.Owner != null && _owner.Owner.IsDisposed));}}
		#endregion
		
		/// <summary>
		/// For property grids: a link whose command is Empty shows no expandable properties, and
		/// Empty itself converts to the localized NoneInParen string instead of the component's
		/// name.
		/// </summary>
		public class TypeConverter : ComponentConverter {
			public TypeConverter(Type type)	: base(type) {}
			
			public override bool GetPropertiesSupported(ITypeDescriptorContext context){
				C1CommandLink cl = context.Instance as C1CommandLink;
				if(cl != null && cl.Command == Empty)
					return false;
				return base.GetPropertiesSupported(context);
			}
			
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo cinfo, object o, Type type) {
				if(type == typeof(string) && o == Empty)
					return Strings.NoneInParen;
				return base.ConvertTo (context, cinfo, o, type);
			}
		}
	}
}
