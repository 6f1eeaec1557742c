// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): the standard face of a rubber stamp annotation (its /Name entry).
namespace Syncfusion.Pdf.Interactive
{
    /// <summary>The standard stamps; a stamp's /Name (with or without a leading "#" or "SB") names one of them.</summary>
    public enum PdfRubberStampAnnotationIcon
    {
        /// <summary>Approved.</summary>
        Approved,

        /// <summary>As is.</summary>
        AsIs,

        /// <summary>Completed.</summary>
        Completed,

        /// <summary>Confidential.</summary>
        Confidential,

        /// <summary>Departmental.</summary>
        Departmental,

        /// <summary>Draft; also the stamp whose /Name is left out or names no standard stamp.</summary>
        Draft,

        /// <summary>Expired.</summary>
        Expired,

        /// <summary>Final.</summary>
        Final,

        /// <summary>For comment.</summary>
        ForComment,

        /// <summary>For public release.</summary>
        ForPublicRelease,

        /// <summary>Information only.</summary>
        InformationOnly,

        /// <summary>Not approved.</summary>
        NotApproved,

        /// <summary>Not for public release.</summary>
        NotForPublicRelease,

        /// <summary>Preliminary results.</summary>
        PreliminaryResults,

        /// <summary>Void.</summary>
        Void,
    }
}
