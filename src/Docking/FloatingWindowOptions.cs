using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.Command.Localization;

namespace C1.Win.Command.Docking
{
    /// <summary>
    /// Floating window specifies options for a floating window.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class FloatingWindowOptions
    {
        #region ** constructor
        /// <summary>
        /// Initializes a new instance of the FloatingWindowOptions class.  
        /// </summary>
        internal FloatingWindowOptions()
        {
            // These two values must match the DefaultValue attributes below; otherwise the
            // designer sees a fresh instance as changed and writes these properties out.
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            AllowedAnchors = AllowedAnchors.CenterCenterOnly;
        }
        #endregion

        #region ** properties

        /// <summary>
        /// Specifies whether a single page or the floating window should be closed.
        /// </summary>
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Category("Behavior")]
        [C1Description("FloatingWindowOptions.CloseSingleTab", "Defines whether a single page or the floating window should be closed.")]
        public bool CloseSingleTab { get; set; }

        /// <summary>
        /// Gets the border style of the floating window.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("FloatingWindowOptions.FormBorderStyle", "Border style of the floating window.")]
        [DefaultValue(FormBorderStyle.FixedToolWindow)]
        public FormBorderStyle FormBorderStyle { get; set; }

        /// <summary>
        /// Gets a value indicating whether the Maximize button is displayed.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("FloatingWindowOptions.MaximizeBox", "Specifies whether the Maximize button is displayed.")]
        [DefaultValue(false)]
        public bool MaximizeBox { get; set; }

        /// <summary>
        /// Allowed anchors for the floating tab. 
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("FloatingWindowOptions.AllowedAnchors", "Allowed anchors for the floating tab.")]
        [DefaultValue(AllowedAnchors.CenterCenterOnly)]
        public AllowedAnchors AllowedAnchors { get; set; }
        #endregion

        #region internal methods

        /// <summary>
        /// Restores the same four values as the constructor, so a reset instance passes IsDefault.
        /// </summary>
        internal void ResetToDefaults()
        {
            MaximizeBox = false;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            CloseSingleTab = false;
            AllowedAnchors = AllowedAnchors.CenterCenterOnly;
        }

        /// <summary>
        /// True only when all four properties equal the values set in the constructor and named in
        /// their DefaultValue attributes; a property added to the class must be added here too, or
        /// a changed option would read as default.
        /// </summary>
        internal bool IsDefault()
        {
            return !MaximizeBox && !CloseSingleTab && FormBorderStyle == FormBorderStyle.FixedToolWindow &&
                   AllowedAnchors == AllowedAnchors.CenterCenterOnly;
        }
        #endregion
    }
}
