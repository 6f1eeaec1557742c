using System.Collections.ObjectModel;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Toolbar;
#if IOS || MACCATALYST
using UIKit;
#endif
#if __ANDROID__
using Font = Microsoft.Maui.Font;
#endif

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// The view representing a options list view with selectable items in the viewmode customization toolbar item.
    /// </summary>
    internal class PageSizeListView : Toolbar
    {
        /// <summary>
        /// A pdfViewer instance.
        /// </summary>
        private SfPdfViewer? pdfViewer;

        private View? iconView;
        
        private ToolbarItem? selectedToolbarItem;

        private ToolbarItem? pdfViewerToolbarItem;

        // Localized text properties for page size commands
        private string fitToWidthText = SfPdfViewerResources.GetLocalizedString("FitToWidth") ?? "Fit to Width";
        private string fitToPageText = SfPdfViewerResources.GetLocalizedString("FitToPage") ?? "Fit to Page";
        private string zoom25Text = "25%"; // Zoom text remains constant
        private string zoom50Text = "50%"; // Zoom text remains constant
        private string zoom100Text = "100%"; // Zoom text remains constant
        private string zoom125Text = "125%"; // Zoom text remains constant
        private string zoom150Text = "150%"; // Zoom text remains constant

        public PageSizeListView(SfPdfViewer pdfviewer)
        {
            this.pdfViewer = pdfviewer;
            this.Name = "PageSizeDropDown";
            this.Items = new ToolbarItemCollection(this);
            if (ScrollableToolbar != null)
            {
                ScrollableToolbar.Orientation = Syncfusion.Maui.Toolbar.ToolbarOrientation.Vertical;
            }

            var pageSizeItems = new Dictionary<string, (string, string)>();

            if (fitToWidthText != null && fitToPageText != null)
            {
                pageSizeItems.Add("Fit to Width", (ToolbarMaterialFontName.FitToWidth, fitToWidthText));
                pageSizeItems.Add("Fit to Page", (ToolbarMaterialFontName.FitToPage, fitToPageText));
            }

            pageSizeItems.Add("PageSizeSeparator", ("Separator", "Separator"));
            pageSizeItems.Add("Zoom25", (zoom25Text, "Zoom25"));
            pageSizeItems.Add("Zoom50", (zoom50Text, "Zoom50"));
            pageSizeItems.Add("Zoom100", (zoom100Text, "Zoom100"));
            pageSizeItems.Add("Zoom125", (zoom125Text, "Zoom125"));
            pageSizeItems.Add("Zoom150", (zoom150Text, "Zoom150"));
            AddItems(pageSizeItems, pdfviewer.ZoomMode == ZoomMode.FitToWidth);
            if (ScrollableToolbar != null)
            {
                ScrollableToolbar.AutomationId = Name;
                ScrollableToolbar.Background = pdfViewer.PageSizeListViewBackgroundColor;
                ScrollableToolbar.Tapped += PageSizeToolbar_Tapped;
                ScrollableToolbar.ItemTouchInteraction += PageSizeToolbar_Touch;
            }
            // Ensure the correct mode is highlighted on initial show
            UpdateSelection();
        }

        /// <summary>
        /// Updates highlight for fit/zoom commands to match the current viewer state.
        /// </summary>
        internal void UpdateSelection()
        {
            if (pdfViewer == null || ScrollableToolbar?.Items == null)
                return;

            foreach (SfToolbarItem item in ScrollableToolbar.Items.OfType<SfToolbarItem>())
            {
                if (item.View == null)
                {
                    continue;
                }
                bool isSelected = false;
                if (item.Name == "Fit to Width" && pdfViewer.ZoomMode == ZoomMode.FitToWidth)
                    isSelected = true;
                else if (item.Name == "Fit to Page" && pdfViewer.ZoomMode == ZoomMode.FitToPage)
                    isSelected = true;
                else if (item.Name == "Zoom25" && pdfViewer.ZoomFactor == 0.25)
                    isSelected = true;
                else if (item.Name == "Zoom50" && pdfViewer.ZoomFactor == 0.5)
                    isSelected = true;
                else if (item.Name == "Zoom100" && pdfViewer.ZoomFactor == 1.0)
                    isSelected = true;
                else if (item.Name == "Zoom125" && pdfViewer.ZoomFactor == 1.25)
                    isSelected = true;
                else if (item.Name == "Zoom150" && pdfViewer.ZoomFactor == 1.5)
                    isSelected = true;

                item.View.BackgroundColor = isSelected
                    ? pdfViewer.StampContextMenuIsPressedColor
                    : Colors.Transparent;
            }
        }

        internal void AddItems(Dictionary<string, (string, string)> toolbarItems, bool isFitMode)
        {
            var rtl = pdfViewer?.FlowDirection == FlowDirection.RightToLeft;
            foreach (KeyValuePair<string, (string, string)> item in toolbarItems)
            {
                View? view;
                bool isSelect = false;
                if (pdfViewer != null)
                {
                    ToolbarButtonIcon icon;
                    if (item.Key.Equals("PageSizeSeparator"))
                    {
                        Grid grid = new Grid
                        {
                            HeightRequest = 20,
                            Background = pdfViewer.PageSizeListViewBackgroundColor
                        };
                        SeparatorView separator = new SeparatorView(false)
                        {
                            Color = pdfViewer.StampContextMenuSeparatorColor,
                            VerticalOptions = LayoutOptions.Center
                        };
                        grid.Children.Add(separator);
                        view = grid;
                        ScrollableToolbar?.Items?.Add(new SfToolbarItem() { View = view, Alignment = ToolbarItemAlignment.Start, Name = item.Key });
                        pdfViewerToolbarItem = new ToolbarItem(view, item.Key);
                        Items?.AddExistingItem(pdfViewerToolbarItem);
                    }
                    else
                    {
                        if (item.Key == "Fit to Width" || item.Key == "Fit to Page")
                        {
                            icon = new ToolbarButtonIcon(item.Value.Item1, item.Value.Item2, !rtl, false, true);
                            if (icon != null && icon.IconNameLabel != null && icon.IconLabel != null)
                            {
                                icon.IconLabel.TextColor = pdfViewer.PageSizeListViewTextColor;
                                icon.IconNameLabel.TextColor = pdfViewer.PageSizeListViewTextColor;
                                if (!rtl)
                                {
                                    icon.IconLabel.Padding = new Thickness(16, 0, 0, 0); 
                                }
                                // Handle item selection based on the current zoom mode.
                                if (item.Key == "Fit to Width" && pdfViewer.ZoomMode == ZoomMode.FitToWidth)
                                    isSelect = true;
                                else if (item.Key == "Fit to Page" && pdfViewer.ZoomMode == ZoomMode.FitToPage)
                                    isSelect = true;
                                if (isSelect)
                                {
                                     icon.BackgroundColor = pdfViewer.PageSizeListViewPressedColor;
                                }
                            }
                            view = icon;
                        }
                        else
                        {
                            // Zoom items: simple text rows (no icons)
                            Grid pageSizeGrid = new Grid
                            {
                                Padding = new Thickness(0)
                            };
                            Label label = new Label()
                            {
                                Text = item.Value.Item1,
                                Margin = new Thickness(0),
                                FontSize = 18,
                                FontFamily = "Roboto"
                            };
                            label.TextColor = pdfViewer?.PageSizeListViewTextColor ?? Colors.Black;
                            label.VerticalOptions = LayoutOptions.Center;
                            label.VerticalTextAlignment = TextAlignment.Center; // Center text vertically
                            label.HeightRequest = 40; // Fixed height for better alignment
                            label.Padding = new Thickness(16, 0, 16, 0);
                            Label fourStyleStampText = label;
                            if (rtl)
                            {
                                fourStyleStampText.HorizontalTextAlignment = TextAlignment.End;
                            }
                            pageSizeGrid.Add(fourStyleStampText);
                            view = pageSizeGrid;
                        }

                        string automationID = Name + item.Key;
                        if (view != null)
                        {
                            view.AutomationId = automationID;
                            ScrollableToolbar?.Items?.Add(new SfToolbarItem() { View = view, Alignment = ToolbarItemAlignment.Start, Name = item.Key });
                            pdfViewerToolbarItem = new ToolbarItem(view, item.Key);
                            if (isSelect)
                            {
                                selectedToolbarItem = pdfViewerToolbarItem;
                                iconView = view;
                            }
                            Items?.AddExistingItem(pdfViewerToolbarItem);
                        }
                    }
                }
            }
        }

        private void PageSizeToolbar_Tapped(object sender, ToolbarTappedEventArgs e)
        {
            if (pdfViewer == null || e.NewToolbarItem == null)
                return;

            string itemName = e.NewToolbarItem.Name;
            switch (itemName)
            {
                case "Fit to Width":
                    pdfViewer.ZoomMode = ZoomMode.FitToWidth;
                    if (pdfViewer.PageSizeListViewLayout != null)
                    {
                        pdfViewer.PageSizeListViewLayout.IsVisible = false;
                    }
                    break;

                case "Fit to Page":
                    pdfViewer.ZoomMode = ZoomMode.FitToPage;
                    if (pdfViewer.PageSizeListViewLayout != null)
                    {
                        pdfViewer.PageSizeListViewLayout.IsVisible = false;
                    }
                    break;

                case "Zoom25":
                    pdfViewer.ZoomFactor = 0.25;
                    if (pdfViewer.PageSizeListViewLayout != null)
                    {
                        pdfViewer.PageSizeListViewLayout.IsVisible = false;
                    }
                    break;

                case "Zoom50":
                    pdfViewer.ZoomFactor = 0.5;
                    if (pdfViewer.PageSizeListViewLayout != null)
                    {
                        pdfViewer.PageSizeListViewLayout.IsVisible = false;
                    }
                    break;

                case "Zoom100":
                    pdfViewer.ZoomFactor = 1.0;
                    if (pdfViewer.PageSizeListViewLayout != null)
                    {
                        pdfViewer.PageSizeListViewLayout.IsVisible = false;
                    }
                    break;

                case "Zoom125":
                    pdfViewer.ZoomFactor = 1.25;
                    if (pdfViewer.PageSizeListViewLayout != null)
                    {
                        pdfViewer.PageSizeListViewLayout.IsVisible = false;
                    }
                    break;

                case "Zoom150":
                    pdfViewer.ZoomFactor = 1.5;
                    if (pdfViewer.PageSizeListViewLayout != null)
                    {
                        pdfViewer.PageSizeListViewLayout.IsVisible = false;
                    }
                    break;
            }

            // Close view mode options when a page size option is selected
            if (pdfViewer.ViewModeOptionsLayout != null)
            {
                pdfViewer.ViewModeOptionsLayout.IsVisible = false;
            }
            UpdateSelection();
        }

        private void PageSizeToolbar_Touch(object sender, ToolbarItemTouchInteractionEventArgs e)
        {
            if (iconView != null && iconView.Equals(e?.ToolbarItem?.View) && iconView.IsEnabled)
            {
                iconView.BackgroundColor = Color.FromRgba(73,69,79,20);
            }
            else if(iconView != null)
            {
                iconView.BackgroundColor = Colors.Transparent;
            }

            iconView = e?.ToolbarItem?.View;
            if (iconView != null && e != null && e.PointerActions == ToolbarItemPointerActions.Move && pdfViewer != null && iconView.IsEnabled)
            {
                iconView.BackgroundColor = pdfViewer.PageSizeListViewPressedColor;
            }
            else if (iconView != null && (e!=null && e.PointerActions == ToolbarItemPointerActions.Enter || e!=null && e.PointerActions == ToolbarItemPointerActions.Hover) && pdfViewer != null && iconView.IsEnabled)
            {
                iconView.BackgroundColor = pdfViewer.PageSizeListViewHoverColor;
            }
            else if (iconView != null && e!=null && e.PointerActions == ToolbarItemPointerActions.Exit)
            {
                iconView.BackgroundColor = Colors.Transparent;
            }

        }

        internal void DisposeItem()
        {
            // Unsubscribe from events
            if (ScrollableToolbar != null)
            {
                ScrollableToolbar.Tapped -= PageSizeToolbar_Tapped;
                ScrollableToolbar.ItemTouchInteraction -= PageSizeToolbar_Touch;
            }

            // Clear toolbar items properly
            if (ScrollableToolbar?.Items != null)
            {
                for (int i = 0; i < ScrollableToolbar.Items.Count; i++)
                {
                    if (ScrollableToolbar.Items[i] is SfToolbarItem toolbarItem && toolbarItem.View != null)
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
            ScrollableToolbar = null;

            if (FixedToolbar?.Items != null)
            {
                for (int i = 0; i < FixedToolbar.Items.Count; i++)
                {
                    if (FixedToolbar.Items[i] is SfToolbarItem toolbarItem && toolbarItem.View != null)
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
                    if (OverlayToolbar.Items[i] is SfToolbarItem toolbarItem && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
                    }
                }
            }
            OverlayToolbar?.Items?.Clear();
            OverlayToolbar?.Clear();
            OverlayToolbar = null;
            FixedToolbarView = null;
            // Clear references
            iconView = null;
            for (int i = 0; i < Items?.toolbarItems?.Count; i++)
            {
                ToolbarItem toolbarItem = Items.toolbarItems[i];
                Items?.toolbarItems.Remove(toolbarItem);
            }
            Items?.toolbarItems.Clear();
            Items = null;
            Name = null;
            pdfViewer = null;
        }

        internal override void ChangeVisibility(bool isVisible)
        {
        }

        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            if (ScrollableToolbar?.Items == null)
                return;
            
            List<SfToolbarItem> toolbarItems = ScrollableToolbar.Items.OfType<SfToolbarItem>().ToList();
            int leftItemCount = toolbarItems.Count(x => x.Alignment == ToolbarItemAlignment.Start);
            int centerItemCount = toolbarItems.Count(x => x.Alignment == ToolbarItemAlignment.Center);

            SfToolbarItem item = new SfToolbarItem() { View = toolbarItem.View, Name = toolbarItem.Name };
            if (i >= 0)
            {
                if (i < leftItemCount)
                {
                    item.Alignment = ToolbarItemAlignment.Start;
                    toolbarItems.Insert(i, item);
                }
                else if (i < centerItemCount)
                {
                    item.Alignment = ToolbarItemAlignment.Center;
                    toolbarItems.Insert(i, item);
                }
                else
                {
                    item.Alignment = ToolbarItemAlignment.End;
                    toolbarItems.Insert(i, item);
                }
            }
            else
            {
                item.Alignment = ToolbarItemAlignment.Center;
                toolbarItems.Add(item);
            }
           
            // Force toolbar layout refresh
            ScrollableToolbar.Items = new ObservableCollection<BaseToolbarItem>(toolbarItems);
        }
    }   
}
