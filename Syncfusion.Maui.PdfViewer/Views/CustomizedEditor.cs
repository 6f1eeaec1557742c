using Microsoft.Maui.Controls;
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents an editor with additional customization options such as enabling or disabling spell check and text prediction.
    /// </summary>
    internal class CustomizedEditor : Editor
    {
        /// <summary>
        /// Gets or sets a value indicating whether to select all text when the editor receives focus.
        /// </summary>
        internal bool SelectAllOnFocus { get; set; } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomizedEditor" /> class.
        /// </summary>
        internal CustomizedEditor()
        {
            IsSpellCheckEnabled = false;
            IsTextPredictionEnabled = false;
        }

        /// <summary>
        /// Called when the editor's handler has been changed.
        /// </summary>
        protected override void OnHandlerChanged()
        {
            if (!SelectAllOnFocus)
            {
                return;
            }

#if WINDOWS
            if (this.Handler is Microsoft.Maui.Handlers.EditorHandler handler)
            {
#if WINDOWS
                handler.PlatformView.GotFocus += (s, e) =>
                {
                    handler.PlatformView.SelectAll();
                };
#endif
            }
#endif

            base.OnHandlerChanged();
        }
    }
}
