// Stand-in for Syncfusion.Maui.Core.Internals' keyboard listener registration (the maker's input layer).
using System.Runtime.CompilerServices;

namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Registers keyboard listeners on views.</summary>
    public static class KeyboardListenerExtensions
    {
        private static readonly ConditionalWeakTable<View, List<IKeyboardListener>> Listeners = new ConditionalWeakTable<View, List<IKeyboardListener>>();

        /// <summary>Registers a keyboard listener.</summary>
        public static void AddKeyboardListener(this View view, IKeyboardListener listener)
        {
            List<IKeyboardListener> list = Listeners.GetOrCreateValue(view);
            if (!list.Contains(listener))
            {
                list.Add(listener);
            }
        }

        /// <summary>Gets the keyboard listeners of a view, for the host that sends keys.</summary>
        public static IReadOnlyList<IKeyboardListener> GetKeyboardListeners(this View view) => Listeners.GetOrCreateValue(view).ToList();
    }
}
