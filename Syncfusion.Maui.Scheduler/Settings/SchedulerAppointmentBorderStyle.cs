namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the border of the appointments.
    /// </summary>
    public class SchedulerAppointmentBorderStyle : Element
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="Stroke"/> bindable property.
        /// </summary>
        public static readonly BindableProperty StrokeProperty =
            BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(SchedulerAppointmentBorderStyle), null);

        /// <summary>
        /// Identifies the <see cref="StrokeThickness"/> bindable property.
        /// </summary>
        public static readonly BindableProperty StrokeThicknessProperty =
            BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(SchedulerAppointmentBorderStyle), 0d);

        /// <summary>
        /// Identifies the <see cref="CornerRadius"/> bindable property.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(SchedulerAppointmentBorderStyle), new CornerRadius(2));

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the border brush of appointments that have no stroke of their own.
        /// </summary>
        public Brush? Stroke
        {
            // The default is null, and only a set brush replaces it, so every reader of this value
            // has to handle a missing stroke.
            get { return (Brush?)this.GetValue(StrokeProperty); }
            set { this.SetValue(StrokeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width of the appointments' border.
        /// </summary>
        public double StrokeThickness
        {
            // Defaults to 0. No validation callback is registered, so zero and negative
            // thicknesses are stored as given.
            get { return (double)this.GetValue(StrokeThicknessProperty); }
            set { this.SetValue(StrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the corner radius of the appointments.
        /// </summary>
        public CornerRadius CornerRadius
        {
            // CornerRadius is a struct, so the shared default of 2 on every corner is copied into
            // each style and cannot be changed through another instance.
            get { return (CornerRadius)this.GetValue(CornerRadiusProperty); }
            set { this.SetValue(CornerRadiusProperty, value); }
        }

        #endregion
    }
}
