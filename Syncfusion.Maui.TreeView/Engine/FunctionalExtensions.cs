using System.Collections.ObjectModel;

namespace Syncfusion.TreeView.Engine
{
    /// <summary>
    /// Makes objects of a type known only at run time.
    /// </summary>
    internal static class FunctionalExtensions
    {
        /// <summary>
        /// Makes a new object of a type; for a collection interface, an observable collection of its item type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The object, or null when the type cannot be made.</returns>
        internal static object? CreateNew(Type type)
        {
            if (type.IsInterface && type.IsGenericType)
            {
                // For a generic interface such as IList<T>, the first type argument is taken as
                // the item type.
                Type collection = typeof(ObservableCollection<>).MakeGenericType(type.GetGenericArguments()[0]);
                // Returns null when the interface is not one that ObservableCollection<T>
                // implements, for example IDictionary<TKey, TValue>.
                return type.IsAssignableFrom(collection) ? Activator.CreateInstance(collection) : null;
            }

            // Returns null, rather than throwing, for abstract types and for types without a
            // public parameterless constructor.
            return type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null ? null : Activator.CreateInstance(type);
        }
    }
}
