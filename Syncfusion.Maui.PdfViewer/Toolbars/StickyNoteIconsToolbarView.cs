/*
 * Builds the compact-mode row of seven sticky note icon buttons and applies the tapped icon to a
 * sticky note. If a sticky note annotation is selected, the icon goes on that note; otherwise it
 * becomes the default in the viewer's sticky note settings, and the icon toolbar and more-option
 * layout are then hidden. Each icon view is registered twice, as an SfToolbarItem in
 * ScrollableToolbar and as a ToolbarItem in Items. Gradient overlays created by
 * ScrollableIndicator are shown or hidden from the scroll offset and from Parent and IsVisible
 * changes, mirrored for right-to-left layouts. DisposeItem detaches the handlers and empties and
 * releases the inner toolbars and overlays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Toolbar;
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// A class is implemented for rendering sticky note toolbar ui in compact mode.
    /// </summary>
    internal class StickyNoteIconsToolbarView : Toolbar
    {
        #region Fields

        /// <summary>
        /// Viewer whose colors, settings, selected annotation and grids this toolbar reads and
        /// changes; it is set once in the constructor and is not cleared by DisposeItem.
        /// </summary>
        private SfPdfViewer pdfViewer;

        /// <summary>
        /// A object is defined for scroll indicator that appears at the end of the toolbar when scrolling is done.
        /// </summary>
        internal Grid ScrollableIndicatorEnd;

        /// <summary>
        /// A object is defined for scroll indicator that appears at the start of the toolbar when scrolling is done.
        /// </summary>
        internal Grid ScrollableIndicatorStart;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StickyNoteIconsToolbarView"/> class.
        /// </summary>
        /// <param name="pdfviewer">Instance of <see cref="SfPdfViewer"/>.</param>
        public StickyNoteIconsToolbarView(SfPdfViewer pdfviewer)
        {
            // Name must be set before AddItems runs, because it becomes the AutomationId of
            // ScrollableToolbar and the prefix of every icon's automation id.
            this.Name = "StickyNoteIconsToolbar";
            this.pdfViewer = pdfviewer;
            Dictionary<string, string> stickyNoteIconsItems = new Dictionary<string, string>();
            // Items is created before AddItems so the ToolbarItem wrappers have somewhere to go;
            // AddItems adds through a null-conditional call, so a null collection would silently
            // drop them.
            this.Items = new ToolbarItemCollection(this);
            // Keys become the toolbar item names that StickyNoteIconsToolbar_Tapped compares
            // against, so a renamed key needs the matching branch renamed too; Dictionary.Add
            // throws on a duplicate key.
            stickyNoteIconsItems.Add("Note", ToolbarMaterialFontName.Notes);
            stickyNoteIconsItems.Add("Insert", ToolbarMaterialFontName.Insert);
            stickyNoteIconsItems.Add("Comment", ToolbarMaterialFontName.Comment);
            stickyNoteIconsItems.Add("Key", ToolbarMaterialFontName.Key);
            stickyNoteIconsItems.Add("Help", ToolbarMaterialFontName.Help);
            stickyNoteIconsItems.Add("Paragraph", ToolbarMaterialFontName.Paragraph);
            stickyNoteIconsItems.Add("New Paragraph", ToolbarMaterialFontName.NewParagraph);
            this.AddItems(stickyNoteIconsItems);
            // The three handlers attached here are the same ones DisposeItem detaches, so both
            // places must change together.
            if (this.ScrollableToolbar != null)
            {
                this.ScrollableToolbar.AutomationId = Name;
                // The background color is read once here, so a later change to the viewer's color
                // does not reach this toolbar through this code.
                this.ScrollableToolbar.Background = pdfViewer.MobileToolbarBackgroundColor;
                this.ScrollableToolbar.Tapped += StickyNoteIconsToolbar_Tapped;
                this.ScrollableToolbar.ItemTouchInteraction += this.StickyNoteIconsToolbar_Touch;
                // Property changes drive the scroll indicator visibility when the toolbar is
                // re-parented or shown or hidden.
                this.ScrollableToolbar.PropertyChanged += this.ScrollableToolbar_PropertyChanged;
            }

        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Method to dispose sticky note toolbar item and event handlers.
        /// </summary>
        internal void DisposeItem()
        {
            // The indicators were added to the viewer's toolbar grid by ScrollableIndicator, so
            // they are taken out of that grid before being released below.
            if (this.pdfViewer?.ToolbarGridView != null)
            {
                this.pdfViewer.ToolbarGridView.Children?.Remove(this.ScrollableIndicatorStart);
                this.pdfViewer.ToolbarGridView.Children?.Remove(this.ScrollableIndicatorEnd);
            }
            if (this.ScrollableToolbar != null)
            {
                this.ScrollableToolbar.Tapped -= StickyNoteIconsToolbar_Tapped;
                this.ScrollableToolbar.ItemTouchInteraction -= this.StickyNoteIconsToolbar_Touch;
                this.ScrollableToolbar.PropertyChanged -= this.ScrollableToolbar_PropertyChanged;
                // ScrollChanged is subscribed only in ScrollableIndicator; removing a handler that
                // was never added is a no-op for C# events, so this is harmless if that method
                // never ran.
                this.ScrollableToolbar.ScrollChanged -= ScrollView_ScrollChanged;
            }
            if (this.ScrollableToolbar?.Items != null)
            {
                // Each icon view is detached from its toolbar item before the collection is
                // cleared, so the item no longer holds the view.
                for (int i = 0; i < this.ScrollableToolbar.Items.Count; i++)
                {
                    if (this.ScrollableToolbar.Items[i] is SfToolbarItem item && item.View != null)
                    {
                        item.View = null;
                    }
                }
            }
            // The teardown order is items, children, platform handler, then Dispose. After
            // ScrollableToolbar is nulled, every member here that guards it with a null check or
            // ?. does nothing.
            this.ScrollableToolbar?.Items?.Clear();
            this.ScrollableToolbar?.Children.Clear();
            this.ScrollableToolbar?.Clear();
            this.ScrollableToolbar?.Handler?.DisconnectHandler();
            if (this.ScrollableToolbar != null) this.ScrollableToolbar.Handler = null;
            this.ScrollableToolbar?.Dispose();
            this.ScrollableToolbar = null;
            // FixedToolbar gets the same view detach and clear as the scrollable toolbar, but no
            // handler disconnect or Dispose.
            if (this.FixedToolbar?.Items != null)
            {
                for (int i = 0; i < this.FixedToolbar.Items.Count; i++)
                {
                    if (this.FixedToolbar.Items[i] is SfToolbarItem item && item.View != null)
                    {
                        item.View = null;
                    }
                }
            }
            this.FixedToolbar?.Items?.Clear();
            this.FixedToolbar?.Clear();
            this.FixedToolbar = null;
            // OverlayToolbar is emptied the same way as FixedToolbar.
            if (this.OverlayToolbar?.Items != null)
            {
                for (int i = 0; i < this.OverlayToolbar.Items.Count; i++)
                {
                    if (this.OverlayToolbar.Items[i] is SfToolbarItem item && item.View != null)
                    {
                        item.View = null;
                    }
                }
            }
            this.OverlayToolbar?.Items?.Clear();
            this.OverlayToolbar?.Clear();
            this.OverlayToolbar = null;
            this.FixedToolbarView = null;
            // Once the indicators are null, the scroll and property-changed handlers skip their
            // work because both check the two fields for null.
            this.ScrollableIndicatorEnd?.Children.Clear();
            this.ScrollableIndicatorEnd?.Clear();
            this.ScrollableIndicatorEnd = null;
            this.ScrollableIndicatorStart?.Children.Clear();
            this.ScrollableIndicatorStart?.Clear();
            this.ScrollableIndicatorStart = null;
        }
        #endregion

        #region Private methods


        /// <summary>
        /// Triggered when scrollable toolbar changes are done.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">e.</param>
        private void ScrollableToolbar_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Parent and IsVisible changes are handled; every other property name falls
            // through the switch unchanged.
            switch (e.PropertyName)
            {
                case "Parent":
                case "IsVisible":
                    // In right-to-left layouts the start-side overlay is the one shown, mirroring
                    // the end-side overlay used left-to-right.
                    if (this.pdfViewer.FlowDirection == FlowDirection.RightToLeft)
                    {
                        // Both overlays must already exist; until ScrollableIndicator has created
                        // them, this handler changes nothing.
                        if (this.ScrollableIndicatorEnd != null && this.ScrollableIndicatorStart != null)
                        {
                            // A visible toolbar shows only the start overlay; a hidden or missing
                            // toolbar hides both. This branch does not look at
                            // StickyNoteIconsViewMobile.
                            if (this.ScrollableToolbar != null && this.ScrollableToolbar.IsVisible)
                            {
                                this.ScrollableIndicatorEnd.IsVisible = false;
                                this.ScrollableIndicatorStart.IsVisible = true;
                            }
                            else
                            {
                                this.ScrollableIndicatorEnd.IsVisible = false;
                                this.ScrollableIndicatorStart.IsVisible = false;
                            }
                        }
                    }
                    else
                    {
                        // The left-to-right branch also requires the viewer and its
                        // StickyNoteIconsViewMobile to be present, unlike the right-to-left
                        // branch.
                        if (this.ScrollableIndicatorEnd != null && this.ScrollableIndicatorStart != null && this.pdfViewer != null && pdfViewer.StickyNoteIconsViewMobile != null)
                        {
                            // The end overlay appears only when both this toolbar and
                            // StickyNoteIconsViewMobile are visible; otherwise both overlays are
                            // hidden.
                            if (this.ScrollableToolbar != null && this.ScrollableToolbar.IsVisible && pdfViewer.StickyNoteIconsViewMobile.IsVisible)
                            {
                                this.ScrollableIndicatorEnd.IsVisible = true;
                                this.ScrollableIndicatorStart.IsVisible = false;
                            }
                            else
                            {
                                this.ScrollableIndicatorEnd.IsVisible = false;
                                this.ScrollableIndicatorStart.IsVisible = false;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Method to set keys and values for icons.
        /// </summary>
        /// <param name="ToolbarIconsItems">Dictionary list of collection NoteIcons.</param>
        internal void AddItems(Dictionary<string, string> ToolbarIconsItems)
        {
            // Each pair yields one ToolbarButtonIcon view, shared by the scrollable toolbar item
            // and the ToolbarItem added to Items.
            foreach (KeyValuePair<string, string> icons in ToolbarIconsItems)
            {
                ToolbarButtonIcon icon = new ToolbarButtonIcon(icons.Value, null, null);
                // Every icon is start-aligned, and its Name is the dictionary key, which comes
                // back as e.NewToolbarItem.Name in the tap handler.
                this.ScrollableToolbar?.Items?.Add(new SfToolbarItem() { View = icon, Alignment = ToolbarItemAlignment.Start, Name = icons.Key });
                // The id is the toolbar name joined to the key with no separator, e.g.
                // "StickyNoteIconsToolbar" plus "New Paragraph" gives "StickyNoteIconsToolbarNew
                // Paragraph", space kept.
                string itemName = string.Concat(this.Name, icons.Key);
                icon.AutomationId = itemName;
                SemanticProperties.SetDescription(icon, itemName);
                // The same icon instance is wrapped again here, so both collections refer to one
                // view object.
                ToolbarItem toolbarItem = new ToolbarItem( icon, icons.Key);
                this.Items?.AddExistingItem(toolbarItem);
            }
        }

        /// <summary>
        /// Triggered when the mouse touch ui is changed.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">e.</param>
        private void StickyNoteIconsToolbar_Touch(object sender, ToolbarItemTouchInteractionEventArgs e)
        {
            // Only items whose view is a Border are recolored; any other view type passes through
            // with no change.
            Border? border = e?.ToolbarItem?.View as Border;
            // Pointer-over paints the pressed color, and any other pointer action restores
            // transparency.
            if (border != null && (e?.PointerActions == ToolbarItemPointerActions.PointerOver))
            {
                // A border carrying its own Style keeps its look; only unstyled borders are
                // recolored. If the viewer is null, the background is set to null.
                if ((border as VisualElement)?.Style == null)
                {
                    border.BackgroundColor = pdfViewer?.MobileToolbarIconIsPressedColor;
                }
            }
            else if (border != null)
            {
                if ((border as VisualElement)?.Style == null)
                {
                    border.BackgroundColor = Colors.Transparent;
                }
            }
        }

        private void ScrollableIndicator()
        {
            // The end overlay is 80 by 64, anchored bottom-right, drawn above the toolbar with
            // ZIndex 1 and hidden until a handler shows it.
            this.ScrollableIndicatorEnd = new Grid()
            {
                WidthRequest = 80,
                HeightRequest = 64,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 64),
                ZIndex = 1,
                IsVisible = false,
                Background = new LinearGradientBrush()
                {
                    StartPoint = new Microsoft.Maui.Graphics.Point(0.7d, 0d),
                    EndPoint = new Microsoft.Maui.Graphics.Point(0d, 0d),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop
                        {
                            // The indicator color is read once, when the overlay is built.
                            Color = pdfViewer.ScrollableIndicatorColor,
                            Offset = 0.0f
                        },
                        new GradientStop
                        {
                            Color = Colors.Transparent,
                            Offset = 1.0f
                        }
                    },
                }
            };
            // The start overlay mirrors the end one at the bottom-left. Its gradient runs from x
            // 0.3 to x 1, solid on the left 30 percent and fading toward the right.
            this.ScrollableIndicatorStart = new Grid()
            {
                WidthRequest = 80,
                HeightRequest = 64,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, 64),
                ZIndex = 1,
                IsVisible = false,
                Background = new LinearGradientBrush()
                {

                    StartPoint = new Microsoft.Maui.Graphics.Point(0.3d, 0d),
                    EndPoint = new Microsoft.Maui.Graphics.Point(1d, 0d),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop
                        {
                            Color = pdfViewer.ScrollableIndicatorColor,
                            Offset = 0.0f
                        },
                        new GradientStop
                        {
                            Color = Colors.Transparent,
                            Offset = 1.0f
                        }
                    },
                }
            };
            // Each overlay spans three rows of the grid it joins; with VerticalOptions End and a
            // 64 bottom margin it sits 64 units above the bottom of that span.
            Grid.SetRowSpan(this.ScrollableIndicatorEnd, 3);
            Grid.SetRowSpan(this.ScrollableIndicatorStart, 3);
            // Without both the viewer's toolbar grid and ScrollableToolbar, the overlays are
            // created but never added or wired to scrolling.
            if (this.pdfViewer.ToolbarGridView != null && this.ScrollableToolbar != null)
            {
                this.ScrollableToolbar.ScrollChanged += ScrollView_ScrollChanged;
                this.pdfViewer.ToolbarGridView.Children?.Add(this.ScrollableIndicatorStart);
                this.pdfViewer.ToolbarGridView.Children?.Add(this.ScrollableIndicatorEnd);
            }
        }

        private void ScrollView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only SfInteractiveScrollView senders are handled, and only while both overlays
            // exist.
            if (sender is SfInteractiveScrollView scrolView && this.ScrollableIndicatorEnd != null && this.ScrollableIndicatorStart != null)
            {
                // The end overlay stays visible while more than one unit of content remains past
                // the right edge. With content 500 and viewport 300 the threshold is 199: ScrollX
                // 150 shows it, and 199 hides it.
                if (scrolView.Content != null && (scrolView.Content.Width - scrolView.Width - 1) > e.ScrollX)
                {
                    this.ScrollableIndicatorEnd.IsVisible = true;
                }
                else
                {
                    this.ScrollableIndicatorEnd.IsVisible = false;
                }
                // The start overlay shows once the scroll offset passes 1: ScrollX 0 or 1 hides
                // it, and 2 shows it. Flow direction is not considered here.
                if (e.ScrollX > 1)
                {
                    this.ScrollableIndicatorStart.IsVisible = true;
                }
                else
                {
                    this.ScrollableIndicatorStart.IsVisible = false;
                }
            }
        }


        /// <summary>
        /// Registers a secondary toolbar with the viewer and puts its scrollable part into the
        /// mobile bottom grid; a null argument does nothing.
        /// </summary>
        internal void AddSecondaryToolbarView(SecondaryAnnotationToolbarView secondaryAnnotationToolbarView)
        {
            if (secondaryAnnotationToolbarView != null)
            {
                this.pdfViewer?.Toolbars?.Add(secondaryAnnotationToolbarView);
                this.pdfViewer?.BottomToolbarGridViewMobile?.Children.Add(secondaryAnnotationToolbarView?.ScrollableToolbar);

            }
        }

        /// <summary>
        /// Triggered when the click or touch events are done.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">e.</param>
        private void StickyNoteIconsToolbar_Tapped(object sender, ToolbarTappedEventArgs e)
        {
            // Fires when user clicks sticky note icon items
            string ? toolbarItem = e.NewToolbarItem?.Name;
            // A tap on an item with no name is ignored.
            if (toolbarItem == null)
            {
                return;
            }
            if (e?.NewToolbarItem?.View != null)
            {
                // The tapped view's accessibility text is set to the item name, which is also the
                // dictionary key from the constructor.
                SfPdfViewerExtensions.SetAccessibility(e.NewToolbarItem.View, toolbarItem);
            }
            // Each branch compares the name case-sensitively with a constructor key and follows
            // the same steps with a different StickyNoteIcon value.
            if (toolbarItem.Equals("Note"))
            {
                StickyNoteIcon icon = StickyNoteIcon.Note;
                // A selected sticky note gets the icon directly; with no sticky note selected, the
                // icon becomes the default in AnnotationSettings.
                if (this.pdfViewer.SelectedAnnotation is StickyNoteAnnotation note)
                {
                    note.Icon = icon;
                }
                else
                {
                    this.pdfViewer.AnnotationSettings.StickyNote.Icon = icon;
                }
                // When the hidden toolbar is this view's ScrollableToolbar, the IsVisible change
                // reaches ScrollableToolbar_PropertyChanged, which hides both overlays.
                if (this.pdfViewer.StickyNoteIconsViewMobile != null && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                {
                    this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                }
                // The more-option layout is closed too, so one tap both picks the icon and
                // dismisses the menus.
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
            }
            else if (toolbarItem.Equals("Insert"))
            {
                // Same steps as the Note branch, using StickyNoteIcon.Insert.
                StickyNoteIcon icon = StickyNoteIcon.Insert;
                if (this.pdfViewer.SelectedAnnotation is StickyNoteAnnotation note)
                {
                    note.Icon = icon;
                }
                else
                {
                    this.pdfViewer.AnnotationSettings.StickyNote.Icon = icon;
                }
                if (this.pdfViewer.StickyNoteIconsViewMobile != null && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                {
                    this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                }
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
            }
            else if (toolbarItem.Equals("Comment"))
            {
                StickyNoteIcon icon = StickyNoteIcon.Comment;
                if (this.pdfViewer.SelectedAnnotation is StickyNoteAnnotation note)
                {
                    note.Icon = icon;
                }
                else
                {
                    this.pdfViewer.AnnotationSettings.StickyNote.Icon = icon;
                }
                if (this.pdfViewer.StickyNoteIconsViewMobile != null && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                {
                    this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                }
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
            }
            else if (toolbarItem.Equals("Key"))
            {
                // Same steps as the Note branch, using StickyNoteIcon.Key.
                StickyNoteIcon icon = StickyNoteIcon.Key;
                if (this.pdfViewer.SelectedAnnotation is StickyNoteAnnotation note)
                {
                    note.Icon = icon;
                }
                else
                {
                    this.pdfViewer.AnnotationSettings.StickyNote.Icon = icon;
                }
                if (this.pdfViewer.StickyNoteIconsViewMobile != null && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                {
                    this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                }
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
            }
            else if (toolbarItem.Equals("Help"))
            {
                StickyNoteIcon icon = StickyNoteIcon.Help;
                if (this.pdfViewer.SelectedAnnotation is StickyNoteAnnotation note)
                {
                    note.Icon = icon;
                }
                else
                {
                    this.pdfViewer.AnnotationSettings.StickyNote.Icon = icon;
                }
                if (this.pdfViewer.StickyNoteIconsViewMobile != null && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                {
                    this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                }
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
            }
            else if (toolbarItem.Equals("Paragraph"))
            {
                StickyNoteIcon icon = StickyNoteIcon.Paragraph;
                if (this.pdfViewer.SelectedAnnotation is StickyNoteAnnotation note)
                {
                    note.Icon = icon;
                }
                else
                {
                    this.pdfViewer.AnnotationSettings.StickyNote.Icon = icon;
                }
                if (this.pdfViewer.StickyNoteIconsViewMobile != null && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                {
                    this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                }
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
            }
            else if (toolbarItem.Equals("New Paragraph"))
            {
                // The key "New Paragraph" contains a space, so the comparison must keep it to
                // match the constructor entry.
                StickyNoteIcon icon = StickyNoteIcon.NewParagraph;
                if (this.pdfViewer.SelectedAnnotation is StickyNoteAnnotation note)
                {
                    note.Icon = icon;
                }
                else
                {
                    this.pdfViewer.AnnotationSettings.StickyNote.Icon = icon;
                }
                if (this.pdfViewer.StickyNoteIconsViewMobile != null && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                {
                    this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                }
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
            }
        }

        /// <summary>
        /// Hiding also removes the scrollable toolbar from the viewer's toolbar grid, but showing
        /// does not add it back here.
        /// </summary>
        internal override void ChangeVisibility(bool isVisible)
        {
            if (this.ScrollableToolbar != null) this.ScrollableToolbar.IsVisible = isVisible;
            if (this.pdfViewer?.ToolbarGridView != null)
            {
                if (!isVisible)
                {
                    this.pdfViewer.ToolbarGridView.Children.Remove(this.ScrollableToolbar);
                }
            }
        }

        /// <summary>
        /// Inserts a new SfToolbarItem sharing the given item's view at index i, with its alignment
        /// chosen by the group that i falls in.
        /// </summary>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            if (this.ScrollableToolbar?.Items == null) return;

            // Only SfToolbarItem entries are copied into this list, and the list replaces the
            // whole collection at the end, so other entry types are dropped.
            var items = this.ScrollableToolbar.Items.OfType<SfToolbarItem>().ToList();

            // With seven start items and no center items, i equals 3 gives Start at position 3,
            // and i equals 7 gives End, appended. A value of i above the list count makes
            // List.Insert throw.
            int startCount = items.Count(x => x.Alignment == ToolbarItemAlignment.Start);
            int centerCount = items.Count(x => x.Alignment == ToolbarItemAlignment.Center);
            var newItem = new SfToolbarItem() { View = toolbarItem.View, Name = toolbarItem.Name };
            // A negative index appends the item at the end with Center alignment.
            if (i >= 0)
            {
                if (i < startCount)
                {
                    newItem.Alignment = ToolbarItemAlignment.Start;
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
            // A new ObservableCollection is assigned rather than mutating the old one, so code
            // holding the previous collection instance does not see the added item.
            this.ScrollableToolbar.Items = new System.Collections.ObjectModel.ObservableCollection<BaseToolbarItem>(items);
        }

        #endregion


    }
}
