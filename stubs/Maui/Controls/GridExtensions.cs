// Stand-in for .NET MAUI's Microsoft.Maui.Controls.GridExtensions.
namespace Microsoft.Maui.Controls
{
    /// <summary>Adds children to a grid at a cell.</summary>
    public static class GridExtensions
    {
        /// <summary>Adds a view to the grid at a column and row.</summary>
        public static void Add(this Grid grid, IView view, int column = 0, int row = 0)
        {
            // Negative cells pass through here, unlike MAUI, which throws
            // ArgumentOutOfRangeException.
            if (view is BindableObject bindable)
            {
                Grid.SetColumn(bindable, column);
                Grid.SetRow(bindable, row);
            }

            grid.Add(view);
        }
    }
}
