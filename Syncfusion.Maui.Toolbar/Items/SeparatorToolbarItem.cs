using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// Represents a Separator for the <see cref="SfExpandableToolbar"/> and <see cref="SfFloatingToolbar"/>.
    /// </summary>
    public class SeparatorToolbarItem : BaseToolbarItem, IThemeElement
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="StrokeThickness"/> bindable property.
        /// </summary>
        public static readonly BindableProperty StrokeThicknessProperty =
            BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(SeparatorToolbarItem), 1d,
                propertyChanged: OnStrokeThicknessChanged);

        /// <summary>
        /// Identifies the <see cref="Stroke"/> bindable property.
        /// </summary>
        public static readonly BindableProperty StrokeProperty =
        BindableProperty.Create(nameof(Stroke), typeof(Color), typeof(SeparatorToolbarItem), defaultValueCreator: (bindable) => Color.FromRgba("#CAC4D0"), propertyChanged: OnStrokeChanged, defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Identifies the <see cref="Size"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SizeProperty =
       BindableProperty.Create(nameof(Size), typeof(double), typeof(SfToolbarItem), 32.0);
        #endregion

        #region Public property

        /// <summary>
        /// Gets or sets the stroke thickness for the separator.
        /// </summary>
        public double StrokeThickness
        {
            // The default value is 1. A default-view separator uses it as its WidthRequest in a
            // horizontal toolbar and as its HeightRequest in a vertical one.
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the stroke color for the separator.
        /// </summary>
        public Color Stroke
        {
            // The default comes from defaultValueCreator, so each separator gets its own Color
            // instance.
            get { return (Color)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size for the separator.
        /// </summary>
        public double Size
        {
            // This caps the separator's measured length in SeparatorView. For example, a Size of
            // 32 inside a 48-tall horizontal toolbar measures 32.
            get { return (double)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }

        #endregion

        public SeparatorToolbarItem()
        {
            // Initialize theme resources for the separator
            this.InitializeThemeResources("SfToolbarTheme");
        }
        #region Interface members

        /// <summary>
        /// Method invoke while control theme changed.
        /// </summary>
        /// <param name="oldTheme">Old theme value for the theme element.</param>
        /// <param name="newTheme">New theme value for the theme element.</param>
        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
        }

        /// <summary>
        /// Method invoke while common theme changed.
        /// </summary>
        /// <param name="oldTheme">Old theme value for the theme element.</param>
        /// <param name="newTheme">New theme value for the theme element.</param>
        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        #endregion

        #region Bindable Property Helpers

        /// <summary>
        /// Invoked whenever the <see cref="Stroke"/> is changed.
        /// </summary>
        private static void OnStrokeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SeparatorToolbarItem item)
            {
                // Either view may still be null here. A SeparatorView created later reads Stroke
                // in its constructor, so it never misses this change.
                if (item.DefaultView is SeparatorView defaultView && newValue is Color strokeColor)
                {
                    defaultView.Color = strokeColor;
                }

                // This needs a distinct name because a pattern variable declared in an if
                // condition stays in scope for the rest of the enclosing block.
                if (item.MoreItemView is SeparatorView moreItemView && newValue is Color strokeColor1)
                {
                    moreItemView.Color = strokeColor1;
                }
            }
        }

        /// <summary>
        /// Method invoked when the <see cref="StrokeThickness"/> is changed.
        /// </summary>
        private static void OnStrokeThicknessChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Any other bindable or value type leaves both views untouched.
            if (bindable is not SeparatorToolbarItem item || newValue is not double strokeThickness)
            {
                return;
            }

            // Both views get the same thickness so the default and more-item separators stay in
            // step.
            ToolbarHelper.UpdateSeparatorView(item.DefaultView, strokeThickness);
            ToolbarHelper.UpdateSeparatorView(item.MoreItemView, strokeThickness);
        }
        #endregion
    }
}
