/*
 * Builds a vertical drop-down menu of stamp options for the PDF viewer: standard stamps, custom
 * stamps, a separator and a create-stamps entry. The constructor puts these into a dictionary and
 * passes it to AddItems. AddItems turns each entry into a view, registers it in both
 * ScrollableToolbar and Items, and then subscribes the tap and touch handlers. Toolbar_Tapped
 * matches the tapped item's name against the localized texts to toggle the viewer's standard list,
 * custom list or custom stamp dialog. StampList_Touch keeps the last touched view in iconView to
 * paint pressed and hover feedback, and DisposeItem unsubscribes, clears every toolbar and drops
 * all references.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Toolbar;
using System;
using System.Collections.Generic;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents the stamp context menu in the PDF viewer.
    /// </summary>
    internal class StampContextMenu : Toolbar
    {
        /// <summary>
        /// Represents the PDF viewer.
        /// </summary>
        private SfPdfViewer? pdfViewer;

        /// <summary>
        /// Represents the last touched view in the stamp context menu.
        /// </summary>
        private View? iconView;

        /// <summary>
        /// Represents the custom stamp icon.
        /// </summary>
        internal View? CustomStampIcon { get; set; }

        /// <summary>
        /// Represents the text for the standard stamp.
        /// </summary>
        private string standardStampText = SfPdfViewerResources.GetLocalizedString("StandardStamps") ?? "Standard Stamps";

        /// <summary>
        /// Represents the text for the custom stamp.
        /// </summary>
        private string customStampText = SfPdfViewerResources.GetLocalizedString("CustomStamps") ?? "Custom Stamps";
        /// <summary>
        /// The three localized texts are used as dictionary keys, item names and labels, and
        /// Toolbar_Tapped matches against them. Two identical localized strings would make the
        /// dictionary initializer throw on a duplicate key.
        /// </summary>
        private string createStampsText = SfPdfViewerResources.GetLocalizedString("CreateStamps") ?? "Create Stamps";

        /// <summary>
        /// Initializes a new instance of the <see cref="StampContextMenu"/> class.
        /// </summary>
        /// <param name="pdfviewer">The PDF viewer.</param>
        public StampContextMenu(SfPdfViewer pdfviewer)
        {
            // Name must be set before AddItems runs, because each item's AutomationId is built
            // from it.
            Name = "StampDropDown";
            // The viewer must be assigned before AddItems, which skips every entry while pdfViewer
            // is null.
            pdfViewer = pdfviewer;
            // Vertical orientation stacks the entries as rows of a drop-down list.
            if (ScrollableToolbar != null)
                ScrollableToolbar.Orientation = ToolbarOrientation.Vertical;
            // Keys become the label and item name, and values are icon glyphs. The value
            // "Separator" marks the entry that AddItems renders as a divider instead of a button.
            var toolbarIconsItems = new Dictionary<string, string>
            {
                { standardStampText, ToolbarMaterialFontName.RightArrow },
                { customStampText, ToolbarMaterialFontName.RightArrow },
                { "StampSeparator", "Separator" },
                {createStampsText, ToolbarMaterialFontName.Plus}
            };

            // AddItems also subscribes Tapped and ItemTouchInteraction, so the menu responds to
            // input once construction finishes.
            AddItems(toolbarIconsItems);
            if (ScrollableToolbar != null) ScrollableToolbar.Background = pdfViewer.StampContextMenuBackgroundColor;
        }

        /// <summary>
        /// Disposes the item.
        /// </summary>
        internal void DisposeItem()
        {
            if (ScrollableToolbar != null)
            {
                // Handlers are detached first so that no tap or touch callback runs against a
                // half-cleared toolbar.
                ScrollableToolbar.Tapped -= Toolbar_Tapped;
                ScrollableToolbar.ItemTouchInteraction -= StampList_Touch;
            }
            if (ScrollableToolbar?.Items != null)
            {
                // Each item's View is set to null so the toolbar items no longer reference the
                // icon views before the collections are cleared.
                for (int i = 0; i < ScrollableToolbar.Items.Count; i++)
                {
                    var toolbarItem = ScrollableToolbar.Items[i] as Syncfusion.Maui.Toolbar.SfToolbarItem;
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
                    }
                }
            }

            ScrollableToolbar?.Items?.Clear();
            ScrollableToolbar?.Children.Clear();
            ScrollableToolbar?.Clear();
            ScrollableToolbar?.Handler?.DisconnectHandler();
            ScrollableToolbar?.Dispose();
            // Once this is null, a later AddItems call adds nothing and subscribes no handlers,
            // because it only checks ScrollableToolbar with null guards.
            ScrollableToolbar = null;
            if (FixedToolbar?.Items != null)
            {
                for (int i = 0; i < FixedToolbar.Items.Count; i++)
                {
                    var toolbarItem = FixedToolbar.Items[i] as Syncfusion.Maui.Toolbar.SfToolbarItem;
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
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
                    var toolbarItem = OverlayToolbar.Items[i] as Syncfusion.Maui.Toolbar.SfToolbarItem;
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
                    }
                }
            }

            OverlayToolbar?.Items?.Clear();
            OverlayToolbar?.Clear();
            OverlayToolbar = null;
            FixedToolbarView = null;
            this.iconView = null;
            for (int i = 0; i < Items?.toolbarItems?.Count; i++)
            {
                var item = Items.toolbarItems[i];
                Items?.toolbarItems.Remove(item);
            }
            Items?.toolbarItems.Clear();
            Items = null;
            // With pdfViewer null, every branch of Toolbar_Tapped and the colour updates in
            // StampList_Touch are skipped by their null checks.
            Name = null;
            pdfViewer = null;
        }

        /// <summary>
        /// Adds items to the toolbar.
        /// </summary>
        /// <param name="ToolbarIconsItems">The toolbar icons items.</param>
        internal void AddItems(Dictionary<string, string> ToolbarIconsItems)
        {
            // Each dictionary entry produces exactly one view, which is shared by the scrollable
            // toolbar item and the Items entry.
            foreach (KeyValuePair<string, string> item in ToolbarIconsItems)
            {
                // Without a viewer, no colours or flow direction are available, so the entry is
                // skipped entirely.
                if (pdfViewer != null)
                {
                    View icon;
                    // Check if the item is a separator and add accordingly
                    if (item.Value.Equals("Separator"))
                    {
                        // Create a color differentiator for it
                        var colorDifferentiator = new Grid
                        {
                            HeightRequest = 5,
                            Background = pdfViewer.StampContextMenuBackgroundColor,
                        };
                        // The separator sits inside a Grid 5 units high that is painted with the
                        // menu background, so the line shows as a thin rule with padding around
                        // it.
                        var separator = new SeparatorView(false)
                        {
                            Color = pdfViewer.StampContextMenuSeparatorColor,
                            VerticalOptions = LayoutOptions.Center
                        };
                        colorDifferentiator.Children.Add(separator);
                        icon = colorDifferentiator;
                    }
                    else
                    {
                        // In right-to-left layout the flag is passed to ToolbarButtonIcon, and one
                        // glyph is swapped.
                        var isRightToLeft = pdfViewer.FlowDirection == FlowDirection.RightToLeft;
                        string iconText = item.Value;

                        // Check if RTL is enabled and modify the icon text if necessary
                        if (isRightToLeft)
                        {
                            iconText = item.Value.Equals("\uE706") ? "\uE707" : item.Value;
                        }
                        icon = new ToolbarButtonIcon(iconText, item.Key, isRightToLeft, true, false);
                        // For example, with the default texts the custom entry gets the
                        // AutomationId "StampDropDownCustom Stamps".
                        icon.AutomationId = Name + item.Key;
                        if (item.Key.Equals(customStampText))
                        {
                            // The custom stamp entry is kept in CustomStampIcon and starts
                            // disabled. While disabled, StampList_Touch paints no pressed or hover
                            // colour on it.
                            CustomStampIcon = icon;
                            icon.IsEnabled = false;
                        }
                    }

                    // The item Name is the dictionary key, and Toolbar_Tapped switches on that
                    // name.
                    ScrollableToolbar?.Items?.Add(new Syncfusion.Maui.Toolbar.SfToolbarItem { View = icon, Alignment = ToolbarItemAlignment.Start, Name = item.Key });
                    // The same icon view is wrapped again for the base class's Items collection.
                    var toolbarItem = new ToolbarItem(icon, item.Key);
                    Items?.AddExistingItem(toolbarItem);
                }
            }
            if (ScrollableToolbar != null)
            {
                // Subscription happens once, after all entries are added. Calling AddItems again
                // would subscribe the handlers a second time.
                ScrollableToolbar.Tapped += Toolbar_Tapped;
                ScrollableToolbar.ItemTouchInteraction += StampList_Touch;
            }
        }

        /// <summary>
        /// Handles the Tapped event of the toolbar.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void Toolbar_Tapped(object? sender, ToolbarTappedEventArgs e)
        {
            // With no new item the name is null, which equals none of the case texts, so nothing
            // happens.
            var toolBarName = e.NewToolbarItem?.Name;

            switch (toolBarName)
            {
                // The cases compare against the same localized strings used as keys in the
                // constructor, so a label and its action always match.
                case var value when value == standardStampText:
                    if(pdfViewer?.StandardStampListView!=null)
                    { 
                        // The list is placed to the right of the menu. For example, with a layout
                        // left margin of 10 and a width of 200, the left margin is 210. The top is
                        // offset by 5 so the list lines up with the first row.
                        if(pdfViewer.StampMoreOptionLayoutViewDesktop!=null)
                        pdfViewer.StandardStampListView.Margin = new Thickness(pdfViewer.StampMoreOptionLayoutViewDesktop.Margin.Left + pdfViewer.StampMoreOptionLayoutViewDesktop.Width, ToolbarConstants.ListViewToolbarTopMargin + 5, 0, 0);
                        // On the first tap the list is added to the viewer's children and shown.
                        // Later taps only toggle its visibility and hide the other list.
                        if (!pdfViewer.StandardStampListView.IsAddedInView)
                        {
                            pdfViewer.StandardStampListView.VerticalOptions = LayoutOptions.Start;
                            pdfViewer.StandardStampListView.HorizontalOptions = LayoutOptions.Start;
                            pdfViewer.StandardStampListView.IsAddedInView=true;
                            pdfViewer.Children.Add(pdfViewer.StandardStampListView);
                            pdfViewer.StandardStampListView.IsVisible = true;
                        }
                        else if(pdfViewer.CustomStampListView != null && pdfViewer.StandardStampListView !=null)
                        {
                            pdfViewer.CustomStampListView.IsVisible = false;
                            // The list is toggled, so tapping the same entry twice opens and then
                            // closes it.
                            pdfViewer.StandardStampListView.IsVisible = !pdfViewer.StandardStampListView.IsVisible;
                        }
                    }
                    break;
                case var value when value == customStampText:
                    if(pdfViewer?.CustomStampListView!=null)
                    {
                        if (pdfViewer.StampMoreOptionLayoutViewDesktop != null)
                        pdfViewer.CustomStampListView.Margin = new Thickness(pdfViewer.StampMoreOptionLayoutViewDesktop.Margin.Left + pdfViewer.StampMoreOptionLayoutViewDesktop.Width, ToolbarConstants.ListViewToolbarTopMargin + 47, 0, 0);
                        if (!pdfViewer.CustomStampListView.IsAddedInView)
                        {
                            pdfViewer.CustomStampListView.VerticalOptions = LayoutOptions.Start;
                            pdfViewer.CustomStampListView.HorizontalOptions = LayoutOptions.Start;
                            pdfViewer.CustomStampListView.IsAddedInView = true;
                            pdfViewer.Children.Add(pdfViewer.CustomStampListView);
                            pdfViewer.CustomStampListView.IsVisible = true;
                        }
                        else if (pdfViewer.CustomStampListView != null && pdfViewer.StandardStampListView !=null)
                        {
                            // Opening or closing the custom list always hides the standard list,
                            // so at most one list shows at a time.
                            pdfViewer.StandardStampListView.IsVisible = false;
                            pdfViewer.CustomStampListView.IsVisible = !pdfViewer.CustomStampListView.IsVisible;
                        }
                    }
                    break;
                case var value when value == createStampsText:
                    if(pdfViewer?.CustomStampViewDialog!=null)
                    { 
                        // The appearing event is raised before anything is shown, and a handler
                        // may set Cancel to stop the dialog from being added or toggled.
                        var eventArgs = new AnnotationModalViewAppearingEventArgs(null);
                        pdfViewer.OnCustomStampModalViewAppearing(eventArgs);
                        // On the first tap the dialog is added to the viewer's children. After
                        // that, it is only toggled.
                        if (!pdfViewer.CustomStampViewDialog.IsAddedInView)
                        {
                            if (!eventArgs.Cancel)
                            {
                                pdfViewer.CustomStampViewDialog.IsAddedInView = true;
                                pdfViewer.Children.Add(pdfViewer.CustomStampViewDialog);
                                pdfViewer.CustomStampViewDialog.IsVisible = true;
                            }
                        }
                        else
                        {
                            if (!eventArgs.Cancel)
                                pdfViewer.CustomStampViewDialog.IsVisible = !pdfViewer.CustomStampViewDialog.IsVisible;
                        }
                        // Both stamp lists are hidden whether or not the dialog opens.
                        if (pdfViewer.CustomStampListView != null && pdfViewer.StandardStampListView !=null)
                        {
                            pdfViewer.CustomStampListView.IsVisible = false;
                            pdfViewer.StandardStampListView.IsVisible = false;
                        }
                        // If a handler cancelled the event, CloseStampDialogs is called instead of
                        // leaving any dialog state in place.
                        if (eventArgs.Cancel)
                            pdfViewer.CloseStampDialogs();
                    }
                    break;
            }
        }

        /// <summary>
        /// Gives hover and press feedback by colouring the touched item and resetting the
        /// previously touched one, using iconView as the only memory between events.
        /// </summary>
        private void StampList_Touch(object? sender, ToolbarItemTouchInteractionEventArgs e)
        {
            // Touching the same enabled view again first resets it to a translucent grey, RGBA(73,
            // 69, 79, 20). A different or disabled previous view is reset to transparent instead.
            var restoreToDefaultView = iconView != null && iconView.Equals(e?.ToolbarItem?.View) && iconView.IsEnabled ;
            // After this reset, the new event's pointer action decides the final colour below:
            // pressed and hovered/entered use the viewer's colours, and released clears the
            // colour.
            if (restoreToDefaultView)
            {
                // If the icon view is touched, set the background color to default color
                iconView!.BackgroundColor = Color.FromRgba(73, 69, 79, 20);
            }
            // If the last touched view is not null, set the background color to transparent color
            else if (iconView != null)
                iconView.BackgroundColor = Colors.Transparent;

            // Update the last touched view
            iconView = e?.ToolbarItem?.View;

            // If the last touched view is not null and the pointer action is pressed, set the background color to pressed color
            if (iconView != null && e?.PointerActions == ToolbarItemPointerActions.Pressed && pdfViewer != null && iconView.IsEnabled)
                iconView.BackgroundColor = pdfViewer.StampContextMenuIsPressedColor;

            // If the last touched view is not null and the pointer action is hovered, set the background color to hovered color
            else if (iconView != null && (e?.PointerActions == ToolbarItemPointerActions.Hovered || e?.PointerActions == ToolbarItemPointerActions.Entered) && pdfViewer != null && iconView.IsEnabled)
                iconView.BackgroundColor = pdfViewer.StampContextMenuIsHoveredColor;
            // If the last touched view is not null and the pointer action is released, set the background color to transparent color
            else if (iconView != null && (e?.PointerActions == ToolbarItemPointerActions.Released))
                iconView.BackgroundColor = Colors.Transparent;
        }
        /// <summary>
        /// Adds an item to the toolbar at the specified index.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item to add.</param>
        /// <param name="i">The index at which to add the item.</param>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
        }
        /// <summary>
        /// Empty override, so visibility change requests have no effect on this menu.
        /// </summary>
        internal override void ChangeVisibility(bool IsVisible)
        {
        }
    }
}
