namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The look of the hyperlink dialog (close, open and cancel buttons).</summary>
    internal class HyperlinkThemeSettings : DialogThemeSettings
    {
        /// <summary>Gets or sets the open button text color.</summary>
        internal Color OpenButtonTextColor { get; set; } = Color.FromArgb("#6750A4");

        /// <summary>Gets or sets the open button hover text color.</summary>
        internal Color OpenButtonHoverTextColor { get; set; } = Color.FromArgb("#6750A4");

        /// <summary>Gets or sets the open button pressed text color.</summary>
        internal Color OpenButtonPressedTextColor { get; set; } = Color.FromArgb("#6750A4");

        /// <summary>Gets or sets the open button disabled text color.</summary>
        internal Color OpenButtonDisabledTextColor { get; set; } = Color.FromRgba(28, 27, 31, 97);

        /// <summary>Gets or sets the open button background color.</summary>
        internal Color OpenButtonBackgroundColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the open button hover background color.</summary>
        internal Color OpenButtonHoverBackgroundColor { get; set; } = Color.FromRgba(103, 80, 164, 20);

        /// <summary>Gets or sets the open button pressed background color.</summary>
        internal Color OpenButtonPressedBackgroundColor { get; set; } = Color.FromRgba(103, 80, 164, 31);

        /// <summary>Gets or sets the open button disabled background color.</summary>
        internal Color OpenButtonDisabledBackgroundColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the open button border color.</summary>
        internal Color OpenButtonBorderColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the open button hover border color.</summary>
        internal Color OpenButtonHoverBorderColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the open button pressed border color.</summary>
        internal Color OpenButtonPressedBorderColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the open button disabled border color.</summary>
        internal Color OpenButtonDisabledBorderColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the open button border thickness.</summary>
        internal double OpenButtonBorderThickness { get; set; } = 0;

        /// <summary>Gets or sets the open button hover border thickness.</summary>
        internal double OpenButtonHoverBorderThickness { get; set; } = 0;

        /// <summary>Gets or sets the open button pressed border thickness.</summary>
        internal double OpenButtonPressedBorderThickness { get; set; } = 0;

        /// <summary>Gets or sets the open button disabled border thickness.</summary>
        internal double OpenButtonDisabledBorderThickness { get; set; } = 0;

        /// <summary>Gets or sets the open button font size.</summary>
        internal double OpenButtonFontSize { get; set; } = 14;

        /// <summary>Gets or sets the open button corner radius.</summary>
        internal int OpenButtonCornerRadius { get; set; } = 20;

    }
}
