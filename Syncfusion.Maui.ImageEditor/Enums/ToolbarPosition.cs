namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Specifies the side of the editor a toolbar stands at.
    /// </summary>
    public enum ToolbarPosition
    {
        /// <summary>The top, or the left of a vertical toolbar.</summary>
        Start,

        /// <summary>The bottom, or the right of a vertical toolbar.</summary>
        End,
    }
}
