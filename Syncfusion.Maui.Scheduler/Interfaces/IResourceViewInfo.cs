namespace Syncfusion.Maui.Scheduler 
{
    /// <summary>
    /// Scheduler state the resource view needs.
    /// </summary>
    internal interface IResourceViewInfo : ISchedulerCommon
    {
        /// <summary>
        /// Gets the resource layout settings.
        /// </summary>
        SchedulerResourceView ResourceView { get; }

        /// <summary>
        /// Gets the resource collection for which events are to be displayed.
        /// </summary>
        List<SchedulerResource> SchedulerResources { get; }

        /// <summary>
        /// Gets the timeline appointment height.
        /// </summary>
        double TimelineAppointmentHeight { get; }

        /// <summary>
        /// Height for each resource, keyed by object.
        /// </summary>
        Dictionary<object, double> ResourceHeightInfo { get; }

        /// <summary>
        /// Appointment count for each resource, updated together with ResourceHeightInfo.
        /// </summary>
        Dictionary<object, int> ResourceAppointmentsCountInfo { get; }

        /// <summary>
        /// isHeaderScrolled tells whether the scroll came from the resource header.
        /// </summary>
        void UpdateResourceScrollChange(double verticalOffset, bool isHeaderScrolled);

        void UpdateResourceLayout(SchedulerView oldSchedulerView);

        void UpdateResourceViewSettingsChanged(bool layoutChangeRequired = false, bool timeSlotsChangeRequired = false, bool isCollectionChanged = false);

        /// <summary>
        /// Takes both dictionaries in one call so heights and counts stay in step; isLayoutRequired
        /// asks for a relayout.
        /// </summary>
        void UpdateResourceHeightInfo(Dictionary<object, double> resourceHeightInfo, Dictionary<object, int> resourceAppointmentsCountInfo, bool isLayoutRequired);

        void UpdateParent(SchedulerResource schedulerResource);
    }
}
