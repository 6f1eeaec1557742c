// Stand-in for .NET MAUI's Microsoft.Maui.Controls.VisualStateManager: the visual state groups attached to an
// element (set by styles), and the common state (Normal or Disabled) that the element's IsEnabled puts it in.
using System.Runtime.CompilerServices;

namespace Microsoft.Maui.Controls
{
    /// <summary>Holds the visual state groups of elements.</summary>
    public static class VisualStateManager
    {
        public static readonly BindableProperty VisualStateGroupsProperty = BindableProperty.CreateAttached("VisualStateGroups", typeof(VisualStateGroupList), typeof(VisualStateManager), null, propertyChanged: (bindable, oldValue, newValue) => GoToCommonState((VisualElement)bindable));

        /// <summary>The values (or resource keys) that the setters of an element's current state replaced.</summary>
        private static readonly ConditionalWeakTable<VisualElement, Dictionary<BindableProperty, (object? Value, string? Key)>> Replaced = new ConditionalWeakTable<VisualElement, Dictionary<BindableProperty, (object? Value, string? Key)>>();

        public static VisualStateGroupList GetVisualStateGroups(VisualElement visualElement) => (VisualStateGroupList)visualElement.GetValue(VisualStateGroupsProperty);

        public static void SetVisualStateGroups(VisualElement visualElement, VisualStateGroupList value) => visualElement.SetValue(VisualStateGroupsProperty, value);

        /// <summary>Puts an element into the common state that its IsEnabled gives (Normal or Disabled), as the platform does: the values the last state's setters replaced come back, then the new state's setters apply.</summary>
        internal static void GoToCommonState(VisualElement element)
        {
            if (Replaced.TryGetValue(element, out Dictionary<BindableProperty, (object? Value, string? Key)>? replaced))
            {
                Replaced.Remove(element);
                foreach (KeyValuePair<BindableProperty, (object? Value, string? Key)> pair in replaced)
                {
                    if (pair.Value.Key != null)
                    {
                        element.SetDynamicResource(pair.Key, pair.Value.Key);
                    }
                    else
                    {
                        element.SetValueCore(pair.Key, pair.Value.Value, false);
                    }
                }
            }

            string name = element.IsEnabled ? "Normal" : "Disabled";
            VisualState? state = GetVisualStateGroups(element)?.SelectMany(group => group.States).FirstOrDefault(candidate => candidate.Name == name);
            if (state == null)
            {
                return;
            }

            replaced = new Dictionary<BindableProperty, (object? Value, string? Key)>();
            foreach (Setter setter in state.Setters.Where(setter => setter.Property != null))
            {
                replaced[setter.Property!] = (element.GetValue(setter.Property!), element.GetDynamicResourceKey(setter.Property!));
                setter.Apply(element);
            }

            Replaced.Add(element, replaced);
        }
    }
}
