namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The look that the viewer's dialogs share: the close and cancel buttons and the dialog's title, description, background and border.</summary>
    internal class DialogThemeSettings
    {
        /// <summary>Gets or sets the close button background color.</summary>
        internal Color CloseButtonBackgroundColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the close button hover background color.</summary>
        internal Color CloseButtonHoverBackgroundColor { get; set; } = Color.FromRgba(73, 69, 79, 20);

        /// <summary>Gets or sets the close button pressed background color.</summary>
        internal Color CloseButtonPressedBackgroundColor { get; set; } = Color.FromRgba(73, 69, 79, 31);

        /// <summary>Gets or sets the close button icon border color.</summary>
        internal Color CloseButtonIconBorderColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the close button hover icon border color.</summary>
        internal Color CloseButtonHoverIconBorderColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the close button pressed icon border color.</summary>
        internal Color CloseButtonPressedIconBorderColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the close button icon border thickness.</summary>
        internal double CloseButtonIconBorderThickness { get; set; } = 0;

        /// <summary>Gets or sets the close button hover icon border thickness.</summary>
        internal double CloseButtonHoverIconBorderThickness { get; set; } = 0;

        /// <summary>Gets or sets the close button pressed icon border thickness.</summary>
        internal double CloseButtonPressedIconBorderThickness { get; set; } = 0;

        /// <summary>Gets or sets the close button icon foreground color.</summary>
        internal Color CloseButtonIconForegroundColor { get; set; } = Color.FromArgb("#49454F");

        /// <summary>Gets or sets the close button hover icon foreground color.</summary>
        internal Color CloseButtonHoverIconForegroundColor { get; set; } = Color.FromArgb("#49454F");

        /// <summary>Gets or sets the close button pressed icon foreground color.</summary>
        internal Color CloseButtonPressedIconForegroundColor { get; set; } = Color.FromArgb("#49454F");

        /// <summary>Gets or sets the close button font size.</summary>
        internal double CloseButtonFontSize { get; set; } = 24;

        /// <summary>Gets or sets the dialog background color.</summary>
        internal Color DialogBackgroundColor { get; set; } = Color.FromArgb("#EEE8F4");

        /// <summary>Gets or sets the dialog border color.</summary>
        internal Color DialogBorderColor { get; set; } = Color.FromArgb("#EEE8F4");

        /// <summary>Gets or sets the dialog border thickness.</summary>
        internal double DialogBorderThickness { get; set; } = 0;

        /// <summary>Gets or sets the dialog corner radius.</summary>
        internal double DialogCornerRadius { get; set; } = 28;

        /// <summary>Gets or sets the dialog title font size.</summary>
        internal double DialogTitleFontSize { get; set; } = 24;

        /// <summary>Gets or sets the dialog title text color.</summary>
        internal Color DialogTitleTextColor { get; set; } = Color.FromArgb("#1C1B1F");

        /// <summary>Gets or sets the dialog description font size.</summary>
        internal double DialogDescriptionFontSize { get; set; } = 14;

        /// <summary>Gets or sets the dialog description text color.</summary>
        internal Color DialogDescriptionTextColor { get; set; } = Color.FromArgb("#49454F");

        /// <summary>Gets or sets the cancel button text color.</summary>
        internal Color CancelButtonTextColor { get; set; } = Color.FromArgb("#6750A4");

        /// <summary>Gets or sets the cancel button hover text color.</summary>
        internal Color CancelButtonHoverTextColor { get; set; } = Color.FromArgb("#6750A4");

        /// <summary>Gets or sets the cancel button pressed text color.</summary>
        internal Color CancelButtonPressedTextColor { get; set; } = Color.FromArgb("#6750A4");

        /// <summary>Gets or sets the cancel button disabled text color.</summary>
        internal Color CancelButtonDisabledTextColor { get; set; } = Color.FromRgba(28, 27, 31, 97);

        /// <summary>Gets or sets the cancel button background color.</summary>
        internal Color CancelButtonBackgroundColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the cancel button hover background color.</summary>
        internal Color CancelButtonHoverBackgroundColor { get; set; } = Color.FromRgba(103, 80, 164, 20);

        /// <summary>Gets or sets the cancel button pressed background color.</summary>
        internal Color CancelButtonPressedBackgroundColor { get; set; } = Color.FromRgba(103, 80, 164, 31);

        /// <summary>Gets or sets the cancel button disabled background color.</summary>
        internal Color CancelButtonDisabledBackgroundColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the cancel button border color.</summary>
        internal Color CancelButtonBorderColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the cancel button hover border color.</summary>
        internal Color CancelButtonHoverBorderColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the cancel button pressed border color.</summary>
        internal Color CancelButtonPressedBorderColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the cancel button disabled border color.</summary>
        internal Color CancelButtonDisabledBorderColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the cancel button border thickness.</summary>
        internal double CancelButtonBorderThickness { get; set; } = 0;

        /// <summary>Gets or sets the cancel button hover border thickness.</summary>
        internal double CancelButtonHoverBorderThickness { get; set; } = 0;

        /// <summary>Gets or sets the cancel button pressed border thickness.</summary>
        internal double CancelButtonPressedBorderThickness { get; set; } = 0;

        /// <summary>Gets or sets the cancel button disabled border thickness.</summary>
        internal double CancelButtonDisabledBorderThickness { get; set; } = 0;

        /// <summary>Gets or sets the cancel button font size.</summary>
        internal double CancelButtonFontSize { get; set; } = 14;

        /// <summary>Gets or sets the cancel button corner radius.</summary>
        internal int CancelButtonCornerRadius { get; set; } = 20;
    }
}
