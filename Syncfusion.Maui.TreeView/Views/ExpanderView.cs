using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Holds the expander of a node (the glyph, the expander template's view or the loading indicator); a tap on it expands or collapses the node.
    /// </summary>
    internal class ExpanderView : SfContentView, ITapGestureListener
    {
        /// <summary>
        /// The node view that holds the expander.
        /// </summary>
        private readonly TreeNodeView treeNodeView;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpanderView"/> class.
        /// </summary>
        /// <param name="treeNodeView">The node view that holds the expander.</param>
        internal ExpanderView(TreeNodeView treeNodeView)
        {
            this.treeNodeView = treeNodeView;
            // The view is its own tap listener, so no separate listener object has to be kept
            // alive.
            this.AddGestureListener(this);
        }

        /// <inheritdoc/>
        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            // The true flag marks the tap as one on the expander, so the node view expands or
            // collapses the node instead of selecting it.
            this.treeNodeView.ProcessTreeViewTouchEvents(true, TreeViewTouchGesture.Tap, e);
        }
    }
}
