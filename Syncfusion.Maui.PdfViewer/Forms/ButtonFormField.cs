namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A push button form field; a tap goes to its destination, if it has one.</summary>
    public class ButtonFormField : FormField
    {
        /// <summary>Initializes a new instance of the <see cref="ButtonFormField"/> class.</summary>
        internal ButtonFormField(string name, int pageNumber)
            : base(name, pageNumber)
        {
        }

        /// <summary>Gets the caption.</summary>
        public string Text { get; internal set; } = string.Empty;

        /// <summary>Gets the background brush of the button in the PDF, if any.</summary>
        internal Syncfusion.Pdf.Graphics.PdfBrush? BackBrush { get; set; }

        /// <summary>Gets the place a tap goes to, if any.</summary>
        internal Syncfusion.Pdf.Interactive.PdfDestination? Destination { get; set; }

        /// <inheritdoc/>
        internal override void Reset()
        {
        }
    }
}
