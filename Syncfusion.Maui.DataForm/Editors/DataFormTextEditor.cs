namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// The editor of a text item: an entry that shows the property's text and writes the typed text back.
    /// </summary>
    internal class DataFormTextEditor : DataFormEditor<InputView>
    {
        #region Fields

        /// <summary>
        /// The item the editor edits.
        /// </summary>
        private DataFormItem? dataFormItem;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormTextEditor"/> class.
        /// </summary>
        internal DataFormTextEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the key of the theme's style of the editor view.
        /// </summary>
        internal virtual string StyleKey => "DataFormTextEditor";

        #endregion

        #region Methods

        /// <inheritdoc />
        internal override View? OnCreateEditorView(DataFormItem dataFormItem)
        {
            // Kept so the event handlers know which item to validate and commit.
            this.dataFormItem = dataFormItem;
            // Virtual so a derived editor can supply another input view while keeping the same
            // setup, validation and commit.
            return this.CreateInputView();
        }

        /// <summary>
        /// Creates the text input of the editor.
        /// </summary>
        internal virtual InputView CreateInputView()
        {
            return new Entry();
        }

        /// <inheritdoc />
        internal override void OnInitializeView(DataFormItem dataFormItem, InputView view)
        {
            // The text is shown before the settings and before the events are wired, so the first
            // value neither reaches the handlers nor commits.
            this.OnUpdateEditorView(dataFormItem, view);
            // StyleKey is virtual, so a derived editor picks its own theme style.
            DataFormViewHelper.UpdateEditorSettings(dataFormItem, view, this.StyleKey, view.Text);
            view.Unfocused += this.OnViewUnfocused;
            view.TextChanged += this.OnViewTextChanged;
            DataFormViewHelper.OnInitializeDataEditor(dataFormItem, view);
        }

        /// <inheritdoc />
        internal override void OnCommitValue(DataFormItem dataFormItem, InputView view)
        {
            DataFormViewHelper.CommitEditorValue(dataFormItem, view.Text);
        }

        /// <inheritdoc />
        internal override bool OnValidateValue(DataFormItem dataFormItem, InputView view)
        {
            return DataFormViewHelper.ValidateView(dataFormItem, view.Text, this.DataFormInfo);
        }

        /// <inheritdoc />
        internal override object? OnGetEditorValue(DataFormItem dataFormItem, InputView view)
        {
            return view.Text;
        }

        /// <inheritdoc />
        internal override void OnUnWireEvents(InputView view)
        {
            view.Unfocused -= this.OnViewUnfocused;
            view.TextChanged -= this.OnViewTextChanged;
        }

        /// <inheritdoc />
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, InputView view)
        {
            this.OnUpdateEditorView(dataFormItem, view, DataFormViewHelper.GetEditorCellValue(dataFormItem));
        }

        /// <inheritdoc />
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, InputView view, object? cellvalue)
        {
            // A null value shows as empty text. A commit afterwards then passes "" to
            // CommitEditorValue, not null.
            view.Text = cellvalue?.ToString() ?? string.Empty;
        }

        /// <inheritdoc />
        internal override void OnUpdateEditorReadyOnly(DataFormItem dataFormItem)
        {
            DataFormViewHelper.UpdateEditorReadOnly(dataFormItem);
        }

        /// <inheritdoc />
        internal override void OnUpdateEditorTextStyle(DataFormItem dataFormItem, InputView view, string propertyName)
        {
            DataFormViewHelper.UpdateEditorTextStyle(dataFormItem, view, propertyName);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Validates and commits the text on focus loss, as the modes say.
        /// </summary>
        private void OnViewUnfocused(object? sender, FocusEventArgs e)
        {
            this.OnEditorValueChanged(this.dataFormItem, (InputView)sender!, true);
        }

        /// <summary>
        /// Validates and commits the text as it changes, as the modes say.
        /// </summary>
        private void OnViewTextChanged(object? sender, TextChangedEventArgs e)
        {
            // Raised on every keystroke, so the PropertyChanged modes validate and commit each
            // partial text.
            this.OnEditorValueChanged(this.dataFormItem, (InputView)sender!, false);
        }

        #endregion
    }
}
