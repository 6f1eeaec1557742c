// Stand-in for Syncfusion.Maui.Inputs.SfAutocomplete (the maker's input controls): a text input that suggests
// the items matching the typed text.
namespace Syncfusion.Maui.Inputs
{
    /// <summary>An autocomplete.</summary>
    public class SfAutocomplete : DropDownListBase
    {
        public static readonly BindableProperty TextSearchModeProperty = BindableProperty.Create(nameof(TextSearchMode), typeof(AutocompleteTextSearchMode), typeof(SfAutocomplete), AutocompleteTextSearchMode.StartsWith);

        public AutocompleteTextSearchMode TextSearchMode { get => (AutocompleteTextSearchMode)this.GetValue(TextSearchModeProperty); set => this.SetValue(TextSearchModeProperty, value); }

        /// <inheritdoc/>
        protected override bool SearchesByContains => this.TextSearchMode == AutocompleteTextSearchMode.Contains;
    }
}
