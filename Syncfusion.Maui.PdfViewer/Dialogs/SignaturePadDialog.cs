namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The dialog that holds a signature pad; the viewer shows and closes it (the pad itself is in <see cref="SignatureViewOverlay"/>).</summary>
    internal class SignaturePadDialog : DialogBase
    {
        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="SignaturePadDialog"/> class.</summary>
        internal SignaturePadDialog()
        {
            // The title comes from the localized resources, so it follows the current culture.
            this.Title = SfPdfViewerResources.GetLocalizedString("Signature");
        }

        #endregion
    }
}
