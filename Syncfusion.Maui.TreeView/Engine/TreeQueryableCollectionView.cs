using System.Collections;

namespace Syncfusion.TreeView.Engine
{
    /// <summary>
    /// Represents the nodes of a tree made from a source collection of data items.
    /// </summary>
    public abstract class TreeQueryableCollectionView : TreeCollectionView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeQueryableCollectionView"/> class.
        /// </summary>
        /// <param name="source">The source collection of the top-level items.</param>
        protected TreeQueryableCollectionView(IEnumerable source)
            : base(new TreeViewNodeCollection())
        {
            // The base receives a new, empty node collection that subclasses fill. Source is kept
            // as given, and the drop code reads the top-level list from it.
            this.Source = source;
        }

        /// <summary>
        /// Gets the source collection of the top-level items.
        /// </summary>
        public IEnumerable Source { get; }
    }
}
