namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Specifies where the dragged nodes go relative to the node under the pointer.
    /// </summary>
    public enum DropPosition
    {
        /// <summary>
        /// No valid drop.
        /// </summary>
        None,

        /// <summary>
        /// Above the node, as its sibling.
        /// </summary>
        DropAbove,

        /// <summary>
        /// Below the node, as its sibling.
        /// </summary>
        DropBelow,

        /// <summary>
        /// Into the node, as its last child.
        /// </summary>
        DropAsChild,
    }
}
