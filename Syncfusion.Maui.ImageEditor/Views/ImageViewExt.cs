using SkiaSharp;
using Windows.Storage.Streams;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents the view of the image: it decodes its source, keeps the turns and flips that its own rotation shows
    /// until the pixels are asked for, and previews effects.
    /// </summary>
    internal class ImageViewExt : Image
    {
        #region Fields

        /// <summary>The turns (null) and flips, in order, that the view shows by its rotation and are not in the pixels.</summary>
        private readonly List<ImageFlipDirection?> transforms = new List<ImageFlipDirection?>();

        /// <summary>The pixels of the source with the saved effects.</summary>
        private SKBitmap? bitmap;

        /// <summary>The pixels an effect edit started from.</summary>
        private SKBitmap? effectBase;

        /// <summary>The pixels of the effects being edited.</summary>
        private SKBitmap? effectPreview;

        /// <summary>The effects being edited, with their values.</summary>
        private Dictionary<ImageEffect, double>? effectValues;

        #endregion

        #region Events

        /// <summary>Occurs when the source has been loaded.</summary>
        internal event EventHandler? ImageLoaded;

        #endregion

        #region Properties

        /// <summary>Gets the file type of the source.</summary>
        internal ImageFileType SourceFileType { get; private set; }

        /// <summary>Gets the pixel size shown, before the turns.</summary>
        internal Size PixelSize => this.bitmap == null ? Size.Zero : new Size(this.bitmap.Width, this.bitmap.Height);

        #endregion

        #region Internal methods

        /// <summary>
        /// Gets the size the view takes within the constraints: the pixel size, made smaller to fit.
        /// </summary>
        /// <param name="widthConstraint">The width constraint.</param>
        /// <param name="heightConstraint">The height constraint.</param>
        /// <returns>The size.</returns>
        internal Size ComputeDesiredSize(double widthConstraint, double heightConstraint)
        {
            if (this.bitmap == null)
            {
                return Size.Zero;
            }

            // The scale is capped at 1, so the image only ever shrinks to fit and is never
            // enlarged. For a 2000×1000 bitmap in 500×800, the scale is min(1, 0.25, 0.8) = 0.25,
            // giving 500×250. An infinite constraint divides to infinity and leaves the other side
            // to decide.
            double scale = Math.Min(1, Math.Min(widthConstraint / this.bitmap.Width, heightConstraint / this.bitmap.Height));
            return new Size(this.bitmap.Width * scale, this.bitmap.Height * scale);
        }

        /// <summary>
        /// Gets the shown image, turned and flipped as shown, encoded as PNG.
        /// </summary>
        /// <returns>The encoded image.</returns>
        internal Task<IRandomAccessStream> GetImageStream()
        {
            using SKBitmap? shown = this.GetShownPixels();
            // With no pixels an empty byte array is streamed. The `using` disposes the baked copy
            // once it is encoded.
            return Task.FromResult(ImageEditorHelper.ToStream(shown == null ? Array.Empty<byte>() : ImageEditorHelper.Encode(shown, nameof(ImageFileType.Png))));
        }

        /// <summary>
        /// Ends the effect edit: saved, its pixels stay; cancelled, the pixels go back. Gives the image as it was before the edit.
        /// </summary>
        /// <param name="isSave">Whether the effects are saved.</param>
        /// <returns>The encoded image before the edit.</returns>
        internal Task<IRandomAccessStream?> EndEffect(bool isSave)
        {
            if (this.effectBase == null)
            {
                // Outside an effect edit there is nothing to undo, so the image as now shown is
                // returned. Its task has already completed, so `.Result` does not wait.
                return Task.FromResult<IRandomAccessStream?>(this.GetImageStream().Result);
            }

            using SKBitmap before = this.Bake(this.effectBase);
            // Cancelling needs no restore: the edit never writes to `bitmap`, because `effectBase`
            // holds the same object.
            if (isSave && this.effectPreview != null)
            {
                this.bitmap = this.effectPreview;
            }

            this.effectBase = null;
            this.effectPreview = null;
            this.effectValues = null;
            return Task.FromResult<IRandomAccessStream?>(ImageEditorHelper.ToStream(ImageEditorHelper.Encode(before, nameof(ImageFileType.Png))));
        }

        /// <summary>
        /// Merges the annotations into the shown image and crops it.
        /// </summary>
        /// <param name="layer">The annotation layer, or null.</param>
        /// <param name="rect">The crop rectangle in the layer's coordinates.</param>
        /// <param name="cropType">The crop type's name.</param>
        /// <param name="fileType">The file type to encode in.</param>
        /// <returns>The source of the cropped image.</returns>
        internal async Task<ImageSource?> GetCroppedImageSource(AnnotationsLayout? layer, Rect rect, string cropType, string fileType)
        {
            // An odd number of quarter turns swaps width and height; flips and pairs of turns
            // leave them as they are. Three turns give Height×Width.
            Size shownSize = this.transforms.Count(transform => transform == null) % 2 == 1 ? new Size(this.Height, this.Width) : new Size(this.Width, this.Height);
            IRandomAccessStream merged = await ImageEditorHelper.GetMergedStream(await this.GetImageStream(), layer, fileType);
            // The layer's laid-out size is the crop's reference when it has one; without it the
            // shown size is used, so `rect` must be in that space.
            IRandomAccessStream cropped = await NativeHelper.GetCroppedImageStream(merged, rect, layer != null && layer.Width > 0 ? new Size(layer.Width, layer.Height) : shownSize, cropType, fileType);
            byte[] bytes = ImageEditorHelper.GetImageStreamAsBytes(cropped.AsStream());
            // An empty result gives null rather than an empty source. The factory makes a new
            // stream on each call, so the source can be read more than once.
            return bytes.Length == 0 ? null : ImageSource.FromStream(() => new MemoryStream(bytes));
        }

        /// <summary>
        /// Shows the pixels of an encoded image at once; an empty stream changes nothing.
        /// </summary>
        /// <param name="stream">The encoded image.</param>
        internal void SetNativeImage(IRandomAccessStream stream)
        {
            // `SetPixels` clears the turns and flips, so the decoded image is taken as already
            // turned. An undecodable stream keeps everything, edits included.
            SKBitmap? decoded = ImageEditorHelper.Decode(stream.AsStream());
            if (decoded != null)
            {
                this.SetPixels(decoded);
            }
        }

        /// <summary>
        /// Flips the image; the view's rotation shows it, the pixels take it when asked for.
        /// </summary>
        /// <param name="isHorizontal">Whether the flip mirrors left and right.</param>
        /// <returns>The task.</returns>
        internal Task FlipImage(bool isHorizontal)
        {
            // Flips go into the same ordered list as the turns, because a flip and a turn give
            // different results depending on which comes first.
            this.transforms.Add(isHorizontal ? ImageFlipDirection.Horizontal : ImageFlipDirection.Vertical);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Turns the image clockwise by a multiple of 90 degrees; the view's rotation shows it, the pixels take it when asked for.
        /// </summary>
        /// <param name="rotation">The angle in degrees.</param>
        /// <returns>The task.</returns>
        internal Task RotateImage(double rotation)
        {
            // Normalises any angle to 0–3 clockwise quarter turns. -90 rounds to -1, -1 % 4 = -1,
            // then (-1 + 4) % 4 = 3. 450 gives 1. Other angles round to the nearest quarter, with
            // halves going to the even count.
            int turns = (((int)Math.Round(rotation / 90) % 4) + 4) % 4;
            for (int turn = 0; turn < turns; turn++)
            {
                // Null in the list stands for one clockwise quarter turn.
                this.transforms.Add(null);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Drops the turns, flips and effects and shows the source again.
        /// </summary>
        /// <param name="isSourceChange">Whether the source has changed.</param>
        internal void ResetImage(bool isSourceChange)
        {
            this.LoadSource();
        }

        /// <summary>
        /// Shows an effect at a value, on top of the other effects of the edit.
        /// </summary>
        /// <param name="effect">The effect's name.</param>
        /// <param name="value">The value.</param>
        /// <param name="format">The file type of the image.</param>
        /// <returns>The task.</returns>
        internal Task ApplyEffect(string effect, double value, string format)
        {
            // An unknown effect name or a missing image is silently ignored.
            if (this.bitmap == null || !Enum.TryParse(effect, out ImageEffect imageEffect))
            {
                return Task.CompletedTask;
            }

            // Only the first effect of an edit records its base; later calls keep it.
            this.StartEffect();
            this.effectValues![imageEffect] = value;
            // Each preview is rebuilt from the base with all current values, so changing a value
            // replaces it rather than stacking on the last preview.
            this.effectPreview = ImageEditorHelper.ApplyEffects(this.effectBase!, this.effectValues);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Starts an effect edit from the pixels shown.
        /// </summary>
        internal void StartEffect()
        {
            // Repeated calls during one edit leave the recorded start unchanged.
            if (this.effectBase == null && this.bitmap != null)
            {
                // The base shares the bitmap object and is not copied; nothing writes to it while
                // the edit runs.
                this.effectBase = this.bitmap;
                this.effectValues = new Dictionary<ImageEffect, double>();
            }
        }

        /// <summary>
        /// Gets the pixels shown, with the effect being edited.
        /// </summary>
        /// <returns>The pixels, before the turns and flips.</returns>
        internal SKBitmap? GetPixels()
        {
            return this.effectPreview ?? this.bitmap;
        }

        #endregion

        #region Override methods

        /// <inheritdoc/>
        protected override void OnPropertyChanged(string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Any new source reloads the image, which also drops the turns, flips and any effect
            // edit.
            if (propertyName == nameof(this.Source))
            {
                this.LoadSource();
            }
        }

        /// <inheritdoc/>
        protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
        {
            return this.ComputeDesiredSize(widthConstraint, heightConstraint);
        }

        #endregion

        #region Private methods

        /// <summary>Decodes the source, shows it unturned, and raises ImageLoaded when the dispatcher runs, as a platform does.</summary>
        private void LoadSource()
        {
            // A missing file, a null stream or any other source kind gives no bytes, which clears
            // the image below. Reading a stream source blocks on `.Result`.
            byte[] bytes = this.Source switch
            {
                FileImageSource file when File.Exists(file.File) => File.ReadAllBytes(file.File),
                StreamImageSource { Stream: not null } stream => ImageEditorHelper.GetImageStreamAsBytes(stream.Stream(CancellationToken.None).Result),
                _ => Array.Empty<byte>(),
            };

            SKBitmap? decoded;
            using (SKCodec? codec = bytes.Length == 0 ? null : SKCodec.Create(new MemoryStream(bytes)))
            {
                // Anything not decoded as JPEG counts as PNG, including no image at all.
                this.SourceFileType = codec?.EncodedFormat == SKEncodedImageFormat.Jpeg ? ImageFileType.Jpeg : ImageFileType.Png;
                decoded = ImageEditorHelper.Decode(codec);
            }

            // This is called even when decoding gave null, so a failed load clears the previous
            // image.
            this.SetPixels(decoded);
            if (decoded != null)
            {
                // Dispatched, so handlers run after the load call has returned.
                this.Dispatcher.Dispatch(() => this.ImageLoaded?.Invoke(this, EventArgs.Empty));
            }
        }

        /// <summary>Shows pixels unturned, with no effect edit.</summary>
        private void SetPixels(SKBitmap? pixels)
        {
            this.bitmap = pixels;
            this.transforms.Clear();
            this.effectBase = null;
            this.effectPreview = null;
            this.effectValues = null;
            // The view's rotation and the transform list must agree: clearing the list without
            // resetting the rotation would show turns the pixels do not have.
            this.Rotation = 0;
            this.RotationX = 0;
            this.RotationY = 0;
            // The pixel size may have changed, so the desired size is computed again.
            this.InvalidateMeasure();
        }

        /// <summary>Gets the shown pixels turned and flipped as shown.</summary>
        private SKBitmap? GetShownPixels()
        {
            SKBitmap? pixels = this.GetPixels();
            return pixels == null ? null : this.Bake(pixels);
        }

        /// <summary>Turns and flips pixels as the view shows them.</summary>
        private SKBitmap Bake(SKBitmap pixels)
        {
            // The input is copied, so the caller's pixels stay untouched. Each intermediate bitmap
            // is disposed, and the caller owns the result.
            SKBitmap result = pixels.Copy();
            foreach (ImageFlipDirection? transform in this.transforms)
            {
                // Applied in the order recorded, which is the order the view shows them.
                SKBitmap next = ImageEditorHelper.Transform(result, transform);
                result.Dispose();
                result = next;
            }

            return result;
        }

        #endregion
    }
}
