namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The default look of sticky notes.</summary>
    public class StickyNoteAnnotationSettings
    {
        /// <summary>Gets or sets the colour of the icon.</summary>
        public Color Color { get; set; } = Color.FromArgb("#FFD700");

        /// <summary>Gets or sets the opacity.</summary>
        public float Opacity { get; set; } = 1;

        /// <summary>Gets or sets the icon.</summary>
        public StickyNoteIcon Icon { get; set; } = StickyNoteIcon.Comment;
    }
}
