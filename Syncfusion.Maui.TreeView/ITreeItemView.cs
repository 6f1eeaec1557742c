namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Marks the information of a row of <see cref="SfTreeView"/>.
    /// </summary>
    public interface ITreeItemView
    {
    }
}
