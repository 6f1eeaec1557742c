namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of a document that failed to load; a handler that sets <see cref="Handled"/> stops the viewer's message dialog.</summary>
    public class DocumentLoadFailedEventArgs : EventArgs
    {
        /// <summary>Gets the message of the failure.</summary>
        public string Message { get; private set; } = string.Empty;

        /// <summary>Gets the exception of the failure, if any.</summary>
        public Exception? Exception { get; private set; }

        /// <summary>Gets or sets a value indicating whether the handler handled the failure.</summary>
        public bool Handled { get; set; }

        /// <summary>Sets the failure.</summary>
        internal void SetData(Exception? exception, string? message, string? stackTrace, string? source)
        {
            // Exception stays null when a failure is reported without one.
            this.Exception = exception;
            // An explicit message takes precedence over the exception's. With neither, Message
            // becomes empty, never null.
            this.Message = message ?? exception?.Message ?? string.Empty;
        }
    }
}
