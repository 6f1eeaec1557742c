// Stand-in for Syncfusion.Maui.Inputs.SfComboBox (the maker's input controls): a drop-down list whose text the
// user may type when it is editable.
namespace Syncfusion.Maui.Inputs
{
    /// <summary>A combo box.</summary>
    public class SfComboBox : DropDownListBase
    {
        public static readonly BindableProperty IsEditableProperty = BindableProperty.Create(nameof(IsEditable), typeof(bool), typeof(SfComboBox), false, propertyChanged: (b, o, n) => ((SfComboBox)b).InputView.IsReadOnly = !(bool)n);
        public static readonly BindableProperty TextSearchModeProperty = BindableProperty.Create(nameof(TextSearchMode), typeof(ComboBoxTextSearchMode), typeof(SfComboBox), ComboBoxTextSearchMode.StartsWith);

        public SfComboBox()
        {
            this.InputView.IsReadOnly = true;
        }

        /// <summary>Gets or sets a value indicating whether the user may type in the box.</summary>
        public bool IsEditable { get => (bool)this.GetValue(IsEditableProperty); set => this.SetValue(IsEditableProperty, value); }

        public ComboBoxTextSearchMode TextSearchMode { get => (ComboBoxTextSearchMode)this.GetValue(TextSearchModeProperty); set => this.SetValue(TextSearchModeProperty, value); }

        /// <inheritdoc/>
        protected override bool SearchesByContains => this.TextSearchMode == ComboBoxTextSearchMode.Contains;
    }
}
