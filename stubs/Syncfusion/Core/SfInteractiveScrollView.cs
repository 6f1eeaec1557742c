// Stand-in for Syncfusion.Maui.Core.Internals' SfInteractiveScrollView (the maker's scroll view): one content view shifted by
// the scroll offsets, which ScrollTo keeps within the extent (the zoomed content size when one is set, else the content's
// size); ZoomTo and its pan-and-zoom listener (drag, pinch, double tap, wheel, tap) zoom and pan it, raising the zoom
// and scroll events; the offsets, viewport and zoom factor raise PropertyChanged so they can be bound.
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Scrolls and zooms one content view.</summary>
    public class SfInteractiveScrollView : SfView
    {
        #region Fields

        private View? content;

        private double scrollX;

        private double scrollY;

        private double zoomFactor = 1;

        private Size? extentSize;

        /// <summary>The listener that turns the input on the view into panning and zooming.</summary>
        public PanZoomListener? m_panZoomListener;

        #endregion

        #region Constructor

        public SfInteractiveScrollView()
        {
            this.m_panZoomListener = new PanZoomListener(this);
            this.AddTouchListener(this.m_panZoomListener);
            this.AddGestureListener(this.m_panZoomListener);
        }

        #endregion

        #region Events

        /// <summary>Occurs when the scroll offsets change.</summary>
        public event EventHandler<ScrollChangedEventArgs>? ScrollChanged;

        /// <summary>Occurs when a zoom starts.</summary>
        public event EventHandler<ZoomEventArgs>? ZoomStarted;

        /// <summary>Occurs when the zoom factor changes during a zoom.</summary>
        public event EventHandler<ZoomEventArgs>? ZoomChanged;

        /// <summary>Occurs when a zoom ends.</summary>
        public event EventHandler<ZoomEventArgs>? ZoomEnded;

        #endregion

        #region Properties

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

        /// <summary>Gets the content as presented, which reports the taps on it.</summary>
        public ScrollViewContentPresenter? PresentedContent { get; } = new ScrollViewContentPresenter();

        /// <summary>Gets or sets the directions the content scrolls in.</summary>
        public ScrollOrientation Orientation { get; set; } = ScrollOrientation.Vertical;

        /// <summary>Gets the horizontal scroll offset.</summary>
        public double ScrollX
        {
            get => this.scrollX;
            private set => this.SetField(ref this.scrollX, value);
        }

        /// <summary>Gets the vertical scroll offset.</summary>
        public double ScrollY
        {
            get => this.scrollY;
            private set => this.SetField(ref this.scrollY, value);
        }

        /// <summary>Gets or sets the horizontal offset as a proportion of the scrollable width.</summary>
        public double ScrollXProportion
        {
            get => this.MaxScrollX > 0 ? this.ScrollX / this.MaxScrollX : 0;
            set => this.ScrollTo(value * this.MaxScrollX, this.ScrollY, false);
        }

        /// <summary>Gets or sets the vertical offset as a proportion of the scrollable height.</summary>
        public double ScrollYProportion
        {
            get => this.MaxScrollY > 0 ? this.ScrollY / this.MaxScrollY : 0;
            set => this.ScrollTo(this.ScrollX, value * this.MaxScrollY, false);
        }

        /// <summary>Gets the width of the visible area.</summary>
        public double ViewportWidth => Math.Max(0, this.Width);

        /// <summary>Gets the height of the visible area.</summary>
        public double ViewportHeight => Math.Max(0, this.Height);

        /// <summary>Gets or sets the size of the zoomed content that can be scrolled through; when null, the content's own size.</summary>
        public Size? ExtentSize
        {
            get => this.extentSize;
            set
            {
                this.extentSize = value;
                this.OnPropertyChanged();
                this.ScrollTo(this.ScrollX, this.ScrollY, false);
            }
        }

        /// <summary>Gets the size of the area the content is presented in: the extent, at least the viewport.</summary>
        public Size ContentSize => new Size(Math.Max(this.Extent.Width, this.ViewportWidth), Math.Max(this.Extent.Height, this.ViewportHeight));

        /// <summary>Gets the zoom factor.</summary>
        public double ZoomFactor
        {
            get => this.zoomFactor;
            private set => this.SetField(ref this.zoomFactor, value);
        }

        /// <summary>Gets or sets the smallest zoom factor.</summary>
        public double MinZoomFactor { get; set; } = 1;

        /// <summary>Gets or sets the largest zoom factor.</summary>
        public double MaxZoomFactor { get; set; } = 4;

        /// <summary>Gets or sets a value indicating whether pinch and double tap zoom.</summary>
        public bool AllowZoom { get; set; } = true;

        /// <summary>Gets or sets a value indicating whether the content is being scrolled by input.</summary>
        public bool IsScrolling { get; set; }

        /// <summary>Gets or sets when the vertical scroll bar shows.</summary>
        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }

        private Size Extent => this.extentSize ?? this.content?.DesiredSize ?? Size.Zero;

        private double MaxScrollX => Math.Max(0, this.Extent.Width - this.ViewportWidth);

        private double MaxScrollY => Math.Max(0, this.Extent.Height - this.ViewportHeight);

        private bool ScrollsHorizontally => this.Orientation != ScrollOrientation.Vertical;

        private bool ScrollsVertically => this.Orientation != ScrollOrientation.Horizontal;

        #endregion

        #region Methods

        /// <summary>Scrolls to the offsets, kept within the extent.</summary>
        public void ScrollTo(double x, double y, bool animated)
        {
            double newX = this.ScrollsHorizontally ? Math.Clamp(x, 0, this.MaxScrollX) : 0;
            double newY = this.ScrollsVertically ? Math.Clamp(y, 0, this.MaxScrollY) : 0;
            if (newX == this.ScrollX && newY == this.ScrollY)
            {
                return;
            }

            double horizontalChange = newX - this.ScrollX;
            double verticalChange = newY - this.ScrollY;
            this.ScrollX = newX;
            this.ScrollY = newY;
            if (this.Width >= 0)
            {
                this.Arrange(this.Frame);
            }

            this.ScrollChanged?.Invoke(this, new ScrollChangedEventArgs(newX, newY, horizontalChange, verticalChange));
        }

        /// <summary>Scrolls to the offsets; the scroll is done when the task returns.</summary>
        public Task ScrollToAsync(double x, double y, bool animated)
        {
            this.ScrollTo(x, y, animated);
            return Task.CompletedTask;
        }

        /// <summary>Zooms to a factor (kept within the smallest and largest) about a point of the content, by default its top left corner in view.</summary>
        public void ZoomTo(double zoomFactor, Point? zoomOrigin)
        {
            Point origin = zoomOrigin ?? new Point(this.ScrollX, this.ScrollY);
            this.StartZoom(origin);
            this.ChangeZoom(zoomFactor, origin);
            this.EndZoom(origin);
        }

        /// <summary>Starts a zoom about a point of the content.</summary>
        internal void StartZoom(Point origin)
        {
            this.ZoomStarted?.Invoke(this, new ZoomEventArgs(this.ZoomFactor, origin));
        }

        /// <summary>Changes the zoom factor during a zoom.</summary>
        internal void ChangeZoom(double zoomFactor, Point origin)
        {
            this.ZoomFactor = Math.Clamp(zoomFactor, this.MinZoomFactor, Math.Max(this.MinZoomFactor, this.MaxZoomFactor));
            this.ZoomChanged?.Invoke(this, new ZoomEventArgs(this.ZoomFactor, origin));
        }

        /// <summary>Ends a zoom.</summary>
        internal void EndZoom(Point origin)
        {
            this.ZoomEnded?.Invoke(this, new ZoomEventArgs(this.ZoomFactor, origin));
        }

        /// <inheritdoc/>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            this.OnPropertyChanged(nameof(this.ViewportWidth));
            this.OnPropertyChanged(nameof(this.ViewportHeight));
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
                this.ScrollX = Math.Min(this.ScrollX, Math.Max(0, this.Extent.Width - bounds.Width));
                this.ScrollY = Math.Min(this.ScrollY, Math.Max(0, this.Extent.Height - bounds.Height));
                double width = this.ScrollsHorizontally ? Math.Max(size.Width, bounds.Width) : bounds.Width;
                double height = this.ScrollsVertically ? Math.Max(size.Height, bounds.Height) : bounds.Height;
                this.content.Arrange(new Rect(bounds.X - this.ScrollX, bounds.Y - this.ScrollY, width, height));
            }

            return bounds.Size;
        }

        private void SetField(ref double field, double value, [System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            if (field != value)
            {
                field = value;
                this.OnPropertyChanged(propertyName);
            }
        }

        #endregion
    }
}
