/*
 * Places one command on a bar (a menu, main menu or toolbar) and keeps per-placement overrides
 * such as text, tooltip, delimiter, padding, button look and merge settings; where no override is
 * set it falls back to the command's own values. The owning bar drives it in a fixed order.
 * Measure computes and caches a size, and the bar assigns Bounds through SetBounds, SetSize and
 * SetLocation. Layout then splits those bounds into outer, arrow, image, text and check
 * rectangles, and Draw or DrawClassic paints into them through the bar's renderer. Property
 * changes that affect size go through InvalidateLayout, which drops the cached measurement and
 * refreshes the bar. The link also reparents a command's nested control into the host control,
 * counts clicks for hiding non-recent links, and refuses to place a submenu inside a bar that it
 * already contains.
 */
namespace C1.Win.Command
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using C1.Win.Stateful;
	using System.ComponentModel.Design.Serialization;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing.Design;
	using C1.Win.Internal;
	using C1.Win.Command.Localization;
	using C1.Win.Stateful.Internal;

	/// <summary>
	/// Represents a link to a command in a menu or toolbar.
	/// </summary>
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	[Designer("C1.Win.Command.Design.C1CommandLinkDesigner")]
	[DesignerCategory("Component")]
	[Serializable]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1061:DoNotHideBaseClassMethods", Justification = "<Pending>")]
	public partial class C1CommandLink : Component
	{
		#region Ctor

		#region Public

		/// <summary>
		/// Initializes a new instance of the <see cref="C1CommandLink"/> class.
		/// </summary>
		public C1CommandLink()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1CommandLink"/> class.
		/// </summary>
		public C1CommandLink(C1Command command)
		{
			// Goes through the Command setter rather than the field, so the command registers this
			// link and the recursion check in CanAttachCommand runs.
			Command = command;
		}

		#endregion

		#region Internal

		internal C1CommandLink(C1Command command, C1VisibleLinks links)
		{
			// The bar is taken from the collection before Command is assigned, so the Command
			// setter checks attachability against the bar that will actually show the link; with
			// no OwnerBar, Bar later resolves through the holder instead.
			if (links.OwnerBar != null)
			{
				_bar = links.OwnerBar;
			}
			Command = command;
		}

		internal C1CommandLink(C1Command command, C1CommandLink lk)
		{
			this.Command = command;
			// The copy subscribes to the original's DelimiterChanged, so later toggling Delimiter
			// on the original is mirrored onto this link; the original's event keeps a reference
			// to the copy.
			lk.DelimiterChanged += new System.EventHandler(OnOriginalBtnDelimiterChanged);
		}

		void OnOriginalBtnDelimiterChanged(object sender, EventArgs e)
		{
			// The sender is always the original link passed to the copying constructor, so the
			// cast holds.
			this.Delimiter = ((C1CommandLink)sender).Delimiter;
		}

		#endregion

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Set first so that InvalidateLayout, reached through the Command setter below,
			// returns at once instead of refreshing a bar during teardown.
			_disposing = true;
			// Assigning null through the property removes this link from its command's link list
			// before the references are dropped.
			this.Command = null;
			_imgSource = null;
			_holder = null;
			base.Dispose(disposing);
		}

		#endregion

		#region For Framework Presentation Layer

		/// <summary>
		/// Fortitude method.  Creates an AccessibilityObject instance for this CommandLink.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual AccessibleObject CreateAccessibilityInstance()
		{
			// SetState casts AccessibilityObject to CommandLinkAccessibleObject, so an override
			// must return that type or one derived from it, or state changes throw
			// InvalidCastException.
			return new CommandLinkAccessibleObject(this);
		}

		/// <summary>
		/// Accessible Member
		/// </summary>
		public AccessibleObject AccessibilityObject
		{
			get
			{
				// Created lazily on first access and then cached in the field for the rest of the
				// link's life.
				if (_accessibilityObject == null)
					_accessibilityObject = CreateAccessibilityInstance();
				return _accessibilityObject;
			}
		}
		#endregion			

		#region Events

		/// <summary>
		/// Occurs when the value of the Command property of the command link changes.
		/// </summary>
		[C1Description("C1CommandLink.CommandChanged", "Occurs when the value of the Command property of the command link changes.")]
		public event EventHandler CommandChanged
		{
			add
			{
				// Each public event is backed by one of the private delegate fields declared near
				// the end; the matching On... method raises it.
				_commandChangedEvent += value;
			}

			remove
			{
				_commandChangedEvent -= value;
			}
		}

		/// <summary>
		/// Event fired when the ToolTip property of commandlink is changed.
		/// </summary>
		[C1Description("C1CommandLink.ToolTipChanged", "Event fired when the ToolTip property of commandlink is changed.")]
		public event EventHandler ToolTipChanged
		{
			add
			{
				_toolTipChangedEvent += value;
			}

			remove
			{
				_toolTipChangedEvent -= value;
			}
		}

		/// <summary>
		/// Event fired when the Text property of commandlink is changed.
		/// </summary>
		[C1Description("C1CommandLink.TextChanged", "Event fired when the Text property of commandlink is changed.")]
		public event EventHandler TextChanged
		{
			add
			{
				_textChangedEvent += value;
			}

			remove
			{
				_textChangedEvent -= value;
			}
		}

		/// <summary>
		/// Event fired when the Delimiter property of commandlink is changed.
		/// </summary>
		[C1Description("C1CommandLink.DelimiterChanged", "Event fired when the Delimiter property of commandlink is changed.")]
		public event EventHandler DelimiterChanged
		{
			add
			{
				_delimiterChangedEvent += value;
			}

			remove
			{
				_delimiterChangedEvent -= value;
			}
		}

		/// <summary>
		/// Event fired when the ButtonLook property of commandlink is changed.
		/// </summary>
		[C1Description("C1CommandLink.ButtonLookChanged", "Event fired when the ButtonLook property of commandlink is changed.")]
		public event EventHandler ButtonLookChanged
		{
			add
			{
				_buttonLookChangedEvent += value;
			}

			remove
			{
				_buttonLookChangedEvent -= value;
			}
		}

		/// <summary>
		/// Event fired when the AlwaysRecent property of commandlink is changed.
		/// </summary>
		[C1Description("C1CommandLink.AlwaysRecentChanged", "Event fired when the AlwaysRecent property of commandlink is changed.")]
		public event EventHandler AlwaysRecentChanged
		{
			add
			{
				_alwaysRecentChangedEvent += value;
			}

			remove
			{
				_alwaysRecentChangedEvent -= value;
			}
		}

		/// <summary>
		/// Event fired when the MergeType property of commandlink is changed.
		/// </summary>
		[C1Description("C1CommandLink.MergeTypeChanged", "Event fired when the MergeType property of commandlink is changed.")]
		public event EventHandler MergeTypeChanged
		{
			add
			{
				_mergeTypeChangedEvent += value;
			}

			remove
			{
				_mergeTypeChangedEvent -= value;
			}
		}

		/// <summary>
		/// Event fired when the MergeOrder property of commandlink is changed.
		/// </summary>
		[C1Description("C1CommandLink.MergeOrderChanged", "Event fired when the MergeOrder property of commandlink is changed.")]
		public event EventHandler MergeOrderChanged
		{
			add
			{
				_mergeOrderChangedEvent += value;
			}

			remove
			{
				_mergeOrderChangedEvent -= value;
			}
		}

		/// <summary>
		/// Event fired when the NewColumn property of commandlink is changed.
		/// </summary>
		[C1Description("C1CommandLink.NewColumnChanged", "Event fired when the NewColumn property of commandlink is changed.")]
		public event EventHandler NewColumnChanged
		{
			add
			{
				_newColumnChangedEvent += value;
			}

			remove
			{
				_newColumnChangedEvent -= value;
			}
		}

		/// <summary>
		/// Fired before the link is invoked.
		/// </summary>
		[C1Description("C1CommandLink.Invoke", "Fired before the link is invoked.")]
		internal event System.EventHandler Invoking;

		/// <summary>
		/// Fortitude method.  Calls the Invoking event.
		/// </summary>
		protected internal virtual void OnInvoke(EventArgs e)
		{
			// A no-op when nothing has subscribed; subscribers get this link as the sender.
			if (Invoking != null)
				Invoking(this, e);
		}

		#endregion

		#region Fields

		/// <summary>
		/// A bar set directly through the Bar setter or the internal constructor; when null, Bar
		/// falls back to the holder collection's OwnerBar.
		/// </summary>
		private IBarInternal _bar;
		/// <summary>
		/// Whole display area assigned by the bar; Layout derives all the smaller rectangles below
		/// from it.
		/// </summary>
		private Rectangle _bounds = Rectangle.Empty;
		private Rectangle _imgRect = Rectangle.Empty;
		private Rectangle _textRect = Rectangle.Empty;
		/// <summary>
		/// The outer rectangle after delimiter, padding and the renderer's offset are taken off;
		/// painting of the item region uses it.
		/// </summary>
		private Rectangle _outRect = Rectangle.Empty;
		/// <summary>
		/// Starts true and is pushed into a C1CommandMenu command whenever one is attached.
		/// </summary>
		private bool _verticalSeparator = true;
		[NonSerialized]
		private C1CommandLinks _holder;
		[NonSerialized]
		private C1Command _command;
		[NonSerialized]
		private C1Command _imgSource;
		private Rectangle _arrowRect = Rectangle.Empty;
		/// <summary>
		/// Set only on copies made by Clone, from its forMerge argument.
		/// </summary>
		private bool _clonedForMerge;
		private Padding _padding = Padding.Empty;
		private string _text;
		private string _tooltiptext;
		private bool _delimiter;
		private Rectangle _checkRect = Rectangle.Empty;
		private ButtonLookFlags _buttonLook;
		private MenuMerge _mergeType;
		private int _mergeOrder;
		private bool _disposing;
		private bool _defaultItem;
		private bool _ownerDraw;
		private bool _newColumn;
		private bool _alwaysRecent;
		/// <summary>
		/// Click statistics, written by RegisterClick, combined by GetSortKey and cleared by
		/// ResetClicks.
		/// </summary>
		private int _clickCount;
		private int _clickOrder;
		private int _runCount;
		/// <summary>
		/// Starts at 100, which IsRecent always treats as recent: either the threshold is 100 or
		/// more, or 100 exceeds it.
		/// </summary>
		private int _percent = 100;
		/// <summary>
		/// Set together with _percent by SetPercentAndIndex.
		/// </summary>
		int _index; // in CommandLinks collection
		private int _sortOrder;
		private ItemStateEnum _state;

		/// <summary>
		/// Re-entrancy guard for reparenting the nested control; while true, AttachNestedControl
		/// and DetachNestedControl return at once.
		/// </summary>
		private bool _settingParent;
		/// <summary>
		/// _ctrlRect is the space Measure reserves for the nested control including its frame;
		/// _ctrlBounds is where the control itself is to be placed.
		/// </summary>
		private Rectangle _ctrlRect = Rectangle.Empty, _ctrlBounds = Rectangle.Empty;
		/// <summary>
		/// Text width from the last Measure; Layout reuses it rather than measuring again.
		/// </summary>
		private int _textWidth;
		/// <summary>
		/// A link whose effective text is exactly this string is drawn as a separator.
		/// </summary>
		internal const string c_separatorText = "-";
		/// <summary>
		/// Measure cache: while _measured is true and the size is non-empty, Measure returns
		/// _measuredSize unless the nested control has been resized.
		/// </summary>
		bool _measured;
		Size _measuredSize = Size.Empty;
		private bool _overArrow;
		[NonSerialized]
		private AccessibleObject _accessibilityObject; // read-only
		/// <summary>
		/// Recomputed by Measure, Layout, Draw and UpdateCanShowImage; Layout reads _canShowText as
		/// the last Measure left it.
		/// </summary>
		private bool _canShowImage, _canShowText;

		#endregion

		#region Public

		/// <summary>
		/// Gets the display bounds of the command link.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle Bounds
		{
			get { return _bounds; }
		}

		#endregion

		#region Protected

		/// <summary>
		/// Gets the rectangle of the command link's image.       
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Rectangle ImageRect
		{
			get { return _imgRect; }
		}

		/// <summary>
		/// Gets the rectangle of the command link's text.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Rectangle TextRect
		{
			get { return _textRect; }
		}

		/// <summary>
		/// Gets the check rectangle of the C1CommandLink.       
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Rectangle CheckRect
		{
			get { return _checkRect; }
		}

		/// <summary>
		/// Gets the display bar
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal IC1CommandBar CommandBar
		{
			get { return this.Bar; }
		}

		/// <summary>
		/// Gets or sets the linked command.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1CommandLink.Command", "Gets or sets the linked command.")]
		public C1Command Command
		{
			get
			{
				// Never returns null: with no command the shared C1Command.Empty is returned, so
				// callers can read Enabled, Visible or IsParent without a null check.
				if (_command != null)
				{
					return _command;
				}
				return C1Command.Empty;
			}
			set
			{
				// Re-assigning the same command does nothing and raises no CommandChanged.
				if (_command == value)
				{
					return;
				}
				// fixing reparenting issue
				if (_command != null && _command != C1Command.Empty)
				{
					_command.RemoveCommandLink(this);
				}
				// Refuses a command menu that would nest inside itself; CanAttachCommand shows a
				// message and the assignment is dropped.
				if (!CanAttachCommand(this, value, Bar))
				{
					return;
				}
				_command = value;
				var ctl = _command as C1CommandMenu;
				if (ctl != null)
				{
					// A menu command inherits this link's vertical-separator setting when it is
					// attached.
					ctl.ShowVerticalSeparator = _verticalSeparator;
				}
				if (_command != null && _command != C1Command.Empty)
				{
					// Attaching a real command drops any cached secondary command, so text and
					// image come from the new command.
					_imgSource = null;
					_command.AddCommandLink(this);
				}
				// At design time, if the link still carries the placeholder default text and the
				// new command has text of its own (and its owner is not initializing), the
				// override is cleared so the command's text shows.
				if (DesignMode && _text == DefaultText && _command != null 
					&& !MiscHelper.IsEmptyString(_command.Text) && _command.Owner != null && !_command.Owner.IsInitializing)
				{
					_text = null;
				}
				// Size may change with the new command's text or image, so the cached measurement
				// is dropped before listeners are told.
				InvalidateLayout();
				OnCommandChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fortitude method.  Resets the Command property.
		/// </summary>
		protected internal void ResetCommand()
		{
			// Clears the field directly: the command is not told to drop this link, layout is not
			// invalidated and no event fires.
			_command = null;
		}

		/// <summary>
		/// Fortitude method.  Indicates whether the Command property needs to be serialized. 
		/// </summary>
		protected internal bool ShouldSerializeCommand()
		{
			// C1Command.Empty counts as no command, so it is never written out.
			return _command != null && _command != C1Command.Empty;
		}

		/// <summary>
		/// If set, overrides the Command text.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CommandLink.Text", "If set, overrides the Command text.")]
		[Localizable(true)]
		public string Text
		{
			get
			{
				// Lookup order: a non-empty override, then the command's text, then the cached
				// secondary command's text, else empty. For example, with no override and a
				// command text of "Open" it returns "Open"; set Text to "Save" and it returns
				// "Save"; set it to "" and it returns "Open" again.
				if (_text != null && _text.Length > 0)
					return _text;
				else if (_command != null)
					return _command.Text;
				else if (_imgSource != null)
					return _imgSource.Text;
				return String.Empty;
			}
			set
			{
				if (_text != value)
				{
					// Null and "" are both stored as null, so ShouldSerializeText is true only for
					// a real override.
					if (value == null || value.Length == 0)
						_text = null;
					else
						_text = value;

					InvalidateLayout();
					OnTextChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Fortitude method.  Indicates whether the Text property needs to be serialized. 
		/// </summary>
		public bool ShouldSerializeText()
		{
			// True only when an override is stored; inherited command text is never serialized
			// here.
			return _text != null;
		}

		/// <summary>
		/// Fortitude method.  Resets the Text property.
		/// </summary>
		public void ResetText()
		{
			Text = null;
		}

		/// <summary>
		/// If set, overrides the Command tooltip text.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CommandLink.ToolTipText", "If set, overrides the Command tooltip text.")]
		[Localizable(true)]
		public string ToolTipText
		{
			get
			{
				// Same override-then-command order as Text, but with no fallback to the secondary
				// command.
				if (_tooltiptext != null && _tooltiptext.Length > 0)
					return _tooltiptext;
				else if (_command != null)
					return _command.ToolTipText;
				return String.Empty;
			}
			set
			{
				if (_tooltiptext != value)
				{
					if (value == null || value.Length == 0)
						_tooltiptext = null;
					else
						_tooltiptext = value;

					// Tooltip text does not affect size, so only ToolTipChanged fires and layout
					// is not invalidated.
					OnToolTipChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Fortitude method.  Indicates whether the TooltipText property needs to be serialized. 
		/// </summary>
		public bool ShouldSerializeToolTipText()
		{
			return _tooltiptext != null;
		}

		/// <summary>
		/// Fortitude method.  Resets the ToolTipText property.
		/// </summary>
		public void ResetToolTipText()
		{
			ToolTipText = null;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this item is default in a dropdown or context menu.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1CommandLink.DefaultItem", "Gets or sets a value indicating whether this item is default in a dropdown or context menu.")]
		[DefaultValue(false)]
		public bool DefaultItem
		{
			get { return _defaultItem; }

			set
			{
				if (_defaultItem != value)
				{
					_defaultItem = value;
					// Repaints the bar directly instead of going through InvalidateLayout, so the
					// cached measurement is kept.
					if (Bar != null)
						Bar.Refresh();
				}
			}
		}

	    /// <summary>
		/// Gets or sets a value indicating whether this item is owner-drawn.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CommandLink.OwnerDraw", "Gets or sets a value indicating whether this item is owner-drawn.")]
		[DefaultValue(false)]
		public bool OwnerDraw
		{
			get { return _ownerDraw; }

			set
			{
				if (_ownerDraw != value)
				{
					_ownerDraw = value;
					// Repaints the bar directly; unlike Text or Padding it does not go through
					// InvalidateLayout.
					if (Bar != null)
						Bar.Refresh();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a delimiter should be drawn before this item.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CommandLink.Delimiter", "Gets or sets a value indicating whether a delimiter should be drawn before this item.")]
		[DefaultValue(false)]
		public bool Delimiter
		{
			get
			{
				return _delimiter;
			}
			set
			{
				if (_delimiter != value)
				{
					_delimiter = value;

					// A delimiter adds the renderer's delimiter width to the measured size along
					// the bar's direction; DelimiterChanged also reaches copies made by Clone.
					InvalidateLayout();
					OnDelimiterChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the thickness of the padding between the element edges and its content.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CommandLink.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
		public Padding Padding
		{
			get
			{
				return _padding;
			}
			set
			{
				if (_padding != value)
				{
					_padding = value;
					// Measure adds Padding.Horizontal and Padding.Vertical to the size and Layout
					// subtracts them from Bounds, so both must see the same value.
					InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// Fortitude method. Resets the padding property.
		/// </summary>
		protected internal void ResetPadding()
		{
			Padding = Padding.Empty;
		}

		/// <summary>
		/// Fortitude method. Indicates whether the padding property needs to be serialized.
		/// </summary>
		protected internal bool ShouldSerializePadding()
		{
			// Padding.Empty is the default, so only non-zero padding is serialized.
			return Padding != Padding.Empty;
		}

		/// <summary>
		/// Gets or sets the value indicating whether this link starts a new column in the menu
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CommandLink.NewColumn", "Gets or sets the value indicating whether this link starts a new column in the menu")]
		[DefaultValue(false)]
		public bool NewColumn
		{
			get { return _newColumn; }

			set
			{
				if (_newColumn != value)
				{
					_newColumn = value;

					// Only raises NewColumnChanged; layout is not invalidated here.
					OnNewColumnChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value controlling how to show the item.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CommandLink.ButtonLook", "Gets or sets a value controlling how to show the item.")]
		[DefaultValue(ButtonLookFlags.Default)]
		public ButtonLookFlags ButtonLook
		{
			get { return _buttonLook; }

			set
			{
				if (_buttonLook != value)
				{
					_buttonLook = value;
					// Button look decides whether the image and text are shown, so the measurement
					// must be redone.
					InvalidateLayout();

					OnButtonLookChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the behavior of this menu item when its menu is merged with another. 
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1CommandLink.MergeType", "Gets or sets a value indicating the behavior of this menu item when its menu is merged with another.")]
		[DefaultValue(MenuMerge.Add)]
		public MenuMerge MergeType
		{
			get { return _mergeType; }

			set
			{
				if (_mergeType != value)
				{
					_mergeType = value;
					// Merge settings do not affect size, so only the change event fires; Clone
					// copies both values.
					OnMergeTypeChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the relative position of the menu item when it is merged with another. 
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CommandLink.MergeOrder", "Gets or sets a value indicating the relative position of the menu item when it is merged with another.")]
		[DefaultValue(0)]
		public int MergeOrder
		{
			get { return _mergeOrder; }

			set
			{
				if (_mergeOrder != value)
				{
					_mergeOrder = value;
					OnMergeOrderChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value determining the relative position of the item.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CommandLink.SortOrder", "Gets or sets a value determining the relative position of the item.")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(0)]
		public int SortOrder
		{
			get
			{
				return _sortOrder;
			}
			set
			{
				// Plain storage with no change check, event or layout invalidation.
				_sortOrder = value;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the item is always recent (is never hidden when hiding non-recent links is on)
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1CommandLink.AlwaysRecent", "Gets or sets the value indicating whether the item is always recent (is never hidden when hiding non-recent links is on)")]
		[DefaultValue(false)]
		public bool AlwaysRecent
		{
			get { return _alwaysRecent; }

			set
			{
				if (_alwaysRecent != value)
				{
					_alwaysRecent = value;
					// Recency affects which links are shown, so layout is invalidated before the
					// event.
					InvalidateLayout();

					OnAlwaysRecentChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Shortcut to linked command's Enabled property.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1CommandLink.Enabled", "Shortcut to linked command's Enabled property.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Enabled
		{
			// Reads as Command.Enabled || (_bar != null && _bar.CustomizeMode): in customize mode
			// of an explicitly set bar every link reports enabled. A bar reached only through the
			// holder is not consulted.
			get { return Command.Enabled || _bar != null && _bar.CustomizeMode; }
		}

		/// <summary>
		/// Shortcut to linked command's Visible property.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1CommandLink.Visible", "Shortcut to linked command's Visible property.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Visible
		{
			get
			{
				// Without a command this reads C1Command.Empty's Visible.
				return Command.Visible;
			}
		}

		/// <summary>
		/// Returns true if the linked command is enabled and contains a submenu.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1CommandLink.IsEnabledParent", "Returns true if the linked command is enabled and contains a submenu.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsEnabledParent
		{
			get
			{
				// Both conditions are read from the same command; with no command they come from
				// C1Command.Empty.
				return Command.IsParent && Command.Enabled;
			}
		}

		/// <summary>
		/// Gets the object (menu, toolbar etc.) containing this command link.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1CommandLink.Owner", "Gets the object (menu, toolbar etc.) containing this command link.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Owner
		{
			get
			{
				return this.Bar;
			}
		}

		/// <summary>
		/// Gets the current state of the command link (normal, hot, pressed, open).
		/// </summary>
		[Browsable(false)]
		[C1Description("C1CommandLink.State", "Gets the current state of the command link (normal, hot, pressed, open).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ItemStateEnum State
		{
			get { return _state; }
		}

		/// <summary>
		/// Gets the current index in CommandLinks collection for recent links.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1CommandLink.Index", "Gets the current index in CommandLinks collection for recent links.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Index
		{
			get { return _index;}
		}

		/// <summary>
		/// Indicates whether this link is a service link (more, customize, scroll button).
		/// </summary>
		[Browsable(false)]
		[C1Description("C1CommandLink.IsServiceLink", "Indicates whether this link is a service link (more, customize, scroll button).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsServiceLink
		{
			get
			{
				// A service link is one whose command has the Service role; Layout and Draw treat
				// such links as a single arrow area.
				return this.Command != null && this.Command.ServiceFlag == CommandRole.Service;
			}
		}

		/// <summary>
		/// Indicates whether this link is a More link.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1CommandLink.IsMoreLink", "Indicates whether this link is a More link.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsMoreLink
		{
			get
			{
				// The toolbar customize link is a service link too, so it is excluded explicitly;
				// what remains must also carry a menu command.
				return IsServiceLink
					&& !(this is ToolBarCustomizeLink)
					&& this.Command is C1CommandMenu;
			}
		}
		#endregion

		#region Internal

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal C1CommandLinks CommandLinks
		{
			get
			{
				return _holder;
			}
			set
			{
				if (_holder != value)
				{
					// The old and new owner bars are captured first so the attach check can run
					// against the new bar and the owner change can be reported.
					IBarInternal oldBar = null;
					if (_holder != null)
					{
						oldBar = _holder.OwnerBar;
					}
					IBarInternal newBar = null;
					if (value != null)
					{
						newBar = value.OwnerBar;
					}
					// If the command could not be placed on the new bar, the link stays in its old
					// collection.
					if (!CanAttachCommand(this, this.Command, newBar))
					{
						return;
					}
					_holder = value;
					// Moving between two collections of the same bar does not raise
					// BarOwnerChanged.
					if (BarOwnerChanged != null && oldBar != newBar)
					{
						BarOwnerChanged(this, new BarPairEventArgs(oldBar, newBar));
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the bar that displays this command link.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IBarInternal Bar
		{
			get
			{
				// An explicitly set bar takes precedence over the collection's owner bar.
				if (_bar != null)
				{
					return _bar;
				}
				if (_holder != null)
				{
					return _holder.OwnerBar;
				}
				return null;
			}
			set
			{
				// A bar that would create a submenu cycle is refused and _bar keeps its old value.
				if (_bar != value)
				{
					if (!CanAttachCommand(this, this.Command, value))
					{
						return;
					}
					_bar = value;
				}

				// Runs even when the value is unchanged, so setting Bar again re-parents or
				// detaches the nested control to match.
				if (_bar != null)
				{
					AttachNestedControl();
				}
				else
				{
					DetachNestedControl(true);
				}
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public static string DefaultText
		{
			get
			{
				// Localized placeholder text; the Command setter compares the override against it.
				return Localization.Strings.NewCommandText;
			}
		}

		#endregion

		#region Internal #2

		internal bool IsSeparator
		{
			// Compares the effective text, so a command whose own text is "-" also makes the link
			// a separator.
			get { return this.Text == c_separatorText; }
		}

		internal bool IsCaptionText
		{
			get 
			{
				// Caption text applies only to links with no command on a menu-like bar.
				if (this._command == null && Bar != null && ((IC1CommandBar)Bar).BarLikeMenu)
				{
					// For example, "-Recent-" trims to 8 characters with '-' at both ends and is a
					// caption; "--" is only 2 characters and is not; a bare "-" is a separator
					// instead.
					string _t = Text.Trim();
					if (_t.Length > 2)
					{
						return _t[0] == '-' && _t[_t.Length - 1] == '-';
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Sets the state of the link.
		/// </summary>
		internal void SetState(ItemStateEnum newState)
		{
			// Setting the current state again does nothing, so accessibility is not notified
			// twice.
			if (_state != newState)
			{
				_state = newState;

				C1CommandControl _ctl = this.Command as C1CommandControl;
				// A control command with HotFrame None never shows a hot state at run time: Hot is
				// stored as Normal, while design mode keeps Hot.
				if (_ctl != null && _ctl.HotFrame == HotFrameEnum.None && !this.DesignMode && _state == ItemStateEnum.Hot)
				{
					// Accessibility is still notified with the requested state, not the stored
					// one.
					_state = ItemStateEnum.Normal;
				}
				((CommandLinkAccessibleObject)this.AccessibilityObject).NotifyStateChanged(newState);
			}
		}

		#endregion

		#region Internal #3

		/// <summary>
		/// Gets the rect of the link excluding the arrow rect
		/// </summary>
		internal Rectangle OutRect
		{
			get { return _outRect; }
		}

		/// <summary>
		/// Returns the dropdown rect of the link
		/// </summary>
		internal Rectangle ArrowRect
		{
			get
			{
				return _arrowRect;
			}
		}

		internal bool IsSubmenuOpen
		{
			get
			{
				// Open means the command has a submenu and is on the current command stack; a bar
				// in design mode always reports closed.
				bool retval = this.Command.IsParent && C1CommandStack.CurrentStack.Contains(this.Command);
				if (Bar != null)
				{
					return retval && !Bar.DesignMode;
				}
				return retval;
			}
		}

		internal C1Command CachedCommand
		{
			get { return _imgSource; }
		}

		internal int Percent
		{
			get { return _percent; }
		}

		internal bool IsRecent
		{
			get
			{
				// Recent when there is no bar or holder, when the threshold is 100 or more, when
				// the usage percent exceeds the threshold, or when the holder's
				// RecentLinksRunCount exceeds the global run count. For example, with a threshold
				// of 30, a percent of 25 is non-recent unless the run-count test passes, and 40 is
				// recent.
				return Bar == null ||
					Bar.CommandHolder == null ||
					Bar.CommandHolder.RecentLinksThreshold >= 100 ||
					(_percent > Bar.CommandHolder.RecentLinksThreshold ||
					Bar.CommandHolder.RecentLinksRunCount > C1CommandHolder.s_runCount);
			}
		}

		/// <summary>
		/// Gets the associated control (e.g., the main menu).
		/// </summary>
		internal Control HostControl
		{
			get
			{
				Control retval = null;

				// Prefers the styled bar's own control and falls back to its MenuForm; with no
				// bar, or neither of those, the result is null.
				if (this.Bar != null)
				{
					if (((IC1StyledControl)Bar).Control != null)
					{
						retval = ((IC1StyledControl)Bar).Control;
					}
					else if (Bar.MenuForm != null)
					{
						retval = Bar.MenuForm;
					}
				}

				return retval;
			}
		}

		internal bool Measured
		{
			get { return _measured; }
			set
			{
				_measured = value;
			}
		}

		internal Size MeasuredSize
		{
			get
			{
				return _measuredSize;
			}
		}

		internal int ClickCount
		{
			get { return _clickCount; }
			set { _clickCount = value; }
		}

		internal int ClickOrder
		{
			get { return _clickOrder; }
			set { _clickOrder = value; }
		}

		internal int RunCount
		{
			get { return _runCount; }
			set { _runCount = value; }
		}

		internal bool ClonedForMerge
		{
			get { return _clonedForMerge; }
		}

		internal bool IsInsertTarget
		{
			get
			{
				// True only while a drag is active and this link is the one under the pointer;
				// Draw and DrawClassic then paint an insertion line.
				return CommandLinkDragger.IsActive && CommandLinkDragger.IsHoverLink(this);
			}
		}

		internal bool OverArrow
		{
			get
			{
				return _overArrow;
			}
			set
			{
				_overArrow = value;
			}
		}

		internal bool CanDragDrop
		{
			// Reads Bar without a null check, so it is meant for links placed on a bar.
			get { return CommandLinkDragger.IsDraggedLink(this) && Bar.AllowDragDrop; }
		}

		internal ArrowState ArrowState
		{
			get
			{
				// No arrow area gives None. An arrow covering the whole outer rectangle, as Layout
				// sets for service links, gives DropDown. Any other arrow is a strip beside the
				// content and gives Gradient.
				if (_arrowRect.IsEmpty)
				{
					return ArrowState.None;
				}
				if (_arrowRect == _outRect)
				{
					return ArrowState.DropDown;
				}

				return ArrowState.Gradient;
			}
		}


		internal bool VerticalSeparator
		{
			get
			{
				return _verticalSeparator;
			}
			set
			{
				// Stopping on an equal value is what ends the recursion below: each sibling's
				// setter propagates through the same holder, and links that already hold the value
				// return at once.
				if (_verticalSeparator == value)
				{
					return;
				}
				_verticalSeparator = value;
				if (_holder == null)
				{
					return;
				}
				// Every link in the same collection, this one included, takes the value, and each
				// menu command among them gets it for ShowVerticalSeparator.
				foreach (C1CommandLink link in _holder)
				{
					link.VerticalSeparator = _verticalSeparator;
					C1CommandMenu menu = link.Command as C1CommandMenu;
					if (menu != null)
					{
						menu.ShowVerticalSeparator = _verticalSeparator;
					}
				}
			}
		}
		#endregion

		#region Internal Method

		internal void SetBounds(Rectangle value)
		{
			// The bar sets Bounds with these methods between Measure and Layout; Layout reads
			// Bounds and clears every sub-rectangle when it is empty.
			_bounds = value;
		}

		internal void SetSize(int width, int height)
		{
			_bounds.Width = width;
			_bounds.Height = height;
		}

		internal void SetLocation(int x, int y)
		{
			_bounds.X = x;
			_bounds.Y = y;
		}

		internal C1CommandLink Clone(bool forMerge = true)
		{
			// fix for TFS 11601
			if (this.Command is C1CommandControl)
			{
				_imgSource = this.Command;
			}
			// The copying constructor links the copy's Delimiter to this link's DelimiterChanged.
			C1CommandLink retval = new C1CommandLink(this.Command, this);
			// Only appearance and merge settings are copied; bounds, state, click statistics and
			// Padding-derived rectangles start fresh on the copy.
			retval._clonedForMerge = forMerge;
			retval._text = _text;
			retval._buttonLook = _buttonLook;
			retval._delimiter = _delimiter;
			retval._padding = _padding;
			retval._mergeOrder = _mergeOrder;
			retval._mergeType = _mergeType;
			retval._tooltiptext = _tooltiptext;

			return retval;
		}

		internal void UpdateCanShowImage(IBarInternal bar)
		{
			// Lets a bar refresh the image flag without a full Measure or Layout.
			_canShowImage = CanShowImage(bar);
		}

		// returns the custom control associated with the linked command
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Control NestedControl
		{
			get
			{
				Control ctrl = null;

				// The primary command's control is used first; the secondary command's control
				// only when the primary has none.
				if (this.Command is C1CommandControl)
				{
					ctrl = ((C1CommandControl)this.Command).Control;
				}

				if (ctrl == null && _imgSource is C1CommandControl)
				{
					ctrl = ((C1CommandControl)_imgSource).Control;
				}

				return ctrl;
			}
		}

		/// <summary>
		/// Indicates whether the image is from nested C1CommandControl.
		/// </summary>
		internal bool HasNestedControlCommand()
		{
			// True only when the secondary command is a control command that actually has a
			// control.
			return _imgSource is C1CommandControl && ((C1CommandControl)_imgSource).Control != null;
		}

		internal bool HasNestedControl()
		{
			return this.NestedControl != null;
		}

		internal bool HasParentingCycle()
		{
			Control owner = this.HostControl;
			Control control = this.NestedControl;

			// Delegates to MiscHelper.CheckParentingCycle with the host control and the nested
			// control; either may be null.
			return MiscHelper.CheckParentingCycle(owner, control);
		}


		internal void AttachNestedControl()
		{
			// Nothing to reparent when neither command carries a control.
			if (!this.HasNestedControl())
			{
				return;
			}

			// Setting Parent can re-enter this code through control events; the guard makes such
			// nested calls return immediately.
			if (_settingParent)
			{
				return;
			}

			_settingParent = true;
			try
			{
				Control owner = this.HostControl;
				Control control = this.NestedControl;

				// The nested control is moved into the host control; with no host control this
				// sets Parent to null.
				if (control.Parent != owner)
					control.Parent = owner;
			}
			finally
			{
				// Always released, even when setting Parent throws.
				_settingParent = false;
			}
		}

		internal void ResetSettingParent()
		{
			// Needed after DetachNestedControl(false), which leaves the guard set so later attach
			// and detach calls are ignored until this runs.
			_settingParent = false;
		}

		internal void DetachNestedControl(bool lockit = true)
		{
			if (!this.HasNestedControl())
			{
				return;
			}

			if (_settingParent)
			{
				return;
			}

			_settingParent = true;
			try
			{
				Control control = this.NestedControl;
				Control owner = this.HostControl;

				// Removed only if the control still sits in this host and the host is not
				// disposed; a control already moved elsewhere is left alone.
				if (control.Parent != null && control.Parent == owner && !control.Parent.IsDisposed)
					owner.Controls.Remove(control);
			}
			finally
			{
				// With lockit false the guard stays set after detaching, blocking re-attachment
				// until ResetSettingParent is called.
				if (lockit)
					_settingParent = false;
			}
		}

		/// <summary>
		/// Returns whether the command link should show a drop down within the given command bar
		/// </summary>
		internal bool HasDropDownArrow(IBarInternal bar)
		{
			// Popup menus never show a split arrow; their submenu arrow is drawn separately in
			// DrawClassic.
			if (bar is C1CommandMenu)
			{
				return false;
			}
			else if (bar is C1MainMenu)
			{
				// On a main menu only a service link carrying a menu command and not held in a
				// collection gets an arrow.
				return IsServiceLink && this.Command is C1CommandMenu && this._holder == null;
			}

			// Elsewhere an arrow appears for drop-down commands, commands with a submenu, and menu
			// commands.
			return this.Command.DropDown || this.Command.IsParent || this.Command is C1CommandMenu;
		}

		internal void PositionNestedControl(Rectangle r)
		{
			Control control = NestedControl;

			// Nothing to position without a nested control, or while the command field is null
			// (C1Command.Empty does not count).
			if (control == null) return;

			if (_command == null)
			{
				return;
			}

			if (r == Rectangle.Empty)
			{
				// An empty rectangle moves the control to a fixed location rather than hiding it.
				control.Location = new Point(2048, 2048);
			}
			else
			{
				// The control is moved only when its location differs from the spot computed by
				// UpdateCtrlLocation, which avoids needless moves.
				if (Bar != null && control.Location != _ctrlBounds.Location)
				{
					control.Location = _ctrlBounds.Location;

					// On toolbars with a control-shaped hot frame, the outer rectangle follows the
					// control's bounds grown by one pixel on each side, so the highlight hugs the
					// control.
					if (Bar is C1ToolBar && ((C1CommandControl)this.Command).HotFrame == HotFrameEnum.Control)
					{
						_outRect = control.Bounds;
						_outRect.Inflate(1, 1);
					}
				}
			}
		}

		/// <summary>
		/// Measures the command link.       
		/// </summary>
		internal Size Measure(Graphics g, IBarInternal bar)
		{
			Size retval = Size.Empty;

			// Invisible links measure as Size.Empty.
			if (!Visible)
			{
				return retval;
			}

			Control nested = NestedControl;
			// A resized nested control invalidates the cache even when no property changed.
			bool sizeChanged = (nested != null && !nested.Size.Equals(_ctrlBounds.Size));

			// Cache hit: nothing is recomputed, so _textWidth and the can-show flags keep their
			// values from the last full measure.
			if (_measured && !_measuredSize.IsEmpty && !sizeChanged)
			{
				return _measuredSize;
			}

			CommandBarRenderer renderer = ((IC1CommandBar)bar).Renderer;

			_textWidth = 0;

			if (!IsSeparator)
			{
				// The bar's item size is the base square; outside the main menu it is scaled by
				// GetDpi()/96 of the host control. For example, an item size of 20 at 144 DPI
				// becomes 30.
				int cSize = bar.BarAddIn.ItemSize;
				if (!(bar is C1MainMenu) && this.HostControl != null)
				{
					cSize = (int)(this.HostControl.GetDpi()/96d * cSize);
				}
				bool barLikeMenu = ((IC1CommandBar)bar).BarLikeMenu;

				_canShowImage = CanShowImage(bar);

				// Menu-like bars reserve the image square even for links without an image, so text
				// lines up across items.
				if (_canShowImage || barLikeMenu)
				{
					retval = new Size(cSize, cSize);
				}

				if (bar is C1CommandMenu)
				{
					var menu = bar as C1CommandMenu;
					int barWidth = menu.ImageBarWidth;
					// A positive ImageBarWidth replaces the item size for the reserved square.
					if (barWidth > 0)
					{
						retval = new Size(barWidth, barWidth);
					}

					// checkbar exists -> increase width
					if (menu.SeparateCheckBar)
					{
						// A separate check bar doubles the reserved width. For example, with
						// ImageBarWidth 0 and a size of 24 the reservation grows from 24x24 to
						// 48x24.
						if (barWidth > 0)
						{
							retval = new Size(retval.Width + barWidth, barWidth);
						}
						else
						{
							retval = new Size(retval.Width + cSize, cSize);
						}
					}
				}

				// Assignment inside the condition: the flag is stored for Layout and Draw as well
				// as tested here.
				if (_canShowText = CanShowText(bar))
				{
					Size textSize = MeasureText(Text, g, bar);
					_textWidth = textSize.Width;
					ButtonLayoutEnum buttonLayout = ButtonLayoutEnum.TextOnRight;
					if (bar is C1ToolBar && !barLikeMenu)
					{
						buttonLayout = ((C1ToolBar)bar).ButtonLayoutCurrent;
					}

					// Text above or below widens the item to at least the padded text width and
					// stacks the heights; text beside the image adds the padded text width. For
					// example, a 30 pixel image with 40 pixel text and PaddingH 3 gives 30 + 40 +
					// 6 = 76.
					switch (buttonLayout)
					{
						case ButtonLayoutEnum.TextBelow:
						case ButtonLayoutEnum.TextAbove:
							retval.Width = Math.Max(retval.Width, textSize.Width + bar.BarAddIn.PaddingH * 2);
							retval.Height += textSize.Height + bar.BarAddIn.PaddingV * 2;
							break;

						case ButtonLayoutEnum.TextOnRight:
						case ButtonLayoutEnum.TextOnLeft:
							retval.Width += textSize.Width + bar.BarAddIn.PaddingH * 2;
							// Caption text takes exactly the padded text height, even if that is
							// shorter than the reserved image square.
							if (IsCaptionText)
							{
								retval.Height = textSize.Height + bar.BarAddIn.PaddingV * 2;
							}
							else
							{
								retval.Height = Math.Max(retval.Height, textSize.Height + bar.BarAddIn.PaddingV * 2);
							}
							break;
					}
				}

				// Cleared on every full measure so a link that lost its nested control reserves no
				// space for it.
				_ctrlRect = Rectangle.Empty;
				_ctrlBounds = Rectangle.Empty;

				if (nested != null)
				{
					Size ctrlSize = nested.Size;
					_ctrlBounds = nested.Bounds;
					Rectangle controlRect = new Rectangle(0, 0, ctrlSize.Width, ctrlSize.Height);

					Rectangle outRect = renderer.GetOutOffset(this, controlRect);
					// Extra horizontal padding is added only when the control shares the item with
					// an image or text.
					int total = (_canShowImage | _canShowText) ? bar.BarAddIn.PaddingH : 0;

					// The control size is grown by whatever the renderer's GetOutOffset trims from
					// a rectangle of that size, plus 2 pixels; for example, a 60 pixel wide
					// control whose outer rectangle is trimmed to 56 reserves 60 + 4 + 2 = 66
					// before padding.
					ctrlSize.Width = ctrlSize.Width + (controlRect.Width - outRect.Width) + 2 + total;
					ctrlSize.Height = ctrlSize.Height + (controlRect.Height - outRect.Height) + 2;

					_ctrlRect = new Rectangle(0, 0, ctrlSize.Width, ctrlSize.Height);

					retval.Width += ctrlSize.Width;
					retval.Height = Math.Max(retval.Height, ctrlSize.Height);
				}

				// Every non-separator item is at least one item size wide; the same floor applies
				// to height except for caption text.
				retval.Width = Math.Max(retval.Width, cSize);
				if (!IsCaptionText)
				{
					retval.Height = Math.Max(retval.Height, cSize);
				}

				// Service links add the wider extension arrow; other links add the normal arrow
				// only when HasDropDownArrow holds for this bar.
				if (IsServiceLink)
				{
					retval.Width += renderer.GetExtArrowWidth();
				}
				else if (this.HasDropDownArrow(bar))
				{
					retval.Width += renderer.GetArrowWidth();
				}
			}

			// Delimiters and separators add the renderer's delimiter width along the bar's
			// direction: width on horizontal bars, height on vertical ones.
			int d = renderer.GetDelimiterWidth(bar);
			if (Delimiter || IsSeparator)
			{
				if (bar.BarAddIn.Horizontal)
				{
					retval.Width += d;
				}
				else
				{
					retval.Height += d;
				}
			}

			// Padding
			retval.Width =  retval.Width + Padding.Horizontal;
			retval.Height = retval.Height + Padding.Vertical;

			// An owner-drawn link offers the computed size to the bar's measure handler, and
			// whatever width and height the handler leaves is used.
			if (OwnerDraw)
			{
				int defaultWidth = retval.Width;
				int defaultHeight = retval.Height;

				MeasureLinkEventArgs e = new MeasureLinkEventArgs(g, this, defaultWidth, defaultHeight);
				bar.OnMeasureLink(bar, e);

				retval = new Size(e.Width, e.Height);
			}

			// The result is cached until InvalidateLayout clears _measured.
			_measured = true;
			_measuredSize = retval;

			return retval;
		}

		/// <summary>
		/// Create the correct outrect and image and text rects for this command link.
		/// </summary>
		/// <param name="bar">The bar that displays the link.</param>
		internal void Layout(IBarInternal bar)
		{
			// TFS 52470
			_canShowImage = CanShowImage(bar);

			// With no bounds assigned every sub-rectangle is cleared, so Draw paints nothing from
			// stale layout.
			if (Bounds.IsEmpty)
			{
				_textRect = Rectangle.Empty;
				_imgRect = Rectangle.Empty;
				_arrowRect = Rectangle.Empty;
				_outRect = Rectangle.Empty;
				_checkRect = Rectangle.Empty;
				return;
			}

			CommandBarRenderer renderer = ((IC1CommandBar)bar).Renderer;

			// Delimiter width and Padding are taken off Bounds in the same order Measure added
			// them. For example, Bounds (0,0,100,24) on a horizontal bar with a 6 pixel delimiter
			// and padding of 2 all round give a work area of (8,2,90,20).
			Rectangle workRect = this.Bounds;

			int w = renderer.GetDelimiterWidth(bar);
			if (Delimiter || IsSeparator)
			{
				if (bar.BarAddIn.Horizontal)
				{
					workRect.X += w;
					workRect.Width -= w;
				}
				else
				{
					workRect.Y += w;
					workRect.Height -= w;
				}
			}

			workRect.X = workRect.X + Padding.Left;
			workRect.Width = workRect.Width - Padding.Horizontal;
			workRect.Y = workRect.Y + Padding.Top;
			workRect.Height = workRect.Height - Padding.Vertical;

			_outRect = renderer.GetOutOffset(this, workRect);

			if (IsServiceLink)
			{
				// A service link is all arrow: the arrow rectangle equals the outer rectangle,
				// which ArrowState reports as DropDown.
				_arrowRect = _outRect;
				_textRect = Rectangle.Empty;
				_imgRect = Rectangle.Empty;
				_checkRect = Rectangle.Empty;
				return;
			}

			_arrowRect = Rectangle.Empty;

			int hMargin = bar.BarAddIn.PaddingH;
			bool barLikeMenu = ((IC1CommandBar)bar).BarLikeMenu;

			int cSize = bar.BarAddIn.ItemSize;

			// On menu-like bars text and image both start as the whole outer rectangle and are
			// then cut into an image column and a text column.
			if (barLikeMenu)
			{
				_textRect = _outRect;
				_imgRect = _outRect;
				if (!IsSeparator)
				{
					if (bar is C1CommandMenu)
					{
						var menu = bar as C1CommandMenu;
						int barWidth = menu.ImageBarWidth;
						// The image square is the ImageBarWidth when positive, otherwise the item
						// size, and it is centred vertically when the row is taller; otherwise it
						// is a square as tall as the row.
						int imageWidth = barWidth > 0 ? barWidth : cSize;
						if (_imgRect.Height > imageWidth)
						{
							_imgRect.Y = _imgRect.Y + (_imgRect.Height - imageWidth) / 2;
							_imgRect.Size = new Size(imageWidth, imageWidth);
						}
						else
						{
							_imgRect.Width = _imgRect.Height;
						}
						// check bar exists, free space for check box
						if (bar.RightToLeft == RightToLeft.No)
						{
							// With a separate check bar the check box takes the first square and
							// the image the second. For example, with a 24 pixel square and
							// hMargin 3, text starts 51 pixels into the work area and loses 24*2 +
							// cSize + 3 + the control width from its width.
							if (menu.SeparateCheckBar)
							{
								_checkRect = _imgRect;
								_checkRect.Inflate(-1, -1);

								_imgRect.X = _imgRect.X + imageWidth;
								_imgRect.Inflate(-1, -1);
								_textRect.X = workRect.X + imageWidth * 2 + hMargin;
								_textRect.Width = _textRect.Width - (imageWidth * 2 + cSize + hMargin + _ctrlRect.Width);
							}
							else
							{
								_imgRect.Inflate(-1, -1);
								_checkRect = _imgRect;
								_textRect.X = workRect.X + imageWidth + hMargin;
								_textRect.Width = _textRect.Width - (imageWidth + cSize + hMargin + _ctrlRect.Width);
							}
						}
						else
						{
							// Right-to-left mirrors the columns: the image and check squares sit
							// at the right edge of the outer rectangle and text begins after any
							// nested control.
							if (menu.SeparateCheckBar)
							{
								_imgRect.X = _outRect.Right - imageWidth * 2;
								_imgRect.Inflate(-1, -1);

								_checkRect = _imgRect;
								_checkRect.X += imageWidth;
								_textRect.X = workRect.X + _ctrlRect.Width + imageWidth;
								_textRect.Width = _textRect.Width - (imageWidth * 2 + cSize + hMargin + _ctrlRect.Width);
							}
							else
							{
								_imgRect.X = _outRect.Right - imageWidth;
								_imgRect.Inflate(-1, -1);
								_checkRect = _imgRect;
								_textRect.X = workRect.X + _ctrlRect.Width + imageWidth;
								_textRect.Width = _textRect.Width - (imageWidth + cSize + hMargin + _ctrlRect.Width);
							}
						}
					}
					else if (bar.RightToLeft == RightToLeft.No)
					{
						// Menu-like bars that are not popup menus use a square as tall as the row;
						// the check mark shares the image rectangle.
						_imgRect.Width = _imgRect.Height;
						_imgRect.Inflate(-1, -1);
						_checkRect = _imgRect;
						_textRect.X = workRect.X + cSize + hMargin;
						_textRect.Width = _textRect.Width - (cSize * 2 + hMargin + _ctrlRect.Width);
					}
					else
					{
						_imgRect.Width = _imgRect.Height;
						_imgRect.Inflate(-1, -1);
						_imgRect.X = _outRect.Right - _imgRect.Width;
						_checkRect = _imgRect;
						_textRect.X = workRect.X + cSize + hMargin;
						_textRect.Width = _textRect.Width - (cSize * 2 + hMargin + _ctrlRect.Width);
					}

					// Caption text is limited to its measured width instead of filling the row.
					if (IsCaptionText)
					{
						_textRect.Width = _textWidth;
					}
				}

				// Popup menus finish here after placing the nested control; the toolbar-style
				// alignment below is never applied to them.
				if (bar is C1CommandMenu)
				{
					UpdateCtrlLocation();
					UpdateCtrlRect(bar);
					return;
				}

				// Caption text on other menu-like bars needs no arrow or alignment.
				if (IsCaptionText)
				{
					return;
				}
			}

			// The content area excludes the space reserved for the nested control.
			Rectangle r = _outRect;
			r.Width -= _ctrlRect.Width;

			// TFS 35343
			// Shall the dropdown arrow be shown?
			if (HasDropDownArrow(bar))
			{
				// The arrow strip is taken from the right edge, or the left edge in right-to-left,
				// and the content area shrinks by the same width.
				int aw = renderer.GetArrowWidth();
				if (bar.RightToLeft == RightToLeft.No)
				{
					_arrowRect = new Rectangle(_outRect.Right - aw, _outRect.Y, aw, _outRect.Height);
					r.Width -= aw;
				}
				else
				{
					_arrowRect = new Rectangle(_outRect.Left, _outRect.Y, aw, _outRect.Height);
					r.Width -= aw;
					r.X += aw;
				}

				// Menu-like bars stop after placing the arrow, keeping the text and image
				// rectangles set above.
				if (barLikeMenu)
				{
					UpdateCtrlRect(bar);
					return;
				}
			}

			// Toolbars supply their current button layout; vertical toolbars also supply the
			// alignment, while other bars centre the content.
			ButtonLayoutEnum layout = ButtonLayoutEnum.TextOnRight;
			StringAlignment align = StringAlignment.Center;
			if (bar is C1ToolBar)
			{
				layout = ((C1ToolBar)bar).ButtonLayoutCurrent;
				if (!((C1ToolBar)bar).Horizontal)
				{
					align = ((C1ToolBar)bar).ButtonAlign;
				}
			}

			int textWidth = _textWidth;

			// The image square is two pixels smaller than the item size and never larger than the
			// outer rectangle in either direction.
			cSize = cSize - 2;
			cSize = Math.Min(cSize, _outRect.Width);
			cSize = Math.Min(cSize, _outRect.Height);

			if (_canShowImage)
			{
				if (layout == ButtonLayoutEnum.TextOnLeft || layout == 0)
				{
					textWidth += cSize + hMargin;
				}
				else
				{
					textWidth = Math.Max(_textWidth, cSize);
				}
			}

			// The content block of width textWidth is placed inside the area. For example, an 80
			// pixel area holding 50 pixels of content starts 15 pixels in when centred, and 30
			// pixels in when Far; Near leaves it at the left.
			switch (align)
			{
				case StringAlignment.Center:
					r.X = r.X + ((r.Width - textWidth) / 2);
					break;
				case StringAlignment.Far:
					r.X = r.X + r.Width - textWidth;
					break;
			}
			r.Width = textWidth;

			// Both are rebuilt below; a link that shows neither keeps them empty.
			_imgRect = Rectangle.Empty;
			_textRect = Rectangle.Empty;

			if (_canShowImage)
			{
				if (bar is C1ToolBar)
				{
					// On toolbars the already clamped image size is scaled by the toolbar
					// control's GetDpi()/96.
					cSize = (int)(((IC1StyledControl)bar).Control.GetDpi() / 96d * cSize);
				}
				_imgRect = r;
				_imgRect.Size = new Size(cSize, cSize);

				int xSpare = r.Width;
				int yOffset = 0;
				int xOffset = 0;
				// An image without text is centred in the content block both ways.
				if (!_canShowText)
				{
					xOffset = (xSpare - cSize) / 2;
					yOffset = (r.Height - cSize) / 2;
				}
				else
				{
					switch (layout)
					{
						case ButtonLayoutEnum.TextAbove:
							xOffset = (xSpare - cSize) / 2;
							yOffset = r.Height - cSize;
							break;

						case ButtonLayoutEnum.TextBelow:
							xOffset = (xSpare - cSize) / 2;
							break;

						case ButtonLayoutEnum.TextOnLeft:
							if (bar.RightToLeft == RightToLeft.No)
							{
								xOffset = (xSpare - cSize - _textWidth - hMargin) / 2 + _textWidth + hMargin;
								yOffset = (r.Height - cSize) / 2;
							}
							else
							{
								xOffset = (xSpare - cSize - _textWidth - hMargin) / 2;
								yOffset = (r.Height - cSize) / 2;
							}
							break;

						case ButtonLayoutEnum.TextOnRight:
							if (bar.RightToLeft == RightToLeft.No)
							{
								xOffset = (xSpare - cSize - _textWidth - hMargin) / 2;
								yOffset = (r.Height - cSize) / 2;
							}
							else
							{
								var toolbar = bar as C1ToolBar;
								// On a right-to-left drop-down-menu style toolbar the image is
								// pushed to the right edge of the outer rectangle.
								if (toolbar != null && ((toolbar.TopBar as C1ToolBar).ToolBarStyle == ToolBarStyleEnum.DropDownMenu))
								{
									xOffset = _outRect.Right - _imgRect.Width - _imgRect.X;
								}
								else
								{
									xOffset = (xSpare - cSize - _textWidth - hMargin) / 2 + _textWidth + hMargin;
								}
								
								yOffset = (r.Height - cSize) / 2;
							}
							break;
					}
				}
				_imgRect.Offset(xOffset, yOffset);
				// The text rectangle is whatever the image leaves: below or above it, or beside it
				// on the side given by layout and reading direction.
				if (_canShowText)
				{
					_textRect = r;
					switch (layout)
					{
						case ButtonLayoutEnum.TextAbove:
							_textRect.Height = _textRect.Height - cSize;
							break;
						case ButtonLayoutEnum.TextOnRight:
							if (bar.RightToLeft == RightToLeft.No)
							{
								_textRect.X = _textRect.X + (cSize + hMargin);
								_textRect.Width = _textRect.Width - (cSize + hMargin);
							}
							else
							{
								_textRect.Width = _textRect.Width - (cSize + hMargin);
								var toolBar = bar as C1ToolBar;
								if (toolBar != null && ( toolBar.TopBar as C1ToolBar).ToolBarStyle == ToolBarStyleEnum.DropDownMenu)
								{
									_textRect.X = _textRect.X + (_outRect.Width - xSpare);
								}
								else
								{
									_textRect.X = _textRect.X + hMargin;
								}
							}
							break;
						case ButtonLayoutEnum.TextOnLeft:
							if (bar.RightToLeft == RightToLeft.No)
							{
								_textRect.Width = _textRect.Width - (cSize + hMargin);
								_textRect.X = _textRect.X + hMargin;
							}
							else
							{
								_textRect.X = _textRect.X + (cSize + hMargin);
								_textRect.Width = _textRect.Width - (cSize + hMargin);
							}
							break;

						case ButtonLayoutEnum.TextBelow:
							_textRect.Y = _textRect.Y + cSize;
							_textRect.Height = _textRect.Height - cSize;
							break;
					}
				}
			}
			else if (_canShowText)
			{
				_textRect = r;
			}


			// For toolbar control commands the nested control's position is computed now, and a
			// control-shaped hot frame replaces the outer rectangle with the control's bounds
			// grown by one pixel.
			if (Bar is C1ToolBar && this.Command is C1CommandControl)
			{
				C1CommandControl ctrl = this.Command as C1CommandControl;
				UpdateCtrlLocation();
				if (ctrl.HotFrame == HotFrameEnum.Control)
				{
					_outRect = ctrl.Control.Bounds;
					_outRect.Inflate(1, 1);
				}
			}

			// On non-menu bars the check mark shares the image rectangle.
			_checkRect = _imgRect;

			// Called last so an owner-draw handler sees the final rectangles.
			UpdateCtrlRect(bar);
		}

		private void UpdateCtrlRect(IBarInternal bar)
		{
			// Only owner-drawn links let the bar's layout handler adjust the rectangles.
			if (OwnerDraw)
			{
				Rectangle prevText = _textRect;
				Rectangle prevImage = _imgRect;
				Point prevCtrl = _ctrlBounds.Location;
				if (HasNestedControl())
				{
					prevCtrl= NestedControl.Location;
				}

				LayoutLinkEventArgs e = new LayoutLinkEventArgs(this, Bounds, prevText, prevImage, prevCtrl);

				bar.OnLayoutLink(bar, e);
				
				// A handler's text, image or control position is accepted only when it lies inside
				// Bounds; anything else keeps the computed value.
				if (Bounds.Contains(e.TextRect))
				{
					_textRect = e.TextRect;
				}

				if (Bounds.Contains(e.ImageRect))
				{
					_imgRect = e.ImageRect;
				}

				if (Bounds.Contains(e.ControlLocation))
				{
					_ctrlBounds.Location = e.ControlLocation;
				}
			}
		}

		private void UpdateCtrlLocation()
		{
			if (!HasNestedControl())
			{
				return;
			}

			Control nested = NestedControl;
			Point nestedLocation = _outRect.Location;
			// In popup menus an extra right margin of the bar's default item size is kept.
			int dropDown = Bar is C1CommandMenu? ((IC1CommandBar)Bar).DefaultItemSize : 0;
			// Beside an image or text the control is right-aligned with a one-pixel gap, for
			// example x = 100 - 60 - 1 = 39 for a 60 pixel control in a 100 pixel outer rectangle
			// at x 0.
			if (_canShowImage || _canShowText)
			{
				nestedLocation.X = _outRect.Right - nested.Width - 1 - dropDown;
			}
			else
			{
				StringAlignment align = StringAlignment.Center;
				if (Bar is C1ToolBar)
				{
					if (!((C1ToolBar)Bar).Horizontal)
					{
						align = ((C1ToolBar)Bar).ButtonAlign;
					}
				}

				// A control on its own is centred by default, (100 - 60) / 2 = 20 in the same
				// example, or right-aligned when a vertical toolbar asks for Far.
				switch (align)
				{
					case StringAlignment.Center:
						nestedLocation.X = nestedLocation.X + (_outRect.Width - nested.Width) / 2;
						break;
					case StringAlignment.Far:
						nestedLocation.X = _outRect.Right - nested.Width - 1;
						break;
				}
			}
			// Always centred vertically: a 20 pixel control in a 24 pixel row sits 2 pixels down.
			nestedLocation.Y = nestedLocation.Y + (_outRect.Height - nested.Height) / 2;
			_ctrlBounds.Location = nestedLocation;
		}

		internal bool ShouldDrawDelimiter(IBarInternal bar)
		{
			if ((!Delimiter && !IsSeparator) ||
				// EE 12815 / TFS 11550
				IsCaptionText)
			{
				return false;
			}

			// The bar can suppress the delimiter of whichever link is first among its visible
			// links.
			if (bar.HideFirstDelimiter && bar.VisibleLinks.IndexOf(this) == 0)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Renders the command link.       
		/// </summary>
		internal void Draw(Graphics g, IBarInternal bar)
		{
			try
			{
				// The image flag is refreshed on every paint, since the command's image or the
				// button look may have changed since Layout.
				_canShowImage = CanShowImage(bar);
				CommandBarRenderer renderer = ((IC1CommandBar)bar).Renderer;
				bool done = false;
				// The owner-draw handler receives the outer rectangle and can set Done to skip the
				// default painting; arrows and the insert line are still drawn afterwards.
				if (OwnerDraw)
				{
					DrawLinkEventArgs e = new DrawLinkEventArgs(g, this, _outRect, done);
					bar.OnDrawLink(bar, e);
					done = e.Done;
				}

				// Service links paint only their extension arrow further down.
				if (!done && !IsServiceLink)
				{
					if (ShouldDrawDelimiter(bar))
					{
						renderer.DrawCommandDelimiter(this, g);
					}
					if (((IC1CommandBar)bar).BarLikeMenu)
					{
						int imageWidth = bar.BarAddIn.ItemSize;
						if (bar is C1CommandMenu && ((C1CommandMenu)bar).ImageBarWidth > 0)
						{
							imageWidth = ((C1CommandMenu)bar).ImageBarWidth;
						}
						renderer.DrawMenuItemRegion(this, g, _outRect, imageWidth);

						// On menu-like bars a checked command shows the check mark in place of its
						// picture.
						if (this.Command.Checked)
						{
							renderer.DrawCheckMark(this, g, _imgRect);
						}
						else if (_canShowImage && !IsSeparator && !IsCaptionText)
						{
							renderer.DrawCommandPicture(this, g, _imgRect);
						}
					}
					else
					{
						// Links whose button look includes the Control flag skip the button
						// background, leaving the nested control's own appearance.
						if ((this.ButtonLook & ButtonLookFlags.Control) == 0)
						{
							renderer.DrawCommandRegion(this, g, _outRect, _arrowRect);
						}
						if (_canShowImage && !_imgRect.IsEmpty)
						{
							renderer.DrawCommandPicture(this, g, _imgRect);
						}
					}
					if (IsCaptionText)
					{
						renderer.DrawCaptionText(this, g, _textRect);
					}
					else if (_canShowText && !_textRect.IsEmpty)
					{
						renderer.DrawCommandText(this, g, _textRect);
					}
				}

				// The customize link and other service links both paint the toolbar extension in
				// the arrow area.
				if (this is ToolBarCustomizeLink)
				{
					renderer.DrawToolBarExtension(this, g, _arrowRect);
				}
				else if (IsServiceLink)
				{
					renderer.DrawToolBarExtension(this, g, _arrowRect);
				}
				else if (HasDropDownArrow(bar))
				{
					renderer.DrawCommandDropDownArrow(this, g, _arrowRect, this.State == ItemStateEnum.Hot || Command.Checked);
				}

				// During a drag the hovered link shows where a dropped link would be inserted,
				// oriented by the bar's direction.
				if (IsInsertTarget)
				{
					renderer.DrawInsertLine(g, Bounds, CommandBar.Horizontal);
				}
			}
			catch (System.Exception)
			{
			    // ignored
			}
		}

		/// <summary>
		/// Renders the command link.       
		/// </summary>
		internal void DrawClassic(Graphics g, IBarInternal bar, bool isUp)
		{
			// The classic menu path has no catch of its own, so renderer exceptions reach the
			// caller.
			CommandBarRenderer renderer = ((IC1CommandBar)bar).Renderer;
			bool done = false;

			if (OwnerDraw)
			{
				DrawLinkEventArgs e = new DrawLinkEventArgs(g, this, _outRect, done);
				bar.OnDrawLink(bar, e);
				done = e.Done;
			}
			if (!done)
			{
				if (ShouldDrawDelimiter(bar))
				{
					renderer.DrawCommandDelimiter(this, g);
				}

				bool separateCheckBar = bar is C1CommandMenu && ((C1CommandMenu)bar).SeparateCheckBar;
				int imageWidth = bar.BarAddIn.ItemSize;
				if (bar is C1CommandMenu && ((C1CommandMenu)bar).ImageBarWidth > 0)
				{
					imageWidth = ((C1CommandMenu)bar).ImageBarWidth;
				}
				// With a separate check bar the shaded image column is drawn twice as wide to hold
				// both the check and the image squares.
				if (separateCheckBar)
				{
					renderer.DrawMenuItemRegion(this, g, _outRect, imageWidth * 2);
				}
				else
				{
					renderer.DrawMenuItemRegion(this, g, _outRect, imageWidth);
				}
				// The check mark uses the dedicated check rectangle that Layout computed for
				// menus.
				if (Command.Checked)
				{
					renderer.DrawCheckMark(this, g, _checkRect);
				}

				if (this.Command.HasImageOrIcon && !IsSeparator && !IsCaptionText)
				{
					if (ButtonLook != ButtonLookFlags.Text)
					{
						// Without a separate check bar the check mark and the picture share one
						// square, so a checked item shows only the check mark.
						if (separateCheckBar || !this.Command.Checked)
						{
							renderer.DrawCommandPicture(this, g, _imgRect);
						}
					}
				}
				
				if (IsCaptionText)
				{
					renderer.DrawCaptionText(this, g, _textRect);
				}
				else if (_canShowText && !_textRect.IsEmpty)
				{
					renderer.DrawCommandText(this, g, _textRect);
				}
			}

			// The submenu arrow occupies one item size at the right edge, or the left edge in
			// right-to-left.
			if (this.Command.IsParent)
			{
				Rectangle ItemArrowRect = new Rectangle(_outRect.Right - bar.BarAddIn.ItemSize, _outRect.Top,
										bar.BarAddIn.ItemSize, _outRect.Height);
				// TFS 7177. If RTL, draw the arrow on left part of the item
				if (bar.RightToLeft != RightToLeft.No)
				{
					ItemArrowRect = new Rectangle(_outRect.Left, _outRect.Top, bar.BarAddIn.ItemSize, _outRect.Height);
				}
				renderer.DrawSubMenuArrow(this, g, ItemArrowRect);
			}
			else if (IsServiceLink)
			{
				// A service link in a classic menu draws a scroll arrow, pointing up or down
				// according to isUp.
				renderer.DrawMenuUpDown(this, _outRect, g, isUp);
			}

			if (IsInsertTarget)
			{
				renderer.DrawInsertLine(g, Bounds, CommandBar.Horizontal);
			}
		}

		internal void RegisterClick()
		{
			IBarInternal bar = Bar;
			// Statistics are kept only on bars that hide non-recent links.
			if (bar == null || !bar.HideNonRecentLinks)
			{
				return;
			}

			// Stamps the global run count and click order and advances the global order, so the
			// next click anywhere gets a later number.
			_clickCount++;
			_runCount = C1CommandHolder.s_runCount;
			_clickOrder = C1CommandHolder.s_clickOrder;
			C1CommandHolder.s_clickOrder++;
			if (Command.Owner != null)
			{
				// A click hides the owner's non-recent links again.
				Command.Owner.ShowNonRecentLinks = false;
			}
			if (bar.ParentLink != null)
			{
				// The click is registered up the chain of parent links, so opening a submenu item
				// also counts for the items that led to it.
				bar.ParentLink.RegisterClick();
			}
			if (_holder != null)
			{
				// The holder recomputes usage scores, which feed SetPercentAndIndex.
				_holder.UpdateUsageScores();
			}
		}

		/// <summary>
		/// Gets the key used for sorting links by usage.
		/// </summary>
		internal int GetSortKey()
		{
			// Combines the statistics with fixed weights; for example RunCount 2, ClickOrder 3 and
			// ClickCount 5 give 200 + 30 + 5 = 235.
			return RunCount * 100 + ClickOrder * 10 + ClickCount;
		}

		/// <summary>
		/// Indicates if the point is within the areas of the item that can popup it's drop down manu, as the arrow sehment or the whole link if there is no arrow.
		/// </summary>
		/// <param name="x">X position of mouse pointer</param>
		/// <param name="y">Y position of mouse pointer</param>
		internal bool IsOverArrow(int x, int y)
		{
			// Empty arrow rectangles contain no point, so links without an arrow always return
			// false.
			return _arrowRect.Contains(x, y);
		}

		/// <summary>
		/// Resets the click statistics of the link.
		/// </summary>
		internal void ResetClicks()
		{
			// Percent and index are left alone; they change only through SetPercentAndIndex.
			_clickCount = 0;
			_runCount = 0;
			_clickOrder = 0;
		}

		internal void SetPercentAndIndex(int value, int index)
		{
			_percent = value;
			_index = index;
		}

		internal static bool IsDisplayable(C1CommandLink link)
		{
			if (link == null)
			{
				return false;
			}

			if (!link.Visible)
			{
				return false;
			}

			if (link.HasNestedControl())
			{
				Control control = link.NestedControl;
				Control owner = link.HostControl;

				// A nested control currently parented by some other control makes the link
				// non-displayable; an unparented one does not.
				if (control.Parent != null && control.Parent != owner)
				{
					return false;
				}
			}

			return true;
		}

		internal ButtonLookFlags GetButtonLook(IBarInternal bar)
		{
			ButtonLookFlags retval = this.ButtonLook;
			// Default resolves by bar type: toolbars use their current look, main menus show text
			// only, and all other bars show text and image.
			if (retval == ButtonLookFlags.Default)
			{
				if (bar is C1ToolBar)
				{
					retval = ((C1ToolBar)bar).ButtonLookCurrent;
				}
				else if (bar is C1MainMenu)
				{
					retval = ButtonLookFlags.Text;
				}
				else
				{
					retval = ButtonLookFlags.TextAndImage;
				}
			}
			else if (bar is C1ToolBar && ((C1ToolBar)bar).ButtonLookEnforceCurrent)
			{
				// A toolbar that enforces its current look overrides even an explicit per-link
				// look.
				retval = ((C1ToolBar)bar).ButtonLookCurrent;
			}
			return retval;
		}

		#endregion

		#region Internal Methods

		internal void InvalidateLayout()
		{
			// Does nothing once Dispose has started.
			if (_disposing)
			{
				return;
			}
			// The cache is dropped even when the refresh below is skipped, so the next Measure
			// recomputes.
			_measured = false;
			if (Bar != null && Bar.CommandHolder != null && !(Bar.CommandHolder.IsInitializing))
			{
				// While the holder is initializing or its collection is suspended no repaint is
				// requested; the bar is expected to refresh when that ends.
				if (_holder != null && _holder._suspended > 0)
				{
					return;
				}
				Bar.Refresh();
			}
		}

		Size MeasureText(string text, Graphics g, IBarInternal bar)
		{
			// Without a bar there is no measuring service, so the text counts as zero size.
			if (bar == null)
			{
				return Size.Empty;
			}

			return bar.BarAddIn.MeasureText(text, g);
		}

		bool CanShowText(IBarInternal bar)
		{
			// If its a toolbar and there's no text, we're showing the control if it has one
			if (Text.Length == 0 && HasNestedControl())
			{
				return false;
			}

			if (IsSeparator)
			{
				return false;
			}

			// Empty text beside a nested control, and separators, never show text; otherwise the
			// resolved button look must include the Text flag.
			return (GetButtonLook(bar) & ButtonLookFlags.Text) != 0;
		}

		bool CanShowImage(IBarInternal bar)
		{
			// The image comes from the primary command, unless the secondary command carries a
			// nested control, in which case that command's image decides; the secondary command
			// also fills in when the primary has none.
			bool show = this.Command.HasImageOrIcon;
			if (this.HasNestedControlCommand())
			{
				show = _imgSource.HasImageOrIcon;
			}
			else if (!show && _imgSource != null)
			{
				show = _imgSource.HasImageOrIcon;
			}
			// A link with a nested control and no image shows only the control.
			if (!show && HasNestedControl())
			{
				return false;
			}

			// TFS 11550 / EE 12815
			if (IsSeparator || IsCaptionText)
			{
				return false;
			}
			// Separators and caption text never show an image; otherwise the resolved button look
			// must include the Image flag.
			return (GetButtonLook(bar) & ButtonLookFlags.Image) != 0;
		}

		#endregion

		#region Protected

		/// <summary>
		/// Fires the <see cref="CommandChanged"/> event.    
		/// </summary>
		protected virtual void OnCommandChanged(EventArgs e)
		{
			// Each On... method raises its event with this link as sender and does nothing when
			// there are no subscribers.
			if (_commandChangedEvent != null)
			{
				_commandChangedEvent(this, e);
			}
		}

		/// <summary>
		/// Fires the <see cref="TextChanged"/> event.    
		/// </summary>
		protected virtual void OnTextChanged(EventArgs e)
		{
			if (_textChangedEvent != null)
			{
				_textChangedEvent(this, e);
			}
		}

		/// <summary>
		/// Fires the <see cref="DelimiterChanged"/> event.    
		/// </summary>
		protected virtual void OnDelimiterChanged(EventArgs e)
		{
			if (_delimiterChangedEvent != null)
			{
				_delimiterChangedEvent(this, e);
			}
		}

		/// <summary>
		/// Fires the <see cref="ButtonLookChanged"/> event.    
		/// </summary>
		protected virtual void OnButtonLookChanged(EventArgs e)
		{
			if (_buttonLookChangedEvent != null)
			{
				_buttonLookChangedEvent(this, e);
			}
		}

		/// <summary>
		/// Fires the <see cref="AlwaysRecentChanged"/> event.    
		/// </summary>
		protected virtual void OnAlwaysRecentChanged(EventArgs e)
		{
			if (_alwaysRecentChangedEvent != null)
			{
				_alwaysRecentChangedEvent(this, e);
			}
		}

		/// <summary>
		/// Fires the <see cref="ToolTipChanged"/> event.    
		/// </summary>
		protected virtual void OnToolTipChanged(EventArgs e)
		{
			if (_toolTipChangedEvent != null)
			{
				_toolTipChangedEvent(this, e);
			}
		}

		/// <summary>
		/// Fires the <see cref="MergeTypeChanged"/> event.    
		/// </summary>
		protected virtual void OnMergeTypeChanged(EventArgs e)
		{
			if (_mergeTypeChangedEvent != null)
			{
				_mergeTypeChangedEvent(this, e);
			}
		}

		/// <summary>
		/// Fires the <see cref="MergeOrderChanged"/> event.    
		/// </summary>
		protected virtual void OnMergeOrderChanged(EventArgs e)
		{
			if (_mergeOrderChangedEvent != null)
			{
				_mergeOrderChangedEvent(this, e);
			}
		}

		/// <summary>
		/// Fires the <see cref="NewColumnChanged"/> event.    
		/// </summary>
		protected virtual void OnNewColumnChanged(EventArgs e)
		{
			if (_newColumnChangedEvent != null)
			{
				_newColumnChangedEvent(this, e);
			}
		}

		#endregion

		#region Private Events

		/// <summary>
		/// Backing delegates for the public events declared above.
		/// </summary>
		private EventHandler _commandChangedEvent;
		private EventHandler _toolTipChangedEvent;
		private EventHandler _textChangedEvent;
		private EventHandler _delimiterChangedEvent;
		private EventHandler _buttonLookChangedEvent;
		private EventHandler _alwaysRecentChangedEvent;
		private EventHandler _mergeTypeChangedEvent;
		private EventHandler _mergeOrderChangedEvent;
		private EventHandler _newColumnChangedEvent;

		internal static bool CanAttachCommand(C1CommandLink link, C1Command cmd, IC1CommandBar cdb)
		{
			C1CommandMenu menu = cmd as C1CommandMenu;
			C1CommandMenu cbar = cdb as C1CommandMenu;

			// Only attaching a menu command to a popup menu bar can form a cycle; any other
			// pairing is allowed.
			if (menu == null || cbar == null)
			{
				return true;
			}

			// Putting a menu inside itself is rejected with a message box.
			if (cbar == menu)
			{
				MessageBox.Show(Localization.Strings.LinkRecursion);
				return false;
			}

			// The check climbs through every link that shows this bar, so the menu cannot be
			// placed under any of its ancestors. For example, if menu A holds a link to menu B,
			// attaching A inside B reaches the link in A, finds A equal to A and refuses.
			foreach (C1CommandLink _link in cbar.LinkedCommandLinks)
			{
				if (!CanAttachCommand(_link, cmd, _link.Bar))
				{
					return false;
				}
			}

			return true;
		}

		#endregion

		#region For XAML

		#region OwnerChanged

		/// <summary>
		/// Raised by the CommandLinks setter with the old and new owner bars when a move changes
		/// the bar.
		/// </summary>
		internal event OwnerChangedHandler BarOwnerChanged;
		#endregion // OwnerChanged

		#region OpenSubmenu, CloseSubmenu
		/// <summary>
		/// Open popup subitems of the menu item represented by this link.
		/// </summary>
		/// <param name="allTree">TRUE indicates to open the popup subitems fully.</param>
		public void OpenSubmenu(bool allTree = false)
		{
			// Only menu commands shown on a bar can be opened.
			if (this.Command is C1CommandMenu && this.Owner is IBarInternal)
			{
				if (this.Owner is C1CommandMenu)
				{
					C1CommandMenu ownerMenu = this.Owner as C1CommandMenu;
					// Inside a popup menu the submenu opens only with allTree set: the first link
					// that shows the owner menu is opened first, recursing up so the whole chain
					// of parent menus opens before this one; otherwise nothing happens.
					if (allTree && ownerMenu.LinkedCommandLinks.Count > 0)
					{
						(ownerMenu.LinkedCommandLinks[0] as C1CommandLink).OpenSubmenu(allTree);
					}
					else
						return;
				}
				// The link is made current before invoking, so the bar treats the programmatic
				// open as if this item had been chosen.
				this.Bar.BarAddIn.CurrentCL = this;
				this.Bar.BarAddIn.InvokeCommandLink(this, BarAddIn.InvokedBy.Programmatically);
			}
		}

		/// <summary>
		/// Close popup submenu that was opened from this link.
		/// </summary>
		public void CloseSubmenu()
		{
			// Only a menu command whose submenu is on the current command stack is closed, and
			// only one popup level is removed.
			if (this.Command is C1CommandMenu && this.Owner is IBarInternal && IsSubmenuOpen)
			{
				this.Bar.BarAddIn.PopDownOne(false);
			}
		}
		#endregion
		#endregion
	}
}
