// Stand-in for the maker's annotation engine (Syncfusion.Maui.Core.Annotations): the eraser pointer, a circle as wide as
// the eraser that follows the pointer while ink is erased.
namespace Syncfusion.Maui.Core.Annotations
{
    /// <summary>The pointer of the ink eraser.</summary>
    public class InkEraserView : SfView
    {
        /// <summary>Initializes a new instance of the <see cref="InkEraserView"/> class.</summary>
        public InkEraserView(float thickness)
        {
            this.Thickness = thickness;
            this.DrawingOrder = DrawingOrder.BelowContent;
        }

        /// <summary>Gets or sets the width of the eraser, in screen units.</summary>
        public float Thickness { get; set; }

        /// <summary>Draws the eraser circle within the view.</summary>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            RectF circle = new RectF(0.5f, 0.5f, (float)this.Width - 1, (float)this.Height - 1);
            canvas.FillColor = Colors.White.WithAlpha(0.5f);
            canvas.FillEllipse(circle);
            canvas.StrokeColor = Colors.Gray;
            canvas.StrokeSize = 1;
            canvas.DrawEllipse(circle);
        }
    }
}
