/*
 * Builds and lays out a toolbar's overflow list. It creates one MoreItemView for each
 * SfToolbarItem and one SeparatorView for each SeparatorToolbarItem, stacked top to bottom in list
 * order. The item-to-view dictionary filled alongside Children drives hit testing, hover and
 * selection redraws, so the two must be rebuilt together. Taps and long presses find the row under
 * the point, raise the toolbar's events and then hide the popup. Mouse hover moves the highlight
 * from the last hovered row to the current one.
 */
using System.Collections.Generic;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Toolbar
{
    internal class MoreItemsLayout : SfView, ITapGestureListener, IGestureListener, ITouchListener, ILongPressGestureListener
    {
        #region Fields

        private List<BaseToolbarItem>? moreItems;

        private IToolbar? toolbar;

        /// <summary>
        /// Last row under the mouse, so the old highlight is cleared only when the pointer reaches
        /// a different row; reset to null on exit.
        /// </summary>
        private SfToolbarItem? previousToolbarItem = null;

        /// <summary>
        /// Holds only item rows, so separators are never hit-tested, highlighted or redrawn through
        /// it.
        /// </summary>
        private Dictionary<SfToolbarItem, MoreItemView> itemViewMap;

        /// <summary>
        /// Measured width with the stacked height capped at 300, recorded on every measure.
        /// </summary>
        private Size availableSize;

        #endregion

        #region Constructor

        internal MoreItemsLayout(IToolbar toolbar)
        {
            this.toolbar = toolbar;
            this.moreItems = toolbar.MoreItems;
            this.itemViewMap = [];
            // Registering this view as its own listener routes pointer input to the interface
            // methods below.
            this.AddTouchListener(this);
            this.AddGestureListener(this);
            this.AddChildren();
            this.DrawingOrder = DrawingOrder.BelowContent;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Clears Children and the map together so no stale row stays reachable by hit testing,
        /// rebuilds them, then remeasures because the stacked height changes.
        /// </summary>
        internal void UpdateMoreItemLayout(List<BaseToolbarItem>? moreItems)
        {
            this.moreItems = moreItems;
            this.Children.Clear();
            this.itemViewMap.Clear();
            this.AddChildren();
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Redraws the new and previous selection so both show their current state. Either row is
        /// skipped when it is null or not in the map.
        /// </summary>
        internal void UpdateMoreItemView(SfToolbarItem? item, SfToolbarItem? previousItem)
        {
            if (this.itemViewMap == null)
            {
                return;
            }

            if (item != null)
            {
                if (itemViewMap.TryGetValue(item, out MoreItemView? view))
                {
                    view?.InvalidateDrawable();
                    view?.RemoveEffects();
                }
            }

            if (previousItem != null)
            {
                if (itemViewMap.TryGetValue(previousItem, out MoreItemView? lastView))
                {
                    lastView?.InvalidateDrawable();
                    lastView?.RemoveEffects();
                }
            }
        }

        internal void UpdateMoreItems()
        {
            if (this.itemViewMap == null)
            {
                return;
            }
            foreach (var kvp in this.itemViewMap)
            {
                kvp.Value?.InvalidateDrawable();
            }
        }
        #endregion

        #region Overriden methods

        /// <summary>
        /// Each item row is 40 high at full width, and each separator is 1 high and inset by 10 on
        /// both sides. For example, with width 188 and an item, a separator and an item, the rows
        /// sit at y 0 and 41 and the separator at y 40, x 10, width 168. The full bounds size is
        /// returned whatever the content height.
        /// </summary>
        protected override Size ArrangeContent(Rect bounds)
        {
            double x = bounds.X;
            double y = bounds.Y;
            double width = bounds.Width;
            double height = bounds.Height;
            double itemHeight = 40;
            double separatorInset = 10;

            foreach (var element in this.Children)
            {
                if (element is MoreItemView moreItem)
                {
                    Rect itemRect = new Rect(x, y, width, itemHeight);
                    moreItem.Arrange(itemRect);
                    y += itemHeight;
                }
                else if (element is SeparatorView separatorView)
                {
                    Rect separatorRect = new Rect(
                        x + separatorInset,
                        y,
                        width - (separatorInset * 2),
                        1);

                    separatorView.Arrange(separatorRect);
                    y += 1;
                }
            }

            return bounds.Size;
        }

        /// <summary>
        /// Uses the same sizes as ArrangeContent, with a width of 188 when the constraint is
        /// infinite. The returned height is uncapped: three items and one separator give 121, and
        /// only availableSize is limited to 300.
        /// </summary>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            if (this.moreItems == null)
            {
                return default;
            }

            double width = double.IsFinite(widthConstraint) ? widthConstraint : 188;
            double totalHeight = 0;
            double itemHeight = 40;
            double separatorInset = 10;

            foreach (var child in this.Children)
            {
                if (child is MoreItemView)
                {
                    child.Measure(width, itemHeight);
                    totalHeight += itemHeight;
                }
                else if (child is SeparatorView)
                {
                    child.Measure(width - (separatorInset * 2), 1);
                    totalHeight += 1;
                }
            }

            this.availableSize = new Size(width, Math.Min(totalHeight, 300));
            return new Size(width, totalHeight);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Items of other types are ignored. Each row view is also stored on its item, and a
        /// duplicate item replaces its map entry while still adding a second view.
        /// </summary>
        private void AddChildren()
        {
            if (moreItems == null)
            {
                return;
            }

            foreach (var item in moreItems)
            {
                if (item is SfToolbarItem toolbarItem)
                {
                    var moreItemView = new MoreItemView(toolbarItem, this.toolbar);
                    itemViewMap[toolbarItem] = moreItemView;
                    toolbarItem.MoreItemView = moreItemView;
                    _ = this.Add(moreItemView);
                }
                else if (item is SeparatorToolbarItem separatorItem)
                {
                    var separator = new SeparatorView(separatorItem, this.toolbar, false);
                    _ = this.Add(separator);
                }
            }
        }

        /// <summary>
        /// Returns the first mapped row containing the point, or null for a separator, a gap or a
        /// point outside every row.
        /// </summary>
        private SfToolbarItem? GetSelectedMoreItem(Point selectedPoint)
        {
            foreach (var kvp in itemViewMap)
            {
                var item = kvp.Value;
                if (item.Bounds.Contains(selectedPoint))
                {
                    return kvp.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// The previous selection is read before the tap event and recorded as the new item only
        /// after selection and both redraws. The popup closes even when no row was hit.
        /// </summary>
        private void OnMoreItemClicked(SfToolbarItem? toolbarItem)
        {
            if (toolbarItem != null)
            {
                var previousItem = this.toolbar!.GetPreviousSelectedItem();
                this.toolbar!.InvokeTappedEvent(toolbarItem, previousItem);
                ToolbarHelper.UpdateItemSelection(toolbarItem, previousItem, this.toolbar);
                this.UpdateMoreItemView(toolbarItem, previousItem);
                this.toolbar.UpdatePreviousSelectedItem(toolbarItem);
            }

            this.toolbar?.HideMoreItemPopup();
        }

        private void UpdateMouseHover(bool isMouseHover, SfToolbarItem? item)
        {
            if (item == null || itemViewMap == null)
            {
                return;
            }

            if (itemViewMap.TryGetValue(item, out MoreItemView? view))
            {
                view?.UpdateMouseOver(isMouseHover);
            }
        }

        #endregion

        #region Interface implementations

        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            var selectedItem = this.GetSelectedMoreItem(e.TapPoint);
            this.OnMoreItemClicked(selectedItem);
        }

        void ITouchListener.OnTouch(PointerEventArgs e)
        {
            var selectedItem = this.GetSelectedMoreItem(e.TouchPoint);
            // Forwarded for every action, with a null item when no row is under the point.
            toolbar?.InvokeTouchEvent(selectedItem, e.Action);
            if (e.PointerDeviceType == PointerDeviceType.Mouse)
            {
                if (e.Action == PointerActions.Hover)
                {
                    // Moving within the same row changes nothing.
                    if (selectedItem != this.previousToolbarItem)
                    {
                        if (this.previousToolbarItem != null)
                        {
                            this.UpdateMouseHover(false, this.previousToolbarItem);
                        }

                        if (selectedItem != null)
                        {
                            this.UpdateMouseHover(true, selectedItem);
                        }
                    }

                    this.previousToolbarItem = selectedItem;
                }
                else if (e.Action == PointerActions.Exited)
                {
                    this.UpdateMouseHover(false, this.previousToolbarItem);
                    this.previousToolbarItem = null;
                }
            }
        }

        /// <summary>
        /// The event fires only over a row, but the popup closes in every case.
        /// </summary>
        void ILongPressGestureListener.OnLongPress(LongPressEventArgs e)
        {
            var selectedItem = this.GetSelectedMoreItem(e.TouchPoint);
            if (selectedItem != null)
            {
                toolbar!.InvokeLongPressEvent(selectedItem);
            }

            toolbar?.HideMoreItemPopup();
        }
        #endregion
    }
}
