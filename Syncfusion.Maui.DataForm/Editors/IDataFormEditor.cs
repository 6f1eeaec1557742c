namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// A custom editor registered for a property with <see cref="SfDataForm.RegisterEditor(string, IDataFormEditor)"/>.
    /// </summary>
    public interface IDataFormEditor
    {
        /// <summary>
        /// Creates the editor view of an item.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>The editor view.</returns>
        View CreateEditorView(DataFormItem dataFormItem);

        /// <summary>
        /// Writes the value in the editor view back to the data object.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        void CommitValue(DataFormItem dataFormItem);

        /// <summary>
        /// Makes the editor view read-only or editable as the item and the form are.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        void UpdateReadOnly(DataFormItem dataFormItem);
    }
}
