// The host part for SfPdfViewer's annotations (pdfviewer <file.pdf> annotations): adds, selects, edits and removes
// annotations by code and by input on the page, undoes and redoes, exports and imports them, saves the document and
// reads the saved file back; it prints the viewer's annotations and events after each step.
using Microsoft.Maui.Devices;
using Syncfusion.Maui.Core.Annotations;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.PdfViewer;
using static Example.PdfFormsSample;

namespace Example;

/// <summary>The annotation steps of the PdfViewer example.</summary>
internal static partial class PdfViewerExample
{
    /// <summary>Runs the annotation steps on the PDF.</summary>
    private static int RunAnnotations(string file)
    {
        using IDisposable ui = ((Dispatcher)Dispatcher.GetForCurrentThread()!).BecomeMain();
        // The file is read into memory once, so each later load can open a fresh MemoryStream over
        // the same bytes: once here and once more at the end, after other documents have been
        // loaded.
        byte[] bytes = File.ReadAllBytes(file);
        var viewer = new SfPdfViewer();
        // Each handler prints the event and the annotation it carries, so the output shows which
        // events each step raised and in what order.
        viewer.AnnotationAdded += (s, e) => Console.WriteLine($"  AnnotationAdded: {Describe(e.Annotation)}");
        viewer.AnnotationRemoved += (s, e) => Console.WriteLine($"  AnnotationRemoved: {Describe(e.Annotation)}");
        viewer.AnnotationSelected += (s, e) => Console.WriteLine($"  AnnotationSelected: {Describe(e.Annotation)}");
        viewer.AnnotationDeselected += (s, e) => Console.WriteLine($"  AnnotationDeselected: {Describe(e.Annotation)}");
        viewer.AnnotationEdited += (s, e) => Console.WriteLine($"  AnnotationEdited: {Describe(e.Annotation)}");
        // The handler below reads this local each time the event fires, not when it is attached,
        // so setting it to true later makes every later custom stamp dialog be cancelled.
        bool cancelStamp = false;
        viewer.FreeTextModalViewAppearing += (s, e) => Console.WriteLine($"  FreeTextModalViewAppearing: {Describe(e.Annotation)}");
        viewer.FreeTextModalViewDisappearing += (s, e) => Console.WriteLine("  FreeTextModalViewDisappearing");
        viewer.StickyNoteModalViewAppearing += (s, e) => Console.WriteLine($"  StickyNoteModalViewAppearing: {Describe(e.Annotation)}");
        viewer.StickyNoteModalViewDisappearing += (s, e) => Console.WriteLine("  StickyNoteModalViewDisappearing");
        // The assignment inside the interpolation writes the current value of cancelStamp into
        // e.Cancel, and its result chooses whether ", cancelled" is appended to the printed line.
        viewer.CustomStampModalViewAppearing += (s, e) => Console.WriteLine($"  CustomStampModalViewAppearing{((e.Cancel = cancelStamp) ? ", cancelled" : string.Empty)}");
        viewer.CustomStampModalViewDisappearing += (s, e) => Console.WriteLine("  CustomStampModalViewDisappearing");
        viewer.SignatureModalViewAppearing += (s, e) => Console.WriteLine("  SignatureModalViewAppearing");
        viewer.SignatureModalViewDisappearing += (s, e) => Console.WriteLine("  SignatureModalViewDisappearing");
        // The viewer is shown at 800 by 600 before the document loads; the page views and
        // annotation layers that the helpers below search for are looked up in the viewer's
        // children.
        Program.Show(viewer, 800, 600);
        Load(viewer, "stream", () => viewer.LoadDocument(new MemoryStream(bytes)));
        // This count is the document's own annotations, before any step adds one.
        Console.WriteLine($"  annotations of the document: {viewer.Annotations.Count}");

        Console.WriteLine("1. add, select, edit and remove by code");
        // RectF takes x, y, width and height, so this square covers page points 50 to 170 across
        // and 50 to 130 down on page 1. The same instance is used by the later steps so that each
        // call acts on it.
        var square = new SquareAnnotation(new RectF(50, 50, 120, 80), 1);
        Act(viewer, "AddAnnotation(square)", () => viewer.AddAnnotation(square));
        Act(viewer, "SelectAnnotation(square)", () => viewer.SelectAnnotation(square));
        // The colour is changed while the square is selected, so the printout shows which events a
        // property change raises on a selected annotation.
        Act(viewer, "square.Color = Blue", () => square.Color = Colors.Blue);
        Act(viewer, "DeselectAnnotation(square)", () => viewer.DeselectAnnotation(square));
        Act(viewer, "RemoveAnnotation(square)", () => viewer.RemoveAnnotation(square));

        Console.WriteLine("2. shapes by code");
        Act(viewer, "square", () => viewer.AddAnnotation(new SquareAnnotation(new RectF(50, 50, 120, 80), 1)));
        Act(viewer, "circle", () => viewer.AddAnnotation(new CircleAnnotation(new RectF(200, 50, 80, 80), 1)));
        // A line takes a flat array of x, y pairs: here (50,200) to (250,220).
        Act(viewer, "line", () => viewer.AddAnnotation(new LineAnnotation(new float[] { 50, 200, 250, 220 }, 1)));
        // An arrow is built as a line whose ending style is Open.
        Act(viewer, "arrow", () => viewer.AddAnnotation(new LineAnnotation(new float[] { 50, 260, 250, 300 }, 1) { LineEndingStyle = LineEndingStyle.Open }));
        Act(viewer, "polyline", () => viewer.AddAnnotation(new PolylineAnnotation(new List<PointF> { new(300, 200), new(350, 260), new(400, 200) }, 1)));
        Act(viewer, "polygon", () => viewer.AddAnnotation(new PolygonAnnotation(new List<PointF> { new(300, 300), new(380, 300), new(340, 360) }, 1)));
        // A cloud is built as a polygon with the Cloudy border style.
        Act(viewer, "cloud", () => viewer.AddAnnotation(new PolygonAnnotation(new List<PointF> { new(420, 300), new(500, 300), new(460, 360) }, 1) { BorderStyle = Syncfusion.Maui.PdfViewer.BorderStyle.Cloudy }));
        // The type names of the views in page 1's annotation layer show which view class draws
        // each shape.
        Console.WriteLine($"  views on page 1: {string.Join(", ", AnnotationViews(viewer, 1).Select(v => v.GetType().Name))}");
        // Clearing by command leaves page 1 empty for the drawn shapes that follow.
        Act(viewer, "RemoveAllAnnotationsCommand", () => viewer.RemoveAllAnnotationsCommand.Execute(null));

        Console.WriteLine("2. shapes drawn on the page");
        Draw(viewer, AnnotationMode.Square, new PointF(60, 400), new PointF(160, 460));
        Draw(viewer, AnnotationMode.Circle, new PointF(200, 400), new PointF(260, 460));
        Draw(viewer, AnnotationMode.Line, new PointF(300, 400), new PointF(400, 460));
        Draw(viewer, AnnotationMode.Arrow, new PointF(420, 400), new PointF(520, 460));
        // The last vertex is tapped twice, at (160,500).
        Tap(viewer, AnnotationMode.Polyline, new PointF(60, 500), new PointF(110, 560), new PointF(160, 500), new PointF(160, 500));
        // The fourth tap lands on the first vertex, (200,500).
        Tap(viewer, AnnotationMode.Polygon, new PointF(200, 500), new PointF(280, 500), new PointF(240, 560), new PointF(200, 500));
        Console.WriteLine("2. ink");
        Draw(viewer, AnnotationMode.Ink, new PointF(300, 500), new PointF(340, 540), new PointF(380, 500));
        Draw(viewer, AnnotationMode.Ink, new PointF(300, 560), new PointF(380, 560));
        // Leaving ink mode comes after the two ink drags, and the ink is then taken from the
        // annotations list; Last() throws if no ink was added.
        Act(viewer, "AnnotationMode = None (the ink session ends)", () => viewer.AnnotationMode = AnnotationMode.None);
        InkAnnotation ink = viewer.Annotations.OfType<InkAnnotation>().Last();
        Console.WriteLine($"  ink: {Strokes(ink)}");
        // With Stylus only, the next two drags differ only in the device type, so the printed
        // counts show which of them draws.
        viewer.AnnotationSettings.Ink.TouchScreenInputMode = TouchScreenInputMode.Stylus;
        Draw(viewer, AnnotationMode.Ink, new PointF(420, 500), new PointF(500, 560));
        Draw(viewer, AnnotationMode.Ink, PointerDeviceType.Stylus, new PointF(420, 500), new PointF(500, 560));
        Act(viewer, "AnnotationMode = None", () => viewer.AnnotationMode = AnnotationMode.None);
        // The setting is put back to FingerAndStylus so that later ink drags made with touch are
        // not affected by the stylus-only setting.
        viewer.AnnotationSettings.Ink.TouchScreenInputMode = TouchScreenInputMode.FingerAndStylus;
        Console.WriteLine("2. eraser");
        // A 10 point eraser is dragged down x = 340, which crosses the first stroke at its middle
        // vertex (340,540); the stroke list printed next shows what the eraser did to it.
        viewer.AnnotationSettings.InkEraser.Thickness = 10;
        Erase(viewer, new PointF(340, 500), new PointF(340, 580));
        Console.WriteLine($"  ink: {Strokes(ink)}");
        // A 60 point eraser dragged along y = 560 runs over the whole second stroke from (300,560)
        // to (380,560).
        viewer.AnnotationSettings.InkEraser.Thickness = 60;
        Erase(viewer, new PointF(300, 560), new PointF(380, 560));
        // Contains reports whether the ink object is still in the viewer's list after both
        // erasures.
        Console.WriteLine($"  ink left: {viewer.Annotations.Contains(ink)}");
        Act(viewer, "AnnotationMode = None", () => viewer.AnnotationMode = AnnotationMode.None);

        Console.WriteLine("3. free text");
        Act(viewer, "FreeText: tap (60,620)", () =>
        {
            // The mode must be FreeText before the tap so the tap at (60,620) creates a free text
            // annotation there.
            viewer.AnnotationMode = AnnotationMode.FreeText;
            TapPage(viewer, new PointF(60, 620));
        });
        // The newest free text annotation is kept so later steps can read and change its text and
        // style.
        FreeTextAnnotation freeText = viewer.Annotations.OfType<FreeTextAnnotation>().Last();
        // The editor is taken as the last Editor in page 1's annotation layer; Container is
        // assumed not null because page 1 is shown.
        Act(viewer, "type \"Hello\" and complete", () => TypeIn(FindAll<Editor>(Container(viewer, 1)!).Last(), "Hello"));
        // Both the annotation's text and the text of the last Label in the layer are printed.
        Console.WriteLine($"  free text: \"{freeText.Text}\", label \"{FindAll<Label>(Container(viewer, 1)!).LastOrDefault()?.Text}\"");
        Act(viewer, "tap it, double tap it, type \"Hello again\"", () =>
        {
            // A tap inside the free text box, then a double tap at the same point, come before the
            // editor is looked up again.
            TapPage(viewer, new PointF(70, 630));
            DoubleTapPage(viewer, new PointF(70, 630));
            TypeIn(FindAll<Editor>(Container(viewer, 1)!).Last(), "Hello again");
        });
        Console.WriteLine($"  free text: \"{freeText.Text}\"");
        Act(viewer, "FontSize = 16, Color = Blue, FillColor = LightYellow, BorderColor = Black", () =>
        {
            // Four style properties change in one step, so the events raised by each show up
            // together under this step.
            freeText.FontSize = 16;
            freeText.Color = Colors.Blue;
            freeText.FillColor = Colors.LightYellow;
            freeText.BorderColor = Colors.Black;
        });
        // The last Label in the layer is read to show whether the font size and text colour set
        // above reached the view.
        Label label = FindAll<Label>(Container(viewer, 1)!).Last();
        Console.WriteLine($"  label: font {label.FontSize:0.#}, text colour {label.TextColor.ToArgbHex()}");

        Console.WriteLine("3. sticky notes");
        Act(viewer, "StickyNote: tap (500,620)", () =>
        {
            // Sticky note mode is set before the tap so that the tap at (500,620) places a note.
            viewer.AnnotationMode = AnnotationMode.StickyNote;
            TapPage(viewer, new PointF(500, 620));
        });
        StickyNoteAnnotation note = viewer.Annotations.OfType<StickyNoteAnnotation>().Last();
        // StickyNoteDialog may be null, so the null-conditional prints an empty value rather than
        // throwing.
        Console.WriteLine($"  sticky note dialog open: {viewer.StickyNoteDialog?.IsOpen}");
        Act(viewer, "type \"Check this\" and save", () =>
        {
            // Text is set on the dialog's editor and then saved through its Save button.
            viewer.StickyNoteDialog!.StickyNoteEditor!.Text = "Check this";
            Click(viewer.StickyNoteDialog.SaveButton!);
        });
        Console.WriteLine($"  note: \"{note.Text}\", dialog open: {viewer.StickyNoteDialog?.IsOpen}");
        // (505,625) is 5 points right of and below the tap that placed the note.
        Act(viewer, "hover over it", () => Hover(viewer, new PointF(505, 625)));
        Console.WriteLine($"  dialog open: {viewer.StickyNoteDialog?.IsOpen}, text \"{viewer.StickyNoteDialog?.StickyNoteEditor?.Text}\"");
        // Hovering at (300,300), away from the note, is followed by a check of the dialog's open
        // state.
        Act(viewer, "hover away", () => Hover(viewer, new PointF(300, 300)));
        Console.WriteLine($"  dialog open: {viewer.StickyNoteDialog?.IsOpen}");
        Act(viewer, "double tap it, edit to \"Checked\", save", () =>
        {
            // A double tap on the note is followed by a new text written and saved through the
            // dialog.
            DoubleTapPage(viewer, new PointF(505, 625));
            viewer.StickyNoteDialog!.StickyNoteEditor!.Text = "Checked";
            Click(viewer.StickyNoteDialog.SaveButton!);
        });
        Console.WriteLine($"  note: \"{note.Text}\"");
        Act(viewer, "Icon = Help", () => note.Icon = StickyNoteIcon.Help);

        Console.WriteLine("3. stamps");
        Act(viewer, "a stamp of each StampType on page 2", () =>
        {
            foreach (StampType type in Enum.GetValues<StampType>())
            {
                // Stamps are laid out in a grid of three columns 180 points apart and rows 60
                // points apart from (40,40): a type with value 4 goes to column 4 % 3 = 1 and row
                // 4 / 3 = 1, so at (220,100).
                viewer.AddAnnotation(new StampAnnotation(type, 2, new PointF(40 + ((int)type % 3 * 180), 40 + ((int)type / 3 * 60))));
            }
        });
        // The text of each stamp is read from the Labels inside each annotation view on page 2.
        Console.WriteLine($"  stamp texts: {string.Join(", ", AnnotationViews(viewer, 2).SelectMany(v => FindAll<Label>(v)).Select(l => l.Text))}");
        Act(viewer, "Annotations, Stamps, Standard Stamps, \"Confidential\", tap (300,700)", () =>
        {
            // The toolbar is made visible first, since the Stamps item is tapped on the
            // annotations toolbar.
            ShowAnnotationsToolbar(viewer);
            TapToolbar(viewer.Toolbars.GetByName("AnnotationsToolbar")!, "Stamps");
            TapToolbar(viewer.StampContextMenu!, "Standard Stamps");
            // Index 3 is the item of the first list in the standard stamp view that the step name
            // calls Confidential.
            TapListItem(FindAll<Syncfusion.Maui.ListView.SfListView>(viewer.StandardStampListView!).First(), 3);
            // The mode is printed before the page tap to show the state the stamp choice left the
            // viewer in.
            Console.WriteLine($"  AnnotationMode {viewer.AnnotationMode}");
            TapPage(viewer, new PointF(300, 700));
        });
        Console.WriteLine($"  placed: {viewer.Annotations.OfType<StampAnnotation>().Last().StampType}");
        Act(viewer, "Stamps, Create Stamps, type \"REVIEWED\", Apply, tap (300,740)", () =>
        {
            TapToolbar(viewer.Toolbars.GetByName("AnnotationsToolbar")!, "Stamps");
            TapToolbar(viewer.StampContextMenu!, "Create Stamps");
            // The dialog counts as shown only if it is visible and has a parent in the visual
            // tree.
            Console.WriteLine($"  custom stamp dialog shown: {viewer.CustomStampViewDialog?.IsVisible == true && viewer.CustomStampViewDialog.Parent != null}");
            Entry entry = FindAll<Entry>(viewer.CustomStampViewDialog!).First();
            entry.Text = "REVIEWED";
            // A condition that never holds makes this call a pause of up to 50 between typing and
            // pressing Apply.
            RunUntil(() => false, 50);
            Click(FindAll<Button>(viewer.CustomStampViewDialog!).First(b => b.Text == "Apply"));
            // The wait runs until the viewer is in Stamp mode or 2000 passes, whichever comes
            // first.
            RunUntil(() => viewer.AnnotationMode == AnnotationMode.Stamp, 2000);
            // Each custom stamp's label and the byte length of its PNG image stream are printed.
            Console.WriteLine($"  AnnotationMode {viewer.AnnotationMode}, custom stamps: {string.Join(", ", viewer.CustomStampListView!.StampsData!.CustomStampItems!.Select(s => $"{s.LabelText} ({s.StampImageStream?.Length} bytes of PNG)"))}");
            TapPage(viewer, new PointF(300, 740));
        });
        Act(viewer, "Stamps, Custom Stamps, \"REVIEWED\", tap (300,640)", () =>
        {
            TapToolbar(viewer.Toolbars.GetByName("AnnotationsToolbar")!, "Stamps");
            TapToolbar(viewer.StampContextMenu!, "Custom Stamps");
            // Index 0 is the first item in the first list of the custom stamp view.
            TapListItem(FindAll<Syncfusion.Maui.ListView.SfListView>(viewer.CustomStampListView!).First(), 0);
            TapPage(viewer, new PointF(300, 640));
        });
        Act(viewer, "Stamps, Custom Stamps, delete \"REVIEWED\"", () =>
        {
            TapToolbar(viewer.Toolbars.GetByName("AnnotationsToolbar")!, "Stamps");
            TapToolbar(viewer.StampContextMenu!, "Custom Stamps");
            // The delete button is found as the first Button in the custom stamp view whose parent
            // is a Grid.
            Click(FindAll<Button>(viewer.CustomStampListView!).First(b => b.Parent is Grid));
        });
        Console.WriteLine($"  custom stamps left: {viewer.CustomStampListView!.StampsData!.CustomStampItems!.Count}");
        Act(viewer, "a stamp from an image stream and one from a view", () =>
        {
            // The 120 by 40 PNG matches the stamp's 120 by 40 bounds.
            viewer.AddAnnotation(new StampAnnotation(MakePng(120, 40, SkiaSharp.SKColors.SeaGreen), 2, new RectF(40, 400, 120, 40)));
            // A stamp can also be built from a view; here a purple Label saying SEEN.
            viewer.AddAnnotation(new StampAnnotation(new Label { Text = "SEEN", TextColor = Colors.Purple }, 2, new RectF(200, 400, 80, 30)));
        });

        Console.WriteLine("4. move, resize and restyle");
        // This square covers (60,80) to (160,140), so its centre is (110,110), the point tapped
        // and dragged from below.
        var box = new SquareAnnotation(new RectF(60, 80, 100, 60), 1);
        Act(viewer, "AddAnnotation(square), tap it", () =>
        {
            viewer.AddAnnotation(box);
            TapPage(viewer, new PointF(110, 110));
        });
        // A drag of (50,30) from the centre moves the square, which the tap above has selected.
        Act(viewer, "drag it by (50,30)", () => DragOnPage(viewer, new PointF(110, 110), new PointF(160, 140)));
        // The handle point is computed again for each argument, each time from the square's view
        // as it stands before the drag.
        Act(viewer, "drag its bottom right handle by (40,20)", () => DragOnPage(viewer, Corner(viewer, box), new PointF(Corner(viewer, box).X + 40, Corner(viewer, box).Y + 20)));
        Act(viewer, "Color = Green, FillColor = Yellow, BorderWidth = 4, Opacity = 0.5, BorderStyle = Cloudy", () =>
        {
            box.Color = Colors.Green;
            box.FillColor = Colors.Yellow;
            box.BorderWidth = 4;
            box.Opacity = 0.5f;
            box.BorderStyle = Syncfusion.Maui.PdfViewer.BorderStyle.Cloudy;
        });
        // Single throws unless exactly one view on page 1 belongs to the box.
        ShapeDrawableView boxView = AnnotationViews(viewer, 1).OfType<ShapeDrawableView>().Single(v => ((IAnnotationView)v).Annotation == box);
        Console.WriteLine($"  view: stroke {boxView.StrokeColor.ToArgbHex()}, fill {boxView.FillColor.ToArgbHex()}, thickness {boxView.StrokeThickness}, opacity {boxView.Opacity}, border {boxView.BorderStyle}");
        // These defaults are set before the square below is drawn, and its properties are then
        // printed to compare with them.
        viewer.AnnotationSettings.Square.Color = Colors.Blue;
        viewer.AnnotationSettings.Square.BorderWidth = 3;
        viewer.AnnotationSettings.Square.Opacity = 0.8f;
        Draw(viewer, AnnotationMode.Square, new PointF(300, 80), new PointF(380, 140));
        SquareAnnotation drawn = viewer.Annotations.OfType<SquareAnnotation>().Last();
        Console.WriteLine($"  with the defaults Square.Color = Blue, BorderWidth = 3, Opacity = 0.8: {drawn.Color.ToArgbHex()}, {drawn.BorderWidth}, {drawn.Opacity}");
        Act(viewer, "AnnotationMode = None, Hidden = true, tap it", () =>
        {
            viewer.AnnotationMode = AnnotationMode.None;
            // The drawn square spans (300,80) to (380,140), so (340,110) is its centre; the tap
            // there comes after it is hidden.
            drawn.Hidden = true;
            TapPage(viewer, new PointF(340, 110));
        });
        Console.WriteLine($"  selected: {drawn.IsSelected}, view shown: {AnnotationViews(viewer, 1).Single(v => ((IAnnotationView)v).Annotation == drawn).IsVisible}");
        Act(viewer, "Hidden = false, IsLocked = true, tap it, drag it, Color = Black", () =>
        {
            drawn.Hidden = false;
            // With the square locked, a tap, a drag and a colour change are all tried.
            drawn.IsLocked = true;
            TapPage(viewer, new PointF(340, 110));
            DragOnPage(viewer, new PointF(340, 110), new PointF(400, 200));
            drawn.Color = Colors.Black;
        });
        Console.WriteLine($"  locked: {Describe(drawn)}");
        // The lock is cleared so later steps can change the square again.
        drawn.IsLocked = false;
        Act(viewer, "AnnotationSettings.IsLocked = true, RemoveAnnotation", () =>
        {
            // The lock here is the viewer-wide setting rather than the annotation's own, and
            // RemoveAnnotation is tried under it.
            viewer.AnnotationSettings.IsLocked = true;
            viewer.RemoveAnnotation(drawn);
        });
        // The viewer-wide lock is cleared again so later steps run without it.
        viewer.AnnotationSettings.IsLocked = false;

        Console.WriteLine("5. undo and redo");
        // The circle covers (450,80) to (510,140), so its centre is (480,110).
        var ring = new CircleAnnotation(new RectF(450, 80, 60, 60), 1);
        Act(viewer, "AddAnnotation(circle)", () => viewer.AddAnnotation(ring));
        Act(viewer, "UndoCommand", () => viewer.UndoCommand.Execute(null));
        Act(viewer, "RedoCommand", () => viewer.RedoCommand.Execute(null));
        Act(viewer, "RemoveAnnotation(circle)", () => viewer.RemoveAnnotation(ring));
        // Ctrl+Z undoes and Ctrl+Y redoes through the viewer's keyboard handling, after the
        // removal just above.
        Act(viewer, "Ctrl+Z", () => Key(viewer, KeyboardKey.Z));
        Act(viewer, "Ctrl+Y", () => Key(viewer, KeyboardKey.Y));
        Act(viewer, "Ctrl+Z", () => Key(viewer, KeyboardKey.Z));
        Act(viewer, "circle.Color = Green, BorderWidth = 5", () =>
        {
            ring.Color = Colors.Green;
            ring.BorderWidth = 5;
        });
        // Undo is passed as a method group; the two undos and one redo after the two property
        // changes are each followed by the circle's colour and border width.
        Act(viewer, "Undo", viewer.Undo);
        Console.WriteLine($"  circle: {Describe(ring)}, border width {ring.BorderWidth}");
        Act(viewer, "Undo", viewer.Undo);
        Console.WriteLine($"  circle: {Describe(ring)}, border width {ring.BorderWidth}");
        Act(viewer, "Redo", viewer.Redo);
        Console.WriteLine($"  circle: {Describe(ring)}, border width {ring.BorderWidth}");
        Act(viewer, "tap the circle, drag it by (-100,100)", () =>
        {
            TapPage(viewer, new PointF(480, 110));
            // The drag goes from the circle's centre (480,110) to (380,210), a move of (-100,100).
            DragOnPage(viewer, new PointF(480, 110), new PointF(380, 210));
        });
        Act(viewer, "Undo", viewer.Undo);
        Console.WriteLine($"  circle: {Describe(ring)}");
        // A five-point diagonal stroke from (450,250) to (530,290) in steps of (20,10); its middle
        // point is (490,270).
        Draw(viewer, AnnotationMode.Ink, new PointF(450, 250), new PointF(470, 260), new PointF(490, 270), new PointF(510, 280), new PointF(530, 290));
        Act(viewer, "AnnotationMode = None", () => viewer.AnnotationMode = AnnotationMode.None);
        InkAnnotation scribble = viewer.Annotations.OfType<InkAnnotation>().Last();
        // The vertical erase along x = 490 from 240 to 300 crosses the stroke at its middle point
        // (490,270).
        Erase(viewer, new PointF(490, 240), new PointF(490, 300));
        Console.WriteLine($"  ink: {Strokes(scribble)}");
        Act(viewer, "Undo", viewer.Undo);
        Console.WriteLine($"  ink: {Strokes(scribble)}");
        Act(viewer, "Redo", viewer.Redo);
        Console.WriteLine($"  ink: {Strokes(scribble)}");
        Act(viewer, "AnnotationMode = None", () => viewer.AnnotationMode = AnnotationMode.None);

        Console.WriteLine("8. modal views");
        Act(viewer, "on a phone: tap the free text, double tap it, type \"Hi\", OK", () =>
        {
            // The idiom is set to Phone only inside this step and put back to Desktop at its end,
            // so the following steps run as a desktop.
            DeviceInfo.Idiom = DeviceIdiom.Phone;
            TapPage(viewer, new PointF(70, 630));
            DoubleTapPage(viewer, new PointF(70, 630));
            // On a phone the free text is edited in a dialog whose editor has the automation id
            // FreeTextDialogEditor; Single throws unless there is exactly one.
            Editor editor = FindAll<Editor>(viewer).Single(e => e.AutomationId == "FreeTextDialogEditor");
            editor.Text = "Hi";
            // The button pressed is the last Button under the editor's great-grandparent, which
            // this step labels OK.
            Click(FindAll<Button>(editor.Parent!.Parent!.Parent!).Last());
            DeviceInfo.Idiom = DeviceIdiom.Desktop;
        });
        Console.WriteLine($"  free text: \"{freeText.Text}\"");
        Act(viewer, "Stamps, Create Stamps, close the dialog", () =>
        {
            TapToolbar(viewer.Toolbars.GetByName("AnnotationsToolbar")!, "Stamps");
            TapToolbar(viewer.StampContextMenu!, "Create Stamps");
            Console.WriteLine($"  custom stamp dialog shown: {viewer.CustomStampViewDialog!.IsVisible}");
            // The dialog is closed with the first Button in it.
            Click(FindAll<Button>(viewer.CustomStampViewDialog!).First());
        });
        // From here on the CustomStampModalViewAppearing handler sets Cancel to true.
        cancelStamp = true;
        Act(viewer, "Stamps, Create Stamps (the handler cancels)", () =>
        {
            TapToolbar(viewer.Toolbars.GetByName("AnnotationsToolbar")!, "Stamps");
            TapToolbar(viewer.StampContextMenu!, "Create Stamps");
        });
        Console.WriteLine($"  custom stamp dialog shown: {viewer.CustomStampViewDialog!.IsVisible}");
        // Entering and leaving Signature mode shows which signature modal view events fire.
        Act(viewer, "AnnotationMode = Signature", () => viewer.AnnotationMode = AnnotationMode.Signature);
        Act(viewer, "AnnotationMode = None", () => viewer.AnnotationMode = AnnotationMode.None);
        Console.WriteLine("6. export and import");
        // Three streams receive the exports: all annotations as XFDF, all as JSON, and only the
        // circle and the free text as JSON.
        var xfdf = new MemoryStream();
        var json = new MemoryStream();
        var some = new MemoryStream();
        Act(viewer, "ExportAnnotations(XFdf), ExportAnnotationsAsync(Json), ExportAnnotations(Json, [circle, free text])", () =>
        {
            viewer.ExportAnnotations(xfdf, AnnotationDataFormat.XFdf);
            Task export = viewer.ExportAnnotationsAsync(json, AnnotationDataFormat.Json);
            // The async export is waited on by pumping until its task completes.
            RunUntil(() => export.IsCompleted);
            viewer.ExportAnnotations(some, AnnotationDataFormat.Json, new List<Annotation> { ring, freeText });
        });
        // The XFDF is parsed from a copy of its bytes; each child of the root is an annotations
        // group, and the local name of each of its children is taken as one annotation's kind.
        List<string> elements = System.Xml.Linq.XDocument.Load(new MemoryStream(xfdf.ToArray())).Root!.Elements().SelectMany(annots => annots.Elements()).Select(e => e.Name.LocalName).ToList();
        // GroupBy keeps the order in which each kind first appears, giving text such as "3 square,
        // 1 circle".
        Console.WriteLine($"  XFDF: {xfdf.Length} bytes, {elements.Count} annotations ({string.Join(", ", elements.GroupBy(e => e).Select(g => $"{g.Count()} {g.Key}"))})");
        Console.WriteLine($"  JSON: {json.Length} bytes, {CountJson(json)} annotations; the two chosen: {CountJson(some)}");
        string other = Path.Combine(Path.GetTempPath(), "pdfviewer-annotations-blank.pdf");
        // A blank 3 page document in the temp folder receives the imports, so only imported
        // annotations are on it.
        MakeBlankPdf(other, 3);
        Load(viewer, $"another document ({Path.GetFileName(other)}, 3 blank pages)", () => viewer.LoadDocument(File.OpenRead(other)));
        Console.WriteLine($"  annotations: {viewer.Annotations.Count}");
        // A fresh MemoryStream over the exported bytes is used, so the import reads from position
        // 0.
        Act(viewer, "ImportAnnotations(XFdf)", () => viewer.ImportAnnotations(new MemoryStream(xfdf.ToArray()), AnnotationDataFormat.XFdf));
        Console.WriteLine($"  by kind: {Kinds(viewer.Annotations)}");
        Act(viewer, "RemoveAllAnnotations, ImportAnnotationsAsync(Json)", () =>
        {
            // The XFDF import is removed first so the count below shows only what the JSON import
            // added.
            viewer.RemoveAllAnnotations();
            Task import = viewer.ImportAnnotationsAsync(new MemoryStream(json.ToArray()), AnnotationDataFormat.Json);
            RunUntil(() => import.IsCompleted);
        });
        Console.WriteLine($"  by kind: {Kinds(viewer.Annotations)}");

        Console.WriteLine("7. save");
        // The saved file is reloaded below to read its annotations back.
        string saved = Path.Combine(Path.GetTempPath(), "pdfviewer-annotations-saved.pdf");
        var viaAsync = new MemoryStream();
        var viaCommand = new MemoryStream();
        Act(viewer, "SaveDocument, SaveDocumentAsync, SaveDocumentCommand", () =>
        {
            // The using block closes the file before its length is read and before it is loaded
            // again.
            using (FileStream file = File.Create(saved))
            {
                viewer.SaveDocument(file);
            }

            Task save = viewer.SaveDocumentAsync(viaAsync);
            RunUntil(() => save.IsCompleted);
            // The command takes the target stream as its parameter.
            viewer.SaveDocumentCommand.Execute(viaCommand);
        });
        Console.WriteLine($"  {saved}: {new FileInfo(saved).Length} bytes; async {viaAsync.Length} bytes; command {viaCommand.Length} bytes");
        Load(viewer, "the saved file", () => viewer.LoadDocument(File.OpenRead(saved)));
        // The viewer is given up to 1000 to load the saved file before its annotations are
        // counted.
        RunUntil(() => false, 1000);
        Console.WriteLine($"  annotations: {viewer.Annotations.Count}, by kind: {Kinds(viewer.Annotations)}");
        // Up to 12 annotations of page 1 are listed, in the viewer's order.
        foreach (Annotation annotation in viewer.Annotations.Where(a => a.PageNumber == 1).Take(12))
        {
            Console.WriteLine($"   {Describe(annotation)}");
        }

        Console.WriteLine($"  inks: {string.Join("; ", viewer.Annotations.OfType<InkAnnotation>().Select(Strokes))}");
        Console.WriteLine($"  views on page 1: {AnnotationViews(viewer, 1).Count()}");
        // The original bytes are loaded again at the end.
        Load(viewer, "the document again", () => viewer.LoadDocument(new MemoryStream(bytes)));

        return 0;
    }

    /// <summary>Drags on the annotation layer of page 1 from one page point to another.</summary>
    private static void DragOnPage(SfPdfViewer viewer, PointF from, PointF to)
    {
        // The layer is given time to settle before the press, so a tap or add just before the drag
        // has taken effect.
        RunUntil(() => false, 50);
        ITouchListener layer = Container(viewer, 1)!;
        // One press, a move to the midpoint, a move to the target and a release, all with pointer
        // 1 as a mouse: for (110,110) to (160,140) the midpoint is (135,125).
        layer.OnTouch(new PointerEventArgs(1, PointerActions.Pressed, PointerDeviceType.Mouse, ToContainer(from)));
        layer.OnTouch(new PointerEventArgs(1, PointerActions.Moved, PointerDeviceType.Mouse, ToContainer(new PointF((from.X + to.X) / 2, (from.Y + to.Y) / 2))));
        layer.OnTouch(new PointerEventArgs(1, PointerActions.Moved, PointerDeviceType.Mouse, ToContainer(to)));
        layer.OnTouch(new PointerEventArgs(1, PointerActions.Released, PointerDeviceType.Mouse, ToContainer(to)));
    }

    /// <summary>Gets the bottom right resize handle of an annotation's selected view, in page points.</summary>
    private static PointF Corner(SfPdfViewer viewer, Annotation annotation)
    {
        // Single throws unless exactly one view on the annotation's page belongs to it.
        InteractiveGraphicsView view = AnnotationViews(viewer, annotation.PageNumber).Single(v => ((IAnnotationView)v).Annotation == annotation);
        // The rectangle is the view's frame shrunk by the handle radius on each side, with width
        // and height multiplied by the view's scale; the fifth handle point is taken as the bottom
        // right one.
        PointF handle = InteractiveGraphicsView.GetHandlePoints(new RectF((float)view.X + InteractiveGraphicsView.HandleRadius, (float)view.Y + InteractiveGraphicsView.HandleRadius, (float)(view.Width * view.Scale) - (2 * InteractiveGraphicsView.HandleRadius), (float)(view.Height * view.Scale) - (2 * InteractiveGraphicsView.HandleRadius)))[4];
        // Dividing by the page size multiplier turns layer units back into page points, the
        // inverse of ToContainer.
        return new PointF(handle.X / (float)AnnotationConstants.PageSizeMultiplier, handle.Y / (float)AnnotationConstants.PageSizeMultiplier);
    }

    /// <summary>Tells the strokes and points of an ink, and the points of each stroke.</summary>
    private static string Strokes(InkAnnotation ink)
    {
        // Each stroke is a flat list of x, y values, so the point count is half the sum of the
        // lengths: two strokes of 6 and 4 values give 5 points. Chunk(2) pairs them up for
        // printing.
        return $"{ink.PointsCollection.Count} strokes, {ink.PointsCollection.Sum(stroke => stroke.Count) / 2} points: {string.Join(" | ", ink.PointsCollection.Select(stroke => string.Join(" ", stroke.Chunk(2).Select(point => $"({point[0]:0},{point[1]:0})"))))}";
    }

    /// <summary>Counts the annotations of JSON annotation data.</summary>
    private static int CountJson(MemoryStream json)
    {
        using System.Text.Json.JsonDocument document = System.Text.Json.JsonDocument.Parse(json.ToArray());
        // The JSON must have a root object with an annotations array; GetProperty throws if the
        // property is missing.
        return document.RootElement.GetProperty("annotations").GetArrayLength();
    }

    /// <summary>Counts annotations by kind.</summary>
    private static string Kinds(IEnumerable<Annotation> annotations)
    {
        // "Annotation" is stripped from each type name, so SquareAnnotation counts as Square;
        // groups keep the order of first appearance.
        return string.Join(", ", annotations.GroupBy(a => a.GetType().Name.Replace("Annotation", string.Empty)).Select(g => $"{g.Count()} {g.Key}"));
    }

    /// <summary>Writes a PDF of blank A4 pages with PDFsharp.</summary>
    private static void MakeBlankPdf(string path, int pages)
    {
        // The PDFsharp document is disposed once it has been saved.
        using var document = new PdfSharp.Pdf.PdfDocument();
        for (int i = 0; i < pages; i++)
        {
            // AddPage is called with no arguments, so each page has PDFsharp's default size.
            document.AddPage();
        }

        document.Save(path);
    }

    /// <summary>Makes a PNG of one colour.</summary>
    private static MemoryStream MakePng(int width, int height, SkiaSharp.SKColor color)
    {
        using var bitmap = new SkiaSharp.SKBitmap(width, height);
        // Erase fills every pixel with the one colour.
        bitmap.Erase(color);
        // ToArray copies the encoded bytes into a new stream, which starts at position 0 for the
        // reader.
        return new MemoryStream(bitmap.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100).ToArray());
    }

    /// <summary>Taps Annotations on the primary toolbar until the annotation toolbar shows (a tap hides it when it shows).</summary>
    private static void ShowAnnotationsToolbar(SfPdfViewer viewer)
    {
        // A tap toggles the toolbar, so at most two taps are made; the loop stops at once if the
        // toolbar is already visible with a height above zero, or if it has no scrollable toolbar.
        for (int i = 0; i < 2 && viewer.Toolbars.GetByName("AnnotationsToolbar")!.ScrollableToolbar is { } toolbar && !(toolbar.IsVisible && toolbar.Height > 0); i++)
        {
            TapToolbar(viewer.Toolbars.GetByName("PrimaryToolbar")!, "Annotations");
        }
    }

    /// <summary>Taps an item of a toolbar by name.</summary>
    private static void TapToolbar(Syncfusion.Maui.PdfViewer.Toolbar pdfToolbar, string itemName)
    {
        // The pauses before and after give the toolbar and any menu it opens time to update.
        RunUntil(() => false, 50);
        TapToolbarItem(pdfToolbar, itemName);
        RunUntil(() => false, 50);
    }

    /// <summary>Taps the item of a list at an index.</summary>
    private static void TapListItem(Syncfusion.Maui.ListView.SfListView list, int index)
    {
        RunUntil(() => false, 50);
        // The tap point is 10 in and halfway down the row: with an item size of 40, index 3 is
        // tapped at y = 3 * 40 + 20 = 140. This assumes an unscrolled list of equal rows.
        list.OnTap(new TapEventArgs(new Point(10, (index * list.ItemSize) + (list.ItemSize / 2)), 1));
        RunUntil(() => false, 50);
    }

    /// <summary>Draws on page 1 in an annotation mode: a drag through the page points (in PDF points) on the mode's canvas.</summary>
    private static void Draw(SfPdfViewer viewer, AnnotationMode mode, params PointF[] points)
    {
        // Touch is the device used when none is given.
        Draw(viewer, mode, PointerDeviceType.Touch, points);
    }

    /// <summary>Draws on page 1 in an annotation mode with a pointer of a kind: a drag through the page points on the mode's canvas.</summary>
    private static void Draw(SfPdfViewer viewer, AnnotationMode mode, PointerDeviceType device, params PointF[] points)
    {
        Act(viewer, $"{mode}: {device} drag {string.Join(" ", points.Select(p => $"({p.X:0},{p.Y:0})"))}", () =>
        {
            // Setting the mode first, then pausing, lets the mode's canvas be added to page 1's
            // layer before it is looked up.
            viewer.AnnotationMode = mode;
            RunUntil(() => false, 50);
            // The canvas is taken as the last touch listener among the layer's children, that is,
            // the most recently added one.
            ITouchListener canvas = Container(viewer, 1)!.Children.OfType<ITouchListener>().Last();
            for (int i = 0; i < points.Length; i++)
            {
                // The first point is a press and every later one a move.
                canvas.OnTouch(new PointerEventArgs(1, i == 0 ? PointerActions.Pressed : PointerActions.Moved, device, ToContainer(points[i])));
            }

            // The release is sent at the last point; with one point, press and release are at the
            // same place.
            canvas.OnTouch(new PointerEventArgs(1, PointerActions.Released, device, ToContainer(points[^1])));
        });
    }

    /// <summary>Taps page points (in PDF points) on the canvas of an annotation mode on page 1.</summary>
    private static void Tap(SfPdfViewer viewer, AnnotationMode mode, params PointF[] points)
    {
        Act(viewer, $"{mode}: taps {string.Join(" ", points.Select(p => $"({p.X:0},{p.Y:0})"))}", () =>
        {
            viewer.AnnotationMode = mode;
            RunUntil(() => false, 50);
            ITouchListener canvas = Container(viewer, 1)!.Children.OfType<ITouchListener>().Last();
            foreach (PointF point in points)
            {
                // Each point gets its own press and release.
                canvas.OnTouch(new PointerEventArgs(1, PointerActions.Pressed, ToContainer(point)));
                canvas.OnTouch(new PointerEventArgs(1, PointerActions.Released, ToContainer(point)));
            }
        });
    }

    /// <summary>Drags the ink eraser over page 1 from one page point to another, as the viewer gets the touches.</summary>
    private static void Erase(SfPdfViewer viewer, PointF from, PointF to)
    {
        Act(viewer, $"InkEraser (thickness {viewer.AnnotationSettings.InkEraser.Thickness}): drag ({from.X:0},{from.Y:0}) to ({to.X:0},{to.Y:0})", () =>
        {
            viewer.AnnotationMode = AnnotationMode.InkEraser;
            RunUntil(() => false, 50);
            // The viewer's and the scroll view's touch listeners are gathered into one list, so
            // every listener gets each event, the viewer's first.
            List<ITouchListener> listeners = ((IEnumerable<ITouchListener>)viewer.GetListeners<ITouchListener>()).Concat(viewer.ScrollView.GetListeners<ITouchListener>()).ToList();
            // Client points are relative to the scroll view, so the scroll view's offset within
            // the viewer is added to each one.
            Point origin = Origin(viewer.ScrollView, viewer);
            // Five samples at quarter steps: from (340,500) to (340,580) they fall at y = 500,
            // 520, 540, 560 and 580.
            for (int i = 0; i <= 4; i++)
            {
                Point client = viewer.ConvertPagePointToClientPoint(new Point(from.X + ((to.X - from.X) * i / 4), from.Y + ((to.Y - from.Y) * i / 4)), 1);
                var e = new PointerEventArgs(1, i == 0 ? PointerActions.Pressed : PointerActions.Moved, new Point(origin.X + client.X, origin.Y + client.Y));
                listeners.ForEach(listener => listener.OnTouch(e));
            }

            // The release is sent at the origin point (0,0).
            var released = new PointerEventArgs(1, PointerActions.Released, Point.Zero);
            listeners.ForEach(listener => listener.OnTouch(released));
        });
    }

    /// <summary>Taps page 1 at a page point: the annotation layer and the scroll view under it get the tap, as a platform hands it on.</summary>
    private static void TapPage(SfPdfViewer viewer, PointF point)
    {
        RunUntil(() => false, 50);
        // The annotation layer's tap listeners get the point in layer units.
        foreach (ITapGestureListener listener in Container(viewer, 1)!.GetListeners<ITapGestureListener>())
        {
            listener.OnTap(new TapEventArgs(ToContainer(point), 1));
        }

        // The scroll view's listeners get the same point in client coordinates for page 1.
        Point client = viewer.ConvertPagePointToClientPoint(point, 1);
        foreach (ITapGestureListener listener in viewer.ScrollView.GetListeners<ITapGestureListener>())
        {
            listener.OnTap(new TapEventArgs(client, 1));
        }

        RunUntil(() => false, 50);
    }

    /// <summary>Double taps page 1 at a page point on the annotation layer.</summary>
    private static void DoubleTapPage(SfPdfViewer viewer, PointF point)
    {
        // Each double tap listener of the layer gets the point with a tap count of 2.
        foreach (IDoubleTapGestureListener listener in Container(viewer, 1)!.GetListeners<IDoubleTapGestureListener>())
        {
            listener.OnDoubleTap(new TapEventArgs(ToContainer(point), 2));
        }

        RunUntil(() => false, 50);
    }

    /// <summary>Moves the mouse over page 1 to a page point.</summary>
    private static void Hover(SfPdfViewer viewer, PointF point)
    {
        foreach (ITouchListener listener in Container(viewer, 1)!.GetListeners<ITouchListener>())
        {
            // Hover events are sent as a mouse with pointer 1.
            listener.OnTouch(new PointerEventArgs(1, PointerActions.Hover, PointerDeviceType.Mouse, ToContainer(point)));
        }
    }

    /// <summary>Types text into an editor and completes it.</summary>
    private static void TypeIn(Editor editor, string text)
    {
        // Focus comes first, then the text, then Completed, which ends the edit.
        editor.Focus();
        editor.Text = text;
        editor.SendCompleted();
        RunUntil(() => false, 50);
    }

    /// <summary>Clicks a button.</summary>
    private static void Click(Button button)
    {
        // SendClicked raises the button's Clicked event; the pause lets its result take effect.
        button.SendClicked();
        RunUntil(() => false, 50);
    }

    /// <summary>Gets where a view is within an ancestor.</summary>
    private static Point Origin(VisualElement view, VisualElement ancestor)
    {
        double x = 0;
        double y = 0;
        // The walk adds each element's frame position and translation up the parent chain,
        // stopping before the ancestor itself; if the ancestor is not on the chain, it sums up to
        // the root.
        for (Element? element = view; element != null && element != ancestor; element = element.Parent)
        {
            if (element is VisualElement visual)
            {
                x += visual.Frame.X + visual.TranslationX;
                y += visual.Frame.Y + visual.TranslationY;
            }
        }

        return new Point(x, y);
    }

    /// <summary>Converts a page point (PDF points) into the annotation layer's units at zoom 1.</summary>
    private static Point ToContainer(PointF point)
    {
        // At zoom 1, layer units are page points times the page size multiplier.
        return new Point(point.X * AnnotationConstants.PageSizeMultiplier, point.Y * AnnotationConstants.PageSizeMultiplier);
    }

    /// <summary>Runs an annotation step, lets the viewer settle and prints the number of annotations.</summary>
    private static void Act(SfPdfViewer viewer, string name, Action step)
    {
        Console.WriteLine($" {name}:");
        step();
        // A pause of up to 100 after each step lets the events and view updates caused by the step
        // be printed before the count.
        RunUntil(() => false, 100);
        Console.WriteLine($"  annotations: {viewer.Annotations.Count}");
    }

    /// <summary>Describes an annotation: its kind, page, bounds and colour.</summary>
    private static string Describe(Annotation? annotation)
    {
        // A null annotation is written as "none".
        if (annotation == null)
        {
            return "none";
        }

        RectF b = annotation.BoundingBox;
        // "Annotation" is dropped from the type name and the bounds are rounded, giving text such
        // as "Square p1 (50,50 120x80)" followed by the colour's hex.
        return $"{annotation.GetType().Name.Replace("Annotation", string.Empty)} p{annotation.PageNumber} ({b.X:0},{b.Y:0} {b.Width:0}x{b.Height:0}) {annotation.Color.ToArgbHex()}";
    }

    /// <summary>Gets the annotation layer of a page.</summary>
    private static AnnotationContainer? Container(SfPdfViewer viewer, int pageNumber)
    {
        // Null is returned when the page has no page view among the document view's children, or
        // when that page view has no annotation layer.
        PdfPageView? page = viewer.DocumentView.Children.OfType<PdfPageView>().FirstOrDefault(p => p.PageNumber == pageNumber);
        return page?.Children.OfType<AnnotationContainer>().FirstOrDefault();
    }

    /// <summary>Gets the annotation views on a page.</summary>
    private static IEnumerable<InteractiveGraphicsView> AnnotationViews(SfPdfViewer viewer, int pageNumber)
    {
        // An empty sequence is returned when the page has no annotation layer, so callers can
        // enumerate without a null check.
        return Container(viewer, pageNumber)?.Children.OfType<InteractiveGraphicsView>() ?? Enumerable.Empty<InteractiveGraphicsView>();
    }
}
