// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): a widget of a loaded form field, where the field shows on a page.
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A place where a field shows: its page, its bounds (points, origin at the top left of the unrotated page) and, for a check box or radio button, the value it stands for when on.</summary>
    public class PdfLoadedWidget
    {
        #region Constructor

        /// <summary>Creates a widget.</summary>
        internal PdfLoadedWidget(int pageIndex, RectangleF bounds, string value, bool hidden)
        {
            this.PageIndex = pageIndex;
            this.Bounds = bounds;
            this.Value = value;
            this.Hidden = hidden;
        }

        #endregion

        #region Properties

        /// <summary>Gets the index of the page the widget is on, or -1 when the file does not say.</summary>
        public int PageIndex { get; }

        /// <summary>Gets the bounds of the widget (its /Rect).</summary>
        public RectangleF Bounds { get; }

        /// <summary>Gets the name of the widget's on state (the export value of a check box or radio button); empty for other fields.</summary>
        public string Value { get; }

        /// <summary>Gets whether the widget is hidden (its /F has the Hidden or NoView flag).</summary>
        public bool Hidden { get; }

        /// <summary>Gets the background colour (its /MK /BG), empty for none.</summary>
        public PdfColor BackColor { get; internal set; }

        /// <summary>Gets the border colour (its /MK /BC), empty for none.</summary>
        public PdfColor BorderColor { get; internal set; }

        /// <summary>Gets the colour of the text (the colour operator of the field's /DA), empty when it sets none.</summary>
        public PdfColor ForeColor { get; internal set; }

        /// <summary>Gets the border width in points (its /BS /W, 1 when it sets none).</summary>
        public float BorderWidth { get; internal set; } = 1;

        #endregion
    }
}
