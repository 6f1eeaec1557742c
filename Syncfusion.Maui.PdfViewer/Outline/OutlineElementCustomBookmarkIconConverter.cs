namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Holds whether the button that bookmarks the current page is enabled (it is not when the page has a bookmark).</summary>
    internal class OutlineElementCustomBookmarkIconConverter : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts enabled so the add button shows before a bookmark collection or a page number has
        /// been given.
        /// </summary>
        private bool isEnabled = true;

        /// <summary>Occurs when a property changed.</summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>Gets or sets a value indicating whether the button is enabled.</summary>
        public bool IsEnabled
        {
            get => this.isEnabled;
            set
            {
                // Setting the same value raises no event, so repeated page updates do not make the
                // bound visibilities re-evaluate.
                if (this.isEnabled != value)
                {
                    this.isEnabled = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.IsEnabled)));
                }
            }
        }
    }
}
