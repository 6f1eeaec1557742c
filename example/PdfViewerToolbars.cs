// The host part for SfPdfViewer's toolbars (pdfviewer <file.pdf> toolbars): the desktop primary toolbar and its drop-downs,
// the annotation toolbar row, the mobile top and bottom toolbars, toolbar customisation, the outline with custom bookmarks,
// and printing through the printer stand-in; it prints what each tap changed.
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.PdfViewer;
using Syncfusion.Maui.Toolbar;
using static Example.PdfFormsSample;
using PdfToolbar = Syncfusion.Maui.PdfViewer.Toolbar;

namespace Example;

/// <content>The toolbars, outline and print steps.</content>
internal static partial class PdfViewerExample
{
    /// <summary>Runs the toolbar steps on the PDF.</summary>
    private static int RunToolbars(byte[] bytes)
    {
        // These hover and pressed colours apply to desktop toolbar items; the Hover steps later
        // print an item's background after entered, pressed and exited pointer events, so the
        // printed values can be compared with these two.
        var viewer = new SfPdfViewer { DesktopToolbarIconIsHoveredColor = Color.FromArgb("#141C1B1F"), DesktopToolbarIconIsPressedColor = Color.FromArgb("#1F1C1B1F") };
        // Show attaches the viewer to a 1000 x 700 window and runs the dispatcher, so the viewer
        // is laid out before its toolbars are queried.
        Program.Show(viewer, 1000, 700);
        // The null-forgiving operator assumes a toolbar with this name exists; this one object is
        // reused for every later step, including after its items are customised.
        PdfToolbar primary = viewer.Toolbars.GetByName("PrimaryToolbar")!;
        Console.WriteLine("1. desktop primary toolbar");
        // Items marks each item as hidden or disabled, so comparing the lists before and after
        // loading shows which items change state once a document is open.
        Console.WriteLine($"  before load: {Items(primary)}");
        // Each viewer gets its own MemoryStream over the bytes; the mobile viewer builds another
        // one, so the two viewers never share a stream position.
        Load(viewer, "stream", () => viewer.LoadDocument(new MemoryStream(bytes)));
        Console.WriteLine($"  after load: {Items(primary)}");
        Console.WriteLine($"  {Shown(viewer, primary)}");
        Tap(viewer, primary, "Next page");
        Tap(viewer, primary, "Previous page");
        // Type writes the text into the page entry, completes it, and also prints the labels of
        // any visible navigation error dialog, so an out-of-range number such as 9999 shows
        // whether the viewer rejects it.
        Type(viewer, primary, "3");
        Type(viewer, primary, "9999");
        Tap(viewer, primary, "Zoom mode");
        // The drop-down is read only after the tap that opens it.
        PdfToolbar zoomList = viewer.PageSizeListView!;
        Console.WriteLine($"  zoom drop-down open {viewer.PageSizeListViewLayout!.IsVisible}: {Items(zoomList)}");
        Tap(viewer, zoomList, "Fit to Width");
        // Zoom mode is tapped again before the second choice, and the drop-down's visibility is
        // printed afterwards, which shows whether picking an entry closed it.
        Tap(viewer, primary, "Zoom mode");
        Tap(viewer, zoomList, "Zoom150");
        Console.WriteLine($"  zoom drop-down open {viewer.PageSizeListViewLayout.IsVisible}");
        // Layout is switched to page by page and then back to continuous, each time through the
        // same desktop drop-down.
        Tap(viewer, primary, "Page layout mode");
        Tap(viewer, viewer.ViewModeOptionsDesktop!, "Page by page");
        Tap(viewer, primary, "Page layout mode");
        Tap(viewer, viewer.ViewModeOptionsDesktop!, "Continuous page");
        // Search is tapped twice, so the second print shows whether another tap hides the dialog
        // again; the null-conditional prints an empty value if no dialog has been created.
        for (int i = 0; i < 2; i++)
        {
            Tap(viewer, primary, "Search");
            Console.WriteLine($"  search dialog shown {viewer.SearchDialog?.IsVisible}");
        }
        // Entered, Pressed and Exited are sent in the order a real mouse click produces them, and
        // the background is printed after each one.
        Hover(viewer, primary, "Next page", PointerActions.Entered);
        Hover(viewer, primary, "Next page", PointerActions.Pressed);
        Hover(viewer, primary, "Next page", PointerActions.Exited);
        // The order false then true leaves the toolbars shown for the steps that follow; the
        // dispatcher runs before Rows reads the grid, so the heights reflect the new setting.
        foreach (bool show in new[] { false, true })
        {
            viewer.ShowToolbars = show;
            Program.RunDispatcher();
            Console.WriteLine($" ShowToolbars = {show}: {Rows(viewer)}");
        }

        // Only the primary toolbar is hidden here, so its row can be told apart from the
        // viewer-wide ShowToolbars switch; the loop also ends with it visible.
        foreach (bool show in new[] { false, true })
        {
            primary.IsVisible = show;
            Program.RunDispatcher();
            Console.WriteLine($" PrimaryToolbar.IsVisible = {show}: {Rows(viewer)}");
        }

        Console.WriteLine("2. annotation toolbar row");
        Tap(viewer, primary, "Annotations");
        PdfToolbar annotations = viewer.Toolbars.GetByName("AnnotationsToolbar")!;
        Console.WriteLine($"  {Rows(viewer)}; {Items(annotations)}");
        // Each tool is tapped in turn, and Secondary lists every secondary toolbar then visible in
        // the desktop secondary grid, together with its visible items.
        foreach (string tool in new[] { "FreeText", "Ink", "InkEraser", "StickyNote" })
        {
            Tap(viewer, annotations, tool);
            Console.WriteLine($"  {Secondary(viewer)}");
        }

        // TextMarkups opens a drop-down whose list is read after the tap, and Underline is then
        // picked from that list.
        Tap(viewer, annotations, "TextMarkups");
        Console.WriteLine($"  markup drop-down open {viewer.TextMarkupListViewLayout?.IsVisible}: {Items(viewer.TextMarkupAnnotationListView!)}");
        Tap(viewer, viewer.TextMarkupAnnotationListView!, "Underline");
        Console.WriteLine($"  {Secondary(viewer)}");
        Tap(viewer, annotations, "Shapes");
        Console.WriteLine($"  shape drop-down open {viewer.ShapeAnnotationListViewLayout?.IsVisible}: {Items(viewer.ShapeAnnotationListView!)}");
        Tap(viewer, viewer.ShapeAnnotationListView!, "Circle");
        // The circle's secondary toolbar is kept in a local because its ColorPicker and Thickness
        // items are tapped next.
        PdfToolbar circle = viewer.CircleSecondaryAnnotationToolbarViewDesktop!;
        Console.WriteLine($"  {Secondary(viewer)}");
        Tap(viewer, circle, "ColorPicker");
        // Swatches are found by AutomationId, with a "Color#" prefix for the stroke and
        // "FillColor#" for the fill; First throws if the palette holds no such button.
        FindAll<Button>(viewer.StrokeAndFillColorPalette!).First(b => b.AutomationId == "Color#1108FF").SendClicked();
        FindAll<Button>(viewer.StrokeAndFillColorPalette!).First(b => b.AutomationId == "FillColor#F3F500").SendClicked();
        // Both colours are read back from AnnotationSettings.Circle, which shows whether the
        // palette picks reached the circle settings.
        Console.WriteLine($"  stroke and fill palette open {viewer.StrokeAndFillColorPalette?.IsVisible}, blue and yellow picked: circle settings stroke {viewer.AnnotationSettings.Circle.Color.ToArgbHex()}, fill {viewer.AnnotationSettings.Circle.FillColor.ToArgbHex()}");
        Tap(viewer, circle, "Thickness");
        // Single throws unless the thickness palette holds exactly one slider; SetValueByUser
        // moves it as a user change, and the next print includes the colour palette's visibility
        // to show whether opening this palette closed it.
        FindAll<Syncfusion.Maui.Sliders.SfSlider>(viewer.ThicknessPalette!).Single().SetValueByUser(6);
        Console.WriteLine($"  thickness palette open {viewer.ThicknessPalette?.IsVisible}, stroke palette open {viewer.StrokeAndFillColorPalette?.IsVisible}, slid to 6: circle settings border width {viewer.AnnotationSettings.Circle.BorderWidth}");
        // The Stamps menu, Signature and Close are tapped in order; after Close, Rows shows the
        // grid's row heights once the annotation row is dismissed.
        Tap(viewer, annotations, "Stamps");
        Console.WriteLine($"  stamp menu open {viewer.StampMoreOptionLayoutViewDesktop?.IsVisible}: {Items(viewer.StampContextMenu!)}");
        Tap(viewer, annotations, "Signature");
        Tap(viewer, annotations, "Close");
        Console.WriteLine($"  {Rows(viewer)}");


        Console.WriteLine("3. mobile toolbars (DeviceInfo.Idiom = Phone, 400 x 800)");
        // The mobile steps build a separate viewer; this desktop viewer stays loaded and is used
        // again afterwards.
        RunMobileToolbars(bytes);

        Console.WriteLine("4. customise the toolbars");
        // Toolbars is walked by index up to Count, and each toolbar's Name is listed.
        Console.WriteLine($" Toolbars: {string.Join(", ", Enumerable.Range(0, viewer.Toolbars.Count).Select(i => viewer.Toolbars[i].Name))}");
        // The lookup goes through the collection again by name, so it reaches the same primary
        // toolbar held in primary.
        Syncfusion.Maui.PdfViewer.ToolbarItem search = viewer.Toolbars.GetByName("PrimaryToolbar")!.Items.GetByName("Search")!;
        // Setting IsVisible to false hides the item while keeping it in the collection, so its
        // Index stays meaningful.
        search.IsVisible = false;
        Program.RunDispatcher();
        Console.WriteLine($" PrimaryToolbar's Search item (index {search.Index}) hidden: {Items(primary)}");
        // A ToolbarItem pairs any view with a name, and that name is what GetByName and Place look
        // it up by.
        var save = new Syncfusion.Maui.PdfViewer.ToolbarItem(new Button { Text = "Save", WidthRequest = 60 }, "Save");
        primary.Items.Add(save);
        var open = new Syncfusion.Maui.PdfViewer.ToolbarItem(new Button { Text = "Open", WidthRequest = 60 }, "Open");
        // Insert at 0 puts Open before every built-in item, whereas Add appends Save at the end;
        // Place then prints the alignment and left edge of each, so their positions can be
        // compared with Next page and Print.
        primary.Items.Insert(0, open);
        Program.RunDispatcher();
        Console.WriteLine($" Save added, Open inserted at 0: {primary.Items.Count} items; {Items(primary)}");
        Console.WriteLine($"  Open {Place(primary, "Open")}, Save {Place(primary, "Save")}, Next page {Place(primary, "Next page")}, Print {Place(primary, "Print")}");
        // Remove is given the same object that was added; the next print uses ?? to show "null"
        // when GetByName no longer finds Save.
        primary.Items.Remove(save);
        Program.RunDispatcher();
        Console.WriteLine($" Save removed: {primary.Items.Count} items, GetByName(\"Save\") {primary.Items.GetByName("Save")?.Name ?? "null"}; {Items(primary)}");
        // Search is shown again, so the primary toolbar differs from its starting state only by
        // the inserted Open item.
        search.IsVisible = true;

        Console.WriteLine("5. outline and bookmarks");
        Tap(viewer, primary, "Outline");
        OutlineView outline = viewer.OutlineView!;
        // The outline list is picked out by the element type of its ItemsSource; it stays null
        // when the panel holds no such list, for example when the PDF has no outline.
        SfListView? list = FindAll<SfListView>(outline).FirstOrDefault(l => l.ItemsSource is IEnumerable<BookmarkPaneBindingContext>);
        Console.WriteLine($"  panel shown {outline.Parent != null}; {(list != null ? Outline(list) : "no outline")}");
        // entries is empty when no list was found, so the later steps take their no-outline
        // branches instead of throwing.
        BookmarkPaneBindingContext[] entries = list?.ItemsSource!.Cast<BookmarkPaneBindingContext>().ToArray() ?? Array.Empty<BookmarkPaneBindingContext>();
        // The first entry with nested entries is chosen; its expander is clicked three times,
        // giving expand, collapse and expand, so it ends expanded and its children are showing for
        // the tap that follows.
        BookmarkPaneBindingContext? parent = entries.FirstOrDefault(b => b.HasChildren);
        if (parent != null)
        {
            Expand(list!, parent);
            Console.WriteLine($" expand \"{parent.Title}\": {Outline(list!)}");
            Expand(list!, parent);
            Console.WriteLine($" collapse \"{parent.Title}\": {Outline(list!)}");
            Expand(list!, parent);
        }
        else
        {
            Console.WriteLine(entries.Length == 0 ? "  the PDF has no outline: no entry to expand, tap or go to" : "  no outline entry has nested entries: none to expand");
        }

        // The tap target is the parent's last child, or the last top-level entry when nothing has
        // children; it is null only when the outline is empty.
        BookmarkPaneBindingContext? child = parent?.Children!.Last() ?? entries.LastOrDefault();
        if (child != null)
        {
            // The row's own view is found and tapped at its centre; the print adds 1 to PageIndex
            // because PageIndex counts from zero while PageNumber counts from one.
            list!.OnTap(new TapEventArgs(ItemViewOf(list, child).Bounds.Center, 1));
            RunUntil(() => false, 300);
            Console.WriteLine($" tap \"{child.Title}\" (page {child.PageIndex + 1}): page {viewer.PageNumber}, offset {viewer.VerticalOffset:0}, panel shown {outline.Parent != null}, IsOutlineViewVisible {viewer.IsOutlineViewVisible}");
        }

        // The third outline entry is used, or the last one when there are fewer: Count 5 gives
        // index 2, Count 2 gives 1, and Count 0 gives -1, which skips the step.
        int index = Math.Min(2, viewer.DocumentOutline.Count - 1);
        if (index >= 0)
        {
            OutlineElement element = viewer.DocumentOutline[index];
            viewer.GoToOutlineElement(element);
            RunUntil(() => false, 300);
            Console.WriteLine($" GoToOutlineElement(DocumentOutline[{index}] of {viewer.DocumentOutline.Count}, page {element.PageIndex + 1}): page {viewer.PageNumber}");
        }

        // The panel is reopened through the property, because the earlier entry tap printed
        // whether it stayed shown.
        viewer.IsOutlineViewVisible = true;
        RunUntil(() => false, 300);
        // The add button is kept because its visibility is printed both on the bookmarked page and
        // after moving to another page.
        Button add = FindAll<Button>(outline).First(b => b.AutomationId == "CustomBookmarksAddButton");
        add.SendClicked();
        RunUntil(() => false, 300);
        SfListView custom = FindAll<SfListView>(outline).Single(l => l.ItemsSource is IEnumerable<CustomBookmarkBindingContext>);
        Console.WriteLine($" add bookmark on page {viewer.PageNumber}: {Bookmarks(custom)}; add button shown {add.IsVisible}");
        // The other page is the last page unless the viewer is already on it, in which case it is
        // page 1: with 10 pages, page 3 gives 10 and page 10 gives 1, so the second bookmark
        // always lands on a different page.
        int other = viewer.PageNumber == viewer.PageCount ? 1 : viewer.PageCount;
        viewer.GoToPage(other);
        RunUntil(() => false, 300);
        Console.WriteLine($" GoToPage({other}): add button shown {add.IsVisible}");
        add.SendClicked();
        RunUntil(() => false, 300);
        Console.WriteLine($" add bookmark on page {viewer.PageNumber}: {Bookmarks(custom)}");
        // The first bookmark is kept by reference; it is renamed, survives the deletion of the
        // second bookmark, and is then tapped.
        CustomBookmarkBindingContext first = custom.ItemsSource!.Cast<CustomBookmarkBindingContext>().First();
        EditMenu(outline, custom, first, "Rename");
        // The rename entry is searched for only inside this bookmark's row view, and Single
        // requires exactly one there.
        CustomBookmarkEditEntry rename = FindAll<CustomBookmarkEditEntry>(ItemViewOf(custom, first)).Single();
        Console.WriteLine($" edit menu, Rename: rename entry shown {rename.Parent is View { IsVisible: true }} with \"{rename.Text}\"");
        rename.Text = "Structures";
        // SendCompleted commits the new text in the way pressing Enter would, after which the list
        // and the entry's visibility are printed.
        rename.SendCompleted();
        RunUntil(() => false, 100);
        Console.WriteLine($" type \"Structures\": {Bookmarks(custom)}; entry shown {rename.Parent is View { IsVisible: true }}");
        // Last targets the second bookmark, the one added on the other page.
        EditMenu(outline, custom, custom.ItemsSource!.Cast<CustomBookmarkBindingContext>().Last(), "Delete");
        Console.WriteLine($" edit menu, Delete the second: {Bookmarks(custom)}");
        custom.OnTap(new TapEventArgs(ItemViewOf(custom, first).Bounds.Center, 1));
        RunUntil(() => false, 300);
        Console.WriteLine($" tap \"{first.BookmarkName}\": page {viewer.PageNumber}, panel shown {outline.Parent != null}");
        // Bookmark is given PageCount as its page, so the page number here counts from one.
        viewer.GoToBookmark(new Bookmark("Last", viewer.PageCount));
        RunUntil(() => false, 300);
        Console.WriteLine($" GoToBookmark(new Bookmark(\"Last\", {viewer.PageCount})): page {viewer.PageNumber}");
        // The panel is reopened so the close button can be found and clicked; the print then
        // reports both the panel's parent and the property.
        viewer.IsOutlineViewVisible = true;
        RunUntil(() => false, 300);
        FindAll<Button>(outline).First(b => b.AutomationId == "OutlinesCloseButton").SendClicked();
        RunUntil(() => false, 300);
        Console.WriteLine($" close button: panel shown {outline.Parent != null}, IsOutlineViewVisible {viewer.IsOutlineViewVisible}");
        // The panel is opened once more by the toolbar and then closed through the property alone.
        Tap(viewer, primary, "Outline");
        viewer.IsOutlineViewVisible = false;
        RunUntil(() => false, 300);
        Console.WriteLine($" IsOutlineViewVisible = false: panel shown {outline.Parent != null}");

        Console.WriteLine("6. print");
        // Print deletes this folder before each run, so each report counts only the pages written
        // by that one print.
        string folder = Path.Combine(Path.GetTempPath(), "pdfviewer-print");
        Windows.Graphics.Printing.PrintManager.OutputFolder = folder;
        // The window is given a handler backed by a native window before anything is printed.
        viewer.Window!.Handler = new Microsoft.Maui.Handlers.WindowHandler(viewer.Window, new Microsoft.UI.Xaml.Window());
        // The print button's view is taken from the desktop top toolbar, so Print can watch its
        // IsEnabled while printing runs.
        View print = viewer.TopToolbarDesktop!.Print!;
        // The same document is printed three ways: by tapping the toolbar item, by calling
        // PrintDocument and by executing the command; only the last uses low print quality, so its
        // first page size can be compared with the others.
        Print(print, "tap PrimaryToolbar/Print", folder, () => TapToolbarItem(primary, "Print"));
        Print(print, "PrintDocument()", folder, viewer.PrintDocument);
        viewer.PrintSettings.PrintQuality = PrintQuality.Low;
        Print(print, "PrintDocumentCommand at PrintQuality.Low", folder, () => viewer.PrintDocumentCommand.Execute(null));

        // Unloading is followed by a dispatcher run, and the primary toolbar's items are listed
        // again to show what changes without a document.
        viewer.UnloadDocument();
        Program.RunDispatcher();
        Console.WriteLine($" UnloadDocument: {Items(primary)}");
        return 0;
    }

    /// <summary>Describes the rows of the outline list: "v" expanded, ">" collapsed, a dot a level.</summary>
    private static string Outline(SfListView list)
    {
        // Each LeftMargin step of 12 adds one dot, so a row with margin 24 and expanded children
        // prints "..v Title"; a null ItemsSource prints an empty string.
        return string.Join(" | ", (list.ItemsSource ?? Array.Empty<object>()).Cast<BookmarkPaneBindingContext>().Select(b => new string('.', (int)(b.LeftMargin / 12)) + (b.HasChildren ? (b.IsExpanded ? "v " : "> ") : string.Empty) + b.Title));
    }

    /// <summary>Describes the custom bookmarks that the panel lists.</summary>
    private static string Bookmarks(SfListView list)
    {
        // Each name is shown with its Bookmark's page number; the null-forgiving operator assumes
        // every listed item carries a Bookmark.
        return "bookmarks " + string.Join(", ", (list.ItemsSource ?? Array.Empty<object>()).Cast<CustomBookmarkBindingContext>().Select(b => $"\"{b.BookmarkName}\" (page {b.Bookmark!.PageNumber})"));
    }

    /// <summary>Opens the edit menu of a custom bookmark with its button and taps an option.</summary>
    private static void EditMenu(OutlineView outline, SfListView list, CustomBookmarkBindingContext item, string option)
    {
        // The edit button is picked by its glyph text within the row's view, and First throws if
        // the row has none.
        FindAll<MaterialIconButton>(ItemViewOf(list, item)).First(b => b.Text == "\uE759").SendClicked();
        RunUntil(() => false, 100);
        // The menu is opened by the click, so it is looked up only after waiting; Single requires
        // exactly one list of ContextMenuItem in the panel.
        SfListView menu = FindAll<SfListView>(outline).Single(l => l.ItemsSource is IEnumerable<ContextMenuItem>);
        ContextMenuItem entry = menu.ItemsSource!.Cast<ContextMenuItem>().First(i => i.Name == option);
        menu.OnTap(new TapEventArgs(ItemViewOf(menu, entry).Bounds.Center, 1));
        RunUntil(() => false, 100);
    }

    /// <summary>Gets the view that a list shows for an item.</summary>
    private static View ItemViewOf(SfListView list, object item)
    {
        // The row view is the outermost view bound to the item: views whose parent has the same
        // BindingContext are skipped, because they inherit it from that row.
        return FindAll<View>(list).First(v => v.BindingContext == item && v.Parent is not null && v.Parent.BindingContext != item);
    }

    /// <summary>Clicks the expander of an outline row.</summary>
    private static void Expand(SfListView list, BookmarkPaneBindingContext item)
    {
        // The expander is the button in the row whose CommandParameter is the item itself; each
        // click toggles the row.
        FindAll<Button>(ItemViewOf(list, item)).First(b => b.CommandParameter == item).SendClicked();
        RunUntil(() => false, 100);
    }

    /// <summary>Prints through a way of the viewer and reports the print button meanwhile and the pages the printer wrote.</summary>
    private static void Print(View button, string how, string folder, Action print)
    {
        // Deleting the folder first means its existence after printing proves that this print
        // wrote it.
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }

        print();
        // The button is read straight after print returns, before any waiting, to catch whether it
        // was disabled while printing.
        bool disabled = !button.IsEnabled;
        // The wait ends once the button is enabled again and the folder exists; the next wait uses
        // a predicate that is never true.
        RunUntil(() => button.IsEnabled && Directory.Exists(folder));
        RunUntil(() => false, 300);
        // Names are sorted by length and then by text, so names that differ only in a number keep
        // numeric order, with 2 before 10; a missing folder gives no pages.
        string[] pages = Directory.Exists(folder) ? Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f!.Length).ThenBy(f => f).ToArray()! : Array.Empty<string>();
        string first = pages.Length > 0 ? $", first {pages[0]} {PngSize(Path.Combine(folder, pages[0]))}" : string.Empty;
        Console.WriteLine($" {how}: print button disabled meanwhile {disabled}, enabled after {button.IsEnabled}; printer wrote {pages.Length} pages{first}");
    }

    /// <summary>Reads the pixel size of a PNG file.</summary>
    private static string PngSize(string file)
    {
        // PNG puts its 8-byte signature first, then the IHDR chunk's 4-byte length and 4-byte
        // type, so width sits big-endian in bytes 16-19 and height in bytes 20-23; bytes 00 00 03
        // 20 give 800, and a file shorter than 24 bytes throws.
        byte[] header = File.ReadAllBytes(file).Take(24).ToArray();
        return $"{(header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19]}x{(header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23]}";
    }

    /// <summary>Runs the toolbar jobs through the top and bottom toolbars of a viewer made for a phone.</summary>
    private static void RunMobileToolbars(byte[] bytes)
    {
        // Idiom is set before the viewer is constructed, so the viewer is built while the idiom
        // reads Phone; the method sets it back to Desktop at its end.
        Microsoft.Maui.Devices.DeviceInfo.Idiom = Microsoft.Maui.Devices.DeviceIdiom.Phone;
        var phone = new SfPdfViewer();
        Program.Show(phone, 400, 800);
        PdfToolbar top = phone.Toolbars.GetByName("TopToolbar")!;
        PdfToolbar bottom = phone.Toolbars.GetByName("BottomToolbar")!;
        Load(phone, "stream", () => phone.LoadDocument(new MemoryStream(bytes)));
        Console.WriteLine($"  {Rows(phone)}; top: {Items(top)}; bottom: {Items(bottom)}");
        Tap(phone, top, "PageSettings");
        Tap(phone, phone.PageSettingsLayoutMobile!, "PageByPage");
        Tap(phone, top, "PageSettings");
        Tap(phone, phone.PageSettingsLayoutMobile!, "ContinuousPage");
        // ZoomFactor is set directly rather than through a toolbar, and the top toolbar's items
        // are printed to show what changes at zoom 2.
        phone.ZoomFactor = 2;
        RunUntil(() => false, 300);
        Console.WriteLine($" ZoomFactor = 2: top: {Items(top)}");
        Tap(phone, top, "ZoomMode");
        Tap(phone, phone.ZoomModeToolbarMobile!, "FitToWidth");
        // Search is tapped twice, so the second print shows whether another tap hides the search
        // toolbar.
        for (int i = 0; i < 2; i++)
        {
            Tap(phone, top, "Search");
            Console.WriteLine($"  search toolbar shown {phone.SearchToolbarViewMobile?.ScrollableToolbar?.IsVisible}");
        }
        // The more menu is opened, and its items are printed before Outline is picked from it.
        Tap(phone, top, "MoreItem");
        Console.WriteLine($"  more menu open {phone.MoreOptionToolbarLayoutViewMobile?.IsVisible}: {Items(phone.MoreOptionToolbarViewMobile!)}");
        Tap(phone, phone.MoreOptionToolbarViewMobile!, "Outline");
        Button back = FindAll<Button>(phone.OutlineView!).First(b => b.AutomationId == "OutlinesBackButton");
        back.SendClicked();
        RunUntil(() => false, 300);
        Console.WriteLine($" outline back button: outline {phone.IsOutlineViewVisible}");
        string folder = Path.Combine(Path.GetTempPath(), "pdfviewer-print");
        Windows.Graphics.Printing.PrintManager.OutputFolder = folder;
        phone.Window!.Handler = new Microsoft.Maui.Handlers.WindowHandler(phone.Window, new Microsoft.UI.Xaml.Window());
        // The more menu is reopened, so its Print item is on hand; ItemView returns null when the
        // name is missing, and the operator assumes it is present.
        Tap(phone, top, "MoreItem");
        View mobilePrint = ItemView(phone.MoreOptionToolbarViewMobile!, "Print")!;
        Print(mobilePrint, "tap MoreOptionToolbar/Print", folder, () => TapToolbarItem(phone.MoreOptionToolbarViewMobile!, "Print"));
        // Each entry stores a function that returns the toolbar rather than the toolbar itself,
        // because the edit toolbars are read only when their turn comes, after the earlier taps in
        // the list have run; the order therefore matters, for example StickyNote before its back
        // icon and Shape before Circle.
        var taps = new (Func<PdfToolbar> Toolbar, string Item)[]
        {
            (() => bottom, "Ink"), (() => bottom, "FreeText"), (() => bottom, "Eraser"), (() => bottom, "StickyNote"),
            (() => phone.StickyNoteEditToolbarViewMobile!, "SecondaryAnnotationBackIcon"), (() => bottom, "TextMarkup"),
            (() => phone.TextMarkupToolbarViewMobile!, "Highlight"), (() => phone.HighlightEditToolbarViewMobile!, "SecondaryAnnotationBackIcon"),
            (() => bottom, "Shape"), (() => phone.ShapeAnnotationsToolbarViewMobile!, "Circle"),
        };
        foreach ((Func<PdfToolbar> toolbar, string item) in taps)
        {
            Tap(phone, toolbar(), item);
            Console.WriteLine($"  {SecondaryMobile(phone)}");
        }

        // The item is looked up by the name "StokeColor" exactly as written.
        Tap(phone, phone.CircleEditToolbarViewMobile!, "StokeColor");
        Console.WriteLine($"  colour toolbar shown {phone.ColorToolbarViewMobile?.FixedToolbarView?.IsVisible}");
        Tap(phone, phone.CircleEditToolbarViewMobile!, "SecondaryAnnotationBackIcon");
        Console.WriteLine($"  {SecondaryMobile(phone)}");
        Tap(phone, bottom, "Stamp");
        Console.WriteLine($"  stamp dialog shown {phone.StampViewDialogMobile?.IsVisible}");
        // The order false then true leaves the toolbars shown; the print also includes the
        // visibility of the top and bottom grids next to the row heights.
        foreach (bool show in new[] { false, true })
        {
            phone.ShowToolbars = show;
            Program.RunDispatcher();
            Console.WriteLine($" ShowToolbars = {show}: {Rows(phone)}, top shown {phone.TopToolbarGridViewMobile!.IsVisible}, bottom shown {phone.BottomToolbarGridViewMobile!.IsVisible}");
        }
        phone.UnloadDocument();
        Program.RunDispatcher();
        Console.WriteLine($" UnloadDocument: top: {Items(top)}; bottom: {Items(bottom)}");
        // Desktop is restored so the desktop viewer's remaining steps run under the desktop idiom.
        Microsoft.Maui.Devices.DeviceInfo.Idiom = Microsoft.Maui.Devices.DeviceIdiom.Desktop;
    }

    /// <summary>Describes the mobile secondary toolbars that show over the bottom toolbar, with their visible items.</summary>
    private static string SecondaryMobile(SfPdfViewer viewer)
    {
        // A toolbar counts as shown when its overlay bar, or its scrollable bar if it has no
        // overlay, is visible and sits directly in the bottom grid; BottomToolbar itself is left
        // out.
        IEnumerable<PdfToolbar> shown = Enumerable.Range(0, viewer.Toolbars.Count).Select(i => viewer.Toolbars[i]).Where(t => t.Name != "BottomToolbar" && ((View?)t.OverlayToolbar ?? t.ScrollableToolbar) is View { IsVisible: true } bar && bar.Parent == viewer.BottomToolbarGridViewMobile);
        return "over the bottom toolbar: " + string.Join("; ", shown.Select(t => $"{t.Name} [{string.Join(", ", (t.OverlayToolbar ?? t.ScrollableToolbar).Items.OfType<SfToolbarItem>().Where(i => i.View?.IsVisible == true).Select(i => i.Name))}]"));
    }

    /// <summary>Describes the secondary toolbar that shows, with its visible items.</summary>
    private static string Secondary(SfPdfViewer viewer)
    {
        // Only visible scrollable bars whose parent is the desktop secondary grid count, and
        // AnnotationsToolbar is excluded because it is the row these bars belong to.
        IEnumerable<PdfToolbar> shown = Enumerable.Range(0, viewer.Toolbars.Count).Select(i => viewer.Toolbars[i]).Where(t => t.Name != "AnnotationsToolbar" && t.ScrollableToolbar?.Parent == viewer.SecondaryToolbarGridViewDesktop && t.ScrollableToolbar.IsVisible);
        return "secondary: " + string.Join("; ", shown.Select(t => $"{t.Name} [{string.Join(", ", t.ScrollableToolbar.Items.OfType<SfToolbarItem>().Where(i => i.View?.IsVisible == true).Select(i => i.Name))}]"));
    }

    /// <summary>Describes the items of a toolbar: their names, with a mark where hidden or disabled.</summary>
    private static string Items(PdfToolbar toolbar)
    {
        // Hidden takes precedence over disabled, so an item that is both shows only "(hidden)",
        // and an item with no view gets no mark.
        return string.Join(", ", toolbar.ScrollableToolbar.Items.OfType<SfToolbarItem>().Select(item => item.Name + (item.View?.IsVisible == false ? " (hidden)" : item.View?.IsEnabled == false ? " (disabled)" : string.Empty)));
    }

    /// <summary>Describes what the primary toolbar shows: the page entry, the page count and the zoom percentage.</summary>
    private static string Shown(SfPdfViewer viewer, PdfToolbar primary)
    {
        // Both casts throw if the item is missing or holds a view of another type.
        string count = ((Label)ItemView(primary, "Page count")!).Text;
        string zoom = ((ToolbarIconWithDropdownforZoomPercentage)ItemView(primary, "Zoom mode")!).TextLabel.Text;
        return $"page entry \"{viewer.TopToolbarDesktop!.PageEntry!.Text}\" / {count}, zoom \"{zoom}\"";
    }

    /// <summary>Describes where a toolbar's bar shows an item: its alignment and left edge.</summary>
    private static string Place(PdfToolbar toolbar, string name)
    {
        SfToolbarItem item = toolbar.ScrollableToolbar.Items.OfType<SfToolbarItem>().First(i => i.Name == name);
        // The left edge is the default view's frame X with no decimals, and it prints blank when
        // the item has no default view.
        return $"{item.Alignment} at x {item.DefaultView?.Frame.X:0}";
    }

    /// <summary>Describes the heights of the toolbar grid's rows.</summary>
    private static string Rows(SfPdfViewer viewer)
    {
        // Star rows print "*", and every other row prints its numeric Value, so a collapsed row of
        // height 0 shows as 0.
        return "rows " + string.Join(", ", viewer.ToolbarGridView!.RowDefinitions.Select(row => row.Height.IsStar ? "*" : row.Height.Value.ToString()));
    }

    /// <summary>Gets the view of a toolbar's item by name.</summary>
    private static View? ItemView(PdfToolbar toolbar, string name)
    {
        return toolbar.ScrollableToolbar.Items.OfType<SfToolbarItem>().FirstOrDefault(item => item.Name == name)?.View;
    }

    /// <summary>Taps a toolbar's item where its bar shows it, lets the viewer settle and prints what it shows.</summary>
    private static void Tap(SfPdfViewer viewer, PdfToolbar toolbar, string name)
    {
        TapToolbarItem(toolbar, name);
        RunUntil(() => false, 300);
        // Only the desktop viewer has a page entry; for the phone viewer the entry text is left
        // out of the print.
        string entry = viewer.TopToolbarDesktop?.PageEntry is CustomizedEntry pageEntry ? $", page entry \"{pageEntry.Text}\"" : string.Empty;
        Console.WriteLine($" tap {toolbar.Name}/{name}: page {viewer.PageNumber}/{viewer.PageCount}{entry}, zoom {viewer.ZoomFactor:0.##} ({viewer.ZoomMode}), {viewer.PageLayoutMode}, annotation mode {viewer.AnnotationMode}, outline {viewer.IsOutlineViewVisible}");
    }

    /// <summary>Moves the mouse over a toolbar's item and prints the item's background.</summary>
    private static void Hover(SfPdfViewer viewer, PdfToolbar toolbar, string name, PointerActions action)
    {
        SfToolbarItem item = toolbar.ScrollableToolbar.Items.OfType<SfToolbarItem>().First(i => i.Name == name);
        // The pointer event is sent to every touch listener on the bar's layout, at the centre of
        // the item's default view, as mouse input.
        foreach (ITouchListener listener in toolbar.ScrollableToolbar.ToolbarLayout.GetListeners<ITouchListener>())
        {
            listener.OnTouch(new PointerEventArgs(1, action, PointerDeviceType.Mouse, item.DefaultView!.Bounds.Center));
        }

        Console.WriteLine($" pointer {action} over {name}: background {(item.View!.Background as SolidColorBrush)?.Color?.ToArgbHex(true)}");
    }

    /// <summary>Types a page number into the primary toolbar's page entry and completes it.</summary>
    private static void Type(SfPdfViewer viewer, PdfToolbar primary, string text)
    {
        CustomizedEntry entry = viewer.TopToolbarDesktop!.PageEntry!;
        entry.Text = text;
        // SendCompleted commits the text in the way pressing Enter would; the viewer then gets
        // time to navigate before the page is read.
        entry.SendCompleted();
        RunUntil(() => false, 300);
        // Visible error dialogs are searched for within the desktop scroll view grid, and the
        // non-empty texts of all their labels are collected.
        string[] errors = FindAll<PageNavigationErrorDialog>(viewer.ScrollViewGridDesktop!).Where(d => d.IsVisible).SelectMany(d => FindAll<Label>(d)).Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t)).ToArray();
        Console.WriteLine($" page entry \"{text}\": page {viewer.PageNumber}/{viewer.PageCount}, {Shown(viewer, primary)}{(errors.Length > 0 ? ", error dialog: " + string.Join(" / ", errors) : string.Empty)}");
    }
}
