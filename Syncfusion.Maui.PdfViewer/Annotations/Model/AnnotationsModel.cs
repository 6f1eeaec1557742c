using Microsoft.Maui.Graphics;
using Syncfusion.Pdf.Interactive;
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls;
using View = Microsoft.Maui.Controls.View;
using System.Linq;
using Colors = Microsoft.Maui.Graphics.Colors;
using Rect = Microsoft.Maui.Graphics.Rect;
using Size = Microsoft.Maui.Graphics.Size;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a polygon annotation that can be added to a PDF document.
    /// </summary>
    public class PolygonAnnotation : ShapeAnnotation
    {
        private List<PointF> polygonPoints;

        private BorderStyle borderStyle;

        internal RectF? InitialBounds { get; set; }

        internal List<PointF> InitialPoints { get; set; }

        internal List<PointF> ChangingPoints { get; set; }

        internal RectF? ChangingBounds { get; set; }

        /// <summary>
        /// The points must be stored before SetThickness, which may call UpdateBounds and read
        /// them. InitialPoints, ChangingPoints and the points field all refer to the same list, so
        /// an edit made in place to that list shows through all three.
        /// </summary>
        internal PolygonAnnotation(List<PointF> points, float thickness)
        {
            polygonPoints = points;
            InitialPoints = points;
            ChangingPoints = points;
            SetThickness(thickness);
            this.UpdateBounds();
            // InitialBounds is taken after UpdateBounds, so it already includes the border
            // padding.
            InitialBounds = this.BoundingBox;
            ChangingBounds = this.BoundingBox;
        }

        internal PolygonAnnotation(List<PointF> points, int pageNumber, float thickness)
        {
            polygonPoints = points;
            InitialPoints = points;
            ChangingPoints = points;
            SetThickness(thickness);
            this.UpdateBounds();
            InitialBounds = this.BoundingBox;
            ChangingBounds = this.BoundingBox;
            PageNumber = pageNumber;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PolygonAnnotation"/> class.
        /// </summary>
        /// <param name="points">The points of the polygon where the first point will be used as terminal point and the last point will be used as start point.</param>
        /// <param name="pageNumber">The page number of a pdf document.</param>
        public PolygonAnnotation(List<PointF> points, int pageNumber)
        {
            this.polygonPoints = points;
            InitialPoints = points;
            ChangingPoints = points;
            this.UpdateBounds();
            InitialBounds = this.BoundingBox;
            ChangingBounds = this.BoundingBox;
            PageNumber = pageNumber;
        }

        /// <summary>
        /// The previous width is read before the base call because the base call overwrites it.
        /// </summary>
        internal override void SetThickness(float thickness)
        {
            var previousThickness = this.BorderWidth;
            base.SetThickness(thickness);

            // Bounds are recomputed only when the thickness really changed. ChangingBounds follows
            // the new box only while it still equals InitialBounds, and two nulls count as equal.
            // Once the two differ, ChangingBounds is left alone, and InitialBounds itself is never
            // updated here.
            if (previousThickness != thickness)
            {
                this.UpdateBounds();
                if (InitialBounds == ChangingBounds)
                    ChangingBounds = this.BoundingBox;
            }
        }

        /// <summary>
        /// The points list must be non-null and hold at least one point, because Min and Max throw
        /// on an empty sequence. For example, points (10,20) and (50,80) with a border width of 2
        /// give min (8,18) and max (52,82), so the box is RectF(8, 18, 44, 64).
        /// </summary>
        internal void UpdateBounds()
        {
            // Get the minimum and maximum values for both X and Y axes
            float minX = polygonPoints.Min(point => point.X);
            float maxX = polygonPoints.Max(point => point.X);
            float minY = polygonPoints.Min(point => point.Y);
            float maxY = polygonPoints.Max(point => point.Y);
            // Adjust the bounding box based on the border width
            minX -= this.BorderWidth;
            minY -= this.BorderWidth;
            maxX += this.BorderWidth;
            maxY += this.BorderWidth;
            
            // A cloudy border draws arcs outside the outline. The box grows by ArcSizeOfCloud on
            // every side, so its width and height grow by twice that amount.
            if (this.BorderStyle == BorderStyle.Cloudy)
            {
                minX -= AnnotationConstants.ArcSizeOfCloud;
                minY -= AnnotationConstants.ArcSizeOfCloud;
                maxX += AnnotationConstants.ArcSizeOfCloud;
                maxY += AnnotationConstants.ArcSizeOfCloud;
            }
            // Create and set the bounding box
            this.SetBounds(new RectF(minX, minY, maxX - minX, maxY - minY));
        }

        /// <summary>
        /// Gets or sets the points of the polygon.
        /// </summary>
        /// <value>A list of <see cref="Microsoft.Maui.Graphics.PointF"/> values representing the points of the polygon.</value>
        public List<PointF> Points
        {
            get
            {
                return polygonPoints;
            }

            set
            {
                // List has no == overload, so this compares references. Reassigning the same list
                // after editing it in place raises no events and leaves the bounds as they were.
                // InitialPoints and ChangingPoints are not changed by this setter.
                if (this.polygonPoints != value)
                {
                    var shouldCancel = this.OnPropertyChanging("Points");
                    if (!shouldCancel)
                    {
                        var oldValue = this.polygonPoints;
                        this.polygonPoints = value;
                        // The bounds are recomputed before PropertyChanged, so handlers see the
                        // new box. No separate Bounds event is raised.
                        this.UpdateBounds();
                        OnPropertyChanged("Points", oldValue, this.polygonPoints);
                    }
                }
            }
        }

        /// <summary>
        /// The bounds are still recomputed here, because switching to or from a cloudy border
        /// changes the padding.
        /// </summary>
        internal void SetBorderStyleWithoutNotification(BorderStyle borderStyle)
        {
            this.borderStyle = borderStyle;
            this.UpdateBounds();
        }

        /// <summary>
        /// Gets or sets the border style of the polygon annotation.
        /// </summary>
        /// <value>A <see cref="Syncfusion.Maui.PdfViewer.BorderStyle"/> enumeration value representing the border style of the polygon annotation.</value>
        public BorderStyle BorderStyle
        {
            get
            {
                return borderStyle;
            }

            set
            {
                if (this.borderStyle != value)
                {
                    var shouldCancel = this.OnPropertyChanging("BorderStyle");
                    if (!shouldCancel)
                    {
                        var oldValue = this.borderStyle;
                        this.borderStyle = value;
                        // The bounds are recomputed before notifying, because the border style
                        // decides whether cloud padding is added.
                        this.UpdateBounds();
                        this.OnPropertyChanged("BorderStyle", oldValue, this.borderStyle);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Represents a Polyline annotation that can be added to a PDF document.
    /// </summary>
    public class PolylineAnnotation : ShapeAnnotation
    {
        private List<PointF> polylinePoints;

        internal RectF? InitialBounds { get; set; }

        internal List<PointF> InitialPoints { get; set; }

        internal List<PointF> ChangingPoints { get; set; }

        internal RectF? ChangingBounds { get; set; }

        internal PolylineAnnotation(List<PointF> points, float thickness)
        {
            polylinePoints = points;
            InitialPoints = points;
            ChangingPoints = points;
            SetThickness(thickness);
            this.UpdateBounds();
            InitialBounds = this.BoundingBox;
            ChangingBounds = this.BoundingBox;
        }

        internal PolylineAnnotation(List<PointF> points, int pageNumber, float thickness)
        {
            polylinePoints = points;
            InitialPoints = points;
            ChangingPoints = points;
            SetThickness(thickness);
            this.UpdateBounds();
            InitialBounds = this.BoundingBox;
            ChangingBounds = this.BoundingBox;
            PageNumber = pageNumber;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PolylineAnnotation"/> class.
        /// </summary>
        /// <param name="points">The points of the polyline where the first point will be used as terminal point and the last point will be used as start point.</param>
        /// <param name="pageNumber">The page number of a pdf document.</param>
        public PolylineAnnotation(List<PointF> points, int pageNumber)
        {
            polylinePoints = points;
            InitialPoints = points;
            ChangingPoints = points;
            this.UpdateBounds();
            InitialBounds = this.BoundingBox;
            ChangingBounds = this.BoundingBox;
            PageNumber = pageNumber;
        }

        internal override void SetThickness(float thickness)
        {
            var previousThickness = this.BorderWidth;
            base.SetThickness(thickness);

            if (previousThickness != thickness)
            {
                this.UpdateBounds();
                if (InitialBounds == ChangingBounds)
                    ChangingBounds = this.BoundingBox;
            }
        }

        /// <summary>
        /// A polyline has no border style, so only the border width pads the box. For example,
        /// points (0,0) and (30,40) with a width of 1 give RectF(-1, -1, 32, 42).
        /// </summary>
        internal void UpdateBounds()
        {
            // Get the minimum and maximum values for both X and Y axes
            float minX = polylinePoints.Min(point => point.X);
            float maxX = polylinePoints.Max(point => point.X);
            float minY = polylinePoints.Min(point => point.Y);
            float maxY = polylinePoints.Max(point => point.Y);
            // Adjust the bounding box based on the border width
            minX -= this.BorderWidth;
            minY -= this.BorderWidth;
            maxX += this.BorderWidth;
            maxY += this.BorderWidth;
            // Create and set the bounding box
            this.SetBounds(new RectF(minX, minY, maxX - minX, maxY - minY));
        }

        /// <summary>
        /// Gets or sets the points of the polyline.
        /// </summary>
        /// <value>A list of <see cref="Microsoft.Maui.Graphics.PointF"/> values representing the points of the Polyline.</value>
        public List<PointF> Points
        {
            get
            {
                return polylinePoints;
            }

            set
            {
                if (this.polylinePoints != value)
                {
                    var shouldCancel = this.OnPropertyChanging("Points");
                    if (!shouldCancel)
                    {
                        var oldValue = this.polylinePoints;
                        this.polylinePoints = value;
                        this.UpdateBounds();
                        OnPropertyChanged("Points", oldValue, this.polylinePoints);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Base class for shape annotations.
    /// </summary>
    public abstract class ShapeAnnotation : Annotation
    {
        /// <summary>
        /// The value -1 marks the width as not yet set.
        /// </summary>
        private float borderWidth = -1f;

        internal ShapeAnnotation()
        {
        }

        /// <summary>
        /// This only stores the width, with no notification. The polygon and polyline overrides
        /// also recompute their bounds.
        /// </summary>
        internal virtual void SetThickness(float thickness)
        {
            this.borderWidth = thickness;
        }

        /// <summary>
        /// Gets or sets the bounds of the shape annotation.
        /// </summary>
        public RectF Bounds
        {
            get
            {
                return this.BoundingBox;
            }

            // For a polygon or polyline this changes only the box, not the points. The box is
            // replaced the next time UpdateBounds runs.
            set
            {
                if (this.BoundingBox != value)
                {
                    var shouldCancel = this.OnPropertyChanging("Bounds");
                    if (!shouldCancel)
                    {
                        var oldValue = this.BoundingBox;
                        this.BoundingBox = value;
                        OnPropertyChanged("Bounds", oldValue, this.BoundingBox);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets border width of the shape annotation.
        /// </summary>
        public float BorderWidth
        {
            get
            {
                return this.borderWidth;
            }

            set
            {
                if (this.borderWidth != value)
                {
                    var shouldCancel = this.OnPropertyChanging("BorderWidth");
                    if (!shouldCancel)
                    {
                        var oldValue = this.borderWidth;
                        // Going through the virtual SetThickness lets polygon and polyline
                        // recompute their bounds. The event then reports the width that
                        // SetThickness stored, but no Bounds event is raised.
                        this.SetThickness(value);
                        this.OnPropertyChanged("BorderWidth", oldValue, this.borderWidth);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Represents a square annotation that can be added to a PDF document.
    /// </summary>
    public class SquareAnnotation : ShapeAnnotation
    {
        private BorderStyle borderStyle;

        /// <summary>
        /// Initializes a new instance of <see cref="SquareAnnotation"/> class.
        /// </summary>
        /// <param name="bounds">The bounds of the square annotation where the X and Y properties specify the position of the annotation representing top left corner, and the Width and Height properties specify the actual size of the annotation..</param>
        /// <param name="pageNumber">The page number of a pdf document.</param>
        public SquareAnnotation(RectF bounds, int pageNumber)
        {
            this.SetBounds(bounds);
            PageNumber = pageNumber;
        }

        internal SquareAnnotation(RectF bounds)
        {
            this.SetBounds(bounds);
        }

        /// <summary>
        /// The border style does not affect a square's bounds, so nothing is recomputed here.
        /// </summary>
        internal void SetBorderStyleWithoutNotification(BorderStyle borderStyle)
        {
            this.borderStyle = borderStyle;
        }

        /// <summary>
        /// Gets or sets the border style of the square annotation.
        /// </summary>
        /// <value>A <see cref="Syncfusion.Maui.PdfViewer.BorderStyle"/> enumeration value representing the border style of the square annotation.</value>
        public BorderStyle BorderStyle
        {
            get
            {
                return borderStyle;
            }

            set
            {
                if (this.borderStyle != value)
                {
                    var shouldCancel = this.OnPropertyChanging("BorderStyle");
                    if (!shouldCancel)
                    {
                        var oldValue = this.borderStyle;
                        this.borderStyle = value;
                        this.OnPropertyChanged("BorderStyle", oldValue, this.borderStyle);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Represents a squiggly annotation that provides inline squiggly by using the bounds of the text.
    /// </summary>
    public class SquigglyAnnotation : TextMarkupAnnotation
    {
        internal List<RectF> TextBoundsCollection { get; set; }

        internal Syncfusion.Pdf.PdfPageRotateAngle Rotation { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SquigglyAnnotation"/> class.
        /// </summary>
        /// <param name="pageNumber">The page number of a pdf document.</param>
        /// <param name="textBoundsCollection">Collection of TextBounds that will be used to calculate the overall Bounds for the squiggly annotation.</param>

        public SquigglyAnnotation(int pageNumber, List<RectF> textBoundsCollection)
        {
            this.PageNumber = pageNumber;
            // The bounds are derived from the text rectangles. The internal constructor below
            // instead takes its bounds exactly as given.
            this.SetBounds(ConversionUtil.GetBoundingBox(textBoundsCollection));
            this.TextBoundsCollection = textBoundsCollection;
        }

        internal SquigglyAnnotation(int pageNumber, List<RectF> textBoundsCollection, RectF bounds)
        {
            this.PageNumber = pageNumber;
            this.TextBoundsCollection = textBoundsCollection;
            this.SetBounds(bounds);
        }
    }

    /// <summary>
    /// Represents a stamp annotation that provides standard, signature and user defined stamps and can be added to the pdf document.
    /// </summary>
    public class StampAnnotation : Annotation
    {
        private Size stampSize;

        private string strokeColorUTF;

        private string backGroundColorUTF;

        /// <summary>
        /// Gets or sets a value indicating the style of the stamp annotation.
        /// </summary>
        /// <value>A <see cref="Syncfusion.Maui.PdfViewer.StampType"/> enumeration value representing the style of the stamp annotation.</value>
        public StampType StampType { get; set; }

        internal bool IsCustomStamp { get; set; }
        
        internal bool IsOnReadOnlySignatureField { get; set; }

        internal float AspectRatio { get; set; }

        /// <summary>
        /// Gets or sets a value indicating wether the stamp annotation is a signature.
        ///  </summary>
        /// <value><c>true</c> if the  stamp annotation is a signature; otherwise, <c>false</c>.
        ///  </value>
        public bool IsSignature { get; set; }

        internal Microsoft.Maui.Graphics.Point Position { get; set; } = Microsoft.Maui.Graphics.Point.Zero;

        internal bool IsFormFieldSignature { get; set; }

        internal View? CustomStampView { get; set; } = null;

        private string text = string.Empty;

        private Color textColor = Colors.Transparent;

        private string fontFamily = string.Empty;

        private bool isInitialAspectRatioAssigned = false;

        /// <summary>
        /// Initializes a new instance of the<see cref="StampAnnotation" /> class.
        /// </summary>
        /// <param name="stampType">The style of the stamp annotation.</param>
        /// <param name="pageNumber">The page number of the PDF document.</param>
        /// <param name="position">The position of the stamp annotation.</param>
        public StampAnnotation(StampType stampType, int pageNumber, PointF position)
        {
            // The order matters here. The size depends on the type, the bounds depend on the size,
            // and SetView reads both the colours and the bounds, so it must come last.
            this.StampType = stampType;
            this.StampSizeFromStampType(this.StampType);
            RectF bounds = new RectF(position.X, position.Y, (float)stampSize.Width, (float)stampSize.Height);
            this.SetBounds(bounds);
            PageNumber = pageNumber;
            this.SetStampColors(stampType);
            this.SetView();
        }

        /// <summary>
        /// IsSignature, the text, the font and the colour must all be set before SetView, which
        /// branches on IsSignature and reads those values. The bounds stay empty here, because the
        /// signature font size does not depend on them.
        /// </summary>
        internal StampAnnotation(int pageNumber, Microsoft.Maui.Graphics.Point position, string text, string fontFamily, Color textColor)
        {
            IsSignature = true;
            IsCustomStamp=true;
            PageNumber = pageNumber;
            Position=position;
            this.text = text;
            this.fontFamily = fontFamily;
            this.textColor = textColor;
            this.SetView();
        }

        internal StampAnnotation(Microsoft.Maui.Graphics.Point position, string text, string fontFamily, Color textColor)
        {
            IsSignature = true;
            IsCustomStamp = true;
            Position = position;
            this.text = text;
            this.fontFamily = fontFamily;
            this.textColor = textColor;
            this.SetView();
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="StampAnnotation" /> class to provide user defined stamp with <see cref="Stream"/>.
        /// </summary>
        /// <param name="stamp">The stamp image will be provided as a <see cref="Stream"/>.</param>
        /// <param name="pageNumber">The page number of the PDF document.</param>
        /// <param name="bounds">The bounds of the stamp image where the X and Y properties specify the position of the annotation representing top left corner, and the Width and Height properties specify the actual size of the image.</param>
        public StampAnnotation(Stream stamp, int pageNumber, RectF bounds)
        {
            // SetView runs while IsSignature is still false, so the image is stretched to fill the
            // bounds.
            this.SetBounds(bounds);
            PageNumber = pageNumber;
            this.Stream = stamp;
            this.SetView(stamp);
            this.IsCustomStamp = true;
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="StampAnnotation" /> class to provide user defined stamp as a view.
        /// </summary>
        /// <param name="view">The stamp annotation provided as a .Net MAUI view.</param>
        /// <param name="pageNumber">The page number of the PDF document.</param>
        /// <param name="bounds">The bounds of the stamp image where the X and Y properties specify the position of the annotation representing top left corner, and the Width and Height properties specify the actual size of the image.</param>
        public StampAnnotation(View view, int pageNumber, RectF bounds)
        {
            // The given view is used as the annotation's view without any wrapping.
            this.CustomStampView = view;
            this.PageNumber = pageNumber;
            this.SetBounds(bounds);
            this.IsCustomStamp = true;
            this.View = this.CustomStampView;
        }

        internal StampAnnotation(Stream stamp, RectF bounds)
        {
            this.SetBounds(bounds);
            this.Stream = stamp;
            this.SetView(stamp);
            this.IsCustomStamp = true;
        }

        /// <summary>
        /// Gets or sets the bounds of the stamp annotation.
        /// </summary>
        public RectF Bounds
        {
            get
            {
                return this.BoundingBox;
            }

            set
            {
                if (this.BoundingBox != value)
                {
                    var shouldCancel = this.OnPropertyChanging("Bounds");
                    if (!shouldCancel)
                    {
                        var oldValue = this.BoundingBox;
                        this.BoundingBox = value;
                        OnPropertyChanged("Bounds", oldValue, this.BoundingBox);
                    }
                }
            }
        }

        /// <summary>
        /// This property is write-only. It sets the bounds without a Bounds event and then raises
        /// SignatureBounds with null old and new values.
        /// </summary>
        internal RectF SignatureBounds
        {
            set
            {
                this.SetBounds(value);
                this.OnPropertyChanged("SignatureBounds", null, null);
            }
        }

        internal StampAnnotation(RectF bounds, int pageNumber, PdfLoadedRubberStampAnnotation loadedStampAnnotation)
        {
            this.SetBounds(bounds);
            PageNumber = pageNumber;
            // An icon not listed in GetStampType falls back to Draft.
            StampType = this.GetStampType(loadedStampAnnotation.Icon);
            this.SetStampColors(StampType);
            this.SetView();
        }

        internal void UpdateStampOpacity()
        {
            if(this.View != null)
            {
                this.View.Opacity = this.Opacity;
            }
        }

        private StampType GetStampType(Syncfusion.Pdf.Interactive.PdfRubberStampAnnotationIcon icon)
        {
            switch (icon)
            {
                case Syncfusion.Pdf.Interactive.PdfRubberStampAnnotationIcon.Approved:
                    return StampType.Approved;

                case Syncfusion.Pdf.Interactive.PdfRubberStampAnnotationIcon.AsIs:
                    return StampType.AsIs;

                case Syncfusion.Pdf.Interactive.PdfRubberStampAnnotationIcon.Departmental:
                    return StampType.Departmental;

                case Syncfusion.Pdf.Interactive.PdfRubberStampAnnotationIcon.Expired:
                    return StampType.Expired;

                case Syncfusion.Pdf.Interactive.PdfRubberStampAnnotationIcon.Draft:
                    return StampType.Draft;

                case Syncfusion.Pdf.Interactive.PdfRubberStampAnnotationIcon.Confidential:
                    return StampType.Confidential;
                
                case Syncfusion.Pdf.Interactive.PdfRubberStampAnnotationIcon.Void:
                    return StampType.Void;

                case Syncfusion.Pdf.Interactive.PdfRubberStampAnnotationIcon.Final:
                    return StampType.Final;

                case Syncfusion.Pdf.Interactive.PdfRubberStampAnnotationIcon.NotApproved:
                    return StampType.NotApproved;

                case Syncfusion.Pdf.Interactive.PdfRubberStampAnnotationIcon.Completed:
                    return StampType.Completed;

                case Syncfusion.Pdf.Interactive.PdfRubberStampAnnotationIcon.ForPublicRelease:
                    return StampType.ForPublicRelease;

                case Syncfusion.Pdf.Interactive.PdfRubberStampAnnotationIcon.NotForPublicRelease:
                    return StampType.NotForPublicRelease;

                case Syncfusion.Pdf.Interactive.PdfRubberStampAnnotationIcon.ForComment:
                    return StampType.ForComment;

                case Syncfusion.Pdf.Interactive.PdfRubberStampAnnotationIcon.PreliminaryResults:
                    return StampType.PreliminaryResults;
                
                case Syncfusion.Pdf.Interactive.PdfRubberStampAnnotationIcon.InformationOnly:
                    return StampType.InformationOnly;

                default: return StampType.Draft;
            }
        }

        /// <summary>
        /// The colours are kept as hex strings and parsed with Color.FromArgb when the view is
        /// built. Types not listed here take the default pair.
        /// </summary>
        private void SetStampColors(StampType icon)
        {
            switch (icon)
            {
                case StampType.Approved:
                case StampType.Final:
                case StampType.Completed:
                    this.strokeColorUTF = "#416a1c";
                    this.backGroundColorUTF = "#ecf3e5";
                    break;

                case StampType.AsIs:
                case StampType.Confidential:
                case StampType.Departmental:
                case StampType.Draft:
                case StampType.Expired:
                case StampType.ForComment:
                case StampType.ForPublicRelease:
                case StampType.NotForPublicRelease:
                case StampType.InformationOnly:
                case StampType.PreliminaryResults:
                    this.strokeColorUTF = "#182564";
                    this.backGroundColorUTF = "#dde5f2";
                    break;

                case StampType.NotApproved:
                case StampType.Void:
                    this.strokeColorUTF = "#910f05";
                    this.backGroundColorUTF = "#fce2e0";
                    break;

                default:
                    this.strokeColorUTF = "#116DF9";
                    this.backGroundColorUTF = "#D9E5F6";
                    break;
            }
        }

        private void SetView()
        {
            TextAlignment verticalTextAlignment = TextAlignment.Center;

            if(IsSignature)
            {
                verticalTextAlignment = TextAlignment.Start;
            }

            Microsoft.Maui.Controls.Label label = new Microsoft.Maui.Controls.Label()
            {
                Text = IsSignature ? this.text : this.StampTextFromStampType(this.StampType),
                TextColor = IsSignature ? this.textColor : Color.FromArgb(this.strokeColorUTF),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions= LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = verticalTextAlignment,
                FontAttributes = Microsoft.Maui.Controls.FontAttributes.Bold,
            };

            float pageSizeMultiplier = (float)AnnotationConstants.PageSizeMultiplier;
            // This is the area of the bounds after the margin is taken off each dimension.
            float boundsHeigthAndWidthRatio = (float)((BoundingBox.Width - AnnotationConstants.SelectionBorderMargin) * (BoundingBox.Height - AnnotationConstants.SelectionBorderMargin));

            if(IsSignature)
            {
                if (!string.IsNullOrEmpty(fontFamily))
                    label.FontFamily = fontFamily;
                label.FontSize = (double)(AnnotationConstants.SignatureFontSize * pageSizeMultiplier);
            }
            else
            {

                // With empty text the label keeps its default font size, so there is no division
                // by a zero length.
                if (!string.IsNullOrEmpty(label.Text))
                {
                    // The font size is the square root of the area available per character. For
                    // example, an area of 100 by 25 (2500) with "DRAFT" (5 characters) gives
                    // sqrt(500), about 22.4, which is then multiplied by PageSizeMultiplier.
                    float newFontSize = (float)Math.Sqrt((double)(boundsHeigthAndWidthRatio / label.Text.Length));
                    label.FontSize = (double)(newFontSize * pageSizeMultiplier);
                }
            }

            // The value -1 means the reference size has not been captured yet. These locals are
            // shared by both SizeChanged handlers, so whichever handler captures them first wins.
            double fontToWidthFactor = -1;
            double widthRatio = 1, heightRatio = 1;

            label.SizeChanged += (s, e) =>
            {
                if(IsSignature)
                {
                    // The first size change records the font size and label size as a reference.
                    // Later sizes scale the font by the smaller of the width and height ratios, so
                    // the text keeps fitting. For example, a reference of 200 by 50 at font 20,
                    // resized to 300 by 60, gives min(1.5, 1.2) = 1.2 and a font of 24.
                    if (fontToWidthFactor == -1)
                    {
                        fontToWidthFactor = label.FontSize;
                        widthRatio = label.Width;
                        heightRatio = label.Height;
                    }
                    double newFontSize;

                    newFontSize = Math.Min(label.Width / widthRatio, label.Height / heightRatio);
                    
                    label.FontSize = newFontSize * fontToWidthFactor;

                }
                else
                {
                    // Here the font size is kept proportional to the width. For example, font 20
                    // at width 100 gives a factor of 0.2, so a width of 150 gives a font of 30.
                    if (fontToWidthFactor == -1)
                        fontToWidthFactor = label.FontSize / label.Width;

                    label.FontSize = label.Width * fontToWidthFactor;
                }
            };

            Microsoft.Maui.Controls.Border frame = new Microsoft.Maui.Controls.Border()
            {
                Stroke = IsSignature ? Colors.Transparent :Color.FromArgb(this.strokeColorUTF),
                BackgroundColor = IsSignature ? Colors.Transparent : Color.FromArgb(this.backGroundColorUTF),
                StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle
                {
                    CornerRadius = new CornerRadius(0)
                },
                Padding = 0,
                Content = label,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
            };

            frame.SizeChanged += ((s, e) =>
            {
                // Before the label is laid out, its Width and Height are -1. The signature
                // reference is then taken from DesiredSize, and the label's own handler keeps that
                // reference instead of capturing its own.
                if (frame != null && frame.Content is Microsoft.Maui.Controls.Label contentLabel && contentLabel.Height == -1 && contentLabel.Width == -1)
                {
                    if (IsSignature)
                    {
                        if (fontToWidthFactor == -1)
                        {
                            fontToWidthFactor = contentLabel.FontSize;
                            widthRatio = contentLabel.DesiredSize.Width;
                            heightRatio = contentLabel.DesiredSize.Height;
                        }
                    }
                }
            });

            this.View = frame;
        }

        /// <summary>
        /// Only the first call takes effect, and later calls are ignored.
        /// </summary>
        internal void SetAspectRatio(float aspectRatio)
        {
            if(!this.isInitialAspectRatioAssigned)
            {
                this.AspectRatio = aspectRatio;
                this.isInitialAspectRatioAssigned = true;
            }
        }

        private void SetView(Stream stream)
        {
            // The source stream must be seekable, because setting Position on a stream that cannot
            // seek throws. Rewinding it means the whole image is copied whatever was read before.
            stream.Position = 0;
            MemoryStream streamImage = new MemoryStream();
            stream.CopyTo(streamImage);
            // The copy is rewound so that the image source reads from its start.
            streamImage.Position = 0;
            Microsoft.Maui.Controls.Image image = new Microsoft.Maui.Controls.Image()
            {
                Source = Microsoft.Maui.Controls.ImageSource.FromStream(() => streamImage),
            };

            // Fill stretches the image to the bounds and ignores its own aspect ratio.
            if (!IsSignature)
            {
                image.Aspect = Aspect.Fill;
            }
            this.View = image; 
        }

        /// <summary>
        /// This sets the bounds without raising any event.
        /// </summary>
        internal void OnSizeAllocated(RectF allocatedBounds)
        {
            this.SetBounds(allocatedBounds);
        }

        private string StampTextFromStampType(StampType stampType)
        {
            switch (stampType)
            {
                case StampType.Approved:
                    return "APPROVED";
                case StampType.AsIs:
                    return "AS IS";
                case StampType.Departmental:
                    return "DEPARTMENTAL";
                case StampType.Expired:
                    return "EXPIRED";
                case StampType.Draft:
                    return "DRAFT";
                case StampType.Confidential:
                    return "CONFIDENTIAL";
                case StampType.Void:
                    return "VOID";
                case StampType.Final:
                    return "FINAL";
                case StampType.NotApproved:
                    return "NOT APPROVED";
                case StampType.Completed:
                    return "COMPLETED";
                case StampType.ForPublicRelease:
                    return "FOR PUBLIC RELEASE";
                case StampType.NotForPublicRelease:
                    return "NOT FOR PUBLIC RELEASE";
                case StampType.ForComment:
                    return "FOR COMMENT";
                case StampType.PreliminaryResults:
                    return "PRELIMINARY RESULTS";
                case StampType.InformationOnly:
                    return "INFORMATION ONLY";
                // An unknown type has no text, which leaves the stamp label at its default font
                // size.
                default:
                    return "";
            }
        }
        
        private void StampSizeFromStampType(StampType stampType)
        {
            switch (stampType)
            {
                case StampType.Approved:
                    stampSize = AnnotationConstants.ApprovedStampSize;
                    break;

                case StampType.AsIs:
                    stampSize = AnnotationConstants.AsIsStampSize;
                    break;

                case StampType.Departmental:
                    stampSize = AnnotationConstants.DepartmentalStampSize;
                    break;

                case StampType.Expired:
                    stampSize = AnnotationConstants.ExpiredStampSize;
                    break;

                case StampType.Draft:
                    stampSize = AnnotationConstants.DraftStampSize;
                    break;

                case StampType.Confidential:
                    stampSize = AnnotationConstants.ConfidentialStampSize;
                    break;

                case StampType.Void:
                    stampSize = AnnotationConstants.VoidStampSize;
                    break;

                case StampType.Final:
                    stampSize = AnnotationConstants.FinalStampSize;
                    break;

                case StampType.NotApproved:
                    stampSize = AnnotationConstants.NotApprovedStampSize;
                    break;

                case StampType.Completed:
                    stampSize = AnnotationConstants.CompletedStamSize;
                    break;

                case StampType.ForPublicRelease:
                    stampSize = AnnotationConstants.ForPublicReleaseStampSize;
                    break;

                case StampType.NotForPublicRelease:
                    stampSize = AnnotationConstants.NotForPublicReleaseStamSize;
                    break;

                case StampType.ForComment:
                    stampSize = AnnotationConstants.ForCommentStampSize;
                    break;

                case StampType.PreliminaryResults:
                    stampSize = AnnotationConstants.PreliminaryResultsStampSize;
                    break;

                case StampType.InformationOnly:
                    stampSize = AnnotationConstants.InformationOnlyStampSize;
                    break;

                // An unknown type gets an empty size, so the stamp bounds have zero width and
                // height.
                default:
                    stampSize = new Size();
                    break;
            }
        }
    }
}
