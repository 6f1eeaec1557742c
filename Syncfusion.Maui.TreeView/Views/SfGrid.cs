namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// The grid of the drag popup.
    /// </summary>
    internal class SfGrid : Grid
    {
    }
}
