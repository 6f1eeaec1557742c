// Stand-in for Syncfusion.Maui.Core.Internals' pan and zoom input of the interactive scroll view (the maker's scroll view):
// a drag pans the content, a pinch or a double tap zooms it, the wheel scrolls it and a tap is reported on the presented content.
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Turns the input on an interactive scroll view into panning and zooming.</summary>
    public class PanZoomListener : ITouchListener, IPinchGestureListener, IDoubleTapGestureListener, ITapGestureListener
    {
        #region Fields

        private readonly SfInteractiveScrollView scrollView;

        private Point? lastPoint;

        private Point pinchOrigin;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="PanZoomListener"/> class.</summary>
        public PanZoomListener(SfInteractiveScrollView scrollView)
        {
            this.scrollView = scrollView;
        }

        #endregion

        #region Events

        /// <summary>Occurs for every pointer event on the scroll view, after the listener handled it.</summary>
        public event EventHandler<PointerEventArgs>? OnTouch;

        #endregion

        #region Properties

        /// <summary>Gets or sets when a drag pans the content.</summary>
        public PanMode PanMode { get; set; } = PanMode.AlwaysEnabled;

        /// <summary>Gets or sets a value indicating whether a double tap zooms.</summary>
        public bool AllowDoubleTapZoom { get; set; } = true;

        #endregion

        #region Methods

        /// <summary>Pans the content by a drag.</summary>
        void ITouchListener.OnTouch(PointerEventArgs e)
        {
            switch (e.Action)
            {
                case PointerActions.Pressed:
                    this.lastPoint = e.TouchPoint;
                    break;
                case PointerActions.Moved:
                    if (this.lastPoint.HasValue && this.PanMode == PanMode.AlwaysEnabled && this.scrollView.Orientation != ScrollOrientation.Neither)
                    {
                        this.scrollView.IsScrolling = true;
                        this.scrollView.ScrollTo(this.scrollView.ScrollX - (e.TouchPoint.X - this.lastPoint.Value.X), this.scrollView.ScrollY - (e.TouchPoint.Y - this.lastPoint.Value.Y), false);
                    }

                    this.lastPoint = e.TouchPoint;
                    break;
                default:
                    this.lastPoint = null;
                    this.scrollView.IsScrolling = false;
                    break;
            }

            this.OnTouch?.Invoke(this, e);
        }

        /// <summary>Scrolls the content by the wheel.</summary>
        void ITouchListener.OnScrollWheel(ScrollEventArgs e)
        {
            if (this.scrollView.Orientation != ScrollOrientation.Neither)
            {
                this.scrollView.ScrollTo(this.scrollView.ScrollX, this.scrollView.ScrollY + e.ScrollDelta, false);
            }
        }

        /// <summary>Zooms the content by a pinch about the point between the fingers.</summary>
        public void OnPinch(PinchEventArgs e)
        {
            if (!this.scrollView.AllowZoom)
            {
                return;
            }

            switch (e.Status)
            {
                case GestureStatus.Started:
                    this.pinchOrigin = new Point(this.scrollView.ScrollX + e.TouchPoint.X, this.scrollView.ScrollY + e.TouchPoint.Y);
                    this.scrollView.StartZoom(this.pinchOrigin);
                    break;
                case GestureStatus.Running:
                    this.scrollView.ChangeZoom(this.scrollView.ZoomFactor * e.Scale, this.pinchOrigin);
                    break;
                default:
                    this.scrollView.EndZoom(this.pinchOrigin);
                    break;
            }
        }

        /// <summary>Zooms in (or back to the start) about the tapped point.</summary>
        public void OnDoubleTap(TapEventArgs e)
        {
            if (this.AllowDoubleTapZoom && this.scrollView.AllowZoom)
            {
                double zoom = this.scrollView.ZoomFactor < 2 ? 2 : 1;
                this.scrollView.ZoomTo(zoom, new Point(this.scrollView.ScrollX + e.TapPoint.X, this.scrollView.ScrollY + e.TapPoint.Y));
            }
        }

        /// <summary>Reports a tap on the presented content, in the content's coordinates.</summary>
        public void OnTap(TapEventArgs e)
        {
            this.scrollView.PresentedContent?.OnTapped(new TapEventArgs(new Point(this.scrollView.ScrollX + e.TapPoint.X, this.scrollView.ScrollY + e.TapPoint.Y), e.NoOfTapCount));
        }

        #endregion
    }
}
