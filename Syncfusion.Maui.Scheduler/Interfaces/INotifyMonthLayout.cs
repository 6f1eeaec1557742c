namespace Syncfusion.Maui.Scheduler
{
    internal interface INotifyMonthLayout
    {
        /// <summary>
        /// This method is called when an appointment is added, removed or updated
        /// in the collection.
        /// </summary>
        void UpdateAppointmentChange();

        /// <summary>
        /// This method declares to know whether the monthcell is in indicator mode.
        /// </summary>
        /// <returns>Returns whether the monthcell mode is in indicator mode.</returns>
        bool IsAppointmentIndicatorMode();

        /// <summary>
        /// Raised when the appointment indicator count changed.
        /// </summary>
        void OnAppointmentIndicatorCountChanged();

        /// <summary>
        /// Hooks to remove or add the template-based horizontal view header and month cell.
        /// </summary>
        void RemoveHorizontalViewHeaderTemplate();
        void RemoveMonthCellTemplate();
        void AddHorizontalViewHeaderTemplate();
    }
}
