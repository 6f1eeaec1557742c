namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// The form, as its items see it: the data object, the settings and styles, the theme colours and the layout.
    /// </summary>
    internal interface IDataFormInfo
    {
        /// <summary>
        /// Gets a value indicating whether a theme is applied.
        /// </summary>
        bool IsAppliedTheme { get; }

        /// <summary>
        /// Gets the border colour of a disabled or read-only editor.
        /// </summary>
        Color DisabledEditorBorderColor { get; }

        /// <summary>
        /// Gets the border colour of an editor.
        /// </summary>
        Color EditorBorderColor { get; }

        /// <summary>
        /// Gets the border colour of the focused editor.
        /// </summary>
        Color FocusedBorderColor { get; }

        /// <summary>
        /// Gets the colour of the hint of a text input layout.
        /// </summary>
        Color HintlabelTextColor { get; }

        /// <summary>
        /// Gets the data object the items edit.
        /// </summary>
        object DataObject { get; }

        /// <summary>
        /// Gets the item manager that reads and writes the data object, if the app gives one.
        /// </summary>
        DataFormItemManager ItemManager { get; }

        /// <summary>
        /// Gets the template of the group headers.
        /// </summary>
        DataTemplate GroupHeaderTemplate { get; }

        /// <summary>
        /// Gets the number of columns of the items.
        /// </summary>
        int ColumnCount { get; }

        /// <summary>
        /// Gets a value indicating whether every editor is read-only.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Gets the layout type of the items.
        /// </summary>
        DataFormLayoutType LayoutType { get; }

        /// <summary>
        /// Gets the label position and widths of the default layout.
        /// </summary>
        DataFormDefaultLayoutSettings DefaultLayoutSettings { get; }

        /// <summary>
        /// Gets the settings of the text input layout.
        /// </summary>
        TextInputLayoutSettings TextInputLayoutSettings { get; }

        /// <summary>
        /// Gets the text style of the editors.
        /// </summary>
        DataFormTextStyle EditorTextStyle { get; }

        /// <summary>
        /// Gets the text style of the labels.
        /// </summary>
        DataFormTextStyle LabelTextStyle { get; }

        /// <summary>
        /// Gets the text style of the error messages.
        /// </summary>
        DataFormTextStyle ErrorLabelTextStyle { get; }

        /// <summary>
        /// Gets the text style of the valid messages.
        /// </summary>
        DataFormTextStyle ValidMessageLabelTextStyle { get; }

        /// <summary>
        /// Lays the items out again.
        /// </summary>
        void UpdateLayout();

        /// <summary>
        /// Shows a changed property of a group in its header.
        /// </summary>
        void UpdateGroupHeaderChanged(DataFormGroupItem dataFormGroupItem, string propertyName);
    }
}
