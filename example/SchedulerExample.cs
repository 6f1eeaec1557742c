// The host part for SfScheduler: a week (or day, or work week) of appointments shown in a window, then taps, presses,
// keys, hovers and settings, a line a step, with what the scheduler shows and what each step changed.
using System.Collections.ObjectModel;
using System.Globalization;
using Microsoft.Maui.Graphics.Skia;
using SkiaSharp;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Scheduler;
using static Example.SchedulerSample;

namespace Example;

/// <summary>Shows an SfScheduler.</summary>
internal static class SchedulerExample
{
    /// <summary>Runs the example; the first argument is the view (day, week or workweek).</summary>
    internal static int Run(string[] args)
    {
        SchedulerView view = args.Length > 0 && args[0] == "day" ? SchedulerView.Day : args.Length > 0 && args[0] == "workweek" ? SchedulerView.WorkWeek : SchedulerView.Week;
        // The app's palette for keys that SfSchedulerStyles' style names (the maker's theme library would give them).
        Application application = Application.Current ?? new Application();
        application.Resources["SfSchedulerNormalTodayHighlightBrush"] = new SolidColorBrush(Colors.DarkOrange);
        application.Resources["SfSchedulerNormalCellBorderBrush"] = new SolidColorBrush(Colors.LightGray);
        application.Resources["SfSchedulerNormalBackground"] = new SolidColorBrush(Colors.White);
        application.Resources["SfSchedulerNormalTodayTextColor"] = Colors.White;
        application.Resources["SfSchedulerNormalTodayTextFontSize"] = 20d;
        application.Resources["SfSchedulerNormalAppointmentTextFontSize"] = 12d;

        DateTime today = DateTime.Today;
        DateTime week = today.AddDays(-(int)today.DayOfWeek);
        DateTime day = view == SchedulerView.Day ? today : week.AddDays(1);
        TimeZoneInfo newYork = TimeZoneInfo.CreateCustomTimeZone("UTC-05", TimeSpan.FromHours(-5), "UTC-05", "UTC-05");
        var design = new SchedulerAppointment { Subject = "Design", StartTime = day.AddHours(10), EndTime = day.AddHours(12) };
        var review = new SchedulerAppointment { Subject = "Review", StartTime = day.AddHours(11), EndTime = day.AddHours(13), Background = new SolidColorBrush(Colors.MediumPurple) };
        var call = new SchedulerAppointment { Subject = "Call NY", StartTime = day.AddHours(9), EndTime = day.AddHours(10), StartTimeZone = newYork, EndTimeZone = newYork, Background = new SolidColorBrush(Colors.Teal) };
        var standup = new SchedulerAppointment { Subject = "Standup", StartTime = week.AddDays(-7).AddHours(9), EndTime = week.AddDays(-7).AddHours(9.5), RecurrenceRule = "FREQ=DAILY;INTERVAL=1", Background = new SolidColorBrush(Colors.IndianRed) };
        var appointments = new ObservableCollection<SchedulerAppointment>
        {
            design, review, call, standup,
            new SchedulerAppointment { Subject = "Conference", StartTime = day, EndTime = day.AddDays(2), IsAllDay = true },
            new SchedulerAppointment { Subject = "Release", StartTime = day, EndTime = day, IsAllDay = true, Background = new SolidColorBrush(Colors.OliveDrab) },
            new SchedulerAppointment { Subject = "Audit", StartTime = day, EndTime = day, IsAllDay = true, Background = new SolidColorBrush(Colors.SlateGray) },
            new SchedulerAppointment { Subject = "Night shift", StartTime = day.AddHours(22), EndTime = day.AddDays(1).AddHours(6), Background = new SolidColorBrush(Colors.DarkSlateBlue) },
        };
        var daysView = new SchedulerDaysView();
        daysView.TimeRegions.Add(new SchedulerTimeRegion { StartTime = week.AddHours(12), EndTime = week.AddHours(13), RecurrenceRule = "FREQ=DAILY", Text = "Lunch", EnablePointerInteraction = false, Background = new SolidColorBrush(Colors.LightGray) });
        var scheduler = new SfScheduler
        {
            View = view,
            DaysView = daysView,
            AppointmentsSource = appointments,
            TimeZone = TimeZoneInfo.CreateCustomTimeZone("UTC+01", TimeSpan.FromHours(1), "UTC+01", "UTC+01"),
            DisplayDate = day.AddHours(8),
            ShowWeekNumber = true,
            AllowViewNavigation = true,
        };
        scheduler.Tapped += (s, e) => Console.WriteLine($"  Tapped: {e.Element} {Date(e.Date)}{Subjects(e.Appointments)}{(e.WeekNumber >= 0 ? " week " + e.WeekNumber : string.Empty)}");
        scheduler.DoubleTapped += (s, e) => Console.WriteLine($"  DoubleTapped: {e.Element} {Date(e.Date)}{Subjects(e.Appointments)}");
        scheduler.LongPressed += (s, e) => Console.WriteLine($"  LongPressed: {e.Element} {Date(e.Date)}{Subjects(e.Appointments)}");
        scheduler.SelectionChanged += (s, e) => Console.WriteLine($"  SelectionChanged: {Date(e.OldValue)} -> {Date(e.NewValue)}");
        scheduler.ViewChanged += (s, e) => Console.WriteLine($"  ViewChanged: {e.OldView} -> {e.NewView}, {Dates(e.NewVisibleDates)}");
        scheduler.TappedCommand = new Command(e => Console.WriteLine($"  TappedCommand: {((SchedulerTappedEventArgs)e!).Element}"));

        // 1. The view: visible dates, ruler, slots, header, today; drawn to a PNG.
        Program.Show(scheduler, 800, 600);
        Console.WriteLine($"scheduler {scheduler.View} at 800 x 600: {Dates(scheduler.VisibleDates)}");
        SchedulerDaysView settings = scheduler.DaysView;
        DayHeaderView header = Part<DayHeaderView>(scheduler);
        AllDayAppointmentsLayout allDay = Part<AllDayAppointmentsLayout>(scheduler);
        Console.WriteLine($"slots: {Slots(scheduler).Height:0} px high, {SchedulerViewHelper.GetHorizontalLinesCount(settings, scheduler.View)} slots of {settings.TimeInterval.TotalMinutes:0} min x {settings.TimeIntervalHeight:0} px, time ruler {settings.TimeRulerWidth:0} px, first day column {R(header.GetDateRect(0))}, scrolled to 08:00 (y {Scroll(scheduler).ScrollY:0})");
        Console.WriteLine($"view header {R(header.Bounds)}, all-day panel {R(allDay.Bounds)}, slots shown in {R(Scroll(scheduler).Bounds)}");
        int todayIndex = scheduler.VisibleDates.IndexOf(today);
        Console.WriteLine(todayIndex < 0 ? "today is not shown" : $"today {today:ddd dd} in header cell {R(header.GetDateRect(todayIndex))}, circled in {Hex(scheduler.TodayHighlightBrush)}");
        string png = Path.Combine(Path.GetTempPath(), $"scheduler-{scheduler.View.ToString().ToLowerInvariant()}.png");
        SavePng(scheduler, png);
        Console.WriteLine($"drawn through SkiaCanvas to {png}");

        // 2. Appointments: overlapping ones share the width, all-day and spanned ones in the all-day panel, recurrence, time zone.
        DayAppointmentsView timed = Slots<DayAppointmentsView>(scheduler);
        foreach (SchedulerAppointment appointment in new[] { design, review, call })
        {
            timed.CanSelectAppointment(appointment, out List<Rect>? rects);
            string zone = appointment.StartTimeZone == null ? string.Empty : $" {appointment.StartTimeZone.Id} ({appointment.ActualStartTime:HH:mm} in the scheduler's {scheduler.TimeZone.Id})";
            Console.WriteLine($"appointment {appointment.Subject}: {appointment.StartTime:HH:mm}-{appointment.EndTime:HH:mm}{zone} shown at {string.Join(" ", (rects ?? new List<Rect>()).Select(R))}");
        }

        List<SchedulerAppointment> visible = scheduler.GetVisibleAppointments(scheduler.VisibleDates[0], scheduler.VisibleDates[^1]);
        Console.WriteLine($"recurring {standup.Subject} ({standup.RecurrenceRule}): occurrences on {string.Join(", ", visible.Where(a => a.Subject == standup.Subject).Select(a => a.ActualStartTime.ToString("ddd HH:mm", CultureInfo.InvariantCulture)))}");
        List<SchedulerAppointment> allDayAppointments = appointments.Where(a => a.IsAllDay || a.ActualStartTime.Date != a.ActualEndTime.Date).ToList();
        Console.WriteLine($"all-day panel: {string.Join(", ", allDayAppointments.Select(a => a.Subject + " " + string.Join(" ", allDay.GetAppointmentRects(a).Select(R)).PadRight(1, '-')))} (- not shown: more rows than fit, {allDay.IsExpandable()})");

        // 3. Taps, double taps and long presses on slots and appointments; selection from code.
        DayViewLayout slots = Slots(scheduler);
        Console.WriteLine($"tap the slot {day.AddHours(14):ddd HH:mm}:");
        Tap(slots, SlotPoint(scheduler, day.AddHours(14)));
        Console.WriteLine($"double tap the slot {day.AddHours(16):ddd HH:mm}:");
        Tap(slots, SlotPoint(scheduler, day.AddHours(16)), 2);
        Console.WriteLine($"long press the slot {day.AddHours(17):ddd HH:mm}:");
        LongPress(slots, SlotPoint(scheduler, day.AddHours(17)));
        Console.WriteLine("tap Design:");
        Tap(slots, SlotPoint(scheduler, day.AddHours(10)));
        SelectionView selection = Slots<SelectionView>(scheduler);
        Console.WriteLine($"  SelectedAppointment {Subject(scheduler.SelectedAppointment)}, selection border at {string.Join(" ", selection.GetSelectedAppointmentRects() ?? new List<Rect>())}");
        Console.WriteLine($"SelectedDate = {day.AddDays(1).AddHours(20):ddd HH:mm} from code:");
        scheduler.SelectedDate = day.AddDays(1).AddHours(20);
        scheduler.SelectedAppointment = review;
        Program.RunDispatcher();
        Console.WriteLine($"SelectedAppointment = Review from code: selection border at {string.Join(" ", selection.GetSelectedAppointmentRects() ?? new List<Rect>())}, scrolled to y {Scroll(scheduler).ScrollY:0}");

        // 4. View header date and week number.
        DayViewControl control = Control(scheduler);
        if (scheduler.View != SchedulerView.Day)
        {
            Console.WriteLine($"tap the week number {header.WeekNumber}:");
            Tap(control, header.WeekNumberRect.Center);
            DateTime last = scheduler.VisibleDates[^1];
            Console.WriteLine($"tap the view header date {last:ddd dd} (AllowViewNavigation):");
            Tap(control, header.GetDateRect(scheduler.VisibleDates.Count - 1).Center);
            Program.RunDispatcher();
            Console.WriteLine($"  now {scheduler.View}: {Dates(scheduler.VisibleDates)}");
            scheduler.View = view;
            Program.RunDispatcher();
        }

        // 5. The all-day panel expands and collapses.
        control = Control(scheduler);
        allDay = Part<AllDayAppointmentsLayout>(scheduler);
        Point expander = new Point(settings.TimeRulerWidth / 2, allDay.Y + allDay.Height - 5);
        Console.WriteLine($"all-day panel {allDay.Height:0} px, expandable {allDay.IsExpandable()}; tap its expander:");
        Tap(control, expander);
        Program.RunDispatcher();
        Console.WriteLine($"  expanded {allDay.IsExpaned()}, {allDay.Height:0} px, {string.Join(", ", allDayAppointments.Select(a => a.Subject + " " + string.Join(" ", allDay.GetAppointmentRects(a).Select(R))))}; the slots start at y {Part<Grid>(scheduler).Y:0}");
        Tap(control, new Point(settings.TimeRulerWidth / 2, allDay.Y + allDay.Height - 5));
        Program.RunDispatcher();
        Console.WriteLine($"  tap again: expanded {allDay.IsExpaned()}, {allDay.Height:0} px");

        // 6. Keys move the selected slot, and past the last date move to the next dates.
        DateTime lastDate = scheduler.VisibleDates[^1];
        Console.WriteLine($"select {Date(lastDate.AddHours(14))}, then keys Down, Right (past {lastDate:ddd dd}), Left:");
        scheduler.SelectedDate = lastDate.AddHours(14);
        Key(scheduler, KeyboardKey.Down);
        Key(scheduler, KeyboardKey.Right);
        Console.WriteLine($"  after Right: {Date(scheduler.SelectedDate)}, {Dates(scheduler.VisibleDates)}");
        Key(scheduler, KeyboardKey.Left);
        Program.RunDispatcher();

        // 7. The recurring lunch region: drawn with its text, and closed to taps.
        DateTime lunch = scheduler.VisibleDates[0].AddHours(12);
        Console.WriteLine($"lunch region on {Dates(scheduler.VisibleDates.Where(date => slots.GetVisibleTimeRegions()!.Any(region => region.ActualStartTime.Date == date)).ToList())}; tap inside it on {lunch:ddd HH:mm}:");
        DateTime? before = scheduler.SelectedDate;
        Tap(Slots(scheduler), SlotPoint(scheduler, lunch));
        Console.WriteLine($"  nothing tapped, SelectedDate still {Date(scheduler.SelectedDate)} ({(before == scheduler.SelectedDate ? "unchanged" : "changed")})");

        // 8. The current time on today; DisplayDate scrolls to a time.
        scheduler.DisplayDate = DateTime.Now;
        Program.RunDispatcher();
        RectF? line = Slots<CurrentTimeIndicatorView>(scheduler).GetIndicatorLine();
        Console.WriteLine(line == null ? "current time: today is not shown" : $"current time {TimeZoneInfo.ConvertTime(DateTime.Now, scheduler.TimeZone):HH:mm} in the scheduler's time zone: line at y {line.Value.Y:0} across today's {line.Value.Width:0} px from x {line.Value.X:0}");
        scheduler.DisplayDate = scheduler.VisibleDates[0].AddHours(12);
        Program.RunDispatcher();
        Console.WriteLine($"DisplayDate 12:00: slots scrolled to y {Scroll(scheduler).ScrollY:0}, so the ruler (drawn with the slots) shows 12:00 at the top");

        // 9. Mouse hover on a slot and on a view header date.
        DateTime hovered = scheduler.VisibleDates[0].AddHours(19);
        Hover(Slots(scheduler), SlotPoint(scheduler, hovered));
        Console.WriteLine($"hover {hovered:ddd HH:mm}: highlight {string.Join(" ", Slots<SchedulerMouseHoverView>(scheduler).GetHoverRects().Select(R))}");
        Hover(Control(scheduler), Part<DayHeaderView>(scheduler).GetDateRect(0).Center);
        Console.WriteLine($"hover the header of {scheduler.VisibleDates[0]:ddd dd}: highlight {string.Join(" ", Part<SchedulerMouseHoverView>(scheduler).GetHoverRects().Select(R))}");
        Hover(Slots(scheduler), Point.Zero, PointerActions.Exited);

        // 10. Business objects through a mapping, reminders, minimum and maximum dates, disabled dates.
        var meetings = new ObservableCollection<Meeting>
        {
            new Meeting { Title = "Budget", From = DateTime.Now.AddMinutes(5), To = DateTime.Now.AddMinutes(65), Alerts = { new MeetingAlert { Before = TimeSpan.FromMinutes(10) } } },
        };
        var planner = new SfScheduler
        {
            View = SchedulerView.Week,
            AppointmentsSource = meetings,
            AppointmentMapping = MeetingMapping,
            EnableReminder = true,
            MinimumDateTime = today.AddHours(8),
            SelectableDayPredicate = date => date.DayOfWeek != DayOfWeek.Saturday,
        };
        planner.ReminderAlertOpening += (s, e) => Console.WriteLine($"  ReminderAlertOpening: {string.Join(", ", e.Reminders.Select(r => $"{((Meeting)r.Appointment!.DataItem!).Title} {r.TimeBeforeStart.TotalMinutes:0} min before"))}");
        planner.Tapped += (s, e) => Console.WriteLine($"  Tapped: {e.Element} {Date(e.Date)}{Subjects(e.Appointments)}");
        Console.WriteLine("mapped meetings with a reminder, the minimum 08:00 today, Saturdays disabled:");
        Program.Show(planner, 800, 600);
        planner.DisplayDate = meetings[0].From;
        Program.RunDispatcher();
        Tap(Slots(planner), SlotPoint(planner, meetings[0].From.AddMinutes(10)));
        DateTime saturday = planner.VisibleDates[^1];
        Console.WriteLine($"  tap {saturday:ddd dd} (disabled) and {today.AddHours(7):ddd HH:mm} (before the minimum): {(TapRefused(planner, saturday.AddHours(15)) && TapRefused(planner, today.AddHours(7)) ? "refused" : "selected")}");

        // 11. Right to left, and the style from SfSchedulerStyles.xaml.
        scheduler.FlowDirection = FlowDirection.RightToLeft;
        Program.RunDispatcher();
        DayHeaderView rtlHeader = Part<DayHeaderView>(scheduler);
        Slots<DayAppointmentsView>(scheduler).CanSelectAppointment(design, out List<Rect>? rtlRects);
        Console.WriteLine($"right to left: view header {R(rtlHeader.Bounds)} with the first date at {R(rtlHeader.GetDateRect(0))}, Design at {string.Join(" ", (rtlRects ?? new List<Rect>()).Select(R))}, the time ruler in the right-hand {settings.TimeRulerWidth:0} px");
        Console.WriteLine($"style from SfSchedulerStyles.xaml with the app's palette: today {Hex(scheduler.TodayHighlightBrush)} with text {scheduler.TodayTextStyle.TextColor.ToArgbHex()} at {scheduler.TodayTextStyle.FontSize}, lines {Hex(scheduler.CellBorderBrush)}, background {Hex(scheduler.Background)}, appointment text {scheduler.AppointmentTextStyle.FontSize}");
        return 0;
    }

    /// <summary>Taps a slot and tells whether the tap was refused (no event, no selection).</summary>
    private static bool TapRefused(SfScheduler scheduler, DateTime time)
    {
        DateTime? selected = scheduler.SelectedDate;
        int taps = 0;
        EventHandler<SchedulerTappedEventArgs> count = (s, e) => taps++;
        scheduler.Tapped += count;
        Point point = SlotPoint(scheduler, time.Date < scheduler.VisibleDates[0] ? scheduler.VisibleDates[0].Add(time.TimeOfDay) : time);
        Tap(Slots(scheduler), point);
        scheduler.Tapped -= count;
        return taps == 0 && scheduler.SelectedDate == selected;
    }

    /// <summary>Draws the scheduler on a SkiaSharp surface and saves it as a PNG.</summary>
    private static void SavePng(SfScheduler scheduler, string path)
    {
        using var surface = SKSurface.Create(new SKImageInfo((int)scheduler.Width, (int)scheduler.Height));
        surface.Canvas.Clear(SKColors.White);
        Render(scheduler, new SkiaCanvas { Canvas = surface.Canvas });
        using SKData data = surface.Snapshot().Encode(SKEncodedImageFormat.Png, 100);
        using FileStream file = File.Create(path);
        data.SaveTo(file);
    }

    private static string R(Rect rect) => FormattableString.Invariant($"({rect.X:0},{rect.Y:0} {rect.Width:0}x{rect.Height:0})");

    private static string Date(DateTime? date) => date?.ToString("ddd dd HH:mm", CultureInfo.InvariantCulture) ?? "none";

    private static string Dates(List<DateTime> dates) => string.Join(" ", dates.Select(date => date.ToString("ddd dd", CultureInfo.InvariantCulture)));

    private static string Hex(Brush? brush) => (brush as SolidColorBrush)?.Color?.ToArgbHex() ?? "none";

    private static string Subject(object? appointment) => (appointment as SchedulerAppointment)?.Subject ?? (appointment as Meeting)?.Title ?? "none";

    private static string Subjects(IEnumerable<object>? appointments) => appointments == null ? string.Empty : " [" + string.Join(", ", appointments.Select(Subject)) + "]";
}
