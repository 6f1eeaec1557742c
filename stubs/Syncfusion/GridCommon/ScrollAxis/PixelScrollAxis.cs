// Stand-in for Syncfusion.Maui.GridCommon.ScrollAxis.PixelScrollAxis (the maker's grid scrolling library): lines of
// their own sizes (a default size for lines not given one), a scroll position and a viewport size, and the lines that
// show in the viewport at their positions.
namespace Syncfusion.Maui.GridCommon.ScrollAxis
{
    /// <summary>Maps lines of their own sizes to pixel positions and finds the lines in the viewport.</summary>
    public class PixelScrollAxis
    {
        private readonly List<double> sizes = new List<double>();
        private double[]? starts;
        private double defaultLineSize = 40;

        /// <summary>Gets or sets the size of lines that were given none.</summary>
        public double DefaultLineSize
        {
            get => this.defaultLineSize;
            set
            {
                this.defaultLineSize = value;
                this.starts = null;
            }
        }

        /// <summary>Gets or sets the number of lines; new lines take the default size.</summary>
        public int LineCount
        {
            get => this.sizes.Count;
            set
            {
                if (value < this.sizes.Count)
                {
                    this.sizes.RemoveRange(value, this.sizes.Count - value);
                }
                else
                {
                    this.sizes.AddRange(Enumerable.Repeat(double.NaN, value - this.sizes.Count));
                }

                this.starts = null;
            }
        }

        /// <summary>Gets or sets the scroll position, in pixels from the top of the first line.</summary>
        public double ScrollValue { get; set; }

        /// <summary>Gets or sets the size of the viewport.</summary>
        public double ViewSize { get; set; }

        /// <summary>Gets the size of all lines together.</summary>
        public double TotalExtent => this.LineCount == 0 ? 0 : this.GetLineStart(this.LineCount - 1) + this.GetLineSize(this.LineCount - 1);

        /// <summary>Gets the last line that shows in the viewport.</summary>
        public VisibleLineInfo? LastBodyVisibleLine => this.GetVisibleLines().LastOrDefault();

        /// <summary>Gets the size of a line.</summary>
        public double GetLineSize(int index) => double.IsNaN(this.sizes[index]) ? this.defaultLineSize : this.sizes[index];

        /// <summary>Gets a value indicating whether a line was given its own size.</summary>
        public bool HasLineSize(int index) => !double.IsNaN(this.sizes[index]);

        /// <summary>Gives a line its own size.</summary>
        public void SetLineSize(int index, double size)
        {
            this.sizes[index] = size;
            this.starts = null;
        }

        /// <summary>Inserts lines of the default size.</summary>
        public void InsertLines(int index, int count)
        {
            this.sizes.InsertRange(index, Enumerable.Repeat(double.NaN, count));
            this.starts = null;
        }

        /// <summary>Removes lines.</summary>
        public void RemoveLines(int index, int count)
        {
            this.sizes.RemoveRange(index, count);
            this.starts = null;
        }

        /// <summary>Gives every line the default size again.</summary>
        public void ResetLineSizes()
        {
            for (int index = 0; index < this.sizes.Count; index++)
            {
                this.sizes[index] = double.NaN;
            }

            this.starts = null;
        }

        /// <summary>Gets where a line starts, in pixels from the top of the first line.</summary>
        public double GetLineStart(int index)
        {
            if (this.starts == null)
            {
                this.starts = new double[this.sizes.Count];
                double position = 0;
                for (int line = 0; line < this.sizes.Count; line++)
                {
                    this.starts[line] = position;
                    position += this.GetLineSize(line);
                }
            }

            return this.starts[index];
        }

        /// <summary>Gets the lines that show in the viewport.</summary>
        public VisibleLinesCollection GetVisibleLines()
        {
            var lines = new VisibleLinesCollection();
            double end = this.ScrollValue + this.ViewSize;
            for (int index = 0; index < this.LineCount; index++)
            {
                double start = this.GetLineStart(index);
                double size = this.GetLineSize(index);
                if (start >= end)
                {
                    break;
                }

                if (start + size > this.ScrollValue && size > 0)
                {
                    double origin = start - this.ScrollValue;
                    lines.Add(new VisibleLineInfo(index, origin, size, Math.Max(0, origin + size - this.ViewSize)));
                }
            }

            return lines;
        }

        /// <summary>Gets the line that shows at a point of the viewport.</summary>
        public VisibleLineInfo? GetVisibleLineAtPoint(double point)
        {
            return this.GetVisibleLines().FirstOrDefault(line => point >= line.Origin && point < line.Origin + line.Size);
        }

        /// <summary>Gets a line if it shows in the viewport.</summary>
        public VisibleLineInfo? GetVisibleLineAtLineIndex(int lineIndex)
        {
            return this.GetVisibleLines().FirstOrDefault(line => line.LineIndex == lineIndex);
        }
    }
}
