// Stand-in for Syncfusion.Maui.Inputs.AutocompleteTextSearchMode (the maker's input controls).
namespace Syncfusion.Maui.Inputs
{
    /// <summary>How the typed text is matched against the items of an autocomplete.</summary>
    public enum AutocompleteTextSearchMode
    {
        StartsWith,
        Contains,
    }
}
