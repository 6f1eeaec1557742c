using System;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Sliders;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a view for adjusting opacity settings in the PDF viewer.
    /// </summary>
    internal class OpacityPalette : Microsoft.Maui.Controls.ContentView, IThemeElement
    {
        #region Declaration

        /// <summary>
        /// Viewer whose selected annotation, annotation mode and stamp settings this palette reads
        /// and writes. Every use is null-checked.
        /// </summary>
        private SfPdfViewer? pdfViewer;

        /// <summary>
        /// Gets the grid containing the layout for the opacity palette.
        /// </summary>
        private Grid? opacityGrid { get; set; }

        /// <summary>
        /// Gets the slider control for adjusting the opacity level.
        /// </summary>
        private SfSlider? opacitySlider { get; set; }

        /// <summary>
        /// Lower bound of the slider. It is applied only in SetSliderValues while the palette is
        /// visible, and it equals the 0.1 fallback used there.
        /// </summary>
        private float minimumOpacity = 0.1f;

        private float maximumOpacity = 1;

        private Border OpacityBorder;

        #endregion

        #region Bindable property

        private static readonly BindableProperty BorderBackgroundColorProperty =
            BindableProperty.Create(nameof(BorderBackgroundColor), typeof(Color), typeof(OpacityPalette), Color.FromArgb("#EEE8F4"), BindingMode.TwoWay);

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OpacityPalette"/> class.
        /// </summary>
        internal OpacityPalette(SfPdfViewer pdfviewer)
        {
            // The border is built first so that InitializeComponent's grid can be placed into it
            // below.
            OpacityBorder = new Border()
            {
                Stroke = Color.FromArgb("#26000000"),
                StrokeThickness = 1,
                StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = 12 },
                Shadow = new Shadow()
                {
                    Offset = new Point(-1, 0),
                    Brush = Color.FromRgba("#000000"),
                    Radius = 5,
                    Opacity = 0.3f
                },
                HeightRequest = 98,
                WidthRequest = 316,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
            };

            // Runs before BorderBackgroundColor is copied to the border below. That copy is
            // one-time, so a later change to the property does not repaint the border.
            ApplyDynamicStyles();

            // Must be assigned before InitializeComponent, which reads the viewer's text and
            // slider colors through null-conditional access. If assigned later, those colors would
            // come out null.
            this.pdfViewer = pdfviewer;
            InitializeComponent();
            // opacityGrid only exists after InitializeComponent, so this line has to follow it.
            OpacityBorder.Content = opacityGrid;
            this.Content = OpacityBorder;
            OpacityBorder.BackgroundColor = BorderBackgroundColor;
            // Visibility changes drive both the slider refresh and the highlight of the color
            // picker button.
            this.PropertyChanged += ThicknessPalette_PropertyChanged;
        }

        /// <summary>
        /// Applies dynamic styles based on the current theme.
        /// </summary>
        private void ApplyDynamicStyles()
        {
            ThemeElement.InitializeThemeResources(this, "SfPdfViewerTheme");
        }

        #endregion

        #region Event

        /// <summary>
        /// Handles the PropertyChanged event of the ThicknessPalette control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void ThicknessPalette_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Reacts only to this palette's own IsVisible changes; every other property change is
            // ignored.
            if (sender is OpacityPalette && e.PropertyName != null && e.PropertyName == "IsVisible")
            {
                if (this.IsVisible)
                {
                    // Re-reads the opacity each time the palette is shown, so the slider reflects
                    // the current selection or stamp default instead of the last dragged value.
                    this.SetSliderValues();
                    // Highlights the stamp toolbar's color picker button while the palette is
                    // open. Hiding the palette resets it to transparent.
                    if (pdfViewer != null && pdfViewer.StampAnnotationToolbarViewDesktop != null && pdfViewer.StampAnnotationToolbarViewDesktop.ColorPickerButton != null)
                    { pdfViewer.StampAnnotationToolbarViewDesktop.ColorPickerButton.Background = pdfViewer.DesktopToolbarIconIsPressedColor; }
                }
                else
                {
                    if (pdfViewer != null && pdfViewer.StampAnnotationToolbarViewDesktop != null && pdfViewer.StampAnnotationToolbarViewDesktop.ColorPickerButton != null)
                    { pdfViewer.StampAnnotationToolbarViewDesktop.ColorPickerButton.Background = Colors.Transparent; }
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the components of the OpacityPalette view.
        /// </summary>
        private void InitializeComponent()
        {
            opacityGrid = new Grid { Padding = 16, RowDefinitions = { new RowDefinition(new GridLength(25)), new RowDefinition(new GridLength(40)) } };

            opacityGrid.Add(new Label
            {
                Text = SfPdfViewerResources.GetLocalizedString("Opacity"),
                FontSize = 14,
                FontAutoScalingEnabled = false,
#pragma warning disable CA1416
                TextColor = pdfViewer?.ToolbarDesktopTextColor,
#pragma warning restore CA1416
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(12, 8, 0, 0)
            }, 0, 0);
            opacitySlider = new SfSlider() { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Interval = 1 };
            opacityGrid.Add(opacitySlider, 0, 1);
            opacitySlider.ValueChangeEnd += this.EraserThicknessValue_Changed;

            opacitySlider.TrackStyle = new SliderTrackStyle()
            {
#pragma warning disable CA1416
                ActiveFill = pdfViewer?.DesktopToolbarStrokeSliderActiveFillColor,
                InactiveFill = pdfViewer?.DesktopToolbarStrokeSliderInActiveFillColor
#pragma warning restore CA1416
            };

            opacitySlider.ThumbStyle = new SliderThumbStyle()
            {
#pragma warning disable CA1416
                Fill = pdfViewer?.DesktopToolbarStrokeSliderThumbStyleColor,
#pragma warning restore CA1416
            };

            opacitySlider.ThumbOverlayStyle = new SliderThumbOverlayStyle()
            {
#pragma warning disable CA1416
                Fill = pdfViewer?.DesktopToolbarStrokeSliderThumbOverlayStyleColor,
#pragma warning restore CA1416
                Radius = 20
            };
        }

        /// <summary>
        /// Handles the ValueChangeEnd event of the opacity slider.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void EraserThicknessValue_Changed(object? sender, EventArgs e)
        {
            // ValueChangeEnd fires when the drag ends, so opacity is applied once on release
            // rather than for every intermediate value.
            if (opacitySlider != null)
            {
                this.OnOpacityChanges(opacitySlider.Value);
            }
        }

        /// <summary>
        /// Handles changes in the opacity slider value and updates the stamp annotation opacity.
        /// </summary>
        /// <param name="parameter">The new opacity value from the slider.</param>
        private void OnOpacityChanges(object parameter)
        {
            // The slider value is a double; a parameter of any other type is ignored.
            if (parameter is double sliderValue)
            {
                float opacity = (float)sliderValue;

                if (pdfViewer != null && opacitySlider != null)
                {
                    // A selected annotation takes priority over the mode default. A selection that
                    // is not a stamp leaves every opacity untouched, and only the slider is
                    // written.
                    if (pdfViewer.SelectedAnnotation != null)
                    {
                        if (pdfViewer.SelectedAnnotation is StampAnnotation annotation)
                        {
                            annotation.Opacity = opacity;
                        }
                        // Writes back the float-rounded value, e.g. 0.35 becomes
                        // 0.3499999940395355.
                        opacitySlider.Value = opacity;
                    }
                    else
                    {
                        // Only Stamp mode stores a default; in any other mode only the slider
                        // value is written.
                        switch (pdfViewer.AnnotationMode)
                        {
                            case AnnotationMode.Stamp:
                                pdfViewer.AnnotationSettings.Stamp.Opacity = opacity;
                                break;
                        }
                        opacitySlider.Value = opacity;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the slider values based on the selected annotation or the default annotation settings.
        /// </summary>
        internal void SetSliderValues()
        {
            // Fallback used when nothing applies, for example a non-stamp selection or a mode
            // other than Stamp.
            float beginValue = 0.1f;

            if (pdfViewer != null && opacitySlider != null)
            {
                if (pdfViewer.SelectedAnnotation != null)
                {
                    if (pdfViewer.SelectedAnnotation is StampAnnotation PdfSelectedAnnotation)
                    {
                        beginValue = PdfSelectedAnnotation.Opacity;
                    }
                }
                else
                {
                    switch (pdfViewer.AnnotationMode)
                    {
                        case AnnotationMode.Stamp:
                            beginValue = pdfViewer.AnnotationSettings.Stamp.Opacity;
                            break;
                    }
                }
                // Range and value are applied only while visible. The visibility handler calls
                // this method again whenever the palette is shown.
                if (this.IsVisible)
                {
                    opacitySlider.Minimum = this.minimumOpacity;
                    opacitySlider.Maximum = this.maximumOpacity;
                    opacitySlider.Value = beginValue;
                }
            }
        }
        /// <summary>
        /// Gets or sets the background color of the border.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color BorderBackgroundColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(BorderBackgroundColorProperty);
            set => SetValue(BorderBackgroundColorProperty, value);
        }

        /// <summary>
        /// Called when the theme is changed at the control level.
        /// </summary>
        /// <param name="oldTheme">The old theme name.</param>
        /// <param name="newTheme">The new theme name.</param>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // Binds the property to the theme key so that theme switches update it.
            this.SetDynamicResource(BorderBackgroundColorProperty, "SfPdfViewerOpacityDialogBackgroundColor");
        }

        /// <summary>
        /// Called when the theme is changed at the common level.
        /// </summary>
        /// <param name="oldTheme">The old theme name.</param>
        /// <param name="newTheme">The new theme name.</param>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        /// <summary>
        /// Disposes the opacity palette components.
        /// </summary>
        internal void DisposeItem()
        {
            // Drops the grid and unhooks the slider handler so the slider no longer calls back
            // into this palette.
            opacityGrid?.Clear();
            opacityGrid = null;
            if (opacitySlider != null)
            {
                opacitySlider.ValueChangeEnd -= this.EraserThicknessValue_Changed;
                opacitySlider.Clear();
                opacitySlider = null;
            }
        }
    }

    #endregion
}
