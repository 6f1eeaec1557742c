// Stand-in for .NET MAUI's Microsoft.Maui.Controls.VisualState.
namespace Microsoft.Maui.Controls
{
    /// <summary>A named state with the property values an element takes in it.</summary>
    public sealed class VisualState
    {
        /// <summary>Gets or sets the name.</summary>
        public string? Name { get; set; }

        /// <summary>Gets the setters.</summary>
        public IList<Setter> Setters { get; } = new List<Setter>();
    }
}
