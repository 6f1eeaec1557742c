using System.Collections.ObjectModel;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// A group of items under a header that can expand and collapse.
    /// </summary>
    public class DataFormGroupItem : DataFormViewItem
    {
        #region Bindable properties

        /// <summary>
        /// Identifies the <see cref="HeaderBackground"/> bindable property.
        /// </summary>
        public static readonly BindableProperty HeaderBackgroundProperty =
            BindableProperty.Create(nameof(HeaderBackground), typeof(Brush), typeof(DataFormGroupItem), null, propertyChanged: (b, o, n) => ((DataFormGroupItem)b).OnHeaderChanged(nameof(HeaderBackground)), defaultValueCreator: b => new SolidColorBrush(Color.FromArgb("#F7F2FB")));

        /// <summary>
        /// Identifies the <see cref="HeaderTextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty HeaderTextStyleProperty =
            BindableProperty.Create(nameof(HeaderTextStyle), typeof(DataFormTextStyle), typeof(DataFormGroupItem), null, propertyChanged: (b, o, n) => ((DataFormGroupItem)b).OnHeaderChanged(nameof(HeaderTextStyle)), defaultValueCreator: b => new DataFormTextStyle { TextColor = Color.FromArgb("#1C1B1F"), FontSize = 14 });

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the group, shown in its header; items name it in their group name.
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Gets the items of the group.
        /// </summary>
        public ObservableCollection<DataFormViewItem> Items { get; } = new ObservableCollection<DataFormViewItem>();

        /// <summary>
        /// Gets or sets a value indicating whether a tap on the header expands and collapses the group.
        /// </summary>
        public bool AllowExpandCollapse { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether the items of the group are shown.
        /// </summary>
        public bool IsExpanded { get; set; } = true;

        /// <summary>
        /// Gets or sets the space around the items of the group.
        /// </summary>
        public Thickness ItemsPadding { get; set; }

        /// <summary>
        /// Gets or sets the background of the header.
        /// </summary>
        public Brush HeaderBackground
        {
            // The default comes from the default value creator, so each group gets its own brush.
            // A read before any set returns that brush, and null comes back only if null was set.
            get { return (Brush)this.GetValue(HeaderBackgroundProperty); }
            // Setting the same value again raises no change, so the header is not updated again.
            set { this.SetValue(HeaderBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text style of the header.
        /// </summary>
        public DataFormTextStyle HeaderTextStyle
        {
            // Each group gets its own default style. Changing a value on the returned style does
            // not reach the header; only assigning a new style raises the change.
            get { return (DataFormTextStyle)this.GetValue(HeaderTextStyleProperty); }
            set { this.SetValue(HeaderTextStyleProperty, value); }
        }

        /// <summary>
        /// Gets the background of the header while the pointer is over it.
        /// </summary>
        internal Brush HoverGroupHeaderBackground { get; } = new SolidColorBrush(Color.FromArgb("#E8DEF8"));

        /// <summary>
        /// Gets or sets the header view made from the group header template.
        /// </summary>
        internal View? CustomView { get; set; }

        /// <inheritdoc/>
        internal override bool IsGroup => true;

        #endregion

        #region Methods

        /// <summary>
        /// Shows a changed header property.
        /// </summary>
        private void OnHeaderChanged(string propertyName)
        {
            // DataFormInfo is null until the group belongs to a form. A header change made before
            // then is stored but not forwarded.
            this.DataFormInfo?.UpdateGroupHeaderChanged(this, propertyName);
        }

        #endregion
    }
}
