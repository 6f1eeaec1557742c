using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// The toolbar as its item views, more-items popup and buttons see it.
    /// </summary>
    internal interface IToolbar
    {
        /// <summary>
        /// Gets the orientation of the toolbar.
        /// </summary>
        ToolbarOrientation Orientation { get; }

        /// <summary>
        /// Gets a value indicating whether the toolbar lays out from right to left.
        /// </summary>
        bool IsRTL { get; }

        /// <summary>
        /// Gets the items shown in the "more" popup.
        /// </summary>
        List<BaseToolbarItem>? MoreItems { get; }

        /// <summary>
        /// Gets the item selected last.
        /// </summary>
        SfToolbarItem? GetPreviousSelectedItem();

        /// <summary>
        /// Records the item selected last.
        /// </summary>
        void UpdatePreviousSelectedItem(SfToolbarItem item);

        /// <summary>
        /// Raises the tapped event.
        /// </summary>
        void InvokeTappedEvent(SfToolbarItem item, SfToolbarItem? previousItem);

        /// <summary>
        /// Raises the touch interaction event.
        /// </summary>
        void InvokeTouchEvent(SfToolbarItem? item, PointerActions action);

        /// <summary>
        /// Raises the long pressed event.
        /// </summary>
        void InvokeLongPressEvent(SfToolbarItem item);

        /// <summary>
        /// Closes the "more" popup.
        /// </summary>
        void HideMoreItemPopup();

        /// <summary>
        /// Acts on the Enter key of the "more" button.
        /// </summary>
        void MoreButtonOnEnterClick();

        /// <summary>
        /// Acts on the Enter key of the backward button.
        /// </summary>
        void BackwardButtonOnEnterClick();

        /// <summary>
        /// Acts on the Enter key of the forward button.
        /// </summary>
        void ForwardButtonOnEnterClick();

        /// <summary>
        /// Acts on the Enter key of the back icon of an overlay toolbar.
        /// </summary>
        void OverlayButtonOnEnterClick();
    }
}
