/*
 * Drives SfScheduler in its day-based views (Day, Week and WorkWeek), in resource columns, in drag
 * and drop, in Agenda view, in appointment queries, in accessibility nodes and in recurrence
 * expansion. Most checks show it at 800×600 on Wednesday 12 March 2025 at 08:00. Their literal
 * numbers rest on the layout the first check asserts: a 50-wide time ruler leaving 750 for days,
 * 50 per hour so a day is 1200 high, and a 50-high day header. Appointment rectangles are read in
 * the coordinates of DayAppointmentsView, whose x starts at the first day column rather than at
 * the ruler.
 */
using System.Collections.ObjectModel;
using Example;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Graphics.Internals;
using Syncfusion.Maui.Scheduler;
using static Example.SchedulerSample;

namespace Tests;

/// <summary>The jobs of SfScheduler, through the control as a host app uses it, and the rules they rest on.</summary>
public class SfSchedulerTests
{
    /// <summary>A Wednesday; its week runs from Sunday the 9th to Saturday the 15th.</summary>
    private static readonly DateTime Wednesday = new DateTime(2025, 3, 12);

    /// <summary>
    /// EndTime is StartTime plus the given hours, so a 48-hour all-day appointment covers two
    /// dates.
    /// </summary>
    private static SchedulerAppointment A(string subject, DateTime start, double hours, bool isAllDay = false) =>
        new SchedulerAppointment { Subject = subject, StartTime = start, EndTime = start.AddHours(hours), IsAllDay = isAllDay };

    /// <summary>
    /// The display date's 08:00 is what sets the initial scroll: 8 × 50 = 400. No time zone is set
    /// here, unlike the layout check that sets UTC.
    /// </summary>
    private static SfScheduler Show(SchedulerView view, params SchedulerAppointment[] appointments)
    {
        var scheduler = new SfScheduler { View = view, DisplayDate = Wednesday.AddHours(8), AppointmentsSource = new ObservableCollection<SchedulerAppointment>(appointments) };
        Host.Show(scheduler, 800, 600);
        return scheduler;
    }

    /// <summary>Compares positions drawn in floats with those worked out in doubles.</summary>
    private sealed class Tolerance : IEqualityComparer<(double, double, double)>
    {
        public bool Equals((double, double, double) x, (double, double, double) y) => Math.Abs(x.Item1 - y.Item1) < 0.01 && Math.Abs(x.Item2 - y.Item2) < 0.01 && Math.Abs(x.Item3 - y.Item3) < 0.01;

        /// <summary>
        /// A constant hash puts every tuple in one bucket, so Equals alone decides. Values within
        /// 0.01 of each other must not be separated by hash.
        /// </summary>
        public int GetHashCode((double, double, double) obj) => 0;
    }

    private static List<Rect> Rects(SfScheduler scheduler, SchedulerAppointment appointment)
    {
        // Only the out list is used; the bool result of CanSelectAppointment is ignored. A null
        // list becomes empty, so callers can call Single, Empty or Concat directly.
        Slots<DayAppointmentsView>(scheduler).CanSelectAppointment(appointment, out List<Rect>? rects);
        return rects ?? new List<Rect>();
    }

    [Fact]
    public void ShowsTheDatesOfTheViewWithTheRulerSlotsHeaderAndToday()
    {
        SfScheduler scheduler = Show(SchedulerView.Week);
        // With the default Sunday first day, the week of 12 March is 9–15 March.
        Assert.Equal(Enumerable.Range(9, 7).Select(day => new DateTime(2025, 3, day)), scheduler.VisibleDates);
        // The first header column starts after the 50-wide ruler and is 750 / 7 ≈ 107.14 wide.
        Assert.Equal(new Rect(50, 0, 750 / 7d, 50), Part<DayHeaderView>(scheduler).GetDateRect(0));
        // 24 hours at 50 each.
        Assert.Equal(1200, Slots(scheduler).Height);
        // 400 is 08:00 × 50, so the display date's time is scrolled to the top.
        Assert.Equal(400, Scroll(scheduler).ScrollY);
        var (canvas, recorder) = RecordingCanvas.Create();
        // The DayView is drawn over its full 1200 height, so ruler text and lines for the whole
        // day are counted, not just the part scrolled into view.
        Slots<DayView>(scheduler).Draw(canvas, new RectF(0, 0, 800, 1200));
        Assert.Equal(23, recorder.Calls.Count(call => call.Name == "DrawString"));
        Assert.Equal(23 + 8, recorder.Calls.Count(call => call.Name == "DrawLine"));

        // The check reads today's real date, so the expected ellipse count follows whether today
        // falls inside the current work week.
        scheduler.DisplayDate = DateTime.Now;
        scheduler.View = SchedulerView.WorkWeek;
        Host.Run();
        Assert.Equal(5, scheduler.VisibleDates.Count);
        (canvas, recorder) = RecordingCanvas.Create();
        Part<DayHeaderView>(scheduler).Draw(canvas, new RectF(0, 0, 800, 50));
        Assert.Equal(scheduler.VisibleDates.Contains(DateTime.Today) ? 1 : 0, recorder.Calls.Count(call => call.Name == "FillEllipse"));
    }

    [Fact]
    public void LaysOutOverlappingAllDaySpannedRecurringAndZonedAppointments()
    {
        // Design (10–12) and Review (11–13) overlap and split the column. Late (12:30–13:30)
        // overlaps only Review, so it takes Design's half, which is free after 12:00.
        SchedulerAppointment design = A("Design", Wednesday.AddHours(10), 2), review = A("Review", Wednesday.AddHours(11), 2), late = A("Late", Wednesday.AddHours(12.5), 1);
        // Trip is all day over Wednesday and Thursday. Night runs from 22:00 across midnight to
        // 06:00 Thursday.
        SchedulerAppointment trip = A("Trip", Wednesday, 48, true), night = A("Night", Wednesday.AddHours(22), 8);
        // An open-ended daily rule starting 30 days earlier, so every day of the week has an
        // occurrence.
        SchedulerAppointment daily = A("Standup", Wednesday.AddDays(-30).AddHours(9), 0.5);
        daily.RecurrenceRule = "FREQ=DAILY";
        SchedulerAppointment call = A("Call", Wednesday.AddHours(9), 1);
        // 09:00 at UTC−05 is 14:00 in the scheduler's UTC.
        call.StartTimeZone = call.EndTimeZone = TimeZoneInfo.CreateCustomTimeZone("UTC-05", TimeSpan.FromHours(-5), "UTC-05", "UTC-05");
        var scheduler = new SfScheduler { View = SchedulerView.Week, DisplayDate = Wednesday, TimeZone = TimeZoneInfo.Utc, AppointmentsSource = new[] { design, review, late, trip, night, daily, call } };
        Host.Show(scheduler, 800, 600);
        // One day column: 750 / 7 ≈ 107.14.
        double cell = 750 / 7d;
        // Design is 10 × 50 = 500 down and 99 high (two hours less 1), and takes half the column
        // less 1.
        Assert.Equal(new Rect(3 * cell, 500, (cell / 2) - 1, 99), Rects(scheduler, design).Single());
        // Review starts half a column across (3.5 cells), at 11 × 50 = 550.
        Assert.Equal(new Rect(3.5 * cell, 550, (cell / 2) - 1, 99), Rects(scheduler, review).Single());
        // Late is 12.5 × 50 = 625 down and 49 high, in the left half.
        Assert.Equal(new Rect(3 * cell, 625, (cell / 2) - 1, 49), Rects(scheduler, late).Single());
        // Call overlaps nothing at 14:00, so it gets the full column width less 1, at 14 × 50 =
        // 700.
        Assert.Equal(new Rect(3 * cell, 700, cell - 1, 49), Rects(scheduler, call).Single());
        Assert.Equal(new[] { Wednesday.AddHours(14) }, new[] { call.ActualStartTime });
        // The daily Standup is expanded to one occurrence on each of the 7 visible days.
        Assert.Equal(7, scheduler.GetVisibleAppointments(scheduler.VisibleDates[0], scheduler.VisibleDates[6]).Count(appointment => appointment.Subject == "Standup"));
        AllDayAppointmentsLayout allDay = Part<AllDayAppointmentsLayout>(scheduler);
        // Trip covers two columns, less a 4 inset, in the all-day panel.
        Assert.Equal((2 * cell) - 4, allDay.GetAppointmentRects(trip).Single().Width, 3);
        // Night spans two dates, so it too goes to the all-day panel, with one rectangle.
        Assert.Single(allDay.GetAppointmentRects(night));
        // Neither Trip nor Night gets a rectangle among the timed slots.
        Assert.Empty(Rects(scheduler, trip).Concat(Rects(scheduler, night)));
    }

    [Fact]
    public void TapsDoubleTapsAndLongPressesRaiseTheirEventsAndCommandsAndSelect()
    {
        SchedulerAppointment design = A("Design", Wednesday.AddHours(10), 1), review = A("Review", Wednesday.AddHours(17), 1);
        SfScheduler scheduler = Show(SchedulerView.Week, design, review);
        var events = new List<string>();
        // An event without appointments leaves e.Appointments null. The Count then formats as
        // nothing, which is why the first entry ends in a space.
        scheduler.Tapped += (s, e) => events.Add($"tap {e.Element} {e.Date:dd HH} {e.Appointments?.Count()}");
        scheduler.DoubleTapped += (s, e) => events.Add($"double {e.Element} {e.Date:dd HH}");
        scheduler.LongPressed += (s, e) => events.Add($"long {e.Element} {e.Date:dd HH}");
        // TappedCommand receives the same SchedulerTappedEventArgs that Tapped gets, as its
        // parameter.
        scheduler.TappedCommand = new Command(e => events.Add($"command {((SchedulerTappedEventArgs)e!).Element}"));
        Tap(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddHours(14)));
        Tap(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddHours(15)), 2);
        LongPress(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddHours(16)));
        // The double tap at 15:00 selected that slot, and the long press at 16:00 did not change
        // it.
        Assert.Equal(Wednesday.AddHours(15), scheduler.SelectedDate);
        Tap(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddHours(10)));
        // Each single tap raises Tapped and then the command. Double taps and long presses raise
        // only their own event.
        Assert.Equal(new[] { "tap SchedulerCell 12 14 ", "command SchedulerCell", "double SchedulerCell 12 15", "long SchedulerCell 12 16", "tap Appointment 12 10 1", "command Appointment" }, events);
        Assert.Same(design, scheduler.SelectedAppointment);
        Assert.Equal(Rects(scheduler, design), Slots<SelectionView>(scheduler).GetSelectedAppointmentRects());

        // Selecting from code moves the selection outline to Review. It also scrolls so that
        // Review's 18:00 end (18 × 50 = 900) is within the visible area.
        scheduler.SelectedAppointment = review;
        Host.Run();
        Assert.Equal(Rects(scheduler, review), Slots<SelectionView>(scheduler).GetSelectedAppointmentRects());
        Assert.True(Scroll(scheduler).ScrollY + Scroll(scheduler).Height >= 900);
        // 20:00 is 20 × 50 = 1000 down. The path's top may sit up to 2 below that.
        scheduler.SelectedDate = Wednesday.AddHours(20);
        var (canvas, recorder) = RecordingCanvas.Create();
        Slots<SelectionView>(scheduler).Draw(canvas, new RectF(0, 0, 750, 1200));
        Assert.InRange(((PathF)recorder.Calls.Single(call => call.Name == "DrawPath").Args[0]!).Bounds.Top, 1000, 1002);
    }

    [Fact]
    public void TappingAViewHeaderDateOrTheWeekNumberRaisesTappedAndMayShowTheDay()
    {
        SfScheduler scheduler = Show(SchedulerView.Week);
        // Turning the week number on makes the header report a WeekNumber element for taps on
        // WeekNumberRect.
        scheduler.ShowWeekNumber = true;
        var taps = new List<string>();
        scheduler.Tapped += (s, e) => taps.Add($"{e.Element} {e.Date:dd} {e.WeekNumber}");
        DayHeaderView header = Part<DayHeaderView>(scheduler);
        // A week-number tap carries the week's first date (9 March) and week number 11. Header
        // date taps carry −1 as their week number.
        Tap(Control(scheduler), header.WeekNumberRect.Center);
        Tap(Control(scheduler), header.GetDateRect(5).Center);
        // Without AllowViewNavigation, a header date tap raises Tapped but keeps Week view.
        Assert.Equal(SchedulerView.Week, scheduler.View);
        scheduler.AllowViewNavigation = true;
        Tap(Control(scheduler), header.GetDateRect(5).Center);
        Assert.Equal(new[] { "WeekNumber 09 11", "ViewHeader 14 -1", "ViewHeader 14 -1" }, taps);
        // With AllowViewNavigation on, the same tap opens Day view on Friday 14 March.
        Assert.Equal(SchedulerView.Day, scheduler.View);
        Assert.Equal(new[] { new DateTime(2025, 3, 14) }, scheduler.VisibleDates);
    }

    [Fact]
    public void TheAllDayPanelExpandsAndCollapsesWhenMoreRowsStandThanFit()
    {
        // Four all-day appointments on one day are more rows than the collapsed panel shows, so
        // the panel offers to expand.
        SfScheduler scheduler = Show(SchedulerView.Week, A("One", Wednesday, 24, true), A("Two", Wednesday, 24, true), A("Three", Wednesday, 24, true), A("Four", Wednesday, 24, true));
        AllDayAppointmentsLayout allDay = Part<AllDayAppointmentsLayout>(scheduler);
        Assert.True(allDay.IsExpandable());
        Assert.Equal(68, allDay.Height);
        // The expander is tapped 5 above the panel's bottom, at x = 25, inside the ruler column.
        Point expander = new Point(25, allDay.Y + allDay.Height - 5);
        Tap(Control(scheduler), expander);
        Host.Run();
        Assert.True(allDay.IsExpaned());
        Assert.Equal(92, allDay.Height);
        // The grid below the panel moves down to the 50 header plus the expanded 92.
        Assert.Equal(50 + 92, Part<Grid>(scheduler).Y);
        Tap(Control(scheduler), new Point(25, allDay.Y + allDay.Height - 5));
        Host.Run();
        Assert.False(allDay.IsExpaned());
        Assert.Equal(68, allDay.Height);
    }

    [Fact]
    public void ArrowKeysMoveTheSelectedSlotAndPastTheEdgesTheDates()
    {
        SfScheduler scheduler = Show(SchedulerView.WorkWeek);
        // The week shown is Monday 10 to Friday 14 March. The selection starts at 23:00 on its
        // last day.
        scheduler.SelectedDate = new DateTime(2025, 3, 14, 23, 0, 0);
        // Key returns true when the key was handled. Up moves the selection one hour earlier.
        Assert.True(Key(scheduler, KeyboardKey.Up));
        Assert.Equal(new DateTime(2025, 3, 14, 22, 0, 0), scheduler.SelectedDate);
        // Right from Friday skips the non-working weekend to Monday 17 March, keeps 22:00, and
        // brings that work week into view.
        Key(scheduler, KeyboardKey.Right);
        Assert.Equal(new DateTime(2025, 3, 17, 22, 0, 0), scheduler.SelectedDate);
        Assert.Equal(new DateTime(2025, 3, 17), scheduler.VisibleDates[0]);
        // Left from Monday goes back to Friday and the previous work week.
        Key(scheduler, KeyboardKey.Left);
        Assert.Equal(new DateTime(2025, 3, 14, 22, 0, 0), scheduler.SelectedDate);
        Assert.Equal(new DateTime(2025, 3, 10), scheduler.VisibleDates[0]);
        // With MinimumDateTime on 10 March, Left from that Monday is refused, and both the
        // selection and the dates stay.
        scheduler.MinimumDateTime = new DateTime(2025, 3, 10);
        scheduler.SelectedDate = new DateTime(2025, 3, 10, 9, 0, 0);
        Key(scheduler, KeyboardKey.Left);
        Assert.Equal(new DateTime(2025, 3, 10, 9, 0, 0), scheduler.SelectedDate);
        Assert.Equal(new DateTime(2025, 3, 10), scheduler.VisibleDates[0]);
    }

    [Fact]
    public void BlockedTimeRegionsAreDrawnAndTapsInsideThemSelectNothing()
    {
        var daysView = new SchedulerDaysView();
        // Daily with COUNT=3 blocks 12:00–13:00 on Wednesday, Thursday and Friday.
        // EnablePointerInteraction false makes taps inside it do nothing.
        daysView.TimeRegions.Add(new SchedulerTimeRegion { StartTime = Wednesday.AddHours(12), EndTime = Wednesday.AddHours(13), RecurrenceRule = "FREQ=DAILY;COUNT=3", Text = "Lunch", EnablePointerInteraction = false, Background = new SolidColorBrush(Colors.Gray) });
        var scheduler = new SfScheduler { View = SchedulerView.Week, DisplayDate = Wednesday, DaysView = daysView };
        Host.Show(scheduler, 800, 600);
        var (canvas, recorder) = RecordingCanvas.Create();
        Slots<DayView>(scheduler).Draw(canvas, new RectF(0, 0, 800, 1200));
        // One gray fill and one "Lunch" string are drawn for each of the three occurrences.
        Assert.Equal(3, recorder.Calls.Count(call => call.Name == "FillRectangle" && Equals(call.Fill, Colors.Gray)));
        Assert.Equal(3, recorder.Calls.Count(call => call.Name == "DrawString" && (string)call.Args[0]! == "Lunch"));
        int taps = 0;
        scheduler.Tapped += (s, e) => taps++;
        // Friday 12:00 is the third occurrence, so that tap raises nothing. Saturday 12:00 comes
        // after COUNT, so it is tapped and selected.
        Tap(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddDays(2).AddHours(12)));
        Tap(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddDays(3).AddHours(12)));
        Assert.Equal(1, taps);
        Assert.Equal(Wednesday.AddDays(3).AddHours(12), scheduler.SelectedDate);
    }

    [Fact]
    public void TheCurrentTimeShowsOnTodayAndTheDisplayDateScrollsItsTimeIntoView()
    {
        // The Day view shows today with its display time at 06:00, so the initial scroll is 6 × 50
        // = 300.
        var scheduler = new SfScheduler { View = SchedulerView.Day, DisplayDate = DateTime.Now.Date.AddHours(6) };
        Host.Show(scheduler, 800, 600);
        DateTime now = DateTime.Now;
        RectF line = Slots<CurrentTimeIndicatorView>(scheduler).GetIndicatorLine()!.Value;
        // The line sits at the current time × 50. The 1 tolerance is 1.2 minutes and absorbs the
        // clock moving between layout and `now`.
        Assert.Equal(now.TimeOfDay.TotalHours * 50, line.Y, 1d);
        // The line starts after the 50 ruler, spans the 750 day width, and has zero height.
        Assert.Equal(new RectF(50, line.Y, 750, 0), line);
        Assert.Equal(300, Scroll(scheduler).ScrollY);
        // Tomorrow at 11:00 scrolls to 11 × 50 = 550. Today is no longer shown, so there is no
        // indicator line.
        scheduler.DisplayDate = DateTime.Now.Date.AddDays(1).AddHours(11);
        Host.Run();
        Assert.Equal(550, Scroll(scheduler).ScrollY);
        Assert.Null(Slots<CurrentTimeIndicatorView>(scheduler).GetIndicatorLine());
    }

    [Fact]
    public void TheMouseHighlightsTheSlotAndTheHeaderDateUnderIt()
    {
        SfScheduler scheduler = Show(SchedulerView.Week);
        scheduler.AllowViewNavigation = true;
        Hover(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddHours(15)));
        Rect hover = Slots<SchedulerMouseHoverView>(scheduler).GetHoverRects().Single();
        // Slot hover rectangles are computed in floats, so Tolerance compares them: Wednesday
        // column at 3 × 750 / 7, 15:00 at 750, one hour (50) high.
        Assert.Equal((3 * 750 / 7d, 750d, 50d), (hover.X, hover.Y, hover.Height), new Tolerance());
        Hover(Slots(scheduler), Point.Zero, PointerActions.Exited);
        Assert.Empty(Slots<SchedulerMouseHoverView>(scheduler).GetHoverRects());
        // Header hover is reported by the hover view among the control's parts, not by the one
        // among the slots. It matches the date rectangle exactly.
        Hover(Control(scheduler), Part<DayHeaderView>(scheduler).GetDateRect(6).Center);
        Assert.Equal(Part<DayHeaderView>(scheduler).GetDateRect(6), Part<SchedulerMouseHoverView>(scheduler).GetHoverRects().Single());
    }

    [Fact]
    public void MappedObjectsShowTheirRemindersComeDueAndDisabledOrOutOfRangeSlotsRefuseSelection()
    {
        // The start is five minutes ahead and the alert is ten minutes before it, so the reminder
        // is already due when the scheduler is shown.
        DateTime start = DateTime.Now.AddMinutes(5);
        var meeting = new Meeting { Title = "Budget", From = start, To = start.AddHours(1), Alerts = { new MeetingAlert { Before = TimeSpan.FromMinutes(10) } } };
        // MeetingMapping maps the Meeting's fields onto appointment properties. The Subject and
        // ActualStartTime checked below come from Title and From.
        var scheduler = new SfScheduler { View = SchedulerView.Day, DisplayDate = start, AppointmentsSource = new[] { meeting }, AppointmentMapping = MeetingMapping, EnableReminder = true };
        var alerts = new List<string>();
        // Each reminder's appointment keeps the source Meeting as its DataItem, which is how the
        // title is reached.
        scheduler.ReminderAlertOpening += (s, e) => alerts.AddRange(e.Reminders.Select(reminder => ((Meeting)reminder.Appointment!.DataItem!).Title));
        Host.Show(scheduler, 800, 600);
        Assert.Equal(new[] { "Budget" }, alerts);
        SchedulerAppointment appointment = ((IAppointmentViewInfo)scheduler).GetAppointments().Single();
        Assert.Equal(("Budget", start), (appointment.Subject, appointment.ActualStartTime));

        scheduler.View = SchedulerView.Week;
        scheduler.DisplayDate = Wednesday.AddHours(8);
        // 08:00 on Wednesday is before MinimumDateTime, and Thursday fails the predicate, so the
        // first two taps leave SelectedDate null. 09:00 is the earliest selectable slot.
        scheduler.MinimumDateTime = Wednesday.AddHours(9);
        scheduler.SelectableDayPredicate = date => date.DayOfWeek != DayOfWeek.Thursday;
        Host.Run();
        Tap(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddHours(8)));
        Tap(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddDays(1).AddHours(10)));
        Assert.Null(scheduler.SelectedDate);
        Tap(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddHours(9)));
        Assert.Equal(Wednesday.AddHours(9), scheduler.SelectedDate);
    }

    [Fact]
    public void RightToLeftMirrorsTheViewAndTheStyleComesFromTheXamlWithTheAppsPalette()
    {
        Application application = Application.Current ?? new Application();
        // The keys are read when the scheduler is created, so they are set before Show.
        application.Resources["SfSchedulerNormalTodayHighlightBrush"] = new SolidColorBrush(Colors.DarkOrange);
        application.Resources["SfSchedulerNormalTodayTextFontSize"] = 18d;
        SchedulerAppointment design = A("Design", Wednesday.AddHours(10), 1);
        SfScheduler scheduler = Show(SchedulerView.Week, design);
        Assert.Equal(Colors.DarkOrange, ((SolidColorBrush)scheduler.TodayHighlightBrush).Color);
        Assert.Equal(18, scheduler.TodayTextStyle.FontSize);
        scheduler.FlowDirection = FlowDirection.RightToLeft;
        Host.Run();
        double cell = 750 / 7d;
        // Mirrored, Sunday's header date moves to the rightmost column, 6 × 107.14.
        Assert.Equal(new Rect(6 * cell, 0, cell, 50), Part<DayHeaderView>(scheduler).GetDateRect(0));
        // Wednesday is the middle column, so Design keeps X = 3 cells after mirroring.
        Assert.Equal(new Rect(3 * cell, 500, cell - 1, 49), Rects(scheduler, design).Single());
        // Sunday 9 March is hit in its mirrored column and selected.
        Tap(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddDays(-3).AddHours(14)));
        Assert.Equal(Wednesday.AddDays(-3).AddHours(14), scheduler.SelectedDate);
        var (canvas, recorder) = RecordingCanvas.Create();
        Slots<DayView>(scheduler).Draw(canvas, new RectF(0, 0, 800, 1200));
        // Every ruler label is drawn with x = 750, the right edge of the day area, where the
        // mirrored ruler sits.
        Assert.All(recorder.Calls.Where(call => call.Name == "DrawString"), call => Assert.Equal(750f, (float)call.Args[1]!));
    }

    [Fact]
    public void VisibleDatesFollowTheFirstDayNonWorkingDaysNumberOfDaysAndTheDateRange()
    {
        // VisibleDates is read without showing the control. With a Monday first day, the week of
        // 12 March starts on the 10th.
        var scheduler = new SfScheduler { View = SchedulerView.Week, DisplayDate = Wednesday, FirstDayOfWeek = DayOfWeek.Monday };
        Assert.Equal(new DateTime(2025, 3, 10), scheduler.VisibleDates[0]);
        scheduler.DaysView.NonWorkingDays = SchedulerWeekDays.Friday | SchedulerWeekDays.Saturday;
        scheduler.View = SchedulerView.WorkWeek;
        // Friday and Saturday are non-working, so the work week keeps Monday to Thursday, then
        // Sunday as the week's last day.
        Assert.Equal(new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Sunday }, scheduler.VisibleDates.Select(date => date.DayOfWeek));
        scheduler.View = SchedulerView.Day;
        // With three visible days, the Day view starts at the display date, 12 March.
        scheduler.DaysView.NumberOfVisibleDays = 3;
        Assert.Equal(new[] { 12, 13, 14 }, scheduler.VisibleDates.Select(date => date.Day));
        // Forward moves by the number of visible days: 12 → 15.
        scheduler.Forward();
        Assert.Equal(new[] { 15, 16, 17 }, scheduler.VisibleDates.Select(date => date.Day));
        // The next range would start on 18 March, after MaximumDateTime, so Forward is refused.
        scheduler.MaximumDateTime = new DateTime(2025, 3, 17);
        scheduler.Forward();
        Assert.Equal(15, scheduler.VisibleDates[0].Day);
        // Going back to 12 March would precede MinimumDateTime, so Backward is refused and the
        // 15th stays.
        scheduler.MinimumDateTime = new DateTime(2025, 3, 15);
        scheduler.Backward();
        Assert.Equal(15, scheduler.VisibleDates[0].Day);
    }

    private static SfScheduler ShowResources(SchedulerResourceGroupType groupType, params SchedulerAppointment[] appointments)
    {
        // Resource Ids 1 and 2 are what appointments name in ResourceIds.
        var resources = new ObservableCollection<SchedulerResource> { new SchedulerResource { Name = "Ann", Id = 1 }, new SchedulerResource { Name = "Bob", Id = 2 } };
        // Two days per resource in the 750 width gives four columns of 187.5.
        var scheduler = new SfScheduler
        {
            View = SchedulerView.Day,
            DaysView = new SchedulerDaysView { NumberOfVisibleDays = 2 },
            DisplayDate = Wednesday.AddHours(8),
            AppointmentsSource = new ObservableCollection<SchedulerAppointment>(appointments),
            ResourceView = new SchedulerResourceView { Resources = resources, ResourceGroupType = groupType },
        };
        Host.Show(scheduler, 800, 600);
        return scheduler;
    }

    private static void Drag(SfScheduler scheduler, Point start, Point end, PointerDeviceType device = PointerDeviceType.Touch)
    {
        // A touch drag presses, runs Host, then moves and releases. The quick press-move-release
        // in the drag check shows that no drag events come when nothing runs between press and
        // move.
        Pointer(Slots(scheduler), start, PointerActions.Pressed, device);
        if (device == PointerDeviceType.Mouse)
        {
            // A mouse press is held for 320 ms before Host runs, since it is not a touch hold.
            Thread.Sleep(320);
        }

        Host.Run();
        Pointer(Slots(scheduler), end, PointerActions.Moved, device);
        Pointer(Slots(scheduler), end, PointerActions.Released, device);
        // Host runs again after the release, before callers read the appointment times or events.
        Host.Run();
    }

    [Fact]
    public void ResourcesShowAColumnEachWithTheirAppointmentsReportTapsAndLayOutAgainOnChanges()
    {
        SchedulerAppointment design = A("Design", Wednesday.AddHours(10), 2), review = A("Review", Wednesday.AddDays(1).AddHours(9), 1);
        design.ResourceIds = new ObservableCollection<object> { 1 };
        review.ResourceIds = new ObservableCollection<object> { 2 };
        // Nobody's has no ResourceIds, so it is kept out of every resource column.
        SfScheduler scheduler = ShowResources(SchedulerResourceGroupType.Resource, design, review, A("Nobody's", Wednesday.AddHours(14), 1));
        ResourceHeaderLayout header = Control(scheduler).Children.OfType<Grid>().Select(grid => ((ScrollView)grid.Children[0]).Content).OfType<ResourceHeaderLayout>().Single();
        // Resource grouping gives each resource 750 / 2 = 375 of header width.
        Assert.Equal(new[] { ("Ann", new Rect(0, 0, 375, 50)), ("Bob", new Rect(375, 0, 375, 50)) }, header.GetResourceCells().Select(cell => (cell.Resource.Name, cell.Rect)));
        // Design is on Ann's first day (Wednesday): X 0, 10 × 50 = 500 down, and 187.5 − 1 wide.
        Assert.Equal(new Rect(0, 500, 186.5, 99), Rects(scheduler, design).Single());
        // Review is on Bob's second day (Thursday): 375 + 187.5 = 562.5 across, 9 × 50 = 450 down.
        Assert.Equal(new Rect(562.5, 450, 186.5, 49), Rects(scheduler, review).Single());
        // Only Design and Review produce nodes, so the unassigned appointment is absent.
        Assert.Equal(2, Slots<DayAppointmentsView>(scheduler).GetSemanticsNodes(750, 1200)!.Count(node => node.Text.StartsWith("Design") || node.Text.StartsWith("Review") || node.Text.StartsWith("Nobody")));
        var taps = new List<string>();
        scheduler.Tapped += (s, e) => taps.Add($"{e.Element} {e.Date:dd HH} {e.Resource?.Name}");
        Tap(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddHours(15), 1));
        Tap(header, header.GetResourceCells()[0].Rect.Center);
        // A resource header tap has no date, hence the double space before "Ann".
        Assert.Equal(new[] { "SchedulerCell 12 15 Bob", "ResourceHeader  Ann" }, taps);
        // The selected resource stays Bob's 2 after the slot tap. The header tap on Ann did not
        // change it.
        Assert.Equal(2, scheduler.ResourceView.SelectedResourceId);

        var resources = (ObservableCollection<SchedulerResource>)scheduler.ResourceView.Resources!;
        // Adding, renaming and changing VisibleResourceCount all take effect after one Host.Run,
        // and the header lists all four names.
        resources.Add(new SchedulerResource { Name = "Cat", Id = 3 });
        resources.Add(new SchedulerResource { Name = "Dan", Id = 4 });
        resources[1].Name = "Robert";
        scheduler.ResourceView.VisibleResourceCount = 1;
        Host.Run();
        Assert.Equal(new[] { "Ann", "Robert", "Cat", "Dan" }, header.GetResourceCells().Select(cell => cell.Resource.Name));
        // With one resource per view width, the four resources span 4 × 750 = 3000.
        Assert.Equal(3000, Scroll(scheduler).ContentSize.Width);
        // Bob now starts at 750 and his Thursday half starts at 1125, with a width of 375 − 1.
        Assert.Equal(new Rect(1125, 450, 374, 49), Rects(scheduler, review).Single());
        // 2250 is the start of Dan's second day, 3 × 750.
        Scroll(scheduler).ScrollToAsync(2250, Scroll(scheduler).ScrollY, false);
        Host.Run();
        Assert.Empty(Rects(scheduler, design).Concat(Rects(scheduler, review)));
        // After scrolling, the DayView sits at 1500. Neither Ann's nor Bob's appointments have
        // rectangles.
        Assert.Equal(1500, Slots<DayView>(scheduler).X);
        // The resource header's scroller follows the slots to the same 2250.
        Assert.Equal(2250, ((ScrollView)header.Parent!).ScrollX);
    }

    [Fact]
    public void ResourceColumnsMapToDatesAndResourcesByTheirGrouping()
    {
        // Each case gives the expected date-resource order of the four columns, and the X where
        // Thursday's Ann column starts.
        foreach ((SchedulerResourceGroupType groupType, string columns, float annOnThursday) in new[] { (SchedulerResourceGroupType.Resource, "12 Ann, 13 Ann, 12 Bob, 13 Bob", 187.5f), (SchedulerResourceGroupType.Date, "12 Ann, 12 Bob, 13 Ann, 13 Bob", 375f) })
        {
            SfScheduler scheduler = ShowResources(groupType);
            var info = (ISchedulerViewInfo)scheduler;
            // Each column is probed 5 inside its left edge, at x = 5, 192.5, 380 and 567.5, to
            // read which date and resource it maps to.
            string Columns() => string.Join(", ", Enumerable.Range(0, 4).Select(column => (column * 187.5) + 5).Select(x => $"{SelectionHelper.GetDayViewSelectedDate(new Point(x, 5), info, scheduler.VisibleDates, new List<SchedulerTimeRegion>(), 750, 50, info.IsRTLLayout, 0):dd} {ResourceViewHelper.GetSelectedHorizontalResourceView(info, x, 750)!.Name}"));
            Assert.Equal(columns, Columns());
            // Under Resource grouping, Thursday-Ann is the second column (187.5). Under Date
            // grouping, it is the third (375). The width is one column either way.
            SelectionHelper.CellSelectionStartXPosition(new RectF(0, 0, 750, 1200), info, scheduler.VisibleDates, Wednesday.AddDays(1), 1, out float width, out float x, false);
            Assert.Equal((187.5f, annOnThursday), (width, x));
            // Right-to-left layout reverses the column order while each column keeps its date and
            // resource.
            scheduler.FlowDirection = FlowDirection.RightToLeft;
            Host.Run();
            Assert.Equal(string.Join(", ", columns.Split(", ").Reverse()), Columns());
        }
    }

    [Fact]
    public void HeldAppointmentsDragToTheTimeAndResourceUnderThemUnlessCancelledOrBlocked()
    {
        var daysView = new SchedulerDaysView();
        // An open-ended daily rule blocks 12:00–13:00 on every day. Drops that reach it are
        // refused.
        daysView.TimeRegions.Add(new SchedulerTimeRegion { StartTime = Wednesday.AddHours(12), EndTime = Wednesday.AddHours(13), RecurrenceRule = "FREQ=DAILY", EnablePointerInteraction = false });
        SchedulerAppointment design = A("Design", Wednesday.AddHours(10), 2), locked = A("Locked", Wednesday.AddHours(18), 1), daily = A("Standup", Wednesday.AddDays(-3).AddHours(9), 0.5);
        daily.RecurrenceRule = "FREQ=DAILY";
        var source = new ObservableCollection<SchedulerAppointment> { design, locked, daily };
        var scheduler = new SfScheduler { View = SchedulerView.Week, DaysView = daysView, DisplayDate = Wednesday.AddHours(8), AppointmentsSource = source };
        Host.Show(scheduler, 800, 600);
        var events = new List<string>();
        // Cancelling the drag start for Locked keeps it from moving at all.
        scheduler.AppointmentDragStarting += (s, e) => e.Cancel = e.Appointment == locked;
        scheduler.AppointmentDragOver += (s, e) => events.Add($"over {e.DraggingTime:dd HH}");
        scheduler.AppointmentDrop += (s, e) => events.Add($"drop {((SchedulerAppointment)e.Appointment!).Subject} {e.DropTime:dd HH}");
        double cell = 750 / 7d;
        Point start = SlotPoint(scheduler, design.StartTime);
        // Press, move and release with no Host.Run between them start no drag, so no events are
        // recorded.
        Pointer(Slots(scheduler), start, PointerActions.Pressed, PointerDeviceType.Touch);
        Pointer(Slots(scheduler), start.Offset(0, 50), PointerActions.Moved, PointerDeviceType.Touch);
        Pointer(Slots(scheduler), start.Offset(0, 50), PointerActions.Released, PointerDeviceType.Touch);
        Assert.Empty(events);
        // One column right and 200 down (4 hours) moves Design from Wednesday 10:00 to Thursday
        // 14:00, keeping its two hours.
        Drag(scheduler, start, start.Offset(cell, 200));
        Assert.Equal((Wednesday.AddDays(1).AddHours(14), Wednesday.AddDays(1).AddHours(16)), (design.StartTime, design.EndTime));
        // A mouse drag one column left brings Design back to Wednesday 14:00.
        Drag(scheduler, SlotPoint(scheduler, design.StartTime), SlotPoint(scheduler, design.StartTime).Offset(-cell, 0), PointerDeviceType.Mouse);
        // The cancelled Locked drag records nothing and leaves Locked at 18:00.
        Drag(scheduler, SlotPoint(scheduler, locked.StartTime), SlotPoint(scheduler, locked.StartTime).Offset(0, 100));
        // 150 up is three hours, to 11:00. Its range 11:00–13:00 meets the blocked region, so
        // DragOver is raised but no drop follows and Design stays at 14:00.
        Drag(scheduler, SlotPoint(scheduler, design.StartTime), SlotPoint(scheduler, design.StartTime).Offset(0, -150));
        Assert.Equal(new[] { "over 13 14", "drop Design 13 14", "over 12 14", "drop Design 12 14", "over 12 11" }, events);
        Assert.Equal((Wednesday.AddHours(14), Wednesday.AddHours(18)), (design.StartTime, locked.StartTime));
        // No drag preview is left among the scheduler's children.
        Assert.Empty(scheduler.Children.OfType<DragAppointmentView>());

        // Dragging Wednesday's Standup occurrence 400 down (8 hours) moves only that occurrence,
        // to 17:00.
        Drag(scheduler, SlotPoint(scheduler, Wednesday.AddHours(9)), SlotPoint(scheduler, Wednesday.AddHours(9)).Offset(0, 400));
        SchedulerAppointment changed = source.Single(appointment => appointment.RecurrenceId != null);
        // The moved occurrence is added to the source as its own appointment, with RecurrenceId
        // set to the series' Id.
        Assert.Equal((Wednesday.AddHours(17), daily.Id), (changed.StartTime, changed.RecurrenceId));
        // The series records Wednesday as an exception date, so it no longer produces that day's
        // 09:00 occurrence.
        Assert.Equal(new[] { Wednesday }, daily.RecurrenceExceptionDates!);
        Assert.Equal(6, scheduler.GetVisibleAppointments(scheduler.VisibleDates[0], scheduler.VisibleDates[6]).Count(appointment => appointment.Subject == "Standup" && appointment.ActualStartTime.Hour == 9));
    }

    [Fact]
    public void TheDropTimeFollowsTheMovedTopAndTheColumnUnderThePointerAndEdgesScrollOrNavigate()
    {
        SchedulerAppointment design = A("Design", Wednesday.AddHours(10), 2);
        SfScheduler scheduler = Show(SchedulerView.Week, design);
        var control = (INotifySchedulerLayout)Control(scheduler);
        Rect rect = Rects(scheduler, design).Single();
        Point start = rect.Center;
        // With no pointer movement, the drop time is Design's own start.
        Assert.Equal(Wednesday.AddHours(10), control.GetPositionToDateTime(rect, start, start).Item1);
        // One column right and 175 down (3.5 hours) gives Thursday 13:30.
        Assert.Equal(Wednesday.AddDays(1).AddHours(13.5), control.GetPositionToDateTime(rect, start, start.Offset(750 / 7d, 175)).Item1);
        // Far past the right edge clamps to the last column, Saturday. Fifty up is one hour
        // earlier, 09:00.
        Assert.Equal(Wednesday.AddDays(3).AddHours(9), control.GetPositionToDateTime(rect, start, new Point(2000, start.Y - 50)).Item1);
        // Far left clamps to Sunday. 600 up (12 hours before 10:00) clamps to 00:00.
        Assert.Equal(Wednesday.AddDays(-3), control.GetPositionToDateTime(rect, start, new Point(-20, start.Y - 600)).Item1);
        var info = new AppointmentViewInfo { Appointment = design, AppointmentViewRect = rect };
        Assert.Equal(AutoScrollPosition.None, control.GetAutoScrollPosition(info, start, start));
        // Points 20 above the visible bottom or 10 below the visible top ask to scroll. Points
        // past the day area's sides ask to change the dates.
        Assert.Equal(AutoScrollPosition.Bottom, control.GetAutoScrollPosition(info, start, new Point(start.X, Scroll(scheduler).ScrollY + Scroll(scheduler).Height - 20)));
        Assert.Equal(AutoScrollPosition.Top, control.GetAutoScrollPosition(info, start, new Point(start.X, Scroll(scheduler).ScrollY + 10)));
        Assert.Equal(AutoScrollPosition.RightSwipe, control.GetAutoScrollPosition(info, start, start.Offset(750 - rect.Right + 20, 0)));
        Assert.Equal(AutoScrollPosition.LeftSwipe, control.GetAutoScrollPosition(info, start, start.Offset(-rect.Left - 60, 0)));
        // RightSwipe moves to the next week and Bottom scrolls down 10: 400 → 410.
        control.UpdateScrollOnDrag(AutoScrollPosition.RightSwipe);
        control.UpdateScrollOnDrag(AutoScrollPosition.Bottom);
        Assert.Equal((new DateTime(2025, 3, 16), 410d), (scheduler.VisibleDates[0], Scroll(scheduler).ScrollY));
        // With navigation and scrolling turned off, the same requests change neither the dates nor
        // the scroll.
        scheduler.DragDropSettings.AllowNavigation = false;
        scheduler.DragDropSettings.AllowScroll = false;
        control.UpdateScrollOnDrag(AutoScrollPosition.LeftSwipe);
        control.UpdateScrollOnDrag(AutoScrollPosition.Bottom);
        Assert.Equal((new DateTime(2025, 3, 16), 410d), (scheduler.VisibleDates[0], Scroll(scheduler).ScrollY));
    }

    [Fact]
    public void TheAgendaShowsADayRowForEachDayWithAppointmentsAndTheDisplayDateAndTapsAndHoverReachThem()
    {
        SchedulerAppointment design = A("Design", Wednesday.AddHours(10), 2);
        // The display date is Monday 10 March, which gets a row although it has no appointments.
        var scheduler = new SfScheduler { View = SchedulerView.Agenda, DisplayDate = Wednesday.AddDays(-2), AppointmentsSource = new[] { design } };
        scheduler.AgendaView.AppointmentTimeFormat = "HH:mm";
        Host.Show(scheduler, 800, 600);
        var agenda = (AgendaViewControl)scheduler.SchedulerLayout!;
        List<AgendaAppointmentView> rows = agenda.Weeks.SelectMany(week => week.DayViews).ToList();
        Assert.Equal(new[] { Wednesday.AddDays(-2), Wednesday }, rows.Select(row => row.GetDate()));
        // A day without appointments reads "No events" after its weekday and day number.
        Assert.Equal(new[] { "Mon", "10", "No events" }, TextCanvas.Read(rows[0]));
        // The time text uses the HH:mm format set above.
        Assert.Equal(new[] { "Wed", "12", "Design", "10:00 - 12:00" }, TextCanvas.Read(rows[1]));
        Assert.Equal(new[] { "March 2025", "Mar 9 - Mar 15" }, agenda.Weeks[0].GetSemanticsNodes(800, 200)!.Select(node => node.Text));
        var taps = new List<string>();
        // The date is formatted "dd" and followed directly by the appointment count. "121" is the
        // 12th with one appointment.
        scheduler.Tapped += (s, e) => taps.Add($"{e.Element} {e.Date:dd}{e.Appointments?.Count()}");
        // 25 below a row's top lands inside its 50-high appointment card. x = 30 lands in the date
        // column on the left.
        Point card = new Point(300, agenda.Weeks[0].Y + rows[1].Y + 25);
        Tap(agenda, card);
        Tap(agenda, new Point(30, card.Y));
        // Tapping the empty Monday row reports a SchedulerCell on the 10th.
        Tap(agenda, new Point(300, agenda.Weeks[0].Y + rows[0].Y + 25));
        Assert.Equal(new[] { "Appointment 121", "ViewHeader 12", "SchedulerCell 10" }, taps);
        Hover(agenda, card);
        // The hover rectangle starts at 60, after the date column, spans 735 and is centred on the
        // card.
        Assert.Equal(new Rect(60, card.Y - 25, 735, 50), agenda.HoverRect);
        // Forward moves to April. Only 1 April gets a row, since nothing is booked there.
        scheduler.Forward();
        Host.Run();
        Assert.Equal(new DateTime(2025, 4, 1), ((AgendaViewControl)scheduler.SchedulerLayout!).Weeks.Single().DayViews.Single().GetDate());
    }

    [Fact]
    public void TheAgendaGroupsTheMonthsDaysIntoWeeksWithAllDayAndSpannedAppointmentsFirst()
    {
        // Trip is all day on Thursday 13 and Friday 14. Night crosses midnight from Wednesday into
        // Thursday. Early is Thursday 07:00.
        SchedulerAppointment trip = A("Trip", Wednesday.AddDays(1), 48, true), night = A("Night", Wednesday.AddHours(22), 9), early = A("Early", Wednesday.AddDays(1).AddHours(7), 1);
        SchedulerAppointment weekly = A("Weekly", new DateTime(2025, 2, 3, 9, 0, 0), 1);
        weekly.RecurrenceRule = "FREQ=WEEKLY;BYDAY=MO";
        // A Monday first day makes the agenda's weeks run Monday to Sunday, with 1–2 March forming
        // a short first week.
        var scheduler = new SfScheduler { View = SchedulerView.Agenda, FirstDayOfWeek = DayOfWeek.Monday, DisplayDate = Wednesday, AppointmentsSource = new[] { trip, night, early, weekly } };
        Host.Show(scheduler, 800, 600);
        var agenda = (AgendaViewControl)scheduler.SchedulerLayout!;
        // The agenda covers all 31 days of March.
        Assert.Equal(31, scheduler.VisibleDates.Count);
        // Weeks without rows (1–2 March) are dropped. On the 13th, spanned and all-day Night and
        // Trip come before the timed Early. Each text is cut at its first comma to keep the
        // subject.
        Assert.Equal(
            new[] { "Mar 1 - Mar 2:", "Mar 3 - Mar 9: 03 Weekly", "Mar 10 - Mar 16: 10 Weekly, 12 Night, 13 Night Trip Early, 14 Trip", "Mar 17 - Mar 23: 17 Weekly", "Mar 24 - Mar 30: 24 Weekly", "Mar 31 - Mar 31: 31 Weekly" }.Where(week => !week.EndsWith(":")),
            agenda.Weeks.Select(week => $"{week.GetSemanticsNodes(800, 100)!.Last().Text}: {string.Join(", ", week.DayViews.Select(row => row.GetDate().ToString("dd") + " " + string.Join(" ", row.GetSemanticsNodes(800, 500)!.Skip(1).Select(node => node.Text.Split(',')[0]))))}"));
    }

    [Fact]
    public void AnAgendaDayOfOnlyAllDayAppointmentsIsAsHighAsItsDayHeaderNeeds()
    {
        // Wednesday has only an all-day appointment, and Thursday has a timed one.
        var scheduler = new SfScheduler { View = SchedulerView.Agenda, DisplayDate = Wednesday, AppointmentsSource = new[] { A("Trip", Wednesday, 24, true), A("Design", Wednesday.AddDays(1).AddHours(10), 1) } };
        Host.Show(scheduler, 800, 600);
        List<AgendaAppointmentView> rows = ((AgendaViewControl)scheduler.SchedulerLayout!).Weeks.SelectMany(week => week.DayViews).ToList();
        // Both rows get the same 60 height, and the arranged height matches the measured height.
        Assert.Equal(new[] { (60d, 60d), (60d, 60d) }, rows.Select(row => (row.Height, row.DesiredSize.Height)));
        Assert.Equal(60, rows[1].Y - rows[0].Y);
    }

    [Fact]
    public void NewVisibleDatesQueryTheirAppointmentsWithTheViewBusyMeanwhile()
    {
        var source = new ObservableCollection<SchedulerAppointment>();
        SfScheduler scheduler = Show(SchedulerView.Week);
        // The source is replaced after Show, and no query appears for the initial week.
        scheduler.AppointmentsSource = source;
        var queries = new List<string>();
        scheduler.QueryAppointments += (s, e) =>
        {
            // The entry records, from inside the handler, the busy flag, the busy indicator's
            // visibility, and whether the control and the slots take input.
            queries.Add($"{e.VisibleDates[0]:dd}-{e.VisibleDates[^1]:dd} busy {scheduler.ShowBusyIndicator} {scheduler.Children.OfType<Syncfusion.Maui.Core.BusyIndicator>().Single().IsVisible} input {Control(scheduler).IsEnabled} {Slots(scheduler).IsEnabled}");
            // The handler adds an appointment on the fourth visible date, Wednesday the 19th. It
            // is laid out once the query ends.
            source.Add(A("Loaded", e.VisibleDates[3].AddHours(10), 1));
        };
        scheduler.QueryAppointmentsCommand = new Command(e => queries.Add($"command {((SchedulerQueryAppointmentsEventArgs)e!).VisibleDates.Count}"));
        scheduler.Forward();
        Host.Run();
        // Forward from 9–15 March queries 16–22 with the scheduler busy and input off. The command
        // runs after the event, with 7 dates.
        Assert.Equal(new[] { "16-22 busy True True input False False", "command 7" }, queries);
        // After Host.Run the busy state is cleared and input is back.
        Assert.Equal((false, false, true), (scheduler.ShowBusyIndicator, scheduler.Children.OfType<Syncfusion.Maui.Core.BusyIndicator>().Single().IsVisible, Control(scheduler).IsEnabled));
        Assert.Single(Rects(scheduler, source.Single()));

        // A second scheduler shows that the busy indicator is the last child, drawn on top, for
        // both a week change and a view change.
        SfScheduler month = Show(SchedulerView.Week);
        var monthQueries = new List<string>();
        month.QueryAppointments += (s, e) => monthQueries.Add($"{e.VisibleDates[0]:dd MMM}-{e.VisibleDates[^1]:dd MMM} busy indicator on top {month.Children.Last() is Syncfusion.Maui.Core.BusyIndicator}");
        month.Forward();
        month.View = SchedulerView.Month;
        Host.Run();
        // Switching to Month view queries the whole 42-date grid, 23 February to 5 April.
        Assert.Equal(new[] { "16 Mar-22 Mar busy indicator on top True", "23 Feb-05 Apr busy indicator on top True" }, monthQueries);
    }

    [Fact]
    public void SemanticsNodesReadTheSlotsAppointmentsAndHeadersAndTheirClicksSelect()
    {
        SchedulerAppointment design = A("Design", Wednesday.AddHours(10), 2), trip = A("Trip", Wednesday, 24, true);
        SfScheduler scheduler = Show(SchedulerView.Week, design, trip);
        List<SemanticsNode> nodes = Slots<DayAppointmentsView>(scheduler).GetSemanticsNodes(750, 1200)!;
        // One node per hour slot (7 × 24) plus one for Design. Trip is all day, so the all-day
        // layout reads it instead.
        Assert.Equal(7 * 24 + 1, nodes.Count);
        // Slot nodes read the slot's start in the full date-time "f" format. Thursday 15:00 sits
        // at 4 columns across and 750 down.
        SemanticsNode slot = nodes.Single(node => node.Text == new DateTime(2025, 3, 13, 15, 0, 0).ToString("f"));
        Assert.Equal(new Rect(4 * 750 / 7d, 750, 750 / 7d, 50), slot.Bounds);
        Assert.Equal(new Rect(3 * 750 / 7d, 500, (750 / 7d) - 1, 99), nodes.Single(node => node.Text.StartsWith("Design, ")).Bounds);
        Assert.Equal(new DateTime(2025, 3, 9).ToString("dddd, d MMMM yyyy"), Part<DayHeaderView>(scheduler).GetSemanticsNodes(800, 50)![0].Text);
        Assert.Contains(Part<AllDayAppointmentsLayout>(scheduler).GetSemanticsNodes(800, 26)!, node => node.Text.StartsWith("Trip, "));
        // Clicking a slot node selects its time, clicking an appointment node selects that
        // appointment, and clicking a header node navigates like a header tap.
        slot.OnClick!(slot);
        Assert.Equal(new DateTime(2025, 3, 13, 15, 0, 0), scheduler.SelectedDate);
        SemanticsNode appointment = nodes.Single(node => node.Text.StartsWith("Design, "));
        appointment.OnClick!(appointment);
        Assert.Same(design, scheduler.SelectedAppointment);
        SemanticsNode header = Part<DayHeaderView>(scheduler).GetSemanticsNodes(800, 50)![5];
        scheduler.AllowViewNavigation = true;
        // With AllowViewNavigation on, header node 5 opens Day view on Friday 14 March.
        header.OnClick!(header);
        Assert.Equal((SchedulerView.Day, new DateTime(2025, 3, 14)), (scheduler.View, scheduler.VisibleDates.Single()));
    }

    [Fact]
    public void RecurrenceRulesGiveTheirOccurrencesWithinTheRange()
    {
        // The occurrence ends are start plus one hour, and the week begins on Sunday. The range
        // bounds are passed as given.
        List<DateTime> Occurrences(string rule, DateTime start, DateTime from, DateTime to) => SchedulerRecurrenceManager.GetDateTimeOccurrences(rule, start, from, to, start.AddHours(1), DayOfWeek.Sunday)!;
        DateTime start = new DateTime(2025, 1, 6, 9, 0, 0);
        // Mondays and Wednesdays from Monday 6 January, up to the 16th: 6, 8, 13 and 15.
        Assert.Equal(new[] { 6, 8, 13, 15 }, Occurrences("FREQ=WEEKLY;BYDAY=MO,WE", start, start, new DateTime(2025, 1, 16)).Select(date => date.Day));
        // Every tenth day, two times: 6 and 16 January.
        Assert.Equal(new[] { 6, 16 }, Occurrences("FREQ=DAILY;INTERVAL=10;COUNT=2", start, start, new DateTime(2025, 12, 31)).Select(date => date.Day));
        // UNTIL includes its own date, so 7 January is returned.
        Assert.Equal(new[] { 6, 7 }, Occurrences("FREQ=DAILY;UNTIL=20250107", start, start, new DateTime(2025, 1, 31)).Select(date => date.Day));
        // BYSETPOS=−1 with BYDAY=TU picks each month's last Tuesday: 25 February and 25 March.
        Assert.Equal(new[] { new DateTime(2025, 2, 25, 9, 0, 0), new DateTime(2025, 3, 25, 9, 0, 0) }, Occurrences("FREQ=MONTHLY;BYDAY=TU;BYSETPOS=-1", start, new DateTime(2025, 2, 1), new DateTime(2025, 3, 31)));
        // From February 2025, the next 6 January is in 2026.
        Assert.Equal(new[] { 2026 }, Occurrences("FREQ=YEARLY;BYMONTH=1;BYMONTHDAY=6", start, new DateTime(2025, 2, 1), new DateTime(2026, 12, 31)).Select(date => date.Year));
        // The 7 January occurrence is returned although its 09:00 start is before the range's
        // 09:30 start.
        Assert.Equal(new[] { 7 }, Occurrences("FREQ=DAILY", start, new DateTime(2025, 1, 7, 9, 30, 0), new DateTime(2025, 1, 7, 23, 0, 0)).Select(date => date.Day));
    }
}
