using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.ListView;
using System.Linq;
using static Syncfusion.Maui.PdfViewer.SfPdfViewer;
#if WINDOWS
using WindowsFlowDirection = Microsoft.UI.Xaml.FlowDirection;
#endif
using System.ComponentModel;
using Microsoft.Maui.Devices;
using Syncfusion.Maui.Toolbar;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Themes;

#if ANDROID || IOS 
using STextAlignment = Microsoft.Maui.TextAlignment;
#else
using STextAlignment = Microsoft.Maui.TextAlignment;
#endif
namespace Syncfusion.Maui.PdfViewer
{
    internal partial class PageSettingsLayoutView : Border, IThemeElement
    {
        internal PageSettingsLayoutView()
        {
            ApplyDynamicStyles();
            this.Background = PageSettingsLayoutViewBackgroundColor;
            RoundRectangle roundRectangle = new RoundRectangle();
            roundRectangle.CornerRadius = 4;
            this.Stroke = Microsoft.Maui.Controls.Brush.Transparent;
            this.StrokeShape = roundRectangle;
            var shadow = new Shadow();
            shadow.Brush = Colors.Black;
            shadow.Offset = new Point(2, 2);
            shadow.Radius = 12;
            shadow.Opacity = 0.3f;
            this.Shadow = shadow;
            this.Padding = new Thickness(0, 8, 0, 8);
            this.PropertyChanged += PageSettingsLayoutView_PropertyChanged;
        }

        private void PageSettingsLayoutView_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible" && this.Content is SfToolbar toolbar)
            {
                var pdfViewer = toolbar.Parent?.Parent?.Parent as SfPdfViewer;
                if (pdfViewer == null) return;

                string activeItemName = pdfViewer.PageLayoutMode == PageLayoutMode.Continuous ? "ContinuousPage" : "PageByPage";
                string inactiveItemName = pdfViewer.PageLayoutMode == PageLayoutMode.Continuous ? "PageByPage" : "ContinuousPage";

                var activeItem = toolbar.Items?.OfType<SfToolbarItem>()
                    .FirstOrDefault(i => i.Name == activeItemName)?.View;
                if (activeItem != null)
                {
                    activeItem.BackgroundColor = pdfViewer.MobileToolbarIconIsPressedColor;
                }

                var inactiveItem = toolbar.Items?.OfType<SfToolbarItem>()
                    .FirstOrDefault(i => i.Name == inactiveItemName)?.View;
                if (inactiveItem != null)
                {
                    inactiveItem.BackgroundColor = Colors.Transparent;
                }
            }
        }
    }
}
