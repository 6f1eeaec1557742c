using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Syncfusion.TreeView.Engine
{
    /// <summary>
    /// Represents the child nodes of a node, or the top-level nodes of a tree. It sets the parent and level of the nodes put in it and passes its changes up the tree.
    /// </summary>
    public class TreeViewNodeCollection : ObservableCollection<TreeViewNode>
    {
        #region Fields

        /// <summary>
        /// The node whose child nodes these are; null for the top-level nodes.
        /// </summary>
        private readonly TreeViewNode? ownerNode;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewNodeCollection"/> class for top-level nodes.
        /// </summary>
        public TreeViewNodeCollection()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewNodeCollection"/> class for the child nodes of a node.
        /// </summary>
        /// <param name="ownerNode">The node whose child nodes these are.</param>
        internal TreeViewNodeCollection(TreeViewNode? ownerNode)
        {
            // A null owner marks the top level. RaiseTreeChanged stops here and fires TreeChanged,
            // instead of climbing further.
            this.ownerNode = ownerNode;
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs, on the collection of top-level nodes, when a node of the tree or a collection in it changes.
        /// </summary>
        internal event Action<TreeViewNode?, string>? TreeChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether changes of the bound source are not to be taken into the collection.
        /// </summary>
        internal bool IsSuspended { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Stops taking changes of the bound source into the collection, while the caller puts nodes in it itself.
        /// </summary>
        public void Suspend()
        {
            this.IsSuspended = true;
        }

        /// <summary>
        /// Takes changes of the bound source into the collection again.
        /// </summary>
        public void Resume()
        {
            this.IsSuspended = false;
        }

        /// <summary>
        /// Passes a change of the tree up to the collection of the top-level nodes.
        /// </summary>
        /// <param name="node">The node that changed.</param>
        /// <param name="change">The name of what changed.</param>
        internal void RaiseTreeChanged(TreeViewNode? node, string change)
        {
            // The change climbs from child collection to owner node, to that node's Owner
            // collection, and on until it reaches a collection with no owner node.
            if (this.ownerNode != null)
            {
                this.ownerNode.RaiseTreeChanged(node, change);
            }
            else
            {
                this.TreeChanged?.Invoke(node, change);
            }
        }

        /// <inheritdoc/>
        protected override void InsertItem(int index, TreeViewNode item)
        {
            // The node is attached before the base insert, so it already has its parent and level
            // when CollectionChanged fires.
            this.Attach(item);
            base.InsertItem(index, item);
        }

        /// <inheritdoc/>
        protected override void SetItem(int index, TreeViewNode item)
        {
            TreeViewNode old = this[index];
            // The replacement is attached before the base set, and the old node is detached after
            // it, so it is cut loose only once it is out of the list.
            this.Attach(item);
            base.SetItem(index, item);
            Detach(old);
        }

        /// <inheritdoc/>
        protected override void RemoveItem(int index)
        {
            TreeViewNode item = this[index];
            // The node is read before removal, because the index no longer reaches it afterwards.
            base.RemoveItem(index);
            Detach(item);
        }

        /// <inheritdoc/>
        protected override void ClearItems()
        {
            // The list is copied first because the base clear empties it; the nodes are detached
            // after the Reset notification.
            List<TreeViewNode> items = this.ToList();
            base.ClearItems();
            foreach (TreeViewNode item in items)
            {
                Detach(item);
            }
        }

        /// <inheritdoc/>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            // Every change, Reset included, reports ChildNodes on the owner node; the owner is
            // null at the top level.
            this.RaiseTreeChanged(this.ownerNode, nameof(TreeViewNode.ChildNodes));
        }

        /// <summary>
        /// Takes a node out of the collection that held it.
        /// </summary>
        /// <param name="node">The node.</param>
        private static void Detach(TreeViewNode node)
        {
            // Level is left as it was; the next Attach sets it again.
            node.Owner = null;
            node.ParentNode = null;
        }

        /// <summary>
        /// Sets the parent and level of a node put in the collection, and the levels below it.
        /// </summary>
        /// <param name="node">The node.</param>
        private void Attach(TreeViewNode node)
        {
            // A node held by another collection is removed from it first, so it ends up with only
            // this Owner. That removal detaches it before it is attached here.
            if (node.Owner != null && node.Owner != this)
            {
                node.Owner.Remove(node);
            }

            node.Owner = this;
            node.ParentNode = this.ownerNode;
            // Example: with an owner at level 2, the node gets level 3 and its children level 4.
            SetLevel(node, this.ownerNode == null ? 0 : this.ownerNode.Level + 1);
        }

        /// <summary>
        /// Sets the level of a node and of the nodes below it.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="level">The level.</param>
        private static void SetLevel(TreeViewNode node, int level)
        {
            node.Level = level;
            foreach (TreeViewNode child in node.ChildNodes)
            {
                SetLevel(child, level + 1);
            }
        }

        #endregion
    }
}
