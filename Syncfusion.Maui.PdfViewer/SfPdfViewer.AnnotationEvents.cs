using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Themes;
using Syncfusion.Maui.Toolbar;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represent the control the display the PDF document and support all the features relevant to it such as page navigation, comments, text search, toolbar and more.
    /// </summary>
    public partial class SfPdfViewer : SfView, ITouchListener, IThemeElement
    {
        #region Methods

        /// <summary>
        /// Render the current annotation toolbar based on the annotation mode.
        /// </summary>
        private void RenderCurrentAnnotationToolbar()
        {
            // At most one branch matches the current mode. Modes without a branch here render no
            // secondary toolbar from this method.
            if (this.AnnotationMode == AnnotationMode.StrikeOut)
                RenderToolbarView(this.StrikeOutAnnotationToolbarViewDesktop, true);

            if (this.AnnotationMode == AnnotationMode.Highlight)
                RenderToolbarView(this.HighlightAnnotationToolbarViewDesktop, true);

            if (this.AnnotationMode == AnnotationMode.Underline)
                RenderToolbarView(this.UnderlineAnnotationToolbarViewDesktop, true);
            
            if (this.AnnotationMode == AnnotationMode.Squiggly)
                RenderToolbarView(this.SquigglyAnnotationToolbarViewDesktop, true);
            
            if (this.AnnotationMode == AnnotationMode.Ink)
                RenderToolbarView(this.InkSecondaryAnnotationToolbarViewDesktop, true);
            
            if (this.AnnotationMode == AnnotationMode.Circle)
                RenderToolbarView(this.CircleSecondaryAnnotationToolbarViewDesktop, true);
            
            if (this.AnnotationMode == AnnotationMode.Arrow)
                RenderToolbarView(this.ArrowSecondaryAnnotationToolbarViewDesktop, true);
            
            if (this.AnnotationMode == AnnotationMode.Line)
                RenderToolbarView(this.LineSecondaryAnnotationToolbarViewDesktop, true);
            
            if (this.AnnotationMode == AnnotationMode.Square)
                RenderToolbarView(this.RectangleSecondaryAnnotationToolbarViewDesktop, true);
            
            if (this.AnnotationMode == AnnotationMode.Polygon)
                RenderToolbarView(this.PolygonSecondaryAnnotationToolbarViewDesktop, true);
            
            if (this.AnnotationMode == AnnotationMode.Polyline)
                RenderToolbarView(this.PolylineSecondaryAnnotationToolbarViewDesktop, true);
        }

        /// <summary>
        /// Validates if the undo and redo commands can be executed.
        /// </summary>
        internal void CheckChangeTrackerReady()
        {
            // The tracker is created lazily, and the handler is attached only at creation, so it
            // is subscribed exactly once for the tracker's lifetime.
            if (this.changeTracker == null)
            {
                this.changeTracker = new ChangeTracker();
                this.changeTracker.PropertyChanged += ChangeTracker_PropertyChanged;
            }
        }

        /// <summary>
        /// Enables or disables panning within the individual page scroll view,
        /// allowing navigation through the document's content.
        /// </summary>
        /// <param name="enable">true to enable panning, false to disable it.</param>
        private void DisableOrEnableSinglePagePanMode(bool enable)
        {
            // When SinglePageViewContainer is null, the lifted comparison with a null length is
            // false, so the loop runs zero times. The body can therefore index Pages without a
            // further check.
            for (int i = 0; i < this.SinglePageViewContainer?.Pages.Length; i++)
            {
                //Disabling the scroll view panning as it does not require to pan as the scrollview is panned to show the edit tool bar near the selected annotation - 886852
                SinglePageScrollView singlePageScrollView = this.SinglePageViewContainer.Pages[i];

                // Null pages or pages without a pan listener are skipped rather than failing the
                // loop.
                if (singlePageScrollView != null && singlePageScrollView.m_panZoomListener != null)
                    singlePageScrollView.m_panZoomListener.PanMode = enable ? PanMode.AlwaysEnabled : PanMode.None;
            }
        }

        /// <summary>
        /// Enables or disables panning within the scroll view,
        /// allowing navigation through the document's content.
        /// </summary>
        /// <param name="enable">true to enable panning, false to disable it.</param>
        private void DisableOrEnableScrollOrientation(bool enable)
        {
            // In continuous layout the single shared ScrollView is locked. In every other case,
            // and also when ScrollView is null, each single-page scroll view is locked instead.
            if (this.PageLayoutMode == PageLayoutMode.Continuous && ScrollView != null)
                ScrollView.Orientation = enable ? ScrollOrientation.Both : ScrollOrientation.Neither;
            else
            {
                for (int i = 0; i < this.SinglePageViewContainer?.Pages.Length; i++)
                {
                    SinglePageScrollView singlePageScrollView = this.SinglePageViewContainer.Pages[i];
                    if (singlePageScrollView != null && singlePageScrollView.m_panZoomListener != null)
                        singlePageScrollView.Orientation = enable ? ScrollOrientation.Both : ScrollOrientation.Neither;
                }
            }
        }

        #endregion

        #region Event handler methods

        /// <summary>
        /// Occurs when a property of the change tracker change command is changed.
        /// </summary>
        /// <param name="sender">Sender for the change tracker.</param>
        /// <param name="e">PropertyChanged event argument that contains the property details of the <see cref="ChangeTracker"/>.</param>
        private void ChangeTracker_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            ChangeTracker? changeTracker = sender as ChangeTracker;
            // The command updates are dispatched through the view, so CanExecuteChanged reaches
            // bound toolbar controls on the dispatcher even if the tracker raises PropertyChanged
            // elsewhere.
            DispatcherUtils.Dispatch(this, () =>
            {
                // Only CanUndo and CanRedo matter here; other tracker property changes are
                // ignored.
                if (e.PropertyName == nameof(ChangeTracker.CanUndo) && UndoCommand is Command undo)
                {
                    undo.ChangeCanExecute();
                }
                else if (e.PropertyName == nameof(ChangeTracker.CanRedo) && RedoCommand is Command redo)
                {
                    redo.ChangeCanExecute();
                }
            });
        }

        /// <summary>
        /// Determines whether the annotation change should be treated as an edit.
        /// </summary>
        /// <param name="annotation">Edited annotation object.</param>
        /// <param name="e">PropertyChanged event argument that contains the property details of the edited annotaiton.</param>
        private bool isErasedInkAnnotation(Annotation annotation, AnnotationPropertyChangedEventArgs e)
        {
            InkAnnotation? inkAnnotation =  annotation as InkAnnotation;
            if (inkAnnotation != null && e != null)
            {
                // While erasing ink annotation, the points collection also being changed and anotationEdited invoked. It should not be taken as actual annotation edit event.
                // So return with not edited bool variable.
                if (this.AnnotationMode == AnnotationMode.InkEraser && "PointsCollection" == e.PropertyName)
                {
                    return false;
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Invokes when the annotation is edited.
        /// </summary>
        /// <param name="annotation">Edited annotation object.</param>
        /// <param name="e">PropertyChanged event argument that contains the property details of the edited annotaiton.</param>
        private void OnAnnotationEdited(Annotation annotation, AnnotationPropertyChangedEventArgs e)
        {
            if (annotation != null && e != null && isErasedInkAnnotation(annotation,e))//Annotation edit is not allowed for erased ink
            {
                this.CheckChangeTrackerReady();
                AnnotationEditCommand editCommand = new AnnotationEditCommand(annotation, e.PropertyName, e.OldValue, e.NewValue);
                this.changeTracker?.RegisterChange(editCommand);
                AnnotationEventArgs args = new AnnotationEventArgs(annotation);
                // The change is registered even during an undo or redo, but the public event is
                // raised only when no undo or redo is running. Replayed edits therefore do not
                // reach subscribers as new user edits.
                if (this.changeTracker == null || !this.changeTracker.UndoRedoOperationInProgress)
                    this.AnnotationEdited?.Invoke(this, args);
            }
            // This runs even when the edit was skipped, for example an eraser changing ink points
            // or a null argument. Erasing still marks the document modified and refreshes the undo
            // and redo buttons.
            this.modificationMade = true;
            this.UpdateUndoRedoButtons();
        }

        #region Undo Redo Methods

        /// <summary>
        /// Performs an undo operation on the pdf viewer.
        /// </summary>
        [RequiresUnreferencedCode("The Undo method is not trim compatible")]
        internal void Undo()
        {
            this.changeTracker?.Undo();
            CloseAllDialogs();
            if (this.TopToolbarDesktop?.UndoView?.View != null)
            {
                // A null tracker or an empty undo stack disables Undo. Redo is always enabled
                // after an undo, because the step just undone can be redone.
                if (this.changeTracker != null && this.changeTracker.UndoStack.Count > 0)
                {
                    this.TopToolbarDesktop.UndoView.View.IsEnabled = true;
                }
                else
                {
                    this.TopToolbarDesktop.UndoView.View.IsEnabled = false; 
                }
            }

            if (this.TopToolbarDesktop?.RedoView?.View != null)
            {
                this.TopToolbarDesktop.RedoView.View.IsEnabled = true;
            }
        }

        /// <summary>
        /// Performs a redo operation on the pdf viewer.
        /// </summary>
        [RequiresUnreferencedCode("The Redo method is not trim compatible")]
        internal void Redo()
        {
            this.changeTracker?.Redo();
            CloseAllDialogs();
            if (this.TopToolbarDesktop?.RedoView?.View != null)
            {
                // Redo stays enabled only while redo steps remain. A null tracker disables it.
                if (this.changeTracker != null && this.changeTracker.RedoStack.Count > 0)
                {
                    this.TopToolbarDesktop.RedoView.View.IsEnabled = true;
                }
                else
                {
                    this.TopToolbarDesktop.RedoView.View.IsEnabled = false;
                }
            }
        }

        #endregion

        #region Annotation Events

        /// <summary>
        /// Invokes when the annotation is deselected.
        /// </summary>
        /// <param name="sender">Sender that raises the event.</param>
        /// <param name="e">Argument that contains the deselected annotaiton.</param>
        private void AnnotationsLoader_AnnotationDeselected(object sender, AnnotationEventArgs e)
        {
            // This restores the double-tap zoom that AnnotationsLoader_AnnotationSelected turns
            // off for sticky note and free text selections.
            if (ScrollView != null && ScrollView.m_panZoomListener != null && !ScrollView.m_panZoomListener.AllowDoubleTapZoom)
                ScrollView.m_panZoomListener.AllowDoubleTapZoom = true;
            
            //Enabling the scroll view panning as the annotation on the page are available for selection
            DisableOrEnableSinglePagePanMode(true);

            // The selection is cleared before the dialog closes and the toolbars are re-enabled,
            // so code reacting to those steps sees no selected annotation.
            SelectedAnnotation = null;
            CloseDialog(this.StickyNoteDialog);
            EnableAnnotationsEditToolbarDesktopItems();

            //While deselecting annotation, Signature(Sfbutton) is enabled, so need to do this operation. 
            if (this.AnnotationsToolbarViewDesktop != null && this.AnnotationsToolbarViewDesktop.SignatureButton != null && this.AnnotationsToolbarViewDesktop.SignatureButton.IsEnabled)
            {
                this.AnnotationsToolbarViewDesktop.SignatureButton.Background = Colors.Transparent;
            }
            
            if (this.AnnotationsToolbarViewDesktop != null)
            {
                // The separator is found by its item name. Renaming the toolbar item would make
                // this lookup return null and leave the separator as it was.
                View? colorPickerSeparator = this.AnnotationsToolbarViewDesktop.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "ColorPickerSeparator")?.View;
                if (colorPickerSeparator != null)
                {
                    colorPickerSeparator.IsVisible = false;
                    // The separator is hidden but left enabled, so showing it again on the next
                    // signature selection needs only IsVisible.
                    colorPickerSeparator.IsEnabled = true;
                }
                // Hide the delete button
                if (this.AnnotationsToolbarViewDesktop != null && this.AnnotationsToolbarViewDesktop.DeleteButton != null)
                {
                    this.AnnotationsToolbarViewDesktop.DeleteButton.IsVisible = false;
                }
            }
            // Deselections caused by undo or redo are not reported to subscribers.
            if (this.changeTracker == null || !this.changeTracker.UndoRedoOperationInProgress)
                this.AnnotationDeselected?.Invoke(this, e);

        }

        /// <summary>
        /// Method for handling to enable all annotations toolbar items in desktop.
        /// </summary>
        internal void EnableAnnotationsEditToolbarDesktopItems()
        {
            // Enable all items in desktop versions
            if (this.AnnotationsToolbarViewDesktop != null && this.AnnotationsToolbarViewDesktop.Items != null)
            {
                // This resets every desktop annotation toolbar that
                // DisableAnnotationsEditToolbarDesktop may have disabled for a locked annotation.
                // A new toolbar needs its own block here, or its items stay disabled after
                // deselection.
                for (var i = 0; i < this.AnnotationsToolbarViewDesktop.Items.Count; i++)
                {
                    var item = this.AnnotationsToolbarViewDesktop.Items[i];
                    if (item != null && item.View != null)
                        item.View.IsEnabled = true;
                }
            }
            if (this.InkSecondaryAnnotationToolbarViewDesktop != null && this.InkSecondaryAnnotationToolbarViewDesktop.Items != null)
            {
                for (var i = 0; i < this.InkSecondaryAnnotationToolbarViewDesktop.Items.Count; i++)
                {
                    var item = this.InkSecondaryAnnotationToolbarViewDesktop.Items[i];
                    if (item != null && item.View != null)
                        item.View.IsEnabled = true;
                }
            }
            if (this.FreeTextSecondaryAnnotationToolbarViewDesktop != null && this.FreeTextSecondaryAnnotationToolbarViewDesktop.Items != null)
            {
                for (var i = 0; i < this.FreeTextSecondaryAnnotationToolbarViewDesktop.Items.Count; i++)
                {
                    var item = this.FreeTextSecondaryAnnotationToolbarViewDesktop.Items[i];
                    if (item != null && item.View != null)
                        item.View.IsEnabled = true;
                }
            }
            if (this.CircleSecondaryAnnotationToolbarViewDesktop != null && this.CircleSecondaryAnnotationToolbarViewDesktop.Items != null)
            {
                for (var i = 0; i < this.CircleSecondaryAnnotationToolbarViewDesktop.Items.Count; i++)
                {
                    var item = this.CircleSecondaryAnnotationToolbarViewDesktop.Items[i];
                    if (item != null && item.View != null)
                        item.View.IsEnabled = true;
                }
            }
            if (this.RectangleSecondaryAnnotationToolbarViewDesktop != null && this.RectangleSecondaryAnnotationToolbarViewDesktop.Items != null)
            {
                for (var i = 0; i < this.RectangleSecondaryAnnotationToolbarViewDesktop.Items.Count; i++)
                {
                    var item = this.RectangleSecondaryAnnotationToolbarViewDesktop.Items[i];
                    if (item != null && item.View != null)
                        item.View.IsEnabled = true;
                }
            }
            if (this.LineSecondaryAnnotationToolbarViewDesktop != null && this.LineSecondaryAnnotationToolbarViewDesktop.Items != null)
            {
                for (var i = 0; i < this.LineSecondaryAnnotationToolbarViewDesktop.Items.Count; i++)
                {
                    var item = this.LineSecondaryAnnotationToolbarViewDesktop.Items[i];
                    if (item != null && item.View != null)
                        item.View.IsEnabled = true;
                }
            }
            if (this.ArrowSecondaryAnnotationToolbarViewDesktop != null && this.ArrowSecondaryAnnotationToolbarViewDesktop.Items != null)
            {
                for (var i = 0; i < this.ArrowSecondaryAnnotationToolbarViewDesktop.Items.Count; i++)
                {
                    var item = this.ArrowSecondaryAnnotationToolbarViewDesktop.Items[i];
                    if (item != null && item.View != null)
                        item.View.IsEnabled = true;
                }
            }
            if (this.PolygonSecondaryAnnotationToolbarViewDesktop != null && this.PolygonSecondaryAnnotationToolbarViewDesktop.Items != null)
            {
                for (var i = 0; i < this.PolygonSecondaryAnnotationToolbarViewDesktop.Items.Count; i++)
                {
                    var item = this.PolygonSecondaryAnnotationToolbarViewDesktop.Items[i];
                    if (item != null && item.View != null)
                        item.View.IsEnabled = true;
                }
            }
            if (this.StickyNoteSecondaryAnnotationToolbarViewDesktop != null && this.StickyNoteSecondaryAnnotationToolbarViewDesktop.Items != null)
            {
                for (var i = 0; i < this.StickyNoteSecondaryAnnotationToolbarViewDesktop.Items.Count; i++)
                {
                    var item = this.StickyNoteSecondaryAnnotationToolbarViewDesktop.Items[i];
                    if (item != null && item.View != null)
                        item.View.IsEnabled = true;
                }
            }
            if (this.StampAnnotationToolbarViewDesktop != null && this.StampAnnotationToolbarViewDesktop.Items != null)
            {
                for (var i = 0; i < this.StampAnnotationToolbarViewDesktop.Items.Count; i++)
                {
                    var item = this.StampAnnotationToolbarViewDesktop.Items[i];
                    if (item != null && item.View != null)
                        item.View.IsEnabled = true;
                }   
            }
        }

        /// <summary>
        /// Invokes when the annotation is removed.
        /// </summary>
        /// <param name="annotation">The removed annotation.</param>
        private void OnAnnotationRemoved(Annotation annotation)
        {
            // Signature form field associated with the removed annotation 
            FormField? field = this.FormFields.Where((FormField field) => { return field is SignatureFormField signatureField && signatureField.Signature == annotation; }).FirstOrDefault(); 
            // The field is matched on Signature, the live link. OnAnnotationAdded matches on
            // AssociatedSignature instead, so a field cleared here gets its signature back when
            // the annotation is added again by redo or undo.
            if (field is SignatureFormField signatureField)
                signatureField.Signature = null;
            this.CheckChangeTrackerReady();
            // This is the mirror of the add command: RemoveAnnotation and AddAnnotation are passed
            // in the reverse order from OnAnnotationAdded.
            IChangeCommand removeCommand = new AnnotationAddRemoveCommand(annotation, AddAnnotation, RemoveAnnotation);
            this.changeTracker?.RegisterChange(removeCommand);
            // Removals replayed by undo or redo are not reported to subscribers.
            if (this.changeTracker == null || !this.changeTracker.UndoRedoOperationInProgress)
                this.AnnotationRemoved?.Invoke(this, new AnnotationEventArgs(annotation));
            this.modificationMade = true;
            this.UpdateUndoRedoButtons();

            // If the ink is in wet state, so that the ink is not in the pagecanvas annotation list(page.Annotations.Add() not called yet).
            // So while moving other pages, the ink is not rendered on the pages.
            // For confirming/flatten the page when moving to another page, we add the ink in m_unconfirmedInks list. 
            // When removed this annotation, It should be removed from list partiularly.
            if (annotation is InkAnnotation ink && ink.State == InkState.Wet && annotationsLoader != null && annotationsLoader.UnconfirmedInks != null && annotationsLoader.UnconfirmedInks.Contains(ink))
            {
                // The ink is removed from the unconfirmed list before the canvas reset, so the
                // reset does not bring the deleted ink back when the page changes.
                annotationsLoader.UnconfirmedInks.Remove(ink);
                // While removing the ink, we will hit the current rendered ink canvas and set the points to the ink canvas directly without adding it to page.Annotation collection. 
                // Because, for deletion, the points collection should be cleared and ink canvas be repainted. 
                // While clearing the points and refreshing the ink canvas, the ink will be rendered. 
                // When changing the page, the ink will be added to the page. 
                // For that, we set the same wetstrokes to the ink argument to points collection, so that the ink will be rendered.
                for (int i = 0; i < DocumentView?.Children.Count; i++)
                {
                    if (DocumentView.Children[i] is PdfPageView pageView && pageView.PageNumber == ink.PageNumber)
                    {
                        pageView.ResetInkCanvas();
                    }
                }
            }
            // The mobile color, slider and sticky note icon toolbars belong to the removed
            // annotation, so they are hidden with it.
            if (this.ColorToolbarViewMobile?.FixedToolbarView != null)
            {
                this.ColorToolbarViewMobile.FixedToolbarView.IsVisible = false;
                this.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                this.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
            }
            if (this.SliderToolbarViewMobile?.FixedToolbarView != null)
            {
                this.SliderToolbarViewMobile.FixedToolbarView.IsVisible = false;
                this.SliderToolbarViewMobile.IsThicknessToolbarVisible = false;
                this.SliderToolbarViewMobile.IsFillOpacityToolbarVisible = false;
            }
            if (this.StickyNoteIconsViewMobile?.ScrollableToolbar != null)
            {
                this.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
            }
        }

        /// <summary>
        /// Raises the <see cref="FreeTextModalViewAppearing"/> event.
        /// </summary>
        /// <param name="e">Argument that contains the FreeTextAnnotation and it's related information.</param>
        internal void OnFreeTextModalViewAppearing(AnnotationModalViewAppearingEventArgs e)
        {
            this.FreeTextModalViewAppearing?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="StickyNoteModalViewAppearing"/> event.
        /// </summary>
        /// <param name="e">Argument that contains the StickyNote annotation and it's related information.</param>
        internal void OnStickyNoteModalViewAppearing(AnnotationModalViewAppearingEventArgs e)
        {
            this.StickyNoteModalViewAppearing?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="SignatureModalViewAppearing"/> event.
        /// </summary>
        /// <param name="e">Argument that contains the Signature annotation and it's related information.</param>
        internal void OnSignatureModalViewAppearing(FormFieldModalViewAppearingEventArgs e)
        {
            this.SignatureModalViewAppearing?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="CustomStampModalViewAppearing"/> event.
        /// </summary>
        /// <param name="e">Argument that contains the CustomStamp annotation and it's related information.</param>
        internal void OnCustomStampModalViewAppearing(AnnotationModalViewAppearingEventArgs e)
        {
            this.CustomStampModalViewAppearing?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="FreeTextModalViewDisappearing"/> event.
        /// </summary>
        /// <param name="e">Argument that contains the FreeTextAnnotation and it's related information.</param>
        internal void OnFreeTextModalViewDisappearing(EventArgs e)
        {
            this.FreeTextModalViewDisappearing?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="StickyNoteModalViewDisappearing"/> event.
        /// </summary>
        /// <param name="e">Argument that contains the StickyNote annotation and it's related information.</param>
        internal void OnStickyNoteModalViewDisappearing(EventArgs e)
        {
            this.StickyNoteModalViewDisappearing?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="SignatureModalViewDisappearing"/> event.
        /// </summary>
        /// <param name="e">Argument that contains the Signature annotation and it's related information.</param>
        internal void OnSignatureModalViewDisappearing(EventArgs e)
        {
            this.SignatureModalViewDisappearing?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="CustomStampModalViewDisappearing"/> event.
        /// </summary>
        /// <param name="e">Argument that contains the CustomStamp annotation and it's related information.</param>
        internal void OnCustomStampModalViewDisappearing(EventArgs e)
        {
            this.CustomStampModalViewDisappearing?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes when the annotation is added.
        /// </summary>
        /// <param name="annotation">The added annotation.</param>
        private void OnAnnotationAdded(Annotation annotation)
        {
            // Signature form field associated with the added annotation 
            FormField? field = this.FormFields.Where((FormField field) => { return field is SignatureFormField signatureField && signatureField.AssociatedSignature == annotation; }).FirstOrDefault();
            // This looks up AssociatedSignature rather than Signature, because Signature was set
            // to null when the annotation was removed.
            if (field is SignatureFormField signatureField)
                signatureField.Signature = annotation;
            this.CheckChangeTrackerReady();
            // The delegates go in the opposite order from the remove command in
            // OnAnnotationRemoved, so an add and a remove of the same annotation record
            // mirror-image actions. Swapping them would make both commands apply the same action.
            IChangeCommand addCommand = new AnnotationAddRemoveCommand(annotation, RemoveAnnotation, AddAnnotation);
            this.changeTracker?.RegisterChange(addCommand);
            // Adds replayed by undo or redo are not reported to subscribers.
            if (this.changeTracker == null || !this.changeTracker.UndoRedoOperationInProgress)
                this.AnnotationAdded?.Invoke(this, new AnnotationEventArgs(annotation));
            this.modificationMade = true;
            this.UpdateUndoRedoButtons();
            // Sticky note and free text are one-shot modes: adding one returns the viewer to
            // AnnotationMode.None. Other modes stay active so several annotations can be added in
            // a row.
            if ((annotation is StickyNoteAnnotation) && this.AnnotationMode == AnnotationMode.StickyNote)
                this.AnnotationMode = AnnotationMode.None;
            else if ((annotation is FreeTextAnnotation) && this.AnnotationMode == AnnotationMode.FreeText)
                this.AnnotationMode = AnnotationMode.None;
            //Hiding the previous toolbar once the annotation mode is reset
            if (this.previousToolbar != null && this.AnnotationMode == AnnotationMode.None)
                this.previousToolbar.IsVisible = false;
        }

        /// <summary>
        /// Invokes when the annotation is added.
        /// </summary>
        /// <param name="sender">Sender that raises the event.</param>
        /// <param name="e">Argument that contains the added annotaiton.</param>
        private void AnnotationsLoader_AnnotationAdded(object sender, AnnotationEventArgs e)
        {
            // Unlike OnAnnotationAdded, this path does not check UndoRedoOperationInProgress and
            // does not link signature form fields. It marks the document modified even when the
            // annotation is null.
            this.CheckChangeTrackerReady();
            this.modificationMade = true;
            this.UpdateUndoRedoButtons();
            if (e.Annotation != null)
            {
                IChangeCommand addCommand = new AnnotationAddRemoveCommand(e.Annotation, RemoveAnnotation, AddAnnotation);
                this.changeTracker?.RegisterChange(addCommand);
            }
            // Return back if continuous ink annotation aggregate event is prevented.
            if (e.Annotation is InkAnnotation && this.AnnotationMode == AnnotationMode.Ink && this.AnnotationSettings.Ink.AggregateInkStrokes)
                return;
            // Event was raised if the continuous ink annotation is not prevented.
            // So Aggregate Events can be triggered here.
            this.AnnotationAdded?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes when the annotation is selected.
        /// </summary>
        /// <param name="sender">Sender that raises the event.</param>
        /// <param name="e">Argument that contains the selected annotaiton.</param>
        private void AnnotationsLoader_AnnotationSelected(object sender, AnnotationEventArgs e)
        {
            // The previous annotation is deselected before the new one is stored, so at most one
            // annotation is selected. Reselecting the same annotation does not deselect it.
            if (this.SelectedAnnotation != null && this.SelectedAnnotation != e.Annotation)
            {
                DeselectAnnotation(this.SelectedAnnotation);
            }
            this.SelectedAnnotation = e.Annotation;

            //Disabling the scroll view panning when we select a text markup annotation
            DisableOrEnableSinglePagePanMode(false);
            
            // Double-tap zoom is turned off for sticky notes and free text on both the continuous
            // view and every single-page view. The deselect handler turns it back on for
            // ScrollView.
            if ((this.SelectedAnnotation is StickyNoteAnnotation || this.SelectedAnnotation is FreeTextAnnotation) && ScrollView != null && ScrollView.m_panZoomListener != null)
            {
                ScrollView.m_panZoomListener.AllowDoubleTapZoom = false;
                for (int i = 0; i < this.SinglePageViewContainer?.Pages.Length; i++)
                {
                    SinglePageScrollView singlePageScrollView = this.SinglePageViewContainer.Pages[i];
                    if (singlePageScrollView != null && singlePageScrollView.m_panZoomListener != null)
                    {
                        singlePageScrollView.m_panZoomListener.AllowDoubleTapZoom = false;
                    }
                }
            }   
            // This runs before the desktop toolbar properties below are read, so they are
            // populated when selection styling is applied.
            InitializeAnnotationToolbarViewDesktop();
            if (this.SelectedAnnotation != null)
            {
                // A solid polygon shows the Polygon button and hides the Cloud button. This
                // applies only when the Polygon button is currently enabled.
                if (this.SelectedAnnotation is PolygonAnnotation polygonAnnotation && polygonAnnotation.BorderStyle == BorderStyle.Solid)
                {
                    if (this.PolygonSecondaryAnnotationToolbarViewDesktop != null && this.PolygonSecondaryAnnotationToolbarViewDesktop.PolygonButton != null && this.PolygonSecondaryAnnotationToolbarViewDesktop.PolygonButton.IsEnabled && this.PolygonSecondaryAnnotationToolbarViewDesktop.CloudButton != null)
                    {
                        // Highlights are kept while the Polygon drawing mode is active, so the
                        // active tool stays marked. Otherwise they are cleared to show only the
                        // selection's style.
                        if (this.AnnotationMode != AnnotationMode.Polygon)
                            this.PolygonSecondaryAnnotationToolbarViewDesktop.ClearButtonHighlights();
                        this.PolygonSecondaryAnnotationToolbarViewDesktop.PolygonButton.IsVisible = true;
                        this.PolygonSecondaryAnnotationToolbarViewDesktop.CloudButton.IsVisible = false;
                    }
                }

                // A cloudy polygon shows the Cloud button and hides the Polygon button. This is
                // the inverse of the solid case.
                if (this.SelectedAnnotation is PolygonAnnotation polygonAnnotationCloud && polygonAnnotationCloud.BorderStyle == BorderStyle.Cloudy)
                {
                    if (this.PolygonSecondaryAnnotationToolbarViewDesktop != null && this.PolygonSecondaryAnnotationToolbarViewDesktop.CloudButton != null && this.PolygonSecondaryAnnotationToolbarViewDesktop.CloudButton.IsEnabled && this.PolygonSecondaryAnnotationToolbarViewDesktop.PolygonButton != null)
                    {
                        if (this.AnnotationMode != AnnotationMode.Polygon)
                            this.PolygonSecondaryAnnotationToolbarViewDesktop.ClearButtonHighlights(); 
                        this.PolygonSecondaryAnnotationToolbarViewDesktop.PolygonButton.IsVisible = false;
                        this.PolygonSecondaryAnnotationToolbarViewDesktop.CloudButton.IsVisible = true;
                    }
                }

                // && binds tighter than ||, so this matches either a signature ink annotation or a
                // signature stamp annotation.
                if (this.SelectedAnnotation is InkAnnotation inkAnnotation && inkAnnotation.IsSignature || this.SelectedAnnotation is StampAnnotation stampAnnotation && stampAnnotation.IsSignature)
                {
                    if (ShowToolbars)
                    {
                        EnsureSecondaryToolbarVisible();
                    }
                    // Show the sepertor 
                    if (this.AnnotationsToolbarViewDesktop != null)
                    {
                        View? colorPickerSeparator = this.AnnotationsToolbarViewDesktop.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "ColorPickerSeparator")?.View;
                        if (colorPickerSeparator != null)
                        {
                            // This is the counterpart of the deselect handler, which hides this
                            // separator and the delete button again.
                            colorPickerSeparator.IsVisible = true;
                        }
                        // Show the delete button
                        if (this.AnnotationsToolbarViewDesktop != null && this.AnnotationsToolbarViewDesktop.DeleteButton != null)
                        {
                            this.AnnotationsToolbarViewDesktop.DeleteButton.IsVisible = true;
                        }
                    }
                }
                if (this.SelectedAnnotation != null && this.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
                {
                    // Update the free text font size in dropdown button
                    if (this.FreeTextSecondaryAnnotationToolbarViewDesktop?.FreeTextFontSizeButton is ToolbarIconWithDropdownforZoomPercentage freeTextFontSizeToolbar)
                    {
                        // The size is shown with a "px" suffix. For example, a FontSize of 12
                        // displays as "12px".
                        freeTextFontSizeToolbar.TextLabel.Text = freeTextAnnotation.FontSize.ToString() + "px";
                    }
                }
            }
            
            // This runs after the toolbars were prepared, so a locked annotation ends with every
            // edit item disabled. EnableAnnotationsEditToolbarDesktopItems re-enables them on
            // deselection.
            if (this.SelectedAnnotation != null && this.SelectedAnnotation.IsLocked)
            {
                DisableAnnotationsEditToolbarDesktop();
            }
            if (this.SelectedAnnotation is StickyNoteAnnotation)
            {
                // An already open dialog is reused. Either way the note opens read-only: the
                // editor is disabled, Edit and Close are shown, and Save stays hidden until Edit
                // is pressed.
                if (this.StickyNoteDialog == null || !this.StickyNoteDialog.IsOpen)
                    ShowStickyNoteDialog(this.SelectedAnnotation, false, true);
                if (this.StickyNoteDialog != null)
                {
                    if (this.StickyNoteDialog.StickyNoteEditor != null)
                        this.StickyNoteDialog.StickyNoteEditor.IsEnabled = false;
                    if (this.StickyNoteDialog.CloseButton != null)
                        this.StickyNoteDialog.CloseButton.IsVisible = true;
                    if (this.StickyNoteDialog.SaveButton != null)
                        this.StickyNoteDialog.SaveButton.IsVisible = false;
                    if (this.StickyNoteDialog.EditButton != null)
                        this.StickyNoteDialog.EditButton.IsVisible = true;
                }
            }
            // The edit toolbar is opened after the dialog and the lock state are set, so it
            // reflects them.
            OpenOrCloseAnnotationEditToolbar(this.SelectedAnnotation, true);
            // The selection event is suppressed during undo and redo, but the UI updates above
            // still run.
            if (this.changeTracker == null || !this.changeTracker.UndoRedoOperationInProgress)
                this.AnnotationSelected?.Invoke(this, e);

            //Destroy and hide the toolbars which created while selected an annotation.While  deselecting an annotation stroke color ,fill color,opacity,thickness toolbars are visible in some cases.
            if (this.ColorToolbarViewMobile?.FixedToolbarView != null)
            {
                this.ColorToolbarViewMobile.FixedToolbarView.IsVisible = false;
                this.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                this.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                this.ColorToolbarViewMobile.IsFreetextFontColorChanging = false;
            }
        }
        #endregion

        #endregion
    }
}
