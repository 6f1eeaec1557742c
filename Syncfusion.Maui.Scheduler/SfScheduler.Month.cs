using System.ComponentModel;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The Month view's settings as <see cref="SfScheduler"/> follows them.
    /// </summary>
    public partial class SfScheduler
    {
        #region Month

        /// <summary>
        /// Follows the property changes of new month view settings, and shows the dates and look they give.
        /// </summary>
        private void ObserveMonthView(SchedulerMonthView? oldMonthView, SchedulerMonthView monthView)
        {
            // Only replacing earlier settings triggers a redraw, because the new settings may show
            // another number of weeks, so the dates and layout are worked out again. The first
            // settings are only hooked.
            if (oldMonthView != null)
            {
                // Unhooking stops later changes of the old settings from reaching this scheduler.
                oldMonthView.PropertyChanged -= this.OnMonthViewPropertyChanged;
                this.UpdateVisibleDates();
                this.schedulerLayout?.InvalidateLayout();
                this.schedulerLayout?.InvalidateDrawView();
            }

            monthView.PropertyChanged += this.OnMonthViewPropertyChanged;
        }

        /// <summary>
        /// Acts on a change of the month view settings: new weeks, appointments shown in another mode, templates added or removed, or a new look.
        /// </summary>
        private void OnMonthViewPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // This is null when the month layout isn't showing; the month-only calls below then do
            // nothing.
            INotifyMonthLayout? monthLayout = this.schedulerLayout as INotifyMonthLayout;
            switch (e.PropertyName)
            {
                // The number of weeks changes which dates show, so the dates are worked out again
                // rather than just redrawn.
                case nameof(SchedulerMonthView.NumberOfVisibleWeeks):
                    this.UpdateVisibleDates();
                    break;
                case nameof(SchedulerMonthView.AppointmentDisplayMode):
                    monthLayout?.UpdateAppointmentChange();
                    break;
                case nameof(SchedulerMonthView.AppointmentIndicatorCount):
                    monthLayout?.OnAppointmentIndicatorCountChanged();
                    break;
                // This drops the views of the old cell template and asks for a new layout.
                case nameof(SchedulerMonthView.CellTemplate):
                    monthLayout?.RemoveMonthCellTemplate();
                    this.schedulerLayout?.InvalidateLayout();
                    break;
                case nameof(SchedulerMonthView.ViewHeaderTemplate):
                    // Removing before adding keeps the old template's header views from staying
                    // beside the new ones.
                    monthLayout?.RemoveHorizontalViewHeaderTemplate();
                    monthLayout?.AddHorizontalViewHeaderTemplate();
                    break;
                default:
                    // Other settings change only the look; the property name tells the layout what
                    // to redraw.
                    this.schedulerLayout?.InvalidateDrawView(e.PropertyName);
                    break;
            }
        }

        #endregion
    }
}
