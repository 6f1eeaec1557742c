using Syncfusion.Maui.Core.Annotations;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The canvas of the shape modes: a drag draws a square, circle, line or arrow; taps set the points of a polyline or polygon, which ends with a tap on its last point (or, for a polygon, on its first).</summary>
    internal class ShapeCanvasExt : AnnotationCanvas
    {
        #region Fields

        /// <summary>The distance in the container's units within which a tap hits a point.</summary>
        private const double HitDistance = 10;

        /// <summary>The shape drawn.</summary>
        private readonly ShapeType shapeType;

        /// <summary>The points set so far (the drag's start and end, or the vertices), in the container's units.</summary>
        private readonly List<Point> points = new List<Point>();

        /// <summary>Whether a drag is on.</summary>
        private bool isDragging;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="ShapeCanvasExt"/> class.</summary>
        internal ShapeCanvasExt(AnnotationSettings settings, ShapeType shapeType)
            : base(settings)
        {
            this.shapeType = shapeType;
        }

        #endregion

        #region Properties

        /// <summary>Gets whether the shape is set by taps.</summary>
        private bool IsVertexShape
        {
            get { return this.shapeType == ShapeType.Polyline || this.shapeType == ShapeType.Polygon; }
        }

        /// <summary>Gets the settings of the shape.</summary>
        private ShapeAnnotationSettings ShapeSettings
        {
            get
            {
                switch (this.shapeType)
                {
                    case ShapeType.Circle:
                        return this.Settings.Circle;
                    case ShapeType.Line:
                        return this.Settings.Line;
                    case ShapeType.Arrow:
                        return this.Settings.Arrow;
                    case ShapeType.Polyline:
                        return this.Settings.Polyline;
                    case ShapeType.Polygon:
                        return this.Settings.Polygon;
                    default:
                        return this.Settings.Square;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>Draws by drag, or sets the vertices by taps.</summary>
        public override void OnTouch(PointerEventArgs e)
        {
            Point point = e.TouchPoint;
            if (this.IsVertexShape)
            {
                if (e.Action == PointerActions.Released)
                {
                    // Only releases count, so a drag adds a single vertex at the point where it
                    // ends.
                    this.AddVertex(point);
                }

                return;
            }

            if (e.Action == PointerActions.Pressed)
            {
                this.points.Clear();
                // Start and end both begin at the press point, so points[1] exists for moves and
                // OnDraw has two points at once.
                this.points.Add(point);
                this.points.Add(point);
                this.isDragging = true;
            }
            else if (e.Action == PointerActions.Moved && this.isDragging)
            {
                this.points[1] = point;
                this.InvalidateDrawable();
            }
            else if (e.Action == PointerActions.Released && this.isDragging)
            {
                this.isDragging = false;
                this.points[1] = point;
                // A drag of 1 unit or less, such as a plain tap, makes no annotation.
                if (this.points[0].Distance(point) > 1)
                {
                    this.Complete();
                }

                // The points are cleared whether or not an annotation was made, so the next press
                // starts afresh.
                this.points.Clear();
                this.InvalidateDrawable();
            }
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // A single polyline or polygon vertex draws nothing until a second one is set.
            if (this.points.Count < 2)
            {
                return;
            }

            canvas.StrokeColor = this.ShapeSettings.Color;
            canvas.StrokeSize = this.ShapeSettings.BorderWidth * Scale;
            // The bounds stay positive for a drag in any direction: a drag from (50, 80) to (10,
            // 20) gives x 10, y 20, width 40, height 60.
            RectF bounds = GetBounds(this.points);
            switch (this.shapeType)
            {
                case ShapeType.Square:
                    canvas.DrawRectangle(bounds);
                    break;
                case ShapeType.Circle:
                    canvas.DrawEllipse(bounds);
                    break;
                default:
                    // The preview is open, so a polygon's closing edge is not drawn here.
                    for (int i = 1; i < this.points.Count; i++)
                    {
                        canvas.DrawLine(this.points[i - 1], this.points[i]);
                    }

                    break;
            }
        }

        /// <summary>Returns the rectangle the points span.</summary>
        private static RectF GetBounds(List<Point> points)
        {
            double left = points.Min(p => p.X);
            double top = points.Min(p => p.Y);
            return new RectF((float)left, (float)top, (float)(points.Max(p => p.X) - left), (float)(points.Max(p => p.Y) - top));
        }

        /// <summary>Adds a vertex, or ends the shape when the tap hits the last vertex (or, for a polygon, the first).</summary>
        private void AddVertex(Point point)
        {
            // Closing needs at least two vertices, and closing on the first vertex needs three.
            // The closing tap is not added as a vertex.
            bool closes = this.points.Count > 1 && (this.points[^1].Distance(point) <= HitDistance || (this.shapeType == ShapeType.Polygon && this.points.Count > 2 && this.points[0].Distance(point) <= HitDistance));
            if (closes)
            {
                this.Complete();
                this.points.Clear();
            }
            else
            {
                // A tap is added whenever it misses the last vertex, even if it lies near an
                // earlier one.
                this.points.Add(point);
            }

            this.InvalidateDrawable();
        }

        /// <summary>Makes the annotation of the shape in PDF points with the settings and hands it on.</summary>
        private void Complete()
        {
            float scale = Scale;
            List<PointF> pdfPoints = this.points.Select(p => new PointF((float)(p.X / scale), (float)(p.Y / scale))).ToList();
            RectF bounds = GetBounds(this.points);
            // With a scale of 2, bounds of (10, 20, 40, 60) become (5, 10, 20, 30) in PDF points.
            bounds = new RectF(bounds.X / scale, bounds.Y / scale, bounds.Width / scale, bounds.Height / scale);
            ShapeAnnotation annotation;
            switch (this.shapeType)
            {
                case ShapeType.Circle:
                    annotation = new CircleAnnotation(bounds);
                    break;
                case ShapeType.Line:
                case ShapeType.Arrow:
                    // Only the first two points are used, which are the drag's start and end.
                    LineAnnotation line = new LineAnnotation(new[] { pdfPoints[0].X, pdfPoints[0].Y, pdfPoints[1].X, pdfPoints[1].Y }, this.ShapeSettings.BorderWidth);
                    line.LineEndingStyle = this.shapeType == ShapeType.Arrow ? LineEndingStyle.Open : LineEndingStyle.None;
                    annotation = line;
                    break;
                case ShapeType.Polyline:
                    annotation = new PolylineAnnotation(pdfPoints, this.ShapeSettings.BorderWidth);
                    break;
                case ShapeType.Polygon:
                    PolygonAnnotation polygon = new PolygonAnnotation(pdfPoints, this.ShapeSettings.BorderWidth);
                    polygon.BorderStyle = this.Settings.Polygon.BorderStyle;
                    annotation = polygon;
                    break;
                default:
                    annotation = new SquareAnnotation(bounds);
                    break;
            }

            // These settings apply to every shape, after the constructor, so they override
            // whatever the constructor set.
            annotation.SetColor(this.ShapeSettings.Color);
            annotation.SetFillColor(this.ShapeSettings.FillColor);
            annotation.SetOpacity(this.ShapeSettings.Opacity);
            annotation.SetThickness(this.ShapeSettings.BorderWidth);
            this.OnAnnotationDrawingCompleted(annotation);
        }

        #endregion
    }
}
