namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The desktop palette of free text: the text colour with the opacity, the fill colour and the border colour.</summary>
    internal class FreeTextColorPalette : ContentView
    {
        #region Fields

        /// <summary>The palettes of the text, fill and border colours.</summary>
        private readonly ColorPalette[] palettes;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="FreeTextColorPalette"/> class.</summary>
        internal FreeTextColorPalette(SfPdfViewer pdfViewer)
        {
            // The order must match the titles below, and index 0 is the palette that follows this
            // view's visibility; only the text colour passes true.
            this.palettes = new[]
            {
                new ColorPalette(pdfViewer, nameof(FreeTextAnnotation.Color), true),
                new ColorPalette(pdfViewer, nameof(FreeTextAnnotation.FillColor), false),
                new ColorPalette(pdfViewer, nameof(FreeTextAnnotation.BorderColor), false),
            };
            VerticalStackLayout layout = new VerticalStackLayout();
            string[] titles = { "FontColor", "FillColor", "BorderColor" };
            for (int i = 0; i < this.palettes.Length; i++)
            {
                layout.Add(new Label { Text = SfPdfViewerResources.GetLocalizedString(titles[i]), Margin = new Thickness(8, 4) });
                layout.Add(this.palettes[i]);
            }

            this.Content = layout;
            this.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(this.IsVisible))
                {
                    // Only the font colour palette follows this view's visibility; the fill and
                    // border palettes keep their own.
                    this.palettes[0].IsVisible = this.IsVisible;
                }
            };
        }

        #endregion

        #region Methods

        /// <summary>Lets go of the palettes.</summary>
        internal void DisposeItem()
        {
            foreach (ColorPalette palette in this.palettes)
            {
                palette.DisposeItem();
            }

            // Cleared after every palette is let go, so the layout is dropped last.
            this.Content = null;
        }

        #endregion
    }
}
