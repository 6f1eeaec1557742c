using System;
using System.Collections.Generic;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents the collection of toolbar items within a toolbar.
    /// </summary>
    public class ToolbarItemCollection
    {
        /// <summary>
        /// Owning toolbar. Add and Insert forward items to it so they also appear in the displayed
        /// toolbar.
        /// </summary>
        private Toolbar Toolbar;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarItemCollection"/> class.
        /// </summary>
        /// <param name="toolbar">The toolbar associated with this collection.</param>
        internal ToolbarItemCollection(Toolbar toolbar)
        {
            Toolbar = toolbar;
        }

        /// <summary>
        /// Gets or sets the number of toolbar items contained in the collection.
        /// </summary>
        public int Count { get; internal set; } = 0;

        /// <summary>
        /// Gets or sets the toolbar item at the specified index.
        /// </summary>
        /// <param name="index">The index of the toolbar item.</param>
        /// <returns>The toolbar item at the specified index.</returns>
        public ToolbarItem this[int index]
        {
            get
            {
                return toolbarItems[index];
            }
            set
            {
                toolbarItems[index] = value;
            }
        }

        /// <summary>
        /// Index of the toolbar item.
        /// </summary>
        private int index = 0;

        /// <summary>
        /// Gets or sets the list of toolbar items.
        /// </summary>
        internal List<ToolbarItem> toolbarItems { get; set; } = new List<ToolbarItem>();

        /// <summary>
        /// Adds a toolbar item to the collection.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item to add.</param>
        public void Add(ToolbarItem toolbarItem)
        {
            Count++;
            // The counter only grows, so Index is a sequence number rather than a list position.
            // For example, after three adds (0, 1, 2) and removing the first item, the next Add
            // gets Index 3 at position 2.
            toolbarItem.Index = this.index++;
            toolbarItems.Add(toolbarItem);
            // -1 asks the toolbar to append the item.
            Toolbar?.AddItemInToolbar(toolbarItem, -1);
        }

        /// <summary>
        /// Inserts a toolbar item at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the toolbar item.</param>
        /// <param name="toolbarItem">The toolbar item to insert.</param>
        public void Insert(int index, ToolbarItem toolbarItem)
        {
            Count++;
            toolbarItem.Index = index;
            // Accepts positions from 0 through the current list length. A larger index neither
            // stores the item nor adds it to the toolbar.
            if (toolbarItems.Count >= index)
            {
                toolbarItems.Insert(index, toolbarItem);
                Toolbar?.AddItemInToolbar(toolbarItem, index);
            }
        }

        /// <summary>
        /// Retrieves a toolbar by its name.
        /// </summary>
        /// <param name="name">Name of the toolbar to retrieve.</param>
        /// <returns>The toolbar item with the specified name, or null if not found.</returns>
        public ToolbarItem? GetByName(string name)
        {
            return toolbarItems?.FirstOrDefault(toolbar => toolbar?.Name == name);
        }

        /// <summary>
        /// Removes the specified toolbar item from the collection.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item to remove.</param>
        public void Remove(ToolbarItem toolbarItem)
        {
            // Removal only hides the view and leaves it in the displayed toolbar. Items with a
            // null View are not removed.
            if (toolbarItem?.View != null && toolbarItems.Contains(toolbarItem))
            {
                toolbarItems.Remove(toolbarItem);
                toolbarItem.View.IsVisible = false;
                Count--;
            }
        }

        /// <summary>
        /// Adds an existing toolbar item to the collection.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item to add.</param>
        internal void AddExistingItem(ToolbarItem toolbarItem)
        {
            // Same bookkeeping as Add without forwarding to the toolbar. It is meant for items
            // whose view has already been placed, as ZoomToolbar.AddItems does.
            Count++;
            toolbarItem.Index = this.index++;
            toolbarItems.Add(toolbarItem);
        }
    }
}
