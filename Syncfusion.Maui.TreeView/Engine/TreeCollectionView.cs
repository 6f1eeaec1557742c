namespace Syncfusion.TreeView.Engine
{
    /// <summary>
    /// Represents the nodes of a tree: the top-level nodes and the rows that show.
    /// </summary>
    public abstract class TreeCollectionView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeCollectionView"/> class.
        /// </summary>
        /// <param name="nodes">The top-level nodes.</param>
        protected TreeCollectionView(TreeViewNodeCollection nodes)
        {
            // Subclasses fill this collection after the base constructor returns, so it may still
            // be empty here; RootNode is built from the same collection object as Nodes.
            this.Nodes = nodes;
            this.RootNode = new TopLevelNode(nodes);
        }

        /// <summary>
        /// Gets the top-level nodes.
        /// </summary>
        public TreeViewNodeCollection Nodes { get; }

        /// <summary>
        /// Gets the rows that show.
        /// </summary>
        public TopLevelNode RootNode { get; }

        /// <summary>
        /// Stops following the source of the nodes.
        /// </summary>
        internal virtual void Detach()
        {
        }
    }
}
