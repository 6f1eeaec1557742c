using System.Collections.Specialized;

namespace Syncfusion.TreeView.Engine
{
    /// <summary>
    /// Represents the nodes that show, in their row order: the top-level nodes and, below each expanded node, its child nodes.
    /// </summary>
    public class TopLevelNode
    {
        #region Fields

        /// <summary>
        /// The nodes that show, in row order.
        /// </summary>
        private List<TreeViewNode> nodes = new List<TreeViewNode>();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TopLevelNode"/> class over the top-level nodes of a tree.
        /// </summary>
        /// <param name="rootNodes">The top-level nodes.</param>
        internal TopLevelNode(TreeViewNodeCollection rootNodes)
        {
            this.RootNodes = rootNodes;
            // The row list is built once here; afterwards only OnTreeChanged keeps it current.
            this.nodes = this.Flatten();
            rootNodes.TreeChanged += this.OnTreeChanged;
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when rows are added or removed (action, first row, number of rows).
        /// </summary>
        internal event Action<NotifyCollectionChangedAction, int, int>? RowsChanged;

        /// <summary>
        /// Occurs when a property of a node changes that its row shows (node, property name).
        /// </summary>
        internal event Action<TreeViewNode, string>? NodeChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the number of rows.
        /// </summary>
        public int Count => this.nodes.Count;

        /// <summary>
        /// Gets the top-level nodes.
        /// </summary>
        public TreeViewNodeCollection RootNodes { get; }

        /// <summary>
        /// Gets the node of a row.
        /// </summary>
        /// <param name="index">The row index.</param>
        /// <returns>The node.</returns>
        public TreeViewNode this[int index] => this.nodes[index];

        #endregion

        #region Methods

        /// <summary>
        /// Gets the row of a node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>The row index, or -1 if the node does not show.</returns>
        public int IndexOf(TreeViewNode? node)
        {
            return node == null ? -1 : this.nodes.IndexOf(node);
        }

        /// <summary>
        /// Gets the node of the tree that is the given node or has the given content, whether it shows or not.
        /// </summary>
        /// <param name="item">A node or the content of a node.</param>
        /// <returns>The node, or null.</returns>
        public TreeViewNode? GetNode(object? item)
        {
            return Find(this.RootNodes, item);
        }

        /// <summary>
        /// Puts a node at an index among the child nodes of its parent node, or among the top-level nodes if it has none.
        /// </summary>
        /// <param name="index">The index among the node's siblings.</param>
        /// <param name="node">The node.</param>
        public void Insert(int index, TreeViewNode node)
        {
            // The index counts siblings, not rows. The row list is not changed here; it follows
            // from OnTreeChanged.
            TreeViewNodeCollection siblings = node.ParentNode?.ChildNodes ?? this.RootNodes;
            siblings.Insert(index, node);
        }

        /// <summary>
        /// Takes a node out of the tree.
        /// </summary>
        /// <param name="node">The node.</param>
        public void Remove(TreeViewNode node)
        {
            (node.Owner ?? node.ParentNode?.ChildNodes ?? this.RootNodes).Remove(node);
        }

        /// <summary>
        /// Finds a node or the node of a content below the given nodes.
        /// </summary>
        /// <param name="nodes">The nodes to search.</param>
        /// <param name="item">A node or the content of a node.</param>
        /// <returns>The node, or null.</returns>
        private static TreeViewNode? Find(TreeViewNodeCollection nodes, object? item)
        {
            foreach (TreeViewNode node in nodes)
            {
                // A node matches only by reference. Content is compared only when the item is not
                // itself a node, and a null item matches the first node with null content. The
                // search is depth-first and includes collapsed branches.
                if (node == item || (item is not TreeViewNode && Equals(node.Content, item)))
                {
                    return node;
                }

                TreeViewNode? found = Find(node.ChildNodes, item);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Lists the nodes that show, in row order.
        /// </summary>
        /// <returns>The nodes.</returns>
        private List<TreeViewNode> Flatten()
        {
            var rows = new List<TreeViewNode>();
            // Roots and children are pushed in reverse, so the first one is popped first. This
            // gives rows in display order: roots A (expanded, with A1 and A2) and B give A, A1,
            // A2, B. Children of collapsed nodes never enter the list.
            var pending = new Stack<TreeViewNode>(this.RootNodes.Reverse());
            while (pending.Count > 0)
            {
                TreeViewNode node = pending.Pop();
                rows.Add(node);
                if (node.IsExpanded)
                {
                    foreach (TreeViewNode child in node.ChildNodes.Reverse())
                    {
                        pending.Push(child);
                    }
                }
            }

            return rows;
        }

        /// <summary>
        /// Lists the rows again after a change of the tree and tells which rows were added or removed.
        /// </summary>
        /// <param name="node">The node that changed, or the node whose child nodes changed.</param>
        /// <param name="change">The name of what changed.</param>
        private void OnTreeChanged(TreeViewNode? node, string change)
        {
            // Other changes leave the order of rows as it is and are only passed on as
            // NodeChanged.
            if (change == nameof(TreeViewNode.ChildNodes) || change == nameof(TreeViewNode.IsExpanded))
            {
                List<TreeViewNode> old = this.nodes;
                this.nodes = this.Flatten();
                int prefix = 0;
                while (prefix < old.Count && prefix < this.nodes.Count && old[prefix] == this.nodes[prefix])
                {
                    prefix++;
                }

                int suffix = 0;
                // Suffix is limited to what the prefix leaves, so the two never overlap. For old
                // A,B,C and new A,X,B,C, prefix 1 and suffix 2 give one row added at row 1.
                while (suffix < old.Count - prefix && suffix < this.nodes.Count - prefix && old[old.Count - 1 - suffix] == this.nodes[this.nodes.Count - 1 - suffix])
                {
                    suffix++;
                }

                int removed = old.Count - prefix - suffix;
                int added = this.nodes.Count - prefix - suffix;
                // A single block added or removed is reported exactly. A replacement, where rows
                // are both added and removed, is sent as Reset over all rows. Equal lists raise
                // nothing.
                if (removed == 0 && added > 0)
                {
                    this.RowsChanged?.Invoke(NotifyCollectionChangedAction.Add, prefix, added);
                }
                else if (added == 0 && removed > 0)
                {
                    this.RowsChanged?.Invoke(NotifyCollectionChangedAction.Remove, prefix, removed);
                }
                else if (added > 0 || removed > 0)
                {
                    this.RowsChanged?.Invoke(NotifyCollectionChangedAction.Reset, 0, this.nodes.Count);
                }
            }

            if (node != null)
            {
                // A change of the child nodes is reported as HasChildNodes, since that is what the
                // row shows. This fires even when no rows changed.
                this.NodeChanged?.Invoke(node, change == nameof(TreeViewNode.ChildNodes) ? nameof(TreeViewNode.HasChildNodes) : change);
            }
        }

        #endregion
    }
}
