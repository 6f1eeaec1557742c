namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents an annotation of any view: the view is placed in the annotation's box, at the annotation's opacity,
    /// over its own background.
    /// </summary>
    internal class CustomViewLayout : AnnotationView
    {
        #region Fields

        /// <summary>The view.</summary>
        private readonly View customView;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomViewLayout"/> class.
        /// </summary>
        /// <param name="layer">The annotation layer.</param>
        /// <param name="customView">The view.</param>
        /// <param name="imageEditor">The editor.</param>
        /// <param name="settings">The settings, or null for the defaults.</param>
        /// <param name="toolbarActions">The editor's actions.</param>
        /// <param name="cache">The state to take, or null for a new annotation.</param>
        internal CustomViewLayout(AnnotationsLayout layer, View customView, IImageEditor imageEditor, ImageEditorAnnotationSettings? settings, IToolbarActions toolbarActions, AnnotationCache? cache)
            : base(layer, imageEditor, toolbarActions, settings ?? new ImageEditorAnnotationSettings(), cache)
        {
            // The view is kept as a child so it is laid out at the box the canvas draws the
            // background in; the cache later hands back this same instance.
            this.customView = customView;
            this.Add(customView);
            if (cache != null)
            {
                this.Box = cache.Bounds;
            }
            else
            {
                // Unbounded measuring gives the view's natural size, which becomes the size of a
                // new annotation's box.
                Size size = customView.Measure(double.PositiveInfinity, double.PositiveInfinity);
                this.Box = this.GetCenteredBox(size.Width, size.Height);
            }

            // Places the view and applies the annotation's opacity for the first time, whether the
            // box came from the cache or was centred.
            this.OnBoxChanged();
        }

        #endregion

        #region Properties

        /// <inheritdoc/>
        public override AnnotationShape AnnotationShape => AnnotationShape.Rectangle;

        /// <inheritdoc/>
        protected override ToolbarAction EditorAction => ToolbarAction.CustomView;

        /// <inheritdoc/>
        protected override bool KeepsUpright => true;

        #endregion

        #region Override methods

        /// <inheritdoc/>
        public override AnnotationCache GetAnnotationDetails()
        {
            AnnotationCache cache = base.GetAnnotationDetails();
            cache.CustomView = this.customView;
            return cache;
        }

        /// <inheritdoc/>
        protected override void OnBoxChanged()
        {
            // The box is kept in fractions of the layer, so the view is positioned by the actual
            // box in layer units each time the box changes.
            AbsoluteLayout.SetLayoutBounds(this.customView, this.GetActualBox());
            this.customView.Opacity = this.Settings.Opacity;
            base.OnBoxChanged();
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // The view's own background is painted on the canvas under the view, faded by the
            // annotation's opacity; a transparent one is skipped.
            Color background = ImageHelper.BrushToColorConverter(this.customView.Background);
            if (background.Alpha > 0)
            {
                canvas.SaveState();
                // The alphas multiply: a background alpha of 0.8 at opacity 0.5 fills at 0.4.
                canvas.FillColor = background.WithAlpha((float)(background.Alpha * this.Settings.Opacity));
                canvas.FillRectangle(this.GetActualBox());
                canvas.RestoreState();
            }

            // Drawn last, so the selection stays over the background.
            this.DrawSelection(canvas);
        }

        #endregion
    }
}
