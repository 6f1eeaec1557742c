using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// A progress line: a track and the progress drawn over it along its longer side, animated to each new value.
    /// </summary>
    public class SfLinearProgressBar : SfView
    {
        #region Bindable properties

        /// <summary>
        /// Identifies the <see cref="Progress"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ProgressProperty =
            BindableProperty.Create(nameof(Progress), typeof(double), typeof(SfLinearProgressBar), 0d, propertyChanged: OnProgressChanged);

        /// <summary>
        /// Identifies the <see cref="TrackFill"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TrackFillProperty =
            BindableProperty.Create(nameof(TrackFill), typeof(Brush), typeof(SfLinearProgressBar), null, propertyChanged: OnFillChanged, defaultValueCreator: bindable => new SolidColorBrush(Color.FromArgb("#CAC4D0")));

        /// <summary>
        /// Identifies the <see cref="ProgressFill"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ProgressFillProperty =
            BindableProperty.Create(nameof(ProgressFill), typeof(Brush), typeof(SfLinearProgressBar), null, propertyChanged: OnFillChanged, defaultValueCreator: bindable => new SolidColorBrush(Color.FromArgb("#6750A4")));

        /// <summary>
        /// Identifies the <see cref="AnimationDuration"/> bindable property.
        /// </summary>
        public static readonly BindableProperty AnimationDurationProperty =
            BindableProperty.Create(nameof(AnimationDuration), typeof(double), typeof(SfLinearProgressBar), 1500d);

        /// <summary>
        /// Identifies the <see cref="AnimationEasing"/> bindable property.
        /// </summary>
        public static readonly BindableProperty AnimationEasingProperty =
            BindableProperty.Create(nameof(AnimationEasing), typeof(Easing), typeof(SfLinearProgressBar), Easing.Linear);

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SfLinearProgressBar"/> class.
        /// </summary>
        public SfLinearProgressBar()
        {
            // OnDraw output is painted beneath any child content rather than over it.
            this.DrawingOrder = DrawingOrder.BelowContent;
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the progress animation reaches a new value.
        /// </summary>
        public event EventHandler<ProgressValueEventArgs>? ProgressChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the progress, from 0 to 100.
        /// </summary>
        public double Progress
        {
            get { return (double)this.GetValue(ProgressProperty); }
            set { this.SetValue(ProgressProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush of the track.
        /// </summary>
        public Brush TrackFill
        {
            get { return (Brush)this.GetValue(TrackFillProperty); }
            set { this.SetValue(TrackFillProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush of the progress.
        /// </summary>
        public Brush ProgressFill
        {
            get { return (Brush)this.GetValue(ProgressFillProperty); }
            set { this.SetValue(ProgressFillProperty, value); }
        }

        /// <summary>
        /// Gets or sets the duration of the progress animation, in milliseconds.
        /// </summary>
        public double AnimationDuration
        {
            get { return (double)this.GetValue(AnimationDurationProperty); }
            set { this.SetValue(AnimationDurationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the easing of the progress animation.
        /// </summary>
        public Easing AnimationEasing
        {
            get { return (Easing)this.GetValue(AnimationEasingProperty); }
            set { this.SetValue(AnimationEasingProperty, value); }
        }

        /// <summary>
        /// Gets the progress drawn now, which follows <see cref="Progress"/> through the animation.
        /// </summary>
        internal double ActualProgress { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Draws the track and the progress along the longer side, from the end in a right-to-left layout.
        /// </summary>
        /// <param name="canvas">The canvas.</param>
        /// <param name="dirtyRect">The area to draw.</param>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // Uses the full view size rather than dirtyRect, so the whole bar is repainted on
            // every draw.
            RectF bounds = new RectF(0, 0, (float)this.Width, (float)this.Height);
            // Only solid brushes are drawn. A gradient brush, any other brush or null paints the
            // track transparent.
            canvas.FillColor = (this.TrackFill as SolidColorBrush)?.Color ?? Colors.Transparent;
            canvas.FillRectangle(bounds);
            // Out-of-range values, including easing overshoot, draw an empty or full bar. For
            // example, 150 gives 1 and 25 gives 0.25.
            float fraction = (float)(Math.Clamp(this.ActualProgress, 0, 100) / 100);
            // The orientation comes from the shape: taller than wide is vertical, and a square
            // counts as horizontal. A vertical bar always fills from the top, regardless of flow
            // direction.
            bool isVertical = bounds.Height > bounds.Width;
            bool isRTL = (((IVisualElementController)this).EffectiveFlowDirection & EffectiveFlowDirection.RightToLeft) == EffectiveFlowDirection.RightToLeft;
            // In right-to-left, the fill is anchored to the right edge. For example, width 200 and
            // fraction 0.25 give x = 150 and width 50.
            RectF progress = isVertical
                ? new RectF(0, 0, bounds.Width, bounds.Height * fraction)
                : new RectF(isRTL ? bounds.Width * (1 - fraction) : 0, 0, bounds.Width * fraction, bounds.Height);
            canvas.FillColor = (this.ProgressFill as SolidColorBrush)?.Color ?? Colors.Transparent;
            canvas.FillRectangle(progress);
        }

        /// <summary>
        /// Animates the drawn progress to the new value and raises <see cref="ProgressChanged"/> at its end.
        /// </summary>
        /// <param name="bindable">The progress bar.</param>
        /// <param name="oldValue">The old progress.</param>
        /// <param name="newValue">The new progress.</param>
        private static void OnProgressChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfLinearProgressBar progressBar)
            {
                return;
            }

            // Starts from the currently drawn value rather than oldValue, so a new Progress set
            // during an animation continues from where the bar is instead of jumping.
            double start = progressBar.ActualProgress;
            double end = (double)newValue;
            // Reusing the handle name "Progress" means a new value replaces any running animation
            // on this bar.
            progressBar.Animate(
                "Progress",
                value =>
                {
                    // value runs from 0 to 1 as shaped by the easing. For example, start 20, end
                    // 60 and value 0.5 give 40.
                    progressBar.ActualProgress = start + ((end - start) * value);
                    progressBar.InvalidateDrawable();
                },
                16,
                (uint)Math.Max(0, progressBar.AnimationDuration),
                progressBar.AnimationEasing,
                (value, cancelled) => progressBar.ProgressChanged?.Invoke(progressBar, new ProgressValueEventArgs { Progress = end }));
        }

        /// <summary>
        /// Redraws the bar when a fill changes.
        /// </summary>
        /// <param name="bindable">The progress bar.</param>
        /// <param name="oldValue">The old fill.</param>
        /// <param name="newValue">The new fill.</param>
        private static void OnFillChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SfLinearProgressBar)?.InvalidateDrawable();
        }

        #endregion
    }
}
