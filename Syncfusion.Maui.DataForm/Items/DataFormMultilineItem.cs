namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// An item that edits text in several lines, in an editor; Enter does not move to the next editor.
    /// </summary>
    public class DataFormMultilineItem : DataFormItem
    {
    }
}
