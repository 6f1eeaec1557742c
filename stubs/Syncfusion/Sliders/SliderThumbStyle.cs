// Stand-in for Syncfusion.Maui.Sliders' thumb style (the maker's slider).
namespace Syncfusion.Maui.Sliders
{
    /// <summary>The look of a slider's thumb.</summary>
    public class SliderThumbStyle : BindableObject
    {
        public Brush? Fill { get; set; }
    }
}
