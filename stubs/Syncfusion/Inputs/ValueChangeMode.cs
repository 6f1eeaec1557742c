// Stand-in for Syncfusion.Maui.Inputs.ValueChangeMode (the maker's input controls).
namespace Syncfusion.Maui.Inputs
{
    /// <summary>When typed text of a numeric entry becomes its value.</summary>
    public enum ValueChangeMode
    {
        OnValueChange,
        OnLostFocus,
    }
}
