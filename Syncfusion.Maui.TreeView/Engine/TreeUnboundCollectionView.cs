namespace Syncfusion.TreeView.Engine
{
    /// <summary>
    /// Represents the nodes of an unbound tree: nodes that the app makes and puts in the tree itself.
    /// </summary>
    public class TreeUnboundCollectionView : TreeCollectionView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeUnboundCollectionView"/> class.
        /// </summary>
        /// <param name="nodes">The top-level nodes.</param>
        public TreeUnboundCollectionView(TreeViewNodeCollection nodes)
            : base(nodes)
        {
        }
    }
}
