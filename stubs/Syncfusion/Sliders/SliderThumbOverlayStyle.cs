// Stand-in for Syncfusion.Maui.Sliders' thumb overlay style (the maker's slider).
namespace Syncfusion.Maui.Sliders
{
    /// <summary>The look of the circle around a pressed thumb.</summary>
    public class SliderThumbOverlayStyle : BindableObject
    {
        public Brush? Fill { get; set; }

        public double Radius { get; set; } = 12;
    }
}
