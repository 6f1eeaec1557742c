using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The canvas of the ink mode: a drag draws a stroke; the first stroke of a session makes an ink annotation, later ones join it while the settings aggregate strokes.</summary>
    internal class InkCanvasExt : AnnotationCanvas
    {
        #region Fields

        /// <summary>The stroke being drawn, in the container's units.</summary>
        private List<float>? stroke;

        /// <summary>The ink of the running session that new strokes join.</summary>
        private InkAnnotation? sessionInk;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="InkCanvasExt"/> class that continues the unconfirmed ink, if any.</summary>
        internal InkCanvasExt(AnnotationSettings settings, InkAnnotation? unconfirmedInk)
            : base(settings)
        {
            this.sessionInk = unconfirmedInk;
        }

        #endregion

        #region Methods

        /// <summary>Ends the session: the next stroke makes a new ink.</summary>
        internal void Reset()
        {
            this.sessionInk = null;
            this.stroke = null;
            this.InvalidateDrawable();
        }

        /// <summary>Draws a stroke from press to release; in stylus mode only a stylus draws.</summary>
        public override void OnTouch(PointerEventArgs e)
        {
            // In stylus mode even a finger press is ignored, so no stroke begins and later moves
            // and releases find no stroke.
            if (this.Settings.Ink.TouchScreenInputMode == TouchScreenInputMode.Stylus && e.PointerDeviceType != PointerDeviceType.Stylus)
            {
                return;
            }

            if (e.Action == PointerActions.Pressed)
            {
                // A press always starts a fresh stroke. The list holds x and y alternately, so its
                // count is always even.
                this.stroke = new List<float> { (float)e.TouchPoint.X, (float)e.TouchPoint.Y };
            }
            else if (e.Action == PointerActions.Moved && this.stroke != null)
            {
                this.stroke.Add((float)e.TouchPoint.X);
                this.stroke.Add((float)e.TouchPoint.Y);
                this.InvalidateDrawable();
            }
            else if ((e.Action == PointerActions.Released || e.Action == PointerActions.Cancelled) && this.stroke != null)
            {
                // A cancel completes the stroke just as a release does. Dividing by Scale gives
                // PDF points: with a scale of 2, the point (100, 40) becomes (50, 20).
                this.CompleteStroke(this.stroke.Select(value => value / Scale).ToList());
                // Clearing the stroke stops the preview and makes later moves without a new press
                // do nothing.
                this.stroke = null;
                this.InvalidateDrawable();
            }
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            if (this.stroke == null)
            {
                return;
            }

            canvas.StrokeColor = this.Settings.Ink.Color;
            // The width is in PDF points, so it is scaled to match the container's units the
            // stroke is drawn in.
            canvas.StrokeSize = this.Settings.Ink.BorderWidth * Scale;
            canvas.Alpha = this.Settings.Ink.Opacity;
            // Each segment joins one x,y pair to the next, so a stroke of a single point draws
            // nothing.
            for (int i = 2; i + 1 < this.stroke.Count; i += 2)
            {
                canvas.DrawLine(this.stroke[i - 2], this.stroke[i - 1], this.stroke[i], this.stroke[i + 1]);
            }
        }

        /// <summary>Adds the stroke (in PDF points) to the session's ink, or makes a new ink of it.</summary>
        private void CompleteStroke(List<float> points)
        {
            if (this.sessionInk != null && this.Settings.Ink.AggregateInkStrokes)
            {
                // A stroke that joins the session's ink raises no event; only the stroke that
                // created the ink did. With aggregation off, every stroke makes a new ink.
                this.sessionInk.PointsCollection = this.sessionInk.PointsCollection.Append(points).ToList();
                return;
            }

            InkAnnotation ink = new InkAnnotation(new List<List<float>> { points }, 0);
            ink.SetColor(this.Settings.Ink.Color);
            ink.SetOpacity(this.Settings.Ink.Opacity);
            ink.SetThickness(this.Settings.Ink.BorderWidth);
            // The ink is remembered so that later strokes can join it until Reset.
            this.sessionInk = ink;
            this.OnAnnotationDrawingCompleted(ink);
        }

        #endregion
    }
}
