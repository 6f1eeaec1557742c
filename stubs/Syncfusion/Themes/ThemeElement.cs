// Stand-in for Syncfusion.Maui.Themes (the maker's theme library). The theme key values live in that library,
// which is not here: InitializeThemeResources records the control key and applies nothing.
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
        private static readonly HashSet<string> Merged = new HashSet<string>();

        /// <summary>Gets the control keys that an element asked for.</summary>
        internal static IReadOnlyCollection<string> ControlKeys => Merged;

        /// <summary>Joins an element to the theme of a control key.</summary>
        public static void InitializeThemeResources(this Element element, string controlKey)
        {
            Merged.Add(controlKey);
        }
    }
}
