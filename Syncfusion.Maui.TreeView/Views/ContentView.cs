using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Holds the content of a node (the default label or the item template's view); a tap on it selects the node.
    /// </summary>
    internal class ContentView : SfContentView, ITapGestureListener
    {
        /// <summary>
        /// The node view that holds the content.
        /// </summary>
        private readonly TreeNodeView treeNodeView;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentView"/> class.
        /// </summary>
        /// <param name="treeNodeView">The node view that holds the content.</param>
        internal ContentView(TreeNodeView treeNodeView)
        {
            this.treeNodeView = treeNodeView;
            // The view is its own tap listener, so no separate listener object has to be kept
            // alive.
            this.AddGestureListener(this);
        }

        /// <inheritdoc/>
        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            // The false flag marks the tap as one on the content rather than the expander, so the
            // node view handles it as a selection tap.
            this.treeNodeView.ProcessTreeViewTouchEvents(false, TreeViewTouchGesture.Tap, e);
        }
    }
}
