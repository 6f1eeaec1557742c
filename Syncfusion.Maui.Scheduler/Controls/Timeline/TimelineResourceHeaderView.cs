using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The resource header of the timeline views: a cell with each resource's name beside its row of time slots (it scrolls with the rows); a tap on a name raises a tap of the resource header.
    /// </summary>
    internal class TimelineResourceHeaderView : SfView, ITapGestureListener
    {
        #region Fields

        /// <summary>
        /// The scheduler's view information.
        /// </summary>
        private readonly ISchedulerViewInfo schedulerViewInfo;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TimelineResourceHeaderView"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        internal TimelineResourceHeaderView(ISchedulerViewInfo schedulerViewInfo)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            this.DrawingOrder = DrawingOrder.BelowContent;
            // The view listens to its own taps.
            this.AddGestureListener(this);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets the cells of the resources, each as high as the resource's row.
        /// </summary>
        internal List<(SchedulerResource Resource, Rect Rect)> GetResourceCells()
        {
            var cells = new List<(SchedulerResource Resource, Rect Rect)>();
            for (int index = 0; index < this.schedulerViewInfo.SchedulerResources.Count; index++)
            {
                double height = 0;
                // Fills in the row height by ref and returns the row's top.
                double top = ResourceViewHelper.GetTimelineResourceStartYPosition(this.schedulerViewInfo, index, ref height);
                cells.Add((this.schedulerViewInfo.SchedulerResources[index], new Rect(0, top, this.Width, height)));
            }

            return cells;
        }

        #endregion

        #region Interface Implementation

        /// <summary>
        /// Acts on a tap of a resource's name: a tap of the resource header with the resource.
        /// </summary>
        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            // The hit test uses Y only. A tap below every row finds no resource and raises
            // nothing.
            SchedulerResource? resource = ResourceViewHelper.GetTimelineResource(this.schedulerViewInfo, e.TapPoint.Y);
            if (resource != null)
            {
                this.schedulerViewInfo.TriggerSchedulerInteractionEvent(true, e.TapCount, null, SchedulerElement.ResourceHeader, selectedResource: resource);
            }
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // As tall as all resource rows together; the width is whatever is offered.
            return new Size(widthConstraint, ResourceViewHelper.GetTimelineResourceTotalHeight(this.schedulerViewInfo));
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // The border faces the time slots: the right edge left to right, the left edge right
            // to left, inset half a pixel to stay inside the view.
            float borderX = this.schedulerViewInfo.IsRTLLayout ? 0.5f : (float)this.Width - 0.5f;
            canvas.SaveState();
            canvas.StrokeColor = SchedulerViewHelper.BrushToColorConverter(this.schedulerViewInfo.CellBorderBrush);
            canvas.StrokeSize = 1;
            foreach ((SchedulerResource resource, Rect rect) in this.GetResourceCells())
            {
                ResourceViewHelper.DrawResourceHeader(canvas, this.schedulerViewInfo.ResourceView, resource, rect);
                // A line under each resource's cell.
                canvas.DrawLine((float)rect.Left, (float)rect.Bottom, (float)rect.Right, (float)rect.Bottom);
            }

            canvas.DrawLine(borderX, 0, borderX, (float)this.Height);
            canvas.RestoreState();
        }

        #endregion
    }
}
