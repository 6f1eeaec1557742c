namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Calls a method on instance with the given arguments and returns its result.
    /// </summary>
    internal interface IMethodInvoker
    {
        /// <summary>
        /// Method to invoke the method.
        /// </summary>
        /// <param name="instance">The specified instance.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>Returns the method result.</returns>
        object Invoke(object instance, params object[] parameters);
    }
}
