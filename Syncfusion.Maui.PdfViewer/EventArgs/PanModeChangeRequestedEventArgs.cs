using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    internal class PanModeChangeRequestedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets or sets whether to enable pan.
        /// </summary>
        internal bool EnablePan { get; set; }

        /// <summary>
        /// Gets or sets the pointer type.
        /// </summary>
        internal PointerDeviceType PointerType { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Carries whether pan should be enabled and the pointer type of the request; both stay
        /// settable after construction.
        /// </summary>
        public PanModeChangeRequestedEventArgs(bool enablePan, PointerDeviceType pointerType)
        {
            EnablePan = enablePan;
            PointerType = pointerType;

        }
        #endregion
    }
}
