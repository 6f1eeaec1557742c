/*
 * A single-line entry bound to a text form field. Its text color follows the widget's
 * ForegroundColor through a one-way binding whose source is the widget. Its initial text,
 * alignment, password mode, length limit and font size are read from the field. Every edit is
 * copied to the field's IntermediateText, and Dispose detaches that handler and drops the field
 * reference.
 */
using Syncfusion.Maui.Core;
using System.ComponentModel;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// UISingleLineTextInputView - handles single line text
    /// </summary>
    internal class UISingleLineTextInputView : Entry
    {
        #region Fields

        /// <summary>
        /// Set only when the widget's field is a text field, and cleared by Dispose, after which
        /// edits are no longer forwarded.
        /// </summary>
        TextFormField? textField;

        #endregion

        #region Constructors

        internal UISingleLineTextInputView(Widget fieldItem) 
        {
            // A widget whose field is not a text field leaves the entry at its defaults, with no
            // binding and no handler.
            if (fieldItem.Field is TextFormField textField) 
            {
                this.textField = textField;
                this.BindingContext = fieldItem;
                this.SetBinding(
                    Entry.TextColorProperty,
                    BindingHelper.CreateBinding<Widget, Color>(
                    "ForegroundColor",
                    widget => widget.ForegroundColor,
                    null,
                    BindingMode.OneWay,
                    null,
                    null,
                    fieldItem));

                this.HorizontalTextAlignment = TextBoxWidgetView.GetTextAlignment(textField.TextAlignment);
                this.IsPassword = textField.IsPassword;
                
                this.Text = textField.Text;
                // The length limit is applied only when it is positive; zero or a negative value
                // keeps the entry's default.
                if (textField.MaxLength > 0) this.MaxLength = textField.MaxLength;
                this.Margin = 0;
                // The field's font size is scaled by the same page multiplier the other widget
                // views use.
                this.FontSize = textField.FontSize * AnnotationConstants.PageSizeMultiplier;
                this.IsSpellCheckEnabled = false;
                this.IsTextPredictionEnabled = false;
                this.TextChanged += UISingleLineTextInputView_TextChanged;
                this.VerticalTextAlignment = TextAlignment.Center;
            }
        }

        #endregion

        /// <summary>
        /// Copies the widget's ForegroundColor to TextColor when a Widget sender reports a change
        /// to that property.
        /// </summary>
        private void FormItem_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ForegroundColor" && sender is Widget fieldItemWrapper)
            {
                this.TextColor = fieldItemWrapper.ForegroundColor;
            }
        }

        /// <inheritdoc/>
        internal void Dispose()
        {
            this.TextChanged -= UISingleLineTextInputView_TextChanged;
            this.textField = null;
        }

        private void UISingleLineTextInputView_TextChanged(object? sender, TextChangedEventArgs e)
        {
            // Skips forwarding once Dispose has cleared the field.
            if (this.textField != null)
            {
                this.textField.IntermediateText = e.NewTextValue;
            }
        }
    }
}
