namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Specifies how a drag of a node starts.
    /// </summary>
    public enum TreeViewDragStartMode
    {
        /// <summary>
        /// Nodes are not dragged.
        /// </summary>
        None,

        /// <summary>
        /// A drag starts when a node is held.
        /// </summary>
        OnHold,
    }
}
