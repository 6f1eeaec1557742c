namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// An item that edits text in several lines (this part has no multi-line editor: the item shows its label); Enter does not move to the next editor.
    /// </summary>
    public class DataFormMultilineItem : DataFormItem
    {
    }
}
