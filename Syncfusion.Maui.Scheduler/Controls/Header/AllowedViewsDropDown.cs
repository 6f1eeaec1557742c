using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The allowed views' drop-down below the header bar: a row for each view of the allowed views, the current one marked; a tap on a row picks its view.
    /// </summary>
    internal class AllowedViewsDropDown : SfView, ITapGestureListener
    {
        #region Fields

        /// <summary>
        /// The width of the drop-down.
        /// </summary>
        private const double DropDownWidth = 150;

        /// <summary>
        /// The height of a row.
        /// </summary>
        private const double RowHeight = 40;

        /// <summary>
        /// The scheduler's header information.
        /// </summary>
        private readonly IHeader headerInfo;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AllowedViewsDropDown"/> class.
        /// </summary>
        /// <param name="headerInfo">The scheduler's header information.</param>
        internal AllowedViewsDropDown(IHeader headerInfo)
        {
            this.headerInfo = headerInfo;
            this.DrawingOrder = DrawingOrder.BelowContent;
            this.AddGestureListener(this);
            this.UpdateViews();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the views of the rows, in the order of <see cref="SchedulerViews"/>.
        /// </summary>
        internal List<SchedulerViews> Views { get; private set; } = new List<SchedulerViews>();

        #endregion

        #region Interface Implementation

        /// <inheritdoc/>
        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            // Rows are 40 high, so a tap at y 85 picks index 2. A cast truncates toward zero, so y
            // -10 also gives 0; the y check keeps a tap above the first row from picking it.
            int index = (int)(e.TapPoint.Y / RowHeight);
            if (e.TapPoint.Y >= 0 && index < this.Views.Count)
            {
                // A tap below the last row picks nothing.
                this.headerInfo.AllowedViewsSelectionChanged(this.Views[index]);
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Takes the views of the allowed views again.
        /// </summary>
        internal void UpdateViews()
        {
            // Default never becomes a row; a view is listed when HasFlag finds all its bits in the
            // allowed views.
            this.Views = Enum.GetValues<SchedulerViews>().Where(view => view != SchedulerViews.Default && this.headerInfo.AllowedViews.HasFlag(view)).ToList();
            // The number of rows sets the height, so the size is measured again as well as
            // redrawn.
            this.InvalidateMeasure();
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Gets the rectangle of a row.
        /// </summary>
        internal Rect GetRowRect(int index)
        {
            // Rows span the full width, so they need no mirroring right to left.
            return new Rect(0, index * RowHeight, this.Width, RowHeight);
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // The width is fixed and the constraints are not used; three rows give 150 by 120, no
            // rows a height of 0.
            return new Size(DropDownWidth, this.Views.Count * RowHeight);
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            SchedulerTextStyle textStyle = this.headerInfo.HeaderView.TextStyle;
            bool isRTL = this.headerInfo.IsRTLLayout;
            canvas.SaveState();
            canvas.FillColor = Colors.White;
            canvas.FillRoundedRectangle(dirtyRect, 4);
            canvas.StrokeColor = SchedulerViewHelper.BrushToColorConverter(this.headerInfo.CellBorderBrush);
            canvas.DrawRoundedRectangle(dirtyRect, 4);
            for (int index = 0; index < this.Views.Count; index++)
            {
                Rect rect = this.GetRowRect(index);
                // Views are matched by name; the row of the current view gets the hover color.
                if (this.Views[index].ToString() == this.headerInfo.View.ToString())
                {
                    canvas.FillColor = this.headerInfo.SchedulerHoverColor;
                    canvas.FillRectangle(rect);
                }

                // The text sits 12 in from each side; the width loses 24, never below 0, and the
                // alignment alone follows right to left.
                SchedulerViewHelper.DrawText(canvas, this.Views[index].ToString(), textStyle, new Rect(rect.X + 12, rect.Y, Math.Max(0, rect.Width - 24), rect.Height), isRTL ? HorizontalAlignment.Right : HorizontalAlignment.Left, VerticalAlignment.Center);
            }

            canvas.RestoreState();
        }

        #endregion
    }
}
