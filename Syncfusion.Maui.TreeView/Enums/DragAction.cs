namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Specifies the stage of a drag that the <see cref="SfTreeView.ItemDragging"/> event reports.
    /// </summary>
    public enum DragAction
    {
        /// <summary>
        /// The drag starts.
        /// </summary>
        Start,

        /// <summary>
        /// The dragged nodes move.
        /// </summary>
        Dragging,

        /// <summary>
        /// The nodes are about to be dropped; cancel to keep the tree as it is.
        /// </summary>
        Dropping,

        /// <summary>
        /// The nodes were dropped.
        /// </summary>
        Drop,
    }
}
