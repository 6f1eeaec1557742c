// Stand-in for Syncfusion.Maui.Core.Internals' key event data (the maker's input layer).
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Event data of a key press.</summary>
    public class KeyEventArgs : EventArgs
    {
        public KeyEventArgs(KeyboardKey key)
        {
            this.Key = key;
        }

        /// <summary>Gets the key.</summary>
        public KeyboardKey Key { get; }
    }
}
