// The host part for PdfToImageConverter: loads a PDF (with a password if given) and writes its pages as PNG files.
using System.Buffers.Binary;
using Converter = Syncfusion.Maui.PdfToImageConverter.PdfToImageConverter;
using Rect = Microsoft.Maui.Graphics.Rect;
using Size = Microsoft.Maui.Graphics.Size;

namespace Example;

/// <summary>Converts a PDF's pages to PNG files in the current folder.</summary>
internal static class PdfToImageExample
{
    /// <summary>Runs the example; the arguments are the PDF file and its password, if any.</summary>
    internal static int Run(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: pdftoimage <file.pdf> [password]");
            return 2;
        }

        string name = Path.GetFileNameWithoutExtension(args[0]);
        using FileStream input = File.OpenRead(args[0]);
        using Converter converter = new Converter();
        if (args.Length > 1)
        {
            converter.Load(input, args[1]);
        }
        else
        {
            converter.Load(input);
        }

        try
        {
            Console.WriteLine($"{args[0]}: {converter.PageCount} pages");
            Stream[] pages = converter.Convert(1f) ?? Array.Empty<Stream>();
            for (int i = 0; i < pages.Length; i++)
            {
                Save($"{name}-page{i + 1}.png", pages[i]);
            }

            Save($"{name}-page1-size300x200.png", converter.Convert(0, new Size(300, 200), 1f));
            Save($"{name}-page1-crop0-0-200x100-scale2.png", converter.Convert(0, new Rect(0, 0, 200, 100), 2f));
        }
        catch (Exception exception)
        {
            Exception cause = exception is AggregateException aggregate ? aggregate.InnerException ?? exception : exception;
            Console.Error.WriteLine($"cannot convert {args[0]}: {cause.Message} (HRESULT 0x{cause.HResult:X8})");
            return 1;
        }

        converter.Dispose();
        return 0;
    }

    /// <summary>Writes the PNG stream to the file and prints its name and pixel size (from the IHDR header).</summary>
    private static void Save(string fileName, Stream? image)
    {
        if (image == null || image.Length < 24)
        {
            Console.WriteLine($"{fileName}: no image");
            return;
        }

        byte[] bytes = new byte[image.Length];
        image.Position = 0;
        image.ReadExactly(bytes);
        File.WriteAllBytes(fileName, bytes);
        Console.WriteLine($"{fileName}: {BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16))} x {BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20))} px");
    }
}
