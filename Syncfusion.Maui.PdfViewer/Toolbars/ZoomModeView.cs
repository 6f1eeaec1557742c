using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a view for zoom mode functionality in the PDF viewer.
    /// </summary>
    internal class ZoomModeView : Microsoft.Maui.Controls.Border, IThemeElement
    {
        #region Bindable property

        private static readonly BindableProperty ZoomModeViewBackgroundColorProperty =
            BindableProperty.Create(nameof(ZoomModeViewBackgroundColor), typeof(Color), typeof(StampViewDialog), Color.FromArgb("#F7F2FB"), BindingMode.TwoWay);

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomModeView"/> class.
        /// </summary>
        internal ZoomModeView()
        {
            // Theme resources are initialized before the background is read. The background is
            // copied once, so a later change to ZoomModeViewBackgroundColor does not repaint this
            // border.
            ApplyDynamicStyles();
            this.Background = ZoomModeViewBackgroundColor;
            Microsoft.Maui.Controls.Shapes.RoundRectangle roundRectangle = new()
            {
                CornerRadius = 4
            };
            // The transparent stroke keeps the rounded shape, with a corner radius of 4, for the
            // background without drawing a visible outline.
            this.Stroke = Microsoft.Maui.Controls.Brush.Transparent;
            this.StrokeShape = roundRectangle;
            var shadow = new Microsoft.Maui.Controls.Shadow
            {
                Brush = Colors.Black,
                Offset = new Microsoft.Maui.Graphics.Point(2, 2),
                Radius = 12,
                Opacity = 0.3f
            };
            this.Shadow = shadow;
            // Only vertical padding is set: 8 above and 8 below, with none at the sides.
            this.Padding = new Thickness(0, 8, 0, 8);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the background color of the zoom mode view.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color ZoomModeViewBackgroundColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(ZoomModeViewBackgroundColorProperty);
            set => SetValue(ZoomModeViewBackgroundColorProperty, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Applies dynamic styles based on the current theme.
        /// </summary>
        private void ApplyDynamicStyles()
        {
            ThemeElement.InitializeThemeResources(this, "SfPdfViewerTheme");
        }

        /// <summary>
        /// Called when the theme is changed at the control level.
        /// </summary>
        /// <param name="oldTheme">The old theme name.</param>
        /// <param name="newTheme">The new theme name.</param>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // Binds the background property to the theme key so that theme switches update it.
            this.SetDynamicResource(ZoomModeViewBackgroundColorProperty, "SfPdfViewerPageLayoutViewBackgroundColor");
        }

        /// <summary>
        /// Called when the theme is changed at the common level.
        /// </summary>
        /// <param name="oldTheme">The old theme name.</param>
        /// <param name="newTheme">The new theme name.</param>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        #endregion
    }
}
