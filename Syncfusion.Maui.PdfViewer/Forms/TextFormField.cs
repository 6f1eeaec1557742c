namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A text box form field.</summary>
    public class TextFormField : FormField
    {
        private string text = string.Empty;

        /// <summary>Initializes a new instance of the <see cref="TextFormField"/> class.</summary>
        internal TextFormField(string name, int pageNumber)
            : base(name, pageNumber)
        {
        }

        /// <summary>Gets or sets the text.</summary>
        public string Text
        {
            get => this.text;
            // Null becomes empty, so Text is never null. Setting null while Text is already empty
            // raises no event.
            set => this.SetProperty(ref this.text, value ?? string.Empty);
        }

        /// <summary>Gets or sets the text as it is being typed, before it is committed.</summary>
        internal string IntermediateText { get; set; } = string.Empty;

        /// <summary>Gets or sets the alignment of the text.</summary>
        public Syncfusion.Pdf.Graphics.PdfTextAlignment TextAlignment { get; internal set; }

        /// <summary>Gets or sets the font size; 0 fits the text to the box.</summary>
        public float FontSize { get; internal set; }

        /// <summary>Gets a value indicating whether the text is hidden as a password.</summary>
        public bool IsPassword { get; internal set; }

        /// <summary>Gets the most characters the text takes; 0 for no limit.</summary>
        public int MaxLength { get; internal set; }

        /// <summary>Gets a value indicating whether the text takes several lines.</summary>
        public bool IsMultiLine { get; internal set; }

        /// <inheritdoc/>
        internal override void Reset()
        {
            // Only the committed text is reset. IntermediateText keeps whatever was typed but not
            // committed.
            this.Text = string.Empty;
        }
    }
}
