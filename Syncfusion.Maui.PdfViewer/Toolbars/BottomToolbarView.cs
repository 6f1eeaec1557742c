/*
 * Builds the phone and tablet bottom annotation bar of the PDF viewer and turns taps on it into
 * annotation-mode changes on the viewer. The constructor fills a key-to-glyph dictionary, and
 * AddItems turns each entry into one icon view that is shared by an End-aligned SfToolbarItem in
 * ScrollableToolbar and a ToolbarItem in Items; the icons start disabled until
 * EnableBottomToolbarIcons is called. BottomToolbar_Tapped matches the tapped item's Name, lazily
 * creates the matching secondary toolbar or dialog on the viewer, sets AnnotationMode and hides
 * competing mobile panels. The scroll offset stored by the scroll handler feeds the tooltip bounds
 * maths, and iconView carries the last touched icon between touch events. DisposeItem detaches
 * handlers and nulls every view and reference, so the instance cannot be used afterwards.
 */
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Media;
using Syncfusion.Maui.Toolbar;
using System.Collections.ObjectModel;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// represents a class for the bottom toolbar.
    /// </summary>
    internal class BottomToolbarView : Toolbar
    {
        /// <summary>
        /// represents a PdfViewer.
        /// </summary>
        private SfPdfViewer? pdfViewer;

        /// <summary>
        /// View used to hold a temporary toolbar icon while pointer actions applied.
        /// </summary>
        private View? iconView;

        /// <summary>
        /// Initializes a new instance of the <see cref="BottomToolbarView"/> class.
        /// </summary>
        /// <param name="pdfviewer">represents a PdfViewer</param>
        internal BottomToolbarView(SfPdfViewer pdfviewer)
        {
            // Name must be set before AddItems runs, because it is the prefix of every icon's
            // automation id (for example "BottomToolbar" + "Ink" gives "BottomToolbarInk").
            this.Name = "BottomToolbar";
            this.pdfViewer = pdfviewer;
            // Items has to exist before AddItems, which adds through Items?.AddExistingItem; if
            // Items were null, the ToolbarItem wrappers would be skipped without any error.
            this.Items = new ToolbarItemCollection(this);

            ////Add the items to the bottom toolbar
            Dictionary<string, string> ToolbarIconsItems = new Dictionary<string, string>();
            // The keys become the SfToolbarItem names that BottomToolbar_Tapped and ShowTooltip
            // compare as literal strings, so a key changed here must also be changed there; the
            // values are glyph strings from the toolbar icon font.
            ToolbarIconsItems.Add("TextMarkup", ToolbarMaterialFontName.TextMarkup);
            ToolbarIconsItems.Add("FreeText", ToolbarMaterialFontName.FreeText);
            ToolbarIconsItems.Add("Ink", ToolbarMaterialFontName.Ink);
            ToolbarIconsItems.Add("Eraser", ToolbarMaterialFontName.Eraser);
            ToolbarIconsItems.Add("Shape", ToolbarMaterialFontName.Shape);
            ToolbarIconsItems.Add("Stamp", ToolbarMaterialFontName.Stamp);
            ToolbarIconsItems.Add("Signature", ToolbarMaterialFontName.Signature);
            // The key is "StickyNote" even though the glyph constant is Notes; the tap handler
            // matches on the key.
            ToolbarIconsItems.Add("StickyNote", ToolbarMaterialFontName.Notes);
            this.AddItems(ToolbarIconsItems);
            // If ScrollableToolbar is null, AddItems has added nothing to it and no tap or touch
            // handler is attached, so the bar stays inert.
            if (this.ScrollableToolbar != null)
            {
                this.ScrollableToolbar.AutomationId = this.Name;
                this.ScrollableToolbar.Background = this.pdfViewer.MobileToolbarBackgroundColor;
                // Tapped drives the mode switching in BottomToolbar_Tapped; ItemTouchInteraction
                // drives the pressed highlight in BottomToolbar_Touch.
                this.ScrollableToolbar.Tapped += this.BottomToolbar_Tapped;
                this.ScrollableToolbar.ItemTouchInteraction += this.BottomToolbar_Touch;
            }

            // Every item added above is End-aligned, so this disables all of them;
            // EnableBottomToolbarIcons turns them back on.
            this.DisableBottomToolbarIcons();
        }

        /// <summary>
        /// Set by ScrollableToolbar_ScrollChanged and read by ShowTooltip to choose whether the
        /// item bounds are shifted by the scroll offset.
        /// </summary>
        private bool isScrollable;
        /// <summary>
        /// Last horizontal scroll offset reported by the toolbar; ShowTooltip may change it briefly
        /// during the right-to-left calculation but puts the saved value back.
        /// </summary>
        private double scrollX;

        /// <summary>
        /// Spreads the End-aligned icons across the viewer width. fixToolbarWidth assumes each End
        /// item is IconSize wide, and margin is half of each item's share of the space left over:
        /// if IconSize were 24 with 8 items and an 800-wide viewer, (800 − 192) / 8 / 2 = 38 on
        /// each side.
        /// </summary>
        private void ScrollableToolbar_SizeChanged(object? sender, EventArgs e)
        {
            if (this.pdfViewer != null && this.pdfViewer.ToolbarGridView != null && this.ScrollableToolbar != null)
            {
                double toolbarContentWidth = 0;
                if (this.ScrollableToolbar != null && this.ScrollableToolbar.ToolbarLayout != null)
                {
                    toolbarContentWidth = this.ScrollableToolbar.ToolbarLayout.GetContentSize().Width;
                }
                double fixToolbarWidth = 0;
                if (this.ScrollableToolbar?.Items != null)
                {
                    foreach (var item in this.ScrollableToolbar.Items)
                    {
                        if (item != null && item.Alignment == ToolbarItemAlignment.End)
                        {
                            fixToolbarWidth += ToolbarConstants.IconSize;
                        }
                    }
                }

                // This fallback is replaced only when at least one End item exists, which also
                // keeps the division below from dividing by zero.
                double margin = 12;
                if (this.ScrollableToolbar != null && this.ScrollableToolbar.Items.Count > 0)
                {
                    var fixToolbarItemsList = this.ScrollableToolbar?.Items?
                        .OfType<Syncfusion.Maui.Toolbar.SfToolbarItem>()
                        .Where(item => item.Alignment == ToolbarItemAlignment.End)
                        .ToList();
                    if (fixToolbarItemsList != null && fixToolbarItemsList.Count() > 0)
                    {
                        margin = (this.pdfViewer.Width - fixToolbarWidth) / fixToolbarItemsList.Count() / 2;
                    }

                    if (fixToolbarItemsList != null)
                    {
                        foreach (var item in fixToolbarItemsList)
                        {
                            if (item.View == null)
                            {
                                continue;
                            }
                            // When the content is wider than the viewer, the bar has to scroll, so
                            // the margins AddItems set are restored (40/12 on tablets, 12 all
                            // round on phones) instead of stretching the icons.
                            if (toolbarContentWidth > this.pdfViewer.Width)
                            {
                                item.View.Margin = DeviceInfo.Current.Idiom == DeviceIdiom.Tablet ? new Thickness(40, 12, 40, 12) : new Thickness(12);
                            }
                            else
                            {
                                // On tablets, the computed side margin is applied and the current
                                // top and bottom margins are kept; on phones, a fixed 40
                                // horizontal and 12 vertical margin is used.
                                item.View.Margin = DeviceInfo.Current.Idiom == DeviceIdiom.Tablet ? new Thickness(margin, item.View.Margin.Top, margin, item.View.Margin.Bottom) : new Thickness(40, 12, 40, 12);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method to hanle scroll changed for bottom bar.
        /// </summary>
        private void ScrollableToolbar_ScrollChanged(object? sender, Syncfusion.Maui.Core.Internals.ScrollChangedEventArgs e)
        {
            // Any non-negative offset, including 0, marks the bar as scrollable; only a negative
            // offset clears the flag.
            this.scrollX = e.ScrollX;
            if (e.ScrollX >= 0)
            {
                this.isScrollable = true;
            }
            else
            {
                this.isScrollable = false;
            }
        }

        /// <summary>
        /// Called when dispose the item in bottom toolbar navigation view.
        /// </summary>
        internal void DisposeItem()
        {
            // Handlers are detached first so that no toolbar event can reach a handler after the
            // fields below are nulled; removing a handler that was never added has no effect in
            // C#.
            if (this.ScrollableToolbar != null)
            {
                this.ScrollableToolbar.Tapped -= this.BottomToolbar_Tapped;
                this.ScrollableToolbar.ItemTouchInteraction -= this.BottomToolbar_Touch;
                this.ScrollableToolbar.ItemLongPressed -= this.BottomToolbar_LongPressed;
                this.ScrollableToolbar.ScrollChanged -= this.ScrollableToolbar_ScrollChanged;
                this.ScrollableToolbar.SizeChanged -= this.ScrollableToolbar_SizeChanged;
            }

            // Each item's View is cleared before the collection is emptied, which breaks the link
            // between the toolbar item and its icon view.
            if (this.ScrollableToolbar?.Items != null)
            {
                for (int i = 0; i < this.ScrollableToolbar.Items.Count; i++)
                {
                    var item = this.ScrollableToolbar.Items[i] as Syncfusion.Maui.Toolbar.SfToolbarItem;
                    if (item != null)
                    {
                        if (item.View != null)
                        {
                            item.View = null;
                        }
                    }
                }
            }

            // The teardown runs in this order: items, children and layout contents are cleared,
            // the platform handler is disconnected and detached, the toolbar is disposed, and then
            // the field is nulled. After that, Enable/Disable and the other methods see a null
            // toolbar and do nothing.
            this.ScrollableToolbar?.Items?.Clear();
            this.ScrollableToolbar?.Children.Clear();
            this.ScrollableToolbar?.Clear();
            this.ScrollableToolbar?.Handler?.DisconnectHandler();
            if (this.ScrollableToolbar != null) this.ScrollableToolbar.Handler = null;
            this.ScrollableToolbar?.Dispose();
            this.ScrollableToolbar = null;

            // FixedToolbar and OverlayToolbar are released the same way, by clearing each item's
            // view and then the collections, but without any handler disconnect or Dispose call.
            if (this.FixedToolbar?.Items != null)
            {
                for (int i = 0; i < this.FixedToolbar.Items.Count; i++)
                {
                    var item = this.FixedToolbar.Items[i] as Syncfusion.Maui.Toolbar.SfToolbarItem;
                    if (item != null)
                    {
                        if (item.View != null)
                        {
                            item.View = null;
                        }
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
                    var item = this.OverlayToolbar.Items[i] as Syncfusion.Maui.Toolbar.SfToolbarItem;
                    if (item != null)
                    {
                        if (item.View != null)
                        {
                            item.View = null;
                        }
                    }
                }
            }
            this.OverlayToolbar?.Items?.Clear();
            this.OverlayToolbar?.Clear();
            this.OverlayToolbar = null;

            this.FixedToolbarView = null;
            this.iconView = null;

            // Removes the ToolbarItem wrappers that AddItems registered, and the Clear call below
            // ensures the list ends up empty.
            if (this.Items?.toolbarItems is not null)
            {
                for (var i = 0; i < this.Items?.toolbarItems?.Count; i++)
                {
                    var item = this.Items?.toolbarItems[i];
                    this.Items?.toolbarItems.Remove(item!);
                }
            }

            this.Items?.toolbarItems.Clear();
            // After this point Items, Name and pdfViewer hold null despite their non-nullable
            // types, so the instance must not be reused; AddItems, for example, would build
            // automation ids from a null Name.
            this.Items = null!;
            this.Name = null!;
            this.pdfViewer = null!;
        }

        /// <summary>
        /// Called when adding a items to the bottom toolbar.
        /// </summary>
        /// <param name="ToolbarIconsItems">represents a <see cref="ToolbarIconsItems"/></param>
        internal void AddItems(Dictionary<string, string> ToolbarIconsItems)
        {
            // Each entry creates one icon view that is shared by two wrappers: an End-aligned
            // SfToolbarItem whose Name is the key (which the tap handler reads) and a ToolbarItem
            // added to Items.
            foreach (KeyValuePair<string, string> item in ToolbarIconsItems)
            {
                ToolbarButtonIcon toolbarButtonIcon = new ToolbarButtonIcon(item.Value);
                // Tablets get 40 horizontal and 12 vertical margin, and phones get 12 on every
                // side; ScrollableToolbar_SizeChanged can overwrite these later.
                toolbarButtonIcon.Margin = DeviceInfo.Current.Idiom == DeviceIdiom.Tablet ? new Thickness(40, 12, 40, 12) : new Thickness(12);
                this.ScrollableToolbar?.Items?.Add(new Syncfusion.Maui.Toolbar.SfToolbarItem() { View = toolbarButtonIcon, Alignment = ToolbarItemAlignment.End, Name = item.Key });
                string automationId = this.Name + item.Key;
                toolbarButtonIcon.AutomationId = automationId;
                // The automation id is also used as the screen-reader description, so each icon is
                // announced by its prefixed key.
                SemanticProperties.SetDescription(toolbarButtonIcon, automationId);
                ToolbarItem toolbarView = new ToolbarItem(toolbarButtonIcon, item.Key);
                this.Items?.AddExistingItem(toolbarView);
            }
        }

        /// <summary>
        /// Disables the bottom toolbar icons
        /// </summary>
        public void DisableBottomToolbarIcons()
        {
            // Only End-aligned items are touched, so Start or Center items inserted through
            // AddItemInToolbar keep their state; items without a view are skipped.
            Syncfusion.Maui.Toolbar.SfToolbarItem? toolbaritem;
            if (this.ScrollableToolbar?.Items != null)
            {
                for (int i = 0; i < this.ScrollableToolbar.Items.Count; i++)
                {
                    if (this.ScrollableToolbar.Items[i] != null && this.ScrollableToolbar.Items[i].Alignment == ToolbarItemAlignment.End)
                    {
                        toolbaritem = this.ScrollableToolbar.Items[i] as Syncfusion.Maui.Toolbar.SfToolbarItem;
                        if (toolbaritem != null && toolbaritem.View != null)
                        {
                            toolbaritem.View.IsEnabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enables the bottom toolbar icons
        /// </summary>
        public void EnableBottomToolbarIcons()
        {
            // Mirrors DisableBottomToolbarIcons and has the same End-only scope.
            Syncfusion.Maui.Toolbar.SfToolbarItem? toolbaritem;
            if (this.ScrollableToolbar?.Items != null)
            {
                for (int i = 0; i < this.ScrollableToolbar.Items.Count; i++)
                {
                    if (this.ScrollableToolbar.Items[i] != null && this.ScrollableToolbar.Items[i].Alignment == ToolbarItemAlignment.End)
                    {
                        toolbaritem = this.ScrollableToolbar.Items[i] as Syncfusion.Maui.Toolbar.SfToolbarItem;
                        if (toolbaritem != null && toolbaritem.View != null)
                        {
                            toolbaritem.View.IsEnabled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when tool item long pressed.
        /// </summary>
        /// <param name="sender">represents a sender</param>
        /// <param name="e">represents a <see cref="ToolbarItemLongPressedEventArgs"/></param>
        private void BottomToolbar_LongPressed(object? sender, ToolbarItemLongPressedEventArgs e)
        {
            // The tooltip is anchored to the item's view, so items without a view are ignored.
            if (e.ToolbarItem?.View == null)
            {
                return;
            }

            this.ShowTooltip(e.ToolbarItem, e.ToolbarItem.Name);
        }

        /// <summary>
        /// Method to Show the Tooltip.
        /// </summary>
        /// <param name="toolbarItem"></param>
        /// <param name="name"></param>
        private void ShowTooltip(Syncfusion.Maui.Toolbar.SfToolbarItem toolbarItem, string name)
        {
            // The item's name is mapped to a resource key: Shape, Stamp, Eraser and TextMarkup are
            // renamed, and every other name, such as Ink or Signature, is used unchanged.
            View? tappedToolbarItem = null;
            if (toolbarItem.View != null)
            {
                tappedToolbarItem = toolbarItem.View;
            }
            if (name == "Shape")
            {
                name = "Shapes";
            }
            else if (name == "Stamp")
            {
                name = "Stamps";
            }
            else if (name == "Eraser")
            {
                name = "InkEraser";
            }
            else if (name == "TextMarkup")
            {
                name = "TextMarkups";
            }

            double x = 0;
            double y = 0;
            double toolbarContentWidth = 0;
            if (this.ScrollableToolbar != null && this.ScrollableToolbar.ToolbarLayout != null)
            {
                toolbarContentWidth = this.ScrollableToolbar.ToolbarLayout.GetContentSize().Width;
            }
            if (this.pdfViewer != null && this.pdfViewer.BottomToolbarGridViewMobile != null && tappedToolbarItem != null)
            {
                // y is the top edge of the bottom bar, which is the viewer height minus the bar
                // height (for example 800 − 64 = 736); x is the item's X within its own layout.
                y = this.pdfViewer.Height - this.pdfViewer.BottomToolbarGridViewMobile.Height;
                x = tappedToolbarItem.X;
            }

            // If the resource lookup returns nothing, the key itself becomes the tooltip text.
            var text = SfPdfViewerResources.GetLocalizedString(name);
            if (string.IsNullOrEmpty(text))
            {
                text = name;
            }

            bool isHorizalOrienatation = this.ScrollableToolbar?.Orientation == ToolbarOrientation.Horizontal;
            TooltipPosition position;
            Rect toolbarItemBounds;
            if (tappedToolbarItem != null)
            {
                toolbarItemBounds = new Rect()
                {
                    X = x,
                    Y = y,
                    Width = tappedToolbarItem.Width,
                    Height = tappedToolbarItem.Height
                };
                // In right-to-left layout, X is mirrored across the viewer width: with width 400,
                // item X 50 and item width 40, the result is 400 − 90 = 310.
                if (this.pdfViewer != null && this.pdfViewer.FlowDirection == Microsoft.Maui.FlowDirection.RightToLeft)
                {
                    // The field is saved here because the lines below reuse scrollX as scratch
                    // space and then restore it.
                    var scrollXValue = this.scrollX;
                    if (this.isScrollable)
                    {
                        // The content width minus the viewer width is the scroll range. An offset
                        // of 0 uses the full range, and any other offset uses the range minus the
                        // offset: content 600, viewer 400 and scrollX 50 give 150, so the mirrored
                        // X becomes 310 + 150 = 460.
                        toolbarContentWidth -= this.pdfViewer.Width;
                        if (this.scrollX == 0)
                        {
                            this.scrollX = toolbarContentWidth;
                        }
                        else
                        {
                            this.scrollX = toolbarContentWidth - this.scrollX;
                        }
                        toolbarItemBounds.X = this.pdfViewer.Width - (toolbarItemBounds.X + toolbarItemBounds.Width) + this.scrollX;
                        this.scrollX = scrollXValue;
                    }
                    else
                    {
                        toolbarItemBounds.X = this.pdfViewer.Width - (toolbarItemBounds.X + toolbarItemBounds.Width);
                    }
                }
                else
                {
                    if (this.isScrollable)
                    {
                        // In left-to-right layout, subtracting the offset converts the item
                        // position to viewport coordinates: X 300 with scroll 100 becomes 200.
                        toolbarItemBounds.X -= this.scrollX;
                    }
                }
                // A horizontal bar places the tooltip above the item; any other orientation places
                // it to the left.
                position = isHorizalOrienatation ? TooltipPosition.Top : TooltipPosition.Left;
            }
        }

        /// <summary>
        /// Called when touching the item in the toolbar.
        /// </summary>
        /// <param name="sender">represents a sender</param>
        /// <param name="e">represents a <see cref="ToolbarItemTouchInteractionEventArgs"/></param>
        private void BottomToolbar_Touch(object? sender, ToolbarItemTouchInteractionEventArgs e)
        {
            // Before the new item is tracked, the previously touched icon is reset, so at most one
            // icon shows the pressed colour at a time; views that have a Style are never
            // recoloured, so their style keeps control of the background.
            if (this.iconView != null)
            {
                if (this.iconView?.Style == null)
                {
                    this.iconView.BackgroundColor = Colors.Transparent;
                }
            }

            // A Pressed action paints the viewer's pressed colour, and any other pointer action
            // clears it back to transparent.
            this.iconView = e?.ToolbarItem?.View;
            if (this.iconView != null && e?.PointerActions == ToolbarItemPointerActions.Pressed)
            {
                if (this.iconView?.Style == null)
                {
                    this.iconView.BackgroundColor = this.pdfViewer?.MobileToolbarIconIsPressedColor;
                }
            }
            else if (this.iconView != null)
            {
                if (this.iconView?.Style == null)
                {
                    this.iconView.BackgroundColor = Colors.Transparent;
                }
            }
        }

        /// <summary>
        /// Called when tapped the item in toolbar.
        /// </summary>
        /// <param name="sender">represents a sender</param>
        /// <param name="e">represents a <see cref="ToolbarTappedEventArgs"/></param>
        private void BottomToolbar_Tapped(object? sender, Syncfusion.Maui.Toolbar.ToolbarTappedEventArgs e)
        {
            var name = e.NewToolbarItem?.Name;
            // Unnamed items are ignored, and so are taps after DisposeItem has nulled the viewer.
            if (name == null || this.pdfViewer == null)
            {
                return;
            }

            // For accessibility
            if (e?.NewToolbarItem?.View != null)
            {
                SfPdfViewerExtensions.SetAccessibility(e.NewToolbarItem.View, name, "");
            }

            // Each branch follows the same pattern: it creates the secondary toolbar on first use
            // and adds it to the viewer's Toolbars once, sets AnnotationMode, hides the
            // more-options layout, renders the toolbar, and then hides the page settings, zoom and
            // search panels. TextMarkup, Shape and Stamp also close the signature dialog first.
            if (name.Equals("TextMarkup"))
            {
                this.pdfViewer.CloseSignatureDialog();
                if (this.pdfViewer.TextMarkupToolbarViewMobile == null)
                {
                    this.pdfViewer.TextMarkupToolbarViewMobile = new TextMarkupToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.TextMarkupToolbarViewMobile);
                }

                // TextMarkup and Shape set the mode to None rather than to a drawing mode before
                // showing their toolbar.
                this.pdfViewer.AnnotationMode = AnnotationMode.None;
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                this.pdfViewer.RenderToolbarView(this.pdfViewer.TextMarkupToolbarViewMobile, true);
                if (this.pdfViewer.PageSettingsLayoutViewMobile != null) this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (this.pdfViewer.ZoomModeViewMobile != null) this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (this.pdfViewer.SearchToolbarViewMobile != null && this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null) this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }
            else if (name.Equals("FreeText"))
            {
                if (this.pdfViewer.FreeTextEditToolbarViewMobile == null)
                {
                    this.pdfViewer.FreeTextEditToolbarViewMobile = new FreeTextSecondaryAnnotationToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.FreeTextEditToolbarViewMobile);
                }

                this.pdfViewer.AnnotationMode = AnnotationMode.FreeText;
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                this.pdfViewer.RenderToolbarView(this.pdfViewer.FreeTextEditToolbarViewMobile, true);
                if (this.pdfViewer.PageSettingsLayoutViewMobile != null) this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (this.pdfViewer.ZoomModeViewMobile != null) this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (this.pdfViewer.SearchToolbarViewMobile != null && this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null) this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }
            else if (name.Equals("Ink"))
            {
                if (this.pdfViewer.InkEditToolbarViewMobile == null)
                {
                    this.pdfViewer.InkEditToolbarViewMobile = new InkSecondaryAnnotationToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.InkEditToolbarViewMobile);
                }

                this.pdfViewer.AnnotationMode = AnnotationMode.Ink;
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                this.pdfViewer.RenderToolbarView(this.pdfViewer.InkEditToolbarViewMobile, true);
                if (this.pdfViewer.PageSettingsLayoutViewMobile != null) this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (this.pdfViewer.ZoomModeViewMobile != null) this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (this.pdfViewer.SearchToolbarViewMobile != null && this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null) this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }
            else if (name.Equals("Eraser"))
            {
                if (this.pdfViewer.EraserEditToolbarViewMobile == null)
                {
                    this.pdfViewer.EraserEditToolbarViewMobile = new EraserSecondaryAnnotationToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.EraserEditToolbarViewMobile);
                }

                // Unlike the other toolbar branches, the eraser branch leaves ZoomModeViewMobile
                // visibility unchanged.
                this.pdfViewer.AnnotationMode = AnnotationMode.InkEraser;
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                this.pdfViewer.RenderToolbarView(this.pdfViewer.EraserEditToolbarViewMobile, true);
                if (this.pdfViewer.PageSettingsLayoutViewMobile != null) this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (this.pdfViewer.SearchToolbarViewMobile != null && this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null) this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }
            else if (name.Equals("Shape"))
            {
                this.pdfViewer.CloseSignatureDialog();
                if (this.pdfViewer.ShapeAnnotationsToolbarViewMobile == null)
                {
                    this.pdfViewer.ShapeAnnotationsToolbarViewMobile = new ShapeAnnotationsToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.ShapeAnnotationsToolbarViewMobile);
                }
                this.pdfViewer.AnnotationMode = AnnotationMode.None;
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                this.pdfViewer.RenderToolbarView(this.pdfViewer.ShapeAnnotationsToolbarViewMobile, true);
                if (this.pdfViewer.PageSettingsLayoutViewMobile != null) this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (this.pdfViewer.ZoomModeViewMobile != null) this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (this.pdfViewer.SearchToolbarViewMobile != null && this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null) this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }
            else if (name.Equals("Stamp"))
            {
                // The Stamp branch renders no secondary toolbar; it toggles the stamp picker
                // dialog instead.
                this.pdfViewer.CloseSignatureDialog();
                if (this.pdfViewer.StampEditToolbarViewMobile == null)
                {
                    this.pdfViewer.StampEditToolbarViewMobile = new StampSecondaryAnnotationToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.StampEditToolbarViewMobile);
                }

                if (this.pdfViewer.StampViewDialogMobile == null)
                {
                    // The dialog is created once, spans the three toolbar grid rows, is added
                    // hidden and is marked IsAddedInView.
                    this.pdfViewer.StampViewDialogMobile = new StampViewDialog(this.pdfViewer);
                    this.pdfViewer.StampViewDialogMobile.IsAddedInView = true;
                    Grid.SetRowSpan(this.pdfViewer.StampViewDialogMobile, 3);
                    this.pdfViewer.ToolbarGridView?.Children.Add(this.pdfViewer.StampViewDialogMobile);
                    this.pdfViewer.StampViewDialogMobile.IsVisible = false;
                }

                // Tablets and phones use different custom stamp dialogs; OnCustomStampCreated is
                // subscribed only when a dialog is created, so it is attached once per dialog.
                if (DeviceInfo.Current.Idiom == DeviceIdiom.Tablet)
                {
                    if (this.pdfViewer.CustomStampViewDialog == null)
                    {
                        this.pdfViewer.CustomStampViewDialog = new CustomStampDialog(this.pdfViewer);
                        this.pdfViewer.CustomStampViewDialog.CustomStampCreated += this.OnCustomStampCreated;
                    }
                }
                else
                {
                    if (this.pdfViewer.CustomStampViewDialogMobile == null)
                    {
                        this.pdfViewer.CustomStampViewDialogMobile = new CustomStampDialogMobile(this.pdfViewer);
                        this.pdfViewer.CustomStampViewDialogMobile.CustomStampCreated += this.OnCustomStampCreated;
                    }
                }

                // Because the creation above sets IsAddedInView, a newly created dialog takes the
                // else path: the first tap makes it visible with mode Stamp, and the next tap
                // hides it and sets mode None.
                if (!this.pdfViewer.StampViewDialogMobile.IsAddedInView)
                {
                    this.pdfViewer.AnnotationMode = AnnotationMode.Stamp;
                    this.pdfViewer.StampViewDialogMobile.IsAddedInView = true;
                }
                else
                {
                    this.pdfViewer.StampViewDialogMobile.IsVisible = !this.pdfViewer.StampViewDialogMobile.IsVisible;
                    this.pdfViewer.AnnotationMode = this.pdfViewer.StampViewDialogMobile.IsVisible ? AnnotationMode.Stamp : AnnotationMode.None;
                }
            }
            else if (name.Equals("StickyNote"))
            {
                if (this.pdfViewer.StickyNoteEditToolbarViewMobile == null)
                {
                    this.pdfViewer.StickyNoteEditToolbarViewMobile = new StickyNoteSecondaryAnnotationToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.StickyNoteEditToolbarViewMobile);
                }

                // The toast is shown on every StickyNote tap, not only the first.
                this.pdfViewer.AnnotationMode = AnnotationMode.StickyNote;
                this.pdfViewer.ShowToast(SfPdfViewerResources.GetLocalizedString("AddStickyNoteToastMessage"), LayoutOptions.Center);
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                this.pdfViewer.RenderToolbarView(this.pdfViewer.StickyNoteEditToolbarViewMobile, true);
                if (this.pdfViewer.PageSettingsLayoutViewMobile != null) this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (this.pdfViewer.ZoomModeViewMobile != null) this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (this.pdfViewer.SearchToolbarViewMobile != null && this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null) this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }

            // This is a separate if rather than another else-if, but since the names differ at
            // most one branch runs for a tap; it hides the stamp picker and toggles the signature
            // view.
            if (name.Equals("Signature"))
            {
                this.pdfViewer.AnnotationMode = AnnotationMode.None;
                if (this.pdfViewer.StampViewDialogMobile != null) this.pdfViewer.StampViewDialogMobile.IsVisible = false;
                this.pdfViewer.ToggleSignatureViewVisibility();
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                if (this.pdfViewer.PageSettingsLayoutViewMobile != null) this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (this.pdfViewer.ZoomModeViewMobile != null) this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (this.pdfViewer.SearchToolbarViewMobile != null && this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar != null) this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }
        }

        /// <summary>
        /// Called handle custom stamp created.
        /// </summary>
        /// <param name="sender">represents a sender</param>
        /// <param name="e">represents a <see cref="CustomStampEventArgs"/></param>
        private async void OnCustomStampCreated(object? sender, CustomStampEventArgs e)
        {
            // If the event carries no label, an empty Label stands in, so the stamp's text and
            // colour values are taken from an empty label.
            var stampLabel = e?.CustomStampLabel ?? new Label();
            Stream stream = new MemoryStream();
            StampImage stampImage = new StampImage();
            RoundRectangle pointsRg = new RoundRectangle();
            // A zero corner radius is applied to the stamp view before capture, so the image is
            // taken from a square border.
            pointsRg.CornerRadius = 0;

            if (e?.StampView != null)
            {
                e.StampView.StrokeShape = pointsRg;
            }

            if (e != null && e.StampView != null)
            {
                // Code to capture the current stamp view content in custom stamp dialog as image even if the wrapper is corner radiused.
                IScreenshotResult? screen = await e.StampView.CaptureAsync();
                if (screen != null)
                {
                    // The screenshot is copied into a memory stream rewound to 0 for ImageStream;
                    // a second read stream feeds the stored stamp, and Source opens a fresh stream
                    // each time the image loads.
                    await screen.CopyToAsync(stream);
                    stream.Position = 0;
                    stampImage.ImageStream = stream;
                    Stream streamFromScreenshot = await screen.OpenReadAsync();
                    stampImage.Source = ImageSource.FromStream(_ => screen.OpenReadAsync());
                    stampImage.HeightRequest = 50;
                    stampImage.Aspect = Aspect.AspectFit;
                    stampImage.HorizontalOptions = LayoutOptions.Start;
                    stampImage.Margin = new Thickness(5);
                    if (this.pdfViewer != null)
                    {
                        // The stored stamp has a fixed border height of 36, a border colour equal
                        // to the label text colour, and a width taken from the stamp view's
                        // current rendered width.
                        this.pdfViewer.CreatedCustomStamp = new StandardStamps()
                        {
                            BorderBackground = e?.StampView?.BackgroundColor,
                            LabelText = stampLabel.Text,
                            LabelTextColor = stampLabel.TextColor,
                            BorderHeight = 36,
                            BorderColor = stampLabel.TextColor,
                            BorderWidth = e?.StampView?.Width,
                            StampImageStream = streamFromScreenshot
                        };
                        // The new stamp is added to both the stamp picker's and the custom stamp
                        // list's collections, and each view is flagged CustomStamp, so both lists
                        // show it.
                        this.pdfViewer.StampViewDialogMobile?.StampsData?.CustomStampItems?.Add(this.pdfViewer.CreatedCustomStamp);
                        if (this.pdfViewer.StampViewDialogMobile != null) this.pdfViewer.StampViewDialogMobile.CustomStamp = true;
                        this.pdfViewer.CustomStampListView?.StampsData?.CustomStampItems?.Add(this.pdfViewer.CreatedCustomStamp);
                        if (this.pdfViewer.CustomStampListView != null) this.pdfViewer.CustomStampListView.CustomStamp = true;
                        // When the sender is a view, the viewer is told that the custom stamp
                        // modal is disappearing before that view is hidden.
                        var senderContent = sender as View;
                        if (senderContent != null)
                        {
                            this.pdfViewer.OnCustomStampModalViewDisappearing(EventArgs.Empty);
                            senderContent.IsVisible = false;
                        }

                        this.pdfViewer.AnnotationMode = AnnotationMode.Stamp;
                        // A fixed English text is used when the resource lookup returns null.
                        this.pdfViewer.ShowToast(SfPdfViewerResources.GetLocalizedString("AddStampToastMessage") ?? "Tap to add the stamp", LayoutOptions.Center);
                    }
                }
            }
        }

        /// <summary>
        /// Used to toggle the toolbar visibility.
        /// </summary>
        /// <param name="isVisible">represents a visible value.</param>
        internal override void ChangeVisibility(bool isVisible)
        {
            // Row 2 of the viewer's toolbar grid holds this bar. Hiding removes the bar from the
            // grid and collapses the row to 0; showing sets the row height to 64. The grid must
            // have at least three rows.
            if (this.ScrollableToolbar != null) this.ScrollableToolbar.IsVisible = isVisible;
            if (this.pdfViewer?.ToolbarGridView != null)
            {
                if (!isVisible)
                {
                    this.pdfViewer.ToolbarGridView.Children.Remove(this.ScrollableToolbar);
                    this.pdfViewer.ToolbarGridView.RowDefinitions[2].Height = 0;
                }
                else
                {
                    this.pdfViewer.ToolbarGridView.RowDefinitions[2].Height = 64;
                }
            }
        }

        /// <summary>
        /// Called when adding a item in toolbar.
        /// </summary>
        /// <param name="toolbarItem">represents a <see cref="toolbarItem"/></param>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            // The alignment group is chosen from i, and the list is then written back as a new
            // ObservableCollection instead of being edited in place.
            if (this.ScrollableToolbar?.Items == null) return;
            var items = this.ScrollableToolbar.Items
            .OfType<Syncfusion.Maui.Toolbar.SfToolbarItem>()
            .ToList();
            int startAlignedCount = items.Count(x => x.Alignment == ToolbarItemAlignment.Start);
            int centerAlignedCount = items.Count(x => x.Alignment == ToolbarItemAlignment.Center);

            // The new item reuses the caller's view, so that view is shared between the
            // ToolbarItem and this SfToolbarItem.
            var item = new Syncfusion.Maui.Toolbar.SfToolbarItem { View = toolbarItem.View, Name = toolbarItem.Name };

            // A negative index appends a Center item at the end. Otherwise, i is compared with the
            // Start count and then with the Center count alone: with 0 Start, 0 Center and 8 End
            // items, i = 3 inserts an End item at position 3. An i larger than the item count
            // makes Insert throw ArgumentOutOfRangeException.
            if (i < 0)
            {
                item.Alignment = ToolbarItemAlignment.Center;
                items.Add(item);
            }
            else if (i < startAlignedCount)
            {
                item.Alignment = ToolbarItemAlignment.Start;
                items.Insert(i, item);
            }
            else if (i < centerAlignedCount)
            {
                item.Alignment = ToolbarItemAlignment.Center;
                items.Insert(i, item);
            }
            else
            {
                item.Alignment = ToolbarItemAlignment.End;
                items.Insert(i, item);
            }

            this.ScrollableToolbar.Items = new ObservableCollection<BaseToolbarItem>(items);
        }
    }
}
