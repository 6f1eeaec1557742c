// The host part for SfStepProgressBar: a few steps, an active step with its progress, a tap on a step.
using System.Collections.ObjectModel;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.ProgressBar;

namespace Example;

/// <summary>Shows an SfStepProgressBar.</summary>
internal static class ProgressBarExample
{
    /// <summary>Runs the example; the first argument is the orientation.</summary>
    internal static int Run(string[] args)
    {
        // Any first argument other than "horizontal", or none at all, gives the vertical
        // orientation.
        bool horizontal = args.Length > 0 && args[0] == "horizontal";
        // Only the first step sets ToolTipText, so it is the only step with a tooltip of its own.
        var steps = new ObservableCollection<StepProgressBarItem>
        {
            new StepProgressBarItem { PrimaryText = "Cart", SecondaryText = "3 items", ToolTipText = "Your cart" },
            new StepProgressBarItem { PrimaryText = "Address", SecondaryText = "Home" },
            new StepProgressBarItem { PrimaryText = "Payment", SecondaryText = "Card" },
            new StepProgressBarItem { PrimaryText = "Ordered", SecondaryText = "Done" },
        };
        // The app's palette for keys that SfStepProgressBarTheme's style names (the maker's theme library would give them).
        Application application = Application.Current ?? new Application();
        application.Resources["SfStepProgressBarNormalCompletedStepBackground"] = new SolidColorBrush(Colors.SeaGreen);
        application.Resources["SfStepProgressBarNormalCompletedStepProgressColor"] = new SolidColorBrush(Colors.SeaGreen);
        // Stroke takes a Color while the other three keys take brushes, which matches how they are
        // read back later: the three brush settings are cast to SolidColorBrush, and Stroke is
        // formatted as a Color.
        application.Resources["SfStepProgressBarNormalInProgressStepStroke"] = Colors.SteelBlue;
        application.Resources["SfStepProgressBarNormalProgressBarBackground"] = new SolidColorBrush(Colors.LightGray);
        // With four items counted from zero, index 2 is Payment, and 60 is the percentage of its
        // progress.
        var bar = new SfStepProgressBar
        {
            ItemsSource = steps,
            Orientation = horizontal ? StepProgressBarOrientation.Horizontal : StepProgressBarOrientation.Vertical,
            ActiveStepIndex = 2,
            ActiveStepProgressValue = 60,
            ShowToolTip = true,
        };
        // Both handlers are attached before Show, so any status change made during the first
        // layout is printed too.
        bar.StepStatusChanged += (s, e) => Console.WriteLine($"status changed: {e.StepItem?.PrimaryText} {e.OldStatus} -> {e.NewStatus}");
        bar.StepTapped += (s, e) => Console.WriteLine($"step tapped: {e.Index} {e.Item.PrimaryText}");

        Program.Show(bar, horizontal ? 600 : 300, horizontal ? 200 : 500);
        Console.WriteLine($"step progress bar {bar.Orientation}, bounds {bar.Bounds}, active step {bar.ActiveStepIndex} at {bar.ActiveStepProgressValue}%");
        foreach (StepView stepView in bar.Children.OfType<StepView>())
        {
            // MarkerBounds is relative to its step view, so offsetting it by the view's X and Y
            // gives the marker's place within the bar.
            Rect marker = stepView.MarkerBounds.Offset(stepView.X, stepView.Y);
            string line = stepView.ProgressBar == null ? "no line" : $"line {stepView.ProgressBar.ActualProgress:0}%";
            Console.WriteLine($"  {stepView.StepProgressBarItem.PrimaryText} / {stepView.StepProgressBarItem.SecondaryText}: {stepView.StepProgressBarItem.Status}, marker {marker}, {line}");
        }

        Console.WriteLine($"theme: from SfStepProgressBarTheme.xaml, completed markers {((SolidColorBrush)bar.CompletedStepSettings.Background).Color.ToArgbHex()} and lines {((SolidColorBrush)bar.CompletedStepSettings.ProgressColor).Color.ToArgbHex()} on {((SolidColorBrush)bar.ProgressBarBackground).Color.ToArgbHex()}, in-progress marker stroke {bar.InProgressStepSettings.Stroke.ToArgbHex()}");
        // The second step's view is tapped at its marker's centre directly through its tap
        // listener, so the StepTapped handler prints its index and text.
        StepView second = bar.Children.OfType<StepView>().ElementAt(1);
        ((ITapGestureListener)second).OnTap(new TapEventArgs(second.MarkerBounds.Center, 1));
        return 0;
    }
}
