using System.Globalization;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Draws the view header of the Month view: the names of the seven days of the week in the view header settings' day text style, or the view header template's views.
    /// </summary>
    internal class MonthViewHeader : SfView
    {
        #region Fields

        /// <summary>
        /// The scheduler's view information.
        /// </summary>
        private readonly ISchedulerViewInfo schedulerViewInfo;

        /// <summary>
        /// The visible dates.
        /// </summary>
        private List<DateTime> visibleDates;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MonthViewHeader"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="visibleDates">The visible dates.</param>
        internal MonthViewHeader(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            this.visibleDates = visibleDates;
            // The background and day names draw below the template's views, which appear on top of
            // them.
            this.DrawingOrder = DrawingOrder.BelowContent;
            this.AddTemplateViews();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Updates the visible dates, and the template's views with them.
        /// </summary>
        internal void UpdateVisibleDates(List<DateTime> visibleDates)
        {
            this.visibleDates = visibleDates;
            // Template views are bound to dates, so existing ones are rebuilt for the new dates.
            // Without a template nothing is added.
            if (this.Children.Count > 0)
            {
                this.RemoveTemplateViews();
                this.AddTemplateViews();
            }

            this.InvalidateDrawable();
        }

        /// <summary>
        /// Adds a view of the view header template a day, bound to the day's date in the first week.
        /// </summary>
        internal void AddTemplateViews()
        {
            DataTemplate? template = this.schedulerViewInfo.MonthView.ViewHeaderTemplate;
            // The count check makes repeated calls add nothing, so views are never duplicated.
            if (template == null || this.Children.Count > 0)
            {
                return;
            }

            // This needs at least seven visible dates; the first seven give the days of the week
            // in display order.
            for (int column = 0; column < 7; column++)
            {
                this.Add(SchedulerViewHelper.CreateTemplateView(template, this.visibleDates[column], this.schedulerViewInfo.IsRTLLayout));
            }
        }

        /// <summary>
        /// Removes the view header template's views.
        /// </summary>
        internal void RemoveTemplateViews()
        {
            this.Clear();
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Gets the rectangle of a day's column, mirrored right to left.
        /// </summary>
        internal Rect GetDayRect(int column)
        {
            return MonthView.GetCellRect(column, 1, this.Width, this.Height, this.schedulerViewInfo.IsRTLLayout);
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            foreach (View view in this.Children)
            {
                // Each view gets a seventh of the width. For example, 700 wide gives 100 a day.
                view.Measure(widthConstraint / 7, heightConstraint);
            }

            return new Size(widthConstraint, heightConstraint);
        }

        /// <summary>
        /// Arranges the template's views over their days, left to right: the platform mirrors them right to left.
        /// </summary>
        protected override Size ArrangeContent(Rect bounds)
        {
            for (int column = 0; column < this.Children.Count; column++)
            {
                this.Children[column].Arrange(MonthView.GetCellRect(column, 1, bounds.Width, bounds.Height, false));
            }

            return bounds.Size;
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            SchedulerViewHeaderSettings settings = this.schedulerViewInfo.MonthView.ViewHeaderSettings;
            CultureInfo culture = SchedulerViewHelper.GetCurrentUICultureInfo(this.schedulerViewInfo.CalendarType);
            canvas.SaveState();
            // The background fills the dirty rectangle even when template views cover it.
            canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(settings.Background);
            canvas.FillRectangle(dirtyRect);
            // Text is drawn only when there are no template views and at least seven dates.
            for (int column = 0; column < 7 && this.Children.Count == 0 && this.visibleDates.Count >= 7; column++)
            {
                // "ddd" gives the abbreviated day name in the culture of the scheduler's calendar
                // type.
                SchedulerViewHelper.DrawText(canvas, this.visibleDates[column].ToString("ddd", culture), settings.DayTextStyle, this.GetDayRect(column), HorizontalAlignment.Center, VerticalAlignment.Center);
            }

            canvas.RestoreState();
        }

        #endregion
    }
}
