using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// The tooltip of the step progress bar: it covers the bar and draws a bubble with the step's tooltip text or
    /// template above the target, which hides itself after the duration of the tooltip settings.
    /// </summary>
    internal class ToolTipView : SfContentView
    {
        #region Fields

        /// <summary>
        /// The height of the nose under the bubble.
        /// </summary>
        private const double NoseHeight = 6;

        /// <summary>
        /// The padding around the content of the bubble.
        /// </summary>
        private static readonly Thickness ContentPadding = new Thickness(8, 4);

        /// <summary>
        /// The step progress bar.
        /// </summary>
        private readonly SfStepProgressBar stepProgressBar;

        /// <summary>
        /// The bounds of the bar when the tooltip was shown.
        /// </summary>
        private Rect ownerBounds;

        /// <summary>
        /// The target the bubble points at.
        /// </summary>
        private Rect targetRect;

        /// <summary>
        /// Counts the shows, so that an old hide timer does not hide a newer tooltip.
        /// </summary>
        private int showCount;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolTipView"/> class.
        /// </summary>
        /// <param name="stepProgressBar">The step progress bar.</param>
        internal ToolTipView(SfStepProgressBar stepProgressBar)
        {
            this.stepProgressBar = stepProgressBar;
            // Drawing below the content puts the bubble under the text or template that is
            // arranged inside it.
            this.DrawingOrder = DrawingOrder.BelowContent;
            // The view stays hidden until Show. It covers the whole bar, so it passes touches
            // through to the steps beneath.
            this.IsVisible = false;
            this.InputTransparent = true;
            // These proportional bounds with all flags make the view fill the owner layout, so
            // ToolTipBounds and targetRect share the bar's coordinates.
            AbsoluteLayout.SetLayoutBounds(this, new Rect(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(this, AbsoluteLayoutFlags.All);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the bounds of the bubble within the bar.
        /// </summary>
        internal Rect ToolTipBounds { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the content of the tooltip to the step's tooltip template or text.
        /// </summary>
        /// <param name="stepProgressBarItem">The step.</param>
        internal void SetToolTipContent(StepProgressBarItem stepProgressBarItem)
        {
            if (this.stepProgressBar.ToolTipTemplate != null)
            {
                // A template replaces the content as it is. The early return keeps the text style
                // off it, because that style applies only to the text label.
                this.Content = StepProgressBarHelper.GetTemplateView(this.stepProgressBar.ToolTipTemplate, stepProgressBarItem, this.stepProgressBar);
                return;
            }

            // An existing label is reused, so repeated shows don't build a new view each time.
            Label label = this.Content as Label ?? new Label();
            label.Text = stepProgressBarItem.ToolTipText!;
            this.Content = label;
            this.ApplyTextStyle();
        }

        /// <summary>
        /// Shows the bubble above the target, kept within the owner's width.
        /// </summary>
        /// <param name="ownerBounds">The bounds of the bar.</param>
        /// <param name="targetRect">The target.</param>
        /// <param name="animate">Whether the bubble fades in.</param>
        internal void Show(Rect ownerBounds, Rect targetRect, bool animate)
        {
            this.ownerBounds = ownerBounds;
            this.targetRect = targetRect;
            // Aborting a running fade-out reports it as cancelled, so its finished callback does
            // not hide the bubble being shown now.
            this.AbortAnimation("ToolTipFade");
            this.UpdateToolTipBounds();
            this.IsVisible = true;
            // A fade-in starts from fully transparent. Without animation the bubble appears at
            // full opacity at once.
            this.Opacity = animate ? 0 : 1;
            if (animate)
            {
                // The opacity steps every 16 ms over 150 ms.
                this.Animate("ToolTipFade", value => this.Opacity = value, 16, 150);
            }

            // This show's number is captured. Any later Show or Hide bumps the counter, so a stale
            // timer finds a mismatch and does nothing.
            int show = ++this.showCount;
            this.Dispatcher.DispatchDelayed(this.stepProgressBar.ToolTipSettings.Duration, () =>
            {
                if (show == this.showCount)
                {
                    this.Hide(animate);
                }
            });

            this.InvalidateMeasure();
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Hides the bubble.
        /// </summary>
        /// <param name="animate">Whether the bubble fades out.</param>
        internal void Hide(bool animate)
        {
            // Bumping the counter voids the pending hide timer, so it cannot hide a later show by
            // mistake.
            this.showCount++;
            if (!animate)
            {
                this.IsVisible = false;
                return;
            }

            this.Animate("ToolTipFade", value => this.Opacity = 1 - value, 16, 150, finished: (value, cancelled) =>
            {
                // A fade-out cancelled by a new Show leaves the bubble visible.
                if (!cancelled)
                {
                    this.IsVisible = false;
                }
            });
        }

        /// <summary>
        /// Applies the tooltip settings again and lays the bubble out.
        /// </summary>
        internal void InvalidateToolTipLayout()
        {
            this.ApplyTextStyle();
            // A hidden bubble keeps its old bounds. Show places it again anyway.
            if (this.IsVisible)
            {
                this.UpdateToolTipBounds();
            }

            this.InvalidateMeasure();
            this.InvalidateDrawable();
        }

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // The content is measured unconstrained so the bubble fits its text. The view itself
            // takes the whole constraint, or 0 on an infinite axis.
            this.Content?.Measure(double.PositiveInfinity, double.PositiveInfinity);
            return new Size(double.IsInfinity(widthConstraint) ? 0 : widthConstraint, double.IsInfinity(heightConstraint) ? 0 : heightConstraint);
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            Rect content = this.ToolTipBounds;
            // The content is inset by the padding inside the bubble. Math.Max keeps a too-small
            // bubble from getting a negative size.
            this.Content?.Arrange(new Rect(content.X + ContentPadding.Left, content.Y + ContentPadding.Top, Math.Max(0, content.Width - ContentPadding.HorizontalThickness), Math.Max(0, content.Height - ContentPadding.VerticalThickness)));
            return bounds.Size;
        }

        /// <summary>
        /// Draws the bubble and its nose with the tooltip's background and stroke.
        /// </summary>
        /// <param name="canvas">The canvas.</param>
        /// <param name="dirtyRect">The area to draw.</param>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // This skips drawing when the bubble is hidden or has no size.
            if (!this.IsVisible || this.ToolTipBounds.IsEmpty)
            {
                return;
            }

            StepProgressBarToolTipSettings settings = this.stepProgressBar.ToolTipSettings;
            RectF bubble = (RectF)this.ToolTipBounds;
            PathF path = new PathF();
            path.AppendRoundedRectangle(bubble, 4);
            // The nose is a triangle 12 wide on the bubble's bottom edge, with its tip 6 below at
            // the target's centre X. The bubble may be shifted by clamping, but the nose still
            // points at the target.
            path.MoveTo((float)this.targetRect.Center.X - (float)NoseHeight, bubble.Bottom);
            path.LineTo((float)this.targetRect.Center.X, bubble.Bottom + (float)NoseHeight);
            path.LineTo((float)this.targetRect.Center.X + (float)NoseHeight, bubble.Bottom);
            path.Close();
            // The canvas alpha follows Opacity, so the fade also applies to the drawn bubble.
            canvas.Alpha = (float)this.Opacity;
            // Brushes that are not solid colours fall back to black.
            canvas.FillColor = (settings.Background as SolidColorBrush)?.Color ?? Colors.Black;
            canvas.FillPath(path);
            canvas.StrokeColor = (settings.Stroke as SolidColorBrush)?.Color ?? Colors.Black;
            canvas.StrokeSize = 1;
            canvas.DrawPath(path);
        }

        /// <summary>
        /// Places the bubble centred above the target and within the owner.
        /// </summary>
        private void UpdateToolTipBounds()
        {
            Size contentSize = this.Content?.Measure(double.PositiveInfinity, double.PositiveInfinity) ?? Size.Zero;
            double width = contentSize.Width + ContentPadding.HorizontalThickness;
            double height = contentSize.Height + ContentPadding.VerticalThickness;
            // The bubble is centred on the target, then clamped to the owner. With a width of 100
            // and an owner width of 300, a centre of 20 gives x = 0 and a centre of 280 gives x =
            // 200. A bubble wider than the owner sits at 0.
            double x = Math.Min(Math.Max(0, this.targetRect.Center.X - (width / 2)), Math.Max(0, this.ownerBounds.Width - width));
            // The bubble leaves room for the nose above the target: a target Y of 40 and a height
            // of 24 give y = 10. Clamping at 0 can overlap a target near the top.
            double y = Math.Max(0, this.targetRect.Y - height - NoseHeight);
            this.ToolTipBounds = new Rect(x, y, width, height);
        }

        /// <summary>
        /// Applies the text style of the tooltip settings to a text content.
        /// </summary>
        private void ApplyTextStyle()
        {
            // A label that comes from a template keeps its own styling.
            if (this.Content is Label label && this.stepProgressBar.ToolTipTemplate == null)
            {
                StepTextStyle textStyle = this.stepProgressBar.ToolTipSettings.TextStyle;
                label.TextColor = textStyle.TextColor;
                label.FontSize = textStyle.FontSize;
                label.FontFamily = textStyle.FontFamily;
                label.FontAttributes = textStyle.FontAttributes;
            }
        }

        #endregion
    }
}
