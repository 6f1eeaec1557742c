namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The glyphs of the toolbar icon font (MauiMaterialAssets).</summary>
    internal static class ToolbarMaterialFontName
    {
        /// <summary>The glyph of the Annotation icon.</summary>
        internal const string Annotation = "\uE7A0";

        /// <summary>The glyph of the Arrow icon.</summary>
        internal const string Arrow = "\uE7A1";

        /// <summary>The glyph of the BackIcon icon.</summary>
        internal const string BackIcon = "\uE70B";

        /// <summary>The glyph of the Bookmark icon.</summary>
        internal const string Bookmark = "\uE794";

        /// <summary>The glyph of the Circle icon.</summary>
        internal const string Circle = "\uE7A2";

        /// <summary>The glyph of the Close icon.</summary>
        internal const string Close = "\uE7A3";

        /// <summary>The glyph of the Cloud icon.</summary>
        internal const string Cloud = "\uE7A4";

        /// <summary>The glyph of the ColorPicker icon.</summary>
        internal const string ColorPicker = "\uE7A5";

        /// <summary>The glyph of the Comment icon.</summary>
        internal const string Comment = "\uE7A6";

        /// <summary>The glyph of the ContinuousPage icon.</summary>
        internal const string ContinuousPage = "\uE7A7";

        /// <summary>The glyph of the Delete icon.</summary>
        internal const string Delete = "\uE70F";

        /// <summary>The glyph of the Edit icon.</summary>
        internal const string Edit = "\uE756";

        /// <summary>The glyph of the Eraser icon.</summary>
        internal const string Eraser = "\uE7A8";

        /// <summary>The glyph of the FitToPage icon.</summary>
        internal const string FitToPage = "\uE7A9";

        /// <summary>The glyph of the FitToWidth icon.</summary>
        internal const string FitToWidth = "\uE7AA";

        /// <summary>The glyph of the FreeText icon.</summary>
        internal const string FreeText = "\uE7AB";

        /// <summary>The glyph of the Help icon.</summary>
        internal const string Help = "\uE7AC";

        /// <summary>The glyph of the Highlight icon.</summary>
        internal const string Highlight = "\uE7AD";

        /// <summary>The glyph of the Ink icon.</summary>
        internal const string Ink = "\uE7AE";

        /// <summary>The glyph of the Insert icon.</summary>
        internal const string Insert = "\uE7AF";

        /// <summary>The glyph of the Key icon.</summary>
        internal const string Key = "\uE7B0";

        /// <summary>The glyph of the drop-down arrow beside an icon.</summary>
        internal const string DropDown = "\uE70D";

        /// <summary>The glyph of the LeftArrow icon.</summary>
        internal const string LeftArrow = "\uE707";

        /// <summary>The glyph of the Line icon.</summary>
        internal const string Line = "\uE7B1";

        /// <summary>The glyph of the MoreOption icon.</summary>
        internal const string MoreOption = "\uE7B2";

        /// <summary>The glyph of the NewParagraph icon.</summary>
        internal const string NewParagraph = "\uE7B3";

        /// <summary>The glyph of the NextPage icon.</summary>
        internal const string NextPage = "\uE7B4";

        /// <summary>The glyph of the Notes icon.</summary>
        internal const string Notes = "\uE7B5";

        /// <summary>The glyph of the Opacity icon.</summary>
        internal const string Opacity = "\uE7B6";

        /// <summary>The glyph of the PageSettings icon.</summary>
        internal const string PageSettings = "\uE7B7";

        /// <summary>The glyph of the Paragraph icon.</summary>
        internal const string Paragraph = "\uE7B8";

        /// <summary>The glyph of the Plus icon.</summary>
        internal const string Plus = "\uE729";

        /// <summary>The glyph of the Polygon icon.</summary>
        internal const string Polygon = "\uE7B9";

        /// <summary>The glyph of the Polyline icon.</summary>
        internal const string Polyline = "\uE7BA";

        /// <summary>The glyph of the PreviousPage icon.</summary>
        internal const string PreviousPage = "\uE7BB";

        /// <summary>The glyph of the Print icon.</summary>
        internal const string Print = "\uE7BC";

        /// <summary>The glyph of the Rectangle icon.</summary>
        internal const string Rectangle = "\uE7BD";

        /// <summary>The glyph of the Redo icon.</summary>
        internal const string Redo = "\uE7BE";

        /// <summary>The glyph of the RightArrow icon.</summary>
        internal const string RightArrow = "\uE706";

        /// <summary>The glyph of the Search icon.</summary>
        internal const string Search = "\uE7BF";

        /// <summary>The glyph of the Shape icon.</summary>
        internal const string Shape = "\uE7C0";

        /// <summary>The glyph of the Signature icon.</summary>
        internal const string Signature = "\uE7C1";

        /// <summary>The glyph of the SinglePage icon.</summary>
        internal const string SinglePage = "\uE7C2";

        /// <summary>The glyph of the Square icon.</summary>
        internal const string Square = "\uE7C3";

        /// <summary>The glyph of the Squiggly icon.</summary>
        internal const string Squiggly = "\uE7C4";

        /// <summary>The glyph of the Stamp icon.</summary>
        internal const string Stamp = "\uE7C5";

        /// <summary>The glyph of the StickyNoteIcons icon.</summary>
        internal const string StickyNoteIcons = "\uE7C6";

        /// <summary>The glyph of the StokeColor icon.</summary>
        internal const string StokeColor = "\uE7C7";

        /// <summary>The glyph of the StrikeThrough icon.</summary>
        internal const string StrikeThrough = "\uE7C8";

        /// <summary>The glyph of the TextColor icon.</summary>
        internal const string TextColor = "\uE7C9";

        /// <summary>The glyph of the TextFillColor icon.</summary>
        internal const string TextFillColor = "\uE7CA";

        /// <summary>The glyph of the TextMarkup icon.</summary>
        internal const string TextMarkup = "\uE7CB";

        /// <summary>The glyph of the TextSize icon.</summary>
        internal const string TextSize = "\uE7CC";

        /// <summary>The glyph of the Thickness icon.</summary>
        internal const string Thickness = "\uE7CD";

        /// <summary>The glyph of the Underline icon.</summary>
        internal const string Underline = "\uE7CE";

        /// <summary>The glyph of the Undo icon.</summary>
        internal const string Undo = "\uE7CF";

        /// <summary>The glyph of the ZoomMode icon.</summary>
        internal const string ZoomMode = "\uE7D0";
    }
}
