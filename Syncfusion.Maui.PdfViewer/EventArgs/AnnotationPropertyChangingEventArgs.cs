namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of an annotation property about to change; a handler can cancel the change.</summary>
    internal class AnnotationPropertyChangingEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="AnnotationPropertyChangingEventArgs"/> class.</summary>
        internal AnnotationPropertyChangingEventArgs(string propertyName)
        {
            // CancelChange starts false. The change goes ahead unless a handler sets it, and any
            // later handler can set it back.
            this.PropertyName = propertyName;
        }

        /// <summary>Gets the name of the property.</summary>
        internal string PropertyName { get; }

        /// <summary>Gets or sets a value indicating whether the change is cancelled.</summary>
        internal bool CancelChange { get; set; }
    }
}
