using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Input;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// <t>SfScheduler</t> shows appointments in the Day, Week and WorkWeek views: a time ruler and time slots for each visible date (and resource),
    /// the view header, the all-day panel, special time regions and the current time; along a time axis in the timeline views, a row for each resource;
    /// and in the Agenda view, a row of cards for each day.
    /// It selects slots and appointments by tap and key, drags appointments, loads appointments on demand,
    /// and raises the tap, selection, view, drag, query and reminder events with their commands.
    /// </summary>
    public partial class SfScheduler : SfView, IScheduler, IAgendaViewInfo, IParentThemeElement
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="View"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ViewProperty =
            BindableProperty.Create(nameof(View), typeof(SchedulerView), typeof(SfScheduler), SchedulerView.Day, propertyChanged: OnViewChanged);

        /// <summary>
        /// Identifies the <see cref="DisplayDate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DisplayDateProperty =
            BindableProperty.Create(nameof(DisplayDate), typeof(DateTime), typeof(SfScheduler), DateTime.Now.Date, propertyChanged: OnDisplayDateChanged, defaultValueCreator: (bindable) => DateTime.Now);

        /// <summary>
        /// Identifies the <see cref="SelectedDate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(SfScheduler), null, propertyChanged: OnSelectedDateChanged);

        /// <summary>
        /// Identifies the <see cref="SelectedAppointment"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SelectedAppointmentProperty =
            BindableProperty.Create(nameof(SelectedAppointment), typeof(object), typeof(SfScheduler), null, propertyChanged: OnSelectedAppointmentChanged);

        /// <summary>
        /// Identifies the <see cref="MinimumDateTime"/> bindable property.
        /// </summary>
        public static readonly BindableProperty MinimumDateTimeProperty =
            BindableProperty.Create(nameof(MinimumDateTime), typeof(DateTime), typeof(SfScheduler), DateTime.MinValue, propertyChanged: OnDateRangeChanged);

        /// <summary>
        /// Identifies the <see cref="MaximumDateTime"/> bindable property.
        /// </summary>
        public static readonly BindableProperty MaximumDateTimeProperty =
            BindableProperty.Create(nameof(MaximumDateTime), typeof(DateTime), typeof(SfScheduler), DateTime.MaxValue, propertyChanged: OnDateRangeChanged);

        /// <summary>
        /// Identifies the <see cref="FirstDayOfWeek"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FirstDayOfWeekProperty =
            BindableProperty.Create(nameof(FirstDayOfWeek), typeof(DayOfWeek), typeof(SfScheduler), DayOfWeek.Sunday, propertyChanged: OnDateRangeChanged);

        /// <summary>
        /// Identifies the <see cref="SelectableDayPredicate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SelectableDayPredicateProperty =
            BindableProperty.Create(nameof(SelectableDayPredicate), typeof(Func<DateTime, bool>), typeof(SfScheduler), null, propertyChanged: OnDateRangeChanged);

        /// <summary>
        /// Identifies the <see cref="AppointmentsSource"/> bindable property.
        /// </summary>
        public static readonly BindableProperty AppointmentsSourceProperty =
            BindableProperty.Create(nameof(AppointmentsSource), typeof(object), typeof(SfScheduler), null, propertyChanged: OnAppointmentsSourceChanged);

        /// <summary>
        /// Identifies the <see cref="AppointmentMapping"/> bindable property.
        /// </summary>
        public static readonly BindableProperty AppointmentMappingProperty =
            BindableProperty.Create(nameof(AppointmentMapping), typeof(SchedulerAppointmentMapping), typeof(SfScheduler), null, propertyChanged: OnAppointmentsSourceChanged);

        /// <summary>
        /// Identifies the <see cref="TimeZone"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TimeZoneProperty =
            BindableProperty.Create(nameof(TimeZone), typeof(TimeZoneInfo), typeof(SfScheduler), null, propertyChanged: OnTimeZoneChanged, defaultValueCreator: (bindable) => TimeZoneInfo.Local);

        /// <summary>
        /// Identifies the <see cref="DaysView"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DaysViewProperty =
            BindableProperty.Create(nameof(DaysView), typeof(SchedulerDaysView), typeof(SfScheduler), null, propertyChanged: OnSettingsChanged, defaultValueCreator: (bindable) => new SchedulerDaysView());

        /// <summary>
        /// Identifies the <see cref="TimelineView"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TimelineViewProperty =
            BindableProperty.Create(nameof(TimelineView), typeof(SchedulerTimelineView), typeof(SfScheduler), null, propertyChanged: OnSettingsChanged, defaultValueCreator: (bindable) => new SchedulerTimelineView());

        /// <summary>
        /// Identifies the <see cref="MonthView"/> bindable property.
        /// </summary>
        public static readonly BindableProperty MonthViewProperty =
            BindableProperty.Create(nameof(MonthView), typeof(SchedulerMonthView), typeof(SfScheduler), null, propertyChanged: OnSettingsChanged, defaultValueCreator: (bindable) => new SchedulerMonthView());

        /// <summary>
        /// Identifies the <see cref="AgendaView"/> bindable property.
        /// </summary>
        public static readonly BindableProperty AgendaViewProperty =
            BindableProperty.Create(nameof(AgendaView), typeof(SchedulerAgendaView), typeof(SfScheduler), null, propertyChanged: OnSettingsChanged, defaultValueCreator: (bindable) => new SchedulerAgendaView());

        /// <summary>
        /// Identifies the <see cref="ResourceView"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ResourceViewProperty =
            BindableProperty.Create(nameof(ResourceView), typeof(SchedulerResourceView), typeof(SfScheduler), null, propertyChanged: OnSettingsChanged, defaultValueCreator: (bindable) => new SchedulerResourceView());

        /// <summary>
        /// Identifies the <see cref="CellSelectionView"/> bindable property.
        /// </summary>
        public static readonly BindableProperty CellSelectionViewProperty =
            BindableProperty.Create(nameof(CellSelectionView), typeof(SchedulerCellSelectionView), typeof(SfScheduler), null, propertyChanged: OnSettingsChanged, defaultValueCreator: (bindable) => new SchedulerCellSelectionView());

        /// <summary>
        /// Identifies the <see cref="HeaderView"/> bindable property.
        /// </summary>
        public static readonly BindableProperty HeaderViewProperty =
            BindableProperty.Create(nameof(HeaderView), typeof(SchedulerHeaderView), typeof(SfScheduler), null, propertyChanged: OnSettingsChanged, defaultValueCreator: (bindable) => new SchedulerHeaderView());

        /// <summary>
        /// Identifies the <see cref="WeekNumberStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty WeekNumberStyleProperty =
            BindableProperty.Create(nameof(WeekNumberStyle), typeof(SchedulerWeekNumberStyle), typeof(SfScheduler), null, propertyChanged: OnSettingsChanged, defaultValueCreator: (bindable) => new SchedulerWeekNumberStyle());

        /// <summary>
        /// Identifies the <see cref="AppointmentBorderStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty AppointmentBorderStyleProperty =
            BindableProperty.Create(nameof(AppointmentBorderStyle), typeof(SchedulerAppointmentBorderStyle), typeof(SfScheduler), null, propertyChanged: OnSettingsChanged, defaultValueCreator: (bindable) => new SchedulerAppointmentBorderStyle());

        /// <summary>
        /// Identifies the <see cref="DragDropSettings"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DragDropSettingsProperty =
            BindableProperty.Create(nameof(DragDropSettings), typeof(DragDropSettings), typeof(SfScheduler), null, propertyChanged: OnSettingsChanged, defaultValueCreator: (bindable) => new DragDropSettings());

        /// <summary>
        /// Identifies the <see cref="ShowWeekNumber"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowWeekNumberProperty =
            BindableProperty.Create(nameof(ShowWeekNumber), typeof(bool), typeof(SfScheduler), false, propertyChanged: OnLookChanged);

        /// <summary>
        /// Identifies the <see cref="AllowViewNavigation"/> bindable property.
        /// </summary>
        public static readonly BindableProperty AllowViewNavigationProperty =
            BindableProperty.Create(nameof(AllowViewNavigation), typeof(bool), typeof(SfScheduler), false);

        /// <summary>
        /// Identifies the <see cref="AllowedViews"/> bindable property.
        /// </summary>
        public static readonly BindableProperty AllowedViewsProperty =
            BindableProperty.Create(nameof(AllowedViews), typeof(SchedulerViews), typeof(SfScheduler), SchedulerViews.Default, propertyChanged: (bindable, oldValue, newValue) => ((IHeader)bindable).UpdateAllowedViewDropDown());

        /// <summary>
        /// Identifies the <see cref="ShowNavigationArrows"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowNavigationArrowsProperty =
            BindableProperty.Create(nameof(ShowNavigationArrows), typeof(bool), typeof(SfScheduler), true, propertyChanged: OnHeaderButtonsChanged);

        /// <summary>
        /// Identifies the <see cref="ShowDatePickerButton"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowDatePickerButtonProperty =
            BindableProperty.Create(nameof(ShowDatePickerButton), typeof(bool), typeof(SfScheduler), true, propertyChanged: OnHeaderButtonsChanged);

        /// <summary>
        /// Identifies the <see cref="ShowTodayButton"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowTodayButtonProperty =
            BindableProperty.Create(nameof(ShowTodayButton), typeof(bool), typeof(SfScheduler), true, propertyChanged: OnHeaderButtonsChanged);

        /// <summary>
        /// Identifies the <see cref="CalendarType"/> bindable property.
        /// </summary>
        public static readonly BindableProperty CalendarTypeProperty =
            BindableProperty.Create(nameof(CalendarType), typeof(CalendarType), typeof(SfScheduler), CalendarType.Gregorian, propertyChanged: OnLookChanged);

        /// <summary>
        /// Identifies the <see cref="TodayHighlightBrush"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TodayHighlightBrushProperty =
            BindableProperty.Create(nameof(TodayHighlightBrush), typeof(Brush), typeof(SfScheduler), null, propertyChanged: OnLookChanged, defaultValueCreator: (bindable) => new SolidColorBrush(Color.FromArgb("#6750A4")));

        /// <summary>
        /// Identifies the <see cref="CellBorderBrush"/> bindable property.
        /// </summary>
        public static readonly BindableProperty CellBorderBrushProperty =
            BindableProperty.Create(nameof(CellBorderBrush), typeof(Brush), typeof(SfScheduler), null, propertyChanged: OnCellBorderBrushChanged, defaultValueCreator: (bindable) => new SolidColorBrush(Color.FromArgb("#CAC4D0")));

        /// <summary>
        /// Identifies the <see cref="SelectedAppointmentBackground"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SelectedAppointmentBackgroundProperty =
            BindableProperty.Create(nameof(SelectedAppointmentBackground), typeof(Brush), typeof(SfScheduler), null, propertyChanged: OnLookChanged);

        /// <summary>
        /// Identifies the <see cref="DisabledDateBackground"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DisabledDateBackgroundProperty =
            BindableProperty.Create(nameof(DisabledDateBackground), typeof(Brush), typeof(SfScheduler), null, propertyChanged: OnLookChanged, defaultValueCreator: (bindable) => new SolidColorBrush(Color.FromArgb("#0A1C1B1F")));

        /// <summary>
        /// Identifies the <see cref="TodayTextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TodayTextStyleProperty =
            BindableProperty.Create(nameof(TodayTextStyle), typeof(SchedulerTextStyle), typeof(SfScheduler), null, propertyChanged: OnTextStyleChanged, defaultValueCreator: (bindable) => new SchedulerTextStyle { TextColor = Colors.White });

        /// <summary>
        /// Identifies the <see cref="DisabledDateTextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DisabledDateTextStyleProperty =
            BindableProperty.Create(nameof(DisabledDateTextStyle), typeof(SchedulerTextStyle), typeof(SfScheduler), null, propertyChanged: OnTextStyleChanged, defaultValueCreator: (bindable) => new SchedulerTextStyle { TextColor = Color.FromArgb("#611C1B1F") });

        /// <summary>
        /// Identifies the <see cref="AppointmentTextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty AppointmentTextStyleProperty =
            BindableProperty.Create(nameof(AppointmentTextStyle), typeof(SchedulerTextStyle), typeof(SfScheduler), null, propertyChanged: OnTextStyleChanged, defaultValueCreator: (bindable) => new SchedulerTextStyle { TextColor = Colors.White });

        /// <summary>
        /// Identifies the <see cref="EnableReminder"/> bindable property.
        /// </summary>
        public static readonly BindableProperty EnableReminderProperty =
            BindableProperty.Create(nameof(EnableReminder), typeof(bool), typeof(SfScheduler), false);

        /// <summary>
        /// Identifies the <see cref="ShowBusyIndicator"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowBusyIndicatorProperty =
            BindableProperty.Create(nameof(ShowBusyIndicator), typeof(bool), typeof(SfScheduler), false, propertyChanged: OnShowBusyIndicatorChanged);

        /// <summary>
        /// Identifies the <see cref="TappedCommand"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TappedCommandProperty =
            BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(SfScheduler), null);

        /// <summary>
        /// Identifies the <see cref="DoubleTappedCommand"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DoubleTappedCommandProperty =
            BindableProperty.Create(nameof(DoubleTappedCommand), typeof(ICommand), typeof(SfScheduler), null);

        /// <summary>
        /// Identifies the <see cref="LongPressedCommand"/> bindable property.
        /// </summary>
        public static readonly BindableProperty LongPressedCommandProperty =
            BindableProperty.Create(nameof(LongPressedCommand), typeof(ICommand), typeof(SfScheduler), null);

        /// <summary>
        /// Identifies the <see cref="SelectionChangedCommand"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SelectionChangedCommandProperty =
            BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(SfScheduler), null);

        /// <summary>
        /// Identifies the <see cref="ViewChangedCommand"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ViewChangedCommandProperty =
            BindableProperty.Create(nameof(ViewChangedCommand), typeof(ICommand), typeof(SfScheduler), null);

        /// <summary>
        /// Identifies the <see cref="QueryAppointmentsCommand"/> bindable property.
        /// </summary>
        public static readonly BindableProperty QueryAppointmentsCommandProperty =
            BindableProperty.Create(nameof(QueryAppointmentsCommand), typeof(ICommand), typeof(SfScheduler), null);

        #endregion

        #region Fields

        /// <summary>
        /// The appointments made from <see cref="AppointmentsSource"/>, in the scheduler's time zone (recurring ones as their patterns).
        /// </summary>
        private readonly List<SchedulerAppointment> appointments = new List<SchedulerAppointment>();

        /// <summary>
        /// The resources of the resource view.
        /// </summary>
        private readonly List<SchedulerResource> schedulerResources = new List<SchedulerResource>();

        /// <summary>
        /// The properties of the business objects that the appointment mapping names, by type and name.
        /// </summary>
        private readonly Dictionary<string, AppointmentPropertyInfo> propertyInfoCache = new Dictionary<string, AppointmentPropertyInfo>();

        /// <summary>
        /// The state of an appointment drag.
        /// </summary>
        private readonly DragAndDropController dragAndDropController = new DragAndDropController();

        /// <summary>
        /// The reminders whose alert was raised.
        /// </summary>
        private readonly HashSet<SchedulerReminder> alertedReminders = new HashSet<SchedulerReminder>();

        /// <summary>
        /// The items of the appointments source whose property changes are followed.
        /// </summary>
        private readonly List<INotifyPropertyChanged> observedItems = new List<INotifyPropertyChanged>();

        /// <summary>
        /// The resources (or their business objects) whose property changes are followed.
        /// </summary>
        private readonly List<INotifyPropertyChanged> observedResources = new List<INotifyPropertyChanged>();

        /// <summary>
        /// The heights of the resource rows of the timeline views, by resource id.
        /// </summary>
        private Dictionary<object, double> resourceHeightInfo = new Dictionary<object, double>();

        /// <summary>
        /// The numbers of appointments of the resource rows of the timeline views, by resource id.
        /// </summary>
        private Dictionary<object, int> resourceAppointmentsCountInfo = new Dictionary<object, int>();

        /// <summary>
        /// The view that shows the visible dates, or null for a view that has none here.
        /// </summary>
        private INotifySchedulerLayout? schedulerLayout;

        /// <summary>
        /// The visible dates.
        /// </summary>
        private List<DateTime> visibleDates = new List<DateTime>();

        /// <summary>
        /// The appointments source whose collection changes are followed.
        /// </summary>
        private INotifyCollectionChanged? observedSource;

        /// <summary>
        /// The time regions whose collection changes are followed.
        /// </summary>
        private ObservableCollection<SchedulerTimeRegion>? observedTimeRegions;

        /// <summary>
        /// The timeline view's time regions whose collection changes are followed.
        /// </summary>
        private ObservableCollection<SchedulerTimeRegion>? observedTimelineTimeRegions;

        /// <summary>
        /// The days view whose property changes are followed.
        /// </summary>
        private SchedulerDaysView? observedDaysView;

        /// <summary>
        /// The resource collection whose changes are followed.
        /// </summary>
        private INotifyCollectionChanged? observedResourceSource;

        /// <summary>
        /// The indicator shown while the scheduler is busy, created when it first shows.
        /// </summary>
        private BusyIndicator? busyIndicator;

        /// <summary>
        /// The timer that updates the current time and the reminders every minute.
        /// </summary>
        private IDispatcherTimer? minuteTimer;

        /// <summary>
        /// Whether a selection change comes from the view (which shows it already).
        /// </summary>
        private bool isSelectionFromView;

        /// <summary>
        /// Whether the appointment selected from code waits for the view's first layout.
        /// </summary>
        private bool isAppointmentSelectionPending;

        /// <summary>
        /// Whether the resource columns are wider than the view port.
        /// </summary>
        private bool isVirtualizationNeeded;

        /// <summary>
        /// The header bar above the view.
        /// </summary>
        private SchedulerHeaderLayout headerLayout;

        /// <summary>
        /// The date picker's calendar drop-down, created when it first opens.
        /// </summary>
        private CalendarViewDropDown? calendarViewDropDown;

        /// <summary>
        /// The allowed views' drop-down, created when it first opens.
        /// </summary>
        private AllowedViewsDropDown? allowedViewsDropDown;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SfScheduler"/> class.
        /// </summary>
        public SfScheduler()
        {
            this.DrawingOrder = DrawingOrder.BelowContent;
            // The key names the theme resources this control looks up. The call runs before the
            // settings objects are first read below.
            ThemeElement.InitializeThemeResources(this, "SfSchedulerTheme");
            // A value from a defaultValueCreator never raises the propertyChanged callback, so the
            // handler is run by hand for each of these five default settings objects. The old
            // value is null because there is nothing to unhook yet. Reading the property here also
            // makes the creator build that object, one for each scheduler.
            OnSettingsChanged(this, null!, this.DaysView);
            OnSettingsChanged(this, null!, this.TimelineView);
            OnSettingsChanged(this, null!, this.ResourceView);
            OnSettingsChanged(this, null!, this.AgendaView);
            OnSettingsChanged(this, null!, this.MonthView);
            // These handlers are attached to this instance's own events and are not detached here.
            // Loaded and Unloaded can each fire more than once, as the view is attached and
            // detached.
            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;
            // This has to come before the header is built, because the header is given one of
            // these dates. With the creator's default, the first visible dates are worked out from
            // the current moment.
            this.visibleDates = this.GetVisibleDates(this.DisplayDate);
            // Count / 2 picks the middle visible date: index 3 of 7 dates, index 2 of 5 dates,
            // index 0 of a single date. If GetVisibleDates returned an empty list, the indexer
            // would throw ArgumentOutOfRangeException here.
            this.headerLayout = new SchedulerHeaderLayout(this, this.visibleDates[this.visibleDates.Count / 2]);
            // headerLayout is assigned only here, so it is never null once construction ends. It
            // is added to the children before the scheduler layout is made.
            this.Add(this.headerLayout);
            // This runs last, once visibleDates and the header both exist.
            this.CreateSchedulerLayout();
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a slot, an appointment, a view header date or a week number is tapped.
        /// </summary>
        public event EventHandler<SchedulerTappedEventArgs>? Tapped;

        /// <summary>
        /// Occurs when a slot, an appointment or a view header date is double tapped.
        /// </summary>
        public event EventHandler<SchedulerDoubleTappedEventArgs>? DoubleTapped;

        /// <summary>
        /// Occurs when a slot, an appointment or a view header date is long pressed.
        /// </summary>
        public event EventHandler<SchedulerLongPressedEventArgs>? LongPressed;

        /// <summary>
        /// Occurs when the selected date changes.
        /// </summary>
        public event EventHandler<SchedulerSelectionChangedEventArgs>? SelectionChanged;

        /// <summary>
        /// Occurs when the visible dates or the view change.
        /// </summary>
        public event EventHandler<SchedulerViewChangedEventArgs>? ViewChanged;

        /// <summary>
        /// Occurs when reminders of appointments are due (with <see cref="EnableReminder"/>).
        /// </summary>
        public event EventHandler<ReminderAlertOpeningEventArgs>? ReminderAlertOpening;

        /// <summary>
        /// Occurs when an appointment is about to be dragged.
        /// </summary>
        public event EventHandler<AppointmentDragStartingEventArgs>? AppointmentDragStarting;

        /// <summary>
        /// Occurs while an appointment is dragged.
        /// </summary>
        public event EventHandler<AppointmentDragOverEventArgs>? AppointmentDragOver;

        /// <summary>
        /// Occurs when a dragged appointment is dropped.
        /// </summary>
        public event EventHandler<AppointmentDropEventArgs>? AppointmentDrop;

        /// <summary>
        /// Occurs when new dates come into view, to load their appointments on demand; the view takes no input meanwhile.
        /// </summary>
        public event EventHandler<SchedulerQueryAppointmentsEventArgs>? QueryAppointments;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the view: Day, Week, WorkWeek, Month, the timeline views and Agenda show here.
        /// </summary>
        public SchedulerView View
        {
            // A change runs OnViewChanged. Setting the current view again runs nothing, since the
            // value is equal.
            get { return (SchedulerView)this.GetValue(ViewProperty); }
            set { this.SetValue(ViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the date shown; its time is scrolled into view.
        /// </summary>
        public DateTime DisplayDate
        {
            // GetValue returns the creator's DateTime.Now, time of day included, rather than the
            // DateTime.Now.Date default value passed beside it. That DateTime.Now.Date is also
            // worked out only once, when the type is first loaded.
            get { return (DateTime)this.GetValue(DisplayDateProperty); }
            set { this.SetValue(DisplayDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected date and time slot.
        /// </summary>
        public DateTime? SelectedDate
        {
            // The default is null. Setting an equal date again runs no OnSelectedDateChanged.
            get { return (DateTime?)this.GetValue(SelectedDateProperty); }
            set { this.SetValue(SelectedDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected appointment (the business object when the appointments are mapped).
        /// </summary>
        public object? SelectedAppointment
        {
            // The value is compared for equality before it is stored. Setting the already selected
            // object again runs no OnSelectedAppointmentChanged, so selecting the current
            // appointment a second time is not seen as a change.
            get { return (object?)this.GetValue(SelectedAppointmentProperty); }
            set { this.SetValue(SelectedAppointmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the earliest date and time that can be shown and selected.
        /// </summary>
        public DateTime MinimumDateTime
        {
            // The default is DateTime.MinValue, the earliest DateTime, so nothing can be earlier.
            // This property shares OnDateRangeChanged with MaximumDateTime, FirstDayOfWeek and
            // SelectableDayPredicate, so a change to any of the four runs the same handler.
            get { return (DateTime)this.GetValue(MinimumDateTimeProperty); }
            set { this.SetValue(MinimumDateTimeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the latest date and time that can be shown and selected.
        /// </summary>
        public DateTime MaximumDateTime
        {
            // The default is DateTime.MaxValue, the latest DateTime, so nothing can be later.
            get { return (DateTime)this.GetValue(MaximumDateTimeProperty); }
            set { this.SetValue(MaximumDateTimeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the day weeks start on.
        /// </summary>
        public DayOfWeek FirstDayOfWeek
        {
            // The default is Sunday, and a change runs OnDateRangeChanged.
            get { return (DayOfWeek)this.GetValue(FirstDayOfWeekProperty); }
            set { this.SetValue(FirstDayOfWeekProperty, value); }
        }

        /// <summary>
        /// Gets or sets the rule that decides which dates can be selected; the others are disabled.
        /// </summary>
        public Func<DateTime, bool>? SelectableDayPredicate
        {
            // The default is null, and a change runs OnDateRangeChanged like the date limits do.
            get { return (Func<DateTime, bool>?)this.GetValue(SelectableDayPredicateProperty); }
            set { this.SetValue(SelectableDayPredicateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the appointments: <see cref="SchedulerAppointment"/>s, or business objects read through <see cref="AppointmentMapping"/>.
        /// </summary>
        public object? AppointmentsSource
        {
            // This shares OnAppointmentsSourceChanged with AppointmentMapping, so changing only
            // the mapping runs the same handler as setting a new source.
            get { return (object?)this.GetValue(AppointmentsSourceProperty); }
            set { this.SetValue(AppointmentsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the names of the business objects' properties that give the appointments' properties.
        /// </summary>
        public SchedulerAppointmentMapping? AppointmentMapping
        {
            get { return (SchedulerAppointmentMapping?)this.GetValue(AppointmentMappingProperty); }
            set { this.SetValue(AppointmentMappingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the time zone the scheduler shows times in.
        /// </summary>
        public TimeZoneInfo TimeZone
        {
            // The creator reads TimeZoneInfo.Local when this scheduler first asks for the value,
            // and that value is then stored. A later change of the machine's zone does not replace
            // it.
            get { return (TimeZoneInfo)this.GetValue(TimeZoneProperty); }
            set { this.SetValue(TimeZoneProperty, value); }
        }

        /// <summary>
        /// Gets or sets the settings of the Day, Week and WorkWeek views.
        /// </summary>
        public SchedulerDaysView DaysView
        {
            // The creator makes a new SchedulerDaysView for each scheduler, so two schedulers
            // never share a default settings object. Replacing the object runs OnSettingsChanged;
            // the constructor runs that handler for the default.
            get { return (SchedulerDaysView)this.GetValue(DaysViewProperty); }
            set { this.SetValue(DaysViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the settings of the timeline views.
        /// </summary>
        public SchedulerTimelineView TimelineView
        {
            // The default is made per scheduler in the same way as for DaysView, and replacing it
            // runs OnSettingsChanged.
            get { return (SchedulerTimelineView)this.GetValue(TimelineViewProperty); }
            set { this.SetValue(TimelineViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the settings of the Month view.
        /// </summary>
        public SchedulerMonthView MonthView
        {
            // The default is made per scheduler in the same way as for DaysView, and replacing it
            // runs OnSettingsChanged.
            get { return (SchedulerMonthView)this.GetValue(MonthViewProperty); }
            set { this.SetValue(MonthViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the settings of the Agenda view.
        /// </summary>
        public SchedulerAgendaView AgendaView
        {
            // The default is made per scheduler in the same way as for DaysView, and replacing it
            // runs OnSettingsChanged.
            get { return (SchedulerAgendaView)this.GetValue(AgendaViewProperty); }
            set { this.SetValue(AgendaViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the settings of the resources.
        /// </summary>
        public SchedulerResourceView ResourceView
        {
            // The default is made per scheduler in the same way as for DaysView, and replacing it
            // runs OnSettingsChanged.
            get { return (SchedulerResourceView)this.GetValue(ResourceViewProperty); }
            set { this.SetValue(ResourceViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the selected time slot.
        /// </summary>
        public SchedulerCellSelectionView CellSelectionView
        {
            // The creator makes a new object for each scheduler, and replacing it runs
            // OnSettingsChanged.
            get { return (SchedulerCellSelectionView)this.GetValue(CellSelectionViewProperty); }
            set { this.SetValue(CellSelectionViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the settings of the header bar.
        /// </summary>
        public SchedulerHeaderView HeaderView
        {
            // The creator makes a new object for each scheduler, and replacing it runs
            // OnSettingsChanged.
            get { return (SchedulerHeaderView)this.GetValue(HeaderViewProperty); }
            set { this.SetValue(HeaderViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the week number.
        /// </summary>
        public SchedulerWeekNumberStyle WeekNumberStyle
        {
            get { return (SchedulerWeekNumberStyle)this.GetValue(WeekNumberStyleProperty); }
            set { this.SetValue(WeekNumberStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border of the appointments.
        /// </summary>
        public SchedulerAppointmentBorderStyle AppointmentBorderStyle
        {
            get { return (SchedulerAppointmentBorderStyle)this.GetValue(AppointmentBorderStyleProperty); }
            set { this.SetValue(AppointmentBorderStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the settings of dragging appointments.
        /// </summary>
        public DragDropSettings DragDropSettings
        {
            get { return (DragDropSettings)this.GetValue(DragDropSettingsProperty); }
            set { this.SetValue(DragDropSettingsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the week number shows in the view header.
        /// </summary>
        public bool ShowWeekNumber
        {
            // A change runs OnLookChanged, as CalendarType and most of the brushes do.
            get { return (bool)this.GetValue(ShowWeekNumberProperty); }
            set { this.SetValue(ShowWeekNumberProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a tap on a view header date shows that date in the Day view.
        /// </summary>
        public bool AllowViewNavigation
        {
            // There is no change handler, so setting this redraws nothing by itself.
            get { return (bool)this.GetValue(AllowViewNavigationProperty); }
            set { this.SetValue(AllowViewNavigationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the views that the header bar offers.
        /// </summary>
        public SchedulerViews AllowedViews
        {
            // A change updates the header's view drop-down through IHeader.
            get { return (SchedulerViews)this.GetValue(AllowedViewsProperty); }
            set { this.SetValue(AllowedViewsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the calendar of the dates' texts.
        /// </summary>
        public CalendarType CalendarType
        {
            get { return (CalendarType)this.GetValue(CalendarTypeProperty); }
            set { this.SetValue(CalendarTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush of today's circle.
        /// </summary>
        public Brush TodayHighlightBrush
        {
            // The creator makes a new brush for each scheduler.
            get { return (Brush)this.GetValue(TodayHighlightBrushProperty); }
            set { this.SetValue(TodayHighlightBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush of the slot and day lines.
        /// </summary>
        public Brush CellBorderBrush
        {
            // This brush has its own OnCellBorderBrushChanged handler, unlike the other brushes,
            // which run OnLookChanged.
            get { return (Brush)this.GetValue(CellBorderBrushProperty); }
            set { this.SetValue(CellBorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush of the selected appointment's border; by default a darker shade of its background.
        /// </summary>
        public Brush? SelectedAppointmentBackground
        {
            // The default is null, and no creator supplies a brush.
            get { return (Brush?)this.GetValue(SelectedAppointmentBackgroundProperty); }
            set { this.SetValue(SelectedAppointmentBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background of the disabled dates.
        /// </summary>
        public Brush DisabledDateBackground
        {
            get { return (Brush)this.GetValue(DisabledDateBackgroundProperty); }
            set { this.SetValue(DisabledDateBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of today's date.
        /// </summary>
        public SchedulerTextStyle TodayTextStyle
        {
            // The creator gives each scheduler its own SchedulerTextStyle, so changing TextColor
            // on one leaves the styles of other schedulers alone. Replacing the style runs
            // OnTextStyleChanged.
            get { return (SchedulerTextStyle)this.GetValue(TodayTextStyleProperty); }
            set { this.SetValue(TodayTextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the disabled dates.
        /// </summary>
        public SchedulerTextStyle DisabledDateTextStyle
        {
            // The default is made per scheduler in the same way as for TodayTextStyle, and
            // replacing it runs OnTextStyleChanged.
            get { return (SchedulerTextStyle)this.GetValue(DisabledDateTextStyleProperty); }
            set { this.SetValue(DisabledDateTextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the appointments' texts.
        /// </summary>
        public SchedulerTextStyle AppointmentTextStyle
        {
            // The default is made per scheduler in the same way as for TodayTextStyle, and
            // replacing it runs OnTextStyleChanged.
            get { return (SchedulerTextStyle)this.GetValue(AppointmentTextStyleProperty); }
            set { this.SetValue(AppointmentTextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether due reminders raise <see cref="ReminderAlertOpening"/>.
        /// </summary>
        public bool EnableReminder
        {
            // There is no change handler, so setting this starts or stops nothing by itself.
            get { return (bool)this.GetValue(EnableReminderProperty); }
            set { this.SetValue(EnableReminderProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the view shows as busy and takes no input.
        /// </summary>
        public bool ShowBusyIndicator
        {
            // A change runs OnShowBusyIndicatorChanged.
            get { return (bool)this.GetValue(ShowBusyIndicatorProperty); }
            set { this.SetValue(ShowBusyIndicatorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command run on a tap, with the <see cref="SchedulerTappedEventArgs"/>.
        /// </summary>
        public ICommand? TappedCommand
        {
            // The default is null, and there is no change handler, as with the other commands.
            get { return (ICommand?)this.GetValue(TappedCommandProperty); }
            set { this.SetValue(TappedCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command run on a double tap, with the <see cref="SchedulerDoubleTappedEventArgs"/>.
        /// </summary>
        public ICommand? DoubleTappedCommand
        {
            get { return (ICommand?)this.GetValue(DoubleTappedCommandProperty); }
            set { this.SetValue(DoubleTappedCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command run on a long press, with the <see cref="SchedulerLongPressedEventArgs"/>.
        /// </summary>
        public ICommand? LongPressedCommand
        {
            get { return (ICommand?)this.GetValue(LongPressedCommandProperty); }
            set { this.SetValue(LongPressedCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command run when the selected date changes, with the <see cref="SchedulerSelectionChangedEventArgs"/>.
        /// </summary>
        public ICommand? SelectionChangedCommand
        {
            get { return (ICommand?)this.GetValue(SelectionChangedCommandProperty); }
            set { this.SetValue(SelectionChangedCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command run when the visible dates change, with the <see cref="SchedulerViewChangedEventArgs"/>.
        /// </summary>
        public ICommand? ViewChangedCommand
        {
            get { return (ICommand?)this.GetValue(ViewChangedCommandProperty); }
            set { this.SetValue(ViewChangedCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command run when new dates come into view, with the <see cref="SchedulerQueryAppointmentsEventArgs"/>.
        /// </summary>
        public ICommand? QueryAppointmentsCommand
        {
            get { return (ICommand?)this.GetValue(QueryAppointmentsCommandProperty); }
            set { this.SetValue(QueryAppointmentsCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the header bar shows its navigation arrows.
        /// </summary>
        public bool ShowNavigationArrows
        {
            // The three header button flags share OnHeaderButtonsChanged.
            get { return (bool)this.GetValue(ShowNavigationArrowsProperty); }
            set { this.SetValue(ShowNavigationArrowsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the header bar shows its date picker button.
        /// </summary>
        public bool ShowDatePickerButton
        {
            get { return (bool)this.GetValue(ShowDatePickerButtonProperty); }
            set { this.SetValue(ShowDatePickerButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the header bar shows its today button.
        /// </summary>
        public bool ShowTodayButton
        {
            get { return (bool)this.GetValue(ShowTodayButtonProperty); }
            set { this.SetValue(ShowTodayButtonProperty, value); }
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Gets the visible dates.
        /// </summary>
        internal List<DateTime> VisibleDates => this.visibleDates;

        /// <summary>
        /// Gets the view that shows the visible dates, or null.
        /// </summary>
        internal INotifySchedulerLayout? SchedulerLayout => this.schedulerLayout;

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the next dates: the next days in the Day view, the next week in the Week and WorkWeek views.
        /// </summary>
        public void Forward()
        {
            // The sign of the step gives the direction. How far one step moves is left to
            // Navigate.
            this.Navigate(1);
        }

        /// <summary>
        /// Shows the previous dates.
        /// </summary>
        public void Backward()
        {
            // A step of -1 is the mirror of Forward.
            this.Navigate(-1);
        }

        /// <summary>
        /// Shows today, at the current time.
        /// </summary>
        public void MoveToToday()
        {
            // DateTime.Now carries the time of day, so it almost always differs from the stored
            // value. The change therefore still runs OnDisplayDateChanged when today is already
            // shown; a BindableProperty skips its handler only for an equal value.
            this.DisplayDate = DateTime.Now;
        }

        #endregion
    }
}
