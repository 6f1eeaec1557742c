using System;
using System.Collections.Generic;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Provides data for the <see cref="SfDataForm.ValidateForm"/> event.
    /// </summary>
    public class DataFormValidateFormEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormValidateFormEventArgs"/> class.
        /// </summary>
        /// <param name="dataObject">The validated data object.</param>
        /// <param name="errorMessage">The error message of each property that is not valid.</param>
        internal DataFormValidateFormEventArgs(object dataObject, IDictionary<string, string> errorMessage)
        {
            // The dictionary is kept as given, not copied. It holds only the items that were not
            // valid, so an empty dictionary means the whole form passed.
            this.DataObject = dataObject;
            this.ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Gets the validated data object.
        /// </summary>
        public object DataObject { get; }

        /// <summary>
        /// Gets the error message of each property that is not valid, by property name.
        /// </summary>
        public IDictionary<string, string> ErrorMessage { get; }
    }
}
