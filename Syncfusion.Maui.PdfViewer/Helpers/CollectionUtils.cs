using System;
using System.Collections.Generic;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    internal class CollectionUtils
    {
        /// <summary>
        /// Compare two lists of page numbers.
        /// </summary>
        /// <param name="oldItems">Old items for comparison.</param>
        /// <param name="newItems">New items for comparison.</param>
        /// <param name="addedItems">Output parameter for added items.</param>
        /// <param name="removedItems">Output parameter for removed items.</param>
        internal static void CompareLists(List<int>? oldItems, List<int>? newItems, out List<int>? addedItems, out List<int>? removedItems)
        {
            // Both outputs stay null when both inputs are null. When only one input is null, only
            // one output is set, as a copy of the other list.
            addedItems = null;
            removedItems = null;

            if (oldItems == null && newItems == null)
                return;

            if (oldItems == null)
            { 
                if (newItems != null)
                    addedItems = new List<int>(newItems);
            }
            else if (newItems == null)
                removedItems = new List<int>(oldItems);
            else
            {
                var oldList = oldItems;
                var newList = newItems;

                if (oldList != null && newList != null)
                {
                    // Example: old [1,2,3] and new [2,3,4] give removed [1] and added [4]. Equal
                    // lists give two empty lists, not null. A repeated value appears once per
                    // occurrence.
                    removedItems = oldList.Where(i => !newList.Contains(i)).ToList();
                    addedItems = newList.Where(i => !oldList.Contains(i)).ToList();
                }
            }
        }
    }
}
