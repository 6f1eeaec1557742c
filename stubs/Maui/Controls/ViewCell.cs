// Stand-in for .NET MAUI's Microsoft.Maui.Controls.ViewCell: a cell that a template may give, holding a view.
namespace Microsoft.Maui.Controls
{
    /// <summary>A cell holding a view.</summary>
    [ContentProperty(nameof(View))]
    public class ViewCell : Element
    {
        /// <summary>Gets or sets the view.</summary>
        public View? View { get; set; }
    }
}
