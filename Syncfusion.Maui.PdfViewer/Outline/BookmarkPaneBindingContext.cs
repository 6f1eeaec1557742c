using Syncfusion.Pdf.Interactive;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A row of the outline list: an outline entry, its indent and whether its nested entries show.</summary>
    internal class BookmarkPaneBindingContext : INotifyPropertyChanged
    {
        /// <summary>
        /// Entries start collapsed, and the indent starts at 0 until the pane sets it.
        /// </summary>
        private bool isExpanded;

        private double leftMargin;

        /// <summary>Initializes a new instance of the <see cref="BookmarkPaneBindingContext"/> class from a PDF bookmark.</summary>
        internal BookmarkPaneBindingContext(PdfBookmark bookmark)
        {
            this.Title = bookmark.Name;
            this.PageIndex = bookmark.PageIndex;
            this.Destination = bookmark.Destination;
            // Builds the whole nested tree at construction, one recursive call per nesting level.
            // Children stays null rather than an empty list when there are no nested entries.
            if (bookmark.Count > 0)
            {
                this.Children = new List<BookmarkPaneBindingContext>();
                for (int index = 0; index < bookmark.Count; index++)
                {
                    this.Children.Add(new BookmarkPaneBindingContext(bookmark[index]));
                }
            }
        }

        /// <summary>Occurs when a property changed.</summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>Gets the title.</summary>
        public string Title { get; }

        /// <summary>Gets the index (from 0) of the page the entry goes to.</summary>
        public int PageIndex { get; }

        /// <summary>Gets the point on the page the entry goes to, in PDF points.</summary>
        public Syncfusion.Drawing.PointF Destination { get; }

        /// <summary>Gets the nested entries, or null when there are none.</summary>
        public List<BookmarkPaneBindingContext>? Children { get; }

        /// <summary>Gets a value indicating whether the entry has nested entries.</summary>
        public bool HasChildren => this.Children != null && this.Children.Count > 0;

        /// <summary>Gets or sets a value indicating whether the nested entries show.</summary>
        public bool IsExpanded
        {
            get => this.isExpanded;
            set
            {
                // Raises PropertyChanged only on a real change, so setting the current value does
                // not re-render the row.
                if (this.isExpanded != value)
                {
                    this.isExpanded = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.IsExpanded)));
                }
            }
        }

        /// <summary>Gets or sets the indent of the row.</summary>
        public double LeftMargin
        {
            get => this.leftMargin;
            set
            {
                // Setting the same indent again is silent.
                if (this.leftMargin != value)
                {
                    this.leftMargin = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.LeftMargin)));
                }
            }
        }
    }
}
