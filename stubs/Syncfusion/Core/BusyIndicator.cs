// Stand-in for Syncfusion.Maui.Core's BusyIndicator (the maker's busy indicator): a spinning arc that shows while busy.
namespace Syncfusion.Maui.Core
{
    /// <summary>Shows that work is going on.</summary>
    public class BusyIndicator : SfView
    {
        public BusyIndicator()
        {
            this.DrawingOrder = DrawingOrder.BelowContent;
            this.IsVisible = false;
            this.InputTransparent = true;
        }

        /// <summary>Gets a value indicating whether the indicator shows.</summary>
        public bool IsBusy { get; private set; }

        /// <summary>Shows or hides the indicator.</summary>
        public void CanShowBusy(bool isBusy)
        {
            this.IsBusy = isBusy;
            this.IsVisible = isBusy;
            this.InvalidateDrawable();
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            if (this.IsBusy)
            {
                float size = Math.Min(40, Math.Min(dirtyRect.Width, dirtyRect.Height));
                canvas.StrokeColor = Colors.Gray;
                canvas.StrokeSize = 3;
                canvas.DrawArc(dirtyRect.Center.X - (size / 2), dirtyRect.Center.Y - (size / 2), size, size, 0, 270, false, false);
            }
        }
    }
}
