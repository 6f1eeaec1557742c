// Stand-in for Syncfusion.Maui.Themes (the maker's theme library). A control key's values are the theme dictionary
// that the first control of that key hands in (IParentThemeElement.GetThemeDictionary); every element that joins the
// key (the control, its items, its settings) resolves its dynamic resources and implicit style from them, after its
// own, its parents' and the application's resources (a settings element, which is not visual, takes its implicit style
// when it joins), and each control hears OnControlThemeChanged. The maker's
// palettes (the values of the keys that the dictionaries' styles name) are not here: the app gives them.
namespace Syncfusion.Maui.Themes
{
    /// <summary>An element that follows the theme.</summary>
    public interface IThemeElement
    {
        void OnControlThemeChanged(string oldTheme, string newTheme);

        void OnCommonThemeChanged(string oldTheme, string newTheme);
    }

    /// <summary>A control that has a theme dictionary.</summary>
    public interface IParentThemeElement : IThemeElement
    {
        ResourceDictionary GetThemeDictionary();
    }

    /// <summary>Joins elements to their theme.</summary>
    public static class ThemeElement
    {
        private static readonly Dictionary<string, ResourceDictionary> Themes = new Dictionary<string, ResourceDictionary>();

        private static readonly Dictionary<string, List<WeakReference<Element>>> Members = new Dictionary<string, List<WeakReference<Element>>>();

        /// <summary>Joins an element to the theme of a control key.</summary>
        public static void InitializeThemeResources(this Element element, string controlKey)
        {
            if (!Members.TryGetValue(controlKey, out List<WeakReference<Element>>? members))
            {
                members = new List<WeakReference<Element>>();
                Members[controlKey] = members;
            }

            members.RemoveAll(member => !member.TryGetTarget(out _));
            members.Add(new WeakReference<Element>(element));
            if (!Themes.TryGetValue(controlKey, out ResourceDictionary? theme))
            {
                if (element is not IParentThemeElement control)
                {
                    return;
                }

                theme = control.GetThemeDictionary();
                Themes[controlKey] = theme;
                foreach (WeakReference<Element> member in members.ToList())
                {
                    if (member.TryGetTarget(out Element? joined))
                    {
                        Join(joined, theme);
                    }
                }
            }
            else
            {
                Join(element, theme);
            }

            (element as IParentThemeElement)?.OnControlThemeChanged(string.Empty, controlKey);
        }

        /// <summary>Makes an element resolve its dynamic resources from a theme's values; an element that is not visual (a control's settings) takes the theme's
        /// implicit style for its type here (a visual element looks its own up), under the values set on it.</summary>
        private static void Join(Element element, ResourceDictionary theme)
        {
            element.ThemeResources = theme;
            element.ApplyDynamicResources();

            // A visual element looks its implicit style up itself; a settings element takes the style of its type from its resources and the theme here, under the values set on it.
            if (element is not VisualElement && element.TryGetResource(element.GetType().FullName!, out object? style) && style is Style implicitStyle)
            {
                foreach (Setter setter in implicitStyle.Setters.Where(setter => setter.Property != null && !element.IsSet(setter.Property)))
                {
                    setter.Apply(element);
                }
            }
        }
    }
}
