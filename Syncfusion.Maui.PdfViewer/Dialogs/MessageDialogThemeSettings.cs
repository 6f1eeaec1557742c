namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The look of the message dialog (close and OK buttons).</summary>
    internal class MessageDialogThemeSettings : DialogThemeSettings
    {
        /// <summary>Gets or sets the ok button text color.</summary>
        internal Color OkButtonTextColor { get; set; } = Color.FromArgb("#6750A4");

        /// <summary>Gets or sets the ok button hover text color.</summary>
        internal Color OkButtonHoverTextColor { get; set; } = Color.FromArgb("#6750A4");

        /// <summary>Gets or sets the ok button pressed text color.</summary>
        internal Color OkButtonPressedTextColor { get; set; } = Color.FromArgb("#6750A4");

        /// <summary>Gets or sets the ok button disabled text color.</summary>
        internal Color OkButtonDisabledTextColor { get; set; } = Color.FromRgba(28, 27, 31, 97);

        /// <summary>Gets or sets the ok button background color.</summary>
        internal Color OkButtonBackgroundColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the ok button hover background color.</summary>
        internal Color OkButtonHoverBackgroundColor { get; set; } = Color.FromRgba(103, 80, 164, 20);

        /// <summary>Gets or sets the ok button pressed background color.</summary>
        internal Color OkButtonPressedBackgroundColor { get; set; } = Color.FromRgba(103, 80, 164, 31);

        /// <summary>Gets or sets the ok button disabled background color.</summary>
        internal Color OkButtonDisabledBackgroundColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the ok button border color.</summary>
        internal Color OkButtonBorderColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the ok button hover border color.</summary>
        internal Color OkButtonHoverBorderColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the ok button pressed border color.</summary>
        internal Color OkButtonPressedBorderColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the ok button disabled border color.</summary>
        internal Color OkButtonDisabledBorderColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the ok button border thickness.</summary>
        internal double OkButtonBorderThickness { get; set; } = 0;

        /// <summary>Gets or sets the ok button hover border thickness.</summary>
        internal double OkButtonHoverBorderThickness { get; set; } = 0;

        /// <summary>Gets or sets the ok button pressed border thickness.</summary>
        internal double OkButtonPressedBorderThickness { get; set; } = 0;

        /// <summary>Gets or sets the ok button disabled border thickness.</summary>
        internal double OkButtonDisabledBorderThickness { get; set; } = 0;

        /// <summary>Gets or sets the ok button font size.</summary>
        internal double OkButtonFontSize { get; set; } = 14;

        /// <summary>Gets or sets the ok button corner radius.</summary>
        internal int OkButtonCornerRadius { get; set; } = 20;

    }
}
