using Microsoft.Maui.Dispatching;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Pdf.Interactive;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Reads the annotations and form fields of the loaded document into the viewer's collections, hands them to the page views
    /// that show them, and passes the page views' annotation, form field and link interactions on to the viewer as events.</summary>
    internal class AnnotationsLoader : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>The dispatcher of the thread that created the loader (the UI thread); collections change on it.</summary>
        private readonly IDispatcher? dispatcher;

        /// <summary>The page view that last showed each page (by page number); its annotations and widgets are on it.</summary>
        private readonly Dictionary<int, PdfPageView> pageViews = new Dictionary<int, PdfPageView>();

        /// <summary>The annotations removed in the viewer since they were last written to the document.</summary>
        private readonly List<Annotation> removedAnnotations = new List<Annotation>();

        /// <summary>The PDF annotation (and its page index) that each viewer annotation was read from, imported from or last written to.</summary>
        private readonly Dictionary<Annotation, (PdfAnnotation Pdf, int PageIndex)> sources = new Dictionary<Annotation, (PdfAnnotation Pdf, int PageIndex)>();

        /// <summary>The annotations changed since they were last written to the document.</summary>
        private readonly HashSet<Annotation> changedAnnotations = new HashSet<Annotation>();

        /// <summary>The document manager of the loaded document.</summary>
        private PdfDocumentManager? documentManager;

        /// <summary>The annotation mode.</summary>
        private AnnotationMode annotationMode;

        /// <summary>The sticky note the pointer entered last.</summary>
        private StickyNoteAnnotation? hoveredStickyNote;

        /// <summary>The page layout mode.</summary>
        private PageLayoutMode pageLayoutMode;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="AnnotationsLoader"/> class.</summary>
        internal AnnotationsLoader()
        {
            this.dispatcher = Dispatcher.GetForCurrentThread();
            this.Annotations = new ObservableCollection<Annotation>();
            this.Annotations.CollectionChanged += this.Annotations_CollectionChanged;
            this.FormFields = new ObservableCollection<FormField>();
            this.FormFields.CollectionChanged += this.FormFields_CollectionChanged;
            this.FormWidgets = new ObservableCollection<Widget>();
        }

        #endregion

        #region Events

        /// <summary>Occurs when the annotation mode or the page layout mode changes.</summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>Occurs when the user added an annotation.</summary>
        internal event EventHandler<AnnotationEventArgs>? AnnotationAdded;

        /// <summary>Occurs when an annotation is selected.</summary>
        internal event EventHandler<AnnotationEventArgs>? AnnotationSelected;

        /// <summary>Occurs when an annotation is deselected.</summary>
        internal event EventHandler<AnnotationEventArgs>? AnnotationDeselected;

        /// <summary>Occurs when a page is tapped with a signature chosen; the event data hold the signature placed at the tap.</summary>
        internal event EventHandler<AnnotationEventArgs>? PageTappedToAddSignature;

        /// <summary>Occurs when a sticky note is double tapped.</summary>
        internal event EventHandler<AnnotationEventArgs>? StickyNoteDoubleTapped;

        /// <summary>Occurs when a sticky note is selected.</summary>
        internal event EventHandler<AnnotationEventArgs>? StickyNoteSelected;

        /// <summary>Occurs when the pointer enters a sticky note.</summary>
        internal event EventHandler<AnnotationEventArgs>? StickyNotePointerEntered;

        /// <summary>Occurs when the pointer leaves a sticky note.</summary>
        internal event EventHandler<AnnotationEventArgs>? StickyNotePointerExited;

        /// <summary>Occurs when a free text annotation is double tapped.</summary>
        internal event EventHandler<AnnotationEventArgs>? FreeTextAnnotationDoubleTapped;

        /// <summary>Occurs when a property of an annotation in the collection changed.</summary>
        internal event PropertyChangedEventHandler? AnnotationPropertyChanged;

        /// <summary>Occurs before a property of an annotation in the collection changes.</summary>
        internal event EventHandler<AnnotationPropertyChangingEventArgs>? AnnotationPropertyChanging;

        /// <summary>Occurs when a property of a form field changed.</summary>
        internal event PropertyChangedEventHandler? FormFieldPropertyChanged;

        /// <summary>Occurs when a property of a form field's widget changed.</summary>
        internal event PropertyChangedEventHandler? FormWidgetPropertyChanged;

        /// <summary>Occurs when a form field gains or loses focus.</summary>
        internal event EventHandler<FormFieldFocusChangedEvenArgs>? FormFieldFocusChanged;

        /// <summary>Occurs when a form field is tapped.</summary>
        internal event EventHandler<FormFieldEventArgs>? FormFieldTapped;

        /// <summary>Occurs when ink is erased.</summary>
        internal event EventHandler<Syncfusion.Maui.Core.Annotations.InkErasedEventArgs>? InkErased;

        /// <summary>Occurs when a page is tapped.</summary>
        internal event EventHandler? PageTapped;

        /// <summary>Occurs when the annotation layer of a page is tapped.</summary>
        internal event EventHandler? AnnotationContainerTapped;

        /// <summary>Occurs when an ink session ends; the inks drawn in it are confirmed.</summary>
        internal event EventHandler<InkSessionEndedEventArgs>? InkSessionEnded;

        /// <summary>Occurs when a link is tapped.</summary>
        internal event EventHandler<LinkTappedEventArgs>? LinkTapped;

        /// <summary>Occurs when panning should be turned on or off (while an annotation is dragged).</summary>
        internal event EventHandler<PanModeChangeRequestedEventArgs>? PanModeChangeRequested;

        #endregion

        #region Properties

        /// <summary>Gets or sets the annotation settings.</summary>
        internal AnnotationSettings? Settings { get; set; }

        /// <summary>Gets or sets a value indicating whether links to places in the document are followed.</summary>
        internal bool EnableDocumentLinkNavigation { get; set; } = true;

        /// <summary>Gets or sets a value indicating whether hyperlinks are followed.</summary>
        internal bool EnableHyperlinkNavigation { get; set; } = true;

        /// <summary>Gets or sets the annotations kept from the previous document (to add again when the same document loads).</summary>
        internal List<Annotation>? BackupAnnotation { get; set; }

        /// <summary>Gets or sets the annotation mode; leaving the ink mode ends the ink session.</summary>
        internal AnnotationMode AnnotationMode
        {
            get => this.annotationMode;
            set
            {
                if (this.annotationMode != value)
                {
                    // Ending the session while the mode is still Ink hands the unconfirmed inks to
                    // InkSessionEnded before the new mode is seen. -1 skips no page.
                    if (this.annotationMode == AnnotationMode.Ink)
                    {
                        this.EndInkSession(-1);
                    }

                    this.annotationMode = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.AnnotationMode)));
                }
            }
        }

        /// <summary>Gets or sets the page layout mode.</summary>
        internal PageLayoutMode PageLayoutMode
        {
            get => this.pageLayoutMode;
            set
            {
                if (this.pageLayoutMode != value)
                {
                    this.pageLayoutMode = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.PageLayoutMode)));
                }
            }
        }

        /// <summary>Gets a value indicating whether a text markup mode is on.</summary>
        internal bool IsTextMarkupAnnotationMode
        {
            get
            {
                return this.AnnotationMode == AnnotationMode.Highlight || this.AnnotationMode == AnnotationMode.Underline
                    || this.AnnotationMode == AnnotationMode.StrikeOut || this.AnnotationMode == AnnotationMode.Squiggly;
            }
        }

        /// <summary>Gets a value indicating whether ink is drawn with a stylus only (fingers pan and zoom).</summary>
        internal bool IsInkModeWithStylus
        {
            // False when Settings is null, even in Ink mode.
            get { return this.AnnotationMode == AnnotationMode.Ink && this.Settings?.Ink.TouchScreenInputMode == TouchScreenInputMode.Stylus; }
        }

        /// <summary>Gets or sets a value indicating whether a text search runs.</summary>
        internal bool IsSearchStarted { get; set; }

        /// <summary>Gets the inks of the running ink session, not yet confirmed.</summary>
        internal List<InkAnnotation>? UnconfirmedInks { get; } = new List<InkAnnotation>();

        /// <summary>Gets the bookmarks the user added.</summary>
        internal ObservableCollection<Bookmark>? CustomBookmarks { get; private set; }

        /// <summary>Gets the annotations of the document.</summary>
        internal ObservableCollection<Annotation>? Annotations { get; }

        /// <summary>Gets the form fields of the document.</summary>
        internal ObservableCollection<FormField> FormFields { get; }

        /// <summary>Gets the widgets of the form fields.</summary>
        internal ObservableCollection<Widget>? FormWidgets { get; }

        /// <summary>Gets or sets a value indicating whether a polyline or polygon is being drawn.</summary>
        internal bool IsPolylineOrPolygonStarted { get; set; }

        /// <summary>Gets or sets the page number of the last tap of a polyline or polygon.</summary>
        internal int PreviouslyTappedPageNumber { get; set; }

        /// <summary>Gets or sets a value indicating whether the taps of a polyline or polygon fall on one page.</summary>
        internal bool TappedOnSamePage { get; set; }

        #endregion

        #region Methods

        /// <summary>Hands the loader the document manager.</summary>
        internal void SetDocumentManager(PdfDocumentManager documentManager)
        {
            this.documentManager = documentManager;
        }

        /// <summary>Creates the collection of the user's bookmarks; the document holds none that the library reads.</summary>
        internal void GetLoadedCustomBookmarks()
        {
            // An existing collection is kept, so the user's bookmarks survive a second call.
            this.CustomBookmarks ??= new ObservableCollection<Bookmark>();
        }

        /// <summary>Reads the annotations of a page that the viewer draws itself, but those it wrote or imported into the page already; runs off the UI thread.</summary>
        internal void LoadAnnotations(Syncfusion.Pdf.PdfPageBase page, int pageNumber, CancellationToken token)
        {
            List<(Annotation, PdfAnnotation)> annotations = new List<(Annotation, PdfAnnotation)>();
            List<PdfAnnotation> pageAnnotations;
            lock (this.sources)
            {
                // PDF annotations that the viewer already holds, because it read, imported or
                // wrote them, are left out. Reading a page again after a Save or an import
                // therefore adds no duplicates. The lock is needed because this runs off the UI
                // thread while the UI thread may change sources.
                pageAnnotations = page.Annotations.Except(this.sources.Values.Select(source => source.Pdf)).ToList();
            }

            foreach (PdfAnnotation loaded in pageAnnotations)
            {
                // A cancelled read returns without adding anything, so a page is never half added.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                if (AnnotationsConverter.ToAnnotation(loaded, pageNumber) is Annotation annotation)
                {
                    annotations.Add((annotation, loaded));
                }
            }

            if (annotations.Count > 0)
            {
                // The annotations are added on the UI thread because the collection and the page
                // views belong to it.
                this.RunOnUIThread(() =>
                {
                    // An unload cancels the token: what was read for an unloaded document is not added.
                    if (!token.IsCancellationRequested)
                    {
                        this.AddLoadedAnnotations(pageNumber, annotations);
                    }
                });
            }
        }

        /// <summary>Reads the fields of the document's form into form fields with their widgets; runs off the UI thread.</summary>
        internal void LoadFormFields(Syncfusion.Pdf.Parsing.PdfLoadedDocument document, CancellationToken token)
        {
            // A document without a form adds no fields.
            if (document.Form == null)
            {
                return;
            }

            List<FormField> fields = new List<FormField>();
            foreach (PdfLoadedField loaded in document.Form.Fields)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                FormField? field = this.CreateFormField(loaded);
                // Kinds of field that CreateFormField does not handle return null and are skipped.
                if (field != null)
                {
                    fields.Add(field);
                }
            }

            this.RunOnUIThread(() =>
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // A field and its widgets are added in one pass on the UI thread. Adding the field
                // to FormFields subscribes its widgets' events.
                foreach (FormField field in fields)
                {
                    this.FormFields.Add(field);
                    foreach (Widget widget in field.Widgets)
                    {
                        this.FormWidgets?.Add(widget);
                    }
                }
            });
        }

        /// <summary>Hands a page view the annotations of its page, once a view.</summary>
        internal void RenderAnnotations(PdfPageView pageView)
        {
            // A view that already got its page's annotations is skipped. A new view for the same
            // page number replaces the old one in pageViews and gets them all again.
            if (this.Annotations == null || (this.pageViews.TryGetValue(pageView.PageNumber, out PdfPageView? shown) && shown == pageView))
            {
                return;
            }

            this.pageViews[pageView.PageNumber] = pageView;
            // Ascending ZOrder hands the lowest annotation to the view first, so later ones lie
            // above it.
            foreach (Annotation annotation in this.Annotations.Where(annotation => annotation.PageNumber == pageView.PageNumber).OrderBy(annotation => annotation.ZOrder).ToList())
            {
                pageView.AddOrQueueAnnotation(annotation);
            }
        }

        /// <summary>Hands a page view the widgets of the form fields on its page.</summary>
        internal void RenderFormFields(PdfPageView pageView)
        {
            if (this.FormWidgets == null)
            {
                return;
            }

            // Widget page indexes start at 0 and page numbers at 1, so page 1 shows the widgets
            // with index 0.
            foreach (Widget widget in this.FormWidgets.Where(widget => widget.PageIndex == pageView.PageNumber - 1).ToList())
            {
                pageView.AddOrQueueFormWidget(widget);
            }
        }

        /// <summary>Adds a link view over each link of a page that goes to a web address or a place in the document, once a view.</summary>
        internal void RenderLinkAnnotations(PdfPageView pageView)
        {
            Syncfusion.Pdf.Parsing.PdfLoadedDocument? document = this.documentManager?.LoadedDocument;
            // Pages outside the document get no links. A view that already has link views keeps
            // them, so each link is added once per view.
            if (document == null || pageView.PageNumber < 1 || pageView.PageNumber > document.PageCount || pageView.Children.OfType<LinkView>().Any())
            {
                return;
            }

            double scale = AnnotationConstants.PageSizeMultiplier;
            foreach (PdfLoadedAnnotation link in document.Pages[pageView.PageNumber - 1].Annotations.Where(link => link is PdfLoadedUriAnnotation || link is PdfLoadedDocumentLinkAnnotation))
            {
                // The view keeps the bounds unscaled; only its layout bounds are multiplied by
                // PageSizeMultiplier.
                Rect bounds = new Rect(link.Bounds.X, link.Bounds.Y, link.Bounds.Width, link.Bounds.Height);
                PdfDestination? destination = (link as PdfLoadedDocumentLinkAnnotation)?.Destination;
                LinkView view = new LinkView
                {
                    Uri = (link as PdfLoadedUriAnnotation)?.Uri,
                    Destination = destination == null ? null : new Point(destination.Location.X, destination.Location.Y),
                    DestinationPageNumber = destination == null ? 0 : destination.PageIndex + 1,
                    PageNumber = pageView.PageNumber,
                    UnscaledBounds = bounds,
                };
                pageView.Children.Add(view);
                AbsoluteLayout.SetLayoutBounds(view, new Rect(bounds.X * scale, bounds.Y * scale, bounds.Width * scale, bounds.Height * scale));
            }
        }

        /// <summary>Marks every annotation's view for drawing again at the new zoom; the page view clears the mark when drawn.</summary>
        internal void RefreshAnnotations()
        {
            if (this.Annotations == null)
            {
                return;
            }

            // The collection is copied first, so setting the mark does not iterate the live
            // collection.
            foreach (Annotation annotation in this.Annotations.ToList())
            {
                // Annotation_Changed ignores this property, so a zoom never marks every annotation
                // as changed for the next Save.
                annotation.SetMarkAnnotationViewDirty(true);
            }
        }

        /// <summary>Notes that an annotation was removed from, or added back to, the document.</summary>
        internal void UpdateRemovedAnnotationCollection(Annotation annotation, bool removed)
        {
            lock (this.sources)
            {
                // The lock is needed because ApplyAnnotations reads and clears this list under the
                // same lock.
                if (removed)
                {
                    this.removedAnnotations.Add(annotation);
                }
                else
                {
                    this.removedAnnotations.Remove(annotation);
                }
            }
        }

        /// <summary>Writes the loaded document to the stream, with the viewer's annotations and the form fields' values.</summary>
        internal void Save(Stream stream, CancellationToken token)
        {
            // Cancellation is checked only before writing starts; a Save that has begun runs to
            // the end.
            token.ThrowIfCancellationRequested();
            // The annotations and field values are put into the document first, so the saved
            // stream holds the viewer's state.
            this.ApplyAnnotations();
            this.WriteFormFieldValues();
            this.documentManager?.LoadedDocument?.Save(stream);
        }

        /// <summary>Writes the document to print to the stream.</summary>
        internal void SaveDocumentForPrinting(Stream stream, CancellationToken token)
        {
            this.Save(stream, token);
        }

        /// <summary>Writes the viewer's annotations (only the given ones, when given) in a data format: XFDF or JSON.</summary>
        internal void ExportAnnotations(Stream stream, AnnotationDataFormat format, CancellationToken token, List<Annotation>? annotations)
        {
            token.ThrowIfCancellationRequested();
            if (this.documentManager?.LoadedDocument is Syncfusion.Pdf.Parsing.PdfLoadedDocument document)
            {
                // ApplyAnnotations first gives every annotation in the collection on a page of the
                // document a PDF annotation. Given annotations that still have none are left out
                // of the list.
                this.ApplyAnnotations();
                lock (this.sources)
                {
                    document.ExportAnnotations(stream, (Syncfusion.Pdf.Parsing.AnnotationDataFormat)format, annotations?.Where(this.sources.ContainsKey).Select(annotation => this.sources[annotation].Pdf).ToList());
                }
            }
        }

        /// <summary>Reads annotations in a data format (XFDF or JSON) into the document and returns them as the viewer's, to be added.</summary>
        internal List<Annotation>? ImportAndGetAnnotations(Stream stream, AnnotationDataFormat format, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            if (this.documentManager?.LoadedDocument is not Syncfusion.Pdf.Parsing.PdfLoadedDocument document)
            {
                return null;
            }

            List<Annotation> imported = new List<Annotation>();
            lock (this.sources)
            {
                foreach (PdfAnnotation pdf in document.ImportAnnotations(stream, (Syncfusion.Pdf.Parsing.AnnotationDataFormat)format))
                {
                    // The page is found by searching each page's annotations. With no match the
                    // index is -1, which gives the annotation page number 0.
                    int pageIndex = document.Pages.ToList().FindIndex(page => page.Annotations.Contains(pdf));
                    if (AnnotationsConverter.ToAnnotation(pdf, pageIndex + 1) is Annotation annotation)
                    {
                        // Recording the source keeps LoadAnnotations from reading this annotation
                        // again and keeps ApplyAnnotations from writing it a second time.
                        this.sources[annotation] = (pdf, pageIndex);
                        this.Forward(annotation);
                        imported.Add(annotation);
                    }
                }
            }

            return imported;
        }

        /// <summary>Writes the values of the form fields to the stream in a data format.</summary>
        internal void ExportFormData(Stream stream, DataFormat format, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            this.WriteFormFieldValues();
            this.documentManager?.LoadedDocument?.Form?.ExportData(stream, ToLibraryFormat(format), string.Empty);
        }

        /// <summary>Reads field values in a data format from the stream into the form fields; what the data do not name keeps its value.</summary>
        internal void ImportFormData(Stream stream, DataFormat format, bool continueImportOnError, CancellationToken token)
        {
            PdfLoadedForm? form = this.documentManager?.LoadedDocument?.Form;
            if (form == null || token.IsCancellationRequested)
            {
                return;
            }

            // The viewer's current values are written first, so fields that the data do not name
            // keep them when read back below.
            this.WriteFormFieldValues();
            form.ImportData(stream, ToLibraryFormat(format), continueImportOnError);
            foreach (FormField field in this.FormFields)
            {
                // Fields are matched by name; the first loaded field with that name gives the
                // value.
                if (form.Fields.FirstOrDefault(loaded => loaded.Name == field.Name) is PdfLoadedField loaded)
                {
                    ReadFormFieldValue(field, loaded);
                }
            }
        }

        /// <summary>Takes an annotation the user added: into the collection (once), into the ink session when inks aggregate, and raises <see cref="AnnotationAdded"/>.</summary>
        internal void OnAnnotationAdded(Annotation annotation)
        {
            // Adding an annotation already in the collection a second time is skipped, but the
            // event is still raised.
            if (this.Annotations != null && !this.Annotations.Contains(annotation))
            {
                this.Annotations.Add(annotation);
                this.Forward(annotation);
            }

            // An annotation added back is taken off the removed list, so ApplyAnnotations does not
            // take it out of its page.
            this.UpdateRemovedAnnotationCollection(annotation, false);
            // Inks are held back as Wet only when strokes aggregate in Ink mode; others are final
            // at once.
            if (annotation is InkAnnotation ink && this.AnnotationMode == AnnotationMode.Ink && this.Settings?.Ink.AggregateInkStrokes == true)
            {
                ink.State = InkState.Wet;
                this.UnconfirmedInks?.Add(ink);
            }

            this.AnnotationAdded?.Invoke(this, new AnnotationEventArgs(annotation));
        }

        /// <summary>Raises <see cref="AnnotationSelected"/>.</summary>
        internal void OnAnnotationSelected(AnnotationEventArgs args)
        {
            this.AnnotationSelected?.Invoke(this, args);
        }

        /// <summary>Raises <see cref="AnnotationDeselected"/>.</summary>
        internal void OnAnnotationDeselected(AnnotationEventArgs args)
        {
            this.AnnotationDeselected?.Invoke(this, args);
        }

        /// <summary>Raises <see cref="AnnotationContainerTapped"/>.</summary>
        internal void OnAnnotationContainerTapped()
        {
            this.AnnotationContainerTapped?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Raises <see cref="FormFieldTapped"/> for the widget's field.</summary>
        internal void OnFormFieldTapped(Widget widget)
        {
            this.FormFieldTapped?.Invoke(this, new FormFieldEventArgs(widget.Field));
        }

        /// <summary>Raises <see cref="FreeTextAnnotationDoubleTapped"/>.</summary>
        internal void OnFreeTextDoubleTapped(FreeTextAnnotation annotation)
        {
            this.FreeTextAnnotationDoubleTapped?.Invoke(this, new AnnotationEventArgs(annotation));
        }

        /// <summary>Raises <see cref="InkErased"/>.</summary>
        internal void OnInkErased(Syncfusion.Maui.Core.Annotations.InkErasedEventArgs args)
        {
            this.InkErased?.Invoke(this, args);
        }

        /// <summary>Raises <see cref="LinkTapped"/> when the link's kind of navigation is on, once a tap: the page's second look at the tap, while its layer marks the click handled, raises none.</summary>
        internal void OnLinkTapped(LinkView linkView)
        {
            bool isHyperlink = !string.IsNullOrEmpty(linkView.Uri);
            // A link whose parent is not a page view counts as allowed. A non-empty Uri makes it a
            // hyperlink, anything else a link to a place in the document.
            if ((linkView.Parent as PdfPageView)?.CanInvokeHyperlinkEvent() != false && ((isHyperlink && this.EnableHyperlinkNavigation) || (!isHyperlink && this.EnableDocumentLinkNavigation)))
            {
                this.LinkTapped?.Invoke(this, new LinkTappedEventArgs(linkView));
            }
        }

        /// <summary>Raises <see cref="PageTapped"/>.</summary>
        internal void OnPageTapped(PdfPageView pageView)
        {
            this.PageTapped?.Invoke(pageView, EventArgs.Empty);
        }

        /// <summary>Raises <see cref="StickyNoteDoubleTapped"/>.</summary>
        internal void OnStickyNoteDoubleTapped(StickyNoteAnnotation annotation)
        {
            this.StickyNoteDoubleTapped?.Invoke(this, new AnnotationEventArgs(annotation));
        }

        /// <summary>Raises <see cref="StickyNotePointerEntered"/>.</summary>
        internal void OnStickyNotePointerEntered(StickyNoteAnnotation annotation)
        {
            this.hoveredStickyNote = annotation;
            this.StickyNotePointerEntered?.Invoke(this, new AnnotationEventArgs(annotation));
        }

        /// <summary>Raises <see cref="StickyNoteSelected"/>.</summary>
        internal void OnStickyNoteSelected(StickyNoteAnnotation annotation)
        {
            this.StickyNoteSelected?.Invoke(this, new AnnotationEventArgs(annotation));
        }

        /// <summary>Raises <see cref="StickyNotePointerExited"/> for the sticky note the pointer entered last.</summary>
        internal void OnStickyNotePointerExited()
        {
            // The exit event is raised once per enter; a second exit with no note entered raises
            // nothing.
            if (this.hoveredStickyNote != null)
            {
                this.StickyNotePointerExited?.Invoke(this, new AnnotationEventArgs(this.hoveredStickyNote));
                this.hoveredStickyNote = null;
            }
        }

        /// <summary>Places a copy of the chosen signature (drawn, typed or an image) with its centre at the tapped point, once, and raises <see cref="PageTappedToAddSignature"/>.</summary>
        internal void OnTapToAddSignature(int pageNumber, Syncfusion.Drawing.PointF point)
        {
            Annotation? signature = null;
            if (SignatureHelper.CurrentSignatureItem is InkAnnotation ink)
            {
                RectF bounds = ink.BoundingBox;
                // Every point is shifted by the distance from the ink's centre to the tap. For
                // example, with the centre at (50, 20) and a tap at (200, 300), dx is 150 and dy
                // is 280. The pair (40, 10) then becomes (190, 290).
                float dx = point.X - bounds.Center.X;
                float dy = point.Y - bounds.Center.Y;
                // The points alternate x and y, so even indexes take dx and odd indexes take dy.
                List<List<float>> points = ink.PointsCollection.Select(stroke => stroke.Select((value, index) => value + (index % 2 == 0 ? dx : dy)).ToList()).ToList();
                signature = new InkAnnotation(points, pageNumber) { Color = ink.Color, BorderWidth = ink.BorderWidth, IsSignature = true };
            }
            else if (SignatureHelper.CurrentSignatureItem is StampAnnotation { Stream: null, View: Border { Content: Label typed } })
            {
                // A typed signature is a stamp without an image whose view is a bordered label.
                // Its text, font and colour make a new stamp at the tapped point. A null font
                // becomes an empty string.
                signature = new StampAnnotation(pageNumber, new Point(point.X, point.Y), typed.Text, typed.FontFamily ?? string.Empty, typed.TextColor);
            }
            else if (SignatureHelper.CurrentSignatureItem is StampAnnotation stamp && stamp.Stream != null)
            {
                RectF bounds = stamp.BoundingBox;
                // The image is copied, so the placed stamp does not share a stream, or its
                // position, with the chosen item.
                MemoryStream copy = new MemoryStream();
                // The source is rewound before copying, so the whole image is copied even after
                // earlier reads. The copy is rewound so it is read from its start.
                stamp.Stream.Position = 0;
                stamp.Stream.CopyTo(copy);
                copy.Position = 0;
                // The image keeps its size and is centred on the tap. For example, with width 120,
                // height 40 and a tap at (300, 500), the rectangle is (240, 480, 120, 40).
                signature = new StampAnnotation(copy, pageNumber, new RectF(point.X - bounds.Width / 2, point.Y - bounds.Height / 2, bounds.Width, bounds.Height)) { IsSignature = true };
            }

            if (signature != null)
            {
                // Clearing the chosen item means the next tap places nothing; each choice gives
                // one signature.
                SignatureHelper.CurrentSignatureItem = null;
                this.PageTappedToAddSignature?.Invoke(this, new AnnotationEventArgs(signature));
            }
        }

        /// <summary>Ends the ink session: raises <see cref="InkSessionEnded"/> with the unconfirmed inks, but for those of the page to skip (-1 for none).</summary>
        internal void EndInkSession(int pageNumberToSkip)
        {
            if (this.UnconfirmedInks != null && this.UnconfirmedInks.Count > 0)
            {
                // The handlers get a copy of the list; the unconfirmed inks themselves are not
                // cleared here.
                this.InkSessionEnded?.Invoke(this, new InkSessionEndedEventArgs(this.UnconfirmedInks.ToList(), pageNumberToSkip));
            }
        }

        /// <summary>Raises <see cref="PanModeChangeRequested"/>.</summary>
        internal void RequestPanModeChange(bool enablePan, PointerDeviceType pointerType)
        {
            this.PanModeChangeRequested?.Invoke(this, new PanModeChangeRequestedEventArgs(enablePan, pointerType));
        }

        /// <summary>Clears what was loaded for the document.</summary>
        internal void Unload()
        {
            // The mode is set first, so an ink session still running ends while its inks are
            // listed, before they are cleared below.
            this.AnnotationMode = AnnotationMode.None;
            this.Annotations?.Clear();
            this.FormFields.Clear();
            this.FormWidgets?.Clear();
            this.UnconfirmedInks?.Clear();
            this.CustomBookmarks?.Clear();
            // These are cleared under the lock because loads running off the UI thread read them.
            lock (this.sources)
            {
                this.removedAnnotations.Clear();
                this.sources.Clear();
                this.changedAnnotations.Clear();
            }
            // Clearing the views lets RenderAnnotations hand annotations again to views of a newly
            // loaded document.
            this.pageViews.Clear();
            this.IsPolylineOrPolygonStarted = false;
        }

        /// <summary>Clears the loader and lets go of the document manager.</summary>
        internal void Dispose()
        {
            this.Unload();
            this.documentManager = null;
        }

        /// <summary>Adds annotations read off the UI thread, and hands them to the view that shows their page.</summary>
        private void AddLoadedAnnotations(int pageNumber, List<(Annotation Annotation, PdfAnnotation Pdf)> annotations)
        {
            this.pageViews.TryGetValue(pageNumber, out PdfPageView? pageView);
            foreach ((Annotation annotation, PdfAnnotation pdf) in annotations)
            {
                // Each annotation goes above those already on its page. For example, with 3 on the
                // page, the first read gets 3 and the next 4, because each one is added before the
                // next is counted.
                annotation.ZOrder = this.Annotations!.Count(existing => existing.PageNumber == pageNumber);
                lock (this.sources)
                {
                    // Page numbers start at 1 and page indexes at 0.
                    this.sources[annotation] = (pdf, pageNumber - 1);
                }

                this.Annotations.Add(annotation);
                this.Forward(annotation);
                pageView?.AddOrQueueAnnotation(annotation);
            }
        }

        /// <summary>Brings the document's annotations in step with the viewer's: the removed and changed ones are taken out of their pages, the new and changed ones added as written now.</summary>
        private void ApplyAnnotations()
        {
            if (this.documentManager?.LoadedDocument is not Syncfusion.Pdf.Parsing.PdfLoadedDocument document || this.Annotations == null)
            {
                return;
            }

            lock (this.sources)
            {
                // Removed and changed annotations that were written lose their PDF annotation.
                // Changed ones then have no source, so the loop below writes them again as they
                // are now. Removed ones that were never written are simply dropped.
                foreach (Annotation annotation in this.removedAnnotations.Concat(this.changedAnnotations).Where(this.sources.ContainsKey).ToList())
                {
                    (PdfAnnotation pdf, int pageIndex) = this.sources[annotation];
                    document.Pages[pageIndex].Annotations.Remove(pdf);
                    this.sources.Remove(annotation);
                }

                // The lists are cleared before writing, so the next call starts from this point.
                this.removedAnnotations.Clear();
                this.changedAnnotations.Clear();
                // Only annotations without a source and on a page of the document are written.
                // Those on other pages stay unwritten until their page number is in range.
                foreach (Annotation annotation in this.Annotations.ToList().Where(annotation => !this.sources.ContainsKey(annotation) && annotation.PageNumber >= 1 && annotation.PageNumber <= document.PageCount))
                {
                    // Annotations the converter cannot turn into a PDF annotation stay without a
                    // source.
                    if (AnnotationsConverter.ToPdf(annotation) is PdfAnnotation pdf)
                    {
                        document.Pages[annotation.PageNumber - 1].Annotations.Add(pdf);
                        this.sources[annotation] = (pdf, annotation.PageNumber - 1);
                    }
                }
            }
        }

        /// <summary>Notes the changes of the annotations in the collection, to write them again.</summary>
        private void Annotations_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (Annotation annotation in e.OldItems?.OfType<Annotation>() ?? Enumerable.Empty<Annotation>())
            {
                annotation.PropertyChanged -= this.Annotation_Changed;
            }

            foreach (Annotation annotation in e.NewItems?.OfType<Annotation>() ?? Enumerable.Empty<Annotation>())
            {
                // Removing before adding keeps one subscription per annotation, even when an
                // annotation is added again.
                annotation.PropertyChanged -= this.Annotation_Changed;
                annotation.PropertyChanged += this.Annotation_Changed;
            }
        }

        /// <summary>Notes that an annotation changed, unless only its view is to be drawn again.</summary>
        private void Annotation_Changed(object? sender, PropertyChangedEventArgs e)
        {
            // The dirty mark is set on every annotation at each zoom, so it is not counted as a
            // change.
            if (sender is Annotation annotation && e.PropertyName != nameof(Annotation.MarkAnnotationViewDirty))
            {
                lock (this.sources)
                {
                    this.changedAnnotations.Add(annotation);
                }
            }
        }

        /// <summary>Creates the form field of a loaded field, with its value and a widget (colours and border as the PDF sets them) for each of its widgets.</summary>
        private FormField? CreateFormField(PdfLoadedField loaded)
        {
            // The page is that of the first widget, and 0 when the field has no widget.
            int pageNumber = loaded.Widgets.Count > 0 ? loaded.Widgets[0].PageIndex + 1 : 0;
            FormField field;
            switch (loaded)
            {
                case PdfLoadedTextBoxField text:
                    field = new TextFormField(text.Name, pageNumber) { TextAlignment = text.TextAlignment, FontSize = text.FontSize, IsPassword = text.Password, MaxLength = text.MaxLength, IsMultiLine = text.Multiline };
                    break;
                case PdfLoadedCheckBoxField checkBox:
                    // A check box with more than one widget is treated as a group with one checked
                    // index. The style is matched by name; Enum.Parse throws when a name has no
                    // match in CheckBoxStyle.
                    field = new CheckboxFormField(checkBox.Name, pageNumber) { IsMutuallyExclusive = checkBox.Widgets.Count > 1, Style = Enum.Parse<CheckBoxStyle>(checkBox.Style.ToString()) };
                    break;
                case PdfLoadedRadioButtonListField radio:
                    field = new RadioButtonFormField(radio.Name, pageNumber);
                    break;
                case PdfLoadedComboBoxField comboBox:
                    field = new ComboBoxFormField(comboBox.Name, pageNumber, comboBox.Items);
                    break;
                case PdfLoadedListBoxField listBox:
                    field = new ListBoxFormField(listBox.Name, pageNumber, listBox.Items.ToList()) { IsMultiSelect = listBox.MultiSelect };
                    break;
                case PdfLoadedSignatureField signature:
                    field = new SignatureFormField(signature.Name, pageNumber);
                    break;
                case PdfLoadedButtonField button:
                    field = new ButtonFormField(button.Name, pageNumber) { Text = button.Text, BackBrush = button.BackBrush, Destination = button.Destination };
                    break;
                default:
                    return null;
            }

            ReadFormFieldValue(field, loaded);
            field.ReadOnly = loaded.ReadOnly;
            field.IsRequired = loaded.Required;
            // Widgets with a negative page index are skipped.
            foreach (PdfLoadedWidget loadedWidget in loaded.Widgets.Where(widget => widget.PageIndex >= 0))
            {
                RectF bounds = new RectF(loadedWidget.Bounds.X, loadedWidget.Bounds.Y, loadedWidget.Bounds.Width, loadedWidget.Bounds.Height);
                // Radio widgets keep their own value, which is what SelectedItem holds.
                Widget widget = field is RadioButtonFormField ? new RadioButtonWidget(field, bounds, loadedWidget.PageIndex, loadedWidget.Value)
                    : field is CheckboxFormField ? new CheckBoxWidget(field, bounds, loadedWidget.PageIndex)
                    : new Widget(field, bounds, loadedWidget.PageIndex);
                // Empty PDF colours fall back to a transparent background and border and black
                // text.
                widget.SetBackgroundColor(ToColor(loadedWidget.BackColor, Colors.Transparent));
                widget.SetBorderColor(ToColor(loadedWidget.BorderColor, Colors.Transparent));
                widget.SetForegroundColor(ToColor(loadedWidget.ForeColor, Colors.Black));
                widget.SetBorderWidth(loadedWidget.BorderWidth);
                field.Widgets.Add(widget);
            }

            // A field is hidden only when it has widgets and every loaded widget is hidden; a
            // field without widgets is never hidden.
            field.IsHidden = field.Widgets.Count > 0 && loaded.Widgets.All(widget => widget.Hidden);
            return field;
        }

        /// <summary>Gives a form field the value of its loaded field.</summary>
        private static void ReadFormFieldValue(FormField field, PdfLoadedField loaded)
        {
            switch (field, loaded)
            {
                case (TextFormField text, PdfLoadedTextBoxField loadedText):
                    text.Text = loadedText.Text;
                    break;
                case (CheckboxFormField checkBox, PdfLoadedCheckBoxField loadedCheckBox):
                    // A check box group reads the selected index; a single box reads the checked
                    // state.
                    if (checkBox.IsMutuallyExclusive)
                    {
                        checkBox.CheckedIndex = loadedCheckBox.SelectedIndex;
                    }
                    else
                    {
                        checkBox.IsChecked = loadedCheckBox.Checked;
                    }

                    break;
                case (RadioButtonFormField radio, PdfLoadedRadioButtonListField loadedRadio):
                    // An index of -1 or beyond the widgets leaves no item selected.
                    radio.SelectedItem = loadedRadio.SelectedIndex >= 0 && loadedRadio.SelectedIndex < loadedRadio.Widgets.Count ? loadedRadio.Widgets[loadedRadio.SelectedIndex].Value : null;
                    break;
                case (ComboBoxFormField comboBox, PdfLoadedComboBoxField loadedComboBox):
                    comboBox.SelectedItem = loadedComboBox.SelectedIndex >= 0 ? loadedComboBox.SelectedValue : null;
                    break;
                case (ListBoxFormField listBox, PdfLoadedListBoxField loadedListBox):
                    // Indexes outside the items are dropped.
                    string[] items = loadedListBox.SelectedIndexes.Where(index => index >= 0 && index < loadedListBox.Items.Length).Select(index => loadedListBox.Items[index]).ToArray();
                    // The items are replaced only when they differ, so reading the same selection
                    // raises no change.
                    if (!listBox.SelectedItems.SequenceEqual(items))
                    {
                        listBox.SelectedItems.Clear();
                        items.ToList().ForEach(listBox.SelectedItems.Add);
                    }

                    break;
            }
        }

        /// <summary>Gives the loaded document's fields the values of the form fields, for Save and export.</summary>
        private void WriteFormFieldValues()
        {
            PdfLoadedForm? form = this.documentManager?.LoadedDocument?.Form;
            if (form == null)
            {
                return;
            }

            foreach (FormField field in this.FormFields.ToList())
            {
                // A field with no loaded field of the same name and kind matches no case and keeps
                // the document's value.
                switch (field, form.Fields.FirstOrDefault(loaded => loaded.Name == field.Name))
                {
                    case (TextFormField text, PdfLoadedTextBoxField loadedText):
                        loadedText.Text = text.Text;
                        break;
                    case (CheckboxFormField checkBox, PdfLoadedCheckBoxField loadedCheckBox):
                        // A checked single box keeps its selected index if it has one, else gets
                        // 0; an unchecked one gets -1. For example, a box checked in the viewer
                        // with SelectedIndex -1 is written as 0.
                        loadedCheckBox.SelectedIndex = checkBox.IsMutuallyExclusive ? checkBox.CheckedIndex : checkBox.IsChecked ? Math.Max(0, loadedCheckBox.SelectedIndex) : -1;
                        break;
                    case (RadioButtonFormField radio, PdfLoadedRadioButtonListField loadedRadio):
                        // When no widget has the selected value, -1 is written.
                        loadedRadio.SelectedIndex = loadedRadio.Widgets.ToList().FindIndex(widget => widget.Value == radio.SelectedItem);
                        break;
                    case (ComboBoxFormField comboBox, PdfLoadedComboBoxField loadedComboBox):
                        // A null selection is written as an empty string.
                        loadedComboBox.SelectedValue = comboBox.SelectedItem ?? string.Empty;
                        break;
                    case (ListBoxFormField listBox, PdfLoadedListBoxField loadedListBox):
                        // Items not among the field's items are left out.
                        loadedListBox.SelectedIndexes = listBox.SelectedItems.Select(item => Array.IndexOf(loadedListBox.Items, item)).Where(index => index >= 0).ToArray();
                        break;
                }
            }
        }

        /// <summary>Gets the PDF library's data format of the viewer's.</summary>
        private static Syncfusion.Pdf.Parsing.DataFormat ToLibraryFormat(DataFormat format)
        {
            // Any value not named here is exported as XFDF.
            return format switch
            {
                DataFormat.Fdf => Syncfusion.Pdf.Parsing.DataFormat.Fdf,
                DataFormat.Json => Syncfusion.Pdf.Parsing.DataFormat.Json,
                DataFormat.Xml => Syncfusion.Pdf.Parsing.DataFormat.Xml,
                _ => Syncfusion.Pdf.Parsing.DataFormat.Xfdf,
            };
        }

        /// <summary>Gets the colour of a PDF colour, or the given one when it is empty.</summary>
        internal static Color ToColor(Syncfusion.Pdf.Graphics.PdfColor color, Color empty)
        {
            return color.IsEmpty ? empty : Color.FromRgb(color.R, color.G, color.B);
        }

        /// <summary>Runs the action on the UI thread: now when called there, else through its dispatcher.</summary>
        private void RunOnUIThread(Action action)
        {
            // Without a dispatcher, or when already on the UI thread, the action runs at once on
            // the calling thread.
            if (this.dispatcher != null && this.dispatcher.IsDispatchRequired)
            {
                this.dispatcher.Dispatch(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>Passes on the property changes of an annotation that the loader took in (read, imported or drawn); the viewer listens itself to those it is given.</summary>
        private void Forward(Annotation annotation)
        {
            // Removing first keeps one subscription when an annotation is taken in more than once.
            annotation.PropertyChanged -= this.Annotation_PropertyChanged;
            annotation.PropertyChanging -= this.Annotation_PropertyChanging;
            annotation.PropertyChanged += this.Annotation_PropertyChanged;
            annotation.PropertyChanging += this.Annotation_PropertyChanging;
        }

        /// <summary>Passes on the property and focus changes of the form fields and their widgets while they are in the collection.</summary>
        private void FormFields_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (FormField field in e.OldItems?.OfType<FormField>() ?? Enumerable.Empty<FormField>())
            {
                field.PropertyChanged -= this.FormField_PropertyChanged;
                field.FocusChanged -= this.FormField_FocusChanged;
                // Handlers are removed from the field's widgets as they are now.
                field.Widgets.ForEach(widget => widget.PropertyChanged -= this.Widget_PropertyChanged);
            }

            foreach (FormField field in e.NewItems?.OfType<FormField>() ?? Enumerable.Empty<FormField>())
            {
                field.PropertyChanged += this.FormField_PropertyChanged;
                field.FocusChanged += this.FormField_FocusChanged;
                field.Widgets.ForEach(widget => widget.PropertyChanged += this.Widget_PropertyChanged);
            }
        }

        /// <summary>Raises <see cref="AnnotationPropertyChanged"/>.</summary>
        private void Annotation_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            this.AnnotationPropertyChanged?.Invoke(sender, e);
        }

        /// <summary>Raises <see cref="AnnotationPropertyChanging"/>.</summary>
        private void Annotation_PropertyChanging(object? sender, AnnotationPropertyChangingEventArgs e)
        {
            this.AnnotationPropertyChanging?.Invoke(sender, e);
        }

        /// <summary>Raises <see cref="FormFieldPropertyChanged"/>.</summary>
        private void FormField_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            this.FormFieldPropertyChanged?.Invoke(sender, e);
        }

        /// <summary>Raises <see cref="FormWidgetPropertyChanged"/>.</summary>
        private void Widget_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            this.FormWidgetPropertyChanged?.Invoke(sender, e);
        }

        /// <summary>Raises <see cref="FormFieldFocusChanged"/>.</summary>
        private void FormField_FocusChanged(object? sender, bool hasFocus)
        {
            if (sender is FormField field)
            {
                this.FormFieldFocusChanged?.Invoke(this, new FormFieldFocusChangedEvenArgs(field, hasFocus));
            }
        }

        #endregion
    }
}
