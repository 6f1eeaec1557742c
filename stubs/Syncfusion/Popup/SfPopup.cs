// Stand-in for Syncfusion.Maui.Popup's SfPopup (the maker's popup): a layer over the window that shows one content at a
// point; Show measures and arranges the content there and opens the popup.
namespace Syncfusion.Maui.Popup
{
    /// <summary>Shows a content over the window.</summary>
    public class SfPopup : Element
    {
        private View? content;

        /// <summary>Gets or sets the content.</summary>
        public View? Content
        {
            get => this.content;
            set
            {
                if (this.content != null && this.content.Parent == this)
                {
                    this.content.Parent = null;
                }

                this.content = value;
                if (value != null)
                {
                    value.Parent = this;
                }
            }
        }

        /// <summary>Gets or sets a value indicating whether the popup is open.</summary>
        public bool IsOpen { get; set; }

        /// <summary>Gets the bounds of the popup in the window.</summary>
        public Rect Bounds { get; private set; }

        /// <summary>Opens the popup with its top left corner at the point of the window.</summary>
        public void Show(double x, double y)
        {
            Size size = this.content?.Measure(double.PositiveInfinity, double.PositiveInfinity) ?? Size.Zero;
            this.content?.Arrange(new Rect(0, 0, size.Width, size.Height));
            this.Bounds = new Rect(x, y, size.Width, size.Height);
            this.IsOpen = true;
        }
    }
}
