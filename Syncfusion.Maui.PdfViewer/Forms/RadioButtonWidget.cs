namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>One button of a radio button field.</summary>
    public class RadioButtonWidget : Widget
    {
        /// <summary>Initializes a new instance of the <see cref="RadioButtonWidget"/> class.</summary>
        internal RadioButtonWidget(FormField field, RectF bounds, int pageIndex, string value)
            : base(field, bounds, pageIndex)
        {
            // Value identifies this button within its group. The field's SelectedItem holds the
            // Value of the chosen button.
            this.Value = value;
        }

        /// <summary>Gets the value the button gives the field when chosen.</summary>
        public string Value { get; }
    }
}
