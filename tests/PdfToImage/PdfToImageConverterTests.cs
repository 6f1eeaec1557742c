using System.Buffers.Binary;
using PdfSharp.Drawing;
using SkiaSharp;
using Converter = Syncfusion.Maui.PdfToImageConverter.PdfToImageConverter;
using Rect = Microsoft.Maui.Graphics.Rect;
using Size = Microsoft.Maui.Graphics.Size;

namespace Tests
{
    /// <summary>PdfToImageConverter as a host calls it: PDFs made with PDFsharp, PNG sizes read from their IHDR header.</summary>
    public class PdfToImageConverterTests
    {
        #region Fields

        /// <summary>The HRESULT that WinRT reports for a missing or wrong password (ERROR_WRONG_PASSWORD).</summary>
        private const int WrongPasswordHResult = unchecked((int)0x8007052B);

        /// <summary>The user password of the protected test PDF.</summary>
        private const string Password = "secret";

        #endregion

        #region Jobs

        /// <summary>PageCount loads the PDF given to the constructor and counts its pages.</summary>
        [Fact]
        public void PageCount_CountsThePagesOfThePdf()
        {
            using Converter converter = new Converter(MakePdf(null, 150, 225, 300));

            Assert.Equal(3, converter.PageCount);
        }

        /// <summary>Load with a password opens a protected PDF, which then converts.</summary>
        [Fact]
        public void Load_WithPassword_OpensAProtectedPdf()
        {
            using Converter converter = new Converter();
            converter.Load(MakePdf(Password, 150, 225), Password);

            Assert.Equal(2, converter.PageCount);
            // The second page is 300 by 225 points; at 96/72 pixels per point that is 400 by 300
            // pixels at scale 1.
            Assert.Equal((400, 300), PngSize(converter.Convert(1, 1f)));
        }

        /// <summary>Converting the document gives one PNG per page, each at the page size (in 1/96 inch) times the scale.</summary>
        [Fact]
        public void Convert_AllPages_GivesEachPageAtItsSizeTimesScale()
        {
            using Converter converter = new Converter(MakePdf(null, 150, 225, 300));

            Stream[]? images = converter.Convert(2f);

            Assert.NotNull(images);
            // At scale 2 the 300-point width gives 800 pixels, and the heights 150, 225 and 300
            // give 400, 600 and 800.
            Assert.Equal(new[] { (800, 400), (800, 600), (800, 800) }, images.Select(PngSize));
        }

        /// <summary>Converting one page gives that page alone.</summary>
        [Fact]
        public void Convert_OnePage_GivesThatPage()
        {
            using Converter converter = new Converter(MakePdf(null, 150, 225, 300));

            // The page index is zero-based, so 2 is the 300 by 300 point page: 400 by 400 pixels.
            Assert.Equal((400, 400), PngSize(converter.Convert(2, 1f)));
        }

        /// <summary>Converting a range gives the pages from start to end; a start past the end gives the start page alone.</summary>
        [Fact]
        public void Convert_Range_GivesThePagesFromStartToEnd()
        {
            using Converter converter = new Converter(MakePdf(null, 150, 225, 300));

            // Convert(1, 2) gives the 225-point and 300-point pages. Convert(2, 0) has its start
            // past its end, so it gives the start page alone.
            Assert.Equal(new[] { (400, 300), (400, 400) }, converter.Convert(1, 2)!.Select(s => PngSize(s)));
            Assert.Equal(new[] { (400, 400) }, converter.Convert(2, 0)!.Select(s => PngSize(s)));
        }

        /// <summary>Converting the document asynchronously to a size stretches every page to that size times the scale.</summary>
        [Fact]
        public async Task ConvertAsync_AllPagesToASize_GivesEveryPageAtThatSize()
        {
            using Converter converter = new Converter(MakePdf(null, 150, 225, 300));

            Stream?[]? images = await converter.ConvertAsync(new Size(120, 60), 0.5f);

            Assert.NotNull(images);
            // Every page takes the target size, whatever its shape: 120 by 60 at scale 0.5 gives
            // 60 by 30.
            Assert.Equal(new[] { (60, 30), (60, 30), (60, 30) }, images.Select(s => PngSize(s)));
        }

        /// <summary>Dispose leaves the caller's stream open, and the converter loads and converts another PDF after it.</summary>
        [Fact]
        public void Dispose_LeavesTheInputOpen_AndLoadTakesAnotherPdf()
        {
            MemoryStream first = MakePdf(null, 150, 225, 300);
            using Converter converter = new Converter(first);
            Assert.Equal(3, converter.PageCount);

            // Load after Dispose must work on the same converter.
            converter.Dispose();
            converter.Load(MakePdf(null, 450));

            // The converter leaves the stream it was given open, so its owner can still read it.
            Assert.True(first.CanRead);
            Assert.Equal(1, converter.PageCount);
            // The new single page is 450 points tall, which gives 600 pixels.
            Assert.Equal((400, 600), PngSize(converter.Convert(0, 1f)));
        }

        #endregion

        #region Rules and errors

        /// <summary>A missing or wrong password fails with ERROR_WRONG_PASSWORD: as it is from PageCount and ConvertAsync, wrapped from the blocking Convert.</summary>
        [Fact]
        public async Task WrongOrMissingPassword_FailsWithWrongPassword()
        {
            using Converter wrong = new Converter(MakePdf(Password, 150), "wrong");
            using Converter missing = new Converter(MakePdf(Password, 150));

            Assert.Equal(WrongPasswordHResult, Assert.ThrowsAny<Exception>(() => wrong.PageCount).HResult);
            // The blocking Convert wraps the failure in an AggregateException, so the HRESULT is
            // read from InnerException.
            Assert.Equal(WrongPasswordHResult, Assert.Throws<AggregateException>(() => wrong.Convert()).InnerException!.HResult);
            // ConvertAsync rethrows the failure unwrapped, as PageCount does.
            Assert.Equal(WrongPasswordHResult, (await Assert.ThrowsAnyAsync<Exception>(() => missing.ConvertAsync(0))).HResult);
        }

        /// <summary>A page index past the last page gives an empty stream; a negative one fails.</summary>
        [Fact]
        public async Task PageIndexOutOfRange_PastTheEndIsEmpty_NegativeFails()
        {
            using Converter converter = new Converter(MakePdf(null, 150, 225));

            // With two pages, index 2 is past the last page, so the call gives a zero-length
            // stream rather than a failure.
            Assert.Equal(0, converter.Convert(2, 1f)!.Length);
            Assert.Equal(0, (await converter.ConvertAsync(5))!.Length);
            // A negative index fails, and the blocking call wraps the failure.
            Assert.IsType<ArgumentOutOfRangeException>(Assert.Throws<AggregateException>(() => converter.Convert(-1, 1f)).InnerException);
        }

        /// <summary>A target size gives that size times the scale, whatever the page's shape.</summary>
        [Fact]
        public void Convert_PageToASize_GivesThatSizeTimesScale()
        {
            using Converter converter = new Converter(MakePdf(null, 150));

            // The page is 300 by 150 points, but the target size wins: 150 by 150 at scale 2 gives
            // 300 by 300.
            Assert.Equal((300, 300), PngSize(converter.Convert(0, new Size(150, 150), 2f)));
        }

        /// <summary>Crop bounds (in points) give that part of the page at 96/72 pixels per point times the scale.</summary>
        [Fact]
        public async Task ConvertAsync_PageByCropBounds_GivesThatPartTimesScale()
        {
            using Converter converter = new Converter(MakePdf(null, 150));

            // 150 by 75 points is 200 by 100 pixels at 96/72 per point, and scale 2 gives 400 by
            // 200. These bounds cover the red quarter exactly.
            Stream? topLeft = await converter.ConvertAsync(0, new Rect(0, 0, 150, 75), 2f);
            // The same span at the bottom right gives 100 by 50 at scale 0.5 and lies outside the
            // red quarter.
            Stream? bottomRight = converter.Convert(0, new Rect(150, 75, 150, 75), 0.5f);

            Assert.Equal((400, 200), PngSize(topLeft));
            Assert.Equal(SKColors.Red, CenterColor(topLeft));
            Assert.Equal((100, 50), PngSize(bottomRight));
            Assert.Equal(SKColors.White, CenterColor(bottomRight));
        }

        /// <summary>A cancelled token gives null, before the PDF is loaded and after; the converter goes on working.</summary>
        [Fact]
        public async Task ConvertAsync_Cancelled_GivesNull_AndLaterCallsWork()
        {
            using Converter converter = new Converter(MakePdf(null, 150, 225));
            // The token is already cancelled before any call is made.
            CancellationToken cancelled = new CancellationToken(true);

            // The cancelled call gives null before the PDF is loaded, yet PageCount still loads it
            // afterwards.
            Assert.Null(await converter.ConvertAsync(1f, cancelled));
            Assert.Equal(2, converter.PageCount);
            Assert.Null(await converter.ConvertAsync(1, 1f, cancelled));
            // A call without the token works after the cancelled ones.
            Assert.Equal((400, 300), PngSize(await converter.ConvertAsync(1, 1f)));
        }

        #endregion

        #region Helpers

        /// <summary>Makes a PDF of pages 300 points wide and of the given heights, each with a red top-left quarter; with a user password if given.</summary>
        internal static MemoryStream MakePdf(string? password, params double[] heights)
        {
            PdfSharp.Pdf.PdfDocument document = new PdfSharp.Pdf.PdfDocument();
            foreach (double height in heights)
            {
                PdfSharp.Pdf.PdfPage page = document.AddPage();
                page.Width = XUnit.FromPoint(300);
                page.Height = XUnit.FromPoint(height);
                using XGraphics graphics = XGraphics.FromPdfPage(page);
                // The rectangle covers the left half of the 300-point width and the top half of
                // the page height, so every page has a red top-left quarter.
                graphics.DrawRectangle(XBrushes.Red, 0, 0, 150, height / 2);
            }

            if (password != null)
            {
                document.SecuritySettings.UserPassword = password;
                document.SecuritySettings.OwnerPassword = password + "-owner";
            }

            MemoryStream stream = new MemoryStream();
            // The false argument keeps PDFsharp from closing the stream, so it can be rewound and
            // handed on.
            document.Save(stream, false);
            // Readers start at the current position, so the stream is rewound.
            stream.Position = 0;
            return stream;
        }

        /// <summary>Reads a PNG's width and height from its IHDR header.</summary>
        private static (int Width, int Height) PngSize(Stream? image)
        {
            Assert.NotNull(image);
            // Reading 24 bytes covers the 8-byte signature, the 4-byte chunk length and the "IHDR"
            // type. Width and height follow as big-endian 32-bit values at offsets 16 and 20.
            byte[] header = new byte[24];
            // Read from the start, since a returned stream may not be positioned at 0.
            image.Position = 0;
            image.ReadExactly(header);
            // Checks the first four signature bytes, so that a stream that is not a PNG fails here
            // rather than giving a false size.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, header[..4]);
            return (BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(20)));
        }

        /// <summary>Decodes a PNG and gives the colour of its centre pixel.</summary>
        private static SKColor CenterColor(Stream? image)
        {
            Assert.NotNull(image);
            // Decode needs the stream at its start as well.
            image.Position = 0;
            using SKBitmap bitmap = SKBitmap.Decode(image);
            return bitmap.GetPixel(bitmap.Width / 2, bitmap.Height / 2);
        }

        #endregion
    }
}
