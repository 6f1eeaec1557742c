namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// An item that picks a date in a date picker.
    /// </summary>
    public class DataFormDateItem : DataFormItem
    {
    }
}
