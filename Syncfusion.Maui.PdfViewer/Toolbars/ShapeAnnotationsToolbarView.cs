using System.Collections.ObjectModel;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    internal class ShapeAnnotationsToolbarView : Toolbar
    {
        #region fields

        private SfPdfViewer pdfViewer;

        internal Grid ScrollableIndicatorEnd;

        internal Grid ScrollableIndicatorStart;

        private bool isScrollable;

        private double scrollX;
        #endregion

        public ShapeAnnotationsToolbarView(SfPdfViewer pdfviewer)
        {
            Name = "ShapeAnnotationsToolbar";
            pdfViewer = pdfviewer;
            OverlayToolbar = new SfOverlayToolbar();
            (OverlayToolbar as View)!.AutomationId = Name;
            Items = new ToolbarItemCollection(this);
            Dictionary<string, string> items = new()
            {
                { "ShapeToolbarBackIcon", ToolbarMaterialFontName.BackIcon },
                { "Line", ToolbarMaterialFontName.Line },
                { "Arrow", ToolbarMaterialFontName.Arrow },
                { "Rectangle", ToolbarMaterialFontName.Rectangle },
                { "Circle", ToolbarMaterialFontName.Circle },
                { "Polygon", ToolbarMaterialFontName.Polygon },
                { "Polyline", ToolbarMaterialFontName.Polyline },
                { "Cloud", ToolbarMaterialFontName.Cloud }
            };
            AddItems(items);
            OverlayToolbar!.Background = pdfViewer.MobileToolbarBackgroundColor;
            OverlayToolbar.Tapped += this.ShapeAnnotationsToolbar_Tapped;
            OverlayToolbar.ItemTouchInteraction += this.ShapeAnnotationsToolbar_Touch;
#if IOS
            OverlayToolbar.ScrollChanged += this.OverlayToolbar_ScrollChanged;
#endif
            OverlayToolbar.PropertyChanged += ScrollableToolbar_PropertyChanged;
        }

        private void OverlayToolbar_ScrollChanged(object? sender, ScrollChangedEventArgs e)
        {
            scrollX = e.ScrollX;
            isScrollable = e.ScrollX >= 0;
        }

        internal void DisposeItem()
        {
            if (pdfViewer?.ToolbarGridView != null)
            {
                pdfViewer.ToolbarGridView.Children?.Remove(ScrollableIndicatorStart);
                pdfViewer.ToolbarGridView.Children?.Remove(ScrollableIndicatorEnd);
            }
            
            if (OverlayToolbar != null)
            {
                OverlayToolbar.ScrollChanged -= this.ScrollView_ScrollChanged;
                OverlayToolbar.Tapped -= this.ShapeAnnotationsToolbar_Tapped;
                OverlayToolbar.ItemTouchInteraction -= this.ShapeAnnotationsToolbar_Touch;
#if IOS
                OverlayToolbar.ScrollChanged -= this.OverlayToolbar_ScrollChanged;
#endif
                OverlayToolbar.PropertyChanged -= ScrollableToolbar_PropertyChanged;
            }
            if (ScrollableToolbar?.Items != null)
            {
                for (int i = 0; i < ScrollableToolbar.Items.Count; i++)
                {
                    if (ScrollableToolbar.Items[i] is SfToolbarItem toolbarItem && toolbarItem.View is not null)
                    {
                        toolbarItem.View = null;
                    }
                }
            }
            ScrollableToolbar?.Items?.Clear();
            ScrollableToolbar?.Clear();
            ScrollableToolbar = null;
            
            if (FixedToolbar?.Items is null == false)
            {
                for (int i = 0; i < FixedToolbar.Items.Count; i++)
                {
                    if (FixedToolbar.Items[i] is SfToolbarItem toolbarItem && toolbarItem.View is not null)
                    {
                        toolbarItem.View = null;
                    }
                }
            }
            FixedToolbar?.Items?.Clear();
            FixedToolbar?.Clear();
            FixedToolbar = null;
            
            if (OverlayToolbar?.Items is null == false)
            {
                for (int i = 0; i < OverlayToolbar.Items.Count; i++)
                {
                    if (OverlayToolbar.Items[i] is SfToolbarItem toolbarItem && toolbarItem.View is not null)
                    {
                        toolbarItem.View = null;
                    }
                }
            }
            OverlayToolbar?.Items?.Clear();
            OverlayToolbar?.Dispose();
            OverlayToolbar?.Children.Clear();
            OverlayToolbar?.Clear();
            OverlayToolbar?.Handler?.DisconnectHandler();
            if (OverlayToolbar != null)
                OverlayToolbar.Handler = null!;
            OverlayToolbar = null;
            FixedToolbarView = null;
            
            ScrollableIndicatorEnd?.Children.Clear();
            ScrollableIndicatorEnd?.Clear();
            ScrollableIndicatorEnd = null;
            ScrollableIndicatorStart?.Children.Clear();
            ScrollableIndicatorStart?.Clear();
            ScrollableIndicatorStart = null;
        }

        internal void AddItems(Dictionary<string, string> ToolbarIconsItems)
        {
            foreach (KeyValuePair<string, string> item in ToolbarIconsItems)
            {
                var icon = new ToolbarButtonIcon(item.Value);
                var providedAutomationId = Name + item.Key;
                icon.AutomationId = providedAutomationId;
                SemanticProperties.SetDescription(icon, providedAutomationId);
                if (item.Key.Equals("ShapeToolbarBackIcon") && OverlayToolbar != null)
                {
                    OverlayToolbar.BackIcon = icon;
                    if (pdfViewer.FlowDirection == FlowDirection.RightToLeft)
                    {
                        OverlayToolbar.BackIcon.Rotation = 180;
                    }
                    var tapGesture = new TapGestureRecognizer();
                    tapGesture.Tapped += TapGestureRecognizer_Tapped;
                    OverlayToolbar.BackIcon.GestureRecognizers.Add(tapGesture);
                }
                else
                {
                    icon.Margin = Devices.DeviceInfo.Current.Idiom == Devices.DeviceIdiom.Tablet ? new Thickness(24, 12, 24, 12):new Thickness(16, 12, 16, 12);
                    OverlayToolbar?.Items?.Add(new SfToolbarItem { View = icon, Alignment = ToolbarItemAlignment.Center,Name=item.Key});
                    var toolbarItem = new ToolbarItem(icon, item.Key);
                    Items?.AddExistingItem(toolbarItem);
                }
            }
        }

        private void ScrollableToolbar_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Parent":
                case "IsVisible":
                    if (pdfViewer.FlowDirection == FlowDirection.RightToLeft)
                    {
                        if (ScrollableIndicatorEnd != null && ScrollableIndicatorStart != null)
                        {
                            if (OverlayToolbar != null && OverlayToolbar.IsVisible)
                            {
                                ScrollableIndicatorEnd.IsVisible = false;
                                ScrollableIndicatorStart.IsVisible = true;
                            }
                            else
                            {
                                ScrollableIndicatorEnd.IsVisible = false;
                                ScrollableIndicatorStart.IsVisible = false;
                            }
                        }
                    }
                    else
                    {
                        if (ScrollableIndicatorEnd != null && ScrollableIndicatorStart != null)
                        {
                            if (OverlayToolbar != null && OverlayToolbar.IsVisible)
                            {
                                ScrollableIndicatorEnd.IsVisible = true;
                                ScrollableIndicatorStart.IsVisible = false;
                            }
                            else
                            {
                                ScrollableIndicatorEnd.IsVisible = false;
                                ScrollableIndicatorStart.IsVisible = false;
                            }
                        }
                    }
                    break;
            }
        }

        private void TapGestureRecognizer_Tapped(object? sender, TappedEventArgs e)
        {
            pdfViewer.AnnotationMode = AnnotationMode.None;
            if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
            if (pdfViewer?.ShapeAnnotationsToolbarViewMobile?.OverlayToolbar is not null && pdfViewer.ShapeAnnotationsToolbarViewMobile.OverlayToolbar.IsVisible)
            {
                pdfViewer.ShapeAnnotationsToolbarViewMobile.OverlayToolbar.IsVisible = false;
            }
        }

        private void ScrollableIndicator()
        {
            this.ScrollableIndicatorEnd = new Grid
            {
                WidthRequest = 40,
                HeightRequest = 64,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 0),
                ZIndex = 1,
                IsVisible = false,
                Background = new LinearGradientBrush
                {
                    StartPoint = new Point(0.7, 0.0),
                    EndPoint = new Point(0.0, 0.0),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop { Color = pdfViewer.ScrollableIndicatorColor, Offset = 0.0f },
                        new GradientStop { Color = Colors.Transparent, Offset = 1.0f }
                    },
                },
            };
            this.ScrollableIndicatorStart = new Grid
            {
                WidthRequest = 40,
                HeightRequest = 64,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(53, 0, 0, 0),
                ZIndex = 1,
                IsVisible = false,
                Background = new LinearGradientBrush
                {
                    StartPoint = new Point(0.3, 0.0),
                    EndPoint = new Point(1.0, 0.0),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop { Color = pdfViewer.ScrollableIndicatorColor, Offset = 0.0f },
                        new GradientStop { Color = Colors.Transparent, Offset = 1.0f }
                    },
                },
            };

            Grid.SetRowSpan(ScrollableIndicatorEnd, 3);
            Grid.SetRowSpan(ScrollableIndicatorStart, 3);
            if (pdfViewer.ToolbarGridView is not null && OverlayToolbar != null && OverlayToolbar.IsVisible)
            {
                OverlayToolbar.ScrollChanged += this.ScrollView_ScrollChanged;
                pdfViewer.ToolbarGridView.Children?.Add(ScrollableIndicatorStart);
                pdfViewer.ToolbarGridView.Children?.Add(ScrollableIndicatorEnd);
            }
        }

        private void ScrollView_ScrollChanged(object? sender, ScrollChangedEventArgs e)
        {
            if (sender is SfInteractiveScrollView scroll && ScrollableIndicatorEnd != null && ScrollableIndicatorStart != null)
            {
                if (scroll.Content != null && scroll.Content.Width - scroll.Width - 1 > e.ScrollX)
                {
                    this.ScrollableIndicatorEnd.IsVisible = true;
                }
                else
                {
                    this.ScrollableIndicatorEnd.IsVisible = false;
                }

                if (e.ScrollX > 1)
                {
                    this.ScrollableIndicatorStart.IsVisible = true;
                }
                else
                {
                    this.ScrollableIndicatorStart.IsVisible = false;
                }
            }
        }

        private void OverlayToolbar_LongPressed(object? sender, ToolbarItemLongPressedEventArgs e)
        {
            if (e.ToolbarItem?.View == null)
                return;
            ShowTooltip(e.ToolbarItem, e.ToolbarItem.Name!);
        }

        private void ShowTooltip(SfToolbarItem toolbarItem, string name)
        {
            View? view = null;
            if (toolbarItem.View != null)
            {
                view = (View)toolbarItem.View;
            }

            if (name == "Rectangle")
            {
                name = "Square";
            }

            var itemWidth = 0.0;
            var itemHeight = 0.0;
            var contentSize = 0.0;
            if (OverlayToolbar != null && OverlayToolbar.ToolbarLayout is SfToolbarLayout toolbarLayout)
            {
                contentSize = toolbarLayout.GetContentSize().Width;
            }
            if (pdfViewer.BottomToolbarGridViewMobile != null && view != null)
            {
                itemHeight = pdfViewer.Height - pdfViewer.BottomToolbarGridViewMobile.Height;
                double space = view.Width + (view.Width / 4.0);
                itemWidth = view.X + space;
            }

            string? tooltipText = SfPdfViewerResources.GetLocalizedString(name);
            if (string.IsNullOrEmpty(tooltipText))
            {
                tooltipText = name;
            }
        
            // handling RTL
            if (ScrollableToolbar != null)
            {
                var isHorizontal = ScrollableToolbar.Orientation == ToolbarOrientation.Horizontal;
                if (view != null)
                {
                    var bounds = new Rect { X = itemWidth, Y = itemHeight, Width = view.Width, Height = view.Height };
                    if (pdfViewer.FlowDirection == FlowDirection.RightToLeft)
                    {
                        var oldscrollX = scrollX;
                        if (isScrollable)
                        {
                            contentSize = contentSize - pdfViewer.Width + view.Width + (view.Width / 4.0);
                            if (scrollX == 0)
                            {
                                scrollX = contentSize;
                            }
                            else
                            {
                                scrollX = contentSize - scrollX;
                            }      
                    
                            bounds.X = pdfViewer.Width - (bounds.X + bounds.Width) + scrollX;
                            scrollX = oldscrollX;
                        }
                        else
                        {
                            bounds.X = pdfViewer.Width - (bounds.X + bounds.Width); 
                        }
                    }
                    else
                    {
                        if (isScrollable)
                        {
                            bounds.X -= scrollX;
                        }
                    }

                    var position = (isHorizontal) ? TooltipPosition.Top : TooltipPosition.Left;
                }
            }
        }

        private void ShapeAnnotationsToolbar_Touch(object? sender, ToolbarItemTouchInteractionEventArgs e)
        {
            var view = e?.ToolbarItem?.View;
            if (view != null && e != null && e.PointerActions == ToolbarItemPointerActions.Down)
            {
                view.BackgroundColor = pdfViewer.MobileToolbarIconIsPressedColor;
            }
            else if (view != null)
            {
                view.BackgroundColor = Colors.Transparent;
            }
        }

        private void ShapeAnnotationsToolbar_Tapped(object? sender, ToolbarTappedEventArgs e)
        {
            string name = e.NewToolbarItem?.Name!;
            if (name is null)
            {
                return;
            }

            if (e?.NewToolbarItem?.View != null)
            {
                e.NewToolbarItem.View.SetAccessibility(name,"");
            }

            if (name.Equals("Line"))
            {
                if (pdfViewer.LineEditToolbarViewMobile == null)
                {
                    pdfViewer.LineEditToolbarViewMobile = new LineSecondaryAnnotationToolbarView(pdfViewer);
                    pdfViewer.Toolbars?.Add(pdfViewer.LineEditToolbarViewMobile);
                }
                pdfViewer.AnnotationMode = AnnotationMode.Line;
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                pdfViewer.RenderToolbarView(pdfViewer.LineEditToolbarViewMobile, true);
            }
            else if (name.Equals("Arrow"))
            {
                if (pdfViewer.ArrowEditToolbarViewMobile == null)
                {
                    pdfViewer.ArrowEditToolbarViewMobile = new ArrowSecondaryAnnotationToolbarView(pdfViewer);
                    pdfViewer.Toolbars?.Add(pdfViewer.ArrowEditToolbarViewMobile);
                }
                pdfViewer.AnnotationMode = AnnotationMode.Arrow;
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                pdfViewer.RenderToolbarView(pdfViewer.ArrowEditToolbarViewMobile, true);
            }
            else if (name.Equals("Rectangle"))
            {
                if (pdfViewer.RectangleEditToolbarViewMobile == null)
                {
                    pdfViewer.RectangleEditToolbarViewMobile = new RectangleSecondaryAnnotationToolbarView(pdfViewer);
                    pdfViewer.Toolbars?.Add(pdfViewer.RectangleEditToolbarViewMobile);
                }
                pdfViewer.AnnotationMode = AnnotationMode.Square;
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                pdfViewer.RenderToolbarView(pdfViewer.RectangleEditToolbarViewMobile, true);
            }
            else if (name.Equals("Circle"))
            {
                if (pdfViewer.CircleEditToolbarViewMobile == null)
                {
                    pdfViewer.CircleEditToolbarViewMobile = new CircleSecondaryAnnotationToolbarView(pdfViewer);
                    pdfViewer.Toolbars?.Add(pdfViewer.CircleEditToolbarViewMobile);
                }
                pdfViewer.AnnotationMode = AnnotationMode.Circle;
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                pdfViewer.RenderToolbarView(pdfViewer.CircleEditToolbarViewMobile, true);
            }
            else if (name.Equals("Polygon"))
            {
                if (pdfViewer.PolygonEditToolbarViewMobile == null)
                {
                    pdfViewer.PolygonEditToolbarViewMobile = new PolygonSecondaryAnnotationToolbarView(pdfViewer);
                    pdfViewer.Toolbars?.Add(pdfViewer.PolygonEditToolbarViewMobile);
                }
                pdfViewer.AnnotationMode = AnnotationMode.Polygon;
                pdfViewer.AnnotationSettings.Polygon.BorderStyle = BorderStyle.Solid;
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                pdfViewer.RenderToolbarView(pdfViewer.PolygonEditToolbarViewMobile, true);
            }
            else if (name.Equals("Polyline"))
            {
                if (pdfViewer.PolylineEditToolbarViewMobile == null)
                {
                    pdfViewer.PolylineEditToolbarViewMobile = new PolylineSecondaryAnnotationToolbarView(pdfViewer);
                    pdfViewer.Toolbars?.Add(pdfViewer.PolylineEditToolbarViewMobile);
                }
                pdfViewer.AnnotationMode = AnnotationMode.Polyline;
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                pdfViewer.RenderToolbarView(pdfViewer.PolylineEditToolbarViewMobile, true);
            }
            else if (name.Equals("Cloud"))
            {
                if (pdfViewer.PolygonEditToolbarViewMobile == null)
                {
                    pdfViewer.PolygonEditToolbarViewMobile = new PolygonSecondaryAnnotationToolbarView(pdfViewer);
                    pdfViewer.Toolbars?.Add(pdfViewer.PolygonEditToolbarViewMobile);
                }
                pdfViewer.AnnotationSettings.Polygon.BorderStyle = BorderStyle.Cloudy;
                pdfViewer.AnnotationMode = AnnotationMode.Polygon;
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null) pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                pdfViewer.RenderToolbarView(pdfViewer.PolygonEditToolbarViewMobile, true);
            }
        }

        internal override void ChangeVisibility(bool isVisible)
        {
            if (OverlayToolbar != null) OverlayToolbar.IsVisible = false;
            if (pdfViewer?.ToolbarGridView != null)
            {
                if (isVisible == false)
                {
                    pdfViewer.ToolbarGridView.Children.Remove(OverlayToolbar);
                }
            }
        }

        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            if (OverlayToolbar?.Items == null)
                return;
            var items = OverlayToolbar.Items.OfType<SfToolbarItem>().ToList();
            var startCount = items.Count(x => x.Alignment == ToolbarItemAlignment.Leading);
            var middleCount = items.Count(x => x.Alignment == ToolbarItemAlignment.Center);
            SfToolbarItem item = new SfToolbarItem
            {
                View = toolbarItem.View,
                Name = toolbarItem.Name,
            };
            if (i >= 0)
            {
                if (i < startCount)
                {
                    item.Alignment = ToolbarItemAlignment.Leading;
                    items.Insert(i, item);
                }
                else if (i < middleCount)
                {
                    item.Alignment = ToolbarItemAlignment.Center;
                    items.Insert(i, item);
                }
                else
                {
                    item.Alignment = ToolbarItemAlignment.Trailing;
                    items.Insert(i,item);
                }
            }
            else
            {
                item.Alignment = ToolbarItemAlignment.Center;
                items.Add(item);
            }
            OverlayToolbar.Items = new ObservableCollection<BaseToolbarItem>(items);
        }
    }
}
