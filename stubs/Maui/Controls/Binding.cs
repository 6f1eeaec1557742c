// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Binding: a path of properties on the BindingContext
// (or a source), with a converter, kept in step through INotifyPropertyChanged.
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Microsoft.Maui.Controls
{
    /// <summary>The base of bindings.</summary>
    public abstract class BindingBase
    {
        /// <summary>Gets or sets the binding mode.</summary>
        public BindingMode Mode { get; set; } = BindingMode.Default;

        /// <summary>Gets or sets the format of the value.</summary>
        public string? StringFormat { get; set; }
    }

    /// <summary>Converts values between a source and a target.</summary>
    public interface IValueConverter
    {
        object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture);

        object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture);
    }

    /// <summary>A binding on a property path.</summary>
    public sealed class Binding : BindingBase
    {
        private BindableObject? target;
        private BindableProperty? targetProperty;
        private INotifyPropertyChanged? observed;
        private bool updating;

        public Binding()
        {
        }

        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter? converter = null, object? converterParameter = null, string? stringFormat = null, object? source = null)
        {
            this.Path = path;
            this.Mode = mode;
            this.Converter = converter;
            this.ConverterParameter = converterParameter;
            this.StringFormat = stringFormat;
            this.Source = source;
        }

        /// <summary>Gets or sets the property path.</summary>
        public string Path { get; set; } = ".";

        /// <summary>Gets or sets the converter.</summary>
        public IValueConverter? Converter { get; set; }

        /// <summary>Gets or sets the converter parameter.</summary>
        public object? ConverterParameter { get; set; }

        /// <summary>Gets or sets the source; the BindingContext when null.</summary>
        public object? Source { get; set; }

        internal void Apply(BindableObject bindable, BindableProperty property)
        {
            this.Unapply();
            this.target = bindable;
            this.targetProperty = property;
            object? root = this.Source ?? bindable.BindingContext;
            if (root == null)
            {
                return;
            }

            (object? owner, PropertyInfo? info) = this.Resolve(root);
            // Only the object that owns the last part of the path is watched, and it is watched in
            // every mode, OneTime included. MAUI listens along the whole path and not at all for
            // OneTime, so here a change to an earlier part of A.B goes unseen.
            if (owner is INotifyPropertyChanged notify)
            {
                this.observed = notify;
                notify.PropertyChanged += this.OnSourceChanged;
            }

            if (this.GetMode(property) == BindingMode.OneWayToSource)
            {
                this.WriteBack(bindable, property, bindable.GetValue(property));
                return;
            }

            object? value = info == null ? (this.Path == "." || string.IsNullOrEmpty(this.Path) ? root : null) : (owner == null ? null : info.GetValue(owner));
            if (info == null && owner == null && this.Path != "." && !string.IsNullOrEmpty(this.Path))
            {
                return;
            }

            if (this.Converter != null)
            {
                value = this.Converter.Convert(value, property.ReturnType, this.ConverterParameter, CultureInfo.CurrentCulture);
            }

            if (this.StringFormat != null)
            {
                value = string.Format(CultureInfo.CurrentCulture, this.StringFormat, value);
            }

            // As MAUI, a null that a value-type property can't take is not applied.
            if (value == null && property.ReturnType.IsValueType && Nullable.GetUnderlyingType(property.ReturnType) == null)
            {
                return;
            }

            this.updating = true;
            try
            {
                bindable.SetValueCore(property, value, false);
            }
            finally
            {
                this.updating = false;
            }
        }

        internal void Unapply()
        {
            if (this.observed != null)
            {
                this.observed.PropertyChanged -= this.OnSourceChanged;
                this.observed = null;
            }
        }

        internal void WriteBack(BindableObject bindable, BindableProperty property, object? value)
        {
            BindingMode mode = this.GetMode(property);
            if (this.updating || (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource))
            {
                return;
            }

            object? root = this.Source ?? bindable.BindingContext;
            if (root == null)
            {
                return;
            }

            (object? owner, PropertyInfo? info) = this.Resolve(root);
            if (owner == null || info == null || !info.CanWrite)
            {
                return;
            }

            if (this.Converter != null)
            {
                value = this.Converter.ConvertBack(value, info.PropertyType, this.ConverterParameter, CultureInfo.CurrentCulture);
            }
            else if (value != null && !info.PropertyType.IsInstanceOfType(value))
            {
                Type type = Nullable.GetUnderlyingType(info.PropertyType) ?? info.PropertyType;
                value = System.Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
            }

            info.SetValue(owner, value);
        }

        private BindingMode GetMode(BindableProperty property)
        {
            return this.Mode == BindingMode.Default ? property.DefaultBindingMode : this.Mode;
        }

        private (object? Owner, PropertyInfo? Info) Resolve(object root)
        {
            if (string.IsNullOrEmpty(this.Path) || this.Path == ".")
            {
                return (root, null);
            }

            object? owner = root;
            // The path is split only on dots, so an indexer part such as Items[0], which MAUI
            // resolves, finds no property here and the binding yields nothing.
            string[] parts = this.Path.Split('.');
            for (int index = 0; index < parts.Length; index++)
            {
                PropertyInfo? info = owner?.GetType().GetProperty(parts[index]);
                if (info == null || owner == null)
                {
                    return (null, null);
                }

                if (index == parts.Length - 1)
                {
                    return (owner, info);
                }

                owner = info.GetValue(owner);
            }

            return (null, null);
        }

        private void OnSourceChanged(object? sender, PropertyChangedEventArgs e)
        {
            string last = this.Path.Split('.').Last();
            if (this.target != null && this.targetProperty != null && (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == last))
            {
                this.Apply(this.target, this.targetProperty);
            }
        }
    }

    /// <summary>Binding helpers.</summary>
    public static class BindableObjectExtensions
    {
        /// <summary>Binds a property to a path of the BindingContext.</summary>
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default, IValueConverter? converter = null, string? stringFormat = null)
        {
            self.SetBinding(targetProperty, new Binding(path, mode, converter, null, stringFormat));
        }
    }
}
