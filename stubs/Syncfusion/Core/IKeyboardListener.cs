// Stand-in for Syncfusion.Maui.Core.Internals.IKeyboardListener (the maker's input layer): the host calls it with
// key presses, as a platform would for the focused view.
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
