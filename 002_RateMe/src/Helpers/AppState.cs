using Android.Content;

namespace RateMe.Helpers
{
    public static class AppState
    {
        /// <summary>
        /// The application context.
        /// </summary>
        public static Context ApplicationState => Android.App.Application.Context;
    }
}
