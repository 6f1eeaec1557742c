using Microsoft.Maui.Dispatching;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Shows, in place of a node's expander, a spinning arc while the node's child nodes load on demand.
    /// </summary>
    internal class ProgressIndicator : SfView
    {
        #region Fields

        /// <summary>
        /// The colour of the arc.
        /// </summary>
        internal static readonly Color ArcColor = Color.FromArgb("#6750A4");

        /// <summary>
        /// The tree view.
        /// </summary>
        private readonly SfTreeView treeView;

        /// <summary>
        /// The timer that turns the arc.
        /// </summary>
        private IDispatcherTimer? timer;

        /// <summary>
        /// Whether the arc spins.
        /// </summary>
        private bool inProgress;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressIndicator"/> class.
        /// </summary>
        /// <param name="treeView">The tree view.</param>
        internal ProgressIndicator(SfTreeView treeView)
        {
            this.treeView = treeView;
            this.DrawingOrder = DrawingOrder.BelowContent;
            // Both events re-run UpdateTimer, which checks IsLoaded, so the timer stops when the
            // view leaves the window and resumes on return while InProgress is still true.
            this.Loaded += (sender, e) => this.UpdateTimer();
            this.Unloaded += (sender, e) => this.UpdateTimer();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the arc spins.
        /// </summary>
        internal bool InProgress
        {
            get => this.inProgress;
            set
            {
                this.inProgress = value;
                // The timer call starts or stops the spin; the redraw shows or clears the arc at
                // once, even when no tick follows.
                this.UpdateTimer();
                this.InvalidateDrawable();
            }
        }

        /// <summary>
        /// Gets the angle where the arc starts.
        /// </summary>
        internal float StartAngle { get; private set; }

        #endregion

        #region Methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            double size = this.treeView.ExpanderWidth;
            // A square of the expander width, cut down to each constraint: ExpanderWidth 40 with
            // constraints 30 and 100 gives 30 by 40.
            return new Size(Math.Min(size, widthConstraint), Math.Min(size, heightConstraint));
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            if (!this.inProgress)
            {
                return;
            }

            // The arc's size is half the smallest of ExpanderWidth, Width and Height: 40, 48 and
            // 40 give 20.
            float diameter = (float)Math.Min(this.treeView.ExpanderWidth, Math.Min(this.Width, this.Height)) / 2;
            canvas.SaveState();
            canvas.StrokeColor = ArcColor;
            canvas.StrokeSize = 2;
            // Centred in the view; the 270-degree sweep leaves a quarter gap, so the turning is
            // visible.
            canvas.DrawArc((float)(this.Width - diameter) / 2, (float)(this.Height - diameter) / 2, diameter, diameter, this.StartAngle, this.StartAngle + 270, false, false);
            canvas.RestoreState();
        }

        /// <summary>
        /// Runs the timer while the arc spins in a window, and stops it otherwise.
        /// </summary>
        private void UpdateTimer()
        {
            if (this.inProgress && this.IsLoaded)
            {
                // Created once and reused, so the Tick handler is attached only once.
                if (this.timer == null)
                {
                    this.timer = this.Dispatcher.CreateTimer();
                    // Each 50 ms tick turns the arc 30 degrees, so a full turn takes 12 ticks, 600
                    // ms.
                    this.timer.Interval = TimeSpan.FromMilliseconds(50);
                    this.timer.Tick += (sender, e) =>
                    {
                        // The modulo keeps the angle within 0 to 330.
                        this.StartAngle = (this.StartAngle + 30) % 360;
                        this.InvalidateDrawable();
                    };
                }

                this.timer.Start();
            }
            else
            {
                // The timer is null until the arc first spins in a window; stopping, not
                // disposing, lets the next call restart it.
                this.timer?.Stop();
            }
        }

        #endregion
    }
}
