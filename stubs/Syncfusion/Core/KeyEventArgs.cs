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

        /// <summary>Gets or sets a value indicating whether the key was handled.</summary>
        public bool Handled { get; set; }
    }
}
