using System.Collections.ObjectModel;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents a special time region: a range of time drawn in its own colour and text, optionally recurring and optionally closed to interaction.
    /// </summary>
    public class SchedulerTimeRegion : Element
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="Background"/> bindable property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(nameof(Background), typeof(Brush), typeof(SchedulerTimeRegion), null, defaultValueCreator: (bindable) => new SolidColorBrush(Color.FromArgb("#1F1C1B1F")));

        /// <summary>
        /// Identifies the <see cref="TextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty =
            BindableProperty.Create(nameof(TextStyle), typeof(SchedulerTextStyle), typeof(SchedulerTimeRegion), null, defaultValueCreator: (bindable) => new SchedulerTextStyle { TextColor = Color.FromArgb("#49454F"), FontSize = 12 });

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the start, in <see cref="TimeZone"/> (or the scheduler's time zone when there is none).
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or sets the end, in <see cref="TimeZone"/> (or the scheduler's time zone when there is none).
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Gets or sets the time zone of the start and end.
        /// </summary>
        public TimeZoneInfo? TimeZone { get; set; }

        /// <summary>
        /// Gets or sets the recurrence rule (RFC 5545).
        /// </summary>
        public string RecurrenceRule { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the dates on which a recurring region does not occur.
        /// </summary>
        public ObservableCollection<DateTime>? RecurrenceExceptionDates { get; set; }

        /// <summary>
        /// Gets or sets the ids of the resources that the region belongs to.
        /// </summary>
        public ObservableCollection<object>? ResourceIds { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the slots inside the region can be tapped and selected.
        /// </summary>
        public bool EnablePointerInteraction { get; set; } = true;

        /// <summary>
        /// Gets or sets the text drawn in the region.
        /// </summary>
        public string Text { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the background of the region.
        /// </summary>
        public Brush Background
        {
            // The default brush comes from a default value creator, which runs once per region, so
            // two regions never share their default brush. Null may be set; nothing here puts the
            // default back.
            get { return (Brush)this.GetValue(BackgroundProperty); }
            set { this.SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the region's text.
        /// </summary>
        public SchedulerTextStyle TextStyle
        {
            // Each region gets its own default style of 12 point text in the same way. A style
            // object given to several regions is shared, so changing one of its properties changes
            // the text of all of them.
            get { return (SchedulerTextStyle)this.GetValue(TextStyleProperty); }
            set { this.SetValue(TextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the start in the scheduler's time zone.
        /// </summary>
        internal DateTime ActualStartTime { get; set; }

        /// <summary>
        /// Gets or sets the end in the scheduler's time zone.
        /// </summary>
        internal DateTime ActualEndTime { get; set; }

        /// <summary>
        /// Gets or sets the exception dates in the scheduler's time zone.
        /// </summary>
        internal List<DateTime>? ActualRecurrenceExceptionDates { get; set; }

        #endregion
    }
}
