using Syncfusion.TreeView.Engine;

namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Handles the taps on the nodes of <see cref="SfTreeView"/>: a tap on the expander expands or collapses the node, a tap on the content selects it as <see cref="SfTreeView.SelectionMode"/> says.
    /// </summary>
    internal class SelectionController
    {
        #region Fields

        /// <summary>
        /// The tree view.
        /// </summary>
        private readonly SfTreeView treeView;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionController"/> class.
        /// </summary>
        /// <param name="treeView">The tree view.</param>
        internal SelectionController(SfTreeView treeView)
        {
            this.treeView = treeView;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets what stands for a node's content in the selected items: the data item in a bound tree, its node in an unbound one.
        /// </summary>
        /// <param name="content">The content of a node.</param>
        /// <returns>The selected item that stands for it.</returns>
        internal object? ResolveTreeNodeContent(object? content)
        {
            // With a null View this returns null.
            return this.treeView.ItemsSource != null ? content : this.treeView.View?.RootNode.GetNode(content);
        }

        /// <summary>
        /// Handles a gesture on a node.
        /// </summary>
        /// <param name="gesture">The gesture.</param>
        /// <param name="itemInfo">The row of the node.</param>
        /// <param name="hitPoint">Where the gesture was, in the view that got it.</param>
        /// <param name="isExpanderView">Whether the gesture was on the expander.</param>
        internal void HandleTouchInteraction(TreeViewTouchGesture gesture, TreeViewItemInfoBase itemInfo, Point hitPoint, bool isExpanderView)
        {
            TreeViewNode? node = itemInfo.Node;
            // Only taps act, and rows without a node are ignored.
            if (gesture != TreeViewTouchGesture.Tap || node == null)
            {
                return;
            }

            // A tap on the expander never changes the selection.
            if (!isExpanderView)
            {
                this.SelectNode(node);
            }
            else if (node.IsExpanded)
            {
                this.treeView.CollapseNode(node);
            }
            else
            {
                this.treeView.ExpandNode(node);
            }
        }

        /// <summary>
        /// Selects a node, or deselects it, as the selection mode says.
        /// </summary>
        /// <param name="node">The node.</param>
        internal void SelectNode(TreeViewNode node)
        {
            var selected = this.treeView.SelectedItems;
            // This is the same rule as ResolveTreeNodeContent. In a bound tree, a node with null
            // content cannot be selected.
            object? item = this.treeView.ItemsSource != null ? node.Content : node;
            if (selected == null || item == null)
            {
                return;
            }

            bool isSelected = selected.Contains(item);
            switch (this.treeView.SelectionMode)
            {
                case TreeViewSelectionMode.Single:
                    // In Single mode, a tap on the only selected item changes nothing. If other
                    // items are selected too, for example {A, B} with a tap on A, the selection
                    // becomes just {A}.
                    if (!isSelected || selected.Count > 1)
                    {
                        selected.Clear();
                        selected.Add(item);
                    }

                    break;
                case TreeViewSelectionMode.SingleDeselect:
                    // In SingleDeselect mode, a tap on the selected item empties the selection,
                    // and any other tap replaces it.
                    selected.Clear();
                    if (!isSelected)
                    {
                        selected.Add(item);
                    }

                    break;
                case TreeViewSelectionMode.Multiple:
                    // In Multiple mode, each tap toggles the item; modes not listed here leave the
                    // selection as it is.
                    if (isSelected)
                    {
                        selected.Remove(item);
                    }
                    else
                    {
                        selected.Add(item);
                    }

                    break;
            }
        }

        #endregion
    }
}
