/*
 * Implements a tab page control that only a C1DockingTab or an AutoHidePanel may host. It lays out
 * and paints an optional caption strip above its content, with close, pin and list buttons, and
 * keeps the geometry of its tab for the owning tab control. Property setters pass changes on
 * through OnStyleChanged, which relays out the owner, or through OnBackColorChanged and
 * OnForeColorChanged, which rebuild the styled parent's style descriptor. UpdateCaptionLayout
 * recomputes every caption rectangle that OnPaint, DisplayRectangle and the mouse handlers then
 * read. Mouse input works as a state machine over hover and pressed flags: OnMouseMove sets hover,
 * OnMouseDown turns a hovered button into a pressed one or arms a drag, and a command runs only
 * while its button is still both pressed and hovered. Owner is resolved from the pages collection
 * first and the parent second, so most members also work on a page that is not yet attached.
 */
using System;
using C1.Win.Command.Localization;
using C1.Win.Command.Docking.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.Command.Docking.Style;
using System.Collections.Generic;

namespace C1.Win.Command
{
	#region C1DockingTabPage

	/// <summary>
	/// Represents a C1 DockingTab tab page.
	/// </summary>
	[Serializable]
	[Designer("C1.Win.Command.Design.C1DockingTabPageDesigner")]
	[DesignerCategory("Form")]
	[ToolboxItem(false)]
	public class C1DockingTabPage : Control, IDockingTabPage
	{
		#region Private Data

		const int _maxImage = 16;

		/// <summary>
		/// The pages collection this page belongs to, set through OwnerPages. It is excluded from
		/// serialization and is preferred over Parent when Owner is resolved.
		/// </summary>
		[NonSerialized]
		private C1DockingTabPages _pages;
		/// <summary>
		/// -1 means no ImageList image. The Image getter uses this index only when it falls inside
		/// the owner's ImageList.
		/// </summary>
		private int _imageIndex = -1;
		private Image _image;
		/// <summary>
		/// Bottom edge of the caption area as computed by UpdateCaptionLayout. Zero means no
		/// caption, and both DisplayRectangle and OnPaint then skip the caption.
		/// </summary>
		private int _captionHeight = 0;
		/// <summary>
		/// Read only while the page has no Owner; once a page is attached, Owner.ShowCaption
		/// decides whether the caption shows.
		/// </summary>
		private bool _captionVisible = false;
		/// <summary>
		/// The *Over flags record hover over the caption buttons and are set in OnMouseMove. The
		/// *Pressed flags are set on mouse down over a hovered button, and ProcessCommand runs a
		/// button only when both of its flags are still true.
		/// </summary>
		private bool _pinOver = false;
		private bool _pinPressed = false;
		private bool _closeButtonCaption = false;
		private bool _listButton = false;
		private bool _closeOver = false;
		private bool _listOver = false;
		private bool _closePressed = false;
		private bool _listPressed = false;
		/// <summary>
		/// Set at the start of Dispose so that later layout passes measure text with a screen
		/// Graphics instead of the page's own handle.
		/// </summary>
		private bool _disposing = false;
		private bool _missIt = false;
		/// <summary>
		/// True from mouse down until the press is handled. While it is set, OnGotFocus runs
		/// ProcessCommand when focus arrives; ProcessCommand, OnMouseUp and CanTakeFocus clear it.
		/// </summary>
		private bool _mouseDownUnhandled = false;
		private bool _pending = false;

		/// <summary>
		/// Tab rectangle set by the owner through TabRect and the SetTab* methods. It is
		/// invalidated on the Owner, so it is in the owner's coordinates.
		/// </summary>
		Rectangle _tabRect = Rectangle.Empty;
		Rectangle _imgRect = Rectangle.Empty;
		Rectangle _txtRect = Rectangle.Empty;
		Rectangle _closeRectTab = Rectangle.Empty;
		/// <summary>
		/// The caption rectangles below are in page client coordinates and are recomputed by
		/// UpdateCaptionLayout.
		/// </summary>
		Rectangle _closeRectCaption = Rectangle.Empty;
		Rectangle _listRect = Rectangle.Empty;
		Rectangle _pinRect = Rectangle.Empty;
		Rectangle _captionRect = Rectangle.Empty;
		Rectangle _captionTextRect = Rectangle.Empty;
		Rectangle _captionTrailRect = Rectangle.Empty;

		/// <summary>
		/// Hover state of the close box drawn on the tab itself, as opposed to the close button on
		/// the caption.
		/// </summary>
		private bool _closeTabOver;
		/// <summary>
		/// Form whose Activated and Deactivate events are hooked so the caption repaints when the
		/// form activation changes. It is swapped in OnVisibleChanged and unhooked in Dispose.
		/// </summary>
		Form _form = null;

		/// <summary>
		/// Empty means the caption follows Text.
		/// </summary>
		string _caption = string.Empty;
		string _toolTipText = string.Empty;

		PinButtonStyle _pinButton = PinButtonStyle.None;
		private bool _tabVisible = true;

		/// <summary>
		/// Cached answer from the docking managers on whether this page may be dragged. OnMouseDown
		/// resets it to null, so it is asked at most once per press.
		/// </summary>
		bool? _canDrag = null;
		EventHandler _captionTextChangedEvent;
		EventHandler _toolTipTextChangedEvent;
		EventHandler _tabVisibleChangedEvent;

		int _row = 1;
		/// <summary>
		/// Mouse-down point that armed a drag; Point.Empty means no drag is armed.
		/// </summary>
		Point _start = Point.Empty;
		/// <summary>
		/// Empty means BackColor is inherited from the owner.
		/// </summary>
		Color _backColor = Color.Empty;
		Color _tabBackColor = Color.Empty;
		Color _tabBackColorSelected = Color.Empty;
		Color _tabForeColor = Color.Empty;
		Color _tabForeColorSelected = Color.Empty;
		/// <summary>
		/// Client rectangle captured on each background paint and passed to the renderer.
		/// </summary>
		Rectangle _clientRectangle = Rectangle.Empty;

		/// <summary>
		/// Occurs when the page header is clicked.
		/// </summary>
		[
		C1Description("C1DockingTabPage.TabClick", "Occurs when the page header is clicked."),
		]
		public event EventHandler TabClick;

		[
		C1Category("Property Changed"),
		C1Description("C1DockingTabPage.CaptionTextChanged", "Occurs when the caption text changes.")
		]
		public event EventHandler CaptionTextChanged
		{
			// Custom accessors keep the handlers in private delegate fields, and the matching On*
			// methods invoke those fields.
			add { _captionTextChangedEvent += value; }
			remove { _captionTextChangedEvent -= value; }
		}

		[
		C1Category("Property Changed"),
		C1Description("C1DockingTabPage.ToolTipTextChanged", "Occurs when the tooltip text changes.")
		]
		public event EventHandler ToolTipTextChanged
		{
			add { _toolTipTextChangedEvent += value; }
			remove { _toolTipTextChangedEvent -= value; }
		}

		[
		C1Category("Property Changed"),
		C1Description("C1DockingTabPage.TabVisibleChanged", "Occurs when the visibility of the tab changes.")
		]
		public event EventHandler TabVisibleChanged
		{
			add { _tabVisibleChangedEvent += value; }
			remove { _tabVisibleChangedEvent -= value; }
		}

		#endregion

		#region ** constructor

		/// <summary>
		/// Selectable lets the page take focus for arrow-key tab navigation. Dock is set through
		/// base because the new Dock property ignores writes.
		/// </summary>
		public C1DockingTabPage()
		{
			this.SetStyle(ControlStyles.Selectable, true);
			this.SetStyle(ControlStyles.ContainerControl, true);

			base.Dock = DockStyle.Fill;
		}

		#endregion

		/// <summary>
		/// Empty override, so the page's own bounds are never rescaled; its size comes from filling
		/// its parent.
		/// </summary>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified) {
		}

		#region public

		#region ** events

		/// <summary>
		/// Event fired when the page is about to be closed by the user. Allows to cancel closing the page.
		/// </summary>
		[C1Description("C1DockingTabPage.Closing", "Event fired when the page is about to be closed by the user. Allows to cancel closing the page.")]
		public event System.ComponentModel.CancelEventHandler Closing;

		/// <summary>
		/// Event fired after the page has been closed.
		/// </summary>
		[C1Description("C1DockingTabPage.Closed", "Event fired after the page has been closed.")]
		public event EventHandler Closed;

		#endregion

		#region ** properties

		/// <summary>
		/// Gets or sets the index of the tab image in the tab control's ImageList.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1DockingTabPage.ImageIndex", "Gets or sets the index of the tab image in the tab control's ImageList."),
		EditorBrowsable(EditorBrowsableState.Always),
		DefaultValue(-1),
		RefreshProperties(RefreshProperties.All),
		]
		public int ImageIndex
		{
			get
			{
				return _imageIndex;
			}
			set
			{
				// Only a real change triggers an owner relayout.
				if (value != _imageIndex)
				{
					_imageIndex = value;
					OnStyleChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the tab image.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1DockingTabPage.Image", "Gets or sets the tab image."),
		EditorBrowsable(EditorBrowsableState.Always),
		]
		public Image Image
		{
			get
			{
				// Order of precedence: an explicit image, then the ImageList entry at ImageIndex
				// when it is in range, else null. For example, ImageIndex 3 with a two-image list
				// gives null.
				if (_image != null)
				{
					return _image;
				}
				if (_pages != null)
				{
					if (_pages.DockingTab.ImageList != null &&
						_imageIndex >= 0 &&
						_imageIndex < _pages.DockingTab.ImageList.Images.Count)
					{
						return _pages.DockingTab.ImageList.Images[_imageIndex];
					}
				}
				return null;
			}
			set
			{
				if (_image != value)
				{
					_image = value;
					// A non-null image clears ImageIndex so only one image source is kept. Setting
					// null leaves the index alone, so a list image can show again.
					if (_image != null)
					{
						_imageIndex = -1;
					}
					OnStyleChanged();
				}
			}
		}

		/// <summary>
		/// Designer convention: the image is persisted only when it was set explicitly.
		/// </summary>
		protected bool ShouldSerializeImage()
		{
			return (_image != null);
		}

		protected void ResetImage()
		{
			this.Image = null;
		}

		/// <summary>
		/// Gets or sets the text shown on the tab.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Always),
		Browsable(true),
		Localizable(true),
		C1Category("Appearance"),
		C1Description("C1DockingTabPage.Text", "Gets or sets the text shown on the tab."),
		]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
				// There is no equality check, so every set raises TextChanged and relays out the
				// owner. The tab size may depend on the text.
				if (this.Visible && CaptionVisible)
				{
					Invalidate(_captionTextRect);
				}
				OnStyleChanged();
			}
		}

		/// <summary>
		/// Resets the <see cref="Text"/> property to its default value.
		/// </summary>
		public override void ResetText()
		{
			// Resetting derives a designer-style name from Name instead of clearing Text.
			SetDefaultText();
		}

		/// <summary>
		/// Gets or sets the text in the caption area of the page. If not specified, defaults to the value of the Text property.
		/// </summary>
		[
		C1Category("Appearance"),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Description("C1DockingTabPage.CaptionText", "Gets or sets the text in the caption area of the page. If not specified, defaults to the value of the Text property."),
		Browsable(true),
		Localizable(true),
		]
		public string CaptionText
		{
			get
			{
				// An empty stored caption falls back to Text.
				return (_caption != string.Empty) ? _caption : Text;
			}
			set
			{
				if (_caption != value)
				{
					// Null is normalized to empty, and a value equal to Text is stored as empty so
					// the caption keeps following Text. For example, with Text "Files", setting
					// CaptionText to "Files" stores "", and a later Text of "Docs" shows "Docs".
					_caption = value == null ? string.Empty : value;
					if (_caption == Text)
					{
						_caption = string.Empty;
					}
					Invalidate(_captionRect);
					OnCaptionTextChanged(EventArgs.Empty);
				}
			}
		}

		protected bool ShouldSerializeCaptionText()
		{
			return (_caption != string.Empty);
		}

		/// <summary>
		/// Clears the override and repaints the caption; it raises the change event even if the
		/// caption was already empty.
		/// </summary>
		protected void ResetCaptionText()
		{
			_caption = string.Empty;
			Invalidate(_captionRect);
			OnCaptionTextChanged(EventArgs.Empty);
		}

		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		DefaultValue(DockStyle.Fill),
		]
		public new DockStyle Dock
		{
			// Always reports Fill, and the setter discards the value, so designers and code cannot
			// undock the page.
			get { return DockStyle.Fill; }
			set
			{
				// do nothing
			}
		}

		/// <summary>
		/// Gets or sets the ToolTip text for the tab.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Always),
		Browsable(true),
		Localizable(true),
		C1Category("Appearance"),
		C1Description("C1DockingTabPage.ToolTipText", "Gets or sets the ToolTip text for the tab."),
		DefaultValue("")
		]
		public string ToolTipText
		{
			get
			{
				return _toolTipText;
			}
			set
			{
				if (_toolTipText != value)
				{
					// Null is stored as empty, so the getter never returns null.
					_toolTipText = (value == null) ? string.Empty : value;
					OnToolTipTextChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the tab is currently on top.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )
		]
		public bool IsSelected
		{
			get
			{
				// In a C1DockingTab, a page is selected when it is the owner's SelectedTab. In an
				// AutoHidePanel it is selected only while the panel is showing and visible and
				// currently holds this page.
				if (this.Parent is C1DockingTab)
				{
					return ((C1DockingTab)this.Parent).SelectedTab == this;
				}
				else if (this.Parent is AutoHidePanel)
				{
					var owner = (AutoHidePanel)(this.Parent);
					return owner.IsShowing && owner.Visible && owner.GetTabPage() == this;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the tab is visible.
		/// </summary>
		[
		C1Category("Behavior"),
		DefaultValue(true),
		C1Description("C1DockingTabPage.TabVisible", "Gets or sets the value indicating whether the tab is visible."),
		]
		public bool TabVisible
		{
			get
			{
				return _tabVisible;
			}
			set
			{
				if (_tabVisible != value)
				{
					// Hiding the tab of a page inside an auto-hide panel first asks the panel to
					// hide.
					if (!value && this.Parent is AutoHidePanel)
					{
						((AutoHidePanel)(this.Parent)).RequestHide(true);
					}
					// The flag is stored before the owner is queried, so HasVisibleTabPages
					// already counts the new value.
					_tabVisible = value;
					OnTabVisibleChanged(EventArgs.Empty);

					var tabControl = this.Parent as C1DockingTab;
					if (tabControl != null)
					{
						// The owner recomputes its first visible tab. It hides itself when no tab
						// is visible; otherwise it makes itself visible if needed and relays out.
						tabControl.ResetFirstVisible();
						if (!tabControl.HasVisibleTabPages)
						{
							tabControl.Visible = false;
						}
						else
						{
							if (!tabControl.IsVisibleState)
							{
								tabControl.Visible = true;
							}
							tabControl.RefreshLayout(!tabControl.AutoHiding, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Defines behavior on C1DockingTabPage's CloseBox click.
		/// </summary>
		[
		C1Category("Behavior"),
		DefaultValue(CloseTabBehavior.Close),
		C1Description("C1DockingTabPage.CloseTabBehavior", "Defines behavior on C1DockingTabPage's CloseBox click.")
		]
		public CloseTabBehavior CloseTabBehavior { get; set; }

		/// <summary>
		/// Specifies the bounds of the tab for the page.
		/// </summary>
		[Browsable(false)]
		public Rectangle TabBounds
		{
			get { return _tabRect; }
		}

		/// <summary>
		/// Gets or sets the background color for the page.
		/// </summary>
		public new Color BackColor
		{
			// Resolution order: the explicit color, then the owner's BackColor, then
			// SystemColors.Control. The base property is still set so that the standard WinForms
			// painting sees the color.
			get
			{
				if (!_backColor.IsEmpty)
				{
					return _backColor;
				}
				if (Owner != null)
				{
					return Owner.BackColor;
				}
				return SystemColors.Control;
			}
			set
			{
				base.BackColor = value;
				_backColor = value;
			}
		}

		/// <summary>
		/// Resets the <see cref="BackColor"/> property to its default value.
		/// </summary>
		public new void ResetBackColor()
		{
			// The field is cleared first so the inherited color is used again.
			_backColor = Color.Empty;
			base.ResetBackColor();
		}

		/// <summary>
		/// Determines whether to persist the <see cref="BackColor"/> property.
		/// </summary>
		/// <returns>True if the <see cref="BackColor"/> property should be persisted; otherwise False.</returns>
		protected bool ShouldSerializeBackColor()
		{
			return (!_backColor.IsEmpty);
		}

		/// <summary>
		/// Gets or sets the background color for the tab.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1DockingTabPage.TabBackColor", "Gets or sets the background color for the tab.")
		]
		public Color TabBackColor
		{
			get
			{
				// Tab colors fall back through the page's BackColor chain. Setters raise
				// OnBackColorChanged, which makes the styled parent rebuild its style descriptor.
				if (!_tabBackColor.IsEmpty)
				{
					return _tabBackColor;
				}
				else
				{
					return BackColor;
				}
			}
			set
			{
				_tabBackColor = value;
				OnBackColorChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="TabBackColor"/> property to its default value.
		/// </summary>
		public void ResetTabBackColor()
		{
			_tabBackColor = Color.Empty;
			OnBackColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Determines whether to persist the <see cref="TabBackColor"/> property.
		/// </summary>
		/// <returns>True if the <see cref="TabBackColor"/> property should be persisted; otherwise False.</returns>
		protected internal bool ShouldSerializeTabBackColor()
		{
			return (!_tabBackColor.IsEmpty);
		}

		/// <summary>
		/// Gets or sets the background color for the selected tab.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1DockingTabPage.TabBackColorSelected", "Gets or sets the background color for the selected tab.")
		]
		public Color TabBackColorSelected
		{
			get
			{
				if (!_tabBackColorSelected.IsEmpty)
				{
					return _tabBackColorSelected;
				}
				else
				{
					return BackColor;
				}
			}
			set
			{
				_tabBackColorSelected = value;
				OnBackColorChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="TabBackColorSelected"/> property to its default value.
		/// </summary>
		public void ResetTabBackColorSelected()
		{
			_tabBackColorSelected = Color.Empty;
			OnBackColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Determines whether to persist the <see cref="TabBackColorSelected"/> property.
		/// </summary>
		/// <returns>True if the <see cref="TabBackColorSelected"/> property should be persisted; otherwise False.</returns>
		protected internal bool ShouldSerializeTabBackColorSelected()
		{
			return (!_tabBackColorSelected.IsEmpty);
		}

		/// <summary>
		/// Gets or sets the text color for the nonselected tab.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1DockingTabPage.TabForeColor", "Gets or sets the text color for the nonselected tab."),
		]
		public Color TabForeColor
		{
			get
			{
				if (!_tabForeColor.IsEmpty)
				{
					return _tabForeColor;
				}
				else
				{
					return ForeColor;
				}
			}
			set
			{
				// Besides the change notification, the setter relays out the owner. The reset
				// methods only raise the notification.
				_tabForeColor = value;
				OnForeColorChanged(EventArgs.Empty);
				OnStyleChanged();
			}
		}

		/// <summary>
		/// Resets the <see cref="TabForeColor"/> property to its default value.
		/// </summary>
		public void ResetTabForeColor()
		{
			_tabForeColor = Color.Empty;
			OnForeColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Determines whether to persist the <see cref="TabForeColor"/> property.
		/// </summary>
		/// <returns>True if the <see cref="TabForeColor"/> property should be persisted; otherwise False.</returns>
		protected internal bool ShouldSerializeTabForeColor()
		{
			return (!_tabForeColor.IsEmpty);
		}

		/// <summary>
		/// Gets a value indicating whether the caption is visible.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue(false)
		]
		public bool CaptionVisible
		{
			get
			{
				// While the page is attached, the getter reports Owner.ShowCaption, so the stored
				// value only matters for a page without an owner.
				return (Owner != null) ? Owner.ShowCaption : _captionVisible;
			}
			set
			{
				_captionVisible = value;
				// The caption is relaid out at once only in design mode or once the owner has
				// finished initializing.
				if (DesignMode || (Owner != null && !Owner.IsInitializing))
				{
					OnParentResized();
					UpdateCaptionLayout();
					this.PerformLayout();
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text color for the selected tab.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1DockingTabPage.TabForeColorSelected", "Gets or sets the text color for the selected tab."),
		]
		public Color TabForeColorSelected
		{
			get
			{
				if (!_tabForeColorSelected.IsEmpty)
				{
					return _tabForeColorSelected;
				}
				else
				{
					return ForeColor;
				}
			}
			set
			{
				_tabForeColorSelected = value;
				OnForeColorChanged(EventArgs.Empty);
				OnStyleChanged();
			}
		}

		/// <summary>
		/// Resets the <see cref="TabForeColorSelected"/> property to its default value.
		/// </summary>
		public void ResetTabForeColorSelected()
		{
			_tabForeColorSelected = Color.Empty;
			OnForeColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Determines whether to persist the <see cref="TabForeColorSelected"/> property.
		/// </summary>
		/// <returns>True if the <see cref="TabForeColorSelected"/> property should be persisted; otherwise False.</returns>
		protected internal bool ShouldSerializeTabForeColorSelected()
		{
			return (!_tabForeColorSelected.IsEmpty);
		}

		/// <summary>
		/// Gets a value indicating whether the tab is currently hot-tracked.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool IsHot
		{
			get
			{
				// Hot and pressed state belong to the owner, which tracks the mouse over the tab
				// strip; without an owner both are false.
				return (Owner != null && Owner.IsPageHot(this));
			}
		}

		/// <summary>
		/// Gets a value indicating whether the tab is currently pressed.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool IsPressed
		{
			get
			{
				return (Owner != null && Owner.IsPagePressed(this));
			}
		}

		#endregion

		#region ** methods

		/// <summary>
		/// Floats the page.
		/// </summary>
		public void Float()
		{
			// Each Float overload delegates to the parent C1DockingTab and does nothing when the
			// parent is something else, such as an AutoHidePanel.
			var targetDockingTab = Parent as C1DockingTab;
			if (targetDockingTab != null)
			{
				targetDockingTab.Float(this);
			}
		}

		/// <summary>
		/// Floats the page at the specified position.
		/// </summary>
		/// <param name="position"></param>
		public void Float(Point position)
		{
			var targetDockingTab = Parent as C1DockingTab;
			if (targetDockingTab != null)
			{
				targetDockingTab.Float(this, position);
			}
		}

		/// <summary>
		/// Floats the page at the specified position.
		/// </summary>
		/// <param name="x">The X coordinate of the position.</param>
		/// <param name="y">The Y coordinate of the position.</param>
		public void Float(int x, int y)
		{
			var targetDockingTab = Parent as C1DockingTab;
			if (targetDockingTab != null)
			{
				targetDockingTab.Float(this, new Point(x, y));
			}
		}

		/// <summary>
		/// Docks to another page on same or other C1DockingTab.
		/// </summary>
		/// <param name="targetPage"></param>
		public void DockTo(C1DockingTabPage targetPage)
		{
			// Inserts this page right after targetPage. When the target is last, the page is
			// appended instead. For example, with 3 tabs a target at index 2 uses Add and a target
			// at index 0 uses Insert(1).
			if (targetPage != null)
			{
				if (targetPage.Parent is C1DockingTab && this.Parent is C1DockingTab)
				{
					C1DockingTab targetTabControl = (C1DockingTab)(targetPage.Parent);
					C1DockingTab sourceTabControl = (C1DockingTab)(this.Parent);
					int targetIndex = targetTabControl.TabPages.IndexOf(targetPage);
					if (targetIndex == targetTabControl.TabCount - 1)
					{
						targetTabControl.TabPages.Add(this);
					}
					else
					{
						targetTabControl.TabPages.Insert(targetIndex + 1, this);
					}
					// If the move leaves the source tab control empty and it sits on a
					// FloatingDockForm, that form is closed.
					if (sourceTabControl.TabCount == 0)
					{
						if (sourceTabControl.Parent is FloatingDockForm)
						{
							((FloatingDockForm)(sourceTabControl.Parent)).Close();
						}
					}
				}
			}
		}

		/// <summary>
		/// Docks to another C1DockingTab object.
		/// </summary>
		public void DockTo(C1DockingTab targetDockingTab)
		{
			// The page always lands at index 0 of the target tab control, and the same
			// empty-floating-form cleanup follows.
			if (targetDockingTab != null)
			{
				if (this.Parent is C1DockingTab)
				{
					C1DockingTab targetTabControl = targetDockingTab;
					C1DockingTab sourceTabControl = (C1DockingTab)(this.Parent);
					targetTabControl.TabPages.Insert(0, this);
					if (sourceTabControl.TabCount == 0)
					{
						if (sourceTabControl.Parent is FloatingDockForm)
						{
							((FloatingDockForm)(sourceTabControl.Parent)).Close();
						}
					}
				}
			}
		}

		#endregion

		#endregion

		#region ** internals

		/// <summary>
		/// True when neither the page nor its owner has a ForeColor to persist.
		/// </summary>
		internal bool IsForeColorDefault
		{
			get
			{
				return !ResourceHelper.ShouldSerializeForeColor(this) && !ResourceHelper.ShouldSerializeForeColor(this.Owner);
			}
		}

		internal bool IsTabForeColorDefault
		{
			get
			{
				return (!ShouldSerializeTabForeColor() && IsForeColorDefault);
			}
		}

		internal bool IsTabForeColorSelectedDefault
		{
			get
			{
				// Default only when no selected fore color is set, the effective value equals
				// ForeColor, and ForeColor itself is default.
				if (ShouldSerializeTabForeColorSelected())
				{
					return false;
				}
				if (!TabForeColorSelected.Equals(ForeColor))
				{
					return false;
				}
				return IsForeColorDefault;
			}
		}

		internal Rectangle TabRect
		{
			get { return _tabRect; }
			set { _tabRect = value; }
		}

		internal Rectangle ImageRect
		{
			get { return _imgRect; }
			set { _imgRect = value; }
		}

		internal Rectangle TextRect
		{
			get { return _txtRect; }
			set { _txtRect = value; }
		}

		internal Rectangle CaptionTrailRect
		{
			get { return _captionTrailRect; }
		}

		/// <summary>
		/// The tab close box shows on every page in AllPages mode and only on the selected page in
		/// ActivePage mode; other modes give false here.
		/// </summary>
		internal bool CanShowCloseBox
		{
			get
			{
				return Owner != null &&
					Owner.CanCloseTabs &&
					(Owner.CloseBox == CloseBoxPositionEnum.AllPages
						|| Owner.CloseBox == CloseBoxPositionEnum.ActivePage && IsSelected);
			}
		}

		/// <summary>
		/// The caption close button needs a laid-out caption rectangle. While the owner is locked,
		/// it also needs the Mouseover close-box mode.
		/// </summary>
		internal bool CloseButtonVisible
		{
			get
			{
				return (Owner != null && Owner.CanCloseTabs
					&& (!Owner.IsLocked || Owner.CloseBox == CloseBoxPositionEnum.Mouseover)
					&& !CloseCaptionRect.IsEmpty);
			}
		}

		internal Rectangle CaptionRect
		{
			get { return _captionRect; }
		}

		internal Rectangle CaptionTextRect
		{
			get { return _captionTextRect; }
		}

		internal Rectangle PinRect
		{
			get { return _pinRect; }
		}

		internal Rectangle CloseCaptionRect
		{
			get { return _closeRectCaption; }
		}

		internal Rectangle CloseTabRect
		{
			get { return _closeRectTab; }
			set { _closeRectTab = value; }
		}

		internal Rectangle ListRect
		{
			get { return _listRect; }
		}

		internal C1DockingTabPages OwnerPages
		{
			get { return _pages; }
			set { _pages = value; }
		}

		internal int Row
		{
			get { return _row; }
			set { _row = value; }
		}

		internal bool CloseButtonCaption
		{
			get { return _closeButtonCaption; }
			set
			{
				_closeButtonCaption = value;
				this.UpdateCaptionLayout();
				this.PerformLayout();
				this.Invalidate();
			}
		}

		internal bool ListButton
		{
			get { return _listButton; }
			set
			{
				_listButton = value;
				this.UpdateCaptionLayout();
				this.PerformLayout();
				this.Invalidate();
			}
		}

		internal PinButtonStyle PinButton
		{
			get { return _pinButton; }
			set
			{
				_pinButton = value;
				this.UpdateCaptionLayout();
				this.PerformLayout();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Stored in the owner's DragAll flag, so it is shared by all pages of the same tab
		/// control. It reads false without a pages collection.
		/// </summary>
		internal bool DragArmed
		{
			get
			{
				if (_pages == null)
				{
					return false;
				}
				return _pages.DockingTab.DragAll;
			}
			set
			{
				if (_pages != null)
				{
					_pages.DockingTab.DragAll = value;
				}
			}
		}

		/// <summary>
		/// The docking managers for this control are asked once per press. OnMouseDown resets the
		/// cache.
		/// </summary>
		internal bool CanDrag()
		{
			if (!_canDrag.HasValue)
			{
				_canDrag = new bool?(DockingManagerList.GetManagersForControl(this).NotifyDragging(this.Owner, this));
			}
			return _canDrag.Value;
		}

		/// <summary>
		/// The pages collection's tab control wins over the parent, and a parent that is not a
		/// C1DockingTab, such as an AutoHidePanel, gives null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1DockingTab Owner
		{
			get
			{
				if (_pages != null)
				{
					return _pages.DockingTab;
				}
				if (this.Parent is C1DockingTab)
				{
					return (C1DockingTab)this.Parent;
				}
				return null;
			}
		}

		/// <summary>
		/// Dereferences Owner, so callers need an attached page; OnPaintBackground catches the
		/// resulting NullReferenceException.
		/// </summary>
		internal IDockingTabPageRenderer Renderer
		{
			get
			{
				return Owner.ThemeRenderer.TabPageRenderer;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int CaptionHeight
		{
			get { return _captionHeight; }
		}

		internal bool MissIt
		{
			get { return _missIt; }
			set { _missIt = value; }
		}

		internal bool Pending
		{
			get { return _pending; }
			set { _pending = value; }
		}

		#endregion

		#region ** overrides

		/// <summary>
		/// Disposes the control.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// On managed disposal, the page marks itself as disposing and gives up active-control
			// status. It then unhooks the form events and leaves its pages collection before the
			// base control is disposed.
			if (disposing)
			{
				_disposing = true;
				ReleaseActiveControl();
				ClearFormEvents(_form);
				if (_pages != null)
				{
					if (_pages.Contains(this))
					{
						_pages.Remove(this);
					}
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Child collection that throws when a C1DockingTabPage is added inside another tab page.
		/// </summary>
		private class TabPageControlCollection : ControlCollection
		{
			public TabPageControlCollection(C1DockingTabPage owner)
				: base(owner)
			{
			}

			public override void Add(Control value)
			{
				if (value is C1DockingTabPage)
				{
					throw new ArgumentException(Strings.DockingTabTabPageOnTabPage);
				}
				base.Add(value);
			}
		}

		/// <summary>
		/// AutoHide is passed to the renderer as the pin button's auto-hide state, Hidden
		/// suppresses the list button in layout, and None omits the pin button.
		/// </summary>
		internal enum PinButtonStyle
		{
			AutoHide = 0,
			Hidden = 1,
			None = 2,
		}

		/// <summary>
		/// Creates an instance of the <see cref="ControlCollection"/> class for the control.
		/// </summary>
		/// <returns>An instance of the <see cref="ControlCollection"/> class.</returns>
		protected override Control.ControlCollection CreateControlsInstance()
		{
			return new TabPageControlCollection(this);
		}

		/// <summary>
		/// A null parent, which happens on removal, is allowed; any other parent type than
		/// C1DockingTab or AutoHidePanel throws. The page also takes over the parent's wait cursor.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			if (this.Parent != null)
			{
				if (!(this.Parent is C1DockingTab) && !(this.Parent is AutoHidePanel))
				{
					throw new ArgumentException(Strings.TabPageNotOnDockingTab);
				}
				this.UseWaitCursor = this.Parent.UseWaitCursor;
				UpdateCaptionLayout();
				Invalidate();
			}
			base.OnParentChanged(e);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			OnStyleChanged();
		}

		/// <summary>
		/// Handles base.FontChanged event and updates control's caption.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnFontChanged(EventArgs e)
		{
			// Without an owner, or while the owner is slide-parenting, the change is dropped
			// entirely, including the base FontChanged notification.
			if (Owner != null && !Owner.IsSlideParenting)
			{
				base.Invalidate();
				base.OnFontChanged(e);
				this.PerformLayout();
			}
		}

		/// <summary>
		/// The caption height plus the caption's bottom margin come off the top, then the padding
		/// is removed. For example, base (0,0,200,150) with caption height 23, bottom margin 2 and
		/// Padding.Left 3 gives (3,25,197,125).
		/// </summary>
		public override Rectangle DisplayRectangle
		{
			get
			{
				// Display area must be reduced by caption height if caption visible.
				Rectangle r = base.DisplayRectangle;

				if (this.CaptionVisible && this._captionHeight > 0)
				{
					var m = this.CaptionMargins;
					r.Height -= this._captionHeight + m.Bottom;
					r.Y += this._captionHeight + m.Bottom;
				}
				if (base.Padding.Left > 0)
				{
					r.X = r.X + this.Padding.Left;
					r.Width = r.Width - this.Padding.Left;
				}
				if (base.Padding.Top > 0)
				{
					r.Y = r.Y + this.Padding.Top;
					r.Height = r.Height - this.Padding.Top;
				}
				if (base.Padding.Bottom > 0)
				{
					r.Height = r.Height - this.Padding.Bottom;
				}
				if (base.Padding.Right > 0)
				{
					r.Width = r.Width - this.Padding.Right;
				}
				return r;
			}
		}

		/// <summary>
		/// On handle creation updates control's caption if caption is visible.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			UpdateCaptionLayout();
		}

		/// <summary>
		/// Paints the caption area of the page.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Each caption part is drawn only when it is laid out and intersects the clip
			// rectangle, so partial invalidations repaint only the affected button.
			if (CaptionVisible && _captionHeight > 0 && !_captionRect.IsEmpty)
			{
				if (e.ClipRectangle.IntersectsWith(_captionRect))
				{
					Renderer.DrawTabCaption(Owner, e.Graphics, this, this.ContainsFocus);
				}
				if (_closeButtonCaption)
				{
					if (!_closeRectCaption.IsEmpty && e.ClipRectangle.IntersectsWith(_closeRectCaption) && this.CloseButtonVisible)
					{
						Renderer.DrawCloseButtonOnCaption(Owner, e.Graphics, this, _closePressed, _closeOver, this.ContainsFocus);
					}
				}
				if (_pinButton != PinButtonStyle.None && !_pinRect.IsEmpty)
				{
					if (e.ClipRectangle.IntersectsWith(_pinRect))
					{
						Renderer.DrawPinButton(Owner, e.Graphics, this, _pinPressed, _pinOver, _pinButton == PinButtonStyle.AutoHide, this.ContainsFocus);
					}
				}
				if (_listButton && !_listRect.IsEmpty)
				{
					if (e.ClipRectangle.IntersectsWith(_listRect))
					{
						Renderer.DrawListButtonOnCaption(Owner, e.Graphics, this, _listPressed, _listOver, this.ContainsFocus);
					}
				}
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			_clientRectangle = this.ClientRectangle;
			if (e.ClipRectangle.IntersectsWith(_clientRectangle))
			{
				// With no owner, Renderer throws NullReferenceException; it is caught and the
				// default background is painted. A true return from the renderer means it has
				// painted the background.
				try
				{
					if (Renderer.DrawPageBackground(this, e.Graphics, _clientRectangle))
					{
						return;
					}
				}
				catch (NullReferenceException)
				{
				}
			}
			base.OnPaintBackground(e);
		}

		/// <summary>
		/// When the owner is locked, arrow keys count as input keys so OnKeyDown receives them. Alt
		/// combinations do not, so the form's handling sees them.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			if (Owner == null || !Owner.IsLocked)
			{
				return base.IsInputKey(keyData);
			}
			if ((keyData & Keys.Alt) == Keys.Alt)
			{
				// allow Alt-Left/Right keys to pass through
				return false;
			}
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
					return true;
				default:
					return base.IsInputKey(keyData);
			}
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			// The styled parent rebuilds its style descriptor so that color changes on the page
			// reach the tab rendering.
			var styledParent = this.Parent as IC1StyledControl;
			if (styledParent != null)
			{
				styledParent.RecreateStyleDescriptor();
			}
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			var styledParent = this.Parent as IC1StyledControl;
			if (styledParent != null)
			{
				styledParent.RecreateStyleDescriptor();
			}
		}

		/// <summary>
		/// Returns the nearest later visible tab, or index itself when there is none. For example,
		/// with tabs [visible, hidden, visible], index 0 gives 2 and index 2 gives 2.
		/// </summary>
		private int GetIndexOfNextVisibleTab(int index)
		{
			if (index >= Owner.TabPages.Count)
			{
				return index;
			}
			for (int i = index + 1; i < Owner.TabPages.Count; i++)
			{
				if (Owner.TabPages[i].TabVisible)
				{
					return i;
				}
			}
			return index;
		}

		/// <summary>
		/// Mirror of the next-visible search. Index 0, or no earlier visible tab, returns index
		/// unchanged.
		/// </summary>
		private int GetIndextOfPreviousVisibleTab(int index)
		{
			if (index == 0)
			{
				return index;
			}
			for (int i = index - 1; i >= 0; i--)
			{
				if (Owner.TabPages[i].TabVisible)
				{
					return i;
				}
			}
			return index;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Keys are processed only while the page itself has focus, not one of its children.
			if (Owner == null || !this.Focused)
			{
				return;
			}
			int index = Owner.SelectedIndex;
			switch (e.KeyCode)
			{
				case Keys.Left:
					if (Owner.IsHorizontal)
					{
						// Left and Right skip hidden tabs and swap direction under right-to-left
						// layout; both act only on horizontal tab strips.
						index = Owner.IsRightToLeftLayout ? GetIndexOfNextVisibleTab(Owner.SelectedIndex) : GetIndextOfPreviousVisibleTab(Owner.SelectedIndex);
					}
					break;
				case Keys.Up:
					// Up and Down step by one without skipping hidden tabs, and only on vertical
					// strips.
					if (Owner.SelectedIndex > 0 && !Owner.IsHorizontal)
					{
						index--;
					}
					break;
				case Keys.Right:
					if (Owner.IsHorizontal)
					{
						index = Owner.IsRightToLeftLayout ? GetIndextOfPreviousVisibleTab(Owner.SelectedIndex) : GetIndexOfNextVisibleTab(Owner.SelectedIndex);
					}
					break;
				case Keys.Down:
					if (Owner.SelectedIndex < Owner.TabCount - 1 && !Owner.IsHorizontal)
					{
						index++;
					}
					break;
				case Keys.F2:
					if (!e.Handled && Owner.SelectedIndex == index && Owner.CanRenameSelectedTab)
					{
						Owner.BeginRenameTab();
					}
					break;
				default:
					// Other keys go to the base handler unmarked and return early.
					base.OnKeyDown(e);
					return;
			}
			// A selection change scrolls the new tab into view and moves focus to it.
			if (Owner.SelectedIndex != index)
			{
				Owner.SelectedIndex = index;
				Owner.ScrollToSelectedTab();
				if (Owner.SelectedTab != null)
				{
					Owner.SelectedTab.Focus();
				}
			}
			// Arrow and F2 keys are marked handled even when the selection was already at an edge.
			e.Handled = true;
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Starts drag if left mouse button is pressed and mouse is over caption area or pressed close button.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The drag answer and the pending-press flag are reset for each new press.
			_canDrag = null;
			_mouseDownUnhandled = true;
			try
			{
				_start = Point.Empty;
				// Only presses on the caption outside design mode and with no drag armed go
				// through button and drag handling; every other press just focuses the tab.
				if (_captionRect.Contains(e.X, e.Y) && !DragArmed && !DesignMode)
				{
					if (_pages != null)
					{
						_pages.DockingTab.ShowOnlyPage(this);
					}

					// Priority is close, then pin, then list; a press on none of them may arm a
					// drag.
					if (_closeOver)
					{
						_closePressed = true;
					}
					else if (_pinOver)
					{
						_pinPressed = true;
					}
					else if (_listOver)
					{
						_listPressed = true;
					}
					else
					{
						C1DockingTab tabControl = this.Parent as C1DockingTab;
						// A drag is armed only when the parent tab control is locked, docking and
						// allowed to float, and the start point is recorded for the threshold
						// test.
						if (tabControl != null && tabControl.IsLocked && tabControl.IsDocking && tabControl.ParentAllowsFloat)
						{
							_start = new Point(e.X, e.Y);
							DragArmed = true;
						}
					}
					if (_pinPressed || _closePressed || _listPressed)
					{
						// If the page cannot take focus, the press is discarded and the method
						// returns before FocusTab, though the finally block still calls the base
						// handler.
						if (!CanTakeFocus())
						{
							_pinPressed = _closePressed = _listPressed = false;
							return;
						}
					}
					if (_pinPressed)
					{
						Invalidate(_pinRect);
					}
					if (_listPressed)
					{
						Invalidate(_listRect);
					}
					if (_closePressed)
					{
						Invalidate(_closeRectCaption);
					}
					FocusTab();
				}
				else
				{
					FocusTab();
				}
			}
			finally
			{
				base.OnMouseDown(e);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// A drag starts once the mouse moves more than 5 pixels on either axis. For example, a
			// start at (10,10) and a move to (16,10) starts it, while (15,10) does not.
			var beginDrag = _start != Point.Empty;
			if (beginDrag)
			{
				beginDrag = Math.Abs(e.X - _start.X) > 5 || Math.Abs(e.Y - _start.Y) > 5;
			}
			if (beginDrag && DragArmed && CanDrag())
			{
				// Clearing the start point makes the drag begin only once per press.
				_start = Point.Empty;
				((C1DockingTab)Parent).StartDrag(e);
			}
			else
			{
				ProcessMouseCloseOptions(e);
				ProcessMousePinOrDropdown(e);
				base.OnMouseMove(e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			_mouseDownUnhandled = false;
			// Any armed drag state on the owner is reset on release, whether or not a drag began.
			if (DragArmed)
			{
				((C1DockingTab)Parent).ResetDragState();
			}

			// Only the left button runs a command, but every release clears the pressed, hover and
			// drag state.
			if (e.Button == MouseButtons.Left)
			{
				ProcessCommand();
			}
			ReleaseCommand();
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Runs each command whose button is both pressed and still hovered. It is called from
		/// OnMouseUp and, for a press not yet handled, from OnGotFocus.
		/// </summary>
		private void ProcessCommand()
		{
			_mouseDownUnhandled = false;
			if (_pinPressed && _pinOver)
			{
				PerformPin();
			}
			if (_closePressed && _closeOver)
			{
				ClickCloseButton();
			}
			if (_listPressed && _listOver)
			{
				PerformList();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			// Leaving the control drops hover and press state so a later release elsewhere cannot
			// fire a button.
			ClearMouseCommand();
			base.OnMouseLeave(e);
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			UpdateCaptionLayout();
			base.OnLayout(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			// The caption look depends on ContainsFocus through GetCaptionState, so focus entering
			// or leaving the page repaints it.
			Invalidate(_captionRect);
			RefreshLayout();
			base.OnLeave(e);
		}

		protected override void OnEnter(EventArgs e)
		{
			Invalidate(_captionRect);
			RefreshLayout();
			base.OnEnter(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			if (Owner != null)
			{
				// The owner redraws this page's tab so its focus cue follows the page's focus.
				Owner.Invalidate(_tabRect);
			}
			base.OnGotFocus(e);
			// A press that is still pending when focus arrives has its pressed-and-hovered
			// commands run now.
			if (_mouseDownUnhandled)
			{
				ProcessCommand();
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			if (Owner != null)
			{
				Owner.Invalidate(_tabRect);
			}
			base.OnLostFocus(e);
		}

		protected override void SetVisibleCore(bool value)
		{
			// While the owner is locked, showing a page selects it. Hiding the selected page moves
			// the selection to the next tab, or the previous one when it is last; for example,
			// with 4 tabs, hiding index 3 selects 2 and hiding index 1 selects 2.
			if (this.Owner != null && this.Owner.IsLocked)
			{
				if (value)
				{
					if (Owner.SelectedTab != this)
					{
						Owner.SelectedTab = this;
					}
				}
				else
				{
					if (Owner.SelectedTab == this)
					{
						var offset = Owner.SelectedIndex == Owner.TabCount - 1 ? -1 : 1;
						Owner.SelectedIndex += offset;
					}
				}
			}
			base.SetVisibleCore(value);
		}

		protected override void OnParentRightToLeftChanged(EventArgs e)
		{
			UpdateCaptionLayout();
			PerformLayout();
			Invalidate();
			base.OnParentRightToLeftChanged(e);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Resizing the page moves the caption buttons, so the caption is relaid out.
			OnParentResized();
		}

		protected override void OnTextChanged(System.EventArgs e)
		{
			base.OnTextChanged(e);
			// CaptionTextChanged is also raised while the caption still follows Text.
			if (_caption == string.Empty)
			{
				OnCaptionTextChanged(e);
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (this.Visible)
			{
				Form form = this.FindForm();
				// Activation events are rehooked only when the page becomes visible on a different
				// form.
				if ((_form != form) && (_form != form))
				{
					// Label positions are captured before the relayout and written back after it,
					// which undoes any move of direct child labels by RefreshLayout.
					var oldValuesDic = new Dictionary<Control, Point>();
					SaveLabelLocations(oldValuesDic);
					ClearFormEvents(_form);
					_form = form;
					HookFormEvents(_form);
					this.RefreshLayout();
					RestoreLabelLocations(oldValuesDic);
				}
			}
		}

		#endregion

		#region ** events handlers

		/// <summary>
		/// Raises the <see cref="TabClick"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnTabClick(EventArgs e)
		{
			if (TabClick != null)
			{
				TabClick(this, e);
			}
		}

		/// <summary>
		/// Handlers may set Cancel to keep the page open; protected internal so the owning tab
		/// control can raise it.
		/// </summary>
		protected internal virtual void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if (Closing != null)
			{
				Closing(this, e);
			}
		}

		protected internal virtual void OnClosed(EventArgs e)
		{
			if (Closed != null)
			{
				Closed(this, e);
			}
		}

		protected virtual void OnToolTipTextChanged(EventArgs e)
		{
			if (_toolTipTextChangedEvent != null)
			{
				_toolTipTextChangedEvent(this, e);
			}
		}

		protected virtual void OnCaptionTextChanged(EventArgs e)
		{
			if (_captionTextChangedEvent != null)
			{
				_captionTextChangedEvent(this, e);
			}
		}

		protected virtual void OnTabVisibleChanged(EventArgs e)
		{
			if (_tabVisibleChangedEvent != null)
			{
				_tabVisibleChangedEvent(this, e);
			}
		}

		#endregion

		#region ** internal utilites

		/// <summary>
		/// Only direct child labels are recorded. The dictionary must not already hold them,
		/// because Add throws on duplicate keys.
		/// </summary>
		internal void SaveLabelLocations(Dictionary<Control, Point> labelDictionary)
		{
			foreach (Control c in this.Controls)
			{
				if (c is Label)
				{
					labelDictionary.Add(c, c.Location);
				}
			}
		}

		internal void RestoreLabelLocations(Dictionary<Control, Point> labelDictionary)
		{
			foreach (KeyValuePair<Control, Point> kvp in labelDictionary)
			{
				kvp.Key.Location = kvp.Value;
			}
		}

		private void ClearFormEvents(Form form)
		{
			if (form != null)
			{
				// Removal with a fresh delegate works because delegates compare equal by target
				// and method. A null form is ignored.
				form.Activated -= new EventHandler(this.OnFormActiveChanged);
				form.Deactivate -= new EventHandler(this.OnFormActiveChanged);
			}
		}

		private void HookFormEvents(Form form)
		{
			if (form != null)
			{
				form.Activated += new EventHandler(this.OnFormActiveChanged);
				form.Deactivate += new EventHandler(this.OnFormActiveChanged);
			}
		}

		private void OnFormActiveChanged(object sender, EventArgs e)
		{
			this.RefreshLayout();
		}

		/// <summary>
		/// Disabled takes priority over focus, and Active requires focus somewhere inside the page.
		/// </summary>
		internal CaptionState GetCaptionState()
		{
			if (!this.Enabled)
			{
				return CaptionState.Disabled;
			}
			if (!this.ContainsFocus)
			{
				return CaptionState.Inactive;
			}
			return CaptionState.Active;
		}

		internal void RefreshLayout()
		{
			this.PerformLayout();
			this.Invalidate();
		}

		internal void RaiseTabClick()
		{
			OnTabClick(EventArgs.Empty);
		}

		internal void FocusTab()
		{
			// The page itself is focused when the owner lets tabs take focus. Otherwise focus goes
			// to the first tab-stop child, searching forward through nested controls with wrap.
			if ((Parent is C1DockingTab) && ((C1DockingTab)(Parent)).TabsCanFocus)
			{
				this.Focus();
			}
			else
			{
				this.SelectNextControl(this, true, true, true, true);
			}
		}

		/// <summary>
		/// Skipped in design mode. It removes the page through the root docking tab's
		/// RemoveClosedPage and clears the form's ActiveControl when focus is on or inside this
		/// page. Any exception is swallowed.
		/// </summary>
		internal void ReleaseActiveControl()
		{
			if (DesignMode)
			{
				return;
			}
			try
			{
				if (Owner != null)
				{
					Owner.RootCreatorDockingTab.RemoveClosedPage(this);
				}
				Form form = this.FindForm();
				if (form != null && form.ActiveControl != null)
				{
					if (form.ActiveControl == this || this.Contains(form.ActiveControl))
					{
						form.ActiveControl = null;
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// The owner sizes and positions the tab one part at a time through these setters.
		/// </summary>
		internal void SetTabWidth(int width)
		{
			this._tabRect.Width = width;
		}

		internal void SetTabHeight(int height)
		{
			this._tabRect.Height = height;
		}

		internal void SetTabLocation(Point location)
		{
			this._tabRect.Location = location;
		}

		/// <summary>
		/// With themes, the font of the taller of the Inactive and Active caption styles is used,
		/// so the measured size does not change with focus. Width is capped at 1024 and both sides
		/// are rounded to whole pixels.
		/// </summary>
		private Size CalculateTextBoundsSize(string text, Graphics g)
		{
			var state = GetCaptionState();
			Font drFont;
			if (Owner == null || !Owner.UseThemes)
			{
				drFont = this.Font;
			}
			else
			{
				var infiniteStyle = Owner.DockingStyle.Caption[CaptionState.Inactive];
				var activeStyle = Owner.DockingStyle.Caption[CaptionState.Active];
				drFont = (infiniteStyle.Font.Height > activeStyle.Font.Height) ? infiniteStyle.Font : activeStyle.Font;
			}
			var sizeF = g.MeasureString(text, drFont, 1024, DockResources.TypographicFormat);
			return new Size((int)Math.Round(sizeF.Width), (int)Math.Round(sizeF.Height));
		}

		private Padding TextBoundsMargins
		{
			get
			{
				// Default is 2 pixels on every side; with themes, it comes from the caption
				// style's Padding.
				Padding captionInnerMargins = new Padding(2);
				if (Owner != null && Owner.UseThemes)
				{
					captionInnerMargins = Owner.DockingStyle.Caption.Padding;
				}
				return captionInnerMargins;
			}
		}

		private Padding CaptionMargins
		{
			get
			{
				// Default is 2 pixels on every side; with themes, it comes from the caption
				// style's Margin.
				Padding captionRectMargins = new Padding(2);
				if (Owner != null && Owner.UseThemes)
				{
					captionRectMargins = Owner.DockingStyle.Caption.Margin;
				}
				return captionRectMargins;
			}
		}

		private void UpdateCaptionLayout()
		{
			bool captionsAreHidden = false;
			bool rightToLeft = false;
			Graphics g = null;
			// With a handle and a ready owner, text is measured on the page's own Graphics and the
			// floating and right-to-left state is read. Otherwise a screen Graphics is used and
			// the caption is laid out as unhidden, left to right.
			if (Owner != null && !Owner.IsInitializing && !Owner.IsDisposing && !_disposing && IsHandleCreated)
			{
				g = CreateGraphics();
				captionsAreHidden = (this.Parent is C1DockingTab && ((C1DockingTab)Parent).Floating);
				rightToLeft = Owner.IsRightToLeftLayout;
			}
			else
			{
				g = Graphics.FromHwnd(IntPtr.Zero);
			}

			// The line height is measured from a fixed string, so the caption height does not
			// depend on the current Text; Text's width is used only for the trail rectangle.
			int lineHeight = this.CalculateTextBoundsSize(Strings.TextForVertMenuPadding, g).Height;
			Size textSize = this.CalculateTextBoundsSize(Text, g);
			g.Dispose();

			Padding textBoundsMargins = TextBoundsMargins;
			Padding captionMargins = CaptionMargins;
			// For example, line height 15 with 2-pixel margins gives 15 + 4 + 4 = 23.
			int captHeight = lineHeight + 4 + textBoundsMargins.Vertical;
			// The caption and button rectangles are cleared first, so they stay empty when no
			// caption shows; the text and trail rectangles are written only in the visible branch.
			_captionHeight = 0;
			_captionRect = Rectangle.Empty;
			_closeRectCaption = Rectangle.Empty;
			_pinRect = Rectangle.Empty;
			_listRect = Rectangle.Empty;
			if (CaptionVisible && !captionsAreHidden)
			{
				_captionRect = new Rectangle(
					captionMargins.Left,
					0,
					Width - captionMargins.Horizontal,
					captHeight
				);
				// The caption height is taken before the rectangle is shrunk and shifted. For
				// example, with width 200 and 2-pixel margins, the caption becomes (2,2,196,21)
				// and the height is 23.
				_captionHeight = _captionRect.Bottom;
				_captionRect.Height -= 2;
				_captionRect.Y += captionMargins.Top;

				_captionTextRect = _captionRect;
				_captionTextRect = new Rectangle(
					_captionTextRect.Left + textBoundsMargins.Left,
					_captionTextRect.Top + textBoundsMargins.Top,
					_captionTextRect.Width - textBoundsMargins.Horizontal,
					_captionTextRect.Height - textBoundsMargins.Vertical
				);

				int h = _captionRect.Height;
				// captionOffset starts at the trailing text margin and grows by one step for each
				// placed button. In the example, size = 21 - 4 = 17, step = 19, and the offset
				// starts at 2.
				int captionOffset = rightToLeft ? textBoundsMargins.Left : textBoundsMargins.Right;
				int size = h - textBoundsMargins.Horizontal;
				int step = size + (rightToLeft ? textBoundsMargins.Left : textBoundsMargins.Right);

				if (_closeButtonCaption)
				{
					if (!rightToLeft)
					{
						// In the example, the close button is at 198 - 17 - 2 = 179, then deflated
						// to (180,5,15,15), and the offset becomes 21.
						_closeRectCaption = new Rectangle(_captionRect.Right - size - textBoundsMargins.Right, _captionTextRect.Top, size, size);
					}
					else
					{
						_closeRectCaption = new Rectangle(_captionRect.Left + textBoundsMargins.Left, _captionTextRect.Top, size, size);
					}
					_closeRectCaption.Inflate(-1, -1);
					captionOffset += step;
				}
				if (_pinButton != PinButtonStyle.None)
				{
					if (!rightToLeft)
					{
						// Each later button sits one step further from the trailing edge. In the
						// example the pin is at 198 - 17 - 21 = 160, deflated to (161,5,15,15),
						// and the offset becomes 40.
						_pinRect = new Rectangle(_captionRect.Right - size - captionOffset, _captionTextRect.Top, size, size);
					}
					else
					{
						_pinRect = new Rectangle(_captionRect.Left + captionOffset, _captionTextRect.Top, size, size);
					}
					_pinRect.Inflate(-1, -1);
					captionOffset += step;
				}
				// The list button is left out when the pin style is Hidden.
				if (_listButton && _pinButton != PinButtonStyle.Hidden)
				{
					if (!rightToLeft)
					{
						_listRect = new Rectangle(_captionRect.Right - size - captionOffset, _captionTextRect.Top, size, size);
					}
					else
					{
						_listRect = new Rectangle(_captionRect.Left + captionOffset, _captionTextRect.Top, size, size);
					}
					_listRect.Inflate(-1, -1);
					captionOffset += step;
				}

				// In the example, the text area (4,4,192,17) shrinks to width 152. Under
				// right-to-left layout it also moves right, past the buttons on the left side.
				_captionTextRect.Width -= captionOffset; // offset from right end of caption
				if (rightToLeft)
				{
					_captionTextRect.X += captionOffset;
				}

				// The trail rectangle covers the caption text area beyond the measured text plus
				// both text margins.
				if (!rightToLeft)
				{
					_captionTrailRect = new Rectangle(
						_captionTextRect.Left + textBoundsMargins.Horizontal + textSize.Width,
						_captionTextRect.Top,
						_captionTextRect.Width - textBoundsMargins.Horizontal - textSize.Width,
						_captionTextRect.Height
					);
				}
				else
				{
					_captionTrailRect = new Rectangle(
						_captionTextRect.Left + textBoundsMargins.Left,
						_captionTextRect.Top,
						_captionTextRect.Width - textBoundsMargins.Horizontal - textSize.Width,
						_captionTextRect.Height
					);
				}

			}
		}

		private void OnParentResized()
		{
			// Runs only in design mode, or when the owner is ready, the caption shows and the
			// parent is not floating.
			bool captionsAreHidden = (this.Parent is C1DockingTab && ((C1DockingTab)Parent).Floating);
			if (DesignMode || (Owner != null && !Owner.IsInitializing && CaptionVisible && !captionsAreHidden))
			{
				UpdateCaptionLayout();
				this.Invalidate(_captionRect);
			}
		}

		private void OnStyleChanged()
		{
			// Any appearance change relays out the owner's tabs; without an owner it does nothing.
			if (Owner != null)
			{
				Owner.RefreshLayout(false, false);
			}
		}

		#endregion

		#region IDockingTabPage Members

		/// <summary>
		/// Explicit interface members give the renderer read-only access to the page's state and
		/// caption geometry.
		/// </summary>
		bool IDockingTabPage.Enabled
		{
			get { return this.Enabled; }
		}

		bool IDockingTabPage.Selected
		{
			get { return this.IsSelected; }
		}

		bool IDockingTabPage.HotTab
		{
			get { return this.IsHot; }
		}

		bool IDockingTabPage.PressedTab
		{
			get { return this.IsPressed; }
		}

		Rectangle IDockingTabPage.PinRect
		{
			get { return this.PinRect; }
		}

		Rectangle IDockingTabPage.CaptionRect
		{
			get { return this.CaptionRect; }
		}

		Rectangle IDockingTabPage.CaptionTextRect
		{
			get { return this.CaptionTextRect; }
		}

		Rectangle IDockingTabPage.TabRect
		{
			get { return this.TabRect; }
		}

		string IDockingTabPage.CaptionText
		{
			get
			{
				return this.CaptionText;
			}
		}

		#endregion

		#region ** mouse commands

		private void ProcessMouseCloseOptions(MouseEventArgs e)
		{
			var tempOver = _closeOver;
			// When hover on the caption close button changes, the stale press is cleared, the
			// button repaints, and the tooltip is shown or hidden. The owner's UI string is
			// preferred, with the resource string as fallback.
			_closeOver = _closeRectCaption.Contains(e.X, e.Y);
			if (tempOver != _closeOver)
			{
				_closePressed = false;
				this.Invalidate(_closeRectCaption);
				if (_closeOver)
				{
					var hintString = Strings.DockingTabCloseTooltip;
					if (Owner != null)
					{
						hintString = Owner.GetUIString(UIStringsEnum.DockingTabCloseTooltip);
					}
					TooltipWindow.ShowTooltip(Owner, _closeRectCaption, hintString);
				}
				else
				{
					TooltipWindow.HideTooltip(Owner);
				}
			}
		}

		private void ProcessMousePinOrDropdown(MouseEventArgs e)
		{
			var tempOver = _pinOver;
			// Pin and list hover are tracked on their own, each with the same
			// clear-repaint-tooltip pattern as the close button.
			_pinOver = _pinRect.Contains(e.X, e.Y);
			if (tempOver != _pinOver)
			{
				_pinPressed = false;
				this.Invalidate(_pinRect);
				if (_pinOver)
				{
					var hintString = Strings.DockingTabPinTooltip;
					if (Owner != null)
					{
						hintString = Owner.GetUIString(UIStringsEnum.DockingTabPinTooltip);
					}
					TooltipWindow.ShowTooltip(Owner, _pinRect, hintString);
				}
				else
				{
					TooltipWindow.HideTooltip(Owner);
				}
			}
			tempOver = _listOver;
			_listOver = _listRect.Contains(e.X, e.Y);
			if (tempOver != _listOver)
			{
				_listPressed = false;
				this.Invalidate(_listRect);
				if (_listOver)
				{
					var hintString = Strings.DockingTabListTooltip;
					if (Owner != null)
					{
						hintString = Owner.GetUIString(UIStringsEnum.DockingTabListTooltip);
					}
					TooltipWindow.ShowTooltip(Owner, _listRect, hintString);
				}
				else
				{
					TooltipWindow.HideTooltip(Owner);
				}
			}
		}

		private void ReleaseCommand()
		{
			// Runs after every mouse up. Only buttons that were hovered are repainted, after which
			// the tooltip hides and the drag start is cleared.
			_pinPressed = _closePressed = _listPressed = false;
			if (_closeOver)
			{
				_closeOver = false;
				this.Invalidate(_closeRectCaption);
			}
			if (_pinOver)
			{
				_pinOver = false;
				this.Invalidate(_pinRect);
			}
			if (_listOver)
			{
				_listOver = false;
				this.Invalidate(_listRect);
			}
			TooltipWindow.HideTooltip(Owner);
			_start = Point.Empty;
		}

		private void ClearMouseCommand()
		{
			// Flags are read first to choose which buttons to repaint, then all hover and press
			// state is cleared.
			if (_closeOver)
			{
				this.Invalidate(_closeRectCaption);
			}
			if (_pinOver)
			{
				this.Invalidate(_pinRect);
			}
			if (_listOver)
			{
				this.Invalidate(_listRect);
			}
			_pinPressed = _pinOver = false;
			_closePressed = _closeOver = false;
			_listPressed = _listOver = false;
			TooltipWindow.HideTooltip(Owner);
			_start = Point.Empty;
		}

		internal void ClickCloseButton()
		{
			// With Close behavior, the parent tab control closes the page, or else the pages
			// collection's tab control does. Any other behavior only hides the tab.
			if (this.CloseTabBehavior == CloseTabBehavior.Close)
			{
				if (this.Parent is C1DockingTab)
				{
					((C1DockingTab)(this.Parent)).Close(this);
					return;
				}
				if (_pages.DockingTab != null)
				{
					_pages.DockingTab.Close(this);
					return;
				}
			}
			else
			{
				TabVisible = false;
			}
		}

		private void PerformList()
		{
			C1DockingTab ownerControl = null;
			if (this.Parent is C1DockingTab)
			{
				ownerControl = (C1DockingTab)(this.Parent);
			}
			else if (_pages.DockingTab != null)
			{
				ownerControl = _pages.DockingTab;
			}
			// The list rectangle is moved by the page's Left and Top into the parent's coordinates
			// before the menu opens. For example, (142,5) on a page at (0,24) becomes (142,29).
			var dropdownRect = _listRect;
			dropdownRect.X += base.Left;
			dropdownRect.Y += base.Top;
			if (ownerControl != null)
			{
				ownerControl.TabPageList.ShowMenu(dropdownRect);
			}
		}

		private void PerformPin()
		{
			// Toggles auto-hide on the parent tab control, or on the pages collection's tab
			// control when the parent is something else.
			if (this.Parent is C1DockingTab)
			{
				((C1DockingTab)this.Parent).ToggleAutoHide();
			}
			else if (_pages.DockingTab != null)
			{
				_pages.DockingTab.ToggleAutoHide();
			}
		}

		#endregion

		#region Designer members

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetDefaultText()
		{
			// Derives Text from Name: a leading "c1" (any case) is dropped, and the part from the
			// first digit on is formatted with the page-name pattern. For example,
			// "c1DockingTabPage3" gives the suffix "3". A name without digits leaves Text alone,
			// and an empty Text falls back to 'X'.
			PropertyDescriptor pd = TypeDescriptor.GetProperties(this)["Name"];
			if (pd != null && pd.PropertyType == typeof(string))
			{
				string nm = (string)pd.GetValue(this);
				// Convert c1<control name> to <control name>
				if (nm.ToLower().StartsWith("c1"))
				{
					nm = nm.Substring(2);
				}
				var firstDigit = nm.IndexOfAny(s_digits);
				if (firstDigit >= 0)
				{
					this.Text = string.Format(Strings.DsgnPageNameFmt, nm.Substring(firstDigit, nm.Length - firstDigit));
				}
			}

			if (Text == null || Text.Length == 0)
			{
				Text = string.Format(Strings.DsgnPageNameFmt, 'X');
			}
		}

		/// <summary>
		/// ASCII digits used to find where the numeric suffix of Name starts.
		/// </summary>
		static readonly char[] s_digits = new Char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

		/// <summary>
		/// Determines whether the page can take the input focus.
		/// </summary>
		internal bool CanTakeFocus()
		{
			// A disabled page reports true without probing. Otherwise a zero-size Label is briefly
			// added and focused, and the result is whether it got focus, or true when the label
			// cannot take focus at all.
			if (!Enabled)
			{
				return true;
			}

			// The pending-press flag is cleared first so OnGotFocus will not replay the press.
			_mouseDownUnhandled = false;

			Control focusem = new Label();
			focusem.Size = new Size();
			base.Controls.Add(focusem);
			focusem.Focus();
			bool focused = focusem.Focused || !focusem.CanFocus;
			base.Controls.Remove(focusem);

			return focused;
		}
		#endregion

		#region ** close box hot state

		internal bool CloseTabOver
		{
			get
			{
				return _closeTabOver;
			}
			// Changing the state repaints only the tab's close box on the owner, and the setter
			// needs the page to have an owner.
			set
			{
				if (value != _closeTabOver)
				{
					_closeTabOver = value;
					Owner.Invalidate(_closeRectTab);
				}
			}
		}

		#endregion
	}

	#endregion
}
