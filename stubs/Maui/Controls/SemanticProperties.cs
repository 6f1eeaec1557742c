// Stand-in for .NET MAUI's Microsoft.Maui.Controls.SemanticProperties: the description and hint a screen
// reader reads for an element.
namespace Microsoft.Maui.Controls
{
    /// <summary>Screen-reader properties of elements.</summary>
    public static class SemanticProperties
    {
        public static readonly BindableProperty DescriptionProperty = BindableProperty.CreateAttached("Description", typeof(string), typeof(SemanticProperties), null);
        public static readonly BindableProperty HintProperty = BindableProperty.CreateAttached("Hint", typeof(string), typeof(SemanticProperties), null);

        public static string GetDescription(BindableObject bindable) => (string)bindable.GetValue(DescriptionProperty);

        public static void SetDescription(BindableObject bindable, string value) => bindable.SetValue(DescriptionProperty, value);

        public static string GetHint(BindableObject bindable) => (string)bindable.GetValue(HintProperty);

        public static void SetHint(BindableObject bindable, string value) => bindable.SetValue(HintProperty, value);
    }
}
