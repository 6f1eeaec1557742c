namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// An item that edits text in one line, in an entry.
    /// </summary>
    public class DataFormTextItem : DataFormItem
    {
    }
}
