// Stand-in for WinRT's Windows.Graphics.Printing.PrintQuality (Windows SDK).
namespace Windows.Graphics.Printing
{
    /// <summary>The print quality of a task.</summary>
    public enum PrintQuality
    {
        /// <summary>The printer's default.</summary>
        Default,

        /// <summary>Draft.</summary>
        Draft,

        /// <summary>Fax.</summary>
        Fax,

        /// <summary>High.</summary>
        High,

        /// <summary>Normal.</summary>
        Normal,
    }
}
