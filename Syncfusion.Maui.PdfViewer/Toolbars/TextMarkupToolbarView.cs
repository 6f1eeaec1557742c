/*
 * Builds and runs the mobile text markup toolbar: an overlay toolbar with a back icon and four
 * markup buttons (highlight, underline, strikeout, squiggly) bound to a shared SfPdfViewer. The
 * constructor creates the overlay and item collection, then fills them through AddItems, which
 * wires the back icon's tap gesture and the overlay's tap and touch events. A tap on a markup item
 * lazily creates the matching edit toolbar on the viewer, switches its AnnotationMode and renders
 * that toolbar. The back icon resets the mode and hides this toolbar. DisposeItem detaches item
 * views and tears down each toolbar before nulling them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Toolbar for choosing a text markup annotation type. Item names double as the keys that the
    /// tap handler matches, so they must stay in step with the dictionary built in the constructor.
    /// </summary>
    internal class TextMarkupToolbarView : Toolbar
    {
        /// <summary>
        /// Defines the PDFViewer
        /// </summary>
        private SfPdfViewer pdfViewer;

        public TextMarkupToolbarView(SfPdfViewer pdfviewer)
        {
            // The viewer is stored first because AddItems reads its FlowDirection and the last
            // step reads its background color.
            this.pdfViewer = pdfviewer;
            Name = "TextMarkupToolbar";

            // The overlay and the item collection must exist before AddItems runs, since the icons
            // are added to both.
            OverlayToolbar = new Syncfusion.Maui.Toolbar.SfOverlayToolbar();
            OverlayToolbar.AutomationId = Name;
            this.Items = new ToolbarItemCollection(this);

            // Each key becomes the item name and part of its AutomationId; the tuple holds the
            // icon glyph and an optional color, null here for every entry.
            var toolbarIconItems = new Dictionary<string, (string?, Color?)>
            {
                { "TextMarkupToolbarBackIcon", (ToolbarMaterialFontName.BackIcon, null) },
                { "Highlight", (ToolbarMaterialFontName.Highlight, null) },
                { "Underline", (ToolbarMaterialFontName.Underline, null) },
                { "StrikeOut", (ToolbarMaterialFontName.StrikeThrough, null) },
                { "Squiggly", (ToolbarMaterialFontName.Squiggly, null) },
            };

            AddItems(toolbarIconItems);

            OverlayToolbar.Background = this.pdfViewer.MobileToolbarBackgroundColor;

        }

        /// <summary>
        /// Releases the three toolbars in turn. For each one it first sets every item's View to
        /// null, so no item keeps its icon view, and then clears the items and the toolbar itself.
        /// </summary>
        internal void DisposeItem()
        {
            if (ScrollableToolbar?.Items != null)
            {
                for (int i = 0; i < ScrollableToolbar.Items.Count; i++)
                {
                    if (ScrollableToolbar.Items[i] is Syncfusion.Maui.Toolbar.SfToolbarItem item && item.View != null)
                    {
                        item.View = null;
                    }
                }
            }
            ScrollableToolbar?.Items?.Clear();
            ScrollableToolbar?.Clear();
            ScrollableToolbar = null;

            if (FixedToolbar?.Items != null)
            {
                for (int i = 0; i < FixedToolbar.Items.Count; i++)
                {
                    if (FixedToolbar.Items[i] is Syncfusion.Maui.Toolbar.SfToolbarItem item && item.View != null)
                    {
                        item.View = null;
                    }
                }
            }
            FixedToolbar?.Items?.Clear();
            FixedToolbar?.Clear();
            FixedToolbar = null;

            if (OverlayToolbar?.Items != null)
            {
                for (int i = 0; i < OverlayToolbar.Items.Count; i++)
                {
                    if (OverlayToolbar.Items[i] is Syncfusion.Maui.Toolbar.SfToolbarItem item && item.View != null)
                    {
                        item.View = null;
                    }
                }
            }
            OverlayToolbar?.Items?.Clear();
            // The overlay also has its native handler disconnected and cleared, which is not done
            // for the scrollable and fixed toolbars.
            OverlayToolbar?.Dispose();
            OverlayToolbar?.Children.Clear();
            OverlayToolbar?.Clear();
            OverlayToolbar?.Handler?.DisconnectHandler();
            if (OverlayToolbar != null) OverlayToolbar.Handler = null;
            OverlayToolbar = null;

            // FixedToolbarView is dropped as well, so none of the toolbar fields still point at a
            // view afterwards.
            FixedToolbarView = null;
        }

        /// <summary>
        /// Method to add items in Toolbar
        /// </summary>
        internal void AddItems(Dictionary<string, (string?, Color?)> ToolbarIconsItems)
        {
            foreach (KeyValuePair<string, (string?, Color?)> item in ToolbarIconsItems)
            {
                // Item1 is the glyph and Item2 the optional color from the dictionary tuple.
                ToolbarButtonIcon toolbarButtonIcon = new ToolbarButtonIcon(item.Value.Item1, item.Value.Item2);

                // The name prefix keeps ids unique across toolbars, so the "Highlight" key gives
                // the id "TextMarkupToolbarHighlight". The same string is used as the
                // screen-reader description.
                string itemAutomationID = Name + item.Key;
                toolbarButtonIcon.AutomationId = itemAutomationID;
                SemanticProperties.SetDescription(toolbarButtonIcon, itemAutomationID);

                // The back icon becomes the overlay's BackIcon instead of a toolbar item, so only
                // the four markup buttons end up in Items.
                if (item.Key.Equals("TextMarkupToolbarBackIcon") && OverlayToolbar != null)
                {
                    OverlayToolbar.BackIcon = toolbarButtonIcon;
                    //842238 - back icon in RTL support.
                    if (pdfViewer.FlowDirection == Microsoft.Maui.FlowDirection.RightToLeft)
                    {
                        // In right-to-left layouts the arrow is turned by 180 degrees so it points
                        // toward the leading edge.
                        OverlayToolbar.BackIcon.Rotation = 180;
                    }

                    // The back icon is not a toolbar item, so the overlay's Tapped event does not
                    // cover it; it needs its own tap gesture.
                    var tapGesture = new TapGestureRecognizer();
                    tapGesture.Tapped += TapGestureRecognizer_Tapped;
                    OverlayToolbar.BackIcon.GestureRecognizers.Add(tapGesture);
                    continue;
                }

                // Tablets get 49-unit side margins, while other devices get 16 on the left and 20
                // on the right. Every idiom gets 12 above and below.
                toolbarButtonIcon.Margin = DeviceInfo.Current.Idiom == DeviceIdiom.Tablet ? new Thickness(49, 12, 49, 12) : new Thickness(16, 12, 20, 12);

                // All markup buttons are aligned to End. AddItemInToolbar relies on this when it
                // counts the Start and Center items.
                OverlayToolbar?.Items?.Add(new Syncfusion.Maui.Toolbar.SfToolbarItem() { View = toolbarButtonIcon, Alignment = Syncfusion.Maui.Toolbar.ToolbarItemAlignment.End, Name = item.Key, });
                // The same icon view is also wrapped in a ToolbarItem and stored in this.Items, so
                // both collections hold the same view.
                ToolbarItem toolbarItemForList = new ToolbarItem(toolbarButtonIcon, item.Key);
                this.Items?.AddExistingItem(toolbarItemForList);
            }

            if (OverlayToolbar != null)
            {
                // Once the items are in place, overlay taps go to the mode switcher and press or
                // release events go to the highlight handler.
                OverlayToolbar.Tapped += TextMarkupToolbar_Tapped;
                OverlayToolbar.ItemTouchInteraction += TextMarkupToolbar_Touch;
            }
        }

        /// <summary>
        /// Resets AnnotationMode to None, then hides the more-options layout and this overlay if
        /// they are present.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object? sender, TappedEventArgs e)
        {
            // Back icon tapped in text markup mode: leave annotation mode and hide the toolbar.
            pdfViewer.AnnotationMode = AnnotationMode.None;
            if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
            {
                pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
            }

            if (pdfViewer.TextMarkupToolbarViewMobile?.OverlayToolbar != null && pdfViewer.TextMarkupToolbarViewMobile.OverlayToolbar.IsVisible == true)
            {
                pdfViewer.TextMarkupToolbarViewMobile.OverlayToolbar.IsVisible = false;
            }
        }

        /// <summary>
        /// Method to check toolbar item is on touch
        /// </summary>
        private void TextMarkupToolbar_Touch(object? sender, Syncfusion.Maui.Toolbar.ToolbarItemTouchInteractionEventArgs e)
        {
            var icon = e?.ToolbarItem?.View ?? null;
            if (icon != null && e?.PointerActions == Syncfusion.Maui.Toolbar.ToolbarItemPointerActions.Pressed)
            {
                if (icon != null && icon.Style == null)
                {
                    icon.BackgroundColor = pdfViewer?.MobileToolbarIconIsPressedColor;
                }
            }
            else if (icon != null)
            {
                if (icon != null && icon.Style == null)
                {
                    icon.BackgroundColor = Colors.Transparent;
                }
            }
        }

        /// <summary>
        /// Methods to Tapped in Toolbar item
        /// </summary>
        private void TextMarkupToolbar_Tapped(object? sender, Syncfusion.Maui.Toolbar.ToolbarTappedEventArgs e)
        {
            var currentToolbarItem = e.NewToolbarItem?.Name;

            // An item without a name cannot be matched, so the handler stops here.
            if (currentToolbarItem == null || pdfViewer == null) { return; }

            // Accessibility support
            if (e?.NewToolbarItem?.View != null)
            {
                // The tapped view gets its name as its accessibility text.
                e?.NewToolbarItem?.View.SetAccessibility(currentToolbarItem);
            }

            if (currentToolbarItem.Equals("Highlight"))
            {
                if (pdfViewer.HighlightEditToolbarViewMobile == null)
                {
                    // The edit toolbar is created only once and reused, so later taps skip
                    // creation and only switch the mode and render.
                    pdfViewer.HighlightEditToolbarViewMobile = new HighlightAnnotationToolbarView(pdfViewer);
                    pdfViewer.Toolbars?.Add(pdfViewer.HighlightEditToolbarViewMobile);
                }

                // The mode is set before rendering, so the edit toolbar is shown while the viewer
                // is already in highlight mode.
                pdfViewer.AnnotationMode = AnnotationMode.Highlight;
                pdfViewer.RenderToolbarView(pdfViewer.HighlightEditToolbarViewMobile, true);

                if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                {
                    pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                }
            }
            else if (currentToolbarItem.Equals("Underline"))
            {
                if (pdfViewer.UnderlineEditToolbarViewMobile == null)
                {
                    pdfViewer.UnderlineEditToolbarViewMobile = new UnderlineAnnotationToolbarView(pdfViewer);
                    pdfViewer.Toolbars?.Add(pdfViewer.UnderlineEditToolbarViewMobile);
                }

                pdfViewer.AnnotationMode = AnnotationMode.Underline;
                pdfViewer.RenderToolbarView(pdfViewer.UnderlineEditToolbarViewMobile, true);

                if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                {
                    pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                }
            }
            else if (currentToolbarItem.Equals("StrikeOut"))
            {
                if (pdfViewer.StrikeOutEditToolbarViewMobile == null)
                {
                    pdfViewer.StrikeOutEditToolbarViewMobile = new StrikeOutAnnotationToolbarView(pdfViewer);
                    pdfViewer.Toolbars?.Add(pdfViewer.StrikeOutEditToolbarViewMobile);
                }

                pdfViewer.AnnotationMode = AnnotationMode.StrikeOut;
                pdfViewer.RenderToolbarView(pdfViewer.StrikeOutEditToolbarViewMobile, true);

                if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                {
                    pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                }
            }
            else if (currentToolbarItem.Equals("Squiggly"))
            {
                if (pdfViewer.SquigglyEditToolbarViewMobile == null)
                {
                    pdfViewer.SquigglyEditToolbarViewMobile = new SquigglyAnnotationToolbarView(pdfViewer);
                    pdfViewer.Toolbars?.Add(pdfViewer.SquigglyEditToolbarViewMobile);
                }

                pdfViewer.AnnotationMode = AnnotationMode.Squiggly;
                pdfViewer.RenderToolbarView(pdfViewer.SquigglyEditToolbarViewMobile, true);

                if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                {
                    pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Method to change the visibility of Toolbar item
        /// </summary>
        /// <param name="isVisible">Defines current visibility</param>
        internal override void ChangeVisibility(bool isVisible)
        {
            if (OverlayToolbar != null)
            {
                OverlayToolbar.IsVisible = isVisible;
            }
            if (pdfViewer?.ToolbarGridView != null)
            {
                if (!isVisible)
                {
                    pdfViewer.ToolbarGridView.Children.Remove(OverlayToolbar);
                }
            }
        }

        /// <summary>
        /// Method to add item in toolbar.
        /// </summary>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            if (OverlayToolbar?.Items == null)
                return;

            // The items are copied into a list so they can be inserted by index; the list later
            // replaces the whole collection.
            IList<Syncfusion.Maui.Toolbar.SfToolbarItem> list =
                OverlayToolbar.Items.OfType<Syncfusion.Maui.Toolbar.SfToolbarItem>().ToList();

            int leftItemCount = list.Count(x => x.Alignment == Syncfusion.Maui.Toolbar.ToolbarItemAlignment.Start);
            int centreItemCount = list.Count(x => x.Alignment == Syncfusion.Maui.Toolbar.ToolbarItemAlignment.Center);

            // The new item reuses the caller's View and Name. The handlers route taps by Name, so
            // the name keeps its meaning in the tap handler.
            var newItem = new Syncfusion.Maui.Toolbar.SfToolbarItem
            {
                View = toolbarItem.View,
                Name = toolbarItem.Name
            };

            if (i >= 0)
            {
                if (i < leftItemCount)
                {
                    // insert at index i (left section)
                    newItem.Alignment = Syncfusion.Maui.Toolbar.ToolbarItemAlignment.Start;
                    list.Insert(i, newItem);
                }

                else if (i < leftItemCount + centreItemCount)
                {
                    // insert at index i (centre section)
                    newItem.Alignment = Syncfusion.Maui.Toolbar.ToolbarItemAlignment.Center;
                    list.Insert(i, newItem);
                }
                else
                {
                    // insert at index i (right section)
                    newItem.Alignment = Syncfusion.Maui.Toolbar.ToolbarItemAlignment.End;
                    list.Insert(i, newItem);
                }
            }
            else
            {
                // add at end (centre section)
                newItem.Alignment = Syncfusion.Maui.Toolbar.ToolbarItemAlignment.Center;
                list.Add(newItem);
            }
            // A new ObservableCollection is assigned instead of changing the old one in place, so
            // the overlay receives the reordered items at once.
            OverlayToolbar.Items = new ObservableCollection<Syncfusion.Maui.Toolbar.BaseToolbarItem>(list);
        }
    }
}
