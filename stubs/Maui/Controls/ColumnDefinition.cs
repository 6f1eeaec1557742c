// Stand-in for .NET MAUI's Microsoft.Maui.Controls.ColumnDefinition.
namespace Microsoft.Maui.Controls
{
    /// <summary>The width of a grid column; a change lays the grid out again.</summary>
    public class ColumnDefinition : BindableObject
    {
        /// <summary>
        /// Unlike MAUI's, this raises no SizeChanged.
        /// </summary>
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(GridLength), typeof(ColumnDefinition), GridLength.Star);

        public ColumnDefinition()
        {
        }

        public ColumnDefinition(GridLength width)
        {
            this.Width = width;
        }

        public GridLength Width { get => (GridLength)this.GetValue(WidthProperty); set => this.SetValue(WidthProperty, value); }
    }
}
