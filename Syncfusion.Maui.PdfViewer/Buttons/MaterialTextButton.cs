namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A Material button that shows a text.</summary>
    internal class MaterialTextButton : MaterialButton
    {
        /// <summary>Initializes a new instance of the <see cref="MaterialTextButton"/> class.</summary>
        internal MaterialTextButton()
        {
            // Text, hover and pressed share one text colour; the disabled text colour keeps the
            // base default. Each setter re-applies the look.
            this.NormalTextColor = this.HoverTextColor = this.PressedTextColor = Color.FromArgb("#6750A4");
            this.HoverBackgroundColor = Color.FromRgba(103, 80, 164, 20);
            this.PressedBackgroundColor = Color.FromRgba(103, 80, 164, 31);
        }
    }
}
