// Stand-in for the maker's annotation engine (Syncfusion.Maui.Core.Annotations): the view that draws an ink annotation.
// Its strokes are in container units for the bounds it had when they were set (InitialBounds); it draws them moved and
// scaled to its present bounds, as they show in the container (the layout size times Scale, which is 1 / zoom factor).
namespace Syncfusion.Maui.Core.Annotations
{
    /// <summary>A view that draws the strokes of an ink annotation.</summary>
    public class InkDrawableView : InteractiveGraphicsView
    {
        #region Fields

        /// <summary>The layout bounds that the strokes belong to.</summary>
        private Rect initialBounds;

        /// <summary>The view's scale (1 / zoom factor) when the strokes' bounds were set, which takes the zoom out of their layout size; 1 for strokes set during a resize, which are for the unscaled layout size.</summary>
        private double initialScale = 1;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="InkDrawableView"/> class.</summary>
        public InkDrawableView(float strokeThickness, float opacity, Color strokeColor)
            : base(strokeThickness, opacity, strokeColor)
        {
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets a value indicating whether the ink is a handwritten signature, which keeps its aspect ratio.</summary>
        internal bool IsSignature { get; set; }

        /// <summary>Gets or sets the strokes, each a list of x and y values in container units.</summary>
        internal List<List<float>> PointsCollection { get; set; } = new List<List<float>>();

        /// <summary>Gets or sets the layout bounds that the strokes belong to, at the view's scale when they are set.</summary>
        internal Rect InitialBounds
        {
            get => this.initialBounds;
            set
            {
                this.initialBounds = value;
                this.initialScale = this.IsResizing ? 1 : this.Scale;
            }
        }

        #endregion

        #region Methods

        /// <summary>Sets the strokes for the view's present bounds.</summary>
        internal void SetPointsCollection(List<List<float>> pointsCollection)
        {
            this.PointsCollection = pointsCollection;
            this.InitialBounds = Rect.Zero;
            this.InvalidateDrawable();
        }

        /// <summary>Gets where a stroke point shows in the container now.</summary>
        internal PointF ToContainerPoint(float x, float y)
        {
            bool hasInitial = this.InitialBounds.Width > 0 && this.InitialBounds.Height > 0;
            Rect initial = hasInitial ? this.InitialBounds : this.Bounds;
            double zoomChange = hasInitial ? this.Scale / this.initialScale : 1;
            double scaleX = initial.Width > 0 ? this.Width * zoomChange / initial.Width : 1;
            double scaleY = initial.Height > 0 ? this.Height * zoomChange / initial.Height : 1;
            return new PointF((float)(this.X + ((x - initial.X) * scaleX)), (float)(this.Y + ((y - initial.Y) * scaleY)));
        }

        /// <summary>Takes the first arranged bounds as the bounds of the strokes.</summary>
        protected override Size ArrangeContent(Rect bounds)
        {
            if (this.InitialBounds.Width <= 0 || this.InitialBounds.Height <= 0)
            {
                this.InitialBounds = this.Bounds;
            }

            return base.ArrangeContent(bounds);
        }

        /// <summary>Draws the strokes.</summary>
        protected override void DrawContent(ICanvas canvas, RectF area)
        {
            float scale = (float)this.Scale;
            canvas.StrokeColor = this.StrokeColor;
            canvas.StrokeSize = this.StrokeThickness / scale;
            canvas.StrokeLineCap = LineCap.Round;
            canvas.StrokeLineJoin = LineJoin.Round;
            foreach (List<float> stroke in this.PointsCollection)
            {
                List<PointF> points = new List<PointF>();
                for (int i = 0; i + 1 < stroke.Count; i += 2)
                {
                    PointF shown = this.ToContainerPoint(stroke[i], stroke[i + 1]);
                    points.Add(new PointF((float)((shown.X - this.X) / scale), (float)((shown.Y - this.Y) / scale)));
                }

                if (points.Count == 1)
                {
                    canvas.FillColor = this.StrokeColor;
                    canvas.FillCircle(points[0], this.StrokeThickness / scale / 2);
                }
                else if (points.Count > 1)
                {
                    PathF path = new PathF(points[0]);
                    foreach (PointF point in points.Skip(1))
                    {
                        path.LineTo(point);
                    }

                    canvas.DrawPath(path);
                }
            }
        }

        #endregion
    }
}
