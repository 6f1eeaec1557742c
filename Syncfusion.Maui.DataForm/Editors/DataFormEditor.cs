namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// The base of the editors: creates, fills, commits and validates an editor view of type <typeparamref name="TEditor"/>.
    /// </summary>
    /// <typeparam name="TEditor">The type of the editor view.</typeparam>
    internal abstract class DataFormEditor<TEditor> : IDataFormEditorBase
        where TEditor : View
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormEditor{TEditor}"/> class.
        /// </summary>
        /// <param name="dataFormInfo">The form the editor works for.</param>
        internal DataFormEditor(IDataFormItemInfo dataFormInfo)
        {
            this.DataFormInfo = dataFormInfo;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the form the editor works for (its commit and validation modes).
        /// </summary>
        internal IDataFormItemInfo DataFormInfo { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the editor view of an item.
        /// </summary>
        internal abstract View? OnCreateEditorView(DataFormItem dataFormItem);

        /// <summary>
        /// Sets the editor view up with the item's value and settings and wires its events.
        /// </summary>
        internal abstract void OnInitializeView(DataFormItem dataFormItem, TEditor view);

        /// <summary>
        /// Writes the value in the editor view back to the data object.
        /// </summary>
        internal abstract void OnCommitValue(DataFormItem dataFormItem, TEditor view);

        /// <summary>
        /// Validates the value in the editor view.
        /// </summary>
        internal abstract bool OnValidateValue(DataFormItem dataFormItem, TEditor view);

        /// <summary>
        /// Gets the value in the editor view.
        /// </summary>
        internal abstract object? OnGetEditorValue(DataFormItem dataFormItem, TEditor view);

        /// <summary>
        /// Detaches the editor from the events of the editor view.
        /// </summary>
        internal abstract void OnUnWireEvents(TEditor view);

        /// <summary>
        /// Shows the data object's current value in the editor view.
        /// </summary>
        internal abstract void OnUpdateEditorView(DataFormItem dataFormItem, TEditor view);

        /// <summary>
        /// Shows a value in the editor view.
        /// </summary>
        internal abstract void OnUpdateEditorView(DataFormItem dataFormItem, TEditor view, object? cellvalue);

        /// <summary>
        /// Makes the editor view read-only or editable.
        /// </summary>
        internal abstract void OnUpdateEditorReadyOnly(DataFormItem dataFormItem);

        /// <summary>
        /// Applies a changed editor text style property ("Empty" for all of them) to the editor view.
        /// </summary>
        internal virtual void OnUpdateEditorTextStyle(DataFormItem dataFormItem, TEditor view, string propertyName)
        {
        }

        /// <summary>
        /// Validates and commits the value of an editor view that lost focus or whose value changed, when the validation
        /// and commit modes of the form say so.
        /// </summary>
        internal void OnEditorValueChanged(DataFormItem? dataFormItem, TEditor view, bool lostFocus)
        {
            // An editor with no item set yet does nothing.
            if (dataFormItem == null)
            {
                return;
            }

            // The validation and commit modes are checked separately, so one may act without the
            // other. With validation on LostFocus and commit on PropertyChanged, a picked value is
            // committed at once and validated only when focus leaves.
            if (this.DataFormInfo.ValidationMode == (lostFocus ? DataFormValidationMode.LostFocus : DataFormValidationMode.PropertyChanged))
            {
                this.OnValidateValue(dataFormItem, view);
            }

            if (this.DataFormInfo.CommitMode == (lostFocus ? DataFormCommitMode.LostFocus : DataFormCommitMode.PropertyChanged))
            {
                this.OnCommitValue(dataFormItem, view);
            }

            // The screen reader is told the new value only on a value change, not on focus loss.
            if (!lostFocus)
            {
                DataFormViewHelper.SetSemanticScreenReader(this.OnGetEditorValue(dataFormItem, view)?.ToString(), dataFormItem);
            }
        }

        View? IDataFormEditorBase.CreateEditorView(DataFormItem dataFormItem)
        {
            return this.OnCreateEditorView(dataFormItem);
        }

        void IDataFormEditorBase.InitializeView(DataFormItem dataFormItem, View view)
        {
            // A view of another type is ignored without error.
            if (view is TEditor editor)
            {
                this.OnInitializeView(dataFormItem, editor);
            }
        }

        void IDataFormEditorBase.UpdateEditorView(DataFormItem dataFormItem, View view)
        {
            if (view is TEditor editor)
            {
                this.OnUpdateEditorView(dataFormItem, editor);
            }
        }

        void IDataFormEditorBase.CommitValue(DataFormItem dataFormItem, View view)
        {
            if (view is TEditor editor)
            {
                this.OnCommitValue(dataFormItem, editor);
            }
        }

        bool IDataFormEditorBase.ValidateValue(DataFormItem dataFormItem, View view)
        {
            // A view of another type counts as valid.
            return view is not TEditor editor || this.OnValidateValue(dataFormItem, editor);
        }

        void IDataFormEditorBase.UpdateReadOnly(DataFormItem dataFormItem)
        {
            // Read-only state needs no view, so this is forwarded whatever view the item has.
            this.OnUpdateEditorReadyOnly(dataFormItem);
        }

        void IDataFormEditorBase.UpdateEditorTextStyle(DataFormItem dataFormItem, View view, string propertyName)
        {
            if (view is TEditor editor)
            {
                this.OnUpdateEditorTextStyle(dataFormItem, editor, propertyName);
            }
        }

        void IDataFormEditorBase.UnWireEvents(View view)
        {
            if (view is TEditor editor)
            {
                this.OnUnWireEvents(editor);
            }
        }

        #endregion
    }
}
