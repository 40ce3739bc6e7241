// The start: the text host (stubs/Host) launches the app as a phone would.
namespace RateMe
{
    internal static class Start
    {
        static int Main() => StandIn.TextHost.Run(typeof(Start).Assembly);
    }
}
