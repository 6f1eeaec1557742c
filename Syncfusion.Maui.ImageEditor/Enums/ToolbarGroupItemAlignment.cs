namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Specifies where a group of items stands in its toolbar.
    /// </summary>
    public enum ToolbarGroupItemAlignment
    {
        /// <summary>At the start.</summary>
        Start,

        /// <summary>In the middle.</summary>
        Center,

        /// <summary>At the end.</summary>
        End,
    }
}
