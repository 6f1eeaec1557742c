namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Specifies which touch input draws ink.</summary>
    public enum TouchScreenInputMode
    {
        /// <summary>Both finger and stylus draw.</summary>
        FingerAndStylus,

        /// <summary>Only a stylus draws; a finger scrolls.</summary>
        Stylus,
    }
}
