namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// The settings of the text input layout of the items.
    /// </summary>
    public class TextInputLayoutSettings : BindableObject
    {
        #region Bindable properties

        /// <summary>
        /// Identifies the <see cref="ContainerType"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ContainerTypeProperty =
            BindableProperty.Create(nameof(ContainerType), typeof(TextInputLayoutContainerType), typeof(TextInputLayoutSettings), TextInputLayoutContainerType.Outlined);

        /// <summary>
        /// Identifies the <see cref="ShowHelperText"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowHelperTextProperty =
            BindableProperty.Create(nameof(ShowHelperText), typeof(bool), typeof(TextInputLayoutSettings), true);

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the container drawn around each editor.
        /// </summary>
        public TextInputLayoutContainerType ContainerType
        {
            // Outlined by default; the text input layout also maps any value other than Filled and
            // None to outlined.
            get { return (TextInputLayoutContainerType)this.GetValue(ContainerTypeProperty); }
            set { this.SetValue(ContainerTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether an item's placeholder text shows as helper text under the editor (instead of in it).
        /// </summary>
        public bool ShowHelperText
        {
            // True by default, so placeholder text shows under the editor unless this is turned
            // off.
            get { return (bool)this.GetValue(ShowHelperTextProperty); }
            set { this.SetValue(ShowHelperTextProperty, value); }
        }

        #endregion
    }
}
