using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Net.Mail;
using System.Text.Json;
using System.Threading.Tasks;
using Syncfusion.Drawing;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Buttons;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Parsing;
using Syncfusion.Maui.Themes;
using Microsoft.Maui.Devices;
#if IOS || ANDROID
using Syncfusion.Maui.Toolbar;
#endif
#if WINDOWS
using Microsoft.UI.Input;
#endif
#if WPF
using System.Windows;
using Colors = Microsoft.Maui.Graphics.Colors;
#endif

#if WPF
using Syncfusion.Windows.Shared.CURangeConverter;
#endif

namespace Syncfusion.Maui.PdfViewer
{
	/// <summary>
	/// Represents an control for viewing and interacting with PDF document in .NET MAUI.
	/// </summary>
	public partial class SfPdfViewer : SfView
#if !WPF
        , ITouchListener,
        IThemeElement
#else
        ,IThemeElement
#endif
    {
        private void OnPdfViewerPropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "FlowDirection")
			{
				if (ScrollView != null)
				{
                    ScrollView.FlowDirection = FlowDirection;
                }
				if (this.OutlineView != null)
				{
                    this.OutlineView.FlowDirection = FlowDirection;
                }

				if (FlowDirection == FlowDirection.RightToLeft)
				{
					if (ScrollableIndicatorStart != null && ScrollableIndicatorEnd != null)
					{
                        ScrollableIndicatorStart.HorizontalOptions = LayoutOptions.End;
                        ScrollableIndicatorEnd.HorizontalOptions = LayoutOptions.Start;
                        ScrollableIndicatorEnd.IsVisible = false;
                        ScrollableIndicatorStart.IsVisible = true;
                    }

					if (ShapeAnnotationsToolbarViewMobile != null && ShapeAnnotationsToolbarViewMobile.OverlayToolbar != null && ShapeAnnotationsToolbarViewMobile.OverlayToolbar.IsVisible && ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorStart != null && ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorEnd != null)
					{
                        ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorStart.HorizontalOptions = LayoutOptions.End;
                        ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorStart.IsVisible = true;
                        ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorEnd.HorizontalOptions = LayoutOptions.Start;
                        ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorEnd.Margin = new Thickness(53, 0, 0, 0);
                        ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorEnd.IsVisible = false;
                    }

					if (StickyNoteIconsViewMobile != null && StickyNoteIconsViewMobile.ScrollableIndicatorStart != null && StickyNoteIconsViewMobile.ScrollableIndicatorEnd != null)
					{
                        StickyNoteIconsViewMobile.ScrollableIndicatorStart.HorizontalOptions = LayoutOptions.End;
                        StickyNoteIconsViewMobile.ScrollableIndicatorStart.IsVisible = false;
                        StickyNoteIconsViewMobile.ScrollableIndicatorEnd.HorizontalOptions = LayoutOptions.Start;
                        StickyNoteIconsViewMobile.ScrollableIndicatorEnd.IsVisible = false;
                    }
				}
			}
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
            if (this.SinglePageViewContainer != null)
            {
                this.SinglePageViewContainer.PdfViewerSizeAllocated(width, height);
            }
			var DisplayInfo = DeviceDisplay.Current.MainDisplayInfo;
			var currentDeviceOrientation = DisplayInfo.Orientation;

			if (previousDeviceOrientation != currentDeviceOrientation && DocumentView != null)
			{
				DocumentView.RerenderRequiredOnOrientaitonChange = true;
			}
			previousDeviceOrientation = currentDeviceOrientation;
		}

		/// <summary>
		/// Searches the entire document for text, using a search query provided by the user.
		/// </summary>
		/// <param name="text">Text to search for in the document.</param>
		/// <param name="searchOption">Specifies whether the text search option is case sensitive or case insensitive.</param>
		/// <param name="cancellationTokenSource">The cancellation token used to cancel the searching process.</param>
		/// <returns>An object containing the result details for the searched text.</returns>
		public async Task<TextSearchResult?> SearchTextAsync(string text, TextSearchOptions searchOption = TextSearchOptions.CaseInsensitive, System.Threading.CancellationTokenSource? cancellationTokenSource = null)
		{
			m_textInfoManager?.ClearSelectionInfo();
			DocumentView?.RemoveTextSelection();
			TextSearchResult? results = null;
			if (m_isDocumentLoaded == true)
			{
				await Task.Run(() =>
					{
						if (m_textSearchManager == null)
						{
							m_textSearchManager = new TextSearchManager();
							m_textSearchManager.SearchProgress += OnSearchProgress;
							m_textSearchManager.AssignDocumentManager(m_documentManager!);
							if(this.PageLayoutMode == PageLayoutMode.Continuous)
								DocumentView?.AssignTextSearchManager(m_textSearchManager);
							else
								this.SinglePageViewContainer?.AssignTextSearchManager(m_textSearchManager);

						}

						m_textSearchManager.Settings = this.TextSearchSettings;
						if(m_viewportManager != null && m_viewportManager.StartingPageNumber > 0)
                        {
							m_textSearchManager.StartingPageIndex = m_viewportManager.StartingPageNumber - 1;
                        }

						if (cancellationTokenSource == null)
                        {
							cancellationTokenSource = new System.Threading.CancellationTokenSource();
                        }

						m_textSearchManager.SearchText(text, cancellationTokenSource, searchOption);

						if (m_textSearchManager != null)
						{
							results = m_textSearchManager.SearchResults;
						}
					});
			}
			return results;
		}

		private void OnSearchProgress(object? sender, TextSearchProgressEventArgs e)
		{
			if(this.PageLayoutMode == PageLayoutMode.Continuous)
				DocumentView?.OnSearchProgress(e);
			else
				this.SinglePageViewContainer?.OnSearchProgress(e);

			TextSearchProgress?.Invoke(this, e);
		}

		private void AddTextMarkupAnnotation(List<Rect> lineBounds, Rect boundingBox, int pageNumber, TextMarkupAnnotationType annotationType, Color color, float opacity)
		{
			var bounds = new RectF((float)(boundingBox.X / AnnotationConstants.PageSizeMultiplier), (float)(boundingBox.Y / AnnotationConstants.PageSizeMultiplier), (float)(boundingBox.Width / AnnotationConstants.PageSizeMultiplier), (float)(boundingBox.Height / AnnotationConstants.PageSizeMultiplier));

			if (m_documentManager != null && m_documentManager.LoadedDocument != null)
			{
				PdfPageBase pdfPage = m_documentManager.LoadedDocument.Pages[pageNumber - 1];

				List<RectF> transformedLines = new List<RectF>();

				for (int i = 0; i < lineBounds.Count; i++)
				{
					var transformedRect = new RectF((float)(lineBounds[i].X / AnnotationConstants.PageSizeMultiplier), (float)(lineBounds[i].Y / AnnotationConstants.PageSizeMultiplier), (float)(lineBounds[i].Width / AnnotationConstants.PageSizeMultiplier), (float)(lineBounds[i].Height / AnnotationConstants.PageSizeMultiplier));
					transformedLines.Add(transformedRect);
				}

				TextMarkupAnnotation? textMarkupAnnotation = null;

				if (annotationType == TextMarkupAnnotationType.Highlight)
				{
					var highlightAnnotation = new HighlightAnnotation(pageNumber, transformedLines, bounds);
					highlightAnnotation.Rotation = pdfPage.Rotation;
					textMarkupAnnotation = (TextMarkupAnnotation)highlightAnnotation;
				}
				else if (annotationType == TextMarkupAnnotationType.Underline)
				{
					var underlineAnnotation = new UnderlineAnnotation(pageNumber, transformedLines, bounds);
					underlineAnnotation.Rotation = pdfPage.Rotation;
					textMarkupAnnotation = (TextMarkupAnnotation)underlineAnnotation;
				}
				else if (annotationType == TextMarkupAnnotationType.Squiggly)
				{
					var squigglyAnnotation = new SquigglyAnnotation(pageNumber, transformedLines, bounds);
					squigglyAnnotation.Rotation = pdfPage.Rotation;
					textMarkupAnnotation = (TextMarkupAnnotation)squigglyAnnotation;
				}
				else if (annotationType == TextMarkupAnnotationType.StrikeOut)
				{
					var strikeoutAnnotation = new StrikeOutAnnotation(pageNumber, transformedLines, bounds);
					strikeoutAnnotation.Rotation = pdfPage.Rotation;
					textMarkupAnnotation = (TextMarkupAnnotation)strikeoutAnnotation;
				}

				if (textMarkupAnnotation != null)
				{
					textMarkupAnnotation.SetColor(color);
					textMarkupAnnotation.SetOpacity(opacity);
					AddAnnotation(textMarkupAnnotation);
				}
			}
		}

		/// <summary>
		/// Adds the specified <see cref="Annotation"/> into the document annotation collection.
		/// </summary>
		/// <param name="annotation">An <see cref="Annotation"/> annotation to be added.</param>
		public void AddAnnotation(Annotation annotation)
		{
			if (annotation == null)
            {
                return;
            }

			SetDefaultProperties(annotation);

			if (changeTracker == null || changeTracker.UndoRedoOperationInProgress == false)
			{
				annotation.PropertyChanged += OnAnnotationPropertyChanged;
				annotation.PropertyChanging += OnAnnotationPropertyChanging;
			}
			AddAnnotationWithoutNotification(annotation);
			OnAnnotationAdded(annotation);

			if (annotation is StickyNoteAnnotation stickyNote && stickyNote.IsNewlyAdded)
			{
				// Unfocus the currently focused sticky note before focusing the new one
				focusedStickyNote?.Unfocus();

				stickyNote.Focus();
				if (string.IsNullOrEmpty(stickyNote.Text))
				{
					ShowStickyNoteDialog(stickyNote);
					focusedStickyNote = stickyNote;
				}
				stickyNote.IsNewlyAdded = false;
			}

			modificationMade = true;
			UpdateUndoRedoButtons();
		}
		/// <summary>
		/// Creates a custom bookmark with the specified page number and name.
		/// </summary>
		/// <param name="pageNumber">The target page number.</param>
		/// <param name="name">The title of the bookmark.</param>
		public void Bookmark(int pageNumber, string name)
		{
			if (annotationsLoader != null)
            {
                annotationsLoader.CustomBookmarks?.Add(new Bookmark(name, pageNumber));
            }
		}

		private void AddEraseredInkAnnotion(Annotation annotation)
		{
			if (annotation == null)
            {
                return;
            }

			SetDefaultProperties(annotation);
			annotation.PropertyChanged += OnAnnotationPropertyChanged;
			annotation.PropertyChanging += OnAnnotationPropertyChanging;
			AddAnnotationWithoutNotification(annotation);
			AnnotationAdded?.Invoke(this, new AnnotationEventArgs(annotation));
		}

		private void SetDefaultProperties(Annotation annotation)
		{
			if (annotation is SquareAnnotation squareAnnotation)
			{
				if (squareAnnotation.Opacity == -1)
                {
                    squareAnnotation.SetOpacity(AnnotationSettings.Square.Opacity);
                }
				if (squareAnnotation.BorderWidth == -1)
                {
                    squareAnnotation.SetThickness(AnnotationSettings.Square.BorderWidth);
                }
				if (squareAnnotation.Color == Colors.Transparent)
                {
                    squareAnnotation.SetColor(AnnotationSettings.Square.Color);
                }
				if (squareAnnotation.FillColor == Colors.Transparent)
                {
                    squareAnnotation.SetFillColor(AnnotationSettings.Square.FillColor);
                }
			}
			else if (annotation is CircleAnnotation circleAnnotation)
			{
				if (circleAnnotation.Opacity == -1)
                {
                    circleAnnotation.SetOpacity(AnnotationSettings.Circle.Opacity);
                }
				if (circleAnnotation.BorderWidth == -1)
                {
                    circleAnnotation.SetThickness(AnnotationSettings.Circle.BorderWidth);
                }
				if (circleAnnotation.Color == Colors.Transparent)
                {
                    circleAnnotation.SetColor(AnnotationSettings.Circle.Color);
                }
				if (circleAnnotation.FillColor == Colors.Transparent)
                {
                    circleAnnotation.SetFillColor(AnnotationSettings.Circle.FillColor);
                }
			}
			else if (annotation is LineAnnotation lineAnnotation)
			{
				if (lineAnnotation.Opacity == -1)
                {
                    lineAnnotation.SetOpacity(AnnotationSettings.Line.Opacity);
                }
				if (lineAnnotation.BorderWidth == -1)
                {
                    lineAnnotation.SetThickness(AnnotationSettings.Line.BorderWidth);
                }
				if (lineAnnotation.Color == Colors.Transparent)
                {
                    lineAnnotation.SetColor(AnnotationSettings.Line.Color);
                }
			}
			else if (annotation is InkAnnotation inkAnnotation)
			{
				if (inkAnnotation.Opacity == -1)
                {
                    inkAnnotation.SetOpacity(AnnotationSettings.Ink.Opacity);
                }
				if (inkAnnotation.BorderWidth == -1)
                {
                    inkAnnotation.SetThickness(AnnotationSettings.Ink.BorderWidth);
                }
				if (inkAnnotation.Color == Colors.Transparent)
                {
                    inkAnnotation.SetColor(AnnotationSettings.Ink.Color);
                }
			}
			else if (annotation is PolylineAnnotation polylineAnnotation)
			{
				if (polylineAnnotation.Opacity == -1)
                {
                    polylineAnnotation.SetOpacity(AnnotationSettings.Polyline.Opacity);
                }
				if (polylineAnnotation.BorderWidth == -1)
                {
                    polylineAnnotation.SetThickness(AnnotationSettings.Polyline.BorderWidth);
                }
				if (polylineAnnotation.Color == Colors.Transparent)
                {
                    polylineAnnotation.SetColor(AnnotationSettings.Polyline.Color);
                }
			}
			else if (annotation is PolygonAnnotation polygonAnnotation)
			{
				if (polygonAnnotation.Opacity == -1)
                {
                    polygonAnnotation.SetOpacity(AnnotationSettings.Polygon.Opacity);
                }
				if (polygonAnnotation.BorderWidth == -1)
                {
                    polygonAnnotation.SetThickness(AnnotationSettings.Polygon.BorderWidth);
                }
				if (polygonAnnotation.Color == Colors.Transparent)
                {
                    polygonAnnotation.SetColor(AnnotationSettings.Polygon.Color);
                }
				if (polygonAnnotation.FillColor == Colors.Transparent)
                {
                    polygonAnnotation.SetFillColor(AnnotationSettings.Polygon.FillColor);
                }
			}
			else if (annotation is StampAnnotation stampannotation)
			{
				if (stampannotation.Opacity == -1)
                {
                    stampannotation.SetOpacity(AnnotationSettings.Stamp.Opacity);
                }
			}
			else if (annotation is HighlightAnnotation highlightAnnotation)
			{
				if (highlightAnnotation.Opacity == -1)
                {
                    highlightAnnotation.SetOpacity(AnnotationSettings.Highlight.Opacity);
                }
				if (highlightAnnotation.Color == Colors.Transparent)
                {
                    highlightAnnotation.SetColor(AnnotationSettings.Highlight.Color);
                }
			}
			else if (annotation is UnderlineAnnotation underlineAnnotation)
			{
				if (underlineAnnotation.Opacity == -1)
                {
                    underlineAnnotation.SetOpacity(AnnotationSettings.Underline.Opacity);
                }
				if (underlineAnnotation.Color == Colors.Transparent)
                {
                    underlineAnnotation.SetColor(AnnotationSettings.Underline.Color);
                }
			}
			else if (annotation is SquigglyAnnotation squigglyAnnotation)
			{
				if (squigglyAnnotation.Opacity == -1)
                {
                    squigglyAnnotation.SetOpacity(AnnotationSettings.Squiggly.Opacity);
                }
				if (squigglyAnnotation.Color == Colors.Transparent)
                {
                    squigglyAnnotation.SetColor(AnnotationSettings.Squiggly.Color);
                }
			}
			else if (annotation is StrikeOutAnnotation strikeOutAnnotation)
			{
				if (strikeOutAnnotation.Opacity == -1)
                {
                    strikeOutAnnotation.SetOpacity(AnnotationSettings.StrikeOut.Opacity);
                }
				if (strikeOutAnnotation.Color == Colors.Transparent)
                {
                    strikeOutAnnotation.SetColor(AnnotationSettings.StrikeOut.Color);
                }
			}
			else if (annotation is StickyNoteAnnotation stickyNoteAnnotation)
			{
				if (stickyNoteAnnotation.Opacity == -1)
                {
                    stickyNoteAnnotation.SetOpacity(AnnotationSettings.StickyNote.Opacity);
                }
				if (stickyNoteAnnotation.Color == Colors.Transparent)
                {
                    stickyNoteAnnotation.SetColor(AnnotationSettings.StickyNote.Color);
                }
				if (stickyNoteAnnotation.DateTime == string.Empty)
				{
					CultureInfo ci = CultureInfo.CurrentCulture;
					string customDateTimeFormat = ci.DateTimeFormat.ShortDatePattern
							+ " " + ci.DateTimeFormat.ShortTimePattern;
					stickyNoteAnnotation.DateTime = DateTime.Now.ToString(customDateTimeFormat, ci);
				}

			}
			else if (annotation is FreeTextAnnotation freeTextAnnotation)
			{
				if (freeTextAnnotation.Opacity == -1)
                {
                    freeTextAnnotation.SetOpacity(AnnotationSettings.FreeText.Opacity);
                }
				if (freeTextAnnotation.Color == Colors.Transparent)
                {
                    freeTextAnnotation.Color = AnnotationSettings.FreeText.Color;
                }
				if (freeTextAnnotation.FontSize == 0)
                {
                    freeTextAnnotation.FontSize = AnnotationSettings.FreeText.FontSize;
                }
				if (freeTextAnnotation.FillColor == Colors.Transparent)
                {
                    freeTextAnnotation.SetFillColor(AnnotationSettings.FreeText.FillColor);
                }
				if (freeTextAnnotation.BorderColor == Colors.Transparent)
                {
                    freeTextAnnotation.BorderColor = AnnotationSettings.FreeText.BorderColor;
                }
				if (freeTextAnnotation.BorderWidth == -1)
                {
                    freeTextAnnotation.BorderWidth = AnnotationSettings.FreeText.BorderWidth;
                }
			}
		}

		/// <summary>
		/// Removes the specified <see cref="Annotation"/> from the document annotation collection.
		/// </summary>
		/// <param name="annotation">An <see cref="Annotation"/> annotation to be removed.</param>
		public void RemoveAnnotation(Annotation annotation)
		{
			if (annotation != null && AnnotationSettings.CanEdit(annotation))
			{
				RemoveAnnotationWithoutNotification(annotation);
				OnAnnotationRemoved(annotation);

				if (RemoveAllAnnotationsCommand is Command removeAllAnnotationsCommand)
                {
                    removeAllAnnotationsCommand.ChangeCanExecute();
                }
			}
		}

		private void RemoveErasedInkAnnotation(Annotation annotation)
		{
			RemoveAnnotationWithoutNotification(annotation);
			AnnotationRemoved?.Invoke(this, new AnnotationEventArgs(annotation));
		}

		private void RemoveAnnotationWithoutNotification(Annotation annotation)
		{
			if (annotation.IsSelected)
            {
                DeselectAnnotation(annotation);
            }

			if (this.PageLayoutMode == PageLayoutMode.Continuous)
				DocumentView?.RemoveAnnotation(annotation);
			else
				this.SinglePageViewContainer?.RemoveAnnotation(annotation);
		}

		private void AddAnnotationWithoutNotification(Annotation annotation)
		{
			if (DocumentView == null)
			{
				BackupAnnotation(annotation);
			}
			if(this.PageLayoutMode == PageLayoutMode.Continuous)
				DocumentView?.AddAnnotation(annotation);
			else
				this.SinglePageViewContainer?.AddAnnotation(annotation);
		}

		/// <summary>
		/// Removes all the annotations from the document annotation collection.
		/// </summary>
		public void RemoveAllAnnotations()
		{
			if (!AnnotationSettings.IsLocked)
			{
				List<Annotation> annotations = Annotations.Where(annot => AnnotationSettings.CanEdit(annot)).ToList();
				if (annotations.Count > 0)
				{
					foreach (Annotation annot in annotations)
					{
						RemoveAnnotationWithoutNotification(annot);
						AnnotationRemoved?.Invoke(this, new AnnotationEventArgs(annot));
					}

					CheckChangeTrackerReady();
					var change = new AnnotationAddRemoveCommand(annotations, AddAnnotations, RemoveAnnotations);
					changeTracker?.RegisterChange(change);
				}
			}
		}

		private void AddAnnotations(List<Annotation> annotations)
		{
			foreach (Annotation annot in annotations)
			{
				AddAnnotationWithoutNotification(annot);
			}

			CheckChangeTrackerReady();
			var change = new AnnotationAddRemoveCommand(annotations, RemoveAnnotations, AddAnnotations);
			changeTracker?.RegisterChange(change);
		}

		private void RemoveAnnotations(List<Annotation> annotations)
		{
			if (!AnnotationSettings.IsLocked)
			{
				foreach (Annotation annot in annotations)
				{
					RemoveAnnotation(annot);
				}

				CheckChangeTrackerReady();
				var change = new AnnotationAddRemoveCommand(annotations, AddAnnotations, RemoveAnnotations);
				changeTracker?.RegisterChange(change);
			}
		}
		internal Annotation? SelectedAnnotation { get; private set; }

		/// <summary>
		/// Selects the given annotation.
		/// </summary>
		/// <param name="annotation">An <see cref="Annotation"/> annotation to be selected.</param>
		public void SelectAnnotation(Annotation annotation)
		{
			if (annotation != SelectedAnnotation)
			{
				if (SelectedAnnotation != null)
                {
                    DocumentView?.DeselectAnnotation(SelectedAnnotation);
                }

				GoToPage(annotation.PageNumber);

				double newTop = annotation.BoundingBox.Y * AnnotationConstants.PageSizeMultiplier - AnnotationConstants.SelectionBorderMargin;
				if (HorizontalOffset != null && VerticalOffset != null)
				{
					ScrollToOffset((double)HorizontalOffset, (double)VerticalOffset + newTop);
				}

				if(this.PageLayoutMode == PageLayoutMode.Continuous)
					DocumentView?.SelectAnnotation(annotation);
				else
					this.SinglePageViewContainer?.SelectAnnotation(annotation);

				SelectedAnnotation = annotation;
			}
		}

		internal void OpenOrCloseAnnotationEditToolbar(Annotation? selectedAnnotation, bool IsOpen)
		{
			if (selectedAnnotation is SquareAnnotation)
			{
                RenderToolbarView(this.RectangleSecondaryAnnotationToolbarViewDesktop, IsOpen);
            }
			else if (selectedAnnotation is CircleAnnotation)
			{
                RenderToolbarView(this.CircleSecondaryAnnotationToolbarViewDesktop, IsOpen);
            }
			else if (selectedAnnotation is LineAnnotation line)
			{
				if (line.LineEndingStyle == LineEndingStyle.None)
                {
                    RenderToolbarView(this.LineSecondaryAnnotationToolbarViewDesktop, IsOpen);
                }
				else if (line.LineEndingStyle == LineEndingStyle.Open)
                {
                    RenderToolbarView(this.ArrowSecondaryAnnotationToolbarViewDesktop, IsOpen);
                }
			}
			else if (selectedAnnotation is PolygonAnnotation)
			{
                RenderToolbarView(this.PolygonSecondaryAnnotationToolbarViewDesktop, IsOpen);
            }
			else if (selectedAnnotation is PolylineAnnotation)
			{
                RenderToolbarView(this.PolylineSecondaryAnnotationToolbarViewDesktop, IsOpen);
            }
			else if (selectedAnnotation is FreeTextAnnotation)
			{
				RenderToolbarView(this.FreeTextSecondaryAnnotationToolbarViewDesktop, IsOpen);
                this.FreeTextSecondaryAnnotationToolbarViewDesktop?.ClearButtonHighlights();
            }
			else if (selectedAnnotation is InkAnnotation inkAnnotation && inkAnnotation.IsSignature==false)
			{
                RenderToolbarView(this.InkSecondaryAnnotationToolbarViewDesktop, IsOpen);
            }
			else if (selectedAnnotation is HighlightAnnotation)
			{
                RenderToolbarView(this.HighlightAnnotationToolbarViewDesktop, IsOpen);
            }
			else if (selectedAnnotation is UnderlineAnnotation)
			{
                RenderToolbarView(this.UnderlineAnnotationToolbarViewDesktop, IsOpen);
            }
			else if (selectedAnnotation is StrikeOutAnnotation)
			{
                RenderToolbarView(this.StrikeOutAnnotationToolbarViewDesktop, IsOpen);
            }
			else if (selectedAnnotation is SquigglyAnnotation)
			{
                RenderToolbarView(this.SquigglyAnnotationToolbarViewDesktop, IsOpen);
            }
			else if (selectedAnnotation is StickyNoteAnnotation)
			{
				RenderToolbarView(this.StickyNoteSecondaryAnnotationToolbarViewDesktop, IsOpen);
                this.StickyNoteSecondaryAnnotationToolbarViewDesktop?.ClearButtonHighlights();
            }
			else if(selectedAnnotation is StampAnnotation stampAnnotation &&  stampAnnotation.IsSignature==false)
			{
                RenderToolbarView(this.StampAnnotationToolbarViewDesktop, IsOpen);
            }
			else if (selectedAnnotation == null && previousToolbar != null && (AnnotationMode == AnnotationMode.None || (AnnotationMode == AnnotationMode.Signature)))
			{
				previousToolbar.IsVisible = false;
            }
		}

		internal void OnAnnotationSelected(Annotation annotation)
		{
			AnnotationSelected?.Invoke(this, new AnnotationEventArgs(annotation));
		}

		/// <summary>
		/// Deselects the given annotation, If the given annotation is selected.
		/// </summary>
		/// <param name="annotation">An <see cref="Annotation"/> annotation to be deselected.</param>
		public void DeselectAnnotation(Annotation annotation)
		{
			if(this.PageLayoutMode == PageLayoutMode.Continuous)
				DocumentView?.DeselectAnnotation(annotation);
			else
				this.SinglePageViewContainer?.DeselectAnnotation(annotation);

			OpenOrCloseAnnotationEditToolbar(annotation, false);

			if (annotation == SelectedAnnotation)
            {
                SelectedAnnotation = null;
            }
        }

		private void OnSelectionChanged(object? sender, EventArgs e)
		{
			if(m_textInfoManager == null)
            {
                return;
            }
			this.SearchDialog?.Close();
			if (sender is TextInfoManager textInfoManager)
			{
				var eventArgs = new TextSelectionChangedEventArgs(textInfoManager.SelectedText.ToString(), textInfoManager.CurrentSelectionPageNumber);

				if (TextSelectionChanged != null)
				{
					List<Rect> lineBounds = textInfoManager.SelectedTextLineBoundsInPixels;

				if (lineBounds != null && lineBounds.Count > 0 && m_documentManager != null)
					{

						for (int i = 0; i < lineBounds.Count; i++)
						{
							eventArgs.SelectedTextLineBounds.Add(m_documentManager.ConvertClientPageRectToPdfPageRect(lineBounds[i], textInfoManager.CurrentSelectionPageNumber - 1));
						}
					}

					TextSelectionChanged(this, eventArgs);
				}

				if (AnnotationMode == AnnotationMode.Highlight)
				{
					AddTextMarkupAnnotation(TextMarkupAnnotationType.Highlight);
					eventArgs.Handled = true;
				}
				else if (AnnotationMode == AnnotationMode.Underline)
				{
					AddTextMarkupAnnotation(TextMarkupAnnotationType.Underline);
					eventArgs.Handled = true;
				}
				else if (AnnotationMode == AnnotationMode.StrikeOut)
				{
					AddTextMarkupAnnotation(TextMarkupAnnotationType.StrikeOut);
					eventArgs.Handled = true;
				}
				else if (AnnotationMode == AnnotationMode.Squiggly)
				{
					AddTextMarkupAnnotation(TextMarkupAnnotationType.Squiggly);
					eventArgs.Handled = true;
				}

				if (this.PageLayoutMode.Equals(PageLayoutMode.Continuous))
                {
                    DocumentView?.SetFlowDirection(FlowDirection);
                    DocumentView?.ShowContextMenu(eventArgs);
                }
                else
                {
                    this.SinglePageViewContainer?.SetFlowDirection(FlowDirection);
                    this.SinglePageViewContainer?.ShowContextMenu(eventArgs);
                }
            }
		}
		/// <summary>
		/// Navigates to the first page of the loaded PDF document.
		/// </summary>
		public void GoToFirstPage()
		{
			GoToPage(1);
			if (this.PageLayoutMode == PageLayoutMode.Single && this.SinglePageViewContainer != null)
			{
				this.SinglePageViewContainer.ResetZoomState(PageNumber);
			}
		}
		/// <summary>
		/// Navigates to the last page of the loaded PDF document.
		/// </summary>
		public void GoToLastPage()
		{
			GoToPage(PageCount);
			if (this.PageLayoutMode == PageLayoutMode.Single && this.SinglePageViewContainer != null)
			{
				this.SinglePageViewContainer.ResetZoomState(PageNumber);
			}
		}
		/// <summary>
		/// Navigates to the previous page of the loaded PDF document.
		/// </summary>
		public void GoToPreviousPage()
		{
			if (this.PageLayoutMode == PageLayoutMode.Continuous)
				GoToPage(PageNumber - 1);
			else if (this.PageLayoutMode == PageLayoutMode.Single)
				GoToPreviousPageInSinglePageViewMode();
		}
		/// <summary>
		/// Navigates to the next page of the loaded PDF document.
		/// </summary>
		public void GoToNextPage()
		{
			if (this.PageLayoutMode == PageLayoutMode.Continuous)
				GoToPage(PageNumber + 1);
			else if (this.PageLayoutMode == PageLayoutMode.Single)
				GoToNextPageInSinglePageViewMode();
		}

        private async void GoToNextPageInSinglePageViewMode()
		{
			if (this.SinglePageViewContainer != null)
				await this.SinglePageViewContainer.GoToNextPage((float)this.SinglePageViewContainer.TranslationX);
		}
        private async void GoToPreviousPageInSinglePageViewMode()
        {
			if (this.SinglePageViewContainer != null)
                await this.SinglePageViewContainer.GoToPreviousPage((float)this.SinglePageViewContainer.TranslationX);
        }

        /// <summary>
        /// Navigates to the page mentioned in the Custom Bookmark and brings it to the desired view.
        /// </summary>
        /// <param name="customBookmark">Custom bookmark to be navigated to.</param>
        public void GoToBookmark(Bookmark customBookmark)
		{
			GoToPage(customBookmark.PageNumber);
		}
	}
}
