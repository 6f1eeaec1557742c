namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Specifies the file formats the edited image is encoded in.
    /// </summary>
    public enum ImageFileType
    {
        /// <summary>Portable Network Graphics.</summary>
        Png,

        /// <summary>JPEG.</summary>
        Jpeg,
    }
}
