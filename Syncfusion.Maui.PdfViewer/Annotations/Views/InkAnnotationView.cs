/*
 * Draws an ink annotation as strokes, reading stroke colour, opacity, thickness and z-order from
 * the annotation. Its point lists are copied and scaled from page units into view units by
 * PageSizeMultiplier. The selector colour follows the settings' CanEdit check. When the view is
 * arranged during a resize of dry ink, ArrangeContent converts the new view bounds back to
 * page-space bounds and has the annotation transform its points to them. It then reloads the
 * scaled points and redraws.
 */
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// A Renderer for the Freehand Annotation.
    /// </summary>
    internal class InkAnnotationView : InkDrawableView, IAnnotationView
    {
        #region Variables
        /// <summary>
        /// Decides via CanEdit whether the selector uses its normal or locked colour; when null,
        /// the selector is transparent.
        /// </summary>
        private AnnotationSettings? annotationSettings;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InkAnnotationView" /> class.
        /// </summary>
        /// <param name="inkAnnotation">Ink annotation of this view.</param>
        /// <param name="annotationSettings">AnnotationSettings associated with this view.</param>
        internal InkAnnotationView(InkAnnotation inkAnnotation, AnnotationSettings annotationSettings)
                : base(inkAnnotation.BorderWidth, inkAnnotation.Opacity, inkAnnotation.Color)
        {
            this.IsSignature = inkAnnotation.IsSignature;
            // Annotation must be set before SetAutomationId, which reads its type name.
            this.Annotation = inkAnnotation;
            // Anchoring at the top-left corner makes scaling of this view pivot there rather than
            // at its centre.
            this.AnchorX = 0;
            this.AnchorY = 0;
            this.SetAutomationId();
            this.annotationSettings = annotationSettings;
            // Each stroke is a flat list of floats; every value is multiplied by
            // PageSizeMultiplier into a new list, so the annotation's own points stay in page
            // units.
            List<List<float>> collection = new List<List<float>>();
            foreach (List<float> list in inkAnnotation.PointsCollection)
            {
                List<float> temp = new List<float>();
                for (int i = 0; i < list.Count; i++)
                    temp.Add((float)(list[i] * AnnotationConstants.PageSizeMultiplier));
                collection.Add(temp);
            }

            this.SetPointsCollection(collection);
        }
        #endregion

        #region Override Properties

        /// <inheritdoc />
        internal override int OriginalZIndex
        {
            get
            {
                return this.Annotation.ZOrder;
            }
        }

        /// <summary>
        /// Gets selector color for this view.
        /// </summary>
        internal override Microsoft.Maui.Graphics.Color SelectorColor
        {
            get
            {
                if (this.annotationSettings != null)
                {
                    // Editable annotations get Selector.Color and locked ones
                    // Selector.LockedColor.
                    return this.annotationSettings.CanEdit(this.Annotation) ? this.annotationSettings.Selector.Color : this.annotationSettings.Selector.LockedColor;
                }
                else
                    return Microsoft.Maui.Graphics.Colors.Transparent;
            }
        }

        /// <inheritdoc />
        internal override Microsoft.Maui.Graphics.Color StrokeColor
        {
            get
            {
                return this.Annotation.Color;
            }
        }

        /// <inheritdoc />
        internal override float Opacity
        {
            get
            {
                return this.Annotation.Opacity;
            }
        }

        /// <inheritdoc/>
        internal override float OriginalScale => (float)AnnotationConstants.ZoomFactor; 
        #endregion

        #region Override Properties

        /// <summary>
        /// Gets or sets the StrokeThickness.
        /// </summary>
        internal override float StrokeThickness
        {
            get
            {
                // Border width converted from page units to view units; a non-ink annotation gives
                // 0.
                if (this.Annotation is InkAnnotation inkAnnotation)
                    return (float)(inkAnnotation.BorderWidth * AnnotationConstants.PageSizeMultiplier);

                return 0;
            }
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Set automation id while creating ink annotation view.
        /// </summary>
        public void SetAutomationId()
        {
            // Sets an id only when none exists: the annotation's full type name without the
            // namespace prefix, such as InkAnnotation.
            if (string.IsNullOrEmpty(this.AutomationId))
                this.AutomationId = this.Annotation.GetType().ToString().Replace("Syncfusion.Maui.PdfViewer.", string.Empty);
        }
        #endregion
        #region Internal Method

        /// <summary>
        /// Used to Invalidate the measure from low level.
        /// </summary>
        internal void OnInvalidateMeasure()
        {
            // Exposes InvalidateMeasure so code holding this view can request a new measure pass.
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Gets or sets annotation associated with this view.
        /// </summary>
        public Annotation? Annotation { get; set; }
        #endregion

        #region Protected Method

        /// <summary>
        /// Called when [arrange content].
        /// </summary>
        /// <param name="bound">The bound.</param>
        /// <returns> Returns size. </returns>
        protected override Microsoft.Maui.Graphics.Size ArrangeContent(Rect bound)
        {
            // Nothing is recomputed until the view has a positive size.
            if (this.Width > 0 && this.Height > 0)
            {
                // Only dry ink is transformed. CanTransformPoints is set true after every arrange
                // of dry ink, so an arrange that finds it false skips the transform once and
                // enables it for the next resize.
                if (this.Annotation is InkAnnotation ink && ink.State == InkState.Dry)
                {
                    if (ink.CanTransformPoints && this.IsResizing)
                    {
                        int selectionBorderMargin = AnnotationConstants.SelectionBorderMargin;
                        double pageMultiplier = AnnotationConstants.PageSizeMultiplier;
                        double thickness = 0;
                        // Zoom is clamped to at least 1, as in the other annotation views.
                        float zoomFactor = (float)AnnotationConstants.ZoomFactor;
                        if (zoomFactor < 1)
                            zoomFactor = 1;
                        if (this.Annotation is InkAnnotation inkAnnotation)
                            thickness = inkAnnotation.BorderWidth;

                        // paddingBounds is half the stroke width in view units minus the selection
                        // margin. With multiplier 1, margin M and border width 2, it is 1 − M; X
                        // and Y move by −paddingBounds, width and height grow by 2 × paddingBounds
                        // × zoom, and all are divided by PageSizeMultiplier into page units.
                        double paddingBounds = (thickness / 2) * pageMultiplier - selectionBorderMargin;
                        float newX = (float)((this.Bounds.X - paddingBounds) / pageMultiplier);
                        float newY = (float)((this.Bounds.Y - paddingBounds) / pageMultiplier);
                        float newWidth = (float)((this.Bounds.Width + (paddingBounds * 2) * zoomFactor) / pageMultiplier);
                        float newHeight = (float)((this.Bounds.Height + (paddingBounds * 2) * zoomFactor) / pageMultiplier);
                        RectF rectBounds = new RectF(newX, newY, newWidth, newHeight);
                        // The annotation rewrites its page-unit points to fit the new bounds; they
                        // are then rescaled into a fresh view-unit collection, and the drawable is
                        // invalidated so the strokes repaint.
                        ink.TransformInkPointsOnBoundsChange(rectBounds);

                        List<List<float>> collection = new List<List<float>>();
                        foreach (List<float> list in ink.PointsCollection)
                        {
                            List<float> temp = new List<float>();
                            for (int i = 0; i < list.Count; i++)
                                temp.Add((float)(list[i] * AnnotationConstants.PageSizeMultiplier));
                            collection.Add(temp);
                        }

                        this.SetPointsCollection(collection);
                        this.InvalidateDrawable();
                    }

                    ink.CanTransformPoints = true;
                }
            }

            return base.ArrangeContent(bound);
        }
        #endregion
    }
}
