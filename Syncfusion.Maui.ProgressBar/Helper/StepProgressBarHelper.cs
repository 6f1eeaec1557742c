using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// Measures the texts of steps, chooses their settings and places their markers.
    /// </summary>
    internal static class StepProgressBarHelper
    {
        #region Fields

        /// <summary>
        /// The padding around a marker.
        /// </summary>
        private const double MarkerPadding = 8;

        #endregion

        #region Methods

        /// <summary>
        /// Gets the diameter of a marker from the step size; a negative size draws no marker.
        /// </summary>
        /// <param name="stepSize">The step size.</param>
        /// <returns>The marker diameter.</returns>
        internal static double GetActualStepSize(double stepSize)
        {
            // Only negative sizes are clamped, so -5 gives 0 while 0 and positive sizes pass
            // through unchanged.
            return stepSize < 0 ? 0 : stepSize;
        }

        /// <summary>
        /// Measures the primary text of a step, or its primary template view.
        /// </summary>
        /// <param name="stepProgressBarItem">The step.</param>
        /// <param name="textStyle">The text style.</param>
        /// <returns>The size of the text.</returns>
        internal static Size GetPrimaryTextSize(StepProgressBarItem stepProgressBarItem, StepTextStyle textStyle)
        {
            // A custom view takes precedence over formatted text, and formatted text over plain
            // text; see GetTextSize.
            return GetTextSize(stepProgressBarItem.PrimaryCustomView, stepProgressBarItem.PrimaryFormattedText, stepProgressBarItem.PrimaryText, textStyle);
        }

        /// <summary>
        /// Measures the secondary text of a step, or its secondary template view.
        /// </summary>
        /// <param name="stepProgressBarItem">The step.</param>
        /// <param name="textStyle">The text style.</param>
        /// <returns>The size of the text.</returns>
        internal static Size GetSecondaryTextSize(StepProgressBarItem stepProgressBarItem, StepTextStyle textStyle)
        {
            return GetTextSize(stepProgressBarItem.SecondaryCustomView, stepProgressBarItem.SecondaryFormattedText, stepProgressBarItem.SecondaryText, textStyle);
        }

        /// <summary>
        /// Gets the settings of a status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="stepProgressBar">The step progress bar.</param>
        /// <returns>The settings.</returns>
        internal static StepSettings GetStepSettings(StepStatus status, SfStepProgressBar stepProgressBar)
        {
            // Any status other than Completed or InProgress, including an undefined enum value,
            // uses the not-started settings.
            return status switch
            {
                StepStatus.Completed => stepProgressBar.CompletedStepSettings,
                StepStatus.InProgress => stepProgressBar.InProgressStepSettings,
                _ => stepProgressBar.NotStartedStepSettings,
            };
        }

        /// <summary>
        /// Makes the view of a template for a step, with the step as its binding context.
        /// </summary>
        /// <param name="template">The template or template selector.</param>
        /// <param name="stepProgressBarItem">The step.</param>
        /// <param name="stepProgressBar">The step progress bar.</param>
        /// <returns>The view, or null when the template gives none.</returns>
        internal static View? GetTemplateView(DataTemplate template, StepProgressBarItem stepProgressBarItem, SfStepProgressBar stepProgressBar)
        {
            // A selector chooses a template for each step. A null template, or content that is not
            // a View, makes this return null.
            DataTemplate dataTemplate = template is DataTemplateSelector selector ? selector.SelectTemplate(stepProgressBarItem, stepProgressBar) : template;
            if (dataTemplate?.CreateContent() is not View view)
            {
                return null;
            }

            // Template bindings resolve against the step's own properties.
            view.BindingContext = stepProgressBarItem;
            return view;
        }

        /// <summary>
        /// Gets the left of the marker area of a step whose rectangle starts at the given x, mirrored in a right-to-left layout.
        /// </summary>
        /// <param name="start">The left of the step.</param>
        /// <param name="stepRect">The rectangle of the step.</param>
        /// <param name="stepSize">The size of the marker area.</param>
        /// <param name="stepSettings">The settings of the step's status.</param>
        /// <param name="maximumPrimaryTextAreaSize">The largest primary text of all steps.</param>
        /// <param name="maximumSecondaryTextAreaSize">The largest secondary text of all steps.</param>
        /// <param name="stepProgressBar">The step progress bar.</param>
        /// <param name="stepProgressBarItem">The step.</param>
        /// <returns>The left of the marker area.</returns>
        internal static double GetMarkerXPosition(double start, Rect stepRect, double stepSize, StepSettings stepSettings, Size maximumPrimaryTextAreaSize, Size maximumSecondaryTextAreaSize, SfStepProgressBar stepProgressBar, StepProgressBarItem stepProgressBarItem)
        {
            double x = start + GetMarkerOffset(stepRect, stepSize, stepSettings, maximumPrimaryTextAreaSize, maximumSecondaryTextAreaSize, stepProgressBar, stepProgressBarItem).X;
            // This mirrors across the whole bar width. For example, width 300, x 40 and stepSize
            // 20 give 240.
            return ((IStepProgressBar)stepProgressBar).IsRTLLayout ? stepProgressBar.Width - x - stepSize : x;
        }

        /// <summary>
        /// Gets the top of the marker area of a step, from the top of the step.
        /// </summary>
        /// <param name="start">The top of the step.</param>
        /// <param name="stepRect">The rectangle of the step.</param>
        /// <param name="stepSize">The size of the marker area.</param>
        /// <param name="stepSettings">The settings of the step's status.</param>
        /// <param name="maximumPrimaryTextAreaSize">The largest primary text of all steps.</param>
        /// <param name="maximumSecondaryTextAreaSize">The largest secondary text of all steps.</param>
        /// <param name="stepProgressBar">The step progress bar.</param>
        /// <param name="stepProgressBarItem">The step.</param>
        /// <returns>The top of the marker area within the step.</returns>
        internal static double GetMarkerYPosition(double start, Rect stepRect, double stepSize, StepSettings stepSettings, Size maximumPrimaryTextAreaSize, Size maximumSecondaryTextAreaSize, SfStepProgressBar stepProgressBar, StepProgressBarItem stepProgressBarItem)
        {
            return GetMarkerOffset(stepRect, stepSize, stepSettings, maximumPrimaryTextAreaSize, maximumSecondaryTextAreaSize, stepProgressBar, stepProgressBarItem).Y;
        }

        /// <summary>
        /// Places the marker area within a step: beside its texts in a vertical bar, between them in a horizontal one.
        /// </summary>
        /// <param name="stepRect">The rectangle of the step.</param>
        /// <param name="stepSize">The size of the marker area.</param>
        /// <param name="stepSettings">The settings of the step's status.</param>
        /// <param name="maximumPrimaryTextAreaSize">The largest primary text of all steps.</param>
        /// <param name="maximumSecondaryTextAreaSize">The largest secondary text of all steps.</param>
        /// <param name="stepProgressBar">The step progress bar.</param>
        /// <param name="stepProgressBarItem">The step.</param>
        /// <returns>The top left of the marker area within the step.</returns>
        internal static Point GetMarkerOffset(Rect stepRect, double stepSize, StepSettings stepSettings, Size maximumPrimaryTextAreaSize, Size maximumSecondaryTextAreaSize, SfStepProgressBar stepProgressBar, StepProgressBarItem stepProgressBarItem)
        {
            // The texts are measured with the style of this step's status, so the marker offset
            // can change when the status changes.
            Size primaryTextSize = GetPrimaryTextSize(stepProgressBarItem, stepSettings.TextStyle);
            Size secondaryTextSize = GetSecondaryTextSize(stepProgressBarItem, stepSettings.TextStyle);
            // A negative spacing is treated as 0.
            double labelSpacing = stepProgressBar.LabelSpacing < 0 ? 0 : stepProgressBar.LabelSpacing;
            bool isVertical = stepProgressBar.Orientation == StepProgressBarOrientation.Vertical;
            // When steps have both kinds of text, the secondary text lies before the marker and
            // the primary text after it. In a vertical bar, every marker then starts after the
            // widest secondary text, so the markers line up in one column.
            if (!maximumPrimaryTextAreaSize.IsZero && !maximumSecondaryTextAreaSize.IsZero)
            {
                double textWidth = Math.Max(primaryTextSize.Width, secondaryTextSize.Width);
                return isVertical
                    ? new Point(maximumSecondaryTextAreaSize.Width + labelSpacing, MarkerPadding / 2)
                    : new Point(stepSize > textWidth ? 0 : (textWidth - stepSize) / 2, maximumSecondaryTextAreaSize.Height + labelSpacing);
            }

            // When neither kind of text exists, the secondary sizes are used, and all of them are
            // zero.
            Size textSize = maximumPrimaryTextAreaSize.IsZero ? secondaryTextSize : primaryTextSize;
            Size maximumTextSize = maximumPrimaryTextAreaSize.IsZero ? maximumSecondaryTextAreaSize : maximumPrimaryTextAreaSize;
            LabelPosition labelPosition = stepProgressBar.LabelPosition;
            if (isVertical)
            {
                // For a step width of 100 and stepSize 20, this gives 40. Top and Bottom center
                // the marker, Start places it after the widest text, and any other position places
                // it at the left. Every vertical case keeps a top offset of 4, which is half of
                // MarkerPadding.
                double centeredX = (stepRect.Width - stepSize) / 2;
                return labelPosition switch
                {
                    LabelPosition.Top => new Point(centeredX, (MarkerPadding / 2) + textSize.Height + labelSpacing),
                    LabelPosition.Bottom => new Point(centeredX, MarkerPadding / 2),
                    LabelPosition.Start => new Point(maximumTextSize.Width + labelSpacing, MarkerPadding / 2),
                    _ => new Point(0, MarkerPadding / 2),
                };
            }

            // This centers the marker over this step's text when the text is wider. For example,
            // text 50 and marker 20 give 15.
            double x = stepSize > textSize.Width ? 0 : (textSize.Width - stepSize) / 2;
            double centeredY = (stepRect.Height - stepSize) / 2;
            // Start uses this step's own text width rather than the widest text, and any other
            // position than the three named ones places the marker at x 0.
            return labelPosition switch
            {
                LabelPosition.Top => new Point(x, maximumTextSize.Height + labelSpacing),
                LabelPosition.Bottom => new Point(x, 0),
                LabelPosition.Start => new Point(textSize.Width + labelSpacing, centeredY),
                _ => new Point(0, centeredY),
            };
        }

        /// <summary>
        /// Measures a template view, a formatted text or a plain text.
        /// </summary>
        /// <param name="customView">The template view.</param>
        /// <param name="formattedText">The formatted text.</param>
        /// <param name="text">The text.</param>
        /// <param name="textStyle">The text style.</param>
        /// <returns>The size.</returns>
        private static Size GetTextSize(View? customView, FormattedString? formattedText, string? text, StepTextStyle textStyle)
        {
            if (customView != null)
            {
                // Uses the requested size, not a measured layout. An unset request of -1 counts as
                // 0.
                return new Size(Math.Max(0, customView.WidthRequest), Math.Max(0, customView.HeightRequest));
            }

            // The string form of the formatted text is measured in place of text, and empty or
            // null text measures as zero.
            string? value = formattedText?.ToString() ?? text;
            return string.IsNullOrEmpty(value) ? Size.Zero : value.Measure(textStyle);
        }

        #endregion
    }
}
