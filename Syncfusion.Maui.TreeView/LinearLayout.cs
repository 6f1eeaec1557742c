/*
 * Keeps a pool of row views for the rows of the tree, while the row heights and positions live in
 * the container's scroll axis. EnsureItems pairs each visible line with a pooled row. It keeps the
 * row already bound to that line's node, else takes a free row that is not being dragged, else
 * creates one; leftover rows are hidden with index -1. UpdateLineSize sets each height, and a
 * changed height starts another ensure pass. MeasureChildren and ArrangeItems then size and place
 * only rows with a valid index. Collection changes and the reset methods mark rows dirty and
 * invalidate measure, so the next ensure pass rebuilds those rows.
 */
using System.Collections.Specialized;
using Syncfusion.Maui.GridCommon.ScrollAxis;
using Syncfusion.TreeView.Engine;

namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Lays the rows of <see cref="SfTreeView"/> out one below the other, keeping views only for the rows that show and reusing them as the tree scrolls.
    /// </summary>
    internal class LinearLayout : LayoutBase
    {
        #region Fields

        /// <summary>
        /// How long a row takes to come in.
        /// </summary>
        private const uint AnimationLength = 250;

        /// <summary>
        /// The rows that have views.
        /// </summary>
        private readonly List<TreeViewItemInfo> items = new List<TreeViewItemInfo>();

        /// <summary>
        /// How deep the passes that make the rows again after their heights changed go.
        /// </summary>
        private int ensureDepth;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearLayout"/> class.
        /// </summary>
        /// <param name="treeView">The tree view.</param>
        internal LinearLayout(SfTreeView treeView)
        {
            this.TreeView = treeView;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the row positions and heights.
        /// </summary>
        private PixelScrollAxis Rows => this.TreeView.TreeNodeContainer.ScrollRows;

        #endregion

        #region Methods

        /// <inheritdoc/>
        internal override void ProcessCollectionChanged(NotifyCollectionChangedAction action, int index, int count)
        {
            // Add and Remove shift the stored line sizes around the change, so rows outside it
            // keep their heights. Every other action (reset, move, replace) syncs the line count
            // again and drops all sizes.
            if (action == NotifyCollectionChangedAction.Add)
            {
                this.Rows.InsertLines(index, count);
            }
            else if (action == NotifyCollectionChangedAction.Remove)
            {
                this.Rows.RemoveLines(index, count);
            }
            else
            {
                this.UpdateRowCount();
                this.Rows.ResetLineSizes();
            }

            // Rows from the changed index onward are marked dirty, since their row indexes may
            // have moved.
            this.RefreshTreeViewItems(index);
        }

        /// <inheritdoc/>
        internal override void UpdateTreeViewItemSize(TreeViewItemInfoBase itemInfo)
        {
            // Measure is invalidated only when the row's index is inside the axis and its height
            // really changed.
            if (itemInfo is TreeViewItemInfo info && info.ItemIndex >= 0 && info.ItemIndex < this.Rows.LineCount && this.UpdateLineSize(info, info.ItemIndex))
            {
                this.TreeView.TreeNodeContainer.InvalidateMeasure();
            }
        }

        /// <inheritdoc/>
        internal override void EnsureItems(VisibleLinesCollection visibleLines)
        {
            // RootNode is indexed by row and gives the node shown in each row, so it serves as the
            // list of shown nodes in row order.
            TopLevelNode? rows = this.TreeView.View?.RootNode;
            if (rows == null)
            {
                return;
            }

            if (rows.Count == 0)
            {
                // With no rows, every pooled row is hidden and the empty view takes their place.
                this.items.ForEach(Hide);
                this.EnsureEmptyView();
                return;
            }

            if (this.TreeView.EmptyViewItem != null)
            {
                Hide(this.TreeView.EmptyViewItem);
            }

            var shownNodes = new HashSet<TreeViewNode>(visibleLines.Where(line => line.LineIndex < rows.Count).Select(line => rows[line.LineIndex]));
            var free = this.items.Where(info => info.Node == null || !shownNodes.Contains(info.Node)).ToList();
            bool sizeChanged = false;
            foreach (VisibleLineInfo line in visibleLines)
            {
                if (line.LineIndex >= rows.Count)
                {
                    continue;
                }

                TreeViewNode node = rows[line.LineIndex];
                // A row already bound to this node keeps it, so after an expand or collapse the
                // same view follows its node to the new row index.
                TreeViewItemInfo? info = this.items.FirstOrDefault(item => item.Node == node);
                bool updated = true;
                // A row on the same line that is neither dirty nor un-ensured needs no update.
                if (info != null && info.ItemIndex == line.LineIndex && !info.IsDirty && info.IsEnsured)
                {
                    updated = false;
                }
                else if (info != null)
                {
                    this.UpdateTreeViewItem(info, line.LineIndex, TreeViewItemType.Node, node);
                }
                else if (free.FirstOrDefault(item => item.Element?.IsInDragging != true) is TreeViewItemInfo reused)
                {
                    free.Remove(reused);
                    info = reused;
                    this.UpdateTreeViewItem(info, line.LineIndex, TreeViewItemType.Node, node);
                }
                else
                {
                    info = this.CreateTreeViewItem(line.LineIndex, TreeViewItemType.Node, node);
                    this.items.Add(info);
                }

                if (updated)
                {
                    // Only updated rows are wired again; WireItem unhooks before hooking, so
                    // calling it again does not add a second handler.
                    this.WireItem(info);
                    info.UpdateSemanticProperties();
                }

                // A row that needs no update still gets its height computed when its line has no
                // size stored yet, for example after a reset of line sizes.
                if (updated || !this.Rows.HasLineSize(line.LineIndex))
                {
                    sizeChanged |= this.UpdateLineSize(info, line.LineIndex);
                }
            }

            // Free rows still unused hide here, including rows whose node scrolled out or left the
            // tree.
            free.ForEach(Hide);
            // New heights move the lines below them, so the set of visible lines can change and
            // the pass runs again with fresh lines. ensureDepth stops the nesting after 8 passes,
            // so heights that keep changing cannot recurse without end.
            if (sizeChanged && this.ensureDepth < 8)
            {
                this.ensureDepth++;
                this.EnsureItems(this.GetVisibleLines());
                this.ensureDepth--;
            }
        }

        /// <inheritdoc/>
        internal override void MeasureChildren()
        {
            // With horizontal scrolling the width is unbounded, so each row takes the width it
            // needs; the height is always the stored line size.
            double width = this.TreeView.EnableHorizontalScrolling ? double.PositiveInfinity : this.TreeView.AvailableWidth;
            foreach (TreeViewItemInfo info in this.items.Where(info => info.ItemIndex >= 0 && info.ItemIndex < this.Rows.LineCount))
            {
                ((IView)info.Element).Measure(width, this.Rows.GetLineSize(info.ItemIndex));
            }

            // The empty view is measured against the viewport height rather than a row height.
            if (this.TreeView.EmptyViewItem?.Element is TreeViewItem empty && empty.IsVisible)
            {
                ((IView)empty).Measure(this.TreeView.AvailableWidth, this.Rows.ViewSize);
            }
        }

        /// <inheritdoc/>
        internal override void ArrangeItems(Size size)
        {
            foreach (TreeViewItemInfo info in this.items.Where(info => info.ItemIndex >= 0 && info.ItemIndex < this.Rows.LineCount))
            {
                double height = this.Rows.GetLineSize(info.ItemIndex);
                ((IView)info.Element).Arrange(new Rect(0, this.Rows.GetLineStart(info.ItemIndex), size.Width, height));
                // The animation starts after Arrange, so it runs from the row's final place.
                StartAnimation(info, height);
            }

            if (this.TreeView.EmptyViewItem?.Element is TreeViewItem empty && empty.IsVisible)
            {
                ((IView)empty).Arrange(new Rect(0, this.Rows.ScrollValue, size.Width, Math.Min(this.Rows.ViewSize, size.Height)));
            }

            // The node in animation is cleared once every row is placed.
            this.NodeInAnimation = null!;
            this.ValidateAndScroll();
        }

        /// <inheritdoc/>
        internal override void WireMeasureInvalidateEvent()
        {
            this.items.ForEach(this.WireItem);
        }

        /// <inheritdoc/>
        internal override void UnWireMeasureInvalidateEvent()
        {
            foreach (TreeViewItemInfo info in this.items)
            {
                if (info.TreeNodeView?.ContentView?.Content is View content)
                {
                    info.TreeNodeView.UnHookDescendantMeasureInvalidated(content);
                }
            }
        }

        /// <inheritdoc/>
        internal override void AddChildren()
        {
            foreach (TreeViewItemInfo info in this.items)
            {
                this.TreeView.TreeNodeContainer.AddChild(info.Element);
            }
        }

        /// <inheritdoc/>
        internal override void UpdateRowCount()
        {
            this.Rows.DefaultLineSize = this.TreeView.ItemHeight;
            this.Rows.LineCount = this.TreeView.View?.RootNode.Count ?? 0;
        }

        /// <inheritdoc/>
        internal override void RefreshTreeViewItems(int itemIndex = -1)
        {
            foreach (TreeViewItemInfo info in this.items.Where(info => itemIndex < 0 || info.ItemIndex >= itemIndex))
            {
                info.IsDirty = true;
            }

            if (itemIndex < 0)
            {
                this.Rows.ResetLineSizes();
            }

            this.TreeView.TreeNodeContainer.InvalidateMeasure();
        }

        /// <inheritdoc/>
        internal override TreeViewItemInfoBase GetItemInfo(object itemData)
        {
            // Other data is matched against node contents with Equals, and the first match wins.
            // The result is null when no pooled row holds the item; the null-forgiving operator
            // only silences the compiler.
            return itemData is TreeViewNode node ? this.GetItemInfo(node) : this.items.FirstOrDefault(info => Equals(info.Node?.Content, itemData))!;
        }

        /// <inheritdoc/>
        internal override TreeViewItemInfoBase GetItemInfo(TreeViewNode treeViewNode)
        {
            return this.items.FirstOrDefault(info => info.Node == treeViewNode)!;
        }

        /// <inheritdoc/>
        internal override int GetItemIndex(int rowIndex, out int childcount)
        {
            // The result is the node's position among its siblings, with childcount set to the
            // number of siblings. Top-level nodes count among RootNodes. For example, a row whose
            // node is the second of 4 children gives 1 with childcount 4. A row out of range gives
            // -1 and 0.
            TopLevelNode? rows = this.TreeView.View?.RootNode;
            childcount = 0;
            if (rows == null || rowIndex < 0 || rowIndex >= rows.Count)
            {
                return -1;
            }

            TreeViewNodeCollection siblings = rows[rowIndex].ParentNode?.ChildNodes ?? rows.RootNodes;
            childcount = siblings.Count;
            return siblings.IndexOf(rows[rowIndex]);
        }

        /// <inheritdoc/>
        internal override void RefreshTreeViewItem(object itemData, TreeViewItemInfoBase itemInfo = null!)
        {
            // Without a row passed in, the row is looked up; it is only marked dirty and is
            // rebuilt on the next measure.
            itemInfo ??= this.GetItemInfo(itemData);
            if (itemInfo != null)
            {
                itemInfo.IsDirty = true;
                this.TreeView.TreeNodeContainer.InvalidateMeasure();
            }
        }

        /// <inheritdoc/>
        internal override void ResetTreeViewItems()
        {
            this.ResetTreeViewItems(TreeViewItemType.Node, true);
        }

        /// <inheritdoc/>
        internal override void ResetTreeViewItems(TreeViewItemType type, bool needToReload = false)
        {
            if (type == TreeViewItemType.EmptyView)
            {
                // Clearing IsEnsured makes EnsureEmptyView update the empty view on the next pass.
                if (this.TreeView.EmptyViewItem != null)
                {
                    this.TreeView.EmptyViewItem.NeedToReloadNodeView = needToReload;
                    this.TreeView.EmptyViewItem.IsEnsured = false;
                }
            }
            else
            {
                foreach (TreeViewItemInfo info in this.items)
                {
                    info.NeedToReloadNodeView = needToReload;
                    info.IsDirty = true;
                }

                // Node views reload here, so all line sizes are dropped and measured again.
                this.Rows.ResetLineSizes();
            }

            this.TreeView.TreeNodeContainer.InvalidateMeasure();
        }

        /// <inheritdoc/>
        internal override void ResetExpanderViewItems()
        {
            foreach (TreeViewItemInfo info in this.items)
            {
                // Unlike the content reset below, this keeps the stored heights.
                info.NeedToReloadExpanderView = true;
                info.IsDirty = true;
            }

            this.TreeView.TreeNodeContainer.InvalidateMeasure();
        }

        /// <inheritdoc/>
        internal override void ResetContentViewItems()
        {
            foreach (TreeViewItemInfo info in this.items)
            {
                info.NeedToReloadContentView = true;
                info.IsDirty = true;
            }

            this.Rows.ResetLineSizes();
            this.TreeView.TreeNodeContainer.InvalidateMeasure();
        }

        /// <inheritdoc/>
        internal override void UnLoadTreeViewItems()
        {
            // The empty view is appended so it is removed too; OfType drops it when it is null.
            // The pool is empty afterwards, and the next ensure pass creates every view again.
            foreach (TreeViewItemInfo info in this.items.Append(this.TreeView.EmptyViewItem).OfType<TreeViewItemInfo>())
            {
                this.TreeView.TreeNodeContainer.Children.Remove(info.Element);
            }

            this.items.Clear();
            this.TreeView.EmptyViewItem = null;
        }

        /// <inheritdoc/>
        internal override void UpdateSelectedItems()
        {
            var selected = this.TreeView.SelectedItems;
            foreach (TreeViewItemInfo info in this.items.Where(info => info.Node != null))
            {
                // A row counts as selected when SelectedItems holds either its node or its
                // content, so both node and data-item selections match. A null list selects
                // nothing.
                info.IsSelectedItem = selected != null && (selected.Contains(info.Node) || (info.Node.Content != null && selected.Contains(info.Node.Content)));
                info.Element?.InvalidateDrawable();
            }
        }

        /// <inheritdoc/>
        internal override void UpdateFocusBorderItems()
        {
            foreach (TreeViewItemInfo info in this.items)
            {
                info.IsBorderSelected = info.Node != null && info.Node == this.TreeView.FocusedNode;
            }
        }

        /// <summary>
        /// Takes a row's view out of the layout, free for another row.
        /// </summary>
        /// <param name="info">The row.</param>
        private static void Hide(TreeViewItemInfo info)
        {
            info.Element?.SetItemVisibility(false);
            // Index -1 keeps the row out of measure and arrange, which skip negative indexes.
            // Clearing IsEnsured forces a full update when the row is reused.
            info.ItemIndex = -1;
            info.IsEnsured = false;
        }

        /// <summary>
        /// Starts the animation of a row that comes in, as its item generator chose.
        /// </summary>
        /// <param name="info">The row.</param>
        /// <param name="height">The height of the row.</param>
        private static void StartAnimation(TreeViewItemInfo info, double height)
        {
            TreeViewItem element = info.Element;
            if (info.AnimationType == AnimationType.FadeIn)
            {
                element.Opacity = 0;
                // Animate runs its value from 0 to 1 by default, so opacity rises to full over 250
                // ms.
                element.Animate("FadeIn", value => element.Opacity = value, length: AnimationLength);
            }
            else if (info.AnimationType == AnimationType.Transform)
            {
                element.TranslationY = -height;
                // The row starts one row height above its place and slides down. With a height of
                // 40, TranslationY goes from -40 to 0.
                element.Animate("Transform", value => element.TranslationY = -height * (1 - value), length: AnimationLength);
            }

            // The type is reset, so each animation runs on one arrange only.
            info.AnimationType = AnimationType.None;
        }

        /// <summary>
        /// Shows the empty view, making its row when there is none.
        /// </summary>
        private void EnsureEmptyView()
        {
            TreeViewItemInfo? empty = this.TreeView.EmptyViewItem;
            // With no empty view to show, any existing empty row is only hidden and kept for
            // later.
            if (!this.TreeView.HasEmptyView())
            {
                if (empty != null)
                {
                    Hide(empty);
                }
            }
            else if (empty == null)
            {
                this.CreateTreeViewItem(0, TreeViewItemType.EmptyView, null!);
            }
            else if (!empty.IsEnsured)
            {
                this.UpdateTreeViewItem(empty, 0, TreeViewItemType.EmptyView, null!);
            }
        }

        /// <summary>
        /// Finds the height of a row: the item height, the height of its content in dynamic mode, or the height that <see cref="SfTreeView.QueryNodeSize"/> gives.
        /// </summary>
        /// <param name="info">The row.</param>
        /// <param name="index">The row index.</param>
        /// <returns>True when the height changed.</returns>
        private bool UpdateLineSize(TreeViewItemInfo info, int index)
        {
            // The item height is the default. In dynamic mode a measured fit replaces it: a fit of
            // 62 with an item height of 40 gives 62, but a fit of 0 keeps 40. QueryNodeSize may
            // then change it again, and the result is compared with the stored size.
            double height = this.TreeView.ItemHeight;
            if (this.TreeView.NodeSizeMode == TreeViewNodeSizeMode.Dynamic)
            {
                double fit = info.CalculateHeight();
                if (fit > 0)
                {
                    height = fit;
                }
            }

            this.QueryNodeSize(index, ref height, info);
            bool changed = this.Rows.GetLineSize(index) != height;
            this.Rows.SetLineSize(index, height);
            return changed;
        }

        /// <summary>
        /// Follows the size changes of a row's content and the views in it, in dynamic mode.
        /// </summary>
        /// <param name="info">The row.</param>
        private void WireItem(TreeViewItemInfo info)
        {
            // Hooking the content's descendants lets a size change inside the content, in dynamic
            // mode, reach the row.
            if (this.TreeView.NodeSizeMode == TreeViewNodeSizeMode.Dynamic && info.TreeNodeView?.ContentView?.Content is View content)
            {
                info.TreeNodeView.UnHookDescendantMeasureInvalidated(content);
                info.TreeNodeView.HookDescendantMeasureInvalidated(content);
            }
        }

        #endregion
    }
}
