namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Specifies the direction in which a toolbar lays its items out.
    /// </summary>
    public enum ToolbarOrientation
    {
        /// <summary>Items in a row.</summary>
        Horizontal,

        /// <summary>Items in a column.</summary>
        Vertical,
    }
}
