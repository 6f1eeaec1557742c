using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.GridCommon;
using Syncfusion.Maui.GridCommon.ScrollAxis;
using Syncfusion.TreeView.Engine;



#nullable enable
namespace Syncfusion.Maui.TreeView
{
    public class DragAndDropController
    {
        /// <summary>
        /// The item whose gesture began the drag; it anchors the touch-to-container conversion and
        /// is compared with each row under the finger.
        /// </summary>
        internal TreeViewItemInfoBase? DraggedNode;
        /// <summary>
        /// Where the dragged nodes would land relative to TargetNode; None marks an invalid drop
        /// and shows the invalid-drop icon.
        /// </summary>
        internal DropPosition ItemDropPosition;
        /// <summary>
        /// The nodes that move on drop: every selected node when the touched item is selected,
        /// otherwise just the touched node.
        /// </summary>
        internal List<TreeViewNode>? DraggedNodes;
        internal double LastTreeViewY;
        /// <summary>
        /// Touch point in tree-view coordinates (scroll offsets removed); (-1, -1) between drags,
        /// as ResetDragging sets it.
        /// </summary>
        internal Point TreeViewTouchPoint = new Point(-1, -1);
        /// <summary>
        /// Touch point in the node container's own coordinates, before the scroll offsets are
        /// subtracted.
        /// </summary>
        private Point containerPoint;
        private TreeViewItemInfoBase? targetNode;
        /// <summary>
        /// Rounded badge showing the count of dragged nodes; it exists only for the default popup,
        /// and LayoutPopup uses its size to offset that popup.
        /// </summary>
        private SfNumericBorder? countLabelBorder;
        /// <summary>
        /// Created from the tree view's dispatcher when a drag starts and set to null again by
        /// ResetDragging, so each drag gets a new timer.
        /// </summary>
        private Microsoft.Maui.Dispatching.IDispatcherTimer? autoExpandTimer;
        private bool isAutoExpandTimerRunning;
        /// <summary>
        /// The target that was under the finger when the timer was started; it is expanded when the
        /// timer ticks.
        /// </summary>
        private TreeViewItemInfoBase? autoExpandNode;
        /// <summary>
        /// Taken from the tree view by SetValues at drag start and cleared by ClearValues, so it is
        /// only set during a drag.
        /// </summary>
        private AutoScroller? autoScroller;
        private bool canAutoExpand = true;
        /// <summary>
        /// Defaults to 3 seconds of hovering over a collapsed node before it expands.
        /// </summary>
        private TimeSpan autoExpandDelay = new TimeSpan(0, 0, 0, 3);
        /// <summary>
        /// Raw position of the latest start or move event; the Dropping and Drop events report it,
        /// because the end gesture carries no position of its own.
        /// </summary>
        private Point dropPoint;
        /// <summary>
        /// Fetched with autoScroller at drag start; most handlers return early while it is null, so
        /// they do nothing outside a drag.
        /// </summary>
        private TreeNodeContainer? treeNodeContainer;

        /// <summary>
        /// When false, ProcessAutoExpand never starts the timer, so hovering as a child never
        /// expands a collapsed node.
        /// </summary>
        public bool CanAutoExpand
        {
            get { return canAutoExpand; }
            set { this.canAutoExpand = value; }
        }

        /// <summary>
        /// Read each time the auto-expand timer is started, so a change takes effect from the next
        /// hover.
        /// </summary>
        public TimeSpan AutoExpandDelay
        {
            get { return autoExpandDelay; }
            set { this.autoExpandDelay = value; }
        }

        public DragAndDropController()
        {
        }

        /// <summary>
        /// Binds the controller to a tree view up front; with the parameterless constructor,
        /// HandleTouchInteraction takes the tree view from the first item it gets.
        /// </summary>
        public DragAndDropController(SfTreeView treeView)
        {
            this.TreeView = treeView;
        }

        /// <summary>
        /// A selected target that was drawn for a drop-as-child while full-row selection is off; it
        /// is remembered so it can be redrawn when the target changes.
        /// </summary>
        internal TreeViewItemInfoBase? PreviousTargetNode { get; set; }

        internal bool IsInDragging { get; set; }

        internal DragView? DragView { get; set; }

        internal SfTreeView? TreeView { get; set; }

        /// <summary>
        /// Setting the target redraws the rows whose drop indicator changes: the old target (unless
        /// it is the dragged node), a remembered selected target, and the new target.
        /// </summary>
        internal TreeViewItemInfoBase? TargetNode
        {
            get
            {
                return targetNode;
            }

            set
            {
                // Only a real change clears the old indicators; the block below runs even on the
                // same value, so reassigning redraws the current target.
                if (targetNode != value)
                {
                    // The dragged node's own row is skipped, since it never shows a drop
                    // indicator.
                    if (targetNode != null && targetNode.Element != null && targetNode != DraggedNode)
                    {
                        targetNode.Element.InvalidateDrawable();
                    }

                    if (PreviousTargetNode != null && PreviousTargetNode.Element != null)
                    {
                        PreviousTargetNode.Element.InvalidateDrawable();
                        PreviousTargetNode = null;
                    }

                    targetNode = value;
                }

                // The new target is redrawn on every assignment, so a change of drop position over
                // the same row still updates its indicator.
                if (targetNode != null && targetNode.Element != null && targetNode != DraggedNode)
                {
                    targetNode.Element.InvalidateDrawable();
                    // A selected row under a drop-as-child is kept in PreviousTargetNode so the
                    // next change clears its indicator, even when the target itself stays the
                    // same.
                    if (ItemDropPosition == DropPosition.DropAsChild && targetNode.IsSelectedItem && TreeView != null && !TreeView.FullRowSelect)
                    {
                        PreviousTargetNode = targetNode;
                    }
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.RequiresUnreferencedCode("Calls ProcessDragging, which uses reflection-based Syncfusion APIs.")]
        [System.Diagnostics.CodeAnalysis.RequiresDynamicCode("May invoke dynamic IL generation in child methods.")]
        internal void HandleTouchInteraction(TreeViewItemInfoBase itemInfo, Microsoft.Maui.GestureStatus status, Point touchPosition, Point rawPoints)
        {
            // Lets a controller made with the parameterless constructor find its tree view from
            // the first gesture.
            if(TreeView == null)
            {
                TreeView = itemInfo.TreeView;
            }

            // Started opens a drag, Running moves it, Completed drops it and Canceled abandons it
            // without dropping.
            switch (status)
            {
                case Microsoft.Maui.GestureStatus.Started:
                    this.ProcessDragStarted(itemInfo, touchPosition, rawPoints);
                    break;

                case Microsoft.Maui.GestureStatus.Running:
                    this.ProcessDragging(touchPosition, rawPoints);
                    break;

                case Microsoft.Maui.GestureStatus.Completed:
                    this.ProcessDragEnded();
                    break;

                case Microsoft.Maui.GestureStatus.Canceled:
                    this.ResetDragging();
                    break;
            }
        }

        /// <summary>
        /// Builds the popup bounds: the top-left is the current touch point and the size is the
        /// DragView's DesiredSize, so DragView must be measured before this is called.
        /// </summary>
        internal Rect GetDragItemLayoutRect()
        {
            Rect rect = Rect.Zero;
            // An empty rectangle is returned outside a drag or before the popup exists.
            if (this.TreeView == null || DraggedNode == null || DraggedNode.Element == null || this.DragView == null)
            {
                return rect;
            }

            if (this.treeNodeContainer == null)
            {
                return rect;
            }

            Size size = this.DragView.DesiredSize;
            double screenX = TreeViewTouchPoint.X;
            rect.X = screenX;
            rect.Y = TreeViewTouchPoint.Y;
            rect.Width = size.Width;
            rect.Height = size.Height;
            return rect;
        }

        [System.Diagnostics.CodeAnalysis.RequiresUnreferencedCode("Uses Syncfusion.TreeView methods like GetChildSource, which use reflection.")]
        [System.Diagnostics.CodeAnalysis.RequiresDynamicCode("Uses Syncfusion.TreeView methods that rely on dynamic IL generation.")]
        internal void SetDropPosition(double yPosition)
        {
            // A negative Y means the finger is above the tree view; the previous target and
            // position are kept.
            if (yPosition < 0)
            {
                return;
            }

            if (this.TreeView == null || this.treeNodeContainer == null)
            {
                return;
            }

            if (this.treeNodeContainer.ScrollRows == null)
            {
                return;
            }

            if (this.TreeView.LayoutManager == null || this.DragView == null || DraggedNode == null)
            {
                return;
            }

            // The scroll rows give the visible line under the Y position; a null result means no
            // row is there.
            VisibleLineInfo? visibleLine = this.treeNodeContainer.ScrollRows.GetVisibleLineAtPoint(yPosition);

            if (visibleLine != null)
            {
                // Hovering over the dragged row itself is never a valid drop.
                if (DraggedNode.ItemIndex != visibleLine.LineIndex)
                {
                    // The row is split into quarters: the top quarter drops above, the middle half
                    // drops as a child, and the bottom quarter drops below. For a row at origin
                    // 100 with size 40, the bounds are 110 and 130, so Y 105 gives DropAbove, Y
                    // 120 gives DropAsChild and Y 135 gives DropBelow.
                    var originY = visibleLine.Origin;
                    var first4thPoint = originY + (visibleLine.Size / 4);
                    var second4thPoint = originY + ((visibleLine.Size / 4) * 3);
                    if (TreeViewTouchPoint.Y < first4thPoint)
                        ItemDropPosition = DropPosition.DropAbove;
                    else if (TreeViewTouchPoint.Y >= first4thPoint && TreeViewTouchPoint.Y <= second4thPoint)
                        ItemDropPosition = DropPosition.DropAsChild;
                    else if (TreeViewTouchPoint.Y > second4thPoint)
                        ItemDropPosition = DropPosition.DropBelow;
                }
                else
                {
                    ItemDropPosition = DropPosition.None;
                }

                if (this.TreeView.View != null)
                {
                    TreeViewNode? treeViewNode = null;
                    var topLevelNode = this.TreeView.View.RootNode;
                    // The line index is used directly as an index into the root's displayed nodes,
                    // and rows past its count leave the target unchanged.
                    if (topLevelNode != null && topLevelNode.Count > visibleLine.LineIndex)
                    {
                        treeViewNode = topLevelNode[visibleLine.LineIndex];
                        this.TargetNode = this.TreeView.LayoutManager.GetItemInfo(treeViewNode);
                    }

                    // The remaining checks clear the drop position when any dragged node does not
                    // fit the place it would land in.
                    if (DraggedNodes != null && DraggedNode.Node != null && DraggedNode.Node.ChildNodes != null && TargetNode != null)
                    {
                        TreeViewNode? parentNode = TargetNode.Node;
                        TreeViewNode? targetNode = TargetNode.Node;
                        // For bound views with hierarchy descriptors, each dragged item's type
                        // must fit the element type of the child list it would join.
                        if (this.TreeView.HierarchyPropertyDescriptors != null && this.TreeView.HierarchyPropertyDescriptors.Count > 0 && this.TreeView.View is TreeNestedCollectionView treeNestedCollectionView)
                        {
                            foreach (var dragNode in DraggedNodes)
                            {
                                // As a child, the target's own child list is checked; a target
                                // without a hierarchy descriptor cannot take children.
                                if (ItemDropPosition == DropPosition.DropAsChild)
                                {
                                    var hierarchyPropertyDescriptor = SfTreeViewHelper.GetHierarchyPropertyDescriptor(this.TreeView, targetNode);
                                    if (hierarchyPropertyDescriptor == null)
                                    {
                                        this.ItemDropPosition = DropPosition.None;
                                        break;
                                    }

                                    // The last argument is false, as against the call in
                                    // GetCollection; the result is unwrapped to a list so its
                                    // element type can be checked.
                                    var dropCollection = treeNestedCollectionView.GetChildSource(targetNode!.Content, hierarchyPropertyDescriptor.ChildPropertyName, targetNode, false);
                                    var sourceCollection = SfTreeViewHelper.GetSourceListCollection(dropCollection);
                                    if (!IsAssignable(sourceCollection, dragNode))
                                    {
                                        ItemDropPosition = DropPosition.None;
                                        break;
                                    }
                                }
                                else if (ItemDropPosition == DropPosition.DropBelow || ItemDropPosition == DropPosition.DropAbove)
                                {
                                    // Above or below, the dragged node joins the target's
                                    // siblings, so the check uses the parent's child list.
                                    if (targetNode != null && targetNode.ParentNode != null)
                                    {
                                        var hierarchyPropertyDescriptor = SfTreeViewHelper.GetHierarchyPropertyDescriptor(this.TreeView, targetNode.ParentNode);
                                        if (hierarchyPropertyDescriptor != null)
                                        {
                                            var dropCollection = treeNestedCollectionView.GetChildSource(targetNode.ParentNode.Content, hierarchyPropertyDescriptor.ChildPropertyName, targetNode.ParentNode, false);
                                            var sourceCollection = SfTreeViewHelper.GetSourceListCollection(dropCollection);
                                            if (!IsAssignable(sourceCollection, dragNode))
                                            {
                                                ItemDropPosition = DropPosition.None;
                                                break;
                                            }
                                        }
                                    }
                                    else if (this.TreeView.View is TreeQueryableCollectionView queryView)
                                    {
                                        var sourceCollection = SfTreeViewHelper.GetSourceListCollection(queryView.Source);
                                        if (!IsAssignable(sourceCollection, dragNode))
                                        {
                                            ItemDropPosition = DropPosition.None;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For other views, a node cannot be dropped on itself or on any node
                            // under it. Dragging P onto its grandchild G walks G, then G's parent,
                            // then P, finds P, and sets None.
                            foreach (var dragNode in DraggedNodes)
                            {
                                parentNode = targetNode;
                                if (dragNode != null)
                                {
                                    while (parentNode != null)
                                    {
                                        if (parentNode == dragNode)
                                        {
                                            ItemDropPosition = DropPosition.None;
                                            break;
                                        }

                                        parentNode = parentNode.ParentNode;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // With no row under the finger, there is nothing to drop onto.
                ItemDropPosition = DropPosition.None;
                TargetNode = null;
            }

            // The invalid-drop icon shows exactly when the position ended as None.
            if (this.DragView.InvalidDropLabel != null)
            {
                this.DragView.InvalidDropLabel.IsVisible = (ItemDropPosition == DropPosition.None);
            }
        }

        /// <summary>
        /// Sizes and places the popup near the touch point, keeping the default popup within 80
        /// percent of the tree view's width and inside the container's horizontal extent.
        /// </summary>
        internal void LayoutPopup()
        {
            if (this.TreeView == null || this.DragView == null || this.treeNodeContainer == null)
            {
                return;
            }

            double maxPopupWidth = this.TreeView.Width * 0.8;

            if (this.TreeView.DragItemTemplate == null)
            {
                // Measure with a default height of 48, as the height might vary depending on the content.
                this.DragView.Measure(maxPopupWidth, 48);
            }
            else
            {
                // A custom drag template is measured without limits and keeps its natural size.
                this.DragView.Measure(double.PositiveInfinity, double.PositiveInfinity);
            }

            var newRect = this.GetDragItemLayoutRect();

            double popupWidth = 0;
            double popupHeight = 0;
            double popupX = 0;
            double popupY = 0;
            // The default popup grows by half the count badge on the right and moves up by half
            // its height, so the badge sits on its top-right corner.
            if (this.TreeView.DragItemTemplate == null)
            {
                // Without the badge the default popup is not arranged at all.
                if (this.countLabelBorder == null)
                    return;

                double labelOffset = this.countLabelBorder.DesiredSize.Width / 2;
                double labelHeightOffset = this.countLabelBorder.DesiredSize.Height / 2;
                popupWidth = newRect.Width + labelOffset;
                popupHeight = newRect.Height + labelHeightOffset;
                popupX = Math.Max(0, newRect.X);
                popupY = newRect.Y - labelHeightOffset; // offset for the node count label

                // Overly wide popups are capped at the 80 percent limit plus the badge half. With
                // a tree view 300 wide, the limit is 240, so a 230-wide item with a 20-wide badge
                // becomes 240 + 10 = 250.
                if (popupWidth > maxPopupWidth)
                {
                    popupWidth = maxPopupWidth + labelOffset;
                }

                // A popup that would pass the container's right edge is shifted left to end at it,
                // but never past 0. At X 100, width 210 and extent 280, it moves to X 70.
                if (newRect.X + popupWidth > this.treeNodeContainer.HorizontalExtent)
                {
                    popupX = Math.Max(0, this.treeNodeContainer.HorizontalExtent - popupWidth);
                }
            }
            else
            {
                popupWidth = newRect.Width;
                popupHeight = newRect.Height;
                popupX = newRect.X;
                popupY = newRect.Y;
            }

            this.DragView.Arrange(new Rect(popupX, popupY, popupWidth, popupHeight));
        }

        /// <summary>
        /// Starts or stops the auto-expand timer to follow the current target and drop position; it
        /// is called after every SetDropPosition during a move.
        /// </summary>
        private void ProcessAutoExpand()
        {
            if (autoExpandTimer == null || TargetNode == null)
            {
                return;
            }

            // A running timer is dropped when the finger moves to another node or leaves the
            // middle half of the row, so only an uninterrupted hover expands a node.
            if (this.autoExpandNode != null && this.isAutoExpandTimerRunning && (this.autoExpandNode != TargetNode || this.ItemDropPosition != DropPosition.DropAsChild))
            {
                autoExpandTimer.Stop();
                this.isAutoExpandTimerRunning = false;
                autoExpandNode = null;
            }

            var targetNode = this.TargetNode.Node;
            // The timer starts only for a drop as a child on a collapsed node, and only when
            // CanAutoExpand is true.
            if (this.ItemDropPosition == DropPosition.DropAsChild && targetNode != null && !targetNode.IsExpanded && this.CanAutoExpand)
            {
                autoExpandNode = this.TargetNode;
                autoExpandTimer.Interval = this.AutoExpandDelay;
                autoExpandTimer.Tick += AutoExpandTimer_Tick;
                autoExpandTimer.Start();
                this.isAutoExpandTimerRunning = true;
            }
        }

        /// <summary>
        /// Fires once after AutoExpandDelay; the node is expanded and the timer is stopped and
        /// unhooked through ResetAutoExpandTimer.
        /// </summary>
        private void AutoExpandTimer_Tick(object? sender, EventArgs e)
        {
            if (this.TreeView != null && autoExpandNode != null)
            {
                this.TreeView.ExpandNode(autoExpandNode.Node);
                var draggedNode = this.DraggedNode;
                // An ItemIndex of -1 after the expand hides the dragged row's element;
                // ResetDragging sets opacity back to 1 when the drag ends.
                if (draggedNode != null && draggedNode.ItemIndex == -1 && draggedNode.Element != null)
                {
                    draggedNode.Element.Opacity = 0;
                }
            }

            ResetAutoExpandTimer();
        }

        /// <summary>
        /// Stops the timer and removes the tick handler so a later start does not fire the old
        /// tick.
        /// </summary>
        private void ResetAutoExpandTimer()
        {
            this.autoExpandNode = null;
            if (this.autoExpandTimer != null)
            {
                this.autoExpandTimer.Stop();
                this.isAutoExpandTimerRunning = false;
                this.autoExpandTimer.Tick -= AutoExpandTimer_Tick;
            }
        }

        /// <summary>
        /// Opens a drag from the touched item, unless a drag is already in progress.
        /// </summary>
        private void ProcessDragStarted(TreeViewItemInfoBase itemInfo, Point touchPosition, Point rawPoints)
        {
            if (this.TreeView == null || IsInDragging)
            {
                return;
            }

            // The timer needs the tree view's dispatcher, so it is created here and not in a
            // constructor.
            if (autoExpandTimer == null)
            {
                autoExpandTimer = TreeView.Dispatcher.CreateTimer();
            }

            // SetValues must run before SetTouchPosition and InitializePopup, which both need the
            // node container it fetches.
            SetValues();
            DraggedNode = itemInfo;
            DraggedNodes = this.GetDraggingNodes(itemInfo);
            if(itemInfo != null && itemInfo.Element != null)
                itemInfo.Element.IsInDragging = true;
            // The dragged node starts as its own target; the TargetNode setter skips drawing an
            // indicator for it.
            TargetNode = DraggedNode;
            SetTouchPosition(touchPosition);
            ItemDraggingEventArgs eventArgs = new ItemDraggingEventArgs()
            {
                Action = DragAction.Start,
                Position = rawPoints,
                DraggingNodes = DraggedNodes,
                DropPosition = DropPosition.None
            };

            if (TargetNode != null)
            {
                eventArgs.TargetNode = TargetNode.Node;
            }

            // A handler can cancel the start; IsInDragging then stays false, so the following
            // Running and Completed gestures are ignored.
            this.TreeView.RaiseItemDraggingEvent(eventArgs);
            this.dropPoint = rawPoints;
            if (eventArgs.Cancel)
            {
                return;
            }

            IsInDragging = true;
            ItemDropPosition = DropPosition.None;
            // The popup is built only after the start is accepted, and is then laid out at once at
            // the touch point.
            this.InitializePopup(itemInfo);
            this.LayoutPopup();
        }

        [System.Diagnostics.CodeAnalysis.RequiresUnreferencedCode("Calls SetDropPosition, which uses reflection-based Syncfusion APIs.")]
        [System.Diagnostics.CodeAnalysis.RequiresDynamicCode("Calls into methods that may use dynamic IL generation.")]
        private void ProcessDragging(Point touchPosition, Point rawPoints)
        {
            if (!IsInDragging)
            {
                return;
            }

            if (this.TreeView == null || treeNodeContainer == null)
            {
                return;
            }

            // A drag whose dragged item has no element cannot map the touch to container
            // coordinates, so the move is ignored.
            var draggedNode = this.DraggedNode;
            if (draggedNode == null || draggedNode.Element == null)
            {
                return;
            }

            SetTouchPosition(touchPosition);
            ItemDraggingEventArgs eventArgs = new ItemDraggingEventArgs()
            {
                Action = DragAction.Dragging,
                Position = rawPoints,
                DraggingNodes = DraggedNodes,
                DropPosition = ItemDropPosition
            };
            if (TargetNode != null)
            {
                eventArgs.TargetNode = TargetNode.Node;
            }

            this.TreeView.RaiseItemDraggingEvent(eventArgs);
            this.dropPoint = rawPoints;
            // Handled skips all default work for this move, including auto-scroll, but the drag
            // stays open.
            if (eventArgs.Handled)
            {
                return;
            }

            ProcessAutoScrolling();
            // While an auto-scroll is running, the target and popup are left alone; with no
            // scroller, nothing below runs.
            if (autoScroller != null && !autoScroller.IsInAutoScrolling)
            {
                this.SetDropPosition(TreeViewTouchPoint.Y);
                this.ProcessAutoExpand();
                this.LayoutPopup();
                // Cancel on a move abandons the whole drag after this move's updates, without
                // dropping.
                if (eventArgs.Cancel)
                {
                    ResetDragging();
                }
            }
        }

        /// <summary>
        /// Ends a drag: raises Dropping, moves the nodes unless it is cancelled, raises Drop, and
        /// always resets.
        /// </summary>
        private void ProcessDragEnded()
        {
            if (!IsInDragging || this.TreeView == null)
            {
                return;
            }

            ItemDraggingEventArgs eventArgs = new ItemDraggingEventArgs()
            {
                Position = dropPoint,
                DraggingNodes = DraggedNodes,
                DropPosition = ItemDropPosition
            };

            if (TargetNode != null)
            {
                eventArgs.TargetNode = TargetNode.Node;
            }

            eventArgs.Action = DragAction.Dropping;
            this.TreeView.RaiseItemDraggingEvent(eventArgs);
            if (eventArgs.Cancel == false)
            {
                // With no target, row index 0 is passed on.
                int itemIndex = 0;
                if (TargetNode != null)
                {
                    itemIndex = TargetNode.ItemIndex;
                }

                // ProcessOnDrop does nothing when the drop position is None, but the Drop event
                // below is still raised.
                ProcessOnDrop(itemIndex);
                eventArgs.Action = DragAction.Drop;
                // The same arguments are reused for the Drop event, so flags set by Dropping
                // handlers are cleared first.
                eventArgs.Handled = false;
                eventArgs.Cancel = false;
                this.TreeView.RaiseItemDraggingEvent(eventArgs);
            }

            this.ResetDragging();
        }

        /// <summary>
        /// Tears down a drag: removes the popup, stops both timers and returns every per-drag field
        /// to its idle value; it runs on completion, on cancel and when a move is cancelled.
        /// </summary>
        private void ResetDragging()
        {
            HidePopupView();
            IsInDragging = false;
            if(DraggedNode != null && DraggedNode.Element != null)
            {
                DraggedNode.Element.IsInDragging = false;
            }            

            if (this.TreeView != null && autoScroller != null)
            {
                autoScroller.StopTimer();
            }

            if (isAutoExpandTimerRunning)
            {
                this.ResetAutoExpandTimer();
            }

            // The touch and drop points go back to (-1, -1), the value they hold when no drag is
            // running.
            LastTreeViewY = -1;
            TreeViewTouchPoint = new Point(-1, -1);
            containerPoint = new Point(-1, -1);
            this.dropPoint = new Point(-1, -1);
            // Restores a dragged row that AutoExpandTimer_Tick hid by setting its opacity to 0.
            if (DraggedNode != null && DraggedNode.Element != null && DraggedNode.Element.Opacity == 0)
            {
                DraggedNode.Element.Opacity = 1;
            }

            this.DraggedNode = null;
            this.DraggedNodes = null;
            this.TargetNode = null;
            // The next drag start creates a new timer.
            this.autoExpandTimer = null;
            this.ClearValues();
        }

        /// <summary>
        /// Converts a touch relative to the dragged item into container and tree-view coordinates.
        /// With element bounds Y 200, touch Y 10 and scroll offset 150, the container Y is 210 and
        /// the tree-view Y is 60; X also subtracts the horizontal scroll and is kept at 0 or above.
        /// </summary>
        private void SetTouchPosition(Point touchPosition)
        {
            // The dragged item's element is the origin of the touch, so nothing changes while it
            // or the container is missing.
            var itemInfo = DraggedNode;
            if (itemInfo != null && itemInfo.Element != null && this.TreeView != null && this.treeNodeContainer != null)
            {
                var boundsX = itemInfo!.Element.Bounds.X;
                var boundsY = itemInfo.Element.Bounds.Y;
                this.containerPoint = new Point((boundsX + touchPosition.X), (boundsY + touchPosition.Y));

                var scrollOffset = this.treeNodeContainer.ScrollOffset;
                var scrollView = this.treeNodeContainer.ScrollOwner;
                var hOffset = scrollView != null ? scrollView.ScrollX : 0;
                this.TreeViewTouchPoint.X = Math.Max(0, containerPoint.X - hOffset);
                this.TreeViewTouchPoint.Y = containerPoint.Y - scrollOffset;
            }
        }

        /// <summary>
        /// Builds the drag popup once per drag; ResetDragging sets DragView back to null so the
        /// next drag builds it again.
        /// </summary>
        private void InitializePopup(TreeViewItemInfoBase itemInfo)
        {
            if (this.TreeView == null || this.treeNodeContainer == null || itemInfo == null || itemInfo.Element == null)
            {
                return;
            }

            if (this.DragView == null)
            {
                this.DragView = new DragView();
                var node = itemInfo.Node;
                // The target node style is set before the item template is taken.
                this.TreeView.SetTargetNodeStyle();
                var itemTemplate = this.TreeView.GetDataTemplate(itemInfo, false);
                if (this.TreeView.DragItemTemplate == null)
                {
                    // With no drag template and no item template, the popup shows the node
                    // content's ToString in a label.
                    if (this.TreeView.ItemTemplate == null && node != null && node.Content != null)
                    {
                        var label = new SfTreeViewItemLabel() { Text = node.Content.ToString() };
                        this.DragView.Children.Add(this.CreateDragPopupUI(label));
                    }
                    else
                    {
                        // Otherwise the item's own template is reused; a ViewCell is unwrapped to
                        // its View.
                        var content = itemTemplate.CreateContent();
                        var templateView = content is Microsoft.Maui.Controls.ViewCell ? ((Microsoft.Maui.Controls.ViewCell)content).View : content as Microsoft.Maui.Controls.View;
                        this.DragView.Children.Add(this.CreateDragPopupUI(templateView!));
                    }
                }
                else
                {
                    // A custom drag template is shown as it is, without the invalid-drop icon or
                    // count badge.
                    var content = this.TreeView.DragItemTemplate.CreateContent();
                    var templateView = content is Microsoft.Maui.Controls.ViewCell ? ((Microsoft.Maui.Controls.ViewCell)content).View : content as Microsoft.Maui.Controls.View;
                    this.DragView.Children.Add(templateView);
                }

                if (this.TreeView.ItemGenerator != null)
                {
                    // The popup gets the same binding context as the item view, so template
                    // bindings resolve to the dragged item.
                    this.DragView.BindingContext = this.TreeView.ItemGenerator!.GetViewBindingContext(itemInfo);
                }

                // Adding the popup to the tree view's children is what puts it on screen;
                // HidePopupView removes it.
                this.TreeView.Children.Add(this.DragView);
                this.DragView.IsVisible = true;
            }
        }

        /// <summary>
        /// Wraps an item view with the invalid-drop icon on the left and, when more than one node
        /// is dragged, a count badge; an empty grid is returned when DragView or its grid is
        /// missing.
        /// </summary>
        private Microsoft.Maui.Controls.View CreateDragPopupUI(Microsoft.Maui.Controls.View templateView)
        {
            var dragPopupCustomView = new SfGrid();
            if (this.DragView == null)
            {
                return dragPopupCustomView;
            }

            var mainGrid = this.DragView.DragPopupGrid;
            if (mainGrid != null)
            {
                this.DragView.InvalidDropLabel = new SfIconLabel()
                {
                    Text = "\uE79E",
                    FontFamily = "MauiMaterialAssets.ttf#MauiMaterialAssets",
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(0, 0, 12, 0),
                    FontSize = 18,
                    IsVisible = false,
                };

                // The Auto column holds the icon and the Star column holds the item view.
                mainGrid.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = Microsoft.Maui.GridLength.Auto,
                });
                mainGrid.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = Microsoft.Maui.GridLength.Star,
                });

                mainGrid.Add(this.DragView.InvalidDropLabel, 0, 0);
                var templateViewGrid = new SfGrid();
                templateViewGrid.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = Microsoft.Maui.GridLength.Auto,
                });
                templateViewGrid.Children.Add(templateView);
                mainGrid.Add(templateViewGrid, 1, 0);

                // The badge is set to End and Start alignment so it sits at the top-right of the
                // wrapper grid.
                this.countLabelBorder = new SfNumericBorder()
                {
                    HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.End,
                    VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Start,
                    Stroke = Colors.Transparent,
                    Padding = new Thickness(5, 0, 5, 0),
                    StrokeThickness = 0
                };

                countLabelBorder.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle()
                {
                    CornerRadius = new CornerRadius(50),
                };

                this.DragView.DraggingItemsCountLabel = new SfItemCountLabel()
                {
                    Margin = new Thickness(2),
                    FontSize = 12
                };

                this.countLabelBorder.Content = this.DragView.DraggingItemsCountLabel;
                dragPopupCustomView.Children.Add(mainGrid);
                // A single dragged node shows no badge.
                if (this.DraggedNodes != null && this.DraggedNodes.Count > 1 && this.DragView.DraggingItemsCountLabel != null)
                {
                    dragPopupCustomView.Children.Add(countLabelBorder);
                    this.DragView.DraggingItemsCountLabel.Text = this.DraggedNodes.Count.ToString();
                }

                // The icon starts from the current drop position, which ProcessDragStarted has set
                // to None before building the popup.
                if (this.DragView.InvalidDropLabel != null)
                {
                    this.DragView.InvalidDropLabel.IsVisible = (ItemDropPosition == DropPosition.None);
                }
            }

            return dragPopupCustomView;
        }

        /// <summary>
        /// Removes the popup from the tree view and drops references to its parts; it only runs
        /// while a container is present.
        /// </summary>
        private void HidePopupView()
        {
            if (this.TreeView != null && this.DragView != null && this.treeNodeContainer != null)
            {
                if (this.TreeView.Children.Contains(this.DragView))
                {
                    this.DragView.IsVisible = false;
                    this.TreeView.Children.Remove(this.DragView);
                }

                this.countLabelBorder = null;
                this.DragView.DraggingItemsCountLabel = null;
                this.DragView.InvalidDropLabel = null;
                this.DragView.DragPopupGrid = null;
                this.DragView = null;
            }
        }

        /// <summary>
        /// Collects the nodes that move together: when the touched item's content is in
        /// SelectedItems, each selected item that has a node in the root is used in selection
        /// order; otherwise only the touched node.
        /// </summary>
        private List<TreeViewNode> GetDraggingNodes(TreeViewItemInfoBase itemInfo)
        {
            List<TreeViewNode> treeViewNodes = new List<TreeViewNode>();
            TreeViewNode? node = itemInfo.Node;

            // Without a node, a selection controller or a root, the list is empty.
            if (node == null || this.TreeView == null || this.TreeView.SelectionController == null || this.TreeView.View == null || this.TreeView.View.RootNode == null)
            {
                return treeViewNodes;
            }

            // The content is passed through the selection controller before it is looked up in
            // SelectedItems.
            object? content = this.TreeView.SelectionController.ResolveTreeNodeContent(node.Content);

            ObservableCollection<object>? selectedItems = this.TreeView.SelectedItems;

            if (selectedItems != null && selectedItems.Contains(content))
            {
                // Get the selected items
                foreach (var item in selectedItems)
                {
                    node = this.TreeView.View.RootNode.GetNode(item);
                    if (node != null)
                    {
                        treeViewNodes.Add(node);
                    }
                }
            }
            else
            {
                treeViewNodes.Add(itemInfo.Node);
            }

            return treeViewNodes;
        }

        /// <summary>
        /// Starts or stops the auto-scroller from the touch point: near the top it scrolls back,
        /// near the bottom it scrolls forward, elsewhere it stops.
        /// </summary>
        private void ProcessAutoScrolling()
        {
            if (this.TreeView == null || autoScroller == null || this.DragView == null || this.treeNodeContainer == null)
            {
                return;
            }

            var view = this.TreeView.View;
            double height = this.TreeViewTouchPoint.Y;
            double width = this.TreeViewTouchPoint.X;
            double viewportHeight = this.TreeView.Bounds.Height;
            double viewportWidth = this.TreeView.Bounds.Width;
            double scrollMargin = autoScroller.ScrollMargin;
            bool isAutoScrollOutside = autoScroller.AllowOutsideScroll;

            // Backward scrolling needs the touch within ScrollMargin of the top and some scroll
            // offset left.
            if (height <= scrollMargin && this.treeNodeContainer.ScrollOffset > 0)
            {
                // A touch above or left of the tree view stops the scroll unless
                // AllowOutsideScroll is true.
                if ((height <= 0 || width < 0) && !isAutoScrollOutside)
                {
                    autoScroller.StopTimer();
                }
                else if (TargetNode != null && TargetNode.ItemIndex != 0)
                {
                    autoScroller.StartTimer(false);
                }
            }
            else if (height >= (viewportHeight - scrollMargin - this.DragView.Bounds.Height)
                && Math.Round(this.treeNodeContainer.ScrollOffset + this.TreeView.Height) < this.treeNodeContainer.TotalExtent)
            {
                if ((height > viewportHeight || width > viewportWidth) && !isAutoScrollOutside)
                {
                    autoScroller.StopTimer();
                }
                else if (TargetNode != null && view != null && view.RootNode != null
                    && TargetNode.ItemIndex != view.RootNode.Count - 1)
                {
                    autoScroller.StartTimer(true);
                }
            }
            else
            {
                autoScroller.StopTimer();
            }
        }

        [System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "<Pending>")]
        [System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("AOT", "IL3050:Using member 'Syncfusion.Maui.TreeView.DragAndDropController.ProcessDropOnBoundView(SfTreeView, List<TreeViewNode>, DropPosition?, Int32)' which has 'RequiresDynamicCodeAttribute' can break functionality when AOT compiling. Creating dynamic CallSite at runtime.", Justification = "<Pending>")]
        private void ProcessOnDrop(int itemIndex)
        {
            var draggedNodes = this.DraggedNodes;
            if (this.TreeView != null && ItemDropPosition != DropPosition.None && itemIndex != -1 && draggedNodes != null)
            {
                SfTreeView draggedTreeView = this.TreeView;
                if (this.TreeView.View is TreeNestedCollectionView)
                {
                    this.ProcessDropOnBoundView(draggedTreeView, draggedNodes, ItemDropPosition, itemIndex);
                }
                else if (this.TreeView.View is TreeUnboundCollectionView)
                {
                    this.ProcessDropOnUnboundView(draggedTreeView, draggedNodes, ItemDropPosition, itemIndex);
                }
            }
        }

        /// <summary>
        /// Moves unbound nodes: each dragged node is removed from the tree first, then inserted
        /// beside or inside the target with its level and its descendants' levels recomputed.
        /// </summary>
        private void ProcessDropOnUnboundView(SfTreeView sourceTreeView, List<TreeViewNode>? treeViewNodes, DropPosition? dropPosition, int rowIndex)
        {
            if (treeViewNodes == null || dropPosition == null || this.TreeView == null || this.TreeView.View == null
                || this.TreeView.View.RootNode == null)
            {
                return;
            }

            TreeViewNode? treeViewNode = SfTreeViewHelper.GetNodeAtRowIndex(this.TreeView, rowIndex);
            TopLevelNode? view = this.TreeView.View.RootNode;
            // In an empty tree, the first dragged node stands in as the target row.
            if (view != null && view.Count == 0 && treeViewNodes != null)
            {
                treeViewNode = treeViewNodes[0];
            }

            if (treeViewNode == null)
            {
                return;
            }

            int insertIndex = -1;
            TreeViewNode? parentNode = null;
            // Above or below, the nodes join the target's parent; as a child, the target becomes
            // the parent.
            if (dropPosition == DropPosition.DropBelow || dropPosition == DropPosition.DropAbove)
            {
                parentNode = treeViewNode.ParentNode;
            }
            else if (dropPosition == DropPosition.DropAsChild)
            {
                parentNode = treeViewNode;
            }

            // The removal comes before the index is computed, so the index counts siblings without
            // the dragged nodes. Moving A below C among A, B, C leaves B, C; C is at 1, so A goes
            // in at 2, giving B, C, A.
            this.ProcessDragSourceOnDrop(sourceTreeView, treeViewNodes);
            if (dropPosition == DropPosition.DropBelow || dropPosition == DropPosition.DropAbove)
            {
                if (parentNode != null && parentNode.ChildNodes != null)
                {
                    insertIndex = parentNode.ChildNodes.IndexOf(treeViewNode);
                }
                else if (view != null && view.RootNodes != null)
                {
                    insertIndex = view.RootNodes.IndexOf(treeViewNode);
                }

                // Below means one past the target.
                if (dropPosition == DropPosition.DropBelow)
                {
                    insertIndex++;
                }
            }
            else if (dropPosition == DropPosition.DropAsChild && treeViewNode.ChildNodes != null)
            {
                // As a child, the nodes are appended after the target's existing children.
                insertIndex = treeViewNode.ChildNodes.Count;
            }
            else if (dropPosition == DropPosition.None && this.DragView != null)
            {
                this.DragView.IsVisible = false;
            }

            if (treeViewNodes != null)
            {
                foreach (var dragNode in treeViewNodes)
                {
                    // A dragged node that is itself the target keeps its place and only takes the
                    // target's level.
                    if (dropPosition == DropPosition.DropAsChild && this.TargetNode != null)
                    {
                        if (dragNode == TargetNode.Node)
                        {
                            var level = TargetNode.Node.Level;
                            dragNode.Level = level;
                        }
                        else if (treeViewNode != null && treeViewNode.ChildNodes != null)
                        {
                            dragNode.ParentNode = treeViewNode;
                            dragNode.Level = treeViewNode != null ? treeViewNode.Level + 1 : 0;
                            this.ResetLevel(dragNode);
                            if (treeViewNode != null)
                            {
                                // insertIndex is advanced after each insert, so several dragged
                                // nodes keep their order.
                                treeViewNode.ChildNodes.Insert(insertIndex++, dragNode);
                            }
                        }
                    }
                    else
                    {
                        // A null parent means a top-level node, which gets level 0 and goes into
                        // the root.
                        dragNode.ParentNode = parentNode;
                        dragNode.Level = parentNode != null ? parentNode.Level + 1 : 0;
                        this.ResetLevel(dragNode);
                        if (parentNode != null && parentNode.ChildNodes != null)
                        {
                            parentNode.ChildNodes.Insert(insertIndex++, dragNode);
                        }
                        else if (view != null)
                        {
                            view.Insert(insertIndex++, dragNode);
                        }
                    }
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.RequiresUnreferencedCode("The ProcessDropOnBoundView is not trim compatible")]
        [System.Diagnostics.CodeAnalysis.RequiresDynamicCode("Creating dynamic CallSite at runtime.")]
        private void ProcessDropOnBoundView(SfTreeView sourceTreeView, List<TreeViewNode>? treeViewNodes, DropPosition? dropPosition, int rowIndex)
        {
            if (treeViewNodes == null || this.TreeView == null)
            {
                return;
            }

            TreeViewNode? treeViewNode = SfTreeViewHelper.GetNodeAtRowIndex(this.TreeView, rowIndex);
            TreeCollectionView? view = this.TreeView.View;
            var hierarchyPropertyDescriptors = this.TreeView.HierarchyPropertyDescriptors;
            // In an empty tree, the first dragged node stands in as the target row.
            if (view != null && view.RootNode != null && view.RootNode.Count == 0 && treeViewNodes != null)
            {
                treeViewNode = treeViewNodes[0];
            }

            if (treeViewNode == null)
            {
                return;
            }

            var target = treeViewNode.Content;
            int insertIndex = -1;
            TreeViewNode? parentNode = null;
            if (dropPosition == DropPosition.DropBelow || dropPosition == DropPosition.DropAbove)
            {
                parentNode = treeViewNode.ParentNode;
            }
            else if (dropPosition == DropPosition.DropAsChild)
            {
                parentNode = treeViewNode;
            }

            // With hierarchy descriptors, each level's child property comes from its descriptor;
            // otherwise the tree view's ChildPropertyName is used.
            bool hasHierarchyDescriptors = hierarchyPropertyDescriptors != null && hierarchyPropertyDescriptors!.Count > 0;

            // A dynamic parent without a child collection takes no children (none can be made for it), so the dragged nodes stay where they are.
            if (dropPosition == DropPosition.DropAsChild && target != null && Syncfusion.TreeView.Engine.DynamicHelper.CheckIsDynamicObject(target.GetType())
                && SfTreeViewHelper.GetSourceListCollection(GetCollection(treeViewNode, hasHierarchyDescriptors, view!)) == null)
            {
                return;
            }

            // The removal comes before the index is computed, so the index reflects the source
            // list without the dragged items.
            this.ProcessDragSourceOnDrop(sourceTreeView, treeViewNodes);

            IList? sourceCollection = null;
            try
            {
                IEnumerable? collection = null;
                if (dropPosition == DropPosition.DropBelow || dropPosition == DropPosition.DropAbove)
                {
                    if (treeViewNode.ParentNode != null)
                    {
                        collection = GetCollection(treeViewNode.ParentNode, hasHierarchyDescriptors, view!);
                        sourceCollection = SfTreeViewHelper.GetSourceListCollection(collection);
                    }
                    else if (view is TreeQueryableCollectionView treeQueryableCollectionView)
                    {
                        sourceCollection = SfTreeViewHelper.GetSourceListCollection(treeQueryableCollectionView.Source);
                    }

                    if (sourceCollection != null)
                    {
                        // Without sorting, the index is the target's position in the source list;
                        // with sorting, it is its position among the displayed nodes.
                        if (sourceTreeView.SortDescriptors.Count == 0)
                        {
                            insertIndex = sourceCollection.IndexOf(target!);
                        }
                        else
                        {
                            if (parentNode != null && parentNode.ChildNodes != null)
                            {
                                insertIndex = parentNode.ChildNodes.IndexOf(treeViewNode);
                            }
                            else if (sourceTreeView.View != null && sourceTreeView.View.RootNode != null && sourceTreeView.View.RootNode.RootNodes != null)
                            {
                                insertIndex = sourceTreeView.View.RootNode!.RootNodes.IndexOf(treeViewNode);
                            }
                        }
                    }

                    if (dropPosition == DropPosition.DropBelow)
                    {
                        insertIndex++;
                    }
                }
                else if (dropPosition == DropPosition.DropAsChild)
                {
                    var parentItem = treeViewNode.Content;
                    collection = GetCollection(treeViewNode, hasHierarchyDescriptors, view!);
                    sourceCollection = SfTreeViewHelper.GetSourceListCollection(collection);
                    // A non-dynamic parent with no child list gets a new list of the child
                    // property's type, created and assigned to it through reflection.
                    if (sourceCollection == null && parentItem != null)
                    {
                        if (!Syncfusion.TreeView.Engine.DynamicHelper.CheckIsDynamicObject(parentItem.GetType()))
                        {
                            PropertyInfo? collectionProperty = null;
                            if (hasHierarchyDescriptors)
                            {
                                var hierarchyPropertyDescriptor = SfTreeViewHelper.GetHierarchyPropertyDescriptor(this.TreeView, treeViewNode);
                                if (hierarchyPropertyDescriptor != null)
                                {
                                    collectionProperty = parentItem.GetType().GetProperty(hierarchyPropertyDescriptor!.ChildPropertyName);
                                }
                            }
                            else
                            {
                                collectionProperty = parentItem.GetType().GetProperty(this.TreeView.ChildPropertyName);
                            }

                            if (collectionProperty != null)
                            {
                                var collectionObject = Syncfusion.TreeView.Engine.FunctionalExtensions.CreateNew(collectionProperty.PropertyType) as IList;
                                if (collectionObject != null)
                                {
                                    if (hasHierarchyDescriptors)
                                    {
                                        var hierarchyPropertyDescriptor = SfTreeViewHelper.GetHierarchyPropertyDescriptor(this.TreeView, treeViewNode);
                                        if (hierarchyPropertyDescriptor != null)
                                        {
                                            Syncfusion.TreeView.Engine.TreeViewCollectionHelper.SetValue(treeViewNode.Content, hierarchyPropertyDescriptor.ChildPropertyName, collectionObject);
                                        }
                                    }
                                    else
                                    {
                                        Syncfusion.TreeView.Engine.TreeViewCollectionHelper.SetValue(treeViewNode.Content, this.TreeView.ChildPropertyName, collectionObject);
                                    }

                                    sourceCollection = collectionObject as IList;
                                }
                            }
                        }
                        else
                        {
                            return;
                        }
                    }

                    if (sourceCollection != null)
                    {
                        // As a child, the items are appended at the end of the list.
                        if (sourceTreeView.SortDescriptors.Count == 0)
                        {
                            insertIndex = sourceCollection.Count;
                        }
                        else if (treeViewNode.ChildNodes != null)
                        {
                            insertIndex = treeViewNode.ChildNodes.Count;
                        }
                    }
                }

                if (treeViewNodes != null)
                {
                    foreach (var dragNode in treeViewNodes)
                    {
                        // Items whose type does not fit the list's element type are skipped and
                        // stay removed from their source.
                        if (this.IsAssignable(sourceCollection, dragNode))
                        {
                            if (sourceCollection != null)
                            {
                                // Here the target has to be changed to source structure and the dragged node's level need to considered
                                if (sourceTreeView == this.TreeView && this.TargetNode != null)
                                {
                                    // In multiple selection, a dragged node that is also the
                                    // target keeps its place and only takes the target's level.
                                    if (this.TreeView.SelectionMode == TreeViewSelectionMode.Multiple && dragNode == this.TargetNode.Node)
                                    {
                                        var level = this.TargetNode.Node.Level;
                                        dragNode.Level = level;
                                    }
                                    else
                                    {
                                        dragNode.ParentNode = parentNode;
                                        dragNode.Level = parentNode != null ? parentNode.Level + 1 : 0;
                                        this.ResetLevel(dragNode);
                                        if (view != null)
                                        {
                                            if (this.TreeView.SortDescriptors.Count == 0)
                                            {
                                                // Suspend and Resume bracket the source insert on
                                                // the node collection that mirrors that list; the
                                                // node is then inserted into the root directly.
                                                if (dragNode.ParentNode == null && view.Nodes != null)
                                                {
                                                    view.Nodes!.Suspend();
                                                }
                                                else if (dragNode.ParentNode != null && dragNode.ParentNode.ChildNodes != null)
                                                {
                                                    dragNode.ParentNode.ChildNodes.Suspend();
                                                }

                                                sourceCollection.Insert(insertIndex, dragNode.Content!);
                                                if (dragNode.ParentNode == null && view.Nodes != null)
                                                {
                                                    view.Nodes!.Resume();
                                                }
                                                else if (dragNode.ParentNode != null && dragNode.ParentNode.ChildNodes != null)
                                                {
                                                    dragNode.ParentNode.ChildNodes.Resume();
                                                }
                                            }

                                            if (view.RootNode != null)
                                            {
                                                // The node insert happens even when sorted;
                                                // insertIndex is advanced after it, so several nodes
                                                // keep their order.
                                                view.RootNode.Insert(insertIndex++, dragNode);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    sourceCollection.Insert(insertIndex, dragNode.Content!);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Takes the dragged nodes out of their source tree view: through the bound-view helper for
        /// nested views, or straight from the root for unbound views.
        /// </summary>
        private void ProcessDragSourceOnDrop(SfTreeView sourceTreeView, List<TreeViewNode>? treeViewNodes)
        {
            if (sourceTreeView != null && treeViewNodes != null)
            {
                TreeCollectionView? treeCollectionView = sourceTreeView.View;
                if (treeCollectionView is TreeNestedCollectionView)
                {
                    foreach (var node in treeViewNodes)
                    {
                        SfTreeViewHelper.RemoveNodeOnBoundView(sourceTreeView, node);
                    }
                }
                else if (treeCollectionView is TreeUnboundCollectionView && treeCollectionView.RootNode != null)
                {
                    foreach (var node in treeViewNodes)
                    {
                        treeCollectionView.RootNode.Remove(node);
                    }
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.RequiresUnreferencedCode("Uses Syncfusion.TreeNestedCollectionView.GetChildSource, which relies on reflection.")]
        [System.Diagnostics.CodeAnalysis.RequiresDynamicCode("Uses Syncfusion code that may generate dynamic code at runtime.")]
        private IEnumerable? GetCollection(TreeViewNode treeViewNode, bool hasHierarchyDescriptors, TreeCollectionView view)
        {
            IEnumerable? collection = null;
            if (hasHierarchyDescriptors)
            {
                var hierarchyPropertyDescriptor = SfTreeViewHelper.GetHierarchyPropertyDescriptor(this.TreeView, treeViewNode);

                if (hierarchyPropertyDescriptor != null && view is TreeNestedCollectionView treeNestedCollectionView)
                {
                    collection = treeNestedCollectionView.GetChildSource(treeViewNode.Content, hierarchyPropertyDescriptor!.ChildPropertyName, treeViewNode);
                }
            }
            else
            {
                if (view is TreeNestedCollectionView treeNestedCollectionView && this.TreeView != null)
                {
                    collection = treeNestedCollectionView.GetChildSource(treeViewNode.Content, this.TreeView.ChildPropertyName, treeViewNode);
                }
            }

            return collection;
        }

        /// <summary>
        /// Gives every descendant the level one deeper than its parent and marks each node view for
        /// reload. When a node at level 2 is re-parented, its children become 3 and its
        /// grandchildren 4.
        /// </summary>
        private void ResetLevel(TreeViewNode parentNode)
        {
            ReloadNodeView(parentNode);
            var childNodes = parentNode.ChildNodes;
            if (childNodes.Any())
            {
                foreach (var item in childNodes)
                {
                    item.Level = parentNode.Level + 1;
                    this.ResetLevel(item);
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.RequiresUnreferencedCode("Uses reflection to inspect collection and content types.")]
        private bool IsAssignable(IList? sourceCollection, TreeViewNode draggedNode)
        {
            if (sourceCollection != null && draggedNode != null && draggedNode.Content != null)
            {
                Type dragItemType = draggedNode.Content.GetType();
                var dropCollectionType = sourceCollection.GetType();
                var type = dropCollectionType.GetInterface("IList`1");
                if (type != null)
                {
                    Type[] gArguments = type.GetGenericArguments();
                    return gArguments[0].IsAssignableFrom(dragItemType);
                }
            }

            return false;
        }

        /// <summary>
        /// Flags the node's item info so its view is rebuilt with the new level on the next layout.
        /// </summary>
        private void ReloadNodeView(TreeViewNode? node)
        {
            if (this.TreeView is not null)
            {
                var layoutManager = TreeView.LayoutManager;
                if (layoutManager is not null)
                {
                    TreeViewItemInfoBase? treeViewItemInfo = layoutManager.GetItemInfo(node!);
                    if (treeViewItemInfo is not null)
                    {
                        treeViewItemInfo.NeedToReloadNodeView = true;
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the scroller and container at drag start, so changes to them during a drag are
        /// not seen until the next one.
        /// </summary>
        private void SetValues()
        {
            if (this.TreeView != null)
            {
                autoScroller = TreeView.AutoScroller;
                treeNodeContainer = TreeView.TreeNodeContainer;
            }
        }

        private void ClearValues()
        {
            autoScroller = null;
            treeNodeContainer = null;
        }
    }
}
