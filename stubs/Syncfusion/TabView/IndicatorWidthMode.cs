// Stand-in for Syncfusion.Maui.TabView.IndicatorWidthMode (the maker's tab view).
namespace Syncfusion.Maui.TabView
{
    /// <summary>How wide the selection indicator of a tab header is.</summary>
    public enum IndicatorWidthMode
    {
        /// <summary>As wide as the header's text.</summary>
        Fit,

        /// <summary>As wide as the header.</summary>
        Stretch,
    }
}
