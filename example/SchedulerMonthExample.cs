// The host part for SfScheduler's Month view: this month's weeks with appointments in a window, then taps, presses, swipes,
// keys, hovers, templates and styles, a line a step, with what the scheduler shows and what each step changed.
using System.Collections.ObjectModel;
using System.Globalization;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Scheduler;
using static Example.SchedulerExample;
using static Example.SchedulerSample;

namespace Example;

/// <summary>Shows an SfScheduler in the Month view.</summary>
internal static class SchedulerMonthExample
{
    /// <summary>Runs the example.</summary>
    internal static int Run()
    {
        // The app's palette for keys that SfSchedulerStyles' styles name (the maker's theme library would give them).
        Application application = Application.Current ?? new Application();
        // The palette is stored before the scheduler is created, so it is already in place when
        // the scheduler's style looks these keys up; the last step prints the cell style's colours
        // as they stand after these keys.
        application.Resources["SfSchedulerNormalTodayHighlightBrush"] = new SolidColorBrush(Colors.DarkOrange);
        application.Resources["SfSchedulerNormalCellBorderBrush"] = new SolidColorBrush(Colors.LightGray);
        application.Resources["SfSchedulerNormalBackground"] = new SolidColorBrush(Colors.White);
        application.Resources["SfSchedulerNormalTodayTextColor"] = Colors.White;
        application.Resources["SfSchedulerNormalTodayMonthCellBackground"] = new SolidColorBrush(Colors.OldLace);
        application.Resources["SfSchedulerNormalLeadingMonthCellBackground"] = new SolidColorBrush(Colors.WhiteSmoke);
        application.Resources["SfSchedulerNormalTrailingMonthCellBackground"] = new SolidColorBrush(Colors.WhiteSmoke);
        // A double literal, matching the type of a font size; the cell style's TextStyle.FontSize
        // is printed in the first step and again at the end.
        application.Resources["SfSchedulerNormalCurrentMonthTextFontSize"] = 13d;
        application.Resources["SfSchedulerNormalLeadingMonthTextColor"] = Colors.Gray;
        application.Resources["SfSchedulerNormalTrailingMonthTextColor"] = Colors.Gray;

        // The first of the current month; all the appointment dates below are offsets from it or
        // from firstShown.
        DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        // Steps back to the Sunday that starts the week holding the 1st; for example, if the 1st
        // is a Wednesday, DayOfWeek is 3 and firstShown is three days earlier. It equals the first
        // cell only while the week starts on Sunday and leading dates are shown.
        DateTime firstShown = month.AddDays(-(int)month.DayOfWeek);
        // A fixed offset of minus five hours with no daylight saving rules, so every conversion
        // from it shifts by exactly five hours.
        TimeZoneInfo newYork = TimeZoneInfo.CreateCustomTimeZone("UTC-05", TimeSpan.FromHours(-5), "UTC-05", "UTC-05");
        // AddDays(8) is the 9th of the month; this is a two hour timed appointment inside one
        // cell.
        var design = new SchedulerAppointment { Subject = "Design", StartTime = month.AddDays(8).AddHours(10), EndTime = month.AddDays(8).AddHours(12) };
        var conference = new SchedulerAppointment { Subject = "Conference", StartTime = month.AddDays(9), EndTime = month.AddDays(11), IsAllDay = true, Background = new SolidColorBrush(Colors.OliveDrab) };
        // firstShown+19 is column 5 (Friday) of the third row, and firstShown+22 is column 1
        // (Monday) of the fourth row, so the trip crosses a week's end and is drawn as one rect
        // per row; the third step taps the last of them.
        var trip = new SchedulerAppointment { Subject = "Trip", StartTime = firstShown.AddDays(19), EndTime = firstShown.AddDays(22), IsAllDay = true, Background = new SolidColorBrush(Colors.Teal) };
        // Runs from 22:00 on the 4th to 06:00 on the 5th, so a timed appointment crosses midnight
        // into a second cell.
        var night = new SchedulerAppointment { Subject = "Night shift", StartTime = month.AddDays(3).AddHours(22), EndTime = month.AddDays(4).AddHours(6), Background = new SolidColorBrush(Colors.DarkSlateBlue) };
        // Starts two weeks before the month and repeats each Monday, so every occurrence in view
        // comes from the rule rather than from StartTime itself.
        var standup = new SchedulerAppointment { Subject = "Standup", StartTime = month.AddDays(-14).AddHours(9), EndTime = month.AddDays(-14).AddHours(9.5), RecurrenceRule = "FREQ=WEEKLY;BYDAY=MO", Background = new SolidColorBrush(Colors.IndianRed) };
        // 20:00 on the 6th at UTC-05 is 01:00 UTC on the 7th, which is 02:00 on the 7th in the
        // scheduler's UTC+01. That is why the second step searches the days for it instead of
        // using StartTime's date.
        var call = new SchedulerAppointment { Subject = "Call NY", StartTime = month.AddDays(5).AddHours(20), EndTime = month.AddDays(5).AddHours(21), StartTimeZone = newYork, EndTimeZone = newYork, Background = new SolidColorBrush(Colors.MediumPurple) };
        // firstShown+23 is column 2 (Tuesday) of the fourth row, a cell that is also the index of
        // this date while the grid starts on Sunday with leading dates shown.
        DateTime busyDay = firstShown.AddDays(23);
        var appointments = new ObservableCollection<SchedulerAppointment> { design, conference, trip, night, standup, call };
        // Five one-hour visits on the same day, more than a cell can list, so the day gets a "+N"
        // entry.
        foreach (int hour in new[] { 9, 11, 13, 15, 17 })
        {
            appointments.Add(new SchedulerAppointment { Subject = $"Visit {hour}", StartTime = busyDay.AddHours(hour), EndTime = busyDay.AddHours(hour + 1), Background = new SolidColorBrush(Colors.SlateGray) });
        }

        // DisplayDate, the 5th, picks the month shown; TimeZone is the zone that timed
        // appointments are converted into; AllowViewNavigation lets a tap on a day number leave
        // the Month view, as the third step shows.
        var scheduler = new SfScheduler
        {
            View = SchedulerView.Month,
            DisplayDate = month.AddDays(4),
            AppointmentsSource = appointments,
            TimeZone = TimeZoneInfo.CreateCustomTimeZone("UTC+01", TimeSpan.FromHours(1), "UTC+01", "UTC+01"),
            AllowViewNavigation = true,
        };
        scheduler.Tapped += (s, e) => Console.WriteLine($"  Tapped: {e.Element} {Day(e.Date)}{Subjects(e.Appointments)}");
        scheduler.DoubleTapped += (s, e) => Console.WriteLine($"  DoubleTapped: {e.Element} {Day(e.Date)}{Subjects(e.Appointments)}");
        scheduler.LongPressed += (s, e) => Console.WriteLine($"  LongPressed: {e.Element} {Day(e.Date)}{Subjects(e.Appointments)}");
        scheduler.SelectionChanged += (s, e) => Console.WriteLine($"  SelectionChanged: {Day(e.OldValue)} -> {Day(e.NewValue)}");
        scheduler.ViewChanged += (s, e) => Console.WriteLine($"  ViewChanged: {e.OldView} -> {e.NewView}, {Weeks(e.NewVisibleDates)}");
        // The command gets the tap's arguments as an object and casts them back, so a parameter of
        // another type would throw InvalidCastException.
        scheduler.TappedCommand = new Command(e => Console.WriteLine($"  TappedCommand: {((SchedulerTappedEventArgs)e!).Element}"));

        // 1. The month of the display date: its weeks, the view header, the day numbers in the cell style, today, leading and trailing dates.
        Program.Show(scheduler, 800, 600);
        // Kept for the taps below; the helpers re-read the parts from the scheduler each time they
        // are needed.
        MonthViewControl control = Month(scheduler);
        MonthView cells = Part<MonthView>(scheduler);
        // With whole weeks, Weeks prints a count, such as 6 weeks for 42 dates, with the first and
        // last date.
        Console.WriteLine($"scheduler Month of {month:MMMM yyyy} at 800 x 600 (display date {scheduler.DisplayDate:ddd dd}): {Weeks(scheduler.VisibleDates)}");
        Console.WriteLine($"view header {R(Part<MonthViewHeader>(scheduler).Bounds)} [{string.Join(" | ", TextCanvas.Read(Part<MonthViewHeader>(scheduler)))}], cells in {R(cells.Bounds)}, a cell {R(Cell(scheduler, month))}");
        Console.WriteLine($"day numbers [{string.Join(" ", TextCanvas.Read(cells))}]");
        // IndexOf gives -1 when today is not among the visible dates, and the next line prints
        // that instead of a cell.
        int todayIndex = scheduler.VisibleDates.IndexOf(DateTime.Today);
        SchedulerMonthCellStyle cellStyle = scheduler.MonthView.CellStyle;
        Console.WriteLine(todayIndex < 0 ? "today is not shown" : $"today {DateTime.Today:ddd dd} in cell {R(Cell(scheduler, DateTime.Today))} on {Hex(cellStyle.TodayBackground)}, circled in {Hex(scheduler.TodayHighlightBrush)}");
        // Leading dates are those before the 1st and trailing dates those from the next month's
        // 1st on; both lists come from VisibleDates.
        Console.WriteLine($"leading dates {Dates(scheduler.VisibleDates.Where(date => date < month).ToList())} and trailing dates {Dates(scheduler.VisibleDates.Where(date => date >= month.AddMonths(1)).ToList())} on {Hex(cellStyle.LeadingMonthBackground)}, text {cellStyle.LeadingMonthTextStyle.TextColor.ToArgbHex()}; the month's text {cellStyle.TextStyle.TextColor.ToArgbHex()} at {cellStyle.TextStyle.FontSize}");
        string png = Path.Combine(Path.GetTempPath(), "scheduler-month.png");
        SavePng(scheduler, png);
        Console.WriteLine($"drawn through SkiaCanvas to {png}");
        // Each property change in these steps is followed by Program.RunDispatcher before anything
        // is read back from the parts.
        scheduler.MonthView.ShowLeadingAndTrailingDates = false;
        Program.RunDispatcher();
        Console.WriteLine($"ShowLeadingAndTrailingDates = false: day numbers [{string.Join(" ", TextCanvas.Read(Part<MonthView>(scheduler)))}]");
        scheduler.MonthView.ShowLeadingAndTrailingDates = true;
        scheduler.FirstDayOfWeek = DayOfWeek.Monday;
        scheduler.MonthView.NumberOfVisibleWeeks = 2;
        Program.RunDispatcher();
        Console.WriteLine($"FirstDayOfWeek = Monday, NumberOfVisibleWeeks = 2: view header [{string.Join(" | ", TextCanvas.Read(Part<MonthViewHeader>(scheduler)))}], a cell {R(Cell(scheduler, scheduler.VisibleDates[0]))}");
        // The default layout is restored before the second step because the firstShown offsets and
        // busyIndex assume six rows that start on Sunday.
        scheduler.MonthView.NumberOfVisibleWeeks = 6;
        scheduler.FirstDayOfWeek = DayOfWeek.Sunday;
        Program.RunDispatcher();

        // 2. Appointments in their cells: timed, all-day, spanned across days and a week's end, recurring, in another time zone, more than fit.
        MonthAppointmentsView shown = Part<MonthAppointmentsView>(scheduler);
        // Only these four have their own date as their cell; the recurring and time-zoned
        // appointments are placed by the scheduler and are traced separately.
        foreach (SchedulerAppointment appointment in new[] { design, conference, trip, night })
        {
            // GetAppointmentRects can return several rects, one per row an appointment crosses, so
            // the trip prints two.
            Console.WriteLine($"{appointment.Subject} {Day(appointment.StartTime)}-{Day(appointment.EndTime)}{(appointment.IsAllDay ? " all day" : string.Empty)} shown at {string.Join(" ", shown.GetAppointmentRects(appointment).Select(R))}");
        }

        // Asks for the appointments between the first and last visible date, which includes the
        // recurrence's occurrences; these are then picked out by Subject rather than by reference.
        List<SchedulerAppointment> visible = scheduler.GetVisibleAppointments(scheduler.VisibleDates[0], scheduler.VisibleDates[^1]);
        Console.WriteLine($"recurring {standup.Subject} ({standup.RecurrenceRule}): occurrences on {Dates(visible.Where(a => a.Subject == standup.Subject).Select(a => a.ActualStartTime.Date).ToList())}, drawn at {string.Join(" ", visible.Where(a => a.Subject == standup.Subject).SelectMany(shown.GetAppointmentRects).Select(R))}");
        // For each date, IndexOf gives its cell index and GetDayAppointments that cell's list; the
        // next line expects a match, since callIndex is -1 when no day holds the call.
        int callIndex = scheduler.VisibleDates.FindIndex(date => shown.GetDayAppointments(scheduler.VisibleDates.IndexOf(date)).Contains(call));
        Console.WriteLine($"{call.Subject} {call.StartTime:ddd dd HH:mm} {call.StartTimeZone!.Id} is {TimeZoneInfo.ConvertTime(call.StartTime, newYork, scheduler.TimeZone):ddd dd HH:mm} in the scheduler's {scheduler.TimeZone.Id}: shown on {scheduler.VisibleDates[callIndex]:ddd dd} at {string.Join(" ", shown.GetAppointmentRects(call).Select(R))}");
        int busyIndex = scheduler.VisibleDates.IndexOf(busyDay);
        // Only appointments that got at least one rect are listed as shown; the rest are counted
        // in "+N". For example, if three of the five visits fit, the cell reads "+2".
        Console.WriteLine($"{busyDay:ddd dd} has {shown.GetDayAppointments(busyIndex).Count} appointments; its cell shows {string.Join(", ", shown.GetDayAppointments(busyIndex).Where(a => shown.GetAppointmentRects(a).Count > 0).Select(a => a.Subject))} and \"+{shown.GetMoreCount(busyIndex)}\" at {R(shown.GetMoreRect(busyIndex))}");
        scheduler.MonthView.AppointmentDisplayMode = SchedulerMonthAppointmentDisplayMode.Indicator;
        scheduler.MonthView.AppointmentIndicatorCount = 3;
        Program.RunDispatcher();
        // Take(3) matches AppointmentIndicatorCount, so the dots' colours are the first three
        // appointments' backgrounds; a zero count from TextCanvas.Read confirms no subjects were
        // drawn as text.
        Console.WriteLine($"AppointmentDisplayMode = Indicator, AppointmentIndicatorCount = 3: {busyDay:ddd dd} shows dots in {string.Join(" ", shown.GetDayAppointments(busyIndex).Take(3).Select(a => Hex(a.Background)))}, {conference.StartTime:ddd dd} in {string.Join(" ", shown.GetDayAppointments(scheduler.VisibleDates.IndexOf(conference.StartTime)).Take(3).Select(a => Hex(a.Background)))}; no text drawn: {TextCanvas.Read(shown).Count == 0}");
        SavePng(scheduler, Path.Combine(Path.GetTempPath(), "scheduler-month-indicators.png"));
        scheduler.MonthView.AppointmentDisplayMode = SchedulerMonthAppointmentDisplayMode.None;
        Program.RunDispatcher();
        Console.WriteLine($"AppointmentDisplayMode = None: texts drawn {TextCanvas.Read(shown).Count}");
        // Text mode is restored because the taps and hovers below aim at appointment rects and the
        // "+N" rect, which this mode lays out.
        scheduler.MonthView.AppointmentDisplayMode = SchedulerMonthAppointmentDisplayMode.Text;
        Program.RunDispatcher();

        // 3. Taps, double taps and long presses on cells, day numbers, appointments and the "+N"; refused dates; the view header.
        DateTime plain = month.AddDays(13);
        Console.WriteLine($"tap the cell of {plain:ddd dd}:");
        // CellPoint's default of 85 below the cell's top keeps the tap under the day number, so it
        // hits the cell, not the day number.
        Tap(control, CellPoint(scheduler, plain));
        Console.WriteLine($"double tap the cell of {conference.StartTime:ddd dd}:");
        // The third argument makes it a double tap; the point sits 70 below the top of the
        // conference's first day.
        Tap(control, CellPoint(scheduler, conference.StartTime, 70), 2);
        Console.WriteLine($"long press the cell of {plain.AddDays(1):ddd dd}:");
        LongPress(control, CellPoint(scheduler, plain.AddDays(1)));
        Console.WriteLine($"tap {trip.Subject} in the week of its end:");
        // The last rect is the trip's piece in the week of its end; Offset moves its centre from
        // cell coordinates into the Month view's by adding the cells' Y.
        Tap(control, Offset(shown.GetAppointmentRects(trip)[^1].Center, scheduler));
        // SelectedAppointment is read after the tap; a null list of selection rects is printed as
        // none.
        Console.WriteLine($"  SelectedAppointment {Subjects(new[] { scheduler.SelectedAppointment! }).Trim()}, selection border at {string.Join(" ", (Part<SelectionView>(scheduler).GetSelectedAppointmentRects() ?? new List<Rect>()).Select(R))}");
        Console.WriteLine($"tap the \"+{shown.GetMoreCount(busyIndex)}\" of {busyDay:ddd dd}:");
        Tap(control, Offset(shown.GetMoreRect(busyIndex).Center, scheduler));
        // Saturdays fail the predicate and, with the minimum on the 3rd, the 1st lies before the
        // minimum, so both taps below should be refused.
        scheduler.SelectableDayPredicate = date => date.DayOfWeek != DayOfWeek.Saturday;
        scheduler.MinimumDateTime = month.AddDays(2);
        Program.RunDispatcher();
        // The first Saturday of the month among the visible dates; every month has one, so First
        // finds a date.
        DateTime saturday = scheduler.VisibleDates.First(date => date.Month == month.Month && date.DayOfWeek == DayOfWeek.Saturday);
        // With &&, the 1st is tapped only if the Saturday tap was refused, and "refused" is
        // printed only when both were.
        Console.WriteLine($"Saturdays disabled, minimum {month.AddDays(2):ddd dd}: tap {saturday:ddd dd} and {month:ddd dd}: {(TapRefused(scheduler, saturday) && TapRefused(scheduler, month) ? "refused" : "selected")}");
        SavePng(scheduler, Path.Combine(Path.GetTempPath(), "scheduler-month-disabled.png"));
        // The limits are cleared before the next taps, which would otherwise be refused on the
        // same grounds.
        scheduler.SelectableDayPredicate = null;
        scheduler.MinimumDateTime = DateTime.MinValue;
        Console.WriteLine("tap the view header's Wed:");
        // With Sunday first, day index 3 is Wednesday; y 10 lies in the view header, which sits
        // above the cells.
        Tap(control, new Point(Part<MonthViewHeader>(scheduler).GetDayRect(3).Center.X, 10));
        Console.WriteLine($"tap the day number of {plain:ddd dd} (AllowViewNavigation):");
        // The last argument true gives the day number's rect rather than the whole cell, so with
        // AllowViewNavigation the tap switches the view, printed on the next line.
        Tap(control, Offset(MonthView.GetCellRect(scheduler, scheduler.VisibleDates, plain, cells.Width, cells.Height, true).Center, scheduler));
        Program.RunDispatcher();
        Console.WriteLine($"  now {scheduler.View}: {Dates(scheduler.VisibleDates)}");
        // Month is restored before Month(scheduler) is used again, since that helper casts the
        // layout to the Month view.
        scheduler.View = SchedulerView.Month;
        Program.RunDispatcher();

        // 4. Forward and Backward, swipes along the navigation direction, keys past the visible dates, DisplayDate and SelectedDate from code.
        Console.WriteLine("Forward, then Backward:");
        scheduler.Forward();
        scheduler.Backward();
        Console.WriteLine("swipe left, then right:");
        // A negative X offset swipes left; a positive one swipes right.
        Swipe(scheduler, new Point(-200, 0));
        Swipe(scheduler, new Point(200, 0));
        // With vertical navigation a sideways swipe does not change the month; only the upward
        // swipe does.
        scheduler.MonthView.NavigationDirection = SchedulerMonthNavigationDirection.Vertical;
        Console.WriteLine("NavigationDirection = Vertical: swipe left (nothing), then up:");
        Swipe(scheduler, new Point(-200, 0));
        Swipe(scheduler, new Point(0, -200));
        scheduler.MonthView.NavigationDirection = SchedulerMonthNavigationDirection.Horizontal;
        // The last visible date, so Right moves the selection past the visible range.
        DateTime last = scheduler.VisibleDates[^1];
        Console.WriteLine($"SelectedDate = {last:ddd dd} from code, then keys Right (past the last visible date), Up, Left:");
        scheduler.SelectedDate = last;
        foreach (KeyboardKey key in new[] { KeyboardKey.Right, KeyboardKey.Up, KeyboardKey.Left })
        {
            // Keys go straight to the Month view's keyboard listener; Single throws unless there
            // is exactly one.
            Month(scheduler).GetListeners<IKeyboardListener>().Single().OnKeyDown(new KeyEventArgs(key));
        }

        Console.WriteLine($"DisplayDate = {month.AddMonths(2):dd MMM} from code:");
        scheduler.DisplayDate = month.AddMonths(2);
        // The selected cell's rect is computed in the month now shown, before SelectedDate is set;
        // the rect depends only on the date's place in that grid.
        Console.WriteLine($"SelectedDate = {month.AddMonths(2).AddDays(9):ddd dd} from code: selected cell {R(Cell(scheduler, month.AddMonths(2).AddDays(9)))}");
        scheduler.SelectedDate = month.AddMonths(2).AddDays(9);
        // The first month is shown again so the fifth step's cell and appointment rects refer to
        // the dates traced earlier.
        scheduler.DisplayDate = month.AddDays(4);
        Program.RunDispatcher();

        // 5. Mouse hover, right to left, the cell and view header templates, and the style from SfSchedulerStyles.xaml.
        SchedulerMouseHoverView hover = Part<SchedulerMouseHoverView>(scheduler);
        // Hovers the cell body, then its day number, then an appointment, each printing the hover
        // view's highlight rects.
        Hover(Month(scheduler), CellPoint(scheduler, plain));
        Console.WriteLine($"hover the cell of {plain:ddd dd}: highlight {string.Join(" ", hover.GetHoverRects().Select(R))}");
        Hover(Month(scheduler), Offset(MonthView.GetCellRect(scheduler, scheduler.VisibleDates, plain, cells.Width, cells.Height, true).Center, scheduler));
        Console.WriteLine($"hover its day number: highlight {string.Join(" ", hover.GetHoverRects().Select(R))}");
        Hover(Month(scheduler), Offset(shown.GetAppointmentRects(design)[0].Center, scheduler));
        Console.WriteLine($"hover {design.Subject}: highlight {string.Join(" ", hover.GetHoverRects().Select(R))}");
        // An Exited pointer ends the hover before the layout changes.
        Hover(Month(scheduler), Point.Zero, PointerActions.Exited);
        scheduler.FlowDirection = FlowDirection.RightToLeft;
        Program.RunDispatcher();
        // In right to left, the first visible date's cell and the view header labels are expected
        // from the right side.
        Console.WriteLine($"right to left: the first date's cell {R(Cell(scheduler, scheduler.VisibleDates[0]))}, view header [{string.Join(" | ", TextCanvas.Read(Part<MonthViewHeader>(scheduler)))}] from the right, {conference.Subject} at {string.Join(" ", Part<MonthAppointmentsView>(scheduler).GetAppointmentRects(conference).Select(R))}; tap the cell of {plain:ddd dd}:");
        Tap(Month(scheduler), CellPoint(scheduler, plain));
        SavePng(scheduler, Path.Combine(Path.GetTempPath(), "scheduler-month-rtl.png"));
        scheduler.FlowDirection = FlowDirection.LeftToRight;
        // Plain Labels as templates; the cell and view header parts then host one view per date,
        // bound to that date.
        scheduler.MonthView.CellTemplate = new DataTemplate(() => new Label());
        scheduler.MonthView.ViewHeaderTemplate = new DataTemplate(() => new Label());
        Program.RunDispatcher();
        MonthView templated = Part<MonthView>(scheduler);
        // Children[0]'s BindingContext is cast to DateTime, so a template bound to anything else
        // would throw here.
        Console.WriteLine($"a cell template: {templated.Children.Count} views, the first bound to {Day((DateTime)templated.Children[0].BindingContext)} over {R(templated.Children[0].Bounds)}; a view header template: {Part<MonthViewHeader>(scheduler).Children.Count} views, the first bound to {Day((DateTime)Part<MonthViewHeader>(scheduler).Children[0].BindingContext)}");
        // With the templates removed, the child views go and the day numbers are drawn as text
        // again, which TextCanvas.Read counts.
        scheduler.MonthView.CellTemplate = null;
        scheduler.MonthView.ViewHeaderTemplate = null;
        Program.RunDispatcher();
        Console.WriteLine($"templates removed: {Part<MonthView>(scheduler).Children.Count} and {Part<MonthViewHeader>(scheduler).Children.Count} views, the day numbers drawn again ({TextCanvas.Read(Part<MonthView>(scheduler)).Count})");
        // cellStyle was read in the first step and is read again here, after every change made in
        // between.
        Console.WriteLine($"style from SfSchedulerStyles.xaml with the app's palette: cells {Hex(cellStyle.Background)}, today {Hex(cellStyle.TodayBackground)}, leading {Hex(cellStyle.LeadingMonthBackground)} text {cellStyle.LeadingMonthTextStyle.TextColor.ToArgbHex()}, trailing {Hex(cellStyle.TrailingMonthBackground)} text {cellStyle.TrailingMonthTextStyle.TextColor.ToArgbHex()}, the month's text at {cellStyle.TextStyle.FontSize}");
        return 0;
    }

    /// <summary>Gets the Month view.</summary>
    private static MonthViewControl Month(SfScheduler scheduler) => (MonthViewControl)scheduler.SchedulerLayout!;

    /// <summary>Gets a part of the Month view: the view header, the cells, the appointments, the selection or the hover.</summary>
    private static T Part<T>(SfScheduler scheduler) => Month(scheduler).Children.OfType<T>().First();

    /// <summary>Gets the cell of a visible date in the cells' coordinates.</summary>
    private static Rect Cell(SfScheduler scheduler, DateTime date) => MonthView.GetCellRect(scheduler, scheduler.VisibleDates, date, Part<MonthView>(scheduler).Width, Part<MonthView>(scheduler).Height, false);

    /// <summary>Gets a point of the cells in the Month view's coordinates.</summary>
    private static Point Offset(Point point, SfScheduler scheduler) => new Point(point.X, point.Y + Part<MonthView>(scheduler).Y);

    /// <summary>Gets a point in a date's cell (below its day number and left of its middle by default) in the Month view's coordinates.</summary>
    private static Point CellPoint(SfScheduler scheduler, DateTime date, double y = 85)
    {
        // Cell gives the whole cell in the cells' coordinates; the false argument asks for the
        // cell, not its day number.
        Rect cell = Cell(scheduler, date);
        // 10 in from the cell's left edge and y down from its top; only Y is shifted by Offset, so
        // X is taken as already matching the Month view's coordinates.
        return Offset(new Point(cell.X + 10, cell.Y + y), scheduler);
    }

    /// <summary>Swipes by touch across the Month view by an offset.</summary>
    private static void Swipe(SfScheduler scheduler, Point offset)
    {
        // The middle of the 800 by 600 area the scheduler is shown in.
        Point start = new Point(400, 300);
        // A touch press and a release at the offset point with no move in between; RunDispatcher
        // follows before the next swipe or read.
        Pointer(Month(scheduler), start, PointerActions.Pressed, PointerDeviceType.Touch);
        Pointer(Month(scheduler), start.Offset(offset.X, offset.Y), PointerActions.Released, PointerDeviceType.Touch);
        Program.RunDispatcher();
    }

    /// <summary>Taps a date's cell and tells whether the tap was refused (no event, no selection).</summary>
    private static bool TapRefused(SfScheduler scheduler, DateTime date)
    {
        // The selection before the tap, compared afterwards to see whether the tap changed it.
        DateTime? selected = scheduler.SelectedDate;
        int taps = 0;
        // The counting handler is added only for this one tap and removed straight after, so other
        // taps are not counted.
        EventHandler<SchedulerTappedEventArgs> count = (s, e) => taps++;
        scheduler.Tapped += count;
        Tap(Month(scheduler), CellPoint(scheduler, date));
        scheduler.Tapped -= count;
        // A tap counts as refused only when it raised no Tapped event and left SelectedDate
        // unchanged.
        return taps == 0 && scheduler.SelectedDate == selected;
    }

    /// <summary>
    /// The invariant culture keeps day and month names the same on any machine; a null date prints
    /// "none".
    /// </summary>
    private static string Day(DateTime? date) => date?.ToString("ddd dd MMM", CultureInfo.InvariantCulture) ?? "none";

    /// <summary>
    /// A count divisible by 7, such as 42, prints as whole weeks; an empty list also passes the % 7
    /// test and would fail on dates[0], so callers pass at least one date.
    /// </summary>
    private static string Weeks(List<DateTime> dates) => dates.Count % 7 == 0 ? $"{dates.Count / 7} weeks from {Day(dates[0])} to {Day(dates[^1])}" : Dates(dates);
}
