// Stand-in for .NET MAUI's Microsoft.Maui.Controls.VisualStateManager: the visual state groups attached to an
// element (set by styles), and the common state (Normal or Disabled) that the element's IsEnabled puts it in.
using System.Runtime.CompilerServices;

namespace Microsoft.Maui.Controls
{
    /// <summary>Holds the visual state groups of elements.</summary>
    public static class VisualStateManager
    {
        public static readonly BindableProperty VisualStateGroupsProperty = BindableProperty.CreateAttached("VisualStateGroups", typeof(VisualStateGroupList), typeof(VisualStateManager), null, propertyChanged: (bindable, oldValue, newValue) => GoToCommonState((VisualElement)bindable));

        /// <summary>The values (or resource keys) that the setters of an element's current state replaced, as setters that put them back.</summary>
        private static readonly ConditionalWeakTable<VisualElement, List<Setter>> Replaced = new ConditionalWeakTable<VisualElement, List<Setter>>();

        public static VisualStateGroupList GetVisualStateGroups(VisualElement visualElement) => (VisualStateGroupList)visualElement.GetValue(VisualStateGroupsProperty);

        public static void SetVisualStateGroups(VisualElement visualElement, VisualStateGroupList value) => visualElement.SetValue(VisualStateGroupsProperty, value);

        /// <summary>Puts an element into the common state that its IsEnabled gives (Normal or Disabled), as the platform does: the values the last state's setters replaced come back, then the new state's setters apply.</summary>
        internal static void GoToCommonState(VisualElement element)
        {
            if (Replaced.TryGetValue(element, out List<Setter>? replaced))
            {
                Replaced.Remove(element);
                replaced.ForEach(setter => setter.Apply(element));
            }

            string name = element.IsEnabled ? "Normal" : "Disabled";
            VisualState? state = GetVisualStateGroups(element)?.SelectMany(group => group.States).FirstOrDefault(candidate => candidate.Name == name);
            if (state == null)
            {
                return;
            }

            replaced = new List<Setter>();
            foreach (Setter setter in state.Setters.Where(setter => setter.Property != null))
            {
                replaced.Add(new Setter { Property = setter.Property, Value = element.GetValue(setter.Property!), DynamicResourceKey = element.GetDynamicResourceKey(setter.Property!) });
                setter.Apply(element);
            }

            Replaced.Add(element, replaced);
        }
    }
}
