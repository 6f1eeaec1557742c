namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// What an annotation view asks of the layer it is in.
    /// </summary>
    internal interface IAnnotationLayout
    {
        /// <summary>Ends the pen drawing.</summary>
        void ResetPathSelection();

        /// <summary>Gets the place of an annotation in the layer's order.</summary>
        int GetCurrentZIndex(View child);
    }
}
