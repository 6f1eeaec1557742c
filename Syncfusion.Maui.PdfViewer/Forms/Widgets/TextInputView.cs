
#if WINDOWS
using Microsoft.Maui.Handlers;
#endif

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Entry custom rendered.
    /// </summary>
    internal class TextInputView : Entry
    {
        #region Fields

        private Widget? textFieldWidget;
        private TextFormField? textField;

        #endregion

        #region Methods

        internal TextInputView(Widget fieldWidget)
        {
            if ((fieldWidget as Widget)?.Field is TextFormField textField)
            {
                this.textField = textField;
                this.BindingContext = fieldWidget;
                this.SetBinding(
                    Entry.TextColorProperty,
                    BindingHelper.CreateBinding<Widget, Color>(
                    "ForegroundColor",
                    widget => widget.ForegroundColor));
                this.HorizontalTextAlignment = TextBoxWidgetView.GetTextAlignment(textField.TextAlignment);
                this.textFieldWidget = fieldWidget;
                this.Text = textField.Text;
                this.FontSize = textField.FontSize * AnnotationConstants.PageSizeMultiplier;
                this.TextChanged += TextInputView_TextChanged;
                this.IsPassword = textField.IsPassword;
                if (textField.MaxLength > 0) this.MaxLength = textField.MaxLength;
                this.Margin = 0;
                this.IsSpellCheckEnabled = false;
                this.IsTextPredictionEnabled = false;
                this.VerticalTextAlignment = textField.IsMultiLine ? TextAlignment.Start : TextAlignment.Center;
            }
        }

        private void TextInputView_TextChanged(object? sender, TextChangedEventArgs e)
        {
            if (this.textField != null)
            {
                this.textField.IntermediateText = e.NewTextValue;
            }
        }

        /// <inheritdoc/>
        protected override void OnHandlerChanged()
        {
            base.OnHandlerChanged();
#if WINDOWS
            if (Handler != null)
            {
                EntryHandler? nativeEntry = Handler as EntryHandler;

                if (nativeEntry != null)
                {
                    if (textField != null && textField.IsMultiLine)
                    {
                        nativeEntry.PlatformView.TextWrapping = Microsoft.UI.Xaml.TextWrapping.Wrap;
                        nativeEntry.PlatformView.AcceptsReturn = true;
                    }

                    nativeEntry.PlatformView.Padding = new Microsoft.UI.Xaml.Thickness(0);
                    nativeEntry.PlatformView.Background = new Microsoft.UI.Xaml.Media.SolidColorBrush(Windows.UI.Color.FromArgb(0, 0, 0, 0));
                    nativeEntry.PlatformView.CornerRadius = new Microsoft.UI.Xaml.CornerRadius(0);
                }

                if (textField != null)
                    this.Text = textField.Text;
            }
#endif
        }

#if WINDOWS

        private void ClearListeners()
        {
        }

#endif

        /// <summary>
        /// Releases all the resources used by <see cref="TextInputView"/>.
        /// </summary>
        internal void Dispose()
        {
            this.textFieldWidget = null;
            this.textField = null;
            this.TextChanged -= TextInputView_TextChanged;
#if WINDOWS
            ClearListeners();
#endif
        }

        #endregion
    }
}
