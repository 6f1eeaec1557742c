namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Specifies the binding context of the item template in a bound tree.
    /// </summary>
    public enum ViewType
    {
        /// <summary>
        /// The data item of the node.
        /// </summary>
        Default,

        /// <summary>
        /// The node (<see cref="Syncfusion.TreeView.Engine.TreeViewNode"/>).
        /// </summary>
        Node,
    }
}
