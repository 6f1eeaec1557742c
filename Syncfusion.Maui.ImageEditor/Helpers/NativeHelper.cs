using SkiaSharp;
using Windows.Storage.Streams;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents the work that the platform does for the editor: writing the image to a file, cropping an encoded
    /// image, and wrapping bytes in a stream.
    /// </summary>
    internal static class NativeHelper
    {
        #region Internal methods

        /// <summary>
        /// Writes an encoded image to a file: the file name (by default "ImageEditor") with the type's extension, in the
        /// folder given (by default the pictures folder).
        /// </summary>
        /// <param name="stream">The encoded image.</param>
        /// <param name="imageEditor">The editor.</param>
        /// <param name="fileType">The file type.</param>
        /// <param name="filePath">The folder.</param>
        /// <param name="fileName">The file name without extension.</param>
        /// <returns>The task.</returns>
        internal static async Task SaveImage(IRandomAccessStream? stream, IImageEditor imageEditor, ImageFileType fileType, string? filePath, string? fileName)
        {
            // Without an image nothing is written and no error is raised.
            if (stream == null)
            {
                return;
            }

            // Only a null folder falls back; an empty one skips the directory step and writes the
            // bare file name, relative to the current directory.
            string folder = filePath ?? Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            if (!string.IsNullOrEmpty(folder))
            {
                // Creating a folder that already exists does not fail.
                Directory.CreateDirectory(folder);
            }

            // The extension follows the file type alone, and an existing file with the same name
            // is overwritten.
            string path = Path.Combine(folder, (fileName ?? "ImageEditor") + (fileType == ImageFileType.Jpeg ? ".jpg" : ".png"));
            // The bytes are read from the stream's start, so a stream read before is still written
            // whole.
            await File.WriteAllBytesAsync(path, ImageEditorHelper.GetImageStreamAsBytes(stream.AsStream()));
        }

        /// <summary>
        /// Crops an encoded image by a rectangle of a view showing it at a size.
        /// </summary>
        /// <param name="stream">The encoded image.</param>
        /// <param name="rect">The rectangle, in the view's coordinates.</param>
        /// <param name="imageSize">The size the view shows the image at.</param>
        /// <param name="cropType">The crop type's name.</param>
        /// <param name="fileType">The file type to encode in.</param>
        /// <returns>The encoded crop.</returns>
        internal static Task<IRandomAccessStream> GetCroppedImageStream(IRandomAccessStream? stream, Rect rect, Size imageSize, string cropType, string fileType)
        {
            using SKBitmap? bitmap = stream == null ? null : ImageEditorHelper.Decode(stream.AsStream());
            // An undecodable image or a zero display size gives an empty stream rather than an
            // exception.
            if (bitmap == null || imageSize.Width <= 0 || imageSize.Height <= 0)
            {
                return Task.FromResult(ImageEditorHelper.ToStream(Array.Empty<byte>()));
            }

            // View-to-pixel scale: an image 2000 pixels wide shown 500 wide gives 4, so a view x
            // of 50 becomes pixel 200.
            double scaleX = bitmap.Width / imageSize.Width;
            double scaleY = bitmap.Height / imageSize.Height;
            // Edges are rounded to whole pixels; Crop clips any part outside the image.
            var pixels = SKRectI.Round(new SKRect((float)(rect.X * scaleX), (float)(rect.Y * scaleY), (float)(rect.Right * scaleX), (float)(rect.Bottom * scaleY)));
            using SKBitmap cropped = ImageEditorHelper.Crop(bitmap, pixels, cropType);
            return Task.FromResult(ImageEditorHelper.ToStream(ImageEditorHelper.Encode(cropped, fileType)));
        }

        /// <summary>
        /// Wraps bytes (none: an empty stream) in a random-access stream.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>The stream.</returns>
        internal static Task<IRandomAccessStream> GetStreamFromBytes(byte[]? bytes)
        {
            return Task.FromResult(ImageEditorHelper.ToStream(bytes ?? Array.Empty<byte>()));
        }

        #endregion
    }
}
