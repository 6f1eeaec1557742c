/*
 * Tests the step progress bar as a host app drives it: each test builds a bar from an ItemsSource,
 * calls Host.Show, then reads the StepView children it creates, including their text views, marker
 * bounds, connecting ProgressBar, item status and what they draw onto a recording canvas. Items
 * builds the source, Steps collects the StepView children in child order, and Marker puts a step's
 * marker into the bar's coordinates so that steps can be compared by position. Most tests then
 * change a property and call Host.Run before asserting again, so the checks see the bar after it
 * has updated.
 */
using System.Collections.ObjectModel;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.ProgressBar;

namespace Tests;

/// <summary>The jobs of SfStepProgressBar, through the control as a host app uses it.</summary>
public class SfStepProgressBarTests
{
    /// <summary>
    /// Gives count items named Step{index}, with SecondaryText Info{index} unless secondary is
    /// false. For example, Items(2) yields Step0/Info0 and Step1/Info1.
    /// </summary>
    private static ObservableCollection<StepProgressBarItem> Items(int count, bool secondary = true)
    {
        var items = new ObservableCollection<StepProgressBarItem>();
        for (int index = 0; index < count; index++)
        {
            items.Add(new StepProgressBarItem { PrimaryText = $"Step{index}", SecondaryText = secondary ? $"Info{index}" : null });
        }

        return items;
    }

    /// <summary>
    /// OfType keeps only StepView children, so other children of the bar, such as the
    /// AbsoluteLayout that holds the tooltip, are skipped.
    /// </summary>
    private static List<StepView> Steps(SfStepProgressBar bar) => bar.Children.OfType<StepView>().ToList();

    /// <summary>
    /// MarkerBounds is relative to its own step. Offsetting it by the step's X and Y moves it into
    /// the bar's space. Without the offset every marker would report the same place, and the
    /// ordering checks could not tell the steps apart.
    /// </summary>
    private static Rect Marker(StepView step) => step.MarkerBounds.Offset(step.X, step.Y);

    /// <summary>
    /// The default orientation is vertical: the markers descend in one column at the same X. A
    /// connecting ProgressBar belongs to every step except the last, so with three steps, steps 0
    /// and 1 have one and step 2 has null.
    /// </summary>
    [Fact]
    public void ShowsTheStepsOfItemsSourceVerticallyAndHorizontally()
    {
        var bar = new SfStepProgressBar { ItemsSource = Items(3) };
        Host.Show(bar);
        List<StepView> steps = Steps(bar);
        Assert.Equal(new[] { "Step0", "Step1", "Step2" }, steps.Select(step => ((Label)step.PrimaryTextView!).Text));
        Assert.Equal(new[] { "Info0", "Info1", "Info2" }, steps.Select(step => ((Label)step.SecondaryTextView!).Text));
        Assert.True(Marker(steps[0]).Y < Marker(steps[1]).Y && Marker(steps[1]).Y < Marker(steps[2]).Y);
        Assert.Equal(Marker(steps[0]).X, Marker(steps[2]).X);
        Assert.NotNull(steps[0].ProgressBar);
        Assert.Null(steps[2].ProgressBar);

        // The same StepView objects are laid out again after Host.Run. The markers now run
        // rightward in one row at the same Y, and the connecting bar is wider than it is tall.
        bar.Orientation = StepProgressBarOrientation.Horizontal;
        Host.Run();
        Assert.True(Marker(steps[0]).X < Marker(steps[1]).X && Marker(steps[1]).X < Marker(steps[2]).X);
        Assert.Equal(Marker(steps[0]).Y, Marker(steps[2]).Y);
        Assert.True(steps[0].ProgressBar!.Width > steps[0].ProgressBar!.Height);
    }

    /// <summary>
    /// With active index 2 of 4, earlier steps are Completed, the active one is InProgress and the
    /// last is NotStarted. Each step's ProgressBar is the line leaving it. The line out of step 0
    /// is full at 100, the one out of step 1 into the active step carries ActiveStepProgressValue
    /// 50, and the one out of step 2 is 0.
    /// </summary>
    [Fact]
    public void ActiveStepSetsStatusesAndTheProgressAnimatesToItsEnd()
    {
        var bar = new SfStepProgressBar { ItemsSource = Items(4), ActiveStepIndex = 2, ActiveStepProgressValue = 50, ProgressAnimationDuration = 400 };
        Host.Show(bar);
        List<StepView> steps = Steps(bar);
        Assert.Equal(new[] { StepStatus.Completed, StepStatus.Completed, StepStatus.InProgress, StepStatus.NotStarted }, steps.Select(step => step.StepProgressBarItem.Status));
        Assert.Equal(new double[] { 100, 50, 0 }, steps.Take(3).Select(step => step.ProgressBar!.ActualProgress));
        Assert.Equal(bar.CompletedStepSettings.ProgressColor, steps[0].ProgressBar!.ProgressFill);

        // Raising the value to 80 animates over the 400 ms duration. Halfway, after running 200
        // ms, the line lies strictly between 50 and 80; only a full Host.Run brings it to exactly
        // 80.
        bar.ActiveStepProgressValue = 80;
        Host.Run(TimeSpan.FromMilliseconds(200));
        double halfway = steps[1].ProgressBar!.ActualProgress;
        Assert.InRange(halfway, 50.1, 79.9);
        Host.Run();
        Assert.Equal(80, steps[1].ProgressBar!.ActualProgress);
    }

    /// <summary>
    /// A value of 100 makes the active step itself Completed. Index 1 of 3 therefore gives
    /// Completed, Completed, NotStarted, with no InProgress step.
    /// </summary>
    [Fact]
    public void ActiveStepAtFullProgressCompletesIt()
    {
        var bar = new SfStepProgressBar { ItemsSource = Items(3), ActiveStepIndex = 1, ActiveStepProgressValue = 100 };
        Host.Show(bar);
        Assert.Equal(new[] { StepStatus.Completed, StepStatus.Completed, StepStatus.NotStarted }, Steps(bar).Select(step => step.StepProgressBarItem.Status));
    }

    /// <summary>
    /// Moving the active index from 3 back to 1 returns steps 2 and 3 to NotStarted. The line into
    /// the new active step takes the kept value 50, and the lines after it drop to 0.
    /// </summary>
    [Fact]
    public void MovingTheActiveStepBackResetsTheLaterSteps()
    {
        var bar = new SfStepProgressBar { ItemsSource = Items(4), ActiveStepIndex = 3, ActiveStepProgressValue = 50 };
        Host.Show(bar);
        bar.ActiveStepIndex = 1;
        Host.Run();
        List<StepView> steps = Steps(bar);
        Assert.Equal(new[] { StepStatus.Completed, StepStatus.InProgress, StepStatus.NotStarted, StepStatus.NotStarted }, steps.Select(step => step.StepProgressBarItem.Status));
        Assert.Equal(new double[] { 50, 0, 0 }, steps.Take(3).Select(step => step.ProgressBar!.ActualProgress));
    }

    [Fact]
    public void StepStatusChangedIsRaisedAsStatusesChange()
    {
        // The handler is attached before Host.Show, so the changes from the first layout are
        // caught. Only steps whose status actually changes are reported; step 2 stays NotStarted
        // and raises nothing.
        var bar = new SfStepProgressBar { ItemsSource = Items(3), ActiveStepIndex = 1, ActiveStepProgressValue = 40 };
        var changes = new List<string>();
        bar.StepStatusChanged += (s, e) => changes.Add($"{e.StepItem!.PrimaryText}:{e.OldStatus}->{e.NewStatus}");
        Host.Show(bar);
        Assert.Equal(new[] { "Step0:NotStarted->Completed", "Step1:NotStarted->InProgress" }, changes);
    }

    [Fact]
    public void TappingAStepRaisesStepTapped()
    {
        var bar = new SfStepProgressBar { ItemsSource = Items(3) };
        StepTappedEventArgs? tapped = null;
        bar.StepTapped += (s, e) => tapped = e;
        Host.Show(bar);
        StepView step = Steps(bar)[1];
        // The tap goes straight to every ITapGestureListener on step 1, at its marker centre in
        // the step's own coordinates. The event must report index 1 and the very same item object.
        foreach (ITapGestureListener listener in step.GetListeners<ITapGestureListener>())
        {
            listener.OnTap(new TapEventArgs(step.MarkerBounds.Center, 1));
        }

        Assert.Equal(1, tapped!.Index);
        Assert.Same(Steps(bar)[1].StepProgressBarItem, tapped.Item);
    }

    /// <summary>
    /// The marker fill follows each status's own settings. The first three FillEllipse calls are
    /// green, blue and silver in step order, and there are four ellipses in all. The Tick content
    /// shows as exactly one white-stroked path, and ProgressBarBackground becomes the lines' track
    /// colour.
    /// </summary>
    [Fact]
    public void EachStatusIsDrawnWithItsSettings()
    {
        var bar = new SfStepProgressBar
        {
            ItemsSource = Items(3),
            ActiveStepIndex = 1,
            ActiveStepProgressValue = 50,
            ProgressBarBackground = Colors.Gray,
            CompletedStepSettings = new StepSettings { Background = Colors.Green, ContentType = StepContentType.Tick, ContentFillColor = Colors.White },
            InProgressStepSettings = new StepSettings { Background = Colors.Blue },
            NotStartedStepSettings = new StepSettings { Background = Colors.Silver, ContentType = StepContentType.Dot },
        };
        Host.Show(bar);
        List<StepView> steps = Steps(bar);
        var (canvas, recorder) = RecordingCanvas.Create();
        bar.Draw(canvas, new RectF(0, 0, 400, 600));
        var ellipses = recorder.Calls.Where(call => call.Name == "FillEllipse").ToList();
        Assert.Equal(new[] { Colors.Green, Colors.Blue, Colors.Silver }, ellipses.Take(3).Select(call => call.Fill));
        Assert.Single(recorder.Calls, call => call.Name == "DrawPath" && Equals(call.Stroke, Colors.White));
        Assert.Equal(4, ellipses.Count);
        Assert.Equal(Colors.Gray, ((SolidColorBrush)steps[0].ProgressBar!.TrackFill).Color);

        // Here properties are changed on the settings objects already attached to the bar, not
        // replaced. After Host.Run the completed marker turns orange, its tick path disappears,
        // and only the not-started step's text turns red.
        bar.CompletedStepSettings.Background = Colors.Orange;
        bar.CompletedStepSettings.ContentType = StepContentType.None;
        bar.NotStartedStepSettings.TextStyle.TextColor = Colors.Red;
        Host.Run();
        (canvas, recorder) = RecordingCanvas.Create();
        bar.Draw(canvas, new RectF(0, 0, 400, 600));
        Assert.Equal(Colors.Orange, recorder.Calls.First(call => call.Name == "FillEllipse").Fill);
        Assert.DoesNotContain(recorder.Calls, call => call.Name == "DrawPath" && Equals(call.Stroke, Colors.White));
        Assert.Equal(Colors.Red, ((Label)steps[2].PrimaryTextView!).TextColor);
        Assert.NotEqual(Colors.Red, ((Label)steps[0].PrimaryTextView!).TextColor);
    }

    [Fact]
    public void LabelPositionSpacingAndSizesPlaceTheMarkerAndText()
    {
        // StepSize 40 sets the marker width. The text sits LabelSpacing 10 plus a further 4 away
        // from the marker, on the LabelPosition side: with Top its bottom is marker top minus 14,
        // with Bottom its Y is marker bottom plus 14, and with End its X is marker right plus 14.
        var bar = new SfStepProgressBar { ItemsSource = Items(2, secondary: false), Orientation = StepProgressBarOrientation.Horizontal, LabelPosition = LabelPosition.Top, LabelSpacing = 10, StepSize = 40, StepStrokeWidth = 3 };
        Host.Show(bar);
        StepView step = Steps(bar)[0];
        Assert.Equal(40, step.MarkerBounds.Width);
        Assert.Equal(step.MarkerBounds.Top - 4 - 10, step.PrimaryTextView!.Bounds.Bottom, 3);

        bar.LabelPosition = LabelPosition.Bottom;
        Host.Run();
        Assert.Equal(step.MarkerBounds.Bottom + 4 + 10, step.PrimaryTextView!.Y, 3);

        bar.LabelPosition = LabelPosition.End;
        Host.Run();
        Assert.Equal(step.MarkerBounds.Right + 4 + 10, step.PrimaryTextView!.X, 3);

        // Drawing a single step shows StepStrokeWidth arriving on the canvas as a StrokeSize of 3.
        var (canvas, recorder) = RecordingCanvas.Create();
        step.Draw(canvas, new RectF(0, 0, (float)step.Width, (float)step.Height));
        Assert.Contains(recorder.Calls, call => call.Name == "set_StrokeSize" && (float)call.Args[0]! == 3f);
    }

    [Fact]
    public void RightToLeftMirrorsTheSteps()
    {
        // RightToLeft reverses the horizontal order, so step 0 has the largest X. Its connecting
        // line starts in the left half of the step, toward step 1.
        var bar = new SfStepProgressBar { ItemsSource = Items(3), Orientation = StepProgressBarOrientation.Horizontal, FlowDirection = FlowDirection.RightToLeft };
        Host.Show(bar, 600, 300);
        List<StepView> steps = Steps(bar);
        Assert.True(steps[0].X > steps[1].X && steps[1].X > steps[2].X);
        Assert.True(steps[0].ProgressBar!.X < steps[0].Width / 2);
    }

    /// <summary>
    /// Under RightToLeft the test takes the marker centre from where it is actually drawn, and both
    /// the hover tooltip and the first semantics node must centre on that point within 1.
    /// </summary>
    [Fact]
    public void RightToLeftHoverTooltipAndSemanticsStandOnTheDrawnMarker()
    {
        var items = Items(4);
        items[0].ToolTipText = "First step";
        var bar = new SfStepProgressBar { ItemsSource = items, ShowToolTip = true, FlowDirection = FlowDirection.RightToLeft };
        Host.Show(bar, 600, 400);
        StepView step = Steps(bar)[0];
        var (canvas, recorder) = RecordingCanvas.Create();
        step.Draw(canvas, new RectF(0, 0, (float)step.Width, (float)step.Height));
        object?[] ellipse = recorder.Calls.First(call => call.Name == "FillEllipse").Args;
        // The first FillEllipse arguments are x, y, width and height, so the centre is x +
        // width/2, y + height/2 in step coordinates. Adding step.X gives the bar position, and a
        // value past 300 of 600 places the first step in the right half.
        var drawnCenter = new Point((float)ellipse[0]! + ((float)ellipse[2]! / 2), (float)ellipse[1]! + ((float)ellipse[3]! / 2));
        Assert.True(step.X + drawnCenter.X > 300);

        ((ITouchListener)step).OnTouch(new PointerEventArgs(1, PointerActions.Entered, PointerDeviceType.Mouse, drawnCenter));
        // After a mouse Entered on the drawn centre and 500 ms of running, the tooltip is found as
        // the only ToolTipView inside the bar's single AbsoluteLayout child.
        Host.Run(TimeSpan.FromMilliseconds(500));
        ToolTipView tooltip = bar.Children.OfType<AbsoluteLayout>().Single().Children.OfType<ToolTipView>().Single();
        Assert.True(tooltip.IsVisible);
        Assert.Equal(step.X + drawnCenter.X, tooltip.ToolTipBounds.Center.X, tolerance: 1);
        Assert.Equal(step.X + drawnCenter.X, bar.GetSemanticsNodes(bar.Width, bar.Height)![0].Bounds.Center.X, tolerance: 1);
    }

    /// <summary>
    /// PrimaryFormattedText shows the joined span texts, ImageSource adds an Image child, and the
    /// view made by SecondaryTextTemplate gets its own item as BindingContext.
    /// </summary>
    [Fact]
    public void TextsFormattedTextsImagesAndTemplatesAreShown()
    {
        var items = Items(3);
        items[0].PrimaryFormattedText = new FormattedString { Spans = { new Span { Text = "Bold" }, new Span { Text = "Part" } } };
        items[1].ImageSource = "step.png";
        var bar = new SfStepProgressBar { ItemsSource = items, SecondaryTextTemplate = new DataTemplate(() => new Label { WidthRequest = 60, HeightRequest = 20 }) };
        Host.Show(bar);
        List<StepView> steps = Steps(bar);
        Assert.Equal("BoldPart", ((Label)steps[0].PrimaryTextView!).FormattedText.ToString());
        Assert.Equal("step.png", steps[1].Children.OfType<Image>().Single().Source.ToString());
        Assert.Same(items[2], steps[2].SecondaryTextView!.BindingContext);

        // Changing PrimaryText on an item that is already shown updates its label after Host.Run,
        // without a new ItemsSource.
        items[2].PrimaryText = "Renamed";
        Host.Run();
        Assert.Equal("Renamed", ((Label)steps[2].PrimaryTextView!).Text);

        // A StepTemplate's view is laid out exactly over the step's MarkerBounds.
        var templated = new SfStepProgressBar { ItemsSource = Items(2), StepTemplate = new DataTemplate(() => new Label { Text = "T" }) };
        Host.Show(templated);
        StepView first = Steps(templated)[0];
        Assert.Equal(first.MarkerBounds, first.Children.OfType<Label>().Single(label => label.Text == "T").Bounds);
    }

    /// <summary>
    /// With a 1 s Duration the tooltip is visible after 500 ms, shows the ToolTipText and lies
    /// wholly above the marker; after 2 s more it is hidden. Once ToolTipTemplate is set, a Pressed
    /// touch fills the tooltip from the template's view, and this is checked with no Host.Run in
    /// between.
    /// </summary>
    [Fact]
    public void TooltipShowsOverTheMarkerAndHidesAfterItsDuration()
    {
        var items = Items(2);
        items[0].ToolTipText = "First step";
        var bar = new SfStepProgressBar { ItemsSource = items, ShowToolTip = true, ToolTipSettings = new StepProgressBarToolTipSettings { Duration = TimeSpan.FromSeconds(1) } };
        Host.Show(bar);
        ToolTipView tooltip = bar.Children.OfType<AbsoluteLayout>().Single().Children.OfType<ToolTipView>().Single();
        StepView step = Steps(bar)[0];
        ((ITouchListener)step).OnTouch(new PointerEventArgs(1, PointerActions.Entered, PointerDeviceType.Mouse, step.MarkerBounds.Center));
        Host.Run(TimeSpan.FromMilliseconds(500));
        Assert.True(tooltip.IsVisible);
        Assert.Equal("First step", ((Label)tooltip.Content!).Text);
        Assert.True(tooltip.ToolTipBounds.Bottom <= Marker(step).Top);
        Host.Run(TimeSpan.FromSeconds(2));
        Assert.False(tooltip.IsVisible);

        bar.ToolTipTemplate = new DataTemplate(() => new Label { Text = "From template" });
        ((ITouchListener)step).OnTouch(new PointerEventArgs(1, PointerActions.Pressed, step.MarkerBounds.Center));
        Assert.Equal("From template", ((Label)tooltip.Content!).Text);
    }

    [Fact]
    public void SemanticsNodesDescribeEachStep()
    {
        // Each node's Text is "Step n" with n counted from 1, then the primary text, secondary
        // text and status. The node is centred on the marker in bar coordinates.
        var bar = new SfStepProgressBar { ItemsSource = Items(2), ActiveStepIndex = 1, ActiveStepProgressValue = 30 };
        Host.Show(bar);
        List<Syncfusion.Maui.Graphics.Internals.SemanticsNode> nodes = bar.GetSemanticsNodes(bar.Width, bar.Height)!;
        Assert.Equal(new[] { "Step 1, Step0, Info0, Completed", "Step 2, Step1, Info1, InProgress" }, nodes.Select(node => node.Text));
        StepView first = Steps(bar)[0];
        Assert.Equal(Marker(first).Center, nodes[0].Bounds.Center);
    }

    [Fact]
    public void MarkersAndLinesTakeTheirColoursFromTheThemeDictionary()
    {
        // The theme keys are placed in the application resources before the bar is built. The
        // completed marker then fills navy and the line track is teal.
        Application application = Application.Current ?? new Application();
        application.Resources["SfStepProgressBarNormalProgressBarBackground"] = new SolidColorBrush(Colors.Teal);
        application.Resources["SfStepProgressBarNormalCompletedStepBackground"] = new SolidColorBrush(Colors.Navy);
        var bar = new SfStepProgressBar { ItemsSource = Items(2), ActiveStepIndex = 1 };
        Host.Show(bar);
        var (canvas, recorder) = RecordingCanvas.Create();
        bar.Draw(canvas, new RectF(0, 0, 400, 600));
        Assert.Equal(Colors.Navy, recorder.Calls.First(call => call.Name == "FillEllipse").Fill);
        Assert.Equal(Colors.Teal, ((SolidColorBrush)Steps(bar)[0].ProgressBar!.TrackFill).Color);

        // The circular bar's style dictionary is keyed by the full type name, and its style's
        // first setter targets TrackFill.
        var circular = new SfCircularProgressBarStyles();
        Assert.Equal(nameof(SfCircularProgressBar.TrackFill), ((Style)circular[typeof(SfCircularProgressBar).FullName!]).Setters[0].Property!.PropertyName);
    }

    [Fact]
    public void BusinessObjectsAreMappedToSteps()
    {
        // Plain anonymous objects become steps through the mapping: Name feeds PrimaryText and the
        // State string feeds Status.
        var bar = new SfStepProgressBar
        {
            ItemsSource = new[] { new { Name = "Ordered", State = "Completed" }, new { Name = "Shipped", State = "InProgress" } },
            StepProgressBarMapping = new StepProgressBarItemMapping { PrimaryTextMapping = "Name", StatusMapping = "State" },
        };
        Host.Show(bar);
        Assert.Equal(new[] { "Ordered:Completed", "Shipped:InProgress" }, Steps(bar).Select(step => $"{step.StepProgressBarItem.PrimaryText}:{step.StepProgressBarItem.Status}"));
    }

    [Fact]
    public void ReplacingItemsSourceRebuildsTheSteps()
    {
        // Shrinking the source from 3 to 2 rebuilds the steps, so the new last step has no line. A
        // mapping set before a new source is applied to it. A null source leaves no steps, even
        // with an active index and progress set.
        var bar = new SfStepProgressBar { ItemsSource = Items(3) };
        Host.Show(bar);
        bar.ItemsSource = Items(2);
        Host.Run();
        Assert.Equal(2, Steps(bar).Count);
        Assert.Null(Steps(bar)[1].ProgressBar);

        bar.StepProgressBarMapping = new StepProgressBarItemMapping { PrimaryTextMapping = "Name" };
        bar.ItemsSource = new[] { new { Name = "Ordered" } };
        Host.Run();
        Assert.Equal(new[] { "Ordered" }, Steps(bar).Select(step => step.StepProgressBarItem.PrimaryText));
        bar.ItemsSource = null;
        bar.ActiveStepIndex = 1;
        bar.ActiveStepProgressValue = 40;
        Host.Run();
        Assert.Empty(Steps(bar));
    }
}
