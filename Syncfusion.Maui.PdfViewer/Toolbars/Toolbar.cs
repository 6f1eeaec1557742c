using Syncfusion.Maui.Core;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represent the toolbar that contain the items for both the lite and full version of PdfViewer
    /// </summary>
    public abstract class Toolbar : ToolbarCollection
    {
        /// <summary>
        /// Changes the visibility of the toolbar.
        /// </summary>
        /// <param name="IsVisible">A boolean value indicating whether to make the toolbar visible.</param>
        internal abstract void ChangeVisibility(bool IsVisible);

        /// <summary>
        /// Adds an item to the toolbar at the specified index.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item to be added.</param>
        /// <param name="index">The index where the item should be added. If -1, the item is added at the end of the toolbar.</param>
        internal abstract void AddItemInToolbar(ToolbarItem toolbarItem, int index = -1);

        /// <summary>
        /// Gets or sets a value indicating whether the toolbar is added in the view.
        /// </summary>
        internal bool IsAddedInView { get; set; } = false;

        /// <summary>
        /// Gets or sets the toolbar to be used.
        /// </summary>
        internal Syncfusion.Maui.Toolbar.SfToolbar ScrollableToolbar { get; set; } = new Syncfusion.Maui.Toolbar.SfToolbar()
        {
            DefaultPadding = 0,
            ItemSpacing = 0
        };

        /// <summary>
        /// Item Collection for toolbar
        /// </summary>
        public ToolbarItemCollection Items { get; internal set; }

        /// <summary>
        /// Gets or sets the name of the toolbar.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Gets or sets the SfToolbar.
        /// </summary>
        internal Syncfusion.Maui.Toolbar.SfToolbar FixedToolbar { get; set; } = new Syncfusion.Maui.Toolbar.SfToolbar()
        {
            DefaultPadding = 0,
            ItemSpacing = 0
        };

        /// <summary>
        /// Gets or sets a value indicating whether to hide the toolbar.
        /// </summary>
        private bool isVisible = true;

        /// <summary>
        /// Gets or sets a value indicating whether to hide the toolbar.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                // ChangeVisibility runs only on an actual change, so setting the same value twice
                // has no effect.
                if (isVisible != value)
                {
                    // The field is updated before the call, so ChangeVisibility sees the new state
                    // through IsVisible as well.
                    this.isVisible = value;
                    this.ChangeVisibility(isVisible);
                }
            }
        }

        /// <summary>
        /// Gets or sets the toolbar placed at the top.
        /// </summary>
        internal SfOverlayToolbar? OverlayToolbar { get; set; }

        /// <summary>
        /// Gets or sets the view of the fixed toolbar.
        /// </summary>
        internal View FixedToolbarView { get; set; }
    }
}
