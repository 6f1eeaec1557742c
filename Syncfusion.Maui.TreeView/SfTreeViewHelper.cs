using System.Collections;
using Syncfusion.TreeView.Engine;

namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Finds the child property, source collection and row of nodes of <see cref="SfTreeView"/>.
    /// </summary>
    internal static class SfTreeViewHelper
    {
        /// <summary>
        /// Gets the hierarchy descriptor that applies to the content of a node.
        /// </summary>
        /// <param name="treeView">The tree view.</param>
        /// <param name="node">The node.</param>
        /// <returns>The descriptor, or null.</returns>
        internal static HierarchyPropertyDescriptor? GetHierarchyPropertyDescriptor(SfTreeView? treeView, TreeViewNode? node)
        {
            object? content = node?.Content;
            // The first descriptor whose TargetType is null or matches the content wins, so list
            // order matters: a descriptor with a null TargetType placed first matches every item.
            // A null node or null content gives null.
            return content == null ? null : treeView?.HierarchyPropertyDescriptors.FirstOrDefault(descriptor => descriptor.TargetType == null || descriptor.TargetType.IsInstanceOfType(content));
        }

        /// <summary>
        /// Gets the name of the property that holds the child items of a data item: from its hierarchy descriptor when there are descriptors, else <see cref="SfTreeView.ChildPropertyName"/>.
        /// </summary>
        /// <param name="treeView">The tree view.</param>
        /// <param name="item">The data item.</param>
        /// <returns>The property name, or null.</returns>
        internal static string? GetChildPropertyName(SfTreeView treeView, object item)
        {
            // Once any descriptor exists, ChildPropertyName is ignored. An item that matches no
            // descriptor then gets null, not the tree's ChildPropertyName.
            if (treeView.HierarchyPropertyDescriptors.Count > 0)
            {
                // The node here only carries the item into the descriptor lookup.
                return GetHierarchyPropertyDescriptor(treeView, new TreeViewNode { Content = item })?.ChildPropertyName;
            }

            // An empty name counts as no name, so callers need only check for null.
            return string.IsNullOrEmpty(treeView.ChildPropertyName) ? null : treeView.ChildPropertyName;
        }

        /// <summary>
        /// Gets a source collection as a list that items can be put in.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <returns>The list, or null.</returns>
        internal static IList? GetSourceListCollection(IEnumerable? collection)
        {
            // Only a source that implements IList can be changed; any other enumerable gives null,
            // and the caller then does nothing.
            return collection as IList;
        }

        /// <summary>
        /// Gets the node of a row.
        /// </summary>
        /// <param name="treeView">The tree view.</param>
        /// <param name="rowIndex">The row index.</param>
        /// <returns>The node, or null.</returns>
        internal static TreeViewNode? GetNodeAtRowIndex(SfTreeView treeView, int rowIndex)
        {
            TopLevelNode? rows = treeView.View?.RootNode;
            // No view, or an index outside 0 to Count - 1, gives null instead of throwing.
            return rows == null || rowIndex < 0 || rowIndex >= rows.Count ? null : rows[rowIndex];
        }

        /// <summary>
        /// Takes the data item of a node out of the source collection that holds it; the tree follows.
        /// </summary>
        /// <param name="treeView">The tree view.</param>
        /// <param name="node">The node.</param>
        internal static void RemoveNodeOnBoundView(SfTreeView treeView, TreeViewNode node)
        {
            TreeViewNode? parent = node.ParentNode;
            IEnumerable? source = treeView.ItemsSource;
            // A child's item lives in its parent's child collection, not in ItemsSource. A node
            // without a parent, or whose parent has null content, is looked up in ItemsSource.
            if (parent?.Content != null && treeView.View is TreeNestedCollectionView view)
            {
                string? childPropertyName = GetChildPropertyName(treeView, parent.Content);
                // Without a child property name the source is null, so nothing is removed.
                source = childPropertyName == null ? null : view.GetChildSource(parent.Content, childPropertyName, parent, false);
            }

            // IList.Remove takes out only the first equal item, so with duplicates a later copy
            // stays.
            GetSourceListCollection(source)?.Remove(node.Content);
        }
    }
}
