/*
 * Defines the navigation-button part of a radial menu style on two levels. NavigationButtonStyles
 * holds a border width and one NavigationButtonStyle for each of the collapsed, top and nested
 * modes, and each of those holds four NavigationButtonStateStyle objects for the default, hot,
 * pressed and disabled states. Every property is stored and read through BaseStyle's GetProperty
 * and SetProperty under a string key equal to the property name. The ShouldSerialize and Reset
 * methods follow the ComponentModel naming pattern, so the designer finds them by name for each
 * property.
 */
using System;
using System.ComponentModel;
using C1.Win.Themes;
using C1.Win.Command.Localization;

namespace C1.Win.Command.Styles.RadialMenu
{
    /// <summary>
    /// Style of a navigation button in its different states.
    /// </summary>
    public class NavigationButtonStyle : BaseStyle
    {
        /// <summary>
        /// Passes a null provider; the mode styles in NavigationButtonStyles are built through this
        /// constructor.
        /// </summary>
        public NavigationButtonStyle()
            : this((BaseThemeProvider)null)
        {
        }

        internal NavigationButtonStyle(BaseThemeProvider provider)
            : base(provider, (string)null, Array.Empty<StyledPropertyInfo>())
        {
            // All four states are created up front, so the getters, ShouldSerialize and Reset
            // methods below can use them at once.
            Default = new NavigationButtonStateStyle();
            Hot = new NavigationButtonStateStyle();
            Pressed = new NavigationButtonStateStyle();
            Disabled = new NavigationButtonStateStyle();
        }

        [C1Description("Style.Default", "The style containing display attributes that determine the general appearance of the element in the default state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavigationButtonStateStyle Default
        {
            // The cast assumes that only a NavigationButtonStateStyle is stored under this key,
            // which must match the setter's key.
            get { return (NavigationButtonStateStyle)GetProperty("Default"); }
            set { SetProperty(value, "Default"); }
        }

        /// <summary>
        /// With Content visibility the designer writes the sub-style's own properties, and only
        /// when that sub-style is not in its default state.
        /// </summary>
        protected bool ShouldSerializeDefault()
        {
            return !Default.IsDefault;
        }

        protected void ResetDefault()
        {
            // Resets the existing sub-style in place instead of replacing it, so references
            // already held to Default stay valid.
            Default.Reset();
        }

        [C1Description("Style.Hot", "The style containing display attributes that determine the general appearance of the element in the hot state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavigationButtonStateStyle Hot
        {
            get { return (NavigationButtonStateStyle)GetProperty("Hot"); }
            set { SetProperty(value, "Hot"); }
        }

        protected bool ShouldSerializeHot()
        {
            return !Hot.IsDefault;
        }

        protected void ResetHot()
        {
            Hot.Reset();
        }

        [C1Description("Style.Pressed", "The style containing display attributes that determine the general appearance of the element in the pressed state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavigationButtonStateStyle Pressed
        {
            get { return (NavigationButtonStateStyle)GetProperty("Pressed"); }
            set { SetProperty(value, "Pressed"); }
        }

        protected bool ShouldSerializePressed()
        {
            return !Pressed.IsDefault;
        }

        protected void ResetPressed()
        {
            Pressed.Reset();
        }

        [C1Description("Style.Disabled", "The style containing display attributes that determine the general appearance of the element in the disabled state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavigationButtonStateStyle Disabled
        {
            get { return (NavigationButtonStateStyle)GetProperty("Disabled"); }
            set { SetProperty(value, "Disabled"); }
        }

        protected bool ShouldSerializeDisabled()
        {
            return !Disabled.IsDefault;
        }

        protected void ResetDisabled()
        {
            Disabled.Reset();
        }
    }

    /// <summary>
    /// Styles of the navigation buttons in collapsed, top and nested modes.
    /// </summary>
    public class NavigationButtonStyles : BaseStyle
    {
        public NavigationButtonStyles()
            : this((BaseThemeProvider)null)
        {
        }

        internal NavigationButtonStyles(BaseThemeProvider provider)
            : base(provider, (string)null, Array.Empty<StyledPropertyInfo>())
        {
            BorderWidth = 1;
            // Each mode style comes from the public constructor, so it gets a null provider even
            // when this object has one.
            Collapsed = new NavigationButtonStyle();
            Top = new NavigationButtonStyle();
            Nested = new NavigationButtonStyle();
        }

        [C1Description("Style.BorderWidth", "The width of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int BorderWidth
        {
            get { return (int)GetProperty("BorderWidth"); }
            set { SetProperty(value, "BorderWidth"); }
        }

        /// <summary>
        /// Unlike the sub-style properties, an int has no IsDefault of its own, so the base style
        /// is asked about the stored value by key.
        /// </summary>
        protected bool ShouldSerializeBorderWidth()
        {
            return !IsDefaultProperty("BorderWidth");
        }

        protected void ResetBorderWidth()
        {
            // Goes through BaseStyle by key, while the sub-style Reset methods clear the existing
            // object.
            ResetProperty("BorderWidth");
        }

        [C1Description("Style.Collapsed", "The style containing display attributes that determine the general appearance of the element in the collapsed state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavigationButtonStyle Collapsed
        {
            get { return (NavigationButtonStyle)GetProperty("Collapsed"); }
            set { SetProperty(value, "Collapsed"); }
        }

        protected bool ShouldSerializeCollapsed()
        {
            // Serialized only when the mode style reports that it is not default, which covers
            // changes in any of its four states.
            return !Collapsed.IsDefault;
        }

        protected void ResetCollapsed()
        {
            Collapsed.Reset();
        }

        [C1Description("Style.Top", "The style containing display attributes that determine the general appearance of the element in the top state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavigationButtonStyle Top
        {
            get { return (NavigationButtonStyle)GetProperty("Top"); }
            set { SetProperty(value, "Top"); }
        }

        protected bool ShouldSerializeTop()
        {
            return !Top.IsDefault;
        }

        protected void ResetTop()
        {
            Top.Reset();
        }

        [C1Description("Style.Nested", "The style containing display attributes that determine the general appearance of the element in the nested state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavigationButtonStyle Nested
        {
            get { return (NavigationButtonStyle)GetProperty("Nested"); }
            set { SetProperty(value, "Nested"); }
        }

        protected bool ShouldSerializeNested()
        {
            return !Nested.IsDefault;
        }

        protected void ResetNested()
        {
            Nested.Reset();
        }
    }
}
