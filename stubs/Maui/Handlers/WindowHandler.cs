// Stand-in for .NET MAUI's Microsoft.Maui.Handlers.WindowHandler: the handler that joins a MAUI window to its platform window
// (on Windows a WinUI window). There is no platform here: the host plays its part and hands the handler the platform window.
namespace Microsoft.Maui.Handlers
{
    /// <summary>Joins a window to its platform window.</summary>
    public class WindowHandler : IElementHandler
    {
        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="WindowHandler"/> class for a window and the platform window that shows it.</summary>
        public WindowHandler(Microsoft.Maui.Controls.Window window, object platformView)
        {
            this.VirtualView = window;
            this.PlatformView = platformView;
        }

        #endregion

        #region Properties

        /// <summary>Gets the platform window.</summary>
        public object? PlatformView { get; private set; }

        /// <summary>Gets the MAUI window.</summary>
        public object? VirtualView { get; private set; }

        #endregion

        #region Methods

        /// <summary>Lets go of the window and the platform window.</summary>
        public void DisconnectHandler()
        {
            this.VirtualView = null;
            this.PlatformView = null;
        }

        #endregion
    }
}
