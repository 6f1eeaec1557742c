namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The desktop drop-down of the file button: the file operations the viewer does by itself (print).</summary>
    internal class FileOperationListView : ContentView
    {
        #region Fields

        /// <summary>The viewer the operations act on.</summary>
        private SfPdfViewer? pdfViewer;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="FileOperationListView"/> class.</summary>
        internal FileOperationListView(SfPdfViewer pdfViewer)
        {
            this.pdfViewer = pdfViewer;
            Button print = new Button { Text = SfPdfViewerResources.GetLocalizedString("Print"), AutomationId = "FileOperationPrint", BackgroundColor = Colors.Transparent, TextColor = Colors.Black };
            print.Clicked += this.Print_Clicked;
            this.Content = new Border { Content = new VerticalStackLayout { print }, BackgroundColor = Colors.White, WidthRequest = 176, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start };
        }

        #endregion

        #region Methods

        /// <summary>Lets go of the viewer.</summary>
        internal void DisposeItem()
        {
            // Print_Clicked stays attached, so clearing the viewer is what stops a later click
            // from printing.
            this.pdfViewer = null;
            this.Content = null;
        }

        /// <summary>Closes the list and prints the document.</summary>
        private void Print_Clicked(object? sender, EventArgs e)
        {
            // The list closes before printing starts.
            this.IsVisible = false;
            // After DisposeItem the viewer is null, so a late click prints nothing.
            this.pdfViewer?.PrintDocument();
        }

        #endregion
    }
}
