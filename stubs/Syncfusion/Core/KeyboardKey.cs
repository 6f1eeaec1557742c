// Stand-in for Syncfusion.Maui.Core.Internals' keyboard keys (the maker's input layer).
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>A key of the keyboard.</summary>
    public enum KeyboardKey
    {
        /// <summary>The Enter key.</summary>
        Enter,

        /// <summary>The Return key, the same key as Enter.</summary>
        Return = Enter,
    }
}
