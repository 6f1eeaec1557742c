/*
 * Builds a vertical drop-down of four text markup entries, and a tap on one sets the viewer's
 * annotation mode. The tap also creates that markup's desktop edit toolbar on first use, registers
 * it with the viewer, renders it and hides the drop-down's layout. DisappearHighlight resets the
 * entries' backgrounds. DisposeItem unhooks the tap handler and drops the viewer, after which taps
 * do nothing. ChangeVisibility and AddItemInToolbar are empty overrides.
 */
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The desktop drop-down of the text markups (highlight, underline, strikeout, squiggly): a tap sets the mode and shows the markup's edit toolbar.</summary>
    internal class TextMarkupAnnotationListView : Toolbar
    {
        #region Fields

        /// <summary>The viewer the list sets the mode of.</summary>
        private SfPdfViewer? pdfViewer;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="TextMarkupAnnotationListView"/> class.</summary>
        internal TextMarkupAnnotationListView(SfPdfViewer pdfViewer)
        {
            this.pdfViewer = pdfViewer;
            this.Name = "TextMarkupAnnotationDropDown";
            this.Items = new ToolbarItemCollection(this);
            this.ScrollableToolbar.Orientation = ToolbarOrientation.Vertical;
            this.ScrollableToolbar.AutomationId = this.Name;
            this.ScrollableToolbar.Background = pdfViewer.TextMarkupAnnotationListViewBackgroundColor;
            // Each key becomes the item's Name and is matched again by the switch in
            // Toolbar_Tapped, so a renamed key must be renamed there too; each value is the icon
            // glyph.
            var items = new Dictionary<string, string>
            {
                { "Highlight", ToolbarMaterialFontName.Highlight },
                { "Underline", ToolbarMaterialFontName.Underline },
                { "StrikeOut", ToolbarMaterialFontName.StrikeThrough },
                { "Squiggly", ToolbarMaterialFontName.Squiggly },
            };
            bool isRtl = pdfViewer.FlowDirection == FlowDirection.RightToLeft;
            foreach (var item in items)
            {
                // The "StrikeOut" key is looked up under the resource name "Strikeout"; the other
                // keys are looked up as they are.
                ToolbarButtonIcon view = new ToolbarButtonIcon(item.Value, SfPdfViewerResources.GetLocalizedString(item.Key == "StrikeOut" ? "Strikeout" : item.Key), !isRtl, false, true);
                view.AutomationId = this.Name + item.Key;
                // The same view goes both into the visible scrollable toolbar and, through the
                // next line, into Items, so a background change on one shows in the other.
                this.ScrollableToolbar.Items?.Add(new SfToolbarItem { View = view, Alignment = ToolbarItemAlignment.Leading, Name = item.Key });
                this.Items.AddExistingItem(new ToolbarItem(view, item.Key));
            }

            this.ScrollableToolbar.Tapped += this.Toolbar_Tapped;
        }

        #endregion

        #region Methods

        /// <summary>Clears the highlight of the items.</summary>
        internal void DisappearHighlight()
        {
            // A null toolbar or item list yields an empty sequence, so the loop simply does
            // nothing; items that are not SfToolbarItem are skipped.
            foreach (SfToolbarItem item in this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>() ?? Enumerable.Empty<SfToolbarItem>())
            {
                if (item.View != null)
                {
                    item.View.BackgroundColor = Colors.Transparent;
                }
            }
        }

        /// <summary>Lets go of the viewer and the toolbar.</summary>
        internal void DisposeItem()
        {
            if (this.ScrollableToolbar != null)
            {
                this.ScrollableToolbar.Tapped -= this.Toolbar_Tapped;
                this.ScrollableToolbar.Items?.Clear();
            }

            // With the viewer gone, Toolbar_Tapped returns at its first check.
            this.pdfViewer = null;
        }

        /// <inheritdoc/>
        internal override void ChangeVisibility(bool isVisible)
        {
        }

        /// <inheritdoc/>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int index = -1)
        {
        }

        /// <summary>Sets the tapped markup's mode, shows its edit toolbar and closes the list.</summary>
        private void Toolbar_Tapped(object? sender, ToolbarTappedEventArgs e)
        {
            // Taps after DisposeItem, or on an item without a name, are ignored.
            if (this.pdfViewer == null || e?.NewToolbarItem?.Name is not string name)
            {
                return;
            }

            SfPdfViewer viewer = this.pdfViewer;
            // The toolbar is read before the switch's ??= runs, so a null here means the switch
            // creates it now. Any name other than the first three falls to Squiggly, as the
            // switch's default does.
            Toolbar? existing = name == "Highlight" ? viewer.HighlightAnnotationToolbarViewDesktop : name == "Underline" ? viewer.UnderlineAnnotationToolbarViewDesktop
                : name == "StrikeOut" ? viewer.StrikeOutAnnotationToolbarViewDesktop : viewer.SquigglyAnnotationToolbarViewDesktop;
            Toolbar toolbar;
            switch (name)
            {
                case "Highlight":
                    // ??= creates the toolbar on the first tap and stores it on the viewer, so
                    // later taps reuse it.
                    toolbar = viewer.HighlightAnnotationToolbarViewDesktop ??= new HighlightAnnotationToolbarViewDesktop(viewer);
                    viewer.AnnotationMode = AnnotationMode.Highlight;
                    break;
                case "Underline":
                    toolbar = viewer.UnderlineAnnotationToolbarViewDesktop ??= new UnderlineAnnotationToolbarViewDesktop(viewer);
                    viewer.AnnotationMode = AnnotationMode.Underline;
                    break;
                case "StrikeOut":
                    toolbar = viewer.StrikeOutAnnotationToolbarViewDesktop ??= new StrikeOutAnnotationToolbarViewDesktop(viewer);
                    viewer.AnnotationMode = AnnotationMode.StrikeOut;
                    break;
                default:
                    toolbar = viewer.SquigglyAnnotationToolbarViewDesktop ??= new SquigglyAnnotationToolbarViewDesktop(viewer);
                    viewer.AnnotationMode = AnnotationMode.Squiggly;
                    break;
            }

            // Only a newly created toolbar is added to the viewer's list, so repeated taps on one
            // entry do not add duplicates.
            if (existing == null)
            {
                viewer.Toolbars?.Add(toolbar);
            }

            viewer.RenderToolbarView(toolbar, true);
            // The drop-down closes after a pick by hiding its layout.
            if (viewer.TextMarkupListViewLayout != null)
            {
                viewer.TextMarkupListViewLayout.IsVisible = false;
            }
        }

        #endregion
    }
}
