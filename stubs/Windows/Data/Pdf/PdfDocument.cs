// Stand-in for WinRT's Windows.Data.Pdf.PdfDocument (Windows SDK): a loaded PDF, read through the PDFtoImage package (PDFium).
using System.Drawing;
using System.Runtime.InteropServices.WindowsRuntime;
using PDFtoImage;
using PDFtoImage.Exceptions;
using Windows.Storage.Streams;

namespace Windows.Data.Pdf
{
    /// <summary>A PDF document loaded from a random-access stream; its pages render to PNG images.</summary>
    public sealed class PdfDocument
    {
        #region Fields

        /// <summary>The HRESULT that WinRT reports for a missing or wrong password (ERROR_WRONG_PASSWORD).</summary>
        private const int WrongPasswordHResult = unchecked((int)0x8007052B);

        /// <summary>The bytes of the PDF file.</summary>
        private readonly byte[] data;

        /// <summary>The password that opened the document, if any.</summary>
        private readonly string? password;

        /// <summary>The page sizes in points (1/72 inch).</summary>
        private readonly IList<SizeF> pageSizes;

        #endregion

        #region Constructor

        /// <summary>Initializes a document from its bytes, password and page sizes.</summary>
        private PdfDocument(byte[] data, string? password, IList<SizeF> pageSizes)
        {
            this.data = data;
            this.password = password;
            this.pageSizes = pageSizes;
        }

        #endregion

        #region Properties

        /// <summary>Gets the number of pages.</summary>
        public uint PageCount
        {
            get { return (uint)this.pageSizes.Count; }
        }

        /// <summary>Gets the bytes of the PDF file.</summary>
        internal byte[] Data
        {
            get { return this.data; }
        }

        /// <summary>Gets the password that opened the document, if any.</summary>
        internal string? Password
        {
            get { return this.password; }
        }

        #endregion

        #region Methods

        /// <summary>Loads a PDF document that needs no password from the whole stream.</summary>
        public static Task<PdfDocument> LoadFromStreamAsync(IRandomAccessStream inputStream)
        {
            return Load(inputStream, null);
        }

        /// <summary>Loads a PDF document from the whole stream, opening it with the password; a missing or wrong one fails with ERROR_WRONG_PASSWORD.</summary>
        public static Task<PdfDocument> LoadFromStreamAsync(IRandomAccessStream inputStream, string password)
        {
            return Load(inputStream, password);
        }

        /// <summary>Gets the page at the zero-based index.</summary>
        public PdfPage GetPage(uint pageIndex)
        {
            if (pageIndex >= this.pageSizes.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(pageIndex), pageIndex, "The page index is not in the document.");
            }

            return new PdfPage(this, pageIndex, this.pageSizes[(int)pageIndex]);
        }

        /// <summary>Reads the stream's bytes and opens them with PDFium, which checks the password and gives the page sizes.</summary>
        private static Task<PdfDocument> Load(IRandomAccessStream inputStream, string? password)
        {
            ArgumentNullException.ThrowIfNull(inputStream);
            Stream stream = inputStream.AsStream();
            long position = stream.Position;
            MemoryStream copy = new MemoryStream();
            stream.Position = 0;
            stream.CopyTo(copy);
            stream.Position = position;
            byte[] data = copy.ToArray();

            return Task.Run(() =>
            {
                try
                {
                    return new PdfDocument(data, password, Conversion.GetPageSizes(data, password));
                }
                catch (PdfPasswordProtectedException exception)
                {
                    throw new Exception("The specified network password is not correct.", exception) { HResult = WrongPasswordHResult };
                }
            });
        }

        #endregion
    }
}
