using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The Agenda Class which contains a set of properties to customize the appearance of work weeks and weekend.
    /// </summary>
    public partial class SchedulerAgendaView: Element, IThemeElement
    {
        #region Fields

        /// <summary>
        /// DayHeaderSettings Property of scheduler agenda view
        /// </summary>
        public static readonly BindableProperty DayHeaderSettingsProperty = BindableProperty.Create(
            nameof(DayHeaderSettings),
            typeof(SchedulerDayHeaderSettings),
            typeof(SchedulerAgendaView),
            defaultValue: null,
            BindingMode.TwoWay,
            propertyChanged: (BindableObject bindable, object oldValue, object newValue) => OnAgendaPropertyChanged(bindable, nameof(DayHeaderSettings), oldValue, newValue),
            defaultValueCreator: (BindableObject bindable) => new SchedulerDayHeaderSettings());
        
        /// <summary>
        /// WeekHeaderSettings Property of scheduler agenda view
        /// </summary>
        public static readonly BindableProperty WeekHeaderSettingsProperty = BindableProperty.Create(
            nameof(WeekHeaderSettings),
            typeof(SchedulerWeekHeaderSettings),
            typeof(SchedulerAgendaView),
            defaultValue: null,
            BindingMode.TwoWay,
            propertyChanged: (BindableObject bindable, object oldValue, object newValue) => OnAgendaPropertyChanged(bindable, nameof(WeekHeaderSettings), oldValue, newValue),
            defaultValueCreator: (BindableObject bindable) => new SchedulerWeekHeaderSettings());

        /// <summary>
        /// MonthHeaderSettings Property of scheduler agenda view
        /// </summary>
        public static readonly BindableProperty MonthHeaderSettingsProperty = BindableProperty.Create(
            nameof(MonthHeaderSettings),
            typeof(SchedulerMonthHeaderSettings),
            typeof(SchedulerAgendaView),
            defaultValue: null,
            BindingMode.TwoWay,
            propertyChanged: (BindableObject bindable, object oldValue, object newValue) => OnAgendaPropertyChanged(bindable, nameof(MonthHeaderSettings), oldValue, newValue),
            defaultValueCreator: (BindableObject bindable) => new SchedulerMonthHeaderSettings());

        /// <summary>
        /// The <see cref="MonthHeaderTemplate"/> dependency property.
        /// </summary>
        public static readonly BindableProperty MonthHeaderTemplateProperty = BindableProperty.Create(
            nameof(MonthHeaderTemplate),
            typeof(DataTemplate),
            typeof(SchedulerAgendaView),
            defaultValue: null,
            BindingMode.TwoWay);

        /// <summary>
        /// The <see cref="AppointmentTimeFormat"/> dependency property.
        /// </summary>
        public static readonly BindableProperty AppointmentTimeFormatProperty = BindableProperty.Create(
            nameof(AppointmentTimeFormat),
            typeof(string),
            typeof(SchedulerAgendaView),
            "hh:mm tt",
            BindingMode.TwoWay,
            propertyChanged: (BindableObject bindable, object oldValue, object newValue) => OnAgendaAppointmentTimeFormatChanged(bindable, nameof(AppointmentTimeFormat), oldValue));

        /// <summary>
        /// The <see cref="AppointmentTemplate"/> dependency property.
        /// </summary>
        public static readonly BindableProperty AppointmentTemplateProperty = BindableProperty.Create(
            nameof(AppointmentTemplate),
            typeof(DataTemplate),
            typeof(SchedulerAgendaView),
            defaultValue: null,
            BindingMode.TwoWay);

        /// <summary>
        /// NoEventsTextStyle Property of scheduler agenda view
        /// </summary>
        public static readonly BindableProperty NoEventsTextStyleProperty = BindableProperty.Create(
            nameof(NoEventsTextStyle),
            typeof(SchedulerTextStyle),
            typeof(SchedulerAgendaView),
            defaultValue: null,
            BindingMode.TwoWay,
            propertyChanged: (BindableObject bindable, object oldValue, object newValue) => OnAgendaPropertyChanged(bindable, nameof(NoEventsTextStyle), oldValue, newValue),
            defaultValueCreator: (BindableObject bindable) => new SchedulerTextStyle()
            {
                TextColor = Microsoft.Maui.Graphics.Color.FromArgb("#49454F"),
                FontSize = 15
            });

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes new instance of <see cref="SchedulerAgendaView"/> class.
        /// </summary>
        public SchedulerAgendaView()
        {
            // Theme resources are set up first, and then each default child gets this view as its
            // parent.
            ThemeElement.InitializeThemeResources(this, "SfSchedulerTheme");
            // These four defaults come from value creators, which do not run
            // OnAgendaPropertyChanged, so they are parented here by hand. Any new property that
            // has a default value creator needs the same line here.
            MonthHeaderSettings.Parent = this;
            WeekHeaderSettings.Parent = this;
            DayHeaderSettings.Parent = this;
            NoEventsTextStyle.Parent = this;
        }

        #endregion

        #region Events

        /// <summary>
        /// An event triggered property changed for agenda view
        /// </summary>
        internal event EventHandler<SchedulerPropertyChangedEventArgs>? SchedulerPropertyChanged;

        #endregion

        #region Properties
        
        /// <summary>
        /// Gets or sets the header settings for Date, Day and Events in Day agenda view.
        /// </summary>
        public SchedulerDayHeaderSettings DayHeaderSettings
        {
            get
            {
                return (SchedulerDayHeaderSettings)GetValue(DayHeaderSettingsProperty);
            }
            set
            {
                SetValue(DayHeaderSettingsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the header settings for Date, Day and Events in Week agenda view.
        /// </summary>
        public SchedulerWeekHeaderSettings WeekHeaderSettings
        {
            get
            {
                return (SchedulerWeekHeaderSettings)GetValue(WeekHeaderSettingsProperty);
            }
            set
            {
                SetValue(WeekHeaderSettingsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the header settings for Month and Events in Month agenda view.
        /// </summary>
        public SchedulerMonthHeaderSettings MonthHeaderSettings
        {
            get
            {
                return (SchedulerMonthHeaderSettings)GetValue(MonthHeaderSettingsProperty);
            }
            set
            {
                SetValue(MonthHeaderSettingsProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the DataTemplate for Month agenda header.
        /// </summary>
        public DataTemplate MonthHeaderTemplate
        {
            get
            {
                // No change callback is registered, so a new template raises no
                // SchedulerPropertyChanged.
                return (DataTemplate)GetValue(MonthHeaderTemplateProperty);
            }

            set
            {
                SetValue(MonthHeaderTemplateProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the AppointmentTimeFormat.
        /// </summary>
        public string AppointmentTimeFormat
        {
            get
            {
                // A standard .NET custom time format. The default "hh:mm tt" is a 12-hour clock
                // with two-digit minutes and a day-period marker, so 14:05 is shown as "02:05 PM"
                // under an English culture.
                return (string)GetValue(AppointmentTimeFormatProperty);
            }
            set
            {
                SetValue(AppointmentTimeFormatProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the DataTemplate of the AgendaView on Scheduler.
        /// </summary>
        public DataTemplate AppointmentTemplate
        {
            get
            {
                // No change callback is registered, so a new template raises no
                // SchedulerPropertyChanged.
                return (DataTemplate)GetValue(AppointmentTemplateProperty);
            }

            set
            {
                SetValue(AppointmentTemplateProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the text style of the No Events information in agenda view.
        /// </summary>
        public SchedulerTextStyle NoEventsTextStyle
        {
            get
            {
                return (SchedulerTextStyle)GetValue(NoEventsTextStyleProperty);
            }
            set
            {
                SetValue(NoEventsTextStyleProperty, value);
            }
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Raises when the control theme changed.
        /// </summary>
        /// <param name="oldTheme">The old theme value.</param>
        /// <param name="newTheme">The new theme value.</param>
        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
            //// Since we have implemented theme based on control common theme, we can ignore this method.
        }

        /// <summary>
        /// Raises when the common theme changed.
        /// </summary>
        /// <param name="oldTheme">The old theme value.</param>
        /// <param name="newTheme">The new theme value.</param>
        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }
        #endregion

        #region Private Static Methods

        /// <summary>
        /// Shared by the day, week and month header settings and the no-events text style. The
        /// parent moves from the old value to the new one, and then the change is raised with the
        /// old value.
        /// </summary>
        private static void OnAgendaPropertyChanged(BindableObject bindable, string propertyName, object oldValue, object newValue)
        {
            // Detaching the old instance stops it from keeping this view as its parent after it
            // has been replaced.
            if (oldValue is Element previousAgenda)
            {
                previousAgenda.Parent = null;
            }

            // Skipped when the new value is null, which leaves the property with no parented
            // child.
            if (newValue is Element newAgenda)
            {
                newAgenda.Parent = (Element)bindable as SchedulerAgendaView;
            }

            (bindable as SchedulerAgendaView)?.RaisePropertyChanged(propertyName, oldValue);
        }

        /// <summary>
        /// A string has no parent, so this only forwards the change together with the previous
        /// format.
        /// </summary>
        private static void OnAgendaAppointmentTimeFormatChanged(BindableObject bindable, string propertyName, object oldValue)
        {
            (bindable as SchedulerAgendaView)?.RaisePropertyChanged(propertyName, oldValue);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Raised property changed.
        /// </summary>
        /// <param name="propertyName">The propertyName<see cref="string"/></param>
        /// <param name="oldValue">The oldValue<see cref="object"/></param>
        private void RaisePropertyChanged(string propertyName, object? oldValue = null)
        {
            // Nothing is raised when there is no subscriber. The old value is passed as given and
            // may be null.
            this.SchedulerPropertyChanged?.Invoke(this, new SchedulerPropertyChangedEventArgs(propertyName)
            {
                OldValue = oldValue
            });
        }

        #endregion
    }
}
