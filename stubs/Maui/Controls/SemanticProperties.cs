// Stand-in for .NET MAUI's Microsoft.Maui.Controls.SemanticProperties: what a screen reader says of an element.
namespace Microsoft.Maui.Controls
{
    /// <summary>The semantic description and hint of elements.</summary>
    public static class SemanticProperties
    {
        public static readonly BindableProperty DescriptionProperty = BindableProperty.CreateAttached("Description", typeof(string), typeof(SemanticProperties), null);
        public static readonly BindableProperty HintProperty = BindableProperty.CreateAttached("Hint", typeof(string), typeof(SemanticProperties), null);
        /// <summary>
        /// The SemanticHeadingLevel this stub uses stops at Level3, unlike MAUI's, which runs from
        /// Level1 to Level9, so deeper heading levels cannot be set here.
        /// </summary>
        public static readonly BindableProperty HeadingLevelProperty = BindableProperty.CreateAttached("HeadingLevel", typeof(SemanticHeadingLevel), typeof(SemanticProperties), SemanticHeadingLevel.None);

        public static string GetDescription(BindableObject bindable) => (string)bindable.GetValue(DescriptionProperty);

        public static void SetDescription(BindableObject bindable, string value) => bindable.SetValue(DescriptionProperty, value);

        public static string GetHint(BindableObject bindable) => (string)bindable.GetValue(HintProperty);

        public static void SetHint(BindableObject bindable, string value) => bindable.SetValue(HintProperty, value);

        public static SemanticHeadingLevel GetHeadingLevel(BindableObject bindable) => (SemanticHeadingLevel)bindable.GetValue(HeadingLevelProperty);

        public static void SetHeadingLevel(BindableObject bindable, SemanticHeadingLevel value) => bindable.SetValue(HeadingLevelProperty, value);
    }
}
