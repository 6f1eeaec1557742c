namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of a changed annotation property, with its old and new value.</summary>
    internal class AnnotationPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="AnnotationPropertyChangedEventArgs"/> class.</summary>
        internal AnnotationPropertyChangedEventArgs(string? propertyName, object? oldValue, object? newValue)
            : base(propertyName)
        {
            // The name goes to the base PropertyChangedEventArgs, so handlers of that base type
            // also receive this data.
            this.OldValue = oldValue;
            // Both values are boxed as object. A handler casts them to the property's type and
            // must allow for null.
            this.NewValue = newValue;
        }

        /// <summary>Gets the value before the change.</summary>
        internal object? OldValue { get; }

        /// <summary>Gets the value after the change.</summary>
        internal object? NewValue { get; }
    }
}
