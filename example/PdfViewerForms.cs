// The forms and links steps of the SfPdfViewer example (`pdfviewer <file.pdf> forms`): the links of the given PDF, then the
// form PDF that PdfFormsSample writes into the temp folder: its fields as widget views, filled by taps and typing, cleared,
// exported and imported in each data format, saved and reloaded; signatures drawn and typed; links followed.
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics.Skia;
using SkiaSharp;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.PdfViewer;
using static Example.PdfFormsSample;

namespace Example;

/// <summary>Runs the form field, form data, signature and link jobs of SfPdfViewer.</summary>
internal static class PdfViewerForms
{
    /// <summary>Runs the steps; the file is the PDF given on the command line.</summary>
    internal static int Run(string file)
    {
        using IDisposable ui = ((Dispatcher)Dispatcher.GetForCurrentThread()!).BecomeMain();
        // One viewer serves every step. Each Load below replaces only its document, so event
        // handlers attached to the viewer later stay attached across the later loads.
        SfPdfViewer viewer = new SfPdfViewer();
        Program.Show(viewer, 800, 600);

        Console.WriteLine($"links of {Path.GetFileName(file)}");
        Load(viewer, File.ReadAllBytes(file));
        // Checks at most the first four pages, or fewer when the PDF is shorter. The loop stops at
        // the first page that has a document link. For example, a 10-page PDF whose first document
        // link is on page 2 visits pages 1 and 2 only.
        for (int page = 1; page <= Math.Min(viewer.PageCount, 4); page++)
        {
            Step(viewer, $"GoToPage({page})", () => viewer.GoToPage(page));
            List<LinkView> links = Links(viewer, page);
            // A link with a null Uri counts as a document link and any other as a hyperlink. Only
            // the hyperlinks' URIs are printed.
            Console.WriteLine($"  page {page}: {links.Count(link => link.Uri == null)} document links, {links.Count(link => link.Uri != null)} hyperlinks {string.Join(" ", links.Where(link => link.Uri != null).Select(link => link.Uri))}");
            if (links.FirstOrDefault(link => link.Uri == null) is LinkView first)
            {
                // Taps the centre of the link's frame, so the tap lands inside the link however
                // large its frame is.
                Step(viewer, $"tap the first document link (to page {first.DestinationPageNumber} at {first.Destination})", () => Tap(viewer, page, first.Frame.Center));
                break;
            }
        }

        string formFile = Path.Combine(Path.GetTempPath(), "pdfviewer-forms.pdf");
        // The form PDF is rewritten on every run, replacing any earlier copy at the same temp
        // path.
        File.WriteAllBytes(formFile, PdfFormsSample.MakePdf().ToArray());
        Console.WriteLine($"1. the form fields of {formFile}");
        Load(viewer, File.ReadAllBytes(formFile));
        foreach (FormField field in viewer.FormFields)
        {
            Console.WriteLine($"  {Describe(field)}");
            // Pairs each field with the views whose widget belongs to it, so a field with several
            // widgets, such as a radio group, prints one line per view.
            foreach (FormWidgetView view in WidgetViews(viewer).Where(view => view.Widget.Field == field))
            {
                // Radio button views are left out of the drawn-border check; every other view is
                // rendered off-screen by DrawnBorder.
                Console.WriteLine($"    {view.GetType().Name} at {view.Frame.X:0},{view.Frame.Y:0} {view.Frame.Width:0}x{view.Frame.Height:0}, background {view.BackgroundColor?.ToArgbHex()}, border {view.Widget.BorderWidth} {view.Widget.BorderColor.ToArgbHex()}{(view is RadioButtonWidgetView ? string.Empty : " drawn " + DrawnBorder(view))}, visible {view.IsVisible}{Shows(view)}");
            }
        }

        Console.WriteLine("2. fill the fields");
        // Kept in a variable so the same handler can be detached and attached again around the
        // data steps. The focus handler below is a bare lambda and stays attached for the rest of
        // the run.
        EventHandler<FormFieldValueChangedEventArgs> valueChanged = (s, e) => Console.WriteLine($"  FormFieldValueChanged: {e.FormField.Name} {Value(e.OldValue)} -> {Value(e.NewValue)}");
        viewer.FormFieldFocusChanged += (s, e) => Console.WriteLine($"  FormFieldFocusChanged: {e.FormField.Name} {(e.HasFocus ? "gained" : "lost")} focus");
        viewer.FormFieldValueChanged += valueChanged;
        // The text view is taken before the tap. Focus, setting Text and Unfocus then stand in for
        // typing into it and leaving it.
        TextInputView name = FindAll<TextInputView>(WidgetView(viewer, "Name")).Single();
        Step(viewer, "tap Name, type \"John\", leave it", () =>
        {
            // The taps use fixed points in page 1's coordinates, so they only hit their fields
            // while the form keeps placing each field at those spots.
            Tap(viewer, 1, new Point(140, 52));
            name.Focus();
            name.Text = "John";
            name.Unfocus();
        });
        Step(viewer, "tap Agree", () => Tap(viewer, 1, new Point(50, 170)));
        Step(viewer, "tap the third radio button (L)", () => Tap(viewer, 1, new Point(110, 210)));
        Step(viewer, "tap Country", () => Tap(viewer, 1, new Point(140, 252)));
        // Single throws unless the page shows exactly one combo box list view.
        Console.WriteLine($"  Country's list shown: {FindAll<ComboBoxListView>(PageView(viewer, 1)).Single().IsInEditMode}");
        // With the list's top at 264, adding 2.5 item heights lands in the middle of the third
        // row, which spans 2 to 3 item heights down. If ItemHeight were 30, the tap would fall at
        // y = 339.
        Step(viewer, "tap USA in the list", () => Tap(viewer, 1, new Point(140, 264 + (2.5 * ComboBoxListView.ItemHeight))));
        // 2.2 default item heights below 280 lands just inside the top of the third row of the
        // Colors list.
        Step(viewer, "tap Blue in Colors", () => Tap(viewer, 1, new Point(140, 280 + (2.2 * FormConstants.DefaultItemHeight))));
        foreach (FormField field in viewer.FormFields.Take(7))
        {
            Console.WriteLine($"  {Describe(field)}{Shows(WidgetView(viewer, field.Name))}");
        }

        // The button moves the viewer to page 2. GoToPage(1) then brings page 1 back, because the
        // later taps and views belong to page 1.
        Step(viewer, "tap Next (a button that goes to page 2)", () => Tap(viewer, 1, new Point(80, 372)));
        Step(viewer, "GoToPage(1)", () => viewer.GoToPage(1));
        // Single throws unless exactly one field is named Email. Widgets[0] is its first widget.
        Widget emailWidget = viewer.FormFields.Single(field => field.Name == "Email").Widgets[0];
        Step(viewer, "Email's widget: BackgroundColor = LightGreen, BorderColor = Red", () =>
        {
            emailWidget.BackgroundColor = Colors.LightGreen;
            emailWidget.BorderColor = Colors.Red;
        });
        Console.WriteLine($"  Email's view: background {WidgetView(viewer, "Email").BackgroundColor.ToArgbHex()}, border drawn {DrawnBorder(WidgetView(viewer, "Email"))}");
        // Undo works last in, first out, so these two undos are meant to reach the two colour
        // changes made just before.
        Step(viewer, "UndoCommand twice", () => Repeat(2, () => viewer.UndoCommand.Execute(null)));
        Console.WriteLine($"  Email's view: background {WidgetView(viewer, "Email").BackgroundColor.ToArgbHex()}, border drawn {DrawnBorder(WidgetView(viewer, "Email"))}");
        // These undos reach further back into the field edits. Adding, removing or reordering any
        // earlier step changes what each undo reverts.
        Step(viewer, "UndoCommand three times (Colors twice, Country)", () => Repeat(3, () => viewer.UndoCommand.Execute(null)));
        Console.WriteLine($"  {Values(viewer)}");
        Step(viewer, "RedoCommand", () => viewer.RedoCommand.Execute(null));
        Console.WriteLine($"  {Values(viewer)}");

        // Detached so that clearing, exporting and importing print only the step lines and the
        // values, not a change event per field.
        viewer.FormFieldValueChanged -= valueChanged;
        Console.WriteLine("3. form data");
        // Clears only the fields on the given page. Since page 2 holds no fields, the values
        // printed next should match those before.
        Step(viewer, "ClearFormData(2): the fields of page 2 (none)", () => viewer.ClearFormData(2));
        Console.WriteLine($"  {Values(viewer)}");
        Step(viewer, "ClearFormData(1)", () => viewer.ClearFormData(1));
        Console.WriteLine($"  {Values(viewer)}");
        Step(viewer, "UndoCommand", () => viewer.UndoCommand.Execute(null));
        Console.WriteLine($"  {Values(viewer)}");
        // Runs through every DataFormat value in turn, exporting, clearing and importing each one.
        foreach (DataFormat format in Enum.GetValues<DataFormat>())
        {
            // Json and Xml go through the async API. The other formats call the synchronous method
            // inside Task.Run so that Wait can pump the dispatcher while it runs.
            bool async = format == DataFormat.Json || format == DataFormat.Xml;
            MemoryStream data = new MemoryStream();
            Step(viewer, $"ExportFormData{(async ? "Async" : string.Empty)}({format})", () => Wait(async ? viewer.ExportFormDataAsync(data, format) : Task.Run(() => viewer.ExportFormData(data, format))));
            // Decodes the export as UTF-8, drops a leading byte order mark, collapses each run of
            // whitespace to a single space and prints the first 110 characters. Substring needs at
            // least 110 characters here, or it throws.
            Console.WriteLine($"  {data.Length} bytes: {string.Join(" ", System.Text.Encoding.UTF8.GetString(data.ToArray()).TrimStart('\uFEFF').Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries)).Substring(0, 110)}...");
            viewer.ClearFormData();
            // Each import reads a fresh stream built from data.ToArray(), which starts at position
            // 0. The export stream itself is left positioned at its end after writing.
            Step(viewer, $"ClearFormData(), ImportFormData{(async ? "Async" : string.Empty)}({format})", () => Wait(async ? viewer.ImportFormDataAsync(new MemoryStream(data.ToArray()), format) : Task.Run(() => viewer.ImportFormData(new MemoryStream(data.ToArray()), format))));
            Console.WriteLine($"  {Values(viewer)}");
        }

        Step(viewer, "ImportFormData(Json) of data naming a field the form lacks", () =>
        {
            // Only InvalidDataException is caught and printed. Any other exception leaves Step and
            // ends Run.
            try
            {
                viewer.ImportFormData(new MemoryStream("{ \"Nickname\": \"Al\" }"u8.ToArray()), DataFormat.Json);
            }
            catch (InvalidDataException e)
            {
                Console.WriteLine($"  {e.GetType().Name}: {e.Message}");
            }
        });
        // Attached again only around the typing, so the value change caused by typing Jane is
        // logged. It is detached before the following undo, so the undo is not.
        viewer.FormFieldValueChanged += valueChanged;
        TextInputView typed = FindAll<TextInputView>(WidgetView(viewer, "Name")).Single();
        Step(viewer, "then type \"Jane\" into Name", () =>
        {
            typed.Focus();
            typed.Text = "Jane";
            typed.Unfocus();
        });
        viewer.FormFieldValueChanged -= valueChanged;
        Step(viewer, "UndoCommand", () => viewer.UndoCommand.Execute(null));
        Console.WriteLine($"  {Values(viewer)}");

        MemoryStream saved = new MemoryStream();
        // The values printed after the reload show what survived a save to bytes and a load of
        // those bytes.
        Step(viewer, "SaveDocument, then load what it wrote", () => viewer.SaveDocument(saved));
        Load(viewer, saved.ToArray());
        Console.WriteLine($"  {Values(viewer)}");

        Console.WriteLine("4. signatures");
        // The appearing handler reads this flag each time the pad is about to show. It stays false
        // until the last signature step.
        bool cancelPad = false;
        viewer.SignatureModalViewAppearing += (s, e) =>
        {
            e.Cancel = cancelPad;
            Console.WriteLine($"  SignatureModalViewAppearing for {e.FormField?.Name ?? "no field"}{(e.Cancel ? ", cancelled" : string.Empty)}");
        };
        viewer.SignatureModalViewDisappearing += (s, e) => Console.WriteLine("  SignatureModalViewDisappearing");
        viewer.SignatureCreated += (s, e) => Console.WriteLine($"  SignatureCreated: {e.Signature.GetType().Name}");
        viewer.AnnotationAdded += (s, e) => Console.WriteLine($"  AnnotationAdded: {Describe(e.Annotation!)}");
        Step(viewer, "AnnotationMode = Signature", () => viewer.AnnotationMode = AnnotationMode.Signature);
        Console.WriteLine($"  signature dialog shown: {SignatureOverlay(viewer)}");
        Step(viewer, "draw two strokes on the pad, tap Create", () =>
        {
            Draw(viewer, new Point(20, 100), new Point(80, 40), new Point(140, 100));
            Draw(viewer, new Point(40, 80), new Point(120, 80));
            ClickSignatureButton(viewer, "SignatureCreate");
        });
        Console.WriteLine($"  dialog shown: {SignatureOverlay(viewer)}, toast \"{FindAll<Label>(viewer.DocumentView).FirstOrDefault(label => label.AutomationId == "toastText")?.Text}\", mode {viewer.AnnotationMode}");
        Step(viewer, "tap the page at 300,200", () => Tap(viewer, 1, new Point(300, 200)));
        Step(viewer, "tap the page at 300,300 (the signature was placed once)", () => Tap(viewer, 1, new Point(300, 300)));
        Step(viewer, "the signature button: the list of signatures, tap Signature 1", () =>
        {
            viewer.ToggleSignatureViewVisibility();
            Console.WriteLine($"  list: {SignatureOverlay(viewer)}");
            FindAll<Button>(viewer).First(button => button.Text == "Signature 1").SendClicked();
        });
        Step(viewer, "tap the page at 300,300", () => Tap(viewer, 1, new Point(300, 300)));
        Step(viewer, "AnnotationMode = Signature, type \"J. Smith\", tap Create, tap the page at 300,400", () =>
        {
            viewer.AnnotationMode = AnnotationMode.Signature;
            // The condition never becomes true, so RunUntil runs out its limit. This gives the
            // dialog time to appear before its entry is searched for.
            RunUntil(() => false, 100);
            FindAll<Entry>(viewer).First(entry => entry.AutomationId == "SignatureText").Text = "J. Smith";
            ClickSignatureButton(viewer, "SignatureCreate");
            Tap(viewer, 1, new Point(300, 400));
        });
        Step(viewer, "tap the Sign field, draw, tap Create", () =>
        {
            // Tapping the Sign field is what brings up the pad here, since AnnotationMode is not
            // set in this step.
            Tap(viewer, 1, new Point(140, 430));
            RunUntil(() => false, 100);
            Draw(viewer, new Point(20, 150), new Point(200, 50), new Point(380, 150));
            ClickSignatureButton(viewer, "SignatureCreate");
        });
        // Single throws unless exactly one field is named Sign. The cast to Annotation lets the
        // signature be described with its page and bounds.
        Console.WriteLine($"  {Describe(viewer.FormFields.Single(field => field.Name == "Sign"))}, {Describe((Annotation)((SignatureFormField)viewer.FormFields.Single(field => field.Name == "Sign")).Signature!)}");
        cancelPad = true;
        // With cancelPad true the handler sets e.Cancel, so the lines printed after show whether
        // the dialog stayed hidden and which mode the viewer kept.
        Step(viewer, "AnnotationMode = Signature, the handler cancels the dialog", () => viewer.AnnotationMode = AnnotationMode.Signature);
        Console.WriteLine($"  signature dialog shown: {SignatureOverlay(viewer)}, mode {viewer.AnnotationMode}");

        Console.WriteLine("5. links");
        foreach (LinkView link in Links(viewer, 1))
        {
            Console.WriteLine($"  link at {link.Frame.X:0},{link.Frame.Y:0} {link.Frame.Width:0}x{link.Frame.Height:0}: {link.Uri ?? $"page {link.DestinationPageNumber} at {link.Destination}"}");
        }

        // Read by the HyperlinkClicked handler on each click. While true the handler marks the
        // click handled. It is set to false later so the viewer's own dialog can show.
        bool handled = true;
        viewer.HyperlinkClicked += (s, e) =>
        {
            e.Handled = handled;
            Console.WriteLine($"  HyperlinkClicked: {e.Uri}{(e.Handled ? ", handled" : string.Empty)}");
        };
        Step(viewer, "tap the link to page 2", () => Tap(viewer, 1, new Point(310, 50)));
        Step(viewer, "GoToPage(1)", () => viewer.GoToPage(1));
        Step(viewer, "tap the hyperlink (the handler handles it)", () => Tap(viewer, 1, new Point(310, 90)));
        Console.WriteLine($"  hyperlink dialog shown: {HyperlinkDialog(viewer) != null}");
        handled = false;
        Step(viewer, "tap the hyperlink", () => Tap(viewer, 1, new Point(310, 90)));
        HyperlinkDialog? dialog = HyperlinkDialog(viewer);
        // Prints the dialog's non-empty label texts with newlines flattened. The dialog is
        // expected to be open after the unhandled tap.
        Console.WriteLine($"  hyperlink dialog: {string.Join(" / ", FindAll<Label>(dialog!).Select(label => label.Text?.Replace("\n", " ").Trim()).Where(text => !string.IsNullOrEmpty(text)))}");
        // The Open button is found by the end of its AutomationId. First throws if no such button
        // exists.
        Step(viewer, "tap Open in the dialog", () => FindAll<Button>(dialog!).First(button => button.AutomationId.EndsWith("OpenButton")).SendClicked());
        Console.WriteLine($"  the browser opened: {string.Join(", ", Browser.OpenedUris)}; dialog shown: {HyperlinkDialog(viewer) != null}");
        // Both navigation flags are turned off before either tap, so each of the two taps below
        // runs with both flags off.
        viewer.EnableDocumentLinkNavigation = false;
        viewer.EnableHyperlinkNavigation = false;
        Step(viewer, "EnableDocumentLinkNavigation = false, tap the link to page 2", () => Tap(viewer, 1, new Point(310, 50)));
        Step(viewer, "EnableHyperlinkNavigation = false, tap the hyperlink", () => Tap(viewer, 1, new Point(310, 90)));
        Console.WriteLine($"  hyperlink dialog shown: {HyperlinkDialog(viewer) != null}");
        return 0;
    }

    /// <summary>Clicks a button of the signature dialog.</summary>
    private static void ClickSignatureButton(SfPdfViewer viewer, string automationId)
    {
        // First throws when no button in the viewer has this AutomationId.
        FindAll<Button>(viewer).First(button => button.AutomationId == automationId).SendClicked();
    }

    /// <summary>Tells whether the signature dialog is shown and what it shows.</summary>
    private static string SignatureOverlay(SfPdfViewer viewer)
    {
        SignatureViewOverlay? overlay = FindAll<SignatureViewOverlay>(viewer).FirstOrDefault();
        // Looks only at the first overlay found. When it is visible, it lists button texts,
        // entries by their placeholder and pads as "pad", and drops any other view through the
        // null filter.
        return overlay?.IsVisible == true ? $"yes ({string.Join(", ", FindAll<View>(overlay).Select(view => view is Button button ? button.Text : view is Entry entry ? "entry \"" + entry.Placeholder + "\"" : view is SignaturePadView ? "pad" : null).Where(text => text != null))})" : "no";
    }

    /// <summary>Gets the hyperlink dialog while it is shown.</summary>
    private static HyperlinkDialog? HyperlinkDialog(SfPdfViewer viewer)
    {
        // Only an open dialog counts. This returns null when none is open, which the callers test
        // with != null.
        return FindAll<HyperlinkDialog>(viewer).FirstOrDefault(dialog => dialog.IsOpen);
    }

    /// <summary>Describes an annotation: its kind, page and bounds.</summary>
    private static string Describe(Annotation annotation)
    {
        RectF bounds = annotation.BoundingBox;
        return $"{annotation.GetType().Name} on page {annotation.PageNumber} at {bounds.X:0},{bounds.Y:0} {bounds.Width:0}x{bounds.Height:0}";
    }

    /// <summary>Writes a field value: a list's items in brackets.</summary>
    private static string Value(object? value)
    {
        // A plain string is an IEnumerable of char, not of string, so it is not bracketed. A list
        // of "a" and "b" gives "[a,b]", and null gives "null".
        return value is IEnumerable<string> items ? $"[{string.Join(",", items)}]" : $"{value ?? "null"}";
    }

    /// <summary>Gets the form fields' values in one line.</summary>
    private static string Values(SfPdfViewer viewer)
    {
        // Kinds not matched map to "-", and the filter then drops any entry ending in " -". Button
        // and signature fields therefore never appear in the line.
        return string.Join(", ", viewer.FormFields.Select(field => field.Name + " " + field switch
        {
            TextFormField text => $"\"{text.Text}\"",
            CheckboxFormField box => box.IsChecked.ToString(),
            RadioButtonFormField radio => radio.SelectedItem ?? "none",
            ComboBoxFormField combo => combo.SelectedItem ?? "none",
            ListBoxFormField list => $"[{string.Join(",", list.SelectedItems)}]",
            _ => "-",
        }).Where(value => !value.EndsWith(" -")));
    }

    /// <summary>Gets the colour a widget view draws at its left edge, halfway down, drawing it through SkiaCanvas.</summary>
    private static string DrawnBorder(FormWidgetView view)
    {
        using SKBitmap bitmap = new SKBitmap((int)view.Width, (int)view.Height);
        using SKCanvas surface = new SKCanvas(bitmap);
        // Renders the view into an off-screen bitmap whose size is the view's size truncated to
        // whole pixels, wrapped so the view can draw through the Maui canvas API.
        view.Draw(new SkiaCanvas { Canvas = surface }, new RectF(0, 0, (float)view.Width, (float)view.Height));
        // Reads column 0 at half the height, using integer division. A view 25 high is sampled at
        // row 12.
        SKColor pixel = bitmap.GetPixel(0, (int)view.Height / 2);
        // Formats the pixel as #AARRGGBB in upper-case hex, for comparison with the border colour
        // printed beside it.
        return $"#{pixel.Alpha:X2}{pixel.Red:X2}{pixel.Green:X2}{pixel.Blue:X2}";
    }

    /// <summary>Runs an action a number of times.</summary>
    private static void Repeat(int count, Action action)
    {
        // A count of zero or less runs the action no times.
        for (int i = 0; i < count; i++)
        {
            action();
        }
    }

    /// <summary>Runs the dispatcher until a task is done, and rethrows what it threw.</summary>
    private static void Wait(Task task)
    {
        // Polls completion instead of blocking, so work the task posts back to this dispatcher can
        // still run.
        RunUntil(() => task.IsCompleted);
        // GetResult rethrows the task's own exception rather than wrapping it in an
        // AggregateException.
        task.GetAwaiter().GetResult();
    }

    /// <summary>Describes a form field: its kind, name, value and states.</summary>
    private static string Describe(FormField field)
    {
        // Field kinds not listed get an empty value, leaving just the kind, name, page and states.
        string value = field switch
        {
            TextFormField text => $"\"{text.Text}\"",
            CheckboxFormField box => $"checked {box.IsChecked}",
            RadioButtonFormField radio => $"selected {radio.SelectedItem ?? "none"} of {string.Join("/", field.Widgets.OfType<RadioButtonWidget>().Select(widget => widget.Value))}",
            ComboBoxFormField combo => $"selected {combo.SelectedItem ?? "none"} of {string.Join("/", combo.Items)}",
            ListBoxFormField list => $"selected [{string.Join(",", list.SelectedItems)}] of {string.Join("/", list.Items)}",
            ButtonFormField button => $"caption \"{button.Text}\"",
            SignatureFormField signature => $"signature {(signature.Signature == null ? "none" : signature.Signature.GetType().Name)}",
            _ => string.Empty,
        };
        // Null entries join as empty, so only the true states appear, each with a leading space;
        // for example " read-only required".
        string states = string.Join(string.Empty, new[] { field.ReadOnly ? " read-only" : null, field.IsHidden ? " hidden" : null, field.IsRequired ? " required" : null });
        return $"{field.GetType().Name} {field.Name} (page {field.PageNumber}): {value}{states}";
    }

    /// <summary>Tells what a widget view shows inside: its entry's or label's text.</summary>
    private static string Shows(FormWidgetView view)
    {
        Entry? entry = FindAll<Entry>(view).FirstOrDefault();
        Label? label = FindAll<Label>(view).FirstOrDefault();
        // A view showing both an entry and a label reports only the entry.
        return entry != null ? $", entry \"{entry.Text}\"" : label != null ? $", label \"{label.Text}\"" : string.Empty;
    }

    /// <summary>Loads a PDF, waits until its form fields are read and prints what it holds.</summary>
    private static void Load(SfPdfViewer viewer, byte[] bytes)
    {
        LoadAndWait(viewer, bytes);
        Console.WriteLine($" loaded: {viewer.PageCount} pages, {viewer.FormFields.Count} form fields");
    }

    /// <summary>Runs a step, lets the viewer settle and prints the page and offsets.</summary>
    private static void Step(SfPdfViewer viewer, string name, Action step)
    {
        step();
        // A never-true condition makes RunUntil use its whole limit of 300. This lets the viewer
        // lay out and raise its events before the page and offsets are printed.
        RunUntil(() => false, 300);
        Console.WriteLine($" {name}: page {viewer.PageNumber}, offset {viewer.HorizontalOffset:0},{viewer.VerticalOffset:0}");
    }
}
