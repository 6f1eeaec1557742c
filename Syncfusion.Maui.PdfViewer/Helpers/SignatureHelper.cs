namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Holds the signature picked from the signature list until it is placed.</summary>
    internal static class SignatureHelper
    {
        /// <summary>Gets or sets the picked signature.</summary>
        internal static object? CurrentSignatureItem { get; set; }
    }
}
