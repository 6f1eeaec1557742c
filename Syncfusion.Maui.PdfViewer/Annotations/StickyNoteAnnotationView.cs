using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Core.Annotations;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The view of a sticky note: its icon, a note shape filled with the note's colour, kept at one size on the screen.</summary>
    internal class StickyNoteAnnotationView : StickyNoteView, IAnnotationView
    {
        #region Fields

        /// <summary>The settings of the annotations, for the selector colour.</summary>
        private readonly AnnotationSettings annotationSettings;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="StickyNoteAnnotationView"/> class with the note's icon.</summary>
        internal StickyNoteAnnotationView(StickyNoteAnnotation annotation, AnnotationSettings annotationSettings)
        {
            this.Annotation = annotation;
            this.annotationSettings = annotationSettings;
            // Annotation is assigned first. The icon reads the note's colour and opacity once,
            // here.
            this.Children.Add(this.GetStickyNoteView(annotation));
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the annotation shown.</summary>
        public Annotation? Annotation { get; set; }

        /// <inheritdoc/>
        internal override Color SelectorColor
        {
            // The locked colour is used when either the settings or this note is locked.
            get { return this.annotationSettings.CanEdit(this.Annotation) ? this.annotationSettings.Selector.Color : this.annotationSettings.Selector.LockedColor; }
        }

        /// <inheritdoc/>
        internal override int OriginalZIndex
        {
            // A view without an annotation sorts at z-index 0.
            get { return this.Annotation?.ZOrder ?? 0; }
        }

        #endregion

        #region Methods

        /// <summary>Creates the icon of the note: a grid holding the note shape (a page with a folded corner) in the note's colour and opacity.</summary>
        internal Grid GetStickyNoteView(StickyNoteAnnotation annotation)
        {
            float size = AnnotationConstants.StickyNoteSize;
            // For a size of 20 the outline runs (0,0), (14,0), (20,6), (20,20), (0,20): the
            // top-right corner is cut 30% along each side to form the fold.
            PathF shape = new PathF(0, 0);
            shape.LineTo(size * 0.7f, 0);
            shape.LineTo(size, size * 0.3f);
            shape.LineTo(size, size);
            shape.LineTo(0, size);
            shape.Close();
            // A negative opacity shows as fully opaque; values above 1 pass through unchanged. The
            // AutomationId is the icon name with a prefix, for example "StickyNoteComment".
            Grid grid = new Grid { Opacity = annotation.Opacity < 0 ? 1 : annotation.Opacity, AutomationId = "StickyNote" + annotation.Icon };
            grid.Children.Add(new Path { Data = shape.ToGeometry(isClosed: true), Fill = annotation.Color, Stroke = Colors.Black, StrokeThickness = 1 });
            return grid;
        }

        #endregion
    }
}
