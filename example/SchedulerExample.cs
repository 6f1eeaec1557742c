// The host part for SfScheduler: a week (or day, or work week) of appointments shown in a window, then taps, presses,
// keys, hovers and settings, a line a step, with what the scheduler shows and what each step changed.
using System.Collections.ObjectModel;
using System.Globalization;
using Microsoft.Maui.Graphics.Skia;
using SkiaSharp;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Graphics.Internals;
using Syncfusion.Maui.Scheduler;
using static Example.SchedulerSample;

namespace Example;

/// <summary>Shows an SfScheduler.</summary>
internal static class SchedulerExample
{
    /// <summary>Runs the example; the first argument is the view (day, week or workweek).</summary>
    internal static int Run(string[] args)
    {
        // The first argument picks a separate demo by name; any other value, or none, falls
        // through to the day, week or work week walkthrough below.
        switch (args.Length > 0 ? args[0] : string.Empty)
        {
            case "resources":
                return RunResources();
            case "drag":
                return RunDrag();
            case "agenda":
                return RunAgenda();
            case "month":
                return SchedulerMonthExample.Run();
            case "timeline":
                // Only the timeline demo receives the remaining arguments; the first one has
                // already been used to choose it.
                return SchedulerTimelineExample.Run(args.Skip(1).ToArray());
        }

        // Only "day" and "workweek" are checked, so any other argument, or none at all, gives the
        // Week view.
        SchedulerView view = args.Length > 0 && args[0] == "day" ? SchedulerView.Day : args.Length > 0 && args[0] == "workweek" ? SchedulerView.WorkWeek : SchedulerView.Week;
        // The app's palette for keys that SfSchedulerStyles' style names (the maker's theme library would give them).
        Application application = Application.Current ?? new Application();
        // These resource keys have to be set before the scheduler is created, so that its style
        // can find them; step 11 prints the colours and sizes that were picked up.
        application.Resources["SfSchedulerNormalTodayHighlightBrush"] = new SolidColorBrush(Colors.DarkOrange);
        application.Resources["SfSchedulerNormalCellBorderBrush"] = new SolidColorBrush(Colors.LightGray);
        application.Resources["SfSchedulerNormalBackground"] = new SolidColorBrush(Colors.White);
        application.Resources["SfSchedulerNormalTodayTextColor"] = Colors.White;
        application.Resources["SfSchedulerNormalTodayTextFontSize"] = 20d;
        application.Resources["SfSchedulerNormalAppointmentTextFontSize"] = 12d;

        // DateTime.Today is the local date at midnight, so every time below is built by adding
        // hours to a midnight.
        DateTime today = DateTime.Today;
        // DayOfWeek counts from Sunday as 0, so this is the Sunday that starts the current week.
        // On a Wednesday (3), for example, it goes back three days.
        DateTime week = today.AddDays(-(int)today.DayOfWeek);
        // The Day view puts the appointments on today, which is the date it shows. The other views
        // put them on the Monday after that Sunday.
        DateTime day = view == SchedulerView.Day ? today : week.AddDays(1);
        // This is a fixed offset with no daylight saving rules, so conversions to and from the
        // scheduler's UTC+01 always differ by exactly six hours.
        TimeZoneInfo newYork = TimeZoneInfo.CreateCustomTimeZone("UTC-05", TimeSpan.FromHours(-5), "UTC-05", "UTC-05");
        var design = new SchedulerAppointment { Subject = "Design", StartTime = day.AddHours(10), EndTime = day.AddHours(12) };
        // Review overlaps Design from 11:00 to 12:00, so the two have to share the width of the
        // day's column; step 2 prints both rectangles.
        var review = new SchedulerAppointment { Subject = "Review", StartTime = day.AddHours(11), EndTime = day.AddHours(13), Background = new SolidColorBrush(Colors.MediumPurple) };
        // Both ends are given in UTC-05. In the scheduler's UTC+01 zone, 09:00 here becomes 15:00.
        var call = new SchedulerAppointment { Subject = "Call NY", StartTime = day.AddHours(9), EndTime = day.AddHours(10), StartTimeZone = newYork, EndTimeZone = newYork, Background = new SolidColorBrush(Colors.Teal) };
        // The pattern starts a week before the shown week and repeats daily, so its occurrences
        // fall on every visible date.
        var standup = new SchedulerAppointment { Subject = "Standup", StartTime = week.AddDays(-7).AddHours(9), EndTime = week.AddDays(-7).AddHours(9.5), RecurrenceRule = "FREQ=DAILY;INTERVAL=1", Background = new SolidColorBrush(Colors.IndianRed) };
        var appointments = new ObservableCollection<SchedulerAppointment>
        {
            design, review, call, standup,
            new SchedulerAppointment { Subject = "Conference", StartTime = day, EndTime = day.AddDays(2), IsAllDay = true },
            new SchedulerAppointment { Subject = "Release", StartTime = day, EndTime = day, IsAllDay = true, Background = new SolidColorBrush(Colors.OliveDrab) },
            new SchedulerAppointment { Subject = "Audit", StartTime = day, EndTime = day, IsAllDay = true, Background = new SolidColorBrush(Colors.SlateGray) },
            new SchedulerAppointment { Subject = "Night shift", StartTime = day.AddHours(22), EndTime = day.AddDays(1).AddHours(6), Background = new SolidColorBrush(Colors.DarkSlateBlue) },
        };
        // A new days view is created so that the lunch region can be added to its TimeRegions
        // before the scheduler is built.
        var daysView = new SchedulerDaysView();
        // The region repeats daily from Sunday, so every visible date gets a 12:00-13:00 block.
        // Because pointer interaction is off, step 7 expects a tap inside it to be ignored.
        daysView.TimeRegions.Add(new SchedulerTimeRegion { StartTime = week.AddHours(12), EndTime = week.AddHours(13), RecurrenceRule = "FREQ=DAILY", Text = "Lunch", EnablePointerInteraction = false, Background = new SolidColorBrush(Colors.LightGray) });
        // Show is called only after the events are wired, so nothing raised during the first
        // layout is missed.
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
        // The week number is added only when it is zero or more, so taps that don't hit the week
        // number cell print no week.
        scheduler.Tapped += (s, e) => Console.WriteLine($"  Tapped: {e.Element} {Date(e.Date)}{Subjects(e.Appointments)}{(e.WeekNumber >= 0 ? " week " + e.WeekNumber : string.Empty)}");
        scheduler.DoubleTapped += (s, e) => Console.WriteLine($"  DoubleTapped: {e.Element} {Date(e.Date)}{Subjects(e.Appointments)}");
        scheduler.LongPressed += (s, e) => Console.WriteLine($"  LongPressed: {e.Element} {Date(e.Date)}{Subjects(e.Appointments)}");
        scheduler.SelectionChanged += (s, e) => Console.WriteLine($"  SelectionChanged: {Date(e.OldValue)} -> {Date(e.NewValue)}");
        scheduler.ViewChanged += (s, e) => Console.WriteLine($"  ViewChanged: {e.OldView} -> {e.NewView}, {Dates(e.NewVisibleDates)}");
        // The command's parameter arrives as an object, so it is cast back to the tapped event's
        // arguments to read the element.
        scheduler.TappedCommand = new Command(e => Console.WriteLine($"  TappedCommand: {((SchedulerTappedEventArgs)e!).Element}"));

        // 1. The view: visible dates, ruler, slots, header, today; drawn to a PNG.
        Program.Show(scheduler, 800, 600);
        // VisibleDates is read after Show, which is when the layout at 800 x 600 has taken place.
        Console.WriteLine($"scheduler {scheduler.View} at 800 x 600: {Dates(scheduler.VisibleDates)}");
        SchedulerDaysView settings = scheduler.DaysView;
        // Part and Slots are helpers from SchedulerSample that pull an inner view of the given
        // type out of the scheduler's tree. The header, the all-day panel and the slots are read
        // through them.
        DayHeaderView header = Part<DayHeaderView>(scheduler);
        AllDayAppointmentsLayout allDay = Part<AllDayAppointmentsLayout>(scheduler);
        // GetHorizontalLinesCount combines the interval and the view's settings into the number of
        // slot rows. The row count times TimeIntervalHeight should match the slot height printed
        // first.
        Console.WriteLine($"slots: {Slots(scheduler).Height:0} px high, {SchedulerViewHelper.GetHorizontalLinesCount(settings, scheduler.View)} slots of {settings.TimeInterval.TotalMinutes:0} min x {settings.TimeIntervalHeight:0} px, time ruler {settings.TimeRulerWidth:0} px, first day column {R(header.GetDateRect(0))}, scrolled to 08:00 (y {Scroll(scheduler).ScrollY:0})");
        Console.WriteLine($"view header {R(header.Bounds)}, all-day panel {R(allDay.Bounds)}, slots shown in {R(Scroll(scheduler).Bounds)}");
        // Today is taken in the scheduler's zone, not the machine's. For example, 23:30 local at
        // UTC-05 is 05:30 of the next day at UTC+01, so a different header cell is highlighted.
        DateTime shownToday = TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.Local, scheduler.TimeZone).Date;
        // IndexOf gives -1 when the scheduler's today is not among the visible dates. The next
        // line prints "not shown" for that case instead of reading a header cell.
        int todayIndex = scheduler.VisibleDates.IndexOf(shownToday);
        Console.WriteLine(todayIndex < 0 ? "today is not shown" : $"today {shownToday:ddd dd} (in the scheduler's {scheduler.TimeZone.Id}) in header cell {R(header.GetDateRect(todayIndex))}, circled in {Hex(scheduler.TodayHighlightBrush)}");
        // The view's name in lower case goes into the file name, for example
        // scheduler-workweek.png, so each view writes its own image.
        string png = Path.Combine(Path.GetTempPath(), $"scheduler-{scheduler.View.ToString().ToLowerInvariant()}.png");
        SavePng(scheduler, png);
        Console.WriteLine($"drawn through SkiaCanvas to {png}");

        // 2. Appointments: overlapping ones share the width, all-day and spanned ones in the all-day panel, recurrence, time zone.
        DayAppointmentsView timed = Slots<DayAppointmentsView>(scheduler);
        // These are the three timed appointments on the same day: two that overlap and the one in
        // another time zone.
        foreach (SchedulerAppointment appointment in new[] { design, review, call })
        {
            // The bool result is ignored. Only the out list of drawn rectangles is used, and it is
            // treated as empty when it is null.
            timed.CanSelectAppointment(appointment, out List<Rect>? rects);
            // A zone suffix is added only for appointments that have a StartTimeZone. It shows the
            // original zone next to ActualStartTime, which is the time after conversion to the
            // scheduler's zone.
            string zone = appointment.StartTimeZone == null ? string.Empty : $" {appointment.StartTimeZone.Id} ({appointment.ActualStartTime:HH:mm} in the scheduler's {scheduler.TimeZone.Id})";
            Console.WriteLine($"appointment {appointment.Subject}: {appointment.StartTime:HH:mm}-{appointment.EndTime:HH:mm}{zone} shown at {string.Join(" ", (rects ?? new List<Rect>()).Select(R))}");
        }

        // GetVisibleAppointments returns the recurring pattern expanded into one occurrence per
        // date, so filtering by subject gives the standup's occurrences within the shown range.
        List<SchedulerAppointment> visible = scheduler.GetVisibleAppointments(scheduler.VisibleDates[0], scheduler.VisibleDates[^1]);
        Console.WriteLine($"recurring {standup.Subject} ({standup.RecurrenceRule}): occurrences on {string.Join(", ", visible.Where(a => a.Subject == standup.Subject).Select(a => a.ActualStartTime.ToString("ddd HH:mm", CultureInfo.InvariantCulture)))}");
        // Besides IsAllDay, any appointment whose converted start and end fall on different dates
        // counts. Night shift, 22:00 to 06:00 the next day, is one of these.
        List<SchedulerAppointment> allDayAppointments = appointments.Where(a => a.IsAllDay || a.ActualStartTime.Date != a.ActualEndTime.Date).ToList();
        // PadRight(1, '-') turns an empty list of rectangles into "-", which marks appointments
        // the panel had no row for. IsExpandable tells whether hidden rows exist.
        Console.WriteLine($"all-day panel: {string.Join(", ", allDayAppointments.Select(a => a.Subject + " " + string.Join(" ", allDay.GetAppointmentRects(a).Select(R)).PadRight(1, '-')))} (- not shown: more rows than fit, {allDay.IsExpandable()})");

        // 3. Taps, double taps and long presses on slots and appointments; selection from code.
        DayViewLayout slots = Slots(scheduler);
        // Each interaction prints its label first, so the event lines written by the handlers
        // above appear indented under it.
        Console.WriteLine($"tap the slot {day.AddHours(14):ddd HH:mm}:");
        // SlotPoint turns a date and time into a point in the slot layout's coordinates. 14:00 on
        // the demo day is free of appointments, so the tap lands on an empty cell.
        Tap(slots, SlotPoint(scheduler, day.AddHours(14)));
        Console.WriteLine($"double tap the slot {day.AddHours(16):ddd HH:mm}:");
        // The last argument of Tap is the number of taps, so this is a double tap and raises
        // DoubleTapped.
        Tap(slots, SlotPoint(scheduler, day.AddHours(16)), 2);
        Console.WriteLine($"long press the slot {day.AddHours(17):ddd HH:mm}:");
        // 17:00 is free, so the long press reports a time slot and not an appointment.
        LongPress(slots, SlotPoint(scheduler, day.AddHours(17)));
        Console.WriteLine("tap Design:");
        // 10:00 on the demo day is where Design starts and Review does not yet cover, so the tap
        // selects Design.
        Tap(slots, SlotPoint(scheduler, day.AddHours(10)));
        SelectionView selection = Slots<SelectionView>(scheduler);
        Console.WriteLine($"  SelectedAppointment {Subject(scheduler.SelectedAppointment)}, selection border at {string.Join(" ", selection.GetSelectedAppointmentRects() ?? new List<Rect>())}");
        Console.WriteLine($"SelectedDate = {day.AddDays(1).AddHours(20):ddd HH:mm} from code:");
        // Setting SelectedDate from code moves the slot selection without a tap, and the
        // SelectionChanged handler prints the old and the new value.
        scheduler.SelectedDate = day.AddDays(1).AddHours(20);
        // This is set after SelectedDate so that the appointment selection set last is the one
        // left standing. RunDispatcher then lets the queued layout and scroll happen before the
        // border and the scroll offset are read.
        scheduler.SelectedAppointment = review;
        Program.RunDispatcher();
        Console.WriteLine($"SelectedAppointment = Review from code: selection border at {string.Join(" ", selection.GetSelectedAppointmentRects() ?? new List<Rect>())}, scrolled to y {Scroll(scheduler).ScrollY:0}");

        // 4. View header date and week number.
        DayViewControl control = Control(scheduler);
        // The Day view skips this step. Its single date gives header navigation nothing to switch
        // to.
        if (scheduler.View != SchedulerView.Day)
        {
            Console.WriteLine($"tap the week number {header.WeekNumber}:");
            Tap(control, header.WeekNumberRect.Center);
            // The last visible date is tapped because, with AllowViewNavigation on, tapping a
            // header date opens that date in the Day view, as the next print line checks.
            DateTime last = scheduler.VisibleDates[^1];
            Console.WriteLine($"tap the view header date {last:ddd dd} (AllowViewNavigation):");
            Tap(control, header.GetDateRect(scheduler.VisibleDates.Count - 1).Center);
            Program.RunDispatcher();
            Console.WriteLine($"  now {scheduler.View}: {Dates(scheduler.VisibleDates)}");
            // The original view is restored, and the dispatcher runs so that steps 5 to 9 measure
            // a rebuilt layout of the first view.
            scheduler.View = view;
            Program.RunDispatcher();
        }

        // 5. The all-day panel expands and collapses.
        control = Control(scheduler);
        allDay = Part<AllDayAppointmentsLayout>(scheduler);
        // The expander is tapped in the time ruler's column, at its middle, 5 px above the bottom
        // of the all-day panel.
        Point expander = new Point(settings.TimeRulerWidth / 2, allDay.Y + allDay.Height - 5);
        Console.WriteLine($"all-day panel {allDay.Height:0} px, expandable {allDay.IsExpandable()}; tap its expander:");
        Tap(control, expander);
        Program.RunDispatcher();
        // Height and the appointments' rectangles are read again after the tap, and the grid's Y
        // shows how far the slots were pushed down by the larger panel.
        Console.WriteLine($"  expanded {allDay.IsExpaned()}, {allDay.Height:0} px, {string.Join(", ", allDayAppointments.Select(a => a.Subject + " " + string.Join(" ", allDay.GetAppointmentRects(a).Select(R))))}; the slots start at y {Part<Grid>(scheduler).Y:0}");
        // The point is computed again instead of reusing expander, because the panel's height
        // changed when it expanded.
        Tap(control, new Point(settings.TimeRulerWidth / 2, allDay.Y + allDay.Height - 5));
        Program.RunDispatcher();
        Console.WriteLine($"  tap again: expanded {allDay.IsExpaned()}, {allDay.Height:0} px");

        // 6. Keys move the selected slot, and past the last date move to the next dates.
        DateTime lastDate = scheduler.VisibleDates[^1];
        Console.WriteLine($"select {Date(lastDate.AddHours(14))}, then keys Down, Right (past {lastDate:ddd dd}), Left:");
        // 14:00 on the last date is selected before any key, so each key moves from a known cell.
        scheduler.SelectedDate = lastDate.AddHours(14);
        // Key is a SchedulerSample helper that sends a keyboard key to the scheduler. Down moves
        // the selection one slot later.
        Key(scheduler, KeyboardKey.Down);
        // Right from the last column moves the selection to the next date, which is outside the
        // range, so the scheduler moves on to the next dates. The printed visible dates show this.
        Key(scheduler, KeyboardKey.Right);
        Console.WriteLine($"  after Right: {Date(scheduler.SelectedDate)}, {Dates(scheduler.VisibleDates)}");
        // Left steps back across the boundary, and RunDispatcher completes the navigation that it
        // queued.
        Key(scheduler, KeyboardKey.Left);
        Program.RunDispatcher();

        // 7. The recurring lunch region: drawn with its text, and closed to taps.
        DateTime lunch = scheduler.VisibleDates[0].AddHours(12);
        // GetVisibleTimeRegions lists the region's occurrences in the current layout. Only the
        // visible dates that have one are printed.
        Console.WriteLine($"lunch region on {Dates(scheduler.VisibleDates.Where(date => slots.GetVisibleTimeRegions()!.Any(region => region.ActualStartTime.Date == date)).ToList())}; tap inside it on {lunch:ddd HH:mm}:");
        // The selection is stored before the tap, so the comparison below can tell whether the
        // refused tap left it alone.
        DateTime? before = scheduler.SelectedDate;
        // Slots is fetched again because the navigation in step 6 may have rebuilt the slot
        // layout.
        Tap(Slots(scheduler), SlotPoint(scheduler, lunch));
        Console.WriteLine($"  nothing tapped, SelectedDate still {Date(scheduler.SelectedDate)} ({(before == scheduler.SelectedDate ? "unchanged" : "changed")})");

        // 8. The current time on today; DisplayDate scrolls to a time.
        scheduler.DisplayDate = DateTime.Now;
        Program.RunDispatcher();
        // GetIndicatorLine returns null when today is not a visible date. The message below
        // handles that case.
        RectF? line = Slots<CurrentTimeIndicatorView>(scheduler).GetIndicatorLine();
        // The time shown is now converted to the scheduler's UTC+01, which is the zone the line's
        // Y position is based on.
        Console.WriteLine(line == null ? "current time: today is not shown" : $"current time {TimeZoneInfo.ConvertTime(DateTime.Now, scheduler.TimeZone):HH:mm} in the scheduler's time zone: line at y {line.Value.Y:0} across today's {line.Value.Width:0} px from x {line.Value.X:0}");
        // Only the time of day of DisplayDate changes here, so the dates stay the same and the
        // slots scroll so that 12:00 is at the top.
        scheduler.DisplayDate = scheduler.VisibleDates[0].AddHours(12);
        Program.RunDispatcher();
        Console.WriteLine($"DisplayDate 12:00: slots scrolled to y {Scroll(scheduler).ScrollY:0}, so the ruler (drawn with the slots) shows 12:00 at the top");

        // 9. Mouse hover on a slot and on a view header date.
        DateTime hovered = scheduler.VisibleDates[0].AddHours(19);
        // Hover is a SchedulerSample helper that sends a mouse pointer event. 19:00 on the first
        // date is a plain time slot.
        Hover(Slots(scheduler), SlotPoint(scheduler, hovered));
        Console.WriteLine($"hover {hovered:ddd HH:mm}: highlight {string.Join(" ", Slots<SchedulerMouseHoverView>(scheduler).GetHoverRects().Select(R))}");
        // The header cell's centre comes from the header view's own rectangle, and the hover is
        // sent to the view control that contains that header.
        Hover(Control(scheduler), Part<DayHeaderView>(scheduler).GetDateRect(0).Center);
        Console.WriteLine($"hover the header of {scheduler.VisibleDates[0]:ddd dd}: highlight {string.Join(" ", Part<SchedulerMouseHoverView>(scheduler).GetHoverRects().Select(R))}");
        // An Exited event, at any point, ends the hover, so no highlight carries over into later
        // steps.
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
        // Each reminder's appointment keeps the mapped Meeting in DataItem, which is cast back to
        // read its Title.
        planner.ReminderAlertOpening += (s, e) => Console.WriteLine($"  ReminderAlertOpening: {string.Join(", ", e.Reminders.Select(r => $"{((Meeting)r.Appointment!.DataItem!).Title} {r.TimeBeforeStart.TotalMinutes:0} min before"))}");
        planner.Tapped += (s, e) => Console.WriteLine($"  Tapped: {e.Element} {Date(e.Date)}{Subjects(e.Appointments)}");
        Console.WriteLine("mapped meetings with a reminder, the minimum 08:00 today, Saturdays disabled:");
        Program.Show(planner, 800, 600);
        // DisplayDate is set after Show so that the new layout scrolls to the meeting's start
        // before the tap is placed.
        planner.DisplayDate = meetings[0].From;
        Program.RunDispatcher();
        // The tap is 10 minutes into the meeting, so it lands on the meeting and not on an empty
        // slot.
        Tap(Slots(planner), SlotPoint(planner, meetings[0].From.AddMinutes(10)));
        // The last visible date of this Week view is the one expected to be Saturday, the date the
        // predicate disables.
        DateTime saturday = planner.VisibleDates[^1];
        // With &&, the tap before the minimum runs only if the tap on Saturday was refused. Either
        // failure prints "selected".
        Console.WriteLine($"  tap {saturday:ddd dd} (disabled) and {today.AddHours(7):ddd HH:mm} (before the minimum): {(TapRefused(planner, saturday.AddHours(15)) && TapRefused(planner, today.AddHours(7)) ? "refused" : "selected")}");

        // 11. Right to left, and the style from SfSchedulerStyles.xaml.
        scheduler.FlowDirection = FlowDirection.RightToLeft;
        Program.RunDispatcher();
        DayHeaderView rtlHeader = Part<DayHeaderView>(scheduler);
        // Design's rectangles are read again after the flip, to compare with the left-to-right
        // ones from step 2.
        Slots<DayAppointmentsView>(scheduler).CanSelectAppointment(design, out List<Rect>? rtlRects);
        Console.WriteLine($"right to left: view header {R(rtlHeader.Bounds)} with the first date at {R(rtlHeader.GetDateRect(0))}, Design at {string.Join(" ", (rtlRects ?? new List<Rect>()).Select(R))}, the time ruler in the right-hand {settings.TimeRulerWidth:0} px");
        // Every value here comes from the style that resolved the application resource keys set at
        // the start of Run.
        Console.WriteLine($"style from SfSchedulerStyles.xaml with the app's palette: today {Hex(scheduler.TodayHighlightBrush)} with text {scheduler.TodayTextStyle.TextColor.ToArgbHex()} at {scheduler.TodayTextStyle.FontSize}, lines {Hex(scheduler.CellBorderBrush)}, background {Hex(scheduler.Background)}, appointment text {scheduler.AppointmentTextStyle.FontSize}");

        // 12. Load on demand: the next dates ask for their appointments, with the view busy meanwhile.
        scheduler.FlowDirection = FlowDirection.LeftToRight;
        // The scheduler raises QueryAppointments when it shows new dates. The handler runs while
        // the view is busy, and it adds an appointment to the same collection the scheduler shows.
        scheduler.QueryAppointments += (s, e) =>
        {
            // The busy indicator is looked up among the scheduler's children. Single throws if
            // there is not exactly one.
            Console.WriteLine($"  QueryAppointments for {Dates(e.VisibleDates)}: busy indicator shown {scheduler.Children.OfType<Syncfusion.Maui.Core.BusyIndicator>().Single().IsVisible}, the view takes input {Control(scheduler).IsEnabled}");
            // Count / 2 picks the middle date, which is index 3 of 7 in the Week view. The new
            // appointment lands there from 14:00 to 15:00.
            appointments.Add(new SchedulerAppointment { Subject = "Loaded", StartTime = e.VisibleDates[e.VisibleDates.Count / 2].AddHours(14), EndTime = e.VisibleDates[e.VisibleDates.Count / 2].AddHours(15) });
        };
        // The command gets the same event arguments as the event. Here it prints only how many
        // dates were asked for.
        scheduler.QueryAppointmentsCommand = new Command(e => Console.WriteLine($"  QueryAppointmentsCommand: {((SchedulerQueryAppointmentsEventArgs)e!).VisibleDates.Count} dates"));
        Console.WriteLine("Forward, with QueryAppointments and its command:");
        // Forward moves to the next dates, which raises QueryAppointments and the command.
        // RunDispatcher lets both finish.
        scheduler.Forward();
        Program.RunDispatcher();
        // Last is the appointment that the QueryAppointments handler added, because nothing else
        // was added after it.
        SchedulerAppointment loaded = appointments.Last();
        Console.WriteLine($"  then busy {scheduler.ShowBusyIndicator}, input {Control(scheduler).IsEnabled}; {loaded.Subject} {loaded.StartTime:ddd HH:mm} shown at {string.Join(" ", Rects(scheduler, loaded).Select(R))}");

        // 13. Semantics: the nodes that the views give a screen reader, and a click on a slot's and an appointment's node.
        List<SemanticsNode> nodes = Slots<DayAppointmentsView>(scheduler).GetSemanticsNodes(Slots<DayAppointmentsView>(scheduler).Width, Slots<DayAppointmentsView>(scheduler).Height)!;
        // The slot node is found by the long date text of the middle visible date in the current
        // culture, together with an exact Y of 800.
        SemanticsNode slotNode = nodes.First(node => node.Text.Contains(scheduler.VisibleDates[scheduler.VisibleDates.Count / 2].ToString("D", CultureInfo.CurrentCulture)) && node.Bounds.Y == 800);
        // Single requires exactly one node whose text starts with the loaded appointment's
        // subject.
        SemanticsNode appointmentNode = nodes.Single(node => node.Text.StartsWith(loaded.Subject));
        List<SemanticsNode> headerNodes = Part<DayHeaderView>(scheduler).GetSemanticsNodes(800, 50)!;
        // The day view's slot node count is taken away from the total count below to give the
        // number of appointment nodes.
        int slotNodes = Slots<DayView>(scheduler).GetSemanticsNodes(Slots(scheduler).Width, Slots(scheduler).Height)!.Count;
        Console.WriteLine($"semantics: {slotNodes} time slot nodes and {nodes.Count - slotNodes} appointment nodes over the slots (\"{slotNode.Text}\" at {R(slotNode.Bounds)}, \"{appointmentNode.Text}\"), {headerNodes.Count} view header nodes (\"{headerNodes[0].Text}\"); click the slot's node, then the appointment's:");
        // OnClick stands in for a screen reader activating the slot's node. The appointment's node
        // is clicked next, and SelectedAppointment is read afterwards.
        slotNode.OnClick!(slotNode);
        appointmentNode.OnClick!(appointmentNode);
        Console.WriteLine($"  SelectedAppointment {Subject(scheduler.SelectedAppointment)}");
        // The header demo reuses the same appointments, including the one loaded in step 12, and
        // the same demo day.
        RunHeader(appointments, day);
        return 0;
    }

    /// <summary>Shows the header bar of a Week view with allowed views: its title and buttons, the arrows, Today, the date picker's calendar, the views' drop-down, keyboard focus and right to left.</summary>
    private static void RunHeader(ObservableCollection<SchedulerAppointment> appointments, DateTime day)
    {
        // Run has already set Application.Current or created an application, so it is treated as
        // non-null here.
        Application application = Application.Current!;
        // These header keys are added to the same resources before the second scheduler is
        // created, so its header bar picks them up.
        application.Resources["SfSchedulerNormalHeaderBackground"] = new SolidColorBrush(Colors.Lavender);
        application.Resources["SfSchedulerNormalHeaderTextColor"] = Colors.Indigo;
        application.Resources["SfSchedulerNormalHeaderFontSize"] = 16d;
        // AllowedViews turns on the header's views button and decides which views its drop-down
        // lists.
        var scheduler = new SfScheduler { View = SchedulerView.Week, DisplayDate = day.AddHours(8), AppointmentsSource = appointments, AllowedViews = SchedulerViews.Day | SchedulerViews.Week | SchedulerViews.WorkWeek | SchedulerViews.Agenda };
        scheduler.ViewChanged += (s, e) => Console.WriteLine($"  ViewChanged: {e.OldView} -> {e.NewView}, {Dates(e.NewVisibleDates)}");
        Program.Show(scheduler, 800, 600);
        // Single requires exactly one header layout among the scheduler's direct children.
        SchedulerHeaderLayout bar = scheduler.Children.OfType<SchedulerHeaderLayout>().Single();
        // A button is found by its name, and GetShownRect maps its rectangle to where it is drawn.
        // The centre of that rectangle is where taps go, so the same helper still works after the
        // right-to-left flip.
        Point Button(string name) => SchedulerHeaderLayout.GetShownRect(bar, bar.GetButtons().Single(button => button.Name == name).Rect).Center;
        SchedulerTextStyle style = scheduler.HeaderView.TextStyle;
        Console.WriteLine($"header bar {R(bar.Bounds)} over the view at {R(((View)scheduler.SchedulerLayout!).Bounds)}: title \"{bar.Title}\" in {style.TextColor.ToArgbHex()} at {style.FontSize} over {Hex(scheduler.HeaderView.Background)} (the app's palette for SfSchedulerStyles.xaml's keys); buttons {string.Join(", ", bar.GetButtons().Select(button => button.Name + " " + R(button.Rect)))}");
        Console.WriteLine("tap Forward twice, Backward, then Today:");
        // Two taps on Forward and one on Backward should leave the view one week ahead, and the
        // title printed afterwards shows this.
        Tap(bar, Button("Forward"));
        Tap(bar, Button("Forward"));
        Tap(bar, Button("Backward"));
        Console.WriteLine($"  title \"{bar.Title}\"");
        // Today returns to the current week, which the check of VisibleDates confirms.
        Tap(bar, Button("Today"));
        Console.WriteLine($"  title \"{bar.Title}\", today {DateTime.Today:ddd dd} shown: {scheduler.VisibleDates.Contains(DateTime.Today)}");

        // The date picker opens a calendar drop-down as a child of the scheduler. RunDispatcher
        // lets it lay out before it is found.
        Tap(bar, Button("DatePicker"));
        Program.RunDispatcher();
        CalendarViewDropDown calendar = scheduler.Children.OfType<CalendarViewDropDown>().Single();
        Console.WriteLine($"tap the date picker: the calendar drop-down {R(calendar.Bounds)} shows {calendar.Month:MMMM yyyy}, the display date {scheduler.DisplayDate:ddd dd} marked at {R(calendar.GetDateRect(scheduler.DisplayDate))}");
        Tap(calendar, calendar.NextMonthRect.Center);
        // The picked date is 14 days after the Month value of the calendar, which is read after
        // the next-month tap has moved it on.
        DateTime picked = calendar.Month.AddDays(14);
        string png = Path.Combine(Path.GetTempPath(), "scheduler-header.png");
        // The image is saved while the calendar drop-down is open, so the drop-down appears in the
        // PNG.
        SavePng(scheduler, png);
        Console.WriteLine($"  tap its next month arrow: {calendar.Month:MMMM yyyy}, drawn through SkiaCanvas to {png}; pick {picked:ddd dd MMM}:");
        // Tapping a date in the calendar sets DisplayDate and closes the drop-down, which the
        // following line checks.
        Tap(calendar, calendar.GetDateRect(picked).Center);
        Program.RunDispatcher();
        Console.WriteLine($"  DisplayDate {Date(scheduler.DisplayDate)}, title \"{bar.Title}\", the drop-down closed: {!calendar.IsVisible}");

        // The views button opens a drop-down listing AllowedViews. Each row is found by its index
        // in the Views list.
        Tap(bar, Button("Views"));
        Program.RunDispatcher();
        AllowedViewsDropDown views = scheduler.Children.OfType<AllowedViewsDropDown>().Single();
        Console.WriteLine($"tap the views button ({scheduler.View}): the drop-down {R(views.Bounds)} lists {string.Join(", ", views.Views)}; pick Day, then Week again:");
        Tap(views, views.GetRowRect(views.Views.IndexOf(SchedulerViews.Day)).Center);
        Console.WriteLine($"  the drop-down closed: {!views.IsVisible}");
        // The drop-down closed after the first pick, so it is opened again before Week is picked.
        Tap(bar, Button("Views"));
        Tap(views, views.GetRowRect(views.Views.IndexOf(SchedulerViews.Week)).Center);
        Program.RunDispatcher();

        // The header bar's single keyboard listener receives keys directly, without going through
        // the scheduler.
        IKeyboardListener keys = bar.GetListeners<IKeyboardListener>().Single();
        // Each Tab moves the focus to the next header button. After two tabs, the focused button's
        // name is printed.
        keys.OnKeyDown(new KeyEventArgs(KeyboardKey.Tab));
        keys.OnKeyDown(new KeyEventArgs(KeyboardKey.Tab));
        Console.WriteLine($"keys Tab, Tab: the focus on {bar.FocusedButton}; Enter:");
        // Enter activates the focused button.
        keys.OnKeyDown(new KeyEventArgs(KeyboardKey.Enter));
        // A key sent to the scheduler's time slots is expected to clear the header's focus. The
        // next line prints "none" when FocusedButton is null.
        Key(scheduler, KeyboardKey.Down);
        Console.WriteLine($"  a key in the time slots takes the focus from the header's buttons: {bar.FocusedButton ?? "none"}");

        // Right to left mirrors the bar. The button rectangles below go through GetShownRect again
        // so they show their mirrored positions.
        scheduler.FlowDirection = FlowDirection.RightToLeft;
        Program.RunDispatcher();
        // The calendar is opened again after the flip, so its bounds show where the drop-down goes
        // in right to left.
        Tap(bar, Button("DatePicker"));
        Program.RunDispatcher();
        Console.WriteLine($"right to left: buttons {string.Join(", ", bar.GetButtons().Select(button => button.Name + " " + R(SchedulerHeaderLayout.GetShownRect(bar, button.Rect))))}; the calendar drop-down at {R(calendar.Bounds)}");
    }

    /// <summary>Shows resources in the Day view: a column per resource and date, grouped by resource or by date, more resources than fit, and their changes.</summary>
    private static int RunResources()
    {
        // Every appointment in this demo is placed on today or tomorrow, the two dates that the
        // Day view shows.
        DateTime today = DateTime.Today;
        // The Ids 1 to 3 are what the appointments' ResourceIds refer to. An appointment shows
        // only in the columns of the resources it names.
        var people = new ObservableCollection<SchedulerResource>
        {
            new SchedulerResource { Name = "Ann", Id = 1, Background = new SolidColorBrush(Colors.LightBlue) },
            new SchedulerResource { Name = "Bob", Id = 2, Background = new SolidColorBrush(Colors.LightGreen) },
            new SchedulerResource { Name = "Cat", Id = 3, Background = new SolidColorBrush(Colors.LightPink) },
        };
        var design = new SchedulerAppointment { Subject = "Design", StartTime = today.AddHours(10), EndTime = today.AddHours(12), ResourceIds = new ObservableCollection<object> { 1 } };
        // Review names Bob and Cat, so it is drawn once in each of their columns. Placed prints
        // both rectangles.
        var review = new SchedulerAppointment { Subject = "Review", StartTime = today.AddDays(1).AddHours(9), EndTime = today.AddDays(1).AddHours(10), ResourceIds = new ObservableCollection<object> { 2, 3 }, Background = new SolidColorBrush(Colors.MediumPurple) };
        // Trip is an all-day appointment for Cat alone, so it goes into the all-day panel over her
        // columns only.
        var trip = new SchedulerAppointment { Subject = "Trip", StartTime = today, EndTime = today.AddDays(1), IsAllDay = true, ResourceIds = new ObservableCollection<object> { 3 }, Background = new SolidColorBrush(Colors.OliveDrab) };
        var scheduler = new SfScheduler
        {
            View = SchedulerView.Day,
            DaysView = new SchedulerDaysView { NumberOfVisibleDays = 2 },
            DisplayDate = today.AddHours(8),
            AppointmentsSource = new ObservableCollection<SchedulerAppointment> { design, review, trip },
            ResourceView = new SchedulerResourceView { Resources = people },
        };
        // Resource is null when the tap is outside any resource column, and the message then shows
        // "none".
        scheduler.Tapped += (s, e) => Console.WriteLine($"  Tapped: {e.Element} {Date(e.Date)} resource {e.Resource?.Name ?? "none"}");
        Program.Show(scheduler, 800, 600);
        // The resource header is found by searching the control's grids for one whose first child
        // is a ScrollView holding a ResourceHeaderLayout. Single requires exactly one such grid.
        ResourceHeaderLayout header = Control(scheduler).Children.OfType<Grid>().Select(grid => ((ScrollView)grid.Children[0]).Content).OfType<ResourceHeaderLayout>().Single();
        Console.WriteLine($"scheduler Day of {Dates(scheduler.VisibleDates)}, resources {string.Join(", ", people.Select(p => p.Name))} grouped by {scheduler.ResourceView.ResourceGroupType} at 800 x 600:");
        Console.WriteLine($"  resource header {R(header.Bounds)}: {Cells(header)}");
        Console.WriteLine($"  view header: {string.Join(" ", header.Children.OfType<DayHeaderView>().Single().GetCells().Select(c => c.Date.ToString("ddd dd", CultureInfo.InvariantCulture) + " " + R(c.Rect)))}");
        Console.WriteLine($"  appointments: {Placed(scheduler, design, review)}, all-day {trip.Subject} at {string.Join(" ", header.Children.OfType<AllDayAppointmentsLayout>().Single().GetAppointmentRects(trip).Select(R))}");
        Console.WriteLine($"tap the slot {today.AddDays(1).AddHours(15):ddd HH:mm} in Cat's column:");
        // The last argument of SlotPoint picks the resource column by its position in people: 2 is
        // Cat here, and 0 is Ann further down.
        Tap(Slots(scheduler), SlotPoint(scheduler, today.AddDays(1).AddHours(15), 2));
        Console.WriteLine($"  SelectedDate {Date(scheduler.SelectedDate)}, SelectedResourceId {scheduler.ResourceView.SelectedResourceId}");
        Console.WriteLine("tap Bob in the resource header:");
        // This taps the second resource cell, Bob, in the resource header's own coordinates.
        Tap(header, header.GetResourceCells()[1].Rect.Center);

        // Grouping by date puts the dates first and the resources inside each date, so the same
        // appointments move to different columns, as the output shows.
        scheduler.ResourceView.ResourceGroupType = SchedulerResourceGroupType.Date;
        Program.RunDispatcher();
        Console.WriteLine($"ResourceGroupType = Date: resource header {Cells(header)}; {Placed(scheduler, design, review)}");

        // A fourth resource joins the live collection, and the header and columns update without
        // the ResourceView being set again.
        people.Add(new SchedulerResource { Name = "Dan", Id = 4, Background = new SolidColorBrush(Colors.Khaki) });
        scheduler.ResourceView.ResourceGroupType = SchedulerResourceGroupType.Resource;
        // With one resource per view port, the columns become wider than the view, and only those
        // near the view port are laid out. Laid lists which ones.
        scheduler.ResourceView.VisibleResourceCount = 1;
        Program.RunDispatcher();
        ScrollView scroll = Scroll(scheduler);
        Console.WriteLine($"Dan added, VisibleResourceCount = 1: columns {scroll.ContentSize.Width:0} px wide in a {scroll.Width:0} px view port, only the columns near it laid out: {Laid(scheduler)}");
        // Two view-port widths, with no animation, bring the third resource's columns into view.
        // RunDispatcher lets the layout catch up.
        scroll.ScrollToAsync(2 * scroll.Width, scroll.ScrollY, false);
        Program.RunDispatcher();
        // The resource header's own ScrollView is expected to follow the slots' scroll, and its
        // ScrollX is printed to compare.
        Console.WriteLine($"  scrolled to x {scroll.ScrollX:0}: the resource header too (x {((ScrollView)header.Parent!).ScrollX:0}), the slots now drawn from x {Slots<DayView>(scheduler).X:0}, laid out: {Laid(scheduler)}");

        // Name and Background are changed on the existing resource object. The header's cells
        // print the new values after the dispatcher runs.
        people[1].Name = "Robert";
        people[1].Background = new SolidColorBrush(Colors.Orange);
        // A taller resource header pushes the slots down, and the Y of the slots' grid shows by
        // how much.
        scheduler.ResourceView.ResourceHeaderHeight = 30;
        Program.RunDispatcher();
        Console.WriteLine($"Bob renamed Robert in orange, ResourceHeaderHeight 30: {Cells(header)}; the slots start at y {((Grid)Scroll(scheduler).Parent!).Y:0}");
        // Index 3 is Dan, the resource added above. -1 shows every resource again, so all columns
        // fit in the view.
        people.RemoveAt(3);
        scheduler.ResourceView.VisibleResourceCount = -1;
        Program.RunDispatcher();
        Console.WriteLine($"Dan removed, all resources shown: {Cells(header)}; {Placed(scheduler, design, review)}");
        // The drop event reports the resource the appointment came from and the one it was dropped
        // on.
        scheduler.AppointmentDrop += (s, e) => Console.WriteLine($"  AppointmentDrop: {Subject(e.Appointment)} at {Date(e.DropTime)} from {e.SourceResource?.Name} to {e.TargetResource?.Name}");
        Console.WriteLine($"drag {design.Subject} from Ann's column to Cat's, 3 hours later:");
        // The offset moves four of the six columns across and 150 px down. With grouping by
        // resource, that takes Design from Ann's first date to Cat's first date, three hours
        // later.
        Drag(scheduler, SlotPoint(scheduler, design.StartTime, 0), new Point(4 * Slots(scheduler).Width / 6, 150));
        Console.WriteLine($"  {Placed(scheduler, design)}, {Times(design)}");

        // A time region template of Robert and Cat over resource columns wider than the view port, scrolled with them.
        people.Add(new SchedulerResource { Name = "Dan", Id = 4, Background = new SolidColorBrush(Colors.Khaki) });
        // With a template set, regions are drawn as template views, not as plain text.
        scheduler.DaysView.TimeRegionTemplate = new DataTemplate(() => new Label { Text = "Training" });
        // The region names Bob, Id 2, and Cat, Id 3, on tomorrow 13:00-15:00. It has no
        // RecurrenceRule, so it occurs only once.
        scheduler.DaysView.TimeRegions.Add(new SchedulerTimeRegion { StartTime = today.AddDays(1).AddHours(13), EndTime = today.AddDays(1).AddHours(15), ResourceIds = new ObservableCollection<object> { 2, 3 } });
        scheduler.ResourceView.VisibleResourceCount = 1;
        Program.RunDispatcher();
        scroll = Scroll(scheduler);
        // The template views live in their own layer over the slots. Templates prints each view's
        // bounds in content coordinates and relative to the view port.
        SpecialTimeRegionTemplateView regions = Slots<SpecialTimeRegionTemplateView>(scheduler);
        // Subtracting ScrollX gives each template's X in the view port, so after scrolling the
        // visible template should be near 0.
        string Templates() => string.Join(", ", regions.Children.Select(view => $"{((SchedulerTimeRegion)view.BindingContext).ResourceIds![0]}: {R(view.Bounds)} ({view.Bounds.X - scroll.ScrollX:0} in the view port)"));
        Console.WriteLine($"a {regions.Children[0].GetType().Name} template of a region of Robert and Cat on {today.AddDays(1):ddd} 13:00-15:00, Dan back, one resource shown at a time: columns {scroll.ContentSize.Width:0} px wide, the templates over them {R(regions.Bounds)}: {Templates()}");
        // Scrolling two widths brings Cat's columns into view, and her template should scroll
        // along with them.
        scroll.ScrollToAsync(2 * scroll.Width, scroll.ScrollY, false);
        Program.RunDispatcher();
        Console.WriteLine($"  scrolled to x {scroll.ScrollX:0} (Cat's {today.AddDays(1):ddd} in view): {Templates()}; the day view hosts none: {Slots<DayView>(scheduler).Children.Count == 0}");
        return 0;
    }

    /// <summary>Drags appointments of the Week view by touch and by mouse: moves, a cancelled start, a drop refused by a blocked region, auto-scroll, the next week at the edge, a recurring occurrence.</summary>
    private static int RunDrag()
    {
        // DayOfWeek is 0 on Sunday, so week is the Sunday of the current week and monday the day
        // after it.
        DateTime week = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
        DateTime monday = week.AddDays(1);
        var design = new SchedulerAppointment { Subject = "Design", StartTime = monday.AddHours(10), EndTime = monday.AddHours(12) };
        // Locked exists to be refused: the drag-starting handler cancels any drag whose subject is
        // "Locked".
        var locked = new SchedulerAppointment { Subject = "Locked", StartTime = monday.AddHours(15), EndTime = monday.AddHours(16), Background = new SolidColorBrush(Colors.Gray) };
        // The standup repeats daily from Sunday, so Wednesday has an occurrence that can be
        // dragged away from the pattern.
        var standup = new SchedulerAppointment { Subject = "Standup", StartTime = week.AddHours(9), EndTime = week.AddHours(9.5), RecurrenceRule = "FREQ=DAILY", Background = new SolidColorBrush(Colors.IndianRed) };
        var appointments = new ObservableCollection<SchedulerAppointment> { design, locked, standup };
        var daysView = new SchedulerDaysView();
        // The lunch region blocks pointer interaction, so a drop that would overlap 12:00-13:00 is
        // refused later in this demo.
        daysView.TimeRegions.Add(new SchedulerTimeRegion { StartTime = week.AddHours(12), EndTime = week.AddHours(13), RecurrenceRule = "FREQ=DAILY", Text = "Lunch", EnablePointerInteraction = false });
        var scheduler = new SfScheduler { View = SchedulerView.Week, DaysView = daysView, DisplayDate = monday.AddHours(8), AppointmentsSource = appointments };
        // The counter shows whether a drag started at all. The mouse test compares it before and
        // after an early move.
        int dragsStarted = 0;
        scheduler.AppointmentDragStarting += (s, e) =>
        {
            dragsStarted++;
            // Setting Cancel in AppointmentDragStarting stops the drag before any preview appears.
            e.Cancel = Subject(e.Appointment) == "Locked";
            Console.WriteLine($"  AppointmentDragStarting: {Subject(e.Appointment)}{(e.Cancel ? " (cancelled)" : string.Empty)}");
        };
        scheduler.AppointmentDragOver += (s, e) => Console.WriteLine($"  AppointmentDragOver: {Subject(e.Appointment)} over {Date(e.DraggingTime)}");
        scheduler.AppointmentDrop += (s, e) => Console.WriteLine($"  AppointmentDrop: {Subject(e.Appointment)} at {Date(e.DropTime)}");
        scheduler.LongPressed += (s, e) => Console.WriteLine($"  LongPressed: {e.Element}{Subjects(e.Appointments)}");
        scheduler.ViewChanged += (s, e) => Console.WriteLine($"  ViewChanged: {Dates(e.NewVisibleDates)}");
        Program.Show(scheduler, 800, 600);
        // The slot layout's width includes the time ruler, so the ruler is subtracted and the rest
        // is split over the seven dates to give one date column.
        double cellWidth = (Slots(scheduler).Width - daysView.TimeRulerWidth) / 7;
        Console.WriteLine($"scheduler Week of {Dates(scheduler.VisibleDates)}, {design.Subject} {Times(design)}, lunch blocked 12:00-13:00:");

        Console.WriteLine($"touch: press {design.Subject}, hold (long press), move a day right and 4 slots down, release:");
        // Design's start, Monday 10:00, is where the press goes, so the press lands on the
        // appointment.
        Point start = SlotPoint(scheduler, monday.AddHours(10));
        Pointer(Slots(scheduler), start, PointerActions.Pressed, PointerDeviceType.Touch);
        // RunDispatcher runs between the press and the first move. This is the point where the
        // long press that starts a touch drag is given its chance to happen.
        Program.RunDispatcher();
        // The first move goes halfway, so the drag passes through an intermediate point and raises
        // DragOver before the end point.
        Pointer(Slots(scheduler), start.Offset(cellWidth / 2, 100), PointerActions.Moved, PointerDeviceType.Touch);
        // The end point is one date column to the right and 200 px down. The printed label calls
        // this 4 slots.
        Point end = start.Offset(cellWidth, 200);
        Pointer(Slots(scheduler), end, PointerActions.Moved, PointerDeviceType.Touch);
        // The drag preview is a child of the scheduler while the drag lasts. Single requires
        // exactly one.
        DragAppointmentView preview = scheduler.Children.OfType<DragAppointmentView>().Single();
        Console.WriteLine($"  preview at {R(preview.PreviewRect)} over the scheduler");
        Pointer(Slots(scheduler), end, PointerActions.Released, PointerDeviceType.Touch);
        Program.RunDispatcher();
        // After the release, the preview view is expected to have been removed from the
        // scheduler's children.
        Console.WriteLine($"  {design.Subject} now {Times(design)}, drawn at {string.Join(" ", Rects(scheduler, design).Select(R))}; preview gone: {!scheduler.Children.OfType<DragAppointmentView>().Any()}");

        Console.WriteLine($"mouse: press {design.Subject}, hold 350 ms, move a day right, release:");
        start = SlotPoint(scheduler, design.StartTime);
        int startedBefore = dragsStarted;
        Pointer(Slots(scheduler), start, PointerActions.Pressed, PointerDeviceType.Mouse);
        // This move comes right after the press, with no wait, so a mouse drag should not have
        // started yet. The counter is compared below.
        Pointer(Slots(scheduler), start.Offset(cellWidth, 0), PointerActions.Moved, PointerDeviceType.Mouse);
        Console.WriteLine(dragsStarted == startedBefore ? "  a move before the hold time dragged nothing" : "  a move before the hold time started a drag");
        Pointer(Slots(scheduler), start.Offset(cellWidth, 0), PointerActions.Released, PointerDeviceType.Mouse);
        Pointer(Slots(scheduler), start, PointerActions.Pressed, PointerDeviceType.Mouse);
        // Waiting 350 ms between the press and the move gives the mouse press its hold time, so
        // this move starts a drag.
        Thread.Sleep(350);
        Pointer(Slots(scheduler), start.Offset(cellWidth, 0), PointerActions.Moved, PointerDeviceType.Mouse);
        Pointer(Slots(scheduler), start.Offset(cellWidth, 0), PointerActions.Released, PointerDeviceType.Mouse);
        Program.RunDispatcher();
        Console.WriteLine($"  {design.Subject} now {Times(design)}");

        Console.WriteLine($"long press {locked.Subject} (its drag is cancelled):");
        // Locked is pressed at Monday 15:00 and the drag is cancelled in AppointmentDragStarting,
        // so its times stay the same.
        Drag(scheduler, SlotPoint(scheduler, monday.AddHours(15)), new Point(0, 100));
        Console.WriteLine($"  {locked.Subject} still {Times(locked)}");
        Console.WriteLine($"drag {design.Subject} three hours up, over the lunch region:");
        // 150 px up from Design's start would move it over the blocked lunch hour, so the drop is
        // refused.
        Drag(scheduler, SlotPoint(scheduler, design.StartTime), new Point(0, -150));
        Console.WriteLine($"  refused: {design.Subject} still {Times(design)}");

        ScrollView scroll = Scroll(scheduler);
        Console.WriteLine($"drag {design.Subject} to the bottom edge of the view port (scrolled to y {scroll.ScrollY:0}), two moves there, then up again and drop:");
        start = SlotPoint(scheduler, design.StartTime);
        Pointer(Slots(scheduler), start, PointerActions.Pressed, PointerDeviceType.Touch);
        Program.RunDispatcher();
        // The point is 20 px above the bottom of the view port, in content coordinates. That is
        // why ScrollY is added to the view port's height.
        Point bottom = new Point(start.X, scroll.ScrollY + scroll.Height - 20);
        Pointer(Slots(scheduler), bottom, PointerActions.Moved, PointerDeviceType.Touch);
        // A second move 10 px further down, still at the edge, keeps the drag there so the view
        // can auto-scroll.
        Pointer(Slots(scheduler), bottom.Offset(0, 10), PointerActions.Moved, PointerDeviceType.Touch);
        Console.WriteLine($"  auto-scrolled to y {scroll.ScrollY:0}");
        // The release is at the start point, so Design returns to its place after the auto-scroll.
        Pointer(Slots(scheduler), start, PointerActions.Released, PointerDeviceType.Touch);
        Program.RunDispatcher();

        Console.WriteLine($"drag {design.Subject} past the right edge (the next week shows), then drop:");
        // Four date columns to the right crosses the last visible date. The printed visible dates
        // show whether the next week came into view.
        Drag(scheduler, SlotPoint(scheduler, design.StartTime), new Point(4 * cellWidth, 0));
        Console.WriteLine($"  {design.Subject} now {Times(design)}; showing {Dates(scheduler.VisibleDates)}");

        // Returning to the week of Monday brings the original Wednesday standup occurrence back
        // into view.
        scheduler.DisplayDate = monday.AddHours(8);
        Program.RunDispatcher();
        DateTime wednesday = monday.AddDays(2);
        Console.WriteLine($"drag the {standup.Subject} of {wednesday:ddd} (a recurring appointment's occurrence) to 16:00:");
        // 350 px down from the 09:00 occurrence is where the printed label says 16:00 is.
        Drag(scheduler, SlotPoint(scheduler, wednesday.AddHours(9)), new Point(0, 350));
        // Dragging one occurrence adds a separate appointment whose RecurrenceId points at the
        // pattern. Single requires exactly one such appointment.
        SchedulerAppointment changed = appointments.Single(a => a.RecurrenceId != null);
        // The pattern's RecurrenceExceptionDates lists the date that the changed occurrence
        // replaces.
        Console.WriteLine($"  a changed occurrence {changed.Subject} {Times(changed)} (RecurrenceId of the pattern: {Equals(changed.RecurrenceId, standup.Id)}), the pattern skips {string.Join(" ", standup.RecurrenceExceptionDates!.Select(d => d.ToString("ddd dd", CultureInfo.InvariantCulture)))}");

        // All-day appointments: long pressed in the all-day panel, dragged to another day there, and from the panel into a time slot.
        var offsite = new SchedulerAppointment { Subject = "Offsite", StartTime = monday, EndTime = monday, IsAllDay = true, Background = new SolidColorBrush(Colors.OliveDrab) };
        // Adding to the live collection and running the dispatcher puts Offsite into the all-day
        // panel before its rectangle is read.
        appointments.Add(offsite);
        Program.RunDispatcher();
        AllDayAppointmentsLayout allDay = Part<AllDayAppointmentsLayout>(scheduler);
        // Single expects Offsite to fill exactly one rectangle in the panel.
        Rect offsiteRect = allDay.GetAppointmentRects(offsite).Single();
        Console.WriteLine($"all-day {offsite.Subject} on {monday:ddd dd} at {R(offsiteRect)} in the all-day panel {R(allDay.Bounds)}: press it, long press, move two days right, release:");
        // The move is two date columns to the right within the panel, so Offsite stays all day and
        // moves to Wednesday.
        AllDayDrag(scheduler, offsiteRect.Center, offsiteRect.Center.Offset(2 * cellWidth, 0));
        // The rectangle is read again because Offsite moved to another date.
        offsiteRect = allDay.GetAppointmentRects(offsite).Single();
        Console.WriteLine($"  {offsite.Subject} now on {offsite.StartTime:ddd dd}, all day {offsite.IsAllDay}, drawn in the panel at {R(offsiteRect)}");
        DateTime slot = monday.AddDays(3).AddHours(15);
        Point slotPoint = SlotPoint(scheduler, slot);
        Console.WriteLine($"drag it from the panel down into the slot {slot:ddd HH:mm} (the slots scrolled to y {Scroll(scheduler).ScrollY:0}):");
        // The slot point is in the slots' content coordinates. Taking away ScrollY and adding the
        // panel's height turns it into a point below the panel in the panel's own coordinates,
        // which is where AllDayDrag moves.
        AllDayDrag(scheduler, offsiteRect.Center, new Point(slotPoint.X, slotPoint.Y - Scroll(scheduler).ScrollY + allDay.Height));
        // The drop over a time slot is expected to clear IsAllDay. It should then appear among the
        // slot rectangles and no longer in the panel.
        Console.WriteLine($"  {offsite.Subject} now {Times(offsite)}, all day {offsite.IsAllDay}, drawn in the time slots at {string.Join(" ", Rects(scheduler, offsite).Select(R))}, none in the panel: {allDay.GetAppointmentRects(offsite).Count == 0}");
        return 0;
    }

    /// <summary>Shows the Agenda view of this month: its weeks and day rows, taps and hover on them, its settings and templates, and the next month.</summary>
    private static int RunAgenda()
    {
        // Appointments are placed by adding days to the first of the current month, so they stay
        // inside the month that the agenda shows.
        DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        var appointments = new ObservableCollection<SchedulerAppointment>
        {
            new SchedulerAppointment { Subject = "Design", StartTime = month.AddDays(9).AddHours(10), EndTime = month.AddDays(9).AddHours(12) },
            new SchedulerAppointment { Subject = "Conference", StartTime = month.AddDays(10), EndTime = month.AddDays(12), IsAllDay = true, Background = new SolidColorBrush(Colors.OliveDrab) },
            new SchedulerAppointment { Subject = "Night shift", StartTime = month.AddDays(19).AddHours(22), EndTime = month.AddDays(20).AddHours(6), Background = new SolidColorBrush(Colors.DarkSlateBlue) },
            new SchedulerAppointment { Subject = "Review", StartTime = month.AddHours(14), EndTime = month.AddHours(15), RecurrenceRule = "FREQ=WEEKLY;BYDAY=MO", Background = new SolidColorBrush(Colors.MediumPurple) },
        };
        // AllowViewNavigation is off, so tapping a day header reports the tap without switching to
        // another view.
        var scheduler = new SfScheduler { View = SchedulerView.Agenda, DisplayDate = month.AddDays(4), AppointmentsSource = appointments, AllowViewNavigation = false };
        scheduler.Tapped += (s, e) => Console.WriteLine($"  Tapped: {e.Element} {Date(e.Date)}{Subjects(e.Appointments)}");
        Program.Show(scheduler, 800, 600);
        // In the Agenda view, SchedulerLayout is the agenda control that the rows and hover are
        // read from.
        var agenda = (AgendaViewControl)scheduler.SchedulerLayout!;
        Console.WriteLine($"scheduler Agenda of {scheduler.VisibleDates[0]:MMMM yyyy} (display date {scheduler.DisplayDate:ddd dd}) at 800 x 600:");
        PrintAgenda(agenda);
        string png = Path.Combine(Path.GetTempPath(), "scheduler-agenda.png");
        SavePng(scheduler, png);
        Console.WriteLine($"drawn through SkiaCanvas to {png}");

        // The row of day 10 is found across all the weeks by its date, which is Design's date.
        AgendaAppointmentView design = agenda.Weeks.SelectMany(week => week.DayViews).First(row => row.GetDate() == month.AddDays(9));
        // The card is tapped 300 px in from the row's left and 25 px down. The day header is
        // reached further left, at 30 px.
        Point card = RowPoint(agenda, design, new Point(300, 25));
        Console.WriteLine($"tap the card of Design, then the day header of {design.GetDate():ddd dd}:");
        Tap(agenda, card);
        Tap(agenda, RowPoint(agenda, design, new Point(30, 25)));
        Hover(agenda, card);
        // HoverRect is null when nothing is highlighted, and the pattern prints "none" in that
        // case.
        Console.WriteLine($"hover the card: highlight {(agenda.HoverRect is Rect hover ? R(hover) : "none")}");
        Hover(agenda, card, PointerActions.Exited);

        // Changing the month header, the day header and the time format rebuilds the agenda's
        // rows. The dispatcher runs before they are printed.
        scheduler.AgendaView.MonthHeaderTemplate = new DataTemplate(() => new Label { FontSize = 24 });
        scheduler.AgendaView.DayHeaderSettings = new SchedulerDayHeaderSettings { Width = 100, DayFormat = "ddd dd" };
        scheduler.AgendaView.AppointmentTimeFormat = "HH:mm";
        Program.RunDispatcher();
        Console.WriteLine("a month header template, day headers 100 px wide in the format ddd dd, times as HH:mm:");
        // Only the first two weeks are printed, to show the templates and formats without listing
        // the whole month.
        PrintAgenda(agenda, 2);
        SavePng(scheduler, png);
        // The row is looked up again because the settings change rebuilt the rows. 50 px falls
        // inside the day header, which is now 100 px wide.
        Hover(agenda, RowPoint(agenda, design = agenda.Weeks.SelectMany(week => week.DayViews).First(row => row.GetDate() == month.AddDays(9)), new Point(50, 32)));
        Console.WriteLine($"hover the day header of {design.GetDate():ddd dd}: highlight {(agenda.HoverRect is Rect header ? R(header) : "none")}");

        // Each appointment becomes a 30 px label from the template, and PrintAgenda counts these
        // template views in each row.
        scheduler.AgendaView.AppointmentTemplate = new DataTemplate(() => new Label { HeightRequest = 30 });
        scheduler.Forward();
        Program.RunDispatcher();
        Console.WriteLine($"an appointment template, and Forward: {scheduler.VisibleDates[0]:MMMM yyyy}");
        // The layout is cast again after Forward in case the agenda control was replaced by the
        // move to the next month.
        PrintAgenda((AgendaViewControl)scheduler.SchedulerLayout!, 2);
        return 0;
    }

    /// <summary>Prints the agenda's weeks (the texts of their headers) and rows (their bounds and the texts they draw).</summary>
    private static void PrintAgenda(AgendaViewControl agenda, int weeks = int.MaxValue)
    {
        // Take limits the number of weeks printed. The default of int.MaxValue prints them all.
        foreach (AgendaWeekViewLayout week in agenda.Weeks.Take(weeks))
        {
            // Any child of the week that is not a day row is taken to be the month header
            // template. Without one, the prefix stays empty.
            string month = week.Children.FirstOrDefault(child => child is not AgendaAppointmentView) is View template ? $"month header template {template.GetType().Name} over {R(template.Bounds)}, " : string.Empty;
            // The semantics node texts are used as the texts of the week's headers.
            Console.WriteLine($"  {month}week at y {week.Y:0} [{string.Join(" | ", week.GetSemanticsNodes(week.Width, week.Height)!.Select(node => node.Text))}]:");
            foreach (AgendaAppointmentView row in week.DayViews)
            {
                // Template views appear as children of a row only when an appointment template is
                // set, so the count is printed only then.
                string templates = row.Children.Count > 0 ? $", {row.Children.Count} template views" : string.Empty;
                // TextCanvas.Read returns the texts that the row draws, which are joined with bars
                // to show what is painted.
                Console.WriteLine($"    row {R(row.Bounds)}{templates} [{string.Join(" | ", TextCanvas.Read(row))}]");
            }
        }
    }

    /// <summary>Gets a point of an agenda row in the agenda view's coordinates.</summary>
    private static Point RowPoint(AgendaViewControl agenda, AgendaAppointmentView row, Point point) => new Point(point.X, ((View)row.Parent!).Y + row.Y + point.Y);

    /// <summary>Drags by touch: presses a point, holds until the long press, moves by an offset and releases there.</summary>
    private static void Drag(SfScheduler scheduler, Point start, Point offset)
    {
        // Every point is in the slot layout's coordinates, and the slots are fetched again for
        // each call in case a step rebuilt them.
        Pointer(Slots(scheduler), start, PointerActions.Pressed, PointerDeviceType.Touch);
        // RunDispatcher between the press and the move stands in for holding until the long press,
        // which starts a touch drag.
        Program.RunDispatcher();
        Pointer(Slots(scheduler), start.Offset(offset.X, offset.Y), PointerActions.Moved, PointerDeviceType.Touch);
        // The release is at the same point as the move, so no further DragOver happens between the
        // last move and the drop.
        Pointer(Slots(scheduler), start.Offset(offset.X, offset.Y), PointerActions.Released, PointerDeviceType.Touch);
        Program.RunDispatcher();
    }

    /// <summary>Drags an all-day appointment by touch: presses it in the all-day panel, long presses the day view there, moves by halves to a point of the panel (below it, over the time slots) and releases there.</summary>
    private static void AllDayDrag(SfScheduler scheduler, Point start, Point end)
    {
        // The pointer events go to the all-day panel in its own coordinates. The long press,
        // though, goes to the view control, as described next.
        AllDayAppointmentsLayout allDay = Part<AllDayAppointmentsLayout>(scheduler);
        Pointer(allDay, start, PointerActions.Pressed, PointerDeviceType.Touch);
        // Adding the panel's X and Y converts the start point to the view control's coordinates,
        // where the long press is sent.
        LongPress(Control(scheduler), start.Offset(allDay.X, allDay.Y));
        // A move to the midpoint comes first, so the drag passes between the start and the end
        // before it reaches the end.
        Pointer(allDay, new Point((start.X + end.X) / 2, (start.Y + end.Y) / 2), PointerActions.Moved, PointerDeviceType.Touch);
        Pointer(allDay, end, PointerActions.Moved, PointerDeviceType.Touch);
        Pointer(allDay, end, PointerActions.Released, PointerDeviceType.Touch);
        // RunDispatcher lets the drop update the appointment and the layout before the caller
        // reads them.
        Program.RunDispatcher();
    }

    /// <summary>Gets the times of an appointment.</summary>
    internal static string Times(SchedulerAppointment appointment) => $"{Date(appointment.StartTime)}-{appointment.EndTime:HH:mm}";

    /// <summary>Gets the rectangles that an appointment shows in.</summary>
    private static List<Rect> Rects(SfScheduler scheduler, SchedulerAppointment appointment)
    {
        // The bool result is ignored. A null out list, when the appointment has no rectangles,
        // becomes an empty list.
        Slots<DayAppointmentsView>(scheduler).CanSelectAppointment(appointment, out List<Rect>? rects);
        return rects ?? new List<Rect>();
    }

    /// <summary>Gets the resource header's name cells.</summary>
    private static string Cells(ResourceHeaderLayout header) => string.Join(" ", header.GetResourceCells().Select(c => c.Resource.Name + " " + R(c.Rect) + " " + Hex(c.Resource.Background)));

    /// <summary>Gets where appointments show in the time slots.</summary>
    private static string Placed(SfScheduler scheduler, params SchedulerAppointment[] appointments) => string.Join(", ", appointments.Select(a =>
    {
        // The rectangles come from the slot appointments view, so appointments that have only
        // all-day rectangles print none.
        Slots<DayAppointmentsView>(scheduler).CanSelectAppointment(a, out List<Rect>? rects);
        // ResourceIds can be null, and it prints as empty brackets then.
        return $"{a.Subject} [{string.Join(" ", a.ResourceIds ?? new ObservableCollection<object>())}] at {string.Join(" ", (rects ?? new List<Rect>()).Select(R))}";
    }));

    /// <summary>Gets the appointments that the time slots laid out.</summary>
    private static string Laid(SfScheduler scheduler)
    {
        // Only timed appointments are checked, because all-day ones are laid out in the panel, not
        // in this view.
        DayAppointmentsView view = Slots<DayAppointmentsView>(scheduler);
        // The scheduler is cast to IAppointmentViewInfo to get the full list of appointments it is
        // showing, including those whose columns were not laid out.
        var all = ((IAppointmentViewInfo)scheduler).GetAppointments().Where(a => !a.IsAllDay).ToList();
        // CanSelectAppointment returning false is taken to mean that the appointment's columns
        // were not laid out.
        return string.Join(", ", all.Select(a => view.CanSelectAppointment(a, out List<Rect>? rects) ? $"{a.Subject} at {string.Join(" ", rects!.Select(R))}" : $"{a.Subject} not laid out"));
    }

    /// <summary>Taps a slot and tells whether the tap was refused (no event, no selection).</summary>
    private static bool TapRefused(SfScheduler scheduler, DateTime time)
    {
        // The selection before the tap is stored, so a refused tap can be recognised by its
        // leaving the selection unchanged.
        DateTime? selected = scheduler.SelectedDate;
        int taps = 0;
        // A counting handler is added just for this tap and removed right after it, so it does not
        // count taps from later steps.
        EventHandler<SchedulerTappedEventArgs> count = (s, e) => taps++;
        scheduler.Tapped += count;
        // A time on a date before the first visible one is moved to that first date at the same
        // time of day. The tap then still lands in a column, and the minimum time is what refuses
        // it.
        Point point = SlotPoint(scheduler, time.Date < scheduler.VisibleDates[0] ? scheduler.VisibleDates[0].Add(time.TimeOfDay) : time);
        Tap(Slots(scheduler), point);
        scheduler.Tapped -= count;
        // A tap is refused only when no Tapped event was raised and SelectedDate did not change.
        return taps == 0 && scheduler.SelectedDate == selected;
    }

    /// <summary>Draws the scheduler on a SkiaSharp surface and saves it as a PNG.</summary>
    internal static void SavePng(SfScheduler scheduler, string path)
    {
        // The surface matches the scheduler's laid-out size, so the scheduler has to have been
        // measured and arranged before this call.
        using var surface = SKSurface.Create(new SKImageInfo((int)scheduler.Width, (int)scheduler.Height));
        // A white fill first keeps areas the scheduler leaves unpainted from showing up
        // transparent in the PNG.
        surface.Canvas.Clear(SKColors.White);
        // Render, from SchedulerSample, draws the scheduler's view tree through a SkiaCanvas that
        // wraps the surface's canvas.
        Render(scheduler, new SkiaCanvas { Canvas = surface.Canvas });
        using SKData data = surface.Snapshot().Encode(SKEncodedImageFormat.Png, 100);
        using FileStream file = File.Create(path);
        // The PNG bytes are written to a new file, and an existing file at that path is replaced.
        data.SaveTo(file);
    }

    /// <summary>
    /// The invariant culture keeps the decimal and group marks fixed, and "0" rounds each value to
    /// whole pixels; 12.6 prints as 13.
    /// </summary>
    internal static string R(Rect rect) => FormattableString.Invariant($"({rect.X:0},{rect.Y:0} {rect.Width:0}x{rect.Height:0})");

    /// <summary>
    /// A null date prints as "none". The invariant culture keeps the day names in English.
    /// </summary>
    internal static string Date(DateTime? date) => date?.ToString("ddd dd HH:mm", CultureInfo.InvariantCulture) ?? "none";

    /// <summary>
    /// Each date is printed as its day name and day of the month, without the month, which is
    /// enough to read a week.
    /// </summary>
    internal static string Dates(List<DateTime> dates) => string.Join(" ", dates.Select(date => date.ToString("ddd dd", CultureInfo.InvariantCulture)));

    /// <summary>
    /// Only solid colour brushes have a single colour to print. Any other brush, or null, prints
    /// "none".
    /// </summary>
    internal static string Hex(Brush? brush) => (brush as SolidColorBrush)?.Color?.ToArgbHex() ?? "none";

    /// <summary>
    /// Appointments may be scheduler appointments or mapped Meeting objects, so both are tried, and
    /// anything else prints "none".
    /// </summary>
    internal static string Subject(object? appointment) => (appointment as SchedulerAppointment)?.Subject ?? (appointment as Meeting)?.Title ?? "none";

    /// <summary>
    /// A null list prints nothing, and any other list prints in brackets with a leading space, so
    /// it can follow a date directly.
    /// </summary>
    internal static string Subjects(IEnumerable<object>? appointments) => appointments == null ? string.Empty : " [" + string.Join(", ", appointments.Select(Subject)) + "]";
}
