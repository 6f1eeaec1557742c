using System;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Provides data for the <see cref="SfDataForm.ValidateProperty"/> event.
    /// </summary>
    public class DataFormValidatePropertyEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormValidatePropertyEventArgs"/> class.
        /// </summary>
        /// <param name="propertyName">The name of the validated property.</param>
        /// <param name="newValue">The value in the editor.</param>
        /// <param name="isValid">Whether the value passed the data annotations.</param>
        /// <param name="errorMessage">The message of the first failed annotation.</param>
        internal DataFormValidatePropertyEventArgs(string propertyName, object? newValue, bool isValid, string errorMessage)
        {
            // IsValid and ErrorMessage start as the data annotation result. A handler may
            // overwrite either one, and ValidateView reads them back, with ValidMessage, as the
            // final outcome. A handler can therefore make a value valid or not valid regardless of
            // the annotations.
            this.PropertyName = propertyName;
            this.NewValue = newValue;
            this.IsValid = isValid;
            this.ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Gets the name of the validated property.
        /// </summary>
        public string PropertyName { get; }

        /// <summary>
        /// Gets the value in the editor.
        /// </summary>
        public object? NewValue { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the value is valid.
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets the message shown under the editor when the value is not valid.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the message shown under the editor when the value is valid.
        /// </summary>
        public string ValidMessage { get; set; } = string.Empty;
    }
}
