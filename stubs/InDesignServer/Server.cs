// Stand-in for InDesign Server: serves stand-in applications under configuration names. There is no
// COM here, so Marshal.BindToMoniker is patched once with Lib.Harmony to hand them out.
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.InteropServices;
using HarmonyLib;

namespace InDesignServer.StandIn
{
    /// <summary>
    /// Starts stand-in servers and binds the library to them.
    /// </summary>
    public static class Server
    {
        /// <summary>
        /// MK_E_UNAVAILABLE: nobody serves the moniker.
        /// </summary>
        private const int MonikerUnavailable = unchecked((int)0x800401E3);
        /// <summary>
        /// The applications served, by configuration name.
        /// </summary>
        private static readonly ConcurrentDictionary<string, StandInApplication> Served = new ConcurrentDictionary<string, StandInApplication>();
        /// <summary>
        /// Guards the one patch.
        /// </summary>
        private static readonly object PatchLock = new object();
        /// <summary>
        /// True once Marshal.BindToMoniker is patched.
        /// </summary>
        private static bool _patched;

        /// <summary>
        /// Start a stand-in server under a configuration name, or get the one already running.
        /// </summary>
        /// <param name="configuration">The configuration name, as given to Pdf2Pdf</param>
        /// <returns>The application, an InDesignServer.Application</returns>
        public static object Start(string configuration = "configuration_noport")
        {
            lock (PatchLock)
            {
                if (!_patched)
                {
                    MethodInfo bindToMoniker = typeof(Marshal).GetMethod(nameof(Marshal.BindToMoniker));
                    MethodInfo prefix = typeof(Server).GetMethod(nameof(BindToMoniker), BindingFlags.NonPublic | BindingFlags.Static);
                    new Harmony("InDesignServer.StandIn").Patch(bindToMoniker, new HarmonyMethod(prefix));
                    _patched = true;
                }
            }
            return Dispatch.Wrap("Application", Served.GetOrAdd(configuration, name => new StandInApplication(name)));
        }

        /// <summary>
        /// Stop serving a configuration.
        /// </summary>
        /// <param name="configuration">The configuration name</param>
        internal static void Stop(string configuration)
        {
            StandInApplication application;
            Served.TryRemove(configuration, out application);
        }

        /// <summary>
        /// Prefix of Marshal.BindToMoniker: returns the application served under the moniker.
        /// </summary>
        /// <param name="__0">The moniker, a configuration name</param>
        /// <param name="__result">The application</param>
        /// <returns>False, so the original call, which has no COM to reach, never runs</returns>
        private static bool BindToMoniker(string __0, ref object __result)
        {
            StandInApplication application;
            if (!Served.TryGetValue(__0, out application))
            {
                throw new COMException(string.Format("No InDesign Server serves the configuration '{0}'", __0), MonikerUnavailable);
            }
            __result = Dispatch.Wrap("Application", application);
            return false;
        }
    }
}
