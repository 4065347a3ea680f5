using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Command.Localization;
using C1.Win.Command;

namespace C1.Win.Command
{
	#region C1SelectMdiChildForm
	/// <summary>
	/// The C1SelectMdiChildForm is the dialog allows user to shows all MDI child windows with names and
	/// select one of them to activate.
	/// </summary>
	public class C1SelectMdiChildForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// ListBox shows all child windows.
		/// </summary>
		protected System.Windows.Forms.ListBox m_windowsList;
		/// <summary>
		/// Boutton OK.
		/// </summary>
		protected System.Windows.Forms.Button m_btnOK;
		/// <summary>
		/// Button Cancel.
		/// </summary>
		protected System.Windows.Forms.Button m_btnCancel;

		/// <summary>
		/// Forms correspond to items in m_windowsList.
		/// </summary>
		private Form[] _childForms;
		/// <summary>
		/// Selected form in m_windowsList.
		/// </summary>
		private Form _selectedForm;

		#region Construction, Disposing

		/// <summary>
		/// The default Constructor of C1SelectMdiChildForm.
		/// </summary>
		public C1SelectMdiChildForm()
		{
			// Localized texts are assigned after InitializeComponent, which would otherwise
			// overwrite them with its literal strings.
			InitializeComponent();
			Text = Strings.MdiWindowListTitle;
			m_btnOK.Text = Strings.DialogOK;
			m_btnCancel.Text = Strings.DialogCancel;
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#endregion Construction, Disposing

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(C1SelectMdiChildForm));
			this.m_windowsList = new System.Windows.Forms.ListBox();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_windowsList
			// 
			this.m_windowsList.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
			this.m_windowsList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_windowsList.Name = "m_windowsList";
			this.m_windowsList.Size = new System.Drawing.Size(220, 197);
			this.m_windowsList.TabIndex = 0;
			this.m_windowsList.DoubleClick += new System.EventHandler(this.OnWindowsListDoubleClick);
			this.m_windowsList.SelectedIndexChanged += new System.EventHandler(this.OnWindowsListSelectedIndexChanged);
			// 
			// m_btnOK
			// 
			this.m_btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOK.Location = new System.Drawing.Point(52, 208);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.TabIndex = 1;
			this.m_btnOK.Text = "OK";
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(132, 208);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 2;
			this.m_btnCancel.Text = "Cancel";
			// 
			// SelectMdiChildForm
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(220, 237);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.m_windowsList);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(190, 200);
			this.Name = "C1SelectMdiChildForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Window";
			this.ResumeLayout(false);

		}
		#endregion

		#region Properties

		/// <summary>
		/// Contain the forms corresponding to items in child items.
		/// </summary>
		public Form[]   ChildForms
		{
			get{return _childForms;}
			set{_childForms = value;}
		}

		/// <summary>
		/// Returns the child form the user has chosen
		/// </summary>
		public Form     SelectedForm
		{
			get{return _selectedForm;}
		}

		/// <summary>
		/// Represent the child windows list.
		/// </summary>
		public ListBox  WindowsList
		{
			get{return m_windowsList;}
		}

		/// <summary>
		/// Ok button.
		/// </summary>
		public Button   ButtonOk
		{
			get{return m_btnOK;}
		}

		/// <summary>
		/// Cancel button.
		/// </summary>
		public Button   ButtonCancel
		{
			get{return m_btnCancel;}
		}


		#endregion Properties

		#region Overrides

		/// <summary>
		/// Fill the dialog with all child windows.
		/// </summary>
		/// <param name="e">EventArgs with event information.</param>
		protected override void OnLoad(EventArgs e)
		{
			if (_childForms != null)
			{
				// Every entry must be non-null and have an MdiParent. Setting SelectedIndex also
				// raises SelectedIndexChanged, which sets _selectedForm again from the item.
				foreach (Form f in _childForms)
				{
					m_windowsList.Items.Add(new WindowItem(f));
					if (f.MdiParent.ActiveMdiChild == f)
					{
						_selectedForm = f;
						m_windowsList.SelectedIndex = m_windowsList.Items.Count - 1;
					}
				}
			}

			// The list is filled before base.OnLoad so that Load handlers already see the items.
			base.OnLoad(e);
		}

		#endregion Overrides

		#region Event Handlers

		private void OnWindowsListDoubleClick(object sender, EventArgs e)
		{
			// A double-click acts like OK and ends the dialog with that result when shown modally.
			m_btnOK.PerformClick();
		}

		private void OnWindowsListSelectedIndexChanged(object sender, EventArgs e)
		{
			WindowItem item = m_windowsList.SelectedItem as WindowItem;

			// No selection, or an item without a form, clears _selectedForm.
			if (item != null && item.Form != null)
			{
				_selectedForm = item.Form;
				return;
			}

			_selectedForm = null;
		}

		#endregion Event Handlers

		#region WindowItem

		/// <summary>
		/// Represent an item container (form and title).
		/// </summary>
		public class WindowItem
		{
			/// <summary>
			/// The child form.
			/// </summary>
			public Form Form;

			/// <summary>
			/// Constructor WindowItem.
			/// </summary>
			/// <param name="f">Form.</param>
			public WindowItem(Form f)
			{
				Form = f;
			}

			/// <summary>
			/// Override the ToString() method.
			/// </summary>
			/// <returns>The caption of the form, or a placeholder text when there is no form.</returns>
			public override string ToString()
			{
				if (Form != null)
				{
					return Form.Text;
				}

				return Strings.NoneInParen;
			}
		}

		#endregion WindowItem
	}
	
	#endregion C1SelectMdiChildForm

	#region C1SideCaption
	/// <summary>
	/// Indicates the SideCaption object.
	/// </summary>
	[TypeConverter(typeof(C1SideCaption.SideCaptionTypeConverter))]
	public partial class C1SideCaption
	{
		/// <summary>
		/// Designer support only. Never use this constructor.
		/// </summary>
		public C1SideCaption()
		{
			// Without a bar, OnChanged does nothing and the defaults come from the system menu
			// font and control colours.
			_bar = null;
		}

		internal C1SideCaption(IBarInternal bar)
		{
			this._bar = bar;
		}

		#region ** SideCaption Properties

		#region ** Appearance

		/// <summary>
		/// Gets or sets the text shown in the SideCaption.
		/// </summary>
		[C1Description("C1SideCaption.Text", "Gets or sets the text shown in the SideCaption.")]
		[Localizable(true)]
		[DefaultValue("")]
		public string Text
		{
			get { return _caption; }
			set
			{
				if (_caption != value)
				{
					// Null is stored as an empty string, so _caption is never null and layout and
					// drawing can read its Length directly.
					_caption = (value == null) ? string.Empty : value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of the SideCaption.
		/// </summary>
		[DefaultValue(0)]
		[C1Description("C1SideCaption.Width", "Gets or sets the width of the SideCaption.")]
		public int Width
		{
			get { return _width; }
			set { if (_width != value) { _width = value; OnChanged(); } }
		}

		/// <summary>
		/// Gets or sets the gradient direction (horizontal, vertical, forward diagonal, or 
		/// backward diagonal) in the SideCaption.
		/// </summary>
		[DefaultValue(LinearGradientMode.Horizontal)]
		[C1Description("C1SideCaption.GradientDirection", "Gets or sets the gradient direction (horizontal, vertical, forward diagonal, or backward diagonal) in the SideCaption.")]
		public LinearGradientMode GradientDirection
		{
			get { return _gradientMode; }
			set { if (_gradientMode != value) { _gradientMode = value; OnChanged(); } }
		}

		/// <summary>
		/// Gets or sets the direction of the text in the SideCaption.
		/// </summary>
		[DefaultValue(TabTextDirectionEnum.Default)]
		[C1Description("C1SideCaption.TextDirection", "Gets or sets the direction of the text in the SideCaption.")]
		public TabTextDirectionEnum TextDirection
		{
			get { return _textDirection; }
			set { if (_textDirection != value) { _textDirection = value; OnChanged(); } }
		}

		/// <summary>
		/// Gets or sets the text alignment (near, far, or center) in the SideCaption.
		/// </summary>
		[DefaultValue(StringAlignment.Near)]
		[C1Description("C1SideCaption.TextAlignment", "Gets or sets the text alignment (near, far, or center) in the SideCaption.")]
		public StringAlignment TextAlignment
		{
			get { return _textAlignment; }
			set { if (_textAlignment != value) { _textAlignment = value; OnChanged(); } }
		}

		/// <summary>
		/// Gets or sets the text layout for the SideCaption.
		/// </summary>
		[DefaultValue(ButtonLayoutEnum.TextAbove)]
		[C1Description("C1SideCaption.CaptionLayout", "Gets or sets the text layout for the SideCaption.")]
		public ButtonLayoutEnum CaptionLayout
		{
			get { return _captionLayout; }
			set { if (_captionLayout != value) { _captionLayout = value; OnChanged(); } }
		}

		/// <summary>
		/// Gets or sets the font of the SideCaption.
		/// </summary>
		[C1Description("C1SideCaption.Font", "Gets or sets the font of the SideCaption.")]
		public Font Font
		{
			get
			{
				if (_font != null)
					return _font;

				return DefaultFont;
			}
			set
			{
				// The comparison is against the effective font. A value equal to the default is
				// stored as null, so an unset font keeps following the bar's font and is not
				// serialized.
				if (!Font.Equals(value))
				{
					if (value == null || value.Equals(DefaultFont))
						_font = null;
					else
						_font = value;

					OnChanged();
				}
			}
		}

		/// <summary>
		/// Resets the SideCaption to its default font.
		/// </summary>
		protected void ResetFont()
		{
			_font = null;
			OnChanged();
		}

		/// <summary>
		/// Gets a value indicating whether the SideCaption font should be persisted.
		/// </summary>
		/// <returns>Returns a value indicating whether the SideCaption font should be persisted.</returns>
		protected bool ShouldSerializeFont()
		{
			if (_font != null)
				return !_font.Equals(DefaultFont);

			return false;
		}

		/// <summary>
		/// Gets or sets the text color of the SideCaption.
		/// </summary>
		[C1Description("C1SideCaption.ForeColor", "Gets or sets the text color of the SideCaption.")]
		public System.Drawing.Color ForeColor
		{
			get
			{
				if (_textColor != Color.Empty)
					return _textColor;

				return DefaultForeColor;
			}
			set
			{
				// Color.Empty marks an unset colour. An empty value, or one equal to the default,
				// clears the override so the colour keeps following the bar; the gradient colours
				// follow the same rule.
				if (!ForeColor.Equals(value))
				{
					if (value.IsEmpty || value.Equals(DefaultForeColor))
						_textColor = Color.Empty;
					else
						_textColor = value;

					OnChanged();
				}
			}
		}

		/// <summary>
		/// Resets the SideCaption to its default foreground color.
		/// </summary>
		protected void ResetForeColor()
		{
			_textColor = Color.Empty;
			OnChanged();
		}

		/// <summary>
		/// Gets a value indicating whether the property should be persisted.
		/// </summary>
		/// <returns>Returns a value indicating whether the property should be persisted.</returns>
		protected bool ShouldSerializeForeColor()
		{
			return (!_textColor.IsEmpty);
		}

		/// <summary>
		/// Gets or sets the beginning color of the gradient for the SideCaption.
		/// </summary>
		[C1Description("C1SideCaption.BarGradientBegin", "Gets or sets the beginning color of the gradient for the SideCaption.")]
		public Color BarGradientBegin
		{
			get
			{
				if (_gradientColorBegin != Color.Empty)
					return _gradientColorBegin;
				else
					return DefaultBarGradientBegin;
			}
			set
			{
				if (!BarGradientBegin.Equals(value))
				{
					if (value.IsEmpty || value.Equals(DefaultBarGradientBegin))
						_gradientColorBegin = Color.Empty;
					else
						_gradientColorBegin = value;

					OnChanged();
				}
			}
		}

		/// <summary>
		/// Resets the beginning bar gradient color to the default.
		/// </summary>
		protected void ResetBarGradientBegin()
		{
			_gradientColorBegin = Color.Empty;
			OnChanged();
		}

		/// <summary>
		/// Gets a value indicating whether the property should be persisted.
		/// </summary>
		/// <returns>Returns a value indicating whether the property should be persisted.</returns>
		protected bool ShouldSerializeBarGradientBegin()
		{
			return (!_gradientColorBegin.IsEmpty);
		}

		/// <summary>
		/// Gets or sets the ending color of the gradient for the SideCaption.
		/// </summary>
		[C1Description("C1SideCaption.BarGradientEnd", "Gets or sets the ending color of the gradient for the SideCaption.")]
		public Color BarGradientEnd
		{
			get
			{
				if (_gradientColorEnd != Color.Empty)
					return _gradientColorEnd;
				else
					return DefaultBarGradientEnd;
			}
			set
			{
				if (!BarGradientEnd.Equals(value))
				{
					if (value.IsEmpty || value.Equals(DefaultBarGradientEnd))
						_gradientColorEnd = Color.Empty;
					else
						_gradientColorEnd = value;

					OnChanged();
				}
			}
		}

		/// <summary>
		/// Resets the ending color of the gradient for the SideCaption to the default.
		/// </summary>
		protected void ResetBarGradientEnd()
		{
			_gradientColorEnd = Color.Empty;
			OnChanged();
		}

		/// <summary>
		/// Gets a value indicating whether the property should be persisted.
		/// </summary>
		/// <returns>Returns a value indicating whether the property should be persisted.</returns>
		protected bool ShouldSerializeBarGradientEnd()
		{
			return (!_gradientColorEnd.IsEmpty);
		}

		/// <summary>
		/// Gets or sets the SideCaption image.
		/// </summary>
		[C1Description("C1SideCaption.Image", "Gets or sets the SideCaption image.")]
		public Image Image
		{
			get 
			{
				if (_image != null)
					return _image;
				// An explicit Image wins. Otherwise ImageIndex is looked up in the holder's
				// ImageList, and a missing list or out-of-range index gives null.
				if (Bar != null && Bar.CommandHolder != null && Bar.CommandHolder.ImageList != null &&
					_imageIndex >= 0 && _imageIndex < Bar.CommandHolder.ImageList.Images.Count)
					return Bar.CommandHolder.ImageList.Images[_imageIndex];
	
				return null; 
			}
			set 
			{
				if (_image != value)
				{
					_image = value;
					// Image, Icon and ImageIndex are mutually exclusive: assigning a non-null
					// value to one clears the other two. Assigning null leaves them untouched.
					if (_image != null)
					{
						_icon = null;
						_imageIndex = -1;
					}
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the property should be persisted.
		/// </summary>
		/// <returns>Returns a value indicating whether the property should be persisted.</returns>
		protected bool ShouldSerializeImage()
		{
			return (_image != null);
		}

		/// <summary>
		/// Resets the SideCaption Image property back to its default value.
		/// </summary>
		protected void ResetImage()
		{
			// This goes through the setter so the change is notified.
			Image = null;
		}

		/// <summary>
		/// Gets or sets the index of the image for the SideCaption in C1CommandHolder.ImageList.
		/// </summary>
		[C1Description("C1SideCaption.ImageIndex", "Gets or sets the index of the image for the SideCaption in C1CommandHolder.ImageList.")]
		[DefaultValue(-1)]
		public int ImageIndex
		{ 
			get { return _imageIndex; }
			set 
			{ 
				if (_imageIndex != value)
				{
					_imageIndex = value;
					// -1 means no index and leaves Image and Icon alone. Any other value clears
					// them, even one that is out of range.
					if (_imageIndex != -1)
					{
						_icon = null;
						_image = null;
					}
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the SideCaption icon.
		/// </summary>
		[C1Description("C1SideCaption.Icon", "Gets or sets the SideCaption icon.")]
		public Icon Icon
		{
			get
			{
				return _icon;
			}
			set
			{
				if (_icon != value)
				{
					_icon = value;
					if (_icon != null)
					{
						_image = null;
						_imageIndex = -1;
					}
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the property should be persisted.
		/// </summary>
		/// <returns>Returns a value indicating whether the property should be persisted.</returns>
		protected bool ShouldSerializeIcon()
		{
			return (_icon != null);
		}

		/// <summary>
		/// Resets the SideCaption Icon property back to its default value.
		/// </summary>
		protected void ResetIcon()
		{
			Icon = null;
		}

		#endregion Appearance

		#endregion SideCaption Properties

		/// <summary>
		/// Gets or sets the related CommandBar object.
		/// </summary>
		internal IBarInternal Bar
		{
			get { return _bar; }
			set { _bar = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the SideCaption has a non-empty width.
		/// </summary>
		internal bool HasBarBounds
		{
			// This reflects the bounds from the last LayoutParts call and is false before any
			// layout or when there was no bar.
			get { return (_bounds.Width > 0); } 
		}

		/// <summary>
		/// Notifies the bar of changes in the side caption.
		/// </summary>
		private void OnChanged()
		{
			if (_bar == null)
				return;

			_bar.Refresh();
			// Menus also raise their side-caption change notification after the refresh.
			if (_bar is C1CommandMenu)
				((C1CommandMenu)_bar).RaiseSideCaptionChanged();
		}

		/// <summary>
		/// Calculates text and image layout for the SideCaption.
		/// </summary>
		/// <param name="bounds">The bounds of the SideCaption.</param>
		internal void LayoutParts(Rectangle bounds)
		{
			// All rectangles are cleared first. Without a bar or with empty bounds, nothing is
			// drawn and HasBarBounds is false.
			_bounds = Rectangle.Empty;
			_imageRect = Rectangle.Empty;
			_textRect = Rectangle.Empty;

			if (_bar == null || bounds.IsEmpty)
				return;

			_bounds = bounds;
			if (Image != null || _icon != null)
			{
				//Calculate image size
				Rectangle r;
				if (Image != null)
					r = new Rectangle(0, 0, Image.Width, Image.Height);
				else
					r = new Rectangle(0, 0, _icon.Width, _icon.Height);

				double scaleFactor = 1;
				if (r.Width > bounds.Width - 2)
				{
					// This keeps a 1-pixel margin on each side and preserves aspect ratio. For
					// example, a 32x32 image in bounds 20 wide gives scale 18/32 = 0.5625 and an
					// 18x18 image. The height check below can only shrink it further.
					scaleFactor = (bounds.Width-2) / (double)r.Width;
					r.Width = (int)(r.Width * scaleFactor);
					r.Height = (int)(r.Height * scaleFactor);
				}
				if (r.Height > bounds.Height - 2)
				{
					scaleFactor = (bounds.Height - 2) / (double)r.Height;
					r.Width = (int)(r.Width * scaleFactor);
					r.Height = (int)(r.Height * scaleFactor);
				}

				switch (_captionLayout)
				{
					case ButtonLayoutEnum.TextAbove:
						// The image sits at the bottom with a 1-pixel gap, and the text fills the
						// space above. For example, bounds 24x100 with a 16x16 image put the image
						// at Y+83 and leave a text height of 82.
						_imageRect = new Rectangle(bounds.X + (bounds.Width - r.Width) / 2,
								bounds.Y + (bounds.Height - r.Height - 1), r.Width, r.Height);
						break;
					case ButtonLayoutEnum.TextBelow:
						_imageRect = new Rectangle(bounds.X + (bounds.Width - r.Width) / 2,
							bounds.Y + 1, r.Width, r.Height);
						break;
					case ButtonLayoutEnum.TextOnLeft:
						// When a caption is present, the image is capped at half the width so the
						// text keeps room. In bounds 40 wide the image is at most 20 wide.
						if (_caption.Length > 0 && r.Width > bounds.Width / 2)
						{
							scaleFactor = (bounds.Width / 2d) / r.Width;
							r.Width = (int)(r.Width * scaleFactor);
							r.Height = (int)(r.Height * scaleFactor);
						}
						_imageRect = new Rectangle(bounds.X + (bounds.Width - r.Width - 1),
							bounds.Y + (bounds.Height - r.Height) / 2, r.Width, r.Height);
						break;
					case ButtonLayoutEnum.TextOnRight:
						if (_caption.Length > 0 && r.Width > bounds.Width / 2)
						{
							scaleFactor = (bounds.Width / 2d) / r.Width;
							r.Width = (int)(r.Width * scaleFactor);
							r.Height = (int)(r.Height * scaleFactor);
						}
						_imageRect = new Rectangle(bounds.X + 1,
							bounds.Y + (bounds.Height - r.Height) / 2, r.Width, r.Height);
						break;
				}
			}

			if (_caption.Length > 0)
			{
				// _imageRect is empty when there is no image, so the text then takes the whole
				// bounds minus only the fixed 1- or 2-pixel gap.
				_textRect = bounds;
				switch (_captionLayout)
				{
					case ButtonLayoutEnum.TextAbove:
						_textRect.Height -= _imageRect.Height + 2;
						break;
					case ButtonLayoutEnum.TextBelow:
						_textRect.Height -= _imageRect.Height + 2;
						_textRect.Y += _imageRect.Height + 1;
						break;
					case ButtonLayoutEnum.TextOnLeft:
						_textRect.Width -= _imageRect.Width + 1;
						break;
					case ButtonLayoutEnum.TextOnRight:
						_textRect.Width -= _imageRect.Width + 1;
						_textRect.X += _imageRect.Width + 1;
						break;
				}
			}
		}

		private CaptionBrushProvider _painter;
		internal CaptionBrushProvider Painter
		{
			get { return _painter; }
			set { _painter = value; }
		}

		/// <summary>
		/// Paints the SideCaption.
		/// </summary>
		/// <param name="g">Graphics.</param>
		internal void DrawCaption(Graphics g)
		{
			if (_bounds.Width == 0 || _bounds.Height == 0)
				return;

			// A brush from Painter is not disposed here; only the fallback gradient brush created
			// below is.
			Brush backBrush = null;
			if (Painter != null)
				backBrush = Painter.GetBackgroundBrush(_bounds);

			bool ownsBrush = backBrush == null;
			if(backBrush == null)
				backBrush = new LinearGradientBrush(_bounds, BarGradientBegin, BarGradientEnd, GradientDirection);

			C1CommandMenu menu = Bar as C1CommandMenu;
			if (menu != null && menu.Corners > 0)
			{
				C1.Framework.Corners cr=new C1.Framework.Corners();
				// Only the corners on one side of the caption are rounded, and the side flips
				// under RightToLeft.
				if(menu.RightToLeft == RightToLeft.Yes)
					cr = new C1.Framework.Corners(0, menu.Corners, 0, menu.Corners);
				else
				cr = new C1.Framework.Corners(menu.Corners, 0, menu.Corners, 0);
				System.Drawing.Drawing2D.GraphicsPath gp = C1.Framework.DrawUtil.CreateRoundedRect(_bounds, cr);
				g.FillPath(backBrush, gp);
			}
			else
			g.FillRectangle(backBrush, _bounds);
			if (ownsBrush)
				backBrush.Dispose();

			if (Image != null || _icon != null)
			{
				if (!_imageRect.IsEmpty)
				{
					Image img;
					// An icon is converted to a new bitmap on every paint and disposed after
					// drawing; an Image is drawn as stored.
					if (_icon != null)
						img = _icon.ToBitmap();
					else
						img = Image;

					// For bitmaps not in icon format, the bottom-left pixel's colour is taken as
					// background and made transparent on the bitmap itself. This is skipped when
					// that pixel is already fully transparent black.
					if (img is Bitmap && !img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Icon))
					{
						// make image background transparent
						Color c = ((Bitmap)img).GetPixel(0, img.Height - 1);
						if (c != Color.Empty && c != System.Drawing.Color.FromArgb(0))
							((Bitmap)img).MakeTransparent(c);
					}

					g.DrawImage(img, _imageRect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
					if (_icon != null)
						img.Dispose();
				}
			}

			// Text is skipped when its area is 6 pixels high or less.
			if (_caption.Length > 0 && !_textRect.IsEmpty && _textRect.Height > 6)
			{
				using (Brush fontBrush = new SolidBrush(ForeColor))
				{
					StringFormat format = (_textDirection == TabTextDirectionEnum.Horizontal)
					? _horizontalFormat : _verticalFormat;
					// The two formats are static and shared by all captions, so alignment is set
					// on every draw from this instance's setting.
					format.Alignment = _textAlignment;
					if (_textDirection == TabTextDirectionEnum.Default || _textDirection == TabTextDirectionEnum.VerticalLeft)
					{
						int xc = _textRect.X + _textRect.Width / 2;
						int yc = _textRect.Y + _textRect.Height / 2;

						// Default and VerticalLeft draw the vertical format rotated 180 degrees
						// about the text rectangle's centre, so the text runs bottom to top. The
						// rectangle is rebuilt around the origin to match the translation.
						GraphicsContainer containerState = g.BeginContainer();
						g.TranslateTransform(xc, yc);
						g.RotateTransform(180);
						Rectangle rc = new Rectangle(-_textRect.Width / 2, -_textRect.Height / 2, _textRect.Width, _textRect.Height);
						DockResources.DrawString(g, _caption, Font, fontBrush, rc, format);
						g.EndContainer(containerState);
					}
					else
						DockResources.DrawString(g, _caption, Font, fontBrush, _textRect, format);
				}

			}
		}

		static C1SideCaption()
		{
			// Both formats use centred line alignment with ellipsis trimming. The vertical one
			// adds vertical direction and no wrapping, and DrawCaption overwrites the horizontal
			// alignment of either one.
			_horizontalFormat = (StringFormat)StringFormat.GenericDefault.Clone();
			_horizontalFormat.Trimming = StringTrimming.EllipsisCharacter;
			_horizontalFormat.FormatFlags = StringFormatFlags.NoClip;
			_horizontalFormat.Alignment = StringAlignment.Center;
			_horizontalFormat.LineAlignment = StringAlignment.Center;

			_verticalFormat = (StringFormat)_horizontalFormat.Clone();
			_verticalFormat.FormatFlags |= StringFormatFlags.DirectionVertical;
			_verticalFormat.FormatFlags |= StringFormatFlags.NoWrap;
			_verticalFormat.Alignment = StringAlignment.Near;
		}

		private string _caption = string.Empty;
		private Image _image;
		private Color _textColor = Color.Empty;
		private Color _gradientColorBegin = Color.Empty;
		private Color _gradientColorEnd = Color.Empty;
		private Icon _icon;
		private int _imageIndex = -1;
		private Font _font;
		private int _width;
		private LinearGradientMode _gradientMode = LinearGradientMode.Horizontal;
		private TabTextDirectionEnum _textDirection;
		private StringAlignment _textAlignment = StringAlignment.Near;
		private ButtonLayoutEnum _captionLayout = ButtonLayoutEnum.TextAbove;

		private Rectangle _bounds = Rectangle.Empty, _imageRect = Rectangle.Empty, _textRect = Rectangle.Empty;
		private static StringFormat _horizontalFormat, _verticalFormat;

		private IBarInternal _bar;

		private Font DefaultFont
		{
			get
			{
				// A non-null bar must also implement IC1StyledControl, or this cast throws.
				if (_bar != null)
					return ((IC1StyledControl)_bar).Font;
				else
					return SystemInformation.MenuFont;
			}
		}

		private Color DefaultForeColor
		{
			get
			{
				if (_bar != null)
					return ((IC1StyledControl)_bar).ForeColor;
				else
					return SystemColors.ControlText;
			}
		}

		private Color DefaultBarGradientBegin
		{
			get
			{
				// By default the gradient runs from a very light tint of the bar's back colour to
				// the back colour itself.
				if (_bar != null)
					return ControlPaint.LightLight(((IC1StyledControl)_bar).BackColor);
				else
					return SystemColors.ControlLightLight;
			}
		}

		private Color DefaultBarGradientEnd
		{
			get
			{
				if (_bar != null)
					return ((IC1StyledControl)_bar).BackColor;
				else
					return SystemColors.Control;
			}
		}

		internal void ResetAppearance()
		{
			// Only colour, image, font, width and gradient-mode overrides are cleared. Icon,
			// ImageIndex, text and layout settings stay, and no change notification is raised.
			_textColor = Color.Empty;
			_gradientColorBegin = Color.Empty;
			_gradientColorEnd = Color.Empty;
			_image = null;
			_font = null;
			_width = 0;
			_gradientMode = LinearGradientMode.Horizontal;
		}

		internal bool IsEmpty()
		{
			// Icon, ImageIndex, font and colours are not considered.
			return _caption != null && _caption.Length == 0 && _image == null && _width == 0;
		}

		#region ** class SideCaptionTypeConverter
		public class SideCaptionTypeConverter : ExpandableObjectConverter
		{
			/// <summary>
			/// Gets the string to use for the Text property.
			/// </summary>
			protected string Text
			{
				get
				{
					return Strings.C1SideCaptionDisplayName;
				}
			}

			/// <summary>
			/// Gets a value indicating whether the object supports properties
			/// using the specified context.
			/// </summary>
			/// <param name="context">An ITypeDescriptorContext that provides a 
			/// format context. </param>
			/// <returns>Returns true since the object supports properties.</returns>
			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;

			}
			/// <summary>
			/// Overrides ConvertTo.
			/// </summary>
			/// <param name="context">An ITypeDescriptorContext that provides a 
			/// format context. </param>
			/// <param name="culture">A CultureInfo object that specifies the culture 
			/// to represent the font. </param>
			/// <param name="value">The object to convert.</param>
			/// <param name="type">The data type to convert the value to.</param>
			/// <returns>The object that represents the converted value.</returns>
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type type) 
			{
				// The property grid shows a fixed display name instead of the caption's contents.
				if (type == typeof(string))
					return Text;
				else
					return base.ConvertTo(context, culture, value, type);
			}
		}
		#endregion SideCaptionTypeConverter

	}
	#endregion C1SideCaption
}
