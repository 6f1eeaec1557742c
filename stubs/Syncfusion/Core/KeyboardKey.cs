// Stand-in for Syncfusion.Maui.Core.Internals.KeyboardKey (the maker's input layer): the keys the parts read.
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>A key of the keyboard.</summary>
    public enum KeyboardKey
    {
        Tab,
        Enter,
    }
}
