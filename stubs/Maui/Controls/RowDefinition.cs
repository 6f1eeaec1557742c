// Stand-in for .NET MAUI's Microsoft.Maui.Controls.RowDefinition.
namespace Microsoft.Maui.Controls
{
    /// <summary>The height of a grid row; a change lays the grid out again.</summary>
    public class RowDefinition : BindableObject
    {
        public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(GridLength), typeof(RowDefinition), GridLength.Star);

        public RowDefinition()
        {
        }

        public RowDefinition(GridLength height)
        {
            this.Height = height;
        }

        public GridLength Height { get => (GridLength)this.GetValue(HeightProperty); set => this.SetValue(HeightProperty, value); }
    }
}
