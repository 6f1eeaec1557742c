// Stand-in for the maker's annotation engine (Syncfusion.Maui.Core.Annotations): the layer over a page that holds the
// annotation views at their layout bounds, selects one on a tap by hit test, moves and resizes the selected one by touch,
// erases ink under the eraser, and tells its owner through events. Points are in container units; a view whose layout
// size is multiplied by the zoom factor has Scale 1 / zoom factor and scales from its top-left corner.
using Syncfusion.Maui.Core.Internals;
using PointerEventArgs = Syncfusion.Maui.Core.Internals.PointerEventArgs;

namespace Syncfusion.Maui.Core.Annotations
{
    /// <summary>Holds, selects, moves, resizes and erases the annotation views of a page.</summary>
    public class AnnotationContainer : SfView, ITouchListener, ITapGestureListener
    {
        #region Fields

        /// <summary>How far from a resize handle a touch still takes it, in screen units.</summary>
        private const float HandleTouchRadius = 12;

        /// <summary>The selected view.</summary>
        private InteractiveGraphicsView? selectedAnnotationView;

        /// <summary>Whether a drawing canvas takes the input.</summary>
        private bool isDrawingModeOn;

        /// <summary>The eraser, while ink is being erased.</summary>
        private InkEraserView? inkEraserView;

        /// <summary>The handle being dragged (see <see cref="InteractiveGraphicsView.GetHandlePoints"/>), or -1 when the view is moved.</summary>
        private int dragHandle = -1;

        /// <summary>The pointer that moves or resizes the selected view.</summary>
        private long? dragPointerId;

        /// <summary>Where the move or resize began.</summary>
        private Point dragStartPoint;

        /// <summary>The layout bounds of the selected view when the move or resize began.</summary>
        private Rect dragStartBounds;

        /// <summary>Whether an eraser stroke is going on.</summary>
        private bool isErasing;

        /// <summary>The ink views that the eraser stroke changed.</summary>
        private readonly List<InkDrawableView> erasedInkViews = new List<InkDrawableView>();

        /// <summary>The strokes of each changed ink view before the eraser stroke, in page units.</summary>
        private readonly List<List<List<float>>> erasedOldValues = new List<List<List<float>>>();

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="AnnotationContainer"/> class; it listens to its own touches and taps.</summary>
        public AnnotationContainer()
        {
            this.AddTouchListener(this);
            this.AddGestureListener(this);
        }

        #endregion

        #region Events

        /// <summary>Occurs when an added annotation view is handed on (see <see cref="OnAnnotationViewAdded"/>).</summary>
        public event EventHandler<AnnotationViewEventArgs>? AnnotationViewAdded;

        /// <summary>Occurs when an annotation view is selected.</summary>
        public event EventHandler<AnnotationViewEventArgs>? AnnotationViewSelected;

        /// <summary>Occurs when the selected annotation view is deselected.</summary>
        public event EventHandler<AnnotationViewEventArgs>? AnnotationViewDeselected;

        /// <summary>Occurs when the selected annotation view was moved or resized, with its layout bounds before and after.</summary>
        public event EventHandler<AnnotationViewEditedEventArgs>? AnnotationViewEdited;

        /// <summary>Occurs when an eraser stroke has ended that changed ink.</summary>
        public event EventHandler<InkErasedEventArgs>? InkErased;

        /// <summary>Occurs when a move or resize of the selected view begins.</summary>
        public event EventHandler<PointerEventArgs>? AnnotationDragBegan;

        /// <summary>Occurs when a move or resize of the selected view ends.</summary>
        public event EventHandler<PointerEventArgs>? AnnotationDragEnded;

        #endregion

        #region Properties

        /// <summary>Gets the selected annotation view, while it is still a child.</summary>
        public InteractiveGraphicsView? SelectedAnnotationView => this.selectedAnnotationView?.Parent == this ? this.selectedAnnotationView : null;

        /// <summary>Gets a value indicating whether the page is being zoomed; no move or resize begins then.</summary>
        internal virtual bool IsZooming => false;

        /// <summary>Gets the multiplier from page units to container units.</summary>
        internal virtual double PageSizeMultiplier => 1;

        /// <summary>Gets a value indicating whether the selected view can be moved.</summary>
        internal virtual bool CanMoveSelectedAnnotation => true;

        /// <summary>Gets a value indicating whether the selected view can be resized.</summary>
        internal virtual bool CanResizeSelectedAnnotation => true;

        /// <summary>Gets the zoom factor of the page: container units times the zoom factor are screen units.</summary>
        internal virtual float ZoomFactor => 1;

        /// <summary>Gets the largest size of a resized view, in page units.</summary>
        internal virtual Size AnnotationMaxSize => new Size(double.PositiveInfinity, double.PositiveInfinity);

        /// <summary>Gets the smallest size of a resized view, in page units.</summary>
        internal virtual Size AnnotationMinimumSize => Size.Zero;

        /// <summary>Gets a value indicating whether only a stylus erases; touches of other pointers are left to the page.</summary>
        internal virtual bool IsStylusMode => false;

        /// <summary>Gets the width to height ratio that a resized stamp or signature keeps.</summary>
        internal virtual float SelectedAnnotationAspectRatio => 1f;

        /// <summary>Gets or sets a value indicating whether a drawing canvas takes the input; views are then not selected, moved or resized.</summary>
        internal bool IsDrawingModeOn
        {
            get => this.isDrawingModeOn;
            set
            {
                this.isDrawingModeOn = value;
                if (value && this.SelectedAnnotationView != null)
                {
                    this.Deselect(this.SelectedAnnotationView);
                }
            }
        }

        /// <summary>Gets or sets the eraser; while one is set and a child, touches erase ink instead of moving views.</summary>
        internal InkEraserView? InkEraserView
        {
            get => this.inkEraserView?.Parent == this ? this.inkEraserView : null;
            set
            {
                if (this.inkEraserView != null)
                {
                    this.Children.Remove(this.inkEraserView);
                }

                this.inkEraserView = value;
                if (value != null)
                {
                    value.IsVisible = false;
                    value.InputTransparent = true;
                    this.Children.Add(value);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>Handles a pointer: erases under the eraser, or moves or resizes the selected view.</summary>
        public virtual void OnTouch(PointerEventArgs e)
        {
            if (this.InkEraserView != null)
            {
                this.OnEraserTouch(this.InkEraserView, e);
                return;
            }

            switch (e.Action)
            {
                case PointerActions.Pressed:
                    this.BeginDrag(e);
                    break;
                case PointerActions.Moved:
                    if (this.dragPointerId == e.Id)
                    {
                        this.Drag(e.TouchPoint);
                    }

                    break;
                case PointerActions.Released:
                case PointerActions.Cancelled:
                    if (this.dragPointerId == e.Id)
                    {
                        this.EndDrag(e);
                    }

                    break;
            }
        }

        /// <inheritdoc/>
        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            this.OnTapToSelect(e);
        }

        /// <summary>Selects the topmost view under a tap, or deselects when the tap hits none; returns whether a view was hit.</summary>
        internal virtual bool OnTapToSelect(TapEventArgs e)
        {
            if (this.IsDrawingModeOn)
            {
                return false;
            }

            for (int i = this.Children.Count - 1; i >= 0; i--)
            {
                if (this.Children[i] is InteractiveGraphicsView view && view.IsVisible && !view.InputTransparent && this.CanSelectAnnotationOnTap(view, e.TapPoint))
                {
                    this.Select(view, false);
                    return true;
                }
            }

            if (this.SelectedAnnotationView != null)
            {
                this.Deselect(this.SelectedAnnotationView);
            }

            return false;
        }

        /// <summary>Gets whether a tap at the point can select the view: the point is within the view as shown.</summary>
        internal virtual bool CanSelectAnnotationOnTap(IView annotationView, Point scaledPoint)
        {
            return annotationView is InteractiveGraphicsView view && this.GetAnnotationBounds(view).Contains(scaledPoint);
        }

        /// <summary>Gets whether the eraser may erase the ink view.</summary>
        internal virtual bool CanEraseInkView(InteractiveGraphicsView inkView)
        {
            return true;
        }

        /// <summary>Selects a view (deselecting the selected one); raises <see cref="AnnotationViewSelected"/> unless silently.</summary>
        internal void Select(InteractiveGraphicsView view, bool silently)
        {
            if (view == this.SelectedAnnotationView)
            {
                return;
            }

            if (this.SelectedAnnotationView != null)
            {
                this.Deselect(this.SelectedAnnotationView);
            }

            this.selectedAnnotationView = view;
            view.IsSelected = true;
            view.InvalidateDrawable();
            if (!silently)
            {
                this.AnnotationViewSelected?.Invoke(this, new AnnotationViewEventArgs(view));
            }
        }

        /// <summary>Deselects the view if it is the selected one.</summary>
        internal void Deselect(InteractiveGraphicsView view)
        {
            if (view != this.selectedAnnotationView)
            {
                return;
            }

            this.selectedAnnotationView = null;
            this.dragPointerId = null;
            view.IsSelected = false;
            view.InvalidateDrawable();
            this.AnnotationViewDeselected?.Invoke(this, new AnnotationViewEventArgs(view));
        }

        /// <summary>Puts a view among the children by its z-order, at the given layout bounds.</summary>
        internal void AddAnnotationView(InteractiveGraphicsView view, Rect bounds, int zIndex)
        {
            AbsoluteLayout.SetLayoutBounds(view, bounds);
            this.Children.Insert(this.GetChildIndex(zIndex), view);
        }

        /// <summary>Gets the child index for a z-order: before the first annotation view of a higher z-order, else after the last annotation view.</summary>
        internal int GetChildIndex(int zIndex)
        {
            int lastAnnotationView = -1;
            for (int i = 0; i < this.Children.Count; i++)
            {
                if (this.Children[i] is InteractiveGraphicsView view)
                {
                    if (view.OriginalZIndex > zIndex)
                    {
                        return i;
                    }

                    lastAnnotationView = i;
                }
            }

            return lastAnnotationView >= 0 ? lastAnnotationView + 1 : Math.Clamp(zIndex, 0, this.Children.Count);
        }

        /// <summary>Hands on a view that the user has added: raises <see cref="AnnotationViewAdded"/>.</summary>
        internal void OnAnnotationViewAdded(InteractiveGraphicsView? view)
        {
            if (view != null)
            {
                this.AnnotationViewAdded?.Invoke(this, new AnnotationViewEventArgs(view));
            }
        }

        /// <summary>Erases the strokes of an ink view within the eraser at a point (container units); returns the strokes left, in page units.</summary>
        internal List<List<float>> EraseInkPoints(PointF point, InkDrawableView inkView, float eraserThickness)
        {
            float radius = eraserThickness / 2 / this.ZoomFactor;
            List<List<float>> kept = new List<List<float>>();
            foreach (List<float> stroke in inkView.PointsCollection)
            {
                List<List<float>> pieces = new List<List<float>> { new List<float>() };
                for (int i = 0; i + 1 < stroke.Count; i += 2)
                {
                    if (inkView.ToContainerPoint(stroke[i], stroke[i + 1]).Distance(point) <= radius)
                    {
                        pieces.Add(new List<float>());
                    }
                    else
                    {
                        pieces[^1].Add(stroke[i]);
                        pieces[^1].Add(stroke[i + 1]);
                    }
                }

                // A stroke that the eraser cut keeps only the pieces that still make a line.
                kept.AddRange(pieces.Count == 1 ? pieces : pieces.Where(piece => piece.Count >= 4));
            }

            inkView.PointsCollection = kept;
            inkView.InvalidateDrawable();
            return this.ToPageUnits(kept);
        }

        /// <summary>Gets layout bounds as shown when the view's layout size is multiplied by a zoom factor of at least 1.</summary>
        internal Rect GetUnscalableBounds(Rect bounds)
        {
            return this.ZoomFactor >= 1 ? new Rect(bounds.X, bounds.Y, bounds.Width / this.ZoomFactor, bounds.Height / this.ZoomFactor) : bounds;
        }

        /// <summary>Gets the layout bounds of a sticky note as shown: it keeps its size on the screen at every zoom factor.</summary>
        internal Rect GetUnscalableStickyAnnotationBounds(Rect bounds)
        {
            return new Rect(bounds.X, bounds.Y, bounds.Width / this.ZoomFactor, bounds.Height / this.ZoomFactor);
        }

        /// <summary>Gets the bounds of a view as shown in the container: its frame scaled from the top-left corner.</summary>
        internal Rect GetAnnotationBounds(InteractiveGraphicsView view)
        {
            return new Rect(view.X, view.Y, view.Width * view.Scale, view.Height * view.Scale);
        }

        #endregion

        #region Private Methods

        /// <summary>Starts a move or resize when the press is on the selected view or one of its handles.</summary>
        private void BeginDrag(PointerEventArgs e)
        {
            InteractiveGraphicsView? view = this.SelectedAnnotationView;
            if (view == null || !view.IsVisible || this.IsDrawingModeOn || this.IsZooming)
            {
                return;
            }

            Rect shown = this.GetAnnotationBounds(view);
            this.dragHandle = this.CanResizeSelectedAnnotation ? this.GetHandleAt(shown, e.TouchPoint) : -1;
            if (this.dragHandle < 0 && !(this.CanMoveSelectedAnnotation && shown.Contains(e.TouchPoint)))
            {
                return;
            }

            this.dragPointerId = e.Id;
            this.dragStartPoint = e.TouchPoint;
            this.dragStartBounds = AbsoluteLayout.GetLayoutBounds(view);
            this.AnnotationDragBegan?.Invoke(this, e);
        }

        /// <summary>Moves or resizes the selected view to follow the pointer.</summary>
        private void Drag(Point point)
        {
            InteractiveGraphicsView? view = this.SelectedAnnotationView;
            if (view == null)
            {
                return;
            }

            double scale = view.Scale;
            Rect start = new Rect(this.dragStartBounds.X, this.dragStartBounds.Y, this.dragStartBounds.Width * scale, this.dragStartBounds.Height * scale);
            double dx = point.X - this.dragStartPoint.X;
            double dy = point.Y - this.dragStartPoint.Y;
            Rect shown = this.dragHandle < 0 ? this.Move(start, dx, dy) : this.Resize(view, start, dx, dy);
            Rect bounds = new Rect(shown.X, shown.Y, shown.Width / scale, shown.Height / scale);
            AbsoluteLayout.SetLayoutBounds(view, bounds);
            view.IsResizing = this.dragHandle >= 0;
            view.Arrange(bounds);
            view.IsResizing = false;
            view.InvalidateDrawable();
        }

        /// <summary>Ends a move or resize: raises <see cref="AnnotationViewEdited"/> when the bounds changed, then <see cref="AnnotationDragEnded"/>.</summary>
        private void EndDrag(PointerEventArgs e)
        {
            this.dragPointerId = null;
            InteractiveGraphicsView? view = this.SelectedAnnotationView;
            Rect bounds = view != null ? AbsoluteLayout.GetLayoutBounds(view) : this.dragStartBounds;
            if (view != null && bounds != this.dragStartBounds)
            {
                this.AnnotationViewEdited?.Invoke(this, new AnnotationViewEditedEventArgs(view, this.dragStartBounds, bounds));
            }

            this.AnnotationDragEnded?.Invoke(this, e);
        }

        /// <summary>Moves shown bounds by an offset, keeping them within the container.</summary>
        private Rect Move(Rect shown, double dx, double dy)
        {
            double x = shown.X + dx;
            double y = shown.Y + dy;
            if (this.Width > 0 && this.Height > 0)
            {
                x = Math.Max(0, Math.Min(x, this.Width - shown.Width));
                y = Math.Max(0, Math.Min(y, this.Height - shown.Height));
            }

            return new Rect(x, y, shown.Width, shown.Height);
        }

        /// <summary>Drags the edges of the dragged handle, within the container, the minimum and maximum sizes and, for stamps and signatures, the aspect ratio.</summary>
        private Rect Resize(InteractiveGraphicsView view, Rect shown, double dx, double dy)
        {
            bool left = this.dragHandle is 0 or 6 or 7;
            bool right = this.dragHandle is 2 or 3 or 4;
            bool top = this.dragHandle is 0 or 1 or 2;
            bool bottom = this.dragHandle is 4 or 5 or 6;
            double x1 = shown.Left + (left ? dx : 0);
            double x2 = shown.Right + (right ? dx : 0);
            double y1 = shown.Top + (top ? dy : 0);
            double y2 = shown.Bottom + (bottom ? dy : 0);
            if (this.Width > 0 && this.Height > 0)
            {
                x1 = Math.Max(0, x1);
                x2 = Math.Min(this.Width, x2);
                y1 = Math.Max(0, y1);
                y2 = Math.Min(this.Height, y2);
            }

            double minimumWidth = this.AnnotationMinimumSize.Width * this.PageSizeMultiplier;
            double minimumHeight = this.AnnotationMinimumSize.Height * this.PageSizeMultiplier;
            double width = Math.Max(minimumWidth, Math.Min(x2 - x1, this.AnnotationMaxSize.Width * this.PageSizeMultiplier));
            double height = Math.Max(minimumHeight, Math.Min(y2 - y1, this.AnnotationMaxSize.Height * this.PageSizeMultiplier));
            float ratio = this.SelectedAnnotationAspectRatio;
            if ((view is StampView || view is InkDrawableView { IsSignature: true }) && ratio > 0)
            {
                if (this.dragHandle is 1 or 5)
                {
                    width = height * ratio;
                }
                else
                {
                    height = width / ratio;
                }
            }

            double x = left ? shown.Right - width : shown.Left;
            double y = top ? shown.Bottom - height : shown.Top;
            return new Rect(x, y, width, height);
        }

        /// <summary>Gets the resize handle of shown bounds that a point takes, or -1.</summary>
        private int GetHandleAt(Rect shown, Point point)
        {
            float inset = InteractiveGraphicsView.HandleRadius / this.ZoomFactor;
            RectF selector = new RectF((float)shown.X + inset, (float)shown.Y + inset, (float)shown.Width - (2 * inset), (float)shown.Height - (2 * inset));
            PointF[] handles = InteractiveGraphicsView.GetHandlePoints(selector);
            PointF touch = new PointF((float)point.X, (float)point.Y);
            int nearest = -1;
            for (int i = 0; i < handles.Length; i++)
            {
                if (handles[i].Distance(touch) <= HandleTouchRadius / this.ZoomFactor && (nearest < 0 || handles[i].Distance(touch) < handles[nearest].Distance(touch)))
                {
                    nearest = i;
                }
            }

            return nearest;
        }

        /// <summary>Moves the eraser with the pointer and erases the ink under it; when the stroke ends raises <see cref="InkErased"/>.</summary>
        private void OnEraserTouch(InkEraserView eraser, PointerEventArgs e)
        {
            if (this.IsStylusMode && e.PointerDeviceType != PointerDeviceType.Stylus)
            {
                return;
            }

            switch (e.Action)
            {
                case PointerActions.Pressed:
                    this.isErasing = true;
                    this.ShowEraser(eraser, e.TouchPoint);
                    this.EraseAt(eraser, e.TouchPoint);
                    break;
                case PointerActions.Moved:
                    this.ShowEraser(eraser, e.TouchPoint);
                    if (this.isErasing)
                    {
                        this.EraseAt(eraser, e.TouchPoint);
                    }

                    break;
                case PointerActions.Released:
                case PointerActions.Cancelled:
                    eraser.IsVisible = false;
                    if (this.isErasing && this.erasedInkViews.Count > 0)
                    {
                        List<InkDrawableView> views = this.erasedInkViews.ToList();
                        List<List<List<float>>> oldValues = this.erasedOldValues.ToList();
                        this.erasedInkViews.Clear();
                        this.erasedOldValues.Clear();
                        this.InkErased?.Invoke(this, new InkErasedEventArgs(views, oldValues, views.Select(view => this.ToPageUnits(view.PointsCollection)).ToList()));
                    }

                    this.isErasing = false;
                    break;
            }
        }

        /// <summary>Shows the eraser centred on a point, as wide on the screen as its thickness.</summary>
        private void ShowEraser(InkEraserView eraser, Point point)
        {
            double size = eraser.Thickness / this.ZoomFactor;
            Rect bounds = new Rect(point.X - (size / 2), point.Y - (size / 2), size, size);
            AbsoluteLayout.SetLayoutBounds(eraser, bounds);
            eraser.IsVisible = true;
            eraser.Arrange(bounds);
            eraser.InvalidateDrawable();
        }

        /// <summary>Erases every erasable ink view within reach of the eraser at a point, keeping the strokes each had before the eraser stroke.</summary>
        private void EraseAt(InkEraserView eraser, Point point)
        {
            double reach = eraser.Thickness / 2 / this.ZoomFactor;
            foreach (InkDrawableView inkView in this.Children.OfType<InkDrawableView>().ToList())
            {
                Rect shown = this.GetAnnotationBounds(inkView);
                if (!inkView.IsVisible || !this.CanEraseInkView(inkView) || !new Rect(shown.X - reach, shown.Y - reach, shown.Width + (2 * reach), shown.Height + (2 * reach)).Contains(point))
                {
                    continue;
                }

                List<List<float>> before = this.ToPageUnits(inkView.PointsCollection);
                int pointsBefore = inkView.PointsCollection.Sum(stroke => stroke.Count);
                this.EraseInkPoints(new PointF((float)point.X, (float)point.Y), inkView, eraser.Thickness);
                if (inkView.PointsCollection.Sum(stroke => stroke.Count) < pointsBefore && !this.erasedInkViews.Contains(inkView))
                {
                    this.erasedInkViews.Add(inkView);
                    this.erasedOldValues.Add(before);
                }
            }
        }

        /// <summary>Converts strokes from container units to page units.</summary>
        private List<List<float>> ToPageUnits(List<List<float>> strokes)
        {
            return strokes.Select(stroke => stroke.Select(value => (float)(value / this.PageSizeMultiplier)).ToList()).ToList();
        }

        #endregion
    }
}
