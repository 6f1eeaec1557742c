namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A check box form field; when its widgets are mutually exclusive, one of them at most is checked.</summary>
    public class CheckboxFormField : FormField
    {
        private bool isChecked;

        /// <summary>
        /// -1 means no widget is checked. Reset and the CheckedIndex setter both treat it as the
        /// unchecked state.
        /// </summary>
        private int checkedIndex = -1;

        /// <summary>Initializes a new instance of the <see cref="CheckboxFormField"/> class.</summary>
        internal CheckboxFormField(string name, int pageNumber)
            : base(name, pageNumber)
        {
        }

        /// <summary>Gets or sets a value indicating whether the box is checked.</summary>
        public bool IsChecked
        {
            get => this.isChecked;
            set => this.SetProperty(ref this.isChecked, value);
        }

        /// <summary>Gets a value indicating whether the widgets act as one choice.</summary>
        internal bool IsMutuallyExclusive { get; set; }

        /// <summary>Gets or sets the index of the checked widget of a mutually exclusive field; -1 for none.</summary>
        internal int CheckedIndex
        {
            get => this.checkedIndex;
            set
            {
                if (this.checkedIndex != value)
                {
                    int oldValue = this.checkedIndex;
                    this.checkedIndex = value;
                    // The index change is raised before IsChecked changes. A second notification
                    // follows only if the boolean actually flips.
                    this.OnPropertyChanged(nameof(this.CheckedIndex), oldValue, value);
                    this.IsChecked = value != -1;
                }
            }
        }

        /// <summary>Gets the mark drawn in a checked box.</summary>
        internal CheckBoxStyle Style { get; set; }

        /// <inheritdoc/>
        internal override void Reset()
        {
            this.CheckedIndex = -1;
            // Setting CheckedIndex to -1 clears IsChecked only if the index changed. This covers a
            // field already at -1 that was checked directly.
            this.IsChecked = false;
        }
    }
}
