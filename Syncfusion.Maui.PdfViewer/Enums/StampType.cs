namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Specifies the standard stamps.</summary>
    public enum StampType
    {
        /// <summary>The Approved stamp.</summary>
        Approved,

        /// <summary>The AsIs stamp.</summary>
        AsIs,

        /// <summary>The Completed stamp.</summary>
        Completed,

        /// <summary>The Confidential stamp.</summary>
        Confidential,

        /// <summary>The Departmental stamp.</summary>
        Departmental,

        /// <summary>The Draft stamp.</summary>
        Draft,

        /// <summary>The Expired stamp.</summary>
        Expired,

        /// <summary>The Final stamp.</summary>
        Final,

        /// <summary>The ForComment stamp.</summary>
        ForComment,

        /// <summary>The ForPublicRelease stamp.</summary>
        ForPublicRelease,

        /// <summary>The InformationOnly stamp.</summary>
        InformationOnly,

        /// <summary>The NotApproved stamp.</summary>
        NotApproved,

        /// <summary>The NotForPublicRelease stamp.</summary>
        NotForPublicRelease,

        /// <summary>The PreliminaryResults stamp.</summary>
        PreliminaryResults,

        /// <summary>The Void stamp.</summary>
        Void,
    }
}
