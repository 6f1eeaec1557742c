using System;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Provides data for the <see cref="SfDataForm.GenerateDataFormItem"/> event.
    /// </summary>
    public class GenerateDataFormItemEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GenerateDataFormItemEventArgs"/> class.
        /// </summary>
        /// <param name="dataFormItem">The generated item.</param>
        internal GenerateDataFormItemEventArgs(DataFormItem dataFormItem)
        {
            // The setter is public so a handler can change, replace or null the item. Whoever
            // raises the event must read this property back afterwards instead of keeping the item
            // it passed in.
            this.DataFormItem = dataFormItem;
        }

        /// <summary>
        /// Gets or sets the generated item; the handler may change it, replace it, or set null to leave the property out.
        /// </summary>
        public DataFormItem? DataFormItem { get; set; }
    }
}
