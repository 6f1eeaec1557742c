using System;

namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// Represents information about a progress bar item and its associated object.
    /// </summary>
    internal class StepItemPropertyInfo
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="StepItemPropertyInfo"/> class.
        /// </summary>
        /// <param name="stepItemInfo">The property accessor of the item.</param>
        /// <param name="objectInfo">The property accessor of the underlying object.</param>
        internal StepItemPropertyInfo(IPropertyAccessor stepItemInfo, IPropertyAccessor objectInfo)
        {
            // Both accessors are stored exactly as given. Null is not rejected here, and Dispose
            // later resets both to null.
            this.StepItemInfo = stepItemInfo;
            this.ObjectInfo = objectInfo;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the property information of a item.
        /// </summary>
        internal IPropertyAccessor StepItemInfo { get; set; }

        /// <summary>
        /// Gets or sets the type information of underlying object.
        /// </summary>
        internal IPropertyAccessor ObjectInfo { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Releases the resources associated with this <see cref="StepItemPropertyInfo" /> instance.
        /// </summary>
        internal void Dispose()
        {
            // Dropping the references lets the accessors be collected even while this object stays
            // reachable. Afterwards both properties are null, so any later access must allow for
            // that.
            this.StepItemInfo = null;
            this.ObjectInfo = null;
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
