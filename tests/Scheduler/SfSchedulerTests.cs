using System.Collections.ObjectModel;
using Example;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Scheduler;
using static Example.SchedulerSample;

namespace Tests;

/// <summary>The jobs of SfScheduler, through the control as a host app uses it, and the rules they rest on.</summary>
public class SfSchedulerTests
{
    /// <summary>A Wednesday; its week runs from Sunday the 9th to Saturday the 15th.</summary>
    private static readonly DateTime Wednesday = new DateTime(2025, 3, 12);

    private static SchedulerAppointment A(string subject, DateTime start, double hours, bool isAllDay = false) =>
        new SchedulerAppointment { Subject = subject, StartTime = start, EndTime = start.AddHours(hours), IsAllDay = isAllDay };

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

        public int GetHashCode((double, double, double) obj) => 0;
    }

    private static List<Rect> Rects(SfScheduler scheduler, SchedulerAppointment appointment)
    {
        Slots<DayAppointmentsView>(scheduler).CanSelectAppointment(appointment, out List<Rect>? rects);
        return rects ?? new List<Rect>();
    }

    [Fact]
    public void ShowsTheDatesOfTheViewWithTheRulerSlotsHeaderAndToday()
    {
        SfScheduler scheduler = Show(SchedulerView.Week);
        Assert.Equal(Enumerable.Range(9, 7).Select(day => new DateTime(2025, 3, day)), scheduler.VisibleDates);
        Assert.Equal(new Rect(50, 0, 750 / 7d, 50), Part<DayHeaderView>(scheduler).GetDateRect(0));
        Assert.Equal(1200, Slots(scheduler).Height);
        Assert.Equal(400, Scroll(scheduler).ScrollY);
        var (canvas, recorder) = RecordingCanvas.Create();
        Slots<DayView>(scheduler).Draw(canvas, new RectF(0, 0, 800, 1200));
        Assert.Equal(23, recorder.Calls.Count(call => call.Name == "DrawString"));
        Assert.Equal(23 + 8, recorder.Calls.Count(call => call.Name == "DrawLine"));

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
        SchedulerAppointment design = A("Design", Wednesday.AddHours(10), 2), review = A("Review", Wednesday.AddHours(11), 2), late = A("Late", Wednesday.AddHours(12.5), 1);
        SchedulerAppointment trip = A("Trip", Wednesday, 48, true), night = A("Night", Wednesday.AddHours(22), 8);
        SchedulerAppointment daily = A("Standup", Wednesday.AddDays(-30).AddHours(9), 0.5);
        daily.RecurrenceRule = "FREQ=DAILY";
        SchedulerAppointment call = A("Call", Wednesday.AddHours(9), 1);
        call.StartTimeZone = call.EndTimeZone = TimeZoneInfo.CreateCustomTimeZone("UTC-05", TimeSpan.FromHours(-5), "UTC-05", "UTC-05");
        var scheduler = new SfScheduler { View = SchedulerView.Week, DisplayDate = Wednesday, TimeZone = TimeZoneInfo.Utc, AppointmentsSource = new[] { design, review, late, trip, night, daily, call } };
        Host.Show(scheduler, 800, 600);
        double cell = 750 / 7d;
        Assert.Equal(new Rect(3 * cell, 500, (cell / 2) - 1, 99), Rects(scheduler, design).Single());
        Assert.Equal(new Rect(3.5 * cell, 550, (cell / 2) - 1, 99), Rects(scheduler, review).Single());
        Assert.Equal(new Rect(3 * cell, 625, (cell / 2) - 1, 49), Rects(scheduler, late).Single());
        Assert.Equal(new Rect(3 * cell, 700, cell - 1, 49), Rects(scheduler, call).Single());
        Assert.Equal(new[] { Wednesday.AddHours(14) }, new[] { call.ActualStartTime });
        Assert.Equal(7, scheduler.GetVisibleAppointments(scheduler.VisibleDates[0], scheduler.VisibleDates[6]).Count(appointment => appointment.Subject == "Standup"));
        AllDayAppointmentsLayout allDay = Part<AllDayAppointmentsLayout>(scheduler);
        Assert.Equal((2 * cell) - 4, allDay.GetAppointmentRects(trip).Single().Width, 3);
        Assert.Single(allDay.GetAppointmentRects(night));
        Assert.Empty(Rects(scheduler, trip).Concat(Rects(scheduler, night)));
    }

    [Fact]
    public void TapsDoubleTapsAndLongPressesRaiseTheirEventsAndCommandsAndSelect()
    {
        SchedulerAppointment design = A("Design", Wednesday.AddHours(10), 1), review = A("Review", Wednesday.AddHours(17), 1);
        SfScheduler scheduler = Show(SchedulerView.Week, design, review);
        var events = new List<string>();
        scheduler.Tapped += (s, e) => events.Add($"tap {e.Element} {e.Date:dd HH} {e.Appointments?.Count()}");
        scheduler.DoubleTapped += (s, e) => events.Add($"double {e.Element} {e.Date:dd HH}");
        scheduler.LongPressed += (s, e) => events.Add($"long {e.Element} {e.Date:dd HH}");
        scheduler.TappedCommand = new Command(e => events.Add($"command {((SchedulerTappedEventArgs)e!).Element}"));
        Tap(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddHours(14)));
        Tap(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddHours(15)), 2);
        LongPress(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddHours(16)));
        Assert.Equal(Wednesday.AddHours(15), scheduler.SelectedDate);
        Tap(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddHours(10)));
        Assert.Equal(new[] { "tap SchedulerCell 12 14 ", "command SchedulerCell", "double SchedulerCell 12 15", "long SchedulerCell 12 16", "tap Appointment 12 10 1", "command Appointment" }, events);
        Assert.Same(design, scheduler.SelectedAppointment);
        Assert.Equal(Rects(scheduler, design), Slots<SelectionView>(scheduler).GetSelectedAppointmentRects());

        scheduler.SelectedAppointment = review;
        Host.Run();
        Assert.Equal(Rects(scheduler, review), Slots<SelectionView>(scheduler).GetSelectedAppointmentRects());
        Assert.True(Scroll(scheduler).ScrollY + Scroll(scheduler).Height >= 900);
        scheduler.SelectedDate = Wednesday.AddHours(20);
        var (canvas, recorder) = RecordingCanvas.Create();
        Slots<SelectionView>(scheduler).Draw(canvas, new RectF(0, 0, 750, 1200));
        Assert.InRange(((PathF)recorder.Calls.Single(call => call.Name == "DrawPath").Args[0]!).Bounds.Top, 1000, 1002);
    }

    [Fact]
    public void TappingAViewHeaderDateOrTheWeekNumberRaisesTappedAndMayShowTheDay()
    {
        SfScheduler scheduler = Show(SchedulerView.Week);
        scheduler.ShowWeekNumber = true;
        var taps = new List<string>();
        scheduler.Tapped += (s, e) => taps.Add($"{e.Element} {e.Date:dd} {e.WeekNumber}");
        DayHeaderView header = Part<DayHeaderView>(scheduler);
        Tap(Control(scheduler), header.WeekNumberRect.Center);
        Tap(Control(scheduler), header.GetDateRect(5).Center);
        Assert.Equal(SchedulerView.Week, scheduler.View);
        scheduler.AllowViewNavigation = true;
        Tap(Control(scheduler), header.GetDateRect(5).Center);
        Assert.Equal(new[] { "WeekNumber 09 11", "ViewHeader 14 -1", "ViewHeader 14 -1" }, taps);
        Assert.Equal(SchedulerView.Day, scheduler.View);
        Assert.Equal(new[] { new DateTime(2025, 3, 14) }, scheduler.VisibleDates);
    }

    [Fact]
    public void TheAllDayPanelExpandsAndCollapsesWhenMoreRowsStandThanFit()
    {
        SfScheduler scheduler = Show(SchedulerView.Week, A("One", Wednesday, 24, true), A("Two", Wednesday, 24, true), A("Three", Wednesday, 24, true), A("Four", Wednesday, 24, true));
        AllDayAppointmentsLayout allDay = Part<AllDayAppointmentsLayout>(scheduler);
        Assert.True(allDay.IsExpandable());
        Assert.Equal(68, allDay.Height);
        Point expander = new Point(25, allDay.Y + allDay.Height - 5);
        Tap(Control(scheduler), expander);
        Host.Run();
        Assert.True(allDay.IsExpaned());
        Assert.Equal(92, allDay.Height);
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
        scheduler.SelectedDate = new DateTime(2025, 3, 14, 23, 0, 0);
        Assert.True(Key(scheduler, KeyboardKey.Up));
        Assert.Equal(new DateTime(2025, 3, 14, 22, 0, 0), scheduler.SelectedDate);
        Key(scheduler, KeyboardKey.Right);
        Assert.Equal(new DateTime(2025, 3, 17, 22, 0, 0), scheduler.SelectedDate);
        Assert.Equal(new DateTime(2025, 3, 17), scheduler.VisibleDates[0]);
        Key(scheduler, KeyboardKey.Left);
        Assert.Equal(new DateTime(2025, 3, 14, 22, 0, 0), scheduler.SelectedDate);
        Assert.Equal(new DateTime(2025, 3, 10), scheduler.VisibleDates[0]);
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
        daysView.TimeRegions.Add(new SchedulerTimeRegion { StartTime = Wednesday.AddHours(12), EndTime = Wednesday.AddHours(13), RecurrenceRule = "FREQ=DAILY;COUNT=3", Text = "Lunch", EnablePointerInteraction = false, Background = new SolidColorBrush(Colors.Gray) });
        var scheduler = new SfScheduler { View = SchedulerView.Week, DisplayDate = Wednesday, DaysView = daysView };
        Host.Show(scheduler, 800, 600);
        var (canvas, recorder) = RecordingCanvas.Create();
        Slots<DayView>(scheduler).Draw(canvas, new RectF(0, 0, 800, 1200));
        Assert.Equal(3, recorder.Calls.Count(call => call.Name == "FillRectangle" && Equals(call.Fill, Colors.Gray)));
        Assert.Equal(3, recorder.Calls.Count(call => call.Name == "DrawString" && (string)call.Args[0]! == "Lunch"));
        int taps = 0;
        scheduler.Tapped += (s, e) => taps++;
        Tap(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddDays(2).AddHours(12)));
        Tap(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddDays(3).AddHours(12)));
        Assert.Equal(1, taps);
        Assert.Equal(Wednesday.AddDays(3).AddHours(12), scheduler.SelectedDate);
    }

    [Fact]
    public void TheCurrentTimeShowsOnTodayAndTheDisplayDateScrollsItsTimeIntoView()
    {
        var scheduler = new SfScheduler { View = SchedulerView.Day, DisplayDate = DateTime.Now.Date.AddHours(6) };
        Host.Show(scheduler, 800, 600);
        DateTime now = DateTime.Now;
        RectF line = Slots<CurrentTimeIndicatorView>(scheduler).GetIndicatorLine()!.Value;
        Assert.Equal(now.TimeOfDay.TotalHours * 50, line.Y, 1d);
        Assert.Equal(new RectF(50, line.Y, 750, 0), line);
        Assert.Equal(300, Scroll(scheduler).ScrollY);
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
        Assert.Equal((3 * 750 / 7d, 750d, 50d), (hover.X, hover.Y, hover.Height), new Tolerance());
        Hover(Slots(scheduler), Point.Zero, PointerActions.Exited);
        Assert.Empty(Slots<SchedulerMouseHoverView>(scheduler).GetHoverRects());
        Hover(Control(scheduler), Part<DayHeaderView>(scheduler).GetDateRect(6).Center);
        Assert.Equal(Part<DayHeaderView>(scheduler).GetDateRect(6), Part<SchedulerMouseHoverView>(scheduler).GetHoverRects().Single());
    }

    [Fact]
    public void MappedObjectsShowTheirRemindersComeDueAndDisabledOrOutOfRangeSlotsRefuseSelection()
    {
        DateTime start = DateTime.Now.AddMinutes(5);
        var meeting = new Meeting { Title = "Budget", From = start, To = start.AddHours(1), Alerts = { new MeetingAlert { Before = TimeSpan.FromMinutes(10) } } };
        var scheduler = new SfScheduler { View = SchedulerView.Day, DisplayDate = start, AppointmentsSource = new[] { meeting }, AppointmentMapping = MeetingMapping, EnableReminder = true };
        var alerts = new List<string>();
        scheduler.ReminderAlertOpening += (s, e) => alerts.AddRange(e.Reminders.Select(reminder => ((Meeting)reminder.Appointment!.DataItem!).Title));
        Host.Show(scheduler, 800, 600);
        Assert.Equal(new[] { "Budget" }, alerts);
        SchedulerAppointment appointment = ((IAppointmentViewInfo)scheduler).GetAppointments().Single();
        Assert.Equal(("Budget", start), (appointment.Subject, appointment.ActualStartTime));

        scheduler.View = SchedulerView.Week;
        scheduler.DisplayDate = Wednesday.AddHours(8);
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
        application.Resources["SfSchedulerNormalTodayHighlightBrush"] = new SolidColorBrush(Colors.DarkOrange);
        application.Resources["SfSchedulerNormalTodayTextFontSize"] = 18d;
        SchedulerAppointment design = A("Design", Wednesday.AddHours(10), 1);
        SfScheduler scheduler = Show(SchedulerView.Week, design);
        Assert.Equal(Colors.DarkOrange, ((SolidColorBrush)scheduler.TodayHighlightBrush).Color);
        Assert.Equal(18, scheduler.TodayTextStyle.FontSize);
        scheduler.FlowDirection = FlowDirection.RightToLeft;
        Host.Run();
        double cell = 750 / 7d;
        Assert.Equal(new Rect(6 * cell, 0, cell, 50), Part<DayHeaderView>(scheduler).GetDateRect(0));
        Assert.Equal(new Rect(3 * cell, 500, cell - 1, 49), Rects(scheduler, design).Single());
        Tap(Slots(scheduler), SlotPoint(scheduler, Wednesday.AddDays(-3).AddHours(14)));
        Assert.Equal(Wednesday.AddDays(-3).AddHours(14), scheduler.SelectedDate);
        var (canvas, recorder) = RecordingCanvas.Create();
        Slots<DayView>(scheduler).Draw(canvas, new RectF(0, 0, 800, 1200));
        Assert.All(recorder.Calls.Where(call => call.Name == "DrawString"), call => Assert.Equal(750f, (float)call.Args[1]!));
    }

    [Fact]
    public void VisibleDatesFollowTheFirstDayNonWorkingDaysNumberOfDaysAndTheDateRange()
    {
        var scheduler = new SfScheduler { View = SchedulerView.Week, DisplayDate = Wednesday, FirstDayOfWeek = DayOfWeek.Monday };
        Assert.Equal(new DateTime(2025, 3, 10), scheduler.VisibleDates[0]);
        scheduler.DaysView.NonWorkingDays = SchedulerWeekDays.Friday | SchedulerWeekDays.Saturday;
        scheduler.View = SchedulerView.WorkWeek;
        Assert.Equal(new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Sunday }, scheduler.VisibleDates.Select(date => date.DayOfWeek));
        scheduler.View = SchedulerView.Day;
        scheduler.DaysView.NumberOfVisibleDays = 3;
        Assert.Equal(new[] { 12, 13, 14 }, scheduler.VisibleDates.Select(date => date.Day));
        scheduler.Forward();
        Assert.Equal(new[] { 15, 16, 17 }, scheduler.VisibleDates.Select(date => date.Day));
        scheduler.MaximumDateTime = new DateTime(2025, 3, 17);
        scheduler.Forward();
        Assert.Equal(15, scheduler.VisibleDates[0].Day);
        scheduler.MinimumDateTime = new DateTime(2025, 3, 15);
        scheduler.Backward();
        Assert.Equal(15, scheduler.VisibleDates[0].Day);
    }

    [Fact]
    public void RecurrenceRulesGiveTheirOccurrencesWithinTheRange()
    {
        List<DateTime> Occurrences(string rule, DateTime start, DateTime from, DateTime to) => SchedulerRecurrenceManager.GetDateTimeOccurrences(rule, start, from, to, start.AddHours(1), DayOfWeek.Sunday)!;
        DateTime start = new DateTime(2025, 1, 6, 9, 0, 0);
        Assert.Equal(new[] { 6, 8, 13, 15 }, Occurrences("FREQ=WEEKLY;BYDAY=MO,WE", start, start, new DateTime(2025, 1, 16)).Select(date => date.Day));
        Assert.Equal(new[] { 6, 16 }, Occurrences("FREQ=DAILY;INTERVAL=10;COUNT=2", start, start, new DateTime(2025, 12, 31)).Select(date => date.Day));
        Assert.Equal(new[] { 6, 7 }, Occurrences("FREQ=DAILY;UNTIL=20250107", start, start, new DateTime(2025, 1, 31)).Select(date => date.Day));
        Assert.Equal(new[] { new DateTime(2025, 2, 25, 9, 0, 0), new DateTime(2025, 3, 25, 9, 0, 0) }, Occurrences("FREQ=MONTHLY;BYDAY=TU;BYSETPOS=-1", start, new DateTime(2025, 2, 1), new DateTime(2025, 3, 31)));
        Assert.Equal(new[] { 2026 }, Occurrences("FREQ=YEARLY;BYMONTH=1;BYMONTHDAY=6", start, new DateTime(2025, 2, 1), new DateTime(2026, 12, 31)).Select(date => date.Year));
        Assert.Equal(new[] { 7 }, Occurrences("FREQ=DAILY", start, new DateTime(2025, 1, 7, 9, 30, 0), new DateTime(2025, 1, 7, 23, 0, 0)).Select(date => date.Day));
    }
}
