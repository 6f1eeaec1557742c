// Stand-in for Syncfusion.Licensing and Syncfusion.Maui.Core's LicenseHelper (the maker's licence check). It
// never finds a licence and accepts no key: it writes the unlicensed notice once per control type and returns.
namespace Syncfusion.Licensing
{
    /// <summary>The platform a licence is for.</summary>
    public enum Platform
    {
        MAUI,
        Maui = MAUI,
    }
}

namespace Syncfusion.Maui.Core
{
    /// <summary>Checks the licence of a control.</summary>
    public static class LicenseHelper
    {
        private static readonly HashSet<Type> Notified = new HashSet<Type>();

        /// <summary>Looks for a licence; none is ever found, so the notice is written.</summary>
        public static void ValidateLicense(object control, bool isTrial, Syncfusion.Licensing.Platform platform, string product = "")
        {
            // Unlike Syncfusion, this stub never looks up a registered licence key.
            lock (Notified)
            {
                if (Notified.Add(control.GetType()))
                {
                    Console.Error.WriteLine($"This application was built using a trial version of Syncfusion Essential Studio ({control.GetType().Name}): no licence key was found.");
                }
            }
        }
    }
}
