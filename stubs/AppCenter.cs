// Stand-in for Microsoft.AppCenter (AppCenter, Analytics, Crashes): no service; a tracked error is
// printed as `tracked: <exception type>: <message>`.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static Task SetEnabledAsync(bool enabled) => Task.CompletedTask;
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null) => StandIn.TextHost.Event($"tracked: {exception.GetType().FullName}: {exception.Message}");
    }
}
