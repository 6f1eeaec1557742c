// Stand-in for Syncfusion.Maui.Core.Internals' keyboard keys (the maker's input layer).
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>The keys of a keyboard.</summary>
    public enum KeyboardKey
    {
        /// <summary>No key.</summary>
        None,

        /// <summary>The Enter key.</summary>
        Enter,

        /// <summary>The Return key, the same key as Enter.</summary>
        Return = Enter,

        /// <summary>The space bar.</summary>
        Space,

        /// <summary>The left arrow.</summary>
        Left,

        /// <summary>The up arrow.</summary>
        Up,

        /// <summary>The right arrow.</summary>
        Right,

        /// <summary>The down arrow.</summary>
        Down,

        /// <summary>The up arrow, under the name that some listeners read.</summary>
        Upward = Up,

        /// <summary>The down arrow, under the name that some listeners read.</summary>
        Downward = Down,

        /// <summary>The Tab key.</summary>
        Tab,

        /// <summary>The Escape key.</summary>
        Escape,

        /// <summary>The Delete key.</summary>
        Delete,

        /// <summary>The plus key of the main keyboard.</summary>
        OemPlus,

        /// <summary>The minus key of the main keyboard.</summary>
        OemMinus,

        /// <summary>The C key.</summary>
        C,

        /// <summary>The Y key.</summary>
        Y,

        /// <summary>The Z key.</summary>
        Z,

        /// <summary>The left Shift key.</summary>
        LeftShift,

        /// <summary>The right Shift key.</summary>
        RightShift,

        /// <summary>The Ctrl key.</summary>
        Ctrl,

        /// <summary>The left Windows key.</summary>
        WindowsLeft,

        /// <summary>The right Windows key.</summary>
        WindowsRight,
    }
}
