using System.ComponentModel;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Provides data for the <see cref="SfImageEditor.ToolbarItemSelected"/> event; setting Cancel stops the item's action.
    /// </summary>
    public class ToolbarItemSelectedEventArgs : CancelEventArgs
    {
        /// <summary>Gets the tapped item.</summary>
        public ImageEditorToolbarItem? ToolbarItem { get; internal set; }
    }
}
