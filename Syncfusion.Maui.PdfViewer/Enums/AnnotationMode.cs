namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Specifies the annotation tool that page input creates.</summary>
    public enum AnnotationMode
    {
        /// <summary>No annotation tool; page input scrolls, zooms and selects.</summary>
        None,

        /// <summary>Highlights selected text.</summary>
        Highlight,

        /// <summary>Underlines selected text.</summary>
        Underline,

        /// <summary>Strikes out selected text.</summary>
        StrikeOut,

        /// <summary>Draws a squiggly line under selected text.</summary>
        Squiggly,

        /// <summary>Draws free-hand ink.</summary>
        Ink,

        /// <summary>Erases ink points.</summary>
        InkEraser,

        /// <summary>Adds a free text box on a tap.</summary>
        FreeText,

        /// <summary>Adds a stamp on a tap.</summary>
        Stamp,

        /// <summary>Adds a sticky note on a tap.</summary>
        StickyNote,

        /// <summary>Adds a handwritten signature.</summary>
        Signature,

        /// <summary>Draws a rectangle.</summary>
        Square,

        /// <summary>Draws an ellipse.</summary>
        Circle,

        /// <summary>Draws a line.</summary>
        Line,

        /// <summary>Draws an arrow.</summary>
        Arrow,

        /// <summary>Draws a polyline.</summary>
        Polyline,

        /// <summary>Draws a polygon.</summary>
        Polygon,
    }
}
