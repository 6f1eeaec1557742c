// Stand-in for Syncfusion.Maui.Core.Internals' pan mode (the maker's scroll view).
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>When a drag pans the content.</summary>
    public enum PanMode
    {
        /// <summary>A drag always pans.</summary>
        AlwaysEnabled,

        /// <summary>A drag never pans.</summary>
        None,
    }
}
