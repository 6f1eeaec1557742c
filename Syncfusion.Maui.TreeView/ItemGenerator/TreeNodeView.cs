#pragma warning disable

using System;
#if __MAUI__
using Syncfusion.Maui.Core.Internals;
#endif
using Syncfusion.TreeView.Engine;
using Syncfusion.Maui.Graphics;
using Syncfusion.Maui.Graphics.Internals;
#if __MAUI__
#endif
namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Represents the tree node view for <see cref="SfTreeView"/>.
    /// </summary>
    /// <seealso cref="ExpanderView"/>
    /// <seealso cref="ContentView"/>
    internal class TreeNodeView : SfView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeNodeView"/> class.
        /// </summary>
        public TreeNodeView()
        {
            this.Background = new SolidColorBrush(Colors.Transparent);
        }

        /// <summary>
        /// Gets or sets the expander view.
        /// </summary>
        /// <value>The expander view.</value>
        /// <seealso cref="ExpanderView"/>
        public virtual ExpanderView ExpanderView { get; set; }

        /// <summary>
        /// Gets or sets the content view.
        /// </summary>
        /// <value>The content view.</value>
        /// <seealso cref="ContentView"/>
        public virtual ContentView ContentView { get; set; }

        /// <summary>
        /// Gets or sets the tree view item information corresponding to current node.
        /// </summary>
        /// <value>The tree view item information.</value>
        /// <seealso cref="TreeViewItemInfoBase"/>
        internal TreeViewItemInfoBase TreeViewItemInfo { get; set; }
        internal DataTemplate ExpanderTemplate { get; set; }
        internal DataTemplate ContentViewTemplate { get; set; }

        #region Methods

        internal void UpdateTextColor(bool isSelected)
        {
            var selectionForeground = this.TreeViewItemInfo?.TreeView?.SelectionForeground;
            if (this.ContentView?.Content is not SfTreeViewItemLabel label)
            {
                return;
            }

            label.TextColor = isSelected ? selectionForeground : label.ContentForegroundColor;
        }

        /// <summary>
        /// Processes the touch events raised in SfTreeView.
        /// </summary>
        /// <param name="isExpanderView">The value which indicates whether the touch point falls inside the expander view of the node or content view of the node.</param>
        /// <param name="touchGesture">The touch gesture raised.</param>
        /// <param name="e">The tap event arguments.</param>
        internal void ProcessTreeViewTouchEvents(bool isExpanderView, TreeViewTouchGesture touchGesture, TapEventArgs e)
        {
            if (this.TreeViewItemInfo == null
              || (!isExpanderView && this.TreeViewItemInfo.TreeView.FullRowSelect))
            {
                return;
            }

            SfTreeView treeView = this.TreeViewItemInfo.TreeView;
            Microsoft.Maui.Graphics.Point hitpoint = new(e.TapPoint.X, e.TapPoint.Y);
            treeView?.SelectionController?.HandleTouchInteraction(touchGesture, this.TreeViewItemInfo, hitpoint, isExpanderView);
        }

        internal void WireMeasureInvalidateEvent()
        {
            if (this.TreeViewItemInfo.TreeView.NodeSizeMode == TreeViewNodeSizeMode.Dynamic)
            {
                var content = this.ContentView.Content;
                if (content == null)
                {
                    return;
                }

                content.MeasureInvalidated += this.TreeNodeView_MeasureInvalidated;
            }
        }

        internal void UnWireMeasureInvalidateEvent()
        {
            if (this.TreeViewItemInfo.TreeView.NodeSizeMode == TreeViewNodeSizeMode.Dynamic)
            {
                var content = this.ContentView.Content;
                if (content == null)
                {
                    return;
                }

                content.MeasureInvalidated -= this.TreeNodeView_MeasureInvalidated;
            }
        }

        internal void HookDescendantMeasureInvalidated(object view)
        {
            if (view != null)
            {
                if (view is View viewElement)
                {
                    viewElement.MeasureInvalidated += this.TreeNodeView_MeasureInvalidated;
                    viewElement.ChildAdded += this.DescendentChild_Added;
                    viewElement.ChildRemoved += this.DescendentChild_ChildRemoved;
                }

                if (view is Microsoft.Maui.Controls.Layout panel && panel.Children != null)
                {
                    foreach (IView element in panel.Children)
                    {
                        this.HookDescendantMeasureInvalidated(element);
                    }
                }
                else if (view is SfView refView && refView.Children != null)
                {
                    foreach (IView element in refView.Children)
                    {
                        this.HookDescendantMeasureInvalidated(element);
                    }
                }
                else if (view is IContentView container && container.Content != null)
                {
                    this.HookDescendantMeasureInvalidated(container.Content);
                }
            }
        }

        internal void UnHookDescendantMeasureInvalidated(object view)
        {
            if (view is View viewElement)
            {
                viewElement.MeasureInvalidated -= this.TreeNodeView_MeasureInvalidated;
                viewElement.ChildAdded -= this.DescendentChild_Added;
                viewElement.ChildRemoved -= this.DescendentChild_ChildRemoved;
            }

            if (view is Microsoft.Maui.Controls.Layout panel && panel.Children != null)
            {
                foreach (IView element in panel.Children)
                {
                    this.UnHookDescendantMeasureInvalidated(element);
                }
            }
            else if (view is SfView refView && refView.Children != null)
            {
                foreach (IView element in refView.Children)
                {
                    this.UnHookDescendantMeasureInvalidated(element);
                }
            }
            else if (view is IContentView container && container.Content != null)
            {
                this.UnHookDescendantMeasureInvalidated(container.Content);
            }
        }
        #endregion

        #region Layout Overrides
        /// <summary>
        /// MeasureContent override(TreeNodeView)
        /// </summary>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            if (heightConstraint == 0 || widthConstraint == 0)
            {
                return base.MeasureContent(widthConstraint, heightConstraint);
            }

            int expanderWidth = (int)(this.TreeViewItemInfo.TreeView.ExpanderWidth);
            for (int i = 0; i < this.Children.Count; i++)
            {
                IView cell = this.Children[i];
                if (cell == this.ExpanderView)
                {
                    cell.Measure(expanderWidth, heightConstraint);
                }
                else if (cell == this.ContentView)
                {
                    widthConstraint = cell.Measure(widthConstraint - expanderWidth, heightConstraint).Width;
                }
            }

            return new Size(expanderWidth + widthConstraint, heightConstraint);
        }

        /// <summary>
        /// ArrangeContent override (TreeNodeView)
        /// </summary>
        protected override Size ArrangeContent(Rect bounds)
        {
            SfTreeView treeView = this.TreeViewItemInfo?.TreeView;
            double width = bounds.Width;
            double height = bounds.Height;
            int expanderViewWidth = (int)(treeView.ExpanderWidth);
            double contentWidth = Math.Abs(width - expanderViewWidth);
            var expanderPos = treeView.ExpanderPosition;
            for (int i = 0; i < this.Children.Count; i++)
            {
                var cell = this.Children[i];
                if (expanderPos == TreeViewExpanderPosition.Start)
                {
                    if (cell == this.ExpanderView)
                    {
                        cell.Arrange(new Rect(0, 0, expanderViewWidth, height));
                    }
                    else if (cell == this.ContentView)
                    {
                        cell.Arrange(new Rect(expanderViewWidth, 0, contentWidth, height));
                    }
                }
                else
                {
                    if (cell == this.ExpanderView)
                    {
                        cell.Arrange(new Rect(contentWidth, 0, expanderViewWidth, height));
                    }
                    else if (cell == this.ContentView)
                    {
                        cell.Arrange(new Rect(0, 0, contentWidth, height));
                    }
                }
            }

            return new Size(bounds.Width, bounds.Height);
        }
        #endregion

        #region Events
        private void TreeNodeView_MeasureInvalidated(object? sender, EventArgs e)
        {
            if (this.TreeViewItemInfo != null && this.TreeViewItemInfo.IsEnsured)
            {
                var treeView = this.TreeViewItemInfo.TreeView;
                if (treeView == null || treeView.LayoutManager == null || !treeView.IsViewLoaded || this.ContentView == null || (!treeView.CanQueryNodeSize() && treeView.NodeSizeMode != TreeViewNodeSizeMode.Dynamic))
                {
                    return;
                }

                var itemLabel = this.ContentView.Content;
                if (itemLabel != null && treeView.LayoutManager != null)
                {
                    treeView.LayoutManager.UpdateTreeViewItemSize(this.TreeViewItemInfo);
                }
            }
        }

        private void DescendentChild_ChildRemoved(object? sender, ElementEventArgs e)
        {
            if (e.Element != null && this.TreeViewItemInfo != null && this.TreeViewItemInfo.TreeView != null && this.TreeViewItemInfo.TreeView.NodeSizeMode == TreeViewNodeSizeMode.Dynamic)
            {
                this.UnHookDescendantMeasureInvalidated(e.Element);
            }
        }

        private void DescendentChild_Added(object? sender, ElementEventArgs e)
        {
            if (e.Element != null && this.TreeViewItemInfo != null && this.TreeViewItemInfo.TreeView != null && this.TreeViewItemInfo.TreeView.NodeSizeMode == TreeViewNodeSizeMode.Dynamic)
            {
                this.HookDescendantMeasureInvalidated(e.Element);
            }
        }
        #endregion
    }
}
#pragma warning restore
