// Stand-in for .NET MAUI's Microsoft.Maui.Controls.ToolTipProperties: the tooltip text of an element.
namespace Microsoft.Maui.Controls
{
    /// <summary>The tooltip of an element.</summary>
    public static class ToolTipProperties
    {
        public static readonly BindableProperty TextProperty = BindableProperty.CreateAttached("Text", typeof(object), typeof(ToolTipProperties), null);

        public static void SetText(BindableObject bindable, object value) => bindable.SetValue(TextProperty, value);

        public static object GetText(BindableObject bindable) => bindable.GetValue(TextProperty);
    }
}
