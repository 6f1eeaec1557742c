/*
 * Lays out the toolbar's item views along one axis and turns pointer input on them into item
 * events, hover visuals and tooltips. MeasureContent measures every child and stores the padded
 * total size. ArrangeContent then places the children from their DesiredSize values in start,
 * center and end groups, and records each view's start and length in the slot list. So a measure
 * pass must come before each arrange. Touch, tap and long-press callbacks hit-test the children's
 * bounds to find the toolbar item under the pointer. Hover state lives in a single field, so only
 * one item shows hover visuals and a tooltip at a time.
 */
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// The layout inside the toolbar's scroll view: it places the item views in a row (or column) by their alignment and
    /// turns the pointer input on them into the toolbar's item events.
    /// </summary>
    internal class SfToolbarLayout : SfView, ITouchListener, ITapGestureListener, ILongPressGestureListener
    {
        #region Fields

        /// <summary>
        /// Supplies the orientation, item spacing, default padding and view-to-item lookup, and
        /// receives the raised events and tooltip requests.
        /// </summary>
        private readonly SfToolbar toolbar;

        /// <summary>
        /// Rebuilt on each arrange pass in placement order. Starts are offsets from the arranged
        /// bounds' origin along the toolbar.
        /// </summary>
        private readonly List<(View View, double Start, double Length)> slots = new List<(View View, double Start, double Length)>();

        /// <summary>
        /// Written only by MeasureContent, so GetContentSize returns the size from the latest
        /// measure pass.
        /// </summary>
        private Size contentSize;

        /// <summary>
        /// The item whose hover visuals and tooltip are shown, or null when none is.
        /// </summary>
        private SfToolbarItem? hoveredItem;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SfToolbarLayout"/> class.
        /// </summary>
        /// <param name="toolbar">The toolbar.</param>
        internal SfToolbarLayout(SfToolbar toolbar)
        {
            this.toolbar = toolbar;
            // Registering the layout as its own listener routes pointer input to OnTouch, OnTap
            // and OnLongPress below.
            this.AddTouchListener(this);
            this.AddGestureListener(this);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets the size of the items with their spacing and padding, as last measured.
        /// </summary>
        internal Size GetContentSize()
        {
            return this.contentSize;
        }

        /// <summary>
        /// Makes the scroll view that shows the layout its parent again.
        /// </summary>
        internal void SetParentToScrollView()
        {
            // A null scroll view leaves the parent unchanged, and an existing scroll-view parent
            // is not reassigned.
            if (this.toolbar.ScrollView != null && this.Parent != this.toolbar.ScrollView)
            {
                this.Parent = this.toolbar.ScrollView;
            }
        }

        /// <summary>
        /// Measures an item view: its length along the toolbar, free; across it, within the constraint.
        /// </summary>
        internal Size MeasureItem(View view, double across)
        {
            bool horizontal = this.toolbar.Orientation == ToolbarOrientation.Horizontal;
            // A separator's length along the toolbar is its item's stroke thickness rather than a
            // free measure, so it occupies exactly its line width.
            if (view is SeparatorView separator && this.toolbar.GetItem(view) is SeparatorToolbarItem separatorItem)
            {
                return horizontal ? separator.Measure(separatorItem.StrokeThickness, across) : separator.Measure(across, separatorItem.StrokeThickness);
            }

            return horizontal ? view.Measure(double.PositiveInfinity, across) : view.Measure(across, double.PositiveInfinity);
        }

        /// <summary>
        /// Gets the length of the items with their spacing and the padding at both ends.
        /// </summary>
        internal double GetTotalLength(IList<View> views, double across)
        {
            bool horizontal = this.toolbar.Orientation == ToolbarOrientation.Horizontal;
            // The padding is counted at both ends and the spacing only between items. For example,
            // padding 8, spacing 4 and widths 40 and 60 give 16 + 40 + 4 + 60 = 120.
            double length = 2 * this.toolbar.DefaultPadding;
            for (int index = 0; index < views.Count; index++)
            {
                Size size = this.MeasureItem(views[index], across);
                length += (horizontal ? size.Width : size.Height) + (index > 0 ? this.toolbar.ItemSpacing : 0);
            }

            return length;
        }

        /// <summary>
        /// Gets the start and length along the toolbar of each item view, as last arranged (before any right-to-left mirroring).
        /// </summary>
        internal IReadOnlyList<(View View, double Start, double Length)> GetItemSlots()
        {
            return this.slots;
        }

        #endregion

        #region Override Methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            bool horizontal = this.toolbar.Orientation == ToolbarOrientation.Horizontal;
            double across = horizontal ? heightConstraint : widthConstraint;
            double length = this.GetTotalLength(this.Children, across);
            double thickness = 0;
            foreach (View child in this.Children)
            {
                // Reads the DesiredSize values produced by the measure calls GetTotalLength just
                // made, so the thickness is the largest child size across the toolbar.
                thickness = Math.Max(thickness, horizontal ? child.DesiredSize.Height : child.DesiredSize.Width);
            }

            this.contentSize = horizontal ? new Size(length, thickness) : new Size(thickness, length);
            return this.contentSize;
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            bool horizontal = this.toolbar.Orientation == ToolbarOrientation.Horizontal;
            double available = horizontal ? bounds.Width : bounds.Height;
            double spacing = this.toolbar.ItemSpacing;
            double padding = this.toolbar.DefaultPadding;
            // A view without a toolbar item counts as Center, so every child lands in exactly one
            // of the three groups.
            List<View> start = this.Children.Where(view => this.GetAlignment(view) == ToolbarItemAlignment.Start).ToList();
            List<View> center = this.Children.Where(view => this.GetAlignment(view) == ToolbarItemAlignment.Center).ToList();
            List<View> end = this.Children.Where(view => this.GetAlignment(view) == ToolbarItemAlignment.End).ToList();
            this.slots.Clear();
            // The groups are positioned separately only when all items, their spacing and both
            // paddings fit. Otherwise every item is packed in one run from the padding in start,
            // center, end order, and it may extend past the available length.
            if (this.GetLength(this.Children, horizontal) + (2 * padding) <= available)
            {
                double startEnd = this.Place(start, padding, horizontal);
                double endLength = this.GetLength(end, horizontal);
                double endStart = available - padding - endLength;
                double centerLength = this.GetLength(center, horizontal);
                // The center group is centered in the whole length, then clamped between the start
                // group and the end group. For example, with available 300, padding 8, spacing 4,
                // a 50-wide start item, a 40-wide end item and a 100-wide center group: startEnd
                // is 58, endStart is 252, and the centerStart of 100 stays within 62 and 148.
                double centerStart = (available - centerLength) / 2;
                centerStart = Math.Max(centerStart, start.Count > 0 ? startEnd + spacing : padding);
                centerStart = Math.Min(centerStart, (end.Count > 0 ? endStart - spacing : available - padding) - centerLength);
                this.Place(center, centerStart, horizontal);
                this.Place(end, endStart, horizontal);
            }
            else
            {
                this.Place(start.Concat(center).Concat(end).ToList(), padding, horizontal);
            }

            foreach (var slot in this.slots)
            {
                // Each view gets the full cross-axis size of the bounds, whatever its desired
                // thickness.
                slot.View.Arrange(horizontal ? new Rect(bounds.X + slot.Start, bounds.Y, slot.Length, bounds.Height) : new Rect(bounds.X, bounds.Y + slot.Start, bounds.Width, slot.Length));
            }

            // Reports the whole bounds as used, even when the items are shorter or overflow.
            return bounds.Size;
        }

        #endregion

        #region Private Methods

        private ToolbarItemAlignment GetAlignment(View view)
        {
            // Returns Center when the view has no toolbar item.
            return this.toolbar.GetItem(view)?.Alignment ?? ToolbarItemAlignment.Center;
        }

        private double GetLength(IList<View> views, bool horizontal)
        {
            double length = 0;
            for (int index = 0; index < views.Count; index++)
            {
                // Uses the already measured DesiredSize values without measuring again, and leaves
                // out the padding that GetTotalLength adds.
                length += (horizontal ? views[index].DesiredSize.Width : views[index].DesiredSize.Height) + (index > 0 ? this.toolbar.ItemSpacing : 0);
            }

            return length;
        }

        private double Place(IList<View> views, double position, bool horizontal)
        {
            for (int index = 0; index < views.Count; index++)
            {
                double length = horizontal ? views[index].DesiredSize.Width : views[index].DesiredSize.Height;
                this.slots.Add((views[index], position, length));
                // Spacing is added only between items, so the return value is the end of the last
                // item. An empty list returns the starting position unchanged.
                position += length + (index < views.Count - 1 ? this.toolbar.ItemSpacing : 0);
            }

            return position;
        }

        private SfToolbarItem? GetToolbarItemAt(Point point)
        {
            foreach (View view in this.Children)
            {
                // The first visible child in child order whose layout-coordinate bounds contain
                // the point wins.
                if (view.IsVisible && view.Bounds.Contains(point))
                {
                    // An item that is not an SfToolbarItem yields null, just like empty space.
                    return this.toolbar.GetItem(view) as SfToolbarItem;
                }
            }

            return null;
        }

        private void UpdateHoveredItem(SfToolbarItem? item, bool isMouse)
        {
            // Returning early means repeated hover events over one item do not hide and re-show
            // its tooltip.
            if (item == this.hoveredItem)
            {
                return;
            }

            if (this.hoveredItem?.DefaultView is DefaultToolbarItemView previousView)
            {
                previousView.ClearHover();
                previousView.UpdateIconViewColor();
            }

            // The tooltip is hidden on every change and shown again below only for a new enabled
            // item.
            this.toolbar.HideItemTooltip();
            // A disabled item is still recorded as hovered but gets no hover visuals or tooltip.
            this.hoveredItem = item;
            if (item == null || !item.IsEnabled)
            {
                return;
            }

            if (item.DefaultView is DefaultToolbarItemView view)
            {
                view.UpdateHover();
                view.UpdateMouseHover(isMouse);
                view.UpdateIconViewColor();
            }

            this.toolbar.ShowItemTooltip(item);
        }

        #endregion

        #region Interface Implementations

        void ITouchListener.OnTouch(PointerEventArgs e)
        {
            SfToolbarItem? item = this.GetToolbarItemAt(e.TouchPoint);
            ((IToolbar)this.toolbar).InvokeTouchEvent(item, e.Action);
            if (e.Action == PointerActions.Exited || e.Action == PointerActions.Cancelled)
            {
                this.UpdateHoveredItem(null, false);
            }
            else if (e.PointerDeviceType == PointerDeviceType.Mouse && (e.Action == PointerActions.Hover || e.Action == PointerActions.Entered))
            {
                this.UpdateHoveredItem(item, true);
            }
            else if (e.Action == PointerActions.Pressed)
            {
                // A press always hides any tooltip. The touch ripple starts only on an enabled
                // item with a default view.
                this.toolbar.HideItemTooltip();
                if (item != null && item.IsEnabled && item.DefaultView is DefaultToolbarItemView view)
                {
                    view.EffectsView.ApplyEffects(SfEffects.Touch, RippleStartPosition.Pressed);
                }
            }
        }

        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            SfToolbarItem? item = this.GetToolbarItemAt(e.TapPoint);
            // Taps on disabled items raise nothing, unlike long presses, which do not check
            // IsEnabled.
            if (item != null && item.IsEnabled)
            {
                this.toolbar.OnItemTapped(item);
            }
        }

        void ILongPressGestureListener.OnLongPress(LongPressEventArgs e)
        {
            SfToolbarItem? item = this.GetToolbarItemAt(e.TouchPoint);
            // A long press raises the event and shows the item's tooltip, which is how touch users
            // see tooltips without hover.
            if (item != null)
            {
                ((IToolbar)this.toolbar).InvokeLongPressEvent(item);
                this.toolbar.ShowItemTooltip(item);
            }
        }

        #endregion
    }
}
