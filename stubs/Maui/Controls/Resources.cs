// Stand-in for .NET MAUI's resources: ResourceDictionary (with merged dictionaries and implicit styles),
// Style, Setter, DataTemplate and the attributes that XAML types carry.
using System.Collections;

namespace Microsoft.Maui.Controls
{
    /// <summary>A dictionary of resources.</summary>
    public class ResourceDictionary : IDictionary<string, object>
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>Gets the merged dictionaries.</summary>
        public ICollection<ResourceDictionary> MergedDictionaries { get; } = new List<ResourceDictionary>();

        public ICollection<string> Keys => this.values.Keys;

        public ICollection<object> Values => this.values.Values;

        public int Count => this.values.Count;

        public bool IsReadOnly => false;

        public object this[string key]
        {
            get => this.TryGetValue(key, out object? value) ? value! : throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
            set => this.values[key] = value;
        }

        /// <summary>Adds an implicit style, keyed by its target type.</summary>
        public void Add(Style style)
        {
            this.values[style.TargetType.FullName!] = style;
        }

        public void Add(string key, object value) => this.values.Add(key, value);

        public void Add(KeyValuePair<string, object> item) => this.values.Add(item.Key, item.Value);

        public bool ContainsKey(string key) => this.TryGetValue(key, out _);

        public bool Remove(string key) => this.values.Remove(key);

        public bool Remove(KeyValuePair<string, object> item) => this.values.Remove(item.Key);

        public bool Contains(KeyValuePair<string, object> item) => this.values.Contains(item);

        public void Clear() => this.values.Clear();

        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((ICollection<KeyValuePair<string, object>>)this.values).CopyTo(array, arrayIndex);

        /// <summary>Looks a key up here, then in the merged dictionaries.</summary>
        public bool TryGetValue(string key, out object value)
        {
            if (this.values.TryGetValue(key, out value!))
            {
                return true;
            }

            foreach (ResourceDictionary merged in this.MergedDictionaries.Reverse())
            {
                if (merged.TryGetValue(key, out value))
                {
                    return true;
                }
            }

            value = null!;
            return false;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => this.values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }

    /// <summary>Sets a property to a value or to a dynamic resource.</summary>
    public sealed class Setter
    {
        /// <summary>Gets or sets the property.</summary>
        public BindableProperty? Property { get; set; }

        /// <summary>Gets or sets the value.</summary>
        public object? Value { get; set; }

        /// <summary>Gets or sets the key of a dynamic resource that gives the value.</summary>
        internal string? DynamicResourceKey { get; set; }

        /// <summary>Sets the property of a target to the value, or makes it follow the dynamic resource.</summary>
        internal void Apply(BindableObject target)
        {
            if (this.DynamicResourceKey != null)
            {
                target.SetDynamicResource(this.Property!, this.DynamicResourceKey);
            }
            else
            {
                target.SetValueCore(this.Property!, this.Value, false);
            }
        }
    }

    /// <summary>A set of property values for a type of element.</summary>
    [ContentProperty(nameof(Setters))]
    public sealed class Style
    {
        public Style(Type targetType)
        {
            this.TargetType = targetType;
        }

        /// <summary>Gets the type the style is for.</summary>
        public Type TargetType { get; }

        /// <summary>Gets the setters.</summary>
        public IList<Setter> Setters { get; } = new List<Setter>();

        /// <summary>Gets or sets the style this one extends.</summary>
        public Style? BasedOn { get; set; }

        /// <summary>Gets or sets a value indicating whether the style applies to derived types.</summary>
        public bool ApplyToDerivedTypes { get; set; }

        /// <summary>Gets the triggers of the style.</summary>
        public IList<Trigger> Triggers { get; } = new List<Trigger>();

        internal void Apply(BindableObject target)
        {
            this.BasedOn?.Apply(target);
            foreach (Setter setter in this.Setters)
            {
                if (setter.Property != null)
                {
                    setter.Apply(target);
                }
            }
        }

        internal void UnApply(BindableObject target)
        {
            foreach (Setter setter in this.Setters)
            {
                if (setter.Property != null)
                {
                    target.ClearValue(setter.Property);
                }
            }
        }
    }

    /// <summary>Makes views for items.</summary>
    public class DataTemplate
    {
        private readonly Func<object>? loadTemplate;

        public DataTemplate()
        {
        }

        public DataTemplate(Func<object> loadTemplate)
        {
            this.loadTemplate = loadTemplate;
        }

        public DataTemplate(Type type)
        {
            this.loadTemplate = () => Activator.CreateInstance(type)!;
        }

        /// <summary>Creates the content of the template.</summary>
        public object CreateContent()
        {
            return this.loadTemplate?.Invoke() ?? throw new InvalidOperationException("The template has no content.");
        }
    }

    /// <summary>Chooses a template for an item.</summary>
    public abstract class DataTemplateSelector : DataTemplate
    {
        /// <summary>Chooses a template for an item.</summary>
        public DataTemplate SelectTemplate(object item, BindableObject container)
        {
            DataTemplate template = this.OnSelectTemplate(item, container);
            return template is DataTemplateSelector selector ? selector.SelectTemplate(item, container) : template;
        }

        /// <summary>Chooses a template for an item.</summary>
        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    /// <summary>Names the property that XAML content sets.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; }
    }

    /// <summary>Accessibility settings of elements.</summary>
    public static class AutomationProperties
    {
        public static readonly BindableProperty IsInAccessibleTreeProperty = BindableProperty.CreateAttached("IsInAccessibleTree", typeof(bool?), typeof(AutomationProperties), null);
        public static readonly BindableProperty NameProperty = BindableProperty.CreateAttached("Name", typeof(string), typeof(AutomationProperties), null);
        public static readonly BindableProperty HelpTextProperty = BindableProperty.CreateAttached("HelpText", typeof(string), typeof(AutomationProperties), null);

        public static void SetIsInAccessibleTree(BindableObject bindable, bool? value) => bindable.SetValue(IsInAccessibleTreeProperty, value);

        public static bool? GetIsInAccessibleTree(BindableObject bindable) => (bool?)bindable.GetValue(IsInAccessibleTreeProperty);

        public static void SetName(BindableObject bindable, string value) => bindable.SetValue(NameProperty, value);

        public static string GetName(BindableObject bindable) => (string)bindable.GetValue(NameProperty);

        public static void SetHelpText(BindableObject bindable, string value) => bindable.SetValue(HelpTextProperty, value);

        public static string GetHelpText(BindableObject bindable) => (string)bindable.GetValue(HelpTextProperty);
    }
}
