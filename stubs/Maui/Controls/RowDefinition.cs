// Stand-in for .NET MAUI's Microsoft.Maui.Controls.RowDefinition.
namespace Microsoft.Maui.Controls
{
    public class RowDefinition
    {
        public GridLength Height { get; set; } = GridLength.Star;
    }
}
