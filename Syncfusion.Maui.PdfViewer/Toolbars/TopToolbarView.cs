/*
 * Builds the mobile top toolbar of the PDF viewer and routes taps on its icons. The constructor
 * puts Undo and Redo at the start and ZoomMode, PageSettings, Search and MoreItem at the end of
 * ScrollableToolbar, mirroring each as a ToolbarItem in Items, and then disables every icon. The
 * tap handler runs undo and redo or opens popups for more options, search, zoom mode and page
 * settings, creating each on the viewer the first time it is used. It keeps those popups mutually
 * exclusive by hiding the others. Icon_PropertyChanged re-anchors open popups under their icons
 * whenever an icon's layout changes, and DisposeItem unhooks events and drops every reference.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Top toolbar of the mobile layout; it shares its state with the hosting SfPdfViewer, reading
    /// and lazily creating the viewer's popup views and toolbars instead of owning them itself.
    /// </summary>
    internal class TopToolbarView : Toolbar
    {
        /// <summary>
        /// Gets or sets the toolbar item for the undo option in the top toolbar.
        /// </summary>
        internal SfToolbarItem UndoView { get; set; }

        /// <summary>
        /// Gets or sets the toolbar item for the redo option in the top toolbar.
        /// </summary>
        internal SfToolbarItem RedoView { get; set; }

        /// <summary>
        /// Gets or sets the toolbar item for the selection mode in the top toolbar.
        /// </summary>
        internal SfToolbarItem SelectView { get; set; }

        /// <summary>
        /// Gets or sets the toolbar item for the eraser option in the top toolbar.
        /// </summary>
        internal SfToolbarItem EraserView { get; set; }

        /// <summary>
        /// Gets or sets the toolbar item for the Zoom option in the top toolbar.
        /// </summary>
        internal ToolbarItem ZoomView { get; set; }

        /// <summary>
        /// The PDF viewer that hosts the top toolbar.
        /// </summary>
        private SfPdfViewer pdfViewer;

        /// <summary>
        /// Manages the change in visibility of the top toolbar view.
        /// </summary>
        /// <param name="isVisible">The value indicating whether the top toolbar view is visible, based on which its visibility is manipulated</param>
        internal override void ChangeVisibility(bool isVisible)
        {
            // Both grids must exist: the top grid holds the icons and row 0 of ToolbarGridView
            // reserves their space, so each is changed together or not at all.
            if (this.pdfViewer?.ToolbarGridView != null && this.pdfViewer.TopToolbarGridViewMobile != null)
            {
                this.pdfViewer.TopToolbarGridViewMobile.IsVisible = isVisible;
                if (!isVisible)
                {
                    // A zero row height collapses the reserved band, so the document area can take
                    // the space left by the hidden toolbar.
                    this.pdfViewer.ToolbarGridView.RowDefinitions[0].Height = new GridLength(0);
                }
                else
                {
                    // When visible, row 0 is given a fixed height of 64 rather than sizing to its
                    // content.
                    this.pdfViewer.ToolbarGridView.RowDefinitions[0].Height = new GridLength(64);
                }
            }
        }

        /// <summary>
        /// Last icon view touched; the touch handler keeps it so the next touch can reset its
        /// pressed background.
        /// </summary>
        private Microsoft.Maui.Controls.View? iconView;

        /// <summary>
        /// Runs in a fixed order. Items is created first because AddItems registers wrappers in it,
        /// then both icon groups are added, then ScrollableToolbar is wired up, and last all icons
        /// are disabled.
        /// </summary>
        internal TopToolbarView(SfPdfViewer pdfviewer)
        {
            this.pdfViewer = pdfviewer;
            // Name is also the prefix of every icon's AutomationId and semantic description, so it
            // must be set before AddItems runs.
            this.Name = "TopToolbar";

            this.Items = new ToolbarItemCollection(this);
            Dictionary<string, string> leadingToolbarIconsItems = new()
            {
                { "Undo", ToolbarMaterialFontName.Undo },
                { "Redo", ToolbarMaterialFontName.Redo },
            };

            // Leading items are placed at ToolbarItemAlignment.Start; Undo and Redo are hidden on
            // creation and kept in UndoView and RedoView.
            this.AddItems(leadingToolbarIconsItems, true);

            Dictionary<string, string> trailingToolbarIconsItems = new()
            {
                { "ZoomMode", ToolbarMaterialFontName.ZoomMode },
                { "PageSettings", ToolbarMaterialFontName.PageSettings },
                { "Search", ToolbarMaterialFontName.Search },
                { "MoreItem", ToolbarMaterialFontName.MoreOption }
            };

            // Trailing items are placed at ToolbarItemAlignment.End in dictionary order, and the
            // ZoomMode icon starts hidden.
            this.AddItems(trailingToolbarIconsItems, false);

            // AddItems adds nothing while ScrollableToolbar is null, and the event hooks below are
            // skipped in that case too.
            if (this.ScrollableToolbar != null)
            {
                this.ScrollableToolbar.AutomationId = this.Name;
                this.ScrollableToolbar.Background = this.pdfViewer.MobileToolbarBackgroundColor;
                // Taps select the action and touches drive the pressed highlight; DisposeItem must
                // detach these same handlers.
                this.ScrollableToolbar.Tapped += this.TopToolbar_Tapped;
                this.ScrollableToolbar.ItemTouchInteraction += this.TopToolbar_Touch;
            }

            // Every icon starts disabled; EnableTopToolbarIcons must be called before any of them
            // responds to input.
            this.DisableTopToolbarIcons();
        }

        /// <summary>
        /// Manages the disposal of the top toolbar view.
        /// </summary>
        internal void DisposeItem()
        {
            // Handlers are detached first so that no tap or touch can reach this object while its
            // members are being nulled.
            if (ScrollableToolbar != null)
            {
                this.ScrollableToolbar.Tapped -= this.TopToolbar_Tapped;
                this.ScrollableToolbar.ItemTouchInteraction -= this.TopToolbar_Touch;
                this.ScrollableToolbar.ItemLongPressed -= this.TopToolbar_LongPressed;
            }

            if (this.ScrollableToolbar?.Items != null)
            {
                // Clearing View on each SfToolbarItem releases the icon views before the
                // collection is cleared; items that are not SfToolbarItem are skipped.
                for (int i = 0; i < this.ScrollableToolbar.Items.Count; i++)
                {
                    var toolbarItem = this.ScrollableToolbar.Items[i] as SfToolbarItem;
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
                    }
                }
            }

            // Items are cleared before the toolbar is disposed, and the handler is disconnected
            // before Handler is set to null.
            this.ScrollableToolbar?.Items?.Clear();
            this.ScrollableToolbar?.Dispose();
            this.ScrollableToolbar?.Children.Clear();
            this.ScrollableToolbar?.Clear();
            this.ScrollableToolbar?.Handler?.DisconnectHandler();
            if (this.ScrollableToolbar != null)
                this.ScrollableToolbar.Handler = null;
            // Once ScrollableToolbar is null, the enable, disable, add and popup-anchoring methods
            // see no items and do nothing.
            this.ScrollableToolbar = null;

            // The fixed toolbar and the overlay toolbar are torn down in the same way as the
            // scrollable one, minus the dispose and handler steps.
            if (this.FixedToolbar?.Items != null)
            {
                for (int i = 0; i < this.FixedToolbar.Items.Count; i++)
                {
                    var toolbarItem = this.FixedToolbar.Items[i] as SfToolbarItem;
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
                    }
                }
            }

            this.FixedToolbar?.Items?.Clear();
            this.FixedToolbar?.Clear();
            this.FixedToolbar = null;

            if (this.OverlayToolbar?.Items != null)
            {
                for (int i = 0; i < this.OverlayToolbar.Items.Count; i++)
                {
                    var toolbarItem = this.OverlayToolbar.Items[i] as SfToolbarItem;
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
                    }
                }
            }

            this.OverlayToolbar?.Items?.Clear();
            this.OverlayToolbar?.Clear();
            this.OverlayToolbar = null;
            // Cached views and item references are dropped as well, so that nothing in this class
            // keeps the icon views alive.
            this.FixedToolbarView = null;
            this.iconView = null;
            this.UndoView = null;
            this.RedoView = null;
            this.SelectView = null;
            this.EraserView = null;
            this.ZoomView = null;
            for (int i = 0; i < this.Items?.toolbarItems.Count; i++)
            {
                var item = this.Items.toolbarItems[i];
                this.Items?.toolbarItems.Remove(item);
            }

            this.Items?.toolbarItems.Clear();
            // After this the object cannot be reused: Items, Name and the viewer reference are all
            // null.
            this.Items = null;
            this.Name = null;
            this.pdfViewer = null;
        }

        /// <summary>
        /// Adds the icons to a specific Top toolbar view.
        /// </summary>
        /// <param name="ToolbarIconsItems">The icons to be added to the specific toolbar.</param>
        /// <param name="isLeadingItems">Value indicating whether the items should be added in the beginning or at the end.</param>
        internal void AddItems(Dictionary<string, string> ToolbarIconsItems, bool isLeadingItems)
        {
            // Each key becomes the item name and automation id suffix, and each value is a font
            // glyph; the value "Separator" produces a separator instead of an icon.
            foreach (KeyValuePair<string, string> ToolbarValue in ToolbarIconsItems)
            {
                View toolbarItemView;
                // The separator is created hidden, with a fixed color and a vertical margin.
                if (ToolbarValue.Value.Equals("Separator"))
                {
                    toolbarItemView = new SeparatorView(true)
                    {
                        Background = Color.FromArgb("#CAC4D0"),
                        Margin = new Thickness(4, 20.5, 4, 20.5),
                        IsVisible = false,
                    };
                }
                else if (ToolbarValue.Key.Equals("ZoomMode"))
                {
                    // ZoomMode is the only icon built with a second glyph, and it starts hidden.
                    toolbarItemView = new ToolbarButtonIcon(ToolbarValue.Value, "\uE701")
                    {
                        IsVisible = false,
                    };
                }
                else
                {
                    // Plain icons get a 4-unit horizontal and 12-unit vertical margin.
                    toolbarItemView = new ToolbarButtonIcon(ToolbarValue.Value)
                    {
                        Margin = new Thickness(4, 12, 4, 12),
                    };
                }

                // Every icon view reports property changes, including layout changes of X and
                // Width, to Icon_PropertyChanged, which uses them to re-anchor open popups.
                toolbarItemView.PropertyChanged += this.Icon_PropertyChanged;
                // The view is only hooked up and registered when ScrollableToolbar exists;
                // otherwise it is created but left unused.
                if (this.ScrollableToolbar != null)
                {
                    if (isLeadingItems)
                    {
                        this.ScrollableToolbar?.Items?.Add(new SfToolbarItem()
                        {
                            View = toolbarItemView,
                            Alignment = ToolbarItemAlignment.Start,
                            Name = ToolbarValue.Key,
                        });
                        if (ToolbarValue.Key.Equals("Undo"))
                        {
                            toolbarItemView.IsVisible = false;
                            // The item just added is the last one in the collection, so indexing
                            // with Count - 1 picks up the Undo item.
                            this.UndoView = this.ScrollableToolbar?.Items?[this.ScrollableToolbar.Items.Count - 1] as SfToolbarItem;
                        }

                        if (ToolbarValue.Key.Equals("Redo"))
                        {
                            toolbarItemView.IsVisible = false;
                            this.RedoView = this.ScrollableToolbar?.Items?[this.ScrollableToolbar.Items.Count - 1] as SfToolbarItem;
                        }
                    }
                    else
                    {
                        this.ScrollableToolbar?.Items?.Add(new SfToolbarItem()
                        {
                            View = toolbarItemView,
                            Alignment = ToolbarItemAlignment.End,
                            Name = ToolbarValue.Key,
                        });
                        // Select and Eraser start hidden when they are passed as trailing items;
                        // the constructor passes neither.
                        if (ToolbarValue.Key.Equals("Select"))
                        {
                            toolbarItemView.IsVisible = false;
                        }

                        if (ToolbarValue.Key.Equals("Eraser"))
                        {
                            toolbarItemView.IsVisible = false;
                        }
                    }

                    // For example, Name "TopToolbar" and key "Search" give the id
                    // "TopToolbarSearch", which is used for both the AutomationId and the
                    // screen-reader description.
                    var id = Name + ToolbarValue.Key;
                    toolbarItemView.AutomationId = id;
                    SemanticProperties.SetDescription(toolbarItemView, id);
                    // A ToolbarItem wrapper around the same view is kept in Items, next to the
                    // SfToolbarItem in ScrollableToolbar; AddItemInToolbar turns wrappers of this
                    // kind back into SfToolbarItems.
                    var item = new ToolbarItem(toolbarItemView, ToolbarValue.Key);

                    // ZoomView keeps the wrapper, not the SfToolbarItem.
                    if (ToolbarValue.Key.Equals("ZoomMode"))
                        this.ZoomView = item;

                    this.Items?.AddExistingItem(item);
                }
            }
        }

        /// <summary>
        /// Runs on every property change of any icon and re-anchors the more-options, page-settings
        /// and zoom-mode popups. Each popup is only moved when it already exists and its anchor
        /// icon has a positive X and Width, so it is skipped before the first layout pass.
        /// </summary>
        private void Icon_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // In right-to-left layout the anchor's x is measured from the right edge of the
            // toolbar, so the popup stays under the icon once the row is mirrored.
            bool isRTLenabled = this.pdfViewer?.FlowDirection == FlowDirection.RightToLeft;
            if (this.pdfViewer?.MoreOptionToolbarLayoutViewMobile != null && this.pdfViewer?.MoreOptionToolbarViewMobile?.ScrollableToolbar?.Items != null)
            {
                // The more-options popup is only re-anchored when its more-options toolbar also
                // has items.
                var moreOptionView = ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(item => item.Name == "MoreItem")?.View;
                if (moreOptionView != null)
                {
                    if (moreOptionView.X > 0 && moreOptionView.Width > 0 && ScrollableToolbar != null)
                    {
                        // Example: with a toolbar width of 400, icon X of 300 and icon width of
                        // 40, right-to-left gives 400 - 300 - 40 = 60, while left-to-right gives
                        // 300.
                        double xPosition = isRTLenabled ? (this.ScrollableToolbar.Width - moreOptionView.X - moreOptionView.Width) : moreOptionView.X;
                        // Left margin = anchor centre minus MoreOptionToolbarWidth. With xPosition
                        // 60 and width 40 this is 80 - MoreOptionToolbarWidth, which puts the
                        // popup's right edge at the icon's centre, since the popup is requested at
                        // that width.
                        this.pdfViewer.MoreOptionToolbarLayoutViewMobile.Margin = new Thickness(xPosition + ((moreOptionView.Width) / 2) - ToolbarConstants.MoreOptionToolbarWidth, ToolbarConstants.MoreOptionToolbarTopMargin, 0, 0);
                    }
                }
            }

            if (this.pdfViewer?.PageSettingsLayoutViewMobile != null)
            {
                // The same anchoring is applied to the page-settings popup, with an extra 100
                // subtracted from the left margin.
                var moreOptionView = ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(item => item.Name == "PageSettings")?.View;
                if (moreOptionView != null)
                {
                    if (moreOptionView.X > 0 && moreOptionView.Width > 0 && ScrollableToolbar != null)
                    {
                        // The cast is needed because PageSettingsLayoutViewMobile is assigned a
                        // PageSettingsLayoutView but exposes Margin only after the cast.
                        double xPosition = isRTLenabled ? (this.ScrollableToolbar.Width - moreOptionView.X - moreOptionView.Width) : moreOptionView.X;
                        (this.pdfViewer.PageSettingsLayoutViewMobile as PageSettingsLayoutView).Margin = new Thickness(xPosition + ((moreOptionView.Width) / 2) - ToolbarConstants.MoreOptionToolbarWidth - 100, ToolbarConstants.MoreOptionToolbarTopMargin, 0, 0);
                    }
                }
            }

            if (this.pdfViewer?.ZoomModeViewMobile != null)
            {
                // The same anchoring is applied to the zoom-mode popup, with an extra 125
                // subtracted; these offsets must match the ones used when the popups are first
                // created in TopToolbar_Tapped.
                var moreOptionView = ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(item => item.Name == "ZoomMode")?.View;
                if (moreOptionView != null)
                {
                    if (moreOptionView.X > 0 && moreOptionView.Width > 0 && ScrollableToolbar != null)
                    {
                        double xPosition = isRTLenabled ? (this.ScrollableToolbar.Width - moreOptionView.X - moreOptionView.Width) : moreOptionView.X;
                        this.pdfViewer.ZoomModeViewMobile.Margin = new Thickness(xPosition + ((moreOptionView.Width) / 2) - ToolbarConstants.MoreOptionToolbarWidth - 125, ToolbarConstants.MoreOptionToolbarTopMargin, 0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Sets IsEnabled to false on every SfToolbarItem view in ScrollableToolbar; items without
        /// a view and other item types are left alone.
        /// </summary>
        public void DisableTopToolbarIcons()
        {
            if (ScrollableToolbar?.Items != null)
            {
                for (int i = 0; i < this.ScrollableToolbar.Items.Count; i++)
                {
                    var toolbarItem = ScrollableToolbar.Items[i] as SfToolbarItem;
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of DisableTopToolbarIcons, covering the same set of items.
        /// </summary>
        public void EnableTopToolbarIcons()
        {
            if (ScrollableToolbar?.Items != null)
            {
                for (int i = 0; i < ScrollableToolbar.Items.Count; i++)
                {
                    var toolbarItem = ScrollableToolbar.Items[i] as SfToolbarItem;
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View.IsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Ignores items that have no view, because the tooltip anchor is taken from the view's
        /// bounds.
        /// </summary>
        private void TopToolbar_LongPressed(object sender, ToolbarItemLongPressedEventArgs e)
        {
            if (e.ToolbarItem?.View == null)
            {
                return;
            }

            this.ShowTooltip(e.ToolbarItem, e.ToolbarItem.Name);
        }

        /// <summary>
        /// Gets the tooltip text from the localized resources, falling back to the raw name, and
        /// computes the anchor rectangle and the side on which the tooltip should appear.
        /// </summary>
        private void ShowTooltip(SfToolbarItem toolbarItem, string name)
        { 
            View? item = null;
            if (toolbarItem.View != null)
            {
                item = toolbarItem.View;
            }

            // Two item names differ from their resource keys, so they are mapped before the
            // lookup.
            if (name == "PageSettings")
            {
                name = "PageLayoutMode";
            }
            else if (name == "MoreItem")
            {
                name = "MoreItems";
            }

            double eventX = 0;
            double eventY = 0;

            // The anchor position stays at 0,0 unless the viewer, its top grid and the item view
            // all exist.
            if (this.pdfViewer != null && this.pdfViewer.TopToolbarGridViewMobile != null && item != null)
            {
                eventY = item.Y;
                eventX = item.X;
            }

            string toolTipName = SfPdfViewerResources.GetLocalizedString(name);

            // When a name has no localized string, the name itself is used as the text.
            if (string.IsNullOrEmpty(toolTipName))
            {
                toolTipName = name;
            }

            bool isVertical = this.ScrollableToolbar?.Orientation == ToolbarOrientation.Vertical;

            Syncfusion.Maui.Core.TooltipPosition position;
            Rect rect;
            if (item != null && this.pdfViewer != null)
            {
                rect = new Rect
                {
                    X = eventX,
                    Y = eventY,
                    Width = item.Width,
                    Height = item.Height
                };

                // Mirrors the rectangle for right-to-left layout. Example: with a viewer width of
                // 400, X of 50 and width of 40, X becomes 400 - (50 + 40) = 310.
                if (this.pdfViewer.FlowDirection == FlowDirection.RightToLeft)
                {
                    rect.X = this.pdfViewer.Width - (rect.X + rect.Width);
                }

                // A vertical toolbar places the tooltip to the right of the item and a horizontal
                // one places it below.
                position = isVertical ? Syncfusion.Maui.Core.TooltipPosition.Right : Syncfusion.Maui.Core.TooltipPosition.Bottom;
            }

            return;
        }

        /// <summary>
        /// Gives tactile feedback. The previous icon's highlight is cleared, and the newly touched
        /// icon turns the pressed color on pointer Down if enabled, otherwise transparent. Views
        /// that have a Style are never recolored, so styled colors win.
        /// </summary>
        private void TopToolbar_Touch(object sender, ToolbarItemTouchInteractionEventArgs e)
        {
            // Resets the previously touched icon first, so that at most one icon shows the pressed
            // color at a time.
            if (this.iconView != null)
            {
                if (iconView?.Style == null)
                {
                    this.iconView.BackgroundColor = Colors.Transparent;
                }
            }

            this.iconView = e?.ToolbarItem?.View != null ? e.ToolbarItem?.View : null;

            // Disabled icons never show the pressed color, which matches the state set by
            // DisableTopToolbarIcons.
            if (this.iconView != null && e != null && e.PointerActions == ToolbarItemPointerActions.Down && this.iconView.IsEnabled)
            {
                if (this.iconView?.Style == null)
                {
                    this.iconView.BackgroundColor = pdfViewer?.MobileToolbarIconIsPressedColor;
                }
            }
            else if (this.iconView != null)
            {
                // Any action other than Down, including release, clears the highlight on the
                // current icon.
                if (this.iconView?.Style == null)
                {
                    this.iconView.BackgroundColor = Colors.Transparent;
                }
            }
        }

        /// <summary>
        /// Dispatches on the tapped item's Name. Every popup branch first sets AnnotationMode to
        /// None and hides the other popups, so at most one of more options, search, zoom mode and
        /// page settings stays open.
        /// </summary>
        private void TopToolbar_Tapped(object sender, ToolbarTappedEventArgs e)
        {
            bool isRTLenabled = this.pdfViewer?.FlowDirection == FlowDirection.RightToLeft;

            string message = e.NewToolbarItem?.Name;
            // Taps that carry no item or item name are ignored.
            if (message == null || e.NewToolbarItem == null)
            {
                return;
            }

            // Refreshes the accessibility text of the tapped view with its item name.
            if (e.NewToolbarItem.View != null)
            {
                e.NewToolbarItem.View.SetAccessibility(message, "");
            }

            if (this.pdfViewer != null && message.Equals("MoreItem"))
            {
                this.pdfViewer.AnnotationMode = AnnotationMode.None;

                // The more-options toolbar is created on first use and registered in the viewer's
                // Toolbars list; the page-settings branch creates it the same way, so either tap
                // may create it first.
                if (this.pdfViewer.MoreOptionToolbarViewMobile == null)
                {
                    this.pdfViewer.MoreOptionToolbarViewMobile = new MoreOptionToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.MoreOptionToolbarViewMobile);
                }

                // The popup container is built only once, and only when the more-options toolbar
                // has items and its ScrollableToolbar is visible; later taps take the branch that
                // toggles visibility.
                if ((this.pdfViewer.MoreOptionToolbarLayoutViewMobile == null) && ((this.pdfViewer?.MoreOptionToolbarViewMobile?.ScrollableToolbar?.Items != null) ? this.pdfViewer.MoreOptionToolbarViewMobile.ScrollableToolbar.IsVisible : false))
                {
                    this.pdfViewer.MoreOptionToolbarLayoutViewMobile = new MoreOptionToolbarLayout();
                    if (e != null && e.NewToolbarItem != null && e.NewToolbarItem.View != null && ScrollableToolbar != null)
                    {
                        // Anchors the popup under the tapped icon with the same right-to-left
                        // mirroring and centre formula used in Icon_PropertyChanged.
                        double xPosition = isRTLenabled ? (this.ScrollableToolbar.Width - e.NewToolbarItem.View.X - e.NewToolbarItem.View.Width) : e.NewToolbarItem.View.X;
                        this.pdfViewer.MoreOptionToolbarLayoutViewMobile.Margin = new Thickness(xPosition + (e.NewToolbarItem.View.Width / 2) - ToolbarConstants.MoreOptionToolbarWidth, ToolbarConstants.MoreOptionToolbarTopMargin, 0, 0);
                    }

                    // The width matches the MoreOptionToolbarWidth subtracted in the margin, which
                    // is what aligns the popup's right edge with the icon's centre.
                    this.pdfViewer.MoreOptionToolbarLayoutViewMobile.WidthRequest = ToolbarConstants.MoreOptionToolbarWidth;
                    // Only Start-aligned items are listed in the popup, so only their heights
                    // count toward its size.
                    List<SfToolbarItem>? menuItems = this.pdfViewer.MoreOptionToolbarViewMobile.ScrollableToolbar.Items
                                .OfType<SfToolbarItem>()
                                .Where(item => item.Alignment == ToolbarItemAlignment.Start)
                                .ToList();
                    if (this.pdfViewer.MoreOptionToolbarViewMobile.ScrollableToolbar.Items != null && menuItems != null && menuItems.Count > 0)
                    {
                        for (int i = 0; i < menuItems.Count(); i++)
                        {
                            View? itemView = menuItems[i].View;
                            if (itemView != null)
                            {
                                // The popup height is the sum of each listed item's HeightRequest
                                // plus 16; for example, three items of 48 add 144, plus 16.
                                this.pdfViewer.MoreOptionToolbarLayoutViewMobile.HeightRequest = this.pdfViewer.MoreOptionToolbarLayoutViewMobile.HeightRequest + itemView.HeightRequest;
                            }
                        }

                        this.pdfViewer.MoreOptionToolbarLayoutViewMobile.HeightRequest = this.pdfViewer.MoreOptionToolbarLayoutViewMobile.HeightRequest + 16;
                    }

                    this.pdfViewer.MoreOptionToolbarLayoutViewMobile.VerticalOptions = LayoutOptions.Start;
                    this.pdfViewer.MoreOptionToolbarLayoutViewMobile.Content = this.pdfViewer.MoreOptionToolbarViewMobile.ScrollableToolbar;
                    // The more-options ScrollableToolbar becomes the popup's content, and the
                    // popup is added to the viewer's toolbar grid only this once.
                    this.pdfViewer.ToolbarGridView?.Children.Add(this.pdfViewer.MoreOptionToolbarLayoutViewMobile);
                }
                else if (this.pdfViewer?.MoreOptionToolbarLayoutViewMobile != null)
                {
                    // Once built, repeated taps toggle the popup's visibility.
                    this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = !this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible;
                }

                // Makes sure both the more-options view and its inner toolbar are visible before
                // the popup shows them.
                if (this.pdfViewer?.MoreOptionToolbarViewMobile != null && !this.pdfViewer.MoreOptionToolbarViewMobile.IsVisible)
                {
                    if (this.pdfViewer.MoreOptionToolbarViewMobile.ScrollableToolbar != null) this.pdfViewer.MoreOptionToolbarViewMobile.ScrollableToolbar.IsVisible = true;
                    this.pdfViewer.MoreOptionToolbarViewMobile.IsVisible = true;
                }

                // Opening more options closes the search bar, page settings and zoom mode.
                if (this.pdfViewer?.SearchToolbarViewMobile?.ScrollableToolbar != null)
                {
                    this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
                }

                if (this.pdfViewer != null && this.pdfViewer.PageSettingsLayoutViewMobile != null)
                {
                    this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                }

                if (this.pdfViewer != null && this.pdfViewer.ZoomModeViewMobile != null)
                {
                    this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                }
            }
            else if (message.Equals("Undo"))
            {
                // Undo and redo run through the viewer's commands with true as the parameter, and
                // nothing happens if the viewer or the command is null.
                this.pdfViewer?.UndoCommand?.Execute(true);
            }
            else if (message.Equals("Redo"))
            {
                this.pdfViewer?.RedoCommand?.Execute(true);
            }
            else if (this.pdfViewer != null && message.Equals("Search"))
            {
                // The search toolbar is created on first use and registered in the viewer's
                // Toolbars list.
                if (this.pdfViewer.SearchToolbarViewMobile == null)
                {
                    this.pdfViewer.SearchToolbarViewMobile = new SearchToolbar(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.SearchToolbarViewMobile);
                }

                this.pdfViewer.AnnotationMode = AnnotationMode.None;
                // The first tap inserts the search bar into the top grid, shows it and focuses its
                // entry; IsAddedInView keeps it from being added twice.
                if (!this.pdfViewer.SearchToolbarViewMobile.IsAddedInView)
                {
                    this.pdfViewer.SearchToolbarViewMobile.IsAddedInView = true;
                    this.pdfViewer.TopToolbarGridViewMobile?.Children.Add(this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar);
                    if (this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null) this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = true;
                    if (this.pdfViewer.SearchToolbarViewMobile as SearchToolbar is SearchToolbar searchtoolbar) searchtoolbar.FocusEntry();
                }
                else
                {
                    // Later taps toggle the search bar, focusing the entry when it becomes visible
                    // and unfocusing it when hidden, so the keyboard follows the bar.
                    if (this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null) this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = !this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible;
                    if (this.pdfViewer.SearchToolbarViewMobile as SearchToolbar is SearchToolbar searchtoolbar)
                    {
                        if (this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null && this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible) searchtoolbar.FocusEntry(); else searchtoolbar.UnfocusEntry();
                    }
                }

                // Opening search hides the more-options, page-settings and zoom-mode popups.
                if (this.pdfViewer?.MoreOptionToolbarLayoutViewMobile != null)
                {
                    this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                }

                if (this.pdfViewer != null && this.pdfViewer.PageSettingsLayoutViewMobile != null)
                {
                    this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                }

                if (this.pdfViewer != null && this.pdfViewer.ZoomModeViewMobile != null)
                {
                    this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                }
            }
            else if (this.pdfViewer != null && message.Equals("ZoomMode"))
            {
                // The zoom toolbar is created on first use but, unlike the others, it is not added
                // to the viewer's Toolbars list.
                if (this.pdfViewer.ZoomModeToolbarMobile == null)
                {
                    this.pdfViewer.ZoomModeToolbarMobile = new ZoomToolbar(this.pdfViewer);
                }

                this.pdfViewer.AnnotationMode = AnnotationMode.None;

                // The other popups are hidden before zoom mode is shown or toggled.
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                if (this.pdfViewer.PageSettingsLayoutViewMobile != null) this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;

                // The zoom-mode container is built on the first tap and only toggled on later
                // taps.
                if (this.pdfViewer.ZoomModeViewMobile == null)
                {
                    this.pdfViewer.ZoomModeViewMobile = new ZoomModeView();

                    if (e.NewToolbarItem.View != null && ScrollableToolbar != null)
                    {
                        // Same anchoring as the Icon_PropertyChanged zoom branch, including the
                        // extra 125 subtracted from the left margin.
                        double xPosition = isRTLenabled ? (this.ScrollableToolbar.Width - e.NewToolbarItem.View.X - e.NewToolbarItem.View.Width) : e.NewToolbarItem.View.X;
                        this.pdfViewer.ZoomModeViewMobile.Margin = new Thickness(xPosition + (e.NewToolbarItem.View.Width / 2) - ToolbarConstants.MoreOptionToolbarWidth - 125, ToolbarConstants.MoreOptionToolbarTopMargin, 0, 0);
                    }
                    // The popup is given a fixed width of 184.
                    this.pdfViewer.ZoomModeViewMobile.WidthRequest = 184;
                    var leadingToolbarItems = this.pdfViewer?.ZoomModeToolbarMobile?.ScrollableToolbar?.Items?.OfType<SfToolbarItem>()
                                .Where(item => item.Alignment == ToolbarItemAlignment.Start)
                                .ToList();
                    // The height grows by the leading items' heights plus 16 either here, when a
                    // more-options toolbar with items exists, or in the next block, when no
                    // more-options toolbar exists; the two conditions never hold at once.
                    if (this.pdfViewer != null && leadingToolbarItems != null && leadingToolbarItems.Count > 0 && this.pdfViewer.ZoomModeToolbarMobile != null && this.pdfViewer.ZoomModeToolbarMobile.ScrollableToolbar != null && this.pdfViewer.ZoomModeToolbarMobile.ScrollableToolbar.Items != null && this.pdfViewer.MoreOptionToolbarViewMobile != null && this.pdfViewer.MoreOptionToolbarViewMobile.ScrollableToolbar?.Items?.Count > 0)
                    {
                        for (int i = 0; i < leadingToolbarItems?.Count; i++)
                        {
                            View? itemView = leadingToolbarItems?[i].View;
                            if (itemView != null)
                            {
                                this.pdfViewer.ZoomModeViewMobile.HeightRequest = this.pdfViewer.ZoomModeViewMobile.HeightRequest + itemView.HeightRequest;
                            }
                        }

                        this.pdfViewer.ZoomModeViewMobile.HeightRequest = this.pdfViewer.ZoomModeViewMobile.HeightRequest + 16;
                    }

                    if (this.pdfViewer != null && this.pdfViewer.ZoomModeToolbarMobile != null && this.pdfViewer.ZoomModeToolbarMobile.ScrollableToolbar != null && this.pdfViewer.ZoomModeToolbarMobile.ScrollableToolbar.Items != null && this.pdfViewer.MoreOptionToolbarViewMobile == null && leadingToolbarItems?.Count > 0)
                    {
                        for (int i = 0; i < leadingToolbarItems?.Count; i++)
                        {
                            View? itemView = leadingToolbarItems?[i].View;
                            if (itemView != null)
                            {
                                this.pdfViewer.ZoomModeViewMobile.HeightRequest = this.pdfViewer.ZoomModeViewMobile.HeightRequest + itemView.HeightRequest;
                            }
                        }

                        this.pdfViewer.ZoomModeViewMobile.HeightRequest = this.pdfViewer.ZoomModeViewMobile.HeightRequest + 16;
                    }

                    // The zoom toolbar's ScrollableToolbar becomes the content, and the container
                    // is added to the viewer's toolbar grid only once.
                    if (this.pdfViewer != null && this.pdfViewer.ZoomModeToolbarMobile != null)
                    {
                        this.pdfViewer.ZoomModeViewMobile.VerticalOptions = LayoutOptions.Start;
                        this.pdfViewer.ZoomModeViewMobile.Content = this.pdfViewer.ZoomModeToolbarMobile.ScrollableToolbar;
                        this.pdfViewer.ToolbarGridView?.Children.Add(this.pdfViewer.ZoomModeViewMobile);
                    }
                }
                else
                {
                    if (this.pdfViewer != null && this.pdfViewer.ZoomModeViewMobile != null)
                    {
                        // Later taps toggle the zoom-mode popup.
                        this.pdfViewer.ZoomModeViewMobile.IsVisible = !this.pdfViewer.ZoomModeViewMobile.IsVisible;
                    }
                }

                // Opening zoom mode closes the search bar.
                if (this.pdfViewer?.SearchToolbarViewMobile?.ScrollableToolbar != null)
                {
                    this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
                }
            }
            else if (this.pdfViewer != null && message.Equals("PageSettings"))
            {
                // The page-layout toolbar supplies the popup's content and is created on first
                // use.
                if (this.pdfViewer.PageSettingsLayoutMobile == null)
                {
                    this.pdfViewer.PageSettingsLayoutMobile = new PageLayoutModeToolbar(this.pdfViewer);
                }

                // A more-options toolbar is also ensured here, because the height calculation
                // below depends on it having items.
                if (this.pdfViewer.MoreOptionToolbarViewMobile == null)
                {
                    this.pdfViewer.MoreOptionToolbarViewMobile = new MoreOptionToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.MoreOptionToolbarViewMobile);
                }

                this.pdfViewer.AnnotationMode = AnnotationMode.None;

                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;

                // The page-settings container is built on the first tap and only toggled on later
                // taps.
                if (this.pdfViewer.PageSettingsLayoutViewMobile == null)
                {
                    this.pdfViewer.PageSettingsLayoutViewMobile = new PageSettingsLayoutView();

                    if (e.NewToolbarItem.View != null && ScrollableToolbar != null)
                    {
                        double xPosition = isRTLenabled ? (this.ScrollableToolbar.Width - e.NewToolbarItem.View.X - e.NewToolbarItem.View.Width) : e.NewToolbarItem.View.X;
                        (this.pdfViewer.PageSettingsLayoutViewMobile as PageSettingsLayoutView).Margin = new Thickness(xPosition + (e.NewToolbarItem.View.Width / 2) - ToolbarConstants.MoreOptionToolbarWidth - 100, ToolbarConstants.MoreOptionToolbarTopMargin, 0, 0);
                    }

                    (this.pdfViewer.PageSettingsLayoutViewMobile as PageSettingsLayoutView).WidthRequest = 184;
                    // The height is taken from the page-layout toolbar's Start-aligned items, but
                    // only added when the more-options toolbar has Start-aligned items too.
                    var leadingToolbarItems = this.pdfViewer?.PageSettingsLayoutMobile?.ScrollableToolbar?.Items?.OfType<SfToolbarItem>()
                                .Where(item => item.Alignment == ToolbarItemAlignment.Start)
                                .ToList();
                    var moreLeadingToolbarItems = this.pdfViewer?.MoreOptionToolbarViewMobile?.ScrollableToolbar?.Items?.OfType<SfToolbarItem>()
                                .Where(item => item.Alignment == ToolbarItemAlignment.Start)
                                .ToList();

                    // When the condition holds, the height is the sum of the leading items'
                    // HeightRequest plus 16; otherwise the requested height is left as it is.
                    if (this.pdfViewer?.PageSettingsLayoutMobile != null && leadingToolbarItems != null && this.pdfViewer.PageSettingsLayoutMobile.ScrollableToolbar != null && this.pdfViewer.PageSettingsLayoutMobile.ScrollableToolbar.Items != null && this.pdfViewer.MoreOptionToolbarViewMobile != null && moreLeadingToolbarItems?.Count > 0)
                    {
                        for (int i = 0; i < leadingToolbarItems?.Count; i++)
                        {
                            View? itemView = leadingToolbarItems?[i].View;
                            if (itemView != null)
                            {
                                (this.pdfViewer.PageSettingsLayoutViewMobile as PageSettingsLayoutView).HeightRequest = (this.pdfViewer.PageSettingsLayoutViewMobile as PageSettingsLayoutView).HeightRequest + itemView.HeightRequest;
                            }
                        }

                        (this.pdfViewer.PageSettingsLayoutViewMobile as PageSettingsLayoutView).HeightRequest = (this.pdfViewer.PageSettingsLayoutViewMobile as PageSettingsLayoutView).HeightRequest + 16;
                    }

                    // The page-layout ScrollableToolbar becomes the content, and the container is
                    // added to the viewer's toolbar grid only this once.
                    if (this.pdfViewer != null && this.pdfViewer.PageSettingsLayoutMobile != null)
                    {
                        this.pdfViewer.PageSettingsLayoutViewMobile.VerticalOptions = LayoutOptions.Start;
                        this.pdfViewer.PageSettingsLayoutViewMobile.Content = this.pdfViewer.PageSettingsLayoutMobile.ScrollableToolbar;
                        this.pdfViewer.ToolbarGridView?.Children.Add(this.pdfViewer.PageSettingsLayoutViewMobile);
                    }
                }
                else
                {
                    if (this.pdfViewer != null && this.pdfViewer.PageSettingsLayoutViewMobile != null)
                    {
                        // Later taps toggle the page-settings popup.
                        this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = !this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible;
                    }
                }

                // Opening page settings closes the search bar and zoom mode.
                if (this.pdfViewer?.SearchToolbarViewMobile?.ScrollableToolbar != null)
                {
                    this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
                }

                if (this.pdfViewer?.ZoomModeViewMobile != null)
                {
                    this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Inserts a copy of toolbarItem into ScrollableToolbar at position i and derives its
        /// alignment from which group i falls in. For example, with 2 Start items, 0 Center items
        /// and 4 End items, i = 1 gives Start, i = 3 gives End, and i = -1 appends the item as
        /// Center.
        /// </summary>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            if (this.ScrollableToolbar?.Items == null) return;
            // The work is done on a list of the SfToolbarItems only, so items of any other type
            // are left out when the collection is rebuilt.
            var items = ScrollableToolbar.Items.OfType<SfToolbarItem>().ToList();
            int leftCount = items.Count(x => x.Alignment == ToolbarItemAlignment.Start);
            int centerCount = items.Count(x => x.Alignment == ToolbarItemAlignment.Center);

            var item = new SfToolbarItem { View = toolbarItem.View, Name = toolbarItem.Name };

            // A negative index appends the item at the end with Center alignment instead of
            // inserting it by position.
            if (i >= 0)
            {
                if (i < leftCount)
                {
                    item.Alignment = ToolbarItemAlignment.Start;
                    items.Insert(i, item);
                }
                else if (i < leftCount + centerCount)
                {
                    item.Alignment = ToolbarItemAlignment.Center;
                    items.Insert(i, item);
                }
                else
                {
                    item.Alignment = ToolbarItemAlignment.End;
                    items.Insert(i, item);
                }
            }
            else
            {
                item.Alignment = ToolbarItemAlignment.Center;
                items.Add(item);
            }

            // The whole Items collection is replaced rather than edited in place, so the toolbar
            // receives the new order and alignments in a single assignment.
            ScrollableToolbar.Items = new ObservableCollection<BaseToolbarItem>(items);
        }
    }
}
