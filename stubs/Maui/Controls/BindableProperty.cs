// Stand-in for .NET MAUI's Microsoft.Maui.Controls.BindableProperty: property metadata with defaults,
// default-value creators, validation, coercion and change callbacks.
using System.Reflection;

namespace Microsoft.Maui.Controls
{
    /// <summary>The binding modes.</summary>
    public enum BindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneWayToSource,
        OneTime,
    }

    /// <summary>A property whose value a <see cref="BindableObject"/> stores.</summary>
    public sealed class BindableProperty
    {
        public delegate bool ValidateValueDelegate(BindableObject bindable, object value);

        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);

        public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);

        public delegate object CoerceValueDelegate(BindableObject bindable, object value);

        public delegate object CreateDefaultValueDelegate(BindableObject bindable);

        /// <summary>The value that unsets a property.</summary>
        public static readonly object UnsetValue = new object();

        private BindableProperty(string propertyName, Type returnType, Type declaringType, object? defaultValue, BindingMode defaultBindingMode, ValidateValueDelegate? validateValue, BindingPropertyChangedDelegate? propertyChanged, BindingPropertyChangingDelegate? propertyChanging, CoerceValueDelegate? coerceValue, CreateDefaultValueDelegate? defaultValueCreator, bool isReadOnly)
        {
            // MAUI throws when the name, return type or declaring type is null, or when the
            // default value doesn't match the return type. This stub makes none of these checks.
            this.PropertyName = propertyName;
            this.ReturnType = returnType;
            this.DeclaringType = declaringType;
            if (defaultValue == null && returnType.IsValueType && Nullable.GetUnderlyingType(returnType) == null)
            {
                defaultValue = Activator.CreateInstance(returnType);
            }

            this.DefaultValue = defaultValue;
            this.DefaultBindingMode = defaultBindingMode == BindingMode.Default ? BindingMode.OneWay : defaultBindingMode;
            this.ValidateValue = validateValue;
            this.PropertyChanged = propertyChanged;
            this.PropertyChanging = propertyChanging;
            this.CoerceValue = coerceValue;
            this.DefaultValueCreator = defaultValueCreator;
            this.IsReadOnly = isReadOnly;
        }

        /// <summary>Gets the property name.</summary>
        public string PropertyName { get; }

        /// <summary>Gets the type of the value.</summary>
        public Type ReturnType { get; }

        /// <summary>Gets the type that declares the property (not enforced).</summary>
        public Type DeclaringType { get; }

        /// <summary>Gets the default value.</summary>
        public object? DefaultValue { get; }

        /// <summary>Gets the default binding mode.</summary>
        public BindingMode DefaultBindingMode { get; }

        /// <summary>Gets a value indicating whether the property is read-only.</summary>
        public bool IsReadOnly { get; }

        internal ValidateValueDelegate? ValidateValue { get; }

        internal BindingPropertyChangedDelegate? PropertyChanged { get; }

        internal BindingPropertyChangingDelegate? PropertyChanging { get; }

        internal CoerceValueDelegate? CoerceValue { get; }

        internal CreateDefaultValueDelegate? DefaultValueCreator { get; }

        /// <summary>Creates a bindable property.</summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object? defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate? validateValue = null, BindingPropertyChangedDelegate? propertyChanged = null, BindingPropertyChangingDelegate? propertyChanging = null, CoerceValueDelegate? coerceValue = null, CreateDefaultValueDelegate? defaultValueCreator = null)
        {
            return new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false);
        }

        /// <summary>Creates an attached bindable property.</summary>
        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object? defaultValue, BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate? validateValue = null, BindingPropertyChangedDelegate? propertyChanged = null, BindingPropertyChangingDelegate? propertyChanging = null, CoerceValueDelegate? coerceValue = null, CreateDefaultValueDelegate? defaultValueCreator = null)
        {
            return Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator);
        }

        /// <summary>Creates a read-only bindable property.</summary>
        public static BindablePropertyKey CreateReadOnly(string propertyName, Type returnType, Type declaringType, object? defaultValue, BindingMode defaultBindingMode = BindingMode.OneWayToSource, ValidateValueDelegate? validateValue = null, BindingPropertyChangedDelegate? propertyChanged = null, BindingPropertyChangingDelegate? propertyChanging = null, CoerceValueDelegate? coerceValue = null, CreateDefaultValueDelegate? defaultValueCreator = null)
        {
            return new BindablePropertyKey(new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, true));
        }

        /// <summary>Converts a value to the property's type where an implicit conversion exists.</summary>
        internal bool TryConvert(ref object? value)
        {
            if (value == null)
            {
                return !this.ReturnType.IsValueType || Nullable.GetUnderlyingType(this.ReturnType) != null;
            }

            Type valueType = value.GetType();
            Type target = Nullable.GetUnderlyingType(this.ReturnType) ?? this.ReturnType;
            if (target.IsAssignableFrom(valueType))
            {
                return true;
            }

            // Text that names an enum member, in any letter case, is parsed into that member here,
            // so "center" fits a property of an enum with a Center member. MAUI's own conversion
            // has no such step and rejects the string.
            if (target.IsEnum && value is string enumText && Enum.TryParse(target, enumText, true, out object? parsed))
            {
                value = parsed;
                return true;
            }

            // MAUI converts primitives only along a fixed table of widening conversions and to
            // string. This stub hands any IConvertible to Convert.ChangeType, so 2.7 set on an int
            // property becomes 3 and the text "12" becomes 12. Text that can't be parsed returns
            // false, and the set then throws.
            if (value is IConvertible && (target.IsPrimitive || target == typeof(decimal) || target == typeof(string)))
            {
                try
                {
                    value = System.Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            MethodInfo? cast = FindImplicit(target, valueType, target) ?? FindImplicit(valueType, valueType, target);
            if (cast != null)
            {
                value = cast.Invoke(null, new[] { value });
                return true;
            }

            return false;
        }

        private static MethodInfo? FindImplicit(Type owner, Type from, Type to)
        {
            foreach (MethodInfo method in owner.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if (method.Name == "op_Implicit" && to.IsAssignableFrom(method.ReturnType) && method.GetParameters()[0].ParameterType.IsAssignableFrom(from))
                {
                    return method;
                }
            }

            return null;
        }
    }

    /// <summary>The key that sets a read-only bindable property.</summary>
    public sealed class BindablePropertyKey
    {
        internal BindablePropertyKey(BindableProperty property)
        {
            this.BindableProperty = property;
        }

        /// <summary>Gets the property.</summary>
        public BindableProperty BindableProperty { get; }
    }
}
