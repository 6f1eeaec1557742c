/*
 * Builds a horizontal strip with a check box and a "Match Case" label, for the mobile search flow
 * of the PDF viewer. The check box is bound to IsMatchCase on the viewer's mobile search toolbar,
 * which serves as this strip's binding context. Four theme colors are bindable properties tied to
 * theme resource keys in OnControlThemeChanged. The label color and the strip background are
 * copied from them once and then kept current by a PropertyChanged handler. Each time the label
 * resizes, the left margin of the viewer's match-case layout is shifted by the change in the
 * strip's total width.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.PdfViewer
{
    internal class MatchCaseToolbar : StackLayout, IThemeElement
    {
        /// <summary>
        /// The localized lookup can return null, so the English text is used as a fallback.
        /// </summary>
        string matchcaseText = SfPdfViewerResources.GetLocalizedString("MatchCase") ?? "Match Case";

        /// <summary>
        /// Initializes a new instance of the <see cref="MatchCaseToolbar"/> class.
        /// </summary>
        /// <param name="pdfviewer">share the <see cref="SfPdfViewer"/> instance.</param>
        public MatchCaseToolbar(SfPdfViewer pdfviewer)
        {
            // Apply dynamic style
            this.ApplyDynamicStyles();
            // Set before the check box is created and added, so the check box's binding resolves
            // against the mobile search toolbar once it inherits this context as a child.
            BindingContext = pdfviewer.SearchToolbarViewMobile;
            SfCheckBox matchCaseCheckBox = new SfCheckBox
            {
                HeightRequest = 40,
                WidthRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(8, 8, 4, 8)
            };
            // A getter and a setter for IsMatchCase are both supplied, so the checked state is
            // read from the search toolbar and can be written back when the user toggles it.
            matchCaseCheckBox.SetBinding(SfCheckBox.IsCheckedProperty, BindingHelper.CreateBinding(nameof(SearchToolbar.IsMatchCase), (SearchToolbar viewModel) => viewModel.IsMatchCase, (SearchToolbar viewModel, bool value) => viewModel.IsMatchCase = value));
            Label matchCaseLabel = new Label()
            {
                HeightRequest = 25,
                Text = matchcaseText,
                FontAutoScalingEnabled = false,
                FontSize = 16,
                FontFamily = "Roboto",
                MaximumWidthRequest = 312,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = this.MatchcaseLabelTextColor,
                Margin = new Thickness(0, 16, 16, 15),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = global::Microsoft.Maui.TextAlignment.Center
            };
            // Holds the width total applied at the previous resize, so each later resize shifts
            // the layout margin only by the difference.
            double appliedWidth = 0;
            matchCaseLabel.SizeChanged += (sender, e) =>
            {
                // Total horizontal space of the strip's content: both controls' widths plus their
                // left and right margins.
                var buttonCount = matchCaseLabel.Width
                + matchCaseLabel.Margin.Left
                + matchCaseLabel.Margin.Right
                + matchCaseCheckBox.Width
                + matchCaseCheckBox.Margin.Left
                + matchCaseCheckBox.Margin.Right;
                if (pdfviewer.MatchCaseToolbarLayoutMobile != null)
                {
                    var margin = pdfviewer.MatchCaseToolbarLayoutMobile.Margin;
                    // Adds back the previous total and subtracts the new one. With a label width
                    // of 100, label margins 0 and 16, a check box width of 40 and margins 8 and 4,
                    // the total is 168. A left margin of 200 becomes 200 + 0 − 168 = 32. If the
                    // label then grows to 120, the total is 188 and the left margin becomes 32 +
                    // 168 − 188 = 12.
                    pdfviewer.MatchCaseToolbarLayoutMobile.Margin = new Thickness(margin.Left + appliedWidth - buttonCount, margin.Top, margin.Right, margin.Bottom);
                    appliedWidth = buttonCount;
                }
            };

            this.HeightRequest = 56;
            Background = this.MatchcaseToolbarBackgroundColor;
            // Label TextColor and Background were assigned plain copies above rather than
            // bindings. When a theme resource later updates either property, this handler pushes
            // the new value to the control.
            this.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(MatchcaseLabelTextColor))
                    matchCaseLabel.TextColor = this.MatchcaseLabelTextColor;
                else if (e.PropertyName == nameof(MatchcaseToolbarBackgroundColor))
                    Background = this.MatchcaseToolbarBackgroundColor;
            };
            this.Orientation = StackOrientation.Horizontal;

            // Added in this order, so the check box sits to the left of the label in the
            // horizontal stack.
            this.Children.Add(matchCaseCheckBox);
            this.Children.Add(matchCaseLabel);
        }

        /// <summary>
        /// Gets or sets the MatchcaseLabelTextColor for the Matchcase toolbar.
        /// </summary>
        internal Color MatchcaseLabelTextColor
        {
            // Returns the default from the property's declaration until a value or a dynamic
            // resource is applied.
            get => (Color)this.GetValue(MatchcaseLabelTextColorProperty);
            set => this.SetValue(MatchcaseLabelTextColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the matchcase toolbar background properties.
        /// </summary>
        internal Color MatchcaseToolbarBackgroundColor
        {
            get => (Color)this.GetValue(MatchcaseToolbarBackgroundColorProperty);
            set => this.SetValue(MatchcaseToolbarBackgroundColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the MatchcaseLabelCheckBoxNormalColor for matchcase toolbar.
        /// </summary>
        internal Color MatchcaseLabelCheckBoxNormalColor
        {
            get => (Color)this.GetValue(MatchcaseLabelCheckBoxNormalColorProperty);
            set => this.SetValue(MatchcaseLabelCheckBoxNormalColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the matchcase label checkbox ischecked color.
        /// </summary>
        internal Color MatchcaseLabelCheckboxIsCheckedColor
        {
            get => (Color)this.GetValue(MatchcaseLabelCheckboxIsCheckedColorProperty);
            set => this.SetValue(MatchcaseLabelCheckboxIsCheckedColorProperty, value);
        }

        /// <summary>
        /// Applies dynamic stylies for Matchcase tool bar.
        /// </summary>
        void ApplyDynamicStyles()
        {
            this.InitializeThemeResources("SfPdfViewerTheme");
        }

        /// <inheritdoc/>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // SetDynamicResource links each property to a named resource key, so it follows that
            // resource whenever the resource dictionary changes.
            this.SetDynamicResource(MatchcaseLabelTextColorProperty, "SfPdfViewerMatchcaseLabelTextColor");
            this.SetDynamicResource(MatchcaseToolbarBackgroundColorProperty, "SfPdfViewerMatchcaseToolbarBackgroundColor");
            this.SetDynamicResource(MatchcaseLabelCheckBoxNormalColorProperty, "SfPdfViewerMatchcaseLabelCheckBoxNormalColor");
            this.SetDynamicResource(MatchcaseLabelCheckboxIsCheckedColorProperty, "SfPdfViewerMatchcaseLabelCheckboxIsCheckedColor");
        }

        /// <inheritdoc/>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        /// <summary>
        /// The default color applies until the resource key set in OnControlThemeChanged supplies a
        /// value.
        /// </summary>
        private static readonly BindableProperty MatchcaseLabelTextColorProperty =
               BindableProperty.Create(
                   nameof(MatchcaseLabelTextColor),
                   typeof(Color),
                   typeof(StampListView),
                   Color.FromArgb("#49454F"), BindingMode.OneWay);

        private static readonly BindableProperty MatchcaseToolbarBackgroundColorProperty =
            BindableProperty.Create(
                nameof(MatchcaseToolbarBackgroundColor),
                typeof(Color),
                typeof(StampListView),
                Color.FromArgb("#EEE8F4"), BindingMode.OneWay);

        private static readonly BindableProperty MatchcaseLabelCheckBoxNormalColorProperty =
               BindableProperty.Create(
                   nameof(MatchcaseLabelCheckBoxNormalColor),
                   typeof(Color),
                   typeof(StampListView),
                   Color.FromArgb("#302D38"), BindingMode.OneWay);

        private static readonly BindableProperty MatchcaseLabelCheckboxIsCheckedColorProperty =
            BindableProperty.Create(
                nameof(MatchcaseLabelCheckboxIsCheckedColor),
                typeof(Color),
                typeof(StampListView),
                Color.FromArgb("#302D38"), BindingMode.OneWay);
    }
}
