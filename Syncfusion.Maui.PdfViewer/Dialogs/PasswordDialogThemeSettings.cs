namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The look of the password dialog (close, OK and cancel buttons, password entry).</summary>
    internal class PasswordDialogThemeSettings : MessageDialogThemeSettings
    {
        /// <summary>Gets or sets the password entry container background.</summary>
        internal Brush PasswordEntryContainerBackground { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the password entry error text color.</summary>
        internal Color PasswordEntryErrorTextColor { get; set; } = Color.FromArgb("#B3261E");

        /// <summary>Gets or sets the password entry error text font size.</summary>
        internal double PasswordEntryErrorTextFontSize { get; set; } = 12;

        /// <summary>Gets or sets the password entry focused stroke thickness.</summary>
        internal double PasswordEntryFocusedStrokeThickness { get; set; } = 2;

        /// <summary>Gets or sets the password entry un focused stroke thickness.</summary>
        internal double PasswordEntryUnFocusedStrokeThickness { get; set; } = 1;

        /// <summary>Gets or sets the password entry outline corner radius.</summary>
        internal double PasswordEntryOutlineCornerRadius { get; set; } = 4;

        /// <summary>Gets or sets the password entry stroke.</summary>
        internal Color PasswordEntryStroke { get; set; } = Color.FromArgb("#79747E");

        /// <summary>Gets or sets the password entry text color.</summary>
        internal Color PasswordEntryTextColor { get; set; } = Color.FromArgb("#1C1B1F");
    }
}
