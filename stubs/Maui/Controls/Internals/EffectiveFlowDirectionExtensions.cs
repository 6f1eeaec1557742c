// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Internals.EffectiveFlowDirectionExtensions.
namespace Microsoft.Maui.Controls.Internals
{
    /// <summary>Reads an effective flow direction.</summary>
    public static class EffectiveFlowDirectionExtensions
    {
        /// <summary>Gets a value indicating whether the direction is right to left.</summary>
        public static bool IsRightToLeft(this EffectiveFlowDirection self) => (self & EffectiveFlowDirection.RightToLeft) == EffectiveFlowDirection.RightToLeft;
    }
}
