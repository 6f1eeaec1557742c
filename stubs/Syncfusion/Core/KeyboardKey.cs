// Stand-in for Syncfusion.Maui.Core.Internals.KeyboardKey (the maker's input layer).
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>The keys of a keyboard.</summary>
    public enum KeyboardKey
    {
        None,
        Enter,
        Space,
        Left,
        Up,
        Right,
        Down,
    }
}
