// Stand-in for .NET MAUI's Microsoft.Maui.Controls.BindableObject: stored values with defaults, change
// callbacks, bindings on a path of the BindingContext, dynamic resources, and the dispatcher.
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Dispatching;

namespace Microsoft.Maui.Controls
{
    /// <summary>An object whose properties can be bound.</summary>
    public abstract class BindableObject : INotifyPropertyChanged
    {
        /// <summary>Identifies the <see cref="BindingContext"/> bindable property.</summary>
        public static readonly BindableProperty BindingContextProperty =
            BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject), null, propertyChanged: (b, o, n) => b.OnBindingContextChangedInternal());

        private readonly Dictionary<BindableProperty, PropertyContext> properties = new Dictionary<BindableProperty, PropertyContext>();
        private bool inheritedContext;

        /// <summary>Occurs when a property value changes.</summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>Occurs when a property value is about to change.</summary>
        public event Microsoft.Maui.Controls.PropertyChangingEventHandler? PropertyChanging;

        /// <summary>Occurs when the binding context changes.</summary>
        public event EventHandler? BindingContextChanged;

        /// <summary>Gets or sets the object that bindings resolve against.</summary>
        public object? BindingContext
        {
            get => this.GetValue(BindingContextProperty);
            set
            {
                this.inheritedContext = false;
                this.SetValue(BindingContextProperty, value);
            }
        }

        /// <summary>Gets the dispatcher of the thread that created the object.</summary>
        public IDispatcher Dispatcher { get; } = Dispatching.Dispatcher.GetForCurrentThread()!;

        /// <summary>Sets the binding context of a child unless the child has its own.</summary>
        public static void SetInheritedBindingContext(BindableObject bindable, object? value)
        {
            if (bindable == null)
            {
                return;
            }

            if (bindable.properties.TryGetValue(BindingContextProperty, out PropertyContext? context) && context.IsSet && !bindable.inheritedContext)
            {
                return;
            }

            bindable.SetValueCore(BindingContextProperty, value, false);
            bindable.inheritedContext = true;
        }

        /// <summary>Gets the value of a property.</summary>
        public object GetValue(BindableProperty property)
        {
            PropertyContext context = this.GetContext(property);
            if (context.IsSet || context.HasDefault)
            {
                return context.Value!;
            }

            if (property.DefaultValueCreator != null)
            {
                context.Value = property.DefaultValueCreator(this);
                context.HasDefault = true;
                return context.Value!;
            }

            return property.DefaultValue!;
        }

        /// <summary>Sets the value of a property.</summary>
        public void SetValue(BindableProperty property, object? value)
        {
            if (property.IsReadOnly)
            {
                throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
            }

            this.SetValueCore(property, value, true);
        }

        /// <summary>Applies the property's coercion to its current value again.</summary>
        public void CoerceValue(BindableProperty property)
        {
            if (property.CoerceValue != null)
            {
                this.SetValueCore(property, this.GetValue(property), false);
            }
        }

        /// <summary>Sets the value of a read-only property.</summary>
        public void SetValue(BindablePropertyKey propertyKey, object? value)
        {
            this.SetValueCore(propertyKey.BindableProperty, value, true);
        }

        /// <summary>Clears the local value of a property.</summary>
        public void ClearValue(BindableProperty property)
        {
            PropertyContext context = this.GetContext(property);
            object? old = this.GetValue(property);
            context.IsSet = false;
            context.HasDefault = false;
            context.Value = null;
            object? now = this.GetValue(property);
            if (!Equals(old, now))
            {
                property.PropertyChanged?.Invoke(this, old!, now!);
                this.OnPropertyChanged(property.PropertyName);
            }
        }

        /// <summary>Gets a value indicating whether a property has a local value.</summary>
        public bool IsSet(BindableProperty property)
        {
            return this.properties.TryGetValue(property, out PropertyContext? context) && context.IsSet;
        }

        /// <summary>Binds a property to a source.</summary>
        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            PropertyContext context = this.GetContext(targetProperty);
            context.Binding?.Unapply();
            context.Binding = binding as Binding;
            context.Binding?.Apply(this, targetProperty);
        }

        /// <summary>Removes the binding of a property.</summary>
        public void RemoveBinding(BindableProperty property)
        {
            PropertyContext context = this.GetContext(property);
            context.Binding?.Unapply();
            context.Binding = null;
        }

        /// <summary>Makes a property follow the resource of the given key.</summary>
        public void SetDynamicResource(BindableProperty property, string key)
        {
            this.GetContext(property).DynamicResourceKey = key;
            this.ApplyDynamicResource(property, key);
        }

        /// <summary>Gets the key of the dynamic resource that a property follows, if any.</summary>
        internal string? GetDynamicResourceKey(BindableProperty property)
        {
            return this.properties.TryGetValue(property, out PropertyContext? context) ? context.DynamicResourceKey : null;
        }

        /// <summary>Applies the bindings again.</summary>
        protected void ApplyBindings()
        {
            foreach (KeyValuePair<BindableProperty, PropertyContext> pair in this.properties.ToList())
            {
                pair.Value.Binding?.Apply(this, pair.Key);
            }
        }

        /// <summary>Called when the binding context changes.</summary>
        protected virtual void OnBindingContextChanged()
        {
            this.BindingContextChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Raises <see cref="PropertyChanged"/>.</summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Raises <see cref="PropertyChanging"/>.</summary>
        protected virtual void OnPropertyChanging([CallerMemberName] string? propertyName = null)
        {
            this.PropertyChanging?.Invoke(this, new Microsoft.Maui.Controls.PropertyChangingEventArgs(propertyName));
        }

        /// <summary>Looks a resource up for a dynamic resource.</summary>
        internal virtual bool TryGetResource(string key, out object? value)
        {
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return true;
            }

            value = null;
            return false;
        }

        /// <summary>Resolves every dynamic resource again.</summary>
        internal void ApplyDynamicResources()
        {
            foreach (KeyValuePair<BindableProperty, PropertyContext> pair in this.properties.ToList())
            {
                if (pair.Value.DynamicResourceKey != null)
                {
                    this.ApplyDynamicResource(pair.Key, pair.Value.DynamicResourceKey);
                }
            }
        }

        /// <summary>Sets a value from a binding or a style without removing the binding.</summary>
        internal void SetValueCore(BindableProperty property, object? value, bool fromUser)
        {
            if (value == BindableProperty.UnsetValue)
            {
                this.ClearValue(property);
                return;
            }

            if (!property.TryConvert(ref value))
            {
                throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
            }

            if (property.ValidateValue != null && !property.ValidateValue(this, value!))
            {
                throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
            }

            if (property.CoerceValue != null)
            {
                value = property.CoerceValue(this, value!);
            }

            PropertyContext context = this.GetContext(property);
            object? old = this.GetValue(property);
            bool same = Equals(old, value);
            if (fromUser && property == BindingContextProperty)
            {
                this.inheritedContext = false;
            }

            if (!same)
            {
                property.PropertyChanging?.Invoke(this, old!, value!);
                this.OnPropertyChanging(property.PropertyName);
            }

            context.Value = value;
            context.IsSet = true;
            if (!same)
            {
                property.PropertyChanged?.Invoke(this, old!, value!);
                this.OnPropertyChanged(property.PropertyName);
                context.Binding?.WriteBack(this, property, value);
            }
        }

        private void ApplyDynamicResource(BindableProperty property, string key)
        {
            if (this.TryGetResource(key, out object? value))
            {
                this.SetValueCore(property, value, false);
            }
        }

        private void OnBindingContextChangedInternal()
        {
            this.ApplyBindings();
            this.OnBindingContextChanged();
        }

        private PropertyContext GetContext(BindableProperty property)
        {
            if (!this.properties.TryGetValue(property, out PropertyContext? context))
            {
                context = new PropertyContext();
                this.properties[property] = context;
            }

            return context;
        }

        private sealed class PropertyContext
        {
            public object? Value;
            public bool IsSet;
            public bool HasDefault;
            public Binding? Binding;
            public string? DynamicResourceKey;
        }
    }

    /// <summary>Handles <see cref="BindableObject.PropertyChanging"/>.</summary>
    public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);

    /// <summary>Event data of <see cref="BindableObject.PropertyChanging"/>.</summary>
    public class PropertyChangingEventArgs : EventArgs
    {
        public PropertyChangingEventArgs(string? propertyName)
        {
            this.PropertyName = propertyName;
        }

        /// <summary>Gets the property name.</summary>
        public virtual string? PropertyName { get; }
    }
}
