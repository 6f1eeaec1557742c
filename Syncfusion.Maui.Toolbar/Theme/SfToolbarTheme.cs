namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// The theme dictionary of the toolbar: the keys that its items and overlay toolbars follow, with their default values.
    /// </summary>
    public class SfToolbarTheme : ResourceDictionary
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SfToolbarTheme"/> class.
        /// </summary>
        public SfToolbarTheme()
        {
            // Eight-digit values put alpha before RGB, so several of these colors are partly
            // transparent.
            this.Add("SfToolbarItemNormalIconColor", Color.FromArgb("#49454F"));
            this.Add("SfToolbarItemDisabledTextColor", Color.FromArgb("#611C1B1F"));
            this.Add("SfToolbarItemDisabledIconColor", Color.FromArgb("#611C1B1F"));
            this.Add("SfToolbarItemSelectionIconColor", Color.FromArgb("#49454F"));
            this.Add("SfToolbarItemHoverIconColor", Color.FromArgb("#1C1B1F"));
            this.Add("SfToolbarItemSelectionTextColor", Color.FromArgb("#1C1B1F"));
            this.Add("SfToolbarItemHoverTextColor", Color.FromArgb("#1C1B1F"));
            this.Add("SfToolbarItemSelectionBackground", Color.FromArgb("#1F49454F"));
            this.Add("SfToolbarItemHoverBackground", Color.FromArgb("#1449454F"));
            // This key holds a Brush, unlike the others, which hold Colors.
            this.Add("SfToolbarItemNormalBackground", new SolidColorBrush(Colors.Transparent));
            this.Add("SfToolbarBackIconColor", Color.FromArgb("#49454F"));
        }
    }
}
