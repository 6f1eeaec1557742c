// Stand-in for WinUI's Microsoft.UI.Xaml.Printing.PrintDocument (Windows App SDK): the pages an app hands the printer. The printer
// asks it to paginate and to add its pages; the app adds them and says when it is done.
using Windows.Graphics.Printing;

namespace Microsoft.UI.Xaml.Printing
{
    /// <summary>A document of pages to print.</summary>
    public class PrintDocument : IPrintDocumentSource
    {
        private readonly List<UIElement> pages = new List<UIElement>();

        private readonly Dictionary<int, UIElement> previewPages = new Dictionary<int, UIElement>();

        private TaskCompletionSource<bool>? addPagesDone;

        /// <summary>Occurs when the printer asks for the page count.</summary>
        public event PaginateEventHandler? Paginate;

        /// <summary>Occurs when the printer asks for a preview page.</summary>
        public event GetPreviewPageEventHandler? GetPreviewPage;

        /// <summary>Occurs when the printer asks for the pages.</summary>
        public event AddPagesEventHandler? AddPages;

        /// <summary>Gets the source the printer reads the document from.</summary>
        public IPrintDocumentSource DocumentSource => this;

        /// <summary>Gets the preview page count the app gave.</summary>
        internal int PreviewPageCount { get; private set; }

        /// <summary>Sets the preview page count.</summary>
        public void SetPreviewPageCount(int count, PreviewPageCountType type)
        {
            this.PreviewPageCount = count;
        }

        /// <summary>Sets a preview page.</summary>
        public void SetPreviewPage(int pageNumber, UIElement pageVisual)
        {
            this.previewPages[pageNumber] = pageVisual;
        }

        /// <summary>Adds a page to print.</summary>
        public void AddPage(UIElement pageVisual)
        {
            this.pages.Add(pageVisual);
        }

        /// <summary>Says that every page was added.</summary>
        public void AddPagesComplete()
        {
            this.addPagesDone?.TrySetResult(true);
        }

        /// <summary>Runs the printer's side: paginate, preview the first page, take the pages once the app added them all.</summary>
        async Task<IReadOnlyList<UIElement>> IPrintDocumentSource.PrintAsync(PrintTaskOptions options)
        {
            this.pages.Clear();
            this.addPagesDone = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            this.Paginate?.Invoke(this, new PaginateEventArgs(options));
            if (this.PreviewPageCount > 0)
            {
                this.GetPreviewPage?.Invoke(this, new GetPreviewPageEventArgs(1));
            }

            this.AddPages?.Invoke(this, new AddPagesEventArgs());
            // Back on the app's thread: the printer takes the pages once the app's AddPages handler has returned.
            await this.addPagesDone.Task;
            return this.pages.ToList();
        }
    }
}
