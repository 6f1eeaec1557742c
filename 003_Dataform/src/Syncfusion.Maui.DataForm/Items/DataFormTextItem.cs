namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// An item that edits text in one line (this part has no text editor: the item shows its label).
    /// </summary>
    public class DataFormTextItem : DataFormItem
    {
    }
}
