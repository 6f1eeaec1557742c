using Syncfusion.Maui.Core.Annotations;
#if WINDOWS
using Windows.Graphics.Imaging;
using Windows.Storage.Streams;
#endif

namespace Syncfusion.Maui.PdfViewer
{
    internal class StampAnnotationView : StampView, IAnnotationView
    {
        private AnnotationSettings? annotationSettings;

        public Annotation Annotation { get; set; }

        internal override float PageMultiplier
        {
            get              
                => (float)AnnotationConstants.PageSizeMultiplier;
        }

        internal override Color SelectorColor
        {
            get
            {
                if (annotationSettings != null)
                {
                    if (annotationSettings.CanEdit(Annotation))
                        return annotationSettings.Selector.Color;
                    else
                        return annotationSettings.Selector.LockedColor;
                }
                else
                    return Colors.Transparent;
            }
        }

        internal override float OriginalScale
        {
            get
                => (float)AnnotationConstants.ZoomFactor;
        }

        internal override float Opacity
        {
            get
            {
                return Annotation.Opacity;
            }
        }

        internal override int OriginalZIndex
        {
            get
            {
                return Annotation.ZOrder;
            }
        }

        internal StampAnnotationView(StampAnnotation stampAnnotation, AnnotationSettings annotationSettings) : base(stampAnnotation.Opacity)
        {
            if (stampAnnotation.View != null)
                stampAnnotation.View.Opacity = stampAnnotation.Opacity;

            Annotation = stampAnnotation;
            this.annotationSettings = annotationSettings;
            SetAutomationId();
            Grid gridView = new();
            Grid annotationGrid = new() { Padding = AnnotationConstants.SelectionBorderMargin + AnnotationConstants.SelectionBorderThickness };

            //Add stampAnnotation on gridView, after removing its existing parent
            if (stampAnnotation.View != null)
            {
                RemoveParent(stampAnnotation);                
                annotationGrid.Children.Add(stampAnnotation.View);
            }
            gridView.Background = Colors.Transparent;
            annotationGrid.Background = Colors.Transparent;
            gridView.Children.Add(annotationGrid);
            base.Children.Add(gridView);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            CaptureImage();

            // Only custom stamp image stream is stored in FPDF.
            // Since custom stamp may include other elements not all the time, we must capture the image stream by using render target bitmap.
            // In app, we added this condition to capture image stream, only when the stamp view contains any custom views (eg.,custom border, corner radius, multiple views)
            if (Annotation is StampAnnotation stampAnnotation && stampAnnotation.CustomStampView != null)
            {
                Dispatcher.Dispatch(() =>
                {
                    CaptureImages();
                });
            }
        }

        public void SetAutomationId()
        {
            if (string.IsNullOrEmpty(base.AutomationId))
                base.AutomationId = Annotation.GetType().ToString().Replace("Syncfusion.Maui.PdfViewer.", string.Empty);

        }

        #region Set custom view

        private void RemoveParent(StampAnnotation stampAnnotation)
        {
            if (stampAnnotation.View != null && stampAnnotation.View.Parent != null)
            {
                (((stampAnnotation.View.Parent) as Grid)!)?.Children.Remove(stampAnnotation.View);
            }
        }

        internal void RemoveChildren()
        {
            for (var i = Children.Count - 1; i >= 0; i--)
            {
                if (Children[i] is Grid childGrid)
                {
                    for (var j = childGrid.Children.Count - 1; j >= 0; j--)
                    {
                        if (childGrid.Children[j] is Grid gridChild)
                        {
                            gridChild.Children.Clear();
                            childGrid.Children.Remove(gridChild);
                        }
                    }

                    Children.Remove(childGrid);
                }
            }
        }
        #endregion
        #region Capture Image      

        internal async void CaptureImages()
        {
#if WINDOWS
            // For custom stamp, image might not render for first time.
            await Task.CompletedTask;

            var annotation = Annotation;
            if (annotation is StampAnnotation stampAnnotation && stampAnnotation.View != null && stampAnnotation.View.Width > 0 && stampAnnotation.View.Height > 0 && stampAnnotation.View.Handler?.PlatformView is Microsoft.UI.Xaml.UIElement visual)
            {
                int width = (int)stampAnnotation.View.Width;
                int height = (int)stampAnnotation.View.Height;
                Microsoft.UI.Xaml.Media.Imaging.RenderTargetBitmap renderTargetBitmap = new();
                await renderTargetBitmap.RenderAsync(visual, width, height);

                if (renderTargetBitmap.PixelWidth != 0 && renderTargetBitmap.PixelHeight != 0)
                {
                    var dataBuffer = await renderTargetBitmap.GetPixelsAsync();
                    var dataReader = Windows.Storage.Streams.DataReader.FromBuffer(dataBuffer);
                    var bytes = new byte[dataBuffer.Length];
                    dataReader.ReadBytes(bytes);

                    var imageStreamBuffer = new Windows.Storage.Streams.InMemoryRandomAccessStream();
                    try
                    {
                        Windows.Graphics.Imaging.BitmapEncoder bitmapEncoder = await Windows.Graphics.Imaging.BitmapEncoder.CreateAsync(Windows.Graphics.Imaging.BitmapEncoder.PngEncoderId, imageStreamBuffer);

                        bitmapEncoder.SetPixelData(Windows.Graphics.Imaging.BitmapPixelFormat.Bgra8, Windows.Graphics.Imaging.BitmapAlphaMode.Premultiplied, (uint)renderTargetBitmap.PixelWidth, (uint)renderTargetBitmap.PixelHeight, 96.0, 96.0, bytes);
                        await bitmapEncoder.FlushAsync();

                        // Custom stamp images were stored with larger size irrespective of stamp view size.
                        // So, resize the image stream with stamp view size.
                        Windows.Storage.Streams.IRandomAccessStream resizedImageStreamBuffer = await Resize(imageStreamBuffer, width, height, 0);

                        stampAnnotation.Stream = resizedImageStreamBuffer.AsStream();
                    }
                    finally
                    {
                        imageStreamBuffer?.Dispose();
                    }

                }
            }
#endif
        }

        internal async void CaptureImage()
        {
#if WINDOWS
            var annotation = Annotation;
            if (annotation is StampAnnotation stampAnnotation && stampAnnotation.View != null)
            {
                if (stampAnnotation.View is Border border && border.Content is Label label && label.Handler?.PlatformView is Microsoft.UI.Xaml.UIElement visual)
                {
                    Microsoft.UI.Xaml.Media.Imaging.RenderTargetBitmap renderTargetBitmap = new();
                    await renderTargetBitmap.RenderAsync(visual, (int)label.Width, (int)label.Height);
                    if (renderTargetBitmap.PixelWidth != 0 && renderTargetBitmap.PixelHeight != 0)
                    {
                        var dataBuffer = await renderTargetBitmap.GetPixelsAsync();
                        var dataReader = Windows.Storage.Streams.DataReader.FromBuffer(dataBuffer);
                        var bytes = new byte[dataBuffer.Length];
                        dataReader.ReadBytes(bytes);

                        var imageStreamBuffer = new Windows.Storage.Streams.InMemoryRandomAccessStream();
                        try
                        {
                            Windows.Graphics.Imaging.BitmapEncoder bitmapEncoder = await Windows.Graphics.Imaging.BitmapEncoder.CreateAsync(Windows.Graphics.Imaging.BitmapEncoder.PngEncoderId, imageStreamBuffer);

                            bitmapEncoder.SetPixelData(Windows.Graphics.Imaging.BitmapPixelFormat.Bgra8, Windows.Graphics.Imaging.BitmapAlphaMode.Straight, (uint)renderTargetBitmap.PixelWidth, (uint)renderTargetBitmap.PixelHeight, 96.0, 96.0, bytes);
                            await bitmapEncoder.FlushAsync();

                            // Custom stamp images were stored with larger size irrespective of stamp view size.
                            // So, resize the image stream with stamp view size.
                            Windows.Storage.Streams.IRandomAccessStream resizedImageStreamBuffer = await Resize(imageStreamBuffer, (int)label.Width, (int)label.Height, 0);

                            stampAnnotation.Stream = resizedImageStreamBuffer.AsStream();
                        }
                        finally
                        {
                            imageStreamBuffer?.Dispose();
                        }
                    }
                }
            }
#endif
        }

#if WINDOWS
        /// <summary>
        /// Resize the image to the specified width and height.
        /// </summary>
        /// <param name="imageData"> The image data to resize. </param> 
        /// <param name="reqWidth"> The width to resize to. </param>
        /// <param name="reqHeight">  The height to resize to.  </param>
        /// <param name="quality"> The quality of image. </param>
        /// <returns>Return IRandomAccessStream</returns>
        internal static async Task<IRandomAccessStream> Resize(IRandomAccessStream imageData, int reqWidth, int reqHeight, int quality)
        {
            // Stream which holds the target bytes.
            IRandomAccessStream imagePixelDataStream = imageData;

            // To read the original pixel data, a new bitmap decoder type and an instance of it is required.
            var decoder = await BitmapDecoder.CreateAsync(imagePixelDataStream);

            // Export high quality as this is a re-sampling of original image.
            using (imagePixelDataStream)
            {
                var imageStream = new InMemoryRandomAccessStream();
                BitmapEncoder enc = await BitmapEncoder.CreateForTranscodingAsync(imageStream, decoder);

                // Calculate the scale ratio of original image dimensions to requested dimensions.
                double widthRatio = (double)reqWidth / decoder.PixelWidth;
                double heightRatio = (double)reqHeight / decoder.PixelHeight;
                // Use the smaller of the 2 ratio's to Fill the requested dimensions without losing any of the image.
                double scaleRatio = Math.Min(widthRatio, heightRatio);
                // If the requested reqWidth or reqHeight is 0, the value is set with same scale ratio of other dimension.
                if (reqWidth == 0)
                {
                    scaleRatio = heightRatio;
                }
                if (reqHeight == 0)
                {
                    scaleRatio = widthRatio;
                }
                // Find the missing ratio dimension which has been scaled.
                uint scaledHeight = (uint)Math.Floor(decoder.PixelHeight * scaleRatio);
                uint scaledWidth = (uint)Math.Floor(decoder.PixelWidth * scaleRatio);

                // Use bilinear interpolation as a good mix of speed and quality.
                enc.BitmapTransform.InterpolationMode = BitmapInterpolationMode.Linear;
                // Pass scaled height and scaled width to be the encoder Height and Width.
                // Note opposite looking, but correct way round!
                enc.BitmapTransform.ScaledHeight = scaledHeight;
                enc.BitmapTransform.ScaledWidth = scaledWidth;

                // Write target bytes to a new UInt8Array, by flushing the encoder.
                await enc.FlushAsync();

                // Reset the Stream position to the origin for targeted target bytes.
                imageStream.Seek(0);

                return imageStream;
            }
        }
#endif

        #endregion
    }
}
