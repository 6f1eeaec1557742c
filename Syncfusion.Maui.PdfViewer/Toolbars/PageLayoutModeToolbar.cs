/*
 * Builds a vertical mobile toolbar with two page layout choices, continuous and page by page, and
 * switches the viewer's PageLayoutMode when one is tapped. The constructor fills the inner
 * scrollable toolbar through AddItems, which highlights the item matching the viewer's current
 * mode, then hooks the tap and touch events. Touch handling tracks one highlighted view in the
 * iconView field, clearing the previous one before coloring the next. A tap hides the mobile
 * more-option, page settings and zoom-mode panels and the outline view, then sets the new mode.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Toolbar;
using System;
using System.Collections.Generic;
using System.Linq;
using static Syncfusion.Maui.PdfViewer.SfPdfViewer;
namespace Syncfusion.Maui.PdfViewer
{  
    internal class PageLayoutModeToolbar : Toolbar
    {
        SfPdfViewer pdfViewer;
        View iconView = null!;
        ToolbarItem selectedToolbarItem = null!;
        ToolbarItem pdfViewerToolbarItem = null!;
        /// <summary>
        /// The localized lookup can return null, in which case the English label is used.
        /// </summary>
        string continuousPageText = SfPdfViewerResources.GetLocalizedString("ContinuousPage") ?? "Continuous page";
        string pageByPageText = SfPdfViewerResources.GetLocalizedString("PageByPage") ?? "Page by page";
        internal PageLayoutModeToolbar(SfPdfViewer pdfviewer)
        {
            pdfViewer = pdfviewer;
            Name = "PageSettingsToolbar";
            // AddItems skips every item when ScrollableToolbar is null, so the toolbar would then
            // stay empty.
            if (ScrollableToolbar != null)
            {
                ScrollableToolbar.Orientation = Syncfusion.Maui.Toolbar.ToolbarOrientation.Vertical;
            }

            // Each key becomes the item's Name. The tap handler and the current-mode check in
            // AddItems compare against these exact strings. The value pairs an icon glyph with its
            // label.
            Dictionary<string, (string, string)> ToolbarIconsItems = new Dictionary<string, (string, string)>();
            ToolbarIconsItems.Add("ContinuousPage", (ToolbarMaterialFontName.ContinuousPage, continuousPageText));
            ToolbarIconsItems.Add("PageByPage", (ToolbarMaterialFontName.SinglePage, pageByPageText));
            AddItems(ToolbarIconsItems);

            if (ScrollableToolbar != null)
            {
                ScrollableToolbar.AutomationId = Name;
                ScrollableToolbar.Background = Colors.Transparent;
                ScrollableToolbar.Tapped += ScrollableToolbar_Tapped;
                ScrollableToolbar.ItemTouchInteraction += ScrollableToolbar_Touch;
            }
        }

        /// <summary>
        /// Clears the previously tracked view first, so at most one view shows the touch color.
        /// Only a press colors the new view with PageLayoutModeSelectionColor; any other pointer
        /// action leaves it transparent. Because AddItems stores the initially selected view here,
        /// the first touch also clears that highlight.
        /// </summary>
        private void ScrollableToolbar_Touch(object? sender, ToolbarItemTouchInteractionEventArgs e)
        {
            if (iconView != null)
            {
                iconView.BackgroundColor = Colors.Transparent;
            }
            // If the event args or the item are null, iconView becomes null, and the next touch
            // has nothing to clear.
            iconView = e?.ToolbarItem?.View;
            if (iconView != null && e?.PointerActions == Syncfusion.Maui.Toolbar.ToolbarItemPointerActions.PointerPressed && pdfViewer != null)
            {
                iconView.BackgroundColor = pdfViewer.PageLayoutModeSelectionColor;
            }
            else if (iconView != null)
            {
                iconView.BackgroundColor = Colors.Transparent;
            }
        }

        internal void AddItems(Dictionary<string, (string, string)> ToolbarIconsItems)
        {
            foreach (var item in ToolbarIconsItems)
            {
                ToolbarButtonIcon toolbarButtonIcon = new ToolbarButtonIcon(item.Value.Item1, item.Value.Item2, true, false, true);
                // In right-to-left flow, only the label gets a 16-unit left margin; otherwise the
                // whole button's margin is reset to zero.
                if (pdfViewer != null && pdfViewer.FlowDirection == FlowDirection.RightToLeft)
                {
                    if (toolbarButtonIcon.IconLabel != null) toolbarButtonIcon.IconLabel.Margin = new Thickness(16, 0, 0, 0);
                }
                else
                {
                    toolbarButtonIcon.Margin = new Thickness(0);
                }
                // This local hides the iconView field, so the field is reached through
                // this.iconView below.
                ToolbarButtonIcon iconView = toolbarButtonIcon;
                SfToolbar? toolbar = ScrollableToolbar;
                if (toolbar == null)
                {
                    continue;
                }
                var items = toolbar.Items;
                if (items == null)
                {
                    continue;
                }

               // The dictionary key is stored as Name, which ScrollableToolbar_Tapped later reads
               // back to decide the mode.
               items.Add(new SfToolbarItem { View = iconView, Alignment = ToolbarItemAlignment.Start, Name = item.Key });
                // For example, the key "ContinuousPage" gives "PageSettingsToolbarContinuousPage",
                // which is used both as the automation id and as the screen-reader description.
                var automationId = this.Name + item.Key;
                iconView.AutomationId = automationId;
                iconView.SetValue(SemanticProperties.DescriptionProperty, automationId);
                // Overwritten on each pass, so after the loop this holds the last item added.
                pdfViewerToolbarItem = new ToolbarItem(iconView, item.Key);
                // With the viewer in Continuous mode, only the ContinuousPage item matches. That
                // item is remembered as selected, and its view is tinted with the pressed color.
                if (pdfViewer != null && (
                    ((pdfViewer.PageLayoutMode == PageLayoutMode.Continuous && item.Key == "ContinuousPage") ||
                    (pdfViewer.PageLayoutMode == PageLayoutMode.Single && item.Key == "PageByPage"))))
                {
                    selectedToolbarItem = pdfViewerToolbarItem;
                    // If the view is not a Border, the cast yields null and no highlight is
                    // applied.
                    this.iconView = pdfViewerToolbarItem.View as Border;
                    if (this.iconView != null && pdfViewer != null)
                    {
                        this.iconView.BackgroundColor = pdfViewer.MobileToolbarIconIsPressedColor;
                    }
                }
                // Also registers the item in the base Toolbar's own Items collection, in addition
                // to the SfToolbar list above.
                Items?.AddExistingItem(pdfViewerToolbarItem);
            }
        }
        private void ScrollableToolbar_Tapped(object? sender, ToolbarTappedEventArgs e)
        {
            // A null name, such as when no new item is reported, ends the handler without changing
            // anything.
            var btnId = e.NewToolbarItem?.Name;
            if (btnId == null || pdfViewer == null)
            {
                return;
            }
            if (e?.NewToolbarItem?.View != null)
            {
                e.NewToolbarItem.View.SetAccessibility(btnId, "", Microsoft.Maui.SemanticHeadingLevel.None);
            }
            // The two branches differ only in the mode assigned. Both close the other mobile
            // panels and the outline before switching, and both tint the tapped view.
            if (btnId.Equals("ContinuousPage"))
            {
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                if (pdfViewer.PageSettingsLayoutViewMobile != null) pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (pdfViewer.ZoomModeViewMobile != null) pdfViewer.ZoomModeViewMobile.IsVisible = false;
                pdfViewer.IsOutlineViewVisible = false;
                pdfViewer.PageLayoutMode = PageLayoutMode.Continuous;
                if (e?.NewToolbarItem?.View != null)
                {
                    (e.NewToolbarItem.View).BackgroundColor = pdfViewer.MobileToolbarIconIsPressedColor;
                }
            }
            if (btnId.Equals("PageByPage"))
            {
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                if (pdfViewer.PageSettingsLayoutViewMobile != null) pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (pdfViewer.ZoomModeViewMobile != null) pdfViewer.ZoomModeViewMobile.IsVisible = false;
                pdfViewer.IsOutlineViewVisible = false;
                pdfViewer.PageLayoutMode = PageLayoutMode.Single;
                if (e?.NewToolbarItem?.View != null)
                {
                    (e.NewToolbarItem.View).BackgroundColor = pdfViewer.MobileToolbarIconIsPressedColor;
                }
            }
        }
        /// <summary>
        /// Empty override: ChangeVisibility calls leave this toolbar as it is.
        /// </summary>
        internal override void ChangeVisibility(bool isVisible)
        {
        }

        /// <summary>
        /// Places the item at index i and infers its alignment from the section that index falls
        /// in. With 2 Start items and 1 Center item, i=1 gives Start, i=2 gives Center and i=3
        /// gives End. A negative i appends the item as Center.
        /// </summary>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            if (ScrollableToolbar?.Items == null) return;

            // Works on a copied list so items can be inserted; the toolbar's collection is
            // replaced at the end.
            List<SfToolbarItem> items = [.. ScrollableToolbar.Items.OfType<SfToolbarItem>()];

            int startCount = items.Count(x => x.Alignment == ToolbarItemAlignment.Start);
            int centerCount = items.Count(x => x.Alignment == ToolbarItemAlignment.Center);

            var newItem = new SfToolbarItem
            {
                View = toolbarItem.View,
                Name = toolbarItem.Name
            };

            if (i >= 0)
            {
                if (i < startCount)
                {
                    newItem.Alignment = ToolbarItemAlignment.Start;
                    // List.Insert throws ArgumentOutOfRangeException if i exceeds the current item
                    // count.
                    items.Insert(i, newItem);
                }
                else if (i < startCount + centerCount)
                {
                    newItem.Alignment = ToolbarItemAlignment.Center;
                    items.Insert(i, newItem);
                }
                else
                {
                    newItem.Alignment = ToolbarItemAlignment.End;
                    items.Insert(i, newItem);
                }
            }
            else
            {
                newItem.Alignment = ToolbarItemAlignment.Center;
                items.Add(newItem);
            }
            // Assigning a new collection replaces all items at once; the earlier list was only a
            // working copy.
            ScrollableToolbar.Items = new System.Collections.ObjectModel.ObservableCollection<BaseToolbarItem>(items);
        }
    }

}
