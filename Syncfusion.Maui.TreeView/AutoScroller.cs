using Microsoft.Maui.Dispatching;

namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Scrolls <see cref="SfTreeView"/> step by step, on a timer, while a dragged node is held near its top or bottom edge, and moves the drop target with the rows.
    /// </summary>
    internal class AutoScroller
    {
        #region Fields

        /// <summary>
        /// How far one step scrolls.
        /// </summary>
        private const double ScrollStep = 10;

        /// <summary>
        /// The tree view.
        /// </summary>
        private readonly SfTreeView treeView;

        /// <summary>
        /// The timer of the steps.
        /// </summary>
        private IDispatcherTimer? timer;

        /// <summary>
        /// Whether the steps scroll down.
        /// </summary>
        private bool scrollDown;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoScroller"/> class.
        /// </summary>
        /// <param name="treeView">The tree view.</param>
        internal AutoScroller(SfTreeView treeView)
        {
            this.treeView = treeView;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the tree scrolls by itself.
        /// </summary>
        internal bool IsInAutoScrolling { get; private set; }

        /// <summary>
        /// Gets or sets how near the edge the pointer starts the scrolling.
        /// </summary>
        internal double ScrollMargin { get; set; } = 20;

        /// <summary>
        /// Gets or sets a value indicating whether the scrolling goes on while the pointer is beyond the edge.
        /// </summary>
        internal bool AllowOutsideScroll { get; set; } = true;

        /// <summary>
        /// Gets or sets the time between two steps.
        /// </summary>
        internal TimeSpan Interval { get; set; } = TimeSpan.FromMilliseconds(50);

        #endregion

        #region Methods

        /// <summary>
        /// Starts scrolling up or down.
        /// </summary>
        /// <param name="down">Whether to scroll down.</param>
        internal void StartTimer(bool down)
        {
            // Calling this again while the timer runs only changes the direction, so the pointer
            // can move from one edge to the other without a restart.
            this.scrollDown = down;
            // The timer is made once and the Tick handler is attached only then, so repeated
            // starts never run OnTick twice per interval.
            if (this.timer == null)
            {
                this.timer = this.treeView.Dispatcher.CreateTimer();
                this.timer.Tick += this.OnTick;
            }

            // Interval is read at each start, so a change to it takes effect on the next call.
            this.timer.Interval = this.Interval;
            if (!this.timer.IsRunning)
            {
                this.timer.Start();
            }

            this.IsInAutoScrolling = true;
        }

        /// <summary>
        /// Stops scrolling.
        /// </summary>
        internal void StopTimer()
        {
            this.timer?.Stop();
            this.IsInAutoScrolling = false;
        }

        /// <summary>
        /// Scrolls one step, and finds the drop target under the pointer again; stops at the end.
        /// </summary>
        private void OnTick(object? sender, EventArgs e)
        {
            ScrollView scrollView = this.treeView.ScrollView;
            TreeNodeContainer container = this.treeView.TreeNodeContainer;
            // Content shorter than the view would give a negative maximum; clamping to 0 keeps the
            // range 0..0, so the first tick stops the timer.
            double maximum = Math.Max(0, container.TotalExtent - container.ScrollRows.ViewSize);
            double offset = Math.Clamp(scrollView.ScrollY + (this.scrollDown ? ScrollStep : -ScrollStep), 0, maximum);
            // The clamped offset equals ScrollY only at either end, so the timer stops itself
            // there. For example, ScrollY 995 and maximum 1000 step down to 1000; the next tick
            // also gives 1000 and stops.
            if (offset == scrollView.ScrollY)
            {
                this.StopTimer();
                return;
            }

            // The scroll is not animated and not awaited, so the tick returns at once.
            _ = scrollView.ScrollToAsync(scrollView.ScrollX, offset, false);
            DragAndDropController? dragController = this.treeView.DragAndDropController;
            if (dragController != null && dragController.IsInDragging)
            {
#pragma warning disable IL2026, IL3050
                // The pointer stands still while rows move under it, so the drop target is found
                // again from the same touch point.
                dragController.SetDropPosition(dragController.TreeViewTouchPoint.Y);
#pragma warning restore IL2026, IL3050
                dragController.LayoutPopup();
            }
        }

        #endregion
    }
}
