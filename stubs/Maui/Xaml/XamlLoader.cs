// Stand-in for .NET MAUI's XAML loading (Microsoft.Maui.Controls.Xaml): a plain loader for resource
// dictionaries: Style with TargetType and Setters, nested objects, property elements, x:Key, and
// {DynamicResource} / {StaticResource} values.
using System.Reflection;
using System.Xml.Linq;

namespace Microsoft.Maui.Controls.Xaml
{
    /// <summary>Names the XAML file a type was made from.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute(string filePath = "")
        {
            this.FilePath = filePath;
        }

        public string FilePath { get; }
    }

    /// <summary>Loads XAML into an object, as the code that MAUI's build generates does.</summary>
    public static class Extensions
    {
        private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2009/xaml";
        private const string MauiNamespace = "http://schemas.microsoft.com/dotnet/2021/maui";

        /// <summary>The target type of the style being loaded, for setters nested in its visual states.</summary>
        [ThreadStatic]
        private static Type? styleTargetType;

        /// <summary>Loads the XAML embedded beside the calling type into the object.</summary>
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            Assembly assembly = callingType.Assembly;
            // This stub picks the first embedded resource whose name ends with the type's name and
            // ".xaml", unlike MAUI, which finds a type's XAML through the resource id its build
            // records.
            string? name = assembly.GetManifestResourceNames().FirstOrDefault(resource => resource.EndsWith("." + callingType.Name + ".xaml", StringComparison.Ordinal));
            if (name == null)
            {
                throw new InvalidOperationException($"No XAML resource for {callingType.FullName}.");
            }

            using Stream stream = assembly.GetManifestResourceStream(name)!;
            return LoadFromXaml(view, XDocument.Load(stream).Root!);
        }

        /// <summary>Loads XAML text into the object.</summary>
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, string xaml)
        {
            return LoadFromXaml(view, XDocument.Parse(xaml).Root!);
        }

        private static TXaml LoadFromXaml<TXaml>(TXaml view, XElement root)
        {
            Populate(view!, root, view as ResourceDictionary);
            return view;
        }

        private static void Populate(object target, XElement element, ResourceDictionary? scope)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                // This stub only copies x:Name into a writable Name property, unlike MAUI, which
                // also registers the name in the page's name scope.
                if (attribute.Name == XName.Get("Name", XamlNamespace) && target.GetType().GetProperty("Name") is PropertyInfo name && name.CanWrite)
                {
                    name.SetValue(target, attribute.Value);
                }

                if (attribute.IsNamespaceDeclaration || attribute.Name.NamespaceName == XamlNamespace || (target is Style && attribute.Name.LocalName == "TargetType"))
                {
                    continue;
                }

                SetMember(target, attribute.Name.LocalName, attribute.Value, null, scope);
            }

            foreach (XElement child in element.Elements())
            {
                string local = child.Name.LocalName;
                int dot = local.IndexOf('.');
                if (dot > 0)
                {
                    string member = local.Substring(dot + 1);
                    foreach (XElement valueElement in child.Elements())
                    {
                        SetMember(target, member, null, Create(valueElement, target, scope), scope);
                    }

                    continue;
                }

                object value = Create(child, target, scope);
                if (target is ResourceDictionary dictionary)
                {
                    string? key = child.Attribute(XName.Get("Key", XamlNamespace))?.Value;
                    if (key == null && value is Style style)
                    {
                        dictionary.Add(style);
                    }
                    else
                    {
                        // A keyed entry without x:Key raises InvalidOperationException in this
                        // stub, unlike MAUI, which raises a XamlParseException.
                        dictionary[key ?? throw new InvalidOperationException($"{local} needs an x:Key.")] = value;
                    }

                    continue;
                }

                string? content = target.GetType().GetCustomAttribute<ContentPropertyAttribute>(true)?.Name;
                if (content == null && target is System.Collections.IList items)
                {
                    items.Add(value);
                    continue;
                }

                if (content == null)
                {
                    throw new InvalidOperationException($"{target.GetType().Name} has no content property for {local}.");
                }

                SetMember(target, content, null, value, scope);
            }
        }

        private static object Create(XElement element, object parent, ResourceDictionary? scope)
        {
            Type type = ResolveType(element, element.Name);
            object instance;
            if (type == typeof(Style))
            {
                instance = new Style(ResolveType(element, ToXName(element, element.Attribute("TargetType")!.Value)));
            }
            else if (type == typeof(Setter))
            {
                Setter setter = new Setter();
                Type owner = (parent as Style)?.TargetType ?? styleTargetType ?? typeof(object);
                string property = element.Attribute("Property")!.Value;
                setter.Property = FindProperty(owner, property) ?? throw new InvalidOperationException($"{owner.Name} has no bindable property {property}.");
                string? text = element.Attribute("Value")?.Value;
                if (text != null)
                {
                    string? dynamicKey = MarkupKey(text, "DynamicResource");
                    if (dynamicKey != null)
                    {
                        setter.DynamicResourceKey = dynamicKey;
                    }
                    else
                    {
                        // In this stub a StaticResource key is looked up only in the dictionary
                        // being loaded; without one, the raw "{StaticResource ...}" text goes to
                        // conversion. MAUI also searches parent elements and the application's
                        // resources.
                        setter.Value = MarkupKey(text, "StaticResource") is string staticKey && scope != null ? scope[staticKey] : ConvertText(text, setter.Property.ReturnType);
                    }
                }

                XElement? valueElement = element.Elements().FirstOrDefault(child => child.Name.LocalName == "Setter.Value");
                if (valueElement != null)
                {
                    setter.Value = Create(valueElement.Elements().First(), setter, scope);
                }
                else if (element.Elements().FirstOrDefault() is XElement content)
                {
                    setter.Value = Create(content, setter, scope);
                }

                return setter;
            }
            else
            {
                instance = Activator.CreateInstance(type) ?? throw new InvalidOperationException($"Cannot create {type.Name}.");
            }

            Type? outerTarget = styleTargetType;
            styleTargetType = (instance as Style)?.TargetType ?? outerTarget;
            try
            {
                Populate(instance, element, scope);
            }
            finally
            {
                styleTargetType = outerTarget;
            }

            return instance;
        }

        private static void SetMember(object target, string name, string? text, object? value, ResourceDictionary? scope)
        {
            if (target is Setter setter && name == "Value")
            {
                setter.Value = value;
                return;
            }

            BindableProperty? property = target is BindableObject ? FindProperty(target.GetType(), name) : null;
            PropertyInfo? info = target.GetType().GetProperty(name);
            Type memberType = property?.ReturnType ?? info?.PropertyType ?? throw new InvalidOperationException($"{target.GetType().Name} has no property {name}.");
            if (text != null)
            {
                string? dynamicKey = MarkupKey(text, "DynamicResource");
                if (dynamicKey != null && property != null)
                {
                    ((BindableObject)target).SetDynamicResource(property, dynamicKey);
                    return;
                }

                // In this stub a StaticResource key is looked up only in the dictionary being
                // loaded; without one, the raw "{StaticResource ...}" text goes to conversion.
                // MAUI also searches parent elements and the application's resources.
                value = MarkupKey(text, "StaticResource") is string staticKey && scope != null ? scope[staticKey] : ConvertText(text, memberType);
            }

            if (info != null && value != null && !memberType.IsInstanceOfType(value) && info.GetValue(target) is System.Collections.IList list)
            {
                list.Add(value);
            }
            else if (property != null)
            {
                ((BindableObject)target).SetValue(property, value);
            }
            else
            {
                info!.SetValue(target, value);
            }
        }

        private static BindableProperty? FindProperty(Type type, string name)
        {
            int dot = name.IndexOf('.');
            if (dot > 0)
            {
                type = ResolveType(new XElement(XName.Get("Attached", MauiNamespace)), XName.Get(name.Substring(0, dot), MauiNamespace));
                name = name.Substring(dot + 1);
            }

            return type.GetField(name + "Property", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null) as BindableProperty;
        }

        private static string? MarkupKey(string text, string extension)
        {
            string trimmed = text.Trim();
            // This stub only reads the positional form "{Extension key}", unlike MAUI, which also
            // accepts a named Key= argument.
            if (trimmed.StartsWith("{" + extension + " ", StringComparison.Ordinal) && trimmed.EndsWith('}'))
            {
                return trimmed.Substring(extension.Length + 2, trimmed.Length - extension.Length - 3).Trim();
            }

            return null;
        }

        private static object? ConvertText(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string) || type == typeof(object))
            {
                return text;
            }

            if (type == typeof(Color))
            {
                return Color.Parse(text);
            }

            if (type == typeof(Brush) || type == typeof(SolidColorBrush))
            {
                return new SolidColorBrush(Color.Parse(text));
            }

            if (type.IsEnum)
            {
                return Enum.Parse(type, text.Replace("|", ","), true);
            }

            if (type == typeof(Thickness))
            {
                double[] parts = text.Split(',').Select(part => double.Parse(part, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                return parts.Length switch
                {
                    1 => new Thickness(parts[0]),
                    2 => new Thickness(parts[0], parts[1]),
                    _ => new Thickness(parts[0], parts[1], parts[2], parts[3]),
                };
            }

            if (type == typeof(TimeSpan))
            {
                return TimeSpan.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            }

            return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static XName ToXName(XElement context, string prefixed)
        {
            int colon = prefixed.IndexOf(':');
            XNamespace ns = colon < 0 ? context.GetDefaultNamespace() : context.GetNamespaceOfPrefix(prefixed.Substring(0, colon))!;
            return ns + (colon < 0 ? prefixed : prefixed.Substring(colon + 1));
        }

        private static Type ResolveType(XElement context, XName name)
        {
            string ns = name.NamespaceName;
            IEnumerable<string> candidates;
            if (ns == MauiNamespace || ns.Length == 0)
            {
                candidates = new[] { "Microsoft.Maui.Controls." + name.LocalName, "Microsoft.Maui.Controls.Shapes." + name.LocalName, "Microsoft.Maui." + name.LocalName };
            }
            else if (ns.StartsWith("clr-namespace:", StringComparison.Ordinal))
            {
                // This stub drops any ";assembly=" part and searches every loaded assembly, unlike
                // MAUI, which looks in the named assembly.
                candidates = new[] { ns.Substring("clr-namespace:".Length).Split(';')[0] + "." + name.LocalName };
            }
            else
            {
                // Any other URI throws in this stub, unlike MAUI, which also maps custom URIs
                // declared with XmlnsDefinition attributes.
                throw new InvalidOperationException($"Unknown XML namespace {ns}.");
            }

            foreach (string candidate in candidates)
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type? type = assembly.GetType(candidate);
                    if (type != null)
                    {
                        return type;
                    }
                }
            }

            throw new InvalidOperationException($"Type {name.LocalName} not found in {ns}.");
        }
    }
}
