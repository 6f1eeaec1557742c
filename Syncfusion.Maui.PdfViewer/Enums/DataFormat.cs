namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Specifies the format of exported and imported form data.</summary>
    public enum DataFormat
    {
        /// <summary>XML forms data format.</summary>
        XFdf,

        /// <summary>Forms data format.</summary>
        Fdf,

        /// <summary>JSON.</summary>
        Json,

        /// <summary>Plain XML.</summary>
        Xml,
    }
}
