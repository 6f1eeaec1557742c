// Stand-in for Syncfusion.Maui.Inputs.NumericEntryUpDownPlacementMode (the maker's input controls).
namespace Syncfusion.Maui.Inputs
{
    /// <summary>Where the up and down buttons of a numeric entry are.</summary>
    public enum NumericEntryUpDownPlacementMode
    {
        Hidden,
        Inline,
        InlineVertical,
    }
}
