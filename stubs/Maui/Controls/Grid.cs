// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Grid: children in the cells of columns and rows (absolute, auto or
// star sizes), spanning cells, with spacing between them. Without row definitions the grid is one row as tall as its
// tallest child; star rows take their children's height in the measure and share the space left in the arrange (all of it
// when their children's heights don't fit). A change of a definition, or of a child's cell, lays the grid out again.
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Microsoft.Maui.Controls
{
    /// <summary>Places children in the cells of columns and rows.</summary>
    public class Grid : Layout
    {
        /// <summary>
        /// These four attached properties have no value check. A negative index or a span below one
        /// is stored as given and only clamped by CellOf at layout. MAUI rejects such values when
        /// they are set.
        /// </summary>
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0, propertyChanged: OnCellChanged);
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0, propertyChanged: OnCellChanged);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1, propertyChanged: OnCellChanged);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1, propertyChanged: OnCellChanged);
        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create(nameof(ColumnSpacing), typeof(double), typeof(Grid), 0d, propertyChanged: (b, o, n) => ((Grid)b).InvalidateMeasure());
        public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create(nameof(RowSpacing), typeof(double), typeof(Grid), 0d, propertyChanged: (b, o, n) => ((Grid)b).InvalidateMeasure());

        private double[] columnWidths = Array.Empty<double>();

        public Grid()
        {
            var columns = new ObservableCollection<ColumnDefinition>();
            var rows = new ObservableCollection<RowDefinition>();
            columns.CollectionChanged += this.OnDefinitionsChanged;
            rows.CollectionChanged += this.OnDefinitionsChanged;
            // The definitions are plain observable lists behind getter-only properties. In MAUI,
            // ColumnDefinitions and RowDefinitions are settable bindable properties holding
            // definition collections.
            this.ColumnDefinitions = columns;
            this.RowDefinitions = rows;
        }

        /// <summary>Gets the column definitions.</summary>
        public IList<ColumnDefinition> ColumnDefinitions { get; }

        /// <summary>Gets the row definitions.</summary>
        public IList<RowDefinition> RowDefinitions { get; }

        /// <summary>Gets or sets the space between columns.</summary>
        public double ColumnSpacing { get => (double)this.GetValue(ColumnSpacingProperty); set => this.SetValue(ColumnSpacingProperty, value); }

        /// <summary>Gets or sets the space between rows.</summary>
        public double RowSpacing { get => (double)this.GetValue(RowSpacingProperty); set => this.SetValue(RowSpacingProperty, value); }

        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);

        public static int GetColumn(BindableObject bindable) => (int)bindable.GetValue(ColumnProperty);

        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);

        public static int GetRow(BindableObject bindable) => (int)bindable.GetValue(RowProperty);

        public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);

        public static int GetColumnSpan(BindableObject bindable) => (int)bindable.GetValue(ColumnSpanProperty);

        public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);

        public static int GetRowSpan(BindableObject bindable) => (int)bindable.GetValue(RowSpanProperty);

        /// <summary>Adds a row definition.</summary>
        public void AddRowDefinition(RowDefinition definition) => this.RowDefinitions.Add(definition);

        /// <summary>Adds a column definition.</summary>
        public void AddColumnDefinition(ColumnDefinition definition) => this.ColumnDefinitions.Add(definition);

        internal override Size MeasureChildren(double widthConstraint, double heightConstraint)
        {
            List<GridLength> columns = this.ColumnDefinitions.Select(column => column.Width).DefaultIfEmpty(GridLength.Star).ToList();
            List<GridLength> rows = this.RowDefinitions.Select(row => row.Height).ToList();
            double columnGaps = this.ColumnSpacing * (columns.Count - 1);
            double rowGaps = this.RowSpacing * Math.Max(0, rows.Count - 1);
            var widths = new double[columns.Count];
            var starWanted = new double[columns.Count];
            var heights = new double[Math.Max(1, rows.Count)];
            foreach (IView child in this)
            {
                (int column, int columnSpan) = this.CellOf(child, ColumnProperty, ColumnSpanProperty, columns.Count);
                (int row, int rowSpan) = this.CellOf(child, RowProperty, RowSpanProperty, rows.Count);
                List<GridLength> spanned = columns.GetRange(column, columnSpan);
                double width = spanned.All(length => length.IsAbsolute) ? spanned.Sum(length => length.Value) + (this.ColumnSpacing * (columnSpan - 1)) : spanned.Any(length => length.IsAuto) ? double.PositiveInfinity : widthConstraint;
                double height = rows.Count > 0 && rows.GetRange(row, rowSpan).All(length => length.IsAbsolute) ? rows.GetRange(row, rowSpan).Sum(length => length.Value) + (this.RowSpacing * (rowSpan - 1)) : heightConstraint;
                Size size = child.Measure(width, height);
                // A child spanning more than one row adds nothing to row heights, and a child
                // spanning more than one column adds nothing to column widths. Auto tracks under a
                // spanning child can therefore end up smaller than it. MAUI spreads such a child's
                // size over the tracks it covers.
                if (rowSpan == 1)
                {
                    heights[row] = Math.Max(heights[row], size.Height);
                }

                if (columnSpan > 1)
                {
                    continue;
                }

                GridLength length = columns[column];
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

            double starUnit = double.IsInfinity(widthConstraint) ? columns.Select((length, index) => length.IsStar ? starWanted[index] / length.Value : 0).DefaultIfEmpty(0).Max() : Math.Max(0, widthConstraint - fixedWidth - columnGaps) / Math.Max(stars, 1);
            for (int index = 0; index < columns.Count; index++)
            {
                if (columns[index].IsStar)
                {
                    widths[index] = starUnit * columns[index].Value;
                }
            }

            for (int index = 0; index < rows.Count; index++)
            {
                if (rows[index].IsAbsolute)
                {
                    heights[index] = rows[index].Value;
                }
            }

            this.columnWidths = widths;
            return new Size(widths.Sum() + columnGaps, heights.Sum() + rowGaps);
        }

        internal override void ArrangeChildren(Rect area)
        {
            List<GridLength> columns = this.ColumnDefinitions.Select(column => column.Width).DefaultIfEmpty(GridLength.Star).ToList();
            List<GridLength> rows = this.RowDefinitions.Select(row => row.Height).ToList();
            double[] widths = this.columnWidths.Length == columns.Count ? (double[])this.columnWidths.Clone() : new double[columns.Count];
            double fixedWidth = columns.Select((length, index) => length.IsStar ? 0 : widths[index]).Sum();
            double stars = columns.Where(length => length.IsStar).Sum(length => length.Value);
            double columnGaps = this.ColumnSpacing * (columns.Count - 1);
            for (int index = 0; index < columns.Count; index++)
            {
                if (columns[index].IsStar)
                {
                    widths[index] = Math.Max(0, area.Width - fixedWidth - columnGaps) * columns[index].Value / stars;
                }
            }

            double[] heights = this.GetRowHeights(rows, area.Height);
            foreach (IView child in this)
            {
                (int column, int columnSpan) = this.CellOf(child, ColumnProperty, ColumnSpanProperty, columns.Count);
                (int row, int rowSpan) = this.CellOf(child, RowProperty, RowSpanProperty, rows.Count);
                double x = area.X + widths.Take(column).Sum() + (this.ColumnSpacing * column);
                double y = area.Y + heights.Take(row).Sum() + (this.RowSpacing * row);
                double width = widths.Skip(column).Take(columnSpan).Sum() + (this.ColumnSpacing * (columnSpan - 1));
                double height = heights.Skip(row).Take(rowSpan).Sum() + (this.RowSpacing * (rowSpan - 1));
                child.Arrange(new Rect(x, y, width, height));
            }
        }

        private double[] GetRowHeights(List<GridLength> rows, double available)
        {
            if (rows.Count == 0)
            {
                return new[] { available };
            }

            var heights = new double[rows.Count];
            foreach (IView child in this)
            {
                (int row, int rowSpan) = this.CellOf(child, RowProperty, RowSpanProperty, rows.Count);
                if (rowSpan == 1 && !rows[row].IsAbsolute)
                {
                    heights[row] = Math.Max(heights[row], child.DesiredSize.Height);
                }
            }

            double stars = 0;
            for (int index = 0; index < rows.Count; index++)
            {
                heights[index] = rows[index].IsAbsolute ? rows[index].Value : heights[index];
                stars += rows[index].IsStar ? rows[index].Value : 0;
            }

            double left = available - heights.Sum() - (this.RowSpacing * (rows.Count - 1));
            if (left < 0)
            {
                // Star rows that don't fit at their children's heights share what the other rows leave.
                left += Enumerable.Range(0, rows.Count).Where(index => rows[index].IsStar).Sum(index => heights[index]);
                heights = heights.Select((height, index) => rows[index].IsStar ? 0 : height).ToArray();
            }

            // Star rows keep their children's heights and get the leftover on top, so they are not
            // in proportion to their weights. For example, two 1* rows with children 10 and 30
            // tall in 100 leave 60, and they end at 40 and 60. MAUI would share the space equally
            // at 50 and 50.
            for (int index = 0; index < rows.Count && left > 0 && stars > 0; index++)
            {
                heights[index] += rows[index].IsStar ? left * rows[index].Value / stars : 0;
            }

            return heights;
        }

        private (int Index, int Span) CellOf(IView child, BindableProperty indexProperty, BindableProperty spanProperty, int count)
        {
            if (child is not BindableObject bindable || count == 0)
            {
                return (0, 1);
            }

            int index = Math.Clamp((int)bindable.GetValue(indexProperty), 0, count - 1);
            return (index, Math.Clamp((int)bindable.GetValue(spanProperty), 1, count - index));
        }

        private static void OnCellChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((bindable as Element)?.Parent as Grid)?.InvalidateMeasure();
        }

        private void OnDefinitionsChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (BindableObject definition in e.NewItems?.OfType<BindableObject>() ?? Enumerable.Empty<BindableObject>())
            {
                definition.PropertyChanged += (s, args) => this.InvalidateMeasure();
            }

            this.InvalidateMeasure();
        }
    }
}
