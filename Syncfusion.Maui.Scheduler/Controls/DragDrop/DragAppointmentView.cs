using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The preview of a dragged appointment, shown over the scheduler where the pointer takes it.
    /// </summary>
    internal class DragAppointmentView : SfView
    {
        #region Fields

        /// <summary>
        /// The scheduler's view information.
        /// </summary>
        private readonly ISchedulerViewInfo schedulerViewInfo;

        /// <summary>
        /// The dragged appointment.
        /// </summary>
        private readonly SchedulerAppointment appointment;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DragAppointmentView"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="appointment">The dragged appointment.</param>
        internal DragAppointmentView(ISchedulerViewInfo schedulerViewInfo, SchedulerAppointment appointment)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            this.appointment = appointment;
            // Input passes through the preview to the views under it, so it never takes the
            // pointer events of the drag it follows.
            this.InputTransparent = true;
            // Drawn below the view's content.
            this.DrawingOrder = DrawingOrder.BelowContent;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the rectangle the preview shows in, in the scheduler's coordinates.
        /// </summary>
        internal Rect PreviewRect { get; private set; }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Moves the preview.
        /// </summary>
        internal void UpdatePreviewRect(Rect rect)
        {
            this.PreviewRect = rect;
            // Only a redraw is asked for: the preview is drawn inside the view's own bounds, so
            // moving it never changes the view's size.
            this.InvalidateDrawable();
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            SchedulerTextStyle textStyle = AppointmentsViewHelper.GetAppointmentTextStyle(this.schedulerViewInfo.AppointmentTextStyle, this.schedulerViewInfo.AppointmentTextStyle.FontSize, false);
            textStyle.TextColor = AppointmentHelper.GetAppointmentForeground(this.appointment.Background, this.appointment.TextColor);
            canvas.SaveState();
            // At 0.8 alpha the cells under the preview show through; SaveState and RestoreState
            // keep the alpha and fill from reaching later drawing.
            canvas.Alpha = 0.8f;
            canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(this.appointment.Background);
            canvas.FillRoundedRectangle(this.PreviewRect, 2d);
            // The text sits 2 in from each edge, so the width and height lose 4; Math.Max keeps a
            // preview under 4 wide or high at a zero size rather than a negative one.
            SchedulerViewHelper.DrawText(canvas, this.appointment.Subject, textStyle, new Rect(this.PreviewRect.X + 2, this.PreviewRect.Y + 2, Math.Max(0, this.PreviewRect.Width - 4), Math.Max(0, this.PreviewRect.Height - 4)), HorizontalAlignment.Left, VerticalAlignment.Top);
            canvas.RestoreState();
        }

        #endregion
    }
}
