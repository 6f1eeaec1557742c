namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of an encrypted document that needs a password; a handler can give it and set <see cref="Handled"/>.</summary>
    public class PasswordRequestedEventArgs : EventArgs
    {
        /// <summary>Gets or sets the password.</summary>
        public string? Password { get; set; }

        /// <summary>Gets or sets a value indicating whether the handler gave the password, so the viewer shows no dialog.</summary>
        public bool Handled { get; set; }

        /// <summary>Gets or sets the document source (stream or bytes) that is loaded again with the password.</summary>
        internal object DocumentSource { get; set; } = null!;

        /// <summary>Lets go of the document source.</summary>
        internal void Unload()
        {
            // The null-forgiving assignment releases the document data. After Unload,
            // DocumentSource is null despite its declared type and must not be read.
            this.DocumentSource = null!;
            // The password is cleared too, so the event data no longer holds it.
            this.Password = null;
        }
    }
}
