using System;
using System.Windows.Forms;

namespace C1.Win.Command
{
    using C1.Win.Command.Localization;
    using System.Drawing;
    using System.ComponentModel;

    /// <summary>
    ///     Represents a command with a submenu (collection of command links) that can also be used as a context menu.
    /// </summary>
    [C1Description("C1ContextMenu", "Represents a command with a submenu (collection of command links) that can also be used as a context menu.")]
    [ToolboxItem(true)]
    [DesignTimeVisible(true)]
    [DesignerCategory("Component")]
    [ToolboxBitmap(typeof(C1ContextMenu), "C1ContextMenu.png")]
    [Designer("C1.Win.Command.Design.C1ContextMenuDesigner")]
    public class C1ContextMenu : C1CommandMenu
    {
        /// <summary>
        /// The control passed to the last ShowContextMenu call. It is kept after the menu closes
        /// and feeds SourceControl and RightToLeft.
        /// </summary>
        private Control _contextControl;

        /// <summary>
        ///     Creates new context menu.
        /// </summary>
        public C1ContextMenu()
        {
            LicenseValidator.Validate(typeof(C1ContextMenu), this);
        }

        /// <summary>
        ///     Shows the context menu for the specified control at the specified location.
        /// </summary>
        /// <param name="control">Target control.</param>
        /// <param name="pt">Desired location.</param>
        public void ShowContextMenu(Control control, Point pt)
        {            
            // A hidden or disabled menu returns here, before the context control is replaced.
            if (!this.Visible || !this.Enabled)            
                return;

            // save the context control
            _contextControl = control;

            // determine the screen point 
            if (control is Form)
            {
                // pt arrives in the control's client coordinates and leaves in screen coordinates.
                // A form is its own master form; with a null control, pt is taken as already in
                // screen coordinates.
                m_masterForm = control as Form;
                pt = control.PointToScreen(pt);
            }
            else if (control != null)
            {
                m_masterForm = MiscHelper.MasterParent(control);
                pt = control.PointToScreen(pt);
            }
            else
            {
                m_masterForm = null;
            }

            // show the context menu
            IThemeHost themeProvider;

            // The theme comes from the owner's owner when that is a theme host, otherwise from the
            // owner's main menu. With neither, the current theme is left alone.
            if (Owner?.Owner is IThemeHost)
            {
                themeProvider = Owner?.Owner as IThemeHost;
            }
            else
            {
                themeProvider = Owner?.MainMenu;
            }

            // apply theme from the owner
            if (themeProvider != null)
            {
                if (themeProvider.ThemeValues != null)
                    themeProvider.ThemeValues.Tree.ApplyThemeToObject(this);
                else
                    ThemeChanged(null); // set the theme from App
            }

            // ShowVerticalSeparator is read before the link is created and written back
            // afterwards, so creating the link cannot leave it changed.
            var ss = ShowVerticalSeparator;
            C1CommandLink link = new C1CommandLink(this);
            ShowVerticalSeparator = ss;

            // A zero-size link at pt anchors the popup at that screen point.
            link.SetBounds(new Rectangle(pt, Size.Empty));
            // Context info is set before RaisePopup so Popup handlers can read the control and the
            // point.
            C1CommandStack.CurrentStack.ContextInfo = new ContextInfo(control, pt);
            RaisePopup();

            // if this context menu is used in the same position (at the same level) as previous one,
            // its previous parent command link needs to get popdowned and then its pressed state is lost
            // and we get exceptions
            if ((object)C1CommandStack.CurrentStack.Top == this)
            {
                ((IBarInternal)this).PopDown(false);
            }

            ((IBarInternal)this).PopUp(null, link);
        }

        /// <summary>
        ///     Closes the context menu.
        /// </summary>
        public void CloseContextMenu()
        {
            // With nothing on the command stack there is nothing to close, and Closed is not
            // raised.
            if (C1CommandStack.CurrentStack.Count == 0)
                return;
            RaiseClosed();
            ((IBarInternal)this).PopDown(false);
        }

        /// <summary>
        /// Gets the context control.
        /// </summary>
        [Browsable(false)]
        public Control SourceControl
        {
            get { return _contextControl; }
        }

        /// <summary>
        /// Overridden. Gets or sets the text direction.
        /// </summary>
        public override System.Windows.Forms.RightToLeft RightToLeft
        {
            get
            {
                // No is treated like Inherit, so the menu follows the context control's direction.
                // For example, base No with a context control set to Yes yields Yes; without a
                // context control the result is No.
                RightToLeft l = base.RightToLeft;
                if (l == RightToLeft.No)
                    l = RightToLeft.Inherit;
                if (l == RightToLeft.Inherit)
                {
                    if (_contextControl != null)
                    {
                        l = _contextControl.RightToLeft;
                    }
                    else
                    {
                        l = RightToLeft.No;
                    }
                }
                return l;
            }
            set
            {
                base.RightToLeft = value;
            }
        }

        /// <summary>
        /// Overridden. Frees unmanaged resources and  releases elements.
        /// </summary>
        /// <param name="disposing">True - to release both managed and unmanaged resources; False - to release unmanaged resources only.</param>
        protected override void Dispose(bool disposing)
        {
            // clear the references to me from the owner's commands
            if (disposing && this.Owner != null)
            {
                // Commands that still refer to this menu are cleared through the property
                // descriptor, so the change takes the same path as a property grid edit.
                for (int i = 0; i < this.Owner.Commands.Count; ++i)
                {
                    C1Command command = this.Owner.Commands[i];
                    if (command.C1ContextMenu == this)
                    {
                        TypeDescriptor.GetProperties(command)["C1ContextMenu"].SetValue(command, null);
                    }
                }
            }
            base.Dispose(disposing);
        }

        internal Control ContextControl
        {
            get { return _contextControl; }
        }

        #region theming and such
        /// <summary>
        /// Raises the <see cref="Control.BackColorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnBackColorChanged(System.EventArgs e)
        {
            // Every color or image change refreshes the style so it picks up the new value.
            base.OnBackColorChanged(e);
            RefreshStyle();
        }

        /// <summary>
        /// Raises the <see cref="Control.ForeColorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnForeColorChanged(System.EventArgs e)
        {
            base.OnForeColorChanged(e);
            RefreshStyle();
        }

        /// <summary>
        /// Raises the <see cref="C1CommandMenu.BackHiColorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnBackHiColorChanged(EventArgs e)
        {
            base.OnBackHiColorChanged(e);
            RefreshStyle();
        }

        /// <summary>
        /// Raises the <see cref="C1CommandMenu.ForeHiColorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnForeHiColorChanged(EventArgs e)
        {
            base.OnForeHiColorChanged(e);
            RefreshStyle();
        }

        /// <summary>
        /// Raises the <see cref="Control.BackgroundImageChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnBackgroundImageChanged(EventArgs e)
        {
            base.OnBackgroundImageChanged(e);
            RefreshStyle();
        }
        #endregion

        #region Explicit hiding for normal designer access
        /// <summary>
        /// Hides Select event.
        /// </summary>
        [Browsable(false)]
        public new event EventHandler Select
        {
            // Only hides Select from the designer; handlers still go to the base event.
            add { base.Select += value; }
            remove { base.Select -= value; }
        }
        #endregion
    }
}
