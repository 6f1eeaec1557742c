namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A custom bookmark: a named page that the user added.</summary>
    public class Bookmark : INotifyPropertyChanged
    {
        private string name;

        /// <summary>Initializes a new instance of the <see cref="Bookmark"/> class.</summary>
        public Bookmark(string name, int pageNumber)
        {
            // The name is stored as given and not validated.
            this.name = name;
            this.PageNumber = pageNumber;
        }

        /// <summary>Occurs when a property changed.</summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>Gets or sets the name.</summary>
        public string Name
        {
            get => this.name;
            set
            {
                // PropertyChanged is raised only when the name actually changes, using ordinal
                // string comparison.
                if (this.name != value)
                {
                    this.name = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Name)));
                }
            }
        }

        /// <summary>Gets the number (from 1) of the page.</summary>
        public int PageNumber { get; }
    }
}
