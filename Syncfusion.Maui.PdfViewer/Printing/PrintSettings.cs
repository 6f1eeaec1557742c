namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a class that contains the printing options.
    /// </summary>
    public class PrintSettings
    {
        /// <summary>
        /// Gets or sets the value that determines the printed content quality.
        /// </summary>
        public PrintQuality PrintQuality
        {
            get { return m_printQuality; }

            set { m_printQuality = value; }
        }

        /// <summary>
        /// A new settings object uses PrintQuality.Default until the property is set.
        /// </summary>
        private PrintQuality m_printQuality = PrintQuality.Default;
    }
}
