using System.Collections.Generic;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a collection of toolbars in the PDF viewer.
    /// </summary>
    public class ToolbarCollection
    {
        /// <summary>
        /// Toolbars in insertion order. Count is kept separately and only Add changes it.
        /// </summary>
        private List<Toolbar> toolbars = new List<Toolbar>();

        /// <summary>
        /// Gets the count of items in the toolbar.
        /// </summary>
        public int Count { get; internal set; } = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarCollection"/> class.
        /// </summary>
        internal ToolbarCollection()
        {
        }

        /// <summary>
        /// Gets or sets the toolbar at the specified index.
        /// </summary>
        /// <param name="index">The index of the toolbar to get or set.</param>
        /// <returns>The toolbar at the specified index.</returns>
        public Toolbar this[int index]
        {
            get
            {
                return toolbars[index];
            }
            internal set
            {
                toolbars[index] = value;
            }
        }

        /// <summary>
        /// Retrieves a toolbar by its name.
        /// </summary>
        /// <param name="name">Name of the toolbar to retrieve.</param>
        /// <returns>The toolbar with the specified name, or null if not found.</returns>
        public Toolbar? GetByName(string name)
        {
            // Exact, case-sensitive match on Name that returns the first hit in insertion order,
            // or null if none matches. A null name matches toolbars whose Name is null.
            return toolbars?.FirstOrDefault(toolbar => toolbar?.Name == name);
        }

        /// <summary>
        /// Adds a toolbar to the collection.
        /// </summary>
        /// <param name="toolbar">Toolbar to add.</param>
        internal void Add(Toolbar toolbar)
        {
            // The internal indexer setter replaces an entry in place and leaves Count unchanged.
            Count++;
            toolbars.Add(toolbar);
        }

        /// <summary>
        /// Determines whether the collection contains a specified toolbar item.
        /// </summary>
        /// <returns>True if the collection contains the item; otherwise, false.</returns>
        internal bool Contains()
        {
            return false;
        }
    }
}
