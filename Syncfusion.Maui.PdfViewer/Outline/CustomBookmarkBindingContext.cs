namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A row of the custom bookmark list: a bookmark and whether its name is being edited.</summary>
    internal class CustomBookmarkBindingContext : INotifyPropertyChanged
    {
        private bool isAllowEdit;

        /// <summary>Initializes a new instance of the <see cref="CustomBookmarkBindingContext"/> class.</summary>
        internal CustomBookmarkBindingContext(Bookmark bookmark)
        {
            this.Bookmark = bookmark;
            // Every bookmark change is forwarded as a BookmarkName change, so the row refreshes
            // when the name is edited elsewhere.
            bookmark.PropertyChanged += (sender, e) => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.BookmarkName)));
        }

        /// <summary>Occurs when a property changed.</summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>Gets the bookmark.</summary>
        public Bookmark? Bookmark { get; }

        /// <summary>Gets or sets the name of the bookmark.</summary>
        public string BookmarkName
        {
            // Returns an empty string when there is no bookmark, so the bound text is never null.
            get => this.Bookmark?.Name ?? string.Empty;
            set
            {
                // Without a bookmark the assignment is ignored. The change notification comes only
                // through the bookmark's forwarded event, and only when the name differs.
                if (this.Bookmark != null)
                {
                    this.Bookmark.Name = value;
                }
            }
        }

        /// <summary>Gets or sets a value indicating whether the name is being edited.</summary>
        public bool IsAllowEdit
        {
            get => this.isAllowEdit;
            set
            {
                // Raises PropertyChanged only when the edit state actually flips.
                if (this.isAllowEdit != value)
                {
                    this.isAllowEdit = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.IsAllowEdit)));
                }
            }
        }
    }
}
