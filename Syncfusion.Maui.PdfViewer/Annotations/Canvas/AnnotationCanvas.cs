using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The layer of a page's annotation container on which the user draws a new annotation; the points it gets are in the container's units.</summary>
    internal abstract class AnnotationCanvas : SfView, ITouchListener
    {
        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="AnnotationCanvas"/> class that draws above its content and takes touches.</summary>
        protected AnnotationCanvas(AnnotationSettings settings)
        {
            this.Settings = settings;
            // Drawing above the content keeps the stroke or shape being drawn visible over what
            // the view already shows.
            this.DrawingOrder = DrawingOrder.AboveContent;
            // The canvas listens to its own touches, so each pointer event reaches the subclass's
            // OnTouch.
            this.AddTouchListener(this);
        }

        #endregion

        #region Events

        /// <summary>Occurs when the user finished drawing an annotation.</summary>
        internal event EventHandler<AnnotationEventArgs>? AnnotationDrawingCompleted;

        #endregion

        #region Properties

        /// <summary>Gets the settings of the annotations drawn.</summary>
        protected AnnotationSettings Settings { get; }

        /// <summary>Gets the factor from PDF points to the container's units.</summary>
        protected static float Scale
        {
            get { return (float)Math.Max(AnnotationConstants.PageSizeMultiplier, double.Epsilon); }
        }

        #endregion

        #region Methods

        /// <inheritdoc/>
        public abstract void OnTouch(PointerEventArgs e);

        /// <summary>Raises <see cref="AnnotationDrawingCompleted"/>.</summary>
        protected void OnAnnotationDrawingCompleted(Annotation annotation)
        {
            // Handlers get an annotation whose geometry is already in PDF points, not in the
            // container's units.
            this.AnnotationDrawingCompleted?.Invoke(this, new AnnotationEventArgs(annotation));
        }

        #endregion
    }
}
