// The sample of the SfScheduler example, which the tests compile too: a business object bound through a mapping, the
// host's way to find the scheduler's views, to send them taps, presses, hovers and keys, and to draw them on a canvas.
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Scheduler;

namespace Example;

/// <summary>A meeting of the app's own, shown through <see cref="SchedulerAppointmentMapping"/>.</summary>
public class Meeting
{
    /// <summary>Gets or sets the title.</summary>
    public string Title { get; set; } = string.Empty;

    /// <summary>Gets or sets the start.</summary>
    public DateTime From { get; set; }

    /// <summary>Gets or sets the end.</summary>
    public DateTime To { get; set; }

    /// <summary>Gets or sets the colour.</summary>
    public Color Colour { get; set; } = Colors.SeaGreen;

    /// <summary>Gets or sets the reminders.</summary>
    public List<MeetingAlert> Alerts { get; set; } = new List<MeetingAlert>();
}

/// <summary>A reminder of a meeting, shown through <see cref="SchedulerReminderMapping"/>.</summary>
public class MeetingAlert
{
    /// <summary>Gets or sets how long before the meeting the alert is due.</summary>
    public TimeSpan Before { get; set; }
}

/// <summary>A canvas that keeps the texts drawn on it, to read what a view shows.</summary>
public class TextCanvas : System.Reflection.DispatchProxy
{
    /// <summary>Gets the texts drawn, in order.</summary>
    internal List<string> Texts { get; } = new List<string>();

    /// <summary>Gets the texts that a view draws.</summary>
    internal static List<string> Read(SfView view)
    {
        ICanvas canvas = Create<ICanvas, TextCanvas>();
        view.Draw(canvas, new RectF(0, 0, (float)view.Width, (float)view.Height));
        return ((TextCanvas)(object)canvas).Texts;
    }

    /// <inheritdoc/>
    protected override object? Invoke(System.Reflection.MethodInfo? method, object?[]? args)
    {
        if (method!.Name == "DrawString")
        {
            this.Texts.Add((string)args![0]!);
        }

        return method.ReturnType != typeof(void) && method.ReturnType.IsValueType ? Activator.CreateInstance(method.ReturnType) : null;
    }
}

/// <summary>The host's access to the scheduler's views and input.</summary>
internal static class SchedulerSample
{
    /// <summary>Gets the mapping of <see cref="Meeting"/>.</summary>
    internal static SchedulerAppointmentMapping MeetingMapping => new SchedulerAppointmentMapping
    {
        Subject = nameof(Meeting.Title),
        StartTime = nameof(Meeting.From),
        EndTime = nameof(Meeting.To),
        Background = nameof(Meeting.Colour),
        Reminders = nameof(Meeting.Alerts),
        ReminderMapping = new SchedulerReminderMapping { TimeBeforeStart = nameof(MeetingAlert.Before) },
    };

    /// <summary>Gets the day view (view header, all-day panel, scrolled time slots).</summary>
    internal static DayViewControl Control(SfScheduler scheduler) => (DayViewControl)scheduler.SchedulerLayout!;

    /// <summary>Gets the scroll view of the time slots.</summary>
    internal static ScrollView Scroll(SfScheduler scheduler) => Control(scheduler).Children.OfType<Grid>().Select(grid => (ScrollView)grid.Children[0]).First(scrollView => scrollView.Content is DayViewLayout);

    /// <summary>Gets the time slots (the scroll view's content).</summary>
    internal static DayViewLayout Slots(SfScheduler scheduler) => (DayViewLayout)Scroll(scheduler).Content!;

    /// <summary>Gets a view of the time slots: the slots, the appointments, the selection, the hover or the current time.</summary>
    internal static T Slots<T>(SfScheduler scheduler) => Slots(scheduler).Children.OfType<T>().First();

    /// <summary>Gets a view of the day view: the view header, the all-day panel or the header's hover.</summary>
    internal static T Part<T>(SfScheduler scheduler) => Control(scheduler).Children.OfType<T>().First();

    /// <summary>Gets the point of a time in the time slots (in a resource's column when the scheduler shows resources).</summary>
    internal static Point SlotPoint(SfScheduler scheduler, DateTime time, int resource = -1)
    {
        SchedulerDaysView daysView = scheduler.DaysView;
        DayViewLayout slots = Slots(scheduler);
        int index = scheduler.VisibleDates.IndexOf(time.Date);
        if (resource >= 0)
        {
            var info = (ISchedulerViewInfo)scheduler;
            int columns = scheduler.VisibleDates.Count * info.SchedulerResources.Count;
            int column = SchedulerViewHelper.GetHorizontalResourceDateIndex(info, index, scheduler.VisibleDates.Count, info.SchedulerResources.Count, resource);
            return new Point((column * slots.Width / columns) + 5, ((time.TimeOfDay.TotalHours - daysView.StartHour) * 60 / daysView.TimeInterval.TotalMinutes * daysView.TimeIntervalHeight) + 5);
        }

        double cellWidth = (slots.Width - daysView.TimeRulerWidth) / scheduler.VisibleDates.Count;
        double x = (((IVisualElementController)scheduler).EffectiveFlowDirection & EffectiveFlowDirection.RightToLeft) != 0
            ? slots.Width - daysView.TimeRulerWidth - ((index + 1) * cellWidth)
            : daysView.TimeRulerWidth + (index * cellWidth);
        return new Point(x + 5, ((time.TimeOfDay.TotalHours - daysView.StartHour) * 60 / daysView.TimeInterval.TotalMinutes * daysView.TimeIntervalHeight) + 5);
    }

    /// <summary>Sends a tap (or a double tap) to a view's listeners, as the platform does.</summary>
    internal static void Tap(View view, Point point, int count = 1)
    {
        if (count == 2)
        {
            view.GetListeners<IDoubleTapGestureListener>().Single().OnDoubleTap(new TapEventArgs(point, 2));
            return;
        }

        view.GetListeners<ITapGestureListener>().Single().OnTap(new TapEventArgs(point, count));
    }

    /// <summary>Sends a long press to a view's listeners.</summary>
    internal static void LongPress(View view, Point point) => view.GetListeners<ILongPressGestureListener>().Single().OnLongPress(new LongPressEventArgs(point));

    /// <summary>Sends a mouse move (or exit) to a view's touch listeners.</summary>
    internal static void Hover(View view, Point point, PointerActions action = PointerActions.Moved) => Pointer(view, point, action, PointerDeviceType.Mouse);

    /// <summary>Sends a pointer event of a device to a view's touch listeners.</summary>
    internal static void Pointer(View view, Point point, PointerActions action, PointerDeviceType device)
    {
        foreach (ITouchListener listener in view.GetListeners<ITouchListener>())
        {
            listener.OnTouch(new Syncfusion.Maui.Core.Internals.PointerEventArgs(1, action, device, point));
        }
    }

    /// <summary>Sends a key to the time slots, which have the keyboard focus.</summary>
    internal static bool Key(SfScheduler scheduler, KeyboardKey key)
    {
        var args = new KeyEventArgs(key);
        Slots(scheduler).GetListeners<IKeyboardListener>().Single().OnKeyDown(args);
        return args.Handled;
    }

    /// <summary>Draws a view and its children on a canvas as the platform does: drawn views, layouts, scroll views (scrolled and clipped) and lines.</summary>
    internal static void Render(View view, ICanvas canvas)
    {
        if (!view.IsVisible)
        {
            return;
        }

        canvas.SaveState();
        canvas.Translate((float)view.X, (float)view.Y);
        if (view is SfView drawn)
        {
            drawn.Draw(canvas, new RectF(0, 0, (float)view.Width, (float)view.Height));
            RenderChildren(drawn, canvas);
        }
        else if (view is Layout layout)
        {
            foreach (View child in layout.Children.OfType<View>().OrderBy(child => child.ZIndex))
            {
                Render(child, canvas);
            }
        }
        else if (view is ScrollView scrollView && scrollView.Content != null)
        {
            canvas.ClipRectangle(0, 0, (float)view.Width, (float)view.Height);
            canvas.Translate(-(float)scrollView.ScrollX, -(float)scrollView.ScrollY);
            Render(scrollView.Content, canvas);
        }
        else if (view is Line line)
        {
            canvas.StrokeColor = (line.Stroke as SolidColorBrush)?.Color ?? Colors.Transparent;
            canvas.StrokeSize = (float)line.StrokeThickness;
            canvas.DrawLine((float)line.X1, (float)line.Y1, (float)line.X2, (float)line.Y2);
        }

        canvas.RestoreState();
    }

    /// <summary>Draws the children of a drawn view that it does not draw itself: the views that are not drawn, at any depth below drawn ones, and again the drawn ones that stand over them.</summary>
    private static void RenderChildren(SfView view, ICanvas canvas)
    {
        bool isCovered = false;
        foreach (View child in view.Children.Where(child => child.IsVisible))
        {
            isCovered |= child is not SfView;
            if (child is SfView nested && !isCovered)
            {
                canvas.SaveState();
                canvas.Translate((float)child.X, (float)child.Y);
                RenderChildren(nested, canvas);
                canvas.RestoreState();
            }
            else
            {
                Render(child, canvas);
            }
        }
    }
}
