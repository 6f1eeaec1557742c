namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Specifies how a text search matches.</summary>
    [Flags]
    public enum TextSearchOptions
    {
        /// <summary>The case is ignored.</summary>
        None = 0,

        /// <summary>The case is ignored (the same as <see cref="None"/>).</summary>
        Normal = None,

        /// <summary>The case is ignored (the same as <see cref="None"/>).</summary>
        CaseInsensitive = None,

        /// <summary>The case must match.</summary>
        MatchCase = 1,
    }
}
