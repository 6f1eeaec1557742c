// Stand-in for .NET MAUI's Microsoft.Maui.GridUnitType.
namespace Microsoft.Maui
{
    /// <summary>The unit of a grid length.</summary>
    public enum GridUnitType
    {
        Absolute,
        Star,
        Auto,
    }
}
