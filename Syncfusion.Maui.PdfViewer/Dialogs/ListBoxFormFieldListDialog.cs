/*
 * Shows a list box field's items as buttons in a pop-up anchored to the bottom. Each tap changes
 * the field's SelectedItems, and then every button is recoloured from that collection. The field
 * holds the selection and the buttons only mirror it. Done raises CloseRequested; closing the
 * pop-up is left to the handler.
 */
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The mobile pop-up list of a list box field, between the viewer's top and bottom bars: a tapped item is selected (or toggled when several may be), Done closes the list.</summary>
    internal class ListBoxFormFieldListDialog : SemiTransparentBackgroundView
    {
        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="ListBoxFormFieldListDialog"/> class.</summary>
        internal ListBoxFormFieldListDialog(ListBoxFormField field, double viewerHeight, double topBarHeight, double bottomBarHeight)
        {
            VerticalStackLayout items = new VerticalStackLayout();
            foreach (string item in field.Items)
            {
                Button button = new Button { Text = item, TextColor = Colors.Black, HeightRequest = FormConstants.DefaultItemHeight };
                button.Clicked += (sender, e) =>
                {
                    // Multi-select toggles the tapped item. Single-select replaces the selection:
                    // with [A] selected, tapping B clears and adds B, giving [B]. Tapping an
                    // already selected item in single-select matches neither branch, so nothing
                    // changes.
                    if (field.SelectedItems.Contains(item) && field.IsMultiSelect)
                    {
                        field.SelectedItems.Remove(item);
                    }
                    else if (!field.SelectedItems.Contains(item))
                    {
                        if (!field.IsMultiSelect)
                        {
                            field.SelectedItems.Clear();
                        }

                        field.SelectedItems.Add(item);
                    }

                    this.ShowSelection(items, field);
                };
                items.Add(button);
            }

            // Colours the buttons before any tap, so items the field already selects appear
            // highlighted when the list opens.
            this.ShowSelection(items, field);
            Button done = new Button { Text = SfPdfViewerResources.GetLocalizedString("Done"), AutomationId = "ListBoxDialogDone" };
            done.Clicked += (sender, e) => this.CloseRequested?.Invoke(this, EventArgs.Empty);
            // The scroll area may be at most one item height shorter than the space between the
            // bars, and never less than zero.
            this.Content = new VerticalStackLayout
            {
                new ScrollView { Content = items, MaximumHeightRequest = Math.Max(0, viewerHeight - topBarHeight - bottomBarHeight - FormConstants.DefaultItemHeight) },
                done,
            };
            this.Content.BackgroundColor = Colors.White;
            this.Content.VerticalOptions = LayoutOptions.End;
        }

        #endregion

        #region Events

        /// <summary>Occurs when the list should close.</summary>
        internal event EventHandler? CloseRequested;

        #endregion

        #region Methods

        /// <summary>Marks the selected items.</summary>
        private void ShowSelection(VerticalStackLayout items, ListBoxFormField field)
        {
            // Buttons are matched to the selection by their text, so items with the same text are
            // always highlighted together.
            foreach (Button button in items.Children.OfType<Button>())
            {
                button.BackgroundColor = field.SelectedItems.Contains(button.Text) ? FormConstants.DefaultBackgroundColor : Colors.White;
            }
        }

        #endregion
    }
}
