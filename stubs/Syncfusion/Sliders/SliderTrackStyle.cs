// Stand-in for Syncfusion.Maui.Sliders' track style (the maker's slider).
namespace Syncfusion.Maui.Sliders
{
    /// <summary>The look of a slider's track.</summary>
    public class SliderTrackStyle : BindableObject
    {
        public Brush? ActiveFill { get; set; }

        public Brush? InactiveFill { get; set; }
    }
}
