using Syncfusion.TreeView.Engine;

namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Provides data for the <see cref="SfTreeView.ItemDragging"/> event.
    /// </summary>
    public class ItemDraggingEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the stage of the drag.
        /// </summary>
        public DragAction Action { get; internal set; }

        /// <summary>
        /// Gets the position of the pointer in the tree view.
        /// </summary>
        public Point Position { get; internal set; }

        /// <summary>
        /// Gets the nodes being dragged.
        /// </summary>
        public List<TreeViewNode>? DraggingNodes { get; internal set; }

        /// <summary>
        /// Gets where the nodes go relative to <see cref="TargetNode"/>.
        /// </summary>
        public DropPosition DropPosition { get; internal set; }

        /// <summary>
        /// Gets the node under the pointer.
        /// </summary>
        public TreeViewNode? TargetNode { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether the drag (at <see cref="DragAction.Start"/> or <see cref="DragAction.Dragging"/>) or the drop (at <see cref="DragAction.Dropping"/>) is cancelled.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the handler dealt with the move itself, so the tree does not (at <see cref="DragAction.Dragging"/>).
        /// </summary>
        public bool Handled { get; set; }
    }
}
