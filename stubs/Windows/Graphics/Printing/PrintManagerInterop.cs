// Stand-in for WinRT's Windows.Graphics.Printing.PrintManagerInterop (Windows SDK): the print manager of a window handle and its print
// dialog; the stand-in's dialog prints at once.
namespace Windows.Graphics.Printing
{
    /// <summary>Reaches the print manager of a window by its handle.</summary>
    public static class PrintManagerInterop
    {
        private static readonly Dictionary<nint, PrintManager> Managers = new Dictionary<nint, PrintManager>();

        /// <summary>Gets the print manager of a window.</summary>
        public static PrintManager GetForWindow(nint appWindow)
        {
            lock (Managers)
            {
                if (!Managers.TryGetValue(appWindow, out PrintManager? manager))
                {
                    manager = new PrintManager();
                    Managers[appWindow] = manager;
                }

                return manager;
            }
        }

        /// <summary>Shows the print dialog of a window; the stand-in prints with the default printer at once.</summary>
        public static Task<bool> ShowPrintUIForWindowAsync(nint appWindow)
        {
            return GetForWindow(appWindow).PrintAsync();
        }
    }
}
