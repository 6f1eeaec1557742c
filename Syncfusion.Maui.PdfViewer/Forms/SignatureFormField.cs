namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A signature form field; its signature is an ink or stamp annotation over the field.</summary>
    public class SignatureFormField : FormField
    {
        private object? signature;

        /// <summary>Initializes a new instance of the <see cref="SignatureFormField"/> class.</summary>
        internal SignatureFormField(string name, int pageNumber)
            : base(name, pageNumber)
        {
        }

        /// <summary>Gets or sets the signature on the field.</summary>
        public object? Signature
        {
            get => this.signature;
            set
            {
                // Compares references, so assigning the same annotation again raises nothing.
                if (this.signature != value)
                {
                    object? oldValue = this.signature;
                    this.signature = value;
                    // Clearing the signature leaves AssociatedSignature set. The last signature
                    // made for the field stays reachable after Reset.
                    if (value != null)
                    {
                        this.AssociatedSignature = value;
                    }

                    this.OnPropertyChanged(nameof(this.Signature), oldValue, value);
                }
            }
        }

        /// <summary>Gets or sets the signature made for the field, kept when it is moved off the field.</summary>
        internal object? AssociatedSignature { get; set; }

        /// <inheritdoc/>
        internal override void Reset()
        {
            this.Signature = null;
        }
    }
}
