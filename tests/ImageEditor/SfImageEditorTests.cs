/*
 * Drives SfImageEditor the way a host app does, one job per test. Most tests write a 120 x 80 PNG
 * of four coloured quarters to the temp folder and show it in a 600 x 500 window with Host.Show.
 * They then tap toolbar items by name, or call the editor's methods, and run the dispatcher
 * between steps so that queued work finishes before anything is asserted. Results are read back as
 * the edited bitmap, the annotation views or the undo counts. The last tests call
 * ImageEditorHelper directly on single colours and small bitmaps to check the effect formulas.
 */
using Microsoft.Maui.Media;
using SkiaSharp;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.ImageEditor;
using static Example.ImageEditorHost;

namespace Tests;

/// <summary>The jobs of SfImageEditor, through the control as a host app uses it, on a 120 x 80 picture of four colours.</summary>
public class SfImageEditorTests
{
    /// <summary>
    /// Each quarter has one pure colour, so a pixel read anywhere in a quarter shows where that
    /// quarter ended up after a crop, turn or flip.
    /// </summary>
    private static readonly SKColor Red = new SKColor(255, 0, 0), Green = new SKColor(0, 255, 0), Blue = new SKColor(0, 0, 255), White = new SKColor(255, 255, 255);

    /// <summary>Writes a picture: red, green / blue, white quarters; an opaque one is saved as RGB, with no alpha.</summary>
    private static string Picture(int width = 120, int height = 80, bool isOpaque = false)
    {
        // With isOpaque the bitmap has no alpha channel, so the encoded PNG has none either; the
        // opacity test needs such a source.
        using var bitmap = new SKBitmap(width, height, isOpaque);
        using (var canvas = new SKCanvas(bitmap))
        {
            // Each tuple is a colour and the column and row of its quarter, 0 or 1.
            foreach ((SKColor color, int x, int y) in new[] { (Red, 0, 0), (Green, 1, 0), (Blue, 0, 1), (White, 1, 1) })
            {
                // With integer division, for 120 x 80 green starts at (60, 0) and white at (60,
                // 40), each quarter being 60 x 40.
                canvas.DrawRect(x * width / 2, y * height / 2, width / 2, height / 2, new SKPaint { Color = color });
            }
        }

        // The name carries the size and the rgb mark, so pictures of other sizes or kinds never
        // overwrite one another, while the same size rewrites the same file.
        string file = Path.Combine(Path.GetTempPath(), $"quarters{width}x{height}{(isOpaque ? "rgb" : string.Empty)}.png");
        File.WriteAllBytes(file, bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray());
        return file;
    }

    /// <summary>
    /// A 120 x 80 picture in a 600 x 500 window is small enough to sit centred between the toolbars
    /// at a scale of 1.
    /// </summary>
    private static SfImageEditor Show(int width = 120, int height = 80)
    {
        var editor = new SfImageEditor { Source = ImageSource.FromFile(Picture(width, height)) };
        Host.Show(editor, 600, 500);
        return editor;
    }

    /// <summary>
    /// The qualified name is needed here: this class's own Picture helper shadows the one brought
    /// in by the using static import.
    /// </summary>
    private static SKBitmap Edited(SfImageEditor editor) => Example.ImageEditorHost.Picture(editor);

    /// <summary>
    /// Annotation boxes are fractions of the layer. For example, a box of (0.25, 0.5, 0.5, 0.25) on
    /// a 120 x 80 layer gives (30, 40, 60, 20) in pixels.
    /// </summary>
    private static Rect Actual(SfImageEditor editor, Rect fraction) => new Rect(fraction.X * Layer(editor)!.Width, fraction.Y * Layer(editor)!.Height, fraction.Width * Layer(editor)!.Width, fraction.Height * Layer(editor)!.Height);

    /// <summary>
    /// Setting the slider value only queues work on the dispatcher, so Run must follow before the
    /// preview is read.
    /// </summary>
    private static void Slide(SfImageEditor editor, string slider, double value)
    {
        ((SliderToolBarItem)Item(editor, slider)!.View!).Slider.Value = value;
        Host.Run();
    }

    /// <summary>
    /// The handler is added before Host.Show because the first ImageLoaded is raised while the
    /// window is shown.
    /// </summary>
    [Fact]
    public void ShowsTheSourceBetweenTheToolbars_RaisesImageLoaded_ClearsAndChangesIt()
    {
        var editor = new SfImageEditor { Source = ImageSource.FromFile(Picture()) };
        int loaded = 0;
        editor.ImageLoaded += (s, e) => loaded++;
        Host.Show(editor, 600, 500);
        Assert.Equal(1, loaded);
        Assert.Equal(new Size(120, 80), Image(editor)!.PixelSize);
        // The image is centred: (600 - 120) / 2 = 240 across, and (500 - 80) / 2 = 210 down,
        // inside the band between the 56-high toolbars.
        Assert.Equal(new Rect(240, 210, 120, 80), editor.ImageLayout.Bounds);
        Assert.Equal(new[] { new Rect(0, 0, 600, 56), new Rect(0, 444, 600, 56) }, editor.ToolbarLayouts.Select(layout => layout.Bounds));

        // Clearing the source raises no ImageLoaded, so the count below reaches 2 only through the
        // new 200 x 100 picture.
        editor.Source = null;
        Host.Run();
        Assert.Null(Image(editor));
        editor.Source = ImageSource.FromFile(Picture(200, 100));
        Host.Run();
        Assert.Equal((2, new Size(200, 100)), (loaded, Image(editor)!.PixelSize));
    }

    [Fact]
    public void SavesPngAndJpegWithTheAnnotationsMerged_AndGivesTheStream()
    {
        SfImageEditor editor = Show();
        // The filled black rectangle is expected to cover the centre (60, 40) but not the red
        // corner at (5, 5).
        editor.AddShape(AnnotationShape.Rectangle, new ImageEditorShapeSettings { Color = Colors.Black, IsFilled = true });
        editor.SaveEdit();
        Host.Run();
        string folder = Path.Combine(Path.GetTempPath(), "imageeditor-tests");
        // Save is asynchronous; GetResult waits here so the files exist before they are decoded.
        editor.Save(ImageFileType.Png, folder, "saved").GetAwaiter().GetResult();
        // Passing a size scales the output, so 120 x 80 is saved at 60 x 40.
        editor.Save(ImageFileType.Jpeg, folder, "small", new Size(60, 40)).GetAwaiter().GetResult();

        using SKBitmap png = SKBitmap.Decode(Path.Combine(folder, "saved.png"));
        using SKBitmap jpeg = SKBitmap.Decode(Path.Combine(folder, "small.jpg"));
        using SKBitmap stream = Edited(editor);
        Assert.Equal((120, 80, SKColors.Black, Red), (png.Width, png.Height, png.GetPixel(60, 40), png.GetPixel(5, 5)));
        Assert.Equal((60, 40), (jpeg.Width, jpeg.Height));
        // JPEG is lossy, so the centre is only checked to be near black, not equal to it.
        Assert.True(jpeg.GetPixel(30, 20).Red < 20);
        Assert.Equal((120, 80, SKColors.Black), (stream.Width, stream.Height, stream.GetPixel(60, 40)));
    }

    [Fact]
    public void CropsByTheToolbarsTypeAndTick_AndByCodeToACircleOrARatio()
    {
        SfImageEditor editor = Show();
        // Crop, square and the tick take the largest centred square, 80 x 80 from x = 20. So (10,
        // 10) comes from source (30, 10), which is red, and (70, 70) from (90, 70), which is
        // white.
        Tap(editor, "Crop");
        Tap(editor, "square");
        Tap(editor, "SaveEdit");
        using (SKBitmap square = Edited(editor))
        {
            Assert.Equal((80, 80, Red, White), (square.Width, square.Height, square.GetPixel(10, 10), square.GetPixel(70, 70)));
        }

        // After the tick the main toolbar with Crop is shown again.
        Assert.Contains("Crop", ShownItems(editor));
        // Undo restores the full 120 x 80 picture, so each following crop starts from the source.
        editor.Undo();
        Host.Run();
        editor.Crop(ImageCropType.Circle);
        editor.SaveEdit();
        Host.Run();
        using (SKBitmap circle = Edited(editor))
        {
            // Outside the circle the corner pixel is transparent, while (20, 20) lies inside it
            // and is red.
            Assert.Equal((80, 80, (byte)0, Red), (circle.Width, circle.Height, circle.GetPixel(1, 1).Alpha, circle.GetPixel(20, 20)));
        }

        editor.Undo();
        Host.Run();
        // A 3:1 ratio on 120 x 80 keeps the full width and takes 120 / 3 = 40 rows.
        editor.Crop(cropRatio: new Point(3, 1));
        editor.SaveEdit();
        Host.Run();
        using SKBitmap ratio = Edited(editor);
        Assert.Equal((120, 40), (ratio.Width, ratio.Height));
    }

    [Fact]
    public void RotatesAndFlipsTheViewOnceAndThePixelsOnce()
    {
        SfImageEditor editor = Show();
        Tap(editor, "Crop");
        // Rotate turns the picture clockwise: blue, from bottom-left, goes to top-left, red to
        // top-right and green to bottom-right, in an 80 x 120 picture.
        Tap(editor, "Rotate");
        using (SKBitmap turned = Edited(editor))
        {
            Assert.Equal((90d, 80, 120), (Image(editor)!.Rotation, turned.Width, turned.Height));
            Assert.Equal((Red, Blue, Green), (turned.GetPixel(70, 10), turned.GetPixel(10, 10), turned.GetPixel(70, 110)));
        }

        // Because the view is already turned 90 degrees, a vertical flip is expected on the view
        // as a turn about its Y axis, while the pixels swap top and bottom.
        Tap(editor, "FlipVertical");
        using SKBitmap flipped = Edited(editor);
        Assert.Equal((180d, 0d), (Image(editor)!.RotationY, Image(editor)!.RotationX));
        Assert.Equal((Green, Red), (flipped.GetPixel(70, 10), flipped.GetPixel(70, 110)));
    }

    [Fact]
    public void EffectsFromTheSliderAreSavedWithTheTick_OrDroppedWithBack()
    {
        SfImageEditor editor = Show();
        Tap(editor, "Effects");
        Tap(editor, "Brightness");
        // Brightness adds value times 128 to each component and clamps it. Blue (0, 0, 255) at 0.5
        // gives (64, 64, 255); (10, 70) lies in the blue quarter.
        Slide(editor, "EffectsSlider", 0.5);
        Assert.Equal(new SKColor(64, 64, 255), Image(editor)!.GetPixels()!.GetPixel(10, 70));
        Tap(editor, "SaveEdit");
        // The tick records the effect as one undo entry.
        Assert.Equal(1, editor.UndoRedoCount.Undo);

        Tap(editor, "Opacity");
        Slide(editor, "EffectsSlider", 0.2);
        // Opacity scales alpha: 255 times 0.2 gives 51.
        Assert.Equal(51, Image(editor)!.GetPixels()!.GetPixel(10, 70).Alpha);
        // Back drops the unsaved opacity; the saved brightness and its single undo entry remain.
        Tap(editor, "Back");
        Host.Run();
        using SKBitmap kept = Edited(editor);
        Assert.Equal((new SKColor(64, 64, 255), 1), (kept.GetPixel(10, 70), editor.UndoRedoCount.Undo));
        editor.Undo();
        Host.Run();
        Assert.Equal(Blue, Image(editor)!.GetPixels()!.GetPixel(10, 70));
        editor.Redo();
        Host.Run();
        Assert.Equal(new SKColor(64, 64, 255), Image(editor)!.GetPixels()!.GetPixel(10, 70));
    }

    [Fact]
    public void OpacityOnAnOpaquePictureLowersTheAlphaAlone_InThePreviewAndTheSavedPicture()
    {
        // The opaque source is saved as RGB without alpha, so lowering opacity needs an alpha
        // channel the picture did not have.
        var editor = new SfImageEditor { Source = ImageSource.FromFile(Picture(isOpaque: true)) };
        Host.Show(editor, 600, 500);
        Tap(editor, "Effects");
        Tap(editor, "Opacity");
        Slide(editor, "EffectsSlider", 0.5);
        // The colour keeps its components and only alpha drops, 255 times 0.5 rounded to 128, both
        // in the preview and in the saved picture.
        Assert.Equal(new SKColor(0, 0, 255, 128), Image(editor)!.GetPixels()!.GetPixel(10, 70));
        Tap(editor, "SaveEdit");
        using SKBitmap saved = Edited(editor);
        Assert.Equal(new SKColor(0, 0, 255, 128), saved.GetPixel(10, 70));
    }

    [Fact]
    public void ASourceThatIsNoPictureShowsNoPicture_AndRaisesNoImageLoaded()
    {
        SfImageEditor editor = Show();
        int loaded = 0;
        editor.ImageLoaded += (s, e) => loaded++;
        // A text file with a .png name gives the editor a source it cannot decode.
        string file = Path.Combine(Path.GetTempPath(), "notapicture.png");
        File.WriteAllText(file, "not a picture");
        editor.Source = ImageSource.FromFile(file);
        Host.Run();
        // No ImageLoaded is raised and the image reports a pixel size of zero.
        Assert.Equal((0, Size.Zero), (loaded, Image(editor)!.PixelSize));
    }

    [Fact]
    public void AddsShapesAPenDrawingAStyledTextAndACustomView()
    {
        SfImageEditor editor = Show();
        Tap(editor, "Shape");
        Tap(editor, "Arrow");
        Tap(editor, "SaveEdit");
        Tap(editor, "Pen");
        // The pen stroke is drawn by dragging over the layer that the Pen item opens.
        Drag(Layer(editor)!, new Point(10, 10), new Point(30, 20), new Point(50, 15));
        Tap(editor, "SaveEdit");
        Tap(editor, "Text");
        Tap(editor, "AddText");
        var text = (TextView)Annotations(editor).Last();
        text.Content.Text = "Hi";
        Tap(editor, "FontAttributes");
        Tap(editor, "Bold");
        Tap(editor, "TextAlignment");
        Tap(editor, "Start");
        Tap(editor, "TextBackground");
        // The second entry of the colour palette is chosen, expected to be #FB8C00.
        Tap(editor, "Color", 1);
        Tap(editor, "SaveEdit");
        // The custom view is recorded as a Rectangle annotation and is expected to be drawn at the
        // picture's centre, where the yellow pixel is read.
        editor.AddCustomAnnotationView(new BoxView { Background = Colors.Yellow, WidthRequest = 20, HeightRequest = 10 });
        editor.SaveEdit();
        Host.Run();

        Assert.Equal(new[] { AnnotationShape.Arrow, AnnotationShape.Pen, AnnotationShape.Text, AnnotationShape.Rectangle }, Annotations(editor).Select(view => view.AnnotationShape));
        // As pixels of the 120 x 80 layer, the pen box expected here is (10, 10, 20, 10).
        Assert.Equal(new Rect(10 / 120d, 10 / 80d, 20 / 120d, 10 / 80d), Annotations(editor)[1].Box, new RectComparer());
        var style = (ImageEditorTextSettings)text.Settings;
        Assert.Equal(("Hi", FontAttributes.Bold, TextAlignment.Start, "#FB8C00"), (text.Text, style.TextStyle.FontAttributes, style.TextAlignment, ((SolidColorBrush)style.Background).Color.ToArgbHex()));
        Assert.Equal(SKColors.Yellow, Edited(editor).GetPixel(60, 40));
    }

    [Fact]
    public void SelectsMovesAndResizesByTouch_EditsATextOnDoubleTap_StylesOrdersDeletesAndClears()
    {
        // A larger 300 x 200 picture leaves room to move and resize the rectangle by touch.
        SfImageEditor editor = Show(300, 200);
        Tap(editor, "Shape");
        Tap(editor, "Rectangle");
        editor.AddText("Hi");
        editor.SaveEdit();
        Host.Run();
        AnnotationView rectangle = Annotations(editor)[0];
        var text = (TextView)Annotations(editor)[1];
        Rect box = Actual(editor, rectangle.Box);
        // The point is 2 pixels inside the rectangle's left edge at its middle height, so the
        // touch lands on the shape.
        Point edge = new Point(box.Left + 2, box.Center.Y);
        // A drag that starts and ends at the same point acts as a tap and selects the rectangle.
        Drag(Layer(editor)!, edge, edge);
        // Dragging from the selected shape moves it by (10, 4); the repeated last point ends the
        // drag.
        Drag(Layer(editor)!, edge, new Point(edge.X + 5, edge.Y), new Point(edge.X + 10, edge.Y + 4), new Point(edge.X + 10, edge.Y + 4));
        Assert.Equal(new Rect(box.X + 10, box.Y + 4, box.Width, box.Height), Actual(editor, rectangle.Box), new RectComparer());
        box = Actual(editor, rectangle.Box);
        // Dragging from the bottom-right corner resizes the shape: the top-left stays and the size
        // grows by (8, 6).
        Drag(Layer(editor)!, new Point(box.Right, box.Bottom), new Point(box.Right + 4, box.Bottom), new Point(box.Right + 8, box.Bottom + 6), new Point(box.Right + 8, box.Bottom + 6));
        Assert.Equal(new Rect(box.X, box.Y, box.Width + 8, box.Height + 6), Actual(editor, rectangle.Box), new RectComparer());
        Tap(editor, "ShapeStrokeColor");
        // The fifth palette colour is expected to be #1E88E5; ShapeFill then turns the fill on.
        Tap(editor, "Color", 4);
        Tap(editor, "ShapeFill");
        Tap(editor, "ShapeStrokeOpacity");
        Slide(editor, "ShapeStrokeOpacitySlider", 0.5);
        var settings = (ImageEditorShapeSettings)rectangle.Settings;
        Assert.Equal(("#1E88E5", true, 0.5), (settings.Color.ToArgbHex(), settings.IsFilled, settings.Opacity));

        Tap(editor, "SaveEdit");
        ((IDoubleTapGestureListener)Layer(editor)!).OnDoubleTap(new TapEventArgs(Actual(editor, text.Box).Center, 2));
        Assert.True(text.Content.IsVisible && text.Content.IsFocused);
        text.Content.Text = "Hello";
        // Selecting another annotation ends the text edit and commits the entry's "Hello" to the
        // text.
        editor.SelectAnnotation(rectangle.AnnotationId);
        Assert.Equal("Hello", text.Text);
        // The selected rectangle moves to the end of the list, which is drawn last, in front.
        editor.BringToFront();
        Assert.Equal(new[] { AnnotationShape.Text, AnnotationShape.Rectangle }, Annotations(editor).Select(view => view.AnnotationShape));
        // SendToBack and DeleteAnnotation act on the rectangle, which is still selected, so only
        // the text is left.
        editor.SendToBack();
        editor.DeleteAnnotation();
        Assert.Equal(new[] { text }, Annotations(editor));
        editor.ClearAnnotations();
        Assert.Empty(Annotations(editor));
    }

    [Fact]
    public void UndoesAndRedoesEachKindOfEditInOrder_ResetGoesBackToTheSource()
    {
        SfImageEditor editor = Show();
        // Five entries are recorded here: the circle, the text, the bring-to-front, the delete and
        // the crop.
        editor.AddShape(AnnotationShape.Circle);
        editor.AddText("Hi");
        editor.SaveEdit();
        // Annotations[0] is the circle; bringing it to front makes the order Text Circle.
        editor.SelectAnnotation(Annotations(editor)[0].AnnotationId);
        editor.BringToFront();
        editor.SaveEdit();
        // Annotations[1] is now the circle, so the circle is deleted.
        editor.SelectAnnotation(Annotations(editor)[1].AnnotationId);
        editor.DeleteAnnotation();
        editor.Crop(ImageCropType.Square);
        editor.SaveEdit();
        Host.Run();
        Assert.Equal((5, 0), editor.UndoRedoCount);

        // A state is the image width followed by the annotation kinds in order. For example, "120:
        // Text Circle".
        string State() => $"{Image(editor)!.PixelSize.Width}: {string.Join(" ", Annotations(editor).Select(view => view.AnnotationShape))}";
        var states = new List<string> { State() };
        for (int step = 0; step < 5; step++)
        {
            Tap(editor, "Undo");
            states.Add(State());
        }

        // Each undo peels off one entry in reverse order. The crop's 80-wide picture goes first,
        // then the delete, the order change, the text and the circle.
        Assert.Equal(new[] { "80: ", "120: Text", "120: Text Circle", "120: Circle Text", "120: Circle", "120: " }, states);
        Tap(editor, "Redo");
        Tap(editor, "Redo");
        // Two redos bring back the circle and the text: two undo entries and three redo entries.
        Assert.Equal(("120: Circle Text", (2, 3)), (State(), editor.UndoRedoCount));
        editor.AddShape(AnnotationShape.Line);
        // A new edit empties the redo list.
        editor.SaveEdit();
        Assert.Equal((3, 0), editor.UndoRedoCount);

        // Reset returns to the source with no annotations and no history.
        Tap(editor, "Reset");
        Assert.Equal(("120: ", (0, 0)), (State(), editor.UndoRedoCount));
    }

    [Fact]
    public void ZoomsFromTheHeader_NotWhileAnAnnotationIsEdited()
    {
        SfImageEditor editor = Show();
        // At the starting zoom of 1, ZoomOut is disabled.
        Assert.False(Item(editor, "ZoomOut")!.IsEnabled);
        Tap(editor, "ZoomIn");
        Tap(editor, "ZoomIn");
        // Each tap moves the zoom by 0.5: 1 to 1.5 to 2 and back to 1.5. The image layout's scale
        // follows the zoom.
        Tap(editor, "ZoomOut");
        Assert.Equal((1.5, 1.5, true, true), (editor.CurrentZoom, editor.ImageLayout.Scale, Item(editor, "ZoomOut")!.IsEnabled, Item(editor, "Reset")!.IsEnabled));
        editor.AddShape(AnnotationShape.Rectangle);
        // While an annotation is being edited the zoom items are not shown, and ZoomTo leaves the
        // zoom at 1.5.
        Assert.Null(Item(editor, "ZoomIn"));
        ((IToolbarActions)editor).ZoomTo(3);
        Assert.Equal(1.5, editor.CurrentZoom);
        editor.SaveEdit();
        // With a maximum of 2.5, two taps go from 1.5 to 2.5 and ZoomIn is then disabled.
        editor.MaximumZoomLevel = 2.5;
        Tap(editor, "ZoomIn");
        Tap(editor, "ZoomIn");
        Assert.Equal((2.5, false), (editor.CurrentZoom, Item(editor, "ZoomIn")!.IsEnabled));
    }

    [Fact]
    public void BrowseOpensThePickedPicture_ACancelledPickKeepsTheImage()
    {
        SfImageEditor editor = Show();
        // A null picked photo acts as a cancelled pick, and the 120 x 80 image stays.
        MediaPicker.PickedPhoto = null;
        Tap(editor, "Browse");
        Assert.Equal(new Size(120, 80), Image(editor)!.PixelSize);
        MediaPicker.PickedPhoto = Picture(40, 30);
        Tap(editor, "Browse");
        Assert.Equal(new Size(40, 30), Image(editor)!.PixelSize);
    }

    [Fact]
    public void SavedAnnotationsLoadOntoANewEditorWithTheirPlacesAndSettings_AndUndoRemovesThem()
    {
        SfImageEditor editor = Show();
        editor.AddShape(AnnotationShape.Polygon, new ImageEditorShapeSettings { Color = Colors.Green, StrokeThickness = 5, IsFilled = true, Opacity = 0.5 });
        editor.AddText("Hi", new ImageEditorTextSettings { TextAlignment = TextAlignment.End, Background = Colors.Yellow });
        editor.AddShape(AnnotationShape.Pen);
        // The pen stroke needs a drag to get points that can be saved and compared.
        Drag(Layer(editor)!, new Point(10, 10), new Point(20, 30), new Point(40, 20));
        editor.SaveEdit();
        var stream = new MemoryStream();
        editor.SaveAnnotations(stream);

        SfImageEditor loaded = Show();
        loaded.LoadAnnotations(stream);
        stream.Dispose();
        Host.Run();
        // Each description joins every setting that must survive the round trip, including boxes
        // and pen points.
        string Describe(AnnotationView view) => view switch
        {
            TextView text => $"{text.Text} {((ImageEditorTextSettings)text.Settings).TextAlignment} {((SolidColorBrush)((ImageEditorTextSettings)text.Settings).Background).Color.ToArgbHex()} {text.Box}",
            ShapeView shape => $"{shape.AnnotationShape} {((ImageEditorShapeSettings)shape.Settings).Color.ToArgbHex()} {((ImageEditorShapeSettings)shape.Settings).StrokeThickness} {((ImageEditorShapeSettings)shape.Settings).IsFilled} {shape.Settings.Opacity} {shape.Box} {string.Join(";", shape.ActualPoints.SelectMany(points => points))}",
            _ => string.Empty,
        };
        Assert.Equal(Annotations(editor).Select(Describe), Annotations(loaded).Select(Describe));
        // Loading the annotations counts as a single undo entry, so one undo removes all of them.
        Assert.Equal(1, loaded.UndoRedoCount.Undo);
        loaded.Undo();
        Host.Run();
        Assert.Empty(Annotations(loaded));
    }

    [Fact]
    public void BuildsTheDefaultOrCustomToolbars_AndTakesSettingsLive()
    {
        SfImageEditor editor = Show();
        // The names of the shown items are joined in order, header items first.
        Assert.Equal("Browse Undo Redo ZoomOut ZoomIn Reset Save Crop Shape Text Pen Effects", string.Join(" ", ShownItems(editor)));
        editor.ToolbarSettings.IconColor = Colors.Red;
        // The crop types are flags, so Circle and Ratio together show the circle followed by the
        // ratios.
        editor.ToolbarSettings.CropTypes = ImageCropType.Circle | ImageCropType.Ratio;
        Host.Run();
        Tap(editor, "Crop");
        // Skip(7) passes over the first seven shown items before comparing the crop items.
        Assert.Equal("circle 3:1 3:2 4:3 5:4 7:5 16:9 Rotate FlipHorizontal FlipVertical", string.Join(" ", ShownItems(editor).Skip(7)));
        Assert.Equal(Colors.Red, ((IconToolBarItem)Item(editor, "Browse")!.View!).IconColor);

        editor.Toolbars = new List<ImageEditorToolbar>
        {
            new ImageEditorToolbar
            {
                // One vertical toolbar at the end replaces the default ones. Its bounds are
                // expected to run the full height at x = 544, the last 56 pixels of the 600-wide
                // window.
                Orientation = ToolbarOrientation.Vertical,
                Position = ToolbarPosition.End,
                ToolbarItems = new List<IImageEditorToolbarItem> { new ImageEditorToolbarGroupItem { Items = new List<ImageEditorToolbarItem> { new ImageEditorToolbarItem { Name = "Rotate" }, new ImageEditorToolbarItem { Name = "Undo", IsEnabled = false } } } },
            },
        };
        Host.Run();
        // The disabled Undo is still shown.
        Assert.Equal((new Rect(544, 0, 56, 500), "Rotate Undo"), (editor.ToolbarLayouts.Single().Bounds, string.Join(" ", ShownItems(editor))));
        // The expected image bounds account for the vertical toolbar, so the image is no longer at
        // x = 240.
        Assert.Equal(new Rect(211.725, 210, 120, 80), editor.ImageLayout.Bounds, new RectComparer());
        Tap(editor, "Rotate");
        Assert.Equal(90, Image(editor)!.Rotation);
    }

    [Fact]
    public void ToolbarItemSelectedCancelsATap_HoverShowsATooltip_TabAndEnterTapItems_RightToLeftMirrors()
    {
        SfImageEditor editor = Show();
        // Cancelling the Pen selection stops the tap, so no annotation layer is opened.
        editor.ToolbarItemSelected += (s, e) => e.Cancel = e.ToolbarItem?.Name == "Pen";
        Tap(editor, "Pen");
        Assert.Null(Layer(editor));
        Point(editor, "Crop", PointerActions.Entered);
        Assert.Equal(("Crop", true, true), (((Label)editor.Tooltip.Content!).Text, editor.Tooltip.IsVisible, ((IconToolBarItem)Item(editor, "Crop")!.View!).IsHover));
        // The tooltip must not reach below the Crop item in the bottom toolbar.
        Assert.True(editor.Tooltip.TooltipRect.Bottom <= Item(editor, "Crop")!.View!.Height + editor.ToolbarLayouts[1].Y);
        Point(editor, "Crop", PointerActions.Pressed);
        Assert.True(((IconToolBarItem)Item(editor, "Crop")!.View!).IsPressed);

        Key(editor, KeyboardKey.Tab);
        Key(editor, KeyboardKey.Tab);
        Assert.Equal("ZoomIn", Icons(editor).Single(icon => icon.HasKeyboardFocus).Name);
        // The third argument makes it a backward Tab, and Enter taps the focused item, which is
        // expected to be Browse.
        Key(editor, KeyboardKey.Tab, true);
        Key(editor, KeyboardKey.Enter);
        Assert.Equal("Browse", Icons(editor).Single(icon => icon.HasKeyboardFocus).Name);

        editor.FlowDirection = FlowDirection.RightToLeft;
        // Rebuilding the toolbars after the direction change lays them out mirrored, so Crop sits
        // to the right of Effects.
        editor.Toolbars = ToolbarHelper.InitializeToolbarItems();
        Host.Run();
        Assert.True(Item(editor, "Crop")!.DefaultView!.X > Item(editor, "Effects")!.DefaultView!.X);
    }

    /// <summary>Compares rectangles and numbers to a thousandth.</summary>
    private sealed class RectComparer : IEqualityComparer<Rect>, IEqualityComparer<(double, double, double)>
    {
        /// <summary>
        /// Each edge is compared to a thousandth, which absorbs the rounding of fractional boxes
        /// scaled back to pixels.
        /// </summary>
        public bool Equals(Rect x, Rect y) => Math.Abs(x.X - y.X) < 1e-3 && Math.Abs(x.Y - y.Y) < 1e-3 && Math.Abs(x.Width - y.Width) < 1e-3 && Math.Abs(x.Height - y.Height) < 1e-3;

        /// <summary>
        /// The triple is compared as a rectangle with its three numbers in X, Y and Width and a
        /// height of 0.
        /// </summary>
        public bool Equals((double, double, double) x, (double, double, double) y) => this.Equals(new Rect(x.Item1, x.Item2, x.Item3, 0), new Rect(y.Item1, y.Item2, y.Item3, 0));

        /// <summary>
        /// A constant hash sends every comparison to Equals, which a tolerance needs, since nearly
        /// equal values would otherwise hash apart.
        /// </summary>
        public int GetHashCode(Rect obj) => 0;

        public int GetHashCode((double, double, double) obj) => 0;
    }

    /// <summary>
    /// A square on 120 x 80 is 80 x 80 at (20, 0). Original and Ellipse take the whole picture.
    /// </summary>
    [Theory]
    [InlineData(ImageCropType.Square, 0, 0, 80, 80)]
    [InlineData(ImageCropType.Original, 0, 0, 120, 80)]
    [InlineData(ImageCropType.Ellipse, 0, 0, 120, 80)]
    public void CropSelectionIsTheLargestCentredOfItsRatio_AndKeepsTheRatioWhenResized(ImageCropType type, double ratioX, double ratioY, double width, double height)
    {
        SfImageEditor editor = Show();
        editor.Crop(type, new Point(ratioX, ratioY));
        Rect selection = editor.CropSelection!.Value;
        Assert.Equal(new Rect((120 - width) / 2, (80 - height) / 2, width, height), selection, new RectComparer());
        Point offset = new Point(editor.ImageLayout.X, editor.ImageLayout.Y);
        // The drag starts at the selection's bottom-right corner in window coordinates and moves
        // 20 left and 2 up.
        Point end = new Point(offset.X + selection.Right - 20, offset.Y + selection.Bottom - 2);
        Drag(editor, new Point(offset.X + selection.Right, offset.Y + selection.Bottom), end, end);
        Rect resized = editor.CropSelection!.Value;
        // After the drag the selection keeps its position and is 20 narrower.
        Assert.Equal((selection.X, selection.Y, width - 20), (resized.X, resized.Y, resized.Width), new RectComparer());
        // Ratio types scale the height with the width: a square gives 60 and Original gives 100 /
        // 120 * 80 = 66.667. An ellipse keeps no ratio and simply loses 2 rows, 80 - 2 = 78.
        Assert.Equal(type == ImageCropType.Ellipse ? 78 : (width - 20) / width * height, resized.Height, 6);
    }

    [Fact]
    public void CropSelectionOfARatioFitsTheImage_AndMovesWithinIt()
    {
        SfImageEditor editor = Show();
        editor.Crop(cropRatio: new Point(16, 9));
        // A 16:9 ratio keeps the full width, 120 * 9 / 16 = 67.5 high, centred at (80 - 67.5) / 2
        // = 6.25.
        Assert.Equal(new Rect(0, 6.25, 120, 67.5), editor.CropSelection);
        Point centre = new Point(editor.ImageLayout.X + 60, editor.ImageLayout.Y + 40);
        // A drag of (-30, 30) from the centre moves the selection. X stays 0 because the selection
        // is already full width, and Y stops at 80 - 67.5 = 12.5.
        Drag(editor, centre, new Point(centre.X - 10, centre.Y + 5), new Point(centre.X - 30, centre.Y + 30), new Point(centre.X - 30, centre.Y + 30));
        Assert.Equal(new Rect(0, 12.5, 120, 67.5), editor.CropSelection);

        editor.Crop(ImageCropType.Square);
        Point wide = new Point(editor.ImageLayout.X + 120, editor.ImageLayout.Y + 80);
        // The square is already as tall as the picture, so dragging its corner to the right cannot
        // grow it and it stays at (20, 0, 80, 80).
        Drag(editor, new Point(editor.ImageLayout.X + 100, editor.ImageLayout.Y + 80), wide, wide);
        Assert.Equal(new Rect(20, 0, 80, 80), editor.CropSelection!.Value, new RectComparer());
    }

    [Theory]
    [InlineData(ImageEffect.Brightness, 0.5, 100, 50, 0, 255, 164, 114, 64, 255)]
    [InlineData(ImageEffect.Brightness, -1, 200, 50, 0, 255, 72, 0, 0, 255)]
    [InlineData(ImageEffect.Contrast, 1, 200, 50, 128, 255, 255, 0, 128, 255)]
    [InlineData(ImageEffect.Contrast, -1, 200, 50, 0, 255, 128, 128, 128, 255)]
    [InlineData(ImageEffect.Saturation, -1, 255, 0, 0, 255, 54, 54, 54, 255)]
    [InlineData(ImageEffect.Hue, 0, 200, 50, 0, 255, 200, 50, 0, 255)]
    [InlineData(ImageEffect.Exposure, 1, 100, 50, 200, 255, 200, 100, 255, 255)]
    [InlineData(ImageEffect.Exposure, -1, 100, 50, 200, 255, 50, 25, 100, 255)]
    [InlineData(ImageEffect.Opacity, 0.5, 100, 50, 200, 200, 100, 50, 200, 100)]
    public void ColorEffectsChangeEachComponentByTheirFormula_ClampedToTheRange(ImageEffect effect, double value, byte r, byte g, byte b, byte a, byte er, byte eg, byte eb, byte ea)
    {
        Assert.Equal(new SKColor(er, eg, eb, ea), ImageEditorHelper.ApplyColorEffect(new SKColor(r, g, b, a), effect, value));
    }

    [Fact]
    public void HueTurnsColoursRoundKeepingTheirBrightness_BlurAndSharpenWorkOnNeighbours()
    {
        // A hue turn of 1 changes the order of the components but should keep the brightness of
        // 0.299 * 150 + 0.587 * 100 + 0.114 * 80 = 112.67.
        SKColor turned = ImageEditorHelper.ApplyColorEffect(new SKColor(150, 100, 80), ImageEffect.Hue, 1);
        Assert.True(turned.Blue > turned.Green && turned.Green > turned.Red);
        Assert.InRange((0.299 * turned.Red) + (0.587 * turned.Green) + (0.114 * turned.Blue), 111, 114);

        // A black and white edge at x = 100 of a 200 x 20 picture: blur 0.5 has a deviation of 1 pixel.
        using var edge = new SKBitmap(200, 20);
        for (int x = 0; x < 200; x++)
        {
            for (int y = 0; y < 20; y++)
            {
                // The left half is black and the right half white, so the edge lies between x = 99
                // and x = 100.
                edge.SetPixel(x, y, x < 100 ? SKColors.Black : SKColors.White);
            }
        }

        using SKBitmap blurred = ImageEditorHelper.ApplyEffects(edge, new Dictionary<ImageEffect, double> { [ImageEffect.Blur] = 0.5 });
        using SKBitmap sharpened = ImageEditorHelper.ApplyEffects(blurred, new Dictionary<ImageEffect, double> { [ImageEffect.Sharpen] = 1 });
        // Blur mixes in neighbours, so the last black column turns grey.
        Assert.InRange((int)blurred.GetPixel(99, 10).Red, 30, 225);
        // Ten pixels away from the edge, the blur leaves pure black and white.
        Assert.Equal((SKColors.Black, SKColors.White), (blurred.GetPixel(90, 10), blurred.GetPixel(110, 10)));
        // Sharpen pushes the two sides of the edge apart again: darker on the left, lighter on the
        // right.
        Assert.True(sharpened.GetPixel(99, 10).Red < blurred.GetPixel(99, 10).Red && sharpened.GetPixel(100, 10).Red > blurred.GetPixel(100, 10).Red);
    }
}
