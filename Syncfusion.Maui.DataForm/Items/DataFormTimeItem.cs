namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// An item that picks a time of day in a time picker.
    /// </summary>
    public class DataFormTimeItem : DataFormItem
    {
    }
}
