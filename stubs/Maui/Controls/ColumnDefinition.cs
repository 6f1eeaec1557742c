// Stand-in for .NET MAUI's Microsoft.Maui.Controls.ColumnDefinition.
namespace Microsoft.Maui.Controls
{
    /// <summary>The width of a grid column.</summary>
    public class ColumnDefinition
    {
        /// <summary>Gets or sets the width.</summary>
        public GridLength Width { get; set; } = GridLength.Star;
    }
}
