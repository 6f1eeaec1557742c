namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The menu shown beside a text selection (copy and the text markups); a tap on an item raises <see cref="ItemTapped"/>.</summary>
    internal class TextSelectionContextMenu : ContentView
    {
        #region Fields

        /// <summary>The grid that holds one button a row.</summary>
        private readonly Grid itemsGrid;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="TextSelectionContextMenu"/> class.</summary>
        internal TextSelectionContextMenu()
        {
            this.itemsGrid = new Grid { BackgroundColor = Colors.White, Padding = new Thickness(0, 4) };
            this.Content = this.itemsGrid;
        }

        #endregion

        #region Events

        /// <summary>Occurs when an item of the menu is tapped.</summary>
        internal event EventHandler<ContextMenuItemTappedEventArgs>? ItemTapped;

        #endregion

        #region Methods

        /// <summary>Adds a button a row for each item text.</summary>
        internal void AddItems(List<string> items)
        {
            foreach (string item in items)
            {
                Button button = new Button { Text = item, BackgroundColor = Colors.Transparent, TextColor = Colors.Black, HeightRequest = 38 };
                // The lambda captures the foreach variable, which is fresh on each pass, so each
                // button reports its own text.
                button.Clicked += (sender, e) => this.ItemTapped?.Invoke(this, new ContextMenuItemTappedEventArgs(item));
                // Each item gets a new Auto row and is placed in the last row, so a second call
                // appends below the existing buttons instead of replacing them. For example, three
                // items fill rows 0, 1 and 2.
                this.itemsGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
                this.itemsGrid.Add(button, 0, this.itemsGrid.RowDefinitions.Count - 1);
            }
        }

        /// <summary>Forgets the place the menu was shown at; its items stay for the next selection.</summary>
        internal void Clear()
        {
            // Only the attached AbsoluteLayout bounds are reset, so this moves the menu only while
            // its parent is an AbsoluteLayout; the buttons and their ItemTapped handlers are kept.
            AbsoluteLayout.SetLayoutBounds(this, Rect.Zero);
        }

        #endregion
    }
}
