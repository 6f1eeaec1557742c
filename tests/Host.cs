// The tests' host: it plays the app's part (application, window, dispatcher) and records drawing.
using System.Reflection;
using Microsoft.Maui.Dispatching;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

/// <summary>Shows views in a window and runs the dispatcher, as the app and platform would.</summary>
internal static class Host
{
    /// <summary>Puts a view on a page in a window of the given size and runs the dispatcher.</summary>
    internal static Window Show(View view, double width = 400, double height = 600)
    {
        // Reuses the current application, so a test that shows several views never makes a second
        // one.
        Application application = Application.Current ?? new Application();
        Window window = new Window(new ContentPage { Content = view }) { Width = width, Height = height };
        application.OpenWindow(window);
        // Drains the dispatcher before returning, so the window's queued work has run when the
        // caller starts asserting.
        Run();
        return window;
    }

    /// <summary>Runs the dispatcher until it is idle, or for a span of virtual time.</summary>
    internal static void Run(TimeSpan? span = null)
    {
        ((Dispatcher)Dispatcher.GetForCurrentThread()!).Run(span);
    }

    /// <summary>Runs a test on a thread of its own whose dispatcher is the UI thread's, as an app's UI thread; rethrows what the test threw.</summary>
    internal static void OnUiThread(Action test)
    {
        System.Runtime.ExceptionServices.ExceptionDispatchInfo? failure = null;
        // The thread's dispatcher becomes the main one only while the test runs; disposing it at
        // the end of the thread undoes that.
        Thread thread = new Thread(() =>
        {
            using IDisposable ui = ((Dispatcher)Dispatcher.GetForCurrentThread()!).BecomeMain();
            try
            {
                test();
            }
            catch (Exception exception)
            {
                // Capturing keeps the test's own stack trace when the failure is thrown again on
                // the calling thread.
                failure = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(exception);
            }
        });
        thread.Start();
        // A test that hangs fails after 60 seconds instead of blocking the whole run.
        Assert.True(thread.Join(TimeSpan.FromSeconds(60)));
        failure?.Throw();
    }
}

/// <summary>A canvas that records the calls made on it, with the fill and stroke colours in force.</summary>
public class RecordingCanvas : DispatchProxy
{
    private Color? fill;
    private Color? stroke;

    /// <summary>Gets the drawing calls.</summary>
    internal List<(string Name, object?[] Args, Color? Fill, Color? Stroke)> Calls { get; } = new();

    /// <summary>Makes a canvas and its recorder.</summary>
    internal static (ICanvas Canvas, RecordingCanvas Recorder) Create()
    {
        ICanvas canvas = Create<ICanvas, RecordingCanvas>();
        // The proxy object is itself the recorder, so one instance serves as both.
        return (canvas, (RecordingCanvas)(object)canvas);
    }

    /// <inheritdoc/>
    protected override object? Invoke(MethodInfo? method, object?[]? args)
    {
        // Colour setters are kept as state rather than logged, so every other call is recorded
        // with the fill and stroke in force at that moment.
        if (method!.Name == "set_FillColor")
        {
            this.fill = (Color?)args![0];
        }
        else if (method.Name == "set_StrokeColor")
        {
            this.stroke = (Color?)args![0];
        }
        else
        {
            this.Calls.Add((method.Name, args ?? Array.Empty<object?>(), this.fill, this.stroke));
        }

        // A value-type result can't be null, so it gets a default instance; void and
        // reference-type calls return null.
        return method.ReturnType != typeof(void) && method.ReturnType.IsValueType ? Activator.CreateInstance(method.ReturnType) : null;
    }
}
