using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Themes;
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents the layout for a StampListItem in the Stamp carousel of the signature dialog.
    /// </summary>
    internal class StampListItemView : Grid, IThemeElement
    {
        // The button for deleting the item.
        private Button deleteButton;

        /// <summary>
        /// Occurs when the delete button is clicked.
        /// </summary>
        internal event EventHandler? DeleteClicked;

        /// <summary>
        /// bindable property for the <see cref="StampListViewDeleteButtonTextColor"/> property
        /// </summary>
        private readonly static BindableProperty StampListViewDeleteButtonTextColorProperty =
            BindableProperty.Create(nameof(StampListViewDeleteButtonTextColor),
                typeof(Color), typeof(StampListView), Color.FromArgb("#49454F"), BindingMode.TwoWay);

        /// <summary>
        /// bindable property for the <see cref="StampListViewItemHoverColor"/> property
        /// </summary>
        private readonly static BindableProperty StampListViewItemHoverColorProperty =
            BindableProperty.Create(nameof(StampListViewItemHoverColor),
                typeof(Color), typeof(StampListView), Color.FromArgb("#49454F"), BindingMode.TwoWay);

        /// <summary>
        /// bindable property for the <see cref="StampListViewItemPressedColor"/> property
        /// </summary>
        private readonly static BindableProperty StampListViewItemPressedColorProperty =
            BindableProperty.Create(nameof(StampListViewItemPressedColor),
                typeof(Color), typeof(StampListView), Color.FromArgb("#1C1B1E"), BindingMode.TwoWay);
        
        /// <summary>
        /// bindable property for the <see cref="StampListViewBackgroundColor"/> property
        /// </summary>
        private readonly static BindableProperty StampListViewBackgroundColorProperty =
            BindableProperty.Create(nameof(StampListViewBackgroundColor),
                typeof(Color), typeof(StampListView), Color.FromArgb("#EEE8F4"), BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the delete button text color.
        /// </summary>
        internal Color StampListViewDeleteButtonTextColor
        {
            get { return (Color)GetValue(StampListViewDeleteButtonTextColorProperty); }
            set { SetValue(StampListViewDeleteButtonTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the item's hover color.
        /// </summary>
        internal Color StampListViewItemHoverColor
        {
            get { return (Color)GetValue(StampListViewItemHoverColorProperty); }
            set { SetValue(StampListViewItemHoverColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the item's pressed color.
        /// </summary>
        internal Color StampListViewItemPressedColor
        {
            get { return (Color)GetValue(StampListViewItemPressedColorProperty); }
            set { SetValue(StampListViewItemPressedColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the list view background color.
        /// </summary>
        internal Color StampListViewBackgroundColor
        {
            get { return (Color)GetValue(StampListViewBackgroundColorProperty); }
            set { SetValue(StampListViewBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StampListItemView"/> class.
        /// </summary>
        /// <param name="selectionBorder">The selection border to be added to the layout.</param>
        internal StampListItemView(View selectionBorder)
        {
            // This runs before the delete button is built, because the button reads
            // StampListViewDeleteButtonTextColor once while it is being created.
            ApplyDynamicStyles();

            // Add the selection border to the layout.
            Children.Add(selectionBorder);
            // The glyph comes from the MauiMaterialAssets icon font. Turning off font auto scaling
            // keeps it at 16 whatever the system text size, so it fits the fixed 20-unit width.
            deleteButton = new Button
            {
                BackgroundColor = Colors.Transparent,
                CornerRadius = 0,
                BorderWidth = 0,
                FontFamily = "MauiMaterialAssets",
                FontSize = 16,
                FontAutoScalingEnabled = false,
                TextColor = StampListViewDeleteButtonTextColor,
                Text = "\ue70f",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 10, 0),
                Padding = 0,
                WidthRequest = 20,
                IsVisible = false,
            };
            // The button is a child of this grid, so removing the item also drops the
            // subscription's only reference path.
            deleteButton.Clicked += DeleteButton_Clicked;
            Children.Add(deleteButton);
            var pointerRecognizer = new PointerGestureRecognizer();
            // The delete button starts hidden and shows only between PointerEntered and
            // PointerExited. Where no pointer events are raised, it stays hidden.
            pointerRecognizer.PointerEntered += (s, e) => deleteButton.IsVisible = true;
            pointerRecognizer.PointerExited += (s, e) => deleteButton.IsVisible = false;
            GestureRecognizers.Add(pointerRecognizer);
        }

        #region Private Methods

        /// <summary>
        /// Handles the event when the delete button is clicked.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">Provides data for the event.</param>
        private void DeleteButton_Clicked(object? sender, EventArgs e)
        {
            // The sender is this item, not the inner button, so subscribers can tell which list
            // entry to remove.
            this.DeleteClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Applies the dynamic styles.
        /// </summary>
        private void ApplyDynamicStyles()
        {
            ThemeElement.InitializeThemeResources(this, "SfPdfViewerTheme");
        }

        #endregion

        #region IThemeElement

        /// <inheritdoc/>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // Dynamic resources let these colors follow the current theme dictionary. The keys
            // must match the ones defined in the SfPdfViewerTheme resources.
            this.SetDynamicResource(StampListViewDeleteButtonTextColorProperty, "SfPdfViewerStampListDeleteButtonColor");
            this.SetDynamicResource(StampListViewItemHoverColorProperty, "SfPdfViewerStampListItemMouseHoverColor");
            this.SetDynamicResource(StampListViewItemPressedColorProperty, "SfPdfViewerStampListItemPressedColor");
            this.SetDynamicResource(StampListViewBackgroundColorProperty, "SfPdfViewerStampListViewBackgroundColor");
        }

        /// <inheritdoc/>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        #endregion
    }
}
