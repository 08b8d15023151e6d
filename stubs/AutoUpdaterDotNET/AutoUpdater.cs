// Stand-in for AutoUpdater.NET: the update service can't be had, so Start checks nothing and no update ever asks the application to exit.
namespace AutoUpdaterDotNET
{
    using System;

    public static class AutoUpdater
    {
        /// <summary>
        /// Raised when an update is about to be installed and the application must close; never raised here.
        /// </summary>
        public static event Action ApplicationExitEvent;

        /// <summary>
        /// Would read the update description at <paramref name="appCast"/>; checks nothing.
        /// </summary>
        public static void Start(string appCast)
        {
        }
    }
}
