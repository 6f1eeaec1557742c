/*
 * Builds a vertical drop-down list of font sizes 10 to 16 for free text annotations in the PDF
 * viewer. The constructor creates one labelled cell per size through AddItems. It then takes the
 * starting size from the selected free text annotation, or else from the free text settings when
 * that mode is active, or else uses 12, and highlights that cell with UpdateSelectedItem. A tap
 * reads the size back from the item name and writes it to the annotation or the settings. It also
 * updates the font size button label and closes the overlay. Pointer events recolour cells for
 * press, hover and exit, and DisposeItem unhooks the events and empties all three toolbars.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    internal class FontSizeListView : Toolbar
    {
        SfPdfViewer? pdfViewer;
        /// <summary>
        /// The cell view currently tracked for highlighting. UpdateSelectedItem, AddItems and every
        /// touch event replace it, and FontSize_Touch recolours the previous value before replacing
        /// it.
        /// </summary>
        View? iconView;

        /// <summary>
        /// Compared as text against the number in each item name, so it only selects a cell when
        /// its ToString output equals one of "10" to "16".
        /// </summary>
        internal double? SelectedFontSize;
        ToolbarItem? selectedToolbarItem;
        /// <summary>
        /// Holds only the wrapper created last by AddItems, because each loop pass overwrites it.
        /// </summary>
        ToolbarItem? pdfViewerToolbarItem;
        public FontSizeListView(SfPdfViewer pdfviewer)
        {
            pdfViewer = pdfviewer;
            // Name must be set before AddItems, which prefixes automation IDs with it; for example
            // "FontSizeDropDown" plus "FontSize12" gives "FontSizeDropDownFontSize12".
            Name = "FontSizeDropDown";
            Items = new ToolbarItemCollection(this);
            if (ScrollableToolbar != null)
            {
                ScrollableToolbar.Orientation = ToolbarOrientation.Vertical;
            }
            // Keys become item names and values become label text. UpdateSelectedItem and
            // Toolbar_Tapped strip "FontSize" from a key to recover the number, so each key must
            // be that prefix followed by its value.
            var fontSizes = new Dictionary<string, string>();
            fontSizes.Add("FontSize10", "10");
            fontSizes.Add("FontSize11", "11");
            fontSizes.Add("FontSize12", "12");
            fontSizes.Add("FontSize13", "13");
            fontSizes.Add("FontSize14", "14");
            fontSizes.Add("FontSize15", "15");
            fontSizes.Add("FontSize16", "16");
            // SelectedFontSize is still null here, so the selection branch inside AddItems does
            // not run during construction; UpdateSelectedItem below does the highlighting instead.
            AddItems(fontSizes);
            if (ScrollableToolbar != null)
            {
                ScrollableToolbar.AutomationId = Name;
                ScrollableToolbar.Background = pdfViewer.PageSizeListViewBackgroundColor;
                ScrollableToolbar.Tapped += Toolbar_Tapped;
                ScrollableToolbar.ItemTouchInteraction += FontSize_Touch;
            }

            // A selected free text annotation wins over the free text mode defaults, and 12 is
            // used when neither applies.
            if (pdfViewer.SelectedAnnotation is FreeTextAnnotation selectedAnnot)
            {
                SelectedFontSize = selectedAnnot.FontSize;
            }
            else if (pdfViewer.AnnotationMode == AnnotationMode.FreeText)
            {
                SelectedFontSize = pdfViewer.AnnotationSettings.FreeText.FontSize;
            }
            else
            {
                SelectedFontSize = 12;
            }

            UpdateSelectedItem();
        }

        internal void UpdateSelectedItem()
        {
            if (pdfViewer is null || ScrollableToolbar?.Items is null)
                return;

            // A null size falls back to "12". A size such as 12.5 produces text that matches no
            // key, so every cell ends up transparent.
            string? selectedFontKey = SelectedFontSize?.ToString() ?? "12";
            foreach (var itemView in ScrollableToolbar.Items.OfType<SfToolbarItem>())
            {
                if (itemView.View is null)
                    continue;
                // For example "FontSize14" becomes "14".
                string name = itemView.Name.Replace("FontSize", "");

                // Keys are unique, so at most one cell gets the pressed colour and becomes
                // iconView; all others are cleared.
                if (name == selectedFontKey)
                {
                    itemView.View.BackgroundColor = pdfViewer.PageSizeListViewPressedColor;
                    iconView = itemView.View;
                }
                else
                {
                    itemView.View.BackgroundColor = Colors.Transparent;
                }
            }
        }

        /// <summary>
        /// Each pair yields a label inside a grid. The grid is registered twice: as an end-aligned
        /// SfToolbarItem in the scrollable toolbar, and as a ToolbarItem wrapper in this toolbar's
        /// own Items.
        /// </summary>
        internal void AddItems(Dictionary<string, string> fontSizes)
        {
            foreach (var item in fontSizes)
            {
                // The grid, not the label, is the item view, so every highlight colour set
                // elsewhere paints this grid.
                var stackLayout = new Grid
                {
                    Padding = new Thickness(0d)
                };

                var View = new Label
                {
                    Text = item.Value,
                    TextColor = pdfViewer?.PageSizeListViewTextColor,
                    Margin = new Thickness(0d),
                    FontSize = 16,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontFamily = "Roboto",
                    HeightRequest = 40,
                    WidthRequest = 88
                };

                stackLayout.Add(View);
                ScrollableToolbar?.Items?.Add(new SfToolbarItem { View = stackLayout, Alignment = ToolbarItemAlignment.End, Name = item.Key });
                string viewId = Name + item.Key;
                stackLayout.AutomationId = viewId;
                // The wrapper shares the same grid instance as the SfToolbarItem added above, so
                // colouring one colours both.
                pdfViewerToolbarItem = new ToolbarItem(stackLayout, item.Key);
                // Matches when the entry's text equals the current size's text, for example "12"
                // against 12.
                if (SelectedFontSize is not null && item.Value == SelectedFontSize.ToString())
                {
                    selectedToolbarItem = pdfViewerToolbarItem;
                    iconView = stackLayout;
                    stackLayout.BackgroundColor = pdfViewer?.PageSizeListViewPressedColor ?? Colors.Gray;
                }

                // Adds the wrapper to this toolbar's own collection, which is separate from the
                // scrollable toolbar's item list filled above.
                Items?.AddExistingItem(pdfViewerToolbarItem);
            }
        }

        /// <summary>
        /// Clears every cell background and forgets iconView, so the next touch event has no
        /// earlier cell to recolour.
        /// </summary>
        internal void DisappearHighlight()
        {
            if (ScrollableToolbar?.Items is not null)
            {
                foreach (var itemView in ScrollableToolbar.Items.OfType<SfToolbarItem>())
                {
                    if (itemView.View is not null)
                    {
                        itemView.View.BackgroundColor = Colors.Transparent;
                    }
                }
            }
            iconView = null;
        }

        private void Toolbar_Tapped(object? sender, ToolbarTappedEventArgs e)
        {
            if (e?.NewToolbarItem is null || pdfViewer is null)
                return;

            // The item name is the dictionary key, so "FontSize15" parses to 15; a name that does
            // not parse falls back to 12.
            string fontSizeText = e.NewToolbarItem.Name.Replace("FontSize", "");
            if (!int.TryParse(fontSizeText, out int fontSize))
                fontSize = 12; // Default fallback

            // When there is no selected free text annotation and free text mode is off, nothing is
            // written and SelectedFontSize keeps its value. The label update and the overlay close
            // below still run.
            if (pdfViewer.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
            {
                freeTextAnnotation.FontSize = fontSize;
                SelectedFontSize = fontSize;
            }
            else if (pdfViewer.AnnotationMode == AnnotationMode.FreeText)
            {
                pdfViewer.AnnotationSettings.FreeText.FontSize = fontSize;
                SelectedFontSize = fontSize;
            }

            if (pdfViewer.FreeTextSecondaryAnnotationToolbarViewDesktop?.FreeTextFontSizeButton is ToolbarIconWithDropdownforZoomPercentage itemView)
            {
                // Shows the size with a "px" suffix, for example "14px".
                itemView.TextLabel.Text = SelectedFontSize.ToString() + "px";
            }
            pdfViewer.CloseOverlayToolbar(false);
        }

        private void FontSize_Touch(object? sender, ToolbarItemTouchInteractionEventArgs e)
        {
            // The previous tracked cell is settled first. If the event is for that same enabled
            // cell, it gets a faint tint; otherwise it goes transparent.
            if (iconView is not null && iconView.Equals(e?.ToolbarItem?.View) && iconView.IsEnabled)
            {
                iconView.BackgroundColor = Color.FromRgba(73, 69, 79, 20);
            }
            else
            {
                if (iconView is not null)
                {
                    iconView.BackgroundColor = Colors.Transparent;
                }
            }

            // The event's view becomes the tracked cell, or null when the event carries none.
            iconView = e?.ToolbarItem?.View is not null ? e.ToolbarItem?.View : null;
            // A press gives the pressed colour, a release or pointer entry gives the hover colour,
            // and an exit gives transparent. Disabled cells skip the press and hover colours.
            if (iconView is not null && e is not null && e.PointerActions == ToolbarItemPointerActions.PointerPressed && pdfViewer is not null && iconView.IsEnabled)
            {
                iconView.BackgroundColor = pdfViewer.PageSizeListViewPressedColor;
            }
            else if (iconView is not null && (e is not null && e.PointerActions == ToolbarItemPointerActions.PointerReleased || (e is not null && e.PointerActions == ToolbarItemPointerActions.PointerEntered)) && pdfViewer is not null && iconView.IsEnabled)
            {
                iconView.BackgroundColor = pdfViewer.PageSizeListViewHoverColor;
            }
            else if (iconView is not null && (e is not null && e.PointerActions == ToolbarItemPointerActions.PointerExited))
            {
                iconView.BackgroundColor = Colors.Transparent;
            }
        }

        /// <summary>
        /// To dispose the font size item
        /// </summary>
        internal void DisposeItem()
        {
            // Handlers are removed before the items are torn down, so no tap or touch runs against
            // half-cleared state.
            if (ScrollableToolbar != null)
            {
                ScrollableToolbar.Tapped -= Toolbar_Tapped;
                ScrollableToolbar.ItemTouchInteraction -= FontSize_Touch;
            }
            if (ScrollableToolbar?.Items is not null)
            {
                // Views are detached from each SfToolbarItem before the collection is cleared; the
                // fixed and overlay toolbars below get the same treatment.
                for (var i = 0; i < ScrollableToolbar.Items.Count; i++)
                {
                    if (ScrollableToolbar.Items[i] is SfToolbarItem item && item.View is not null)
                    {
                        item.View = null;
                    }
                }
            }
            ScrollableToolbar?.Items?.Clear();
            ScrollableToolbar?.Children.Clear();
            ScrollableToolbar?.Clear();
            ScrollableToolbar?.Handler?.DisconnectHandler();
            ScrollableToolbar?.Dispose();
            ScrollableToolbar = null;
            if (FixedToolbar?.Items is not null)
            {
                for (var i = 0; i < FixedToolbar.Items.Count; i++)
                {
                    if (FixedToolbar.Items[i] is SfToolbarItem item && item.View is not null)
                    {
                        item.View = null;
                    }
                }
            }
            FixedToolbar?.Items?.Clear();
            FixedToolbar?.Clear();
            FixedToolbar = null;
            if (OverlayToolbar?.Items is not null)
            {
                for (var i = 0; i < OverlayToolbar.Items.Count; i++)
                {
                    if (OverlayToolbar.Items[i] is SfToolbarItem item && item.View is not null)
                    {
                        item.View = null;
                    }
                }
            }
            OverlayToolbar?.Items?.Clear();
            OverlayToolbar?.Clear();
            OverlayToolbar = null;
            FixedToolbarView = null;
            iconView = null;
            for (int i = 0; i < Items?.toolbarItems?.Count; i++)
            {
                var item = Items.toolbarItems[i];
                Items?.toolbarItems?.Remove(item);
            }
            // Clear empties whatever wrappers remain after the removal loop.
            Items?.toolbarItems?.Clear();
            // Once pdfViewer is null, a later UpdateSelectedItem call returns at its first check.
            Items = null;
            Name = null;
            pdfViewer = null;
        }

        /// <summary>
        /// change visibility
        /// </summary>
        internal override void ChangeVisibility(bool isVisible)
        {
        }

        /// <summary>
        /// Rebuilds the item list with the new item at index i. Its alignment depends on which band
        /// i falls in: Start items first, then Center items, then End items. For example, with 2
        /// Start and 3 Center items, i = 1 gives Start, i = 3 gives Center and i = 5 gives End. A
        /// negative i appends the item as Center. An i greater than the current count makes
        /// List.Insert throw ArgumentOutOfRangeException.
        /// </summary>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            if (ScrollableToolbar?.Items is null)
                return;

            var existingItems = ScrollableToolbar.Items.OfType<SfToolbarItem>().ToList();

            int leftCount = existingItems.Count(x => x.Alignment == ToolbarItemAlignment.Start);
            int centerCount = existingItems.Count(x => x.Alignment == ToolbarItemAlignment.Center);

            var newItem = new SfToolbarItem
            {
                View = toolbarItem.View,
                Name = toolbarItem.Name
            };

            if (i >= 0)
            {
                if (i < leftCount)
                {
                    newItem.Alignment = ToolbarItemAlignment.Start;
                    existingItems.Insert(i, newItem);
                }
                else if (i < leftCount + centerCount)
                {
                    newItem.Alignment = ToolbarItemAlignment.Center;
                    existingItems.Insert(i, newItem);
                }
                else
                {
                    newItem.Alignment = ToolbarItemAlignment.End;
                    existingItems.Insert(i, newItem);
                }
            }
            else
            {
                newItem.Alignment = ToolbarItemAlignment.Center;
                existingItems.Add(newItem);
            }

            // The toolbar's collection is replaced by a new ObservableCollection built from the
            // edited list, rather than edited in place.
            ScrollableToolbar.Items = new System.Collections.ObjectModel.ObservableCollection<BaseToolbarItem>(existingItems);
        }
    }
}
