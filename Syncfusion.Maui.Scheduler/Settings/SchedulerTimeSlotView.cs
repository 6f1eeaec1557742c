using System.Collections.ObjectModel;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the settings that the views with time slots share: the hours shown, the slot length, the time ruler and the special time regions.
    /// </summary>
    public class SchedulerTimeSlotView : Element
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="StartHour"/> bindable property.
        /// </summary>
        public static readonly BindableProperty StartHourProperty =
            BindableProperty.Create(nameof(StartHour), typeof(double), typeof(SchedulerTimeSlotView), 0d);

        /// <summary>
        /// Identifies the <see cref="EndHour"/> bindable property.
        /// </summary>
        public static readonly BindableProperty EndHourProperty =
            BindableProperty.Create(nameof(EndHour), typeof(double), typeof(SchedulerTimeSlotView), 24d);

        /// <summary>
        /// Identifies the <see cref="TimeInterval"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TimeIntervalProperty =
            BindableProperty.Create(nameof(TimeInterval), typeof(TimeSpan), typeof(SchedulerTimeSlotView), TimeSpan.FromMinutes(60));

        /// <summary>
        /// Identifies the <see cref="TimeRegions"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TimeRegionsProperty =
            BindableProperty.Create(nameof(TimeRegions), typeof(ObservableCollection<SchedulerTimeRegion>), typeof(SchedulerTimeSlotView), null, defaultValueCreator: (bindable) => new ObservableCollection<SchedulerTimeRegion>());

        /// <summary>
        /// Identifies the <see cref="TimeRulerTextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TimeRulerTextStyleProperty =
            BindableProperty.Create(nameof(TimeRulerTextStyle), typeof(SchedulerTextStyle), typeof(SchedulerTimeSlotView), null, defaultValueCreator: (bindable) => new SchedulerTextStyle { TextColor = Color.FromArgb("#49454F"), FontSize = 12 });

        /// <summary>
        /// Identifies the <see cref="CurrentTimeIndicatorBrush"/> bindable property.
        /// </summary>
        public static readonly BindableProperty CurrentTimeIndicatorBrushProperty =
            BindableProperty.Create(nameof(CurrentTimeIndicatorBrush), typeof(Brush), typeof(SchedulerTimeSlotView), null, defaultValueCreator: (bindable) => new SolidColorBrush(Color.FromArgb("#B3261E")));

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the hour at which the time slots start.
        /// </summary>
        public double StartHour
        {
            // Hours are doubles, so fractions give part hours: a StartHour of 8.5 starts the slots
            // at 08:30.
            get { return (double)this.GetValue(StartHourProperty); }
            set { this.SetValue(StartHourProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hour at which the time slots end.
        /// </summary>
        public double EndHour
        {
            // The defaults of 0 and 24 show the whole day. Nothing here checks that EndHour is
            // above StartHour or that both lie within 0 to 24.
            get { return (double)this.GetValue(EndHourProperty); }
            set { this.SetValue(EndHourProperty, value); }
        }

        /// <summary>
        /// Gets or sets the length of a time slot.
        /// </summary>
        public TimeSpan TimeInterval
        {
            // The number of slots follows from the hours and the interval: hours 0 to 24 give 24
            // slots at 60 minutes and 48 slots at 30 minutes.
            get { return (TimeSpan)this.GetValue(TimeIntervalProperty); }
            set { this.SetValue(TimeIntervalProperty, value); }
        }

        /// <summary>
        /// Gets or sets the special time regions: coloured, labelled or blocked ranges of time.
        /// </summary>
        public ObservableCollection<SchedulerTimeRegion> TimeRegions
        {
            // Every view gets its own empty collection from the default value creator. Replacing
            // the collection raises PropertyChanged for TimeRegions, which the scheduler watches
            // so it can move its collection handler to the new collection.
            get { return (ObservableCollection<SchedulerTimeRegion>)this.GetValue(TimeRegionsProperty); }
            set { this.SetValue(TimeRegionsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the time ruler's labels.
        /// </summary>
        public SchedulerTextStyle TimeRulerTextStyle
        {
            // The ruler style defaults to 12 point text and is created once per view.
            get { return (SchedulerTextStyle)this.GetValue(TimeRulerTextStyleProperty); }
            set { this.SetValue(TimeRulerTextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush of the current time indicator.
        /// </summary>
        public Brush CurrentTimeIndicatorBrush
        {
            // The indicator brush is also created per view, so no two views share the default
            // brush object.
            get { return (Brush)this.GetValue(CurrentTimeIndicatorBrushProperty); }
            set { this.SetValue(CurrentTimeIndicatorBrushProperty, value); }
        }

        #endregion
    }
}
