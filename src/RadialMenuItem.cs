using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
    /// <summary>
    /// Represents an item in a radial menu.
    /// </summary>
    [DefaultEvent("Click")]
    [C1Description("RadialMenuItem", "Creates a radial menu item, possibly with a submenu.")]
    public class RadialMenuItem : RadialMenuItemBase
    {
        /// <summary>
        /// An item with its own state and a child collection. Check, Uncheck, Opening, Opened,
        /// Closing and Closed bubble through ParentNode, so an ancestor hears about changes below
        /// it; Click does not bubble. Sector counts and spans are range-checked here.
        /// </summary>
        private string _name = string.Empty;
        private bool _checked;
#region ** Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RadialMenuItem"/> class.
        /// </summary>
        public RadialMenuItem()
        {
            // Enabled is an auto-property that would start false. Setting it here makes true the
            // default, which ShouldSerializeEnabled and ResetEnabled rely on.
            Enabled = true;
        }
#endregion ** Constructor

        #region Own members

        /// <summary>
        /// Gets a collection of items contained in this menu item.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Behavior")]
        [C1Description("RadialMenuItem.Items", "The collection of items contained in this menu item.")]
        public RadialMenuItemCollection Items
        {
            get
            {
                return _items;
            }
            set
            {
                // The field is initialized and can never be replaced with null, so _items is
                // always non-null for ChildCount and GetChild.
                if (value == null) throw new ArgumentNullException("Items cannot be null.");
                _items = value;
            }
        }
        private RadialMenuItemCollection _items = new RadialMenuItemCollection();

        /// <summary>
        /// Gets the parent of this menu item.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RadialMenuItem.Parent", "The parent of this menu item.")]
        public object Parent
        {
            // Typed as object; it is the IMenuItem this item reports to, or null when none is set.
            get { return ParentNode; }
        }

        /// <summary>
        /// Gets or sets the background color of this menu item.
        /// </summary>
        [DefaultValue(typeof(System.Drawing.Color), "")]
        [C1Category("Appearance")]
        [C1Description("RadialMenuItem.BackColor", "The background color of this menu item.")]
        public Color BackColor
        {
            // Color.Empty means no color is set for this item. It matches the DefaultValue of an
            // empty string, so the designer writes a color only when one is chosen. The same holds
            // for the other colors below.
            get { return _backColor; }
            set { _backColor = value; }
        }
        private Color _backColor = Color.Empty;

        /// <summary>
        /// Gets or sets the highlight color of this menu item.
        /// </summary>
        [DefaultValue(typeof(System.Drawing.Color), "")]
        [C1Category("Appearance")]
        [C1Description("RadialMenuItem.HighlightColor", "The highlight color of this menu item.")]
        public Color HighlightColor
        {
            get { return _highlightColor; }
            set { _highlightColor = value; }
        }
        private Color _highlightColor = Color.Empty;

        /// <summary>
        /// Gets or sets the check mark color of this menu item.
        /// </summary>
        [DefaultValue(typeof(System.Drawing.Color), "")]
        [C1Category("Appearance")]
        [C1Description("RadialMenuItem.CheckColor", "The check mark color of this menu item.")]
        public Color CheckColor
        {
            get { return _checkColor; }
            set { _checkColor = value; }
        }
        private Color _checkColor = Color.Empty;

        /// <summary>
        /// Gets or sets the non-expandable border color of this menu item.
        /// </summary>
        [DefaultValue(typeof(System.Drawing.Color), "")]
        [C1Category("Appearance")]
        [C1Description("RadialMenuItem.BorderColor", "The non-expandable border color of this menu item.")]
        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }
        private Color _borderColor = Color.Empty;

        /// <summary>
        /// Gets or sets the hot expandable border color of this menu item.
        /// </summary>
        [DefaultValue(typeof(System.Drawing.Color), "")]
        [C1Category("Appearance")]
        [C1Description("RadialMenuItem.HotExpandableBorderColor", "The hot expandable border color of this menu item.")]
        public Color HotExpandableBorderColor
        {
            get { return _hotExpandableBorderColor; }
            set { _hotExpandableBorderColor = value; }
        }
        private Color _hotExpandableBorderColor = Color.Empty;

        #endregion Own members

#region ** Own events

        /// <summary>
        /// Occurs when this menu item is clicked.
        /// </summary>
        [C1Description("RadialMenuItem.Click", "Occurs when this menu item is clicked.")]
        public event EventHandler Click;

        /// <summary>
        /// Raises the <see cref="E:Click"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected void OnClick(EventArgs e)
        {
            // Click is raised only on this item and is not passed to the parent, unlike Check and
            // the open and close events.
            if (Click != null)
            {
                Click(this, e);
            }
        }

        /// <summary>
        /// Occurs when this menu item is checked.
        /// </summary>
        [C1Description("RadialMenuItem.Check", "Occurs when this menu item is checked.")]
        public event EventHandler Check;

        /// <summary>
        /// Raises the <see cref="E:Check"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnCheck(EventArgs e)
        {
            Check?.Invoke(this, e);
            // The parent's NotifyChecked raises its own Check and passes the notice further up.
            // Every ancestor item therefore raises Check with itself as sender, while its own
            // Checked stays unchanged. The sender argument is not used by the overrides in this
            // file or in RadialMenuCommandItem.
            ParentNode?.NotifyChecked(this);
        }

        /// <summary>
        /// Occurs when this menu item is unchecked.
        /// </summary>
        [C1Description("RadialMenuItem.Uncheck", "Occurs when this menu item is unchecked.")]
        public event EventHandler Uncheck;

        /// <summary>
        /// Raises the <see cref="E:Uncheck"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnUncheck(EventArgs e)
        {
            Uncheck?.Invoke(this, e);
            // Bubbles the same way as OnCheck.
            ParentNode?.NotifyUnchecked(this);
        }

        /// <summary>
        /// Occurs when this menu item is opened.
        /// </summary>
        [C1Description("RadialMenuItem.Opened", "Occurs when this menu item is opened.")]
        public event EventHandler Opened;
        /// <summary>
        /// Raises the <see cref="E:Opened"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnOpened(EventArgs e)
        {
            Opened?.Invoke(this, e);
            // Opened bubbles through every RadialMenuItem parent; a RadialMenuCommandItem parent
            // raises its own Opened but passes it no further.
            ParentNode?.NotifyOpened();
        }

        /// <summary>
        /// Occurs when this menu item is opening.
        /// </summary>
        [C1Description("RadialMenuItem.Opening", "Occurs when this menu item is opening.")]
        public event CancelEventHandler Opening;
        /// <summary>
        /// Raises the <see cref="E:Opening"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
        protected virtual void OnOpening(CancelEventArgs e)
        {
            Opening?.Invoke(this, e);
            // Local handlers see the CancelEventArgs first, and the same instance then travels to
            // every ancestor, so an ancestor's handler can override a Cancel set here.
            ParentNode?.NotifyOpening(e);
        }

        /// <summary>
        /// Occurs when this menu item is closed.
        /// </summary>
        [C1Description("RadialMenuItem.Closed", "Occurs when this menu item is closed.")]
        public event EventHandler Closed;
        /// <summary>
        /// Raises the <see cref="E:Closed"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnClosed(EventArgs e)
        {
            // Bubbles the same way as OnOpened.
            Closed?.Invoke(this, e);
            ParentNode?.NotifyClosed();
        }

        /// <summary>
        /// Occurs when this menu item is closing.
        /// </summary>
        [C1Description("RadialMenuItem.Closing", "Occurs when this menu item is closing.")]
        public event CancelEventHandler Closing;
        /// <summary>
        /// Raises the <see cref="E:Closing"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
        protected virtual void OnClosing(CancelEventArgs e)
        {
            Closing?.Invoke(this, e);
            // Same shared CancelEventArgs bubbling as OnOpening.
            ParentNode?.NotifyClosing(e);
        }
#endregion Own events

        #region Implements base class properties

        /// <summary>
        /// Gets or sets the name used to identify the item.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RadialMenuItemBase.Name", "The name used to identify the item.")]
        public override string Name
        {
            get
            {
                // update name to keep it in sych with designer
                if (Site != null) _name = Site.Name;
                // Site.Name can also be null, so the value is normalized here as well and the
                // getter never returns null.
                if (_name == null) _name = string.Empty;
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    // Null becomes an empty string and spaces become underscores, so "my item" is
                    // stored as "my_item".
                    _name = value ?? string.Empty;
                    _name = _name.Replace(" ", "_");
                    // The normalized name is pushed to the Site so the designer component is
                    // renamed too; the getter reads it back from there.
                    if (Site != null)
                    {
                        Site.Name = _name;
                    }
                }
            }
        }

        /// <summary>
        /// Determines if the <see cref="Name"/> property should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected override bool ShouldSerializeName()
        {
            // Reads through Name, so a sited item reports the designer's name.
            return !string.IsNullOrEmpty(Name);
        }

        /// <summary>
        /// Resets this member to its default value.
        /// </summary>
        protected override void ResetName()
        {
            Name = string.Empty;
        }

        /// <summary>
        /// Gets or sets the text associated with the menu item.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RadialMenuItemBase.Text", "The text associated with the menu item.")]
        public override string Text { get; set; }

        /// <summary>
        /// Determines if the <see cref="Text"/> property should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected override bool ShouldSerializeText()
        {
            // An empty string counts as unset here, unlike RadialMenuCommandItem, where only null
            // does.
            return !string.IsNullOrEmpty(Text);
        }

        /// <summary>
        /// Resets this member to its default value.
        /// </summary>
        protected override void ResetText()
        {
            Text = null;
        }

        /// <summary>
        /// Gets or sets the tooltip associated with the menu item.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RadialMenuItemBase.ToolTip", "The tooltip associated with the menu item.")]
        public override string ToolTip { get; set; }

        /// <summary>
        /// Determines if the <see cref="ToolTip"/> property should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected override bool ShouldSerializeToolTip()
        {
            return !string.IsNullOrEmpty(ToolTip);
        }

        /// <summary>
        /// Resets this member to its default value.
        /// </summary>
        protected override void ResetToolTip()
        {
            ToolTip = null;
        }

        /// <summary>
        /// Gets or sets the image associated with the menu item.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RadialMenuItemBase.Image", "The image associated with the menu item.")]
        public override Image Image
        {
            get { return _image; }
            set
            {
                if (_image != value)
                {
                    _image = value;
                }
            }
        }
        private Image _image;

        /// <summary>
        /// Determines if the <see cref="Image"/> property should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected override bool ShouldSerializeImage()
        {
            return _image != null;
        }

        /// <summary>
        /// Resets this member to its default value.
        /// </summary>
        protected override void ResetImage()
        {
            _image = null;
        }

        /// <summary>
        /// Indicates whether the menu item is checked.
        /// </summary>
        [C1Category("Behavior")]        
        [C1Description("RadialMenuItemBase.Checked", "Indicates whether the menu item is checked.")]        
        [DefaultValue(false)]
        public override bool Checked
        {
            get
            {
                return _checked;
            }
            set
            {
                // A non-checkable item ignores every write, including ResetChecked. It cannot be
                // checked, and if it was checked earlier it stays checked.
                if (_checked != value && IsCheckable)
                {
                    // The field is updated before the event is raised, so handlers read the new
                    // value.
                    _checked = value;
                    // Raise events to indicate change
                    if (_checked)
                    {
                        OnCheck(EventArgs.Empty);
                    }
                    else
                    {
                        OnUncheck(EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Determines if the <see cref="Checked"/> property should be serialized at design
        /// time.
        /// </summary>
        /// <returns></returns>
        protected override bool ShouldSerializeChecked()
        {
            // Written only when true, matching DefaultValue(false).
            return this.Checked != false;
        }

        /// <summary>
        /// Resets this member to its default value.
        /// </summary>
        protected override void ResetChecked()
        {
            this.Checked = false;
        }

        /// <summary>
        /// Indicates whether the menu item is enabled.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RadialMenuItemBase.Enabled", "Indicates whether the menu item is enabled.")]
        public override bool Enabled { get; set; }

        /// <summary>
        /// Determines if the <see cref="Enabled"/> property should be serialized at design
        /// time.
        /// </summary>
        /// <returns></returns>
        protected override bool ShouldSerializeEnabled()
        {
            // Written only when false, since true is the default set in the constructor.
            return !this.Enabled;
        }

        /// <summary>
        /// Resets this member to its default value.
        /// </summary>
        protected override void ResetEnabled()
        {
            this.Enabled = true;
        }
        #endregion Implements base class properties

#region State

        /// <summary>
        /// Gets a <see cref="C1.Win.Command.ItemState"/> specifying the state of a radial menu item.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Behavior")]
        [C1Description("RadialMenuItemBase.State", "Specifies the state of a radial menu item.")]
        public override ItemState State
        {
            get
            {
                // The checks run in priority order: Disabled hides Pressed and Checked, and
                // Pressed hides Checked. A checked item that is neither pressed nor disabled
                // reports Hot.
                if (!Enabled)
                {
                    return ItemState.Disabled;
                }
                if (Pressed)
                {
                    return ItemState.Pressed;
                }
                if (Checked)
                {
                    return ItemState.Hot;
                }
                return ItemState.Normal;
            }
        }
        #endregion State

        #region ** user data interface

        /// <summary>
        /// Gets or sets arbitrary object that can be associated with this menu item.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RadialMenuItem.UserData", "Arbitrary object that can be associated with this menu item.")]
        [DefaultValue(null)]
        [TypeConverter(typeof(StringConverter))]
        public object UserData
        {
            // The StringConverter lets the property grid edit the value as text. Values set in
            // code can be any object.
            get
            {
                return _userData;
            }
            set
            {
                _userData = value;
            }
        }
        private object _userData = null;
        #endregion ** user data interface
        #region ** sector interface

        /// <summary>
        /// Gets or sets value indicating the position of radial menu sector respective to start angle of parent radial menu.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RadialMenuItem.Sector", "Specifies a value indicating the sector index for the item.")]
        [DefaultValue(-1)]
        public override int Sector { get; set; } = -1;
        /// <summary>
        /// Gets or sets value indicating sector count of this item.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RadialMenuItem.SectorCount", "Specifies a value indicating the number of sectors in the item.")]
        [DefaultValue(-1)]
        public override int SectorCount
        {
            get
            {
                return _sectorCount;
            }
            set
            {
                // -1 is accepted as the default alongside counts of 1 and up; 0 and other
                // negatives such as -2 throw.
                if (value < 1 && value != -1)
                {
                    throw new ArgumentOutOfRangeException(Strings.Errors.SectorCountIsOutOfRange);
                }
                _sectorCount = value;
            }
        }
        private int _sectorCount = -1;
        /// <summary>
        /// Gets or sets value indicating how many consequence sectors of parent the item should occupy.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RadialMenuItem.SectorSpan", "Specifies a value indicating the number of sectors the item occupies.")]
        [DefaultValue(1)]
        public override int SectorSpan
        {
            get
            {
                return _sectorSpan;
            }
            set
            {
                // At least one sector is required, so 0 or a negative value throws. No upper bound
                // is checked here.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException(Strings.Errors.SectorSpanIsOutOfRange);
                }
                _sectorSpan = value;
            }
        }
        private int _sectorSpan = 1;

        #endregion ** sector interface

        #region ** internal methods

        internal override int ChildCount
        {
            get
            {
                return _items.Count;
            }
        }

        internal override IMenuItem GetChild(int index)
        {
            // Handling of the index is left to TryGetItem on the collection.
            return _items?.TryGetItem(index);
        }

        internal override IMenuItem GetSectorItem(int index, int offset = 0)
        {
            // Lookup by sector index and offset is left to the collection.
            return _items?.GetSlotAt(index, offset);
        }

        internal override bool HasClickHandler
        {
            get
            {
                // True only while a Click handler is subscribed; an item with no handler is
                // reported as not clickable.
                return Click != null;
            }
        }

        internal override void InvokeClick()
        {
            OnClick(EventArgs.Empty);
        }

        internal override void NotifyChecked(RadialMenuItemBase sender)
        {
            // The sender is ignored. A descendant's check is raised again here as this item's
            // Check, which then continues upward.
            OnCheck(EventArgs.Empty);
        }

        internal override void NotifyUnchecked(RadialMenuItemBase sender)
        {
            OnUncheck(EventArgs.Empty);
        }

        internal override void NotifyOpened()
        {
            OnOpened(EventArgs.Empty);
        }

        internal override void NotifyClosed()
        {
            OnClosed(EventArgs.Empty);
        }

        internal override void NotifyOpening(CancelEventArgs cancelEventArgs)
        {
            OnOpening(cancelEventArgs);
        }

        internal override void NotifyClosing(CancelEventArgs cancelEventArgs)
        {
            OnClosing(cancelEventArgs);
        }
        #endregion

    }
}
