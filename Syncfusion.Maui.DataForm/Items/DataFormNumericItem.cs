using System.Globalization;
using Syncfusion.Maui.Inputs;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// An item that edits a number in a numeric entry.
    /// </summary>
    public class DataFormNumericItem : DataFormItem
    {
        /// <summary>
        /// Gets or sets a value indicating whether the number may be empty.
        /// </summary>
        public bool AllowNull { get; set; } = true;

        /// <summary>
        /// Gets or sets the step of the up and down buttons.
        /// </summary>
        public double SmallChange { get; set; } = 1;

        /// <summary>
        /// Gets or sets the step of page up and page down.
        /// </summary>
        public double LargeChange { get; set; } = 10;

        /// <summary>
        /// Gets or sets the culture that reads and shows the number; the current culture when null.
        /// </summary>
        public CultureInfo? Culture { get; set; }

        /// <summary>
        /// Gets or sets the largest number.
        /// </summary>
        public double Maximum { get; set; } = double.MaxValue;

        /// <summary>
        /// Gets or sets the smallest number.
        /// </summary>
        public double Minimum { get; set; } = double.MinValue;

        /// <summary>
        /// Gets or sets where the up and down buttons are.
        /// </summary>
        public NumericEntryUpDownPlacementMode UpDownPlacementMode { get; set; } = NumericEntryUpDownPlacementMode.Hidden;

        /// <summary>
        /// Gets or sets a value indicating whether the entry has a clear button.
        /// </summary>
        public bool ShowClearButton { get; set; } = true;

        /// <summary>
        /// Gets or sets the format of the number in the entry.
        /// </summary>
        public string? CustomFormat { get; set; }
    }
}
