/*
 * Drives an SfScheduler in Month view the way a host app would, shown 800×600 on March 2025 in
 * UTC, and checks what it produces. The checks cover the 42-date grid, where appointments land,
 * pointer, swipe and key input, styles read from application resources, right-to-left mirroring,
 * templates and first-day-of-week rules. The helpers build appointments, show the control, reach
 * its MonthViewControl and that control's child parts, and convert cell and appointment rectangles
 * into the Month view's coordinates. Those rectangles are compared with positions derived from
 * CellWidth and CellHeight, or reused as tap and hover points. Several steps call Host.Run after
 * changing FlowDirection, templates or first day, before positions are read.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using Example;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Scheduler;
using static Example.SchedulerSample;

namespace Tests;

/// <summary>The jobs of SfScheduler's Month view, through the control as a host app uses it, and the rules they rest on.</summary>
public class SfSchedulerMonthTests
{
    /// <summary>A Wednesday of March 2025, whose weeks (from Sunday) run from 23 February to 5 April.</summary>
    private static readonly DateTime Wednesday = new DateTime(2025, 3, 12);

    /// <summary>
    /// Width of one day column: the 800-wide window split into seven with no time ruler, about
    /// 114.29. For example, a Wednesday appointment is expected at X = 3 × CellWidth + 2.
    /// </summary>
    private static readonly double CellWidth = 800 / 7d;

    /// <summary>The height of a cell: the window's 600 less the header bar's 50 and the view header's 25, in six weeks.</summary>
    private static readonly double CellHeight = (600 - 50 - 25) / 6d;

    /// <summary>
    /// EndTime is StartTime plus the given hours. For example, ("Trip", Friday 14 March, 96, true)
    /// ends at 00:00 on Tuesday 18 March, so Tuesday is not one of its days.
    /// </summary>
    private static SchedulerAppointment A(string subject, DateTime start, double hours, bool isAllDay = false) =>
        new SchedulerAppointment { Subject = subject, StartTime = start, EndTime = start.AddHours(hours), IsAllDay = isAllDay };

    /// <summary>
    /// Every appointment passed in is copied into a new ObservableCollection. UTC is set as the
    /// scheduler's time zone so that zoned appointments convert to fixed days, and
    /// AllowViewNavigation lets a tap on a day number switch to Day view.
    /// </summary>
    private static SfScheduler Show(params SchedulerAppointment[] appointments)
    {
        var scheduler = new SfScheduler { View = SchedulerView.Month, DisplayDate = Wednesday, TimeZone = TimeZoneInfo.Utc, AllowViewNavigation = true, AppointmentsSource = new ObservableCollection<SchedulerAppointment>(appointments) };
        // The 800×600 size is what CellWidth, CellHeight and all the literal coordinates in this
        // class assume.
        Host.Show(scheduler, 800, 600);
        return scheduler;
    }

    /// <summary>
    /// This is a direct cast, so it throws unless the scheduler currently shows its month layout.
    /// </summary>
    private static MonthViewControl Month(SfScheduler scheduler) => (MonthViewControl)scheduler.SchedulerLayout!;

    /// <summary>
    /// First throws when the Month view has no child of type T.
    /// </summary>
    private static T Part<T>(SfScheduler scheduler) => Month(scheduler).Children.OfType<T>().First();

    /// <summary>Gets a cell (or its day number) in the Month view's coordinates.</summary>
    private static Rect Cell(SfScheduler scheduler, DateTime date, bool isDateRect = false)
    {
        MonthView cells = Part<MonthView>(scheduler);
        // GetCellRect works in the MonthView part's own coordinates. isDateRect narrows the
        // rectangle to the day-number area that navigation taps hit.
        Rect rect = MonthView.GetCellRect(scheduler, scheduler.VisibleDates, date, cells.Width, cells.Height, isDateRect);
        // Adding the part's Y moves the rectangle below the 25-high view header, into the
        // coordinates that Tap and Hover take.
        return new Rect(rect.X, rect.Y + cells.Y, rect.Width, rect.Height);
    }

    /// <summary>Gets a point of a cell below its day number and appointments.</summary>
    private static Point CellPoint(SfScheduler scheduler, DateTime date) => Cell(scheduler, date).Offset(10, 85).Location;

    /// <summary>Gets the rectangles of an appointment in the Month view's coordinates.</summary>
    private static List<Rect> Rects(SfScheduler scheduler, SchedulerAppointment appointment) =>
        Part<MonthAppointmentsView>(scheduler).GetAppointmentRects(appointment).Select(rect => rect.Offset(0, 25)).ToList();

    /// <summary>Writes rectangles to two decimals, to compare positions worked out in different orders.</summary>
    private static string Round(IEnumerable<Rect> rects) => string.Join(" ", rects.Select(r => FormattableString.Invariant($"({r.X:0.##},{r.Y:0.##} {r.Width:0.##}x{r.Height:0.##})")));

    /// <summary>
    /// A touch press at the centre (400, 300) and a release offset by (x, y), with no move between.
    /// A negative x is a leftward swipe.
    /// </summary>
    private static void Swipe(SfScheduler scheduler, double x, double y)
    {
        Pointer(Month(scheduler), new Point(400, 300), PointerActions.Pressed, PointerDeviceType.Touch);
        Pointer(Month(scheduler), new Point(400 + x, 300 + y), PointerActions.Released, PointerDeviceType.Touch);
        // The release is followed by Host.Run before any caller reads VisibleDates.
        Host.Run();
    }

    [Fact]
    public void ShowsTheWeeksOfTheMonthWithTheViewHeaderDayNumbersTodayAndLeadingAndTrailingDates()
    {
        SfScheduler scheduler = Show();
        // Six weeks of seven days starting Sunday 23 February: 42 dates, ending Saturday 5 April.
        Assert.Equal(Enumerable.Range(0, 42).Select(day => new DateTime(2025, 2, 23).AddDays(day)), scheduler.VisibleDates);
        Assert.Equal(new Rect(0, 0, 800, 25), Part<MonthViewHeader>(scheduler).Bounds);
        // The header shows the abbreviated names of the first seven dates, in the current UI
        // culture, so the assertion holds in any locale.
        Assert.Equal(scheduler.VisibleDates.Take(7).Select(date => date.ToString("ddd", CultureInfo.CurrentUICulture)), TextCanvas.Read(Part<MonthViewHeader>(scheduler)));
        Assert.Equal(scheduler.VisibleDates.Select(date => date.Day.ToString(CultureInfo.CurrentUICulture)), TextCanvas.Read(Part<MonthView>(scheduler)));
        // Leading dates (23–28 February) should fill red and trailing dates (1–5 April) blue,
        // giving the counts 6 and 5 below.
        scheduler.MonthView.CellStyle.LeadingMonthBackground = new SolidColorBrush(Colors.Red);
        scheduler.MonthView.CellStyle.TrailingMonthBackground = new SolidColorBrush(Colors.Blue);
        var (canvas, recorder) = RecordingCanvas.Create();
        Part<MonthView>(scheduler).Draw(canvas, new RectF(0, 0, 800, 575));
        Assert.Equal(6, recorder.Calls.Count(call => call.Name == "FillRectangle" && call.Fill == Colors.Red));
        Assert.Equal(5, recorder.Calls.Count(call => call.Name == "FillRectangle" && call.Fill == Colors.Blue));

        // With leading and trailing dates hidden, only March's 31 day numbers are drawn.
        scheduler.MonthView.ShowLeadingAndTrailingDates = false;
        Assert.Equal(Enumerable.Range(1, 31).Select(day => day.ToString(CultureInfo.CurrentUICulture)), TextCanvas.Read(Part<MonthView>(scheduler)));
        // Today's date always lies in its own month, so its highlight is still drawn with leading
        // and trailing dates hidden. Exactly one ellipse must use the TodayHighlightBrush colour.
        scheduler.DisplayDate = DateTime.Now;
        (canvas, recorder) = RecordingCanvas.Create();
        Part<MonthView>(scheduler).Draw(canvas, new RectF(0, 0, 800, 575));
        Assert.Equal(1, recorder.Calls.Count(call => call.Name == "FillEllipse" && call.Fill == ((SolidColorBrush)scheduler.TodayHighlightBrush).Color));
    }

    [Fact]
    public void ShowsTimedAllDaySpannedRecurringAndZonedAppointmentsAsTheDisplayModeSays()
    {
        // Meeting is 10:00–12:00 on Wednesday 12 March. Trip runs all day from Friday 14 March
        // until 00:00 on Tuesday 18 March.
        SchedulerAppointment meeting = A("Meeting", Wednesday.AddHours(10), 2), trip = A("Trip", Wednesday.AddDays(2), 96, true);
        SchedulerAppointment daily = A("Standup", new DateTime(2025, 3, 1, 9, 0, 0), 0.5), call = A("Call", Wednesday.AddHours(20), 1);
        // COUNT=3 gives Standup on 1, 2 and 3 March. 1 March falls in the first grid row, and the
        // other two fall in the second.
        daily.RecurrenceRule = "FREQ=DAILY;COUNT=3";
        // 20:00 at UTC−05 is 01:00 UTC on Thursday 13 March, so Call is expected in column 4
        // rather than in Wednesday's column 3.
        call.StartTimeZone = call.EndTimeZone = TimeZoneInfo.CreateCustomTimeZone("UTC-05", TimeSpan.FromHours(-5), "UTC-05", "UTC-05");
        // Four one-hour visits from 09:00 on Tuesday 18 March. That is more than the cell shows,
        // which is what the "more" count below measures.
        SchedulerAppointment[] busy = Enumerable.Range(0, 4).Select(hour => A("Visit", Wednesday.AddDays(6).AddHours(9 + hour), 1)).ToArray();
        SfScheduler scheduler = Show(busy.Concat(new[] { meeting, trip, daily, call }).ToArray());
        MonthAppointmentsView shown = Part<MonthAppointmentsView>(scheduler);
        // Row 2 of the grid is the week of 9–15 March. Appointments start below the day number
        // (DateHeight) in that row.
        double top = 25 + (2 * CellHeight) + MonthView.DateHeight;
        // Each timed appointment is inset 2 on each side of its cell and is 18 high.
        Assert.Equal(Round(new[] { new Rect((3 * CellWidth) + 2, top, CellWidth - 4, 18) }), Round(Rects(scheduler, meeting)));
        // Trip splits at the week's end: Friday and Saturday in row 2, then Sunday and Monday
        // starting at X = 2 in row 3.
        Assert.Equal(Round(new[] { new Rect((5 * CellWidth) + 2, top, (2 * CellWidth) - 4, 18), new Rect(2, top + CellHeight, (2 * CellWidth) - 4, 18) }), Round(Rects(scheduler, trip)));
        Assert.Equal(Round(new[] { new Rect((4 * CellWidth) + 2, top, CellWidth - 4, 18) }), Round(Rects(scheduler, call)));
        // Each of the three recurrence occurrences gets exactly one rectangle of its own.
        Assert.Equal(3, scheduler.GetVisibleAppointments(scheduler.VisibleDates[0], scheduler.VisibleDates[^1]).Count(appointment => appointment.Subject == "Standup" && shown.GetAppointmentRects(appointment).Count == 1));
        int busyIndex = scheduler.VisibleDates.IndexOf(Wednesday.AddDays(6));
        // Only two of the four visits get a rectangle, and GetMoreCount reports the other two for
        // that cell.
        Assert.Equal(2, busy.Count(appointment => Rects(scheduler, appointment).Count == 1));
        Assert.Equal(2, shown.GetMoreCount(busyIndex));

        scheduler.MonthView.AppointmentDisplayMode = SchedulerMonthAppointmentDisplayMode.Indicator;
        scheduler.MonthView.AppointmentIndicatorCount = 3;
        var (canvas, recorder) = RecordingCanvas.Create();
        shown.Draw(canvas, new RectF(0, 0, 800, 575));
        // With at most three dots a day, the dots are: 3 on the Standup days, 1 for Meeting, 1 for
        // Call, 1 on each of Trip's 4 days, and 3 on the busy Tuesday (capped from 4), 12 in all.
        // Indicator mode draws no text.
        Assert.Equal(3 + 1 + 1 + 4 + 3, recorder.Calls.Count(call => call.Name == "FillEllipse"));
        Assert.DoesNotContain(recorder.Calls, call => call.Name == "DrawString");
        // None mode draws nothing at all for appointments.
        scheduler.MonthView.AppointmentDisplayMode = SchedulerMonthAppointmentDisplayMode.None;
        (canvas, recorder) = RecordingCanvas.Create();
        shown.Draw(canvas, new RectF(0, 0, 800, 575));
        Assert.Empty(recorder.Calls);
    }

    [Fact]
    public void TapsDoubleTapsAndLongPressesRaiseTheirEventsSelectAndRefuseDisabledDates()
    {
        SchedulerAppointment meeting = A("Meeting", Wednesday.AddHours(10), 2);
        SfScheduler scheduler = Show(meeting);
        var raised = new List<(string Kind, SchedulerElement Element, DateTime? Date, int Appointments)>();
        // Each record holds the event kind, the hit element, the date and how many appointments
        // came with the event, so one tuple comparison checks them all.
        scheduler.Tapped += (s, e) => raised.Add(("tap", e.Element, e.Date, e.Appointments?.Count() ?? 0));
        scheduler.DoubleTapped += (s, e) => raised.Add(("double", e.Element, e.Date, e.Appointments?.Count() ?? 0));
        scheduler.LongPressed += (s, e) => raised.Add(("long", e.Element, e.Date, e.Appointments?.Count() ?? 0));
        int commands = 0;
        scheduler.TappedCommand = new Command(_ => commands++);
        MonthViewControl control = Month(scheduler);

        // The tap lands on the empty lower part of Thursday's cell. It reports a SchedulerCell
        // with no appointments and selects that date.
        Tap(control, CellPoint(scheduler, Wednesday.AddDays(1)));
        Assert.Equal(("tap", SchedulerElement.SchedulerCell, Wednesday.AddDays(1), 0), raised[^1]);
        Assert.Equal(Wednesday.AddDays(1), scheduler.SelectedDate);
        // Tapping Meeting reports the cell's date (midnight), not the appointment's 10:00 start.
        // It also makes the selection view outline the same rectangles.
        Tap(control, Rects(scheduler, meeting)[0].Center);
        Assert.Equal(("tap", SchedulerElement.Appointment, Wednesday, 1), raised[^1]);
        Assert.Same(meeting, scheduler.SelectedAppointment);
        Assert.Equal(Part<MonthAppointmentsView>(scheduler).GetAppointmentRects(meeting), Part<SelectionView>(scheduler).GetSelectedAppointmentRects());
        // The 2 makes this a double tap. On a cell that holds Meeting, it still reports
        // SchedulerCell but carries that one appointment.
        Tap(control, CellPoint(scheduler, Wednesday), 2);
        Assert.Equal(("double", SchedulerElement.SchedulerCell, Wednesday, 1), raised[^1]);
        LongPress(control, CellPoint(scheduler, Wednesday.AddDays(2)));
        Assert.Equal(("long", SchedulerElement.SchedulerCell, Wednesday.AddDays(2), 0), raised[^1]);
        // The long press leaves SelectedDate on Wednesday.
        Assert.Equal(Wednesday, scheduler.SelectedDate);
        // Only the two single taps ran TappedCommand. The double tap and the long press did not.
        Assert.Equal(2, commands);

        // Saturday 8 March fails the predicate, and Sunday 2 March is before MinimumDateTime.
        // Tapping either raises no event and keeps the selection.
        scheduler.SelectableDayPredicate = date => date.DayOfWeek != DayOfWeek.Saturday;
        scheduler.MinimumDateTime = new DateTime(2025, 3, 3);
        int count = raised.Count;
        Tap(control, CellPoint(scheduler, new DateTime(2025, 3, 8)));
        Tap(control, CellPoint(scheduler, new DateTime(2025, 3, 2)));
        Assert.Equal(count, raised.Count);
        Assert.Equal(Wednesday, scheduler.SelectedDate);

        // At y = 10 the point is inside the 25-high view header, which reports ViewHeader with no
        // date.
        Tap(control, new Point(500, 10));
        Assert.Equal(("tap", SchedulerElement.ViewHeader, null, 0), raised[^1]);
        // Tapping a day number reports ViewHeader with its date. Because Show turned on
        // AllowViewNavigation, the scheduler then opens Day view on that single date.
        Tap(control, Cell(scheduler, Wednesday.AddDays(1), true).Center);
        Assert.Equal(("tap", SchedulerElement.ViewHeader, Wednesday.AddDays(1), 0), raised[^1]);
        Assert.Equal(SchedulerView.Day, scheduler.View);
        Assert.Equal(new[] { Wednesday.AddDays(1) }, scheduler.VisibleDates);
    }

    [Fact]
    public void ForwardBackwardSwipesAndKeysMoveByAMonthAndTheDatesAndSelectionFollowCode()
    {
        SfScheduler scheduler = Show();
        var changes = new List<List<DateTime>>();
        scheduler.ViewChanged += (s, e) => changes.Add(e.NewVisibleDates);
        // April 2025 starts on a Tuesday, so April's grid starts on Sunday 30 March.
        DateTime march = scheduler.VisibleDates[0], april = new DateTime(2025, 3, 30);
        // Forward moves one month and raises ViewChanged once, with the new dates.
        scheduler.Forward();
        Assert.Equal(april, scheduler.VisibleDates[0]);
        Assert.Equal(scheduler.VisibleDates, changes.Single());
        scheduler.Backward();
        Assert.Equal(march, scheduler.VisibleDates[0]);

        // A leftward 200 swipe moves forward a month, and a rightward one moves back.
        Swipe(scheduler, -200, 0);
        Assert.Equal(april, scheduler.VisibleDates[0]);
        Swipe(scheduler, 200, 0);
        // A 30 swipe is too short to navigate. A vertical swipe does nothing while navigation is
        // horizontal. Both leave March in view.
        Swipe(scheduler, -30, 0);
        Swipe(scheduler, 0, -200);
        Assert.Equal(march, scheduler.VisibleDates[0]);
        // With vertical navigation, an upward swipe moves forward and a downward swipe moves back.
        scheduler.MonthView.NavigationDirection = SchedulerMonthNavigationDirection.Vertical;
        Swipe(scheduler, 0, -200);
        Assert.Equal(april, scheduler.VisibleDates[0]);
        Swipe(scheduler, 0, 200);
        Assert.Equal(march, scheduler.VisibleDates[0]);

        // 5 April is the last cell of March's grid, so Right to 6 April leaves the grid and brings
        // April's grid into view.
        scheduler.SelectedDate = new DateTime(2025, 4, 5);
        Month(scheduler).GetListeners<IKeyboardListener>().Single().OnKeyDown(new KeyEventArgs(KeyboardKey.Right));
        Assert.Equal(april, scheduler.VisibleDates[0]);
        Assert.Equal(new DateTime(2025, 4, 6), scheduler.SelectedDate);
        // Up moves the selection back one week, to 30 March, which is still inside April's grid.
        Month(scheduler).GetListeners<IKeyboardListener>().Single().OnKeyDown(new KeyEventArgs(KeyboardKey.Up));
        Assert.Equal(new DateTime(2025, 3, 30), scheduler.SelectedDate);

        // June 2025 begins on a Sunday, so its grid starts on 1 June itself.
        scheduler.DisplayDate = new DateTime(2025, 6, 15);
        Assert.Equal(new DateTime(2025, 6, 1), scheduler.VisibleDates[0]);
        // With two weeks shown, the dates start on the Sunday of the display date's week, 15 June,
        // and cover 14 days.
        scheduler.MonthView.NumberOfVisibleWeeks = 2;
        Assert.Equal(Enumerable.Range(0, 14).Select(day => new DateTime(2025, 6, 15).AddDays(day)), scheduler.VisibleDates);
        // Forward moves by the number of weeks shown, here two.
        scheduler.Forward();
        Assert.Equal(new DateTime(2025, 6, 29), scheduler.VisibleDates[0]);
    }

    [Fact]
    public void TheMouseRightToLeftTemplatesAndTheXamlStyleReachTheCells()
    {
        // The keys are read from the application's resources when the scheduler is created, so
        // they are set before Show.
        Application application = Application.Current ?? new Application();
        application.Resources["SfSchedulerNormalLeadingMonthCellBackground"] = new SolidColorBrush(Colors.Coral);
        application.Resources["SfSchedulerNormalLeadingMonthTextColor"] = Colors.Gray;
        SchedulerAppointment meeting = A("Meeting", Wednesday.AddHours(10), 2);
        SfScheduler scheduler = Show(meeting);
        Assert.Equal(Colors.Coral, ((SolidColorBrush)scheduler.MonthView.CellStyle.LeadingMonthBackground).Color);
        Assert.Equal(Colors.Gray, scheduler.MonthView.CellStyle.LeadingMonthTextStyle.TextColor);

        SchedulerMouseHoverView hover = Part<SchedulerMouseHoverView>(scheduler);
        // Hovering the lower part of a cell highlights the whole cell. Hovering the day number
        // highlights only that number's rectangle.
        Hover(Month(scheduler), CellPoint(scheduler, Wednesday.AddDays(1)));
        // The hover view reports rectangles 25 higher than Cell's, without the view-header offset.
        Assert.Equal(new[] { Cell(scheduler, Wednesday.AddDays(1)).Offset(0, -25) }, hover.GetHoverRects());
        Hover(Month(scheduler), Cell(scheduler, Wednesday.AddDays(1), true).Center);
        Assert.Equal(new[] { Cell(scheduler, Wednesday.AddDays(1), true).Offset(0, -25) }, hover.GetHoverRects());
        Hover(Month(scheduler), Rects(scheduler, meeting)[0].Center);
        // Hovering an appointment highlights exactly the rectangles that MonthAppointmentsView
        // reports, without the 25 offset that Rects adds.
        Assert.Equal(Part<MonthAppointmentsView>(scheduler).GetAppointmentRects(meeting), hover.GetHoverRects());
        // Pointer exit clears every hover rectangle.
        Hover(Month(scheduler), Point.Zero, PointerActions.Exited);
        Assert.Empty(hover.GetHoverRects());

        scheduler.FlowDirection = FlowDirection.RightToLeft;
        Host.Run();
        DateTime? tapped = null;
        scheduler.Tapped += (s, e) => tapped = e.Date;
        // In right-to-left layout the leftmost column is Saturday, so x = 10 in row 2 hits 15
        // March.
        Tap(Month(scheduler), new Point(10, 25 + (2 * CellHeight) + 80));
        Assert.Equal(new DateTime(2025, 3, 15), tapped);
        // Wednesday is the middle column (6 − 3 = 3), so Meeting keeps the same X when the layout
        // is mirrored.
        Assert.Equal(Round(new[] { new Rect((3 * CellWidth) + 2, 25 + (2 * CellHeight) + MonthView.DateHeight, CellWidth - 4, 18) }), Round(Rects(scheduler, meeting)));

        // With templates, one child view is created per visible date, with the date as its
        // BindingContext, and one per header day. No cell text is drawn.
        scheduler.MonthView.CellTemplate = new DataTemplate(() => new Label());
        scheduler.MonthView.ViewHeaderTemplate = new DataTemplate(() => new Label());
        Host.Run();
        Assert.Equal(scheduler.VisibleDates.Cast<object>(), Part<MonthView>(scheduler).Children.Select(view => view.BindingContext));
        Assert.Equal(7, Part<MonthViewHeader>(scheduler).Children.Count);
        Assert.Empty(TextCanvas.Read(Part<MonthView>(scheduler)));
        // Clearing the templates removes those child views again.
        scheduler.MonthView.CellTemplate = null;
        scheduler.MonthView.ViewHeaderTemplate = null;
        Assert.Empty(Part<MonthView>(scheduler).Children);
        Assert.Empty(Part<MonthViewHeader>(scheduler).Children);
    }

    [Fact]
    public void TheWeeksOfAMonthStartOnTheFirstDayOfWeekAndHoldItsFirstDate()
    {
        // March 2025 starts on a Saturday and February 2026 on a Sunday. Across all seven first
        // days, the gap before the 1st ranges from 0 to 6 days.
        foreach (DateTime month in new[] { new DateTime(2025, 3, 1), new DateTime(2026, 2, 1) })
        {
            foreach (DayOfWeek firstDay in Enum.GetValues<DayOfWeek>())
            {
                // VisibleDates is read without showing the control, so these dates do not depend
                // on layout.
                var scheduler = new SfScheduler { View = SchedulerView.Month, DisplayDate = month.AddDays(14), FirstDayOfWeek = firstDay };
                Assert.Equal(firstDay, scheduler.VisibleDates[0].DayOfWeek);
                // For example, with a Monday first day, March 2025 starts on 24 February, 5 days
                // before the 1st. With a Sunday first day, February 2026 starts on the 1st itself.
                Assert.InRange((month - scheduler.VisibleDates[0]).TotalDays, 0, 6);
                Assert.Equal(Enumerable.Range(0, 42).Select(day => scheduler.VisibleDates[0].AddDays(day)), scheduler.VisibleDates);
            }
        }
    }

    [Fact]
    public void TapsHitTheCellUnderThemLeftToRightAndRightToLeftButNotHiddenDates()
    {
        SfScheduler scheduler = Show();
        DateTime? tapped = null;
        scheduler.Tapped += (s, e) => tapped = e.Date;
        foreach (FlowDirection direction in new[] { FlowDirection.LeftToRight, FlowDirection.RightToLeft })
        {
            scheduler.FlowDirection = direction;
            Host.Run();
            for (int index = 0; index < 42; index++)
            {
                // In right-to-left layout, column 6 − index % 7 holds a row's first date. For
                // example, index 0 (23 February) sits in the rightmost column.
                int column = direction == FlowDirection.RightToLeft ? 6 - (index % 7) : index % 7;
                // Each cell is probed 1 inside its top-left and 0.5 inside its bottom-right, so
                // edges map to the right cell. For index 10 in left-to-right layout, the points
                // are (343.86, 113.5) and (456.64, 199.5).
                foreach (Point point in new[] { new Point((column * CellWidth) + 1, 25 + ((index / 7) * CellHeight) + 1), new Point(((column + 1) * CellWidth) - 0.5, 25 + (((index / 7) + 1) * CellHeight) - 0.5) })
                {
                    tapped = null;
                    Tap(Month(scheduler), point);
                    Assert.Equal(scheduler.VisibleDates[index], tapped);
                }
            }
        }

        // Hidden leading and trailing cells, here 23 February and 5 April, raise no Tapped.
        scheduler.MonthView.ShowLeadingAndTrailingDates = false;
        tapped = null;
        Tap(Month(scheduler), CellPoint(scheduler, scheduler.VisibleDates[0]));
        Tap(Month(scheduler), CellPoint(scheduler, scheduler.VisibleDates[^1]));
        Assert.Null(tapped);
    }

    [Fact]
    public void AnAppointmentAcrossAWeeksEndShowsASegmentAWeekInTheFirstFreeRows()
    {
        // Trip runs from 09:00 Friday 14 March to 00:00 Tuesday 18 March, covering Friday to
        // Monday. Saturday and Monday each share a day with it.
        SchedulerAppointment trip = A("Trip", Wednesday.AddDays(2).AddHours(9), 96 - 9), saturday = A("Saturday", Wednesday.AddDays(3), 24, true), monday = A("Monday", Wednesday.AddDays(5).AddHours(8), 1);
        SfScheduler scheduler = Show(trip, saturday, monday);
        double top = 25 + (2 * CellHeight) + MonthView.DateHeight;
        Assert.Equal(Round(new[] { new Rect((5 * CellWidth) + 2, top, (2 * CellWidth) - 4, 18), new Rect(2, top + CellHeight, (2 * CellWidth) - 4, 18) }), Round(Rects(scheduler, trip)));
        // Trip's segment holds the first row of Saturday's cell, so Saturday goes one step lower.
        // The step of 20 is the 18 height plus a 2 gap.
        Assert.Equal(Round(new[] { new Rect((6 * CellWidth) + 2, top + 20, CellWidth - 4, 18) }), Round(Rects(scheduler, saturday)));
        // The Monday appointment likewise sits below Trip's second segment, in column 1.
        Assert.Equal(Round(new[] { new Rect(CellWidth + 2, top + CellHeight + 20, CellWidth - 4, 18) }), Round(Rects(scheduler, monday)));

        // With a Monday first day the grid starts 24 February, and row 2 becomes 10–16 March.
        scheduler.FirstDayOfWeek = DayOfWeek.Monday;
        Host.Run();
        top = 25 + (2 * CellHeight) + MonthView.DateHeight;
        // Trip now fills Friday to Sunday (3 columns) in row 2, and only Monday in row 3. Monday's
        // appointment moves to column 0, below Trip.
        Assert.Equal(Round(new[] { new Rect((4 * CellWidth) + 2, top, (3 * CellWidth) - 4, 18), new Rect(2, top + CellHeight, CellWidth - 4, 18) }), Round(Rects(scheduler, trip)));
        Assert.Equal(Round(new[] { new Rect(2, top + CellHeight + 20, CellWidth - 4, 18) }), Round(Rects(scheduler, monday)));
    }
}
