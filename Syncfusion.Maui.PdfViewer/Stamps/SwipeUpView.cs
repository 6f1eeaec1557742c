namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A bottom sheet on mobile: a grid at the bottom of its owner that holds one content view.</summary>
    internal class SwipeUpView : Grid
    {
        #region Methods

        /// <summary>Puts the content into the sheet (the owner is the sheet that shows it) and lays the sheet at the bottom.</summary>
        internal void AddContent(View content, View owner)
        {
            // The children are cleared first, so the sheet only ever holds one view. Setting the
            // owner to End anchors it at the bottom of its parent.
            this.Children.Clear();
            this.Children.Add(content);
            owner.VerticalOptions = LayoutOptions.End;
        }

        #endregion
    }
}
