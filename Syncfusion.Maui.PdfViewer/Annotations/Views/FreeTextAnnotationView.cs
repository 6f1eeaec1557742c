/*
 * Shows a free text annotation on a PDF page as a border wrapping a filled frame. The frame holds
 * either a read-only label or, for a newly added annotation that has not yet become a label, a
 * text editor. The constructor stores the annotation, settings and viewport manager before
 * building the border, frame and content, because the build reads them. When editing completes,
 * the editor's text is written back to the annotation and the frame's content is swapped for a
 * label. The sizing helpers convert between page units and view units using PageSizeMultiplier and
 * a zoom factor clamped to at least 1, and clip text bounds to the page size.
 */
using Microsoft.Maui.Graphics;
using Color = Microsoft.Maui.Graphics.Color;
using Rect = Microsoft.Maui.Graphics.Rect;
using Size = Microsoft.Maui.Graphics.Size;
using View = Microsoft.Maui.Controls.View;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// A Renderer for the FreeText annotation.
    /// </summary>
    internal class FreeTextAnnotationView : FreeTextView, IAnnotationView
    {
        #region Fields

        /// <summary>
        /// The same object as Annotation, held with its concrete type so the editing and resizing
        /// code can read and write its bounds, text and flags.
        /// </summary>
        private FreeTextAnnotation freeText;

        /// <summary>
        /// Label built at construction from the annotation's text; it is placed in the frame unless
        /// the view starts in edit mode.
        /// </summary>
        private Label? freeTextLabel;

        /// <summary>
        /// Outer container carrying the annotation's border colour, border width, opacity and
        /// rotation; its content is the frame.
        /// </summary>
        private Border? border;

        /// <summary>
        /// Inner container painted with the annotation's fill colour; its content is swapped
        /// between the editor and a label.
        /// </summary>
        private Border? frame;

        /// <summary>
        /// Supplies the per-page bounds used to clip text bounds to the page; may be null, in which
        /// case page bounds fall back to Rect.Zero.
        /// </summary>
        private ViewportManager? viewportManager;

        private AnnotationSettings? annotationSettings;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets annotation associated with this view.
        /// </summary>
        public Annotation? Annotation { get; set; }

        #endregion

        #region Override Properties

        /// <inheritdoc />
        internal override Microsoft.Maui.Graphics.Color SelectorColor
        {
            get
            {
                // Without settings the selector is transparent; otherwise editable annotations get
                // Selector.Color and locked ones Selector.LockedColor.
                if (annotationSettings == null)
                    return Microsoft.Maui.Graphics.Colors.Transparent;
                return annotationSettings.CanEdit(this.Annotation) ? annotationSettings.Selector.Color : annotationSettings.Selector.LockedColor;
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
        internal override int OriginalZIndex
        {
            get
            {
                return this.Annotation.ZOrder;
            }
        }

        /// <inheritdoc/>
        internal override float OriginalScale => (float)AnnotationConstants.ZoomFactor;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FreeTextAnnotationView" /> class.
        /// </summary>
        /// <param name="freeTextAnnotation">FreeText annotation of this view.</param>
        /// <param name="annotationSettings">AnnotationSettings associated with this view.</param>
        /// <param name="manager"> Instance of viewPortManager. </param>
        internal FreeTextAnnotationView(FreeTextAnnotation freeTextAnnotation, AnnotationSettings annotationSettings, ViewportManager manager)
        {
            // Anchoring at the top-left corner makes scaling and rotation of this view pivot there
            // rather than at its centre.
            this.AnchorX = 0;
            this.AnchorY = 0;
            this.viewportManager = manager;
            this.freeText = freeTextAnnotation;
            // Annotation must be assigned before SetAutomationId, which reads its type name.
            this.Annotation = freeTextAnnotation;
            this.SetAutomationId();
            this.annotationSettings = annotationSettings;

            // Built last, after Annotation and the settings are in place, since border and label
            // creation read the annotation.
            this.CreateFreeTextAnnotation();
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Creates the editor for free text annotation.
        /// </summary>
        private void CreateFreeTextAnnotation()
        {
            // Only a FreeTextAnnotation gets content; any other annotation leaves the view empty.
            if (this.Annotation is not FreeTextAnnotation freeTextAnnotation)
                return;
            // The font family is fixed to Helvetica here and in the editor, so the label and
            // editor render alike.
            this.freeTextLabel = this.GetLabel(freeTextAnnotation.Text, freeTextAnnotation.FontSize * AnnotationConstants.PageSizeMultiplier, "Helvetica", this.Annotation.Color);
            this.InitializeBorder(freeTextAnnotation);
            this.InitializeFrame();
            // A newly added annotation that has not yet been turned into a label opens straight
            // into an editor; every other one shows the label, laid out for rotation where needed.
            if (freeTextAnnotation.IsNewlyAdded && !freeTextAnnotation.IsChangedToLabel)
            {
                this.CreateEditorForEditMode();
            }
            else
            {
                this.AddRotatedFreeTextAnnotation(freeTextAnnotation);
            }
        }

        #endregion

        #region Internal Method

        /// <summary>
        /// Converts the Font in to Label.
        /// </summary>
        /// <param name="text">The String Which Need to be converted to Label.</param>
        /// <param name="fontSize">The font size for the Label that Need to be created.</param>
        /// <param name="fontFamily">The font family.</param>
        /// <param name="textColor">The Text Color for the Label.</param>
        /// <returns> Label Which is converted from string. </returns>
        internal Label GetLabel(string text, double fontSize, string fontFamily, Color textColor)
        {
            // The zoom factor is AnnotationConstants.ZoomFactor when it exceeds 1 and otherwise 1,
            // so sizes never go below their page-multiplied size: ZoomFactor 2 doubles them, 0.5
            // leaves them unchanged. The same clamp is repeated in the methods below.
            double zoomFactor = 1;
            if (this.OriginalScale > 1)
            {
                zoomFactor = AnnotationConstants.ZoomFactor;
            }
            else
            {
                zoomFactor = 1;
            }

            FreeTextAnnotation? annotation = null;
            // When the view's annotation is a FreeTextAnnotation its own FontSize is used and the
            // fontSize argument is ignored; the argument counts only for other annotations. With
            // FontSize 12 and ZoomFactor 2 the label gets 12 × PageSizeMultiplier × 2.
            if (this is FreeTextAnnotationView freeTextView && freeTextView.Annotation is FreeTextAnnotation freeTextView1)
            {
                annotation = freeTextView1;
            }

            return new Label
            {
                Text = text,
                TextColor = textColor,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = annotation != null ? annotation.FontSize * AnnotationConstants.PageSizeMultiplier * zoomFactor : fontSize * zoomFactor,
                FontFamily = fontFamily,
                VerticalTextAlignment = TextAlignment.Start
            };
        }
        #endregion
        #region Edit Free Text

        /// <summary>
        /// Initializes the border.
        /// </summary>
        /// <param name="freeTextAnnotation">The Free Text Annotation.</param>
        private void InitializeBorder(FreeTextAnnotation freeTextAnnotation)
        {
            double zoomFactor = 1;
            if (this.OriginalScale > 1)
            {
                zoomFactor = AnnotationConstants.ZoomFactor;
            }
            else
            {
                zoomFactor = 1;
            }

            // The margin is the selection border margin minus the selection border thickness,
            // scaled by the zoom factor and applied equally on all four sides.
            Thickness padding = (Thickness)((AnnotationConstants.SelectionBorderMargin - AnnotationConstants.SelectionBorderThickness) * zoomFactor);
            // The border carries the rotation, so rotating it turns the frame and text with it;
            // its stroke width is converted from page units the same way as the font size.
            this.border = new Border
            {
                Padding = 0,
                Stroke = freeTextAnnotation.BorderColor,
                Opacity = this.Annotation.Opacity,
                StrokeThickness = freeTextAnnotation.BorderWidth * AnnotationConstants.PageSizeMultiplier * zoomFactor,
                Margin = padding,
                Rotation = freeTextAnnotation.FreeTextRotation,
            };
        }

        /// <summary>
        /// Create new frame instance.
        /// </summary>
        /// <returns>Retuns Border.</returns>
        private Border GetNewFrame()
        {
            // Stroke and background both use the fill colour so the frame's edge blends into its
            // fill; the zero-radius rounded rectangle gives square corners.
            return new Border()
            {
                Stroke = this.Annotation.FillColor,
                BackgroundColor = this.Annotation.FillColor,
                HorizontalOptions = LayoutOptions.Fill,
                StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle()
                {
                    CornerRadius = new CornerRadius(0),
                },
                Padding = 0,
            };
        }

        /// <summary>
        /// Initializes the frame.
        /// </summary>
        private void InitializeFrame()
        {
            this.frame = this.GetNewFrame();
        }

        /// <summary>
        /// Adds the rotated free text annotation.
        /// </summary>
        /// <param name="freeTextAnnotation">FreeText annotation of this view.</param>
        private void AddRotatedFreeTextAnnotation(FreeTextAnnotation freeTextAnnotation)
        {
            if (this.border != null && this.frame != null)
            {
                // Nests label in frame in border, the same layering the editor path builds.
                this.border.Content = this.frame;
                this.frame.Content = this.freeTextLabel;
                // At 90 or 270 degrees the border is laid out with width and height swapped and
                // offset so its centre matches the centre of the unrotated bounding box. Any other
                // angle adds the border with default layout and relies only on its Rotation.
                if (freeTextAnnotation.FreeTextRotation == 90 || freeTextAnnotation.FreeTextRotation == 270)
                {
                    double xValue = 0;
                    double yValue = 0;
                    double borderWidth = 0;
                    double borderHeight = 0;
                    // For a 100×40 box, xValue is 30 and yValue −30, and the border is 40 wide and
                    // 100 high, so its centre lands at (50, 20), the centre of the original box; a
                    // 40×100 box gives the mirrored offsets.
                    if (freeTextAnnotation.BoundingBox.Width > freeTextAnnotation.BoundingBox.Height)
                    {
                        xValue = (freeTextAnnotation.BoundingBox.Width - freeTextAnnotation.BoundingBox.Height) / 2f;
                        yValue = -(freeTextAnnotation.BoundingBox.Width - freeTextAnnotation.BoundingBox.Height) / 2f;
                    }
                    else
                    {
                        xValue = -(freeTextAnnotation.BoundingBox.Height - freeTextAnnotation.BoundingBox.Width) / 2f;
                        yValue = (freeTextAnnotation.BoundingBox.Height - freeTextAnnotation.BoundingBox.Width) / 2f;
                    }

                    if (freeTextAnnotation.FreeTextRotation == 90 || freeTextAnnotation.FreeTextRotation == 270)
                    {
                        // padding is negative, so subtracting twice it enlarges each side length
                        // by twice SelectionBorderMargin, leaving room for the selection border.
                        double padding = -AnnotationConstants.SelectionBorderMargin;
                        borderWidth = freeTextAnnotation.BoundingBox.Width * AnnotationConstants.PageSizeMultiplier - 2 * padding;
                        borderHeight = freeTextAnnotation.BoundingBox.Height * AnnotationConstants.PageSizeMultiplier - 2 * padding;

                        this.Children.Add(this.border);
                        // Offsets are converted to view units; borderHeight is passed as the width
                        // and borderWidth as the height, which swaps them for the rotated text.
                        AbsoluteLayout.SetLayoutBounds(this.border, new Rect(xValue * AnnotationConstants.PageSizeMultiplier, yValue * AnnotationConstants.PageSizeMultiplier, borderHeight, borderWidth));
                    }
                }
                else
                {
                    this.Children.Add(this.border);
                }
            }
        }

        /// <summary>
        /// Called when freeText editor has been completed.
        /// </summary>
        /// <param name="sender"> Object for sender .</param>
        /// <param name="e"> Instance for EventArgs .</param>
        private void FreeTextEditor_Completed(object sender, EventArgs e)
        {
            // The container leaves editing mode only when it reports an active free text, and that
            // reference is then cleared.
            if (this.Parent is AnnotationContainerExt parent)
            {
                if (parent.ActiveFreeText != null)
                {
                    parent.DisableEditingMode(this);
                    parent.ActiveFreeText = null;
                }
            }

            // Proceeds only while the frame still holds an editor, so once the frame holds a label
            // a later call changes nothing.
            if (this.border != null && this.freeText != null && this.border.Content is Border frame && frame.Content is Editor editor)
            {
                // Marking the annotation as changed to a label stops a rebuilt view from reopening
                // the editor (see CreateFreeTextAnnotation); it is also flagged for auto resize.
                this.freeText.IsChangedToLabel = true;
                this.freeText.IsAutoResizeRequired = true;
                this.freeText.SetText(editor.Text);
                double zoomFactor = 1;
                if (this.OriginalScale > 1)
                {
                    zoomFactor = AnnotationConstants.ZoomFactor;
                }
                else
                {
                    zoomFactor = 1;
                }

                // The editor's font size is divided back by the zoom factor, although for a free
                // text view GetLabel takes the size from the annotation's FontSize instead.
                Label label = this.GetLabel(editor.Text, editor.FontSize / zoomFactor, editor.FontFamily, editor.TextColor);
                // The existing frame is reused, so it keeps its fill colour and receives the label
                // as its new content.
                Border editFrame = this.CreateFrameForLabel(label, frame);
                this.border.Padding = 0;
                this.border.Content = editFrame;
                // Unsubscribing keeps this handler from running again for the same editor.
                editor.Completed -= this.FreeTextEditor_Completed;
            }
        }

        /// <summary>
        /// Sets the bounds without triggering PropertyChanged.
        /// </summary>
        /// <param name="bounds">The bounds to set.</param>
        internal void SetBoundsSilently(Rect bounds)
        {
            this.Annotation.SetBounds(bounds);
        }

        /// <summary>
        /// Gets the constraint text bounds.
        /// </summary>
        /// <param name="textView">The text view.</param>
        /// <returns>Retruns Rect.</returns>
        internal Rect GetConstraintTextBounds(View textView)
        {
            // Measures the text first, then clips the result to the page in page units.
            Rect textBounds = this.GetBoundsForAutoResize(textView);
            // PageNumber is one-based, hence the −1 index into the page bounds list.
            Rect pageBounds = this.viewportManager?.PagesBoundsInfo?[this.freeText.PageNumber - 1] ?? Rect.Zero;
            // Page bounds are in view units; dividing by PageSizeMultiplier brings them into the
            // annotation's page units.
            double width = pageBounds.Width / AnnotationConstants.PageSizeMultiplier;
            double height = pageBounds.Height / AnnotationConstants.PageSizeMultiplier;
            Rect constraintsBounds = textBounds;
            // Only the far edges are clipped: on a page 800 high, bounds at Y 780 with height 40
            // have Bottom 820, so the height drops by 20 to 20. The left and top edges never move.
            if (constraintsBounds.Bottom > height)
                constraintsBounds.Height -= constraintsBounds.Bottom - height;
            if (constraintsBounds.Right > width)
                constraintsBounds.Width -= constraintsBounds.Right - width;
            return constraintsBounds;
        }

        /// <summary>
        /// Create frame for label.
        /// </summary>
        /// <param name="label">Label value.</param>
        /// <param name="frame">Frame value.</param>
        /// <returns>Retruns Border.</returns>
        private Border CreateFrameForLabel(Label label, Border frame)
        {
            // Resets the frame's shape, padding, layout and stroke to match what GetNewFrame
            // produces, replacing the editor's negative padding.
            frame.Content = label;
            frame.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle()
            {
                CornerRadius = new CornerRadius(0),
            };

            frame.Padding = 0;
            frame.HorizontalOptions = LayoutOptions.Fill;
            frame.Stroke = frame.BackgroundColor;
            return frame;
        }

        /// <summary>
        /// Resize the text when it exceeds bounds while pinch zooming.
        /// </summary>
        /// <param name="pageBounds">Page Bounds.</param>
        /// <param name="textBounds">TextBounds.</param>
        internal void AutoResizeFreeText(Rect pageBounds, Rect textBounds)
        {
            // Same clipping as GetConstraintTextBounds, but the caller supplies both the page and
            // text bounds, and the result is stored directly on the annotation.
            double width = pageBounds.Width / AnnotationConstants.PageSizeMultiplier;
            double height = pageBounds.Height / AnnotationConstants.PageSizeMultiplier;
            Rect bounds = textBounds;
            if (bounds.Bottom > height)
                bounds.Height -= bounds.Bottom - height;

            if (bounds.Right > width)
                bounds.Width -= bounds.Right - width;
            this.freeText.Bounds = bounds;
            this.freeText.IsChangedToLabel = true;
        }

        /// <summary>
        /// Gets the bounds for auto resize.
        /// </summary>
        /// <param name="editor">The editor.</param>
        /// <returns>Retruns Rect.</returns>
        internal Rect GetBoundsForAutoResize(View editor)
        {

            // Without a border the content was never built, and Rect.Zero is returned.
            if (this.border != null)
            {
                double zoomFactor = 1;
                if (this.OriginalScale > 1)
                {
                    zoomFactor = AnnotationConstants.ZoomFactor;
                }
                else
                {
                    zoomFactor = 1;
                }

                Rect calculatedBounds = new Rect();
                Size measuredSize = new Size();
                double height = 0;
                double width = 0;
                // Only a Label is measured; for any other view the measured height and width stay
                // 0, so the height comes from the padding alone or the 28 minimum.
                if (editor is Label label)
                {
                    if (this is FreeTextAnnotationView freeTextView && freeTextView.Annotation is FreeTextAnnotation freeTextView1)
                    {

                        // The label is measured at the annotation's page-unit font size,
                        // constrained to the annotation's width with unbounded height. Its font
                        // size is then scaled back up to the page-multiplied, zoomed size it is
                        // shown at.
                        label.FontSize = freeTextView1.FontSize;
                        measuredSize = label.Measure(freeTextView1.Bounds.Width, double.PositiveInfinity);
                        label.FontSize = label.FontSize * (AnnotationConstants.PageSizeMultiplier * zoomFactor);
                        height = measuredSize.Height;
                        width = measuredSize.Width;
                    }
                }

                double constantValue = height;
                double actualTextWidth = width;
                double resizeFactor = 1;
                // Text measured wider than the bounds scales the height by the width ratio: a
                // measured width of 150 against a bounds width of 100 gives a factor of 1.5.
                if (actualTextWidth > this.freeText.Bounds.Width)
                {
                    resizeFactor = actualTextWidth / this.freeText.Bounds.Width;
                }

                double padding = AnnotationConstants.SelectionBorderMargin * zoomFactor;
                calculatedBounds.Width = this.freeText.Bounds.Width;
                // Width and position keep the annotation's current values; only the height
                // changes, set to (measured height + padding) × factor with a floor of 28. With
                // height 20, padding p and factor 1.5 the result is (20 + p) × 1.5, unless that
                // falls below 28.
                calculatedBounds.Height = (constantValue + padding) * resizeFactor > 28 ? (constantValue + padding) * resizeFactor : 28;
                calculatedBounds.X = this.freeText.Bounds.X;
                calculatedBounds.Y = this.freeText.Bounds.Y;
                return calculatedBounds;
            }
            else
                return Rect.Zero;
        }

        /// <summary>
        /// Creates the editor for edit mode.
        /// </summary>
        private void CreateEditorForEditMode()
        {
            // Needs the border and frame made by InitializeBorder and InitializeFrame, which the
            // constructor runs first.
            if (this.Annotation is FreeTextAnnotation annotation && this.border != null && this.frame != null)
            {
                double zoomFactor = 1;
                if (this.OriginalScale > 1)
                {
                    zoomFactor = AnnotationConstants.ZoomFactor;
                }
                else
                {
                    zoomFactor = 1;
                }

                CustomizedEditor editor = new CustomizedEditor();
                this.frame.Padding = new Thickness(-3, -3, -1, -4);
                editor.Text = annotation.Text;
                editor.TextColor = this.Annotation.Color;
                editor.HorizontalOptions = LayoutOptions.Fill;
                editor.VerticalOptions = LayoutOptions.Fill;
                // The editor's font is sized like the label's, so switching between editor and
                // label keeps the text the same size.
                editor.FontSize = annotation.FontSize * AnnotationConstants.PageSizeMultiplier * zoomFactor;
                editor.FontFamily = "Helvetica";
                // AutoSize on text changes lets the editor grow as text is typed.
                editor.AutoSize = EditorAutoSizeOption.TextChanges;
                // ParentChanged re-requests focus once the editor is attached; Completed turns the
                // editor back into a label.
                editor.ParentChanged += this.FreeTextEditor_ParentChanged;
                editor.Completed += this.FreeTextEditor_Completed;
                this.frame.Stroke = annotation.FillColor;
                editor.Background = annotation.FillColor;
                this.frame.Content = editor;
                this.border.Content = this.frame;
                this.Children.Add(this.border);
                // Focus is requested at once; if the editor is not attached yet, the ParentChanged
                // handler tries again.
                editor.Focus();
            }
        }

        /// <summary>
        /// Called When FreeText parent has Changed.
        /// </summary>
        /// <param name="sender"> Object for sender .</param>
        /// <param name="e"> Instance for EventArgs .</param>
        private async void FreeTextEditor_ParentChanged(object? sender, EventArgs e)
        {
            // The short delay lets the editor finish attaching; the parent check skips focusing if
            // it was removed in the meantime.
            await Task.Delay(30);
            Editor? editor = sender as Editor;
            if (editor != null && editor.Parent != null)
            {
                editor.Focus();
            }
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Set automation id while creating free text annotation view.
        /// </summary>
        public void SetAutomationId()
        {
            // Sets an id only when none exists: the annotation's full type name with the namespace
            // prefix removed, such as FreeTextAnnotation.
            if (string.IsNullOrEmpty(this.AutomationId))
                this.AutomationId = this.Annotation.GetType().ToString().Replace("Syncfusion.Maui.PdfViewer.", string.Empty);
        }
        #endregion
    }
}
