// The host part for SfImageEditor: it opens a picture, edits it through the toolbars, touch, keys and code, and
// saves the results to a folder.
using Microsoft.Maui.Media;
using SkiaSharp;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.ImageEditor;
using static Example.ImageEditorHost;

namespace Example;

/// <summary>Shows an SfImageEditor.</summary>
internal static class ImageEditorExample
{
    /// <summary>
    /// The pixel position that Sample chooses on its first call. It is static and stays null until
    /// then, so every later Sample reading in the run, on any editor and after any edit, reads that
    /// same coordinate.
    /// </summary>
    private static (int X, int Y)? sample;

    /// <summary>Runs the example; the arguments are the picture and the folder to save to.</summary>
    internal static int Run(string[] args)
    {
        // The picture path must be present and must exist before any editor is built. If it is
        // missing, usage goes to standard error and the exit code is 2.
        if (args.Length == 0 || !File.Exists(args[0]))
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- imageeditor <picture> [out-folder]");
            return 2;
        }

        // With no second argument, saves go to an "imageeditor" folder under the temporary path.
        string folder = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "imageeditor");
        var editor = new SfImageEditor { Source = ImageSource.FromFile(args[0]) };
        // Only the ImageLoaded handler sets this flag, and the handler is attached before
        // Program.Show. If the flag is still false once the editor has been shown, the file did
        // not decode and Run returns 1.
        bool loaded = false;
        editor.ImageLoaded += (s, e) =>
        {
            loaded = true;
            Console.WriteLine($"  ImageLoaded: {Image(editor)?.PixelSize}");
        };
        // This handler stays attached for the rest of the run, so each later selection prints a
        // line, including the selections made in step 7.
        editor.AnnotationSelected += (s, e) => Console.WriteLine($"  AnnotationSelected: id {e.AnnotationId}, {e.AnnotationSettings.GetType().Name}");
        Program.Show(editor, 800, 600);
        if (!loaded)
        {
            Console.WriteLine($"{args[0]} does not decode as a picture: the editor shows none and raised no ImageLoaded");
            return 1;
        }

        Console.WriteLine("1. show, clear and change the source:");
        PrintLayout(editor);
        // Settle after each Source change lets the dispatcher remove or rebuild the image view
        // before Image reads it; without it, the old view could still be found.
        editor.Source = null;
        Settle();
        Console.WriteLine($"  cleared: image view {(Image(editor) == null ? "removed" : "kept")}");
        editor.Source = ImageSource.FromFile(args[0]);
        Settle();

        Console.WriteLine("2. save and get the stream:");
        // The filled rectangle is committed with SaveEdit so that both saves contain it. The
        // centre pixel of each saved file is printed to show whether the rectangle was merged.
        editor.AddShape(AnnotationShape.Rectangle, new ImageEditorShapeSettings { Color = Colors.Blue, IsFilled = true });
        editor.SaveEdit();
        Settle();
        // Run is synchronous, so each Save is awaited by blocking. The JPEG save also passes a 400
        // x 300 size, and the decoded width and height show what that size did.
        editor.Save(ImageFileType.Png, folder, "edited").GetAwaiter().GetResult();
        editor.Save(ImageFileType.Jpeg, folder, "edited", new Size(400, 300)).GetAwaiter().GetResult();
        // The loop reads back the files these two Save calls wrote, by the names "edited" plus the
        // extension of each file type.
        foreach (string file in new[] { "edited.png", "edited.jpg" })
        {
            using SKBitmap saved = SKBitmap.Decode(Path.Combine(folder, file));
            Console.WriteLine($"  {Path.Combine(folder, file)}: {saved.Width} x {saved.Height}, centre {saved.GetPixel(saved.Width / 2, saved.Height / 2)} (the blue rectangle merged)");
        }

        // Picture decodes GetImageStream into a bitmap; the using block disposes it after the size
        // is printed.
        using (SKBitmap stream = Picture(editor))
        {
            Console.WriteLine($"  GetImageStream: {stream.Width} x {stream.Height}");
        }

        Console.WriteLine("3. crop:");
        // Tap matches names exactly and case-sensitively, so "Crop" opens the crop toolbar and
        // "square" picks the square crop item. A name that is not shown throws
        // InvalidOperationException.
        Tap(editor, "Crop");
        Console.WriteLine($"  crop items: {string.Join(" ", ShownItems(editor))}");
        Tap(editor, "square");
        Console.WriteLine($"  square selection {editor.CropSelection}; drag its corner inwards");
        // The Value access assumes that picking square set a selection; a null CropSelection
        // throws here.
        Rect selection = editor.CropSelection!.Value;
        // CropSelection is in image-layout coordinates, while the editor's touch listeners take
        // editor coordinates, so Offset adds the layout's position. The drag presses on the
        // bottom-right corner, moves 50 inwards on each axis, and is released 100 inwards.
        Drag(editor, Offset(editor, new Point(selection.Right, selection.Bottom)), Offset(editor, new Point(selection.Right - 50, selection.Bottom - 50)), Offset(editor, new Point(selection.Right - 100, selection.Bottom - 100)));
        Console.WriteLine($"  selection {editor.CropSelection}");
        Tap(editor, "SaveEdit");
        PrintPicture(editor, "  cropped by the tick");
        // Undoing the tick's crop brings back the full picture, so the ratio crops below start
        // from it.
        editor.Undo();
        Settle();
        PrintPicture(editor, "  undone");
        // Each case is applied, committed, measured and then undone, so every crop starts from the
        // same uncropped picture. default(Point) means no ratio, and then none is printed. The
        // top-left alpha shows whether the corner outside a circle or an ellipse became
        // transparent.
        foreach ((ImageCropType type, Point ratio) in new[] { (ImageCropType.Free, default(Point)), (ImageCropType.Original, default), (ImageCropType.Circle, default), (ImageCropType.Ellipse, default), (ImageCropType.Free, new Point(3, 1)), (ImageCropType.Free, new Point(3, 2)), (ImageCropType.Free, new Point(4, 3)), (ImageCropType.Free, new Point(5, 4)), (ImageCropType.Free, new Point(7, 5)), (ImageCropType.Free, new Point(16, 9)) })
        {
            editor.Crop(type, ratio);
            editor.SaveEdit();
            Settle();
            using SKBitmap picture = Picture(editor);
            Console.WriteLine($"  Crop({type}{(ratio == default ? string.Empty : $", {ratio.X}:{ratio.Y}")}): {picture.Width} x {picture.Height}, top-left alpha {picture.GetPixel(0, 0).Alpha}");
            editor.Undo();
            Settle();
        }

        Console.WriteLine("4. rotate and flip:");
        // The picture before rotating is kept for the comparison. Rotate and the two flips are
        // tapped while the crop toolbar is open, because Tap finds only items that are shown.
        using (SKBitmap before = Picture(editor))
        {
            Tap(editor, "Crop");
            Tap(editor, "Rotate");
            using SKBitmap turned = Picture(editor);
            // For a quarter turn clockwise, pixel (x, y) of a W x H picture lands at (H - 1 - y,
            // x). For example, in a 200 x 100 picture, (20, 89) lands at (10, 20).
            Console.WriteLine($"  Rotate: view rotation {Image(editor)!.Rotation}, picture {turned.Width} x {turned.Height}, turned clockwise once: {Same(before, turned, (x, y) => (before.Height - 1 - y, x))}");
            Tap(editor, "FlipHorizontal");
            using SKBitmap mirrored = Picture(editor);
            Console.WriteLine($"  FlipHorizontal: view rotation x {Image(editor)!.RotationX}, y {Image(editor)!.RotationY}, mirrored once: {Same(turned, mirrored, (x, y) => (turned.Width - 1 - x, y))}");
            Tap(editor, "FlipVertical");
            using SKBitmap flipped = Picture(editor);
            Console.WriteLine($"  FlipVertical: view rotation x {Image(editor)!.RotationX}, y {Image(editor)!.RotationY}, flipped once: {Same(mirrored, flipped, (x, y) => (x, mirrored.Height - 1 - y))}");
            Tap(editor, "Reset");
            PrintPicture(editor, "  Reset");
        }

        Console.WriteLine("5. effects:");
        Tap(editor, "Effects");
        Console.WriteLine($"  effect items: {string.Join(" ", ShownItems(editor))}");
        // This first Sample call fixes the sampled coordinate on the unedited picture, and each
        // effect's reading is compared with it.
        SKColor original = Sample(editor);
        foreach (string effect in new[] { "Brightness", "Contrast", "Hue", "Saturation", "Exposure", "Opacity", "Blur", "Sharpen" })
        {
            Tap(editor, effect);
            // The cast assumes that the view of the item named EffectsSlider is a
            // SliderToolBarItem; any other view throws InvalidCastException.
            var slider = (SliderToolBarItem)Item(editor, "EffectsSlider")!.View!;
            // Opacity is set to 0.5 and the other effects to 0.6. The restore below puts Opacity
            // back to 1 and the others back to 0, so each effect starts from the unaltered sample.
            slider.Slider.Value = effect is "Opacity" ? 0.5 : 0.6;
            Settle();
            Console.WriteLine($"  {effect} {slider.Slider.Value} (slider {slider.Slider.Minimum} to {slider.Slider.Maximum}): sample {original} -> {Sample(editor)}");
            slider.Slider.Value = effect is "Opacity" ? 1 : 0;
            Settle();
        }

        Tap(editor, "Brightness");
        ((SliderToolBarItem)Item(editor, "EffectsSlider")!.View!).Slider.Value = 0.4;
        Settle();
        // Only the tick commits the brightness, and the undo count printed next shows it. The
        // contrast change after it is left with Back, and the sample shows whether it was dropped.
        Tap(editor, "SaveEdit");
        Console.WriteLine($"  Brightness 0.4 saved with the tick: sample {Sample(editor)}; undo stack {editor.UndoRedoCount.Undo}");
        Tap(editor, "Contrast");
        ((SliderToolBarItem)Item(editor, "EffectsSlider")!.View!).Slider.Value = -0.8;
        Settle();
        Tap(editor, "Back");
        Console.WriteLine($"  Contrast -0.8 cancelled with Back: sample {Sample(editor)}");
        // Undo removes the saved brightness, and Redo reapplies it; the sample after each shows
        // which one is in force.
        editor.Undo();
        Settle();
        Console.WriteLine($"  Undo: sample {Sample(editor)}");
        editor.Redo();
        Settle();
        Console.WriteLine($"  Redo: sample {Sample(editor)}");

        Console.WriteLine("6. shapes, pen, text and a custom view:");
        AnnotationsLayout? layer = null;
        Tap(editor, "Shape");
        // Adding a shape can replace the shape list with other items. When the next shape's item
        // is not shown, the tick commits what has been added and Shape reopens the list.
        foreach (string shape in new[] { "Rectangle", "Circle", "Line", "Arrow", "DoubleArrow", "Dotted", "DottedArrow", "DottedDoubleArrow", "Polygon", "Polyline" })
        {
            if (Item(editor, shape) == null)
            {
                Tap(editor, "SaveEdit");
                Tap(editor, "Shape");
            }

            Tap(editor, shape);
        }

        Tap(editor, "SaveEdit");
        // An annotation's Box is a fraction of the annotation layer, which Actual multiplies by
        // the layer's size. Fraction prints it to two decimals.
        Console.WriteLine($"  shapes: {string.Join(", ", Annotations(editor).Select(view => $"{view.AnnotationShape} {Fraction(view.Box)}"))}");
        Tap(editor, "Pen");
        // The layer is read after Pen is tapped, and the pen drags below use layer coordinates,
        // with no offset, because they go straight to the layer's listeners.
        layer = Layer(editor)!;
        Drag(layer, new Point(50, 50), new Point(90, 70), new Point(140, 60));
        Drag(layer, new Point(60, 120), new Point(160, 130));
        Tap(editor, "SaveEdit");
        // The count of ActualPoints on the last view, which the cast assumes is a ShapeView, is
        // printed as the number of strokes.
        Console.WriteLine($"  pen: {Annotations(editor).Last().AnnotationShape} of {((ShapeView)Annotations(editor).Last()).ActualPoints.Count()} strokes in {Fraction(Annotations(editor).Last().Box)}");
        Tap(editor, "Text");
        Tap(editor, "AddText");
        var text = (TextView)Annotations(editor).Last();
        text.Content.Text = "Hello";
        Settle();
        Tap(editor, "FontFamily");
        Tap(editor, "Handlee");
        Tap(editor, "FontAttributes");
        Tap(editor, "Bold");
        Tap(editor, "Italic");
        Tap(editor, "TextAlignment");
        Tap(editor, "End");
        Tap(editor, "TextColor");
        // The index picks among the shown items that share the name Color: 2 is the third swatch,
        // and 4 further below is the fifth.
        Tap(editor, "Color", 2);
        Tap(editor, "TextBackground");
        Tap(editor, "Color", 4);
        Tap(editor, "TextBackgroundOpacity");
        ((SliderToolBarItem)Item(editor, "TextBackgroundOpacitySlider")!.View!).Slider.Value = 0.5;
        Settle();
        var style = (ImageEditorTextSettings)text.Settings;
        Console.WriteLine($"  text \"{text.Text}\": {style.TextStyle.FontFamily}, {style.TextStyle.FontAttributes}, {style.TextAlignment}, colour {style.TextStyle.TextColor.ToArgbHex()}, background {((SolidColorBrush)style.Background).Color.ToArgbHex()} at opacity {style.Opacity}");
        Tap(editor, "SaveEdit");
        editor.AddCustomAnnotationView(new BoxView { Color = Colors.Orange, Background = Colors.Orange, WidthRequest = 60, HeightRequest = 40 }, new ImageEditorAnnotationSettings { Opacity = 0.8 });
        editor.SaveEdit();
        Settle();
        Console.WriteLine($"  custom view at {Fraction(Annotations(editor).Last().Box)}; {Annotations(editor).Count} annotations, undo stack {editor.UndoRedoCount.Undo}");

        Console.WriteLine("7. select, move, resize, double-tap, style, order and delete (on a rectangle, a circle and a text):");
        // Clearing first means the three annotations added next sit at indexes 0, 1 and 2, in the
        // order they are added.
        editor.ClearAnnotations();
        object? selected = null;
        editor.AnnotationSelected += (s, e) => selected = e.AnnotationId;
        // Selected looks up the view whose id the last AnnotationSelected gave. Single throws if
        // no view, or more than one, has that id.
        AnnotationView Selected() => Annotations(editor).Single(view => view.AnnotationId.Equals(selected));
        editor.AddShape(AnnotationShape.Rectangle);
        layer = Layer(editor)!;
        AnnotationView rectangle = Annotations(editor)[0];
        editor.AddShape(AnnotationShape.Circle, new ImageEditorShapeSettings { Color = Colors.Green });
        // The circle goes to the negative side of the rectangle and the text to the positive side,
        // so neither one covers it.
        DragAside(layer, Annotations(editor)[1], rectangle, -1);
        editor.AddText("Hi");
        text = (TextView)Annotations(editor)[2];
        DragAside(layer, text, rectangle, 1);
        editor.SaveEdit();
        Settle();
        Console.WriteLine($"  added, the circle and the text dragged aside: {string.Join(", ", Annotations(editor).Select(view => $"{view.AnnotationShape} {Fraction(view.Box)}"))}");
        // Box is converted to layer pixels. A press and a release at the same point act as a tap
        // that selects the rectangle.
        Rect box = Actual(layer, rectangle.Box);
        Drag(layer, box.Center, box.Center);
        Console.WriteLine($"  a tap on the rectangle's centre selects: {Selected().AnnotationShape} {Fraction(Selected().Box)}, items {string.Join(" ", ShownItems(editor))}");
        // The move presses at the centre, passes a sixth of the size, and is released at a third.
        // For example, a 120 x 90 box centred at (200, 150) ends centred at (240, 180).
        Point to = box.Center.Offset(box.Width / 3, box.Height / 3);
        Drag(layer, box.Center, box.Center.Offset(box.Width / 6, box.Height / 6), to, to);
        Console.WriteLine($"  dragged by a third of its size: {Selected().AnnotationShape} {Fraction(Selected().Box)}");
        box = Actual(layer, Selected().Box);
        // The resize grabs the bottom-right corner of the moved box and drags it outwards by a
        // third of the box's width and height.
        to = new Point(box.Right + (box.Width / 3), box.Bottom + (box.Height / 3));
        Drag(layer, new Point(box.Right, box.Bottom), new Point(box.Right + (box.Width / 6), box.Bottom + (box.Height / 6)), to, to);
        Console.WriteLine($"  resized by its corner: {Selected().AnnotationShape} {Fraction(Selected().Box)}");
        // These style items act on the selected rectangle. The slider values are set directly,
        // with no touch, and Settle applies them before the settings are read.
        Tap(editor, "ShapeStrokeColor");
        Tap(editor, "Color", 3);
        Tap(editor, "ShapeFill");
        Tap(editor, "ShapeStrokeOpacity");
        ((SliderToolBarItem)Item(editor, "ShapeStrokeOpacitySlider")!.View!).Slider.Value = 0.7;
        Tap(editor, "ShapeStroke");
        Tap(editor, "ShapeStrokeThickness");
        ((SliderToolBarItem)Item(editor, "ShapeStrokeThicknessSlider")!.View!).Slider.Value = 8;
        Settle();
        var shapeSettings = (ImageEditorShapeSettings)Selected().Settings;
        Console.WriteLine($"  {Selected().AnnotationShape} restyled: colour {shapeSettings.Color.ToArgbHex()}, filled {shapeSettings.IsFilled}, thickness {shapeSettings.StrokeThickness}, opacity {shapeSettings.Opacity}");
        Tap(editor, "SaveEdit");
        ((IDoubleTapGestureListener)layer).OnDoubleTap(new TapEventArgs(Actual(layer, text.Box).Center, 2));
        Console.WriteLine($"  double tap on the text: its editor shown {text.Content.IsVisible}, focused {text.Content.IsFocused}");
        text.Content.Text = "Hello, world";
        Tap(editor, "SaveEdit");
        Console.WriteLine($"  typed: \"{text.Text}\" in {Fraction(text.Box)}");
        // Selecting the rectangle by id makes it the target of the ordering calls that follow.
        // Order lists the annotations from bottom to top.
        editor.SelectAnnotation(rectangle.AnnotationId);
        editor.BringToFront();
        Console.WriteLine($"  SelectAnnotation({rectangle.AnnotationId}), BringToFront: order {Order(editor)}");
        editor.SendBackward();
        Console.WriteLine($"  SendBackward: {Order(editor)}");
        editor.SendToBack();
        Console.WriteLine($"  SendToBack: {Order(editor)}");
        editor.BringForward();
        Console.WriteLine($"  BringForward: {Order(editor)}");
        editor.DeleteAnnotation();
        Console.WriteLine($"  DeleteAnnotation: {Order(editor)}");

        Console.WriteLine("8. undo and redo, reset:");
        // Four undos and two redos step back through this step's edits and forward again. The
        // rectangle's box and the text are printed each time to show which edits are in force.
        foreach (string step in new[] { "Undo", "Undo", "Undo", "Undo", "Redo", "Redo" })
        {
            Tap(editor, step);
            Console.WriteLine($"  {step}: {Order(editor)}; rectangle {Fraction(rectangle.Box)}, text \"{text.Text}\"; stacks {editor.UndoRedoCount}");
        }

        editor.ClearAnnotations();
        Console.WriteLine($"  ClearAnnotations: {Annotations(editor).Count} annotations");
        Tap(editor, "Reset");
        Console.WriteLine($"  Reset: {Annotations(editor).Count} annotations, stacks {editor.UndoRedoCount}, sample {Sample(editor)}, picture {Image(editor)!.PixelSize}");

        Console.WriteLine("9. zoom:");
        Tap(editor, "ZoomIn");
        Tap(editor, "ZoomIn");
        Tap(editor, "ZoomOut");
        Console.WriteLine($"  ZoomIn, ZoomIn, ZoomOut: zoom {editor.CurrentZoom}, image scale {editor.ImageLayout.Scale}, Reset enabled {Item(editor, "Reset")!.IsEnabled}");
        // AddText leaves a text in editing. The explicit IToolbarActions cast reaches ZoomTo, to
        // show whether zooming is taken while that editing lasts.
        editor.AddText("locked");
        ((IToolbarActions)editor).ZoomTo(3);
        Console.WriteLine($"  while a text is edited: ZoomIn shown {Item(editor, "ZoomIn") != null}, ZoomTo(3) gives zoom {editor.CurrentZoom}");
        editor.SaveEdit();
        Settle();
        // After the tick, three taps of ZoomIn try to pass the largest zoom, and the enabled state
        // of ZoomIn shows whether the limit has been reached.
        Tap(editor, "ZoomIn");
        Tap(editor, "ZoomIn");
        Tap(editor, "ZoomIn");
        Console.WriteLine($"  after the tick, ZoomIn three times: zoom {editor.CurrentZoom} (largest {editor.MaximumZoomLevel}); ZoomIn enabled {Item(editor, "ZoomIn")!.IsEnabled}");

        Console.WriteLine("10. browse:");
        // The path is set before Browse is tapped, so the tap opens the same file again. The zoom
        // and annotation count are printed afterwards.
        MediaPicker.PickedPhoto = args[0];
        Tap(editor, "Browse");
        Console.WriteLine($"  picked {Path.GetFileName(MediaPicker.PickedPhoto)}: zoom {editor.CurrentZoom}, annotations {Annotations(editor).Count}");

        Console.WriteLine("11. save the annotations and load them on a new editor:");
        editor.AddShape(AnnotationShape.Circle);
        editor.AddText("saved");
        editor.SaveEdit();
        using var annotations = new MemoryStream();
        // The annotations are written into a memory stream that is kept open; its Length is
        // printed below.
        editor.SaveAnnotations(annotations);
        var second = new SfImageEditor { Source = ImageSource.FromFile(args[0]) };
        // A second editor with the same picture is shown and then loads the saved annotations.
        // Settle runs before their boxes are read.
        Program.Show(second, 800, 600);
        second.LoadAnnotations(annotations);
        Settle();
        Console.WriteLine($"  {annotations.Length} bytes; loaded: {string.Join(", ", Annotations(second).Select(view => $"{view.AnnotationShape} {Fraction(view.Box)}"))}");

        Console.WriteLine("12. toolbars:");
        // These toolbars replace the editor's own. There is one vertical toolbar at the start edge
        // with two groups, Undo and Redo aligned to the start and Rotate and Save to the end.
        var third = new SfImageEditor
        {
            Source = ImageSource.FromFile(args[0]),
            Toolbars = new List<ImageEditorToolbar>
            {
                new ImageEditorToolbar
                {
                    Orientation = ToolbarOrientation.Vertical,
                    Position = ToolbarPosition.Start,
                    ToolbarItems = new List<IImageEditorToolbarItem>
                    {
                        new ImageEditorToolbarGroupItem { Alignment = ToolbarGroupItemAlignment.Start, Items = new List<ImageEditorToolbarItem> { new ImageEditorToolbarItem { Name = "Undo" }, new ImageEditorToolbarItem { Name = "Redo" } } },
                        new ImageEditorToolbarGroupItem { Alignment = ToolbarGroupItemAlignment.End, Items = new List<ImageEditorToolbarItem> { new ImageEditorToolbarItem { Name = "Rotate" }, new ImageEditorToolbarItem { Name = "Save" } } },
                    },
                },
            },
        };
        Program.Show(third, 800, 600);
        // With one toolbar, ToolbarLayouts holds only index 0, and the image bounds show the room
        // that the toolbar leaves.
        Console.WriteLine($"  a vertical toolbar of two groups: {third.ToolbarLayouts[0].Bounds}, image at {third.ImageLayout.Bounds}, items {string.Join(" ", ShownItems(third))}");
        Tap(third, "Rotate");
        Console.WriteLine($"  Rotate from it: view rotation {Image(third)!.Rotation}");
        editor.ToolbarSettings.IconColor = Colors.DarkGreen;
        editor.ToolbarSettings.IconSize = new Size(32, 32);
        // CropTypes and EffectTypes are flags, so only Square and Circle crops and only Blur and
        // Hue effects should be offered. The palette limits the colour swatches to three.
        editor.ToolbarSettings.CropTypes = ImageCropType.Square | ImageCropType.Circle;
        editor.ToolbarSettings.EffectTypes = ImageEffect.Blur | ImageEffect.Hue;
        editor.ToolbarSettings.ColorPalette = new[] { Colors.Black, Colors.White, Colors.Purple };
        Settle();
        Console.WriteLine($"  IconColor and IconSize changed: Undo icon {((IconToolBarItem)Item(editor, "Undo")!.View!).IconColor.ToArgbHex()}, {Item(editor, "Undo")!.View!.WidthRequest} wide");
        Tap(editor, "Effects");
        // SkipWhile drops the items before Back, leaving the items of the effects toolbar.
        Console.WriteLine($"  EffectTypes Blur and Hue: {string.Join(" ", ShownItems(editor).SkipWhile(name => name != "Back"))}");
        Tap(editor, "Back");
        Tap(editor, "Pen");
        Tap(editor, "PenStrokeColor");
        Console.WriteLine($"  ColorPalette of three: pen colours {string.Join(" ", Icons(editor).Where(icon => icon.Name == "Color").Select(icon => icon.IconColor.ToArgbHex()))}");
        Tap(editor, "SaveEdit");
        Tap(editor, "Crop");
        // The items up to and including Save are skipped, leaving the crop types.
        Console.WriteLine($"  CropTypes Square and Circle: {string.Join(" ", ShownItems(editor).SkipWhile(name => name != "Save").Skip(1))}");
        // The comparison is exact, so only the item named "Circle" is cancelled. The crop item
        // "circle" still crops below, while the "Circle" shape tap is cancelled, which is why no
        // new circle is counted. Every later tap prints a line from this handler.
        editor.ToolbarItemSelected += (s, e) =>
        {
            e.Cancel = e.ToolbarItem?.Name == "Circle";
            Console.WriteLine($"  ToolbarItemSelected {e.ToolbarItem?.Name}{(e.Cancel ? ", cancelled" : string.Empty)}");
        };
        Tap(editor, "circle");
        Tap(editor, "SaveEdit");
        PrintPicture(editor, "  cropped to a circle");
        Tap(editor, "Shape");
        Tap(editor, "Circle");
        Console.WriteLine($"  after the cancelled tap: {Annotations(editor).Count(view => view.AnnotationShape == AnnotationShape.Circle)} new circles");
        Tap(editor, "Shape");
        // A mouse Entered event on Undo should set its hover state and show its tooltip. The cast
        // assumes that the tooltip content is a Label.
        Point(editor, "Undo", PointerActions.Entered);
        Console.WriteLine($"  hover on Undo: hovered {((IconToolBarItem)Item(editor, "Undo")!.View!).IsHover}, tooltip \"{((Label)editor.Tooltip.Content!).Text}\" shown {editor.Tooltip.IsVisible} at {editor.Tooltip.TooltipRect}");
        Point(editor, "Save", PointerActions.Pressed);
        Console.WriteLine($"  press on Save: pressed {((IconToolBarItem)Item(editor, "Save")!.View!).IsPressed}");
        // The press on Save is ended by an Exited event rather than a release.
        Point(editor, "Save", PointerActions.Exited);
        // Each Tab moves keyboard focus forwards and Shift+Tab moves it back. Enter then taps the
        // focused item, and the shown items show the toolbar it opened.
        Key(editor, KeyboardKey.Tab);
        Key(editor, KeyboardKey.Tab);
        Console.WriteLine($"  Tab, Tab: focused {string.Join(" ", FocusedItems(editor))}");
        Key(editor, KeyboardKey.Tab, true);
        Console.WriteLine($"  Shift+Tab: focused {string.Join(" ", FocusedItems(editor))}");
        Key(editor, KeyboardKey.Enter);
        Console.WriteLine($"  Enter: the focused item tapped; items {string.Join(" ", ShownItems(editor))}");
        // After the flow direction is switched, the default toolbars are built again so that the
        // items are laid out right to left. Left then gives the x position of each item in the
        // editor.
        editor.FlowDirection = FlowDirection.RightToLeft;
        editor.Toolbars = ToolbarHelper.InitializeToolbarItems();
        Settle();
        // The shown items after the first seven are treated as the footer, and each is printed
        // with its left edge.
        Console.WriteLine($"  right to left: Browse at x {Left(Item(editor, "Browse")!.DefaultView!):0}, Save at x {Left(Item(editor, "Save")!.DefaultView!):0}; footer {string.Join(" ", ShownItems(editor).Skip(7).Select(name => $"{name} {Left(Item(editor, name)!.DefaultView!):0}"))}");
        return 0;
    }

    /// <summary>
    /// The header and footer are expected at ToolbarLayouts indexes 0 and 1; with fewer layouts,
    /// the indexing throws.
    /// </summary>
    private static void PrintLayout(SfImageEditor editor)
    {
        Console.WriteLine($"  picture {Image(editor)?.PixelSize} shown at {editor.ImageLayout.Bounds}, between the header {editor.ToolbarLayouts[0].Bounds} and the footer {editor.ToolbarLayouts[1].Bounds}");
        Console.WriteLine($"  items: {string.Join(" ", ShownItems(editor))}");
    }

    private static void PrintPicture(SfImageEditor editor, string label)
    {
        using SKBitmap picture = Picture(editor);
        Console.WriteLine($"{label}: {picture.Width} x {picture.Height}, shown at {editor.ImageLayout.Bounds.Size}");
    }

    /// <summary>
    /// On the first call, every pixel is scanned once and the one with the widest channel spread is
    /// kept. For example, (200, 50, 30) has a spread of 170 and beats grey (128, 128, 128), which
    /// has 0, so effects that leave grey alone still show a change.
    /// </summary>
    private static SKColor Sample(SfImageEditor editor)
    {
        // The most colourful pixel of the picture as first shown.
        SKBitmap pixels = Image(editor)!.GetPixels()!;
        if (sample == null)
        {
            // A flat index maps to (index % width, index / width). For example, with a width of 4,
            // index 9 is (1, 2).
            sample = Enumerable.Range(0, pixels.Width * pixels.Height).Select(index => (index % pixels.Width, index / pixels.Width)).MaxBy(point => Spread(pixels.GetPixel(point.Item1, point.Item2)));
        }

        return pixels.GetPixel(sample.Value.X, sample.Value.Y);
    }

    /// <summary>
    /// The largest colour channel minus the smallest, from 0 for any grey up to 255.
    /// </summary>
    private static int Spread(SKColor color) => Math.Max(color.Red, Math.Max(color.Green, color.Blue)) - Math.Min(color.Red, Math.Min(color.Green, color.Blue));

    /// <summary>
    /// The result is true only if all nine points match under map. The points lie along the
    /// anti-diagonal: x = W·step/10 and y = H·(10 − step)/10 − 1. For 200 x 100, step 1 is (20, 89)
    /// and step 9 is (180, 9).
    /// </summary>
    private static bool Same(SKBitmap before, SKBitmap after, Func<int, int, (int X, int Y)> map)
    {
        var points = Enumerable.Range(1, 9).Select(step => (before.Width * step / 10, before.Height * (10 - step) / 10 - 1));
        return points.All(point => before.GetPixel(point.Item1, point.Item2) == after.GetPixel(map(point.Item1, point.Item2).X, map(point.Item1, point.Item2).Y));
    }

    /// <summary>
    /// The x positions of the view and of each parent that is a View are added up; the sum stops at
    /// the first parent that is not a View.
    /// </summary>
    private static double Left(View view) => view.X + (view.Parent is View parent ? Left(parent) : 0);

    /// <summary>
    /// Adds the image layout's position, turning a point inside the image layout into an editor
    /// point.
    /// </summary>
    private static Point Offset(SfImageEditor editor, Point point) => new Point(point.X + editor.ImageLayout.X, point.Y + editor.ImageLayout.Y);

    /// <summary>
    /// Scales a Box of fractions by the layer's size. For example, (0.25, 0.5, 0.5, 0.25) on a 400
    /// x 200 layer becomes (100, 100, 200, 50).
    /// </summary>
    private static Rect Actual(AnnotationsLayout layer, Rect fraction) => new Rect(fraction.X * layer.Width, fraction.Y * layer.Height, fraction.Width * layer.Width, fraction.Height * layer.Height);

    private static void DragAside(AnnotationsLayout layer, AnnotationView view, AnnotationView other, int direction)
    {
        // A just-added annotation, dragged along the picture's longer side until 30 pixels part it from the other.
        Settle();
        Rect box = Actual(layer, view.Box);
        Rect from = Actual(layer, other.Box);
        bool wide = layer.Width >= layer.Height;
        // The centres are moved apart by half of both sizes plus 30. For example, widths of 80 and
        // 100 give 90 + 30 = 120, leaving a 30-pixel gap between the edges when both boxes start
        // on the same centre.
        double distance = direction * (((wide ? box.Width + from.Width : box.Height + from.Height) / 2) + 30);
        Point to = box.Center.Offset(wide ? distance : 0, wide ? 0 : distance);
        // The target point appears twice, so the last move and the release both land there.
        Drag(layer, box.Center, new Point((box.Center.X + to.X) / 2, (box.Center.Y + to.Y) / 2), to, to);
    }

    private static string Fraction(Rect box) => $"({box.X:0.00}, {box.Y:0.00}, {box.Width:0.00}, {box.Height:0.00})";

    /// <summary>
    /// Annotations lists the layer's children bottom first, so the leftmost shape is the bottom
    /// one.
    /// </summary>
    private static string Order(SfImageEditor editor) => string.Join(" < ", Annotations(editor).Select(view => view.AnnotationShape));

    /// <summary>
    /// The names of the shown icons that have keyboard focus, in tree order.
    /// </summary>
    private static IEnumerable<string> FocusedItems(SfImageEditor editor) => Icons(editor).Where(icon => icon.HasKeyboardFocus).Select(icon => icon.Name);
}
