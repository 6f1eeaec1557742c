// Stand-in for the maker's annotation engine (Syncfusion.Maui.Core.Annotations): the base of the annotation views. A view
// draws its annotation with its stroke, opacity and scale and, while its container has it selected, the selector border and
// the resize handles in the margin around the annotation.
namespace Syncfusion.Maui.Core.Annotations
{
    /// <summary>A view of one annotation that an annotation container selects, moves and resizes.</summary>
    public class InteractiveGraphicsView : SfView
    {
        #region Fields

        /// <summary>The space that a view adds around its annotation on each side, in container units.</summary>
        internal const float SelectionBorderMargin = 10;

        /// <summary>The thickness of the selector border, in screen units.</summary>
        internal const float SelectionBorderThickness = 1;

        /// <summary>The radius of a resize handle, in screen units.</summary>
        internal const float HandleRadius = 4;

        /// <summary>The stroke thickness given at construction.</summary>
        private readonly float strokeThickness;

        /// <summary>The opacity given at construction.</summary>
        private readonly float opacity;

        /// <summary>The stroke colour given at construction.</summary>
        private readonly Color strokeColor;

        #endregion

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="InteractiveGraphicsView"/> class that draws only its content views.</summary>
        public InteractiveGraphicsView()
            : this(0, 1, Colors.Transparent)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="InteractiveGraphicsView"/> class with its stroke and opacity.</summary>
        public InteractiveGraphicsView(float strokeThickness, float opacity, Color strokeColor)
        {
            this.strokeThickness = strokeThickness;
            this.opacity = opacity;
            this.strokeColor = strokeColor;
            this.DrawingOrder = DrawingOrder.AboveContent;
        }

        #endregion

        #region Properties

        /// <summary>Gets the colour of the selector border and handles.</summary>
        internal virtual Color SelectorColor => Color.FromRgb(0, 120, 215);

        /// <summary>Gets the opacity with which the annotation is drawn.</summary>
        internal new virtual float Opacity => this.opacity;

        /// <summary>Gets the z-order of the annotation, which places the view among the container's children.</summary>
        internal virtual int OriginalZIndex => 0;

        /// <summary>Gets the zoom factor of the page, which keeps the selector the same size on the screen.</summary>
        internal virtual float OriginalScale => 1;

        /// <summary>Gets the stroke colour.</summary>
        internal virtual Color StrokeColor => this.strokeColor;

        /// <summary>Gets the stroke thickness, in container units.</summary>
        internal virtual float StrokeThickness => this.strokeThickness;

        /// <summary>Gets the multiplier from page units to container units.</summary>
        internal virtual float PageMultiplier => 1;

        /// <summary>Gets or sets a value indicating whether the container has the view selected.</summary>
        internal bool IsSelected { get; set; }

        /// <summary>Gets or sets a value indicating whether the container is resizing the view by one of its handles.</summary>
        internal bool IsResizing { get; set; }

        #endregion

        #region Methods

        /// <summary>Gets the eight resize handles of a selector rectangle, clockwise from its top-left corner.</summary>
        internal static PointF[] GetHandlePoints(RectF rect)
        {
            return new[]
            {
                new PointF(rect.Left, rect.Top),
                new PointF(rect.Center.X, rect.Top),
                new PointF(rect.Right, rect.Top),
                new PointF(rect.Right, rect.Center.Y),
                new PointF(rect.Right, rect.Bottom),
                new PointF(rect.Center.X, rect.Bottom),
                new PointF(rect.Left, rect.Bottom),
                new PointF(rect.Left, rect.Center.Y),
            };
        }

        /// <summary>Draws the annotation and, when selected, the selector; the view scales from its top-left corner.</summary>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            float scale = (float)this.Scale;
            RectF area = new RectF(0, 0, (float)this.Width, (float)this.Height);
            canvas.SaveState();
            canvas.Scale(scale, scale);
            canvas.Alpha = this.Opacity;
            this.DrawContent(canvas, area);
            canvas.Alpha = 1;
            if (this.IsSelected)
            {
                this.DrawSelector(canvas, area);
            }

            canvas.RestoreState();
        }

        /// <summary>Draws the annotation in the view's own units.</summary>
        protected virtual void DrawContent(ICanvas canvas, RectF area)
        {
        }

        /// <summary>Draws the selector border and, when the container lets the view be resized, the handles.</summary>
        private void DrawSelector(ICanvas canvas, RectF area)
        {
            float unit = 1 / (this.OriginalScale * (float)this.Scale);
            float inset = HandleRadius * unit;
            RectF selector = new RectF(area.X + inset, area.Y + inset, area.Width - (2 * inset), area.Height - (2 * inset));
            canvas.StrokeColor = this.SelectorColor;
            canvas.StrokeSize = SelectionBorderThickness * unit;
            canvas.DrawRectangle(selector);
            if (this.Parent is AnnotationContainer container && container.CanResizeSelectedAnnotation)
            {
                canvas.FillColor = Colors.White;
                foreach (PointF handle in GetHandlePoints(selector))
                {
                    canvas.FillCircle(handle, HandleRadius * unit);
                    canvas.DrawCircle(handle, HandleRadius * unit);
                }
            }
        }

        #endregion
    }
}
