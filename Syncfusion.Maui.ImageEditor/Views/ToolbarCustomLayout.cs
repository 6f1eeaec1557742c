using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents a layout of the parts of a sub toolbar that are split at its separators: the parts stand side by side,
    /// centred, and the separators between them show only while everything fits.
    /// </summary>
    internal class ToolbarCustomLayout : ImageEditorLayoutBase
    {
        #region Fields

        /// <summary>Whether the parts stand in a row.</summary>
        private readonly bool isHorizontal;

        /// <summary>The total length of the parts when their separators were last shown.</summary>
        private double alongWithSeparators;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarCustomLayout"/> class.
        /// </summary>
        /// <param name="isHorizontal">Whether the parts stand in a row.</param>
        internal ToolbarCustomLayout(bool isHorizontal)
        {
            this.isHorizontal = isHorizontal;
        }

        #endregion

        #region Override methods

        /// <inheritdoc/>
        internal override Size LayoutMeasure(double widthConstraint, double heightConstraint)
        {
            List<SfToolbar> parts = this.Children.OfType<SfToolbar>().ToList();
            double along = 0;
            double across = 0;
            foreach (SfToolbar part in parts)
            {
                // Each part is measured without a limit along the row, so it reports its full
                // length and not a squeezed one.
                Size size = this.isHorizontal ? part.Measure(double.PositiveInfinity, heightConstraint) : part.Measure(widthConstraint, double.PositiveInfinity);
                along += this.isHorizontal ? size.Width : size.Height;
                across = Math.Max(across, this.isHorizontal ? size.Height : size.Width);
            }

            double available = this.isHorizontal ? widthConstraint : heightConstraint;
            List<SfToolbarItem> separators = parts.SelectMany(part => part.Items.OfType<SfToolbarItem>()).Where(item => item.Name == "Separator" && item.View != null).ToList();
            // The total is recorded only while every separator shows, so it remains the length
            // with separators after they are hidden. Without this, hiding them would shorten the
            // total and they would reappear on the next pass. With no separators, it is recorded
            // every time.
            if (separators.All(item => item.View!.IsVisible))
            {
                this.alongWithSeparators = along;
            }

            // If the parts with separators total 420 and the room is 400, the separators hide.
            // Without them the parts measure 380, but they stay hidden until the room reaches 420.
            bool fits = this.alongWithSeparators <= available;
            foreach (SfToolbarItem separator in separators)
            {
                separator.View!.IsVisible = fits;
            }

            // With an unbounded constraint, the parts' own total is reported.
            double length = double.IsFinite(available) ? available : along;
            return this.isHorizontal ? new Size(length, across) : new Size(across, length);
        }

        /// <inheritdoc/>
        internal override Size LayoutArrangeChildren(Rect bounds)
        {
            List<SfToolbar> parts = this.Children.OfType<SfToolbar>().ToList();
            double along = parts.Sum(part => this.isHorizontal ? part.DesiredSize.Width : part.DesiredSize.Height);
            // The parts are centred; when they are longer than the bounds they start at 0 and
            // overflow at the end. Parts of 300 in 400 start at 50.
            double position = Math.Max(0, ((this.isHorizontal ? bounds.Width : bounds.Height) - along) / 2);
            foreach (SfToolbar part in parts)
            {
                double length = this.isHorizontal ? part.DesiredSize.Width : part.DesiredSize.Height;
                part.Arrange(this.isHorizontal ? new Rect(position, 0, length, bounds.Height) : new Rect(0, position, bounds.Width, length));
                position += length;
            }

            return bounds.Size;
        }

        /// <inheritdoc/>
        protected override Microsoft.Maui.Layouts.ILayoutManager CreateLayoutManager()
        {
            return new ImageEditorLayoutManager(this);
        }

        #endregion
    }
}
