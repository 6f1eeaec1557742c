// Stand-in for Syncfusion.Maui.Core.Localization's LocalizationResourceAccessor (the maker's localization): a control names
// the base name of its resources; strings are read from them in the culture set, or are empty when they are not there.
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Syncfusion.Maui.Core.Localization
{
    /// <summary>Reads the localized strings of a control.</summary>
    public class LocalizationResourceAccessor
    {
        /// <summary>Gets or sets the resources that strings are read from.</summary>
        public static ResourceManager? ResourceManager { get; set; }

        /// <summary>Gets or sets the culture strings are read in.</summary>
        public static CultureInfo? Culture { get; set; }

        /// <summary>Points the accessor at the resources of the given base name in the calling assembly.</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void InitializeDefaultResource(string baseName)
        {
            ResourceManager = new ResourceManager(baseName, Assembly.GetCallingAssembly());
        }

        /// <summary>Gets the string of a key, or an empty string when the resources do not hold it.</summary>
        public static string GetString(string text)
        {
            try
            {
                return ResourceManager?.GetString(text, Culture ?? CultureInfo.CurrentUICulture) ?? string.Empty;
            }
            catch (MissingManifestResourceException)
            {
                return string.Empty;
            }
        }
    }
}
