namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents a group of toolbar items that stand together at one place of their toolbar.
    /// </summary>
    public class ImageEditorToolbarGroupItem : IImageEditorToolbarItem
    {
        /// <summary>Gets or sets the items of the group.</summary>
        public List<ImageEditorToolbarItem> Items { get; set; } = new List<ImageEditorToolbarItem>();

        /// <summary>Gets or sets where the group stands in its toolbar.</summary>
        public ToolbarGroupItemAlignment Alignment { get; set; }

        /// <summary>Gets or sets the name of the group.</summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>Gets or sets a value indicating whether the group is shown.</summary>
        public bool IsVisible { get; set; } = true;

        /// <summary>Gets or sets a value indicating whether the group can be tapped.</summary>
        public bool IsEnabled { get; set; } = true;
    }
}
