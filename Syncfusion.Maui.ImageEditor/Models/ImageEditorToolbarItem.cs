using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents an item of an image editor toolbar, with the toolbars it opens.
    /// </summary>
    public class ImageEditorToolbarItem : IImageEditorToolbarItem
    {
        /// <summary>Gets or sets the name of the item; the built-in names pick the built-in icons and actions.</summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>Gets or sets a value indicating whether the item shows a tooltip.</summary>
        public bool ShowTooltip { get; set; } = true;

        /// <summary>Gets or sets a value indicating whether the toolbars the item opens take the place of its toolbar.</summary>
        public bool SubToolbarOverlay { get; set; } = true;

        /// <summary>Gets or sets the toolbars the item opens.</summary>
        public List<ImageEditorToolbar>? SubToolbars { get; set; } = new List<ImageEditorToolbar>();

        /// <summary>Gets or sets a value indicating whether the item is shown.</summary>
        public bool IsVisible { get; set; } = true;

        /// <summary>Gets or sets a value indicating whether the item can be tapped.</summary>
        public bool IsEnabled { get; set; } = true;

        /// <summary>Gets or sets the text the item shows instead of an icon.</summary>
        public string Text { get; set; } = string.Empty;

        /// <summary>Gets or sets the colour of a colour item.</summary>
        public Color? Color { get; set; }

        /// <summary>Gets or sets the view the item shows; the built-in items make their own.</summary>
        public View? View { get; set; }

        /// <summary>Gets or sets the toolbar item that shows this item.</summary>
        internal SfToolbarItem? ToolbarItem { get; set; }
    }
}
