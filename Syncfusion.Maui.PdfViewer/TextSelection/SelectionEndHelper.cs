using Microsoft.Maui.Controls.Shapes;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Holds the two bubbles at the ends of a text selection on touch devices and places them at the selected lines.</summary>
    internal class SelectionEndHelper
    {
        #region Fields

        /// <summary>The size in pixels of a bubble on the screen.</summary>
        private const double BubbleSize = 20;

        /// <summary>The zoom factor the bubbles are scaled against.</summary>
        private double zoomFactor = 1;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="SelectionEndHelper"/> class.</summary>
        internal SelectionEndHelper()
        {
            this.StartSelectionBubble = this.CreateBubble();
            this.EndSelectionBubble = this.CreateBubble();
        }

        #endregion

        #region Properties

        /// <summary>Gets the bubble at the start of the selection.</summary>
        internal View StartSelectionBubble { get; }

        /// <summary>Gets the bubble at the end of the selection.</summary>
        internal View EndSelectionBubble { get; }

        /// <summary>Gets or sets a value indicating whether the bubbles are added to a page.</summary>
        internal bool IsSelectionBubblesAdded { get; set; }

        /// <summary>Gets the text info manager whose selection the bubbles follow.</summary>
        internal TextInfoManager? TextInfoManager { get; private set; }

        /// <summary>Gets the size of a bubble in page units at the zoom.</summary>
        internal double PathSize
        {
            // Dividing by the zoom keeps the bubble 20 pixels on screen. At zoom 2 it is 10 page
            // units.
            get { return BubbleSize / this.zoomFactor; }
        }

        /// <summary>Gets the rotation in degrees (0, 90, 180 or 270) of the page the bubbles are on.</summary>
        internal double Rotation { get; private set; }

        #endregion

        #region Methods

        /// <summary>Hands the helper the text info manager.</summary>
        internal void AssignTextInfoManager(TextInfoManager textInfoManager)
        {
            this.TextInfoManager = textInfoManager;
        }

        /// <summary>Returns whether the point lies on the start or, when <paramref name="isEnd"/>, the end bubble.</summary>
        internal bool IsPathSelected(Point point, bool isEnd)
        {
            View bubble = isEnd ? this.EndSelectionBubble : this.StartSelectionBubble;
            // While the bubbles are not added, this is always false, even if stale bounds remain.
            return this.IsSelectionBubblesAdded && AbsoluteLayout.GetLayoutBounds(bubble).Contains(point);
        }

        /// <summary>Moves the bubbles out of sight.</summary>
        internal void Reset()
        {
            AbsoluteLayout.SetLayoutBounds(this.StartSelectionBubble, Rect.Zero);
            AbsoluteLayout.SetLayoutBounds(this.EndSelectionBubble, Rect.Zero);
        }

        /// <summary>Takes the page rotation and the zoom factor the bubbles are drawn at.</summary>
        internal void SetRotateAndScale(Syncfusion.Pdf.PdfPageRotateAngle rotation, double zoomFactor)
        {
            // The angle enum is taken as a count of quarter turns, so 1 gives 90 degrees.
            this.Rotation = (int)rotation * 90;
            // A zero or negative zoom falls back to 1, so PathSize never divides by zero.
            this.zoomFactor = zoomFactor > 0 ? zoomFactor : 1;
        }

        /// <summary>Places the bubbles at the start of the first and the end of the last selected line.</summary>
        internal void SetSelectionEndPosition(List<Rect> lineBounds)
        {
            // A null or empty list hides both bubbles.
            if (lineBounds == null || lineBounds.Count == 0)
            {
                this.Reset();
                return;
            }

            // With a single line, both bubbles sit on that same line.
            Rect first = lineBounds[0];
            Rect last = lineBounds[lineBounds.Count - 1];
            AbsoluteLayout.SetLayoutBounds(this.StartSelectionBubble, this.GetBubbleBounds(first, false));
            AbsoluteLayout.SetLayoutBounds(this.EndSelectionBubble, this.GetBubbleBounds(last, true));
        }

        /// <summary>Returns the bounds of a bubble beside the line, on the side the page's rotation puts below the text.</summary>
        private Rect GetBubbleBounds(Rect line, bool isEnd)
        {
            double size = this.PathSize;
            // Each case puts the bubble on the side that the rotation turns into "below the text".
            // The bubble is centred on the start or end of the line along the text direction.
            switch (this.Rotation)
            {
                case 90:
                    return new Rect(line.Left - size, isEnd ? line.Bottom - size / 2 : line.Top - size / 2, size, size);
                case 180:
                    return new Rect(isEnd ? line.Left - size / 2 : line.Right - size / 2, line.Top - size, size, size);
                case 270:
                    return new Rect(line.Right, isEnd ? line.Top - size / 2 : line.Bottom - size / 2, size, size);
                default:
                    // This covers rotation 0 and any other value. With Left 100, Bottom 50 and
                    // size 10, the start bubble is (95, 50, 10, 10).
                    return new Rect(isEnd ? line.Right - size / 2 : line.Left - size / 2, line.Bottom, size, size);
            }
        }

        /// <summary>Creates a round bubble in the selection colour.</summary>
        private View CreateBubble()
        {
            // InputTransparent lets touches reach the page beneath. Hits on the bubbles are found
            // through IsPathSelected instead.
            return new Ellipse { Fill = new SolidColorBrush(Color.FromArgb("#0078D7")), InputTransparent = true };
        }

        #endregion
    }
}
