namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents a toolbar of the image editor: its items, orientation and position.
    /// </summary>
    public class ImageEditorToolbar
    {
        /// <summary>Gets or sets the items, single items or groups of items.</summary>
        public List<IImageEditorToolbarItem> ToolbarItems { get; set; } = new List<IImageEditorToolbarItem>();

        /// <summary>Gets or sets the direction of the items.</summary>
        public ToolbarOrientation Orientation { get; set; }

        /// <summary>Gets or sets the side of the editor the toolbar stands at.</summary>
        public ToolbarPosition Position { get; set; }

        /// <summary>Gets or sets a value indicating whether the toolbar is shown.</summary>
        public bool IsVisible { get; set; } = true;

        /// <summary>Gets or sets the name of the toolbar.</summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>Gets or sets the view that shows the toolbar.</summary>
        internal View? ToolbarView { get; set; }
    }
}
