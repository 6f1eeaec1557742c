namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Specifies the border style of a shape annotation.</summary>
    public enum BorderStyle
    {
        /// <summary>A solid border.</summary>
        Solid,

        /// <summary>A cloud border made of arcs.</summary>
        Cloudy,
    }
}
