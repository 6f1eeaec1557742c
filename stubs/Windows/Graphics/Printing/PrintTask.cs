// Stand-in for WinRT's Windows.Graphics.Printing.PrintTask (Windows SDK): one job of the printer stand-in, which writes each page it
// is given as a PNG file into the folder of PrintManager.OutputFolder.
using Windows.Foundation;

namespace Windows.Graphics.Printing
{
    /// <summary>A print job.</summary>
    public sealed class PrintTask
    {
        private readonly string title;

        private readonly PrintTaskSourceRequestedHandler sourceRequested;

        internal PrintTask(string title, PrintTaskSourceRequestedHandler sourceRequested)
        {
            this.title = title;
            this.sourceRequested = sourceRequested;
        }

        /// <summary>Occurs when the job is done.</summary>
        public event TypedEventHandler<PrintTask, PrintTaskCompletedEventArgs>? Completed;

        /// <summary>Gets the options of the job.</summary>
        public PrintTaskOptions Options { get; } = new PrintTaskOptions();

        /// <summary>Prints: takes the pages from the document source and writes them out.</summary>
        internal async Task RunAsync()
        {
            var args = new PrintTaskSourceRequestedArgs();
            this.sourceRequested(args);
            if (args.Source != null)
            {
                IReadOnlyList<Microsoft.UI.Xaml.UIElement> pages = await args.Source.PrintAsync(this.Options).ConfigureAwait(false);
                string folder = PrintManager.OutputFolder ?? Path.GetTempPath();
                Directory.CreateDirectory(folder);
                for (int index = 0; index < pages.Count; index++)
                {
                    if (pages[index] is Microsoft.UI.Xaml.Controls.Image { Source: Microsoft.UI.Xaml.Media.Imaging.BitmapImage bitmap })
                    {
                        File.WriteAllBytes(Path.Combine(folder, $"{this.title}-{index + 1}.png"), bitmap.EncodedBytes);
                    }
                }
            }

            this.Completed?.Invoke(this, new PrintTaskCompletedEventArgs());
        }
    }
}
