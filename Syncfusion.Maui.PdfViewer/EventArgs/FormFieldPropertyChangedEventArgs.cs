namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of a changed form field (or widget) property, with its old and new value.</summary>
    internal class FormFieldPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="FormFieldPropertyChangedEventArgs"/> class.</summary>
        internal FormFieldPropertyChangedEventArgs(string? propertyName, object? oldValue, object? newValue)
            : base(propertyName)
        {
            // The name goes to the base PropertyChangedEventArgs. The values are boxed as object.
            this.OldValue = oldValue;
            // A handler casts OldValue and NewValue to the property's type and must allow either
            // to be null.
            this.NewValue = newValue;
        }

        /// <summary>Gets the value before the change.</summary>
        internal object? OldValue { get; }

        /// <summary>Gets the value after the change.</summary>
        internal object? NewValue { get; }
    }
}
