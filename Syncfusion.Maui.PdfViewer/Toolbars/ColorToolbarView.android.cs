/*
 * Builds the Android mobile color palette bar for the PDF viewer and applies the tapped color
 * either to the selected annotation or to the default settings of the current annotation mode. The
 * constructor passes a name-to-tuple table to AddItems. AddItems puts the 14 swatches in a
 * scrollable toolbar and puts a separator and an opacity button in a fixed one. The constructor
 * then lays both out in a two-column grid, which it exposes as FixedToolbarView. A swatch tap runs
 * Toolbar_Tapped and then OnColorClicked, which uses the four flags to pick fill, stroke or free
 * text color, then hides the bar and clears the fill and stroke flags. An Opacity tap shows or
 * toggles the viewer's slider toolbar instead, and PreviousSelectedColorIcon carries the selection
 * ring state from one tap to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// ColorToolbarView class
    /// </summary>
    internal class ColorToolbarView : Toolbar
    {
        #region Fields
        /// <summary>
        /// The PDF viewer that hosts this toolbar.
        /// </summary>
        private SfPdfViewer pdfViewer;

        /// <summary>
        /// Represents the view element that currently being clicked by the user.
        /// </summary>
        private Microsoft.Maui.Controls.View? iconView;

        /// <summary>
        /// A boolean value indicating whether the fill color toolbar is visisble or not.
        /// </summary>
        internal bool IsFillColorToolbarVisible { get; set; }

        /// <summary>
        /// A boolean value indicating whether the stroke color toolbar is visisble or not.
        /// </summary>
        internal bool IsStrokeColorToolbarVisible { get; set; }

        /// <summary>
        /// A boolean value indicating whether the freetext font color toolbar is visisble or not.
        /// </summary>
        internal bool IsFreetextFontColorChanging { get; set; }

        /// <summary>
        /// A boolean value indicating whether the freetext fill color toolbar is visisble or not.
        /// </summary>
        internal bool IsFreetextFillColorChanging { get; set; }

        /// <summary>
        /// The swatch that last received a color tap. Toolbar_Tapped shrinks its ellipse from 32 to
        /// 24 and shows its ring, and the next swatch tap or a visibility change of the bar
        /// restores it to 32 with the ring hidden.
        /// </summary>
        internal ToolbarColorIcon? PreviousSelectedColorIcon { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ColorToolbarView"/> class.
        /// </summary>
        /// <param name="pdfviewer">A <see cref="SfPdfViewer"/> indicating instance of the <see cref="SfPdfViewer"/>.</param>
        public ColorToolbarView(SfPdfViewer pdfviewer)
        {
            // The viewer is stored first because AddItems, called below, reads its separator color
            // while it builds the items.
            pdfViewer = pdfviewer;
            Name = "ColorPickerToolbar";
            // Each tuple holds an icon glyph or the marker "Separator" (read by AddItems), a flag
            // that sends the item to the fixed toolbar when true, and the swatch color. The last
            // two entries pass a null color because they are not swatches.
            var ToolbarIconsItems = new Dictionary<string, (string, bool, Color)>
            {
                { "FillColor1", ("", false, Color.FromArgb("#FF0000")) },
                { "FillColor2", ("", false, Color.FromArgb("#FFA200")) },
                { "FillColor3", ("", false, Color.FromArgb("#F3F500")) },
                { "FillColor4", ("", false, Color.FromArgb("#03FF0F")) },
                { "FillColor5", ("", false, Color.FromArgb("#00FFEF")) },
                { "FillColor6", ("", false, Color.FromArgb("#1108FF")) },
                { "FillColor7", ("", false, Color.FromArgb("#B900FF")) },
                { "FillColor8", ("", false, Color.FromArgb("#996100")) },
                { "FillColor9", ("", false, Color.FromArgb("#989900")) },
                { "FillColor10", ("", false, Color.FromArgb("#009907")) },
                { "FillColor11", ("", false, Color.FromArgb("#00998F")) },
                { "FillColor12", ("", false, Color.FromArgb("#060099")) },
                { "FillColor13", ("", false, Color.FromArgb("#6F0099")) },
                { "FillColor14", ("", false, Color.FromArgb("#383737")) },
                { "BackIconSeparator", ("Separator", true, null!) },
                { "Opacity", (ToolbarMaterialFontName.Opacity, true, null!) },
            };

            // AddItems creates the items in the ScrollableToolbar and FixedToolbar, so they must
            // exist before the handlers and layout below are wired up.
            AddItems(ToolbarIconsItems, true);

            // ScrollableToolbar receives the fourteen swatches and FixedToolbar receives the
            // separator and the Opacity button. Both are given the same tap, touch and long press
            // handlers, so one code path serves both.
            if (ScrollableToolbar != null)
            {
                ScrollableToolbar!.AutomationId = Name;
                ScrollableToolbar.Background = pdfViewer.MobileToolbarBackgroundColor;
                ScrollableToolbar.Tapped += Toolbar_Tapped;
                ScrollableToolbar.ItemTouchInteraction += Toolbar_Touch;
                ScrollableToolbar.ItemLongPressed += Toolbar_LongPressed;
                // On tablets the palette is pushed to the end of its star column while the fixed
                // part starts at the left of its column, so the two meet at the column boundary.
                // On phones each is centered in its own column.
                ScrollableToolbar.HorizontalOptions = DeviceInfo.Current.Idiom == DeviceIdiom.Tablet ? Microsoft.Maui.Controls.LayoutOptions.End : Microsoft.Maui.Controls.LayoutOptions.Center;
            }
            if (FixedToolbar != null)
            {
                FixedToolbar.Background = pdfViewer.MobileToolbarBackgroundColor;
                FixedToolbar.Tapped += Toolbar_Tapped;
                FixedToolbar.ItemTouchInteraction += Toolbar_Touch;
                FixedToolbar.ItemLongPressed += Toolbar_LongPressed;
                FixedToolbar.HorizontalOptions = DeviceInfo.Current.Idiom == DeviceIdiom.Tablet ? Microsoft.Maui.Controls.LayoutOptions.Start : Microsoft.Maui.Controls.LayoutOptions.Center;
            }

            // The first column takes all remaining width for the palette. The second column is
            // fixed at 52 units, which is enough for the separator and the Opacity button.
            Microsoft.Maui.Controls.Grid Grid = new Microsoft.Maui.Controls.Grid();
            Grid.ColumnDefinitions.Add(new Microsoft.Maui.Controls.ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            Grid.ColumnDefinitions.Add(new Microsoft.Maui.Controls.ColumnDefinition() { Width = new GridLength(52d) });
            Microsoft.Maui.Controls.Grid.SetColumn(ScrollableToolbar, 0);
            Microsoft.Maui.Controls.Grid.SetColumn(FixedToolbar, 1);
            Grid.Children.Add(ScrollableToolbar);
            Grid.Children.Add(FixedToolbar);

            // A 1-unit line spanning both columns and pinned to the bottom of the grid, drawing a
            // divider under the whole bar.
            Microsoft.Maui.Controls.BoxView boxView = new Microsoft.Maui.Controls.BoxView()
            {
                HeightRequest = 1d,
                Color = Color.FromArgb("#CAC4D0"),
                VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.End,
            };
            Microsoft.Maui.Controls.Grid.SetColumnSpan(boxView, 2);
            Grid.Children.Add(boxView);

            // Tablets get 16 units of side padding and phones get 6, with no vertical padding.
            Grid.Padding = DeviceInfo.Current.Idiom == DeviceIdiom.Tablet ? new Thickness(16d, 0d, 16d, 0d) : new Thickness(6d, 0d, 6d, 0d);
            // The grid, not the toolbar itself, is the view the viewer shows and hides.
            // OnColorClicked closes the bar by setting IsVisible on this property.
            FixedToolbarView = Grid;
            FixedToolbarView.Background = pdfViewer.MobileToolbarBackgroundColor;
            // PropertyChanging fires before the new value is stored, so the selection ring is
            // reset before the bar appears or disappears.
            FixedToolbarView.PropertyChanging += FixedToolbarView_PropertyChanging;
        }

        /// <summary>
        /// When the grid's IsVisible is about to change and this view is visible, returns the last
        /// selected swatch to its unselected look: ring hidden and ellipse back to 32 by 32. Any
        /// other property change is ignored.
        /// </summary>
        private void FixedToolbarView_PropertyChanging(object? sender, Microsoft.Maui.Controls.PropertyChangingEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsVisible":
                    {
                        // IOS-80446 - Reset to previously selected stroke color when the ColorToolbarView is closed and reopened.
                        if (IsVisible && PreviousSelectedColorIcon?.Color != null && PreviousSelectedColorIcon.SelectionStroke != null && PreviousSelectedColorIcon.FillEllipse != null)
                        {
                            PreviousSelectedColorIcon.SelectionStroke.IsVisible = false;
                            PreviousSelectedColorIcon.FillEllipse.WidthRequest = 32;
                            PreviousSelectedColorIcon.FillEllipse.HeightRequest = 32;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Long presses matter only for the Opacity button. Swatches and the separator do nothing,
        /// and items without a view are skipped.
        /// </summary>
        private void Toolbar_LongPressed(object? sender, ToolbarItemLongPressedEventArgs e)
        {
            if (e.ToolbarItem?.View == null)
                return;

            if (e.ToolbarItem.Name == "Opacity")
            {
                ShowTooltip(e.ToolbarItem, e.ToolbarItem.Name);
            }
        }

        /// <summary>
        /// Method to show tool tip for bottom toolbar item.
        /// </summary>
        /// <param name="toolbarItem">A <see cref="SfToolbarItem"/> specifies the toolbar item.</param>
        private void ShowTooltip(SfToolbarItem? toolbarItem, string name)
        {
            // The item's view is optional. When it is missing, view stays null and no tooltip
            // rectangle is built below.
            Microsoft.Maui.Controls.View? view = null;
            if (toolbarItem?.View != null)
            {
                view = toolbarItem.View;
            }

            double itemXCordinate = 0;
            double itemYCordinate = 0;

            // Tablet Modes - show toolltip for items in the toolbar
            if (pdfViewer.ColorToolbarViewMobile != null && view != null && pdfViewer.BottomToolbarGridViewMobile != null && ScrollableToolbar != null)
            {
                itemYCordinate = pdfViewer.Height - pdfViewer.BottomToolbarGridViewMobile.Height - ScrollableToolbar.Height;
                itemXCordinate = ScrollableToolbar.Width - (view.Width / 2) + view.Width;
            }

            string automationId = SfPdfViewerResources.GetLocalizedString(name);
            if (string.IsNullOrEmpty(automationId))
            {
                automationId = name;
            }

            bool isHorizontalToolbar = ScrollableToolbar?.Orientation == ToolbarOrientation.Horizontal
                ? true : false;

            if (view is not null)
            {
                Microsoft.Maui.Graphics.Rect element = new()
                {
                    X = itemXCordinate,
                    Y = itemYCordinate,
                    Width = view.Width,
                    Height = view.Height
                };

                // Adjust X coordinate for RTL (right-to-left) layout
                if (pdfViewer.FlowDirection == Microsoft.Maui.FlowDirection.RightToLeft)
                {
                    element.X = pdfViewer.Width - (element.X + element.Width);
                }

                // Determine tooltip position based on orientation
                Core.TooltipPosition tooltipPosition = isHorizontalToolbar
                    ? Core.TooltipPosition.Bottom
                    : Core.TooltipPosition.Right;
            }
        }

        /// <summary>
        /// Keeps at most one item highlighted. The previously touched view is cleared before the
        /// new one is tracked, so moving a finger from one item to another does not leave both
        /// tinted.
        /// </summary>
        private void Toolbar_Touch(object? sender, ToolbarItemTouchInteractionEventArgs e)
        {
            if (this.iconView != null)
            {
                this.iconView.BackgroundColor = Colors.Transparent;
            }

            this.iconView = e?.ToolbarItem?.View;

            // Only a Pressed action tints the view with the viewer's pressed color. Every other
            // pointer action, such as a release, returns it to transparent.
            if (this.iconView != null && e?.PointerActions == ToolbarItemPointerActions.Pressed)
            {
                this.iconView.BackgroundColor = pdfViewer.MobileToolbarIconIsPressedColor;
            }
            else if (this.iconView != null)
            {
                this.iconView.BackgroundColor = Colors.Transparent;
            }
        }

        /// <summary>
        /// Items without a name are ignored, because the name is what tells a swatch apart from the
        /// Opacity button below.
        /// </summary>
        private void Toolbar_Tapped(object? sender, ToolbarTappedEventArgs e)
        {
            if (e?.NewToolbarItem?.Name is not { } name)
                return;

            if (e?.NewToolbarItem?.View != null)
            {
                SfPdfViewerExtensions.SetAccessibility(e.NewToolbarItem.View, name);
            }

            // Tapping Opacity keeps the current swatch ring, so the selected color stays marked
            // while opacity is adjusted. Any other tap clears the ring before a new swatch is
            // marked.
            if (PreviousSelectedColorIcon?.SelectionStroke != null && PreviousSelectedColorIcon.FillEllipse != null && !name.Equals("Opacity"))
            {
                PreviousSelectedColorIcon.SelectionStroke.IsVisible = false;
                PreviousSelectedColorIcon.FillEllipse.WidthRequest = 32;
                PreviousSelectedColorIcon.FillEllipse.HeightRequest = 32;
            }

            // Only ToolbarColorIcon views with a color count as swatches. The swatch is remembered
            // before OnColorClicked runs, because OnColorClicked hides the bar and so triggers the
            // reset in FixedToolbarView_PropertyChanging.
            if (e?.NewToolbarItem?.View is ToolbarColorIcon Icon && Icon?.Color != null)
            {
                PreviousSelectedColorIcon = Icon;
                OnColorClicked(Icon.Color);

                // The selected look is a visible ring with the fill ellipse shrunk from 32 to 24,
                // leaving room for the ring inside the same icon.
                if (Icon?.SelectionStroke != null && Icon.FillEllipse != null)
                {
                    Icon.SelectionStroke.IsVisible = true;
                    Icon.FillEllipse.WidthRequest = 24;
                    Icon.FillEllipse.HeightRequest = 24;
                }
            }

            // The slider toolbar is created lazily on the first tap of any item. That tap only
            // creates it; the flag copy and the opacity handling below run on later taps once its
            // FixedToolbarView exists.
            if (pdfViewer != null && pdfViewer.SliderToolbarViewMobile == null)
            {
                pdfViewer.SliderToolbarViewMobile = new SliderToolbarView(pdfViewer);
            }
            else if (pdfViewer?.SliderToolbarViewMobile?.FixedToolbarView != null)
            {
                // The slider toolbar reads these flags to decide which opacity it edits. The
                // thickness mode is always turned off because this path only adjusts opacity.
                pdfViewer.SliderToolbarViewMobile.IsFillOpacityToolbarVisible = IsFillColorToolbarVisible;
                pdfViewer.SliderToolbarViewMobile.IsStrokeOpacityToolbarVisible = IsStrokeColorToolbarVisible;
                pdfViewer.SliderToolbarViewMobile.IsFreetextFillColorChanging = IsFreetextFillColorChanging;
                pdfViewer.SliderToolbarViewMobile.IsFreeTextFontColorPalatteVisible = IsFreetextFontColorChanging;
                pdfViewer.SliderToolbarViewMobile.IsThicknessToolbarVisible = false;
                if (name.Equals("Opacity"))
                {
                    // On the first Opacity tap the slider view is inserted into the viewer's
                    // toolbar grid, spanning three rows, bottom-aligned and 64 units tall. Later
                    // taps toggle its visibility, and the slider values are refreshed only when it
                    // becomes visible.
                    if (!pdfViewer.SliderToolbarViewMobile.IsAddedInView)
                    {
                        pdfViewer.SliderToolbarViewMobile.IsAddedInView = true;
                        pdfViewer.SliderToolbarViewMobile.FixedToolbarView.VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.End;
                        pdfViewer.SliderToolbarViewMobile.FixedToolbarView.HeightRequest = 64;
                        Microsoft.Maui.Controls.Grid.SetRowSpan(pdfViewer.SliderToolbarViewMobile.FixedToolbarView, 3);
                        pdfViewer.ToolbarGridView?.Children.Add(pdfViewer.SliderToolbarViewMobile.FixedToolbarView);
                        pdfViewer.SliderToolbarViewMobile.SetSliderValues();
                    }
                    else
                    {
                        pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = !pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible;
                        if (pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible)
                            pdfViewer.SliderToolbarViewMobile.SetSliderValues();
                    }
                    // The bottom margin of 128 lifts the slider above the toolbars stacked at the
                    // bottom edge. It is set on every Opacity tap.
                    pdfViewer.SliderToolbarViewMobile.FixedToolbarView.Margin = new Thickness(0, 0, 0, 128);
                }
            }
        }

        /// <summary>
        /// Writes the color to one place, chosen in this order: the fill flag, then the free text
        /// flags, then the stroke flag. It writes to the selected annotation when there is one, and
        /// otherwise to the default settings of the current annotation mode. Non-Color parameters
        /// skip straight to closing the bars.
        /// </summary>
        private void OnColorClicked(object parameter)
        {
            if (parameter is Color color)
            {
                if (pdfViewer.SelectedAnnotation != null)
                {
                    // Shape annotation Fill color
                    if (IsFillColorToolbarVisible)
                    {
                        if (pdfViewer.SelectedAnnotation is ShapeAnnotation shape)
                        {
                            // EXTENSIONFRAMEWORK-23200: Annotation opacity issue while setting the Fill color as transparent.
                            if (color == Colors.Transparent)
                            {
                                shape.FillColor = color;
                            }
                            else
                                shape.FillColor = color.WithAlpha(pdfViewer.SelectedAnnotation.Opacity);
                        }
                        else if (pdfViewer.SelectedAnnotation is FreeTextAnnotation freeText)
                        {
                            freeText.FillColor = color.WithAlpha(pdfViewer.SelectedAnnotation.Opacity);
                        }
                        else if (pdfViewer.SelectedAnnotation is HighlightAnnotation || pdfViewer.SelectedAnnotation is StrikeOutAnnotation
                                || pdfViewer.SelectedAnnotation is UnderlineAnnotation || pdfViewer.SelectedAnnotation is SquigglyAnnotation
                                || pdfViewer.SelectedAnnotation is StickyNoteAnnotation)
                        {
                            pdfViewer.SelectedAnnotation.Color = color.WithAlpha(pdfViewer.SelectedAnnotation.Opacity);
                        }

                        // The secondary toolbar's view model gets the plain color without alpha,
                        // so its preview shows the hue and not the opacity.
                        pdfViewer.SecondaryAnnotationToolbarViewModel.FillColor = color;
                    }
                    // Freetext annotation color
                    else if (IsFreetextFontColorChanging || IsFreetextFillColorChanging)
                    {
                        if (pdfViewer.SelectedAnnotation is FreeTextAnnotation freeText)
                        {
                            // The free text flags are one-shot for a selected annotation. Each
                            // flag is cleared after its color is applied, so the next tap falls
                            // through to the fill or stroke checks.
                            if (IsFreetextFontColorChanging)
                            {
                                freeText.Color = color;
                                IsFreetextFontColorChanging = false;
                            }
                            else if (IsFreetextFillColorChanging)
                            {
                                // Passing the color's own alpha keeps the palette color as it is
                                // and ignores the annotation's opacity.
                                freeText.FillColor = color.WithAlpha(color.Alpha);
                                IsFreetextFillColorChanging = false;
                            }
                        }
                    }
                    // Stroke color and annotation line color
                    else if (IsStrokeColorToolbarVisible)
                    {
                        if (pdfViewer.SelectedAnnotation is FreeTextAnnotation freeText)
                        {
                            // In freetext annotation - Stroke color is presented in the BorderColor property
                            freeText.BorderColor = color.WithAlpha(pdfViewer.SelectedAnnotation.Opacity);
                        }
                        else
                        {
                            // For all annotations other than free text, the stroke choice goes to
                            // Color with the annotation's opacity as alpha.
                            pdfViewer.SelectedAnnotation.Color = color.WithAlpha(pdfViewer.SelectedAnnotation.Opacity);
                        }
                        pdfViewer.SecondaryAnnotationToolbarViewModel.Color = color;
                    }
                }
                else
                {
                    // With nothing selected, the defaults for new annotations are changed instead.
                    // Unlike the branch above, the free text flags are not cleared here.
                    if (IsFillColorToolbarVisible)
                    {
                        SetFillColor(color, pdfViewer.AnnotationMode);
                    }
                    else if (IsFreetextFillColorChanging)
                    {
                        // The new free text default keeps the alpha of the previous default. For
                        // example, an existing fill at alpha 0.4 makes the chosen color also apply
                        // at alpha 0.4.
                        pdfViewer.AnnotationSettings.FreeText.FillColor = color.WithAlpha(pdfViewer.AnnotationSettings.FreeText.FillColor.Alpha);
                    }
                    else if (IsFreetextFontColorChanging)
                    {
                        pdfViewer.AnnotationSettings.FreeText.Color = color.WithAlpha(pdfViewer.AnnotationSettings.FreeText.Color.Alpha);
                    }
                    else if (IsStrokeColorToolbarVisible)
                    {
                        SetStrokeColor(color, pdfViewer.AnnotationMode);
                    }
                }
            }

            // Any open opacity slider is closed, so a color tap leaves no secondary bar showing.
            if (pdfViewer.SliderToolbarViewMobile?.FixedToolbarView != null && pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible)
            {
                pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = false;
            }

            // In mobile, when selecting color, color toolbar should be closed.
            if (pdfViewer.ColorToolbarViewMobile?.FixedToolbarView != null && pdfViewer.ColorToolbarViewMobile != null)
            {
                // The palette closes after each color choice. The fill and stroke flags are
                // cleared so the next opening starts with no mode set, while the free text flags
                // are left as they are.
                pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = false;

                // Reset the flag value for bool properties to avoid conflicts with common color toolbar.
                pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
            }
        }

        /// <summary>
        /// Method to change fill color based on the annotation mode.
        /// </summary>
        /// <param name="color">A <see cref="Color"/> specifies the fill color.</param>
        /// <param name="annotationMode">A <see cref="AnnotationMode"/> specifies the annotation mode.</param>
        private void SetFillColor(Color color, AnnotationMode annotationMode)
        {
            // The view model is updated for every mode, including modes with no case below, such
            // as Polyline and Ink. For those modes and for FreeText, no default setting changes.
            pdfViewer.SecondaryAnnotationToolbarViewModel.FillColor = color;
            switch (annotationMode)
            {
                // Each shape's default fill gets the chosen color with that shape's default
                // opacity as alpha. For example, a Square opacity of 0.3 gives a fill alpha of
                // 0.3.
                case AnnotationMode.Square:
                    pdfViewer.AnnotationSettings.Square.FillColor = color.WithAlpha(pdfViewer.AnnotationSettings.Square.Opacity);
                    break;
                case AnnotationMode.Circle:
                    pdfViewer.AnnotationSettings.Circle.FillColor = color.WithAlpha(pdfViewer.AnnotationSettings.Circle.Opacity);
                    break;
                case AnnotationMode.Line:
                    pdfViewer.AnnotationSettings.Line.FillColor = color.WithAlpha(pdfViewer.AnnotationSettings.Line.Opacity);
                    break;
                case AnnotationMode.Arrow:
                    pdfViewer.AnnotationSettings.Arrow.FillColor = color.WithAlpha(pdfViewer.AnnotationSettings.Arrow.Opacity);
                    break;
                case AnnotationMode.Polygon:
                    pdfViewer.AnnotationSettings.Polygon.FillColor = color.WithAlpha(pdfViewer.AnnotationSettings.Polygon.Opacity);
                    break;
                case AnnotationMode.FreeText:
                    break;
                // Text markup and sticky note modes have only Color, so the fill choice sets it,
                // as it does for a selected annotation in OnColorClicked.
                case AnnotationMode.Highlight:
                    pdfViewer.AnnotationSettings.Highlight.Color = color.WithAlpha(pdfViewer.AnnotationSettings.Highlight.Opacity);
                    break;
                case AnnotationMode.Underline:
                    pdfViewer.AnnotationSettings.Underline.Color = color.WithAlpha(pdfViewer.AnnotationSettings.Underline.Opacity);
                    break;
                case AnnotationMode.StrikeOut:
                    pdfViewer.AnnotationSettings.StrikeOut.Color = color.WithAlpha(pdfViewer.AnnotationSettings.StrikeOut.Opacity);
                    break;
                case AnnotationMode.Squiggly:
                    pdfViewer.AnnotationSettings.Squiggly.Color = color.WithAlpha(pdfViewer.AnnotationSettings.Squiggly.Opacity);
                    break;
                case AnnotationMode.StickyNote:
                    pdfViewer.AnnotationSettings.StickyNote.Color = color.WithAlpha(pdfViewer.AnnotationSettings.StickyNote.Opacity);
                    break;
            }
        }

        /// <summary>
        /// Method to change stroke color based on the annotation mode.
        /// </summary>
        /// <param name="color">A <see cref="Color"/> specifies the stroke color.</param>
        /// <param name="annotationMode">A <see cref="AnnotationMode"/> specifies the annotation mode.</param>
        private void SetStrokeColor(Color color, AnnotationMode annotationMode)
        {
            // This mirrors SetFillColor but also covers Polyline, Ink and FreeText. Modes with no
            // case leave the settings unchanged after the view model update.
            pdfViewer.SecondaryAnnotationToolbarViewModel.Color = color;
            switch (annotationMode)
            {
                case AnnotationMode.Square:
                    pdfViewer.AnnotationSettings.Square.Color = color.WithAlpha(pdfViewer.AnnotationSettings.Square.Opacity);
                    break;
                case AnnotationMode.Circle:
                    pdfViewer.AnnotationSettings.Circle.Color = color.WithAlpha(pdfViewer.AnnotationSettings.Circle.Opacity);
                    break;
                case AnnotationMode.Line:
                    pdfViewer.AnnotationSettings.Line.Color = color.WithAlpha(pdfViewer.AnnotationSettings.Line.Opacity);
                    break;
                case AnnotationMode.Arrow:
                    pdfViewer.AnnotationSettings.Arrow.Color = color.WithAlpha(pdfViewer.AnnotationSettings.Arrow.Opacity);
                    break;
                case AnnotationMode.Polyline:
                    pdfViewer.AnnotationSettings.Polyline.Color = color.WithAlpha(pdfViewer.AnnotationSettings.Polyline.Opacity);
                    break;
                case AnnotationMode.Polygon:
                    pdfViewer.AnnotationSettings.Polygon.Color = color.WithAlpha(pdfViewer.AnnotationSettings.Polygon.Opacity);
                    break;
                case AnnotationMode.Highlight:
                    pdfViewer.AnnotationSettings.Highlight.Color = color.WithAlpha(pdfViewer.AnnotationSettings.Highlight.Opacity);
                    break;
                case AnnotationMode.Underline:
                    pdfViewer.AnnotationSettings.Underline.Color = color.WithAlpha(pdfViewer.AnnotationSettings.Underline.Opacity);
                    break;
                case AnnotationMode.StrikeOut:
                    pdfViewer.AnnotationSettings.StrikeOut.Color = color.WithAlpha(pdfViewer.AnnotationSettings.StrikeOut.Opacity);
                    break;
                case AnnotationMode.Squiggly:
                    pdfViewer.AnnotationSettings.Squiggly.Color = color.WithAlpha(pdfViewer.AnnotationSettings.Squiggly.Opacity);
                    break;
                case AnnotationMode.Ink:
                    pdfViewer.AnnotationSettings.Ink.Color = color.WithAlpha(pdfViewer.AnnotationSettings.Ink.Opacity);
                    break;
                // The free text stroke is its border, matching BorderColor for a selected free
                // text annotation in OnColorClicked.
                case AnnotationMode.FreeText:
                    pdfViewer.AnnotationSettings.FreeText.BorderColor = color.WithAlpha(pdfViewer.AnnotationSettings.FreeText.Opacity);
                    break;
                case AnnotationMode.StickyNote:
                    pdfViewer.AnnotationSettings.StickyNote.Color = color.WithAlpha(pdfViewer.AnnotationSettings.StickyNote.Opacity);
                    break;
            }
        }

        /// <summary>
        /// This method will add items to the toolbar.
        /// </summary>
        internal void AddItems(Dictionary<string, (string, bool, Color)> ToolbarIconsItems, bool isLeadingItems)
        {
            // Items are created in the dictionary's insertion order, which sets their
            // left-to-right order on screen.
            foreach (var item in ToolbarIconsItems)
            {
                Microsoft.Maui.Controls.View view;
                // The separator is detected by its glyph marker, while the Opacity button is
                // detected by its key. Every other entry becomes a color swatch.
                if (item.Value.Item1.Equals("Separator"))
                {
                    view = new Core.Internals.SeparatorView(true)
                    {
                        Background = pdfViewer.MobileSeparatorColor,
                        Margin = new Thickness(8, 20.5, 8, 20.5)
                    };
                }
                else if (item.Key.Equals("Opacity"))
                {
                    // The Opacity entry carries a null color, and the button is built from its
                    // glyph only.
                    view = new ToolbarButtonIcon(item.Value.Item1, item.Value.Item3, null!)
                    { Margin = new Thickness(0, 16, 8, 16) };
                }
                else
                {
                    view = new ToolbarColorIcon(item.Value.Item3);
                }

                // Add items to the centre list.
                if (!item.Value.Item2)
                {
                    // Items flagged false go to the scrollable palette. Items flagged true go to
                    // the fixed part with leading alignment.
                    ScrollableToolbar?.Items?.Add(new SfToolbarItem() { View = view, Name = item.Key });
                }
                else
                {
                    // Add items to leading at end list.
                    FixedToolbar?.Items?.Add(new SfToolbarItem() { View = view, Alignment = ToolbarItemAlignment.Leading, Name = item.Key });
                }

                // Each item's automation id and semantic description are the toolbar name plus its
                // key. For example, "ColorPickerToolbar" plus "FillColor3" gives
                // "ColorPickerToolbarFillColor3".
                string viewAutomationId = $"{Name}{item.Key}";
                view.AutomationId = viewAutomationId;
                view.SetValue(Microsoft.Maui.Controls.SemanticProperties.DescriptionProperty, viewAutomationId);
                // The same view is also registered in the base toolbar's item list under its key.
                var toolbarItem = new ToolbarItem(view, item.Key);
                Items?.AddExistingItem(toolbarItem);
            }
        }

        /// <summary>
        /// Method to update view's visibility property
        /// </summary>
        /// <param name="isVisible">The boolean value to indicate the visibility.</param>
        internal override void ChangeVisibility(bool isVisible)
        {
        }

        /// <summary>
        /// Method to add an item to the toolbar at the given index.
        /// </summary>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            // Rebuilds the scrollable toolbar's items with the new item inserted. The slot's
            // alignment comes from where i falls among the current leading and center counts.
            if (ScrollableToolbar?.Items == null)
                return;

            List<SfToolbarItem> existingItems = [.. ScrollableToolbar.Items.OfType<SfToolbarItem>()];
            int leadingCount = existingItems.Count(x => x.Alignment == ToolbarItemAlignment.Leading);
            int centerCount = existingItems.Count(x => x.Alignment == ToolbarItemAlignment.Center);

            var newItem = new SfToolbarItem
            {
                View = toolbarItem.View,
                Name = toolbarItem.Name,
            };

            // With 2 leading and 3 center items, i = 1 gives Leading, i = 4 gives Center and i = 5
            // gives Trailing. The index is used directly, so it must not exceed the item count, or
            // List.Insert throws.
            if (i >= 0)
            {
                if (i < leadingCount)
                {
                    newItem.Alignment = ToolbarItemAlignment.Leading;
                    existingItems.Insert(i, newItem);
                }
                else if (i < leadingCount + centerCount)
                {
                    newItem.Alignment = ToolbarItemAlignment.Center;
                    existingItems.Insert(i, newItem);
                }
                else
                {
                    newItem.Alignment = ToolbarItemAlignment.Trailing;
                    existingItems.Insert(i, newItem);
                }
            }
            else
            {
                // A negative index appends the item as a center item at the end.
                newItem.Alignment = ToolbarItemAlignment.Center;
                existingItems.Add(newItem);
            }

            // A new ObservableCollection replaces the old one instead of editing it in place, so
            // the toolbar receives the whole reordered list at once.
            ScrollableToolbar.Items = new System.Collections.ObjectModel.ObservableCollection<BaseToolbarItem>(existingItems);
        }
        #endregion
    }
}
