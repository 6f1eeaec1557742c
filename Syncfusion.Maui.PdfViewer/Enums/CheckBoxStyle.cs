namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Specifies the mark of a check box field.</summary>
    public enum CheckBoxStyle
    {
        /// <summary>A check mark.</summary>
        Check,

        /// <summary>A circle mark.</summary>
        Circle,

        /// <summary>A cross mark.</summary>
        Cross,

        /// <summary>A diamond mark.</summary>
        Diamond,

        /// <summary>A square mark.</summary>
        Square,

        /// <summary>A star mark.</summary>
        Star,
    }
}
