/*
 * Holds the annotation and form field views of one PDF page and builds them from their models,
 * scaling page coordinates by AnnotationConstants.PageSizeMultiplier. When zoomed in, views are
 * laid out at zoomed size and then scaled down by 1/zoom. Property changes come in through
 * UpdateAnnotationView, which either patches the matching child view in place or recomputes its
 * layout rectangle through UpdateAnnotationBounds. Changing the annotation mode swaps in an ink or
 * shape drawing canvas; its completion events feed the finished annotation back into
 * AddAnnotation, and the canvas index decides where new views are inserted. Tap, double-tap and
 * pointer events drive inline free text editing, combo box and list box fields, sticky note hover
 * callbacks and the parent PdfPageView. Several child-list changes are posted through
 * DispatcherUtils.Dispatch, and Unload drops settings, the viewport manager, event handlers and
 * all children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.Maui.Core.Annotations;
using Syncfusion.Maui.Core.Internals;
using Microsoft.Maui;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Graphics.Internals;
using PointerEventArgs = Syncfusion.Maui.Core.Internals.PointerEventArgs;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents annotation container.
    /// </summary>
    internal class AnnotationContainerExt : AnnotationContainer, ILongPressGestureListener, IDoubleTapGestureListener
    {
        #region Fields

        /// <summary>
        /// Current annotation mode of this page. SetAnnotationMode compares against it, so setting
        /// the same mode twice does nothing. OnTapToSelect, OnTouch, ResetInkCanvas and the form
        /// field tap path also read it.
        /// </summary>
        private AnnotationMode annotationMode;

        /// <summary>
        /// Backing value for PageLayoutMode. Code in this class only stores and returns it.
        /// </summary>
        private PageLayoutMode pageLayoutMode;

        /// <summary>
        /// Indicates whether a sticky note is hovered.
        /// </summary>
        private bool stickyNoteHovered;

        /// <summary>
        /// True between a Pressed pointer action and the next Released or Cancelled action. The
        /// hover handler checks it so that no sticky note pointer-entered callback fires while a
        /// press is in progress.
        /// </summary>
        private bool isPressed;

        /// <summary>
        /// The point on which the long press happens stores here.
        /// </summary>
        private Point longPressedPoint = Point.Zero;

        /// <summary>
        /// Canvas of ink, ink signature and shapes.
        /// </summary>
        private AnnotationCanvas? annotationCanvas;

        /// <summary>
        /// Manage active free text.
        /// </summary>
        internal InteractiveGraphicsView? ActiveFreeText = null!;

        #endregion

        #region Internal Properties

        /// <summary>
        /// Gets the manager class to interact with viewport.
        /// </summary>
        private ViewportManager? viewportManager;

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationContainerExt"/> class.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="settings">The settings.</param>
        internal AnnotationContainerExt(int pageNumber, AnnotationSettings settings)
        {
            // The page number is written onto annotations that finish drawing on this page's
            // canvas. Settings stays set until Unload clears it, so every member that reads it
            // either checks for null or runs only on a container that has not been unloaded.
            PageNumber = pageNumber;
            Settings = settings;
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Gets or sets the page number.
        /// </summary>
        internal int PageNumber { get; set; }

        /// <summary>
        /// Gets a value indicating whether any gesture operation is currently being processed.
        /// </summary>
        internal override bool IsZooming
        {
            get
            {
                // Zoom state belongs to the hosting page view. A container that is not parented by
                // a PdfPageView reports that no zoom is in progress.
                PdfPageView? parentPageView = Parent as PdfPageView;
                if (parentPageView != null)
                {
                    return parentPageView.IsZoomStarted;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the size multiplier for the annotation.
        /// </summary>
        internal override double PageSizeMultiplier => AnnotationConstants.PageSizeMultiplier;

        /// <summary>
        /// Gets a value indicating whether the selected annotation view can be moved.
        /// </summary>
        internal override bool CanMoveSelectedAnnotation
        {
            get
            {
                // With no selected annotation view (or a view without an annotation, or no
                // settings), the result is true and the base container decides on its own.
                IAnnotationView? annotationView = this.SelectedAnnotationView as IAnnotationView;
                if (annotationView != null && annotationView.Annotation != null && this.Settings != null)
                {
                    var annotation = annotationView.Annotation;
                    // Text markup annotations are tied to the text they cover, so they can never
                    // be dragged, whatever the settings say.
                    if (annotation is HighlightAnnotation || annotation is StrikeOutAnnotation || annotation is UnderlineAnnotation || annotation is SquigglyAnnotation)
                        return false;
                    else if (this.Settings.CanEdit(annotation))
                    {
                        // A signature placed inside a signature form field can move only while
                        // that field is not read-only. The edit permission has already been
                        // checked by the enclosing condition.
                        if (annotation is InkAnnotation inkAnnotation && inkAnnotation.IsSignature && inkAnnotation.IsFormFieldSignature)
                        {
                            return !inkAnnotation.IsOnReadOnlySignatureField;
                        }
                        else if (annotation is StampAnnotation stampAnnotation && stampAnnotation.IsSignature && stampAnnotation.IsFormFieldSignature)
                        {
                            return !stampAnnotation.IsOnReadOnlySignatureField;
                        }
                        else
                            return this.Settings.CanEdit(annotation);
                    }
                    else
                    {
                        return false;
                    }
                }
                else return true;
            }
        }

        /// <summary>
        /// Determines whether the selected annotation view can be resized or not.
        /// </summary>
        /// <value>Returns <see cref="bool"/>.</value>
        internal override bool CanResizeSelectedAnnotation
        {
            get
            {
                // Sticky notes keep a fixed icon size and are never resizable. Every other
                // annotation, and the case with no selection, allows resizing.
                IAnnotationView? annotationView = this.SelectedAnnotationView as IAnnotationView;
                if (annotationView != null && annotationView.Annotation != null)
                {
                    var annotation = annotationView.Annotation;
                    if (annotation is StickyNoteAnnotation)
                        return false;
                    else
                        return true;
                }
                else return true;
            }
        }

        /// <summary>
        /// Gets the zoom factor.
        /// </summary>
        internal override float ZoomFactor
        {
            get
            {
                // One shared zoom constant is used across the layout math in this class. It is
                // narrowed to float here, while other code reads AnnotationConstants.ZoomFactor
                // directly as a double.
                return (float)AnnotationConstants.ZoomFactor;
            }
        }

        /// <summary>
        /// Gets the maximum size of the annotation.
        /// </summary>
        internal override Size AnnotationMaxSize
        {
            get
            {
                return AnnotationConstants.DefaultMaximumSize;
            }
        }

        /// <summary>
        /// Gets the minimum size of the annotation.
        /// </summary>
        internal override Size AnnotationMinimumSize
        {
            get
            {
                // The minimum resize size comes from the settings group for the selected
                // annotation's type. Any type without a group here, or no selection, gets
                // AnnotationConstants.DefaultMinimumSize.
                IAnnotationView? annotationView = this.SelectedAnnotationView as IAnnotationView;
                if (annotationView != null && annotationView.Annotation != null && this.Settings != null)
                {
                    var annotation = annotationView.Annotation;
                    if (annotation is SquareAnnotation)
                        return this.Settings.Square.MinimumSize;
                    else if (annotation is LineAnnotation lineAnnotation)
                    {
                        // Lines and arrows share the LineAnnotation model and differ only in
                        // LineEndingStyle: no ending means the Line settings, any ending means the
                        // Arrow settings. AddAnnotation uses the same test to choose the
                        // ShapeType.
                        if (lineAnnotation.LineEndingStyle == LineEndingStyle.None)
                            return this.Settings.Line.MinimumSize;
                        else
                            return this.Settings.Arrow.MinimumSize;
                    }
                    else if (annotation is CircleAnnotation)
                        return this.Settings.Circle.MinimumSize;
                    else if (annotation is InkAnnotation)
                        return this.Settings.Ink.MinimumSize;
                    else if (annotation is StampAnnotation)
                        return this.Settings.Stamp.MinimumSize;
                }

                // Reached for polylines, polygons, free text, sticky notes, text markups, or when
                // nothing is selected.
                return AnnotationConstants.DefaultMinimumSize;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the annotation has one mouse button pressed or down.
        /// </summary>
        internal override bool IsStylusMode
        {
            get
            {
                // When Settings is null the lifted comparison is false, so an unloaded container
                // never reports stylus mode.
                return this.Settings?.Ink.TouchScreenInputMode == TouchScreenInputMode.Stylus;
            }
        }

        /// <summary>
        /// Gets the aspect ratio of selected stamps and signatures.
        /// </summary>
        internal override float SelectedAnnotationAspectRatio
        {
            get
            {
                // Only stamps and ink signatures keep a stored aspect ratio, which the base
                // container can use while resizing. AddAnnotation and the empty-bounds signature
                // path set that ratio from the annotation's width divided by its height.
                IAnnotationView? annotationView = this.SelectedAnnotationView as IAnnotationView;
                if (annotationView != null && annotationView.Annotation != null && this.Settings != null)
                {
                    var annotation = annotationView.Annotation;
                    if (annotation is StampAnnotation stamp)
                        return stamp.AspectRatio;
                    else if (annotation is InkAnnotation ink && ink.IsSignature)
                        return ink.AspectRatio;
                }

                // A ratio of 1 is returned for every other annotation and when nothing is
                // selected.
                return 1.0f;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the PageLayoutMode.
        /// </summary>
        internal PageLayoutMode PageLayoutMode
        {
            get
            {
                return this.pageLayoutMode;
            }

            set
            {
                // Stores the new value. Assigning the value already held leaves it unchanged.
                this.pageLayoutMode = (this.pageLayoutMode != value) ? value : this.pageLayoutMode;
            }
        }

        /// <summary>
        /// Gets or sets the value whether hyperlink click is handled by annotations.
        /// </summary>
        internal bool IsHyperlinkClickHandled { get; private set; }

        /// <summary>
        /// Gets the settings.
        /// </summary>
        internal AnnotationSettings? Settings
        {
            get;
            private set;
        }

        #endregion

        #region Internal Events

        /// <summary>
        /// Occurs when a touch interaction has been made over the annotation container.
        /// </summary>
        internal event EventHandler<TapEventArgs>? Tapped;

        /// <summary>
        /// Occurs when a touch interaction has been made over the annotation container.
        /// </summary>
        internal event EventHandler<TapEventArgs>? OnTapToAddSignature;

        /// <summary>
        /// Occurs when the PointerEvent has been occurs.
        /// </summary>
        internal event EventHandler<PointerEventArgs>? Touched;

        #endregion

        #region Internal Methods

        /// <summary>
        /// The viewport manager is needed to build FreeTextAnnotationView instances. Until this is
        /// called, or after Unload clears it, AddAnnotation creates no view for free text
        /// annotations.
        /// </summary>
        internal void AssignViewportManager(ViewportManager manager)
        {
            viewportManager = manager;
        }

        /// <summary>
        /// Converts the given field widget into a corresponding form item view based on its type and adds it to the container.
        /// </summary>
        /// <param name="fieldItem">The widget representing the form field item to be added. This can include different types such as text box, combo box, or checkbox.</param>
        private FormWidgetView? GetFormWidgetView(Widget fieldItem)
        {
            // Picks the widget view class from the field type of the widget. A field type not
            // listed here produces null, and AddFormWidget then adds nothing.
            FormWidgetView? formItemView = null;
            // Check the type of the field and create an appropriate form item view.
            if (fieldItem.Field is TextFormField)
            {
                formItemView = new TextBoxWidgetView(fieldItem);
            }
            else if (fieldItem.Field is ComboBoxFormField)
            {
                formItemView = new ComboBoxWidgetView(fieldItem);
            }
            else if (fieldItem.Field is RadioButtonFormField)
            {
                // A radio button field gets a view only when the widget itself is a
                // RadioButtonWidget, because that view's constructor takes the concrete widget
                // type.
                RadioButtonWidget? radioButtonItem = fieldItem as RadioButtonWidget;
                if (radioButtonItem != null)
                    formItemView = new RadioButtonWidgetView(radioButtonItem);
            }
            else if (fieldItem.Field is CheckboxFormField)
            {
                formItemView = new CheckboxWidgetView(fieldItem);
            }
            else if (fieldItem.Field is ListBoxFormField)
            {
                formItemView = new ListBoxWidgetView(fieldItem);
            }
            else if (fieldItem.Field is SignatureFormField)
            {
                formItemView = new SignatureWidgetView(fieldItem);
            }
            else if (fieldItem.Field is ButtonFormField)
            {
                formItemView = new ButtonItemView(fieldItem);
            }

            // The view is returned without being added. AddFormWidget positions it and adds it to
            // the children.
            return formItemView;
        }

        /// <summary>
        /// Creates a ComboBox list view and adds it to the current container.
        /// </summary>
        /// <param name="comboBoxWidgetView">comboBoxWidgetView.</param>
        /// <param name="uiBounds">uiBounds.</param>
        /// <returns>Returns <see cref="ComboBoxListView"/>.</returns>
        private ComboBoxListView AddComboBoxListView(ComboBoxWidgetView comboBoxWidgetView, Rect uiBounds)
        {
            // The list view is created and positioned but not added. The caller inserts it after
            // the combo box view so that it sits above it in child order.
            ComboBoxListView comboBoxListView = new ComboBoxListView(comboBoxWidgetView);
            Rect comboboxListViewBounds = GetComboBoxListViewBounds(comboBoxWidgetView.Widget.Field, uiBounds);
            AbsoluteLayout.SetLayoutBounds(comboBoxListView, comboboxListViewBounds);
            return comboBoxListView;
        }

        private float GetComboBoxListViewHeight(ComboBoxFormField comboBoxField)
        {
            // Each item is given 25 units of height. For example, 3 items give 75, and 40 items
            // give 1000 before the cap below is applied.
            float comboBoxListViewHeight = comboBoxField.Items.Count() * 25;

            // Long item lists are capped at FormConstants.MaxComboBoxListViewHeight so the
            // drop-down does not grow without limit.
            if (comboBoxListViewHeight > FormConstants.MaxComboBoxListViewHeight)
            {
                comboBoxListViewHeight = (float)FormConstants.MaxComboBoxListViewHeight;
            }

            return comboBoxListViewHeight;
        }

        private Rect GetComboBoxListViewBounds(FormField field, Rect uiBounds)
        {
            Rect comboBoxListViewBounds = Rect.Zero;
            // Only combo box fields have a drop-down. Any other field type gets Rect.Zero, which
            // contains no tap point, so the reset helpers treat it as never hit.
            if (field is ComboBoxFormField comboBoxField)
            {
                float comboBoxListViewHeight = GetComboBoxListViewHeight(comboBoxField);
                // By default the drop-down opens directly below the field, with the same X
                // position and width.
                comboBoxListViewBounds = new Rect(uiBounds.X, uiBounds.Y + uiBounds.Height, uiBounds.Width, comboBoxListViewHeight);
                if (this.Parent is PdfPageView pageView)
                {
                    // If the space between the field's bottom edge and the page view's bottom is
                    // smaller than the minimum list height, and the list is at least that tall,
                    // the list is flipped above the field. Example: field Y=900, height 30, list
                    // height 75, page height 950: the space below is 20; if that is under the
                    // minimum, the list is placed at Y=825.
                    if ((pageView.Height - (uiBounds.Y + uiBounds.Height)) < FormConstants.MiniComboBoxListViewHeight && comboBoxListViewHeight >= FormConstants.MiniComboBoxListViewHeight)
                    {
                        comboBoxListViewBounds = new Rect(uiBounds.X, uiBounds.Y - comboBoxListViewHeight, uiBounds.Width, comboBoxListViewHeight);
                    }
                }
            }
            return comboBoxListViewBounds;
        }

        internal void AddFormWidget(Widget fieldWidget)
        {
            // Adds one form field widget to the page as a positioned view, together with a
            // drop-down list view for combo boxes.
            var formItemView = this.GetFormWidgetView(fieldWidget);
            if (formItemView != null)
            {
                // A widget already shown by a FormWidgetView child is skipped, so repeated calls
                // for the same widget do not stack views on top of each other.
                if (this.Children.OfType<FormWidgetView>().Any(child => child.Widget == formItemView.Widget))
                    return;
                // Widget bounds are in page units and are scaled into view units. Example: with a
                // multiplier of 2, bounds (10,20,100,30) become (20,40,200,60).
                var scale = AnnotationConstants.PageSizeMultiplier;
                var left = fieldWidget.Bounds.X * scale;
                var top = fieldWidget.Bounds.Y * scale;
                var width = fieldWidget.Bounds.Width * scale;
                var height = fieldWidget.Bounds.Height * scale;
                var uiBounds = new Rect(left, top, width, height);
                if (formItemView != null)
                {
                    // The child list changes are posted through DispatcherUtils.Dispatch. The
                    // combo box list view is added after its field view, so it comes later in the
                    // children and draws above it.
                    DispatcherUtils.Dispatch(this, () =>
                    {
                        this.Children.Add(formItemView);
                        AbsoluteLayout.SetLayoutBounds(formItemView, uiBounds);
                        if (formItemView is ComboBoxWidgetView comboBoxWidgetView)
                        {
                            ComboBoxListView comboBoxListView = this.AddComboBoxListView(comboBoxWidgetView, uiBounds);
                            this.Children.Add(comboBoxListView);
                        }
                    });
                }
            }
        }

        internal void AddAnnotation(Annotation? annotation)
        {
            // Create UI element based on annotation type and add as child of canvas.
            InteractiveGraphicsView? annotationView = null;
            // Builds the matching view for the annotation model, computes its layout rectangle
            // from the bounding box, and inserts it among the children. A null or unsupported
            // annotation leaves annotationView null, and nothing is added.
            if (annotation is SquareAnnotation square)
            {
                annotationView = new SquareAnnotationView(square, this.Settings!);
            }
            else if (annotation is CircleAnnotation circle)
            {
                annotationView = new CircleAnnotationView(circle, this.Settings!);
            }
            else if (annotation is LineAnnotation line)
            {
                // Line and arrow share one model, and the line ending style picks which shape the
                // view draws.
                ShapeType shapeType = line.LineEndingStyle == LineEndingStyle.None ? ShapeType.Line : ShapeType.Arrow;
                annotationView = new LineAnnotationView(line, shapeType, this.Settings!);
            }
            else if (annotation is PolylineAnnotation polylineAnnotation)
            {
                annotationView = new PolylineAnnotationView(polylineAnnotation, this.Settings!);
            }
            else if (annotation is PolygonAnnotation polygonAnnotation)
            {
                annotationView = new PolygonAnnotationView(polygonAnnotation, this.Settings!);
            }
            else if (annotation is InkAnnotation inkAnnotation)
            {
                annotationView = new InkAnnotationView(inkAnnotation, this.Settings!);
            }
            else if (annotation is StampAnnotation stampAnnotation)
            {
                annotationView = new StampAnnotationView(stampAnnotation, this.Settings!);
            }
            else if (annotation is HighlightAnnotation or StrikeOutAnnotation or UnderlineAnnotation or SquigglyAnnotation)
            {
                // All four text markup kinds share TextMarkupAnnotationView and differ only in how
                // it draws them.
                annotationView = new TextMarkupAnnotationView(annotation, this.Settings!);
            }
            else if (annotation is StickyNoteAnnotation stickyNoteAnnotation)
            {
                annotationView = new StickyNoteAnnotationView(stickyNoteAnnotation, this.Settings!);
                // Sticky notes are counter-scaled by the inverse zoom so the icon keeps a constant
                // size on screen.
                annotationView.Scale = 1f / this.ZoomFactor;
            }
            else if (annotation is FreeTextAnnotation freeTextAnnotation)
            {
                // A free text annotation still in inline editing is committed back to a label
                // before a new free text becomes the active one.
                if (this.ActiveFreeText is FreeTextView freeTextView)
                    DisableEditingMode(freeTextView);
                // Without a viewport manager or settings no free text view is built.
                // ActiveFreeText is then set to null on the next line.
                if (viewportManager != null && this.Settings != null)
                    annotationView = new FreeTextAnnotationView(freeTextAnnotation, this.Settings!, viewportManager);
                // The new free text view becomes the one that OnTapToSelect checks for taps
                // outside the editing area.
                this.ActiveFreeText = annotationView;
            }

            // Layout is computed only when a view exists, so annotation types without a view class
            // are silently ignored.
            if (annotationView != null)
            {
                // factor converts page units to view units. The selection margin enlarges the view
                // so the selection border drawn around the annotation fits inside it.
                var factor = AnnotationConstants.PageSizeMultiplier;
                var forSelectionMargin = AnnotationConstants.SelectionBorderMargin;

                if (annotation != null)
                {
                    /// Bounds for rendering from the bounding box of the annotation.
                    Rect origin = (Rect)annotation!.BoundingBox!;
                    // A non-empty bounding box drives the layout. An empty one is handled below,
                    // and there only for signature stamps.
                    if (!origin.IsEmpty)
                    {
                        double left, top, width, height;

                        if (annotation is HighlightAnnotation || annotation is StrikeOutAnnotation || annotation is UnderlineAnnotation || annotation is SquigglyAnnotation)
                        {
                            // The zoom used here is never below 1. At zoom 1 or less the view is
                            // laid out at page size with scale 1; above 1 it is laid out at zoomed
                            // size and scaled back down.
                            double zoomFactor = 1;
                            if (AnnotationConstants.ZoomFactor > 1)
                            {
                                zoomFactor = AnnotationConstants.ZoomFactor;
                            }
                            // The margin shrinks with zoom and is truncated to an int. Example:
                            // margin 10 at zoom 3 gives 3, not 3.33.
                            forSelectionMargin = (int)(forSelectionMargin / zoomFactor);
                            left = origin.X * factor - forSelectionMargin;
                            top = origin.Y * factor - forSelectionMargin;

                            // The view is enlarged by the zoom and then scaled by its inverse. It
                            // keeps its on-screen size but renders at a higher resolution.
                            // Example: X=10, W=100, multiplier 2, margin 10, zoom 2: margin 5,
                            // left 15, width (200+10)*2=420, scale 0.5.
                            if (zoomFactor >= 1 && (annotation is SquigglyAnnotation || annotation is HighlightAnnotation || annotation is UnderlineAnnotation || annotation is StrikeOutAnnotation))
                            {
                                annotationView.Scale = 1 / zoomFactor;
                                width = (origin.Width * factor + 2 * forSelectionMargin) * zoomFactor;
                                height = (origin.Height * factor + 2 * forSelectionMargin) * zoomFactor;
                            }
                            else
                            {
                                width = origin.Width * factor + 2 * forSelectionMargin;
                                height = origin.Height * factor + 2 * forSelectionMargin;
                            }
                        }
                        else
                        {
                            // Same zoom clamp as the markup branch, so the later test on
                            // zoomFactor depends only on the annotation type.
                            double zoomFactor = 1;
                            if (AnnotationConstants.ZoomFactor > 1)
                            {
                                zoomFactor = AnnotationConstants.ZoomFactor;
                            }
                            // scaleAmt is the signed inset applied on every side. Half the border
                            // width is pushed outward and the selection margin pulled outward.
                            // Example: border 4, multiplier 2, margin 10 gives 4/2*2-10=-6, so the
                            // view grows by 6 on each side.
                            double scaleAmt = -forSelectionMargin;
                            if (annotation is InkAnnotation inkAnnotation)
                                scaleAmt = inkAnnotation.BorderWidth / 2.0f * factor - forSelectionMargin;
                            else if (annotation is ShapeAnnotation shapeAnnotation)
                                scaleAmt = shapeAnnotation.BorderWidth / 2.0f * factor - forSelectionMargin;
                            else if (annotation is FreeTextAnnotation freeTextAnnotation)
                                scaleAmt = freeTextAnnotation.BorderWidth / 2.0f * factor - forSelectionMargin;
                            // A negative scaleAmt moves the origin left and up. Continuing the
                            // example, X=10 gives left 10*2-6=14.
                            left = origin.X * factor + scaleAmt;
                            top = origin.Y * factor + scaleAmt;

                            // Ink, shapes and free text are laid out at zoomed size and
                            // counter-scaled. Example: W=100, multiplier 2, scaleAmt -6, zoom 2:
                            // width (200+12)*2=424 at scale 0.5, so 212 on screen.
                            if (zoomFactor >= 1 && (annotation is InkAnnotation || annotation is ShapeAnnotation || annotation is FreeTextAnnotation))
                            {
                                annotationView.Scale = 1 / zoomFactor;
                                width = (origin.Width * factor - 2.0 * scaleAmt) * zoomFactor;
                                height = (origin.Height * factor - 2.0 * scaleAmt) * zoomFactor;
                                // Ink signatures take their aspect ratio from the page-unit
                                // bounding box. This is the ratio SelectedAnnotationAspectRatio
                                // returns while resizing.
                                if (annotation is InkAnnotation ink && ink.IsSignature)
                                {
                                    // Updates the aspect ratio from the bounding box.
                                    ink.SetAspectRatio((float)(origin.Width / origin.Height));
                                }
                            }
                            else
                            {
                                width = origin.Width * factor - 2.0 * scaleAmt;
                                height = origin.Height * factor - 2.0 * scaleAmt;
                                // Stamps and other types not listed above keep scale 1. Stamps
                                // record their bounding box aspect ratio here, for example 200 by
                                // 50 gives 4.
                                if (annotation is StampAnnotation stamp)
                                {
                                    stamp.SetAspectRatio((float)(origin.Width / origin.Height));
                                }
                            }
                        }

                        var uiBounds = new Rect(left, top, width, height);

                        // The child insertion is posted through DispatcherUtils.Dispatch. uiBounds
                        // has already been captured above.
                        DispatcherUtils.Dispatch(this, () =>
                        {
                            // Add below annotation container canvas.
                            if (annotationCanvas != null && this.Children.Contains(annotationCanvas))
                            {
                                // While a drawing canvas is present, the view is inserted at the
                                // canvas's index, which pushes the canvas one step later so it
                                // stays above the annotations. The annotation's ZOrder records
                                // that index.
                                var index = this.Children.IndexOf(annotationCanvas);
                                annotation.ZOrder = index;
                                AddAnnotationView(annotationView, uiBounds, index);
                                ViewUtils.PreserveQualityOnZoom(annotationView, AnnotationConstants.ZoomFactor);
                            }
                            else
                            {
                                // Without a drawing canvas, the annotation's own ZOrder decides
                                // where the view is placed.
                                AddAnnotationView(annotationView, uiBounds, annotation.ZOrder);
                            }
                            // A model that is already flagged as selected gets its selection shown
                            // as soon as its view exists.
                            if (annotation.IsSelected)
                                this.Select(annotationView, true);
                        });
                    }
                    else
                    {
                        // An empty bounding box is only handled for signature stamps. The view is
                        // measured, centred on the stamp's Position, and the bounds are written
                        // back. Any other annotation with empty bounds gets no child view.
                        if (annotation is StampAnnotation stamp && stamp.IsSignature)
                        {
                            DispatcherUtils.Dispatch(this, () =>
                            {
                                var index = this.GetChildIndex(annotation.ZOrder);
                                this.Children.Insert(index, annotationView);
                                // Measuring with unlimited space gives the view's natural size,
                                // which becomes the layout size in view units.
                                Size? measuredSize = annotationView.Measure(double.PositiveInfinity, double.PositiveInfinity);
                                var left = stamp.Position.X * factor;
                                var top = stamp.Position.Y * factor;
                                var width = (measuredSize!.Value.Width);
                                var height = (measuredSize.Value.Height);
                                // The view is centred on the scaled Position. Example: Position X
                                // 150, multiplier 2, measured width 220 gives left 300-110=190.
                                AbsoluteLayout.SetLayoutBounds(annotationView, new Rect(left - width / 2, top - height / 2, width, height));

                                // The measured size, less the selection margin on both sides, is
                                // converted back to page units. Example: 220 minus 20 gives 200,
                                // divided by 2 gives 100.
                                width = (measuredSize!.Value.Width - (2 * forSelectionMargin)) / factor;
                                height = (measuredSize!.Value.Height - (2 * forSelectionMargin)) / factor;
                                // Free signatures are centred on their Position in page units.
                                // Continuing the example, 150-50 gives left 100. Form field
                                // signatures use origin 0,0 instead.
                                if (!stamp.IsFormFieldSignature)
                                {
                                    left = stamp.Position.X - width / 2;
                                    top = stamp.Position.Y - height / 2;
                                }
                                else
                                    left = top = 0;

                                // The page-unit rectangle is stored on the model, so later bound
                                // updates take the non-empty path.
                                stamp.SetBounds(new RectF((float)left, (float)top, (float)width, (float)height));
                                // Update the aspect ratio from the computed size.
                                stamp.SetAspectRatio((float)(width / height));

                                if (annotation.IsSelected)
                                    this.Select(annotationView, true);
                            });
                        }
                    }

                    // Runs right away, without waiting for the dispatched insertion, and hides the
                    // view of a hidden annotation.
                    if (annotation.Hidden)
                        annotationView.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Select the given annotation.
        /// </summary>
        /// <param name="annotation">The annotation to be selected.</param>
        internal void SelectAnnotation(Annotation? annotation)
        {
            // Uses the base Select with false as the second argument, while AddAnnotation passes
            // true for models that are already selected. Annotations without a view here are
            // ignored.
            IAnnotationView? annotationView = this.GetAnnotationView(annotation);
            if (annotationView is InteractiveGraphicsView view)
            {
                this.Select(view, false);
            }
        }

        /// <summary>
        /// Deselect the given annotation.
        /// </summary>
        /// <param name="annotation">The annotation to be deselected.</param>
        internal void DeselectAnnotation(Annotation? annotation)
        {
            // Only views that are InteractiveGraphicsView are deselected. A missing view is a
            // no-op.
            IAnnotationView? annotationView = this.GetAnnotationView(annotation);
            if (annotationView is InteractiveGraphicsView view)
            {
                this.Deselect(view);
            }
        }

        /// <summary>
        /// Removes the given annotation.
        /// </summary>
        /// <param name="annotation">Annotation to be removed.</param>
        public void RemoveAnnotation(Annotation? annotation)
        {
            // Only the first child mapped to this annotation is removed, which matches the one
            // view that AddAnnotation creates for it.
            View? view = this.GetAnnotationView(annotation) as View;
            if (view != null)
            {
                this.Children.Remove(view);
            }
        }

        /// <summary>
        /// Gets the respective annotation view for the given annotation if any.
        /// </summary>
        /// <param name="annotation">The annotation.</param>
        /// <returns>
        /// Return respective annotation view if found.
        /// </returns>
        internal IAnnotationView? GetAnnotationView(Annotation? annotation)
        {
            // Linear search over all children, comparing each IAnnotationView's Annotation with ==
            // and returning the first match. Non-annotation children such as form widgets and
            // canvases are skipped.
            var annotationView = this.Children.Where(x =>
            {
                var k = x as IAnnotationView;
                return k != null && k.Annotation == annotation;
            }).FirstOrDefault();
            if (annotationView is IAnnotationView view)
            {
                return view;
            }

            return null;
        }

        internal void InkEraserThicknessChanged()
        {
            // The eraser keeps its current position and becomes a square whose width and height
            // equal the new thickness. The view is then refreshed for the current zoom and
            // redrawn.
            if (this.InkEraserView != null && this.Settings != null)
            {
                var x = (float)this.InkEraserView.Bounds.X;
                var y = (float)this.InkEraserView.Bounds.Y;
                var w = this.Settings.InkEraser.Thickness;
                var h = this.Settings.InkEraser.Thickness;
                AbsoluteLayout.SetLayoutBounds(this.InkEraserView, new RectF(x, y, w, h));
                ViewUtils.PreserveQualityOnZoom(this.InkEraserView, this.ZoomFactor);
                this.InkEraserView.Thickness = this.Settings.InkEraser.Thickness;
                this.InkEraserView.InvalidateDrawable();
            }
        }

        /// <summary>
        /// Sets the current view mode.
        /// </summary>
        /// <param name="annotationMode">The annotation mode.</param>
        /// <param name="unconfirmedInk">The unconfirmed ink annotation.</param>
        internal void SetAnnotationMode(AnnotationMode annotationMode, InkAnnotation? unconfirmedInk = null)
        {
            // Does nothing when the mode is unchanged, so repeated calls do not rebuild the
            // drawing canvas.
            if (this.annotationMode != annotationMode)
            {
                // Close ComboBoxLIstView, If It in Editmode.
                var comboBoxItem = this.Children.Where(child =>
                {
                    var formItem = child as ComboBoxWidgetView;
                    return formItem != null && formItem.IsInEditMode;
                }).FirstOrDefault();
                // Only the first combo box found in edit mode is closed when the mode changes.
                if (comboBoxItem is ComboBoxWidgetView comboBoxView)
                    comboBoxView.IsInEditMode = false;

                this.annotationMode = annotationMode;
                // These modes create annotations by tapping, selecting text or erasing, not by
                // drawing a stroke, so any existing drawing canvas is removed.
                if (annotationMode == AnnotationMode.None
                    || annotationMode == AnnotationMode.Highlight
                    || annotationMode == AnnotationMode.Underline
                    || annotationMode == AnnotationMode.StrikeOut
                    || annotationMode == AnnotationMode.Squiggly
                    || annotationMode == AnnotationMode.InkEraser
                    || annotationMode == AnnotationMode.FreeText
                    || annotationMode == AnnotationMode.Stamp
                    || annotationMode == AnnotationMode.StickyNote
                    || annotationMode == AnnotationMode.Signature)
                {
                    this.IsDrawingModeOn = false;
                    this.EndDrawingAnnotation();
                }
                else
                {
                    // Every mode not listed above, such as ink and the shape modes, is a drawing
                    // mode and gets a fresh canvas on top of the page.
                    this.IsDrawingModeOn = true;
                    this.StartDrawingAnnotation(annotationMode, unconfirmedInk);
                }
            }
        }

        /// <summary>
        /// On start drawing the shape get and add the respective canvas.
        /// </summary>
        /// <param name="annotationMode">Mode pf the annotation.</param>
        internal void StartDrawingAnnotation(AnnotationMode annotationMode, InkAnnotation? unconfirmedInk = null)
        {
            // The previous canvas is removed first, so at most one drawing canvas is ever a child.
            if (this.annotationCanvas != null && this.Children.Contains(this.annotationCanvas))
                this.Children.Remove(this.annotationCanvas);

            if (annotationMode == AnnotationMode.Ink)
            {
                if (this.Settings != null)
                {
                    // The ink canvas receives any unconfirmed ink, so drawing can continue into an
                    // existing stroke set. Its completion handler turns the finished stroke into
                    // an annotation view.
                    this.annotationCanvas = new InkCanvasExt(this.Settings, unconfirmedInk);
                    annotationCanvas.AnnotationDrawingCompleted += this.InkCanvas_AnnotationDrawingCompleted;
                    this.Children.Add(annotationCanvas);
                }
            }
            else
            {
                // Modes not matched by the switch fall back to Square.
                ShapeType shape = ShapeType.Square;
                switch (annotationMode)
                {
                    case AnnotationMode.Square:
                        shape = ShapeType.Square;
                        break;
                    case AnnotationMode.Circle:
                        shape = ShapeType.Circle;
                        break;
                    case AnnotationMode.Line:
                        shape = ShapeType.Line;
                        break;
                    case AnnotationMode.Arrow:
                        shape = ShapeType.Arrow;
                        break;
                    case AnnotationMode.Polyline:
                        shape = ShapeType.Polyline;
                        break;
                    case AnnotationMode.Polygon:
                        shape = ShapeType.Polygon;
                        break;
                }

                if (this.Settings != null)
                {
                    // The canvas is added last, so it sits above every annotation view.
                    // AddAnnotation relies on this index to insert new views beneath it.
                    this.annotationCanvas = new ShapeCanvasExt(this.Settings, shape);
                    annotationCanvas.AnnotationDrawingCompleted += this.ShapeCanvas_AnnotationDrawingCompleted;
                    this.Children.Add(annotationCanvas);
                }
            }
        }

        /// <summary>
        /// Add the ink annotation when it is added.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">AnnotationEventArgs</param>
        private void InkCanvas_AnnotationDrawingCompleted(object? sender, AnnotationEventArgs e)
        {
            // Stamps the page number and builds the view. OnAnnotationViewAdded then receives
            // whatever view GetAnnotationView finds for it, or null if none is found.
            if (e.Annotation != null)
                e.Annotation.PageNumber = this.PageNumber;
            this.AddAnnotation(e.Annotation);
            this.OnAnnotationViewAdded(this.GetAnnotationView(e.Annotation) as InteractiveGraphicsView);
        }

        internal void ResetInkCanvas()
        {
            // Resets only an ink canvas, and only while ink mode is active.
            if (this.annotationCanvas != null && this.annotationCanvas is InkCanvasExt inkCanvasView
                        && this.annotationMode == AnnotationMode.Ink)
            {
                inkCanvasView.Reset();
            }
        }

        internal void ChangeHighlightProperty(Annotation annotation)
        {
            // Rebuilds the view from scratch by removing it and adding it again, so every property
            // is re-read from the model.
            this.RemoveAnnotation(annotation);
            this.AddAnnotation(annotation);
        }

        internal void UpdateAnnotationView(Annotation annotation, string propertyToUpdate)
        {
            // Brings a single child view in line with one changed model property, named by
            // propertyToUpdate. Some properties redraw in place, and geometry changes also
            // recompute bounds through UpdateAnnotationBounds.
            var view = this.GetAnnotationView(annotation) as InteractiveGraphicsView;
            float pageSizeMultiplier = (float)AnnotationConstants.PageSizeMultiplier;
            // Hiding a selected annotation deselects it first, so no selection handles remain
            // around an invisible view.
            if (propertyToUpdate == "Hidden")
            {
                if (view != null && annotation != null)
                {
                    if (annotation.IsSelected)
                        this.DeselectAnnotation(annotation);
                    view.IsVisible = !annotation.Hidden;
                }
            }
            // A moved or resized signature stamp only needs its layout rectangle recomputed.
            if (annotation is StampAnnotation stampAnnotation && stampAnnotation.IsSignature && propertyToUpdate == "SignatureBounds")
                this.UpdateAnnotationBounds(annotation);
            // BoundingBox changes arrive while an annotation is being moved. Shapes defined by
            // points also shift those points by how far the box has moved since the move began.
            if (propertyToUpdate == "BoundingBox")
            {
                if (annotation != null)
                    this.UpdateAnnotationBounds(annotation);

                if (view is ShapeDrawableView shapeView)
                {
                    if (annotation is LineAnnotation lineAnnotation)
                    {
                        if (lineAnnotation.ChangingBounds.HasValue)
                        {
                            // The offset is measured from ChangingBounds, the box when the change
                            // began. Example: ChangingBounds.X 50 and BoundingBox.X 60 give dX 10,
                            // so a start point X of 55 becomes 65.
                            var dX = (float)(lineAnnotation.BoundingBox.X - lineAnnotation.ChangingBounds.Value.X);
                            var dY = (float)(lineAnnotation.BoundingBox.Y - lineAnnotation.ChangingBounds.Value.Y);
                            // The base points are copied into a new array so that later calls
                            // during the same drag still offset from the starting positions and do
                            // not add up.
                            float[] changingpoints = new float[4];
                            changingpoints[0] = lineAnnotation.ChangingPoints[0];
                            changingpoints[1] = lineAnnotation.ChangingPoints[1];
                            changingpoints[2] = lineAnnotation.ChangingPoints[2];
                            changingpoints[3] = lineAnnotation.ChangingPoints[3];
                            lineAnnotation.Points[0] = (float)(lineAnnotation.ChangingPoints[0] + dX);
                            lineAnnotation.Points[1] = (float)(lineAnnotation.ChangingPoints[1] + dY);
                            lineAnnotation.Points[2] = (float)(lineAnnotation.ChangingPoints[2] + dX);
                            lineAnnotation.Points[3] = (float)(lineAnnotation.ChangingPoints[3] + dY);
                            lineAnnotation.ChangingPoints = changingpoints;
                            // The view receives the new points in view units.
                            shapeView.LinePoints = new float[] { (float)(lineAnnotation.Points[0] * pageSizeMultiplier), (float)(lineAnnotation.Points[1] * pageSizeMultiplier), (float)(lineAnnotation.Points[2] * pageSizeMultiplier), (float)(lineAnnotation.Points[3] * pageSizeMultiplier) };
                        }
                    }
                    else if (annotation is PolylineAnnotation polylineAnnotation)
                    {
                        if (polylineAnnotation.ChangingBounds.HasValue)
                        {
                            // Same offset rule as for lines, applied to every vertex of the
                            // polyline.
                            var dX = (float)(polylineAnnotation.BoundingBox.X - polylineAnnotation.ChangingBounds.Value.X);
                            var dY = (float)(polylineAnnotation.BoundingBox.Y - polylineAnnotation.ChangingBounds.Value.Y);
                            List<PointF> changingpoints = new List<PointF>();
                            changingpoints.AddRange(polylineAnnotation.ChangingPoints);
                            for (int i = 0; i < changingpoints.Count; i++)
                            {
                                polylineAnnotation.Points[i] = new PointF((float)(changingpoints[i].X + dX), (float)(changingpoints[i].Y + dY));
                            }
                            // A fresh list holding the base points is stored back, so later moves
                            // in the same drag start from the same base.
                            polylineAnnotation.ChangingPoints = changingpoints;
                            List<PointF> points = new List<PointF>();
                            for (int i = 0; i < changingpoints.Count; i++)
                            {
                                points.Add(new PointF((float)polylineAnnotation.Points[i].X * pageSizeMultiplier, (float)polylineAnnotation.Points[i].Y * pageSizeMultiplier));
                            }
                            shapeView.PolylinePoints = points;
                        }
                    }
                    else if (annotation is PolygonAnnotation polygonAnnotation)
                    {
                        if (polygonAnnotation.ChangingBounds.HasValue)
                        {
                            // Same offset rule applied to polygon vertices.
                            var dX = (float)(polygonAnnotation.BoundingBox.X - polygonAnnotation.ChangingBounds.Value.X);
                            var dY = (float)(polygonAnnotation.BoundingBox.Y - polygonAnnotation.ChangingBounds.Value.Y);
                            List<PointF> changingpoints = new List<PointF>();
                            changingpoints.AddRange(polygonAnnotation.ChangingPoints);
                            for (int i = 0; i < changingpoints.Count; i++)
                            {
                                polygonAnnotation.Points[i] = new PointF((float)(changingpoints[i].X + dX), (float)(changingpoints[i].Y + dY));
                            }
                            polygonAnnotation.ChangingPoints = changingpoints;
                            List<PointF> points = new List<PointF>();
                            for (int i = 0; i < changingpoints.Count; i++)
                            {
                                points.Add(new PointF((float)polygonAnnotation.Points[i].X * pageSizeMultiplier, (float)polygonAnnotation.Points[i].Y * pageSizeMultiplier));
                            }
                            shapeView.PolylinePoints = points;
                        }
                    }
                }
            }
            else if (view != null)
            {
                // New ink strokes are scaled point by point into view units and pushed to the
                // drawable view, whose stored initial bounds are then recomputed.
                if (annotation is InkAnnotation inkAnnotation && propertyToUpdate == "PointsCollection")
                {
                    // Each stroke is a flat list of coordinates, so every value is multiplied by
                    // the same factor. Example: [10,20,30,40] with multiplier 2 becomes
                    // [20,40,60,80].
                    List<List<float>> transformedInk = new List<List<float>>();

                    foreach (List<float> collection in inkAnnotation.PointsCollection!)
                    {
                        List<float> transformedCollection = new List<float>();
                        for (int i = 0; i < collection.Count; i++)
                            transformedCollection.Add((float)(collection[i] * AnnotationConstants.PageSizeMultiplier));
                        transformedInk.Add(transformedCollection);
                    }

                    (view as InkDrawableView)?.SetPointsCollection(transformedInk);
                    view.InvalidateDrawable();
                    var margin = AnnotationConstants.SelectionBorderMargin;
                    Rect origin = (Rect)annotation!.BoundingBox!;
                    // Same inset as in AddAnnotation: half the stroke width, less the selection
                    // margin.
                    double scaleAmt = inkAnnotation.BorderWidth / 2.0f * pageSizeMultiplier - margin;
                    var left = origin.X * pageSizeMultiplier + scaleAmt;
                    var top = origin.Y * pageSizeMultiplier + scaleAmt;
                    double width;
                    double height;

                    // Dividing by the view's scale undoes its inverse-zoom scaling. Example: at
                    // scale 0.5 a width of 212 becomes 424.
                    if (this.ZoomFactor >= 1)
                    {
                        width = (origin.Width * pageSizeMultiplier - 2.0 * scaleAmt) / view.Scale;
                        height = (origin.Height * pageSizeMultiplier - 2.0 * scaleAmt) / view.Scale;
                    }
                    else
                    {
                        width = origin.Width * pageSizeMultiplier - 2.0 * scaleAmt;
                        height = origin.Height * pageSizeMultiplier - 2.0 * scaleAmt;
                    }

                    var uiBounds = new Rect(left, top, width, height);
                    var inkView = view as InkAnnotationView;
                    // Only InkAnnotationView stores InitialBounds. The view's layout rectangle
                    // itself is not changed here.
                    if (inkView != null)
                        inkView.InitialBounds = uiBounds;
                }
                else if (annotation is LineAnnotation lineAnno && propertyToUpdate == "Points")
                {
                    // After points are edited directly, the bounds are rebuilt from them, the
                    // layout is updated, and ChangingPoints and ChangingBounds are reset to serve
                    // as the base for the next move.
                    lineAnno.UpdateBounds();
                    this.UpdateAnnotationBounds(annotation);
                    lineAnno.ChangingPoints = lineAnno.Points;
                    lineAnno.ChangingBounds = lineAnno.BoundingBox;
                    var shapeView = view as ShapeDrawableView;

                    if (shapeView != null)
                        shapeView.LinePoints = new float[] { (float)(lineAnno.Points[0] * pageSizeMultiplier), (float)(lineAnno.Points[1] * pageSizeMultiplier), (float)(lineAnno.Points[2] * pageSizeMultiplier), (float)(lineAnno.Points[3] * pageSizeMultiplier) };
                }
                else if (annotation is PolylineAnnotation polylineAnno && propertyToUpdate == "Points")
                {
                    // Same rebuild-and-rebase sequence as for lines. The view's points are
                    // replaced only when it already holds polyline points.
                    polylineAnno.UpdateBounds();
                    this.UpdateAnnotationBounds(annotation);
                    polylineAnno.ChangingBounds = polylineAnno.BoundingBox;
                    polylineAnno.ChangingPoints = polylineAnno.Points;
                    List<PointF> points = new List<PointF>();
                    var shapeView = view as ShapeDrawableView;
                    if (shapeView != null && shapeView.PolylinePoints != null)
                    {
                        for (int i = 0; i < polylineAnno.Points.Count; i++)
                            points.Add(new PointF((float)polylineAnno.Points[i].X * pageSizeMultiplier, (float)polylineAnno.Points[i].Y * pageSizeMultiplier));
                        shapeView.PolylinePoints = points;
                    }
                    view.InvalidateDrawable();
                }
                else if (annotation is PolygonAnnotation polygonAnno && propertyToUpdate != "MarkAnnotationViewDirty")
                {
                    if (propertyToUpdate == "Points")
                    {
                        // Same sequence as polyline points: rebuild bounds, update the layout,
                        // rebase, then push the scaled points.
                        polygonAnno.UpdateBounds();
                        this.UpdateAnnotationBounds(annotation);
                        polygonAnno.ChangingBounds = polygonAnno.BoundingBox;
                        polygonAnno.ChangingPoints = polygonAnno.Points;
                        List<PointF> points = new List<PointF>();
                        var shapeView = view as ShapeDrawableView;
                        if (shapeView != null && shapeView.PolylinePoints != null)
                        {
                            for (int i = 0; i < polygonAnno.Points.Count; i++)
                                points.Add(new PointF((float)polygonAnno.Points[i].X * pageSizeMultiplier, (float)polygonAnno.Points[i].Y * pageSizeMultiplier));
                            shapeView.PolylinePoints = points;
                        }
                        view.InvalidateDrawable();
                    }
                    else if (propertyToUpdate == "BorderStyle")
                    {
                        var shapeView = view as ShapeDrawableView;
                        if (shapeView != null)
                        {
                            shapeView.BorderStyle = (Syncfusion.Maui.Core.Annotations.BorderStyle)polygonAnno.BorderStyle;
                        }
                        view.InvalidateDrawable();
                    }
                    else if (propertyToUpdate == "BorderWidth")
                    {
                        // A thicker border changes how far the view extends past the points, so
                        // bounds are rebuilt and the layout is updated.
                        polygonAnno.UpdateBounds();
                        this.UpdateAnnotationBounds(annotation);
                    }
                    else
                        view.InvalidateDrawable();
                }
                else if (annotation is LineAnnotation && propertyToUpdate == "BorderWidth")
                {
                    // Lines and polylines also recompute bounds when the border width changes, so
                    // the stroke stays inside the view.
                    var lineAnnotation = annotation as LineAnnotation;
                    lineAnnotation!.UpdateBounds();
                    this.UpdateAnnotationBounds(annotation);
                }
                else if (annotation is PolylineAnnotation annotation1 && propertyToUpdate == "BorderWidth")
                {
                    var polyLineAnnotation = annotation1;
                    polyLineAnnotation.UpdateBounds();
                    this.UpdateAnnotationBounds(annotation);
                }
                else if (annotation is SquareAnnotation square && propertyToUpdate == "BorderStyle")
                {
                    // Square border style is pushed to the view the same way as for polygons.
                    var shapeView = view as ShapeDrawableView;
                    if (shapeView != null)
                    {
                        shapeView.BorderStyle = (Syncfusion.Maui.Core.Annotations.BorderStyle)square.BorderStyle;
                    }
                    view.InvalidateDrawable();
                }
                else if (annotation is HighlightAnnotation textMarkup)
                {
                    // A highlight draws as Path children, and their fill is rebuilt from color and
                    // opacity.
                    var textView = view as TextMarkupAnnotationView;
                    if (propertyToUpdate == "Opacity" || propertyToUpdate == "Color")
                    {
                        for (int i = 0; i < textView?.Children.Count; i++)
                        {
                            var linePath = textView.Children[i] as Path;
                            if (linePath != null)
                            {
                                // Highlight fill uses 30 percent of the annotation opacity.
                                // Example: opacity 1 gives alpha 0.3, and opacity 0.5 gives 0.15.
                                linePath.BackgroundColor = annotation.Color.MultiplyAlpha(annotation.Opacity * 0.3f);
                            }
                        }
                    }
                    else if (propertyToUpdate == "IsLocked")
                    {
                        view.InvalidateDrawable();
                    }
                    else if (propertyToUpdate == "MarkAnnotationViewDirty" && annotation.MarkAnnotationViewDirty)
                    {
                        if (textView != null)
                        {
                            // Loops backwards so that removing a child does not shift the indexes
                            // still to be visited. Only Path children are removed before the
                            // markup is redrawn.
                            for (int i = textView.Children.Count - 1; i >= 0; i--)
                            {
                                var path = textView.Children[i] as Path;
                                if (path != null)
                                    textView.Children.RemoveAt(i);
                            }
                            textView.DrawMarkupAnnotations(annotation);
                        }
                        // At zoom 1 or more UpdateAnnotationBounds sets the inverse-zoom scale.
                        // Below 1 the scale is reset to 1 before the layout is recomputed.
                        if (this.ZoomFactor >= 1)
                            this.UpdateAnnotationBounds(annotation);
                        else
                        {
                            view.Scale = 1d;
                            this.UpdateAnnotationBounds(annotation);
                        }
                        view.InvalidateDrawable();
                        ViewUtils.PreserveQualityOnZoom(view, AnnotationConstants.ZoomFactor);
                        // The dirty flag is cleared only after the view has been rebuilt.
                        annotation.SetMarkAnnotationViewDirty(false);
                    }
                }
                else if (annotation is UnderlineAnnotation || annotation is StrikeOutAnnotation)
                {
                    // Underline and strikeout draw as Line children, and both fill and stroke get
                    // the color with the full opacity.
                    var textView = view as TextMarkupAnnotationView;
                    if (propertyToUpdate == "Opacity" || propertyToUpdate == "Color")
                    {
                        for (int i = 0; i < textView?.Children.Count; i++)
                        {
                            var line = textView.Children[i] as Line;
                            if (line != null)
                            {
                                // Unlike highlights, the opacity is used without the 0.3 factor.
                                line.BackgroundColor = annotation.Color.MultiplyAlpha(annotation.Opacity);
                                line.Stroke = annotation.Color.MultiplyAlpha(annotation.Opacity);
                            }
                        }
                    }
                    else if (propertyToUpdate == "IsLocked")
                    {
                        view.InvalidateDrawable();
                    }
                    else if (propertyToUpdate == "MarkAnnotationViewDirty" && annotation.MarkAnnotationViewDirty)
                    {
                        if (textView != null)
                        {
                            // Only Line children are removed, then the markup is drawn again from
                            // the model.
                            for (int i = textView.Children.Count - 1; i >= 0; i--)
                            {
                                if (textView.Children[i] is Line)
                                    textView.Children.RemoveAt(i);
                            }
                            textView.DrawMarkupAnnotations(annotation);
                        }
                        if (this.ZoomFactor >= 1)
                            this.UpdateAnnotationBounds(annotation);
                        else
                        {
                            view.Scale = 1d;
                            this.UpdateAnnotationBounds(annotation);
                        }
                        view.InvalidateDrawable();
                        ViewUtils.PreserveQualityOnZoom(view, AnnotationConstants.ZoomFactor);
                        annotation.SetMarkAnnotationViewDirty(false);
                    }
                }
                else if (annotation is SquigglyAnnotation squigglyAnnotation)
                {
                    // A squiggly draws as Path children, and only their stroke color changes.
                    var textView = view as TextMarkupAnnotationView;
                    if (propertyToUpdate == "Opacity" || propertyToUpdate == "Color")
                    {
                        for (int i = 0; i < textView?.Children.Count; i++)
                        {
                            var path = textView.Children[i] as Path;
                            if (path != null)
                            {
                                // Only the stroke carries the wavy line, so the fill is not
                                // touched.
                                path.Stroke = annotation.Color.MultiplyAlpha(annotation.Opacity);
                            }
                        }
                    }
                    else if (propertyToUpdate == "IsLocked")
                    {
                        view.InvalidateDrawable();
                    }
                    else if (propertyToUpdate == "MarkAnnotationViewDirty" && annotation.MarkAnnotationViewDirty)
                    {
                        if (textView != null)
                        {
                            // Same reverse removal of Path children and full redraw as for
                            // highlights.
                            for (int i = textView.Children.Count - 1; i >= 0; i--)
                            {
                                var path = textView.Children[i] as Path;
                                if (path != null)
                                    textView.Children.RemoveAt(i);
                            }
                            textView.DrawMarkupAnnotations(annotation);
                        }
                        if (this.ZoomFactor >= 1)
                            this.UpdateAnnotationBounds(annotation);
                        else
                        {
                            view.Scale = 1d;
                            this.UpdateAnnotationBounds(annotation);
                        }
                        view.InvalidateDrawable();
                        ViewUtils.PreserveQualityOnZoom(view, AnnotationConstants.ZoomFactor);
                        annotation.SetMarkAnnotationViewDirty(false);
                    }
                }
                else if (annotation is StickyNoteAnnotation stickyNoteAnnotation)
                {
                    // A sticky note view holds a Grid as its first child, and the icon Path is the
                    // grid's first child. Each branch below updates one part of that tree.
                    var stickyNote = view as StickyNoteAnnotationView;
                    if (propertyToUpdate == "Opacity")
                    {
                        if (stickyNote?.Children.Count > 0)
                        {
                            // Opacity is applied to the grid, so the whole icon fades together.
                            var grid = stickyNote.Children[0] as Grid;
                            if (grid != null)
                            {
                                grid.Opacity = (double)annotation.Opacity;
                            }
                        }
                    }
                    else if (propertyToUpdate == "Color")
                    {
                        if (stickyNote?.Children.Count > 0)
                        {
                            var grid = stickyNote.Children[0] as Grid;
                            if (grid != null)
                            {
                                // The color fills the icon path, which is assumed to be the grid's
                                // first child.
                                var path = grid.Children[0] as Path;
                                if (path != null)
                                {
                                    path.Fill = annotation.Color;
                                }
                            }
                        }
                    }
                    else if (propertyToUpdate == "Icon")
                    {
                        if (stickyNote?.Children.Count > 0)
                        {
                            var grid = stickyNote.Children[0] as Grid;
                            if (grid != null)
                            {
                                // A new icon means a new grid: the old one is removed, the default
                                // size is restored, and a freshly built grid is added.
                                stickyNote.Children.Remove(grid);
                                stickyNoteAnnotation.Bounds = stickyNoteAnnotation.GetDefualtStickyNoteSize();
                                stickyNote.Children.Add(stickyNote.GetStickyNoteView(stickyNoteAnnotation));
                            }
                        }
                    }
                    else if (propertyToUpdate == "Position")
                    {
                        if (stickyNote?.Children.Count > 0)
                        {
                            // A moved sticky note only needs a new layout rectangle.
                            UpdateAnnotationBounds(stickyNoteAnnotation);
                        }
                    }
                    else if (propertyToUpdate == "IsLocked")
                    {
                        view.InvalidateDrawable();
                    }
                }
                else if (annotation is FreeTextAnnotation freeTextAnnotation)
                {
                    // A free text view nests an outer Border (view1, which draws the border
                    // stroke) around an inner Border (view2, which fills the background) that
                    // holds a Label, or a CustomizedEditor while editing inline.
                    var freeTextView = view as FreeTextAnnotationView;
                    var view1 = freeTextView?.Children.Count > 0 ? freeTextView.Children[0] as Border : null;
                    if (view1 != null)
                    {
                        var view2 = view1.Content as Border;
                        if (view2 != null)
                        {
                            // The text color is applied to whichever control currently shows the
                            // text.
                            if (propertyToUpdate == "Color")
                            {
                                if (view2.Content is Label label)
                                {
                                    label.TextColor = freeTextAnnotation!.Color;
                                }
                                else if (view2.Content is CustomizedEditor editor)
                                {
                                    editor.TextColor = freeTextAnnotation!.Color;
                                }
                            }
                            else if (propertyToUpdate == "Text")
                            {
                                // New text is measured to get constrained bounds, which are
                                // applied to the view without raising change notifications, and
                                // then the layout rectangle is recomputed.
                                if (view2.Content is Label label)
                                {
                                    label.Text = freeTextAnnotation.Text;
                                    freeTextView!.SetBoundsSilently(freeTextView.GetConstraintTextBounds(label));
                                    UpdateAnnotationBounds(annotation);
                                }
                                else if (view2.Content is CustomizedEditor editor)
                                {
                                    editor.Text = freeTextAnnotation.Text;
                                    freeTextView!.SetBoundsSilently(freeTextView.GetConstraintTextBounds(editor));
                                    UpdateAnnotationBounds(annotation);
                                }
                            }
                            else if (propertyToUpdate == "FontSize")
                            {
                                // The font is scaled by the page multiplier, and by the zoom as
                                // well when zoomed in. Example: size 12, multiplier 2, zoom 1.5
                                // gives 36; at zoom 1 it gives 24.
                                double zoomFactor = this.ZoomFactor > 1 ? AnnotationConstants.PageSizeMultiplier * AnnotationConstants.ZoomFactor : AnnotationConstants.PageSizeMultiplier;
                                if (view2.Content is Label label)
                                {
                                    label.FontSize = freeTextAnnotation.FontSize * zoomFactor;
                                }
                                else if (view2.Content is CustomizedEditor editor)
                                {
                                    editor.FontSize = freeTextAnnotation.FontSize * zoomFactor;
                                }
                                UpdateAnnotationBounds(annotation);
                            }
                            else if (propertyToUpdate == "BorderWidth")
                            {
                                // The outer border is removed, its stroke thickness changed, and
                                // then it is added back to the children. The thickness uses only
                                // the page multiplier, not the zoom.
                                freeTextView!.Children.Remove(view1);
                                double strokeThickness = freeTextAnnotation.BorderWidth * AnnotationConstants.PageSizeMultiplier;
                                view1.StrokeThickness = strokeThickness;
                                freeTextView.Children.Add(view1);
                                view.InvalidateDrawable();
                                ViewUtils.PreserveQualityOnZoom(view, AnnotationConstants.ZoomFactor);
                            }
                            else if (propertyToUpdate == "BorderColor")
                            {
                                // Border color affects only the outer stroke.
                                view1.Stroke = freeTextAnnotation!.BorderColor;
                            }
                            else if (propertyToUpdate == "FillColor")
                            {
                                // Fill color is used for both background and stroke of the inner
                                // border, so no separate inner outline shows.
                                view2.BackgroundColor = freeTextAnnotation!.FillColor;
                                view2.Stroke = freeTextAnnotation!.FillColor;
                            }
                            else if (propertyToUpdate == "Opacity")
                            {
                                // Opacity applies to the outer border and therefore to everything
                                // inside it.
                                view1.Opacity = (double)freeTextAnnotation!.Opacity;
                            }
                            else if (propertyToUpdate == "IsLocked")
                            {
                                view.InvalidateDrawable();
                            }
                            else if (propertyToUpdate == "MarkAnnotationViewDirty" && annotation.MarkAnnotationViewDirty)
                            {
                                // A dirty free text rebuilds its stroke thickness and font at the
                                // current zoom. The thickness includes the zoom factor here,
                                // unlike the BorderWidth branch above.
                                freeTextView!.Children.Remove(view1);
                                double strokeThickness = freeTextAnnotation.BorderWidth * AnnotationConstants.PageSizeMultiplier * AnnotationConstants.ZoomFactor;
                                view1.StrokeThickness = strokeThickness;
                                freeTextView.Children.Add(view1);
                                if (this.ZoomFactor >= 1)
                                {
                                    // When zoomed in, the margin is the selection margin less the
                                    // selection border thickness, scaled by multiplier and zoom.
                                    // Below zoom 1 the plain selection margin is used.
                                    view1.Margin = new Thickness((AnnotationConstants.SelectionBorderMargin - AnnotationConstants.SelectionBorderThickness) * AnnotationConstants.PageSizeMultiplier * AnnotationConstants.ZoomFactor);
                                    if (view2.Content is Label label)
                                    {
                                        label.Text = freeTextAnnotation.Text;
                                        label.FontSize = freeTextAnnotation.FontSize * AnnotationConstants.PageSizeMultiplier * AnnotationConstants.ZoomFactor;
                                        UpdateAnnotationBounds(annotation);
                                    }
                                    else if (view2.Content is CustomizedEditor editor)
                                    {
                                        editor.Text = freeTextAnnotation.Text;
                                        editor.FontSize = freeTextAnnotation.FontSize * AnnotationConstants.PageSizeMultiplier * AnnotationConstants.ZoomFactor;
                                        UpdateAnnotationBounds(annotation);
                                    }
                                }
                                else
                                {
                                    // Below zoom 1 the font uses only the multiplier, and the
                                    // scale is reset to 1 before the layout is computed again.
                                    view1.Margin = new Thickness(AnnotationConstants.SelectionBorderMargin); ;
                                    if (view2.Content is Label label)
                                    {
                                        label.Text = freeTextAnnotation.Text;
                                        label.FontSize = freeTextAnnotation.FontSize * AnnotationConstants.PageSizeMultiplier;
                                        UpdateAnnotationBounds(annotation);
                                    }
                                    else if (view2.Content is CustomizedEditor editor)
                                    {
                                        editor.Text = freeTextAnnotation.Text;
                                        editor.FontSize = freeTextAnnotation.FontSize * AnnotationConstants.PageSizeMultiplier;
                                        UpdateAnnotationBounds(annotation);
                                    }
                                    // Resetting the scale after the text update makes the second
                                    // bounds call lay out at scale 1.
                                    view.Scale = 1d;
                                    UpdateAnnotationBounds(annotation);
                                }
                                view.InvalidateDrawable();
                                ViewUtils.PreserveQualityOnZoom(view, AnnotationConstants.ZoomFactor);
                                annotation.SetMarkAnnotationViewDirty(false);
                            }
                        }
                    }
                }
                else
                {
                    // Stamps, and any other type without its own branch, apply opacity directly to
                    // the stamp's rendered view when one exists.
                    if (annotation is StampAnnotation stampAnno && stampAnno.View != null)
                    {
                        stampAnno.View.Opacity = (double)stampAnno.Opacity;
                    }

                    // Shapes and ink get their layout and scale recomputed for the current zoom,
                    // using the same zoom rule as the text markups.
                    if ((annotation is ShapeAnnotation && view is ShapeAnnotationView) || (annotation is InkAnnotation && view is InkAnnotationView))
                    {
                        if (this.ZoomFactor >= 1)
                            this.UpdateAnnotationBounds(annotation);
                        else
                        {
                            view.Scale = 1d;
                            this.UpdateAnnotationBounds(annotation);
                        }
                        ViewUtils.PreserveQualityOnZoom(view, AnnotationConstants.ZoomFactor);
                    }
                    view.InvalidateDrawable();
                    // The dirty flag is cleared after a redraw, even for types that needed no
                    // special rebuild.
                    if (propertyToUpdate == "MarkAnnotationViewDirty" && annotation != null)
                    {
                        if (annotation.MarkAnnotationViewDirty)
                            annotation.SetMarkAnnotationViewDirty(false);
                    }
                }
            }
            else
            {
                // Without a view there is nothing to redraw, but a pending dirty flag is still
                // cleared so it does not stay set.
                if (propertyToUpdate == "MarkAnnotationViewDirty" && annotation != null)
                {
                    if (annotation.MarkAnnotationViewDirty)
                        annotation.SetMarkAnnotationViewDirty(false);
                }
            }

        }

        /// <summary>
        /// For a free text that has just been added, the outer border is rebuilt with a stroke
        /// thickness that includes the zoom. The same view, possibly null, is always returned so
        /// the caller can keep using it.
        /// </summary>
        internal IAnnotationView ResetScaling(FreeTextAnnotationView? freetextView)
        {
            FreeTextAnnotationView? freeTextView = freetextView;
            FreeTextAnnotation? freeTextItem;
            if (freeTextView != null && freeTextView.Annotation != null)
            {
                freeTextItem = freeTextView.Annotation as FreeTextAnnotation;
            }
            else
            {
                freeTextItem = null;
            }
            if (freeTextItem != null)
            {
                // Free text that is already confirmed keeps its current border, so only new ones
                // are adjusted.
                if (freeTextItem.IsNewlyAdded)
                {
                    if (freeTextView?.Children.Count > 0)
                    {
                        var view = freeTextView.Children[0] as Border;
                        if (view != null)
                        {
                            var view1 = view.Content as Border;
                            if (view1 != null)
                            {
                                // The outer border is removed, its thickness changed, and then
                                // re-added at the end of the view's children.
                                freeTextView.Children.Remove(view);
                                double strokeThickness = freeTextItem.BorderWidth * AnnotationConstants.PageSizeMultiplier * AnnotationConstants.ZoomFactor;
                                view.StrokeThickness = strokeThickness;
                                freeTextView.Children.Add(view);
                                // The zoomed margin is applied only at zoom 1 or more. Below that
                                // the existing margin stays.
                                if (this.ZoomFactor >= 1)
                                {
                                    view.Margin = new Thickness((AnnotationConstants.SelectionBorderMargin - AnnotationConstants.SelectionBorderThickness) * AnnotationConstants.PageSizeMultiplier * AnnotationConstants.ZoomFactor);
                                }
                            }
                        }
                    }
                }
            }
            // The return type is non-nullable, but a null argument is passed straight back.
            return freeTextView;
        }

        /// <summary>
        /// Update the annotation view bounds when the annotation bounding box is updated.
        /// </summary>
        /// <param name="annotation">updated annotation</param>
        internal void UpdateAnnotationBounds(Annotation annotation)
        {
            // Recomputes the layout rectangle of an annotation's view from its bounding box, using
            // the same inset and zoom rules as AddAnnotation. It also sets the inverse-zoom scale
            // for the types that use it. Annotations without a view are ignored.
            var annotationView = this.GetAnnotationView(annotation);
            if (annotationView is View view)
            {
                var factor = AnnotationConstants.PageSizeMultiplier;
                var forSelectionMargin = AnnotationConstants.SelectionBorderMargin;
                var origin = (Rect)annotation!.BoundingBox!;
                var zoomFactor = AnnotationConstants.ZoomFactor;
                double scaleAmt = -forSelectionMargin;
                // Ink always insets by half its stroke width less the margin. The scale is changed
                // only while the model is flagged dirty.
                if (annotation is InkAnnotation ink)
                {
                    var inkView = annotationView as InkAnnotationView;
                    // Zoom 1 or more gives scale 1/zoom; below that the scale is 1. This keeps the
                    // stroke sharp and its on-screen size unchanged.
                    if (inkView != null && annotation.MarkAnnotationViewDirty)
                    {
                        if (AnnotationConstants.ZoomFactor >= 1)
                        {
                            scaleAmt = ink.BorderWidth / 2.0f * factor - forSelectionMargin;
                            inkView.Scale = 1 / zoomFactor;
                        }
                        else
                        {
                            scaleAmt = ink.BorderWidth / 2.0f * factor - forSelectionMargin;
                            inkView.Scale = 1d;
                        }
                    }
                    else
                    {
                        scaleAmt = ink.BorderWidth / 2.0f * factor - forSelectionMargin;
                    }
                }
                else if (annotation is FreeTextAnnotation freeText)
                {
                    // Free text uses the border inset only while dirty or newly added. Otherwise
                    // scaleAmt stays at the negative margin.
                    var freeTextView = annotationView as FreeTextAnnotationView;
                    if (freeTextView != null && (annotation.MarkAnnotationViewDirty || freeText.IsNewlyAdded))
                    {
                        scaleAmt = freeText.BorderWidth / 2.0f * factor - forSelectionMargin;
                        // A new free text first has its border rebuilt for the zoom through
                        // ResetScaling.
                        if (freeText.IsNewlyAdded)
                        {
                            annotationView = ResetScaling(freeTextView);
                        }
                        var freeTextViewNew = annotationView as FreeTextAnnotationView;
                        if (freeTextViewNew != null)
                        {
                            if (AnnotationConstants.ZoomFactor >= 1)
                            {
                                freeTextViewNew.Scale = 1d / zoomFactor;
                            }
                            else
                            {
                                freeTextViewNew.Scale = 1d;
                            }
                        }
                    }
                }
                else if (annotation is SquigglyAnnotation || annotation is HighlightAnnotation || annotation is UnderlineAnnotation || annotation is StrikeOutAnnotation)
                {
                    // Text markup keeps the margin-only inset, divided by the zoom when zoomed in,
                    // along with the matching inverse scale.
                    var textView = annotationView as TextMarkupAnnotationView;
                    if (textView != null)
                    {
                        if (AnnotationConstants.ZoomFactor >= 1)
                        {
                            // Example: margin 10 at zoom 2 gives scaleAmt -5. There is no integer
                            // truncation here, unlike in AddAnnotation.
                            scaleAmt = scaleAmt / zoomFactor;
                            textView.Scale = 1d / zoomFactor;
                        }
                        else
                        {
                            scaleAmt = -forSelectionMargin;
                            textView.Scale = 1d;
                        }
                    }
                }
                else if (annotation is ShapeAnnotation shapeAnnotation)
                {
                    // Shapes inset by half the border width less the margin. Their scale is 1/zoom
                    // when zoomed in, and 1 otherwise.
                    scaleAmt = shapeAnnotation.BorderWidth / 2.0f * factor - forSelectionMargin;
                    var shapeView = annotationView as ShapeAnnotationView;
                    if (shapeView != null)
                    {
                        if (AnnotationConstants.ZoomFactor >= 1)
                        {
                            shapeView.Scale = 1d / zoomFactor;
                        }
                        else
                        {
                            shapeView.Scale = 1d;
                        }
                    }
                }
                // Example: X=10, multiplier 2, scaleAmt -6 gives left 14.
                var left = origin.X * factor + scaleAmt;
                var top = origin.Y * factor + scaleAmt;
                double width;
                double height;

                // These types are laid out at zoomed size whenever the raw zoom is at least 1. At
                // zoom 1 the factor has no effect.
                if (annotation is ShapeAnnotation || annotation is InkAnnotation || annotation is FreeTextAnnotation || annotation is SquigglyAnnotation || annotation is HighlightAnnotation || annotation is UnderlineAnnotation || annotation is StrikeOutAnnotation)
                {
                    if (zoomFactor >= 1)
                    {
                        width = (origin.Width * factor - 2.0 * scaleAmt) * zoomFactor;
                        height = (origin.Height * factor - 2.0 * scaleAmt) * zoomFactor;
                    }
                    else
                    {
                        width = origin.Width * factor - 2.0 * scaleAmt;
                        height = origin.Height * factor - 2.0 * scaleAmt;
                    }
                }
                else
                {
                    // Stamps, sticky notes and other types keep a layout at page size with no zoom
                    // factor.
                    width = origin.Width * factor - 2.0 * scaleAmt;
                    height = origin.Height * factor - 2.0 * scaleAmt;
                }

                var uiBounds = new Rect(left, top, width, height);
                // The rectangle is applied directly as the view's absolute layout bounds, without
                // being dispatched.
                AbsoluteLayout.SetLayoutBounds(view, uiBounds);
            }
        }

        /// <summary>
        /// Add the shape annotation when it is added.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">AnnotationEventArgs</param>
        private void ShapeCanvas_AnnotationDrawingCompleted(object? sender, AnnotationEventArgs e)
        {
            // Stamps the page number, builds the view, and reports it as added, in the same order
            // as the ink completion handler.
            if (e.Annotation != null)
                e.Annotation.PageNumber = this.PageNumber;
            this.AddAnnotation(e.Annotation);
            this.OnAnnotationViewAdded(this.GetAnnotationView(e.Annotation) as InteractiveGraphicsView);
        }

        internal void EndDrawingAnnotation()
        {
            // Removing a canvas that is not a child is harmless. The field is cleared either way,
            // so AddAnnotation stops inserting beneath it.
            if (this.annotationCanvas != null)
                this.Children.Remove(this.annotationCanvas);

            this.annotationCanvas = null;
        }

        /// <summary>
        /// Process when the pointer tapped over the annotation container.
        /// </summary>
        /// <param name="e"></param>
        /// <returns>The handled result.</returns>
        internal override bool OnTapToSelect(TapEventArgs e)
        {
            // Every path returns false. All effects happen through events, the page view,
            // selection calls and form widget taps, not through the return value.
            if (DialogBase.IsAnyDialogOpen)
                return false;
            else if (annotationMode == AnnotationMode.FreeText)
                return false;
            else
            {
                // An event will triggered when tapped over the annotation container.
                Tapped?.Invoke(this, e);

                // Handling the freetext after tapped over the annotation container.
                var freeTextView = this.ActiveFreeText as FreeTextView;
                // An active free text can be in inline editing. Its inner area is the view's
                // bounds shrunk by (margin - border thickness) on each side.
                if (freeTextView != null)
                {
                    var bounds = freeTextView!.Bounds;
                    var w = AnnotationConstants.SelectionBorderThickness;
                    var m = AnnotationConstants.SelectionBorderMargin;
                    // Example: bounds (100,100,200,80), margin 10, thickness 2: inset 8, giving
                    // the rectangle (108,108,184,64).
                    float l = (float)bounds.X + (m - w);
                    float t = (float)bounds.Y + (m - w);
                    float r = (float)(bounds.Width - (2f * (m - w)));
                    float b = (float)(bounds.Height - (2f * (m - w)));
                    RectF rectF = new RectF(l, t, r, b);
                    if (freeTextView.Children[0] is Border view1)
                    {
                        if (view1.Content is Border view2)
                        {
                            if (view2.Content is CustomizedEditor editor)
                            {
                                // A tap outside the inner area commits the edited text back into a
                                // label and ends the active free text.
                                if (!rectF.Contains(e.TapPoint))
                                {
                                    this.DisableEditingMode(freeTextView);
                                    this.ActiveFreeText = null;
                                }
                                else
                                {
                                    // A tap inside the editor keeps editing, moves the caret to
                                    // the end when focused, and stops further tap handling.
                                    if (editor.IsFocused)
                                    {
                                        editor.CursorPosition = editor.Text.Length;
                                    }
                                    return false;
                                }
                            }
                        }
                    }
                }

                // Showing the navigation and text markup annotation appearance options if the tapped position in over hyperlink or text over text markup annotation.
                PdfPageView? pageView = this.Parent as PdfPageView;
                if (pageView != null)
                {
                    // IsHyperlinkClickHandled is true only while the page view handles the tap, so
                    // code reached from that call can tell the tap came through this path.
                    this.IsHyperlinkClickHandled = true;
                    var isHandled = pageView.OnTapped(e);
                    this.IsHyperlinkClickHandled = false;
                    // The rest runs only when the page view did not consume the tap for a
                    // hyperlink or text markup.
                    if (!isHandled)
                    {
                        // Close the opened ComboBox listView if tapped outside the form field.
                        var openedComboBoxWidget = this.Children.Where(child =>
                        {
                            var comboBoxWidgetView = child as ComboBoxListView;
                            return comboBoxWidgetView != null && comboBoxWidgetView.Bounds.Contains(e.TapPoint) && comboBoxWidgetView.IsInEditMode;
                        });
                        // If an open drop-down list contains the tap, the tap is forwarded to the
                        // first one found, in the list's own coordinates, and handling stops.
                        // Annotations are not selected then.
                        if (openedComboBoxWidget == null || openedComboBoxWidget.Any())
                        {
                            if (openedComboBoxWidget != null && openedComboBoxWidget.First() is ComboBoxListView comboBoxListView)
                            {
                                // The tap point is made relative to the list view. Example: tap
                                // (150,300) on a list at (100,250) gives (50,50).
                                Point scaledPoint = new Point(e.TapPoint.X - comboBoxListView.Bounds.X, e.TapPoint.Y - comboBoxListView.Bounds.Y);
                                comboBoxListView.OnTap(scaledPoint);
                            }
                            return false;
                        }

                        // Lets the base container select an annotation under the tap. Only when
                        // nothing is selected and a signature is waiting to be placed does the
                        // add-signature event fire.
                        bool isSelectedWidgetView = base.OnTapToSelect(e);
                        // Need to fire the signature addition event only when the signature setting is not enabled on tap in signature widget view tap
                        if (!isSelectedWidgetView && SignatureHelper.CurrentSignatureItem != null)
                            this.OnTapToAddSignature?.Invoke(this, e);

                        // Need to deselect the selected annotation if the annotation is hidden
                        if (isSelectedWidgetView && this.SelectedAnnotationView is IAnnotationView annotationView && annotationView.Annotation.Hidden)
                        {
                            // A hidden annotation may still be hit by the base selection, so it is
                            // deselected at once and the tap is treated as not selecting anything.
                            Deselect(this.SelectedAnnotationView);
                            isSelectedWidgetView = false;
                        }

                        /// <summary>
                        /// If a text tapped over a form field, the Form item has to be selected.
                        /// </summary>
                        if (!isSelectedWidgetView && this.annotationMode == AnnotationMode.None)
                        {
                            // Form fields take taps only when no annotation was selected and no
                            // annotation mode is active.
                            Point scaledPoint = e.TapPoint;
                            IView? widgetView = null;
                            var openedFormWidget = this.Children.Where(child =>
                            {
                                var formWidgetView = child as FormWidgetView;
                                return formWidgetView != null && formWidgetView.Bounds.Contains(scaledPoint);
                            });
                            // A widget is chosen only when exactly one form widget contains the
                            // tap. Overlapping widgets under the same point produce no action.
                            if (openedFormWidget != null && openedFormWidget.Count() > 0)
                            {
                                if (openedFormWidget.Count() == 1)
                                    widgetView = openedFormWidget.FirstOrDefault();
                                if (widgetView != null && widgetView is FormWidgetView formWidget)
                                {
                                    // Restrict the action for ReadOnly formfield.
                                    if (formWidget.Widget.Field.ReadOnly)
                                        return false;
                                    // Restrict the action for IsHidden formfield.
                                    if (formWidget.Widget.Field.IsHidden)
                                        return false;
                                    // The page view is told about the tapped field before the
                                    // widget receives the tap in its own coordinates and gets
                                    // focus.
                                    if (this.Parent is PdfPageView pageView1)
                                        pageView1.OnFormFieldTapped(formWidget.Widget);
                                    // Same conversion as for the list view: the tap point relative
                                    // to the widget's top-left corner.
                                    Point scaledPoint1 = new Point(e.TapPoint.X - formWidget.Bounds.X, e.TapPoint.Y - formWidget.Bounds.Y);
                                    formWidget.OnTap(scaledPoint1);
                                    formWidget.Focus();
                                    // The drop-down of a tapped combo box is moved to the top of
                                    // the child order, so it draws above any annotation or widget
                                    // added later.
                                    this.SetComboBoxListViewZIndex(formWidget);
                                    // Other list boxes and combo boxes that do not contain the tap
                                    // are taken out of edit mode.
                                    ResetListBoxFormFieldState(scaledPoint);
                                    ResetComboBoxFormFieldState(scaledPoint);
                                    return false;
                                }
                            }
                        }
                    }
                    // Reached when the tap was handled by the page view, or when it landed on no
                    // single form widget. Open list boxes and combo boxes away from the tap are
                    // closed.
                    ResetListBoxFormFieldState(e.TapPoint);
                    ResetComboBoxFormFieldState(e.TapPoint);
                }
                // The no-page-view case also ends here without any form field reset.
                return false;
            }
        }

        /// <summary>
        /// Closes the list box form fields that do not contain the tapped point.
        /// </summary>
        /// <param name="scaledPoint">The tapped point.</param>
        private void ResetListBoxFormFieldState(Point scaledPoint)
        {
            // Every list box widget whose bounds do not contain the point leaves edit mode,
            // whether or not it was in edit mode.
            var openedListBoxWidget = this.Children.Where(child =>
            {
                var formWidgetView = child as FormWidgetView;
                if (formWidgetView != null)
                {
                    var listBoxWidgetView = formWidgetView as ListBoxWidgetView;
                    return listBoxWidgetView != null && !(listBoxWidgetView.Bounds.Contains(scaledPoint));
                }
                return false;
            });
            if (openedListBoxWidget != null && openedListBoxWidget.Count() > 0)
            {
                foreach (ListBoxWidgetView listbox in openedListBoxWidget)
                {
                    listbox.IsInEditMode = false;
                }
            }
        }

        /// <summary>
        /// Closes the combo box form fields whose field and list view do not contain the tapped point.
        /// </summary>
        /// <param name="scaledPoint">The tapped point.</param>
        private void ResetComboBoxFormFieldState(Point scaledPoint)
        {
            // Combo boxes are closed only when the point is outside both the field and its
            // computed drop-down area, so a tap on an open list item does not close it.
            var openedComboBox = this.Children.Where(child =>
            {
                var formWidgetView = child as FormWidgetView;
                if (formWidgetView != null)
                {
                    var comboBoxWidgetView = formWidgetView as ComboBoxWidgetView;
                    return comboBoxWidgetView != null && !(comboBoxWidgetView.Bounds.Contains(scaledPoint));
                }
                return false;
            });
            if (openedComboBox != null && openedComboBox.Count() > 0)
            {
                foreach (ComboBoxWidgetView comboBoxWidgetView in openedComboBox)
                {
                    ComboBoxFormField? field = comboBoxWidgetView.Widget.Field as ComboBoxFormField;
                    if (field != null)
                    {
                        // The drop-down area is recomputed with the same rule that placed it, so a
                        // list flipped above its field is also hit-tested above it.
                        Rect listViewBounds = GetComboBoxListViewBounds(field, comboBoxWidgetView.Bounds);
                        if (comboBoxWidgetView.IsInEditMode && !(listViewBounds.Contains(scaledPoint)))
                        {
                            comboBoxWidgetView.IsInEditMode = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set the respective ComboBoxListView z-index value of tapped ComboBoxWidgetView.
        /// </summary>
        /// <param name="tappedView">Tapped ComboBox view.</param>
        private void SetComboBoxListViewZIndex(FormWidgetView tappedView)
        {
            // The last index is taken before removal. After removing one child, inserting at that
            // index puts the list at the end of the children.
            var lastIndex = this.Children.Count - 1;
            ComboBoxFormField? field = tappedView.Widget.Field as ComboBoxFormField;
            if (field != null)
            {
                Rect listViewBounds = GetComboBoxListViewBounds(field, tappedView.Bounds);
                var listView = this.Children.Where(child =>
                {
                    var comboBoxListView = child as ComboBoxListView;
                    return comboBoxListView != null && comboBoxListView.Bounds == listViewBounds;
                });
                ComboBoxListView? currentListView = null;
                // If several list views match the computed bounds, the last match is moved.
                foreach (ComboBoxListView item in listView)
                {
                    currentListView = item;
                }
                if (currentListView != null)
                {
                    // Moving the list to the end of the children brings it in front of every other
                    // child.
                    this.Children.Remove(currentListView);
                    this.Children.Insert(lastIndex, currentListView);
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// This method is used to close the comboox listview after scrolling the pdf document or zoom the pdf document.
        /// </summary>
        internal void CloseAllComboBoxListView()
        {
            // Posted through DispatcherUtils.Dispatch so it can be called from scroll or zoom
            // handling. Every combo box in edit mode is taken out of edit mode.
            DispatcherUtils.Dispatch(this, () =>
            {
                var widgetView = this.Children.Where(child =>
                {
                    var formWidgetView = child as FormWidgetView;
                    if (formWidgetView != null)
                    {
                        var comboBoxWidgetView = formWidgetView as ComboBoxWidgetView;
                        return comboBoxWidgetView != null;
                    }
                    return false;
                });
                if (widgetView != null && widgetView.Count() > 0)
                {
                    foreach (ComboBoxWidgetView comboBoxWidgetView in widgetView)
                    {
                        //if open combobox list view then close.
                        if (comboBoxWidgetView.IsInEditMode)
                            comboBoxWidgetView.IsInEditMode = false;
                    }
                }
            });
        }

        internal void Unload()
        {
            // Drops references to the viewport manager and settings, and detaches every subscriber
            // of the three events, before clearing the children and calling the base Clear.
            if (this.viewportManager != null)
            {
                this.viewportManager = null;
            }
            if (this.Settings != null)
            {
                this.Settings = null;
            }
            this.Tapped = null;
            this.OnTapToAddSignature = null;
            this.Touched = null;
            // Children are cleared before Clear, so all annotation, widget and canvas views are
            // gone before the base container's cleanup runs.
            this.Children.Clear();
            this.Clear();
        }

        internal void UnfocusFormFields()
        {
            // Close all Widgets, If it in Editmode.
            var widgets = this.Children.Where(child => child is FormWidgetView);
            // Text boxes lose focus, and list boxes and combo boxes leave edit mode. Other widget
            // kinds such as check boxes are left as they are.
            foreach (var child in widgets)
            {
                if (child is TextBoxWidgetView textFormField)
                    textFormField.RemoveFocus();
                else if (child is ListBoxWidgetView listWidget)
                    listWidget.IsInEditMode = false;
                else if (child is ComboBoxWidgetView comboBoxView)
                    comboBoxView.IsInEditMode = false;
            }
        }
        #endregion

        #region Interface Methods

        /// <summary>
        /// Method will perform when long press getting triggered.
        /// </summary>
        /// <param name="e">LongPress args.</param>
        public void OnLongPress(LongPressEventArgs e)
        {
            // Only the point is recorded. This handler starts no selection or editing.
            longPressedPoint = e.TouchPoint;
        }

        public void OnDoubleTap(TapEventArgs e)
        {
            // A double tap over a sticky note opens it through the page view. A double tap over a
            // selected, unlocked free text starts editing, either through the page view on phones
            // or inline otherwise. The first matching child in child order wins.
            double actualZoomFactor = AnnotationConstants.ZoomFactor;
            Point point = e.TapPoint;

            var count = this.Children.Count;
            for (int i = 0; i < count; i++)
            {
                var view = this.Children[i] as StickyNoteAnnotationView;
                if (view != null)
                {
                    // Sticky note bounds are taken without their zoom scaling, so they match the
                    // tap coordinates.
                    var bounds = base.GetUnscalableStickyAnnotationBounds(view.Bounds);
                    // The selection border and margin are divided by the zoom because the sticky
                    // note is counter-scaled. Example: margin 10, thickness 2, zoom 2 gives an
                    // inset of 5-1=4 on each side.
                    float w = (float)(AnnotationConstants.SelectionBorderThickness / actualZoomFactor);
                    float m = (float)(AnnotationConstants.SelectionBorderMargin / actualZoomFactor);
                    float l = (float)bounds.X + (m - w);
                    float t = (float)bounds.Y + (m - w);
                    float r = (float)(bounds.Width - (2f * (m - w)));
                    float b = (float)(bounds.Height - (2f * (m - w)));

                    RectF rectF = new RectF(l, t, r, b);
                    if (rectF.Contains(point))
                    {
                        var parent = this.Parent as PdfPageView;
                        parent?.OnStickyNoteDoubleTapped(view.Annotation);
                        return;
                    }
                }
                else
                {
                    // Free text uses the inset without dividing by the zoom, the same inner area
                    // as in OnTapToSelect.
                    var freeTextView = this.Children[i] as FreeTextAnnotationView;
                    if (freeTextView != null)
                    {
                        var w = AnnotationConstants.SelectionBorderThickness;
                        var m = AnnotationConstants.SelectionBorderMargin;
                        float l = (float)freeTextView.Bounds.X + (m - w);
                        float t = (float)freeTextView.Bounds.Y + (m - w);
                        float r = (float)(freeTextView.Bounds.Width - (2f * (m - w)));
                        float b = (float)(freeTextView.Bounds.Height - (2f * (m - w)));
                        RectF rectF = new RectF(l, t, r, b);
                        // The free text must already be selected, so a first tap selects it and a
                        // double tap then edits it.
                        if (rectF.Contains(point) && freeTextView.Annotation!.IsSelected)
                        {
                            var freeTextView1 = freeTextView.Annotation as FreeTextAnnotation;
                            if (freeTextView1 != null && !(freeTextView1.IsLocked))
                            {
                                // On phones editing is handed to the page view and no inline
                                // editor is created.
                                if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
                                {
                                    (this.Parent as PdfPageView)?.OnFreeTextDoubleTapped(freeTextView1);
                                    return;
                                }

                                // On other devices the tapped view becomes the active free text,
                                // and its label is swapped for an inline editor.
                                ActiveFreeText = freeTextView;
                                EnableEditingMode(freeTextView);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enables the editing mode.
        /// </summary>
        /// <param name="freeTextView">View type.</param>
        private void EnableEditingMode(FreeTextAnnotationView freeTextView)
        {
            /// <summary>
            /// When tapped over the Freetext UI, the Freetext editor should show for making changes as direct Editing.
            /// Checked whether the next control is View type.
            /// </summary>
            if (freeTextView?.Children.Count > 0 && freeTextView.Children[0] is Border view1)
            {
                // The label inside the inner border is replaced by an editor that copies its
                // style. The editor is wrapped in a new border and placed into the outer border
                // with zero padding.
                var view2 = view1.Content as Border;
                if (view2 != null && view2.Content is Label label)
                {
                    var editor = this.CreateCustomizedEditor(label);
                    // These handlers are removed again in CreateLabelFrame. Unfocused brings focus
                    // back, ParentChanged focuses once the editor is attached, and Completed
                    // commits the text.
                    editor.Unfocused += Editor_Unfocused;
                    editor.ParentChanged += this.Editor_ParentChanged;
                    editor.Completed += this.OnTextEntered;
                    /// Disable text selection on enabling editor
                    editor.SelectAllOnFocus = false;
                    // The new frame takes the inner border's background, so the look stays the
                    // same while editing.
                    var view = this.CreateEditorFrame(view2, editor);
                    view1.Padding = 0;
                    view1.Content = view;
                }
            }
        }

        /// <summary>
        /// Handles the ParentChanged event of the Editor control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private async void Editor_ParentChanged(object? sender, EventArgs e)
        {
            // After the editor is attached, a 10 ms delay passes before the selection length is
            // set to the full text length and the editor takes focus.
            if (sender is Editor editor && editor.Parent != null)
            {
                await Task.Delay(10);
                editor.SelectionLength = editor.Text.Length;
                editor.Focus();
            }
        }

        /// <summary>
        /// Create the editor for doing the direct change of text over the free text when entered editing.
        /// </summary>
        /// <param name="label">Label.</param>
        /// <returns>Generic editor.</returns>
        private CustomizedEditor CreateCustomizedEditor(Label label)
        {
            // The editor copies the label's text, font, size, vertical alignment and color on a
            // transparent background, so switching to editing does not change how the text looks.
            var editor = new CustomizedEditor();
            editor.Background = Colors.Transparent;
            editor.Text = label.Text;
            editor.FontFamily = label.FontFamily;
            editor.FontSize = label.FontSize;
            // The editor grows as text is typed instead of scrolling.
            editor.AutoSize = EditorAutoSizeOption.TextChanges;
            editor.VerticalTextAlignment = label.VerticalTextAlignment;
            editor.TextColor = label.TextColor;
            return editor;
        }

        /// <summary>
        /// Create the editor frame for internal property settings.
        /// </summary>
        /// <param name="frame">Frame.</param>
        /// <param name="editor">Editor.</param>
        /// <returns>Border.</returns>
        private Border CreateEditorFrame(Border frame, CustomizedEditor editor)
        {
            // Stroke and background share the frame's background color, so the frame shows no
            // separate outline around the editor.
            var view = new Border
            {
                Padding = new Thickness(-2, -2, -2, -4),
                BackgroundColor = frame.BackgroundColor,
                Stroke = frame.BackgroundColor,
                StrokeShape = new RoundRectangle { CornerRadius = 0 },
                Content = editor
            };
            return view;
        }

        /// <summary>
        /// When text entered or pressed enter key, the editor should be closed as label.
        /// </summary>
        /// <param name="sender">Editor.</param>
        /// <param name="e">EventArgs.</param>
        private void OnTextEntered(object? sender, EventArgs e)
        {
            // Pressing enter commits only when the active view is a free text annotation view and
            // the event came from a CustomizedEditor.
            if ((this.ActiveFreeText as IAnnotationView)?.Annotation is FreeTextAnnotation)
            {
                if (sender is CustomizedEditor customEditor && this.ActiveFreeText is FreeTextView view)
                {
                    this.DisableEditingMode(view);
                    this.ActiveFreeText = null;
                }
            }
        }

        /// <summary>
        /// Disable the editing mode.
        /// </summary>
        /// <param name="view">View.</param>
        internal void DisableEditingMode(FreeTextView view)
        {
            // Does anything only while the inner border holds an Editor. A view already showing a
            // label is left untouched.
            var view1 = view.Children[0] as Border;
            if (view1 != null)
            {
                var view2 = view1.Content as Border;
                if (view2 != null)
                {
                    var editor = view2.Content as Editor;
                    if (editor != null)
                    {
                        view1.Padding = 0;
                        if (view is FreeTextAnnotationView freeTextView)
                        {
                            // The editor is swapped for a label frame, and the text is copied to
                            // the model only when it differs.
                            view1.Content = CreateLabelFrame(freeTextView, editor, view2);
                            var freeText = freeTextView.Annotation as FreeTextAnnotation;
                            if (freeText != null)
                            {
                                // Once editing ends, the annotation no longer counts as newly
                                // added, so ResetScaling skips it later.
                                freeText.IsNewlyAdded = false;
                                // An unconfirmed free text is also re-measured through the Text
                                // update path, so its bounds follow the new text. A confirmed one
                                // only gets its text.
                                if (!freeText.IsConfirmed)
                                {
                                    if (freeText.Text != editor.Text) freeText.SetText(editor.Text);
                                    this.UpdateAnnotationView(freeText, "Text");
                                }
                                else
                                {
                                    if (freeText.Text != editor.Text) freeText.SetText(editor.Text);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Create the label frame for internal property settings.
        /// </summary>
        /// <param name="view">Lable bounds.</param>
        /// <param name="editor">Editor.</param>
        /// <param name="frame">Frame.</param>
        /// <returns>Border.</returns>
        private Border CreateLabelFrame(FreeTextAnnotationView view, Editor editor, Border frame)
        {
            // The handlers are detached before Unfocus. Otherwise Editor_Unfocused would give
            // focus back to the editor that is being removed.
            editor.Unfocused -= Editor_Unfocused;
            editor.ParentChanged -= Editor_ParentChanged;
            editor.Completed -= OnTextEntered;
            editor.Unfocus();
            // The label is built from the editor's current text and style, so anything typed is
            // shown right away.
            var label = view.GetLabel(editor.Text, editor.FontSize, editor.FontFamily, editor.TextColor);
            Border border = new Border
            {
                Content = label,
                StrokeShape = new RoundRectangle { CornerRadius = 0 },
                Padding = 0,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = frame.BackgroundColor,
                Stroke = frame.BackgroundColor,
            };
            return border;
        }

        /// <summary>
        /// To customize the editor mode when editor loses the focus.
        /// </summary>
        /// <param name="sender">Editor view.</param>
        /// <param name="e">event.</param>
        private async void Editor_Unfocused(object? sender, FocusEventArgs e)
        {
            // After 10 ms, focus returns to the editor. Inline editing therefore keeps focus until
            // DisableEditingMode detaches this handler.
            if (sender is CustomizedEditor editor)
            {
                await Task.Delay(10);
                editor.Focus();
            }
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// To determine whether the annotation view can be selected or not.
        /// </summary>
        /// <param name="annotationView">current annotation view.</param>
        /// <param name="scaledPoint">touch point.</param>
        /// <returns>After tapped the corresponding annotation view to select.</returns>
        internal override bool CanSelectAnnotationOnTap(IView annotationView, Point scaledPoint)
        {
            // Nothing can be selected by tapping in ink eraser mode, so eraser strokes never
            // select annotations.
            PdfPageView? pageView = this.Parent as PdfPageView;
            if (pageView != null && pageView.GetAnnotationMode() == AnnotationMode.InkEraser)
            {
                return false;
            }
            // Text markup is hit only when the point falls inside one of the child rectangles
            // placed on the page, not anywhere in its overall bounds. With no children it can
            // never be hit.
            var textView = annotationView as TextMarkupAnnotationView;
            if (textView is TextMarkupAnnotationView)
            {
                if (textView.Children != null && textView.Children.Count > 0)
                {
                    for (int i = 0; i < textView.ChildPlacedPageBounds.Count; i++)
                    {
                        if (textView.ChildPlacedPageBounds[i].Contains(scaledPoint))
                            return true;
                    }
                }
                return false;
            }
            // Free text is hit-tested against its bounds without zoom scaling.
            var freeTextView = annotationView as FreeTextAnnotationView;
            if (freeTextView is FreeTextAnnotationView)
            {
                if (this.GetUnscalableBounds(freeTextView.Bounds).Contains(scaledPoint))
                {
                    return true;
                }
                return false;
            }
            // Sticky notes use their own bounds without scaling, the same bounds used for double
            // taps.
            var stickyNoteView = annotationView as StickyNoteView;
            if (stickyNoteView is StickyNoteView)
            {
                if (this.GetUnscalableStickyAnnotationBounds(stickyNoteView.Bounds).Contains(scaledPoint))
                {
                    return true;
                }

                return false;
            }

            // Every other view falls back to the base hit test.
            return base.CanSelectAnnotationOnTap(annotationView, scaledPoint);
        }

        /// <summary>
        /// Proceed when the pointer getting touched.
        /// </summary>
        /// <param name="e"></param>
        public override void OnTouch(PointerEventArgs e)
        {
            // In eraser mode the stylus status is updated before the base handling, so the base
            // already sees the current stylus state.
            if (annotationMode == AnnotationMode.InkEraser)
                this.UpdateStylusTouchStatus(e);

            // The base handling runs before subscribers are notified through Touched.
            base.OnTouch(e);
            this.Touched?.Invoke(this, e);

            // While a search is running, a press or move refreshes the page's text information, so
            // search highlights stay up to date. Search restriction is lifted for the refresh and
            // then turned on again.
            if ((e.Action == PointerActions.Moved || e.Action == PointerActions.Pressed) && this.Parent != null)
            {
                var pageView = this.Parent as PdfPageView;
                if (pageView != null)
                {
                    if (pageView.IsSearchInProgress())
                    {
                        //This code is to update the search text highlights while searching
                        pageView.RestrictSearchProcess(false);
                        pageView.SetTextInfoManager();
                        pageView.RestrictSearchProcess(true);
                    }
                }
            }

            if (e.Action == PointerActions.Pressed)
            {
                // A press marks the container as pressed and tells the page view, which closes any
                // open annotation dialog.
                this.isPressed = true;

                // Trigger a callback to close the annotation dialog if it's open
                (this.Parent as PdfPageView)?.OnAnnotationContainerTapped();
            }

            if (e.Action == PointerActions.Hover)
            {
                // On hover, each sticky note child triggers a hit test over all sticky notes. The
                // hovered flag makes sure enter and exit are each reported once per transition.
                double actualZoomFactor = AnnotationConstants.ZoomFactor;
                var count = this.Children.Count;
                for (int i = 0; i < count; i++)
                {
                    var view = this.Children[i] as StickyNoteAnnotationView;
                    if (view != null)
                    {
                        var stickyNote = this.Children.Where((v) =>
                        {
                            var stickyView = v as StickyNoteAnnotationView;
                            return stickyView != null && GetAnnotationBounds(stickyView).Contains(e.TouchPoint);
                        });
                        if (stickyNote != null)
                        {
                            var annotationView = stickyNote.FirstOrDefault();
                            var view2 = annotationView as StickyNoteAnnotationView;

                            if (view2 != null)
                            {
                                // Pointer entered is reported only on the first hover over a note,
                                // and never while a press is in progress.
                                if (!this.stickyNoteHovered && !this.isPressed)
                                {
                                    this.stickyNoteHovered = true;
                                    (this.Parent as PdfPageView)?.OnStickyNotePointerEntered(view2.Annotation);
                                }
                            }
                            else if (this.stickyNoteHovered)
                            {
                                // When no sticky note is under the pointer, a previously reported
                                // hover is ended. This runs only while the page has at least one
                                // sticky note.
                                this.stickyNoteHovered = false;
                                (this.Parent as PdfPageView)?.OnStickyNotePointerExited();
                            }
                        }
                        else if (this.stickyNoteHovered)
                        {
                            this.stickyNoteHovered = false;
                            (this.Parent as PdfPageView)?.OnStickyNotePointerExited();
                        }
                    }
                }
            }

            if (e.Action == PointerActions.Released || e.Action == PointerActions.Cancelled)
            {
                // Release or cancel ends the press, so hover notifications can resume.
                this.isPressed = false;
            }

        }

        /// <summary>
        /// The flag is true only when the pointer is a stylus and ink input is set to stylus mode.
        /// Every other combination resets it to false.
        /// </summary>
        private void UpdateStylusTouchStatus(PointerEventArgs e)
        {
            if (this.Settings != null)
            {
                if (e.PointerDeviceType == PointerDeviceType.Stylus && this.Settings.Ink.TouchScreenInputMode == TouchScreenInputMode.Stylus)
                    this.Settings.Ink.IsStylusModeWithStylusTouch = true;
                else
                    this.Settings.Ink.IsStylusModeWithStylusTouch = false;
            }
        }

        /// <summary>
        /// Determine whether the ink view can be erased or not.
        /// </summary>
        /// <param name="inkView">Ink View.</param>
        /// <returns>Return true if the ink view can be erased.</returns>
        internal override bool CanEraseInkView(InteractiveGraphicsView inkView)
        {
            // Erasing follows the same edit permission as moving. Ink views without an annotation,
            // or an unloaded container, allow erasing.
            var item = inkView as IAnnotationView;
            if (item != null && item.Annotation != null && this.Settings != null)
            {
                var annotation = item.Annotation;
                return this.Settings.CanEdit(annotation);
            }
            else return true;
        }

        /// <summary>
        /// Erase the specific ink points of the given ink annotation.
        /// </summary>
        /// <param name="annotation">Ink annotation.</param>
        /// <param name="touchPoint">Touch point.</param>
        /// <param name="eraserThickness">Eraser thickness.</param>
        internal void EraseInk(Annotation annotation, PointF touchPoint, float eraserThickness)
        {
            // Finds the ink view for the given annotation, scales the touch point into view units,
            // and erases through the base container, then writes the remaining points back to the
            // model.
            foreach (var child in this.Children)
            {
                if (child is InkDrawableView inkView && inkView is IAnnotationView annotationView && this.CanEraseInkView(inkView))
                {
                    // A view is matched by equal bounding box. The points collection is then
                    // checked for the same object, so two inks with identical boxes do not both
                    // get erased.
                    if (annotationView.Annotation!.BoundingBox == annotation.BoundingBox)
                    {
                        // Calculate the translated touch point location over ink view translation
                        float translatedPointX = (float)(touchPoint.X * AnnotationConstants.PageSizeMultiplier);
                        float translatedPointY = (float)(touchPoint.Y * AnnotationConstants.PageSizeMultiplier);
                        PointF translatedTouchPoints = new PointF(translatedPointX, translatedPointY);
                        // Only ink annotations take part. The model's points collection is
                        // replaced with the points returned by the base eraser.
                        if (annotation is InkAnnotation inkAnnotation && annotationView.Annotation is InkAnnotation inkAnnotationView)
                        {
                            if (inkAnnotation.PointsCollection == inkAnnotationView.PointsCollection)
                            {
                                // Touch point example: page point (50,80) with multiplier 2 is
                                // erased at (100,160) in the view.
                                var erasedPointsCollection = base.EraseInkPoints(translatedTouchPoints, inkView, eraserThickness);
                                inkAnnotation.PointsCollection = erasedPointsCollection;
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
