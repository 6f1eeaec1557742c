/*
 * Drives the timeline views of SfScheduler through a hosted 800 × 600 control and checks layout,
 * drawing, input and navigation against pixel positions worked out by hand. Helpers build
 * appointments and show a configured scheduler. Further helpers pull the scroll view, body and
 * header children out of the visual tree, turn a time into a point, and read back appointment
 * rectangles or drawn strings from a recording canvas. After changing a property, a test calls
 * Host.Run before asserting so the change takes effect. Most of the geometry assumes 50 px hour
 * slots from 08:00 to 18:00, 500 px a day, and 50 px rows.
 */
using System.Collections.ObjectModel;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Scheduler;
using static Example.SchedulerSample;

namespace Tests;

/// <summary>The jobs of the timeline views of SfScheduler, through the control as a host app uses it, and the rules they rest on.</summary>
public class SfSchedulerTimelineTests
{
    /// <summary>A Wednesday; its week runs from Sunday the 9th to Saturday the 15th.</summary>
    private static readonly DateTime Wednesday = new DateTime(2025, 3, 12);

    /// <summary>
    /// Builds an appointment lasting the given number of hours. With no resource ids, ResourceIds
    /// stays null rather than empty, so the appointment belongs to no resource row.
    /// </summary>
    private static SchedulerAppointment A(string subject, DateTime start, double hours, params object[] resourceIds) =>
        new SchedulerAppointment { Subject = subject, StartTime = start, EndTime = start.AddHours(hours), ResourceIds = resourceIds.Length == 0 ? null : new ObservableCollection<object>(resourceIds) };

    /// <summary>Shows a timeline view of Wednesday's dates from 08:00 to 18:00, slots of an hour 50 px wide (ten a day, 500 px).</summary>
    private static SfScheduler Show(SchedulerView view, params SchedulerAppointment[] appointments)
    {
        // TimeZone is UTC, so appointment times without their own zone are placed as given.
        // DisplayDate at 08:00 on Wednesday is what makes the first scroll position 3 days × 500 =
        // 1500.
        var scheduler = new SfScheduler { View = view, TimelineView = new SchedulerTimelineView { StartHour = 8, EndHour = 18 }, DisplayDate = Wednesday.AddHours(8), TimeZone = TimeZoneInfo.Utc, AppointmentsSource = new ObservableCollection<SchedulerAppointment>(appointments) };
        // Every bound asserted later depends on this 800 × 600 size.
        Host.Show(scheduler, 800, 600);
        return scheduler;
    }

    /// <summary>
    /// The cast throws if the current view is not laid out by the timeline control.
    /// </summary>
    private static TimelineViewControl Timeline(SfScheduler scheduler) => (TimelineViewControl)scheduler.SchedulerLayout!;

    /// <summary>
    /// The timeline control holds several scroll views. The body is the only one whose content is a
    /// TimelineViewLayout, and Single throws if there is not exactly one.
    /// </summary>
    private static ScrollView Scroll(SfScheduler scheduler) => Timeline(scheduler).Children.OfType<ScrollView>().Single(view => view.Content is TimelineViewLayout);

    private static TimelineViewLayout Body(SfScheduler scheduler) => (TimelineViewLayout)Scroll(scheduler).Content!;

    /// <summary>
    /// Returns the first body child of type T, such as the appointment layer, the slots, the
    /// selection, the hover or the current-time indicator.
    /// </summary>
    private static T Body<T>(SfScheduler scheduler) => Body(scheduler).Children.OfType<T>().First();

    /// <summary>
    /// The date header and the resource header each sit as the content of their own scroll view.
    /// Single demands exactly one such content of type T.
    /// </summary>
    private static T Header<T>(SfScheduler scheduler) => Timeline(scheduler).Children.OfType<ScrollView>().Select(view => view.Content).OfType<T>().Single();

    /// <summary>Gets a point in the slot of a time, worked out by hand: 500 px a day, 50 px an hour from 08:00, 50 px rows.</summary>
    private static Point At(DateTime time, double y = 475) => new Point(((time.Date - Wednesday.AddDays(-3)).TotalDays * 500) + ((time.TimeOfDay.TotalHours - 8) * 50) + 25, y);

    /// <summary>
    /// Asking whether the appointment can be selected also yields the rectangles it occupies. An
    /// appointment that is not laid out gives an empty list, so a caller's Single fails on it.
    /// </summary>
    private static List<Rect> Rects(SfScheduler scheduler, SchedulerAppointment appointment) =>
        Body<DayAppointmentsView>(scheduler).CanSelectAppointment(appointment, out List<Rect>? rects) ? rects! : new List<Rect>();

    /// <summary>
    /// Draws the view on a recording canvas at its own size and returns the first argument of each
    /// DrawString call, in drawing order.
    /// </summary>
    private static List<string> Strings(Syncfusion.Maui.Core.SfView view)
    {
        var (canvas, recorder) = RecordingCanvas.Create();
        view.Draw(canvas, new RectF(0, 0, (float)view.Width, (float)view.Height));
        return recorder.Calls.Where(call => call.Name == "DrawString").Select(call => (string)call.Args[0]!).ToList();
    }

    /// <summary>
    /// Sends the key straight to the body's single keyboard listener, without going through focus.
    /// </summary>
    private static void Key(SfScheduler scheduler, KeyboardKey key) => Body(scheduler).GetListeners<IKeyboardListener>().Single().OnKeyDown(new KeyEventArgs(key));

    /// <summary>
    /// The week runs Sunday 9 to Saturday 15: 7 days × 10 slots × 50 px = 3500 px of timeline.
    /// </summary>
    [Fact]
    public void EachTimelineViewShowsItsDatesOverTheTimeRulerAndItsSlots()
    {
        SfScheduler scheduler = Show(SchedulerView.TimelineWeek);
        Assert.Equal(Enumerable.Range(9, 7).Select(day => new DateTime(2025, 3, day)), scheduler.VisibleDates);
        // Ten slots come from 08:00–18:00 in hours, 50 px each, so 7 × 500 = 3500. The body is 500
        // high.
        Assert.Equal((10, 50d, 3500d, 500d), (Body(scheduler).TimeSlotCount, Body(scheduler).SlotWidth, Body(scheduler).TotalTimelineWidth, Body(scheduler).Height));
        Assert.Equal(new Rect(0, 0, 800, 50), ((View)Header<TimelineHeaderView>(scheduler).Parent!).Bounds);
        Assert.Equal(new Rect(0, 50, 800, 500), Scroll(scheduler).Bounds);
        // 1500 is Wednesday's offset (3 days × 500) at its 08:00 start.
        Assert.Equal(1500, Scroll(scheduler).ScrollX);
        // Date index 3 is Wednesday, at x 1500 and 500 wide. The date row takes the upper 25 px of
        // the 50 px header.
        Assert.Equal(new Rect(1500, 0, 500, 25), Header<TimelineHeaderView>(scheduler).GetDateRect(3));
        List<string> texts = Strings(Header<TimelineHeaderView>(scheduler));
        // Each day has ten ruler labels, 08:00 up to 17:00, so texts[9] is the first day's last
        // label and 18:00 is never drawn.
        Assert.Equal(new[] { "08:00", "09:00", "17:00" }, new[] { texts[0], texts[1], texts[9] });
        // 7 days × 10 labels = 70 time texts.
        Assert.Equal(70, texts.Count(text => text.Length == 5 && text[2] == ':'));
        // Only Wednesday and Thursday get a date label. These are the days inside the 800 px
        // viewport from scroll 1500 to 2300, since Wednesday spans 1500–2000 and Thursday
        // 2000–2500. Labels are formatted with the current UI culture.
        Assert.Equal(new[] { Wednesday, Wednesday.AddDays(1) }.Select(date => date.ToString("dddd, d MMMM", System.Globalization.CultureInfo.CurrentUICulture)), texts.Where(text => text.Length > 5));

        scheduler.View = SchedulerView.TimelineWorkWeek;
        Host.Run();
        // The work week drops Sunday and Saturday, leaving the 10th to the 14th.
        Assert.Equal(Enumerable.Range(10, 5).Select(day => new DateTime(2025, 3, day)), scheduler.VisibleDates);
        scheduler.View = SchedulerView.TimelineDay;
        Host.Run();
        Assert.Equal(new[] { Wednesday }, scheduler.VisibleDates);
        Assert.Equal(500, Body(scheduler).TotalTimelineWidth);
        scheduler.View = SchedulerView.TimelineMonth;
        Host.Run();
        // March has 31 days, with one 50 px slot per day: 31 × 50 = 1550.
        Assert.Equal((31, 1, 1550d), (scheduler.VisibleDates.Count, Body(scheduler).TimeSlotCount, Body(scheduler).TotalTimelineWidth));
        // The first drawn strings are the day name and number of 1 March, a Saturday.
        Assert.Equal(new[] { "Sat", "1" }, Strings(Header<TimelineHeaderView>(scheduler)).Take(2));
    }

    [Fact]
    public void AppointmentsStackInRowsAlongTheTimeAxisAndTheCurrentTimeIsALineDownTheSlots()
    {
        SchedulerAppointment early = A("Early", Wednesday.AddHours(6), 3), design = A("Design", Wednesday.AddHours(10), 2), review = A("Review", Wednesday.AddHours(11), 2);
        SchedulerAppointment trip = A("Trip", Wednesday.AddDays(1), 24), shift = A("Shift", Wednesday.AddDays(1).AddHours(16), 18), call = A("Call", Wednesday.AddHours(9), 1), standup = A("Standup", Wednesday.AddDays(-30).AddHours(9), 0.5);
        trip.IsAllDay = true;
        standup.RecurrenceRule = "FREQ=DAILY";
        call.StartTimeZone = call.EndTimeZone = TimeZoneInfo.CreateCustomTimeZone("UTC-05", TimeSpan.FromHours(-5), "UTC-05", "UTC-05");
        SfScheduler scheduler = Show(SchedulerView.TimelineWeek, early, design, review, trip, shift, call, standup);
        // Early runs 06:00–09:00 but is clipped to the 08:00 start, so only the first slot at 1500
        // is used. Rectangles are one pixel short of the slot on width and height.
        Assert.Equal(new Rect(1500, 0, 49, 49), Rects(scheduler, early).Single());
        // 10:00 is 1500 + 2 × 50 = 1600, and two hours make 100 − 1 = 99.
        Assert.Equal(new Rect(1600, 0, 99, 49), Rects(scheduler, design).Single());
        // Review overlaps Design from 11:00, so it drops to the second row at y 50, at 1500 + 3 ×
        // 50 = 1650.
        Assert.Equal(new Rect(1650, 50, 99, 49), Rects(scheduler, review).Single());
        // 09:00 at UTC−05 is 14:00 UTC, the scheduler's zone, so x = 1500 + 6 × 50 = 1800.
        Assert.Equal(new Rect(1800, 0, 49, 49), Rects(scheduler, call).Single());
        // The all-day Trip fills Thursday's whole 500 px from 2000.
        Assert.Equal(new Rect(2000, 0, 499, 49), Rects(scheduler, trip).Single());
        // Shift runs Thursday 16:00 to Friday 10:00. It shows Thursday 16–18 (2400–2500) and
        // Friday 08–10 (2500–2600) as one 200 px rectangle. It sits in row 50 because Trip holds
        // row 0 on Thursday.
        Assert.Equal(new Rect(2400, 50, 199, 49), Rects(scheduler, shift).Single());
        // The daily recurrence starting a month earlier yields one occurrence on each of the seven
        // visible days, each drawn as one rectangle.
        Assert.Equal(7, scheduler.GetVisibleAppointments(scheduler.VisibleDates[0], scheduler.VisibleDates[6]).Count(appointment => Rects(scheduler, appointment).Count == 1 && appointment.Subject == "Standup"));

        // This scheduler keeps its default hours and zone and shows today, so the indicator's x is
        // the current hour count × 50 within a 1 px tolerance.
        var today = new SfScheduler { View = SchedulerView.TimelineDay, DisplayDate = DateTime.Now };
        Host.Show(today, 800, 600);
        CurrentTimeIndicatorView indicator = Body<CurrentTimeIndicatorView>(today);
        RectF line = indicator.GetIndicatorLine()!.Value;
        Assert.Equal(DateTime.Now.TimeOfDay.TotalHours * 50, line.X + indicator.X, 1d);
        // The indicator is a zero-width line down the full 500 px body height.
        Assert.Equal((0f, 500f), (line.Width, line.Height));
    }

    [Fact]
    public void TimeRegionsAreDrawnAcrossTheirTimeAndTapsInBlockedOnesSelectNothing()
    {
        var timelineView = new SchedulerTimelineView { StartHour = 8, EndHour = 18 };
        // COUNT=3 with a daily rule gives blocked lunches on Wednesday, Thursday and Friday only.
        timelineView.TimeRegions.Add(new SchedulerTimeRegion { StartTime = Wednesday.AddHours(12), EndTime = Wednesday.AddHours(13), RecurrenceRule = "FREQ=DAILY;COUNT=3", Text = "Lunch", EnablePointerInteraction = false, Background = new SolidColorBrush(Colors.Gray) });
        var scheduler = new SfScheduler { View = SchedulerView.TimelineWeek, TimelineView = timelineView, DisplayDate = Wednesday.AddHours(8) };
        Host.Show(scheduler, 800, 600);
        TimelineView slots = Body<TimelineView>(scheduler);
        var (canvas, recorder) = RecordingCanvas.Create();
        slots.Draw(canvas, new RectF(0, 0, (float)slots.Width, (float)slots.Height));
        List<object?[]> fills = recorder.Calls.Where(call => call.Name == "FillRectangle" && Equals(call.Fill, Colors.Gray)).Select(call => call.Args).ToList();
        // Wednesday 12:00 is 1500 + 4 × 50 = 1700. The slots view's X is subtracted because it
        // draws in its own coordinates. The fill is one slot wide and the full body height.
        Assert.Equal(new object[] { 1700f - (float)slots.X, 0f, 50f, 500f }, fills[0]);
        // One fill for each of the three occurrences.
        Assert.Equal(3, fills.Count);
        Assert.Equal(3, recorder.Calls.Count(call => call.Name == "DrawString" && (string)call.Args[0]! == "Lunch"));
        int taps = 0;
        scheduler.Tapped += (s, e) => taps++;
        // At gives x = 3 × 500 + 4 × 50 + 25 = 1725 and y 475, the centre of the blocked slot, so
        // no event is raised.
        Tap(Body(scheduler), At(Wednesday.AddHours(12)));
        // Saturday is past the third occurrence, so this tap is the only one counted and it
        // selects its slot.
        Tap(Body(scheduler), At(Wednesday.AddDays(3).AddHours(12)));
        Assert.Equal((1, (DateTime?)Wednesday.AddDays(3).AddHours(12)), (taps, scheduler.SelectedDate));
    }

    /// <summary>
    /// A region added after the view is shown must be drawn and must refuse taps once Host.Run lets
    /// the change settle.
    /// </summary>
    [Fact]
    public void ATimeRegionAddedWhileATimelineViewShowsIsDrawnAndRefusesTaps()
    {
        SfScheduler scheduler = Show(SchedulerView.TimelineWeek);
        int taps = 0;
        scheduler.Tapped += (s, e) => taps++;
        scheduler.TimelineView.TimeRegions.Add(new SchedulerTimeRegion { StartTime = Wednesday.AddHours(12), EndTime = Wednesday.AddHours(13), EnablePointerInteraction = false, Background = new SolidColorBrush(Colors.Gray) });
        Host.Run();
        TimelineView slots = Body<TimelineView>(scheduler);
        var (canvas, recorder) = RecordingCanvas.Create();
        slots.Draw(canvas, new RectF(0, 0, (float)slots.Width, (float)slots.Height));
        Tap(Body(scheduler), At(Wednesday.AddHours(12)));

        Assert.Single(recorder.Calls, call => call.Name == "FillRectangle" && Equals(call.Fill, Colors.Gray));
        // The refused tap neither raises Tapped nor sets a selection, so SelectedDate stays null.
        Assert.Equal((0, (DateTime?)null), (taps, scheduler.SelectedDate));
    }

    [Fact]
    public void TapsDoubleTapsLongPressesAndHeaderTapsRaiseTheirEventsAndSelect()
    {
        SchedulerAppointment design = A("Design", Wednesday.AddHours(10), 2);
        SfScheduler scheduler = Show(SchedulerView.TimelineWeek, design);
        var events = new List<string>();
        scheduler.Tapped += (s, e) => events.Add($"tap {e.Element} {e.Date:dd HH} {e.Appointments?.Count()}");
        scheduler.DoubleTapped += (s, e) => events.Add($"double {e.Element} {e.Date:dd HH}");
        scheduler.LongPressed += (s, e) => events.Add($"long {e.Element} {e.Date:dd HH}");
        // An empty slot has no appointments, so the Count in the event text prints empty, leaving
        // a trailing space.
        Tap(Body(scheduler), At(Wednesday.AddHours(14)));
        // The trailing 2 makes a double tap. It selects 15:00, and the later long press at 16:00
        // does not move the selection.
        Tap(Body(scheduler), At(Wednesday.AddHours(15)), 2);
        LongPress(Body(scheduler), At(Wednesday.AddHours(16)));
        Assert.Equal(Wednesday.AddHours(15), scheduler.SelectedDate);
        var (canvas, recorder) = RecordingCanvas.Create();
        SelectionView selection = Body<SelectionView>(scheduler);
        selection.Draw(canvas, new RectF(0, 0, (float)selection.Width, (float)selection.Height));
        // The selection path starts at Wednesday 15:00, 1500 + 7 × 50 = 1850, taken relative to
        // the selection view, with a 2 px tolerance.
        Assert.Equal(1850 - selection.X, ((PathF)recorder.Calls.Single(call => call.Name == "DrawPath").Args[0]!).Bounds.Left, 2d);
        // y 25 lies in the first row, where Design sits at 10:00, so the tap hits the appointment
        // rather than the cell.
        Tap(Body(scheduler), At(Wednesday.AddHours(10), 25));
        Assert.Same(design, scheduler.SelectedAppointment);
        Assert.Equal(Rects(scheduler, design), selection.GetSelectedAppointmentRects());
        // Header x 300 plus scroll 1500 is 1800, inside Wednesday's date rect of 1500–2000. A
        // header tap reports the date at 00:00.
        Tap(Timeline(scheduler), new Point(300, 10));
        Assert.Equal(new[] { "tap SchedulerCell 12 14 ", "double SchedulerCell 12 15", "long SchedulerCell 12 16", "tap Appointment 12 10 1", "tap ViewHeader 12 00 " }, events);
        scheduler.AllowViewNavigation = true;
        // x 750 + 1500 = 2250 lies in Thursday. With navigation allowed, the tap switches to the
        // day view on that date.
        Tap(Timeline(scheduler), new Point(750, 10));
        Assert.Equal((SchedulerView.TimelineDay, Wednesday.AddDays(1)), (scheduler.View, scheduler.VisibleDates.Single()));
    }

    [Fact]
    public void ArrowKeysMoveTheSelectionBySlotsPastWhatCantBeSelectedAndMinimumMaximumAndDisabledDatesRefuseTaps()
    {
        var timelineView = new SchedulerTimelineView { StartHour = 8, EndHour = 18 };
        timelineView.TimeRegions.Add(new SchedulerTimeRegion { StartTime = Wednesday.AddHours(12), EndTime = Wednesday.AddHours(13), EnablePointerInteraction = false });
        // The predicate rules out Thursday. DisplayDate is midnight, but At still works because it
        // counts from the 08:00 start of each day.
        var scheduler = new SfScheduler { View = SchedulerView.TimelineWeek, TimelineView = timelineView, DisplayDate = Wednesday, SelectableDayPredicate = date => date.DayOfWeek != DayOfWeek.Thursday };
        Host.Show(scheduler, 800, 600);
        scheduler.SelectedDate = Wednesday.AddHours(11);
        // Right from 11:00 skips the blocked 12:00 slot and lands on 13:00.
        Key(scheduler, KeyboardKey.Right);
        Assert.Equal(Wednesday.AddHours(13), scheduler.SelectedDate);
        scheduler.SelectedDate = Wednesday.AddHours(17);
        // 17:00 is the day's last slot. Right wraps to the next day's 08:00, and because Thursday
        // is not selectable it goes on to Friday.
        Key(scheduler, KeyboardKey.Right);
        Assert.Equal(Wednesday.AddDays(2).AddHours(8), scheduler.SelectedDate);
        // Left from Friday 08:00 steps back over Thursday to Wednesday's last slot.
        Key(scheduler, KeyboardKey.Left);
        Assert.Equal(Wednesday.AddHours(17), scheduler.SelectedDate);
        scheduler.SelectedDate = Wednesday.AddDays(3).AddHours(17);
        // Right from Saturday 17:00 leaves the week. The view moves to the next week and the
        // selection lands on its first slot, Sunday the 16th at 08:00.
        Key(scheduler, KeyboardKey.Right);
        Assert.Equal(((DateTime?)Wednesday.AddDays(4).AddHours(8), Wednesday.AddDays(4)), (scheduler.SelectedDate, scheduler.VisibleDates[0]));

        scheduler.DisplayDate = Wednesday;
        scheduler.MinimumDateTime = Wednesday.AddHours(10);
        scheduler.MaximumDateTime = Wednesday.AddDays(2).AddHours(12);
        Host.Run();
        scheduler.SelectedDate = null;
        // Wednesday 09:00 is before the minimum and Thursday is not selectable. Friday's 12:00
        // slot, which starts at the maximum itself, is refused too.
        foreach (DateTime time in new[] { Wednesday.AddHours(9), Wednesday.AddDays(1).AddHours(9), Wednesday.AddDays(2).AddHours(12) })
        {
            Tap(Body(scheduler), At(time));
        }

        Assert.Null(scheduler.SelectedDate);
        // A slot starting exactly at the minimum is accepted.
        Tap(Body(scheduler), At(Wednesday.AddHours(10)));
        Assert.Equal(Wednesday.AddHours(10), scheduler.SelectedDate);
    }

    [Fact]
    public void TheDisplayDateScrollsToItsTimeTheHeaderFollowsAndForwardAndBackwardMoveByTheViewsDays()
    {
        SfScheduler scheduler = Show(SchedulerView.TimelineWeek);
        // Thursday 13:00 scrolls to 4 × 500 + 5 × 50 = 2250, and the header scroll follows it.
        scheduler.DisplayDate = Wednesday.AddDays(1).AddHours(13);
        Host.Run();
        ScrollView header = (ScrollView)Header<TimelineHeaderView>(scheduler).Parent!;
        Assert.Equal((2250d, 2250d), (Scroll(scheduler).ScrollX, header.ScrollX));
        // The slots view is placed one viewport width, 800 px, before the scroll position.
        Assert.Equal(2250 - 800, Body<TimelineView>(scheduler).X);
        Scroll(scheduler).ScrollToAsync(400, 0, false);
        // The header follows the body's scroll. With 400 − 800 below zero, the slots view stays at
        // 0.
        Assert.Equal((400d, 0d), (header.ScrollX, Body<TimelineView>(scheduler).X));
        // Forward moves the week view on by seven days.
        scheduler.Forward();
        Assert.Equal(new DateTime(2025, 3, 16), scheduler.VisibleDates[0]);
        scheduler.View = SchedulerView.TimelineDay;
        // In the day view, Backward steps a single day, to Saturday the 15th.
        scheduler.Backward();
        Assert.Equal(new[] { new DateTime(2025, 3, 15) }, scheduler.VisibleDates);
    }

    [Fact]
    public void ResourcesShowAsRowsBesideTheirHeaderAndATapReportsItsResource()
    {
        var people = new ObservableCollection<SchedulerResource> { new SchedulerResource { Name = "Ann", Id = 1 }, new SchedulerResource { Name = "Bob", Id = 2 }, new SchedulerResource { Name = "Cat", Id = 3 } };
        SchedulerAppointment plan = A("Plan", Wednesday.AddHours(10), 2, 1), build = A("Build", Wednesday.AddHours(11), 1, 1), test = A("Test", Wednesday.AddHours(13), 1, 2, 3);
        SfScheduler scheduler = Show(SchedulerView.TimelineWeek, plan, build, test);
        // Three rows of 150 px fill 450 of the 500 px body.
        scheduler.ResourceView = new SchedulerResourceView { Resources = people, MinimumRowHeight = 150 };
        Host.Run();
        var taps = new List<string>();
        scheduler.Tapped += (s, e) => taps.Add($"{e.Element} {e.Date:HH} {e.Resource?.Name}");
        TimelineResourceHeaderView resourceHeader = Header<TimelineResourceHeaderView>(scheduler);
        // The resource header takes 100 px on the left, below the date header, and the body
        // narrows to 700 px.
        Assert.Equal(new Rect(0, 50, 100, 500), ((View)resourceHeader.Parent!).Bounds);
        Assert.Equal(new Rect(100, 50, 700, 500), Scroll(scheduler).Bounds);
        Assert.Equal(new[] { new Rect(0, 0, 100, 150), new Rect(0, 150, 100, 150), new Rect(0, 300, 100, 150) }, resourceHeader.GetResourceCells().Select(cell => cell.Rect));
        Assert.Equal(new[] { "Ann", "Bob", "Cat" }, Strings(resourceHeader));
        // Build overlaps Plan within the first resource's row, so it moves to the row's second
        // line at y 50, at 1500 + 3 × 50 = 1650.
        Assert.Equal(new Rect(1650, 50, 49, 49), Rects(scheduler, build).Single());
        // An appointment with two resource ids is drawn once in each of those rows, at y 150 and
        // 300.
        Assert.Equal(new[] { 150d, 300d }, Rects(scheduler, test).Select(rect => rect.Y));
        // y 200 falls in the second row (150–300), so the tap reports and selects resource id 2.
        Tap(Body(scheduler), At(Wednesday.AddHours(15), 200));
        Assert.Equal(((DateTime?)Wednesday.AddHours(15), (object)2), (scheduler.SelectedDate, scheduler.ResourceView.SelectedResourceId));
        // Down moves the selected resource to the next row.
        Key(scheduler, KeyboardKey.Down);
        Assert.Equal(3, scheduler.ResourceView.SelectedResourceId);
        // A resource header tap carries no date, hence the empty hour in its text.
        Tap(resourceHeader, resourceHeader.GetResourceCells()[0].Rect.Center);
        Assert.Equal(new[] { "SchedulerCell 15 Bob", "ResourceHeader  Ann" }, taps);
    }

    [Fact]
    public void TheMouseHighlightsRightToLeftMirrorsAndADragMovesAnAppointmentToAnotherTimeAndResource()
    {
        var people = new ObservableCollection<SchedulerResource> { new SchedulerResource { Name = "Ann", Id = 1 }, new SchedulerResource { Name = "Bob", Id = 2 } };
        SchedulerAppointment plan = A("Plan", Wednesday.AddHours(10), 2, 1);
        SfScheduler scheduler = Show(SchedulerView.TimelineWeek, plan);
        scheduler.ResourceView = new SchedulerResourceView { Resources = people, MinimumRowHeight = 200 };
        Host.Run();
        // With 200 px rows, y 250 is in the second row. The hover covers the 14:00 slot at 1800
        // across the row's full height.
        Hover(Body(scheduler), At(Wednesday.AddHours(14), 250));
        Assert.Equal(new Rect(1800, 200, 50, 200), Body<SchedulerMouseHoverView>(scheduler).GetHoverRects().Single());
        // Hovering an appointment highlights its own rectangles rather than the slot.
        Hover(Body(scheduler), At(Wednesday.AddHours(10), 25));
        Assert.Equal(Rects(scheduler, plan), Body<SchedulerMouseHoverView>(scheduler).GetHoverRects());
        var drops = new List<string>();
        scheduler.AppointmentDrop += (s, e) => drops.Add($"{e.DropTime:dd HH:mm} {e.SourceResource?.Name} {e.TargetResource?.Name}");
        Point start = At(Wednesday.AddHours(10), 25);
        // A touch press followed by a long press starts the drag. The move shifts the pointer 140
        // px right and 250 px down into the second row, and the drop lands at 13:00 on the second
        // resource.
        Pointer(Body(scheduler), start, PointerActions.Pressed, PointerDeviceType.Touch);
        LongPress(Body(scheduler), start);
        Pointer(Body(scheduler), start.Offset(140, 250), PointerActions.Moved, PointerDeviceType.Touch);
        Pointer(Body(scheduler), start.Offset(140, 250), PointerActions.Released, PointerDeviceType.Touch);
        Host.Run();
        Assert.Equal(new[] { "12 13:00 Ann Bob" }, drops);
        // The drop rewrites the appointment itself: a new start and a single resource id.
        Assert.Equal((Wednesday.AddHours(13), (object)2), (plan.StartTime, plan.ResourceIds!.Single()));

        scheduler.FlowDirection = FlowDirection.RightToLeft;
        Host.Run();
        // In right-to-left, date index 0 (Sunday) sits at the far end: 3500 − 500 = 3000.
        Assert.Equal(new Rect(3000, 0, 500, 25), Header<TimelineHeaderView>(scheduler).GetDateRect(0));
        // Plan now spans 1750–1850 left to right. It is mirrored to 3500 − 1850 = 1650.
        Assert.Equal(new Rect(3500 - 1850, 200, 99, 49), Rects(scheduler, plan).Single());
        // The resource header moves to the right edge.
        Assert.Equal(new Rect(700, 50, 100, 500), ((View)Header<TimelineResourceHeaderView>(scheduler).Parent!).Bounds);
        // Left to right, the view shows 1500–2200 of the 700 px-wide body. Mirrored, that range is
        // 1300–2000, so the scroll is 3500 − 1500 − 700.
        Assert.Equal(3500 - 1500 - 700, Scroll(scheduler).ScrollX);
    }

    [Fact]
    public void TheTimeOfATapComesFromItsXPositionLeftToRightAndRightToLeft()
    {
        SfScheduler scheduler = Show(SchedulerView.TimelineWeek);
        var taps = new List<DateTime?>();
        scheduler.Tapped += (s, e) => taps.Add(e.Date);
        // Each x maps to the slot containing it: 49.9 is still Sunday 08:00, 50 begins 09:00, and
        // 1549.9 is Wednesday 08:00. The tap at 3500.5 is past the timeline and adds no entry,
        // which is why the list has eight dates for nine taps.
        foreach (double x in new[] { 0.5, 49.9, 50, 1549.9, 3499.5, 3500.5 })
        {
            Tap(Body(scheduler), new Point(x, 100));
        }

        scheduler.FlowDirection = FlowDirection.RightToLeft;
        Host.Run();
        // Mirrored, 3499.5 is Sunday 08:00, 3449.5 is Sunday 09:00, and 0.5 is Saturday 17:00.
        foreach (double x in new[] { 3499.5, 3449.5, 0.5 })
        {
            Tap(Body(scheduler), new Point(x, 100));
        }

        DateTime sunday = Wednesday.AddDays(-3);
        Assert.Equal(new DateTime?[] { sunday.AddHours(8), sunday.AddHours(8), sunday.AddHours(9), Wednesday.AddHours(8), Wednesday.AddDays(3).AddHours(17), sunday.AddHours(8), sunday.AddHours(9), Wednesday.AddDays(3).AddHours(17) }, taps);
    }

    [Fact]
    public void OverlappingAppointmentsTakeTheFirstRowThatIsFreeAndLongerOnesGoFirst()
    {
        // B is placed before A because it is longer, so B takes row 0 and A row 1. C starts at
        // 10:00 while B still runs, and takes row 1 once A has ended. D takes row 0 freed by B at
        // 11:00. Zero-length E finds rows 0 and 1 busy and goes to row 2.
        SchedulerAppointment a = A("A", Wednesday.AddHours(9), 1), b = A("B", Wednesday.AddHours(9), 2), c = A("C", Wednesday.AddHours(10), 2), d = A("D", Wednesday.AddHours(11), 1), e = A("E", Wednesday.AddHours(11), 0);
        SfScheduler scheduler = Show(SchedulerView.TimelineDay, a, b, c, d, e);
        Assert.Equal(new[] { 50d, 0d, 50d, 0d, 100d }, new[] { a, b, c, d, e }.Select(appointment => Rects(scheduler, appointment).Single().Y));
        // E at 11:00 is x 150. A zero-length appointment still gets a 25 px wide rectangle, less
        // one pixel.
        Assert.Equal(new Rect(150, 100, 24, 49), Rects(scheduler, e).Single());
    }

    [Fact]
    public void TimelineMonthShowsTheWholeMonthADayASlotAndMovesByMonths()
    {
        // February 2024 has 29 days. Night runs from 22:00 on the 10th into the 11th.
        SchedulerAppointment meeting = A("Meeting", new DateTime(2024, 2, 10, 10, 0, 0), 2), night = A("Night", new DateTime(2024, 2, 10, 22, 0, 0), 4);
        var scheduler = new SfScheduler { View = SchedulerView.TimelineMonth, DisplayDate = new DateTime(2024, 2, 14), AppointmentsSource = new[] { meeting, night } };
        Host.Show(scheduler, 800, 600);
        Assert.Equal(Enumerable.Range(1, 29).Select(day => new DateTime(2024, 2, day)), scheduler.VisibleDates);
        // Day 10 starts at (10 − 1) × 50 = 450. Night covers two day slots, so 100 − 1 = 99. It
        // takes row 0 ahead of the shorter Meeting.
        Assert.Equal(new Rect(450, 0, 99, 49), Rects(scheduler, night).Single());
        Assert.Equal(new Rect(450, 50, 49, 49), Rects(scheduler, meeting).Single());
        // x 610 is day index 12, the 13th. Right then moves the selection one day, to the 14th.
        Tap(Body(scheduler), new Point(610, 300));
        Key(scheduler, KeyboardKey.Right);
        Assert.Equal(new DateTime(2024, 2, 14), scheduler.SelectedDate);
        scheduler.MinimumDateTime = new DateTime(2024, 2, 5, 12, 0, 0);
        scheduler.SelectedDate = null;
        // x 160 is the 4th, before the minimum, so the tap is refused. x 220 is the 5th, which is
        // accepted although the minimum is midday.
        Tap(Body(scheduler), new Point(160, 300));
        Assert.Null(scheduler.SelectedDate);
        Tap(Body(scheduler), new Point(220, 300));
        Assert.Equal(new DateTime(2024, 2, 5), scheduler.SelectedDate);
        scheduler.Forward();
        // Forward moves by a month, so March's 31 days replace February's 29.
        Assert.Equal((31, new DateTime(2024, 3, 1)), (scheduler.VisibleDates.Count, scheduler.VisibleDates[0]));
        scheduler.Backward();
        Assert.Equal((29, new DateTime(2024, 2, 1)), (scheduler.VisibleDates.Count, scheduler.VisibleDates[0]));
    }

    [Fact]
    public void TheTimelineViewTakesItsStyleFromTheXamlWithTheAppsPalette()
    {
        // Uses the running application, or creates one so there are resources to set.
        Application application = Application.Current ?? new Application();
        // These resource keys override the control's default timeline style. They are removed at
        // the end so other tests keep the defaults.
        application.Resources["SfSchedulerNormalTimeRulerTextColor"] = Colors.SlateGray;
        application.Resources["SfSchedulerNormalTimeRulerTextFontSize"] = 11d;
        application.Resources["SfSchedulerNormalTimeSlotViewCurrentTimeIndicatorBrush"] = new SolidColorBrush(Colors.DarkOrange);
        SfScheduler scheduler = Show(SchedulerView.TimelineDay);
        Assert.Equal((Colors.SlateGray, 11d), (scheduler.TimelineView.TimeRulerTextStyle.TextColor, scheduler.TimelineView.TimeRulerTextStyle.FontSize));
        Assert.Equal(Colors.DarkOrange, ((SolidColorBrush)scheduler.TimelineView.CurrentTimeIndicatorBrush).Color);
        application.Resources.Remove("SfSchedulerNormalTimeRulerTextColor");
        application.Resources.Remove("SfSchedulerNormalTimeRulerTextFontSize");
        application.Resources.Remove("SfSchedulerNormalTimeSlotViewCurrentTimeIndicatorBrush");
    }
}
