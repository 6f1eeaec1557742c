using Syncfusion.Maui.Sliders;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The desktop palette of colours and opacity: a tapped colour or a slid opacity goes to the selected annotation, or else to the settings of the annotation mode.</summary>
    internal class ColorPalette : ContentView
    {
        #region Fields

        /// <summary>The colours offered.</summary>
        private static readonly string[] ColorCodes = { "#FF0000", "#FFA200", "#F3F500", "#03FF0F", "#00FFEF", "#1108FF", "#B900FF", "#996100", "#989900", "#009907", "#00998F", "#060099", "#6F0099", "#383737", "#FFFFFF", "#000000" };

        /// <summary>The viewer whose annotation or settings the palette changes.</summary>
        private SfPdfViewer? pdfViewer;

        /// <summary>The name of the colour property the palette sets (Color, FillColor or BorderColor).</summary>
        private readonly string colorProperty;

        /// <summary>The opacity slider, when the palette has one.</summary>
        private SfSlider? opacitySlider;

        #endregion

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="ColorPalette"/> class that sets the stroke colour and the opacity.</summary>
        internal ColorPalette(SfPdfViewer pdfViewer)
            : this(pdfViewer, nameof(Annotation.Color), true)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="ColorPalette"/> class that sets the named colour property, with or without an opacity slider.</summary>
        internal ColorPalette(SfPdfViewer pdfViewer, string colorProperty, bool hasOpacity)
        {
            this.pdfViewer = pdfViewer;
            this.colorProperty = colorProperty;
            Grid colors = new Grid { Padding = 8, ColumnSpacing = 4, RowSpacing = 4 };
            for (int i = 0; i < ColorCodes.Length; i++)
            {
                Color color = Color.FromArgb(ColorCodes[i]);
                // The id joins the property name and the code, such as "FillColor#FF0000", so
                // palettes for different properties give different ids.
                Button button = new Button { BackgroundColor = color, WidthRequest = 24, HeightRequest = 24, AutomationId = colorProperty + ColorCodes[i] };
                // The colour is declared inside the loop, so each button's handler keeps its own
                // colour.
                button.Clicked += (sender, e) => this.OnColorClicked(color);
                // Sixteen colours fill eight columns in two rows; for example, index 10 lands in
                // column 2, row 1.
                colors.Add(button, i % 8, i / 8);
            }

            VerticalStackLayout layout = new VerticalStackLayout { colors };
            if (hasOpacity)
            {
                // Opacity never goes below 0.1 from the slider. It starts at 1 until the palette
                // opens and reads the current value.
                this.opacitySlider = new SfSlider { Minimum = 0.1, Maximum = 1, Value = 1 };
                // The value is sent once, when the slide ends, not at each step of the drag.
                this.opacitySlider.ValueChangeEnd += this.OpacitySlider_ValueChangeEnd;
                layout.Add(new Label { Text = SfPdfViewerResources.GetLocalizedString("Opacity"), Margin = new Thickness(8, 0) });
                layout.Add(this.opacitySlider);
            }

            this.Content = new Border { Content = layout, BackgroundColor = Colors.White, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start };
            // This listens for the palette becoming visible, so the slider shows the current
            // opacity each time it opens.
            this.PropertyChanged += this.ColorPalette_PropertyChanged;
        }

        #endregion

        #region Methods

        /// <summary>Lets go of the viewer and the handlers.</summary>
        internal void DisposeItem()
        {
            this.PropertyChanged -= this.ColorPalette_PropertyChanged;
            if (this.opacitySlider != null)
            {
                this.opacitySlider.ValueChangeEnd -= this.OpacitySlider_ValueChangeEnd;
            }

            // With the viewer gone, the colour buttons' handlers, which stay attached, do nothing.
            this.pdfViewer = null;
            this.Content = null;
        }

        /// <summary>Gives the colour, at the opacity of the annotation or the settings, to the selected annotation or the settings.</summary>
        private void OnColorClicked(Color color)
        {
            if (this.pdfViewer != null)
            {
                object? opacity = this.pdfViewer.AnnotationSettings.GetValue(this.pdfViewer.SelectedAnnotation, this.pdfViewer.AnnotationMode, nameof(Annotation.Opacity));
                // A transparent colour keeps its own alpha, and a colour only takes the opacity
                // when the stored opacity is a float. Otherwise the colour goes as tapped.
                Color value = color == Colors.Transparent || opacity is not float alpha ? color : color.WithAlpha(alpha);
                this.pdfViewer.AnnotationSettings.SetValue(this.pdfViewer.SelectedAnnotation, this.pdfViewer.AnnotationMode, this.colorProperty, value);
            }
        }

        /// <summary>Gives the slid opacity to the selected annotation or the settings.</summary>
        private void OpacitySlider_ValueChangeEnd(object? sender, EventArgs e)
        {
            if (this.pdfViewer != null && this.opacitySlider != null)
            {
                this.pdfViewer.AnnotationSettings.SetValue(this.pdfViewer.SelectedAnnotation, this.pdfViewer.AnnotationMode, nameof(Annotation.Opacity), this.opacitySlider.Value);
            }
        }

        /// <summary>Shows the current opacity on the slider when the palette opens.</summary>
        private void ColorPalette_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // The slider changes only when the stored opacity is a float; otherwise it keeps its
            // last value.
            if (e.PropertyName == nameof(this.IsVisible) && this.IsVisible && this.pdfViewer != null && this.opacitySlider != null
                && this.pdfViewer.AnnotationSettings.GetValue(this.pdfViewer.SelectedAnnotation, this.pdfViewer.AnnotationMode, nameof(Annotation.Opacity)) is float opacity)
            {
                this.opacitySlider.Value = opacity;
            }
        }

        #endregion
    }
}
