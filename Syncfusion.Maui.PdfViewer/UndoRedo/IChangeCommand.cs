namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A change that can be undone and redone.</summary>
    internal interface IChangeCommand
    {
        /// <summary>Undoes the change.</summary>
        void Undo();

        /// <summary>Does the change again.</summary>
        void Redo();
    }
}
