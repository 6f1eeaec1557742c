// Stand-in for the maker's PDF library (Syncfusion.Pdf.Security): the security settings of a loaded document.
namespace Syncfusion.Pdf.Security
{
    /// <summary>The security settings of a loaded document; Save writes the permissions into an encrypted copy.</summary>
    public class PdfSecurity
    {
        #region Constructor

        /// <summary>Creates the settings with the permissions the file grants.</summary>
        internal PdfSecurity(PdfPermissionsFlags permissions)
        {
            this.Permissions = permissions;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the permission bits.</summary>
        public PdfPermissionsFlags Permissions { get; set; }

        #endregion
    }
}
