/*
 * Builds a vertical toolbar of zoom-mode buttons (fit to width and fit to page) for the mobile PDF
 * viewer and reacts to taps and pointer hover on them. The constructor gathers localized labels
 * into a dictionary, and AddItems turns each entry into a ToolbarButtonIcon that goes into the
 * SfToolbar item list and, when Items is set, into that collection too. Once the buttons exist,
 * tap and touch handlers are wired. A tap closes the mobile overlay views, sets the viewer's
 * ZoomMode and hides the top toolbar's zoom view. AddItemInToolbar rebuilds the SfToolbar list
 * when items are added later through the Items collection.
 */
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represent the toolbar that contain the zoom options for liteversion of PdfViewer
    /// </summary>
    internal class ZoomToolbar : Toolbar
    {
        /// <summary>
        /// Holding an instance of the SfPdfViewer.
        /// </summary>
        private SfPdfViewer pdfViewer;

        /// <summary>
        /// Holding an current selected toolbar icon view.
        /// </summary>
        private View? iconView;

        /// <summary>
        /// Set to the FitToPage wrapper while AddItems builds the buttons.
        /// </summary>
        private ToolbarItem? selectedToolbarItem;

        /// <summary>
        /// Holds the wrapper made by the latest AddItems iteration; each entry overwrites it.
        /// </summary>
        private ToolbarItem? pdfViewerToolbarItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomToolbar"/> class.
        /// </summary>
        /// <param name="pdfviewer">The PDF viewer instance.</param>
        internal ZoomToolbar(SfPdfViewer pdfviewer)
        {
            pdfViewer = pdfviewer;
            // Must be set before AddItems, because each icon's AutomationId is built as Name plus
            // the item key.
            this.Name = "ZoomToolbars";
            if (this.ScrollableToolbar != null)
            {
                this.ScrollableToolbar.Orientation = Syncfusion.Maui.Toolbar.ToolbarOrientation.Vertical;
            }

            // Maps an item key to its icon glyph and localized label; the key later becomes the
            // SfToolbarItem name that the tap handler matches.
            var ToolbarIcons = new Dictionary<string, (string, string)>();

            string? fit_to_width = SfPdfViewerResources.GetLocalizedString("FitToWidth");
            string? fit_to_page = SfPdfViewerResources.GetLocalizedString("FitToPage");

            // If either localized string is null, neither button is added and the toolbar stays
            // empty.
            if (fit_to_width != null && fit_to_page != null)
            {
                ToolbarIcons.Add("FitToWidth", (ToolbarMaterialFontName.FitToWidth, fit_to_width));
                ToolbarIcons.Add("FitToPage", (ToolbarMaterialFontName.FitToPage, fit_to_page));
            }

            this.AddItems(ToolbarIcons);
            if (this.ScrollableToolbar != null)
            {
                this.ScrollableToolbar.AutomationId = this.Name;

                this.ScrollableToolbar.Background = Colors.Transparent;

                // Tapped applies the chosen zoom mode; ItemTouchInteraction only drives the hover
                // highlight.
                this.ScrollableToolbar.Tapped += ScrollableToolbar_Tapped;

                this.ScrollableToolbar.ItemTouchInteraction += ScrollableToolbar_Touch;
            }
        }

        /// <summary>
        /// Handles the Touch event of the ScrollableToolbar control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ToolbarItemTouchInteractionEventArgs"/> instance containing the event data.</param>
        private void ScrollableToolbar_Touch(object? sender, Syncfusion.Maui.Toolbar.ToolbarItemTouchInteractionEventArgs e)
        {
            // Clears the highlight on the previously tracked icon before switching to the one just
            // touched.
            if (iconView != null)
            {
                iconView.BackgroundColor = Colors.Transparent;
            }

            // Any touched item becomes the tracked view, whatever the pointer action.
            this.iconView = e?.ToolbarItem?.View as View;
            // Only PointerOver paints the selection color; every other action leaves the icon
            // transparent.
            if (iconView != null && e != null && e.PointerActions == Syncfusion.Maui.Toolbar.ToolbarItemPointerActions.PointerOver && pdfViewer != null)
            {
                iconView.BackgroundColor = pdfViewer.ZoomModeSelectionColor;
            }
            else if (iconView != null)
            {
                iconView.BackgroundColor = Colors.Transparent;
            }
        }

        /// <summary>
        /// Adds items to the toolbar.
        /// </summary>
        /// <param name="ToolbarIconsItems">The toolbar icons items.</param>
        internal void AddItems(Dictionary<string, (string, string)> ToolbarIconsItems)
        {
            foreach (var item in ToolbarIconsItems)
            {
                var ToolbarIcon = new ToolbarButtonIcon(item.Value.Item1, item.Value.Item2, true, false, true);

                // In right-to-left layout the label gets a 16-unit left margin; otherwise only the
                // icon's own margin is reset to zero.
                if (pdfViewer != null && pdfViewer.FlowDirection == FlowDirection.RightToLeft)
                {
                    if (ToolbarIcon.IconLabel != null)
                        ToolbarIcon.IconLabel.Margin = new Thickness(16, 0, 0, 0);

                }
                else
                {
                    ToolbarIcon.Margin = new Thickness(0);
                }

                // Every built-in button is aligned Start, which AddItemInToolbar later counts to
                // place inserted items.
                this.ScrollableToolbar?.Items.Add(new Syncfusion.Maui.Toolbar.SfToolbarItem
                {
                    View = ToolbarIcon,
                    Alignment = Syncfusion.Maui.Toolbar.ToolbarItemAlignment.Start,
                    Name = item.Key
                });

                // For example, the width button gets the id "ZoomToolbarsFitToWidth", which is
                // also used as its semantic description.
                string automationID = Name + item.Key;
                ToolbarIcon.AutomationId = automationID;
                SemanticProperties.SetDescription(ToolbarIcon, automationID);

                pdfViewerToolbarItem = new ToolbarItem(ToolbarIcon, item.Key);

                if (item.Key == "FitToPage")
                {
                    this.selectedToolbarItem = pdfViewerToolbarItem;
                    // The as-cast leaves iconView null if the icon view is not a Border.
                    this.iconView = pdfViewerToolbarItem.View as Border;
                }

                // AddExistingItem does not call AddItemInToolbar, so the button, already in the
                // SfToolbar, is not added a second time.
                this.Items?.AddExistingItem(pdfViewerToolbarItem);
            }
        }

        /// <summary>
        /// Handles the Tapped event of the ScrollableToolbar control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ToolbarTappedEventArgs"/> instance containing the event data.</param>
        private void ScrollableToolbar_Tapped(object? sender, Syncfusion.Maui.Toolbar.ToolbarTappedEventArgs e)
        {
            // The name is the dictionary key set in AddItems, so only "FitToPage" and "FitToWidth"
            // take an action below.
            var selectedIcon = e.NewToolbarItem?.Name;

            if (selectedIcon == null || pdfViewer == null)
                return;

            if (e?.NewToolbarItem?.View is not null)
            {
                e.NewToolbarItem.View.SetAccessibility(selectedIcon, "");
            }

            // Hides the more-options, page-settings and zoom-mode views and the outline before
            // changing zoom, so no overlay stays open over the resized page.
            if (selectedIcon.Equals("FitToPage"))
            {
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                    pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;

                if (pdfViewer.PageSettingsLayoutViewMobile != null)
                    pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;

                if (pdfViewer.ZoomModeViewMobile != null)
                    pdfViewer.ZoomModeViewMobile.IsVisible = false;
                pdfViewer.IsOutlineViewVisible = false;

                pdfViewer.ZoomMode = ZoomMode.FitToPage;

                if (pdfViewer.TopToolbarMobile != null && pdfViewer.TopToolbarMobile.ZoomView?.View is not null)
                {
                    pdfViewer.TopToolbarMobile.ZoomView.View.IsVisible = false;
                }

                if (e != null && e.NewToolbarItem != null && e.NewToolbarItem.View is View newView)
                {
                    newView.BackgroundColor = pdfViewer.MobileToolbarIconIsPressedColor;
                    newView.BackgroundColor = Colors.Transparent;
                }
            }

            // Same steps as the FitToPage branch, but with ZoomMode.FitToWidth.
            if (selectedIcon.Equals("FitToWidth"))
            {
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                    pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;

                if (pdfViewer.PageSettingsLayoutViewMobile != null)
                    pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;

                if (pdfViewer.ZoomModeViewMobile != null)
                    pdfViewer.ZoomModeViewMobile.IsVisible = false;
                pdfViewer.IsOutlineViewVisible = false;

                pdfViewer.ZoomMode = ZoomMode.FitToWidth;

                if (pdfViewer.TopToolbarMobile != null && pdfViewer.TopToolbarMobile.ZoomView?.View is not null)
                {
                    pdfViewer.TopToolbarMobile.ZoomView.View.IsVisible = false;
                }

                if (e != null && e.NewToolbarItem != null && e.NewToolbarItem.View is View newView)
                {
                    newView.BackgroundColor = pdfViewer.MobileToolbarIconIsPressedColor;
                    newView.BackgroundColor = Colors.Transparent;

                }
            }
        }

        /// <summary>
        /// Changes the visibility of the toolbar.
        /// </summary>
        /// <param name="isVisible">A boolean value indicating whether to make the toolbar visible.</param>
        internal override void ChangeVisibility(bool isVisible)
        {
        }

        /// <summary>
        /// Adds an item to the toolbar at the specified index.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item to be added.</param>
        /// <param name="i">The index where the item should be added. If -1, the item is added at the end of the toolbar.</param>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            // Returns without adding anything when the toolbar has no item list.
            if (ScrollableToolbar?.Items == null) return;

            // Works on a copied list, which is inserted into and then assigned back as a whole.
            var items = ScrollableToolbar.Items.OfType<Syncfusion.Maui.Toolbar.SfToolbarItem>().ToList();

            // These counts decide the alignment of an item inserted at a given index.
            int startCount = items.Count(x => x.Alignment == Syncfusion.Maui.Toolbar.ToolbarItemAlignment.Start);
            int middleCount = items.Count(x => x.Alignment == Syncfusion.Maui.Toolbar.ToolbarItemAlignment.Middle);

            var toolbarItem1 = new Syncfusion.Maui.Toolbar.SfToolbarItem
            {
                View = toolbarItem.View,
                Name = toolbarItem.Name,
            };

            // Example with only the two built-in Start items: startCount is 2 and middleCount is
            // 0, so i = 1 gives Start and lands between them, while i = 2 fails both tests and is
            // inserted at the end with End alignment. List.Insert needs i no greater than the list
            // count.
            if (i >= 0)
            {
                if (i < startCount)
                {
                    toolbarItem1.Alignment = Syncfusion.Maui.Toolbar.ToolbarItemAlignment.Start;
                    items.Insert(i, toolbarItem1);
                }
                else if (i < middleCount)
                {
                    toolbarItem1.Alignment = Syncfusion.Maui.Toolbar.ToolbarItemAlignment.Middle;
                    items.Insert(i, toolbarItem1);
                }
                else
                {
                    toolbarItem1.Alignment = Syncfusion.Maui.Toolbar.ToolbarItemAlignment.End;
                    items.Insert(i, toolbarItem1);
                }
            }
            else
            {
                // An index of -1, as passed by ToolbarItemCollection.Add, appends the item with
                // Middle alignment.
                toolbarItem1.Alignment = Syncfusion.Maui.Toolbar.ToolbarItemAlignment.Middle;
                items.Add(toolbarItem1);
            }

            // Assigns a new collection instead of editing the old one, so the toolbar receives the
            // rebuilt list in a single assignment.
            this.ScrollableToolbar.Items = new System.Collections.ObjectModel.ObservableCollection<Syncfusion.Maui.Toolbar.BaseToolbarItem>(items);
        }
    }
}
