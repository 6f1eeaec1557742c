/*
 * Draws and hit-tests shape annotations. All geometry is kept as fractions so it scales with the
 * layer. The box holds position and size as fractions of the layer, and polygon, polyline and pen
 * points are stored as fractions of that box; ActualPoints maps them back to layer units for each
 * draw and hit test. A pen annotation starts with no box and no strokes. While it is being edited,
 * OnTouch collects a stroke in fractions of the layer, and on release AddStroke refits the box
 * around all strokes and re-expresses every point in it. TransformBox keeps the points in step
 * when the base class maps the box, and GetAnnotationDetails and ApplyCache copy the point lists
 * so the cache and the view hold separate lists.
 */
using Syncfusion.Maui.Core.Internals;
using PointerEventArgs = Syncfusion.Maui.Core.Internals.PointerEventArgs;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents a shape annotation: a rectangle, circle, line, arrow (plain or dotted, one or two heads), polygon,
    /// polyline, or a pen drawing made by touch.
    /// </summary>
    internal class ShapeView : AnnotationView
    {
        #region Fields

        /// <summary>The points of a new polygon, in fractions of its box.</summary>
        private static readonly Point[] PolygonPoints = { new Point(0.5, 0), new Point(1, 0.38), new Point(0.81, 1), new Point(0.19, 1), new Point(0, 0.38) };

        /// <summary>The points of a new polyline, in fractions of its box.</summary>
        private static readonly Point[] PolylinePoints = { new Point(0, 1), new Point(0.33, 0), new Point(0.66, 1), new Point(1, 0) };

        /// <summary>The kind of shape.</summary>
        private readonly AnnotationShape shape;

        /// <summary>The strokes of a pen drawing, or the points of a polygon or polyline, in fractions of the box.</summary>
        private List<List<Point>> points;

        /// <summary>The stroke being drawn, in fractions of the layer's size.</summary>
        private List<Point>? drawnStroke;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeView"/> class.
        /// </summary>
        /// <param name="layer">The annotation layer.</param>
        /// <param name="shape">The kind of shape.</param>
        /// <param name="settings">The settings, or null for the defaults.</param>
        /// <param name="imageEditor">The editor.</param>
        /// <param name="toolbarActions">The editor's actions.</param>
        /// <param name="cache">The state to take, or null for a new shape.</param>
        internal ShapeView(AnnotationsLayout layer, AnnotationShape shape, ImageEditorShapeSettings? settings, IImageEditor imageEditor, IToolbarActions toolbarActions, AnnotationCache? cache)
            : base(layer, imageEditor, toolbarActions, settings ?? new ImageEditorShapeSettings(), cache)
        {
            this.shape = shape;
            // Cached points win. Otherwise a new polygon gets the five-point template and a new
            // polyline the four-point zigzag, copied with ToList so edits never reach the static
            // arrays. All other shapes, pen included, start with no points.
            this.points = ClonePoints(cache?.Points) ?? (shape == AnnotationShape.Polygon ? new List<List<Point>> { PolygonPoints.ToList() } : shape == AnnotationShape.Polyline ? new List<List<Point>> { PolylinePoints.ToList() } : new List<List<Point>>());
            if (cache != null)
            {
                this.Box = cache.Bounds;
            }
            else if (this.IsLine)
            {
                // A new line has zero height, and DrawLine runs from the box's top left to its
                // bottom right, so it spans the middle third of the layer at half height, from
                // (1/3, 0.5) to (2/3, 0.5).
                this.Box = new Rect(1 / 3d, 0.5, 1 / 3d, 0);
            }
            else if (shape != AnnotationShape.Pen)
            {
                // A new rectangle, circle, polygon or polyline is a centred square a third of the
                // shorter layer side, e.g. 200 by 200 on a 900 by 600 layer. A pen gets no box
                // here; AddStroke sets it from the first stroke.
                double side = Math.Min(this.LayerSize.Width, this.LayerSize.Height) / 3;
                this.Box = this.GetCenteredBox(side, side);
            }
        }

        #endregion

        #region Properties

        /// <inheritdoc/>
        public override AnnotationShape AnnotationShape => this.shape;

        /// <summary>Gets the strokes or points in the layer's units.</summary>
        internal IEnumerable<IEnumerable<Point>> ActualPoints
        {
            get
            {
                Rect box = this.GetActualBox();
                // Maps each fraction into the actual box, e.g. box (100, 50, 200, 100) and point
                // (0.5, 0) give (200, 50). The selection is lazy, so the box is read when this
                // getter runs, not when the sequence is enumerated.
                return this.points.Select(stroke => stroke.Select(point => new Point(box.X + (point.X * box.Width), box.Y + (point.Y * box.Height))));
            }
        }

        /// <summary>Gets the settings of the shape.</summary>
        private ImageEditorShapeSettings ShapeSettings => (ImageEditorShapeSettings)this.Settings;

        /// <inheritdoc/>
        protected override ToolbarAction EditorAction => ToolbarAction.Shape;

        /// <inheritdoc/>
        protected override bool IsLine => this.shape is AnnotationShape.Line or AnnotationShape.Arrow or AnnotationShape.DoubleArrow or AnnotationShape.Dotted or AnnotationShape.DottedArrow or AnnotationShape.DottedDoubleArrow;

        /// <inheritdoc/>
        protected override bool IsEmpty => this.shape == AnnotationShape.Pen && this.points.Count == 0;

        #endregion

        #region Override methods

        /// <inheritdoc/>
        public override bool OnTouch(PointerEventArgs e)
        {
            // Only a pen being edited handles touches itself; every other case, including a
            // finished pen, goes to the base for selecting, moving and resizing.
            if (this.shape != AnnotationShape.Pen || !this.IsEditing)
            {
                return base.OnTouch(e);
            }

            // A pen drawing: each press, move and release draws a stroke.
            Size size = this.LayerSize;
            // The touch point goes through GetActualTouchPoint with the RTL flag and layer width,
            // then is divided by the layer size, because the stroke in progress is kept in layer
            // fractions until AddStroke moves it into the box.
            Point point = ImageHelper.GetActualTouchPoint(e.TouchPoint, this.ImageEditor.IsRTL, size.Width);
            Point fraction = new Point(point.X / size.Width, point.Y / size.Height);
            // A press starts a new stroke and flags unsaved drawings. A move extends it only if a
            // press came first. Any other action while a stroke is open commits it through
            // AddStroke and clears it, so a stray move or release with no stroke does nothing.
            if (e.Action == PointerActions.Pressed)
            {
                this.drawnStroke = new List<Point> { fraction };
                this.ToolbarActions.HasUnsavedDrawnAnnotations = true;
            }
            else if (e.Action == PointerActions.Moved && this.drawnStroke != null)
            {
                this.drawnStroke.Add(fraction);
            }
            else if (this.drawnStroke != null)
            {
                this.AddStroke(this.drawnStroke);
                this.drawnStroke = null;
            }

            // Redraws so the stroke in progress shows at once; DrawStrokes draws it from
            // drawnStroke.
            this.InvalidateDrawable();
            return false;
        }

        /// <inheritdoc/>
        public override bool ContainsTouchPoint(Point point)
        {
            // Hit test for the ellipse equation: the point is scaled into unit-circle coordinates
            // of the inflated box. E.g. centre (100, 100), size 200 by 100: the point (180, 100)
            // gives x = 0.8, y = 0, so 0.64 ≤ 1 and it hits.
            if (this.shape == AnnotationShape.Circle)
            {
                // Within the ellipse, or near its outline.
                Rect rect = Normalize(this.GetActualBox()).Inflate(TouchMargin, TouchMargin);
                double x = (point.X - rect.Center.X) / (rect.Width / 2);
                double y = (point.Y - rect.Center.Y) / (rect.Height / 2);
                return (x * x) + (y * y) <= 1;
            }

            // Rectangles, lines, polygons and polylines use the base test.
            if (this.shape != AnnotationShape.Pen)
            {
                return base.ContainsTouchPoint(point);
            }

            // A pen hits only within TouchMargin of a recorded point, not of the segments drawn
            // between them.
            return this.ActualPoints.SelectMany(stroke => stroke).Any(strokePoint => strokePoint.Distance(point) <= TouchMargin);
        }

        /// <inheritdoc/>
        public override AnnotationCache GetAnnotationDetails()
        {
            AnnotationCache cache = base.GetAnnotationDetails();
            // Copies the lists so later edits do not change the cached state.
            cache.Points = ClonePoints(this.points);
            return cache;
        }

        /// <inheritdoc/>
        public override void UpdateAnnotationSettingsChange(string propertyName, object value)
        {
            // Each setting is taken only when the value has the matching type; other names, or
            // mismatched values, go straight to the base.
            switch (propertyName)
            {
                case nameof(ImageEditorShapeSettings.Color) when value is Color color:
                    this.ShapeSettings.Color = color;
                    break;
                case nameof(ImageEditorShapeSettings.IsFilled) when value is bool isFilled:
                    this.ShapeSettings.IsFilled = isFilled;
                    break;
                case nameof(ImageEditorShapeSettings.StrokeThickness) when value is double thickness:
                    this.ShapeSettings.StrokeThickness = thickness;
                    break;
            }

            base.UpdateAnnotationSettingsChange(propertyName, value);
        }

        /// <inheritdoc/>
        protected override void ApplyCache(AnnotationCache cache)
        {
            // A cache without points leaves an empty list, not the default polygon or polyline
            // template.
            this.points = ClonePoints(cache.Points) ?? new List<List<Point>>();
            base.ApplyCache(cache);
        }

        /// <inheritdoc/>
        protected override void TransformBox(Func<Point, Point> transform)
        {
            // The points turn with the box: map them through the box's mapping, relative to the new box.
            Rect old = this.Box;
            // Turns the points into layer fractions through the old box and applies the mapping to
            // each. The base then maps the box, and the points are related to the new box. A
            // zero-width or zero-height box, as with a straight line, maps that coordinate to 0
            // instead of dividing by zero.
            List<List<Point>> absolute = this.points.Select(stroke => stroke.Select(point => transform(new Point(old.X + (point.X * old.Width), old.Y + (point.Y * old.Height)))).ToList()).ToList();
            base.TransformBox(transform);
            Rect box = this.Box;
            this.points = absolute.Select(stroke => stroke.Select(point => new Point(box.Width == 0 ? 0 : (point.X - box.X) / box.Width, box.Height == 0 ? 0 : (point.Y - box.Y) / box.Height)).ToList()).ToList();
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            ImageEditorShapeSettings settings = this.ShapeSettings;
            // The colour's own alpha is scaled by opacity, e.g. alpha 0.8 at opacity 0.5 draws at
            // 0.4.
            Color color = settings.Color.WithAlpha((float)(settings.Color.Alpha * settings.Opacity));
            Rect rect = this.GetActualBox();
            canvas.SaveState();
            canvas.StrokeColor = color;
            canvas.FillColor = color;
            canvas.StrokeSize = (float)settings.StrokeThickness;
            canvas.StrokeLineCap = LineCap.Round;
            canvas.StrokeLineJoin = LineJoin.Round;
            // IsFilled picks fill or outline for rectangles and circles. Of the point shapes only
            // a polygon fills. Polylines and pens are always stroked, and every line kind falls to
            // the default.
            switch (this.shape)
            {
                case AnnotationShape.Rectangle when settings.IsFilled:
                    canvas.FillRectangle(rect);
                    break;
                case AnnotationShape.Rectangle:
                    canvas.DrawRectangle(rect);
                    break;
                case AnnotationShape.Circle when settings.IsFilled:
                    canvas.FillEllipse(rect);
                    break;
                case AnnotationShape.Circle:
                    canvas.DrawEllipse(rect);
                    break;
                case AnnotationShape.Polygon:
                case AnnotationShape.Polyline:
                case AnnotationShape.Pen:
                    this.DrawStrokes(canvas, settings.IsFilled && this.shape == AnnotationShape.Polygon);
                    break;
                default:
                    this.DrawLine(canvas, rect);
                    break;
            }

            // The state is restored before the selection is drawn, so the selection does not take
            // the shape's colour, thickness or caps.
            canvas.RestoreState();
            this.DrawSelection(canvas);
        }

        #endregion

        #region Private methods

        /// <summary>Copies strokes.</summary>
        private static List<List<Point>>? ClonePoints(List<List<Point>>? strokes)
        {
            return strokes?.Select(stroke => stroke.ToList()).ToList();
        }

        /// <summary>Adds a drawn stroke (in fractions of the layer's size) and fits the box to all strokes.</summary>
        private void AddStroke(List<Point> stroke)
        {
            Rect old = this.Box;
            // Existing strokes go back to layer fractions through the current box, so the new
            // stroke can be joined to them. The box is set only after all points are combined.
            List<List<Point>> absolute = this.points.Select(existing => existing.Select(point => new Point(old.X + (point.X * old.Width), old.Y + (point.Y * old.Height))).ToList()).ToList();
            absolute.Add(stroke);
            List<Point> all = absolute.SelectMany(points => points).ToList();
            double left = all.Min(point => point.X);
            double top = all.Min(point => point.Y);
            // The new box bounds every point. E.g. a first stroke from (0.2, 0.3) to (0.4, 0.5)
            // gives box (0.2, 0.3, 0.2, 0.2) and points (0, 0) and (1, 1). A single-point stroke
            // gives a zero-size box, and its coordinates become 0.
            Rect box = new Rect(left, top, all.Max(point => point.X) - left, all.Max(point => point.Y) - top);
            this.Box = box;
            this.points = absolute.Select(points => points.Select(point => new Point(box.Width == 0 ? 0 : (point.X - box.X) / box.Width, box.Height == 0 ? 0 : (point.Y - box.Y) / box.Height)).ToList()).ToList();
            this.IsChanged = true;
        }

        /// <summary>Draws the strokes of a pen drawing, or the outline (or fill) of a polygon or polyline.</summary>
        private void DrawStrokes(ICanvas canvas, bool fill)
        {
            // Committed strokes are in box fractions, but the stroke in progress is still in layer
            // fractions, so it is scaled by the layer size instead.
            List<IEnumerable<Point>> strokes = this.ActualPoints.ToList();
            if (this.drawnStroke != null)
            {
                Size size = this.LayerSize;
                strokes.Add(this.drawnStroke.Select(point => new Point(point.X * size.Width, point.Y * size.Height)));
            }

            foreach (IEnumerable<Point> stroke in strokes)
            {
                var path = new PathF();
                foreach (Point point in stroke)
                {
                    // The first point starts the path; the rest join it with straight segments.
                    if (path.Count == 0)
                    {
                        path.MoveTo((float)point.X, (float)point.Y);
                    }
                    else
                    {
                        path.LineTo((float)point.X, (float)point.Y);
                    }
                }

                // Only a polygon is closed, so a polyline or pen stroke keeps its open ends.
                if (this.shape == AnnotationShape.Polygon)
                {
                    path.Close();
                }

                if (fill)
                {
                    canvas.FillPath(path);
                }
                else
                {
                    canvas.DrawPath(path);
                }
            }
        }

        /// <summary>Draws a line, plain or dotted, with arrow heads.</summary>
        private void DrawLine(ICanvas canvas, Rect rect)
        {
            Point start = rect.Location;
            Point end = new Point(rect.Right, rect.Bottom);
            if (this.shape is AnnotationShape.Dotted or AnnotationShape.DottedArrow or AnnotationShape.DottedDoubleArrow)
            {
                // The dash pattern is set only around the shaft and cleared before the arrow
                // heads, so heads are always solid.
                canvas.StrokeDashPattern = new float[] { 1, 2 };
            }

            canvas.DrawLine(start, end);
            canvas.StrokeDashPattern = null;
            if (this.shape is AnnotationShape.Arrow or AnnotationShape.DoubleArrow or AnnotationShape.DottedArrow or AnnotationShape.DottedDoubleArrow)
            {
                // Single arrows get a head at the bottom-right end; double arrows also get one at
                // the start, by swapping the ends.
                this.DrawArrowHead(canvas, start, end);
            }

            if (this.shape is AnnotationShape.DoubleArrow or AnnotationShape.DottedDoubleArrow)
            {
                this.DrawArrowHead(canvas, end, start);
            }
        }

        /// <summary>Draws an arrow head at the end of a line.</summary>
        private void DrawArrowHead(ICanvas canvas, Point start, Point end)
        {
            // The angle points along the line towards the head. Each barb goes back from the tip
            // at 30 degrees either side. Its length is at least 10, or three times the thickness,
            // e.g. thickness 5 gives 15. On a left-to-right line the barbs end about 13 back and
            // 7.5 above and below the tip.
            double angle = Math.Atan2(end.Y - start.Y, end.X - start.X);
            double length = Math.Max(10, this.ShapeSettings.StrokeThickness * 3);
            foreach (double side in new[] { -Math.PI / 6, Math.PI / 6 })
            {
                canvas.DrawLine(end, new Point(end.X - (length * Math.Cos(angle + side)), end.Y - (length * Math.Sin(angle + side))));
            }
        }

        #endregion
    }
}
