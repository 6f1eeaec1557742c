// Stand-in for the maker's PDF library (Syncfusion.Pdf.Graphics): a colour as a PDF gives it (gray, RGB or CMYK components).
namespace Syncfusion.Pdf.Graphics
{
    /// <summary>An RGB colour; an empty one stands for none (transparent).</summary>
    public struct PdfColor
    {
        #region Fields

        /// <summary>Whether the colour was made of components.</summary>
        private readonly bool isSet;

        #endregion

        #region Constructor

        /// <summary>Creates a colour of the components (0 to 255).</summary>
        public PdfColor(byte red, byte green, byte blue)
        {
            this.R = red;
            this.G = green;
            this.B = blue;
            this.isSet = true;
        }

        #endregion

        #region Properties

        /// <summary>Gets the red component.</summary>
        public byte R { get; }

        /// <summary>Gets the green component.</summary>
        public byte G { get; }

        /// <summary>Gets the blue component.</summary>
        public byte B { get; }

        /// <summary>Gets whether the colour is none (as the default value is).</summary>
        public bool IsEmpty => !this.isSet;

        #endregion

        #region Methods

        /// <summary>Makes a colour of the components of a PDF colour array or operator: one gray, three RGB or four CMYK values from 0 to 1; other counts give none.</summary>
        internal static PdfColor FromComponents(IReadOnlyList<double> values)
        {
            byte Byte(double value) => (byte)Math.Round(Math.Clamp(value, 0, 1) * 255);
            return values.Count switch
            {
                1 => new PdfColor(Byte(values[0]), Byte(values[0]), Byte(values[0])),
                3 => new PdfColor(Byte(values[0]), Byte(values[1]), Byte(values[2])),
                4 => new PdfColor(Byte((1 - values[0]) * (1 - values[3])), Byte((1 - values[1]) * (1 - values[3])), Byte((1 - values[2]) * (1 - values[3]))),
                _ => default,
            };
        }

        #endregion
    }
}
