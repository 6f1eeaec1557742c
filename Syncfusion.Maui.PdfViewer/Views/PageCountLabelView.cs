using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents the page count label view.
    /// </summary>
    internal class PageCountLabelView : Border, IThemeElement
    {
        /// <summary>
        /// The grid layout that holds the other elements.
        /// </summary>
        private Grid? pageDialogGrid;

        /// <summary>
        /// The page number label.
        /// </summary>
        private Label? pageNumberLabel;

        /// <summary>
        /// The total number of pages label.
        /// </summary>
        private Label? pageCountLabel;

        /// <summary>
        /// Initializes a new instance of the <see cref="PageCountLabelView" /> class.
        /// </summary>
        internal PageCountLabelView()
        {
            // Runs before InitializeComponent and the color reads below, so theme resources are
            // set up before the child views take their colors. Those colors are assigned once, not
            // bound, so later changes reach the children only through OnControlThemeChanged.
            this.ApplyDynamicStyles();
            this.InitializeComponent();
            // Assigned after InitializeComponent because pageDialogGrid is null until that call
            // creates it.
            this.Content = pageDialogGrid;
            // Matches the grid's own 64 by 70 request. The rows need 30 + 5 + 20 = 55, plus 3
            // padding above and below, which gives 61 and fits within 64.
            this.HeightRequest = 64;
            this.WidthRequest = 70;
            this.HorizontalOptions = LayoutOptions.Center;
            this.VerticalOptions = LayoutOptions.Center;
            this.BackgroundColor = PageCountLabelBackgroundColor;
            this.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(4) };
        }

        /// <summary>
        /// Initializes the components and layout for the page count label view.
        /// </summary>
        private void InitializeComponent()
        {
            this.pageDialogGrid = new()
            {
                Padding = 3,
                HeightRequest = 64,
                WidthRequest = 70,
                RowDefinitions =
                {
                    new RowDefinition(new GridLength(30)),
                    new RowDefinition(new GridLength(5)),
                    new RowDefinition(new GridLength(20))
                }
            };

            // Setting the page number label
            this.pageNumberLabel = new Label
            {
                TextColor = PageCountLabelTextColor,
                FontSize = 20,
                FontAutoScalingEnabled = false,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            this.pageDialogGrid.Add(pageNumberLabel, 0, 0);

            // Adding separator to the grid
            BoxView separatorGrid = new()
            {
                BackgroundColor = PageCountLabelTextColor,
                HeightRequest = 1,
                WidthRequest = 38,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            this.pageDialogGrid.Add(separatorGrid, 0, 1);

            // Setting the page count label
            this.pageCountLabel = new Label
            {
                FontSize = 16,
                FontAutoScalingEnabled = false,
                TextColor = PageCountLabelTextColor,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            this.pageDialogGrid.Add(pageCountLabel, 0, 2);
        }

        /// <summary>
        /// Sets the text of the page number label.
        /// </summary>
        /// <param name="pageNumber">The number of the page.</param>
        public void SetPageNumberLabelText(int pageNumber)
        {
            // The constructor always sets this field through InitializeComponent, so the check
            // only satisfies the nullable annotation.
            if (this.pageNumberLabel != null)
            {
                this.pageNumberLabel.Text = Convert.ToString(pageNumber);
            }
        }

        /// <summary>
        /// Sets the text of the page count label.
        /// </summary>
        /// <param name="pageCount">The total number of pages.</param>
        public void SetPageCountLabelText(int pageCount)
        {
            if (this.pageCountLabel != null)
            {
                // A pageCount of 12 gives the localized word for "of", a space, then "12".
                this.pageCountLabel.Text = SfPdfViewerResources.GetLocalizedString("of") + " " + Convert.ToString(pageCount);
            }
        }

        /// <summary>
        /// Identifies the <see cref="PageCountLabelBackgroundColor"/> bindable property.
        /// </summary>
        private static readonly BindableProperty PageCountLabelBackgroundColorProperty =
            BindableProperty.Create(nameof(PageCountLabelBackgroundColor), typeof(Color), typeof(PageCountLabelView), Color.FromArgb("#393D47"));


        /// <summary>
        /// Gets or sets the background color of the page count label view.
        /// </summary>
        internal Color PageCountLabelBackgroundColor
        {
            get => (Color)GetValue(PageCountLabelBackgroundColorProperty);
            set => SetValue(PageCountLabelBackgroundColorProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="PageCountLabelTextColor"/> bindable property.
        /// </summary>
        private static readonly BindableProperty PageCountLabelTextColorProperty =
            BindableProperty.Create(nameof(PageCountLabelTextColor), typeof(Color), typeof(PageCountLabelView), Color.FromArgb("#F4EFF4"));

        /// <summary>
        /// Gets or sets the text color of the page count label view.
        /// </summary>
        internal Color PageCountLabelTextColor
        {
            get => (Color)GetValue(PageCountLabelTextColorProperty);
            set => SetValue(PageCountLabelTextColorProperty, value);
        }

        /// <summary>
        /// Initializes the theme resources of the PageCountLabelView control.
        /// </summary>
        private void ApplyDynamicStyles()
        {
            ThemeElement.InitializeThemeResources(this, "SfPdfViewerTheme");
        }

        /// <summary>
        /// Handles the control theme change event and sets the dynamic resources for the background and text colors of the page count label view.
        /// </summary>
        /// <param name="oldTheme">The name of the control's previous theme.</param>
        /// <param name="newTheme">The name of the control's current theme.</param>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // These keys bind the two color properties to the current theme. The lines below then
            // push the new values into the border and child views, which hold plain assigned
            // colors.
            this.SetDynamicResource(PageCountLabelBackgroundColorProperty, "SfPdfViewerPageCountLabelBackgroundColor");
            this.SetDynamicResource(PageCountLabelTextColorProperty, "SfPdfViewerPageCountLabelTextColor");
            this.BackgroundColor = PageCountLabelBackgroundColor;
            if (this.pageNumberLabel != null)
            {
                this.pageNumberLabel.TextColor = PageCountLabelTextColor;
            }

            if (this.pageCountLabel != null)
            {
                this.pageCountLabel.TextColor = PageCountLabelTextColor;
            }

            if (this.pageDialogGrid != null)
            {
                // The separator is found by type. It is the only BoxView this class adds, so any
                // other BoxView child would be recolored too.
                foreach (var child in this.pageDialogGrid.Children)
                {
                    if (child is BoxView separator)
                    {
                        separator.BackgroundColor = PageCountLabelTextColor;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the common theme change event.
        /// </summary>
        /// <param name="oldTheme">The name of the previous theme.</param>
        /// <param name="newTheme">The name of the new theme.</param>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }
    }
}
