// The host program: it plays the MAUI app's part for one control at a time.
using Microsoft.Maui.Dispatching;

namespace Example;

/// <summary>Starts the example of a part.</summary>
internal static class Program
{
    /// <summary>Runs the part named first on the command line.</summary>
    private static int Main(string[] args)
    {
        string part = args.Length > 0 ? args[0] : string.Empty;
        string[] rest = args.Skip(1).ToArray();
        switch (part)
        {
            case "progressbar":
                return ProgressBarExample.Run(rest);
            case "pdftoimage":
                return PdfToImageExample.Run(rest);
            case "toolbar":
                return ToolbarExample.Run(rest);
            case "treeview":
                return TreeViewExample.Run(rest);
            case "dataform":
                return DataFormExample.Run(rest);
            case "imageeditor":
                return ImageEditorExample.Run(rest);
            case "scheduler":
                return SchedulerExample.Run(rest);
            case "pdfviewer":
                return PdfViewerExample.Run(rest);
            default:
                Console.Error.WriteLine("usage: dotnet run --project example -- <part> [input]");
                Console.Error.WriteLine("parts: progressbar [vertical|horizontal], pdftoimage <file.pdf> [password], toolbar [horizontal|vertical], treeview, dataform, imageeditor <picture> [out-folder], scheduler [day|week|workweek|resources|drag|agenda|month|timeline [day|week|workweek|month]], pdfviewer <file.pdf> [password|annotations|forms|toolbars|search [text]]");
                return 2;
        }
    }

    /// <summary>Puts a view on a page in a window of the given size, and lets the dispatcher run.</summary>
    internal static Window Show(View view, double width, double height)
    {
        Application application = Application.Current ?? new Application();
        Window window = new Window(new ContentPage { Content = view }) { Width = width, Height = height };
        application.OpenWindow(window);
        RunDispatcher();
        return window;
    }

    /// <summary>Lets the dispatcher run its work, animations included.</summary>
    internal static void RunDispatcher()
    {
        ((Dispatcher)Dispatcher.GetForCurrentThread()!).Run();
    }
}
