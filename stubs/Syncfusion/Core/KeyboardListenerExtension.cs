// Stand-in for Syncfusion.Maui.Core.Internals' keyboard listener registration (the maker's input layer).
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Registers keyboard listeners on views.</summary>
    public static class KeyboardListenerExtension
    {
        /// <summary>Registers a keyboard listener.</summary>
        public static void AddKeyboardListener(this View view, IKeyboardListener listener) => GestureListenerExtension.Add(view, listener);

        /// <summary>Removes a keyboard listener.</summary>
        public static void RemoveKeyboardListener(this View view, IKeyboardListener listener) => GestureListenerExtension.Listeners.GetOrCreateValue(view).Remove(listener);
    }
}
