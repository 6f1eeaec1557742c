namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// The default expander of a node: a glyph that points right (or left) when collapsed and down when expanded.
    /// </summary>
    internal class SfExpanderViewLabel : Label
    {
        /// <summary>
        /// Gets or sets the colour of the glyph.
        /// </summary>
        internal Color ExpanderColor { get; set; } = Color.FromArgb("#49454F");
    }
}
