// Stand-in for Syncfusion.Maui.ListView' scroll states (the maker's list view).
namespace Syncfusion.Maui.ListView
{
    /// <summary>Whether the list is scrolling.</summary>
    public enum ScrollState
    {
        Idle,
        Dragging,
        Programmatic,
    }
}
