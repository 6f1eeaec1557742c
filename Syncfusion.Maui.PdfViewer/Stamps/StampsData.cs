namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The items of the stamp lists: every standard stamp, and the custom stamps the user made.</summary>
    internal class StampsData
    {
        /// <summary>Initializes a new instance of the <see cref="StampsData"/> class.</summary>
        internal StampsData()
        {
            // There is one item per StampType value, in the enum's order. The width grows with the
            // text: "AS IS" has 5 characters, giving 5 * 9 + 24 = 69.
            this.StandardStampItems = Enum.GetValues<StampType>().Select(type => new StandardStamps
            {
                LabelText = GetStampText(type),
                LabelTextColor = GetStrokeColor(type),
                BorderColor = GetStrokeColor(type),
                BorderBackground = GetBackgroundColor(type),
                BorderHeight = 36,
                BorderWidth = (GetStampText(type).Length * 9) + 24,
            }).ToList();
        }

        /// <summary>Gets or sets the standard stamps.</summary>
        public List<StandardStamps>? StandardStampItems { get; set; }

        /// <summary>Gets or sets the custom stamps.</summary>
        public ObservableCollection<StandardStamps>? CustomStampItems { get; set; } = new ObservableCollection<StandardStamps>();

        /// <summary>Gets the text of a standard stamp.</summary>
        internal static string GetStampText(StampType type)
        {
            return type switch
            {
                StampType.AsIs => "AS IS",
                StampType.ForComment => "FOR COMMENT",
                StampType.ForPublicRelease => "FOR PUBLIC RELEASE",
                StampType.InformationOnly => "INFORMATION ONLY",
                StampType.NotApproved => "NOT APPROVED",
                StampType.NotForPublicRelease => "NOT FOR PUBLIC RELEASE",
                StampType.PreliminaryResults => "PRELIMINARY RESULTS",
                _ => type.ToString().ToUpperInvariant(),
            };
        }

        /// <summary>Gets the text and border colour of a standard stamp: green when approving, red when refusing, else blue.</summary>
        private static Color GetStrokeColor(StampType type)
        {
            // These groups must match those in GetBackgroundColor, or a stamp's stroke and
            // background come from different families.
            return type switch
            {
                StampType.Approved or StampType.Final or StampType.Completed => Color.FromArgb("#416a1c"),
                StampType.NotApproved or StampType.Void => Color.FromArgb("#910f05"),
                _ => Color.FromArgb("#182564"),
            };
        }

        /// <summary>Gets the background of a standard stamp.</summary>
        private static Color GetBackgroundColor(StampType type)
        {
            return type switch
            {
                StampType.Approved or StampType.Final or StampType.Completed => Color.FromArgb("#ecf3e5"),
                StampType.NotApproved or StampType.Void => Color.FromArgb("#fce2e0"),
                _ => Color.FromArgb("#dde5f2"),
            };
        }
    }
}
