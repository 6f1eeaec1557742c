namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of a form field that gained or lost focus.</summary>
    public class FormFieldFocusChangedEvenArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="FormFieldFocusChangedEvenArgs"/> class.</summary>
        public FormFieldFocusChangedEvenArgs(FormField formField, bool hasFocus)
        {
            // One event reports both gaining and losing focus, so a handler must check HasFocus
            // before acting on the field.
            this.FormField = formField;
            this.HasFocus = hasFocus;
        }

        /// <summary>Gets the form field.</summary>
        public FormField FormField { get; }

        /// <summary>Gets a value indicating whether the field has focus now.</summary>
        public bool HasFocus { get; }
    }
}
