namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// An item of an image editor toolbar: a single item or a group of items.
    /// </summary>
    public interface IImageEditorToolbarItem
    {
        /// <summary>Gets the name of the item.</summary>
        string Name { get; }

        /// <summary>Gets a value indicating whether the item is shown.</summary>
        bool IsVisible { get; }

        /// <summary>Gets a value indicating whether the item can be tapped.</summary>
        bool IsEnabled { get; }
    }
}
