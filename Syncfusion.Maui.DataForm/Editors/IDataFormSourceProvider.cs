namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Provides the items of the drop-down editors of the form.
    /// </summary>
    public interface IDataFormSourceProvider
    {
        /// <summary>
        /// Gets the items for a property.
        /// </summary>
        /// <param name="sourceName">The name of the property.</param>
        /// <returns>The items, or null when the provider has none for the property.</returns>
        object GetSource(string sourceName);
    }
}
