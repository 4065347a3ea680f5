// Written for a gap of the first commit: C1RadialMenu, the radial menu component. A program fills Items and
// shows the wheel at a point of a control with ShowMenu; RadialMenuRootItem ties the items to it and
// raises its events; RadialMenuWindow (a LayeredPopupWindow) paints the wheel and handles the mouse.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command.Localization;
using C1.Win.Command.Styles.RadialMenu;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents a radial (pie) menu: a wheel of items around a central navigation button,
	/// shown at a point of a form.
	/// </summary>
	[C1Description("C1RadialMenu", "Represents a radial menu: a wheel of items around a central navigation button.")]
	[ToolboxItem(true)]
	[DesignTimeVisible(true)]
	[DesignerCategory("Component")]
	[DefaultEvent("ItemCheck")]
	public class C1RadialMenu : Component
	{
		private readonly RadialMenuItemCollection _items = new RadialMenuItemCollection();
		private readonly RadialMenuRootItem _root;
		private RadialMenuWindow _window;
		private RadialMenuStyle _style;
		private int _sectorCount = 8;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="C1RadialMenu"/> class.
		/// </summary>
		public C1RadialMenu()
		{
			LicenseValidator.Validate(typeof(C1RadialMenu), this);
			_root = new RadialMenuRootItem(this);
			_items.ItemsChanged += (s, e) =>
			{
				if (e.NewItems != null)
				{
					foreach (IMenuItem item in e.NewItems)
					{
						item.ParentNode = _root;
					}
				}
			};
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1RadialMenu"/> class and adds it to a container.
		/// </summary>
		/// <param name="container">The container of the component.</param>
		public C1RadialMenu(IContainer container)
			: this()
		{
			container?.Add(this);
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets the collection of the items shown in the wheel.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Behavior")]
		[C1Description("C1RadialMenu.Items", "The collection of the items shown in the wheel.")]
		public RadialMenuItemCollection Items
		{
			get { return _items; }
		}

		/// <summary>
		/// Gets or sets the image shown in the navigation button at the top level of the menu.
		/// </summary>
		[DefaultValue(null)]
		[C1Category("Appearance")]
		[C1Description("C1RadialMenu.Image", "The image shown in the navigation button at the top level of the menu.")]
		public Image Image { get; set; }

		/// <summary>
		/// Gets or sets whether the menu responds to the user.
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("C1RadialMenu.Enabled", "Indicates whether the menu responds to the user.")]
		public bool Enabled { get; set; } = true;

		/// <summary>
		/// Gets or sets the number of sectors of the wheel (-1: one sector per item).
		/// </summary>
		[DefaultValue(8)]
		[C1Category("Behavior")]
		[C1Description("C1RadialMenu.SectorCount", "The number of sectors of the wheel (-1: one sector per item).")]
		public int SectorCount
		{
			get { return _sectorCount; }
			set
			{
				if (value < 1 && value != -1)
				{
					throw new ArgumentOutOfRangeException(Strings.Errors.SectorCountIsOutOfRange);
				}
				_sectorCount = value;
			}
		}

		/// <summary>
		/// Gets the style of the menu (colours of the wheel, items, navigation button and tooltip).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Appearance")]
		[C1Description("C1RadialMenu.Style", "The style of the menu.")]
		public RadialMenuStyle Style
		{
			get
			{
				if (_style == null)
				{
					_style = (RadialMenuStyle)new RadialMenuThemeProvider().GetEmptyTheme();
				}
				return _style;
			}
		}

		#endregion

		#region Show / hide

		/// <summary>
		/// Shows the menu with its centre at the specified point of a control.
		/// </summary>
		/// <param name="owner">The control the location is relative to (null: screen coordinates).</param>
		/// <param name="location">The centre of the wheel, in client coordinates of <paramref name="owner"/>.</param>
		public void ShowMenu(Control owner, Point location)
		{
			HideMenu();
			Form form = null;
			if (owner != null)
			{
				form = owner as Form ?? owner.FindForm();
				location = owner.PointToScreen(location);
			}
			_window = new RadialMenuWindow(this, _root, form, location);
			_window.Dismissed += (s, e) =>
			{
				if (_window == s)
				{
					_window = null;
				}
			};
		}

		/// <summary>
		/// Closes the menu if it is shown.
		/// </summary>
		public void HideMenu()
		{
			_window?.Dismiss();
			_window = null;
		}

		/// <summary>
		/// Releases the resources used by the component.
		/// </summary>
		/// <param name="disposing">True to release managed resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				HideMenu();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when an item of the menu is checked.
		/// </summary>
		[C1Description("C1RadialMenu.ItemCheck", "Occurs when an item of the menu is checked.")]
		public event EventHandler<RadialMenuItemCheckEventArgs> ItemCheck;

		/// <summary>
		/// Occurs when an item of the menu is unchecked.
		/// </summary>
		[C1Description("C1RadialMenu.ItemUncheck", "Occurs when an item of the menu is unchecked.")]
		public event EventHandler<RadialMenuItemUncheckEventArgs> ItemUncheck;

		/// <summary>
		/// Occurs when the sub-items of an item are about to open; can be cancelled.
		/// </summary>
		[C1Description("C1RadialMenu.ItemOpening", "Occurs when the sub-items of an item are about to open.")]
		public event CancelEventHandler ItemOpening;

		/// <summary>
		/// Occurs when the sub-items of an item were opened.
		/// </summary>
		[C1Description("C1RadialMenu.ItemOpened", "Occurs when the sub-items of an item were opened.")]
		public event EventHandler ItemOpened;

		/// <summary>
		/// Occurs when the sub-items of an item are about to close; can be cancelled.
		/// </summary>
		[C1Description("C1RadialMenu.ItemClosing", "Occurs when the sub-items of an item are about to close.")]
		public event CancelEventHandler ItemClosing;

		/// <summary>
		/// Occurs when the sub-items of an item were closed.
		/// </summary>
		[C1Description("C1RadialMenu.ItemClosed", "Occurs when the sub-items of an item were closed.")]
		public event EventHandler ItemClosed;

		/// <summary>
		/// Occurs before the tooltip of an item is shown; the handler can change the text.
		/// </summary>
		[C1Description("C1RadialMenu.CustomTooltipDisplaying", "Occurs before the tooltip of an item is shown.")]
		public event EventHandler<CustomTooltipDisplayingEventArgs> CustomTooltipDisplaying;

		/// <summary>
		/// Raises the <see cref="ItemCheck"/> event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnItemCheck(RadialMenuItemCheckEventArgs e)
		{
			ItemCheck?.Invoke(this, e);
			_window?.Refresh();
		}

		/// <summary>
		/// Raises the <see cref="ItemUncheck"/> event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnItemUncheck(RadialMenuItemUncheckEventArgs e)
		{
			ItemUncheck?.Invoke(this, e);
			_window?.Refresh();
		}

		/// <summary>
		/// Raises the <see cref="ItemOpening"/> event.
		/// </summary>
		/// <param name="e">The event data; set Cancel to keep the sub-items closed.</param>
		protected internal virtual void OnItemOpening(CancelEventArgs e)
		{
			ItemOpening?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ItemOpened"/> event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnItemOpened(EventArgs e)
		{
			ItemOpened?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ItemClosing"/> event.
		/// </summary>
		/// <param name="e">The event data; set Cancel to keep the sub-items open.</param>
		protected internal virtual void OnItemClosing(CancelEventArgs e)
		{
			ItemClosing?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ItemClosed"/> event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnItemClosed(EventArgs e)
		{
			ItemClosed?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="CustomTooltipDisplaying"/> event.
		/// </summary>
		/// <param name="e">The event data; the handler can change its ToolTip.</param>
		protected internal virtual void OnCustomTooltipDisplaying(CustomTooltipDisplayingEventArgs e)
		{
			CustomTooltipDisplaying?.Invoke(this, e);
		}

		#endregion
	}
}
