/*
 * Connects the viewer to its helper managers and turns their events into viewer behaviour. The
 * viewport manager, document manager and annotations loader are each hooked up once, guarded by a
 * null check or a flag, and CheckAnnotationsLoaderReady creates the document manager before
 * handing it to the loader. Command handlers accept loosely typed parameters and pass them to the
 * public navigation, save, load and search methods. Annotation and form-field events from the
 * loader can be vetoed against AnnotationSettings, recorded as undo commands in changeTracker, and
 * raised again as viewer events. The sticky note dialog follows scrolling through the shared
 * focusedStickyNote field, and a lazily built toast shows short messages.
 */
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Core.Annotations;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Graphics.Internals;
using Microsoft.Maui.Controls.Shapes;
using Color = Microsoft.Maui.Graphics.Color;
using Application = Microsoft.Maui.Controls.Application;
using PdfPageSettings = Syncfusion.Pdf.PdfPageSettings;
using PdfDocument = Syncfusion.Pdf.PdfDocument;
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a control that is used to views PDF documents with annotations feature.
    /// </summary>
    public partial class SfPdfViewer : SfView, ITouchListener, IThemeElement
    {
        #region Internal Properties

        /// <summary>
        /// Gets or sets the toast background property.
        /// </summary>
        internal Color ToastBackgroundColor { get => (Color)GetValue(ToastBackgroundColorProperty); set => SetValue(ToastBackgroundColorProperty, value); }

        /// <summary>
        /// Gets or sets the toast background property.
        /// </summary>
        internal Color ToastTextColor { get => (Color)GetValue(ToastTextColorProperty); set => SetValue(ToastTextColorProperty, value); }

        #endregion Internal Properties

        #region Private methods 

        /// <summary>
        /// Fills the event arguments with the exception and message, passes null for the other two
        /// data slots, and raises DocumentLoadFailed only if something is subscribed.
        /// </summary>
        private void NotifyDocumentLoadingFailed(Exception exception, string? message)
        {
            DocumentLoadFailedEventArgs args = new DocumentLoadFailedEventArgs();
            args.SetData(exception, message, null, null);
            DocumentLoadFailed?.Invoke(this, args);
        }

        /// <summary>
        /// Executes the command to navigate to a specific page.
        /// </summary>
        /// <param name="destinationPage">The page number to navigate to.</param>
        private void OnGoToPageCommand(object destinationPage)
        {
            // Going through ToString lets the command accept a boxed int or a numeric string, so
            // both 5 and "5" lead to GoToPage(5). Text that is not a number is ignored without any
            // error.
            if (int.TryParse(destinationPage.ToString(), out int result))
            {
                GoToPage(result);
            }
        }

        /// <summary>
        /// Executes the command to scroll to a specific offset.
        /// </summary>
        /// <param name="parameter">The offset values as an array [x, y]</param>
        private void OnScrollToOffsetCommand(object parameter)
        {
            // Only an array of exactly two doubles is accepted, read as x then y; for example new
            // double[] { 0, 250 } scrolls to x 0, y 250. Any other shape is ignored.
            if (parameter is double[] offsetArray && offsetArray.Length == 2)
            {
                double offsetX = offsetArray[0];
                double offsetY = offsetArray[1];
                ScrollToOffset(offsetX, offsetY);
            }
        }

        /// <summary>
        /// Executes the command to save the document.
        /// </summary>
        /// <param name="parameter">The save parameter (stream)</param>
        private void OnSaveDocumentCommand(object parameter)
        {
            // A parameter that is not a Stream does nothing.
            if (parameter is Stream saveStream)
                SaveDocument(saveStream);
        }

        /// <summary>
        /// Executes the command to load a document.
        /// </summary>
        /// <param name="parameter">The load parameter</param>
        private void OnLoadDocumentCommand(object parameter)
        {
            // The parameter may be a single Stream or an object array that holds a stream, a
            // password string and FlattenOptions in any order. If the array holds two items of the
            // same type, the later one overwrites the earlier.
            Stream? stream = null;
            string? password = null;
            FlattenOptions? options = null;

            if (parameter != null && parameter is object[] parameters)
            {
                foreach (var param in parameters)
                {
                    if (param is Stream)
                    {
                        stream = (Stream)param;
                    }
                    else if (param is string)
                    {
                        password = (string)param;
                    }
                    else if (param is FlattenOptions)
                    {
                        options = (FlattenOptions)param;
                    }
                }
            }
            else if (parameter is Stream)
            {
                stream = (Stream)parameter;
            }

            // The four branches cover each combination of password and options once a stream is
            // present. A missing password becomes null and missing options become
            // FlattenOptions.None, so { stream, "pw" } calls LoadDocument(stream, "pw",
            // FlattenOptions.None). Without a stream nothing is loaded.
            if (stream != null && password == null && options == null)
            {
                LoadDocument(stream, null, FlattenOptions.None);
            }
            else if (stream != null && password != null && options != null)
            {
                LoadDocument(stream, password, options);
            }
            else if (stream != null && password != null && options == null)
            {
                LoadDocument(stream, password, FlattenOptions.None);
            }
            else if (stream != null && password == null && options != null)
            {
                LoadDocument(stream, null, options);
            }
        }

        /// <summary>
        /// Executes the command to search for text.
        /// </summary>
        /// <param name="text">The search text parameter</param>
        private async void OnSearchTextCommand(object text)
        {
            // Runs as async void, so the command returns before the search ends. Null, empty or
            // non-string input is ignored, and the search uses TextSearchOptions.None.
            if (text is string searchText && !string.IsNullOrEmpty(searchText))
            {
                await this.SearchTextAsync(searchText, TextSearchOptions.None, null);
            }
        }

        /// <summary>
        /// The null-conditional calls let this run before any manager exists. The order is
        /// viewport, then annotations, then the document itself.
        /// </summary>
        private void UnloadDocumentResources()
        {
            m_viewportManager?.Unload();
            annotationsLoader?.Unload();
            m_documentManager?.UnloadCurrentDocument();
        }

        /// <summary>
        /// Creates the viewport manager on first use, so its event handlers are attached once. If
        /// ScrollView is null at that moment, this method does not hand the manager to it.
        /// </summary>
        private void CheckViewportManagerReady()
        {
            if (m_viewportManager == null)
            {
                m_viewportManager = new ViewportManager();
                m_viewportManager.PropertyChanged += OnViewportPropertyChanged;
                m_viewportManager.ScrollChanged += M_viewportManager_ScrollChanged;
                ScrollView?.AssignViewportManager(m_viewportManager);
            }
        }

        /// <summary>
        /// Keeps an open sticky note dialog anchored just below its note while the view scrolls,
        /// and closes it once its anchor point would leave the viewer's bounds.
        /// </summary>
        private void M_viewportManager_ScrollChanged(object? sender, EventArgs e)
        {
            // If the dialog was opened by selection or double-tap rather than by hover, no note is
            // recorded yet, so the dialog's own annotation is adopted as the focused note.
            bool isStickyDialogOpen = this.StickyNoteDialog != null && this.StickyNoteDialog.IsOpen;
            if (isStickyDialogOpen)
            {
                if (focusedStickyNote == null && this.StickyNoteDialog != null)
                    focusedStickyNote = this.StickyNoteDialog.StickyAnnotation;
            }
            // Every manager and view is needed for the coordinate conversion. When any is missing
            // but the dialog is still open, the else branch at the end closes it.
            if (focusedStickyNote != null && isStickyDialogOpen && ScrollView != null && DocumentView != null && m_viewportManager != null && m_documentManager != null)
            {
                Size contentSize = GetCurrentContentSize();
                var location = new Point(focusedStickyNote.Bounds.X, focusedStickyNote.Bounds.Y);
                // In right-to-left layout the note's X is mirrored inside the current page's
                // width. Stored page bounds are scaled by PageSizeMultiplier, so dividing returns
                // page units. For example, page width 612, note X 100 and width 20 give 612 - 100
                // - 20 = 492.
                if (FlowDirection == Microsoft.Maui.FlowDirection.RightToLeft && m_viewportManager != null && m_viewportManager.PagesBoundsInfo != null && m_viewportManager.PagesBoundsInfo.ContainsKey(PageNumber - 1) && m_documentManager != null)
                {
                    double xpos = location.X;
                    float pagewidth = (float)(m_viewportManager.PagesBoundsInfo[PageNumber - 1].Width / m_documentManager.PageSizeMultiplier);
                    xpos = pagewidth - xpos;
                    xpos -= focusedStickyNote.Bounds.Width;
                    location = new Point(xpos, location.Y);
                }
                var sfpdfviewer = ScrollView;
                // In single-page layout the conversion uses the view of the current page instead
                // of the scroll view.
                if (PageLayoutMode == PageLayoutMode.Single && this.SinglePageViewContainer != null)
                {
                    sfpdfviewer = GetCurrentSinglePageView(PageNumber);
                }
                if (sfpdfviewer != null && m_viewportManager != null)
                {
                    Point location2 = (Point)ConversionUtil.ConvertPagePointToClientPoint(location, focusedStickyNote.PageNumber, sfpdfviewer, DocumentView.Height, m_viewportManager, m_documentManager.PageSizeMultiplier);
                    // The dialog is placed with a fixed size of 254 by 180.
                    double dialogWidth = 254;
                    double dialogHeight = 180;

                    // Scales the note's bounds into the same units as the viewport's page bounds.
                    double pageSizeMultiplier = m_documentManager.PageSizeMultiplier;
                    double x = focusedStickyNote.Bounds.X * pageSizeMultiplier;
                    double y = focusedStickyNote.Bounds.Y * pageSizeMultiplier;
                    double width = focusedStickyNote.Bounds.Width * pageSizeMultiplier;
                    double height = focusedStickyNote.Bounds.Height * pageSizeMultiplier;
                    var originalNoteRect = new Rect(x, y, width, height);

                    // Adds half of the growth that zoom gives the note to each offset. With width
                    // 20 and ZoomFactor 2, (40 - 20) / 2 = 10, minus half the selection border
                    // margin. Vertically, half the growth plus the border thickness is added.
                    double extraWidth = (originalNoteRect.Width * ZoomFactor - originalNoteRect.Width) / 2 - AnnotationConstants.SelectionBorderMargin / 2;
                    double extraHeight = (originalNoteRect.Height * ZoomFactor - originalNoteRect.Height) / 2 + AnnotationConstants.SelectionBorderThickness;

                    double xPos = location2.X + extraWidth;
                    // The dialog's top edge sits below the note, at the note's client Y plus its
                    // scaled height plus the zoom offset.
                    double yPos = location2.Y + originalNoteRect.Height + extraHeight;

                    // Only the dialog's top-left point is tested against the viewer's Width and
                    // Height, not its full 254 by 180 area.
                    bool outsideLeft = xPos < 0;
                    bool outsideTop = yPos < 0;
                    bool outsideRight = xPos > Width;
                    bool outsideBottom = yPos > Height;

                    // The dialog would be off screen, so the note loses focus and selection and
                    // the dialog closes.
                    if (outsideLeft || outsideTop || outsideRight || outsideBottom)
                    {
                        focusedStickyNote.Unfocus();
                        DeselectAnnotation(focusedStickyNote);
                        CloseDialog(StickyNoteDialog, false);
                    }
                    else
                    {
                        location2 = new Point(xPos, yPos);
                        // The dialog is moved to the new position at its fixed size.
                        AbsoluteLayout.SetLayoutBounds(StickyNoteDialog, new Rect(location2, new Size(dialogWidth, dialogHeight)));
                    }
                }
            }
            else if (StickyNoteDialog != null && StickyNoteDialog.IsOpen)
            {
                // There is no focused note to follow, or a needed view or manager is missing, so
                // the open dialog is closed.
                CloseDialog(StickyNoteDialog);
            }
        }

        /// <summary>
        /// Internal so other parts of the viewer can make sure the document manager exists.
        /// Creating it only when null means its four handlers are attached once.
        /// </summary>
        internal void CheckDocumentManagerReady()
        {
            if (m_documentManager == null)
            {
                m_documentManager = new PdfDocumentManager();
                m_documentManager.PropertyChanged += OnDocumentPropertyChanged;
                m_documentManager.DocumentLoadingCompleted += OnDocumentLoadingCompleted;
                m_documentManager.DocumentLoadingFailed += OnDocumentLoadingFailed;
                m_documentManager.PasswordRequested += OnPasswordRequested;
            }
        }

        /// <summary>
        /// All annotation loader related code should be placed inside this method.
        /// </summary>
        internal void CheckAnnotationsLoaderReady()
        {
            // The flag keeps the handlers from being attached twice. The loader is not created
            // here: if it is still null, nothing happens and the flag stays false, so a later call
            // can try again.
            if (!isAnnotationLoaderInitialized && annotationsLoader != null)
            {
                // The navigation flags and settings are copied once, when the loader is first set
                // up.
                annotationsLoader.EnableDocumentLinkNavigation = this.EnableDocumentLinkNavigation;
                annotationsLoader.EnableHyperlinkNavigation = this.EnableHyperlinkNavigation;
                annotationsLoader.PanModeChangeRequested += AnnotationsLoader_PanModeChangeRequested;
                annotationsLoader.AnnotationSelected += AnnotationsLoader_AnnotationSelected;
                annotationsLoader.AnnotationAdded += AnnotationsLoader_AnnotationAdded;
                annotationsLoader.AnnotationPropertyChanged += AnnotationsLoader_AnnotationPropertyChanged;
                annotationsLoader.FormFieldPropertyChanged += AnnotationsLoader_FormFieldPropertyChanged;
                // Form field and widget changes share one handler, which tells them apart by the
                // type of the sender.
                annotationsLoader.FormWidgetPropertyChanged += AnnotationsLoader_FormFieldPropertyChanged;

                annotationsLoader.InkErased += AnnotationsLoader_InkErased;
                annotationsLoader.AnnotationPropertyChanging += AnnotationsLoader_AnnotationPropertyChanging;
                annotationsLoader.FormFieldFocusChanged += AnnotationsLoader_FormFieldFocusChanged;

                annotationsLoader.AnnotationDeselected += AnnotationsLoader_AnnotationDeselected;
                annotationsLoader.PageTapped += AnnotationsLoader_PageTapped;
                annotationsLoader.PageTappedToAddSignature += AnnotationsLoader_PageTappedToAddSignature;
                annotationsLoader.InkSessionEnded += AnnotationsLoader_InkSessionEnded;
                annotationsLoader.Settings = this.AnnotationSettings;

                // Makes sure the document manager exists before the loader receives it.
                CheckDocumentManagerReady();
                annotationsLoader.SetDocumentManager(m_documentManager);

                annotationsLoader.LinkTapped += AnnotationsLoader_LinkTapped;
                annotationsLoader.FormFieldTapped += AnnotationsLoader_FormFieldTapped;
                
                annotationsLoader.StickyNoteDoubleTapped += AnnotationsLoader_StickyNoteDoubleTapped;
                annotationsLoader.FreeTextAnnotationDoubleTapped += AnnotationsLoader_FreeTextAnnotationDoubleTapped;
                annotationsLoader.StickyNoteSelected += AnnotationsLoader_StickyNoteSelected;
                annotationsLoader.StickyNotePointerEntered += AnnotationsLoader_StickyNotePointerEntered;
                annotationsLoader.StickyNotePointerExited += AnnotationsLoader_StickyNotePointerExited;
                annotationsLoader.AnnotationContainerTapped += AnnotationsLoader_AnnotationContainerTapped;
                annotationsLoader.BackupAnnotation = BackupAnnotations;

                // Set last, once every subscription is in place.
                isAnnotationLoaderInitialized = true;
            }
        }

        /// <summary>
        /// A tap on the annotation container closes the overlay toolbar and the signature dialog,
        /// leaves signature mode and clears the desktop toolbar highlights.
        /// </summary>
        private void AnnotationsLoader_AnnotationContainerTapped(object? sender, EventArgs e)
        {
            CloseOverlayToolbar(true);
            CloseSignatureDialog();
            if (this.AnnotationMode == AnnotationMode.Signature)
            {
                this.AnnotationMode = AnnotationMode.None;
            }
            if (this.AnnotationsToolbarViewDesktop != null)
            {
                this.AnnotationsToolbarViewDesktop.ClearButtonHighlights();
            }
        }

        /// <summary>
        /// A tap used to place a signature adds the prepared annotation to the viewer.
        /// </summary>
        private void AnnotationsLoader_PageTappedToAddSignature(object? sender, AnnotationEventArgs e)
        {
            if (e.Annotation != null)
                AddAnnotation(e.Annotation);
        }

        /// <summary>
        /// The dialog is opened only when AnnotationSettings allows this annotation to be edited.
        /// </summary>
        private void AnnotationsLoader_StickyNoteSelected(object? sender, AnnotationEventArgs e)
        {
            if (e.Annotation != null && this.AnnotationSettings.CanEdit(e.Annotation))
            {
                ShowStickyNoteDialog(e.Annotation, false, true);
            }
        }

        /// <summary>
        /// The dialog closes on hover exit only while it is a read-only preview, meaning the editor
        /// is absent or disabled and the edit button is absent or hidden. A dialog in edit mode
        /// stays open.
        /// </summary>
        private void AnnotationsLoader_StickyNotePointerExited(object? sender, AnnotationEventArgs e)
        {
            if (this.StickyNoteDialog != null && (this.StickyNoteDialog.StickyNoteEditor == null || !this.StickyNoteDialog.StickyNoteEditor.IsEnabled) && (this.StickyNoteDialog.EditButton == null || !this.StickyNoteDialog.EditButton.IsVisible))
            {
                CloseDialog(this.StickyNoteDialog, false);
                var noteAnnotation = e.Annotation as StickyNoteAnnotation;
                if (noteAnnotation != null)
                    noteAnnotation.Unfocus();
            }
        }

        /// <summary>
        /// Hovering shows a preview only when no note is already focused and the note has text. It
        /// records focusedStickyNote, which the scroll handler then keeps positioned.
        /// </summary>
        private void AnnotationsLoader_StickyNotePointerEntered(object? sender, AnnotationEventArgs e)
        {
            if (e.Annotation != null && this.focusedStickyNote == null)
            {
                StickyNoteAnnotation? noteAnnotation = e.Annotation as StickyNoteAnnotation;
                if (noteAnnotation != null && !string.IsNullOrEmpty(noteAnnotation.Text))
                {
                    ShowStickyNoteDialog(e.Annotation, true, false);
                    noteAnnotation.Focus();
                    focusedStickyNote = noteAnnotation;
                }
            }
        }

        /// <summary>
        /// Raises a cancellable appearing notification first. The free text dialog opens only if no
        /// handler set Cancel.
        /// </summary>
        private void AnnotationsLoader_FreeTextAnnotationDoubleTapped(object? sender, AnnotationEventArgs e)
        {
            if (e.Annotation != null)
            {
                AnnotationModalViewAppearingEventArgs args = new AnnotationModalViewAppearingEventArgs(e.Annotation);
                OnFreeTextModalViewAppearing(args);
                if (!args.Cancel) 
                    ShowFreeTextDialog(e.Annotation);
            }
        }

        /// <summary>
        /// When a text field gains or loses focus, any open combo box list is closed before the
        /// event is passed on.
        /// </summary>
        private void AnnotationsLoader_FormFieldFocusChanged(object? sender, FormFieldFocusChangedEvenArgs e)
        {
            if (e.FormField is TextFormField) CloseComboBoxListView();
            FormFieldFocusChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Internal entry point that opens the sticky note dialog for the current selection, if
        /// there is one.
        /// </summary>
        internal void StickyNoteEditLayout()
        {
            if (SelectedAnnotation != null)
            {
                ShowStickyNoteDialog(SelectedAnnotation, false, false);
            }
        }

        /// <summary>
        /// Double-tapping a hidden note does nothing.
        /// </summary>
        private void AnnotationsLoader_StickyNoteDoubleTapped(object? sender, AnnotationEventArgs e)
        {
            if (e.Annotation != null && !e.Annotation.Hidden)
            {
                ShowStickyNoteDialog(e.Annotation, false, false);
            }
        }

        /// <summary>
        /// Sends the loader's event to InkErased, which records the undo step.
        /// </summary>
        private void AnnotationsLoader_InkErased(object? sender, Syncfusion.Maui.Core.Annotations.InkErasedEventArgs e)
        {
            InkErased(sender, e);
        }

        private void AnnotationsLoader_AnnotationPropertyChanging(object? sender, AnnotationPropertyChangingEventArgs e)
        {
            OnAnnotationPropertyChanging(sender, e);
        }

        private void AnnotationsLoader_AnnotationPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnAnnotationPropertyChanged(sender, e);
        }

        /// <summary>
        /// Receives changes from both form fields and widgets. It syncs signature annotations,
        /// closes dialogs for fields that become hidden, records undo steps, raises
        /// FormFieldValueChanged, and at the end marks the document as modified.
        /// </summary>
        private void AnnotationsLoader_FormFieldPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (sender is SignatureFormField signatureField)
            {
                if (e.PropertyName == "Signature")
                {
                    // When a signature is assigned, it is added to Annotations once. When it is
                    // cleared, the associated signature is removed only if it overlaps the field's
                    // first widget and is still in the collection.
                    if (signatureField.Signature != null)
                    {
                        Annotation? sig = signatureField.Signature as Annotation;
                        if (sig != null && !this.Annotations.Contains(sig))
                        {
                            AddAnnotation(sig);
                        }
                    }
                    else if (signatureField.AssociatedSignature != null && signatureField.AssociatedSignature is Annotation annot
                 && signatureField.Widgets[0].Bounds.IntersectsWith(annot.BoundingBox))
                    {
                        if (this.Annotations.Contains(annot))
                        {
                            RemoveAnnotation(annot);
                        }
                    }
                }
                else if (e.PropertyName == "IsHidden")
                {
                    if (signatureField.IsHidden) CloseSignatureDialog();
                }
            }
            if (sender is ComboBoxFormField item)
            {
                if (e.PropertyName == "IsHidden")
                {
                    if (item.IsHidden) CloseComboBoxListView();
                }
            }

            if (sender is ListBoxFormField listBoxField)
            {
                if (e.PropertyName == "IsHidden")
                {
                    if (listBoxField.IsHidden) CloseAllDialogs();
                }
            }

            if (e is FormFieldPropertyChangedEventArgs eventArgs && sender is FormField field)
            {
                var oldValue = eventArgs.OldValue;
                var newValue = eventArgs.NewValue;
                var property = eventArgs.PropertyName;
                // No undo record is made while a bulk form change is running or for Signature
                // changes, which are tracked through the signature annotation itself.
                if ((changeTracker == null || !changeTracker.IsBulkFormChangeInProgress) && eventArgs.PropertyName != "Signature")
                {
                    CheckChangeTrackerReady();
                    FormFieldChangeRecord record = new FormFieldChangeRecord(field, oldValue!, newValue!, property);
                    FormFieldEditCommand command = new FormFieldEditCommand(record);
                    changeTracker?.RegisterChange(command);
                }
                // FormFieldValueChanged is raised for every form field change, including Signature
                // changes and those made during a bulk change.
                FormFieldValueChangedEventArgs valueChangedEventArg = new FormFieldValueChangedEventArgs(field, oldValue, newValue);
                FormFieldValueChanged?.Invoke(this, valueChangedEventArg);
            }

            if (e is FormFieldPropertyChangedEventArgs eventArg && sender is Widget widget)
            {
                var oldValue = eventArg.OldValue;
                var newValue = eventArg.NewValue;
                var property = eventArg.PropertyName;
                // Both branches register a widget undo command. Unlike form fields, the
                // bulk-change flag is not checked here, and an empty property name is skipped.
                if (changeTracker == null && eventArg.PropertyName != "Signature")
                {
                    CheckChangeTrackerReady();
                    if (!string.IsNullOrEmpty(eventArg.PropertyName))
                    {
                        FormWidgetChangeRecord record = new FormWidgetChangeRecord(widget, oldValue!, newValue!, eventArg.PropertyName)!;
                        FormWidgetEditCommand command = new FormWidgetEditCommand(record);
                        changeTracker?.RegisterChange(command);
                    }
                }
                else if (changeTracker != null && eventArg.PropertyName != "Signature")
                {
                    CheckChangeTrackerReady();
                    if (!string.IsNullOrEmpty(eventArg.PropertyName))
                    {
                        FormWidgetChangeRecord record = new FormWidgetChangeRecord(widget, oldValue!, newValue!, eventArg.PropertyName)!;
                        FormWidgetEditCommand command = new FormWidgetEditCommand(record);
                        changeTracker?.RegisterChange(command);
                    }
                }
            }
            // Reached for every field or widget event, including visibility-only changes, so the
            // document is flagged as modified and the undo and redo buttons are refreshed.
            modificationMade = true;
            UpdateUndoRedoButtons();
        }

        /// <summary>
        /// Vetoes changes to the listed visual and geometric properties when AnnotationSettings
        /// forbids editing this annotation. For a StampAnnotation, every property is checked.
        /// Properties outside the list leave CancelChange as it was.
        /// </summary>
        private void OnAnnotationPropertyChanging(object? sender, AnnotationPropertyChangingEventArgs e)
        {
            Annotation? annotation = sender as Annotation;
            if (annotation != null && (e.PropertyName == "Color" || e.PropertyName == "FillColor" || e.PropertyName == "Opacity"
                || e.PropertyName == "BorderWidth" || e.PropertyName == "BorderWidth" || e.PropertyName == "Name"
                || e.PropertyName == "BoundingBox" || e.PropertyName == "IntermediateBounds" || e.PropertyName == "Hidden" || 
                    (annotation is LineAnnotation && e.PropertyName == "Points") ||
                    (annotation is InkAnnotation && e.PropertyName == "PointsCollection") ||
                    (annotation is StampAnnotation) ||
                    (annotation is StickyNoteAnnotation && e.PropertyName == "Position") ||
                    (annotation is PolylineAnnotation && e.PropertyName == "Points") ||
                    (annotation is PolygonAnnotation && e.PropertyName == "Points") ||
                    (annotation is FreeTextAnnotation && e.PropertyName == "BorderColor") ||
                    (annotation is FreeTextAnnotation && e.PropertyName == "BorderWidth") ||
                    (annotation is FreeTextAnnotation && e.PropertyName == "FontSize")))
            {
                e.CancelChange = !AnnotationSettings.CanEdit(annotation);
            }
        }

        /// <summary>
        /// Turns one eraser action into a single InkErasedCommand. The command is given add and
        /// remove callbacks so undo and redo can restore or remove every affected stroke together.
        /// </summary>
        private void InkErased(object? sender, Syncfusion.Maui.Core.Annotations.InkErasedEventArgs e)
        {
            CheckChangeTrackerReady();
            List<InkAnnotation> erasedInkAnnotationCollection = new List<InkAnnotation>();
            foreach (Syncfusion.Maui.Core.Annotations.InkDrawableView inkview in e.ErasedInkViews)
            {
                IAnnotationView? inkAnnotationView = inkview as IAnnotationView;
                if (inkAnnotationView != null)
                {
                    InkAnnotation? annotation = inkAnnotationView.Annotation as InkAnnotation;
                    if (annotation != null)
                    {
                        erasedInkAnnotationCollection.Add(annotation);
                        // An empty PointsCollection means the eraser removed every stroke of this
                        // annotation, so the annotation is removed. Partly erased ink raises
                        // AnnotationEdited instead.
                        if (annotation.PointsCollection.Count == 0)
                        {
                            RemoveErasedInkAnnotation(annotation);
                        }
                        else
                        {
                            AnnotationEventArgs args = new AnnotationEventArgs(annotation);
                            AnnotationEdited?.Invoke(this, args);
                        }
                    }
                }
            }

            InkErasedCommand com = new InkErasedCommand(erasedInkAnnotationCollection, e.OldValue, e.NewValue, AddEraseredInkAnnotion, RemoveErasedInkAnnotation);
            changeTracker?.RegisterChange(com);
        }

        /// <summary>
        /// Keeps signature form fields in sync with signature annotations that move. It resizes ink
        /// bounds when thickness changes, refreshes the view in the active layout, and records or
        /// reports the edit.
        /// </summary>
        private void OnAnnotationPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            Annotation? annotation = sender as Annotation;
            if (annotation != null)
            {
                StampAnnotation? stampSignature = annotation as StampAnnotation;
                if (stampSignature != null && e.PropertyName == "Bounds" && stampSignature.IsFormFieldSignature)
                {
                    // Finds the first signature field whose AssociatedSignature is this stamp.
                    FormField? field = FormFields.Where(field =>
                    {
                        SignatureFormField? signature = field as SignatureFormField;
                        return signature != null && signature.AssociatedSignature == stampSignature;
                    }).FirstOrDefault();

                    SignatureFormField? signatureField = field as SignatureFormField;
                    if (signatureField != null)
                    {
                        // A signature moved off the field's first widget is detached from the
                        // field; moving it back over the widget attaches it again.
                        if (signatureField.Widgets[0].Bounds.IntersectsWith(stampSignature.Bounds))
                            signatureField.Signature = stampSignature;
                        else
                            signatureField.Signature = null;
                    }
                }
                InkAnnotation? inkSignature = annotation as InkAnnotation;
                if (inkSignature != null && e.PropertyName == "Bounds" && inkSignature.IsFormFieldSignature)
                {
                    FormField? field = FormFields.Where(field =>
                    {
                        SignatureFormField? signature = field as SignatureFormField;
                        return signature != null && signature.AssociatedSignature == inkSignature;
                    }).FirstOrDefault();

                    SignatureFormField? signatureField = field as SignatureFormField;
                    if (signatureField != null)
                    {
                        if (signatureField.Widgets[0].Bounds.IntersectsWith(inkSignature.Bounds))
                            signatureField.Signature = inkSignature;
                        else
                            signatureField.Signature = null;
                    }
                }
                if (e.PropertyName == "BorderWidth")
                {
                    InkAnnotation? inkAnnotation = annotation as InkAnnotation;
                    if (inkAnnotation != null)
                    {
                        AnnotationPropertyChangedEventArgs? eventArgs = e as AnnotationPropertyChangedEventArgs;
                        if (eventArgs != null)
                        {
                            // Missing old or new values count as 0 before the bounds are adjusted
                            // for the change in stroke thickness.
                            float oldValue = 0;
                            float newValue = 0;
                            if (eventArgs.OldValue != null)
                                oldValue = (float)eventArgs.OldValue;
                            if (eventArgs.NewValue != null)
                                newValue = (float)eventArgs.NewValue;
                            inkAnnotation.UpdateBoundsWithThickness(oldValue, newValue);
                        }
                    }
                }
                // Redraws the annotation in whichever container the current layout mode uses.
                if (this.PageLayoutMode == PageLayoutMode.Continuous)
                    DocumentView?.UpdateAnnotationView(annotation, e.PropertyName);
                else
                    this.SinglePageViewContainer?.UpdateAnnotationView(annotation, e.PropertyName);

                // While ink is still wet in ink mode, only PointsCollection changes become undo
                // steps, and none are reported as edits. Other changes are reported through
                // OnAnnotationEdited, except the three internal names listed.
                if (this.AnnotationMode == AnnotationMode.Ink && annotation is InkAnnotation wetInkAnnotation && wetInkAnnotation.State == InkState.Wet)
                {
                    AnnotationPropertyChangedEventArgs? eventArgs = e as AnnotationPropertyChangedEventArgs;
                    if (eventArgs != null && eventArgs.PropertyName == "PointsCollection")
                    {
                        CheckChangeTrackerReady();
                        AnnotationEditCommand command = new AnnotationEditCommand(annotation, eventArgs.PropertyName, eventArgs.OldValue, eventArgs.NewValue);
                        changeTracker?.RegisterChange(command);
                    }
                }
                else if (e.PropertyName != "MarkAnnotationViewDirty" && e.PropertyName != "BoundingBox" && e.PropertyName != "SignatureBounds")
                    OnAnnotationEdited(annotation, e as AnnotationPropertyChangedEventArgs);
            }
        }

        /// <summary>
        /// Ends an ink session by making every pending ink dry and raising AnnotationAdded for it.
        /// Ink on PageNumberToSkip stays pending; -1 means no page is skipped.
        /// </summary>
        private void AnnotationsLoader_InkSessionEnded(object? sender, InkSessionEndedEventArgs e)
        {
            List<InkAnnotation> completedInks = new List<InkAnnotation>();
            foreach (InkAnnotation? annot in e.UnconfirmedInks)
            {
                if (e.PageNumberToSkip == -1 || annot.PageNumber != e.PageNumberToSkip)
                {
                    annot.State = InkState.Dry;
                    var annotation = annot;
                    AnnotationAdded?.Invoke(this, new AnnotationEventArgs(annotation));
                    completedInks.Add(annotation);
                }
            }

            // Ink is removed from the loader's pending list in a second pass, after the
            // enumeration above has finished.
            foreach (InkAnnotation annot in completedInks)
            {
                annotationsLoader?.UnconfirmedInks?.Remove(annot);
            }

            // Clears the ink canvas of each page view except the skipped page. If DocumentView is
            // null the comparison is false, so the loop does not run.
            for (int i = 0; i < DocumentView?.Children.Count; ++i)
            {
                PdfPageView? pageview = DocumentView.Children[i] as PdfPageView;
                if (pageview != null && pageview.PageNumber != e.PageNumberToSkip)
                {
                    pageview.ResetInkCanvas();
                }
            }
        }

        /// <summary>
        /// Runs as async void. It builds the toast on first use, adds it to DocumentView once, and
        /// shows the message by setting opacity to 1. After 3000 ms it fades to 0 but stays in the
        /// view's children for reuse.
        /// </summary>
        internal async void ShowToast(string message, LayoutOptions layoutOptions)
        {
            if (toast == null)
                CreateToast();
            if (!DocumentView.Children.Contains(toast))
                DocumentView.Children.Add(toast);
            if (toastText != null)
                toastText.Text = message;
            if (toast != null)
            {
                toast.HorizontalOptions = layoutOptions;
                toast.Opacity = 1;
            }

            await Task.Delay(3000);

            if (toast != null)
                toast.Opacity = 0;
        }

        /// <summary>
        /// The colours are read once, when the toast is created, so later changes to
        /// ToastBackgroundColor or ToastTextColor do not reach an existing toast. It starts fully
        /// transparent until ShowToast sets its opacity.
        /// </summary>
        internal void CreateToast()
        {
            toast = new Border
            {
                AutomationId = "toast",
                BackgroundColor = ToastBackgroundColor,
                Padding = new Thickness(8),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Opacity = 0

            };
            toast.StrokeShape = new RoundRectangle { CornerRadius = 4 };
            toastText = new Microsoft.Maui.Controls.Label
            {
                AutomationId = "toastText",
                TextColor = ToastTextColor,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            toast.Content = toastText;
        }

        /// <summary>
        /// A tap on an empty page area clears the selection, redraws the annotation toolbar, closes
        /// the signature dialog if its overlay is shown, and returns focus to the container of the
        /// active layout.
        /// </summary>
        private void AnnotationsLoader_PageTapped(object? sender, EventArgs e)
        {
            DeselectAnnotation(SelectedAnnotation);
            RenderCurrentAnnotationToolbar();
            if (signatureViewOverlay != null)
            {
                if (Children.Contains(signatureViewOverlay))
                    CloseSignatureDialog();
            }
            if (this.PageLayoutMode == PageLayoutMode.Continuous)
                ScrollView?.Focus();
            else
                SinglePageViewContainer?.Focus();
        }


        #endregion
    }
}
