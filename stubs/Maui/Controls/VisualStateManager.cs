// Stand-in for .NET MAUI's Microsoft.Maui.Controls.VisualStateManager: the visual state groups attached to an
// element (set by styles).
namespace Microsoft.Maui.Controls
{
    /// <summary>Holds the visual state groups of elements.</summary>
    public static class VisualStateManager
    {
        public static readonly BindableProperty VisualStateGroupsProperty = BindableProperty.CreateAttached("VisualStateGroups", typeof(VisualStateGroupList), typeof(VisualStateManager), null);

        public static VisualStateGroupList GetVisualStateGroups(VisualElement visualElement) => (VisualStateGroupList)visualElement.GetValue(VisualStateGroupsProperty);

        public static void SetVisualStateGroups(VisualElement visualElement, VisualStateGroupList value) => visualElement.SetValue(VisualStateGroupsProperty, value);
    }
}
