using System.Reflection;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// An item of the form that edits one property of the data object.
    /// </summary>
    public class DataFormItem : DataFormViewItem
    {
        #region Fields

        /// <summary>
        /// The item manager used when the form has none of the app's.
        /// </summary>
        private static readonly DataFormItemManager DefaultItemManager = new DataFormItemManager();

        #endregion

        #region Bindable properties

        /// <summary>
        /// Identifies the <see cref="PlaceholderColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty PlaceholderColorProperty =
            BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(DataFormItem), null, propertyChanged: OnPlaceholderColorChanged);

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the property of the data object that the item edits.
        /// </summary>
        public string FieldName { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the text of the label.
        /// </summary>
        public string? LabelText { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the label is shown.
        /// </summary>
        public bool ShowLabel { get; set; } = true;

        /// <summary>
        /// Gets or sets the text shown in the empty editor.
        /// </summary>
        public string? PlaceholderText { get; set; }

        /// <summary>
        /// Gets or sets the colour of the placeholder text.
        /// </summary>
        public Color? PlaceholderColor
        {
            // A null colour means none was set, since the bindable property's default is null.
            get { return (Color?)this.GetValue(PlaceholderColorProperty); }
            set { this.SetValue(PlaceholderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the group the item is in.
        /// </summary>
        public string? GroupName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the editor is read-only.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the converter between the property's value and the editor's value.
        /// </summary>
        public IValueConverter? Converter { get; set; }

        /// <summary>
        /// Gets or sets a view shown in place of the label.
        /// </summary>
        public View? LeadingView { get; set; }

        /// <summary>
        /// Gets or sets a view shown after the editor.
        /// </summary>
        public View? TrailingView { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the leading view is shown.
        /// </summary>
        public bool ShowLeadingView { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether the trailing view is shown.
        /// </summary>
        public bool ShowTrailingView { get; set; } = true;

        /// <summary>
        /// Gets or sets the background of the item.
        /// </summary>
        public Brush? Background { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the valid message is shown under the editor.
        /// </summary>
        public bool ShowValidMessageLabel { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether the error message is shown under the editor.
        /// </summary>
        public bool ShowErrorLabel { get; set; } = true;

        /// <summary>
        /// Gets a value indicating whether the last validation passed.
        /// </summary>
        public bool IsValid { get; internal set; } = true;

        /// <summary>
        /// Gets the message of the last failed validation.
        /// </summary>
        public string? ErrorMessage { get; internal set; }

        /// <summary>
        /// Gets the message of the last passed validation.
        /// </summary>
        public string? ValidMessage { get; internal set; }

        /// <summary>
        /// Gets the editor view of the item.
        /// </summary>
        public View? DataFormEditorView { get; internal set; }

        /// <summary>
        /// Gets or sets the editor: an <see cref="IDataFormEditorBase"/> of the part, or an app's <see cref="IDataFormEditor"/>.
        /// </summary>
        internal object? DataFormEditorBase { get; set; }

        /// <summary>
        /// Gets or sets the property of the data object that the item edits.
        /// </summary>
        internal PropertyInfo? PropertyInfo { get; set; }

        /// <summary>
        /// Gets or sets the label view.
        /// </summary>
        internal Label? LabelView { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the property's value from the data object.
        /// </summary>
        /// <returns>The value, or null when there is no data object or property.</returns>
        internal object? GetValue()
        {
            // DataFormInfo is null until the item belongs to a form, and PropertyInfo is null when
            // no property is resolved. Either case gives null rather than an exception.
            object? dataObject = this.DataFormInfo?.DataObject;
            if (dataObject == null || this.PropertyInfo == null)
            {
                return null;
            }

            // The app's item manager comes first; otherwise one static manager is shared by every
            // item of every form. The null-forgiving operator holds because a non-null data object
            // means DataFormInfo is set.
            return (this.DataFormInfo!.ItemManager ?? DefaultItemManager).GetValue(this, dataObject);
        }

        /// <summary>
        /// Writes a value to the property of the data object.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void SetValue(object? value)
        {
            // This overload writes the data object. It is not BindableObject.SetValue, which the
            // bindable property setters use.
            object? dataObject = this.DataFormInfo?.DataObject;
            // Without a data object or property the value is dropped silently, and callers get no
            // sign it was not written.
            if (dataObject == null || this.PropertyInfo == null)
            {
                return;
            }

            (this.DataFormInfo!.ItemManager ?? DefaultItemManager).SetValue(this, dataObject, value);
        }

        /// <summary>
        /// This runs only when the colour changes, after the new value is stored.
        /// </summary>
        private static void OnPlaceholderColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The callback is static and shared by all items, so the item is cast from the
            // bindable object it fires for.
            DataFormItem item = (DataFormItem)bindable;
            // Only the part's own editors are updated here; an app's IDataFormEditor is left
            // alone. Before the editor view exists, the colour is just stored.
            if (item.DataFormEditorBase is IDataFormEditorBase editor && item.DataFormEditorView != null)
            {
                editor.UpdateEditorTextStyle(item, item.DataFormEditorView, nameof(PlaceholderColor));
            }
        }

        #endregion
    }
}
