using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Toolbar;
using Syncfusion.Maui.Themes;
using static Syncfusion.Maui.PdfViewer.SfPdfViewer;
#if ANDROID || IOS 
using STextAlignment = Microsoft.Maui.TextAlignment;
#else
using STextAlignment = Microsoft.Maui.TextAlignment;
#endif
namespace Syncfusion.Maui.PdfViewer
{
    internal partial class PageSettingsLayoutView : IThemeElement
    {
        private static readonly BindableProperty PageSettingsLayoutViewBackgroundColorProperty =
       BindableProperty.Create(nameof(PageSettingsLayoutViewBackgroundColor), typeof(Color), typeof(StampViewDialog), Color.FromArgb("#F7F2FB"), BindingMode.OneWayToSource);

        internal Color PageSettingsLayoutViewBackgroundColor
        {
            get => (Color)GetValue(PageSettingsLayoutViewBackgroundColorProperty);
            set => SetValue(PageSettingsLayoutViewBackgroundColorProperty, value);
        }

        private void ApplyDynamicStyles()
        {
            this.InitializeThemeResources("SfPdfViewerTheme");
        }

        /// <inheritdoc/>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            this.SetDynamicResource(PageSettingsLayoutViewBackgroundColorProperty, "SfPdfViewerPageLayoutViewBackgroundColor");
        }

        /// <inheritdoc/>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }
    }
}
