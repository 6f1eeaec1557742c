using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// The view of one step: its marker, its texts or template views, its image, and the progress line to the next step.
    /// </summary>
    internal class StepView : SfView, ITapGestureListener, ITouchListener
    {
        #region Fields

        /// <summary>
        /// The padding around a marker.
        /// </summary>
        private const double MarkerPadding = 8;

        /// <summary>
        /// The thickness of the progress line.
        /// </summary>
        private const double ProgressLineThickness = 4;

        /// <summary>
        /// The step progress bar.
        /// </summary>
        private readonly SfStepProgressBar stepProgressBar;

        /// <summary>
        /// The index of the step.
        /// </summary>
        private readonly int index;

        /// <summary>
        /// The view of the primary text.
        /// </summary>
        private View? primaryTextView;

        /// <summary>
        /// The view of the secondary text.
        /// </summary>
        private View? secondaryTextView;

        /// <summary>
        /// The view of the image of the step.
        /// </summary>
        private Image? imageView;

        /// <summary>
        /// The view made from the step template.
        /// </summary>
        private View? stepTemplateView;

        /// <summary>
        /// The largest primary text of all steps.
        /// </summary>
        private Size maximumPrimaryTextAreaSize;

        /// <summary>
        /// The largest secondary text of all steps.
        /// </summary>
        private Size maximumSecondaryTextAreaSize;

        /// <summary>
        /// Whether the tooltip is shown by this step.
        /// </summary>
        private bool isToolTipShown;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StepView"/> class.
        /// </summary>
        /// <param name="stepProgressBar">The step progress bar.</param>
        /// <param name="stepProgressBarItem">The step.</param>
        /// <param name="index">The index of the step.</param>
        /// <param name="maximumPrimaryTextAreaSize">The largest primary text of all steps.</param>
        /// <param name="maximumSecondaryTextAreaSize">The largest secondary text of all steps.</param>
        /// <param name="isLastItem">Whether the step is the last, which has no progress line.</param>
        internal StepView(SfStepProgressBar stepProgressBar, StepProgressBarItem stepProgressBarItem, int index, Size maximumPrimaryTextAreaSize, Size maximumSecondaryTextAreaSize, bool isLastItem)
        {
            this.stepProgressBar = stepProgressBar;
            this.StepProgressBarItem = stepProgressBarItem;
            this.index = index;
            this.maximumPrimaryTextAreaSize = maximumPrimaryTextAreaSize;
            this.maximumSecondaryTextAreaSize = maximumSecondaryTextAreaSize;
            // Draws the marker from OnDraw below the children, so the image and the template view
            // appear on top of it.
            this.DrawingOrder = DrawingOrder.BelowContent;

            // The last step gets no progress line, so ProgressBar stays null there and every
            // method using it checks for null first.
            if (!isLastItem)
            {
                // The line starts with the in-progress colour whatever the status of the step;
                // UpdateProgressColor replaces it later.
                this.ProgressBar = new SfLinearProgressBar
                {
                    TrackFill = stepProgressBar.ProgressBarBackground,
                    ProgressFill = stepProgressBar.InProgressStepSettings.ProgressColor,
                    AnimationDuration = stepProgressBar.ProgressAnimationDuration,
                    Progress = stepProgressBarItem.ProgressValue,
                };
                this.Children.Add(this.ProgressBar);
            }

            if (stepProgressBar.StepTemplate != null)
            {
                // The template view may be null. When it exists, UpdateImageSource shows no image
                // and OnDraw draws no marker.
                this.stepTemplateView = StepProgressBarHelper.GetTemplateView(stepProgressBar.StepTemplate, stepProgressBarItem, stepProgressBar);
                if (this.stepTemplateView != null)
                {
                    this.Children.Add(this.stepTemplateView);
                }
            }

            // The order matters. The template view must exist before UpdateImageSource, which
            // skips the image when a template is present. The labels must exist before
            // UpdateTextStyle, which styles only the labels it finds.
            this.UpdateImageSource();
            this.UpdatePrimaryText();
            this.UpdateSecondaryText();
            this.UpdateTextStyle(stepProgressBarItem.Status);
            this.AddGestureListener(this);
            this.AddTouchListener(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the step.
        /// </summary>
        internal StepProgressBarItem StepProgressBarItem { get; }

        /// <summary>
        /// Gets the progress line to the next step; the last step has none.
        /// </summary>
        internal SfLinearProgressBar? ProgressBar { get; }

        /// <summary>
        /// Gets the bounds of the marker within the step, where it is drawn (mirrored in a right-to-left layout).
        /// </summary>
        internal Rect MarkerBounds { get; private set; }

        /// <summary>
        /// Gets the view of the primary text.
        /// </summary>
        internal View? PrimaryTextView => this.primaryTextView;

        /// <summary>
        /// Gets the view of the secondary text.
        /// </summary>
        internal View? SecondaryTextView => this.secondaryTextView;

        #endregion

        #region Interface implementation

        /// <summary>
        /// Raises the step tapped event of the step progress bar.
        /// </summary>
        /// <param name="e">The tap.</param>
        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            ((IStepProgressBar)this.stepProgressBar).OnStepTapped(new StepTappedEventArgs(this.index, this.StepProgressBarItem));
        }

        /// <summary>
        /// Shows the tooltip while the pointer is over the marker, or when the marker is pressed.
        /// </summary>
        /// <param name="e">The pointer event.</param>
        void ITouchListener.OnTouch(PointerEventArgs e)
        {
            // No tooltip is shown when tooltips are off or the step's text is null or empty.
            if (!this.stepProgressBar.ShowToolTip || string.IsNullOrEmpty(this.StepProgressBarItem.ToolTipText))
            {
                return;
            }

            // The hit area is the marker grown back to the full padded area. Example: a marker of
            // 24 is hit-tested as a 32 square.
            Rect markerArea = this.MarkerBounds.Inflate(MarkerPadding / 2, MarkerPadding / 2);
            bool isOverMarker = markerArea.Contains(e.TouchPoint);
            IStepProgressBar stepProgressBar = this.stepProgressBar;
            if ((e.Action == PointerActions.Pressed || e.Action == PointerActions.Entered || e.Action == PointerActions.Moved) && isOverMarker)
            {
                // While the tooltip is shown, Entered and Moved do not show it again. Pressed
                // always shows it again, for touch input that has no hover.
                if (!this.isToolTipShown || e.Action == PointerActions.Pressed)
                {
                    this.isToolTipShown = true;
                    stepProgressBar.ShowTooltip(this.StepProgressBarItem, true);
                }
            }
            else if (this.isToolTipShown && (e.Action == PointerActions.Exited || e.Action == PointerActions.Cancelled || (e.Action == PointerActions.Moved && !isOverMarker)))
            {
                this.isToolTipShown = false;
                stepProgressBar.HideTooltip();
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Removes the children of the step and stops listening.
        /// </summary>
        internal void RemoveStepViewChildren()
        {
            // Listeners are removed before the children are cleared. The fields are nulled so a
            // later update starts from nothing instead of removing views that are no longer
            // children.
            this.RemoveGestureListener(this);
            this.RemoveTouchListener(this);
            this.Children.Clear();
            this.primaryTextView = null;
            this.secondaryTextView = null;
            this.imageView = null;
            this.stepTemplateView = null;
        }

        /// <summary>
        /// Sets the duration of the progress animation.
        /// </summary>
        internal void UpdateAnimationDuration()
        {
            if (this.ProgressBar != null)
            {
                this.ProgressBar.AnimationDuration = this.stepProgressBar.ProgressAnimationDuration;
            }
        }

        /// <summary>
        /// Shows the step's image in the marker, or removes it.
        /// </summary>
        internal void UpdateImageSource()
        {
            // A template view replaces the image, so the source is treated as null and any
            // existing image is removed.
            ImageSource? source = this.stepTemplateView == null ? this.StepProgressBarItem.ImageSource : null;
            if (source == null)
            {
                if (this.imageView != null)
                {
                    this.Children.Remove(this.imageView);
                    this.imageView = null;
                }

                return;
            }

            // The Image is created once and reused; only its source changes.
            if (this.imageView == null)
            {
                this.imageView = new Image();
                this.Children.Add(this.imageView);
            }

            this.imageView.Source = source;
        }

        /// <summary>
        /// Lays the texts out again around the marker.
        /// </summary>
        internal void UpdateLabelPosition()
        {
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Shows the primary text, its formatted form or its template view.
        /// </summary>
        internal void UpdatePrimaryText()
        {
            // The template view wins over the formatted text, and the formatted text wins over the
            // plain text.
            this.primaryTextView = this.UpdateTextView(this.primaryTextView, this.StepProgressBarItem.PrimaryCustomView, this.StepProgressBarItem.PrimaryText, this.StepProgressBarItem.PrimaryFormattedText);
        }

        /// <summary>
        /// Shows the primary formatted text.
        /// </summary>
        internal void UpdatePrimaryFormattedText()
        {
            this.UpdatePrimaryText();
        }

        /// <summary>
        /// Shows the secondary text, its formatted form or its template view.
        /// </summary>
        internal void UpdateSecondaryText()
        {
            this.secondaryTextView = this.UpdateTextView(this.secondaryTextView, this.StepProgressBarItem.SecondaryCustomView, this.StepProgressBarItem.SecondaryText, this.StepProgressBarItem.SecondaryFormattedText);
        }

        /// <summary>
        /// Shows the secondary formatted text.
        /// </summary>
        internal void UpdateSecondaryFormattedText()
        {
            this.UpdateSecondaryText();
        }

        /// <summary>
        /// Sets the track of the progress line.
        /// </summary>
        internal void UpdateProgressBarBackground()
        {
            if (this.ProgressBar != null)
            {
                this.ProgressBar.TrackFill = this.stepProgressBar.ProgressBarBackground;
            }
        }

        /// <summary>
        /// Lays the progress line out along the orientation.
        /// </summary>
        internal void UpdateProgressBarOrientation()
        {
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Lays the progress line out again.
        /// </summary>
        internal void UpdateProgressBarWidth()
        {
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Sets the progress fill of a status on the progress line.
        /// </summary>
        /// <param name="status">The status.</param>
        internal void UpdateProgressColor(StepStatus status)
        {
            if (this.ProgressBar != null)
            {
                this.ProgressBar.ProgressFill = StepProgressBarHelper.GetStepSettings(status, this.stepProgressBar).ProgressColor;
            }
        }

        /// <summary>
        /// Sets the progress of the progress line.
        /// </summary>
        /// <param name="progressValue">The progress, from 0 to 100.</param>
        internal void UpdateProgressValue(double progressValue)
        {
            if (this.ProgressBar != null)
            {
                this.ProgressBar.Progress = progressValue;
            }
        }

        /// <summary>
        /// Draws the marker again.
        /// </summary>
        internal void UpdateStepView()
        {
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Lays the step out again.
        /// </summary>
        internal void UpdateStepViewLayout()
        {
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Sets the largest texts of all steps and lays the step out again.
        /// </summary>
        /// <param name="maximumPrimaryTextAreaSize">The largest primary text.</param>
        /// <param name="maximumSecondaryTextAreaSize">The largest secondary text.</param>
        internal void UpdateStepViewTextAreaSize(Size maximumPrimaryTextAreaSize, Size maximumSecondaryTextAreaSize)
        {
            this.maximumPrimaryTextAreaSize = maximumPrimaryTextAreaSize;
            this.maximumSecondaryTextAreaSize = maximumSecondaryTextAreaSize;
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Applies the text style of a status to the texts.
        /// </summary>
        /// <param name="status">The status.</param>
        internal void UpdateTextStyle(StepStatus status)
        {
            StepTextStyle textStyle = StepProgressBarHelper.GetStepSettings(status, this.stepProgressBar).TextStyle;
            // OfType skips null views and template views that are not labels.
            foreach (Label label in new[] { this.primaryTextView, this.secondaryTextView }.OfType<Label>())
            {
                // Template views that are labels keep their own styling.
                if (label == this.StepProgressBarItem.PrimaryCustomView || label == this.StepProgressBarItem.SecondaryCustomView)
                {
                    continue;
                }

                label.TextColor = textStyle.TextColor;
                label.FontSize = textStyle.FontSize;
                label.FontFamily = textStyle.FontFamily;
                label.FontAttributes = textStyle.FontAttributes;
            }
        }

        #endregion

        #region Override methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // Children are measured without limits so each takes its natural size; the step itself
            // takes the whole constraint.
            foreach (View child in this.Children)
            {
                child.Measure(double.PositiveInfinity, double.PositiveInfinity);
            }

            return new Size(widthConstraint, heightConstraint);
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            StepSettings stepSettings = StepProgressBarHelper.GetStepSettings(this.StepProgressBarItem.Status, this.stepProgressBar);
            double markerSize = StepProgressBarHelper.GetActualStepSize(this.stepProgressBar.StepSize);
            // The marker area is the marker plus the padding. Example: a marker of 24 gives a 32
            // area, and the marker is inset by 4 on each side.
            double stepSize = markerSize + MarkerPadding;
            // A negative spacing is treated as 0.
            double labelSpacing = this.stepProgressBar.LabelSpacing < 0 ? 0 : this.stepProgressBar.LabelSpacing;
            bool isVertical = this.stepProgressBar.Orientation == StepProgressBarOrientation.Vertical;
            // When some step has a primary text and some step has a secondary text, the two texts
            // go on opposite sides of the marker and LabelPosition is ignored.
            bool isBiDirection = !this.maximumPrimaryTextAreaSize.IsZero && !this.maximumSecondaryTextAreaSize.IsZero;
            Point markerOffset = StepProgressBarHelper.GetMarkerOffset(bounds, stepSize, stepSettings, this.maximumPrimaryTextAreaSize, this.maximumSecondaryTextAreaSize, this.stepProgressBar, this.StepProgressBarItem);
            Rect markerArea = new Rect(markerOffset, new Size(stepSize, stepSize));
            Rect marker = markerArea.Inflate(-MarkerPadding / 2, -MarkerPadding / 2);
            // Only the stored bounds are mirrored, for drawing and hit testing; the children are
            // arranged in unmirrored positions. Example: step width 200 and marker X 8, width 24
            // (Right 32) give a stored X of 168.
            this.MarkerBounds = ((IStepProgressBar)this.stepProgressBar).IsRTLLayout ? new Rect(bounds.Width - marker.Right, marker.Y, marker.Width, marker.Height) : marker;
            Point center = markerArea.Center;

            Size primarySize = StepProgressBarHelper.GetPrimaryTextSize(this.StepProgressBarItem, stepSettings.TextStyle);
            Size secondarySize = StepProgressBarHelper.GetSecondaryTextSize(this.StepProgressBarItem, stepSettings.TextStyle);
            double contentEnd = isVertical ? markerArea.Bottom : markerArea.Right;
            if (isBiDirection)
            {
                if (isVertical)
                {
                    this.ArrangeText(this.secondaryTextView, secondarySize, markerArea.Left - labelSpacing - secondarySize.Width, center.Y - (secondarySize.Height / 2));
                    this.ArrangeText(this.primaryTextView, primarySize, markerArea.Right + labelSpacing, center.Y - (primarySize.Height / 2));
                }
                else
                {
                    this.ArrangeText(this.secondaryTextView, secondarySize, center.X - (secondarySize.Width / 2), markerArea.Top - labelSpacing - secondarySize.Height);
                    this.ArrangeText(this.primaryTextView, primarySize, center.X - (primarySize.Width / 2), markerArea.Bottom + labelSpacing);
                }
            }
            else
            {
                // With text on one side only, the secondary text is used when no step has a
                // primary text.
                View? textView = this.maximumPrimaryTextAreaSize.IsZero ? this.secondaryTextView : this.primaryTextView;
                Size textSize = this.maximumPrimaryTextAreaSize.IsZero ? secondarySize : primarySize;
                Point textPosition = this.stepProgressBar.LabelPosition switch
                {
                    LabelPosition.Top => new Point(center.X - (textSize.Width / 2), markerArea.Top - labelSpacing - textSize.Height),
                    LabelPosition.Bottom => new Point(center.X - (textSize.Width / 2), markerArea.Bottom + labelSpacing),
                    LabelPosition.Start => new Point(markerArea.Left - labelSpacing - textSize.Width, center.Y - (textSize.Height / 2)),
                    _ => new Point(markerArea.Right + labelSpacing, center.Y - (textSize.Height / 2)),
                };
                this.ArrangeText(textView, textSize, textPosition.X, textPosition.Y);
                // The line must start after any text that lies along its direction, which means a
                // bottom label when vertical or an end label when horizontal. Otherwise it starts
                // after the marker area.
                if (textView != null && isVertical && this.stepProgressBar.LabelPosition == LabelPosition.Bottom)
                {
                    contentEnd = textPosition.Y + textSize.Height;
                }
                else if (textView != null && !isVertical && this.stepProgressBar.LabelPosition == LabelPosition.End)
                {
                    contentEnd = textPosition.X + textSize.Width;
                }
            }

            double contentSize = this.stepProgressBar.StepContentSize;
            // The image is centred on the marker and sized by StepContentSize, independent of the
            // marker size.
            this.imageView?.Arrange(new Rect(center.X - (contentSize / 2), center.Y - (contentSize / 2), contentSize, contentSize));
            // The template view fills the marker, inside the padding.
            this.stepTemplateView?.Arrange(marker);

            if (this.ProgressBar != null)
            {
                // The line starts half a padding past the content and takes the rest of the step,
                // never less than 0. Example: a marker area right edge of 40 in a 200-wide step
                // gives a line from 44 that is 156 long.
                double lineStart = contentEnd + (MarkerPadding / 2);
                // The line is 4 thick and centred across the marker's centre line.
                Rect lineBounds = isVertical
                    ? new Rect(center.X - (ProgressLineThickness / 2), lineStart, ProgressLineThickness, Math.Max(0, bounds.Height - lineStart))
                    : new Rect(lineStart, center.Y - (ProgressLineThickness / 2), Math.Max(0, bounds.Width - lineStart), ProgressLineThickness);
                this.ProgressBar.Arrange(lineBounds);
            }

            return bounds.Size;
        }

        /// <summary>
        /// Draws the marker: its fill and stroke, and a tick or a dot unless the step has an image or a template.
        /// </summary>
        /// <param name="canvas">The canvas.</param>
        /// <param name="dirtyRect">The area to draw.</param>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // A template view draws the whole marker itself. A width of 0 or less means the step
            // has not been arranged yet.
            if (this.stepTemplateView != null || this.MarkerBounds.Width <= 0)
            {
                return;
            }

            StepSettings stepSettings = StepProgressBarHelper.GetStepSettings(this.StepProgressBarItem.Status, this.stepProgressBar);
            RectF markerRect = (RectF)this.MarkerBounds;
            // A negative stroke width is treated as 0.
            float strokeWidth = Math.Max(0, this.stepProgressBar.StepStrokeWidth);
            canvas.FillColor = (stepSettings.Background as SolidColorBrush)?.Color ?? Colors.Transparent;
            canvas.FillEllipse(markerRect);
            canvas.StrokeColor = stepSettings.Stroke;
            canvas.StrokeSize = strokeWidth;
            // The ellipse is inset by half the stroke so the stroke stays inside the fill.
            // Example: a marker of 24 with a stroke of 2 draws a 22 ellipse.
            canvas.DrawEllipse(markerRect.Inflate(-strokeWidth / 2, -strokeWidth / 2));

            // An image takes the place of the tick or dot, but the fill and stroke are still drawn
            // under it.
            if (this.imageView != null)
            {
                return;
            }

            float contentSize = (float)this.stepProgressBar.StepContentSize;
            PointF center = markerRect.Center;
            // Tick points scale with the content size. Example: a size of 20 goes from (cx-8, cy)
            // to (cx-2, cy+6) to (cx+8, cy-6).
            if (stepSettings.ContentType == StepContentType.Tick)
            {
                PathF tick = new PathF();
                tick.MoveTo(center.X - (contentSize * 0.4f), center.Y);
                tick.LineTo(center.X - (contentSize * 0.1f), center.Y + (contentSize * 0.3f));
                tick.LineTo(center.X + (contentSize * 0.4f), center.Y - (contentSize * 0.3f));
                canvas.StrokeColor = stepSettings.ContentFillColor;
                canvas.StrokeSize = 2;
                canvas.DrawPath(tick);
            }
            else if (stepSettings.ContentType == StepContentType.Dot)
            {
                canvas.FillColor = stepSettings.ContentFillColor;
                // The radius is a quarter of the content size. Example: 20 gives a dot of diameter
                // 10.
                canvas.FillCircle(center, contentSize / 4);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Replaces a text view by the template view, a label of the formatted text, a label of the text, or nothing.
        /// </summary>
        /// <param name="current">The current text view.</param>
        /// <param name="customView">The template view.</param>
        /// <param name="text">The text.</param>
        /// <param name="formattedText">The formatted text.</param>
        /// <returns>The text view.</returns>
        private View? UpdateTextView(View? current, View? customView, string? text, FormattedString? formattedText)
        {
            View? next = customView;
            if (next == null && (formattedText != null || text != null))
            {
                // An existing label is reused. If the current view is a template view, a new label
                // is made instead.
                Label label = current as Label ?? new Label();
                if (formattedText != null)
                {
                    label.FormattedText = formattedText;
                }
                else
                {
                    // FormattedText takes precedence over Text on a Label, so it is cleared before
                    // the plain text can show.
                    label.FormattedText = null!;
                    label.Text = text!;
                }

                next = label;
            }

            // Removes a view that has been replaced, for example a label replaced by a template
            // view.
            if (current != null && current != next)
            {
                this.Children.Remove(current);
            }

            // The Contains check stops a reused label from being added twice.
            if (next != null && !this.Children.Contains(next))
            {
                this.Children.Add(next);
            }

            return next;
        }

        /// <summary>
        /// Arranges a text view at a position within the step, kept inside the step.
        /// </summary>
        /// <param name="textView">The text view.</param>
        /// <param name="size">The size of the text.</param>
        /// <param name="x">The left.</param>
        /// <param name="y">The top.</param>
        private void ArrangeText(View? textView, Size size, double x, double y)
        {
            // Only the left and top are clamped to 0, and the size is kept. Text can still run
            // past the right or bottom edge, or be pushed over the marker.
            textView?.Arrange(new Rect(Math.Max(0, x), Math.Max(0, y), size.Width, size.Height));
        }

        #endregion
    }
}
