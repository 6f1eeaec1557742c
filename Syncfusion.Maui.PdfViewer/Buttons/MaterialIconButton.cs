namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A Material button that shows an icon glyph.</summary>
    internal class MaterialIconButton : MaterialButton
    {
        /// <summary>Initializes a new instance of the <see cref="MaterialIconButton"/> class.</summary>
        internal MaterialIconButton()
        {
            // The icon text is drawn as glyphs from this font family.
            this.FontFamily = "MauiMaterialAssets";
        }
    }
}
