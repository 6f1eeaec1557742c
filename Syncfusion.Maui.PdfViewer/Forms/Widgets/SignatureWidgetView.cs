namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a signature widget view.
    /// </summary>
    internal class SignatureWidgetView : FormWidgetView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SignatureWidgetView" /> class.
        /// </summary>
        /// <param name="widget"></param>
        internal SignatureWidgetView(Widget widget) : base(widget)
        {
            widget.PropertyChanged += Widget_PropertyChanged;
        }

        private void Widget_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only a foreground colour change is forwarded, and only to an ink signature, so the
            // drawn signature follows the widget's foreground colour.
            if (e.PropertyName == "ForegroundColor" && Widget.Field is SignatureFormField formField && formField.Signature != null)
            {
                if (formField.Signature is InkAnnotation signature)
                    signature.Color = Widget.ForegroundColor;
            }
        }
    }
}
