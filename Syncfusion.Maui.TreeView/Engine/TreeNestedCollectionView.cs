using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Syncfusion.TreeView.Engine
{
    /// <summary>
    /// Represents the nodes of a tree bound to nested collections: a node for each data item, and below it the nodes of the items in its child collection. It follows the changes of the collections.
    /// </summary>
    public class TreeNestedCollectionView : TreeQueryableCollectionView
    {
        #region Fields

        /// <summary>
        /// Gives the name of the property that holds the child items of a data item.
        /// </summary>
        private readonly Func<object, string?> childPropertyNameOf;

        /// <summary>
        /// The source collection that each node collection follows, with its handler.
        /// </summary>
        private readonly Dictionary<TreeViewNodeCollection, (INotifyCollectionChanged Source, NotifyCollectionChangedEventHandler Handler)> wiredSources = new Dictionary<TreeViewNodeCollection, (INotifyCollectionChanged, NotifyCollectionChangedEventHandler)>();

        /// <summary>
        /// The data item that each node follows, with its property-change handler.
        /// </summary>
        private readonly Dictionary<TreeViewNode, (INotifyPropertyChanged Item, PropertyChangedEventHandler Handler)> wiredItems = new Dictionary<TreeViewNode, (INotifyPropertyChanged, PropertyChangedEventHandler)>();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeNestedCollectionView"/> class.
        /// </summary>
        /// <param name="source">The source collection of the top-level items.</param>
        /// <param name="childPropertyNameOf">Gives the name of the property that holds the child items of a data item.</param>
        public TreeNestedCollectionView(IEnumerable source, Func<object, string?> childPropertyNameOf)
            : base(source)
        {
            // This must be set before Wire and Populate run, because Populate calls CreateNode,
            // which calls childPropertyNameOf for every item.
            this.childPropertyNameOf = childPropertyNameOf;
            // If the top-level source does not raise INotifyCollectionChanged, Wire records
            // nothing and the top-level nodes stay as first populated.
            this.Wire(this.Nodes, source);
            this.Populate(this.Nodes, source);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the collection of child items of a data item, from the named property.
        /// </summary>
        /// <param name="content">The data item.</param>
        /// <param name="childPropertyName">The name of the property that holds the child items.</param>
        /// <param name="node">The node of the data item.</param>
        /// <param name="flag">Whether the node's child nodes are to follow the collection from now on.</param>
        /// <returns>The collection, or null.</returns>
        public IEnumerable? GetChildSource(object? content, string childPropertyName, TreeViewNode node, bool flag = true)
        {
            // A null item, a missing property, or a value that is not IEnumerable all give null.
            // Wiring null unhooks any earlier source of these child nodes.
            IEnumerable? source = content == null ? null : TreeViewCollectionHelper.GetValue(content, childPropertyName) as IEnumerable;
            // With flag false, the collection is only read and the existing wiring is left
            // untouched; the drag checks call it this way.
            if (flag)
            {
                this.Wire(node.ChildNodes, source);
            }

            return source;
        }

        /// <inheritdoc/>
        internal override void Detach()
        {
            // This unhooks every collection and property handler and empties both maps. The nodes
            // already built stay in place.
            foreach ((INotifyCollectionChanged source, NotifyCollectionChangedEventHandler handler) in this.wiredSources.Values)
            {
                source.CollectionChanged -= handler;
            }

            this.wiredSources.Clear();

            foreach ((INotifyPropertyChanged item, PropertyChangedEventHandler handler) in this.wiredItems.Values)
            {
                item.PropertyChanged -= handler;
            }

            this.wiredItems.Clear();
        }

        /// <summary>
        /// Stops a node and the nodes below it from following their data items and child collections.
        /// </summary>
        /// <param name="node">The node.</param>
        private void UnwireItem(TreeViewNode node)
        {
            // The node's own item handler and its child collection's handler are both removed.
            // Then the same is done for every descendant, so a removed subtree keeps no handlers
            // on its data.
            if (this.wiredItems.Remove(node, out var wired))
            {
                wired.Item.PropertyChanged -= wired.Handler;
            }

            if (this.wiredSources.Remove(node.ChildNodes, out var wiredSource))
            {
                wiredSource.Source.CollectionChanged -= wiredSource.Handler;
            }

            // Callers run this before the node leaves its collection or is cleared, while
            // ChildNodes still holds the descendants to reach.
            foreach (TreeViewNode child in node.ChildNodes)
            {
                this.UnwireItem(child);
            }
        }

        /// <summary>
        /// Makes the node of a data item and the nodes below it.
        /// </summary>
        /// <param name="item">The data item.</param>
        /// <returns>The node.</returns>
        private TreeViewNode CreateNode(object? item)
        {
            // A null item, or an item whose childPropertyNameOf gives null, becomes a leaf node
            // that follows nothing.
            var node = new TreeViewNode { Content = item };
            string? childPropertyName = item == null ? null : this.childPropertyNameOf(item);
            if (item == null || childPropertyName == null)
            {
                return node;
            }

            // GetChildSource is called with flag true, so the new ChildNodes follow the child
            // collection from here on.
            this.Populate(node.ChildNodes, this.GetChildSource(item, childPropertyName, node));
            // Only items that raise INotifyPropertyChanged are followed for a replaced child
            // collection; other items keep the collection read here.
            if (item is INotifyPropertyChanged notifier)
            {
                PropertyChangedEventHandler handler = (sender, e) =>
                {
                    // Only a change of the child property rebuilds. Old children are unwired
                    // before the clear, and GetChildSource then wires ChildNodes to the new
                    // collection, or keeps the old wiring if the collection is the same object.
                    if (e.PropertyName == childPropertyName)
                    {
                        foreach (TreeViewNode child in node.ChildNodes)
                        {
                            this.UnwireItem(child);
                        }

                        node.ChildNodes.Clear();
                        this.Populate(node.ChildNodes, this.GetChildSource(item, childPropertyName, node));
                    }
                };
                notifier.PropertyChanged += handler;
                // Each call makes a new node, so each key is written once.
                this.wiredItems[node] = (notifier, handler);
            }

            return node;
        }

        /// <summary>
        /// Adds the nodes of the items of a collection.
        /// </summary>
        /// <param name="nodes">The node collection.</param>
        /// <param name="items">The items.</param>
        private void Populate(TreeViewNodeCollection nodes, IEnumerable? items)
        {
            // A null collection adds no nodes and is not an error.
            if (items == null)
            {
                return;
            }

            foreach (object? item in items)
            {
                nodes.Add(this.CreateNode(item));
            }
        }

        /// <summary>
        /// Makes a node collection follow the changes of a source collection.
        /// </summary>
        /// <param name="nodes">The node collection.</param>
        /// <param name="source">The source collection.</param>
        private void Wire(TreeViewNodeCollection nodes, IEnumerable? source)
        {
            // If the same source is already wired to this node collection, it is kept, so repeated
            // GetChildSource calls add no second handler. A different source replaces the old
            // subscription.
            if (this.wiredSources.TryGetValue(nodes, out var wired))
            {
                if (wired.Source == source)
                {
                    return;
                }

                wired.Source.CollectionChanged -= wired.Handler;
                this.wiredSources.Remove(nodes);
            }

            // A source without change notification is not recorded, and its later changes are not
            // seen.
            if (source is INotifyCollectionChanged notifier)
            {
                // The handler captures this node collection and its source, so one handler serves
                // exactly one level of the tree.
                NotifyCollectionChangedEventHandler handler = (sender, e) => this.OnSourceChanged(nodes, source, e);
                notifier.CollectionChanged += handler;
                this.wiredSources[nodes] = (notifier, handler);
            }
        }

        /// <summary>
        /// Takes a change of a source collection into its node collection, unless the collection is suspended.
        /// </summary>
        /// <param name="nodes">The node collection.</param>
        /// <param name="source">The source collection.</param>
        /// <param name="e">The change.</param>
        private void OnSourceChanged(TreeViewNodeCollection nodes, IEnumerable source, NotifyCollectionChangedEventArgs e)
        {
            // While suspended, the caller puts the node in itself, as the drop code does around
            // its data insert. Taking the same change here would add that node twice.
            if (nodes.IsSuspended)
            {
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // A start index of -1 means the position is unknown, and the items are
                    // appended. Example: two items at index 3 go to 3 and 4.
                    int index = e.NewStartingIndex < 0 ? nodes.Count : e.NewStartingIndex;
                    foreach (object? item in e.NewItems!)
                    {
                        nodes.Insert(index++, this.CreateNode(item));
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (object? item in e.OldItems!)
                    {
                        // The node at OldStartingIndex is used when its content equals the item;
                        // otherwise the first node whose content equals the item is used. Items
                        // with no node are skipped.
                        TreeViewNode? node = e.OldStartingIndex >= 0 && e.OldStartingIndex < nodes.Count && Equals(nodes[e.OldStartingIndex].Content, item) ? nodes[e.OldStartingIndex] : nodes.FirstOrDefault(candidate => Equals(candidate.Content, item));
                        if (node != null)
                        {
                            this.UnwireItem(node);
                            nodes.Remove(node);
                        }
                    }

                    break;
                case NotifyCollectionChangedAction.Move:
                    // The node moves with its wiring kept, using the indices as the event gives
                    // them.
                    nodes.Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                // Reset, Replace and any other action rebuild this whole level from the source.
                default:
                    foreach (TreeViewNode child in nodes)
                    {
                        this.UnwireItem(child);
                    }

                    nodes.Clear();
                    this.Populate(nodes, source);
                    break;
            }
        }

        #endregion
    }
}
