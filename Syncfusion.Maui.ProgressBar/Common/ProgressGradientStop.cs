namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// A colour stop of a progress gradient.
    /// </summary>
    public class ProgressGradientStop : Element
    {
        /// <summary>
        /// Identifies the <see cref="Color"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(ProgressGradientStop), null);

        /// <summary>
        /// Gets or sets the colour of the stop.
        /// </summary>
        public Color Color
        {
            // Reads null until a color is set, because the property's default value is null.
            get { return (Color)this.GetValue(ColorProperty); }
            set { this.SetValue(ColorProperty, value); }
        }
    }
}
