// Stand-in for .NET MAUI's Microsoft.Maui.Controls.ScrollView: shows part of its content and scrolls it. The
// content keeps its own bounds; ScrollX and ScrollY say which part shows. ScrollToAsync moves there (stepping on the
// dispatcher when animated) within the content's extent and raises Scrolled at each step.
namespace Microsoft.Maui.Controls
{
    /// <summary>A view that scrolls its content.</summary>
    public class ScrollView : View
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ScrollView), null, propertyChanged: OnContentChanged);
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(ScrollOrientation), typeof(ScrollView), ScrollOrientation.Vertical, propertyChanged: (b, o, n) => ((ScrollView)b).InvalidateMeasure());

        /// <summary>Occurs when the scroll position changes.</summary>
        public event EventHandler<ScrolledEventArgs>? Scrolled;

        /// <summary>Gets or sets the content.</summary>
        public View? Content { get => (View?)this.GetValue(ContentProperty); set => this.SetValue(ContentProperty, value); }

        /// <summary>Gets or sets the directions the content scrolls in.</summary>
        public ScrollOrientation Orientation { get => (ScrollOrientation)this.GetValue(OrientationProperty); set => this.SetValue(OrientationProperty, value); }

        /// <summary>Gets or sets when the vertical scroll bar shows.</summary>
        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }

        /// <summary>Gets or sets when the horizontal scroll bar shows.</summary>
        public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; }

        /// <summary>Gets the horizontal scroll position.</summary>
        public double ScrollX { get; private set; }

        /// <summary>Gets the vertical scroll position.</summary>
        public double ScrollY { get; private set; }

        /// <summary>Gets the size of the content.</summary>
        public Size ContentSize { get; private set; }

        internal override IEnumerable<Element> LogicalChildrenInternal => this.Content == null ? Array.Empty<Element>() : new Element[] { this.Content };

        /// <summary>Scrolls to a position, at once or stepping on the dispatcher.</summary>
        public Task ScrollToAsync(double x, double y, bool animated)
        {
            this.AbortAnimation("ScrollTo");
            x = Clamp(x, this.ContentSize.Width - this.Width);
            y = Clamp(y, this.ContentSize.Height - this.Height);
            if (!animated)
            {
                this.SetScrolledPosition(x, y);
                return Task.CompletedTask;
            }

            var done = new TaskCompletionSource<bool>();
            double startX = this.ScrollX;
            double startY = this.ScrollY;
            this.Animate("ScrollTo", value => this.SetScrolledPosition(startX + ((x - startX) * value), startY + ((y - startY) * value)), length: 250, finished: (value, cancelled) => done.TrySetResult(true));
            return done.Task;
        }

        /// <inheritdoc/>
        protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
        {
            if (this.Content == null)
            {
                return Size.Zero;
            }

            bool horizontal = this.Orientation == ScrollOrientation.Horizontal || this.Orientation == ScrollOrientation.Both;
            bool vertical = this.Orientation == ScrollOrientation.Vertical || this.Orientation == ScrollOrientation.Both;
            this.ContentSize = this.Content.Measure(horizontal ? double.PositiveInfinity : widthConstraint, vertical ? double.PositiveInfinity : heightConstraint);
            return new Size(double.IsInfinity(widthConstraint) ? this.ContentSize.Width : widthConstraint, double.IsInfinity(heightConstraint) ? this.ContentSize.Height : heightConstraint);
        }

        /// <inheritdoc/>
        protected override Size ArrangeOverride(Rect bounds)
        {
            this.Frame = this.ComputeFrame(bounds);
            if (this.Content != null)
            {
                this.ContentSize = this.Content.DesiredSize;
                this.Content.Arrange(new Rect(0, 0, Math.Max(this.Width, this.ContentSize.Width), Math.Max(this.Height, this.ContentSize.Height)));
                double x = Clamp(this.ScrollX, this.ContentSize.Width - this.Width);
                double y = Clamp(this.ScrollY, this.ContentSize.Height - this.Height);
                if (x != this.ScrollX || y != this.ScrollY)
                {
                    this.SetScrolledPosition(x, y);
                }
            }

            return this.Frame.Size;
        }

        private static double Clamp(double value, double maximum)
        {
            return Math.Max(0, Math.Min(value, Math.Max(0, maximum)));
        }

        private static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ScrollView view = (ScrollView)bindable;
            if (oldValue is View old)
            {
                old.Parent = null;
            }

            if (newValue is View content)
            {
                content.Parent = view;
            }

            view.InvalidateMeasure();
        }

        private void SetScrolledPosition(double x, double y)
        {
            if (x == this.ScrollX && y == this.ScrollY)
            {
                return;
            }

            this.ScrollX = x;
            this.ScrollY = y;
            this.Scrolled?.Invoke(this, new ScrolledEventArgs(x, y));
        }
    }
}
