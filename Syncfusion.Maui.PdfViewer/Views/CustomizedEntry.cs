using Microsoft.Maui.Controls;
#if WINDOWS
using Microsoft.UI.Xaml.Input;
#endif
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a customized entry control with additional properties and event handling.
    /// </summary>
    internal class CustomizedEntry : Entry
    {
        /// <summary>
        /// Gets or sets the height of the on-screen keyboard.
        /// </summary>
        internal int KeyboardHeight { get; set; } = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomizedEntry" /> class.
        /// </summary>
        internal CustomizedEntry() : base()
        {
            IsSpellCheckEnabled = false;
            IsTextPredictionEnabled = false;
        }

        /// <summary>
        /// Handles the change of the entry handler.
        /// </summary>
        protected override void OnHandlerChanged()
        {
#if WINDOWS
            if (this.Handler is Microsoft.Maui.Handlers.EntryHandler handler)
            {
#if WINDOWS
                handler.PlatformView.GotFocus += (s, e) =>
                {
                    handler.PlatformView.SelectAll();
                };
                handler.PlatformView.KeyDown += OnWindowsKeyDown;
#endif
            }
#endif

            base.OnHandlerChanged();
        }

#if WINDOWS
        /// <summary>
        /// Handles the KeyDown event for the Windows platform.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The KeyRoutedEventArgs instance containing the event data.</param>
        private void OnWindowsKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == Windows.System.VirtualKey.Escape)
            {
                this.Unfocus();
                e.Handled = true;
            }
        }
#endif
    }
}
