namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of a custom bookmark of the outline view.</summary>
    internal class OutlineEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="OutlineEventArgs"/> class.</summary>
        internal OutlineEventArgs(string oldName, string name)
        {
            // Both names are kept, so a handler can find a renamed bookmark by its old name.
            this.OldName = oldName;
            this.Name = name;
        }

        /// <summary>Gets the name before the change.</summary>
        internal string OldName { get; }

        /// <summary>Gets the name of the bookmark.</summary>
        internal string Name { get; }
    }
}
