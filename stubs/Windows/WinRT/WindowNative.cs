// Stand-in for C#/WinRT's WinRT.Interop.WindowNative (Windows SDK projection): the handle of a WinUI window.
using System.Runtime.CompilerServices;

namespace WinRT.Interop
{
    /// <summary>Gets native window handles.</summary>
    public static class WindowNative
    {
        private static readonly ConditionalWeakTable<object, object> Handles = new ConditionalWeakTable<object, object>();

        private static long next;

        /// <summary>Gets the handle of a window.</summary>
        public static nint GetWindowHandle(object target)
        {
            return (nint)(long)Handles.GetValue(target, key => Interlocked.Increment(ref next));
        }
    }
}
