namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A combo box form field: one item chosen from a drop-down list.</summary>
    public class ComboBoxFormField : FormField
    {
        private string? selectedItem;

        /// <summary>Initializes a new instance of the <see cref="ComboBoxFormField"/> class.</summary>
        internal ComboBoxFormField(string name, int pageNumber, string[] items)
            : base(name, pageNumber)
        {
            this.Items = items;
        }

        /// <summary>Gets the items.</summary>
        public string[] Items { get; }

        /// <summary>Gets or sets the chosen item.</summary>
        public string? SelectedItem
        {
            get => this.selectedItem;
            set => this.SetProperty(ref this.selectedItem, value);
        }

        /// <inheritdoc/>
        internal override void Reset()
        {
            // Null, not an empty string, means no choice. A listener gets the old item as the old
            // value and null as the new one.
            this.SelectedItem = null;
        }
    }
}
