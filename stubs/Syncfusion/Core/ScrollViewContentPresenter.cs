// Stand-in for Syncfusion.Maui.Core.Internals' presented content of the interactive scroll view (the maker's scroll view):
// it raises the taps on the content, in the content's (scrolled and zoomed) coordinates.
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>The content of an interactive scroll view as it is presented: it reports the taps on it.</summary>
    public class ScrollViewContentPresenter
    {
        /// <summary>Occurs when the content is tapped; the point is in the content's coordinates.</summary>
        public event EventHandler<TapEventArgs>? Tapped;

        /// <summary>Raises <see cref="Tapped"/>.</summary>
        internal void OnTapped(TapEventArgs e)
        {
            this.Tapped?.Invoke(this, e);
        }
    }
}
