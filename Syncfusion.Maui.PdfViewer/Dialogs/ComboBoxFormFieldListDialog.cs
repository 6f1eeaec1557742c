namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The mobile pop-up list of a combo box field, between the viewer's top and bottom bars: a tapped item becomes the field's item and closes the list.</summary>
    internal class ComboBoxFormFieldListDialog : SemiTransparentBackgroundView
    {
        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="ComboBoxFormFieldListDialog"/> class.</summary>
        internal ComboBoxFormFieldListDialog(ComboBoxFormField field, double viewerHeight, double topBarHeight, double bottomBarHeight)
        {
            // One button per item in field.Items; an empty list leaves an empty, scrollable panel.
            VerticalStackLayout items = new VerticalStackLayout();
            foreach (string item in field.Items)
            {
                // The current item is picked by string equality, so every item whose text equals
                // SelectedItem gets the highlight.
                Button button = new Button { Text = item, TextColor = Colors.Black, BackgroundColor = item == field.SelectedItem ? FormConstants.DefaultBackgroundColor : Colors.White, HeightRequest = FormConstants.DefaultItemHeight };
                button.Clicked += (sender, e) =>
                {
                    // The field is updated before CloseRequested fires, so handlers of the close
                    // already see the new item.
                    field.SelectedItem = item;
                    this.CloseRequested?.Invoke(this, EventArgs.Empty);
                };
                items.Add(button);
            }

            // The list may fill the space between the bars: a viewer of 800 with bars of 56 and 48
            // allows 696. Math.Max keeps the limit at 0 when the bars exceed the viewer's height.
            this.Content = new ScrollView
            {
                Content = items,
                BackgroundColor = Colors.White,
                VerticalOptions = LayoutOptions.End,
                MaximumHeightRequest = Math.Max(0, viewerHeight - topBarHeight - bottomBarHeight),
            };
        }

        #endregion

        #region Events

        /// <summary>Occurs when the list should close.</summary>
        internal event EventHandler? CloseRequested;

        #endregion
    }
}
