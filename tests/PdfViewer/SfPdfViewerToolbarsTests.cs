using Microsoft.Maui.Devices;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.PdfViewer;
using Syncfusion.Maui.Toolbar;
using static Example.PdfFormsSample;
using PdfToolbar = Syncfusion.Maui.PdfViewer.Toolbar;
using PdfToolbarItem = Syncfusion.Maui.PdfViewer.ToolbarItem;

namespace Tests
{
    /// <content>The toolbars, the outline and printing, through the viewer's own toolbars as a user taps them.</content>
    public partial class SfPdfViewerTests
    {
        #region Jobs

        /// <summary>The primary toolbar is enabled by a load; Next page and the zoom drop-down act on the viewer; an unload disables it.</summary>
        [Fact]
        public void PrimaryToolbar_TapsReachTheViewer() => this.OnUiThread(() =>
        {
            // The toolbar is found by name; GetByName returns null for an unknown name, so the !
            // is correct only for names this layout has.
            PdfToolbar primary = this.viewer.Toolbars.GetByName("PrimaryToolbar")!;
            // Read before any load: with no document, Next page is disabled.
            bool enabledBefore = primary.Items.GetByName("Next page")!.View.IsEnabled;
            // Each size after null makes one page, so this is three pages and Next page has
            // somewhere to go.
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400, 400, 400)));

            Tap(primary, "Next page");
            Tap(primary, "Zoom mode");
            // Zoom150 is a row of the zoom list opened by the tap before it, so the two taps must
            // stay in this order.
            Tap(this.viewer.PageSizeListView!, "Zoom150");
            (int, string, double) shown = (this.viewer.PageNumber, this.viewer.TopToolbarDesktop!.PageEntry!.Text, this.viewer.ZoomFactor);
            this.viewer.UnloadDocument();
            // Lets the unload reach the toolbar items before they are checked.
            Host.Run();

            Assert.False(enabledBefore);
            Assert.Equal((2, "2", 1.5), shown);
            Assert.False(primary.Items.GetByName("Next page")!.View.IsEnabled);
        });

        /// <summary>Annotations opens the annotation row; a tap on Ink sets the mode and shows the ink toolbar in that row.</summary>
        [Fact]
        public void AnnotationToolbar_InkSetsTheModeAndShowsItsToolbar() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400)));

            Tap(this.viewer.Toolbars.GetByName("PrimaryToolbar")!, "Annotations");
            Tap(this.viewer.Toolbars.GetByName("AnnotationsToolbar")!, "Ink");

            // Row 1 of the toolbar grid holds the annotation row, and it is 56 high once
            // Annotations is tapped.
            Assert.Equal(56, this.viewer.ToolbarGridView!.RowDefinitions[1].Height.Value);
            Assert.Equal(AnnotationMode.Ink, this.viewer.AnnotationMode);
            Assert.True(this.viewer.InkSecondaryAnnotationToolbarViewDesktop!.ScrollableToolbar.IsVisible);
            Assert.Same(this.viewer.SecondaryToolbarGridViewDesktop, this.viewer.InkSecondaryAnnotationToolbarViewDesktop.ScrollableToolbar.Parent);
        });

        /// <summary>On a phone the viewer has top and bottom toolbars; Ink on the bottom one sets the mode and shows the ink toolbar over it.</summary>
        [Fact]
        public void MobileToolbars_OnAPhone_InkShowsItsToolbarOverTheBottomOne() => this.OnUiThread(() =>
        {
            // The idiom is set before the viewer is built, and it is already back to Desktop at
            // the load. This means the phone toolbars are chosen while the viewer is being built
            // and shown.
            DeviceInfo.Idiom = DeviceIdiom.Phone;
            try
            {
                // Replaces the fixture's desktop viewer, so the load and the taps below act on the
                // phone one.
                this.viewer = new SfPdfViewer();
                Host.Show(this.viewer, 400, 600);
            }
            finally
            {
                // Restored in finally so the tests after this one get the desktop layout even if
                // building or showing throws.
                DeviceInfo.Idiom = DeviceIdiom.Desktop;
            }

            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400)));
            Tap(this.viewer.Toolbars.GetByName("BottomToolbar")!, "Ink");

            Assert.NotNull(this.viewer.Toolbars.GetByName("TopToolbar"));
            Assert.Null(this.viewer.Toolbars.GetByName("PrimaryToolbar"));
            Assert.Equal(AnnotationMode.Ink, this.viewer.AnnotationMode);
            Assert.Same(this.viewer.BottomToolbarGridViewMobile, this.viewer.InkEditToolbarViewMobile!.ScrollableToolbar.Parent);
            Assert.True(this.viewer.InkEditToolbarViewMobile.ScrollableToolbar.IsVisible);
        });

        /// <summary>An item found by name hides; an own item added goes into the bar; a removed one is gone from the list and hidden.</summary>
        [Fact]
        public void Toolbars_CustomiseItems() => this.OnUiThread(() =>
        {
            PdfToolbar primary = this.viewer.Toolbars.GetByName("PrimaryToolbar")!;
            var save = new PdfToolbarItem(new Button { Text = "Save" }, "Save");

            // Hiding the item hides its view; the check below reads View.IsVisible.
            primary.Items.GetByName("Search")!.IsVisible = false;
            primary.Items.Add(save);
            // The scrollable bar's items are read only after a run.
            Host.Run();
            // Captured before the Remove, which takes the item back out. It counts only if the bar
            // built an item for this view.
            bool added = primary.ScrollableToolbar.Items.OfType<SfToolbarItem>().Any(item => item.View == save.View && item.DefaultView != null);
            primary.Items.Remove(save);

            Assert.False(primary.Items.GetByName("Search")!.View.IsVisible);
            Assert.True(added);
            Assert.Null(primary.Items.GetByName("Save"));
            Assert.False(save.View.IsVisible);
        });

        /// <summary>The outline panel lists the bookmarks; a tap on one goes to its page and closes the panel.</summary>
        [Fact]
        public void Outline_TapGoesToTheBookmark() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(MakePdfWithOutline()));

            this.viewer.IsOutlineViewVisible = true;
            Host.Run();
            OutlineView outline = this.viewer.OutlineView!;
            SfListView list = FindAll<SfListView>(outline).First();
            string[] titles = Rows(list).Select(row => row.Title).ToArray();
            // Nothing is expanded yet, so only the top-level rows show and row 1 is "Two", which
            // points at page 4.
            list.OnTap(new TapEventArgs(ItemView(list, Rows(list)[1]).Bounds.Center, 1));
            Host.Run();

            Assert.Equal(new[] { "One", "Two" }, titles);
            Assert.Equal(4, this.viewer.PageNumber);
            Assert.False(this.viewer.IsOutlineViewVisible);
            // Closing the panel takes the outline view out of the tree.
            Assert.Null(outline.Parent);
        });

        /// <summary>The print button prints every page through the printer and is disabled until the printer is done.</summary>
        [Fact]
        public void Print_WritesEveryPage() => this.OnUiThread(() =>
        {
            string folder = this.PrepareToPrint();
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400, 200)));
            View button = this.viewer.TopToolbarDesktop!.Print!;
            // Waits until the load has enabled Print, so the states recorded below begin at the
            // tap.
            Assert.True(RunUntil(() => button.IsEnabled));
            var states = new List<(bool Enabled, int Pages)>();
            button.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(View.IsEnabled))
                {
                    // Records the written file count at each enable change. (false, 0) then (true,
                    // 2) means the button comes back only after both pages are written.
                    states.Add((button.IsEnabled, Directory.GetFiles(folder).Length));
                }
            };

            Tap(this.viewer.Toolbars.GetByName("PrimaryToolbar")!, "Print");

            // Printing finishes later than the tap, so the test runs until the button is enabled
            // again.
            Assert.True(RunUntil(() => button.IsEnabled));
            Assert.Equal(new[] { (false, 0), (true, 2) }, states);
        });

        #endregion

        #region Rules

        /// <summary>An item inserted among the start items is a start item, after the centre ones an end item; Add makes a centre item.</summary>
        [Fact]
        public void Toolbars_InsertTakesTheAlignmentOfItsPlace() => this.OnUiThread(() =>
        {
            PdfToolbar primary = this.viewer.Toolbars.GetByName("PrimaryToolbar")!;

            primary.Items.Insert(0, new PdfToolbarItem(new Button(), "First"));
            // Count - 1 puts the item just before the last one, which is an end item, so it takes
            // End.
            primary.Items.Insert(primary.ScrollableToolbar.Items.Count - 1, new PdfToolbarItem(new Button(), "BeforeLast"));
            primary.Items.Add(new PdfToolbarItem(new Button(), "Added"));

            Assert.Equal(ToolbarItemAlignment.Start, Alignment(primary, "First"));
            Assert.Equal(ToolbarItemAlignment.End, Alignment(primary, "BeforeLast"));
            Assert.Equal(ToolbarItemAlignment.Center, Alignment(primary, "Added"));
            // The last end item is still "Page layout mode", so the insert went ahead of it, not
            // after it.
            Assert.Equal("Page layout mode", primary.ScrollableToolbar.Items.OfType<SfToolbarItem>().Last(item => item.Alignment == ToolbarItemAlignment.End).Name);
            Assert.Null(this.viewer.Toolbars.GetByName("NoSuchToolbar"));
        });

        /// <summary>Collapsing a level removes every deeper row; expanding again brings back the rows of children that stayed expanded.</summary>
        [Fact]
        public void Outline_ExpandAndCollapseKeepTheNesting() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(MakePdfWithOutline()));
            this.viewer.IsOutlineViewVisible = true;
            Host.Run();
            SfListView list = FindAll<SfListView>(this.viewer.OutlineView!).First();

            // Only "One" is expandable at the top. After this, rows are One, One.A, One.B, Two, so
            // row 1 below is One.A.
            Expand(list, Rows(list)[0]);
            Expand(list, Rows(list)[1]);
            // LeftMargin grows by 12 per level: 0, 12, 24.
            string expanded = string.Join(",", Rows(list).Select(row => $"{row.Title}@{row.LeftMargin}"));
            // Row 0 is still "One". This toggles it closed and removes its rows down to One.A.i.
            Expand(list, Rows(list)[0]);
            string collapsed = string.Join(",", Rows(list).Select(row => row.Title));
            // Opening One again also shows One.A.i, because One.A kept its expanded state while
            // hidden.
            Expand(list, Rows(list)[0]);

            Assert.Equal("One@0,One.A@12,One.A.i@24,One.B@12,Two@0", expanded);
            Assert.Equal("One,Two", collapsed);
            Assert.Equal("One,One.A,One.A.i,One.B,Two", string.Join(",", Rows(list).Select(row => row.Title)));
        });

        /// <summary>The add button of the custom bookmarks hides on a page that has one; a renamed bookmark keeps its page, an emptied name is "Untitled".</summary>
        [Fact]
        public void CustomBookmarks_AddAndRename() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400, 400)));
            this.viewer.IsOutlineViewVisible = true;
            Host.Run();
            OutlineView outline = this.viewer.OutlineView!;
            Button add = FindAll<Button>(outline).First(button => button.AutomationId == "CustomBookmarksAddButton");

            // Adds a bookmark for the current page, page 1. The add button then hides, because
            // that page has one.
            add.SendClicked();
            Host.Run();
            bool shownOnBookmarkedPage = add.IsVisible;
            SfListView list = FindAll<SfListView>(outline).Single(l => l.ItemsSource is IEnumerable<CustomBookmarkBindingContext>);
            CustomBookmarkBindingContext bookmark = list.ItemsSource!.Cast<CustomBookmarkBindingContext>().Single();
            // The row's icon button with this glyph opens the menu found next.
            FindAll<MaterialIconButton>(ItemView(list, bookmark)).First(button => button.Text == "\uE759").SendClicked();
            SfListView menu = FindAll<SfListView>(outline).Single(l => l.ItemsSource is IEnumerable<ContextMenuItem>);
            // Lets the menu lay out so its first item has bounds to be tapped at.
            Host.Run();
            // The first menu item puts the row into editing, which makes the entry below appear.
            menu.OnTap(new TapEventArgs(ItemView(menu, menu.ItemsSource!.Cast<ContextMenuItem>().First()).Bounds.Center, 1));
            CustomBookmarkEditEntry entry = FindAll<CustomBookmarkEditEntry>(ItemView(list, bookmark)).Single();
            string shownName = entry.Text;
            // An empty name is stored as "Untitled", and the page stays 1.
            Submit(entry, string.Empty);

            Assert.False(shownOnBookmarkedPage);
            Assert.Equal("Page 1", shownName);
            Assert.Equal(("Untitled", 1), (bookmark.Bookmark!.Name, bookmark.Bookmark.PageNumber));
        });

        /// <summary>The print quality scales the printed pages: low prints at half the size of the default.</summary>
        [Fact]
        public void Print_QualityScalesThePages() => this.OnUiThread(() =>
        {
            string folder = this.PrepareToPrint();
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400)));
            View button = this.viewer.TopToolbarDesktop!.Print!;

            this.viewer.PrintSettings.PrintQuality = PrintQuality.Low;
            this.viewer.PrintDocument();
            // Waits for both the one file and the button being enabled again, so the file is
            // complete when read.
            RunUntil(() => Directory.GetFiles(folder).Length == 1 && button.IsEnabled);
            byte[] png = File.ReadAllBytes(Directory.GetFiles(folder).Single());

            // A PNG stores its width at byte 16 and its height at byte 20 as big-endian 32-bit
            // numbers.
            Assert.Equal((200, 266), (ReadBigEndian(png, 16), ReadBigEndian(png, 20)));
        });

        #endregion

        #region Toolbar helpers

        /// <summary>Gives the viewer's window its platform window, as the platform does, and points the printer at an empty folder.</summary>
        private string PrepareToPrint()
        {
            // A new folder on every run, because the print test counts every file in it.
            string folder = Path.Combine(Path.GetTempPath(), "pdfviewer-print-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The printer writes one file per printed page here. The counts of 0 and 2 above rest
            // on that.
            Windows.Graphics.Printing.PrintManager.OutputFolder = folder;
            // Print needs the window's platform window; without it, the printer has no window to
            // print from.
            this.viewer.Window!.Handler = new Microsoft.Maui.Handlers.WindowHandler(this.viewer.Window, new Microsoft.UI.Xaml.Window());
            return folder;
        }

        /// <summary>Lets the viewer lay its toolbars out, taps a toolbar's item where its bar shows it and lets the viewer settle.</summary>
        private static void Tap(PdfToolbar toolbar, string name)
        {
            // The first run lays the bar out, so the item has bounds to be tapped where it shows.
            // The second run lets the tap's effects settle.
            Host.Run();
            TapToolbarItem(toolbar, name);
            Host.Run();
        }

        /// <summary>Gets the alignment of a toolbar's item.</summary>
        private static ToolbarItemAlignment Alignment(PdfToolbar toolbar, string name)
        {
            return toolbar.ScrollableToolbar.Items.OfType<SfToolbarItem>().Single(item => item.Name == name).Alignment;
        }

        /// <summary>Gets the rows of the outline list.</summary>
        private static List<BookmarkPaneBindingContext> Rows(SfListView list)
        {
            return list.ItemsSource!.Cast<BookmarkPaneBindingContext>().ToList();
        }

        /// <summary>Gets the view a list shows for an item.</summary>
        private static View ItemView(SfListView list, object item)
        {
            // Views inside an item template inherit its BindingContext. The view whose parent has
            // another context is the template's root.
            return FindAll<View>(list).First(view => view.BindingContext == item && view.Parent?.BindingContext != item);
        }

        /// <summary>Clicks the expander of an outline row.</summary>
        private static void Expand(SfListView list, BookmarkPaneBindingContext row)
        {
            // Only the expander button has the row as its CommandParameter.
            FindAll<Button>(ItemView(list, row)).First(button => button.CommandParameter == row).SendClicked();
            Host.Run();
        }

        /// <summary>Reads a big-endian 32-bit number.</summary>
        private static int ReadBigEndian(byte[] bytes, int offset)
        {
            // Needs offset + 3 within the array.
            return (bytes[offset] << 24) | (bytes[offset + 1] << 16) | (bytes[offset + 2] << 8) | bytes[offset + 3];
        }

        /// <summary>Makes a four-page PDF whose outline is One (page 1; One.A on page 2 with One.A.i on page 3, One.B on page 3) and Two (page 4).</summary>
        private static MemoryStream MakePdfWithOutline()
        {
            PdfSharp.Pdf.PdfDocument document = PdfSharp.Pdf.IO.PdfReader.Open(PdfToImageConverterTests.MakePdf(null, 400, 400, 400, 400), PdfSharp.Pdf.IO.PdfDocumentOpenMode.Modify);
            PdfSharp.Pdf.PdfOutline one = document.Outlines.Add("One", document.Pages[0]);
            one.Outlines.Add("One.A", document.Pages[1]).Outlines.Add("One.A.i", document.Pages[2]);
            one.Outlines.Add("One.B", document.Pages[2]);
            document.Outlines.Add("Two", document.Pages[3]);
            MemoryStream stream = new MemoryStream();
            // False leaves the stream open after saving, so it can be returned.
            document.Save(stream, false);
            // Rewound so whoever reads it starts at the PDF header.
            stream.Position = 0;
            return stream;
        }

        #endregion
    }
}
