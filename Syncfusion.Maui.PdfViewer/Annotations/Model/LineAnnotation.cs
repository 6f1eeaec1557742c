namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A line (or arrow) annotation between two points.</summary>
    public class LineAnnotation : ShapeAnnotation
    {
        #region Fields

        private float[] points;

        private LineEndingStyle lineEndingStyle;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="LineAnnotation"/> class: the points are x1, y1, x2, y2 in PDF points.</summary>
        public LineAnnotation(float[] points, int pageNumber)
        {
            this.points = points;
            // ChangingPoints refers to the same array as points, so writes to its elements show in
            // both.
            this.ChangingPoints = points;
            this.PageNumber = pageNumber;
            this.UpdateBounds();
            // The snapshot is taken after UpdateBounds so it matches the computed bounds.
            this.ChangingBounds = this.BoundingBox;
        }

        /// <summary>Initializes a new instance of the <see cref="LineAnnotation"/> class with a thickness.</summary>
        internal LineAnnotation(float[] points, float thickness)
        {
            this.points = points;
            this.ChangingPoints = points;
            // This overload sets no page number; the SetThickness override below computes the
            // bounds.
            this.SetThickness(thickness);
            this.ChangingBounds = this.BoundingBox;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the points: x1, y1, x2, y2.</summary>
        public float[] Points
        {
            get => this.points;
            set
            {
                // The arrays are compared by reference: only assigning a new array counts as a
                // change, and editing elements of the current one raises nothing.
                if (this.points != value && !this.OnPropertyChanging(nameof(this.Points)))
                {
                    var oldValue = this.points;
                    this.points = value;
                    this.UpdateBounds();
                    this.OnPropertyChanged(nameof(this.Points), oldValue, value);
                }
            }
        }

        /// <summary>Gets or sets the ending of the line.</summary>
        public LineEndingStyle LineEndingStyle
        {
            get => this.lineEndingStyle;
            set => this.SetProperty(ref this.lineEndingStyle, value);
        }

        /// <summary>Gets or sets the points while the line is moved or resized.</summary>
        internal float[] ChangingPoints { get; set; }

        /// <summary>Gets or sets the bounds while the line is moved or resized.</summary>
        internal RectF? ChangingBounds { get; set; }

        #endregion

        #region Methods

        /// <inheritdoc/>
        internal override void SetThickness(float thickness)
        {
            // UpdateBounds runs after the base call so it reads the width that call leaves.
            base.SetThickness(thickness);
            this.UpdateBounds();
        }

        /// <summary>Sets the bounds around the two points, widened by the thickness.</summary>
        internal void UpdateBounds()
        {
            // The points need at least four values. Unlike ink, the full thickness is added on
            // each side. For example, (0,0) to (10,5) with thickness 2 gives X -2, Y -2, width 14
            // and height 9.
            float border = Math.Max(0, this.BorderWidth);
            float minX = Math.Min(this.points[0], this.points[2]) - border;
            float minY = Math.Min(this.points[1], this.points[3]) - border;
            float maxX = Math.Max(this.points[0], this.points[2]) + border;
            float maxY = Math.Max(this.points[1], this.points[3]) + border;
            this.SetBounds(new RectF(minX, minY, maxX - minX, maxY - minY));
        }

        #endregion
    }
}
