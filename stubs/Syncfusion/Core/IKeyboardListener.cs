// Stand-in for Syncfusion.Maui.Core.Internals' keyboard listener (the maker's input layer): the host calls it with the keys
// that the focused view receives, as a platform would (first OnPreviewKeyDown, then OnKeyDown).
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Receives key presses.</summary>
    public interface IKeyboardListener
    {
        /// <summary>Gets a value indicating whether the view can take keyboard focus; a view that listens for keys can.</summary>
        bool CanBecomeFirstResponder => true;

        /// <summary>Called when a key goes down, before <see cref="OnKeyDown"/> and before the focused view handles it.</summary>
        void OnPreviewKeyDown(KeyEventArgs args)
        {
        }

        /// <summary>Called when a key goes down.</summary>
        void OnKeyDown(KeyEventArgs args);

        /// <summary>Called when a key goes up.</summary>
        void OnKeyUp(KeyEventArgs args);
    }
}
