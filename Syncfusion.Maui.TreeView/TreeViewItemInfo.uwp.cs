/*
 * Holds the per-row state of a tree view: the engine node, the owning SfTreeView, the rendered
 * TreeViewItem element and its TreeNodeView, plus reload, dirty and ensured flags for the layout.
 * The setters for selection, hover and focus border act only on a real change and then notify the
 * element through UpdatePropertyChanged. Changing ItemIndex refreshes the expander's accessibility
 * text and can restore the opacity of the dragged item. Auto-fit height measures the content view
 * in the width left after indentation.
 */
using Syncfusion.Maui.Graphics.Internals;
using Syncfusion.Maui.Core;
using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Row info that starts with NeedToReloadNodeView set, whereas the base class leaves it false.
    /// </summary>
    public class TreeViewItemInfo : TreeViewItemInfoBase
    {
        public TreeViewItemInfo()
        {
            this.NeedToReloadNodeView = true;
        }
    }

    public class TreeViewItemInfoBase : ITreeItemView
    {
        private int itemIndex = -1;
        private bool isSelectedItem = false;
        private bool isMouseHover = false;
        private bool isBorderSelected = false;

        public bool IsSelectedItem
        {
            get
            {
                return this.isSelectedItem;
            }
            internal set
            {
                // Only a real change touches the node, the text color and the element, and the
                // text color is refreshed only when the tree has no ItemsSource.
                if (value != this.isSelectedItem)
                {
                    //// Setting node property while selecting User Interaction directly < Since Selecting and De-Selecting
                    //// through DataSource isn't using this API >
                    this.Node.IsSelected = this.isSelectedItem = value;

                    if (this.TreeView.ItemsSource == null)
                    {
                        this.TreeNodeView.UpdateTextColor(this.IsSelectedItem);
                    }

                    this.Element?.UpdatePropertyChanged("IsSelectedItem");
                }
            }
        }

        public Syncfusion.TreeView.Engine.TreeViewNode Node
        {
            get; internal set;
        }

        public SfTreeView TreeView
        {
            get; internal set;
        }

        public TreeViewItem Element
        {
            get; internal set;
        }

        internal bool NeedToReloadNodeView
        {
            get; set;
        }

        internal bool NeedToReloadExpanderView
        {
            get; set;
        }

        internal bool NeedToReloadContentView
        {
            get; set;
        }

        internal bool IsDirty
        {
            get; set;
        }

        internal bool IsEnsured
        {
            get; set;
        }

        internal TreeViewItemType ItemType
        {
            get; set;
        }

        internal int ItemIndex
        {
            get
            {
                return this.itemIndex;
            }

            set
            {
                if (value != this.itemIndex)
                {
                    this.itemIndex = value;
                    // On a new index that is not -1, an element left fully transparent is made
                    // opaque again, but only if this info is the node the drag-and-drop controller
                    // reports as dragged.
                    if (this.itemIndex != -1 && this.Element != null && this.Element.Opacity == 0.0 && this.TreeView != null && this.TreeView.DragAndDropController != null && this.TreeView.DragAndDropController.DraggedNode == this)
                    {
                        this.Element.Opacity = 1;
                    }

                    // Runs on every index change, so the expander description follows the new
                    // index.
                    UpdateSemanticProperties();
                }
            }
        }

        internal bool IsMouseHover
        {
            get
            {
                return this.isMouseHover;
            }

            set
            {
                if (this.isMouseHover != value)
                {
                    this.isMouseHover = value;
                    this.Element.UpdatePropertyChanged("IsMouseHover");
                }
            }
        }

        internal bool IsBorderSelected
        {
            get
            {
                return this.isBorderSelected;
            }

            set
            {
                if (value != this.isBorderSelected)
                {
                    this.isBorderSelected = value;
                    this.Element?.UpdatePropertyChanged("IsBorderSelected");
                }
            }
        }

        internal TreeNodeView TreeNodeView { get; set; }

        internal AnimationType AnimationType { get; set; }

        /// <summary>
        /// Method to Calculate Node Height to Fit the content completely.
        /// </summary>
        /// <returns>Returns Calculated Height.</returns>
        public virtual double CalculateHeight()
        {
            return GetAutoFitNodeHeight(this,this.TreeView);
        } 

        internal void UpdateSemanticProperties()
        {
            // Only the built-in expander is labeled, so with an ExpanderTemplate or no node view
            // nothing is set. With SemanticDescription "Files" and index 3 the description reads
            // "Files Item3 Expander", and the hint follows the node's expanded state.
            if (this.TreeView != null && this.TreeView.ExpanderTemplate == null && this.TreeNodeView != null)
            {
                SemanticProperties.SetDescription(this.TreeNodeView.ExpanderView, $"{this.TreeView.SemanticDescription} Item{ItemIndex.ToString()} Expander");
                if(Node.IsExpanded)
                {
                    SemanticProperties.SetHint(this.TreeNodeView.ExpanderView,"  Double tap to Collapse");
                }
                else
                {
                    SemanticProperties.SetHint(this.TreeNodeView.ExpanderView,"  Double tap to expand");
                }
            }            
        }

        internal void InvalidateSelectedItemView()
        {
            if (this.TreeNodeView == null)
            {
                return;
            }

            // Text color is set here only when there is no ItemsSource; afterwards the element and
            // content view are redrawn so the selection state shows.
            if (this.TreeView.ItemsSource == null)
            {
                this.TreeNodeView.UpdateTextColor(this.IsSelectedItem);
            }

            (this.Element as SfView)?.InvalidateDrawable();
            this.TreeNodeView?.ContentView?.InvalidateDrawable();
        }   

        internal double GetAutoFitNodeHeight(TreeViewItemInfoBase itemInfo, SfTreeView treeView)
        {
            double height = 0;
            // Returns 0 when the node view, its content view or the tree view is missing, and
            // likewise further down when the content itself is null.
            if (itemInfo.TreeNodeView == null || itemInfo.TreeNodeView.ContentView == null || itemInfo.TreeView == null)
            {
                return height;
            }

            var tree = itemInfo.TreeView;
            // Width taken by indentation and the expander: level 2 with Indentation 40 and
            // ExpanderWidth 32 gives 2 * 40 + 32 = 112.
            double padding = itemInfo.Node.Level * tree.Indentation + tree.ExpanderWidth;
            var view = itemInfo.TreeNodeView.ContentView.Content;
            if (view != null)
            {
                // Height is unbounded, so the content reports its natural height; with
                // AvailableWidth 399.6 the rounded 400 minus 112 leaves a width of 288.
                var constraint = new Microsoft.Maui.Graphics.Size(System.Math.Round(itemInfo.TreeView.AvailableWidth) - padding, double.PositiveInfinity);
                // With horizontal scrolling the width is unbounded too, so the content is not
                // limited to the viewport; this flag is read from the treeView argument, while the
                // width comes from itemInfo.TreeView.
                if (treeView.EnableHorizontalScrolling)                    
                {
                    constraint.Width = double.PositiveInfinity;
                }
                height = view.Measure(constraint.Width, constraint.Height).Height;
                return height;
            }

            return height;
        }
    }
}
