namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Extensions of the viewer's views.</summary>
    internal static class SfPdfViewerExtensions
    {
        /// <summary>Sets the text a screen reader reads for a view, its hint and its heading level.</summary>
        internal static void SetAccessibility(this View view, string name, string hint = "", SemanticHeadingLevel headingLevel = SemanticHeadingLevel.None)
        {
            // The empty default hint replaces any hint set earlier.
            SemanticProperties.SetDescription(view, name);
            SemanticProperties.SetHint(view, hint);
            SemanticProperties.SetHeadingLevel(view, headingLevel);
        }

        /// <summary>Turns a graphics path of straight lines into a shape geometry, closed back to its first point if asked.</summary>
        internal static Microsoft.Maui.Controls.Shapes.Geometry ToGeometry(this PathF path, bool isClosed = false)
        {
            // The first point becomes the figure's start, and the remaining points become one
            // polyline. A single-point path gives a figure with no lines.
            var segment = new Microsoft.Maui.Controls.Shapes.PolyLineSegment();
            // Skips the first point so the start point is not repeated as a zero-length line.
            foreach (PointF point in path.Points.Skip(1))
            {
                segment.Points.Add(new Point(point.X, point.Y));
            }

            // When isClosed is true, a line is drawn from the last point back to the first.
            var figure = new Microsoft.Maui.Controls.Shapes.PathFigure { StartPoint = new Point(path.FirstPoint.X, path.FirstPoint.Y), IsClosed = isClosed };
            figure.Segments.Add(segment);
            var geometry = new Microsoft.Maui.Controls.Shapes.PathGeometry();
            geometry.Figures.Add(figure);
            return geometry;
        }
    }
}
