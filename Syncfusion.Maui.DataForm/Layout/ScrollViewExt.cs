namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// The scroll view that holds the layout of the form.
    /// </summary>
    internal class ScrollViewExt : ScrollView
    {
    }
}
