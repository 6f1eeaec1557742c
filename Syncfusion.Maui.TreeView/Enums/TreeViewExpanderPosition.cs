namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Specifies the side of a node where its expander shows.
    /// </summary>
    public enum TreeViewExpanderPosition
    {
        /// <summary>
        /// At the start of the node.
        /// </summary>
        Start,

        /// <summary>
        /// At the end of the node.
        /// </summary>
        End,
    }
}
