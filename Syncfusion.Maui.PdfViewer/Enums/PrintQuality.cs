namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Specifies the quality at which pages are printed.</summary>
    public enum PrintQuality
    {
        /// <summary>Low quality.</summary>
        Low,

        /// <summary>The default quality.</summary>
        Default,

        /// <summary>Medium quality.</summary>
        Medium,

        /// <summary>High quality.</summary>
        High,

        /// <summary>The highest quality.</summary>
        Ultra,
    }
}
