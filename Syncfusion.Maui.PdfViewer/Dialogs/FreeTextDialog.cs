namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The mobile dialog that edits the text of a free text annotation: OK hands the text on, Cancel and Close drop it.</summary>
    internal class FreeTextDialog : DialogBase
    {
        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="FreeTextDialog"/> class for the annotation's text.</summary>
        internal FreeTextDialog(FreeTextAnnotation annotation)
        {
            this.Title = SfPdfViewerResources.GetLocalizedString("FreeText");
            // The editor starts at least 80 high and grows as the text changes; it starts from the
            // annotation's current text.
            this.FreeTextEditor = new Editor { Text = annotation.Text, AutoSize = EditorAutoSizeOption.TextChanges, MinimumHeightRequest = 80, AutomationId = "FreeTextDialogEditor" };
            this.AddBody(this.FreeTextEditor);
            Button cancel = this.CreateTextButton(SfPdfViewerResources.GetLocalizedString("Cancel"));
            cancel.Clicked += (sender, e) => this.CancelClicked?.Invoke(this, EventArgs.Empty);
            Button ok = this.CreateTextButton(SfPdfViewerResources.GetLocalizedString("OK"));
            // A null editor text is passed on as an empty string, so OkClicked handlers never
            // receive null.
            ok.Clicked += (sender, e) => this.OkClicked?.Invoke(this, this.FreeTextEditor.Text ?? string.Empty);
            this.AddFooterOptions(new List<Button> { cancel, ok });
        }

        #endregion

        #region Events

        /// <summary>Occurs when OK is clicked; the event data are the text.</summary>
        internal event EventHandler<string>? OkClicked;

        /// <summary>Occurs when Cancel or Close is clicked.</summary>
        internal event EventHandler? CancelClicked;

        #endregion

        #region Properties

        /// <summary>Gets the editor of the text.</summary>
        internal Editor FreeTextEditor { get; }

        #endregion

        #region Methods

        /// <inheritdoc/>
        protected override void OnClose()
        {
            // Close raises the same event as Cancel, so handlers cannot tell them apart and both
            // drop the edited text.
            this.CancelClicked?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
