/*
 * Draws line, polyline, polygon and square annotations. The constructor passes the shape type,
 * border width, opacity and colours to the drawable base, then fills in geometry for the concrete
 * annotation type. Coordinates are multiplied by PageSizeMultiplier to convert page units into
 * view units. Stroke colour, fill, opacity, thickness and z-order are read back from the
 * annotation each time they are requested. Polygon and square annotations also have their border
 * style converted to the drawable's own BorderStyle enum, and the per-type subclasses do no more
 * than pass their annotation and shape type here.
 */
using Syncfusion.Maui.Core.Annotations;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// A Renderer for the Shape annotation.
    /// </summary>
    internal class ShapeAnnotationView : ShapeDrawableView, IAnnotationView
    {
        #region Override Properties

        /// <summary>
        /// Gets page multiplier for this view.
        /// </summary>
        internal override float PageMultiplier => (float)AnnotationConstants.PageSizeMultiplier;

        /// <inheritdoc />
        internal override Microsoft.Maui.Graphics.Color SelectorColor
        {
            get
            {
                // Without settings the selector is transparent; otherwise editable annotations get
                // Selector.Color and locked ones Selector.LockedColor.
                if (this.annotationSettings != null)
                {
                    return this.annotationSettings.CanEdit(this.Annotation) ? this.annotationSettings.Selector.Color : this.annotationSettings.Selector.LockedColor;
                }
                else
                    return Microsoft.Maui.Graphics.Colors.Transparent;
            }
        }

        /// <inheritdoc />
        internal override int OriginalZIndex
        {
            get
            {
                return this.Annotation.ZOrder;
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

        /// <inheritdoc />
        internal override Microsoft.Maui.Graphics.Color FillColor
        {
            get
            {
                return this.Annotation.FillColor;
            }
        }

        /// <summary>
        /// Gets or sets the StrokeThickness.
        /// </summary>
        internal override float StrokeThickness
        {
            get
            {
                // Border width converted from page units to view units; a non-shape annotation
                // gives 0.
                if (this.Annotation is ShapeAnnotation shapeAnnotation)
                    return (float)(shapeAnnotation.BorderWidth * AnnotationConstants.PageSizeMultiplier);

                return 0;
            }
        }

        /// <inheritdoc/>
        internal override float OriginalScale => (float)AnnotationConstants.ZoomFactor;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets annotation associated with this view.
        /// </summary>
        public Annotation? Annotation { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeAnnotationView" /> class.
        /// </summary>
        /// <param name="shapeAnnotation">Shape annotation of this view.</param>
        /// <param name="shapeType">Shape type of this view.</param>
        /// <param name="annotationSettings">AnnotationSettings associated with this view.</param>
        internal ShapeAnnotationView(ShapeAnnotation shapeAnnotation, Syncfusion.Maui.Core.Annotations.ShapeType shapeType, AnnotationSettings annotationSettings)
                : base(shapeType, shapeAnnotation.BorderWidth, shapeAnnotation.Opacity, shapeAnnotation.Color, shapeAnnotation.FillColor)
        {
            // Annotation must be set before SetAutomationId, which reads its type name.
            this.Annotation = shapeAnnotation;
            // Anchoring at the top-left corner makes scaling of this view pivot there rather than
            // at its centre.
            this.AnchorX = 0;
            this.AnchorY = 0;
            this.SetAutomationId();
            this.annotationSettings = annotationSettings;

            double pageMultiplier = AnnotationConstants.PageSizeMultiplier;
            // A line uses the first four values of its Points, each scaled by the page multiplier,
            // so its Points must hold at least four values.
            if (shapeAnnotation is LineAnnotation lineAnnotation)
            {
                this.LinePoints = new float[]
                {
                        (float)(lineAnnotation.Points[0] * pageMultiplier),
                        (float)(lineAnnotation.Points[1] * pageMultiplier),
                        (float)(lineAnnotation.Points[2] * pageMultiplier),
                        (float)(lineAnnotation.Points[3] * pageMultiplier),
                };
            }
            else if (shapeAnnotation is PolylineAnnotation polylineAnnotation)
            {
                // Each polyline vertex is scaled in X and Y into a new list; an empty point list
                // yields an empty list.
                var polylinePoints = new List<Microsoft.Maui.Graphics.PointF>();
                for (int pointIndex = 0; pointIndex < polylineAnnotation?.Points.Count; pointIndex++)
                {
                    polylinePoints.Add(new Microsoft.Maui.Graphics.PointF((float)(polylineAnnotation.Points[pointIndex].X * pageMultiplier), (float)(polylineAnnotation.Points[pointIndex].Y * pageMultiplier)));
                }
                this.PolylinePoints = polylinePoints;
            }
            else if (shapeAnnotation is PolygonAnnotation polygonAnnotation)
            {
                // Polygons carry a border style in addition to their vertices, which are scaled
                // the same way as polyline vertices.
                this.BorderStyle = this.ConvertBorderStyle(polygonAnnotation.BorderStyle);
                if (polygonAnnotation != null)
                {
                    var polylinePoints = new List<Microsoft.Maui.Graphics.PointF>();
                    for (int pointIndex = 0; pointIndex < polygonAnnotation?.Points.Count; pointIndex++)
                    {
                        polylinePoints.Add(new Microsoft.Maui.Graphics.PointF((float)(polygonAnnotation.Points[pointIndex].X * pageMultiplier), (float)(polygonAnnotation.Points[pointIndex].Y * pageMultiplier)));
                    }
                    this.PolylinePoints = polylinePoints;
                }
            }
            else if (shapeAnnotation is SquareAnnotation squareAnnotation)
            {
                // Squares set no points here; only their border style is converted.
                this.BorderStyle = this.ConvertBorderStyle(squareAnnotation.BorderStyle);
            }
        }
        #endregion

        #region Internal Method

        /// <summary>
        /// Converts the border style.
        /// </summary>
        /// <param name="borderStyle"> Border style value.</param>
        /// <returns> Returns BorderStyle. </returns>
        internal Syncfusion.Maui.Core.Annotations.BorderStyle ConvertBorderStyle(PdfViewer.BorderStyle borderStyle)
        {
            // Solid is the default, so any style other than Solid or Cloudy maps to Solid.
            Core.Annotations.BorderStyle style = Core.Annotations.BorderStyle.Solid;
            switch (borderStyle)
            {
                case Syncfusion.Maui.PdfViewer.BorderStyle.Solid:
                    style = Core.Annotations.BorderStyle.Solid;
                    break;
                case Syncfusion.Maui.PdfViewer.BorderStyle.Cloudy:
                    style = Core.Annotations.BorderStyle.Cloudy;
                    break;
            }

            return style;
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Set automation id while creating shape annotation view.
        /// </summary>
        public void SetAutomationId()
        {
            // Sets an id only when none exists: the annotation's full type name without the
            // namespace prefix, such as SquareAnnotation.
            if (string.IsNullOrEmpty(this.AutomationId))
                this.AutomationId = this.Annotation.GetType().ToString().Replace("Syncfusion.Maui.PdfViewer.", string.Empty);
        }
        #endregion

        #region Private Variables
        /// <summary>
        /// Decides via CanEdit whether the selector uses its normal or locked colour; when null,
        /// the selector is transparent.
        /// </summary>
        private AnnotationSettings? annotationSettings;
        #endregion
    }
}
