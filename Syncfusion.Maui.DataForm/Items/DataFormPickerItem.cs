namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// An item that chooses its value from a list in a picker.
    /// </summary>
    public class DataFormPickerItem : DataFormListItem
    {
    }
}
