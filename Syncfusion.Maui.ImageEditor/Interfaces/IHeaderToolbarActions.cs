namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// What another toolbar asks of the header toolbar.
    /// </summary>
    internal interface IHeaderToolbarActions
    {
        /// <summary>Shows the tick item while there is an edit to save.</summary>
        void ShowTickView(bool isShow);

        /// <summary>Enables or disables the undo or redo item.</summary>
        void EnableUndoRedo(bool isEnable, string name);

        /// <summary>Enables or disables the reset item.</summary>
        void EnableReset(bool isEnable);

        /// <summary>Enables or disables the zoom items by the zoom level.</summary>
        void EnableDisableZoomIcons();
    }
}
