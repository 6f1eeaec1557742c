// Stand-in for Syncfusion.Maui.Core's SfTooltip (the maker's tooltip): Show places its content beside a target, on the side
// of its Position, kept within the owner's bounds; Hide takes it away.
namespace Syncfusion.Maui.Core
{
    /// <summary>Shows a content beside a target.</summary>
    public class SfTooltip : SfContentView
    {
        private const double Gap = 4;

        public SfTooltip()
        {
            this.DrawingOrder = DrawingOrder.BelowContent;
            this.IsVisible = false;
        }

        /// <summary>Gets or sets the side of the target the tooltip shows on.</summary>
        public TooltipPosition Position { get; set; } = TooltipPosition.Bottom;

        /// <summary>Gets the bounds the tooltip shows at, in the owner's coordinates.</summary>
        public Rect TooltipRect { get; private set; }

        /// <summary>Shows the tooltip beside the target.</summary>
        public void Show(Rect ownerBounds, Rect targetBounds, bool animate)
        {
            this.IsVisible = true;
            Size size = this.Measure(ownerBounds.Width, ownerBounds.Height);
            double x = this.Position switch
            {
                TooltipPosition.Left or TooltipPosition.Start => targetBounds.Left - Gap - size.Width,
                TooltipPosition.Right => targetBounds.Right + Gap,
                _ => targetBounds.Center.X - (size.Width / 2),
            };
            double y = this.Position switch
            {
                TooltipPosition.Bottom => targetBounds.Bottom + Gap,
                TooltipPosition.Top => targetBounds.Top - Gap - size.Height,
                _ => targetBounds.Center.Y - (size.Height / 2),
            };
            x = Math.Clamp(x, ownerBounds.Left, Math.Max(ownerBounds.Left, ownerBounds.Right - size.Width));
            y = Math.Clamp(y, ownerBounds.Top, Math.Max(ownerBounds.Top, ownerBounds.Bottom - size.Height));
            this.TooltipRect = new Rect(x, y, size.Width, size.Height);
        }

        /// <summary>Hides the tooltip.</summary>
        public void Hide(bool animate)
        {
            this.IsVisible = false;
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            if (this.Background is SolidColorBrush brush && brush.Color != null)
            {
                canvas.FillColor = brush.Color;
                canvas.FillRoundedRectangle(dirtyRect, 4);
            }
        }
    }
}
