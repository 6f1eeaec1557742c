using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Lays the item views out in rows of columns; only the rows that come into the viewport are added as children.
    /// </summary>
    internal class DataFormLayout : SfView
    {
        #region Fields

        /// <summary>
        /// The form the layout is in.
        /// </summary>
        private readonly SfDataForm dataForm;

        /// <summary>
        /// The scroll position of the viewport.
        /// </summary>
        private double scrollOffset;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormLayout"/> class.
        /// </summary>
        /// <param name="dataForm">The form the layout is in.</param>
        internal DataFormLayout(SfDataForm dataForm)
        {
            this.dataForm = dataForm;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the size of the viewport of the form.
        /// </summary>
        internal Size ViewPortSize { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the item views of the rows in the viewport; first removes the children that are no longer laid out, when asked.
        /// </summary>
        /// <param name="removeStaleChildren">Whether to remove the children that are no longer laid out.</param>
        internal void AddLayoutChildren(bool removeStaleChildren)
        {
            // Listed once, because Contains is called for every child below.
            List<IDataFormItemView> itemViews = DataFormViewHelper.GetItemViews(this.dataForm).ToList();
            if (removeStaleChildren)
            {
                // A copy, because children are removed while looping.
                foreach (View child in this.Children.ToList())
                {
                    // Removed: views that are not item views, views of items no longer in the
                    // form, and items without a row.
                    if (child is not IDataFormItemView itemView || !itemViews.Contains(itemView) || itemView.DataFormItemBase.RowIndex < 0)
                    {
                        this.Children.Remove(child);
                    }
                }
            }

            // One more entry than rows: row r runs from starts[r] to starts[r + 1].
            List<double> starts = this.GetRowStarts(this.ViewPortSize.Width);
            double viewportEnd = this.scrollOffset + this.ViewPortSize.Height;
            foreach (IDataFormItemView itemView in itemViews)
            {
                int row = itemView.DataFormItemBase.RowIndex;
                // Already added views are skipped, so repeated calls on scroll add each view only
                // once.
                if (row < 0 || row + 1 >= starts.Count || itemView is not View view || this.Children.Contains(view))
                {
                    continue;
                }

                // The row overlaps the viewport, edges included. With offset 100 and height 500, a
                // row from 80 to 100 and one from 600 to 650 are both added.
                if (starts[row + 1] >= this.scrollOffset && starts[row] <= viewportEnd)
                {
                    this.Children.Add(view);
                }
            }
        }

        /// <summary>
        /// Lays the items out again after items, rows or sizes changed.
        /// </summary>
        internal void UpdateLayout()
        {
            // Stale children go first, then the measure runs again so every cell is computed from
            // the new rows.
            this.AddLayoutChildren(true);
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Adds the item views of the rows that scrolled into the viewport.
        /// </summary>
        /// <param name="scrollY">The scroll position.</param>
        internal void UpdateScrollChange(double scrollY)
        {
            this.scrollOffset = scrollY;
            // Scrolling only adds views; views of rows that leave the viewport stay children until
            // the next UpdateLayout.
            this.AddLayoutChildren(false);
        }

        /// <summary>
        /// Removes an item view.
        /// </summary>
        /// <param name="itemView">The item view.</param>
        internal void RemoveLayoutChildren(View itemView)
        {
            this.Children.Remove(itemView);
        }

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // Row heights depend on the width, so they are computed from the width given to each
            // pass.
            List<double> starts = this.GetRowStarts(widthConstraint);
            foreach (View child in this.Children)
            {
                if (this.GetCell(child, starts, widthConstraint) is Rect cell)
                {
                    // A child without a cell is neither measured here nor arranged below.
                    child.Measure(cell.Width, cell.Height);
                }
            }

            // The height is the bottom of the last row; starts always holds at least 0, so with no
            // rows the height is 0.
            return new Size(widthConstraint, starts[^1]);
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            List<double> starts = this.GetRowStarts(bounds.Width);
            foreach (View child in this.Children)
            {
                if (this.GetCell(child, starts, bounds.Width) is Rect cell)
                {
                    child.Arrange(cell);
                }
            }

            return bounds.Size;
        }

        /// <summary>
        /// Gets where each row starts, and where the last one ends, in a form of the given width.
        /// </summary>
        private List<double> GetRowStarts(double width)
        {
            var starts = new List<double> { 0 };
            foreach (double height in DataFormViewHelper.GetRowHeights(this.dataForm, width))
            {
                starts.Add(starts[^1] + height);
            }

            return starts;
        }

        /// <summary>
        /// Gets the cell of an item view: its column of its row, or the whole row for a group header.
        /// </summary>
        private Rect? GetCell(View child, List<double> starts, double width)
        {
            if (child is not IDataFormItemView itemView)
            {
                return null;
            }

            DataFormViewItem item = itemView.DataFormItemBase;
            if (item.RowIndex < 0 || item.RowIndex + 1 >= starts.Count)
            {
                return null;
            }

            // A column count of zero or less counts as one column. Width 600 with 3 columns gives
            // 200, and column 2 starts at 400.
            double columnWidth = width / Math.Max(1, this.dataForm.ColumnCount);
            // A group header fills the whole row from the left edge, whatever its column.
            double x = item.IsGroup ? 0 : item.ColumnIndex * columnWidth;
            return new Rect(x, starts[item.RowIndex], item.IsGroup ? width : columnWidth, starts[item.RowIndex + 1] - starts[item.RowIndex]);
        }

        #endregion
    }
}
