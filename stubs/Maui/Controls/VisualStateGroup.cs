// Stand-in for .NET MAUI's Microsoft.Maui.Controls.VisualStateGroup.
namespace Microsoft.Maui.Controls
{
    /// <summary>A named group of visual states.</summary>
    [ContentProperty(nameof(States))]
    public sealed class VisualStateGroup
    {
        /// <summary>Gets or sets the name.</summary>
        public string? Name { get; set; }

        /// <summary>Gets the states.</summary>
        public IList<VisualState> States { get; } = new List<VisualState>();
    }
}
