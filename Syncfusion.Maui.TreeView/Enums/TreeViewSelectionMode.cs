namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Specifies how taps select nodes.
    /// </summary>
    public enum TreeViewSelectionMode
    {
        /// <summary>
        /// Nodes are not selected.
        /// </summary>
        None,

        /// <summary>
        /// A tap selects one node.
        /// </summary>
        Single,

        /// <summary>
        /// A tap selects one node; a tap on the selected node deselects it.
        /// </summary>
        SingleDeselect,

        /// <summary>
        /// A tap adds a node to the selection or takes it out.
        /// </summary>
        Multiple,
    }
}
