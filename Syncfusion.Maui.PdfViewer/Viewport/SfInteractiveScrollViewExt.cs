using System.Timers;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents the viewer extension for the interactive scroll view for PDF viewer.
    /// </summary>
    internal partial class SfInteractiveScrollViewExt : SfInteractiveScrollView
    {
        /// <summary>
        /// Represent a timer used for data request.
        /// </summary>
        private System.Timers.Timer? m_dataRequestTimer;

        /// <summary>
        /// Manages the viewport data.
        /// </summary>
        private ViewportManager? m_viewportManager;

        /// <summary>
        /// Represents the event arguments for ZoomChangingCompleted event.
        /// </summary>
        private EventArgs? m_zoomChangingCompletedEventArgs;

        /// <summary>
        /// Event triggered when Zoom changing is completed.
        /// </summary>
        internal event EventHandler<EventArgs>? ZoomChangingCompleted;

        /// <summary>
        /// Represents the horizontal alignment proportion of the content.
        /// </summary>
        private double m_contentHorizontalAlignmentProportion = 0.5;

        /// <summary>
        /// Represents the vertical alignment proportion of the content.
        /// </summary>
        private double m_contentVerticalAlignmentProportion = 0.5;

        /// <summary>
        /// Represents the original content size.
        /// </summary>
        private Size m_originalContentSize = Size.Zero;

        /// <summary>
        /// Represents the starting zoom factor along the x-axis.
        /// </summary>
        private double m_startZoomFactorX = 1d;

        /// <summary>
        /// Represents the starting zoom factor along the y-axis.
        /// </summary>
        private double m_startZoomFactorY = 1d;

        /// <summary>
        /// Represents the starting origin of the zoom.
        /// </summary>
        private Point m_startZoomOrigin = Point.Zero;

        /// <summary>
        /// Indicates whether a zoom change is awaiting the completion notification.
        /// </summary>
        private bool m_isZoomChangeRequested = false;

        /// <summary>
        /// Represents the previous scroll offsetX.
        /// </summary>
        private double m_previousScrollX = -1;

        /// <summary>
        /// Represents the previous scroll offsetY.
        /// </summary>
        private double m_previousScrollY = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="SfInteractiveScrollViewExt"/> class.
        /// </summary>
        internal SfInteractiveScrollViewExt()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the components of the scroll view.
        /// </summary>
        private void InitializeComponent()
        {
            FlowDirection = FlowDirection.LeftToRight;
            AllowZoom = true;
            Orientation = ScrollOrientation.Both;
            m_dataRequestTimer = new System.Timers.Timer();
            m_dataRequestTimer.Interval = 100;
            m_dataRequestTimer.Elapsed += OnDataRequestTimerElapsed;
            ScrollChanged += OnScrollChanged;
        }

        /// <summary>
        /// Updates the viewport manager with the current scroll and viewport data.
        /// </summary>
        /// <param name="isIntermediate">Indicates whether the update is intermediate.</param>
        /// <param name="isVerticallyIncreased">Indicates whether the vertical scroll has increased.</param>
        private void UpdateViewportManagerData(bool isIntermediate, bool isVerticallyIncreased = false)
        {
            // MatchParent is resolved by walking up the parents.
            FlowDirection direction = FlowDirection;
            if (direction == FlowDirection.MatchParent)
            {
                direction = GetEffectiveFlowDirection(this);
            }

            // With no extent, or left-to-right, offsets are passed as they are. Right-to-left
            // sends the distance from the right edge instead. Example: extent 2000, viewport 500,
            // ScrollX 300 gives 1200.
            if (!ExtentSize.HasValue || direction == FlowDirection.LeftToRight)
            {
                m_viewportManager?.UpdateScrollData(ScrollX, ScrollY, ViewportWidth, ViewportHeight, isIntermediate, isVerticallyIncreased);
            }
            else if (direction == FlowDirection.RightToLeft)
            {
                m_viewportManager?.UpdateScrollData(ExtentSize.Value.Width - ScrollX - ViewportWidth, ScrollY, ViewportWidth, ViewportHeight, isIntermediate, isVerticallyIncreased);
            }
        }

        /// <summary>
        /// Handles the ZoomStarted event of the scroll view.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void OnZoomStarted(object? sender, ZoomEventArgs e)
        {
            // Before the first scale change, the anchor moves to the zoom origin. Translation
            // offsets the move so the content does not jump. Each anchor call also records the
            // start origin and start scale that OnZoomEnded uses.
            if (Content == null)
                return;

            Content.AnchorX = GetDesiredAnchorX(e.ZoomFactor, e.ZoomOrigin.X);
            Content.TranslationX = GetDesiredTranslationX(Content.AnchorX, Content.Scale);

            Content.AnchorY = GetDesiredAnchorY(e.ZoomFactor, e.ZoomOrigin.Y);
            Content.TranslationY = GetDesiredTranslationY(Content.AnchorY, Content.Scale);
            // X is done before Y and the anchors before their translations. Each translation uses
            // the anchor just set.
            m_viewportManager?.InvokeZoomStarted();
        }

        /// <summary>
        /// Handles the ZoomChanged event of the scroll view.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void OnZoomChanged(object? sender, ZoomEventArgs e)
        {
            if (Content == null)
                return;

            // An anchor still exactly at the centre fallback is re-anchored once the zoomed width
            // overflows the view. The origin is shifted by the overflow, e.g. (1000 × 1.5 - 1200)
            // × 0.5 × 2 = 300.
            if (Content.AnchorX == m_contentHorizontalAlignmentProportion && m_originalContentSize.Width > 0 && m_originalContentSize.Width * e.ZoomFactor > Width)
            {
                Content.AnchorX = GetDesiredAnchorX(e.ZoomFactor, e.ZoomOrigin.X + ((m_originalContentSize.Width * Content.Scale) - Width) * m_contentHorizontalAlignmentProportion * 2);
                Content.TranslationX = GetDesiredTranslationX(Content.AnchorX, Content.Scale);
            }

            if (Content.AnchorY == m_contentVerticalAlignmentProportion && m_originalContentSize.Height > 0 && m_originalContentSize.Height * e.ZoomFactor > Height)
            {
                Content.AnchorY = GetDesiredAnchorY(e.ZoomFactor, e.ZoomOrigin.Y + ((m_originalContentSize.Height * Content.Scale) - Height) * m_contentVerticalAlignmentProportion * 2);
                Content.TranslationY = GetDesiredTranslationY(Content.AnchorY, Content.Scale);
            }

            // Scale is set last. The anchor and translation math above uses the previous scale.
            Content.Scale = e.ZoomFactor;
            m_viewportManager?.InvokeZoomChanged();
        }

        /// <summary>
        /// Handles the ZoomEnded event of the scroll view.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private async void OnZoomEnded(object? sender, ZoomEventArgs e)
        {
            // The manager gets the final zoom even when there is no content.
            m_viewportManager?.UpdateZoomData(e.ZoomFactor);

            if (Content == null)
                return;

            // Keeps the point under the zoom origin in place: offset = origin × (end / start - 1)
            // + scroll, never below 0. Example: start 1, end 2, origin 300, ScrollX 100 gives 400.
            double xZoomChange = e.ZoomFactor / m_startZoomFactorX;
            double yZoomChange = e.ZoomFactor / m_startZoomFactorY;
            double xOffset = Math.Max(0, m_startZoomOrigin.X * (xZoomChange - 1) + ScrollX);
            double yOffset = Math.Max(0, m_startZoomOrigin.Y * (yZoomChange - 1) + ScrollY);
            ExtentSize = new Size(m_originalContentSize.Width * e.ZoomFactor, m_originalContentSize.Height * e.ZoomFactor);
            Content.TranslationX = GetDesiredTranslationX(Content.AnchorX, Content.Scale);
            Content.TranslationY = GetDesiredTranslationY(Content.AnchorY, Content.Scale);

            if (xOffset != ScrollX || yOffset != ScrollY)
            {
                if (m_originalContentSize.Height > 0)
                {
                    // If the new bottom passes the zoomed content height, scroll up by the
                    // overflow. Example: 1000 × 2 = 2000, yOffset 1600, viewport 600 gives 2200,
                    // so scroll to 1400. With zero height no scroll is made, but the flag is still
                    // set.
                    double maxContentEnd = m_originalContentSize.Height * ZoomFactor;
                    double currentViewEnd = yOffset + ViewportHeight;

                    if (currentViewEnd > maxContentEnd)
                    {
                        double viewportOverflow = currentViewEnd - maxContentEnd;
                        double newScrollY = yOffset - viewportOverflow;
                        await ScrollToAsync(xOffset, newScrollY, false);
                    }
                    else
                        await ScrollToAsync(xOffset, yOffset, false);
                }
                // The scroll raises ScrollChanged, which starts the timer. The timer raises
                // ZoomChangingCompleted once the offsets settle.
                m_isZoomChangeRequested = true;
            }
            else if (ExtentSize.Value != Size.Zero)
            {
                // Offsets did not change, so no ScrollChanged will come. The timer is started here
                // so completion is still reported.
                UpdateViewportManagerData(true);

                // We need to restart the timer in case of zoom change.
                if (m_dataRequestTimer != null && !m_dataRequestTimer.Enabled)
                {
                    m_dataRequestTimer?.Start();
                    m_isZoomChangeRequested = true;
                }
            }

            m_viewportManager?.InvokeZoomEnded();
        }

        /// <summary>
        /// Handles the Elapsed event of the data request timer.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void OnDataRequestTimerElapsed(object? sender, ElapsedEventArgs e)
        {
            // Scrolling counts as settled when two ticks 100 ms apart see the same offsets. A
            // moving view only records the offsets and waits. Elapsed runs on a thread-pool
            // thread, not the UI thread.
            if (m_previousScrollX == ScrollX && m_previousScrollY == ScrollY)
            {
                StopDataRequestTimer();
                if (m_isZoomChangeRequested)
                {
                    if (ZoomChangingCompleted != null)
                    {
                        // One EventArgs instance is reused for every raise. Unload drops it.
                        m_zoomChangingCompletedEventArgs ??= new EventArgs();
                        ZoomChangingCompleted?.Invoke(this, m_zoomChangingCompletedEventArgs);
                    }

                    // Cleared so a single zoom reports completion only once.
                    m_isZoomChangeRequested = false;
                }
                UpdateViewportManagerData(false);
            }
            else
            {
                m_previousScrollX = ScrollX;
                m_previousScrollY = ScrollY;
            }
        }

        /// <summary>
        /// Handles the ScrollChanged event of the scroll view.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        internal void OnScrollChanged(object? sender, ScrollChangedEventArgs e)
        {
            if (e.VerticalChange != 0 || e.HorizontalChange != 0)
            {
                // The vertical-increase flag is true only when scrolling down.
                UpdateViewportManagerData(true, e.VerticalChange > 0);
                if (m_dataRequestTimer != null && !m_dataRequestTimer.Enabled)
                {
                    // We cannot assume that timer is stopped. As zooming calls ScrollTo(), it can cause the timer to start because ScrollTo is called.
                    m_previousScrollX = ScrollX;
                    m_previousScrollY = ScrollY;
                    // Seeding the previous offsets first means a view that stops at once settles
                    // on the first tick.
                    m_dataRequestTimer.Start();
                }
            }
            // Raised even when both changes are zero.
            m_viewportManager?.InvokeScrollChanged();
        }

        /// <summary>
        /// Assigns the viewport manager to the scroll view and subscribes to relevant events.
        /// </summary>
        /// <param name="viewportManager">The viewport manager to assign.</param>
        internal void AssignViewportManager(ViewportManager viewportManager)
        {
            m_viewportManager = viewportManager;

            // A single-page view listens only for its own page's scroll requests. Each call
            // subscribes again, so assign a manager only once.
            if (this is SinglePageScrollView)
            {
                m_viewportManager.ScrollRequested -= OnViewportManagerScrollRequested;
                m_viewportManager.SinglePageScrollRequested += OnSinglePageScrollRequested;
            }
            else
                m_viewportManager.ScrollRequested += OnViewportManagerScrollRequested;

            m_viewportManager.PauseScrollRequested += OnPauseScrollRequested;
            m_viewportManager.ResumeScrollRequested += OnResumeScrollRequested;
        }

        /// <summary>
        /// Handles the single page scroll requested event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event data.</param>
        private void OnSinglePageScrollRequested(object? sender, EventArgs e)
        {
            // PageIndex is zero-based and CurrentPageNumber one-based, so index 2 answers page 3.
            if (sender is ViewportManager viewportManager && this is SinglePageScrollView scrollView && scrollView.PageIndex + 1 == viewportManager.CurrentPageNumber)
            {
                // Dispatched because the request may arrive inside a scroll handler.
                DispatcherUtils.Dispatch(this, () => ScrollToWithoutEvent(viewportManager.HorizontalOffset, viewportManager.VerticalOffset));
            }
        }

        /// <summary>
        /// Handles the resume scroll requested event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event data.</param>
        private void OnResumeScrollRequested(object? sender, EventArgs e)
        {
            Orientation = ScrollOrientation.Both;
        }

        /// <summary>
        /// Handles the pause scroll requested event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event data.</param>
        private void OnPauseScrollRequested(object? sender, EventArgs e)
        {
            // Pausing blocks scrolling both ways. Resume always restores Both, whatever the
            // orientation was before.
            Orientation = ScrollOrientation.Neither;
        }

        /// <summary>
        /// Scrolls to the specified position without triggering the scroll changed event.
        /// </summary>
        /// <param name="x">The horizontal offset.</param>
        /// <param name="y">The vertical offset.</param>
        internal void ScrollToWithoutEvent(double x, double y)
        {
            // Detached so a scroll the manager asked for is not reported back to it or restart the
            // timer.
            ScrollChanged -= OnScrollChanged;
            // The manager gets the target clamped to [0, extent - viewport], e.g. x 1800 with
            // extent 2000 and viewport 500 gives 1500. ScrollTo receives x and y as passed.
            double targetX = ExtentSize != null ? Math.Max(0, Math.Min(x, ExtentSize.Value.Width - ViewportWidth)) : x;
            double targetY = ExtentSize != null ? Math.Max(0, Math.Min(y, ExtentSize.Value.Height - ViewportHeight)) : y;
            m_viewportManager?.SetScrollData(targetX, targetY, ViewportWidth, ViewportHeight);
            ScrollTo(x, y, false);
            ScrollChanged += OnScrollChanged;
        }

        /// <summary>
        /// Updates the content size of the view.
        /// </summary>
        /// <param name="width">The new width of the content.</param>
        /// <param name="height">The new height of the content.</param>
        internal void UpdateContentSize(double width, double height)
        {
            m_originalContentSize.Width = width;
            m_originalContentSize.Height = height;
            // The original size is the unzoomed size. The extent is reset to it, i.e. to zoom 1.
            ExtentSize = m_originalContentSize;
        }

        /// <summary>
        /// Activates the scroll view.
        /// And Subscribe the zoom events.
        /// </summary>
        internal void Activate()
        {
            WireZoomEvents();
            AllowUserInteraction();
        }

        /// <summary>
        /// Unloads the scroll view and resets its state.
        /// </summary>
        internal void Unload()
        {
            // ScrollChanged is detached during the reset and reattached so the view can be
            // activated again.
            ScrollChanged -= OnScrollChanged;
            m_startZoomFactorX = 1d;
            m_startZoomFactorY = 1d;
            m_startZoomOrigin = Point.Zero;
            ScrollYProportion = ScrollXProportion = 0;
            UpdateContentSize(0, 0);
            if (ZoomFactor != 1d)
                ZoomTo(1d, null);
            RestrictUserInteraction();
            UnWireZoomEvents();
            ScrollChanged += OnScrollChanged;
            m_zoomChangingCompletedEventArgs = null;
        }

        /// <summary>
        /// Subscribes to zoom-related events.
        /// </summary>
        internal void WireZoomEvents()
        {
            ZoomStarted += OnZoomStarted;
            ZoomChanged += OnZoomChanged;
            ZoomEnded += OnZoomEnded;
        }

        /// <summary>
        /// Allows user interaction with the scroll view.
        /// </summary>
        internal void AllowUserInteraction()
        {
            InputTransparent = false;
        }

        /// <summary>
        /// Gets the coerced minimum zoom factor.
        /// </summary>
        /// <param name="minZoom">The minimum zoom factor.</param>
        /// <returns>The coerced minimum zoom factor.</returns>
        internal object? GetCoercedMinZoom(object? minZoom)
        {
            // The value is parsed from its text. Unparsable values pass through unchanged. A
            // minimum above the maximum becomes the maximum.
            if (minZoom != null && double.TryParse(minZoom.ToString(), out var parsedValue))
            {
                if (parsedValue > MaxZoomFactor)
                    minZoom = MaxZoomFactor;
            }

            return minZoom;
        }

        /// <summary>
        /// Gets the coerced maximum zoom factor.
        /// </summary>
        /// <param name="maxZoom">The maximum zoom factor.</param>
        /// <returns>The coerced maximum zoom factor.</returns>
        internal object? GetCoercedMaxZoom(object? maxZoom)
        {
            // A maximum below the minimum becomes the minimum. Unparsable values pass through
            // unchanged.
            if (maxZoom != null && double.TryParse(maxZoom.ToString(), out var parsedValue))
            {
                if (parsedValue < MinZoomFactor)
                    maxZoom = MinZoomFactor;
            }

            return maxZoom;
        }

        /// <summary>
        /// Gets the coerced zoom factor.
        /// </summary>
        /// <param name="zoom">The zoom factor.</param>
        /// <returns>The coerced zoom factor.</returns>
        internal object? GetCoercedZoom(object? zoom)
        {
            // Out-of-range values become the nearer bound. In-range values return the original
            // object, type unchanged.
            if (zoom != null && double.TryParse(zoom.ToString(), out var parsedValue))
            {
                if (parsedValue > MaxZoomFactor)
                {
                    zoom = MaxZoomFactor;
                }
                else if (parsedValue < MinZoomFactor)
                {
                    zoom = MinZoomFactor;
                }
            }

            return zoom;
        }

        /// <summary>
        /// Gets the available screen space for the scroll view.
        /// </summary>
        /// <returns>The available screen space.</returns>
        internal double GetScreenSpace()
        {
            double deviceWidth = 0;
            double deviceHeight = 0;
            double panelWidth = 0;
            DisplayOrientation currentOrientation = DisplayOrientation.Unknown;

            // Pixels divided by density give device-independent units.
            deviceWidth = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;
            deviceHeight = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density;
            panelWidth = deviceWidth - ViewportWidth;
            currentOrientation = DeviceDisplay.MainDisplayInfo.Orientation;
            // Portrait or a taller viewport returns the viewport width. Otherwise it returns
            // device height minus the width the viewport leaves unused. Example: 2400 by 1080 px
            // at density 3 gives 800 by 360; viewport 700 gives 360 - 100 = 260.
            if (ViewportWidth < ViewportHeight || currentOrientation == DisplayOrientation.Portrait)
                return ViewportWidth;
            else
            {
                return deviceHeight - panelWidth;
            }
        }

        /// <summary>
        /// Handles the scroll requested event from the viewport manager.
        /// </summary>
        /// <param name="sender">The viewport manager.</param>
        /// <param name="e">The event data.</param>
        private void OnViewportManagerScrollRequested(object? sender, EventArgs e)
        {
            if (sender is ViewportManager viewportManager)
            {
                // This is used an async operation becuase scroll to will be called within handler.
                DispatcherUtils.Dispatch(this, () => ScrollToWithoutEvent(viewportManager.HorizontalOffset, viewportManager.VerticalOffset));
            }
        }

        /// <summary>
        /// Unsubscribes from zoom-related events.
        /// </summary>
        private void UnWireZoomEvents()
        {
            ZoomStarted -= OnZoomStarted;
            ZoomChanged -= OnZoomChanged;
            ZoomEnded -= OnZoomEnded;
        }

        /// <summary>
        /// Restricts user interaction with the scroll view.
        /// </summary>
        private void RestrictUserInteraction()
        {
            InputTransparent = true;
        }

        /// <summary>
        /// Gets the effective flow direction of the specified element.
        /// </summary>
        /// <param name="element">The element to check.</param>
        /// <returns>The effective flow direction of the element.</returns>
        private FlowDirection GetEffectiveFlowDirection(Element element)
        {
            // The first ancestor with an explicit direction wins. Left-to-right is used when none
            // has one.
            for (var current = element; current is not null; current = current.Parent)
            {
                if (current is VisualElement visual
                    && visual.FlowDirection is not FlowDirection.MatchParent)
                {
                    return visual.FlowDirection;
                }
            }

            return FlowDirection.LeftToRight;
        }

        /// <summary>
        /// Gets the desired anchor X value for zooming.
        /// </summary>
        /// <param name="desiredZoomFactor">The desired zoom factor.</param>
        /// <param name="desiredZoomOriginX">The desired zoom origin X value.</param>
        /// <returns>The desired anchor X value.</returns>
        private double GetDesiredAnchorX(double desiredZoomFactor, double desiredZoomOriginX)
        {
            if (Content == null)
                return m_contentHorizontalAlignmentProportion;

            // Side effect: records the start origin and start scale that OnZoomEnded divides by.
            m_startZoomOrigin.X = desiredZoomOriginX;
            var desiredOriginX = GetDesiredOriginX(desiredZoomFactor, desiredZoomOriginX);
            m_startZoomFactorX = Content.Scale;
            return desiredOriginX;
        }

        /// <summary>
        /// Gets the desired anchor Y value for zooming.
        /// </summary>
        /// <param name="desiredZoomFactor">The desired zoom factor.</param>
        /// <param name="desiredZoomOriginY">The desired zoom origin Y value.</param>
        /// <returns>The desired anchor Y value.</returns>
        private double GetDesiredAnchorY(double desiredZoomFactor, double desiredZoomOriginY)
        {
            if (Content == null)
                return m_contentVerticalAlignmentProportion;

            m_startZoomOrigin.Y = desiredZoomOriginY;
            var desiredOriginY = GetDesiredOriginY(desiredZoomFactor, desiredZoomOriginY);
            m_startZoomFactorY = Content.Scale;

            return desiredOriginY;
        }

        /// <summary>
        /// Gets the desired X origin value for zooming.
        /// </summary>
        /// <param name="desiredZoomFactor">The desired zoom factor.</param>
        /// <param name="desiredZoomOriginX">The desired zoom origin X value.</param>
        /// <returns>The desired X origin value.</returns>
        private double GetDesiredOriginX(double desiredZoomFactor, double desiredZoomOriginX)
        {
            // The origin becomes a fraction of the current scaled width, e.g. 300 / (1.5 × 1000) =
            // 0.2. Content that fits the viewport at the target zoom is anchored at the centre.
            if (Content != null && m_originalContentSize.Width > 0 && m_originalContentSize.Width * desiredZoomFactor > ViewportWidth)
                desiredZoomOriginX /= (Content.Scale * m_originalContentSize.Width);
            else
                desiredZoomOriginX = m_contentHorizontalAlignmentProportion;

            return desiredZoomOriginX;
        }

        /// <summary>
        /// Gets the desired Y origin value for zooming.
        /// </summary>
        /// <param name="desiredZoomFactor">The desired zoom factor.</param>
        /// <param name="desiredZoomOriginY">The desired zoom origin Y value.</param>
        /// <returns>The desired Y origin value.</returns>
        private double GetDesiredOriginY(double desiredZoomFactor, double desiredZoomOriginY)
        {
            if (Content != null && m_originalContentSize.Height > 0 && m_originalContentSize.Height * desiredZoomFactor > ViewportHeight)
                desiredZoomOriginY /= (Content.Scale * m_originalContentSize.Height);
            else
                desiredZoomOriginY = m_contentVerticalAlignmentProportion;

            return desiredZoomOriginY;
        }

        /// <summary>
        /// Gets the desired X translation value for zooming.
        /// </summary>
        /// <param name="originX">The X origin value.</param>
        /// <param name="zoomFactor">The zoom factor.</param>
        /// <returns>The desired X translation value.</returns>
        private double GetDesiredTranslationX(double originX, double zoomFactor)
        {
            // Offsets moving the anchor from the centre: (anchor - 0.5) × width × (scale - 1).
            // Example: anchor 0.2, width 1000, scale 2 gives -300. Scale 1 always gives 0.
            return (originX - m_contentHorizontalAlignmentProportion) * (m_originalContentSize.Width * (zoomFactor - 1));
        }

        /// <summary>
        /// Gets the desired Y translation value for zooming.
        /// </summary>
        /// <param name="originY">The Y origin value.</param>
        /// <param name="zoomFactor">The zoom factor.</param>
        /// <returns>The desired Y translation value.</returns>
        private double GetDesiredTranslationY(double originY, double zoomFactor)
        {
            return (originY - m_contentVerticalAlignmentProportion) * (m_originalContentSize.Height * (zoomFactor - 1));
        }

        /// <summary>
        /// Stops the data request timer.
        /// </summary>
        private void StopDataRequestTimer()
        {
            if (m_dataRequestTimer != null)
            {
                m_dataRequestTimer.Enabled = false;
                m_dataRequestTimer.Stop();
            }
        }

        /// <summary>
        /// Releases all the resources used by the current instance of the <see cref="SfInteractiveScrollViewExt"/> class.
        /// </summary>
        internal void Dispose()
        {
            if (m_viewportManager != null)
                m_viewportManager = null;

            // Clearing the delegate removes every subscriber at once.
            if (ZoomChangingCompleted != null)
                ZoomChangingCompleted = null;

            if (m_panZoomListener != null)
                m_panZoomListener = null;
        }
    }
}
