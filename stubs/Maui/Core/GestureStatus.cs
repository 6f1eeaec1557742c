// Stand-in for .NET MAUI's Microsoft.Maui.GestureStatus.
namespace Microsoft.Maui
{
    /// <summary>The stage of a continuous gesture.</summary>
    public enum GestureStatus
    {
        Started,
        Running,
        Completed,
        Canceled,
    }
}
