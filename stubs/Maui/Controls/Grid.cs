// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Grid: children in the cells of rows and columns (absolute, auto or
// star sizes; a grid without definitions has one star row and column), spanning several cells where asked.
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Microsoft.Maui.Controls
{
    /// <summary>Places children in the cells of rows and columns.</summary>
    public class Grid : Layout
    {
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0, propertyChanged: OnCellChanged);
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0, propertyChanged: OnCellChanged);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1, propertyChanged: OnCellChanged);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1, propertyChanged: OnCellChanged);

        private double[] columnWidths = Array.Empty<double>();
        private double[] rowHeights = Array.Empty<double>();

        public Grid()
        {
            var columns = new ObservableCollection<ColumnDefinition>();
            var rows = new ObservableCollection<RowDefinition>();
            columns.CollectionChanged += this.OnDefinitionsChanged;
            rows.CollectionChanged += this.OnDefinitionsChanged;
            this.ColumnDefinitions = columns;
            this.RowDefinitions = rows;
        }

        /// <summary>Gets the column definitions.</summary>
        public IList<ColumnDefinition> ColumnDefinitions { get; }

        /// <summary>Gets the row definitions.</summary>
        public IList<RowDefinition> RowDefinitions { get; }

        /// <summary>Gets or sets the space between rows.</summary>
        public double RowSpacing { get; set; }

        /// <summary>Gets or sets the space between columns.</summary>
        public double ColumnSpacing { get; set; }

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
            List<GridLength> columns = this.Columns();
            List<GridLength> rows = this.Rows();
            var autoWidths = new double[columns.Count];
            var starWidths = new double[columns.Count];
            var autoHeights = new double[rows.Count];
            var starHeights = new double[rows.Count];
            foreach (IView child in this)
            {
                (int column, int row, int columnSpan, int rowSpan) = this.CellOf(child, columns.Count, rows.Count);
                GridLength width = columns[column];
                GridLength height = rows[row];
                double availableWidth = columnSpan == 1 && width.IsAbsolute ? width.Value : columnSpan == 1 && width.IsAuto ? double.PositiveInfinity : widthConstraint;
                double availableHeight = rowSpan == 1 && height.IsAbsolute ? height.Value : rowSpan == 1 && height.IsAuto ? double.PositiveInfinity : heightConstraint;
                Size size = child.Measure(availableWidth, availableHeight);
                if (columnSpan == 1)
                {
                    (width.IsAuto ? autoWidths : starWidths)[column] = Math.Max((width.IsAuto ? autoWidths : starWidths)[column], size.Width);
                }

                if (rowSpan == 1)
                {
                    (height.IsAuto ? autoHeights : starHeights)[row] = Math.Max((height.IsAuto ? autoHeights : starHeights)[row], size.Height);
                }
            }

            double columnGaps = this.ColumnSpacing * (columns.Count - 1);
            double rowGaps = this.RowSpacing * (rows.Count - 1);
            this.columnWidths = Distribute(columns, autoWidths, starWidths, widthConstraint - columnGaps);
            this.rowHeights = Distribute(rows, autoHeights, starHeights, heightConstraint - rowGaps);
            return new Size(this.columnWidths.Sum() + columnGaps, this.rowHeights.Sum() + rowGaps);
        }

        internal override void ArrangeChildren(Rect area)
        {
            List<GridLength> columns = this.Columns();
            List<GridLength> rows = this.Rows();
            double[] widths = Stretch(columns, this.columnWidths, area.Width - (this.ColumnSpacing * (columns.Count - 1)));
            double[] heights = Stretch(rows, this.rowHeights, area.Height - (this.RowSpacing * (rows.Count - 1)));
            foreach (IView child in this)
            {
                (int column, int row, int columnSpan, int rowSpan) = this.CellOf(child, columns.Count, rows.Count);
                double x = area.X + widths.Take(column).Sum() + (this.ColumnSpacing * column);
                double y = area.Y + heights.Take(row).Sum() + (this.RowSpacing * row);
                double width = widths.Skip(column).Take(columnSpan).Sum() + (this.ColumnSpacing * (columnSpan - 1));
                child.Arrange(new Rect(x, y, width, heights.Skip(row).Take(rowSpan).Sum() + (this.RowSpacing * (rowSpan - 1))));
            }
        }

        /// <summary>Gives each definition its size: absolute as given, auto as its largest child, star a share of what is left.</summary>
        private static double[] Distribute(List<GridLength> lengths, double[] autoSizes, double[] starWanted, double constraint)
        {
            var sizes = new double[lengths.Count];
            double fixedSize = 0;
            double stars = 0;
            for (int index = 0; index < lengths.Count; index++)
            {
                sizes[index] = lengths[index].IsAbsolute ? lengths[index].Value : lengths[index].IsAuto ? autoSizes[index] : 0;
                fixedSize += sizes[index];
                stars += lengths[index].IsStar ? lengths[index].Value : 0;
            }

            double starUnit = double.IsInfinity(constraint)
                ? lengths.Select((length, index) => length.IsStar && length.Value > 0 ? starWanted[index] / length.Value : 0).DefaultIfEmpty(0).Max()
                : stars > 0 ? Math.Max(0, constraint - fixedSize) / stars : 0;
            for (int index = 0; index < lengths.Count; index++)
            {
                if (lengths[index].IsStar)
                {
                    sizes[index] = starUnit * lengths[index].Value;
                }
            }

            return sizes;
        }

        /// <summary>Shares the arranged size among the star definitions, after the others.</summary>
        private static double[] Stretch(List<GridLength> lengths, double[] measured, double available)
        {
            double[] sizes = measured.Length == lengths.Count ? (double[])measured.Clone() : new double[lengths.Count];
            double fixedSize = lengths.Select((length, index) => length.IsStar ? 0 : sizes[index]).Sum();
            double stars = lengths.Where(length => length.IsStar).Sum(length => length.Value);
            for (int index = 0; index < lengths.Count; index++)
            {
                if (lengths[index].IsStar)
                {
                    sizes[index] = stars > 0 ? Math.Max(0, available - fixedSize) * lengths[index].Value / stars : 0;
                }
            }

            return sizes;
        }

        private static void OnCellChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((bindable as Element)?.Parent as Grid)?.InvalidateMeasure();
        }

        private List<GridLength> Columns() => this.ColumnDefinitions.Select(column => column.Width).DefaultIfEmpty(GridLength.Star).ToList();

        private List<GridLength> Rows() => this.RowDefinitions.Select(row => row.Height).DefaultIfEmpty(GridLength.Star).ToList();

        private (int Column, int Row, int ColumnSpan, int RowSpan) CellOf(IView child, int columnCount, int rowCount)
        {
            if (child is not BindableObject bindable)
            {
                return (0, 0, 1, 1);
            }

            int column = Math.Clamp(GetColumn(bindable), 0, columnCount - 1);
            int row = Math.Clamp(GetRow(bindable), 0, rowCount - 1);
            return (column, row, Math.Clamp(GetColumnSpan(bindable), 1, columnCount - column), Math.Clamp(GetRowSpan(bindable), 1, rowCount - row));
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
