namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The desktop palette of the shapes: a stroke colour palette with the opacity and a fill colour palette.</summary>
    internal class StrokeAndFillColorPalette : ContentView
    {
        #region Fields

        /// <summary>The palette of the stroke colour and opacity.</summary>
        private readonly ColorPalette strokePalette;

        /// <summary>The palette of the fill colour.</summary>
        private readonly ColorPalette fillPalette;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="StrokeAndFillColorPalette"/> class.</summary>
        internal StrokeAndFillColorPalette(SfPdfViewer pdfViewer)
        {
            // Only the stroke palette passes true, the one paired with the opacity.
            this.strokePalette = new ColorPalette(pdfViewer, nameof(Annotation.Color), true);
            this.fillPalette = new ColorPalette(pdfViewer, nameof(Annotation.FillColor), false);
            this.Content = new VerticalStackLayout
            {
                new Label { Text = SfPdfViewerResources.GetLocalizedString("Stroke"), Margin = new Thickness(8, 4) },
                this.strokePalette,
                new Label { Text = SfPdfViewerResources.GetLocalizedString("Fill"), Margin = new Thickness(8, 4) },
                this.fillPalette,
            };
            this.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(this.IsVisible))
                {
                    // Only the stroke palette follows this view's visibility; the fill palette
                    // keeps its own.
                    this.strokePalette.IsVisible = this.IsVisible;
                }
            };
        }

        #endregion

        #region Methods

        /// <summary>Lets go of the palettes.</summary>
        internal void DisposeItem()
        {
            this.strokePalette.DisposeItem();
            this.fillPalette.DisposeItem();
            // The content is cleared only after both palettes are let go.
            this.Content = null;
        }

        #endregion
    }
}
