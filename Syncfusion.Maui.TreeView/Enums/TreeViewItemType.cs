namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Specifies the kind of a row of the tree.
    /// </summary>
    internal enum TreeViewItemType
    {
        /// <summary>
        /// The row of a node.
        /// </summary>
        Node,

        /// <summary>
        /// The view that shows when the tree has no nodes.
        /// </summary>
        EmptyView,
    }
}
