using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// The item view of the text input layout: the editor in a text input layout with the label as hint and the messages under it.
    /// </summary>
    internal class DataFormItemTextInputLayout : SfTextInputLayout, IDataFormItemView
    {
        #region Fields

        /// <summary>
        /// The form the item view is in.
        /// </summary>
        private readonly IDataFormItemInfo dataFormItemInfo;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormItemTextInputLayout"/> class.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <param name="dataFormItemInfo">The form the item view is in.</param>
        internal DataFormItemTextInputLayout(DataFormItem dataFormItem, IDataFormItemInfo dataFormItemInfo)
        {
            this.DataFormItemBase = dataFormItem;
            this.dataFormItemInfo = dataFormItemInfo;
            this.IsVisible = dataFormItem.IsVisible;
            // The label becomes the hint only when it is shown; a null label text gives an empty
            // hint rather than none.
            this.Hint = dataFormItem.ShowLabel ? dataFormItem.LabelText ?? string.Empty : string.Empty;
            this.Content = dataFormItem.DataFormEditorView;
            // Settings and label styles read the form's info; both return early while the item is
            // not yet in a form.
            this.UpdateSettings();
            this.UpdateLabelStyles();
            // This applies the label styles again, so the helper style matches the validation
            // state it has just set.
            this.UpdateValidation();
            // Registers this view for key events, so OnKeyDown below runs.
            this.AddKeyboardListener(this);
        }

        #endregion

        #region Properties

        /// <inheritdoc/>
        public DataFormViewItem DataFormItemBase { get; }

        /// <inheritdoc/>
        public bool IsTextInputView => true;

        #endregion

        #region Methods

        /// <summary>
        /// Moves the focus to the next editor on Tab and Enter, to the previous one on Shift+Tab.
        /// </summary>
        void IKeyboardListener.OnKeyDown(KeyEventArgs args)
        {
            // Only Tab and Enter move the focus, and Enter not in a multiline item, where it
            // belongs to the text; a key already handled is left alone.
            if (args.Handled || (args.Key != KeyboardKey.Tab && (args.Key != KeyboardKey.Enter || this.DataFormItemBase is DataFormMultilineItem)))
            {
                return;
            }

            // Shift reverses the direction for Enter as well as for Tab.
            IDataFormItemView? nextItem = DataFormViewHelper.GetNextFocusableEditor(this.dataFormItemInfo, this.DataFormItemBase, args.IsShiftKeyPressed);
            // Past the first or last editor nothing is found, and the key stays unhandled.
            if (nextItem != null)
            {
                // The scroll comes before the focus: the layout adds only rows that reach the
                // viewport, so the next editor may not be a child until it is scrolled to.
                this.dataFormItemInfo.UpdateScrollOnKeyDown(nextItem);
                args.Handled = true;
                // One of the two casts is null, depending on the kind of item view.
                DataFormItemViewHelper.SetFocus(nextItem as DataFormItemTextInputLayout, nextItem as DataFormItemView);
            }
        }

        /// <summary>
        /// Applies the form's container type and border colours.
        /// </summary>
        internal void UpdateSettings()
        {
            IDataFormInfo? info = this.DataFormItemBase.DataFormInfo;
            if (info == null)
            {
                return;
            }

            // Any container type other than Filled and None maps to Outlined.
            this.ContainerType = info.TextInputLayoutSettings.ContainerType switch
            {
                TextInputLayoutContainerType.Filled => ContainerType.Filled,
                TextInputLayoutContainerType.None => ContainerType.None,
                _ => ContainerType.Outlined,
            };
            this.Stroke = info.EditorBorderColor;
            this.FocusedStroke = info.FocusedBorderColor;
        }

        /// <summary>
        /// Applies the form's label, error and valid message styles and the hint colour.
        /// </summary>
        internal void UpdateLabelStyles()
        {
            // Group items and items not yet in a form keep the styles they have.
            if (this.DataFormItemBase is not DataFormItem dataFormItem || dataFormItem.DataFormInfo == null)
            {
                return;
            }

            // The hint takes the label's font, as for a label on top, but the form's hint colour.
            DataFormTextStyle label = DataFormViewHelper.GetLabelTextStyle(dataFormItem, DataFormLabelPosition.Top);
            this.HintLabelStyle = new LabelStyle { TextColor = dataFormItem.DataFormInfo.HintlabelTextColor, FontSize = label.FontSize, FontFamily = label.FontFamily, FontAttributes = label.FontAttributes };
            this.ErrorLabelStyle = ToLabelStyle(dataFormItem.DataFormInfo.ErrorLabelTextStyle);
            // The helper style is the valid message style while the item is valid and has a valid
            // message; otherwise the label's, which then styles the placeholder text.
            this.HelperLabelStyle = ToLabelStyle(dataFormItem.IsValid && !string.IsNullOrEmpty(dataFormItem.ValidMessage) ? dataFormItem.DataFormInfo.ValidMessageLabelTextStyle : label);
        }

        /// <summary>
        /// Shows the item's error message, or its valid message or placeholder text as helper text.
        /// </summary>
        internal void UpdateValidation()
        {
            if (this.DataFormItemBase is not DataFormItem dataFormItem)
            {
                return;
            }

            // The error shows only when the item is invalid and its error label is enabled; the
            // text is set either way, null as empty.
            this.HasError = !dataFormItem.IsValid && dataFormItem.ShowErrorLabel;
            this.ErrorText = dataFormItem.ErrorMessage ?? string.Empty;
            bool showValidMessage = dataFormItem.IsValid && dataFormItem.ShowValidMessageLabel && !string.IsNullOrEmpty(dataFormItem.ValidMessage);
            // A valid message wins over the placeholder; with neither, the helper text is empty.
            this.HelperText = showValidMessage ? dataFormItem.ValidMessage! : DataFormViewHelper.GetShowHelperText(dataFormItem) ? dataFormItem.PlaceholderText ?? string.Empty : string.Empty;
            this.UpdateLabelStyles();
        }

        /// <summary>
        /// Copies a text style of the form into a label style, with a default size in place of a negative one.
        /// </summary>
        private static LabelStyle ToLabelStyle(DataFormTextStyle style)
        {
            // The style's default size is -1, which becomes 12 here; a size of 0 is kept as it is.
            return new LabelStyle { TextColor = style.TextColor, FontSize = style.FontSize < 0 ? 12 : style.FontSize, FontFamily = style.FontFamily, FontAttributes = style.FontAttributes };
        }

        #endregion
    }
}
