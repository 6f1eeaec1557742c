// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Shapes.RoundRectangle.
namespace Microsoft.Maui.Controls.Shapes
{
    /// <summary>A rectangle with rounded corners.</summary>
    public class RoundRectangle : Shape
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(RoundRectangle), new CornerRadius(0));

        /// <summary>Gets or sets the radii of the corners.</summary>
        public CornerRadius CornerRadius { get => (CornerRadius)this.GetValue(CornerRadiusProperty); set => this.SetValue(CornerRadiusProperty, value); }
    }
}
