using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the settings of the timeline views; they take the style of <see cref="SfSchedulerStyles"/> through the scheduler's theme.
    /// </summary>
    public class SchedulerTimelineView : SchedulerTimeSlotView, IThemeElement
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="TimeIntervalWidth"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TimeIntervalWidthProperty =
            BindableProperty.Create(nameof(TimeIntervalWidth), typeof(double), typeof(SchedulerTimelineView), 50d);

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerTimelineView"/> class.
        /// </summary>
        public SchedulerTimelineView()
        {
            // This joins the view to the scheduler's theme resources, through which the styles of
            // SfSchedulerStyles reach its properties.
            ThemeElement.InitializeThemeResources(this, "SfSchedulerTheme");
            // Reading TimeRulerTextStyle here makes the default style. Parenting it to this view
            // lets it inherit the view's resources and binding context.
            this.TimeRulerTextStyle.Parent = this;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the width of a time slot; -1 fits every slot into the view.
        /// </summary>
        public double TimeIntervalWidth
        {
            // At the default of 50 per slot, a day of 24 one-hour slots is 1200 wide.
            get { return (double)this.GetValue(TimeIntervalWidthProperty); }
            set { this.SetValue(TimeIntervalWidthProperty, value); }
        }

        #endregion

        #region Interface Implementation

        /// <summary>
        /// Receives a change of the control's theme; the style's dynamic resources follow it.
        /// </summary>
        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
        }

        /// <summary>
        /// Receives a change of the common theme.
        /// </summary>
        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        #endregion
    }
}
