/*
 * Draws one swatch of a color palette: a filled 32-unit circle with a same-sized ring stacked over
 * it that marks the selected swatch. Both ellipses sit in the same Grid cell, so showing
 * SelectionStroke outlines the fill. A null color leaves the border empty, with FillEllipse and
 * SelectionStroke both null, so callers must check for null before using them.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.PdfViewer
{
    internal class ToolbarColorIcon : Border, IThemeElement
    {
        #region Boundable Properties

        /// <summary>
        /// Both stroke properties are pointed at the same theme key in OnControlThemeChanged, so
        /// after a theme change they share one color despite their different defaults.
        /// </summary>
        private static readonly BindableProperty ToolbarColorIconFillEllipseStrokeColorProperty = BindableProperty.Create(nameof(ToolbarColorIconFillEllipseStrokeColor), typeof(Color), typeof(ToolbarColorIcon), Color.FromArgb("#49454F"), BindingMode.OneWay);

        private static readonly BindableProperty ToolbarColorIconSelectionStroketrokeColorProperty = BindableProperty.Create(nameof(ToolbarColorIconSelectionStroketrokeColor), typeof(Color), typeof(ToolbarColorIcon), Color.FromArgb("#1C1B1F"), BindingMode.OneWay);

        #endregion

        #region Properties

        /// <summary>
        /// The swatch color as passed in, kept even when null.
        /// </summary>
        internal Color Color { get; set; }

        internal Ellipse FillEllipse { get; set; }

        internal Ellipse SelectionStroke { get; set; }
        #endregion

        #region Constructor

        public ToolbarColorIcon(Color color = null)
        {
            ApplyDynamicStyles();

            Color = color;
            if (color != null)
            {
                Grid grid = new Grid();

                FillEllipse = new Ellipse();
                FillEllipse.Fill = color;
                FillEllipse.Stroke = ToolbarColorIconFillEllipseStrokeColor;
                // Zero thickness draws the swatch without an outline; selection is shown by the
                // separate ring instead.
                FillEllipse.StrokeThickness = 0;
                FillEllipse.HeightRequest = 32;
                FillEllipse.WidthRequest = 32;
                // Sizing traced: a 32-unit circle with margins of 5 left and right and 16 top and
                // bottom gives a 42 by 64 cell.
                FillEllipse.Margin = new Thickness(5, 16, 5, 16);
                FillEllipse.HorizontalOptions = LayoutOptions.Center;
                FillEllipse.VerticalOptions = LayoutOptions.Center;
                grid.Children.Add(FillEllipse);

                SelectionStroke = new Ellipse();
                SelectionStroke.Stroke = ToolbarColorIconSelectionStroketrokeColor;
                SelectionStroke.StrokeThickness = 2;
                SelectionStroke.HeightRequest = 32;
                SelectionStroke.WidthRequest = 32;
                SelectionStroke.Margin = new Thickness(5, 16, 5, 16);
                SelectionStroke.HorizontalOptions = LayoutOptions.Center;
                SelectionStroke.VerticalOptions = LayoutOptions.Center;
                // The ring starts hidden, so a new swatch appears unselected until its IsVisible
                // is set.
                SelectionStroke.IsVisible = false;
                grid.Children.Add(SelectionStroke);


                this.Stroke = Brush.Transparent;
                this.Content = grid;
            }

        }
        #endregion

        #region Internal Property

        internal Color ToolbarColorIconFillEllipseStrokeColor
        {
            get { return (Color)GetValue(ToolbarColorIconFillEllipseStrokeColorProperty); }
            set { SetValue(ToolbarColorIconFillEllipseStrokeColorProperty, value); }
        }
        internal Color ToolbarColorIconSelectionStroketrokeColor
        {
            get { return (Color)GetValue(ToolbarColorIconSelectionStroketrokeColorProperty); }
            set { SetValue(ToolbarColorIconSelectionStroketrokeColorProperty, value); }
        }

        #endregion

        #region  Theme Support

        void ApplyDynamicStyles()
        {
            // Registers with the SfPdfViewerTheme resources, as ToolbarButtonIcon does.
            this.InitializeThemeResources("SfPdfViewerTheme");
        }

        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            this.SetDynamicResource(ToolbarColorIconFillEllipseStrokeColorProperty, "SfPdfViewerColorPaletteSelectedButtonStrokeColor");
            this.SetDynamicResource(ToolbarColorIconSelectionStroketrokeColorProperty, "SfPdfViewerColorPaletteSelectedButtonStrokeColor");
        }

        /// <summary>
        /// Common theme changes are ignored; only the control theme sets the stroke colors.
        /// </summary>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }


        #endregion
    }
}
