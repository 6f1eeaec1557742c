// Stand-in for Syncfusion.Maui.Core.Internals' keyboard listener (the maker's input layer). A view registers it
// with AddKeyboardListener; the host calls it with the keys, as a platform would.
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Receives key presses.</summary>
    public interface IKeyboardListener
    {
        /// <summary>Gets a value indicating whether the view can take keyboard focus.</summary>
        bool CanBecomeFirstResponder { get; }

        /// <summary>Called when a key goes down.</summary>
        void OnKeyDown(KeyEventArgs args);

        /// <summary>Called when a key goes up.</summary>
        void OnKeyUp(KeyEventArgs args);
    }
}
