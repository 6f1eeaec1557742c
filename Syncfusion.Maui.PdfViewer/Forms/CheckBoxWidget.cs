namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>One box of a check box field.</summary>
    public class CheckBoxWidget : Widget
    {
        /// <summary>Initializes a new instance of the <see cref="CheckBoxWidget"/> class.</summary>
        internal CheckBoxWidget(FormField field, RectF bounds, int pageIndex)
            : base(field, bounds, pageIndex)
        {
        }
    }
}
