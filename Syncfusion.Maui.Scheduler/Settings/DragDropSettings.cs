namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the settings of dragging and dropping appointments.
    /// </summary>
    public class DragDropSettings : Element
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="AllowNavigation"/> bindable property.
        /// </summary>
        public static readonly BindableProperty AllowNavigationProperty =
            BindableProperty.Create(nameof(AllowNavigation), typeof(bool), typeof(DragDropSettings), true);

        /// <summary>
        /// Identifies the <see cref="AllowScroll"/> bindable property.
        /// </summary>
        public static readonly BindableProperty AllowScrollProperty =
            BindableProperty.Create(nameof(AllowScroll), typeof(bool), typeof(DragDropSettings), true);

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether a drag at the edge moves to the next or previous dates.
        /// </summary>
        public bool AllowNavigation
        {
            // Defaults to true. No change callback is registered, so setting it raises no
            // notification of its own.
            get { return (bool)this.GetValue(AllowNavigationProperty); }
            set { this.SetValue(AllowNavigationProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a drag at the edge scrolls the view.
        /// </summary>
        public bool AllowScroll
        {
            // Defaults to true. No change callback is registered, so setting it raises no
            // notification of its own.
            get { return (bool)this.GetValue(AllowScrollProperty); }
            set { this.SetValue(AllowScrollProperty, value); }
        }

        #endregion
    }
}
