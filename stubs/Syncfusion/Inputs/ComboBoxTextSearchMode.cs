// Stand-in for Syncfusion.Maui.Inputs.ComboBoxTextSearchMode (the maker's input controls).
namespace Syncfusion.Maui.Inputs
{
    /// <summary>How the typed text is matched against the items of a combo box.</summary>
    public enum ComboBoxTextSearchMode
    {
        StartsWith,
        Contains,
    }
}
