using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Themes.Shared;
using C1.Win.SuperTooltip;
using ToolTip = System.Windows.Forms.ToolTip;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{

	/// <summary>
	/// Encapsulates methods and properties to create toolbar with buttons either in Default or DropDownMenu style of toolbar.
	/// </summary>
	[ToolboxBitmap(typeof(C1ToolBar), "C1ToolBar.png")]
	[Designer("C1.Win.Command.Design.C1ToolBarDesigner")]
	[DesignerCategory("Form")]
	[C1Description("C1ToolBar", "Creates a default or drop-down style toolbar with one or more buttons.")]
	public partial class C1ToolBar : Control, IC1ThemeControl, IThemeHost, IBarInternal, IC1CommandBar, IC1StyledControl, ISupportSuperTooltip, IPropertyOwner, ILocationLock
	{
		#region Ctors & dtor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ToolBar"/> class.
		/// </summary>
		public C1ToolBar()
		{
			LicenseValidator.Validate(typeof(C1ToolBar), this);

			InitializeCtor();
		}

		/// <summary>
		/// This constructor skips LicenseValidator.Validate. Its argument is not read.
		/// </summary>
		internal C1ToolBar(bool a)
		{
			InitializeCtor();
		}
		private void InitializeCtor()
		{
			// initialize properties:
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.Selectable, false); // a click leaves the focus where it was (Mono focuses a selectable control it clicks)
			// The add-in and both link collections must exist before RecreateStyleDescriptor,
			// which reads CommandLinks.
			m_barAddIn = new ToolBarLayoutAddIn(this);
			m_visibleLinks = new C1VisibleLinks(this);
			m_commandLinks = new C1CommandLinks(this);
			((IC1StyledControl)this).RecreateStyleDescriptor();

			m_border = new C1Border(this);

			// The TabStop and TabIndex properties are hidden and fixed, so the base value is set
			// directly.
			base.TabStop = false;

			// The base color stays Transparent. The public BackColor is resolved separately from
			// m_backColor and the style descriptor.
			base.BackColor = Color.Transparent;
			// This validator is returned by GetUpdateValidator whatever property name is
			// requested.
			m_validator = FlagsConverter.NewUpdateValidator(this, "CustomizeOptions");
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// dispose visual style descriptor:
				if (m_styleDescriptor != null)
					m_styleDescriptor.Dispose();
				// Nulling the field makes later Reset calls in change handlers skip the disposed
				// descriptor.
				m_styleDescriptor = null;

				// cleanup stuff:
				UnhookFromCommandContainer();
				if (m_holder != null)
					m_holder.Initialized -= HolderChanged;
				if (m_containerControl != null)
				{
					m_containerControl.Resize -= ContainerResized;
					m_containerControl.Layout -= ContainerLayout;
				}

				// pop down all previous menus:
				if (C1CommandStack.CurrentStack.Contains(this))
					BarAddIn.PopDownAll(false);
			}
			base.Dispose(disposing);
		}


		#endregion

		#region 'private' members

		/// <summary>
		/// This matches the DefaultValue of MinButtonSize and is the size a theme minimum falls
		/// back to.
		/// </summary>
		private const int DefaultMinButtonSize = 24;
		/// <summary>
		/// This is the child-window bit in the window style, tested by IsChildWindow.
		/// </summary>
		private const int WS_CHILD = 0x40000000;

		private bool m_validThemeCalled;
		private object m_theme;
		private ThemeSettings m_themeSettings;
		private VisualStyleDescriptor m_styleDescriptor;
		private Font m_fontFromTheme;
		private int m_minSizeFromTheme;
		private Padding m_paddingFromTheme = new Padding();
		private bool m_ignoreLocation;
		/// <summary>
		/// Null until a location is recorded, in which case BarLocation reports the current
		/// Location.
		/// </summary>
		private Point? m_newlocation = null;
		private Point? m_floatingLocation;
		private CustomizeValidator m_validator;
		private C1CommandHolder m_holder;
		private C1VisibleLinks m_visibleLinks;
		private C1CommandLinks m_commandLinks;
		private ToolBarLayoutAddIn m_barAddIn;
		private bool m_layoutPending;
		private Form m_form = null;
		private Control m_containerControl;
		private HookFlags m_flags;
		private ButtonLayoutEnum m_buttonLayoutHorz = ButtonLayoutEnum.TextOnRight;
		private ButtonLookFlags m_buttonLookHorz = ButtonLookFlags.Default;
		private ButtonLookFlags m_buttonLookVert = ButtonLookFlags.Default;
		private bool m_buttonLookEnforceHorz = false;
		private bool m_buttonLookEnforceVert = false;
		private Color m_buttonHiForeColor = Color.Empty;
		private Color m_buttonHiBackColor = Color.Empty;
		private ButtonLayoutEnum m_buttonLayoutVert = ButtonLayoutEnum.TextBelow;
		private C1Border m_border;
		private bool m_customizeButton = false;
		private bool m_autoSize = true;
		private bool m_movable = true;
		private StringAlignment m_buttonAlign = StringAlignment.Center;
		private ToolBarStyleEnum m_toolBarStyle = ToolBarStyleEnum.Default;
		private bool m_closeMoreOnItemClick = true;
		private bool m_backImageInImageBar = false;
		private Color m_backColor = Color.Empty;
		private Font m_font;
		private bool m_wrapText = false;
		private CustomizeOptionsFlags m_customizeOptionsFlags = CustomizeOptionsFlags.AllowAll;
		private bool m_hideFirstSeparator = false;
		private EventHandler ResetEvent;
		private EventHandler ButtonLookHorzChangedEvent;
		private EventHandler ButtonLookVertChangedEvent;
		private EventHandler ButtonLookEnforceHorzChangedEvent;
		private EventHandler ButtonLookEnforceVertChangedEvent;
		private EventHandler ButtonLayoutHorzChangedEvent;
		private EventHandler ButtonLayoutVertChangedEvent;
		private EventHandler ButtonAlignChangedEvent;
		private EventHandler ButtonWidthChangedEvent;
		private EventHandler MinButtonSizeChangedEvent;
		private EventHandler CustomizeButtonChangedEvent;
		private EventHandler BorderChangedEvent;
		private EventHandler ToolBarStyleChangedEvent;
		private EventHandler HorizontalChangedEvent;
		private EventHandler ShowToolTipsChangedEvent;
		private EventHandler BackHiColorChangedEvent;
		private EventHandler ForeHiColorChangedEvent;
		private MeasureLinkEventHandler MeasureLinkEvent;
		private LayoutLinkEventHandler LayoutLinkEvent;
		private DrawLinkEventHandler DrawLinkEvent;
		private DrawBarEventHandler DrawBarEvent;
		private MeasureFloatingCaptionEventHandler MeasureFloatingCaptionEvent;
		private DrawFloatingCaptionEventHandler DrawFloatingCaptionEvent;
		private CommandLinkEventHandler CurrentLinkChangedEvent;
		private EventHandler WrapChangedEvent;
		private EventHandler WrapTextChangedEvent;
		/// <summary>
		/// Null means the holder's ShowToolbarTooltips setting applies.
		/// </summary>
		private bool? m_showToolTips;
		private C1SuperTooltipBase m_superTooltip;

		internal object Theme { get { return m_theme; } }
		/// <summary>
		/// This is true only after a non-null theme has been applied. A null theme clears it.
		/// </summary>
		bool IThemeHost.IsThemed { get { return m_validThemeCalled; } }
		ThemeSettings IThemeHost.ThemeValues { get { return m_themeSettings; } }

		private void ClearFontFromTheme()
		{
			// A font equal to the theme font is taken to come from the theme and is dropped. Any
			// other font is treated as set by the user and kept; only the record of the theme font
			// is cleared.
			if (Font.Equals(m_fontFromTheme))
			{
				// Remove font name when equal to the standard font value:
				m_fontFromTheme = null;
				// m_fontFromTheme is nulled before ResetFont, so ResetFont cannot reapply the old
				// theme font.
				ResetFont();
			}
			else
				m_fontFromTheme = null;
		}



		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			m_theme = theme;
			if (theme == null)
			{
				ResetColorsToDefault();

				// restore padding
				ReplaceLinkPadding(m_paddingFromTheme, Padding.Empty);
				m_paddingFromTheme = Padding.Empty;

				// restore min button size: it should check it changed from initial value only
				if (m_minSizeFromTheme > 0)
					MinButtonSize = MinButtonSize == m_minSizeFromTheme ? DefaultMinButtonSize : MinButtonSize;
				// Zero means no theme minimum is in effect. The step above reverts MinButtonSize
				// to 24 only while it still equals the old theme value: theme 28 with current 28
				// gives 24, while a user value of 32 stays 32.
				m_minSizeFromTheme = 0;
			}
			else
			{
				m_themeSettings = new ThemeSettings(theme);
				m_validThemeCalled = true;

				if (ThemeExtensions.ContainsThemeValue(m_themeSettings, "C1Command\\C1ToolBar\\Font"))
				{
					// The inner assignment runs first, so m_fontFromTheme already holds the theme
					// font when the Font setter raises OnFontChanged.
					Font = m_fontFromTheme = m_themeSettings.GetFont("C1Command\\C1ToolBar\\Font");
				}
				else
				{
					ClearFontFromTheme();
				}

				// restore min button size: it should check it changed from initial value only
				if (m_minSizeFromTheme > 0)
					MinButtonSize = MinButtonSize == m_minSizeFromTheme ? DefaultMinButtonSize : MinButtonSize;
				// The previous theme's minimum is undone before the new one is read, so switching
				// themes does not stack minimums.
				m_minSizeFromTheme = 0;
				if (m_themeSettings.HasValue("C1Command\\C1ToolBar\\Internal\\Bar\\MinButtonSize"))
				{
					m_minSizeFromTheme = m_themeSettings.GetInt("C1Command\\C1ToolBar\\Internal\\Bar\\MinButtonSize", 0);
				}
				// A theme minimum only raises the size and never lowers it. For example, a theme
				// value of 30 over a current 24 gives 30, and over a current 36 gives 36.
				if (m_minSizeFromTheme > 0)
					MinButtonSize = System.Math.Max(m_minSizeFromTheme, MinButtonSize);

				// padding
				Padding oldPadding = m_paddingFromTheme;
				// The previous theme padding is kept so that only links still carrying it are
				// moved to the new value. A link whose padding was changed individually keeps its
				// own padding.
				if (m_themeSettings.HasValue("C1Command\\C1ToolBar\\Internal\\Buttons\\Normal\\Padding"))
				{
					// If the theme entry cannot be read as a thickness, the previous theme padding
					// is the fallback value.
					m_paddingFromTheme = m_themeSettings.GetThickness("C1Command\\C1ToolBar\\Internal\\Buttons\\Normal\\Padding", m_paddingFromTheme);
				}
				else
				{
					m_paddingFromTheme = Padding.Empty;
				}
				// Links are updated from the old theme padding to the new one, or to Empty when
				// the theme has none.
				ReplaceLinkPadding(oldPadding, m_paddingFromTheme);

			}
			((IC1StyledControl)this).RecreateStyleDescriptor();

			// for menus:
			for (int i = CommandLinks.Count - 1; i >= 0; i--)
			{
				// Only links whose command is a C1CommandMenu are passed the theme.
				C1CommandLink link = CommandLinks[i];
				if (link.Command != null && link.Command is C1CommandMenu)
					((C1CommandMenu)link.Command).ThemeChanged(theme);
			}

			// for menus from MoreButton:
			m_barAddIn.ApplyTheme(theme);

			// ok, we are done:
			this.Invalidate();
		}

		private void ReplaceLinkPadding(Padding oldPadding, Padding newPadding)
		{
			foreach (C1CommandLink link in m_commandLinks)
			{
				// Only an exact match with the old theme padding counts as theme-provided. Any
				// other value is treated as set by the user and left alone.
				if (link.Padding == oldPadding)
					link.Padding = newPadding;
			}
		}


		private void ResetColorsToDefault()
		{
			ClearFontFromTheme();
			m_themeSettings = null;
			m_validThemeCalled = false;
		}
		internal void LockLocation()
		{
			m_ignoreLocation = true;
		}
		internal void UnlockLocation()
		{
			m_ignoreLocation = false;
		}
		internal Point BarLocation
		{
			get
			{
				// This is the last location recorded while unlocked, falling back to the current
				// Location if none has been recorded.
				if (m_newlocation != null)
				{
					return m_newlocation.Value;
				}
				else
					return this.Location;
			}
			set
			{
				m_newlocation = value;
			}
		}
		#endregion

		#region 'protected' methods

		/// <summary>
		/// Surrogate for System.Windows.Forms.Control.CreateAccessibilityInstance() method.
		/// </summary>
		/// <returns></returns>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new ToolBarAccessibleObject(this);
		}


		#endregion

		#region IBarInternal members

		C1VisibleLinks IBarInternal.VisibleLinks
		{
			get { return m_visibleLinks; }
		}

		Control IC1StyledControl.Control
		{
			get { return this; }
		}

		C1VisibleLinks IBarInternal.MoreLinks
		{
			get { return m_barAddIn.MoreVisibleLinks; }
		}

		C1CommandHolder IBarInternal.CommandHolder
		{
			get { return m_holder; }
		}

		Font IC1StyledControl.Font
		{
			get { return this.Font; }
		}

		Color IC1StyledControl.ForeColor
		{
			get { return this.ForeColor; }
		}

		Color IC1StyledControl.BackHiColor
		{
			get { return this.BackHiColor; }
		}

		Color IC1StyledControl.ForeHiColor
		{
			get { return this.ForeHiColor; }
		}

		bool IC1CommandBar.BarLikeMenu
		{
			get { return this.ToolBarStyle == ToolBarStyleEnum.DropDownMenu; }
		}

		ISite IBarInternal.Site
		{
			get { return this.Site; }
		}

		void IBarInternal.Refresh()
		{
			// At runtime, a bar without a holder is neither laid out nor repainted here.
			if (m_holder == null && !DesignMode)
				return;
			m_barAddIn.OnLayout();
			base.Invalidate();
		}

		void IBarInternal.Invalidate()
		{
			base.Invalidate();
		}

		void IBarInternal.Invalidate(Rectangle rec)
		{
			base.Invalidate(rec);
		}

		bool IBarInternal.FilterAccessKeys
		{
			get { return true; }
		}

		void IBarInternal.PopUp(IBarInternal bar, C1CommandLink link)
		{
			if (m_barAddIn != null)
				m_barAddIn.OnPopUp(bar, link);
		}

		void IBarInternal.PopDown(bool bEnableToggler)
		{
			if (m_barAddIn != null)
				m_barAddIn.OnPopDown(bEnableToggler);
		}

		Form IBarInternal.MasterForm
		{
			get
			{
				// A missing or disposed form is looked up again. Handlers are always removed
				// first, so none stay on a disposed form and none are added twice.
				if (m_form == null || m_form.IsDisposed)
				{
					UnhookFromCommandContainer();

					m_form = FindForm();
					if (m_form != null)
					{
						HookupWithCommandContainer();
					}
				}
				return m_form;
			}
			set
			{
				// Reassigning the same form keeps the existing subscriptions. A different form is
				// unhooked from the old one and hooked to the new one.
				if (m_form != value)
				{
					UnhookFromCommandContainer();

					m_form = value;
					if (m_form != null)
					{
						HookupWithCommandContainer();
					}
				}
			}
		}

		Control IBarInternal.MasterParent
		{
			get
			{
				// A bar with no form falls back to its topmost ancestor, which may be the bar
				// itself.
				Form form = ((IBarInternal)this).MasterForm;
				if (form != null)
					return form;

				Control ctl = this;
				while (ctl.Parent != null)
					ctl = ctl.Parent;

				return ctl;
			}
		}

		void IBarInternal.SetHolderAndMasterForm(C1CommandHolder holder, Form form)
		{
			// Calls coming from a FloatingDockForm change neither the holder nor the master form.
			if (form is FloatingDockForm)
				return;
			CommandHolder = holder;
			((IBarInternal)this).MasterForm = form;
			// The form is passed as the affected control of the forced layout.
			this.OnLayout(new LayoutEventArgs(form, string.Empty));
		}

		Form IBarInternal.MenuForm
		{
			get { return Parent as FloatingCaptionForm; }
		}

		IContainerControl IBarInternal.ActivationMaster
		{
			get
			{
				// This returns the nearest ancestor that implements IContainerControl, or null if
				// there is none.
				for (Control p = Parent; p != null; p = p.Parent)
				{
					if (p is IContainerControl)
						return p as IContainerControl;
				}
				return null;
			}
		}

		bool IBarInternal.ContainsScreenPoint(Point pt)
		{
			// The bar's screen rectangle is cut down by every ancestor's client area, so a part
			// clipped by a parent does not count. For example, a bar spanning x 0–200 inside a
			// parent showing x 0–150 does not contain x 180.
			Rectangle rec = RectangleToScreen(ClientRectangle);
			for (Control p = Parent; p != null; p = p.Parent)
			{
				Rectangle recp = p.RectangleToScreen(p.ClientRectangle);
				rec.Intersect(recp);
			}
			return rec.Contains(pt);
		}

		bool IBarInternal.ContainsScreenPoint(Point pt, out Control ctlDeepest)
		{
			bool result = ((IBarInternal)this).ContainsScreenPoint(pt);
			ctlDeepest = null;
			if (result)
			{
				// Only direct child controls are tested, and the first one whose client area holds
				// the point wins. The out value is null when the point is outside the bar or over
				// no child.
				foreach (Control ctl in Controls)
				{
					if (ctl.ClientRectangle.Contains(ctl.PointToClient(pt)))
					{
						ctlDeepest = ctl;
						break;
					}
				}
			}
			return result;
		}

		VisualStyleDescriptor IC1StyledControl.StyleDescriptor
		{
			get { return m_styleDescriptor; }
		}

		void IC1StyledControl.StyleDescriptorChanged()
		{
			Invalidate();
		}

		BarAddIn IBarInternal.BarAddIn
		{
			get { return m_barAddIn; }
		}

		IBarInternal IBarInternal.ParentBar
		{
			get { return null; }
		}

		IBarInternal IBarInternal.TopBar
		{
			get { return this; }
		}

		C1CommandLink IBarInternal.ParentLink
		{
			get { return null; }
		}

		void IBarInternal.QueryCommandsStatus()
		{
			foreach (C1CommandLink link in CommandLinks)
			{
				if (link != null)
					link.Command.StateQuery();
			}
		}

		bool IBarInternal.DesignMode
		{
			get { return base.DesignMode; }
		}

		bool IBarInternal.CustomizeMode
		{
			get { return m_barAddIn.CustMode; }
			set
			{
				m_barAddIn.CustMode = value;
				Refresh();
			}
		}

		bool IBarInternal.AllowDragDrop
		{
			get { return this.AllowDrop; }
		}

		void IBarInternal.OnMeasureLink(object sender, MeasureLinkEventArgs e)
		{
			if (this.MeasureLinkEvent != null)
				this.MeasureLinkEvent(sender, e);
		}

		void IBarInternal.OnDrawLink(object sender, DrawLinkEventArgs e)
		{
			if (this.DrawLinkEvent != null)
				this.DrawLinkEvent(sender, e);
		}

		void IBarInternal.OnDrawBar(object sender, DrawBarEventArgs e)
		{
			if (this.DrawBarEvent != null)
				this.DrawBarEvent(sender, e);
		}

		void IBarInternal.OnLayoutLink(object sender, LayoutLinkEventArgs e)
		{
			if (this.LayoutLinkEvent != null)
				this.LayoutLinkEvent(sender, e);
		}

		bool IBarInternal.HideNonRecentLinks
		{
			get { return false; }
			set { } // do nothing in the toolbars
		}

		/// <summary>
		/// Cached link layout is invalidated before the descriptor is rebuilt. The old descriptor
		/// is disposed first, so only one is ever held.
		/// </summary>
		void IC1StyledControl.RecreateStyleDescriptor()
		{
			((IBarInternal)this).CommandLinks.SetAllUsed(false);
			if (m_styleDescriptor != null)
				m_styleDescriptor.Dispose();
			m_styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);
			m_styleDescriptor.Reset();
		}

		void IBarInternal.ClearExtension()
		{
			m_barAddIn.ResetLinks();
		}

		#endregion

		#region IC1CommandBar members

		bool IC1CommandBar.Horizontal { get { return m_barAddIn.Horizontal; } }
		bool IC1CommandBar.BarIsParked { get { return m_barAddIn.BarIsParked; } }
		int IC1CommandBar.DefaultItemSize { get { return m_barAddIn.ItemSize; } }
		StringFormat IC1CommandBar.TextFormat { get { return m_barAddIn.TextFormat; } }
		StringFormat IC1CommandBar.ShortcutFormat
		{
			get
			{
				// Shortcut text uses the mirrored format when RightToLeft is on.
				if (RightToLeft == RightToLeft.No)
					return BarAddIn.s_menuShortcutFormat;
				else
					return BarAddIn.s_menuShortcutFormatR;
			}
		}
		int IC1CommandBar.PaddingH { get { return m_barAddIn.PaddingH; } }
		int IC1CommandBar.PaddingV { get { return m_barAddIn.PaddingV; } }
		global::C1.Win.Command.CommandBarRenderer IC1CommandBar.Renderer
		{
			// Each read creates a new renderer instance.
			get { return new CommandBarRenderer(); }
		}
		CustomizeValidator IPropertyOwner.GetUpdateValidator(string propertyName)
		{
			return m_validator;
		}

		void IBarInternal.OnCurrentLinkChanged(CommandLinkEventArgs e)
		{
			if (this.CurrentLinkChangedEvent != null)
				this.CurrentLinkChangedEvent(this, e);
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when the Reset command from the Customize dialog is clicked.
		/// </summary>
		[C1Description("C1ToolBar.Reset", "Event fired when Reset command from Customize dialog is clicked.")]
		public event EventHandler Reset
		{
			add { this.ResetEvent += value; }
			remove { this.ResetEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the ButtonLookHors property changes.
		/// </summary>
		[C1Description("C1ToolBar.ButtonLookHorzChanged", "Occurs when the value of the ButtonLookHors property changes.")]
		public event EventHandler ButtonLookHorzChanged
		{
			add { this.ButtonLookHorzChangedEvent += value; }
			remove { this.ButtonLookHorzChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the ButtonLookVert property changes.
		/// </summary>
		[C1Description("C1ToolBar.ButtonLookVertChanged", "Occurs when the value of the ButtonLookVert property changes.")]
		public event EventHandler ButtonLookVertChanged
		{
			add { this.ButtonLookVertChangedEvent += value; }
			remove { this.ButtonLookVertChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the ButtonLookEnforceHorz property changes.
		/// </summary>
		[C1Description("C1ToolBar.ButtonLookEnforceHorzChanged", "Occurs when the value of the ButtonLookEnforceHors property changes.")]
		public event EventHandler ButtonLookEnforceHorzChanged
		{
			add { this.ButtonLookEnforceHorzChangedEvent += value; }
			remove { this.ButtonLookEnforceHorzChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the ButtonLookEnforceVert property changes.
		/// </summary>
		[C1Description("C1ToolBar.ButtonLookEnforceVertChanged", "Occurs when the value of the ButtonLookEnforceVert property changes.")]
		public event EventHandler ButtonLookEnforceVertChanged
		{
			add { this.ButtonLookEnforceVertChangedEvent += value; }
			remove { this.ButtonLookEnforceVertChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the ButtonLayoutHors property changes.
		/// </summary>
		[C1Description("C1ToolBar.ButtonLayoutHorzChanged", "Occurs when the value of the ButtonLayoutHors property changes.")]
		public event EventHandler ButtonLayoutHorzChanged
		{
			add { this.ButtonLayoutHorzChangedEvent += value; }
			remove { this.ButtonLayoutHorzChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the ButtonLayoutVert property changes.
		/// </summary>
		[C1Description("C1ToolBar.ButtonLayoutVertChanged", "Occurs when the value of the ButtonLayoutVert property changes.")]
		public event EventHandler ButtonLayoutVertChanged
		{
			add { this.ButtonLayoutVertChangedEvent += value; }
			remove { this.ButtonLayoutVertChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the ButtonAlign property changes.
		/// </summary>
		[C1Description("C1ToolBar.ButtonAlignChanged", "Occurs when the value of the ButtonAlign property changes.")]
		public event EventHandler ButtonAlignChanged
		{
			add { this.ButtonAlignChangedEvent += value; }
			remove { this.ButtonAlignChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the ButtonWidth property changes.
		/// </summary>
		[C1Description("C1ToolBar.ButtonWidthChanged", "Occurs when the value of the ButtonWidth property changes.")]
		public event EventHandler ButtonWidthChanged
		{
			add { this.ButtonWidthChangedEvent += value; }
			remove { this.ButtonWidthChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the MinButtonSize property changes.
		/// </summary>
		[C1Description("C1ToolBar.MinButtonSizeChanged", "Occurs when the value of the MinButtonSize property changes.")]
		public event EventHandler MinButtonSizeChanged
		{
			add { this.MinButtonSizeChangedEvent += value; }
			remove { this.MinButtonSizeChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the CustomizeButton property changes.
		/// </summary>
		[C1Description("C1ToolBar.CustomizeButtonChanged", "Occurs when the value of the CustomizeButton property changes.")]
		public event EventHandler CustomizeButtonChanged
		{
			add { this.CustomizeButtonChangedEvent += value; }
			remove { this.CustomizeButtonChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the Border property changes.
		/// </summary>
		[C1Description("C1ToolBar.BorderChanged", "Occurs when the value of the Border property changes.")]
		public event EventHandler BorderChanged
		{
			add { this.BorderChangedEvent += value; }
			remove { this.BorderChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the ToolBarStyle property changes.
		/// </summary>
		[C1Description("C1ToolBar.ToolBarStyleChanged", "Occurs when the value of the ToolBarStyle property changes.")]
		public event EventHandler ToolBarStyleChanged
		{
			add { this.ToolBarStyleChangedEvent += value; }
			remove { this.ToolBarStyleChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the Horizontal property changes.
		/// </summary>
		[C1Description("C1ToolBar.HorizontalChanged", "Occurs when the value of the Horizontal property changes.")]
		public event EventHandler HorizontalChanged
		{
			add { this.HorizontalChangedEvent += value; }
			remove { this.HorizontalChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the ShowToolTips property changes.
		/// </summary>
		[C1Description("C1ToolBar.ShowToolTipsChanged", "Occurs when the value of the ShowToolTips property changes.")]
		public event EventHandler ShowToolTipsChanged
		{
			add { this.ShowToolTipsChangedEvent += value; }
			remove { this.ShowToolTipsChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the BackHiColor property changes.
		/// </summary>
		[C1Description("C1ToolBar.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")]
		public event EventHandler BackHiColorChanged
		{
			add { this.BackHiColorChangedEvent += value; }
			remove { this.BackHiColorChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the ForeHiColor property changes.
		/// </summary>
		[C1Description("C1ToolBar.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")]
		public event EventHandler ForeHiColorChanged
		{
			add { this.ForeHiColorChangedEvent += value; }
			remove { this.ForeHiColorChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when owner drawn size needs to be calculated.
		/// </summary>
		[C1Description("C1ToolBar.MeasureLink", "Occurs when an owner drawn link needs to be measured.")]
		public event MeasureLinkEventHandler MeasureLink
		{
			add { this.MeasureLinkEvent += value; }
			remove { this.MeasureLinkEvent -= value; }
		}

		/// <summary>
		/// Occurs when owner drawn text, image and control need to be layouted.
		/// </summary>
		[C1Description("C1ToolBar.LayoutLink", "Occurs when an owner drawn link needs to layout its text, image and control within the link bounds.")]
		public event LayoutLinkEventHandler LayoutLink
		{
			add { this.LayoutLinkEvent += value; }
			remove { this.LayoutLinkEvent -= value; }
		}

		/// <summary>
		/// Occurs when an owner drawn link needs to be drawn.
		/// </summary>
		[C1Description("C1ToolBar.DrawLink", "Occurs when an owner drawn link needs to be drawn.")]
		public event DrawLinkEventHandler DrawLink
		{
			add { this.DrawLinkEvent += value; }
			remove { this.DrawLinkEvent -= value; }
		}

		/// <summary>
		/// Occurs when default menu or toolbar bar needs to be filled.
		/// </summary>
		[C1Description("C1ToolBar.DrawBar", "Occurs when an owner drawn menu or toolbar needs to be drawn.")]
		public event DrawBarEventHandler DrawBar
		{
			add { this.DrawBarEvent += value; }
			remove { this.DrawBarEvent -= value; }
		}

		/// <summary>
		/// Occurs when toolbar's floating caption needs to be measured.
		/// </summary>
		[C1Description("C1ToolBar.MeasureFloatingCaption", "Occurs when a floating toolbar's caption needs to be measured. " +
			 "Allows to customize the toolbar's size.")]
		public event MeasureFloatingCaptionEventHandler MeasureFloatingCaption
		{
			add { this.MeasureFloatingCaptionEvent += value; }
			remove { this.MeasureFloatingCaptionEvent -= value; }
		}

		/// <summary>
		/// Occurs when toolbar's floating caption needs to be painted.
		/// </summary>
		[C1Description("C1ToolBar.DrawFloatingCaption", "Occurs when a floating toolbar's caption needs to be drawn. " +
			 "Allows to owner draw the caption.")]
		public event DrawFloatingCaptionEventHandler DrawFloatingCaption
		{
			add { this.DrawFloatingCaptionEvent += value; }
			remove { this.DrawFloatingCaptionEvent -= value; }
		}

		///<summary>
		/// Occurs when the current command link changes.
		///</summary>
		[C1Description("C1ToolBar.CurrentLinkChanged", "Occurs when the current command link changes.")]
		public event CommandLinkEventHandler CurrentLinkChanged
		{
			add { this.CurrentLinkChangedEvent += value; }
			remove { this.CurrentLinkChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the Wrap property changes.
		/// </summary>
		[C1Description("C1ToolBar.WrapChanged", "Occurs when the value of the Wrap property changes.")]
		public event EventHandler WrapChanged
		{
			add { this.WrapChangedEvent += value; }
			remove { this.WrapChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the WrapText property changes.
		/// </summary>
		[C1Description("C1ToolBar.WrapTextChanged", "Occurs when the value of the WrapText property changes.")]
		public event EventHandler WrapTextChanged
		{
			add { this.WrapTextChangedEvent += value; }
			remove { this.WrapTextChangedEvent -= value; }
		}


		#endregion
		#region Handlers

		private void HookupWithCommandContainer()
		{
			m_form.Resize += ContainerResized;
			m_form.Layout += ContainerLayout;
			m_flags |= HookFlags.ResizeHook | HookFlags.LayoutHook;
			// Deactivate is hooked only at runtime, so popups are never closed from a designer
			// form.
			if (!DesignMode)
			{
				m_form.Deactivate += FormDeactivated;
				m_flags |= HookFlags.DeactivateHook;
			}
		}
		private void UnhookFromCommandContainer()
		{
			if (m_form != null)
			{
				if ((m_flags & HookFlags.ResizeHook) != 0)
				{
					m_form.Resize -= ContainerResized;
				}
				if ((m_flags & HookFlags.LayoutHook) != 0)
				{
					m_form.Layout -= ContainerLayout;
				}
				if ((m_flags & HookFlags.DeactivateHook) != 0)
				{
					m_form.Deactivate -= FormDeactivated;
				}
			}
			// The flags are cleared even when m_form is null, so a later hookup starts from
			// nothing.
			m_flags = HookFlags.None;
		}

		private void FormDeactivated(object sender, EventArgs e)
		{
			// Open popups close when the form deactivates, except while the stack is changing
			// active state, or when the mouse is over any bar on the stack, since that
			// deactivation came from the popup itself.
			if (!C1CommandStack.CurrentStack.IsEmpty && !C1CommandStack.CurrentStack.ChangingActiveState)
			{
				Point point = System.Windows.Forms.Control.MousePosition;
				foreach (object item in C1CommandStack.CurrentStack)
				{
					if (((IBarInternal)item).ContainsScreenPoint(point))
						return;
				}
				BarAddIn.PopDownAll(true);
			}
		}

		private void ContainerResized(object sender, EventArgs e)
		{
			LayoutContainer();
		}

		private void ContainerLayout(object sender, LayoutEventArgs e)
		{
			LayoutContainer();
		}

		private void LayoutContainer()
		{
			// Layout is skipped while the form or its MDI parent is minimized, so the bar is not
			// repacked against the minimized window's size.
			Form f = FindForm();
			if (f != null && f.WindowState == FormWindowState.Minimized)
				return;
			if (f != null && f.MdiParent != null
				&& f.MdiParent.WindowState == FormWindowState.Minimized)
				return;

			// if bar occupies whole space of the parent, and AutoSize is true, then repack bar's links
			if (AutoSize && Parent != null)
			{
				Size szParent = Parent.ClientSize;
				// A bar on a C1CommandDock is sized against the dock's parent, not the dock
				// itself.
				if (Parent is C1CommandDock && Parent.Parent != null)
					szParent = Parent.Parent.ClientSize;
				// A zero-width or zero-height container would pack every link out of view, so no
				// relayout is done then.
				if (szParent.Width > 0 && szParent.Height > 0)
				{
					m_barAddIn.RelayoutPending = true;
					m_barAddIn.OnLayout();
				}
			}
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.DockChanged event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data.</param>
		protected override void OnDockChanged(EventArgs e)
		{
			// check disallowed autosize combination:
			if (Dock != DockStyle.None)
			{
				// A docked bar can be neither auto-sized nor movable. Both are cleared through
				// TypeDescriptor so the designer records the change; the AutoSize and Movable
				// setters reset Dock to None in return.
				TypeDescriptor.GetProperties(this)["AutoSize"].SetValue(this, false);
				TypeDescriptor.GetProperties(this)["Movable"].SetValue(this, false);
			}

			// invalidate commandlinks layout, so that parent form could call OnNeedRecalcLayout from OnLayout
			CommandLinks.SetAllUsed(false);

			// enforce self-size if docked
			if (Parent != null && Dock != DockStyle.None)
			{
				// A docked bar takes the full parent extent along the docked axis. For example,
				// docking Top in a parent 640 pixels wide gives Width 640, and Fill takes the
				// whole client rectangle.
				switch (Dock)
				{
					case DockStyle.Left:
					case DockStyle.Right:
						Height = Parent.ClientRectangle.Height;
						break;
					case DockStyle.Top:
					case DockStyle.Bottom:
						Width = Parent.ClientRectangle.Width;
						break;
					case DockStyle.Fill:
						SetBounds(0, 0, Parent.ClientRectangle.Width, Parent.ClientRectangle.Height);
						break;
				}
			}
			base.OnDockChanged(e);
		}
		private void ParentChanged_Holder(object sender, EventArgs e)
		{
			((Control)sender).ParentChanged -= ParentChanged_Holder;
			if (CommandHolder == null)
			{
				CommandHolder = BarAddIn.ProvideHolder(this);
				if (CommandHolder == null)
				{
					// no holder - try ancestors:
					Control ctl = null;
					// This walks to the topmost ancestor and waits for that one to be parented.
					// The search repeats up the chain until a holder is provided.
					for (Control p = sender as Control; p != null; p = p.Parent)
						ctl = p;
					if (ctl != null)
						ctl.ParentChanged += ParentChanged_Holder;
				}
			}
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.ParentChanged event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data.</param>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			if (CommandHolder == null && Parent != null)
			{
				// C1ToolBar located on the C1CommandDock?
				CommandHolder = BarAddIn.ProvideHolder(Parent);
				// No holder was found from the parent, so the search is retried once the parent
				// itself is re-parented.
				if (CommandHolder == null)
				{
					// no holder - try ancestors:
					Parent.ParentChanged += ParentChanged_Holder;
				}
			}

			// Handlers on the previous parent are removed before the new parent is recorded; any
			// exception from the removal is swallowed.
			if (m_containerControl != null)
			{
				// Unsubribe from parent control:
				try
				{
					m_containerControl.Resize -= ContainerResized;
					m_containerControl.Layout -= ContainerLayout;
				}
				catch { }
			}
			m_containerControl = this.Parent;

			// invalidate commandlinks layout, so that parent form could call OnNeedRecalcLayout from OnLayout
			CommandLinks.SetAllUsed(false);

			if (m_containerControl != null)
			{
				// Subscribe to parent control:
				m_containerControl.Resize += ContainerResized;
				// The same handlers are removed in Dispose and when the parent changes again, so
				// each parent holds at most one subscription.
				m_containerControl.Layout += ContainerLayout;
				if (m_styleDescriptor != null)
					m_styleDescriptor.Reset();

				// A customize button left on from earlier is silently switched off under any other
				// parent. The CustomizeButton setter throws instead.
				if (!(Parent is C1CommandDock)
					&& !(Parent is FloatingCaptionForm)
					&& m_customizeButton)
				{
					// customize button is only allowed on docked bars
					m_customizeButton = false;
				}
			}

			m_barAddIn.OnParentChanged(e);
		}

		internal Size GetBarSize(Rectangle screenbounds)
		{
			return m_barAddIn.ComputeSize(screenbounds);
		}

		/// <summary>
		/// Raises the Control.Paint event.
		/// </summary>
		/// <param name="e">A PaintEventArgs that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			m_barAddIn.OnPaint(e);
		}

		/// <summary>
		/// Raises the ControlAdded event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			// Any child change invalidates cached link layout.
			this.CommandLinks.SetAllUsed(false);
			base.OnControlAdded(e);
			// A child left Transparent takes the bar's resolved BackColor when the renderer paints
			// a solid background.
			if (e.Control.BackColor == Color.Transparent
				&& ((IC1CommandBar)this).Renderer.SolidBackgound)
			{
				e.Control.BackColor = this.BackColor;
			}
		}


		protected override void OnControlRemoved(ControlEventArgs e)
		{
			this.CommandLinks.SetAllUsed(false);
			base.OnControlRemoved(e);
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			// The add-in lays out links before base raises the Layout event.
			m_barAddIn.OnLayout();
			base.OnLayout(e);
		}

		/// <summary>
		/// Raises the Control.LocationChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);

			// While the location is locked, moves are not recorded in BarLocation. Auto-sized bars
			// still relayout on every move.
			if (!m_ignoreLocation)
			{
				m_newlocation = new Point?(this.Location);
			}
			if (m_autoSize)
				m_barAddIn.OnLayout();
		}

		/// <summary>
		/// Raises the Control.FontChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			CommandLinks.SetAllUsed(false);
			m_barAddIn.OnLayout();
		}

		/// <summary>
		/// Raises the Control.SystemColorsChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);

			if (m_styleDescriptor != null)
				m_styleDescriptor.Reset();

			m_barAddIn.RefreshStyle();
		}

		/// <summary>
		/// Called after the control has been added to another container.
		/// </summary>
		protected override void InitLayout()
		{
			// The form is hooked only once here. After that, the MasterForm getter and setter
			// manage the hook.
			if (m_form == null)
			{
				UnhookFromCommandContainer();
				m_form = FindForm();
				if (m_form != null)
				{
					HookupWithCommandContainer();
				}
			}

			m_barAddIn.OnInitLayout();
			base.InitLayout();
		}

		/// <summary>
		/// Raises the Control.MouseEnter event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			// In design mode mouse input goes neither to the add-in nor to base, so no Mouse
			// events are raised.
			if (!DesignMode)
			{
				m_barAddIn.OnMouseEnter(e);
				base.OnMouseEnter(e);
			}
		}
		/// <summary>
		/// Raises the MouseMove event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!DesignMode)
			{
				m_barAddIn.OnMouseMove(e);
				base.OnMouseMove(e);
			}
		}
		/// <summary>
		/// Raises the MouseHover event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnMouseHover(EventArgs e)
		{
			if (!DesignMode)
			{
				m_barAddIn.OnMouseHover(e);
				base.OnMouseHover(e);
			}
		}
		/// <summary>
		/// Raises the MouseDown event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!DesignMode)
			{
				m_barAddIn.OnMouseDown(e);
				base.OnMouseDown(e);
			}
		}
		/// <summary>
		/// Raises the MouseUp event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!DesignMode)
			{
				m_barAddIn.OnMouseUp(e);
				base.OnMouseUp(e);
			}
		}
		/// <summary>
		/// Raises the MouseWheel event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (!DesignMode)
			{
				m_barAddIn.OnMouseWheel(e);
				base.OnMouseWheel(e);
			}
		}
		/// <summary>
		/// Raises the MouseLeave event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			if (!DesignMode)
			{
				m_barAddIn.OnMouseLeave(e);
				base.OnMouseLeave(e);
			}
		}
		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged(e);
		}
		protected override void OnBackgroundImageLayoutChanged(EventArgs e)
		{
			if (m_styleDescriptor != null)
				m_styleDescriptor.Reset();

			base.OnBackgroundImageLayoutChanged(e);
		}
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);

			if (m_styleDescriptor != null)
				m_styleDescriptor.Reset();
			// The parent is repainted as well as the bar on a color change.
			if (Parent != null)
				Parent.Invalidate();
		}
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);

			if (m_styleDescriptor != null)
				m_styleDescriptor.Reset();
			if (Parent != null)
				Parent.Invalidate();
		}

		/// <summary>
		/// Raises the Control.VisibleChanged event.
		/// </summary>
		/// <param name="value">The new value of the Visible property.</param>
		protected override void SetVisibleCore(bool value)
		{
			base.SetVisibleCore(value);
			// Dockability follows visibility after the base state has changed.
			m_barAddIn.SetDockable(value);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			// A floating bar's parent is repainted on a text change.
			if (Floating)
				Parent.Invalidate();
		}

		/// <summary>
		/// This is set when a cursor change comes from the parent. The add-in then does not refresh
		/// its cursor for an inherited change, and the flag is cleared after every OnCursorChanged.
		/// </summary>
		bool m_ignoreCursor = false;
		protected override void OnCursorChanged(EventArgs e)
		{
			if (!m_ignoreCursor)
				m_barAddIn.UpdateCursor();
			base.OnCursorChanged(e);
			m_ignoreCursor = false;
		}

		protected override void OnParentCursorChanged(EventArgs e)
		{
			// The flag must be set before base is called, because base raises OnCursorChanged for
			// the inherited cursor.
			m_ignoreCursor = true;
			base.OnParentCursorChanged(e);
		}

		protected override void OnRightToLeftChanged(EventArgs e)
		{
			CommandLinks.SetAllUsed(false);
			m_barAddIn.OnLayout();
			Invalidate();

			base.OnRightToLeftChanged(e);
		}

		#endregion
		#region public properties

		/// <summary>
		/// Gets or sets a value indicating whether the control can accept focus.
		/// Use the C1ToolBar.TabStop property to hide the focus 
		/// or show the focus rectangle around the Title container.
		/// </summary>
		/// <remarks>
		/// The TabStop property is set to false by default.
		/// </remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(false)]
		public new bool TabStop
		{
			// This always reports false and ignores assignments. TabIndex likewise always reports
			// 0.
			get { return false; }
			set { }
		}

		/// <summary>
		/// Gets or sets the tab order of the control within its container.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(0)]
		public new int TabIndex
		{
			get { return 0; }
			set { }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control should hide the first separator.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ToolBar.HideFirstDelimiter", "Gets or sets a value indicating whether the control should hide the first delimiter.")]
		[DefaultValue(false)]
		public bool HideFirstDelimiter
		{
			get { return m_hideFirstSeparator; }
			set { m_hideFirstSeparator = value; }
		}

		void ResetBackImage()
		{
			ResetBackColor();
			ResetForeColor();
			ResetBackHiColor();
			ResetForeHiColor();
			this.BackgroundImage = null;
		}


		/// <summary>
		/// Gets or sets the font of the text displayed by the control.
		/// </summary>
		public override Font Font
		{
			// m_font holds only an explicit or theme font. Null means the font is inherited
			// through base.Font.
			get { return m_font ?? base.Font; }
			set
			{
				// base.Font is never assigned, so the change notification has to be raised here by
				// hand. Setting the same font again raises nothing.
				if (!object.Equals(m_font, value))
				{
					m_font = value;
					this.OnFontChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Resets font to default
		/// </summary>
		public override void ResetFont()
		{
			base.ResetFont();
			// While themed, resetting returns to the theme font instead of the inherited one.
			// Unthemed, m_font becomes null and the getter falls back to base.Font.
			Font = m_validThemeCalled ? m_fontFromTheme : null;
		}

		/// <summary>
		/// returns true if font changed
		/// </summary>
		protected bool ShouldSerializeFont()
		{
			// While themed, only a font different from the theme font is serialized. Without a
			// theme, any explicit font is serialized.
			if (m_validThemeCalled)
				return !object.Equals(m_font, m_fontFromTheme);
			else
				return m_font != null;
		}

		/// <summary>
		/// Gets or sets the background color
		/// </summary>
		public new Color BackColor
		{
			get
			{
				// The order of resolution is the explicit color, then the style descriptor
				// default, then SystemColors.Control. base.BackColor stays Transparent, as set in
				// the constructor.
				if (m_backColor != Color.Empty) return m_backColor;
				if (m_styleDescriptor != null)
				{
					return m_styleDescriptor.DefaultBackColor;
				}
				return SystemColors.Control;
			}
			set
			{
				// There is no equality check, so every assignment, even an unchanged one, raises
				// OnBackColorChanged.
				m_backColor = value;
				this.OnBackColorChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets BackColor property so that it would be only set from theme settings
		/// and that default values would be used if no themes are available
		/// </summary>
		public new void ResetBackColor()
		{
			// Clearing the color raises no BackColorChanged; only the descriptor is reset.
			m_backColor = Color.Empty;
			if (m_styleDescriptor != null)
				m_styleDescriptor.Reset();
		}

		/// <summary>
		/// returns true if BackColor changed
		/// </summary>
		protected new bool ShouldSerializeBackColor()
		{
			return m_backColor != Color.Empty;
		}

		/// <summary>
		/// Gets or sets the background color of the highlighted item.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ToolBar.BackHiColor", "Gets or sets the background color of the highlighted item.")]
		[System.ComponentModel.Browsable(true)]
		public Color BackHiColor
		{
			get
			{
				if (m_buttonHiBackColor != Color.Empty) return m_buttonHiBackColor;
				if (m_styleDescriptor != null)
				{
					return m_styleDescriptor.DefaultBackHiColor;
				}
				return SystemColors.Highlight;
			}
			set
			{
				if (m_buttonHiBackColor != value)
				{
					m_buttonHiBackColor = value;
					OnBackHiColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Resets BackHiColor property so that it would be only set from theme settings
		/// and that default values would be used if no themes are available
		/// </summary>
		protected void ResetBackHiColor()
		{
			m_buttonHiBackColor = Color.Empty;
		}

		/// <summary>
		/// returns true if BackHiColor changed
		/// </summary>
		protected bool ShouldSerializeBackHiColor()
		{
			return m_buttonHiBackColor != Color.Empty;
		}

		/// <summary>
		/// Gets or sets the text color of the highlighted item.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ToolBar.ForeHiColor", "Gets or sets the text color of the highlighted item.")]
		[System.ComponentModel.Browsable(true)]
		public Color ForeHiColor
		{
			get
			{
				if (m_buttonHiForeColor != Color.Empty) return m_buttonHiForeColor;
				if (m_styleDescriptor != null)
				{
					return m_styleDescriptor.DefaultForeHiColor;
				}
				return SystemColors.HighlightText;
			}
			set
			{
				if (m_buttonHiForeColor != value)
				{
					m_buttonHiForeColor = value;
					OnForeHiColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Resets ForeHiColor property so that it would be only set from theme settings
		/// and that default values would be used if no themes are available
		/// </summary>
		protected void ResetForeHiColor()
		{
			m_buttonHiForeColor = Color.Empty;
		}

		/// <summary>
		/// returns true if ForeHiColor changed
		/// </summary>
		protected bool ShouldSerializeForeHiColor()
		{
			return m_buttonHiForeColor != Color.Empty;
		}

		///<summary>
		/// Designer is allowed to query the context data for the form
		/// and search it for the context container
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public C1CommandHolder CommandHolder
		{
			get
			{
				return m_holder;
			}
			set
			{
				if (value != m_holder)
				{
					if (m_holder != null)
					{
						// A holder associated with the current one does not replace it.
						if (value != null && m_holder.IsAssociatedWith(value))
							return;
						m_holder.Initialized -= HolderChanged;
					}
					// The descriptor is rebuilt with the new holder before Initialized is
					// subscribed.
					m_holder = value;
					((IC1StyledControl)this).RecreateStyleDescriptor();
					if (m_holder != null)
					{
						m_holder.Initialized += HolderChanged;
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether the toolbar is floating.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1ToolBar.Floating", "Indicates whether the toolbar is floating.")]
		public bool Floating
		{
			get { return m_barAddIn.IsFloating; }
		}

		/// <summary>
		/// Gets or sets the orientation of the toolbar.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1ToolBar.Horizontal", "Gets or sets the orientation of the toolbar.")]
		[Browsable(true)]
		[DefaultValue(true)]
		public bool Horizontal
		{
			get { return m_barAddIn.Horizontal; }
			set
			{
				if (m_barAddIn.Horizontal != value)
				{
					m_barAddIn.Horizontal = value;
					// In DropDownMenu style this call turns Horizontal straight back to false, yet
					// HorizontalChanged is still raised below.
					_FixToStyle();
					CommandLinks.SetAllUsed(false);
					((IBarInternal)this).Refresh();
					OnHorizontalChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the toolbar can be moved by the user.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1ToolBar.Movable", "Gets or sets the value indicating whether the toolbar can be moved by the user.")]
		[RefreshProperties(RefreshProperties.All)]
		public bool Movable
		{
			get
			{
				// At runtime a movable bar also needs an enabled parent. A null Parent never
				// reaches Parent.Enabled, because EffectiveMovable is false whenever Parent is not
				// a C1CommandDock.
				if (DesignMode)
					return EffectiveMovable;
				else
					return EffectiveMovable && Parent.Enabled;
			}
			set
			{
				// The effective value from before the change is kept, so Refresh runs only when
				// the result actually flips, not on every assignment.
				bool moveable = EffectiveMovable;
				m_movable = value;
				_FixToStyle();
				// Movable and docking exclude each other. Going through the property descriptor
				// makes the Dock change visible to the designer, just as OnDockChanged clears
				// Movable and AutoSize the same way.
				if (Movable)
					TypeDescriptor.GetProperties(this)["Dock"].SetValue(this, DockStyle.None);
				if (moveable != EffectiveMovable)
					((IBarInternal)this).Refresh();
			}
		}

		/// <summary>
		/// Used for designer serialization
		/// </summary>
		protected internal void ResetMovable()
		{
			m_movable = true;
		}

		/// <summary>
		/// Used for designer serialization
		/// </summary>
		protected internal bool ShouldSerializeMovable()
		{
			return !m_movable;
		}

		internal bool EffectiveMovable
		{
			get
			{
				// In design mode only the flag and a C1CommandDock parent count. At runtime the
				// bar must also be undocked, and its top ancestor must be a Form.
				if (DesignMode)
					return m_movable && Parent is C1CommandDock;
				else
					return m_movable && Parent is C1CommandDock
						&& Dock == DockStyle.None && ((IBarInternal)this).MasterParent is Form;
			}
		}

		/// <summary>
		/// Gets or sets the layout of the buttons when the toolbar is horizontal.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.ButtonLayoutHorz", "Gets or sets the layout of the buttons when the toolbar is horizontal.")]
		[DefaultValue(ButtonLayoutEnum.TextOnRight)]
		public ButtonLayoutEnum ButtonLayoutHorz
		{
			get { return m_buttonLayoutHorz; }
			set
			{
				if (m_buttonLayoutHorz != value)
				{
					m_buttonLayoutHorz = value;
					CommandLinks.SetAllUsed(false);
					((IBarInternal)this).Refresh();
					OnButtonLayoutHorzChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the layout of the buttons when the toolbar is vertical.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.ButtonLayoutVert", "Gets or sets the layout of the buttons when the toolbar is vertical.")]
		[DefaultValue(ButtonLayoutEnum.TextBelow)]
		public ButtonLayoutEnum ButtonLayoutVert
		{
			get { return m_buttonLayoutVert; }
			set
			{
				if (m_buttonLayoutVert != value)
				{
					m_buttonLayoutVert = value;
					_FixToStyle();
					CommandLinks.SetAllUsed(false);
					((IBarInternal)this).Refresh();
					OnButtonLayoutVertChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the default look of the buttons when the toolbar is horizontal.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.ButtonLookHorz", "Gets or sets the default look of the buttons when the toolbar is horizontal.")]
		[DefaultValue(ButtonLookFlags.Default)]
		public ButtonLookFlags ButtonLookHorz
		{
			get { return m_buttonLookHorz; }
			set
			{
				if (m_buttonLookHorz != value)
				{
					m_buttonLookHorz = value;
					CommandLinks.SetAllUsed(false);
					((IBarInternal)this).Refresh();
					OnButtonLookHorzChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the default look of the buttons when the toolbar is vertical.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.ButtonLookVert", "Gets or sets the default look of the buttons when the toolbar is vertical.")]
		[DefaultValue(ButtonLookFlags.Default)]
		public ButtonLookFlags ButtonLookVert
		{
			get { return m_buttonLookVert; }
			set
			{
				if (m_buttonLookVert != value)
				{
					m_buttonLookVert = value;
					_FixToStyle();
					CommandLinks.SetAllUsed(false);
					((IBarInternal)this).Refresh();
					OnButtonLookVertChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum size (width and height) of button in toolbar.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ToolBar.MinButtonSize", "Gets or sets the minimum size (width and height) of button in toolbar.")]
		[DefaultValue(DefaultMinButtonSize)]
		public int MinButtonSize
		{
			get { return m_barAddIn.ButtonSize; }
			set
			{
				if (m_barAddIn.ButtonSize != value)
				{
					m_barAddIn.ButtonSize = value;
					// ButtonSize may not keep the value it was given. The refresh and the change
					// event happen only if the stored value matches the request; otherwise the
					// assignment leaves no other effect.
					if (m_barAddIn.ButtonSize == value)
					{
						CommandLinks.SetAllUsed(false);
						((IBarInternal)this).Refresh();
						OnMinButtonSizeChanged(EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the width for all buttons (applies to horizontal toolbars only; if 0, buttons are individually sized).
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1ToolBar.ButtonWidth", "Gets or sets the width for all buttons (applies to horizontal toolbars only; if 0, buttons are individually sized).")]
		[DefaultValue(0)]
		public int ButtonWidth
		{
			get { return m_barAddIn.ButtonWidth; }
			set
			{
				if (m_barAddIn.ButtonWidth != value)
				{
					m_barAddIn.ButtonWidth = value;
					// As with MinButtonSize, the refresh and ButtonWidthChanged run only if the
					// add-in actually stored the requested width.
					if (value == m_barAddIn.ButtonWidth)
					{
						CommandLinks.SetAllUsed(false);
						((IBarInternal)this).Refresh();
						OnButtonWidthChanged(EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the visibility of customize button.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.CustomizeButton", "Gets or sets the visibility of customize button.")]
		[DefaultValue(false)]
		public bool CustomizeButton
		{
			get { return m_customizeButton; }
			set
			{
				if (m_customizeButton != value)
				{
					// Turning the customize button on under a parent that is not a dock or
					// floating form throws; turning it off never throws.
					if (value && !CanHostCustomize())
						throw new C1CommandException(Strings.OnlyDockedBarsCustomizable);

					m_customizeButton = value;
					_FixToStyle();
					((IBarInternal)this).Refresh();
					OnCustomizeButtonChanged(EventArgs.Empty);
				}
			}
		}

		internal bool CanHostCustomize()
		{
			// A null parent is accepted so the property can be set before the bar is parented.
			// OnParentChanged clears it later if the parent does not qualify.
			return Parent == null || Parent is C1CommandDock || Parent is FloatingCaptionForm;
		}

		/// <summary>
		/// Gets or sets the value indicating whether to force all buttons to comply with ButtonLookHorz.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.ButtonLookEnforceHorz", "Gets or sets the value indicating whether to force all buttons to comply with ButtonLookHorz.")]
		[DefaultValue(false)]
		public bool ButtonLookEnforceHorz
		{
			get { return m_buttonLookEnforceHorz; }
			set
			{
				if (m_buttonLookEnforceHorz != value)
				{
					m_buttonLookEnforceHorz = value;
					((IBarInternal)this).Refresh();
					OnButtonLookEnforceHorzChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether to force all buttons to comply with ButtonLookVert.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.ButtonLookEnforceVert", "Gets or sets the value indicating whether to force all buttons to comply with ButtonLookVert.")]
		[DefaultValue(false)]
		public bool ButtonLookEnforceVert
		{
			get { return m_buttonLookEnforceVert; }
			set
			{
				if (m_buttonLookEnforceVert != value)
				{
					m_buttonLookEnforceVert = value;
					((IBarInternal)this).Refresh();
					OnButtonLookEnforceVertChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets the collection of commandlinks.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.CommandLinks", "Gets the collection of commandlinks.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1CommandLinks CommandLinks
		{
			get { return m_commandLinks; }
		}

		internal C1VisibleLinks MainVisibleLinks
		{
			get { return m_visibleLinks; }
		}

		///<summary>
		/// Indicates the effective layout of the buttons.
		///</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ButtonLayoutEnum ButtonLayoutCurrent
		{
			get
			{
				return this.Horizontal ? m_buttonLayoutHorz : m_buttonLayoutVert;
			}
		}

		/// <summary>
		/// Indicates the effective look of the buttons.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ButtonLookFlags ButtonLookCurrent
		{
			get
			{
				ButtonLookFlags look = Horizontal ? ButtonLookHorz : ButtonLookVert;
				// Default resolves to Image as the effective look.
				if (look == ButtonLookFlags.Default)
					look = ButtonLookFlags.Image;
				return look;
			}
		}

		/// <summary>
		/// Indicates the effective value of what to enforce.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ButtonLookEnforceCurrent
		{
			get
			{
				return this.Horizontal ? m_buttonLookEnforceHorz : m_buttonLookEnforceVert;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether to show background image in the image bar of dropdown menus.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ToolBar.BackImageInImageBar", "Gets or sets the value indicating whether to show background image in the image bar of dropdown menus.")]
		[DefaultValue(false)]
		public bool BackImageInImageBar
		{
			get { return m_backImageInImageBar; }
			set
			{
				m_backImageInImageBar = value;
				if (m_styleDescriptor != null)
					m_styleDescriptor.Reset();
			}
		}

		/// <summary>
		/// Gets or sets the border of the toolbar control. 
		/// </summary>
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(System.Drawing.Design.UITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public C1Border Border
		{
			get { return m_border; }
			set
			{
				if (m_border != value)
				{
					m_border = value;
					// A border already hosted by this bar raises BorderChanged here directly.
					// Otherwise it is attached to this bar first.
					if (m_border.HostControl != this)
						m_border.HostControl = this;
					else
						OnBorderChanged(EventArgs.Empty);
					((IBarInternal)this).Refresh();
				}

			}
		}

		/// <summary>
		/// Used for designer serialization
		/// </summary>
		public void ResetBorder()
		{
			m_border.ResetToDefaults();
		}

		/// <summary>
		/// returns true if Border changed
		/// </summary>
		protected bool ShouldSerializeBorder()
		{
			return !m_border.IsEmpty();
		}

		/// <summary>
		/// Gets or sets the value indicating whether the toolbar automatically adjusts it size to fit all items.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1ToolBar.AutoSize", "Gets or sets the value indicating whether the toolbar automatically adjusts it size to fit all items.")]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.All)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		public new bool AutoSize
		{
			get { return this.m_autoSize; }
			set
			{
				if (this.m_autoSize != value)
				{
					this.m_autoSize = value;
					// Changing AutoSize restarts the links from the first one and drops all cached
					// link layout.
					m_barAddIn.FirstLinkIndex = 0;
					CommandLinks.SetAllUsed(false);
					if (this.m_autoSize)
						TypeDescriptor.GetProperties(this)["Dock"].SetValue(this, DockStyle.None);
					m_barAddIn.OnLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the button alignment for vertical toolbars.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1ToolBar.ButtonAlign", "Gets or sets the button alignment for vertical toolbars.")]
		[DefaultValue(StringAlignment.Center)]
		public StringAlignment ButtonAlign
		{
			get { return this.m_buttonAlign; }
			set
			{
				if (this.m_buttonAlign != value)
				{
					this.m_buttonAlign = value;
					_FixToStyle();
					CommandLinks.SetAllUsed(false);
					((IBarInternal)this).Refresh();
					OnButtonAlignChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the style of the toolbar.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1ToolBar.ToolBarStyle", "Gets or sets the style of the toolbar.")]
		[DefaultValue(ToolBarStyleEnum.Default)]
		public ToolBarStyleEnum ToolBarStyle
		{
			get { return this.m_toolBarStyle; }
			set
			{
				if (this.m_toolBarStyle != value)
				{
					this.m_toolBarStyle = value;
					_FixToStyle();
					// These defaults are restored only in the designer. At runtime the values
					// forced by DropDownMenu remain after switching back.
					if (this.m_toolBarStyle == ToolBarStyleEnum.Default && DesignMode)
					{
						// restore defaults explicitly, because changing of the ToolBarStyle value 
						// changes Horizontal value, which in turn changes these values in the FixToStyle:
						this.m_buttonAlign = StringAlignment.Center;
						this.m_buttonLookVert = ButtonLookFlags.Default;
						this.m_buttonLayoutVert = ButtonLayoutEnum.TextBelow;
					}
					CommandLinks.SetAllUsed(false);
					((IBarInternal)this).Refresh();
					OnToolBarStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating what can be customized in this toolbar.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.CustomizeOptions", "Gets or sets the value indicating what can be customized in this toolbar.")]
		[System.ComponentModel.Localizable(true)]
		[DefaultValue(CustomizeOptionsFlags.AllowAll)]
		public CustomizeOptionsFlags CustomizeOptions
		{
			get { return this.m_customizeOptionsFlags; }
			set
			{
				// The validator decides whether the change is accepted. A rejected value leaves
				// the flags unchanged.
				if (m_validator.UpdateValidValue(m_customizeOptionsFlags, value))
				{
					this.m_customizeOptionsFlags = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether to wrap the toolbar or show a "More..." button if not all items fit on a single line.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.Wrap", "Gets or sets the value indicating whether to wrap the toolbar or show a \"More...\" button if not all items fit on a single line.")]
		[DefaultValue(false)]
		public bool Wrap
		{
			// A floating bar always reports Wrap as true and ignores assignments. The FixedLayout
			// value is kept for when it docks again.
			get { return m_barAddIn.IsFloating ? true : m_barAddIn.FixedLayout; }
			set
			{
				if (m_barAddIn.IsFloating)
					return;

				if (m_barAddIn.FixedLayout != value)
				{
					m_barAddIn.FixedLayout = value;
					m_barAddIn.OnLayout();
					Invalidate();
					OnWrapChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether to wrap text in links when ButtonWidth is greater than zero and text doesn't fit.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.WrapText", "Gets or sets the value indicating whether to wrap text in links when ButtonWidth is greater than zero and text doesn't fit.")]
		[DefaultValue(false)]
		public bool WrapText
		{
			get { return m_wrapText; }
			set
			{
				if (m_wrapText != value)
				{
					m_wrapText = value;
					CommandLinks.SetAllUsed(false);
					((IBarInternal)this).Refresh();
					OnWrapTextChanged(EventArgs.Empty);
				}
			}
		}


		/// <summary>
		/// Indicates whether the toolbar is in customize mode.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1ToolBar.CustomizeMode", "Indicates whether the toolbar is in customize mode.")]
		public bool CustomizeMode
		{
			get { return m_barAddIn.CustMode; }
		}

		/// <summary>
		/// Gets or sets the value indicating whether the menu that is automatically created 
		/// when some items do not fit on the toolbar closes when an item on that menu is clicked.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.CloseMoreOnItemClick", "Gets or sets the value indicating whether the menu that is automatically created when some items do not fit on the toolbar closes when an item on that menu is clicked.")]
		[DefaultValue(true)]
		public bool CloseMoreOnItemClick
		{
			get { return this.m_closeMoreOnItemClick; }
			set { this.m_closeMoreOnItemClick = value; }
		}

		/// <summary>
		/// Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over toolbutton.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over toolbutton.")]
		public bool ShowToolTips
		{
			get
			{
				// An explicit override wins; otherwise the holder's setting applies. With no
				// holder, tooltips are shown.
				return m_showToolTips.HasValue ? m_showToolTips.Value : (m_holder == null || m_holder.ShowToolbarTooltips);
			}
			set
			{
				// Comparing with the nullable field means the first explicit assignment always
				// counts as a change, even if it equals the inherited value.
				if (m_showToolTips != value)
				{
					m_showToolTips = value;
					OnShowToolTipsChanged(EventArgs.Empty);
					// Turning tooltips off also hides a super tooltip that is currently shown.
					if (!ShowToolTips)
						ResetSuperTooltip();
				}
			}
		}

		internal void ClearShowToolTipsOverride()
		{
			// Null clears the override, so the holder's setting applies again.
			m_showToolTips = new bool?();
		}
		/// <summary>
		/// Used for designer serialization.
		/// </summary>
		protected bool ShouldSerializeShowToolTips()
		{
			return m_showToolTips.HasValue;
		}

		[C1Category("Behavior")]
		[C1Description("SuperTooltip", "The external instance of C1SuperTooltip class used to display tooltips.")]
		public C1SuperTooltipBase SuperTooltip
		{
			// An explicit instance wins; otherwise the holder's instance is used, or null if there
			// is no holder.
			get { return this.m_superTooltip ?? (this.m_holder == null ? null : this.m_holder.SuperTooltip); }
			set
			{
				if (this.m_superTooltip != value)
				{
					// The tooltip that is effective before the change is hidden, so it does not
					// stay on screen after being replaced.
					this.ResetSuperTooltip();
					this.m_superTooltip = value;
				}
			}
		}

		internal void ClearSuperTooltipOverride()
		{
			this.m_superTooltip = null;
		}

		/// <summary>
		/// Used for designer serialization.
		/// </summary>
		protected bool ShouldSerializeSuperTooltip()
		{
			return this.m_superTooltip != null;
		}

		private void ResetSuperTooltip()
		{
			C1SuperTooltipBase sht = this.SuperTooltip;
			if (sht != null && sht.Active)
				sht.Hide();
		}
		#endregion
		#region 'protected' OnXXX methods

		/// <summary>
		/// This method raises the <see cref="WrapChanged"/> event and should be called in the derived class in its implementations
		/// of the <see cref="Wrap"/> property setter.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnWrapChanged(EventArgs e)
		{
			if (this.WrapChangedEvent != null)
				this.WrapChangedEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="WrapTextChanged"/> event and should be called in the derived class in its implementations
		/// of the <see cref="WrapText"/> property setter.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnWrapTextChanged(EventArgs e)
		{
			if (this.WrapTextChangedEvent != null)
				this.WrapTextChangedEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="Reset"/> event and should be called in the derived class in its implementation 
		/// of the ResetBar() method that resets the command bar.
		/// </summary>
		/// <param name="e"></param>
		protected internal virtual void OnReset(EventArgs e)
		{
			if (this.ResetEvent != null)
				this.ResetEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="ButtonAlignChanged"/> event and should be called 
		/// in the derived class in its implementations of the 
		/// <see cref="ButtonAlign"/> property setter.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnButtonAlignChanged(EventArgs e)
		{
			if (this.ButtonAlignChangedEvent != null)
				this.ButtonAlignChangedEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="ButtonWidthChanged"/> event and should be called 
		/// in the derived class in its implementations of the 
		/// <see cref="ButtonWidth"/> property setter.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnButtonWidthChanged(EventArgs e)
		{
			if (this.ButtonWidthChangedEvent != null)
				this.ButtonWidthChangedEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="MinButtonSizeChanged"/> event and should be called 
		/// in the derived class in its implementations of the 
		/// <see cref="MinButtonSize"/> property setter.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnMinButtonSizeChanged(EventArgs e)
		{
			if (this.MinButtonSizeChangedEvent != null)
				this.MinButtonSizeChangedEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="CustomizeButtonChanged"/> event and should be called 
		/// in the derived class in its implementations of the 
		/// <see cref="CustomizeButton"/> property setter.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnCustomizeButtonChanged(EventArgs e)
		{
			if (this.CustomizeButtonChangedEvent != null)
				this.CustomizeButtonChangedEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="ToolBarStyleChanged"/> event and should be called 
		/// in the derived class in its implementations of the 
		/// <see cref="ToolBarStyle"/> property setter.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnToolBarStyleChanged(EventArgs e)
		{
			if (this.ToolBarStyleChangedEvent != null)
				this.ToolBarStyleChangedEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="HorizontalChanged"/> event and should be called 
		/// in the derived class in its implementations of the 
		/// <see cref="Horizontal"/> property setter.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnHorizontalChanged(EventArgs e)
		{
			if (this.HorizontalChangedEvent != null)
				this.HorizontalChangedEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="BorderChanged"/> event and should be called 
		/// in the derived class in its implementations of the 
		/// <see cref="Border"/> property setter.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnBorderChanged(EventArgs e)
		{
			if (this.BorderChangedEvent != null)
				this.BorderChangedEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="MeasureFloatingCaption"/> event and should be called 
		/// in the derived class in its implementation of the 
		/// <see cref="OnMeasureFloatingCaption(MeasureFloatingCaptionEventArgs)"/> method.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnMeasureFloatingCaption(MeasureFloatingCaptionEventArgs e)
		{
			if (this.MeasureFloatingCaptionEvent != null)
				this.MeasureFloatingCaptionEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="DrawFloatingCaption"/> event and should be called 
		/// in the derived class in its implementation of the 
		/// <see cref="OnDrawFloatingCaption(DrawFloatingCaptionEventArgs)"/> method.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnDrawFloatingCaption(DrawFloatingCaptionEventArgs e)
		{
			if (this.DrawFloatingCaptionEvent != null)
				this.DrawFloatingCaptionEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="BackHiColorChanged"/> event and should be called 
		/// in the derived class in its implementations of the 
		/// <see cref="BackHiColor"/> property setter.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnBackHiColorChanged(EventArgs e)
		{
			// The descriptor is reset before Invalidate, so the repaint uses the new color.
			if (m_styleDescriptor != null)
				m_styleDescriptor.Reset();
			Invalidate();
			if (this.BackHiColorChangedEvent != null)
				this.BackHiColorChangedEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="ForeHiColorChanged"/> event and should be called 
		/// in the derived class in its implementations of the 
		/// <see cref="ForeHiColor"/> property setter.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnForeHiColorChanged(EventArgs e)
		{
			if (m_styleDescriptor != null)
				m_styleDescriptor.Reset();
			Invalidate();
			if (this.ForeHiColorChangedEvent != null)
				this.ForeHiColorChangedEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="ButtonLookHorzChanged"/> event and should be called 
		/// in the derived class in its implementation of the 
		/// <see cref="ButtonLookHorz"/> property setter.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnButtonLookHorzChanged(EventArgs e)
		{
			if (this.ButtonLookHorzChangedEvent != null)
				this.ButtonLookHorzChangedEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="ButtonLookVertChanged"/> event and should be called 
		/// in the derived class in its implementation of the 
		/// <see cref="ButtonLookVert"/> property setter.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnButtonLookVertChanged(EventArgs e)
		{
			if (this.ButtonLookVertChangedEvent != null)
				this.ButtonLookVertChangedEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="ButtonLookEnforceHorzChanged"/> event and should be called 
		/// in the derived class in its implementation of the 
		/// <see cref="ButtonLookEnforceHorz"/> property setter.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnButtonLookEnforceHorzChanged(EventArgs e)
		{
			if (this.ButtonLookEnforceHorzChangedEvent != null)
				this.ButtonLookEnforceHorzChangedEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="ButtonLookEnforceVertChanged"/> event and should be called 
		/// in the derived class in its implementation of the 
		/// <see cref="ButtonLookEnforceVert"/> property setter.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnButtonLookEnforceVertChanged(EventArgs e)
		{
			if (this.ButtonLookEnforceVertChangedEvent != null)
				this.ButtonLookEnforceVertChangedEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="ButtonLayoutHorzChanged"/> event and should be called 
		/// in the derived class in its implementation of the 
		/// <see cref="ButtonLayoutHorz"/> property setter.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnButtonLayoutHorzChanged(EventArgs e)
		{
			if (this.ButtonLayoutHorzChangedEvent != null)
				this.ButtonLayoutHorzChangedEvent(this, e);
		}
		/// <summary>
		/// This method raises the <see cref="ButtonLayoutVertChanged"/> event and should be called 
		/// in the derived class in its implementation of the 
		/// <see cref="ButtonLayoutVert"/> property setter.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnButtonLayoutVertChanged(EventArgs e)
		{
			if (this.ButtonLayoutVertChangedEvent != null)
				this.ButtonLayoutVertChangedEvent(this, e);
		}

		/// <summary>
		/// This method raises the <see cref="ShowToolTipsChanged"/> event and should be called 
		/// in the derived class in its implementations of the 
		/// <see cref="ShowToolTips"/> property setter.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if (this.ShowToolTipsChangedEvent != null)
				this.ShowToolTipsChangedEvent(this, e);
		}
		#endregion
		#region internal & ILocationLock members

		internal bool DesignTime
		{
			get { return DesignMode; }
		}

		private void HolderChanged(object sender, EventArgs e)
		{
			// When the holder finishes initializing, the current location is recorded. InitLayout
			// runs if no form is known yet.
			m_newlocation = new Point?(this.Location);
			if (m_form == null)
				InitLayout(); // probably not parented yet: get parent form and owne commands
		}

		internal void InvokeMouseUp()
		{
			// The null event args reach the add-in and, through base, any MouseUp subscriber.
			OnMouseUp(null);
		}

		internal bool LayoutPending
		{
			get { return m_layoutPending; }
			set { m_layoutPending = value; }
		}

		internal Point? LayoutAnchor
		{
			get
			{
				// The anchor is taken from BarLocation on first read. In design mode every later
				// read refreshes it from Location.
				if (m_floatingLocation == null)
					m_floatingLocation = new Point?(this.BarLocation);
				else if (DesignMode)
					m_floatingLocation = new Point?(Location);
				return m_floatingLocation;
			}
			set
			{
				m_floatingLocation = value;
				// Setting the anchor also sets BarLocation, so both report the same point.
				m_newlocation = value;
			}
		}

		internal Size GetHorizontalSize()
		{
			return m_barAddIn.CalculateSize(true);
		}

		internal Size GetVerticalSize()
		{
			return m_barAddIn.CalculateSize(false);
		}

		internal bool IsChildWindow
		{
			get { return (CreateParams.Style & WS_CHILD) == WS_CHILD; }
		}

		private void _FixToStyle()
		{
			// DropDownMenu style forces a vertical, near-aligned, text-and-image, non-movable bar
			// without a customize button. The fields are written directly, so none of the matching
			// change events fire here.
			if (ToolBarStyle == ToolBarStyleEnum.DropDownMenu)
			{
				m_buttonAlign = StringAlignment.Near;
				m_barAddIn.Horizontal = false;
				m_buttonLookVert = ButtonLookFlags.TextAndImage;
				m_buttonLayoutVert = ButtonLayoutEnum.TextOnRight;
				m_movable = false;
				m_customizeButton = false;
			}
		}

		internal void RaiseMeasureFloatingCaption(MeasureFloatingCaptionEventArgs e)
		{
			this.OnMeasureFloatingCaption(e);
		}

		internal void RaiseDrawFloatingCaption(DrawFloatingCaptionEventArgs e)
		{
			this.OnDrawFloatingCaption(e);
		}
		internal void RaiseBorderChanged()
		{
			OnBorderChanged(EventArgs.Empty);
		}

		void ILocationLock.LockLocation()
		{
			m_ignoreLocation = true;
		}

		void ILocationLock.UnlockLocation()
		{
			m_ignoreLocation = false;
		}

		void ILocationLock.SetLocation(Point p)
		{
			Location = p;
		}

		/// <summary>
		/// This records which handlers were actually attached, so unhooking removes only those.
		/// </summary>
		[Flags]
		private enum HookFlags
		{
			None = 0,
			ResizeHook = 1,
			LayoutHook = 2,
			DeactivateHook = 4,
		}
		#endregion

	}
}
