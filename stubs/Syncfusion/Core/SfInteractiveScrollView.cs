// Stand-in for Syncfusion.Maui.Core.Internals' SfInteractiveScrollView (the maker's scroll view): one content view laid out
// at its full size in the scroll direction and shifted by the scroll offsets, which ScrollTo sets within the content.
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Scrolls one content view.</summary>
    public class SfInteractiveScrollView : SfView
    {
        private View? content;

        /// <summary>Occurs when the scroll offsets change.</summary>
        public event EventHandler<ScrollChangedEventArgs>? ScrollChanged;

        /// <summary>Gets or sets the content.</summary>
        public View? Content
        {
            get => this.content;
            set
            {
                if (this.content != null)
                {
                    this.Children.Remove(this.content);
                }

                this.content = value;
                if (value != null)
                {
                    this.Children.Add(value);
                }
            }
        }

        /// <summary>Gets or sets the directions the content scrolls in.</summary>
        public ScrollOrientation Orientation { get; set; } = ScrollOrientation.Vertical;

        /// <summary>Gets the horizontal scroll offset.</summary>
        public double ScrollX { get; private set; }

        /// <summary>Gets the vertical scroll offset.</summary>
        public double ScrollY { get; private set; }

        private bool ScrollsHorizontally => this.Orientation == ScrollOrientation.Horizontal || this.Orientation == ScrollOrientation.Both;

        private bool ScrollsVertically => this.Orientation == ScrollOrientation.Vertical || this.Orientation == ScrollOrientation.Both;

        /// <summary>Scrolls to the offsets, kept within the content.</summary>
        public void ScrollTo(double x, double y, bool animated)
        {
            Size contentSize = this.content?.DesiredSize ?? Size.Zero;
            double newX = this.ScrollsHorizontally ? Math.Clamp(x, 0, Math.Max(0, contentSize.Width - this.Width)) : 0;
            double newY = this.ScrollsVertically ? Math.Clamp(y, 0, Math.Max(0, contentSize.Height - this.Height)) : 0;
            if (newX == this.ScrollX && newY == this.ScrollY)
            {
                return;
            }

            this.ScrollX = newX;
            this.ScrollY = newY;
            this.Arrange(this.Frame);
            this.ScrollChanged?.Invoke(this, new ScrollChangedEventArgs(newX, newY));
        }

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            if (this.content == null)
            {
                return Size.Zero;
            }

            Size size = this.content.Measure(this.ScrollsHorizontally ? double.PositiveInfinity : widthConstraint, this.ScrollsVertically ? double.PositiveInfinity : heightConstraint);
            return new Size(Math.Min(size.Width, widthConstraint), Math.Min(size.Height, heightConstraint));
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            if (this.content != null)
            {
                Size size = this.content.DesiredSize;
                this.ScrollX = Math.Min(this.ScrollX, Math.Max(0, size.Width - bounds.Width));
                this.ScrollY = Math.Min(this.ScrollY, Math.Max(0, size.Height - bounds.Height));
                double width = this.ScrollsHorizontally ? Math.Max(size.Width, bounds.Width) : bounds.Width;
                double height = this.ScrollsVertically ? Math.Max(size.Height, bounds.Height) : bounds.Height;
                this.content.Arrange(new Rect(bounds.X - this.ScrollX, bounds.Y - this.ScrollY, width, height));
            }

            return bounds.Size;
        }
    }
}
