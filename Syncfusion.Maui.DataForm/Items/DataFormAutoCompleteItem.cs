namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// An item that chooses its value from a list in an autocomplete that suggests the items matching the typed text.
    /// </summary>
    public class DataFormAutoCompleteItem : DataFormListItem
    {
    }
}
