using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
    /// <summary>
    /// The RadialMenuCommandItem control wraps the C1Command control into a RadialMenuItemBase, which is a element within a RadialMenu.
    /// </summary>
    public class RadialMenuCommandItem : RadialMenuItemBase
    {
        /// <summary>
        /// This item keeps no checked or enabled state of its own. Checked and Enabled read and
        /// write the command, and Text, ToolTip and Image fall back to the command when no local
        /// value is set. Starting from C1Command.Empty instead of null lets every getter
        /// dereference _command without a check, and the Command setter keeps it that way.
        /// </summary>
        private C1Command _command = C1Command.Empty;
        private string _text;
        private string _toolTip;
        private Image _image;
        #region  --------- General C1CommandHolder Properties ---------

        /// <summary>
        /// Gets or sets the <see cref="C1Command"/> used by this menu item.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RadialMenuCommandItem.Command", "The C1Command associated with this menu item.")]
        public C1Command Command
        {
            get { return _command; }
            set
            {
                if (value == null)
                {
                    // Null is refused so _command is never null; ResetCommand is the way back to
                    // C1Command.Empty.
                    throw new ArgumentNullException("Command");
                }

                _command = value;
            }
        }

        /// <summary>
        /// Determines if the <see cref="RadialMenuCommandItem.Command"/> property should be serialized at design
        /// time.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeCommand()
        {
            // Only an assigned command is written by the designer; the C1Command.Empty placeholder
            // is left out.
            return _command != C1Command.Empty;
        }

        /// <summary>
        /// Resets this member to its default value.
        /// </summary>
        protected void ResetCommand()
        {
            _command = C1Command.Empty;
        }

        #endregion

        #region  --------- RadialMenuItemBase Properties (related to _command) ---------

        /// <summary>
        /// Gets or sets the text associated with this menu item. When Text is not set, it
        /// defaults to the value set for <see cref="RadialMenuCommandItem.Command"/>.Text.
        /// </summary>
        public override string Text
        {
            // Any non-null local value wins, including an empty string: setting Text to "" shows
            // no text even when the command has some. Only null, as set by ResetText, falls back
            // to the command's Text.
            get { return ShouldSerializeText() ? _text : _command.Text; }
            set 
            {
                _text = value;
            }
        }

        /// <summary>
        /// Determines if the <see cref="Text"/> property should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected override bool ShouldSerializeText()
        {
            return _text != null;
        }

        /// <summary>
        /// Resets this member to its default value.
        /// </summary>
        protected override void ResetText()
        {
            _text = null;
        }

        /// <summary>
        /// Gets or sets the tooltip associated with this menu item. When ToolTip is not set, it
        /// defaults to the value set for <see cref="RadialMenuCommandItem.Command"/>.ToolTipText.
        /// </summary>
        public override string ToolTip
        {
            // Same rule as Text: null falls back to the command's ToolTipText, and an empty string
            // does not.
            get { return ShouldSerializeToolTip() ? _toolTip : _command.ToolTipText; }
            set { _toolTip = value; }
        }

        /// <summary>
        /// Determines if the <see cref="ToolTip"/> property should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected override bool ShouldSerializeToolTip()
        {
            return _toolTip != null;
        }

        /// <summary>
        /// Resets this member to its default value.
        /// </summary>
        protected override void ResetToolTip()
        {
            _toolTip = null;
        }

        /// <summary>
        /// Gets or sets the image associated with this menu item. When Image is not set, it
        /// defaults to the value set for <see cref="RadialMenuCommandItem.Command"/>.Image.
        /// </summary>
        public override Image Image
        {
            // A null image falls back to the command's image; only a non-null local image
            // overrides it.
            get { return ShouldSerializeImage() ? _image : _command.Image; }
            set
            {
                _image = value;
            }
        }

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

        #endregion

        #region  --------- RadialMenuItemBase Properties (related to members of _command) ---------

        /// <summary>
        /// Indicates whether the menu item is checked.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Behavior")]
        [C1Description("RadialMenuItemBase.Checked", "Indicates whether the menu item is checked.")]
        [DefaultValue(false)]
        public override bool Checked
        {
            get
            {
                return _command.Checked;
            }

            set
            {
                // Events fire only on an actual change; assigning the current value does nothing.
                if (_command.Checked != value)
                {
                    _command.Checked = value;
                    // The command is read back after the assignment, so the event raised follows
                    // the state the command actually holds.
                    if (_command.Checked)
                        NotifyChecked(this);
                    else
                        NotifyUnchecked(this);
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
            // Tied to whether a real command is assigned, not to the checked value itself.
            return _command != C1Command.Empty;
        }

        /// <summary>
        /// Resets this member to its default value.
        /// </summary>
        protected override void ResetChecked()
        {
            // The guard keeps the reset from writing to C1Command.Empty.
            if (ShouldSerializeChecked())
                _command.Checked = false;
        }

        /// <summary>
        /// Indicates whether the menu item is enabled.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool Enabled
        {
            get { return _command.Enabled; }
            set { _command.Enabled = value; }
        }

        /// <summary>
        /// Determines if the <see cref="Enabled"/> property should be serialized at design
        /// time.
        /// </summary>
        /// <returns></returns>
        protected override bool ShouldSerializeEnabled()
        {
            return _command != C1Command.Empty;
        }

        /// <summary>
        /// Resets this member to its default value.
        /// </summary>
        protected override void ResetEnabled()
        {
            // Same guard as ResetChecked, so C1Command.Empty is never modified.
            if (ShouldSerializeEnabled())
                _command.Enabled = true;
        }

        #endregion
        #region ** events
        /// <summary>
        /// Occurs when this menu item is checked.
        /// </summary>
        [C1Description("RadialMenuCommandItem.Check", "Occurs when this menu item is checked.")]
        public event EventHandler Check;

        /// <summary>
        /// Raises the <see cref="E:Check"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnCheck(EventArgs e)
        {
            // Unlike RadialMenuItem.OnCheck, only local handlers run here and the parent is not
            // notified.
            Check?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when this menu item is unchecked.
        /// </summary>
        [C1Description("RadialMenuCommandItem.Uncheck", "Occurs when this menu item is unchecked.")]
        public event EventHandler Uncheck;

        /// <summary>
        /// Raises the <see cref="E:Uncheck"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnUncheck(EventArgs e)
        {
            Uncheck?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when this menu item is opened.
        /// </summary>
        [C1Description("RadialMenuItem.Opened", "Occurs when this menu item is opened.")]
        public event EventHandler Opened;

        /// <summary>
        /// Raises the <see cref="E:RadialMenuCommandItem.Opened"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnOpened(EventArgs e)
        {
            Opened?.Invoke(this, e);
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
            Closed?.Invoke(this, e);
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
            // Local handlers run first, and the same CancelEventArgs then goes to the parent,
            // whose OnOpening passes it further up. A Cancel set here is visible to every
            // ancestor's handlers, and any of them can still change it.
            ParentNode?.NotifyOpening(e);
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
            // Same bubbling as OnOpening, with the same shared CancelEventArgs.
            ParentNode?.NotifyClosing(e);
        }
        #endregion

        #region Extend base class internal members for use internally

        internal override int ChildCount
        {
            get
            {
                // Only a C1CommandMenu has children, one per entry in its CommandLinks; any other
                // command reports zero.
                return _command is C1CommandMenu ? ((C1CommandMenu)_command).CommandLinks.Count : 0;
            }
        }

        internal override IMenuItem GetChild(int index)
        {
            // A new CommandLinkItem wrapper is created on every call, so two calls for the same
            // index return different objects. Commands that are not menus yield null.
            return _command is C1CommandMenu ? new CommandLinkItem(((C1CommandMenu)_command).CommandLinks[index]) : null;
        }

        internal override bool HasClickHandler
        {
            get
            {
                // Any command that is not a menu counts as clickable, whether or not anything is
                // subscribed to it.
                return !(_command is C1CommandMenu);
            }
        }

        internal override void InvokeClick()
        {
            // Clicking is delegated to the command; this item has no Click event of its own.
            _command.PerformClick();
        }

        internal override void NotifyChecked(RadialMenuItemBase sender)
        {
            // The sender is ignored; a child's check is reported as a Check event on this item.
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
