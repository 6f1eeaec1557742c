using Syncfusion.Maui.Core.Annotations;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.PdfViewer;
using static Example.PdfFormsSample;

namespace Tests
{
    /// <summary>The annotation jobs of SfPdfViewer and their rules, through the viewer shown as a host shows it, with input fed to the page's annotation layer and the scroll view.</summary>
    public partial class SfPdfViewerTests
    {
        #region Annotation jobs

        /// <summary>An annotation added by code shows on its page and raises the added, selected, edited, deselected and removed events.</summary>
        [Fact]
        public void Annotations_AddedSelectedEditedRemovedByCode_RaiseTheirEvents() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400, 400)));
            List<string> events = new List<string>();
            this.viewer.AnnotationAdded += (s, e) => events.Add("added");
            this.viewer.AnnotationSelected += (s, e) => events.Add("selected");
            this.viewer.AnnotationEdited += (s, e) => events.Add("edited");
            this.viewer.AnnotationDeselected += (s, e) => events.Add("deselected");
            this.viewer.AnnotationRemoved += (s, e) => events.Add("removed");
            var square = new SquareAnnotation(new RectF(20, 20, 100, 60), 1);

            this.viewer.AddAnnotation(square);
            Host.Run();
            bool shown = this.Views(1).OfType<SquareAnnotationView>().Any();
            this.viewer.SelectAnnotation(square);
            square.Color = Colors.Blue;
            this.viewer.DeselectAnnotation(square);
            this.viewer.RemoveAllAnnotationsCommand.Execute(null);

            Assert.True(shown);
            Assert.Equal(new[] { "added", "selected", "edited", "deselected", "removed" }, events);
            Assert.Empty(this.viewer.Annotations);
        });

        /// <summary>A polyline given fewer points and a polygon given more, within the same bounds, show their new points.</summary>
        [Fact]
        public void PolylineAndPolygon_PointsReplaced_ShowTheNewPoints() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400, 400)));
            var polyline = new PolylineAnnotation(new List<PointF> { new(70, 100), new(90, 140), new(110, 100) }, 1);
            var polygon = new PolygonAnnotation(new List<PointF> { new(10, 100), new(60, 100), new(35, 140) }, 1);
            this.viewer.AddAnnotation(polyline);
            this.viewer.AddAnnotation(polygon);
            List<ShapeDrawableView> views = this.Views(1).OfType<ShapeDrawableView>().ToList();

            polyline.Points = new List<PointF> { new(70, 100), new(110, 140) };
            polygon.Points = new List<PointF> { new(10, 100), new(60, 100), new(60, 140), new(10, 140) };

            Assert.Equal(new[] { 2, 4 }, views.Select(view => view.PolylinePoints?.Count ?? 0).Order());
        });

        /// <summary>A drag in the square mode draws a square over the dragged span, with the square settings.</summary>
        [Fact]
        public void AnnotationMode_Square_DrawsTheDraggedSquare() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400)));
            this.viewer.AnnotationSettings.Square.Color = Colors.Green;

            this.Draw(AnnotationMode.Square, PointerDeviceType.Touch, new PointF(20, 30), new PointF(120, 90));

            SquareAnnotation square = Assert.IsType<SquareAnnotation>(Assert.Single(this.viewer.Annotations));
            Assert.Equal(new RectF(20, 30, 100, 60), square.Bounds);
            Assert.Equal(Colors.Green, square.Color);
        });

        /// <summary>The strokes of an ink session make one ink, added when the session ends; in stylus mode a finger draws nothing.</summary>
        [Fact]
        public void Ink_StrokesOfASessionMakeOneInk_StylusModeIgnoresFingers() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400)));
            int added = 0;
            this.viewer.AnnotationAdded += (s, e) => added++;

            this.Draw(AnnotationMode.Ink, PointerDeviceType.Touch, new PointF(20, 20), new PointF(60, 40));
            this.Draw(AnnotationMode.Ink, PointerDeviceType.Touch, new PointF(20, 60), new PointF(60, 80));
            int addedInSession = added;
            this.viewer.AnnotationMode = AnnotationMode.None;
            this.viewer.AnnotationSettings.Ink.TouchScreenInputMode = TouchScreenInputMode.Stylus;
            this.Draw(AnnotationMode.Ink, PointerDeviceType.Touch, new PointF(100, 20), new PointF(140, 40));

            InkAnnotation ink = Assert.IsType<InkAnnotation>(Assert.Single(this.viewer.Annotations));
            Assert.Equal(0, addedInSession);
            Assert.Equal(1, added);
            Assert.Equal(2, ink.PointsCollection.Count);
        });

        /// <summary>The eraser takes the ink points under it out; erasing every point removes the ink, and undo brings the points back.</summary>
        [Fact]
        public void InkEraser_ErasesThePointsUnderIt() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400)));
            var ink = new InkAnnotation(new List<List<float>> { new List<float> { 20, 50, 40, 50, 60, 50, 80, 50, 100, 50 } }, 1);
            this.viewer.AddAnnotation(ink);
            this.viewer.AnnotationSettings.InkEraser.Thickness = 10;

            this.Erase(new PointF(60, 50));
            List<List<float>> erased = ink.PointsCollection;
            this.viewer.UndoCommand.Execute(null);

            Assert.Equal(new[] { new List<float> { 20, 50, 40, 50 }, new List<float> { 80, 50, 100, 50 } }, erased);
            Assert.Equal(5, ink.PointsCollection.Single().Count / 2);
        });

        /// <summary>Erasing the end of an ink leaves the other points where they stood when the eraser is put away, also in the document saved after.</summary>
        [Fact]
        public void InkEraser_EndOfAnInk_KeepsThePointsLeftWhereTheyStood() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400)));
            var ink = new InkAnnotation(new List<List<float>> { new List<float> { 20, 50, 60, 70, 100, 90 } }, 1);
            this.viewer.AddAnnotation(ink);
            this.viewer.AnnotationSettings.InkEraser.Thickness = 10;

            this.Erase(new PointF(20, 50));
            this.viewer.AnnotationMode = AnnotationMode.None;
            Host.Run();
            MemoryStream saved = new MemoryStream();
            this.viewer.SaveDocument(saved);
            List<float> shown = ink.PointsCollection.Single();
            this.Load(() => this.viewer.LoadDocument(new MemoryStream(saved.ToArray())));
            RunUntil(() => this.viewer.Annotations.Count == 1);

            Assert.Equal(new float[] { 60, 70, 100, 90 }, shown);
            Assert.Equal(new double[] { 60, 70, 100, 90 }, this.viewer.Annotations.OfType<InkAnnotation>().Single().PointsCollection.Single().Select(value => Math.Round(value, 1)));
        });

        /// <summary>Zooming in and back keeps an ink's points where they stand; a resize by its handles, zoomed in, moves them into the new bounds and draws them there at every zoom.</summary>
        [Fact]
        public void Ink_ZoomedAndBack_KeepsItsPoints_AResizeMovesThem() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400)));
            var ink = new InkAnnotation(new List<List<float>> { new List<float> { 20, 50, 60, 70, 100, 90 } }, 1);
            this.viewer.AddAnnotation(ink);
            this.Container(1);

            foreach (double zoom in new[] { 2d, 1d, 2d })
            {
                this.viewer.ZoomFactor = zoom;
                Host.Run();
            }

            List<float> zoomed = ink.PointsCollection.Single().ToList();
            this.TapLayer(new PointF(60, 70));
            InteractiveGraphicsView view = this.Views(1).Single();
            Rect shown = this.Container(1).GetAnnotationBounds(view);
            PointF corner = InteractiveGraphicsView.GetHandlePoints(new RectF((float)shown.X + InteractiveGraphicsView.HandleRadius, (float)shown.Y + InteractiveGraphicsView.HandleRadius, (float)shown.Width - (2 * InteractiveGraphicsView.HandleRadius), (float)shown.Height - (2 * InteractiveGraphicsView.HandleRadius)))[4];
            corner = new PointF(corner.X / (float)AnnotationConstants.PageSizeMultiplier, corner.Y / (float)AnnotationConstants.PageSizeMultiplier);
            this.DragLayer(corner, new PointF(corner.X + 80, corner.Y + 40));
            string drawn = DrawnSize(view);
            this.viewer.ZoomFactor = 1;
            Host.Run();

            Assert.Equal(new float[] { 20, 50, 60, 70, 100, 90 }, zoomed);
            Assert.Equal(new double[] { 21, 51, 100, 90, 179, 129 }, ink.PointsCollection.Single().Select(value => Math.Round(value)));
            Assert.Equal(new[] { "158 x 78", "158 x 78" }, new[] { drawn, DrawnSize(view) });
        });

        /// <summary>An ink draws at its own size on the page at every zoom, whether it was added at zoom 1 or drawn zoomed in.</summary>
        [Fact]
        public void Ink_DrawsAtItsOwnSizeOnThePageAtEveryZoom() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400)));
            this.viewer.AddAnnotation(new InkAnnotation(new List<List<float>> { new List<float> { 20, 50, 60, 90, 100, 50, 140, 90 } }, 1));
            this.Container(1);
            this.viewer.ZoomFactor = 2;
            Host.Run();
            this.Draw(AnnotationMode.Ink, PointerDeviceType.Touch, new PointF(100, 300), new PointF(300, 400));
            this.viewer.AnnotationMode = AnnotationMode.None;
            List<string> sizes = new List<string>();
            foreach (double zoom in new[] { 2d, 1d, 4d })
            {
                this.viewer.ZoomFactor = zoom;
                Host.Run();
                sizes.AddRange(this.Views(1).Select(DrawnSize));
            }

            Assert.Equal(new[] { "120 x 40", "200 x 100", "120 x 40", "200 x 100", "120 x 40", "200 x 100" }, sizes);
        });

        /// <summary>A tap in the free text mode adds free text whose editor takes the typed text.</summary>
        [Fact]
        public void FreeText_TappedAndTyped_HoldsTheText() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400)));
            this.viewer.AnnotationMode = AnnotationMode.FreeText;

            this.TapScrollView(new PointF(30, 40));
            Editor editor = FindAll<Editor>(this.Container(1)).Single();
            Submit(editor, "Hello");
            Host.Run();

            FreeTextAnnotation freeText = Assert.IsType<FreeTextAnnotation>(Assert.Single(this.viewer.Annotations));
            Assert.Equal("Hello", freeText.Text);
            Assert.Equal(new PointF(30, 40), freeText.Bounds.Location);
            Assert.Equal(AnnotationMode.None, this.viewer.AnnotationMode);
        });

        /// <summary>A tap in the sticky note mode adds a note and opens its dialog; Save keeps the typed text and raises the modal view events.</summary>
        [Fact]
        public void StickyNote_TappedTypedSaved_KeepsTheText() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400)));
            List<string> modal = new List<string>();
            this.viewer.StickyNoteModalViewAppearing += (s, e) => modal.Add("appearing");
            this.viewer.StickyNoteModalViewDisappearing += (s, e) => modal.Add("disappearing");
            this.viewer.AnnotationMode = AnnotationMode.StickyNote;

            this.TapScrollView(new PointF(200, 100));
            bool opened = this.viewer.StickyNoteDialog!.IsOpen;
            this.viewer.StickyNoteDialog.StickyNoteEditor!.Text = "Check";
            this.viewer.StickyNoteDialog.SaveButton!.SendClicked();

            StickyNoteAnnotation note = Assert.IsType<StickyNoteAnnotation>(Assert.Single(this.viewer.Annotations));
            Assert.True(opened);
            Assert.Equal("Check", note.Text);
            Assert.False(this.viewer.StickyNoteDialog.IsOpen);
            Assert.Equal(new[] { "appearing", "disappearing" }, modal);
        });

        /// <summary>A standard stamp picked from the desktop stamp list is placed centred on the next tap.</summary>
        [Fact]
        public void Stamp_PickedFromTheStampList_IsPlacedAtTheTap() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400)));

            Tap(this.viewer.Toolbars.GetByName("PrimaryToolbar")!, "Annotations");
            Tap(this.viewer.Toolbars.GetByName("AnnotationsToolbar")!, "Stamps");
            Tap(this.viewer.StampContextMenu!, "Standard Stamps");
            FindAll<Syncfusion.Maui.ListView.SfListView>(this.viewer.StandardStampListView!).Single().OnTap(new TapEventArgs(new Point(10, 60), 1));
            this.TapScrollView(new PointF(150, 200));

            StampAnnotation stamp = Assert.IsType<StampAnnotation>(Assert.Single(this.viewer.Annotations));
            Assert.Equal(StampType.AsIs, stamp.StampType);
            Assert.Equal(new PointF(150, 200), stamp.Bounds.Center);
        }, 800);

        /// <summary>A drag moves the selected annotation and a drag of its corner handle resizes it; both can be undone.</summary>
        [Fact]
        public void SelectedAnnotation_DraggedAndResized_TakesTheNewBounds() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400)));
            var square = new SquareAnnotation(new RectF(20, 20, 100, 60), 1);
            this.viewer.AddAnnotation(square);

            this.TapLayer(new PointF(70, 50));
            this.DragLayer(new PointF(70, 50), new PointF(100, 70));
            RectF moved = square.Bounds;
            InteractiveGraphicsView view = this.Views(1).Single();
            PointF corner = InteractiveGraphicsView.GetHandlePoints(new RectF((float)view.X + InteractiveGraphicsView.HandleRadius, (float)view.Y + InteractiveGraphicsView.HandleRadius, (float)view.Width - (2 * InteractiveGraphicsView.HandleRadius), (float)view.Height - (2 * InteractiveGraphicsView.HandleRadius)))[4];
            corner = new PointF(corner.X / (float)AnnotationConstants.PageSizeMultiplier, corner.Y / (float)AnnotationConstants.PageSizeMultiplier);
            this.DragLayer(corner, new PointF(corner.X + 40, corner.Y + 20));
            RectF resized = square.Bounds;
            this.viewer.UndoCommand.Execute(null);

            Assert.Equal(new RectF(50, 40, 100, 60), moved);
            Assert.Equal(new RectF(50, 40, 140, 80), resized);
            Assert.Equal(moved, square.Bounds);
        });

        /// <summary>Undo takes the changes back last first, redo makes them again; a new change drops what could be redone.</summary>
        [Fact]
        public void UndoRedo_TakeChangesBackLastFirst() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400)));
            var circle = new CircleAnnotation(new RectF(20, 20, 60, 60), 1);
            this.viewer.AddAnnotation(circle);
            circle.Color = Colors.Green;
            circle.BorderWidth = 5;

            this.Key(KeyboardKey.Z);
            (Color, float) afterOne = (circle.Color, circle.BorderWidth);
            this.Key(KeyboardKey.Z);
            (Color, float) afterTwo = (circle.Color, circle.BorderWidth);
            this.Key(KeyboardKey.Z);
            bool removed = !this.viewer.Annotations.Contains(circle);
            this.viewer.RedoCommand.Execute(null);
            this.viewer.RedoCommand.Execute(null);
            circle.Opacity = 0.5f;

            Assert.Equal((Colors.Green, 1f), afterOne);
            Assert.Equal((Colors.Red, 1f), afterTwo);
            Assert.True(removed);
            Assert.Contains(circle, this.viewer.Annotations);
            Assert.Equal(Colors.Green, circle.Color);
            Assert.False(this.viewer.RedoCommand.CanExecute(null));
        });

        /// <summary>The annotations exported as XFDF or JSON and imported into another document come back of the same kinds, places, points and colours.</summary>
        [Theory]
        [InlineData(AnnotationDataFormat.XFdf)]
        [InlineData(AnnotationDataFormat.Json)]
        public void ExportImport_GiveBackTheAnnotations(AnnotationDataFormat format) => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400, 400)));
            List<Annotation> annotations = SampleAnnotations();
            annotations.ForEach(this.viewer.AddAnnotation);
            MemoryStream data = new MemoryStream();
            this.viewer.ExportAnnotations(data, format);

            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400, 400)));
            Task import = this.viewer.ImportAnnotationsAsync(new MemoryStream(data.ToArray()), format);
            RunUntil(() => import.IsCompleted && this.viewer.Annotations.Count == annotations.Count);

            Assert.Equal(annotations.Select(Summary), this.viewer.Annotations.Select(Summary));
        });

        /// <summary>A saved document read again holds the viewer's annotations, without the removed one.</summary>
        [Fact]
        public void SaveDocument_ReloadedFile_HoldsTheAnnotations() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400, 400)));
            List<Annotation> annotations = SampleAnnotations();
            annotations.ForEach(this.viewer.AddAnnotation);
            MemoryStream first = new MemoryStream();
            this.viewer.SaveDocument(first);
            this.Load(() => this.viewer.LoadDocument(new MemoryStream(first.ToArray())));
            RunUntil(() => this.viewer.Annotations.Count == annotations.Count);
            this.viewer.RemoveAnnotation(this.viewer.Annotations.OfType<StickyNoteAnnotation>().Single());
            MemoryStream second = new MemoryStream();
            Task save = this.viewer.SaveDocumentAsync(second);
            RunUntil(() => save.IsCompleted);

            this.Load(() => this.viewer.LoadDocument(new MemoryStream(second.ToArray())));
            RunUntil(() => this.viewer.Annotations.Count == annotations.Count - 1);

            Assert.Equal(annotations.Where(a => a is not StickyNoteAnnotation).Select(Summary), this.viewer.Annotations.Select(Summary));
            Assert.Equal(annotations.Count(a => a.PageNumber == 1) - 1, this.Views(1).Count());
        });

        #endregion

        #region Annotation rules

        /// <summary>A tap selects the topmost annotation under it, a tap on none deselects, and a hidden one is not selected.</summary>
        [Fact]
        public void Tap_SelectsTheTopmostVisibleAnnotationUnderIt() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400)));
            var below = new SquareAnnotation(new RectF(20, 20, 100, 100), 1);
            var above = new CircleAnnotation(new RectF(60, 60, 100, 100), 1);
            var hidden = new SquareAnnotation(new RectF(200, 20, 60, 60), 1) { Hidden = true };
            new Annotation[] { below, above, hidden }.ToList().ForEach(this.viewer.AddAnnotation);

            this.TapLayer(new PointF(90, 90));
            Annotation? overlap = this.viewer.SelectedAnnotation;
            this.TapLayer(new PointF(30, 30));
            Annotation? under = this.viewer.SelectedAnnotation;
            this.TapLayer(new PointF(230, 50));

            Assert.Same(above, overlap);
            Assert.Same(below, under);
            Assert.Null(this.viewer.SelectedAnnotation);
        });

        /// <summary>A locked annotation is not moved and keeps its colour; with the settings locked nothing is removed.</summary>
        [Fact]
        public void Locked_AnnotationsAreNotEdited() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400)));
            var square = new SquareAnnotation(new RectF(20, 20, 100, 60), 1) { IsLocked = true };
            this.viewer.AddAnnotation(square);

            this.TapLayer(new PointF(70, 50));
            this.DragLayer(new PointF(70, 50), new PointF(150, 150));
            square.Color = Colors.Black;
            square.IsLocked = false;
            this.viewer.AnnotationSettings.IsLocked = true;
            this.viewer.RemoveAllAnnotations();

            Assert.Equal(new RectF(20, 20, 100, 60), square.Bounds);
            Assert.Equal(Colors.Red, square.Color);
            Assert.Single(this.viewer.Annotations);
        });

        /// <summary>A handler that cancels the custom stamp modal view keeps the create stamp dialog from showing; a later opening that it lets pass shows it.</summary>
        [Fact]
        public void ModalView_Cancelled_IsNotShown() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400)));
            bool cancel = true;
            this.viewer.CustomStampModalViewAppearing += (s, e) => e.Cancel = cancel;

            Tap(this.viewer.Toolbars.GetByName("PrimaryToolbar")!, "Annotations");
            Tap(this.viewer.Toolbars.GetByName("AnnotationsToolbar")!, "Stamps");
            Tap(this.viewer.StampContextMenu!, "Create Stamps");

            Assert.False(this.viewer.CustomStampViewDialog!.IsVisible && this.viewer.CustomStampViewDialog.Parent != null);

            // An opening that is not cancelled shows the dialog after all.
            cancel = false;
            Tap(this.viewer.Toolbars.GetByName("AnnotationsToolbar")!, "Stamps");
            Tap(this.viewer.StampContextMenu!, "Create Stamps");

            Assert.True(this.viewer.CustomStampViewDialog.IsVisible && this.viewer.CustomStampViewDialog.Parent != null);
        }, 800);

        #endregion

        #region Annotation helpers

        /// <summary>Makes an annotation of each kind the viewer saves, on pages 1 and 2.</summary>
        private static List<Annotation> SampleAnnotations()
        {
            return new List<Annotation>
            {
                new SquareAnnotation(new RectF(10, 10, 50, 40), 1) { BorderStyle = Syncfusion.Maui.PdfViewer.BorderStyle.Cloudy, FillColor = Colors.Yellow },
                new CircleAnnotation(new RectF(70, 10, 40, 40), 1) { Opacity = 0.5f },
                new LineAnnotation(new float[] { 10, 60, 110, 80 }, 1) { LineEndingStyle = LineEndingStyle.Open, BorderWidth = 3 },
                new PolygonAnnotation(new List<PointF> { new(10, 100), new(60, 100), new(35, 140) }, 1),
                new PolylineAnnotation(new List<PointF> { new(70, 100), new(90, 140), new(110, 100) }, 1) { Color = Colors.Blue },
                new InkAnnotation(new List<List<float>> { new List<float> { 10, 160, 30, 170, 50, 160 } }, 1),
                new FreeTextAnnotation("Note", 1, new RectF(10, 200, 100, 28)) { FontSize = 14, Color = Colors.Purple },
                new StickyNoteAnnotation(StickyNoteIcon.Help, "Look", 1, new Point(150, 10)),
                new StampAnnotation(StampType.Approved, 2, new PointF(20, 20)),
                new HighlightAnnotation(2, new List<RectF> { new RectF(10, 100, 120, 12), new RectF(10, 114, 80, 12) }),
            };
        }

        /// <summary>Summarises an annotation: its kind, page, bounds, colour, opacity, points and text.</summary>
        private static string Summary(Annotation annotation)
        {
            string points = annotation switch
            {
                LineAnnotation line => string.Join(",", line.Points),
                PolygonAnnotation polygon => string.Join(",", polygon.Points),
                PolylineAnnotation polyline => string.Join(",", polyline.Points),
                InkAnnotation ink => string.Join(",", ink.PointsCollection.SelectMany(s => s)),
                HighlightAnnotation highlight => string.Join(",", highlight.TextBoundsCollection),
                _ => string.Empty,
            };
            string text = annotation switch
            {
                FreeTextAnnotation freeText => $"{freeText.Text} {freeText.FontSize}",
                StickyNoteAnnotation note => $"{note.Text} {note.Icon}",
                StampAnnotation stamp => stamp.StampType.ToString(),
                SquareAnnotation square => square.BorderStyle.ToString(),
                _ => string.Empty,
            };
            RectF b = annotation.BoundingBox;
            return $"{annotation.GetType().Name} p{annotation.PageNumber} {b.X:0.#},{b.Y:0.#},{b.Width:0.#},{b.Height:0.#} {annotation.Color.ToArgbHex()} {annotation.FillColor.ToArgbHex()} {annotation.Opacity:0.##} {points} {text}";
        }

        /// <summary>Gets the annotation layer of a page.</summary>
        private AnnotationContainer Container(int pageNumber)
        {
            RunUntil(() => this.PageView(pageNumber)?.Children.OfType<AnnotationContainer>().Any() == true);
            Host.Run();
            return this.PageView(pageNumber)!.Children.OfType<AnnotationContainer>().Single();
        }

        /// <summary>Gets the annotation views of a page.</summary>
        private IEnumerable<InteractiveGraphicsView> Views(int pageNumber)
        {
            return this.Container(pageNumber).Children.OfType<InteractiveGraphicsView>();
        }

        /// <summary>Converts a point of page 1 (PDF points) into the annotation layer's units.</summary>
        private static Point Layer(PointF point)
        {
            return new Point(point.X * AnnotationConstants.PageSizeMultiplier, point.Y * AnnotationConstants.PageSizeMultiplier);
        }

        /// <summary>Gets the size on the page, in PDF points, of the strokes that an ink view draws.</summary>
        private static string DrawnSize(InteractiveGraphicsView view)
        {
            var (canvas, recorder) = RecordingCanvas.Create();
            view.Draw(canvas, new RectF(0, 0, (float)view.Width, (float)view.Height));
            RectF drawn = ((PathF)recorder.Calls.Single(call => call.Name == "DrawPath").Args[0]!).Bounds;
            return $"{Math.Round(drawn.Width * view.Scale / AnnotationConstants.PageSizeMultiplier)} x {Math.Round(drawn.Height * view.Scale / AnnotationConstants.PageSizeMultiplier)}";
        }

        /// <summary>Draws a drag through points of page 1 on the canvas of an annotation mode.</summary>
        private void Draw(AnnotationMode mode, PointerDeviceType device, PointF from, PointF to)
        {
            this.viewer.AnnotationMode = mode;
            ITouchListener canvas = this.Container(1).Children.OfType<ITouchListener>().Last();
            canvas.OnTouch(new PointerEventArgs(1, PointerActions.Pressed, device, Layer(from)));
            canvas.OnTouch(new PointerEventArgs(1, PointerActions.Moved, device, Layer(new PointF((from.X + to.X) / 2, (from.Y + to.Y) / 2))));
            canvas.OnTouch(new PointerEventArgs(1, PointerActions.Moved, device, Layer(to)));
            canvas.OnTouch(new PointerEventArgs(1, PointerActions.Released, device, Layer(to)));
            Host.Run();
        }

        /// <summary>Taps the annotation layer of page 1 at a page point.</summary>
        private void TapLayer(PointF point)
        {
            ((ITapGestureListener)this.Container(1)).OnTap(new TapEventArgs(Layer(point), 1));
            Host.Run();
        }

        /// <summary>Drags with the mouse on the annotation layer of page 1 from one page point to another.</summary>
        private void DragLayer(PointF from, PointF to)
        {
            ITouchListener layer = this.Container(1);
            layer.OnTouch(new PointerEventArgs(1, PointerActions.Pressed, PointerDeviceType.Mouse, Layer(from)));
            layer.OnTouch(new PointerEventArgs(1, PointerActions.Moved, PointerDeviceType.Mouse, Layer(to)));
            layer.OnTouch(new PointerEventArgs(1, PointerActions.Released, PointerDeviceType.Mouse, Layer(to)));
            Host.Run();
        }

        /// <summary>Taps the scroll view over a point of page 1.</summary>
        private void TapScrollView(PointF point)
        {
            Host.Run();
            Point client = this.viewer.ConvertPagePointToClientPoint(point, 1);
            this.viewer.ScrollView.GetListeners<ITapGestureListener>().Single().OnTap(new TapEventArgs(client, 1));
            Host.Run();
        }

        /// <summary>Presses and lifts the ink eraser at a point of page 1, as the viewer and its scroll view get the touch.</summary>
        private void Erase(PointF point)
        {
            this.viewer.AnnotationMode = AnnotationMode.InkEraser;
            this.Container(1);
            Point client = this.viewer.ConvertPagePointToClientPoint(point, 1);
            Point inViewer = new Point(client.X + this.viewer.ScrollView.Frame.X, client.Y + this.viewer.ToolbarGridView!.RowDefinitions[0].Height.Value + this.viewer.ToolbarGridView.RowDefinitions[1].Height.Value);
            List<ITouchListener> listeners = this.viewer.GetListeners<ITouchListener>().Concat(this.viewer.ScrollView.GetListeners<ITouchListener>()).ToList();
            listeners.ForEach(listener => listener.OnTouch(new PointerEventArgs(1, PointerActions.Pressed, inViewer)));
            listeners.ForEach(listener => listener.OnTouch(new PointerEventArgs(1, PointerActions.Moved, inViewer)));
            listeners.ForEach(listener => listener.OnTouch(new PointerEventArgs(1, PointerActions.Released, inViewer)));
            Host.Run();
        }

        #endregion
    }
}
