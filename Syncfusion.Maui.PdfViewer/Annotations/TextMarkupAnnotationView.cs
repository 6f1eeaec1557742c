using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Core.Annotations;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The view of a text markup: a mark a marked line (a highlight box, an underline, a strike-out line or a squiggle).</summary>
    internal class TextMarkupAnnotationView : TextMarkupView, IAnnotationView
    {
        #region Fields

        /// <summary>The settings of the annotations, for the selector colour.</summary>
        private readonly AnnotationSettings annotationSettings;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="TextMarkupAnnotationView"/> class and draws the marks.</summary>
        internal TextMarkupAnnotationView(Annotation annotation, AnnotationSettings annotationSettings)
        {
            this.Annotation = annotation;
            this.annotationSettings = annotationSettings;
            this.DrawMarkupAnnotations(annotation);
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the annotation shown.</summary>
        public Annotation? Annotation { get; set; }

        /// <summary>Gets the bounds of the marked lines in the container's units, for hit tests.</summary>
        internal List<Rect> ChildPlacedPageBounds { get; } = new List<Rect>();

        /// <inheritdoc/>
        internal override Color SelectorColor
        {
            get { return this.annotationSettings.CanEdit(this.Annotation) ? this.annotationSettings.Selector.Color : this.annotationSettings.Selector.LockedColor; }
        }

        /// <inheritdoc/>
        internal override int OriginalZIndex
        {
            get { return this.Annotation?.ZOrder ?? 0; }
        }

        #endregion

        #region Methods

        /// <summary>Adds a mark a marked line of the annotation, placed within the view as the container places the view (a selection margin round the lines, drawn at the zoom and scaled back).</summary>
        internal void DrawMarkupAnnotations(Annotation annotation)
        {
            // Non-markup annotations draw nothing and leave ChildPlacedPageBounds as it was.
            if (annotation is not TextMarkupAnnotation markup)
            {
                return;
            }

            float factor = (float)AnnotationConstants.PageSizeMultiplier;
            // A zoom below 1 counts as 1, so marks never draw smaller than at 100%.
            double zoom = Math.Max(1, AnnotationConstants.ZoomFactor);
            // The margin is truncated after dividing by zoom and multiplied back in the place
            // rectangle. For example, a margin of 10 at zoom 3 gives 3, which places the mark at
            // 9, not 10.
            double margin = (int)(AnnotationConstants.SelectionBorderMargin / zoom);
            RectF box = annotation.BoundingBox;
            Color color = annotation.Color.MultiplyAlpha(annotation.Opacity);
            // Clearing the list keeps repeated calls from piling up hit-test bounds.
            this.ChildPlacedPageBounds.Clear();
            foreach (RectF line in markup.GetTextBounds())
            {
                // Hit-test bounds are page-relative and unzoomed, unlike the place rectangle
                // below.
                this.ChildPlacedPageBounds.Add(new Rect(line.X * factor, line.Y * factor, line.Width * factor, line.Height * factor));
                // The mark is placed relative to the bounding box's origin, shifted by the margin,
                // then scaled by zoom. For example, a line at X 110 in a box at X 100, with factor
                // 1, margin 4 and zoom 2, gives x = (10 + 4) × 2 = 28.
                Rect place = new Rect((((line.X - box.X) * factor) + margin) * zoom, (((line.Y - box.Y) * factor) + margin) * zoom, line.Width * factor * zoom, line.Height * factor * zoom);
                View mark;
                switch (annotation)
                {
                    case HighlightAnnotation:
                        // The highlight fills the whole line at 30% of the annotation's opacity.
                        mark = new Path { BackgroundColor = annotation.Color.MultiplyAlpha(annotation.Opacity * 0.3f) };
                        break;
                    case SquigglyAnnotation:
                        // The squiggle occupies a band at the bottom 15% of the line height, and
                        // its stroke width follows the zoom.
                        mark = new Path { Stroke = color, StrokeThickness = zoom, Data = CreateSquiggle(place.Width, place.Height * 0.15).ToGeometry() };
                        place = new Rect(place.X, place.Bottom - (place.Height * 0.15), place.Width, place.Height * 0.15);
                        break;
                    default:
                        // The line is 7% of the zoomed line height, never thinner than 1. For
                        // example, a height of 12 at zoom 2 gives 1.68.
                        double thickness = Math.Max(1, line.Height * factor * zoom * 0.07);
                        // A strike-out is centred vertically. Every other kind, including
                        // Underline, sits on the bottom edge of the line box.
                        double y = annotation is StrikeOutAnnotation ? place.Center.Y - (thickness / 2) : place.Bottom - thickness;
                        mark = new Line { BackgroundColor = color, Stroke = color, StrokeThickness = thickness };
                        place = new Rect(place.X, y, place.Width, thickness);
                        break;
                }

                AbsoluteLayout.SetLayoutBounds(mark, place);
                this.Children.Add(mark);
            }
        }

        /// <summary>Keeps the squiggles' strokes one pixel wide at the zoom.</summary>
        internal void PreserveSquigglyQualityOnZoom()
        {
            // Only paths with Data are touched, so highlights, which have none, keep their look.
            foreach (Path path in this.Children.OfType<Path>().Where(path => path.Data != null))
            {
                path.StrokeThickness = Math.Max(1, AnnotationConstants.ZoomFactor);
            }
        }

        /// <summary>Creates a zigzag across the width, as high as given.</summary>
        private static PathF CreateSquiggle(double width, double height)
        {
            // The path starts at the bottom-left and alternates between the top and the bottom at
            // each step.
            PathF path = new PathF(0, (float)height);
            // A floor of 2 keeps a zero height from making the loop never advance.
            double step = Math.Max(2, height);
            // The path ends at the last whole step within the width. For example, width 25 and
            // height 3 give points at 3, 6, …, 24.
            for (int i = 1; i * step <= width; i++)
            {
                path.LineTo((float)(i * step), i % 2 == 0 ? (float)height : 0);
            }

            return path;
        }

        #endregion
    }
}
