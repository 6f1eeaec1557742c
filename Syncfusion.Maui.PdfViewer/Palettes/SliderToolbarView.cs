using Syncfusion.Maui.Sliders;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The mobile slider toolbar: thickness, text size, fill or stroke opacity of the selected annotation or of the mode's settings, whichever flag is on.</summary>
    internal class SliderToolbarView : Toolbar
    {
        #region Fields

        /// <summary>The viewer whose annotation or settings the slider changes.</summary>
        private SfPdfViewer? pdfViewer;

        /// <summary>The slider.</summary>
        private readonly SfSlider slider = new SfSlider { Minimum = 1, Maximum = 12, Value = 1 };

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="SliderToolbarView"/> class.</summary>
        internal SliderToolbarView(SfPdfViewer pdfViewer)
        {
            this.pdfViewer = pdfViewer;
            this.Name = "SliderToolbar";
            this.Items = new ToolbarItemCollection(this);
            this.slider.ValueChangeEnd += this.Slider_ValueChangeEnd;
            this.FixedToolbarView = new Border { Content = this.slider, BackgroundColor = pdfViewer.MobileToolbarBackgroundColor, Padding = new Thickness(16, 0) };
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets a value indicating whether the slider sets the fill opacity.</summary>
        internal bool IsFillOpacityToolbarVisible { get; set; }

        /// <summary>Gets or sets a value indicating whether the slider sets the stroke opacity.</summary>
        internal bool IsStrokeOpacityToolbarVisible { get; set; }

        /// <summary>Gets or sets a value indicating whether the slider sets the thickness.</summary>
        internal bool IsThicknessToolbarVisible { get; set; }

        /// <summary>Gets or sets a value indicating whether the slider sets the font size of free text.</summary>
        internal bool IsTextSizeToolbarVisible { get; set; }

        /// <summary>Gets or sets a value indicating whether the free text font colour palette is open.</summary>
        internal bool IsFreeTextFontColorPalatteVisible { get; set; }

        /// <summary>Gets or sets a value indicating whether the free text fill colour changes.</summary>
        internal bool IsFreetextFillColorChanging { get; set; }

        /// <summary>Gets the property the slider sets now, with its range.</summary>
        private (string Property, double Minimum, double Maximum) Target
        {
            get
            {
                // The order of checks decides the target: text size wins over thickness, and any
                // other flag, or none, falls to opacity, so fill and stroke opacity share one
                // property.
                if (this.IsTextSizeToolbarVisible)
                {
                    // Font size runs from 8 to 72.
                    return (nameof(FreeTextAnnotation.FontSize), 8, 72);
                }

                if (this.IsThicknessToolbarVisible)
                {
                    // The eraser range holds only in InkEraser mode with nothing selected; a
                    // selected annotation keeps the border width, 1 to 12.
                    bool eraser = this.pdfViewer?.SelectedAnnotation == null && this.pdfViewer?.AnnotationMode == AnnotationMode.InkEraser;
                    return eraser ? (nameof(InkEraserSettings.Thickness), 1, 100) : (nameof(InkAnnotation.BorderWidth), 1, 12);
                }

                // The fallback: opacity, from 0.1 to 1.
                return (nameof(Annotation.Opacity), 0.1, 1);
            }
        }

        #endregion

        #region Methods

        /// <summary>Sets the slider's range and value from the selected annotation or the mode's settings.</summary>
        internal void SetSliderValues()
        {
            if (this.pdfViewer == null)
            {
                return;
            }

            var target = this.Target;
            // The range is set before the value, so the value is read against the range of the
            // current target.
            this.slider.Minimum = target.Minimum;
            this.slider.Maximum = target.Maximum;
            // Only a float result moves the slider; otherwise it keeps its previous value.
            if (this.pdfViewer.AnnotationSettings.GetValue(this.pdfViewer.SelectedAnnotation, this.pdfViewer.AnnotationMode, target.Property) is float value)
            {
                this.slider.Value = value;
            }
        }

        /// <inheritdoc/>
        internal override void ChangeVisibility(bool isVisible)
        {
            // Only the fixed view carrying the slider is shown or hidden.
            this.FixedToolbarView.IsVisible = isVisible;
        }

        /// <inheritdoc/>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int index = -1)
        {
        }

        /// <summary>Gives the slid value to the selected annotation or the settings.</summary>
        private void Slider_ValueChangeEnd(object? sender, EventArgs e)
        {
            // Target is read again when the slide ends, so the flags at that moment pick the
            // property, not those set when the range was loaded.
            this.pdfViewer?.AnnotationSettings.SetValue(this.pdfViewer.SelectedAnnotation, this.pdfViewer.AnnotationMode, this.Target.Property, this.slider.Value);
        }

        #endregion
    }
}
