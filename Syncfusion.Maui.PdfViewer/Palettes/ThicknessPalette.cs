using Syncfusion.Maui.Sliders;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The desktop thickness palette: a slider whose value goes to the border width of the selected annotation or the mode's settings, or to the eraser's thickness.</summary>
    internal class ThicknessPalette : ContentView
    {
        #region Fields

        /// <summary>The viewer whose annotation or settings the palette changes.</summary>
        private SfPdfViewer? pdfViewer;

        /// <summary>The thickness slider.</summary>
        private readonly SfSlider slider = new SfSlider { Minimum = 1, Maximum = 12, Value = 1 };

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="ThicknessPalette"/> class.</summary>
        internal ThicknessPalette(SfPdfViewer pdfViewer)
        {
            this.pdfViewer = pdfViewer;
            this.slider.ValueChangeEnd += this.Slider_ValueChangeEnd;
            this.Content = new Border
            {
                Content = new VerticalStackLayout { new Label { Text = SfPdfViewerResources.GetLocalizedString("Thickness"), Margin = new Thickness(8, 4) }, this.slider },
                BackgroundColor = Colors.White,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
            };
            this.PropertyChanged += this.ThicknessPalette_PropertyChanged;
        }

        #endregion

        #region Properties

        /// <summary>Gets the name of the property the slider sets: the eraser's thickness in the eraser mode, else the border width.</summary>
        private string ThicknessProperty
        {
            // The eraser thickness is set only in InkEraser mode with nothing selected; a selected
            // annotation has its border width set even in that mode.
            get { return this.pdfViewer?.SelectedAnnotation == null && this.pdfViewer?.AnnotationMode == AnnotationMode.InkEraser ? nameof(InkEraserSettings.Thickness) : nameof(InkAnnotation.BorderWidth); }
        }

        #endregion

        #region Methods

        /// <summary>Lets go of the viewer and the handlers.</summary>
        internal void DisposeItem()
        {
            this.slider.ValueChangeEnd -= this.Slider_ValueChangeEnd;
            // Both handlers are unhooked before the viewer is dropped, so no late event reaches a
            // null viewer.
            this.PropertyChanged -= this.ThicknessPalette_PropertyChanged;
            this.pdfViewer = null;
            this.Content = null;
        }

        /// <summary>Gives the slid thickness to the selected annotation or the settings.</summary>
        private void Slider_ValueChangeEnd(object? sender, EventArgs e)
        {
            // ThicknessProperty is read when the slide ends, so the mode at that moment picks the
            // property.
            this.pdfViewer?.AnnotationSettings.SetValue(this.pdfViewer.SelectedAnnotation, this.pdfViewer.AnnotationMode, this.ThicknessProperty, this.slider.Value);
        }

        /// <summary>Shows the current thickness when the palette opens; the eraser goes up to 100.</summary>
        private void ThicknessPalette_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only acts on becoming visible; the value is reloaded on every open, and hiding does
            // nothing.
            if (e.PropertyName == nameof(this.IsVisible) && this.IsVisible && this.pdfViewer != null)
            {
                // The maximum is set before the value: 1 to 100 for the eraser, 1 to 12 for the
                // border width; the minimum stays 1.
                this.slider.Maximum = this.ThicknessProperty == nameof(InkEraserSettings.Thickness) ? 100 : 12;
                // Only a float result moves the slider; otherwise it keeps its previous value.
                if (this.pdfViewer.AnnotationSettings.GetValue(this.pdfViewer.SelectedAnnotation, this.pdfViewer.AnnotationMode, this.ThicknessProperty) is float thickness)
                {
                    this.slider.Value = thickness;
                }
            }
        }

        #endregion
    }
}
