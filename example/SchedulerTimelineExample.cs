// The host part for the timeline views of SfScheduler: a week (or two days, a work week or a month) of appointments along the time axis in a window,
// then taps, keys, scrolling, resources, hover, drag and drop and right to left, a line a step, with what the scheduler shows and what each step changed.
using System.Collections.ObjectModel;
using System.Globalization;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Scheduler;
using static Example.SchedulerExample;
using static Example.SchedulerSample;

namespace Example;

/// <summary>Shows the timeline views of an SfScheduler.</summary>
internal static class SchedulerTimelineExample
{
    /// <summary>Runs the example; the first argument is the view (day, week, workweek or month).</summary>
    internal static int Run(string[] args)
    {
        // Picks the view from the first argument: "day", "workweek" and "month" map to their
        // timeline views, and anything else, including "week" or no argument, falls through to
        // TimelineWeek.
        SchedulerView view = (args.Length > 0 ? args[0] : string.Empty) switch
        {
            "day" => SchedulerView.TimelineDay,
            "workweek" => SchedulerView.TimelineWorkWeek,
            "month" => SchedulerView.TimelineMonth,
            _ => SchedulerView.TimelineWeek,
        };
        // Month slots are whole days, so later steps move by days instead of hours when this is
        // set, and the month view gets a timeline view without start and end hours.
        bool isMonth = view == SchedulerView.TimelineMonth;

        // The app's palette for keys that the timeline view's style in SfSchedulerStyles.xaml names.
        Application application = Application.Current ?? new Application();
        // These keys go into the application's resources before any scheduler is built; the last
        // step reads the time ruler style and the current time brush back, to show which values
        // the scheduler ended up with.
        application.Resources["SfSchedulerNormalTimeRulerTextColor"] = Colors.SlateGray;
        application.Resources["SfSchedulerNormalTimeRulerTextFontSize"] = 11d;
        application.Resources["SfSchedulerNormalTimeSlotViewCurrentTimeIndicatorBrush"] = new SolidColorBrush(Colors.DarkOrange);

        // Every appointment and region below is placed relative to today, so the output changes
        // with the date it runs on.
        DateTime today = DateTime.Today;
        // DayOfWeek counts Sunday as 0, so this is the Sunday on or before today; a Wednesday
        // gives AddDays(-3).
        DateTime week = today.AddDays(-(int)today.DayOfWeek);
        // The anchor day is today for TimelineDay, the 10th of the current month for
        // TimelineMonth, and the Monday after week for the other views.
        DateTime day = view == SchedulerView.TimelineDay ? today : isMonth ? new DateTime(today.Year, today.Month, 10) : week.AddDays(1);
        DateTime next = day.AddDays(1);
        // With the scheduler in UTC+01, a 9:00 start in this UTC-05 zone is 14:00 UTC, which is
        // 15:00 in the scheduler's zone.
        TimeZoneInfo newYork = TimeZoneInfo.CreateCustomTimeZone("UTC-05", TimeSpan.FromHours(-5), "UTC-05", "UTC-05");
        // Design from 10:00 to 12:00 and Review below it from 11:00 to 13:00 share the hour from
        // 11:00 to 12:00, so the two overlap in the row.
        var design = new SchedulerAppointment { Subject = "Design", StartTime = day.AddHours(10), EndTime = day.AddHours(12) };
        var review = new SchedulerAppointment { Subject = "Review", StartTime = day.AddHours(11), EndTime = day.AddHours(13), Background = new SolidColorBrush(Colors.MediumPurple) };
        // Only this appointment has a StartTimeZone, so it is the only one printed with a zone in
        // step 2.
        var call = new SchedulerAppointment { Subject = "Call NY", StartTime = day.AddHours(9), EndTime = day.AddHours(10), StartTimeZone = newYork, EndTimeZone = newYork, Background = new SolidColorBrush(Colors.Teal) };
        // The daily rule starts a week before week, so it produces an occurrence on every visible
        // date; Rects finds those occurrences by this appointment's Id.
        var standup = new SchedulerAppointment { Subject = "Standup", StartTime = week.AddDays(-7).AddHours(9), EndTime = week.AddDays(-7).AddHours(9.5), RecurrenceRule = "FREQ=DAILY", Background = new SolidColorBrush(Colors.IndianRed) };
        var conference = new SchedulerAppointment { Subject = "Conference", StartTime = day, EndTime = next, IsAllDay = true, Background = new SolidColorBrush(Colors.OliveDrab) };
        // Late shift runs from 17:00 to 21:00, past EndHour 19, so part of it lies in the hours
        // the view leaves out.
        var late = new SchedulerAppointment { Subject = "Late shift", StartTime = day.AddHours(17), EndTime = day.AddHours(21), Background = new SolidColorBrush(Colors.DarkSlateBlue) };
        // Early starts at 6:00 on the next day, before StartHour 7.
        var early = new SchedulerAppointment { Subject = "Early", StartTime = next.AddHours(6), EndTime = next.AddHours(7.5), Background = new SolidColorBrush(Colors.SlateGray) };
        // TimelineMonth gets a timeline view with default settings; the other views show 7:00 to
        // 19:00 with a TimeIntervalWidth of 60.
        var timelineView = isMonth ? new SchedulerTimelineView() : new SchedulerTimelineView { StartHour = 7, EndHour = 19, TimeIntervalWidth = 60 };
        // The region repeats daily from 12:00 to 13:00 starting at week; EnablePointerInteraction
        // is false, and steps 3 and 7 tap it and drop an appointment onto it.
        timelineView.TimeRegions.Add(new SchedulerTimeRegion { StartTime = week.AddHours(12), EndTime = week.AddHours(13), RecurrenceRule = "FREQ=DAILY", Text = "Lunch", EnablePointerInteraction = false, Background = new SolidColorBrush(Colors.LightGray) });
        var scheduler = new SfScheduler
        {
            View = view,
            TimelineView = timelineView,
            AppointmentsSource = new ObservableCollection<SchedulerAppointment> { design, review, call, standup, conference, late, early },
            TimeZone = TimeZoneInfo.CreateCustomTimeZone("UTC+01", TimeSpan.FromHours(1), "UTC+01", "UTC+01"),
            DisplayDate = day.AddHours(8),
        };
        // The count of visible days is set only when the view is TimelineDay.
        if (view == SchedulerView.TimelineDay)
        {
            scheduler.DaysView.NumberOfVisibleDays = 2;
        }

        // Each handler prints an indented line, so an event shows up under the step whose tap, key
        // or drag raised it; the resource is printed only when the event carries one.
        scheduler.Tapped += (s, e) => Console.WriteLine($"  Tapped: {e.Element} {Date(e.Date)}{Subjects(e.Appointments)}{(e.Resource != null ? " resource " + e.Resource.Name : string.Empty)}");
        scheduler.DoubleTapped += (s, e) => Console.WriteLine($"  DoubleTapped: {e.Element} {Date(e.Date)}{Subjects(e.Appointments)}");
        scheduler.LongPressed += (s, e) => Console.WriteLine($"  LongPressed: {e.Element} {Date(e.Date)}{Subjects(e.Appointments)}");
        scheduler.SelectionChanged += (s, e) => Console.WriteLine($"  SelectionChanged: {Date(e.OldValue)} -> {Date(e.NewValue)}");
        scheduler.ViewChanged += (s, e) => Console.WriteLine($"  ViewChanged: {e.OldView} -> {e.NewView}, {Dates(e.NewVisibleDates)}");

        // 1. The view: the dates over the time ruler, the slots, the hours left out; drawn to a PNG.
        Program.Show(scheduler, 800, 600);
        // These views are looked up after Program.Show and are reused by the later steps; the
        // right-to-left step looks them up again.
        TimelineViewLayout body = Body(scheduler);
        // Scroll and, below, Key resolve to this class's own private helpers, because the
        // enclosing type's members are found before the methods that using static brings in from
        // SchedulerSample.
        ScrollView scroll = Scroll(scheduler);
        TimelineHeaderView header = Header<TimelineHeaderView>(scheduler);
        Console.WriteLine($"scheduler {scheduler.View} at 800 x 600: {Dates(scheduler.VisibleDates)}");
        // The header is inside a scroll view, so Parent is cast to View to print the header's
        // visible bounds, while GetDateRect gives the first date's rectangle in the header's own
        // coordinates.
        Console.WriteLine(isMonth
            ? $"slots: a day each, {body.SlotWidth:0} px wide, {scheduler.VisibleDates.Count} days {body.TotalTimelineWidth:0} px; header {R(((View)header.Parent!).Bounds)} with each date's day over its number, {scheduler.VisibleDates[0]:ddd dd} in {R(header.GetDateRect(0))}"
            : $"time ruler: {body.TimeSlotCount} slots a day of {timelineView.TimeInterval.TotalMinutes:0} min x {body.SlotWidth:0} px from {timelineView.StartHour:00}:00 to {timelineView.EndHour:00}:00 (the non-working hours before and after are left out), {scheduler.VisibleDates.Count} days {body.TotalTimelineWidth:0} px wide; header {R(((View)header.Parent!).Bounds)} with {scheduler.VisibleDates[0]:ddd dd} over {R(header.GetDateRect(0))} and the ruler below");
        // ScrollX is the horizontal offset that DisplayDate, 8:00 on the anchor day, scrolled the
        // slots to.
        Console.WriteLine($"slots shown in {R(scroll.Bounds)}, {body.Height:0} px high, scrolled to {Date(scheduler.DisplayDate)} (x {scroll.ScrollX:0})");
        // The file name comes from the lower-cased view name, for example
        // scheduler-timelineweek.png in the temp folder; later steps add -resources or -rtl.
        string png = Path.Combine(Path.GetTempPath(), $"scheduler-{scheduler.View.ToString().ToLowerInvariant()}.png");
        SavePng(scheduler, png);
        Console.WriteLine($"drawn through SkiaCanvas to {png}");

        // 2. Appointments in rows: overlapping ones stacked, all-day and spanned ones across their slots, recurrence, time zone, the hours left out; the current time.
        foreach (SchedulerAppointment appointment in new[] { design, review, call, conference, late, early })
        {
            // Appointments without a start time zone print nothing extra here.
            string zone = appointment.StartTimeZone == null ? string.Empty : $" {appointment.StartTimeZone.Id} ({appointment.ActualStartTime:HH:mm} in the scheduler's {scheduler.TimeZone.Id})";
            Console.WriteLine($"appointment {appointment.Subject} {(appointment.IsAllDay ? "all day" : $"{appointment.StartTime:ddd HH:mm}-{appointment.EndTime:HH:mm}")}{zone} shown at {Placed(scheduler, appointment)}");
        }

        // The recurring standup is printed on its own because its rectangles come from its visible
        // occurrences and not from the appointment itself.
        Console.WriteLine($"recurring {standup.Subject} ({standup.RecurrenceRule}): {Placed(scheduler, standup)}");
        // A null line means the current time is not within the visible dates and hours.
        RectF? line = Body<CurrentTimeIndicatorView>(scheduler).GetIndicatorLine();
        // The line's X is relative to the indicator view, so adding the view's X gives a position
        // in the slots; GetCurrentTimeIndicatorView is fetched twice because the second lookup
        // runs only when a line exists.
        Console.WriteLine(line == null ? "current time: not within the visible dates and hours" : $"current time {TimeZoneInfo.ConvertTime(DateTime.Now, scheduler.TimeZone):ddd HH:mm} in the scheduler's time zone: a line down the slots at x {line.Value.X + Body<CurrentTimeIndicatorView>(scheduler).X:0}");

        // 3. The recurring lunch region, drawn across its time and closed to taps.
        List<SchedulerTimeRegion>? regions = body.GetVisibleTimeRegions();
        // GetVisibleTimeRegions returns null for TimelineMonth, which is the branch printed here.
        if (regions == null)
        {
            Console.WriteLine("lunch region: TimelineMonth draws no time regions (its slots are whole days)");
        }
        else
        {
            // The first visible region is placed using the body's slot width and height.
            Rect lunch = TimeRegionHelper.GetTimeRegionHorizontalPosition(timelineView, scheduler.VisibleDates, (float)body.SlotWidth, regions[0], false, body.Height, scheduler);
            Console.WriteLine($"lunch region on {regions.Count} dates, the first drawn at {R(lunch)}; tap inside it on {Date(day.AddHours(12.5))}:");
            // The tap lands at 12:30, inside the lunch hour, and TapRefused reports whether it
            // raised no Tapped event and left SelectedDate unchanged.
            Console.WriteLine($"  {(TapRefused(scheduler, day.AddHours(12.5)) ? "refused" : "selected")}: SelectedDate {Date(scheduler.SelectedDate)}");
        }

        // 4. Taps, a double tap and a long press on slots, an appointment and a date of the header; keys; minimum, maximum and disabled dates.
        DateTime slot = isMonth ? day.AddDays(3) : day.AddHours(14);
        // In month the slot is three days after the anchor day; otherwise it is 14:00 on that day.
        Console.WriteLine($"tap the slot {Date(slot)}:");
        // At returns the centre of the slot rectangle in the body's coordinates, which is where
        // the gesture listeners of the body receive points.
        Tap(body, At(scheduler, slot));
        Console.WriteLine($"  selection drawn at {R(Selection(scheduler))}");
        Console.WriteLine($"double tap the slot {Date(slot.AddHours(2))}:");
        // A count of 2 goes to the double-tap listener, not to the tap listener.
        Tap(body, At(scheduler, slot.AddHours(2)), 2);
        Console.WriteLine($"long press the slot {Date(next.AddHours(15))}:");
        LongPress(body, At(scheduler, next.AddHours(15)));
        Console.WriteLine("tap Design:");
        // The centre of Design's first rectangle hits the appointment and not the slot beneath it.
        Tap(body, Rects(scheduler, design)[0].Center);
        // GetSelectedAppointmentRects can return null, which prints as no rectangles.
        Console.WriteLine($"  SelectedAppointment {Subject(scheduler.SelectedAppointment)}, selection border at {string.Join(" ", (Body<SelectionView>(scheduler).GetSelectedAppointmentRects() ?? new List<Rect>()).Select(R))}");
        Console.WriteLine($"tap the date {next:ddd dd} in the header:");
        // The header tap goes to the timeline view control, so HeaderPoint turns the date's header
        // rectangle into the control's coordinates.
        Tap(Timeline(scheduler), HeaderPoint(scheduler, scheduler.VisibleDates.IndexOf(next)));
        // In the hour views this is 18:00, the start of the last hour before EndHour 19; in month
        // it is the anchor day itself.
        DateTime lastSlot = isMonth ? day : day.AddHours(18);
        Console.WriteLine($"select {Date(lastSlot)}, then keys Right, Right, Left:");
        // Setting SelectedDate directly gives the arrow keys a known place to start from.
        scheduler.SelectedDate = lastSlot;
        foreach (KeyboardKey key in new[] { KeyboardKey.Right, KeyboardKey.Right, KeyboardKey.Left })
        {
            // The private Key returns nothing, so whether each key was handled is not checked;
            // only the resulting selection and scroll are printed.
            Key(scheduler, key);
        }

        Console.WriteLine($"  selection drawn at {R(Selection(scheduler))}, slots scrolled to x {scroll.ScrollX:0}");
        // Minimum 12:00 on the anchor day, maximum two days after next, and next itself is
        // disabled through the predicate.
        scheduler.MinimumDateTime = day.AddHours(12);
        scheduler.MaximumDateTime = next.AddDays(2);
        scheduler.SelectableDayPredicate = date => date != next;
        // The dispatcher runs so the new limits apply before the taps that test them.
        Program.RunDispatcher();
        // One time for each rule: 10:30, before the 12:00 minimum (or the day before in month),
        // 15:00 on the disabled next day, and 9:00 three days after next (five in month), past the
        // maximum.
        DateTime[] refusedTimes = { isMonth ? day.AddDays(-1) : day.AddHours(10.5), next.AddHours(15), next.AddDays(isMonth ? 5 : 3).AddHours(9) };
        Console.WriteLine($"minimum {Date(scheduler.MinimumDateTime)}, maximum {Date(scheduler.MaximumDateTime)}, {next:ddd dd} disabled: taps on {string.Join(", ", refusedTimes.Select(time => Date(time)))}:");
        // All stops at the first time that is not refused, so the times after it are never tapped.
        bool refused = refusedTimes.All(time => TapRefused(scheduler, time));
        Console.WriteLine($"  {(refused ? "refused" : "selected")}, SelectedDate still {Date(scheduler.SelectedDate)}");
        // The limits are lifted so that the later taps, keys and drags are not held by them.
        scheduler.MinimumDateTime = DateTime.MinValue;
        scheduler.MaximumDateTime = DateTime.MaxValue;
        scheduler.SelectableDayPredicate = null;

        // 5. Horizontal scroll: the display date scrolls to its time, the header follows; Forward and Backward move by the view's days.
        scheduler.DisplayDate = next.AddHours(14);
        // The dispatcher runs so that the scroll to the new display date has happened before
        // ScrollX is read.
        Program.RunDispatcher();
        // The time at ScrollX + 1 is the first slot at the left edge of the visible part; the null
        // argument asks for no resource row.
        Console.WriteLine($"DisplayDate {Date(scheduler.DisplayDate)}: slots scrolled to x {scroll.ScrollX:0}, the header to x {((ScrollView)header.Parent!).ScrollX:0}, so it shows {Date(body.GetSelectedDateTime(new Point(scroll.ScrollX + 1, 1), null))} at the left");
        Console.WriteLine("Forward, then Backward:");
        // Each move is followed by the dispatcher, so the ViewChanged line prints between the two.
        scheduler.Forward();
        Program.RunDispatcher();
        scheduler.Backward();
        Program.RunDispatcher();

        // 6. Resources as rows, with the resource header at the left; a tap reporting its resource, keys between the rows.
        var people = new ObservableCollection<SchedulerResource>
        {
            new SchedulerResource { Name = "Ann", Id = 1, Background = new SolidColorBrush(Colors.LightBlue) },
            new SchedulerResource { Name = "Bob", Id = 2, Background = new SolidColorBrush(Colors.LightGreen) },
            new SchedulerResource { Name = "Cat", Id = 3, Background = new SolidColorBrush(Colors.LightPink) },
        };
        // Plan and Build both belong to Ann (Id 1) and overlap from 10:00 to 11:00.
        var plan = new SchedulerAppointment { Subject = "Plan", StartTime = day.AddHours(9), EndTime = day.AddHours(11), ResourceIds = new ObservableCollection<object> { 1 } };
        var build = new SchedulerAppointment { Subject = "Build", StartTime = day.AddHours(10), EndTime = day.AddHours(12), ResourceIds = new ObservableCollection<object> { 1 }, Background = new SolidColorBrush(Colors.MediumPurple) };
        // Test has the Ids 2 and 3, so it is placed in both Bob's and Cat's rows.
        var test = new SchedulerAppointment { Subject = "Test", StartTime = day.AddHours(13), EndTime = day.AddHours(14), ResourceIds = new ObservableCollection<object> { 2, 3 }, Background = new SolidColorBrush(Colors.Teal) };
        // A second scheduler with its own timeline view, using the same hours, shows the resource
        // rows; the first scheduler keeps running for step 7.
        var team = new SfScheduler
        {
            View = view,
            TimelineView = isMonth ? new SchedulerTimelineView() : new SchedulerTimelineView { StartHour = 7, EndHour = 19, TimeIntervalWidth = 60 },
            DisplayDate = day.AddHours(8),
            AppointmentsSource = new ObservableCollection<SchedulerAppointment> { plan, build, test },
            ResourceView = new SchedulerResourceView { Resources = people },
        };
        // Tapped here always prints a resource, "none" when the event carries none.
        team.Tapped += (s, e) => Console.WriteLine($"  Tapped: {e.Element} {Date(e.Date)}{Subjects(e.Appointments)} resource {e.Resource?.Name ?? "none"}");
        // The drop handler prints the source and target resources, which step 7's drag from Ann to
        // Cat changes.
        team.AppointmentDrop += (s, e) => Console.WriteLine($"  AppointmentDrop: {Subject(e.Appointment)} at {Date(e.DropTime)} from {e.SourceResource?.Name} to {e.TargetResource?.Name}");
        Program.Show(team, 800, 600);
        // The resource header is the content of one of the timeline view's scroll views, found by
        // its type.
        TimelineResourceHeaderView resourceHeader = Header<TimelineResourceHeaderView>(team);
        Console.WriteLine($"resources {string.Join(", ", people.Select(p => p.Name))} as rows: the resource header {R(((View)resourceHeader.Parent!).Bounds)} with {string.Join(" ", resourceHeader.GetResourceCells().Select(c => c.Resource.Name + " " + R(c.Rect)))}; slots shown in {R(Scroll(team).Bounds)}");
        Console.WriteLine($"  {string.Join(", ", new[] { plan, build, test }.Select(a => $"{a.Subject} [{string.Join(" ", a.ResourceIds!)}] at {Placed(team, a)}"))}");
        Console.WriteLine($"tap the slot {Date(slot)} in Bob's row, then Cat in the resource header, then key Down:");
        // Resource index 1 is Bob, the second person; At turns the index into Bob's Id through
        // IResourceViewInfo.
        Tap(Body(team), At(team, slot, 1));
        // Cell 2 is Cat, and the tap goes to the resource header in its own coordinates.
        Tap(resourceHeader, resourceHeader.GetResourceCells()[2].Rect.Center);
        // Down moves the selection to another resource row, and the next line prints the selected
        // resource's Id.
        Key(team, KeyboardKey.Down);
        Console.WriteLine($"  SelectedDate {Date(team.SelectedDate)}, SelectedResourceId {team.ResourceView.SelectedResourceId}, selection drawn at {R(Selection(team))}");
        png = Path.Combine(Path.GetTempPath(), $"scheduler-{view.ToString().ToLowerInvariant()}-resources.png");
        SavePng(team, png);
        Console.WriteLine($"drawn through SkiaCanvas to {png}");

        // 7. Mouse hover; drag and drop to another time and resource; right to left.
        scheduler.DisplayDate = day.AddHours(8);
        // The dispatcher runs so the first scheduler has scrolled back to 8:00 before the hover
        // points are computed.
        Program.RunDispatcher();
        // Hover sends mouse pointer events to the body's touch listeners.
        Hover(body, At(scheduler, slot));
        Console.WriteLine($"hover {Date(slot)}: highlight {string.Join(" ", Body<SchedulerMouseHoverView>(scheduler).GetHoverRects().Select(R))}");
        Hover(body, Rects(scheduler, design)[0].Center);
        Console.WriteLine($"hover Design: highlight {string.Join(" ", Body<SchedulerMouseHoverView>(scheduler).GetHoverRects().Select(R))}");
        // Exited ends the hover, so the highlight does not carry into the later steps.
        Hover(body, Point.Zero, PointerActions.Exited);
        // Month shifts by two day slots of the first scheduler's body; the other views shift by
        // three slot widths of the team body, which the printed text reports as three hours.
        double shift = isMonth ? body.SlotWidth * 2 : Body(team).SlotWidth * 3;
        Console.WriteLine($"drag {build.Subject} from Ann's row to Cat's, {(isMonth ? "two days" : "three hours")} later:");
        // The drag starts at the centre of Build's first rectangle and ends on the slot's row for
        // resource index 2, Cat.
        Point start = Rects(team, build)[0].Center;
        Drag(team, start, new Point(start.X + shift, At(team, slot, 2).Y));
        Console.WriteLine($"  {build.Subject} now {Date(build.StartTime)}-{build.EndTime:HH:mm} [{string.Join(" ", build.ResourceIds!)}] at {Placed(team, build)}");
        // The lunch-region drop is tried only in the hour views, since TimelineMonth draws no time
        // regions.
        if (!isMonth)
        {
            // The first scheduler gets its drop handler only here, so no earlier step prints drops
            // from it.
            scheduler.AppointmentDrop += (s, e) => Console.WriteLine($"  AppointmentDrop: {Subject(e.Appointment)} at {Date(e.DropTime)}");
            Console.WriteLine($"drag {design.Subject} two hours later, over the lunch region:");
            start = Rects(scheduler, design)[0].Center;
            // Two slot widths later moves Design from 10:00 to 12:00, over the lunch region; the
            // next line prints Design's times after the drop.
            Drag(scheduler, start, start.Offset(2 * body.SlotWidth, 0));
            Console.WriteLine($"  refused: {design.Subject} still {Date(design.StartTime)}-{design.EndTime:HH:mm}");
        }

        // Both schedulers switch, and the dispatcher then lets the new direction apply before
        // anything is read.
        scheduler.FlowDirection = FlowDirection.RightToLeft;
        team.FlowDirection = FlowDirection.RightToLeft;
        Program.RunDispatcher();
        // Body, Scroll and Header are looked up again here instead of reusing the views fetched in
        // step 1.
        Console.WriteLine($"right to left: {scheduler.VisibleDates[0]:ddd dd} in the header at {R(Header<TimelineHeaderView>(scheduler).GetDateRect(0))} of {Body(scheduler).TotalTimelineWidth:0} px, slots scrolled to x {Scroll(scheduler).ScrollX:0}, Design at {Placed(scheduler, design)}, the resource header at {R(((View)Header<TimelineResourceHeaderView>(team).Parent!).Bounds)}");
        png = Path.Combine(Path.GetTempPath(), $"scheduler-{view.ToString().ToLowerInvariant()}-rtl.png");
        SavePng(scheduler, png);
        Console.WriteLine($"drawn through SkiaCanvas to {png}");
        Console.WriteLine($"style from SfSchedulerStyles.xaml with the app's palette: time ruler text {timelineView.TimeRulerTextStyle.TextColor.ToArgbHex()} at {timelineView.TimeRulerTextStyle.FontSize}, current time {Hex(timelineView.CurrentTimeIndicatorBrush)}");
        // The exit code is 0 whenever the run gets this far.
        return 0;
    }

    /// <summary>Gets the timeline view.</summary>
    private static TimelineViewControl Timeline(SfScheduler scheduler) => (TimelineViewControl)scheduler.SchedulerLayout!;

    /// <summary>Gets the scroll view of the time slots.</summary>
    private static ScrollView Scroll(SfScheduler scheduler) => Timeline(scheduler).Children.OfType<ScrollView>().Single(view => view.Content is TimelineViewLayout);

    /// <summary>Gets the time slots with their appointments.</summary>
    private static TimelineViewLayout Body(SfScheduler scheduler) => (TimelineViewLayout)Scroll(scheduler).Content!;

    /// <summary>Gets a view of the time slots: the slots, the appointments, the selection, the hover or the current time.</summary>
    private static T Body<T>(SfScheduler scheduler) => Body(scheduler).Children.OfType<T>().First();

    /// <summary>Gets the content of a scroll view of the timeline view: the header or the resource header.</summary>
    private static T Header<T>(SfScheduler scheduler) => Timeline(scheduler).Children.OfType<ScrollView>().Select(view => view.Content).OfType<T>().Single();

    /// <summary>Gets the middle of a time slot (in a resource's row), in the time slots.</summary>
    private static Point At(SfScheduler scheduler, DateTime time, int resource = -1)
    {
        // The body supplies the slot count, total width and height that GetSlotRect needs.
        TimelineViewLayout body = Body(scheduler);
        // A negative index means no resource, giving a null Id; otherwise the index selects a
        // resource from the scheduler's list.
        object? id = resource < 0 ? null : ((IResourceViewInfo)scheduler).SchedulerResources[resource].Id;
        // Only the centre of the slot's rectangle is returned, in the body's coordinates.
        return TimelineView.GetSlotRect(scheduler, scheduler.VisibleDates, body.TimeSlotCount, body.TotalTimelineWidth, time, id, body.Height).Center;
    }

    /// <summary>Gets a point of a date of the header (left to right) near the start of its part in view, in the timeline view.</summary>
    private static Point HeaderPoint(SfScheduler scheduler, int index)
    {
        // The header's parent is its scroll view, whose X and ScrollX place the date within the
        // timeline view.
        ScrollView headerScroll = (ScrollView)Header<TimelineHeaderView>(scheduler).Parent!;
        Rect rect = Header<TimelineHeaderView>(scheduler).GetDateRect(index);
        // The date's left edge is clamped to the scrolled edge of the header: with rect.X 800 and
        // ScrollX 1000 the point is 10 px into the view, and with rect.X 1200 it is 210 px.
        return new Point(headerScroll.X + Math.Max(rect.X, headerScroll.ScrollX) - headerScroll.ScrollX + 10, rect.Center.Y);
    }

    /// <summary>Gets the slot of the selected date, in the selected resource's row.</summary>
    private static Rect Selection(SfScheduler scheduler)
    {
        TimelineViewLayout body = Body(scheduler);
        // With no selected date this returns Rect.Zero; otherwise the slot is placed in the
        // selected resource's row, or in no row when no resource is selected.
        return scheduler.SelectedDate == null ? Rect.Zero : TimelineView.GetSlotRect(scheduler, scheduler.VisibleDates, body.TimeSlotCount, body.TotalTimelineWidth, scheduler.SelectedDate.Value, scheduler.ResourceView.SelectedResourceId, body.Height);
    }

    /// <summary>Gets the rectangles that an appointment (or a recurring one's occurrences) shows in.</summary>
    private static List<Rect> Rects(SfScheduler scheduler, SchedulerAppointment appointment)
    {
        // The appointments view of the body decides which rectangles an appointment has.
        DayAppointmentsView appointments = Body<DayAppointmentsView>(scheduler);
        // A recurring appointment's occurrences are gathered from the first visible date to the
        // last by matching Id; any other appointment is used as it is.
        IEnumerable<SchedulerAppointment> shown = appointment.RecurrenceRule == null ? new[] { appointment } : scheduler.GetVisibleAppointments(scheduler.VisibleDates[0], scheduler.VisibleDates[^1]).Where(occurrence => Equals(occurrence.Id, appointment.Id));
        // Items that CanSelectAppointment rejects add nothing, so an appointment that is not drawn
        // yields an empty list, which Placed prints as "nowhere".
        return shown.SelectMany(item => appointments.CanSelectAppointment(item, out List<Rect>? rects) ? rects! : new List<Rect>()).ToList();
    }

    /// <summary>Gets where an appointment shows.</summary>
    private static string Placed(SfScheduler scheduler, SchedulerAppointment appointment) => Rects(scheduler, appointment) is { Count: > 0 } rects ? string.Join(" ", rects.Select(R)) : "nowhere";

    /// <summary>Drags by touch: presses a point, holds it (a long press), moves to another point and releases there.</summary>
    private static void Drag(SfScheduler scheduler, Point start, Point end)
    {
        // The steps run in order: a touch press, a long press at the same point, a move to the end
        // point and a release there.
        Pointer(Body(scheduler), start, PointerActions.Pressed, PointerDeviceType.Touch);
        LongPress(Body(scheduler), start);
        Pointer(Body(scheduler), end, PointerActions.Moved, PointerDeviceType.Touch);
        Pointer(Body(scheduler), end, PointerActions.Released, PointerDeviceType.Touch);
        // The dispatcher runs after the release so the drop has been applied before the caller
        // prints the appointment.
        Program.RunDispatcher();
    }

    /// <summary>Sends a key to the time slots, which have the keyboard focus.</summary>
    private static void Key(SfScheduler scheduler, KeyboardKey key) => Body(scheduler).GetListeners<IKeyboardListener>().Single().OnKeyDown(new KeyEventArgs(key));

    /// <summary>Taps a slot at its foot, below the appointments, and tells whether the tap was refused (no event, no selection).</summary>
    private static bool TapRefused(SfScheduler scheduler, DateTime time)
    {
        // The selection is remembered so a change caused by the tap can be detected.
        DateTime? selected = scheduler.SelectedDate;
        int taps = 0;
        // The counting handler is attached only for this one tap and removed right after it, so
        // the event handlers set up in Run still print as usual.
        EventHandler<SchedulerTappedEventArgs> count = (s, e) => taps++;
        scheduler.Tapped += count;
        // The tap is 5 px above the bottom of the body, under the appointments, at the slot's
        // horizontal centre.
        Tap(Body(scheduler), new Point(At(scheduler, time).X, Body(scheduler).Height - 5));
        scheduler.Tapped -= count;
        // The tap counts as refused only if it raised no Tapped event and left SelectedDate as it
        // was; a Tapped event alone makes it not refused.
        return taps == 0 && scheduler.SelectedDate == selected;
    }
}
