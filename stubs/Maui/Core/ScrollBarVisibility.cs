// Stand-in for .NET MAUI's Microsoft.Maui.ScrollBarVisibility.
namespace Microsoft.Maui
{
    /// <summary>When a scroll bar shows.</summary>
    public enum ScrollBarVisibility
    {
        /// <summary>As the platform decides.</summary>
        Default,

        /// <summary>Always.</summary>
        Always,

        /// <summary>Never.</summary>
        Never,
    }
}
