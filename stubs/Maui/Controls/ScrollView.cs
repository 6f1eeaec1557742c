// Stand-in for .NET MAUI's Microsoft.Maui.Controls.ScrollView: one content view measured without a height
// limit, a scroll position kept within the content, ScrollToAsync and the Scrolled event.
namespace Microsoft.Maui.Controls
{
    /// <summary>Scrolls its content vertically.</summary>
    public class ScrollView : View
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ScrollView), null, propertyChanged: OnContentChanged);

        /// <summary>Occurs when the scroll position changes.</summary>
        public event EventHandler<ScrolledEventArgs>? Scrolled;

        /// <summary>Gets or sets the content.</summary>
        public View? Content { get => (View?)this.GetValue(ContentProperty); set => this.SetValue(ContentProperty, value); }

        /// <summary>Gets the horizontal scroll position.</summary>
        public double ScrollX { get; private set; }

        /// <summary>Gets the vertical scroll position.</summary>
        public double ScrollY { get; private set; }

        /// <summary>Gets the size of the content.</summary>
        public Size ContentSize { get; private set; }

        internal override IEnumerable<Element> LogicalChildrenInternal => this.Content == null ? Array.Empty<Element>() : new Element[] { this.Content };

        /// <summary>Scrolls to a position, kept within the content; the stand-in does not animate.</summary>
        public Task ScrollToAsync(double x, double y, bool animated)
        {
            double maxX = Math.Max(0, this.ContentSize.Width - Math.Max(0, this.Width));
            double maxY = Math.Max(0, this.ContentSize.Height - Math.Max(0, this.Height));
            x = Math.Clamp(x, 0, maxX);
            y = Math.Clamp(y, 0, maxY);
            if (x != this.ScrollX || y != this.ScrollY)
            {
                this.ScrollX = x;
                this.ScrollY = y;
                this.Scrolled?.Invoke(this, new ScrolledEventArgs(x, y));
            }

            return Task.CompletedTask;
        }

        /// <inheritdoc/>
        protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
        {
            if (this.Content == null)
            {
                return Size.Zero;
            }

            Size content = this.Content.Measure(widthConstraint, double.PositiveInfinity);
            return new Size(Math.Min(content.Width, widthConstraint), Math.Min(content.Height, heightConstraint));
        }

        /// <inheritdoc/>
        protected override Size ArrangeOverride(Rect bounds)
        {
            this.Frame = this.ComputeFrame(bounds);
            if (this.Content != null)
            {
                Size content = this.Content.DesiredSize;
                this.ContentSize = new Size(Math.Max(content.Width, this.Width), content.Height);
                this.Content.Arrange(new Rect(0, 0, this.ContentSize.Width, this.ContentSize.Height));
            }

            return this.Frame.Size;
        }

        private static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ScrollView view = (ScrollView)bindable;
            if (oldValue is View old && old.Parent == view)
            {
                old.Parent = null;
            }

            if (newValue is View content)
            {
                content.Parent = view;
            }

            view.InvalidateMeasure();
        }
    }
}
