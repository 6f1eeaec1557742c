namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A free-hand ink annotation: strokes of points (x and y in turn) in PDF points.</summary>
    public class InkAnnotation : Annotation
    {
        #region Fields

        private List<List<float>> pointsCollection;

        /// <summary>
        /// -1 means unset; bounds treat any negative width as 0 through Math.Max.
        /// </summary>
        private float borderWidth = -1;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="InkAnnotation"/> class.</summary>
        public InkAnnotation(List<List<float>> points, int pageNumber)
        {
            this.pointsCollection = points;
            this.PageNumber = pageNumber;
            // The bounds are computed from the points at once, so points must not be null, or
            // SelectMany in UpdateBounds throws.
            this.UpdateBounds();
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the strokes; each holds x and y of its points in turn. Setting them tells of the new strokes and of the bounds around them.</summary>
        public List<List<float>> PointsCollection
        {
            get => this.pointsCollection;
            set
            {
                if (this.pointsCollection != value && !this.OnPropertyChanging(nameof(this.PointsCollection)))
                {
                    var oldValue = this.pointsCollection;
                    // The old bounds are captured before UpdateBounds replaces them, so the second
                    // notice carries both values.
                    var oldBounds = this.BoundingBox;
                    this.pointsCollection = value;
                    this.UpdateBounds();
                    this.OnPropertyChanged(nameof(this.PointsCollection), oldValue, value);
                    // The new points are reported first, then the bounds derived from them.
                    this.OnPropertyChanged(nameof(this.BoundingBox), oldBounds, this.BoundingBox);
                }
            }
        }

        /// <summary>Gets or sets the thickness of the strokes; -1 until set.</summary>
        public float BorderWidth
        {
            get => this.borderWidth;
            set
            {
                if (this.borderWidth != value && !this.OnPropertyChanging(nameof(this.BorderWidth)))
                {
                    var oldValue = this.borderWidth;
                    this.borderWidth = value;
                    this.OnPropertyChanged(nameof(this.BorderWidth), oldValue, value);
                }
            }
        }

        /// <summary>Gets or sets the bounds of the strokes; setting them moves and scales the points into the new bounds.</summary>
        public RectF Bounds
        {
            get => this.BoundingBox;
            set
            {
                if (this.BoundingBox != value && !this.OnPropertyChanging(nameof(this.Bounds)))
                {
                    var oldValue = this.BoundingBox;
                    // The transform sets the new bounds itself; the notice reports the bounds as
                    // they stand after it.
                    this.TransformInkPointsOnBoundsChange(value);
                    this.OnPropertyChanged(nameof(this.Bounds), oldValue, this.BoundingBox);
                }
            }
        }

        /// <summary>Gets a value indicating whether the ink is a handwritten signature.</summary>
        public bool IsSignature { get; internal set; }

        /// <summary>Gets or sets a value indicating whether the ink signs a signature form field.</summary>
        internal bool IsFormFieldSignature { get; set; }

        /// <summary>Gets or sets a value indicating whether the signed field is read-only.</summary>
        internal bool IsOnReadOnlySignatureField { get; set; }

        /// <summary>Gets or sets whether the ink session that draws the strokes is still open.</summary>
        internal InkState State { get; set; } = InkState.Dry;

        /// <summary>Gets or sets a value indicating whether a resize of the view moves the points.</summary>
        internal bool CanTransformPoints { get; set; }

        /// <summary>Gets the width to height ratio a signature keeps.</summary>
        internal float AspectRatio { get; private set; }

        #endregion

        #region Methods

        /// <summary>Sets the thickness without notification.</summary>
        internal void SetThickness(float thickness)
        {
            // No notice is raised, but the bounds are recomputed from the points with the new
            // thickness.
            this.borderWidth = thickness;
            this.UpdateBounds();
        }

        /// <summary>Keeps the first aspect ratio it is given.</summary>
        internal void SetAspectRatio(float aspectRatio)
        {
            // 0 marks "not set", so only the first non-zero ratio is kept; passing 0 leaves it
            // unset.
            if (this.AspectRatio == 0)
            {
                this.AspectRatio = aspectRatio;
            }
        }

        /// <summary>Grows or shrinks the bounds when the thickness changes.</summary>
        internal void UpdateBoundsWithThickness(float oldValue, float newValue)
        {
            // Negative widths count as 0. For example, going from -1 to 4 gives change 2, so the
            // box grows 2 on every side and its width by 4. A thinner stroke gives a negative
            // change and shrinks the box.
            float change = (Math.Max(0, newValue) - Math.Max(0, oldValue)) / 2;
            RectF bounds = this.BoundingBox;
            this.SetBounds(new RectF(bounds.X - change, bounds.Y - change, bounds.Width + (2 * change), bounds.Height + (2 * change)));
        }

        /// <summary>Moves and scales the points from the current bounds into new bounds.</summary>
        internal void TransformInkPointsOnBoundsChange(RectF newBounds)
        {
            RectF oldBounds = this.BoundingBox;
            // An old side of zero length keeps scale 1, so the points only shift. For example, old
            // width 100 to new width 50 gives scale 0.5, and a point 40 right of the old X lands
            // 20 right of the new X.
            float scaleX = oldBounds.Width > 0 ? newBounds.Width / oldBounds.Width : 1;
            float scaleY = oldBounds.Height > 0 ? newBounds.Height / oldBounds.Height : 1;
            // The stroke lists are changed in place, so any holder of the same lists sees the
            // moved points.
            foreach (List<float> stroke in this.pointsCollection)
            {
                // Points are x,y pairs; a trailing odd value without its y is left untouched.
                for (int index = 0; index + 1 < stroke.Count; index += 2)
                {
                    stroke[index] = newBounds.X + ((stroke[index] - oldBounds.X) * scaleX);
                    stroke[index + 1] = newBounds.Y + ((stroke[index + 1] - oldBounds.Y) * scaleY);
                }
            }

            this.SetBounds(newBounds);
        }

        /// <summary>Sets the bounds around the points, widened by half the thickness.</summary>
        private void UpdateBounds()
        {
            // Even indices hold x values and odd indices hold y values.
            var xs = this.pointsCollection.SelectMany(stroke => stroke.Where((value, index) => index % 2 == 0)).ToList();
            var ys = this.pointsCollection.SelectMany(stroke => stroke.Where((value, index) => index % 2 == 1)).ToList();
            // With no complete point, the bounds collapse to RectF.Zero.
            if (xs.Count == 0 || ys.Count == 0)
            {
                this.SetBounds(RectF.Zero);
                return;
            }

            // Half the thickness is added on each side. For example, x from 10 to 30 with
            // thickness 4 gives X 8 and width 24.
            float half = Math.Max(0, this.borderWidth) / 2;
            this.SetBounds(new RectF(xs.Min() - half, ys.Min() - half, xs.Max() - xs.Min() + (2 * half), ys.Max() - ys.Min() + (2 * half)));
        }

        #endregion
    }
}
