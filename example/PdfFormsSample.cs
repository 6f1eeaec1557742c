// The form PDF of the pdfviewer forms example, which the tests compile too: two pages written with PDFsharp, the first with
// a field of each kind (text boxes: required and styled, read-only, hidden; a check box, three radio buttons, a combo box,
// a list box, a button that goes to the second page, a signature field) and two links (to the second page, to a web page);
// and the host's ways to load it, find a page's views and send taps to a page and strokes to the signature pad.
using PdfSharp.Pdf;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.PdfViewer;
using Microsoft.Maui.Dispatching;
using PdfSharp.Drawing;

namespace Example;

/// <summary>Writes the form PDF of the forms example, and gives the host's access to the viewer.</summary>
internal static class PdfFormsSample
{
    /// <summary>The web page the hyperlink goes to.</summary>
    internal const string HyperlinkUri = "https://www.syncfusion.com/";

    /// <summary>The height of a page in points.</summary>
    private const double PageHeight = 600;

    /// <summary>Writes the form PDF: pages of 400 x 600 and 400 x 1200 points; bounds below are from a page's top left.</summary>
    internal static MemoryStream MakePdf()
    {
        PdfDocument document = new PdfDocument();
        PdfPage first = document.AddPage();
        PdfPage second = document.AddPage();
        foreach (PdfPage page in document.Pages)
        {
            page.Width = XUnit.FromPoint(400);
            page.Height = XUnit.FromPoint(page == first ? PageHeight : 2 * PageHeight);
        }

        PdfArray fields = new PdfArray(document);
        AddField(document, first, fields, "/Tx", "Name", new XRect(40, 40, 200, 24), null, ("/Ff", 2), ("/MK", Dictionary(document, ("/BG", new[] { 1, 1, 0.8 }), ("/BC", new[] { 0.0, 0, 1 }))), ("/BS", Dictionary(document, ("/W", 2))), ("/DA", "/Helv 12 Tf 0 0 1 rg"));
        AddField(document, first, fields, "/Tx", "Email", new XRect(40, 80, 200, 24), null, ("/Ff", 1), ("/V", "info@example.com"));
        AddField(document, first, fields, "/Tx", "Notes", new XRect(40, 120, 200, 24), null, ("/F", 2), ("/V", "hidden note"));
        AddField(document, first, fields, "/Btn", "Agree", new XRect(40, 160, 20, 20), "/Yes", ("/V", "/Off"), ("/AS", "/Off"), ("/MK", Dictionary(document, ("/CA", "8"))));
        PdfDictionary size = Dictionary(document, ("/FT", "/Btn"), ("/T", "Size"), ("/Ff", 49152), ("/V", "/M"));
        document.Internals.AddObject(size);
        PdfArray kids = new PdfArray(document);
        foreach ((string value, int index) in new[] { "S", "M", "L" }.Select((value, index) => (value, index)))
        {
            PdfDictionary kid = AddAnnotation(document, first, new XRect(40 + (30 * index), 200, 20, 20), "/" + value, ("/AS", value == "M" ? "/M" : "/Off"), ("/Parent", size.Reference!));
            kids.Elements.Add(kid.Reference!);
        }

        size.Elements["/Kids"] = kids;
        fields.Elements.Add(size.Reference!);
        AddField(document, first, fields, "/Ch", "Country", new XRect(40, 240, 200, 24), null, ("/Ff", 131072), ("/Opt", Strings(document, "India", "Japan", "USA")), ("/V", "Japan"));
        AddField(document, first, fields, "/Ch", "Colors", new XRect(40, 280, 200, 60), null, ("/Ff", 2097152), ("/Opt", Strings(document, "Red", "Green", "Blue")), ("/V", Strings(document, "Green")));
        PdfDictionary goTo = Dictionary(document, ("/S", "/GoTo"), ("/D", Destination(document, second, 100)));
        AddField(document, first, fields, "/Btn", "Next", new XRect(40, 360, 80, 24), null, ("/Ff", 65536), ("/MK", Dictionary(document, ("/CA", "Next"), ("/BG", new[] { 0.8, 0.8, 1 }))), ("/A", goTo));
        AddField(document, first, fields, "/Sig", "Sign", new XRect(40, 400, 200, 60), null);
        AddAnnotation(document, first, new XRect(260, 40, 100, 20), null, ("/Subtype", "/Link"), ("/Dest", Destination(document, second, 300)));
        AddAnnotation(document, first, new XRect(260, 80, 100, 20), null, ("/Subtype", "/Link"), ("/A", Dictionary(document, ("/S", "/URI"), ("/URI", HyperlinkUri))));
        document.Internals.Catalog.Elements["/AcroForm"] = Dictionary(document, ("/Fields", fields));
        MemoryStream stream = new MemoryStream();
        document.Save(stream, false);
        stream.Position = 0;
        return stream;
    }

    /// <summary>Adds a field whose widget is the field itself.</summary>
    private static void AddField(PdfDocument document, PdfPage page, PdfArray fields, string type, string name, XRect bounds, string? onState, params (string Key, object Value)[] entries)
    {
        PdfDictionary field = AddAnnotation(document, page, bounds, onState, entries.Prepend(("/T", name)).Prepend(("/FT", type)).ToArray());
        fields.Elements.Add(field.Reference!);
    }

    /// <summary>Adds an annotation (a widget unless the entries say otherwise) at bounds from the page's top left, with an on and an off appearance when an on state is given.</summary>
    private static PdfDictionary AddAnnotation(PdfDocument document, PdfPage page, XRect bounds, string? onState, params (string Key, object Value)[] entries)
    {
        PdfDictionary annotation = Dictionary(document, entries.Prepend(("/Subtype", "/Widget")).Prepend(("/Type", "/Annot")).ToArray());
        annotation.Elements["/Rect"] = new PdfRectangle(new XRect(bounds.X, PageHeight - bounds.Bottom, bounds.Width, bounds.Height));
        annotation.Elements["/P"] = page.Reference;
        if (onState != null)
        {
            PdfDictionary states = new PdfDictionary(document);
            foreach (string state in new[] { onState, "/Off" })
            {
                PdfDictionary look = Dictionary(document, ("/Type", "/XObject"), ("/Subtype", "/Form"), ("/BBox", new[] { 0, 0, bounds.Width, bounds.Height }));
                look.CreateStream(System.Text.Encoding.ASCII.GetBytes(state == onState ? "0 g 2 2 m 8 8 l S" : " "));
                document.Internals.AddObject(look);
                states.Elements[state] = look.Reference;
            }

            annotation.Elements["/AP"] = Dictionary(document, ("/N", states));
        }

        document.Internals.AddObject(annotation);
        PdfArray annots = page.Elements.GetArray("/Annots") ?? new PdfArray(document);
        annots.Elements.Add(annotation.Reference!);
        page.Elements["/Annots"] = annots;
        return annotation;
    }

    /// <summary>Makes a destination at a height (from the top) of a page: [page /XYZ left top zoom].</summary>
    private static PdfArray Destination(PdfDocument document, PdfPage page, double y)
    {
        return new PdfArray(document, page.Reference!, new PdfName("/XYZ"), new PdfInteger(0), new PdfReal(page.Height.Point - y), new PdfInteger(0));
    }

    /// <summary>Makes an array of text strings.</summary>
    private static PdfArray Strings(PdfDocument document, params string[] items)
    {
        return new PdfArray(document, items.Select(item => (PdfItem)new PdfString(item)).ToArray());
    }

    /// <summary>Makes a dictionary: a text starting with a slash is a name, other texts strings, numbers numbers, number arrays arrays.</summary>
    private static PdfDictionary Dictionary(PdfDocument document, params (string Key, object Value)[] entries)
    {
        PdfDictionary dictionary = new PdfDictionary(document);
        foreach ((string key, object value) in entries)
        {
            dictionary.Elements[key] = value switch
            {
                string name when name.StartsWith('/') => new PdfName(name),
                string text => new PdfString(text),
                int number => new PdfInteger(number),
                double[] numbers => new PdfArray(document, numbers.Select(number => (PdfItem)new PdfReal(number)).ToArray()),
                _ => (PdfItem)value,
            };
        }

        return dictionary;
    }

    /// <summary>Loads a PDF and runs the dispatcher until it is loaded and its form fields are read.</summary>
    internal static void LoadAndWait(SfPdfViewer viewer, byte[] bytes)
    {
        bool done = false;
        EventHandler<EventArgs> loaded = (s, e) => done = true;
        viewer.DocumentLoaded += loaded;
        viewer.LoadDocument(new MemoryStream(bytes));
        RunUntil(() => done);
        RunUntil(() => false, 500);
        viewer.DocumentLoaded -= loaded;
    }

    /// <summary>Taps a page at a point (in page points from its top left) through its annotation layer, as the platform would: a press, a release, a tap.</summary>
    internal static void Tap(SfPdfViewer viewer, int pageNumber, Point point)
    {
        AnnotationContainerExt layer = PageView(viewer, pageNumber).Children.OfType<AnnotationContainerExt>().Single();
        layer.OnTouch(new PointerEventArgs(1, PointerActions.Pressed, point));
        layer.OnTouch(new PointerEventArgs(1, PointerActions.Released, point));
        ((ITapGestureListener)layer).OnTap(new TapEventArgs(point, 1));
    }

    /// <summary>Taps a toolbar's item by name where its bar shows it (the overlay bar, else the scrollable one).</summary>
    internal static void TapToolbarItem(Syncfusion.Maui.PdfViewer.Toolbar toolbar, string name)
    {
        Syncfusion.Maui.Toolbar.SfToolbar bar = toolbar.OverlayToolbar ?? toolbar.ScrollableToolbar;
        Syncfusion.Maui.Toolbar.SfToolbarItem item = bar.Items.OfType<Syncfusion.Maui.Toolbar.SfToolbarItem>().Single(i => i.Name == name);
        bar.ToolbarLayout.GetListeners<ITapGestureListener>().Single().OnTap(new TapEventArgs(item.DefaultView!.Bounds.Center, 1));
    }

    /// <summary>Draws a stroke through the points on the signature pad.</summary>
    internal static void Draw(SfPdfViewer viewer, params Point[] points)
    {
        ITouchListener pad = FindAll<SignaturePadView>(viewer).Single();
        pad.OnTouch(new PointerEventArgs(1, PointerActions.Pressed, points[0]));
        foreach (Point point in points.Skip(1))
        {
            pad.OnTouch(new PointerEventArgs(1, PointerActions.Moved, point));
        }

        pad.OnTouch(new PointerEventArgs(1, PointerActions.Released, points[^1]));
    }

    /// <summary>Gets the view of a field's first widget.</summary>
    internal static FormWidgetView WidgetView(SfPdfViewer viewer, string name)
    {
        return WidgetViews(viewer).First(view => view.Widget.Field.Name == name);
    }

    /// <summary>Gets the view of a page in the continuous layout.</summary>
    internal static PdfPageView PageView(SfPdfViewer viewer, int pageNumber)
    {
        return viewer.DocumentView.Children.OfType<PdfPageView>().First(page => page.PageNumber == pageNumber);
    }

    /// <summary>Gets the link views of a page.</summary>
    internal static List<LinkView> Links(SfPdfViewer viewer, int pageNumber)
    {
        return viewer.DocumentView.Children.OfType<PdfPageView>().Where(page => page.PageNumber == pageNumber).SelectMany(page => page.Children.OfType<LinkView>()).ToList();
    }

    /// <summary>Gets the form widget views of the pages shown.</summary>
    internal static IEnumerable<FormWidgetView> WidgetViews(SfPdfViewer viewer)
    {
        return viewer.DocumentView.Children.OfType<PdfPageView>().SelectMany(page => FindAll<FormWidgetView>(page));
    }

    /// <summary>Finds the views of a type in a view's tree.</summary>
    internal static IEnumerable<T> FindAll<T>(Element root)
        where T : Element
    {
        IEnumerable<Element> children = root switch
        {
            SfView view => view.Children,
            Layout layout => layout.Children.OfType<Element>(),
            ScrollView scroll when scroll.Content != null => new[] { scroll.Content },
            Border border when border.Content != null => new[] { (Element)border.Content },
            _ => Enumerable.Empty<Element>(),
        };
        return (root is T found ? new[] { found } : Enumerable.Empty<T>()).Concat(children.SelectMany(FindAll<T>));
    }

    /// <summary>Runs the dispatcher until the condition holds or the time (ms) is up; the viewer works on other threads meanwhile.</summary>
    internal static bool RunUntil(Func<bool> condition, int timeout = 10000)
    {
        return ((Dispatcher)Dispatcher.GetForCurrentThread()!).RunUntil(condition, TimeSpan.FromMilliseconds(timeout));
    }
}
