using Syncfusion.Maui.Core;
using Syncfusion.Maui.GridCommon.ScrollAxis;

namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Holds the rows of <see cref="SfTreeView"/> at their positions, inside the tree's scroll view, and keeps the row positions and heights.
    /// </summary>
    internal class TreeNodeContainer : SfView
    {
        #region Fields

        /// <summary>
        /// The tree view.
        /// </summary>
        private readonly SfTreeView treeView;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeNodeContainer"/> class.
        /// </summary>
        /// <param name="treeView">The tree view.</param>
        internal TreeNodeContainer(SfTreeView treeView)
        {
            this.treeView = treeView;
            // Rows without a height of their own take ItemHeight as their size.
            this.ScrollRows = new PixelScrollAxis { DefaultLineSize = treeView.ItemHeight };
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the row positions and heights, and the rows that show.
        /// </summary>
        internal PixelScrollAxis ScrollRows { get; }

        /// <summary>
        /// Gets the scroll view that holds the container.
        /// </summary>
        internal ScrollView? ScrollOwner => this.Parent as ScrollView;

        /// <summary>
        /// Gets the number of rows.
        /// </summary>
        internal int RowCount => this.ScrollRows.LineCount;

        /// <summary>
        /// Gets the vertical scroll position.
        /// </summary>
        internal double ScrollOffset => this.ScrollRows.ScrollValue;

        /// <summary>
        /// Gets the height of all rows together.
        /// </summary>
        internal double TotalExtent => this.ScrollRows.TotalExtent;

        /// <summary>
        /// Gets the width of the rows.
        /// </summary>
        internal double HorizontalExtent => this.Width > 0 ? this.Width : this.treeView.AvailableWidth;

        #endregion

        #region Methods

        /// <summary>
        /// Adds the view of a row, unless it is in already.
        /// </summary>
        /// <param name="view">The view.</param>
        internal void AddChild(View view)
        {
            // Keeps each row view in Children once when it is ensured again.
            if (!this.Children.Contains(view))
            {
                this.Children.Add(view);
            }
        }

        /// <summary>
        /// Shows the rows at the new scroll position.
        /// </summary>
        /// <param name="scrollY">The vertical scroll position.</param>
        internal void OnScrolled(double scrollY)
        {
            LayoutBase? layout = this.treeView.LayoutManager;
            // Scrolling does nothing until a layout manager exists.
            if (layout == null)
            {
                return;
            }

            // The total height is read before the rows are measured, because measuring newly shown
            // rows can change it.
            double extent = this.TotalExtent;
            // The scroll value must be set first so GetVisibleLines returns the rows at the new
            // position; those rows are then created, measured and arranged in that order.
            this.ScrollRows.ScrollValue = scrollY;
            layout.EnsureItems(layout.GetVisibleLines());
            layout.MeasureChildren();
            layout.ArrangeItems(this.Bounds.Size);
            if (extent != this.TotalExtent)
            {
                // A changed total height means the scroll view needs a new content size.
                this.InvalidateMeasure();
            }
        }

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            LayoutBase? layout = this.treeView.LayoutManager;
            if (layout == null)
            {
                return Size.Zero;
            }

            layout.EnsureItems(layout.GetVisibleLines());
            layout.MeasureChildren();
            double width = widthConstraint;
            // With unbounded width, the width is that of the widest visible row but never less
            // than AvailableWidth. With no visible rows, the Max is 0, so AvailableWidth is used.
            if (double.IsInfinity(width))
            {
                width = this.Children.Where(child => child.IsVisible).Select(child => child.DesiredSize.Width).DefaultIfEmpty(0).Max();
                width = Math.Max(width, this.treeView.AvailableWidth);
            }

            // With no rows the height is ViewSize capped by the constraint: ViewSize 400 and
            // constraint 300 give 300, and an unbounded constraint gives 400. Otherwise the full
            // extent is used, so the scroll view can scroll.
            double height = this.RowCount == 0 ? Math.Min(this.ScrollRows.ViewSize, double.IsInfinity(heightConstraint) ? this.ScrollRows.ViewSize : heightConstraint) : this.TotalExtent;
            // A height of double.MaxValue is reported as 0.
            return new Size(width, height == double.MaxValue ? 0 : height);
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            this.treeView.LayoutManager?.ArrangeItems(bounds.Size);
            return bounds.Size;
        }

        #endregion
    }
}
