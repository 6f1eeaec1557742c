/*
 * Builds and drives the dropdown from which the user picks the PDF viewer's page layout,
 * continuous or one page at a time. The constructor fills a vertical scrollable toolbar through
 * AddItems, which also wraps each icon in a ToolbarItem for the shared Items collection and
 * highlights the entry matching the viewer's current PageLayoutMode. Pointer events go to
 * ScrollableToolbar_Touch, which paints hover and pressed colors, and taps go to
 * ScrollableToolbar_Tapped, which sets PageLayoutMode, hides the viewer's ViewModeOptionsLayout
 * and moves the pressed color to the new choice. Both handlers share iconView, the view last
 * touched, and selectedIconView, the view of the active mode, so a highlight is cleared only when
 * it belongs to neither. DisposeItem unhooks the handlers and releases the toolbars and the viewer
 * reference.
 */
namespace Syncfusion.Maui.PdfViewer
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// This provides options on view type which can be selected by the user.
    /// </summary>
    internal class ViewModeOptions : Toolbar
    {
        /// <summary>
        /// An instance of SfPdfViewer.
        /// </summary>
        private SfPdfViewer pdfViewer;

        /// <summary>
        /// Represents the icon view.
        /// </summary>
        private View iconView;

        /// <summary>
        /// Represents whether the icon view is selected.
        /// </summary>
        private bool isIconViewSelected;

        /// <summary>
        /// Represents the selected toolbar item.
        /// </summary>
        private ToolbarItem selectedToolbarItem;

        /// <summary>
        /// Represents the selected icon view.
        /// </summary>
        private View selectedIconView;

        /// <summary>
        /// Represents the pdfViewer toolbar item.
        /// </summary>
        private ToolbarItem pdfViewerToolbarItem;

        /// <summary>
        /// Represents the text for continuous page.
        /// </summary>
        private string continuousPageText = SfPdfViewerResources.GetLocalizedString("ContinuousPage") ?? "Continuous page";
        
        /// <summary>
        /// Represents the text for page by page.
        /// </summary>
        private string pageByPageText = SfPdfViewerResources.GetLocalizedString("PageByPage") ?? "Page by page";

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModeOptions"/> class.
        /// </summary>
        /// <param name="pdfviewer">The View of the <see cref="SfPdfViewer"/>.</param>
        public ViewModeOptions(SfPdfViewer pdfviewer)
        {
            this.pdfViewer = pdfviewer;
            this.Name = "ViewModeDropDown";
            // Items is the wrapper collection that AddItems fills alongside the toolbar's own
            // items and that DisposeItem empties.
            this.Items = new ToolbarItemCollection(this); 
            // ScrollableToolbar comes from the Toolbar base and may be null, so each use is
            // guarded; vertical orientation stacks the two choices as a list.
            if(ScrollableToolbar!=null){
                ScrollableToolbar.Orientation = Syncfusion.Maui.Toolbar.ToolbarOrientation.Vertical;
            }

            // Keys are fixed English names that become each SfToolbarItem's Name and are matched
            // literally in the tap handler, while each value pairs an icon font name with the
            // localized caption shown to the user.
            Dictionary<string, (string, string)> viewModeItems = new()
            {
                { "Continuous page", (ToolbarMaterialFontName.ContinuousPage, continuousPageText ) },
                { "Page by page", (ToolbarMaterialFontName.SinglePage, pageByPageText) }
            };

            // Populates both item collections and paints the entry for the current layout mode
            // before the event handlers are attached.
            this.AddItems(viewModeItems);

            if(ScrollableToolbar!=null){
                ScrollableToolbar.AutomationId = this.Name;
                ScrollableToolbar.Background = pdfViewer.ViewModeOptionBackgroundColor;
                // Tapped changes the layout mode while ItemTouchInteraction only repaints
                // backgrounds; both subscriptions are removed in DisposeItem.
                ScrollableToolbar.Tapped += this.ScrollableToolbar_Tapped;
                ScrollableToolbar.ItemTouchInteraction += this.ScrollableToolbar_Touch;
            }
        }

        /// <summary>
        /// Method to add view mode options.
        /// </summary>
        /// <param name="ToolbarIconsItems">A dictionary contains view mode options with icon name.</param>
        internal void AddItems(Dictionary<string, (string, string)> ToolbarIconsItems)
        {
            // Clearing first lets a repeated call replace the toolbar's entries instead of
            // appending to them; the Items wrapper collection is not cleared here.
            this.ScrollableToolbar?.Items?.Clear();
            // A missing viewer counts as left-to-right.
            bool isRTL = this.pdfViewer != null && this.pdfViewer.FlowDirection == FlowDirection.RightToLeft;

            foreach (KeyValuePair<string, (string, string)> item in ToolbarIconsItems)
            {
                ToolbarButtonIcon toolbarIcon = new(item.Value.Item1, item.Value.Item2, !isRTL, true, true);
                // Custom text colors and a 16-unit left padding on the glyph are applied only in
                // left-to-right layout; right-to-left icons keep their defaults.
                if (this.pdfViewer != null && !isRTL)
                {
                    if(toolbarIcon != null && toolbarIcon.IconLabel!=null && toolbarIcon.IconNameLabel!=null){
                        toolbarIcon.IconLabel.TextColor = this.pdfViewer.ViewModeOptionTextColor;
                        toolbarIcon.IconNameLabel.TextColor = this.pdfViewer.ViewModeOptionTextColor;
                        if(toolbarIcon.IconLabel!=null)  toolbarIcon.IconLabel.Padding = new Thickness(16, 0, 0, 0);
                    }
                }

                bool isItemSelected = false;

                // UpdateIconView
                if(this.pdfViewer != null && toolbarIcon != null)
                {
                    // The key is compared with the localized caption fields, so an entry is marked
                    // selected only when its key equals the caption for the current mode, for
                    // example key "Page by page" while PageLayoutMode is Single and pageByPageText
                    // is "Page by page".
                    if((this.pdfViewer.PageLayoutMode == PageLayoutMode.Continuous && item.Key == continuousPageText)
                        || (this.pdfViewer.PageLayoutMode == PageLayoutMode.Single && item.Key == pageByPageText))
                    {
                        isItemSelected = true;
                        // Both tracking fields point at the selected view so the touch handler
                        // will not clear its highlight when the pointer moves to the other entry.
                        this.iconView = toolbarIcon;
                        this.selectedIconView = toolbarIcon;
                        this.isIconViewSelected = true;
                        toolbarIcon.BackgroundColor = this.pdfViewer.ViewModeOptionPressedColor;
                    }
                }

                // Add Item
                this.ScrollableToolbar?.Items?.Add(new Syncfusion.Maui.Toolbar.SfToolbarItem
                {
                    View = toolbarIcon,
                    Alignment = Syncfusion.Maui.Toolbar.ToolbarItemAlignment.Start,
                    Name = item.Key,
                });

                // Ad to Tool bar Item in VIewModeDropDown      
                var toolbarItemInViewMode = this.Name + item.Key;
                // The view is also wrapped in a ToolbarItem named by the key; pdfViewerToolbarItem
                // ends up holding the last wrapper created, and selectedToolbarItem the one for
                // the active mode.
                if(toolbarIcon!=null) {
                    toolbarIcon.AutomationId = toolbarItemInViewMode;
                    this.pdfViewerToolbarItem = new ToolbarItem(toolbarIcon, item.Key);
                    if (isItemSelected)
                    {
                        this.selectedToolbarItem = this.pdfViewerToolbarItem;
                    }

                    // Add items
                    this.Items?.AddExistingItem(this.pdfViewerToolbarItem);
                }                
            }
        }

        /// <summary>
        /// for change background color of view mode options.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void ScrollableToolbar_Touch(object? sender, Syncfusion.Maui.Toolbar.ToolbarItemTouchInteractionEventArgs e)
        {
            // Uses the English names from the constructor's keys to tell whether the touched entry
            // is the active layout mode; a null viewer yields "Page by page".
            var itemName = this.pdfViewer?.PageLayoutMode == PageLayoutMode.Continuous ? "Continuous page" : "Page by page";
            bool isItemSelected = e.ToolbarItem?.Name == itemName;
            var newIconView = e?.ToolbarItem?.View;

            // The previously touched view loses its highlight when the pointer has moved to
            // another view, unless it is the selected view, whose pressed color must persist.
            if (this.iconView != null && !this.iconView.Equals(newIconView) && !this.iconView.Equals(this.selectedIconView))
            {
                this.iconView.BackgroundColor = Colors.Transparent;
            }
            // From here on iconView is the view under the pointer.
            this.iconView = newIconView;
            this.isIconViewSelected = isItemSelected;

            if (this.iconView != null && this.pdfViewer != null)
            {
                // The active entry shows the pressed color while pressed and the hover color for
                // every other action, including Exited, so it never returns to transparent in this
                // branch.
                if (isItemSelected)
                {
                    // Handle backgroundColor when the IconView is selected
                    if (e != null && e.PointerActions == Syncfusion.Maui.Toolbar.ToolbarItemPointerActions.Pressed && this.iconView.IsEnabled)
                    {
                        this.iconView.BackgroundColor = this.pdfViewer.ViewModeOptionPressedColor;
                    }
                    else
                    {
                        this.iconView.BackgroundColor = this.pdfViewer.ViewModeOptionHoverColor;
                    }
                }
                else
                {
                    // Other entries follow the pointer: pressed color on Pressed, hover on
                    // Released or Entered, transparent on Exited; a disabled view gets no pressed
                    // or hover color but still clears on Exited, and other actions leave the color
                    // as is.
                    if (e != null && e.PointerActions == Syncfusion.Maui.Toolbar.ToolbarItemPointerActions.Pressed && this.iconView.IsEnabled)
                    {
                        this.iconView.BackgroundColor = this.pdfViewer.ViewModeOptionPressedColor;
                    }
                    else if (e != null && (e.PointerActions == Syncfusion.Maui.Toolbar.ToolbarItemPointerActions.Released || e.PointerActions == Syncfusion.Maui.Toolbar.ToolbarItemPointerActions.Entered) && this.iconView.IsEnabled)
                    {
                        this.iconView.BackgroundColor = this.pdfViewer.ViewModeOptionHoverColor;
                    }
                    else if (e != null && e.PointerActions == Syncfusion.Maui.Toolbar.ToolbarItemPointerActions.Exited)
                    {
                        this.iconView.BackgroundColor = Colors.Transparent;
                    }
                }
            }
        }

        /// <summary>
        /// Toolbar tapped impact the view mode.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void ScrollableToolbar_Tapped(object? sender, Syncfusion.Maui.Toolbar.ToolbarTappedEventArgs e)
        {
            // Taps without an item name, or after DisposeItem has dropped the viewer reference,
            // are ignored.
            var name = e.NewToolbarItem?.Name;
            if (name == null || this.pdfViewer == null)
            {
                return;
            }

            if (e?.NewToolbarItem?.View != null)
            {
                // Uses the item name for accessibility on the tapped view.
                e.NewToolbarItem.View.SetAccessibility(name, "");
            }
            
            // Removes the pressed color from the previous choice when a different entry is tapped;
            // a name matching neither branch below still loses the old highlight without gaining a
            // new one.
            if (this.selectedIconView != null && !this.selectedIconView.Equals(e?.NewToolbarItem?.View))
            {
                this.selectedIconView.BackgroundColor = Colors.Transparent;
            }
            

            // Only the two English names change the mode. Hiding ViewModeOptionsLayout closes the
            // dropdown, and the tapped view takes the pressed color and becomes selectedIconView,
            // which the touch handler then leaves highlighted.
            if (name.Equals("Continuous page"))
            {
                if(this.pdfViewer.ViewModeOptionsLayout!=null) this.pdfViewer.ViewModeOptionsLayout.IsVisible = false;
                this.pdfViewer.PageLayoutMode = PageLayoutMode.Continuous;
                if (e?.NewToolbarItem?.View != null)
                {
                    View iconViewInViewMode = e.NewToolbarItem.View;
                    iconViewInViewMode.BackgroundColor = this.pdfViewer.ViewModeOptionPressedColor;
                    this.selectedIconView = iconViewInViewMode;
                    if(this.iconView != null && this.iconView.Equals(iconViewInViewMode))
                    {
                        this.isIconViewSelected = true;
                    }
                }
            }
            else if (name.Equals("Page by page"))
            {
                // Same sequence as the continuous branch, for single-page layout.
                if(this.pdfViewer.ViewModeOptionsLayout!=null) this.pdfViewer.ViewModeOptionsLayout.IsVisible = false;
                this.pdfViewer.PageLayoutMode = PageLayoutMode.Single;
                if (e?.NewToolbarItem?.View != null)
                {
                    View iconViewInViewMode = e.NewToolbarItem.View;
                    iconViewInViewMode.BackgroundColor = this.pdfViewer.ViewModeOptionPressedColor;
                    this.selectedIconView = iconViewInViewMode;
                    if(this.iconView != null && this.iconView.Equals(iconViewInViewMode))
                    {
                        this.isIconViewSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Method to dispose view mode.
        /// </summary>
        internal void DisposeItem()
        {
            // Handlers are detached first so no pointer or tap event reaches them while the fields
            // they read are being set to null.
            if(this.ScrollableToolbar!=null){
                this.ScrollableToolbar.Tapped -= this.ScrollableToolbar_Tapped;
                this.ScrollableToolbar.ItemTouchInteraction -= this.ScrollableToolbar_Touch;
            }
            if(this.ScrollableToolbar?.Items!=null){
                // Each item's View is set to null so the icon views are detached from their
                // toolbar items before the collections are cleared.
                for(int i=0; i < this.ScrollableToolbar.Items.Count; i++)
                {
                    var item = this.ScrollableToolbar.Items[i] as Syncfusion.Maui.Toolbar.SfToolbarItem;
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                    }
                }
            }
            this.ScrollableToolbar?.Items?.Clear();
            this.ScrollableToolbar?.Children.Clear();
            this.ScrollableToolbar?.Clear();
            // The platform handler is disconnected before Dispose, and the field is nulled so
            // later guarded calls on ScrollableToolbar do nothing.
            this.ScrollableToolbar?.Handler?.DisconnectHandler();
            this.ScrollableToolbar?.Dispose();
            this.ScrollableToolbar = null;

            // Fixed and overlay toolbars get the same view detaching and clearing, without handler
            // disconnection or Dispose.
            if(this.FixedToolbar?.Items!=null){
                for(int i=0; i < this.FixedToolbar.Items.Count; i++)
                {
                    var item = this.FixedToolbar.Items[i] as Syncfusion.Maui.Toolbar.SfToolbarItem;
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                    }
                }
            }
            this.FixedToolbar?.Items?.Clear();
            this.FixedToolbar?.Clear();
            this.FixedToolbar = null;

            if(this.OverlayToolbar?.Items!=null){
                for(int i=0; i < this.OverlayToolbar.Items.Count; i++)
                {
                    var item = this.OverlayToolbar.Items[i] as Syncfusion.Maui.Toolbar.SfToolbarItem;
                    if (item != null && item.View != null)
                    {
                        item.View = null;
                    }
                }
            }
            
            this.OverlayToolbar?.Items?.Clear();
            this.OverlayToolbar?.Clear();
            this.OverlayToolbar = null;
            this.FixedToolbarView = null;
            this.iconView = null!;
            for (int i = 0; i < this.Items?.toolbarItems?.Count; i++)
            {
                var removeItem = this.Items.toolbarItems[i];
                this.Items?.toolbarItems.Remove(removeItem);
            }

            // Empties the wrapper list before the Items collection, Name and viewer references are
            // dropped.
            this.Items?.toolbarItems.Clear();
            this.Items = null;
            this.Name = null;
            this.pdfViewer = null;
        }

        /// <summary>
        /// Change visibility.
        /// </summary>
        /// <param name="isVisible">bool.</param>
        internal override void ChangeVisibility(bool isVisible)
        {
        }

        /// <summary>
        /// Method to add item in view mode tool bar.
        /// </summary>
        /// <param name="toolbarItem">Toolbar item to be added.</param>
        /// <param name="i">Index of added item.</param>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            // Nothing is inserted when the toolbar or its item list is missing, for example after
            // DisposeItem.
            if (this.ScrollableToolbar?.Items == null)
                return;

            // Works on a snapshot list of SfToolbarItem entries; entries of other item types are
            // not carried into the rebuilt collection.
            var items = this.ScrollableToolbar.Items.OfType<Syncfusion.Maui.Toolbar.SfToolbarItem>().ToList();
            // The counts of Start and Center items decide which alignment group the index falls
            // in.
            var leftCount = items.Count(x => x.Alignment == Syncfusion.Maui.Toolbar.ToolbarItemAlignment.Start);
            var centerCount = items.Count(x => x.Alignment == Syncfusion.Maui.Toolbar.ToolbarItemAlignment.Center);

            var newItem = new Syncfusion.Maui.Toolbar.SfToolbarItem
            {
                View = toolbarItem.View,
                Name = toolbarItem.Name,
            };

            // With two Start items and no Center items, as AddItems builds, i = 0 inserts a Start
            // item first, i = 2 lands past both and becomes End, and i = -1 appends a Center item;
            // an index beyond the list length makes List.Insert throw ArgumentOutOfRangeException.
            if (i >= 0)
            {
                if (i < leftCount)
                {
                    newItem.Alignment = Syncfusion.Maui.Toolbar.ToolbarItemAlignment.Start;
                    items.Insert(i, newItem);
                }
                else if (i < leftCount + centerCount)
                {
                    newItem.Alignment = Syncfusion.Maui.Toolbar.ToolbarItemAlignment.Center;
                    items.Insert(i, newItem);
                }
                else
                {
                    newItem.Alignment = Syncfusion.Maui.Toolbar.ToolbarItemAlignment.End;
                    items.Insert(i, newItem);
                }
            }
            else
            {
                newItem.Alignment = Syncfusion.Maui.Toolbar.ToolbarItemAlignment.Center;
                items.Add(newItem);
            }

            // The whole Items collection is replaced rather than edited in place, so the toolbar
            // receives a new collection instance containing the inserted item.
            this.ScrollableToolbar.Items = new ObservableCollection<Syncfusion.Maui.Toolbar.BaseToolbarItem>(items);
        }
    }
}
