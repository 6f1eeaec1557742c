namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the look of the selected time slot.
    /// </summary>
    public class SchedulerCellSelectionView : Element
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="Background"/> bindable property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(nameof(Background), typeof(Brush), typeof(SchedulerCellSelectionView), null);

        /// <summary>
        /// Identifies the <see cref="Stroke"/> bindable property.
        /// </summary>
        public static readonly BindableProperty StrokeProperty =
            BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(SchedulerCellSelectionView), null, defaultValueCreator: (bindable) => new SolidColorBrush(Color.FromArgb("#6750A4")));

        /// <summary>
        /// Identifies the <see cref="StrokeWidth"/> bindable property.
        /// </summary>
        public static readonly BindableProperty StrokeWidthProperty =
            BindableProperty.Create(nameof(StrokeWidth), typeof(double), typeof(SchedulerCellSelectionView), 2d);

        /// <summary>
        /// Identifies the <see cref="CornerRadius"/> bindable property.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(SchedulerCellSelectionView), new CornerRadius(2));

        /// <summary>
        /// Identifies the <see cref="Template"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TemplateProperty =
            BindableProperty.Create(nameof(Template), typeof(DataTemplate), typeof(SchedulerCellSelectionView), null);

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the background of the selected slot.
        /// </summary>
        public Brush? Background
        {
            // Null by default. Unlike Stroke, no brush is created for it, so the background stays
            // empty until one is set.
            get { return (Brush?)this.GetValue(BackgroundProperty); }
            set { this.SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border of the selected slot.
        /// </summary>
        public Brush? Stroke
        {
            // The brush comes from a default value creator, so each selection view owns its own
            // SolidColorBrush. Changing that brush object on one view does not change the others.
            get { return (Brush?)this.GetValue(StrokeProperty); }
            set { this.SetValue(StrokeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width of the border of the selected slot.
        /// </summary>
        public double StrokeWidth
        {
            // Defaults to 2. No validation callback is registered, so 0 or negative widths are
            // stored unchanged.
            get { return (double)this.GetValue(StrokeWidthProperty); }
            set { this.SetValue(StrokeWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the corner radius of the selected slot.
        /// </summary>
        public CornerRadius CornerRadius
        {
            // This is the same struct default as the appointment border, 2 on every corner, copied
            // per instance.
            get { return (CornerRadius)this.GetValue(CornerRadiusProperty); }
            set { this.SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template that shows the selected slot instead of its drawing.
        /// </summary>
        public DataTemplate? Template
        {
            // Null by default. Per the summary, a set template takes the place of the drawn
            // selection, so the brush, width and radius above describe the slot only while this is
            // null.
            get { return (DataTemplate?)this.GetValue(TemplateProperty); }
            set { this.SetValue(TemplateProperty, value); }
        }

        #endregion
    }
}
