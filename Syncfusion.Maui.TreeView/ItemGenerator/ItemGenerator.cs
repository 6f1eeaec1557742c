using System.Collections.Generic;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Graphics.Internals;
#if __MAUI__
#endif
using Syncfusion.TreeView.Engine;

namespace Syncfusion.Maui.TreeView
{
   /// <summary>
   /// Represents the item generator for <see cref="SfTreeView"/>, which creates and updates the <see cref="TreeNodeView"/> of each node.
   /// </summary>
   internal class ItemGenerator
   {
#region fields

      private SfTreeView TreeView;
#endregion
        /// <summary>
        /// Represents the constructor used to initialize the <see cref="ItemGenerator"/> class.
        /// </summary>

        /// <seealso cref="ItemGenerator"/>
        public ItemGenerator(SfTreeView treeView)
        {
            this.TreeView = treeView;
        }

        /// <summary>
        /// Creates new view for nodes.
        /// </summary>
        /// <param name="treeViewItem">The tree view item to create.</param>
        /// <returns>The created <see cref="TreeNodeView"/>.</returns>
        /// <seealso cref="TreeNodeView"/>
        /// <seealso cref="TreeViewItem"/>
        public virtual TreeNodeView CreateView(TreeViewItem treeViewItem)
        {
            var treeViewItemInfo = treeViewItem.TreeViewItemInfo;
            this.CreateTreeNodeView(treeViewItemInfo);
            return treeViewItemInfo.TreeNodeView;
        }

        /// <summary>
        /// Updates the rendered view for nodes.
        /// </summary>
        /// <param name="itemView">The item view to update.</param>
        /// <param name="position">The position of a view that need to update.</param>
        /// <seealso cref="TreeNodeView"/>
        public virtual void UpdateView(TreeNodeView itemView, int position)
        {
            var treeNodeView = itemView;
             if (this.TreeView.View.RootNode != null)
             {
                this.UpdateTreeNodeView(this.TreeView.View.RootNode[position],treeNodeView);
             }
        }

        #region Private
       internal static View CreateProgressIndicatorView(TreeViewItemInfoBase itemInfoBase)
        {
            ProgressIndicator indicator = new(itemInfoBase.TreeView);
            indicator.InProgress = true;
            return indicator;
        }
        internal static void UpdateExpanderVisibility(View view, bool hasChildNodes)
        {
            view.IsVisible = hasChildNodes;
        }

        internal TreeViewItemInfo CreateNodeItem(int rowindex, TreeViewNode treeViewNode)
        {
            TreeViewItemInfo info = new();
            info.Element = this.OnCreateTreeViewItem(TreeViewItemType.Node);
            info.ItemType = TreeViewItemType.Node;
            info.TreeView = this.TreeView;
            info.Element.TreeViewItemInfo = info;
            this.TreeView?.TreeNodeContainer?.AddChild(info.Element);
            this.UpdateNodeItem(info, rowindex, treeViewNode);
            return info;
        }

        internal TreeViewItemInfo CreateEmptyViewItem(int rowindex)
        {
            TreeViewItemInfo info = new();
            info.ItemType = TreeViewItemType.EmptyView;
            info.Element = this.OnCreateTreeViewItem(TreeViewItemType.EmptyView);
            info.TreeView = this.TreeView;
            info.Element.TreeViewItemInfo = info;
            this.UpdateEmptyViewItem(info, rowindex);
            this.TreeView.EmptyViewItem = info;
            return info;
        }

        internal void UpdateNodeItem(TreeViewItemInfoBase itemInfo, int rowindex, TreeViewNode treeViewnode)
        {
            itemInfo.Node = treeViewnode;
            this.TreeView.ValidateExpanderView(itemInfo);
            DataTemplate? oldLocalExpanderTemplate = null;
            DataTemplate? oldLocalContentTemplate = null;
            if (itemInfo.TreeNodeView != null && !itemInfo.NeedToReloadNodeView && !itemInfo.Node.ShowExpanderAnimation)
            {
                oldLocalExpanderTemplate = this.TreeView.ValidateExpanderAndContentViewToRefresh(itemInfo, true);
                oldLocalContentTemplate = this.TreeView.ValidateExpanderAndContentViewToRefresh(itemInfo);
            }

            if (itemInfo.NeedToReloadNodeView || itemInfo.TreeNodeView == null)
            {
                itemInfo.TreeNodeView = this.CreateView(itemInfo.Element);
                if (this.TreeView.ItemTemplate != null)
                {
                    itemInfo.Element.BindingContext = this.GetViewBindingContext(itemInfo);
                }

                itemInfo.Element.AddChild(itemInfo.TreeNodeView);
            }
            else if (itemInfo.NeedToReloadExpanderView || itemInfo.NeedToReloadContentView)
            {
                this.RefreshExpanderAndContentView(itemInfo, this.TreeView, oldLocalExpanderTemplate, oldLocalContentTemplate);
            }

            itemInfo.NeedToReloadNodeView = false;
            itemInfo.NeedToReloadContentView = false;
            itemInfo.NeedToReloadExpanderView = false;
            var isNodeSelected = this.TreeView.SelectedItems != null ? this.TreeView.SelectedItems.Contains(treeViewnode) || this.TreeView.SelectedItems.Contains(treeViewnode.Content) : false;
            itemInfo.IsSelectedItem = isNodeSelected;
            if (itemInfo?.Element?.Content != null)
            {
                UpdateView(itemInfo.TreeNodeView, rowindex);
            }

            int? topindex = this.TreeView?.View?.RootNode?.IndexOf(this.TreeView?.LayoutManager?.NodeInAnimation);
            if (topindex != -1)
            {
                //For new Added items Animation
                var prevItem = this.TreeView?.LayoutManager?.GetItemInfo(treeViewnode.ParentNode);
                if ((prevItem != null && prevItem.AnimationType != AnimationType.FadeIn && prevItem.ItemIndex == topindex) ||
                rowindex < topindex)
                {
                    itemInfo.AnimationType = AnimationType.FadeIn;
                }

                //For old the Items transform animation
                if (rowindex > topindex && itemInfo.AnimationType != AnimationType.FadeIn)
                {
                    itemInfo.AnimationType = AnimationType.Transform;
                }
            }

            itemInfo?.Element?.SetItemVisibility(true);
            itemInfo.ItemIndex = rowindex;
            itemInfo.IsDirty = false;
            itemInfo.NeedToReloadNodeView = false;
            itemInfo.IsEnsured = true;
        }

        internal void UpdateEmptyViewItem(TreeViewItemInfoBase itemInfo, int rowindex)
        {
            if (itemInfo != null && itemInfo.Element != null)
            {
                var data = this.TreeView.EmptyView;
                if (rowindex != -1 && this.TreeView.TreeNodeContainer != null)
                {
                    this.TreeView.TreeNodeContainer.AddChild(itemInfo.Element);
                }

                if (this.TreeView.HasEmptyView() && !this.TreeView.ShowEmptyViewTemplate() && itemInfo.NeedToReloadNodeView)
                {
                    CreateEmptyViewUI(data, itemInfo);
                }
                else if (this.TreeView.ShowEmptyViewTemplate() && itemInfo.NeedToReloadNodeView)
                {
                    var itemContent = this.TreeView.EmptyViewTemplate.CreateContent();
                    View? emptyViewcontent = null;
                    if (itemContent is ViewCell cellView)
                    {
                        emptyViewcontent = cellView.View;
                    }
                    else if (itemContent is View viewContent)
                    {
                        emptyViewcontent = viewContent;
                    }

                    itemInfo.Element.Content = emptyViewcontent;
                }

                if (data is View view)
                {
                    view.BindingContext = this.TreeView.BindingContext;
                }

                itemInfo.Element.BindingContext = data;
                itemInfo.ItemIndex = rowindex;
                itemInfo.IsEnsured = true;
                itemInfo.IsDirty = true;
                itemInfo.NeedToReloadNodeView = false;
                itemInfo.Element.SetItemVisibility(true);
            }
        }

        internal object GetViewBindingContext(TreeViewItemInfoBase info)
        {
            var treeView = info.TreeView;
            return treeView.ItemsSource != null ? treeView.ItemTemplateContextType == ViewType.Node ? info.Node : info.Node.Content : info.Node;
        }

        internal virtual void RefreshExpanderAndContentView(TreeViewItemInfoBase itemInfoBase, SfTreeView treeView, DataTemplate expanderTemplate, DataTemplate itemTemplate)
        {
            var view = itemInfoBase.TreeNodeView;
            if (view == null)
            {
                return;
            }

            int size = (int)treeView.ExpanderWidth;
            int height = (int)treeView.ItemHeight;
            double width = treeView.Width;
            if (itemInfoBase.NeedToReloadExpanderView)
            {
                int index = view.Children.IndexOf(view.ExpanderView);
                view.Children.RemoveAt(index);
                View localControl = this.CreateExpanderView(itemInfoBase);
                view.ExpanderView = new ExpanderView(view);
                view.ExpanderView.Content = localControl;
                ((IView)view.ExpanderView).Measure(size, height);
                ((IView)view.ExpanderView).Arrange(new Microsoft.Maui.Graphics.Rect(0, 0, size, height));
                view.Children.Insert(index, view.ExpanderView);
                itemInfoBase.NeedToReloadExpanderView = false;
            }

            if (itemInfoBase.NeedToReloadContentView && view.ContentViewTemplate != itemTemplate)
            {
                view.UnWireMeasureInvalidateEvent();
                int index = view.Children.IndexOf(view.ContentView);
                view.Children.RemoveAt(index);
                View localControl = this.CreateContentView(itemInfoBase);
                view.ContentView = new ContentView(view);
                view.ContentView.Content = localControl;
                double widthRequest = System.Math.Abs(width - (size + (itemInfoBase.Node.Level * treeView.Indentation)));
                ((IView)view.ContentView).Arrange(new Microsoft.Maui.Graphics.Rect(size, 0, widthRequest, height));
                view.Children.Insert(index, view.ContentView);
                view.WireMeasureInvalidateEvent();
                itemInfoBase.NeedToReloadContentView = false;
            }
        }

        /// <summary>
        /// Creates tree node view for the tree view item.
        /// </summary>
        /// <param name="itemInfo">The item information to create.</param>
        /// <seealso cref="TreeViewItemInfoBase"/>
        /// <seealso cref="TreeNodeView"/>
        internal virtual void CreateTreeNodeView(TreeViewItemInfoBase itemInfo)
        {
            itemInfo.TreeNodeView = new TreeNodeView();
            var nodeView = itemInfo.TreeNodeView;
            nodeView.TreeViewItemInfo = itemInfo;

            View expanderView = itemInfo.Node.ShowExpanderAnimation ? CreateProgressIndicatorView(itemInfo) : CreateExpanderView(itemInfo);

            nodeView.ExpanderView = new ExpanderView(nodeView);
            nodeView.ExpanderView.Content = expanderView;

            View contentView = this.CreateContentView(itemInfo);
            nodeView.ContentView = new ContentView(nodeView);
            nodeView.ContentView.Content = contentView;

            nodeView.Children.Add(nodeView.ExpanderView);
            nodeView.Children.Add(nodeView.ContentView);
        }

        /// <summary>
        /// Creates the tree view item for the specified item type.
        /// </summary>
        /// <param name="type">The tree view item type to create.</param>
        /// <returns>The created <see cref="TreeViewItem"/>.</returns>
        /// <seealso cref="TreeViewItem"/>
        protected virtual TreeViewItem OnCreateTreeViewItem(TreeViewItemType type)
        {
           if (type == TreeViewItemType.EmptyView)
           {
              return new TreeViewEmptyViewItem();
           }

            return new TreeViewItem();
        }

        /// <summary>
        /// Updates the rendered expander view to customize its appearance.
        /// </summary>
        /// <param name="view">The view to create.</param>
        /// <param name="itemInfo">The value that indicating which expander view need to customize.</param>
        protected virtual void UpdateExpanderView(View view, TreeViewItemInfoBase itemInfo)
        {
            if (this.TreeView.ExpanderTemplate != null && itemInfo.Node.HasChildNodes)
            {
                view.BindingContext = itemInfo.Node;
            }

            var expanderLabel = view as SfExpanderViewLabel;
            var expanderPosition = this.TreeView.ExpanderPosition;
            if (expanderLabel != null)
            {
                if (itemInfo.Node.HasChildNodes)
                {
                    var isRTL = itemInfo.TreeView.IsRTL;
                    if (isRTL)
                    {
                        expanderPosition = expanderPosition == TreeViewExpanderPosition.Start ? TreeViewExpanderPosition.End : TreeViewExpanderPosition.Start;
                    }

                    if (expanderPosition == TreeViewExpanderPosition.End)
                    {
                        expanderLabel.Text = itemInfo.Node.IsExpanded ? "\uE705" : "\uE707";
                    }
                    else
                    {
                        expanderLabel.Text = itemInfo.Node.IsExpanded ? "\uE705" : "\uE706";
                    }
                }

                expanderLabel.TextColor = expanderLabel.ExpanderColor;
            }
        }

        /// <summary>
        /// Updates the rendered content view to customize its appearance.
        /// </summary>
        /// <param name="view">The view to create.</param>
        /// <param name="itemInfo">The value that indicating which content view need to customize.</param>
        protected virtual void UpdateContentView(View view, TreeViewItemInfoBase itemInfo)
        {
            var treeView = itemInfo.TreeView;
            if (treeView.ItemTemplate != null)
            {
                view.BindingContext = this.GetViewBindingContext(itemInfo);
            }

            if (treeView.ItemsSource == null)
            {
                if (view is SfTreeViewItemLabel itemLabel)
                {
                    itemLabel.Text = itemInfo?.Node?.Content?.ToString();
                    if (itemInfo != null)
                    {
                        itemLabel.TextColor = itemInfo.IsSelectedItem
                            ? this.TreeView.SelectionForeground
                            : itemLabel.ContentForegroundColor;
                    }
                }
            }
        }
        protected virtual View CreateExpanderView(TreeViewItemInfoBase itemInfo)
        {
            View content = null;
            TreeViewExpanderPosition expanderPos = itemInfo.TreeView.ExpanderPosition;
            if (itemInfo.Node.ShowExpanderAnimation)
            {
                return CreateProgressIndicatorView(itemInfo);
            }
            else
            {
                if (this.TreeView.ExpanderTemplate == null)
                {
                    content = new SfExpanderViewLabel()
                    { 
                        Text = expanderPos == TreeViewExpanderPosition.Start ? "\uE706" : "\uE707",
                        FontFamily = "MauiMaterialAssets.ttf#MauiMaterialAssets",
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        HeightRequest = 32,
                        WidthRequest = 32,
                        Margin = new Thickness(0, 8)
                    };
                }
                else
                {
#pragma warning disable CS0618 // Type or member is obsolete
                    DataTemplate? expanderViewTemplate = this.TreeView.GetDataTemplate(itemInfo, true);
#pragma warning restore CS0618 // Type or member is obsolete
                    itemInfo.TreeNodeView.ExpanderTemplate = expanderViewTemplate;
                    if (expanderViewTemplate == null)
                    {
                        return null;
                    }

                    object viewContent = expanderViewTemplate.CreateContent();
                    if (viewContent is ViewCell cell)
                    {
                        content = cell.View;
                    }
                    else if (viewContent is View)
                    {
                        content = (View)viewContent;
                    }
                }

                return content;
            }
        }

        protected virtual View CreateContentView(TreeViewItemInfoBase itemInfo)
        {
            View content = null;
            if (this.TreeView.ItemTemplate == null)
            {
                content = new SfTreeViewItemLabel()
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    LineHeight = 1.2,
                    CharacterSpacing = 0.15
                };
                content.Margin = new Thickness(5, 0, 0, 0);
            }
            else
            {
#pragma warning disable CS0618 // Type or member is obsolete
                DataTemplate? itemContentTemplate = this.TreeView.GetDataTemplate(itemInfo, false);
#pragma warning restore CS0618 // Type or member is obsolete
                itemInfo.TreeNodeView.ContentViewTemplate = itemContentTemplate;
                if (itemContentTemplate == null)
                {
                    return null;
                }

                object viewContent = itemContentTemplate.CreateContent();
                if (viewContent is ViewCell cell)
                {
                    content = cell.View;
                }
                else if (viewContent is View)
                {
                    content = (View)viewContent;
                }
            }

            return content;
        }
        #endregion

        #region Events
        private void UpdateTreeNodeView(TreeViewNode treeViewNode, TreeNodeView treeNodeView)
        {
            if (treeViewNode == null || treeViewNode.Content == null)
            {
                return;
            }

            UpdateExpanderVisibility(treeNodeView.ExpanderView, treeNodeView.TreeViewItemInfo.Node.HasChildNodes);
            this.UpdateExpanderView(treeNodeView.ExpanderView.Content, treeNodeView.TreeViewItemInfo);
            this.UpdateContentView(treeNodeView.ContentView.Content, treeNodeView.TreeViewItemInfo);
        }

        private void CreateEmptyViewUI(object data, TreeViewItemInfoBase itemInfo)
        {
            TreeViewItem? item = null;
            if (data != null && itemInfo.Element != null)
            {
                if (data is View view)
                {
                    if (view != null && view.Parent != null)
                    {
                        item = view.Parent as TreeViewItem;
                        if (item != null)
                        {
                            item.Remove(view);
                        }
                    }

                    itemInfo.Element.Content = view;
                }
                else
                {
                    EmptyViewLabel emptyView = new EmptyViewLabel(itemInfo.Element);
                    emptyView.Style = new Style(typeof(EmptyViewLabel));
                    emptyView!.Text = data.ToString();
                    itemInfo.Element.Content = emptyView;
                }
            }
        }

        #endregion
    }
}
