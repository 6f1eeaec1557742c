// Stand-in for Syncfusion.Maui.Core.Internals' BindingHelper (the maker's typed bindings): a binding on a property path of a
// source (or of the binding context), where the path "Self" is the source itself.
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Creates bindings.</summary>
    public static class BindingHelper
    {
        /// <summary>Creates a binding on a property path; the getter and setter name the same property as the path.</summary>
        public static BindingBase CreateBinding<TSource, TProperty>(string path, Func<TSource, TProperty> getter, Action<TSource, TProperty>? setter = null, BindingMode mode = BindingMode.Default, IValueConverter? converter = null, object? converterParameter = null, object? source = null)
        {
            return new Binding(path == "Self" ? "." : path, mode, converter, converterParameter, null, source);
        }
    }
}
