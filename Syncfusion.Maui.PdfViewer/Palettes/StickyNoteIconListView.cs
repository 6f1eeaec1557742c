/*
 * Builds a vertical dropdown list of the seven sticky note icons and keeps its highlight in step
 * with the PDF viewer's icon choice. The constructor fills the list through AddItems, wires the
 * tap and touch handlers, and then calls UpdateSelection to highlight the current icon. A tap
 * writes the chosen icon either to the selected sticky note annotation or, when none is selected,
 * to the default sticky note settings, and then hides the viewer's dropdown layout. The iconView
 * field is shared by the tap and touch handlers as the view they last colored. DisposeItem unhooks
 * the handlers and releases the toolbars and the viewer reference.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Toolbar;
using System.Collections.ObjectModel;
using Syncfusion.Maui.Core;
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>	 
    /// Represents the layout for list view used for selecting sticky note annotation icon.    
    /// </summary>
    internal class StickyNoteIconListView : Toolbar
    {
        #region Fields

        /// <summary>
        /// Supplies the selected annotation, the sticky note settings and the theme colors.
        /// DisposeItem sets it to null, after which UpdateSelection and both handlers return at
        /// their first check.
        /// </summary>
        private SfPdfViewer? pdfViewer;

        /// <summary>
        /// The view the handlers last colored. Before moving a highlight elsewhere, they reset its
        /// background to transparent so that two items are not left colored.
        /// </summary>
        private View? iconView;

        /// <summary>
        /// Set by AddItems to the wrapper whose icon matches the selected sticky note or, in sticky
        /// note mode, the default icon.
        /// </summary>
        private ToolbarItem? selectedToolbarItem;

        /// <summary>
        /// Holds the wrapper that AddItems created for the icon it is currently adding.
        /// </summary>
        private ToolbarItem? pdfViewerToolbarItem;
        /// <summary>
        /// Localized text for the "Note" icon.
        /// </summary>
        private string noteText = SfPdfViewerResources.GetLocalizedString("Note") ?? "Note";

        /// <summary>
        /// Localized text for the "Insert" icon.
        /// </summary>
        private string insertText = SfPdfViewerResources.GetLocalizedString("Insert") ?? "Insert";

        /// <summary>
        /// Localized text for the "Comment" icon.
        /// </summary>
        private string commentText = SfPdfViewerResources.GetLocalizedString("Comment") ?? "Comment";

        /// <summary>
        /// Localized text for the "Key" icon.
        /// </summary>
        private string keyText = SfPdfViewerResources.GetLocalizedString("Key") ?? "Key";

        /// <summary>
        /// Localized text for the "Help" icon.
        /// </summary>
        private string helpText = SfPdfViewerResources.GetLocalizedString("Help") ?? "Help";

        /// <summary>
        /// Localized text for the "Paragraph" icon.
        /// </summary>
        private string paragraphText = SfPdfViewerResources.GetLocalizedString("Paragraph") ?? "Paragraph";

        /// <summary>
        /// Localized text for the "NewParagraph" icon.
        /// </summary>
        private string newParagraphText = SfPdfViewerResources.GetLocalizedString("NewParagraph") ?? "New Paragraph";
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="StickyNoteIconListView"/> class.
        /// </summary>
        /// <param name="pdfviewer">The PDF viewer whose sticky note icon is chosen.</param>
        public StickyNoteIconListView(SfPdfViewer pdfviewer)
        {
            this.pdfViewer = pdfviewer;
            Name = "StickyNoteIconDropDown";
            // The collection is tied to this instance and must exist before AddItems runs, because
            // AddItems registers each wrapper in it through AddExistingItem.
            Items = new ToolbarItemCollection(this);
            if (ScrollableToolbar != null)
            {
                // Vertical orientation stacks the icons as a dropdown list instead of a horizontal
                // strip.
                ScrollableToolbar.Orientation = ToolbarOrientation.Vertical;
            }
            // Each key serves as both the item name and the StickyNoteIcon member name.
            // UpdateSelection and the tap handler match on these exact strings, so a key that
            // differs from the enum's ToString text would never be highlighted or applied.
            Dictionary<string, (string code, string name)> toolbarIconsItems = new ()
            {
                { "Note", (ToolbarMaterialFontName.Notes, noteText)},
                { "Insert", (ToolbarMaterialFontName.Insert, insertText) },
                { "Comment", (ToolbarMaterialFontName.Comment, commentText) },
                { "Key", (ToolbarMaterialFontName.Key, keyText) },
                { "Help", (ToolbarMaterialFontName.Help, helpText) },
                { "Paragraph", (ToolbarMaterialFontName.Paragraph, paragraphText) },
                { "NewParagraph", (ToolbarMaterialFontName.NewParagraph, newParagraphText) },
            };
            AddItems(toolbarIconsItems);
            if (ScrollableToolbar != null)
            {
                // Each item's automation id is built in AddItems as Name plus its key, for example
                // "StickyNoteIconDropDownHelp".
                ScrollableToolbar.AutomationId = Name;
                ScrollableToolbar.Background = pdfViewer!.StickyNoteIconListViewBackgroundColor;
                ScrollableToolbar.Tapped += Toolbar_Tapped;
                ScrollableToolbar.ItemTouchInteraction += StickyNoteIcon_Touch;
            }
            // Runs after the items exist because it colors their views. It highlights the default
            // icon even outside sticky note mode, resetting every other item to transparent.
            this.UpdateSelection();
        }

        #region Internal Methods

        /// <summary>
        /// Updates the selection state of the stamp icon items in the toolbar.
        /// </summary>
        internal void UpdateSelection()
        {
            if (pdfViewer == null || ScrollableToolbar?.Items == null) return;
            var name = "Note";
            // A selected sticky note takes precedence, so the list shows the icon of the note
            // being edited; otherwise it shows the default for new notes. For example, if the
            // selected note's Icon is Key, the item named "Key" gets the pressed color.
            if (pdfViewer.SelectedAnnotation is StickyNoteAnnotation stickyNote)
            {
                name = stickyNote.Icon.ToString();
            }
            else
            {
                name = pdfViewer.AnnotationSettings.StickyNote.Icon.ToString();
            }
            // Each item with a view is recolored: the matching one gets the pressed color and
            // every other one becomes transparent, which clears any earlier highlight. The
            // iconView field is not moved here.
            foreach (var item in ScrollableToolbar!.Items.OfType<SfToolbarItem>())
            {
                if (item.Name == name && item.View != null)
                {
                    item.View.BackgroundColor = pdfViewer!.StickyNoteIconListViewPressedColor;
                }
                else if (item.View != null)
                {
                    item.View.BackgroundColor = Colors.Transparent;
                }
            }
        }

        /// <summary>
        /// Adds items to the toolbar.
        /// </summary>
        /// <param name="ToolbarIconsItems">Dictionary of toolbar icon names and their corresponding text</param>
        internal void AddItems(Dictionary<string, (string code, string name)> ToolbarIconsItems)
        {
            // In right-to-left flow the text colors and label padding are left at their defaults
            // and the margin is zeroed instead, and the flag passed to ToolbarButtonIcon flips
            // with the direction.
            var isRTL = pdfViewer != null && pdfViewer.FlowDirection == FlowDirection.RightToLeft;
            foreach (KeyValuePair<string, (string code, string name)> item in ToolbarIconsItems)
            {
                var newitems = new ToolbarButtonIcon(item.Value.code, item.Value.name, !isRTL, false, true);
                if (newitems is not null)
                {
                    if (newitems != null && pdfViewer != null)
                    {
                        if (newitems.IconLabel != null && newitems.IconNameLabel != null)
                        {
                            if (pdfViewer != null && !isRTL)
                            {
                                newitems.IconLabel.TextColor = pdfViewer.StickyNoteIconListViewTextColor;
                                newitems.IconNameLabel.TextColor = pdfViewer.StickyNoteIconListViewTextColor;
                                // A left padding of 16 indents the glyph from the list edge in
                                // left-to-right layout.
                                newitems.IconLabel.Padding = new Thickness(16, 0, 0, 0);

                            }
                            else
                            {
                                newitems.Margin = new Thickness(0);
                            }
                        }
                    }
                    // Each icon is registered twice. It is added here as an SfToolbarItem named by
                    // its key, which the tap handler and UpdateSelection read, and it is also
                    // added to Items as a ToolbarItem wrapper below.
                    ScrollableToolbar?.Items?.Add(new SfToolbarItem { View = newitems, Alignment = ToolbarItemAlignment.Start, Name = item.Key });

                    // For example, the key "Note" gives the id "StickyNoteIconDropDownNote".
                    var id = Name + item.Key;
                    newitems.AutomationId = id;
                    pdfViewerToolbarItem = new ToolbarItem(newitems, item.Key);
                    // For the initial highlight, a selected sticky note's icon wins. Otherwise the
                    // default icon is marked only when the viewer is in sticky note annotation
                    // mode, and only such a match sets iconView.
                    if (pdfViewer != null && pdfViewer.SelectedAnnotation is StickyNoteAnnotation stickyNote && stickyNote.Icon.ToString() == item.Key)
                    {
                        selectedToolbarItem = pdfViewerToolbarItem;
                        iconView = newitems;
                        newitems.BackgroundColor = pdfViewer!.StickyNoteIconListViewPressedColor;
                    }
                    else if (pdfViewer != null && pdfViewer.AnnotationMode == AnnotationMode.StickyNote && pdfViewer.AnnotationSettings.StickyNote.Icon.ToString() == item.Key)
                    {
                        selectedToolbarItem = pdfViewerToolbarItem;
                        iconView = newitems;
                        newitems.BackgroundColor = pdfViewer!.StickyNoteIconListViewPressedColor;
                    }
                    Items?.AddExistingItem(pdfViewerToolbarItem);
                }
            }
        }

        /// <summary>
        /// Handles on  tapped event of toolbar item and performs the corresponding actions.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The <see cref="ToolbarTappedEventArgs"/> instance containing the event data.</param>
        private void Toolbar_Tapped(object? sender, ToolbarTappedEventArgs e)
        {
            // The name is the dictionary key given to the item in AddItems, for example
            // "Paragraph".
            var name = e.NewToolbarItem?.Name;
            if (name == null || pdfViewer == null) return;
            if (e?.NewToolbarItem?.View != null)
            {
                // Passes the key to SetAccessibility on the tapped view.
                e.NewToolbarItem.View.SetAccessibility(name);
            }
            // A selected sticky note is changed in place and the default settings are not touched,
            // so notes created later keep the previous default icon.
            if (pdfViewer.SelectedAnnotation is StickyNoteAnnotation selectedStickyNote)
            {
                // A name outside the seven keys matches no case and leaves the icon unchanged, but
                // the highlight below still moves to the tapped view.
                switch (name)
                {
                    case "Note":
                        selectedStickyNote.Icon = StickyNoteIcon.Note;
                        break;
                    case "Insert":
                        selectedStickyNote.Icon = StickyNoteIcon.Insert;
                        break;
                    case "Comment":
                        selectedStickyNote.Icon = StickyNoteIcon.Comment;
                        break;
                    case "Key":
                        selectedStickyNote.Icon = StickyNoteIcon.Key;
                        break;
                    case "Help":
                        selectedStickyNote.Icon = StickyNoteIcon.Help;
                        break;
                    case "Paragraph":
                        selectedStickyNote.Icon = StickyNoteIcon.Paragraph;
                        break;
                    case "NewParagraph":
                        selectedStickyNote.Icon = StickyNoteIcon.NewParagraph;
                        break;

                }
                // The old view is cleared before iconView is reassigned, so only the tapped item
                // keeps the pressed color.
                if (e?.NewToolbarItem?.View != null)
                {
                    if (iconView != null)
                        iconView.BackgroundColor = Colors.Transparent;
                    iconView = e.NewToolbarItem.View;
                    iconView.BackgroundColor = pdfViewer!.StickyNoteIconListViewPressedColor;
                }
            }
            else
            {
                // With no sticky note selected, only the default icon for notes created later
                // changes.
                switch (name)
                {
                    case "Note":
                        pdfViewer.AnnotationSettings.StickyNote.Icon = StickyNoteIcon.Note;
                        break;
                    case "Insert":
                        pdfViewer.AnnotationSettings.StickyNote.Icon = StickyNoteIcon.Insert;
                        break;
                    case "Comment":
                        pdfViewer.AnnotationSettings.StickyNote.Icon = StickyNoteIcon.Comment;
                        break;
                    case "Key":
                        pdfViewer.AnnotationSettings.StickyNote.Icon = StickyNoteIcon.Key;
                        break;
                    case "Help":
                        pdfViewer.AnnotationSettings.StickyNote.Icon = StickyNoteIcon.Help;
                        break;
                    case "Paragraph":
                        pdfViewer.AnnotationSettings.StickyNote.Icon = StickyNoteIcon.Paragraph;
                        break;
                    case "NewParagraph":
                        pdfViewer.AnnotationSettings.StickyNote.Icon = StickyNoteIcon.NewParagraph;
                        break;
                }
                if (e?.NewToolbarItem?.View != null)
                {
                    if (iconView != null)
                        iconView.BackgroundColor = Colors.Transparent;
                    iconView = e.NewToolbarItem.View;
                    iconView.BackgroundColor = pdfViewer!.StickyNoteIconListViewPressedColor;
                }
            }
            // Hides the dropdown container after every tap that passes the early guard, including
            // one that changed no icon.
            if (pdfViewer!.StickyNoteIconListViewLayout != null)
                pdfViewer.StickyNoteIconListViewLayout.IsVisible = false;
        }

        /// <summary>
        /// Handles on touch events of toolbar item and performs the corresponding actions.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The <see cref="ToolbarItemTouchInteractionEventArgs"/> instance containing the event data.</param>
        private void StickyNoteIcon_Touch(object? sender, ToolbarItemTouchInteractionEventArgs? e)
        {
            if (pdfViewer == null) return;
            // If the event targets the view already tracked, that view first gets a fixed
            // translucent color; any other tracked view is reset to transparent before tracking
            // moves to the new target.
            if (iconView != null && iconView.Equals(e?.ToolbarItem?.View) && iconView.IsEnabled)
            {
                iconView.BackgroundColor = Color.FromRgba(73, 69, 79, 20);
            }
            else if (iconView != null)
            {

                iconView.BackgroundColor = Colors.Transparent;
            }
            // From here iconView follows the pointer, so after a hover it refers to the hovered
            // item. The next tap then clears that view rather than the previously selected one.
            iconView = e?.ToolbarItem?.View;
            //Touch down 
            if (iconView != null && e != null && e.PointerActions == ToolbarItemPointerActions.PointerPressed && pdfViewer != null && iconView.IsEnabled)
            {
                iconView.BackgroundColor = pdfViewer.StickyNoteIconListViewPressedColor;
            }
            // Touch hover
            else if (iconView != null && (e != null && e.PointerActions == ToolbarItemPointerActions.PointerOver || e != null && e.PointerActions == ToolbarItemPointerActions.PointerEntered) && pdfViewer != null && iconView.IsEnabled)
            {
                iconView.BackgroundColor = pdfViewer.StickyNoteIconListViewHoverColor;
            }

            // Touch up 
            else if (iconView != null && (e != null && e.PointerActions == ToolbarItemPointerActions.PointerExited))
            {
                // Exiting resets the view to transparent even when it is the item showing the
                // current selection.
                iconView.BackgroundColor = Colors.Transparent;
            }
        }

        #endregion

        #region Internal Overridden Methods

        /// <summary>
        /// Disposes the toolbar items
        /// </summary>
        internal void DisposeItem()
        {
            if (ScrollableToolbar != null)
            {
                // The handlers are unhooked before the toolbar reference is dropped, so the
                // toolbar's events no longer point back at this instance.
                ScrollableToolbar.Tapped -= Toolbar_Tapped;
                ScrollableToolbar.ItemTouchInteraction -= StickyNoteIcon_Touch;
            }
            if (ScrollableToolbar?.Items != null)
            {
                // Each item's View is detached before the collections are cleared, separating the
                // icon views from their toolbar items.
                for (var i = 0; i < ScrollableToolbar.Items.Count; i++)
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
            // The platform handler is disconnected before Dispose and before the field is set to
            // null.
            ScrollableToolbar?.Handler?.DisconnectHandler();
            ScrollableToolbar?.Dispose();
            ScrollableToolbar = null;
            if (FixedToolbar?.Items != null)
            {
                for (var i = 0; i < FixedToolbar.Items.Count; i++)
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
                for (var i = 0; i < OverlayToolbar.Items.Count; i++)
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
            iconView = null;
            // Removes wrappers one at a time from the front until none remain, then clears the
            // list and drops the collection itself.
            while (Items?.toolbarItems?.Count > 0)
            {
                var item = Items.toolbarItems[0];
                Items?.toolbarItems.Remove(item);
            }
            Items?.toolbarItems.Clear();
            Items = null;
            Name = null;
            // With the viewer reference gone, UpdateSelection, Toolbar_Tapped and
            // StickyNoteIcon_Touch all return at their first check.
            pdfViewer = null;
        }

        /// <summary>
        /// used to change the visibility of the containers.
        /// </summary>
        /// <param name="isVisible">Whether the containers should be visible.</param>
        internal override void ChangeVisibility(bool isVisible)
        {
        }

        /// <summary>
        /// Adds a toolbar item in the view model at the specified index.
        /// </summary>
        /// <param name="toolbarItem">The item to be added in the view model.</param>
        /// <param name="i">The zero-based index of where to insert the toolbar item in the viewmodel.</param>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            // Does nothing after DisposeItem or before the scrollable items exist.
            if (ScrollableToolbar?.Items == null) return;

            // Calculate before conversion
            var toolbarItems = ScrollableToolbar.Items.OfType<SfToolbarItem>().ToList();
            // The counts come from the existing items before insertion and decide which alignment
            // group the index falls into. For example, with 7 Start items and 0 Middle items, i =
            // 3 gives Start at position 3, and i = 7 fails both tests and gives End at position 7.
            var startCount = toolbarItems.Count(x => x.Alignment == ToolbarItemAlignment.Start);
            var middleCount = toolbarItems.Count(x => x.Alignment == ToolbarItemAlignment.Middle);

            // The new item carries only the view and the name; its alignment is chosen below from
            // the index.
            var sfToolbarItem = new SfToolbarItem { View = toolbarItem.View, Name = toolbarItem.Name };

            // A negative index does not insert by position; the item is appended as Middle.
            if (i >= 0)
            {
                if (i < startCount)
                {
                    sfToolbarItem.Alignment = ToolbarItemAlignment.Start;
                    // List.Insert throws ArgumentOutOfRangeException when i is greater than the
                    // current item count, so callers must keep i within that count.
                    toolbarItems.Insert(i, sfToolbarItem);
                }
                else if (i < startCount + middleCount)
                {
                    sfToolbarItem.Alignment = ToolbarItemAlignment.Middle;
                    toolbarItems.Insert(i, sfToolbarItem);
                }
                else
                {
                    sfToolbarItem.Alignment = ToolbarItemAlignment.End;
                    toolbarItems.Insert(i, sfToolbarItem);
                }
            }
            else
            {
                sfToolbarItem.Alignment = ToolbarItemAlignment.Middle;
                toolbarItems.Add(sfToolbarItem);
            }

            // Replaces the whole collection instead of inserting into it, so the toolbar receives
            // the reordered list in one assignment. Because the list was built with OfType, any
            // entries that are not SfToolbarItem are dropped by this replacement.
            ScrollableToolbar.Items = new ObservableCollection<BaseToolbarItem>(toolbarItems);
        }
        #endregion
    }
}
