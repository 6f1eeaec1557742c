// Stand-in for Syncfusion.Maui.Core.SfInputView (the maker's text input inside its drop-down controls).
namespace Syncfusion.Maui.Core
{
    /// <summary>The text input of a drop-down control.</summary>
    public class SfInputView : Entry
    {
    }
}
