/*
 * Builds and runs the vertical drop-down list of seven shape tools (square, circle, line, arrow,
 * polygon, polyline, cloud) for the PDF viewer's desktop annotation toolbar. The constructor turns
 * a map of English key to icon glyph and label into rows through AddItems, highlighting the row
 * whose shape matches the viewer's current AnnotationMode. Tapping a row switches the viewer's
 * AnnotationMode, creates the matching secondary toolbar on first use, shows it with a hint toast
 * and hides the list. Pointer events repaint rows for press and hover, with iconView tracking the
 * row last touched. DisposeItem unhooks the events, empties the inner toolbars and drops the
 * viewer, after which the object no longer reacts to anything.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Toolbar;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Shape list shown as a Toolbar whose scrollable part is turned vertical, one row per shape.
    /// </summary>
    internal class ShapeAnnotationListView : Toolbar
    {
        /// <summary>
        /// Owning viewer; supplies colours and the current mode, and receives mode changes. Set to
        /// null by DisposeItem, which makes the event handlers return early.
        /// </summary>
        private SfPdfViewer? pdfViewer;
        /// <summary>
        /// Row currently painted as selected, pressed or hovered; the touch handler resets it
        /// before moving on to the next touched row.
        /// </summary>
        private View? iconView;
        /// <summary>
        /// Holds only the wrapper made for the last row added by AddItems.
        /// </summary>
        private ToolbarItem? pdfViewerToolbarItem;
        /// <summary>
        /// Labels are looked up once, when the instance is built, so a later culture change does
        /// not relabel existing rows; a missing resource falls back to the English word.
        /// </summary>
        private string squareText = SfPdfViewerResources.GetLocalizedString("Square") ?? "Square";    
        private string circleText = SfPdfViewerResources.GetLocalizedString("Circle") ?? "Circle";
        private string lineText = SfPdfViewerResources.GetLocalizedString("Line") ?? "Line";
        private string arrowText = SfPdfViewerResources.GetLocalizedString("Arrow") ?? "Arrow";
        private string polylineText = SfPdfViewerResources.GetLocalizedString("Polyline") ?? "Polyline";
        private string polygonText = SfPdfViewerResources.GetLocalizedString("Polygon") ?? "Polygon";
        private string cloudText = SfPdfViewerResources.GetLocalizedString("Cloud") ?? "Cloud";
      
        public ShapeAnnotationListView(SfPdfViewer pdfviewer)
        {
            pdfViewer = pdfviewer;
            Name = "ShapeAnnotationDropDown";
            // Items must exist before AddItems runs, because each row is also registered there
            // through AddExistingItem.
            Items = new ToolbarItemCollection(this);
            if (ScrollableToolbar is not null)
            {
                ScrollableToolbar.Orientation = ToolbarOrientation.Vertical;
            }

            // Keys are English and stay fixed regardless of language: they become row names,
            // automation id suffixes and the cases matched in Toolbar_Tapped and
            // GetAnnotationModeFromKey, so renaming one breaks all of these together.
            var shapeIconsItems = new Dictionary<string, (string, string)>
            {
                { "Square", (ToolbarMaterialFontName.Square, squareText) },
                { "Circle", (ToolbarMaterialFontName.Circle, circleText) },
                { "Line", (ToolbarMaterialFontName.Line, lineText) },
                { "Arrow", (ToolbarMaterialFontName.Arrow, arrowText) },
                { "Polygon", (ToolbarMaterialFontName.Polygon, polygonText) },
                { "Polyline", (ToolbarMaterialFontName.Polyline, polylineText) },
                { "Cloud", (ToolbarMaterialFontName.Cloud, cloudText)}
            };

            AddItems(shapeIconsItems);
            if (ScrollableToolbar is not null)
            {
                ScrollableToolbar.AutomationId = Name;
                ScrollableToolbar.Background = this.pdfViewer.ShapeAnnotationListViewBackgroundColor;
                // Handlers are attached only after the rows exist; DisposeItem detaches both.
                ScrollableToolbar.Tapped += Toolbar_Tapped;
                ScrollableToolbar.ItemTouchInteraction += ShapeAnnotation_Touch;
            }
        }

        /// <summary>
        /// Adds one row per map entry, each twice: as an SfToolbarItem in the scrollable toolbar,
        /// named by its key and leading-aligned, and as a ToolbarItem wrapper in Items. If the
        /// viewer is null, as after DisposeItem, the guard below skips every entry and nothing is
        /// added.
        /// </summary>
        internal void AddItems(Dictionary<string, (string, string)> toolbarIconsItems)
        {
            // A null viewer counts as left-to-right.
            var isRtl = pdfViewer != null && pdfViewer.FlowDirection == FlowDirection.RightToLeft;
            foreach (var item in toolbarIconsItems)
            {
                // Receives the already localized label, so GetDisplayTextForKey returns it
                // unchanged unless it equals one of the English keys.
                var displayText = GetDisplayTextForKey(item.Value.Item2);
                
                // The right-to-left flag is passed in negated.
                var shapeView = new ToolbarButtonIcon(item.Value.Item1, displayText, !isRtl, false, true);
                if (shapeView is not null && pdfViewer is not null && shapeView.IconLabel is not null && shapeView.IconNameLabel is not null)
                {
                    shapeView.IconLabel.TextColor = pdfViewer.ShapeAnnotationListViewTextColor;
                    shapeView.IconNameLabel.TextColor = pdfViewer.ShapeAnnotationListViewTextColor;
                    // For example, the Square row gets the automation id
                    // "ShapeAnnotationDropDownSquare".
                    shapeView.AutomationId = Name + item.Key;
                    if (shapeView.IconLabel is not null && !isRtl)
                        shapeView.IconLabel.Margin = new Thickness(16, 0, 0, 0);

                    // Marks the row for the active shape. Because Polygon and Cloud both map to
                    // AnnotationMode.Polygon, in that mode both rows are painted and iconView
                    // keeps whichever of the two was matched last.
                    if (pdfViewer is not null && pdfViewer.AnnotationMode ==GetAnnotationModeFromKey(item.Key))
                    {
                        shapeView.BackgroundColor = pdfViewer.ShapeAnnotationListViewPressedColor;
                        iconView = shapeView;
                    }
                 
                    ScrollableToolbar?.Items?.Add(new SfToolbarItem { View = shapeView, Alignment = ToolbarItemAlignment.Leading ,Name = item.Key });
                    pdfViewerToolbarItem = new ToolbarItem(shapeView,item.Key);
                    Items?.AddExistingItem(pdfViewerToolbarItem);
                }
            }
        }

        /// <summary>
        /// Returns the cached localized label for one of the seven English keys; any other string
        /// comes back as given.
        /// </summary>
        private string GetDisplayTextForKey(string key)
        {
            switch (key)
            {
                case "Square":
                    return squareText;
                case "Circle":
                    return circleText;
                case "Line":
                    return lineText;
                case "Arrow":
                    return arrowText;
                case "Polyline":
                    return polylineText;
                case "Polygon":
                    return polygonText;
                case "Cloud":
                    return cloudText;
                default:
                    return key;
            }
        }

        /// <summary>
        /// Maps a row key to the annotation mode it represents. Cloud has no mode of its own: it is
        /// a polygon drawn with a cloudy border (see Toolbar_Tapped). Unknown keys give
        /// AnnotationMode.None, which matches no row in AddItems when the viewer is in None mode.
        /// </summary>
        private AnnotationMode GetAnnotationModeFromKey(string key)
        {
            switch (key)
            {
                case "Square":
                    return AnnotationMode.Square;
                case "Circle":
                    return AnnotationMode.Circle;
                case "Line":
                    return AnnotationMode.Line;
                case "Arrow":
                    return AnnotationMode.Arrow;
                case "Polyline":
                    return AnnotationMode.Polyline;
                case "Polygon":
                case "Cloud":
                    return AnnotationMode.Polygon;
                default:
                    return AnnotationMode.None;
            }
        }

        private void ShapeAnnotationToolbarView_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible")
            {
                if (pdfViewer != null &&  pdfViewer.AnnotationsToolbarViewDesktop != null && pdfViewer.AnnotationsToolbarViewDesktop.ShapeButton != null)
                {
                    if (IsVisible)
                    {
                        pdfViewer.AnnotationsToolbarViewDesktop.ShapeButton.Background = pdfViewer.DesktopToolbarIconIsPressedColor;
                    }
                    else
                    {
                        pdfViewer.AnnotationsToolbarViewDesktop.ShapeButton.Background = Colors.Transparent;
                    }
                }
            }
        }
        /// <summary>
        /// Paints every row in the scrollable toolbar transparent; iconView is left as it is.
        /// </summary>
        internal void DisappearHighlight()
        {
            if (ScrollableToolbar?.Items != null)
            {
                foreach (var item in ScrollableToolbar.Items.OfType<SfToolbarItem>())
                {
                    if(item.View !=null)
                    {
                        item.View.BackgroundColor = Colors.Transparent;
                    }
                }
            }
        }
        /// <summary>
        /// Handles a row tap by its key. Each case follows the same order: create the shape's
        /// secondary toolbar and add it to the viewer's Toolbars only when it is still null, so
        /// repeated taps reuse one instance; set AnnotationMode; render that toolbar; show the
        /// drawing hint, falling back to English text when the resource is missing.
        /// </summary>
        private void Toolbar_Tapped(object? sender, ToolbarTappedEventArgs e)
        {
            if (e?.NewToolbarItem is null || pdfViewer is null) return;

            var shape = e.NewToolbarItem.Name;
            switch (shape)
            {
                case "Square":
                    if (pdfViewer.RectangleSecondaryAnnotationToolbarViewDesktop == null)
                    {
                        pdfViewer.RectangleSecondaryAnnotationToolbarViewDesktop = new RectangleSecondaryAnnotationToolbarViewDesktop(pdfViewer);
                        pdfViewer.Toolbars?.Add(pdfViewer.RectangleSecondaryAnnotationToolbarViewDesktop);
                    }
                    pdfViewer.AnnotationMode = AnnotationMode.Square;
                    pdfViewer.RenderToolbarView(pdfViewer.RectangleSecondaryAnnotationToolbarViewDesktop, true);
                    pdfViewer.ShowToast(SfPdfViewerResources.GetLocalizedString("DrawSquareToastMessage") ?? "Drag to draw a square", LayoutOptions.Center);
                    break;
                case "Circle":
                    if (pdfViewer.CircleSecondaryAnnotationToolbarViewDesktop == null)
                    {
                        pdfViewer.CircleSecondaryAnnotationToolbarViewDesktop = new CircleSecondaryAnnotationToolbarViewDesktop(pdfViewer);
                        pdfViewer.Toolbars?.Add(pdfViewer.CircleSecondaryAnnotationToolbarViewDesktop);
                    }
                    pdfViewer.AnnotationMode = AnnotationMode.Circle;
                    pdfViewer.RenderToolbarView(pdfViewer.CircleSecondaryAnnotationToolbarViewDesktop, true);
                    pdfViewer.ShowToast(SfPdfViewerResources.GetLocalizedString("DrawCircleToastMessage") ?? "Drag to draw a circle", LayoutOptions.Center);
                    break;
                case "Line":
                    if (pdfViewer.LineSecondaryAnnotationToolbarViewDesktop == null)
                    {
                        pdfViewer.LineSecondaryAnnotationToolbarViewDesktop = new LineSecondaryAnnotationToolbarViewDesktop(pdfViewer);
                        pdfViewer.Toolbars?.Add(pdfViewer.LineSecondaryAnnotationToolbarViewDesktop);
                    }
                    pdfViewer.AnnotationMode = AnnotationMode.Line;
                    pdfViewer.RenderToolbarView(pdfViewer.LineSecondaryAnnotationToolbarViewDesktop, true);
                    pdfViewer.ShowToast(SfPdfViewerResources.GetLocalizedString("DrawLineToastMessage") ?? "Drag to draw a line", LayoutOptions.Center);
                    break;
                case "Arrow":
                    if (pdfViewer.ArrowSecondaryAnnotationToolbarViewDesktop == null)
                    {
                        pdfViewer.ArrowSecondaryAnnotationToolbarViewDesktop = new ArrowSecondaryAnnotationToolbarViewDesktop(pdfViewer);
                        pdfViewer.Toolbars?.Add(pdfViewer.ArrowSecondaryAnnotationToolbarViewDesktop);
                    }
                    pdfViewer.AnnotationMode = AnnotationMode.Arrow;
                    pdfViewer.RenderToolbarView(pdfViewer.ArrowSecondaryAnnotationToolbarViewDesktop, true);
                    pdfViewer.ShowToast(SfPdfViewerResources.GetLocalizedString("DrawArrowToastMessage") ?? "Drag to draw an arrow", LayoutOptions.Center);
                    break;

                case "Polyline":
                    if (pdfViewer.PolylineSecondaryAnnotationToolbarViewDesktop == null)
                    {
                        pdfViewer.PolylineSecondaryAnnotationToolbarViewDesktop = new PolylineSecondaryAnnotationToolbarViewDesktop(pdfViewer);
                        pdfViewer.Toolbars?.Add(pdfViewer.PolylineSecondaryAnnotationToolbarViewDesktop);
                    }
                    pdfViewer.AnnotationMode = AnnotationMode.Polyline;
                    pdfViewer.RenderToolbarView(pdfViewer.PolylineSecondaryAnnotationToolbarViewDesktop, true);
                    pdfViewer.ShowToast(SfPdfViewerResources.GetLocalizedString("DrawPolylineToastMessage") ?? "Tap to begin drawing a polyline", LayoutOptions.Center);
                    break;

                // Polygon and Cloud share one secondary toolbar and AnnotationMode.Polygon and
                // differ only in the polygon BorderStyle, which is written before the mode is set;
                // since the two cases share that setting, whichever was tapped last decides the
                // border of new polygons.
                case "Polygon":
                    if (pdfViewer.PolygonSecondaryAnnotationToolbarViewDesktop == null)
                    {
                        pdfViewer.PolygonSecondaryAnnotationToolbarViewDesktop = new PolygonSecondaryAnnotationToolbarViewDesktop(pdfViewer);
                        pdfViewer.Toolbars?.Add(pdfViewer.PolygonSecondaryAnnotationToolbarViewDesktop);
                    }
                    pdfViewer.AnnotationSettings.Polygon.BorderStyle = BorderStyle.Solid;
                    pdfViewer.AnnotationMode = AnnotationMode.Polygon;
                    pdfViewer.RenderToolbarView(pdfViewer.PolygonSecondaryAnnotationToolbarViewDesktop, true);
                    pdfViewer.ShowToast(SfPdfViewerResources.GetLocalizedString("DrawPolygonToastMessage") ?? "Tap to begin drawing a polygon", LayoutOptions.Center);
                    break;

                case "Cloud":
                    if (pdfViewer.PolygonSecondaryAnnotationToolbarViewDesktop == null)
                    {
                        pdfViewer.PolygonSecondaryAnnotationToolbarViewDesktop = new PolygonSecondaryAnnotationToolbarViewDesktop(pdfViewer);
                        pdfViewer.Toolbars?.Add(pdfViewer.PolygonSecondaryAnnotationToolbarViewDesktop);
                    }
                    pdfViewer.AnnotationSettings.Polygon.BorderStyle = BorderStyle.Cloudy;
                    pdfViewer.AnnotationMode = AnnotationMode.Polygon;
                    pdfViewer.RenderToolbarView(pdfViewer.PolygonSecondaryAnnotationToolbarViewDesktop, true);
                    pdfViewer.ShowToast(SfPdfViewerResources.GetLocalizedString("DrawCloudToastMessage") ?? "Tap to begin drawing a cloud", LayoutOptions.Center);
                    break;
            }

            // Runs for every tap, including an unknown row name that changed no mode, so the list
            // always closes after a tap.
            if (pdfViewer.ShapeAnnotationListViewLayout is not null) pdfViewer.ShapeAnnotationListViewLayout.IsVisible = false;
        }

        /// <summary>
        /// Represents the method that will handle the touch event.
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event</param>
        private void ShapeAnnotation_Touch(object? sender, ToolbarItemTouchInteractionEventArgs? e)
        {
            // Repaints rows as the pointer moves. The previously tracked row is first reset, to a
            // fixed translucent tint if it is enabled or to transparent if not. The touched row
            // then becomes iconView and is painted by pointer action: pressed colour on press,
            // hover colour on enter or release, transparent on exit. Disabled rows only ever get
            // the exit reset.
            if(pdfViewer is null) 
                return;

            if (iconView != null && iconView.IsEnabled)
            {
                iconView.BackgroundColor = Color.FromRgba(73, 69, 79, 20);
            }
            else if (iconView != null)
            {
                iconView.BackgroundColor = Colors.Transparent;
            }

            // A null event or an event without a view leaves iconView null, so the next event has
            // no previous row to reset.
            this.iconView = e?.ToolbarItem?.View;

            if (iconView is not null && e != null && e.PointerActions == ToolbarItemPointerActions.PointerPressed && pdfViewer != null && iconView.IsEnabled)
            {
                iconView.BackgroundColor = pdfViewer.ShapeAnnotationListViewPressedColor;
            }
            else if (iconView is not null && (e != null && e.PointerActions == ToolbarItemPointerActions.PointerEntered || e != null && e.PointerActions == ToolbarItemPointerActions.PointerReleased) && pdfViewer != null && iconView.IsEnabled)
            {
                iconView.BackgroundColor = pdfViewer.ShapeAnnotationListViewHoverColor;
            }
            else if (iconView is not null && (e != null && e.PointerActions == ToolbarItemPointerActions.PointerExited))
            {
                iconView.BackgroundColor = Colors.Transparent;
            }
        }

        /// <summary>
        /// Tears the instance down in order: detach both handlers so no callback runs on a
        /// half-cleared list, clear each row's View in the scrollable, fixed and overlay toolbars,
        /// empty and release each toolbar, then drop Items, Name and the viewer. After this,
        /// AddItems adds nothing and the handlers return early, so the instance cannot be brought
        /// back.
        /// </summary>
        internal void DisposeItem()
        {
            if (ScrollableToolbar != null)
            {
                ScrollableToolbar.Tapped -= Toolbar_Tapped;
                ScrollableToolbar.ItemTouchInteraction -= ShapeAnnotation_Touch;
            }

            if (ScrollableToolbar?.Items != null)
            {
                for (int i = 0; i < ScrollableToolbar.Items.Count; i++)
                {
                    if (ScrollableToolbar.Items[i] is SfToolbarItem item && item.View != null)
                    {
                        item.View = null;
                    }
                }
            }
            ScrollableToolbar?.Items?.Clear();
            ScrollableToolbar?.Children.Clear();
            ScrollableToolbar?.Clear();
            // The native handler is disconnected before Dispose, and the field is then nulled so
            // later null-conditional calls in this class do nothing.
            ScrollableToolbar?.Handler?.DisconnectHandler();
            ScrollableToolbar?.Dispose();
            ScrollableToolbar = null;

            if (FixedToolbar?.Items != null)
            {
                for (int i = 0; i < FixedToolbar.Items.Count; i++)
                {
                    if (FixedToolbar.Items[i] is SfToolbarItem item && item.View != null)
                    {
                        item.View = null;
                    }
                }
            }
            FixedToolbar?.Items?.Clear();
            FixedToolbar?.Clear();
            FixedToolbar = null;

            if (OverlayToolbar?.Items != null)
            {
                for (int i = 0; i < OverlayToolbar.Items.Count; i++)
                {
                    if (OverlayToolbar.Items[i] is SfToolbarItem item && item.View != null)
                    {
                        item.View = null;
                    }
                }
            }
            OverlayToolbar?.Items?.Clear();
            OverlayToolbar?.Clear();
            OverlayToolbar = null;

            FixedToolbarView = null;
            iconView = null;
            for (int index = 0; index < Items?.toolbarItems?.Count; index++)
            {
                var item = Items.toolbarItems[index];
                Items?.toolbarItems.Remove(item);
            }

            // The final Clear ensures the wrapper list ends empty whatever the loop above removed.
            Items?.toolbarItems.Clear();

            Items = null;
            Name = null;

            pdfViewer = null;
        }

        internal override void ChangeVisibility(bool isVisible)
        {
           
        }

        /// <summary>
        /// Inserts a wrapper as a new scrollable row at position i, choosing its alignment from the
        /// existing counts: an index inside the leading block gets Leading, otherwise an index
        /// below the centre count gets Center, otherwise Trailing. With the seven leading shape
        /// rows and no centre rows, i = 3 gives Leading at position 3 and i = 7 gives Trailing at
        /// the end. A negative i appends the row as Center. An i greater than the row count makes
        /// List.Insert throw ArgumentOutOfRangeException.
        /// </summary>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            if (this.ScrollableToolbar?.Items == null) return;

            // Calculate the number of items in each position
            var toolbarItems = ScrollableToolbar.Items.OfType<SfToolbarItem>().ToList();
            // Counts are taken from a snapshot list; the toolbar's own collection is not changed
            // until the final assignment.
            int leadingItemsCount = toolbarItems.Count(x => x.Alignment == ToolbarItemAlignment.Leading);
            int middleItemsCount = toolbarItems.Count(x => x.Alignment == ToolbarItemAlignment.Center);

            // Create a new SfToolbarItem from the ToolbarItem
            var newItem = new SfToolbarItem
            {
                View = toolbarItem.View,
                Name = toolbarItem.Name
            };

            // Determine the alignment based on the index
            if (i >= 0)
            {
                if (i < leadingItemsCount)
                {
                    newItem.Alignment = ToolbarItemAlignment.Leading;
                    toolbarItems.Insert(i, newItem);
                }
                else if (i < middleItemsCount)
                {
                    newItem.Alignment = ToolbarItemAlignment.Center;
                    toolbarItems.Insert(i, newItem);
                }
                else
                {
                    newItem.Alignment = ToolbarItemAlignment.Trailing;
                    toolbarItems.Insert(i, newItem);
                }

            }
            else
            {
                // If i is negative, add the item to the end of the middle position
                newItem.Alignment = ToolbarItemAlignment.Center;
                toolbarItems.Add(newItem);
            }

            // The toolbar receives a new ObservableCollection instead of the old one being
            // changed, so anything still holding the previous collection does not see the inserted
            // row.
            this.ScrollableToolbar.Items = new ObservableCollection<BaseToolbarItem>(toolbarItems);
        }
    }
}
