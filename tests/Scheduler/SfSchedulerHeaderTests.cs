/*
 * Tests the scheduler's header bar, the dragging of all-day appointments and the placing of time
 * region templates, driving the control by taps, keys and pointer sequences and then reading
 * bounds, visible dates, titles and event order. Bar finds the one SchedulerHeaderLayout. Press
 * taps a named header button where it is shown and then runs the host. PressKey sends a key-down
 * to the bar's keyboard listener. AllDayDrag replays press, optional long press, move and release
 * on the all-day panel. Dates are built from the fixed Wednesday, except where the Today button
 * and date picker are compared with DateTime.Today.
 */
using System.Collections.ObjectModel;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Scheduler;
using static Example.SchedulerSample;

namespace Tests;

/// <summary>The header bar of SfScheduler, the dragging of all-day appointments and the time region templates over wide resource columns, through the control as a host app uses it.</summary>
public class SfSchedulerHeaderTests
{
    /// <summary>A Wednesday; its week runs from Sunday the 9th to Saturday the 15th.</summary>
    private static readonly DateTime Wednesday = new DateTime(2025, 3, 12);

    /// <summary>
    /// Single throws unless exactly one header layout exists, so a missing or doubled header also
    /// fails the test.
    /// </summary>
    private static SchedulerHeaderLayout Bar(SfScheduler scheduler) => scheduler.Children.OfType<SchedulerHeaderLayout>().Single();

    /// <summary>
    /// Single on the button name throws if that button is not shown. GetShownRect turns the
    /// button's laid-out Rect into where it appears, so taps still land correctly under
    /// RightToLeft. Running the host afterwards lets navigation and drop-downs settle before the
    /// assertions.
    /// </summary>
    private static void Press(SfScheduler scheduler, string button)
    {
        SchedulerHeaderLayout bar = Bar(scheduler);
        Tap(bar, SchedulerHeaderLayout.GetShownRect(bar, bar.GetButtons().Single(item => item.Name == button).Rect).Center);
        Host.Run();
    }

    private static void PressKey(SfScheduler scheduler, KeyboardKey key, bool isShift = false)
    {
        // No Host.Run follows a key. isShift sets IsShiftKeyPressed, which turns Tab into
        // Shift+Tab.
        Bar(scheduler).GetListeners<IKeyboardListener>().Single().OnKeyDown(new KeyEventArgs(key) { IsShiftKeyPressed = isShift });
    }

    /// <summary>
    /// Theme keys set before the scheduler is built give the header a lavender fill and font size
    /// 17. At 800 x 600 the header takes the top 50 and the view the remaining 550. The title drawn
    /// is the display month in "MMMM yyyy" form.
    /// </summary>
    [Fact]
    public void TheHeaderBarShowsTheTitleInItsStyleAboveTheViewAndItsButtonsNavigatePickADateAndSwitchViews()
    {
        Application application = Application.Current ?? new Application();
        application.Resources["SfSchedulerNormalHeaderBackground"] = new SolidColorBrush(Colors.Lavender);
        application.Resources["SfSchedulerNormalHeaderFontSize"] = 17d;
        var scheduler = new SfScheduler { View = SchedulerView.Week, DisplayDate = Wednesday.AddHours(8), AllowedViews = SchedulerViews.Day | SchedulerViews.Week };
        Host.Show(scheduler, 800, 600);
        SchedulerHeaderLayout bar = Bar(scheduler);
        Assert.Equal((new Rect(0, 0, 800, 50), new Rect(0, 50, 800, 550)), (bar.Bounds, ((View)scheduler.SchedulerLayout!).Bounds));
        Assert.Equal((Colors.Lavender, 17d), (((SolidColorBrush)scheduler.HeaderView.Background).Color, scheduler.HeaderView.TextStyle.FontSize));
        var (canvas, recorder) = RecordingCanvas.Create();
        bar.Draw(canvas, new RectF(0, 0, 800, 50));
        Assert.Equal(Colors.Lavender, recorder.Calls.First(call => call.Name == "FillRectangle").Fill);
        Assert.Contains(recorder.Calls, call => call.Name == "DrawString" && (string)call.Args[0]! == Wednesday.ToString("MMMM yyyy"));

        // In Week view, Forward moves the first visible date 7 days on to the next Sunday. Two
        // Backward presses then land one week before the starting week, which is still the same
        // month, so the title keeps that month.
        Press(scheduler, "Forward");
        Assert.Equal(new DateTime(2025, 3, 16), scheduler.VisibleDates[0]);
        Press(scheduler, "Backward");
        Press(scheduler, "Backward");
        Assert.Equal((new DateTime(2025, 3, 2), "March 2025"), (scheduler.VisibleDates[0], bar.Title));
        Press(scheduler, "Today");
        Assert.Contains(DateTime.Today, scheduler.VisibleDates);

        // The picker opens right under the 50-high header, on the current month of DateTime.Today.
        // Stepping to the next month and tapping Month plus 14 days closes it and makes that day
        // the display date, a visible date and the source of the title.
        Press(scheduler, "DatePicker");
        CalendarViewDropDown calendar = scheduler.Children.OfType<CalendarViewDropDown>().Single();
        Assert.Equal((true, new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), 50d), (calendar.IsVisible, calendar.Month, calendar.Y));
        Tap(calendar, calendar.NextMonthRect.Center);
        DateTime picked = calendar.Month.AddDays(14);
        Tap(calendar, calendar.GetDateRect(picked).Center);
        Host.Run();
        Assert.Equal((picked, false), (scheduler.DisplayDate.Date, calendar.IsVisible));
        Assert.Contains(picked, scheduler.VisibleDates);
        Assert.Equal(picked.ToString("MMMM yyyy"), bar.Title);

        // The views drop-down lists only AllowedViews, in row order; row 0 selects Day and closes
        // the list. With AllowedViews set to Default, no Views button is shown.
        Press(scheduler, "Views");
        AllowedViewsDropDown views = scheduler.Children.OfType<AllowedViewsDropDown>().Single();
        Assert.Equal(new[] { SchedulerViews.Day, SchedulerViews.Week }, views.Views);
        Tap(views, views.GetRowRect(0).Center);
        Assert.Equal((SchedulerView.Day, false), (scheduler.View, views.IsVisible));
        Press(scheduler, "Views");
        Tap(views, views.GetRowRect(1).Center);
        Assert.Equal(SchedulerView.Week, scheduler.View);
        scheduler.AllowedViews = SchedulerViews.Default;
        Assert.DoesNotContain(bar.GetButtons(), button => button.Name == "Views");
    }

    [Fact]
    public void TabFocusesTheHeaderButtonsInTurnEnterPressesOneAKeyInTheViewTakesTheFocusAndRightToLeftMirrorsThem()
    {
        // This test fixes the focus order. Tab from no focus reaches Backward; Shift+Tab from
        // Backward clears focus; Shift+Tab from none wraps to Today; two more reach Forward, and
        // Enter presses it, moving one week ahead. A Down key in the view then clears the header
        // focus.
        var scheduler = new SfScheduler { View = SchedulerView.Week, DisplayDate = Wednesday.AddHours(8) };
        Host.Show(scheduler, 800, 600);
        SchedulerHeaderLayout bar = Bar(scheduler);
        PressKey(scheduler, KeyboardKey.Tab);
        Assert.Equal("Backward", bar.FocusedButton);
        PressKey(scheduler, KeyboardKey.Tab, true);
        Assert.Null(bar.FocusedButton);
        PressKey(scheduler, KeyboardKey.Tab, true);
        Assert.Equal("Today", bar.FocusedButton);
        PressKey(scheduler, KeyboardKey.Tab, true);
        PressKey(scheduler, KeyboardKey.Tab, true);
        PressKey(scheduler, KeyboardKey.Enter);
        Assert.Equal(("Forward", new DateTime(2025, 3, 16)), (bar.FocusedButton, scheduler.VisibleDates[0]));
        Key(scheduler, KeyboardKey.Down);
        Assert.Null(bar.FocusedButton);

        // Under RightToLeft the second button shows at 724 to 758 of 800. Forward still moves a
        // week ahead, now two weeks past the starting week, and the date picker drops at the left
        // edge as a 280 square under the header.
        scheduler.FlowDirection = FlowDirection.RightToLeft;
        Host.Run();
        Assert.Equal(new Rect(724, 8, 34, 34), SchedulerHeaderLayout.GetShownRect(bar, bar.GetButtons()[1].Rect));
        Press(scheduler, "Forward");
        Press(scheduler, "DatePicker");
        Assert.Equal(new DateTime(2025, 3, 23), scheduler.VisibleDates[0]);
        Assert.Equal(new Rect(0, 50, 280, 280), scheduler.Children.OfType<CalendarViewDropDown>().Single().Bounds);
    }

    /// <summary>
    /// Touch press, move and release are given in panel coordinates. The optional long press goes
    /// to the point shifted by the panel's X and Y, and the host runs once after the release.
    /// </summary>
    private static void AllDayDrag(SfScheduler scheduler, Point start, Point end, bool isLongPressed = true)
    {
        AllDayAppointmentsLayout allDay = Part<AllDayAppointmentsLayout>(scheduler);
        Pointer(allDay, start, PointerActions.Pressed, PointerDeviceType.Touch);
        if (isLongPressed)
        {
            LongPress(Control(scheduler), start.Offset(allDay.X, allDay.Y));
        }

        Pointer(allDay, end, PointerActions.Moved, PointerDeviceType.Touch);
        Pointer(allDay, end, PointerActions.Released, PointerDeviceType.Touch);
        Host.Run();
    }

    /// <summary>
    /// Without a long press nothing starts: no events fire and the appointment stays put. With one,
    /// a move right by 750/7, one of seven equal parts of 750, shifts the all-day appointment one
    /// day later while keeping it all-day.
    /// </summary>
    [Fact]
    public void LongPressedAllDayAppointmentsDragToAnotherDayOfThePanelAndIntoATimeSlot()
    {
        var trip = new SchedulerAppointment { Subject = "Trip", StartTime = Wednesday, EndTime = Wednesday.AddDays(1), IsAllDay = true };
        var scheduler = new SfScheduler { View = SchedulerView.Week, DisplayDate = Wednesday.AddHours(8), AppointmentsSource = new ObservableCollection<SchedulerAppointment> { trip } };
        Host.Show(scheduler, 800, 600);
        var events = new List<string>();
        scheduler.AppointmentDragStarting += (s, e) => events.Add("starting");
        scheduler.AppointmentDragOver += (s, e) => events.Add($"over {e.DraggingTime:dd HH:mm}");
        scheduler.AppointmentDrop += (s, e) => events.Add($"drop {e.DropTime:dd HH:mm}");
        AllDayAppointmentsLayout allDay = Part<AllDayAppointmentsLayout>(scheduler);
        Point start = allDay.GetAppointmentRects(trip).Single().Center;
        AllDayDrag(scheduler, start, start.Offset(750 / 7d, 0), false);
        Assert.Empty(events);
        AllDayDrag(scheduler, start, start.Offset(750 / 7d, 0));
        Assert.Equal((Wednesday.AddDays(1), Wednesday.AddDays(2), true), (trip.StartTime, trip.EndTime, trip.IsAllDay));

        // To reach a time slot, the slot point is converted to panel coordinates by subtracting
        // the time area's vertical scroll and adding the panel's height. Dropping at 10:00 makes a
        // timed one-hour appointment; DragOver and Drop report the same time, and it leaves the
        // all-day panel for one rect in the day view.
        Point slot = SlotPoint(scheduler, Wednesday.AddDays(2).AddHours(10));
        AllDayDrag(scheduler, allDay.GetAppointmentRects(trip).Single().Center, new Point(slot.X, slot.Y - Scroll(scheduler).ScrollY + allDay.Height));
        Assert.Equal(new[] { "starting", "over 13 00:00", "drop 13 00:00", "starting", "over 14 10:00", "drop 14 10:00" }, events);
        Assert.Equal((Wednesday.AddDays(2).AddHours(10), Wednesday.AddDays(2).AddHours(11), false), (trip.StartTime, trip.EndTime, trip.IsAllDay));
        Assert.Single(Slots<DayAppointmentsView>(scheduler).CanSelectAppointment(trip, out List<Rect>? rects) ? rects! : new List<Rect>());
        Assert.Empty(allDay.GetAppointmentRects(trip));
    }

    [Fact]
    public void WithResourcesALongPressedAllDayAppointmentDropsIntoTheScrolledTimeSlotUnderIt()
    {
        // With three days and one resource visible at a time, the view is first scrolled to 500,
        // 400. The all-day panel is found inside the ResourceHeaderLayout of the control's grid,
        // and the long press goes to that header. The drop point subtracts the 400 scroll and adds
        // the panel height, and the drop reports the slot's time and the first resource.
        var offsite = new SchedulerAppointment { Subject = "Offsite", StartTime = Wednesday, EndTime = Wednesday.AddDays(1), IsAllDay = true, ResourceIds = new ObservableCollection<object> { 1 } };
        var scheduler = new SfScheduler
        {
            View = SchedulerView.Day,
            DaysView = new SchedulerDaysView { NumberOfVisibleDays = 3 },
            DisplayDate = Wednesday,
            AppointmentsSource = new ObservableCollection<SchedulerAppointment> { offsite },
            ResourceView = new SchedulerResourceView { Resources = new ObservableCollection<SchedulerResource> { new SchedulerResource { Name = "Ann", Id = 1 }, new SchedulerResource { Name = "Bob", Id = 2 } }, VisibleResourceCount = 1 },
        };
        Host.Show(scheduler, 800, 600);
        var events = new List<string>();
        scheduler.AppointmentDragStarting += (s, e) => events.Add("starting");
        scheduler.AppointmentDrop += (s, e) => events.Add($"drop {e.DropTime:dd HH:mm} {e.TargetResource?.Name}");
        Scroll(scheduler).ScrollToAsync(500, 400, false);
        Host.Run();
        ResourceHeaderLayout header = Control(scheduler).Children.OfType<Grid>().Select(grid => ((ScrollView)grid.Children[0]).Content).OfType<ResourceHeaderLayout>().Single();
        AllDayAppointmentsLayout allDay = header.Children.OfType<AllDayAppointmentsLayout>().Single();
        Point start = allDay.GetAppointmentRects(offsite).Single().Center;
        Point slot = SlotPoint(scheduler, Wednesday.AddDays(2).AddHours(10), 0);

        Pointer(allDay, start, PointerActions.Pressed, PointerDeviceType.Touch);
        LongPress(header, start.Offset(allDay.X, allDay.Y));
        Pointer(allDay, new Point(slot.X, slot.Y - 400 + allDay.Height), PointerActions.Moved, PointerDeviceType.Touch);
        Pointer(allDay, new Point(slot.X, slot.Y - 400 + allDay.Height), PointerActions.Released, PointerDeviceType.Touch);
        Host.Run();

        Assert.Equal(new[] { "starting", "drop 14 10:00 Ann" }, events);
        Assert.Equal((Wednesday.AddDays(2).AddHours(10), false), (offsite.StartTime, offsite.IsAllDay));
    }

    [Fact]
    public void TimeRegionTemplatesStandOverTheirResourcesColumnsWhileTheColumnsFitTheViewPort()
    {
        // Two resources over two days give four columns 187.5 wide, with each resource's two days
        // side by side, and 50 per hour. The day-one 13:00 to 15:00 region for resource 2 falls in
        // column 2, at X 375, Y 650 and height 100. The day-two 9:00 to 10:00 region for resources
        // 1 and 2 falls in columns 1 and 3, at X 187.5 and 562.5, Y 450.
        var daysView = new SchedulerDaysView { NumberOfVisibleDays = 2, TimeRegionTemplate = new DataTemplate(() => new Label()) };
        daysView.TimeRegions.Add(new SchedulerTimeRegion { StartTime = Wednesday.AddHours(13), EndTime = Wednesday.AddHours(15), ResourceIds = new ObservableCollection<object> { 2 } });
        daysView.TimeRegions.Add(new SchedulerTimeRegion { StartTime = Wednesday.AddDays(1).AddHours(9), EndTime = Wednesday.AddDays(1).AddHours(10), ResourceIds = new ObservableCollection<object> { 1, 2 } });
        var resources = new ObservableCollection<SchedulerResource>(Enumerable.Range(1, 2).Select(id => new SchedulerResource { Name = "R" + id, Id = id }));
        var scheduler = new SfScheduler { View = SchedulerView.Day, DaysView = daysView, DisplayDate = Wednesday.AddHours(8), ResourceView = new SchedulerResourceView { Resources = resources } };
        Host.Show(scheduler, 800, 600);
        Assert.Equal(new[] { new Rect(187.5, 450, 187.5, 50), new Rect(375, 650, 187.5, 100), new Rect(562.5, 450, 187.5, 50) }, Slots<DayView>(scheduler).Children.Select(view => ((View)view).Bounds).OrderBy(rect => rect.X));
    }

    [Fact]
    public void TimeRegionTemplatesStandOverTheirResourcesColumnsWhileTheColumnsAreWiderThanTheViewPort()
    {
        // With one resource visible, the content spans 8 columns of 375, giving 3000 wide, and 24
        // hours of 50, giving 1200 tall. The every-second-day region for resources 2 and 3 covers
        // day one only, in columns 2 and 4 at X 750 and 1500. These templates are hosted in
        // SpecialTimeRegionTemplateView, and DayView stays empty.
        var daysView = new SchedulerDaysView { NumberOfVisibleDays = 2, TimeRegionTemplate = new DataTemplate(() => new Label()) };
        daysView.TimeRegions.Add(new SchedulerTimeRegion { StartTime = Wednesday.AddHours(13), EndTime = Wednesday.AddHours(15), RecurrenceRule = "FREQ=DAILY;INTERVAL=2", ResourceIds = new ObservableCollection<object> { 2, 3 } });
        var resources = new ObservableCollection<SchedulerResource>(Enumerable.Range(1, 4).Select(id => new SchedulerResource { Name = "R" + id, Id = id }));
        var scheduler = new SfScheduler { View = SchedulerView.Day, DaysView = daysView, DisplayDate = Wednesday.AddHours(8), ResourceView = new SchedulerResourceView { Resources = resources, VisibleResourceCount = 1 } };
        Host.Show(scheduler, 800, 600);
        SpecialTimeRegionTemplateView regions = Slots<SpecialTimeRegionTemplateView>(scheduler);
        Assert.Equal(new Rect(0, 0, 3000, 1200), regions.Bounds);
        Assert.Equal(new[] { new Rect(750, 650, 375, 100), new Rect(1500, 650, 375, 100) }, regions.Children.Select(view => view.Bounds).OrderBy(rect => rect.X));
        Assert.Empty(Slots<DayView>(scheduler).Children);

        // After Forward two regions still show. Under RightToLeft the X values match 750 and 1500
        // mirrored across 3000 with width 375: 3000 - 750 - 375 = 1875 and 3000 - 1500 - 375 =
        // 1125.
        scheduler.Forward();
        Host.Run();
        Assert.Equal((2, 0), (Slots<SpecialTimeRegionTemplateView>(scheduler).Children.Count, Slots<DayView>(scheduler).Children.Count));
        scheduler.FlowDirection = FlowDirection.RightToLeft;
        Host.Run();
        Assert.Equal(new[] { 1125d, 1875 }, Slots<SpecialTimeRegionTemplateView>(scheduler).Children.Select(view => view.X).Order());
    }
}
