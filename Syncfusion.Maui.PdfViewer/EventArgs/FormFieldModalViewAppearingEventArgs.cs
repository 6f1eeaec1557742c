namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of the signature modal view about to appear for a form field; a handler can cancel it.</summary>
    public class FormFieldModalViewAppearingEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="FormFieldModalViewAppearingEventArgs"/> class.</summary>
        public FormFieldModalViewAppearingEventArgs(FormField? formField)
        {
            // May be null. Cancel starts false, so the signature view appears unless a handler
            // sets it to true.
            this.FormField = formField;
        }

        /// <summary>Gets the form field the view is for, if any.</summary>
        public FormField? FormField { get; }

        /// <summary>Gets or sets a value indicating whether the view is not shown.</summary>
        public bool Cancel { get; set; }
    }
}
