namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The entry that renames a custom bookmark.</summary>
    internal class CustomBookmarkEditEntry : Entry
    {
    }
}
