namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of a signature made in the signature dialog.</summary>
    public class SignatureCreatedEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="SignatureCreatedEventArgs"/> class.</summary>
        public SignatureCreatedEventArgs(Annotation signature)
        {
            // The property has no setter, so handlers read the signature but cannot swap it.
            this.Signature = signature;
        }

        /// <summary>Gets the signature.</summary>
        public Annotation Signature { get; }
    }
}
