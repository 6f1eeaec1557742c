using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Toolbar
{
    #region BaseToolbarItem

    /// <summary>
    /// Represents a BaseToolbarItem for the <see cref="SfExpandableToolbar"/> and <see cref="SfFloatingToolbar"/>.
    /// </summary>
    public abstract class BaseToolbarItem : Element
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="Alignment"/> bindable property.
        /// </summary>
        public static readonly BindableProperty AlignmentProperty =
            BindableProperty.Create(nameof(Alignment), typeof(ToolbarItemAlignment), typeof(SfToolbarItem), ToolbarItemAlignment.Center);
        #endregion

        #region Public property

        /// <summary>
        /// Gets or sets the alignment of the ToolBarItem.
        /// </summary>
        public ToolbarItemAlignment Alignment
        {
            get { return (ToolbarItemAlignment)GetValue(AlignmentProperty); }
            set { SetValue(AlignmentProperty, value); }
        }
        #endregion

        /// <summary>
        /// Separator items push their Stroke and StrokeThickness changes into this view. It stays
        /// null until a view is assigned, so those handlers skip it.
        /// </summary>
        internal View? DefaultView { get; set; }

        /// <summary>
        /// Separator items also update this view when their Stroke or StrokeThickness changes, and
        /// they skip it while it is null.
        /// </summary>
        internal View? MoreItemView { get; set; }
    }

    #endregion
}
