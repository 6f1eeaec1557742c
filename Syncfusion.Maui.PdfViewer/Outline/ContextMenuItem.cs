namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>An item of the custom bookmark's edit menu.</summary>
    internal class ContextMenuItem
    {
        /// <summary>Initializes a new instance of the <see cref="ContextMenuItem"/> class.</summary>
        internal ContextMenuItem(string name, string icon)
        {
            // Both values are fixed at construction, so the item needs no change notification.
            this.Name = name;
            this.Icon = icon;
        }

        /// <summary>Gets the text.</summary>
        public string Name { get; }

        /// <summary>Gets the icon glyph.</summary>
        public string Icon { get; }
    }
}
