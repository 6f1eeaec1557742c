namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A group of radio buttons; the selected item is the value of the chosen button.</summary>
    public class RadioButtonFormField : FormField
    {
        private string? selectedItem;

        /// <summary>Initializes a new instance of the <see cref="RadioButtonFormField"/> class.</summary>
        internal RadioButtonFormField(string name, int pageNumber)
            : base(name, pageNumber)
        {
        }

        /// <summary>Gets or sets the value of the chosen button.</summary>
        public string? SelectedItem
        {
            get => this.selectedItem;
            set => this.SetProperty(ref this.selectedItem, value);
        }

        /// <inheritdoc/>
        internal override void Reset()
        {
            // Null means no button is chosen. Each widget's Value is a non-null string, so no
            // button matches.
            this.SelectedItem = null;
        }
    }
}
