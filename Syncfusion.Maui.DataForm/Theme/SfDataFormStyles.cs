using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represent the theme styles for sfDataForm.
    /// </summary>
    public class SfDataFormStyles : ResourceDictionary
    {
    }
}
