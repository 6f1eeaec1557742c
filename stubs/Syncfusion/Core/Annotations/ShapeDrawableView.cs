// Stand-in for the maker's annotation engine (Syncfusion.Maui.Core.Annotations): the view that draws a shape annotation
// (rectangle, circle, line, arrow, polyline, polygon; solid or cloudy border). Its points are in container units and follow
// the view when it is moved or resized.
namespace Syncfusion.Maui.Core.Annotations
{
    /// <summary>A view that draws one shape with its stroke, fill, thickness, opacity and scale.</summary>
    public class ShapeDrawableView : InteractiveGraphicsView
    {
        #region Fields

        /// <summary>The length of an arrow head, in page units.</summary>
        private const float ArrowHeadLength = 10;

        /// <summary>The length of one arc of a cloudy border, in page units.</summary>
        private const float CloudArcLength = 12;

        /// <summary>The shape drawn.</summary>
        private readonly ShapeType shapeType;

        /// <summary>The fill colour given at construction.</summary>
        private readonly Color fillColor;

        /// <summary>The start and end of a line or arrow.</summary>
        private float[] linePoints = Array.Empty<float>();

        /// <summary>The points of a polyline or polygon.</summary>
        private List<PointF>? polylinePoints;

        /// <summary>The bounds, as shown in the container, that the points belong to; empty until the view is next arranged.</summary>
        private Rect pointsBounds = Rect.Zero;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="ShapeDrawableView"/> class.</summary>
        public ShapeDrawableView(ShapeType shapeType, float strokeThickness, float opacity, Color strokeColor, Color fillColor)
            : base(strokeThickness, opacity, strokeColor)
        {
            this.shapeType = shapeType;
            this.fillColor = fillColor;
        }

        #endregion

        #region Properties

        /// <summary>Gets the fill colour.</summary>
        internal virtual Color FillColor => this.fillColor;

        /// <summary>Gets or sets the start and end of a line or arrow (x1, y1, x2, y2), in container units.</summary>
        internal float[] LinePoints
        {
            get => this.linePoints;
            set
            {
                this.linePoints = value;
                this.pointsBounds = Rect.Zero;
                this.InvalidateDrawable();
            }
        }

        /// <summary>Gets or sets the points of a polyline or polygon, in container units.</summary>
        internal List<PointF>? PolylinePoints
        {
            get => this.polylinePoints;
            set
            {
                this.polylinePoints = value;
                this.pointsBounds = Rect.Zero;
                this.InvalidateDrawable();
            }
        }

        /// <summary>Gets or sets the border style of a rectangle or polygon.</summary>
        internal BorderStyle BorderStyle { get; set; }

        #endregion

        #region Methods

        /// <summary>Moves and scales the points with the view when its bounds change.</summary>
        protected override Size ArrangeContent(Rect bounds)
        {
            Rect shown = new Rect(this.X, this.Y, this.Width * this.Scale, this.Height * this.Scale);
            if (this.pointsBounds.Width > 0 && this.pointsBounds.Height > 0 && this.pointsBounds != shown)
            {
                Rect from = this.pointsBounds;
                PointF Map(PointF point) => new PointF((float)(shown.X + ((point.X - from.X) * shown.Width / from.Width)), (float)(shown.Y + ((point.Y - from.Y) * shown.Height / from.Height)));
                for (int i = 0; i + 1 < this.linePoints.Length; i += 2)
                {
                    PointF moved = Map(new PointF(this.linePoints[i], this.linePoints[i + 1]));
                    this.linePoints[i] = moved.X;
                    this.linePoints[i + 1] = moved.Y;
                }

                this.polylinePoints = this.polylinePoints?.Select(Map).ToList();
            }

            this.pointsBounds = shown;
            return base.ArrangeContent(bounds);
        }

        /// <summary>Draws the shape.</summary>
        protected override void DrawContent(ICanvas canvas, RectF area)
        {
            float scale = (float)this.Scale;
            float inset = SelectionBorderMargin / scale;
            RectF shape = new RectF(area.X + inset, area.Y + inset, area.Width - (2 * inset), area.Height - (2 * inset));
            bool filled = this.FillColor != null && this.FillColor.Alpha > 0;
            canvas.StrokeColor = this.StrokeColor;
            canvas.StrokeSize = this.StrokeThickness / scale;
            canvas.FillColor = this.FillColor;
            switch (this.shapeType)
            {
                case ShapeType.Square:
                    if (this.BorderStyle == BorderStyle.Cloudy)
                    {
                        this.DrawCloud(canvas, new List<PointF> { new PointF(shape.Left, shape.Top), new PointF(shape.Right, shape.Top), new PointF(shape.Right, shape.Bottom), new PointF(shape.Left, shape.Bottom) }, filled);
                    }
                    else
                    {
                        if (filled)
                        {
                            canvas.FillRectangle(shape);
                        }

                        canvas.DrawRectangle(shape);
                    }

                    break;
                case ShapeType.Circle:
                    if (filled)
                    {
                        canvas.FillEllipse(shape);
                    }

                    canvas.DrawEllipse(shape);
                    break;
                case ShapeType.Line:
                case ShapeType.Arrow:
                    if (this.linePoints.Length >= 4)
                    {
                        PointF start = this.ToLocal(new PointF(this.linePoints[0], this.linePoints[1]));
                        PointF end = this.ToLocal(new PointF(this.linePoints[2], this.linePoints[3]));
                        canvas.DrawLine(start, end);
                        if (this.shapeType == ShapeType.Arrow)
                        {
                            this.DrawArrowHead(canvas, start, end);
                        }
                    }

                    break;
                case ShapeType.Polyline:
                case ShapeType.Polygon:
                    List<PointF> points = this.polylinePoints?.Select(this.ToLocal).ToList() ?? new List<PointF>();
                    if (points.Count < 2)
                    {
                        break;
                    }

                    if (this.shapeType == ShapeType.Polygon && this.BorderStyle == BorderStyle.Cloudy)
                    {
                        this.DrawCloud(canvas, points, filled);
                        break;
                    }

                    PathF path = new PathF(points[0]);
                    foreach (PointF point in points.Skip(1))
                    {
                        path.LineTo(point);
                    }

                    if (this.shapeType == ShapeType.Polygon)
                    {
                        path.Close();
                        if (filled)
                        {
                            canvas.FillPath(path);
                        }
                    }

                    canvas.DrawPath(path);
                    break;
            }
        }

        /// <summary>Converts a point in container units to the view's own units.</summary>
        private PointF ToLocal(PointF point)
        {
            float scale = (float)this.Scale;
            return new PointF((float)((point.X - this.X) / scale), (float)((point.Y - this.Y) / scale));
        }

        /// <summary>Draws the two strokes of an open arrow head at the end of a line.</summary>
        private void DrawArrowHead(ICanvas canvas, PointF start, PointF end)
        {
            double angle = Math.Atan2(end.Y - start.Y, end.X - start.X);
            float length = (ArrowHeadLength * this.PageMultiplier + this.StrokeThickness) / (float)this.Scale;
            foreach (double side in new[] { Math.PI / 6, -Math.PI / 6 })
            {
                canvas.DrawLine(end, new PointF(end.X - (float)(length * Math.Cos(angle + side)), end.Y - (float)(length * Math.Sin(angle + side))));
            }
        }

        /// <summary>Draws a closed outline as a row of outward arcs.</summary>
        private void DrawCloud(ICanvas canvas, List<PointF> corners, bool filled)
        {
            double area = 0;
            for (int i = 0; i < corners.Count; i++)
            {
                PointF a = corners[i];
                PointF b = corners[(i + 1) % corners.Count];
                area += (a.X * b.Y) - (b.X * a.Y);
            }

            float arc = CloudArcLength * this.PageMultiplier / (float)this.Scale;
            PathF path = new PathF(corners[0]);
            for (int i = 0; i < corners.Count; i++)
            {
                PointF a = corners[i];
                PointF b = corners[(i + 1) % corners.Count];
                float length = a.Distance(b);
                int count = Math.Max(1, (int)Math.Round(length / arc));
                float normalX = area > 0 ? (b.Y - a.Y) / length : (a.Y - b.Y) / length;
                float normalY = area > 0 ? (a.X - b.X) / length : (b.X - a.X) / length;
                for (int piece = 0; piece < count && length > 0; piece++)
                {
                    PointF from = new PointF(a.X + ((b.X - a.X) * piece / count), a.Y + ((b.Y - a.Y) * piece / count));
                    PointF to = new PointF(a.X + ((b.X - a.X) * (piece + 1) / count), a.Y + ((b.Y - a.Y) * (piece + 1) / count));
                    float bulge = length / count * 0.7f;
                    path.QuadTo(new PointF(((from.X + to.X) / 2) + (normalX * bulge), ((from.Y + to.Y) / 2) + (normalY * bulge)), to);
                }
            }

            path.Close();
            if (filled)
            {
                canvas.FillPath(path);
            }

            canvas.DrawPath(path);
        }

        #endregion
    }
}
