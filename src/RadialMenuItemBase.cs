using System.ComponentModel;
using System.Drawing;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
    /// <summary>
    /// Represents an abstract base class for all the items in a radial menu.
    /// </summary>
    [DesignTimeVisible(false)]
    [DefaultEvent("Click")]
    [DesignerCategory("Component")]
    [ToolboxItem(false)]
    [C1Description("RadialMenuItemBase", "Represents an abstract base class for all the items in a radial menu.")]
    public abstract class RadialMenuItemBase : Component, IMenuItem
    {
        /// <summary>
        /// This is the link that notifications bubble up through. Every notify call made through it
        /// uses ?., so a null parent ends the chain. It is also set through IMenuItem.ParentNode.
        /// </summary>
        internal IMenuItem ParentNode
        {
            get { return _parent; }
            set { _parent = value; }
        }
        private IMenuItem _parent = null;

        #region Public members

        /// <summary>
        /// Gets or sets the name used to identify the item.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RadialMenuItemBase.Name", "The name used to identify the item.")]
        public virtual string Name {
            // Base members keep no state: getters return fixed defaults (null, false or true) and
            // setters discard the value. A subclass that stores a value must override the property
            // together with its ShouldSerialize and Reset methods.
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Determines if the <see cref="Name"/> property should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeName()
        {
            // The designer's property descriptors find ShouldSerializeX and ResetX by name through
            // reflection. Renaming either side breaks serialization and reset for that property.
            return false;
        }

        /// <summary>
        /// Resets this member to its default value.
        /// </summary>
        protected virtual void ResetName()
        { }

        /// <summary>
        /// Gets or sets the text associated with the menu item.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RadialMenuItemBase.Text", "The text associated with the menu item.")]
        public virtual string Text
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Determines if the <see cref="Text"/> property should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeText()
        {
            return false;
        }

        /// <summary>
        /// Resets this member to its default value.
        /// </summary>
        protected virtual void ResetText()
        { }

        /// <summary>
        /// Gets or sets the tooltip associated with the menu item.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RadialMenuItemBase.ToolTip", "The tooltip associated with the menu item.")]
        public virtual string ToolTip
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Determines if the <see cref="ToolTip"/> property should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeToolTip()
        {
            return false;
        }

        /// <summary>
        /// Resets this member to its default value.
        /// </summary>
        protected virtual void ResetToolTip()
        { }

        /// <summary>
        /// Gets or sets the image associated with the menu item.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RadialMenuItemBase.Image", "The image associated with the menu item.")]
        public virtual Image Image
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Determines if the <see cref="Image"/> property should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeImage()
        {
            return false;
        }

        /// <summary>
        /// Resets this member to its default value.
        /// </summary>
        protected virtual void ResetImage()
        { }

        /// <summary>
        /// Gets or sets a value indicating whether the menu item is checkable.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RadialMenuItemBase.Checkable", "Indicates whether the menu item is checkable.")]
        [DefaultValue(true)]
        public virtual bool IsCheckable { get; set; } = true;

        /// <summary>
        /// Gets or sets a string specifying a group name which is used for mutually exclusive checkable items.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(null)]
        [C1Description("RadialMenuItemBase.GroupName", "Specifies a group name which is used for mutually exclusive checkable items.")]
        public virtual string GroupName
        {
            get { return groupName; }
            set { groupName = value; }
        }
        private string groupName;
        
        /// <summary>
        /// Indicates whether the menu item is checked.
        /// </summary>
        [C1Category("Behavior")]        
        [C1Description("RadialMenuItemBase.Checked", "Indicates whether the menu item is checked.")]        
        [DefaultValue(false)]
        public virtual bool Checked
        {
            get
            {
                return false;
            }

            set
            {
            }
        }

        /// <summary>
        /// Determines if the <see cref="Checked"/> property should be serialized at design
        /// time.
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeChecked()
        {
            // Calls the virtual Checked, so an override decides the result; with the base getter
            // it is always false.
            return this.Checked;
        }

        /// <summary>
        /// Resets this member to its default value.
        /// </summary>
        protected virtual void ResetChecked()
        {
            // Goes through the virtual setter, so an override's checks and events apply.
            this.Checked = false;
        }

        /// <summary>
        /// Indicates whether the menu item is enabled.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RadialMenuItemBase.Enabled", "Indicates whether the menu item is enabled.")]
        public virtual bool Enabled {
            get
            {
                // True, so items that do not override Enabled are usable.
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// Determines if the <see cref="Enabled"/> property should be serialized at design
        /// time.
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeEnabled()
        {
            return false;
        }

        /// <summary>
        /// Resets this member to its default value.
        /// </summary>
        protected virtual void ResetEnabled()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the menu item is pressed.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(false)]
        [C1Description("RadialMenuItemBase.Pressed", "Indicates whether the menu item is pressed.")]
        public virtual bool Pressed { get; set; }

        /// <summary>
        /// Gets a value specifying the state of a radial menu item.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [C1Category("Behavior")]
        [C1Description("RadialMenuItemBase.State", "Specifies the state of a radial menu item.")]
        public virtual ItemState State
        {
            get
            {
                // Base items always report Normal; RadialMenuItem derives its state from Enabled,
                // Pressed and Checked.
                return ItemState.Normal;
            }
        }
        #endregion Public members

        #region sectors interface

        /// <summary>
        /// Gets or sets value indicating sector count of this item.
        /// </summary>
        public virtual int SectorCount { get; set; } = -1;

        /// <summary>
        /// Gets or sets value indicating position of the first sector occupied by this item with respect to start angle of parent menu.
        /// </summary>
        public virtual int Sector { get; set; } = -1;

        /// <summary>
        /// Gets or sets value indicating how many consequence sectors of parent the item should occupy.
        /// </summary>
        public virtual int SectorSpan { get; set; } = 1;
        #endregion sectors interface

        #region Internal members

        internal virtual int ChildCount
        {
            get
            {
                // Zero unless overridden, so base items are treated as leaves.
                return 0;
            }
        }

        internal virtual IMenuItem GetChild(int index)
        {
            return null;
        }

        internal virtual IMenuItem GetSectorItem(int index, int offset = 0)
        {
            // Null by default; RadialMenuItem is the override that returns sector items.
            return null;
        }

        internal virtual bool HasClickHandler
        {
            get
            {
                // False unless overridden; the subclasses decide from subscribers or from the
                // command type.
                return false;
            }
        }
        /// <summary>
        /// The notify hooks do nothing by default, so a notice reaching a base item stops there.
        /// </summary>
        internal virtual void InvokeClick() { }
        internal virtual void NotifyChecked(RadialMenuItemBase sender) { }
        internal virtual void NotifyUnchecked(RadialMenuItemBase sender) { }
        internal virtual void NotifyOpened() { }
        internal virtual void NotifyClosed() { }
        internal virtual void NotifyOpening(CancelEventArgs cancelEventArgs) { }
        internal virtual void NotifyClosing(CancelEventArgs cancelEventArgs) { }

        #endregion Internal members

        #region Interface IMenuItem

        /// <summary>
        /// Explicit interface members forward to the virtual and internal members, so overrides
        /// apply when the item is used through IMenuItem. Pressed and ParentNode are the only
        /// members writable through the interface.
        /// </summary>
        string IMenuItem.Name { get { return Name; } }

        string IMenuItem.Text { get { return Text; } }

        string IMenuItem.ToolTip { get { return ToolTip; } }

        Image IMenuItem.Image { get { return Image; } }

        bool IMenuItem.Checked { get { return Checked; } }

        bool IMenuItem.Enabled { get { return Enabled; } }

        bool IMenuItem.Pressed { get { return Pressed; } set { Pressed = value; } }

        IMenuItem IMenuItem.ParentNode { get { return ParentNode; } set { ParentNode = value; } }

        int IMenuItem.ChildCount { get { return ChildCount;  } }

        int IMenuItem.SectorCount { get { return SectorCount; } }

        int IMenuItem.SectorSpan { get { return SectorSpan; } }

        IMenuItem IMenuItem.GetChild(int index) { return GetChild(index); }
        IMenuItem IMenuItem.GetSectorItem(int index, int offset) { return GetSectorItem(index, offset); }

        bool IMenuItem.HasClickHandler { get { return HasClickHandler; } }

        void IMenuItem.InvokeClick() { InvokeClick(); }
        void IMenuItem.NotifyChecked(RadialMenuItemBase sender) { NotifyChecked(sender); }
        void IMenuItem.NotifyUnchecked(RadialMenuItemBase sender) { NotifyUnchecked(sender); }
        void IMenuItem.NotifyOpened() { NotifyOpened(); }
        void IMenuItem.NotifyClosed() { NotifyClosed(); }
        void IMenuItem.NotifyOpening(CancelEventArgs cancelEventArgs) { NotifyOpening(cancelEventArgs); }
        void IMenuItem.NotifyClosing(CancelEventArgs cancelEventArgs) { NotifyClosing(cancelEventArgs); }

        /// <summary>
        /// Returns the component itself.
        /// </summary>
        object IMenuItem.AsObject { get { return this; } }
        #endregion Interface IMenuItem
    }
}
