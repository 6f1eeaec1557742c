using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
#if IOS
using Platform = Microsoft.Maui.ApplicationModel.Platform;
#endif
using Microsoft.Maui.Graphics;
using Syncfusion.Licensing;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Themes;
using Syncfusion.Maui.Toolbar;
using Syncfusion.Pdf.Parsing;
using Rect = Microsoft.Maui.Graphics.Rect;
using System.ComponentModel.Design;

namespace Syncfusion.Maui.PdfViewer
{
    /// <content>
    /// This contains the public APIs exposed by SfPdfViewer.
    /// </content>
    public partial class SfPdfViewer
    {
        #region Methods

        /// <summary>
        /// Prints the currently loaded document.
        /// </summary>
        public void PrintDocument()
        {
            MemoryStream stream = new MemoryStream();
            annotationsLoader?.SaveDocumentForPrinting(stream, CancellationToken.None);
            if (stream.Length != 0)
            {
                if (printService == null)
                    printService = new PrintService();
                printService.Print(stream, Window.Handler, PageCount, PrintSettings.PrintQuality, OnPrintCompeted);
            }
        }

        /// <summary>
        /// Re-enables the print buttons once printing is completed.
        /// </summary>
        private void OnPrintCompeted()
        {
            if (TopToolbarDesktop != null)
            {
                TopToolbarDesktop?.EnablePrintButton();
            }

            if (MoreOptionToolbarViewMobile is MoreOptionToolbarView moreOptionToolbarView)
            {
                moreOptionToolbarView.EnableOrDisablePrintButton(true);
            }
        }

        /// <summary>
        /// Saves the document with its changes to the given stream.
        /// </summary>
        /// <param name="outputStream">The stream in which the document should be saved.</param>
        public void SaveDocument(Stream outputStream)
        {
            annotationsLoader?.Save(outputStream, CancellationToken.None);
        }

        /// <summary>
        /// Saves the document with its changes to the given stream asynchronously.
        /// </summary>
        /// <param name="outputStream">The stream in which the document should be saved.</param>
        /// <param name="cancellationToken">Cancellation token for cancelling the save operation.</param>
        public async Task SaveDocumentAsync(Stream outputStream, CancellationToken cancellationToken = default)
        {
            await Task.Run(() =>
            {
                annotationsLoader?.Save(outputStream, cancellationToken);
            });
        }

		/// <summary>
        /// Imports the annotations from a stream containing the annotation data in XML or JSON format.
        /// </summary>
        /// <param name="annotationDataStream">Stream containing the annotations in XML or JSON format.</param>
        /// <param name="annotationDataFormat">Format of the annotation data. This can either be XML or JSON.</param>
        /// <param name="cancellationToken">Cancellation token for cancelling the import operation.</param>
        /// <remarks>
        /// In case the import fails, the exception will be reported through the ExceptionRaised event.
        /// </remarks>
        public async Task ImportAnnotationsAsync(Stream annotationDataStream, AnnotationDataFormat annotationDataFormat, CancellationToken cancellationToken = default)
        {
            await Task.Run(() =>
            {
                var annotations = annotationsLoader?.ImportAndGetAnnotations(annotationDataStream, annotationDataFormat, cancellationToken);
                if (annotations != null && annotations.Any() && !cancellationToken.IsCancellationRequested)
                    AddAnnotations(annotations);
            });
        }

        /// <summary>
        /// Exports the annotations from a PDF to a given stream in XML or JSON format.
        /// </summary>
        /// <param name="stream"> The stream where the annotations will be written.</param>
        /// <param name="dataFormat">The format of the annotations, either XML or JSON.</param>
        /// <param name="annotations">Optional list of annotations to export. If this parameter is specified, only the provided annotations will be exported.</param>
        /// <remarks>
        /// If this method is invoked for exporting XML data, the XFDF format will be considered. 
        /// </remarks>
        public void ExportAnnotations(Stream stream, AnnotationDataFormat dataFormat, List<Annotation>? annotations = null)
        {
            annotationsLoader?.ExportAnnotations(stream, dataFormat, CancellationToken.None, annotations);
        }

        /// <summary>
        /// Exports the annotations from a PDF file to a given stream in XML or JSON format asynchronously.
        /// </summary>
        /// <param name="stream"> The output stream where the annotations will be written.</param>
        /// <param name="dataFormat">The format of the annotations, either XML or JSON.</param>
        /// <param name="annotations">Optional list of annotations to export. If this parameter is specified, only the provided annotations will be exported.</param>
        /// <param name="cancellationToken">Cancellation token for cancelling the export operation.</param>
        /// <remarks>
        /// If this method is invoked for exporting XML data, the XFDF format will be considered. 
        /// </remarks>
        public async Task ExportAnnotationsAsync(Stream stream, AnnotationDataFormat dataFormat, List<Annotation>? annotations = null, CancellationToken cancellationToken = default)
        {
            await Task.Run(() =>
            {
                annotationsLoader?.ExportAnnotations(stream, dataFormat, cancellationToken, annotations);
            });
        }

        /// <summary>
        /// Exports the form field data from the document to the given stream.
        /// </summary>
        /// <param name="stream">The stream in which the form data should be exported.</param>
        /// <param name="dataFormat">The format of the form data.</param>
        public void ExportFormData(Stream stream, DataFormat dataFormat)
        {
            annotationsLoader?.ExportFormData(stream, dataFormat, CancellationToken.None);
        }

        /// <summary>
        /// Exports the form field data from the document to the given stream asynchronously.
        /// </summary>
        /// <param name="stream">The stream in which the form data should be exported.</param>
        /// <param name="dataFormat">The format of the form data.</param>
        /// <param name="cancellationToken">Cancellation token to cancel the export operation.</param>
        public async Task ExportFormDataAsync(Stream stream, DataFormat dataFormat, CancellationToken cancellationToken = default)
        {
            await Task.Run(() =>
            {
                annotationsLoader?.ExportFormData(stream, dataFormat, cancellationToken);
            });
        }

        /// <summary>
        /// Imports the annotations from a stream containing the annotation data in XML or JSON format.
        /// </summary>
        /// <param name="stream">Stream containing the annotation data. Data can either be in XML or JSON format.</param>
        /// <param name="annotationDataFormat">Format of the annotation data. This can either be XML or JSON.</param>
        /// <remarks>
        /// In case the import fails, the exception will be reported through the ExceptionRaised event.
        /// </remarks>
        public void ImportAnnotations(Stream stream, AnnotationDataFormat annotationDataFormat)
        {
            var annotations = annotationsLoader?.ImportAndGetAnnotations(stream, annotationDataFormat, CancellationToken.None);
            if (annotations != null && annotations.Any())
                AddAnnotations(annotations);
        }

        /// <summary>
        /// Imports the form data from a stream containing the form data.
        /// </summary>
        /// <param name="stream">Stream containing the form data. Data can either be in XML, FDF or JSON format.</param>
        /// <param name="dataFormat">Format of the form data. This can either be XML, FDF or JSON.</param>
        /// <param name="continueImportOnError">When set to true, allows the import operation to continue even if errors occur.</param>
        public void ImportFormData(Stream stream, DataFormat dataFormat, bool continueImportOnError = false)
        {
            ImportFormData(stream, dataFormat, continueImportOnError, CancellationToken.None);
        }

        private void ImportFormData(Stream stream, DataFormat dataFormat, bool continueImportOnError, CancellationToken cancellationToken)
        {
            if (FormFields.Any())
            {
                List<FormFieldChangeRecord> formFieldChanges = new List<FormFieldChangeRecord>();
                foreach (var formField in FormFields)
                {
                    var oldValue = GetFormFieldValue(formField);

                    if (formField is not SignatureFormField)
                    {
                        // Record change
                        var change = new FormFieldChangeRecord(formField)
                        {
                            OldValue = oldValue
                        };
                        formFieldChanges.Add(change);
                    }
                }

                if (annotationsLoader != null)
                {
                    // Unsubscribing the event to avoid command stack for multiple values
                    annotationsLoader.FormFieldPropertyChanged -= AnnotationsLoader_FormFieldPropertyChanged;
                    try
                    {
                    annotationsLoader.ImportFormData(stream, dataFormat, continueImportOnError, cancellationToken);
                    }
                    finally
                    {
                    // Subscribing the event again to handle outside interactions with the field
                    annotationsLoader.FormFieldPropertyChanged += AnnotationsLoader_FormFieldPropertyChanged;
                    }
                }

                foreach (var change in formFieldChanges)
                {
                    change.NewValue = GetFormFieldValue(change.FormField);
                }

                CheckChangeTrackerReady();

                // Register an UndoRedoChangeArgs in the ChangeTracker
                FormFieldEditCommand args = new FormFieldEditCommand(formFieldChanges);
                changeTracker?.RegisterChange(args);
            }
        }

        /// <summary>
        /// Imports the form data from a stream containing the form data asynchronously.
        /// </summary>
        /// <param name="stream">Stream containing the form data. Data can either be in XML, FDF or JSON format.</param>
        /// <param name="dataFormat">Format of the form data. This can either be XML, FDF or JSON.</param>
        /// <param name="continueImportOnError">When set to true, allows the import operation to continue even if errors occur.</param>
        /// <param name="cancellationToken">Cancellation token for cancelling the import operation.</param>
        public async Task ImportFormDataAsync(Stream stream, DataFormat dataFormat, bool continueImportOnError = false, CancellationToken cancellationToken = default)
        {
            await Task.Run(() =>
            {
                ImportFormData(stream, dataFormat, continueImportOnError, cancellationToken);
            });
        }

        /// <summary>
        /// Unloads the document from the viewer asynchronously.
        /// </summary>
        public async Task UnloadDocumentAsync()
        {
            await Task.Run(() => DispatcherUtils.Dispatch(this, Unload));
        }

        /// <summary>
        /// Loads a new document to the SfPdfviewer asynchronously.
        /// </summary>
        /// <param name="documentStream">Loads a new document to the viewer from a stream asynchronously.</param>
        /// <param name="password">Current document's password for loading the password-protected PDF document.</param>
        /// <param name="flattenOptions">To flatten PDF form fields and annotations while loading a PDF document in the PDF Viewer.</param>
        /// <param name="cancellationTokenSource">To cancel the document loading asynchronously.</param>
        /// <remarks>
        /// If the flattenOptions is FlattenOptions.Form and cancellationTokenSource is provided, flattening of PDF form fields will be cancelled.
        /// If the flattenOptions is FlattenOptions.Annotation and cancellationTokenSource is provided, flattening of PDF annotations will be cancelled.
        /// If the flattenOptions is FlattenOptions.All and cancellationTokenSource is provided, flattening of PDF form fields and annotations will be cancelled.
        /// </remarks>
        public async Task LoadDocumentAsync(Stream documentStream, string? password = null, FlattenOptions? flattenOptions = FlattenOptions.None, CancellationTokenSource? cancellationTokenSource = null)
        {
            // Since the LoadDocument function can be triggered multiple times,
            // we need to perform all required actions in this function for each call.
            m_newDocumentLoad = true;
            if (m_isControlLoaded)
            {
                CancelCurrentProgress();
                while (m_documentManager != null && m_documentManager.IsLoadingInProgress)
                {
                }

                m_cancellationTokenSource = cancellationTokenSource ?? new CancellationTokenSource();
                await Task.Run(() => LoadDocument(documentStream, password, flattenOptions));
            }
            else
            {
                // If the load document method is called before control initialization, inputs are saved in backup variable and loaded once the control initialization is completed.
                BackupLoadInputs(documentStream, password, flattenOptions, cancellationTokenSource, isCancellationTokenSupported: true);
            }
        }

        /// <summary>
        /// Loads a new document to the SfPdfviewer.
        /// </summary>
        /// <param name="documentStream">Loads a new document to the viewer from a stream asynchronously.</param>
        /// <param name="password">Current document's password for loading the password-protected PDF document.</param>
        /// <param name="flattenOptions">Flatten options to flatten PDF form fields and annotations while loading a PDF document in the PDF Viewer.</param>
        public void LoadDocument(Stream documentStream, string? password = null, FlattenOptions? flattenOptions = FlattenOptions.None)
        {
            m_newDocumentLoad = true;
            LoadingIndicator?.CanShowBusy(true);
            if (documentStream != null)
            {
                if (m_isControlLoaded)
                {
                    // Check and show password dialog if document is encrypted
                    CheckReadyToLoad(password);
                    m_documentManager?.LoadNewDocument(documentStream, password, flattenOptions);
                }
                else
                {
                    // If the LoadDocument method is called before control initialization, inputs are saved in backup variable and loaded once the control is initialized.
                    BackupLoadInputs(documentStream, password, flattenOptions);
                }
            }
        }

        /// <summary>
        /// Loads a new document to the SfPdfviewer asynchrounously.
        /// </summary>
        /// <param name="documentBytes">Loads a new document to the viewer from a byte array asynchronously.</param>
        /// <param name="password">Current document's password for loading the password-protected PDF document.</param>
        /// <param name="flattenOptions">Flatten options to flatten PDF form fields and annotations while loading a PDF document in the PDF Viewer.</param>
        /// <param name="cancellationTokenSource">To cancel the document loading asynchronously.</param>
        /// <remarks>
        /// If the flattenOptions is FlattenOptions.Form and cancellationTokenSource is provided, flattening of PDF form fields will be cancelled.
        /// If the flattenOptions is FlattenOptions.Annotation and cancellationTokenSource is provided, flattening of PDF annotations will be cancelled.
        /// If the flattenOptions is FlattenOptions.All and cancellationTokenSource is provided, flattening of PDF form fields and annotations will be cancelled.
        /// </remarks>
        public async Task LoadDocumentAsync(byte[] documentBytes, string? password = null, FlattenOptions? flattenOptions = FlattenOptions.None, CancellationTokenSource? cancellationTokenSource = null)
        {
            m_newDocumentLoad = true;
            if (m_isControlLoaded)
            {
                CancelCurrentProgress();
                while (m_documentManager != null && m_documentManager.IsLoadingInProgress)
                {
                }

                m_cancellationTokenSource = cancellationTokenSource ?? new CancellationTokenSource();
                await Task.Run(() => LoadDocument(documentBytes, password, flattenOptions));
            }
            else
            {
                // If the load document method is called before control initialization, inputs are saved in backup variable and loaded once the control initialization is completed.
                BackupLoadInputs(documentBytes, password, flattenOptions, cancellationTokenSource, isCancellationTokenSupported: true);
            }
        }

        /// <summary>
        /// Loads a new document to the SfPdfviewer.
        /// </summary>
        /// <param name="documentBytes">Loads a new document to the viewer from a byte array.</param>
        /// <param name="password">Current document's password for loading the password-protected PDF document.</param>
        /// <param name="flattenOptions">Flatten options to flatten PDF form fields and annotations while loading a PDF document in the PDF Viewer.</param>
        public void LoadDocument(byte[] documentBytes, string? password = null, FlattenOptions? flattenOptions = FlattenOptions.None)
        {
            m_newDocumentLoad = true;
            LoadingIndicator?.CanShowBusy(true);
            if (m_isControlLoaded)
            {
                // Check and show password dialog if document is encrypted
                CheckReadyToLoad(password);
                m_documentManager?.LoadNewDocument(documentBytes, password, flattenOptions);
            }
            else
            {
                // If the LoadDocument method is called before control initialization, inputs are saved in backup variable and loaded once the control is initialized.
                BackupLoadInputs(documentBytes, password, flattenOptions);
            }
        }

        /// <summary>
        /// Function to clear form fields data.
        /// </summary>
        /// <param name="pageNumber">
        /// Specifies the page whose form fields need to be reset.
        /// If not specified or Specify value 0, it will clear all form fields available in the loaded PDF document.
        /// </param>
        public void ClearFormData(int pageNumber = 0)
        {
            if (FormFields.Any())
            {
                var formFieldChanges = new List<FormFieldChangeRecord>();
                var fieldToClear = FormFields.ToList();
                if (pageNumber > 0 && !(pageNumber > PageCount))
                    fieldToClear = fieldToClear.Where(x => x.PageNumber == pageNumber).ToList();
                foreach (var formField in fieldToClear)
                {
                    var oldValue = GetFormFieldValue(formField);
                    formField.Reset();
                    var newValue = GetFormFieldValue(formField);

                    if (formField is not SignatureFormField)
                    {
                        var change = new FormFieldChangeRecord(formField, oldValue, newValue);
                        formFieldChanges.Add(change);
                    }
                }

                CheckChangeTrackerReady();

                // Register an UndoRedoChangeArgs in the ChangeTracker
                FormFieldEditCommand args = new FormFieldEditCommand(formFieldChanges);
                changeTracker?.RegisterChange(args);
            }
        }

        private object? GetFormFieldValue(FormField formField)
        {
            if (formField is TextFormField textFormField)
                return textFormField.Text;
            else if (formField is CheckboxFormField checkboxFormField)
                return checkboxFormField.IsChecked;
            else if (formField is RadioButtonFormField radioFormField)
                return radioFormField.SelectedItem;
            else if (formField is ComboBoxFormField comboBoxFormField)
                return comboBoxFormField.SelectedItem;
            else if (formField is ListBoxFormField listBoxFormField)
            {
                var collection = new ObservableCollection<string>(listBoxFormField.SelectedItems);
                return collection;
            }
            return null;
        }

        /// <summary>
        /// Scrolls to the specfied horizontal and vertical pixel of the currently loaded PdfDocumet to display the contents in a view.
        /// </summary>
        /// <param name="horizontalOffset">The logical x-coordinate of the location.</param>
        /// <param name="verticalOffset">The logical y-coordinate of the location.</param>
        public void ScrollToOffset(double horizontalOffset, double verticalOffset)
        {
            if (m_isDocumentLoaded)
            {
                if (PageLayoutMode == PageLayoutMode.Continuous)
                    ScrollView?.ScrollToAsync(horizontalOffset, verticalOffset, false);
                else
                {
                    SinglePageScrollView? scrollView = GetCurrentSinglePageView(PageNumber);
                    scrollView?.ScrollToAsync(horizontalOffset, verticalOffset, false);
                }
            }
            else
                // Store the location to navigate when the document is loaded
                m_scrollToRequest = new Point(horizontalOffset, verticalOffset);
        }

        /// <summary>
        /// Scrolls to the specific page.
        /// </summary>
        /// <param name="pageNumber">Specifies the page number to which the SfPdfViewer should navigate.</param>
        public void GoToPage(int pageNumber)
        {
            // Close the validation dialog if it is visible.
            if (pageNavigationErrorMessage != null)
            {
                CloseDialog(pageNavigationErrorMessage);
                pageNavigationErrorMessage = null;
            }

            if (m_isDocumentLoaded)
            {
                if (PageLayoutMode == PageLayoutMode.Continuous)
                {
                    m_viewportManager?.GoToPage(pageNumber - 1);
                }
                else
                {
                    if (pageNumber > 0 && !(pageNumber > PageCount))
                    {
                        if (SinglePageViewContainer != null)
                        {
                            SinglePageViewContainer.IsMovedByScrollHead = false;
                            SinglePageViewContainer.Intialize(pageNumber);
                            AdjustZoomForZoomMode(ZoomMode);
                            SinglePageScrollView? singleScrollView = GetCurrentSinglePageView(pageNumber);
                            singleScrollView?.ZoomTo(ZoomFactor, new Point(singleScrollView.ScrollX, singleScrollView.ScrollY));
                        }
                        // In Single page layout mode, after updating the zoom factor in the input scroll view container, 
                        // we set the pagenumber,which invokes zoom on the new scroll view.
                         
                        m_viewportManager?.GoToPage(pageNumber - 1);
                    }
                }
            }
            else
                // Store the location to navigate when the document is loaded
                m_goToPageRequest = pageNumber;
        }

        /// <summary>
        /// Navigates to given destination when the outline (or) bookmark item is tapped.
        /// </summary>
        /// <param name="outlineElement">The outlinElemenet corresponding to the selected bookmark.</param>
        public void GoToOutlineElement(OutlineElement? outlineElement)
        {
            if (outlineElement != null)
            {
                var index = outlineElement.PageIndex;
                var destination = new PointF(outlineElement.Destination.X, outlineElement.Destination.Y);
                ScrollToLocation(index, destination);
            }
        }

        /// <summary>
        /// Initializes a scroll operation and scrolls towards the given destination in the  page collection.
        /// </summary>
        /// <param name="pageIndex">The zero based index of the page containing location.</param>
        /// <param name="destination">The point location inside the page to navigate from the bookmark.</param>
        /// <remarks>Adding the two pointX and pointY together acts as a ScrollOffset</remarks>
        internal void ScrollToLocation(int pageIndex, PointF destination)
        {
            if (m_documentManager != null && m_documentManager.PagesBoundsInfo != null)
            {
                var pageIndexArray = pageIndex;
                var pointY = m_documentManager.PagesBoundsInfo[pageIndexArray].Top * ZoomFactor;
                var pointX = m_documentManager.PagesBoundsInfo[pageIndexArray].Left * ZoomFactor;
                var extentX = destination.X * m_documentManager.PageSizeMultiplier * ZoomFactor;
                var extentY = destination.Y * m_documentManager.PageSizeMultiplier * ZoomFactor;
                if (PageLayoutMode == PageLayoutMode.Continuous)
                    ScrollToOffset(extentX + pointX, extentY + pointY);
                else
                {
                    GoToPage(pageIndex + 1);
                    ScrollToOffset(extentX, extentY);
                }
            }
        }
        #endregion

        #region Hiding toolbars

        /// <summary>
        /// Hides the toolbar in the pdfviewer.
        /// </summary>
        private void HideToolbar()
        {
            // In mobile devices, TopToolbar and BottomToolbar are available. In desktop devices, PrimaryToolbar and
            // SecondaryToolbar are available.
            // By hiding top and bottom toolbars the height of ToolbarGridView's row definition is set to 0 and its
            // visibility is set to false. By hiding primary and secondary toolbars visibility is set to false
            // and also the height of ToolbarGridView's row definition is set to 0.
            if (ToolbarGridView?.RowDefinitions != null && BottomToolbarGridViewMobile != null && TopToolbarGridViewMobile != null)
            {
                ToolbarGridView.RowDefinitions[0].Height = new GridLength(0);
                ToolbarGridView.RowDefinitions[2].Height = new GridLength(0);
                BottomToolbarGridViewMobile.IsVisible = false;
                TopToolbarGridViewMobile.IsVisible = false;
                if (ColorToolbarViewMobile?.FixedToolbarView != null)
                {
                    ColorToolbarViewMobile.FixedToolbarView.IsVisible = false;
                    ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                    ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                }

                if (SliderToolbarViewMobile?.FixedToolbarView != null)
                {
                    SliderToolbarViewMobile.FixedToolbarView.IsVisible = false;
                    SliderToolbarViewMobile.IsThicknessToolbarVisible = false;
                    SliderToolbarViewMobile.IsFillOpacityToolbarVisible = false;
                }

                if (StickyNoteIconsViewMobile != null && StickyNoteIconsViewMobile.ScrollableToolbar != null)
                    StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;

                if (MoreOptionToolbarLayoutViewMobile != null)
                {
                    MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                }

                if (PageSettingsLayoutViewMobile != null)
                {
                    PageSettingsLayoutViewMobile.IsVisible = false;
                }

                if (ZoomModeViewMobile != null)
                {
                    ZoomModeViewMobile.IsVisible = false;
                }

                if (MatchCaseToolbarLayoutMobile != null)
                {
                    MatchCaseToolbarLayoutMobile.IsVisible = false;
                }

                if (ScrollableIndicatorEnd != null && ScrollableIndicatorStart != null)
                {
                    ScrollableIndicatorEnd.IsVisible = false;
                    ScrollableIndicatorStart.IsVisible = false;
                }

                if (StampViewDialogMobile != null && StampViewDialogMobile.IsVisible)
                {
                    StampViewDialogMobile.IsVisible = false;
                }

                CloseSignatureDialog();


                if (ShapeAnnotationsToolbarViewMobile != null &&
                    ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorEnd != null &&
                    ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorStart != null)
                {
                    ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorEnd.IsVisible = false;
                    ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorStart.IsVisible = false;
                }
            }

            if (ToolbarGridView?.RowDefinitions != null && PrimaryToolbarGridViewDesktop != null &&
                SecondaryToolbarGridViewDesktop != null)
            {
                ToolbarGridView.RowDefinitions[0].Height = new GridLength(0);
                ToolbarGridView.RowDefinitions[1].Height = new GridLength(0);
                PrimaryToolbarGridViewDesktop.IsVisible = false;
                SecondaryToolbarGridViewDesktop.IsVisible = false;
#if WINDOWS
                // The AnnotationsToolbarViewDesktop is hidden because it appears in the add and edit ink signature sections.
                // It shouldn't be hidden when switching the toolbar between views on a tablet (emulator/physical device).
                if (AnnotationsToolbarViewDesktop != null && AnnotationsToolbarViewDesktop.ScrollableToolbar != null)
                    AnnotationsToolbarViewDesktop.ScrollableToolbar.IsVisible = false;
#endif
                CloseOverlayToolbar();

                if (AnnotationMode == AnnotationMode.Signature)
                {
                    AnnotationMode = AnnotationMode.None;
                }
            }
            if (ToolbarGridView?.RowDefinitions != null && PrimaryToolbarGridViewDesktop != null &&
               SecondaryToolbarGridViewDesktop == null)
            {
                ToolbarGridView.RowDefinitions[0].Height = new GridLength(0);
                ToolbarGridView.RowDefinitions[1].Height = new GridLength(0);
                PrimaryToolbarGridViewDesktop.IsVisible = false;
            }
        }

        #endregion

        #region Showing toolbars        
        /// <summary>
        /// Shows the toolbar in the pdfviewer.
        /// </summary>
        private void ShowToolbar()
        {
            // In mobile devices, TopToolbar and BottomToolbar are available. In desktop devices, PrimaryToolbar and
            // SecondaryToolbar are available.
            // By showing top and bottom toolbars the height of ToolbarGridView's row definition is set to 64 and its
            // visibility is set to true. By showing the primary toolbar its visibility is set to true
            // and also the height of ToolbarGridView's row definition is set to 56.           
            if (ToolbarGridView?.RowDefinitions != null && BottomToolbarGridViewMobile != null && TopToolbarGridViewMobile != null)
            {
                if ((TopToolbarMobile != null) && (TopToolbarMobile.IsVisible))
                {
                    ToolbarGridView.RowDefinitions[0].Height = new GridLength(64);
                    TopToolbarGridViewMobile.IsVisible = true;
                }

                if (BottomToolbarViewMobile != null && BottomToolbarViewMobile.IsVisible)
                {
                    ToolbarGridView.RowDefinitions[2].Height = new GridLength(64);
                    BottomToolbarGridViewMobile.IsVisible = true;
                }

                if (ScrollableIndicatorEnd != null && ScrollableIndicatorStart != null && BottomToolbarViewMobile != null && BottomToolbarViewMobile.IsVisible)
                {
                    // To enable scroll indicators when scrolling the toolbar.
                    ScrollableIndicatorEnd.IsVisible = !ScrollableIndicatorEnd.IsVisible;
                }

                if (ShapeAnnotationsToolbarViewMobile != null &&
                    ShapeAnnotationsToolbarViewMobile.OverlayToolbar != null &&
                    ShapeAnnotationsToolbarViewMobile.OverlayToolbar.IsVisible &&
                    ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorEnd != null &&
                    ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorStart != null)
                {
                    // To enable scroll indicators when scrolling the toolbar.
                    ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorEnd.IsVisible =
                        !ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorEnd.IsVisible;
                }
            }

            if (ToolbarGridView?.RowDefinitions != null && PrimaryToolbarGridViewDesktop != null &&
                SecondaryToolbarGridViewDesktop != null)
            {
                ToolbarGridView.RowDefinitions[0].Height = new GridLength(56);
                ToolbarGridView.RowDefinitions[1].Height = new GridLength(0);
                PrimaryToolbarGridViewDesktop.IsVisible = true;
            }
            if (ToolbarGridView?.RowDefinitions != null && PrimaryToolbarGridViewDesktop != null &&
               SecondaryToolbarGridViewDesktop == null)
            {
                ToolbarGridView.RowDefinitions[0].Height = new GridLength(56);
                ToolbarGridView.RowDefinitions[1].Height = new GridLength(0);
                PrimaryToolbarGridViewDesktop.IsVisible = true;
            }
        }

        #endregion

        #region Outline and overlay show
        /// <summary>
        /// Display the outline view.
        /// </summary>
        private void ShowOutlineView()
        {
            /* Close all the dialogs */
            CloseAllDialogs();

            if (this.OutlineView == null && m_isDocumentLoaded)
            {
                if (m_documentManager != null && m_documentManager.LoadedDocument != null)
                {
                    this.OutlineView = new OutlineView();

                    if (annotationsLoader != null && annotationsLoader.CustomBookmarks != null)
                        this.OutlineView.AssignCustomBookmarkCollection(annotationsLoader.CustomBookmarks);

                    this.OutlineView.UpdateOutlineViewPageNumber(PageNumber);

                    if (FlowDirection == FlowDirection.RightToLeft)
                        this.OutlineView.FlowDirection = FlowDirection.RightToLeft;
                    this.OutlineView.PopulateInitialBookmarks(m_documentManager.LoadedDocument.Bookmarks);
                    this.OutlineView.PopulateCustomBookmarks();
                    this.OutlineView.OutlineListViewItemTapped += OutlineView_OutlineListViewItemTapped;
                    this.OutlineView.CustomBookmarkItemTapped += OutlineView_CustomBookmarkItemTapped;
                    this.OutlineView.AddCustomBookmarkPressed += OutlineView_AddCustomBookmarkPressed;
                    DispatcherUtils.Dispatch(this, () => { ScrollViewGridDesktop?.Add(this.OutlineView); });
                }
            }
            else if (this.OutlineView != null && this.OutlineView.Parent == null && m_isDocumentLoaded)
            {
                this.OutlineView.ClearSelection();
                DispatcherUtils.Dispatch(this, () => { ScrollViewGridDesktop?.Add(this.OutlineView); });
            }

            if (DocumentView != null)
                AutomationProperties.SetIsInAccessibleTree(DocumentView, false);
        }

        /// <summary>
        /// Assigns the bookmark value on page navigation.
        /// </summary>
        /// <param name="sender">Selected bookmark</param>
        /// <param name="e">Event Args.</param>
        private void OutlineView_OutlineListViewItemTapped(object? sender, EventArgs e)
        {
            if (sender != null && m_documentManager != null && m_documentManager.PagesBoundsInfo != null)
            {
                var context = (BookmarkPaneBindingContext)sender;
                var index = context.PageIndex;
                var destination = new PointF(context.Destination.X, context.Destination.Y);
                ScrollToLocation(index, destination);
            }
        }

        /// <summary>
        /// Assigns the selected page number for custom bookmark.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Args</param>
        private void OutlineView_AddCustomBookmarkPressed(object? sender, EventArgs e)
        {
            // Custom Bookmark is added for the current PageNumber of the pdfViewer.
            if (sender != null)
            {
                string title = "Page " + PageNumber.ToString();
                // Add a new entry to the CustomBookmark collection in the AnnotationLoader
                annotationsLoader?.CustomBookmarks?.Add(new Bookmark(title, PageNumber));
            }
        }

        /// <summary>
        /// Navigates to the tapped custom bookmark.
        /// </summary>
        /// <param name="sender">Selected bookmark</param>
        /// <param name="e">Event Args</param>
        private void OutlineView_CustomBookmarkItemTapped(object? sender, EventArgs e)
        {

            if (sender != null &&
                sender is CustomBookmarkBindingContext bindingContext &&
                bindingContext.Bookmark != null)
            {
                GoToBookmark(bindingContext.Bookmark);
            }
        }

        internal void CopySelectedText()
        {
            DocumentView?.CopySelectedText();
        }

        private bool CanInvokeHyperlinkClickedEvent()
        {
            if (PageLayoutMode == PageLayoutMode.Continuous && DocumentView != null)
            {
                return DocumentView.Children.OfType<PdfPageView>().Any(pageView => pageView.PageNumber == PageNumber && pageView.CanInvokeHyperlinkEvent());
            }
            else
            {
                if (SinglePageViewContainer != null)
                {
                    SinglePageScrollView? singlePageScrollView = GetCurrentSinglePageView(PageNumber);
                    if (singlePageScrollView?.Content is PdfPageView pageView)
                    {
                        return pageView.CanInvokeHyperlinkEvent();
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Cancels the current progress.
        /// </summary>
        private void CancelCurrentProgress()
        {
            if (m_cancellationTokenSource != null)
            {
                m_cancellationTokenSource?.Cancel();
                m_cancellationTokenSource = null;
            }
        }

        /// <summary>
        /// Unloads the views of pdfviewer.
        /// </summary>
        internal void UnloadViews()
        {
            ScrollView?.Unload();
            UpdateExtentDimensions();
            DocumentView?.Unload();
            SinglePageViewContainer?.Unload();
            CloseDialog(messageDialog!);
            CloseDialog(hyperlinkDialog!);
            CloseDialog(comboBoxFormFieldListDialog);
            CloseDialog(listBoxFormFieldListDialog);
            CloseDialog(freeTextDialog!);
            CloseDialog(StickyNoteDialog!, false);
            UnloadOutlineView();
        }

        /// <summary>
        /// Closes the combobox listview.
        /// </summary>
        private void CloseComboBoxListView()
        {
            DocumentView?.CloseComboBoxListView();
        }

        /// <summary>
        /// Closes all dialog.
        /// </summary>
        internal void CloseAllDialogs()
        {
            CloseDialog(passwordDialog);
            CloseDialog(messageDialog!);
            CloseDialog(hyperlinkDialog!);
            CloseDialog(StickyNoteDialog!, false);
            CloseDialog(comboBoxFormFieldListDialog);
            CloseDialog(listBoxFormFieldListDialog);
            CloseSignatureDialog();
        }

        /// <summary>
        /// Close the current renaming entry.
        /// </summary>
        internal void CloseRenameEntry()
        {
            if (this.OutlineView != null)
            {
                this.OutlineView.CloseRenameEntry();
            }
        }

        /// <summary>
        /// Closes the overlay toolbar.
        /// </summary>
        internal void CloseOverlayToolbar(bool isPdfViewerTapped = false)
        {
            HideTextMarkupAnnotationDialog();
            HideShapeAnnotationDialog();
            CloseColorPalette();
            CloseOpacityPalette();
            CloseFreeTextColorPalette();
            CloseThicknessPalette();
            CloseStrokeAndFillColorPalette();
            CloseSearchDialog(isPdfViewerTapped);
            ClosePageSizeDrowdown();
            CloseStampDialogs();
            CloseStickyNoteIconsListViewDesktop();
            CloseViewModeListViewDesktop();
            ClosePageSizeToolbarView();
            CloseFontSizeListView();
        }

        /// <summary>
        /// Disables the keyboard to unfocus the form fields.
        /// </summary>
        internal void UnfocusFormFields()
        {
            CloseComboBoxListView();
            DocumentView?.UnfocusFormFields();
            SinglePageViewContainer?.UnfocusFormFields();
            if (PageLayoutMode == PageLayoutMode.Continuous)
                ScrollView?.Focus();
            else
                SinglePageViewContainer?.Focus();
        }

        /// <summary>
        /// Unload outline view.
        /// </summary>
        private void UnloadOutlineView()
        {
            documentOutline?.Clear();
            if (this.OutlineView != null)
            {
                this.OutlineView.Unload();
            }
        }

        /// <summary>
        /// Unloads the pdfviewer document in an synchronized manner and releases the memory occupied by it.
        /// </summary>
        public void UnloadDocument()
        {
            Unload();
            LoadingIndicator?.CanShowBusy(false);
            DispatcherUtils.Dispatch(this, () =>
            {
                passwordDialog?.Reset();
            });
        }

        /// <summary>
        /// Reset the changes made in document regarding to form field data and annotations.
        /// </summary>
        internal void ResetState()
        {
            CloseComboBoxListView();
            changeTracker?.ClearStacks();
            SelectedAnnotation = null;
            AnnotationMode = AnnotationMode.None;
        }
        #endregion
    }
}
