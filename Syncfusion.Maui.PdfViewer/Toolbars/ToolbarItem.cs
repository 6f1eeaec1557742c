using System;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents an individual item within a toolbar in a Syncfusion Maui application.
    /// </summary>
    public class ToolbarItem
    {
        /// <summary>
        /// Constructor to add items in the toolbar
        /// </summary>
        /// <param name="view">The view of the toolbar item.</param>
        /// <param name="name">The name of the toolbar item.</param>
        public ToolbarItem(View view, string name)
        {
            // Visibility is not pushed to the view here; the view keeps its own IsVisible until
            // the property is set.
            View = view;
            Name = name;
        }

        /// <summary>
        /// Gets the index of the toolbar item within its collection.
        /// </summary>
        public int? Index { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether this toolbar item is visible.
        /// </summary>
        private bool isVisible = true;

        /// <summary>
        /// Gets or sets a value indicating whether this toolbar item is visible.
        /// The default value is true.
        /// </summary>
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                // With a null View the setter does nothing, not even store the flag. Otherwise the
                // flag and View.IsVisible always change together.
                if (isVisible != value && View != null)
                {
                    isVisible = value;
                    View.IsVisible = isVisible;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the toolbar item.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Gets or sets the view of the toolbar item, which is the actual visual element contained in the toolbar.
        /// </summary>
        internal View View { get; set; }
    }
}
