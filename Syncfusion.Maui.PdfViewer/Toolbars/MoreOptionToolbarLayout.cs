using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// It is used to get the MoreOptionToolbar
    /// </summary>
    internal class MoreOptionToolbarLayout : Border, IThemeElement
    {
        /// <summary>
        /// Initializes a new instance of <see cref="MoreOptionToolbarLayout"/> class.
        /// </summary>
        public MoreOptionToolbarLayout()
        {
            // Apply dynamic style
            ApplyDynamicStyles();
            // The color is read once here, after the theme resources are set up, so the border
            // starts with the themed value or the #F7F2FB default.
            Background = MoreOptionToolbarLayoutBackgroundColor;
            this.StrokeShape = new RoundRectangle() { CornerRadius = new CornerRadius(4) };
            this.Stroke = Brush.Transparent;
            this.Shadow = new Shadow() { Brush = Colors.Black, Offset = new Point(2, 2), Radius = 12, Opacity = 0.3f };
            // Only top and bottom padding is set, so the content spans the full width.
            Padding = new Thickness(0, 8, 0, 8);
        }

        /// <summary>
        /// Gets or sets the MoreOptionToolbarLayoutBackgroundColor for <see cref="Syncfusion.Maui.PdfViewer.MoreOptionToolbarLayout"></see>.
        /// </summary>
        internal Color MoreOptionToolbarLayoutBackgroundColor
        {
            get => (Color)GetValue(MoreOptionToolbarLayoutBackgroundColorProperty);
            set => SetValue(MoreOptionToolbarLayoutBackgroundColorProperty, value);
        }

        /// <summary>
        /// Applies dynamic stylies for More option layout.
        /// </summary>
        void ApplyDynamicStyles()
        {
            this.InitializeThemeResources("SfPdfViewerTheme");
        }

        /// <inheritdoc/>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // This links the property to the resource key, so a new value under that key reaches
            // the property. The old and new theme names are not used.
            SetDynamicResource(MoreOptionToolbarLayoutBackgroundColorProperty, "SfPdfViewerMoreOptionToolbarLayoutBackgroundColor");
        }

        /// <inheritdoc/>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        private static readonly BindableProperty MoreOptionToolbarLayoutBackgroundColorProperty =
               BindableProperty.Create(
                   nameof(MoreOptionToolbarLayoutBackgroundColor),
                   typeof(Color),
                   typeof(StampViewDialog),
                   Color.FromArgb("#F7F2FB"), BindingMode.OneWay);
    }
}
