using System;
using System.Collections.Generic;
using Microsoft.Maui.Graphics;
using Syncfusion.Pdf;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Utility class for various conversions.
    /// </summary>
    internal class ConversionUtil
    {
        /// <summary>
        /// Converts client point to page point.
        /// </summary>
        /// <param name="clientPoint">The client point.</param>
        /// <param name="pageNumber">The page to which the client point needs to be converted.</param>
        /// <param name="scrollViewContentSize">The scroll view content size.</param>
        /// <param name="documentViewHeight">The view port height of control.</param>
        /// <param name="viewPortManager">The viewport manager.</param>
        /// <param name="pageSizeFactor">The page size factor.</param>
        /// <param name="pageLayoutMode">The page layout mode.</param>
        /// <returns>Returns the page point.</returns>
        internal static PointF ConvertClientPointToPagePoint(PointF clientPoint, int pageNumber, Size scrollViewContentSize, double documentViewHeight, ViewportManager viewPortManager, double pageSizeFactor, PageLayoutMode pageLayoutMode)
        {
            // Page numbers start at 1. Zero, negative or no page bounds yield (-1, -1), which
            // callers must treat as "no point".
            if (pageNumber <= 0 || viewPortManager.PagesBoundsInfo == null)
            {
                return new PointF(-1, -1);
            }
            //Get the horizontal offset
            var horizontalOffset = viewPortManager.HorizontalOffset;
            //Get the vertical offset
            var verticalOffset = viewPortManager.VerticalOffset;
            //Get the page bounds
            var pageBounds = viewPortManager.PagesBoundsInfo;
            //Get the page
            var pageBoundsBasedOnPageNumber = pageBounds[pageNumber - 1];
            // In single page layout only one page is shown. Its top is taken as zero, so the point
            // is measured from the top of that page.
            if (pageLayoutMode == PageLayoutMode.Single)
            {
                pageBoundsBasedOnPageNumber.Y = 0;
            }
            //get the page's top position
            var pageTop = pageBoundsBasedOnPageNumber.Top / pageSizeFactor;
            // When the content is wider than the zoomed page, the page is centred and half the
            // spare width is removed from the client X. Example: content width 1000, page width
            // 400, zoom 2 gives (1000 − 800) / 2 = 100. Client X 300 with no scroll and size
            // factor 1 then maps to (300 − 100) / 2 = 100.
            var xOffset = scrollViewContentSize.Width - (pageBoundsBasedOnPageNumber.Width * viewPortManager.ZoomFactor);
            // Clamped to zero so a page wider than the content never shifts the point the other
            // way.
            xOffset = Math.Max(xOffset, 0);
            // Vertical spare space is measured against the whole document view height, not the
            // page, and is halved below in the same way.
            var yOffset = scrollViewContentSize.Height - (documentViewHeight * viewPortManager.ZoomFactor);
            yOffset = Math.Max(yOffset, 0);
            xOffset /= 2;
            yOffset /= 2;
            // Calculate the page X coordinate from the client point.
            var pageX = (clientPoint.X - xOffset + horizontalOffset) / (pageSizeFactor * viewPortManager.ZoomFactor);
            // Calculate the page Y coordinate from the client point.
            var pageY = ((clientPoint.Y - yOffset + verticalOffset) / (pageSizeFactor * viewPortManager.ZoomFactor)) - pageTop;
            //Convert the point to page point
            var pagePoint = new PointF((float)pageX, (float)pageY);
            return pagePoint;
        }

        /// <summary>
        /// Converts page point to client point.
        /// </summary>
        /// <param name="pagePoint">The page point.</param>
        /// <param name="pageNumber">The corresponding page number of page.</param>
        /// <param name="scrollView">The scroll view.</param>
        /// <param name="documentViewHeight">The document view height of control.</param>
        /// <param name="viewPortManager">The viewport manager.</param>
        /// <param name="pageSizeFactor">The page size factor.</param>
        /// <returns>Returns the client point.</returns>
        internal static PointF ConvertPagePointToClientPoint(PointF pagePoint, int pageNumber, SfInteractiveScrollViewExt scrollView, double documentViewHeight, ViewportManager viewPortManager, double pageSizeFactor)
        {
            // Same guard as the client-to-page conversion: invalid input yields (-1, -1).
            if (pageNumber <= 0 || viewPortManager.PagesBoundsInfo == null)
            {
                return new PointF(-1, -1);
            }
            // Without an extent size the content size is used for both, which makes the vertical
            // centring offset zero.
            var extentSize = scrollView.ContentSize;
            if (scrollView.ExtentSize.HasValue)
                extentSize = scrollView.ExtentSize!.Value;
            var contentSize = scrollView.ContentSize;
            //Get the horizontal offset
            var horizontalOffset = viewPortManager.HorizontalOffset;
            //Get the vertical offset
            var verticalOffset = viewPortManager.VerticalOffset;
            //Get the page bounds
            var pageBounds = viewPortManager.PagesBoundsInfo;
            //Get the page
            var pageBoundsBasedOnPageNumber = pageBounds[pageNumber - 1];
            //get the page's top position
            var pageTop = viewPortManager.IsSinglePageView ? 0 : pageBoundsBasedOnPageNumber.Top / pageSizeFactor;
            // These offsets mirror the ones subtracted in the client-to-page conversion, so that
            // the two conversions stay consistent.
            var xOffset = contentSize.Width - (pageBoundsBasedOnPageNumber.Width * viewPortManager.ZoomFactor);
            xOffset = Math.Max(xOffset, 0);
            var yOffset = contentSize.Height - extentSize.Height;
            yOffset = Math.Max(yOffset, 0);
            xOffset /= 2;
            yOffset /= 2;
            // Calculate the X coordinate from the page point.
            var clientX = (pagePoint.X * pageSizeFactor * viewPortManager.ZoomFactor) - horizontalOffset + xOffset;
            // Calculate the Y coordinate from the page point.
            var clientY = ((pagePoint.Y + pageTop) * pageSizeFactor * viewPortManager.ZoomFactor) - verticalOffset + yOffset;
            //Convert the point to client point
            var clientPoint = new PointF((float)clientX, (float)clientY);
            return clientPoint;
        }

        /// <summary>
        /// Gets the page number from the clientPoint.
        /// </summary>
        /// <param name="clientPoint">The client point.</param>
        /// <param name="viewportManager">The viewport manager.</param>
        /// <param name="pageLayoutMode">The page layout mode.</param>
        /// <returns>Returns the corresponding page number</returns>
        internal static int GetPageNumberFromClientPoint(PointF clientPoint, ViewportManager viewportManager, PageLayoutMode pageLayoutMode)
        {
            var pageBounds = viewportManager.PagesBoundsInfo;
            // Bounds are keyed by zero-based page index, while the current page number starts at
            // 1.
            var currentPageIndex = viewportManager.CurrentPageNumber - 1;
            var scrollOffsetY = viewportManager.VerticalOffset;
            // In single page layout the current page's own Y position, scaled by zoom, is added to
            // the scroll offset. This makes the point comparable with the stored page bounds.
            if (pageBounds != null && pageBounds.ContainsKey(currentPageIndex) && pageLayoutMode == PageLayoutMode.Single)
            {
                scrollOffsetY += pageBounds[currentPageIndex].Y * viewportManager.ZoomFactor;
            }
            // Divides out the zoom so that y is in unzoomed units, the same as the page bounds.
            // Example: offset 200, client Y 100 and zoom 2 give y = 50 + 100 = 150.
            var topCropHeight = scrollOffsetY / viewportManager.ZoomFactor;
            var y = (clientPoint.Y / viewportManager.ZoomFactor) + topCropHeight;
            var viewPortInfo = viewportManager.GetViewPortInfo();
            if (viewPortInfo != null && pageBounds != null)
            {
                // Only pages in the viewport info are tested, so a point over a page outside it is
                // not found.
                foreach (var item in viewPortInfo)
                {
                    // Strict comparisons: a point exactly on a page's top or bottom edge, or in
                    // the gap between pages, matches no page.
                    if (pageBounds[item.Key].Top < y && pageBounds[item.Key].Bottom > y)
                    {
                        return item.Key + 1;
                    }
                }
            }
            // -1 means the point lies on no visible page, or no bounds are available.
            return -1;
        }

        /// <summary>
        /// Adjusts the rectangle for rotation.
        /// </summary>
        /// <param name="pageWidth">The width of the page.</param>
        /// <param name="pageHeight">The height of the page.</param>
        /// <param name="pageRotationAngle">The page rotation angle.</param>
        /// <param name="bounds">The bounds of existing annotation.</param>
        /// <returns>Returns the adjusted annotation bounds.</returns>
        internal static Rect AdjustForRotation(double pageWidth, double pageHeight, PdfPageRotateAngle pageRotationAngle, Rect bounds)
        {
            // For 90 and 270 degrees the result's width and height are swapped; for 180 degrees
            // they are kept.
            if (pageRotationAngle == PdfPageRotateAngle.RotateAngle90)
            {
                // Quarter turn: the new X is the distance from the bounds' bottom to the page
                // height. Example: page height 800 and bounds (100, 50, 20, 10) give (740, 100,
                // 10, 20).
                var adjustedX = pageHeight - bounds.Y - bounds.Height;
                var adjustedY = bounds.X;
                var adjustedheight = bounds.Height;
                var adjustedWidth = bounds.Width;
                return new Rect(adjustedX, adjustedY, adjustedheight, adjustedWidth);
            }
            else if (pageRotationAngle == PdfPageRotateAngle.RotateAngle180)
            {
                // Half turn mirrors the bounds on both axes against the page width and height.
                var adjustedX = pageWidth - bounds.X - bounds.Width;
                var adjustedY = pageHeight - bounds.Y - bounds.Height;
                var adjustedheight = bounds.Width;
                var adjustedWidth = bounds.Height;
                return new Rect(adjustedX, adjustedY, adjustedheight, adjustedWidth);
            }
            else if (pageRotationAngle == PdfPageRotateAngle.RotateAngle270)
            {
                // The other quarter turn measures the new Y from the bounds' right edge to the
                // page width.
                var adjustedX = bounds.Y;
                var adjustedY = pageWidth - bounds.X - bounds.Width;
                var adjustedheight = bounds.Height;
                var adjustedWidth = bounds.Width;
                return new Rect(adjustedX, adjustedY, adjustedheight, adjustedWidth);
            }
            else
            {
                // Any other angle, including none, leaves the bounds unchanged.
                return bounds;
            }
        }

        /// <summary>
        /// Adjusts the rectangle for rotation.
        /// </summary>
        /// <param name="pageWidth">The width of the page.</param>
        /// <param name="pageHeight">The height of the page.</param>
        /// <param name="pageRotationAngle">The page rotation angle.</param>
        /// <param name="x">The x-coordinate.</param>
        /// <param name="y">The y-coordinate.</param>
        /// <returns>Returns the adjusted annotation bounds.</returns>
        internal static Microsoft.Maui.Graphics.Point AdjustForRotation(double pageWidth, double pageHeight, PdfPageRotateAngle pageRotationAngle, double x, double y)
        {
            if (pageRotationAngle == PdfPageRotateAngle.RotateAngle90)
            {
                // Example: page height 800 and point (100, 50) give (750, 100).
                var adjustedX = pageHeight - y;
                var adjustedY = x;
                return new Microsoft.Maui.Graphics.Point(adjustedX, adjustedY);
            }
            else if (pageRotationAngle == PdfPageRotateAngle.RotateAngle180)
            {
                var adjustedX = pageWidth - x;
                var adjustedY = pageHeight - y;
                return new Microsoft.Maui.Graphics.Point(adjustedX, adjustedY);
            }
            else if (pageRotationAngle == PdfPageRotateAngle.RotateAngle270)
            {
                var adjustedX = y;
                var adjustedY = pageWidth - x;
                return new Microsoft.Maui.Graphics.Point(adjustedX, adjustedY);
            }
            else
            {
                return new Microsoft.Maui.Graphics.Point(x, y);
            }
        }

        /// <summary>
        /// Reverses the adjusted bounds according to rotation.
        /// </summary>
        /// <param name="pageWidth">The page width.</param>
        /// <param name="pageHeight">The page height.</param>
        /// <param name="pageRotationAngle">The page rotation angle.</param>
        /// <param name="bounds">The bounds of existing annotation.</param>
        /// <returns>Returns adjusted annotation bounds.</returns>
        internal static Rect ReverseRotation(double pageWidth, double pageHeight, PdfPageRotateAngle pageRotationAngle, Rect bounds)
        {
            PdfPageRotateAngle actualAngle = pageRotationAngle;

            // A quarter turn is undone by the opposite quarter turn on the rotated page, whose
            // width and height are swapped. Example: page 600 × 800 maps (100, 50) to (750, 100)
            // at 90 degrees. The 270 degree call with 800 × 600 returns (100, 800 − 750) = (100,
            // 50).
            if (pageRotationAngle == PdfPageRotateAngle.RotateAngle90)
            {
                actualAngle = PdfPageRotateAngle.RotateAngle270;
                return AdjustForRotation(pageHeight, pageWidth, actualAngle, bounds);
            }
            else if (pageRotationAngle == PdfPageRotateAngle.RotateAngle270)
            {
                actualAngle = PdfPageRotateAngle.RotateAngle90;
                return AdjustForRotation(pageHeight, pageWidth, actualAngle, bounds);
            }
            else
                return AdjustForRotation(pageWidth, pageHeight, actualAngle, bounds);
        }

        /// <summary>
        /// Reverses the adjusted bounds according to rotation.
        /// </summary>
        /// <param name="pageWidth">The width of the page.</param>
        /// <param name="pageHeight">The height of the page.</param>
        /// <param name="pageRotationAngle">The page rotation angle.</param>
        /// <param name="x">The x-coordinate.</param>
        /// <param name="y">The y-coordinate.</param>
        /// <returns>Returns adjusted annotation bounds.</returns>
        internal static Microsoft.Maui.Graphics.Point ReverseRotation(double pageWidth, double pageHeight, PdfPageRotateAngle pageRotationAngle, double x, double y)
        {
            PdfPageRotateAngle actualAngle = pageRotationAngle;

            // Same inversion as for bounds. A half turn is its own inverse, so 180 degrees reuses
            // the forward adjustment with the dimensions unswapped.
            if (pageRotationAngle == PdfPageRotateAngle.RotateAngle90)
            {
                actualAngle = PdfPageRotateAngle.RotateAngle270;
                return AdjustForRotation(pageHeight, pageWidth, actualAngle, x, y);
            }
            else if (pageRotationAngle == PdfPageRotateAngle.RotateAngle270)
            {
                actualAngle = PdfPageRotateAngle.RotateAngle90;
                return AdjustForRotation(pageHeight, pageWidth, actualAngle, x, y);
            }
            else
                return AdjustForRotation(pageWidth, pageHeight, actualAngle, x, y);
        }

        /// <summary>
        /// Converts PdfRotateAngle enum to double value.
        /// </summary>
        /// <param name="pageRotateAngle">The PdfRotateAngle value.</param>
        /// <returns>Returns double value.</returns>
        internal static double ConvertPdfRotateAngleToDouble(PdfPageRotateAngle pageRotateAngle)
        {
            //Based on page rotate angle, the page rotation value should be updated to view.
            double angle = 0;
            // Any angle other than the three quarter turns, including none, yields 0.
            if (pageRotateAngle == PdfPageRotateAngle.RotateAngle90)
                angle = 90;
            else if (pageRotateAngle == PdfPageRotateAngle.RotateAngle180)
                angle = 180;
            else if (pageRotateAngle == PdfPageRotateAngle.RotateAngle270)
                angle = 270;
            return angle;
        }

        /// <summary>
        /// Converts RectangleF to RectF.
        /// </summary>
        /// <param name="bounds">The bounds.</param>
        /// <returns>Returns the RectF after the conversion.</returns>
        internal static Microsoft.Maui.Graphics.RectF ConvertRectangleFToRectF(Syncfusion.Drawing.RectangleF bounds)
        {
            return new Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        }

        /// <summary>
        /// Gets bounding box of the list of rect F.
        /// </summary>
        /// <param name="boundsCollection">The bounds collection.</param>
        /// <returns>Returns RectToF value.</returns>
        internal static Microsoft.Maui.Graphics.RectF GetBoundingBox(List<Microsoft.Maui.Graphics.RectF> boundsCollection)
        {
            // An empty list yields Rect.Zero, which callers cannot tell apart from a real
            // zero-sized box at the origin.
            if (boundsCollection.Count > 0)
            {
                var minX = boundsCollection[0].X;
                var minY = boundsCollection[0].Y;
                var maxX = boundsCollection[0].Right;
                var maxY = boundsCollection[0].Bottom;
                // Starts from the first rectangle, so a single item returns its own bounds.
                for (int i = 1; i < boundsCollection.Count; i++)
                {
                    minX = Math.Min(boundsCollection[i].X, minX);
                    minY = Math.Min(boundsCollection[i].Y, minY);
                    maxX = Math.Max(boundsCollection[i].Right, maxX);
                    maxY = Math.Max(boundsCollection[i].Bottom, maxY);
                }
                // Example: (0, 0, 10, 10) and (5, 5, 10, 10) give (0, 0, 15, 15).
                return new Rect(minX, minY, maxX - minX, maxY - minY);
            }
            else
                return Rect.Zero;
        }
    }
}
