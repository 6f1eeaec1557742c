/*
 * Provides the shared base for tree view layouts: it keeps the owning SfTreeView, forwards
 * visible-line queries to the scroll rows of its node container, and hands item creation and
 * updating to the tree view's item generator, choosing the empty-view or node path by item type. A
 * handler of the QueryNodeSize event can override a row's height. A requested scroll is stored in
 * ScrollIndex and ScrollToPosition and resolved later by ValidateAndScroll. Derived layouts
 * implement collection changes, measuring, arranging, resetting and selection refresh.
 */
using System.Collections.Specialized;
using Syncfusion.Maui.GridCommon.ScrollAxis;
using Syncfusion.TreeView.Engine;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.TreeView
{
    internal abstract class LayoutBase
    {
        /// <summary>
        /// Alignment passed to BringIntoView when the pending scroll in ScrollIndex is carried out.
        /// </summary>
        internal ScrollToPosition ScrollToPosition;

        /// <summary>
        /// Row index waiting to be scrolled into view; -1 means no scroll is pending, and
        /// ValidateAndScroll then returns at once.
        /// </summary>
        internal int ScrollIndex = -1;

        internal SfTreeView TreeView { get; set; }

        internal TreeViewNode NodeInAnimation { get; set; }

        internal VisibleLineInfo GetVisibleLineInfo(int index)
        {
            // Every link in the chain is null-conditional, so a missing tree view, container or
            // scroll rows yields null instead of throwing.
            return this.TreeView?.TreeNodeContainer?.ScrollRows?.GetVisibleLineAtLineIndex(index);
        }

        internal VisibleLinesCollection GetVisibleLines()
        {
            return this.TreeView?.TreeNodeContainer?.ScrollRows?.GetVisibleLines();
        }

        /// <summary>
        /// Returns null when there is no tree view or item generator; for EmptyView the node
        /// argument is ignored and only the index is passed on.
        /// </summary>
        internal TreeViewItemInfo CreateTreeViewItem(int itemIndex, TreeViewItemType itemType, TreeViewNode itemData)
        {
            if (this.TreeView != null && this.TreeView.ItemGenerator != null)
            {
                if (itemType == TreeViewItemType.EmptyView)
                {
                   return this.TreeView.ItemGenerator.CreateEmptyViewItem(itemIndex);
                }
                else
                {
                    return this.TreeView.ItemGenerator.CreateNodeItem(itemIndex, itemData);
                }
            }

            return null;
        }

        /// <summary>
        /// Method to update treeview items based on item type.
        /// </summary>
        /// <param name="iteminfo">the itemInfo.</param>
        /// <param name="itemIndex">the item index.</param>
        /// <param name="itemType">the item type.</param>
        /// <param name="itemData">the item source.</param>
        internal void UpdateTreeViewItem(TreeViewItemInfoBase iteminfo, int itemIndex, TreeViewItemType itemType, TreeViewNode itemData)
        {
            if (this.TreeView != null && this.TreeView.ItemGenerator != null)
            {
                if (itemType == TreeViewItemType.EmptyView)
                {
                    this.TreeView.ItemGenerator.UpdateEmptyViewItem(iteminfo, itemIndex);
                }
                else
                {
                    this.TreeView.ItemGenerator.UpdateNodeItem(iteminfo, itemIndex, itemData);
                }
            }
        }

        /// <summary>
        /// The return value reports whether the event was raised, not whether the height changed:
        /// when querying is not allowed it returns false and leaves itemHeight untouched; otherwise
        /// the event receives the current height, and the handler's Height is copied back only if
        /// the handler set Handled.
        /// </summary>
        internal bool QueryNodeSize(int itemIndex, ref double itemHeight, TreeViewItemInfo itemInfo)
        {
            if (!this.TreeView.CanQueryNodeSize())
            {
                return false;
            }

            var eventArgs = new QueryNodeSizeEventArgs()
            {
                Node = itemInfo.Node,
                Height = itemHeight,
                TreeNodeInfo = itemInfo
            };

            this.TreeView.RaiseQueryNodeSize(eventArgs);
            if (eventArgs.Handled)
            {
                itemHeight = eventArgs.Height;
            }

            return true;
        }

        internal abstract void ProcessCollectionChanged(NotifyCollectionChangedAction action, int index, int count);

        internal abstract void UpdateTreeViewItemSize(TreeViewItemInfoBase itemInfo);

        internal abstract void EnsureItems(VisibleLinesCollection visibleLines);

        internal abstract void ArrangeItems(Size size);

        internal abstract void WireMeasureInvalidateEvent();

        internal abstract void UnWireMeasureInvalidateEvent();

        internal abstract void AddChildren();

        internal abstract void UpdateRowCount();

        internal abstract void RefreshTreeViewItems(int itemIndex = -1);

        internal abstract TreeViewItemInfoBase GetItemInfo(object itemData);

        internal abstract TreeViewItemInfoBase GetItemInfo(TreeViewNode treeViewNode);

        internal abstract int GetItemIndex(int rowIndex, out int childcount);

        internal abstract void RefreshTreeViewItem(object itemData, TreeViewItemInfoBase itemInfo = null);

        /// <summary>
        /// Used to reset the items.
        /// </summary>
        internal abstract void ResetTreeViewItems();

        internal abstract void ResetTreeViewItems(TreeViewItemType type, bool needToReload = false);

        internal abstract void ResetExpanderViewItems();

        internal abstract void ResetContentViewItems();

        internal abstract void UnLoadTreeViewItems();

        internal abstract void UpdateSelectedItems();

        internal abstract void UpdateFocusBorderItems();

        /// <summary>
        /// Empty by default; layouts that need to measure their children override it.
        /// </summary>
        internal virtual void MeasureChildren() { }

        /// <summary>
        /// Used to Validate and Scroll.
        /// </summary>
        internal void ValidateAndScroll()
        {
            if (this.TreeView == null || this.ScrollIndex == -1)
            {
                return;
            }

            var lastVisibleLine = this.TreeView.TreeNodeContainer.ScrollRows.LastBodyVisibleLine;

            var container = this.TreeView.TreeNodeContainer;
            var visibleLines = container.ScrollRows.GetVisibleLines();

            if (visibleLines.Count > 0)
            {
                // Line indexes of the first and last visible body lines, forming the window the
                // pending index is checked against.
                int firstVisibleIndex = visibleLines[visibleLines.FirstBodyVisibleIndex].LineIndex;
                int lastVisibleIndex = visibleLines[visibleLines.LastBodyVisibleIndex].LineIndex;

                if (this.ScrollIndex < firstVisibleIndex || (this.ScrollIndex > lastVisibleIndex && lastVisibleIndex != container.RowCount - 1) || (lastVisibleLine != null && lastVisibleLine.LineIndex == this.ScrollIndex && (int)lastVisibleLine.ClippedCornerExtent > 0))
                {
                    // ScrollIndex is kept here, so the next call checks the same target again
                    // until it is fully in view.
                    this.TreeView.BringIntoView(this.ScrollIndex, this.ScrollToPosition, true);
                }
                else
                {
                    // Once the target is in view, dynamic node sizes get one more BringIntoView
                    // with the same position before the request is cleared; other size modes just
                    // clear it.
                    if (this.ScrollIndex != -1 && this.TreeView.NodeSizeMode == TreeViewNodeSizeMode.Dynamic)
                    {
                        this.TreeView.BringIntoView(this.ScrollIndex, this.ScrollToPosition, true);
                        this.ScrollIndex = -1;
                    }
                    else
                    {
                        this.ScrollIndex = -1;
                    }
                }
            }
        }
    }
}
