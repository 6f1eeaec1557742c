// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Grid: children in columns (absolute, auto or star widths) of
// one row, as MAUI lays out a grid without row definitions.
namespace Microsoft.Maui.Controls
{
    /// <summary>Places children in the cells of columns.</summary>
    public class Grid : Layout
    {
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);

        private double[] columnWidths = Array.Empty<double>();

        /// <summary>Gets the column definitions.</summary>
        public IList<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();

        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);

        public static int GetColumn(BindableObject bindable) => (int)bindable.GetValue(ColumnProperty);

        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);

        public static int GetRow(BindableObject bindable) => (int)bindable.GetValue(RowProperty);

        internal override Size MeasureChildren(double widthConstraint, double heightConstraint)
        {
            List<GridLength> columns = this.ColumnDefinitions.Select(column => column.Width).DefaultIfEmpty(GridLength.Star).ToList();
            var widths = new double[columns.Count];
            var starWanted = new double[columns.Count];
            double height = 0;
            foreach (IView child in this)
            {
                int column = this.ColumnOf(child, columns.Count);
                GridLength length = columns[column];
                Size size = child.Measure(length.IsAbsolute ? length.Value : length.IsAuto ? double.PositiveInfinity : widthConstraint, heightConstraint);
                height = Math.Max(height, size.Height);
                if (length.IsAuto)
                {
                    widths[column] = Math.Max(widths[column], size.Width);
                }
                else if (length.IsStar)
                {
                    starWanted[column] = Math.Max(starWanted[column], size.Width);
                }
            }

            double fixedWidth = 0;
            double stars = 0;
            for (int index = 0; index < columns.Count; index++)
            {
                if (columns[index].IsAbsolute)
                {
                    widths[index] = columns[index].Value;
                }

                if (columns[index].IsStar)
                {
                    stars += columns[index].Value;
                }
                else
                {
                    fixedWidth += widths[index];
                }
            }

            double starUnit = double.IsInfinity(widthConstraint) ? columns.Select((length, index) => length.IsStar ? starWanted[index] / length.Value : 0).DefaultIfEmpty(0).Max() : Math.Max(0, widthConstraint - fixedWidth) / Math.Max(stars, 1);
            for (int index = 0; index < columns.Count; index++)
            {
                if (columns[index].IsStar)
                {
                    widths[index] = starUnit * columns[index].Value;
                }
            }

            this.columnWidths = widths;
            return new Size(widths.Sum(), height);
        }

        internal override void ArrangeChildren(Rect area)
        {
            List<GridLength> columns = this.ColumnDefinitions.Select(column => column.Width).DefaultIfEmpty(GridLength.Star).ToList();
            double[] widths = this.columnWidths.Length == columns.Count ? (double[])this.columnWidths.Clone() : new double[columns.Count];
            double fixedWidth = columns.Select((length, index) => length.IsStar ? 0 : widths[index]).Sum();
            double stars = columns.Where(length => length.IsStar).Sum(length => length.Value);
            for (int index = 0; index < columns.Count; index++)
            {
                if (columns[index].IsStar)
                {
                    widths[index] = Math.Max(0, area.Width - fixedWidth) * columns[index].Value / stars;
                }
            }

            foreach (IView child in this)
            {
                int column = this.ColumnOf(child, columns.Count);
                double x = area.X + widths.Take(column).Sum();
                child.Arrange(new Rect(x, area.Y, widths[column], area.Height));
            }
        }

        private int ColumnOf(IView child, int count)
        {
            return child is BindableObject bindable ? Math.Clamp(GetColumn(bindable), 0, count - 1) : 0;
        }
    }
}
