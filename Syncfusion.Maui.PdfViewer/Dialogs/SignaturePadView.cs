using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The pad of the signature dialog: a drag draws a stroke; the strokes are kept as points (x and y in turn) in the pad's units.</summary>
    internal class SignaturePadView : Syncfusion.Maui.Core.SfView, ITouchListener
    {
        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="SignaturePadView"/> class.</summary>
        internal SignaturePadView()
        {
            // Strokes are drawn above any content of the view.
            this.DrawingOrder = Syncfusion.Maui.Core.DrawingOrder.AboveContent;
            this.BackgroundColor = Colors.White;
            this.AddTouchListener(this);
        }

        #endregion

        #region Properties

        /// <summary>Gets the strokes drawn.</summary>
        internal List<List<float>> Strokes { get; } = new List<List<float>>();

        /// <summary>Gets or sets the colour of the strokes.</summary>
        internal Color StrokeColor { get; set; } = Colors.Black;

        #endregion

        #region Methods

        /// <summary>Starts a stroke on press and extends it while the pointer moves.</summary>
        public void OnTouch(PointerEventArgs e)
        {
            if (e.Action == PointerActions.Pressed)
            {
                // A press starts a new stroke holding a single point. A line appears only after
                // the first move, because one point gives no segment.
                this.Strokes.Add(new List<float> { (float)e.TouchPoint.X, (float)e.TouchPoint.Y });
            }
            else if (e.Action == PointerActions.Moved && this.Strokes.Count > 0)
            {
                // A move extends only the latest stroke. A move before any press is ignored by the
                // count check.
                this.Strokes[^1].Add((float)e.TouchPoint.X);
                this.Strokes[^1].Add((float)e.TouchPoint.Y);
                this.InvalidateDrawable();
            }
        }

        /// <summary>Removes the strokes.</summary>
        internal void ClearStrokes()
        {
            this.Strokes.Clear();
            this.InvalidateDrawable();
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            canvas.StrokeColor = this.StrokeColor;
            canvas.StrokeSize = 2;
            foreach (List<float> stroke in this.Strokes)
            {
                // Each stroke holds x,y pairs, and segment k joins pair k-1 to pair k. For
                // example, 6 values give 2 segments, and an odd trailing value is skipped.
                for (int i = 2; i + 1 < stroke.Count; i += 2)
                {
                    canvas.DrawLine(stroke[i - 2], stroke[i - 1], stroke[i], stroke[i + 1]);
                }
            }
        }

        #endregion
    }
}
