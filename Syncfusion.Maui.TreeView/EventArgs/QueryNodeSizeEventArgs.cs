using Syncfusion.TreeView.Engine;

namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Provides data for the <see cref="SfTreeView.QueryNodeSize"/> event, which asks the height of a node.
    /// </summary>
    public class QueryNodeSizeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the node.
        /// </summary>
        public TreeViewNode? Node { get; internal set; }

        /// <summary>
        /// Gets or sets the height of the node; it is used when <see cref="Handled"/> is set.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Gets the row information of the node, whose <see cref="TreeViewItemInfoBase.CalculateHeight"/> gives the height that fits its content.
        /// </summary>
        public TreeViewItemInfo? TreeNodeInfo { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="Height"/> is to be used.
        /// </summary>
        public bool Handled { get; set; }
    }
}
