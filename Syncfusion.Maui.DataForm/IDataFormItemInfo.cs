using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// The form, as its editors, item views and helpers see it: modes, items, item views and events.
    /// </summary>
    internal interface IDataFormItemInfo
    {
        /// <summary>
        /// Gets when edited values are written back.
        /// </summary>
        DataFormCommitMode CommitMode { get; }

        /// <summary>
        /// Gets when edited values are validated.
        /// </summary>
        DataFormValidationMode ValidationMode { get; }

        /// <summary>
        /// Gets the items of the form.
        /// </summary>
        ObservableCollection<DataFormViewItem> Items { get; }

        /// <summary>
        /// Gets the item views of the default layout and the group header views.
        /// </summary>
        List<DataFormItemView>? DataFormItemsView { get; }

        /// <summary>
        /// Gets the item views of the text input layout.
        /// </summary>
        List<DataFormItemTextInputLayout>? TextInputLayoutsView { get; }

        /// <summary>
        /// Raises the GenerateDataFormItem event.
        /// </summary>
        GenerateDataFormItemEventArgs RaiseGenerateDataFormItemEvent(GenerateDataFormItemEventArgs args);

        /// <summary>
        /// Gets a value indicating whether the ValidateProperty event has a handler.
        /// </summary>
        bool CanRaiseValidatePropertyEvent();

        /// <summary>
        /// Raises the ValidateProperty event.
        /// </summary>
        DataFormValidatePropertyEventArgs RaiseValidatePropertyEvent(DataFormValidatePropertyEventArgs e);

        /// <summary>
        /// Removes an item view from the layout.
        /// </summary>
        void RemoveLayoutChildren(View itemView);

        /// <summary>
        /// Expands a collapsed group or collapses an expanded one.
        /// </summary>
        void ExpandCollapseGroup(DataFormGroupItem groupItem);

        /// <summary>
        /// Scrolls an item view that gets the focus by keyboard into view.
        /// </summary>
        void UpdateScrollOnKeyDown(IDataFormItemView nextEditorView);
    }
}
