namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of a signature made in the signature dialog.</summary>
    internal class SignatureCreationCompletedEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="SignatureCreationCompletedEventArgs"/> class.</summary>
        internal SignatureCreationCompletedEventArgs(Annotation signature, bool canShowToast)
        {
            // Both values are fixed at construction and have no setters, so a handler can read the
            // signature and toast choice but not change them.
            this.Signature = signature;
            this.CanShowToast = canShowToast;
        }

        /// <summary>Gets the signature.</summary>
        internal Annotation Signature { get; }

        /// <summary>Gets a value indicating whether the viewer tells the user to tap where the signature goes.</summary>
        internal bool CanShowToast { get; }
    }
}
