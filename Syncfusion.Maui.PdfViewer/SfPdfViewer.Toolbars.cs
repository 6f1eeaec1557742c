namespace Syncfusion.Maui.PdfViewer
{
    /// <content>The outline the viewer hands out and the toolbar layout of phones and tablets.</content>
    public partial class SfPdfViewer
    {
        #region Properties

        /// <summary>Gets the top-level elements of the loaded document's outline (bookmarks), to go to with <see cref="GoToOutlineElement"/>.</summary>
        public ReadOnlyObservableCollection<OutlineElement> DocumentOutline
        {
            get
            {
                // The outline is built on first read once a document is loaded; while it is still
                // empty, each read rebuilds it from the bookmarks.
                if ((this.documentOutline == null || this.documentOutline.Count == 0) && this.m_documentManager?.LoadedDocument != null)
                {
                    this.PopulateDocumentOutline(this.m_documentManager.LoadedDocument.Bookmarks);
                }

                // Each read returns a new read-only wrapper over the same collection, or over an
                // empty one when nothing is loaded, so callers never get null.
                return new ReadOnlyObservableCollection<OutlineElement>(this.documentOutline ?? new ObservableCollection<OutlineElement>());
            }
        }

        #endregion

        #region Methods

        /// <summary>Lays the viewer out for a phone or tablet: the top toolbar (row 0), the document (row 1) and the bottom annotation toolbar (row 2), enabled while a document is loaded.</summary>
        private void InitializeMobileToolbarLayout()
        {
            if (this.ToolbarGridView == null)
            {
                return;
            }

            // The list box and combo box dialogs take their size from the heights of rows 0 and 2,
            // so changing these moves those dialogs too.
            this.ToolbarGridView.RowDefinitions[0].Height = new GridLength(64);
            this.ToolbarGridView.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
            this.ToolbarGridView.RowDefinitions[2].Height = new GridLength(64);
            this.TopToolbarGridViewMobile = new Grid();
            this.TopToolbarMobile = new TopToolbarView(this) { IsAddedInView = true };
            this.Toolbars.Add(this.TopToolbarMobile);
            this.TopToolbarGridViewMobile.Children.Add(this.TopToolbarMobile.ScrollableToolbar);
            // No row is set here, so the top toolbar sits in row 0.
            this.ToolbarGridView.Children.Add(this.TopToolbarGridViewMobile);

            // The dialogs, the scroll head and the outline view go on ScrollViewGridDesktop in either layout.
            this.ScrollViewGridMobile = new ScrollableViewContainer();
            // Both fields hold the one container object, so dialogs added through either appear
            // over the document.
            this.ScrollViewGridDesktop = this.ScrollViewGridMobile;
            Grid.SetRow(this.ScrollViewGridMobile, 1);
            if (this.ScrollView != null)
            {
                this.ScrollViewGridMobile.Children.Add(this.ScrollView);
            }

            this.ToolbarGridView.Children.Add(this.ScrollViewGridMobile);
            this.BottomToolbarGridViewMobile = new Grid();
            this.BottomToolbarViewMobile = new BottomToolbarView(this) { IsAddedInView = true };
            this.Toolbars.Add(this.BottomToolbarViewMobile);
            this.BottomToolbarGridViewMobile.Children.Add(this.BottomToolbarViewMobile.ScrollableToolbar);
            Grid.SetRow(this.BottomToolbarGridViewMobile, 2);
            this.ToolbarGridView.Children.Add(this.BottomToolbarGridViewMobile);
            this.Children.Add(this.ToolbarGridView);
            this.DocumentLoaded += (sender, e) =>
            {
                this.TopToolbarMobile?.EnableTopToolbarIcons();
                this.BottomToolbarViewMobile?.EnableBottomToolbarIcons();
            };
            this.DocumentUnloaded += (sender, e) =>
            {
                this.TopToolbarMobile?.DisableTopToolbarIcons();
                this.BottomToolbarViewMobile?.DisableBottomToolbarIcons();
            };
        }

        /// <summary>Shows a secondary toolbar of the mobile layout over the bottom toolbar (its overlay toolbar, when it has one), adding it there the first time.</summary>
        private void RenderToolbarViewMobile(Toolbar pdfViewerToolbar, bool isVisible)
        {
            // The cast lets ?? join the two types; the overlay toolbar wins when present.
            View? bar = pdfViewerToolbar.OverlayToolbar ?? (View?)pdfViewerToolbar.ScrollableToolbar;
            if (bar == null || this.BottomToolbarGridViewMobile == null)
            {
                return;
            }

            // Later calls only toggle visibility, so the bar is never added to the grid twice.
            if (!pdfViewerToolbar.IsAddedInView)
            {
                pdfViewerToolbar.IsAddedInView = true;
                this.BottomToolbarGridViewMobile.Children.Add(bar);
            }

            bar.IsVisible = isVisible;
        }

        #endregion
    }
}
