/*
 * Builds the desktop top toolbar of the PDF viewer. The constructor passes three name-to-glyph
 * maps through AddItems, which creates one view per entry, puts it in the start, center or end
 * group of the scrollable toolbar, keeps references to icons that other methods toggle, and
 * mirrors each view into Items. Taps on the toolbar are dispatched by item name in
 * TopToolbar_Tapped, which opens or toggles popups hosted as children of the viewer and positions
 * them from the tapped icon's bounds; Icon_PropertyChanged moves any popup that is still open. The
 * page number entry follows the viewer's PageNumber and is checked when editing completes. Every
 * icon starts disabled until EnablePrimaryToolbarIcons runs, and DisposeItem unhooks all handlers
 * and drops all references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Toolbar;
using Thickness = Microsoft.Maui.Thickness;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Provides toolbar for PDF Viewer with Primary Toolbar view.
    /// </summary>
    internal class PrimaryToolbarViewDesktop : Toolbar
    {
        #region Fields

        /// <summary>
        /// Represents the instance of SfPdfViewer.
        /// </summary>
        private SfPdfViewer? pdfViewer;

        /// <summary>
        /// Represents the instance of iconView.
        /// </summary>
        private View? iconView;

        /// <summary>
        /// String value for undo.
        /// </summary>
        private string? undoText = "Undo";

        /// <summary>
        /// String value for redo.
        /// </summary>
        private string? redoText = "Redo";

        /// <summary>
        /// String value for previous page.
        /// </summary>
        private string? previousPageText = "Previous page";

        /// <summary>
        /// String value for next page.
        /// </summary>
        private string? nextPageText = "Next page";

        /// <summary>
        /// String value for page number entry.
        /// </summary>
        private string? pageNumberEntryText = "Page number entry";

        /// <summary>
        /// String value for PageCount.
        /// </summary>
        private string? pageCountText = "Page count";

        /// <summary>
        /// String value for zoom.
        /// </summary>
        private string? zoomModeText = "Zoom mode";

        /// <summary>
        /// String value for annotations.
        /// </summary>
        private string? annotationsText = "Annotations";

        /// <summary>
        /// String value for print.
        /// </summary>
        private string? printText = "Print";

        /// <summary>
        /// String value for bookmark.
        /// </summary>
        private string? outlineText = "Outline";

        /// <summary>
        /// String value for search.
        /// </summary>
        private string? searchText = "Search";

        /// <summary>
        /// String value for page layout mode.
        /// </summary>
        private string? pageLayoutModeText = "Page layout mode";

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the page number entry.
        /// </summary>
        internal CustomizedEntry? PageEntry { get; set; }

        /// <summary>
        /// Gets or sets the undo toolbar item.
        /// </summary>
        internal SfToolbarItem? UndoView { get; set; }

        /// <summary>
        /// Gets or sets the redo toolbar item.
        /// </summary>
        internal SfToolbarItem? RedoView { get; set; }

        /// <summary>
        /// Gets or sets the previous page icon.
        /// </summary>
        internal View? PreviousPage { get; set; }

        /// <summary>
        /// Gets or sets the next page icon.
        /// </summary>
        internal View? NextPage { get; set; }

        /// <summary>
        /// Gets or sets the search icon.
        /// </summary>
        internal View? Search { get; set; }

        /// <summary>
        /// Gets or sets the outline icon.
        /// </summary>
        internal View? Bookmark { get; set; }

        /// <summary>
        /// Gets or sets the page layout mode icon.
        /// </summary>
        internal View? PageViewMode { get; set; }

        /// <summary>
        /// Gets or sets the annotations icon.
        /// </summary>
        internal View? AnnotationIcon { get; set; }

        /// <summary>
        /// Gets or sets the print icon.
        /// </summary>
        internal View? Print { get; set; }

        /// <summary>
        /// Gets or sets the zoom in icon.
        /// </summary>
        internal View? ZoomIn { get; set; }

        /// <summary>
        /// Gets or sets the zoom out icon.
        /// </summary>
        internal View? ZoomOut { get; set; }

        /// <summary>
        /// Gets or sets the select toolbar item.
        /// </summary>
        internal SfToolbarItem? SelectView { get; set; }

        /// <summary>
        /// Gets or sets the eraser toolbar item.
        /// </summary>
        internal SfToolbarItem? EraserView { get; set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PrimaryToolbarViewDesktop"/> class.
        /// </summary>
        /// <param name="pdfviewer">PDF viewer.</param>
        internal PrimaryToolbarViewDesktop(SfPdfViewer? pdfviewer)
        {
            // Name is the prefix of every item's AutomationId and semantic description built in
            // AddItems, so it must be set before any item is added; for example "PrimaryToolbar"
            // plus the key "Print" gives "PrimaryToolbarPrint".
            this.Name = "PrimaryToolbar";
            this.pdfViewer = pdfviewer;
            // The viewer must not be null, since it is dereferenced here; the handler checks
            // PageEntry for null, so property changes raised before the entry exists do nothing,
            // and DisposeItem removes this subscription.
            pdfviewer!.PropertyChanged += this.Pdfviewer_PropertyChanged;
            // Items must exist before the AddItems calls, because AddItems mirrors each new view
            // into it through AddExistingItem.
            this.Items = new ToolbarItemCollection(this);
            // Leading group. Each key is the display name that becomes the item's Name and is
            // later matched in TopToolbar_Tapped; each value is the glyph for the icon button.
            Dictionary<string, string> toolbarIconsItems = new()
            {
                { undoText, ToolbarMaterialFontName.Undo },
                { redoText, ToolbarMaterialFontName.Redo }
            };
            // isLeadingItems true gives these items Start alignment, and AddItems hides undo and
            // redo and keeps their items in UndoView and RedoView.
            this.AddItems(toolbarIconsItems, true, false);

            // Center group. The value, not the key, picks the kind of view: "Separator",
            // "PageEntry", "PageCountSeparator" and "PageCount" are markers, and the rest are
            // glyphs. Separator entries need distinct keys such as "ZoomIconSeparator" because
            // dictionary keys must be unique even though the value "Separator" repeats.
            Dictionary<string, string> toolbarIconsItems1 = new()
            {
                { previousPageText, ToolbarMaterialFontName.PreviousPage },
                { nextPageText, ToolbarMaterialFontName.NextPage },
                { pageNumberEntryText, "PageEntry" },
                { "PageCountSeparator", "PageCountSeparator" },
                { pageCountText, "PageCount" },
                { "ZoomIconSeparator", "Separator" },
                { zoomModeText, "ZoomPercentage" },
                { "AnnotationSeparator", "Separator" },
                { annotationsText, ToolbarMaterialFontName.Annotation }
            };

            // Neither flag is set, so these nine entries get Center alignment, and the annotations
            // icon is kept in AnnotationIcon.
            this.AddItems(toolbarIconsItems1, false, false);

            // Trailing group. AddItems keeps the print, outline, search and page layout icons in
            // Print, Bookmark, Search and PageViewMode.
            Dictionary<string, string> toolbarIconsItems2 = new()
            {
                { printText, ToolbarMaterialFontName.Print },
                { "PrintSeparator", "Separator" },
                { outlineText, ToolbarMaterialFontName.Bookmark },
                { searchText, ToolbarMaterialFontName.Search },
                { "MoreOptionSeparator", "Separator" },
                { pageLayoutModeText, ToolbarMaterialFontName.PageSettings }
            };

            // isTrailing true gives these six entries End alignment.
            this.AddItems(toolbarIconsItems2, false, true);
            // The tap, pointer and long-press handlers are attached once here. DisposeItem
            // detaches the same three.
            if (this.ScrollableToolbar != null)
            {
                this.ScrollableToolbar.AutomationId = this.Name;
                // The background comes from the viewer when the toolbar is built; this line alone
                // does not update it if the viewer's color changes later.
                this.ScrollableToolbar.Background = pdfViewer.ToolbarDesktopBackgroundColor;
                this.ScrollableToolbar.Tapped += this.TopToolbar_Tapped;
                this.ScrollableToolbar.ItemTouchInteraction += this.TopToolbar_Touch;
                this.ScrollableToolbar.ItemLongPressed += this.TopToolbar_LongPressed;
            }

            // Every item view starts with IsEnabled false. The "/" label, the page count label and
            // the entry layout define a Disabled visual state, so they also drop to opacity 0.5.
            this.DisablePrimaryToolbarIcons();
        }

        /// <summary>
        /// Invokes while any properties get changed in PDF viewer.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Property changed event arguments.</param>
        private void Pdfviewer_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Runs for any viewer property change, but only refills the entry when its text is
            // exactly empty, so a number the user is typing is not overwritten; a cleared entry
            // shows, for example, "3" once the next change arrives while page 3 is current.
            if (this.pdfViewer != null && this.PageEntry != null && this.PageEntry.Text == string.Empty)
            {
                // The update runs on the viewer's dispatcher, and the lambda checks both fields
                // again because DisposeItem can null them before it runs.
                DispatcherUtils.Dispatch(this.pdfViewer, () =>
                {
                     if (this.pdfViewer != null && this.PageEntry != null)
                         this.PageEntry!.Text = this.pdfViewer.PageNumber.ToString();
                });
            }
        }

        /// <summary>
        /// Method to enable print button.
        /// </summary>
        internal void EnablePrintButton()
        {
            // Print is disabled by TopToolbar_Tapped when printing starts, and this turns it back
            // on through the viewer's dispatcher; it does nothing once DisposeItem has cleared
            // Print.
            if (this.pdfViewer != null && this.Print != null)
            {
                DispatcherUtils.Dispatch(this.pdfViewer, () => this.Print.IsEnabled = true);
            }
        }

        /// <summary>
        /// Method to update the page entry with current page number.
        /// </summary>
        internal void UpdatePageEntry()
        {
            // Unlike Pdfviewer_PropertyChanged, this overwrites the entry whatever it currently
            // holds, so text being typed is replaced with the current page number.
            if (this.pdfViewer != null && this.PageEntry != null)
            {
                DispatcherUtils.Dispatch(this.pdfViewer, () =>
                {
                     if (this.pdfViewer != null && this.PageEntry != null)
                         this.PageEntry!.Text = this.pdfViewer.PageNumber.ToString();
                });
            }
        }

        /// <summary>
        /// Method to dispose the toolbar items.
        /// </summary>
        internal void DisposeItem()
        {
            // Handlers are detached first so that no tap or pointer event reaches this toolbar
            // while its items are being torn down.
            if (this.ScrollableToolbar != null)
            {
                this.ScrollableToolbar.Tapped -= this.TopToolbar_Tapped;
                this.ScrollableToolbar.ItemTouchInteraction -= this.TopToolbar_Touch;
                this.ScrollableToolbar.ItemLongPressed -= this.TopToolbar_LongPressed;
            }

            // These two handlers are attached in PageEntryLayout.
            if (this.PageEntry != null)
            {
                this.PageEntry.TextChanged -= this.PageEntry_TextChanged;
                this.PageEntry.Completed -= this.PageEntry_Completed;
            }

            // Without this the viewer's PropertyChanged delegate would keep a reference to this
            // toolbar after disposal.
            if (this.pdfViewer != null)
                this.pdfViewer.PropertyChanged -= this.Pdfviewer_PropertyChanged;

            // Clear individual toolbar items
            if (this.ScrollableToolbar?.Items != null)
            {
                // Each item's View is cleared before the collection is emptied, so no
                // SfToolbarItem still refers to the icon views.
                for (int i = 0; i < (this.ScrollableToolbar.Items.Count); i++)
                {
                    if (this.ScrollableToolbar.Items[i] is SfToolbarItem newItem && newItem.View != null)
                    {
                        newItem.View = null;
                    }
                }
            }

            // The scrollable toolbar is emptied, cleared, disconnected from its platform handler
            // and disposed, in that order, before the reference is dropped.
            this.ScrollableToolbar?.Items?.Clear();
            this.ScrollableToolbar?.Children.Clear();
            this.ScrollableToolbar?.Clear();
            this.ScrollableToolbar?.Handler?.DisconnectHandler();
            this.ScrollableToolbar?.Dispose();
            this.ScrollableToolbar = null;

            // The fixed toolbar follows the same pattern of clearing item views and then the
            // items, but it is not disconnected or disposed here.
            if (this.FixedToolbar?.Items != null)
            {
                for (int i = 0; i < (this.FixedToolbar.Items.Count); i++)
                {
                    if (this.FixedToolbar.Items[i] is SfToolbarItem newItem && newItem.View != null)
                    {
                        newItem.View = null;
                    }
                }
            }

            this.FixedToolbar?.Items?.Clear();
            this.FixedToolbar?.Clear();
            this.FixedToolbar = null;

            // Same clearing pattern for the overlay toolbar.
            if (this.OverlayToolbar?.Items != null)
            {
                for (int i = 0; i < (this.OverlayToolbar.Items.Count); i++)
                {
                    if (this.OverlayToolbar.Items[i] is SfToolbarItem newItem && newItem.View != null)
                    {
                        newItem.View = null;
                    }
                }
            }

            this.OverlayToolbar?.Items?.Clear();
            this.OverlayToolbar?.Clear();
            this.OverlayToolbar = null;
            this.FixedToolbarView = null;

            // iconView is the icon last touched in TopToolbar_Touch; clearing it stops that method
            // resetting the background of a dropped view.
            this.iconView = null;
            this.UndoView = null;
            this.RedoView = null;
            this.SelectView = null;
            this.EraserView = null;

            // With these references null, UpdatePageEntry, EnablePrintButton and UnfocusPageEntry
            // do nothing, because each checks its field first.
            this.PageEntry = null;
            this.PreviousPage = null;
            this.NextPage = null;
            this.Search = null;
            this.Bookmark = null;
            this.PageViewMode = null;
            this.AnnotationIcon = null;
            this.Print = null;
            this.ZoomIn = null;
            this.ZoomOut = null;

            // Clear the toolbar items collection
            for (int i = 0; i < (this.Items?.toolbarItems?.Count ?? 0); i++)
            {
                var itemToRemove = this.Items.toolbarItems[i];
                this.Items?.toolbarItems.Remove(itemToRemove);
            }
            this.Items?.toolbarItems.Clear();
            // With Items and pdfViewer both null, a later AddItems call returns at its first entry
            // without adding anything.
            this.Items = null;
            this.Name = null;
            this.pdfViewer = null;
        }

        /// <summary>
        /// Method to add items in toolbar.
        /// </summary>
        /// <param name="ToolbarIconsItems">Toolbar icons name.</param>
        /// <param name="isLeadingItems">Append icons to leading item icons in the toolbar.</param>
        /// <param name="isTrailing">Append icons to trailing item icons in the toolbar.</param>
        internal void AddItems(Dictionary<string, string> ToolbarIconsItems, bool isLeadingItems, bool isTrailing)
        {
            // Each entry yields one view, one SfToolbarItem in the scrollable toolbar and one
            // ToolbarItem in Items.
            foreach (KeyValuePair<string, string> icon in ToolbarIconsItems)
            {
                // Without a viewer the method returns, so no entry of the map is added, not only
                // the current one.
                if (this.pdfViewer == null)
                {
                    return;
                }

                View toolbarView;
                // The value is checked for "Separator" first, then the key for zoom, then the
                // value markers, then the keys for previous and next page; anything else becomes a
                // plain icon button. For example ("ZoomIconSeparator", "Separator") yields a
                // SeparatorView inset 16 above and below.
                if (icon.Value.Equals("Separator"))
                {
                    toolbarView = new SeparatorView(true);
                    if (toolbarView is SeparatorView separatorView)
                        separatorView.Color = this.pdfViewer!.PrimaryToolbarViewDesktopSeparatorColor;
                    toolbarView.Margin = new Thickness(
                        0,
                        16,
                        0,
                        16);
                }
                else if (icon.Key.Equals(this.zoomModeText))
                {
                    // The zoom item is a dropdown icon whose label is bound to the viewer's
                    // ZoomFactor through ZoomFactorPercentageConverter, so the shown percentage
                    // follows every zoom change without any handler here.
                    toolbarView = new ToolbarIconWithDropdownforZoomPercentage(icon.Value);
                    if (toolbarView is ToolbarIconWithDropdownforZoomPercentage zoomPercentage)
                    {
                        var converter = new ZoomFactorPercentageConverter();
                        zoomPercentage.TextLabel.SetBinding(
                            Label.TextProperty,
                            BindingHelper.CreateBinding<SfPdfViewer, double>(
                            nameof(SfPdfViewer.ZoomFactor),
                            pdfViewer => pdfViewer.ZoomFactor,
                            converter: converter,
                            source: this.pdfViewer));
                    }
                }
                else if (icon.Value.Equals("PageEntry"))
                {
                    // PageEntryLayout also creates PageEntry and wires its handlers, so PageEntry
                    // stays null until this entry has been processed.
                    toolbarView = this.PageEntryLayout();
                }
                else if (icon.Value.Equals("PageCountSeparator"))
                {
                    // The "/" label sits between the page entry and the page count; the 4 side
                    // margins keep it close to both.
                    toolbarView = new Label()
                    {
                        Margin = new Thickness(4, 16, 4, 16),
                        TextColor = this.pdfViewer!.ToolbarDesktopTextColor,
                        FontSize = 16,
                        FontAutoScalingEnabled = false,
                        FontFamily = "MauiMaterialAssets",
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        Text = "/"
                    };
                    // The VisualStateManager looks for the "CommonStates" group with "Normal" and
                    // "Disabled" states; Disabled sets opacity 0.5 so the label dims when
                    // DisablePrimaryToolbarIcons sets IsEnabled false, and Normal restores 1.
                    var viewStates = new VisualStateGroup
                    {
                        Name = "CommonStates"
                    };

                    var normalState = new VisualState
                    {
                        Name = "Normal"
                    };

                    normalState.Setters.Add(new Setter
                    {
                        Property = VisualElement.OpacityProperty,
                        Value = 1
                    });

                    var disabledState = new VisualState
                    {
                        Name = "Disabled"
                    };

                    disabledState.Setters.Add(new Setter
                    {
                        Property = VisualElement.OpacityProperty,
                        Value = 0.5
                    });

                    viewStates.States.Add(normalState);
                    viewStates.States.Add(disabledState);

                    VisualStateManager.SetVisualStateGroups(toolbarView, new VisualStateGroupList { viewStates });
                }
                else if (icon.Value.Equals("PageCount"))
                {
                    // The page count label has a right margin of 16 to leave space before the zoom
                    // separator.
                    toolbarView = new Label()
                    {
                        Margin = new Thickness(0, 16, 16, 16),
                        TextColor = this.pdfViewer!.ToolbarDesktopTextColor,
                        FontSize = 16,
                        FontAutoScalingEnabled = false,
                        FontFamily = "MauiMaterialAssets",
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                    };

                    // The text is bound to the viewer's PageCount, so after a 12-page document
                    // loads the label reads "12", giving "3 / 12" with the entry.
                    toolbarView.SetBinding(
                        Label.TextProperty,
                        BindingHelper.CreateBinding<SfPdfViewer, int>(
                        nameof(SfPdfViewer.PageCount),
                        pdfViewer => pdfViewer.PageCount,
                        source: this.pdfViewer));
                    // Same Normal and Disabled opacity states as the "/" label, so the count dims
                    // with the rest of the toolbar.
                    var viewStates = new VisualStateGroup
                    {
                        Name = "CommonStates"
                    };

                    var normalState = new VisualState
                    {
                        Name = "Normal"
                    };

                    normalState.Setters.Add(new Setter
                    {
                        Property = VisualElement.OpacityProperty,
                        Value = 1
                    });

                    var disabledState = new VisualState
                    {
                        Name = "Disabled"
                    };

                    disabledState.Setters.Add(new Setter
                    {
                        Property = VisualElement.OpacityProperty,
                        Value = 0.5
                    });

                    viewStates.States.Add(normalState);
                    viewStates.States.Add(disabledState);

                    VisualStateManager.SetVisualStateGroups(toolbarView, new VisualStateGroupList { viewStates });
                }
                else if (icon.Key.Equals(this.previousPageText))
                {
                    // Previous page is the first center item, and its 140 left margin leaves space
                    // between it and whatever precedes it; the view is kept in PreviousPage.
                    toolbarView = new ToolbarButtonIcon(icon.Value);
                    this.PreviousPage = toolbarView;
                    toolbarView.Margin = new Thickness(
                        140,
                        8,
                        4,
                        8);
                }
                else if (icon.Key.Equals(this.nextPageText))
                {
                    // The next page view is kept in NextPage, with the same 4 and 8 spacing as the
                    // other icon buttons.
                    toolbarView = new ToolbarButtonIcon(icon.Value);
                    this.NextPage = toolbarView;
                    toolbarView.Margin = new Thickness(
                        4,
                        8,
                        4,
                        8);
                }
                else
                {
                    // Default branch for the remaining glyph entries: undo, redo, annotations,
                    // print, outline, search and page layout.
                    toolbarView = new ToolbarButtonIcon(icon.Value);
                    toolbarView.Margin = new Thickness(
                        4,
                        8,
                        4,
                        8);
                }

                // Every created view reports its property changes, including position and size
                // changes after layout, to Icon_PropertyChanged, which moves any popup that is
                // open.
                toolbarView.PropertyChanged += this.Icon_PropertyChanged;
                // Without a scrollable toolbar the view is created and subscribed but not added
                // anywhere, and not mirrored into Items.
                if (this.ScrollableToolbar != null)
                {
                    if (isLeadingItems)
                    {
                        this.ScrollableToolbar.Items?.Add(new SfToolbarItem()
                        {
                            View = toolbarView,
                            Alignment = ToolbarItemAlignment.Start,
                            Name = icon.Key
                        });
                        // Undo and redo start hidden. The item just added is the last one in the
                        // collection, so index Count - 1 picks it for UndoView or RedoView.
                        if (icon.Key.Equals(this.undoText))
                        {
                            toolbarView.IsVisible = false;
                            this.UndoView = (SfToolbarItem)this.ScrollableToolbar?.Items?[this.ScrollableToolbar.Items.Count - 1];
                        }

                        if (icon.Key.Equals(this.redoText))
                        {
                            toolbarView.IsVisible = false;

                            this.RedoView = (SfToolbarItem)this.ScrollableToolbar?.Items?[this.ScrollableToolbar.Items.Count - 1];
                        }

                        if (icon.Key.Equals("FileSeparator"))
                        {
                            toolbarView.IsVisible = false;
                        }
                    }
                    else if (isTrailing)
                    {
                        // These icon references are kept before the item is added. Print is the
                        // one TopToolbar_Tapped disables and EnablePrintButton re-enables.
                        if (icon.Key.Equals(this.searchText))
                        {
                            this.Search = toolbarView;
                        }

                        if (icon.Key.Equals(this.pageLayoutModeText))
                        {
                            this.PageViewMode = toolbarView;
                        }

                        if (icon.Key.Equals(this.outlineText))
                        {
                            this.Bookmark = toolbarView;
                        }

                        if (icon.Key.Equals(this.printText))
                        {
                            this.Print = toolbarView;
                        }

                        // End alignment places the trailing group at the far end of the toolbar.
                        this.ScrollableToolbar.Items?.Add(new SfToolbarItem()
                        {
                            View = toolbarView,
                            Alignment = ToolbarItemAlignment.End,
                            Name = icon.Key
                        });
                    }
                    else
                    {
                        // Annotations is the only center entry whose view is kept in a property
                        // here, AnnotationIcon; previous and next page were stored when their
                        // views were made.
                        if (icon.Key.Equals(this.annotationsText))
                        {
                            this.AnnotationIcon = toolbarView;
                        }

                        this.ScrollableToolbar.Items?.Add(new SfToolbarItem()
                        {
                            View = toolbarView,
                            Alignment = ToolbarItemAlignment.Center,
                            Name = icon.Key
                        });
                    }


                    // For example the search icon gets AutomationId and semantic description
                    // "PrimaryToolbarSearch".
                    toolbarView.AutomationId = this.Name + icon.Key;
                    SemanticProperties.SetDescription(toolbarView, this.Name + icon.Key);

                    // The same view object is wrapped again in a ToolbarItem and added to Items,
                    // so Items and the scrollable toolbar share each view.
                    var item2 = new ToolbarItem(toolbarView, icon.Key);
                    this.Items?.AddExistingItem(item2);
                }
            }
        }

        /// <summary>
        /// Method to handle the property changed event
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Property changed event arguments.</param>
        private void Icon_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // In right-to-left flow each popup's horizontal offset is measured from the toolbar's
            // right edge instead of from its left edge.
            bool isRtl = this.pdfViewer != null && this.pdfViewer.FlowDirection == FlowDirection.RightToLeft;

            // Each block below only moves a popup that currently exists and is visible, using the
            // current bounds of the icon that opened it.
            if (this.pdfViewer != null && this.pdfViewer.SearchDialog != null && this.pdfViewer.SearchDialog.IsVisible)
            {
                // The icon is found by item name, which is the dictionary key given in AddItems.
                var searchIcon = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == this.searchText)?.View;
                if (searchIcon != null)
                {
                    // X > 0 and Width > 0 skip icons that layout has not placed yet, so a popup is
                    // not moved to a position computed from zero bounds.
                    if (searchIcon.X > 0 && searchIcon.Width > 0)
                    {
                        // Left to right, an icon at X 900 with Width 40 gives 940, and the margin
                        // 940 minus SearchDialogWidth lines the dialog's right edge up with the
                        // icon's right edge; right to left with toolbar Width 1200 it gives 1200 -
                        // 900 - 40 = 260.
                        var xValue = isRtl && this.ScrollableToolbar != null ? this.ScrollableToolbar.Width - searchIcon.X - searchIcon.Width : searchIcon.X + searchIcon.Width;
                        this.pdfViewer.SearchDialog.Margin = new Thickness(xValue - ToolbarConstants.SearchDialogWidth, ToolbarConstants.TopToolbarDesktopHeight, 0, 0);
                    }
                }
            }

            if (this.pdfViewer != null && this.pdfViewer.PageSizeListViewLayout != null && this.pdfViewer.PageSizeListViewLayout.IsVisible)
            {
                var pageSizeIcon = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == this.zoomModeText)?.View;
                if (pageSizeIcon != null)
                {
                    if (pageSizeIcon.X > 0 && pageSizeIcon.Width > 0)
                    {
                        // 175 is the zoom list width set in TopToolbar_Tapped, so left to right an
                        // icon at X 600 with Width 80 gives 680 - 175 = 505 for the left margin.
                        // The right-to-left formula here does not subtract the icon width, unlike
                        // the search dialog's, and the top sits 8 above the toolbar's bottom edge.
                        var xValue = isRtl && this.ScrollableToolbar != null ? this.ScrollableToolbar.Width - pageSizeIcon.X : pageSizeIcon.X + pageSizeIcon.Width;
                        this.pdfViewer.PageSizeListViewLayout.Margin = new Thickness(xValue - 175, ToolbarConstants.TopToolbarDesktopHeight - 8, 0, 0);
                    }
                }
            }

            if (this.pdfViewer != null && this.pdfViewer.ViewModeOptionsLayout != null && this.pdfViewer.ViewModeOptionsLayout.IsVisible)
            {
                var viewModeIcon = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == this.pageLayoutModeText)?.View;
                if (viewModeIcon != null)
                {
                    if (viewModeIcon.X > 0 && viewModeIcon.Width > 0)
                    {
                        // 205 is the width of the layout options popup set in TopToolbar_Tapped,
                        // so its right edge lines up with the reference edge of the layout icon.
                        var xValue = isRtl && this.ScrollableToolbar != null ? this.ScrollableToolbar.Width - viewModeIcon.X : viewModeIcon.X + viewModeIcon.Width;
                        this.pdfViewer.ViewModeOptionsLayout.Margin = new Thickness(xValue - 205, ToolbarConstants.TopToolbarDesktopHeight, 0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Method to unfocus the page entry.
        /// </summary>
        internal void UnfocusPageEntry()
        {
            if (this.PageEntry != null)
            {
                // Unfocusing ends editing, and how it interacts with the Completed handler depends
                // on the entry control.
                this.PageEntry.Unfocus();
            }
        }

        /// <summary>
        /// Method to get the page entry layout.
        /// </summary>
        /// <returns>SfTextInputLayout.</returns>
        private SfTextInputLayout PageEntryLayout()
        {
            // Fixed-size outlined container for the page entry, 58 wide, matching the entry's own
            // width request.
            SfTextInputLayout pageEntryLayout = new SfTextInputLayout();

            pageEntryLayout.WidthRequest = 58;
            pageEntryLayout.MaximumHeightRequest = 40;
            pageEntryLayout.MinimumHeightRequest = 40;
            pageEntryLayout.ContainerBackground = Colors.Transparent;
            pageEntryLayout.OutlineCornerRadius = 4;
            pageEntryLayout.HeightRequest = 34;
            pageEntryLayout.FocusedStrokeThickness = 1;
            // No room is kept below the field for helper or error text, so the container fits
            // inside the toolbar row.
            pageEntryLayout.ReserveSpaceForAssistiveLabels = false;
            pageEntryLayout.Padding = new Thickness(0, -4, 0, 0);
            pageEntryLayout.InputViewPadding = new Thickness(0, 0, 5, 0);
            pageEntryLayout.ContainerType = ContainerType.Filled;

            // Normal uses the entry text color for the outline stroke, Focused uses the focused
            // color and Disabled halves the opacity; the stroke setters are only added when a
            // viewer is present.
            var viewStates = new VisualStateGroup
            {
                Name = "CommonStates"
            };

            var normalState = new VisualState
            {
                Name = "Normal"
            };

            if (this.pdfViewer != null)
                normalState.Setters.Add(new Setter
                {
                    Property = SfTextInputLayout.StrokeProperty,
                    Value = pdfViewer.PrimaryToolbarViewDesktopEntryViewTextColor
                });

            normalState.Setters.Add(new Setter
            {
                Property = VisualElement.OpacityProperty,
                Value = 1
            });

            var focusedState = new VisualState
            {
                Name = "Focused"
            };

            if (this.pdfViewer != null)
                focusedState.Setters.Add(new Setter
                {
                    Property = SfTextInputLayout.StrokeProperty,
                    Value = this.pdfViewer.PrimaryToolbarViewDesktopEntryViewFocusedColor
                });

            var disabledState = new VisualState
            {
                Name = "Disabled"
            };

            disabledState.Setters.Add(new Setter
            {
                Property = VisualElement.OpacityProperty,
                Value = 0.5
            });

            viewStates.States.Add(normalState);
            viewStates.States.Add(focusedState);
            viewStates.States.Add(disabledState);

            VisualStateManager.SetVisualStateGroups(pageEntryLayout, new VisualStateGroupList { viewStates });

            // MaxLength 4 caps input at four characters, so at most 9999 can be typed, and the
            // numeric keyboard applies on devices that show one.
            this.PageEntry = new CustomizedEntry()
            {
                WidthRequest = 58,
                FontSize = 16,
                FontAutoScalingEnabled = false,
                MaxLength = 4,
                Keyboard = Microsoft.Maui.Keyboard.Numeric,
                TextColor = this.pdfViewer?.PrimaryToolbarViewDesktopEntryViewTextColor,
                BackgroundColor = this.pdfViewer?.PrimaryToolbarViewDesktopEntryViewBackgroundColor,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            // Both handlers are detached in DisposeItem.
            this.PageEntry.TextChanged += this.PageEntry_TextChanged;
            this.PageEntry.Completed += this.PageEntry_Completed;
            // The layout, not the entry, becomes the toolbar item's view, so the enable and
            // disable loops change the layout's IsEnabled.
            pageEntryLayout.Content = this.PageEntry;

            return pageEntryLayout;
        }

        /// <summary>
        /// To disable the appearance of primary toolbar icons.
        /// </summary>
        internal void DisablePrimaryToolbarIcons()
        {
            if (this.ScrollableToolbar != null)
            {
                // Only IsEnabled changes. Every SfToolbarItem present at the time of the call is
                // affected, including ones inserted through AddItemInToolbar.
                for (int i = 0; i < this.ScrollableToolbar.Items.Count; i++)
                {
                    if (this.ScrollableToolbar.Items[i] is SfToolbarItem newItem && newItem.View != null)
                    {
                        newItem.View.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// To enable the appearance of primary toolbar icons.
        /// </summary>
        internal void EnablePrimaryToolbarIcons()
        {
            if (this.ScrollableToolbar != null)
            {
                // Undo and redo stay hidden after this because only IsEnabled is set, not
                // IsVisible.
                for (int i = 0; i < this.ScrollableToolbar.Items.Count; i++)
                {
                    if (this.ScrollableToolbar.Items[i] is SfToolbarItem newItem && newItem.View != null)
                    {
                        newItem.View.IsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Navigates to the page number typed in the page entry.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void PageEntry_Completed(object? sender, EventArgs e)
        {
            // A parse failure leaves 0, which falls into the error branch. With 10 pages, "7" goes
            // to page 7, while "0", "15" or "" restore the current page number and show the error
            // dialog.
            var pageNumber = 0;
            if (int.TryParse(this.PageEntry?.Text, out var number))
            {
                pageNumber = number;
            }

            if (this.pdfViewer != null)
            {
                // Valid page numbers run from 1 to PageCount inclusive.
                if (pageNumber > 0 && pageNumber <= this.pdfViewer!.PageCount)
                    this.pdfViewer?.GoToPage(pageNumber);

                else
                {
                    // The entry is reset to the current page before the dialog shows, so the
                    // invalid text does not remain.
                    if (this.PageEntry != null)
                        this.PageEntry!.Text = this.pdfViewer.PageNumber.ToString();
                    this.pdfViewer?.ShowPageNagivationErrorDialog(SfPdfViewerResources.GetLocalizedString("Error"), SfPdfViewerResources.GetLocalizedString("InvalidPageNumber"));
                }
            }
        }

        /// <summary>
        /// Method to handle the text changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Text Changed event args.</param>
        private void PageEntry_TextChanged(object? sender, TextChangedEventArgs e)
        {
            if (this.PageEntry != null)
            {
                // Text that does not parse as an int is replaced by its digits only, so "1a2"
                // becomes "12"; that assignment raises TextChanged again, and "12" parses, so it
                // stops there. Text that parses, including a sign as in "-3", is kept, and
                // Completed then rejects values below 1.
                if (!int.TryParse(this.PageEntry.Text, out _))
                {
                    this.PageEntry.Text = new string(e.NewTextValue.Where(char.IsDigit).ToArray());
                }
            }
        }

        /// <summary>
        /// Invokes while item long pressed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void TopToolbar_LongPressed(object? sender, ToolbarItemLongPressedEventArgs e)
        {
        }

        /// <summary>
        /// Method to changes the icon background
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Event args.</param>
        private void TopToolbar_Touch(object? sender, ToolbarItemTouchInteractionEventArgs e)
        {
            // The previously touched icon is reset to transparent on every pointer event, so at
            // most one icon keeps a hover or pressed color. Icons with a Style are left alone here
            // and below.
            if (this.iconView != null)
            {
                if (this.iconView != null && this.iconView.Style == null)
                {
                    this.iconView.Background = Colors.Transparent;
                }
            }

            // The page count and "/" labels are not interactive, so they are neither tracked nor
            // colored nor followed by a focus change; the previous icon has still been reset
            // above.
            if (this.pdfViewer == null ||
                e?.ToolbarItem != null && (e.ToolbarItem.Name.Equals(this.pageCountText) || e.ToolbarItem.Name.Equals("PageCountSeparator")))
            {
                return;
            }
            else
            {
                // iconView now holds this event's view, so the next event can reset it.
                this.iconView = e?.ToolbarItem?.View;

                // Pressed sets the pressed color, Entered and Moved set the hover color, and
                // Exited clears it; disabled icons get neither color but are still cleared on
                // Exited.
                if (this.iconView != null && e != null && e.PointerActions == ToolbarItemPointerActions.Pressed && this.iconView.IsEnabled)
                {
                    if (this.iconView != null && this.iconView.Style == null)
                    {
                        this.iconView.Background = this.pdfViewer.DesktopToolbarIconIsPressedColor;
                    }
                }
                else if (this.iconView != null && this.iconView.IsEnabled &&
                    ((e != null && e.PointerActions == ToolbarItemPointerActions.Entered) || e != null && e.PointerActions == ToolbarItemPointerActions.Moved))
                {
                    if (this.iconView != null && this.iconView.Style == null)
                    {
                        this.iconView.Background = this.pdfViewer.DesktopToolbarIconIsHoveredColor;
                    }
                }
                else if (this.iconView != null && e != null && e.PointerActions == ToolbarItemPointerActions.Exited)
                {
                    if (this.iconView != null && this.iconView.Style == null)
                    {
                        this.iconView.Background = Colors.Transparent;
                    }
                }

                // After each handled pointer event, FocusPDFViewer is called on the viewer.
                this.pdfViewer?.FocusPDFViewer();
            }
        }

        /// <summary>
        /// Method for tapped the item.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Event args.</param>
        private void TopToolbar_Tapped(object? sender, ToolbarTappedEventArgs e)
        {
            // The item name is the dictionary key from AddItems, and it selects the action below.
            string? itemValue = e.NewToolbarItem?.Name;
            var x = 0.0;
            bool isRtl = this.pdfViewer != null && this.pdfViewer.FlowDirection == FlowDirection.RightToLeft;
            // x is the reference edge for placing popups: the icon's right edge left to right, or
            // its distance from the toolbar's right edge right to left; it stays 0 when the item
            // has no view.
            if (this.ScrollableToolbar != null && e?.NewToolbarItem != null && e?.NewToolbarItem?.View != null)
            {
                x = isRtl ? this.ScrollableToolbar.Width - e.NewToolbarItem.View!.X - e.NewToolbarItem.View.Width : e.NewToolbarItem.View!.X + e.NewToolbarItem.View.Width;
            }

            if (itemValue == null || this.pdfViewer == null)
            {
                return;
            }

            if (e?.NewToolbarItem?.View != null)
            {
                // The item name is applied as its accessibility text on each tap.
                e.NewToolbarItem.View.SetAccessibility(itemValue, "", SemanticHeadingLevel.None);
            }

            // The first zoom tap creates the list and its host, adds the host to the viewer's
            // children and shows it; later taps move it to the icon and toggle it. Each opening
            // first calls CloseOverlayToolbar(false).
            if (itemValue.Equals(this.zoomModeText))
            {
                if (this.pdfViewer.PageSizeListView == null)
                {
                    this.pdfViewer.PageSizeListView = new PageSizeListView(this.pdfViewer);
                }

                if (this.pdfViewer.PageSizeListViewLayout == null)
                {
                    // Other popups are closed before this one is added.
                    this.pdfViewer.CloseOverlayToolbar(false);
                    this.pdfViewer.PageSizeListViewLayout = new MoreOptionToolbarLayout();
                    this.pdfViewer.PageSizeListViewLayout.Background = this.pdfViewer.PageSizeListViewBackgroundColor;
                    if (e?.NewToolbarItem?.View != null)
                    {
                        // The list is 175 wide, so x - 175 lines its right edge up with the
                        // reference edge; for x 680 the left margin is 505.
                        this.pdfViewer.PageSizeListViewLayout.Margin = new Thickness(x - 175, ToolbarConstants.TopToolbarDesktopHeight - 8, 0, 0);
                    }

                    this.pdfViewer.PageSizeListViewLayout.WidthRequest = 175;
                    this.pdfViewer.PageSizeListViewLayout.HeightRequest = 315;
                    this.pdfViewer.PageSizeListViewLayout.VerticalOptions = LayoutOptions.Start;
                    this.pdfViewer.PageSizeListViewLayout.HorizontalOptions = LayoutOptions.Start;
                    // PageSizeListView was created above when missing, so it is not null here.
                    this.pdfViewer.PageSizeListViewLayout.Content = this.pdfViewer.PageSizeListView!.ScrollableToolbar;
                    this.pdfViewer.Children.Add(this.pdfViewer.PageSizeListViewLayout);
                    // UpdateSelection is called on the list each time it opens.
                    this.pdfViewer.PageSizeListView.UpdateSelection();
                }
                else
                {
                    // The margin is set on every tap so the list follows the icon if the toolbar
                    // layout has moved.
                    if (e?.NewToolbarItem?.View != null)
                    {
                        this.pdfViewer.PageSizeListViewLayout.Margin = new Thickness(x - 175, ToolbarConstants.TopToolbarDesktopHeight - 8, 0, 0);
                    }

                    if (this.pdfViewer.PageSizeListViewLayout.IsVisible)
                    {
                        this.pdfViewer.PageSizeListViewLayout.IsVisible = false;
                    }
                    else
                    {
                        this.pdfViewer.CloseOverlayToolbar(false);
                        this.pdfViewer.PageSizeListViewLayout.IsVisible = true;
                        this.pdfViewer.PageSizeListView.UpdateSelection();
                    }
                }
            }

            // This check and the later ones are separate if statements, so the zoom branch above
            // also reaches the code at the end, which hides the outline. The layout popup is 205
            // wide and sits directly below the toolbar, with xValue = x - 205.
            if (itemValue.Equals(this.pageLayoutModeText))
            {
                this.pdfViewer.AnnotationMode = AnnotationMode.None;
                double xValue = 0;
                double yValue = ToolbarConstants.TopToolbarDesktopHeight;
                if (e?.NewToolbarItem?.View != null)
                {
                    xValue = x - 205;
                }

                if (this.pdfViewer.ViewModeOptionsDesktop == null)
                {
                    this.pdfViewer.ViewModeOptionsDesktop = new ViewModeOptions(this.pdfViewer);
                }

                if (this.pdfViewer.ViewModeOptionsLayout == null)
                {
                    this.pdfViewer.CloseOverlayToolbar(false);
                    // The host is created hidden and only shown after the option highlighting
                    // below.
                    this.pdfViewer.ViewModeOptionsLayout = new MoreOptionToolbarLayout()
                    {
                        Background = this.pdfViewer!.ViewModeOptionBackgroundColor,
                        WidthRequest = 205,
                    HeightRequest = 100,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    IsVisible = false,
                    Margin = new Thickness(xValue, yValue, 0, 0)
                    };
                    this.pdfViewer.ViewModeOptionsLayout.Content = this.pdfViewer.ViewModeOptionsDesktop.ScrollableToolbar;
                    this.pdfViewer.Children.Add(this.pdfViewer.ViewModeOptionsLayout);

                    // The option matching the current PageLayoutMode gets the pressed color and
                    // every other option gets a transparent one: Continuous matches "Continuous
                    // page" and Single matches "Page by page". Each localized name falls back to
                    // English when the lookup returns null.
                    if (this.pdfViewer.ViewModeOptionsDesktop.ScrollableToolbar?.Items != null)
                    {
                        foreach (var view in this.pdfViewer.ViewModeOptionsDesktop.ScrollableToolbar.Items.OfType<SfToolbarItem>())
                        {
                            if (view.View != null && view.Name != null)
                            {
                                string continous = SfPdfViewerResources.GetLocalizedString("ContinuousPage") ?? "Continuous page";
                                string pageByPage = SfPdfViewerResources.GetLocalizedString("PageByPage") ?? "Page by page";
                                if ((this.pdfViewer.PageLayoutMode == PageLayoutMode.Continuous && view.Name == continous) ||
                                    (this.pdfViewer.PageLayoutMode == PageLayoutMode.Single && view.Name == pageByPage))
                                {
                                    view.View.BackgroundColor = this.pdfViewer.DesktopToolbarIconIsPressedColor;
                                }
                                else
                                {
                                    view.View.BackgroundColor = Colors.Transparent;
                                }
                            }
                        }
                    }

                    this.pdfViewer.ViewModeOptionsLayout.IsVisible = true;
                }
                else
                {
                    // Later taps reposition the popup, then toggle it; opening closes other popups
                    // first.
                    this.pdfViewer.ViewModeOptionsLayout.Margin = new Thickness(xValue, yValue, 0, 0);
                    if (this.pdfViewer.ViewModeOptionsLayout.IsVisible)
                    {
                        this.pdfViewer.ViewModeOptionsLayout.IsVisible = false;
                    }
                    else
                    {
                        this.pdfViewer.CloseOverlayToolbar(false);
                        this.pdfViewer.ViewModeOptionsLayout.IsVisible = true;
                    }
                }
            }

            // Printing resets annotation mode, starts the print, hides the layout options, the
            // search dialog and the outline, and disables the print icon until EnablePrintButton
            // runs.
            if (itemValue.Equals(this.printText))
            {
                this.pdfViewer.AnnotationMode = AnnotationMode.None;
                this.pdfViewer.PrintDocument();
                if (this.pdfViewer.ViewModeOptionsLayout != null)
                    this.pdfViewer.ViewModeOptionsLayout.IsVisible = false;
                if (this.pdfViewer.SearchDialog != null)
                    this.pdfViewer.SearchDialog.IsVisible = false;
                this.pdfViewer.IsOutlineViewVisible = false;
                if (this.Print != null)
                {
                    this.Print.IsEnabled = false;
                }
            }

            // Toggles the file operation list and places it directly under the toolbar, closing
            // other popups when opening it.
            if (itemValue.Equals("FilePicker"))
            {
                this.pdfViewer.AnnotationMode = AnnotationMode.None;
                if (this.pdfViewer?.FileOperationListView != null && this.pdfViewer.FileOperationListView.IsVisible)
                {
                    this.pdfViewer.FileOperationListView.IsVisible = false;
                }
                else
                {
                    this.pdfViewer?.CloseOverlayToolbar(false);
                    if (this.pdfViewer?.FileOperationListView != null)
                        this.pdfViewer.FileOperationListView.IsVisible = true;
                }
                if (this.pdfViewer?.FileOperationListView != null)
                    this.pdfViewer.FileOperationListView.Margin = new Thickness(0, ToolbarConstants.TopToolbarDesktopHeight, 0, 0);
            }
            else if (itemValue.Equals(this.undoText))
            {
                // Undo and redo run the viewer's commands with true as the parameter, and do
                // nothing when a command is null.
                this.pdfViewer?.UndoCommand?.Execute(true);
            }
            else if (itemValue.Equals(this.redoText))
            {
                this.pdfViewer?.RedoCommand?.Execute(true);
            }
            else if (this.pdfViewer != null && itemValue.Equals(this.searchText))
            {
                // The search dialog is created on first use, then toggled; opening it closes other
                // popups, and its margin lines its right edge up with the reference edge x.
                this.pdfViewer.AnnotationMode = AnnotationMode.None;
                if (this.pdfViewer.SearchDialog == null)
                {
                    this.pdfViewer.CreateSearchDialog();
                }

                if (this.pdfViewer.SearchDialog != null && !this.pdfViewer.SearchDialog.IsVisible)
                {
                    this.pdfViewer.CloseOverlayToolbar(false);
                    if (this.pdfViewer.SearchDialog != null)
                        this.pdfViewer.SearchDialog.IsVisible = true;
                }
                else
                {
                    if (this.pdfViewer.SearchDialog != null)
                        this.pdfViewer.SearchDialog.IsVisible = false;
                }

                if (this.pdfViewer.SearchDialog != null && e?.NewToolbarItem?.View != null)
                    this.pdfViewer.SearchDialog.Margin = new Thickness(x - ToolbarConstants.SearchDialogWidth, ToolbarConstants.TopToolbarDesktopHeight, 0, 0);
            }
            else if (itemValue.Equals(this.nextPageText))
            {
                // Other popups are closed before the page changes.
                this.pdfViewer?.CloseOverlayToolbar(false);
                this.pdfViewer?.GoToNextPageCommand?.Execute(true);
            }
            else if (itemValue.Equals(this.previousPageText))
            {
                this.pdfViewer?.CloseOverlayToolbar(false);
                this.pdfViewer?.GoToPreviousPageCommand?.Execute(true);
            }
            else if (this.pdfViewer != null && itemValue.Equals(this.outlineText))
            {
                // Opening the outline hides the annotations row: the secondary grid and the
                // annotations toolbar become invisible and row 1 of the toolbar grid collapses to
                // height 0.
                this.pdfViewer.AnnotationMode = AnnotationMode.None;
                this.pdfViewer.CloseOverlayToolbar(false);
                if (this.pdfViewer.SecondaryToolbarGridViewDesktop != null && this.pdfViewer.AnnotationsToolbarViewDesktop != null)
                {
                    this.pdfViewer.SecondaryToolbarGridViewDesktop.IsVisible = false;
                    if (this.pdfViewer.AnnotationsToolbarViewDesktop!.ScrollableToolbar != null)
                        this.pdfViewer.AnnotationsToolbarViewDesktop!.ScrollableToolbar!.IsVisible = false;
                }

                if (this.pdfViewer.ToolbarGridView?.RowDefinitions[1] != null)
                {
                    this.pdfViewer.ToolbarGridView.RowDefinitions[1].Height = new GridLength(0);
                }

                // The return is needed because the code after this chain sets IsOutlineViewVisible
                // to false, which would undo this toggle.
                this.pdfViewer.IsOutlineViewVisible = !this.pdfViewer.IsOutlineViewVisible;
                return;
            }
            else if (this.pdfViewer != null && itemValue.Equals(this.annotationsText))
            {
                // The first annotations tap builds the secondary row: the annotations toolbar
                // aligned to the bottom, a 1-unit BoxView as its bottom border, both in a grid
                // placed in row 1 of the toolbar grid. Everything starts hidden, and the toolbar
                // is registered in the viewer's Toolbars.
                if (this.pdfViewer.SecondaryToolbarGridViewDesktop == null && this.pdfViewer.AnnotationsToolbarViewDesktop == null)
                {
                    this.pdfViewer.SecondaryToolbarGridViewDesktop = new Grid();
                    this.pdfViewer.SecondaryToolbarGridViewDesktop.ZIndex = 1;
                    this.pdfViewer.AnnotationsToolbarViewDesktop = new AnnotationsToolbarViewDesktop(this.pdfViewer, "AnnotationsToolbar");
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.AnnotationsToolbarViewDesktop);
                    this.pdfViewer.AnnotationsToolbarViewDesktop.IsAddedInView = true;
                    if (this.pdfViewer.AnnotationsToolbarViewDesktop!.ScrollableToolbar != null)
                        this.pdfViewer.AnnotationsToolbarViewDesktop!.ScrollableToolbar!.VerticalOptions = LayoutOptions.End;
                    var boxView = new BoxView()
                    {
                        HeightRequest = 1,
                        Color = this.pdfViewer.ToolbarBorderColor,
                        VerticalOptions = LayoutOptions.End,
                        ZIndex = 1
                    };
                    this.pdfViewer.SecondaryToolbarGridViewDesktop!.Children.Add(this.pdfViewer.AnnotationsToolbarViewDesktop.ScrollableToolbar);
                    this.pdfViewer.SecondaryToolbarGridViewDesktop!.Children.Add(boxView);
                    Grid.SetRow(this.pdfViewer.SecondaryToolbarGridViewDesktop!, 1);
                    this.pdfViewer.ToolbarGridView?.Children.Add(this.pdfViewer.SecondaryToolbarGridViewDesktop);
                    this.pdfViewer.SecondaryToolbarGridViewDesktop.IsVisible = false;
                    if (this.pdfViewer.AnnotationsToolbarViewDesktop.ScrollableToolbar != null)
                        this.pdfViewer.AnnotationsToolbarViewDesktop.ScrollableToolbar.IsVisible = false;
                }

                // When both the grid and the annotations toolbar are visible, a tap hides them and
                // previousToolbar; otherwise, when the annotations toolbar's IsVisible is true,
                // they are shown. Either way annotation mode returns to None.
                if (this.pdfViewer.SecondaryToolbarGridViewDesktop != null && this.pdfViewer.AnnotationsToolbarViewDesktop != null)
                {
                    if (this.pdfViewer.SecondaryToolbarGridViewDesktop.IsVisible && this.pdfViewer.AnnotationsToolbarViewDesktop.ScrollableToolbar != null &&
                                this.pdfViewer.AnnotationsToolbarViewDesktop.ScrollableToolbar.IsVisible)
                    {
                        this.pdfViewer.AnnotationMode = AnnotationMode.None;
                        this.pdfViewer.SecondaryToolbarGridViewDesktop.IsVisible = false;
                        this.pdfViewer.AnnotationsToolbarViewDesktop.ScrollableToolbar.IsVisible = false;
                        if (this.pdfViewer.previousToolbar != null)
                            this.pdfViewer.previousToolbar.IsVisible = false;
                    }
                    else if (this.pdfViewer.AnnotationsToolbarViewDesktop.IsVisible)
                    {
                        this.pdfViewer.SecondaryToolbarGridViewDesktop.IsVisible = true;
                        if (this.pdfViewer.AnnotationsToolbarViewDesktop.ScrollableToolbar != null)
                            this.pdfViewer.AnnotationsToolbarViewDesktop.ScrollableToolbar.IsVisible = true;
                        this.pdfViewer.AnnotationMode = AnnotationMode.None;
                    }
                }

                // While the annotations toolbar's IsVisible is true, each tap flips row 1 between
                // 0 and 56, so the first tap takes it from 0 to 56 and reveals the row.
                if (this.pdfViewer.ToolbarGridView?.RowDefinitions[1] != null && this.pdfViewer.AnnotationsToolbarViewDesktop != null && this.pdfViewer.AnnotationsToolbarViewDesktop.IsVisible)
                {
                    if (this.pdfViewer.ToolbarGridView.RowDefinitions[1].Height.Value == 0)
                    {
                        this.pdfViewer.ToolbarGridView.RowDefinitions[1].Height = new GridLength(56);
                    }
                    else
                    {
                        this.pdfViewer.ToolbarGridView.RowDefinitions[1].Height = new GridLength(0);
                    }
                }

                // Other popups are closed after the annotations row changes.
                this.pdfViewer.CloseOverlayToolbar(false);
            }

            // Every tap that reaches this point hides the outline; only the outline branch returns
            // before it.
            if (this.pdfViewer != null)
            {
                this.pdfViewer.IsOutlineViewVisible = false;
            }

            // Focus returns to the viewer after each handled tap.
            this.pdfViewer?.Focus();
        }

        /// <summary>
        /// Method to handle no matches found event.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Event args.</param>
        private void SearchDialog_NoMatchesFound(object? sender, EventArgs e)
        {
            // The notice is passed on to the search dialog when both the viewer and the dialog
            // exist.
            if (this.pdfViewer != null)
            {
                this.pdfViewer.SearchDialog?.NotifyNoMatchesFound();
            }
        }

        /// <summary>
        /// To change toolbar visibility.
        /// </summary>
        /// <param name="isVisible">toolbar is isVisible or not.</param>
        internal override void ChangeVisibility(bool isVisible)
        {
            // While the viewer's ShowToolbars is false, requests are ignored, so the toolbar is
            // neither shown nor hidden by this method.
            if (this.pdfViewer != null && !this.pdfViewer.ShowToolbars)
            {
                return;
            }

            if (this.ScrollableToolbar != null)
                this.ScrollableToolbar!.IsVisible = isVisible;

            if (this.pdfViewer?.ToolbarGridView != null)
            {
                if (isVisible)
                {
                    // Row 0 of the toolbar grid is set to 56 or 0 along with the toolbar's
                    // visibility, so the row collapses when the toolbar is hidden.
                    this.pdfViewer.ToolbarGridView.RowDefinitions[0].Height = new GridLength(56);
                }
                else
                {
                    this.pdfViewer.ToolbarGridView.RowDefinitions[0].Height = new GridLength(0);
                }
            }
        }

        /// <summary>
        /// To add toolbar item in particular index position.
        /// </summary>
        /// <param name="toolbarItem">toolbar item.</param>
        /// <param name="i">index position.</param>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            // Index i runs over the whole item list, and the group it falls in decides the
            // alignment. With the constructor's items (2 start, 9 center, 6 end), i = 1 gives
            // Start, i = 5 gives Center and i = 12 gives End, while a negative i appends a Center
            // item at the end of the list. i must not exceed the item count, because List.Insert
            // throws for larger indexes.
            if (this.ScrollableToolbar?.Items == null) return;
            // Only SfToolbarItem entries are kept in the snapshot, and the collection is rebuilt
            // from it below.
            var existingItems = this.ScrollableToolbar.Items.OfType<SfToolbarItem>().ToList();
            int leadingCount = existingItems.Count(x => x.Alignment == ToolbarItemAlignment.Start);
            int centerCount = existingItems.Count(x => x.Alignment == ToolbarItemAlignment.Center);

            // The new item shares the given ToolbarItem's view and name; the name is what
            // TopToolbar_Tapped matches against.
            SfToolbarItem toolbarItem2 = new SfToolbarItem
            {
                View = toolbarItem.View,
                Name = toolbarItem.Name
            };

            if (i >= 0)
            {
                if (i < leadingCount)
                {
                    toolbarItem2.Alignment = ToolbarItemAlignment.Start;
                    existingItems.Insert(i, toolbarItem2);
                }
                else if (i < leadingCount + centerCount)
                {
                    toolbarItem2.Alignment = ToolbarItemAlignment.Center;
                    existingItems.Insert(i, toolbarItem2);
                }
                else
                {
                    toolbarItem2.Alignment = ToolbarItemAlignment.End;
                    existingItems.Insert(i, toolbarItem2);
                }
            }
            else
            {
                toolbarItem2.Alignment = ToolbarItemAlignment.Center;
                existingItems.Add(toolbarItem2);
            }

            // The whole collection is replaced rather than inserted into. Only the scrollable
            // toolbar changes: Items and the Icon_PropertyChanged subscription are not updated for
            // the new view.
            this.ScrollableToolbar.Items = new System.Collections.ObjectModel.ObservableCollection<BaseToolbarItem>(existingItems);
        }
    }
}
