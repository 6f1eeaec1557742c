/*
 * Builds a vertical toolbar with two entries, Outline and Print, and turns taps on them into
 * viewer actions. Outline toggles the outline view; Print disables its own button and starts
 * printing. Both actions first set the annotation mode to None and hide the viewer's mobile
 * more-option layout. Each entry is added twice: as an SfToolbarItem in ScrollableToolbar, and as
 * a ToolbarItem wrapper in Items. AddItems attaches the tap, touch and long-press handlers, and
 * DisposeItem detaches them and tears down ScrollableToolbar, FixedToolbar and OverlayToolbar. The
 * touch handler keeps the last touched view in a field, so its pressed highlight can be cleared on
 * the next touch event.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using System;
using System.Collections.Generic;
using Syncfusion.Maui.Toolbar;

using MAUI = Microsoft.Maui.Graphics.Colors;
using System.Collections.ObjectModel;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// It is used to get the toolbar
    /// </summary>
    internal class MoreOptionToolbarView : Toolbar
    {
        /// <summary>
        /// The field is used to share the SfPdfViewer.
        /// </summary>
        SfPdfViewer pdfViewer;

        /// <summary>
        /// The view of the toolbar item that is currently touched.
        /// </summary>
        View iconView;

        /// <summary>
        /// Localized captions fall back to English when the lookup returns null.
        /// </summary>
        private string outlineText = SfPdfViewerResources.GetLocalizedString("Outline") ?? "Outline";
        private string printText = SfPdfViewerResources.GetLocalizedString("Print") ?? "Print";

        /// <summary>
        /// Initializes a new instance of <see cref="MoreOptionToolbarView"/>.
        /// </summary>
        /// <param name="pdfviewer">share the SfPdfviewer.</param>
        public MoreOptionToolbarView(SfPdfViewer pdfviewer)
        {
            this.pdfViewer = pdfviewer;
            // Must be set before AddItems runs, because the name becomes the automation id of the
            // scrollable toolbar and the prefix of each item's automation id.
            this.Name = "MoreOptionToolbar";
            if (ScrollableToolbar != null)
            {
                ScrollableToolbar.Orientation = Syncfusion.Maui.Toolbar.ToolbarOrientation.Vertical;
            }

            // Each key is the item name that Toolbar_Tapped and EnableOrDisablePrintButton match
            // on. Each value pairs an icon glyph with a caption.
            var toolbarIconItems = new Dictionary<string, (string, string)>
            {
                { "Outline", (ToolbarMaterialFontName.Bookmark, outlineText) },
                { "Print", (ToolbarMaterialFontName.Print, printText) },
            };
            // Created before AddItems, because AddItems registers each wrapper item in this
            // collection.
            this.Items = new ToolbarItemCollection(this);
            this.AddItems(toolbarIconItems);
            if (this.ScrollableToolbar != null)
            {
                this.ScrollableToolbar.AutomationId = Name;
                this.ScrollableToolbar.Background = MAUI.Transparent;
            }
        }

        /// <summary>
        ///  Disposes the toolbar controls.
        /// </summary>
        internal void DisposeItem()
        {
            // Handlers are detached first, so no tap or touch events fire while the items are
            // being torn down.
            if (ScrollableToolbar != null)
            {
                ScrollableToolbar.Tapped -= Toolbar_Tapped;
                ScrollableToolbar.ItemTouchInteraction -= MoreOption_Touch;
                ScrollableToolbar.ItemLongPressed -= MoreOption_LongPressed;
            }

            if (ScrollableToolbar?.Items != null)
            {
                // Clearing each item's View releases the button views before the collections are
                // cleared.
                for (int i = 0; i < ScrollableToolbar.Items.Count; i++)
                {
                    if (ScrollableToolbar.Items[i] is Syncfusion.Maui.Toolbar.SfToolbarItem toolbarItem && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
                    }
                }
            }
            // Clears items and children, disconnects the platform handler and disposes the
            // toolbar. Once it is set to null, later null-conditional calls on ScrollableToolbar
            // do nothing.
            ScrollableToolbar?.Items?.Clear();
            ScrollableToolbar?.Children.Clear();
            ScrollableToolbar?.Clear();
            ScrollableToolbar?.Handler?.DisconnectHandler();
            ScrollableToolbar?.Dispose();
            this.ScrollableToolbar = null;

            // FixedToolbar gets the same view-release and clearing, without a handler disconnect
            // or dispose.
            if (FixedToolbar?.Items != null)
            {
                for (int i = 0; i < FixedToolbar.Items.Count; i++)
                {
                    if (FixedToolbar.Items[i] is Syncfusion.Maui.Toolbar.SfToolbarItem toolbarItem && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
                    }
                }
            }
            FixedToolbar?.Items?.Clear();
            FixedToolbar?.Clear();

            this.FixedToolbar = null;

            if (OverlayToolbar?.Items != null)
            {
                for (int i = 0; i < OverlayToolbar.Items.Count; i++)
                {
                    if (OverlayToolbar.Items[i] is Syncfusion.Maui.Toolbar.SfToolbarItem toolbarItem && toolbarItem.View != null)
                    {
                        toolbarItem.View = null;
                    }
                }
            }
            OverlayToolbar?.Items?.Clear();
            this.OverlayToolbar?.Clear();
            this.OverlayToolbar = null;

            // Drops the remaining view references, including the last touched view kept for
            // highlighting.
            this.FixedToolbarView = null;
            this.iconView = null;
        }

        /// <summary>
        /// Modify the icon view next time.
        /// </summary>
        /// <param name="ToolbarIconsItems">The dictionary is used to get toolbar items.</param>
        internal void AddItems(Dictionary<string, (string, string)> ToolbarIconsItems)
        {
            foreach (var item in ToolbarIconsItems)
            {
                // Item1 of the tuple is the icon glyph and Item2 is the caption.
                ToolbarButtonIcon buttonItem = new ToolbarButtonIcon(item.Value.Item1, item.Value.Item2, true, false, true);

                // In right-to-left layout, the caption gets 16 units of space on its left.
                // Otherwise the whole button's margin is reset to zero.
                if (pdfViewer != null && pdfViewer.FlowDirection == FlowDirection.RightToLeft)
                {
                    if (buttonItem.IconLabel != null)
                        buttonItem.IconLabel.Margin = new Thickness(16, 0, 0, 0);
                }
                else
                {
                    buttonItem.Margin = new Thickness(0);
                }
                ScrollableToolbar?.Items?.Add(new Syncfusion.Maui.Toolbar.SfToolbarItem { View = buttonItem, Name = item.Key, Alignment = ToolbarItemAlignment.Start });
                // The automation id and semantic description combine the toolbar name and the key.
                // For Print this gives "MoreOptionToolbarPrint".
                var sematicProp = this.Name + item.Key;
                buttonItem.AutomationId = sematicProp;
                SemanticProperties.SetDescription(buttonItem, sematicProp);
                // The same button view is wrapped again under the same key, so the Items
                // collection refers to the view shown in ScrollableToolbar.
                ToolbarItem toolbarItem = new ToolbarItem(buttonItem, item.Key);
                Items?.AddExistingItem(toolbarItem);
            }
            // Handlers are attached once per AddItems call, after all items are in place.
            // DisposeItem removes them.
            if (this.ScrollableToolbar != null)
            {
                this.ScrollableToolbar.Tapped += Toolbar_Tapped;
                this.ScrollableToolbar.ItemTouchInteraction += MoreOption_Touch;
                this.ScrollableToolbar.ItemLongPressed += MoreOption_LongPressed;
            }
        }

        /// <summary>
        /// Toolbar items tapped event.
        /// </summary>
        /// <param name="sender">This shares the object as sender in tapped event.</param>
        /// <param name="e">This shares the e as args extent.</param>
        private void Toolbar_Tapped(object sender, Syncfusion.Maui.Toolbar.ToolbarTappedEventArgs e)
        {
            var name = e.NewToolbarItem?.Name;
            // Taps that carry no item name are ignored.
            if (name == null) { return; }
            if (e?.NewToolbarItem?.View != null)
            {
                e?.NewToolbarItem?.View.SetAccessibility(name);
            }
            if (name.Equals("Outline"))
            {
                this.pdfViewer.AnnotationMode = AnnotationMode.None;
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                    this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                // Toggles, so tapping Outline again while the outline view is shown hides it.
                this.pdfViewer.IsOutlineViewVisible = !this.pdfViewer.IsOutlineViewVisible;
            }

            if (name.Equals("Print"))
            {
                this.pdfViewer.AnnotationMode = AnnotationMode.None;
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                    this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                // The print button stays disabled until EnableOrDisablePrintButton(true) is
                // called.
                this.EnableOrDisablePrintButton(false);
                this.pdfViewer.PrintDocument();
            }
        }

        /// <summary>
        /// Toolbar items Long pressed event.
        /// </summary>
        /// <param name="sender">This shares the object as sender in Long pressed event.</param>
        /// <param name="e">This shares the e as args extent.</param>
        private void MoreOption_LongPressed(object sender, Syncfusion.Maui.Toolbar.ToolbarItemLongPressedEventArgs e)
        {
            //Do nothing
        }

        /// <summary>
        /// Toolbar items Touch event.
        /// </summary>
        /// <param name="sender">This shares the object as sender in More Toolbar Item touch.</param>
        /// <param name="e">This shares the e as args extent.</param>
        private void MoreOption_Touch(object sender, Syncfusion.Maui.Toolbar.ToolbarItemTouchInteractionEventArgs e)
        {
            // Clears the highlight left by the previous touch before switching to the view of this
            // event.
            if (this.iconView != null)
            {
                this.iconView.BackgroundColor = Colors.Transparent;
            }

            this.iconView = e == null ? null : e.ToolbarItem?.View;
            // Only a Pressed action paints the pressed color. Any other action on the same view,
            // such as a release, sets it back to transparent.
            if (this.iconView != null && e != null && e.PointerActions == Syncfusion.Maui.Toolbar.ToolbarItemPointerActions.Pressed)
            {
                this.iconView.BackgroundColor = this.pdfViewer.MobileToolbarIconIsPressedColor;
            }
            else
            {
                if (this.iconView != null)
                {
                    this.iconView.BackgroundColor = Colors.Transparent;
                }
            }
        }

        /// <summary>
        /// Used to perfrom isvisible of ScrollableToolbar
        /// </summary>
        /// <param name="isVisible"> check whether the view is visible or not</param>
        internal override void ChangeVisibility(bool isVisible)
        {
            // Visibility is applied to both the scrollable toolbar and the viewer's mobile
            // more-option layout.
            if (this.ScrollableToolbar != null)
                this.ScrollableToolbar.IsVisible = isVisible;
            if (this.pdfViewer?.ToolbarGridView != null)
            {
                // Hiding also removes the scrollable toolbar from the viewer's toolbar grid.
                // Showing only sets the visibility flags.
                if (!isVisible)
                {
                    this.pdfViewer.ToolbarGridView.Children.Remove(ScrollableToolbar);
                }
            }
            if (this.pdfViewer?.MoreOptionToolbarLayoutViewMobile != null)
                this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = isVisible;
        }

        /// <summary>
        /// Adds the new item in the current toolbar 
        /// </summary>
        /// <param name="toolbarItem">Indicates the toolbar item</param>
        /// <param name="i">Case - for identify the index to insert particular items.</param>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            if (ScrollableToolbar?.Items == null) return;
            // Works on a copied list of the current items, which replaces the whole Items
            // collection at the end.
            var items = ScrollableToolbar.Items.OfType<Syncfusion.Maui.Toolbar.SfToolbarItem>().ToList();
            int startAlignCount = items.Count(x => x.Alignment == ToolbarItemAlignment.Start);
            int centerAlignedCount = items.Count(x => x.Alignment == ToolbarItemAlignment.Center);
            var sfToolbarItem = new Syncfusion.Maui.Toolbar.SfToolbarItem { View = toolbarItem.View, Name = toolbarItem.Name };

            // With 2 Start items and no Center items, an index of 1 inserts a Start item at
            // position 1. An index of 2 fails both checks, so an End item is inserted at position
            // 2. The index must not exceed the list's count, because List.Insert rejects a larger
            // index.
            if (i >= 0)
            {
                if (i < startAlignCount)
                {
                    sfToolbarItem.Alignment = ToolbarItemAlignment.Start;
                    items.Insert(i, sfToolbarItem);
                }
                else if (i < centerAlignedCount)
                {
                    sfToolbarItem.Alignment = ToolbarItemAlignment.Center;
                    items.Insert(i, sfToolbarItem);
                }
                else
                {
                    sfToolbarItem.Alignment = ToolbarItemAlignment.End;
                    items.Insert(i, sfToolbarItem);
                }
            }
            else
            {
                // A negative index appends the item at the end with Center alignment.
                sfToolbarItem.Alignment = ToolbarItemAlignment.Center;
                items.Add(sfToolbarItem);
            }
            ScrollableToolbar.Items = new ObservableCollection<Syncfusion.Maui.Toolbar.BaseToolbarItem>(items);
        }

        /// <summary>
        /// To enable or disable print button of the more option toolbar
        /// </summary>
        internal void EnableOrDisablePrintButton(bool isEnabled)
        {
            // Finds the first item named "Print". Nothing happens if there is no such item or if
            // the toolbar has already been disposed.
            var printButton = this.ScrollableToolbar?.Items?.OfType<Syncfusion.Maui.Toolbar.SfToolbarItem>().FirstOrDefault(i => i.Name == "Print")?.View;
            if (printButton != null)
            {
                printButton.IsEnabled = isEnabled;
            }
        }
    }
}
