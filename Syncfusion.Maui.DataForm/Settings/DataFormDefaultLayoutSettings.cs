namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// The label position and the shares of the width that the label and the editor take in the default layout.
    /// </summary>
    public class DataFormDefaultLayoutSettings : BindableObject
    {
        #region Bindable properties

        /// <summary>
        /// Identifies the <see cref="LabelPosition"/> bindable property.
        /// </summary>
        public static readonly BindableProperty LabelPositionProperty =
            BindableProperty.Create(nameof(LabelPosition), typeof(DataFormLabelPosition), typeof(DataFormDefaultLayoutSettings), DataFormLabelPosition.Left);

        /// <summary>
        /// Identifies the <see cref="LabelWidth"/> bindable property.
        /// </summary>
        public static readonly BindableProperty LabelWidthProperty =
            BindableProperty.Create(nameof(LabelWidth), typeof(double), typeof(DataFormDefaultLayoutSettings), DataFormViewHelper.GetDefaultLabelWidth());

        /// <summary>
        /// Identifies the <see cref="EditorWidth"/> bindable property.
        /// </summary>
        public static readonly BindableProperty EditorWidthProperty =
            BindableProperty.Create(nameof(EditorWidth), typeof(double), typeof(DataFormDefaultLayoutSettings), DataFormViewHelper.GetDefaultEditorWidth());

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets where the label stands relative to the editor.
        /// </summary>
        public DataFormLabelPosition LabelPosition
        {
            // No property-changed callback is registered for any of these properties; changes are
            // seen only through the object's PropertyChanged event.
            get { return (DataFormLabelPosition)this.GetValue(LabelPositionProperty); }
            set { this.SetValue(LabelPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the label's share of the item width, weighed against <see cref="EditorWidth"/> (label on the left).
        /// </summary>
        public double LabelWidth
        {
            // The default comes from DataFormViewHelper once, when the static fields are set up,
            // and every instance that sets no value of its own shares it.
            get { return (double)this.GetValue(LabelWidthProperty); }
            set { this.SetValue(LabelWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the editor's share of the item width, weighed against <see cref="LabelWidth"/> (label on the left).
        /// </summary>
        public double EditorWidth
        {
            // Like the label width, the default is computed once for the type, not per instance.
            get { return (double)this.GetValue(EditorWidthProperty); }
            set { this.SetValue(EditorWidthProperty, value); }
        }

        #endregion
    }
}
