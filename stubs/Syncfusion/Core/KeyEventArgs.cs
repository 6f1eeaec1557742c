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

        /// <summary>Gets a value indicating whether Shift is held.</summary>
        public bool IsShiftKeyPressed { get; internal set; }

        /// <summary>Gets a value indicating whether Ctrl (Command on a Mac) is held.</summary>
        public bool IsCtrlKeyPressed { get; internal set; }

        /// <summary>Gets or sets a value indicating whether a listener handled the key.</summary>
        public bool Handled { get; set; }
    }
}
