using System.Collections;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// The base of the items that choose their value from a list in a drop-down editor.
    /// </summary>
    public abstract class DataFormListItem : DataFormItem
    {
        #region Bindable properties

        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(DataFormListItem), null, propertyChanged: OnItemsSourceChanged);

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the items of the list.
        /// </summary>
        public IEnumerable? ItemsSource
        {
            get { return (IEnumerable?)this.GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the property of a list item that the list shows.
        /// </summary>
        public string DisplayMemberPath { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the property of a list item that becomes the value; the list item itself when empty.
        /// </summary>
        public string SelectedValuePath { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the largest height of the drop-down.
        /// </summary>
        public double MaxDropDownHeight { get; set; } = 400;

        /// <summary>
        /// Gets or sets how typed text is matched against the list.
        /// </summary>
        public DataFormTextSearchMode TextSearchMode { get; set; } = DataFormTextSearchMode.StartsWith;

        #endregion

        #region Methods

        /// <summary>
        /// Gives the editor the new list.
        /// </summary>
        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            DataFormListItem item = (DataFormListItem)bindable;
            if (item.DataFormEditorView == null)
            {
                return;
            }

            if (item.DataFormEditorBase is DataFormComboBoxEditor comboBoxEditor)
            {
                comboBoxEditor.RefreshItemSource(item.DataFormEditorView, newValue as IEnumerable);
            }
            else if (item.DataFormEditorBase is DataFormAutoCompleteEditor autoCompleteEditor)
            {
                autoCompleteEditor.RefreshItemSource(item.DataFormEditorView, newValue as IEnumerable);
            }
            else if (item.DataFormEditorBase is DataFormPickerEditor pickerEditor && item.DataFormEditorView is Picker picker)
            {
                object? value = DataFormViewHelper.GetEditorCellValue(item);
                picker.ItemsSource = (newValue as IEnumerable)?.Cast<object>().ToList();
                pickerEditor.OnUpdateEditorView(item, picker, value);
            }
        }

        #endregion
    }
}
