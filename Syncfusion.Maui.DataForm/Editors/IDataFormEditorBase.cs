namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// The editors of the form, as the form and its helpers call them with any editor view.
    /// </summary>
    internal interface IDataFormEditorBase
    {
        /// <summary>
        /// Creates the editor view of an item.
        /// </summary>
        View? CreateEditorView(DataFormItem dataFormItem);

        /// <summary>
        /// Sets the editor view up with the item's value and settings.
        /// </summary>
        void InitializeView(DataFormItem dataFormItem, View view);

        /// <summary>
        /// Shows the data object's current value in the editor view.
        /// </summary>
        void UpdateEditorView(DataFormItem dataFormItem, View view);

        /// <summary>
        /// Writes the value in the editor view back to the data object.
        /// </summary>
        void CommitValue(DataFormItem dataFormItem, View view);

        /// <summary>
        /// Validates the value in the editor view.
        /// </summary>
        bool ValidateValue(DataFormItem dataFormItem, View view);

        /// <summary>
        /// Makes the editor view read-only or editable.
        /// </summary>
        void UpdateReadOnly(DataFormItem dataFormItem);

        /// <summary>
        /// Applies a changed editor text style property to the editor view.
        /// </summary>
        void UpdateEditorTextStyle(DataFormItem dataFormItem, View view, string propertyName);

        /// <summary>
        /// Detaches the editor from the events of the editor view.
        /// </summary>
        void UnWireEvents(View view);
    }
}
